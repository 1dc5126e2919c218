using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;
using D = DragonNet;
using NationalInstruments.TestStand.SeqEdit.Support;
using TSFileDiffer.Interop;
using NationalInstruments.TestStand.TSUtils;

namespace FileDifferUI
{
    public partial class DifferDifferencesControl : System.Windows.Forms.UserControl
    {
		private partial class PropertyDifferenceData : ItemDifferData
		{
			// We track both if something can be applied to the merged file and not the merged file so that we can
			private bool CanApplySelectedChangesToMergedFile(DifferSourceFiles sourceFile)
			{
				// We need to return true only if BOTH are true. The first one (CanApplyItemsToMergedFile)
				// will be TRUE if there is a change that is selected (at least on) that is applyable.
				// The second one (CanApplyItemsToMergedFile_Only_		) , if there is one change that is not applyable, then then this variable
				// will be false and not enable the selection threfore we need to return false.
				bool canNotApply = false;
				// The result starts false and can only turn true. A selected row whose merged
				// property exists but cannot be replaced stops the scan and forces false, whatever
				// earlier rows set.
				foreach (int rowIndex in DifferencesControl.DifferencesPropertyPanel.SelectedRows)
				{
					DifferDifferencesControl.PropertyDifferenceData item = DifferencesControl.DifferencesPropertyPanel.GetRowData(rowIndex) as DifferDifferencesControl.PropertyDifferenceData;
					PropertyObject mergePropertyObject = item.GetPropertyObject(DifferSourceFiles.DifferSourceFileMerge);
					DifferenceTypes mergeDiffType = item.GetDifferenceType(DifferSourceFiles.DifferSourceFileMerge);

					// If the merged link exists and has type mismatch in type def file or is in a file with an error then it's not replaceable
					// For example in seq files where types are shared the types are only reported in the type definitions file. So if we are
					// trying to link in a file within a seq file and not in the types file, that should not be allowed
					if (mergePropertyObject != null && !item.IsReplaceable(DifferSourceFiles.DifferSourceFileMerge))
					{
						// This assigns false rather than leaving the flag alone, so one blocked
						// row disables the action for the whole selection.
						canNotApply = false;
						break;
					}

					// If the base file is selected then we want to enable "Set from Base File" for the following cases:
					//      1. The previous source file was not the base file (changes were applied from the updated file
					//      2. The property in the merged file was changed
					//      3. Property has new or missing properties in subproperties.
					if (sourceFile == DifferSourceFiles.DifferSourceFileBase)
					{
						// For the base file, a row qualifies if the merged value came from another
						// file, was changed in the merged file, or has added or missing
						// sub-properties.
						if (item.mDifference.SourceFileForPropertyAppliedToMergedFile != sourceFile ||
							 mergeDiffType == DifferenceTypes.msValueDifference || 
							 item.HasConflictInSubProperties)
						{
							canNotApply = true;
						}
					}
					else 
					{
                        // We can only enable the set from Updated File only if changes were applied from the base file
                        if (item.FilesHaveDifferences || item.mDifference.ChildrenHaveIgnoredDifferences)
						{
							// Here we want to set the enable flag to true if change were applied from the Base
							// file or if sub-properties contain new or missing properties.
							if (item.mDifference.SourceFileForPropertyAppliedToMergedFile != sourceFile || item.HasConflictInSubProperties)
							{
								canNotApply = true;
							}
						}
					}
				}
				return canNotApply;
			} // CanApplySelectedChangesToMergedFile

			// Checks if the GoTo Location can be turned on.  The source file must be the correct file holder and must not be under a type or in a workspace
			private bool CanGotoLocation(DifferSourceFiles sourceFile)
			{
				PropertyObjectFileTypes fileType = DifferencesControl.FileDifferControl.GetFileHolder(sourceFile).FileObject.FileType;
				// Type definitions, workspace files and NoSave files have no location to go to,
				// and the property must exist in that file.
				return AllowGotoLocation && !IsUnderTypes && fileType != PropertyObjectFileTypes.kPropertyObjectFileType_Workspace
					&& fileType != PropertyObjectFileTypes.kPropertyObjectFileType_NoSave && mDifference.GetPropertyObject(sourceFile) != null;
			} // CanGotoLocation

			// This method takes the source file (files can be the base, updated, and the merge file) and launches the propery editor with specific flags
			protected void GotoLocation(object sender, EventArgs e)
			{
				DifferSourceFiles sourceFile = (DifferSourceFiles)((MenuItem)sender).Tag;
				DifferFileHolder fileHolder = DifferencesControl.FileDifferControl.GetFileHolder(sourceFile);
				// The merged file must already exist on disk to be located, and the sequence
				// editor's edits to it will not be reloaded here.
				if (sourceFile == DifferSourceFiles.DifferSourceFileMerge)
				{
					if (string.IsNullOrEmpty(fileHolder.FilePath)|| !File.Exists(fileHolder.FilePath))
					{
						MessageBox.Show(DifferencesControl.Translator.Translate("CANNOT_GOTO_LOCATION_UNSAVED_FILE"), DifferencesControl.Translator.Translate("DIFFER_APP_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
						return;
					}

					MessageBox.Show(DifferencesControl.Translator.Translate("MERGED_FILE_WILL_NOT_BE_RELOADED"), DifferencesControl.Translator.Translate("DIFFER_APP_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}

				// Yes saves before jumping. The merged file is saved through SaveModifiedFiles,
				// the others through their own holder. No jumps without saving.
				if (fileHolder.IsModifiedByUser)
				{
					DialogResult dialogResult = MessageBox.Show(DifferencesControl.Translator.Translate("FILE_IS_MODIFIED").Replace("%1", fileHolder.FilePath), DifferencesControl.Translator.Translate("DIFFER_APP_CAPTION"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Information);
					if (dialogResult == DialogResult.Cancel)
					{
						return;
					}

					if (dialogResult == DialogResult.Yes)
					{
						if (sourceFile != DifferSourceFiles.DifferSourceFileMerge)
						{
							fileHolder.Save();
						}
						else
						{
							DifferencesControl.FileDifferControl.SaveModifiedFiles();
						}
					}
				}

				DifferencesControl.Locations.Clear();
				int flags = 0;
				Location location = DifferencesControl.Locations.AddFileLocationByObject(mDifference.GetPropertyObject(sourceFile), PropertyObjectElements.kPropertyObjectElementProperty, 0, -1);
				// An unsaved file is addressed by its in-memory ID, and the NewFile flag tells the
				// sequence editor about it.
				if (fileHolder.UnsavedFileID != -1)
				{
					location.FileId = fileHolder.UnsavedFileID;
					flags |= (int)GotoLocationFlags.kGotoLocationFlag_NewFile;
				}

				// The sequence editor is looked up only in the TestStand install folder. If it is
				// absent, an error is shown instead of launching.
				string seqEditFileName = DifferencesControl.FileDifferControl.Engine.GetTestStandPath(TestStandPaths.TestStandPath_TestStand) + "\\SeqEdit.exe";
				if (File.Exists(seqEditFileName))
				{
					DifferencesControl.Locations.GotoLocationInApplication(seqEditFileName, flags);
				}
				else
				{
					MessageBox.Show(DifferencesControl.Translator.Translate("SEQEDIT_NOT_FOUND").Replace("%1", seqEditFileName), DifferencesControl.Translator.Translate("DIFFER_APP_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			} // GotoLocation

			// Renames the property if the new property will create a name conflict
			private bool RenamePropertyIfNecessary(PropertyObject parent, PropertyObject newProperty, out bool cancel)
			{
				cancel = false;
				if (parent.Exists(newProperty.Name, 0))
				{
					// The first free suffix is chosen: with "X" and "X_1" taken, the name becomes
					// "X_2". Cancel is the default button, and on cancel nothing is renamed and
					// false is returned.
					int unique = 1;
					string newName = newProperty.Name;
					while (parent.Exists(newName + "_" + unique.ToString(), 0))
					{
						unique++;
					}

					newName = newName + "_" + unique.ToString();
					string caption = DifferencesControl.Translator.Translate("NEED_TO_RENAME_TITLE");
					DialogResult dr = MessageBox.Show(DifferencesControl.Translator.Translate("PROPERTY_WILL_BE_RENAMED").Replace("%1", newProperty.Name).Replace("%2", parent.Name).Replace("%3", newName), caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Information, MessageBoxDefaultButton.Button2);
					if (dr == DialogResult.Cancel)
					{
						cancel = true;
					}
					else
					{
						newProperty.Name = newName;
						return true;
					}
				}

				return false;
			}

			protected void GoToMovedProperty(object sender, EventArgs e)
			{
				MatchingMovedInfo matchingMovedInfo = (MatchingMovedInfo)((MenuItem)sender).Tag;
				GotoToMovedProperty(matchingMovedInfo);
			}


            // This method is called if changes were applied from the updated file to the merged file
			private void ApplyChangeFromSourceFileToMergedFile(DifferSourceFiles sourceFile)
			{
				// The previous source is saved so it can be restored if the copy is cancelled or
				// any step throws. This keeps the recorded source in line with what the merged
				// file really holds.
				DifferSourceFiles prevSourceFile = mDifference.SourceFileForPropertyAppliedToMergedFile;                          

				DifferenceTypes diffType = GetDifferenceType(sourceFile);
				PropertyObject sourcePropertyObject = GetPropertyObject(sourceFile);
				PropertyObject mergePropertyObject = GetPropertyObject(DifferSourceFiles.DifferSourceFileMerge);

				try
				{
					// A removed difference or a missing source property means the merged copy is
					// deleted. The source is recorded only if the delete succeeded.
					if (diffType == DifferenceTypes.msDeleteDifference || sourcePropertyObject == null)
					{
						if (mergePropertyObject != null && this.DeletePropertyObject(DifferSourceFiles.DifferSourceFileMerge, false))
						{
							mDifference.SourceFileForPropertyAppliedToMergedFile = sourceFile;
						}
					}
					else if ((diffType == DifferenceTypes.msInsertDifference && mergePropertyObject == null) || mergePropertyObject == null)
					{
						// The source is recorded before copying, because the copy may call back
						// into code that reads it. It is rolled back if the user cancels the
						// rename prompt.
						mDifference.SourceFileForPropertyAppliedToMergedFile = sourceFile;
						bool cancel;
						CopyPropertyToOtherFile(sourceFile, DifferSourceFiles.DifferSourceFileMerge, false, out cancel);
						if (cancel)
						{
							mDifference.SourceFileForPropertyAppliedToMergedFile = prevSourceFile;
							return;
						}
					}
					else
					{
						mDifference.SourceFileForPropertyAppliedToMergedFile = sourceFile;
						AcceptChangeFromOtherFile(sourceFile, DifferSourceFiles.DifferSourceFileMerge, false);
					}
				}
				catch (Exception ex)
				{
					mDifference.SourceFileForPropertyAppliedToMergedFile = prevSourceFile;
					// "throw ex" resets the stack trace to this method. The recorded source has
					// already been restored by this point.
					throw ex;
				}

				// This runs only on success or a plain delete. A cancelled copy returns early and
				// skips it.
				RefreshPropertyInMergedFileAndApplyAllChanges();
			} // ApplyChangeFromSourceFileToMergedFile

			// This handles setting the property to be identical to the one in the source file
			// This will attempt to select the source file and any other options to accomplish this action
			protected void AcceptChangeFromBaseOrUpdatedFile(object sender, EventArgs e)
			{
				DifferSourceFiles sourceFile = (DifferSourceFiles)((MenuItem)sender).Tag;

				if (DifferencesControl.FileDifferControl.HasEditingPriviledges(null))
				{
					ApplyChangeFromSourceFileToMergedFile(sourceFile);
					DifferencesControl.FileDifferControl.MarkAsModified(DifferSourceFiles.DifferSourceFileMerge);
					DifferencesControl.FileDifferControl.RefreshViews(true);
				}
			} // AcceptChangeFromBaseOrUpdatedFile

			// This handles setting more than one property to be identical to the one in the source file
			// This will attempt to select the source file and any other options to accomplish this action
			protected void AcceptMultipleChangesFromBaseAndOrUpdatedFile(object sender, EventArgs e)
			{
				DifferSourceFiles sourceFile = (DifferSourceFiles)((MenuItem)sender).Tag;

				if (DifferencesControl.FileDifferControl.HasEditingPriviledges(null))
				{
					using (new AutoWaitCursor())
					{
						// The selection is cloned because applying changes refreshes the panel and
						// can change SelectedRows while it is being enumerated.
						ArrayList selectedRows = (ArrayList)DifferencesControl.DifferencesPropertyPanel.SelectedRows.Clone();
						foreach (int rowIndex in selectedRows)
						{
							DifferDifferencesControl.PropertyDifferenceData item = DifferencesControl.DifferencesPropertyPanel.GetRowData(rowIndex) as DifferDifferencesControl.PropertyDifferenceData;
							item.ApplyChangeFromSourceFileToMergedFile(sourceFile);
						}
					}

					DifferencesControl.FileDifferControl.MarkAsModified(DifferSourceFiles.DifferSourceFileMerge);
					DifferencesControl.FileDifferControl.RefreshViews(true);
				}
			} // AcceptMultipleChangesFromBaseAndOrUpdatedFile

			// This will enable the accepting the changes from the base file or updated file to the other file.
			// 	This uses these rules:
			//		'Set from File X' should not be enabled unless the item exists in File X and does not exist
			//		in File Y or the item's value is different in File X than in File Y.  
            // If first file being compared is treated as base file, then just enable accept file 2 as the base file if FilesHaveDifferences is true
			protected void AcceptChangeFromOtherFile(DifferSourceFiles sourceFile, DifferSourceFiles destSourceFile, bool refreshDifferences)
			{
				PropertyObject sourceObject = mDifference.GetPropertyObject(sourceFile);
				PropertyObject destObject = mDifference.GetPropertyObject(destSourceFile);
				PropertyObject destContainer = mDifference.Parent.GetPropertyObject(destSourceFile);

				// Specify the flags so that we can be sure to get the setprops done correctly.  PropertyObject elements with the Ignore and ConfigOnly flags are ignored.
				// By clearing out the directive and expr flags, we make sure the default is to copy over exactly.
				int destObjectFlags = (int)PropertyObjectReturnTypes.kPropertyObjectReturn_CreateMissingIntermediate;

				if (DifferencesControl.FileDifferControl.HasEditingPriviledges(null))
				{
					// If we are an element (because it's the root type definition, we know we don't want to take it in a clone.)
					if (!sourceObject.IsRootTypeDefinition)
					{
						// OverrideProhibited keeps the EngineOverride flag out of the copy.
						// IgnoreConfigFlags and ClearDirectiveExpressionFlags make the copy an
						// exact value copy without the source's directive or expression flags.
						int flags = (int)PropertyObjectCloneFlags.kPropertyObjectClone_OverrideProhibited | (int)PropertyObjectCloneFlags.kPropertyObjectClone_IgnoreConfigFlags | (int)PropertyObjectCloneFlags.kPropertyObjectClone_ClearDirectiveExpressionFlags;
						PropertyObject clonedObject = sourceObject.Clone("", flags);
						if (destContainer.Type.ValueType == PropertyValueTypes.PropValType_Array)
						{
							// An array's element prototype has no index, so it is replaced through
							// ArrayElementPrototype rather than by offset.
							if (!MiscUtil.IsArrayElementPrototype(destObject))
							{
								destContainer.SetPropertyObjectByOffset(MiscUtil.GetIndex(destObject), destObjectFlags | (int)PropertyObjectAccessFlags.kPropertyObjectAccess_InhibitCreateTypes, clonedObject);
							}
							else
							{
								destContainer.ArrayElementPrototype = clonedObject;
							}
						}
						else
						{
							// Here we need to force the properties to be the same so that if we find differences we do not move the value since we are taking the whole property object.
							// We will account for moved values by adding/deleting the differences manually
							if (destObject.Name != clonedObject.Name && !destContainer.Exists(clonedObject.Name, 0))
							{
								destObject.Name = clonedObject.Name;
							}

							destContainer.SetPropertyObject(destObject.Name, destObjectFlags, clonedObject);
						}

						// This method adds *all* types used by the new PropertyObject (if one does not already exist from an earlier clone).
						DifferencesControl.FileDifferControl.GetFileHolder(destSourceFile).AddUsedTypes(clonedObject, null);
					}
					else
					{
						// To add a type definition from one file to another, we first get the definition from 'sourceObject'
						TypeUsageList sourceTypeUsageList = DifferencesControl.FileDifferControl.GetFileHolder(sourceFile).FileObject.TypeUsageList;
						PropertyObject definition = sourceTypeUsageList.GetTypeDefinition(sourceTypeUsageList.GetTypeIndex(sourceObject.Name));

						// Now we insert it into the other file by getting the file from the other FileHolder
						PropertyObjectFile destFile = DifferencesControl.FileDifferControl.GetFileHolder(destSourceFile).FileObject;

						// Get the correct position to insert the new type.
						int insertIndx = CalculateInsertionIndex(destSourceFile);

						destFile.TypeUsageList.InsertType(definition, insertIndx, definition.TypeCategory);

						// With a merge file the difference keeps its own link to the merged
						// object. Only in the two-way case is it pointed at the newly inserted
						// definition.
						if (!HasMergeFile)
						{
							mDifference.SetPropertyObject(destSourceFile, definition);
						}
					}

					if (refreshDifferences)
					{
						Rediff(DifferCallFlags.kDifferCallFlag_Normal);

						// Rediff the array element difference to make wee remove an InheritedValue from the array since it's no longer valid
						if (destContainer.Type.ValueType == PropertyValueTypes.PropValType_Array && !MiscUtil.IsArrayElementPrototype(sourceObject))
						{
							ElementDifference arrayElementDiff = mDifference.Parent.GetElementDifferenceByPart(DifferPropertyElements.kElementArrayElementValue);
							if (arrayElementDiff != null)
							{
								arrayElementDiff.Rediff(DifferCallFlags.kDifferCallFlag_Normal);
							}
						}

						DifferencesControl.FileDifferControl.MarkAsModified(destSourceFile);
						DifferencesControl.FileDifferControl.RefreshViews(true);
					}
				}
			} // AcceptChangeFromOtherFile

			// This event handler sets the 0 difference to be the same as non-zero difference
			protected void AcceptChangeFromOtherFile(object sender, EventArgs e)
			{
				DifferSourceFiles sourceFile = (DifferSourceFiles)((MenuItem)sender).Tag;
				// In two-way mode the other file is Updated when the menu tag is Local, and Local
				// otherwise. Here the tagged file is the destination.
				DifferSourceFiles destSourceFile = sourceFile == DifferSourceFiles.DifferSourceFileFirst ? DifferSourceFiles.DifferSourceFileSecond : DifferSourceFiles.DifferSourceFileFirst;
				AcceptChangeFromOtherFile(destSourceFile, sourceFile, true);
			} // AcceptChangeFromOtherFile

			// This event handler sets the non-zero difference to be identical to the 0 difference
			protected void ApplyChangeToOtherFile(object sender, EventArgs e)
			{
				DifferSourceFiles sourceFile = (DifferSourceFiles)((MenuItem)sender).Tag;
				DifferSourceFiles destSourceFile = sourceFile == DifferSourceFiles.DifferSourceFileFirst ? DifferSourceFiles.DifferSourceFileSecond : DifferSourceFiles.DifferSourceFileFirst;
				AcceptChangeFromOtherFile(sourceFile, destSourceFile, true);
			} // ApplyChangeToOtherFile

			// Chooses what difference to set the non-zero difference off of or takes the changes from the 0 difference if both can be taken, and set the non-zero difference
			// to be identical to the 0 difference
			protected void AcceptMultipleChangesFromOtherFile(object sender, EventArgs e)
			{
				DifferSourceFiles sourceFile = (DifferSourceFiles)((MenuItem)sender).Tag;
				DifferSourceFiles destSourceFile = sourceFile == DifferSourceFiles.DifferSourceFileFirst ? DifferSourceFiles.DifferSourceFileSecond : DifferSourceFiles.DifferSourceFileFirst;
				ItemDifferData highestParent = GetParentData() as ItemDifferData;
				if (!DifferencesControl.FileDifferControl.HasEditingPriviledges(null))
				{
					return;
				}

				// When the first file is treated as the base in two-way mode, the updated file's
				// difference type is reversed while taking into Local. Added becomes Removed,
				// Removed becomes Added, and Changed stays Changed.
				bool twoWayTreatBase = DifferencesControl.FileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay && !HasMergeFile && destSourceFile == DifferSourceFiles.DifferSourceFileFirst;
				using (new AutoWaitCursor())
				{
					ArrayList selectedRows = (ArrayList)DifferencesControl.DifferencesPropertyPanel.SelectedRows.Clone();
					foreach (int rowIndex in selectedRows)
					{
						DifferDifferencesControl.PropertyDifferenceData item = DifferencesControl.DifferencesPropertyPanel.GetRowData(rowIndex) as DifferDifferencesControl.PropertyDifferenceData;
						PropertyObject destPropertyObject = item.GetPropertyObject(destSourceFile);
						DifferenceTypes destDiffType = item.GetDifferenceType(destSourceFile);
						// A row reported as Same on the destination side falls back to the source
						// side's difference type. This only happens while the destination property
						// exists.
						if (destDiffType == DifferenceTypes.msNoChanges && destPropertyObject != null)
						{
							destDiffType = item.GetDifferenceType(sourceFile);
						}
						if (twoWayTreatBase)
						{
							// We are in two way mode and need to reverse what we do.
							DifferenceTypes Testdifftype = item.GetDifferenceType(DifferSourceFiles.DifferSourceFileSecond);

							// a changed property stays a change
							if (Testdifftype == DifferenceTypes.msValueDifference)
							{
								destDiffType = DifferenceTypes.msValueDifference;
							}
							// if the property was removed than we add it
							else if (Testdifftype == DifferenceTypes.msDeleteDifference)
							{
								destDiffType = DifferenceTypes.msInsertDifference;
							}
							// if the property was added than we remove it
							else if (Testdifftype == DifferenceTypes.msInsertDifference)
							{
								destDiffType = DifferenceTypes.msDeleteDifference;
							}
						}

						if (destDiffType == DifferenceTypes.msInsertDifference)
						{
							// The property only exists in the other file, so we copy it over
							// from the other file.
							bool cancel;
							item.CopyPropertyToOtherFile(destSourceFile, sourceFile, false, out cancel);
						} 
						else if (destDiffType == DifferenceTypes.msValueDifference)
						{
							// Otherwise, we take the change by applying the value from the other file
							item.AcceptChangeFromOtherFile(destSourceFile, sourceFile, false);
						}
						else if (destDiffType == DifferenceTypes.msDeleteDifference || destPropertyObject == null)
						{
							// Accepting that the property doesn't exist accepts the deletion of the current file properties.
							item.DeletePropertyObject(sourceFile, false);
						}

						// Here we make sure our 'highestParent' variable is the highest from the group of nodes updates.
						// Important for the node update mechanism created in the Rediff method of the base classes.
						ItemDifferData parent = item.GetParentData() as ItemDifferData;
						// The rediff starts from the shallowest parent touched, so one rediff
						// covers every edited row. Two different parents at the same level are
						// lifted one level to their own parent.
						if (highestParent.GetLevel() > parent.GetLevel())
						{
							highestParent = parent;
						}
						else if (highestParent.GetLevel() == parent.GetLevel() && highestParent != parent)
						{
							if (parent.GetParentData() != null)
							{
								highestParent = parent.GetParentData() as ItemDifferData;
							}
						}  
					}
				}

				// Only one rediff runs after the batch. Each row was changed with
				// refreshDifferences false to avoid a rediff per row.
				highestParent.Rediff(DifferCallFlags.kDifferCallFlag_Normal);
				DifferencesControl.FileDifferControl.MarkAsModified(sourceFile);
				DifferencesControl.FileDifferControl.RefreshViews(true);
			}  // AcceptMultipleChangesFromOtherFile

			private int CalculateInsertionIndex(DifferSourceFiles destSourceFile)
			{
				// We need to determine where to insert this property in the destination file.
				// We must remember that a) the absence of an item indicates that the destination file does not have that
				// item and b) when we call GetNthSubProperty to insert we insert exactly the Nth property that was returned, NOT the Nth property that exists.
				// Therefore we set the index into the destination file to be the count of every property which
				// EXISTS in the destination file that is before the selected file.
				int insertIndx = 0;
				FileDiffer fileDiffer = DifferencesControl.FileDifferControl.FileDiffer;
				// IgnoreFiltering is forced on while counting siblings so that filtered-out
				// children still count toward the position, and the finally block always turns it
				// back off, even when an index lookup throws.
				fileDiffer.IgnoreFiltering = true;
				try
				{
					Difference parent = mDifference.Parent;
					int numChildDifferences = parent.NumberOfChildDifferences;
					// The insert index is the number of earlier siblings that exist in the
					// destination file. If the third child is inserted and only the first of the
					// two before it exists in the destination, the index is 1.
					for (int i = 0; i < numChildDifferences; i++)
					{
						Difference child = parent.GetChildDifference(i);
						if (child == mDifference)
						{
							break;
						}
						else if (child.GetPropertyObject(destSourceFile) != null)
						{
							insertIndx++;
						}
					}

					// There was an issue where a user had added the Locks section when a baseline with no locks or testing status. When it came to reorder the component the
					// error was: 
					// Failed to set the property at offset 9 on object ResultService.
					// Error Code = -2144711680.
					// Source: NationalInstruments.TestStand.
					// Description: (-2144711680) A property with that name already exists.
					// The issue was that the "Locks" property did not exist in TestStand 4.2. 
					// D'oh!!!  In TestStand 4.2 the types in the seq file but not used did not exist.
					// The type file wasn't having the locks type because it was interpreting it as used 
					//
					// The next big issue was what happens if you are comparing a TS 4.2 file with a TS 5.0 file.  What we must do is make
					// sure our insert index is no greater than the desired index of the 'FileGlobalDefaults' property not skipping any
					// parent indexes (such as the types section) or nodes like the Locks, TestStanding Status or Windows tabs settings.
					//
					// Here we check loop through the present parent to determine where the index should be.
					if (parent.Parent == fileDiffer.RootDifference && parent.Name == FILE_DATA_PROP)
					{
						PropertyObject parentObj = parent.GetPropertyObject(destSourceFile);
						// The loop starts at the computed index and counts down to 0. Its upper
						// bound never moves while insertIndx grows, so it runs insertIndx + 1
						// times on the value it started with.
						for (int i = insertIndx; i >= 0; i--)
						{
							string propName = parentObj.GetNthSubProperty("", i, 0).Name;
							if (propName == "Seq" || propName == "FileGlobalDefaults")
							{
								insertIndx++;
							}
						}
					}
				}
				finally
				{
					fileDiffer.IgnoreFiltering = false;
				}

				return insertIndx;
			}

			private void CopyPropertyToOtherFile(DifferSourceFiles sourceFile, DifferSourceFiles destSourceFile, bool refreshDifferences, out bool cancel)
			{
				PropertyObject sourceObject = mDifference.GetPropertyObject(sourceFile);
				// The index is worked out before the privilege check, and it toggles
				// IgnoreFiltering on the differ.
				int insertIndx = CalculateInsertionIndex(destSourceFile);

				if (!DifferencesControl.FileDifferControl.HasEditingPriviledges(null))
				{
					cancel = true;
					return;
				}

				cancel = false;

				// And finally, we insert the new property.  Note that we are inserting into the destination file, *not* into the current file for which this difference object is tracking the values.
				if (!sourceObject.IsRootTypeDefinition)
				{
					// The code that takes the values of one property object and applies it to another is now a part of
					// the new PropertyObject.SetPropertyObject method.
					// Pass OverrideProhibited to prevent us from taking the EngineOverride flag over
					PropertyObject destContainer = mDifference.Parent.GetPropertyObject(destSourceFile);

					// Clone it
					int flags = (int)PropertyObjectCloneFlags.kPropertyObjectClone_OverrideProhibited | (int)PropertyObjectCloneFlags.kPropertyObjectClone_IgnoreConfigFlags | (int)PropertyObjectCloneFlags.kPropertyObjectClone_ClearDirectiveExpressionFlags;
					PropertyObject clonedObject = sourceObject.Clone("", flags);
					if (destContainer.Type.ValueType == PropertyValueTypes.PropValType_Array)
					{
						// It's an array element.  Insert the cloned one.
						int elementFlags = (int)PropertyObjectReturnTypes.kPropertyObjectReturn_CreateMissingProperty | (int)PropertyObjectAccessFlags.kPropertyObjectAccess_InhibitCreateTypes;
						destContainer.SetPropertyObjectByOffset(insertIndx, elementFlags, clonedObject);
					}
					else
					{
						// Check for name conflicts and rename if necessary
						RenamePropertyIfNecessary(destContainer, clonedObject, out cancel);
						if (cancel)
						{
							return;
						}

						destContainer.InsertSubProperty("", 0, insertIndx, clonedObject);
					}

					// With no merge file, the difference is pointed at the new clone so later
					// actions act on the inserted object.
					if (!HasMergeFile)
					{
						mDifference.SetPropertyObject(destSourceFile, clonedObject);
					}

					// This method adds *all* types used by the new PropertyObject (if one does not already exist from an earlier clone).
					DifferencesControl.FileDifferControl.GetFileHolder(destSourceFile).AddUsedTypes(clonedObject, null);

					if (refreshDifferences)
					{
						// NewItem is passed because the destination held no property here before.
						Rediff(DifferCallFlags.kDifferCallFlag_NewItem);

						// Rediff the array element difference to make wee add InheritedValue to the array since the values are now different
						if (destContainer.Type.ValueType == PropertyValueTypes.PropValType_Array)
						{
							ElementDifference arrayElementDiff = mDifference.Parent.GetElementDifferenceByPart(DifferPropertyElements.kElementArrayElementValue);
							if (arrayElementDiff != null)
							{
								arrayElementDiff.Rediff(DifferCallFlags.kDifferCallFlag_Normal);
							}
						}
					}
				}
				else
				{
					// To insert a type definition, we first get the definition from 'this'
					TypeUsageList sourceTypeUsageList = DifferencesControl.FileDifferControl.GetFileHolder(sourceFile).FileObject.TypeUsageList;
					PropertyObject definition = sourceTypeUsageList.GetTypeDefinition(sourceTypeUsageList.GetTypeIndex(sourceObject.Name));

					// Now we insert it into the other file by getting the PropertyObjectFile from the other file
					DifferencesControl.FileDifferControl.GetFileHolder(destSourceFile).FileObject.TypeUsageList.InsertType(definition, insertIndx, definition.TypeCategory);

					if (refreshDifferences)
					{
						Rediff(DifferCallFlags.kDifferCallFlag_Normal);
					}
				}

				if (refreshDifferences)
				{
					// Is only called when the base or updated file is the selected file.
					DifferencesControl.FileDifferControl.MarkAsModified(destSourceFile);
					DifferencesControl.FileDifferControl.RefreshViews(true);
				}
			} // CopyPropertyToOtherFile

            // Copies the property to file 1 or file 2. In two way, this just creates new property in the other file
			protected void CopyPropertyToOtherFile(object sender, EventArgs e)
			{
				DifferSourceFiles sourceFile = (DifferSourceFiles)((MenuItem)sender).Tag;
				DifferSourceFiles destSourceFile = sourceFile == DifferSourceFiles.DifferSourceFileFirst ? DifferSourceFiles.DifferSourceFileSecond : DifferSourceFiles.DifferSourceFileFirst;
				bool cancel;

				CopyPropertyToOtherFile(sourceFile, destSourceFile, true, out cancel);
			} // CopyPropertyToOtherFile

			// Finds the first matching property in a parent (Props, Subprops, Elements) and returns the index 
			private int GetPropertyIndex(PropertyObject parent, PropertyObject propertyToFind)
			{
				int numPropertyParent;
				if (parent.Type.ValueType == PropertyValueTypes.PropValType_Array)
				{
					// A match is made by comparing each child's underlying object with the one
					// wanted. If none matches, the count of children is returned, which is one
					// past the last valid index.
					for (numPropertyParent = 0; numPropertyParent < parent.GetNumElements(); numPropertyParent++)
					{
						if (parent.GetPropertyObjectByOffset(numPropertyParent, 0).GetPropertyObject("", 0) == propertyToFind)
						{
							break;
						}
					}
				}
				else
				{
					for (numPropertyParent = 0; numPropertyParent < parent.GetNumSubProperties(""); numPropertyParent++)
					{
						if (parent.GetNthSubProperty("", numPropertyParent, 0).GetPropertyObject("", 0) == propertyToFind)
						{
							break;
						}
					}
				}
				return numPropertyParent;

			} // GetPropertyIndex

			// This method deletes a property object from a source file
			//
            // In general, this method searches for properties to delete from a particular DifferSourceFiles, gets the PropertyObject container
            // that holds said property, and determines what kind of container it is: PropertyObjectContainer (one's with sub-properties) or an array (elements).
            // If the differences are not refreshed and there is no merge file, the property object of the difference is cleared.
			private bool DeletePropertyObject(DifferSourceFiles sourceFile, bool refreshDifferences)
			{
				bool deletes = false;
				PropertyObject sourceObject = mDifference.GetPropertyObject(sourceFile);
				if (!DifferencesControl.FileDifferControl.HasEditingPriviledges(null))
				{
					return false;
				}
	
				// When the property cannot be deleted, the user is warned and false is returned,
				// so callers do not record a source file.
				if(IsDeletable(sourceFile, sourceObject, true))
				{
					if (!sourceObject.IsRootTypeDefinition)
					{
						// For a normal property, remove it from its parent
						PropertyObject parentPropertyObject = sourceObject.Parent;
						int propertyIndex = GetPropertyIndex(parentPropertyObject, sourceObject);

						if (parentPropertyObject.Type.ValueType == PropertyValueTypes.PropValType_Array)
						{
							parentPropertyObject.DeleteElements(propertyIndex, 1, 0);
						}
						else
						{
							parentPropertyObject.DeleteNthSubProperty("", propertyIndex, 0);
						}

						deletes = true;
						if (refreshDifferences)
						{

							Rediff(DifferCallFlags.kDifferCallFlag_Normal);

							if (parentPropertyObject.Type.ValueType == PropertyValueTypes.PropValType_Array)
							{
								ElementDifference arrayElementDiff = mDifference.Parent.GetElementDifferenceByPart(DifferPropertyElements.kElementArrayElementValue);
								if (arrayElementDiff != null)
								{
									arrayElementDiff.Rediff(DifferCallFlags.kDifferCallFlag_Normal);
								}
							}
						}
					}
					else
					{
						// For a type definition, remove it from the type usage list
						TypeUsageList typeUsageList = DifferencesControl.FileDifferControl.GetFileHolder(sourceFile).FileObject.TypeUsageList;
						int typeIndx = typeUsageList.GetTypeIndex(sourceObject.Name);
						typeUsageList.RemoveType(typeIndx);

						deletes = true;
						if (refreshDifferences)
						{
							Rediff(DifferCallFlags.kDifferCallFlag_Normal);
						}
					}
				}
				else
				{
                    MessageBox.Show(DifferencesControl.Translator.Translate("CANNOT_DELETE_ITEM"), DifferencesControl.Translator.Translate("DIFFER_APP_CAPTION"), MessageBoxButtons.OK, MessageBoxIcon.Information);
				}

				// Mark the sourceFile dirty since we've deleted a property
				if (deletes)
				{
					if (refreshDifferences)
					{
						DifferencesControl.FileDifferControl.MarkAsModified(sourceFile);
						DifferencesControl.FileDifferControl.RefreshViews(true);
					}
					else if(!HasMergeFile)
					{
						mDifference.SetPropertyObject(sourceFile, null);
					}
				}
				return deletes;
			} // DeletePropertyObject

			// This method calls the delete method
			protected void DeleteSelectedProperty(object sender, EventArgs e)
			{
				DifferSourceFiles sourceFile = (DifferSourceFiles)((MenuItem)sender).Tag;
				DeletePropertyObject(sourceFile, true);
			} // DeleteSelectedProperty

			// This class is essentially a c++ structure that stores information of 
			// information for the properties that have moved.
			private class MatchingMovedInfo
			{
				public int mRowIndexForCurrentSelectedProperty;
				public int mRowIndexForMatchingMovedProperty;
				public int mColumnIdForCurrentSelectedProperty;
				public int mColumnIdForMatchingMovedProperty;

				public MatchingMovedInfo(int rowIndexForCurrentSelectedProperty, int columnIdForCurrentSelectedProperty, int rowIndexForMatchingMovedProperty, int columnIdForMatchingMovedProperty)
				{
					mRowIndexForCurrentSelectedProperty = rowIndexForCurrentSelectedProperty;
					mRowIndexForMatchingMovedProperty = rowIndexForMatchingMovedProperty;
					mColumnIdForCurrentSelectedProperty = columnIdForCurrentSelectedProperty;
					mColumnIdForMatchingMovedProperty = columnIdForMatchingMovedProperty;
				}
			}
		} // PropertyDifferenceData class

		private class GroupDifferenceData : PropertyDifferenceData
		{
			private bool mIsTypesMainGroup;
			private bool mIsTypesGroup;

			public GroupDifferenceData(TSFileDiffer.Interop.Difference propertyDiff, DifferDifferencesControl differencesControl, int childIndex) : base(propertyDiff, differencesControl, childIndex)
			{
				// This marks groups directly inside the types section. The next line marks the
				// types section itself.
				mIsTypesGroup = propertyDiff.Parent.Name == DifferencesControl.TypesSectionName;
				mIsTypesMainGroup = propertyDiff.Name == DifferencesControl.TypesSectionName;
			}

			public override bool IsGroupRoot
			{
				get
				{
					return true;
				}
			}

			public override bool IsTypeGroupRoot
			{
				get
				{
					return mIsTypesMainGroup;
				}
			}

			public override bool IsTypeGroup
			{
				get
				{
					return mIsTypesGroup;
				}
			}

			protected override DifferInputWindowType GetInputWindow(int columID)
			{
				// The warning icon is shown only on the item column of the types section root when
				// automatic type merging is on.
				if (IsItemColumn(columID) && IsTypeGroupRoot && DifferencesControl.FileDifferControl.DifferSettingsFile.AutomaticTypeMerging)
				{
					return DifferInputWindowType.IconTextIconInputWindow;
				}
				return base.GetInputWindow(columID);
			}
			
            public override void GetImages(D.TIWImageArgs args)
			{
				if (IsItemColumn(args.ColumnID) && IsTypeGroupRoot && DifferencesControl.FileDifferControl.DifferSettingsFile.AutomaticTypeMerging && args.ControlID == D.ElementId.kDgnImage1)
				{
					args.ImageList = TSImages.ImageList;
					args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("Warning.ico"));
					return;
				}
				base.GetImages(args);
			}

			public override string GetStringValue(D.TIWValueArgs args)
			{
				// Any cell asking for the first image's value gets the type-merge warning as a
				// cursor tooltip.
				if (args.ControlID == D.ElementId.kDgnImage1)
				{
					args.ValueContext = DragonNet.ValueContext.ToolTipValue_ShowAtCursor;
					return DifferencesControl.Translator.Translate("TYPES_MERGED_WARNING").Replace("%1", DifferencesControl.Translator.Translate("AUTOMATICALLY_MERGE_TYPES"));
				}
				return base.GetStringValue(args);
			}
		} // GroupDifferenceData

        public partial class ElementDifferenceData : DifferDifferencesControl.ItemDifferData
        {
	        private TSFileDiffer.Interop.ElementDifference mElementDifference;
            private Dictionary<DifferSourceFiles, CachedBool> mCanEditValue;

            public override string ItemName
            {
                get
                {
                    return mElementDifference.DisplayName;
                }
            }

            protected override string IconName
            {
                get
                {
	                return mElementDifference.IconName;
                }
            }
            
	        public override bool ChildrenHaveIndividualDifferences
	        {
		        get
		        {
			        return mElementDifference.ChildrenHaveIndividualDifferences;
		        }
	        }

            public override Image Image
            {
                get
                {
                    return TSImages.ImageList.Images[mElementDifference.IconName];
                }
            }

            public int ArrayElementIndex
            {
                get
                {
                    return mElementDifference.GetArrayOffset();
                }
            }

            public string GetValue(DifferSourceFiles sourceFile)
            {
                return mElementDifference.GetValue(sourceFile);
            }

            public DifferPropertyElements PropertyElement
            {
                get { return mElementDifference.PropertyElement; }
            }

        } // ElementDifferenceData
	} // DifferDifferencesControl
} // FileDifferUI
