/*
 * Declares authorization: Verify takes an AuthorizedUser and returns a token string, next to
 * settable User, PosNo and Token properties and a parameterless RefreshToken.
 */
using TorveTor.IModuleServices.DataSync.Models;

namespace TorveTor.IModuleServices.DataSync
{
    public interface IAuthorizedService
    {
        /// <summary>
        /// 授权验证
        /// </summary>
        /// <param name="pParam"></param>
        /// <returns>返回Token</returns>
        string Verify(AuthorizedUser pParam);
        User User { get; set; }
       
        string PosNo { get; set; }
        string Token { get; set;}

        void RefreshToken();
        
    }
}
