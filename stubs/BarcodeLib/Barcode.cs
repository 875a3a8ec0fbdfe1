// Stand-in for BarcodeLib's Barcode class (the barcode imaging library, not served here): only what
// PosPrint's PrintSetting calls. The bars are drawn by ZXing.Net; the label is drawn under them.
using System;
using System.Drawing;
using ZXing;
using ZXing.Common;

namespace BarcodeLib
{
    /// <summary>Symbologies the callers ask for. UCC12 is UPC-A.</summary>
    public enum TYPE { UCC12 }

    /// <summary>Horizontal place of the bars inside the image.</summary>
    public enum AlignmentPositions { CENTER }

    public class Barcode : IDisposable
    {
        private Image _encoded;

        public bool IncludeLabel { get; set; }
        public AlignmentPositions Alignment { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public RotateFlipType RotateFlipType { get; set; }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font LabelFont { get; set; }

        public Barcode()
        {
            Alignment = AlignmentPositions.CENTER;
            Width = 300;
            Height = 150;
            RotateFlipType = RotateFlipType.RotateNoneFlipNone;
            BackColor = Color.White;
            ForeColor = Color.Black;
            LabelFont = new Font("Microsoft Sans Serif", 10F, FontStyle.Bold);
        }

        /// <summary>
        /// Draws data as a barcode of the given type into an image of Width x Height. UPC-A takes
        /// 11 digits (the check digit is added) or 12 digits (the check digit must be right);
        /// anything else throws, as the callers expect.
        /// </summary>
        public Image Encode(TYPE iType, string StringToEncode)
        {
            if (string.IsNullOrEmpty(StringToEncode))
                throw new ArgumentException("EENCODE-1: Input data not allowed to be blank.");
            string label = StringToEncode;
            BarcodeFormat format;
            switch (iType)
            {
                case TYPE.UCC12:
                    format = BarcodeFormat.UPC_A;
                    foreach (char c in StringToEncode)
                        if (c < '0' || c > '9')
                            throw new ArgumentException("EUPCA-2: Numeric Data Only");
                    if (StringToEncode.Length == 11)
                        label = StringToEncode + UpcCheckDigit(StringToEncode);
                    else if (StringToEncode.Length != 12)
                        throw new ArgumentException("EUPCA-1: Data length invalid. (Length must be 11 or 12)");
                    break;
                default:
                    throw new ArgumentException("Unsupported encoding type.");
            }

            int labelHeight = 0;
            if (IncludeLabel)
                labelHeight = (int)Math.Ceiling(LabelFont.GetHeight()) + 2;
            int barHeight = Math.Max(1, Height - labelHeight);

            BarcodeWriter writer = new BarcodeWriter
            {
                Format = format,
                Options = new EncodingOptions { Width = Width, Height = barHeight, Margin = 0, PureBarcode = true },
                Renderer = new ZXing.Rendering.BitmapRenderer { Foreground = ForeColor, Background = BackColor }
            };

            Bitmap result = new Bitmap(Width, Height);
            using (Bitmap bars = writer.Write(StringToEncode))
            using (Graphics g = Graphics.FromImage(result))
            {
                g.Clear(BackColor);
                // CENTER: the bars sit in the middle when they are narrower than the image.
                int left = Math.Max(0, (Width - bars.Width) / 2);
                g.DrawImage(bars, left, 0, Math.Min(bars.Width, Width), barHeight);
                if (IncludeLabel)
                {
                    using (Brush brush = new SolidBrush(ForeColor))
                    using (StringFormat sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Near })
                    {
                        g.DrawString(label, LabelFont, brush, new RectangleF(0, barHeight + 1, Width, labelHeight), sf);
                    }
                }
            }
            result.RotateFlip(RotateFlipType);

            if (_encoded != null)
                _encoded.Dispose();
            _encoded = result;
            return result;
        }

        /// <summary>UPC check digit: 3 x the sum of digits in odd places plus the even ones, up to a multiple of 10.</summary>
        private static int UpcCheckDigit(string digits)
        {
            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
                sum += (digits[i] - '0') * (i % 2 == 0 ? 3 : 1);
            return (10 - sum % 10) % 10;
        }

        public void Dispose()
        {
            if (_encoded != null)
            {
                _encoded.Dispose();
                _encoded = null;
            }
        }
    }
}
