using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using Infragistics.Win;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    // DifferFileHolder supports PropertyObjectFiles for use in the Differ. The FileObject is not
    // actually a complete file. It is the contents of property object which only uses the
    // xml format of a file to edit.
    public sealed class DifferFileHolder : FileHolderBase
    {
        private int mChangeCountAfterLoadingFiles;
        private bool mDiffingTwoFilesOnly;  // If a file is reolading, do not show note since differ is not diffing a disk file
        private bool mMergeTypesWhenReloadingFile; // For Dev/Debug builds, we don't want to merge types when reloading a file.
        private DateTime mDiskFileModTimeWhenPromptedToLoadModified; // Records disk file modification time when we last prompted user about lost changes.
        private PropertyObjectFile mFile; // Serves as the base implementation of server file
        private bool mIsMergedFileFirstSaved; // records whether the merged file has been saved or not. 
        /// <summary>
        /// Stays -1 unless the loaded data carried the unsaved-file attribute. A non-negative value
        /// means the file had no disk identity when it was handed to the differ.
        /// </summary>
        private int mUnsavedFileID = -1;
        public int UnsavedFileID
        {
            get => mUnsavedFileID;
        }
        public bool IsMergedFileFirstSaved { get => mIsMergedFileFirstSaved; set => mIsMergedFileFirstSaved = value; }
        /// <summary>
        /// The file must not be null. The change count is recorded before anything else reads or
        /// edits the file, so the baseline exists even if the client never calls
        /// RecordChangeCountAfterLoadingFiles.
        /// </summary>
        public DifferFileHolder(ITSApplication app, ITSDocument doc, PropertyObjectFile file, bool mergeTypesWhenReloadingFile, bool diffingTwoFilesOnly) : base(app, doc)
        {
            Debug.Assert(file != null);
            mFile = file;
            RecordChangeCount(); // Initialize this so that we know when changes have been made after loading files.
            mMergeTypesWhenReloadingFile = mergeTypesWhenReloadingFile;
            mDiffingTwoFilesOnly = diffingTwoFilesOnly;
            // See if it is an unsaved file.
            PropertyObject dataRef = file.AsPropertyObject().GetPropertyObject("Data", (int)PropertyOptions.PropOption_NoOptions);
            if (dataRef.HasAttributes)
            {
                PropertyObject attributes = dataRef.Attributes;
                if (attributes.Exists("NI_TS_UNSAVED_FILE_ID", (int)PropertyOptions.PropOption_NoOptions))
                {
                    // The attribute is read and then deleted, so later change checks and saves
                    // never see it. A second construction on the same file would therefore leave
                    // the ID at -1.
                    mUnsavedFileID = (int)attributes.GetValNumber("NI_TS_UNSAVED_FILE_ID", (int)PropertyOptions.PropOption_NoOptions);
                    attributes.DeleteSubProperty("NI_TS_UNSAVED_FILE_ID", (int)PropertyOptions.PropOption_NoOptions);
                }
            }
        }
        // Call this after the client has read the file. This way, we don't consider changes made when
        // reading the file as a modification.
        public void RecordChangeCountAfterLoadingFiles()
        {
            // Reading the files bumps the change count. Taking the baseline here means that
            // loading alone never makes IsModifiedByUser true.
            mChangeCountAfterLoadingFiles = FileObject.ChangeCount;
        }

        public override bool IsModifiedByUser
        {
            get
            {
                // Note that the base call checks internal flags whether we should ask user to save. We then check
                // here whether the document has been modified and ask userwhether unsaved changes should be saved.
                return base.IsModifiedByUser && FileObject.ChangeCount > mChangeCountAfterLoadingFiles;
            }
        }

        public override PropertyObjectFile FileObject
        {
            get => mFile;
        }

        private SequenceFile SequenceFile
        {
            get => FileObject as SequenceFile;
        }

        // See if the file is a process model or environment file.
        public override string FileExtension
        {
            get
            {
                if (mFile != null)
                {
                    return Path.GetExtension(mFile.Path);
                }
                else
                {
                    return base.FileExtension;
                }
            }
        }

        // Prompt the user to reload from the disk if the file has been modified.
        public override bool ReloadIfModifiedDiskFile(ReloadOptions reloadOptions)
        {
            bool fileReloaded = false, promptNoPrompt = false;
            // This option determines whether we should reload regardless of whether file has been modified.
            bool reloadIfModified = ((reloadOptions & ReloadOptions.ReloadDocIfModified) != 0);
            // Forces the prompt even when the disk file is unchanged, but only when the caller
            // asked for it and the user has edits that would be lost.
            bool reloadRegardless = reloadIfModified && IsModifiedByUser;
            string msg;
            PropertyObjectFile file = FileObject;
            if (file != null && (file.IsDiskFileModified != 0 || reloadRegardless))
            {
                // Disk file is newer
                string filePath = file.Path;
                DateTime diskModDate = TSPath.GetFileModificationTime(filePath);
                // Only prompt if this is a different change than the last time we prompted (hopefully, at least as far
                // as the practical level of user interaction is concerned).
                if (diskModDate != mDiskFileModTimeWhenPromptedToLoadModified || reloadRegardless)
                {
                    if (file.IsModifiedByUser)
                        msg = MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "PROMPT_LOAD_MODIFIED_DISK_FILE_MODIFIED");
                    else
                        msg = MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "PROMPT_LOAD_MODIFIED_DISK_FILE");
                    msg = msg.Replace("%1", filePath);
                    MessageBoxIcon icon = MessageBoxIcon.Question;
                    // When more than two files are involved, the note and the warning icon tell
                    // the user that the reload affects the diff they are looking at.
                    if (!mDiffingTwoFilesOnly)
                    {
                        msg += "\n\n" + MiscUtil.RString(Engine, "FILE_DIFFER", "FILE_RELOADING_NOTE");
                        icon = MessageBoxIcon.Warning;

                    }
                    promptNoPrompt = MessageBox.Show(msg, MiscUtil.RString(Engine, "FILE_DIFFER", "DIFFER_APP_CAPTION"), MessageBoxButtons.YesNo, icon, MessageBoxDefaultButton.Button1) == DialogResult.Yes;
                }

                if (promptNoPrompt) // We have a file updated on disk and its changes should be loaded
                {
                    try
                    {
                        // Reload the file.
                        using (new AutoWaitCursor())
                        {
                            const int open_file_as_property_object = 1; // This is an option we have to pass to ReadPropertyObjectFile to load property object.
                            bool fileWasReloaded;
                            // Type conflicts always keep the old types with a warning. When
                            // merging on reload is disabled, the variants-to-strings and
                            // variables-collection options are added as well.
                            TypeConflictHandlerTypes typeConflictHandling = mMergeTypesWhenReloadingFile ? TypeConflictHandlerTypes.TCHT_UseOldTypesWithWarning : TypeConflictHandlerTypes.TCHT_ConvertVariantsToStrings | TypeConflictHandlerTypes.TCHT_UseOldTypesInVariablesCollections | TypeConflictHandlerTypes.TCHT_UseOldTypesWithWarning;
                            PropertyObjectFile newFile = Engine.ReadPropertyObjectFile(filePath, out fileWasReloaded, typeConflictHandling, open_file_as_property_object);
                            // fileWasReloaded being true is treated as failure, the same as
                            // getting null back. In either case mFile keeps the previous object.
                            if (fileWasReloaded || null == newFile)
                            {
                                string s = MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "FAILED_TO_RELOAD_FILE");
                                s = s.Replace("%1", filePath);
                                MessageBox.Show(s);
                            }
                            else
                            {
                                mFile = newFile;
                                // The window will be updated automatically since the window data is bound to the sequence file object.
                                // Update the window caption in case the name of the sequence file has been changed.
                                UpdateCaption();
                                fileReloaded = true;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        MiscUtil.DisplayException(Engine, exception);
                    }
                }
                // Recorded whether the user said yes or no and whether the reload failed. This is
                // what suppresses repeat prompts for the same disk timestamp.
                mDiskFileModTimeWhenPromptedToLoadModified = diskModDate; // Record this even if already at latest disk modification so we keep asking for data loss.
            }
            return fileReloaded;
        }

        public override bool CurrentUserHasSavePrivilege
        {
            get
            {
                bool hasPrivilege = Engine.CurrentUserHasPrivilege("SaveSequenceFiles");
                // Process model files need EditProcessModelFiles on top of the general privilege.
                // Other file types, and non-sequence files, need only the general one.
                if (hasPrivilege && SequenceFile != null && SequenceFile.SequenceFileType == SequenceFileTypes.SF_ProcessModel)
                    hasPrivilege = Engine.CurrentUserHasPrivilege("EditProcessModelFiles");
                return hasPrivilege;
            }
        }

        public override bool CurrentUserHasEditPrivilege
        {
            get
            {
                bool hasPrivilege = Engine.CurrentUserHasPrivilege("EditSequenceFiles");
                if (hasPrivilege && SequenceFile != null && SequenceFile.SequenceFileType == SequenceFileTypes.SF_ProcessModel)
                    hasPrivilege = Engine.CurrentUserHasPrivilege("EditProcessModelFiles");
                return hasPrivilege;
            }
        }

        protected override bool InternalSave(bool saveAs)
        {
            // The old path, display name and watch expressions are captured before
            // base.InternalSave runs.
            string oldFilePathName = FileObject.Path;
            string oldDisplayName = FileObject.DisplayName;
            bool hadPathName = (oldFilePathName != String.Empty);
            WatchExpressions watchExpressions = FileObject is SequenceFile ? Engine.GetWatchExpressions(FileObject as SequenceFile, null, (int)PropertyOptions.PropOption_NoOptions) : null;
            bool savedSuccessfully = base.InternalSave(saveAs);
            if (savedSuccessfully && FileObject is SequenceFile)
            {
                if (saveAs)
                {
                    if (FileObject.Path != null && FileObject.Path.Length > 0)
                    {
                        // WatchExpression scope is linked to the path of the sequence file.
                        // It is important to copy over watch expressions for current file
                        // if name changes.
                        if (oldFilePathName != FileObject.Path)
                        {
                            // Update path name on document interface.
                            if (Document != null)
                                Document.OnPathChangedBySaveAs(oldFilePathName);
                            // When the file had a previous path, the expressions are cloned so the
                            // originals stay attached to the old file. An unnamed file moves its
                            // own expressions to the new path.
                            if (hadPathName)
                                watchExpressions = watchExpressions.Clone(true);
                            // Clear out watch expressions of the new file and
                            // left the one from the loaded file in place.
                            Engine.GetWatchExpressions(FileObject as SequenceFile, null, (int)PropertyOptions.PropOption_NoOptions).Clear();
                            // Client sequence file and scope must get redirected to new file.
                            foreach (WatchExpression we in watchExpressions)
                            {
                                we.ClientSequenceFile = FileObject.Path;
                                // Watch expressions on a file that was never saved are scoped by
                                // display name rather than by path.
                                string oldScope = hadPathName ? oldFilePathName : oldDisplayName;
                                if (we.SequenceFileScope == oldScope)
                                    we.SequenceFileScope = FileObject.Path;
                            }
                        }
                    }
                }
            }
            // Runs whether or not the save succeeded.
            mApp.RefreshAllViews(null, 0);
            return savedSuccessfully;
        }

        // Performs the physical write of the given file.
        public override bool WriteFile(string pathName, WriteFileFormat writeFormat, out bool userCancelled)
        {
            bool success = false;
            success = WriteFile_Internal(pathName, writeFormat, out userCancelled);
            // Keeps asking for a new name until a write succeeds or the user backs out. An
            // access-denied error sets userCancelled, which ends the loop.
            while (!success && !userCancelled)
            {
                if (!PromptForSaveFileName(ref pathName, ref writeFormat))
                    userCancelled = true;
                else
                    success = WriteFile_Internal(pathName, writeFormat, out userCancelled);
            }
            return success;
        }

        private bool WriteFile_Internal(string pathName, WriteFileFormat writeFormat, out bool userCancelled)
        {
            userCancelled = false;
            using (new AutoWaitCursor())
            {
                // Record current path incase of failure.
                string oldPath = FileObject.Path;
                bool fileExists = File.Exists(pathName);
                // An empty current path never counts as the same file, so the stale and
                // custom-file checks only apply when overwriting the file's own location.
                bool sameFile = oldPath != "" && TSPath.PathEquals(oldPath, pathName);

                if (fileExists)
                {
                    // Make sure the user wants to save over the newer version.
                    if (sameFile)
                    {
                        // In case when we are merging two files we do not want to ask user about staleness since such files will always be seen as stale
                        if (!IsMergedFileFirstSaved)
                        {
                            if (FileObject.IsDiskFileModified != 0)
                            {
                                // Ask the user if they want to save stale file again
                                if (MessageBox.Show(MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "PROMPT_SAVE_STALE_FILE").Replace("%1", pathName), mApp.MessageBoxCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.No)
                                    return false;
                            }
                        }
                        IsMergedFileFirstSaved = false;
                        // Now make sure they want to save over a custom file
                        if (Engine.GetFileInformation(pathName).IsCustomFile)
                        {
                            // The user is told about the custom file and the save is abandoned.
                            // Pressing OK counts as a cancel.
                            if (MessageBox.Show(MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "SAVING_CUSTOM_SEQUENCE_FILE"), mApp.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.OK)
                            {
                                userCancelled = true;
                                return false;
                            }
                        }
                    }
                }
                try
                {
                    // The path is set before writing because WriteFile uses it. On a COM failure
                    // the old path is restored so the object keeps its earlier identity.
                    FileObject.Path = pathName;
                    FileObject.WriteFile(writeFormat);
                    UpdateCaption();
                }
                catch (System.Runtime.InteropServices.COMException e)
                {
                    FileObject.Path = oldPath;
                    // See if this is an "access denied" error.
                    if (e.ErrorCode != -17604)
                    {
                        MiscUtil.DisplayException(Engine, e);
                        // A licensing failure also cancels after the error is shown, because
                        // choosing another name would not help.
                        if (e.Message.Contains(MiscUtil.RString(Engine, "ERR_DESCR", "NO_LICENSE_FOR_OPERATION")))
                            userCancelled = true;
                    }
                    else
                        userCancelled = true; // User has to choose Save As, which will manifest into WriteFileAs call with userCancelled = false
                    return false;
                }
                return true;
            }
        }
    }
}
