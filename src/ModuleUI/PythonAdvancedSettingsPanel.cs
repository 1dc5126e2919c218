using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace ModuleUI
{
    /// <summary>
    /// Summary description for PythonAdvancedSettingsPanel.
    /// </summary>
    public partial class PythonAdvancedSettingsPanel : StepSettingsPanel, IHelpSupport
    {
        private PythonVersionHelper        mPythonVersionHelper;

        public PythonAdvancedSettingsPanel()
        {
            InitializeComponent();
        }

        /// <remarks>
        /// This method is called after the panel has been displayed.
        /// You should do any initialization in this method.
        /// </remarks>
        protected override void Initialize()
        {
            base.Initialize();

            // Initialize labels in the panel controls.
            mUseAdapterSettingsForSessionCheckBox.Text = Translator.Translate("USE_ADAPTER_SETTINGS_FOR_INTERPRETER_SESSION");
            mInterpreterOptionsGroupBox.Text = Translator.Translate("PYTHON_INTERPRETER_OPTIONS");
            mVirtualEnvironmentPathControl.FileDialogOptions.FileMustExist = true;
            // Set this to true to get a folder browse dialog instead of a file open dialog.
            mVirtualEnvironmentPathControl.FileDialogOptions.BrowseForDirectory = true;
            mVirtualEnvironmentPathControl.BrowseButtonToolTip = Translator.Translate("BROWSE_VIRTUAL_ENV_TOOLTIP");

            mPassArrayOfNumbersAsLabel.Text = Translator.Translate("PASS_ARRAY_OF_NUMBERS_AS");

            // Initialize the interpteter session scope and pythonversion control.
            mInterpreterSessionComboBox.Initialize(EnumerationInfo.GetPythonInterpreterSessionScopes("STEP_MODULE_PYTHON_SETTINGS"));

            // Only the list and NumPy array categories are offered for passing numeric arrays.
            mPassArrayOfNumbersAsComboBox.Initialize(GetPythonParameterCategoryForArray());

            mPythonVersionAndVirtualEnvironmentErrorProvider.Initialize(Translator);

            mUseAdapterSettingsForSessionCheckBox.PropertySpecifier = PythonModuleCollection.UseAdapterSettingsForInterpreterSessionSpecifier;
            // Assign the correct property specifiers to the controls.
            mInterpreterSessionComboBox.PropertySpecifier = PythonModuleCollection.InterpreterSessionScopeSpecifier;
            mPythonVersionComboBox.PropertySpecifier = PythonModuleCollection.PythonVersionSpecifier;
            mVirtualEnvironmentPathControl.PropertySpecifier = PythonModuleCollection.PythonVirtualEnvironmentPathSpecifier;
            mInterpreterReferenceExprBox.PropertySpecifier = PythonModuleCollection.InterpreterReferenceExprSpecifier;
            mCreateInterpreterIfItDoesNotExistCheckBox.PropertySpecifier = PythonModuleCollection.CreateInterpreterSessionIfDoesNotExistSpecifier;
            mPassArrayOfNumbersAsComboBox.PropertySpecifier = PythonModuleCollection.DefaultParameterCategoryForArraySpecifier;

            // Helper class to manage mru list and version specifc information like architecture, isSupported, environmentVariables.
            mPythonVersionHelper = new PythonVersionHelper(Engine);
            // Initialize the content of the python version combobox.
            mPythonVersionComboBox.Initialize(mPythonVersionHelper.GetInstalledPythonVersions());
        }

       
        private System.Collections.IEnumerable GetPythonParameterCategoryForArray()
        {
            return EnumerationInfoHelper.Translate(
                   new EnumerationItem[]
                           {        
                                new EnumerationItem("PythonParameterCategories.PythonParamCategory_List", PythonParameterCategories.PythonParamCategory_List),
                                new EnumerationItem("PythonParameterCategories.PythonParamCategory_NumPyArray", PythonParameterCategories.PythonParamCategory_NumPyArray)
                           },
                        "STEP_MODULE_PYTHON_SETTINGS");
        }

          public string HelpFilePath
        {
            get
            {
                // This value should be the path to the help file to open when you press F1.
                return "";
            }
        }

        public int HelpID
        {
            get
            {
                // This value is used by the HTML Help file to show some particular topic.
                return 3847;
            }
        }


        /// <summary>
        /// This method is called whenever the panel needs to update its controls.
        /// The panel should not make any changes to the step type's data.
        /// </summary>
        public override void RefreshAppearance()
        {
            base.RefreshAppearance(); 
            // Enable state is recomputed on every appearance refresh because it depends on the
            // current checkbox and scope values.
            EnableControls();
        }

        protected override void RegisterForGotoLocation()
        {
            RegisterControlForGotoLocation(mUseAdapterSettingsForSessionCheckBox);
            RegisterControlForGotoLocation(mInterpreterSessionComboBox);
            RegisterControlForGotoLocation(mPythonVersionComboBox);
            RegisterControlForGotoLocation(mVirtualEnvironmentPathControl);
            RegisterControlForGotoLocation(mInterpreterReferenceExprBox);
            RegisterControlForGotoLocation(mCreateInterpreterIfItDoesNotExistCheckBox);
            RegisterControlForGotoLocation(mPassArrayOfNumbersAsComboBox);
        }

        protected override void RefreshContents(RefreshReasons refreshReason)
        {
            // Set the control's edit context to a custom value other than current execution.
            // If we do not do this, we would get the value of each expression when we use
            // the current execution context.
            mInterpreterReferenceExprBox.Context = SelectedSteps.EditManager.EditContext as PropertyObject;

            // Refresh the sequence file path in the path control.
            mVirtualEnvironmentPathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
            // Initialize controls with the correct values from the PropertySpecifiers.
            mUseAdapterSettingsForSessionCheckBox.RefreshControlValue();
            mInterpreterSessionComboBox.RefreshControlValue();
            mPythonVersionComboBox.RefreshControlValue();
            mVirtualEnvironmentPathControl.RefreshControlValue();
            mInterpreterReferenceExprBox.RefreshControlValue();
            mCreateInterpreterIfItDoesNotExistCheckBox.RefreshControlValue();
            mPassArrayOfNumbersAsComboBox.RefreshControlValue();

            // Validate that the version is correct and that there exists a virtual env for this version of python.
            ValidatePythonVersion();
            ValidatePythonVirtualEnvironmentPath();

            EnableControls();
        }

        /// <summary>
        /// This method enables and disables controls depending on the state of several controls.
        /// This should be called whenever a control state changes or when refreshing the panel contents
        /// </summary>
        private void EnableControls()
        {
            // Disable all controls dealing with python version if the adapter settings are used.
            if (mUseAdapterSettingsForSessionCheckBox.Checked)
            {
                // Returning here leaves the inner controls' own Enabled flags as they were; the
                // disabled group box still blocks them.
                mInterpreterOptionsGroupBox.Enabled = false;
                return;
            }

            // Enable the version and session options.
            mInterpreterOptionsGroupBox.Enabled = true;

            // Enable all controls if a new session is required.
            mInterpreterSessionComboBox.Enabled = true;
            mPythonVersionComboBox.Enabled = true;
            mVirtualEnvironmentPathControl.Enabled = true;

            // Extra check done if expression reference and create new sesssion checkbox needs to be enabled or not.
            if (mInterpreterSessionComboBox.SelectedIndex != 0)
            {
                // Only the first scope entry uses the interpreter reference and the create option;
                // any other scope disables both.
                mInterpreterReferenceExprBox.Enabled = false;
                mCreateInterpreterIfItDoesNotExistCheckBox.Enabled = false;
            }
            else
            {
                mInterpreterReferenceExprBox.Enabled = true;
                mCreateInterpreterIfItDoesNotExistCheckBox.Enabled = true;
            }
        }


        /// <summary>
        /// This custom getter returns the relative or absolute path,
        /// or an empty string if nothing has been entered.
        /// </summary>
        string PythonVEnvPathToValidate
        {
            get
            {
                if (!string.IsNullOrEmpty(mVirtualEnvironmentPathControl.RelativePath))
                {
                    // When the relative path cannot be resolved to a valid absolute path, the
                    // relative text is validated so the failure is reported on this control.
                    if (!mVirtualEnvironmentPathControl.ContainsValidAbsolutePath)
                    {
                        // return the relative path instead, so that the error icon is placed on the control.
                        return mVirtualEnvironmentPathControl.RelativePath;
                    }
                    else
                    {
                        return mVirtualEnvironmentPathControl.AbsolutePath;
                    }
                }
                else
                {
                    // Empty input is passed on as an empty string rather than null.
                    return string.Empty;
                }
            }
        }


        /// <summary>
        /// Function that display the error message returned by the engine if the python version is not supported.
        /// </summary>
        void ValidatePythonVersion()
        {
            if (!mUseAdapterSettingsForSessionCheckBox.Checked)
            {
                try
                {
                    // Validate the python version in the UI and display the error message if it does not work.
                    PythonStepPanelDataCache.ValidatePythonVersion(Engine, mPythonVersionComboBox.Text);
                    // After validation add it to the MRU.
                    mPythonVersionHelper.AddToMRUList(mPythonVersionComboBox.Text);
                    // Clears the version error after a successful check, so the environment check
                    // that follows can run.
                    DoUpdateErrorProvider(mPythonVersionComboBox, string.Empty, true, ErrorIconAlignment.MiddleLeft);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    DoUpdateErrorProvider(mPythonVersionComboBox, ex.Message);
                    // Clears any old environment error because the environment check is skipped
                    // while the version is invalid.
                    DoUpdateErrorProvider(mVirtualEnvironmentPathControl, string.Empty);
                }
            }
            else
            {
                // If the default interpreter is being used, do not validate, just clear the error provider.
                DoUpdateErrorProvider(mPythonVersionComboBox, string.Empty, true, ErrorIconAlignment.MiddleLeft);
            }
        }

        /// <summary>
        /// Function that verify if the virtual environment path is valid and if not displays it on the errorprovider.
        /// </summary>
        void ValidatePythonVirtualEnvironmentPath()
        {
            // Verify that the python versionis valid, the error provider is aligned to MiddleLeft so it will not overlap with this message.
            if (!mUseAdapterSettingsForSessionCheckBox.Checked)
            {
                // The environment check runs only when the version has no error, so a bad version
                // does not also raise an environment error. If the version has an error, the
                // environment message cleared in the version catch stays empty.
                if (string.IsNullOrEmpty(mPythonVersionAndVirtualEnvironmentErrorProvider.GetError(mPythonVersionComboBox)))
                {
                    // Validate the python version in the UI and display the error message if it does not work.
                    try
                    {
                        // Validate the python virtual environment path in the UI and display the error in red.
                        PythonStepPanelDataCache.ValidatePythonVirtualEnvironmentPath(Engine, mPythonVersionComboBox.Text, PythonVEnvPathToValidate);
                        DoUpdateErrorProvider(mVirtualEnvironmentPathControl, string.Empty, true, ErrorIconAlignment.BottomLeft);
                    }
                    catch (System.Runtime.InteropServices.COMException ex)
                    {
                        DoUpdateErrorProvider(mVirtualEnvironmentPathControl, ex.Message, true, ErrorIconAlignment.BottomLeft);
                    }
                }
            }
            else
            {
                // If the default interpreter is being used, do not validate, just clear the error provider.
                DoUpdateErrorProvider(mVirtualEnvironmentPathControl, string.Empty, true, ErrorIconAlignment.BottomLeft);
            }
        }

        /// <summary>
        /// Helper function that adjust the gap between the control and the error provider logo.
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="errorMessage"></param>
        /// <param name="readOnly"></param>
        void DoUpdateErrorProvider(Control ctrl, string errorMessage, 
            bool readOnly = true, ErrorIconAlignment alignment = ErrorIconAlignment.MiddleLeft)
        {
            // Version errors sit MiddleLeft and environment errors BottomLeft so the two icons do
            // not overlap.
            mPythonVersionAndVirtualEnvironmentErrorProvider.SetIconAlignment(ctrl, alignment);
            mPythonVersionAndVirtualEnvironmentErrorProvider.SetIconPadding(ctrl, 0);
            mPythonVersionAndVirtualEnvironmentErrorProvider.SetError(ctrl, errorMessage, readOnly);
        }

        /// <summary>
        /// Enums and validates if the session scope box is changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mInterpreterSessionComboBox_CommittedValue(object sender, EventArgs e)
        {
            EnableControls();
            // The version and environment checks depend on the adapter-settings checkbox, so they
            // are re-evaluated here too.
            ValidatePythonVersion();
            ValidatePythonVirtualEnvironmentPath();
        }

        private void mVirtualEnvironmentPathControl_CommittedValue(object sender, EventArgs e)
        {
            ValidatePythonVirtualEnvironmentPath();
        }

        private void mPythonVersionComboBox_CommittedValue(object sender, EventArgs e)
        {
            ValidatePythonVersion();
            // A new version can change whether the current environment path is valid, so the path
            // is checked again.
            ValidatePythonVirtualEnvironmentPath();
        }

        private void mUseAdapterSettingsForSessionCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls();
            // Toggling adapter settings changes whether validation runs at all, so both checks are
            // redone to set or clear their errors.
            ValidatePythonVersion();
            ValidatePythonVirtualEnvironmentPath();
        }
    }
}
