using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// The form used for adding parameters from a csv file.
    /// </summary>
    public partial class ParametricSweepLoopAddParametersFromFileDialog : Form
    {
        private const string ResourceStringCategory = "SWEEP_LOOP_STEP_TYPE_ADD_PARAMETERS_FROM_CSV_FILE_DIALOG";
        private const int MaximumNumberOfPathsAllowInMruList = 10;
        /// <summary>
        /// The list is static, so it is shared by every instance of this dialog for the life of the
        /// process. The most recent path is always at the end, and PopulateMruList reverses the
        /// order so that path is shown first in the combo box.
        /// </summary>
        private static LinkedList<string> sPathMruList = new LinkedList<string>(); // First item added to the list will be the last in the combo box.

        /// <summary>
        /// This is also static, so a new dialog starts with the data tag the user last submitted.
        /// </summary>
        private static string sDataTagExprMruValue = "";

        private int mNewParameterIndex;
        private ParametricSweepParametersUserControl mControl;
        private Translator mTranslator;

        /// <summary>
        /// The TestStand engine.
        /// </summary>
        private Engine Engine
        {
            get { return mControl.Engine; }
        }

        /// <summary>
        /// Gets the SequenceContext corresponding to the Step Settings dialog box being displayed.
        /// </summary>
        private SequenceContext SequenceContext
        {
            get { return mControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext; }
        }

        /// <summary>
        /// Will be true if new file globals were created as a result of adding parameters from file if file globals creation was enabled. Defaults to false.
        /// </summary>
        public bool FileGlobalsUpdated { get; private set; }

        /// <summary>
        /// A message to display to the user letting them know that parameters names were changed to avoid conflicts.
        /// </summary>
        public string NamesUpdatedMessage { get; private set; }

        /// <summary>
        /// Constructor to be used by the designer. Should not be used in practice.
        /// </summary>
        public ParametricSweepLoopAddParametersFromFileDialog()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }

        /// <summary>
        /// Constructor with the appropraite arguments.
        /// </summary>
        /// <param name="control">The control that owns this dialog box</param>
        /// <param name="newParameterIndex">The index for the first new parameter added by this dialog.</param>
        public ParametricSweepLoopAddParametersFromFileDialog(ParametricSweepParametersUserControl control, int newParameterIndex)
        {
            // These fields must be set before the Translator is built, because the Engine property
            // reads mControl.
            mControl = control;
            mNewParameterIndex = newParameterIndex;

            mTranslator = new Translator(Engine, ResourceStringCategory);

            // Required for Windows Form Designer support
            InitializeComponent();

            // Translation runs after InitializeComponent because it works on the controls that
            // method creates.
            mTranslator.Translate(this);
            MiscUtil.Translate(Engine, "COMMON_DLG", this);

            PopulateMruList();
            mDataTagTextBox.Text = sDataTagExprMruValue;

            mPathLabelToolTip.SetToolTip(mPathLabel, mTranslator.Translate("CSV_FILE_PATH_TOOP_TIP"));
            mCsvPathBrowseButtonToolTip.SetToolTip(mCsvPathBrowseButton, mTranslator.Translate("BROWSE_BUTTON_TOOL_TIP"));
            mDataTagLabelToolTip.SetToolTip(mDataTagLabel, mTranslator.Translate("DATA_TAG_TOOL_TIP"));
            mAddParametersButtonToolTip.SetToolTip(mAddParametersButton, mTranslator.Translate("ADD_PARAMETERS_BUTTON_TOOL_TIP"));

            // The image list is read only at run time.
            if (!ControlExtensions.InDesignMode(this))
            {
                mCsvPathBrowseButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Browse.ico"];
            }
        }
        
        /// <summary>
        /// Fills in the path combobox to reflect the path mru list.
        /// </summary>
        private void PopulateMruList()
        {
            mPathComboBox.Items.Clear();

            foreach (string filePath in sPathMruList)
            {
                // Inserting each entry at index 0 reverses the list. For example, the list {a, b,
                // c} appears as c, b, a.
                mPathComboBox.Items.Insert(0, filePath);
            }

            if (mPathComboBox.Items.Count > 0)
            {
                // This preselects the most recently used path. An empty list leaves the text
                // unchanged.
                mPathComboBox.Text = (string) mPathComboBox.Items[0];
            }
        }

        private void UpdatePathMruList(string path)
        {
            // Removing the path first means a reused path moves to the most recent end instead of
            // appearing twice.
            sPathMruList.Remove(path);
            sPathMruList.AddLast(path);

            // The oldest entries are dropped from the front. With a limit of 10, adding an 11th
            // distinct path discards the first one added.
            while (sPathMruList.Count > MaximumNumberOfPathsAllowInMruList)
            {
                sPathMruList.RemoveFirst();
            }

            PopulateMruList();
        }

        private void UpdateMruData()
        {
            // The text is recorded exactly as typed, before the file is opened, so it is
            // remembered even if parsing fails later.
            UpdatePathMruList(mPathComboBox.Text);
            sDataTagExprMruValue = mDataTagTextBox.Text;
        }

        /// <summary>
        /// Displays an error dialog to the user with the specified message.
        /// </summary>
        /// <param name="msg"></param>
        private void ShowErrorDialog(string msg)
        {
            MessageBox.Show(msg, mTranslator.Translate("ERR_GENERIC_ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Opens the file dialog to let the user select the CSV file to import the parameters from.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCsvPathBrowseButtonClick(object sender, EventArgs e)
        {
            string newPath = DisplayOpenEngineEnvironmentFileDialog(mPathComboBox.Text);
            if (newPath != null)
            {
                mPathComboBox.Text = newPath;
            }
        }

        public string DisplayOpenEngineEnvironmentFileDialog(string initialPath)
        {
            // If path is empty open file browser in the directory of the sequence file.
            if (String.IsNullOrEmpty(initialPath.Trim()))
            {
                // With no path given, browsing starts in the folder of the sequence file. If
                // GetDirectoryName throws, the full file path is used instead.
                initialPath = SequenceContext.SequenceFile.Path;
                try
                {
                    initialPath = System.IO.Path.GetDirectoryName(initialPath);
                }
                catch (Exception)
                {
                }
            }

            int fileOptions = 66691;
            int useFilterIndex = 4;
            string filterString = MiscUtil.GetCommonDialogFilterString(Engine, MiscUtil.CommonFileDialogFilters.CsvFiles);
            filterString += MiscUtil.GetCommonDialogFilterString(Engine, MiscUtil.CommonFileDialogFilters.AllFiles);
            filterString += "|";
            string selectedExtension = "csv";
            object selectedLoadOption = Type.Missing;
            object selectedNetworkPathOption = Type.Missing;

            if (!Engine.DisplayFileDialog(mTranslator.Translate("BROWSE_DIALOG_TITLE"), mTranslator.Translate("BROWSE_DIALOG_OK_BUTTON"), initialPath, out string[] paths, out _, fileOptions, selectedExtension, useFilterIndex, filterString, null, ref selectedLoadOption, ref selectedNetworkPathOption))
            {
                return null;
            }
            // Only the first selected path is used.
            return paths[0];
        }

        /// <summary>
        /// Called when the Add Parameters Button is clicked. This method opens up the CSV file, parses the prototype, and opens the CSV Row selector.
        /// If all of that is successful, then it fills in the parameters collection for the corresponding sweep loop.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAddParametersButtonClick(object sender, EventArgs e)
        {
            // Only the first selected step receives the new parameters.
            PropertyObject stepParamsObj = mControl.StepSettingsPanel.SelectedSteps[0].AsPropertyObject();
            PropertyObject existingParameters = stepParamsObj.GetPropertyObject("Parameters", 0);
            try
            {
                // FindFile resolves a relative or searched path against the sequence file and may
                // prompt the user.
                Engine.FindFile(mPathComboBox.Text, out string resolvedPath, out bool userCancelled, FindFilePromptOptions.FindFile_PromptEnableUserSearch, FindFileSearchListOptions.FindFile_AddDirToSrchList_Ask, false, SequenceContext.SequenceFile);

                // If the user cancels the search, nothing changes and the dialog stays open.
                if (!userCancelled)
                {
                    using (new AutoWaitCursor())
                    using (CsvRowSelector selector = new CsvRowSelector(Engine, resolvedPath, mDataTagTextBox.Text, false, 0))
                    {
                        // The MRU data is updated before the row selector is shown, so the path
                        // and tag are remembered even if the user cancels the selector.
                        UpdateMruData();
                        if (selector.ShowDialog() == DialogResult.OK)
                        {
                            PropertyObject[] protypeElements = GetPrototypeFields(selector);

                            ParametricSweepParametersUserControl.VariableManipulationHelper variableManipulationHelper = new ParametricSweepParametersUserControl.VariableManipulationHelper(SequenceContext);
                            stepParamsObj.SetValBoolean("Input.Enabled", 0, true); // Enable the input because these are stream parameters.

                            // The insertion offset advances once per field, so the new parameters
                            // keep the column order of the CSV prototype, starting at
                            // mNewParameterIndex.
                            int insertionIndex = mNewParameterIndex;
                            for (int i = 0; i < protypeElements.Length; ++i)
                            {
                                PropertyObject newParam = protypeElements[i];
                                // Fields are processed one at a time, so later fields are checked
                                // for name clashes against parameters added earlier in this loop.
                                PropertyObject createdParamater = CreateStreamParameterAndSetName(existingParameters, newParam.Name, insertionIndex);
                                SetParameterSpecification(createdParamater, newParam.Type);
                                if (variableManipulationHelper.CreateVariableAndAssignToParameterValue(createdParamater, null, String.Empty, false, false, out _, out bool wasFileGlobalsChanged))
                                {
                                    FileGlobalsUpdated = wasFileGlobalsChanged;
                                }
                                ++insertionIndex;
                            }

                            // Setting DialogResult before Close lets the owner tell a successful
                            // import from Cancel.
                            DialogResult = DialogResult.OK;
                            Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure from file lookup, parsing or parameter creation is reported here and
                // the dialog stays open. Parameters already inserted before the failure are not
                // removed.
                ShowErrorDialog(ex.Message);
                mPathComboBox.Focus();
            }
        }

        /// <summary>
        /// Retrieves the first level fields of the matched prototype. These will be the new parameters to potentially add
        /// to the sweep loop parameters list.
        /// </summary>
        /// <param name="selector">A CsvRowSelector that has gotten its Prototype parsed from a csv file.</param>
        /// <returns></returns>
        private PropertyObject[] GetPrototypeFields(CsvRowSelector selector)
        {
            // A container prototype holds one field per column as subproperties. Otherwise the
            // columns are read as the array elements of the prototype.
            bool isSimpleArray = selector.NewPrototype.Type.ValueType == PropertyValueTypes.PropValType_Container;
            PropertyObject[] fields;
            if (isSimpleArray)
            {
                fields = selector.NewPrototype.GetSubProperties(String.Empty, 0);
            }
            else
            {
                fields = selector.NewPrototype.GetPropertyObjectElements(String.Empty, 0);
            }
            return fields;
        }

        /// <summary>
        /// Creates a new parameter property object and sets it in the parameters list at an offset.
        /// </summary>
        /// <param name="parameters">Existing sweep loop parameter list.</param>
        /// <param name="parameterName">The ExprKeyName of the parameter to potentially add. This will be uniquified if it conflicts with and existing name.</param>
        /// <param name="insertionIndex">The index to add at.</param>
        /// <returns>The added property object.</returns>
        private PropertyObject CreateStreamParameterAndSetName(PropertyObject parameters, string parameterName, int insertionIndex)
        {
            PropertyObject parameter = mControl.CreateNewParameter();
            parameter.Name = UniquifyParameterName(parameters, parameterName);
            // This inserts one element at insertionIndex rather than replacing the element there.
            parameters.SetPropertyObjectByOffset(insertionIndex, 1, parameter);

            parameter.SetValString("ParameterStrategy", 0, "Stream");
            // The field expression uses the original column name, not the uniquified one, so a
            // renamed parameter still reads its own CSV column. For example, the parameter Freq_1
            // still streams from the Freq column.
            parameter.SetValString("InputFieldExpr", 0, MiscUtil.ConvertStringToExpression(parameterName));
            return parameter;
        }

        /// <summary>
        /// Uniquifies the specified parameter name so that it doesn't conflict with existing names in the parameters list (parameters).
        /// </summary>
        /// <param name="parameters">The sweep loop parameters list.</param>
        /// <param name="parameterName">The variable name to create.</param>
        /// <returns></returns>
        private string UniquifyParameterName(PropertyObject parameters, string parameterName)
        {
            string finalParameterName = parameterName;

            int counter = 1;
            // The name is bracketed so it is looked up as a named element of the parameters array.
            // If Freq and Freq_1 both exist, the result is Freq_2. The counter restarts at 1 for
            // each call.
            while (parameters.Exists("[" + finalParameterName + "]", 0)) // checking if the named parameter exists.
            {
                finalParameterName = parameterName + "_" + counter;
                counter++;
            }

            if (finalParameterName != parameterName)
            {
                // The translated header is added only once per dialog instance. Each later rename
                // is appended on its own line as "old -> new".
                if (String.IsNullOrEmpty(NamesUpdatedMessage))
                {
                    NamesUpdatedMessage = mTranslator.Translate("NAMES_UNIQUIFY_MESSAGE");
                }

                NamesUpdatedMessage += "\n" + parameterName + " -> " + finalParameterName;
            }

            return finalParameterName;
        }

        /// <summary>
        /// Sets the parameter Specification and SpecificationDataType based on the passed in types.
        /// </summary>
        /// <param name="parameter">The parameter the set the specifications for.</param>
        /// <param name="type">The type based off csv parsing.</param>
        private void SetParameterSpecification(PropertyObject parameter, PropertyObjectType type)
        {
            // Specification and SpecificationDataType always receive the same string.
            string specification = ConvertCsvTypeStringToSpecification(type);

            parameter.SetValString("Specification", 0, specification);
            parameter.SetValString("SpecificationDataType", 0, specification);
        }

        /// <summary>
        /// Converts the type generated by the csv importer into the matching spec value.
        /// </summary>
        /// <param name="objectType">The type to convert. (Generated by the csv importer)</param>
        /// <returns>The spec value corresponding to the type.</returns>
        private string ConvertCsvTypeStringToSpecification(PropertyObjectType objectType)
        {
            switch (objectType.ValueType)
            {
                case PropertyValueTypes.PropValType_Boolean:
                    return "Boolean";
                case PropertyValueTypes.PropValType_String:
                    return "String";
                case PropertyValueTypes.PropValType_Number:
                    // Only the I64 and U64 representations map to integers. Every other numeric
                    // representation becomes a 64-bit floating point value.
                    switch (objectType.Representation)
                    {
                        case PropertyRepresentations.PropRep_I64:
                            {
                                return "64-bit signed integer";
                            }
                        case PropertyRepresentations.PropRep_U64:
                            {
                                return "64-bit unsigned integer";
                            }
                        default:
                            {
                                return "64-bit floating point";
                            }
                    }
                // Enum types are mapped from their display string by SweepLoopUtilities.
                case PropertyValueTypes.PropValType_Enum:
                    return SweepLoopUtilities.GetEnumSpecificationValueFromEnumTypeDisplayName(objectType.DisplayString);
                // This branch is reached only for a value type not listed above, such as a
                // container or reference.
                default: // The default case. Should never arrive here.
                    return "64-bit signed integer"; // Default to a 64 bit integer.
            }
        }

        /// <summary>
        /// Handles the HelpRequested event of the dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        private void ParametricSweepLoopAddParametersFromFileDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            DoHelp();
        }

        /// <summary>
        /// Handles the Click event of the Help button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnHelpButtonClick(object sender, EventArgs e)
        {
            DoHelp();
        }

        /// <summary>
        /// Displays the help topic for this dialog.
        /// </summary>
        private void DoHelp()
        {
            TSHelpManager.DisplayHelpTopic(Engine, 9824);
        }
    }
}
