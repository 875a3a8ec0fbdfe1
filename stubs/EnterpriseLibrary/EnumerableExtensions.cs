// Stand-in for Microsoft Enterprise Library's Microsoft.Practices.EnterpriseLibrary.Common.Utility
// enumerable extension ForEach, which is not served as a package.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Utility
{
    public static class EnumerableExtensions
    {
        /// <summary>Runs the action on each item of the sequence, in order.</summary>
        public static void ForEach<T>(this IEnumerable<T> sequence, Action<T> action)
        {
            if (sequence == null) throw new ArgumentNullException(nameof(sequence));
            if (action == null) throw new ArgumentNullException(nameof(action));
            foreach (var item in sequence)
                action(item);
        }
    }
}
