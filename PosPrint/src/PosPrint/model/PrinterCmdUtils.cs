using System.Drawing;

namespace PosPrint.model
{
    /// <summary>
    /// ESC/POS command bytes for receipt printers. Each call returns a new array, so callers may
    /// queue it as is.
    /// </summary>
    public static class PrinterCmdUtils
    {
        public const byte ESC = 0x1B;
        public const byte FS = 0x1C;
        public const byte GS = 0x1D;

        /// <summary>
        /// 初始化打印机 ESC @
        /// </summary>
        public static byte[] init_printer()
        {
            return new byte[] { ESC, 0x40 };
        }

        /// <summary>
        /// 打印并走纸 n 行 ESC d n
        /// </summary>
        public static byte[] nextLine(int lineNum)
        {
            return new byte[] { ESC, 0x64, (byte)lineNum };
        }

        /// <summary>
        /// 走纸到切刀位置并半切 GS V B 0
        /// </summary>
        public static byte[] feedPaperCutPartial()
        {
            return new byte[] { GS, 0x56, 0x42, 0x00 };
        }

        /// <summary>
        /// 蜂鸣 ESC B n t: 3 beeps of 2 x 50 ms
        /// </summary>
        public static byte[] escFm()
        {
            return new byte[] { ESC, 0x42, 0x03, 0x02 };
        }

        /// <summary>
        /// 正常字体 GS ! 0
        /// </summary>
        public static byte[] escNorman()
        {
            return new byte[] { GS, 0x21, 0x00 };
        }

        /// <summary>
        /// 倍宽 GS ! 0x10
        /// </summary>
        public static byte[] escDw()
        {
            return new byte[] { GS, 0x21, 0x10 };
        }

        /// <summary>
        /// 倍高 GS ! 0x01
        /// </summary>
        public static byte[] escDh()
        {
            return new byte[] { GS, 0x21, 0x01 };
        }

        /// <summary>
        /// 倍宽倍高 GS ! 0x11
        /// </summary>
        public static byte[] escDwDh()
        {
            return new byte[] { GS, 0x21, 0x11 };
        }

        /// <summary>
        /// 加粗 ESC E 1
        /// </summary>
        public static byte[] boldOn()
        {
            return new byte[] { ESC, 0x45, 0x01 };
        }

        /// <summary>
        /// 取消加粗 ESC E 0
        /// </summary>
        public static byte[] boldOff()
        {
            return new byte[] { ESC, 0x45, 0x00 };
        }

        /// <summary>
        /// 左对齐 ESC a 0
        /// </summary>
        public static byte[] alignLeft()
        {
            return new byte[] { ESC, 0x61, 0x00 };
        }

        /// <summary>
        /// 居中 ESC a 1
        /// </summary>
        public static byte[] alignCenter()
        {
            return new byte[] { ESC, 0x61, 0x01 };
        }

        /// <summary>
        /// 右对齐 ESC a 2
        /// </summary>
        public static byte[] alignRight()
        {
            return new byte[] { ESC, 0x61, 0x02 };
        }

        /// <summary>
        /// 下划线(1点宽) ESC - 1
        /// </summary>
        public static byte[] underlineWithOneDotWidthOn()
        {
            return new byte[] { ESC, 0x2D, 0x01 };
        }

        /// <summary>
        /// 取消下划线 ESC - 0
        /// </summary>
        public static byte[] underlineOff()
        {
            return new byte[] { ESC, 0x2D, 0x00 };
        }

        /// <summary>
        /// TP POS58: 加深 (double strike) ESC G 1. It is sent before the size, and the size
        /// commands below (ESC ! / FS !) leave it alone.
        /// </summary>
        public static byte[] TPDeep()
        {
            return new byte[] { ESC, 0x47, 0x01 };
        }

        /// <summary>
        /// TP POS58: 取消加深 ESC G 0
        /// </summary>
        public static byte[] TPCancelDeep()
        {
            return new byte[] { ESC, 0x47, 0x00 };
        }

        /// <summary>
        /// TP POS58: 正常字体, for ASCII (ESC ! 0) and Chinese (FS ! 0)
        /// </summary>
        public static byte[] TPNormal()
        {
            return new byte[] { ESC, 0x21, 0x00, FS, 0x21, 0x00 };
        }

        /// <summary>
        /// TP POS58: 倍宽, ESC ! 0x20 and FS ! 0x04
        /// </summary>
        public static byte[] TPDW()
        {
            return new byte[] { ESC, 0x21, 0x20, FS, 0x21, 0x04 };
        }

        /// <summary>
        /// TP POS58: 倍高, ESC ! 0x10 and FS ! 0x08
        /// </summary>
        public static byte[] TPDH()
        {
            return new byte[] { ESC, 0x21, 0x10, FS, 0x21, 0x08 };
        }

        /// <summary>
        /// TP POS58: 倍宽倍高, ESC ! 0x30 and FS ! 0x0C
        /// </summary>
        public static byte[] TPDWDH()
        {
            return new byte[] { ESC, 0x21, 0x30, FS, 0x21, 0x0C };
        }

        /// <summary>
        /// 位图转光栅打印指令 GS v 0 m xL xH yL yH d1...dk. A pixel prints when it is dark
        /// (brightness below half) and not transparent; each row is padded to whole bytes.
        /// </summary>
        public static byte[] bmpToByte(Bitmap bmp)
        {
            int width = bmp.Width;
            int height = bmp.Height;
            int bytesPerRow = (width + 7) / 8;
            byte[] data = new byte[8 + bytesPerRow * height];
            data[0] = GS;
            data[1] = 0x76;
            data[2] = 0x30;
            data[3] = 0x00;
            data[4] = (byte)(bytesPerRow % 256);
            data[5] = (byte)(bytesPerRow / 256);
            data[6] = (byte)(height % 256);
            data[7] = (byte)(height / 256);
            int index = 8;
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < bytesPerRow * 8; x += 8)
                {
                    byte b = 0;
                    for (int bit = 0; bit < 8; bit++)
                    {
                        int px = x + bit;
                        if (px < width)
                        {
                            Color c = bmp.GetPixel(px, y);
                            if (c.A >= 128 && (c.R * 299 + c.G * 587 + c.B * 114) / 1000 < 128)
                            {
                                b |= (byte)(0x80 >> bit);
                            }
                        }
                    }
                    data[index++] = b;
                }
            }
            return data;
        }
    }
}
