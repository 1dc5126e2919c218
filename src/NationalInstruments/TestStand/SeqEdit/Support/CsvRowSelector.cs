/*
 * Shows a CSV file's raw lines in a one-column grid so the user can pick the row that holds field
 * names, then builds a record prototype from that row and the row after it. The constructor opens
 * the record stream, loads an initial batch of lines, looks for a line starting with the tag and
 * preselects the row that lies skip rows after the line following it. Scrolling near the bottom
 * loads ten more lines at a time from the same stream. OK parses the chosen pair of rows, merges
 * the fields into a clone of the existing prototype, optionally trims old extra fields, and
 * exposes the result through NewPrototype.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class CsvRowSelector : Form
    {
        // For Translate().
        private readonly Engine mEngine;

        private Engine Engine => mEngine;

        /// <summary>
        /// Used both to translate the form's control texts in the constructor and to look up
        /// messages in Translate.
        /// </summary>
        private const string ResourceStringCategory = "IMPORT_PROTOTYPE_FROM_CSV_FILE_DIALOG";

        /// <summary>
        /// Topic number passed to TSHelpManager.DisplayHelpTopic from both the Help button and F1.
        /// </summary>
        private const int CsvRowSelectorDlgHelpId = 9821;

        private string Translate(string symbol) => MiscUtil.RString(Engine, ResourceStringCategory, symbol);

        private readonly string mPath;

        /// <summary>
        /// Prefix that marks the tag line; never null after construction.
        /// </summary>
        private readonly string mTag;
        private readonly bool mIgnoreCase;

        /// <summary>
        /// Number of rows between the line following the tag line and the row that gets
        /// preselected.
        /// </summary>
        private readonly int mSkip;

        /// <summary>
        /// When true, OK drops every field past the parsed field count; it is only true when a
        /// prototype was given and extra fields were not allowed.
        /// </summary>
        private readonly bool mPruneExtraFields;

        /// <summary>
        /// Each OK clones this again, so a failed OK leaves it as it was for the next try.
        /// </summary>
        private readonly PropertyObject mExistingPrototype;

        /// <summary>
        /// Set only when OK succeeds; null otherwise.
        /// </summary>
        private PropertyObject mNewPrototype;

        public PropertyObject NewPrototype => mNewPrototype;

        /// <summary>
        /// Shared by row loading and by ParseRecordPrototype in OK.
        /// </summary>
        private CsvFileInputRecordStream mCsvInStream;

        /// <summary>
        /// Becomes true once ReadLine returns nonzero; after that LoadMoreRows reads nothing.
        /// </summary>
        private bool mEof;

        /// <summary>
        /// Builds the controls only; no engine, stream or rows are set up.
        /// </summary>
        CsvRowSelector()
        {
            InitializeComponent();
        }
        public CsvRowSelector(Engine engine, string path,
            string tag, bool ignoreCase, int skip,
            PropertyObject prototype, bool allowExtraFields)
        {
            mEngine = engine;
            InitializeComponent();
            // Must follow InitializeComponent, because the control texts set there are resource
            // keys such as OK_BTN_LABEL that this call replaces.
            MiscUtil.Translate(Engine, ResourceStringCategory, this);
            // Common Dialog Text
            MiscUtil.Translate(Engine, "COMMON_DLG", this);

            mPath = path;

            mTag = tag ?? ""; // Convert null to empty to simplify comparisons below.
            mIgnoreCase = ignoreCase;
            mSkip = skip;

            if (prototype != null)
            {
                // Extra fields can only be pruned against a prototype the caller supplied.
                mPruneExtraFields = !allowExtraFields;
                mExistingPrototype = prototype.Clone("", 0);
            }
            else
            {
                mPruneExtraFields = false;
                // With no prototype, the result starts as an empty array of containers, so each
                // column becomes a named element whatever its name, and nothing is pruned.
                mExistingPrototype = Engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, true, null, 0);
            }

            mCsvInStream = Engine.NewCsvFileInputRecordStream(mPath);

            // Add a column for the raw lines
            mDataGridView.Columns.Add(new DataGridViewTextBoxColumn());

            // Scans at least 4096 lines, and more when skip is larger, so that a tag near the
            // start and the rows skipped after it are already in the grid.
            int maxScanLines = Math.Max(mSkip, 4096);
            int tagRow = LoadMoreRows(maxScanLines, mTag, mIgnoreCase, mSkip);

            // If no tag was specified, just start at the first row.
            if (mTag == "")
            {
                // LoadMoreRows returns -1 for an empty tag; setting 0 here makes the selected row
                // equal to skip, for example row 2 when skip is 2.
                tagRow = 0;
            }
            // If the tag was found, start skip rows after the row following it.
            // If the tag was not found, start at row 0.
            if (tagRow >= 0)
            {
                // tagRow already points at the line after the tag; with the tag on row 3 and skip
                // 2, row 6 is selected.
                tagRow += mSkip;
            }
            else
            {
                tagRow = 0;
            }

            // SelectRow clamps the row to the last loaded row.
            SelectRow(tagRow);
        }

        public CsvRowSelector(Engine engine, string path,
            string tag, bool ignoreCase, int skip)
            : this(engine, path, tag, ignoreCase, skip, null, false)
        {
        }

        // Load more rows for display.
        // A result > 0 is the index of the row following the last loaded row that starts with the tag.
        int LoadMoreRows(int maxAdditionalRows, string tag = "", bool ignoreCase = false, int skip = 0)
        {
            // -1 means no line in this batch started with the tag.
            int tagRow = -1;

            if (!mEof)
            {
                // The cast gives access to Close, which is called once the end of the file is
                // reached.
                InputRecordStream locIn = (InputRecordStream)mCsvInStream;

                bool emptyTag = tag == "";
                StringComparison stringComparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

                string line;
                // Each line is read before the loop adds it, so mEof tells whether a line is in
                // hand before the loop adds it.
                mEof = (mCsvInStream.ReadLine(out line) != 0);

                // i counts lines added by this call; the limit can grow inside the loop when a tag
                // is found.
                for (int i = 1; !mEof && (i <= maxAdditionalRows); i++)
                {
                    // Incrementing RowCount appends an empty row and yields its index.
                    int rowIndex = mDataGridView.RowCount++;
                    mDataGridView[0, rowIndex].Value = line;
                    if (!emptyTag && line.StartsWith(mTag, stringComparison))
                    {
                        // A later match overwrites an earlier one, so the last tag line in the
                        // batch wins; the value is always at least 1.
                        tagRow = rowIndex + 1;
                        maxAdditionalRows = Math.Max(maxAdditionalRows, i + skip + 1);
                    }

                    if (i < maxAdditionalRows)
                    {
                        // Reads ahead only when another pass will add the line, so no line is read
                        // and then dropped at the limit.
                        mEof = (mCsvInStream.ReadLine(out line) != 0);
                    }
                }

                if (mEof)
                {
                    locIn.Close();
                }
            }
            return tagRow;
        }

        void SelectRow(int row)
        {
            if (mDataGridView.RowCount > 0)
            {
                // A row past the end picks the last row; for example row 10 with 6 rows selects
                // row 5. With an empty grid nothing is selected and OK stays disabled.
                row = Math.Min(row, mDataGridView.RowCount - 1);
                mDataGridView.CurrentCell = mDataGridView.Rows[row].Cells[0];
                mDataGridView.CurrentRow.Selected = true;
            }

            UpdateEnabled();
        }

        private void mDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            UpdateEnabled();
        }

        private void mDataGridView_Scroll(object sender, ScrollEventArgs e)
        {
            // Loads only on vertical scrolling and only while lines remain.
            if (!mEof && (e.ScrollOrientation == ScrollOrientation.VerticalScroll))
            {
                // Display all but the last row.
                int xDisplayedRowCount = mDataGridView.DisplayedRowCount(true);
                int xFirstDisplayedRow = mDataGridView.FirstDisplayedScrollingRowIndex;
                // The first-row index at which the bottom row comes into view; 100 rows with 20
                // displayed gives 80.
                int xLastDisplayedRow1Based = mDataGridView.RowCount - xDisplayedRowCount;

                if (xFirstDisplayedRow >= xLastDisplayedRow1Based)
                {
                    // Load more rows.
                    int tagRow = LoadMoreRows(10, mTag, mIgnoreCase, mSkip);
                    // A tag found in the new batch moves the selection the same way the
                    // constructor does.
                    if (tagRow > 0)
                    {
                        // Select the row following the tag.
                        SelectRow(tagRow + mSkip);
                    }
                }
            }
        }

        /// <summary>
        /// Element lookup form used when the prototype is not a container; for example, Name
        /// becomes [Name].
        /// </summary>
        static string Bracket(string value) => "[" + value + "]";

        private void mOKButton_Click(object sender, EventArgs e)
        {
            try
            {
                // MultiSelect is off, so there is at most one selected row; with none, the indexer
                // throws and the error is shown below.
                int xSelectedRow = mDataGridView.SelectedRows[0].Index;
                string xSelectedRawFieldNames = (string)mDataGridView[0, xSelectedRow].Value;
                // The data row is the one after the field-name row, so the last loaded row cannot
                // be chosen.
                xSelectedRow++;
                if (xSelectedRow > mDataGridView.RowCount - 1)
                {
                    throw new EndOfStreamException(Translate("ERR_END_OF_FILE"));
                }
                string xSelectedRawData = (string)mDataGridView[0, xSelectedRow].Value;

                PropertyObject xNewPrototype = mExistingPrototype.Clone("", 0);

                bool xUseContainerSyntax = (xNewPrototype.Type.ValueType == PropertyValueTypes.PropValType_Container);

                // Produces one element per field, named from the first line and typed from the
                // second.
                PropertyObject xPrototypeItem = mCsvInStream.ParseRecordPrototype(xSelectedRawFieldNames, xSelectedRawData);

                PropertyObject[] xSelectedRecordPrototypeContents = xPrototypeItem.GetPropertyObjectElements("", 0);
                // Iterate over properties in reverse order so that inserting each at the front keeps their order.
                for (int r = xSelectedRecordPrototypeContents.Length - 1; r >= 0; r--)
                {
                    PropertyObject xPO = xSelectedRecordPrototypeContents[r];

                    // Delete properties with the same name before inserting the new one.
                    PropertyObject xExistingPO = null;
                    // Container fields are found by name; other prototypes are searched by the
                    // bracketed element name.
                    string xName = xUseContainerSyntax ? xPO.Name : Bracket(xPO.Name);
                    if (xNewPrototype.Exists(xName, 0))
                    {
                        xExistingPO = xNewPrototype.GetPropertyObject(xName, 0);
                        // Removing the old field first keeps the later insert from producing a
                        // duplicate.
                        xNewPrototype.DeleteSubProperty(xName, 2);
                    }

                    // If there is an existing property object with the same name and type, preserve its attributes.
                    if ((xExistingPO == null) || (xExistingPO.Type.ValueType != xPO.Type.ValueType))
                    {
                        // When the types differ, the parsed field replaces the old one and its
                        // attributes are not kept.
                        xExistingPO = xPO.Clone("", 0);
                    }

                    if (xUseContainerSyntax)
                    {
                        bool xIsValidName = false;
                        // An invalid name throws; the catch shows the message and the dialog stays
                        // open.
                        string xMessage = xNewPrototype.ValidateNewSubPropertyName(xExistingPO.Name, false, out xIsValidName);
                        if (!xIsValidName)
                        {
                            throw new Exception(xMessage + Translate("ERR_INVALID_FIELD_NAME_FOR_CONTAINER"));
                        }

                        // Insert the property.
                        xNewPrototype.InsertSubProperty("", 0, 0, xExistingPO);
                    }
                    else
                    {
                        // Insert a space for the property value.
                        xNewPrototype.InsertElements(0, 1, 0);
                        // Fills the new first element with the field, putting parsed fields ahead
                        // of any older ones.
                        xNewPrototype.SetPropertyObjectByOffset(0, 0, xExistingPO);
                    }
                }

                if (mPruneExtraFields)
                {
                    // Parsed fields now occupy the first positions. With old fields A, B, C and
                    // parsed X, A, the result X, A, B, C is trimmed to X, A.
                    int xSelectedNumFields = xPrototypeItem.GetNumElements();
                    if (xUseContainerSyntax)
                    {
                        // Iterate over the prototype in reverse order.
                        for (int r = xNewPrototype.GetNumSubProperties(""); r > xSelectedNumFields; r--)
                        {
                            // Deletes from the end so lower indexes stay valid.
                            xNewPrototype.DeleteNthSubProperty("", r - 1, 0);
                        }
                    }
                    else
                    {
                        xNewPrototype.SetNumElements(xSelectedNumFields, 0);
                    }
                }

                mNewPrototype = xNewPrototype;
                // Setting DialogResult closes the modal dialog.
                this.DialogResult = DialogResult.OK;
            }
            catch (Exception exception)
            {
                // Any failure leaves NewPrototype and DialogResult unchanged.
                MessageBox.Show(exception.Message);
            }
        }

        void UpdateEnabled()
        {
            // OK stays disabled until a row is selected, which the tooltip below explains.
            mOKButton.Enabled = mDataGridView.SelectedCells.Count > 0;
        }

        /// <summary>
        /// Records whether the tooltip is shown, so Show and Hide run once per entry into and exit
        /// from the button's area.
        /// </summary>
        private bool mShowingOkButtonDisabledToolTip = false;

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            DoHelp();
        }

        private void CsvRowSelector_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            DoHelp();
        }

        private void CsvRowSelector_MouseMove(object sender, MouseEventArgs e)
        {
            // A disabled button does not get mouse events, so the form's MouseMove and
            // GetChildAtPoint are used to notice the pointer over it.
            if (!mOKButton.Enabled) // Only need tooltip when OK button is disabled.
            {
                Control xControlUnderMouse = GetChildAtPoint(e.Location);
                if (!mShowingOkButtonDisabledToolTip && xControlUnderMouse == mOKButton)
                {
                    mShowingOkButtonDisabledToolTip = true;
                    // Shows the tooltip for 10000 milliseconds, matching AutoPopDelay.
                    mOKButtonToolTip.Show(Translate("OK_BUTTON_DISABLED_TOOL_TIP"), this, e.Location, 10000);
                }
                else if (mShowingOkButtonDisabledToolTip && xControlUnderMouse != mOKButton)
                {
                    mShowingOkButtonDisabledToolTip = false;
                    mOKButtonToolTip.Hide(this);
                }
            }
        }

        private void DoHelp()
        {
            TSHelpManager.DisplayHelpTopic(Engine, CsvRowSelectorDlgHelpId);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Closes the stream if the dialog is disposed before the end of the file was
                // reached.
                if (mCsvInStream != null)
                {
                    ((InputRecordStream)mCsvInStream).Close();
                    mCsvInStream = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Texts set here are resource keys that the constructor's Translate calls replace.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mDataGridView = new System.Windows.Forms.DataGridView();
            this.mOKButton = new System.Windows.Forms.Button();
            this.mHelpButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mOKButtonToolTip = new System.Windows.Forms.ToolTip(components);
            this.mSelectStartOfDataTextBox = new TSTextBox();
            this.mSelectStartOfDataTextBoxContainer = new TSTextBoxContainer();
            ((System.ComponentModel.ISupportInitialize)(this.mDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // mDataGridView
            // 
            this.mDataGridView.AllowUserToAddRows = false;
            this.mDataGridView.AllowUserToDeleteRows = false;
            this.mDataGridView.AllowUserToResizeColumns = false;
            this.mDataGridView.AllowUserToResizeRows = false;
            this.mDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mDataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.mDataGridView.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.mDataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this.mDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.mDataGridView.ColumnHeadersVisible = false;
            this.mDataGridView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.mDataGridView.Location = new System.Drawing.Point(22, 37);
            this.mDataGridView.MultiSelect = false;
            this.mDataGridView.Name = "mDataGridView";
            this.mDataGridView.ReadOnly = true;
            this.mDataGridView.RowHeadersVisible = false;
            this.mDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this.mDataGridView.RowTemplate.ReadOnly = true;
            this.mDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.mDataGridView.Size = new System.Drawing.Size(570, 344);
            this.mDataGridView.TabIndex = 0;
            this.mDataGridView.Scroll += new System.Windows.Forms.ScrollEventHandler(this.mDataGridView_Scroll);
            this.mDataGridView.SelectionChanged += new System.EventHandler(this.mDataGridView_SelectionChanged);
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.Enabled = false;
            this.mOKButton.Location = new System.Drawing.Point(436, 403);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 14;
            this.mOKButton.Text = "OK_BTN_LABEL";
            this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.Location = new System.Drawing.Point(22, 403);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 16;
            this.mHelpButton.Text = "HELP_BTN_LABEL";
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(517, 403);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 15;
            this.mCancelButton.Text = "CANCEL_BTN_LABEL";
            // 
            // mOKButtonToolTip
            // 
            this.mOKButtonToolTip.AutoPopDelay = 10000;
            this.mOKButtonToolTip.InitialDelay = 500;
            this.mOKButtonToolTip.ReshowDelay = 100;
            // 
            // mSelectStartOfDataTextBox
            // 
            this.mSelectStartOfDataTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mSelectStartOfDataTextBox.AutoEnable = false;
            this.mSelectStartOfDataTextBox.BackColor = System.Drawing.SystemColors.Control;
            this.mSelectStartOfDataTextBox.DisplayString = "";
            this.mSelectStartOfDataTextBox.HighlightNonDefaultValues = false;
            this.mSelectStartOfDataTextBox.Location = new System.Drawing.Point(22, 12);
            this.mSelectStartOfDataTextBox.MaxLength = 0;
            this.mSelectStartOfDataTextBox.Multiline = true;
            this.mSelectStartOfDataTextBox.Name = "mSelectStartOfDataTextBox";
            this.mSelectStartOfDataTextBox.ReadOnly = true;
            this.mSelectStartOfDataTextBox.ShortcutsEnabled = false;
            this.mSelectStartOfDataTextBox.Size = new System.Drawing.Size(570, 19);
            this.mSelectStartOfDataTextBox.TabIndex = 2;
            this.mSelectStartOfDataTextBox.TabStop = false;
            this.mSelectStartOfDataTextBox.Text = "SELECT_THE_ROW_CONTAINING_THE_RECORD_PROTOTYPE";
            // 
            // mSelectStartOfDataTextBoxContainer
            // 
            this.mSelectStartOfDataTextBoxContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mSelectStartOfDataTextBoxContainer.Location = new System.Drawing.Point(22, 12);
            this.mSelectStartOfDataTextBoxContainer.Name = "mSelectStartOfDataTextBoxContainer";
            this.mSelectStartOfDataTextBoxContainer.Size = new System.Drawing.Size(570, 19);
            this.mSelectStartOfDataTextBoxContainer.TabIndex = 2;
            this.mSelectStartOfDataTextBoxContainer.TabStop = false;
            this.mSelectStartOfDataTextBoxContainer.ChildControl = this.mSelectStartOfDataTextBox;
            // 
            // CsvRowSelector
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(618, 438);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mSelectStartOfDataTextBoxContainer);
            this.Controls.Add(this.mDataGridView);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(634, 477);
            this.Name = "CsvRowSelector";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IMPORT_PROTOTYPE_FROM_CSV_FILE";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.CsvRowSelector_HelpRequested);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.CsvRowSelector_MouseMove);
            ((System.ComponentModel.ISupportInitialize)(this.mDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        System.ComponentModel.IContainer components;
        System.Windows.Forms.DataGridView mDataGridView;
        TSTextBox mSelectStartOfDataTextBox;
        TSTextBoxContainer mSelectStartOfDataTextBoxContainer;
        System.Windows.Forms.Button mOKButton;
        System.Windows.Forms.Button mHelpButton;
        System.Windows.Forms.Button mCancelButton;
        System.Windows.Forms.ToolTip mOKButtonToolTip;
    }
}
