/*
 * Converts between System.Drawing colors and "#RRGGBB" strings. FromHex16String reads the three
 * hex pairs after the first character and leaves alpha at 255; ToHexColorString writes R, G and B
 * without alpha.
 */
using System.Drawing;

namespace TorveTor.Core.Common.Pay.CommonTool.Extension
{
	public static class ColorExt
	{
		public static Color FromHex16String(string strHexColor)
		{
			return Color.FromArgb((int.Parse(strHexColor.Substring(1, 2), System.Globalization.NumberStyles.AllowHexSpecifier)),
				(int.Parse(strHexColor.Substring(3, 2), System.Globalization.NumberStyles.AllowHexSpecifier)),
				(int.Parse(strHexColor.Substring(5, 2), System.Globalization.NumberStyles.AllowHexSpecifier)));
		}

		public static string ToHexColorString(this Color color)
		{
			return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
		}
	}
}
