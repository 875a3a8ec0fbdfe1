using System;

namespace SocketClient.Internal
{
    public interface ITypeConvertibleService
    {
        /// <summary>The value as the type; throws when no converter can do it.</summary>
        object Convert(object instance, Type conversionType);
    }
}
