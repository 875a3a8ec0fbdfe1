/*
 * Sends a text message to a serial-port customer display, wrapping it in named byte sequences
 * chosen by the display mode. The constructor fills a lookup of command bytes. Display opens a
 * comPrint using the given port name and rate, and writes only when the model string contains
 * "VT-LED8C". For that model it writes the init and clear sequences. If the mode matches one of
 * five strings, it then writes a prefix, the mode sequence, a pre-data sequence, the message and
 * an end byte. Once the comPrint exists, the port is closed whether or not writing fails.
 */
using GuestShowed.model;
using PosPrint.model;
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace GuestShowed
{
    public class GSPerforms
    {
        /// <summary>
        /// Display looks entries up by these exact key names, so a renamed key throws
        /// KeyNotFoundException inside Display's try block.
        /// </summary>
        private Dictionary<string, byte[]> CmdDic = new Dictionary<string, byte[]>();
        public GSPerforms()
        {
            CmdDic.Add("init", new byte[] { 0x1b, 0x40 });
            CmdDic.Add("clear", new byte[] { 0x0c });
            CmdDic.Add("clearPrefix", new byte[] { 0x1b, 0x40 });
            CmdDic.Add("end", new byte[] { 0x0D });
            CmdDic.Add("price", new byte[] { 0x1b, 0x73, 0x31 }); //单价
            CmdDic.Add("total", new byte[] { 0x1b, 0x73, 0x32 }); //合计
            CmdDic.Add("collection", new byte[] { 0x1b, 0x73, 0x33 }); //收款
            CmdDic.Add("change", new byte[] { 0x1b, 0x73, 0x34 }); //找零
            CmdDic.Add("no", new byte[] { 0x1b, 0x73, 0x34 }); //屏号
            CmdDic.Add("after", new byte[] { 0x1B, 0x51, 0x41 }); //data之前发送
        }


        public void Display(GSParma GSdoc)
        {
            try
            {
                comPrint com = new comPrint(GSdoc.GSLpt, Convert.ToInt32(GSdoc.GSRate));
                try
                {
                #region VT-LED8C客显

                // Any other model string writes nothing, but the port is still created and closed;
                // a null GSType throws and is rewrapped below.
                if (GSdoc.GSType.Contains("VT-LED8C")) //VT-LED8C客显
                {
                    com.Write(CmdDic["init"], CmdDic["init"].Length);
                    com.Write(CmdDic["clear"], CmdDic["clear"].Length);
                    // Each mode check is a separate, case-sensitive equality test, so at most one
                    // block runs. An unmatched or null mode leaves the display only initialised
                    // and cleared.
                    if (GSdoc.GSLedType == "price")
                    {
                        //单价
                        com.Write(CmdDic["clearPrefix"], CmdDic["clearPrefix"].Length);
                        com.Write(CmdDic["price"], CmdDic["price"].Length);
                        com.Write(CmdDic["after"], CmdDic["after"].Length);
                        com.Write(GSdoc.GSMsg);
                        com.Write(CmdDic["end"], CmdDic["end"].Length);
                    }
                    if (GSdoc.GSLedType == "total")
                    {
                        //合计
                        com.Write(CmdDic["clearPrefix"], CmdDic["clearPrefix"].Length);
                        com.Write(CmdDic["total"], CmdDic["total"].Length);
                        com.Write(CmdDic["after"], CmdDic["after"].Length);
                        com.Write(GSdoc.GSMsg);
                        com.Write(CmdDic["end"], CmdDic["end"].Length);
                    }
                    // The mode string "receive" selects the sequence stored under the key
                    // "collection".
                    if (GSdoc.GSLedType == "receive")
                    {
                        //收款
                        com.Write(CmdDic["clearPrefix"], CmdDic["clearPrefix"].Length);
                        com.Write(CmdDic["collection"], CmdDic["collection"].Length);
                        com.Write(CmdDic["after"], CmdDic["after"].Length);
                        com.Write(GSdoc.GSMsg);
                        com.Write(CmdDic["end"], CmdDic["end"].Length);
                    }
                    if (GSdoc.GSLedType == "change")
                    {
                        //找零
                        com.Write(CmdDic["clearPrefix"], CmdDic["clearPrefix"].Length);
                        com.Write(CmdDic["change"], CmdDic["change"].Length);
                        com.Write(CmdDic["after"], CmdDic["after"].Length);
                        com.Write(GSdoc.GSMsg);
                        com.Write(CmdDic["end"], CmdDic["end"].Length);
                    }
                    if (GSdoc.GSLedType == "single")
                    {
                        //屏号
                        com.Write(CmdDic["clearPrefix"], CmdDic["clearPrefix"].Length);
                        com.Write(CmdDic["no"], CmdDic["no"].Length);
                        com.Write(CmdDic["after"], CmdDic["after"].Length);
                        com.Write(GSdoc.GSMsg);
                        com.Write(CmdDic["end"], CmdDic["end"].Length);
                    }
                }

                #endregion
                }
                finally
                {
                    // Closing in finally releases the port even when a write throws.
                    com.ClosePort();
                }
            }
            catch (Exception e)
            {
                // Only the inner message text is kept, so callers lose the original exception type
                // and stack trace.
                throw new Exception("客显报错:" + e.Message);
            }

        }
    }
}
