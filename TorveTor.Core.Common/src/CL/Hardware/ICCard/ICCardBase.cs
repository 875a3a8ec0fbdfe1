/*
 * Base class for IC card reader drivers. Every operation is a virtual method that here only sets
 * its outputs to -1, 0 or empty and returns false, so a subclass overrides the operations its
 * reader supports. Subclasses fill the static error table, and GetErrorMsg turns native result
 * codes into text through it.
 */
using System.Collections.Generic;

namespace CL.Hardware.ICCard
{
    public class ICCardBase
    {
        /// <summary>
        /// A single static table is shared by every subclass, so the texts seen by all readers come
        /// from whichever subclass static constructor assigned it last.
        /// </summary>
        protected static Dictionary<int, string> dictErrorMsg;
        /// <summary>
        /// Each instance gets its own 12-byte array, and DefaultKey returns that same array, so a
        /// caller who changes its contents changes the key that later loads use.
        /// </summary>
        protected byte[] defaultKey = new byte[] { (byte)'0', (byte)'0', (byte)'0', (byte)'0',
        (byte)'0', (byte)'0', (byte)'0', (byte)'0', (byte)'0', (byte)'0', (byte)'0', (byte)'0' };

        public byte[] DefaultKey => defaultKey;

        public virtual bool Connect(out int icDevice, out string msg)
        {
            icDevice = -1;
            msg = string.Empty;
            return false;
        }

        public virtual void Close(int icDevice)
        {

        }

        public virtual bool Beep(int icDevice, int time = 1)
        {
            return false;
        }

        public virtual bool GetStatus(int icDevice, out string msg)
        {
            msg = string.Empty;
            return false;
        }

        public virtual bool LoadKeyHex(int icDevice, int mode, int section, string key, out string msg)
        {
            msg = string.Empty;
            return false;
        }

        public virtual bool LoadKeyHex(int icDevice, int mode, int section, byte[] key, out string msg)
        {
            msg = string.Empty;
            return false;
        }

        public virtual bool SearchCard(int icDevice, int mode, ref int snCard, out string msg)
        {
            msg = string.Empty;
            return false;
        }

        public virtual bool ReadCard(int icDevice, int section, int block, out string msg)
        {
            msg = string.Empty;
            return false;
        }

        public virtual bool Authentication(int icDevice, int mode, int section, out string msg)
        {
            msg = string.Empty;
            return false;
        }

        public virtual bool ReadCardValue(int icDevice, int section, int block, out uint val, out string msg)
        {
            msg = string.Empty;
            val = 0;
            return false;
        }

        public virtual bool DecrementCardValue(int icDevice, int section, int block, uint val, out string msg)
        {
            msg = string.Empty;
            return false;
        }

        public virtual bool IncrementCardValue(int icDevice, int section, int block, uint val, out string msg)
        {
            msg = string.Empty;
            return false;
        }

        public virtual bool InitCardWithValue(int icDevice, int section, int block, uint val, out string msg)
        {
            msg = string.Empty;
            return false;
        }

        /// <summary>
        /// Returns empty when no table has been set, and returns null (the out default of
        /// TryGetValue) for a code that is not in the table.
        /// </summary>
        protected string GetErrorMsg(int code)
        {
            if (dictErrorMsg == null)
            {
                return string.Empty;
            }
            dictErrorMsg.TryGetValue(code, out string msg);
            return msg;
        }
    }
}
