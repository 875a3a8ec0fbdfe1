namespace TorveTor.Core.Common.Pay.Model.YCDBFile
{
    /// <summary>
    /// Tag with a reference count. RefNum is stored and not recounted here.
    /// </summary>
    public class TgPicTags
    {
        /// <summary>
        /// 标签Id
        /// </summary>		
        public int TagId { get; set; }
        /// <summary>
        /// 标签名称
        /// </summary>		
        public string TagName { get; set; }
        /// <summary>
        /// 引用数目
        /// </summary>		
        public int RefNum { get; set; }
    }
}
