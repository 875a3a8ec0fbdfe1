/*
 * Code-table entry deriving from TDEntityBase: a CodeNo within a CodeType, its name, two free
 * Other fields, an FIndex integer and remark; no methods.
 */
namespace TorveTor.Core.Common.Pay.Model.DradaRo
{
    /// <summary> 通用编码表 及 烹饪方式表
    /// </summary>
    public class TblCodeInfo : TDEntityBase
    {
        public string CodeNo { get; set; }
        public string CodeType { get; set; }
        public string CodeName { get; set; }
        public string Other1 { get; set; }
        public string Other2 { get; set; }
        public string OrgName { get; set; }
        public int FIndex { get; set; }
        public string RsBcatName { get; set; }
        public string Remark { get; set; }
    }
}
