/*
 * Lets one element-difference row be edited, checked and opened from the differ UI. It decides
 * whether the selected rows can be applied to the merged file, and opens an element's location in
 * the SeqEdit.exe found in the system directory. String values (comments, values, array elements)
 * can be edited in an external diff or merge tool. UseExternalToolToCompareAndEditValues writes
 * each side to a temporary text file with CreateFileWithStringValue and runs LaunchExternalTool,
 * which checks IsExternalToolConfigured first. It then reads edits back with
 * SetStringValueFromFile or warns through DisplayErrorIfValueModifiedInExternalTool, and always
 * deletes the temporary files. DoCustomChange sends each element kind to a property dialog, the
 * in-app editor or the external tool, then re-diffs and marks the file modified.
 */
namespace FileDifferUI
{
	#region Using Directives

	using Infragistics.Win.UltraWinTree;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using NationalInstruments.TestStand.Interop.API;
	using NationalInstruments.TestStand.TSUtils;
	using NationalInstruments.TestStand.SeqEdit.Support;
	using NationalInstruments.TestStand.PropertyLoaderUI;

	#endregion Using Directives

	public partial class DifferDifferencesControl : UserControl
	{
		#region Fields

		public partial class ElementDifferenceData : ItemDifferData
		{
			#region Methods

			/// <summary>
			/// Returns true only if at least one selected row can take its value from sourceFile
			/// into the merged file. No array-element row may fail the index checks, and every
			/// selected row must have a property in sourceFile. Any row that fails an index check
			/// ends the method with false at once, whatever earlier rows allowed.
			/// </summary>
			private bool CanApplySelectedChangesToMergedFile(TSFileDiffer.Interop.DifferSourceFiles sourceFile)
			{
				// Becomes true once any selected row qualifies; it is never reset to false in this
				// loop.
				bool canApplyChanges = false;
				foreach (int selectedRow in DifferencesControl.DifferencesPropertyPanel.SelectedRows)
				{
					ElementDifferenceData data = DifferencesControl.DifferencesPropertyPanel.GetRowData(selectedRow)
						as ElementDifferenceData;

					// Difference types are always read against the merged file here, whatever
					// sourceFile was passed in.
					PropertyObject mergedPropertyObject = data.GetPropertyObject(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge);
					TSFileDiffer.Interop.DifferenceTypes curDiffType = data.GetDifferenceType(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge);

					// Index checks apply only to array-element rows; all other element kinds go
					// straight to the per-source test below.
					if (data.mElementDifference.PropertyElement == TSFileDiffer.Interop.DifferPropertyElements.kElementArrayElementValue)
					{
						if (curDiffType == TSFileDiffer.Interop.DifferenceTypes.msInsertDifference
							|| curDiffType == TSFileDiffer.Interop.DifferenceTypes.msValueDifference)
						{
							// An inserted element may only be placed at the end of the merged
							// array. With 3 merged elements, index 3 passes and index 2 returns
							// false.
							if (mergedPropertyObject != null
								&& curDiffType == TSFileDiffer.Interop.DifferenceTypes.msInsertDifference
								&& (data.ArrayElementIndex != mergedPropertyObject.GetNumElements()))
							{
								// One misplaced row rejects the whole selection, even if other
								// rows already set canApplyChanges.
								return false;
							}
						}
						else
						{
							// For other difference types an index up to the element count is
							// accepted. A null merged object skips this check, as in the added
							// case above.
							if (mergedPropertyObject != null
								&& data.ArrayElementIndex > mergedPropertyObject.GetNumElements())
							{
								return false;
							}
						}
					}

					// The base file is the only source for which a delete difference also counts
					// as something to apply.
					if (sourceFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase)
					{
						// The row qualifies if the value differs from the merged file, or the
						// merged value came from another file, or the merged side shows a delete
						// or no change.
						if (data.CanAppliedValueToMergedFile(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase)
						&& (data.ValueIsDifferentFromMergedFile(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase)
						|| (data.mElementDifference.SourceFileForPropertyAppliedToMergedFile != TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase)
						|| (curDiffType == TSFileDiffer.Interop.DifferenceTypes.msDeleteDifference)
						|| (curDiffType == TSFileDiffer.Interop.DifferenceTypes.msNoChanges)
						))
						{
							canApplyChanges = true;
						}
					}
					else
					{
						// For the first and second files, a delete difference alone is not enough;
						// only a value difference, another applied source, or no change counts.
						if (data.CanAppliedValueToMergedFile(sourceFile))
						{
							if (data.ValueIsDifferentFromMergedFile(sourceFile)
								|| data.mElementDifference.SourceFileForPropertyAppliedToMergedFile != sourceFile
								|| curDiffType == TSFileDiffer.Interop.DifferenceTypes.msNoChanges
								)
							{
								canApplyChanges = true;
							}
						}
					}
				}
				// A second pass runs only when some row qualified, and rejects the selection if
				// any selected row has no property in sourceFile.
				if (canApplyChanges)
				{
					foreach (int selectedRow in DifferencesControl.DifferencesPropertyPanel.SelectedRows)
					{
						ElementDifferenceData data = DifferencesControl.DifferencesPropertyPanel.GetRowData(selectedRow)
							as ElementDifferenceData;

						if (data.GetPropertyObject(sourceFile) == null)
						{
							// Cannot apply changes if a selected row has no property in the source file.
							return false;
						}
					}
				}
				// Reaching here means no row failed a check, so the flag decides the result.
				return canApplyChanges;
			}

			/// <summary>
			/// Decides whether the go-to-location action is offered for this row and file. The
			/// property must exist in that file, navigation must be allowed and the row must not be
			/// under types. The file must not be a station globals or users file, and the element
			/// must be one of eight listed kinds.
			/// </summary>
			private bool CanGotoLocation(TSFileDiffer.Interop.DifferSourceFiles sourceFile,
				TSFileDiffer.Interop.DifferPropertyElements propertyElement)
			{
				// The file type comes from the holder's file object, so a holder for sourceFile
				// must exist before this is called.
				PropertyObjectFileTypes fileType = DifferencesControl.FileDifferControl.GetFileHolder(sourceFile).FileObject.FileType;
				// GetPropertyObjectOrAttributesRootProperty must also give a non-null object,
				// since GotoLocation builds the location from that object.
				return PropertyHasThisElement(sourceFile)
							&& AllowGotoLocation
							&& !IsUnderTypes
							&& (fileType != PropertyObjectFileTypes.FileType_StationGlobalsFile)
							&& (fileType != PropertyObjectFileTypes.FileType_UsersFile)
							&& GetPropertyObjectOrAttributesRootProperty(sourceFile) != null
							&& (propertyElement == TSFileDiffer.Interop.DifferPropertyElements.kElementValue
								|| propertyElement == TSFileDiffer.Interop.DifferPropertyElements.DifferPropertiesElementDefaultValue
								|| propertyElement == TSFileDiffer.Interop.DifferPropertyElements.DifferPEComment
								|| propertyElement == TSFileDiffer.Interop.DifferPropertyElements.kElementFlags
								|| propertyElement == TSFileDiffer.Interop.DifferPropertyElements.kElementNumericFormat
								|| propertyElement == TSFileDiffer.Interop.DifferPropertyElements.DifferPropertiesElementLocking
								|| propertyElement == TSFileDiffer.Interop.DifferPropertyElements.kElementPropertyAttributes
								|| propertyElement == TSFileDiffer.Interop.DifferPropertyElements.kElementChildProperties
								);
			}

			/// <summary>
			/// Menu handler that opens the element in SeqEdit.exe. It may first warn about the
			/// merged file and offer to save a modified file, then fills the shared location list
			/// and asks it to open the location.
			/// </summary>
			protected void GotoLocation(object sender, EventArgs e)
			{
				// The menu item's Tag must hold the DifferSourceFiles value the menu was built
				// for; the cast depends on it.
				TSFileDiffer.Interop.DifferSourceFiles sourceFile = (TSFileDiffer.Interop.DifferSourceFiles)(sender as MenuItem).Tag;
				DifferFileHolder file = DifferencesControl.FileDifferControl.GetFileHolder(sourceFile);

				// The merged file can only be opened once it exists on disk. Even then the user is
				// warned that it will not be reloaded here.
				if (sourceFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge)
				{
					// An empty path or a path with no file ends the action after a warning.
					if (string.IsNullOrEmpty(file.FilePath) || !File.Exists(file.FilePath))
					{
						MessageBox.Show(DifferencesControl.Translator.Translate("CANNOT_GOTO_LOCATION_UNSAVED_FILE"),
							DifferencesControl.Translator.Translate("DIFFER_APP_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}
					MessageBox.Show(DifferencesControl.Translator.Translate("MERGED_FILE_WILL_NOT_BE_RELOADED"),
						DifferencesControl.Translator.Translate("DIFFER_APP_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				// Yes saves, No goes on with the copy on disk as it is, and Cancel stops the whole
				// action.
				if (file.IsModifiedByUser)
				{
					DialogResult result = MessageBox.Show(DifferencesControl.Translator.Translate("FILE_IS_MODIFIED").Replace("%1", file.FilePath),
						DifferencesControl.Translator.Translate("DIFFER_APP_CAPTION"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);

					if (result == DialogResult.Cancel)
					{
						return;
					}
					else if (result == DialogResult.Yes)
					{
						// Only the chosen file is saved for base, first or second. For the merged
						// file, SaveModifiedFiles on the differ control is used.
						if (sourceFile != TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge)
						{
							// Saving happens before the location is built, so the editor opens the
							// saved file.
							file.Save();
						}
						else
						{
							DifferencesControl.FileDifferControl.SaveModifiedFiles();
						}
					}
				}
				// The attributes root property is used when the property object itself is not what
				// the element points at, matching the check in CanGotoLocation.
				PropertyObject propertyObject = GetPropertyObjectOrAttributesRootProperty(sourceFile);

				// The shared location list is cleared first so that only this element's location
				// is sent to the editor.
				DifferencesControl.Locations.Clear();
				int options = 0;
				Location location = DifferencesControl.Locations.AddFileLocationByObject(propertyObject, PropertyObjectElement, 0, -1);

				// A holder whose UnsavedFileID is not -1 gets that id on the location, and a
				// nonzero options value is passed with the request.
				if (file.UnsavedFileID != -1)
				{
					location.FileId = file.UnsavedFileID;
					options = 16;
				}
				// The editor path is built by joining the engine's system directory and
				// SeqEdit.exe with a backslash.
				string seqeditPath = DifferencesControl.FileDifferControl.Engine.GetTestStandPath(TestStandPaths.TestStandPath_SystemDir) + "\\" + "SeqEdit.exe";

				// If the executable is missing, an error shows the full path that was tried, and
				// nothing is launched.
				if (File.Exists(seqeditPath))
				{
					DifferencesControl.Locations.GotoLocationInApplication(seqeditPath, options);
				}
				else
				{
					MessageBox.Show(DifferencesControl.Translator.Translate("SEQEDIT_NOT_FOUND").Replace("%1", seqeditPath),
						DifferencesControl.Translator.Translate("DIFFER_APP_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			/// <summary>
			/// Create a temporary file for the element selected by the user. The element could be value, comment, etc.
			/// </summary>
			/// <param name="sourceFile">
			/// Has property element.
			/// </param>
			/// <param name="propertyElement">
			/// Which property element to make a temporary file with.
			/// </param>
			/// <param name="makeFileReadOnly">
			/// If set to make read only, then make the file read only.
			/// </param>
			/// <returns>
			/// String representing the file path.
			/// </returns>
			private string CreateFileWithStringValue(TSFileDiffer.Interop.DifferSourceFiles sourceFile, 
				TSFileDiffer.Interop.DifferPropertyElements propertyElement,
				bool makeFileReadOnly = false)
			{
				PropertyObject propertyObject = GetPropertyObject(sourceFile);
				DifferFileHolder fileholder = DifferencesControl.FileDifferControl.GetFileHolder(sourceFile);
				// A missing property still gets a temporary file; its name just has empty
				// parentheses and its content stays empty.
				string propertyName = propertyObject != null ? propertyObject.Name : "";
				
				// For a display name "Seq.seq" and property "Msg" this gives "Seq(Msg)" before
				// trimming and making the name a valid path.
				string tempFileName = Path.GetFileNameWithoutExtension(fileholder.DisplayName) + "(" + propertyName + ")";
				tempFileName = TSPath.MakeValidPath(tempFileName.Trim());
				// The engine creates the file with a txt extension and returns its full path,
				// which the caller must delete later.
				string tempPath = DifferencesControl.FileDifferControl.Engine.CreateTempFile(tempFileName, "txt", "");

				using (StreamWriter sw = new StreamWriter(tempPath))
				{
					// Only string data is written. Non-string values, other element kinds, and
					// array indexes at or past the element count leave the file empty.
					if (propertyObject != null)
					{
						switch (propertyElement)
						{
							default:
								break;
							case TSFileDiffer.Interop.DifferPropertyElements.DifferPEComment:
								sw.Write(propertyObject.Comment);
								break;
							case TSFileDiffer.Interop.DifferPropertyElements.kElementValue:
								// A plain value is written only when the property's own value type
								// is string.
								if (propertyObject.Type.ValueType == PropertyValueTypes.PropValType_String)
								{
									sw.Write(propertyObject.GetFormattedValue("", 0, "", true, ""));
								}
								break;
							case TSFileDiffer.Interop.DifferPropertyElements.kElementArrayElementValue:
								// Array elements are written only for string element types and an
								// index below the element count, so index 3 of a 3-element array
								// writes nothing.
								if (propertyObject.Type.ElementType.ValueType == PropertyValueTypes.PropValType_String
									&& ArrayElementIndex < propertyObject.GetNumElements())
								{
									sw.Write(propertyObject.GetValStringByOffset(ArrayElementIndex, 0));
								}
								break;
						}
					}
					sw.Close();
				}

				// The read-only attribute is set only after the writer is closed, because writing
				// to a read-only file would fail.
				if (makeFileReadOnly)
				{
					File.SetAttributes(tempPath, FileAttributes.ReadOnly);
				}

				return tempPath;
			}

			/// <summary>
			/// Reads the whole file as one string with the default StreamReader encoding detection.
			/// </summary>
			internal static string GetStringValueFromFile(string filePath)
			{
				string filecontents = "";

				using (StreamReader sr = new StreamReader(filePath))
				{
					filecontents = sr.ReadToEnd();
					sr.Close();
				}
				return filecontents;
			}

			/// <summary>
			/// Writes the temporary file's text back into the property for the given element kind.
			/// It returns true only if the stored value was actually changed, so an unchanged file
			/// causes no rediff.
			/// </summary>
			private bool SetStringValueFromFile(string filePath, TSFileDiffer.Interop.DifferSourceFiles sourceFile, TSFileDiffer.Interop.DifferPropertyElements propertyElement)
			{
				bool valueChanged = false;
				PropertyObject propertyObject = GetPropertyObject(sourceFile);
				// Without a property object, the file is not read at all and false is returned.
				if (propertyObject != null)
				{
					string filecontents = GetStringValueFromFile(filePath);
					switch (propertyElement)
					{
						default:
							break;
						case TSFileDiffer.Interop.DifferPropertyElements.DifferPEComment:
							if (propertyObject.Comment != filecontents)
							{
								propertyObject.Comment = filecontents;
								valueChanged = true;
							}
							break;
						case TSFileDiffer.Interop.DifferPropertyElements.kElementValue:
							// The value is compared in formatted form but stored with
							// SetValString, so a text that already matches the formatted value is
							// left untouched.
							if (propertyObject.GetFormattedValue("", 0, "", true, "") != filecontents)
							{
								propertyObject.SetValString("", 0, filecontents);
								valueChanged = true;
							}
							break;
						case TSFileDiffer.Interop.DifferPropertyElements.kElementArrayElementValue:
							// An array index at or past the element count changes nothing, so the
							// array never grows from this path.
							if ((ArrayElementIndex < propertyObject.GetNumElements())
								&& (propertyObject.GetValStringByOffset(ArrayElementIndex, 0) != filecontents))
							{
								propertyObject.SetValStringByOffset(ArrayElementIndex, 0, filecontents);
								valueChanged = true;
							}
							break;
					}
				}
				// Element kinds other than comment, value and array element always give false.
				return valueChanged;
			}

			/// <summary>
			/// Returns whether the external tool for the current mode is turned on in the settings.
			/// Merge mode uses the merge setting and two-file mode uses the diff setting. If it is
			/// off, the user is offered the options dialog and the setting is read again
			/// afterwards.
			/// </summary>
			private bool IsExternalToolConfigured()
			{
				bool useExternalViewer = HasMergeFile ? DifferencesControl.FileDifferControl.DifferSettingsFile.UseExternalMergeApp : DifferencesControl.FileDifferControl.DifferSettingsFile.UseExternalDifferApp;

				// Answering No to the prompt returns false without any further message.
				if (!useExternalViewer)
				{
					// The translated tool name fills %1 in both the caption and the description
					// text.
					string toolName = HasMergeFile ? "MERGE_NAME" : "DIFF_NAME";

					string captionKey = "CONFIGURE_TOOL_CAPTION";
					string descrKey = "CONFIGURE_TOOL_DESCRIPTION";

					toolName = DifferencesControl.Translator.Translate(toolName);
					captionKey = DifferencesControl.Translator.Translate(captionKey);
					descrKey = DifferencesControl.Translator.Translate(descrKey);

					captionKey = captionKey.Replace("%1", toolName);
					descrKey = descrKey.Replace("%1", toolName);

					if (MessageBox.Show(descrKey, captionKey, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
					{
						// The options form depends on the host control: the import-preview control
						// gets its own form, and other controls get the differ options form.
						if (DifferencesControl.FileDifferControl is ImportPreviewControl)
						{
							using (ImportPreviewOptionsForm optionForm = new ImportPreviewOptionsForm(DifferencesControl.FileDifferControl.Engine, DifferencesControl.FileDifferControl.DifferSettingsFile, 0))
							{
								optionForm.ShowDialog();
							}
						}
						else
						{
							using (DifferOptionsForm optionForm = new DifferOptionsForm(DifferencesControl.FileDifferControl.Engine, DifferencesControl.FileDifferControl.DifferSettingsFile, 1))
							{
								optionForm.ShowDialog();
							}
						}
						// The setting is read again because the options dialog may have turned the
						// tool on.
						useExternalViewer = HasMergeFile ? DifferencesControl.FileDifferControl.DifferSettingsFile.UseExternalMergeApp : DifferencesControl.FileDifferControl.DifferSettingsFile.UseExternalDifferApp;
						// A setting that is still off after the dialog gives an error, and false
						// is returned.
						if (!useExternalViewer)
						{
							captionKey = "ERROR_CAPTION";
							descrKey = "TOOL_NOT_CONFIGURED_DESCRIPTION";

							captionKey = DifferencesControl.Translator.Translate(captionKey);
							descrKey = DifferencesControl.Translator.Translate(descrKey);

							descrKey = descrKey.Replace("%1", toolName);

							MessageBox.Show(descrKey, captionKey, MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
					}
				}
				// A true result means the setting is on; it does not check that the tool's
				// location points to a runnable program.
				return useExternalViewer;
			}

			/// <summary>
			/// Used when the target file may not be written. It reads the tool's output and
			/// compares it with the property's current value for the element kind. If they differ,
			/// an error shows the file path and both values, so the user knows the edit was
			/// dropped.
			/// </summary>
			private void DisplayErrorIfValueModifiedInExternalTool(string filePath, TSFileDiffer.Interop.DifferSourceFiles sourceFile, TSFileDiffer.Interop.DifferPropertyElements propertyElement)
			{
				string valueFromExternalFile = GetStringValueFromFile(filePath);
				string oldValue = "";
				PropertyObject propertyObject = GetPropertyObject(sourceFile);
				// A missing property leaves oldValue empty, so any non-empty tool output counts as
				// a change.
				if (propertyObject != null)
				{
					switch (propertyElement)
					{
						default:
							break;
						case TSFileDiffer.Interop.DifferPropertyElements.DifferPEComment:
							oldValue = propertyObject.Comment;
							break;
						case TSFileDiffer.Interop.DifferPropertyElements.kElementValue:
							oldValue = propertyObject.GetFormattedValue("", 0, "", true, "");
							break;
						case TSFileDiffer.Interop.DifferPropertyElements.kElementArrayElementValue:
							// An index at or past the element count also leaves oldValue empty.
							if (ArrayElementIndex < propertyObject.GetNumElements())
							{
								oldValue = propertyObject.GetValStringByOffset(ArrayElementIndex, 0);
							}
							break;
					}
				}
				if (valueFromExternalFile != oldValue)
				{
					string fileName = DifferencesControl.FileDifferControl.GetFileHolder(sourceFile).FilePath;

					string captionKey = "ERROR_CAPTION";
					string messageKey = "ERROR_VALUE_MODIFIED_BY_EXTERNAL_TOOl";

					captionKey = DifferencesControl.Translator.Translate(captionKey);
					messageKey = DifferencesControl.Translator.Translate(messageKey);

					// %1 takes the file path, %2 the current value and %3 the value the tool
					// wrote.
					messageKey = messageKey.Replace("%1", fileName);
					messageKey = messageKey.Replace("%2", oldValue);
					messageKey = messageKey.Replace("%3", valueFromExternalFile);

					MessageBox.Show(messageKey, captionKey, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}

			/// <summary>
			/// Runs the configured external tool on the given files and returns true only if the
			/// wait dialog closes with OK. A failed launch, an unconfigured tool or any other
			/// dialog result gives false.
			/// </summary>
			internal bool LaunchExternalTool(string file1Path, string file2Path, string file3Path = null, string file4Path = null)
			{
				bool applyModificationInTSDiffer = false;
				// Configuration is checked here, so every launch may first prompt the user to open
				// the options dialog.
				if (IsExternalToolConfigured())
				{
					// In merge mode, callers pass base, first, second and merged paths in that
					// order.
					if (HasMergeFile)
					{
						string arguments = DifferencesControl.FileDifferControl.DifferSettingsFile.ExternalMergeAppArguments;
						// Each placeholder is replaced with a quoted path: %b takes the base file,
						// %1 and %2 the two compared files, and %r the result file.
						arguments = arguments.Replace("%b", "\"" + file1Path + "\"");
						arguments = arguments.Replace("%1", "\"" + file2Path + "\"");
						arguments = arguments.Replace("%2", "\"" + file3Path + "\"");
						arguments = arguments.Replace("%r", "\"" + file4Path + "\"");

						// The Process object is disposed after the wait dialog returns, once the
						// external program has been started.
						using (Process process = new Process())
						{
							process.StartInfo = new System.Diagnostics.ProcessStartInfo(DifferencesControl.FileDifferControl.DifferSettingsFile.ExternalMergeAppLocation, arguments);
							try
							{
								process.Start();

								// The wait dialog is given the running process and blocks until it
								// closes; only OK lets the caller read the files back.
								using (WaitForExternalProcessForm dlg = new WaitForExternalProcessForm(process, DifferencesControl.Translator))
								{
									if (dlg.ShowDialog() == DialogResult.OK)
									{
										applyModificationInTSDiffer = true;
									}
								}
							}
							catch (System.Exception ex)
							{
								// A launch failure shows the configured tool location and the
								// exception message, and the method returns false.
								string caption = DifferencesControl.Translator.Translate("DIFFER_APP_CAPTION");
								string message = DifferencesControl.Translator.Translate("UNABLE_TO_LAUNCH_EXTERNAL_TOOL");
								message = message.Replace("%1", DifferencesControl.FileDifferControl.DifferSettingsFile.ExternalMergeAppLocation);
								message = message + "\n\n" + ex.Message;
								MiscUtil.DisplayErrorMessage(caption, message);
							}
						}
					}
					else
					{
						// Two-file mode substitutes only %1 and %2, so file3Path and file4Path are
						// not used.
						string arguments = DifferencesControl.FileDifferControl.DifferSettingsFile.ExternalDifferAppArguments;
						arguments = arguments.Replace("%1", "\"" + file1Path + "\"");
						arguments = arguments.Replace("%2", "\"" + file2Path + "\"");
						using (Process process = new Process())
						{
							process.StartInfo = new System.Diagnostics.ProcessStartInfo(DifferencesControl.FileDifferControl.DifferSettingsFile.ExternalDifferAppLocation, arguments);
							try
							{
								process.Start();

								using (WaitForExternalProcessForm dlg = new WaitForExternalProcessForm(process, DifferencesControl.Translator))
								{
									if (dlg.ShowDialog() == DialogResult.OK)
									{
										applyModificationInTSDiffer = true;
									}
								}
							}
							catch (System.Exception ex)
							{
								string caption = DifferencesControl.Translator.Translate("DIFFER_APP_CAPTION");
								string message = DifferencesControl.Translator.Translate("UNABLE_TO_LAUNCH_EXTERNAL_TOOL");
								message = message.Replace("%1", DifferencesControl.FileDifferControl.DifferSettingsFile.ExternalDifferAppLocation);
								message = message + "\n\n" + ex.Message;
								MiscUtil.DisplayErrorMessage(caption, message);
							}
						}
					}
				}
				return applyModificationInTSDiffer;
			}

			/// <summary>
			/// Edits a comment, value or array element through the external tool using temporary
			/// files. Each side is written to a file, read-only where it may not be changed, and
			/// the tool is run. Accepted edits are copied back into each writable side, and the
			/// temporary files are deleted in every case. Returns true if at least one property
			/// value was changed.
			/// </summary>
			internal bool UseExternalToolToCompareAndEditValues(TSFileDiffer.Interop.DifferPropertyElements propertyElement)
			{
				string originalFile = null;
				string parentFile = null;
				string siblingFile = null;
				string mergedFile = null;
				bool applyModificationInTSDiffer = false;
				try
				{
					if (HasMergeFile)
					{
						// The merged side may be written only if its value is editable, its file
						// is not read-only and the differences are not in types.
						bool allowWrites = CanEditValue(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge)
							&& !IsFileReadOnly(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge)
							&& !DifferencesControl.FileDifferControl.DifferencesInTypes;

						// Base, first and second are always read-only inputs in merge mode; only
						// the merged file can carry edits back.
						originalFile = CreateFileWithStringValue(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase,
							propertyElement,
							true);
						parentFile = CreateFileWithStringValue(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst,
							propertyElement,
							true);
						siblingFile = CreateFileWithStringValue(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond,
							propertyElement,
							true);
						// The merged file's read-only flag is the inverse of allowWrites, so the
						// tool cannot save where no write-back would happen.
						mergedFile = CreateFileWithStringValue(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge,
							propertyElement,
							!allowWrites);

						// The argument order matches the %b, %1, %2 and %r placeholders used for
						// the merge command line.
						bool fileModified = LaunchExternalTool(originalFile, parentFile, siblingFile, mergedFile);
						if (fileModified)
						{
							// An edit to a file that may not be written is not applied; the user
							// is told if its content changed.
							if (allowWrites)
							{
								applyModificationInTSDiffer = SetStringValueFromFile(mergedFile, TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge, propertyElement);
							}
							else
							{
								DisplayErrorIfValueModifiedInExternalTool(mergedFile,
									TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge,
									propertyElement);
							}
						}
					}
					else
					{
						// In two-file mode each side has its own write permission, computed with
						// the same three tests as in merge mode.
						bool allowWrites = CanEditValue(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst)
							&& !IsFileReadOnly(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst)
							&& !DifferencesControl.FileDifferControl.DifferencesInTypes;

						bool allowWrites2 = CanEditValue(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond)
							&& !IsFileReadOnly(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond)
							&& !DifferencesControl.FileDifferControl.DifferencesInTypes;

						parentFile = CreateFileWithStringValue(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst,
							propertyElement,
							!allowWrites);
						siblingFile = CreateFileWithStringValue(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond,
							propertyElement,
							!allowWrites2);

						// With a two-file tool, only %1 and %2 get paths.
						bool fileModified = LaunchExternalTool(parentFile, siblingFile);
						if (fileModified)
						{
							if (allowWrites)
							{
								applyModificationInTSDiffer = SetStringValueFromFile(parentFile, TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst, propertyElement);
							}
							else
							{
								DisplayErrorIfValueModifiedInExternalTool(parentFile,
									TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst,
									propertyElement);
							}
							if (allowWrites2)
							{
								// The results are OR'd so that a change on either side makes the
								// method return true.
								applyModificationInTSDiffer |= SetStringValueFromFile(siblingFile, TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond, propertyElement);
							}
							else
							{
								DisplayErrorIfValueModifiedInExternalTool(siblingFile,
									TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond,
									propertyElement);
							}
						}
					}
				}
				finally
				{
					// Cleanup runs in finally, so temporary files are removed even when creation,
					// launching or write-back throws; null entries mean that file was never
					// created.
					if (!string.IsNullOrEmpty(originalFile))
					{
						TSPath.DeleteFileIfExists(originalFile, false);
					}
					if (!string.IsNullOrEmpty(parentFile))
					{
						TSPath.DeleteFileIfExists(parentFile, false);
					}
					if (!string.IsNullOrEmpty(siblingFile))
					{
						TSPath.DeleteFileIfExists(siblingFile, false);
					}
					if (!string.IsNullOrEmpty(mergedFile))
					{
						TSPath.DeleteFileIfExists(mergedFile, false);
					}
				}
				return applyModificationInTSDiffer;
			}

			/// <summary>
			/// Opens the editor that fits this row's element kind for sourceFile, then re-diffs and
			/// refreshes when something changed. Attributes, child properties, flags, numeric
			/// format and array bounds use the property's own dialogs. Comments and values use the
			/// in-app compare form or the external tool.
			/// </summary>
			private void DoCustomChange(TSFileDiffer.Interop.DifferSourceFiles sourceFile, bool useExternalDifferToolForEditing = false)
			{
				bool changedArray = false;
				bool rediffParent = false;
				bool actionDone = false;
				PropertyObject propertyObject = GetPropertyObject(sourceFile);

				// A nonzero options value is passed to every property dialog when the file is
				// read-only.
				int options = IsFileReadOnly(sourceFile) ? 131072 : 0;
				// Nothing happens without editing privileges; this check comes before any dialog
				// or panel update.
				if(!DifferencesControl.FileDifferControl.HasEditingPriviledges(null))
				{
					return;
				}
				switch (mElementDifference.PropertyElement)
				{
					default:
						{
							break;
						}
					// The panel update begun here is ended at the end of the method, through the
					// rediffParent flag.
					case TSFileDiffer.Interop.DifferPropertyElements.kElementPropertyAttributes:
					case TSFileDiffer.Interop.DifferPropertyElements.kElementChildProperties:
						{
							rediffParent = true;
							DifferencesControl.DifferencesPropertyPanel.BeginUpdate();
							// Here changedArray is set whether or not the dialog reports a change;
							// actionDone records whether it did.
							if (propertyObject.DisplayAttributesDialog("", null, options))
							{
								actionDone = true;
							}
							changedArray = true;
						}
						break;
					case TSFileDiffer.Interop.DifferPropertyElements.DifferPEComment:
						{
							bool doinTSDiffer = true;
							List<CustomValueChangeForm.PropertyInfo> propInfoList = new List<CustomValueChangeForm.PropertyInfo>();

							// In merge mode the in-app form gets four entries in a fixed order:
							// base, first, second, merged. In two-file mode it gets first and
							// second.
							if (HasMergeFile)
							{
								if (useExternalDifferToolForEditing)
								{
									doinTSDiffer = false;
									// With the external tool, the result is true only if
									// SetStringValueFromFile actually changed a property.
									changedArray = UseExternalToolToCompareAndEditValues(TSFileDiffer.Interop.DifferPropertyElements.DifferPEComment);

								}
								else
								{
									// The merged entry takes the color of the file its value was
									// applied from, except that a base-applied value uses the
									// normal window color.
									Color BGcolor = DifferencesControl.LegendControl.GetFileBGColor(mElementDifference.SourceFileForPropertyAppliedToMergedFile);
									if (mElementDifference.SourceFileForPropertyAppliedToMergedFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase)
									{
										BGcolor = SystemColors.Window;
									}

									propInfoList.Add(new CustomValueChangeForm.PropertyInfo(
										GetPropertyObject(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase),
										DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase),
										DifferencesControl.LegendControl.GetFileBGColor(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase)));
									propInfoList.Add(new CustomValueChangeForm.PropertyInfo(
										GetPropertyObject(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst),
										DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst),
										DifferencesControl.LegendControl.GetFileBGColor(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst)));
									propInfoList.Add(new CustomValueChangeForm.PropertyInfo(
										GetPropertyObject(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond),
										DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond),
										DifferencesControl.LegendControl.GetFileBGColor(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond)));
									propInfoList.Add(new CustomValueChangeForm.PropertyInfo(
										GetPropertyObject(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge),
										DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge),
										BGcolor));
								}
							}
							else if (useExternalDifferToolForEditing)
							{
								doinTSDiffer = false;
								changedArray = UseExternalToolToCompareAndEditValues(TSFileDiffer.Interop.DifferPropertyElements.DifferPEComment);
							}
							else
							{
								propInfoList.Add(new CustomValueChangeForm.PropertyInfo(
									GetPropertyObject(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst),
									DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst),
									DifferencesControl.LegendControl.GetFileBGColor(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst)));
								propInfoList.Add(new CustomValueChangeForm.PropertyInfo(
									GetPropertyObject(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond),
									DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond),
									DifferencesControl.LegendControl.GetFileBGColor(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond)));
							}
							// The in-app form is shown only when the external tool was not used;
							// OK counts as a change.
							if (doinTSDiffer)
							{
								using (CustomValueChangeForm dlg = new CustomValueChangeForm(this,
									propInfoList,
									sourceFile,
									DifferencesControl.FileDifferControl.Engine,
									DifferencesControl.Translator,
									DifferencesControl.FileDifferControl.DifferSettingsFile))
								{
									if (dlg.ShowDialog() == DialogResult.OK)
									{
										changedArray = true;
									}
								}
							}
						}
						break;
					case TSFileDiffer.Interop.DifferPropertyElements.kElementFlags:
						{
							// Only the flag bit 8 in the dialog's result counts as a change here.
							if ((propertyObject.DisplayFlagsDialog("", options) & 8) != 0)
							{
								changedArray = true;
							}
							break;
						}
					case TSFileDiffer.Interop.DifferPropertyElements.kElementNumericFormat:
						{
							bool changedDefaultVal;
							// The dialog also reports a default-value change through the out
							// parameter, but only its return value is used.
							if (propertyObject.DisplayEditNumericFormatDialog("", out changedDefaultVal, options | 1))
							{
								changedArray = true;
							}
							break;
						}
					case TSFileDiffer.Interop.DifferPropertyElements.kElementArrayDimensions:
						{
							// An accepted bounds change sets actionDone, so the parent is
							// refreshed below instead of only this row.
							if (propertyObject.DisplayArrayBoundsDialog("", options))
							{
								actionDone = true;
								changedArray = true;
							}
							break;
						}
					// Values and array elements follow the same path as comments, but pass the
					// row's own element kind on to the external tool.
					case TSFileDiffer.Interop.DifferPropertyElements.kElementValue:
					case TSFileDiffer.Interop.DifferPropertyElements.kElementArrayElementValue:
						{
							bool doinTSDiffer = true;
							List<CustomValueChangeForm.PropertyInfo> propInfoList = new List<CustomValueChangeForm.PropertyInfo>();

							if (HasMergeFile)
							{
								if (useExternalDifferToolForEditing)
								{
									doinTSDiffer = false;
									changedArray = UseExternalToolToCompareAndEditValues(mElementDifference.PropertyElement);

								}
								else
								{
									// The merged entry's color is chosen the same way as for
									// comments.
									Color BGcolor = DifferencesControl.LegendControl.GetFileBGColor(mElementDifference.SourceFileForPropertyAppliedToMergedFile);
									if (mElementDifference.SourceFileForPropertyAppliedToMergedFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase)
									{
										BGcolor = SystemColors.Window;
									}

									propInfoList.Add(new CustomValueChangeForm.PropertyInfo(
										GetPropertyObject(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase),
										DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase),
										DifferencesControl.LegendControl.GetFileBGColor(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileBase)));
									propInfoList.Add(new CustomValueChangeForm.PropertyInfo(
										GetPropertyObject(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst),
										DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst),
										DifferencesControl.LegendControl.GetFileBGColor(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst)));
									propInfoList.Add(new CustomValueChangeForm.PropertyInfo(
										GetPropertyObject(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond),
										DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond),
										DifferencesControl.LegendControl.GetFileBGColor(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond)));
									propInfoList.Add(new CustomValueChangeForm.PropertyInfo(
										GetPropertyObject(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge),
										DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge),
										BGcolor));
								}
							}
							else if (useExternalDifferToolForEditing)
							{
								doinTSDiffer = false;
								changedArray = UseExternalToolToCompareAndEditValues(mElementDifference.PropertyElement);
							}
							else
							{
								propInfoList.Add(new CustomValueChangeForm.PropertyInfo(
									GetPropertyObject(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst),
									DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst),
									DifferencesControl.LegendControl.GetFileBGColor(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileFirst)));
								propInfoList.Add(new CustomValueChangeForm.PropertyInfo(
									GetPropertyObject(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond),
									DifferencesControl.FileDifferControl.GetFileName(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond),
									DifferencesControl.LegendControl.GetFileBGColor(TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileSecond)));
							}
							if (doinTSDiffer)
							{
								using (CustomValueChangeForm dlg = new CustomValueChangeForm(this,
									propInfoList,
									sourceFile,
									DifferencesControl.FileDifferControl.Engine,
									DifferencesControl.Translator,
									DifferencesControl.FileDifferControl.DifferSettingsFile))
								{
									if (dlg.ShowDialog() == DialogResult.OK)
									{
										changedArray = true;
									}
								}
							}
						}
						break;
					// Name, default value and locking have no editor here, so nothing changes and
					// no refresh happens.
					case TSFileDiffer.Interop.DifferPropertyElements.kName:
					case TSFileDiffer.Interop.DifferPropertyElements.DifferPropertiesElementDefaultValue:
					case TSFileDiffer.Interop.DifferPropertyElements.DifferPropertiesElementLocking:
						{
							break;
						}
				}

				if (changedArray)
				{
					// For the merged file, the difference info is updated before any rediff, so
					// the rediff uses the new merged value.
					if (sourceFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge)
					{
						UpdateDifferenceInfoForMergedFile();
					}
					// When no dialog reported actionDone, only this row is re-diffed: 1 is passed
					// for the merged file and 0 for the others.
					if (actionDone == false)
					{
						int differObjectType = sourceFile == TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge
													? 1
													: 0;

						Rediff(differObjectType);
					}
					else if (sourceFile != TSFileDiffer.Interop.DifferSourceFiles.DifferSourceFileMerge)
					{
						RediffParent(0);

					}
					else
					{
						ParentRefreshPropertyInMergedFileAndApplyAllChanges();
					}
					// The file is marked modified and the views refreshed only when changedArray
					// is set.
					DifferencesControl.FileDifferControl.MarkAsModified(sourceFile);
					DifferencesControl.FileDifferControl.RefreshViews(true);
				}

				// This matches the BeginUpdate call for attributes and child properties, so the
				// panel is not left suspended even when nothing changed.
				if (rediffParent)
				{
					DifferencesControl.DifferencesPropertyPanel.EndUpdate();
				}
			}
			#endregion Methods
		}
		#endregion Fields

	}
}
