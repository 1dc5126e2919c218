/*
 * Collects a target directory, CSV file name, data tag, file open mode and one view-dependent
 * checkbox, then hands them with the sweep table's data to a progress dialog that does the export.
 * The constructor stores its collaborators, sets up the path control, translates the designer's
 * placeholder texts and fills the open-mode list. On load, earlier values are restored from the
 * application's config file data. On Export, the settings are validated and the data is packaged
 * by view; only a successful export writes the values back and closes the dialog. The PathControl
 * subclass lets the dialog intercept browse selections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit4.SeqEditSupport
{
    /// <summary>
    /// Dialog presented to user at runtime to choose export parameters before exporting to .csv
    /// </summary>
    public partial class ExportSweepTestVectorsToCSVDialog : Form
    {
        /// <summary>
        /// Maps string-table keys, such as the placeholder texts set in the designer, to the
        /// strings shown for labels, tooltips and error dialogs.
        /// </summary>
        private ITranslator mTranslator;
        private ITSApplication mApplication;
        private SweepLoopTableControl mSweepLoopTableControl;
        private Step mSweepLoopStep;
        private Dictionary<string, SweepParameterInformation> mParametersInformation;
        /// <summary>
        /// Picks which data set is exported and what the checkbox means: in execution view it
        /// exports all sockets, in edit view it opens the file in the default application.
        /// </summary>
        private bool mIsExecutionView;

        // DataValues for Edit or Execution View
        // { EditViewSocket, Dictionary{RowNumber, RowInformation} } or
        // { ExecutionDisplayName, Dictionary{RowNumber, RowInformation} }

        public ExportSweepTestVectorsToCSVDialog(
            SweepLoopTableControl sweepLoopTableControl,
            Step sweepLoopStep,
            ITSApplication application, 
            Translator translator, 
            Dictionary<string, SweepParameterInformation> parametersInformation,
            bool isExecutionView)
        {
            // Must run first, because the lines below read the designer's placeholder texts as
            // translation keys.
            InitializeComponent();

            mSweepLoopTableControl = sweepLoopTableControl;
            mSweepLoopStep = sweepLoopStep;
            mApplication = application;
            mTranslator = translator;
            mParametersInformation = parametersInformation;
            mIsExecutionView = isExecutionView;

            // Needs mTranslator and mApplication already assigned, since it uses both, the latter
            // through the Engine property.
            InitializeDirectoryPathControl();

            // load user interface strings from stringtable
            string defaultApplicationOrAllSocketsWord = isExecutionView
                    ? "EXPORT_DATA_FOR_EACH_EXECUTION"
                    : "EXPORT_OPEN_IN_DEFAULT_APPLICATION";

            // Each Text is replaced in place by its translation, so translating a control twice
            // would look up the already translated text as a key.
            Text = mTranslator.Translate(Text);
            mDirectoryPathLabel.Text = mTranslator.Translate(mDirectoryPathLabel.Text);
            mFileNameLabel.Text = mTranslator.Translate(mFileNameLabel.Text);
            mDataTagLabel.Text = mTranslator.Translate(mDataTagLabel.Text);
            mFileOpenModeLabel.Text = mTranslator.Translate(mFileOpenModeLabel.Text);
            // The designer gives the checkbox no key, so its text is chosen here from the view.
            mDefaultApplicationOrAllSocketCheckbox.Text = mTranslator.Translate(defaultApplicationOrAllSocketsWord);
            mHelpButton.Text = mTranslator.Translate(mHelpButton.Text);
            mCancelButton.Text = mTranslator.Translate(mCancelButton.Text);
            mExportButton.Text = mTranslator.Translate(mExportButton.Text);

            // Adds the name of each public field of FileOpenModes; GetFileOpenModeOption later
            // maps the selected name back to that field's constant value.
            foreach (var fields in typeof(FileOpenModes).GetFields())
            {
                mFileOpenModeComboBox.Items.Add(fields.Name);
            }

            // Tooltips are attached to the labels, not to the input controls next to them.
            mControlLabelsToolTip.SetToolTip(mDirectoryPathLabel, mTranslator.Translate("EXPORT_CSV_DIRECTORY_PATH_TOOLTIP"));
            mControlLabelsToolTip.SetToolTip(mFileNameLabel, mTranslator.Translate("EXPORT_CSV_FILE_NAME_TOOLTIP"));
            mControlLabelsToolTip.SetToolTip(mDataTagLabel, mTranslator.Translate("EXPORT_DATA_TAG_TOOLTIP"));
            mControlLabelsToolTip.SetToolTip(mFileOpenModeLabel, mTranslator.Translate("EXPORT_FILE_OPEN_MODE_TOOLTIP"));
        }

        private Engine Engine
        {
            get { return mApplication.Engine; }
        }

        /// <summary>
        /// The same key names are read in the Load handler and written in
        /// ExportingTestVectorsToCSV_SavingOnClose, so they must stay in step.
        /// </summary>
        private PropertyObject ConfigFileData
        {
            get { return mApplication.ApplicationManager.ConfigFile.Data; }
        }

        #region Private Methods

        private void InitializeDirectoryPathControl()
        {
            // Initialized with the translator and the engine before its browse options are set
            // below.
            mDirectoryPathControl.Initialize(mTranslator, new ModuleUI.InitData(Engine));

            // UI strings for browsing csv file
            string fileOrFolderNameFormat = "{0} (*.csv)|*.csv||";
            // If the key translates to "CSV Files", the filter becomes "CSV Files
            // (*.csv)|*.csv||".
            string browseForCsvFileFormat = string.Format(fileOrFolderNameFormat,
                                                           mTranslator.Translate("BROWSE_FOR_CSV_FILE_FORMAT"));
            mDirectoryPathControl.BrowseButtonToolTip = mTranslator.Translate("BROWSE_CSV_FILE_OR_FOLDER_BUTTON");
            mDirectoryPathControl.FileDialogOptions.Title = mTranslator.Translate("SELECT_CSV_FILE_OR_FOLDER_DIALOG");
            mDirectoryPathControl.FileDialogOptions.DefaultExt = "csv";
            mDirectoryPathControl.FileDialogOptions.Filter = browseForCsvFileFormat;
            mDirectoryPathControl.FileDialogOptions.FileMustExist = true;
            // Browsing may return either a file or a folder; the handler below accepts both.
            mDirectoryPathControl.FileDialogOptions.BrowseForFileOrDirectory = true;

            mDirectoryPathControl.OnSelectedNewFileForExport += MDirectoryPathControl_OnSelectedNewFileForExport;

            // The combo box text is what the export reads as the directory, so only the combo box
            // stays visible.
            mDirectoryPathControl.AbsolutePathTextBox.Hide();
        }

        /// <summary>
        /// Both lists are cleared and refilled in the same order from the stored array, so entry i
        /// of the combo items matches entry i of MRUList.
        /// </summary>
        private void ExportingTestVectorsToCSV_Load(object sender, EventArgs e)
        {
            // Load Configurations
            mDirectoryPathControl.MRUList.Clear();
            mDirectoryPathControl.ComboBox.Items.Clear();
            PropertyObject directoryPathPropertyObject = ConfigFileData.GetPropertyObject("SweepLoopTableExportToCSVDialogDirectoryMRUList");
            
            for (int index = 0; index < directoryPathPropertyObject.GetNumElements(); index++)
            {
                string directoryPath = directoryPathPropertyObject.GetValStringByOffset(index);
                mDirectoryPathControl.ComboBox.Items.Insert(index, directoryPath);
                mDirectoryPathControl.MRUList.Add(directoryPath);
            }

            // Only fills an empty combo box, so any text already present is kept.
            if (mDirectoryPathControl.MRUList.Count > 0 && String.IsNullOrEmpty(mDirectoryPathControl.ComboBox.Text))
            {
                mDirectoryPathControl.ComboBox.Text = mDirectoryPathControl.MRUList[0].ToString();
            }

            mFileNameTextBox.Text = ConfigFileData.GetValString("SweepLoopTableExportToCSVDialogFileName");
            mDataTagTextBox.Text = ConfigFileData.GetValString("SweepLoopTableExportToCSVDialogDataTag");
            mFileOpenModeComboBox.Text = ConfigFileData.GetValString("SweepLoopTableExportToCSVDialogFileOpenMode");
            mDefaultApplicationOrAllSocketCheckbox.Checked = ConfigFileData.GetValBoolean("SweepLoopTableExportToCSVDialogDefaultApplicationCheck");
            // If the stored mode is empty, or setting it leaves the text empty, the first listed
            // mode is selected.
            if (String.IsNullOrEmpty(mFileOpenModeComboBox.Text))
            {
                mFileOpenModeComboBox.SelectedIndex = 0; // Initialize FileOpenModes
            }
        }

        /// <summary>
        /// A chosen file is split: for a path of C:\Data\run.csv, the name box gets run.csv and the
        /// directory becomes C:\Data; a chosen folder is used as it is. File.GetAttributes throws
        /// if the path does not exist.
        /// </summary>
        private bool MDirectoryPathControl_OnSelectedNewFileForExport(string relativePath, string absolutePath)
        {
            string directory = absolutePath;
            if (!File.GetAttributes(absolutePath).HasFlag(FileAttributes.Directory))
            {
                mFileNameTextBox.Text = Path.GetFileName(absolutePath);
                directory = Path.GetDirectoryName(absolutePath);
            }
            // The result goes back to PathControl as the result of its OnSelectedNewFile override.
            return mDirectoryPathControl.ComboBox.SetControlText(directory);
        }

        /// <summary>
        /// Appends .csv only when the name has no dot at all: "results" becomes "results.csv",
        /// while "results.txt" is left as it is and later rejected by validation.
        /// </summary>
        private void mFileNameTextBox_LostFocus(object sender, EventArgs e)
        {
            string filename = mFileNameTextBox.Text;
            if (!string.IsNullOrEmpty(filename) && !filename.Contains("."))
            {
                // Add .csv extension
                mFileNameTextBox.Text = $"{filename}.csv";
            }
        }

        private void mExportButton_Click(object sender, EventArgs e)
        {
            bool doExport = false;

            if (!CheckIfDialogSettingsAreValid())
            {
                return;
            }

            // Export for execution export view
            if (mIsExecutionView) 
            {
                // The whole execution data map, keyed by execution display name, is passed; the
                // file is never opened in the default application and capture values are kept.
                doExport = ExportDataToCsv(dataValues: mSweepLoopTableControl.ExecutionViewDataValues, 
                                           selectedSocketDisplayName: mSweepLoopTableControl.SelectedExecutionDisplayName,
                                           dataTag: mDataTagTextBox.Text,
                                           openInDefaultApplication: false,
                                           exportDataForAllSockets: mDefaultApplicationOrAllSocketCheckbox.Checked,
                                           ignoreCaptureValue: false);
            }
            else
            {  // Export for edit view
                // The edit data is wrapped in a one-entry map under the fixed key "EditViewSocket"
                // so that both views share one export signature; the same key is passed as the
                // selected name and capture values are ignored.
                Dictionary<string, Dictionary<int, RowInformation>> dataValue = new Dictionary<string, Dictionary<int, RowInformation>>();
                string socket = "EditViewSocket";
                dataValue.Add(socket, mSweepLoopTableControl.EditViewDataValues);
                doExport = ExportDataToCsv(dataValues: dataValue, 
                                           selectedSocketDisplayName: socket,
                                           dataTag: mDataTagTextBox.Text,
                                           openInDefaultApplication: mDefaultApplicationOrAllSocketCheckbox.Checked,
                                           exportDataForAllSockets: false,
                                           ignoreCaptureValue: true);
            }

            // On failure nothing is saved and the dialog stays open with the user's entries.
            if (doExport)
            {
                // successfully to export, write current parameters to configuration file
                ExportingTestVectorsToCSV_SavingOnClose();
                Close();
            }
        }

        /// <summary>
        /// Checks the directory, then the file name, then the extension; the first failure focuses
        /// the control at fault, shows a translated error and returns false. The extension check
        /// ignores case, so "DATA.CSV" passes.
        /// </summary>
        private bool CheckIfDialogSettingsAreValid()
        {
            string fileName = mFileNameTextBox.Text;
            if (string.IsNullOrEmpty(mDirectoryPathControl.ComboBox.Text))
            {
                mDirectoryPathControl.Focus();
                SweepLoopUtilities.ShowErrorDialogWithTranslatedString("EMPTY_DIRECTORY_PATH", mTranslator);
                return false;
            }

            if (string.IsNullOrEmpty(fileName))
            {
                mFileNameTextBox.Focus();
                SweepLoopUtilities.ShowErrorDialogWithTranslatedString("EMPTY_FILE_NAME", mTranslator);
                return false;
            }

            if (!string.Equals(Path.GetExtension(fileName), ".csv", StringComparison.OrdinalIgnoreCase))
            {
                mFileNameTextBox.Focus();
                SweepLoopUtilities.ShowErrorDialogWithTranslatedString("CSV_FILE_NOT_SELECTED", mTranslator);
                return false;
            }

            return true;
        }

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            TSHelpManager.DisplayHelpTopic(Engine, HelpTopics.SweepLoopTable);
        }

        private void ExportSweepTestVectorsToCSVDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            TSHelpManager.DisplayHelpTopic(Engine, HelpTopics.SweepLoopTable);
        }

        private bool ExportDataToCsv(Dictionary<string, Dictionary<int, RowInformation>> dataValues, 
                                     string selectedSocketDisplayName, 
                                     string dataTag,
                                     bool openInDefaultApplication, 
                                     bool exportDataForAllSockets,
                                     bool ignoreCaptureValue)
        {
            string directoryPath = mDirectoryPathControl.ComboBox.Text;
            string fileName = mFileNameTextBox.Text;

            // With "C:\Out" and "run.csv" this gives "C:\Out\run.csv".
            string filePath = directoryPath + "\\" + fileName;
            int fileOpenMode = GetFileOpenModeOption();
            
            // The wait cursor is held for as long as the modal progress dialog is open.
            using (new AutoWaitCursor())
            {
                try
                {
                    using (ExportSweepTestVectorsToCSVProgressDialog exportSweepTestVectorsToCSVProgressDialog =
                            new ExportSweepTestVectorsToCSVProgressDialog(
                                mApplication, 
                                mParametersInformation, 
                                mSweepLoopStep, 
                                mTranslator, 
                                dataValues, 
                                selectedSocketDisplayName, 
                                filePath, 
                                fileOpenMode,
                                dataTag,
                                openInDefaultApplication,
                                exportDataForAllSockets,
                                ignoreCaptureValue))
                    {
                        // The dialog is modal and owned by the table control; success is read from
                        // IsExportSuccessful, not from the ShowDialog result.
                        exportSweepTestVectorsToCSVProgressDialog.ShowDialog(mSweepLoopTableControl);
                        return exportSweepTestVectorsToCSVProgressDialog.IsExportSuccessful;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception thrown while building or showing the progress dialog is shown
                    // as an error and the method falls through to return false.
                    SweepLoopUtilities.ShowErrorDialog(ex.Message, mTranslator);
                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the field named by the combo text; when none matches, for example on empty
        /// text, GetField returns null and mode 0 is used.
        /// </summary>
        private int GetFileOpenModeOption()
        {
            return (int)(typeof(FileOpenModes)
                       .GetField(mFileOpenModeComboBox.Text)
                       ?.GetRawConstantValue() ?? 0);
        }
        #endregion

        // Update Configuration file if user clicks Export button when closing dialog.
        // GetPropertyObject returns a reference so updating references modifies data on ConfigFile.
        private void ExportingTestVectorsToCSV_SavingOnClose()
        {
            // Deletes every element and then rewrites the array, so the stored list matches
            // MRUList exactly in count and order.
            var propertyObject = ConfigFileData.GetPropertyObject("SweepLoopTableExportToCSVDialogDirectoryMRUList");
            System.Collections.ArrayList mruList = mDirectoryPathControl.MRUList;
            propertyObject.DeleteElements(0, propertyObject.GetNumElements());
            for (int index = 0; index < mruList.Count; index++)
            {
                propertyObject.SetValStringByOffset(index, 1, mruList[index].ToString());
            }

            // These keys are the same ones the Load handler reads, so the next opening of the
            // dialog shows these values.
            ConfigFileData.SetValString("SweepLoopTableExportToCSVDialogFileName", 1, mFileNameTextBox.Text);
            ConfigFileData.SetValString("SweepLoopTableExportToCSVDialogDataTag", 1, mDataTagTextBox.Text);
            ConfigFileData.SetValString("SweepLoopTableExportToCSVDialogFileOpenMode", 1, mFileOpenModeComboBox.Text);
            ConfigFileData.SetValBoolean("SweepLoopTableExportToCSVDialogDefaultApplicationCheck", 1, mDefaultApplicationOrAllSocketCheckbox.Checked);
        }
    }

    /// <summary>
    /// A PathControl that raises an event when a new file is selected, so the owning dialog can
    /// decide how the selection is applied.
    /// </summary>
    public class PathControlForExportSweepTestVectorsDialog : PathControl
    {
        public PathControlForExportSweepTestVectorsDialog() : base() { }

        /// <summary>
        /// Delegate for processing OnSelectedNewFile event
        /// </summary>
        public delegate bool OnSelectedNewFileDelegate(string relativePath, string absolutePath);

        [System.ComponentModel.Category("Action")]
        [System.ComponentModel.Description("Raised when the new File is selected. ")]
        public event OnSelectedNewFileDelegate OnSelectedNewFileForExport;
        /// <summary>
        /// When any handler is subscribed, its result replaces the base behavior entirely; the base
        /// method runs only when there are none. With several handlers, the last one's result is
        /// returned.
        /// </summary>
        protected override bool OnSelectedNewFile(string relativePath, string absolutePath)
        {
            if (OnSelectedNewFileForExport != null)
            {
                return OnSelectedNewFileForExport(relativePath, absolutePath);
            }

            return base.OnSelectedNewFile(relativePath, absolutePath);
        }

    }
}
