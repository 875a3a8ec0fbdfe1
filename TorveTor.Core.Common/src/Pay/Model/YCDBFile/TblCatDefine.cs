namespace TorveTor.Core.Common.Pay.Model.YCDBFile
{
    /// <summary>
    /// Industry category node. PCatId links to the parent CatId, which forms a tree.
    /// </summary>
    public class TblCatDefine
    {
        /// <summary>
        /// 行业ID
        /// </summary>		
        public string CatId { get; set; }
        /// <summary>
        /// 行业名称
        /// </summary>		
        public string CatName { get; set; }
        /// <summary>
        /// 父行业ID
        /// </summary>		
        public string PCatId { get; set; }		
    }
}
