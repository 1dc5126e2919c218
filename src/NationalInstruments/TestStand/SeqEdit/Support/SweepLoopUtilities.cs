/*
 * Supports the sweep loop step editor by evaluating each parameter's stored expressions in a
 * sequence context and turning the results into sweep strategies, preview value lists, loop counts
 * and localized error text. Expression work goes through EvaluateExpressionProperty, which
 * prefixes any failure with a localized name for the expression's location; the typed wrappers and
 * GetSweepParameterStrategy build on it, and GetStrategyValues and SetStepOrCountValue build on
 * the strategy it returns. Specification strings, with enum types marked by an " (Enumeration)"
 * suffix, are mapped to value types, representations and type names. Those mappings drive
 * expression type checks and the rewriting of constant expressions when a parameter's data type
 * changes. One shared number converter does all numeric parsing, formatting and comparison.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.IOConfigurationFramework;
using NationalInstruments.TestStand.IOConfigurationPlugin;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// All members are static, so state shared between calls is limited to the static fields: the
    /// preview value cap and the shared number converter.
    /// </summary>
    public static class SweepLoopUtilities
    {
        private static PropertyValueTypes[] sAllowedSweepLoopStepValueTypes;
        private static PropertyValueTypes[] sAllowedSessionAttributeValueTypes;
        private static PropertyRepresentations[] sAllowedSessionAttributeRepresentations; 
        private static PropertyRepresentations[] sAllowedSweepRepresentations;
        /// <summary>
        /// Starting value for MaximumNumberOfParameterValuesToGenerate.
        /// </summary>
        private const ulong DEFAULT_MAXIMUM_NUMBER_OF_VALUES_TO_GENERATE = 300000;

        /// <summary>
        /// Not readonly, so other code in the assembly can change the cap. The private
        /// GetStrategyValues stops adding preview values once its list reaches this size. With the
        /// default, a sweep of 1,000,000 points previews only its first 300,000 values.
        /// </summary>
        internal static ulong MaximumNumberOfParameterValuesToGenerate = DEFAULT_MAXIMUM_NUMBER_OF_VALUES_TO_GENERATE;

        // The engine is one per process; its number formats are the ones the parameter values use.
        private static TestStandNumberConverter sNumberConverter = new TestStandNumberConverter(new Engine());

        /// <summary>
        /// Describes one sweep error or warning tied to a parameter. The public GetStrategyValues
        /// finds an entry by comparing ParameterIndex with GetParameterIndex, then reports
        /// FullErrorMessage and treats Type == Warning as a warning rather than an error.
        /// </summary>
        internal class SweepErrorInfo
        {
            internal string ErrorSummary { get; set; }
            internal string Location { get; set; }
            internal SweepErrorType Type { get; set; }
            /// <summary>
            /// Must use the same numbering as the bracketed index in the parameter's location,
            /// because GetParameterIndex is what it is matched against.
            /// </summary>
            internal int ParameterIndex { get; set; }
            internal string FullErrorMessage { get; set; }

            /// <summary>
            /// The constructor's argument order (summary, full message, location, index, type)
            /// differs from the property order, so callers must pass arguments in the constructor's
            /// order.
            /// </summary>
            internal SweepErrorInfo(string summaryMessage, string fullErrorMessage, string location, int parameterIndex, SweepErrorType type)
            {
                this.ErrorSummary = summaryMessage;
                this.Location = location;
                this.ParameterIndex = parameterIndex; 
                this.Type = type;
                this.FullErrorMessage = fullErrorMessage;
            }
        }

        /// <summary>
        /// Reads the expression text stored at location in the parameter, evaluates it against the
        /// sequence context and returns the resulting property object. When expectedTypes is given,
        /// the result is also checked against it. On failure the method either returns null
        /// (ignoreEvalErrors) or throws a new Exception whose message starts with the location's
        /// localized name. The typed wrappers, GetSweepParameterStrategy and GetStrategyValues all
        /// rely on this single path.
        /// </summary>
        internal static PropertyObject EvaluateExpressionProperty(
            PropertyObject parameter,
            SequenceContext sequenceContext,
            string location,
            EvaluationTypes expectedTypes = null,
            int evalOptions = 0,
            bool ignoreEvalErrors = false)
        {
            // Evaluate the expression stored at the given location of the parameter
            ExpressionWrapper expressionWrapper = new ExpressionWrapper(sequenceContext.Engine, 0);
            // This read happens before the try block. A missing or null expression property
            // therefore throws its own exception, without the location prefix, even when
            // ignoreEvalErrors is true.
            expressionWrapper.Text = parameter.GetValString(location, (int)PropertyObjectOptions.ThrowOnErrorOrNull);

            // The context's PropertyObject view is both the evaluation scope and the scope used by
            // ValidateEvaluationType below.
            PropertyObject contextPropertyObject = sequenceContext as PropertyObject;
            PropertyObject propertyObject = null;
            try
            {
                propertyObject = expressionWrapper.Expression.Evaluate(contextPropertyObject, evalOptions);
                // Verify that the property object matches the expected types
                if (expectedTypes != null)
                {
                    // A brace-literal array whose expected element type is one named non-path type
                    // skips the type validation. Instead, its element prototype is set to that
                    // named type. For example, text "{a, b}" expected as an array of one named
                    // type gets element prototype of that type rather than being rejected.
                    if (IsArrayOfEnums(propertyObject, expressionWrapper.Text, expectedTypes))
                    { 
                        SetArrayLiteralElementPrototype(propertyObject, expectedTypes.ArrayOfNamedTypes[0], sequenceContext.Engine);
                    }
                    else
                    {
                        string errMessage;
                        int typeMismatchIndex;
                        int errorLocation;
                        // Only the error code and message are used. The mismatch index and error
                        // location outputs are ignored.
                        TSError errorCode = expressionWrapper.Expression.ValidateEvaluationType(expectedTypes, null, contextPropertyObject, evalOptions, out errMessage, out typeMismatchIndex, out errorLocation);

                        if (errorCode != TSError.TS_Success)
                        {
                            // Raised inside the try so that the catch below adds the location
                            // prefix, exactly as it does for evaluation errors.
                            throw new Exception(errMessage);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // With ignoreEvalErrors, both an evaluation failure and a type mismatch give a
                // null return, and callers must test for null.
                if (ignoreEvalErrors)
                {
                    propertyObject =  null;
                }
                else
                {
                    // ThrowUpdatedException always throws. The return below is therefore reached
                    // only after success or an ignored error.
                    ThrowUpdatedException(e, sequenceContext, location);
                }
            }
            return propertyObject;
        }

        private static void ThrowUpdatedException(Exception e, SequenceContext sequenceContext, string location)
        {
            // Only the message of the caught exception is carried into the new one. Its type,
            // inner exception and stack are not kept.
            throw new Exception(GetErrorWithLocation(sequenceContext, location, e.Message));
        }

        /// <summary>
        /// Maps expression lookup strings to resource keys for the location prefix. Any lookup not
        /// listed yields an empty key.
        /// </summary>
        private static string GetNameForLocation(string location)
        {
            switch (location)
            {
                case "ExpressionSettings.ValueExpr":
                    return "PARAMETER_VALUE";
                case "ArrayExpr":
                    return "ARRAY";
                case "ConstantExpr":
                    return "CONSTANT";
                case "InputFieldExpr":
                    return "FIELD_ID";
                case "StartExpr":
                    return "START";
                case "StopExpr":
                    return "STOP";
                case "StepExpr":
                    return "STEP";
                case "SweepPointsExpr":
                    return "COUNT";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Builds "&lt;localized location name&gt;: &lt;message&gt;". For example, location
        /// "StopExpr" with message "bad value" gives the resource text for key STOP, then ": bad
        /// value".
        /// </summary>
        private static string GetErrorWithLocation(SequenceContext sequenceContext, string location, string errorMessage)
        {
            object found;
            return sequenceContext.Engine.GetResourceString(ResourceDlls.SweepLoopStepTypeID, GetNameForLocation(location), string.Empty, out found) + ": " + errorMessage;
        }
        /// <summary>
        /// All four conditions must hold: the value is an array, the text is a brace literal,
        /// exactly one named element type is expected, and that type is not the path type.
        /// </summary>
        private static bool IsArrayOfEnums(PropertyObject property, string literalExpression, EvaluationTypes expectedTypes)
        {
            return (property.Type.ValueType == PropertyValueTypes.PropValType_Array
                && IsArrayLiteralExpression(literalExpression)
                && expectedTypes.ArrayOfNamedTypes.Length == 1
                && (expectedTypes.ArrayOfNamedTypes[0] != Constants.PathType));
        }

        /// <summary>
        /// Null or empty text gives false. Otherwise the text is trimmed, and it must be at least
        /// two characters long, starting with '{' and ending with '}'. For example, "  {1,2} "
        /// gives true, "{}" gives true, and "{" alone gives false.
        /// </summary>
        private static bool IsArrayLiteralExpression(string expressionText)
        {
            if (string.IsNullOrEmpty(expressionText))
            {
                return false;
            }
            else
            {
                string trimmedExpression = expressionText.Trim();
                return (trimmedExpression.Length > 1)
                            && (trimmedExpression[0] == '{')
                            && (trimmedExpression[trimmedExpression.Length - 1] == '}');
            }
        }

        /// <summary>
        /// Replaces the array's element prototype with a new reference-typed object of the named
        /// type. ThrowOnError makes an unknown type name throw here.
        /// </summary>
        private static void SetArrayLiteralElementPrototype(PropertyObject array, string typeName, Engine engine)
        {
            array.ArrayElementPrototype = engine.NewPropertyObject(PropertyValueTypes.PropValType_Reference,
                 false, typeName, (int)PropertyObjectOptions.ThrowOnError);
        }

        /// <summary>
        /// Evaluates without type checks or ignoring errors, so evaluation failures already throw
        /// with the location prefix. defaultValue is returned only if evaluation yields null. If
        /// the value cannot be read as a number, the read error is rethrown with the same prefix.
        /// </summary>
        internal static double EvaluateExpressionProperty_Number(PropertyObject parameter, SequenceContext sequenceContext,
            string location, int evalOptions = 0, int propOptions = (int)PropertyObjectOptions.ThrowOnError, double defaultValue = double.NaN)
        {
            PropertyObject propertyObject = EvaluateExpressionProperty(parameter, sequenceContext, location, evalOptions: evalOptions);

            try
            {
                // An empty lookup name reads the evaluated object itself.
                return propertyObject != null ? propertyObject.GetValNumber("", propOptions) : defaultValue; // Name ignored since item is a leaf
            }
            catch (Exception e)
            {
                ThrowUpdatedException(e, sequenceContext, location);
            }
            return defaultValue;
        }

        /// <summary>
        /// Same pattern as the numeric wrapper but reads a signed 64-bit value. The default is
        /// long.MinValue, returned only when evaluation yields null.
        /// </summary>
        internal static long EvaluateExpressionProperty_Int64(PropertyObject paramObj, SequenceContext sequenceContext, string location,
            int evalOptions = 0, int propOptions = (int)PropertyObjectOptions.ThrowOnError, long defaultValue = long.MinValue)
        {
            PropertyObject propertyObject = EvaluateExpressionProperty(paramObj, sequenceContext, location, evalOptions: evalOptions);
            try
            {
                return propertyObject != null ? propertyObject.GetValInteger64("", propOptions) : defaultValue; // Name ignored since item is a leaf
            }
            catch (Exception e)
            {
                ThrowUpdatedException(e, sequenceContext, location);
            }
            return defaultValue;
        }
        /// <summary>
        /// Same pattern again for unsigned 64-bit values. The default is ulong.MaxValue, returned
        /// only when evaluation yields null.
        /// </summary>
        internal static ulong EvaluateExpressionProperty_UInt64(PropertyObject paramObj, SequenceContext sequenceContext, string location, 
            int evalOptions = 0, int propOptions = (int)PropertyObjectOptions.ThrowOnError, ulong defaultValue = ulong.MaxValue)
        {
            PropertyObject propertyObject = EvaluateExpressionProperty(paramObj, sequenceContext, location, evalOptions: evalOptions);
            try
            {
                return propertyObject != null ? propertyObject.GetValUnsignedInteger64("", propOptions) : defaultValue; // Name ignored since item is a leaf
            }
            catch (Exception e)
            {
                ThrowUpdatedException(e, sequenceContext, location);
            }
            return defaultValue;
        }

        /// <summary>
        /// Builds evaluation types from the parameter control's supported type flags and
        /// representations. These are not specific to any one parameter.
        /// </summary>
        internal static EvaluationTypes GetSupportedParameterTypes(Engine engine)
        {
            EvaluationTypes retVal = engine.NewEvaluationTypes(SweepParametersControl.SupportedParamterTypeFlags);
            retVal.AllowedRepresentations = SweepParametersControl.SupportedParameterRepresentations;
            return retVal;
        }

        /// <summary>
        /// Derives the evaluation types a parameter's expression must satisfy from its
        /// specification data type. The base type becomes a scalar or array flag depending on
        /// valueIsArray. A named type restricts enum, path or session values, and path additionally
        /// accepts strings. An I/O session with attribute processing gets its types entirely from
        /// the chosen session attribute. Otherwise a single allowed representation matching the
        /// specification is set.
        /// </summary>
        internal static EvaluationTypes GetValidEvaluationTypesForParameter(
            PropertyObject parameter, SequenceContext sequenceContext, 
            bool valueIsArray, string propertyToMimic, bool processAttributesForIOSessionParameters)
        {
            bool allowedTypeIsIndicatedInSequenceFile = false;
            // Specify the base types and representation for the expression based on the displayed data type
            PropertyValueTypes baseType;
            PropertyRepresentations allowedRepresentation;
            string specificationTypeName;
            string[] enumValues;

            // Returns the base type, representation and named type for the parameter's stored
            // specification data type. Enum values are also produced here but are not used by this
            // method.
            GetSpecificationDataTypeValue(parameter, sequenceContext.Engine, out baseType, out allowedRepresentation, out specificationTypeName, out enumValues);

            EvaluationTypes evalTypes = sequenceContext.Engine.NewEvaluationTypes((int)EvaluationType.Any);

            // The array form of the flag is used when valueIsArray is set, so the expected value
            // is an array of the base type.
            evalTypes.PropertyValueTypeFlags = MiscUtil.PropValTypeToPropValTypeFlagsEx(baseType, valueIsArray);

            if (!string.IsNullOrEmpty(specificationTypeName))
            {
                if (valueIsArray)
                {
                    evalTypes.ArrayOfNamedTypes = new string[] { specificationTypeName };
                }
                else
                {
                    evalTypes.NamedTypes = new string[] { specificationTypeName };
                }

                if (specificationTypeName.Equals(Constants.PathType))
                {
                    // Path parameters also accept plain string values, in the same scalar or array
                    // form.
                    evalTypes.PropertyValueTypeFlags |= MiscUtil.PropValTypeToPropValTypeFlagsEx(PropertyValueTypes.PropValType_String, valueIsArray);
                }

                if (specificationTypeName.Equals(Constants.IOSessionType) 
                    & processAttributesForIOSessionParameters)
                {
                    // Replaces everything built so far with types taken from the selected session
                    // attribute. The flag set next stops the representation override below from
                    // narrowing them again.
                    evalTypes = GetAllowedTypeForIOSessionParameter(parameter, valueIsArray, sequenceContext);
                    allowedTypeIsIndicatedInSequenceFile = true;
                }
            }

            if (!allowedTypeIsIndicatedInSequenceFile)
            {
                if (valueIsArray)
                {
                    // For example, a signed integer specification yields the Int64 representation,
                    // so only 64-bit signed integer values (or arrays of them) pass validation.
                    evalTypes.AllowedArrayRepresentations = new PropertyRepresentations[] { allowedRepresentation };
                }
                else
                {
                    evalTypes.AllowedRepresentations = new PropertyRepresentations[] { allowedRepresentation };
                }
            }

            return evalTypes;
        }

        /// <summary>
        /// Returns a value-type flag mask that GetEvaluationTypeFromProperty intersects with an
        /// expression's type.
        /// </summary>
        internal static int GetSupportedPropertyValueTypesForParameter(PropertyObject parameter)
        {
            // Only support data types that are number, string, or boolean.
            int retVal = 2;
            string strategy = parameter.GetValString(ParameterProperties.ParameterStrategy, (int)PropertyObjectOptions.ThrowOnError);

            // The two start/stop strategies keep the base mask. Every other strategy ORs extra
            // flags into it.
            if (strategy != Constants.ParameterSweepStrategy.StartStopNumPoints && strategy != Constants.ParameterSweepStrategy.StartStopStep)
            {
                retVal |= 131077;
            }

            return retVal;
        }

        /// <summary>
        /// This function evaluates the expression of the parameter at the given property and returns the evaluation types
        /// needed in order to support the value of that expression.
        /// </summary>
        /// <param name="paramObj">The sweep loop step parameter.</param>
        /// <param name="context">The sequence context used for the evaluation.</param>
        /// <param name="propertyToMimic">The lookup string of the expression to evaluate.</param>
        /// <returns>The evaluation types of the expression value or null if the expression does not evaluate or
        /// its type is not supported by the parameter.
        /// </returns>
        internal static EvaluationTypes GetEvaluationTypeFromProperty(PropertyObject paramObj, SequenceContext context, string propertyToMimic)
        {
            // Stays null when the expression cannot be evaluated, which leads to a null result.
            PropertyObjectType retEvalType = null;
            EvaluationTypes evalTypes = context.Engine.NewEvaluationTypes((int)EvaluationType.Any);

            string strategy = paramObj.GetValString(ParameterProperties.ParameterStrategy, (int)PropertyObjectOptions.ThrowOnError);
            int supportedPropertyValueTypes = GetSupportedPropertyValueTypesForParameter(paramObj);

            // Errors are ignored here, so an unevaluable expression gives null, not an exception.
            // A missing expression property still throws.
            PropertyObject propObj = EvaluateExpressionProperty(paramObj, context, propertyToMimic, ignoreEvalErrors: true);
            if (propObj != null)
            {
                retEvalType = propObj.Type;
            }

            if (retEvalType != null)
            {
                // An array value is accepted only for the Array strategy. Its flags come from the
                // element type, the array representation is the element's, and scalar
                // representations are cleared. Any other strategy rejects an array by returning
                // null.
                if (retEvalType.ValueType == PropertyValueTypes.PropValType_Array)
                {
                    if (strategy == Constants.ParameterSweepStrategy.Array)
                    {
                        evalTypes.PropertyValueTypeFlags = MiscUtil.PropValTypeToPropValTypeFlags(retEvalType.ElementType.ValueType, false);
                        evalTypes.AllowedRepresentations = null;
                        evalTypes.AllowedArrayRepresentations = new PropertyRepresentations[]
                        {
                            retEvalType.ElementType.Representation
                        };
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    // A scalar value allows only its own representation, and array representations
                    // are cleared.
                    evalTypes.PropertyValueTypeFlags = MiscUtil.PropValTypeToPropValTypeFlags(retEvalType.ValueType, false);
                    evalTypes.AllowedRepresentations = new PropertyRepresentations[]
                        {
                            retEvalType.Representation
                        };
                    evalTypes.AllowedArrayRepresentations = null;
                }

                // If the parameter eval types defined by the user do not match the supported types then return null
                if ((supportedPropertyValueTypes & evalTypes.PropertyValueTypeFlags) == 0)
                {
                    return null;
                }

                return evalTypes;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the control's total-iterations text. Any text that is not a plain unsigned
        /// integer, such as an error message or "INF", gives 0 with noData set to true.
        /// </summary>
        internal static ulong GetTotalNumberOfLoops(SweepParametersControl control, out bool noData)
        {
            noData = false;
            ulong count;
            string totalIterations = control.GetTotalIterationsText();

            if (ulong.TryParse(totalIterations, out count))
            {
                return count;
            }
            noData = true;
            return 0; // There is an error, so just return '0'
        }

        // Evaluate parameters in a particular order ending up with getting the record count.  It is possible that the
        // parameters will not evaluate.  In this failure case, a message indicating this will be used.
        internal static string GetTotalLoopCount(PropertyObject step, SequenceContext context, ITranslator translator)
        {
            // This translated text stays the result whenever the record stream cannot be built.
            string totalLoopCount = translator.Translate("CANNOT_EVALUATE");

            PropertyObject parametersProp = step.GetPropertyObject(SweepLoopStepProperties.ParametersLookupString);

            try
            {
                // Builds the record stream from all the step's parameters together, so the count
                // reflects their combination. An infinite stream is shown as the translated
                // UNBOUNDED text instead of a number.
                ParameterizedInputRecordStream rs = context.Engine.Utility.CreateParameterizedInputRecordStreamFromParameters(context, parametersProp);
                totalLoopCount = rs.IsInfinite ? translator.Translate("UNBOUNDED") : rs.Count.ToString();

            }
            catch (System.Exception)
            {
                // Only do the best effort and that means display cannot evaluate
            }

            return totalLoopCount;
        }



        /// <summary>
        /// Reads the step's enabled test vectors as bytes. The value is first read as a string, and
        /// an empty string gives an empty array without a binary read. Both reads pass
        /// ClearModified.
        /// </summary>
        internal static byte[] GetEnabledTestVectorsByteArray(Step step)
        {
            PropertyObject stepPropObj = step.AsPropertyObject();
            if (!string.IsNullOrEmpty(stepPropObj.GetValString(SweepLoopStepProperties.EnabledTestVectorsLookupString,
                unchecked((int)(PropertyObjectOptions.ClearModified | PropertyObjectOptions.ThrowOnErrorOrNull)))))
            {
                return stepPropObj.GetValBinary(SweepLoopStepProperties.EnabledTestVectorsLookupString,
                    unchecked((int)(PropertyObjectOptions.ClearModified | PropertyObjectOptions.ThrowOnErrorOrNull)));
            }
            return new byte[0];
        }

        // Single-valued strategies count as one value; otherwise get the SweepParameterStrategy count.
        internal static ulong GetSweepParameterStrategyEditTimeValuesCount(PropertyObject parameter, SequenceContext context)
        {
            ulong count = 0;
            // Use-existing, constant and stream strategies skip strategy creation entirely.
            string strategy = parameter.GetValString(ParameterProperties.ParameterStrategy, (int)PropertyObjectOptions.ThrowOnError);
            if (strategy == Constants.ParameterSweepStrategy.UseExistingValue ||
                strategy == Constants.ParameterSweepStrategy.Constant ||
                strategy == Constants.ParameterSweepStrategy.Stream)
            {
                count = 1;
            }
            else
            {
                try
                {
                    // Any exception, a null strategy or an infinite strategy leaves the count at
                    // 0. This is an edit-time estimate only, so errors are not reported.
                    SweepParameterStrategy strategyObj = GetSweepParameterStrategy(parameter, context);
                    if (strategyObj != null && !strategyObj.IsInfinite)
                    {
                        count = strategyObj.Count;
                    }
                }
                catch (System.Exception) { } // just using count as edit time only
            }
            return count;
        }

        /// <summary>
        /// Builds the sweep strategy for Array, StartStopStep and StartStopNumPoints parameters and
        /// returns null for any other strategy. Start is evaluated first, against the
        /// specification's types. Start's representation then selects which typed wrapper evaluates
        /// stop and step, so those two are read in the same representation as start. A start
        /// representation other than Number64, Int64 or UInt64 also yields null. Evaluation errors
        /// are not caught here.
        /// </summary>
        internal static SweepParameterStrategy GetSweepParameterStrategy(PropertyObject parameter, SequenceContext context)
        {
            SweepParameterStrategy strategy = null;
            Engine engine = context.Engine;
            string specification = parameter.GetValString(ParameterProperties.Specification, (int)PropertyObjectOptions.ThrowOnError);
            string parameterStrategy = parameter.GetValString(ParameterProperties.ParameterStrategy, (int)PropertyObjectOptions.ThrowOnError);
            switch (parameterStrategy)
            {
                case Constants.ParameterSweepStrategy.Array:
                    // Errors are not ignored, so a bad array expression throws with the array
                    // location prefix, or with the empty-static-array message.
                    PropertyObject valuePlist = EvaluateParameterArrayExpression(parameter, context, false);
                    if (valuePlist != null)
                    {
                        strategy = engine.Utility.NewArraySweepParameterStrategy(valuePlist, specification);
                    }
                    break;
                case Constants.ParameterSweepStrategy.StartStopStep:
                    // Converts the stored step-operation text to the scale type passed to every
                    // strategy constructor below.
                    ParametricSweepParameterStepOperationCellBinder.ScaleType scaleType =
                        ParametricSweepParameterStepOperationCellBinder.ConvertOpStringToScaleType(
                            parameter.GetValString(ParameterProperties.ParameterStepOperation, (int)PropertyObjectOptions.ThrowOnError));
                    // Start is validated as a scalar of the specification's type. Its
                    // representation therefore follows the parameter's declared data type, not the
                    // literal's written form.
                    EvaluationTypes startEvalTypes = GetValidEvaluationTypesForParameter(parameter, context, false, SweepLoopStepProperties.StartLookupString, true);
                    PropertyObject startProp = EvaluateExpressionProperty(parameter, context, SweepLoopStepProperties.StartLookupString, startEvalTypes);
                    // Only three representations are handled. Any other leaves strategy null and
                    // falls through to the outer break.
                    switch (startProp.Type.Representation)
                    {
                        case PropertyRepresentations.PropType_Number64:
                            double startDouble = startProp.GetValNumber("", (int)PropertyObjectOptions.ThrowOnError);
                            double stopDouble = EvaluateExpressionProperty_Number(parameter, context, SweepLoopStepProperties.StopLookupString);
                            double stepDouble = EvaluateExpressionProperty_Number(parameter, context, SweepLoopStepProperties.StepLookupString);
                            strategy = engine.Utility.NewStartStopStepSweepParameterStrategy(
                                startDouble, stopDouble, stepDouble, (int)scaleType);
                            break;
                        case PropertyRepresentations.PropType_Int64:
                            long startSigned64 = startProp.GetValInteger64("", (int)PropertyObjectOptions.ThrowOnError);
                            long stopSigned64 = EvaluateExpressionProperty_Int64(parameter, context, SweepLoopStepProperties.StopLookupString);
                            long stepSigned64 = EvaluateExpressionProperty_Int64(parameter, context, SweepLoopStepProperties.StepLookupString);
                            strategy = engine.Utility.NewStartStopStepSweepParameterStrategyInt64(
                                startSigned64, stopSigned64, stepSigned64, (int)scaleType);
                            break;
                        case PropertyRepresentations.PropType_UInt64:
                            ulong startUnsigned64 = startProp.GetValUnsignedInteger64("", (int)PropertyObjectOptions.ThrowOnError);
                            ulong stopUnsigned64 = EvaluateExpressionProperty_UInt64(parameter, context, SweepLoopStepProperties.StopLookupString);
                            ulong stepUnsigned64 = EvaluateExpressionProperty_UInt64(parameter, context, SweepLoopStepProperties.StepLookupString);
                            strategy = engine.Utility.NewStartStopStepSweepParameterStrategyUInt64(
                                startUnsigned64, stopUnsigned64, stepUnsigned64, (int)scaleType);
                            break;
                    }
                    break;
                case Constants.ParameterSweepStrategy.StartStopNumPoints:
                    scaleType = ParametricSweepParameterStepOperationCellBinder.ConvertOpStringToScaleType(
                        parameter.GetValString(ParameterProperties.ParameterStepOperation, (int)PropertyObjectOptions.ThrowOnError));
                    ulong numPoints;
                    try
                    {
                        // The count expression is evaluated without type checks, then coerced to
                        // ulong. Any failure here, including evaluation, conversion or coercion,
                        // is rethrown with the localized count-error text followed by the original
                        // message. Count is evaluated before start, so a bad count is reported
                        // first.
                        numPoints = MathUtil.CheckedCoerceToUlong(
                            EvaluateExpressionProperty(parameter, context, SweepLoopStepProperties.SweepPointsLookupString));
                    }
                    catch (Exception e)
                    {
                        object resourceID;
                        throw new Exception(engine.GetResourceString(ResourceDlls.SweepLoopStepTypeID, "ERROR_EVALUATING_COUNT",
                            string.Empty, out resourceID) + " " + e.Message);
                    }
                    // Reuses the variables declared in the StartStopStep case, since switch
                    // sections share one scope.
                    startEvalTypes = GetValidEvaluationTypesForParameter(parameter, context, false, SweepLoopStepProperties.StartLookupString, true);
                    startProp = EvaluateExpressionProperty(parameter, context, SweepLoopStepProperties.StartLookupString, startEvalTypes);
                    switch (startProp.Type.Representation)
                    {
                        case PropertyRepresentations.PropType_Number64:
                            double startDouble = startProp.GetValNumber("", (int)PropertyObjectOptions.ThrowOnError);
                            double stopDouble = EvaluateExpressionProperty_Number(parameter, context, SweepLoopStepProperties.StopLookupString);
                            strategy = engine.Utility.NewStartStopNumPointsSweepParameterStrategy(
                                startDouble, stopDouble, numPoints, (int)scaleType);
                            break;
                        case PropertyRepresentations.PropType_Int64:
                            long startSigned64 = startProp.GetValInteger64("", (int)PropertyObjectOptions.ThrowOnError);
                            long stopSigned64 = EvaluateExpressionProperty_Int64(parameter, context, SweepLoopStepProperties.StopLookupString);
                            strategy = engine.Utility.NewStartStopNumPointsSweepParameterStrategyInt64(
                               startSigned64, stopSigned64, numPoints, (int)scaleType);
                            break;
                        case PropertyRepresentations.PropType_UInt64:
                            ulong startUnsigned64 = startProp.GetValUnsignedInteger64("", (int)PropertyObjectOptions.ThrowOnError);
                            ulong stopUnsigned64 = EvaluateExpressionProperty_UInt64(parameter, context, SweepLoopStepProperties.StopLookupString);
                            strategy = engine.Utility.NewStartStopNumPointsSweepParameterStrategyUInt64(
                                startUnsigned64, stopUnsigned64, numPoints, (int)scaleType);
                            break;
                    }
                    break;
            }
            return strategy;
        }

        /// <summary>
        /// Produces preview strings for one parameter, plus its count, infinity flag and error
        /// text. Use-existing and constant strategies give one evaluated value. Stream gives a
        /// placeholder string. Sweep strategies give their generated values, or "INF" when
        /// infinite. A known cardinality error for the parameter's index overrides success. Session
        /// parameters are then checked for a selected and configured session, which can clear the
        /// values and replace the error. strategyError is empty only when no error remains.
        /// </summary>
        internal static List<string> GetStrategyValues(PropertyObject parameter, SequenceContext context,
            Func<SessionManager> GetSessionManagerFunction, List<SweepErrorInfo> cardinalityErrorsAndWarnings,
            bool getRangeOnly, bool quoteStrings, out bool isInfinite, out bool errorIsCardinalityError, out bool isWarning, out ulong count, out string strategyError)
        {
            List<string> retVal = new List<string>();
            SweepParameterStrategy strategy = null;
            bool generateErrorMessage = true;
            count = 0;
            isInfinite = false;
            errorIsCardinalityError = false;
            isWarning = false;
            Engine engine = context.Engine;
            string errorMessage;
            // Default error text, used when nothing succeeds and no exception supplies more
            // detail.
            errorMessage = engine.GetResourceString(ResourceDlls.SweepLoopStepTypeID, "CANNOT_EVALUATE", string.Empty, out object _);
            string strategyType = parameter.GetValString(ParameterProperties.ParameterStrategy, (int)PropertyObjectOptions.ThrowOnError);
            // Scalar types, used for the use-existing and constant expressions.
            EvaluationTypes expectedTypes = GetValidEvaluationTypesForParameter(parameter, context, false, string.Empty, true);
            string specification = parameter.GetValString(ParameterProperties.Specification, (int)PropertyObjectOptions.ThrowOnError);
            bool isStringType = (specification == Constants.StringType);

            // Quotes are added only when the caller asks for them and the parameter's
            // specification is the string type.
            quoteStrings &= isStringType;

            try
            {
                switch (strategyType)
                {
                    case Constants.ParameterSweepStrategy.UseExistingValue:
                        // With expectedTypes set, a type mismatch throws into the catch below. A
                        // null result leaves generateErrorMessage true.
                        PropertyObject expressionValue = EvaluateExpressionProperty(parameter, context, ParameterProperties.ExpressionValueLookupString, expectedTypes);
                        if (expressionValue != null)
                        {
                            generateErrorMessage = false;
                            string value = (expressionValue.GetValString(string.Empty, (int)PropertyObjectOptions.ThrowOnErrorOrNull | (int)PropertyObjectOptions.ClearModified));
                            retVal.Add(quoteStrings ? ("\"" + value + "\"") : value);
                        }
                        break;
                    case Constants.ParameterSweepStrategy.Constant:
                        PropertyObject staticValue = EvaluateExpressionProperty(parameter, context, ParameterProperties.ConstantLookupString, expectedTypes);
                        if (staticValue != null)
                        {
                            generateErrorMessage = false;
                            string value = staticValue.GetValString(string.Empty, (int)PropertyObjectOptions.ThrowOnErrorOrNull | (int)PropertyObjectOptions.ClearModified);
                            retVal.Add(quoteStrings ? ("\"" + value + "\"") : value);
                        }
                        break;
                    case Constants.ParameterSweepStrategy.Array:
                    case Constants.ParameterSweepStrategy.StartStopStep:
                    case Constants.ParameterSweepStrategy.StartStopNumPoints:
                        // A null strategy (for example an unsupported start representation) leaves
                        // generateErrorMessage true, so the default error text is reported.
                        strategy = GetSweepParameterStrategy(parameter, context);
                        break;
                    case Constants.ParameterSweepStrategy.Stream:
                        EvaluationTypes parameterEvalTypes = engine.NewEvaluationTypes((int)EvaluationType.String);
                        // Stream only checks that the input field expression evaluates to a
                        // string. The value itself is discarded, and the preview shows a fixed
                        // placeholder.
                        EvaluateExpressionProperty(parameter, context, ParameterProperties.InputFieldLookupString, parameterEvalTypes);
                        generateErrorMessage = false;
                        retVal.Add(engine.GetResourceString(ResourceDlls.SweepLoopStepTypeID, "STREAM_PREVIEW_STRING", string.Empty, out _));
                        break;
                }

                if (strategy != null)
                {
                    // Values are generated before Count and IsInfinite are read.
                    retVal.AddRange(GetStrategyValues(strategy, getRangeOnly, quoteStrings));
                    generateErrorMessage = false;
                    count = strategy.Count;
                    isInfinite = strategy.IsInfinite;
                    // An infinite strategy is previewed as the single text "INF".
                    if (isInfinite)
                    {
                        retVal.Clear();
                        retVal.Add("INF");
                    }

                    // A null error list gives -1. Otherwise the first entry whose ParameterIndex
                    // equals this parameter's index is used.
                    int foundIndex = cardinalityErrorsAndWarnings?.FindIndex(error => (error.ParameterIndex == GetParameterIndex(parameter))) ?? -1;

                    // There is an error, let's see if a cardinality error is known
                    if (foundIndex >= 0)
                    {
                        // Values stay in the list, but the cardinality message is reported as the
                        // error, with isWarning taken from the entry's type.
                        generateErrorMessage = true;
                        errorIsCardinalityError = true;
                        SweepErrorInfo err = cardinalityErrorsAndWarnings[foundIndex];
                        errorMessage = err.FullErrorMessage;
                        isWarning = (err.Type == SweepErrorType.Warning);
                    }
                }
            }
            catch (Exception e)
            {
                // Generate an error from the strategy because there isn't a cardinality error already generated.
                generateErrorMessage = true;
                // The exception text is appended to the current message. Values added before the
                // failure stay in the list.
                errorMessage += " " + e.Message;
            }

            // These session checks run even after earlier errors, and each failing check replaces
            // the error text.
            if (specification == Constants.SessionType)
            {
                string sessionVariableExpression = parameter.GetValString(ParameterProperties.SessionVariableLookupString, (int)PropertyObjectOptions.ThrowOnError);
                if (string.IsNullOrEmpty(sessionVariableExpression))
                {
                    retVal.Clear();
                    generateErrorMessage = true;
                    errorMessage = engine.GetResourceString(ResourceDlls.SweepLoopStepTypeID, "SELECT_SESSION_ERROR", string.Empty, out object found);
                }

                // The session manager delegate must be non-null for session parameters. Sessions
                // are looked up by ID, so the empty-selection case above also reaches this lookup
                // with an empty ID.
                List<SessionData> sessions = GetSessionManagerFunction().GetSessions(context.Sequence);
                SessionData session = sessions.Find(item => item.ID == sessionVariableExpression);
                if (session != null)
                {
                    string instrumentType = session.InstrumentType;
                    string modelName = session.ModelName;
                    int attributesCount = session.SweepableAttributes.Count;

                    // The session counts as not configured based on auto-creation, attribute
                    // count, model and instrument type. If so, the values are cleared and a
                    // configuration error is reported.
                    bool hasInvalidData = IOConfigFrameworkUtil.IsIOSessionVarNotConfigured(session.IsAutoCreated, attributesCount, modelName, instrumentType);
                    if (hasInvalidData)
                    {
                        retVal.Clear();
                        generateErrorMessage = true;
                        errorMessage = engine.GetResourceString(ResourceDlls.SweepLoopStepTypeID, "SELECT_SESSION_NOT_CONFIGURED_ERROR", string.Empty, out object found);
                    }
                }
            }

            strategyError = generateErrorMessage ? errorMessage : string.Empty;

            return retVal;
        }

        /// <summary>
        /// Parses the number between the first '[' and the first ']' of the parameter's location
        /// relative to its parent. For example, "[3]" gives 3. A location without brackets makes
        /// Substring or int.Parse throw.
        /// </summary>
        internal static int GetParameterIndex(PropertyObject parameter)
        {
            // Parameter index is indicated within the brackets of the string representing the location of the parameter.
            string location = parameter.GetLocation(parameter.Parent);
            int startIndex = location.IndexOf('[');
            return int.Parse(location.Substring(startIndex + 1, location.IndexOf(']') - startIndex - 1));
        }

        /// <summary>
        /// Formats the property's current text with the old and the new numeric format, and returns
        /// both strings. The result is true when the two strings parse back to the same number. If
        /// a new format shows fewer digits, so that a value rounds differently, the parsed numbers
        /// differ and the result is false.
        /// </summary>
        internal static bool ValidateNumericFormat(PropertyObject prop, string specificationType, string oldNumFormat,
            string numFormat, out string oldValue, out string newValue)
        {
            string propValue = prop.GetValString(string.Empty, (int)PropertyObjectOptions.ThrowOnError);
            oldValue = GetFormattedValue(propValue, specificationType, oldNumFormat);
            newValue = GetFormattedValue(propValue, specificationType, numFormat);

            return CompareNumbers(oldValue, newValue, specificationType);
        }

        /// <summary>
        /// Only the double, signed and unsigned integer specifications are compared. Any other
        /// specification returns false. The parse success flags are ignored.
        /// </summary>
        internal static bool CompareNumbers(string oldValue, string newValue, string specificationType)
        {
            bool sameNumber = false;

            if (specificationType == Constants.DoubleType)
            {
                double num1, num2;
                sNumberConverter.StringToNumber(oldValue, out num1, true);
                sNumberConverter.StringToNumber(newValue, out num2, true);
                sameNumber = (num1 == num2);
            }
            else if (specificationType == Constants.SignedIntegerType)
            {
                long num1, num2;
                sNumberConverter.StringToInt64(oldValue, out num1, true);
                sNumberConverter.StringToInt64(newValue, out num2, true);
                sameNumber = (num1 == num2);
            }
            else if (specificationType == Constants.UnsignedIntegerType)
            {
                ulong num1, num2;
                sNumberConverter.StringToUInt64(oldValue, out num1, true);
                sNumberConverter.StringToUInt64(newValue, out num2, true);
                sameNumber = (num1 == num2);
            }

            return sameNumber;
        }

        /// <summary>
        /// True only for start, stop and step expressions. The count expression does not count as
        /// needing coercion.
        /// </summary>
        internal static bool IsCoerceNeeded(string lookup)
        {
            if (lookup == SweepLoopStepProperties.StartLookupString ||
                lookup == SweepLoopStepProperties.StopLookupString ||
                lookup == SweepLoopStepProperties.StepLookupString)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Keeps the derived field of a start/stop parameter in step with the others. For
        /// StartStopStep it writes the resulting count ("INF" when infinite, empty on any failure)
        /// into the count expression. For StartStopNumPoints it derives a step from the generated
        /// values and writes it back as a typed literal. Other strategies are left unchanged.
        /// </summary>
        internal static void SetStepOrCountValue(PropertyObject parameter, SequenceContext context)
        {
            string parameterStrategy = parameter.GetValString(ParameterProperties.ParameterStrategy,
                (int)PropertyObjectOptions.ThrowOnError);

            if (MiscUtil.StringEqualsIgnoreCase(parameterStrategy, Constants.ParameterSweepStrategy.StartStopStep))
            {
                string textValue = string.Empty;
                try
                {
                    SweepParameterStrategy sps = GetSweepParameterStrategy(parameter, context);
                    // Any failure, including a null strategy, is swallowed and writes an empty
                    // count.
                    textValue = sps.IsInfinite ? "INF" : sps.Count.ToString();
                }
                catch { }
                parameter.SetValString(SweepLoopStepProperties.SweepPointsLookupString, (int)PropertyObjectOptions.ThrowOnError, textValue);
            }
            else if (MiscUtil.StringEqualsIgnoreCase(parameterStrategy, Constants.ParameterSweepStrategy.StartStopNumPoints))
            {
                string expressionResult = string.Empty;

                // The returned specification data type string is later used to choose the literal
                // form in GetParsedValueOrDefault.
                string stepValue = GetSpecificationDataTypeValue(parameter, context.Engine, out PropertyValueTypes baseType,
                    out PropertyRepresentations allowedRepresentation, out string typeName, out string[] _);

                try
                {
                    SweepParameterStrategy strategy = GetSweepParameterStrategy(parameter, context);
                    ulong count = strategy.Count;
                    // With a count of 0 or 1 no step can be derived, so an empty step is written.
                    if (count > 1)
                    {
                        PropertyObject currentValue = null;
                        // GetCurrentValue reads the value at the current position without
                        // advancing.
                        strategy.GetCurrentValue(ref currentValue);
                        double firstValue = currentValue.GetValNumber("", (int)(PropertyObjectOptions.ThrowOnError | PropertyObjectOptions.ClearModified));
                        strategy.Increment();
                        strategy.GetCurrentValue(ref currentValue);
                        double secondValue = currentValue.GetValNumber("", (int)(PropertyObjectOptions.ThrowOnError | PropertyObjectOptions.ClearModified));

                        // Last value is count-2 because if we don't include that then an exception would be thrown.  Using 
                        // fewer values reduces logic regarding this because we already needed the first two values.

                        strategy.Skip(count - 2);
                        strategy.GetCurrentValue(ref currentValue);

                        // After Increment the position is 1. Skip(count - 2) then moves to
                        // position count - 1, which is the final value. For example, with count 5
                        // the positions read are 0, 1 and 4.
                        double secondToLastValue = currentValue.GetValNumber("", (int)(PropertyObjectOptions.ThrowOnError | PropertyObjectOptions.ClearModified));

                        string stepOperation = parameter.GetValString(ParameterProperties.ParameterStepOperation, (int)PropertyObjectOptions.ThrowOnError);

                        if (MiscUtil.StringCompareIgnoreCase(stepOperation, "Linear") == 0)
                        {
                            // The difference is rounded to 14 decimals, and it is accepted only if
                            // it predicts the final value. For example, with first 0, second 2.5,
                            // count 5 and final 10: 0 + 2.5 * 4 = 10 matches, so "2.5" is written.
                            double diff = Math.Round(secondValue - firstValue, 14);
                            // Given the diff, do the first + diff*(count-1) and the last value is equal the diff is right
                            if (MathUtil.CompareNumbers(MathUtil.ComparisonType.Equal, firstValue + (diff * (count - 1)), secondToLastValue, 14))
                            {
                                expressionResult = diff.ToString(); // ok
                            }
                            else
                            {
                                expressionResult = string.Empty; // not ok
                            }
                        }
                        else if (MiscUtil.StringCompareIgnoreCase(stepOperation, "Logarithmic") == 0)
                        {
                            // For example, with first 1, second 10, count 4 and final 1000: 1 *
                            // 10^3 = 1000 matches, so "10" is written. For integer representations
                            // a fractional factor such as 2.5 is rejected even if it matches.
                            double factor = Math.Round(secondValue / firstValue, 14);
                            // With a factor x you should have x^(counter-1) times the first value and that should equal the last value
                            if (MathUtil.CompareNumbers(MathUtil.ComparisonType.Equal, firstValue * Math.Pow(factor, count - 1), secondToLastValue, 14)
                                && (allowedRepresentation == PropertyRepresentations.PropType_Number64 || Math.Truncate(factor) == factor)) //Check whether the output value is an integer. 
                            {
                                expressionResult = factor.ToString();
                            }
                            else
                            {
                                expressionResult = string.Empty;
                            }
                        }
                        else if (MiscUtil.StringCompareIgnoreCase(stepOperation, "PointsPerDecade") == 0
                            || MiscUtil.StringCompareIgnoreCase(stepOperation, "PointsPerOctave") == 0)
                        {
                            // It is points per decade or per octave so the count value determines the step value (assuming it was done right)
                            expressionResult = count.ToString();
                        }
                    }
                }
                catch { }
                    // If the string is empty then it should set the step done right which results in a constant whose value
                    // is the count (this is not the result that the parameter is looking for).
                if (!string.IsNullOrEmpty(expressionResult))
                {
                    // Turns the derived text into a typed literal. For example, "2.5" stays "2.5"
                    // for a double specification, and "10" becomes "10i64" for a signed integer
                    // specification.
                    expressionResult = GetParsedValueOrDefault(context.Engine, expressionResult, stepValue, typeName);
                }
                // An empty result is written as an empty step expression.
                parameter.SetValString(SweepLoopStepProperties.StepLookupString, (int)PropertyObjectOptions.ThrowOnError, expressionResult);
            }
        }

        /// <summary>
        /// Evaluates the parameter's array expression as an array of its specification's type. With
        /// ignoreErrors, evaluation and type failures give null. Other failures are rethrown. For a
        /// static parameter with empty array text, the message is replaced by a localized
        /// "initialize the array" message, prefixed with the array location name.
        /// </summary>
        internal static PropertyObject EvaluateParameterArrayExpression(PropertyObject parameter, SequenceContext context, bool ignoreErrors)
        {
            PropertyObject propObj = null;
            EvaluationTypes expectedTypes = GetValidEvaluationTypesForParameter(parameter, context, true, string.Empty, true);
            
            try
            {
                propObj = EvaluateExpressionProperty(parameter, context, SweepLoopStepProperties.ArrayLookupString, expectedTypes, ignoreEvalErrors: ignoreErrors);
            }
            catch (Exception e)
            { 
                string strStrategyType = parameter.GetValString(ParameterProperties.StrategyType, (int)PropertyObjectOptions.ThrowOnError);
                string arrayValue = parameter.GetValString(SweepLoopStepProperties.ArrayLookupString, (int)PropertyObjectOptions.ThrowOnErrorOrNull);
                string err = e.Message;

                // Replace the error message when a static array expression is empty
                if (string.Equals(strStrategyType, Constants.ParameterTypes.Static) && string.IsNullOrEmpty(arrayValue))
                {
                    string strErr = context.Engine.GetResourceString(ResourceDlls.SweepLoopStepTypeID, "INITIALIZE_ARRAY_IN_VALUE_TABLE", string.Empty, out object _);
                    err = GetErrorWithLocation(context, SweepLoopStepProperties.ArrayLookupString, strErr);
                }

                throw new Exception(err);
            }

            return propObj;
        }

         /// <summary>
         /// Turns a strategy into value strings and advances it as it goes, so the strategy is used
         /// up afterwards. An infinite strategy gives an empty list. In range mode, only the first
         /// and last values are returned. Otherwise values are read until the strategy is done or
         /// the cap is reached.
         /// </summary>
         private static IList<string> GetStrategyValues(SweepParameterStrategy strategy, bool getRangeOnly, bool quoteStrings)
        {
            List<string> retVal = new List<string>();
            if (!strategy.IsInfinite)
            {
                if (getRangeOnly)
                {
                    retVal.Add(GetValue(strategy, quoteStrings));
                    // For example, with count 4 the first value is read at position 0, and Skip(3)
                    // moves to position 3, the last. With count 1, Skip(0) stays in place, so the
                    // same value is added twice.
                    strategy.Skip(strategy.Count - 1);
                    retVal.Add(GetValue(strategy, quoteStrings));
                }
                else
                {
                    while (!strategy.IsDone && (ulong)retVal.Count < MaximumNumberOfParameterValuesToGenerate)
                    {
                        retVal.Add(GetValue(strategy, quoteStrings));
                        strategy.Increment();
                    }
                }
            }
            return retVal;
        }

        private static string GetValue(SweepParameterStrategy strategy, bool quoteStrings)
        {
            PropertyObject value = null;
            strategy.GetCurrentValue(ref value);
            // ClearModified is passed so the read does not leave the value marked as modified.
            string strVal = value.GetValString(string.Empty, (int)PropertyObjectOptions.ClearModified | (int)PropertyObjectOptions.ThrowOnErrorOrNull);
            return quoteStrings ? ("\"" + strVal + "\"") : strVal;
        }

        /// <summary>
        /// This function returns whether or not the step has enabled stream strategies. This is because vectors cannot
        /// use this strategy. If these strategies exist, the function will return true and the errorMessage variable
        /// will contain the error message string.
        /// </summary>
        /// <param name="sweepLoopStep">The chosen sweep loop step.</param>
        /// <param name="translator">The translator for resource strings to be translated.</param>
        /// <param name="errorMessage">The error message, if one exists.</param>
        /// <returns>True if an enabled parameter uses a stream strategy, otherwise false.</returns>
        internal static bool HasStreamParameters(Step sweepLoopStep, ITranslator translator, out string errorMessage)
        {
            // Checks the step's whole parameter list. A null translator is passed through, in
            // which case no message is set.
            return StreamStrategySpecified(sweepLoopStep.AsPropertyObject().
                GetPropertyObject(SweepLoopStepProperties.ParametersLookupString), translator, out errorMessage);
        }

        /// <summary>
        /// Evaluates the expression at lookupString with evaluation option 2 and no type check, and
        /// returns its string form. A null result gives an empty string, while evaluation errors
        /// still throw with the location prefix.
        /// </summary>
        internal static string GetEvaluateExpressionValue(PropertyObject parameter, SequenceContext context, string lookupString)
        {
            PropertyObject valuePropObject = EvaluateExpressionProperty(parameter, context, lookupString, evalOptions: 2);
            if (valuePropObject is null)
            {
                return string.Empty;
            }
            return valuePropObject.GetValString(string.Empty, (int)PropertyObjectOptions.ClearModified | (int)(PropertyObjectOptions.ThrowOnErrorOrNull));
        }

        /// <summary>
        /// Reads the parameter's data type and numeric format and reformats the value. Empty or
        /// null values come back unchanged, without reading either property.
        /// </summary>
        internal static string GetFormattedValue(PropertyObject parameter, string value)
        {
            // If the value is an empty string then it should just be returned
            if (!string.IsNullOrEmpty(value))
            {
                string dataType = parameter.GetValString(ParameterProperties.SpecificationDataType, (int)PropertyObjectOptions.ThrowOnError);
                string format = parameter.GetValString(ParameterProperties.NumericFormat, (int)PropertyObjectOptions.ThrowOnError);
                return GetFormattedValue(value, dataType, format);
            }
            return value;
        }

        /// <summary>
        /// Parses the text with the shared converter for the numeric data types, then writes it
        /// back using format. Any other data type, such as string or boolean, returns the text
        /// unchanged.
        /// </summary>
        internal static string GetFormattedValue(string value, string dataType, string format)
        {
            string result = value;

            switch (dataType)
            {
                case Constants.DoubleType:
                    double tempNum;
                    sNumberConverter.StringToNumber(result, out tempNum, true);
                    result = sNumberConverter.NumberToString(tempNum, format, true);
                    break;
                case Constants.SignedIntegerType:
                    long tempInt;
                    sNumberConverter.StringToInt64(result, out tempInt, true);
                    result = sNumberConverter.Int64ToString(tempInt, format, true);
                    break;
                case Constants.UnsignedIntegerType:
                    ulong tempUInt;
                    sNumberConverter.StringToUInt64(result, out tempUInt, true);
                    result = sNumberConverter.UInt64ToString(tempUInt, format, true);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Reformats with an empty format string. Non-numeric data types come back unchanged.
        /// </summary>
        internal static string GetUnformattedValue(string value, string dataType)
        {
            return GetFormattedValue(value, dataType, string.Empty);
        }

        /// <summary>
        /// Turns user text into an expression literal for the given specification, falling back to
        /// a default when the text does not parse. Empty or whitespace text gives an empty result.
        /// A failed numeric parse becomes "0". Signed and unsigned integers get "i64" and "ui64"
        /// suffixes. Strings are escaped and quoted. Booleans that fail to parse become "False".
        /// Enums not in the value list become the first listed value. Any other specification gives
        /// an empty result.
        /// </summary>
        internal static string GetParsedValueOrDefault(Engine engine, string value, string specificationValue, 
            string typeName, List<string> enumValues = null)
        {
            string retVal = string.Empty;

            if (string.IsNullOrWhiteSpace(value))
            {
                return retVal;
            }

            switch (specificationValue)
            {
                case Constants.DoubleType:
                    {
                        double userVal;
                        // Only the success flag is used. The literal keeps the original text, not
                        // the parsed number.
                        bool parsedSuccess = sNumberConverter.StringToNumber(value, out userVal, true);
                        if (!parsedSuccess)
                        {
                            value = "0";
                        }

                        // Invariant interpolation of a string argument, so the result is the text
                        // unchanged. For example, "abc" becomes "0" and "1.5" stays "1.5".
                        retVal = FormattableString.Invariant($"{ value}");     // no suffix required for doubles
                        break;
                    }
                case Constants.SignedIntegerType:
                    {
                        long userVal;
                        bool parsedSuccess = sNumberConverter.StringToInt64(value, out userVal, true);
                        if (!parsedSuccess)
                        {
                            value = "0";
                        }
                        // For example, "42" becomes "42i64", and "x" becomes "0i64".
                        retVal = FormattableString.Invariant($"{value}{"i64"}");
                        break;
                    }
                case Constants.UnsignedIntegerType:
                    {
                        ulong userVal;
                        bool parsedSuccess = sNumberConverter.StringToUInt64(value, out userVal, true);
                        if (!parsedSuccess)
                        {
                            value = "0";
                        }
                        // For example, "7" becomes "7ui64".
                        retVal = FormattableString.Invariant($"{value}{"ui64"}");
                        break;
                    }
                case Constants.StringType:
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            // Special characters are escaped before the quotes are added, so an
                            // embedded quote does not end the literal early.
                            retVal = FormattableString.Invariant($"\"{MiscUtil.EscapeSpecialChars(value, false)}\"");
                        }
                        break;
                    }
                
                case Constants.BooleanType:
                    {
                        // bool.TryParse ignores case and surrounding white space, and the original
                        // text is kept. For example, "true" stays "true" and "yes" becomes
                        // "False".
                        bool success = bool.TryParse(value, out bool boolVal);
                        if (!success)
                        {
                            value = "False";
                        }
                        retVal = value;
                        break;
                    }
                default:
                    {
                        if (IsEnumSpecification(specificationValue))
                        {
                            if (enumValues == null)
                            {
                                // When the caller passes no list, the values are loaded by type
                                // name. An empty list makes First() throw if the value is not
                                // found.
                                enumValues = MiscUtil.GetEnumValues(typeName, engine).ToList();
                            }

                            if (!enumValues.Contains(value))
                            {
                                value = enumValues.First();
                            }

                            // Values that are valid identifiers use the "Enums.<type>.<value>"
                            // form. Any other value uses the Enum(...) call form with both names
                            // converted to string expressions.
                            if (MiscUtil.IsValidIdentifier(value))
                            {
                                retVal = FormattableString.Invariant($"Enums.{typeName}.{value}"); 
                            }
                            else
                            {
                                retVal = $"Enum({MiscUtil.ConvertStringToExpression(typeName)}, {MiscUtil.ConvertStringToExpression(value)})";
                            }
                        }
                        break;
                    }
            }

            return retVal;
        }

        /// <summary>
        /// This function returns the "record" property object and the parameterized input record stream of the sweep loop step.  If the record
        /// cannot be created, both outputs are null and the errorString variable is set to the error.  If a stream strategy is specified, the input
        /// record stream will be null and the errorString variable will be set.  If the parameters cannot be evaluated, the input record stream is
        /// null and the errorString variable describes the parameter definition error.
        /// </summary>
        /// <param name="sweepLoopStep">The sweep loop step.</param>
        /// <param name="engine">The Engine.</param>
        /// <param name="translator">The translator for the resource strings.</param>
        /// <param name="record">The output record property object which returns null when an error is detected.</param>
        /// <param name="inputRecordStream">The input parameterized record stream which is null if it cannot be created.</param>
        /// <param name="errorString">The error string which is null unless an error is detected (also set if the stream is infinite).</param>        
        internal static void GetStepRecordAndInputRecordStream(Step sweepLoopStep, Engine engine, ITranslator translator, out PropertyObject record, out ParameterizedInputRecordStream inputRecordStream, out string errorString)
        {
            // The input record stream is only created when no stream strategy is specified.
            PropertyObject stepObject = sweepLoopStep.AsPropertyObject();
            // An edit context on the step is needed so the engine can evaluate the parameters'
            // expressions outside an execution.
            SequenceContext context = engine.NewEditContext(stepObject, null, out object editToken);
            PropertyObject parameters = stepObject.GetPropertyObject(SweepLoopStepProperties.ParametersLookupString);
            record = null;
            inputRecordStream = null;

            try
            {
                // The record is built first. If that fails, both outputs stay null and the
                // exception message becomes the error string.
                record = engine.Utility.CreateRecordFromParameters(context, parameters);
            }
            catch (Exception e)
            {
                errorString = e.Message;
                return;
            }

            // When a stream parameter is found, the stream check has already set the error string,
            // and no record stream is created. Otherwise GetInputRecordStream sets the error
            // string itself.
            if (!StreamStrategySpecified(parameters, translator, out errorString))
            {
                inputRecordStream = GetInputRecordStream(stepObject, context, parameters, translator, out errorString);
            }
        }

        /// <summary>
        /// Returns true at the first parameter that is both enabled and using the stream strategy.
        /// Disabled stream parameters are skipped. The translated message has "%1" replaced by that
        /// parameter's name. With a null translator, errorString stays null even when true is
        /// returned.
        /// </summary>
        private static bool StreamStrategySpecified(PropertyObject parameters, ITranslator translator, out string errorString)
        {
            errorString = null;
            int count = parameters.GetNumElements();
            for (int i = 0; i < count; i++)
            {
                PropertyObject parameter = parameters.GetPropertyObjectByOffset(i);
                string strategyTypeString = parameter.GetValString(ParameterProperties.ParameterStrategy, (int)PropertyObjectOptions.ThrowOnError);
                bool enabled = parameter.GetValBoolean(ParameterProperties.EnabledName, (int)PropertyObjectOptions.ThrowOnError);

                if (strategyTypeString == Constants.ParameterSweepStrategy.Stream && enabled)
                {
                    if (translator != null)
                    {
                        // Put the parameter name in the error message
                        string message = translator.Translate("ERR_CANNOT_GENERATE_VECTORS_STREAM_PARAM", ResourceDlls.SweepLoopStepTypeID);
                        message = message.Replace("%1", parameter.Name);
                        errorString = message;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Creates the record stream from the parameters. A failure returns null with the
        /// translated parameter-definition message, then ":\n\n", then the exception text. An
        /// infinite stream is still returned, but with the test-vectors error string set, so
        /// callers must check the error as well as the stream.
        /// </summary>
        private static ParameterizedInputRecordStream GetInputRecordStream(PropertyObject stepObject, SequenceContext context, PropertyObject parameters, ITranslator translator, out string errorString)
        {
            errorString = null;
            ParameterizedInputRecordStream inputInputRecordStream = null;
            try
            {
                inputInputRecordStream = context.Engine.Utility.CreateParameterizedInputRecordStreamFromParameters(context, parameters);
            }
            catch (Exception e)
            {
                string errorMessage = translator.Translate("ERR_PARAMETER_DEFINITION", ResourceDlls.SweepLoopStepTypeID);
                errorMessage += ":\n\n" + e.Message;
                errorString = errorMessage;
                return null;
            }

            if (inputInputRecordStream.IsInfinite)
            {
                errorString = translator.Translate("ERR_TEST_VECTORS", ResourceDlls.SweepLoopStepTypeID);
            }
            return inputInputRecordStream;
        }

        /// <summary>
        /// An element is hidden only when its Hidden flag is set and the station options do not
        /// show hidden properties.
        /// </summary>
        internal static bool IsElementHidden(PropertyObject data, Engine engine)
        {
            if (((data.GetFlags(string.Empty, (int)PropertyObjectOptions.ThrowOnErrorOrNull)
                                        & (int)PropertyObjectFlags.Hidden) != 0)
                                            && (engine.StationOptions.ShowHiddenProperties == false))
            {
                return true;
            }
            return false;
        }

        internal static PropertyValueTypes[] AllowedSweepLoopStepValueTypes
        {
            get
            {
                return sAllowedSweepLoopStepValueTypes;
            }
        }

        internal static PropertyRepresentations[] AllowedSweepRepresentations
        {
            get
            {
                return sAllowedSweepRepresentations;
            }
        }

        internal static PropertyValueTypes[] AllowedSessionAttributeValueTypes
        {
            get
            {
                return sAllowedSessionAttributeValueTypes;
            }
        }

        internal static PropertyRepresentations[] AllowedSessionAttributeRepresentations
        {
            get
            {
                return sAllowedSessionAttributeRepresentations;
            }
        }

        /// <summary>
        /// Builds evaluation types from the parameter's selected session attribute. With no
        /// attribute found, both number and boolean values are allowed, with the shared
        /// session-attribute representations. Otherwise exactly the attribute's type and one
        /// representation are allowed.
        /// </summary>
        private static EvaluationTypes GetAllowedTypeForIOSessionParameter(PropertyObject parameter, bool isArray, SequenceContext sequenceContext)
        {
            EvaluationTypes evalTypes = sequenceContext.Engine.NewEvaluationTypes((int)EvaluationType.Any);

            SweepAttributeData attributeData = GetAttributeIfSpecified(parameter, sequenceContext);
            if (attributeData == null)
            {
                //We do not know the type of the attribute. Allow both numeric and boolean.
                evalTypes.PropertyValueTypeFlags = MiscUtil.PropValTypeToPropValTypeFlagsEx(PropertyValueTypes.PropValType_Number, isArray)
                    | MiscUtil.PropValTypeToPropValTypeFlagsEx(PropertyValueTypes.PropValType_Boolean, isArray);

                evalTypes.AllowedRepresentations = AllowedSessionAttributeRepresentations;
            }
            else
            {
                GetTypeAndRepresentationForAttribute(attributeData, out PropertyValueTypes type, out PropertyRepresentations representation);

                evalTypes.PropertyValueTypeFlags = MiscUtil.PropValTypeToPropValTypeFlagsEx(type, isArray);
                evalTypes.AllowedRepresentations = new PropertyRepresentations[] { representation };
            }

            return evalTypes;
        }

        /// <summary>
        /// Returns false, and leaves the Number type with the Number64 representation, when no
        /// attribute is specified or found. Otherwise it returns true with the attribute's mapped
        /// type and representation.
        /// </summary>
        internal static bool GetAllowedTypeForIOSessionParameter(PropertyObject parameter, SequenceContext sequenceContext, 
            out PropertyValueTypes type, out PropertyRepresentations representation)
        {
            type = PropertyValueTypes.PropValType_Number;
            representation = PropertyRepresentations.PropType_Number64;
            SweepAttributeData attributeData = GetAttributeIfSpecified(parameter, sequenceContext);
            if (attributeData == null)
            {
                return false;
            }
            GetTypeAndRepresentationForAttribute(attributeData, out type, out representation);
            return true;
        }
        /// <summary>
        /// Resolves the parameter's chosen session attribute. It returns null when no attribute
        /// name is set, no session has the chosen ID, or no attribute has a matching display name.
        /// When the context's sequence has no sequence file, the sequence is fetched again by index
        /// from the context's sequence file before sessions are read. A new SessionManager is built
        /// on each call.
        /// </summary>
        internal static SweepAttributeData GetAttributeIfSpecified(PropertyObject parameter, SequenceContext sequenceContext)
        {
            string specifiedAttributeName = parameter.GetValString(ParameterProperties.SessionAttributeLookupString, (int)PropertyObjectOptions.ThrowOnError);
            if (string.IsNullOrEmpty(specifiedAttributeName))
            {
                //We do not know the type of the attribute.
                return null;
            }
            Sequence sequence = sequenceContext.Sequence;
            if (sequence.SequenceFile == null)
            {
                sequence = sequenceContext.SequenceFile.GetSequence(sequenceContext.SequenceIndex);
            }
            SessionManager allSessions = new SessionManager(sequence, sequenceContext.Engine);
            string specifiedSessionID = parameter.GetValString(ParameterProperties.SessionVariableLookupString, (int)PropertyObjectOptions.ThrowOnError);
            List<SessionData> sessions = allSessions.GetSessions(sequence);
            SessionData specifiedSession = sessions?.Find(item => item.ID == specifiedSessionID);
            if (specifiedSession == null)
            {
                return null;
            }
            return specifiedSession.SweepableAttributes.Find(item => item.DisplayName == specifiedAttributeName);
        }
        /// <summary>
        /// Maps an attribute data type to a value type and representation. Boolean maps to
        /// Boolean/Void, enumeration to Number/Int64 and float64 to Number/Number64. Any other data
        /// type keeps the Number/Number64 defaults.
        /// </summary>
        private static void GetTypeAndRepresentationForAttribute(
            SweepAttributeData attributeData, out PropertyValueTypes type, out PropertyRepresentations representation)
        {
            type = PropertyValueTypes.PropValType_Number;
            representation = PropertyRepresentations.PropType_Number64;
            switch (attributeData.DataType)
            {
                case AttributeDataType.boolean:
                    type = PropertyValueTypes.PropValType_Boolean;
                    representation = PropertyRepresentations.PropType_Void;
                    break;
                case AttributeDataType.enumeration:
                    type = PropertyValueTypes.PropValType_Number;
                    representation = PropertyRepresentations.PropType_Int64;
                    break;
                case AttributeDataType.float64:
                    type = PropertyValueTypes.PropValType_Number;
                    representation = PropertyRepresentations.PropType_Number64;
                    break;
            }
        }
        /// <summary>
        /// Walks the selected objects. parameter ends as the last object visited, and paramDataType
        /// as their shared specification. When two specifications differ, the type becomes null and
        /// the walk stops at that object. An empty selection leaves both null.
        /// </summary>
        internal static void GetParameterAndType(IPropertySource propertySource, out PropertyObject parameter, out string paramDataType)
        {
            parameter = null;
            paramDataType = null;
            foreach (PropertyObject paramObj in propertySource.SelectedObjects)
            {
                parameter = paramObj;
                string specification = paramObj.GetValString(ParameterProperties.Specification, (int)PropertyObjectOptions.ThrowOnError);
                if (paramDataType == null)
                {
                    paramDataType = specification;
                }
                else if (paramDataType != specification)
                {
                    paramDataType = null;
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the specification data type shared by all selected parameters. It returns null
        /// when any two differ or nothing is selected.
        /// </summary>
        internal static string GetParameterSpecificationDataType(IPropertySource propertySource)
        {
            string specification = null;
            foreach (PropertyObject paramObj in propertySource.SelectedObjects)
            {
                string paramSpecification = paramObj.GetValString(ParameterProperties.SpecificationDataType, (int)PropertyObjectOptions.ThrowOnError);
                if (specification == null)
                {
                    specification = paramSpecification;
                }
                else if (specification != paramSpecification)
                {
                    specification = null;
                    break;
                }
            }
            return specification;
        }
        /// <summary>
        /// Maps the session attribute's type to a specification string. Boolean gives the boolean
        /// type. Number gives the signed, unsigned or double type by representation, and any other
        /// representation gives double. Any other value type gives the string type. When no
        /// attribute is found, the Number/Number64 defaults give the double type.
        /// </summary>
        internal static string GetSpecificationTypeForIOSession(PropertyObject parameter,SequenceContext sequenceContext)
        {
            GetAllowedTypeForIOSessionParameter(parameter, sequenceContext, out PropertyValueTypes type, out PropertyRepresentations representation);
            //The Attribute type can be Scalar, Vector, Matrix. Showing the best match here
            switch (type)
            {
                case PropertyValueTypes.PropValType_Boolean:
                    return Constants.BooleanType;

                case PropertyValueTypes.PropValType_Number:
                    switch (representation)
                    {
                        case PropertyRepresentations.PropType_Int64:
                            return Constants.SignedIntegerType;
                        case PropertyRepresentations.PropType_UInt64:
                            return Constants.UnsignedIntegerType;
                        case PropertyRepresentations.PropType_Number64:
                            return Constants.DoubleType;
                        default:
                            return Constants.DoubleType;
                    }

                default:
                    return Constants.StringType;
            }
        }

        /// <summary>
        /// A non-null newSpecificationType is used instead of the stored data type and is returned
        /// unchanged. Enum values are loaded only for enum specifications, otherwise enumValues is
        /// null.
        /// </summary>
        internal static string GetSpecificationDataTypeValue(PropertyObject parameter, Engine engine, out PropertyValueTypes valueType,
            out PropertyRepresentations representation, out string typeName, out string[] enumValues, string newSpecificationType = null)
        {
            // ThrowOnErrorOrNull makes a missing stored data type throw, rather than giving a null
            // string that IsEnumSpecification could not handle.
            string dataType = newSpecificationType ?? parameter.GetValString(ParameterProperties.SpecificationDataType, (int)PropertyObjectOptions.ThrowOnErrorOrNull);
            GetSpecificationValueDetails(dataType, out valueType, out representation, out typeName);
            // null if dataType is not an enum type
            enumValues = IsEnumSpecification(dataType) ? MiscUtil.GetEnumValues(typeName, engine) : null;

            return dataType;
        }

        /// <summary>
        /// Maps a specification string to a value type, representation and named type. Null or
        /// empty text keeps the Number/Number64 defaults with an empty type name. An enum
        /// specification overrides the switch result. For example, "MyEnum (Enumeration)" gives the
        /// Enum type, the Void representation and type name "MyEnum".
        /// </summary>
        internal static void GetSpecificationValueDetails(string specificationValue, out PropertyValueTypes type, out PropertyRepresentations representation, out string typeName)
        {
            type = PropertyValueTypes.PropValType_Number;
            representation = PropertyRepresentations.PropType_Number64;
            typeName = string.Empty;

            if (string.IsNullOrEmpty(specificationValue))
            {
                return;
            }

            switch (specificationValue)
            {
                case Constants.DoubleType:
                    type = PropertyValueTypes.PropValType_Number;
                    representation = PropertyRepresentations.PropType_Number64;
                    break;
                case Constants.SignedIntegerType:
                    type = PropertyValueTypes.PropValType_Number;
                    representation = PropertyRepresentations.PropType_Int64;
                    break;
                case Constants.UnsignedIntegerType:
                    type = PropertyValueTypes.PropValType_Number;
                    representation = PropertyRepresentations.PropType_UInt64;
                    break;
                case Constants.StringType:
                    type = PropertyValueTypes.PropValType_String;
                    representation = PropertyRepresentations.PropType_Void;
                    break;
                case Constants.BooleanType:
                    type = PropertyValueTypes.PropValType_Boolean;
                    representation = PropertyRepresentations.PropType_Void;
                    break;
                case Constants.SessionType:
                    type = PropertyValueTypes.PropValType_Reference;
                    representation = PropertyRepresentations.PropType_Void;
                    typeName = Constants.IOSessionType;
                    break;
                case Constants.PathType:
                    type = PropertyValueTypes.PropValType_Reference;
                    representation = PropertyRepresentations.PropType_Void;
                    typeName = Constants.PathType;
                    break;
            }

            if (IsEnumSpecification(specificationValue))
            {
                type = PropertyValueTypes.PropValType_Enum;
                representation = PropertyRepresentations.PropType_Void;
                typeName = GetEnumTypeName(specificationValue);
            }
        }

        /// <summary>
        /// Removes the " (Enumeration)" suffix. For example, "MyEnum (Enumeration)" becomes
        /// "MyEnum".
        /// </summary>
        internal static string GetEnumTypeName(string specificationValue)
        {
            return specificationValue.Replace(" (Enumeration)", string.Empty);
        }

        internal static bool IsEnumSpecification(string specification)
        {
            // A plain substring test, so any specification containing "Enumeration" counts as an
            // enum. A null argument throws.
            return specification.Contains("Enumeration");
        }

        /// <summary>
        /// Converts an enum type's display name into its specification string by cutting at the
        /// display marker and adding " (Enumeration)". The marker must occur after the first
        /// character. A name without it, or starting with it, gives an empty string.
        /// </summary>
        internal static string GetEnumSpecificationValueFromEnumTypeDisplayName(string typeDisplayName)
        {
            int index = -1;
            if ((index = typeDisplayName.IndexOf(ParametricSweepParametersUserControl.ParameterDataTypesDisplayStrings.EnumerationItemAppend)) > 0)
            {
                return typeDisplayName.Substring(0, index).Trim() + " (Enumeration)";
            }

            return string.Empty;
        }

        /// <summary>
        /// True for the session specification and for the three numeric specifications only.
        /// </summary>
        internal static bool IsNumericOrSessionBasedSpecification(string specification)
        {
            if (specification == Constants.SessionType || IsNumericBasedSpecification(specification))
            {
                return true;
            }

            return false;
        }

        internal static bool IsNumericBasedSpecification(string specification)
        {
            if (specification == Constants.DoubleType || specification == Constants.SignedIntegerType || specification == Constants.UnsignedIntegerType)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This overload reads the parameter's Specification property, not its
        /// SpecificationDataType property.
        /// </summary>
        internal static void GetSpecificationValueDetails(PropertyObject parameter, out PropertyValueTypes type, out PropertyRepresentations representation, out string typeName)
        {
            string specification = parameter.GetValString(ParameterProperties.Specification, (int)PropertyObjectOptions.ThrowOnError);
            GetSpecificationValueDetails(specification, out type, out representation, out typeName);
        }

        /// <summary>
        /// Re-evaluates the array expression with errors ignored, changes the representation of the
        /// result, and regenerates an expression from it. For example, an Int64 array can be
        /// rewritten as a Number64 array literal. A failed evaluation returns an empty string.
        /// </summary>
        internal static string ChangeRepresentationOfNumericConstantArrayExpression(
            PropertyObject parameter, SequenceContext context, PropertyRepresentations newRepresentation)
        {
            string retVal = string.Empty;
            PropertyObject arrayResult = EvaluateParameterArrayExpression(parameter, context, true);
            if (arrayResult != null)
            {
                arrayResult.Type.Representation = newRepresentation;
                retVal = arrayResult.GetExpressionForProperty();
            }
            return retVal;
        }

        // Should be called: 1) changing the data type of the parameter, 2) mimicking a parameter; to do this properly
        // call this function in the "postSetValue" method in the UI TypeBinder.  This guarantees all property objects have the
        // correct data type to set the numeric format.  Setting the numeric format before setting everything else may cause the
        // numeric format to not be set depending on the property object setting order.
        internal static void ChangeNumericFormatIfRequired(PropertyObject parameter)
        {
            string dataType = parameter.GetValString(ParameterProperties.SpecificationDataType, (int)PropertyObjectOptions.ThrowOnErrorOrNull);
            string numericFormat = parameter.GetValString(ParameterProperties.NumericFormat, (int)PropertyObjectOptions.ThrowOnErrorOrNull);

            // The format is cleared only when it conflicts with the current data type. A
            // compatible format is kept.
            if (!NumericFormatIsValidForDataType(dataType, numericFormat))
            {
                // The solution is to clear the numeric format to default to the base format provided by the
                // data type specification (i.e. 64-bit signed integer, 64-bit floating point, etc.)
                parameter.SetValString(ParameterProperties.NumericFormat, (int)PropertyObjectOptions.ThrowOnErrorOrNull, string.Empty);
            }
        }

        /// <summary>
        /// An empty format is always valid. Double accepts only "%f". Signed integers reject "%u"
        /// and "%f". Unsigned integers reject "%i" and "%f". Any other data type accepts any
        /// format. For example, a signed integer parameter with "%u" gets its format cleared.
        /// </summary>
        private static bool NumericFormatIsValidForDataType(string dataType, string numericFormat)
        {
            if (!string.IsNullOrEmpty(numericFormat))
            {
                if (dataType == Constants.DoubleType)
                {
                    return numericFormat == "%f";
                }
                else
                {
                    if (dataType == Constants.SignedIntegerType)
                    {
                        return numericFormat != "%u" && numericFormat != "%f";
                    }
                    else if (dataType == Constants.UnsignedIntegerType)
                    {
                        return numericFormat != "%i" && numericFormat != "%f";
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Rewrites a static parameter's constant-like expressions as literals of the new
        /// specification when its data type changes. Dynamic parameters and unchanged
        /// specifications are left as they are. Start/stop parameters rewrite start, stop and step
        /// or count, then recompute the derived field. Constant parameters rewrite only the
        /// constant, and other strategies rewrite nothing.
        /// </summary>
        internal static void SetConstantTextToValue(string currentSpecification, string newSpecification, PropertyObject parameter, SequenceContext context)
        {
            bool setStepAndCount = false;
            string strategyType = parameter.GetValString(ParameterProperties.StrategyType, (int)PropertyObjectOptions.ThrowOnError);
            if (currentSpecification == newSpecification || strategyType != Constants.ParameterTypes.Static)
            {
                return;
            }

            List<string> lookupValues = new List<string>();
            string paramStrategy = parameter.GetValString(ParameterProperties.ParameterStrategy, (int)PropertyObjectOptions.ThrowOnError);

            switch (paramStrategy)
            {
                case Constants.ParameterSweepStrategy.StartStopStep:
                    lookupValues = new List<string>
                    {
                        SweepLoopStepProperties.StartLookupString,
                        SweepLoopStepProperties.StopLookupString,
                        SweepLoopStepProperties.StepLookupString
                    };
                    setStepAndCount = true;
                    break;
                case Constants.ParameterSweepStrategy.StartStopNumPoints:
                    lookupValues = new List<string>
                    {
                        SweepLoopStepProperties.StartLookupString,
                        SweepLoopStepProperties.StopLookupString,
                        SweepLoopStepProperties.SweepPointsLookupString
                    };
                    setStepAndCount = true;
                    break;
                case Constants.ParameterSweepStrategy.Constant:
                    lookupValues.Add(SweepLoopStepProperties.ConstantLookupString);
                    break;
            }

            foreach (string lookup in lookupValues)
            {
                // Evaluates the current expression before conversion. For example, "1.5" for a
                // parameter changing to signed integer fails the Int64 parse and is written as
                // "0i64".
                string expression = GetEvaluateExpressionValue(parameter, context, lookup);
                string value = string.Empty;
                // With a non-null newSpecification, this returns the same string and is used here
                // only to get the enum type name.
                newSpecification = GetSpecificationDataTypeValue(parameter, context.Engine, out _, out _, out string typeName, out string[] _, newSpecification);
                value = GetParsedValueOrDefault(context.Engine, expression, newSpecification, typeName);
                parameter.SetValString(lookup, (int)PropertyObjectOptions.ThrowOnError, value);
            }

            if (setStepAndCount)
            {
                // The rewritten start, stop and step or count may now give a different count or
                // step, so the derived field is recalculated from them.
                SetStepOrCountValue(parameter, context);
            }
        }

        /// <summary>
        /// Wraps text in the escape character when it contains a newline, the delimiter or the
        /// escape character, or has leading or trailing white space. Embedded escape characters are
        /// doubled. For example, with ',' and '"', the text a,"b becomes "a,""b".
        /// </summary>
        internal static string GetFormattedDataForCSV(string text, char delimiter, char escapeChar)
        {
            if (text.Contains(Environment.NewLine) || text.Contains(delimiter) || text.Contains(escapeChar) || text.Length != text.Trim().Length)
            {
                string escapeString = new string(escapeChar, 1);
                string escapeCharDouble = new string(escapeChar, 2);
                text = text.Replace(escapeString, escapeCharDouble);
                text = escapeString + text + escapeString;
            }
            return text;
        }
        
        /// <summary>
        /// Looks at the first selected step only and skips disabled parameters. A stream parameter
        /// sets only hasStreamStrategy, because of the else-if, and other dynamic parameters set
        /// hasDynamicValues. The ref flags are only ever set to true, never cleared, and the loop
        /// ends early once both are true.
        /// </summary>
        internal static void StepHasDynamicOrStreamParameters(StepSettingsPanel stepSettingsPanel, ref bool hasDynamicValues, ref bool hasStreamStrategy)
        {
            PropertyObject paramsPropObj = stepSettingsPanel.SelectedSteps[0].AsPropertyObject().GetPropertyObject(SweepLoopStepProperties.ParametersLookupString);
            int count = paramsPropObj.GetNumElements();
            for (int i = 0; i < count; i++)
            {
                PropertyObject param = paramsPropObj.GetPropertyObjectByOffset(i);
                if (param.GetValBoolean(ParameterProperties.EnabledName, (int)PropertyObjectOptions.ThrowOnError))
                {
                    string strategy = param.GetValString(ParameterProperties.StrategyType, (int)PropertyObjectOptions.ThrowOnError);
                    if (param.GetValString(ParameterProperties.ParameterStrategy, (int)PropertyObjectOptions.ThrowOnError) == Constants.ParameterSweepStrategy.Stream)
                    {
                        hasStreamStrategy = true;
                    }
                    else if (strategy == Constants.ParameterTypes.Dynamic)
                    {
                        hasDynamicValues = true;
                    }
                }
                if (hasDynamicValues && hasStreamStrategy)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Translates the resource key and shows it in the same error dialog as ShowErrorDialog.
        /// </summary>
        internal static void ShowErrorDialogWithTranslatedString(string resourceKey, ITranslator translator)
        {
            ShowErrorDialog(translator.Translate(resourceKey), translator);
        }

        internal static void ShowErrorDialog(string message, ITranslator translator)
        {
            // Shows a modal error box with an OK button and the translated generic error title.
            MessageBox.Show(message, translator.Translate("ERR_GENERIC_ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
