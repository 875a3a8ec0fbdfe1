using System;
using System.Collections.Generic;

namespace SocketClient.Internal
{
    /// <summary>Converts a value to the type, or returns null when it does not apply.</summary>
    public delegate object TypeConvertDelegate(object instance, Type conversionType);

    public interface ITypeConvertibleProvider
    {
        IEnumerable<TypeConvertDelegate> GetConverters();
    }
}
