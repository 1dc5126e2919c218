/*
 * Handles the clicks, path changes, checkbox commits and help-pane docking of a TestStand
 * step-settings panel. Most handlers call an invoker on the Modules collection, then call
 * RefreshContents or ReloadModulePrototype so the panel reflects the step again. The handlers
 * share two flags. While mRefreshingContents is set, the path-change and commit handlers return
 * early. mUpdatePathControls is held false during a refresh caused by a path change and restored
 * in a finally block. Help text is written to mCurrentBLVHelpPaneCtrl, which points either at the
 * docked pane or at the pane inside the floating form, so that target must be set before
 * PopulateHelpControl fills it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
    public partial class StepLabVIEWNXGModuleSettingsCtrl: StepModuleSettingsCtrlBase, IHelpSupport
    {
        /// <summary>
        /// Bit masks tested against the integer show-front-panel option. 4 and 8 are separate bits,
        /// so one value can carry both.
        /// </summary>
        const int ShowFrontPanelOnBit = 4;
        const int ShowFrontPanelNonModalBit = 8;

        /// <summary>
        /// Picks the button icon from the option value. Null gets the multiple icon. The on bit is
        /// tested before the non-modal bit, so a value with both bits set, such as 12 (4 | 8),
        /// shows the on icon. A value with neither bit shows the off icon.
        /// </summary>
        internal void UpdateShowFrontPanelButton(TSButton showFrontPanelButton, object showFrontPanelValueObj)
        {
            if ( showFrontPanelValueObj == null )
                showFrontPanelButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_ShowFPMultiple.ico"];
            else if (showFrontPanelValueObj is int)
            {
                int showFrontPanelValue = (int) showFrontPanelValueObj;
                // The bit test is delegated to IsLabVIEWNXGModuleOptionSet with the mask as its
                // second argument.
                if (IsLabVIEWNXGModuleOptionSet(showFrontPanelValue, ShowFrontPanelOnBit))
                    showFrontPanelButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_ShowFPOn.ico"];
                else if (IsLabVIEWNXGModuleOptionSet(showFrontPanelValue, ShowFrontPanelNonModalBit))
                    showFrontPanelButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_ShowFPNonModal.ico"];
                else
                    showFrontPanelButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_ShowFPOff.ico"];
            }
            else
            {
                // A non-null value that is not a boxed int is shown the same way as an int with
                // neither bit set.
                showFrontPanelButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_ShowFPOff.ico"];
            }
        }

        /// <summary>
        /// Builds a control's tooltip in this order: the translated base text, then optional path
        /// lines, then at most one reason the control is disabled. controlMask names the status
        /// flags that matter for this control, and mPanelState.Mask reduces the current panel state
        /// to those flags. For example, if ReadOnly and IsMultiple are both set and both pass the
        /// mask, only the read-only reason is appended, because the else-if chain stops at its
        /// first match.
        /// </summary>
        private string CalculateTooltip(string baseLookupString, StatusFlags controlMask)
        {
            StatusFlags tooltipMask = mPanelState.Mask(controlMask);
            const string lookUpTable = "STEP_MODULE_LVNXG_SETTINGS";

            // Every lookup in this method uses the same table, so the keys below must exist in
            // STEP_MODULE_LVNXG_SETTINGS.
            string tooltip = Translator.Translate(baseLookupString, lookUpTable);

            string additionalData = string.Empty;
            // Path lines are added before the reason is chosen, so when a reason exists it is
            // always the last line of the tooltip.
            AddConfigurationInformationIfRequired(baseLookupString, ref tooltip);

            // An empty masked state means nothing relevant blocks the control, so no reason line
            // is added.
            if (tooltipMask == StatusFlags.None)
            {   
                return tooltip;
            }

            // Show the first reason why the control is disabled. Reasons are ordered by precedence
            if ((tooltipMask & StatusFlags.ReadOnly) != 0)
            {
                // Each reason is prefixed with a newline so it appears on its own line below the
                // base text and any path lines.
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_READONLY", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.BLVRTENotAvailable) != 0)
            {
                // Unlike every other branch, this text comes from a field as it stands and is not
                // looked up in the translation table.
                additionalData = "\n" + mBLVRTENotAvailableErrorMessage;
            }
            else if ((tooltipMask & StatusFlags.LVNXGNotInstalled) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_LVNXG_NOT_INSTALLED", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.CommunicationProblem) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_LVNXG_NOT_RESPONDING", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.NotLVNXGRTE) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_NOT_LVNXG_RTE", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.NotLVNXGEditor) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_NOT_LVNXG_EDITOR", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.IsMultiple) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_MULTIPLE_STEPS_SELECTED", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.ProjectPathIsMultiple) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_MULTIPLE_PROJECT_PATH_SELECTED", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.GLLPathIsMultiple) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_MULTIPLE_GLL_PATH_SELECTED", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.GVIPathIsMultiple) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_MULTIPLE_LVNXGVI_PATH_SELECTED", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.CannotCreateCode) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_CANNOT_CREATE_CODE", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.CannotEditCode) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_CANNOT_EDIT_CODE", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.ProjectPathInvalid) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_INVALID_PROJECT_PATH", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.ProjectPathNotFound) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_PROJECT_NOT_FOUND", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.GLLNotFound ) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_GLL_NOT_FOUND", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.GVIPathInvalid) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_INVALID_LVNXGVI_PATH", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.GLLPathInvalid) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_INVALID_GLL_PATH", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.ProjectIsNotUsed) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_PROJECT_NOT_USED", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.ProjectIsInUse) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_PROJECT_IN_USE", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.HelpDocumentation) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_LVNXGVI_HELP_DOCUMENTATION", lookUpTable);
            }
            else if ((tooltipMask & StatusFlags.GLLDoesNotMatchGVI) != 0)
            {
                additionalData = "\n" + Translator.Translate("DISABLED_REASON_GLL_MISMATCH", lookUpTable);
            }
            

            // If the masked state holds none of the flags tested above, additionalData is still
            // empty and the plain tooltip is returned.
            return tooltip + additionalData;
        }

        /// <summary>
        /// Appends "label path" lines only for four lookup keys, and only for a path control whose
        /// absolute path is non-empty. CHANGE_CREATE_CODE and EDIT_LVNXGVI can get both a project
        /// line and a GLL line. CREATE_PROJECT and EDIT_PROJECT can get only the project line. Any
        /// other key leaves the tooltip unchanged.
        /// </summary>
        private void AddConfigurationInformationIfRequired(string baseLookupString, ref string tooltip)
        {
            Translator.Translate("PROJECT_PATH", "STEP_MODULE_LVNXG_SETTINGS");

            if (baseLookupString == "CHANGE_CREATE_CODE" ||
                baseLookupString == "EDIT_LVNXGVI" )
            {
                Translator.Translate("GLL_PATH", "STEP_MODULE_LVNXG_SETTINGS");

                if (!string.IsNullOrEmpty(mProjectPathControl.AbsolutePath))
                {
                    // The label's current text is used as the prefix, so the tooltip follows
                    // whatever caption the label shows.
                    tooltip += String.Format("\n{0} {1}", mProjectPathLabel.Text, mProjectPathControl.AbsolutePath);
                }

                if (!string.IsNullOrEmpty(mGllPathControl.AbsolutePath))
                {
                    tooltip += String.Format("\n{0} {1}", mGllPathLabel.Text, mGllPathControl.AbsolutePath);
                }
            }
            else if (baseLookupString == "CREATE_PROJECT" ||
                     baseLookupString == "EDIT_PROJECT")
            {
                if (!string.IsNullOrEmpty(mProjectPathControl.AbsolutePath))
                {
                    tooltip += String.Format("\n{0} {1}", mProjectPathLabel.Text, mProjectPathControl.AbsolutePath);
                }
            }
        }

        /// <summary>
        /// Failures inside EditGVI are caught here and handed to mErrorHandler under
        /// LOAD_GVI_FAILED, so no exception reaches the event source.
        /// </summary>
        private void mEditGVIButton_Click(object sender, EventArgs e)
        {
            try
            {
                // ErrorDialog could mess with the duplicated event token, so let's only
                // disable the button temporarily.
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
        /// Brackets the code edit with the engine's start and end modal-dialog notifications. The
        /// finally block sends the end notification with the returned id even if EditBLVCode
        /// throws.
        /// </summary>
        private void EditGVI()
        {
            Engine engine = (Engine)Engine;
            int modalId = 0;
            try
            {
                bool isUndo;
                // The start notification uses the edit context of the selected steps' edit
                // manager.
                modalId = engine.NotifyStartOfModalDialogEx(SelectedSteps.EditManager.EditContext, out isUndo);
                mModuleQualifiedNamePathControl.EditBLVCode();
            }
            finally
            {
                engine.NotifyEndOfModalDialog(modalId);
            }
        }

        /// <summary>
        /// Follows the same disable, call and report pattern as the GVI edit button.
        /// </summary>
        private void mEditProjectButton_Click(object sender, EventArgs e)
        {
            try
            {
                // ErrorDialog could mess with the duplicated event token, so let's only
                // disable the button temporarily.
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
        /// Passes the button as the first element of the argument array and null as the second. The
        /// invoker's result is cast to bool, so it must return a boolean. When that result is true,
        /// the panel is refreshed; otherwise the panel is left as it was.
        /// </summary>
        private void EditProject()
        {
            bool showError = (bool)Modules.EditProjectInvoker.Invoke(new object[] { mEditProjectButton, null });
            if (showError)
            {
                RefreshContents();
            }
        }

        private void mReloadModuleButton_Click(object sender, EventArgs e)
        {
            // The button is passed as the initiating control, together with the flags true and
            // false.
            ReloadModulePrototype(mReloadModuleButton, true, false);
        }

        private void mAdvancedSettingsButton_Click(object sender, EventArgs e)
        {
            // Opens the form registered under mAdvanceSettingFormId.
            ShowForm(mAdvanceSettingFormId);
        }

        /// <summary>
        /// Returns false only when the project-path value is non-null and its string form is empty.
        /// A null value returns true, an empty string returns false, and any non-empty path returns
        /// true.
        /// </summary>
        public bool LabVIEWNXGProjectSupportIsEnabled()
        {
            object projectPathValue = Modules.ProjectPathAccessor.Value;
            string projectPath = projectPathValue != null ? projectPathValue.ToString() : string.Empty;
            return projectPathValue == null || projectPath.Length > 0;
        }

        /// <summary>
        /// Ignored while a refresh is under way, so a refresh that rewrites the GLL path does not
        /// start another refresh. mUpdatePathControls stays false through the qualified-name
        /// notification and the refresh, and finally restores it even if either one throws.
        /// </summary>
        private void mGllPathControl_AbsolutePathChanged()
        {
            if (!mRefreshingContents)
            {
                try
                {
                    mUpdatePathControls = false;
                    // The qualified-name control is notified before RefreshContents runs.
                    mQualifiedNamePathControl.GLLChanged();
                    RefreshContents();
                }
                finally
                {
                    mUpdatePathControls = true;
                }
            }
        }

        /// <summary>
        /// Committing a GLL path reloads the module prototype, unless CheckForGLLPathMismatch
        /// reports a mismatch or a refresh is under way. The mismatch check runs first, even during
        /// a refresh.
        /// </summary>
        private void mGllPathControl_CommittedValue(object sender, EventArgs e)
        {
            bool isPathsMismatched = CheckForGLLPathMismatch();
            if (isPathsMismatched || mRefreshingContents)
            {
                return;
            }
            ReloadModulePrototype(null, true, false);
        }

        private void mModulePathControl_ExceptionOccurred(COMException e, bool refreshContents)
        {
            // Path-control COM errors are reported as LOAD_GVI_FAILED, and the caller's
            // refreshContents choice is passed through as the fourth argument.
            mErrorHandler.SetError(e, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, true, refreshContents);
        }

        /// <summary>
        /// Only the undocked help form is configured here; any other form index is left as it was
        /// created. StartPosition is set to Manual so that the saved Location is used. The size and
        /// location are taken from mSavedModuleLayout.
        /// </summary>
        protected override void OnCreatedModelessForm(int formIndex, StepSettingsForm stepSettingsForm)
        {
            if (formIndex == mBLVHelpUndockedPanelId)
            {
                stepSettingsForm.AllowsHorizontalResizing = true;
                stepSettingsForm.AllowsVerticalResizing = true;
                stepSettingsForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
                stepSettingsForm.HasButtons = false;

                // Closing the floating window runs BLVHelpForm_Closing, which moves the help back
                // into the docked pane.
                stepSettingsForm.Closing += new CancelEventHandler(BLVHelpForm_Closing);
                stepSettingsForm.StartPosition = FormStartPosition.Manual;
                stepSettingsForm.SettingsPanelSize = mSavedModuleLayout.FloatingHelpFormSize;
                stepSettingsForm.Location = mSavedModuleLayout.FloatingHelpFormLocation;
            }
        }

        /// <summary>
        /// Attaches the confirm-before-commit and after-commit handlers to each control the binder
        /// creates.
        /// </summary>
        private void defaultCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            TSCheckBox checkBox = e.Control as TSCheckBox;
            checkBox.CommittingValue += new CancelEventHandler(checkbox_CommittingValue);
            checkBox.CommittedValue += new EventHandler(ParameterDefaultCheckBox_CommittedValue);
        }
        /// <summary>
        /// Runs before a default-value checkbox commits. The invoker writes a string into slot 0 of
        /// defaultValuesForArray and returns whether the whole array uses its default value; a null
        /// return counts as false. When it returns true, the user is asked to confirm, with No as
        /// the default button. Answering No sets Cancel, so the checkbox keeps its previous value.
        /// </summary>
        private void checkbox_CommittingValue(object sender, CancelEventArgs e)
        {
            LabVIEWNXGParameterAccessor paramAccessor = (sender as TSCheckBox).PropertySource as LabVIEWNXGParameterAccessor;
           
            INonModifyingMethodSpecifier method = UsingDefaultValueForWholeArrayMethodSpecifier;
            object[] defaultValuesForArray = new object[1];
            object usingDefaultValForWholeArray = paramAccessor.GetNonModifyingMethodInvoker(method).Invoke(defaultValuesForArray);
            if (usingDefaultValForWholeArray != null ? (bool)usingDefaultValForWholeArray : false)
            {
                // %1 and %3 are both replaced with the parameter caption, and %2 with the string
                // the invoker placed in slot 0.
                string dialogMsg = Translator.Translate("USE_DEFAULT_VALUE_FOR_ARRAY");
                string paramName = paramAccessor.ParameterCaptionAccessor.Value as string;
                dialogMsg = dialogMsg.Replace("%1", paramName);
                dialogMsg = dialogMsg.Replace("%2", defaultValuesForArray[0] as string);
                dialogMsg = dialogMsg.Replace("%3", paramName);
                DialogResult result = MessageBox.Show(dialogMsg, Translator.Translate("USE_DEFAULT_VALUE_FOR_ARRAY_CAPTION"), 
                                                      MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                e.Cancel = (result == DialogResult.No);
            }
        }
        /// <summary>
        /// Runs after a default-value checkbox commits. It works on the top-level parameter of the
        /// row, clears that parameter's cached data, deletes unused array elements, then ends the
        /// current edit and opens a new one. The parameter panel is refreshed while
        /// mRefreshingContents is set, so the path handlers in this file return early during the
        /// refresh.
        /// </summary>
        private void ParameterDefaultCheckBox_CommittedValue(object sender, EventArgs e)
        {
            LabVIEWNXGParameterAccessor paramAccessor = GetTopParameter((sender as TSCheckBox).PropertySource as LabVIEWNXGParameterAccessor);
            paramAccessor.ClearCachedData();
            paramAccessor.GetModifyingMethodInvoker(DeleteUnusedArrayElementsInvoker).Invoke();
            SelectedSteps.EditManager.EndEdit();
            // A new edit is begun with no initiating control right after the previous edit is
            // ended.
            SelectedSteps.EditManager.BeginEdit(null);
            bool isParameterDefault;
            try
            {
                mRefreshingContents = true;
                mParameterPanelManager.Refresh();
                LabVIEWNXGParameterRowData rowData = mParametersPropertyPanelControl.FirstSelectedItem as LabVIEWNXGParameterRowData;
                // Arrays are collapsed only when a selected row exists and its use-default value
                // reads as true.
                if ((rowData != null) && rowData.UseDefaultValueAccessor.TryGetValue<bool>(out isParameterDefault) && isParameterDefault)
                {
                    CollapseAllArrays(rowData);
                }
            }
            finally
            {
                mRefreshingContents = false;
            }
            // Input windows are recreated after the flag is cleared, outside the try block.
            mParametersPropertyPanelControl.RecreateInputWindows();
        }
        /// <summary>
        /// Collapses arrays at or below a row. An array row is collapsed if it is expanded, and its
        /// children are not visited. A non-array row recurses into each child from last to first. A
        /// null row, including a child that is not a LabVIEWNXGParameterRowData, is skipped.
        /// </summary>
        private void CollapseAllArrays(LabVIEWNXGParameterRowData rowData)
        {
            if (rowData != null)
            {
                if (rowData.IsArray)
                {
                    if (rowData.IsExpanded())
                    {
                        rowData.Collapse();
                    }
                    return;
                }
                for (int i = rowData.GetChildCount() - 1; i >= 0; --i)
                {
                    CollapseAllArrays(rowData.GetChild(i) as LabVIEWNXGParameterRowData);
                }
            }
        }
       
        /// <summary>
        /// Checks the mapping only for the input, IO, output and pass-by-reference input
        /// categories; every other category returns true with an empty description. The invoker
        /// writes its reason into arguments[0], and a null return counts as valid. The description
        /// is set only when the mapping is invalid, and it is null if slot 0 does not hold a
        /// string.
        /// </summary>
        private static bool IsParameterMappingValid(LabVIEWNXGParameterAccessor parameterAccessor, out string description)
        {
            bool paramMapValid = true;
            description = "";
            LabVIEWNXGParameterCategories categoryType = (LabVIEWNXGParameterCategories)(parameterAccessor.CategoryAccessor.Value);
            if ((categoryType == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategory_InputParameter) ||
                (categoryType == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategory_IOParameter) ||
                (categoryType == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategory_OutputParameter) ||
                (categoryType == LabVIEWNXGParameterCategories.LabVIEWNXGParameterCategory_PassByReference_InputParameter))
            {
                object[] arguments = new object[1];
                object valid = parameterAccessor.GetNonModifyingMethodInvoker(IsParameterMappingValidMethodSpecifier).Invoke(arguments);
                paramMapValid = valid != null ? (bool)valid : true;
                if (!paramMapValid)
                {
                    description = arguments[0] as string;
                }
            }
            return paramMapValid;
        }

        /// <summary>
        /// Uses the same re-entry guard and flag restore as the GLL path handler, but sends no GLL
        /// notification.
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
        /// Committing a module path reloads the prototype unless a refresh is under way. Unlike the
        /// GLL commit handler, it makes no mismatch check.
        /// </summary>
        private void mModulePathControl_CommittedValue(object sender, EventArgs e)
        {
            if (!mRefreshingContents)
            {
                ReloadModulePrototype(null, true, false);
            }
        }

        /// <summary>
        /// The form is already closing, so DockHelpControl is called with false to avoid closing it
        /// a second time. The pane is still moved back to the docked control.
        /// </summary>
        private void BLVHelpForm_Closing(object sender, CancelEventArgs e)
        {
            mIsHelpControlDocked = true;
            DockHelpControl(false);
            SetHelpControlVisibility();
        }

        /// <summary>
        /// The button shows the action it will perform next: the float icon and UNDOCK tip while
        /// docked, and the dock icon and DOCK tip while floating. In RTE the docked help panel is
        /// always collapsed. Otherwise it is collapsed exactly when the help is floating.
        /// </summary>
        public void SetHelpControlVisibility()
        {
            if (mIsHelpControlDocked)
            {
                mDockUndockButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_float.ico"];
                mDockUndockButton.ToolTipText = Translator.Translate("UNDOCK");
            }
            else
            {
                mDockUndockButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_dock.ico"];
                mDockUndockButton.ToolTipText = Translator.Translate("DOCK"); 
            }
            if (IsRTE)
                HelpPanelCollapsed = true;
            else
                HelpPanelCollapsed = !mIsHelpControlDocked;
        }

        /// <summary>
        /// Moves the help pane to wherever mIsHelpControlDocked says it belongs, then updates the
        /// button and panel to match. Docking from here also closes the floating form.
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
        /// Points mCurrentBLVHelpPaneCtrl back at the docked pane before filling it, so
        /// PopulateHelpControl writes to that pane.
        /// </summary>
        public void DockHelpControl(bool closeForm)
        {
            if (closeForm)
                CloseForm(mBLVHelpUndockedPanelId);

            mCurrentBLVHelpPaneCtrl = mBLVHelpPaneCtrl;
            PopulateHelpControl();
        }

        /// <summary>
        /// Outside RTE the floating form is shown non-modally; in RTE it is fetched and hidden. In
        /// both cases its HelpPane becomes the current target and is filled.
        /// </summary>
        public void UndockHelpControl()
        {
            if (!IsRTE)
                ShowForm(mBLVHelpUndockedPanelId, false);
            else
                GetForm(mBLVHelpUndockedPanelId).Hide();
            BLVHelpUndockedPanel helpPanel = GetForm(mBLVHelpUndockedPanelId).SettingsPanel as BLVHelpUndockedPanel;
            mCurrentBLVHelpPaneCtrl = helpPanel.HelpPane;
            PopulateHelpControl();
        }

        /// <summary>
        /// Loads the help image from the TestStand components directory, converting the backslashes
        /// in the relative path to the platform separator. It draws the image unscaled onto a white
        /// bitmap with the same size and resolution, so transparent areas come out white. The
        /// source image is disposed before returning; the caller owns the bitmap that is returned.
        /// </summary>
        internal static Bitmap GetTemporaryGVIImage(Engine engine)
        {
            string gviImageFilePath = Path.Combine(engine.GetTestStandPath(TestStandPaths.TestStandPath_Components), @"Icons\NI_SequenceEditor\StepSettings\LabVIEWNXG_GVIHelpImage.png".Replace('\\', Path.DirectorySeparatorChar));
            using (Image gviImage = Image.FromFile(gviImageFilePath))
            {
                Bitmap gviBitmapImage = new Bitmap(gviImage.Width, gviImage.Height);
                gviBitmapImage.SetResolution(gviImage.HorizontalResolution, gviImage.VerticalResolution);
                using (Graphics g = Graphics.FromImage(gviBitmapImage))
                {
                    g.Clear(Color.White);
                    g.DrawImageUnscaled(gviImage, 0, 0);
                }
                return gviBitmapImage;
            }
        }

        void PopulateHelpControl()
        {
            LabVIEWNXGModuleCollection modules = Modules;
            // A new bitmap is created and assigned on every call.
            mCurrentBLVHelpPaneCtrl.HelpImage = GetTemporaryGVIImage(Engine);
            bool accessorFound = false;
            string moduleQualifiedName = string.Empty;
            if (!IsRTE)
            {
                // The name is read from ModuleQualifiedNameAccessor in the editor and from
                // QualifiedNameAccessor in RTE.
                accessorFound = !modules.ModuleQualifiedNameAccessor.TryGetValue(out moduleQualifiedName);
            }
            else
            {
                accessorFound = !modules.QualifiedNameAccessor.TryGetValue(out moduleQualifiedName);
            }
            // This block runs when TryGetValue returned true. GVISelected is true exactly when the
            // name is non-empty, and the description is copied only if its accessor yields a
            // value.
            if (!accessorFound)
            {
                mCurrentBLVHelpPaneCtrl.GVISelected = moduleQualifiedName.Length > 0;
                mCurrentBLVHelpPaneCtrl.ModuleQualfiedName = moduleQualifiedName;
                
                string description = string.Empty;
                if (modules.VIDescriptionAccessor.TryGetValue(out description))
                    mCurrentBLVHelpPaneCtrl.GVIDescription = description;
            }
            mCurrentBLVHelpPaneCtrl.RefreshControlValue(SelectedSteps);
            SetParameterDescription();
        }

        /// <summary>
        /// Walks up from the first selected row through GetParentBLVData to the outermost row, so a
        /// selected nested row maps to its top-level parameter. For example, a child row under
        /// top-level parameter 2 returns 2. Returns -1 when no LabVIEWNXGParameterRowData is
        /// selected.
        /// </summary>
        int GetSelectedParameterIndex()
        {
            LabVIEWNXGParameterRowData rowData = mParametersPropertyPanelControl.FirstSelectedItem as LabVIEWNXGParameterRowData;
            LabVIEWNXGParameterRowData parentRowData = rowData;
            while (rowData != null)
            {
                rowData = rowData.GetParentBLVData();
                if (rowData != null)
                {
                    parentRowData = rowData;
                }
            }
            if (parentRowData != null)
            {
                return parentRowData.GetIndex();
            }
            return -1;
        }

        private void mCreateProjectButton_Click(object sender, EventArgs e)
        {
            try
            {
                // ErrorDialog could mess with the duplicated event token, so let's only
                // disable the button temporarily.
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
        /// The invoker gets a one-element array that it may write back to. Slot 0 is then cast to
        /// bool, so it must still hold a boolean. The panel is refreshed whether or not anything
        /// was created.
        /// </summary>
        private void CreateProject()
        {
            bool showNoToAllDialog = false;
            var collection = Modules;
            object[] args = { showNoToAllDialog };
            collection.CreateProjectInvoker.Invoke(mCreateProjectButton, args);
            showNoToAllDialog = (bool) args[0];
            RefreshContents();
        }

        private void mCreateGVIButton_Click(object sender, EventArgs e)
        {
            try
            {
                // ErrorDialog could mess with the duplicated event token, so let's only
                // disable the button temporarily.
                mCreateGVIButton.Enabled = false;
                CreateGVI();
                mCreateGVIButton.Enabled = true;
            }
            catch (Exception ex)
            {
                mErrorHandler.SetError(ex, ErrorHandler.BLVErrorCategories.LOAD_GVI_FAILED, true);
            }
        }

        private void CreateGVI()
        {
            bool showNoToAllDialog = false;
            LabVIEWNXGModuleCollection module = Modules;
            // The flag value is cast to bool, so the accessor must yield a boolean. When it is
            // false nothing is created, but the panel is still refreshed.
            if ((bool) SelectedSteps.CanCreateCodeAccessor.Value)
            {
                object[] arguments = { showNoToAllDialog };
                module.CreateGVIInvoker.Invoke(mCreateGVIButton, arguments);
                showNoToAllDialog = (bool) arguments[0];
            }
            RefreshContents();
        }

        /// <summary>
        /// The invoker catches COM exceptions and returns them instead of throwing, so the
        /// prototype is reloaded even when scripting fails. The exception is then rethrown for the
        /// caller to report.
        /// </summary>
        private void ScriptLabVIEWNXGPropertyNodeVI(IUndoControl initiatingControl)
        {
            object[] args = { };
            COMException scriptingException;
            Modules.ScriptLabVIEWNXGPropertyNodeVIInvoker.InvokeEx(initiatingControl,
                COMExceptionHandlingOption.CatchAndReturn, out scriptingException, args);
            ReloadModulePrototype(initiatingControl, true, false);

            if (scriptingException != null)
            {
                throw scriptingException;
            }
        }

        /// <summary>
        /// Opens the property-node dialog for the first selected step. It proceeds when BeginEdit
        /// succeeds or when the edit manager is read-only. Any earlier scripting error is cleared
        /// before the dialog opens. mRelativeLookupString is reset at the end whether or not the
        /// dialog opened.
        /// </summary>
        private void mPropertyNodeCreateDialogButton_Click(object sender, EventArgs e)
        {
            IEditManager editManager = SelectedSteps.EditManager;
            Step step = SelectedSteps[0];
            LabVIEWNXGModule module = step.Module as LabVIEWNXGModule;
            LVPropertyNodeSettingsDialog dlg = null;

            if (SelectedSteps.EditManager.BeginEdit(mPropertyNodeCreateDialogButton) || editManager.ReadOnly)
            {
                mErrorHandler.ClearError(ErrorHandler.BLVErrorCategories.PROPERTY_NODE_SCRIPTING_FAILED);
                try
                {
                    // We need to store the actual value because show dialog will refresh the value.
                    string originalProject = module.ProjectPath;
                    // Only bit value 1 is set here, and only when the edit manager is read-only.
                    int readonlyStatus = 0;
                    if (editManager.ReadOnly)
                        readonlyStatus |= 1;
                    dlg = new LVPropertyNodeSettingsDialog(SelectedSteps.EditManager.EditContext.SequenceFile, step, Engine, readonlyStatus, mSelectionStart, mSelectionLength, mRelativeLookupString, true);
                    DialogResult res = dlg.ShowDialog();
                    module.ProjectPath = originalProject; // Change made through DotNetModuleApis shouldn't be set and shouldn't mark the step dirty
                    // Settings are written and the VI is scripted only when the user pressed OK
                    // and PropertyNodeStepSettingsModified reports a difference.
                    if (res == DialogResult.OK && PropertyNodeStepSettingsModified(module, dlg))
                    {
                        PropertyNodeUtility.UpdatePropertyNodeStepSettings(dlg, true, Modules);
                        ScriptLabVIEWNXGPropertyNodeVI(mPropertyNodeCreateDialogButton);
                    }
                }
                catch (COMException ex)
                {
                     // Scripting failures, including one rethrown by
                     // ScriptLabVIEWNXGPropertyNodeVI, are reported under
                     // PROPERTY_NODE_SCRIPTING_FAILED.
                     mErrorHandler.SetError(ex, ErrorHandler.BLVErrorCategories.PROPERTY_NODE_SCRIPTING_FAILED, true, true); 
                }
                finally
                {
                    // EndEdit and disposal of the dialog run on every path through the try block,
                    // including after an exception.
                    SelectedSteps.EditManager.EndEdit();
                    if (dlg != null)
                    {
                        dlg.Dispose();
                    }
                }
            }
            mRelativeLookupString = "";
        }

        /// <summary>
        /// Returns true as soon as any compared setting differs between the dialog and the module.
        /// In order, it compares the project path, node class name, node type name, the
        /// ignore-internal-errors flag and the qualified name, then the property list element by
        /// element. A property list whose count differs from the module's is treated as changed.
        /// </summary>
        bool PropertyNodeStepSettingsModified(LabVIEWNXGModule module, LVPropertyNodeSettingsDialog dialog)
        {
            bool modulesModified = false;
            string location;
            string className;
            string typeName;
            bool bIgnoreErrorsOnNode;
            bool bIgnoreErrorsOutsideNode;
            string[] longNames;
            string[] dataNames;
            string[] uniqueIDs;
            PropertyNodeDirections[] directions;
            dialog.GetSettings(out location, out className, out typeName, out bIgnoreErrorsOnNode, out bIgnoreErrorsOutsideNode, out longNames, out dataNames, out uniqueIDs, out directions, out string projectPath, out string launchVI, out string moduleQualifiedName);

            if (projectPath != module.ProjectPath)
                modulesModified = true;

            if (!modulesModified && className != module.NodeClassName)
                modulesModified = true;

            if (!modulesModified && typeName != module.NodeTypeName)
                modulesModified = true;

            if (!modulesModified && bIgnoreErrorsOnNode != module.NodeIgnoresInternalErrors)
                modulesModified = true;

            if (moduleQualifiedName != module.ModuleQualifiedName)
                modulesModified = true;

            if (!modulesModified)
            {
                NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGNodeProperties properties = module.NodeProperties;

                // The counts are compared first so that the loop indexes the dialog arrays only up
                // to the module's property count.
                if (longNames.Length == properties.Count)
                {
                    for (int i = 0; i < properties.Count; i++)
                    {
                        NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGNodeProperty property = properties[i];

                        if (property.LongName != longNames[i])
                            modulesModified = true;
                        if (!modulesModified && (property.DataName != dataNames[i]))
                            modulesModified = true;
                        if (!modulesModified && (property.UniqueID != uniqueIDs[i]))
                            modulesModified = true;
                        // The dialog's direction is converted to the adapter's enum through its
                        // integer value before the comparison.
                        if (!modulesModified && (property.Direction != PropertyNodeUtility.GetConvertedEnum<NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGNodePropertyDirections>((int)directions[i])))
                            modulesModified = true;

                        if (modulesModified) break;
                    }
                }
                else
                {
                    modulesModified = true;
                }
            }
            return modulesModified;
        }

        /// <summary>
        /// Acts only when the LabVIEW NXG Adapter's current server is an editor and the caller
        /// allows a dialog. It stores the selection details for the dialog handler, then queues
        /// that handler with BeginInvoke, so the dialog opens after the current message has been
        /// processed.
        /// </summary>
        public void ProcessGotoLocationForPropertyNodeDialog(int selectionStart, int selectionLength, string relativeLookupString, bool canDisplayDialog)
        {
            Engine engine = ((Engine)Engine);
            LabVIEWNXGAdapter blvAdapter = engine.GetAdapterByKeyName("LabVIEW NXG Adapter") as LabVIEWNXGAdapter;
            if (blvAdapter.IsCurrentServerAnEditor && canDisplayDialog)
            {
                mSelectionStart = selectionStart;
                mSelectionLength = selectionLength;
                mRelativeLookupString = relativeLookupString;
                BeginInvoke(new EventHandler(mPropertyNodeCreateDialogButton_Click));
            }
        }

        /// <summary>
        /// The wait cursor is held for the using block, and the button is disabled while ShowForm
        /// runs.
        /// </summary>
        private void mGLLSourceCodeButton_Click(object sender, EventArgs e)
        {
            using (AutoWaitCursor cursor = new AutoWaitCursor())
            {
                mGLLSourceCodeButton.Enabled = false;
                ShowForm(mSourceCodeFormId);
                mGLLSourceCodeButton.Enabled = true;
            }
        }

        /// <summary>
        /// Shows the description of the top-level parameter for the current selection. With nothing
        /// selected, ParameterSelected is false and the description is empty.
        /// </summary>
        void SetParameterDescription()
        {
            string description = string.Empty;
            int index = GetSelectedParameterIndex();
            if (index != -1)
            {
                // Parameters is indexed by the top-level row index that GetSelectedParameterIndex
                // returns.
                Modules.Parameters[index].DescriptionAccessor.TryGetValue(out description);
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

        /// <summary>
        /// Flips the docked state, then moves the help pane to match it.
        /// </summary>
        private void mDockUndockLVHelpWinButton_Click(object sender, EventArgs e)
        {
            mIsHelpControlDocked = !mIsHelpControlDocked;
            SetHelpControl();
        }

        protected override void Dispose(bool disposing)
        {
            // The designer's components container is disposed only on an explicit dispose, not
            // during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
