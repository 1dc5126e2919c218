/*
 * Compares doubles with a relative tolerance and with special handling for NaN and infinities, and
 * converts TestStand numeric property values to ulong. CompareNumbers classifies both operands,
 * uses CompareWithPrecision when both are finite and CompareTo otherwise, and then maps the sign
 * of the result onto the requested comparison flags. The ulong conversions throw OverflowException
 * for negative or fractional values and for values above 2^53, instead of truncating them.
 */
using System;

using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSUtils
{
    /// <summary>
    /// Numeric helpers for comparing and converting values.
    /// </summary>
    internal static class MathUtil
    {
        /// <summary>
        /// Precision 14 gives CompareWithPrecision a relative tolerance of 10^(1-14) = 1e-13.
        /// </summary>
        internal const int DefaultTSPrecision = 14;
        internal const string InfiniteFormat = "INF";

        /// <summary>
        /// The values are bit flags: GE is Greater | Equal (1 + 4) and LE is Lesser | Equal (2 +
        /// 4), so a comparison result matches when its own flag is set.
        /// </summary>
        internal enum ComparisonType
        {
            Greater = 1,
            Lesser = 2,
            Equal = 4,
            GE = 5,
            LE = 6,
        }

        internal enum DoubleType
        {
            Normal = 0,
            NAN = 1,
            PlusInfinity = 2,
            MinusInfinity = 4,
        }

        private static DoubleType GetDoubleType(double number)
        {
            if (double.IsNegativeInfinity(number))
                return DoubleType.MinusInfinity;
            if (double.IsPositiveInfinity(number))
                return DoubleType.PlusInfinity;
            if (double.IsNaN(number))
                return DoubleType.NAN;
            return DoubleType.Normal;
        }

        /// <summary>
        /// Compares two numbers with the requested comparison. NaN only equals NaN, infinities compare by sign and
        /// finite numbers are compared with the supplied precision.
        /// </summary>
        internal static bool CompareNumbers(ComparisonType comparisonType, double a, double b, int comparePrecision = DefaultTSPrecision)
        {
            DoubleType typeA = GetDoubleType(a);
            DoubleType typeB = GetDoubleType(b);

            if (typeA == DoubleType.NAN || typeB == DoubleType.NAN)
            {
                // NaN matches only another NaN, and only for Equal, GE or LE; for example, NaN
                // against NaN with GE is true, and NaN against 1.0 is false for every comparison.
                return typeA == typeB && (comparisonType & ComparisonType.Equal) != 0;
            }

            // An infinite operand uses CompareTo, so +inf equals +inf and -inf is less than every
            // finite number.
            int result = (typeA == DoubleType.Normal && typeB == DoubleType.Normal)
                ? CompareWithPrecision(a, b, comparePrecision)
                : a.CompareTo(b);

            if (result == 0)
                return (comparisonType & ComparisonType.Equal) != 0;
            if (result > 0)
                return (comparisonType & ComparisonType.Greater) != 0;
            return (comparisonType & ComparisonType.Lesser) != 0;
        }

        /// <summary>
        /// Compares two numbers, treating them as equal when their relative difference is below the precision.
        /// </summary>
        internal static int CompareWithPrecision(double a, double b, int comparePrecision = DefaultTSPrecision)
        {
            if (a == b)
                return 0;

            // A negative precision or a zero operand skips the tolerance step, so 0.0 and 1e-300
            // compare as different.
            if (comparePrecision >= 0 && a != 0.0 && b != 0.0)
            {
                try
                {
                    double tolerance = Math.Pow(10.0, 1 - comparePrecision);
                    // The difference is divided by the larger magnitude: with precision 14, a =
                    // 1.0 and b = 1.0 + 1e-14 give about 1e-14, which is below 1e-13, so the
                    // values compare equal.
                    double relativeDifference = Math.Abs(a) > Math.Abs(b)
                        ? Math.Abs((a - b) / a)
                        : Math.Abs((b - a) / b);
                    if (relativeDifference < tolerance)
                        return 0;
                }
                catch
                {
                    // Any exception in the tolerance step makes the values compare equal.
                    return 0;
                }
            }

            return a < b ? -1 : 1;
        }

        public static ulong CheckedCoerceToUlong(PropertyObject obj)
        {
            if (obj.Type.ValueType != PropertyValueTypes.PropValType_Number)
            {
                throw new Exception("PropertyObject is not a number.");
            }

            ulong result = 0;
            // Representations other than the three listed leave the result at 0.
            switch (obj.Type.Representation)
            {
                case PropertyRepresentations.PropRep_UnsignedInteger64:
                    result = obj.GetValUnsignedInteger64("", 0);
                    break;
                case PropertyRepresentations.PropRep_SignedInteger64:
                    result = CheckedConvertToUlong(obj.GetValInteger64("", 0));
                    break;
                case PropertyRepresentations.PropRep_Double:
                    result = CheckedConvertToUlong(obj.GetValNumber("", 0));
                    break;
            }
            return result;
        }

        public static ulong CheckedConvertToUlong(double val)
        {
            // The cast happens before the checks. For example, 3.5 casts to 3, and because 3.5 !=
            // 3 the value is rejected; negatives and NaN fail the val >= 0.0 test.
            ulong result = (ulong)val;
            bool isSafe = false;
            if (val >= 0.0)
            {
                // Largest integer a double holds exactly (2^53)
                ulong maxExactInteger = 9007199254740992;
                // 2^53 itself passes, while 9007199254740994.0 is rejected by the bound even
                // though a double holds it exactly.
                isSafe = val == result && val <= maxExactInteger;
            }
            if (!isSafe)
            {
                throw new OverflowException("The double value " + val.ToString() + " cannot be safely represented by an unsigned 64-bit integer.");
            }
            return result;
        }

        public static ulong CheckedConvertToUlong(long val)
        {
            if (val < 0)
            {
                throw new OverflowException("The signed 64-bit integer value " + val.ToString() + " cannot be safely represented by an unsigned 64-bit integer.");
            }
            return (ulong)val;
        }
    }
}
