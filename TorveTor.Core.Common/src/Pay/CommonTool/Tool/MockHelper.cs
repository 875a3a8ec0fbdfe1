/*
 * Runs a supplied delegate only when IsDebug is true, either assigning its result to a ref
 * variable or just invoking it. The If variants also require the when predicate to return true.
 */
using System;

namespace TorveTor.Core.Common.Pay.CommonTool.Tool
{
    public class MockHelper
    {
        private const string TAG_DEBUG = "DebugHelper >>>>>>>>>>> ";

        public MockHelper()
        { }

        public MockHelper(bool isDebug)
        {
            IsDebug = isDebug;
        }

        public bool IsDebug { get; set; }

        public void SetDebugVal<T>(ref T arg, Func<T> fun, bool printDebugInfo = true, string tag = "")
        {
            if (IsDebug)
            {
                // With IsDebug false, arg keeps its value and fun is never called.
                arg = fun.Invoke();
            }
        }

        public void SetDebugVal<T>(T arg, Action fun, bool printDebugInfo = true, string tag = "")
        {
            if (IsDebug)
            {
                fun.Invoke();
            }
        }

        public void SetDebugValIf<T>(ref T arg, Func<T> fun, Func<bool> when, bool printDebugInfo = true, string tag = "")
        {
            // The && short-circuits, so when is not invoked at all while IsDebug is false.
            if (IsDebug &&
                    when.Invoke()
                )
            {
                arg = fun.Invoke();
            }
        }

        public void SetDebugValIf<T>(T arg, Action fun, Func<bool> when, bool printDebugInfo = true, string tag = "")
        {
            if (IsDebug &&
                when.Invoke()
                )
            {
                fun.Invoke();
            }
        }
    }
}
