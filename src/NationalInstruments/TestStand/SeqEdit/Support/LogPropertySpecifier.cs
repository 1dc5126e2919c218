using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Base class for property specifiers providing access to the Log property.
    /// </summary>
    public abstract class LogPropertySpecifierBase : ParameterPropertySpecifier
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LogPropertySpecifierBase"/> class.
        /// </summary>
        /// <param name="propertyLookupString">Default property to get and set with this specifier.</param>
        /// <param name="extraLookupStrings">Additional properties that the span of specified parameter objects must be bound to
        /// in order to show the property.</param>
        public LogPropertySpecifierBase(string propertyLookupString, params string[] extraLookupStrings)
            : base(propertyLookupString, false, extraLookupStrings)
        {
        }

        /// <summary>
        /// Helper function that returns a parameter from a parameter descriptor or parameter object.
        /// </summary>
        protected PropertyObject GetParameter(object paramObj)
        {
            // Descriptors are unwrapped to their actual argument; any other object is cast
            // directly and must be a PropertyObject.
            var descriptor = paramObj as SequenceCallParameterDescriptor;
            if (descriptor != null)
                return descriptor.ActualArgObject;
            else
                return (PropertyObject) paramObj;
        }

        /// <summary>
        /// Returns the default value.
        /// </summary>
        public object GetDefaultValue(object paramObject)
        {
            // Always unchecked, whatever the parameter is.
            return CheckedStates.CS_False;
        }

        /// <summary>
        /// Determines whether the property for the given parameter is editable.
        /// </summary>
        /// <param name="paramObject">An object from the collection of selected objects associated
        /// with the panel. This is usually a ParameterDescriptor or PropertyObject.</param>
        /// <returns>True if the property is editable on the current parameter.  Otherwise false.</returns>
        public bool IsEditable(object paramObject)
        {
            return IsPropertyEditable(GetParameter(paramObject));
        }
    }

    /// <summary>
    /// A property specifier for setting whether input and output parameter values should be logged.
    /// </summary>
    public class LogPropertySpecifier : LogPropertySpecifierBase, IPropertySpecifier
    {
        private class UndoInfo
        {
            public object LogInputState;
            public object LogOutputState;

            public UndoInfo(object logInputState, object logOutputState)
            {
                LogInputState = logInputState;
                LogOutputState = logOutputState;
            }
        }

        /// <summary>
        /// The input and output results hang under the parameter at these paths, and the
        /// checked-state paths are built from them.
        /// </summary>
        private const string INPUT_RESULT_PATH = "AdditionalResults.Input";
        private const string OUTPUT_RESULT_PATH = "AdditionalResults.Output";
        private const string LOG_INPUT_PATH = INPUT_RESULT_PATH + ".CheckedState";
        private const string LOG_OUTPUT_PATH = OUTPUT_RESULT_PATH + ".CheckedState";

        /// <summary>
        /// Initializes a new instance of the <see cref="LogPropertySpecifier"/> class.
        /// </summary>
        public LogPropertySpecifier()
           : base(LOG_INPUT_PATH, LOG_OUTPUT_PATH)
        {
        }

        public AdditionalResult GetInputResult(object paramObj)
        {
            return (AdditionalResult)GetParameter(paramObj).GetPropertyObject(INPUT_RESULT_PATH, PropertyOptions.PropOption_NoOptions);
        }

        public AdditionalResult GetOutputResult(object paramObj)
        {
            return (AdditionalResult)GetParameter(paramObj).GetPropertyObject(OUTPUT_RESULT_PATH, PropertyOptions.PropOption_NoOptions);
        }

        public CheckedStates GetLogInput(object paramObj)
        {
            return GetInputResult(paramObj).CheckedState;
        }

        private void SetLogInput(object paramObj, CheckedStates value)
        {
            GetInputResult(paramObj).CheckedState = value;
        }

        public CheckedStates GetLogOutput(object paramObj)
        {
            // Unlike the input side, output goes through the display helper, so the state shown
            // can differ from the raw CheckedState.
            return AdditionalResultsUtil.GetDisplayCheckedState(GetOutputResult(paramObj));
        }

        private void SetLogOutput(object paramObj, CheckedStates value)
        {
            GetOutputResult(paramObj).CheckedState = value;
        }

        /// <summary>
        /// Gets the step that owns the parameter.
        /// </summary>
        /// <param name="parameter">The parameter to examine.</param>
        /// <param name="topLevelParameter">Receives the outermost .NET parameter that contains the parameter,
        /// or the parameter itself if there is none.</param>
        /// <returns>The owning step, or null if the parameter does not belong to a step.</returns>
        private Step GetStep(PropertyObject parameter, out PropertyObject topLevelParameter)
        {
            // Walks up the parents until it reaches a step, remembering the outermost .NET
            // parameter seen along the way.
            var result = parameter;
            topLevelParameter = parameter;
            while (result != null && !(result is Step))
            {
                if (result is DotNetParameter)
                    topLevelParameter = result;
                result = result.Parent;
            }

            // Null when no step is found in the chain.
            return result as Step;
        }

        /// <summary>
        /// Get the possible directions of a parameter.
        /// </summary>
        /// <param name="paramObj">The parameter to examine.</param>
        /// <returns>The ParamDir flag.</returns>
        public ParamDir GetDirection(object paramObj)
        {
            var parameter = GetParameter(paramObj);

            var step = GetStep(parameter, out var topLevelParameter);
            // Results are read from the top-level parameter, so nested .NET parameters share their
            // outermost parameter's logging.
            AdditionalResult inResult = GetInputResult(topLevelParameter);
            AdditionalResult outResult = GetOutputResult(topLevelParameter);
            ParamDir result = ParamDir.None;
            AdditionalResults paramResults = null;
            if (topLevelParameter is DotNetParameter)
            {
                // For .NET parameters, the results list is the Elements of the AdditionalResult
                // found two levels above the parameter.
                paramResults = ((AdditionalResult)(topLevelParameter.Parent).Parent.GetPropertyObject(@"AdditionalResult", PropertyOptions.PropOption_NoOptions)).Elements;
            }
            else
            {
                // Throws if the parameter has no owning step, because step is then null.
                paramResults = step.AdditionalResults.ParameterResults;
            }
            foreach (AdditionalResult currentResult in paramResults)
            {
                // The direction comes from which results are actually present in the list; a
                // parameter listed in neither gets None.
                if (currentResult == inResult)
                    result |= ParamDir.In;
                else if (currentResult == outResult)
                    result |= ParamDir.Out;
            }
            return result;
        }

        /// <summary>
        /// Get the IOChecked state for the specified parameter.
        /// </summary>
        /// <param name="paramObject">An object from the collection of selected objects.
        /// This is usually a ParameterDescriptor or PropertyObject.</param>
        public object GetValue(object paramObject)
        {
            ParamDir dirflag = GetDirection(paramObject);
            CheckedStates inlogstate = GetLogInput(paramObject);
            CheckedStates outlogstate = GetLogOutput(paramObject);

            if (dirflag == ParamDir.In)
                return inlogstate;

            if (dirflag == ParamDir.Out)
                return outlogstate;

            // Example: input True and output False gives Mixed, while both True gives True.
            if (dirflag == ParamDir.InOut)
            {
                if (inlogstate == outlogstate)
                    return inlogstate;
                else
                    return CheckedStates.CS_Mixed;
            }

            // A parameter with direction None always reads as False.
            return CheckedStates.CS_False;
        }

        /// <summary>
        /// Set the In/Out Checked for either input or output or both.
        /// </summary>
        /// <param name="paramObject">An object from the collection of selected objects.
        /// This is usually a ParameterDescriptor or PropertyObject.</param>
        /// <param name="newValue">The boolean value that specifies whether to log the parameter.</param>
        public void SetValue(object paramObject, object newValue)
        {
            // Only a bool is accepted; a Mixed value cannot be set, so a click writes one state to
            // every direction present.
            CheckedStates newstate = ((bool) newValue) ? CheckedStates.CS_True : CheckedStates.CS_False;
            ParamDir dirflag = GetDirection(paramObject);
            if ((dirflag == ParamDir.In) || (dirflag == ParamDir.InOut))
                SetLogInput(paramObject, newstate);

            if ((dirflag == ParamDir.Out) || (dirflag == ParamDir.InOut))
                SetLogOutput(paramObject, newstate);
        }

        /// <summary>
        /// Gets state of the parameter for undo.
        /// </summary>
        public object GetStateForUndo(object paramObject)
        {
            object logInputState = AdditionalResultCheckedStatePropertySpecifier.GetStateForUndo(GetInputResult(paramObject));
            object logOutputState = AdditionalResultCheckedStatePropertySpecifier.GetStateForUndo(GetOutputResult(paramObject));
            return new UndoInfo(logInputState, logOutputState);
        }

        /// <summary>
        /// Restore state of the parameter.
        /// </summary>
        public void RestoreStateForUndo(object paramObject, object stateObject)
        {
            // The state must come from this class's own GetStateForUndo, or the cast throws.
            UndoInfo info = (UndoInfo)stateObject;
            AdditionalResultCheckedStatePropertySpecifier.RestoreStateForUndo(GetInputResult(paramObject), info.LogInputState);
            AdditionalResultCheckedStatePropertySpecifier.RestoreStateForUndo(GetOutputResult(paramObject), info.LogOutputState);
        }

        /// <summary>
        /// Defines what directions the parameter is.
        /// </summary>
        [System.Flags]
        public enum ParamDir : int
        {
            /// <summary>
            /// The parameter has neither input nor output specified.
            /// </summary>
            None = 0,

            /// <summary>
            /// The parameter has input specified.
            /// </summary>
            In = 0x01,

            /// <summary>
            /// The parameter has output specified.
            /// </summary>
            Out = 0x02,

            /// <summary>
            /// The parameter has both input and output specified.
            /// </summary>
            InOut = In | Out,
        }
    }
}
