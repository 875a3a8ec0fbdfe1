/*
 * A client command whose constructor presets DevType to WebReg for registration requests.
 */
namespace TorveTor.Core.Common.Pay.Model.Command
{

    /// <summary>
    /// 在服务端注册客户端 - 命令请求
    /// </summary>
    public class RegClientCommand : ClientCmdBase
    {
        public RegClientCommand()
        {
            DevType = "WebReg";
        }
    }
}
