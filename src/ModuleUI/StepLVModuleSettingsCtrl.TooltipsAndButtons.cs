/*
 * Builds tooltip text and toolbar button images for a LabVIEW step settings panel, and forwards
 * build and validation requests to module invokers while recording errors. CalculateTooltip pairs
 * a translated base string with the first matching entry of an ordered table of disabled reasons.
 * The lookup-string helpers, the Update methods and the front panel click handler all read the
 * same Modules accessors. Each of them treats a null value as a separate third state, which
 * selects the multiple-selection key or image. The click handler writes through the edit manager
 * and then refreshes the image and tooltip, so those always reflect the value just stored.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
    partial class StepLVModuleSettingsCtrl : StepModuleSettingsCtrlBase, IHelpSupport
    {
        /// <summary>
        /// Category passed with every key that CalculateTooltip translates;
        /// SetHelpControlVisibility translates its DOCK and UNDOCK keys without it.
        /// </summary>
        private const string TranslationCategory = "STEP_MODULE_LABVIEW_SETTINGS";
        /// <summary>
        /// Key name the engine uses to find the adapter; because of the `as` cast,
        /// GetLabVIEWAdapter yields null if that adapter is not a LabVIEWAdapter.
        /// </summary>
        private const string LabVIEWAdapterKeyName = "G Flexible VI Adapter";

        // Checked in order; the first flag that is set supplies the reason. A null key means the LabVIEW RTE message.
        private static readonly KeyValuePair<StatusFlags, string>[] DisabledReasons =
        {
            new KeyValuePair<StatusFlags, string>(StatusFlags.ReadOnly, "DISABLED_REASON_READONLY"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.LVRTENotFound, null),
            new KeyValuePair<StatusFlags, string>(StatusFlags.LVNotResponding, "DISABLED_REASON_LABVIEW_NOT_RESPONDING"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.NotLVEditor, "DISABLED_REASON_NOT_LV_EDITOR"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.MultipleDifferentCallTypesSelected, "DISABLED_REASON_MULTIPLE_DIFFERENT_CALL_TYPES"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.MultipleStepsSelected, "DISABLED_REASON_MULTIPLE_STEPS_SELECTED"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.MultipleProjectPathsSelected, "DISABLED_REASON_MULTIPLE_PROJECT_PATH_SELECTED"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.MultipleClassPathsSelected, "DISABLED_REASON_MULTIPLE_CLASS_PATH_SELECTED"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.MultipleVIPathsSelected, "DISABLED_REASON_MULTIPLE_VI_PATH_SELECTED"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.ClassNotSupportedInLVVersion, "DISABLED_REASON_CLASS_SUPPORT_IN_LABVIEW_VERSION"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.PropertyNodeNotSupportedInLVVersion, "DISABLED_REASON_PROPERTY_NODE_SUPPORT_IN_LABVIEW_VERSION"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.CannotCreateCode, "DISABLED_REASON_CANNOT_CREATE_CODE"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.CannotEditCode, "DISABLED_REASON_CANNOT_EDIT_CODE"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.CallTypeNotVICall, "DISABLED_REASON_CALL_TYPE_NOT_VI_CALL"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.CallTypeNotClassMemberCall, "DISABLED_REASON_CALL_TYPE_NOT_CLASS_MEMBER_CALL"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.CallTypeNotPropertyNodeCall, "DISABLED_REASON_CALL_TYPE_NOT_PROPERTY_NODE_CALL"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.InvalidProjectPath, "DISABLED_REASON_INVALID_PROJECT_PATH"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.ProjectNotFound, "DISABLED_REASON_PROJECT_NOT_FOUND"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.InvalidVIPath, "DISABLED_REASON_INVALID_VI_PATH"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.InvalidLVClassPath, "DISABLED_REASON_INVALID_LVCLASS_PATH"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.InvalidClassMember, "DISABLED_REASON_INVALID_CLASS_MEMBER"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.NotUsingExpressVI, "DISABLED_REASON_NOT_USING_EXPRESS_VI"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.UsingExpressVI, "DISABLED_REASON_USING_EXPRESS_VI"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.NoPropertyNodeVI, "DISABLED_REASON_NO_PROPERTY_NODE_VI"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.ContainsRemoteHost, "DISABLED_REASON_REMOTE_CALL"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.LVClassNotUsed, "DISABLED_REASON_LVCLASS_NOT_USED"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.ProjectNotUsed, "DISABLED_REASON_PROJECT_NOT_USED"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.ProjectInUse, "DISABLED_REASON_PROJECT_IN_USE"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.VIInPackedLibrary, "DISABLED_REASON_VI_IN_LVLIBP"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.CannotCreateVIInPackedLibrary, "DISABLED_REASON_CANNOT_CREATE_VI_IN_LVLIBP"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.VIHelpDocumentation, "DISABLED_REASON_VI_HELP_DOCUMENTATION"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.ExecutionsRunning, "DISABLED_REASON_EXECS_RUNNING"),
            new KeyValuePair<StatusFlags, string>(StatusFlags.VIInClassInPackedLibrary, "DISABLED_REASON_VI_IN_CLASS_IN_PACKED_LIBRARY"),
        };

        /// <summary>
        /// Returns the translated base string, plus a newline and at most one reason, even when
        /// several flags are set.
        /// </summary>
        internal string CalculateTooltip(string baseLookupString, StatusFlags controlMask)
        {
            // Zero here means none of the flags passed in controlMask is active for the panel, so
            // the tooltip is just the base text.
            StatusFlags activeFlags = mPanelState.Mask(controlMask);
            string baseText = this.Translator.Translate(baseLookupString, TranslationCategory);
            if (activeFlags == 0)
            {
                return baseText;
            }

            // Example: if both ProjectNotFound and ReadOnly are active, ReadOnly comes first in
            // the table, so the result is the base text, a newline and the read-only reason.
            foreach (KeyValuePair<StatusFlags, string> reason in DisabledReasons)
            {
                if ((activeFlags & reason.Key) != 0)
                {
                    // A null key in the table is replaced by the stored LabVIEW RTE message rather
                    // than a translated string.
                    string reasonText = reason.Value == null
                        ? mLVRTENotAvailableErrorMessage
                        : this.Translator.Translate(reason.Value, TranslationCategory);
                    return baseText + "\n" + reasonText;
                }
            }
            // Reached when active bits match no table entry; the tooltip then carries no reason.
            return baseText;
        }

        private LabVIEWAdapter GetLabVIEWAdapter()
        {
            return ((NationalInstruments.TestStand.Interop.API.IEngine)Engine).GetAdapterByKeyName(LabVIEWAdapterKeyName) as LabVIEWAdapter;
        }

        private string GetModuleOverrideSettingsButtonTooltipLookupString()
        {
            // The null check below runs before the enum cast, so the cast only ever sees a real
            // value.
            object overrideOptions = Modules.OverrideModuleOptionsAccessor.Value;
            LabVIEWAdapter adapter = GetLabVIEWAdapter();
            if (overrideOptions == null)
            {
                return "ALLOW_SWITCHING_PANEL_MULTIPLE_SELECTION";
            }
            // Switching counts as on if either this step's override options or the adapter-wide
            // override options are non-zero.
            if ((LabVIEWModuleOverrideOptions)overrideOptions != 0 || adapter.OverrideModuleOptions != 0)
            {
                return "ALLOW_SWITCHING_ON";
            }
            return "ALLOW_SWITCHING_OFF";
        }

        private string GetFrontPanelButtonLookupString()
        {
            object showFrontPanel = Modules.ShowFrontPanelAccessor.Value;
            if (showFrontPanel == null)
            {
                return "SHOW_FRONT_PANEL_MULTIPLE_SELECTION";
            }
            // Non-null values are cast to bool, so the accessor must hold a boolean whenever it is
            // not null.
            return (bool)showFrontPanel ? "SHOW_FRONT_PANEL_ON" : "SHOW_FRONT_PANEL_OFF";
        }

        internal bool BuildPPL()
        {
            bool built = false;
            // The wait cursor stays up for the whole invoke, and the using block removes it even
            // when the exception is rethrown.
            using (new AutoWaitCursor())
            {
                try
                {
                    built = (bool)Modules.BuildBinaryInvoker.Invoke(null);
                }
                catch (COMException ex)
                {
                    // The failure is recorded under BUILD_PPL_FAILED before rethrowing, so callers
                    // still receive the COMException.
                    mErrorHandler.SetError(ex, ErrorHandler.LVErrorCategories.BUILD_PPL_FAILED, false, false);
                    throw;
                }
            }
            return built;
        }

        internal bool ValidateOverrideSettings(int propertiesToCheck, out string errorMessage)
        {
            errorMessage = string.Empty;
            // The second array slot carries the error message into the invoker and is read back
            // after the call returns.
            object[] args = new object[] { propertiesToCheck, errorMessage };
            bool valid = (bool)Modules.ValidateOverrideSettingsInvoker.Invoke(args);
            errorMessage = (string)args[1];
            // Any earlier LOAD_VI_FAILED error is cleared first, so a passing check leaves no
            // stale error; a failing check sets a fresh one with the new message.
            mErrorHandler.ClearError(ErrorHandler.LVErrorCategories.LOAD_VI_FAILED);
            if (!valid)
            {
                mErrorHandler.SetError(errorMessage, ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, true);
            }
            return valid;
        }

        public void NotifyOfContextChanged(object sender, NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_ContextChangedEvent e)
        {
            // Every context change reason other than the one with value 1 rebuilds the parameter
            // input window and repaints the panel.
            if (e.reason != (NationalInstruments.TestStand.Interop.UI.ContextChangedReasons)1)
            {
                mParametersPropertyPanelControl.RecreateInputWindow(1);
                mParametersPropertyPanelControl.Invalidate();
            }
        }

        private void UpdateShowFrontPanelButton()
        {
            object showFrontPanel = Modules.ShowFrontPanelAccessor.Value;
            string imageKey;
            // Three images match the three states of the accessor: null, true and false.
            if (showFrontPanel == null)
            {
                imageKey = "NI_SequenceEditor\\StepSettings\\ni_ShowFPMultiple.ico";
            }
            else if ((bool)showFrontPanel)
            {
                imageKey = "NI_SequenceEditor\\StepSettings\\ni_ShowFPNonModal.ico";
            }
            else
            {
                imageKey = "NI_SequenceEditor\\StepSettings\\ni_ShowFPOff.ico";
            }
            mShowFrontPanelButton.Image = TSImages.ImageList.Images[imageKey];
        }

        private void UpdateModuleOverrideSettingsButton()
        {
            object overrideOptions = Modules.OverrideModuleOptionsAccessor.Value;
            // Short-circuit evaluation means the adapter is not queried when the value is null,
            // and a null value always shows the disabled image.
            bool overridden = overrideOptions != null
                && (GetLabVIEWAdapter().OverrideModuleOptions != 0 || (LabVIEWModuleOverrideOptions)overrideOptions != 0);
            mModuleOverrideSettingsButton.Image = TSImages.ImageList.Images[overridden
                ? "NI_SequenceEditor\\StepSettings\\ni_OverrideModuleSettings.ico"
                : "NI_SequenceEditor\\StepSettings\\ni_OverrideModuleSettingsDisabled.ico"];
        }

        private void mShowFrontPanelButton_Click(object sender, EventArgs e)
        {
            // If BeginEdit refuses the edit, the value, image and tooltip are all left unchanged.
            if (SelectedSteps.EditManager.BeginEdit(mShowFrontPanelButton))
            {
                object showFrontPanel = Modules.ShowFrontPanelAccessor.Value;
                // Toggle rule: null or false becomes true, and true becomes false, so a mixed
                // selection is switched on for every step.
                bool newValue = showFrontPanel == null || !(bool)showFrontPanel;
                Modules.ShowFrontPanelAccessor.SetValue(newValue);
                // The edit is closed before the refresh, so the image and tooltip are computed
                // from the value just written.
                SelectedSteps.EditManager.EndEdit();
                UpdateShowFrontPanelButton();
                // Only these five flags can add a disabled reason to the front panel tooltip.
                mShowFrontPanelButton.ToolTipText = CalculateTooltip(GetFrontPanelButtonLookupString(),
                    StatusFlags.ReadOnly | StatusFlags.LVNotResponding | StatusFlags.MultipleDifferentCallTypesSelected | StatusFlags.ContainsRemoteHost | StatusFlags.LVRTENotFound);
            }
        }

        private void SetHelpControlVisibility()
        {
            // The button shows the action it will perform, so a docked pane shows the float image
            // with an UNDOCK tooltip.
            if (mHelpControlDocked)
            {
                mDockUndockLVHelpWinButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_float.ico"];
                mDockUndockLVHelpWinButton.ToolTipText = this.Translator.Translate("UNDOCK");
            }
            else
            {
                mDockUndockLVHelpWinButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_dock.ico"];
                mDockUndockLVHelpWinButton.ToolTipText = this.Translator.Translate("DOCK");
            }
            // The help pane is hidden when undocked and also for the Method call type even while docked.
            mLVParameterHelpSplitContainer.Panel2Collapsed = !mHelpControlDocked || ModuleCallType == LabVIEWCallTypes.LabVIEWCallType_Method;
        }

        protected override void Dispose(bool disposing) // Made Protected for integration with cs management.
        {
            // Owned components are released only on an explicit dispose, never on the finalizer
            // path, and base disposal runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }

}
