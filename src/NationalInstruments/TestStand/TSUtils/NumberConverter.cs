using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.TSUtils
{
    /// <summary>
    /// Provides methods to convert numbers to formatted strings and vice versa.
    /// </summary>
    public class TestStandNumberConverter
    {
        #region Public Constants

        public const string BinaryFormat = "%#b";
        public const string OctalFormat = "%#o";
        public const string HexadecimalFormat = "%#x";

        public const string IntegerFormat = "%i";
        public const string UnsignedIntegerFormat = "%u";

        public const string RealFormat = "%f";

        #endregion

        #region Private Fields

        /// <summary>
        /// A single shared property object is reused by every conversion, so one instance must not
        /// be used from more than one thread at once.
        /// </summary>
        private PropertyObject mNumberPropertyObject;

        #endregion

        #region Public Constructors

        public TestStandNumberConverter(Engine engine)
        {
            // The representation is changed on every call, so the initial representation does not
            // matter.
            mNumberPropertyObject = engine.NewPropertyObject(PropertyValueTypes.PropValType_Number, false, String.Empty, 0);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Converts a double to a string, using the default numeric format.
        /// </summary>
        /// <param name="number">The number to convert.</param>
        /// <param name="localize">Specify true to use localized strings.</param>
        public string NumberToString(double number, bool localize)
        {
            return NumberToString(number, String.Empty, localize);
        }

        /// <summary>
        /// Converts a double to a string, using the specified numeric format.
        /// </summary>
        /// <param name="number">The number to convert.</param>
        /// <param name="numericFormat">The numeric format to use.</param>
        /// <param name="localize">Specify true to use localized strings.</param>
        public string NumberToString(double number, string numericFormat, bool localize)
        {
            // The representation has to be set before the value so the formatter uses double
            // semantics. The same order is used in every method below.
            mNumberPropertyObject.Type.Representation = PropertyRepresentations.PropRep_Double;
            mNumberPropertyObject.SetValNumber(String.Empty, 0, number);
            int formatOptions = 0;
            if (localize)
                formatOptions |= 4096;
            // An empty numericFormat gives the default format of the property object.
            return mNumberPropertyObject.GetFormattedValue(String.Empty, formatOptions, numericFormat, false, string.Empty);
        }

        /// <summary>
        /// Converts a long to a string, using the default numeric format.
        /// </summary>
        /// <param name="number">The number to convert.</param>
        /// <param name="localize">Specify true to use localized strings.</param>
        public string Int64ToString(long number, bool localize)
        {
            return Int64ToString(number, String.Empty, localize);
        }

        /// <summary>
        /// Converts a long to a string, using the specified numeric format.
        /// </summary>
        /// <param name="number">The number to convert.</param>
        /// <param name="numericFormat">The numeric format to use.</param>
        /// <param name="localize">Specify true to use localized strings.</param>
        public string Int64ToString(long number, string numericFormat, bool localize)
        {
            mNumberPropertyObject.Type.Representation = PropertyRepresentations.PropRep_Int64;
            mNumberPropertyObject.SetValInteger64(String.Empty, 0, number);
            int formatOptions = 0;
            if (localize)
                formatOptions |= 4096;
            return mNumberPropertyObject.GetFormattedValue(String.Empty, formatOptions, numericFormat, false, string.Empty);
        }

        /// <summary>
        /// Converts an unsigned long to a string.
        /// </summary>
        /// <param name="number">The number to convert.</param>
        /// <param name="localize">Specify true to use localized strings.</param>
        public string UInt64ToString(ulong number, bool localize)
        {
            return UInt64ToString(number, String.Empty, localize);
        }

        /// <summary>
        /// Converts an unsigned long to a string, using the specified numeric format.
        /// </summary>
        /// <param name="number">The number to convert.</param>
        /// <param name="numericFormat">The numeric format to use.</param>
        /// <param name="localize">Specify true to use localized strings.</param>
        public string UInt64ToString(ulong number, string numericFormat, bool localize)
        {
            mNumberPropertyObject.Type.Representation = PropertyRepresentations.PropRep_UInt64;
            mNumberPropertyObject.SetValUnsignedInteger64(String.Empty, 0, number);
            int formatOptions = 0;
            if (localize)
                formatOptions |= 4096;
            return mNumberPropertyObject.GetFormattedValue(String.Empty, formatOptions, numericFormat, false, string.Empty);
        }

        /// <summary>
        /// Converts the given string to a double.
        /// </summary>
        /// <param name="text">The string to convert. This should contain a number, for example "3.14159".</param>
        /// <param name="number">When this function returns, contains the converted number. If the function failed
        /// to convert the given string to a number, number will be set to zero.</param>
        /// <param name="delocalize">If true, the number will be interpreted using the current locale. This means that
        /// while the en-us locale uses a decimal point to mark the decimal (for example, "3.14159"), other locales use
        /// a comma (for example, "3,14159").</param>
        public bool StringToNumber(string text, out double number, bool delocalize)
        {
            COMException exception;
            return StringToNumber(text, out number, delocalize, out exception);
        }

        /// <summary>
        /// Converts the given string to a double. If the conversion fails, this method will return
        /// a COMException which can be caught to see pass the error to the end user.
        /// </summary>
        /// <param name="text">The string to convert. This should contain a number, for example "3.14159"</param>
        /// <param name="number">When this function returns, contains the converted number. If the function failed
        /// to convert the given string to a number, number will be set to zero.</param>
        /// <param name="delocalize">If true, the number will be interpreted using the current locale. This means that
        /// while the en-us locale uses a decimal point to mark the decimal (for example, "3.14159"), other locales use
        /// a comma (for example, ","3,14159").</param>
        /// <param name="exception">When this function returns false or null, If the function fails to convert the given
        /// string to a number.</param>
        public bool StringToNumber(string text, out double number, bool delocalize, out COMException exception)
        {
            bool success;
            exception = null;
            try
            {
                int formatOptions = 0;
                if (delocalize)
                    formatOptions |= 4096;
                mNumberPropertyObject.Type.Representation = PropertyRepresentations.PropRep_Double;
                // 64 is always added to the options, whatever the delocalize setting.
                mNumberPropertyObject.SetValString(String.Empty, 64 | formatOptions, text);
                number = mNumberPropertyObject.GetValNumber(String.Empty, 0);
                success = true;
            }
            catch (COMException comEx)
            {
                success = false;
                number = 0;
                // Only COMException is caught; any other exception reaches the caller.
                exception = comEx;
            }
            return success;
        }

        /// <summary>
        /// Converts the given string to a long (Int64).
        /// </summary>
        /// <param name="text">The string to convert. This should contain a number, for example "2591".</param>
        /// <param name="number">When this function returns, contains the converted number. If the function failed
        /// to convert the given string to a number, number will be set to zero.</param>
        /// <param name="delocalize">If true, the number will be interpreted using the current locale. This means that
        /// while the en-us locale uses a decimal point to mark the decimal (for example, "3.14159"), other locales use
        /// a comma (for example, "3,14159").</param>
        public bool StringToInt64(string text, out long number, bool delocalize)
        {
            COMException exception;
            return StringToInt64(text, out number, delocalize, out exception);
        }

        /// <summary>
        /// Converts the given string to a long (Int64).
        /// </summary>
        /// <param name="text">The string to convert. This should contain a number, for example "2591".</param>
        /// <param name="number">When this function returns, contains the converted number. If the function failed
        /// to convert the given string to a number, number will be set to zero.</param>
        /// <param name="delocalize">If true, the number will be interpreted using the current locale. This means that
        /// while the en-us locale uses a decimal point to mark the decimal (for example, "3.14159"), other locales use
        /// a comma (for example, "3,14159").</param>
        /// <param name="exception">When this function returns false or null, If the function fails to convert the given
        /// string to a number.</param>
        public bool StringToInt64(string text, out long number, bool delocalize, out COMException exception)
        {
            bool success;
            exception = null;
            try
            {
                int formatOptions = 0;
                if (delocalize)
                    formatOptions |= 4096;
                mNumberPropertyObject.Type.Representation = PropertyRepresentations.PropRep_Int64;
                // The representation is set to Int64 first, so the string is parsed as a 64-bit
                // integer rather than as a double.
                mNumberPropertyObject.SetValString(String.Empty, 64 | formatOptions, text);
                number = mNumberPropertyObject.GetValInteger64(String.Empty, 0);
                success = true;
            }
            catch (COMException comEx)
            {
                success = false;
                number = 0;
                exception = comEx;
            }
            return success;
        }

        /// <summary>
        /// Converts the given string to an unsigned long (unsigned Int64).
        /// </summary>
        /// <param name="text">The string to convert. This should contain a number, for example "2591".</param>
        /// <param name="number">When this function returns, contains the converted number. If the function failed
        /// to convert the given string to a number, number will be set to zero.</param>
        /// <param name="delocalize">If true, the number will be interpreted using the current locale. This means that
        /// while the en-us locale uses a decimal point to mark the decimal (for example, "3.14159"), other locales use
        /// a comma (for example, "3,14159").</param>
        public bool StringToUInt64(string text, out ulong number, bool delocalize)
        {
            COMException exception;
            return StringToUInt64(text, out number, delocalize, out exception);
        }

        /// <summary>
        /// Converts the given string to an unsigned long (unsigned Int64).
        /// </summary>
        /// <param name="text">The string to convert. This should contain a number, for example "2591".</param>
        /// <param name="number">When this function returns, contains the converted number. If the function failed
        /// to convert the given string to a number, number will be set to zero.</param>
        /// <param name="delocalize">If true, the number will be interpreted using the current locale. This means that
        /// while the en-us locale uses a decimal point to mark the decimal (for example, "3.14159"), other locales use
        /// a comma (for example, "3,14159").</param>
        /// <param name="exception">When this function returns false or null, If the function fails to convert the given
        /// string to a number.</param>
        public bool StringToUInt64(string text, out ulong number, bool delocalize, out COMException exception)
        {
            bool success;
            exception = null;
            try
            {
                int formatOptions = 0;
                if (delocalize)
                    formatOptions |= 4096;
                mNumberPropertyObject.Type.Representation = PropertyRepresentations.PropRep_UInt64;
                mNumberPropertyObject.SetValString(String.Empty, 64 | formatOptions, text);
                number = mNumberPropertyObject.GetValUnsignedInteger64(String.Empty, 0);
                success = true;
            }
            catch (COMException comEx)
            {
                success = false;
                number = 0;
                exception = comEx;
            }
            return success;
        }

        /// <summary>
        /// Returns true or false depending on whether the given string can be parsed as a 32-bit integer.
        /// </summary>
        /// <param name="text">The string to test.</param>
        /// <param name="allowHex">Specify true to accept hexadecimal strings that start with "0x".</param>
        public bool IsValidInt32(string text, bool allowHex)
        {
            // text must not be null; Trim would throw before the try blocks run.
            text = text.Trim();

            if (allowHex && text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    // The prefix is removed because the HexNumber style does not accept "0x".
                    // Values up to 0xFFFFFFFF are accepted, since int.Parse reads hex as a bit
                    // pattern, so "0xFFFFFFFF" becomes -1.
                    int.Parse(text.Remove(0,2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception)
                {
                    // Every exception, including overflow and an empty string after the prefix,
                    // counts as invalid.
                    return false;
                }                
            }
            else
            {
                try
                {
                    int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }                
            }
        }

        /// <summary>
        /// Returns 0 when there is no known prefix. "0c" stands for octal here, not "0o"; the
        /// prefix check ignores case.
        /// </summary>
        private int GetRadixFromPrefix(string numberString)
        {
            int radix = 0;
            // Check for a base
            if (numberString.Length >= 2)
            {
                switch (numberString.Substring(0, 2).ToLowerInvariant())
                {
                    case "0x":
                        radix = 16;
                        break;
                    case "0c":
                        radix = 8;
                        break;
                    case "0b":
                        radix = 2;
                        break;
                }
            }
            return radix;
        }

        /// <summary>
        /// True when the value fits in 32 bits as either a signed or an unsigned number. For
        /// example, "4294967295" and "-1" both fit, while "4294967296" does not.
        /// </summary>
        public bool FitsIn32IntegerBits(string text)
        {
            // Trim spaces
            text = text.Trim();

            bool fits = false;
            int radix = GetRadixFromPrefix(text);

            if (radix == 0)
            {
                UInt32 s;
                // The unsigned range is tried first, and the signed range is used only for
                // negative numbers that the unsigned parse rejects.
                fits = UInt32.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out s);
                if (!fits)
                {
                    // Try to make sure it's a valid integer
                    int s2;
                    fits = Int32.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out s2);
                }
            }
            else
            {
                // Try to convert the hex, octal, or binary string into an unsigned 32-bit integer
                try
                {
                    // An unsigned conversion lets a full 32-bit pattern such as "0xFFFFFFFF" count
                    // as fitting. An empty string after the prefix throws and gives false.
                    Convert.ToUInt32(text.Substring(2), radix); // always use unSigned here.
                    fits = true;
                }
                catch // Something was wrong with the string
                {
                }
            }
            return fits;
        }

        /// <summary>
        /// Returns true or false depending on whether the given number string can be converted to a double.
        /// </summary>
        /// <param name="text">The string to test. This should contain a number, for example "3.14159".</param>
        /// <param name="delocalize">If true, the number will be interpreted using the current locale. This means that
        /// while the en-us locale uses a decimal point to mark the decimal (for example, "3.14159"), other locales use
        /// a comma (for example, "3,14159").</param>
        public bool IsValidNumber(string text, bool delocalize)
        {
            double number;
            return StringToNumber(text, out number, delocalize);
        }

        /// <summary>
        /// Returns true or false depending on whether the given number string can be converted to a long (Int64).
        /// </summary>
        /// <param name="text">The string to test. This should contain a number, for example "2591".</param>
        /// <param name="delocalize">If true, the number will be interpreted using the current locale. This means that
        /// while the en-us locale uses a decimal point to mark the decimal (for example, "3.14159"), other locales use
        /// a comma (for example, "3,14159").</param>
        public bool IsValidInt64(string text, bool delocalize)
        {
            long number;
            return StringToInt64(text, out number, delocalize);
        }

        /// <summary>
        /// Returns true or false depending on whether the given number string can be converted to an unsigned long (unsigned Int64).
        /// </summary>
        /// <param name="text">The string to test. This should contain a number, for example "2591".</param>
        /// <param name="delocalize">If true, the number will be interpreted using the current locale. This means that
        /// while the en-us locale uses a decimal point to mark the decimal (for example, "3.14159"), other locales use
        /// a comma (for example, "3,14159").</param>
        public bool IsValidUInt64(string text, bool delocalize)
        {
            ulong number;
            return StringToUInt64(text, out number, delocalize);
        }
        #endregion
    }

    /// <summary>
    /// Provides path operations.
    /// </summary>
    public static class InternalPath
    {
        /// <summary>
        /// The method checks if the path has an extension. It is similar to the .NET method
        /// HasExtension.
        /// </summary>
        /// <param name="path">The file path to be evaluated.</param>
        /// <returns>Returns true if the filename or result portion of the path contains a dot (.). It returns false if there is no '.' or if
        /// the '.' is the last character of the path.</returns>
        public static Boolean HasExtension(String path)
        {
            if (path != null)
            {
                int loc = path.Length;
                // Scans from the end and stops at the first separator, so a dot in a directory
                // name is ignored. For example, "a.b\\c" has no extension.
                while (--loc >= 0)
                {
                    char ch = path[loc];
                    if (ch == '.')
                        return loc != path.Length - 1;
                    else if (ch == Path.DirectorySeparatorChar || ch == Path.AltDirectorySeparatorChar || ch == Path.VolumeSeparatorChar)
                        break;
                }
            }
            return false;
        }

        /// <summary>
        /// Extracts the entire extension, including the dot, of a file path string. It is similar to
        /// the .NET method GetExtension.
        /// </summary>
        /// <param name="path">The file path to evaluate for an extension.</param>
        /// <returns>Returns the dot (.) and the characters following it.
        /// Returns null if path is null; returns an empty String if path does not have extension
        /// information. </returns>
        public static String GetExtension(String path)
        {
            if (path == null)
                return null;

            int lengthOfPath = path.Length;
            int loc = lengthOfPath;

            while (--loc >= 0)
            {
                char ch = path[loc];
                if (ch == '.')
                {
                    // For "dir\\x.txt" this returns ".txt"; for "x." it returns an empty string.
                    if (loc != lengthOfPath - 1)
                        return path.Substring(loc, lengthOfPath - loc);
                    else
                        return string.Empty;
                }
                else if (ch == Path.DirectorySeparatorChar || ch == Path.AltDirectorySeparatorChar || ch == Path.VolumeSeparatorChar)
                    break;
            }
            return string.Empty;

        }

        /// <summary>
        /// Returns the file name and extension of the specified path string, without its path
        /// information. This is similar to the .NET method GetFileName, except that it does not verify the file name
        /// for invalid characters.
        /// </summary>
        /// <param name="path">The file path to be examined.</param>
        /// <returns>
        /// Returns a String consisting of the characters after the last Path.DirectorySeparatorChar or after the last Path.VolumeSeparatorChar 
        /// in path. Returns path if there are no Path.DirectorySeparatorChar or Path.VolumeSeparatorChar in path.
        /// </returns>
        public static String GetFileName(String path)
        {
            if (path != null)
            {
                int length = path.Length;
                // Scans from the end, so the text after the last directory, alternate or volume
                // separator is returned. For example, "c:\\d\\f.txt" gives "f.txt", and "c:f"
                // gives "f".
                for (int loc = length; --loc >= 0;)
                {
                    char ch = path[loc];
                    if (ch == Path.DirectorySeparatorChar || ch == Path.AltDirectorySeparatorChar || ch == Path.VolumeSeparatorChar)
                        return path.Substring(loc + 1, length - loc - 1);
                }
            }
            return path;
        }

        /// <summary>
        /// Returns a value indicating whether a file path string contains an absolute or relative path. 
        /// It is similar to the .NET method IsPathRooted.
        /// </summary>
        /// <param name="path">The path to be examined.</param>
        /// <returns>True if the path contains an absolute path; otherwise, false.</returns>
        public static Boolean IsPathRooted(String path)
        {
            if (path != null)
            {
                int length = path.Length;
                // Checks only the first two characters: a leading separator, or a volume separator
                // at index 1 such as "c:". So "c:rel" also counts as rooted.
                if ((length >= 1 && (path[0] == Path.DirectorySeparatorChar || path[0] == Path.AltDirectorySeparatorChar)) ||
                    (length >= 2 && path[1] == Path.VolumeSeparatorChar)) // This allows a dual path '\' at 0 or a 'c:' type path at 1
                    return true;
            }
            return false;
        }
    }
}
