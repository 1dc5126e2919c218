/*
 * Wraps TestStand workspace source-control calls for the sequence editor. Path-based helpers look
 * a file up in the engine's current workspace and read its status bits, and EnableSCCOperation
 * decides whether a command may be offered. DoSCCOperation runs a command, first calling
 * VerifyFilesAreNotModified to list modified open documents and ask the user, and for commands
 * that publish or discard local work to save them. Afterwards it refreshes workspace status, posts
 * provider messages to the output window and may reload open documents from disk.
 * CheckOutFileForEditingIfNeeded chains these to check out a read-only file when the user starts
 * editing it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	///<summary>Contains the static methods to aid in Sequence File Source Control.</summary>
	public static class SourceControl
	{
		/// <summary>
		/// Bit masks tested against WorkspaceObject.SourceControlStatus; several can be set at
		/// once, so each is tested with a bitwise AND. For example, a status of SCS_IN_SC |
		/// SCS_CHECKED_OUT (3) counts as in source control and checked out but not checked in,
		/// while any status with SCS_DELETED set counts as none of these.
		/// </summary>
		private const int SCS_IN_SC = 1;
		private const int SCS_CHECKED_OUT = 2;
		private const int SCS_DELETED = 64;

		/// <summary>
		/// Checked in means under source control, not checked out and not deleted; a status with
		/// only SCS_IN_SC set (1) returns true.
		/// </summary>
		public static bool IsObjectCheckedIn(WorkspaceObject obj)
		{
			int scs = obj.SourceControlStatus;
			if (((scs & SCS_IN_SC) != 0) &&
				((scs & SCS_CHECKED_OUT) == 0) &&
				((scs & SCS_DELETED) == 0)) 
			{
				return true;
			} 
			else 
			{
				return false;
			}
		}

		/// <summary>
		/// Asks the provider to refresh the status of the workspace object for filePath while the
		/// engine is made modal; does nothing when no workspace is open or the path isn't in it.
		/// </summary>
		public static void UpdateSCStatus(Engine tsEngine, string filePath)
		{
			WorkspaceFile tsfile = tsEngine.CurrentWorkspaceFile;
			if(tsfile != null)
			{
				WorkspaceObject obj = tsfile.FindWorkspaceObject(filePath);
				if(obj != null)
				{
					using(new MakeModal(tsEngine))
					{
						obj.UpdateStatus(1);
					}
				}
			}
		}

		/// <summary>
		/// This and the other path-based wrappers return false both when no workspace file is open
		/// and when the path isn't found in it, so false doesn't tell "not in source control" apart
		/// from "not in the workspace".
		/// </summary>
		public static bool IsInSC(Engine tsEngine, string filePath)
		{
			bool isFileInSC = false;
			WorkspaceFile tsfile = tsEngine.CurrentWorkspaceFile;
			if(tsfile != null)
			{
				WorkspaceObject obj = tsfile.FindWorkspaceObject(filePath);
				if(obj != null)
				{
					isFileInSC = IsObjectInSC(obj);
				} 
			}
			return isFileInSC;
		}
		
		public static bool IsCheckedIn(Engine tsEngine, string filePath)
		{
			bool isFileCheckedIn = false;
			WorkspaceFile tsfile = tsEngine.CurrentWorkspaceFile;
			if(tsfile != null)
			{
				WorkspaceObject obj = tsfile.FindWorkspaceObject(filePath);
				if(obj != null)
				{
					isFileCheckedIn = IsObjectCheckedIn(obj);
				}
			}
			return isFileCheckedIn;
		}

		public static bool IsCheckedOut(Engine tsEngine, string filePath)
		{
			bool isFileCheckedOut = false;
			WorkspaceFile tsfile = tsEngine.CurrentWorkspaceFile;
			if(tsfile != null)
			{
				WorkspaceObject obj = tsfile.FindWorkspaceObject(filePath);
				if(obj != null)
				{
					isFileCheckedOut = IsObjectCheckedOut(obj);
				}
			}
			return isFileCheckedOut;
		}

		/// <summary>
		/// Single-path form: resolves the path in the current workspace and forwards with no
		/// options; a path outside the workspace gives false.
		/// </summary>
		public static bool EnableSCCOperation(ITSApplication app, SourceControlCommands operation, string fullPath)
		{
			bool enableSCCOperation = false;
			WorkspaceFile tsfile = app.Engine.CurrentWorkspaceFile;
			if(tsfile != null)
			{
				WorkspaceObject obj = tsfile.FindWorkspaceObject(fullPath);
				if(obj != null)
				{
					enableSCCOperation = EnableSCCOperation(app,operation, 0 ,obj);
				}
			}
			return enableSCCOperation;
		}

		/// <summary>
		/// Wraps one object in a list so the list overload does all the checks.
		/// </summary>
		public static bool EnableSCCOperation(ITSApplication app, SourceControlCommands operation, int options, WorkspaceObject obj)
		{
			List<WorkspaceObject> objList = new List<WorkspaceObject>();
			objList.Add(obj);
			return EnableSCCOperation(app,operation,options,objList);
		}

		/// <summary>
		/// The first object answers for the whole set: it alone is tested for an executing sequence
		/// file and for having a disk file, and CanDoSourceControlCommand is called on it with the
		/// full array. A null or empty list yields false.
		/// </summary>
		public static bool EnableSCCOperation(ITSApplication app, SourceControlCommands operation, int options, List<WorkspaceObject> objects)
		{
			if(objects == null || objects.Count == 0)
			{
				return false;
			}

			WorkspaceObject obj = objects[0];

			//disable SCC operations on an executing sequence file 
			if (objects.Count == 1 && obj.ObjectType == WorkspaceObjectTypes.TYPE_FILE)
			{
				SequenceFile loadedSeq = app.GetLoadedSequenceFile(obj.GetAbsolutePath());
				// Only a lone file object is tested; while its loaded sequence file executes,
				// rename and delete-from-work-area stay allowed and every other command is
				// refused.
				if(loadedSeq != null &&
					loadedSeq.IsExecuting &&
					operation != SourceControlCommands.SCC_RENAME &&
					operation != SourceControlCommands.SCC_DELETE_FROM_WORKAREA)
				{
					return false;
				}
			}

			// When the engine checks out only selected files and the object has a disk file
			// (anything but a folder), the command is limited to the selected files.
			if (app.Engine.CheckOutOnlySelectedFiles && ObjectHasFile(obj))
			{
				options |= (int)SourceControlActionOptions.OPT_JUST_SELECTED_FILES;
			}

			bool enable;
			// Besides the provider's own check, the current user needs the EditWorkspace
			// privilege.
			enable = ( app.Engine.CurrentUserHasPrivilege("EditWorkspace") && 
					obj.CanDoSourceControlCommand(operation, options, objects.ToArray()));
			return enable;
		}

		/// <summary>Determines if a workspace object can contain other workspace objects.</summary>
		public static bool ObjectIsContainer(WorkspaceObject obj)
		{
			// Every type except TYPE_FILE_CONTROL counts as a container, so files and projects are
			// walked for children too.
			return (obj.ObjectType != WorkspaceObjectTypes.TYPE_FILE_CONTROL);
		}

		/// <summary>Determines if a workspace object is associated with a disk file.</summary>
		public static bool ObjectHasFile(WorkspaceObject obj)
		{
			// Only folders lack a disk file.
			return (obj.ObjectType != WorkspaceObjectTypes.TYPE_FOLDER);
		}

		/// <summary>
		/// Linear search comparing absolute paths with TSPath.PathEquals, so two distinct objects
		/// with the same path count as the same.
		/// </summary>
		public static bool ListContainsObject(List<WorkspaceObject> objectList, WorkspaceObject obj)
		{
			bool containsObject = false;
			string objectName = obj.GetAbsolutePath();
			foreach (WorkspaceObject listObj in objectList)
			{
				if (TSPath.PathEquals(listObj.GetAbsolutePath(), objectName))
				{
					containsObject = true;
					break;
				}
			}
			return containsObject;
		}

		/// <summary>
		/// Appends every object below obj depth first to objectlist; obj itself isn't added.
		/// Folders are walked but never added, while other containers are added after their own
		/// children. With checkForDuplicate each add first scans the whole list by path, so the
		/// cost grows with the square of the list size.
		/// </summary>
		public static void GetWorkSpaceObjectList(WorkspaceObject obj, List<WorkspaceObject> objectlist, bool checkForDuplicate)
		{
			int numContainedObjects = obj.NumContainedObjects;
			for (int i = 0; i < numContainedObjects; i++)
			{
				WorkspaceObject containedObj = obj.GetContainedObject(i);
				if(SourceControl.ObjectIsContainer(containedObj))
				{
					SourceControl.GetWorkSpaceObjectList(containedObj, objectlist, checkForDuplicate);
					if (containedObj.ObjectType == WorkspaceObjectTypes.TYPE_FOLDER) continue;
				}
				if (checkForDuplicate == false || !SourceControl.ListContainsObject(objectlist, containedObj))
					objectlist.Add(containedObj);
			}
		}

		/// <summary>
		/// Undo checkout, sync and check-in test IsModified and, after a Yes, save every listed
		/// document; checkout, overwrite and get test only IsModifiedByUser and just ask for
		/// confirmation, since the disk copy will be replaced. Other commands return true at once.
		/// Returns false if the user answers No or any save fails.
		/// </summary>
		public static bool VerifyFilesAreNotModified(ITSApplication app, SourceControlCommands operation, List<WorkspaceObject> objects, bool recurse)
		{
			// First, produce a message to the user.
			List<ITSFileHolder> fileHolders = new List<ITSFileHolder>(); 
			bool clearModify = false;
			string fileMessage;
			
			//this list should include workspace objects that contain child workspacObjects
			//so using the current list of objects passed in by user, we need to 
			//recursively get all the child objects.
			List<WorkspaceObject> objList  = new List<WorkspaceObject>(objects);
				
			switch(operation)
			{
				case SourceControlCommands.SCC_UNDO_CHECKOUT:
				case SourceControlCommands.SCC_SYNC:
				case SourceControlCommands.SCC_CHECKIN:
				{
                    // The resource text is the prompt header; each modified path is appended below
                    // it on its own line.
                    fileMessage = MiscUtil.RString(app.Engine, "WORKSPACE_BROWSER", "SAVE_FILES_BEFORE_SCC_OP");
					clearModify = true;
					break;
				}
				case SourceControlCommands.SCC_CHECKOUT:
				case SourceControlCommands.SCC_OVERWRITE:
				case SourceControlCommands.SCC_GET:
				{
					fileMessage = MiscUtil.RString(app.Engine,"WORKSPACE_BROWSER", "OVERWRITE_FILES_ON_DISK");
					break;
				}
				default:
				{
					return true;
				}
			}

			// objList already holds the passed objects, so children whose path matches one of them
			// or an earlier child are skipped.
			if (recurse)
			{
				foreach (WorkspaceObject obj in objects)
				{
					GetWorkSpaceObjectList(obj, objList, true);
				}
			}
			bool promptToSaveIfModified = false;
			foreach(WorkspaceObject testObject in objList)
			{
				string tempPath = testObject.GetAbsolutePath();
				// Property object files and projects are saved through the application's workspace
				// file holder, which is added to fileHolders only once however many of them are
				// modified; continue then skips the open-document check.
				if(testObject.ObjectType == WorkspaceObjectTypes.TYPE_PROPERTY_OBJECT_FILE)
				{
					bool isModified = clearModify ? app.Engine.CurrentWorkspaceFile.AsPropertyObjectFile().IsModified 
													: app.Engine.CurrentWorkspaceFile.AsPropertyObjectFile().IsModifiedByUser;
					if(isModified)
					{
						// A path is listed only when the command can actually run on that object.
						if(EnableSCCOperation(app, operation, (int)SourceControlActionOptions.OPT_JUST_SELECTED_FILES, testObject))
						{
							fileMessage += tempPath;
							fileMessage += "\n";
							if(! promptToSaveIfModified)
							{
								fileHolders.Add(app.WorkspaceFileHolder);
								promptToSaveIfModified = true;
							}
							continue;
						}
					}
				}
				if(testObject.ObjectType == WorkspaceObjectTypes.TYPE_PROJECT)
				{
					bool isModified = clearModify ? testObject.ProjectFile.IsModified 
													: testObject.ProjectFile.IsModifiedByUser;
					if(isModified && EnableSCCOperation(app,operation,(int)SourceControlActionOptions.OPT_JUST_SELECTED_FILES,testObject))
					{
						fileMessage += tempPath;
						fileMessage += "\n";
						if(! promptToSaveIfModified)
						{
							fileHolders.Add(app.WorkspaceFileHolder);
							promptToSaveIfModified = true;
						}
						continue;
					}
				}

				//otherwise see if this is an open document that is modified
				ITSFileHolder fileHolder = app.GetFileHolder(tempPath);
				if(fileHolder != null)
				{
					bool isModified = clearModify ? fileHolder.IsModified 
														: fileHolder.IsModifiedByUser;
					// Open documents use the path overload, which applies the engine's
					// only-selected-files setting.
					if(isModified && EnableSCCOperation(app,operation,tempPath))
					{
						fileMessage += tempPath;
						fileMessage += "\n";
						fileHolders.Add(fileHolder);
					}
				}
			}

			// The dialog appears only when something was listed, and only Yes lets the command
			// proceed.
			if(fileHolders.Count > 0)
			{
                if (MessageBox.Show(fileMessage, MiscUtil.RString(app.Engine, "SEQEDIT_DIALOGS", "SEQEDIT_DEF_CAPTION"), MessageBoxButtons.YesNo) != DialogResult.Yes)
				{
					return false;
				}
				// Documents are saved only for clearModify commands; the first failed save returns
				// false and leaves the remaining documents unsaved.
				if(clearModify)
				{
					foreach(ITSFileHolder fileHolder in fileHolders)
					{
						if (! fileHolder.Save())
							return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Overloads that drop the docReloaded result or wrap a single object; all end in the list
		/// overload.
		/// </summary>
		public static bool DoSCCOperation(ITSApplication app, SourceControlCommands operation, int options, WorkspaceObject obj)
		{
			bool docReloaded;
			return DoSCCOperation(app,operation,options,obj,out docReloaded);
		}

		public static bool DoSCCOperation(ITSApplication app, SourceControlCommands operation, int options, List<WorkspaceObject> objects)
		{
			bool docReloaded;
			return DoSCCOperation(app,operation,options,objects, out docReloaded);
		}

		public static bool DoSCCOperation(ITSApplication app, SourceControlCommands operation, int options, WorkspaceObject obj, out bool docReloaded)
		{
			List<WorkspaceObject> objList = new List<WorkspaceObject>();
			objList.Add(obj);
			return DoSCCOperation(app,operation,options,objList, out docReloaded);
		}

		/// <summary>
		/// Reload prompts for modified documents are asked only when the command rewrites local
		/// files: overwrite, checkout and get.
		/// </summary>
		private static bool ShouldPromptToReloadModifiedFileForOperation(SourceControlCommands operation)
		{
			bool promptToReloadIfModified = false;
			//when a file is being overwritten we prompt the user to reload.
			//When you are doing checkIn, undo checkout or Undo Check out we do
			//not want to prompt, since we should already be in a clean state 
			if(operation == SourceControlCommands.SCC_OVERWRITE ||
					operation == SourceControlCommands.SCC_CHECKOUT ||
					operation == SourceControlCommands.SCC_GET )
			{
				promptToReloadIfModified = true;
			}
			return promptToReloadIfModified;
		}

		/// <summary>
		/// Runs the command with the engine modal and returns the value DoSourceControlCommand
		/// returns (held in failed), which CheckOutFileForEditingIfNeeded treats as success when
		/// true. It is false for a null or empty list, when the user declines in
		/// VerifyFilesAreNotModified, or when a COMException is caught. docReloaded is set if any
		/// open document is reloaded from disk.
		/// </summary>
		public static bool DoSCCOperation(ITSApplication app, SourceControlCommands operation, int options, List<WorkspaceObject> objects, out bool docReloaded)
		{
			docReloaded = false;
			if(objects == null || objects.Count == 0)
			{
				return false;
			}
			WorkspaceObject firstObj = objects[0];
			bool failed = false;
			bool partialFailure = false;
			bool promptForOverwrite = true;
			string errorMessage = String.Empty;; 
			using (new MakeModal(app.Engine))
			{
				try
				{
					// if you have privilages to use SCC and this is a don't prompt user just selected files, then just check out the 
					//selected file
					if (app.Engine.CheckOutOnlySelectedFiles && ObjectHasFile(firstObj))
					{
						options |= (int)SourceControlActionOptions.OPT_JUST_SELECTED_FILES;
						promptForOverwrite = false;
					}

					if (VerifyFilesAreNotModified(app,operation,objects, promptForOverwrite) == false)
					{
						return false;
					}
					failed = firstObj.DoSourceControlCommand(operation,out partialFailure, options, objects.ToArray());
					// Provider messages use CRLF line ends; they are changed to LF before reaching
					// the output window.
					errorMessage = firstObj.LastSourceControlMessages.Replace("\r\n","\n");
				}
				catch(COMException e)
				{
					// The exception is shown, but the status refresh and message posting below
					// still run, with failed left false.
					MiscUtil.DisplayException(app.Engine,e);
				}
				// Have to update this for the workspace
				WorkspaceObject rootObject = (app.WorkspaceFileHolder.FileObject as WorkspaceFile).RootWorkspaceObject;
				// Status is refreshed from the root after every command, even after an exception,
				// so the workspace view shows what the provider changed.
				rootObject.UpdateStatus(0);

				// Be sure to append any messages from the above commands
				errorMessage += rootObject.LastSourceControlMessages.Replace("\r\n","\n");

				app.RefreshWorkspaceView(true);
				DisplaySCCMessagesInOutputWindow(app, errorMessage);
				// Only when the command returned true are open documents offered a reload; folders
				// are skipped because they have no file.
				if (failed)
				{
					foreach (WorkspaceObject tempObj in objects)
					{
						if (ObjectHasFile(tempObj))
						{
							string tempPath = tempObj.GetAbsolutePath();
							ITSFileHolder fileHolder = app.GetFileHolder(tempPath);
							if (fileHolder != null)
							{
								ReloadOptions reloadOpt = ReloadOptions.None;
								if(ShouldPromptToReloadModifiedFileForOperation(operation))
									reloadOpt |= ReloadOptions.ReloadDocIfModified;
								// A get on a property object file also reloads the files it
								// contains.
								if(tempObj.ObjectType == WorkspaceObjectTypes.TYPE_PROPERTY_OBJECT_FILE
									&& operation == SourceControlCommands.SCC_GET)
									reloadOpt |= ReloadOptions.ReloadContainedFiles;
								// docReloaded becomes true if any one document reloads.
								if(fileHolder.ReloadIfModifiedDiskFile(reloadOpt))
								{
									docReloaded = true;
								}
									
							}
						}
					}
				}
			}
			return failed;
		}

		/// <summary>Outputs messages to the output window with the Source Control category</summary>
		public static void DisplaySCCMessagesInOutputWindow(ITSApplication app,string messages)
		{
			// Null or empty text posts nothing; otherwise the whole text becomes one information
			// message under the localized source-control category.
			if(! String.IsNullOrEmpty(messages))
			{
                app.Engine.NewOutputMessage(messages,
                                      MiscUtil.RString(app.Engine, "OUTPUT_WINDOW_CATEGORIES", "SOURCE_CONTOL"),
                                             OutputMessageSeverityTypes.OutputMessageSeverity_Information, null).Post();
			}
		}

		/// <summary>
		/// In source control means SCS_IN_SC is set and SCS_DELETED is clear; the checked-out bit
		/// doesn't matter.
		/// </summary>
		public static bool IsObjectInSC(WorkspaceObject obj)
		{
			int scs = obj.SourceControlStatus;
			if (((scs & SCS_IN_SC) != 0) &&
				((scs & SCS_DELETED) == 0)) 
			{
				return true;
			} 
			else 
			{
				return false;
			}
		}

		/// <summary>
		/// Requires IsObjectInSC plus the SCS_CHECKED_OUT bit, so a deleted object is never
		/// reported as checked out.
		/// </summary>
		public static bool IsObjectCheckedOut(WorkspaceObject obj)
		{
			int scs = obj.SourceControlStatus;
			if ((SourceControl.IsObjectInSC(obj)) &&
				((scs & SCS_CHECKED_OUT) !=0))
			{
				return true;
			} 
			else 
			{
				return false;
			}
		}

		/// <summary>
		/// Checkout on edit is tried only when the engine option is on, the user has
		/// UseSourceControl, the file is currently checked in, and either read-only files can't be
		/// edited or the holder still wants a checkout prompt. A null app, holder or path gives
		/// false.
		/// </summary>
		private static bool ShouldAttemptCheckoutOnEdit(ITSApplication app, ITSFileHolder fileHolder)
		{
			if(app == null || fileHolder == null || fileHolder.FilePath == null)
				return false;
            if (app.Engine.CheckOutFilesWhenEdited && app.Engine.CurrentUserHasPrivilege("UseSourceControl"))
			{
				
				if(app.AllowEditingOfReadOnlyFiles == false  ||
					fileHolder.PromptForCheckout)
				{

					if(SourceControl.IsCheckedIn(app.Engine, fileHolder.FilePath))
					{
						return true;
					}
				}	
			}
			return false;
		}

		/// <summary>
		/// Checks the sequence file settings to determine whether the file should be shown as editable.
		/// </summary>
		/// <param name="fileHolder">The file to test if it is editable or not. A null file will return editable.</param>
		/// <returns>True if the specified file should be shown as editable.  This does not take into account
		/// lock checks or source control checks.</returns>
		public static bool ShowFileAsEditable(ITSApplication app, ITSFileHolder fileHolder)
		{
			bool editable = false; 
			bool checkForSourceControlCheckout = true;
			if (app != null)
			{
				editable = app.AllowEditingOfReadOnlyFiles;
			}
			// A null holder shows as editable; a holder without edit privilege doesn't; a
			// read-only file shows as editable only if read-only editing is allowed (false when
			// app is null) or a checkout on edit would be offered; any other file is editable.
			if(fileHolder == null)
				checkForSourceControlCheckout = true;
			else if(! fileHolder.CurrentUserHasEditPrivilege)
				checkForSourceControlCheckout = false;
			else if(fileHolder.IsReadOnly)
			{
				checkForSourceControlCheckout = false;
				if(editable || ShouldAttemptCheckoutOnEdit(app, fileHolder))
				{
					checkForSourceControlCheckout = true;
				}
			}
			return checkForSourceControlCheckout; 
		}

		/// <summary>
		/// Called before an edit to decide whether it may go ahead: false if ShowFileAsEditable
		/// says no, true if no checkout on edit applies, and otherwise the outcome of asking the
		/// user and checking the file out.
		/// </summary>
		public static bool CheckOutFileForEditingIfNeeded(ITSApplication app, ITSFileHolder fileHolder)
		{	
			if(ShowFileAsEditable(app, fileHolder) == false)
				return false;
			if(ShouldAttemptCheckoutOnEdit(app, fileHolder))
			{
				// Refreshes status before the prompt so the later checked-out test reads current
				// provider state.
				UpdateSCStatus(app.Engine, fileHolder.FilePath);
				// We display this message because the last thing you want is to
				// not know what is happening to your files (because
				// checkout on edit affects all users of the file)
				string promptMessage = $"{fileHolder.FilePath}\n\n{MiscUtil.RString(app.Engine, "WORKSPACE_BROWSER", "CHECKOUT_FILE")}";
                string promptTitle = MiscUtil.RString(app.Engine, "WORKSPACE_BROWSER", "PROMPT_TO_CHECKOUT_TITLE");

				var mr = MessageBox.Show(promptMessage, promptTitle, MessageBoxButtons.YesNo); 
                if (mr == DialogResult.Yes )
				{	
					bool fileReloaded;
					WorkspaceFile parentworkspaceFile = app.Engine.CurrentWorkspaceFile;
					WorkspaceObject fileObj = null;
					if(parentworkspaceFile != null)
					{
						fileObj = parentworkspaceFile.FindWorkspaceObject(fileHolder.FilePath);
					}
					if(fileObj == null)
					{
						return false;
					}
					// A false return here covers a declined save prompt, a caught COM error and an
					// unsuccessful command alike.
					if(!SourceControl.DoSCCOperation(app, SourceControlCommands.SCC_CHECKOUT,0, fileObj, out fileReloaded))
					{
						return false;
					}
					// A reload replaced the document the caller was about to edit, so the edit is
					// abandoned even though the checkout ran.
					if(fileReloaded)
					{
                        MessageBox.Show(MiscUtil.RString(app.Engine, "WORKSPACE_BROWSER", "FILE_RELOADED_OPERATION_CANNOT_CONTINUE"), MiscUtil.RString(app.Engine, "SEQEDIT_DIALOGS", "SEQEDIT_DEF_CAPTION"));
						return false;
					}
					else
					{
						// We must verify the file is checked out - there is no guarantee it actually checked out using the command above
						// (e.g. Source Control provider requires an exclusive lock on the revision being checked out, so this fails)
						if (!IsCheckedOut(app.Engine, fileHolder.FilePath))
						{
                            MessageBox.Show(MiscUtil.RString(app.Engine, "WORKSPACE_BROWSER", "FILE_NOT_CHECKED_OUT"), MiscUtil.RString(app.Engine, "SEQEDIT_DIALOGS", "SEQEDIT_DEF_CAPTION"));
							return false;
						}
					}		
				}
				else
				{
					// On No, editing proceeds only if read-only files may be edited; clearing
					// PromptForCheckout then makes ShouldAttemptCheckoutOnEdit return false for
					// this holder, so the user isn't asked again.
					if(app.AllowEditingOfReadOnlyFiles)
					{
						fileHolder.PromptForCheckout = false;
					}
					return app.AllowEditingOfReadOnlyFiles;
				}
			}
			// Reached when no checkout was needed, or the checkout ran without a reload and the
			// file is now checked out.
			return true;
		}
	}
}
