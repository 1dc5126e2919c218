/*
 * Shows a legend grid listing the input files and an optional merge file. Each row shows per-file
 * difference counts and the file format version, plus buttons to open, save or unlock a file. The
 * host calls InitializeControl first, which stores the differ control that settings, colors and
 * translations come from. It then calls SetFileInfo, which builds the columns and installs a
 * FileListData root. The grid asks that root for FileData children, one per file, and each row
 * computes its strings, images, background color and button count on demand by calling back into
 * this control and the differ control. ClearDifferencesInfo and CleanupForExit drop these
 * references.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.UI;
using System.IO;
using TSFileDiffer.Interop;

namespace FileDifferUI
{
    public class DifferFileLegendControl : UserControl, ILegendControl
    {
        /// <summary>
        /// Counts only the input files, not the merge file; many row decisions compare this with 2.
        /// It dereferences the list, so reading it after ClearDifferencesInfo or SetFileInfo(null)
        /// throws NullReferenceException.
        /// </summary>
        public int NumberOfFilesDiffed => mFilesToDiffFileHolderList.Count;

        public IDifferControl FileDifferControl => mFileDifferControl;

        /// <summary>
        /// A null holder means there is no merge file; the column rules and the merge row depend on
        /// this.
        /// </summary>
        private DifferFileHolder MergedFileHolder => mFileDifferControl.MergedFileHolder;

        private ITranslator Translator => mFileDifferControl.Translator;

        public Difference RootDiff
        {
            get { return mRootDiff; }
            // Setting the root difference repaints the control so the count columns, which read
            // RootDiff while drawing, show the new totals.
            set { mRootDiff = value; Refresh(); }
        }

        /// <summary>
        /// Holds one color per DifferSourceFiles role (base, first, second, merge), rebuilt from
        /// the settings file by RefreshFileBackgroundColor.
        /// </summary>
        Dictionary<DifferSourceFiles, Color> mFileColors;
        IList<DifferFileHolder> mFilesToDiffFileHolderList;
        IDifferControl mFileDifferControl;
        Difference mRootDiff;
        private IContainer components;
        private DragonNet.WndPropertyPanel mFilesPropertyPanel;

        public DifferFileLegendControl()
        {
            InitializeComponent();
        }

        #region ILegendControl Members

        /// <summary>
        /// Must run before any other member that uses mFileDifferControl.
        /// RefreshFileBackgroundColor reads the settings through it, so differControl cannot be
        /// null here.
        /// </summary>
        public void InitializeControl(IDifferControl differControl)
        {
            mFileDifferControl = differControl;
            mFilesPropertyPanel.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            mFilesPropertyPanel.GridLines = true;
            mFilesPropertyPanel.MultiSelect = false;
            mFilesPropertyPanel.AlternateColumnShading = true;
            RefreshFileBackgroundColor();
        }

        /// <summary>
        /// With the root object cleared the grid shows no rows, and NumberOfFilesDiffed cannot be
        /// read until SetFileInfo supplies a list again.
        /// </summary>
        public void ClearDifferencesInfo()
        {
            mRootDiff = null;
            mFilesToDiffFileHolderList = null;
            mFilesPropertyPanel.RootObject = null;
        }

        /// <summary>
        /// After this, any call that touches mFilesPropertyPanel or mFileDifferControl throws, so
        /// it is only for shutdown.
        /// </summary>
        public void CleanupForExit()
        {
            ClearDifferencesInfo();
            mFilesPropertyPanel = null;
            mFileDifferControl = null;
        }

        /// <summary>
        /// Columns are looked up by ID, so the conditions here repeat those in SetFileInfo to read
        /// Deletions and IgnoredChanges only when they were added. For example, with two files, no
        /// merge file and TreatFirstFileAsBaseForTwoWay off, numFiles is 2, no Deletions column
        /// exists and that setting keeps its old value. Nothing is saved when the grid has no
        /// columns or no file list.
        /// </summary>
        public void SaveColumnWidths(FileDifferSettingsFile settingsFile)
        {
            if (mFilesPropertyPanel.Columns.Count > 0
              && mFilesToDiffFileHolderList != null)
            {
                int numFiles = mFilesToDiffFileHolderList.Count;
                if (MergedFileHolder != null)
                {
                    ++numFiles;
                }

                settingsFile.FilenameColumnWidth = mFilesPropertyPanel.Columns.GetColumnById((int)FileData.ColumnID.Filename).Width;
                settingsFile.FileFormatVerColumnWidth = mFilesPropertyPanel.Columns.GetColumnById((int)FileData.ColumnID.FileFormatVersion).Width;
                settingsFile.ValueChangesColumnWidth = mFilesPropertyPanel.Columns.GetColumnById((int)FileData.ColumnID.Changes).Width;
                settingsFile.InsertionsColumnWidth = mFilesPropertyPanel.Columns.GetColumnById((int)FileData.ColumnID.Insertions).Width;
                if (numFiles > 2 || mFileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay)
                {
                    settingsFile.DeletionsColumnWidth = mFilesPropertyPanel.Columns.GetColumnById((int)FileData.ColumnID.Deletions).Width;
                }
                if (mFileDifferControl.FileDifferPrevBuildIgnoreFlag != 0)
                {
                    settingsFile.IgnoredChangesColumnWidth = mFilesPropertyPanel.Columns.GetColumnById((int)FileData.ColumnID.IgnoredChanges).Width;
                }
            }
        }

        /// <summary>
        /// Rebuilds the columns in a fixed display order: file, value changes, insertions, then
        /// Deletions when there are more than two files including the merge file (or base mode in
        /// two-way), then IgnoredChanges when the ignore flag is nonzero, and file format version
        /// last. For example, two inputs plus a merge file give numFiles 3 and add Deletions. A
        /// null list only clears the grid. Colors are refreshed in both cases.
        /// </summary>
        public void SetFileInfo(IList<DifferFileHolder> filesToDiffFileHolderList, FileDifferSettingsFile settingsFile)
        {
            mFilesToDiffFileHolderList = filesToDiffFileHolderList;
            if (filesToDiffFileHolderList != null)
            {
                int numFiles = mFilesToDiffFileHolderList.Count;
                if (MergedFileHolder != null)
                {
                    ++numFiles;
                }

                mFilesPropertyPanel.Columns.Clear();
                mFilesPropertyPanel.Columns.Add(Translator.Translate("FILE_COLUMN"), settingsFile.FilenameColumnWidth, true, (int)FileData.ColumnID.Filename);
                mFilesPropertyPanel.Columns.Add(Translator.Translate("VALUE_CHANGES"), settingsFile.ValueChangesColumnWidth, true, (int)FileData.ColumnID.Changes);
                mFilesPropertyPanel.Columns.Add(Translator.Translate("INSERTIONS"), settingsFile.InsertionsColumnWidth, true, (int)FileData.ColumnID.Insertions);
                if (numFiles > 2 || mFileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay)
                {
                    mFilesPropertyPanel.Columns.Add(Translator.Translate("DELETIONS"), settingsFile.DeletionsColumnWidth, true, (int)FileData.ColumnID.Deletions);
                }
                if (mFileDifferControl.FileDifferPrevBuildIgnoreFlag != 0)
                {
                    mFilesPropertyPanel.Columns.Add(Translator.Translate("IGNORED_CHANGES"), settingsFile.IgnoredChangesColumnWidth, true, (int)FileData.ColumnID.IgnoredChanges);
                }
                mFilesPropertyPanel.Columns.Add(Translator.Translate("FILE_FORMAT_VER"), settingsFile.FileFormatVerColumnWidth, true, (int)FileData.ColumnID.FileFormatVersion);

                // The merge file becomes the root's own File, which is how FileListData knows to
                // add a merge row.
                var mergeFile = (MergedFileHolder != null) ? MergedFileHolder.FileObject : null;
                mFilesPropertyPanel.RootObject = new FileListData(mFilesToDiffFileHolderList, mergeFile, this);

                // The splitter is moved so that the files area is one pixel taller than the grid's
                // ideal height.
                mFileDifferControl.FilesAndDiffsSplitterDistance = mFilesPropertyPanel.IdealHeight + 1;
            }
            else
            {
                mFilesPropertyPanel.RootObject = null;
            }
            RefreshFileBackgroundColor();
        }

        #endregion

        /// <summary>
        /// Uses the dictionary indexer, which throws KeyNotFoundException for any role other than
        /// the four added by RefreshFileBackgroundColor.
        /// </summary>
        public Color GetFileBGColor(DifferSourceFiles sourceFile)
        {
            return mFileColors[sourceFile];
        }

        public void RefreshFileBackgroundColor()
        {
            // The capacity of 4 matches the four roles added below. Replacing the whole dictionary
            // means a changed setting takes effect on the next paint.
            mFileColors = new Dictionary<DifferSourceFiles, Color>(4);
            mFileColors.Add(DifferSourceFiles.DifferSourceFileBase, Color.FromArgb(mFileDifferControl.DifferSettingsFile.BaseFileBackgroundColor));
            mFileColors.Add(DifferSourceFiles.DifferSourceFileFirst, Color.FromArgb(mFileDifferControl.DifferSettingsFile.File1BackgroundColor));
            mFileColors.Add(DifferSourceFiles.DifferSourceFileSecond, Color.FromArgb(mFileDifferControl.DifferSettingsFile.File2BackgroundColor));
            mFileColors.Add(DifferSourceFiles.DifferSourceFileMerge, Color.FromArgb(mFileDifferControl.DifferSettingsFile.MergedFileBackgroundColor));
            // Clears the row selection before the repaint that shows the new colors.
            mFilesPropertyPanel.SelectedRows.Clear();
            Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            mFilesPropertyPanel = new DragonNet.WndPropertyPanel();
            SuspendLayout();
            //
            // mFilesPropertyPanel
            //
            mFilesPropertyPanel.BackColor = SystemColors.Window;
            mFilesPropertyPanel.Dock = DockStyle.Fill;
            mFilesPropertyPanel.IndentLeafNodes = false;
            mFilesPropertyPanel.Location = new Point(0, 0);
            mFilesPropertyPanel.Name = "mFilesPropertyPanel";
            mFilesPropertyPanel.ScrollPosition = new Point(0, 0);
            mFilesPropertyPanel.ShowLines = false;
            mFilesPropertyPanel.Size = new Size(710, 126);
            mFilesPropertyPanel.TabIndex = 0;
            //
            // DifferFileLegendControl
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(mFilesPropertyPanel);
            Name = "DifferFileLegendControl";
            Size = new Size(710, 126);
            ResumeLayout(false);
        }

        #region FileListData Class

        /// <summary>
        /// One grid row per file, holding that file's role in the difference and the file object.
        /// FileListData derives from it to serve as the root row.
        /// </summary>
        class FileData : DragonNet.Data
        {
            /// <summary>
            /// These values are the column IDs passed when columns are added and matched in every
            /// callback. Their numeric order differs from the display order SetFileInfo uses.
            /// </summary>
            public enum ColumnID : int
            {
                Filename,
                FileFormatVersion,
                Changes,
                Insertions,
                Deletions,
                IgnoredChanges,
            }

            DifferSourceFiles mDifferSourceFile;
            PropertyObjectFile mFile;
            DifferFileLegendControl mFileLegendControl;

            public PropertyObjectFile File
            {
                get { return mFile; }
                set { mFile = value; }
            }

            public DifferFileLegendControl FileLegendControl => mFileLegendControl;

            public FileData(DifferFileLegendControl fileLegendControl, DifferSourceFiles differSourceFile, PropertyObjectFile file)
            {
                mDifferSourceFile = differSourceFile;
                mFileLegendControl = fileLegendControl;
                mFile = file;
            }

            /// <summary>
            /// Starts at 1, adds one in two-file mode, and adds one more for a locked file in
            /// two-file mode or on the merge row. For example, a locked file among two inputs gives
            /// 3; a locked merge row with three inputs gives 2; a locked base row with three inputs
            /// gives 1.
            /// </summary>
            short GetNumButtons()
            {
                short numButtons = 1;
                if (FileLegendControl.NumberOfFilesDiffed == 2) ++numButtons;
                if (mFile.Locked)
                {
                    if (FileLegendControl.NumberOfFilesDiffed == 2 || mDifferSourceFile == DifferSourceFiles.DifferSourceFileMerge)
                    {
                        ++numButtons;
                    }
                }
                return numButtons;
            }

            #region Overrides of Data

            public override DragonNet.PEChildCreatePolicy GetChildCreationPolicy()
            {
                // Rows are created only when the grid asks; a plain file row reports no children,
                // so each one is a leaf.
                return DragonNet.PEChildCreatePolicy.CC_POLICY_ONDEMAND;
            }

            public override int GetNumChildren()
            {
                return 0;
            }

            public override DragonNet.Data CreateChildData(int num)
            {
                return null;
            }

            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct)
            {
                DragonNet.InputWindow inputWindow = null;
                // Only the file column gets a custom label-style window built with GetNumButtons;
                // every other column gets null from this method.
                if (createStruct.ColumnID == (int)ColumnID.Filename)
                {
                    inputWindow = new DragonNet.VariableTextInputWindow(createStruct,
                      new DragonNet.TIWEditorArgs(false, false),
                      new DragonNet.TIWElementArgs(1, 1, GetNumButtons()),
                      DragonNet.VariableTextInputWindow.TextItemType.Label);
                }
                return inputWindow;
            }

            public override void MessageItem(ref DragonNet.TIWMsg msg)
            {
                // The element arguments here must match those given in CreateInputWindow so that
                // messages agree with the window that was built. Other columns go to the plain
                // text window sink.
                if (msg.ColumnID == (int)ColumnID.Filename)
                {
                    DragonNet.VariableTextInputWindow.GetSink().Message(ref msg, new DragonNet.TIWElementArgs((short)1, (short)1, GetNumButtons()));
                }
                else
                    DragonNet.TextInputWindow.GetSink().Message(ref msg);
            }

            /// <summary>
            /// Called when an input window generates an event.
            /// </summary>
            public override void InputWindowEvent(DragonNet.TIWEvent iwEvent)
            {
                if (iwEvent.ColumnID == (int)ColumnID.Filename)
                {
                    if (iwEvent.Event == DragonNet.EventType.ButtonClick)
                    {
                        bool forceUpdate = false;
                        // The base button opens files for this row's role, passed to OpenNewFiles
                        // as its integer value.
                        if (iwEvent.ControlID == DragonNet.ElementId.kDgnButtonBase)
                        {
                            FileLegendControl.FileDifferControl.OpenNewFiles(false, (int)mDifferSourceFile);
                        }
                        else if (iwEvent.ControlID == DragonNet.ElementId.kDgnButton1)
                        {
                            // In two-file mode this button saves the holder, and only if the user
                            // modified it; otherwise it opens the lock/unlock dialog, and a true
                            // result forces a full view update.
                            if (FileLegendControl.NumberOfFilesDiffed == 2)
                            {
                                var fileHolder = FileLegendControl.FileDifferControl.GetFileHolder(mDifferSourceFile);
                                if (fileHolder.IsModifiedByUser)
                                {
                                    fileHolder.Save();
                                }
                            }
                            else
                            {
                                object pOptions = null;
                                if (FileLegendControl.FileDifferControl.Engine.DisplayLockUnlockDialog("", "", mFile.AsPropertyObject(), 0, ref pOptions))
                                {
                                    forceUpdate = true;
                                }
                            }
                            // After either action the views refresh and the panel's input window
                            // is recreated, so a changed lock or modified state can show.
                            FileLegendControl.FileDifferControl.RefreshViews(forceUpdate);
                            FileLegendControl.mFilesPropertyPanel.RecreateInputWindow(0);
                        }
                        else if (iwEvent.ControlID == (DragonNet.ElementId)22)  /* IconTextIconInputWindow RightIcon */
                        {
                            object pOptions = null;
                            // This control always opens the lock/unlock dialog, whatever the file
                            // count.
                            if (FileLegendControl.FileDifferControl.Engine.DisplayLockUnlockDialog("", "", mFile.AsPropertyObject(), 0, ref pOptions))
                            {
                                forceUpdate = true;
                            }
                            FileLegendControl.FileDifferControl.RefreshViews(forceUpdate);
                            FileLegendControl.mFilesPropertyPanel.RecreateInputWindow(0);
                        }
                    }
                }
                // The base handler runs for every event, including those handled above.
                base.InputWindowEvent(iwEvent);
            }

            public override void GetImages(DragonNet.TIWImageArgs args)
            {
                // With -1, as IndexOfKey returns for a missing key, the image list stays null and
                // no index is added.
                int imageIndex = -1;
                args.ImageList = null;

                if (args.ColumnID == (int)ColumnID.Filename)
                {
                    if (args.ControlID == DragonNet.ElementId.kDgnButtonBase)
                    {
                        imageIndex = TSImages.ImageList.Images.IndexOfKey(@"NI_UIControls\open_seqfile.ico");
                    }
                    else if (args.ControlID == DragonNet.ElementId.kDgnButton1) /* IconTextButtonInputWindow Button*/
                    {
                        // In two-file mode this button shows a save image; otherwise it shows an
                        // unlock image, matching the action InputWindowEvent takes.
                        if (FileLegendControl.NumberOfFilesDiffed == 2)
                        {
                            imageIndex = TSImages.ImageList.Images.IndexOfKey(@"NI_UIControls\file_save.ico");
                        }
                        else
                        {
                            imageIndex = TSImages.ImageList.Images.IndexOfKey(@"NI_FileDiffer\Unlock.ico");
                        }
                    }
                    else if (args.ControlID == (DragonNet.ElementId)22) /* IconTextIconInputWindow RightIcon */
                    {
                        imageIndex = TSImages.ImageList.Images.IndexOfKey(@"NI_FileDiffer\Unlock.ico");
                    }
                    else if (args.ControlID == DragonNet.ElementId.kDgnImageBase)
                    {
                        // The file-type icon is chosen from the file's type, and any type not
                        // listed falls back to a generic file icon.
                        switch (mFile.FileType)
                        {
                            case PropertyObjectFileTypes.FileType_SequenceFile:
                                imageIndex = TSImages.ImageList.Images.IndexOfKey(@"ni_seqfile.ico");
                                break;
                            case PropertyObjectFileTypes.FileType_TypePaletteFile:
                                imageIndex = TSImages.ImageList.Images.IndexOfKey(@"typedef.ico");
                                break;
                            case PropertyObjectFileTypes.FileType_StationGlobalsFile:
                                imageIndex = TSImages.ImageList.Images.IndexOfKey(@"ni_globals.ico");
                                break;
                            case PropertyObjectFileTypes.FileType_UsersFile:
                                imageIndex = TSImages.ImageList.Images.IndexOfKey(@"ni_user.ico");
                                break;
                            default:
                                imageIndex = TSImages.ImageList.Images.IndexOfKey(@"ni_file.ico");
                                break;
                        }
                    }
                }

                if (imageIndex > 0)
                {
                    args.ImageList = TSImages.ImageList;
                    args.ImageIndices.Add(imageIndex);
                }
            }

            /// <summary>
            /// The out parameters are set before the early return because C# requires them on every
            /// path; other columns take the base defaults.
            /// </summary>
            public override Color GetBackgroundColor(int columnId, out bool useHatchBrush, out System.Drawing.Drawing2D.HatchStyle hatchStyle)
            {
                if (columnId == (int)ColumnID.Filename)
                {
                    useHatchBrush = false;
                    hatchStyle = System.Drawing.Drawing2D.HatchStyle.OutlinedDiamond;
                    // Because && binds tighter than ||, this reads as (two files and not base
                    // mode) or row above 0. In plain two-way every file cell is colored, while in
                    // three-way or base mode row 0, the base file, keeps the default background.
                    if (FileLegendControl.NumberOfFilesDiffed == 2 && !FileLegendControl.FileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay || GetRow() > 0)
                        return FileLegendControl.GetFileBGColor(mDifferSourceFile);
                } return base.GetBackgroundColor(columnId, out useHatchBrush, out hatchStyle);
            }

            public override string GetStringValue(DragonNet.TIWValueArgs args)
            {
                // Button tooltips are decided by control ID before the column is checked, and each
                // is marked to show at the cursor.
                if (args.ControlID == DragonNet.ElementId.kDgnButtonBase)
                {
                    args.ValueContext = DragonNet.ValueContext.ToolTipValue_ShowAtCursor;
                    return FileLegendControl.Translator.Translate("OPEN_FILE_DIALOG");
                }
                else if (args.ControlID == DragonNet.ElementId.kDgnButton1)
                {
                    args.ValueContext = DragonNet.ValueContext.ToolTipValue_ShowAtCursor;
                    if (FileLegendControl.NumberOfFilesDiffed == 2)
                    {
                        return FileLegendControl.Translator.Translate("SAVE_MODIFIED_FILE");
                    }
                    else
                    {
                        return FileLegendControl.Translator.Translate("UNLOCK_FILE");
                    }
                }
                else if (args.ControlID == (DragonNet.ElementId)22)  /* IconTextIconInputWindow RightIcon */
                {
                    args.ValueContext = DragonNet.ValueContext.ToolTipValue_ShowAtCursor;
                    return FileLegendControl.Translator.Translate("UNLOCK_FILE");
                }

                int row = GetRow();
                if (args.ColumnID == (int)ColumnID.Filename)
                {
                    string filename = FileLegendControl.FileDifferControl.GetFileName(mDifferSourceFile);
                    filename += FileLegendControl.FileDifferControl.GetFileIndicators(mDifferSourceFile);
                    // The tooltip adds a line with the file's full path under the name and
                    // indicators.
                    if (args.ValueContext == DragonNet.ValueContext.ToolTipValue)
                    {
                        return filename + "\n" + mFile.Path;
                    }
                    else
                    {
                        return filename;
                    }
                }
                else if (args.ColumnID == (int)ColumnID.Changes)
                {
                    // Counts appear only once RootDiff is set, and in three-way or base mode the
                    // base row at index 0 stays blank. The same rule holds for deletions,
                    // insertions and ignored changes below.
                    if ((FileLegendControl.RootDiff != null && (FileLegendControl.NumberOfFilesDiffed == 2 || row > 0)))
                    {
                        return FileLegendControl.RootDiff.GetNumberOfChanges(mDifferSourceFile).ToString();
                    }
                }
                else if (args.ColumnID == (int)ColumnID.Deletions)
                {
                    if ((FileLegendControl.RootDiff != null && (FileLegendControl.NumberOfFilesDiffed == 2 || row > 0)))
                    {
                        return FileLegendControl.RootDiff.GetNumberOfDeletions(mDifferSourceFile).ToString();
                    }
                }
                else if (args.ColumnID == (int)ColumnID.Insertions)
                {
                    if ((FileLegendControl.RootDiff != null && (FileLegendControl.NumberOfFilesDiffed == 2 || row > 0)))
                    {
                        return FileLegendControl.RootDiff.GetNumberOfInsertions(mDifferSourceFile).ToString();
                    }
                }
                else if (args.ColumnID == (int)ColumnID.IgnoredChanges)
                {
                    if ((FileLegendControl.RootDiff != null && (FileLegendControl.NumberOfFilesDiffed == 2 || row > 0)))
                    {
                        return FileLegendControl.RootDiff.GetNumberOfIgnoredChanges(mDifferSourceFile).ToString();
                    }
                }
                else if (args.ColumnID == (int)ColumnID.FileFormatVersion)
                {
                    if ((FileLegendControl.RootDiff != null))
                    {
                        string formatVersion = "";
                        // The version is read from disk when the path exists. Otherwise, outside
                        // two-file mode, row 3 shows the engine's own version; in FileListData's
                        // child order that is the merge row when three inputs are diffed. Any
                        // other case returns an empty string.
                        if (System.IO.File.Exists(mFile.Path))
                        {
                            formatVersion = FileLegendControl.FileDifferControl.Engine.GetFileInformation(mFile.Path).GetFileFormatDisplayVersion();
                        }
                        else if (FileLegendControl.NumberOfFilesDiffed != 2 && row == 3)
                        {
                            formatVersion = FileLegendControl.FileDifferControl.Engine.VersionString;
                        }
                        return formatVersion;
                    }
                }

                return "";
            }

            #endregion
        }

        /// <summary>
        /// Root row of the grid: its own File is the merge file, or null when there is none, and
        /// its children are the input files followed by the merge file.
        /// </summary>
        class FileListData : FileData
        {
            IList<DifferFileHolder> mSeqFileHolderList;

            public FileListData(IList<DifferFileHolder> seqFileHolderList, PropertyObjectFile mergeFile, DifferFileLegendControl fileLegendControl)
              : base(fileLegendControl, DifferSourceFiles.DifferSourceFileBase, mergeFile)
            {
                mSeqFileHolderList = seqFileHolderList;
            }

            #region Overrides of Data

            public override int GetNumChildren()
            {
                // One child per input file, plus one when a merge file exists; for example, three
                // inputs and a merge give 4.
                int numChildren = mSeqFileHolderList.Count;
                if (File != null)
                    ++numChildren;

                return numChildren;
            }

            public override DragonNet.Data CreateChildData(int num)
            {
                PropertyObjectFile file;
                DifferSourceFiles differSourceFile;
                // True exactly when there are two inputs, which switches the role mapping used
                // below.
                bool numFiles = mSeqFileHolderList.Count == 2;
                if (num < mSeqFileHolderList.Count)
                {
                    file = mSeqFileHolderList[num].FileObject;
                    if (num == 0)
                    {
                        // With two inputs, rows 0 and 1 are First and Second. Otherwise they are
                        // Base and First, and every later input row is Second. For example, three
                        // inputs and a merge map to Base, First, Second, Merge.
                        differSourceFile = numFiles ? DifferSourceFiles.DifferSourceFileFirst : DifferSourceFiles.DifferSourceFileBase;
                    }
                    else if (num == 1)
                    {
                        differSourceFile = numFiles ? DifferSourceFiles.DifferSourceFileSecond : DifferSourceFiles.DifferSourceFileFirst;
                    }
                    else
                        differSourceFile = DifferSourceFiles.DifferSourceFileSecond;
                }
                else
                {
                    // Any index past the input files is the merge row, built from this root's
                    // File.
                    file = File;
                    differSourceFile = DifferSourceFiles.DifferSourceFileMerge;
                }
                return new FileData(FileLegendControl, differSourceFile, file);
            }

            #endregion
        }

        #endregion
    }
}
