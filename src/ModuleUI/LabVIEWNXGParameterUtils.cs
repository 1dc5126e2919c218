using System;
using System.Globalization;
using System.Collections;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
    /// <summary>
    /// Holds various utility methods involving LabVIEW NXG parameters.
    /// Methods here are kept static so they can be called from anywhere
    /// without the need for a service object instance.
    /// </summary>    
    static internal class LabVIEWNXGParameterUtils
    {
        /// <summary>
        /// Abstract away the handling of the use default value column for LabVIEWNXG parameters.
        /// </summary>        
        /// <param name="parameterAccessor">Parameter accessor.</param>             
        public static bool GetUseDefaultValue(NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor parameterAccessor)
        {
            // Abstract away the handling of the use default value column.
            object useDefault = parameterAccessor.UseDefaultValueAccessor.Value;
            // An unset use-default value counts as false, so the parameter is treated as using its
            // argument.
            if (useDefault == null)
            {
                return false;
            }
            return ((bool)useDefault);
        }


        /// <summary>
        /// Checks the parameter category to determine if the parameter is an array.
        /// </summary>
        /// <param name="category">TestStand LabVIEWNXG Parameter Category</param>
        /// <returns>true or false.</returns>
        public static bool IsArray(LabVIEWNXGParameterCategories category)
        {
            // Variant does not count as an array here, so variant parameters do not follow the
            // array-bounds and element-enabling rules.
            return (category == LabVIEWNXGParameterCategories.kCategoryNumericArray1d ||
                     category == LabVIEWNXGParameterCategories.kCategoryNumericArray2d ||
                     category == LabVIEWNXGParameterCategories.kCategoryComplexNumericArray1d ||
                     category == LabVIEWNXGParameterCategories.kCategoryBooleanArray1d ||
                     category == LabVIEWNXGParameterCategories.kCategoryPathArray1d ||
                     category == LabVIEWNXGParameterCategories.kCategoryWaveformArray1d ||
                     category == LabVIEWNXGParameterCategories.kCategoryArray);
        }

        /// <summary>
        /// Gets the total default number of elements over all array dimensions,
        /// or 0 if a dimension has no default size.
        /// </summary>        
        /// <param name="parameterAccessor">Parameter accessor.</param>             
        /// <returns>The default array size.</returns>
        public static int GetDefaultArraySize(LabVIEWNXGParameterAccessor parameterAccessor)
        {
            // Product of all dimension sizes, e.g. default sizes 3 and 4 give 12; any dimension
            // without a default size makes the whole result 0.
            int defaultArraySize = 0;
            int dimensions = (int)parameterAccessor.ArrayDimensionsAccessor.Value;
            for (int i = 0; i < dimensions; i++)
            {
                var arraySize = parameterAccessor.GetDefaultArrayDimensionSizeInvoker.Invoke(i);
                if (arraySize != null)
                {
                    // The first dimension seeds the product; starting from the initial 0 would
                    // keep every product at 0.
                    if (i == 0)
                        defaultArraySize = (int)arraySize;
                    else
                        defaultArraySize *= (int)arraySize;
                }
                else
                {
                    defaultArraySize = 0;
                    break;
                }
            }
            return defaultArraySize;
        }

        /// <summary>
        /// Find out if the array parameter has an argument specified and does not use its default value.
        /// For a complex array, the argument of the real part, or else of the imaginary part, is checked.
        /// </summary>
        /// <param name="parameterAccessor">Parameter accessor.</param>        
        /// <returns>true or false.</returns>
        public static bool ArrayHasArgument(NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor parameterAccessor)
        {
            bool useDefaultValue = GetUseDefaultValue(parameterAccessor);
            object argumentValue = parameterAccessor.ValueExprAccessor.Value;
            // For a complex array the parameter's own expression is replaced by the real part's,
            // and by the imaginary part's only when the real part is null.
            if ((LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value == LabVIEWNXGParameterCategories.kCategoryComplexNumericArray1d)
            {
                argumentValue = parameterAccessor.ComplexRealPartAccessor.ValueExprAccessor.Value;
                if (argumentValue == null)
                {
                    argumentValue = parameterAccessor.ComplexImaginaryPartAccessor.ValueExprAccessor.Value;
                }
            }
            // A null expression counts as an argument, an empty string does not; either way a
            // parameter that uses its default value never reports one.
            return ((argumentValue == null) || !string.IsNullOrEmpty((string)argumentValue)) && (useDefaultValue == false);
        }

        /// <summary>
        /// Find out if the parent of the indicated cell is an array.
        /// </summary>
        /// <param name="parameterAccessor">Parameter accessor.</param>
        /// <param name="arrayInfo">Array info.</param>        
        /// <returns>true or false.</returns>
        public static bool ParentIsArray(NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor parameterAccessor, out CommonLVParameterArrayInfo arrayInfo)
        {
            bool isArray = false;
            NationalInstruments.TestStand.SeqEdit.Support.LabVIEWNXGParameterAccessor parent = parameterAccessor.ParentParameter;

            arrayInfo = new CommonLVParameterArrayInfo();

            if (parent != null)
            {
                isArray = IsArray((LabVIEWNXGParameterCategories)parent.CategoryAccessor.Value);
                if (isArray)
                {
                    arrayInfo.Dimensions = (int)parent.ArrayDimensionsAccessor.Value;
                    arrayInfo.DefaultArraySize = GetDefaultArraySize(parent);
                }

                // Set for any parent, array or not, from whether the parent has a non-empty value
                // expression.
                arrayInfo.HasArgumentSpecified = !string.IsNullOrEmpty((string)parent.ValueExprAccessor.Value);
            }

            return isArray;
        }


        /// <summary>
        /// Get integer array of LabVIEWNXG array bounds values, ex: 
        /// "[]" returns [-1]
        /// "[0]" returns [0]
        /// "[][9]" returns [-1, 9]
        /// etc.
        /// </summary>
        /// <param name="arrayBoundsString">Array bounds string.</param>        
        /// <returns>The array bounds, or null if the string is not valid.</returns>
        public static int[] GetArrayBounds(string arrayBoundsString)
        {
            System.Collections.ArrayList intList = new System.Collections.ArrayList();
            char[] throwAwayChars1 = { '[', ' ' };
            char[] throwAwayChars2 = { ' ', ']' };
            string lvString = arrayBoundsString.Trim();

            // Strings shorter than two characters cannot hold even one "[]" pair and give null.
            if (lvString.Length < 2) //  There must be at least 2 characters, ex: "[]"
                return null;

            // Each pass consumes one bracket group; text left over that does not start with '['
            // ends the loop and is ignored.
            while (!string.IsNullOrEmpty(lvString) && lvString[0] == '[')
            {
                lvString = lvString.TrimStart(throwAwayChars1);
                if (lvString[0] == ']')
                {
                    intList.Add(-1);
                }
                else
                {
                    // A bound must start with a digit, so negative or named bounds make the whole
                    // string invalid.
                    if (!Char.IsDigit(lvString[0]))
                        return null;

                    var index = lvString.IndexOf(']');
                    // Invariant culture keeps bound parsing the same under every UI language. A
                    // missing ']' makes the substring call throw rather than return null.
                    var integer = Convert.ToInt32(lvString.Substring(0, index), CultureInfo.InvariantCulture);
                    intList.Add(integer);
                    // Removes only the digits; the following trim drops the ']' and any spaces.
                    lvString = lvString.Remove(0, index);
                }

                lvString = lvString.TrimStart(throwAwayChars2);
            }

            return (int[])intList.ToArray(typeof(int));
        }

        /// <summary>
        /// Insert the dimension to the outputting string.
        /// </summary>
        /// <param name="boundsString">Bounds string.</param>
        /// <param name="dimensionSize">Dimension size.</param>
        /// <param name="isArgumentSpecified">argument specified or not.</param>
        /// <param name="translator">Translator.</param>
        /// <param name="useDefaultArraySize">use default array size or not.</param>
        internal static void FormatArrayBoundsDisplayString(ref string boundsString, int dimensionSize, bool isArgumentSpecified, ITranslator translator, bool useDefaultArraySize)
        {
            // An argument that is specified while the default size is not used shows as an unknown
            // index in both branches, since its runtime size is not known here.
            if (dimensionSize < 0)  // dimensionSize == -1 means an empty array is specified ('[]')
            {
                if (isArgumentSpecified && !useDefaultArraySize)
                    boundsString = boundsString.Replace("%3", translator.Translate("UNKNOWN_INDEX", "OBJECT TYPES"));
                else
                    boundsString = boundsString.Replace("%3", translator.Translate("EMPTY_INDEX", "OBJECT TYPES"));
            }
            else
            {
                if (isArgumentSpecified && !useDefaultArraySize)
                    boundsString = boundsString.Replace("%3", translator.Translate("UNKNOWN_INDEX", "OBJECT TYPES"));
                else
                    boundsString = boundsString.Replace("%3", MiscUtil.IntToString(dimensionSize, true));
            }
        }

        /// <summary>
        /// Gets the display string that describes the array bounds of a parameter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <param name="translator">Translator.</param>
        public static string GetArrayBoundsDisplayString(NationalInstruments.TestStand.SeqEdit.Support.BetterLVParameter parameter, ITranslator translator)
        {
            int[] UIBounds = null;

            string boundsString = translator.Translate("BOUNDS_DESCRIPTION", "OBJECT TYPES");

            // Get number of array dimensions up to this point:
            int numberOfDimensions = parameter.ArrayDimensions;

            var useDefault = parameter.UseDefaultValue;
            bool isArgumentSpecified = !string.IsNullOrEmpty(parameter.ValueExpr);

            if (!useDefault)
            {
                // Bounds come from the index string of the last element, which holds the highest
                // index in every dimension; with no elements each dimension is reported as empty
                // ("[]" gives -1).
                int elementsCount = parameter.Elements.Count;
                if (elementsCount > 0)
                {
                    UIBounds = GetArrayBounds(parameter.GetArrayIndexString(elementsCount - 1));
                }
                else
                {
                    string arrayString = "";
                    for (int eachDimension = 0; eachDimension < numberOfDimensions; eachDimension++)
                    {
                        arrayString += "[]";
                    }
                    UIBounds = GetArrayBounds(arrayString);
                }

                // An unparsable index string gives an empty display string rather than a partial
                // one.
                if (UIBounds == null)
                {
                    return string.Empty;
                }
            }

            int currArrayDimension = 0;
            // Every dimension except the last uses the multi-dimension text; the template
            // placeholders %1, %2 and %3 are replaced one dimension at a time.
            for (; currArrayDimension < numberOfDimensions - 1; currArrayDimension++)
            {
                boundsString = boundsString.Replace("%1", translator.Translate("MULTI_DIMENSION_DESCRIPTION", "OBJECT TYPES"));
                boundsString = boundsString.Replace("%2", "0");
                int arraysize;
                if (useDefault)
                {
                    // Default sizes are converted to a highest index, so size 5 shows 4 and size 0
                    // becomes -1 and shows as empty.
                    arraysize = parameter.GetDefaultArrayDimensionSize(currArrayDimension) - 1;
                }
                else
                {
                    // UIBounds must have at least as many entries as the parameter has dimensions,
                    // or this indexing throws.
                    arraysize = UIBounds[currArrayDimension];
                }
                FormatArrayBoundsDisplayString(ref boundsString, arraysize, isArgumentSpecified, translator, useDefault);
            }

            // Use the appropriate "single dimension" text for the last dimension (there will always be at least one, of course).
            boundsString = boundsString.Replace("%1", translator.Translate("SINGLE_DIMENSION_DESCRIPTION", "OBJECT TYPES"));
            boundsString = boundsString.Replace("%2", "0");
            int lastarraysize;
            if (useDefault)
            {
                // After the loop currArrayDimension points at the last dimension, which is index 0
                // for a one-dimensional array.
                lastarraysize = parameter.GetDefaultArrayDimensionSize(currArrayDimension) - 1;
            }
            else
            {
                lastarraysize = UIBounds[currArrayDimension];
            }
            FormatArrayBoundsDisplayString(ref boundsString, lastarraysize, isArgumentSpecified, translator, useDefault);

            return boundsString;
        }
    }

}
