/*
 * Manages one loaded file for the editor: derived classes supply the file object, the writer, the
 * privilege checks and the reload logic, and this class builds saving, edit gating, captions and
 * change tracking on top of them. Saving runs from Save or SaveAs through CheckSavePrivilege into
 * InternalSave, which unlocks the file if needed, checks for newer types, optionally asks for a
 * name, then writes or translates and finally relocks. Change tracking compares a recorded change
 * count against the file's live count. CanEdit answers without any UI, while PrepareToEdit may
 * show messages and run checkout and unlock dialogs. Most members treat a null FileObject as "no
 * file" and return a neutral default.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using AnalyzerUI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using Win32Interop;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Base class that represent a single file (sequence file or list file).
    /// </summary>
    public abstract class FileHolderBase : ITSFileHolder
    {
        /// <summary>
        /// Static flag shared by every holder; while it is true, CanEdit returns false for all
        /// files before any other check runs.
        /// </summary>
        public static bool sInsertingStep = false;

        /// <summary>
        /// Backs PromptForCheckout and starts as true.
        /// </summary>
        private bool mPromptForCheckout = true;
        /// <summary>
        /// Snapshot of FileObject.ChangeCount taken by RecordChangeCount. It starts at 0, so
        /// ChangeCountIncremented is true before the first recording whenever the file's count is
        /// nonzero.
        /// </summary>
        private int mChangeCount = 0;
        /// <summary>
        /// May be null, in which case UpdateCaption, RefreshViews and the unlock refresh in
        /// PrepareToEdit do nothing.
        /// </summary>
        private ITSDocument mTSDocument;
        protected ITSApplication mApp;


        #region Abstract Properties and Methods
        /// <summary>
        /// May be null, and most members check for that. AddUsedTypes, InternalSave,
        /// GetInitialFileNameForSaveAs and both FindFileHolder overloads dereference it directly,
        /// so they require a loaded file.
        /// </summary>
        public abstract NationalInstruments.TestStand.Interop.API.PropertyObjectFile FileObject { get;  }

        /// <summary>
        /// InternalSave calls this for formats whose numeric value is at most
        /// mMinValueForReverseTranslator. It must return whether the write succeeded and set
        /// userCancelled.
        /// </summary>
        public abstract bool WriteFile(string pathName, NationalInstruments.TestStand.Interop.API.WriteFileFormat writeFormat, out bool userCancelled);

        public abstract bool CurrentUserHasEditPrivilege { get; }
        public abstract bool CurrentUserHasSavePrivilege { get; }

        public abstract bool ReloadIfModifiedDiskFile(ReloadOptions reloadOptions);
        #endregion
        

        protected FileHolderBase(ITSApplication app, ITSDocument document)
        {
            mApp = app;
            mTSDocument = document;
        }

        public NationalInstruments.TestStand.Interop.API.Engine Engine
        {
            get
            {
                return mApp.Engine;
            }
        }

        public virtual bool IsReadOnly
        {
            get			
            {
                bool isReadOnly = false;
                if ( FileObject != null )
                {
                    isReadOnly = FileObject.IsDiskFileReadOnly;
                }
                return isReadOnly;
            }
        }

        public virtual bool IsModified
        {
            get 
            {
                bool isModified = false;
                if ( FileObject != null )
                {
                    isModified = FileObject.IsModified;
                }
                return isModified;
            }
        }

        public virtual bool IsModifiedByUser
        {
            get 
            {
                bool isModifiedByUser = false;
                if ( FileObject != null )
                {
                    isModifiedByUser = FileObject.IsModifiedByUser;
                }
                return isModifiedByUser;
            }
        }

        public string FilePath
        {
            get 
            {
                if ( FileObject != null )
                    return FileObject.Path;
                return null;
            }
        }

        /// <summary>
        /// Returns true only when InternalSave reports a write. With no file object it returns
        /// false and does nothing else.
        /// </summary>
        public virtual bool Save()
        {
            bool saved = false;
            if ( FileObject != null ) 
            {
                bool userCancelled = false;
                string pathName = FileObject.Path;

                // IsReadOnly is read after this call, so the read-only state reflects whatever the
                // checkout did to the file.
                SourceControl.CheckOutFileForEditingIfNeeded(mApp, this);
                bool isFileReadOnly = this.IsReadOnly;
                if ( CheckSavePrivilege() )
                {
                    // The warning is shown only when the file is read-only and save-as is allowed.
                    // Choosing OK leads to the save-as dialog below, and Cancel ends the save with
                    // false.
                    if ( isFileReadOnly && this.CanSaveAs() )
                        userCancelled = (MessageBox.Show( MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "FILE_IS_READ_ONLY").Replace("%1", pathName), 
                                                          MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "SEQEDIT_DEF_CAPTION"), MessageBoxButtons.OKCancel, 
													      MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) != DialogResult.OK);

                    if ( !userCancelled )
                    {
                        // Example: a file never saved has an empty Path and goes to save-as. A
                        // read-only file whose user lacks save privilege never gets this far,
                        // because CheckSavePrivilege already failed. Every other case writes to
                        // the current path.
                        if ( this.CanSaveAs() && ( pathName == "" || isFileReadOnly ) )
                            saved = InternalSave(true);
                        else
                            saved = InternalSave(false);
                    }
                }
            }
            return ( saved );
        }

        /// <summary>
        /// Unlike Save, this skips the checkout and the read-only warning and always asks for a new
        /// name once the privilege check passes.
        /// </summary>
        public virtual  bool SaveAs()
        {
            bool saved = false;

            if ( CheckSavePrivilege() )
                saved = InternalSave(true);

            return ( saved );
        }

        /// <summary>
        /// Returns true when the window may close. An unmodified file closes without a prompt. A
        /// user without save privilege only gets an OK/Cancel discard prompt. Otherwise Yes closes
        /// only if Save succeeds, No discards the changes, and Cancel keeps the window open.
        /// </summary>
        public virtual bool SaveForCloseWindow()
        {
            if ( IsModified == true )
            {
                string message;
                if ( !CurrentUserHasSavePrivilege )
                {
                    message = MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "CLOSE_WITHOUT_SAVING_PROMPT");
                    return MessageBox.Show( message, MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "SEQEDIT_DEF_CAPTION"), 
															  MessageBoxButtons.OKCancel, MessageBoxIcon.Warning,
															  MessageBoxDefaultButton.Button1) == DialogResult.OK;
                }
                // Picks a different prompt when the modification came from the system rather than
                // the user.
                if ( !IsModifiedByUser )
                    message = MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "PROMPT_TO_SAVE_AUTO_MODIFIED_FILE_MSG");
                else
                    message = MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "PROMPT_TO_SAVE_MODIFIED_FILE_MSG");
                
                message = message.Replace("%1", this.DisplayName);
                DialogResult result = MessageBox.Show( message, MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "SEQEDIT_DEF_CAPTION"), 
														  MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
														  MessageBoxDefaultButton.Button1);
                switch ( result )
                {
                    case DialogResult.Yes:
                        if ( !Save() )
                        {
                            return false;
                        }
                        return true;
                    case DialogResult.No:
                        return true;
                    case DialogResult.Cancel:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Pairs with RecordChangeCount. Example: recorded 5 and the file now reports 7, so this
        /// returns true. With no file it returns false.
        /// </summary>
        public virtual bool ChangeCountIncremented()
        {
            return FileObject != null && mChangeCount != FileObject.ChangeCount;
        }

        public virtual void RecordChangeCount()
        {
            if ( FileObject != null )
            {
                mChangeCount = FileObject.ChangeCount;
            }    
        }

        /// <summary>
        /// Produces one description|pattern| pair. With the default extension the result is
        /// "(*.ini)|*.ini|", and an empty extension falls back to all files. PromptForSaveFileName
        /// appends the final separator.
        /// </summary>
        public virtual string FileFilter
        {
            get
            {
                string fileExtension = FileExtension;
                if ( !string.IsNullOrEmpty(fileExtension) )
                    return "(*"+fileExtension+")|*"+fileExtension+"|";
                else
                    return "(*.*)|*.*|";
            }
        }

        /// <summary>
        /// This default pairs with FileFormatForFilterIndex: the single filter at index 1 maps to
        /// the INI format. Derived classes should override both so that the index and the format
        /// map back to each other.
        /// </summary>
        public virtual int FilterIndexForFileFormat(WriteFileFormat writeFormat)
        {
            return 1;
        }

        public virtual WriteFileFormat FileFormatForFilterIndex(int index)
        {
            return WriteFileFormat.WriteFileFormat_Ini;
        }

        public virtual string FileExtension
        {
            get
            {
                return ".ini";
            }
        }

        /// <summary>
        /// Writes in place through FileObject.WriteFile, so pathName is not used here. One specific
        /// COM error code is treated as a user cancellation: userCancelled is set and no error is
        /// shown. Any other COM error is displayed.
        /// </summary>
        protected bool NoSaveAsWriteFileImpl(string pathName, WriteFileFormat writeFormat, out bool userCancelled)
        {
            using (new AutoWaitCursor())
            {
                userCancelled = false;
                if ( FileObject != null )
                {
                    try
                    {
                        FileObject.WriteFile(writeFormat);
                        UpdateCaption();
                        return true;
                    }
                    catch ( COMException e )
                    {
                        if (e.ErrorCode != -17604)
                            MiscUtil.DisplayException(Engine, e);
                        else
                            userCancelled = true;
                        return false;
                    }
                }
            }
            // Reached only with no file object, in which case nothing is written and success is
            // reported.
            return true;
        }

        public virtual string DisplayName
        {
            get
            {
                string displayName = "";
                if ( FileObject != null )
                    displayName = FileObject.DisplayName;
                return displayName;
            }
        }

        public virtual bool CanSave()
        {
            return FileObject != null && CurrentUserHasSavePrivilege;
        }

        public virtual bool CanSaveAs()
        {
            return FileObject != null && CurrentUserHasSavePrivilege;
        }

        public virtual void UpdateCaption()
        {
            if ( mTSDocument != null )
                mTSDocument.UpdateCaption();
        }

        public virtual string GetCaption(bool withFileState)
        {
            string s = "";
            if ( FileObject != null )
            {
                s = FileObject.DisplayName;
                if ( withFileState )
                    s += GetCaptionFileState();
            }
            return s;
        }

        /// <summary>
        /// User modification takes precedence over system modification, so at most one of those two
        /// indicators appears. Read-only and locked indicators are appended independently after it.
        /// Example: a user-modified, locked file gets the modified indicator followed by the locked
        /// indicator.
        /// </summary>
        public virtual string GetCaptionFileState()
        {
            string s = "";
            if ( FileObject != null )
            {
                if ( IsModifiedByUser )
                    s += MiscUtil.RString(Engine, "SEQEDIT_MISC", "MODIFIED_INDICATOR");
                else if ( IsModified )
                    s += MiscUtil.RString(Engine, "SEQEDIT_MISC", "NON_USER_MODIFIED_INDICATOR");

                if ( this.IsReadOnly )
                    s += MiscUtil.RString(Engine, "SEQEDIT_MISC", "READ_ONLY_INDICATOR");
                    
                if ( FileObject.Locked )
                    s += MiscUtil.RString(Engine, "SEQEDIT_MISC", "LOCKED_INDICATOR");
           }
           
            return s;
        }

        /// <summary>
        /// Causes all views of this file to be updated/repainted immediately.
        /// </summary>
        public virtual void RefreshViews(object objToExcludeFromRefreshing, RefreshInfoFlags flags )
        {
            if ( mTSDocument != null )
                mTSDocument.RefreshViews(objToExcludeFromRefreshing, flags);
        }

        /// <summary>
        /// Called when a file needs to become modified
        /// </summary>
        /// <remarks>
        /// Call this before any changes are made to a file.  Don't call this if user clicks
        /// on the node, but doesn't actually make any changes
        /// </remarks>
        public virtual void MarkAsModified()
        {
            // Incrementing the change count makes ChangeCountIncremented return true against any
            // earlier RecordChangeCount snapshot.
            if ( FileObject != null )
            {
                FileObject.IncChangeCount();
                UpdateCaption();
            }
        }

        public virtual bool PromptForCheckout
        {
            get { return mPromptForCheckout; }
            set { mPromptForCheckout = value; }
        }

        /// <summary>
        /// Add used types, if there are any.
        /// The PropertyObject attached to the file will be used if 'obj' is null.
        /// </summary>
        public virtual void AddUsedTypes(PropertyObject obj, TypeUsageList typesUsed)
        {
            // A null list adds the types found in obj, and a non-null list is merged into the
            // file's list. Views are refreshed only when the file's type list actually changed.
            bool typesUsedModified = false;

            if ( typesUsed == null )
            {
                typesUsedModified = FileObject.TypeUsageList.AddUsedTypes(obj);
            }
            else
            {
                typesUsedModified = FileObject.TypeUsageList.Union(typesUsed);
            }

            if ( typesUsedModified )
            {
                mApp.RefreshForAddUsedTypes(this);
            }
        }

        public ITSDocument Document
        {
            get
            {
                return mTSDocument;
            }
        }

        /// <summary>
        /// Returns whether this file can be edited.
        /// </summary>
        public virtual bool CanEdit(bool allowWhileExecuting)
        {
            //This if clause is a fix for Data Table overlay always bringing
            //back a prompt when choosing a 'Source File'.
            if (sInsertingStep)
                return false;

            //Make sure this file can be edited. (Is the file writable/checked out)
            bool result = SourceControl.ShowFileAsEditable(mApp, this);

            //Also make sure we are not analyzing the file
            if (result && Utilities.Analyzer != null )
                result = !Utilities.Analyzer.IsAnalyzingFile(FileObject);

            // These checks run only when editing during execution is not allowed. An executing
            // sequence file blocks editing, and the globals file, matched by Id, is editable only
            // while no executions are running.
            if ( result && allowWhileExecuting == false)
            {
                if ( FileObject is SequenceFile )
                    result = !(FileObject as SequenceFile).IsExecuting;

                if (FileObject != null && FileObject.Id == Engine.GlobalsFile.Id
                    && mApp.ApplicationManager != null)
                    result = mApp.ApplicationManager.Executions.NumRunning == 0;
            }
            return result;
        }

        /// <summary>
        /// Interactive counterpart of CanEdit. It returns true when there is no file. It shows an
        /// error if the file is executing and that is not allowed, or if the file is being
        /// analyzed. It then runs checkout and, for a locked file, offers the unlock dialog. If the
        /// checkout returns false, this returns false without showing a message of its own.
        /// </summary>
        public bool PrepareToEdit(bool allowWhileExecuting)
        {
            bool success = false;
            if ( FileObject != null )
            {
				if ( ( (FileObject as SequenceFile) == null || !(FileObject as SequenceFile).IsExecuting || allowWhileExecuting ) )
                {
                    //Make sure we are not analyzing the file
                    if (Utilities.Analyzer != null && Utilities.Analyzer.IsAnalyzingFile(FileObject))
                    {
                        MessageBox.Show(MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "EDIT_FAILED_ANALYZING"),
                            mApp.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else if ( SourceControl.CheckOutFileForEditingIfNeeded(mApp, this) )
                    {
					    if ( FileObject.Locked )
					    {
						    object isUnlocked = null;
						    if ( Engine.DisplayLockUnlockDialog(String.Empty, String.Empty, FileObject as PropertyObject,
															    0, ref isUnlocked)
                                 && mTSDocument != null )
						    {
                                // Since the file has been unlocked, need to refresh the panes so that they can be editable
                                mTSDocument.RefreshForFileUnlock();
						    }
					    }
					    // Success depends on the final lock state, so declining the unlock dialog
					    // leaves this false.
					    success = !FileObject.Locked;
                    }
				}
				else
					MessageBox.Show(MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "EDIT_FAILED_EXECUTING"),
									mApp.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
				success = true;
                
            return success;
        }

        /// <summary>
        /// Shows an error naming the file path when the user lacks save privilege. The path
        /// placeholder stays unreplaced when there is no file.
        /// </summary>
        protected bool CheckSavePrivilege()
        {
            bool result = this.CurrentUserHasSavePrivilege;
            if ( !result )
            {
                string title = MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "SEQEDIT_DEF_CAPTION");
                string message = MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "NO_PRIVS_TO_SAVE_FILE");

                if ( FileObject != null )
                    message = message.Replace("%1", FileObject.Path);

                MessageBox.Show( message, title, MessageBoxButtons.OK, MessageBoxIcon.Error );
            }
            return result;
        }

        /// <summary>
        /// Check for types that are newer than what we have in memory.
        /// </summary>
        /// <param name="file"></param>
        /// <returns>False if the user canceled the save operation.</returns>
        protected bool CheckForModifiedTypes(PropertyObjectFile file)
        {
            // Type version auto-increment is disabled for this check. A cancellation makes
            // InternalSave skip writing, and changed versions trigger a refresh of every view.
            bool canceled, versionsModified;
            file.CheckForModifiedTypes("", "", 0, TypeVersionAutoIncrement.TypeVersionAutoIncrement_Disable, 
                                        out canceled, out versionsModified);
            if ( canceled )
                return false;

            if ( versionsModified )
            {
                mApp.RefreshAllViews(null, 0);
            }

            return true;
        }

        /// <summary>
        /// A saved file keeps its full path. For an unsaved file the display name is cut at the
        /// first of #%;/\* and trimmed, then given the extension. Example: "MySeq #2" becomes
        /// "MySeq " after the cut, then "MySeq.ini" with the default extension.
        /// </summary>
        protected string GetInitialFileNameForSaveAs()
        {
            string initialFileName = FileObject.Path;
            if ( initialFileName == "" )
            {
                initialFileName = FileObject.DisplayName;

                int i = initialFileName.IndexOfAny("#%;/\\*".ToCharArray());
                if ( i >= 0 )
                    initialFileName = initialFileName.Substring(0, i);

				initialFileName = initialFileName.Trim();
                initialFileName += this.FileExtension;
            }
            return initialFileName;
        }

        /// <summary>
        /// The numeric flags are passed to the engine's file dialog unchanged. The filter index
        /// travels boxed in both directions: it is set from the current format and read back to
        /// choose the new format. Both ref parameters change only when the dialog is accepted.
        /// </summary>
        protected bool PromptForSaveFileName(ref string newName, ref WriteFileFormat writeFormat)
        {
            int flags = 64;
            flags |= 7299;
            int flags2 = 6;
            flags2 |= 2048;

            string s = this.FileFilter + "|";
            object filterIndex = FilterIndexForFileFormat(writeFormat);
            string[] pathNames, fileNames;
            object defaultExtension = Type.Missing;
            bool accepted = false;
            using (new AutoWaitCursor())
                accepted = Engine.DisplayFileDialog("", "", newName, out pathNames, out fileNames, flags, "", flags2,  s, Type.Missing, ref filterIndex, ref defaultExtension);
            if ( accepted )
            {
                // Only the first selected path is used.
                newName = pathNames[0];
                writeFormat = FileFormatForFilterIndex((int)filterIndex);
            }
            return accepted;
        }

        /// <summary>
        /// With saveAs false the target is the current path, and writeFormat keeps its INI starting
        /// value. Any exception from writing or translating propagates, but only after the finally
        /// block has restored the lock.
        /// </summary>
        protected virtual bool InternalSave(bool saveAs)
        {
            bool aborted = false;
            bool saved = false;
            string newName = "";
            WriteFileFormat writeFormat = WriteFileFormat.WriteFileFormat_Ini;
            using (new AutoWaitCursor())
            {
                bool fileWasUnlocked = false;
                if (FileObject.Locked)
                {
                    object isUnlocked = null;
                    using (new AutoWaitCursor())
                    {
                        // Refresh messages are suppressed while the unlock dialog is open. The
                        // finally block clears the flag even if the dialog throws.
                        mApp.IgnoreUIMsg_RefreshWindows = true;
                        try
                        {
                            Engine.DisplayLockUnlockDialog(MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "UNLOCK_FOR_SAVING"), String.Empty, FileObject as PropertyObject,
                                                            0, ref isUnlocked);
                        }
                        finally
                        {
                                mApp.IgnoreUIMsg_RefreshWindows = false;
                            }
                    }
                    // This is set whenever the file was locked on entry, even if the user declined
                    // to unlock. A file that is still locked fails the !Locked test below, so
                    // nothing is written.
                    fileWasUnlocked = true;
                }
                try
                {
                    if (!FileObject.Locked && CheckSavePrivilege() && CheckForModifiedTypes(FileObject))
                    {
                        if (saveAs)
                        {
                            newName = GetInitialFileNameForSaveAs();
                            if (!PromptForSaveFileName(ref newName, ref writeFormat))
                                aborted = true;
                        }
                        else
                            newName = FileObject.Path;
                        if (!aborted)
                        {
                            // Example: a format whose value is 1000 or less goes to WriteFile,
                            // while a value of 1001 or more is sent to the external translator.
                            if ((int)writeFormat <= mMinValueForReverseTranslator)
                            {
                                saved = WriteFile(newName, writeFormat, out aborted);
                            }
                            else
                            {
                                TranslateFromSequenceFile(newName, writeFormat);
                                // Translation failures throw rather than return, so reaching this
                                // line means the translation succeeded.
                                saved = true;
                            }
                        }
                    }
                }
                finally
                {
                    // Relocks only a file that this call found locked and that is now unlocked,
                    // which restores its state on entry.
                    if (fileWasUnlocked && !FileObject.Locked)
                        FileObject.Lock(Type.Missing);
                }
            }
            return (saved);
        }

        /// <summary>
        /// The translator writes any error text into a 1024-character buffer. A result other than
        /// no-error becomes a COMException carrying that text and the error code.
        /// </summary>
        private void TranslateFromSequenceFile(string outputFilePath, WriteFileFormat writeFormat)
        {
            StringBuilder message = new StringBuilder(1024);
            TSError err = (TSError)WindowsFunction.TranslateFromSequenceFile(FileObject as SequenceFile, outputFilePath,
                                                        (int)writeFormat, message, 1024);
            if ( err != TSError.TS_Err_NoError )
                throw new COMException(message.ToString(), (int)err);
        }

        /// <summary>
        /// Renames a file by appending _OLD, optionally followed by a number.
        /// </summary>
        protected bool BackupFile( string pathName, out string backupPath )
        {
            // Tries the base name plus "_Old" first, then "_Old" followed by a number built from n
            // starting at 1, stopping at the first path that does not exist. The file is then
            // moved there.
            string baseName = Path.GetFileNameWithoutExtension(pathName);

            for ( int n=0; ; n++ )
            {
                if ( n == 0 )
                    backupPath = TSPath.SetBaseName(pathName, baseName + "_Old");
                else
                    backupPath = TSPath.SetBaseName(pathName,
                                baseName + "_Old" + MiscUtil.IntToString(n, false));

                if ( File.Exists(backupPath) == false )
                    break;
            }

            try
            {
                // Any failure of the move shows an error naming both paths and returns false, with
                // backupPath still holding the attempted target.
                File.Move(pathName, backupPath);
            }
            catch
            {
                string capt = MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "SEQEDIT_DEF_CAPTION");
                MessageBox.Show(MiscUtil.RString(Engine, "ERR_DESCR", "CANNOT_BACKUP_FILE").Replace("%1", pathName).Replace("%2", backupPath),
									capt, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the first holder whose path matches according to TSPath.PathCompare, or null
        /// when there is no match. A null or empty path also returns null without searching.
        /// </summary>
        public static ITSFileHolder FindFileHolder<T>(ReadOnlyCollection<T> fileHolders, string path) where T : ITSFileHolder
        {
            if ( !string.IsNullOrEmpty(path) )
            {
                for ( int i = 0; i < fileHolders.Count; i++ )
                {
                    if ( TSPath.PathCompare(fileHolders[i].FileObject.Path, path) == 0 )
                    {
                        return fileHolders[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first holder whose file Id equals fileId, or null when there is none.
        /// </summary>
        public static ITSFileHolder FindFileHolder<T>(ReadOnlyCollection<T> fileHolders, int fileId) where T : ITSFileHolder
        {
            for ( int i = 0; i < fileHolders.Count; i++ )
            {
                if ( fileHolders[i].FileObject.Id == fileId )
                {
                    return fileHolders[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Threshold used by InternalSave: write formats at or below this value go through
        /// WriteFile, and higher values go to the translator.
        /// </summary>
        public const int mMinValueForReverseTranslator = 1000;
    }
}
