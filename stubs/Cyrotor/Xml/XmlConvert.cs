// Framework replacement: conversions between values and the text of XML attributes and elements.
namespace Cyrotor.Xml
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Converts values to and from their XML text, in the invariant culture.
    /// </summary>
    internal static class XmlValue
    {
        public static T Parse<T>(string text)
        {
            Type type = typeof(T);
            if (type == typeof(string))
            {
                return (T)(object)text;
            }

            if (type == typeof(StaticString))
            {
                return (T)(object)new StaticString(text);
            }

            if (type.IsEnum)
            {
                return (T)Enum.Parse(type, text);
            }

            return (T)Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        public static string Format<T>(T value)
        {
            IFormattable formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : (value == null ? string.Empty : value.ToString());
        }
    }
}
