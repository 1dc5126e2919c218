using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit4.SeqEditSupport
{
    /// <summary>
    /// Represents a modal dialog for exporting test vector values to CSV.
    /// </summary>
    public partial class ExportSweepTestVectorsToCSVProgressDialog : Form
    {
        #region Fields

        /// <summary>
        /// Represents the background worker used to perform the export operation.
        /// </summary>
        private readonly BackgroundWorker mWorker;

        /// <summary>
        /// Represents the application object of SequenceEditor.
        /// </summary>
        private readonly ITSApplication mApplication;

        /// <summary>
        /// Represents the sweep parameters and their corresponding information.
        /// </summary>
        private readonly Dictionary<string, SweepParameterInformation> mParametersInformation;
        
        /// <summary>
        /// Represents the sweep loop step object.
        /// </summary>
        private readonly Interop.API.Step mSweepLoopStep;

        /// <summary>
        /// Represents the ITranslator object used for translation to different languages.
        /// </summary>
        private readonly ITranslator mTranslator;

        /// <summary>
        /// Represents the outer key of the dictionary containing the data to be exported to CSV.
        /// The key is the display name of the socket and the value is the value to be exported for each socket.
        /// </summary>
        private readonly Dictionary<string, Dictionary<int, RowInformation>> mDataValues;

        /// <summary>
        /// Represents the display name of the selected socket.
        /// </summary>
        private readonly string mSelectedSocketDisplayName;

        /// <summary>
        /// Represents the file path to which the data needs to be exported as CSV.
        /// </summary>
        private readonly string mFilePath;

        /// <summary>
        /// Represents the list of file paths that get exported from the export wizard.
        /// </summary>
        private List<string> mExportedFilePaths;

        /// <summary>
        /// Indicates the mode in which the file needs to be opened and this can be combination of
        /// new/append/overwrite/text/csv.
        /// </summary>
        private readonly int mFileOpenMode;

        /// <summary>
        /// Represents the data tag string.
        /// </summary>
        private readonly string mDataTag;

        /// <summary>
        /// Represents whether the file successfully exported and to open the exported file in default application.
        /// </summary>
        internal bool IsExportSuccessful { get; set; }

        /// <summary>
        /// Represents whether the file was successfully exported and to open the exported file in default application.
        /// </summary>
        private readonly bool mOpenFileInDefaultApplication;

        /// <summary>
        /// Represents whether the test vector values to be exported are from all sockets.
        /// </summary>
        private readonly bool mExportDataForAllSockets;

        /// <summary>
        /// Represents whether the data for capture values needs to be ignored while exporting.
        /// </summary>
        private readonly bool mIgnoreCaptureValues;

        /// <summary>
        /// Represents the column numbers which holds capture value parameters.
        /// </summary>
        private HashSet<int> mCaptureValueParametersColumnNumber;

        /// <summary>
        /// Represents disabled test vector value.
        /// </summary>
        private const string mDisabledTestVector = "0";

        /// <summary>
        /// Represents the starting column number for parameters in edit view.
        /// This is used to delete the extra columns added by us.
        /// </summary>
        /// <remarks>
        /// Starting column number for parameters is 3.
        /// Column 1 is used for test vector enabled
        /// Column 2 is used for socket display name.
        /// </remarks>
        private const int mStartingColumnIndexForParametersInEditView = 3;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportSweepTestVectorsToCSVProgressDialog"/> class.
        /// </summary>
        /// <param name="application">Represents the application object of SequenceEditor.</param>
        /// <param name="parametersInformation">Represents the sweep parameters and their corresponding information.</param>
        /// <param name="sweepLoopStep">Represents to the Step object of the sweep loop.</param>
        /// <param name="translator">Represents the ITranslator object used for translation.</param>
        /// <param name="dataValues">Represents the dictionary containing the data to be exported to CSV.</param>
        /// <param name="selectedSocketDisplayName">Represents the display name of the selected socket.</param>
        /// <param name="filePath">Represents the file path to which the data needs to be exported as CSV.</param>
        /// <param name="fileOpenMode">Represents the file mode to open the CSV file.</param>
        /// <param name="dataTag">Represents the data tag string.</param>
        /// <param name="openInDefaultApplication">Represents whether the exported file needs to be opened in default application.</param>
        /// <param name="exportDataForAllSockets">Represents if the data to be exported for all sockets.</param>
        /// <param name="ignoreCaptureValues">Represents whether the capture values need to be ignored for export.</param>
        internal ExportSweepTestVectorsToCSVProgressDialog(ITSApplication application, Dictionary<string, SweepParameterInformation> parametersInformation, Interop.API.Step sweepLoopStep,ITranslator translator, Dictionary<string, Dictionary<int, RowInformation>> dataValues, string selectedSocketDisplayName, string filePath, int fileOpenMode, string dataTag, bool openInDefaultApplication, bool exportDataForAllSockets, bool ignoreCaptureValues)
        {
            InitializeComponent();

            mWorker = new BackgroundWorker();
            mApplication = application;
            mParametersInformation = parametersInformation;
            mSweepLoopStep = sweepLoopStep;
            mTranslator = translator;
            mDataValues = dataValues;
            mSelectedSocketDisplayName = selectedSocketDisplayName;
            mFilePath = filePath;
            mFileOpenMode = fileOpenMode;
            mDataTag = dataTag;
            mOpenFileInDefaultApplication = openInDefaultApplication;
            mExportDataForAllSockets = exportDataForAllSockets;
            mIgnoreCaptureValues = ignoreCaptureValues;
            mCaptureValueParametersColumnNumber = new HashSet<int>();
            mExportedFilePaths = new List<string>();

            // The designer stores translation keys as the initial texts, and they are replaced
            // with translated strings here.
            Text = mTranslator.Translate(Text);
            mCancelButton.Text = mTranslator.Translate(mCancelButton.Text);

            // Initialize the background worker.
            InitializeBackgroundWorkerSettings();
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets the Engine object.
        /// </summary>
        private Engine Engine
        {
            get { return mApplication.Engine; }
        }
        #endregion Properties

        #region Methods

        /// <summary>
        /// Initializes the Background Settings for background worker.
        /// </summary>
        private void InitializeBackgroundWorkerSettings()
        {
            SetWorkerProperties();

            SetWorkerEventHandlers();
        }

        /// <summary>
        /// Sets the properties of worker.
        /// </summary>
        private void SetWorkerProperties()
        {
            mWorker.WorkerReportsProgress = true;
            mWorker.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Sets the event handlers of worker.
        /// </summary>
        private void SetWorkerEventHandlers()
        {
            mWorker.DoWork += mWorker_DoWork;
            mWorker.RunWorkerCompleted += mWorker_RunWorkerCompleted;
            mWorker.ProgressChanged += mWorker_ProgressChanged;
        }

        /// <summary>
        /// Handles the Do Work event of the background worker.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Instance containing the event data.</param>
        private void mWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            if (mExportDataForAllSockets)
            {
                int totalCount = 0;
                int loopCount = 0;
                var socketNames = mDataValues.Keys;
                string directoryPath = Path.GetDirectoryName(mFilePath);
                string fileExtension = Path.GetExtension(mFilePath);

                // The rows of every socket are counted first, so that one progress bar covers all
                // the files.
                foreach (string socketName in socketNames)
                {
                    totalCount += mDataValues[socketName].Values.Count;
                }

                foreach (string socketName in socketNames)
                {
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                        break;
                    }

                    string newFilePath = GetSocketSpecificFileName(socketName, directoryPath, fileExtension);
                    WriteToCSV(worker, e, mDataValues[socketName], newFilePath, loopCount, totalCount);
                    // Each file's rows are added after that file is written, so the next file's
                    // progress starts where this one ended.
                    loopCount += mDataValues[socketName].Values.Count;
                }
            }
            else
            {
                // The Dictionary indexer throws KeyNotFoundException if the selected socket name
                // is not a key.
                var dataValues = mDataValues[mSelectedSocketDisplayName];

                WriteToCSV(worker, e, dataValues, mFilePath, 0, dataValues.Count);
            }
        }
        
        /// <summary>
        /// Gets the file path for the given socket name.
        /// </summary>
        /// <param name="socket">Represents the display name of the socket.</param>
        /// <param name="directoryPath">Represents the path of the directory containing the files.</param>
        /// <param name="fileExtension">Represents the extension of the file.</param>
        /// <returns></returns>
        private string GetSocketSpecificFileName(string socket, string directoryPath, string fileExtension)
        {
            // The socket name is appended to the chosen file name. For example, "out.csv" with
            // socket "S1" becomes "out_S1.csv" in the same directory.
            string fileName = Path.GetFileNameWithoutExtension(mFilePath) + "_" + socket;
            return Path.Combine(directoryPath, fileName + fileExtension);
        }

        /// <summary>
        /// Writes the data to a CSV file.
        /// </summary>
        /// <param name="worker">Represents the background worker object.</param>
        /// <param name="e">Represents the event argument for DoWork.</param>
        /// <param name="dataValues">Represents the data values that needs to be exported to CSV.</param>
        /// <param name="filePath">Represents the file path to save the csv file.</param>
        /// <param name="offset">Offset is added with the data count to calculate the
        /// percentage count which needs to be displayed in the progress bar</param>
        /// <param name="totalCount">Represents the total count of all the data values that needs to be exported to CSV.</param>
        private void WriteToCSV(BackgroundWorker worker, DoWorkEventArgs e, Dictionary<int, RowInformation> dataValues, string filePath, int offset, int totalCount)
        {
            int count = dataValues.Count;
            char delimiter = ',';
            char textQualifier = '"';
            int prevPercentage = 0;
            try
            {
                // Open the file in csv mode and add the data tag.
                CsvFileOutputRecordStream csvStream = Engine.NewCsvFileOutputRecordStream(filePath, mFileOpenMode);
                csvStream.AutoFlush = false;
                if (!string.IsNullOrEmpty(mDataTag))
                {
                    csvStream.WriteLine(mDataTag);
                }

                // Add parameter information to csvStream.
                int originalParameterCount = AddParameterInformation(csvStream);

                for (int index = 0; index < count; index++)
                {
                    //If cancel button in progress bar was clicked, background work cancellation is registered.
                    if (worker.CancellationPending)
                    {
                        //If the cancel button is pressed, indicates that the update to CSV is being cancelled and no more updates need to be performed.
                        e.Cancel = true;
                        break;
                    }

                    //Get the check box value present in the remove column which was added for remove functionality.
                    object[] values = dataValues[index].Values;
                    int totalColumnCount = values.Length;
                    // Every column in front of the first parameter column is an extra column. With
                    // 5 counted parameters and 8 values, 3 extra columns come first, so writing
                    // starts at index 3.
                    int totalCaptureValueParameterColumnCount = totalColumnCount - originalParameterCount;
                    // Parameter formatting and the enabled check apply only when the extra column
                    // count equals 3. With any other layout, every row is written and each value
                    // goes through ToString unchanged.
                    bool includeParameterInfoWhileWritingToCSV = totalCaptureValueParameterColumnCount == mStartingColumnIndexForParametersInEditView;

                    //Modify the CSV only if the test vector is enabled (a bool from generation or a byte after edits).
                    if (!includeParameterInfoWhileWritingToCSV || !string.Equals(Convert.ToByte(values[0]).ToString(), mDisabledTestVector))
                    {
                        StringBuilder formattedData = new StringBuilder();
                        bool isFirstWrittenColumn = true;
                        //Skip the ignore and socket columns which was added for our own convenience.
                        for (int i = totalCaptureValueParameterColumnCount; i < totalColumnCount; i++)
                        {
                            object td = values[i];

                            // i minus the extra column count gives the parameter's position among
                            // the counted parameters. That is the same numbering
                            // AddParameterInformation uses when it records capture value columns.
                            if (!mIgnoreCaptureValues || !mCaptureValueParametersColumnNumber.Contains(i - totalCaptureValueParameterColumnCount))
                            {
                                //Convert the value to the respective format specified by the user.
                                if (includeParameterInfoWhileWritingToCSV)
                                {
                                    // This relies on the dictionary enumerating parameters in the
                                    // same order as the data columns. ElementAt walks the
                                    // dictionary from the start for every cell.
                                    SweepParameterInformation paramInfo = mParametersInformation.ElementAt(i - totalCaptureValueParameterColumnCount).Value;
                                    td = SweepLoopUtilities.GetFormattedValue(td.ToString(), paramInfo.DataType, paramInfo.NumericFormat);
                                }

                                // The separator is added before every written column except the
                                // first one written.
                                if (!isFirstWrittenColumn)
                                {
                                    formattedData.Append(",");
                                }
                                isFirstWrittenColumn = false;

                                // The delimiter and text qualifier passed here must agree with the
                                // comma appended above.
                                formattedData.Append(SweepLoopUtilities.GetFormattedDataForCSV(td.ToString(), delimiter, textQualifier));
                            }
                        }

                        //Write the row to the CSV file.
                        csvStream.WriteLine(formattedData.ToString());
                        // Progress is measured across all files. With offset 40, index 9 and
                        // totalCount 100, the bar shows 49%. Integer division rounds down.
                        var currPercentage = ((index + offset) * 100) / totalCount;
                        // A progress event is raised only when the whole percent changes. This
                        // keeps large exports from flooding the UI thread with updates.
                        if (prevPercentage != currPercentage)
                        {
                            worker.ReportProgress(currPercentage);
                            prevPercentage = currPercentage;
                        }
                    }
                }

                // This is set even when the loop stopped on cancellation. In all-sockets mode it
                // stays true once any earlier file succeeded, even if a later file fails.
                IsExportSuccessful = true;
                // The path is taken from the stream, so the list holds whatever path the stream
                // reports. Only files that got this far are listed.
                mExportedFilePaths.Add(csvStream.Path);
            }
            catch (Exception ex)
            {
                // Errors are shown here on the worker thread and then swallowed. The worker
                // therefore completes without an error, and the loop over sockets goes on to the
                // next file.
                COMException comEx = ex as COMException;

                if (comEx != null && comEx.ErrorCode == -17206)
                {
                    //The file cannot be overwritten, since it is already open and it is in append mode.
                    MessageBox.Show(mTranslator.Translate("EXPORT_CANNOT_OVERWRITE_EXISTING_FILE").Replace("%1", filePath),
                        mTranslator.Translate("EXPORT_CANNOT_OVERWRITE_EXISTING_FILE_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    SweepLoopUtilities.ShowErrorDialog(ex.Message, mTranslator);
                }
            }
        }

        /// <summary>
        /// Handles the RunWorkerCompleted event of the background worker.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Instance containing the event data.</param>
        private void mWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Open the exported CSV files in their default application,
            // if a file was exported successfully, and dispose any COM objects
            // and forces garbage collection to ensure any COM objects have
            // been destroyed at exit.
            if (IsExportSuccessful && mOpenFileInDefaultApplication)
            {
                // The CSV streams are never closed explicitly. A synchronous collection releases
                // their COM objects before the files are handed to other applications.
                MiscUtil.DoSynchronousGCForCOMObjectDestruction();
                foreach (string temp in mExportedFilePaths)
                {
                    // Each file opens in the application that the shell associates with its
                    // extension.
                    System.Diagnostics.Process.Start(temp);
                }
            }

            // Errors are handled inside WriteToCSV, so only cancellation yields Cancel. A failed
            // export still returns OK.
            this.DialogResult = (e.Cancelled) ? DialogResult.Cancel : DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Handles the ProgressChanged event of the background worker.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Instance containing the event data.</param>
        private void mWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Values reported by the worker run from 0 to below 100, which stays inside the
            // progress bar's default range.
            mExportParameterValuesProgressBar.Value = e.ProgressPercentage;
        }

        #endregion Methods

        #region EventHandlers
        /// <summary>
        /// Event handler to start the background worker when the
        /// exportTestVectorsToCSVProgressDialog is shown.
        /// </summary>
        /// <remarks>
        /// Note: Starting the background worker here instead of
        /// starting it in the Constructor to ensure the
        /// exportTestVectorsToCSVProgressDialog is already visible.
        /// </remarks>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Events associated with the event.</param>
        private void ExportTestVectorsToCSVProgressDialog_Shown(object sender, System.EventArgs e)
        {
            // Running the background worker to export the values to CSV.
            mWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Event handler for the Cancel button click event.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Events associated with the event.</param>
        private void mCancelButton_Click(object sender, EventArgs e)
        {
            if (mWorker.WorkerSupportsCancellation)
            {
                // CancelAsync only sets CancellationPending. The export stops at the next row
                // check, and the dialog closes from RunWorkerCompleted.
                mWorker.CancelAsync();
            }
        }
        #endregion EventHandlers

        #region Helper Methods
        /// <summary>
        /// Adds the parameter information to the csv stream object.
        /// </summary>
        /// <param name="csvStream">Represents the CsvFileOutputRecordStream object.</param>
        /// <returns>Returns Count of parameters.</returns>
        private int AddParameterInformation(CsvFileOutputRecordStream csvStream)
        {
            //Retrieve the parameters from the sweep loop step.
            PropertyObject originalParameters = mSweepLoopStep.AsPropertyObject().GetPropertyObject("Parameters", 0);
            int count = 0;
            // The step's parameters are cloned, so deleting disabled entries does not change the
            // step itself.
            PropertyObject parameters = originalParameters.Clone(string.Empty, 0);
            int numParametersDeleted = 0;

            //Name, Data Type, Value and Numeric Format are the column names of Sweep parameters display grid.
            for (int i = 0; i < originalParameters.GetNumElements(); i++)
            {
                PropertyObject parameter = originalParameters.GetPropertyObjectByOffset(i, 0);
                SweepParameterInformation paramInformation = mParametersInformation[parameter.Name];

                bool isParameterDisabled = !(paramInformation.IsEnabled);

                // Enabled capture value parameters are dropped from the prototype when capture
                // values are ignored, and their position is remembered so their data columns are
                // skipped too.
                if (!isParameterDisabled && mIgnoreCaptureValues && paramInformation.IsGetValue)
                {
                    isParameterDisabled = true;
                    // The position is recorded before count is incremented, so it is the
                    // zero-based index among enabled parameters.
                    mCaptureValueParametersColumnNumber.Add(count);
                }

                // Consider test parameters only to write prototype, no need to consider the "null" 
                // parameters added for convenience.
                if (paramInformation.IsEnabled)
                {
                    count++;
                }

                if (isParameterDisabled)
                {
                    // Each deletion shifts later elements down by one. For example, after two
                    // deletions, original index 5 is at index 3 in the clone.
                    parameters.DeleteElements(i - numParametersDeleted, 1, 0);
                    numParametersDeleted++;
                }
            }

            object unusedOutput;
            // CreateRecordFromParameters needs a sequence context, so an edit context is built
            // from the sweep loop step. Its extra output is not used.
            SequenceContext parametersSequenceContext = mApplication.Engine.NewEditContext(mSweepLoopStep.AsPropertyObject(), null, out unusedOutput);
            PropertyObject record = Engine.Utility.CreateRecordFromParameters(parametersSequenceContext, parameters);
            csvStream.WriteRecordPrototype(record, string.Empty);

            // The count includes every enabled parameter, including ignored capture value
            // parameters. This matches the number of parameter columns in each row.
            return count;
        }

        #endregion Helper Methods
    }
}
