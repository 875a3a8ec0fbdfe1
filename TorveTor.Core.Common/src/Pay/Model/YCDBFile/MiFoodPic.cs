namespace TorveTor.Core.Common.Pay.Model.YCDBFile
{
    /// <summary>
    /// Food picture entry per dog number, with pixel size.
    /// </summary>
    public class MiFoodPic
    {
        /// <summary>
        /// Id
        /// </summary>		
        public int ID { get; set; }
        /// <summary>
        /// 十六进制数
        /// </summary>		
        public string PicCrc { get; set; }
        /// <summary>
        /// 名称
        /// </summary>		
        public string FoodName { get; set; }
        /// <summary>
        /// 狗号
        /// </summary>		
        public string DogNo { get; set; }
        /// <summary>
        /// 状态
        /// </summary>		
        public int Status { get; set; }


        /// <summary>
        /// Picture width and height. No range is enforced here.
        /// </summary>
        public int PicWidth { get; set; }
        public int PicHeight { get; set; }
    }
}
