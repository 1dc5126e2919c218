/*
 * Handles user actions on the LabVIEW NXG step settings panel: the code and project buttons, edits
 * to the path controls, parameter default-value checkboxes, docking of the help pane and the
 * property node dialog. Most button handlers disable their button and call an invoker on the
 * shared Modules collection. They then call RefreshContents so the panel shows the new module
 * state, and send any exception to mErrorHandler. The mRefreshingContents flag is shared by the
 * path and parameter handlers, so events raised while the panel refreshes itself start no second
 * refresh or prototype reload. Help text always goes to whichever pane mCurrentBLVHelpPaneCtrl
 * points at, either the docked pane or the one inside the floating form.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using System.Linq;

namespace ModuleUI {
    /// <summary>
    /// Custom Step settings control for the LabVIEWNXG step module.
    /// </summary>
    public partial class StepLabVIEWNXGModuleSettingsCtrl2020R2 : StepModuleSettingsCtrlBase, IHelpSupport {

        /// <summary>
        /// Category passed to Translator.Translate for tooltip and disabled-reason strings; the
        /// dock, undock and array-default prompts below omit it and use the translator's default
        /// lookup.
        /// </summary>
        private const string TranslationCategory = "STEP_MODULE_LVNXG_SETTINGS";

        /// <summary>
        /// Root passed to GetTestStandPath in GetTemporaryGVIImage; the help image's relative path
        /// is combined onto it.
        /// </summary>
        private const TestStandPaths IconsBasePath = (TestStandPaths)8;

        /// <summary>
        /// Only parameters whose category appears here are asked to validate their mapping in
        /// IsParameterMappingValid; every other category counts as valid without a call.
        /// </summary>
        private static readonly LabVIEWNXGParameterCategories[] CategoriesWithParameterMapping =
        {
            (LabVIEWNXGParameterCategories)3,
            (LabVIEWNXGParameterCategories)53,
            (LabVIEWNXGParameterCategories)9,
            (LabVIEWNXGParameterCategories)58
        };

        #region public Members

        internal bool ShowWarningForProjectPathChange { get; set; } = false;

        #endregion

        #region Editor View

        /// <summary>
        /// Kept in the adapter configuration under EditorViewLookup rather than in a field, so each
        /// read returns the stored setting and each write updates it directly.
        /// </summary>
        private bool IsEditorView
        {
            get { return mAdapterConfig.GetBool(EditorViewLookup); }
            set { mAdapterConfig.SetBool(EditorViewLookup, value); }
        }

        /// <summary>
        /// Returns "CHANGE_TO_RTE" while in editor view and "CHANGE_TO_DEV" otherwise;
        /// CalculateTooltip uses the result as the translation key for the toggle button.
        /// </summary>
        internal string GetToggleSettingsButtonLookupString()
        {
            string lookupString = string.Empty;
            if (IsEditorView)
                lookupString = "CHANGE_TO_RTE";
            else
                lookupString = "CHANGE_TO_DEV";
            return lookupString;
        }

        /// <summary>
        /// Uses rteModeIcon while IsEditorView is true and devModeIcon otherwise; the early return
        /// keeps the second assignment from overwriting the first.
        /// </summary>
        internal void UpdateToggleSettingsButtonImage(TSButton panelButton)
        {
            if (IsEditorView)
            {
                panelButton.Image = TSImages.ImageList.Images[rteModeIcon];
                return;
            }
            panelButton.Image = TSImages.ImageList.Images[devModeIcon];
        }

        /// <summary>
        /// Counts as enabled when the project path value is null or converts to a non-empty string;
        /// only a present value whose text is empty disables it. Examples: null gives true, ""
        /// gives false, "a" gives true.
        /// </summary>
        public bool LabVIEWNXGProjectSupportIsEnabled()
        {
            object projectPathValue = Modules.ProjectPathAccessor.Value;
            string projectPath = projectPathValue != null ? projectPathValue.ToString() : string.Empty;
            return projectPathValue == null || projectPath.Length > 0;
        }

        #endregion

        #region Tooltips

        /// <summary>
        /// Builds a tooltip from the translated base string and the configured paths, then appends
        /// at most one disabled reason on a new line. controlMask limits which panel status flags
        /// are considered, so a flag outside the mask never adds a reason.
        /// </summary>
        private string CalculateTooltip(string baseLookupString, StatusFlags controlMask)
        {
            StatusFlags flags = mPanelState.Mask(controlMask);
            string tooltip = Translator.Translate(baseLookupString, TranslationCategory);
            string reason = string.Empty;
            // Runs before the flags check, so the path lines appear even on an enabled control.
            AddConfigurationInformationIfRequired(baseLookupString, ref tooltip);
            if (flags == 0)
                return tooltip;

            // The else-if order sets precedence: with both ReadOnly and MultipleStepsSelected set,
            // only the read-only reason is shown.
            if ((flags & StatusFlags.ReadOnly) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_READONLY", TranslationCategory);
            else if ((flags & StatusFlags.RTENotAvailable) != 0)
                reason = "\n" + mBLVRTENotAvailableErrorMessage;
            else if ((flags & StatusFlags.LabVIEWNXGNotInstalled) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_LVNXG_NOT_INSTALLED", TranslationCategory);
            else if ((flags & StatusFlags.LabVIEWNXGNotResponding) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_LVNXG_NOT_RESPONDING", TranslationCategory);
            else if ((flags & StatusFlags.NotLabVIEWNXGRTE) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_NOT_LVNXG_RTE", TranslationCategory);
            else if ((flags & StatusFlags.NotLabVIEWNXGEditor) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_NOT_LVNXG_EDITOR", TranslationCategory);
            else if ((flags & StatusFlags.MultipleStepsSelected) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_MULTIPLE_STEPS_SELECTED", TranslationCategory);
            else if ((flags & StatusFlags.MultipleProjectPathsSelected) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_MULTIPLE_PROJECT_PATH_SELECTED", TranslationCategory);
            else if ((flags & StatusFlags.MultipleGllPathsSelected) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_MULTIPLE_GLL_PATH_SELECTED", TranslationCategory);
            else if ((flags & StatusFlags.MultipleVIPathsSelected) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_MULTIPLE_LVNXGVI_PATH_SELECTED", TranslationCategory);
            else if ((flags & StatusFlags.CannotCreateCode) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_CANNOT_CREATE_CODE", TranslationCategory);
            else if ((flags & StatusFlags.CannotEditCode) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_CANNOT_EDIT_CODE", TranslationCategory);
            else if ((flags & StatusFlags.InvalidProjectPath) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_INVALID_PROJECT_PATH", TranslationCategory);
            else if ((flags & StatusFlags.ProjectNotFound) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_PROJECT_NOT_FOUND", TranslationCategory);
            else if ((flags & StatusFlags.GllNotFound) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_GLL_NOT_FOUND", TranslationCategory);
            else if ((flags & StatusFlags.InvalidVIPath) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_INVALID_LVNXGVI_PATH", TranslationCategory);
            else if ((flags & StatusFlags.InvalidGllPath) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_INVALID_GLL_PATH", TranslationCategory);
            else if ((flags & StatusFlags.ProjectNotUsed) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_PROJECT_NOT_USED", TranslationCategory);
            else if ((flags & StatusFlags.ProjectInUse) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_PROJECT_IN_USE", TranslationCategory);
            else if ((flags & StatusFlags.VIHelpDocumentation) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_LVNXGVI_HELP_DOCUMENTATION", TranslationCategory);
            else if ((flags & StatusFlags.GllMismatch) != 0)
                reason = "\n" + Translator.Translate("DISABLED_REASON_GLL_MISMATCH", TranslationCategory);

            // If the masked flags are non-zero but match none of the tests above, reason stays
            // empty and the bare tooltip is returned.
            return tooltip + reason;
        }

        /// <summary>
        /// Adds "label path" lines for the paths that matter to a button. The create/edit code
        /// buttons get the project and GLL paths, the create/edit project buttons get only the
        /// project path, and any other lookup string adds nothing. Empty paths are skipped.
        /// Example: with a project path set and an empty GLL path, the edit VI tooltip gains one
        /// line, the project label followed by that path.
        /// </summary>
        private void AddConfigurationInformationIfRequired(string baseLookupString, ref string tooltip)
        {
            if (baseLookupString == "CHANGE_CREATE_CODE" || baseLookupString == "EDIT_LVNXGVI")
            {
                if (!string.IsNullOrEmpty(mProjectPathControl.AbsolutePath))
                    tooltip = tooltip + string.Format("\n{0} {1}", mProjectPathLabel.Text, mProjectPathControl.AbsolutePath);
                if (!string.IsNullOrEmpty(mGllPathControl.AbsolutePath))
                    tooltip = tooltip + string.Format("\n{0} {1}", mGllPathLabel.Text, mGllPathControl.AbsolutePath);
            }
            else if (baseLookupString == "CREATE_PROJECT" || baseLookupString == "EDIT_PROJECT")
            {
                if (!string.IsNullOrEmpty(mProjectPathControl.AbsolutePath))
                    tooltip = tooltip + string.Format("\n{0} {1}", mProjectPathLabel.Text, mProjectPathControl.AbsolutePath);
            }
        }

        #endregion

        #region Code and Project Buttons

        /// <summary>
        /// Disables the button while EditGVI runs so it cannot be clicked again meanwhile;
        /// exceptions are reported to mErrorHandler under LOAD_GVI_FAILED.
        /// </summary>
        private void mEditGVIButton_Click(object sender, EventArgs e)
        {
            try
            {
                mEditGVIButton.Enabled = false;
                EditGVI();
                mEditGVIButton.Enabled = true;
            }
            catch (Exception ex)
            {
                mErrorHandler.SetError(ex, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, true);
            }
        }

        /// <summary>
        /// Wraps the code edit in the engine's modal-dialog notifications; the finally makes sure
        /// NotifyEndOfModalDialog runs with the id from the start call even when EditBLVCode
        /// throws.
        /// </summary>
        private void EditGVI()
        {
            int modalId = 0;
            try
            {
                bool shouldAbort;
                modalId = Engine.NotifyStartOfModalDialogEx(SelectedSteps.EditManager.EditContext, out shouldAbort);
                mModuleQualifiedNamePathControl.EditBLVCode();
            }
            finally
            {
                Engine.NotifyEndOfModalDialog(modalId);
            }
        }

        /// <summary>
        /// Same disable/call/re-enable pattern as the edit VI button, and errors go to the same
        /// LOAD_GVI_FAILED category.
        /// </summary>
        private void mEditProjectButton_Click(object sender, EventArgs e)
        {
            try
            {
                mEditProjectButton.Enabled = false;
                EditProject();
                mEditProjectButton.Enabled = true;
            }
            catch (Exception ex)
            {
                mErrorHandler.SetError(ex, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, true);
            }
        }

        /// <summary>
        /// The invoker gets the button as the first argument and null as the second; the panel is
        /// refreshed only when the call returns true.
        /// </summary>
        private void EditProject()
        {
            if ((bool)Modules.EditProjectInvoker.Invoke(new object[] { mEditProjectButton, null }))
                RefreshContents();
        }

        /// <summary>
        /// Uses the same flag combination (true, false, true) as the module path commit and
        /// property node scripting, with this button as the initiating control.
        /// </summary>
        private void mReloadModuleButton_Click(object sender, EventArgs e)
        {
            ReloadModulePrototype(mReloadModuleButton, true, false, true);
        }

        /// <summary>
        /// Flips the stored editor-view setting and rebuilds the panel. The tooltip is computed
        /// after the flip, so its lookup string names the mode reachable from the new view.
        /// </summary>
        private void mToggleModeButton_Click(object sender, EventArgs e)
        {
            UpdateToggleSettingsButtonImage(mToggleMode);
            IsEditorView = !IsEditorView;
            mToggleMode.ToolTipText = CalculateTooltip(GetToggleSettingsButtonLookupString(), StatusFlags.StatusClear);
            RefreshContents();
        }

        /// <summary>
        /// Same disable/call/re-enable pattern as the other code and project buttons.
        /// </summary>
        private void mCreateProjectButton_Click(object sender, EventArgs e)
        {
            try
            {
                mCreateProjectButton.Enabled = false;
                CreateProject();
                mCreateProjectButton.Enabled = true;
            }
            catch (Exception ex)
            {
                mErrorHandler.SetError(ex, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, true);
            }
        }

        /// <summary>
        /// The invoker receives the button as its undo control and a one-element array seeded with
        /// false, which it may overwrite and which is read back as a bool. The panel is refreshed
        /// whatever the outcome.
        /// </summary>
        private void CreateProject()
        {
            bool created = false;
            LabVIEWNXGModuleCollection modules = Modules;
            object[] arguments = new object[1];
            arguments[0] = created;
            modules.CreateProjectInvoker.Invoke((IUndoControl)mCreateProjectButton, arguments);
            created = (bool)arguments[0];
            RefreshContents();
        }

        private void mCreateGVIButton_Click(object sender, EventArgs e)
        {
            try
            {
                mCreateGVIButton.Enabled = false;
                CreateGVI();
                mCreateGVIButton.Enabled = true;
            }
            catch (Exception ex)
            {
                mErrorHandler.SetError(ex, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, true);
            }
        }

        /// <summary>
        /// Code is created only when SelectedSteps reports that it can be; RefreshContents runs in
        /// both cases so the panel matches the steps.
        /// </summary>
        private void CreateGVI()
        {
            bool created = false;
            LabVIEWNXGModuleCollection modules = Modules;
            if ((bool)SelectedSteps.CanCreateCodeAccessor.Value)
            {
                object[] arguments = new object[1];
                arguments[0] = created;
                modules.CreateGVIInvoker.Invoke((IUndoControl)mCreateGVIButton, arguments);
                created = (bool)arguments[0];
            }
            RefreshContents();
        }

        #endregion

        #region Path Controls

        /// <summary>
        /// Forwards a COM error from the module path control to mErrorHandler, passing on the
        /// control's choice of whether to refresh the panel.
        /// </summary>
        private void mModulePathControl_ExceptionOccurred(COMException e, bool refreshContents)
        {
            mErrorHandler.SetError(e, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, true, refreshContents);
        }

        /// <summary>
        /// Refreshes only when the change did not come from a refresh already in progress.
        /// mUpdatePathControls is false just for this refresh, and the finally restores it even if
        /// RefreshContents throws.
        /// </summary>
        private void mModulePathControl_AbsolutePathChanged()
        {
            if (!mRefreshingContents)
            {
                try
                {
                    mUpdatePathControls = false;
                    RefreshContents();
                }
                finally
                {
                    mUpdatePathControls = true;
                }
            }
        }

        /// <summary>
        /// A committed module path reloads the prototype with no initiating control, except while
        /// the panel is refreshing itself.
        /// </summary>
        private void mModulePathControl_CommittedValue(object sender, EventArgs e)
        {
            if (!mRefreshingContents)
                ReloadModulePrototype(null, true, false, true);
        }

        /// <summary>
        /// Same as the module path change, except that mQualifiedNamePathControl is told about the
        /// new GLL before the panel refreshes.
        /// </summary>
        private void mGllPathControl_AbsolutePathChanged() 
        {
            if (!mRefreshingContents) 
            {
                try {
                    mUpdatePathControls = false;
                    mQualifiedNamePathControl.GLLChanged();
                    RefreshContents();
                }
                finally {
                    mUpdatePathControls = true;
                }
            }
        }
        /// <summary>
        /// CheckForGLLPathMismatch is evaluated first, so it runs even during a refresh. The reload
        /// happens only when it returns false and no refresh is in progress, and it passes false as
        /// the last flag, unlike the module path commit.
        /// </summary>
        private void mGllPathControl_CommittedValue(object sender, EventArgs e)
        {
            if (!CheckForGLLPathMismatch() && !mRefreshingContents)
                ReloadModulePrototype(null, true, false, false);
        }

        #endregion

        #region Parameters

        /// <summary>
        /// Hooks each checkbox built by the default-value cell binder to the confirmation handler,
        /// which runs before a value commits, and to the follow-up handler, which runs after; the
        /// created control is expected to be a TSCheckBox.
        /// </summary>
        private void defaultCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            TSCheckBox checkBox = e.Control as TSCheckBox;
            checkBox.CommittingValue += new CancelEventHandler(checkbox_CommittingValue);
            checkBox.CommittedValue += new EventHandler(ParameterDefaultCheckBox_CommittedValue);
        }

        /// <summary>
        /// Before a default-value checkbox commits, asks the parameter whether the change means
        /// using the default value for a whole array. A null or false result commits without a
        /// prompt. On true, a Yes/No box is shown with No as the default button, and answering No
        /// cancels the commit.
        /// </summary>
        private void checkbox_CommittingValue(object sender, CancelEventArgs e)
        {
            LabVIEWNXGParameterAccessor parameter = (sender as TSCheckBox).PropertySource as LabVIEWNXGParameterAccessor;
            INonModifyingMethodSpecifier specifier = UsingDefaultValueForWholeArrayMethodSpecifier;
            object[] arguments = new object[1];
            object result = parameter.GetNonModifyingMethodInvoker(specifier).Invoke(arguments);
            if (result != null && (bool)result)
            {
                string message = Translator.Translate("USE_DEFAULT_VALUE_FOR_ARRAY");
                string parameterCaption = parameter.ParameterCaptionAccessor.Value as string;
                // %1 and %3 both receive the parameter caption and %2 the string the invoker wrote
                // into arguments[0]; with caption "Data", both %1 and %3 become "Data".
                message = message.Replace("%1", parameterCaption);
                message = message.Replace("%2", arguments[0] as string);
                message = message.Replace("%3", parameterCaption);
                e.Cancel = MessageBox.Show(message, Translator.Translate("USE_DEFAULT_VALUE_FOR_ARRAY_CAPTION"), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No;
            }
        }

        /// <summary>
        /// Works on the top-level parameter of the edited row: clears its cached data and deletes
        /// unused array elements. It then ends the current edit and opens a new one with no
        /// initiating control before the grid is refreshed.
        /// </summary>
        private void ParameterDefaultCheckBox_CommittedValue(object sender, EventArgs e)
        {
            LabVIEWNXGParameterAccessor topParameter = GetTopParameter((sender as TSCheckBox).PropertySource as LabVIEWNXGParameterAccessor);
            topParameter.ClearCachedData();
            topParameter.GetModifyingMethodInvoker(DeleteUnusedArrayElementsInvoker).Invoke(Array.Empty<object>());
            SelectedSteps.EditManager.EndEdit();
            SelectedSteps.EditManager.BeginEdit(null);
            bool useDefaultValue = false;
            try
            {
                // Set for the grid refresh so path handlers fired by it skip their own refresh;
                // the finally clears it even on failure, before the input windows are recreated.
                mRefreshingContents = true;
                mParameterPanelManager.Refresh();
                LabVIEWNXGParameterRowData rowData = mParametersPropertyPanelControl.FirstSelectedItem as LabVIEWNXGParameterRowData;
                // Arrays are collapsed only when a parameter row is selected and its
                // UseDefaultValue reads as true.
                if (rowData != null && rowData.UseDefaultValueAccessor.TryGetValue<bool>(out useDefaultValue) && useDefaultValue)
                    CollapseAllArrays(rowData);
            }
            finally
            {
                mRefreshingContents = false;
            }
            mParametersPropertyPanelControl.RecreateInputWindows();
        }

        /// <summary>
        /// Collapses arrays under a row. An expanded array row is collapsed and its children are
        /// not visited, while any other row recurses into each child from last to first. A null
        /// row, including a child that is not a LabVIEWNXGParameterRowData, ends that branch.
        /// </summary>
        private void CollapseAllArrays(LabVIEWNXGParameterRowData rowData)
        {
            if (rowData == null)
                return;

            if (rowData.IsArray)
            {
                if (rowData.IsExpanded())
                    rowData.Collapse();
            }
            else
            {
                for (int index = rowData.GetChildCount() - 1; index >= 0; index--)
                    CollapseAllArrays(rowData.GetChild(index) as LabVIEWNXGParameterRowData);
            }
        }

        /// <summary>
        /// Returns true unless the category is listed in CategoriesWithParameterMapping and the
        /// parameter's validation method returns false. In that case description receives the text
        /// from arguments[0]. A null result counts as valid, and description stays empty whenever
        /// the result is valid.
        /// </summary>
        private static bool IsParameterMappingValid(LabVIEWNXGParameterAccessor parameterAccessor, out string description)
        {
            bool isValid = true;
            description = "";
            LabVIEWNXGParameterCategories category = (LabVIEWNXGParameterCategories)parameterAccessor.CategoryAccessor.Value;
            if (CategoriesWithParameterMapping.Contains(category))
            {
                object[] arguments = new object[1];
                object result = parameterAccessor.GetNonModifyingMethodInvoker(IsParameterMappingValidMethodSpecifier).Invoke(arguments);
                isValid = result != null ? (bool)result : true;
                if (!isValid)
                    description = arguments[0] as string;
            }
            return isValid;
        }

        /// <summary>
        /// Climbs from the first selected row through GetParentBLVData to the top-level row and
        /// returns its index. Selecting a nested element therefore still picks its top-level
        /// parameter, and -1 means no parameter row is selected.
        /// </summary>
        private int GetSelectedParameterIndex()
        {
            LabVIEWNXGParameterRowData rowData = mParametersPropertyPanelControl.FirstSelectedItem as LabVIEWNXGParameterRowData;
            LabVIEWNXGParameterRowData topRowData = rowData;
            while (rowData != null)
            {
                rowData = rowData.GetParentBLVData();
                if (rowData != null)
                    topRowData = rowData;
            }
            if (topRowData != null)
                return topRowData.GetIndex();
            return -1;
        }

        /// <summary>
        /// Shows the description of the selected top-level parameter, using the row index to index
        /// Modules.Parameters. With nothing selected, the description is empty and
        /// ParameterSelected is false.
        /// </summary>
        private void SetParameterDescription()
        {
            string description = string.Empty;
            int parameterIndex = GetSelectedParameterIndex();
            if (parameterIndex != -1)
            {
                Modules.Parameters[parameterIndex].DescriptionAccessor.TryGetValue<string>(out description);
                mCurrentBLVHelpPaneCtrl.ParameterSelected = true;
            }
            else
            {
                mCurrentBLVHelpPaneCtrl.ParameterSelected = false;
            }
            mCurrentBLVHelpPaneCtrl.ParameterDescription = description;
        }

        private void mParametersPropertyPanelControl_SelectedRowChanged(object sender, DragonNet.SelectionChangedEventArgs e)
        {
            SetParameterDescription();
        }

        #endregion

        #region Help Pane

        /// <summary>
        /// Sets up the floating help form when the base class creates it: a resizable tool window
        /// with no buttons, sized and placed from mSavedModuleLayout. Its Closing handler docks the
        /// pane back.
        /// </summary>
        protected override void OnCreatedModelessForm(int formIndex, StepSettingsForm stepSettingsForm)
        {
            if (formIndex == mBLVHelpUndockedPanelId)
            {
                _ = stepSettingsForm.SettingsPanel;
                stepSettingsForm.AllowsHorizontalResizing = true;
                stepSettingsForm.AllowsVerticalResizing = true;
                stepSettingsForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                stepSettingsForm.HasButtons = false;
                stepSettingsForm.Closing += new CancelEventHandler(BLVHelpForm_Closing);
                // Manual start position is required for the Location assignment below to take
                // effect.
                stepSettingsForm.StartPosition = FormStartPosition.Manual;
                stepSettingsForm.SettingsPanelSize = mSavedModuleLayout.FloatingHelpFormSize;
                stepSettingsForm.Location = mSavedModuleLayout.FloatingHelpFormLocation;
            }
        }

        /// <summary>
        /// Closing the floating form returns help to the embedded pane. DockHelpControl gets false
        /// because the form is already closing, and the dock button and panel visibility are then
        /// updated.
        /// </summary>
        private void BLVHelpForm_Closing(object sender, CancelEventArgs e)
        {
            mIsHelpControlDocked = true;
            DockHelpControl(false);
            SetHelpControlVisibility();
        }

        /// <summary>
        /// While docked, the button offers undocking (float icon, "UNDOCK"); while floating, it
        /// offers docking. In RTE mode the embedded help panel is always collapsed. Otherwise it is
        /// collapsed exactly when the pane is floating, since help then lives in the separate form.
        /// </summary>
        public void SetHelpControlVisibility()
        {
            if (mIsHelpControlDocked)
            {
                mDockUndockButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_float.ico"];
                mDockUndockButton.ToolTipText = Translator.Translate("UNDOCK");
            }
            else
            {
                mDockUndockButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_dock.ico"];
                mDockUndockButton.ToolTipText = Translator.Translate("DOCK");
            }
            if (IsRTE)
            {
                HelpPanelCollapsed = true;
                return;
            }
            HelpPanelCollapsed = !mIsHelpControlDocked;
        }

        /// <summary>
        /// Applies mIsHelpControlDocked: docking closes the floating form, while undocking shows
        /// it, or hides it in RTE mode. Both paths repopulate the current pane before visibility is
        /// updated.
        /// </summary>
        public void SetHelpControl()
        {
            if (mIsHelpControlDocked)
                DockHelpControl(true);
            else
                UndockHelpControl();
            SetHelpControlVisibility();
        }

        /// <summary>
        /// Makes the embedded pane current and fills it; closeForm is false only when called from
        /// the form's own Closing handler.
        /// </summary>
        public void DockHelpControl(bool closeForm)
        {
            if (closeForm)
                CloseForm(mBLVHelpUndockedPanelId);
            mCurrentBLVHelpPaneCtrl = mBLVHelpPaneCtrl;
            PopulateHelpControl();
        }

        /// <summary>
        /// In RTE mode the form is fetched and hidden instead of shown. In both modes the pane
        /// inside the form becomes current and is filled, so its content stays up to date even when
        /// not visible.
        /// </summary>
        public void UndockHelpControl()
        {
            if (!IsRTE)
                ShowForm(mBLVHelpUndockedPanelId, false);
            else
                GetForm(mBLVHelpUndockedPanelId).Hide();
            BLVHelpUndockedPanel undockedPanel = GetForm(mBLVHelpUndockedPanelId).SettingsPanel as BLVHelpUndockedPanel;
            mCurrentBLVHelpPaneCtrl = undockedPanel.HelpPane;
            PopulateHelpControl();
        }

        /// <summary>
        /// Loads the help image from under the IconsBasePath root, turning the backslashes in the
        /// relative path into the platform separator. It copies the image onto a new bitmap of the
        /// same size and resolution with a white background, so transparent areas come out white.
        /// The source image is disposed and the caller owns the returned bitmap.
        /// </summary>
        internal static System.Drawing.Bitmap GetTemporaryGVIImage(Engine engine)
        {
            string imagePath = System.IO.Path.Combine(engine.GetTestStandPath(IconsBasePath), "Icons\\NI_SequenceEditor\\StepSettings\\LabVIEWNXG_GVIHelpImage.png".Replace('\\', System.IO.Path.DirectorySeparatorChar));
            using (System.Drawing.Image sourceImage = System.Drawing.Image.FromFile(imagePath))
            {
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(sourceImage.Width, sourceImage.Height);
                bitmap.SetResolution(sourceImage.HorizontalResolution, sourceImage.VerticalResolution);
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.Clear(System.Drawing.Color.White);
                    graphics.DrawImageUnscaled(sourceImage, 0, 0);
                }
                return bitmap;
            }
        }

        /// <summary>
        /// Fills the current help pane: image, qualified name, VI description and parameter
        /// description. The name comes from ModuleQualifiedName in the editor and from
        /// QualifiedName in RTE mode. When TryGetValue fails, the case is treated as multiple
        /// values and the name and description are left unchanged.
        /// </summary>
        private void PopulateHelpControl()
        {
            LabVIEWNXGModuleCollection modules = Modules;
            mCurrentBLVHelpPaneCtrl.HelpImage = GetTemporaryGVIImage(Engine);
            bool hasMultipleValues = false;
            string qualifiedName = string.Empty;
            if (!IsRTE)
                hasMultipleValues = !modules.ModuleQualifiedNameAccessor.TryGetValue<string>(out qualifiedName);
            else
                hasMultipleValues = !modules.QualifiedNameAccessor.TryGetValue<string>(out qualifiedName);

            if (!hasMultipleValues)
            {
                // An empty qualified name marks no VI as selected.
                mCurrentBLVHelpPaneCtrl.GVISelected = qualifiedName.Length > 0;
                mCurrentBLVHelpPaneCtrl.ModuleQualfiedName = qualifiedName;
                string description = string.Empty;
                if (modules.VIDescriptionAccessor.TryGetValue<string>(out description))
                    mCurrentBLVHelpPaneCtrl.GVIDescription = description;
            }
            mCurrentBLVHelpPaneCtrl.RefreshControlValue(SelectedSteps);
            SetParameterDescription();
        }

        /// <summary>
        /// Toggles the docking state and applies it through SetHelpControl.
        /// </summary>
        private void mDockUndockLVHelpWinButton_Click(object sender, EventArgs e)
        {
            mIsHelpControlDocked = !mIsHelpControlDocked;
            SetHelpControl();
        }

        #endregion

        #region Property Node

        /// <summary>
        /// CatchAndReturn captures a COM failure instead of throwing it. The prototype is reloaded
        /// whether or not scripting failed, and only then is the captured exception rethrown.
        /// </summary>
        private void ScriptLabVIEWNXGPropertyNodeVI(IUndoControl initiatingControl)
        {
            object[] arguments = new object[0];
            COMException exception;
            Modules.ScriptLabVIEWNXGPropertyNodeVIInvoker.InvokeEx(initiatingControl, COMExceptionHandlingOption.CatchAndReturn, out exception, arguments);
            ReloadModulePrototype(initiatingControl, true, false, true);
            if (exception != null)
                throw exception;
        }

        /// <summary>
        /// Opens the property node dialog for the first selected step, proceeding when an edit can
        /// begin or the edit manager is read-only, which is passed to the dialog through
        /// dialogOptions. COM failures go to mErrorHandler under PROPERTY_NODE_SCRIPTING_FAILED.
        /// The finally ends the edit and disposes the dialog.
        /// </summary>
        private void mPropertyNodeCreateDialogButton_Click(object sender, EventArgs e)
        {
            IEditManager editManager = SelectedSteps.EditManager;
            Step step = SelectedSteps[0];
            LabVIEWNXGModule module = step.Module as LabVIEWNXGModule;
            LVPropertyNodeSettingsDialog dialog = null;
            if (SelectedSteps.EditManager.BeginEdit(mPropertyNodeCreateDialogButton) || editManager.ReadOnly)
            {
                mErrorHandler.ClearError(ErrorHandler.BLVErrorCategories.PROPERTY_NODE_SCRIPTING_FAILED, false);
                try
                {
                    string projectPath = module.ProjectPath;
                    int dialogOptions = 0;
                    if (editManager.ReadOnly)
                        dialogOptions |= 1;
                    dialog = new LVPropertyNodeSettingsDialog(SelectedSteps.EditManager.EditContext.SequenceFile, step, Engine, dialogOptions, mSelectionStart, mSelectionLength, mRelativeLookupString, true);
                    DialogResult result = dialog.ShowDialog();
                    // Writes the saved project path back, so whatever the dialog did to the
                    // module's project path does not stay on the module.
                    module.ProjectPath = projectPath;
                    // Settings are applied and the VI scripted only on OK, and only when
                    // PropertyNodeStepSettingsModified finds a difference.
                    if (result == DialogResult.OK && PropertyNodeStepSettingsModified(module, dialog))
                    {
                        PropertyNodeUtility.UpdatePropertyNodeStepSettings(dialog, true, Modules);
                        ScriptLabVIEWNXGPropertyNodeVI(mPropertyNodeCreateDialogButton);
                    }
                }
                catch (COMException ex)
                {
                    mErrorHandler.SetError(ex, ErrorHandler.BLVErrorCategories.PROPERTY_NODE_SCRIPTING_FAILED, true, true);
                }
                finally
                {
                    SelectedSteps.EditManager.EndEdit();
                    if (dialog != null)
                        dialog.Dispose();
                }
            }
            // Reset after each run, so a lookup string set by
            // ProcessGotoLocationForPropertyNodeDialog applies to one opening only.
            mRelativeLookupString = "";
        }

        /// <summary>
        /// Reports whether the dialog's settings differ from the module. It compares project path,
        /// class name, type name, the ignore-errors flag and qualified name, then the node
        /// properties pairwise, and the property loop stops at the first difference. Example: three
        /// long names from the dialog against two module properties count as modified without any
        /// per-property comparison.
        /// </summary>
        private bool PropertyNodeStepSettingsModified(LabVIEWNXGModule module, LVPropertyNodeSettingsDialog dialog)
        {
            bool modified = false;
            string className, classDisplayName, typeName;
            bool ignoreInternalErrors, nodeOption;
            string[] longNames, dataNames, uniqueIds;
            PropertyNodeDirections[] directions;
            string projectPath, gllPath, qualifiedName;
            dialog.GetSettings(out className, out classDisplayName, out typeName, out ignoreInternalErrors, out nodeOption, out longNames, out dataNames, out uniqueIds, out directions, out projectPath, out gllPath, out qualifiedName);

            if (projectPath != module.ProjectPath)
                modified = true;
            if (!modified && className != module.NodeClassName)
                modified = true;
            if (!modified && typeName != module.NodeTypeName)
                modified = true;
            if (!modified && ignoreInternalErrors != module.NodeIgnoresInternalErrors)
                modified = true;
            if (qualifiedName != module.ModuleQualifiedName)
                modified = true;

            if (!modified)
            {
                LabVIEWNXGNodeProperties nodeProperties = module.NodeProperties;
                if (longNames.Length == nodeProperties.Count)
                {
                    for (int index = 0; index < nodeProperties.Count; index++)
                    {
                        LabVIEWNXGNodeProperty nodeProperty = nodeProperties[index];
                        if (nodeProperty.LongName != longNames[index])
                            modified = true;
                        if (!modified && nodeProperty.DataName != dataNames[index])
                            modified = true;
                        if (!modified && nodeProperty.UniqueID != uniqueIds[index])
                            modified = true;
                        // The dialog's direction is converted to the module's enum through its
                        // integer value before comparing.
                        if (!modified && nodeProperty.Direction != PropertyNodeUtility.GetConvertedEnum<LabVIEWNXGNodePropertyDirections>((int)directions[index]))
                            modified = true;
                        if (modified)
                            break;
                    }
                }
                else
                {
                    modified = true;
                }
            }
            return modified;
        }

        /// <summary>
        /// When LabVIEW NXG reports itself installed and canDisplayDialog is true, stores the
        /// selection and lookup string for the dialog. It then queues the click handler with
        /// BeginInvoke, so the dialog opens after the current message has been handled.
        /// </summary>
        public void ProcessGotoLocationForPropertyNodeDialog(int selectionStart, int selectionLength, string relativeLookupString, bool canDisplayDialog)
        {
            string ignored;
            LabVIEWNXGAdapter adapter = Engine.GetAdapterByKeyName("LabVIEW NXG Adapter") as LabVIEWNXGAdapter;
            if (adapter.IsLabVIEWNXGInstalled(out ignored, out ignored, out ignored) & canDisplayDialog)
            {
                mSelectionStart = selectionStart;
                mSelectionLength = selectionLength;
                mRelativeLookupString = relativeLookupString;
                BeginInvoke(new EventHandler(mPropertyNodeCreateDialogButton_Click));
            }
        }

        #endregion

        /// <summary>
        /// Disposes designer components only for an explicit Dispose, not from finalization, then
        /// lets the base class release its resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
