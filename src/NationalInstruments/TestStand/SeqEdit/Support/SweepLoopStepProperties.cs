/*
 * Gathers, as named constants, the text values and property lookup strings that the sweep loop
 * step code works with. Six data type names are spelled out here. Every other value is an alias of
 * a constant in SweepConstants, ParametricSweepStrategyConstants or SweepParametersControl, so it
 * follows those sources. Being const, each value is fixed at compile time in the code that uses
 * it. This Constants class lives in SeqEdit.Support, apart from the property loader's class of the
 * same name.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Values the sweep loop step stores in its parameters: specification data types and strategies.
    /// </summary>
    internal static class Constants
    {
        internal const string DoubleType = "64-bit floating point";
        internal const string SignedIntegerType = "64-bit signed integer";
        internal const string UnsignedIntegerType = "64-bit unsigned integer";
        internal const string BooleanType = "Boolean";
        internal const string StringType = "String";
        internal const string PathType = "Path";
        /// <summary>
        /// The two session type names are not literals: they take their text from SweepConstants.
        /// </summary>
        internal const string SessionType = SweepConstants.Spec_Session;
        internal const string IOSessionType = SweepConstants.SessionDataTypeName;

        /// <summary>
        /// Five of these names match members of ParameterHandler's ParameterValueProvider. Constant
        /// has no member there, and StartStopNumPoints takes its text from the constant named for a
        /// start-stop count.
        /// </summary>
        internal static class ParameterSweepStrategy
        {
            internal const string UseExistingValue = ParametricSweepStrategyConstants.mStrategyGetValue;
            internal const string StartStopStep = ParametricSweepStrategyConstants.mStrategyStartStopStep;
            internal const string StartStopNumPoints = ParametricSweepStrategyConstants.mStrategyStartStopCount;
            internal const string Constant = ParametricSweepStrategyConstants.mStrategyConstant;
            internal const string Array = ParametricSweepStrategyConstants.mStrategyArray;
            internal const string Stream = ParametricSweepStrategyConstants.mStrategyStream;
        }

        internal static class ParameterTypes
        {
            internal const string Static = ParametricSweepStrategyConstants.mStaticParamType;
            internal const string Dynamic = ParametricSweepStrategyConstants.mDynamicParamType;
        }
    }

    /// <summary>
    /// Resource categories of the step types.
    /// </summary>
    internal static class ResourceDlls
    {
        /// <summary>
        /// The sweep loop step's resource category is the sweep session translation category from
        /// SweepConstants.
        /// </summary>
        internal const string SweepLoopStepTypeID = SweepConstants.SweepSessionTranslationCategory;
    }

    /// <summary>
    /// Lookup strings of the sweep loop step's properties.
    /// </summary>
    internal static class SweepLoopStepProperties
    {
        internal const string ParametersLookupString = SweepParametersControl.Parameters_LookupString;
        internal const string EnabledTestVectorsLookupString = SweepParametersControl.ParameterEnabledTestVectors_LookupString;
        internal const string StartLookupString = SweepParametersControl.ParameterStartExpr_LookupString;
        internal const string StopLookupString = SweepParametersControl.ParameterStopExpr_LookupString;
        internal const string StepLookupString = SweepParametersControl.ParameterStepExpr_LookupString;
        internal const string SweepPointsLookupString = SweepParametersControl.ParameterSweepPoints_LookupString;
        /// <summary>
        /// This aliases the same SweepParametersControl constant as
        /// ParameterProperties.ConstantLookupString, so the two always hold the same text.
        /// </summary>
        internal const string ConstantLookupString = SweepParametersControl.ParameterConstantExpr_LookupString;
        internal const string ArrayLookupString = SweepParametersControl.ParameterArrayExpr_LookupString;
    }

    /// <summary>
    /// Lookup strings of one sweep parameter's properties.
    /// </summary>
    internal static class ParameterProperties
    {
        internal const string EnabledName = SweepParametersControl.ParameterEnabled_LookupString;
        internal const string Specification = SweepParametersControl.ParameterSpecification_LookupString;
        internal const string SpecificationDataType = SweepParametersControl.ParameterSpecificationDataType_LookupString;
        internal const string ParameterStrategy = SweepParametersControl.ParameterStrategy_LookupString;
        internal const string StrategyType = SweepParametersControl.ParameterStrategyType_LookupString;
        internal const string ParameterStepOperation = SweepParametersControl.ParameterStepOperation_LookupString;
        internal const string NumericFormat = SweepParametersControl.ParameterNumericFormat_LookupString;
        internal const string ConstantLookupString = SweepParametersControl.ParameterConstantExpr_LookupString;
        internal const string InputFieldLookupString = SweepParametersControl.ParameterInputFieldExpr_LookupString;
        /// <summary>
        /// These come from the expression-settings and session-settings constants of
        /// SweepParametersControl: the value expression, and a session's variable and attribute.
        /// </summary>
        internal const string ExpressionValueLookupString = SweepParametersControl.ParamExprSettings_ValueExpr_LookupString;
        internal const string SessionVariableLookupString = SweepParametersControl.ParamSessionSettings_Value_LookupString;
        internal const string SessionAttributeLookupString = SweepParametersControl.ParamSessionSettings_Attribute_LookupString;
    }
}
