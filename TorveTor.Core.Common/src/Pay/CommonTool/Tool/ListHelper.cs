/*
 * Picks evenly spaced samples from a list and merges adjacent entries of a key list whose string
 * forms match, summing parallel number lists in step. CombineSameItem works in place on every list
 * it is given and has one overload per numeric value type, all with the same logic.
 */
using System;
using System.Collections.Generic;
namespace TorveTor.Core.Common.Pay.CommonTool.Tool
{
    public sealed class ListHelper
    {
        /// <summary>
        /// 均分
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="n"></param>
        /// <returns></returns>
        public static List<T> EquallyDivide<T>(List<T> list, int n)
        {
            // Takes the item at index Count*i/n for i from 0 to n-1, then adds the last item when
            // that index was not already taken: 10 items with n = 4 give indices 0, 2, 5, 7 plus
            // 9. With 3 items and n = 5 the indices repeat as 0, 0, 1, 1, 2. n = 0 throws
            // DivideByZeroException at the check below, and an empty list with n above 0 throws on
            // the first index.
            List<T> rtn = new List<T>();

            for (int i = 0; i < n; i++)
            {
                rtn.Add(list[list.Count * i / n]);
            }
            // Count*n/n - 1 is the last index, Count - 1, and it is compared with the last sampled
            // index, Count*(n-1)/n.
            if (list.Count * (n - 1) / n != list.Count * n / n - 1)
            {
                rtn.Add(list[list.Count * n / n - 1]);
            }
            return rtn;
        }

        /// <summary>
        /// Merges runs of equal adjacent keys, compared by ToString, adding each later value into
        /// the earlier slot of every value list: keys [a, a, b, a] with values [1, 2, 3, 4] become
        /// [a, b, a] and [3, 3, 4]. Matching keys that are not adjacent stay apart. If the Count of
        /// any value list differs from keyList's, nothing changes.
        /// </summary>
        public static void CombineSameItem<T>(List<T> keyList, params List<int>[] arrValList)
        {
            if (keyList == null || arrValList == null) { return; }

            foreach (var item in arrValList)
            {
                if (keyList.Count != item.Count) { return; }
            }

            if (keyList.Count == 1) { return; }

            for (var i = 1; i < keyList.Count; i++)
            {
                if (keyList[i].ToString() == keyList[i - 1].ToString())
                {
                    foreach (var item in arrValList)
                    {
                        item[i - 1] += item[i];
                        item.RemoveAt(i);
                    }
                    keyList.RemoveAt(i);
                    // Steps back so the same index is compared again with the item that moved into
                    // it, which collapses runs of three or more.
                    i--;
                }
            }

            return;
        }
        public static void CombineSameItem<T>(List<T> keyList, params List<float>[] arrValList)
        {
            if (keyList == null || arrValList == null) { return; }

            foreach (var item in arrValList)
            {
                if (keyList.Count != item.Count) { return; }
            }

            if (keyList.Count == 1) { return; }

            for (var i = 1; i < keyList.Count; i++)
            {
                if (keyList[i].ToString() == keyList[i - 1].ToString())
                {
                    foreach (var item in arrValList)
                    {
                        item[i - 1] += item[i];
                        item.RemoveAt(i);
                    }
                    keyList.RemoveAt(i);
                    i--;
                }
            }

            return;
        }

        public static void CombineSameItem<T>(List<T> keyList, params List<decimal>[] arrValList)
        {
            if (keyList == null || arrValList == null) { return; }

            foreach (var item in arrValList)
            {
                if (keyList.Count != item.Count) { return; }
            }

            if (keyList.Count == 1) { return; }

            for (var i = 1; i < keyList.Count; i++)
            {
                if (keyList[i].ToString() == keyList[i - 1].ToString())
                {
                    foreach (var item in arrValList)
                    {
                        item[i - 1] += item[i];
                        item.RemoveAt(i);
                    }
                    keyList.RemoveAt(i);
                    i--;
                }
            }

            return;
        }

        public static void CombineSameItem<T>(List<T> keyList, params List<double>[] arrValList)
        {
            if (keyList == null || arrValList == null) { return; }

            foreach (var item in arrValList)
            {
                if (keyList.Count != item.Count) { return; }
            }

            if (keyList.Count == 1) { return; }

            for (var i = 1; i < keyList.Count; i++)
            {
                if (keyList[i].ToString() == keyList[i - 1].ToString())
                {
                    foreach (var item in arrValList)
                    {
                        item[i - 1] += item[i];
                        item.RemoveAt(i);
                    }
                    keyList.RemoveAt(i);
                    i--;
                }
            }

            return;
        }
    }
}
