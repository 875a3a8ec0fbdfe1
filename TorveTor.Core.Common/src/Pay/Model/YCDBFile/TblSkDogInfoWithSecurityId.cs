/*
 * Extends TblSkDogInfo with one extra string, SecurityId; every other column is inherited
 * unchanged.
 */
namespace TorveTor.Core.Common.Pay.Model.YCDBFile
{
    public class TblSkDogInfoWithSecurityId:TorveTor.Core.Common.Pay.Model.YCDBFile.TblSkDogInfo
    {
        /// <summary>
        /// 加密狗8位序列号
        /// </summary>
        public string SecurityId { get; set; }
    }
}
