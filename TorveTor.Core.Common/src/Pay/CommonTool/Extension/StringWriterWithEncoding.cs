/*
 * A StringWriter whose Encoding property reports the encoding passed to its constructor; the
 * parameterless constructor leaves it null.
 */
using System.IO;
using System.Text;


namespace TorveTor.Core.Common.Pay.CommonTool.Extension
{
	/// <summary>
	/// 自定义编码的字符串写入器
	/// </summary>
	public sealed class StringWriterWithEncoding : StringWriter
	{
		private readonly Encoding encoding;
		public StringWriterWithEncoding()
		{

		}

		public StringWriterWithEncoding(Encoding encoding)
		{
			this.encoding = encoding;
		}

		public override Encoding Encoding
		{
			get
			{
				return encoding;
			}
		}
	}

}
