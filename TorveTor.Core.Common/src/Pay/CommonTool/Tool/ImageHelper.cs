/*
 * Reads the pixel size and density from a JPEG file's header segments, lays out and draws text
 * watermarks, draws a faded image watermark at one of nine grid spots, and scales images to
 * thumbnails. Text watermarking runs in two steps: ComputePosition fills each WaterTextContext's
 * font and X/Y from measured text sizes, then AddWaterMarkFromText draws them and resets X and Y
 * to zero. Fonts come from the static FontCache, which all calls share and which keeps each font
 * once created. Each public method catches any exception, hands it to the optional whenException
 * callback, and reports failure through its return value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
namespace TorveTor.Core.Common.Pay.CommonTool.Tool
{
    public class ImageHelper
    {
        /// <summary>
        /// Shared font store keyed by pixel size plus a suffix: "&lt;size&gt;f" holds the font used
        /// when UseFontWest is false and "&lt;size&gt;fw" holds Verdana, e.g. "30f" and "30fw".
        /// ComputePosition adds entries, and no code here removes or disposes them.
        /// </summary>
        private static Dictionary<string, Font> FontCache = new Dictionary<string, Font>();

        /// <summary>
        /// Each region is a single distinct bit. ComputePosition tests the bits with '&amp;' in the
        /// order TopLeft, TopRight, BottomLeft, BottomRight, Center, so a value that combines bits
        /// is placed in the first region that matches. A value with none of these bits is left
        /// unplaced.
        /// </summary>
        public enum WaterPosition
        {
            TopLeft = 0x1,
            TopRight = 0x10,
            BottomLeft = 0x100,
            BottomRight = 0x1000,
            Center = 0x10000
        }
        /// <summary>
        /// One text item to draw. The caller sets Position, Text, Brush and UseFontWest, and
        /// ComputePosition writes FontPixel, X and Y (the top-left corner in image pixels) before
        /// drawing.
        /// </summary>
        public class WaterTextContext
        {
            public WaterPosition Position { get; set; }
            public string Text { get; set; }
            public Font FontPixel { get; set; }
            public bool UseFontWest { get; set; }
            public Brush Brush { get; set; }
            public float X { get; set; }
            public float Y { get; set; }
        }

        /// <summary>
        /// Walks the JPEG marker segments from the start of the file and returns which fields it
        /// found: 1 when the 0xC0 frame header gave outSize, 2 when the 0xE0 (JFIF) segment gave
        /// densities in widthPX and heightPX, 3 for both, and 0 for neither. Outputs start at zero
        /// and keep whatever was set before an early return.
        /// </summary>
        public static int GetJpgSize(string fileName, out Size outSize, out float widthPX, out float heightPX, Action<Exception> whenException = null)
        {
            outSize = new Size(0, 0);
            widthPX = 0f;
            heightPX = 0f;
            FileStream fileStream = null;
            int result = 0;
            try
            {
                if (!File.Exists(fileName))
                {
                    return result;
                }
                fileStream = File.OpenRead(fileName);
                int prefix = fileStream.ReadByte();
                int marker = fileStream.ReadByte();
                // A JPEG must begin with 0xFF 0xD8 (start of image). Anything else, including an
                // empty file, returns 0.
                if (prefix != 255 || marker != 216)
                {
                    return result;
                }
                long nextPosition = 0L;
                while (true)
                {
                    // Scans byte by byte. End of file returns the result so far, and any byte
                    // other than 0xFF is skipped until a marker prefix appears.
                    prefix = fileStream.ReadByte();
                    if (prefix < 0)
                    {
                        return result;
                    }
                    if (prefix == 255)
                    {
                        // Repeated 0xFF bytes are fill before a marker, so this reads until the
                        // first non-0xFF byte, which is the marker code.
                        do
                        {
                            marker = fileStream.ReadByte();
                        }
                        while (marker == 255);
                        // The default next position is just after the marker code, which is where
                        // scanning continues for standalone markers that have no length field.
                        nextPosition = fileStream.Position;
                        switch (marker)
                        {
                            case 192:
                                {
                                    // The segment length is two big-endian bytes that count
                                    // themselves. Position is read after the high byte, so with
                                    // bytes 0x00 0x11 and Position 100, nextPosition is 100 + 0 +
                                    // 17 - 2 = 115, and the scan resumes there looking for the
                                    // next 0xFF.
                                    nextPosition = fileStream.ReadByte() * 256;
                                    nextPosition = fileStream.Position + nextPosition + fileStream.ReadByte() - 2L;
                                    // Skips the sample precision byte. The frame header then
                                    // stores height before width, each as two big-endian bytes,
                                    // e.g. 0x02 0x58 gives 600.
                                    fileStream.ReadByte();
                                    outSize.Height = fileStream.ReadByte() * 256;
                                    outSize.Height += fileStream.ReadByte();
                                    outSize.Width = fileStream.ReadByte() * 256;
                                    outSize.Width += fileStream.ReadByte();
                                    // Adds the size bit once: 0 becomes 1 and 2 becomes 3. A
                                    // repeated 0xC0 segment leaves 1 or 3 unchanged, though
                                    // outSize takes the later values.
                                    if (result != 1 && result < 3)
                                    {
                                        result++;
                                    }
                                    break;
                                }
                            case 224:
                                {
                                    nextPosition = fileStream.ReadByte() * 256;
                                    nextPosition = fileStream.Position + nextPosition + fileStream.ReadByte() - 2L;
                                    // Skips the five-byte identifier and the two-byte version to
                                    // reach the density unit byte, which is followed by the X and
                                    // Y densities as big-endian pairs.
                                    fileStream.Seek(5L, SeekOrigin.Current);
                                    fileStream.Seek(2L, SeekOrigin.Current);
                                    int densityUnit = fileStream.ReadByte();
                                    widthPX = (float)(fileStream.ReadByte() * 256);
                                    widthPX += (float)fileStream.ReadByte();
                                    // Unit 2 means dots per centimetre, so the density is
                                    // converted to dots per inch: 118 becomes 299.72. Other units
                                    // leave the raw value.
                                    if (densityUnit == 2)
                                    {
                                        widthPX = (float)((double)widthPX * 2.54);
                                    }
                                    heightPX = (float)(fileStream.ReadByte() * 256);
                                    heightPX += (float)fileStream.ReadByte();
                                    if (densityUnit == 2)
                                    {
                                        heightPX = (float)((double)heightPX * 2.54);
                                    }
                                    // Adds the density bit once: 0 becomes 2 and 1 becomes 3.
                                    if (result != 2 && result < 3)
                                    {
                                        result += 2;
                                    }
                                    break;
                                }
                            // 0x00 and 0x01, and the restart markers 0xD0 through 0xD7 below, have
                            // no length field, so scanning continues right after the marker.
                            case 0:
                            case 1:
                                break;
                            case 208:
                            case 209:
                            case 210:
                            case 211:
                            case 212:
                            case 213:
                            case 214:
                            case 215:
                                break;
                            // Every other marker, including frame types such as 0xC2, is treated
                            // as a segment with a length and skipped whole, so no size is read
                            // from it.
                            default:
                                nextPosition = fileStream.ReadByte() * 256;
                                nextPosition = fileStream.Position + nextPosition + fileStream.ReadByte() - 2L;
                                break;
                        }
                        // Stops before seeking to or past the last byte of the file and returns
                        // what was found.
                        if (nextPosition + 1L >= fileStream.Length)
                        {
                            return result;
                        }
                        fileStream.Position = nextPosition;
                        // 0xDA is start of scan, and entropy-coded image data follows it, so the
                        // header walk ends here.
                        if (marker == 218)
                        {
                            break;
                        }
                    }
                }
                return result;
            }
            catch (Exception obj)
            {
                // A read error is reported through whenException, and any bits already set are
                // still returned.
                if (whenException != null) { whenException(obj); }
                return result;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
        }

        /// <summary>
        /// Assigns a font to each context and places its text in the five regions of a width by
        /// height canvas, measuring the text with graphics. The font size is 30 pixels scaled by
        /// width/1024 but never below 30: width 2048 gives 60 and width 800 gives 30. A first pass
        /// totals the run width per region, and a second pass sets X and Y. Texts in one region sit
        /// side by side in array order, with span pixels between them.
        /// </summary>
        public static void ComputePosition(System.Drawing.Graphics graphics, WaterTextContext[] arrWaterCxt, float span, float width, float height)
        {
            float topLeftWidth = 0f;
            float topRightWidth = 0f;
            float bottomLeftWidth = 0f;
            float bottomRightWidth = 0f;
            float centerWidth = 0f;
            float textWidth = 0f;
            float scale = width / 1024f;
            if (scale < 1f)
            {
                scale = 1f;
            }
            // Truncates to an int, so width 1100 gives a scale of 1.07421875 and a size of 32.
            int fontSize = (int)(30f * scale);
            Font fontCn = null;
            Font fontWest = null;
            // Both fonts are looked up by size and created only on a miss, so every context at the
            // same size shares one Font instance.
            if (FontCache.ContainsKey(fontSize.ToString() + "f"))
            {
                fontCn = FontCache[fontSize.ToString() + "f"];
            }
            else
            {
                fontCn = new Font("方正卡通简体", (float)fontSize, FontStyle.Bold, GraphicsUnit.Pixel, 134);
                FontCache.Add(fontSize.ToString() + "f", fontCn);
            }
            if (FontCache.ContainsKey(fontSize.ToString() + "fw"))
            {
                fontWest = FontCache[fontSize.ToString() + "fw"];
            }
            else
            {
                fontWest = new Font("Verdana", (float)fontSize, FontStyle.Bold, GraphicsUnit.Pixel, 134);
                FontCache.Add(fontSize.ToString() + "fw", fontWest);
            }
            WaterTextContext[] contexts = arrWaterCxt;
            for (int i = 0; i < contexts.Length; i++)
            {
                WaterTextContext waterTextContext = contexts[i];
                if (waterTextContext.UseFontWest)
                {
                    waterTextContext.FontPixel = fontWest;
                }
                else
                {
                    waterTextContext.FontPixel = fontCn;
                }
                // The chosen font is stored on the context here, and both the second pass and
                // AddWaterMarkFromText depend on FontPixel being set by this loop.
                textWidth = graphics.MeasureString(waterTextContext.Text, waterTextContext.FontPixel).Width;
                // Each item adds its width plus span to the first region whose bit it carries.
                if ((waterTextContext.Position & WaterPosition.TopLeft) > 0)
                {
                    topLeftWidth += textWidth;
                    topLeftWidth += span;
                }
                else
                {
                    if ((waterTextContext.Position & WaterPosition.TopRight) > 0)
                    {
                        topRightWidth += textWidth;
                        topRightWidth += span;
                    }
                    else
                    {
                        if ((waterTextContext.Position & WaterPosition.BottomLeft) > 0)
                        {
                            bottomLeftWidth += textWidth;
                            bottomLeftWidth += span;
                        }
                        else
                        {
                            if ((waterTextContext.Position & WaterPosition.BottomRight) > 0)
                            {
                                bottomRightWidth += textWidth;
                                bottomRightWidth += span;
                            }
                            else
                            {
                                if ((waterTextContext.Position & WaterPosition.Center) > 0)
                                {
                                    centerWidth += textWidth;
                                    centerWidth += span;
                                }
                            }
                        }
                    }
                }
            }
            // Removes the span counted after the last item of each run. A region with no items
            // would drop to -span, so it is clamped back to 0.
            topLeftWidth -= span;
            topRightWidth -= span;
            bottomLeftWidth -= span;
            bottomRightWidth -= span;
            centerWidth -= span;
            if (topLeftWidth < 0f)
            {
                topLeftWidth = 0f;
            }
            if (topRightWidth < 0f)
            {
                topRightWidth = 0f;
            }
            if (bottomLeftWidth < 0f)
            {
                bottomLeftWidth = 0f;
            }
            if (bottomRightWidth < 0f)
            {
                bottomRightWidth = 0f;
            }
            if (centerWidth < 0f)
            {
                centerWidth = 0f;
            }
            float topLeftX = 0f;
            float topRightX = width;
            float bottomLeftX = 0f;
            float bottomRightX = width;
            // Centers the whole center run. Two texts 100 and 60 wide with span 5 total 165, so on
            // width 1000 the run starts at 417.5 and the second text starts at 522.5.
            float centerX = (width - centerWidth) / 2f;
            SizeF textSize = SizeF.Empty;
            contexts = arrWaterCxt;
            for (int i = 0; i < contexts.Length; i++)
            {
                WaterTextContext waterTextContext = contexts[i];
                textSize = graphics.MeasureString(waterTextContext.Text, waterTextContext.FontPixel);
                // Top-left items start at x = 0 and y = 0, and each next item moves right by its
                // width plus span.
                if ((waterTextContext.Position & WaterPosition.TopLeft) > 0)
                {
                    waterTextContext.X = topLeftX;
                    waterTextContext.Y = 0f;
                    topLeftX += textSize.Width;
                    topLeftX += span;
                }
                else
                {
                    if ((waterTextContext.Position & WaterPosition.TopRight) > 0)
                    {
                        // Right-hand runs fill leftward from the right edge, so the first item in
                        // the array ends up rightmost. Widths 100 then 60 with span 5 on width
                        // 1000 give X values of 900 and 835.
                        waterTextContext.X = topRightX - textSize.Width;
                        waterTextContext.Y = 0f;
                        topRightX -= textSize.Width;
                        topRightX -= span;
                    }
                    else
                    {
                        if ((waterTextContext.Position & WaterPosition.BottomLeft) > 0)
                        {
                            waterTextContext.X = bottomLeftX;
                            // Bottom items are raised by their own measured height, so texts of
                            // different heights share a bottom line.
                            waterTextContext.Y = height - textSize.Height;
                            bottomLeftX += textSize.Width;
                            bottomLeftX += span;
                        }
                        else
                        {
                            if ((waterTextContext.Position & WaterPosition.BottomRight) > 0)
                            {
                                waterTextContext.X = bottomRightX - textSize.Width;
                                waterTextContext.Y = height - textSize.Height;
                                bottomRightX -= textSize.Width;
                                bottomRightX -= span;
                            }
                            else
                            {
                                if ((waterTextContext.Position & WaterPosition.Center) > 0)
                                {
                                    waterTextContext.X = centerX;
                                    // Each center item is centered vertically by its own height.
                                    waterTextContext.Y = (height - textSize.Height) / 2f;
                                    centerX += textSize.Width;
                                    centerX += span;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 添加文字水印
        /// </summary>
        /// <param name="orgImageFileName"></param>
        /// <param name="saveImageFileName"></param>
        /// <param name="arrWaterCtx"></param>
        /// <param name="quality">0-100</param>
        /// <param name="whenException"></param>
        /// <returns></returns>
        public static bool AddWaterMarkFromText(string orgImageFileName, string saveImageFileName, ImageHelper.WaterTextContext[] arrWaterCtx, int quality, Action<Exception> whenException = null)
        {
            // Loads orgImageFileName, places and draws the text of every context onto it, and
            // saves the result to saveImageFileName. The output is JPEG when a JPEG encoder is
            // found. Returns true on success and false after any exception.
            Image image = null;
            Graphics graphics = null;
            ImageCodecInfo imageCodecInfo = null;
            bool result;
            try
            {
                image = Image.FromFile(orgImageFileName);
                graphics = Graphics.FromImage(image);
                // The span is fixed at 5 pixels here. This call must come before DrawString,
                // because it supplies FontPixel, X and Y.
                ImageHelper.ComputePosition(graphics, arrWaterCtx, 5f, (float)image.Width, (float)image.Height);
                graphics.DrawImage(image, 0, 0, image.Width, image.Height);
                ImageHelper.WaterTextContext[] contexts = arrWaterCtx;
                for (int i = 0; i < contexts.Length; i++)
                {
                    ImageHelper.WaterTextContext waterTextContext = contexts[i];
                    graphics.DrawString(waterTextContext.Text, waterTextContext.FontPixel, waterTextContext.Brush, waterTextContext.X, waterTextContext.Y);
                }
                contexts = arrWaterCtx;
                for (int i = 0; i < contexts.Length; i++)
                {
                    ImageHelper.WaterTextContext waterTextContext = contexts[i];
                    // After drawing, X and Y on every context return to 0, while FontPixel keeps
                    // the cached font.
                    waterTextContext.X = 0f;
                    waterTextContext.Y = 0f;
                }
                ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
                for (int j = 0; j < imageEncoders.Length; j++)
                {
                    ImageCodecInfo codec = imageEncoders[j];
                    // Takes the first encoder whose MIME type contains "jpeg". When none matches,
                    // the plain Save below runs and the quality setting is not passed.
                    if (codec.MimeType.Contains("jpeg"))
                    {
                        imageCodecInfo = codec;
                        break;
                    }
                }
                EncoderParameters encoderParameters = new EncoderParameters();
                // Quality outside 0 to 100 falls back to 80: 150 becomes 80, while 95 stays 95.
                long[] qualityValue = new long[]
				{
					(quality < 0 || quality > 100) ? 80 : quality
				};
                encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, qualityValue);
                if (imageCodecInfo != null)
                {
                    image.Save(saveImageFileName, imageCodecInfo, encoderParameters);
                }
                else
                {
                    image.Save(saveImageFileName);
                }
                result = true;
            }
            catch (Exception obj)
            {
                if (whenException != null) { whenException(obj); }
                result = false;
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
                if (graphics != null)
                {
                    graphics.Dispose();
                }
            }
            return result;
        }
        /// <summary>
        /// Draws watermarkFileName onto the image at the grid spot chosen by watermarkStatus, with
        /// pure green made fully transparent and the rest faded by watermarkTransparency, then
        /// saves the same way as AddWaterMarkFromText. Returns false without saving when the
        /// watermark is at least as tall or as wide as the image.
        /// </summary>
        public static bool AddWaterMarkFromImage(string orgImageFileName, string saveImageFileName, string watermarkFileName, int watermarkStatus, int quality, int watermarkTransparency, Action<Exception> whenException = null)
        {
            Image image = null;
            Graphics graphics = null;
            Image watermarkImage = null;
            ImageAttributes imageAttributes = null;
            bool result;
            try
            {
                image = Image.FromFile(orgImageFileName);
                graphics = Graphics.FromImage(image);
                watermarkImage = new Bitmap(watermarkFileName);
                if (watermarkImage.Height >= image.Height || watermarkImage.Width >= image.Width)
                {
                    result = false;
                }
                else
                {
                    imageAttributes = new ImageAttributes();
                    ColorMap colorMap = new ColorMap();
                    // Color key: fully opaque pure green (A 255, R 0, G 255, B 0) in the watermark
                    // is remapped to fully transparent, so the image shows through those pixels.
                    colorMap.OldColor = Color.FromArgb(255, 0, 255, 0);
                    colorMap.NewColor = Color.FromArgb(0, 0, 0, 0);
                    ColorMap[] map = new ColorMap[]
					{
						colorMap
					};
                    imageAttributes.SetRemapTable(map, ColorAdjustType.Bitmap);
                    float opacity = 0.5f;
                    // Values 1 to 10 map to opacity 0.1 to 1.0, e.g. 3 gives 0.3. Anything else,
                    // including 0, uses 0.5.
                    if (watermarkTransparency >= 1 && watermarkTransparency <= 10)
                    {
                        opacity = (float)watermarkTransparency / 10f;
                    }
                    // An identity matrix except for the alpha row, which multiplies each pixel's
                    // alpha by opacity and leaves the color channels as they are.
                    float[][] newColorMatrix = new float[][]
					{
						new float[]
						{
							1f,
							0f,
							0f,
							0f,
							0f
						},
						new float[]
						{
							0f,
							1f,
							0f,
							0f,
							0f
						},
						new float[]
						{
							0f,
							0f,
							1f,
							0f,
							0f
						},
						new float[]
						{
							0f,
							0f,
							0f,
							opacity,
							0f
						},
						new float[]
						{
							0f,
							0f,
							0f,
							0f,
							1f
						}
					};
                    imageAttributes.SetColorMatrix(new ColorMatrix(newColorMatrix), ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                    int x = 0;
                    int y = 0;
                    // Values 1 to 9 pick a spot on a 3 by 3 grid read row by row: 1 is top-left, 2
                    // top-center, 3 top-right, down to 9 bottom-right. The edges are inset by 1%
                    // of the image, and any other value leaves the watermark at (0, 0). With a
                    // 1000x800 image and a 200x100 watermark, status 9 gives x = 990 - 200 = 790
                    // and y = 792 - 100 = 692, and status 5 gives (400, 350).
                    switch (watermarkStatus)
                    {
                        case 1:
                            {
                                x = (int)((float)image.Width * 0.01f);
                                y = (int)((float)image.Height * 0.01f);
                                break;
                            }
                        case 2:
                            {
                                // The watermark's half-width uses integer division before the
                                // float math, so a 201-pixel-wide watermark is offset by 100.
                                x = (int)((float)image.Width * 0.5f - (float)(watermarkImage.Width / 2));
                                y = (int)((float)image.Height * 0.01f);
                                break;
                            }
                        case 3:
                            {
                                x = (int)((float)image.Width * 0.99f - (float)watermarkImage.Width);
                                y = (int)((float)image.Height * 0.01f);
                                break;
                            }
                        case 4:
                            {
                                x = (int)((float)image.Width * 0.01f);
                                y = (int)((float)image.Height * 0.5f - (float)(watermarkImage.Height / 2));
                                break;
                            }
                        case 5:
                            {
                                x = (int)((float)image.Width * 0.5f - (float)(watermarkImage.Width / 2));
                                y = (int)((float)image.Height * 0.5f - (float)(watermarkImage.Height / 2));
                                break;
                            }
                        case 6:
                            {
                                x = (int)((float)image.Width * 0.99f - (float)watermarkImage.Width);
                                y = (int)((float)image.Height * 0.5f - (float)(watermarkImage.Height / 2));
                                break;
                            }
                        case 7:
                            {
                                x = (int)((float)image.Width * 0.01f);
                                y = (int)((float)image.Height * 0.99f - (float)watermarkImage.Height);
                                break;
                            }
                        case 8:
                            {
                                x = (int)((float)image.Width * 0.5f - (float)(watermarkImage.Width / 2));
                                y = (int)((float)image.Height * 0.99f - (float)watermarkImage.Height);
                                break;
                            }
                        case 9:
                            {
                                x = (int)((float)image.Width * 0.99f - (float)watermarkImage.Width);
                                y = (int)((float)image.Height * 0.99f - (float)watermarkImage.Height);
                                break;
                            }
                    }
                    // Draws the watermark at its own pixel size with the color key and the alpha
                    // matrix applied.
                    graphics.DrawImage(watermarkImage, new Rectangle(x, y, watermarkImage.Width, watermarkImage.Height), 0, 0, watermarkImage.Width, watermarkImage.Height, GraphicsUnit.Pixel, imageAttributes);
                    ImageCodecInfo imageCodecInfo = null;
                    ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
                    for (int i = 0; i < imageEncoders.Length; i++)
                    {
                        ImageCodecInfo codec = imageEncoders[i];
                        if (codec.MimeType.Contains("jpeg"))
                        {
                            imageCodecInfo = codec;
                            break;
                        }
                    }
                    EncoderParameters encoderParameters = new EncoderParameters();
                    long[] qualityValue = new long[]
					{
						(quality < 0 || quality > 100) ? 80 : quality
					};
                    encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, qualityValue);
                    if (imageCodecInfo != null)
                    {
                        image.Save(saveImageFileName, imageCodecInfo, encoderParameters);
                    }
                    else
                    {
                        image.Save(saveImageFileName);
                    }
                    result = true;
                }
            }
            catch (Exception obj)
            {
                if (whenException != null) { whenException(obj); }
                result = false;
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
                if (graphics != null)
                {
                    graphics.Dispose();
                }
                if (watermarkImage != null)
                {
                    watermarkImage.Dispose();
                }
                if (imageAttributes != null)
                {
                    imageAttributes.Dispose();
                }
            }
            return result;
        }
        /// <summary>
        /// Scales the image to thumbWidth, keeping the aspect ratio and truncating the height:
        /// 1600x1200 at width 400 gives 400x300. A height that truncates to 0, such as 2000x10 at
        /// width 100, makes the Bitmap constructor throw, which is reported and returns false.
        /// </summary>
        public static bool GenThumbImage(string orgImageFileName, string saveImageFileName, int thumbWidth, Action<Exception> whenException = null)
        {
            Image image = null;
            Bitmap bitmap = null;
            bool result;
            try
            {
                image = Image.FromFile(orgImageFileName);
                int thumbHeight = (int)((float)image.Height / (float)image.Width * (float)thumbWidth);
                bitmap = new Bitmap(thumbWidth, thumbHeight);
                Graphics graphics = Graphics.FromImage(bitmap);
                // High-quality smoothing, compositing and interpolation apply to the scaling
                // DrawImage below.
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                graphics.DrawImage(image, new Rectangle(0, 0, thumbWidth, thumbHeight), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                bitmap.Save(saveImageFileName);
                result = true;
            }
            catch (Exception obj)
            {
                if (whenException != null) { whenException(obj); }
                result = false;
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }
            }
            return result;
        }
        /// <summary>
        /// The same scaling, driven by height: 1600x1200 at height 300 gives a width of
        /// (int)(1.3333 * 300) = 400. A width that truncates to 0 ends in false the same way.
        /// </summary>
        public static bool GenThumbImageWithHeight(string orgImageFileName, string saveImageFileName, int thumbHeight, Action<Exception> whenException = null)
        {
            Image image = null;
            Bitmap bitmap = null;
            bool result;
            try
            {
                image = Image.FromFile(orgImageFileName);
                int thumbWidth = (int)((float)image.Width / (float)image.Height * (float)thumbHeight);
                bitmap = new Bitmap(thumbWidth, thumbHeight);
                Graphics graphics = Graphics.FromImage(bitmap);
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
                graphics.DrawImage(image, new Rectangle(0, 0, thumbWidth, thumbHeight), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
                bitmap.Save(saveImageFileName);
                result = true;
            }
            catch (Exception obj)
            {
                if (whenException != null) { whenException(obj); }
                result = false;
            }
            finally
            {
                if (image != null)
                {
                    image.Dispose();
                }
                if (bitmap != null)
                {
                    bitmap.Dispose();
                }
            }
            return result;
        }
    }
}
