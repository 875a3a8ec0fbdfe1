namespace SocketClient.Transport.Implementation
{
	/// <summary>
	/// Licence details sent at registration. Unset strings become empty fields in the tab-separated
	/// message.
	/// </summary>
	public class UserValidModel
	{
		public string CltDogNo { get; set; }

		public string CltStoreName { get; set; }

		/// <summary>
		/// 标准版授权密码
		/// </summary>
		public string CltBsPass { get; set; } = "";

		/// <summary>
		/// 定餐授权密码	定餐未授权的时候为空
		/// </summary>
		public string CltDcPass { get; set; } = "";

		/// <summary>
		///  一般为C 
		/// </summary>
		public string CltLevel { get; set; } = "C";

		/// <summary>
		/// 标准版授权标志  Y,N
		/// </summary>
		public string FuncZl
		{
			get;
			set;
		} = "Y";

		/// <summary>
		/// 定餐授权标志
		/// </summary>
		public string FuncDc { get; set; } = "Y";

		/// <summary>
		/// 	监听标志
		/// </summary>
		public string ListenFlag { get; set; } = "Y";

		/// <summary>
		/// 双软认证（暂未用到）flase
		/// </summary>
		public string CltDogCertifyStr { get; set; } = "";

		/// <summary>
		/// 服务授权标志
		/// </summary>
		public string FuncFw { get; set; } = "Y";

		/// <summary>
		/// 服务授权密码
		/// </summary>
		public string CltFwPass { get; set; } = "";

		/// <summary>
		/// 支付授权标志
		/// </summary>
		public string FuncPay { get; set; } = "Y";

		/// <summary>
		/// The default has a leading space, and the space is sent as part of the field.
		/// </summary>
		public string SysThirdPayWay { get; set; } = " L";

		/// <summary>
		/// 定制标志
		/// </summary>
		public string CustPluFlag { get; set; } = "";

		/// <summary>
		/// 是否验证定制编号
		/// </summary>
		public string CustPluNo { get; set; } = "";

        /// <summary>
        /// 客户端类别
        /// </summary>
        public string CltVersion { get; set; }
    }
}
