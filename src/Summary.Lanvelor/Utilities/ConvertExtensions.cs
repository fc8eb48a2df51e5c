using System;
using System.Globalization;

// ConvertExtensions
namespace OrchardCore.Mvc.Utilities
{
    // ConvertExtensions
    public static class ConvertExtensions
    {
        /// <summary>
        /// The value as T, read in the invariant culture; null when it is absent or does not
        /// convert.
        /// </summary>
        public static T? ConvertTo<T>(this object value) where T : struct
        {
            if (value == null)
            {
                return null;
            }
            if (value is T typed)
            {
                return typed;
            }
            try
            {
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return null;
            }
        }

        /// <summary>
        /// True for "true" in any case and for "بله", the yes that the editors' "خیر" placeholder
        /// asks for; anything else is false.
        /// </summary>
        public static bool ToBoolean(this string value)
        {
            return string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) || value == "بله";
        }
    }
}
