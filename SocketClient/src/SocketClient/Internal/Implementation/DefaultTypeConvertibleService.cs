/*
 * Converts command parameter values for ClrServiceEntryFactory.Invoke by asking each converter in
 * turn. Because null means "declined", no converter can give null as a real result.
 */
using System;
using System.Linq;

namespace SocketClient.Internal.Implementation
{
    /// <summary>
    /// Converts with the first converter that gives a value; a value already of the type is kept.
    /// </summary>
    public class DefaultTypeConvertibleService : ITypeConvertibleService
    {
        private readonly TypeConvertDelegate[] _converters;

        public DefaultTypeConvertibleService(ITypeConvertibleProvider provider)
        {
            // The provider's sequence is read once here, which fixes the order for every later
            // call.
            _converters = provider.GetConverters().ToArray();
        }

        public object Convert(object instance, Type conversionType)
        {
            // Checked first so that, e.g., a string for a string parameter is never run through
            // JSON parsing.
            if (instance == null || conversionType.IsInstanceOfType(instance))
            {
                return instance;
            }
            foreach (var converter in _converters)
            {
                var result = converter(instance, conversionType);
                if (result != null)
                {
                    return result;
                }
            }
            // Reached only when every converter returned null.
            throw new InvalidCastException($"无法将 {instance.GetType().FullName} 转换为 {conversionType.FullName}");
        }
    }
}
