/*
 * Refreshes the LabVIEW step settings panel from the selected steps and loads VI information for
 * them, either on the calling thread or on a background worker. RefreshContents is the main path:
 * it updates the path controls for the current call type, posts errors and the override warning,
 * and refreshes the parameter panel. It then loads VI information directly during undo or redo, or
 * starts the worker, whose DoBackgroundWork runs the same per-step load. Both paths end in
 * RefreshAfterLoadVIInfoCompletes, which posts errors, sets the parameter panel's read-only state
 * and clears cached module data before RefreshControls. mRefreshingContents stays true while
 * contents are refreshed and is reset in finally blocks.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using Thread = System.Threading.Thread;

namespace ModuleUI
{
  public partial class StepLVModuleSettingsCtrl : StepModuleSettingsCtrlBase, NationalInstruments.TestStand.TSUtils.IHelpSupport
  {
    #region properties

    /// <summary>
    /// Uses an as cast, so the result is null when the selection's module collection is not a
    /// LabVIEWModuleCollection.
    /// </summary>
    private LabVIEWModuleCollection Modules
    {
      get { return SelectedSteps.Modules as LabVIEWModuleCollection; }
    }

    /// <summary>
    /// Returns false at the first execution that is running and is not a controller. An empty
    /// collection, or one where only controller executions run, gives true.
    /// </summary>
    bool OnlyControllerExecutionIsRunning(Executions executions)
    {
      ExecutionRunStates executionState;
      ExecutionTerminationStates terminationState;
      foreach(Execution execution in executions)
      {
        execution.GetStates(out executionState, out terminationState);
        if(executionState == ExecutionRunStates.ExecRunState_Running
          && !execution.IsController)
          return false;
      }
      return true;
    }

    /// <summary>
    /// Takes executions from TSApplication's manager or, when TSApplication is null, from the
    /// foreground modeless application manager option. With executions, editing is allowed when
    /// none run or only controllers run; for example, two running executions with one
    /// non-controller give false. Without executions, the answer is the inverse of the edit
    /// manager's read-only flag.
    /// </summary>
    internal bool AllowEditingVI()
    {
      bool flag = false;
      Executions executions = null;
      if(TSApplication != null)
      {
        executions = TSApplication.ApplicationManager.Executions;
      }
      else
      {
        // The as cast yields null when the option holds something else, which leads to the
        // read-only fallback below.
        ApplicationMgr appMgr = Engine.GetInternalOption(InternalOptions.InternalOption_ForegroundModelessApplicationMgr) as ApplicationMgr;
        if(appMgr != null)
          executions = appMgr.Executions;
      }

      if(executions != null)
      {
        flag = executions.NumRunning == 0 || OnlyControllerExecutionIsRunning(executions);
      }
      else
        flag = !SelectedSteps.EditManager.ReadOnly;
      return flag;
    }

    public override void RefreshAppearance()
    {
      // Clearing the cached compatibility value makes the TryGetValue further down read it again.
      Modules.IsPrototypeIncompatibleAccessor.ClearCachedData();
      mProjectPathControl.RefreshControlValue();
      // Only the path control that matches the call type is refreshed; other call types refresh
      // just the project path.
      LabVIEWCallTypes callType = ModuleCallType;
      if(callType == LabVIEWCallTypes.LabVIEWCallType_VI)
      {
        mVIPathControl.RefreshControlValue();
      }
      else if(LabVIEWCallTypes.LabVIEWCallType_Method == callType)
      {
        mClassPathControl.RefreshControlValue();
      }
      else if(LabVIEWCallTypes.LabVIEWCallType_PropertyNode == callType)
      {
        mPropertyNodePathControl.RefreshControlValue();
      }

      SetOverrideWarningIfRequired();

      // No prototype check is made while the server is marked not responding.
      if(LabVIEWNotResponding == false)
      {
        string msg = mErrorHandler.GetError();
        // An existing error is replaced only when there is none or when it already holds one of
        // the two prototype messages; any other error stays shown.
        if(string.IsNullOrEmpty(msg) ||
          msg.Contains(Translator.Translate("VI_PROTOTYPE_MISMATCH_TOOLTIP")) ||
          msg.Contains(Translator.Translate("VIS_USING_OLD_PROTOTYPE")))
        {
          mErrorHandler.ClearError(ErrorHandler.LVErrorCategories.LOAD_VI_FAILED);
          LabVIEWAdapter labviewAdapter = Engine.GetAdapterByKeyName("G Flexible VI Adapter") as LabVIEWAdapter;
          bool isEditor = labviewAdapter.IsCurrentLabVIEWServerAnEditor;
          bool isLVActiveXServerConnValid = labviewAdapter.IsLabVIEWActiveXServerConnectionValid;
          // The check runs unless the server is an editor whose ActiveX connection is not valid.
          if(!isEditor || isLVActiveXServerConnValid)
          {
            bool prototypeMismatch;
            // A value that cannot be read counts as a mismatch, just like a true mismatch.
            if((Modules.IsPrototypeIncompatibleAccessor.TryGetValue(out prototypeMismatch) == false) || prototypeMismatch)
            {
              string errMsg;
              if(!VIUsingUnsupportedPrototype())
              {
                errMsg = Translator.Translate("VI_PROTOTYPE_MISMATCH_TOOLTIP");
              }
              else
              {
                errMsg = Translator.Translate("VIS_USING_OLD_PROTOTYPE");
              }
              // In read-only mode the reload hint is left off and the read-only flag is passed on
              // to SetError.
              bool isReadOnly = SelectedSteps.EditManager.ReadOnly;
              if(!isReadOnly)
              {
                errMsg += "\n" + Translator.Translate("RELOAD_VI_PROTOTYPE");
              }
              mErrorHandler.SetError(errMsg,
                                     ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, isReadOnly);
            }
          }
        }
      }

      base.RefreshAppearance();
      EnableControls(true);
    }

    /// <summary>
    /// Before initialization finishes, the focus request is stored as a delegate and false is
    /// returned. Each call overwrites the field, so only the latest request is kept.
    /// </summary>
    public override bool PreGotoChildControl(ControlLocation controlLocation, int selectionStart, int selectionLength, string relativeLookupString)
    {
      if(!mLVInitialized)
      {
        mLVInitializationCompleteDelegate = delegate() { controlLocation.FocusControl(selectionStart, selectionLength, relativeLookupString); };
        return false;
      }
      else
        return base.PreGotoChildControl(controlLocation, selectionStart, selectionLength, relativeLookupString);
    }

    protected override void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
    {
      // Nothing is refreshed until initialization has finished.
      if(mLVInitialized)
      {
        try
        {
          mRefreshingContents = true;

          SetOverrideWarningIfRequired();
          mCallTypeComboBox.RefreshControlValue();
          LabVIEWCallTypes callType = ModuleCallType;

          // Refresh reasons are flags, so this is a bitwise test. A selection change clears every
          // error category before errors are recomputed.
          if((refreshReason & StepSettingsPanel.RefreshReasons.StepSelectionChanged) != 0)
          {
            mErrorHandler.ClearAllErrors();
            RefreshControls();
          }

          // The runtime-not-found error is set with true, while the not-responding error below is
          // set with false.
          if(mPanelState.GetState(StatusFlags.LVRTENotFound))
          {
              mErrorHandler.SetError(mLVRTENotAvailableErrorMessage,
                ErrorHandler.LVErrorCategories.LV_NOT_RESPONDING, true);
          }
          if(LabVIEWNotResponding)
          {
            mErrorHandler.SetError(mCachedLVServerErrorMessage + Translator.Translate("LV_SERVER_NOT_RESPONDING"),
                                   ErrorHandler.LVErrorCategories.LV_NOT_RESPONDING, false);
          }
          if(mUpdatePathControls)
          {
            // Each path control gets the current sequence file before it refreshes. The cached
            // absolute paths are cleared first so that relative paths resolve against that file.
            mProjectPathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
            mProjectPathControl.RefreshControlValue();
            if(callType == LabVIEWCallTypes.LabVIEWCallType_VI)
            {
              mVIPathControl.ClearVIAbsolutePathCachedData();
              mVIPathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
              mVIPathControl.RefreshControlValue();
            }
            else if(LabVIEWCallTypes.LabVIEWCallType_Method == callType)
            {
              mClassPathControl.ClearClassAbsolutePathCachedData();
              mClassPathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
              mClassPathControl.RefreshControlValue();

              // The member list is refilled only while mRefreshingClassMembers is set.
              if(mRefreshingClassMembers)
                FillMembersComboBox();
            }
            else if(LabVIEWCallTypes.LabVIEWCallType_PropertyNode == callType)
            {
              mClassPathControl.ClearClassAbsolutePathCachedData();
              mClassPathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
              mClassPathControl.RefreshControlValue();

              mPropertyNodePathControl.Text = CreatePropertyNodeStepDescription(); // For refreshing synchronously.
              mPropertyNodePathControl.RefreshControlValue();
            }
          }

          mCurrentLVHelpPaneCtrl.RefreshControlValue(SelectedSteps);

          // The as cast leaves Context null when the edit context is not a PropertyObject.
          mParametersPropertyPanelControl.Context = SelectedSteps.EditManager.EditContext as PropertyObject;

          if(SupportsParameterLogging)
          {
            // Clear the 'Log' property of the parameters cached.
            // The 'Log' property might have changed from 'True' to 'Module' causing different results to be returned at the module level.
            // This is only an issue for the Store property checkbox in the property panel.
            // There are no other properties to clear the cache for by chance that are dependent on the LabVIEW module.
            // Hint: So far as the IsNewParameter property is dependent on the step parameters.
            PropertyPanelCellBinder prop = (PropertyPanelCellBinder)mParameterPanelManager.GetPropertyPanelCell(ColumnId.Log);
            // Each parameter's cached Log value is cleared, so the refresh below reads it again.
            for(int i = 0; i < Modules.Parameters.Count; i++)
              Modules.Parameters[i].GetPropertyAccessor(prop.PropertySpecifier).ClearCachedData();
          }

          using(new AutoWaitCursor())
            mParameterPanelManager.RefreshContents(Modules.Parameters);

          // On switch of the parameters tab from the advanced tab in dialog mode.
          bool loadVI = true;
          // In dialog mode this one-shot flag skips the VI load once and is then reset, so the
          // next refresh loads again.
          if(mIsDialogMode && mDialogTabSwitchDoesNotRequireToLoadVI)
          {
            loadVI = false;
            mDialogTabSwitchDoesNotRequireToLoadVI = false;
          }

          // The panel stays read-only until RefreshAfterLoadVIInfoCompletes sets the state from
          // the load result.
          if(loadVI)
          {
            // Go into ReadOnly mode until the VI information is obtained
            mParametersPropertyPanelControl.ReadOnly = true;
          }

          SetHelpControl();
          RefreshModelessForm(mAdvanceSettingFormId);
          RefreshModelessForm(mModuleOverrideSettingsFormId);

          bool startBackgroundWorker = false;
          if(loadVI)
          {
            // Loading runs while the server responds, or when the panel has just become visible,
            // which retries a server that was marked not responding.
            if(!LabVIEWNotResponding || (refreshReason & StepSettingsPanel.RefreshReasons.BecameVisibleToUser) != 0)
            {
              bool executingUndoOrRedo = SelectedSteps.EditManager.ExecutingUndoOrRedo;

              mErrorHandler.ClearError(ErrorHandler.LVErrorCategories.LOAD_VI_FAILED);

              // The property node configuration check is made only when exactly one step is
              // selected.
              if((callType == LabVIEWCallTypes.LabVIEWCallType_PropertyNode) && (SelectedSteps.Count == 1))
              {
                LabVIEWModule propertyNodeModule = SelectedSteps[0].Module as LabVIEWModule;
                if(ModuleContainsValidPropertyNodeConfiguration(propertyNodeModule) == false)
                {
                  mErrorHandler.SetError(Translator.Translate("PROPERTY_NODE_ERROR_INCOMPLETE_CONFIGURATION"), ErrorHandler.LVErrorCategories.PROPERTY_NODE_SCRIPTING_FAILED, false);
                }
                else
                {
                  mErrorHandler.ClearError(ErrorHandler.LVErrorCategories.PROPERTY_NODE_SCRIPTING_FAILED);
                }
              }

              bool prototypeMismatch;
              // VI information is loaded only when the compatibility value is readable and shows
              // no mismatch. Otherwise the mismatch error is posted and the controls are refreshed
              // without loading.
              if(Modules.IsPrototypeIncompatibleAccessor.TryGetValue(out prototypeMismatch) && !prototypeMismatch)
              {
                // During undo or redo the load runs on this thread; otherwise it is handed to the
                // background worker after the finally block.
                startBackgroundWorker = (executingUndoOrRedo == false);
                if(startBackgroundWorker == false)
                {
                  try
                  {
                    mCurrentLVHelpPaneCtrl.LoadingVIInformation = true;
                    LoadVIInfoResult loadVIInfoResult = LoadVIInfo();
                    RefreshAfterLoadVIInfoCompletes(loadVIInfoResult, null);
                  }
                  catch(Exception exception)
                  {
                    // An exception from the synchronous load takes the same completion path as a
                    // worker exception.
                    RefreshAfterLoadVIInfoCompletes(null, exception);
                  }
                }
              }
              else
              {
                string msg;
                if(!VIUsingUnsupportedPrototype())
                {
                  msg = Translator.Translate("VI_PROTOTYPE_MISMATCH_TOOLTIP");
                }
                else
                {
                  msg = Translator.Translate("VIS_USING_OLD_PROTOTYPE");
                }
                bool isReadOnly = SelectedSteps.EditManager.ReadOnly;
                if(!isReadOnly)
                {
                  msg += "\n" + Translator.Translate("RELOAD_VI_PROTOTYPE");
                }
                mErrorHandler.SetError(msg,
                                       ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, isReadOnly);
                RefreshControls();

              }
            }
          }

          // OK, Cancel and the Advanced tab stay disabled until one of the background completion,
          // cancel or exception handlers re-enables them.
          if(startBackgroundWorker)
          {
            mCurrentLVHelpPaneCtrl.LoadingVIInformation = true;
            SetDialogControlsEnabledState(false);
            StartBackgroundWorker(SelectedSteps.SelectedObjects.GetCopy());
          }
        }
        finally
        {
          // Runs even when the refresh throws, so the flag cannot stay set.
          mRefreshingContents = false;
        }
      }
    }

    /// <summary>
    /// The warning is shown when the adapter-wide or the module override option is OverrideAll and
    /// the binary settings can be processed. The provider is cleared first, so a warning disappears
    /// once the condition stops holding. The icon sits at the top left of the VI path control with
    /// zero padding.
    /// </summary>
    void SetOverrideWarningIfRequired()
    {
      bool showWarning = ((((Engine.GetAdapterByKeyName("G Flexible VI Adapter") as LabVIEWAdapter).OverrideModuleOptions == LabVIEWModuleOverrideOptions.LabVIEWModuleOverrideOptions_OverrideAll) ||
                          (ModuleOverrideOption == LabVIEWModuleOverrideOptions.LabVIEWModuleOverrideOptions_OverrideAll)) &&
                          CanProcessBinarySettings());

      mOverrideSettingsWarningProvider.Clear();

      mOverrideSettingsWarningProvider.SetIconAlignment(mVIPathControl, ErrorIconAlignment.TopLeft);
      mOverrideSettingsWarningProvider.SetIconPadding(mVIPathControl, 0);

      if(showWarning)
        mOverrideSettingsWarningProvider.SetError(mVIPathControl,
                                                    Translator.Translate("MODULE_OVERRIDEN", "STEP_MODULE_LABVIEW_SETTINGS"), true);
    }

    /// <summary>
    /// Gives true only for VI and Method call types, when the VI or class is not in a packed
    /// library and the matching override binary path is not empty. Every other call type gives
    /// false.
    /// </summary>
    bool CanProcessBinarySettings()
    {
      bool canProcess = false;
      switch((LabVIEWCallTypes)ModuleCallType)
      {
        case LabVIEWCallTypes.LabVIEWCallType_VI:
          canProcess = !PanelState.GetState(StatusFlags.VIInPackedLibrary);
          canProcess &= !MiscUtil.IsEmpty(OverrideBinaryVIPath);
          break;
        case LabVIEWCallTypes.LabVIEWCallType_Method:
          canProcess = !PanelState.GetState(StatusFlags.VIInClassInPackedLibrary);
          canProcess &= !MiscUtil.IsEmpty(OverrideBinaryClassPath);
          break;
        default:
          break;
      }
      return canProcess;
    }

    /// <summary>
    /// A null accessor value maps to an empty string, so the emptiness check above needs no null
    /// test.
    /// </summary>
    string OverrideBinaryVIPath
    {
      get
      {
        object value = Modules.OverrideBinaryVIPathAccessor.Value;
        if(value == null)
          return string.Empty;
        return (string)value;
      }
    }

    string OverrideBinaryClassPath
    {
      get
      {
        object value = Modules.OverrideBinaryClassPathAccessor.Value;
        if(value == null)
          return string.Empty;
        return (string)value;
      }
    }

    /// <summary>
    /// A null accessor value maps to NoOverride.
    /// </summary>
    internal LabVIEWModuleOverrideOptions ModuleOverrideOption
    {
      get
      {
        object value = Modules.OverrideModuleOptionsAccessor.Value;
        if(value == null)
          return LabVIEWModuleOverrideOptions.LabVIEWModuleOverrideOptions_NoOverride;
        return (LabVIEWModuleOverrideOptions)value;
      }
    }

    /// <summary>
    /// A module counts as having a VI when one is attached or its VI path is not empty.
    /// </summary>
    bool ModuleContainsVI(LabVIEWModule module)
    {
      return module.VIAttached || !string.IsNullOrEmpty(module.VIPath);
    }

    /// <summary>
    /// The configuration is valid when there is no node library name, or when a VI is present. For
    /// example, a library name with an empty path and nothing attached is invalid.
    /// </summary>
    private bool ModuleContainsValidPropertyNodeConfiguration(LabVIEWModule module)
    {
      return string.IsNullOrEmpty(module.NodeLibraryName) || ModuleContainsVI(module);
    }

    /// <summary>
    /// Cancels any running background load first. The internal option is forced to true when
    /// parameter changes are not shown, and its old value is restored in finally. COM errors are
    /// returned rather than thrown, so the parameter panel is still refreshed and the error posted
    /// before the final content refresh.
    /// </summary>
    void ReloadVI(IUndoControl controlToBlink, bool resetParameters, bool showParameterChanges)
    {
      CancelBackgroundWorker();

      using(new AutoWaitCursor())
      {
        bool loadForNewPrototype = controlToBlink == null; // when called from prototype panel, prototype config doesn't match module config yet

        InternalOptions option = InternalOptions.InternalOption_DetectExpressVIParameterChangesDuringPrototyping;
        bool detectExpressVIParamChangesOld = (bool)Engine.GetInternalOption(option);
        COMException exception;
        try
        {
          if(!showParameterChanges)
            Engine.SetInternalOption(option, true);
          Modules.LoadLVPrototypeInvoker.InvokeEx(controlToBlink, COMExceptionHandlingOption.CatchAndReturn, out exception, loadForNewPrototype, resetParameters);
        }
        finally
        {
          Engine.SetInternalOption(option, detectExpressVIParamChangesOld);
        }

        mParameterPanelManager.RefreshContents(Modules.Parameters);

        if(exception != null)
        {
          // For code -18002 the message gets an added translated line in which %1 is replaced by
          // the current server version.
          if(exception.ErrorCode == -18002)
          {
            LabVIEWAdapter laAdapter = Engine.GetAdapterByKeyName("G Flexible VI Adapter") as LabVIEWAdapter;
            string langVer = "\n" + Translator.Translate("CHECK_IF_70_OR_GREATER_INSTALLED", "FLEXG_ADAPTER");
            langVer = langVer.Replace("%1", laAdapter.CurrentLabVIEWServerVersion);
            mErrorHandler.SetError(exception.Message + langVer, ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, true);
          }
          else
            mErrorHandler.SetError(exception, ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, true, false);
        }
      }

      RefreshContents();
    }

    /// <summary>
    /// Returns true when any selected step was configured with the old checksum and the version
    /// that will run its VI is at least 23.0. For example, "23.0" gives true and "21.0" gives
    /// false; steps without the old checksum are not checked.
    /// </summary>
    bool VIUsingUnsupportedPrototype()
    {
      Version unSupportedVersion = new Version(23, 0);
      foreach(Step step in SelectedSteps)
      {
        LabVIEWModule labviewModule = step.Module as LabVIEWModule;
        if(labviewModule.ConfiguredWithOldChecksum)
        {
          if(new Version(labviewModule.LabVIEWVersionThatWillBeUsedToRunVI) >= unSupportedVersion)
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Loads on the calling thread. Every step is loaded, and a single failed load marks the whole
    /// result as a prototype mismatch.
    /// </summary>
    LoadVIInfoResult LoadVIInfo()
    {
      LoadVIInfoResult loadVIInfoResult = new LoadVIInfoResult();

      foreach(Step step in SelectedSteps)
      {
        if(!(step.Module as LabVIEWModule).LoadVIInfo())
          loadVIInfoResult.mPrototypeMatches = false;
      }

      return loadVIInfoResult;
    }

    /// <summary>
    /// A COM exception goes straight to the error handler and leaves errorMsg empty. Any other
    /// exception, a null result or a mismatch sets errorMsg. viAffected first serves as the
    /// SetError flag: true for exceptions and a null result, the read-only state for a mismatch. It
    /// is then recomputed for the panel.
    /// </summary>
    void RefreshAfterLoadVIInfoCompletes(LoadVIInfoResult loadVIInfoResult, Exception exception)
    {
      string errorMsg = string.Empty;
      bool viAffected = true;

      mCurrentLVHelpPaneCtrl.LoadingVIInformation = false;

      //show error message
      if(exception != null)
      {
        COMException comException = exception as COMException;
        if(comException != null)
        {
          mErrorHandler.SetError(comException, ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, true, false);
        }
        else
        {
          errorMsg = exception.Message;
        }
      }
      else if(loadVIInfoResult == null)
      {
        errorMsg = Translator.Translate("LOAD_VI_INFO_FAILED");
      }
      else if(!loadVIInfoResult.mPrototypeMatches)
      {
        viAffected = SelectedSteps.EditManager.ReadOnly;
        errorMsg = Translator.Translate("VI_PROTOTYPE_MISMATCH_TOOLTIP");
        // The reload hint is added only when the step is editable.
        if(!viAffected)
        {
          errorMsg = errorMsg + "\n" + Translator.Translate("RELOAD_VI_PROTOTYPE");
        }
      }

      if(!string.IsNullOrEmpty(errorMsg))
      {
        mErrorHandler.SetError(errorMsg, ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, viAffected);
      }

      bool showingError = !string.IsNullOrEmpty(errorMsg);
      viAffected = SelectedSteps.EditManager.ReadOnly || LabVIEWNotResponding;
      // The parameter panel is read-only when editing is read-only, the server is not responding,
      // or a message was posted.
      mParametersPropertyPanelControl.ReadOnly = viAffected || showingError;

      // Cached VI path, help and parameter values are cleared so that RefreshControls reads fresh
      // values.
      mVIPathControl.ClearVIAbsolutePathCachedData();
      Modules.HelpPictureAccessor.ClearCachedData();
      Modules.HelpFilePathAccessor.ClearCachedData();
      Modules.HelpContextAccessor.ClearCachedData();
      Modules.Parameters.ClearCachedData();
      RefreshControls();
    }

    protected override void DoBackgroundWork(StepSettingsPanel.BackgroundWorkArgs workerArgument)
    {
      ISelectedObjects selectedSteps = workerArgument.Argument as ISelectedObjects;

      LoadVIInfoResult loadVIInfoResult = new LoadVIInfoResult();
      // The worker waits 400 ms before loading.
      Thread.Sleep(400);

      foreach(Step step in selectedSteps)
      {
        if(!(step.Module as LabVIEWModule).LoadVIInfo())
          loadVIInfoResult.mPrototypeMatches = false;

        // Do cancel check after "atomic" operation to avoid inconsistent state.
        if(workerArgument.CancellationPending)
          break;
      }

      workerArgument.Result = loadVIInfoResult;
    }

    protected void SetDialogControlsEnabledState(bool state)
    {
      // Outside dialog mode these buttons and the Advanced tab are left untouched.
      if(mIsDialogMode)
      {
        mOKButton.Enabled = state;
        mCancelButton.Enabled = state;
        mAdvancedTab.Enabled = state;
      }
    }

    protected override void OnBackgroundWorkCancelled(object workerResult)
    {
      // On cancellation no result is applied; only the dialog controls are re-enabled.
      SetDialogControlsEnabledState(true);
    }

    protected override void OnBackgroundWorkCompleted(object workerResult)
    {
      LoadVIInfoResult loadviInfoResult = (LoadVIInfoResult)workerResult;
      RefreshAfterLoadVIInfoCompletes(loadviInfoResult, null);
      SetDialogControlsEnabledState(true);
    }

    protected override void OnBackgroundWorkException(Exception exception, object workerResult)
    {
      RefreshAfterLoadVIInfoCompletes(null, exception);
      SetDialogControlsEnabledState(true);
    }

    void RefreshControls()
    {
      // Returns without any change when there is no selection.
      if(SelectedSteps == null)
        return;

      using(new AutoWaitCursor())
      {
        try
        {
          mRefreshingContents = true;
          mParameterPanelManager.RefreshContents(Modules.Parameters);
        }
        finally
        {
          mRefreshingContents = false;
        }
      }

      PopulateHelpControl();
      EnableControls(false);
    }

    /// <summary>
    /// Images change only on a state transition. mBrowsingVIs is true while the plain browse images
    /// are shown and false while the project images are shown.
    /// </summary>
    void UpdateVIBrowseButtonImage(bool projectSupportIsEnabled)
    {
      if(projectSupportIsEnabled)
      {
        if(mBrowsingVIs)
        {
          mVIPathControl.BrowseButtonImage = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_BrowseLVProject.ico"];
          mCreateVIButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_UpdateLVProject.ico"];
          mBrowsingVIs = false;
        }
      }
      else
      {
        if(!mBrowsingVIs)
        {
          mVIPathControl.BrowseButtonImage = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Browse.ico"];
          mCreateVIButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_VICreateCode.ico"];
          mBrowsingVIs = true;
        }
      }
    }

    /// <summary>
    /// Uses the same transition pattern as the VI images, but delegates the change to the class
    /// path control.
    /// </summary>
    void UpdateClassBrowseButtonImage(bool projectSupportIsEnabled)
    {
      if(projectSupportIsEnabled)
      {
        if(mBrowsingClasses)
        {
          mClassPathControl.UpdateControlsForProjectSearch(true);
          mBrowsingClasses = false;
        }
      }
      else
      {
        if(!mBrowsingClasses)
        {
          mClassPathControl.UpdateControlsForProjectSearch(false);
          mBrowsingClasses = true;
        }
      }
    }

    /// <summary>
    /// Uses the same transition pattern for the member browse button.
    /// </summary>
    void UpdateMemberBrowseButtonImage(bool projectSupportIsEnabled)
    {
      if(projectSupportIsEnabled)
      {
        if(mBrowsingMembers)
        {
          mBrowseMemberButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_BrowseLVProject.ico"];
          mBrowsingMembers = false;
        }
      }
      else
      {
        if(!mBrowsingMembers)
        {
          mBrowseMemberButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_BrowseLVMember.ico"];
          mBrowsingMembers = true;
        }
      }
    }

    /// <summary>
    /// Finds the first ".lvlibp" regardless of case and returns the path up to and including it.
    /// For example, "C:\a\Lib.LVLIBP\x.vi" gives "C:\a\Lib.LVLIBP" and true; with no match, the out
    /// value is "" and the result is false.
    /// </summary>
    internal bool IsFileInLVLIBP(string path, out string lvlibpPath)
    {
      lvlibpPath = "";
      string lvlibSuffix = ".lvlibp";

      int lvlibIndex = path.IndexOf(lvlibSuffix, StringComparison.OrdinalIgnoreCase);

      if(lvlibIndex >= 0)
        lvlibpPath = path.Substring(0, lvlibIndex + lvlibSuffix.Length);

      return lvlibpPath != "";
    }

    /// <summary>
    /// With the cached flag requested, this returns the stored value. Otherwise it queries the
    /// server, records whether the server was blocked as the not-responding state, and updates the
    /// cache.
    /// </summary>
    void GetClassSupport(bool useClassSupportCachedValue, ref bool configuredLVServerVersionSupportsClasses)
    {
      configuredLVServerVersionSupportsClasses = mConfiguredLVServerVersionSupportsClasses;

      if(!useClassSupportCachedValue)
      {
        bool LVIsBlocked = false;
        configuredLVServerVersionSupportsClasses = LabVIEWUtils.ConfiguredLVServerVersionSupportsClasses(Engine, ref LVIsBlocked);
        mPanelState.SetLVNotResponding(LVIsBlocked);
        mConfiguredLVServerVersionSupportsClasses = configuredLVServerVersionSupportsClasses;
      }
    }

    /// <summary>
    /// Works like GetClassSupport, but for property node support, with its own cache field.
    /// </summary>
    void GetPropertyNodeSupport(bool usePropertyNodeSupportCachedValue, ref bool configuredLVServerVersionSupportsPropertyNode)
    {
      configuredLVServerVersionSupportsPropertyNode = mConfiguredLVServerVersionSupportsPropertyNode;

      if(!usePropertyNodeSupportCachedValue)
      {
        bool LVIsBlocked = false;
        configuredLVServerVersionSupportsPropertyNode = LabVIEWUtils.ConfiguredLVServerVersionSupportsPropertyNode(Engine, ref LVIsBlocked);
        mPanelState.SetLVNotResponding(LVIsBlocked);
        mConfiguredLVServerVersionSupportsPropertyNode = configuredLVServerVersionSupportsPropertyNode;
      }
    }

    #endregion
  }
}
