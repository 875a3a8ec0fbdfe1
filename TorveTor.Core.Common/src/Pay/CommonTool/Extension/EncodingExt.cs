/*
 * Creates the gb2312 encoding once in a static field and exposes it through the GB2312 property.
 */
using System.Text;

namespace TorveTor.Core.Common.Pay.CommonTool.Extension
{
	public class EncodingExt
	{
		private static System.Text.Encoding EncodingGB2312 = System.Text.Encoding.GetEncoding("gb2312");
		public static System.Text.Encoding GB2312 { get { return EncodingGB2312; } }
	}
}
