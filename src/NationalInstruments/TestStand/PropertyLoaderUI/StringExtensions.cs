using System;

    
namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// To add extension methods to .Net class. Used for string class
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Extension method to add new overide of Contains method having StringComparison along with other two Contains methods 
        /// </summary>
        public static Boolean Contains(this string source, string value, StringComparison compareMode)
        {
            // Null or empty input on either side returns false, unlike string.Contains, which is
            // true for an empty value.
            if(string.IsNullOrEmpty(source) || string.IsNullOrEmpty(value))
                return false;
            return source.IndexOf(value, compareMode) >= 0;
        }

        public static bool StringEqualsIgnoreCase(this string source, string value)
        {
            return string.Equals(source, value, StringComparison.OrdinalIgnoreCase);
        }
    }
}
