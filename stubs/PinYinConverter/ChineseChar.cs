// Stand-in for Microsoft.International.Converters.PinYinConverter.ChineseChar (the
// "ChnCharInfo" library of the Microsoft Visual Studio International Pack), which no package
// source here serves. Only what TorveTor.Core.Common.Pay.CommonTool.Tool.PinYinHelper uses:
// IsValidChar, the constructor and Pinyins. It carries NO pinyin table: IsValidChar tells
// whether a character is a CJK unified ideograph, and Pinyins is always empty, so PinYinHelper
// falls back to its defaultChar for every Chinese character. Nothing in the program calls
// PinYinHelper.
using System.Collections.ObjectModel;

namespace Microsoft.International.Converters.PinYinConverter
{
    public class ChineseChar
    {
        private static readonly ReadOnlyCollection<string> NoPinyins = new ReadOnlyCollection<string>(new string[0]);

        public ChineseChar(char ch)
        {
        }

        /// <summary>
        /// Readings of the character with a tone digit at the end (e.g. "ZHONG1"); always
        /// empty in this stand-in.
        /// </summary>
        public ReadOnlyCollection<string> Pinyins
        {
            get { return NoPinyins; }
        }

        /// <summary>
        /// True for the CJK unified ideographs U+4E00..U+9FA5.
        /// </summary>
        public static bool IsValidChar(char ch)
        {
            return ch >= '\u4e00' && ch <= '\u9fa5';
        }
    }
}
