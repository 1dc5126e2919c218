/*
 * Shows one differing item (a comment, a string value or a string array element) as it appears in
 * two compared files, or in the base, first, second and merge files, and lets the user edit one
 * file's copy. The constructor chooses the two-file or merge layout from the element difference.
 * It fills the text boxes through UpdateControlFromProperty and picks mProperty, which the OK
 * handler later writes to. The external tool button writes each box's text to a temp file and lets
 * the element difference launch a diff or merge tool. It then reloads the editable boxes or
 * reports changes made to read-only ones, and deletes the temp files. The dialog size for each
 * layout is read from, and saved back to, the settings file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using TSFileDiffer.Interop;

namespace FileDifferUI
{
    /// <summary>
    /// Form to make changes to an individual value difference. This allows changes to both comments and
    /// values.
    /// </summary>
    public class CustomValueChangeForm : Form
    {
        /// <summary>
        /// Engine used to create the temp files for the external tool and to show the help topic.
        /// </summary>
        private NationalInstruments.TestStand.Interop.API.Engine mEngine;
        private ITranslator mTranslator;                                                                            // translator used for GUI
        private PropertyObject mProperty;                                                                           // work property data is modified
        private DifferSourceFiles mSourceFile;                                                                      // source file which this diff UI is being opened for modification.
        private DifferDifferencesControl.ElementDifferenceData mElementDiff;                                        // element difference data for which this change is being performed.
        private FileDifferSettingsFile mDifferSettingsFile;                                                         // differ setting file information.
        private List<PropertyInfo> mPropertyInfoList;                                                               // list of propery info which is used to modify value on different source files.

        private IContainer components = null;
        private TableLayoutPanel mTableLayoutPanel;
        private Label mValueOnFile1Label;
        private Label mValueOnFile2Label;
        private Label mValueOnFile3Label;
        private Label mValueOnMergeFileLabel;
        private Panel mMergeValuePanel;
        /// <summary>
        /// Holds mFile3ValueRichTextBox and its label in the third table row; the constructor hides
        /// it in the two-file layout.
        /// </summary>
        private Panel mFile2ValuePanel;
        /// <summary>
        /// Holds mFile2ValueRichTextBox and its label in the second table row, which shows list
        /// entry 1.
        /// </summary>
        private Panel mFile1ValuePanel;
        /// <summary>
        /// Holds mFile1ValueRichTextBox and its label in the first table row, which shows list
        /// entry 0.
        /// </summary>
        private Panel mBaseFileValuePanel;
        private RichTextBox mFile3ValueRichTextBox;
        private RichTextBox mFile2ValueRichTextBox;
        private RichTextBox mFile1ValueRichTextBox;
        /// <summary>
        /// Holds the merge file's value. In the merge layout it is the only box whose ReadOnly flag
        /// the constructor changes, so it is the only box that can be edited there.
        /// </summary>
        private RichTextBox mMergeFileValueExprEdit;
        private Button mOKButton;
        private Button mCancelButton;
        /// <summary>
        /// Its caption is set at the end of the constructor to the merge or the diff text,
        /// depending on the layout.
        /// </summary>
        private Button mExternalToolLaunchButton;

        /// <summary>
        /// Describes one file shown in the dialog. The constructor reads the list by position:
        /// entries 0 and 1 are the first and second file in the two-file layout. With a merge file,
        /// 0 is base, 1 is first, 2 is second and 3 is merge.
        /// </summary>
        public class PropertyInfo
        {
            public PropertyObject mProperty;                                                                        // property object in which data is stored.
            public string mFilename;                                                                                // filename.
            /// <summary>
            /// Used as the text box background only when that file's value differs; the merge
            /// entry's colour is always applied.
            /// </summary>
            public System.Drawing.Color mFileBackColor;                                                             // backcolor of the file for displaying purpose.

            public PropertyInfo(PropertyObject property, string filename, System.Drawing.Color fileBackColor)
            {
                mProperty = property;
                mFilename = filename;
                mFileBackColor = fileBackColor;
            }
        }

        /// <summary>
        /// Expects propertyInfoList to have at least two entries, or four when elementDiff has a
        /// merge file, in the order described on PropertyInfo. sourceFile names the file whose
        /// value may be changed in the two-file layout.
        /// </summary>
        public CustomValueChangeForm(DifferDifferencesControl.ElementDifferenceData elementDiff, List<PropertyInfo> propertyInfoList, DifferSourceFiles sourceFile, NationalInstruments.TestStand.Interop.API.Engine engine, ITranslator translator, FileDifferSettingsFile differSettingsFile)
        {
            // InitializeComponent must run first, since every statement below uses the controls it
            // creates.
            InitializeComponent();
            Text = translator.Translate("CUSTOM_VALUE_CHANGE_FORM");
            mOKButton.Text = translator.Translate("ok", "COMMON_DLG");
            mCancelButton.Text = translator.Translate("CANCEL", "COMMON_DLG");
            mEngine = engine;
            mTranslator = translator;
            mSourceFile = sourceFile;
            mElementDiff = elementDiff;
            mDifferSettingsFile = differSettingsFile;
            mPropertyInfoList = propertyInfoList;

            // The OK button is disabled when the target file is read-only, or when a comment is
            // being changed and is not editable in that file. The same flag decides whether the
            // editable box stays read-only.
            bool disableControl = mElementDiff.IsFileReadOnly(mSourceFile) ||
                ((mElementDiff.PropertyElement == DifferPropertyElements.DifferPEComment) &&
                (!mElementDiff.CommentIsEditable(mSourceFile)));
            if (disableControl)
            {
                mOKButton.Enabled = false;
            }

            // Two-file layout: the table is cut to two rows and the panels holding the third and
            // merge boxes are hidden. Only the box of the file being modified has its ReadOnly
            // flag changed; the other box keeps the read-only state set in InitializeComponent.
            if (!mElementDiff.HasMergeFile)
            {
                mTableLayoutPanel.RowCount = 2;
                mFile2ValuePanel.Hide();
                mMergeValuePanel.Hide();
                if (mSourceFile == DifferSourceFiles.DifferSourceFileFirst)
                {
                    mFile1ValueRichTextBox.ReadOnly = disableControl;
                }
                else
                {
                    mFile2ValueRichTextBox.ReadOnly = disableControl;
                }
                // Restores the size last saved for this layout. Setting Size raises OnResize,
                // which stores the same value back.
                Size = mDifferSettingsFile.TwoFilesCustomValueDialogSize;
                // Each label's translated text has its %1 placeholder replaced by that entry's
                // file name.
                mValueOnFile1Label.Text = translator.Translate("VALUE_IN_FILE").Replace("%1", mPropertyInfoList[0].mFilename);
                mValueOnFile2Label.Text = translator.Translate("VALUE_IN_FILE").Replace("%1", mPropertyInfoList[1].mFilename);
                // A file's box is coloured only when its difference type is not msNoChanges, so
                // unchanged values keep the window colour.
                if (elementDiff.GetDifferenceType(DifferSourceFiles.DifferSourceFileFirst) != DifferenceTypes.msNoChanges)
                {
                    mFile1ValueRichTextBox.BackColor = mPropertyInfoList[0].mFileBackColor;
                }
                if (elementDiff.GetDifferenceType(DifferSourceFiles.DifferSourceFileSecond) != DifferenceTypes.msNoChanges)
                {
                    mFile2ValueRichTextBox.BackColor = mPropertyInfoList[1].mFileBackColor;
                }
                // mProperty is the property the OK handler writes to: entry 0 when the first file
                // is modified, otherwise entry 1.
                if (mSourceFile == DifferSourceFiles.DifferSourceFileFirst)
                {
                    mProperty = mPropertyInfoList[0].mProperty;
                }
                else
                {
                    mProperty = mPropertyInfoList[1].mProperty;
                }
            }
            else
            {
                // Merge layout: only the merge box may become editable, and the merge entry (index
                // 3) is the one written on OK.
                mMergeFileValueExprEdit.ReadOnly = disableControl;
                Size = mDifferSettingsFile.ThreeFilesCustomValueDialogSize;
                mValueOnFile1Label.Text = translator.Translate("VALUE_IN_FILE").Replace("%1", mPropertyInfoList[0].mFilename);
                mValueOnFile2Label.Text = translator.Translate("VALUE_IN_FILE").Replace("%1", mPropertyInfoList[1].mFilename);
                mValueOnFile3Label.Text = translator.Translate("VALUE_IN_FILE").Replace("%1", mPropertyInfoList[2].mFilename);
                mValueOnMergeFileLabel.Text = translator.Translate("VALUE_IN_FILE").Replace("%1", mPropertyInfoList[3].mFilename);

                // The difference types of the first and second files colour the boxes of entries 1
                // and 2, because entry 0 is the base file here. The base box is never coloured,
                // and the merge box always takes entry 3's colour.
                if (elementDiff.GetDifferenceType(DifferSourceFiles.DifferSourceFileFirst) != DifferenceTypes.msNoChanges)
                {
                    mFile2ValueRichTextBox.BackColor = mPropertyInfoList[1].mFileBackColor;
                }
                if (elementDiff.GetDifferenceType(DifferSourceFiles.DifferSourceFileSecond) != DifferenceTypes.msNoChanges)
                {
                    mFile3ValueRichTextBox.BackColor = mPropertyInfoList[2].mFileBackColor;
                }
                mMergeFileValueExprEdit.BackColor = mPropertyInfoList[3].mFileBackColor;
                mProperty = mPropertyInfoList[3].mProperty;
            }

            UpdateControlFromProperty();
            // The leading & makes the caption's first character the button's keyboard access key.
            mExternalToolLaunchButton.Text = "&" + translator.Translate(mElementDiff.HasMergeFile ? "MERGE_VALUE" : "DIFF_VALUE");
        }

        /// <summary>
        ///  Sets the value in exprEdit CTRL
        /// </summary>
        /// <param name="exprEditCtrl"></param>
        /// <param name="property"></param>
        private void SetValueToModifyAndExpectedType(RichTextBox exprEditCtrl, PropertyObject property)
        {
            // If the property is valid (could be Null for nonexistant item in one file)
            // Set the edit box with the property's value
            if (property == null)
            {
                return;
            }
            // Only comments and string values are shown. For any other value type the box keeps
            // the empty text set in InitializeComponent.
            switch (mElementDiff.PropertyElement)
            {
                case DifferPropertyElements.DifferPEComment:
                    exprEditCtrl.Text = property.Comment;
                    break;

                case DifferPropertyElements.kElementArrayElementValue:
                    // First handle the special (common) case of a string element.
                    if (property.Type.ElementType.ValueType == PropertyValueTypes.PropValType_String
                        && mElementDiff.ArrayElementIndex < property.GetNumElements())
                    {
                        // The element is read only when ArrayElementIndex lies inside the array.
                        // For example, index 3 in a three-element array fails the check and
                        // nothing is shown.
                        exprEditCtrl.Text = property.GetValStringByOffset(mElementDiff.ArrayElementIndex, 0);
                    }
                    break;

                case DifferPropertyElements.kElementValue:
                    // First handle the special (common) cast of a string value.
                    if (property.Type.ValueType == PropertyValueTypes.PropValType_String)
                    {
                        exprEditCtrl.Text = property.GetFormattedValue("", 0, "", true, "");
                    }
                    break;
            }
        }   // SetValueToModifyAndExpectedType

        /// <summary>
        /// Updates the controls from the property.
        /// </summary>
        private void UpdateControlFromProperty()
        {
            // Entries 0 and 1 are shown in both layouts; entries 2 and 3 are read only when a
            // merge file is present.
            SetValueToModifyAndExpectedType(this.mFile1ValueRichTextBox, mPropertyInfoList[0].mProperty);
            SetValueToModifyAndExpectedType(this.mFile2ValueRichTextBox, mPropertyInfoList[1].mProperty);
            if (mElementDiff.HasMergeFile)
            {
                SetValueToModifyAndExpectedType(this.mFile3ValueRichTextBox, mPropertyInfoList[2].mProperty);
                SetValueToModifyAndExpectedType(this.mMergeFileValueExprEdit, mPropertyInfoList[3].mProperty);
            }
        }

        /// <summary>
        /// Load the form, it's controls.
        /// </summary>
        /// <param name="sender"></param> Object which generates this event.
        /// <param name="e"></param> Event which needs to handled here.
        private void CustomValueChangeForm_Load(object sender, System.EventArgs e)
        {
            // Puts the cursor in the box the user can change: the chosen file's box in the
            // two-file layout, and the merge box otherwise. This is done on Load because a control
            // cannot take focus before its form is shown.
            if (!mElementDiff.HasMergeFile)
            {
                if (mSourceFile == DifferSourceFiles.DifferSourceFileFirst)
                {
                    mFile1ValueRichTextBox.Focus();
                }
                else
                {
                    mFile2ValueRichTextBox.Focus();
                }
            }
            else
            {
                mMergeFileValueExprEdit.Focus();
            }
        }   // CustomValueChangeForm_Load

        /// <summary>
        /// Handle resize of form and save the size of the form.
        /// </summary>
        /// <param name="e"></param> Event which needs to handled here.
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // Only the normal window state saves its size, so maximizing does not overwrite the
            // stored dialog size.
            if (WindowState == FormWindowState.Normal)
            {
                // This check covers resizes raised while InitializeComponent sets ClientSize,
                // before the constructor assigns the settings file. mElementDiff is assigned
                // before it, so mElementDiff is set whenever the settings file is.
                if (mDifferSettingsFile != null)
                {
                    if (!mElementDiff.HasMergeFile)
                    {
                        mDifferSettingsFile.TwoFilesCustomValueDialogSize = Size;
                    }
                    else
                    {
                        mDifferSettingsFile.ThreeFilesCustomValueDialogSize = Size;
                    }
                }
            }
        }

        /// <summary>
        /// Called when OK button is pressed and the value needs to be updated here.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mOKButton_Click(object sender, EventArgs e)
        {
            string newValue;
            // Takes the text of the box that is editable in the current layout, which matches the
            // property chosen as mProperty in the constructor.
            if (mElementDiff.HasMergeFile)
            {
                newValue = mMergeFileValueExprEdit.Text;
            }
            else if (mSourceFile == DifferSourceFiles.DifferSourceFileFirst)
            {
                newValue = mFile1ValueRichTextBox.Text;
            }
            else
            {
                newValue = mFile2ValueRichTextBox.Text;
            }

            // The value is written back only in the cases that were displayed: a comment, a string
            // value, or a string array element within range. Values of other types are left
            // unchanged.
            switch (mElementDiff.PropertyElement)
            {
                case DifferPropertyElements.DifferPEComment:
                    mProperty.Comment = newValue;
                    break;

                case DifferPropertyElements.kElementArrayElementValue:
                    // Handle the special (common) case of a string element.
                    if (mProperty.Type.ElementType.ValueType == PropertyValueTypes.PropValType_String
                        && mElementDiff.ArrayElementIndex < mProperty.GetNumElements())
                    {
                        // The element index comes from the difference data. As in the display
                        // path, it is checked against the array length here.
                        mProperty.SetValStringByOffset(mElementDiff.ArrayElementIndex, 0, newValue);

                        // Get string value in order to display proper escaped string.
                        newValue = "\"" + mProperty.GetValStringByOffset(mElementDiff.ArrayElementIndex, 0) + "\"";
                    }
                    break;

                case DifferPropertyElements.kElementValue:
                    // Handle the special (common) case of a string value.
                    if (mProperty.Type.ValueType == PropertyValueTypes.PropValType_String)
                    {
                        mProperty.SetValString("", 0, newValue);

                        // Get proper formatted value.
                        newValue = "\"" + mProperty.GetFormattedValue("", 0, "", true, "") + "\"";
                    }
                    break;
            }
        }

        /// <summary>
        /// Create temporary file with the value and return the temporary file.
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <param name="fileValue"></param>
        /// <param name="makeFileReadOnly"></param>
        /// <returns></returns>
        private string CreateFileWithStringValue(DifferSourceFiles sourceFile, string fileValue, bool makeFileReadOnly = false)
        {
            // The prefix identifies the source in the temp file name; a source not listed here
            // leaves it empty.
            string prefix = "";
            switch (sourceFile)
            {
                case DifferSourceFiles.DifferSourceFileBase:
                    prefix = "Base";
                    break;
                case DifferSourceFiles.DifferSourceFileFirst:
                    prefix = "File1";
                    break;
                case DifferSourceFiles.DifferSourceFileSecond:
                    prefix = "File2";
                    break;
                case DifferSourceFiles.DifferSourceFileMerge:
                    prefix = "Merge";
                    break;
            }

            // Creates a temp file with a txt extension and returns its path.
            // mExternalToolLaunchButton_Click deletes it when it is done.
            string tempFile = mEngine.CreateTempFile(prefix, "txt", "");
            using (StreamWriter writer = new StreamWriter(tempFile))
            {
                writer.Write(fileValue);
                writer.Close();
            }
            // The file's read-only attribute follows the text box's flag. Read-only boxes are
            // later compared with the file instead of reloaded from it.
            if (makeFileReadOnly)
            {
                File.SetAttributes(tempFile, FileAttributes.ReadOnly);
            }
            return tempFile;
        }

        /// <summary>
        /// Display error if the value modified in external tool.
        /// </summary>
        /// <param name="textBox"></param>
        /// <param name="filePath"></param>
        /// <param name="sourceFile"></param>
        private void DisplayErrorIfValueModifiedInExternalTool(RichTextBox textBox, string filePath, DifferSourceFiles sourceFile)
        {
            // Reads back what the external tool left in the temp file and compares it with the
            // text box, which still holds the value written before the tool ran.
            string valueFromTempFile = DifferDifferencesControl.ElementDifferenceData.GetStringValueFromFile(filePath);
            string valueFromTextBox = textBox.Text;

            // Check if the value in the temp file is different from the value in text box.
            if (valueFromTempFile != valueFromTextBox)
            {
                // Maps the source back to its list entry to name the file. In merge mode the
                // entries are base, first, second and merge (0 to 3); in two-file mode first and
                // second are entries 0 and 1. Any other source leaves the name empty.
                string filename = "";
                if (mElementDiff.HasMergeFile)
                {
                    switch (sourceFile)
                    {
                        case DifferSourceFiles.DifferSourceFileBase:
                            filename = mPropertyInfoList[0].mFilename;
                            break;

                        case DifferSourceFiles.DifferSourceFileFirst:
                            filename = mPropertyInfoList[1].mFilename;
                            break;

                        case DifferSourceFiles.DifferSourceFileSecond:
                            filename = mPropertyInfoList[2].mFilename;
                            break;

                        case DifferSourceFiles.DifferSourceFileMerge:
                            filename = mPropertyInfoList[3].mFilename;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    switch (sourceFile)
                    {
                        case DifferSourceFiles.DifferSourceFileFirst:
                            filename = mPropertyInfoList[0].mFilename;
                            break;

                        case DifferSourceFiles.DifferSourceFileSecond:
                            filename = mPropertyInfoList[1].mFilename;
                            break;
                    }
                }

                string caption = "ERROR_CAPTION";
                string msg = "ERROR_VALUE_MODIFIED_BY_EXTERNAL_TOOl";
                caption = mTranslator.Translate(caption);
                msg = mTranslator.Translate(msg);
                // The placeholders are filled as follows: %1 is the file name, %2 the value in the
                // dialog, and %3 the value found in the temp file.
                msg = msg.Replace("%1", filename);
                msg = msg.Replace("%2", valueFromTextBox);
                msg = msg.Replace("%3", valueFromTempFile);

                MessageBox.Show(msg, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Update the text box from the file content only if the text box is not read only.
        /// </summary>
        /// <param name="textBox"></param>
        /// <param name="filePath"></param>
        /// <param name="sourceFile"></param>
        private void UpdateTextBoxValueFromFile(RichTextBox textBox, string filePath, DifferSourceFiles sourceFile)
        {
            // An editable box takes whatever the external tool left in the file. A read-only box
            // keeps its text and only reports a change.
            if (!textBox.ReadOnly)
            {
                textBox.Text = DifferDifferencesControl.ElementDifferenceData.GetStringValueFromFile(filePath);
            }
            else
            {
                // Display error if the value is modified in external tool.
                DisplayErrorIfValueModifiedInExternalTool(textBox, filePath, sourceFile);
            }
        }

        /// <summary>
        /// Launch external tool which could able to compare sequence file or if the file contains the passed in value.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mExternalToolLaunchButton_Click(object sender, EventArgs e)
        {
            // The paths start as null, so the finally block deletes only the temp files that were
            // actually created, even when creating a later file or launching the tool throws.
            string baseTempFile = null;
            string file1TempFile = null;
            string file2TempFile = null;
            string mergeTempFile = null;
            try
            {
                if (mElementDiff.HasMergeFile)
                {
                    // Merge mode: the four boxes map to the base, first, second and merge temp
                    // files, and each file is read-only when its box is.
                    baseTempFile = CreateFileWithStringValue(DifferSourceFiles.DifferSourceFileBase, mFile1ValueRichTextBox.Text, mFile1ValueRichTextBox.ReadOnly);
                    file1TempFile = CreateFileWithStringValue(DifferSourceFiles.DifferSourceFileFirst, mFile2ValueRichTextBox.Text, mFile2ValueRichTextBox.ReadOnly);
                    file2TempFile = CreateFileWithStringValue(DifferSourceFiles.DifferSourceFileSecond, mFile3ValueRichTextBox.Text, mFile3ValueRichTextBox.ReadOnly);
                    mergeTempFile = CreateFileWithStringValue(DifferSourceFiles.DifferSourceFileMerge, mMergeFileValueExprEdit.Text, mMergeFileValueExprEdit.ReadOnly);

                    // The boxes are refreshed only when the launch returns true. Otherwise the
                    // dialog keeps its text and the temp files are simply deleted.
                    if (mElementDiff.LaunchExternalTool(baseTempFile, file1TempFile, file2TempFile, mergeTempFile))
                    {
                        UpdateTextBoxValueFromFile(mFile1ValueRichTextBox, baseTempFile, DifferSourceFiles.DifferSourceFileBase);
                        UpdateTextBoxValueFromFile(mFile2ValueRichTextBox, file1TempFile, DifferSourceFiles.DifferSourceFileFirst);
                        UpdateTextBoxValueFromFile(mFile3ValueRichTextBox, file2TempFile, DifferSourceFiles.DifferSourceFileSecond);
                        UpdateTextBoxValueFromFile(mMergeFileValueExprEdit, mergeTempFile, DifferSourceFiles.DifferSourceFileMerge);
                    }
                }
                else
                {
                    // Two-file mode passes the two boxes as the first two files and null for the
                    // rest. The temp files carry the Base and File1 prefixes, but the refresh
                    // below names them as the first and second source, so error messages use
                    // entries 0 and 1.
                    baseTempFile = CreateFileWithStringValue(DifferSourceFiles.DifferSourceFileBase, mFile1ValueRichTextBox.Text, mFile1ValueRichTextBox.ReadOnly);
                    file1TempFile = CreateFileWithStringValue(DifferSourceFiles.DifferSourceFileFirst, mFile2ValueRichTextBox.Text, mFile2ValueRichTextBox.ReadOnly);
                    if (mElementDiff.LaunchExternalTool(baseTempFile, file1TempFile, null, null))
                    {
                        UpdateTextBoxValueFromFile(mFile1ValueRichTextBox, baseTempFile, DifferSourceFiles.DifferSourceFileFirst);
                        UpdateTextBoxValueFromFile(mFile2ValueRichTextBox, file1TempFile, DifferSourceFiles.DifferSourceFileSecond);
                    }
                }
            }
            finally
            {
                if (!string.IsNullOrEmpty(baseTempFile))
                {
                    TSPath.DeleteFileIfExists(baseTempFile, false);
                }

                if (!string.IsNullOrEmpty(file1TempFile))
                {
                    TSPath.DeleteFileIfExists(file1TempFile, false);
                }

                if (!string.IsNullOrEmpty(file2TempFile))
                {
                    TSPath.DeleteFileIfExists(file2TempFile, false);
                }

                if (!string.IsNullOrEmpty(mergeTempFile))
                {
                    TSPath.DeleteFileIfExists(mergeTempFile, false);
                }
            }
        }

        /// <summary>
        /// Handle the help request.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="hlpevent"></param>
        private void CustomValueChangeForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens a fixed help topic number through the help manager when help is requested on
            // the dialog.
            TSHelpManager.DisplayHelpTopic(mEngine, 9704);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container only when called through Dispose, not from the
            // finalizer, and then lets the base form release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls of the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.mTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mMergeValuePanel = new System.Windows.Forms.Panel();
            this.mMergeFileValueExprEdit = new System.Windows.Forms.RichTextBox();
            this.mValueOnMergeFileLabel = new System.Windows.Forms.Label();
            this.mFile2ValuePanel = new System.Windows.Forms.Panel();
            this.mFile3ValueRichTextBox = new System.Windows.Forms.RichTextBox();
            this.mValueOnFile3Label = new System.Windows.Forms.Label();
            this.mFile1ValuePanel = new System.Windows.Forms.Panel();
            this.mFile2ValueRichTextBox = new System.Windows.Forms.RichTextBox();
            this.mValueOnFile2Label = new System.Windows.Forms.Label();
            this.mBaseFileValuePanel = new System.Windows.Forms.Panel();
            this.mFile1ValueRichTextBox = new System.Windows.Forms.RichTextBox();
            this.mValueOnFile1Label = new System.Windows.Forms.Label();
            this.mOKButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mExternalToolLaunchButton = new System.Windows.Forms.Button();
            this.mTableLayoutPanel.SuspendLayout();
            this.mMergeValuePanel.SuspendLayout();
            this.mFile2ValuePanel.SuspendLayout();
            this.mFile1ValuePanel.SuspendLayout();
            this.mBaseFileValuePanel.SuspendLayout();
            this.SuspendLayout();
            //
            // mTableLayoutPanel
            //
            this.mTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mTableLayoutPanel.ColumnCount = 1;
            this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mTableLayoutPanel.Controls.Add(this.mMergeValuePanel, 0, 3);
            this.mTableLayoutPanel.Controls.Add(this.mFile2ValuePanel, 0, 2);
            this.mTableLayoutPanel.Controls.Add(this.mFile1ValuePanel, 0, 1);
            this.mTableLayoutPanel.Controls.Add(this.mBaseFileValuePanel, 0, 0);
            this.mTableLayoutPanel.Location = new System.Drawing.Point(5, 12);
            this.mTableLayoutPanel.Name = "mTableLayoutPanel";
            this.mTableLayoutPanel.RowCount = 4;
            this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.mTableLayoutPanel.Size = new System.Drawing.Size(563, 341);
            this.mTableLayoutPanel.TabIndex = 0;
            //
            // mMergeValuePanel
            //
            this.mMergeValuePanel.Controls.Add(this.mMergeFileValueExprEdit);
            this.mMergeValuePanel.Controls.Add(this.mValueOnMergeFileLabel);
            this.mMergeValuePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mMergeValuePanel.Location = new System.Drawing.Point(3, 258);
            this.mMergeValuePanel.Name = "mMergeValuePanel";
            this.mMergeValuePanel.Size = new System.Drawing.Size(557, 80);
            this.mMergeValuePanel.TabIndex = 10;
            //
            // mMergeFileValueExprEdit
            //
            this.mMergeFileValueExprEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mMergeFileValueExprEdit.BackColor = System.Drawing.SystemColors.Window;
            this.mMergeFileValueExprEdit.Location = new System.Drawing.Point(4, 16);
            this.mMergeFileValueExprEdit.Name = "mMergeFileValueExprEdit";
            this.mMergeFileValueExprEdit.ReadOnly = true;
            this.mMergeFileValueExprEdit.Size = new System.Drawing.Size(550, 59);
            this.mMergeFileValueExprEdit.TabIndex = 12;
            this.mMergeFileValueExprEdit.Text = "";
            //
            // mValueOnMergeFileLabel
            //
            this.mValueOnMergeFileLabel.AutoSize = true;
            this.mValueOnMergeFileLabel.Location = new System.Drawing.Point(1, 1);
            this.mValueOnMergeFileLabel.Name = "mValueOnMergeFileLabel";
            this.mValueOnMergeFileLabel.Size = new System.Drawing.Size(131, 13);
            this.mValueOnMergeFileLabel.TabIndex = 11;
            this.mValueOnMergeFileLabel.Text = "VALUE ON MERGE FILE:";
            //
            // mFile2ValuePanel
            //
            this.mFile2ValuePanel.Controls.Add(this.mFile3ValueRichTextBox);
            this.mFile2ValuePanel.Controls.Add(this.mValueOnFile3Label);
            this.mFile2ValuePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mFile2ValuePanel.Location = new System.Drawing.Point(3, 173);
            this.mFile2ValuePanel.Name = "mFile2ValuePanel";
            this.mFile2ValuePanel.Size = new System.Drawing.Size(557, 79);
            this.mFile2ValuePanel.TabIndex = 7;
            //
            // mFile3ValueRichTextBox
            //
            this.mFile3ValueRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFile3ValueRichTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.mFile3ValueRichTextBox.Location = new System.Drawing.Point(4, 16);
            this.mFile3ValueRichTextBox.Name = "mFile3ValueRichTextBox";
            this.mFile3ValueRichTextBox.ReadOnly = true;
            this.mFile3ValueRichTextBox.Size = new System.Drawing.Size(550, 59);
            this.mFile3ValueRichTextBox.TabIndex = 9;
            this.mFile3ValueRichTextBox.Text = "";
            //
            // mValueOnFile3Label
            //
            this.mValueOnFile3Label.AutoSize = true;
            this.mValueOnFile3Label.Location = new System.Drawing.Point(1, 1);
            this.mValueOnFile3Label.Name = "mValueOnFile3Label";
            this.mValueOnFile3Label.Size = new System.Drawing.Size(95, 13);
            this.mValueOnFile3Label.TabIndex = 8;
            this.mValueOnFile3Label.Text = "VALUE ON FILE2:";
            //
            // mFile1ValuePanel
            //
            this.mFile1ValuePanel.Controls.Add(this.mFile2ValueRichTextBox);
            this.mFile1ValuePanel.Controls.Add(this.mValueOnFile2Label);
            this.mFile1ValuePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mFile1ValuePanel.Location = new System.Drawing.Point(3, 88);
            this.mFile1ValuePanel.Name = "mFile1ValuePanel";
            this.mFile1ValuePanel.Size = new System.Drawing.Size(557, 79);
            this.mFile1ValuePanel.TabIndex = 4;
            this.mFile1ValuePanel.TabStop = true;
            //
            // mFile2ValueRichTextBox
            //
            this.mFile2ValueRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFile2ValueRichTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.mFile2ValueRichTextBox.Location = new System.Drawing.Point(4, 16);
            this.mFile2ValueRichTextBox.Name = "mFile2ValueRichTextBox";
            this.mFile2ValueRichTextBox.ReadOnly = true;
            this.mFile2ValueRichTextBox.Size = new System.Drawing.Size(550, 59);
            this.mFile2ValueRichTextBox.TabIndex = 6;
            this.mFile2ValueRichTextBox.Text = "";
            //
            // mValueOnFile2Label
            //
            this.mValueOnFile2Label.AutoSize = true;
            this.mValueOnFile2Label.Location = new System.Drawing.Point(1, 1);
            this.mValueOnFile2Label.Name = "mValueOnFile2Label";
            this.mValueOnFile2Label.Size = new System.Drawing.Size(95, 13);
            this.mValueOnFile2Label.TabIndex = 5;
            this.mValueOnFile2Label.Text = "VALUE ON FILE1:";
            //
            // mBaseFileValuePanel
            //
            this.mBaseFileValuePanel.Controls.Add(this.mFile1ValueRichTextBox);
            this.mBaseFileValuePanel.Controls.Add(this.mValueOnFile1Label);
            this.mBaseFileValuePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mBaseFileValuePanel.Location = new System.Drawing.Point(3, 3);
            this.mBaseFileValuePanel.Name = "mBaseFileValuePanel";
            this.mBaseFileValuePanel.Size = new System.Drawing.Size(557, 79);
            this.mBaseFileValuePanel.TabIndex = 1;
            //
            // mFile1ValueRichTextBox
            //
            this.mFile1ValueRichTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFile1ValueRichTextBox.BackColor = System.Drawing.SystemColors.Window;
            this.mFile1ValueRichTextBox.Location = new System.Drawing.Point(4, 16);
            this.mFile1ValueRichTextBox.Name = "mFile1ValueRichTextBox";
            this.mFile1ValueRichTextBox.ReadOnly = true;
            this.mFile1ValueRichTextBox.Size = new System.Drawing.Size(550, 59);
            this.mFile1ValueRichTextBox.TabIndex = 3;
            this.mFile1ValueRichTextBox.Text = "";
            //
            // mValueOnFile1Label
            //
            this.mValueOnFile1Label.AutoSize = true;
            this.mValueOnFile1Label.Location = new System.Drawing.Point(1, 1);
            this.mValueOnFile1Label.Name = "mValueOnFile1Label";
            this.mValueOnFile1Label.Size = new System.Drawing.Size(120, 13);
            this.mValueOnFile1Label.TabIndex = 2;
            this.mValueOnFile1Label.Text = "VALUE ON BASE FILE:";
            //
            // mOKButton
            //
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(406, 367);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 2;
            this.mOKButton.Text = "Ok";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
            //
            // mCancelButton
            //
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(487, 367);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 3;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            //
            // mExternalToolLaunchButton
            //
            this.mExternalToolLaunchButton.Location = new System.Drawing.Point(12, 367);
            this.mExternalToolLaunchButton.Name = "mExternalToolLaunchButton";
            this.mExternalToolLaunchButton.Size = new System.Drawing.Size(189, 23);
            this.mExternalToolLaunchButton.TabIndex = 1;
            this.mExternalToolLaunchButton.Text = "LAUNCH_EXTERNAL_TOOL";
            this.mExternalToolLaunchButton.UseVisualStyleBackColor = true;
            this.mExternalToolLaunchButton.Click += new System.EventHandler(this.mExternalToolLaunchButton_Click);
            //
            // CustomValueChangeForm
            //
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(574, 402);
            this.Controls.Add(this.mExternalToolLaunchButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mTableLayoutPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomValueChangeForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DIFFER CUSTOM VALUE CHANGE DIALOG";
            this.Load += new System.EventHandler(this.CustomValueChangeForm_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.CustomValueChangeForm_HelpRequested);
            this.mTableLayoutPanel.ResumeLayout(false);
            this.mMergeValuePanel.ResumeLayout(false);
            this.mMergeValuePanel.PerformLayout();
            this.mFile2ValuePanel.ResumeLayout(false);
            this.mFile2ValuePanel.PerformLayout();
            this.mFile1ValuePanel.ResumeLayout(false);
            this.mFile1ValuePanel.PerformLayout();
            this.mBaseFileValuePanel.ResumeLayout(false);
            this.mBaseFileValuePanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }   // CustomValueChangeForm
}
