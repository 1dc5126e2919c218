/*
 * Formats values as text by acting as both format provider and custom formatter. GetFormat returns
 * this instance only when asked for ICustomFormatter, so string.Format and similar calls send each
 * item to Format. Format returns strings unchanged and converts numbers through a TestStand number
 * converter, picked by the data type string fixed at construction.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class ParametricSweepParameterNumericFormatProvider : IFormatProvider, ICustomFormatter
    {
        private TestStandNumberConverter mNumberConverter;

        public ParametricSweepParameterNumericFormatProvider(string datatype)
        {
            DataType = datatype;

            // Each instance creates its own engine to back the number converter.
            Engine engine = new EngineClass();
            mNumberConverter = new TestStandNumberConverter(engine);
        }

        public string DataType { get; }

        public object GetFormat(Type formatType)
        {
            if (formatType == typeof(ICustomFormatter))
            {
                return this;
            }

            return null;
        }

        public string Format(string format, object number, IFormatProvider formatProvider)
        {
            string returnedString = string.Empty;
            string numberAsString = number as string;

            if (numberAsString != null)
            {
                return numberAsString;
            }
            else
            {
                // The unboxing cast must match DataType exactly, so a boxed int under the signed
                // case throws; any other DataType yields an empty string.
                switch (DataType)
                {
                    case "64-bit floating point":
                        returnedString = mNumberConverter.NumberToString((double)number, format, true);
                        break;
                    case "64-bit signed integer":
                        returnedString = mNumberConverter.Int64ToString((long)number, format, true);
                        break;
                    case "64-bit unsigned integer":
                        returnedString = mNumberConverter.UInt64ToString((ulong)number, format, true);
                        break;
                }
            }

            return returnedString;
        }
    }
}
