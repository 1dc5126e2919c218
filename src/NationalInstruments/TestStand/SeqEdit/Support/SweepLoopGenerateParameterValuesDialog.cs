/*
 * Exports a sweep loop step's parameter values to a CSV file, or imports a CSV file's columns back
 * into the step as stream parameters. The constructor restores the last-used path, data tag, row
 * limit and prototype choice from static fields, so every instance in the process shares them.
 * Export evaluates the data tag and max-rows expressions, rejects stream parameters, and builds a
 * record stream from the parameters. It writes the optional tag line and prototype, then hands the
 * source and sink to an export progress dialog. Import resolves the file, lets the user pick rows
 * in CsvRowSelector, and maps each column to a parameter by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    
    public class SweepLoopGenerateParameterValuesDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Source of the engine and selected steps; Engine, SequenceContext and UpdateEnabled all
        /// read it, so it must be set before any of them run.
        /// </summary>
        private readonly SweepLoopParametersUserControl mControl;
        private const string ResourceStringCategory = "SWEEP_LOOP_STEP_TYPE_EXPORT_PARAMETER_VALUES_DIALOG";
        private readonly Translator mTranslator;
        /// <summary>
        /// Cap on remembered export paths; UpdatePathMruList drops the oldest entries beyond this
        /// count.
        /// </summary>
        private const int sExportQueueSize = 10;
        /// <summary>
        /// Records whether the disabled-button tooltip is up, so MouseMove shows or hides it once
        /// per enter or leave instead of on every pointer move.
        /// </summary>
        private bool mShowingExportButtonDisabledToolTip = false;

        /// <summary>
        /// Static, so the list outlives each dialog instance; the oldest path is at First and the
        /// newest at Last.
        /// </summary>
        private static LinkedList<string> sExportPathMruList = new LinkedList<string>();
        private static string sExportDataTagExprMruValue = "";
        /// <summary>
        /// Default row-limit expression text, replaced by whatever the user last entered once
        /// UpdateMruData has run.
        /// </summary>
        private static string sMaxRowsExprMruValue = "100000";
        private static bool sExportPrototype = true;

        private Engine Engine => mControl.Engine;

        private ITranslator Translator => mTranslator;

        /// <summary>
        /// Edit context of the selected steps, used both as the expression evaluation context and
        /// as the context for building record streams.
        /// </summary>
        private SequenceContext SequenceContext => mControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext;

        /// <summary>
        /// Only builds the controls; mControl stays null here, so Engine-dependent members cannot
        /// be used on an instance made this way.
        /// </summary>
        public SweepLoopGenerateParameterValuesDialog()
        {
            InitializeComponent();
        }

        public SweepLoopGenerateParameterValuesDialog(SweepLoopParametersUserControl control, PropertyObject stepObject)
        {
            // Assigned first because the Engine property used by the Translator constructor reads
            // mControl.
            mControl = control;
            mTranslator = new Translator(Engine, ResourceStringCategory);
            InitializeComponent();
            // Designer texts are resource keys such as "EXPORT_BUTTON"; these two passes replace
            // them with translated strings.
            mTranslator.Translate((Control)this);
            MiscUtil.Translate(Engine, "COMMON_DLG", (Control)this);

            PopulateMruList();

            // Both expressions are evaluated against the sequence context, so they may refer to
            // its variables.
            mDataTagExprTextBox.Context = SequenceContext.AsPropertyObject();
            mMaxRowsExprTextBox.Context = SequenceContext.AsPropertyObject();
            mDataTagExprTextBox.Text = sExportDataTagExprMruValue;
            mMaxRowsExprTextBox.Text = sMaxRowsExprMruValue;
            mExportPrototypeCheckBox.Checked = sExportPrototype;

            mPathLabelToolTip.SetToolTip(this.mPathLabel, Translator.Translate("CSV_FILE_PATH_TOOP_TIP"));
            mCsvPathBrowseButtonToolTip.SetToolTip(this.mCsvPathBrowseButton, Translator.Translate("BROWSE_BUTTON_TOOL_TIP"));
            mExportButtonToolTip.SetToolTip(this.mExportButton, Translator.Translate("EXPORT_BUTTON_TOOL_TIP"));
            mDataTagLabelToolTip.SetToolTip(this.mDataTagLabel, Translator.Translate("DATA_TAG_TOOL_TIP"));
            mExportPrototypeCheckBoxToolTip.SetToolTip(this.mExportPrototypeCheckBox, Translator.Translate("EXPORT_PROTOTYPE_TOOL_TIP"));
            mMaxRowsLabelToolTip.SetToolTip(this.mMaxRowsLabel, Translator.Translate("MAX_ROWS_TOOL_TIP"));
            mImportButtonToolTip.SetToolTip(this.mImportButton, Translator.Translate("IMPORT_BUTTON_TOOL_TIP"));


           
            // Export is possible only when the step has at least one parameter; import stays
            // available either way.
            UpdateEnabled();
        }

        private void UpdateEnabled()
        {
            // Only the first selected step is consulted.
            PropertyObject params_ = mControl.StepSettingsPanel.SelectedSteps[0].AsPropertyObject().GetPropertyObject("Parameters", 0);

            mExportButton.Enabled = params_.GetNumElements() > 0;
        }

        private void PopulateMruList()
        {
            mPathComboBox.Items.Clear();
            // Walks oldest to newest, inserting each path at index 0, so the combo lists newest
            // first. For example, a list of [a, b, c] gives items [c, b, a] with text c.
            foreach (string path in sExportPathMruList)
            {
                mPathComboBox.Items.Insert(0, path);
            }
            if (mPathComboBox.Items.Count > 0) mPathComboBox.Text = (string) mPathComboBox.Items[0];
        }

        private void UpdatePathMruList(string path)
        {
            // Removing before appending moves a repeated path to the newest position rather than
            // storing it twice. With 10 entries, adding an eleventh new path removes the oldest.
            sExportPathMruList.Remove(path);
            sExportPathMruList.AddLast(path);
            while (sExportPathMruList.Count > sExportQueueSize)
            {
                sExportPathMruList.RemoveFirst();
            }

            // Rebuilding the combo also resets its text to the newest entry, which is the path
            // just added.
            PopulateMruList();
        }

        /// <summary>
        /// Copies the current field values into the statics so the next dialog opens with them.
        /// </summary>
        private void UpdateMruData()
        {
            UpdatePathMruList(mPathComboBox.Text);
            sExportDataTagExprMruValue = mDataTagExprTextBox.Text;
            sMaxRowsExprMruValue = mMaxRowsExprTextBox.Text;
            sExportPrototype = mExportPrototypeCheckBox.Checked;
        }


        private string EvaluateDataTagExpr()
        {
            // Stays null when evaluation yields no result; export then writes no tag line.
            string dataTag = null;
            try
            {
                PropertyObject result = mDataTagExprTextBox.Evaluate(2);
                if (result != null)
                {
                    dataTag = result.GetValString("", 0);
                }
            }
            catch (System.Exception ex)
            {
                string errorMessage = Translator.Translate("ERR_DATA_TAG_EXPR");
                // The error is reported here and then rethrown, so callers only need to stop
                // without showing anything further.
                MessageBox.Show(errorMessage + ":\n\n" + ex.Message, errorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                mDataTagExprTextBox.Focus();
                throw ex;
            }

            return dataTag;
        }

        private long EvaluateMaxRowsExpr()
        {
            // A value of -1 means no row limit.
            long maxRows = -1;
            try
            {
                PropertyObject result = mMaxRowsExprTextBox.Evaluate(2);
                if (result != null)
                {
                    double maxRowsD = result.GetValNumber("", 0);
                    // NaN and negative values are errors. Positive infinity leaves -1, meaning
                    // unlimited. Finite values are truncated toward zero, so 12.7 gives 12.
                    if (Double.IsNaN(maxRowsD))
                    {
                        throw new System.Exception(Translator.Translate("ERR_NAN"));
                    }
                    else if (maxRowsD < 0)
                    {
                        throw new System.Exception(Translator.Translate("ERR_NEGATIVE_VALUE_NOT_ALLOWED").Replace("%1", maxRowsD.ToString()));
                    }
                    else if (!double.IsPositiveInfinity(maxRowsD))
                    {
                        maxRows = (long)maxRowsD;
                    }
                }
            }
            catch (System.Exception ex)
            {
                string errorMessage = Translator.Translate("ERR_MAX_ROWS_EXPR");
                MessageBox.Show(errorMessage + ":\n\n" + ex.Message, errorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                mMaxRowsExprTextBox.Focus();
                // Rethrown so mExportButton_Click stops after the message and focus change.
                throw ex;
            }

            return maxRows;
        }

        private void ShowErrorDialog(string msg)
        {
            MessageBox.Show(msg, Translator.Translate("ERR_GENERIC_ERROR_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void mCsvPathBrowseButton_Click(object sender, EventArgs e)
        {
            // A null result means the user cancelled, and the combo text is kept.
            string path = DisplayOpenEngineEnvironmentFileDialog(mPathComboBox.Text);
            if (path != null)
            {
                mPathComboBox.Text = path;
            }
        }

        public string DisplayOpenEngineEnvironmentFileDialog(string initialPath)
        {
            // With a blank path, browsing starts in the sequence file's directory. If
            // GetDirectoryName throws, the full sequence file path is used as the starting path.
            if (initialPath.Trim() == "")
            {
                initialPath = mControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext.SequenceFile.Path;
                try
                {
                    initialPath = System.IO.Path.GetDirectoryName(initialPath);
                }
                catch (Exception)
                {
                    //do nothing
                }
            }
            int flags = 66691;

            // Filter order is CSV files, then all files, closed by a trailing "|".
            string filters = MiscUtil.GetCommonDialogFilterString(Engine, MiscUtil.CommonFileDialogFilters.CsvFiles);
            filters += MiscUtil.GetCommonDialogFilterString(Engine, MiscUtil.CommonFileDialogFilters.AllFiles);
            filters += "|";
            string extension = "csv";
            object directory = System.Type.Missing;
            object index = System.Type.Missing;

            if (!(Engine.DisplayFileDialog(Translator.Translate("BROWSE_DIALOG_TITLE"), Translator.Translate("BROWSE_DIALOG_OK_BUTTON"), initialPath, out string[] fileNames, out string[] fileTypes, flags, extension, 4, filters, null, ref directory, ref index)))
            {
                return null;
            }

            // Only the first selected file name is returned.
            return fileNames[0];
        }

        /// <summary>
        /// Steps run in order: evaluate expressions, reject stream parameters, build the record
        /// source, check the limit, confirm overwrite, write the tag and prototype, run the
        /// progress dialog, close the sink. Any failing step returns early.
        /// </summary>
        private void mExportButton_Click(object sender, EventArgs e)
        {
            PropertyObject stepObject = mControl.StepSettingsPanel.SelectedSteps[0].AsPropertyObject();
            PropertyObject params_ = stepObject.GetPropertyObject("Parameters", 0);
            bool permute = stepObject.GetValBoolean("Permute", 0);
            string dataTag = null;
            long maxRows = -1;
            try
            {
                dataTag = EvaluateDataTagExpr();
                maxRows = EvaluateMaxRowsExpr();
            }
            catch (System.Exception)
            {
                return;
            }

            int n = params_.GetNumElements();
            for (int i = 0; i < n; i++)
            {
                PropertyObject param = params_.GetPropertyObjectByOffset(i, 0);
                // Export stops at the first parameter whose strategy is Stream and names that
                // parameter in the error.
                if (param.GetValString("ParameterStrategy", 0) == "Stream")
                {
                    string errorMessage = Translator.Translate("ERR_CANNOT_EXPORT_STREAM_PARAM_1");
                    errorMessage = errorMessage.Replace("%1", param.Name);
                    ShowErrorDialog(errorMessage);
                    return;
                }
            }

            ParameterizedInputRecordStream recordSource;

            try
            {
                recordSource = Engine.Utility.CreateParameterizedInputRecordStreamFromParameters(this.SequenceContext, params_);
            }
            catch (System.Exception ex)
            {
                string errorMessage = Translator.Translate("ERR_PARAMETER_DEFINITION");
                MessageBox.Show(errorMessage + ":\n\n" + ex.Message, errorMessage, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }


            // The step's Permute setting is copied onto the source before Count is read below.
            recordSource.Permute = permute;

            // An infinite source can only be exported with an explicit non-negative row limit.
            if (recordSource.IsInfinite && maxRows < 0)
            {
                MessageBox.Show(Translator.Translate("ERR_INFINITE_RECORDS"), Translator.Translate("ERR_INFINITE_RECORDS_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                mMaxRowsExprTextBox.Focus();
                return;
            }

            // The row count is the smaller of the source count and the limit. For example, with a
            // count of 500, a limit of 100 gives 100, a limit of 1000 gives 500, and -1 gives 500.
            ulong numLimit = recordSource.Count;

            if (maxRows >= 0)
            {
                numLimit = Math.Min((ulong) maxRows, recordSource.Count);
            }

            string fileName = mPathComboBox.Text;

            // Passed to NewCsvFileOutputRecordStream; it becomes 1 only after the user agrees to
            // overwrite an existing file.
            int flags = 0;
            if (System.IO.File.Exists(fileName))
            {
                // Values are saved before the question, so they are remembered even if the user
                // declines.
                UpdateMruData();
                string msg = Translator.Translate("OVERWRITE_EXISTING_FILE");
                if (MessageBox.Show(msg, msg, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                {
                    return;
                }

                flags = 1;
            }

            OutputRecordStream recordSink = null;
            try
            {
                CsvFileOutputRecordStream stream = Engine.NewCsvFileOutputRecordStream(fileName, flags);
                recordSink = stream;
                // With AutoFlush off, written data is buffered until the stream is flushed or
                // closed.
                stream.AutoFlush = false;
                UpdateMruData();
                this.UseWaitCursor = true;
                // Lets the wait cursor appear before the export work starts.
                Application.DoEvents();

                if (dataTag != null)
                {
                    // The tag line comes first, ahead of the prototype and any records.
                    stream.WriteLine(dataTag);
                }

                // Built whether or not the checkbox is set, because the progress dialog also
                // receives it.
                PropertyObject prototype = Engine.Utility.CreateRecordFromParameters(this.SequenceContext, params_);
                if (mExportPrototypeCheckBox.Checked)
                {
                    stream.WriteRecordPrototype(prototype, ""); 
                }

                DialogResult result;
                // The progress dialog gets the limits, source, sink and prototype. Its result
                // decides whether the completion prompt appears.
                using (SweepLoopExportParameterValuesDialog dialog = new SweepLoopExportParameterValuesDialog(maxRows, numLimit, recordSource, recordSink, prototype, mTranslator))
                {
                    result = dialog.ShowDialog(this.mControl);
                }

                // The sink is closed before the user is offered to open the file.
                recordSink.Close();

                if (result == DialogResult.OK)
                {
                    if (MessageBox.Show(Translator.Translate("EXPORT_COMPLETE"), Translator.Translate("EXPORT_COMPLETE_TITLE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Opens the exported file through the shell's association for its type.
                        System.Diagnostics.Process.Start(fileName);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure from stream creation through the progress dialog is shown here, and
                // focus returns to the path field.
                ShowErrorDialog(ex.Message);
                mPathComboBox.Focus();
                return;
            }
            finally
            {
                this.UseWaitCursor = false;
                // Closes the sink on the error path as well.
                if (recordSink != null)
                    recordSink.Close();
                Application.DoEvents();
            }
        }

        private void mImportButton_Click(object sender, EventArgs e)
        {
            PropertyObject stepObject = mControl.StepSettingsPanel.SelectedSteps[0].AsPropertyObject();
            PropertyObject params_ = stepObject.GetPropertyObject("Parameters", 0);
            string dataTag = null;
            try
            {
                // The data tag is passed to CsvRowSelector; an evaluation error has already been
                // reported by EvaluateDataTagExpr.
                dataTag = EvaluateDataTagExpr();
            }
            catch (System.Exception)
            {
                return;
            }

            try
            {
                string filepath;
                bool userCancelled;
                SequenceFile context = mControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext.SequenceFile;

                // Resolves the typed path relative to the sequence file, possibly prompting the
                // user; nothing is imported if the user cancels.
                Engine.FindFile(mPathComboBox.Text, out filepath, out userCancelled, FindFilePromptOptions.FindFile_PromptHonorUserPreference, FindFileSearchListOptions.FindFile_AddDirToSrchList_Ask, false, context);
                if (!userCancelled)
                {
                    this.UseWaitCursor = true;
                    Application.DoEvents();

                    using (CsvRowSelector frm = new CsvRowSelector(Engine, filepath, dataTag, false, 0))
                    {
                        UpdateMruData();

                        if (frm.ShowDialog() == DialogResult.OK)
                        {
                            // Imported rows are used as given: permutation is turned off and
                            // record input is turned on for the step.
                            stepObject.SetValBoolean("Permute", 0, false);
                            stepObject.SetValBoolean("Input.Enabled", 0, true);

                            PropertyObject prototypeElement = frm.NewPrototype;
                            // A container prototype supplies one subproperty per CSV column; any
                            // other prototype is treated as an array of elements.
                            bool isCluster = (prototypeElement.Type.ValueType == PropertyValueTypes.PropValType_Container);
                            PropertyObject[] subProperties = (isCluster) ? prototypeElement.GetSubProperties("", 0) : prototypeElement.GetPropertyObjectElements("", 0);

                            foreach (PropertyObject subPropertyForCsvColumn in subProperties)
                            {
                                PropertyObject parameter = null;

                                // Columns match existing parameters by exact name, and the first
                                // match wins.
                                foreach (PropertyObject existingParameter in params_.GetPropertyObjectElements("", 0))
                                {
                                    if (subPropertyForCsvColumn.Name == existingParameter.Name)
                                    {
                                        parameter = existingParameter;
                                        break;
                                    }
                                }

                                // A column with no matching parameter gets a new one, appended at
                                // the current element count so existing parameters keep their
                                // order.
                                if (parameter == null)
                                {
                                    parameter = mControl.CreateNewParameter(params_);
                                    parameter.Name = subPropertyForCsvColumn.Name;
                                    params_.SetPropertyObjectByOffset(params_.GetNumElements(), 1, parameter);
                                }
                                // Every matched or created parameter reads its value from its CSV
                                // column, named by a string expression built from the column name.
                                parameter.SetValString("ParameterStrategy", 0, "Stream");
                                parameter.SetValString("InputFieldExpr", 0, MiscUtil.ConvertStringToExpression(subPropertyForCsvColumn.Name));
                            }

                            // A successful import closes this dialog with OK.
                            this.DialogResult = DialogResult.OK;
                            this.Close();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from file lookup, the row selector or parameter updates are shown, and
                // focus returns to the path field.
                ShowErrorDialog(ex.Message);
                mPathComboBox.Focus();
            }
            finally
            {
                this.UseWaitCursor = false;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// F1 and the Help button both go through DoHelp, so they show the same topic.
        /// </summary>
        private void SweepLoopGenerateParameterValuesDialog_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            DoHelp();
        }

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            DoHelp();
        }

        private void DoHelp()
        {
            TSHelpManager.DisplayHelpTopic(Engine, 9822);
        }

        /// <summary>
        /// Uses the form's MouseMove and GetChildAtPoint to notice the pointer over the export
        /// button while that button is disabled.
        /// </summary>
        private void SweepLoopGenerateParameterValuesDialog_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!mExportButton.Enabled)
            {
                Control childAtPoint = GetChildAtPoint(e.Location);
                if (!mShowingExportButtonDisabledToolTip && childAtPoint == mExportButton)
                {
                    mShowingExportButtonDisabledToolTip = true;
                    // Explains that there are no parameters to export and stays visible for up to
                    // 10000 ms.
                    mExportButtonToolTip.Show(Translator.Translate("ERR_NO_PARAMETERS_TO_EXPORT"), this, e.Location, 10000);
                }
                else if (mShowingExportButtonDisabledToolTip && childAtPoint != mExportButton)
                {
                    mShowingExportButtonDisabledToolTip = false;
                    mExportButtonToolTip.Hide(this);
                }
            }
        }

        #region Dispose (Generated)
        /// <summary>
        /// Disposing the designer container also disposes the tooltips created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        
        #region InitializeComponent (Generated)
        private System.ComponentModel.IContainer components; // Required by Windows Form Designer.

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SweepLoopGenerateParameterValuesDialog));
            this.mHelpButton = new TSButton();
            this.mCloseButton = new TSButton();
            this.mExportButton = new TSButton();
            this.mCsvPathBrowseButton = new TSButton();
            this.mPathComboBox = new System.Windows.Forms.ComboBox();
            this.mCsvPathBrowseButtonToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mPathLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mDataTagLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mMaxRowsLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mExportButtonToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mExportPrototypeCheckBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mImportButtonToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mImportButton = new TSButton();
            this.mExportPrototypeCheckBox = new TSCheckBox();
            this.mMaxRowsExprTextBox = new TSExprTextBox();
            this.mMaxRowsLabel = new TSLabel();
            this.mDataTagExprTextBox = new TSExprTextBox();
            this.mDataTagLabel = new TSLabel();
            this.mPathLabel = new TSLabel();
            ((System.ComponentModel.ISupportInitialize)(this.mMaxRowsExprTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDataTagExprTextBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.FlatAppearance.BorderSize = 1;
            this.mHelpButton.Location = new System.Drawing.Point(12, 99);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 9;
            this.mHelpButton.Text = "HELP_BTN_LABEL";
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            //
            // mCloseButton
            // 
            this.mCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCloseButton.FlatAppearance.BorderSize = 1;
            this.mCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCloseButton.Location = new System.Drawing.Point(550, 99);
            this.mCloseButton.Name = "mCloseButton";
            this.mCloseButton.Size = new System.Drawing.Size(75, 23);
            this.mCloseButton.TabIndex = 11;
            this.mCloseButton.Text = "CLOSE_BTN_LABEL";
            // 
            // mExportButton
            // 
            this.mExportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mExportButton.FlatAppearance.BorderSize = 1;
            this.mExportButton.Location = new System.Drawing.Point(550, 11);
            this.mExportButton.Name = "mExportButton";
            this.mExportButton.Size = new System.Drawing.Size(75, 23);
            this.mExportButton.TabIndex = 3;
            this.mExportButton.Text = "EXPORT_BUTTON";
            this.mExportButton.UseVisualStyleBackColor = true;
            this.mExportButton.Click += new System.EventHandler(this.mExportButton_Click);
            // 
            // mCsvPathBrowseButton
            // 
            this.mCsvPathBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mCsvPathBrowseButton.FlatAppearance.BorderSize = 1;
            this.mCsvPathBrowseButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Browse.ico"];
            this.mCsvPathBrowseButton.Location = new System.Drawing.Point(517, 11);
            this.mCsvPathBrowseButton.Name = "mCsvPathBrowseButton";
            this.mCsvPathBrowseButton.Size = new System.Drawing.Size(27, 23);
            this.mCsvPathBrowseButton.TabIndex = 2;
            this.mCsvPathBrowseButton.UseVisualStyleBackColor = true;
            this.mCsvPathBrowseButton.Click += new System.EventHandler(this.mCsvPathBrowseButton_Click);
            // 
            // mPathComboBox
            // 
            this.mPathComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                                                              | System.Windows.Forms.AnchorStyles.Right)));
            this.mPathComboBox.FormattingEnabled = true;
            this.mPathComboBox.Location = new System.Drawing.Point(156, 12);
            this.mPathComboBox.Name = "mPathComboBox";
            this.mPathComboBox.Size = new System.Drawing.Size(355, 21);
            this.mPathComboBox.TabIndex = 1;
            // 
            // mCsvPathBrowseButtonToolTip
            // 
            this.mCsvPathBrowseButtonToolTip.AutoPopDelay = 10000;
            this.mCsvPathBrowseButtonToolTip.InitialDelay = 500;
            this.mCsvPathBrowseButtonToolTip.ReshowDelay = 100;
            // 
            // mPathLabelToolTip
            // 
            this.mPathLabelToolTip.AutoPopDelay = 10000;
            this.mPathLabelToolTip.InitialDelay = 500;
            this.mPathLabelToolTip.ReshowDelay = 100;
            // 
            // mDataTagLabelToolTip
            // 
            this.mDataTagLabelToolTip.AutoPopDelay = 10000;
            this.mDataTagLabelToolTip.InitialDelay = 500;
            this.mDataTagLabelToolTip.ReshowDelay = 100;
            // 
            // mMaxRowsLabelToolTip
            // 
            this.mMaxRowsLabelToolTip.AutoPopDelay = 10000;
            this.mMaxRowsLabelToolTip.InitialDelay = 500;
            this.mMaxRowsLabelToolTip.ReshowDelay = 100;
            // 
            // mExportButtonToolTip
            // 
            this.mExportButtonToolTip.AutoPopDelay = 10000;
            this.mExportButtonToolTip.InitialDelay = 500;
            this.mExportButtonToolTip.ReshowDelay = 100;
            // 
            // mExportPrototypeCheckBoxToolTip
            // 
            this.mExportPrototypeCheckBoxToolTip.AutoPopDelay = 10000;
            this.mExportPrototypeCheckBoxToolTip.InitialDelay = 500;
            this.mExportPrototypeCheckBoxToolTip.ReshowDelay = 100;
            //
            // mImportButtonToolTip
            // 
            this.mImportButtonToolTip.AutoPopDelay = 10000;
            this.mImportButtonToolTip.InitialDelay = 500;
            this.mImportButtonToolTip.ReshowDelay = 100;
            // 
            // mImportButton
            // 
            this.mImportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mImportButton.FlatAppearance.BorderSize = 1;
            this.mImportButton.Location = new System.Drawing.Point(469, 99);
            this.mImportButton.Name = "mImportButton";
            this.mImportButton.Size = new System.Drawing.Size(75, 23);
            this.mImportButton.TabIndex = 10;
            this.mImportButton.Text = "IMPORT_BUTTON";
            this.mImportButton.UseVisualStyleBackColor = true;
            this.mImportButton.Click += new System.EventHandler(this.mImportButton_Click);
            // 
            // mExportPrototypeCheckBox
            // 
            this.mExportPrototypeCheckBox.Checked = true;
            this.mExportPrototypeCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.mExportPrototypeCheckBox.Location = new System.Drawing.Point(394, 41);
            this.mExportPrototypeCheckBox.Name = "mExportPrototypeCheckBox";
            this.mExportPrototypeCheckBox.Size = new System.Drawing.Size(142, 17);
            this.mExportPrototypeCheckBox.TabIndex = 6;
            this.mExportPrototypeCheckBox.Text = "EXPORT_PROTOTYPE";
            this.mExportPrototypeCheckBox.UseVisualStyleBackColor = true;
            // 
            // mMaxRowsExprTextBox
            // 
            this.mMaxRowsExprTextBox.DisplayString = "";
            this.mMaxRowsExprTextBox.Location = new System.Drawing.Point(156, 64);
            this.mMaxRowsExprTextBox.Name = "mMaxRowsExprTextBox";
            this.mMaxRowsExprTextBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mMaxRowsExprTextBox.OcxState")));
            this.mMaxRowsExprTextBox.Size = new System.Drawing.Size(232, 19);
            this.mMaxRowsExprTextBox.TabIndex = 8;
            // 
            // mMaxRowsLabel
            // 
            this.mMaxRowsLabel.Location = new System.Drawing.Point(9, 67);
            this.mMaxRowsLabel.Name = "mMaxRowsLabel";
            this.mMaxRowsLabel.Size = new System.Drawing.Size(70, 13);
            this.mMaxRowsLabel.TabIndex = 7;
            this.mMaxRowsLabel.Text = "MAX_ROWS";
            // 
            // mDataTagExprTextBox
            // 
            this.mDataTagExprTextBox.DisplayString = "";
            this.mDataTagExprTextBox.Location = new System.Drawing.Point(156, 39);
            this.mDataTagExprTextBox.Name = "mDataTagExprTextBox";
            this.mDataTagExprTextBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mDataTagExprTextBox.OcxState")));
            this.mDataTagExprTextBox.Size = new System.Drawing.Size(232, 19);
            this.mDataTagExprTextBox.TabIndex = 5;
            // 
            // mDataTagLabel
            // 
            this.mDataTagLabel.Location = new System.Drawing.Point(9, 42);
            this.mDataTagLabel.Name = "mDataTagLabel";
            this.mDataTagLabel.Size = new System.Drawing.Size(64, 13);
            this.mDataTagLabel.TabIndex = 4;
            this.mDataTagLabel.Text = "DATA_TAG";
            // 
            // mPathLabel
            // 
            this.mPathLabel.Location = new System.Drawing.Point(9, 15);
            this.mPathLabel.Name = "mPathLabel";
            this.mPathLabel.Size = new System.Drawing.Size(91, 13);
            this.mPathLabel.TabIndex = 0;
            this.mPathLabel.Text = "CSV_FILE_PATH";
            // 
            // SweepLoopGenerateParameterValuesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCloseButton;
            this.ClientSize = new System.Drawing.Size(637, 134);
            this.Controls.Add(this.mImportButton);
            this.Controls.Add(this.mExportPrototypeCheckBox);
            this.Controls.Add(this.mMaxRowsExprTextBox);
            this.Controls.Add(this.mMaxRowsLabel);
            this.Controls.Add(this.mDataTagExprTextBox);
            this.Controls.Add(this.mDataTagLabel);
            this.Controls.Add(this.mPathComboBox);
            this.Controls.Add(this.mCsvPathBrowseButton);
            this.Controls.Add(this.mExportButton);
            this.Controls.Add(this.mPathLabel);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mCloseButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SweepLoopGenerateParameterValuesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EXPORT_SWEEP_PARAMETER_VALUES_TITLE";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SweepLoopGenerateParameterValuesDialog_HelpRequested);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.SweepLoopGenerateParameterValuesDialog_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.mMaxRowsExprTextBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mDataTagExprTextBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Designer-created controls; their initial texts are resource keys that the constructor
        /// replaces with translations.
        /// </summary>
        private TSButton mHelpButton;
        private TSButton mCloseButton;
        private TSLabel mPathLabel;
        private TSButton mExportButton;
        private TSCheckBox mExportPrototypeCheckBox;
        private TSButton mImportButton;
        private TSButton mCsvPathBrowseButton;
        private ComboBox mPathComboBox;
        private TSLabel mDataTagLabel;
        private TSExprTextBox mDataTagExprTextBox;
        private TSExprTextBox mMaxRowsExprTextBox;
        private TSLabel mMaxRowsLabel;
        private ToolTip mCsvPathBrowseButtonToolTip;
        private ToolTip mPathLabelToolTip;
        private ToolTip mDataTagLabelToolTip;
        private ToolTip mMaxRowsLabelToolTip;
        private ToolTip mExportButtonToolTip;
        private ToolTip mExportPrototypeCheckBoxToolTip;
        private ToolTip mImportButtonToolTip;
    }
}
