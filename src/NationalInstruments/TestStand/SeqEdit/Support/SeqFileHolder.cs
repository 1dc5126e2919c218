/*
 * Adapts the generic file holder to sequence files. The file object is resolved through a view
 * manager when one is present. The Save As filter and the filter-index-to-format mapping are both
 * driven by one static table. Change tracking covers both the file and its process model file.
 * InternalSave wraps the base save and moves watch expressions to the new path after a Save As.
 * WriteFile checks for stale, custom or differently versioned targets, may back up the target,
 * writes the file, and re-prompts for a name after failures that were not cancelled.
 */
using System;
using System.Windows.Forms;
using IO = System.IO;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.Interop.UI.Ax;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	//SeqEditor customizations to the base file holder class structure
	public sealed class SeqFileHolder : FileHolderBase
	{
		/// <summary>
		/// One row of the Save As table: the write format, the version text shown in the file
		/// dialog filter, and the suffix used to build the name of the text file that WriteFile
		/// looks for.
		/// </summary>
		private struct SaveAsPreviousMapEntry
		{
			public WriteFileFormat FileFormat;
			public string VersionDisplayString;
			public string LogFileSuffix;
			public SaveAsPreviousMapEntry(WriteFileFormat fileFormat, string versionDisplayString, string logFileSuffix)
			{
				FileFormat = fileFormat;
				VersionDisplayString = versionDisplayString;
				LogFileSuffix = logFileSuffix;
			}
		}

		/// <summary>
		/// Passed to ApplicationManager.ReloadFile as bit flags, combined with bitwise OR in
		/// ReloadIfModifiedDiskFile.
		/// </summary>
		private const int	ReloadFileFlag_ReloadIfModified = 1;
		private const int	ReloadFileFlag_DiscardPendingChanges = 2;

		/// <summary>
		/// Change count and Id of the process model file, as recorded by the last
		/// RecordChangeCount. Both are 0 when no model file could be found.
		/// </summary>
		private int			mModelChangeCount = 0;
		private int			mModelFileId = 0;
		private SequenceFile mFile;
		private AxSequenceFileViewMgr mViewManager;
		
		public SeqFileHolder(AxSequenceFileViewMgr viewManager, ITSApplication app, ITSDocument doc, SequenceFile file) : base(app, doc)
		{
			mViewManager = viewManager;
			mFile = file;
			RecordChangeCount();
		}

		public override string GetCaption(bool withFileState)
		{
			// The view manager builds the caption, with or without the file-state suffix. The base
			// caption is used only when no view manager exists.
			if (null != mViewManager)
				return mViewManager.GetCaptionText(withFileState ? CaptionSources.CaptionText_Suffix_FileState : CaptionSources.CaptionText_Suffix, false);

			return base.GetCaption(withFileState);
		}

		public override string GetCaptionFileState()
		{
			if (mViewManager!=null)
				return mViewManager.GetCaptionText(CaptionSources.CaptionText_FileState, false);
			else
				return base.GetCaptionFileState();
		}

		private SequenceFile SequenceFile
		{
			get
			{
				return FileObject as SequenceFile;
			}
		}
		
		/// <summary>
		/// Saves the model file's current change count and Id for later comparison by
		/// CheckModelFileChangeCountInfo.
		/// </summary>
		public void RecordModelFileChangeCountInfo()
		{
			GetModelFileChangeCountInfo(out mModelChangeCount, out mModelFileId);
		}
		
		public bool CheckModelFileChangeCountInfo()
		{
			bool		hasChanged = false;
			int	currentChangeCount, currentId;
			GetModelFileChangeCountInfo (out currentChangeCount, out currentId);
		
			// The Id is compared as well as the count, so a different model file counts as a
			// change even when its count matches. For example, recorded (5, 12) against current
			// (5, 30) returns true.
			if ((currentChangeCount != mModelChangeCount) || (currentId != mModelFileId))
				hasChanged = true;
			return hasChanged;
		}
		
		/// <summary>
		/// Any failure while looking up the model file yields (0, 0), the same result as having no
		/// model file. A lookup error therefore cannot throw out of change tracking.
		/// </summary>
		private void GetModelFileChangeCountInfo(out int changeCount, out int id)
		{
			try
			{
				changeCount = 0;
				id = 0;

				if (SequenceFile != null)
				{
					SequenceFile modelFile = mApp.ApplicationManager.GetModelFile(SequenceFile, false);

					if (modelFile != null)
					{
						changeCount = modelFile.ChangeCount;
						id = modelFile.Id;
					}
				}
			}
			catch
			{
				changeCount = 0;
				id = 0;
			}
		}

		public override PropertyObjectFile FileObject
		{
			get
			{
				// When a view manager exists, its sequence file always wins. A manager with no
				// file gives null without falling back to mFile.
				if (mViewManager != null)
				{
					if (mViewManager.SequenceFile != null)
						return mViewManager.SequenceFile.AsPropertyObjectFile();
					else
						return null;
				}

				if (mFile != null)
					return mFile.AsPropertyObjectFile();
				
				return null;
			}
		}

		public override string FileExtension
		{
			get
			{
				return ".seq";
			}
		}

		public override string FileFilter
		{
			get
			{
				string		filter;

				// Filter pairs are laid out in order: the current format, then table rows 1
				// through 11, then all files. Any '|' is removed from each resource string so it
				// cannot break the pair structure. With 12 rows the dialog gets 13 entries, which
				// gives the 1-based index scheme used by the translators below.
				filter = MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "SEQFILE_SAVEAS_CURRENT").Replace("|", "") + "|" + "*.seq" + "|";
				for (int i = 1; i < sSaveAsPreviousMap.Length; i++)
					filter += MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "SEQFILE_SAVEAS_X").Replace("|", "").Replace("%1", sSaveAsPreviousMap[i].VersionDisplayString) + "|" + "*.seq" + "|";
				filter += MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "SEQFILE_SAVEAS_ALL").Replace("|", "") + "|" + "*.*" + "|";
								
				return filter;
			}
		}

		public override bool ReloadIfModifiedDiskFile(ReloadOptions reloadOptions)
		{
			bool		bReload;
			int			reloadFlags;
			PropertyObjectFile file;
			
			// The reload-if-modified flag is always set. The discard flag is added only when the
			// caller asks to reload a modified document, which gives flags of 3 instead of 1.
			bReload = (reloadOptions & ReloadOptions.ReloadDocIfModified) != (ReloadOptions)0;
			reloadFlags = ReloadFileFlag_ReloadIfModified;
			if (bReload)
				reloadFlags |= ReloadFileFlag_DiscardPendingChanges;

			file = SequenceFile.AsPropertyObjectFile();
			// Passed by reference, so the application manager can replace the file object during
			// the reload.
			return mApp.ApplicationManager.ReloadFile(ref file, reloadFlags);
		}

		/// <summary>
		/// For process model files the base privilege and EditProcessModelFiles must both be
		/// granted, because the second check runs only when the first one passed.
		/// </summary>
		public override bool CurrentUserHasSavePrivilege
		{
			get
			{
				bool	bHasSavePrivilege = Engine.CurrentUserHasPrivilege("SaveSequenceFiles");

				if (bHasSavePrivilege && null != SequenceFile &&
					SequenceFile.SequenceFileType == SequenceFileTypes.SeqFileType_ModelSeqFile)
				{
					// Need to override the default single Save privilege
					// setting for process model files.
					bHasSavePrivilege = Engine.CurrentUserHasPrivilege("EditProcessModelFiles");
				}

				return bHasSavePrivilege;
			}
		}

		public override bool CurrentUserHasEditPrivilege
		{
			get
			{
				bool	bHasEditPrivilege = Engine.CurrentUserHasPrivilege("EditSequenceFiles");

				if (bHasEditPrivilege && null != SequenceFile &&
					SequenceFile.SequenceFileType == SequenceFileTypes.SeqFileType_ModelSeqFile)
				{
					// Need to override the default single edit privilege
					// setting for process model files.
					bHasEditPrivilege = Engine.CurrentUserHasPrivilege("EditProcessModelFiles");
				}

				return bHasEditPrivilege;
			}
		}


		public override bool ChangeCountIncremented() 
		{
			// A change to the process model file counts as a change to this file, even when the
			// file's own count has not moved.
			return base.ChangeCountIncremented() || CheckModelFileChangeCountInfo(); 
		}
		
		public override void RecordChangeCount()
		{
			base.RecordChangeCount();
			RecordModelFileChangeCountInfo();
		}

		#region Save As File type to version map

		/// <summary>
		/// Row i maps to filter index i + 1. Row 0 holds the current format, which matches the
		/// first filter entry, and its empty suffix is appended when saving in the current format.
		/// </summary>
		private static SaveAsPreviousMapEntry[] sSaveAsPreviousMap = new SaveAsPreviousMapEntry[12] {
			new SaveAsPreviousMapEntry(WriteFileFormat.CurrentVersion	, ""				, ""				),//Entry 0 not used
			new SaveAsPreviousMapEntry(WriteFileFormat.Version2020		, "2020 (20.x)"		, "2020"			),
			new SaveAsPreviousMapEntry(WriteFileFormat.Version2019		, "2019 (19.x)"		, "2019"			),
			new SaveAsPreviousMapEntry(WriteFileFormat.Version2017		, "2017 (17.x)"		, "2017"			),
			new SaveAsPreviousMapEntry(WriteFileFormat.Version2016		, "2016 (16.x)"		, "2016"			),
			new SaveAsPreviousMapEntry(WriteFileFormat.Version2014		, "2014 (14.0.x)"	, "2014"			),
			new SaveAsPreviousMapEntry(WriteFileFormat.Version2013		, "2013 (5.1.x)"	, "2013"			),
			new SaveAsPreviousMapEntry(WriteFileFormat.Version2012		, "2012 (5.0.x)"	, "2012"			),
			new SaveAsPreviousMapEntry(WriteFileFormat.Version2010		, "2010 (4.5.x)"	, "2010"			),
			new SaveAsPreviousMapEntry(WriteFileFormat.Version42		, "4.2.x"			, "42"				),
			new SaveAsPreviousMapEntry(WriteFileFormat.Version41		, "4.1.x"			, "41"				),
			new SaveAsPreviousMapEntry(WriteFileFormat.Version40		, "4.0.x"			, "40"				),
		};

		/// <summary>
		/// Searches the table for the format. For example, Version2019 is row 2, so this returns
		/// filter index 3. A format not in the table falls back to 1, the current-format entry.
		/// </summary>
		public override int FilterIndexForFileFormat(WriteFileFormat writeFormat)
		{
			for (int i = 0; i < sSaveAsPreviousMap.Length; i++)
				if (sSaveAsPreviousMap[i].FileFormat == writeFormat)
					return i + 1;

			return 1;
		}

		public override WriteFileFormat FileFormatForFilterIndex(int index)
		{
			// At or below mMinValueForReverseTranslator the index is a 1-based filter position.
			// Index 3 becomes row 2, which is Version2019. Positions outside the table, such as 13
			// for all files, give the current version. Larger values are cast directly to a
			// format.
			if (index <= mMinValueForReverseTranslator)
			{
				index -= 1;
				if (index >= 0 && index < sSaveAsPreviousMap.Length)
					return sSaveAsPreviousMap[index].FileFormat;
				else
					return WriteFileFormat.CurrentVersion;
			}
	
			return (WriteFileFormat)index;
		}
		#endregion

		#region Save Override
		protected override bool InternalSave(bool saveAs)
		{
			string		oldPath;
			string		oldName;
			bool		fOldFileExists;
			bool		retVal;
			WatchExpressions watchExpressions;

			// The old path, display name and watch expressions are captured before the base save,
			// because a Save As changes the path that GetWatchExpressions is keyed on. An empty
			// path marks a file that has never been on disk.
			oldPath = FileObject.Path;
			oldName = FileObject.DisplayName;
			fOldFileExists = (oldPath != String.Empty);
			watchExpressions = Engine.GetWatchExpressions(FileObject as SequenceFile, null, 0);

			retVal = base.InternalSave(saveAs);
			if (retVal && saveAs && !string.IsNullOrEmpty(FileObject.Path))
			{
				mApp.ApplicationManager.MRUFiles.Add(FileObject.Path);

				if (!TSPath.PathEquals(oldPath, FileObject.Path))
				{
					if (Document != null)
						Document.OnPathChangedBySaveAs(oldPath);
					// If the file was on disk, the captured expressions are cloned before the set
					// for the saved file is cleared. They are then rebound to the new path. Scopes
					// equal to the old path are moved to the new path; for a never-saved file,
					// scopes equal to the old display name are moved instead.
					if (fOldFileExists)
						watchExpressions = watchExpressions.Clone(true);
					Engine.GetWatchExpressions(FileObject as SequenceFile, null, 0).Clear();
					//For any watchpoints that were local to the document keep the watch expression local
					//  but point it to the new document.
					//For any watchpoints that were local to FileObject.Path keep the watch expression local
					//  but point it to the new document.
					foreach (WatchExpression watchExpression in watchExpressions)
					{
						watchExpression.ClientSequenceFile = FileObject.Path;
						if (watchExpression.SequenceFileScope == (fOldFileExists ? oldPath : oldName))
							watchExpression.SequenceFileScope = FileObject.Path;
					}
				}
			}

			// Runs whether or not the save succeeded.
			mApp.RefreshAllViews(null, RefreshInfoFlags.None);
			return retVal;
		}

		public override bool WriteFile(string pathName, WriteFileFormat writeFormat, out bool userCancelled)
		{
			bool	bSuccess = false;			
			//In case we save as previous file format, create a dummy log file
			//that will trigger a shell non-previous format file editor
			string	dummyLogFileName = pathName;
			// The text file name is the target's name without its extension, plus "_SavedAs" and
			// the table suffix. For example, C:\Seqs\Test.seq saved as Version2017 gives
			// C:\Seqs\Test_SavedAs2017.txt.
			IO.FileInfo pathInfo = new IO.FileInfo(dummyLogFileName);
			
			//Version of saved file
			string	logFileName = pathInfo.Name;
			if (pathInfo.Extension.Length > 0)
				logFileName = logFileName.Remove(logFileName.Length - pathInfo.Extension.Length, pathInfo.Extension.Length);
			logFileName += "_SavedAs";
	
			for (int i = 0; i < sSaveAsPreviousMap.Length; i++)
			{
				if (sSaveAsPreviousMap[i].FileFormat == writeFormat)
				{
					logFileName += sSaveAsPreviousMap[i].LogFileSuffix;
					break;
				}
			}
			
			//Directory
			if (pathInfo.Name.Length > 0) 
				dummyLogFileName = dummyLogFileName.Remove(dummyLogFileName.Length - pathInfo.Name.Length, pathInfo.Name.Length);		
			dummyLogFileName = dummyLogFileName + logFileName + ".txt";
			
			//Make sure the txt file does not exist when saving
			try
			{
				// Any existing copy is deleted, so finding the file after the save shows it was
				// written by this save. Failure to delete is ignored.
				IO.File.Delete(dummyLogFileName);
			}
			catch { }

			bSuccess = WriteFile_Internal(pathName, writeFormat, out userCancelled);

			// When SaveAs result file cut off because the user selected a
			// drive or path is not valid in the dialog maintain the ability to
			// open a browser dialog.
			while (!bSuccess && !userCancelled)
			{
				// A false result from the prompt ends the loop as a cancel. Otherwise the save is
				// retried with the newly chosen path and format.
				if (PromptForSaveFileName(ref pathName, ref writeFormat) == false)
					userCancelled = true;
				else
					bSuccess = WriteFile_Internal(pathName, writeFormat, out userCancelled);
			}

			// The offer to open the text file is made only after a successful previous-format save
			// that produced that file.
			if (bSuccess && writeFormat != WriteFileFormat.CurrentVersion)
				if (IO.File.Exists(dummyLogFileName) && MessageBox.Show(
					MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "PROMPT_TO_SAVE_AS_WARNING_MSG").Replace("%1", dummyLogFileName),
					mApp.MessageBoxCaption, MessageBoxButtons.YesNo,
					MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					try
					{
						Engine.LaunchExternalViewer(dummyLogFileName);
					}
					catch(Exception excep)
					{
						MiscUtil.DisplayException(Engine, excep);
					}
				}
		
			return bSuccess;
		}

		private bool WriteFile_Internal(string pathName, WriteFileFormat writeFormat, out bool userCancelled)
		{
			userCancelled = false;
			using (new AutoWaitCursor())
			{
				bool	bDoBackup = false;
				string	origPath = FileObject.Path;
				bool	bExists = IO.File.Exists(pathName);
				// True when the target is the file's own current path. An empty original path
				// never counts.
				bool	bWasSavedAs = origPath != "" && TSPath.PathEquals(origPath, pathName);
				bool	bPreviousVersion = writeFormat != WriteFileFormat.CurrentVersion;

				// When overwriting its own file after the copy on disk has changed, answering No
				// aborts the save without marking it cancelled. WriteFile then prompts for a new
				// name.
				if (bExists && bWasSavedAs && FileObject.IsDiskFileModified != 0)
				{
					if (MessageBox.Show(MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "PROMPT_SAVE_STALE_FILE").Replace("%1", pathName), mApp.MessageBoxCaption,
						MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.No)
					{
						return false; 
					}
				}
				
				// A custom file at the same path is not overwritten: once the warning is
				// acknowledged with OK, the save is treated as cancelled.
				if (bExists && bWasSavedAs)
					if (Engine.GetFileInformation(pathName).IsCustomFile && MessageBox.Show(MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "SAVING_CUSTOM_SEQUENCE_FILE"), mApp.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == DialogResult.OK)
					{
						userCancelled = true;
						return false;
					}

				if (bExists)
				{
					//version considered different - check if overwrite, save-as or abort.
					//bPreviousVersion is TRUE in case low-level stream is versioned
					if (bPreviousVersion)
					{
						DialogResult res;
						res = SaveOverOlderOrNewerFormatDlg.OpenSaveOverAsPreviousFileDialog(mApp, pathName);
						if (res == DialogResult.Cancel)
						{
							userCancelled = true;
							return false;
						}
						else if (res == DialogResult.Yes)
						{
							bDoBackup = true;
						}
					}
					else if (CheckIf_PreviousVersionFile(pathName))
					{
						DialogResult res;
						res = SaveOverOlderOrNewerFormatDlg.OpenSaveOverOlderFormatFileDialog(mApp, pathName);
						if (res == DialogResult.Cancel)
						{
							userCancelled = true;
							return false;
						}
						else if (res == DialogResult.Yes)
						{
							bDoBackup = true;
						}
					}
				}

                try
                {
                    if (!SaveSequenceFile(pathName, writeFormat, bDoBackup))
                    {
                        return false;
                    }
                }
                catch (System.Runtime.InteropServices.COMException comException)
                {
                    // SaveSequenceFile has already set Path to the target, so the original path is
                    // restored before the error is reported.
                    FileObject.Path = origPath;

                    // This specific error code is treated as a user cancel and shows no message.
                    // Any other COM error is shown with the target path and the exception text.
                    if (comException.ErrorCode == -17604)
                    {
                        userCancelled = true;
                        return false;
                    }
                    else
                    {
                        string message = MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "SEQFILE_SAVE_FAILED");
                        string errFromStack = comException.Message;

                        MessageBox.Show(message.Replace("%1", pathName) + "\n" + errFromStack,
                            mApp.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);

                        return false;
                    }
                }

				// Runs only after a save without exceptions, so the path and caption are updated
				// only for a written file.
				PostSaveDocument(origPath, pathName, writeFormat);
			}

			return true;
		}

		private bool SaveSequenceFile(string pathName, WriteFileFormat writeFormat, bool bDoBackup)
		{
			bool bSaveWasSuccessful = true;
			using (new AutoWaitCursor())
			{
				string logCopyPathName = "";

				// A failed backup skips the write entirely and reports failure.
				if (bDoBackup)
					bSaveWasSuccessful = BackupFile(pathName, out logCopyPathName);

				// Only actually save if the save wasn't aborted above
				if (bSaveWasSuccessful)
				{
					string origPath = FileObject.Path;
					string origName = FileObject.DisplayName;

					try
					{						
						// The target path is set before WriteFile, because the write goes to the
						// file object's current path.
						FileObject.Path = pathName;
					
						FileObject.WriteFile(writeFormat);

						// File saved using one of the old file formats should keep the name and path of the original file
						if (writeFormat != WriteFileFormat.CurrentVersion)
						{
							FileObject.Path = origPath;
							FileObject.DisplayName = origName;
						}
					}
					catch (System.Runtime.InteropServices.COMException)
					{
						// Restore the backup if some other error occurred
						if (bDoBackup) 
						{
							try
							{
								// Moves the backup copy back onto the target path. The exception
								// is then rethrown, so WriteFile_Internal can restore the path and
								// report the error.
								IO.File.Move(logCopyPathName, pathName);
							}
							catch(Exception excep)
							{
								MiscUtil.DisplayException(Engine, excep);
							}
						}

						throw;
					}					
				}

				if (bSaveWasSuccessful && bDoBackup)
					MessageBox.Show(MiscUtil.RString(Engine, "SEQEDIT_DIALOGS", "SEQFILE_SAVEAS_BACKED_UP").Replace("%1", pathName).Replace("%2", logCopyPathName), mApp.MessageBoxCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}

			return bSaveWasSuccessful;
		}

		private void PostSaveDocument(string origPath, string pathName, WriteFileFormat writeFormat)
		{
			//respond to save as or set dirty flag - was SaveSeqFile() function
			//this section checks if the loaded sequence file has changed its path or name. If either has changed,
			//it must redraw the window caption
			if (writeFormat == WriteFileFormat.CurrentVersion)
			{
				// Only current-format saves rebind the document to the new path and clear its
				// display name. Previous-format saves already kept the original path and name.
				if (origPath == "" || origPath != pathName)
				{
					FileObject.Path = pathName;
					FileObject.DisplayName = "";
				}

				// update the caption
				UpdateCaption();
			}
		}
		
		private bool CheckIf_PreviousVersionFile(string pathName)
		{
			try
			{
				// A version check returning 0 means the file on disk is not in the current format.
				// Any exception from the check counts as not being a previous version.
				return Engine.IsCurrentSequenceFileVersion(pathName) == 0;	
			}
			catch { }

			return false;
		}
		#endregion
	}
}
