using System.Linq;

namespace TorveTor.Models
{
    public static class LoginHelper
    {
        /// <summary>A new TOut with every property of item that TOut has under the same name and a fitting type.</summary>
        public static TOut CopyItemValue<TIn, TOut>(TIn item) where TOut : new()
        {
            var result = new TOut();
            if (item == null) return result;
            var targets = typeof(TOut).GetProperties().Where(p => p.CanWrite && p.GetIndexParameters().Length == 0)
                .GroupBy(p => p.Name).ToDictionary(g => g.Key, g => g.First());
            foreach (var source in typeof(TIn).GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                if (targets.TryGetValue(source.Name, out var target) && target.PropertyType.IsAssignableFrom(source.PropertyType))
                    target.SetValue(result, source.GetValue(item));
            }
            return result;
        }
    }
}
