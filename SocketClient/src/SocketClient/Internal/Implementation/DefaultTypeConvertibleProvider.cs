/*
 * The three converters are tried in the order yielded by DefaultTypeConvertibleService, which
 * keeps the first non-null result. Returning null means a converter declines, and the value passes
 * to the next one. A converter that throws instead ends the whole conversion.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SocketClient.Utilities;

namespace SocketClient.Internal.Implementation
{
    /// <summary>
    /// Converters for command parameters: enums (by name or number), simple values (IConvertible), and
    /// objects from JSON text or JSON objects/arrays.
    /// </summary>
    public class DefaultTypeConvertibleProvider : ITypeConvertibleProvider
    {
        public IEnumerable<TypeConvertDelegate> GetConverters()
        {
            // Enum comes first, so enum targets are parsed by name or number before ChangeType
            // could try them.
            yield return EnumTypeConvert;
            yield return SimpleTypeConvert;
            yield return ComplexTypeConvert;
        }

        private static object EnumTypeConvert(object instance, Type conversionType)
        {
            if (instance == null || !conversionType.IsEnum)
            {
                return null;
            }
            // Enum.Parse takes text such as "Red" or "2"; an unknown name throws rather than
            // declining, so later converters are not tried.
            return Enum.Parse(conversionType, instance.ToString());
        }

        private static object SimpleTypeConvert(object instance, Type conversionType)
        {
            if (instance is IConvertible && UtilityType.ConvertibleType.IsAssignableFrom(conversionType))
            {
                // ChangeType throws when it fails, e.g. "abc" to int, rather than passing the
                // value on.
                return Convert.ChangeType(instance, conversionType);
            }
            return null;
        }

        private static object ComplexTypeConvert(object instance, Type conversionType)
        {
            if (instance is string json)
            {
                // Any string that reaches here is parsed as JSON; text that is not JSON throws.
                return JsonConvert.DeserializeObject(json, conversionType);
            }
            // Compared by exact runtime type, so only those two token types pass and other values
            // decline.
            if (instance != null && (UtilityType.JObjectType == instance.GetType() || UtilityType.JArrayType == instance.GetType()))
            {
                return ((JToken)instance).ToObject(conversionType);
            }
            return null;
        }
    }
}
