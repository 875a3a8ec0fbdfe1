/*
 * Signs in against a remote verify service and keeps the resulting token, product name and POS
 * number as state on the instance. Verify serializes the credentials, stores what comes back, and
 * replaces the global configuration only when a token arrives. RefreshToken rebuilds the
 * credentials from the POS record, with any assigned User taking priority, and then calls Verify
 * again.
 */
namespace TorveTor.Modules.DataSync.Domain
{
    using System.Linq;
    using Core.Common;
    using IModuleServices.CookbookOrder;
    using IModuleServices.DataSync;
    using IModuleServices.DataSync.Extensions;
    using IModuleServices.DataSync.Models;
    using IModuleServices.ThirdAssistant;
    using Newtonsoft.Json;
    using Core.System;

    public class AuthorizedService: IAuthorizedService
    {
        private readonly IPosFenviZa _posFenviZa;
        private readonly IUserService _userService;
        public AuthorizedService(IPosFenviZa posFenviZa, IUserService userService)
        {
            _posFenviZa = posFenviZa;
            _userService = userService;
        }

        public string Token { get; set; }
        public string ProductName { get; set; }
        public User User { get; set; }
        public string PosNo { get; set; }
        public string Verify(AuthorizedUser pParam)
        {
            try
            {
                var verify = ServiceStatic.Verify(JsonConvert.SerializeObject(pParam));
                Token = verify?.Entity?.Token;
                ProductName = verify?.Entity?.ProductName;
                // An empty token leaves the previous global configuration in place.
                if (!string.IsNullOrEmpty(Token))
                {
                    ValvovanConfigure.Config = new ConfigureInfo { Account = pParam.Account.ToString(), ProductName = ProductName };
                }

                // The POS number is looked up once and then reused on later calls.
                if (string.IsNullOrEmpty(PosNo))
                {
                    PosNo = _posFenviZa.GetPosInfo()?.PosNo;
                }
                return Token;
            }
            catch
            {
                // Any exception returns the literal "error" instead of a token, even if Token was
                // already updated.
                return "error";
            }
        }

        /// <summary>
        /// 刷新Token
        /// </summary>
        public void RefreshToken()
        {
            var pos = _posFenviZa.GetPosInfo();
            // An assigned User overrides the POS record's own ID and password.
            if (User != null)
            {
                pos.UserID = User.UserID;
                pos.UserPass = User.UserPass;
            }
            // The password from the user lookup is preferred; pos.UserPass is used only when no
            // user matches.
            var user = _userService.GetUserByUserName(new[] { pos.UserID }).FirstOrDefault();
            Verify(new AuthorizedUser()
            {
                Account = pos.Account,
                UserID = pos.UserID,
                UserPass = user == null ? pos.UserPass : user.Password,
                WareHouseID = pos.WarehouseID
            });
        }

    }
}
