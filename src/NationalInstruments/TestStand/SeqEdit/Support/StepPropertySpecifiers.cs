/*
 * Adapts single settings of a TestStand step to one shared IPropertySpecifier shape, so an editor
 * can read, get the default of, write, check the editability of and undo each setting through the
 * same calls. Each class takes the step as an untyped object and passes a short "TS." key, or
 * null, to the inherited constructor. Most classes read current values through the inherited
 * GetStep helper and defaults through GetStepType. Undo works as a pair: GetStateForUndo must run
 * before a change to capture the old state, and RestoreStateForUndo later writes that state back.
 * Read-only settings report IsEditable false and throw from their write and undo members. The
 * step-type specifier snapshots the whole step rather than a single value.
 */
using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Exposes the step's Precondition string. Most specifiers below repeat this pattern: GetValue
    /// reads the step, GetDefaultValue reads the step type, SetValue casts and writes back, and
    /// undo goes through those same two calls. The classes differ only in key, property and cast
    /// type, so a change to the pattern must be copied into every class.
    /// </summary>
    public class StepPreconditionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// The key goes to the inherited constructor as given. Keep it matched to the property this
        /// class reads and writes, because nothing in this class checks that they belong together.
        /// </summary>
        public StepPreconditionPropertySpecifier() : base("TS.PreCond") { }

        public virtual object GetValue(object stepObject)
        {
            // Reads the step on every call and caches nothing, so the result always reflects the
            // latest SetValue or any other change made to the step.
            return GetStep(stepObject).Precondition;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            // The default comes from the step's type, not the step. Comparing this result with
            // GetValue therefore shows whether the step differs from its type's setting.
            return GetStepType(stepObject).Precondition;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // The cast accepts a string or null. Any other boxed type throws InvalidCastException
            // before the assignment runs, so a failed call leaves the step unchanged.
            GetStep(stepObject).Precondition = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            // Editability comes entirely from the inherited check, with no rule specific to this
            // property.
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            // The undo state is just the current value, so it must be taken before SetValue runs.
            // Strings are immutable in .NET, so keeping the reference is enough.
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            // Restoring is an ordinary SetValue with the saved value, so it goes through the same
            // cast. Calling GetStateForUndo first captures the current value for a later redo.
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's PreExpression string, with the same get, default, set and undo flow as
    /// the precondition specifier.
    /// </summary>
    public class StepPreExpressionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepPreExpressionPropertySpecifier() : base("TS.PreExpr") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).PreExpression;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).PreExpression;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // A non-string value throws InvalidCastException here; null passes through the cast
            // and is assigned.
            GetStep(stepObject).PreExpression = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's PostExpression string under its own key. Reads, defaults, writes and undo
    /// follow the shared string pattern.
    /// </summary>
    public class StepPostExpressionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepPostExpressionPropertySpecifier() : base("TS.PostExpr") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).PostExpression;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).PostExpression;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            GetStep(stepObject).PostExpression = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's CustomActionExpression string. The value is read from the step and the
    /// default from its type.
    /// </summary>
    public class StepCustomActionExpressionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepCustomActionExpressionPropertySpecifier() : base("TS.CustExpr") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).CustomActionExpression;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).CustomActionExpression;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            GetStep(stepObject).CustomActionExpression = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's StatusExpression string. Undo saves and restores the plain string value.
    /// </summary>
    public class StepStatusExpressionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepStatusExpressionPropertySpecifier() : base("TS.StatusExpr") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).StatusExpression;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).StatusExpression;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            GetStep(stepObject).StatusExpression = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's PassAction string. Unlike the matching target specifier, it passes true
    /// as the inherited constructor's second argument. Keep that flag consistent with the other
    /// action and mode specifiers that pass it.
    /// </summary>
    public class StepPassActionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepPassActionPropertySpecifier() : base("TS.PassAct", true) { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).PassAction;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).PassAction;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // The value is written as a plain string; this class does not check it against any
            // list of allowed actions.
            GetStep(stepObject).PassAction = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's PassActionTargetByExpr string. It is separate from PassAction, so the
    /// editor treats the two as independent properties with independent undo states.
    /// </summary>
    public class StepPassActionTargetByExprPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepPassActionTargetByExprPropertySpecifier() : base("TS.PassActTarget") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).PassActionTargetByExpr;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).PassActionTargetByExpr;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            GetStep(stepObject).PassActionTargetByExpr = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's FailAction string. Like PassAction, it passes true as the second
    /// constructor argument.
    /// </summary>
    public class StepFailActionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepFailActionPropertySpecifier() : base("TS.FailAct", true) { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).FailAction;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).FailAction;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            GetStep(stepObject).FailAction = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's FailActionTargetByExpr string. It takes only the key, with no second
    /// constructor argument.
    /// </summary>
    public class StepFailActionTargetByExprPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepFailActionTargetByExprPropertySpecifier() : base("TS.FailActTarget") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).FailActionTargetByExpr;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).FailActionTargetByExpr;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            GetStep(stepObject).FailActionTargetByExpr = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's CustomTrueAction string. It is one of the action specifiers that pass
    /// true as the second constructor argument.
    /// </summary>
    public class StepCustomTrueActionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepCustomTrueActionPropertySpecifier() : base("TS.CustTrueAct", true) { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).CustomTrueAction;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).CustomTrueAction;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            GetStep(stepObject).CustomTrueAction = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's CustomTrueActionTargetByExpr string, paired with the custom true action
    /// but edited and undone on its own.
    /// </summary>
    public class StepCustomTrueActionTargetByExprPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepCustomTrueActionTargetByExprPropertySpecifier() : base("TS.CustTrueActTarget") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).CustomTrueActionTargetByExpr;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).CustomTrueActionTargetByExpr;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            GetStep(stepObject).CustomTrueActionTargetByExpr = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's CustomFalseAction string. Like the other action specifiers, it passes
    /// true to the inherited constructor.
    /// </summary>
    public class StepCustomFalseActionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepCustomFalseActionPropertySpecifier() : base("TS.CustFalseAct", true) { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).CustomFalseAction;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).CustomFalseAction;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            GetStep(stepObject).CustomFalseAction = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's CustomFalseActionTargetByExpr string, the target half of the custom false
    /// action pair.
    /// </summary>
    public class StepCustomFalseActionTargetByExprPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepCustomFalseActionTargetByExprPropertySpecifier() : base("TS.CustFalseActTarget") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).CustomFalseActionTargetByExpr;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).CustomFalseActionTargetByExpr;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            GetStep(stepObject).CustomFalseActionTargetByExpr = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's LoopType string and passes true as the second constructor argument, as
    /// the action and run-mode specifiers do.
    /// </summary>
    public class StepLoopTypePropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepLoopTypePropertySpecifier() : base("TS.LoopType", true) { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).LoopType;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).LoopType;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // LoopType is set as a string, not an enum, so any string value is accepted at this
            // level.
            GetStep(stepObject).LoopType = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's LoopInitExpression string. It is one of the loop specifiers, all of which
    /// are edited independently of LoopType.
    /// </summary>
    public class StepLoopInitExpressionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepLoopInitExpressionPropertySpecifier() : base("TS.LoopInitialize") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).LoopInitExpression;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).LoopInitExpression;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            GetStep(stepObject).LoopInitExpression = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's LoopWhileExpression string, following the shared string pattern.
    /// </summary>
    public class StepLoopWhileExpressionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepLoopWhileExpressionPropertySpecifier() : base("TS.LoopWhile") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).LoopWhileExpression;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).LoopWhileExpression;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            GetStep(stepObject).LoopWhileExpression = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's LoopIncExpression string. The default is read from the step type.
    /// </summary>
    public class StepLoopIncExpressionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepLoopIncExpressionPropertySpecifier() : base("TS.LoopIncrement") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).LoopIncExpression;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).LoopIncExpression;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            GetStep(stepObject).LoopIncExpression = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's LoopStatusExpression string. This is the last of the string-valued loop
    /// settings.
    /// </summary>
    public class StepLoopStatusExpressionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepLoopStatusExpressionPropertySpecifier() : base("TS.LoopStatus") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).LoopStatusExpression;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).LoopStatusExpression;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            GetStep(stepObject).LoopStatusExpression = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's RecordLoopIterationResults flag. Values travel as boxed bools through
    /// GetValue, SetValue and the undo state.
    /// </summary>
    public class StepRecordLoopIterationResultsPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepRecordLoopIterationResultsPropertySpecifier() : base("TS.LoopOpt") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).RecordLoopIterationResults;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).RecordLoopIterationResults;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // Unboxing to bool throws NullReferenceException for null and InvalidCastException for
            // any other boxed type. Pass a boxed bool, such as the one GetValue returns.
            GetStep(stepObject).RecordLoopIterationResults = (bool)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            // A boxed bool is a copy of the value, so later changes to the step do not alter this
            // saved state.
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's StepGroup as a read-only value. No key is passed, the default is always
    /// null, and IsEditable is always false.
    /// </summary>
    public class StepStepGroupPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepStepGroupPropertySpecifier() : base((string)null) { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).StepGroup;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            // Always null. Callers that compare value with default will therefore never see this
            // setting as matching its default.
            return null;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // Callers must check IsEditable first. It is always false here, and this call always
            // throws System.Exception.
            throw new System.Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object stepObject)
        {
            return false;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            // Taking an undo state always throws, so this specifier must not be included in an
            // undoable edit.
            throw new System.Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            // Always throws, matching the other write-side members of this class.
            throw new System.Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Exposes the step's StepFailCausesSequenceFail flag as a boxed bool, with the default taken
    /// from the step type.
    /// </summary>
    public class StepStepFailCausesSequenceFailPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepStepFailCausesSequenceFailPropertySpecifier() : base("TS.StepFCSeqF") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).StepFailCausesSequenceFail;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).StepFailCausesSequenceFail;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // A null or non-bool value throws during unboxing, before the step is changed.
            GetStep(stepObject).StepFailCausesSequenceFail = (bool)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's ResultRecordingOption. The value is a ResultRecordingOptions enum, boxed
    /// when it passes through object.
    /// </summary>
    public class StepResultRecordingOptionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepResultRecordingOptionPropertySpecifier() : base("TS.ResultOption") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).ResultRecordingOption;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).ResultRecordingOption;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // The unbox to ResultRecordingOptions accepts the boxed enum returned by GetValue or
            // GetStateForUndo. Null throws NullReferenceException.
            GetStep(stepObject).ResultRecordingOption = (ResultRecordingOptions)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's EvalPrecondForInteractiveExecution setting as a boxed EvalPrecondOptions
    /// value, with the default taken from the step type.
    /// </summary>
    public class StepEvalPrecondForInteractiveExecutionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepEvalPrecondForInteractiveExecutionPropertySpecifier() : base("TS.PrecondIntExe") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).EvalPrecondForInteractiveExecution;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).EvalPrecondForInteractiveExecution;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // Null cannot be unboxed here and throws. Pass the boxed enum, as RestoreStateForUndo
            // does with the state it saved.
            GetStep(stepObject).EvalPrecondForInteractiveExecution = (EvalPrecondOptions)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's IgnoreRTE flag as a boxed bool, with the same undo pairing as the other
    /// flags.
    /// </summary>
    public class StepIgnoreRTEPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepIgnoreRTEPropertySpecifier() : base("TS.IgnoreRTE") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).IgnoreRTE;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).IgnoreRTE;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // Throws on null or on any non-bool boxed value, so the step keeps its old flag.
            GetStep(stepObject).IgnoreRTE = (bool)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's MutexNameOrRefExpr string. It is handled exactly like the expression
    /// specifiers, including the string cast in SetValue.
    /// </summary>
    public class StepMutexNameOrRefExprPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepMutexNameOrRefExprPropertySpecifier() : base("TS.MutexNameOrRef") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).MutexNameOrRefExpr;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).MutexNameOrRefExpr;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            GetStep(stepObject).MutexNameOrRefExpr = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's SmallIconIndex as a read-only value. No key is passed, the default is
    /// null, and every write or undo member throws.
    /// </summary>
    public class StepSmallIconIndexPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepSmallIconIndexPropertySpecifier() : base((string)null) { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).SmallIconIndex;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return null;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object stepObject)
        {
            // Always false, which keeps editors away from SetValue and the undo members. Each of
            // those throws System.Exception.
            return false;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Reports whether the step's property object carries the not-editable flag, as a boxed bool.
    /// It reads flags directly instead of going through GetStep.
    /// </summary>
    public class StepNotEditableFlagPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepNotEditableFlagPropertySpecifier() : base((string)null) { }

        public virtual object GetValue(object stepObject)
        {
            // Masks the flags with 1 and tests for nonzero. For example, flags 5 give 5 & 1 = 1,
            // so the result is true, while flags 4 give 0, so it is false. If stepObject is not a
            // PropertyObject, the as-cast yields null and the GetFlags call throws
            // NullReferenceException.
            return ((stepObject as PropertyObject).GetFlags("", 0) & 1 /* PF_NOT_EDITABLE */) != 0;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return null;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object stepObject)
        {
            // The flag itself is never editable through this specifier, even when it is clear.
            return false;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Exposes the step's owning Sequence as a read-only reference. The default is null, and the
    /// write and undo members throw.
    /// </summary>
    public class StepSequencePropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepSequencePropertySpecifier() : base((string)null) { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).Sequence;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return null;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object stepObject)
        {
            // Always false, so callers that respect IsEditable never reach the throwing members
            // below.
            return false;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Exposes the step's SwitchExecConnectionLifetime as a boxed SwitchExecLifetimes value. The
    /// default comes from the step type.
    /// </summary>
    public class StepSwitchExecConnectionLifetimePropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepSwitchExecConnectionLifetimePropertySpecifier() : base("TS.ConnectionLifetime") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).SwitchExecConnectionLifetime;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).SwitchExecConnectionLifetime;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // Unboxing to SwitchExecLifetimes throws on null. Pass the boxed enum from GetValue or
            // the saved undo state.
            GetStep(stepObject).SwitchExecConnectionLifetime = (SwitchExecLifetimes)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's ModuleLoadOption as a boxed ModuleLoadOptions value, following the get,
    /// default, set and undo flow of the other enum specifiers.
    /// </summary>
    public class StepModuleLoadOptionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepModuleLoadOptionPropertySpecifier() : base("TS.LoadOpt") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).ModuleLoadOption;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).ModuleLoadOption;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // Null or a value that cannot be unboxed to ModuleLoadOptions throws before the step
            // is changed.
            GetStep(stepObject).ModuleLoadOption = (ModuleLoadOptions)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's ModuleUnloadOption as a boxed ModuleUnloadOptions value. It is edited
    /// separately from the load option.
    /// </summary>
    public class StepModuleUnloadOptionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepModuleUnloadOptionPropertySpecifier() : base("TS.UnloadOpt") { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).ModuleUnloadOption;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).ModuleUnloadOption;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // Same unboxing rule as the load option: null throws, and the boxed enum from GetValue
            // round-trips.
            GetStep(stepObject).ModuleUnloadOption = (ModuleUnloadOptions)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's RunMode string. It passes true as the second constructor argument, as the
    /// action and loop-type specifiers do.
    /// </summary>
    public class StepRunModePropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepRunModePropertySpecifier() : base("TS.Mode", true) { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).RunMode;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return GetStepType(stepObject).RunMode;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // Run mode is stored as a string, so any string is accepted here and a non-string
            // throws InvalidCastException.
            GetStep(stepObject).RunMode = (string)newValue;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }
    }

    /// <summary>
    /// Exposes the step's Description as a read-only value. It passes no key, returns a null
    /// default, reports IsEditable false, and throws from its write and undo members.
    /// </summary>
    public class StepDescriptionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepDescriptionPropertySpecifier() : base((string)null) { }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).Description;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return null;
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object stepObject)
        {
            return false;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Exposes the step's StepType and lets it be changed. Unlike the other specifiers, it reports
    /// a structural change and saves the whole step for undo, because its setter replaces the type
    /// rather than assigning one property.
    /// </summary>
    public class StepStepTypePropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        public StepStepTypePropertySpecifier() : base((string)null) { }

        /// <summary>
        /// Always true for this specifier, so code that reads ChangesStructure treats a type change
        /// differently from an ordinary value edit.
        /// </summary>
        public override bool ChangesStructure
        {
            get
            {
                return true;
            }
        }

        public virtual object GetValue(object stepObject)
        {
            return GetStep(stepObject).StepType;
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            // Returns the current value, so the value and its default are always equal for this
            // setting.
            return GetValue(stepObject);
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // The value must be a StepType. Any other type throws InvalidCastException, and null
            // passes the cast and is handed to ChangeStepType as is.
            GetStep(stepObject).ChangeStepType((StepType)newValue);
        }

        public virtual bool IsEditable(object stepObject)
        {
            // Editability is asked of the step itself through CanChangeStepType with a null type,
            // rather than through the inherited IsPropertyEditable check used by the other
            // specifiers.
            return GetStep(stepObject).CanChangeStepType((StepType)null);
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            // The undo state is a clone of the whole step's property object, not just its
            // StepType. A type change can therefore be reversed as a whole. The state must be
            // taken before SetValue.
            return PropertySpecifierBase.ClonePropertyObject(stepObject as PropertyObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            // Restores by replacing the step's property object with the saved clone, instead of
            // calling SetValue. The as-casts give null if either argument is not a PropertyObject.
            PropertySpecifierBase.ReplacePropertyObject(stepObject as PropertyObject, stateObject as PropertyObject);
        }
    }
}
