/*
 * Provides the cell binders that decide when each option cell on the property loader's
 * common-options panel is enabled, plus a button binder that opens an import preview for the
 * selected source. Each binder keeps the owning UserControl and casts it to
 * NI_PropertyLoaderCommonOptionsControl on every call, so that control must be the one passed in.
 * Enabling follows a fixed order: the base binder's answer is ANDed with the configuration
 * control's AllowEditingPropertySource, a multi-step selection then forces false, and finally
 * override options from CommonOptionsControlHelper can return false early. The preview binder
 * reads the selected source index from the configuration control, builds preview info, invokes a
 * named entry point and disposes the info afterwards.
 */
using System;
using System.Collections.Generic;
using TestStandAPI = NationalInstruments.TestStand.Interop.API;
using TestStandSupport = NationalInstruments.TestStand.SeqEdit.Support;
using System.Windows.Forms;
using System.Drawing;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Combo box for properties not present in the source: disabled for multi-step selections, when
    /// import-all-data is on, or when the active override option forbids it.
    /// </summary>
    internal class PropertiesNotPresentInSourceCellBinder: TestStandSupport.ComboBoxPropertyPanelCellBinder
    {
        /// <summary>
        /// Must be an NI_PropertyLoaderCommonOptionsControl, because GetEnabled uses a direct cast
        /// that throws for any other control.
        /// </summary>
        UserControl mPanelControl;
        public PropertiesNotPresentInSourceCellBinder(UserControl panel,TestStandSupport.IPropertySpecifier propertySpecifier, string commandDescription)
            :base(propertySpecifier,commandDescription)
        {
            mPanelControl = panel;
        }

        public override bool GetEnabled(TestStandSupport.IPropertySource propertySource)
        {
            bool enabled = true;
            // Both the base binder and the configuration control must allow editing; if either
            // refuses, the override checks below are skipped.
            enabled = base.GetEnabled(propertySource) && ((NI_PropertyLoaderCommonOptionsControl)mPanelControl).mParentPanel.AllowEditingPropertySource(propertySource);
            // Checked even when enabled is already false, so a multi-step selection always yields
            // false.
            if (CommonOptionsControlHelper.IsMultiStep(mPanelControl as NI_PropertyLoaderCommonOptionsControl))
            {
                //In case multi step is selected we need to disable all options for importing properties other than 
                //those defined in step settings section.
                //Also option import all source will be applicable in this case.
                enabled = false;
            }
            else if(enabled)
            {
                // With import-all-data on, this option has no effect, so the cell is disabled.
                if (CommonOptionsControlHelper.IsImportAllDataFromSourceEnabled(mPanelControl as NI_PropertyLoaderCommonOptionsControl))
                {
                    enabled = false;
                }
                else
                {
                    // A null owner means no override option applies, and the cell stays enabled.
                    PropertyLoaderOverrideOption owner = CommonOptionsControlHelper.GetOverrideOptions(mPanelControl as NI_PropertyLoaderCommonOptionsControl);
                    if(owner!=null && !owner.SupportsImportAllData)
                    {
                        // An early return here gives the same result as setting enabled to false,
                        // because enabled is known to be true in this branch.
                        return false;
                    }

                    if(owner!=null && owner.OverridePropertyNotPresentInSource)
                    {
                            return false;
                    }
                }

            }
            return enabled;
        }
    }
    
    /// <summary>
    /// Destination counterpart of the source binder: it checks only multi-step and
    /// OverridePropertyNotPresentInDestination, not import-all-data or SupportsImportAllData.
    /// </summary>
    internal class PropertiesNotPresentInDestinationCellBinder : TestStandSupport.ComboBoxPropertyPanelCellBinder
    {
        UserControl mPanelControl;
        public PropertiesNotPresentInDestinationCellBinder(UserControl panel, TestStandSupport.IPropertySpecifier propertySpecifier, string commandDescription)
            :base(propertySpecifier,commandDescription)
        {
            mPanelControl = panel;
        }

        public override bool GetEnabled(TestStandSupport.IPropertySource propertySource)
        {
            bool enabled = true;
            enabled = base.GetEnabled(propertySource) && ((NI_PropertyLoaderCommonOptionsControl)mPanelControl).mParentPanel.AllowEditingPropertySource(propertySource);
            if (CommonOptionsControlHelper.IsMultiStep(mPanelControl as NI_PropertyLoaderCommonOptionsControl))
            {
                //In case multi step is selected we need to disable all options for importing properties other than 
                //those defined in step settings section.
                //Also option import all source will be applicable in this case.
                enabled = false;
            }
            else if(enabled)
            {
                PropertyLoaderOverrideOption owner = CommonOptionsControlHelper.GetOverrideOptions(mPanelControl as NI_PropertyLoaderCommonOptionsControl);
                if(owner!=null && owner.OverridePropertyNotPresentInDestination)
                {
                        return false;
                }
            }
            return enabled;
        }
    }

    /// <summary>
    /// Plain text box whose enabling depends only on editability and multi-step selection; override
    /// options are never consulted.
    /// </summary>
    internal class CustomTextBoxCellBinder: TestStandSupport.TextBoxPropertyPanelCellBinder
    {
        UserControl mPanelControl;
        public CustomTextBoxCellBinder(UserControl parent, TestStandSupport.IPropertySpecifier propertySpecifier, String commandDescription)
            : base(propertySpecifier, commandDescription)
        {
            mPanelControl = parent;
        }
        public override bool GetEnabled(TestStandSupport.IPropertySource propertySource)
        {
            bool enabled = base.GetEnabled(propertySource) && ((NI_PropertyLoaderCommonOptionsControl)mPanelControl).mParentPanel.AllowEditingPropertySource(propertySource);
            if (CommonOptionsControlHelper.IsMultiStep(mPanelControl as NI_PropertyLoaderCommonOptionsControl))
            {
                enabled = false;
            }
            return enabled;
        }
    }
    
    /// <summary>
    /// mParentPanel provides the selected source index, the engine for resources and the error
    /// lookup; mCurrentPanel provides the preview info and the selected steps' edit context. Both
    /// are cast to NI_PropertyLoaderCommonOptionsControl.
    /// </summary>
    internal class ImportPreviewButtonCellBinder: TestStandSupport.VariableImageLabelButtonPropertyPanelCellBinder
    {
        UserControl mParentPanel;
        UserControl mCurrentPanel;

        public ImportPreviewButtonCellBinder(UserControl parentPanel,UserControl currentPanel)
            :base("")
        {
            mParentPanel = parentPanel;
            mCurrentPanel = currentPanel;
        }
        public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct, TestStandSupport.IPropertySource propertySource)
        {
            // Elements is reset both here and in MessageItem, so window creation and message
            // handling see the same element layout.
            Elements = new DragonNet.TIWElementArgs(0, 1, 1);
            return base.CreateInputWindow(createStruct, propertySource);
        }

        public override void MessageItem(ref DragonNet.TIWMsg msg, TestStandSupport.IPropertySource propertySource)
        {
            Elements = new DragonNet.TIWElementArgs(0, 1, 1);
            base.MessageItem(ref msg, propertySource);
        }

        public override void GetImages(DragonNet.TIWImageArgs args, TestStandSupport.IPropertySource propertySource)
        {
            args.ImageList = TSUtils.TSImages.ImageList;
            // IndexOfKey returns -1 if the icon key is not in the shared image list.
            args.ImageIndices.Add(TSUtils.TSImages.ImageList.Images.IndexOfKey("NI_Differ.ico"));
        }

        protected override void OnButtonClick(TestStandSupport.PropertyPanelCellButton button, DragonNet.InputWindow inputWindow, TestStandSupport.IPropertySource propertySource, DragonNet.Data rowData, Point mousePosition)
        {
            int sourceIndex = ((NI_PropertyLoaderCommonOptionsControl)mParentPanel).mParentPanel.GetSelectedSourceIndex();
            // An index of -1 means no source is selected, and the click does nothing.
            if (sourceIndex != -1)
            {
                List<ImportPreviewSourceInfo> sources = new List<ImportPreviewSourceInfo>();
                // The finally block disposes whatever preview info was added, even if the
                // invocation throws; if GetImportPreviewSourceInfo itself throws, the list is
                // still empty and nothing is disposed.
                try
                {
                    sources.Add(((NI_PropertyLoaderCommonOptionsControl)mCurrentPanel).GetImportPreviewSourceInfo(sourceIndex));
                    // Position matters: element 0 is the source list and element 1 is the edit
                    // context, passed to the ImportPreview entry point that is looked up by type
                    // and method name.
                    object[] arguments = new object[2];
                    arguments[0] = sources;
                    arguments[1] = ((NI_PropertyLoaderCommonOptionsControl)mCurrentPanel).mParentPanel.SelectedSteps.EditManager.EditContext;
                    PropertyLoaderReflection.InvokeFunction(
                        null,
                        "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane",
                        "ImportPreview",
                         arguments);
                }
                finally
                {
                    for (int i = 0, count = sources.Count; i < count; i++)
                    {
                        sources[i].Dispose();
                    }
                    sources.Clear();
                }

            }
        }

        public override string GetStringValue(DragonNet.TIWValueArgs args, TestStandSupport.IPropertySource propertySource)
        {
            // The button element gets the localized tooltip; every other element gets the selected
            // source's error text, or an empty string.
            if(args.ControlID==DragonNet.ElementId.kDgnButtonBase)
            {
                return TSUtils.MiscUtil.RString(((NI_PropertyLoaderCommonOptionsControl)mParentPanel).Engine,
                    "IMPORT_EXPORT_TOOL",
                    "IMPORT_PREVIEW_SOURCE_TOOL_TIP");
            }
            string error = "";
            NI_PropertyLoaderConfigurationControl control = ((NI_PropertyLoaderCommonOptionsControl)mParentPanel).mParentPanel;
            //Show error provider only when one and only one step is selected.
            if (control.SelectedSteps.Count == 1)
            {
                // Read only when exactly one step is selected, because the source is taken from
                // SelectedSteps[0].
                int sourceIndex = control.GetSelectedSourceIndex();
                if (sourceIndex != -1)
                {
                    // The source is the element at sourceIndex in that step's
                    // PropertyLoaderSources array.
                    TestStandAPI.PropertyObject source = (control.SelectedSteps[0].AsPropertyObject().GetPropertyObject("PropertyLoaderSources", 0).GetPropertyObjectByOffset(sourceIndex, 0));
                    error = control.GetErrorProviderForSource(source);
                    // Keeps only the text after the first colon, e.g. "Source 2: File not found"
                    // becomes " File not found" with its leading space. A message without a colon
                    // is returned whole.
                    int startIndex = error.IndexOf(':');
                    if (startIndex != -1)
                    {
                        error = error.Substring(startIndex + 1);
                    }
                }
            }
            return error;
        }

        public override bool GetEnabled(TestStandSupport.IPropertySource propertySource)
        {
            bool enabled = true;
            NI_PropertyLoaderConfigurationControl control = ((NI_PropertyLoaderCommonOptionsControl)mParentPanel).mParentPanel;
            // Zero or several selected steps disable the button, matching the single-step rule in
            // GetStringValue.
            if (control.SelectedSteps.Count != 1)
            {
                enabled = false;
            }
            else
            {
                int sourceIndex = control.GetSelectedSourceIndex();
                if (sourceIndex != -1)
                {
                    TestStandAPI.PropertyObject source = (control.SelectedSteps[0].AsPropertyObject().GetPropertyObject("PropertyLoaderSources", 0).GetPropertyObjectByOffset(sourceIndex, 0));
                    // The button is enabled only when the selected source reports no error, that
                    // is a null or empty string.
                    enabled = string.IsNullOrEmpty(control.GetErrorProviderForSource(source));
                }
                else
                {
                    enabled = false;
                }
            }
            // All three conditions must hold. Unlike the other binders, the base and editability
            // checks come last here, after the selection and error checks.
            return base.GetEnabled(propertySource) && enabled && ((NI_PropertyLoaderCommonOptionsControl)mParentPanel).mParentPanel.AllowEditingPropertySource(propertySource);
        }
    }
    
    /// <summary>
    /// Expression box for the target sequence, disabled for multi-step selections and when the
    /// override option already fixes a supported target sequence.
    /// </summary>
    internal class TargetSequenceCellBinder: TestStandSupport.ExprTextBoxPropertyPanelCellBinder {
        UserControl mPanelControl;
        public TargetSequenceCellBinder(UserControl parent, TestStandSupport.IPropertySpecifier propertySpecifier, String commandDescription)
            : base(propertySpecifier, commandDescription)
        {
            mPanelControl = parent;
        }
        public override bool GetEnabled(TestStandSupport.IPropertySource propertySource)
        {
            bool enabled = true;
            enabled = base.GetEnabled(propertySource) && ((NI_PropertyLoaderCommonOptionsControl)mPanelControl).mParentPanel.AllowEditingPropertySource(propertySource);
            if (CommonOptionsControlHelper.IsMultiStep(mPanelControl as NI_PropertyLoaderCommonOptionsControl))
            {
                //In case multi step is selected we need to disable all options for importing properties other than 
                //those defined in step settings section.
                //Also option import all source will be applicable in this case.
                enabled = false;
            }
            else if(enabled)
            {
                PropertyLoaderOverrideOption owner = CommonOptionsControlHelper.GetOverrideOptions(mPanelControl as NI_PropertyLoaderCommonOptionsControl);
                // A null or empty SupportedTargetSequence leaves the cell editable; any other
                // value, such as "MainSequence", disables it.
                if(owner!=null && !(string.IsNullOrEmpty(owner.SupportedTargetSequence)))
                {
                    return false; 
                }
            }
            return enabled;
        }
    }
}
