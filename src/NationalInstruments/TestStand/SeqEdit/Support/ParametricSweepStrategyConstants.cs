/*
 * Holds the string values the sweep cells store and compare: the "Static"/"Dynamic" strategy type,
 * the ParameterStrategy kinds and the point-spacing operations. Changing any of them changes both
 * what is written to parameters and what existing data is matched against.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal class ParametricSweepStrategyConstants
    {
        internal const string mStaticParamType = "Static";
        internal const string mDynamicParamType = "Dynamic";

        internal const string mStrategyGetValue = "UseExistingValue";
        internal const string mStrategyStartStopStep = "StartStopStep";
        internal const string mStrategyStartStopCount = "StartStopNumPoints";
        internal const string mStrategyConstant = "Constant";
        internal const string mStrategyArray = "Array";
        internal const string mStrategyStream = "Stream";

        internal const string mOperationLinear = "Linear";
        /// <summary>
        /// Shown to users as geometric progression and mapped to ScaleType.Log.
        /// </summary>
        internal const string mOperationLog = "Logarithmic";
        internal const string mOperationPointsPerDecade = "PointsPerDecade";
        internal const string mOperationPointsPerOctave = "PointsPerOctave";
    }
}
