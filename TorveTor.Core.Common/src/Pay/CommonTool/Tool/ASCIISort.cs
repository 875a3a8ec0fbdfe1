/*
 * Orders two objects by the bytes that Encoding.Default gives for their ToString() text, comparing
 * one unsigned byte at a time; when one byte sequence is a prefix of the other, the shorter one
 * sorts first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections;

namespace TorveTor.Core.Common.Pay.CommonTool.Tool
{
    /// <summary>
    /// ASCII算法,仅用于ACSII码，不能用于区域
    /// </summary>
    public class ASCIISort : IComparer
    {
        #region IComparer 成员

        public int Compare(object x, object y)
        {
            byte[] x1 = Encoding.Default.GetBytes(x.ToString());
            byte[] y1 = Encoding.Default.GetBytes(y.ToString());
            int len1 = x1.Length;
            int len2 = y1.Length;
            // Only the shared prefix is scanned: "ab" against "abc" finds no differing byte in two
            // steps, then the length check returns -1. A null argument fails at ToString().
            int len = Math.Min(len1, len2);
            for (int i = 0; i < len; i++)
            {
                byte a1 = x1[i];
                byte b1 = y1[i];
                if (a1 > b1)
                {
                    return 1;
                }
                else if (a1 < b1)
                {
                    return -1;
                }
            }
            if (len1 == len2)
            {
                return 0;
            }
            else
            {
                if (len1 > len2)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
        }

        #endregion
    }
}
