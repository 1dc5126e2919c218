using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.TSDotNetControls;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	//===============================================================================================
	/// <summary>
	/// This class binds a cell to a expression text box.
	/// </summary>
    //===============================================================================================

	public class ExprTextBoxPropertyPanelCellBinder : PropertyPanelCellBinder
	{
		//-------------------------------------------------------------------------------------------
		/// <summary> Constructor</summary>
		/// <param name="propertySpecifier">The property specifier</param>
		/// <param name="commandDescription">Command description</param>
		//-------------------------------------------------------------------------------------------
		public ExprTextBoxPropertyPanelCellBinder(IPropertySpecifier propertySpecifier, string commandDescription)
			: base (propertySpecifier, commandDescription)
		{
			// Expression cells opt out of the base panel's highlighting of values that differ from
			// their default.
			HighlightNonDefaultValues = false;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>
		/// This event get fired before the cell editor control is created.  The
		/// handler can use this event to dynamically set cell editor fields that
		/// depend on the object being edited.
		/// </summary>
		//-------------------------------------------------------------------------------------------

		public event GetEvaluationArgsEventHandler GetEvaluationArgs;
		public delegate void GetEvaluationArgsEventHandler(object sender, GetEvaluationArgsEventArgs e);

		public event System.EventHandler DroppedData;

		//-------------------------------------------------------------------------------------------
		/// <summary> The expression text box properties</summary>
		//-------------------------------------------------------------------------------------------
		public ExprTextBoxCellBinderProperties ExprTextBoxProperties
		{
			get {return mProperties;}
			set {mProperties = value;}
		}
		private ExprTextBoxCellBinderProperties mProperties = new ExprTextBoxCellBinderProperties();

		//-------------------------------------------------------------------------------------------
		/// <summary> Overridden message event handler</summary>
		/// <param name="msg">A reference to the DragonNet.TIWMsg</param>
		/// <param name="propertySource">The property spec</param>
		//-------------------------------------------------------------------------------------------
		public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
		{
			// Messages are routed to the variable expression input window sink, which is built
			// from the same expression edit args and element layout used when the window is
			// created.
			VariableExpressionTextInputWindowEx.GetSink(ExprTextBoxProperties.GetExpressionEditArgs(PropertyPanelControl.Context)).
				Message(ref msg, ExprTextBoxProperties.Elements);
		}

		//-------------------------------------------------------------------------------------------
		/// <summary> SetComboBoxItems</summary>
		/// <param name="exprTextBox">The text box</param>
		//-------------------------------------------------------------------------------------------
		protected void SetComboBoxItems(TSExprTextBox exprTextBox)
		{
			// The list is rebuilt from scratch on every window creation, so items from an earlier
			// edit never accumulate.
			exprTextBox.ComboBoxItems.Clear();
			foreach (object item in ExprTextBoxProperties.ComboBoxItems)
			{
				IEnumerationItem enumItem = GetComboBoxEnumItem(item);
				string valueText = GetComboBoxItemValueText(enumItem);
				// The stored value text is what gets written to the expression, while the display
				// text is only shown in the drop-down.
				exprTextBox.ComboBoxItems.Insert(-1, valueText, enumItem.DisplayText, null);
			}
		}

		//-------------------------------------------------------------------------------------------
		/// <summary> Sub-classes can override this method to provide a different InputWindow
		/// argument for CreateInputWindow.
		/// </summary>
		/// <param name="propertySource">The properties of the parent ref nugget</param>
		//-------------------------------------------------------------------------------------------
		public virtual DragonNet.TIWElementArgs GetElements(IPropertySource propertySource)
		{
			return ExprTextBoxProperties.Elements;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary> Overridden create input window</summary>
		/// <param name="createStruct">Create args</param>
		/// <param name="propertySource">The property spec</param>
		/// <returns>A reference to the created edit control</returns>
		//-------------------------------------------------------------------------------------------
		public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct, IPropertySource propertySource)
        {
            // The text box settings are applied after creation, so a window whose active control
            // is not a TSExprTextBox is returned unconfigured.
            InputWindow inputWindow = CreateExprTextBoxInputWindow(createStruct, ExprTextBoxProperties.GetExpressionEditArgs(PropertyPanelControl.Context),
                GetElements(propertySource), propertySource);

            TSExprTextBox textBox = inputWindow.ActiveControl as TSExprTextBox;
			if (textBox != null)
			{ 
				if (ExprTextBoxProperties.DisplayFormattedValue)
				{
					textBox.DisplayFormattedValue = true;
					textBox.NumericFormat = ExprTextBoxProperties.NumericFormat;
				}
               
				if (ExprTextBoxProperties.Style == ExpressionEditStyles.eComboBoxStyle)
				{
					SetComboBoxItems(textBox);
				}

                // A copy is handed to the handlers so they can adjust the arguments for this one
                // property source without changing the shared defaults in ExprTextBoxProperties.
                ExpressionEvaluationArgs expressionEvaluationArgs = new ExpressionEvaluationArgs(ExprTextBoxProperties.EvaluationArgs);
                OnGetEvaluationArgs(new GetEvaluationArgsEventArgs(propertySource, expressionEvaluationArgs));
				textBox.AllowEmpty = expressionEvaluationArgs.AllowEmpty;
				textBox.ErrorCheck = expressionEvaluationArgs.ErrorCheck;
				// A null type list leaves the text box with whatever evaluation types it already
				// had.
				if (!(expressionEvaluationArgs.ValidEvaluationTypes == null))
				{
					textBox.SetValidEvaluationTypes(expressionEvaluationArgs.ValidEvaluationTypes);
				}
				// If it's empty, the text box's native default is none, so skip it to save the InproSetPropertyLong call.
				if (expressionEvaluationArgs.AdditionalConstants != null)
				{
					textBox.SetAdditionalEvaluationConstants(expressionEvaluationArgs.AdditionalConstants);
				}
			}
			return inputWindow;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>
		/// Called from the CreateInputWindow event handler right before the cell editor
		/// is created.  The handler can use this event to dynamically set name tables or
		/// the ErrorCheck, AllowEmpty, and ValidEvaluationTypes dependent on the instance type
		/// of the expression record that this cell binder is being hosted by.
		/// </summary>
		/// <param name="e"></param>
		//-------------------------------------------------------------------------------------------
		protected virtual void OnGetEvaluationArgs(GetEvaluationArgsEventArgs e)
		{
			// With no subscribers, the copied default arguments are used unchanged.
			if (GetEvaluationArgs != null)
			{
				GetEvaluationArgs(this, e);
			}
		}
		
		//-------------------------------------------------------------------------------------------
		/// <summary>
		/// This method is a helper method to GetTextAttributes, and evaluates based on expressionText.
		/// </summary>
		/// <param name="textAttr">The text style</param>
		/// <param name="propertySource">The property spec</param>
		/// <param name="expressionText">The expression text to check</param>
		//-------------------------------------------------------------------------------------------
		public void GetTextAttributesHelper(DragonNet.TIWTextAttributes textAttr, IPropertySource propertySource, string expressionText)
		{
			// See if the styles need overriding.

			if (!GetEnabled(propertySource) || expressionText == null || !PropertyPanelControl.Enabled)
			{
				// Disabled cells, a disabled panel and non-string values keep the base styling and
				// are never checked.
				base.GetTextAttributes (textAttr, propertySource);
				return;
			}

			// See if the expression is error-checked.  Expressions occurring in
			// text boxes of compound records in lists in the process model
			// editor typically have "no error check".

			ExpressionEvaluationArgs args = new ExpressionEvaluationArgs(ExprTextBoxProperties.EvaluationArgs);
			// Handlers must be consulted here as well as at window creation, or the colouring
			// could disagree with the editor's own checking.
			OnGetEvaluationArgs(new GetEvaluationArgsEventArgs(propertySource, args));

			// With no error check the text keeps its default attributes, even if the expression is
			// invalid.
			if (args.ErrorCheck != ErrorCheck.eNoErrorCheck)
			{
				ExpressionWrapper ew = new ExpressionWrapper(Panel.TestStandData.Engine);
				ew.Text = expressionText;

				Color syntaxErrorColor, evalErrorColor, evalWarnColor;
				System.Drawing.FontStyle syntaxErrorFontStyle, evalErrorFontStyle, evalWarnFontStyle;
				GetErrorTextAttr(out syntaxErrorColor, out evalErrorColor, out evalWarnColor, out syntaxErrorFontStyle, out evalErrorFontStyle, out evalWarnFontStyle);

				// Every call parses and validates the expression again, so this cost is paid on
				// each repaint of the cell.
				NationalInstruments.TestStand.Interop.API.TSError error = CheckExpression(propertySource, args, ew.Expression);

				// A syntax error is coloured under both check levels, while evaluation errors and
				// warnings are coloured only under the syntax-and-type level.
				if (MiscUtil.IsSyntaxError(error))
				{
					// Syntax error

					textAttr.color = syntaxErrorColor;
					textAttr.fStyle = syntaxErrorFontStyle;
				}
				else if (args.ErrorCheck == ErrorCheck.eSyntaxAndTypeErrorCheck)
				{
					if (MiscUtil.IsEvaluationError(error))
					{
						// Evaluation error

						textAttr.color = evalErrorColor;
						textAttr.fStyle = evalErrorFontStyle;
					}
					else if (MiscUtil.IsEvaluationWarning(error))
					{
						// Evaluation warning

						textAttr.color = evalWarnColor;
						textAttr.fStyle = evalWarnFontStyle;
					}
				}
			}
		}

		//-------------------------------------------------------------------------------------------
		/// <summary> Overridden get text style, based on the current expression of the property.</summary>
		/// <param name="textAttr">The text style</param>
		/// <param name="propertySource">The property spec</param>
		//-------------------------------------------------------------------------------------------
		public override void GetTextAttributes(DragonNet.TIWTextAttributes textAttr, IPropertySource propertySource)
		{
			string exprString = GetPropertyAccessor(propertySource).Value as string;
			GetTextAttributesHelper(textAttr, propertySource, exprString);
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>
		/// This returns the default colors and font styles that should be used for syntax error
		/// and evaluation error (type mismatch) error messages in the items control and edit control.
		/// </summary>
		//-------------------------------------------------------------------------------------------
		private static void GetErrorTextAttr(out Color syntaxErrorColor, out Color evalErrorColor,
			out Color evalWarnColor, out System.Drawing.FontStyle syntaxErrorFontStyle, out System.Drawing.FontStyle evalErrorFontStyle,
			out System.Drawing.FontStyle evalWarnFontStyle)
		{
            // All three error kinds currently share one theme colour and the regular font style,
            // so they look the same on screen.
            syntaxErrorColor = NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices.UITheme.ErrorTextForegroundColor;
            evalErrorColor = NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices.UITheme.ErrorTextForegroundColor;
            evalWarnColor = NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices.UITheme.ErrorTextForegroundColor;
			syntaxErrorFontStyle = System.Drawing.FontStyle.Regular;
			evalErrorFontStyle = System.Drawing.FontStyle.Regular;
			evalWarnFontStyle = System.Drawing.FontStyle.Regular;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Gets the number of buttons displayed for the TextBox.</summary>
		//-------------------------------------------------------------------------------------------
		protected virtual short GetNumberOfButtons(IPropertySource propertySource)
		{
			// This is one browse button plus one check-expression button, and it matches the two
			// IDs tested below.
			return 2;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary> Returns true if the element ID corresponds to the "Browse" button.</summary>
		//-------------------------------------------------------------------------------------------
		protected virtual bool IsBrowseButton(ElementId elementId, IPropertySource propertySource)
		{
			// The browse button is the first button element, at the base ID.
			return (elementId == ElementId.kDgnButtonBase);
		}

		//-------------------------------------------------------------------------------------------
		/// <summary> Returns true if the element ID corresponds to the "Check Syntax" button.</summary>
		//-------------------------------------------------------------------------------------------
		protected virtual bool IsCheckExprButton(ElementId elementId, IPropertySource propertySource)
		{
			return (elementId == ElementId.kDgnButton1);
		}

		//-------------------------------------------------------------------------------------------
		/// <summary> Overridden get images</summary>
		/// <param name="args">The image args</param>
		/// <param name="propertySource">The property spec</param> 
		//-------------------------------------------------------------------------------------------
		public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
		{
			if (IsBrowseButton(args.ctlId, propertySource))
			{
				// The first element is a button, so specify an image range with one element.  The second element is text.
			
				args.ImageList = TSImages.ImageList;
				// IndexOfKey returns -1 if the key is missing from the image list.
				args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("statement.ico"));
			}
			else if (IsCheckExprButton(args.ctlId, propertySource))
			{
				args.ImageList = TSImages.ImageList;
				args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("CheckExpr.ico"));
			}
			else
			{
				base.GetImages (args, propertySource);
			}
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Checks the expression for errors using the given evaluation arguments.</summary>
		/// <returns>The error code of the expression.</returns>
		//-------------------------------------------------------------------------------------------
		private TSError CheckExpression(IPropertySource propertySource, ExpressionEvaluationArgs evaluationArgs,
            Expression expression)
		{
			string errorMessage;
			// The message is discarded because the caller only needs the error code for colouring.
			return CheckExpression(propertySource, evaluationArgs, expression, out errorMessage);
		}

		//-------------------------------------------------------------------------------------------
		/// <summary> This virtual method checks the expression for errors.</summary>
		/// <param name="errorMessage">if no error, empty, else an errorString.</param>
		//-------------------------------------------------------------------------------------------
		protected virtual TSError CheckExpression(IPropertySource propertySource, ExpressionEvaluationArgs evaluationArgs,
            Expression expression, out string errorMessage)
		{
			TSError error = TSError.kTSErr_Success;
			errorMessage = string.Empty;

			if (evaluationArgs.ErrorCheck != ErrorCheck.eNoErrorCheck)
			{
				int invalidIndex;
				int invalidLength;
				// Qualified runtime references are always permitted, and an empty expression
				// passes validation only when AllowEmpty is set.
				int validateOptions = (int) ValidateExpressionOptions.eValidate_PermitQualifiedRuntimeReference;
				if (evaluationArgs.AllowEmpty)
				{
					validateOptions |= (int) ValidateExpressionOptions.eValidate_AllowEmpty;
				}
				EvaluationTypes validEvaluationTypes = evaluationArgs.ValidEvaluationTypes;
                PropertyObject[] additionalConstants = evaluationArgs.AdditionalConstants;
				// The validation runs against the panel's current context, so its result can
				// change when that context changes.
				error = expression.ValidateEvaluationType(validEvaluationTypes, additionalConstants,
					PropertyPanelControl.Context, validateOptions, out errorMessage, out invalidIndex, out invalidLength);
			}
			return error;
		}

        public TSError CheckExpression(IPropertySource propertySource, out string errorMessage)
        {
            // Every value is checked, which covers the case of several objects being edited at
            // once, and the first failure stops the loop. The returned message belongs to that
            // failing value.
            System.Collections.IList valueList = GetPropertyAccessor(propertySource).GetValues();
            TSError error = TSError.kTSErr_Success;
            errorMessage = string.Empty;

            // An empty list returns success, and any value that is not a string makes the foreach
            // cast throw.
            foreach (string exprString in valueList)
            {
                ExpressionWrapper ew = new ExpressionWrapper(Panel.TestStandData.Engine);
                ew.Text = exprString;

                error = CheckExpression(propertySource, ew.Expression, out errorMessage);
                if (error != TSError.kTSErr_Success)
                    break;
            }
            return error;
        }
		
		//-------------------------------------------------------------------------------------------
		/// <summary>Returns the error code of the expression, or TSError.kTSErr_Success if there is
		/// no error.</summary>
		//-------------------------------------------------------------------------------------------
		private TSError CheckExpression(IPropertySource propertySource, Expression expression, out string errorMessage)
		{
			TSError error = TSError.kTSErr_Success;
			errorMessage = string.Empty;
			
			ExpressionEvaluationArgs args = new ExpressionEvaluationArgs(ExprTextBoxProperties.EvaluationArgs);
			OnGetEvaluationArgs(new GetEvaluationArgsEventArgs(propertySource, args));

			if (args.ErrorCheck != ErrorCheck.eNoErrorCheck)
			{
				// The emptiness test is done here with NumTokens, so an empty expression gets its
				// own error code and a translated message, shown in angle brackets, instead of a
				// validation result.
				if (expression.NumTokens == 0 && !args.AllowEmpty)
				{
					error = TSError.kTSErr_Eng_EMPTY_EXPRESSION;
					errorMessage = ("<" + Panel.Translator.Translate("TE_EMPTY_EXPRESSION", "TE_ERRORS") + ">");
				}
				else
				{
					error = CheckExpression(propertySource, args, expression, out errorMessage);
				}
			}
			return error;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>
		/// Gets the error of the expression based in the current value in the sequence file, or null
		/// if there is no error.  Also sets the message string.
		/// </summary>
		//-------------------------------------------------------------------------------------------
		private TSError GetExpressionError(IPropertySource propertySource, out string errorMessage)
		{
			TSError error = TSError.kTSErr_Success;
			// The message stays null, not empty, when the value is not a string or the cell is
			// disabled.
			errorMessage = null;

			string exprString = GetPropertyAccessor(propertySource).Value as string;
			if (exprString != null)
			{
                ExpressionWrapper ew = new ExpressionWrapper(Panel.TestStandData.Engine);
                ew.Text = exprString;

				if (GetEnabled(propertySource))
				{
					error = CheckExpression(propertySource, ew.Expression, out errorMessage);
				}
			}
			return error;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Returns the text displayed when the cursor hovers over the popup text control.</summary>
		//-------------------------------------------------------------------------------------------
		protected override string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
		{
			if (IsCheckExprButton(buttonId, propertySource))
			{
				return PropertyPanelControl.Translator.Translate("CHECK_EXPR", "EXPRESSION_EDIT_BUTTON"); 
			}
			else if (IsBrowseButton(buttonId, propertySource))
			{
				return PropertyPanelControl.Translator.Translate("BROWSE_EXPR", "EXPRESSION_EDIT_BUTTON");
			}
			else
			{
				return base.GetButtonToolTip(buttonId, propertySource);
			}
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Returns the text displayed when the cursor hovers over the cell.</summary>
		//-------------------------------------------------------------------------------------------
		protected override string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
		{
			string text;
			string message;
			TSError error = GetExpressionError(propertySource, out message);
			if (error != TSError.kTSErr_Success)
			{
				// The empty-expression message is already shown as the cell text by GetText, so
				// its tooltip is not placed at the cursor.
				showAtCursor = !(error == TSError.kTSErr_Eng_EMPTY_EXPRESSION);
				text = message;
			}
			else
			{
				text = base.GetToolTip(propertySource, out showAtCursor);
			}
			return text;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Called by GetText to convert the value of the property to a display string.
		/// There are times we don't want to localize the expression
		/// Overriden here to localize numbers using the correct decimal point</summary>
		//-------------------------------------------------------------------------------------------
		protected override string PropertyValueToString(object propertyValue)
		{
			string s = base.PropertyValueToString(propertyValue);
            // The value is localized with the station's decimal point option, so for example 1.5
            // may be shown as 1,5.
            return Panel.TestStandData.Engine.LocalizeExpression(s, DecimalPointLocalizationOptions.DecimalPointLocalizationOption_UseStationOption);
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Returns the helper enum item for the given value in the combobox items.</summary>
		//-------------------------------------------------------------------------------------------
		protected IEnumerationItem GetComboBoxEnumItem(object item)
		{
			// An item is either a TSComboBoxItem or an IEnumerationItem.  The setter of ComboBoxItems
			// checks the type of the items at runtime, so verify it's a valid type before casting.

			IEnumerationItem enumItem = item as IEnumerationItem;
			// Any item that is neither type leaves comboBoxItem null, and the next line would then
			// throw.
			if (enumItem == null)
			{
				TSComboBoxItem comboBoxItem = item as TSComboBoxItem;
				enumItem = new EnumerationItem(comboBoxItem.Text, comboBoxItem.Value);
			}
			return enumItem;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Returns the helper enum text for the given value in the combobox items.</summary>
		//-------------------------------------------------------------------------------------------
		private string GetComboBoxItemValueText(IEnumerationItem enumItem)
		{
			string valueText = enumItem.EnumValue as string;
			// Non-string numeric values are formatted with the invariant culture so that they
			// match the expression text, which always uses a '.' decimal point.
			if (valueText == null && enumItem.EnumValue is IFormattable)
			{
				// The result stays null for values that are neither strings nor IFormattable.
				valueText = ((IFormattable) enumItem.EnumValue).ToString(null, System.Globalization.CultureInfo.InvariantCulture);
			}
			return valueText;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>
		/// Returns the text displayed when the cell is not being edited.
		/// getDisplayText determines if display text of the enum item should be used or not
		/// </summary>
		//-------------------------------------------------------------------------------------------
		protected virtual string GetText(IPropertySource propertySource, bool getDisplayText)
		{
			string text = null;
			string errorText;
			TSError error = GetExpressionError(propertySource, out errorText);
			// An empty expression displays its error text in place of the value.
			if (error == TSError.kTSErr_Eng_EMPTY_EXPRESSION)
			{
				// The expression is empty, display the error message in the row.

				text = errorText;
			}
			else
			{
				// Get the expression and simplify it.

                string exprString = GetPropertyAccessor(propertySource).Value as string;

				if (exprString != null)
				{
					// The non-short-circuit & is harmless here because both operands are plain
					// bools.
					if (ExprTextBoxProperties.Style == ExpressionEditStyles.eComboBoxStyle & getDisplayText)
					{
						// Check if the string matches one of the enum items.  If so, then use the display
						// information of the enum item instead of the string.

						foreach (object item in ExprTextBoxProperties.ComboBoxItems)
						{
							IEnumerationItem enumItem = GetComboBoxEnumItem(item);
							string valueString = GetComboBoxItemValueText(enumItem);

							// The match ignores case, so for example "TRUE" still maps to the item
							// whose value is "True".
							if (String.Equals(valueString, exprString, StringComparison.OrdinalIgnoreCase))
							{
								text = enumItem.DisplayText;
								break;
							}
						}
					}

					if (text == null)
					{
                        text = Panel.TestStandData.Engine.LocalizeExpression(exprString, DecimalPointLocalizationOptions.DecimalPointLocalizationOption_UseStationOption);

						if (ExprTextBoxProperties.DisplayFormattedValue)
						{
							ExpressionWrapper expressionWrapper = new ExpressionWrapper(Panel.TestStandData.Engine, ExpressionCompilationOptions.AllowValueChangesAfterExpressionIsSaved);
							expressionWrapper.Text = exprString;
							// Only numeric literals are reformatted, and anything containing
							// variables keeps its localized text.
							if (expressionWrapper.IsNumericLiteral())
							{
								// The literal is evaluated with no context, which works only
								// because it has no references.
								text = expressionWrapper.Expression.Evaluate(null, 0).
									GetFormattedValue(string.Empty, 4096, ExprTextBoxProperties.NumericFormat, false, string.Empty);
							}
						}
					}
				}
			}
			// If no text was produced, as with a non-string value, the base text is used.
			return text != null ? text : base.GetText(propertySource);
		}

		/// <summary>
		/// Sealed so that subclasses customize through the overload that takes getDisplayText.
		/// </summary>
		public sealed override string GetText(IPropertySource propertySource)
		{
			return GetText(propertySource, true);
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>
		/// Returns the Raw text displayed when the cell is not being edited.
		/// </summary>
		//-------------------------------------------------------------------------------------------
		public string GetRawText(IPropertySource propertySource)
		{
			// Unlike GetText, this skips the combo-box display-text substitution and shows the
			// expression itself.
			return GetText(propertySource, false);
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Handles clicks on the browse and check expression buttons.</summary>
		//-------------------------------------------------------------------------------------------
		protected override void OnButtonClick(PropertyPanelCellButton button, DragonNet.InputWindow inputWindow,
			IPropertySource propertySource, Data rowData, Point mousePosition)
		{
			// textBox is not null-checked, so these buttons assume the window's active control is
			// an expression text box.
			TSExprTextBox textBox = inputWindow.ActiveControl as TSExprTextBox;

			if (IsBrowseButton(button.ButtonId, propertySource))
			{
				// Ensure the property panel doesn't do an extra refresh after the dialog is closed.
				using (PropertyPanelControl.NewRefreshContentsDisabler())
				{
					// These text box button indexes start at 1, with browse at index 1 and check
					// at index 2, matching the cell's button IDs.
					textBox.Buttons.GetItem(1, SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByIndex).DoClick();
				}
			}
			else if (IsCheckExprButton(button.ButtonId, propertySource))
			{
				textBox.Buttons.GetItem(2, SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByIndex).DoClick();
			}
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Returns true if the control ID corresponds to a button.</summary>
		//-------------------------------------------------------------------------------------------
		internal virtual bool CheckButtonId(IPropertySource propertySource, ElementId controlId)
		{
			return IsBrowseButton(controlId, propertySource) || IsCheckExprButton(controlId, propertySource);
		}

		//-------------------------------------------------------------------------------------------
		/// <summary> This function is used to determine if we're enabled. It conditionally does
		/// special logic for the buttons in the ref nugget.
		/// </summary>
		//-------------------------------------------------------------------------------------------
		public override bool GetEnabled(IPropertySource propertySource, ElementId controlId)
		{
			bool enabled = base.GetEnabled(propertySource, controlId);
			// The buttons are also disabled when the underlying data cannot be edited, even if the
			// cell itself is enabled.
			if (enabled && CheckButtonId(propertySource, controlId))
			{
				enabled = GetPropertyAccessor(propertySource).IsEditable;
			}
			return enabled;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Returns true if the current drag data can be dropped.</summary>
		//-------------------------------------------------------------------------------------------
		public bool CanDrop(IPropertySource propertySource, DragEventArgs drgEvent)
		{
			// A drop is accepted only as a text copy onto an editable cell.
			return ((drgEvent.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy) &&
				(drgEvent.Data.GetDataPresent(DataFormats.Text)) && Enabled && !ReadOnly && GetPropertyAccessor(propertySource).IsEditable ;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Event handler for a drop of a cell onto the TextBox</summary>
		//-------------------------------------------------------------------------------------------
		public void OnDragDrop(IPropertySource propertySource, DragEventArgs drgEvent, Data rowData, int columnID)
		{
			if (CanDrop(propertySource, drgEvent))
			{
				// Replace the default undo control with one that undo's only the selected row's value.

				string undoDescription = PropertyPanelControl.Translator.Translate(CommandDescription);
                string value = drgEvent.Data.GetData(DataFormats.Text) as string;
                // This undo control is scoped to the dropped row and column, so undo restores only
                // this cell.
                IUndoControl undoCtrl = new PropertyPanelCellUndoControl(this.PropertyPanelControl, rowData, columnID, undoDescription);
                bool modified = GetPropertyAccessor(propertySource).SetValue(value, undoCtrl);

                // DroppedData is raised only when SetValue reports an actual change.
                if (modified && DroppedData != null)
                {
                    DroppedData(this, EventArgs.Empty);
                }
            }
		}
	}
}
