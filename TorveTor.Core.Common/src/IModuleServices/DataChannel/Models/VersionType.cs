namespace TorveTor.IModuleServices.DataChannel.Models
{
    /// <summary>
    /// 版本类型: 单机 / 联网 (NetProvider.GetVersion returns the member name).
    /// </summary>
    public enum VersionType
    {
        StandAlone = 0,

        Online = 1,
    }
}
