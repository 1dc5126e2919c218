/*
 * Supplies the value cell of each row in a variables view grid: it picks the in-place editor for a
 * property, renders its text, tooltips, icons and error coloring, and writes edits back to the
 * property. GetInputWindow is the central decision, and CreateInputWindow, GetImages,
 * GetStringValue and IsEnabled all branch on its result, so changing a case there changes editing,
 * icons and tooltips together. When more than one step is selected, reads consult the sequence
 * context's multiple-values flag for the property's path under "Step.". Writes apply the value to
 * the same relative path in every selected step and then clear that flag. Each write is bracketed
 * by BeginEdit/EndEdit on an undo item creator, and the file-edited event and undo item follow
 * only when edits were actually made.
 */
using System;
using System.Windows.Forms;
using System.Linq;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.TSDotNetControls;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
	/// <summary>Displays value in the VariablesView.</summary>
	[System.Runtime.InteropServices.ComVisible(false)]
    public class ValueColumn : VariablesViewColumn
    {
		#region Constructor
		/// <summary>Constructs the ValueColumn.</summary>
		/// <param name="name">Name of the ValueColumn.</param>
		/// <param name="width">Width of the ValueColumn.</param>
		/// <param name="inPlaceEditable">Indicates whether the ValueColumn is in place editable.</param>
		/// <param name="index">Index of the ValueColumn.</param>
		public ValueColumn(string name, int width, bool inPlaceEditable, int index) : base(name, width,
     inPlaceEditable, index) {	}
		#endregion

		#region Overrides
		/// <summary>Retrieves the text attributes. Use this function if you want to change
		/// the foreground color and/or background color of the text in this column.</summary>
		/// <param name="data">data</param>
		/// <param name="textAttr">textAttr</param>
		public override void GetTextAttributes(VariablesViewData data, DragonNet.TIWTextAttributes textAttr)
		{
			// The base attributes are applied first so the error color assigned below overrides
			// any color the base chose.
			base.GetTextAttributes(data, textAttr);
			if (data.PropertyObject != null)
			{
				bool isObject = false;
				bool isArray = false;
				string typeName = "";
				// An empty lookup string addresses the property itself; only the type name output
				// is used here.
				data.PropertyObject.GetType("", 0, out isObject, out isArray, out typeName);

				// Expression-typed values are checked against the row's object context. A failed
				// check colors the text with the theme error color, and GetStringValue returns the
				// same error text as a tooltip.
				if (typeName == "Expression")
				{
					string errorString;
					int errorCharacterOffset, errorLineNumber;
					if(!data.VariablesViewControl.Engine.CheckExpression(data.ObjectContext, data.PropertyObject.GetValString("",0), 
						19, out errorString, out errorCharacterOffset, out errorLineNumber))
						textAttr.color = UITheme.ErrorTextForegroundColor;
				}
			}
		}
		/// <summary>Creates a new input window</summary>
		/// <param name="data">data</param>
		/// <param name="createStruct">createStruct</param>
		public override DragonNet.InputWindow CreateInputWindow(VariablesViewData data, DragonNet.TIWCreate createStruct)
		{
			// Dispatches on the editor kind chosen by GetInputWindow; any kind not handled here,
			// including None, falls through to the base implementation.
			InputWindowType inputWindow = this.GetInputWindow(data);
			switch (inputWindow)
			{
				case InputWindowType.DropDownComboBoxInputWindow:
				{
                    bool isObject;
                    bool isArray;
                    String typeName;

                    // Only Boolean and Enum rows map to the drop-down kind, so a non-enum value
                    // here is a Boolean.
                    var objType = data.PropertyObject.GetType("", 0, out isObject, out isArray, out typeName);
					if (objType != PropertyValueTypes.PropertyValueType_Enum)
					{
						// GetObjectValue yields 0 or 1 for a Boolean, or 2 when the selected steps
						// hold different values; 2 makes the list gain a third "multiple values"
						// entry.
						int objectValue = (int) this.GetObjectValue(data, new DragonNet.TIWValueArgs(createStruct));
						return CreateDropDownInputWindow(objectValue, data, createStruct);
					}
					else
						return CreateDropDownInputWindow(0, data, createStruct);
				}
				case InputWindowType.LabelButtonInputWindow:
				{
					return new DragonNet.LabelButtonInputWindow(createStruct);
				}
				case InputWindowType.TextInputWindow:
				{
					// The same editor as the single-line case below except that the second editor
					// flag is true; GetInputWindow assigns this one to strings and other
					// non-numeric types.
					DragonNet.TIWEditorArgs editorArgs = new DragonNet.TIWEditorArgs(false, true, false);
					return new VariablesViewTextInputWindow(data.VariablesViewControl.Engine, createStruct, editorArgs);
				}
				case InputWindowType.SingleLineTextInputWindow:
				{
					// Numbers get this variant, with all three editor flags false.
					DragonNet.TIWEditorArgs editorArgs = new DragonNet.TIWEditorArgs(false, false, false);
					return new VariablesViewTextInputWindow(data.VariablesViewControl.Engine, createStruct, editorArgs);
				}
				case InputWindowType.ExpressionEditInputWindow:
					// The expression editor uses the row's object context, so names in the
					// expression are resolved against the same context that CheckExpression uses
					// for error coloring.
					NationalInstruments.TestStand.TSDotNetControls.VariableExpressionTextInputWindowEx inputWindowEx = 
						new NationalInstruments.TestStand.TSDotNetControls.VariableExpressionTextInputWindowEx(createStruct, new NationalInstruments.TestStand.TSDotNetControls.TIWExpressionEditArgs(data.ObjectContext, false, true), new DragonNet.TIWElementArgs(0, 1, 2));
					NationalInstruments.TestStand.Interop.UI.Ax.AxExpressionEdit expressionEdit = (NationalInstruments.TestStand.Interop.UI.Ax.AxExpressionEdit)inputWindowEx.ActiveControl;
					// The browse dialog option is set only when the property's sequence context
					// has an execution.
					if(data.VariablesViewControl.GetSequenceContext(data.PropertyObject).Execution != null)
						expressionEdit.BrowseExprDialogOptions = 2;
					// Two buttons are inserted and then hidden. InputWindowEvent later fetches
					// buttons by type 1 and 2 and calls DoClick, so the grid's own button elements
					// act as the visible triggers for them.
					expressionEdit.Buttons.Insert(0, 1);
					expressionEdit.Buttons.Insert(1, 2);
					expressionEdit.Buttons.GetItem(0, NationalInstruments.TestStand.Interop.UI.SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByIndex).Visible = false;
					expressionEdit.Buttons.GetItem(1, NationalInstruments.TestStand.Interop.UI.SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByIndex).Visible = false;
					return inputWindowEx;
			}
			return base.CreateInputWindow(data, createStruct);
		}
		/// <summary>Event handler</summary>
		/// <param name="data">data</param>
		/// <param name="iwEvent">iwEvent</param>
		public override void InputWindowEvent(VariablesViewData data, DragonNet.TIWEvent iwEvent)
		{
			bool isArray = false;
			bool isObject = false;
			string typeName = "";
			// Only left-button clicks are handled; every other event returns without doing
			// anything.
			if (iwEvent.Event != DragonNet.EventType.ButtonClick ||
				(iwEvent.EventData as MouseEventArgs).Button != MouseButtons.Left)
				return;

			// For references the button releases the object. It does so only if the reference is
			// still set, then forces a refresh; after that GetInputWindow returns None for the
			// row, so the button disappears.
			if (MiscUtil.GetPropertyObjectType(data.PropertyObject, out isArray, out isObject, out typeName) == PropertyValueTypes.PropertyValueType_Reference)
			{
				if (!VariablesViewNet.ReferenceValueIsSetToNothing(data.PropertyObject))
				{
					data.PropertyObject.SetValInterface("", 0, null);
					data.VariablesViewControl.OnForceRefresh(new EventArgs());
				}
				return;
			}

			else if (typeName == "Expression")
			{
				// On expression rows the base button forwards to the hidden type 1 button and the
				// second button to the type 2 button. GetImages and GetStringValue label these as
				// browse and evaluate.
				var expressinEdit = (NationalInstruments.TestStand.Interop.UI.Ax.AxExpressionEdit)iwEvent.InputWindow.ActiveControl;
				if (iwEvent.ctlId == DragonNet.ElementId.kDgnButtonBase)
				{
					expressinEdit.Buttons.GetItem(1, NationalInstruments.TestStand.Interop.UI.SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByType).DoClick();
				}
				else if (iwEvent.ctlId == DragonNet.ElementId.kDgnButton1)
				{
					expressinEdit.Buttons.GetItem(2, NationalInstruments.TestStand.Interop.UI.SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByType).DoClick();
				}
			}
		}

		/// <summary>Retrieves image indices.</summary>
		/// <param name="data">data</param>
		/// <param name="args">args</param>
		public override void GetImages(VariablesViewData data, DragonNet.TIWImageArgs args)
		{
			// Any row not using the expression editor gets the release-reference icon.
			args.ImageList = TSImages.ImageList;
			int index = -1;
			if (this.GetInputWindow(data) == InputWindowType.ExpressionEditInputWindow)
			{
				if (args.ctlId == DragonNet.ElementId.kDgnButtonBase)
					index = TSImages.ImageList.Images.IndexOfKey("statement.ico");
				else if (args.ctlId == DragonNet.ElementId.kDgnButton1)
					index = TSImages.ImageList.Images.IndexOfKey("CheckExpr.ico");
			}
			else
				index = TSImages.ImageList.Images.IndexOfKey("ni_ReleaseReference.ico");

			// When no icon applies, such as an expression row with another control id or a key
			// missing from the list, IndexOfKey yields -1 and that value is added.
			args.ImageIndices.Add(index);
		}

		
		/// <summary>Retrieves a value indicating whether the button is enabled or not.</summary>
		/// <param name="data">data</param>
		/// <param name="args">args</param>
		public override bool IsEnabled(VariablesViewData data, DragonNet.TIWEnabledAttributes args)
		{
					
			// Only the base button gets a custom rule; every other element defers to the base
			// class.
			if(args.ControlID == DragonNet.ElementId.kDgnButtonBase)
			{
				bool isArray;
				bool isObject;
				string typeName;
				data.PropertyObject.GetType("", 0, out isObject, out isArray, out typeName);
				// The base button is enabled only for editable, non-array rows while the
				// property panel is enabled and not read-only.
				return data.IsEditable && !isArray && (data.VariablesViewControl.WndPropertyPanel.Enabled && !data.VariablesViewControl.WndPropertyPanel.ReadOnly);
			}
			return base.IsEnabled (data, args);
		}
		/// <summary>Retrieves a value indicating whether the item is editable.</summary>
		/// <param name="data">data</param>
		public override bool IsEditable(VariablesViewData data)
		{
			// The insertion line is never editable, and it is checked before the property object
			// is read.
			if (data.IsInsertionLine)
				return false;
			bool isArray = false;
			bool isObject = false;
			string typeName = "";
			PropertyValueTypes type = data.PropertyObject.GetType("", 0, out isObject, out isArray, out typeName);
			// Arrays and reference values are never edited in place. References can only be released.
			bool editable = data.IsEditable && !isArray && !(type == PropertyValueTypes.PropertyValueType_Reference);
			return editable;
		}
		/// <summary>Retrieves the type of the input window.</summary>
		/// <param name="data">data</param>
		public override InputWindowType GetInputWindow(VariablesViewData data)
		{
			// Group names and insertion lines never get an editor. Arrays also end up with None at
			// the end of the method.
			if (data.IsGroupName || data.IsInsertionLine)
				return InputWindowType.None;
			else
			{
				PropertyValueTypes type;
				bool isArray = false;
				bool isObject = false;
				string typeName = "";
				type = data.PropertyObject.GetType("", 0, out isObject, out isArray, out typeName);
				if (!isArray)
				{
					// The type name is checked before the value-type switch, so an
					// Expression-named type always uses the expression editor whatever its
					// underlying value type.
					if (typeName == "Expression")
						return InputWindowType.ExpressionEditInputWindow;
					switch (type)
					{
						case PropertyValueTypes.PropertyValueType_Container:
							return InputWindowType.None;
						case PropertyValueTypes.PropertyValueType_Boolean:
							return InputWindowType.DropDownComboBoxInputWindow;
						case PropertyValueTypes.PropertyValueType_Number:
							return InputWindowType.SingleLineTextInputWindow;
						case PropertyValueTypes.PropertyValueType_Enum:
							return InputWindowType.DropDownComboBoxInputWindow;
						case PropertyValueTypes.PropertyValueType_Reference:
							// A reference gets the release button only while it is set. An
							// exception is a property named "Engine" whose parent is the
							// "RunState" group: it stays None even when set, so it cannot be
							// released.
							VariablesViewData parentData =  data.GetParentData() as VariablesViewData;
							bool setTStateEngineInputWindow = false;
							if (parentData != null)
							{
								if (parentData.IsGroupName && parentData.PropertyObject.Name == "RunState")
									setTStateEngineInputWindow = true;
							}
							// Example: a set reference named "Data" under RunState has
							// setTStateEngineInputWindow true, but its name is not "Engine", so it
							// still returns LabelButtonInputWindow.
							if (!VariablesViewNet.ReferenceValueIsSetToNothing(data.PropertyObject))
							{
								if(!setTStateEngineInputWindow || data.PropertyObject.Name != "Engine")
									return InputWindowType.LabelButtonInputWindow;
							}
							return InputWindowType.None;
						default:
							// Strings and any other value types not listed above use the
							// multi-line text editor.
							return InputWindowType.TextInputWindow;
					}
				}
			}
			return InputWindowType.None;
		}
		/// <summary>Retrieves the string value of the item.</summary>
		/// <param name="data">data</param>
		/// <param name="args">args</param>
		public override string GetStringValue(VariablesViewData data, DragonNet.TIWValueArgs args)
		{
			// Button elements return localized tooltip text and switch the context to show the
			// tooltip at the cursor. The base button's text depends on whether the row is an
			// expression row (browse) or a reference row (release).
			if(args.ControlID == DragonNet.ElementId.kDgnButtonBase)
			{
				args.ValueContext = DragonNet.ValueContext.ToolTipValue_ShowAtCursor;
				if (this.GetInputWindow(data) == InputWindowType.ExpressionEditInputWindow)
					return TSUtils.MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL","BROWSE_EXPRESSION");
				return TSUtils.MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL","RELEASE_OBJECT");
			}
			else if(args.ControlID == DragonNet.ElementId.kDgnButton1)
			{
				args.ValueContext = DragonNet.ValueContext.ToolTipValue_ShowAtCursor;
				return TSUtils.MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL","EVALUATE_EXPRESSION");
			}
			bool isObject = false;
			bool isArray = false;
			string typeName = "";
			// In tooltip context, an expression that fails CheckExpression returns the error
			// string instead of its value.
			if (args.ValueContext == DragonNet.ValueContext.ToolTipValue && data.PropertyObject != null)
			{
				data.PropertyObject.GetType("", 0, out isObject, out isArray, out typeName);
				if (typeName == "Expression")
				{
					string errorString;
					int errorCharacterOffset, errorLineNumber;
					if(!data.VariablesViewControl.Engine.CheckExpression(data.ObjectContext, data.PropertyObject.GetValString("",0), 
						19, out errorString, out errorCharacterOffset, out errorLineNumber))
					{
						args.ValueContext = DragonNet.ValueContext.ToolTipValue_ShowAtCursor;
						return (errorString);
					}
				}
			}
			
			// The insertion line shows no text.
			if(data.IsInsertionLine)
				return("");
			else
			{
                return GetDisplayString(data.PropertyObject, args.ValueContext);
			}
		}

        /// <summary>
        /// Produces the cell text, or the edit-box text when valueContext is EditValue;
        /// GetStringValue and GetSortString both use it.
        /// </summary>
        private string GetDisplayString(PropertyObject propertyObject, DragonNet.ValueContext valueContext)
        {
            PropertyObject step = null;
            // Only a multi-step selection looks for an enclosing Step by walking up the parent
            // chain. A property outside any step leaves step null and gets its own value shown.
            if (VariablesView.NumberSelectedSteps > 1)
            {
                step = propertyObject;
                while (step != null && !(step is Step))
                    step = step.Parent;
            }
            if(step != null)
            {
                // The location is relative to the step and is prefixed so the sequence context can
                // resolve it. For example, a property at Limits.Low inside a step is looked up as
                // "Step.Limits.Low".
                string path = "Step." + propertyObject.GetLocation(step);
                SequenceContext seqContext = VariablesView.GetSequenceContext(propertyObject);
                if (seqContext.AsPropertyObject().Exists(path, 0))
                {
                    // A nonzero multiple-values flag means the selected steps disagree. Edit
                    // context then gets an empty box, and display context gets the localized
                    // "multiple values" text.
                    if (seqContext.GetMultipleValues(path, PropertyObjectElements.ePopElementLabel) != 0)
                    {
                        if (valueContext == DragonNet.ValueContext.EditValue)
                            return "";
                        else
                            return MiscUtil.RString(VariablesView.Engine, "VARIABLES_VIEW_CONTROL", "MULTIPLE_VALUES");
                    }

                }
            }
            
            bool isArray = false;
            bool isObject = false;
            string typeName = "";
            var type = MiscUtil.GetPropertyObjectType(propertyObject, out isArray, out isObject, out typeName);
            // Arrays show no text.
            if (isArray)
            {
                return "";
            }
            
            string value = propertyObject.GetFormattedValue("", 4096,
                                                                "", true, "");
            // Plain strings are quoted for display but not for editing. For example, a value of
            // abc shows as "abc" in the cell, while the edit box receives abc, so quotes are not
            // written back.
            if(type == PropertyValueTypes.PropertyValueType_String && typeName != "Expression" && valueContext != DragonNet.ValueContext.EditValue)
            {
                return "\"" + value + "\"";
            }
            else if(type == PropertyValueTypes.PropertyValueType_Enum && typeName != "Expression")
            {
                String eName, sName;
                propertyObject.GetDisplayNames("", 0, out eName, out sName);
                return (sName);
            }
            // A formatted value of exactly "..." is blanked unless the property is a string or
            // expression. A string containing "..." has already returned quoted in display
            // context, or reaches here in edit context and is kept.
            if(value == "..." && type != PropertyValueTypes.PropertyValueType_String && typeName != "Expression")
                return "";
            else
                return value;
        }

        /// <summary>Gets the string that is used to sort this data as a string. Use this function if you want to 
		/// show something else in the column than what you want to use for sorting.</summary>
		/// <param name="obj">obj</param>
		public override string GetSortString(PropertyObject obj)
        {
            // Sorting uses the edit form, so strings sort without their quotes and disagreeing
            // multi-step values sort as empty text.
            return GetDisplayString(obj, DragonNet.ValueContext.EditValue);
        }

		/// <summary>This value is never used.</summary>
		/// <param name="data">data</param>
		/// <param name="args">args</param>
		public override long GetNumericValue(VariablesViewData data, DragonNet.TIWValueArgs args)
		{
			return 0;
		}

		/// <summary>Gets the integer or string value of the item, depending on the item's type.</summary>
		/// <param name="data">data</param>
		/// <param name="args">args</param>
		public override object GetObjectValue(VariablesViewData data, DragonNet.TIWValueArgs args)
		{
			PropertyObject step = null;
			// With several steps selected, 2 is returned when the steps disagree; this matches the
			// value of the third entry in the Boolean drop-down.
			if (data.VariablesViewControl.NumberSelectedSteps > 1)
			{
				step = data.PropertyObject;
				while (step != null && !(step is Step))
					step = step.Parent;
			}
			if(step != null)
			{
				string path = "Step." + data.PropertyObject.GetLocation(step);
				if(data.VariablesViewControl.GetSequenceContext(data.PropertyObject).GetMultipleValues(path, PropertyObjectElements.ePopElementLabel) != 0)
					return(2);
			}

			bool isObject = false;
			bool isArray = false;
			string typeName = "";
			PropertyValueTypes type = data.PropertyObject.GetType("", 0, out isObject, out isArray, out typeName);
			// Booleans map to 0 or 1, the values of the False and True entries in the drop-down.
			if(type == PropertyValueTypes.PropertyValueType_Boolean)
			{
				return(data.PropertyObject.GetValBoolean("", 0) ? 1 : 0);
			}
			else if(type == PropertyValueTypes.PropertyValueType_Enum)
			{
				try
				{
					// Enums return their string value. A COM error with code -17300 yields an
					// empty string, and any other COM error is rethrown.
					return(data.PropertyObject.GetValString("", 192));
				}
				catch (System.Runtime.InteropServices.COMException e)
				{
					if (e.ErrorCode == -17300)
						return "";
					else
						throw;
				}
			}
			else
				return null;
		}
		
		/// <summary>Sets the new value of the Step object parameter to the specified string.</summary>
		/// <param name="data">data</param>
		/// <param name="str">str</param>
		/// <param name="args">args</param>
		public override bool SetStringValue(VariablesViewData data, string str, DragonNet.TIWValueArgs args)
		{
			// Nothing is written unless OnEditingFile approves. When it declines, the method still
			// returns true.
			if (data.VariablesViewControl.OnEditingFile(new EditingFileEventArgs(data, EditKinds.editKind_Data, data.VariablesViewControl.GetSelectedObjects())))
			{
				try
				{
					VariablesViewNet.VariablesViewUndoItemCreator editor = new VariablesViewNet.VariablesViewUndoItemCreator(EditKinds.editKind_Data, data.File, "", data.VariablesViewControl.Engine, data.VariablesViewControl.SupportUndo);
					PropertyObject propertyObject = data.PropertyObject;
					// An alias is resolved to its target, and that target is what the
					// single-selection path registers with the undo editor. The values themselves
					// are still written through data.PropertyObject.
					if (propertyObject.IsAliasObject("", 0))
						propertyObject = propertyObject.GetPropertyObject("", 0);
					PropertyObject step = null;
					if (data.VariablesViewControl.NumberSelectedSteps > 1)
					{
						step = data.PropertyObject;
						while (step != null && !(step is Step))
							step = step.Parent;
					}
					
					if(step != null)
					{
						string path = data.PropertyObject.GetLocation(step);
						// Each selected step is edited at the same relative path inside its own
						// BeginEdit/EndEdit bracket. Only numbers and strings are written;
						// properties of other types are left unchanged.
						foreach (Step s in data.VariablesViewControl.SelectedSteps)
						{
							PropertyObject po = s.GetPropertyObject(path, 0);
							editor.BeginEdit(po);

							switch (MiscUtil.GetPropertyObjectType(po))
							{
								case PropertyValueTypes.PropertyValueType_Number:
									po.SetValString("", 64, str);
									break;
								case PropertyValueTypes.PropertyValueType_String:
									po.SetValString("", 0, str);
									break;
								default:
									break;
							}

								editor.EndEdit();
						}
						// After every step is written, the multiple-values flag for the path is
						// reset to 0, so the cell shows the common value again.
						path = "Step." + path;
						data.VariablesViewControl.GetSequenceContext(data.PropertyObject).SetMultipleValues(path, PropertyObjectElements.ePopElementLabel, 0);
						
					// The displayed property is also written directly, outside any undo bracket;
					// enums are skipped.
					switch (MiscUtil.GetPropertyObjectType(data.PropertyObject))
					{
						case PropertyValueTypes.PropertyValueType_Enum:
							break;
						case PropertyValueTypes.PropertyValueType_Number:
							data.PropertyObject.SetValString("", 64, str);
							break;
						case PropertyValueTypes.PropertyValueType_String:
							data.PropertyObject.SetValString("", 0, str);
							break;
						default:
							break;
					}
                        
                    }
                    else
                    {
						// A single selection, or a property outside any step, is edited as one
						// undo bracket.
						editor.BeginEdit(propertyObject);
						switch (MiscUtil.GetPropertyObjectType(data.PropertyObject))
						{
							case PropertyValueTypes.PropertyValueType_Number:
								data.PropertyObject.SetValString("", 64, str);
								break;
							case PropertyValueTypes.PropertyValueType_String:
								data.PropertyObject.SetValString("", 0, str);
								break;
							default:
								break;
						}
						editor.EndEdit();
					}
					// The edited event, the undo item and the re-sort of the parent happen only if
					// some write actually changed data.
					if(editor.HaveEditsBeenMade)
					{
						data.VariablesViewControl.OnFileEdited(new FileEditedEventArgs(true, data, EditKinds.editKind_Data, data.VariablesViewControl.GetSelectedObjects()));
						editor.CreateAndPostUndoItem(0, data.ApplicationSite, data.LocationDetails);
						data.RefreshParentIfSortingThisColumn(this);
					}
					return(true);
				}
				catch(System.Runtime.InteropServices.COMException e)
				{
					// A COM error with code -17308 shows a numeric-format warning, and any other
					// COM error goes to the generic exception display. In either case the method
					// returns false.
					if(e.ErrorCode == -17308)
						MessageBox.Show(MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL","NUMERIC_FORMAT_ERROR"), MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL","INVALID_FORMAT"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
					else
						MiscUtil.DisplayException(data.VariablesViewControl.Engine, e);
				}
				return(false);
			}
			return(true);
		}

		/// <summary>This function is never called.</summary>
		/// <param name="data">data</param>
		/// <param name="dwValue">dwValue</param>
		/// <param name="args">args</param>
		public override bool SetNumericValue(VariablesViewData data, long dwValue, DragonNet.TIWValueArgs args)
		{
			return (false);
		}

		/// <summary>Sets the new value of the parameter represented by the Step object that corresponds 
		/// to the specified cell.</summary>
		/// <param name="data">data</param>
		/// <param name="itemData">itemData</param>
		/// <param name="args">args</param>
		public override bool SetObjectValue(VariablesViewData data, object itemData, DragonNet.TIWValueArgs args)
		{
			// This uses the same approval gate as SetStringValue, and it returns true whether or
			// not the edit was approved.
			if (data.VariablesViewControl.OnEditingFile(new EditingFileEventArgs(data, EditKinds.editKind_Data, data.VariablesViewControl.GetSelectedObjects())))
			{
				VariablesViewNet.VariablesViewUndoItemCreator editor = new VariablesViewNet.VariablesViewUndoItemCreator(EditKinds.editKind_Data, data.File, "", data.VariablesViewControl.Engine, data.VariablesViewControl.SupportUndo);
				PropertyObject propertyObject = data.PropertyObject;
				if (propertyObject.IsAliasObject("", 0))
					propertyObject = propertyObject.GetPropertyObject("", 0);
				PropertyObject step = null;
				if (data.VariablesViewControl.NumberSelectedSteps > 1)
				{
					step = data.PropertyObject;
					while (step != null && !(step is Step))
						step = step.Parent;
				}

				bool isObject;
				bool isArray;
				String typeName;
				// For non-enum values, itemData is cast to int: 0 writes false, and any other
				// value, including 2 from the multiple-values entry, writes true.
				if (data.PropertyObject.GetType("", 0, out isObject, out isArray, out typeName) != PropertyValueTypes.PropertyValueType_Enum)
				{
					int index = (int)itemData;
					if(step != null)
					{
						string path = data.PropertyObject.GetLocation(step);
						foreach (Step s in data.VariablesViewControl.SelectedSteps)
						{
							PropertyObject po = s.GetPropertyObject(path, 0);
							editor.BeginEdit(po);
							if(index == 0)
								po.SetValBoolean("", 0, false);
							else
								po.SetValBoolean("", 0, true);
							editor.EndEdit();
						}
						path = "Step." + path;
						// As in SetStringValue, the multiple-values flag is cleared after all
						// selected steps are written, and then the displayed property is set
						// directly.
						data.VariablesViewControl.GetSequenceContext(data.PropertyObject).SetMultipleValues(path, PropertyObjectElements.ePopElementLabel, 0);
						
						if(index == 0)
							data.PropertyObject.SetValBoolean("", 0, false);
						else
							data.PropertyObject.SetValBoolean("", 0, true);
					}
					else
					{
						editor.BeginEdit(propertyObject);
						if(index == 0)
							data.PropertyObject.SetValBoolean("", 0, false);
						else
							data.PropertyObject.SetValBoolean("", 0, true);
						editor.EndEdit();
					}
				}
                else
				{
					// A null item is the "Edit..." entry at the top of the enum list. A clone is
					// edited in a dialog, and the original is written and the views refreshed only
					// if the dialog returns OK.
					if (itemData == null)
					{
						PropertyObject tempPO = data.PropertyObject.Clone("", 671088640);
						EditEnumValueDialog dlg = new EditEnumValueDialog(tempPO, data.VariablesViewControl.Engine);
						if (dlg.ShowDialog() == DialogResult.OK)
						{
							editor.BeginEdit(propertyObject);
							data.PropertyObject.SetValVariant("", 24, tempPO);
							editor.EndEdit();
							data.VariablesViewControl.RefreshViews(false);
						}
					}
					else
					{
						editor.BeginEdit(propertyObject);
						// Any other item is the PropertyObject stored in the chosen list entry:
						// either an enumerator or the property itself for the current-value entry.
						// It is written back as a variant.
						data.PropertyObject.SetValVariant("", 0, itemData);
						editor.EndEdit();
						data.VariablesViewControl.RefreshViews(false);
					}
				}
				// The edited event and undo item are posted only if BeginEdit/EndEdit recorded a
				// change, so a cancelled dialog posts nothing.
				if(editor.HaveEditsBeenMade)
				{
					data.VariablesViewControl.OnFileEdited(new FileEditedEventArgs(true, data, EditKinds.editKind_Data, data.VariablesViewControl.GetSelectedObjects()));
					editor.CreateAndPostUndoItem(0, data.ApplicationSite, data.LocationDetails);
					data.RefreshParentIfSortingThisColumn(this);
				}
			}
			return(true);
		}

        #endregion

        #region Protected method

		/// <summary>Creates a drop-down input window and returns a reference to it.</summary>
		/// <param name="objectValue">objectValue</param>
		/// <param name="data">data</param>
		/// <param name="createStruct">createStruct</param>
		protected DragonNet.InputWindow CreateDropDownInputWindow(int objectValue, VariablesViewData data, DragonNet.TIWCreate createStruct)
		{
			DragonNet.TIWDropListArgs dropListArgs;
			bool isArray;
			bool isObject;
			string typeName;

			if (data.PropertyObject.GetType("", 0, out isObject, out isArray, out typeName) != PropertyValueTypes.PropertyValueType_Enum)
			{
				// Boolean lists have False=0 and True=1. A third "multiple values" entry with
				// value 2 is added only when the selected steps disagree.
				if (objectValue == 2)
				{
					dropListArgs = new DragonNet.TIWDropListArgs(new DragonNet.ValuePair[]
						{
							new DragonNet.ValuePair("False", 0),
							new DragonNet.ValuePair("True", 1),
							new DragonNet.ValuePair(NationalInstruments.TestStand.TSUtils.MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "MULTIPLE_VALUES"), 2)
						});
					return new NationalInstruments.TestStand.TSDotNetControls.ComboBoxInputWindowEx(createStruct, dropListArgs);
				}
				else
				{
					dropListArgs = new DragonNet.TIWDropListArgs(new DragonNet.ValuePair[]
						{
							new DragonNet.ValuePair("False", 0),
							new DragonNet.ValuePair("True", 1),
						});
					return new NationalInstruments.TestStand.TSDotNetControls.ComboBoxInputWindowEx(createStruct, dropListArgs);
				}
			}
            // Enumerators are ordered by numeric value for double, signed and unsigned
            // representations; any other representation keeps the enumerator order.
            var items = PropertyObjectUtilities.ToList(data.PropertyObject.Enumerators).ToArray();
            var pRep = data.PropertyObject.Type.Representation;
			switch(pRep)
            {
                case PropertyRepresentations.PropertyRepresentation_Double:
                    items = items.OrderBy(item => item.GetValNumber(string.Empty, 64) ).ToArray();
                    break;
                case PropertyRepresentations.PropertyRepresentation_Signed_Integer:
                    items = items.OrderBy(item => item.GetValInteger64(string.Empty, 64)).ToArray();
                    break;
                case PropertyRepresentations.PropertyRepresentation_Unsigned_Integer:
                    items = items.OrderBy(item => item.GetValUnsignedInteger64(string.Empty, 64)).ToArray();
                    break;
            }

           
            // canEdit ends up true when the enum is not valid or its current value matches no
            // enumerator. In that case an extra entry holding the current value is shown.
            var canEdit = true;
            if(data.PropertyObject.EnumIsValid())
            {
                string currValueStr = data.PropertyObject.GetValString("", 128);
                if (Array.FindIndex(items, x => x.GetValString("", 128) == currValueStr) != -1)
                    canEdit = false;
            }
            // Example: enumerators A=1 and B=2 with current value 5 give four entries: Edit...,
            // the current value, A, B. With current value 2, there are three entries: Edit..., A,
            // B.
            var pairs = new DragonNet.ValuePair[items.Length + 1 + (canEdit ? 1 : 0)];
            // The first entry always carries a null value, which SetObjectValue treats as a
            // request to open the enum edit dialog.
            pairs[0] = new DragonNet.ValuePair(NationalInstruments.TestStand.TSUtils.MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "EDIT_DOTS"), null);
            if (canEdit)
            {
                string enumeratorName, enumeratorString;
                data.PropertyObject.GetDisplayNames("", 0, out enumeratorName, out enumeratorString);
                pairs[1] = new DragonNet.ValuePair(enumeratorString, data.PropertyObject);
            }
            for (int i = 0; i < items.Length; i++)
            {
                // Each enumerator takes the property's numeric format before its display string is
                // read, so the list entries are formatted like the cell.
                items[i].NumericFormat = data.PropertyObject.NumericFormat;
                string enumeratorName, enumeratorString;
                items[i].GetDisplayNames("", 0, out enumeratorName, out enumeratorString);
                pairs[i + 1 + (canEdit ? 1 : 0)] = new DragonNet.ValuePair(enumeratorString, items[i]);
                               
            }

            dropListArgs = new DragonNet.TIWDropListArgs(pairs);
            return new NationalInstruments.TestStand.TSDotNetControls.ComboBoxInputWindowEx(createStruct, dropListArgs);

        }
		#endregion
	}
}
