/*
 * Supplies the name column of the variables view: for each row it picks the icons, the display
 * text and tooltips and the in-place editor layout, and it applies renames. The constructor looks
 * up icon indices once in the shared TSImages image list, and GetImages reuses them.
 * GetInputWindow chooses an editor layout from the row's state, and CreateInputWindow builds the
 * matching editor and hooks its edit-mode event. InputWindowEvent sends left-button clicks to the
 * array bounds dialog, the IO session dialog or the attributes editor. SetStringValue checks a new
 * name against every selected step before renaming, and records undo items and file-edit
 * notifications.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.IOConfigurationFramework;
using static NationalInstruments.TestStand.TSDotNetUIControls.VariablesViewNet;
using DragonNet;
using NationalInstruments.TestStand.IOConfigurationUI;
 
namespace NationalInstruments.TestStand.TSDotNetUIControls
{
	/// <summary>
	/// Column whose overrides the view calls row by row; only the name string can be set through
	/// it, since the numeric and object setters return false.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class NameColumn : VariablesViewColumn
	{
		#region private data

		/// <summary>
		/// Defaults to false, so enumeration root types get the extra editor button only when this
		/// is set to true.
		/// </summary>
		protected bool mAllowEditEnumerators;
		/// <summary>
		/// Icon positions in TSImages.ImageList, found by key in the constructor;
		/// ImageList.Images.IndexOfKey yields -1 for a key that is not in the list.
		/// </summary>
		private int mBoolIconIndex;
		private int mInteger64IconIndex;
		private int mUnsignedInteger64IconIndex;
		private int mNumberIconIndex;
		private int mStringIconIndex;
		private int mRefIconIndex;
		private int mArrayIconIndex;
		private int mContainerIconIndex;
		private int mEnumIconIndex;
		private int mLockedIconIndex;
		private int mResizeArrayIconIndex;
		private int mSequenceIconIndex;
		private int mIOSessionIconIndex;

		#endregion
		
		/// <summary>
		/// Instantiate an Name Column field.
		/// </summary>
		/// <param name="engine">the engine</param>
		/// <param name="name">the name</param>
		/// <param name="width">the width</param>
		/// <param name="inPlaceEditable">true if editable</param>
		/// <param name="index">the index</param>
		public NameColumn(NationalInstruments.TestStand.Interop.API.Engine engine, string name, int width, bool inPlaceEditable, int index) : base (name, width, inPlaceEditable, index)
		{
			// Called before any IndexOfKey lookup, so the cached indices are read only after the
			// list is initialized with this engine.
			TSImages.Initialize( engine );
			mBoolIconIndex = TSImages.ImageList.Images.IndexOfKey("bool.ico");
			mInteger64IconIndex = TSImages.ImageList.Images.IndexOfKey("ni_int64.ico");
			mUnsignedInteger64IconIndex = TSImages.ImageList.Images.IndexOfKey("ni_uint64.ico");
			mNumberIconIndex = TSImages.ImageList.Images.IndexOfKey("num.ico");
			mStringIconIndex = TSImages.ImageList.Images.IndexOfKey("str.ico");
			mRefIconIndex = TSImages.ImageList.Images.IndexOfKey("ni_ref.ico");
			mEnumIconIndex = TSImages.ImageList.Images.IndexOfKey("ni_enum.ico");
			mArrayIconIndex = TSImages.ImageList.Images.IndexOfKey("ni_array.ico");
			mContainerIconIndex = TSImages.ImageList.Images.IndexOfKey("object.ico");
			mSequenceIconIndex = TSImages.ImageList.Images.IndexOfKey("NI_UIControls\\SeqNorml.ico");
			mResizeArrayIconIndex = TSImages.ImageList.Images.IndexOfKey("ni_ResizeArray.ico");
			mLockedIconIndex = TSImages.ImageList.Images.IndexOfKey("NI_UIControls\\LockedObject.ico");
			mIOSessionIconIndex = TSImages.ImageList.Images.IndexOfKey("IOConfigurationSteps\\EditSessionInfo.ico");
		} 

		/// <summary>
		/// Turns the layout chosen by GetInputWindow into an editor. Every named case passes the
		/// same editor arguments and differs only in its element arguments. Any other layout, None
		/// included, goes to the base class, and the null check covers a null result from it.
		/// </summary>
		public override InputWindow CreateInputWindow( VariablesViewData data, TIWCreate createStruct )
		{
			InputWindow window;

			switch (GetInputWindow(data))
			{
				case InputWindowType.TextInputWindow:
					// Plain text editor with no element layout arguments.
					window = new VariablesViewTextInputWindow( data.VariablesViewControl.Engine, createStruct, new TIWEditorArgs( true, false, false ));
					break;

				case InputWindowType.IconTextInputWindow:
					window = new VariablesViewVariableTextInputWindow( data.VariablesViewControl.Engine, createStruct, new TIWEditorArgs( true, false, false ), new TIWElementArgs( 1, 1, 0 ));
					break;

				case InputWindowType.IconTextButtonInputWindow:
					window = new VariablesViewVariableTextInputWindow( data.VariablesViewControl.Engine, createStruct, new TIWEditorArgs( true, false, false ), new TIWElementArgs( 1, 1, 1 ));
					break;

				case InputWindowType.IconTextButtonButtonInputWindow:
					window = new VariablesViewVariableTextInputWindow( data.VariablesViewControl.Engine, createStruct, new TIWEditorArgs( true, false, false ), new TIWElementArgs( 1, 1, 2 ));
					break;

				case InputWindowType.IconTextIconInputWindow:
					window = new VariablesViewVariableTextInputWindow( data.VariablesViewControl.Engine, createStruct, new TIWEditorArgs( true, false, false ), new TIWElementArgs( 1, 1, 1, 0 ));
					break;

				case InputWindowType.IconTextIconButtonInputWindow:
					window = new VariablesViewVariableTextInputWindow( data.VariablesViewControl.Engine, createStruct, new TIWEditorArgs( true, false, false ), new TIWElementArgs( 1, 1, 1, 1 ));
					break;

				case InputWindowType.IconTextIconButtonButtonInputWindow:
					window = new VariablesViewVariableTextInputWindow( data.VariablesViewControl.Engine, createStruct, new TIWEditorArgs( true, false, false ), new TIWElementArgs( 1, 1, 1, 2 ));
					break;
				default:
					window = base.CreateInputWindow(data, createStruct);
					break;
			}

			if (window != null)
			{
				// Every window this method returns gets the handler, so entering edit mode clears
				// VariablesView.NewlyInsertedItem.
				window.EditModeChanged += new InputWindow.EditModeChangedEventHandler(window_EditModeChanged);
			}
			return window;
		}

		/// <summary>
		/// Runs on each edit-mode change of a window made by CreateInputWindow, and acts only while
		/// the view still has a newly inserted item. After clearing it, the handler asks the row's
		/// parent data to refresh if it is sorting.
		/// </summary>
		protected void window_EditModeChanged(InputWindow sender)

		{
			// When the edit part is activated, set the NewlyInsertedItem to null.
			// This allows the text editing field to select all the text without first
			// setting the cursor to its proper location.
			if (sender.GetEditMode() != EditMode.NotActive && (VariablesView.NewlyInsertedItem != null))
			{
				VariablesView.NewlyInsertedItem = null;
				((VariablesViewData) sender.GetProperty().GetParentData()).RefreshIfSorting();
			}
		}



		/// <summary>
		/// Handles only left-button ButtonClick events, whose EventData is cast to MouseEventArgs.
		/// The array bounds check runs before the IO session check, and a click that matches
		/// neither opens the attributes editor.
		/// </summary>
		public override void InputWindowEvent( VariablesViewData data, TIWEvent iwEvent )
		{
			if (iwEvent.Event == EventType.ButtonClick && ((System.Windows.Forms.MouseEventArgs)iwEvent.EventData).Button == System.Windows.Forms.MouseButtons.Left)
			{
				// Check if the variable is an IO Session. This must be checked because
				// IO Session-type variables have visible custom attributes, and we 
				// always want the button to launch the Edit Session Info dialog box.
				bool isArray;
				MiscUtil.GetPropertyObjectType(data.PropertyObject, out isArray);
				// With no visible attributes an array row has one button, and it edits the bounds.
				// With visible attributes only kDgnButton1 edits the bounds, and the other button
				// falls to the attributes editor. GetImages and GetStringValue use the same rule,
				// so the icon, the tooltip and the action agree.
				bool isEditArrayBoundsButton = isArray && (!data.HasVisibleAttributesForButton() || (iwEvent.ControlID == ElementId.kDgnButton1));
				// An IO session variable opens the session dialog only from the kDgnButtonBase
				// button.
				bool isEditIOSessionButton = MiscUtil.VariableIsIOSession(data.PropertyObject, false) && (iwEvent.ControlID == ElementId.kDgnButtonBase);
				
				if (isEditArrayBoundsButton)
				{
					// The same array goes to both OnEditingFile and OnFileEdited, so listeners see
					// one set of objects.
					PropertyObject [] editPropObjects = new PropertyObject[1]{data.PropertyObject};
					// IsEditable is tested first, so read-only rows raise no editing notification;
					// if OnEditingFile returns false, nothing is edited.
					if(data.IsEditable && data.VariablesViewControl.OnEditingFile(new EditingFileEventArgs(data, EditKinds.kEditKind_LocalAttributes, editPropObjects)))
					{
						// The dialog edits a clone, so a cancelled dialog leaves the variable as
						// it was; changes reach the variable only through the write-back below.
						PropertyObject origObj = data.PropertyObject.Clone("", 0x28000000);
						VariablesViewUndoItemCreator undoCreator = new VariablesViewUndoItemCreator(EditKinds.kEditKind_LocalAttributes, data.File, MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "PROPERTY_CHANGE"), data.VariablesViewControl.Engine, data.VariablesViewControl.SupportUndo);
						// BeginEdit runs before the write-back and EndEdit after it, so the undo
						// creator can see whether anything changed.
						undoCreator.BeginEdit(data.PropertyObject);

						try
						{
							// Open the bounds dialog box. The origObj is passed in as the value being edited
							// and the results are applied back to the origObj.  Then the origObj is just
							// written back into the proper parent.
							if (origObj.DisplayArrayBoundsDialog("", 0))
							{
								// When the parent is an array, the element is replaced by its
								// offset data.Index; otherwise it is replaced by name in the
								// parent.
								if (MiscUtil.PropertyObjectIsArray(data.PropertyObject.Parent))
									data.PropertyObject.Parent.SetPropertyObjectByOffset(data.Index, 0x400000, origObj);
								else
									data.PropertyObject.Parent.SetPropertyObject(data.PropertyObject.Name, 0x400000, origObj);
						
								undoCreator.EndEdit();
								// When no edits were detected, no file-edited event is raised and
								// no undo item is posted.
								if(undoCreator.HaveEditsBeenMade)
								{
									data.VariablesViewControl.OnFileEdited(new FileEditedEventArgs(false, data, EditKinds.kEditKind_LocalAttributes, editPropObjects));
									undoCreator.CreateAndPostUndoItem(0, data.ApplicationSite, data.LocationDetails);
								}
							}
						} 
						catch (Exception exc)
						{
							// Errors from the dialog or the write-back are shown to the user and
							// do not propagate into the view's event handling.
							MiscUtil.DisplayException(data.VariablesViewControl.Engine, exc);
						}
					}
				}
				else if (isEditIOSessionButton)
				{
					// Follows the array bounds path step for step, but edits the clone through the
					// Edit Session Info dialog.
					PropertyObject [] editPropObjects = new PropertyObject[]{data.PropertyObject};
					if (data.IsEditable && data.VariablesViewControl.OnEditingFile(new EditingFileEventArgs(data, EditKinds.kEditKind_LocalAttributes, editPropObjects)))
					{
						PropertyObject origObj = data.PropertyObject.Clone("", 0x28000000);
						VariablesViewUndoItemCreator undoCreator = new VariablesViewUndoItemCreator(EditKinds.kEditKind_LocalAttributes, data.File, MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "PROPERTY_CHANGE"), data.VariablesViewControl.Engine, data.VariablesViewControl.SupportUndo);
						undoCreator.BeginEdit(data.PropertyObject);

						try
						{
							EditSessionInfoDialog editSessionDialog = new EditSessionInfoDialog();
							editSessionDialog.Initialize(origObj, data.VariablesViewControl.Engine);
							// The result is applied only when DisplayDialog returns true and the
							// dialog result is OK.
							if (editSessionDialog.DisplayDialog() && (editSessionDialog.DialogResult == DialogResult.OK))
							{
								if (MiscUtil.PropertyObjectIsArray(data.PropertyObject.Parent))
									data.PropertyObject.Parent.SetPropertyObjectByOffset(data.Index, 0x400000, origObj);
								else
									data.PropertyObject.Parent.SetPropertyObject(data.PropertyObject.Name, 0x400000, origObj);
						
								undoCreator.EndEdit();
								if(undoCreator.HaveEditsBeenMade)
								{
									data.VariablesViewControl.OnFileEdited(new FileEditedEventArgs(false, data, EditKinds.kEditKind_LocalAttributes, editPropObjects));
									undoCreator.CreateAndPostUndoItem(0, data.ApplicationSite, data.LocationDetails);
								}
							}

							editSessionDialog.Cleanup();
						} 
						catch (Exception exc)
						{
							MiscUtil.DisplayException(data.VariablesViewControl.Engine, exc);
						}
					}
				}
				else 
				{
					// Every other button click comes here, including the second button of an array
					// row that has visible attributes.
					data.VariablesViewControl.EditAttributes(data);
				}
			}

		}



		/// <summary>
		/// In-place editing of the name follows whether the row can be renamed, not
		/// data.IsEditable.
		/// </summary>
		public override bool IsEditable( VariablesViewData data )
		{
			return (data.IsRenameable);
		}



		/// <summary>
		/// Insertion lines, and group rows with no group icon, get no editor. The base layout is
		/// icon plus text, with one button when attributes are visible. An editable array or enum
		/// gains one more button. A password-protected root type gains a right-hand icon. For
		/// example, an editable array with visible attributes on a protected root type goes from
		/// IconTextButtonButton to IconTextIconButtonButton.
		/// </summary>
		public override InputWindowType GetInputWindow( VariablesViewData data )
		{
            if (data.IsInsertionLine || ( (data.IsGroupName) && (GetGroupImage(data) == -1) ) )
				return InputWindowType.None;

			PropertyObject step = null;
			// With more than one step selected, the loop climbs to the enclosing Step. A non-null
			// step then blocks the extra button below.
			if (data.VariablesViewControl.NumberSelectedSteps > 1)
			{
				step = data.PropertyObject;
				while (step != null && !(step is Step))
				{
					// enclosing step of step context
					step = step.Parent;
				}
			}

			bool hasVisibleAttributesForButton = data.HasVisibleAttributesForButton();

			InputWindowType inputWindowType = (InputWindowType) (hasVisibleAttributesForButton ? InputWindowType.IconTextButtonInputWindow : InputWindowType.IconTextInputWindow);

			//don't add the edit attributes window if we're editing a step name with multiple steps selected
			if (data.IsEditable && step == null)
			{
				bool isArray = MiscUtil.PropertyObjectIsArray(data.PropertyObject);
				// Counts as an enum only for the root definition of an enumeration type, and only
				// while mAllowEditEnumerators is true.
				bool isEnum = mAllowEditEnumerators && (data.PropertyValueType == PropertyValueTypes.kPropValType_Enumeration) && data.PropertyObject.IsRootTypeDefinition;
				if (isArray || isEnum)
				{
					if (hasVisibleAttributesForButton)
						inputWindowType = InputWindowType.IconTextButtonButtonInputWindow;
					else
						inputWindowType = InputWindowType.IconTextButtonInputWindow;
				}
			}

			// If password-protected, we always want to show the lock icon on the right
			if (data.PropertyObject.IsRootTypeDefinition && data.PropertyObject.GetTypeDefinitionProtection() != PasswordProtections.kPwProtectNone)
			{
				// Each of the three layouts the code above can produce moves to its variant with a
				// right-hand lock icon.
				switch (inputWindowType)
				{
					case InputWindowType.IconTextInputWindow: inputWindowType = InputWindowType.IconTextIconInputWindow; break;
					case InputWindowType.IconTextButtonInputWindow: inputWindowType = InputWindowType.IconTextIconButtonInputWindow; break;
					case InputWindowType.IconTextButtonButtonInputWindow : inputWindowType = InputWindowType.IconTextIconButtonButtonInputWindow; break;
				}
			}

			return inputWindowType;
		}

		/// <summary>
		/// Returns -1 for non-group rows and for group names not listed, and GetInputWindow then
		/// gives such a group row no editor. The Step group uses the step's own small icon.
		/// </summary>
		public override int GetGroupImage(VariablesViewData data)
		{
			if (data.IsGroupName)
			{
				switch ( data.PropertyObject.Name )
				{
					case "Locals":
						return TSImages.ImageList.Images.IndexOfKey("ni_locals.ico");
					case "Parameters":
						return TSImages.ImageList.Images.IndexOfKey("ni_parameters.ico");
					case "FileGlobals":
						return TSImages.ImageList.Images.IndexOfKey("ni_seqFileGlobals.ico");
					case "StationGlobals":
						return TSImages.ImageList.Images.IndexOfKey("ni_globals.ico");
					case "ThisContext":
						return TSImages.ImageList.Images.IndexOfKey("ni_context.ico");
					case "RunState":
						return TSImages.ImageList.Images.IndexOfKey("NI_UIControls\\Execution.ico");
					case "Step":
					{
						Step stepValue = data.PropertyObject.GetPropertyObject("", 0) as Step;
						return stepValue.SmallIconIndex;
					}
				}
			}
			return -1;
		}

		/// <summary>
		/// Handle requests for a images from the list view
		/// </summary>
		public override void GetImages( VariablesViewData data, TIWImageArgs args )
		{
			bool isObject;
			bool isArray;
			string type_qualifier;
			// GetType supplies the value type, the array flag and the type qualifier; the
			// representation is read so that 64-bit integers get their own icons.
			PropertyValueTypes value_type = data.PropertyObject.GetType("", 0, out isObject /* not used */, out isArray, out type_qualifier);
			PropertyRepresentations representation = data.PropertyObject.GetPropertyObject("", 0).Type.Representation;

			int imageIndex2 = -1;

			args.ImageList = TSImages.ImageList;

			// IDs from 20 to 29 take the branch whose icons, and whose tooltips in GetStringValue,
			// follow the button rules of InputWindowEvent.
			if ((int)args.ControlID >= 20 && (int)args.ControlID <= 29)
			{
				bool hasVisibleAttributesForButton = data.HasVisibleAttributesForButton();

				// isArray here comes from GetType and, together with the button rule, selects
				// the resize-array icon for the first button.
				if (isArray && (!hasVisibleAttributesForButton || (args.ControlID == ElementId.kDgnButton1)))
				{
					args.ImageIndices.Insert(0, mResizeArrayIconIndex);
				}
				else if (data.PropertyValueType == PropertyValueTypes.kPropValType_Enumeration && (!hasVisibleAttributesForButton || (args.ControlID == ElementId.kDgnButton1)))
				{
					args.ImageIndices.Insert(0, mEnumIconIndex);
				}
				else if (MiscUtil.VariableIsIOSession(data.PropertyObject, false) && !IsCurrentFileTypePalette(data.File))
				{
					args.ImageIndices.Insert(0, mIOSessionIconIndex);
				}
				else
				{
					args.ImageIndices.Insert(0, TSImages.ImageList.Images.IndexOfKey("ni_Attributes.ico"));
				}
			}
			else if (args.ControlID == ElementId.kDgnImage1)
			{
				// In password case, add the lock image
				bool isPasswordProtected = data.PropertyObject.IsRootTypeDefinition && 
											data.PropertyObject.GetTypeDefinitionProtection() != PasswordProtections.kPwProtectNone;
				int lockImageIndex = -1;
				if (isPasswordProtected)
				{
					lockImageIndex = TSImages.ImageList.Images.IndexOfKey(data.PropertyObject.TypeDefinitionLocked ? "NI_UIControls\\LockedObject.ico" : "NI_UIControls\\UnlockedObject.ico");
				}

				if (lockImageIndex != -1)
				{
					args.ImageIndices.Insert(0, lockImageIndex);
				}

			}
			else
			{
				// Main icon priority: a locked non-parameter row, then a group row, then the root
				// row of a non-shared type definition, then the icon for the value type.
				if (data.IsLocked && !data.IsParameter)
					imageIndex2 = mLockedIconIndex;
				else if (data.IsGroupName)
					imageIndex2 = GetGroupImage(data);
				else if (data.PropertyObject.IsTypeDefinition && data == data.GetRootObjectInGroup() && !data.IsShared)
				{
					switch (data.PropertyObject.TypeCategory)
					{
						case TypeCategories.kTCStepType:
						{
							StepType stepType = data.PropertyObject.GetPropertyObject("", 0) as StepType;
							// Falls back to the generic step type icon when the step type's
							// IconName is not in the list.
							imageIndex2 = TSImages.ImageList.Images.IndexOfKey( stepType.IconName );
							if( imageIndex2 == -1 )
							{
									imageIndex2 = TSImages.ImageList.Images.IndexOfKey( "ni_steptype.ico" );
							}
						}
							break;

						case TypeCategories.kTCCustomType:
							imageIndex2 = TSImages.ImageList.Images.IndexOfKey("ni_CustomType.ico");
							break;

						case TypeCategories.kTCBuiltIn:
							imageIndex2 = TSImages.ImageList.Images.IndexOfKey("ni_stdtype.ico");
							break;

						default:
							imageIndex2 = TSImages.ImageList.Images.IndexOfKey("typedef.ico");
							break;
					}

					// The overlay is appended only for kDgnImageBase, when the file's type usage
					// list holds the type and marks it attached to the file. The main icon is
					// later inserted at 0, so it comes before the overlay.
					if (args.ControlID == ElementId.kDgnImageBase  &&
								data.File != null &&
								data.File.TypeUsageList.GetTypeIndex(data.PropertyObject.Name) != -1 &&
								data.File.TypeUsageList.GetIsTypeAttachedToFile(data.File.TypeUsageList.GetTypeIndex(data.PropertyObject.Name)))
						args.ImageIndices.Add( TSImages.ImageList.Images.IndexOfKey("overlay.ico") );
				}
				else
				{
					switch (value_type)
					{
						case PropertyValueTypes.kPropValType_Boolean:
							imageIndex2 = mBoolIconIndex;
							break;

						case PropertyValueTypes.kPropValType_Number:
							// Number icons split by representation: I64, U64, and every other
							// representation shares the general number icon.
							switch( representation ) {
								case PropertyRepresentations.kPropRep_I64:
									imageIndex2 = mInteger64IconIndex;
									break;
								case PropertyRepresentations.kPropRep_U64:
									imageIndex2 = mUnsignedInteger64IconIndex;
									break;
								default:
									imageIndex2 = mNumberIconIndex;
									break;
							}
							break;

						case PropertyValueTypes.kPropValType_Enumeration:
							imageIndex2 = mEnumIconIndex;
							break;

						case PropertyValueTypes.kPropValType_Reference:
							imageIndex2 = mRefIconIndex;
							break;

						case PropertyValueTypes.kPropValType_String:
							imageIndex2 = mStringIconIndex;
							break;

						case PropertyValueTypes.kPropValType_Container:
							// Container icons are checked in order: a step's own icon, a sequence
							// by its effective type, an array, a "User"-qualified type, then the
							// generic object icon.
							if (data.PropertyObject is Step)
								imageIndex2 = (data.PropertyObject as Step).SmallIconIndex;
							else if (data.PropertyObject is Sequence)
							{
								// A sequence with no SequenceFile falls back to the generic
								// sequence icon.
								if ((data.PropertyObject as Sequence).SequenceFile != null)
								{
									switch ((data.PropertyObject as Sequence).GetEffectiveType())
									{
										case SequenceTypes.kSequenceTypeCallbackSequence:
											imageIndex2 = TSImages.ImageList.Images.IndexOfKey("NI_UIControls\\SeqCalbk.ico");
											break;
										case SequenceTypes.kSequenceTypeSetupCleanup:
											imageIndex2 = TSImages.ImageList.Images.IndexOfKey("NI_UIControls\\SeqCfgPt.ico");
											break ;
										case SequenceTypes.kSequenceTypeMainSequence:
											imageIndex2 = TSImages.ImageList.Images.IndexOfKey("NI_UIControls\\SeqExePt.ico");
											break ;
										case SequenceTypes.kSequenceTypeFinallySequence:
											imageIndex2 = TSImages.ImageList.Images.IndexOfKey("NI_UIControls\\SeqReserved.ico");
											break ;	
										default:
											imageIndex2 = mSequenceIconIndex;
											break ;	
									}
								}
								else imageIndex2 = mSequenceIconIndex;
							}
							else if (isArray)
								imageIndex2 = mArrayIconIndex;
							else if (type_qualifier == "User")
							{
								// Users shown in the localized USERS group get the user icon;
								// other "User"-typed containers get the user template icon.
								if ( data.GroupName == MiscUtil.RString( data.VariablesViewControl.Engine, "SEQEDIT_USER_DOC", "USERS" ) )
									imageIndex2 = TSImages.ImageList.Images.IndexOfKey("ni_user.ico");
								else
									imageIndex2 = TSImages.ImageList.Images.IndexOfKey("ni_UsrTemplate.ico");
							}
							else
								imageIndex2 = mContainerIconIndex;

							break;

						default:
							// Other value types clear the image list so no icon is drawn;
							// imageIndex2 stays -1, so nothing is inserted.
							args.ImageList = null;  // don't show image
							break;
					}
				}
				// Only a found index is inserted, at position 0, ahead of any overlay added
				// earlier.
				if( imageIndex2 != -1 )
					args.ImageIndices.Insert( 0, imageIndex2 );
			}
		}

		/// <summary>
		/// A null file counts as not a type palette.
		/// </summary>
		private bool IsCurrentFileTypePalette(PropertyObjectFile file)
		{
			return file != null && file.FileType == PropertyObjectFileTypes.kFileType_TypePaletteFile;
		}



		/// <summary>
		/// Returns a string value.
		/// </summary>
		/// <param name="data">the data for the associated line</param>
		/// <param name="args">the string value arguments</param>
		/// <returns>the string value</returns>
		public override string GetStringValue( VariablesViewData data, TIWValueArgs args )
		{
			// Button tooltips use the same order as the click routing: array bounds first, then IO
			// session, then attributes.
			if ((int)args.ControlID >= 20 && (int)args.ControlID <= 29)
			{
				args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
				if (MiscUtil.PropertyObjectIsArray(data.PropertyObject) && (!data.HasVisibleAttributesForButton() || (args.ControlID == ElementId.kDgnButton1)))
					return MiscUtil.RString( data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "DISPLAY_ARRAY_BOUNDS_DIALOG");
				else if (MiscUtil.VariableIsIOSession(data.PropertyObject, false))
					return MiscUtil.RString( data.VariablesViewControl.Engine, "IO_SESSION_TYPE", "EDIT_SESSION_INFO_TOOLTIP");
				else
					return MiscUtil.RString( data.VariablesViewControl.Engine, "ATTRIBUTES", "EDIT_ATTRIBUTES");
			}
			else if (args.ControlID == ElementId.kDgnImage1)
			{
				// For a kDgnImage1 without protection, this falls through and returns the row's
				// name text.
				if (data.PropertyObject.IsRootTypeDefinition && data.PropertyObject.GetTypeDefinitionProtection() != PasswordProtections.kPwProtectNone)
				{
					args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
					return MiscUtil.RString( data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", data.PropertyObject.TypeDefinitionLocked ? "LOCKED_PASSWORD_PROTECTED_TYPE_INFO" : "UNLOCKED_PASSWORD_PROTECTED_TYPE_INFO");
				}
			}


			string descr = "";

			// Insertion lines put the parent's FieldName into the localized template, or use
			// default user and user template names inside those two groups; when the parent takes
			// no insertions, the empty-line text is used.
			if (data.IsInsertionLine)
			{
				VariablesViewData parentData = data.GetParentData() as VariablesViewData;
				if (parentData.AcceptsInsertions)
				{
					string name = parentData.FieldName;
					if (parentData.IsGroupName)
					{
						if (parentData.PropertyObject.Name == MiscUtil.RString( data.VariablesViewControl.Engine, "SEQEDIT_USER_DOC", "USERS" ))
							name = MiscUtil.RString( data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "USER_DEFAULT_NAME" );
						else if (parentData.PropertyObject.Name == MiscUtil.RString( data.VariablesViewControl.Engine, "SEQEDIT_USER_DOC", "USER_TEMPLATES" ))
							name = MiscUtil.RString( data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "USER_TEMPLATE_DEFAULT_NAME" );
					}
					// The first "%1" and every later one in the localized text become the chosen
					// name.
					descr = MiscUtil.RString( data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "INSERTION_LINE_TEXT").Replace("%1", name);
				}
				else
					descr = MiscUtil.RString( data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "EMPTY_LINE_TEXT");
			}
			else if (data.IsArrayElement)
			{
				bool isArray;
				bool isObject;
				MiscUtil.GetPropertyObjectType(data.PropertyObject, out isArray, out isObject);
				if (isObject)
				{
					if (args.ValueContext == ValueContext.SourceName)
						descr = data.PropertyObject.Name;
					else if (data.PropertyObject.Name != "")
						descr = (data.GetParentData() as VariablesViewData).PropertyObject.GetArrayIndex("", 0, data.Index) + " " + data.PropertyObject.Name;
					else
						descr = (data.GetParentData() as VariablesViewData).PropertyObject.GetArrayIndex("", 0, data.Index);
				}
				else
					descr = (data.GetParentData() as VariablesViewData).PropertyObject.GetArrayIndex("", 0, data.Index);
			}
			else
			{
				descr = data.PropertyObject.Name;

				if (data.IsGroupName)
				{
					// Locals and Parameters groups add the owning sequence's name, for example
					// Locals ('Seq1'), when the group's target has a Sequence parent.
					if (descr == "Locals" || descr == "Parameters")
					{
						Sequence sequence = data.PropertyObject.GetPropertyObject("", 0).Parent as Sequence;
						if (sequence != null)
							descr = descr + " ('" + sequence.Name + "')";
					}
					else if (descr == "FileGlobals")
					{
						// FileGlobals adds the file's display name only when the parent is a
						// SequenceContext and its sequence file converts to a PropertyObjectFile.
						SequenceContext context = data.PropertyObject.Parent as SequenceContext;
						if (context != null)
						{
							var pof = context.SequenceFile.AsPropertyObjectFile();
							if (pof != null)
								descr = descr + " ('" + pof.DisplayName + "')";
						}
					}
				}
			}

			// The SourceName context skips these suffixes, so the value stays the bare name.
			if ((args.ValueContext != ValueContext.SourceName) && data.IsReferencedObject)
				descr += " " + MiscUtil.RString( data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "REFERENCED_OBJECT");
			if ((args.ValueContext != ValueContext.SourceName) && data.IsShared)
				descr += " " + MiscUtil.RString( data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "SHARED_OBJECT");

			// A Step group row lists every selected step, for example Step ('A', 'B'), with commas
			// only between names.
			if (args.ValueContext != ValueContext.SourceName && data.IsGroupName && data.PropertyObject.GetPropertyObject("", 0) is Step && data.VariablesViewControl.SelectedSteps != null)
			{
				descr += " (";
				int index = 0;
				foreach (Step step in data.VariablesViewControl.SelectedSteps)
				{
					if (index > 0) descr += ", ";
					descr += "'" + step.Name + "'";
					index++;
				}
				descr += ")";
			}

			// For IO session and custom panel session variables, the tooltip replaces the text
			// built above instead of adding to it.
			if (args.ValueContext == ValueContext.ToolTipValue && data.PropertyObject != null)
			{
				if (MiscUtil.VariableIsIOSession(data.PropertyObject, true) || MiscUtil.VariableIsCustomPanelSession(data.PropertyObject))
				{
					if (MiscUtil.VariableIsCustomPanelSession(data.PropertyObject))
						descr = data.PropertyObject.Attributes.GetValString("NI.CustomPanelInfo.Description", 0);
					else
					{
						bool autoCreated = MiscUtil.IsAutoCreatedVariable(data.PropertyObject);
						// The session fields are read from the SessionData attribute. Only
						// Description is checked with Exists first; the other fields are read
						// directly.
						PropertyObject sessionData = data.PropertyObject.Attributes.GetPropertyObject("SessionData", 0);
						string logicalName = sessionData.GetValString("SessionInfo.LogicalName", 0);
						string instrumentType = sessionData.GetValString("SessionInfo.InstrumentType", 0);
						string modelName = sessionData.GetValString("SessionInfo.ModelName", 0);
						string description = "";
						if (sessionData.Exists("SessionInfo.Description", 0))
							description = sessionData.GetValString("SessionInfo.Description", 0);
						string location = sessionData.GetValString("SessionInfo.Location", 0);
						string channelList = sessionData.GetValString("SessionInfo.ChannelList", 0);
						int numSweepableAttributes = sessionData.GetPropertyObject("SweepableAttributes", 0).GetNumElements();
						descr = IOConfigFrameworkUtil.GetIOSessionVariableDesc(VariablesView.Engine, autoCreated, numSweepableAttributes, logicalName, instrumentType, modelName, location, channelList, description);
					}
				}
			}
			
			return descr;
		}



        /// <summary>
        /// Rows sort by the raw property name, with none of the suffixes that GetStringValue adds.
        /// </summary>
        public override string GetSortString(PropertyObject obj)
        {
            return obj.Name;
        }



		/// <summary>
		/// The name column has no numeric value.
		/// </summary>
		public override long GetNumericValue( VariablesViewData data, TIWValueArgs args )
		{
			return 0;
		}


        /// <summary>
        /// The name column has no object value.
        /// </summary>
        public override object GetObjectValue(VariablesViewData data, TIWValueArgs args)
        {
            return null;
        }



        /// <summary>
        /// First checks the name on the row's object and, with several steps selected, on the
        /// matching object in each selected step. The first failure stops the loop, and its error
        /// text is shown. The return value reports only whether the name is valid: it is true even
        /// when OnEditingFile refuses the edit.
        /// </summary>
        public override bool SetStringValue(VariablesViewData data, string str, TIWValueArgs args)
        {
            bool isValid = false;
            // Validate the new name first, then set it.
            PropertyObject step = null;
			if (data.VariablesViewControl.NumberSelectedSteps > 1)
			{
				step = data.PropertyObject;
                while (step != null && !(step is Step))
                {
                    // enclosing step of step context
                    step = step.Parent;
                }
			}
			string errorDesc = string.Empty;

			errorDesc = data.PropertyObject.ValidateNewName(str, data.IsArrayElement, out isValid);

			if (step != null && isValid)
			{
				foreach(Step currentStep in data.VariablesViewControl.SelectedSteps)
				{
					// The row's path below its enclosing step finds the same property in each
					// selected step; this assumes every selected step has it.
					string location = data.PropertyObject.GetLocation(step);
					errorDesc = currentStep.GetPropertyObject(location, 0).ValidateNewName(str, data.IsArrayElement, out isValid);

					if(isValid == false)
						break;
				}
			}

			if(isValid)
            {
				// Validation succeeded, attempt to set the name.
				if (data.VariablesViewControl.OnEditingFile(new EditingFileEventArgs(data, EditKinds.kEditKind_ObjectName, data.VariablesViewControl.GetSelectedObjects())))
				{
					VariablesViewUndoItemCreator undoItemCreator = new VariablesViewUndoItemCreator(EditKinds.kEditKind_ObjectName, data.File, "", data.VariablesViewControl.Engine, data.VariablesViewControl.SupportUndo );
					PropertyObject propertyObjectLocal = data.PropertyObject;
					// For a non-shared alias, the undo creator records the aliased target, while
					// the rename still goes to data.PropertyObject.
					if (propertyObjectLocal.IsAliasObject("", 0) && !data.IsShared)
						propertyObjectLocal = propertyObjectLocal.GetPropertyObject("", 0);

					if(step != null)
					{
						// Each selected step's copy is renamed inside its own BeginEdit/EndEdit
						// pair, and the row's own object is renamed after the loop.
						string location = data.PropertyObject.GetLocation(step);
						foreach (Step currentStep in data.VariablesViewControl.SelectedSteps)
						{
							
							PropertyObject currentObject = currentStep.GetPropertyObject(location, 0);
							undoItemCreator.BeginEdit(currentObject);
							currentObject.Name = str;
							undoItemCreator.EndEdit();
						}
						data.PropertyObject.Name = str;
					}
					else
					{
						undoItemCreator.BeginEdit(propertyObjectLocal);
						data.PropertyObject.Name = str;
						undoItemCreator.EndEdit();
					}
					// Only real changes raise the file-edited event, post the undo item and
					// re-sort the parent when it is sorted by this column.
					if (undoItemCreator.HaveEditsBeenMade)
					{
						data.VariablesViewControl.OnFileEdited(new FileEditedEventArgs(true, data, EditKinds.kEditKind_ObjectName, data.VariablesViewControl.GetSelectedObjects()));
						undoItemCreator.CreateAndPostUndoItem(0, data.ApplicationSite, data.LocationDetails);
						data.RefreshParentIfSortingThisColumn(this);
					}
				}
                return true;
			}
			else
			{
				// Validation failed, set an error message.
				MessageBox.Show(errorDesc, MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "INVALID_NAME"), System.Windows.Forms.MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
				// Returning false after the message lets the view treat the entered name as
				// rejected.
				return false;
			}
        }


		/// <summary>
		/// Set a new numeric value
		/// </summary>
		/// <param name="data">the data for this item</param>
		/// <param name="dwValue">the new value</param>
		/// <param name="args">the value args</param>
		public override bool SetNumericValue( VariablesViewData data, long dwValue, TIWValueArgs args )
		{
			// Numeric values cannot be set through the name column.
			return false;
		}
		

		/// <summary>
		/// Set a new object value
		/// </summary>
		/// <param name="data">the data for this item</param>
		/// <param name="itemData">the new value</param>
		/// <param name="args">the value args</param>
		public override bool SetObjectValue( VariablesViewData data, object itemData, TIWValueArgs args )
		{
			// Object values cannot be set through the name column.
			return false;
		}
    }
}
