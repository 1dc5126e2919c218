/*
 * Exposes the editable settings of a selection of TestStand steps as shared property specifiers,
 * each paired with a value accessor for this collection. Each specifier sits in a private static
 * field that is filled on its first read and reused afterward, so every StepCollection instance
 * passes the same specifier object to its base class. The instance accessors turn a specifier into
 * an IPropertyValueAccessor through the PropertySource view of the collection. Two overridden
 * hooks read the step type and the adapter through those accessors. One method specifier is
 * reachable only as a non-modifying invoker.
 */
using System;
using System.Drawing;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Holds no per-instance data of its own. Everything it offers comes from the selection and
	/// edit manager given to the base, plus the static specifier caches below. Most specifiers are
	/// concrete Step*PropertySpecifier classes. Four of them (IconName,
	/// CanEditParameterAdditionalResults, Name and Comment) are instead built through
	/// PropertyObjectCollectionBase.GetPropertySpecifier from a lookup string and an element kind.
	/// </summary>
	public class StepCollection : StepCollectionBase
	{
		// Cached property specifiers
		private static IPropertySpecifier sSwitchExecVirtualDeviceSpecifier;
		private static IPropertySpecifier sCanEditCodeSpecifier;
		private static IPropertySpecifier sCanSpecifyModuleSpecifier;
		private static IPropertySpecifier sWindowActivationSpecifier;
		private static IPropertySpecifier sSwitchExecConnectionLifetimeSpecifier;
		private static IPropertySpecifier sCustomTrueActionSpecifier;
		private static IPropertySpecifier sBatchSyncOptionSpecifier;
		private static IPropertySpecifier sNotEditableFlagSpecifier;
		private static IPropertySpecifier sCanEditParameterAdditionalResultsSpecifier;
		private static IPropertySpecifier sCustomFalseActionTargetByExprSpecifier;
		private static IPropertySpecifier sIconNamePropSpecifier;
		private static IPropertySpecifier sResultRecordingOptionSpecifier;
		/// <summary>
		/// Typed as the concrete method specifier rather than IPropertySpecifier, because it is
		/// handed to GetNonModifyingMethodInvoker instead of GetPropertyAccessor.
		/// </summary>
		private static CanChangeStepTypeMethodSpecifier sCanChangeStepTypeSpecifier;
		private static IPropertySpecifier sLoopWhileExpressionSpecifier;
		private static IPropertySpecifier sModuleLoadOptionSpecifier;
		private static IPropertySpecifier sSwitchExecRoutesToDisconnectSpecifier;
		private static IPropertySpecifier sModuleUnloadOptionSpecifier;
		private static IPropertySpecifier sLoopTypeSpecifier;
		private static IPropertySpecifier sRunModeSpecifier;
		private static IPropertySpecifier sSwitchExecRoutesToConnectSpecifier;
		private static IPropertySpecifier sCustomFalseActionSpecifier;
		private static IPropertySpecifier sLoopIncExpressionSpecifier;
		private static IPropertySpecifier sCustomTrueActionTargetByExprSpecifier;
		private static IPropertySpecifier sStepGroupSpecifier;
		private static IPropertySpecifier sUniqueStepIdSpecifier;
		private static IPropertySpecifier sFailActionTargetByExprSpecifier;
		private static IPropertySpecifier sEvalPrecondForInteractiveExecutionSpecifier;
		private static IPropertySpecifier sSwitchExecEnabledSpecifier;
		private static IPropertySpecifier sNameSpecifier;
		private static IPropertySpecifier sStepFailCausesSequenceFailSpecifier;
		private static IPropertySpecifier sSwitchExecOperationOrderSpecifier;
		private static IPropertySpecifier sCanCreateCodeSpecifier;
		private static IPropertySpecifier sAdapterSpecifier;
		private static IPropertySpecifier sUseMutexSpecifier;
		private static IPropertySpecifier sLoopInitExpressionSpecifier;
		private static IPropertySpecifier sCustomActionExpressionSpecifier;
		private static IPropertySpecifier sPassActionSpecifier;
		private static IPropertySpecifier sStepTypeSpecifier;
		private static IPropertySpecifier sFailActionSpecifier;
		private static IPropertySpecifier sCommentSpecifier;
		private static IPropertySpecifier sLoopStatusExpressionSpecifier;
		private static IPropertySpecifier sSequenceSpecifier;
		private static IPropertySpecifier sPassActionTargetByExprSpecifier;
		private static IPropertySpecifier sSwitchExecMulticonnectModeSpecifier;
		private static IPropertySpecifier sSwitchExecOperationSpecifier;
		private static IPropertySpecifier sPreconditionSpecifier;
		private static IPropertySpecifier sSmallIconIndexSpecifier;
		private static IPropertySpecifier sPostExpressionSpecifier;
		private static IPropertySpecifier sDescriptionSpecifier;
		private static IPropertySpecifier sPreExpressionSpecifier;
		private static IPropertySpecifier sStatusExpressionSpecifier;
		private static IPropertySpecifier sMutexNameOrRefExprSpecifier;
		private static IPropertySpecifier sRecordLoopIterationResultsSpecifier;
		private static IPropertySpecifier sSwitchExecWaitForDebounceSpecifier;
		private static IPropertySpecifier sIgnoreRTESpecifier;

		/// <summary>
		/// Forwards the selected steps and edit manager to the base unchanged. There is no further
		/// setup, so no specifier is created until one of the properties below is first read.
		/// </summary>
		public StepCollection(IIndexedSelectedObjects steps, IEditManager editManager)
			: base(steps, editManager)
		{
		}

		// Property constant for Step.FailCausesSequenceFail
		public static IPropertySpecifier StepFailCausesSequenceFailSpecifier
		{
			// On the first read the field is null, so a new
			// StepStepFailCausesSequenceFailPropertySpecifier is built and stored. On later reads
			// the null test fails and the stored object is returned, so repeated reads always
			// yield the identical object.
			get
			{
				if (sStepFailCausesSequenceFailSpecifier == null)
					sStepFailCausesSequenceFailSpecifier = new StepStepFailCausesSequenceFailPropertySpecifier();
				return sStepFailCausesSequenceFailSpecifier;
			}
		}
		/// <summary>
		/// Virtual, so a subclass can supply a different accessor. The cast routes the call to
		/// PropertySource's GetPropertyAccessor, with the shared static specifier as the key. Every
		/// accessor property below has this same shape and differs only in the specifier it passes.
		/// </summary>
		public virtual IPropertyValueAccessor StepFailCausesSequenceFailAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(StepFailCausesSequenceFailSpecifier); }
		}

		// Property constant for Step.Precondition
		public static IPropertySpecifier PreconditionSpecifier
		{
			// Trace: collection A reads PreconditionAccessor first; this getter finds null,
			// constructs a specifier and stores it. Collection B then reads PreconditionAccessor
			// and receives that same stored object, with no second construction.
			get
			{
				if (sPreconditionSpecifier == null)
					sPreconditionSpecifier = new StepPreconditionPropertySpecifier();
				return sPreconditionSpecifier;
			}
		}
		/// <summary>
		/// Nothing is cached at this level, since each read calls GetPropertyAccessor again. Any
		/// reuse of accessor objects is therefore decided by PropertySource, not here.
		/// </summary>
		public virtual IPropertyValueAccessor PreconditionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(PreconditionSpecifier); }
		}

		// Property constant for Step.PassAction
		public static IPropertySpecifier PassActionSpecifier
		{
			// Same lazy pattern as above. Because the field is assigned before the return, this
			// getter never hands back null.
			get
			{
				if (sPassActionSpecifier == null)
					sPassActionSpecifier = new StepPassActionPropertySpecifier();
				return sPassActionSpecifier;
			}
		}
		/// <summary>
		/// Keyed by the shared PassActionSpecifier, so this accessor and the PassActionAccessor of
		/// any other collection use the same specifier object.
		/// </summary>
		public virtual IPropertyValueAccessor PassActionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(PassActionSpecifier); }
		}

		// Property constant for Step.FailAction
		public static IPropertySpecifier FailActionSpecifier
		{
			// The specifier class is fixed per property. Nothing else in this file maps a property
			// to a specifier, so changing what this accessor edits means changing the class
			// constructed here.
			get
			{
				if (sFailActionSpecifier == null)
					sFailActionSpecifier = new StepFailActionPropertySpecifier();
				return sFailActionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor FailActionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(FailActionSpecifier); }
		}

		// Property constant for Step.CustomTrueAction
		public static IPropertySpecifier CustomTrueActionSpecifier
		{
			// Built only on first read, so code that never touches this property never constructs
			// its specifier.
			get
			{
				if (sCustomTrueActionSpecifier == null)
					sCustomTrueActionSpecifier = new StepCustomTrueActionPropertySpecifier();
				return sCustomTrueActionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor CustomTrueActionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(CustomTrueActionSpecifier); }
		}

		// Property constant for Step.CustomFalseAction
		public static IPropertySpecifier CustomFalseActionSpecifier
		{
			// Cached in its own field, separate from the true-branch specifier above; reading one
			// does not create the other.
			get
			{
				if (sCustomFalseActionSpecifier == null)
					sCustomFalseActionSpecifier = new StepCustomFalseActionPropertySpecifier();
				return sCustomFalseActionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor CustomFalseActionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(CustomFalseActionSpecifier); }
		}

		// Property constant for Step.CustomActionExpression
		public static IPropertySpecifier CustomActionExpressionSpecifier
		{
			// Kept independent of the true and false action specifiers. Each of the three is
			// created only when its own property is read.
			get
			{
				if (sCustomActionExpressionSpecifier == null)
					sCustomActionExpressionSpecifier = new StepCustomActionExpressionPropertySpecifier();
				return sCustomActionExpressionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor CustomActionExpressionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(CustomActionExpressionSpecifier); }
		}

		// Property constant for Step.PassActionTargetByExpr
		public static IPropertySpecifier PassActionTargetByExprSpecifier
		{
			// Each of the four TargetByExpr specifiers has its own field and its own class. None
			// is derived from the action specifier it sits beside.
			get
			{
				if (sPassActionTargetByExprSpecifier == null)
					sPassActionTargetByExprSpecifier = new StepPassActionTargetByExprPropertySpecifier();
				return sPassActionTargetByExprSpecifier;
			}
		}
		/// <summary>
		/// Same accessor shape: the PropertySource view of this collection, keyed by the cached
		/// specifier.
		/// </summary>
		public virtual IPropertyValueAccessor PassActionTargetByExprAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(PassActionTargetByExprSpecifier); }
		}

		// Property constant for Step.FailActionTargetByExpr
		public static IPropertySpecifier FailActionTargetByExprSpecifier
		{
			get
			{
				if (sFailActionTargetByExprSpecifier == null)
					sFailActionTargetByExprSpecifier = new StepFailActionTargetByExprPropertySpecifier();
				return sFailActionTargetByExprSpecifier;
			}
		}
		public virtual IPropertyValueAccessor FailActionTargetByExprAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(FailActionTargetByExprSpecifier); }
		}

		// Property constant for Step.CustomTrueActionTargetByExpr
		public static IPropertySpecifier CustomTrueActionTargetByExprSpecifier
		{
			get
			{
				if (sCustomTrueActionTargetByExprSpecifier == null)
					sCustomTrueActionTargetByExprSpecifier = new StepCustomTrueActionTargetByExprPropertySpecifier();
				return sCustomTrueActionTargetByExprSpecifier;
			}
		}
		public virtual IPropertyValueAccessor CustomTrueActionTargetByExprAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(CustomTrueActionTargetByExprSpecifier); }
		}

		// Property constant for Step.CustomFalseActionTargetByExpr
		public static IPropertySpecifier CustomFalseActionTargetByExprSpecifier
		{
			get
			{
				if (sCustomFalseActionTargetByExprSpecifier == null)
					sCustomFalseActionTargetByExprSpecifier = new StepCustomFalseActionTargetByExprPropertySpecifier();
				return sCustomFalseActionTargetByExprSpecifier;
			}
		}
		public virtual IPropertyValueAccessor CustomFalseActionTargetByExprAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(CustomFalseActionTargetByExprSpecifier); }
		}

		// Property constant for Step.LoopType
		public static IPropertySpecifier LoopTypeSpecifier
		{
			// Each of the loop specifiers that follow has its own field and is created
			// independently, in whatever order callers first read them.
			get
			{
				if (sLoopTypeSpecifier == null)
					sLoopTypeSpecifier = new StepLoopTypePropertySpecifier();
				return sLoopTypeSpecifier;
			}
		}
		/// <summary>
		/// Virtual like its neighbours, so an override replaces only this one accessor and leaves
		/// the shared static specifier untouched.
		/// </summary>
		public virtual IPropertyValueAccessor LoopTypeAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(LoopTypeSpecifier); }
		}

		// Property constant for Step.LoopWhileExpression
		public static IPropertySpecifier LoopWhileExpressionSpecifier
		{
			get
			{
				if (sLoopWhileExpressionSpecifier == null)
					sLoopWhileExpressionSpecifier = new StepLoopWhileExpressionPropertySpecifier();
				return sLoopWhileExpressionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor LoopWhileExpressionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(LoopWhileExpressionSpecifier); }
		}

		// Property constant for Step.LoopStatusExpression
		public static IPropertySpecifier LoopStatusExpressionSpecifier
		{
			get
			{
				if (sLoopStatusExpressionSpecifier == null)
					sLoopStatusExpressionSpecifier = new StepLoopStatusExpressionPropertySpecifier();
				return sLoopStatusExpressionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor LoopStatusExpressionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(LoopStatusExpressionSpecifier); }
		}

		// Property constant for Step.LoopInitExpression
		public static IPropertySpecifier LoopInitExpressionSpecifier
		{
			get
			{
				if (sLoopInitExpressionSpecifier == null)
					sLoopInitExpressionSpecifier = new StepLoopInitExpressionPropertySpecifier();
				return sLoopInitExpressionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor LoopInitExpressionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(LoopInitExpressionSpecifier); }
		}

		// Property constant for Step.LoopIncExpression
		public static IPropertySpecifier LoopIncExpressionSpecifier
		{
			// The order of first reads does not matter, because each getter tests and fills only
			// its own field.
			get
			{
				if (sLoopIncExpressionSpecifier == null)
					sLoopIncExpressionSpecifier = new StepLoopIncExpressionPropertySpecifier();
				return sLoopIncExpressionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor LoopIncExpressionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(LoopIncExpressionSpecifier); }
		}

		// Property constant for Step.StatusExpression
		public static IPropertySpecifier StatusExpressionSpecifier
		{
			// Same lazy test and assignment. A second read returns the object created by the
			// first.
			get
			{
				if (sStatusExpressionSpecifier == null)
					sStatusExpressionSpecifier = new StepStatusExpressionPropertySpecifier();
				return sStatusExpressionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor StatusExpressionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(StatusExpressionSpecifier); }
		}

		// Property constant for Step.PreExpression
		public static IPropertySpecifier PreExpressionSpecifier
		{
			get
			{
				if (sPreExpressionSpecifier == null)
					sPreExpressionSpecifier = new StepPreExpressionPropertySpecifier();
				return sPreExpressionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor PreExpressionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(PreExpressionSpecifier); }
		}

		// Property constant for Step.PostExpression
		public static IPropertySpecifier PostExpressionSpecifier
		{
			get
			{
				if (sPostExpressionSpecifier == null)
					sPostExpressionSpecifier = new StepPostExpressionPropertySpecifier();
				return sPostExpressionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor PostExpressionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(PostExpressionSpecifier); }
		}

		// Property constant for Step.ResultRecordingOption
		public static IPropertySpecifier ResultRecordingOptionSpecifier
		{
			// Constructed once per type, not once per collection, so every StepCollection shares
			// it.
			get
			{
				if (sResultRecordingOptionSpecifier == null)
					sResultRecordingOptionSpecifier = new StepResultRecordingOptionPropertySpecifier();
				return sResultRecordingOptionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor ResultRecordingOptionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(ResultRecordingOptionSpecifier); }
		}

		// Property constant for Step.ModuleLoadOption
		public static IPropertySpecifier ModuleLoadOptionSpecifier
		{
			get
			{
				if (sModuleLoadOptionSpecifier == null)
					sModuleLoadOptionSpecifier = new StepModuleLoadOptionPropertySpecifier();
				return sModuleLoadOptionSpecifier;
			}
		}
		/// <summary>
		/// Keyed by ModuleLoadOptionSpecifier; the unload accessor below uses a separate specifier
		/// object.
		/// </summary>
		public virtual IPropertyValueAccessor ModuleLoadOptionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(ModuleLoadOptionSpecifier); }
		}

		// Property constant for Step.ModuleUnloadOption
		public static IPropertySpecifier ModuleUnloadOptionSpecifier
		{
			get
			{
				if (sModuleUnloadOptionSpecifier == null)
					sModuleUnloadOptionSpecifier = new StepModuleUnloadOptionPropertySpecifier();
				return sModuleUnloadOptionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor ModuleUnloadOptionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(ModuleUnloadOptionSpecifier); }
		}

		// Property constant for Step.EvalPrecondForInteractiveExecution
		public static IPropertySpecifier EvalPrecondForInteractiveExecutionSpecifier
		{
			// Same lazy pattern. The getter assigns the field before returning, so callers never
			// see null.
			get
			{
				if (sEvalPrecondForInteractiveExecutionSpecifier == null)
					sEvalPrecondForInteractiveExecutionSpecifier = new StepEvalPrecondForInteractiveExecutionPropertySpecifier();
				return sEvalPrecondForInteractiveExecutionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor EvalPrecondForInteractiveExecutionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(EvalPrecondForInteractiveExecutionSpecifier); }
		}

		// Property constant for Step.IgnoreRTE
		public static IPropertySpecifier IgnoreRTESpecifier
		{
			get
			{
				if (sIgnoreRTESpecifier == null)
					sIgnoreRTESpecifier = new StepIgnoreRTEPropertySpecifier();
				return sIgnoreRTESpecifier;
			}
		}
		/// <summary>
		/// Like the others, this passes the static specifier rather than the field. That guarantees
		/// the field is filled before GetPropertyAccessor sees it.
		/// </summary>
		public virtual IPropertyValueAccessor IgnoreRTEAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(IgnoreRTESpecifier); }
		}

		// Property constant for Step.WindowActivation
		public static IPropertySpecifier WindowActivationSpecifier
		{
			get
			{
				if (sWindowActivationSpecifier == null)
					sWindowActivationSpecifier = new StepWindowActivationPropertySpecifier();
				return sWindowActivationSpecifier;
			}
		}
		public virtual IPropertyValueAccessor WindowActivationAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(WindowActivationSpecifier); }
		}

		// Property constant for Step.UseMutex
		public static IPropertySpecifier UseMutexSpecifier
		{
			// The UseMutex and MutexNameOrRefExpr specifiers are separate objects. Reading either
			// accessor creates only its own specifier.
			get
			{
				if (sUseMutexSpecifier == null)
					sUseMutexSpecifier = new StepUseMutexPropertySpecifier();
				return sUseMutexSpecifier;
			}
		}
		public virtual IPropertyValueAccessor UseMutexAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(UseMutexSpecifier); }
		}

		// Property constant for Step.MutexNameOrRefExpr
		public static IPropertySpecifier MutexNameOrRefExprSpecifier
		{
			get
			{
				if (sMutexNameOrRefExprSpecifier == null)
					sMutexNameOrRefExprSpecifier = new StepMutexNameOrRefExprPropertySpecifier();
				return sMutexNameOrRefExprSpecifier;
			}
		}
		public virtual IPropertyValueAccessor MutexNameOrRefExprAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(MutexNameOrRefExprSpecifier); }
		}

		// Property constant for Step.BatchSyncOption
		public static IPropertySpecifier BatchSyncOptionSpecifier
		{
			// Same shape: one static field, filled on first read and reused afterward.
			get
			{
				if (sBatchSyncOptionSpecifier == null)
					sBatchSyncOptionSpecifier = new StepBatchSyncOptionPropertySpecifier();
				return sBatchSyncOptionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor BatchSyncOptionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(BatchSyncOptionSpecifier); }
		}

		// Property constant for Step.RunMode
		public static IPropertySpecifier RunModeSpecifier
		{
			get
			{
				if (sRunModeSpecifier == null)
					sRunModeSpecifier = new StepRunModePropertySpecifier();
				return sRunModeSpecifier;
			}
		}
		public virtual IPropertyValueAccessor RunModeAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(RunModeSpecifier); }
		}

		// Property constant for Step.SwitchExecEnabled
		public static IPropertySpecifier SwitchExecEnabledSpecifier
		{
			// The SwitchExec specifiers that follow share a naming scheme but no state. Each is
			// its own lazily created instance.
			get
			{
				if (sSwitchExecEnabledSpecifier == null)
					sSwitchExecEnabledSpecifier = new StepSwitchExecEnabledPropertySpecifier();
				return sSwitchExecEnabledSpecifier;
			}
		}
		/// <summary>
		/// Reads go through the same PropertySource call as every other accessor; only the key
		/// differs.
		/// </summary>
		public virtual IPropertyValueAccessor SwitchExecEnabledAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(SwitchExecEnabledSpecifier); }
		}

		// Property constant for Step.SwitchExecVirtualDevice
		public static IPropertySpecifier SwitchExecVirtualDeviceSpecifier
		{
			get
			{
				if (sSwitchExecVirtualDeviceSpecifier == null)
					sSwitchExecVirtualDeviceSpecifier = new StepSwitchExecVirtualDevicePropertySpecifier();
				return sSwitchExecVirtualDeviceSpecifier;
			}
		}
		public virtual IPropertyValueAccessor SwitchExecVirtualDeviceAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(SwitchExecVirtualDeviceSpecifier); }
		}

		// Property constant for Step.SwitchExecOperation
		public static IPropertySpecifier SwitchExecOperationSpecifier
		{
			get
			{
				if (sSwitchExecOperationSpecifier == null)
					sSwitchExecOperationSpecifier = new StepSwitchExecOperationPropertySpecifier();
				return sSwitchExecOperationSpecifier;
			}
		}
		public virtual IPropertyValueAccessor SwitchExecOperationAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(SwitchExecOperationSpecifier); }
		}

		// Property constant for Step.SwitchExecRoutesToConnect
		public static IPropertySpecifier SwitchExecRoutesToConnectSpecifier
		{
			// Kept apart from the disconnect specifier below, each in its own field and its own
			// class.
			get
			{
				if (sSwitchExecRoutesToConnectSpecifier == null)
					sSwitchExecRoutesToConnectSpecifier = new StepSwitchExecRoutesToConnectPropertySpecifier();
				return sSwitchExecRoutesToConnectSpecifier;
			}
		}
		public virtual IPropertyValueAccessor SwitchExecRoutesToConnectAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(SwitchExecRoutesToConnectSpecifier); }
		}

		// Property constant for Step.SwitchExecRoutesToDisconnect
		public static IPropertySpecifier SwitchExecRoutesToDisconnectSpecifier
		{
			get
			{
				if (sSwitchExecRoutesToDisconnectSpecifier == null)
					sSwitchExecRoutesToDisconnectSpecifier = new StepSwitchExecRoutesToDisconnectPropertySpecifier();
				return sSwitchExecRoutesToDisconnectSpecifier;
			}
		}
		public virtual IPropertyValueAccessor SwitchExecRoutesToDisconnectAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(SwitchExecRoutesToDisconnectSpecifier); }
		}

		// Property constant for Step.SwitchExecMulticonnectMode
		public static IPropertySpecifier SwitchExecMulticonnectModeSpecifier
		{
			get
			{
				if (sSwitchExecMulticonnectModeSpecifier == null)
					sSwitchExecMulticonnectModeSpecifier = new StepSwitchExecMulticonnectModePropertySpecifier();
				return sSwitchExecMulticonnectModeSpecifier;
			}
		}
		public virtual IPropertyValueAccessor SwitchExecMulticonnectModeAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(SwitchExecMulticonnectModeSpecifier); }
		}

		// Property constant for Step.SwitchExecOperationOrder
		public static IPropertySpecifier SwitchExecOperationOrderSpecifier
		{
			// Same lazy test. Repeated reads return the object stored by the first one.
			get
			{
				if (sSwitchExecOperationOrderSpecifier == null)
					sSwitchExecOperationOrderSpecifier = new StepSwitchExecOperationOrderPropertySpecifier();
				return sSwitchExecOperationOrderSpecifier;
			}
		}
		public virtual IPropertyValueAccessor SwitchExecOperationOrderAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(SwitchExecOperationOrderSpecifier); }
		}

		// Property constant for Step.SwitchExecConnectionLifetime
		public static IPropertySpecifier SwitchExecConnectionLifetimeSpecifier
		{
			get
			{
				if (sSwitchExecConnectionLifetimeSpecifier == null)
					sSwitchExecConnectionLifetimeSpecifier = new StepSwitchExecConnectionLifetimePropertySpecifier();
				return sSwitchExecConnectionLifetimeSpecifier;
			}
		}
		public virtual IPropertyValueAccessor SwitchExecConnectionLifetimeAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(SwitchExecConnectionLifetimeSpecifier); }
		}

		// Property constant for Step.SwitchExecWaitForDebounce
		public static IPropertySpecifier SwitchExecWaitForDebounceSpecifier
		{
			get
			{
				if (sSwitchExecWaitForDebounceSpecifier == null)
					sSwitchExecWaitForDebounceSpecifier = new StepSwitchExecWaitForDebouncePropertySpecifier();
				return sSwitchExecWaitForDebounceSpecifier;
			}
		}
		public virtual IPropertyValueAccessor SwitchExecWaitForDebounceAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(SwitchExecWaitForDebounceSpecifier); }
		}

		// Property constant for Step.RecordLoopIterationResults
		public static IPropertySpecifier RecordLoopIterationResultsSpecifier
		{
			// Created on first read and shared by all collections afterward.
			get
			{
				if (sRecordLoopIterationResultsSpecifier == null)
					sRecordLoopIterationResultsSpecifier = new StepRecordLoopIterationResultsPropertySpecifier();
				return sRecordLoopIterationResultsSpecifier;
			}
		}
		/// <summary>
		/// Virtual accessor keyed by RecordLoopIterationResultsSpecifier, following the common
		/// pattern.
		/// </summary>
		public virtual IPropertyValueAccessor RecordLoopIterationResultsAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(RecordLoopIterationResultsSpecifier); }
		}

		// Property constant for DataType IconName
		public static IPropertySpecifier IconNamePropSpecifier
		{
			get
			{
				// Built through PropertyObjectCollectionBase.GetPropertySpecifier with a lookup
				// string, the Value element and an extra true argument; it is the only call here
				// that passes that third argument. The result is cached as returned, so if the
				// call ever returned null, the null test would repeat the call on every read.
				if (sIconNamePropSpecifier == null)
					sIconNamePropSpecifier = PropertyObjectCollectionBase.GetPropertySpecifier("TS.Icon", PropertyObjectElements.PropObjElement_Value, true);
				return sIconNamePropSpecifier;
			}
		}
		public virtual IPropertyValueAccessor IconNamePropAccessor
		{
			// Same accessor shape, though its specifier comes from the lookup call above rather
			// than a dedicated class.
			get { return ((PropertySource)this).GetPropertyAccessor(IconNamePropSpecifier); }
		}

		// Property constant for Step.Description
		public static IPropertySpecifier DescriptionSpecifier
		{
			get
			{
				if (sDescriptionSpecifier == null)
					sDescriptionSpecifier = new StepDescriptionPropertySpecifier();
				return sDescriptionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor DescriptionAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(DescriptionSpecifier); }
		}

		// Property constant for Step.CanSpecifyModule
		public static IPropertySpecifier CanSpecifyModuleSpecifier
		{
			// Same lazy construction, like the other capability specifiers that follow, each in
			// its own field.
			get
			{
				if (sCanSpecifyModuleSpecifier == null)
					sCanSpecifyModuleSpecifier = new StepCanSpecifyModulePropertySpecifier();
				return sCanSpecifyModuleSpecifier;
			}
		}
		/// <summary>
		/// Accessor for the CanSpecifyModule specifier. Whatever value it yields comes from
		/// PropertySource, not from this class.
		/// </summary>
		public virtual IPropertyValueAccessor CanSpecifyModuleAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(CanSpecifyModuleSpecifier); }
		}

		// Property constant for Step.CanEditCode
		public static IPropertySpecifier CanEditCodeSpecifier
		{
			get
			{
				if (sCanEditCodeSpecifier == null)
					sCanEditCodeSpecifier = new StepCanEditCodePropertySpecifier();
				return sCanEditCodeSpecifier;
			}
		}
		public virtual IPropertyValueAccessor CanEditCodeAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(CanEditCodeSpecifier); }
		}

		// Property constant for Step.CanCreateCode
		public static IPropertySpecifier CanCreateCodeSpecifier
		{
			get
			{
				if (sCanCreateCodeSpecifier == null)
					sCanCreateCodeSpecifier = new StepCanCreateCodePropertySpecifier();
				return sCanCreateCodeSpecifier;
			}
		}
		public virtual IPropertyValueAccessor CanCreateCodeAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(CanCreateCodeSpecifier); }
		}

		// Property constant for DataType CanEditParameterAdditionalResults
		public static IPropertySpecifier CanEditParameterAdditionalResultsSpecifier
		{
			get
			{
				// Built from a lookup string and the Value element with no third argument.
				// Whatever comes back is stored in the field and reused.
				if (sCanEditParameterAdditionalResultsSpecifier == null)
					sCanEditParameterAdditionalResultsSpecifier = PropertyObjectCollectionBase.GetPropertySpecifier("TS.CanEditParameterAdditionalResults", PropertyObjectElements.PropObjElement_Value);
				return sCanEditParameterAdditionalResultsSpecifier;
			}
		}
		public virtual IPropertyValueAccessor CanEditParameterAdditionalResultsAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(CanEditParameterAdditionalResultsSpecifier); }
		}

		// Property constant for Step.Sequence
		public static IPropertySpecifier SequenceSpecifier
		{
			// Same lazy pattern: the first read constructs the specifier and later reads return
			// it.
			get
			{
				if (sSequenceSpecifier == null)
					sSequenceSpecifier = new StepSequencePropertySpecifier();
				return sSequenceSpecifier;
			}
		}
		public virtual IPropertyValueAccessor SequenceAccessor
		{
			// Keyed by the shared SequenceSpecifier, like every other accessor here.
			get { return ((PropertySource)this).GetPropertyAccessor(SequenceSpecifier); }
		}

		// Property constant for Step.StepGroup
		public static IPropertySpecifier StepGroupSpecifier
		{
			get
			{
				if (sStepGroupSpecifier == null)
					sStepGroupSpecifier = new StepStepGroupPropertySpecifier();
				return sStepGroupSpecifier;
			}
		}
		public virtual IPropertyValueAccessor StepGroupAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(StepGroupSpecifier); }
		}

		// Property constant for Step.SmallIconIndex
		public static IPropertySpecifier SmallIconIndexSpecifier
		{
			get
			{
				if (sSmallIconIndexSpecifier == null)
					sSmallIconIndexSpecifier = new StepSmallIconIndexPropertySpecifier();
				return sSmallIconIndexSpecifier;
			}
		}
		public virtual IPropertyValueAccessor SmallIconIndexAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(SmallIconIndexSpecifier); }
		}

		// Property constant for Step.UniqueStepId
		public static IPropertySpecifier UniqueStepIdSpecifier
		{
			// Created once and reused, so every collection's UniqueStepIdAccessor is keyed by the
			// same object.
			get
			{
				if (sUniqueStepIdSpecifier == null)
					sUniqueStepIdSpecifier = new StepUniqueStepIdPropertySpecifier();
				return sUniqueStepIdSpecifier;
			}
		}
		public virtual IPropertyValueAccessor UniqueStepIdAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(UniqueStepIdSpecifier); }
		}

		// Property constant for Step.Adapter
		public static IPropertySpecifier AdapterSpecifier
		{
			// The accessor built from this specifier is what GetAdapter reads. Replacing the class
			// constructed here changes what that hook returns.
			get
			{
				if (sAdapterSpecifier == null)
					sAdapterSpecifier = new StepAdapterPropertySpecifier();
				return sAdapterSpecifier;
			}
		}
		public virtual IPropertyValueAccessor AdapterAccessor
		{
			// GetAdapter below reads this accessor. Since it is virtual, an override here also
			// changes what GetAdapter returns.
			get { return ((PropertySource)this).GetPropertyAccessor(AdapterSpecifier); }
		}

		// Property constant for Step.StepType
		public static IPropertySpecifier StepTypeSpecifier
		{
			// The accessor built from this specifier is what GetStepType reads. Replacing the
			// class constructed here changes what that hook returns.
			get
			{
				if (sStepTypeSpecifier == null)
					sStepTypeSpecifier = new StepStepTypePropertySpecifier();
				return sStepTypeSpecifier;
			}
		}
		public virtual IPropertyValueAccessor StepTypeAccessor
		{
			// GetStepType below reads this accessor. Since it is virtual, an override here also
			// changes what GetStepType returns.
			get { return ((PropertySource)this).GetPropertyAccessor(StepTypeSpecifier); }
		}

		// Property constant for Step.NotEditableFlag
		public static IPropertySpecifier NotEditableFlagSpecifier
		{
			get
			{
				// Same lazy test and assignment as the other Step*PropertySpecifier getters.
				if (sNotEditableFlagSpecifier == null)
					sNotEditableFlagSpecifier = new StepNotEditableFlagPropertySpecifier();
				return sNotEditableFlagSpecifier;
			}
		}
		public virtual IPropertyValueAccessor NotEditableFlagAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(NotEditableFlagSpecifier); }
		}

		// Property constant for DataType Name
		public static IPropertySpecifier NameSpecifier
		{
			get
			{
				// Passes String.Empty as the lookup together with the Name element.
				// CommentSpecifier uses the same lookup, so only the element argument tells the
				// two apart.
				if (sNameSpecifier == null)
					sNameSpecifier = PropertyObjectCollectionBase.GetPropertySpecifier(String.Empty, PropertyObjectElements.PropObjElement_Name);
				return sNameSpecifier;
			}
		}
		public virtual IPropertyValueAccessor NameAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(NameSpecifier); }
		}

		// Property constant for DataType Comment
		public static IPropertySpecifier CommentSpecifier
		{
			get
			{
				// Same lookup as NameSpecifier but with the Comment element. It is cached in a
				// separate field, so the two never share an object.
				if (sCommentSpecifier == null)
					sCommentSpecifier = PropertyObjectCollectionBase.GetPropertySpecifier(String.Empty, PropertyObjectElements.PropObjElement_Comment);
				return sCommentSpecifier;
			}
		}
		public virtual IPropertyValueAccessor CommentAccessor
		{
			get { return ((PropertySource)this).GetPropertyAccessor(CommentSpecifier); }
		}

		// Method constant for CanChangeStepType
		private static CanChangeStepTypeMethodSpecifier CanChangeStepTypeSpecifier
		{
			// Private, unlike the property specifiers, so outside code reaches this method only
			// through CanChangeStepTypeInvoker.
			get
			{
				if (sCanChangeStepTypeSpecifier == null)
					sCanChangeStepTypeSpecifier = new CanChangeStepTypeMethodSpecifier();
				return sCanChangeStepTypeSpecifier;
			}
		}
		/// <summary>
		/// Goes through the base's GetNonModifyingMethodInvoker rather than GetPropertyAccessor,
		/// passing the lazily created method specifier.
		/// </summary>
		public virtual NonModifyingMethodInvoker CanChangeStepTypeInvoker
		{
			get { return GetNonModifyingMethodInvoker(CanChangeStepTypeSpecifier); }
		}

		/// <summary>
		/// Hook for the base class. It reads the value of StepTypeAccessor and converts it with as,
		/// so a null value, or a value of another type, yields null instead of throwing. Callers
		/// must handle null.
		/// </summary>
		protected override StepType GetStepType()
		{
			return StepTypeAccessor.Value as StepType;
		}

		/// <summary>
		/// Same conversion as GetStepType but through AdapterAccessor: a value that is not an
		/// Adapter comes back as null rather than raising an exception.
		/// </summary>
		protected override Adapter GetAdapter()
		{
			return AdapterAccessor.Value as Adapter;
		}
	}
}
