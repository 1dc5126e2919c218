using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using TSFileDiffer.Interop;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public class ImportSourceLegendControl : UserControl, FileDifferUI.ILegendControl
    {
        /// <summary>
        /// Contains information about each file to prepare for differ
        /// </summary>
        IList<DifferFileHolder> mFilesToDiffFileHolderList;

        /// <summary>
        /// Mapping of source file indexes to their assigned background color
        /// </summary>
        Dictionary<DifferSourceFiles, Color> mFileColors;
        private List<string> mSourceName;

        // A reference to the FileDifferControl.FileDifferControl that contains
        // this instance of the FileDifferFileLegendControl.FileLegendControl
        private FileDifferUI.IDifferControl mFileDifferControl;
        private Difference mRootDiff;
        private DragonNet.WndPropertyPanel mFilesPropertyPanel;
        private System.ComponentModel.IContainer components;

        public int NumberOfFilesDiffed
        {
            // Throws after ClearDifferencesInfo or before SetFileInfo, because the list is null
            // then.
            get { return mFilesToDiffFileHolderList.Count; }
        }
        public FileDifferUI.IDifferControl FileDifferControl { get { return mFileDifferControl; } }

        public List<string> SourceName
        {
            get { return mSourceName; }
        }

        private ITranslator Translator
        {
            // Valid only after InitializeControl has stored the differ control, and not after
            // CleanupForExit.
            get { return mFileDifferControl.Translator; }
        }

        public ImportSourceLegendControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Called after the FileLegendControl.FileLegendControl and FileDifferControl.FileDifferControl are initialized
        /// to make sure the FileDifferControl.FileDifferControl is not null.
        /// </summary>
        public void InitializeControl(FileDifferUI.IDifferControl differControl, List<string> sourceNames)
        {
            this.mFileDifferControl = differControl;

            this.mFilesPropertyPanel.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.mFilesPropertyPanel.GridLines = true;
            this.mFilesPropertyPanel.MultiSelect = false;
            this.mFilesPropertyPanel.AlternateColumnShading = false;

            this.mSourceName = sourceNames;

            // This needs mFileDifferControl, so it must come after the assignment above; a null
            // differ control throws here.
            RefreshFileBackgroundColor();
        }

        /// <summary>
        /// Clearing all the data, so that if you call "ShowSourceFiles" it will not have any data.
        /// </summary>
        public void ClearDifferencesInfo()
        {
            this.mRootDiff = null;
            this.mFilesToDiffFileHolderList = null;
            this.mFilesPropertyPanel.RootObject = null;
        }

        /// <summary>
        /// Cleaning up the instnace, so that it can be garbage collected.
        /// </summary>
        public void CleanupForExit()
        {
            // Data is cleared first, while the panel still exists, since clearing sets the panel's
            // RootObject.
            ClearDifferencesInfo();
            // After this the control must not be refreshed or given new file info, because those
            // calls use the panel and the differ control.
            this.mFilesPropertyPanel = null;
            this.mFileDifferControl = null;
        }

        /// <summary>
        /// Saves the column widths off to the FileDifferSettingsFile object.
        /// </summary>
        /// <param name="settingsFile">Where to save the column widths</param>
        public void SaveColumnWidths(FileDifferUI.FileDifferSettingsFile settingsFile)
        {
            // Columns exist only after SetFileInfo has been given a list, so without this guard
            // GetColumnById would look up columns that were never added.
            if (mFilesPropertyPanel.Columns.Count > 0 && mFilesToDiffFileHolderList != null)
            {
                settingsFile.FilenameColumnWidth = mFilesPropertyPanel.Columns.GetColumnById((int)FileData.ColumnID.Filename).Width;
                settingsFile.ValueChangesColumnWidth = mFilesPropertyPanel.Columns.GetColumnById((int)FileData.ColumnID.Changes).Width;
                settingsFile.InsertionsColumnWidth = mFilesPropertyPanel.Columns.GetColumnById((int)FileData.ColumnID.Insertions).Width;
            }
        }

        /// <summary>
        /// Displays the files(sequence files or feedback files) used in the diffing process above the differences tree.
        /// </summary>
        /// <param name="filesToDiffFileHolderList">The files used for diffing</param>
        /// <param name="settingsFile"></param>
        public void SetFileInfo(IList<DifferFileHolder> filesToDiffFileHolderList, FileDifferUI.FileDifferSettingsFile settingsFile)
        {
            this.mFilesToDiffFileHolderList = filesToDiffFileHolderList;

            if (filesToDiffFileHolderList != null)
            {
                // Columns are rebuilt on every call so widths come from the settings file and
                // headers are translated again.
                mFilesPropertyPanel.Columns.Clear();
                mFilesPropertyPanel.Columns.Add(Translator.Translate("SOURCE_COLUMN"), settingsFile.FilenameColumnWidth, true, (int)FileData.ColumnID.Filename);
                mFilesPropertyPanel.Columns.Add(Translator.Translate("VALUE_CHANGES"), settingsFile.ValueChangesColumnWidth, true, (int)FileData.ColumnID.Changes);
                mFilesPropertyPanel.Columns.Add(Translator.Translate("INSERTIONS"), settingsFile.InsertionsColumnWidth, true, (int)FileData.ColumnID.Insertions);

                // The root row takes no file of its own, so row 0 relies on mFile being supplied
                // before its filename cell is read.
                mFilesPropertyPanel.RootObject = new FileListData(mFilesToDiffFileHolderList, null, this, mFileDifferControl.Engine);

                // The extra pixel leaves room below the last row so the legend shows without a
                // scroll bar.
                mFileDifferControl.FilesAndDiffsSplitterDistance = mFilesPropertyPanel.IdealHeight + 1;
            }
            else
            {
                mFilesPropertyPanel.RootObject = null;
            }

            // This runs on both paths so that a cleared legend also drops any old selection and
            // repaints.
            RefreshFileBackgroundColor();
        }

        /// <summary>
        /// Gets the background color for the source file.
        /// </summary>
        /// <param name="sourceFile"></param>
        /// <returns></returns>
        public Color GetFileBGColor(DifferSourceFiles sourceFile)
        {
            // The indexer throws KeyNotFoundException for any source other than the three added in
            // RefreshFileBackgroundColor.
            return mFileColors[sourceFile];
        }

        /// <summary>
        /// Called when the background color of the source file has been changed by the user and it is necessary to 
        /// refresh the display.
        /// </summary>
        public void RefreshFileBackgroundColor()
        {
            // A new dictionary is built on every call so that colour changes in the settings take
            // effect; the three sources added here are the only keys GetFileBGColor can find.
            mFileColors = new Dictionary<DifferSourceFiles, Color>(4);
            // Settings store colours as packed ARGB integers, so FromArgb restores the alpha as
            // well as the colour.
            mFileColors.Add(DifferSourceFiles.DiffSourceBase, Color.FromArgb(mFileDifferControl.DifferSettingsFile.BaseFileBackgroundColor));
            mFileColors.Add(DifferSourceFiles.DiffSourceFile1, Color.FromArgb(mFileDifferControl.DifferSettingsFile.File1BackgroundColor));
            mFileColors.Add(DifferSourceFiles.DiffSourceFile2, Color.FromArgb(mFileDifferControl.DifferSettingsFile.File2BackgroundColor));

            // Clearing the selection keeps the selection highlight from hiding the new row colours
            // when the panel repaints.
            mFilesPropertyPanel.SelectedRows.Clear();
            Refresh();
        }

        /// <summary>
        /// Returns the root difference for the legend control.
        /// </summary>
        public Difference RootDiff
        {
            get { return mRootDiff; }
            set
            {
                mRootDiff = value;
                // Repaints so the change and insertion counts reflect the new difference tree.
                this.Refresh();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mFilesPropertyPanel = new DragonNet.WndPropertyPanel();
            this.SuspendLayout();
            // 
            // mFilesPropertyPanel
            // 
            this.mFilesPropertyPanel.BackColor = System.Drawing.SystemColors.Window;
            this.mFilesPropertyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mFilesPropertyPanel.IndentLeafNodes = false;
            this.mFilesPropertyPanel.Location = new System.Drawing.Point(0, 0);
            this.mFilesPropertyPanel.Name = "mFilesPropertyPanel";
            this.mFilesPropertyPanel.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mFilesPropertyPanel.ShowLines = false;
            this.mFilesPropertyPanel.Size = new System.Drawing.Size(710, 126);
            this.mFilesPropertyPanel.TabIndex = 0;
            // 
            // ImportSourceLegendControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mFilesPropertyPanel);
            this.Name = "DifferFileLegendControl";
            this.Size = new System.Drawing.Size(710, 126);
            this.ResumeLayout(false);
        }

        private class FileData : DragonNet.Data
        {
            DifferSourceFiles mDifferSourceFile;
            PropertyObjectFile mFile;
            Engine mEngine;
            ImportSourceLegendControl mFileLegendControl;

            public ImportSourceLegendControl FileLegendControl
            {
                get { return mFileLegendControl; }
            }

            public enum ColumnID
            {
                /// <summary>
                /// These values serve as the panel's column IDs, and the settings file stores a
                /// width for each of them.
                /// </summary>
                Filename,
                Changes,
                Insertions
            }

            public FileData(ImportSourceLegendControl fileLegendControl, DifferSourceFiles differSourceFile, PropertyObjectFile file, Engine engine)
            {
                mDifferSourceFile = differSourceFile;
                mFileLegendControl = fileLegendControl;
                mFile = file;
                mEngine = engine;
            }

            #region DragonNet.Date Members

            /// <summary>
            /// This is a required override, because it has no implementation in the DragonNet.Data class.
            /// </summary>
            /// <returns></returns>
            public override DragonNet.PEChildCreatePolicy GetChildCreationPolicy()
            {
                // The rows are built only when the panel asks for them.
                return DragonNet.PEChildCreatePolicy.CC_POLICY_ONDEMAND;
            }

            /// <summary>
            /// This method is required because it has no implementation in the DragonNet.Data class.  
            /// </summary>
            /// <returns></returns>
            public override int GetNumChildren()
            {
                // A single file row is a leaf.
                return 0;
            }

            /// <summary>
            /// This method is required because it has no implementation in the DragonNet.Data class.  
            /// </summary>
            /// <returns></returns>
            public override DragonNet.Data CreateChildData(int num)
            {
                return null;
            }

            /// <summary>
            /// Creates the input window for a cell.
            /// </summary>
            /// <param name="createStruct"></param>
            /// <returns></returns>
            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct)
            {
                switch (createStruct.ColumnID)
                {
                    // File path column.
                    case (int)ColumnID.Filename:
                        // Only the filename cell gets an input window; the count columns show text
                        // and nothing else.
                        return new DragonNet.LabelButtonInputWindow(createStruct);
                }

                return null;
            }

            /// <summary>
            /// The required Message method.  Basically the input window on the panel will send a message about what is 
            /// going on and what you may need to do and the TextInputWindow controls it.
            /// </summary>
            /// <param name="msg"></param>
            public override void MessageItem(ref DragonNet.TIWMsg msg)
            {
                // All cell messages go to the shared text input sink, so this class handles none
                // of them itself.
                DragonNet.TextInputWindow.GetSink().Message(ref msg);
            }

            /// <summary>
            /// Returns the value for a cell in the legend based on the column ID.
            /// </summary>
            /// <param name="args"></param>
            /// <returns>string value</returns>
            public override string GetStringValue(DragonNet.TIWValueArgs args)
            {
                int MyRow = GetRow();

                // Every row other than row 0 shows only a source name; its change and insertion
                // cells stay empty.
                if (MyRow != 0)
                {
                    if (args.ColumnID == (int)ColumnID.Filename)
                    {
                        // Row N shows SourceName[N - 1], so the row index must never exceed
                        // SourceName.Count, which GetNumChildren guarantees.
                        string diffPartyName = FileLegendControl.SourceName.ToArray()[MyRow - 1];

                        return diffPartyName;
                    }
                    else
                    {
                        return "";
                    }
                }

                if (args.ColumnID == (int)ColumnID.Filename)
                {

                    // A file with no path falls back to its display name; otherwise the directory
                    // and extension are dropped from the path.
                    string displayName = mFile.Path;
                    if (string.IsNullOrEmpty(displayName))
                    {
                        displayName = mFile.DisplayName;
                    }
                    else
                    {
                        displayName = System.IO.Path.GetFileNameWithoutExtension(displayName);
                    }

                    // Show 'seq' prefix for 'sequence file' items. Don't show prefix for 'sequence file with callbacks' items.
                    if (mFile.FileType != PropertyObjectFileTypes.PropObjFile_SequenceFileWithCallbacks)
                    {
                        object onByteCodeLabel;
                        displayName = mEngine.GetResourceString("IMPORT_PREVIEW_UI", "SEQUENCE_FILE_PREFIX", "", out onByteCodeLabel) + displayName;
                    }

                    return displayName;
                }

                else if (args.ColumnID == (int)ColumnID.Changes)
                {
                    // Past this point MyRow is 0, so only a diff of exactly two files shows a
                    // change count on this row; with no RootDiff the cell stays empty.
                    if (FileLegendControl.RootDiff != null && (FileLegendControl.NumberOfFilesDiffed == 2 || MyRow > 0))
                    {
                        return FileLegendControl.RootDiff.GetNumberOfChanges(mDifferSourceFile).ToString();
                    }
                }
                else if (args.ColumnID == (int)ColumnID.Insertions)
                {
                    // Same rule as the change column: the count is shown only when a RootDiff
                    // exists and exactly two files were diffed.
                    if ((FileLegendControl.RootDiff != null) && (FileLegendControl.NumberOfFilesDiffed == 2 || MyRow > 0))
                    {
                        return FileLegendControl.RootDiff.GetNumberOfInsertions(mDifferSourceFile).ToString();
                    }
                }

                return "";
            }

            #endregion
        }

        /// <summary>
        /// The list of all the files to merge.
        /// </summary>
        private class FileListData : ImportSourceLegendControl.FileData
        {
            IList<DifferFileHolder> mSeqFileHolderList;
            Engine mEngine;

            public FileListData(IList<DifferFileHolder> seqFileHolderList, PropertyObjectFile mergeFile, ImportSourceLegendControl fileLegendControl, Engine engine)
                : base (fileLegendControl, DifferSourceFiles.DiffSourceBase, mergeFile, engine)
            {
                mSeqFileHolderList = seqFileHolderList;
                mEngine = engine;
            }

            /// <summary>
            /// Returns the number of sources plus one.
            /// </summary>
            /// <returns></returns>
            public override int GetNumChildren()
            {
                // One row per source name plus one extra row; row 0 is the file row, and rows
                // 1..Count line up with SourceName[0..Count-1].
                return FileLegendControl.SourceName.Count + 1;
            }
            
            /// <summary>
            /// Creates the specified child.  The first child, pass a 1 into this method.
            /// </summary>
            /// <param name="num">Which child data object you want</param>
            /// <returns></returns>
            public override DragonNet.Data CreateChildData(int num)
            {
                // Every child row reads source file 2 and the second holder, whatever num is, so
                // the list must hold at least two entries.
                DifferSourceFiles differSourceFile = DifferSourceFiles.DiffSourceFile2;
                // An index of 1 throws if fewer than two file holders were passed to SetFileInfo.
                return new FileData(FileLegendControl, differSourceFile, mSeqFileHolderList[1].FileObject, mEngine);
            }
        }
    }
}
