using System;

namespace TorveTor.Core.Common.Pay.Model.YCDBFile
{
    /// <summary>
    /// Picture record. Rate is meant to be 1 to 5, but no check is made here.
    /// </summary>
    public class TgFoodPicture
    {
        /// <summary>
        /// 自增长ID
        /// </summary>		
        public int PicId { get; set; }
        /// <summary>
        /// 图片CRC文件名
        /// </summary>		
        public string PicCrc { get; set; }
        /// <summary>
        /// 图片带水印文件名
        /// </summary>		
        public string PicCrcWater { get; set; }
        /// <summary>
        /// 图片文件夹位置
        /// </summary>		
        public string PicFolder { get; set; }
        /// <summary>
        /// 该图片隶属狗号
        /// </summary>		
        public string DogNo { get; set; }
        /// <summary>
        /// 图片的宽
        /// </summary>		
        public int Width { get; set; }
        /// <summary>
        /// 图片的高
        /// </summary>		
        public int Height { get; set; }
        /// <summary>
        /// 图片名称
        /// </summary>		
        public string FoodName { get; set; }
        /// <summary>
        /// 评分，1到5个星级
        /// </summary>		
        public int Rate { get; set; }
        /// <summary>
        /// 标签
        /// </summary>		
        public string TagNames { get; set; }
        /// <summary>
        /// 是否删除
        /// </summary>		
        public int Status { get; set; }
        /// <summary>
        /// 图片分类
        /// </summary>		
        public int Category { get; set; }
        /// <summary>
        /// 备注
        /// </summary>		
        public string Remark { get; set; }
        /// <summary>
        /// 创建时间
        /// </summary>		
        public DateTime CreateTime { get; set; }

    }
}
