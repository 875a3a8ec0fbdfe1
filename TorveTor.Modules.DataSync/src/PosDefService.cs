/*
 * Binds a point-of-sale terminal by hashing its password, sending the binding to the remote
 * service through ServiceStatic, and, only when that call succeeds, saving the binding locally via
 * _posFenviZa and storing a setting via _sysFenviZa.
 */
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using TorveTor.Core.Common;
using TorveTor.IModuleServices.CookbookOrder;
using TorveTor.IModuleServices.CookbookOrder.Models;
using TorveTor.IModuleServices.DataSync;
using TorveTor.IModuleServices.DataSync.Extensions;
using TorveTor.IModuleServices.DataSync.Models;

namespace TorveTor.Modules.DataSync.Domain
{
    public class PosDefService : IPosDefService
    {
        private readonly IPosFenviZa _posFenviZa;
        private readonly ISysFenviZa _sysFenviZa;

        public PosDefService(IPosFenviZa posFenviZa, ISysFenviZa sysFenviZa)
        {
            _posFenviZa = posFenviZa;
            _sysFenviZa = sysFenviZa;
        }

        public ServiceResult BindPosDef(PosBindDef posDef)
        {
            var bindResult = false;
            //密码生成策略【MD5(所属台位帐号 + 登录名,小写 + 密码)】
            posDef.UserPass = GetMD5($"{posDef.Account}{posDef.UserID.ToLower()}{posDef.UserPass}").ToUpper();
            var resp = ServiceStatic.BindPosDef(JsonConvert.SerializeObject(posDef));
            // A null response counts as failure.
            bindResult = resp?.IsSucceed == true;
            // From here the result reflects only AddPosInfo; the settings write does not change
            // it.
            if (bindResult)
            {
                //添加本地绑定信息
                bindResult = _posFenviZa.AddPosInfo(new PosInfo
                {
                    Account = posDef.Account,
                    BindPcName = posDef.BindPcName,
                    HkSvrFlag = posDef.HkSvrFlag,
                    IpAddress = posDef.IpAddress,
                    PosNo = posDef.PosNo,
                    UserID = posDef.UserID,
                    UserPass = posDef.UserPass,
                    WarehouseID = posDef.WarehouseID
                });

                //添加用户配置绑定信息
                _sysFenviZa.AddSysInfo(new SysInfo
                {
                    PName = "dog",
                    PValue = $"{resp.Entity.SecurityId}\t{posDef.WarehouseID}"
                });
            }

            // Message is null when no response came back.
            return new ServiceResult()
            {
                IsSucceed = bindResult,
                Message = resp?.Message
            };

        }

        private string GetMD5(string encypStr)
        {
            try
            {
                //创建MD5类的默认实例：MD5CryptoServiceProvider
                var m5 = MD5.Create();
                var hashBytes = m5.ComputeHash(Encoding.UTF8.GetBytes(encypStr));
                var sb = new StringBuilder();
                foreach (var t in hashBytes)
                {
                    // "X2" writes two hex digits per byte, so the 16-byte MD5 hash becomes 32
                    // characters.
                    sb.Append(t.ToString("X2"));
                }

                return sb.ToString().ToLower();
            }
            catch (System.Exception ex)
            {
                System.Console.Error.WriteLine(ex.StackTrace);
                // Callers receive null instead of an exception when hashing fails.
                return null;
            }
        }
    }
}
