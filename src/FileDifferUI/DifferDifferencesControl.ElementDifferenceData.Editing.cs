using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Security;

using Newtonsoft.Json;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.Interop.UI.Support.Forms;
using NationalInstruments.TestStand.TSUtils;

using TSFileDiffer.Interop;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;

using DragonNet;
using NationalInstruments.TestStand.PropertyLoaderUI;

namespace FileDifferUI
{
	public partial class DifferDifferencesControl : System.Windows.Forms.UserControl
	{
		public partial class ElementDifferenceData : ItemDifferData
		{
			private bool OtherFileHasAnArrayElementInsertion(DifferSourceFiles sourceFile)
			{
				bool result = false;

				// Only applies without a merge file and only to array element type rows.
				if (!HasMergeFile && mElementDifference.PropertyElement == DifferPropertyElements.kElementArrayElementType)
				{
					// Two-way compares pair the new file with the third file, so the check looks
					// at whichever of the two is not the given column.
					DifferSourceFiles differSourceFileToCheck = sourceFile==DifferSourceFiles.DifferSourceFileFirst?DifferSourceFiles.DifferSourceFileSecond:DifferSourceFiles.DifferSourceFileFirst;
					// True when this file is equal while the other lacks the element (an array
					// element insertion), or, with the first file as base, when this file is
					// modified and the other is equal.
					if (GetDifferenceType(sourceFile) == DifferenceTypes.msNoChanges && GetDifferenceType(differSourceFileToCheck) == DifferenceTypes.msDeleteDifference			// insert an array element
						|| (DifferencesControl.FileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay && GetDifferenceType(sourceFile) == DifferenceTypes.msValueDifference && GetDifferenceType(differSourceFileToCheck) == DifferenceTypes.msNoChanges))		// pass item in the 3rd file
						result = true;
				}

				return result;
			}

			private bool CanMergeChanges(int columnID)
			{
				DifferSourceFiles sourceFile = (DifferSourceFiles)columnID;
				// The item column, differing types, a parent of another type, or a file missing
				// this element all disable merging.
				if (!IsItemColumn(columnID) && !DifferencesControl.FileDifferControl.DifferencesInTypes && 
					ParentHasSameType && PropertyHasThisElement(sourceFile))
				// the cell can be merged IF
				// it's not the "item" column (item names editing is always availabe)
				// the parent, when applicable, has the same type
				// the actual file has such an element, too (the items are often shown even if the property type doesn't exist in both files or even not in one)
				{
					// With a merge file only column 1 can merge; without one every source column
					// can.
					if (!HasMergeFile || columnID == 1)
					{
						return CanEditValue(sourceFile) || OtherFileHasAnArrayElementInsertion(sourceFile);
					}
				}

				return false;
			}

			// here we consider property and property's copy passed in, ignoring the element difference info
			private bool CanCopyValueToOtherProperty(PropertyObject property1, PropertyObject property2)
			{
				DifferPropertyElements differPropertyElement = mElementDifference.PropertyElement;

				// A missing target always fails; type rows additionally need the parent types to
				// match.
				bool result = (property2 != null && 
							((differPropertyElement != DifferPropertyElements.kType && differPropertyElement != DifferPropertyElements.kElementArrayElementType) || ParentHasSameType)); // types may be different

				if (result)
				{
					// Container values and container elements are never copied, so collections
					// cannot be appended to.
					if (differPropertyElement == DifferPropertyElements.kType)
						result = (property1.Type.ValueType!=PropertyValueTypes.PropValType_Container); // no way to append property collections
					else if (differPropertyElement == DifferPropertyElements.kElementArrayElementType)
						result = (property1.Type.ElementType.ValueType!=PropertyValueTypes.PropValType_Container);
				}

				return result;
			}

			private bool CanAppliedValueToMergedFile(DifferSourceFiles sourceFile)
			{
				PropertyObject propertyObject = GetPropertyObject(sourceFile);
				PropertyObject propertyObjectOnMerge = GetPropertyObject(DifferSourceFiles.DifferSourceFileMerge);

				// A locked merge property blocks applying any value to it.
				return 	!IsLocked(propertyObjectOnMerge) && PropertyHasThisElement(sourceFile) && CanCopyValueToOtherProperty(propertyObject, propertyObjectOnMerge);
			}
			
			private bool ValueIsDifferentFromMergedFile(DifferSourceFiles sourceFile)
			{
				bool isDifferent = true;

				PropertyObject propertyObject = GetPropertyObject(sourceFile);
				DifferPropertyElements differPropertyElement = mElementDifference.PropertyElement;

				// For whole-property and representation rows the stored difference type decides,
				// because copying them overwrites the property and its sub-properties together.
				if (differPropertyElement == DifferPropertyElements.DiffPropertyRemoved 
					|| differPropertyElement == DifferPropertyElements.DiffPropertyAdded
					|| differPropertyElement == DifferPropertyElements.kElementNumericFormat
					|| (differPropertyElement == DifferPropertyElements.kType && MiscUtil.PropertyObjectIsArray(propertyObject)))
				// because there is a message asking about overwriting the property and it's sub-properties at the same time,
				// we are not comparing sub-properties here - we take whatever from the original file condition...
				{
					isDifferent = (GetDifferenceType(sourceFile) != DifferenceTypes.msNoChanges);
					// The old file may be equal to the merge while the merge side still differs,
					// so the merge file's own difference type is checked too.
					if (!isDifferent && sourceFile==DifferSourceFiles.DifferSourceFileBase)
					// if there is no apparent difference between source and merged on the old file, try on the other side 
					{
						isDifferent = (GetDifferenceType(DifferSourceFiles.DifferSourceFileMerge) != DifferenceTypes.msNoChanges);
					}
				}
				else
				{
                    isDifferent = ValuesAreDifferent(sourceFile, DifferSourceFiles.DifferSourceFileMerge);
					// A source differing from the merge may only reflect a revert, so it is also
					// compared with the other sources; the third file counts as different only if
					// it differs from both old and new.
					if (isDifferent && sourceFile!=DifferSourceFiles.DifferSourceFileBase)
					// if there is a difference in result and we are checking source not on the merge file, try to check the source files against each other,
					// in case the change was a reverting change (e.g. source file condition was modified and the merge still has the original one) 
					{
						if (sourceFile == DifferSourceFiles.DifferSourceFileFirst)
							isDifferent = ValuesAreDifferent(DifferSourceFiles.DifferSourceFileBase, DifferSourceFiles.DifferSourceFileFirst);
						else if (sourceFile == DifferSourceFiles.DifferSourceFileSecond)
							isDifferent = ValuesAreDifferent(DifferSourceFiles.DifferSourceFileBase, DifferSourceFiles.DifferSourceFileSecond) 
								&& ValuesAreDifferent(DifferSourceFiles.DifferSourceFileFirst, DifferSourceFiles.DifferSourceFileSecond);
					}
				}

				return isDifferent;
			}
			
			/// <summary>
			/// With an array of strings representing each demension's bounds for each file, opens the destProperty's dimensions and elements based off of the sourceProperty's dimensions and elements .
			/// </summary>
			/// <param name="sourceProperty">The source from which the bounds are copied.</param>
			/// <param name="destProperty">The destination to which the bounds are copied.</param>
			private void ApplyArrayBounds(PropertyObject sourceProperty, PropertyObject destProperty)			
			{
				//direct copy of the source to the destination to match the bounds in every way
				int destDimensions,sourceDimesions;
				string destLowerBoundString, destUpperBoundString, sourceLowerBoundString, sourceUpperBoundString;
				PropertyValueTypes destValType, sourceValType;

				//older source file values
				sourceProperty.GetDimensions("", 0, out sourceLowerBoundString, out sourceUpperBoundString, out sourceDimesions, out sourceValType);
				//new destination file values
				destProperty.GetDimensions("", 0, out destLowerBoundString, out destUpperBoundString, out destDimensions, out destValType);
						
				// Bounds are overwritten before the values are read, so the loops below see the
				// source shape; the dest bounds were captured first so they can still be compared.
				destProperty.SetDimensions("", 0,sourceLowerBoundString, sourceUpperBoundString);

				// Values are copied only when both arrays hold the same non-container element
				// type; for containers or differing types only the bounds change.
				if ( sourceValType == destValType && destValType != PropertyValueTypes.PropValType_Container )
				{
					//parse the lower bounds to compare them
					bool canDirectCopy = true;
					List<int> destIntArray = new List<int>();
					List<int> sourceIntArray = new List<int>();

					// A bounds string such as "[0][2]" splits into "0" and "2", one integer per
					// dimension; int.Parse throws if a part is not a plain integer.
					string[] tempString = sourceLowerBoundString.Split(new char[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
					for (int i = 0; i < tempString.Length; i++)
					{
						sourceIntArray.Add(int.Parse(tempString[i], System.Globalization.NumberStyles.Integer));
					}
					tempString = destLowerBoundString.Split(new char[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
					for (int i = 0; i < tempString.Length; i++)
					{
						destIntArray.Add(int.Parse(tempString[i], System.Globalization.NumberStyles.Integer));
					}

					// Only the dimensions present in both arrays are compared, so a change in the
					// number of dimensions alone does not force a full copy.
					for (int i = 0; i < sourceIntArray.Count && i < destIntArray.Count; i++)
					{
						//found significant discrepancy in the bounds, needs elementwise copy
						if (sourceIntArray[i] != destIntArray[i])
						{
							canDirectCopy = false;
							break;
						}
					}

					// When any lower bound differs, offsets no longer line up with the old layout,
					// so every offset up to sourceDimesions is copied from the source.
					if (!canDirectCopy)
					{
						//direct copy of all values
						for (int i = 0; i < sourceDimesions; i++)
						{
							destProperty.SetValVariantByOffset(i, 0, sourceProperty.GetValVariantByOffset(i,0));
						}
					}
					else if (destDimensions < sourceDimesions)//if theres some extra elements now in the source file, set insert them in the destination
					{
						for (int i = destDimensions; i < sourceDimesions ; i++)
						{
							destProperty.SetValVariantByOffset(i, 0, sourceProperty.GetValVariantByOffset(i,0));
						}
					}
				}
			}

			public override DragonNet.InputWindow CreateInputWindow(TIWCreate createStruct)
			{
				DifferInputWindowType inputWindowType = GetInputWindow(createStruct.ColumnID);

				switch (inputWindowType)
				{
					case DifferInputWindowType.DropDownComboBoxInputWindow:
					case DifferInputWindowType.DrowDownComboBoxButtonInputWindow:
						{
							List<DragonNet.ValuePair> dropItems = new List<DragonNet.ValuePair>();

							DifferPropertyElements dpe = mElementDifference.PropertyElement;

							if (dpe == DifferPropertyElements.kType
								|| dpe == DifferPropertyElements.kElementArrayElementType)
							{
								// Type rows offer a boolean choice: the text is shown and 0 or 1
								// is the value.
								dropItems.Add(new DragonNet.ValuePair("False", 0));
								dropItems.Add(new DragonNet.ValuePair("True", 1));
							}
							else if (dpe == DifferPropertyElements.kElementTypeRepresentationMode)
							{
								// Option rows offer the three numeric representations, each shown
								// by name with the enum as value.
								dropItems.Add(new DragonNet.ValuePair(GetPropertyRepresentationAsString(PropertyRepresentations.PropRep_Double), PropertyRepresentations.PropRep_Double));
								dropItems.Add(new DragonNet.ValuePair(GetPropertyRepresentationAsString(PropertyRepresentations.PropRep_Int64), PropertyRepresentations.PropRep_Int64));
								dropItems.Add(new DragonNet.ValuePair(GetPropertyRepresentationAsString(PropertyRepresentations.PropRep_UInt64), PropertyRepresentations.PropRep_UInt64));
							}

							TIWDropListArgs dropListArgs = new TIWDropListArgs(dropItems.ToArray());
							if (inputWindowType == DifferInputWindowType.DropDownComboBoxInputWindow)
							{
								return new NationalInstruments.TestStand.TSDotNetControls.ComboBoxInputWindowEx(createStruct, dropListArgs);
							}
							else
							{
								// The button variant also takes element arguments.
								Debug.Assert(inputWindowType == DifferInputWindowType.DrowDownComboBoxButtonInputWindow);
								TIWElementArgs elementArgs = new TIWElementArgs(0, 1, 1);

								return new NationalInstruments.TestStand.TSDotNetControls.VariableComboBoxInputWindowEx(createStruct, dropListArgs, elementArgs);
							}
						}

					case DifferInputWindowType.LabelButtonInputWindow:
						{
							return new LabelButtonInputWindow(createStruct);
						}

					case DifferInputWindowType.TextButtonInputWindow:
						{
							TIWEditorArgs editorArgs = new TIWEditorArgs(true, false, false);
							TIWElementArgs elementArgs = new TIWElementArgs(0, 1, 1);
							
							return new NationalInstruments.TestStand.TSDotNetControls.VariableTextInputWindowEx(createStruct, editorArgs, elementArgs);
						}

					case DifferInputWindowType.SingleLineTextInputWindow:
						{
							TIWEditorArgs editorArgs = new TIWEditorArgs(false, false);
							return new NationalInstruments.TestStand.TSDotNetControls.TextInputWindowEx(createStruct, editorArgs);
						}

					default:
						{
							return base.CreateInputWindow(createStruct);
						}
				}
			}
			
			protected override DifferInputWindowType GetInputWindow(int columID)
			{
				// here the columnID is exactly the column ID
				DifferSourceFiles sourceFile = (DifferSourceFiles)columID;

				// Columns that cannot merge fall through to the base class, which enables editing
				// on names.
				if (CanMergeChanges(columID))
				{
					DifferenceTypes differenceResult = GetDifferenceType(sourceFile);

					// just properties and thir sub-properties have only one messages if the values are different, no matter if it's locked and an
					// copy process is needed to be initiated by "user" on the locked row 
					
					if (differenceResult == DifferenceTypes.msValueDifference && GetParentDifferenceType(sourceFile) == differenceResult)
					{
						// - modified element of an modified element of a modified element of ...modified property
						return DifferInputWindowType.TextInputWindow;
					}
					else
					{
						// In two-way mode with the first file as base, the new column's result is
						// remapped from the third file's result; other results keep the new file's
						// own type.
						if (DifferencesControl.FileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay && !HasMergeFile && sourceFile==DifferSourceFiles.DifferSourceFileFirst)
						// compare merged with last file since the merged file (pretends to work in two way file and has no merged file, just a copy of the first one)
						{
							DifferenceTypes secondDifferenceResult = GetDifferenceType(DifferSourceFiles.DifferSourceFileSecond);
							
							if (secondDifferenceResult == DifferenceTypes.msConflictingDifference)		// SAME_TWO_FILE_DIFF_THREE
							{
								differenceResult = DifferenceTypes.msConflictingDifference;
							}
							else if (secondDifferenceResult == DifferenceTypes.msValueDifference)	// TWO_FILE_MODIFIED_DIFF_THREE
							{
								differenceResult = DifferenceTypes.msDeleteDifference;
							}
							else if (secondDifferenceResult == DifferenceTypes.msInsertDifference)	// TWO_FILE_NOT_FOUND_DIFF_THREE
							{
								differenceResult = DifferenceTypes.msInsertDifference;
							}
						}
						
						DifferPropertyElements dpe = mElementDifference.PropertyElement;
						
						switch (dpe)
						{
							case DifferPropertyElements.DifferPEComment:
							{
								// because there is a message asking about overwriting the property and it's sub-properties at the same time,
								// we are not providing any editing here, just a label (difference type won't change!)
								if ((differenceResult != DifferenceTypes.msNoChanges && differenceResult != DifferenceTypes.msDeleteDifference)
									|| (sourceFile == DifferSourceFiles.DifferSourceFileMerge && !ValuesAreTheSame))
								{
									return DifferInputWindowType.LabelButtonInputWindow;
								}
								else
								{
									return DifferInputWindowType.None;
								}
							}

							case DifferPropertyElements.kElementChildProperties:
							case DifferPropertyElements.kElementArrayElementValue:
							{
								if ((differenceResult != DifferenceTypes.msNoChanges && differenceResult != DifferenceTypes.msDeleteDifference)
									|| (sourceFile == DifferSourceFiles.DifferSourceFileMerge && !ValuesAreTheSame))
								{
									return DifferInputWindowType.LabelButtonInputWindow;
								}
								else
								{
									return DifferInputWindowType.None;
								}
							}							

							case DifferPropertyElements.kElementTypeRepresentationMode:
							{
								if (!IsFileReadOnly(sourceFile))
								{
									// An equal or missing value gets a plain drop-down, except on
									// the merge column when values differ; every other case needs
									// the button for the context menu.
									if (differenceResult == DifferenceTypes.msNoChanges || differenceResult == DifferenceTypes.msDeleteDifference)
									{
    									if (sourceFile != DifferSourceFiles.DifferSourceFileMerge || ValuesAreTheSame)
										{
											return DifferInputWindowType.DropDownComboBoxInputWindow;
										}
									}

									return DifferInputWindowType.DrowDownComboBoxButtonInputWindow;
								}
								else
								{
									return DifferInputWindowType.None;
								}
							}

							case DifferPropertyElements.kElementArrayElementType:
							{
								PropertyObject po = GetPropertyObject(sourceFile);

								if (po != null)
								{
									int numElements = po.GetNumElements();
									
									// With a merge file, an index past the element count means the
									// element is absent, and editing it would look like adding an
									// element.
									if (HasMergeFile && ArrayElementIndex > numElements)
									// the merge file doesn't exist, but the element should exist in order not to pretend "add array element"
									{
										return DifferInputWindowType.None;
									}
									else if (HasMergeFile && ArrayElementIndex == numElements)
									// if element already exists element's type can not be modified
									{
										return DifferInputWindowType.LabelButtonInputWindow;
									}
									else if (ArrayElementIndex >= numElements)
									{
										// removed element
										return DifferInputWindowType.LabelButtonInputWindow;
									}
									else
									{
										if (differenceResult == DifferenceTypes.msInsertDifference)
										{
											// extraneous element (in binary file ExportVisitor always creates an array with at least 1 element)

											if (!IsFileReadOnly(sourceFile))
											{
												if (po.Type.ElementType.ValueType == PropertyValueTypes.PropValType_Boolean)
													return DifferInputWindowType.DrowDownComboBoxButtonInputWindow;
												else
													return DifferInputWindowType.TextButtonInputWindow;
											}
											else
												return DifferInputWindowType.LabelButtonInputWindow;
										}
										else
										{
											// Differences are editable with a button only on
											// one-dimensional arrays or on the merge column;
											// container elements get no editor.
											if (differenceResult != DifferenceTypes.msNoChanges && (MiscUtil.GetArrayDimensions(po) == 1 || sourceFile == DifferSourceFiles.DifferSourceFileMerge))
											{
												if (po.Type.ElementType.ValueType == PropertyValueTypes.PropValType_Boolean)
													return DifferInputWindowType.DrowDownComboBoxButtonInputWindow;
											
												if (po.Type.ElementType.ValueType != PropertyValueTypes.PropValType_Container)
													return DifferInputWindowType.TextButtonInputWindow;
												else
													return DifferInputWindowType.None;
											}
											else
											{
												if (!IsFileReadOnly(sourceFile) && po.Type.ElementType.ValueType != PropertyValueTypes.PropValType_Container)
												{
													// On the merge column with differing values the type
													// cannot be changed in place, so only a button
													// window is given.
													if (sourceFile != DifferSourceFiles.DifferSourceFileMerge || ValuesAreTheSame)
													{
														if (po.Type.ElementType.ValueType == PropertyValueTypes.PropValType_Boolean)
															return DifferInputWindowType.DropDownComboBoxInputWindow;
														else
															return DifferInputWindowType.SingleLineTextInputWindow;
													}
													else
													{
														// not changeable type in this case
														if (po.Type.ElementType.ValueType == PropertyValueTypes.PropValType_Boolean)
															return DifferInputWindowType.DrowDownComboBoxButtonInputWindow;
														else
															return DifferInputWindowType.LabelButtonInputWindow;
													}
												}
												else
												{
													return DifferInputWindowType.None;
												}
											}
										}
									}
								}
								else
								{
									return DifferInputWindowType.None;
								}
							}

							case DifferPropertyElements.kType:
							{
								PropertyObject po = GetPropertyObject(sourceFile);

								if (po != null)
								{
									// Named types are property collections and are never edited
									// inline, only labelled.
									if (po.Type.ValueType == PropertyValueTypes.PropValType_NamedType)
									{
										// we have a property collection
										if (differenceResult != DifferenceTypes.msNoChanges 
											// and it's from the merge file or file comparison (so no OK button on the message) 
											|| (sourceFile == DifferSourceFiles.DifferSourceFileMerge && FilesHaveDifferences))
										{
											return DifferInputWindowType.LabelButtonInputWindow;
										}
										else
										{
											return DifferInputWindowType.None;
										}
									}
									else
									{
										// Equal or missing scalar values on an editable file get
										// an inline editor matching their type; containers or
										// read-only files get none.
										if (differenceResult == DifferenceTypes.msNoChanges || differenceResult == DifferenceTypes.msDeleteDifference)
										{
    										if (sourceFile != DifferSourceFiles.DifferSourceFileMerge || ValuesAreTheSame)
											{
												if (!IsFileReadOnly(sourceFile) && po.Type.ValueType != PropertyValueTypes.PropValType_Container)
												{
													if (po.Type.ValueType == PropertyValueTypes.PropValType_Boolean)
														return DifferInputWindowType.DropDownComboBoxInputWindow;
													else
														return DifferInputWindowType.SingleLineTextInputWindow;
												}
												else
												{
													return DifferInputWindowType.None;
												}
											}
										}

										// NotEqual rows and containers fall to a label, so no type
										// change or needless OK button is offered here.
										if (!IsFileReadOnly(sourceFile) && po.Type.ValueType != PropertyValueTypes.PropValType_Container 
											// changing type is not allowed (could probably be) because kElementArrayElementType already offers that
											// also this column may contain an OK button which is not necessary and the InPlaceEdit hides the button ot this row!
											&& differenceResult != DifferenceTypes.msSubpropertyDifference)
										{
											if (po.Type.ValueType == PropertyValueTypes.PropValType_Boolean)
												return DifferInputWindowType.DrowDownComboBoxButtonInputWindow;
											else
												return DifferInputWindowType.TextButtonInputWindow;
										}
										else
										{
											return DifferInputWindowType.LabelButtonInputWindow;
										}
									}
								}
								else
								{
									return DifferInputWindowType.None;
								}
							}

							case DifferPropertyElements.kName:
							{
								// Names that cannot be renamed always get a plain text window.
								if (IsRenameable(sourceFile))
								{
									if (differenceResult != DifferenceTypes.msNoChanges 
										// and it's from the merge file or file comparison (so no OK button on the message)
										|| (sourceFile == DifferSourceFiles.DifferSourceFileMerge && FilesHaveDifferences))
									{
										if (!IsFileReadOnly(sourceFile))
										{
											return DifferInputWindowType.TextButtonInputWindow;
										}
										else
										{
											return DifferInputWindowType.LabelButtonInputWindow;
										}
									}
									else if (!IsFileReadOnly(sourceFile))
									{
										return DifferInputWindowType.SingleLineTextInputWindow;
									}
								}

								return DifferInputWindowType.TextInputWindow;
							}

							case DifferPropertyElements.kElementNumericFormat:
							case DifferPropertyElements.DiffPropertyRemoved:
							case DifferPropertyElements.DiffPropertyAdded:
							{
								// just shows it as a string
								if ((differenceResult != DifferenceTypes.msNoChanges && differenceResult != DifferenceTypes.msValueDifference) || FilesHaveDifferences)
								{
									return DifferInputWindowType.LabelButtonInputWindow;
								}
								else
								{
									return DifferInputWindowType.None;
								}
							}

							default:
							{
								// The default case follows the same rule as scalar type rows:
								// inline editor when equal, button editor when different, label
								// when NotEqual or read-only.
								if (differenceResult == DifferenceTypes.msNoChanges || differenceResult == DifferenceTypes.msDeleteDifference)
								{
									if (sourceFile != DifferSourceFiles.DifferSourceFileMerge || ValuesAreTheSame)
									{
										if (!IsFileReadOnly(sourceFile))
										{
											return DifferInputWindowType.SingleLineTextInputWindow;
										}
										else
										{
											return DifferInputWindowType.None;
										}
									}
								}

								if (!IsFileReadOnly(sourceFile) && differenceResult != DifferenceTypes.msSubpropertyDifference)
								{
									return DifferInputWindowType.TextButtonInputWindow;
								}
								else
								{
									return DifferInputWindowType.LabelButtonInputWindow;
								}
							}
						}
					}
				}
				else
				{
					// enables editing on names...
					return base.GetInputWindow(columID);
				}
			}

			public override void InputWindowEvent(TIWEvent iwEvent)
			{
				// Only a left click on the cell's base button reacts; other events are ignored.
				if (iwEvent.Event == EventType.ButtonClick && (iwEvent.EventData as MouseEventArgs).Button == MouseButtons.Left && iwEvent.ControlID == ElementId.kDgnButtonBase)
				// the button has been clicked, context menu for that cell should be shown
				{
					DifferPropertyElements dpe = mElementDifference.PropertyElement;
					DifferSourceFiles sourceFile = (DifferSourceFiles)iwEvent.ColumnID;
					DifferenceTypes differenceResult = GetDifferenceType(sourceFile);

					PropertyObject propertyObject = GetPropertyObject(sourceFile);

					// The same two-way remapping as in GetInputWindow is repeated so the menu
					// matches the editor that was shown.
					if (DifferencesControl.FileDifferControl.DifferSettingsFile.TreatFirstFileAsBaseForTwoWay 
						&& !HasMergeFile && sourceFile==DifferSourceFiles.DifferSourceFileFirst)
					// compare merged with last file since the merged file (pretends to work in two way file and has no merged file, just a copy of the first one)
					{
						DifferenceTypes secondDifferenceResult = GetDifferenceType(DifferSourceFiles.DifferSourceFileSecond);
						
						if (secondDifferenceResult == DifferenceTypes.msConflictingDifference)		// SAME_TWO_FILE_DIFF_THREE
						{
							differenceResult = DifferenceTypes.msConflictingDifference;
						}
						else if (secondDifferenceResult == DifferenceTypes.msValueDifference)	// TWO_FILE_MODIFIED_DIFF_THREE
						{
							differenceResult = DifferenceTypes.msDeleteDifference;
						}
						else if (secondDifferenceResult == DifferenceTypes.msInsertDifference)	// TWO_FILE_NOT_FOUND_DIFF_THREE
						{
							differenceResult = DifferenceTypes.msInsertDifference;
						}
					}

					if (differenceResult != DifferenceTypes.msNoChanges || FilesHaveDifferences)
					{
						// Any earlier temporary menu is disposed before a new one is made, so only
						// one exists at a time.
						if (DifferencesControl.TemporaryContextMenu != null)
						{
							DifferencesControl.TemporaryContextMenu.Dispose();
							DifferencesControl.TemporaryContextMenu = null;
						}

						DifferencesControl.TemporaryContextMenu = new ContextMenu();
						// A single selected row gets the full menu, while several selected rows
						// get the multi-selection menu.
						if (DifferencesControl.DifferencesPropertyPanel.SelectedRows.Count == 1)
						{
							AddContextMenuItemsWrapper(DifferencesControl.TemporaryContextMenu, sourceFile);
						}
						else
						{
							AddContextMenuItemsForMultipleSelectionWrapper(DifferencesControl.TemporaryContextMenu, sourceFile);
						}
						Point clickPoints = new Point((iwEvent.EventData as MouseEventArgs).X, (iwEvent.EventData as MouseEventArgs).Y);

						// we have to show temporary context menu because we have to handle records selection in the documentation section...
						MiscUtil.ShowTemporaryContextMenu(DifferencesControl.TemporaryContextMenu, DifferencesControl.DifferencesPropertyPanel, clickPoints);
					}
					else if (dpe != DifferPropertyElements.DiffPropertyRemoved && dpe != DifferPropertyElements.DiffPropertyAdded
						&& (
							dpe == DifferPropertyElements.kElementValue || dpe == DifferPropertyElements.kElementArrayElementValue
							|| dpe == DifferPropertyElements.kElementChildProperties || dpe == DifferPropertyElements.DifferPEComment
							|| (dpe == DifferPropertyElements.kType && propertyObject.Type.ValueType == PropertyValueTypes.PropValType_String)
							|| (dpe == DifferPropertyElements.kElementArrayElementType && propertyObject.Type.ElementType.ValueType == PropertyValueTypes.PropValType_String
								&& ArrayElementIndex < propertyObject.GetNumElements()))
					)
					// ... and directly handle with it
					{
						// Custom data changes directly only on writable files without a merge
						// file.
						if (dpe != DifferPropertyElements.DifferPEComment || 
							(!IsFileReadOnly(sourceFile) && !HasMergeFile))
						DoCustomChange(sourceFile, false);
					}
				}
			}

			public void AddContextMenuItemsWrapper(ContextMenu contextMenu, DifferSourceFiles sourceFile)
			{
				// Import preview controls get their own reduced menu, and the normal items are not
				// added.
				if (DifferencesControl.FileDifferControl is ImportPreviewControl)
				{
					AddContextMenuItemsForImportPreview(contextMenu, sourceFile);
					return;
				}
				else
				{
					AddContextMenuItems(contextMenu, sourceFile);
				}
			}


			private void AddContextMenuItemsForImportPreview(ContextMenu contextMenu, DifferSourceFiles sourceFile)
			{
				DifferPropertyElements dpe = mElementDifference.PropertyElement;
				DifferenceTypes differenceResult = GetDifferenceType(sourceFile);

				PropertyObject propertyObject = GetPropertyObject(sourceFile);

				// The menu is cleared first, so an ineligible row leaves it empty.
				contextMenu.MenuItems.Clear();

				// The external-tool item needs an existing property, a non-item column, a
				// non-value element, a parent of the same type and this element in the file.
				if (propertyObject != null && PropertyElementSupportsExternalTool(sourceFile) && !IsItemColumn((int)sourceFile) 
					&& dpe != DifferPropertyElements.kElementValue
					&& ParentHasSameType && PropertyHasThisElement(sourceFile))
				{
					IconMenuItem mi;
					
					// With a merge file the item appears only on the merge column, and never under
					// types.
					if (!HasMergeFile || sourceFile == DifferSourceFiles.DifferSourceFileMerge)
					{
						if (!IsUnderTypes)
						{
							mi = new IconMenuItem(DifferencesControl.Translator.Translate("DIFF_VALUE"), 
								new EventHandler(UseCustomChangeUsingExternalTool));
							mi.Tag = sourceFile;

							// The item is added even when unsupported, but is then disabled.
							mi.Enabled = DifferenceTypeSupportsExternalTool(sourceFile);

							contextMenu.MenuItems.Add(mi);
						}
					}
				}
			}
		}
	}
}
