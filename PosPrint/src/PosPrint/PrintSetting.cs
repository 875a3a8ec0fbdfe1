using BarcodeLib;
using CyvaVel.Core.Logger;
using Newtonsoft.Json;
using PosPrint.model;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using ZXing;
using ZXing.Common;

namespace PosPrint
{
    public class PrintSetting
    {
        StringReader sr;

        /// <summary>
        /// Checkout bill kept only for the takeaway QR step, which reads Model.PosBillTKFlowNo;
        /// that step runs only while isWmSet is set, and only Print sets it.
        /// </summary>
        static TblPosBillModel printModel;
        /// <summary>
        /// Layout rows of the checkout bill; PrintCustomize looks up the header row here (itemIndex
        /// 1, itemno equal to model.PosBill) to get the start height and the column count posWidth.
        /// </summary>
        static List<TblPosBill> printList;
        static KitPosBillModel printKitModel;
        /// <summary>
        /// Layout rows that KitPrintNet and KitPrintCustomize search for their header row. Print
        /// also points it at the checkout rows, which is what lets KitPrintNet build checkout bytes
        /// as well as kitchen tickets.
        /// </summary>
        static List<TblPosBill> printKitList;
        /// <summary>
        /// The layout is split into three areas by AreaNo "01", "02" and "03" (top, dish lines,
        /// bottom). Only rows whose ParentNo is kpi.KitBillName are kept, each list sorted by
        /// itemIndex. Top and bottom rows take their values from dic, while center rows are matched
        /// by itemno against the properties of each dish.
        /// </summary>
        static List<TblPosBill> topList;
        static List<TblPosBill> centerList;
        static List<TblPosBill> bottomList;
        /// <summary>
        /// ESC/POS byte chunks waiting to be sent in order. The senders and kitExec reset it after
        /// each job. Anything left over from a failed run is sent with the next job.
        /// </summary>
        static List<byte[]> ipPrint = new List<byte[]>();
        /// <summary>
        /// Plain-text copy of the text that netPic, spaceAlign, repLine and canLine queue as bytes;
        /// control commands are not copied into it. Print returns it instead of printing when
        /// isString is true.
        /// </summary>
        static StringBuilder printString = new StringBuilder();
        static StringBuilder line = new StringBuilder();

        /// <summary>
        /// Property name to string value of the current bill model, built by ModelToDic. Top and
        /// bottom rows look up their text here by itemno, so it must be rebuilt whenever those
        /// model fields change, as isOption does after setting KitBillCatName.
        /// </summary>
        static Dictionary<string, string> dic;
        /// <summary>
        /// Checkout bill header fields, including the amount strings Print derives from the payment
        /// list before it builds dic.
        /// </summary>
        static PosBillModel model;
        /// <summary>
        /// Printer config of the current job, always the first entry of the list passed to the
        /// entry point. It selects the interface (kitInter), the layout (KitBillName), paper
        /// settings, copy count, dish order, split option and beep timing.
        /// </summary>
        static tblkitPrtInfo kpi;
        /// <summary>
        /// Kitchen bill; isOption swaps its KitCenterList for the dishes of each ticket and puts
        /// the full list back afterwards.
        /// </summary>
        static KitBillModel KitModel;

        /// <summary>
        /// Layout cursor shared by every pass. w is the page or text width in page units, height
        /// the current y, posWidth the column count from the header row, tagItemWidth the columns
        /// already used on the current line, Rectangleleft the x of the next cell and printWidth
        /// the current cell width (page units when drawing, columns in netPic). The three layout
        /// passes reset height, tagItemWidth and Rectangleleft when they start.
        /// </summary>
        static int w, h, height, posWidth, Rectangleleft, printWidth, tagItemWidth;

        /// <summary>
        /// Payments of the checkout. A row with sellWay "D" supplies the change amount and a row
        /// with payWay "0" the smallAmt value, and both are left out of the per-payment lines. Any
        /// row with sellWay "B" adds a marker line above the top rows.
        /// </summary>
        static List<PosBillPayInfo> payList;

        /// <summary>
        /// True while a checkout is printed, false for kitchen tickets. KitPrintNet picks the dish
        /// model and the bottom-area handling from it, and the three senders add header and footer
        /// feed lines only when it is true.
        /// </summary>
        static bool isPos;
        /// <summary>
        /// Page content for GraphicsDrawStringCustomize, set by CustomizePrint just before
        /// printing, because a PrintPage handler receives no model argument.
        /// </summary>
        public static PrintCustomizeModel customizeModel;
        static TagPrintModel tagPrintModel;
        /// <summary>
        /// Takeaway options for the current checkout. Print sets this and KitPrint clears it, so a
        /// kitchen job run after a checkout does not see the last checkout's value.
        /// </summary>
        static WmSet isWmSet = null;
        static float m_pageWidth = 60f;
        static float m_pageHeight = 40f;

        /// <summary>
        /// Shows a print error to the cashier on a thread of its own, so that the print (and the lock that keeps one
        /// print at a time) does not wait for the dialog's OK.
        /// </summary>
        static void ShowError(string message)
        {
            // IsBackground is true, so an open dialog does not keep the process alive when the
            // application exits.
            new System.Threading.Thread(() => MessageBox.Show(message)) { IsBackground = true }.Start();
        }
        #region 钱箱
        /// <summary>
        /// Native entry used only for driver (DRV) printers. The driver name goes in as printerName
        /// and the five integers are passed through unchanged.
        /// </summary>
        [DllImport("Drawcash.dll", EntryPoint = "OpenDriverCash2")]
        private static extern bool OpenDriverCash2(int code1, int code2, int code3, int code4, int code5, string printerName);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] // the print state above is shared: one print at a time
        public static string OpenMony(List<tblkitPrtInfo> KitPrintInfoList, byte[] commands)
        {
            // Only the first config is used. This line sits outside the try, so an empty list
            // throws ArgumentOutOfRangeException to the caller instead of showing a dialog and
            // returning a message.
            tblkitPrtInfo kpi = KitPrintInfoList[0];
            try
            {
                // kitInter picks the transport: DRV calls the native DLL, NET writes to TCP port
                // 9100 of prtIpAddr, COM to the serial port prtPort and LPT to the parallel port
                // prtPort. Any other value returns an error text without a dialog.
                if (kpi.kitInter == "DRV")
                {
                    string DrvName = kpi.prtType;
                    // On this path the commands argument is not sent; the native call gets the
                    // driver name from prtType instead.
                    OpenDriverCash2(27, 112, 0, 128, 128, DrvName);
                    return "ok";
                }
                else if (kpi.kitInter == "NET")
                {
                    // IPAddress.Parse throws FormatException for a text that is not a literal IP
                    // address, and Connect throws SocketException when nothing accepts the
                    // connection; both land in the catch below.
                    var point = new IPEndPoint(IPAddress.Parse(kpi.prtIpAddr), 9100);
                    var server = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                    server.Connect(point);
                    server.Send(commands);
                    server.Close();
                    return "ok";
                }
                else if (kpi.kitInter == "COM")
                {
                    // The baud rate is portRate without its first two characters, so a value such
                    // as "xx9600" opens the port at 9600. A portRate shorter than two characters,
                    // or one with a non-numeric tail, throws before any port is opened. The inner
                    // finally closes the port even when Write fails.
                    comPrint print = new comPrint(kpi.prtPort, Convert.ToInt32(kpi.portRate.Substring(2)));
                    try
                    {
                        print.Write(commands);
                    }
                    finally
                    {
                        print.ClosePort();
                    }
                    return "ok";
                }
                else if (kpi.kitInter == "LPT")
                {
                    // When the parallel port cannot be opened, the cashier gets a dialog and the
                    // same text is returned. The success value here is "OK" in upper case, while
                    // the other branches return "ok".
                    LTPPrint print = new LTPPrint(kpi.prtPort);
                    if (print.Open())
                    {
                        print.Write(commands);
                        print.Close();
                        return "OK";
                    }
                    else
                    {
                        ShowError("开钱箱失败，打开端口号:" + kpi.prtPort + "失败");
                        return "开钱箱失败，打开端口号:" + kpi.prtPort + "失败";
                    }
                }
                else
                {
                    return "打印机设置不正确";
                }
            }
            catch (Exception ex)
            {
                // Every failure shows a dialog and also returns the message.
                ShowError(ex.Message);
                return ex.Message;
            }
        }
        #endregion

        #region 结账打印
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] // the print state above is shared: one print at a time
        public static string Print(string jsonString, List<tblkitPrtInfo> KitPrintInfoList, WmSet WmSet = null, bool isString = false)
        {
            string message = "ok";
            try
            {
                // Stored first so that the takeaway section of PrintCustomize and KitPrintNet sees
                // this call's options; KitPrint sets it back to null.
                isWmSet = WmSet;
                // An empty list throws here inside the try, so the caller gets the exception
                // message and the cashier a dialog.
                kpi = KitPrintInfoList[0];
                // isPos true sends KitPrintNet through the checkout branch and makes the senders
                // add the HeaderEnterCount and FooterEnterCount feed lines.
                isPos = true;
                TblPosBillModel TModel = JsonConvert.DeserializeObject<TblPosBillModel>(jsonString);
                Log.Write("桌台：" + TModel.Model.PosBillDeskName);
                printModel = TModel;
                printList = TModel.BillList;

                string PrinterName = TModel.Model.PrinterName;
                payList = TModel.tranPayList;

                // The checkout layout goes into printKitList too, because KitPrintNet finds its
                // header row in printKitList for both checkout and kitchen jobs.
                printKitList = TModel.BillList;
                topList = TModel.BillList.Where(t => t.AreaNo == "01" && t.ParentNo == kpi.KitBillName).OrderBy(p => p.itemIndex).ToList();
                centerList = TModel.BillList.Where(t => t.AreaNo == "02" && t.ParentNo == kpi.KitBillName).OrderBy(p => p.itemIndex).ToList();
                bottomList = TModel.BillList.Where(t => t.AreaNo == "03" && t.ParentNo == kpi.KitBillName).OrderBy(p => p.itemIndex).ToList();
                model = TModel.Model;
                // Only the first matching payment of each kind is used: cash feeds
                // PosBillChangeAmt, and smallAmt feeds PosBillSmallAmt and PosBillShouldAmt. When
                // no such payment exists, the fields fall back to "0" or to the plain sale amount.
                PosBillPayInfo cash = payList.Where(t => t.sellWay == "D").FirstOrDefault();
                PosBillPayInfo smallAmt = payList.Where(t => t.payWay == "0").FirstOrDefault();
                // The first payment row carries the bill-wide figures. With an empty payList the
                // close time and flow number become null and the amounts format as "0.00".
                model.PosBillCloseDeskTime = payList.FirstOrDefault()?.operDate.ToString();
                model.PosBillFlowNo = payList.FirstOrDefault()?.flowno;
                // Total before deductions is SaleAmt + SpDiscAmt + AfterDiscAmt + GiveAmt of the
                // first payment, with nulls counted as 0. For example 90 + 5 + 3 + 2 gives
                // "100.00".
                model.PosBillTotalAmt = ((payList.FirstOrDefault()?.SaleAmt ?? 0) + (payList.FirstOrDefault()?.SpDiscAmt ?? 0) + (payList.FirstOrDefault()?.AfterDiscAmt ?? 0) + (payList.FirstOrDefault()?.GiveAmt ?? 0)).ToString("#0.00");
                model.PosBillAfterDiscAmt = (payList.FirstOrDefault()?.AfterDiscAmt ?? 0).ToString("#0.00");
                model.PosBillSpDiscAmt = (payList.FirstOrDefault()?.SpDiscAmt ?? 0).ToString("#0.00");
                model.PosBillSmallAmt = smallAmt == null ? "0" : (smallAmt.payAmt ?? 0).ToString("#0.00");
                // Amount due is SaleAmt less the smallAmt payment: SaleAmt 100 with
                // smallAmt.payAmt 0.3 gives "99.70". Because ?? binds looser than -, a null payAmt
                // turns the whole difference into 0, not into SaleAmt.
                model.PosBillShouldAmt = smallAmt == null ? payList.FirstOrDefault()?.SaleAmt.Value.ToString("#0.00") : (payList.FirstOrDefault()?.SaleAmt.Value - smallAmt.payAmt ?? 0).ToString("#0.00");

                // Total discount is the sum of original price times quantity over all dishes,
                // minus SaleAmt, shown with a leading minus. Dishes of 30×2 and 45×1 with SaleAmt
                // 100 give "-5.00". This runs before PrintCustomize zeroes PosBillSpOrgPrice on
                // dishes where it equals the food price, so those zeroes do not affect the total.
                // With an empty payList the text is just "-".
                var totalDisc = model.CenterList.Sum(t => t.PosBillSpOrgPrice * t.PosBillFoodQty) - payList.FirstOrDefault()?.SaleAmt;
                model.PosBillTotalDisc = "-" + totalDisc?.ToString("#0.00");

                // Change comes from the first sellWay "D" payment; "0" when there is none.
                model.PosBillChangeAmt = cash == null ? "0" : (cash.payAmt ?? 0).ToString("#0.00");
                model.PosBillOverAmt = (payList.FirstOrDefault()?.OverAmt ?? 0).ToString("#0.00");
                // dic is built only after every derived amount string above is set, so top and
                // bottom rows naming these fields find the computed values.
                dic = ModelToDic(model);

                if (kpi == null)
                {
                    return "打印机参数未找到";
                }
                // Each copy repeats the whole layout pass; a billCount of 0 prints nothing and
                // returns "ok".
                for (int i = 0; i < kpi.billCount; i++)
                {
                    if (kpi.kitInter == "LPT")
                    {
                        // With isString the pass only builds the text: printString is reset,
                        // filled by KitPrintNet and returned, and the byte queue is dropped
                        // without sending. With several copies, only the last copy's text is
                        // returned.
                        if (isString)
                        {
                            printString = new StringBuilder();
                            KitPrintNet();
                            message = printString.ToString();
                            ipPrint = new List<byte[]>();
                        }
                        else
                        {
                            // KitPrintNet fills ipPrint and printString, then KitLpt sends the
                            // queue and clears both.
                            KitPrintNet();
                            KitLpt();
                        }

                    }
                    else
                    {
                        /// <summary>
                        /// 创建打印实例
                        /// </summary>
                        PrintDocument pd = new PrintDocument();
                        // StandardPrintController avoids the printing-status dialog that the
                        // default controller shows in a Windows Forms process. The page setup
                        // below is computed for every interface except LPT, though only the DRV
                        // branch prints pd.
                        pd.PrintController = new StandardPrintController();
                        //设置打印边距
                        pd.DefaultPageSettings.Margins.Left = 0;

                        // Printer resolution in dots per inch, used to turn PaperHeight and
                        // PaperSize into the hundredths of an inch that PaperSize works in.
                        int dpi = pd.DefaultPageSettings.PrinterResolution.X;
                        var dpiy = pd.DefaultPageSettings.PrinterResolution.Y;
                        // PaperSize width and height are in hundredths of an inch; w and h start
                        // from the default printer's paper.
                        w = pd.DefaultPageSettings.PaperSize.Width;
                        h = pd.DefaultPageSettings.PaperSize.Height;
                        //设置自定义纸张打印页面
                        pd.DefaultPageSettings.PaperSize = new PaperSize("custom", w, h);

                        // PaperSize.Height can be set only on a custom size, which is why the page
                        // size was replaced with a "custom" one just above. Style "1" sets the
                        // height from a fixed constant over dpi, "-1" from kpi.PaperHeight over
                        // dpi (2000 at 200 dpi gives 1000), and any other style keeps the default
                        // height.
                        if (kpi.PaperHeightStyle == "1")
                        {
                            pd.DefaultPageSettings.PaperSize.Height = (int)Math.Ceiling(((decimal)29700 / (decimal)dpi) * 100);
                        }
                        else if (kpi.PaperHeightStyle == "-1")
                        {
                            pd.DefaultPageSettings.PaperSize.Height = (int)Math.Ceiling(((decimal)kpi.PaperHeight.Value / (decimal)dpi) * 100);
                        }

                        // w becomes the default width plus 16, or for PaperStyle "-1"
                        // kpi.PaperSize turned into hundredths of an inch: 576 at 203 dpi gives
                        // floor(283.74) = 283. PrintCustomize recomputes w from the font before
                        // drawing, so on the DRV path this value holds only until then.
                        if (kpi.PaperStyle != "-1")
                        {
                            w = pd.DefaultPageSettings.PaperSize.Width + 16;
                        }
                        else
                        {
                            w = (int)Math.Floor(((decimal)kpi.PaperSize.Value / (decimal)dpi) * 100);
                        }

                        if (kpi.kitInter == "DRV")
                        {
                            //判断驱动打印机是否存在
                            PrinterSettings.StringCollection printers = PrinterSettings.InstalledPrinters;
                            // The configured name must equal an installed printer name exactly.
                            // Otherwise the method returns a message, with no dialog, and prints
                            // none of the remaining copies.
                            bool isHas = false;
                            foreach (string p in printers)
                            {
                                if (PrinterName == p)
                                {
                                    pd.PrinterSettings.PrinterName = p;
                                    isHas = true;
                                }
                            }
                            if (!isHas)
                            {
                                return "未找到您设置得打印机：" + PrinterName;
                            }
                            // Both queues are cleared so nothing left from an earlier run is sent
                            // or returned with this one.
                            ipPrint = new List<byte[]>();
                            printString = new StringBuilder();
                            if (isString)
                            {
                                printString = new StringBuilder();
                                KitPrintNet();
                                message = printString.ToString();
                                ipPrint = new List<byte[]>();
                            }
                            else
                            {
                                // A fresh PrintDocument per copy gets exactly one handler, and
                                // PrintCustomize sets HasMorePages to false, so each copy is a
                                // single page.
                                pd.PrintPage += new PrintPageEventHandler(PrintCustomize);
                                pd.Print();
                            }

                        }
                        else if (kpi.kitInter == "NET")
                        {
                            if (isString)
                            {
                                printString = new StringBuilder();
                                KitPrintNet();
                                message = printString.ToString();
                                ipPrint = new List<byte[]>();
                            }
                            else
                            {
                                KitPrintNet();
                                KitNet();
                            }
                        }
                        else if (kpi.kitInter == "COM")
                        {
                            if (isString)
                            {
                                printString = new StringBuilder();
                                KitPrintNet();
                                message = printString.ToString();
                                ipPrint = new List<byte[]>();
                            }
                            else
                            {
                                KitPrintNet();
                                KitSerail();
                            }
                        }
                    }
                }

            }
            catch (Exception er)
            {
                Log.Write("结账打印异常:  ", MessageType.ERROR, typeof(Exception), er);
                ShowError(er.Message);
                message = er.Message;
            }
            return message;
        }

        /// <summary>
        /// 结账菜品生成图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void PrintCustomize(object sender, PrintPageEventArgs e)
        {
            // Draws the checkout onto one page in this order: optional header blank lines and
            // marker line, top rows, the rows of each dish, bottom rows with one line per payment,
            // then the optional barcode, takeaway card, QR code and footer. The layout row named
            // by model.PosBill with itemIndex 1 gives the start height (LineHeight × LFCount) and
            // the column count posWidth. If that row is missing, the NullReferenceException
            // escapes pd.Print into Print's catch.
            string posbillname = model.PosBill;
            TblPosBill postop = printList.Where(t => t.itemIndex == 1 && t.itemno == posbillname).FirstOrDefault();

            List<TblPosBill> cenList = printList.Where(t => t.ParentNo == posbillname).ToList().OrderBy(t => t.itemIndex).ToList();

            height = postop.LineHeight * postop.LFCount;

            posWidth = postop.itemWidth;
            tagItemWidth = 0;
            Rectangleleft = 0;

            StringFormat format = StringFormat.GenericTypographic;
            format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            // The cell width comes from the 9-point width of "a" times posWidth + 1: a 6.3-wide
            // "a" with 32 columns gives floor(6.3 × 33) = 207. The same value replaces w, so every
            // later proportional width in GraphicsDrawString is measured against the font, not the
            // paper.
            SizeF widthBack = e.Graphics.MeasureString("a", new Font("宋体", 9), PointF.Empty, format);
            printWidth = (int)Math.Floor(widthBack.Width * (posWidth + 1));

            w = (int)Math.Floor(widthBack.Width * (posWidth + 1));

            // Each header blank line adds 15 to the start height: a HeaderEnterCount of 3 moves
            // down 45, then a row of spaces ending in "." is drawn at that height in a 2-point
            // font. A non-numeric count throws FormatException from int.Parse.
            if (!string.IsNullOrEmpty(model.HeaderEnterCount) && int.Parse(model.HeaderEnterCount) != 0)
            {
                height += 15 * int.Parse(model.HeaderEnterCount);
                Font littleFont = new Font("黑体", 2);
                format = StringFormat.GenericTypographic;
                format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                SizeF size = e.Graphics.MeasureString(" ", littleFont, PointF.Empty, format);
                int spaceStringCountSec = (int)Math.Floor((w / size.Width));
                string secString = ".".PadLeft(spaceStringCountSec, Convert.ToChar(" "));
                e.Graphics.DrawString(secString, littleFont, Brushes.Black, e.MarginBounds.Left, height);
            }

            // Any payment whose sellWay is "B" in either case puts one marker line above the top
            // rows and moves the cursor down 20. A null sellWay throws.
            if (payList.Where(t => t.sellWay.ToUpper() == "B").FirstOrDefault() != null)
            {
                string reverse = "/*反结账*/";
                e.Graphics.DrawString(reverse, new Font("宋体", 9), Brushes.Black, 0, height);
                height += 20;
            }

            foreach (TblPosBill item in topList)
            {
                if (item.itemVisible == "Y")
                {
                    // Each visible top row's itemno must name a property of the bill model.
                    // Otherwise the lookup returns a pair with a null Value, and ToString throws,
                    // ending the page.
                    string textvalue1 = dic.Where(t => t.Key.Equals(item.itemno)).FirstOrDefault().Value.ToString();
                    GraphicsDrawString(item, textvalue1, e);

                    if (kpi.kitInter != "DRV")
                        netPic(item, textvalue1 == null ? "" : textvalue1);
                }
            }


            // When a dish's price equals its original price, PosBillSpOrgPrice is set to 0 on the
            // model itself, so the zero check in GraphicsDrawString can leave that field out.
            foreach (PosBillCenter center in model.CenterList)
            {
                if (center.PosBillFoodPrice == center.PosBillSpOrgPrice)
                {
                    center.PosBillSpOrgPrice = 0;
                }


                // Dish fields are matched by walking the dish's properties and, for each one, the
                // center rows with the same itemno. Output order therefore follows the order
                // GetProperties returns, not the itemIndex order of centerList.
                PropertyInfo[] centerInfo = center.GetType().GetProperties();
                foreach (PropertyInfo info in centerInfo)
                {
                    string name = info.Name;
                    object value = info.GetValue(center, null);
                    foreach (TblPosBill pInfo in centerList)
                    {
                        if (name == pInfo.itemno)
                        {
                            if (pInfo.itemVisible == "Y")
                            {
                                // An original price equal to the line amount is skipped. break
                                // leaves only the row search, so the loop moves on to the next
                                // property.
                                if (pInfo.itemno == "PosBillSpOrgPrice" && value.ToString() == center.PosBillSubAmt.ToString())
                                {
                                    break;
                                }

                                //整单折扣不显示菜品折扣
                                if (pInfo.itemno == "PosBillFoodDiscAmt" && center.PosBillDiscCn == "整单折扣")
                                {
                                    break;
                                }

                                string textvalue1 = value == null ? "" : value.ToString();
                                GraphicsDrawString(pInfo, textvalue1, e);
                                if (kpi.kitInter != "DRV")
                                    netPic(pInfo, textvalue1 == null ? "" : textvalue1);
                            }


                            // Stopping at the first row with this itemno means a duplicate row in
                            // the layout is ignored, and a matched but hidden row also ends the
                            // search.
                            break;
                        }
                    }
                }
            }

            foreach (TblPosBill item in bottomList)
            {
                if (item.itemVisible == "Y")
                {
                    PropertyInfo[] prInfo = item.GetType().GetProperties();

                    // The PosBillPayInfo row works as a template: it is drawn once per payment
                    // with its itemAlias, and later its itemWidth, overwritten on the row object.
                    // Those values stay changed for the rest of this call.
                    if (item.itemno == "PosBillPayInfo")
                    {
                        PropertyInfo pro = prInfo.Where(t => t.Name == item.itemno).FirstOrDefault();
                        // Change (sellWay "D") and smallAmt (payWay "0") payments are left out
                        // here; their amounts have fields of their own, PosBillChangeAmt and
                        // PosBillSmallAmt.
                        var printedPays = payList.Where(t => t.sellWay != "D" && t.payWay != "0").ToList();
                        // When any printed payment has payWay "D" or "E", vipNo is cleared on
                        // every other payment, so member details appear only under those payments.
                        // This writes into payList itself.
                        if (printedPays.Where(t => t.payWay == "D" || t.payWay == "E").FirstOrDefault() != null)
                        {
                            foreach (PosBillPayInfo mm in printedPays)
                            {
                                if (mm.payWay != "D" && mm.payWay != "E")
                                {
                                    mm.vipNo = "";
                                }
                            }
                        }

                        foreach (PosBillPayInfo pay in printedPays)
                        {
                            string value = "";
                            // Member payments (payWay "D" or "E", or any payment still holding a
                            // vipNo) print their amount and then the member fields picked by the
                            // PosBillMbInfo row's FlagGroup. Characters 1 to 6 switch mbNo,
                            // mbName, cardCurrAmt, cardCurrScore, cardCostAmt and mbMobile, and
                            // character 0 is not read. That bottom row must exist and FlagGroup
                            // must be at least 7 characters long, or the page ends with an
                            // exception.
                            if (pay.payWay == "D" || pay.payWay == "E" || !string.IsNullOrEmpty(pay.vipNo))
                            {
                                TblPosBill vipInfo = bottomList.Where(t => t.itemno.Equals("PosBillMbInfo")).FirstOrDefault();
                                string vipGroup = vipInfo.FlagGroup;
                                if (pay.payWay == "D" || pay.payWay == "E")
                                {
                                    // Zeroing tagItemWidth and Rectangleleft makes each payment
                                    // line start at the left margin as a fresh line, whatever the
                                    // previous row left on the cursor.
                                    tagItemWidth = 0;
                                    Rectangleleft = 0;
                                    item.itemAlias = pay.payWay == "D" ? "会员卡" : "会员挂账";
                                    // A null payAmt prints as "0", and for "lv" or "v" rows
                                    // GraphicsDrawString drops a "0" or "0.00" value, so a payment
                                    // with no amount may produce no line at all.
                                    value = pay.payAmt.GetValueOrDefault().ToString();
                                    GraphicsDrawString(item, value, e);

                                    if (kpi.kitInter != "DRV")
                                    {
                                        netPic(item, value == null ? "" : value);
                                    }
                                }
                                else
                                {
                                    tagItemWidth = 0;
                                    Rectangleleft = 0;
                                    item.itemAlias = pay.payName;

                                    value = pay.payAmt.GetValueOrDefault().ToString();
                                    GraphicsDrawString(item, value, e);

                                    if (kpi.kitInter != "DRV")
                                    {
                                        netPic(item, value == null ? "" : value);
                                    }

                                    // A payment remark is drawn as an extra line with isText true,
                                    // so digits in it are not reformatted by the row's number
                                    // format.
                                    if (!string.IsNullOrEmpty(pay.PayRemark))
                                    {
                                        tagItemWidth = 0;
                                        Rectangleleft = 0;
                                        item.itemAlias = "付款备注";
                                        value = pay.PayRemark;
                                        GraphicsDrawString(item, value, e, true);
                                        if (kpi.kitInter != "DRV")
                                        {
                                            netPic(item, value == null ? "" : value);
                                        }
                                    }

                                }
                                //整合会员付款时打印字体
                                item.itemWidth = vipInfo.itemWidth;
                                // Member fields use the PosBillMbInfo row's width, set on the
                                // template row just before this; later payments in the loop keep
                                // that width.
                                if (vipGroup.Substring(1, 1) == "Y" && !string.IsNullOrEmpty(pay.mbNo))
                                {
                                    tagItemWidth = 0;
                                    Rectangleleft = 0;
                                    item.itemAlias = "会员编号";
                                    // The trailing "~" marks the value as text. GraphicsDrawString
                                    // and netPic both strip it and skip number formatting, which
                                    // matters most for netPic, since it has no isText flag.
                                    // Without it, "00012" under an "F|0.00" format would print as
                                    // "12.00".
                                    value = pay.mbNo + "~";
                                    GraphicsDrawString(item, value, e, true);
                                    if (kpi.kitInter != "DRV")
                                    {
                                        netPic(item, value == null ? "" : value);
                                    }
                                }
                                if (vipGroup.Substring(2, 1) == "Y" && !string.IsNullOrEmpty(pay.mbName))
                                {
                                    tagItemWidth = 0;
                                    Rectangleleft = 0;
                                    item.itemAlias = "会员名称";
                                    value = pay.mbName;

                                    GraphicsDrawString(item, value, e, true);
                                    if (kpi.kitInter != "DRV")
                                    {
                                        netPic(item, value == null ? "" : value);
                                    }
                                }

                                if (vipGroup.Substring(3, 1) == "Y")
                                {
                                    tagItemWidth = 0;
                                    Rectangleleft = 0;
                                    item.itemAlias = "会员余额";
                                    value = pay.cardCurrAmt.GetValueOrDefault().ToString();
                                    GraphicsDrawString(item, value, e);
                                    if (kpi.kitInter != "DRV")
                                    {
                                        netPic(item, value == null ? "" : value);
                                    }
                                }
                                if (vipGroup.Substring(4, 1) == "Y")
                                {
                                    tagItemWidth = 0;
                                    Rectangleleft = 0;
                                    item.itemAlias = "会员积分";
                                    value = pay.cardCurrScore.ToString();
                                    GraphicsDrawString(item, value, e);
                                    if (kpi.kitInter != "DRV")
                                    {
                                        netPic(item, value == null ? "" : value);
                                    }
                                }
                                //保底金额
                                if (vipGroup.Substring(5, 1) == "Y")
                                {
                                    tagItemWidth = 0;
                                    Rectangleleft = 0;
                                    item.itemAlias = "保底金额";
                                    value = pay.cardCostAmt.GetValueOrDefault().ToString();
                                    GraphicsDrawString(item, value, e);
                                    if (kpi.kitInter != "DRV")
                                    {
                                        netPic(item, value == null ? "" : value);
                                    }
                                }
                                if (vipGroup.Substring(6, 1) == "Y" && !string.IsNullOrEmpty(pay.mbMobile))
                                {
                                    tagItemWidth = 0;
                                    Rectangleleft = 0;
                                    item.itemAlias = "会员手机";
                                    value = pay.mbMobile.ToString();
                                    GraphicsDrawString(item, value, e, true);
                                    if (kpi.kitInter != "DRV")
                                    {
                                        netPic(item, value == null ? "" : value);
                                    }
                                }

                            }
                            else
                            {
                                tagItemWidth = 0;
                                Rectangleleft = 0;
                                item.itemAlias = pay.payName;
                                value = pay.payAmt.GetValueOrDefault().ToString();
                                GraphicsDrawString(item, value, e);
                                if (kpi.kitInter != "DRV")
                                {
                                    netPic(item, value == null ? "" : value);
                                }

                                if (!string.IsNullOrEmpty(pay.PayRemark))
                                {
                                    tagItemWidth = 0;
                                    Rectangleleft = 0;
                                    item.itemAlias = "付款备注";
                                    value = pay.PayRemark;
                                    GraphicsDrawString(item, value, e, true);
                                    if (kpi.kitInter != "DRV")
                                    {
                                        netPic(item, value == null ? "" : value);
                                    }
                                }
                            }
                        }
                        // continue keeps the template row from also being drawn through the
                        // generic dic lookup below.
                        continue;
                    }
                    string textvalue1 = dic.Where(t => t.Key.Equals(item.itemno)).FirstOrDefault().Value.ToString();
                    // These four amounts print with a leading minus when they are non-empty:
                    // "5.00" becomes "-5.00".
                    if (item.itemno == "PosBillSmallAmt" || item.itemno == "PosBillSpDiscAmt" || item.itemno == "PosBillGiveAmt" || item.itemno == "PosBillAfterDiscAmt")
                    {
                        if (!string.IsNullOrEmpty(textvalue1))
                        {
                            textvalue1 = "-" + textvalue1;
                        }
                    }


                    GraphicsDrawString(item, textvalue1, e);
                    if (kpi.kitInter != "DRV")
                        netPic(item, textvalue1 == null ? "" : textvalue1);
                }


            }

            // The counter barcode is drawn only on the driver path; KitPrintNet queues its own
            // raster version for the byte interfaces.
            if (model.IsCounterPrint == "1" && kpi.kitInter == "DRV")
            {
                // Barcode width follows the layout name: one containing "58" gets 245, "76" gets
                // 300, and anything else 355. The image is drawn 10 below the cursor, and the
                // cursor then moves down 100, the gap plus the 90 height.
                int wightBC = model.PosBill.Contains("58") ? 245 : model.PosBill.Contains("76") ? 300 : 355;
                int heightBC = 90;
                using (Barcode b = new Barcode()
                {
                    IncludeLabel = true,
                    Alignment = AlignmentPositions.CENTER,
                    Width = wightBC,
                    Height = heightBC,
                    RotateFlipType = RotateFlipType.RotateNoneFlipNone,
                    BackColor = Color.White,
                    ForeColor = Color.Black,
                    LabelFont = new Font("黑体", 11F),
                })
                {
                    e.Graphics.DrawImage(b.Encode(BarcodeLib.TYPE.UCC12, model.CounterNo), 0, height + 10);
                }
                height += (10 + heightBC);
            }
            // The takeaway section runs only when Print received a WmSet with isWm true. PeaceCard
            // "Y" draws a fixed card of labelled rows, each 30 lower than the last, and isZY false
            // adds the QR code of PosBillTKFlowNo.
            if (isWmSet != null && isWmSet.isWm)
            {
                if (isWmSet.PeaceCard == "Y")
                {
                    Font font = new Font(new FontFamily("宋体"), 9);
                    Font cardFont = new Font(new FontFamily("黑体"), 12);
                    Font underlineFont = new Font(new FontFamily("宋体"), 9, FontStyle.Underline);
                    StringFormat cardFormat = StringFormat.GenericTypographic;
                    cardFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                    SizeF lineSize = e.Graphics.MeasureString("制作员   ", font, PointF.Empty, cardFormat);
                    float nameWidth = lineSize.Width;
                    lineSize = e.Graphics.MeasureString("      ", font, PointF.Empty, cardFormat);
                    float valueWidth = lineSize.Width;
                    // posWidth asterisks form the rule above the card; PadLeft on "*" with the
                    // same fill character gives exactly posWidth characters, and at least one.
                    string lineString = "*".PadLeft(posWidth, Convert.ToChar("*"));
                    e.Graphics.DrawString(lineString, font, Brushes.Black, e.MarginBounds.Left, height);
                    height += 30;
                    var stringFormat = new StringFormat();
                    stringFormat.Alignment = StringAlignment.Center;

                    Rectangle cardRect = new Rectangle(e.MarginBounds.Left, height, printWidth, height);

                    e.Graphics.DrawString("食品安心卡", cardFont, Brushes.Black, cardRect, stringFormat);
                    height += 30;
                    e.Graphics.DrawString("岗位     姓名     体温     ", font, Brushes.Black, e.MarginBounds.Left, height);
                    height += 30;
                    e.Graphics.DrawString("制作员   ", font, Brushes.Black, e.MarginBounds.Left, height);
                    e.Graphics.DrawLine(Pens.Black, nameWidth, height + 10, nameWidth + valueWidth, height + 10);

                    e.Graphics.DrawLine(Pens.Black, nameWidth + valueWidth + 12, height + 10, nameWidth + valueWidth + valueWidth + 12, height + 10);

                    height += 30;
                    e.Graphics.DrawString("打包员   ", font, Brushes.Black, e.MarginBounds.Left, height);
                    e.Graphics.DrawString("       ", underlineFont, Brushes.Black, nameWidth, height);

                    e.Graphics.DrawLine(Pens.Black, nameWidth, height + 10, nameWidth + valueWidth, height + 10);

                    e.Graphics.DrawLine(Pens.Black, nameWidth + valueWidth + 12, height + 10, nameWidth + valueWidth + valueWidth + 12, height + 10);
                    height += 30;
                    e.Graphics.DrawString("配送员   ", font, Brushes.Black, e.MarginBounds.Left, height);
                    e.Graphics.DrawLine(Pens.Black, nameWidth, height + 10, nameWidth + valueWidth, height + 10);
                    e.Graphics.DrawLine(Pens.Black, nameWidth + valueWidth + 12, height + 10, nameWidth + valueWidth + valueWidth + 12, height + 10);
                    height += 30;
                    e.Graphics.DrawString("本店人员每日测了体温，全面保障", font, Brushes.Black, e.MarginBounds.Left, height);
                    height += 30;
                    e.Graphics.DrawString("您的健康和安全，请您放心用餐！", font, Brushes.Black, e.MarginBounds.Left, height);
                    height += 30;
                }
                if (!isWmSet.isZY)
                {
                    Bitmap bitMap = code(printModel.Model.PosBillTKFlowNo, 10);//这里控制图片大小
                    // The 200 × 200 code is centred on w: with w 280 it is drawn at x 40.
                    e.Graphics.DrawImage(bitMap, (w - 200) / 2, height, 200, 200);
                }
            }

            // The footer works like the header: FooterEnterCount × 15 is added to the cursor, then
            // a row of spaces ending in "." is drawn in a 12-point font.
            if (!string.IsNullOrEmpty(model.FooterEnterCount) && int.Parse(model.FooterEnterCount) != 0)
            {
                height += 15 * int.Parse(model.FooterEnterCount);
                Font littleFont = new Font("黑体", 12);
                format = StringFormat.GenericTypographic;
                format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                SizeF size = e.Graphics.MeasureString(" ", littleFont, PointF.Empty, format);
                int spaceStringCountSec = (int)Math.Floor((w / size.Width));
                string secString = ".".PadLeft(spaceStringCountSec, Convert.ToChar(" "));
                e.Graphics.DrawString(secString, littleFont, Brushes.Black, e.MarginBounds.Left, height);
            }

            // Everything fits on one page; the handler never asks for a second one.
            e.HasMorePages = false;
        }
        /// <summary>
        /// Draws one layout row at the shared cursor and advances the cursor. The value is tested
        /// for being numeric and formatted by disFormat, then joined with the alias by ValueStyle
        /// and dropped if it counts as zero. It is then sized to a cell proportional to
        /// itemWidth/posWidth, given optional rules, and cut or wrapped when too wide. Finally the
        /// line is closed once the row's columns fill posWidth or LineLF is "y". It writes height,
        /// printWidth, tagItemWidth, Rectangleleft and sometimes itemAlias.
        /// </summary>
        public static void GraphicsDrawString(TblPosBill item, string textvalue1, PrintPageEventArgs e, bool isText = false)
        {
            bool isNumber = true;

            try
            {
                // A trailing "~" marks text: it is removed and isNumber is set false. Otherwise
                // decimal.Parse serves only as a test. An empty value throws inside this try with
                // a message matching neither text below, so isNumber stays true; the format steps
                // later skip empty text anyway.
                if (textvalue1.Substring(textvalue1.Length - 1, 1) == "~")
                {
                    textvalue1 = textvalue1.Substring(0, textvalue1.Length - 1);
                    isNumber = false;
                }
                else
                {
                    decimal.Parse(textvalue1);
                }
            }
            catch (Exception er)
            {
                // Only a format failure whose message is one of these two texts marks the value as
                // non-numeric; any other exception leaves isNumber true.
                if (er.Message == "输入字符串的格式不正确。" || er.Message == "Input string was not in a correct format.")
                {
                    isNumber = false;
                }
            }

            // drvFontStyle codes: "BI|N" bold italic, "B|N" bold, "I|N" italic; "BI|U", "B|U" and
            // "I|U" the same with underline; "N|U" underline only. Any other code gives regular.
            Font font = new Font(new FontFamily(item.drvFontName), item.drvFontSize, item.drvFontStyle.Equals("BI|N") ? FontStyle.Italic | FontStyle.Bold : item.drvFontStyle.Equals("B|N") ? FontStyle.Bold : item.drvFontStyle.Equals("I|N") ? FontStyle.Italic : item.drvFontStyle.Equals("BI|U") ? FontStyle.Underline | FontStyle.Bold | FontStyle.Italic : item.drvFontStyle.Equals("B|U") ? FontStyle.Bold | FontStyle.Underline : item.drvFontStyle.Equals("I|U") ? FontStyle.Italic | FontStyle.Underline : item.drvFontStyle.Equals("N|U") ? FontStyle.Underline : FontStyle.Regular);
            // Values containing this marker get strikeout added to the same style, except that
            // "N|U" stays underline only and an unknown code becomes strikeout only.
            if ((textvalue1).Contains("【退菜】"))
            {
                font = new Font(new FontFamily(item.drvFontName), item.drvFontSize, item.drvFontStyle.Equals("BI|N") ? FontStyle.Italic | FontStyle.Bold | FontStyle.Strikeout : item.drvFontStyle.Equals("B|N") ? FontStyle.Bold | FontStyle.Strikeout : item.drvFontStyle.Equals("I|N") ? FontStyle.Italic | FontStyle.Strikeout : item.drvFontStyle.Equals("BI|U") ? FontStyle.Underline | FontStyle.Bold | FontStyle.Italic | FontStyle.Strikeout : item.drvFontStyle.Equals("B|U") ? FontStyle.Bold | FontStyle.Underline | FontStyle.Strikeout : item.drvFontStyle.Equals("I|U") ? FontStyle.Italic | FontStyle.Underline | FontStyle.Strikeout : item.drvFontStyle.Equals("N|U") ? FontStyle.Underline : FontStyle.Strikeout);
            }
            StringFormat format = new StringFormat();
            // Alignment matches "center" or "right" anywhere in the text, case-insensitively;
            // anything else is near, that is left.
            format.Alignment = item.alignment.ToLower().Contains("center") ? StringAlignment.Center : item.alignment.ToLower().Contains("right") ? StringAlignment.Far : StringAlignment.Near;
            // disFormat has the form "kind|pattern". Kind "F" formats the value as a decimal with
            // the pattern. Kind "D" parses it with DateTime.Parse and formats it with the pattern,
            // with YYYY and DD lowered to yyyy and dd because .NET custom date formats are
            // case-sensitive. A "D" or "F" kind without a pattern part throws when applied.
            string[] disFormatList = item.disFormat.Split('|');
            string disVlaue = string.Empty;
            // isText skips both formats, so remarks, names and phone numbers keep their exact
            // text. Both formats also require isNumber to be true.
            if (!isText)
            {
                if (disFormatList[0].ToUpper() == "D" & isNumber)
                {
                    textvalue1 = string.IsNullOrEmpty(textvalue1) || string.IsNullOrEmpty(item.disFormat) ? textvalue1 : DateTime.Parse(textvalue1).ToString(disFormatList[1].Replace("YYYY", "yyyy").Replace("DD", "dd"));
                }
                // disVlaue keeps the F pattern itself; under "F|0.00" a value of "3" becomes
                // "3.00".
                if (disFormatList[0].ToUpper() == "F" & isNumber)
                {
                    disVlaue = string.IsNullOrEmpty(item.disFormat) ? "" : disFormatList[1];
                    textvalue1 = string.IsNullOrEmpty(textvalue1) || string.IsNullOrEmpty(item.disFormat) ? textvalue1 : decimal.Parse(textvalue1).ToString(disFormatList[1]);
                }
            }

            // Discount rows with no alias take itemName as their alias, written back onto the row
            // so later draws reuse it.
            if (item.itemno == "PosBillFoodDiscAmt" || item.itemno == "PosBillAfterDiscAmt")
            {
                if (string.IsNullOrEmpty(item.itemAlias))
                {
                    item.itemAlias = item.itemName;
                }

            }

            // ValueStyle "lv" draws the alias followed by the value, "l" the alias alone and
            // anything else the value alone; the comparisons ignore case.
            var value = item.ValueStyle.ToLower().Equals("lv") ? item.itemAlias + textvalue1 : item.ValueStyle.ToLower().Equals("l") ? item.itemAlias : textvalue1;
            if (item.ValueStyle.ToLower().Equals("lv") || item.ValueStyle.ToLower().Equals("v"))
            {
                // For value rows ("lv" or "v") an empty, "0" or "0.00" value draws nothing and
                // leaves the cursor where it was. KitCustNumber is always drawn, and the four
                // price and amount rows are drawn whenever non-empty, so a zero price still
                // prints.
                if (string.IsNullOrEmpty(textvalue1) || textvalue1 == "0" || textvalue1 == "0.00")
                {
                    if (item.itemno != "KitCustNumber")
                    {
                        if ((item.itemno == "PosBillFoodPrice" || item.itemno == "PosBillSalePrice" || item.itemno == "PosBillSubAmt" || item.itemno == "PosBillSubAmtExt") && !string.IsNullOrEmpty(textvalue1))
                        { }
                        else
                        {
                            if (!string.IsNullOrEmpty(disVlaue))
                            {
                                if (textvalue1 == disVlaue)
                                {
                                    return;
                                }
                            }
                            return;
                        }

                    }
                }
            }

            // Cell width is w scaled by the row's share of posWidth, plus a small column allowance
            // that differs for layouts whose name contains "58". A full-width row gets w exactly.
            // On "58" layouts, rows of 20 columns or more and food names lose 2.5 columns, flow
            // numbers gain 1.5, others gain 0.8, and rows of 6 columns or fewer add 4 more units.
            // With w 207, posWidth 32 and itemWidth 6: ceil(207 × 6.8 / 32) = 44, plus 4 gives 48.
            if (item.ParentNo.Contains("58"))
            {
                printWidth = item.itemWidth == posWidth ? w : (int)Math.Ceiling(w * (((item.itemWidth >= 20 || item.itemno.Contains("FoodName") ? item.itemWidth - 2.5 : item.itemno.Contains("FlowNo") ? item.itemWidth + 1.5 : item.itemWidth + 0.8) / posWidth)));
                if (item.itemWidth <= 6)
                {
                    printWidth = printWidth + 4;
                }
            }
            else
            {
                // Other layouts add half a column, or a whole one for KitFoodQty: with w 300,
                // posWidth 48 and itemWidth 12, ceil(300 × 12.5 / 48) = 79.
                printWidth = item.itemWidth == posWidth ? w : (int)Math.Ceiling(w * (((item.itemno == "KitFoodQty" ? item.itemWidth + 1 : item.itemWidth + 0.5) / posWidth)));
            }

            // "lv" rows with ItemAndValue "b" are spread across the cell by spaces between alias
            // and value. spaceCount is floor((cell − alias − value) / width of "a") − 1, never
            // below 0, and when it is at least 2, spaceCount − 2 spaces are inserted. With cell
            // 200, alias 60, value 40 and "a" 6: floor(100 / 6) − 1 = 15, so 13 spaces.
            if (item.ValueStyle.ToLower().Equals("lv") && item.ItemAndValue.ToLower().Equals("b"))
            {

                StringFormat sformat = StringFormat.GenericTypographic;
                sformat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                SizeF leftValue = e.Graphics.MeasureString(item.itemAlias, font, PointF.Empty, sformat);
                SizeF rightValue = e.Graphics.MeasureString(textvalue1, font, PointF.Empty, sformat);
                SizeF spaceValue = e.Graphics.MeasureString("a", font, PointF.Empty, sformat);

                int spaceCount = (int)Math.Floor((printWidth - leftValue.Width - rightValue.Width) / spaceValue.Width) - 1 < 0 ? 0 : (int)Math.Floor((printWidth - leftValue.Width - rightValue.Width) / spaceValue.Width) - 1;
                if (spaceCount >= 2)
                {
                    value = item.itemAlias + "".PadLeft(spaceCount - 2) + textvalue1;
                }
            }


            StringFormat stringFormat = StringFormat.GenericTypographic;
            stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
            SizeF line = e.Graphics.MeasureString("a", font, PointF.Empty, stringFormat);
            // spaceStringCount is how many "a" widths fit in the cell, less one; SubIndex and
            // SubIndexleft use it as the column budget when the value is too wide.
            int spaceStringCount = (int)Math.Floor((printWidth / line.Width)) - 1;
            SizeF lineWidthValue = e.Graphics.MeasureString(value, font, PointF.Empty, stringFormat);
            float lineWidth = lineWidthValue.Width;


            // isSubIndex is true when the measured value is wider than the cell; only then are the
            // overRange rules applied.
            bool isSubIndex = ((lineWidth - printWidth) > 0 ? true : false);

            // spLineStyle "N" (exact case) means no rule. "t", "b" and "x" in any case put a rule
            // above, below or on both sides, with 10 added on each side of every rule. Any other
            // value draws without a rule.
            if (item.spLineStyle != "N")
            {
                if (item.spLineStyle.ToLower().Equals("t"))
                {
                    height += 10;
                    if (item.lineMarkStr.Equals("-"))
                    {
                        e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                    }
                    if (item.lineMarkStr.Equals("="))
                    {
                        e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                        height = height + 2;
                        e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                    }
                    if (!item.lineMarkStr.Equals("-") && !item.lineMarkStr.Equals("=") && !item.lineMarkStr.Equals("B"))
                    {
                        StringFormat stringFormats = StringFormat.GenericTypographic;
                        stringFormats.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                        SizeF lineFloat = e.Graphics.MeasureString(item.lineMarkStr, font, PointF.Empty, stringFormats);
                        // The mark is repeated floor(w / mark width) − 1 times: w 280 with a
                        // 7-wide mark gives 39 characters.
                        int spaceStringCounts = (int)Math.Floor((w / lineFloat.Width)) - 1;
                        string lineString = item.lineMarkStr.PadLeft(spaceStringCounts, Convert.ToChar(item.lineMarkStr));
                        e.Graphics.DrawString(lineString, font, Brushes.Black, e.MarginBounds.Left, height);
                    }
                    height += 10;
                    if (isSubIndex)
                    {
                        // overRange "R" keeps the start that fits, "L" the end that fits, and "E"
                        // wraps onto further lines. With any other value an over-wide value is not
                        // drawn, though the cursor still advances.
                        if (item.overRange.Equals("R"))
                        {
                            int subIndex = SubIndex(value, spaceStringCount, item);
                            value = value.Substring(0, subIndex);
                            Rectangle lineString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                            e.Graphics.DrawString(value, font, Brushes.Black, lineString, format);
                        }
                        if (item.overRange.Equals("L"))
                        {
                            int subIndexleft = SubIndexleft(value, spaceStringCount, item);
                            value = value.Substring(subIndexleft, value.Length - subIndexleft);
                            Rectangle lineString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                            e.Graphics.DrawString(value, font, Brushes.Black, lineString, format);
                        }
                        if (item.overRange.Equals("E"))
                        {
                            //换行数
                            int lineIndex = (int)Math.Ceiling(lineWidth / (spaceStringCount * line.Width));
                            // The wrapped line count is the measured width over the column budget
                            // in page units, rounded up: a 300-wide text with 20 columns of 6
                            // gives 3 lines. Each pass cuts where SubIndex says, and a 0 means the
                            // rest fits and is drawn whole. The cursor drops LineHeight between
                            // lines but not after the last one; the line-end step does that.
                            string lineValue = value;
                            string lineVlaueNow = "";
                            for (int i = 0; i < lineIndex; i++)
                            {
                                int subIndex = SubIndex(lineValue, spaceStringCount, item);
                                if (subIndex != 0)
                                {
                                    lineVlaueNow = lineValue.Substring(0, subIndex);
                                    lineValue = lineValue.Substring(subIndex, lineValue.Length - subIndex);
                                }
                                else
                                {
                                    lineVlaueNow = lineValue;
                                }
                                Rectangle lineString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                                e.Graphics.DrawString(lineVlaueNow, font, Brushes.Black, lineString, format);
                                height = i + 1 == lineIndex ? height : height + item.LineHeight;
                            }
                        }
                    }
                    else
                    {
                        // A full-width, left-aligned value is drawn from a point at x 0, without a
                        // clipping rectangle.
                        if (item.itemWidth == posWidth && format.Alignment == StringAlignment.Near)
                        {
                            e.Graphics.DrawString(value, font, Brushes.Black, 0, height, format);
                        }
                        else
                        {
                            // A Rectangleleft of 0 means the start of a line, so the cell goes at
                            // MarginBounds.Left; later cells on the line use the summed widths
                            // directly.
                            Rectangle drawString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                            e.Graphics.DrawString(value, font, Brushes.Black, drawString, format);
                        }
                    }

                    // Cells share a line until their itemWidth sum reaches posWidth or a row has
                    // LineLF "y". Then the cursor moves down LineHeight, or LineHeight × LFCount
                    // for LineLF rows, and returns to the left. With posWidth 32, rows of 16, 8
                    // and 8 columns share one line.
                    tagItemWidth = tagItemWidth + item.itemWidth;
                    Rectangleleft = Rectangleleft + printWidth;
                    if (tagItemWidth >= posWidth || item.LineLF.ToLower().Equals("y"))
                    {
                        height = item.LineLF.ToLower().Equals("y") ? (height + (item.LineHeight * item.LFCount)) : (height + item.LineHeight);
                        tagItemWidth = 0;
                        Rectangleleft = 0;
                    }
                }
                else if (item.spLineStyle.ToLower().Equals("b"))
                {
                    // "b" draws the value first, then moves down LineHeight × LFCount plus 10 and
                    // draws the rule. The cursor always moves down in this branch; the line-end
                    // check here only resets the column count and x.
                    if (isSubIndex)
                    {
                        if (item.overRange.Equals("R"))
                        {
                            int subIndex = SubIndex(value, spaceStringCount, item);
                            value = value.Substring(0, subIndex);
                            Rectangle lineString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                            e.Graphics.DrawString(value, font, Brushes.Black, lineString, format);
                        }
                        if (item.overRange.Equals("L"))
                        {
                            int subIndexleft = SubIndexleft(value, spaceStringCount, item);
                            value = value.Substring(subIndexleft, value.Length - subIndexleft);
                            Rectangle lineString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                            e.Graphics.DrawString(value, font, Brushes.Black, lineString, format);
                        }
                        if (item.overRange.Equals("E"))
                        {
                            //换行数
                            int lineIndex = (int)Math.Ceiling(lineWidth / (spaceStringCount * line.Width));
                            string lineValue = value;
                            string lineVlaueNow = "";
                            for (int i = 0; i < lineIndex; i++)
                            {
                                int subIndex = SubIndex(lineValue, spaceStringCount, item);
                                if (subIndex != 0)
                                {
                                    lineVlaueNow = lineValue.Substring(0, subIndex);
                                    lineValue = lineValue.Substring(subIndex, lineValue.Length - subIndex);
                                }
                                else
                                {
                                    lineVlaueNow = lineValue;
                                }
                                Rectangle lineString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                                e.Graphics.DrawString(lineVlaueNow, font, Brushes.Black, lineString, format);
                                height = i + 1 == lineIndex ? height : height + item.LineHeight;
                            }
                        }
                    }
                    else
                    {
                        if (item.itemWidth == posWidth && format.Alignment == StringAlignment.Near)
                        {
                            e.Graphics.DrawString(value, font, Brushes.Black, 0, height, format);
                        }
                        else
                        {
                            Rectangle drawString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                            e.Graphics.DrawString(value, font, Brushes.Black, drawString, format);
                        }
                    }
                    height += item.LineHeight * item.LFCount;
                    height += 10;
                    if (item.lineMarkStr.Equals("-"))
                    {
                        e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                    }
                    if (item.lineMarkStr.Equals("="))
                    {
                        e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                        height = height + 2;
                        e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                    }
                    if (!item.lineMarkStr.Equals("-") && !item.lineMarkStr.Equals("=") && !item.lineMarkStr.Equals("B"))
                    {
                        StringFormat stringFormats = StringFormat.GenericTypographic;
                        stringFormats.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                        SizeF lineFloat = e.Graphics.MeasureString(item.lineMarkStr, font, PointF.Empty, stringFormats);
                        int spaceStringCounts = (int)Math.Floor((w / lineFloat.Width)) - 1;
                        string lineString = item.lineMarkStr.PadLeft(spaceStringCounts, Convert.ToChar(item.lineMarkStr));
                        e.Graphics.DrawString(lineString, font, Brushes.Black, e.MarginBounds.Left, height);
                    }
                    // Rectangleleft is reset before this cell's width is added, so a following
                    // cell on the same line starts one cell width in, not after all the earlier
                    // cells.
                    Rectangleleft = 0;
                    tagItemWidth = tagItemWidth + item.itemWidth;
                    Rectangleleft = Rectangleleft + printWidth;
                    if (tagItemWidth >= posWidth || item.LineLF.ToLower().Equals("y"))
                    {
                        tagItemWidth = 0;
                        Rectangleleft = 0;
                    }
                    height += 10;
                }
                else if (item.spLineStyle.ToLower().Equals("x"))
                {
                    // "x" draws a rule, the value and a second rule, then moves down 10 more; the
                    // cursor always moves down in this branch.
                    height += 10;
                    if (item.lineMarkStr.Equals("-"))
                    {
                        e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                    }
                    if (item.lineMarkStr.Equals("="))
                    {
                        e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                        height = height + 2;
                        e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                    }
                    if (!item.lineMarkStr.Equals("-") && !item.lineMarkStr.Equals("=") && !item.lineMarkStr.Equals("B"))
                    {
                        StringFormat stringFormats = StringFormat.GenericTypographic;
                        stringFormats.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                        SizeF lineFloat = e.Graphics.MeasureString(item.lineMarkStr, font, PointF.Empty, stringFormats);
                        int spaceStringCounts = (int)Math.Floor((w / lineFloat.Width)) - 1;
                        string lineString = item.lineMarkStr.PadLeft(spaceStringCounts, Convert.ToChar(item.lineMarkStr));
                        e.Graphics.DrawString(lineString, font, Brushes.Black, e.MarginBounds.Left, height);
                    }
                    height += 10;
                    if (isSubIndex)
                    {
                        if (item.overRange.Equals("R"))
                        {
                            int subIndex = SubIndex(value, spaceStringCount, item);
                            value = value.Substring(0, subIndex);
                            Rectangle lineString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                            e.Graphics.DrawString(value, font, Brushes.Black, lineString, format);
                        }
                        if (item.overRange.Equals("L"))
                        {
                            int subIndexleft = SubIndexleft(value, spaceStringCount, item);
                            value = value.Substring(subIndexleft, value.Length - subIndexleft);
                            Rectangle lineString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                            e.Graphics.DrawString(value, font, Brushes.Black, lineString, format);
                        }
                        if (item.overRange.Equals("E"))
                        {
                            //换行数
                            int lineIndex = (int)Math.Ceiling(lineWidth / (spaceStringCount * line.Width));
                            string lineValue = value;
                            string lineVlaueNow = "";
                            for (int i = 0; i < lineIndex; i++)
                            {
                                int subIndex = SubIndex(lineValue, spaceStringCount, item);
                                if (subIndex != 0)
                                {
                                    lineVlaueNow = lineValue.Substring(0, subIndex);
                                    lineValue = lineValue.Substring(subIndex, lineValue.Length - subIndex);
                                }
                                else
                                {
                                    lineVlaueNow = lineValue;
                                }
                                Rectangle lineString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                                e.Graphics.DrawString(lineVlaueNow, font, Brushes.Black, lineString, format);
                                height = i + 1 == lineIndex ? height : height + item.LineHeight;
                            }
                        }
                    }
                    else
                    {
                        if (item.itemWidth == posWidth && format.Alignment == StringAlignment.Near)
                        {
                            e.Graphics.DrawString(value, font, Brushes.Black, 0, height, format);
                        }
                        else
                        {
                            Rectangle drawString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                            e.Graphics.DrawString(value, font, Brushes.Black, drawString, format);
                        }
                    }
                    height = item.LineLF.ToLower().Equals("y") ? (height + (item.LineHeight * item.LFCount)) : (height + item.LineHeight);
                    height += 10;
                    if (item.lineMarkStr.Equals("-"))
                    {
                        e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                    }
                    if (item.lineMarkStr.Equals("="))
                    {
                        e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                        height = height + 2;
                        e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                    }
                    if (!item.lineMarkStr.Equals("-") && !item.lineMarkStr.Equals("=") && !item.lineMarkStr.Equals("B"))
                    {
                        StringFormat stringFormats = StringFormat.GenericTypographic;
                        stringFormats.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                        SizeF lineFloat = e.Graphics.MeasureString(item.lineMarkStr, font, PointF.Empty, stringFormats);
                        int spaceStringCounts = (int)Math.Floor((w / lineFloat.Width)) - 1;
                        string lineString = item.lineMarkStr.PadLeft(spaceStringCounts, Convert.ToChar(item.lineMarkStr));
                        e.Graphics.DrawString(lineString, font, Brushes.Black, e.MarginBounds.Left, height);
                    }
                    Rectangleleft = 0;
                    tagItemWidth = tagItemWidth + item.itemWidth;
                    Rectangleleft = Rectangleleft + printWidth;
                    if (tagItemWidth >= posWidth || item.LineLF.ToLower().Equals("y"))
                    {
                        tagItemWidth = 0;
                        Rectangleleft = 0;
                    }
                    height += 10;
                }
                else
                {
                    // Other non-"N" styles draw no rule and otherwise follow the plain branch
                    // below.
                    if (isSubIndex)
                    {
                        if (item.overRange.Equals("R"))
                        {
                            int subIndex = SubIndex(value, spaceStringCount, item);
                            value = value.Substring(0, subIndex);
                            Rectangle lineString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                            e.Graphics.DrawString(value, font, Brushes.Black, lineString, format);
                        }
                        if (item.overRange.Equals("L"))
                        {
                            int subIndexleft = SubIndexleft(value, spaceStringCount, item);
                            value = value.Substring(subIndexleft, value.Length - subIndexleft);
                            Rectangle lineString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                            e.Graphics.DrawString(value, font, Brushes.Black, lineString, format);
                        }
                        if (item.overRange.Equals("E"))
                        {
                            //换行数
                            int lineIndex = (int)Math.Ceiling(lineWidth / (spaceStringCount * line.Width));
                            string lineValue = value;
                            string lineVlaueNow = "";
                            for (int i = 0; i < lineIndex; i++)
                            {
                                int subIndex = SubIndex(lineValue, spaceStringCount, item);
                                if (subIndex != 0)
                                {
                                    lineVlaueNow = lineValue.Substring(0, subIndex);
                                    lineValue = lineValue.Substring(subIndex, lineValue.Length - subIndex);
                                }
                                else
                                {
                                    lineVlaueNow = lineValue;
                                }
                                Rectangle lineString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                                e.Graphics.DrawString(lineVlaueNow, font, Brushes.Black, lineString, format);
                                height = i + 1 == lineIndex ? height : height + item.LineHeight;
                            }

                        }
                    }
                    else
                    {
                        if (item.itemWidth == posWidth && format.Alignment == StringAlignment.Near)
                        {
                            e.Graphics.DrawString(value, font, Brushes.Black, 0, height, format);
                        }
                        else
                        {
                            Rectangle drawString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                            e.Graphics.DrawString(value, font, Brushes.Black, drawString, format);
                        }
                    }
                    tagItemWidth = tagItemWidth + item.itemWidth;
                    Rectangleleft = Rectangleleft + printWidth;
                    if (tagItemWidth >= posWidth || item.LineLF.ToLower().Equals("y"))
                    {
                        height = item.LineLF.ToLower().Equals("y") ? (height + (item.LineHeight * item.LFCount)) : (height + item.LineHeight);
                        tagItemWidth = 0;
                        Rectangleleft = 0;
                    }
                }

            }
            else
            {
                // The plain branch clips the value to a rectangle one LineHeight tall, for
                // full-width and partial cells alike.
                if (isSubIndex)
                {
                    if (item.overRange.Equals("R"))
                    {
                        int subIndex = SubIndex(value, spaceStringCount, item);
                        value = value.Substring(0, subIndex);
                        Rectangle lineString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                        e.Graphics.DrawString(value, font, Brushes.Black, lineString, format);
                    }
                    if (item.overRange.Equals("L"))
                    {
                        int subIndexleft = SubIndexleft(value, spaceStringCount, item);
                        value = value.Substring(subIndexleft, value.Length - subIndexleft);
                        Rectangle lineString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                        e.Graphics.DrawString(value, font, Brushes.Black, lineString, format);
                    }
                    if (item.overRange.Equals("E"))
                    {
                        //换行数
                        int lineIndex = (int)Math.Ceiling(lineWidth / (spaceStringCount * line.Width));
                        string lineValue = value;
                        string lineVlaueNow = "";
                        for (int i = 0; i < lineIndex; i++)
                        {
                            int subIndex = SubIndex(lineValue, spaceStringCount, item);
                            if (subIndex != 0)
                            {
                                lineVlaueNow = lineValue.Substring(0, subIndex);
                                lineValue = lineValue.Substring(subIndex, lineValue.Length - subIndex);
                            }
                            else
                            {
                                lineVlaueNow = lineValue;
                            }
                            Rectangle lineString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, height);
                            e.Graphics.DrawString(lineVlaueNow, font, Brushes.Black, lineString, format);
                            height = i + 1 == lineIndex ? height : height + item.LineHeight;
                        }
                    }
                }
                else
                {
                    if (item.itemWidth == posWidth && format.Alignment == StringAlignment.Near)
                    {
                        Rectangle drawString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, item.LineHeight);
                        e.Graphics.DrawString(value, font, Brushes.Black, drawString, format);
                    }
                    else
                    {
                        Rectangle drawString = new Rectangle(Rectangleleft != 0 ? Rectangleleft : e.MarginBounds.Left, height, printWidth, item.LineHeight);
                        e.Graphics.DrawString(value, font, Brushes.Black, drawString, format);
                    }
                }
                tagItemWidth = tagItemWidth + item.itemWidth;
                Rectangleleft = Rectangleleft + printWidth;
                if (tagItemWidth >= posWidth || item.LineLF.ToLower().Equals("y"))
                {
                    height = item.LineLF.ToLower().Equals("y") ? (height + (item.LineHeight * item.LFCount)) : (height + item.LineHeight);
                    tagItemWidth = 0;
                    Rectangleleft = 0;
                }
            }




        }
        #endregion

        #region--//////厨打打印/////
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] // the print state above is shared: one print at a time
        public static string KitPrint(string jsonString, List<tblkitPrtInfo> KitPrintInfoList, string scInfoList)
        {
            string message = "ok";
            try
            {
                // As in Print, an empty list throws and comes back as the returned message. isPos
                // false sends KitPrintNet down the kitchen branch and keeps the senders from
                // adding checkout header and footer lines.
                kpi = KitPrintInfoList[0];
                isPos = false;
                isWmSet = null;
                KitPosBillModel TModel = JsonConvert.DeserializeObject<KitPosBillModel>(jsonString);
                // scInfoList is a JSON array of name/value settings. isOption reads
                // KitPrintOneByOne from it for KitOption 2 and 3, and throws if that entry is
                // missing.
                List<pScInfo> scInfoLists = JsonConvert.DeserializeObject<List<pScInfo>>(scInfoList);
                printKitModel = TModel;
                printKitList = TModel.BillList;
                topList = TModel.BillList.Where(t => t.AreaNo == "01" && t.ParentNo == kpi.KitBillName).OrderBy(p => p.itemIndex).ToList();
                centerList = TModel.BillList.Where(t => t.AreaNo == "02" && t.ParentNo == kpi.KitBillName).OrderBy(p => p.itemIndex).ToList();
                bottomList = TModel.BillList.Where(t => t.AreaNo == "03" && t.ParentNo == kpi.KitBillName).OrderBy(p => p.itemIndex).ToList();

                if (kpi == null)
                {
                    return "打印机参数未找到";
                }
                // Kitchen jobs take the driver printer name from kpi.drvName, where checkout uses
                // the name carried in the bill.
                string PrinterName = kpi?.drvName;
                KitModel = TModel.Model;
                // OrdField reorders the dishes by BcatNo, ScatNo or KitFoodNo; OrderBy keeps
                // dishes with equal keys in their original order. Any other value keeps the order
                // received.
                if (kpi.OrdField == "bcatno")
                {
                    KitModel.KitCenterList = KitModel.KitCenterList.OrderBy(p => p.BcatNo).ToList();
                }
                if (kpi.OrdField == "scatno")
                {
                    KitModel.KitCenterList = KitModel.KitCenterList.OrderBy(p => p.ScatNo).ToList();
                }
                if (kpi.OrdField == "pluno")
                {
                    KitModel.KitCenterList = KitModel.KitCenterList.OrderBy(p => p.KitFoodNo).ToList();
                }
                // dic is built after sorting and before isOption, which rebuilds it only for the
                // category split options.
                dic = ModelToDic(KitModel);

                // Each copy runs isOption again, so split tickets repeat for every copy.
                for (int i = 0; i < kpi.billCount; i++)
                {
                    if (kpi.kitInter == "LPT")
                    {
                        // LPT needs no page setup; the PrintDocument passed along is not printed
                        // on the LPT path.
                        isOption(scInfoLists, new PrintDocument());
                    }
                    else
                    {
                        PrintDocument pd = new PrintDocument();
                        pd.PrintController = new StandardPrintController();
                        //设置打印边距
                        pd.DefaultPageSettings.Margins.Left = 0;

                        int dpi = pd.DefaultPageSettings.PrinterResolution.X;
                        var dpiy = pd.DefaultPageSettings.PrinterResolution.Y;
                        w = pd.DefaultPageSettings.PaperSize.Width;
                        h = pd.DefaultPageSettings.PaperSize.Height;
                        // The two tag layouts get fixed page heights of 118 and 157 hundredths of
                        // an inch instead of the default paper height.
                        if (kpi.KitBillName == "KitTagBill40")
                        {
                            h = 118;
                        }
                        if (kpi.KitBillName == "KitTagBill60")
                        {
                            h = 157;
                        }
                        //设置自定义纸张打印页面
                        pd.DefaultPageSettings.PaperSize = new PaperSize("custom", w, h);

                        if (kpi.PaperHeightStyle == "1")
                        {
                            pd.DefaultPageSettings.PaperSize.Height = (int)Math.Ceiling(((decimal)29700 / (decimal)dpi) * 100);
                        }
                        else if (kpi.PaperHeightStyle == "-1")
                        {
                            // Here PaperHeight is divided by 25.4 and multiplied by 100, the
                            // millimetre to hundredths-of-an-inch conversion: 80 gives 314. Print
                            // divides the same field by dpi instead.
                            pd.DefaultPageSettings.PaperSize.Height = (int)(kpi.PaperHeight / 25.4 * 100).Value;
                        }

                        // Width is the default paper width, without the +16 used at checkout, or
                        // PaperSize converted the same way: 58 gives 228.
                        if (kpi.PaperStyle != "-1")
                        {
                            w = pd.DefaultPageSettings.PaperSize.Width;
                        }
                        else
                        {
                            w = (int)(kpi.PaperSize / 25.4 * 100).Value;
                        }

                        if (kpi.kitInter == "DRV")
                        {
                            //判断驱动打印机是否存在
                            PrinterSettings.StringCollection printers = PrinterSettings.InstalledPrinters;
                            bool isHas = false;
                            foreach (string p in printers)
                            {
                                if (PrinterName == p)
                                {
                                    pd.PrinterSettings.PrinterName = p;
                                    isHas = true;
                                }
                            }
                            if (!isHas)
                            {
                                return "未找到您设置得打印机：" + PrinterName;
                            }
                            // DRV, NET and COM all go through isOption; any other kitInter value
                            // prints nothing and still returns "ok".
                            isOption(scInfoLists, pd);
                        }
                        else if (kpi.kitInter == "NET")
                        {
                            isOption(scInfoLists, pd);
                        }
                        else if (kpi.kitInter == "COM")
                        {
                            isOption(scInfoLists, pd);
                        }
                    }
                }
            }
            catch (Exception er)
            {
                Log.Write("厨打异常:  ", MessageType.ERROR, typeof(Exception), er);
                ShowError(er.Message);
                message = er.Message;
            }
            return message;
        }

        /// <summary>
        /// Sends the queued ipPrint chunks to the serial printer and clears the queue. The wire
        /// order is: escFm when beepFlag is "B", the queue with any checkout header feed placed
        /// first, one line feed, the checkout footer feed, a partial cut, and escFm again when
        /// beepFlag is "A".
        /// </summary>
        static string KitSerail()
        {
            comPrint print = null;
            try
            {
                // The baud rate is parsed as in OpenMony: portRate minus its first two characters.
                print = new comPrint(kpi.prtPort, Convert.ToInt32(kpi.portRate.Substring(2)));
                if (isPos)
                {
                    if (!string.IsNullOrEmpty(model.HeaderEnterCount))
                    {
                        // Inserting at index 0 puts the header feed ahead of all queued content.
                        // Only checkout jobs do this, and a non-numeric HeaderEnterCount throws.
                        ipPrint.Insert(0, PrinterCmdUtils.nextLine(Convert.ToInt32(model.HeaderEnterCount)));
                    }
                }

                if (kpi.beepFlag == "B") //蜂鸣器启动后打印机
                {
                    print.Write(PrinterCmdUtils.escFm());
                }

                foreach (byte[] str in ipPrint)
                {
                    print.Write(str, str.Length);
                }
                print.Write(PrinterCmdUtils.nextLine(1));
                if (isPos)
                {
                    if (!string.IsNullOrEmpty(model.FooterEnterCount))
                    {
                        print.Write(PrinterCmdUtils.nextLine(Convert.ToInt32(model.FooterEnterCount)));
                    }
                }
                print.Write(PrinterCmdUtils.feedPaperCutPartial());
                if (kpi.beepFlag == "A") //打印机结束后蜂鸣器
                {
                    print.Write(PrinterCmdUtils.escFm());
                }
                ipPrint = new List<byte[]>();
                printString = new StringBuilder();
                return "ok";
            }
            catch (Exception er)
            {
                // Rethrowing with "throw er" resets the stack trace.
                throw er;
            }
            finally
            {
                // The finally closes the port on both the success and the failure path; print is
                // null only when the constructor threw.
                print?.ClosePort();
            }
        }

        /// <summary>
        /// Parallel-port version of KitSerail with the same send order. A port that will not open
        /// throws, and the caller turns that into the returned message.
        /// </summary>
        static string KitLpt()
        {
            try
            {
                LTPPrint print = new LTPPrint(kpi.prtPort);
                bool linkOk = print.Open();

                if (!linkOk)
                {

                    throw new Exception("打开端口号:" + kpi.prtPort + "失败");
                }

                if (isPos)
                {
                    if (!string.IsNullOrEmpty(model.HeaderEnterCount))
                    {
                        ipPrint.Insert(0, PrinterCmdUtils.nextLine(Convert.ToInt32(model.HeaderEnterCount)));
                    }
                }

                if (kpi.beepFlag == "B") //蜂鸣器启动后打印机
                {
                    print.Write(PrinterCmdUtils.escFm());
                }

                foreach (byte[] str in ipPrint)
                {
                    print.Write(str);
                }
                print.Write(PrinterCmdUtils.nextLine(1));

                if (isPos)
                {
                    if (!string.IsNullOrEmpty(model.FooterEnterCount))
                    {
                        print.Write(PrinterCmdUtils.nextLine(Convert.ToInt32(model.FooterEnterCount)));
                    }

                }

                print.Write(PrinterCmdUtils.feedPaperCutPartial());
                if (kpi.beepFlag == "A") //打印机结束后蜂鸣器
                {
                    print.Write(PrinterCmdUtils.escFm());
                }
                ipPrint = new List<byte[]>();
                printString = new StringBuilder();
                print.Close();
                // Returns "OK" in upper case, unlike the serial and network senders.
                return "OK";
            }
            catch (Exception er)
            {
                throw er;
            }
        }

        /// <summary>
        /// Network version of the same send order, with one Send per chunk on a TCP connection to
        /// port 9100 of prtIpAddr.
        /// </summary>
        static string KitNet()
        {
            try
            {
                var point = new IPEndPoint(IPAddress.Parse(kpi.prtIpAddr), 9100);
                var server = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                server.Connect(point);

                if (isPos)
                {
                    if (!string.IsNullOrEmpty(model.HeaderEnterCount))
                    {
                        ipPrint.Insert(0, PrinterCmdUtils.nextLine(Convert.ToInt32(model.HeaderEnterCount)));
                    }
                }

                if (kpi.beepFlag == "B") //蜂鸣器启动后打印机
                {
                    server.Send(PrinterCmdUtils.escFm());
                }

                foreach (byte[] str in ipPrint)
                {
                    server.Send(str);
                }

                server.Send(PrinterCmdUtils.nextLine(1));
                if (isPos)
                {
                    if (!string.IsNullOrEmpty(model.FooterEnterCount))
                    {
                        server.Send(PrinterCmdUtils.nextLine(Convert.ToInt32(model.FooterEnterCount)));
                    }
                }
                server.Send(PrinterCmdUtils.feedPaperCutPartial());
                if (kpi.beepFlag == "A") //打印机结束后蜂鸣器
                {
                    server.Send(PrinterCmdUtils.escFm());
                }
                ipPrint = new List<byte[]>();
                printString = new StringBuilder();
                server.Close();
                return "ok";
            }
            catch (Exception er)
            {
                // On failure both queues are cleared before rethrowing, so a failed network job is
                // not resent with the next one.
                ipPrint = new List<byte[]>();
                printString = new StringBuilder();
                throw er;
            }
        }

        /// <summary>
        /// Draws one kitchen ticket on the page through GraphicsDrawString: the header row from
        /// printKitList sets the start height and posWidth, then come the top rows, each dish's
        /// rows and the bottom rows.
        /// </summary>
        static void KitPrintCustomize(object sender, PrintPageEventArgs e)
        {
            string posbillname = kpi.KitBillName;
            TblPosBill postop = printKitList.Where(t => t.itemIndex == 1 && t.itemno == posbillname).FirstOrDefault();

            List<TblPosBill> cenList = printKitList.Where(t => t.ParentNo == posbillname).ToList().OrderBy(t => t.itemIndex).ToList();
            height = postop.LineHeight * postop.LFCount;

            posWidth = postop.itemWidth;
            tagItemWidth = 0;
            Rectangleleft = 0;

            //宽度设置为值
            if (kpi.PaperStyle != "-1")
            {
                // When PaperStyle is not "-1", the width is measured from the 9-point "a" times
                // posWidth + 1 and replaces w. For "-1" the cells use the width KitPrint converted
                // from kpi.PaperSize.
                StringFormat format = StringFormat.GenericTypographic;
                format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                SizeF widthBack = e.Graphics.MeasureString("a", new Font("宋体", 9), PointF.Empty, format);
                printWidth = (int)Math.Floor(widthBack.Width * (posWidth + 1));

                w = (int)Math.Floor(widthBack.Width * (posWidth + 1));
            }
            else
            {
                printWidth = w;
            }


            foreach (TblPosBill item in topList)
            {
                if (item.itemVisible == "Y")
                {
                    //当前带值获取
                    string textvalue1 = dic.Where(t => t.Key.Equals(item.itemno)).FirstOrDefault().Value;
                    GraphicsDrawString(item, textvalue1, e);
                }
            }

            foreach (KitBillCenter model in KitModel.KitCenterList)
            {
                // Every dish after the first starts 10 × PluLineCnt lower: a PluLineCnt of 2
                // leaves a gap of 20.
                if (KitModel.KitCenterList.IndexOf(model) > 0)
                {
                    height += (Convert.ToInt32(10) * Convert.ToInt32(kpi.PluLineCnt));
                }

                PropertyInfo[] centerInfo = model.GetType().GetProperties();
                // Here the layout rows drive the loop and each one finds its matching property, so
                // dish fields print in itemIndex order, unlike the checkout passes, which follow
                // property order.
                foreach (TblPosBill pInfo in centerList)
                {
                    foreach (PropertyInfo info in centerInfo)
                    {
                        string name = info.Name;
                        object value = info.GetValue(model, null);
                        if (name == pInfo.itemno)
                        {
                            if (pInfo.itemVisible == "Y")
                            {
                                string textvalue1 = value == null ? "" : value.ToString();
                                GraphicsDrawString(pInfo, textvalue1, e);
                            }
                            break;
                        }

                    }

                }
            }

            foreach (TblPosBill item in bottomList)
            {
                if (item.itemVisible == "Y")
                {
                    string textvalue1 = dic.Where(t => t.Key.Equals(item.itemno)).FirstOrDefault().Value;
                    GraphicsDrawString(item, textvalue1, e);
                }
            }
            e.HasMorePages = false;
        }



        /// <summary>
        /// Builds the byte queue for one ticket or receipt: top rows, the rows of each dish
        /// (checkout or kitchen model, chosen by isPos), bottom rows with checkout payment lines,
        /// then the checkout barcode and takeaway extras. Each value goes through netPic, so its
        /// text also lands in printString. Nothing is sent here; a sender or the caller takes the
        /// queue.
        /// </summary>
        static void KitPrintNet()
        {
            string posbillname = kpi.KitBillName;
            TblPosBill postop = printKitList.Where(t => t.itemIndex == 1 && t.itemno == posbillname).FirstOrDefault();
            List<TblPosBill> cenList = printKitList.Where(t => t.ParentNo == posbillname).ToList().OrderBy(t => t.itemIndex).ToList();

            // The header row named by kpi.KitBillName gives posWidth, the column count that every
            // netPic line is filled to.
            height = postop.LineHeight * postop.LFCount;

            posWidth = postop.itemWidth;
            tagItemWidth = 0;
            Rectangleleft = 0;

            for (int i = 0; i < posWidth; i++)
            {
                line.Append("-");
            }

            if (isPos)
            {
                if (payList.Where(t => t.sellWay.ToUpper() == "B").FirstOrDefault() != null)
                {
                    // When any payment has sellWay "B", a marker line comes first, as on the
                    // drawing path.
                    ipPrint.Add(Encoding.Default.GetBytes("/*反结账*/ \n"));
                    printString.Append("/*反结账*/ \n");

                }
            }

            foreach (TblPosBill item in topList)
            {
                if (item.itemVisible == "Y")
                {
                    //当前带值获取
                    var data = dic.Where(t => t.Key.Equals(item.itemno)).FirstOrDefault();
                    // A missing key gives a null Value, which is passed on as an empty string, so
                    // netPic's empty-value check usually drops the row.
                    string textvalue1 = data.Value;
                    netPic(item, textvalue1 == null ? "" : textvalue1);
                }
            }


            if (isPos)
            {
                foreach (PosBillCenter pmodel in model.CenterList)
                {
                    if (model.CenterList.IndexOf(pmodel) > 0)
                    {
                        // PluLineCnt blank lines separate consecutive dishes.
                        for (int i = 0; i < kpi.PluLineCnt; i++)
                        {
                            ipPrint.Add(Encoding.Default.GetBytes("\n"));
                            printString.Append("\n");
                        }
                    }

                    PropertyInfo[] centerInfo = pmodel.GetType().GetProperties();
                    foreach (PropertyInfo info in centerInfo)
                    {
                        string name = info.Name;
                        object value = info.GetValue(pmodel, null);
                        foreach (TblPosBill pInfo in centerList)
                        {
                            if (name == pInfo.itemno)
                            {
                                if (pInfo.itemVisible == "Y")
                                {
                                    if (pInfo.itemno == "PosBillSpOrgPrice" && value.ToString() == pmodel.PosBillSubAmt.ToString())
                                    {
                                        break;
                                    }

                                    // A per-dish discount prints with a leading minus, and is
                                    // skipped when the dish's PosBillDiscCn marks the discount as
                                    // applying to the whole order.
                                    if (pInfo.itemno == "PosBillFoodDiscAmt")
                                    {
                                        if (pmodel.PosBillDiscCn == "整单折扣")
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            value = "-" + value;
                                        }

                                    }
                                    string textvalue1 = value == null ? "" : value.ToString();
                                    netPic(pInfo, textvalue1);
                                }


                                break;
                            }

                        }

                    }

                }
            }
            else
            {
                foreach (KitBillCenter pmodel in KitModel.KitCenterList)
                {
                    if (KitModel.KitCenterList.IndexOf(pmodel) > 0)
                    {
                        for (int i = 0; i < kpi.PluLineCnt; i++)
                        {
                            ipPrint.Add(Encoding.Default.GetBytes("\n"));
                            printString.Append("\n");
                        }
                    }

                    PropertyInfo[] centerInfo = pmodel.GetType().GetProperties();
                    foreach (PropertyInfo info in centerInfo)
                    {
                        string name = info.Name;
                        object value = info.GetValue(pmodel, null);
                        foreach (TblPosBill pInfo in centerList)
                        {
                            if (name == pInfo.itemno)
                            {
                                if (pInfo.itemVisible == "Y")
                                {
                                    string textvalue1 = value == null ? "" : value.ToString();
                                    netPic(pInfo, textvalue1);
                                }
                                break;
                            }

                        }

                    }

                }
            }

            foreach (TblPosBill item in bottomList)
            {
                if (item.itemVisible == "Y")
                {
                    if (isPos)
                    {
                        PropertyInfo[] prInfo = item.GetType().GetProperties();

                        // Checkout payment lines follow the same rules as on the drawing path in
                        // PrintCustomize, but go through netPic.
                        if (item.itemno == "PosBillPayInfo")
                        {
                            PropertyInfo pro = prInfo.Where(t => t.Name == item.itemno).FirstOrDefault();
                            var printedPays = payList.Where(t => t.sellWay != "D" && t.payWay != "0").ToList();
                            if (printedPays.Where(t => t.payWay == "D" || t.payWay == "E").FirstOrDefault() != null)
                            {
                                foreach (PosBillPayInfo mm in printedPays)
                                {
                                    if (mm.payWay != "D" && mm.payWay != "E")
                                    {
                                        mm.vipNo = "";
                                    }
                                }
                            }

                            foreach (PosBillPayInfo pay in printedPays)
                            {
                                string value = "";
                                if (pay.payWay == "D" || pay.payWay == "E" || !string.IsNullOrEmpty(pay.vipNo))
                                {
                                    TblPosBill vipInfo = bottomList.Where(t => t.itemno.Equals("PosBillMbInfo")).FirstOrDefault();
                                    string vipGroup = vipInfo.FlagGroup;
                                    if (pay.payWay == "D" || pay.payWay == "E")
                                    {
                                        tagItemWidth = 0;
                                        Rectangleleft = 0;
                                        item.itemAlias = pay.payWay == "D" ? "会员卡" : "会员挂账";
                                        value = pay.payAmt.Value.ToString();
                                        netPic(item, value == null ? "" : value);
                                    }
                                    else
                                    {
                                        tagItemWidth = 0;
                                        Rectangleleft = 0;
                                        item.itemAlias = pay.payName;
                                        value = pay.payAmt.Value.ToString();
                                        netPic(item, value == null ? "" : value);
                                        if (!string.IsNullOrEmpty(pay.PayRemark))
                                        {
                                            tagItemWidth = 0;
                                            Rectangleleft = 0;
                                            item.itemAlias = "付款备注";
                                            value = pay.PayRemark;
                                            netPic(item, value == null ? "" : value);
                                        }
                                    }
                                    //整合会员付款时打印字体
                                    item.itemWidth = vipInfo.itemWidth;
                                    if (vipGroup.Substring(1, 1) == "Y" && !string.IsNullOrEmpty(pay.mbNo))
                                    {
                                        tagItemWidth = 0;
                                        Rectangleleft = 0;
                                        item.itemAlias = "会员编号";
                                        // The "~" suffix is what keeps netPic from reformatting
                                        // the member number as a decimal.
                                        value = pay.mbNo + "~";
                                        netPic(item, value == null ? "" : value);
                                    }
                                    if (vipGroup.Substring(2, 1) == "Y" && !string.IsNullOrEmpty(pay.mbName))
                                    {
                                        tagItemWidth = 0;
                                        Rectangleleft = 0;
                                        item.itemAlias = "会员名称";
                                        value = pay.mbName;
                                        netPic(item, value == null ? "" : value);
                                    }

                                    if (vipGroup.Substring(3, 1) == "Y")
                                    {
                                        tagItemWidth = 0;
                                        Rectangleleft = 0;
                                        item.itemAlias = "会员余额";
                                        value = pay.cardCurrAmt.Value.ToString();
                                        netPic(item, value == null ? "" : value);
                                    }
                                    if (vipGroup.Substring(4, 1) == "Y")
                                    {
                                        tagItemWidth = 0;
                                        Rectangleleft = 0;
                                        item.itemAlias = "会员积分";
                                        value = pay.cardCurrScore.ToString();
                                        netPic(item, value == null ? "" : value);
                                    }
                                    //保底金额
                                    if (vipGroup.Substring(5, 1) == "Y")
                                    {
                                        tagItemWidth = 0;
                                        Rectangleleft = 0;
                                        item.itemAlias = "保底金额";
                                        value = pay.cardCostAmt.Value.ToString();
                                        netPic(item, value == null ? "" : value);
                                    }
                                    if (vipGroup.Substring(6, 1) == "Y" && !string.IsNullOrEmpty(pay.mbMobile))
                                    {
                                        tagItemWidth = 0;
                                        Rectangleleft = 0;
                                        item.itemAlias = "会员手机";
                                        value = pay.mbMobile.ToString();
                                        netPic(item, value == null ? "" : value);
                                    }
                                }
                                else
                                {
                                    tagItemWidth = 0;
                                    Rectangleleft = 0;
                                    item.itemAlias = pay.payName;
                                    value = pay.payAmt.Value.ToString();
                                    netPic(item, value == null ? "" : value);
                                    if (!string.IsNullOrEmpty(pay.PayRemark))
                                    {
                                        tagItemWidth = 0;
                                        Rectangleleft = 0;
                                        item.itemAlias = "付款备注";
                                        value = pay.PayRemark;
                                        netPic(item, value == null ? "" : value);
                                    }
                                }
                            }
                            continue;
                        }
                        var data = dic.Where(t => t.Key.Equals(item.itemno)).FirstOrDefault();
                        string textvalue1 = data.Value.ToString();
                        if (item.itemno == "PosBillSmallAmt" || item.itemno == "PosBillSpDiscAmt" || item.itemno == "PosBillGiveAmt" || item.itemno == "PosBillAfterDiscAmt")
                        {
                            if (!string.IsNullOrEmpty(textvalue1))
                            {
                                textvalue1 = "-" + textvalue1;
                            }
                        }
                        netPic(item, textvalue1 == null ? "" : textvalue1);
                    }
                    else
                    {
                        // Kitchen bottom rows print their dic value with no sign handling.
                        var data = dic.Where(t => t.Key.Equals(item.itemno)).FirstOrDefault();
                        string textvalue1 = data.Value;
                        netPic(item, textvalue1 == null ? "" : textvalue1);
                    }

                }
            }
            // The counter barcode is drawn into an offscreen bitmap, 260, 400 or 495 wide by
            // layout name and 110 high. bmpToByte then turns it into printer bytes, framed by
            // init_printer calls and two blank lines.
            if (isPos && model.IsCounterPrint == "1")
            {
                ipPrint.Add(PrinterCmdUtils.init_printer());
                ipPrint.Add(Encoding.Default.GetBytes("\n"));
                ipPrint.Add(Encoding.Default.GetBytes("\n"));
                int wightBC = model.PosBill.Contains("58") ? 260 : model.PosBill.Contains("76") ? 400 : 495;
                int heightBC = 110;
                Bitmap bitmap = new Bitmap(wightBC, heightBC);
                Graphics graphics = Graphics.FromImage(bitmap);

                using (Barcode b = new Barcode()
                {
                    IncludeLabel = true,
                    Alignment = AlignmentPositions.CENTER,
                    Width = wightBC,
                    Height = heightBC,
                    RotateFlipType = RotateFlipType.RotateNoneFlipNone,
                    BackColor = Color.White,
                    ForeColor = Color.Black,
                    LabelFont = new Font("黑体", 15F),
                })
                {
                    graphics.DrawImage(b.Encode(BarcodeLib.TYPE.UCC12, model.CounterNo), 0, 0);
                }
                ipPrint.Add(PrinterCmdUtils.bmpToByte(bitmap));
                ipPrint.Add(PrinterCmdUtils.init_printer());
            }
            // The takeaway card uses double size for its title, and underlined runs of eight
            // spaces as blanks to fill in.
            if (isWmSet != null && isWmSet.isWm)
            {
                if (isWmSet.PeaceCard == "Y")
                {
                    ipPrint.Add(Encoding.Default.GetBytes("\n"));
                    ipPrint.Add(PrinterCmdUtils.escNorman());
                    ipPrint.Add(PrinterCmdUtils.alignLeft());
                    string lineString = "*".PadLeft(posWidth, Convert.ToChar("*"));
                    ipPrint.Add(Encoding.Default.GetBytes(lineString));
                    ipPrint.Add(PrinterCmdUtils.nextLine(2));
                    ipPrint.Add(PrinterCmdUtils.escDwDh());
                    ipPrint.Add(Encoding.Default.GetBytes(" ".PadLeft(2) + "食品安心卡" + " ".PadRight(2)));
                    ipPrint.Add(PrinterCmdUtils.escNorman());
                    ipPrint.Add(PrinterCmdUtils.nextLine(2));
                    ipPrint.Add(Encoding.Default.GetBytes("岗位     姓名     体温     "));
                    ipPrint.Add(PrinterCmdUtils.nextLine(2));
                    ipPrint.Add(Encoding.Default.GetBytes("制作员   "));
                    ipPrint.Add(PrinterCmdUtils.underlineWithOneDotWidthOn());
                    ipPrint.Add(Encoding.Default.GetBytes("        "));
                    ipPrint.Add(PrinterCmdUtils.underlineOff());
                    ipPrint.Add(Encoding.Default.GetBytes("  "));
                    ipPrint.Add(PrinterCmdUtils.underlineWithOneDotWidthOn());
                    ipPrint.Add(Encoding.Default.GetBytes("        "));
                    ipPrint.Add(PrinterCmdUtils.underlineOff());
                    ipPrint.Add(PrinterCmdUtils.nextLine(2));
                    ipPrint.Add(Encoding.Default.GetBytes("打包员   "));
                    ipPrint.Add(PrinterCmdUtils.underlineWithOneDotWidthOn());
                    ipPrint.Add(Encoding.Default.GetBytes("        "));
                    ipPrint.Add(PrinterCmdUtils.underlineOff());
                    ipPrint.Add(Encoding.Default.GetBytes("  "));
                    ipPrint.Add(PrinterCmdUtils.underlineWithOneDotWidthOn());
                    ipPrint.Add(Encoding.Default.GetBytes("        "));
                    ipPrint.Add(PrinterCmdUtils.underlineOff());
                    ipPrint.Add(PrinterCmdUtils.nextLine(2));
                    ipPrint.Add(Encoding.Default.GetBytes("配送员   "));
                    ipPrint.Add(PrinterCmdUtils.underlineWithOneDotWidthOn());
                    ipPrint.Add(Encoding.Default.GetBytes("        "));
                    ipPrint.Add(PrinterCmdUtils.underlineOff());
                    ipPrint.Add(Encoding.Default.GetBytes("  "));
                    ipPrint.Add(PrinterCmdUtils.underlineWithOneDotWidthOn());
                    ipPrint.Add(Encoding.Default.GetBytes("        "));
                    ipPrint.Add(PrinterCmdUtils.underlineOff());
                    ipPrint.Add(PrinterCmdUtils.nextLine(2));
                    ipPrint.Add(Encoding.Default.GetBytes("本店人员每日测了体温，全面保障"));
                    ipPrint.Add(PrinterCmdUtils.nextLine(1));
                    ipPrint.Add(Encoding.Default.GetBytes("您的健康和安全，请您放心用餐！"));
                }
                // The QR code of PosBillTKFlowNo is centred and followed by init_printer, so later
                // queued text starts from that command's settings.
                if (!isWmSet.isZY)
                {
                    ipPrint.Add(Encoding.Default.GetBytes("\n"));
                    ipPrint.Add(PrinterCmdUtils.nextLine(2));
                    Bitmap bitMap = code(printModel.Model.PosBillTKFlowNo, 10);//这里控制图片大小
                    ipPrint.Add(PrinterCmdUtils.alignCenter());
                    ipPrint.Add(PrinterCmdUtils.bmpToByte(bitMap));
                    ipPrint.Add(PrinterCmdUtils.init_printer());
                }
            }
        }
        /// <summary>
        /// 实体转Dictionary
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Dictionary<string, string> ModelToDic<T>(T obj)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();

            PropertyInfo[] info = obj.GetType().GetProperties();
            foreach (PropertyInfo item in info)
            {
                string name = item.Name;
                object value = item.GetValue(obj, null);
                // Every public property becomes an entry keyed by its name, with null stored as
                // "". A value of 12.5m becomes "12.5"; a list property gives its type name, so
                // only scalar fields make useful lookups.
                if (value != null)
                {
                    dic.Add(name, value.ToString());
                }
                else
                {
                    dic.Add(name, "");
                }

            }
            return dic;
        }
        /// <summary>
        /// Returns where to cut text so it fits max printer columns. A character that
        /// Encoding.Default encodes in more than one byte counts 2 columns and any other 1; "dw"
        /// doubles both and "dwdh" makes them 6 and 4, while "dh" keeps normal widths. Returns 0
        /// when the text is empty or fits whole, which callers read as no cut.
        /// </summary>
        public static int SubIndex(string text, int max, TblPosBill item)
        {
            if (string.IsNullOrEmpty(text))
                return 0;
            int num = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if ((Encoding.Default.GetBytes(text.Substring(i, 1)).Length) > 1)
                {
                    if (item.codeFontStyle.ToLower() == "dw")
                    {
                        num += 4;
                    }
                    else if (item.codeFontStyle.ToLower() == "dwdh")
                    {
                        num += 6;
                    }
                    else
                    {
                        num += 2;
                    }
                }
                else
                {
                    if (item.codeFontStyle.ToLower() == "dw")
                    {
                        num += 2;
                    }
                    else if (item.codeFontStyle.ToLower() == "dwdh")
                    {
                        num += 4;
                    }
                    else
                    {
                        num++;
                    }
                }
                // Reaching max exactly returns i, so Substring(0, i) leaves out the character that
                // completed the count; going past max returns i + 1 and keeps the character that
                // went over. "abcdef" with max 4 cuts to "abc"; "a", a two-byte character and "b"
                // with max 2 cuts after the two-byte character.
                if (num == max)
                {
                    return i;
                }
                if (num > max)
                {
                    return i + 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// Mirror of SubIndex that counts from the end; the result is the start index of the tail
        /// to keep.
        /// </summary>
        public static int SubIndexleft(string text, int max, TblPosBill item)
        {
            int num = 0;
            for (int i = text.Length - 1; i >= 0; i--)
            {
                if ((Encoding.Default.GetBytes(text.Substring(i, 1)).Length) > 1)
                {
                    if (item.codeFontStyle.ToLower() == "dw")
                    {
                        num += 4;
                    }
                    else if (item.codeFontStyle.ToLower() == "dwdh")
                    {
                        num += 6;
                    }
                    else
                    {
                        num += 2;
                    }
                }
                else
                {
                    if (item.codeFontStyle.ToLower() == "dw")
                    {
                        num += 2;
                    }
                    else if (item.codeFontStyle.ToLower() == "dwdh")
                    {
                        num += 4;
                    }
                    else
                    {
                        num++;
                    }
                }
                // "abcdef" with max 4 counts f, e, d and c, reaching 4 at index 2, so the kept
                // tail is "cdef". Going past max returns i + 1 and drops the character that went
                // over. 0 means the whole text fits.
                if (num == max)
                {
                    return i;
                }
                if (num > max)
                {
                    return i + 1;
                }
            }
            return 0;
        }



        /// <summary>
        /// Queues textvalue padded with spaces to the row's itemWidth columns according to its
        /// alignment, and copies the same text to printString.
        /// </summary>
        public static void spaceAlign(string textvalue, TblPosBill item)
        {
            int itemWidth = widthItem(textvalue, item);
            // aleft is half the free columns and aright all of them: itemWidth 16 with a 4-column
            // value gives 6 and 12. Double-width styles halve both, because each space prints
            // twice as wide.
            int aleft = (int)Math.Floor((float)((item.itemWidth - itemWidth) / 2));
            int aright = item.itemWidth - itemWidth;
            if (item.codeFontStyle.ToLower() == "dw" || item.codeFontStyle.ToLower() == "dwdh")
            {
                aleft = Convert.ToInt32(aleft / 2);
                aright = Convert.ToInt32(aright / 2);
            }
            // " ".PadLeft(n) returns max(n, 1) spaces, so each padded side always gets at least
            // one space. Centred text gets aleft on both sides, so an odd free count ends one
            // column short.
            if (item.alignment.ToLower().Contains("center"))
            {
                ipPrint.Add(Encoding.Default.GetBytes(" ".PadLeft(aleft) + textvalue + " ".PadRight(aleft)));
                printString.Append(" ".PadLeft(aleft) + textvalue + " ".PadRight(aleft));
            }
            else
            {
                if (item.alignment.ToLower().Contains("right"))
                {
                    ipPrint.Add(Encoding.Default.GetBytes(" ".PadLeft(aright) + textvalue));
                    printString.Append(" ".PadLeft(aright) + textvalue);
                }
                else
                {
                    ipPrint.Add(Encoding.Default.GetBytes(textvalue + " ".PadRight(aright)));
                    printString.Append(textvalue + " ".PadRight(aright));
                }
            }

        }

        /// <summary>
        /// Counts printer columns with the same weights as SubIndex, but treats any character above
        /// code 127 as wide. Two such characters count 4 columns normally, 8 in "dw" and 12 in
        /// "dwdh"; "12.5" counts 4, 8 and 16.
        /// </summary>
        public static int widthItem(string textvalue, TblPosBill item)
        {
            int width = 0;
            for (int i = 0; i < textvalue.Length; i++)
            {
                if (item.codeFontStyle.ToLower() == "dw")
                {
                    if (textvalue[i] > 127)
                    {
                        width += 4;
                    }
                    else
                    {
                        width += 2;
                    }
                }
                else if (item.codeFontStyle.ToLower() == "dwdh")
                {
                    if (textvalue[i] > 127)
                    {
                        width += 6;
                    }
                    else
                    {
                        width += 4;
                    }
                }
                else
                {
                    if (textvalue[i] > 127)
                    {
                        width += 2;
                    }
                    else
                    {
                        width += 1;
                    }
                }
            }
            return width;
        }


        /// <summary>
        /// Queues one layout row as printer bytes: size and bold commands, then the value,
        /// formatted, joined with its alias, checked for zero, padded or cut to itemWidth columns
        /// and wrapped in optional rules. A line feed follows once the columns reach posWidth or
        /// LineLF is "y". It mirrors GraphicsDrawString but counts columns instead of measuring
        /// fonts.
        /// </summary>
        public static void netPic(TblPosBill item, string value)
        {
            try
            {
                // One specific prtType gets its own command set, with bold first and size second.
                // Every other printer gets size first, then bold on or off. "dh" selects double
                // height here, which the column counting treats as normal width.
                if (kpi.prtType != "TP POS58热敏打印机")
                {

                    if (item.codeFontStyle.ToLower() == "dw")
                    {
                        ipPrint.Add(PrinterCmdUtils.escDw());
                    }
                    else if (item.codeFontStyle.ToLower() == "dh")
                    {
                        ipPrint.Add(PrinterCmdUtils.escDh());
                    }
                    else if (item.codeFontStyle.ToLower() == "dwdh")
                    {
                        ipPrint.Add(PrinterCmdUtils.escDwDh());
                    }
                    else
                    {
                        ipPrint.Add(PrinterCmdUtils.escNorman());
                    }
                    if (item.codeDeepFlag == "Y")
                    {
                        ipPrint.Add(PrinterCmdUtils.boldOn());
                    }
                    else
                    {
                        ipPrint.Add(PrinterCmdUtils.boldOff());
                    }
                }
                else//其他打印
                {
                    if (item.codeDeepFlag == "Y")
                    {
                        ipPrint.Add(PrinterCmdUtils.TPDeep());
                    }
                    else
                    {
                        ipPrint.Add(PrinterCmdUtils.TPCancelDeep());
                    }
                    if (item.codeFontStyle.ToLower() == "dw")
                    {
                        ipPrint.Add(PrinterCmdUtils.TPDW());
                    }
                    else if (item.codeFontStyle.ToLower() == "dh")
                    {
                        ipPrint.Add(PrinterCmdUtils.TPDH());
                    }
                    else if (item.codeFontStyle.ToLower() == "dwdh")
                    {
                        ipPrint.Add(PrinterCmdUtils.TPDWDH());
                    }
                    else
                    {
                        ipPrint.Add(PrinterCmdUtils.TPNormal());
                    }
                }



                string textvalue1 = value.ToString();
                // A visible PosBillFoodUnit row always prints two spaces instead of its value.
                if (item.itemno == "PosBillFoodUnit" && item.itemVisible == "Y")
                {
                    textvalue1 = "  ";
                }
                bool isNumber = true;
                try
                {
                    if (textvalue1.Substring(textvalue1.Length - 1, 1) == "~")
                    {
                        textvalue1 = textvalue1.Substring(0, textvalue1.Length - 1);
                        isNumber = false;
                    }
                    else
                    {
                        decimal.Parse(textvalue1);
                    }
                }
                catch (Exception er)
                {
                    if (er.Message == "输入字符串的格式不正确。" || er.Message == "Input string was not in a correct format.")
                    {
                        isNumber = false;
                    }
                }
                string fomatType = textvalue1.GetType().Name;
                var disFormatList = item.disFormat.Split('|');
                string disVlaue = string.Empty;
                // Here the format kind is matched in exact case. F is applied whenever the value
                // passed the numeric test, since netPic has no isText flag.
                if (disFormatList[0] == "F" & isNumber)
                {
                    disVlaue = disFormatList[1];
                    textvalue1 = textvalue1 == "" ? "" : decimal.Parse(textvalue1).ToString(disFormatList[1]);
                }
                if (disFormatList[0] == "D" & isNumber)
                {
                    textvalue1 = string.IsNullOrEmpty(textvalue1) || string.IsNullOrEmpty(item.disFormat) ? textvalue1 : DateTime.Parse(textvalue1).ToString(disFormatList[1].Replace("YYYY", "yyyy").Replace("DD", "dd"));
                }

                if (item.itemno == "PosBillFoodDiscAmt" || item.itemno == "PosBillAfterDiscAmt")
                {
                    if (string.IsNullOrEmpty(item.itemAlias))
                    {
                        item.itemAlias = item.itemName;
                    }

                }

                var value1 = item.ValueStyle.ToLower().Equals("lv") ? (item.itemAlias + textvalue1) : item.ValueStyle.ToLower().Equals("l") ? item.itemAlias : textvalue1;
                if (item.ValueStyle.ToLower().Equals("lv") || item.ValueStyle.ToLower().Equals("v"))
                {
                    // A value row is dropped when its text is empty, when the joined text is
                    // exactly "0", or when the formatted value equals the F pattern itself. With
                    // pattern "0.00" a zero prints as "0.00" and is dropped; with "#0.00" it also
                    // prints "0.00", which differs from the pattern, so it is kept. The four price
                    // and amount rows survive whenever non-empty.
                    if (string.IsNullOrEmpty(textvalue1) || value1 == "0" || (!string.IsNullOrEmpty(disVlaue) && textvalue1 == disVlaue))
                    {
                        if ((item.itemno == "PosBillFoodPrice" || item.itemno == "PosBillSalePrice" || item.itemno == "PosBillSubAmt" || item.itemno == "PosBillSubAmtExt") && !string.IsNullOrEmpty(textvalue1))
                        {

                        }
                        else
                        {
                            return;
                        }
                    }
                }
                // "l" rows with an empty alias print nothing.
                if (item.ValueStyle.ToLower().Equals("l") && string.IsNullOrEmpty(value1))
                {
                    return;
                }
                // printWidth here is a column count, not a page width.
                printWidth = item.itemWidth;

                // lv/b rows fill the gap so that alias, spaces and value total itemWidth columns:
                // itemWidth 32 with a 4-column alias and "100.00" gets 22 spaces.
                if (item.ValueStyle.ToLower().Equals("lv") && item.ItemAndValue.ToLower().Equals("b"))
                {
                    int leftWidth = widthItem(value1, item);
                    if (leftWidth < item.itemWidth)
                    {
                        value1 = item.itemAlias + " ".PadRight(item.itemWidth - leftWidth) + textvalue1;

                    }
                }

                // Overflow is judged in columns against itemWidth; an over-wide value goes to
                // repLine, otherwise spaceAlign pads it.
                bool isSubIndex = (((widthItem(value1, item) - printWidth) > 0 ? true : false));
                // "t" puts canLine and a newline before the value, "b" a newline and canLine after
                // it, and "x" both. "N" (exact case) and other values add no rule. A newline ends
                // the line once the row's columns fill posWidth or LineLF is "y".
                if (item.spLineStyle != "N")
                {
                    if (item.spLineStyle.ToLower().Equals("t"))
                    {
                        canLine(item);
                        ipPrint.Add(Encoding.Default.GetBytes("\n"));
                        printString.Append("\n");
                        if (isSubIndex)
                        {
                            repLine(item, value1);
                        }
                        else
                        {
                            spaceAlign(value1, item);
                        }
                        tagItemWidth = tagItemWidth + item.itemWidth;
                        if (tagItemWidth >= posWidth || item.LineLF.ToLower().Equals("y"))
                        {
                            ipPrint.Add(Encoding.Default.GetBytes("\n"));
                            printString.Append("\n");
                            tagItemWidth = 0;
                        }
                    }
                    else if (item.spLineStyle.ToLower().Equals("b"))
                    {
                        if (isSubIndex)
                        {
                            repLine(item, value1);
                        }
                        else
                        {
                            spaceAlign(value1, item);
                        }
                        ipPrint.Add(Encoding.Default.GetBytes("\n"));
                        printString.Append("\n");
                        canLine(item);
                        tagItemWidth = tagItemWidth + item.itemWidth;
                        if (tagItemWidth >= posWidth || item.LineLF.ToLower().Equals("y"))
                        {
                            ipPrint.Add(Encoding.Default.GetBytes("\n"));
                            printString.Append("\n");
                            tagItemWidth = 0;
                        }
                    }
                    else if (item.spLineStyle.ToLower().Equals("x"))
                    {
                        canLine(item);
                        ipPrint.Add(Encoding.Default.GetBytes("\n"));
                        printString.Append("\n");
                        if (isSubIndex)
                        {
                            repLine(item, value1);
                        }
                        else
                        {
                            spaceAlign(value1, item);
                        }
                        ipPrint.Add(Encoding.Default.GetBytes("\n"));
                        printString.Append("\n");
                        canLine(item);
                        tagItemWidth = tagItemWidth + item.itemWidth;
                        if (tagItemWidth >= posWidth || item.LineLF.ToLower().Equals("y"))
                        {
                            ipPrint.Add(Encoding.Default.GetBytes("\n"));
                            printString.Append("\n");
                            tagItemWidth = 0;
                        }
                    }
                    else
                    {
                        if (isSubIndex)
                        {
                            repLine(item, value1);
                        }
                        else
                        {
                            spaceAlign(value1, item);
                        }
                        tagItemWidth = tagItemWidth + item.itemWidth;
                        if (tagItemWidth >= posWidth || item.LineLF.ToLower().Equals("y"))
                        {
                            ipPrint.Add(Encoding.Default.GetBytes("\n"));
                            printString.Append("\n");
                            tagItemWidth = 0;
                        }
                    }
                }
                else
                {
                    if (isSubIndex)
                    {
                        repLine(item, value1);
                    }
                    else
                    {
                        spaceAlign(value1, item);
                    }
                    tagItemWidth = tagItemWidth + item.itemWidth;
                    if (tagItemWidth >= posWidth || item.LineLF.ToLower().Equals("y"))
                    {
                        ipPrint.Add(Encoding.Default.GetBytes("\n"));
                        printString.Append("\n");
                        tagItemWidth = 0;
                    }
                }

            }
            catch (Exception er)
            {
                throw er;
            }

        }
        /// <summary>
        /// Queues a full rule: normal size and left alignment, then lineMarkStr repeated posWidth
        /// times. The mark must be a single character for Convert.ToChar, and PadLeft on it yields
        /// exactly posWidth characters when posWidth is at least 1.
        /// </summary>
        public static void canLine(TblPosBill item)
        {
            ipPrint.Add(PrinterCmdUtils.escNorman());
            ipPrint.Add(PrinterCmdUtils.alignLeft());
            string lineString = item.lineMarkStr.PadLeft(posWidth, Convert.ToChar(item.lineMarkStr));
            ipPrint.Add(Encoding.Default.GetBytes(lineString));
            printString.Append(lineString);
        }

        /// <summary>
        /// Handles a value wider than itemWidth columns: "R" keeps the start that fits, "L" the end
        /// that fits and "E" wraps. Other overRange values queue nothing.
        /// </summary>
        public static void repLine(TblPosBill item, string textvalue)
        {
            if (item.overRange.Equals("R"))
            {
                int subIndex = SubIndex(textvalue, item.itemWidth, item);
                textvalue = textvalue.Substring(0, subIndex);
                ipPrint.Add(Encoding.Default.GetBytes(textvalue));
                printString.Append(textvalue);
            }
            if (item.overRange.Equals("L"))
            {
                int subIndexleft = SubIndexleft(textvalue, item.itemWidth, item);
                textvalue = textvalue.Substring(subIndexleft, textvalue.Length - subIndexleft);
                ipPrint.Add(Encoding.Default.GetBytes(textvalue));
                printString.Append(textvalue);
            }
            if (item.overRange.Equals("E"))
            {
                //换行数
                int lineIndex = (int)Math.Ceiling((float)widthItem(textvalue, item) / (float)item.itemWidth);
                // The wrap count is the column width over itemWidth, rounded up: 50 columns at
                // itemWidth 20 gives 3 lines. Every line but the last ends with "\n"; the last
                // goes through spaceAlign, so it is padded like an unwrapped value.
                string lineValue = textvalue;
                string lineVlaueNow = "";
                for (int i = 0; i < lineIndex; i++)
                {
                    int subIndex = SubIndex(lineValue, item.itemWidth, item);
                    if (subIndex != 0)
                    {
                        lineVlaueNow = lineValue.Substring(0, subIndex);
                        lineValue = lineValue.Substring(subIndex, lineValue.Length - subIndex);
                    }
                    else
                    {
                        lineVlaueNow = lineValue;
                    }
                    if (i == lineIndex - 1)
                    {
                        spaceAlign(lineVlaueNow, item);
                    }
                    else
                    {
                        ipPrint.Add(Encoding.Default.GetBytes(lineVlaueNow + "\n"));
                        printString.Append(lineVlaueNow + "\n");
                    }

                }


            }
        }

        /// <summary>
        /// Prints a label/value list on the named driver printer by handing it to
        /// GraphicsDrawStringCustomize through the static customizeModel. It catches every
        /// exception into the returned message, with no log or dialog. It is not synchronized
        /// itself; diyPrint, which is, calls it.
        /// </summary>
        public static string CustomizePrint(PrintCustomizeModel model)
        {
            try
            {
                customizeModel = model;
                /// <summary>
                /// 创建打印实例
                /// </summary>
                PrintDocument pd = new PrintDocument();
                pd.PrintController = new StandardPrintController();

                //驱动打印机是否存在
                PrinterSettings.StringCollection printers = PrinterSettings.InstalledPrinters;
                // The printer name must match an installed printer exactly.
                bool isHas = false;
                foreach (string p in printers)
                {
                    if (model.PrinterName == p)
                    {
                        pd.PrinterSettings.PrinterName = model.PrinterName;
                        isHas = true;
                    }
                }
                if (!isHas)
                {
                    return "未找到您设置得打印机：" + model.PrinterName;
                }
                //设置打印边距
                pd.DefaultPageSettings.Margins.Left = 0;
                //自定义纸张打印页面
                w = pd.DefaultPageSettings.PaperSize.Width;
                h = pd.DefaultPageSettings.PaperSize.Height;

                // w and h hold the default paper size in hundredths of an inch, and the handler
                // draws its rules across w.
                pd.PrintPage += new PrintPageEventHandler(GraphicsDrawStringCustomize);
                pd.Print();

                return "ok";
            }
            catch (Exception er)
            {
                return er.Message;
            }
        }
        #endregion

        #region 签单 营业交班打印
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)] // the print state above is shared: one print at a time
        public static string diyPrint(PrintCustomizeModel model, List<tblkitPrtInfo> KitPrintInfoList)
        {
            // An empty list throws here, outside any try, so the exception reaches the caller.
            kpi = KitPrintInfoList[0];
            string message;
            // DRV draws through CustomizePrint. COM, LPT and every other value, NET included,
            // queue bytes with diyAddByte and send them with the matching sender, whose exception
            // becomes the returned message.
            switch (kpi.kitInter)
            {
                case "DRV":
                    message = CustomizePrint(model);
                    break;
                case "COM":
                    try
                    {
                        diyAddByte(model);
                        message = KitSerail();
                    }
                    catch (Exception ex)
                    {
                        message = ex.Message;
                    }
                    break;
                case "LPT":
                    try
                    {
                        diyAddByte(model);
                        message = KitLpt();
                    }
                    catch (Exception ex)
                    {
                        message = ex.Message;
                    }
                    break;
                default://NET
                    try
                    {
                        diyAddByte(model);
                        message = KitNet();
                    }
                    catch (Exception ex)
                    {
                        message = ex.Message;
                    }
                    break;
            }
            return message;
        }

        /// <summary>
        /// Queues each label/value entry on its own line. An empty label queues only a blank line,
        /// whatever the value. Rules here are 40 dashes regardless of paper width, and the style
        /// letters "T", "B" and "X" must be upper case.
        /// </summary>
        public static void diyAddByte(PrintCustomizeModel model)
        {
            foreach (CustomizeList m in model.customizeLists)
            {
                if (m.label == "")
                {
                    ipPrint.Add(PrinterCmdUtils.nextLine(1));
                }
                else if (m.spLineStyle == "T")
                {
                    ipPrint.Add(PrinterCmdUtils.alignLeft());
                    ipPrint.Add(Encoding.Default.GetBytes("-".PadRight(40, '-')));
                    ipPrint.Add(PrinterCmdUtils.nextLine(1));
                    diyAlign(m);
                    ipPrint.Add(PrinterCmdUtils.nextLine(1));
                }
                else if (m.spLineStyle == "B")
                {
                    diyAlign(m);
                    ipPrint.Add(PrinterCmdUtils.nextLine(1));
                    ipPrint.Add(PrinterCmdUtils.alignLeft());
                    ipPrint.Add(Encoding.Default.GetBytes("-".PadRight(40, '-')));
                    ipPrint.Add(PrinterCmdUtils.nextLine(1));
                }
                else if (m.spLineStyle == "X")
                {
                    ipPrint.Add(PrinterCmdUtils.alignLeft());
                    ipPrint.Add(Encoding.Default.GetBytes("-".PadRight(40, '-')));
                    ipPrint.Add(PrinterCmdUtils.nextLine(1));
                    diyAlign(m);
                    ipPrint.Add(PrinterCmdUtils.nextLine(1));
                    ipPrint.Add(PrinterCmdUtils.alignLeft());
                    ipPrint.Add(Encoding.Default.GetBytes("-".PadRight(40, '-')));
                    ipPrint.Add(PrinterCmdUtils.nextLine(1));
                }
                else
                {
                    diyAlign(m);
                    ipPrint.Add(PrinterCmdUtils.nextLine(1));
                }
            }
        }
        /// <summary>
        /// Counts label columns, with characters above code 127 counting 2, and pads labels shorter
        /// than 14 columns to 14 unless centred, so values start in one column. A label of two wide
        /// characters counts 4 and gets 10 spaces. The padded label is written back to the item, so
        /// a second call finds 14 and adds nothing.
        /// </summary>
        public static void diyAlign(CustomizeList item)
        {
            int width = 0;

            string textvalue1 = item.label;
            for (int i = 0; i < textvalue1.Length; i++)
            {
                if (textvalue1[i] > 127)
                {
                    width += 2;
                }
                else
                {
                    width += 1;
                }
            }

            if (width < 14)
            {
                if (!item.alignment.ToLower().Contains("center"))
                {
                    item.label = item.label + "".PadRight(14 - width);
                }
            }

            // Here alignment must be exactly "center" or "right", while the padding check above
            // matches "center" anywhere in the text, ignoring case.
            if (item.alignment == "center")
            {
                ipPrint.Add(PrinterCmdUtils.alignCenter());
                ipPrint.Add(Encoding.Default.GetBytes(item.label + item.value));
            }
            else if (item.alignment == "right")
            {
                ipPrint.Add(PrinterCmdUtils.alignRight());
                ipPrint.Add(Encoding.Default.GetBytes(item.label + item.value));
            }
            else
            {
                ipPrint.Add(PrinterCmdUtils.alignLeft());
                ipPrint.Add(Encoding.Default.GetBytes(item.label + item.value));
            }
        }
        #endregion
        #region 营业交班打印
        /// <summary>
        /// Draws the custom list top-down from y 0: each entry is label plus value in 宋体 at the
        /// entry's size, 20 below the previous one. "t", "b" and "x" add rules 2 away from the
        /// text. Labels are padded to 14 columns as in diyAlign and written back.
        /// </summary>
        public static void GraphicsDrawStringCustomize(object sender, PrintPageEventArgs e)
        {
            height = 0;
            foreach (CustomizeList item in customizeModel.customizeLists)
            {
                int width = 0;

                string textvalue1 = item.label;
                for (int i = 0; i < textvalue1.Length; i++)
                {
                    if (textvalue1[i] > 127)
                    {
                        width += 2;
                    }
                    else
                    {
                        width += 1;
                    }
                }

                if (width < 14)
                {
                    if (!item.alignment.ToLower().Contains("center"))
                    {
                        item.label = item.label + "".PadRight(14 - width);
                    }

                }

                string text = item.label + item.value;

                Font font = new Font(new FontFamily("宋体"), item.size);
                var stringFormat = new StringFormat();
                stringFormat.Alignment = item.alignment.ToLower().Contains("center") ? StringAlignment.Center : item.alignment.ToLower().Contains("right") ? StringAlignment.Far : StringAlignment.Near;
                //分割线
                if (item.spLineStyle.ToLower().Equals("t"))
                {
                    height += 2;
                    e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                    height += 2;

                    var textRect = new Rectangle(e.MarginBounds.Left, height, w, height);

                    e.Graphics.DrawString(text, font, Brushes.Black, textRect, stringFormat);
                    height += 20;

                }
                else if (item.spLineStyle.ToLower().Equals("b"))
                {
                    var textRect = new Rectangle(e.MarginBounds.Left, height, w, height);

                    e.Graphics.DrawString(text, font, Brushes.Black, textRect, stringFormat);
                    height += 20;
                    e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                    height += 2;

                }
                else if (item.spLineStyle.ToLower().Equals("x"))
                {
                    height += 2;
                    e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                    height += 2;

                    var textRect = new Rectangle(e.MarginBounds.Left, height, w, height);

                    e.Graphics.DrawString(text, font, Brushes.Black, textRect, stringFormat);

                    height += 20;
                    e.Graphics.DrawLine(Pens.Black, 0, height, w, height);
                    height += 2;
                }
                else
                {
                    var textRect = new Rectangle(e.MarginBounds.Left, height, w, height);
                    e.Graphics.DrawString(text, font, Brushes.Black, textRect, stringFormat);

                    height += 20;
                }
            }
        }

        #endregion
        /// <summary>
        /// Splits kitchen output by KitOption. 2 gives one ticket per dish. 3 gives the whole order
        /// plus one ticket per dish. 4 and 5 give one ticket per big or small category. Anything
        /// else gives one ticket. KitModel.KitCenterList is replaced during the loop and is
        /// restored afterwards.
        /// </summary>
        public static void isOption(List<pScInfo> scInfoLists, PrintDocument pd)
        {
            // Shallow copy of the full dish list, put back at the end so the next copy or caller
            // sees every dish.
            List<KitBillCenter> allKitCenterList = new List<KitBillCenter>(KitModel.KitCenterList);
            if (kpi.KitOption == 2)
            {
                // A JSON round trip gives independent dish objects to iterate while
                // KitModel.KitCenterList is emptied and refilled.
                List<KitBillCenter> kitCenterList = JsonConvert.DeserializeObject<List<KitBillCenter>>(JsonConvert.SerializeObject(KitModel.KitCenterList));

                if (scInfoLists.Where(p => p.PName == "KitPrintOneByOne").FirstOrDefault().PValue == "Y")
                {
                    // count is the total quantity over all dishes and serves as the denominator of
                    // the mark: dishes of quantity 2 and 1 give tickets "1/3", "2/3" and "3/3".
                    var count = kitCenterList.Sum(p => decimal.Parse(p.KitFoodQty));

                    int oneCount = 1;
                    foreach (KitBillCenter kitBill in kitCenterList)
                    {
                        // One ticket per unit: i runs while it is below the parsed quantity, so a
                        // quantity of 2 gives two passes.
                        for (int i = 0; i < Double.Parse((kitBill.KitFoodQty)); i++)
                        {
                            KitModel.KitCenterList.RemoveAll(p => true);
                            kitBill.KitQtyMark = oneCount + "/" + (int)count;
                            // Each ticket gets its own JSON copy, so setting KitFoodQty to "1.0"
                            // below changes only the ticket and not kitBill, whose quantity bounds
                            // this loop.
                            KitModel.KitCenterList.Add(JsonConvert.DeserializeObject<KitBillCenter>(JsonConvert.SerializeObject(kitBill)));
                            KitModel.KitCenterList[0].KitFoodQty = "1.0";
                            kitExec(pd);
                            oneCount++;
                        }
                    }

                }
                else
                {
                    // Without one-by-one, each dish gets one ticket with its full quantity, and
                    // KitQtyMark is not set.
                    foreach (KitBillCenter kitBill in kitCenterList)
                    {
                        KitModel.KitCenterList.RemoveAll(p => true);
                        KitModel.KitCenterList.Add(kitBill);
                        kitExec(pd);
                    }
                }
            }
            else if (kpi.KitOption == 3)
            {
                // Option 3 first prints the whole order, then the same per-dish tickets as option
                // 2.
                kitExec(pd);
                List<KitBillCenter> kitCenterList = JsonConvert.DeserializeObject<List<KitBillCenter>>(JsonConvert.SerializeObject(KitModel.KitCenterList));

                if (scInfoLists.Where(p => p.PName == "KitPrintOneByOne").FirstOrDefault().PValue == "Y")
                {
                    var count = kitCenterList.Sum(p => decimal.Parse(p.KitFoodQty));

                    int oneCount = 1;
                    foreach (KitBillCenter kitBill in kitCenterList)
                    {
                        for (int i = 0; i < Double.Parse(kitBill.KitFoodQty); i++)
                        {
                            KitModel.KitCenterList.RemoveAll(p => true);
                            kitBill.KitQtyMark = oneCount + "/" + (int)count;
                            KitModel.KitCenterList.Add(JsonConvert.DeserializeObject<KitBillCenter>(JsonConvert.SerializeObject(kitBill)));
                            KitModel.KitCenterList[0].KitFoodQty = "1.0";
                            kitExec(pd);
                            oneCount++;
                        }
                    }

                }
                else
                {
                    foreach (KitBillCenter kitBill in kitCenterList)
                    {
                        KitModel.KitCenterList.RemoveAll(p => true);
                        KitModel.KitCenterList.Add(kitBill);
                        kitExec(pd);
                    }
                }

            }
            else if (kpi.KitOption == 4)
            {
                // GroupBy keeps groups in the order their first dish appears; each group becomes
                // one ticket titled with the first dish's BcatName inside 【】.
                var dataList = KitModel.KitCenterList.GroupBy(c => new { BcatNo = c.BcatNo }).Select(g => g.ToList()).ToList();
                foreach (List<KitBillCenter> groupKit in dataList.ToList())
                {
                    KitModel.KitCenterList.RemoveAll(p => true);
                    KitModel.KitCenterList.AddRange(groupKit);
                    KitModel.KitBillCatName = "【" + groupKit[0].BcatName + "】";
                    // dic is rebuilt because KitBillCatName has just changed and top or bottom
                    // rows may show it.
                    dic = ModelToDic(KitModel);
                    kitExec(pd);
                }
            }
            else if (kpi.KitOption == 5)
            {
                var dataList = KitModel.KitCenterList.GroupBy(c => new { ScatNo = c.ScatNo }).Select(g => g.ToList()).ToList();
                foreach (List<KitBillCenter> groupKit in dataList.ToList())
                {
                    KitModel.KitCenterList.RemoveAll(p => true);
                    KitModel.KitCenterList.AddRange(groupKit);
                    KitModel.KitBillCatName = "【" + groupKit[0].ScatName + "】";
                    dic = ModelToDic(KitModel);
                    kitExec(pd);
                }
            }
            else
            {
                // Any option other than 2 to 5 prints a single ticket with all dishes.
                kitExec(pd);
            }
            KitModel.KitCenterList = allKitCenterList;
        }
        /// <summary>
        /// Prints one ticket from the current KitModel. Byte interfaces build it with KitPrintNet
        /// and send it with their sender; any other interface draws it through KitPrintCustomize on
        /// pd.
        /// </summary>
        public static void kitExec(PrintDocument pd)
        {
            if (kpi.kitInter == "NET")
            {
                KitPrintNet();
                KitNet();
            }
            else if (kpi.kitInter == "LPT")
            {
                KitPrintNet();
                KitLpt();
            }
            else if (kpi.kitInter == "COM")
            {
                KitPrintNet();
                KitSerail();
            }
            else
            {
                pd.PrintPage += new PrintPageEventHandler(KitPrintCustomize);
                pd.Print();
            }
            // Both queues are cleared after every ticket, so each ticket's bytes start from an
            // empty queue.
            ipPrint = new List<byte[]>();
            printString = new StringBuilder();
        }
        /// <summary>
        /// Builds a QR image of msg with error-correction level M and UTF-8 forced. pixel is the
        /// module size in pixels (10 gives 10 pixels per module), and the code is drawn black on
        /// white with a quiet zone.
        /// </summary>
        public static Bitmap code(string msg, int pixel)
        {
            //初始化绘图对象
            QRCoder.QRCode qrcode = new QRCoder.QRCode(new QRCoder.QRCodeGenerator().CreateQrCode(msg, QRCoder.QRCodeGenerator.ECCLevel.M, true, true, QRCoder.QRCodeGenerator.EciMode.Utf8));

            return qrcode.GetGraphic(pixel, Color.Black, Color.White, true);
        }

        /// <summary>
        /// 生成条形码
        /// </summary>
        /// <param name="text"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Bitmap Generate(string text, int width, int height)
        {
            BarcodeWriter barcodeWriter = new BarcodeWriter();
            barcodeWriter.Format = BarcodeFormat.CODE_128;
            // PureBarcode leaves the text out of the image; Width and Height are the requested
            // size and Margin is 2.
            EncodingOptions encodingOptions = new EncodingOptions { Width = width, Height = height, Margin = 2, PureBarcode = true };
            barcodeWriter.Options = encodingOptions;

            return barcodeWriter.Write(text);
        }
    }
}
