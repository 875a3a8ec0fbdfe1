using System;
using System.IO;
using System.Media;
using System.Windows.Forms;
using CyvaVel.Core.Logger;

namespace TorveTor.WebUI
{
    /// <summary>Program-wide helpers of the till.</summary>
    public static class CommonModule
    {
        /// <summary>
        /// Announces a scan-code payment: payType 1 = WeChat, otherwise Alipay; type 0 = money received, otherwise
        /// refunded. Plays Sound\WxPaySuccess.wav (AliPay..., ...Refund.wav) from the program's folder and waits
        /// for it to end; without the file it only logs.
        /// </summary>
        public static void playSound(int payType, decimal amount, int type)
        {
            var file = Path.Combine(Application.StartupPath, "Sound",
                (payType == 1 ? "WxPay" : "AliPay") + (type == 0 ? "Success" : "Refund") + ".wav");
            Log.Write(string.Format("收款提示音 {0} {1}", Path.GetFileName(file), amount), MessageType.DEBUG);
            if (!File.Exists(file)) return;
            using (var player = new SoundPlayer(file))
            {
                player.PlaySync();
            }
        }
    }
}
