using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.AxControls;
using NationalInstruments.TestStand.TSDotNetControls;
using NationalInstruments.TestStand.TSUtils;
using DragonNet;

namespace NationalInstruments.TestStand.SeqEdit.Support
{

    #region PropertyPanelCell

    /// <summary>
    /// Provides an abstract class that defines the interface for property panel cells.
    /// </summary>
    public abstract class PropertyPanelCell
    {
        private const int FirstButtonElementId = 20;
        private const int LastButtonElementId = 29;

        private PropertyPanelControl mPropertyPanelControl;
        private bool mReadOnly = false;

        /// <summary>
        /// Gets or sets the PropertyPanelControl that contains the control.
        /// </summary>
        public PropertyPanelControl PropertyPanelControl
        {
            get { return mPropertyPanelControl; }
            set { mPropertyPanelControl = value; }
        }

        bool mEnabled = true;

        /// <summary>
        /// Gets or sets a boolean value indicating whether the control is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether the control is read-only.
        /// </summary>
        public bool ReadOnly
        {
            get { return mReadOnly;}
            set { mReadOnly = value;}
        }

        /// <summary>
        /// Creates the input window to edit the cell.
        /// </summary>
        /// <param name="createStruct">Contains information from the PropertyPanelControl.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        /// <returns>A new input window object.</returns>
        public abstract InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource);

        /// <summary>
        /// Communicates with the input window and maintains data on the input window.
        /// </summary>
        /// <param name="msg">Contains information about the input window.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        public abstract void MessageItem(ref TIWMsg msg, IPropertySource propertySource);

        /// <summary>
        /// Determines whether the passed in elementId is a button
        /// </summary>
        /// <param name="elementId">Contains an elementId to check.</param>
        /// <returns>A boolean value indicating whether or not the passed in elementId is a button</returns>
        public static bool IsButtonElementId(ElementId elementId)
        {
            // Button element ids are the closed range from FirstButtonElementId to
            // LastButtonElementId, with both ends included. For example, 20 and 29 are buttons,
            // while 19 and 30 are not.
            return (int)elementId >= FirstButtonElementId && (int)elementId <= LastButtonElementId;
        }

        /// <summary>
        /// Allows cell binders to setup special options for each cell.
        /// </summary>
        /// <param name="textAttr">Contains options for the display of text in the cell by the value editor.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        public virtual void GetTextAttributes(TIWTextAttributes textAttr, IPropertySource propertySource)
        {
        }

        /// <summary>
        /// Allows cell binders that display extra elements (underlines, indent buttons) to setup special options for 
        /// each cell.
        /// </summary>
        /// <param name="textAttr">Contains options for the display of text in the cell by the value editor.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        public virtual void GetUnderlineandIndentationLevelTextAttributes(TIWTextAttributes textAttr, IPropertySource propertySource)
        {
        }

        /// <summary>
        /// Gets a string value for the control.
        /// </summary>
        /// <param name="args">Contains a placeholder to send the style of the control.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        /// <returns>The string value for the control.</returns>
        public virtual string GetStringValue(TIWValueArgs args, IPropertySource propertySource)
        {
            string value = String.Empty;
            // Only the edit, render and tool-tip contexts produce text. Any other context returns
            // an empty string.
            switch (args.ValueContext)
            {
                case ValueContext.EditValue:
                    value = GetControlText(propertySource);
                    break;
                case ValueContext.RenderValue:
                    value = GetText(propertySource);
                    break;
                case ValueContext.ToolTipValue:
                    // Button ids use the button tool-tip and are always shown at the cursor. For
                    // other elements, GetToolTip decides where the tip is shown.
                    if (IsButtonElementId(args.ControlID))
                    {
                        value = GetButtonToolTip(args.ControlID, propertySource);
                        // The value context on args is written back, so the caller learns through
                        // args where to place the tool tip.
                        args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
                    }
                    else
                    {
                        bool showAtCursor;
                        value = GetToolTip(propertySource, out showAtCursor);
                        if (showAtCursor)
                        {
                            args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
                        }
                    }

                    break;
            }
            return value;
        }

        /// <summary>
        /// Gets a string tooltip for the button
        /// </summary>
        /// <param name="buttonId">Contains the elementId for the button in question.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        /// <returns>The string tooltip for the control.</returns>
        protected virtual string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
        {
            return String.Empty;
        }

        /// <summary>
        /// Retrieves the tooltip for a row in the Property Panel Control.
        /// </summary>
        /// <param name="propertySource">Contains the object being edited.</param>
        /// <param name="showAtCursor">Contains a boolean value indicating whether to show the tooltip at the cursor</param>
        protected virtual string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
        {
            // By default the tool tip is the render text, shown at the default position rather
            // than at the cursor.
            showAtCursor = false;
            return GetText(propertySource);
        }


        /// <summary>
        /// Gets the string to display in the edit text box when testing or editing the selected cell for the
        /// parameters.
        /// </summary>
        /// <param name="propertySource">Contains the object being edited.</param>
        /// <returns>Returns the string to show in the edit text box.</returns>
        protected virtual string GetControlText(IPropertySource propertySource)
        {
            return null;
        }

        /// <summary>
        /// Gets the string to display in the value column for the selected cell.
        /// </summary>
        /// <param name="propertySource">Contains the object being edited.</param>
        /// <returns>Returns the string to show in the value column.</returns>
        public virtual string GetText(IPropertySource propertySource)
        {
            // By default the render text is the same as the edit text. A derived class that
            // overrides only GetControlText changes both.
            return GetControlText(propertySource);
        }

        /// <summary>
        /// Returns whether or not this column is a repeating value.
        /// </summary>
        /// <param name="args">Contains the placeholder to return if the value is a left or right column element.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        public virtual long GetNumericValue(TIWValueArgs args, IPropertySource propertySource)
        {
            return 0L;
        }

        /// <summary>
        /// Specifies the image list to use in the value column if the row element is a bitmap or an icon.
        /// </summary>
        /// <param name="args">Contains the return value for the image list to use in the value column if the row element is a bitmap or an icon.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        public virtual void GetImages(TIWImageArgs args, IPropertySource propertySource)
        {
            args.ImageList = null;
        }

        /// <summary>
        /// This function is called when an input window event occurs.
        /// </summary>
        /// <param name="iwEvent">Contains information about the event, window and control.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        /// <param name="rowData">Contains the row data of the control.</param>
        public virtual void InputWindowEvent(TIWEvent iwEvent, IPropertySource propertySource, Data rowData)
        {
            // Only button clicks are handled here. EventData is cast to MouseEventArgs, so a
            // button-click event must carry mouse event data.
            if (iwEvent.Event == EventType.ButtonClick)
            {
                // The button wrapper records the panel, the row, the column and the control id of
                // the clicked element, with an empty string for its last argument.
                PropertyPanelCellButton button = new PropertyPanelCellButton(PropertyPanelControl, rowData, iwEvent.ColumnID, iwEvent.ControlID, string.Empty);

                System.Windows.Forms.MouseEventArgs mouseEventArgs = (System.Windows.Forms.MouseEventArgs)iwEvent.EventData;
                System.Drawing.Point mousePosition = new System.Drawing.Point(mouseEventArgs.X, mouseEventArgs.Y);
                OnButtonClick(button, iwEvent.InputWindow, propertySource, rowData, mousePosition);
            }
        }

        /// <summary>
        /// This function is called when a button of the cell is clicked.
        /// </summary>
        protected virtual void OnButtonClick(PropertyPanelCellButton button, InputWindow inputWindow, IPropertySource propertySource, Data rowData, System.Drawing.Point mousePosition)
        {
        }

        /// <summary>
        /// Gets a boolean value indicating whether the given cell is read-only.
        /// </summary>
        /// <param name="propertySource">Contains the object being edited.</param>
        /// <returns>True if the cell is read-only. False if not.</returns>
        public virtual bool GetReadOnly(IPropertySource propertySource)
        {
            return ReadOnly;
        }

        /// <summary>
        /// Gets a boolean value indicating whether the given cell is enabled.
        /// </summary>
        /// <param name="propertySource">Contains the object being edited.</param>
        /// <returns>True if the cell is enabled. False if not.</returns> 
        public virtual bool GetEnabled(IPropertySource propertySource)
        {
            return Enabled;
        }

        /// <summary>
        /// Returns true if the given cell is enabled and is not a button (see
        /// <see cref="PropertyPanelCell.IsButtonElementId"/>) while the Property Panel is read-only.
        /// </summary>
        /// <param name="propertySource">The parent properties.</param>
        /// <param name="controlId">The control id.</param>
        /// <returns>True if the cell is enabled.</returns>
        public virtual bool GetEnabled(IPropertySource propertySource, ElementId controlId)
        {
            // Buttons are disabled while the panel is read-only. Other elements follow only the
            // cell's Enabled flag, because they apply read-only state themselves.
            return Enabled && (!IsButtonElementId(controlId) || !PropertyPanelControl.ReadOnly);
        }
    }

    #endregion

    #region PropertyPanelCellBinder

    /// <summary>
    /// Provides an abstract class that allows other classes to display specified properties in the property panel.
    /// </summary>
    public abstract class PropertyPanelCellBinder : PropertyPanelCell
    {
        #region Member variables

        /// <summary>
        /// This value is returned from GetNumericValue when the selected objects have different
        /// values.
        /// </summary>
        private const long MultipleValuesFlag = 2L;

        /// <summary>
        /// Entries are keyed by control property name and applied by reflection to every control
        /// this binder creates.
        /// </summary>
        private Dictionary<string, Object> mControlProperties = new Dictionary<string, Object>();
        private IPropertySpecifier mPropertySpecifier;
        private string mCommandDescription;
        private bool mHighlightNonDefaultValues = true;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the PropertyPanelCellBinder class.
        /// </summary>
        /// <param name="propertySpecifier">Determines what part of the object to view and edit.</param>
        /// <param name="commandDescription">The command description of the cell.</param>
        protected PropertyPanelCellBinder(IPropertySpecifier propertySpecifier, string commandDescription)
        {
            mCommandDescription = commandDescription;
            mPropertySpecifier = propertySpecifier;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the PropertyPanelControl.TSContainer that contains this binder.
        /// </summary>
        public TSContainer Panel
        {
            // The container is found from the panel each time, so it follows whatever
            // PropertyPanelControl is currently set.
            get { return TSContainer.GetParentTSContainer(PropertyPanelControl); }
        }

        /// <summary>
        /// Gets a writable <see cref="IDictionary"/> containing the properties that will be assigned to the created control. Store
        /// the properties in a dictionary indexed by the control's property name. For example, to create a
        /// checkbox cell binder using the "ThreeState" option, you could initialize it as follows:
        /// cellBinder.ControlProperties["ThreeState"] = true;
        /// </summary>
        public IDictionary ControlProperties
        {
            get { return mControlProperties; }
        }

        /// <summary>
        /// Specify the command description of a line in property panel.
        /// </summary>
        public string CommandDescription
        {
            get { return mCommandDescription; }
            set { mCommandDescription = value; }
        }

        /// <summary>
        /// Whether to highlight non-default property values using a bold font.
        /// Default value is <value>true</value>.
        /// </summary>
        public bool HighlightNonDefaultValues
        {
            get { return mHighlightNonDefaultValues; }
            set{ mHighlightNonDefaultValues = value; }
        }

        /// <summary>
        /// Gets the IPropertySpecifier for which we are setting up binding information.
        /// </summary>
        public IPropertySpecifier PropertySpecifier
        {
            get { return mPropertySpecifier; }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Gets the accessor to the specified property.
        /// </summary>
        protected IPropertyValueAccessor GetPropertyAccessor(IPropertySource propertySource)
        {
            // A null source gives a null accessor. Callers that read accessor members directly
            // therefore need a non-null source.
            if (propertySource != null)
                return propertySource.GetPropertyAccessor(PropertySpecifier);
            else
                return null;
        }

        /// <summary>
        /// Returns true if the first property object descriptor is bound to the location specified, regardless of the element 
        /// of the property object.
        /// </summary>
        public bool IsPrimaryBoundToLocation(string lookupString, PropertyObjectElements element)
        {
            // Only the first part descriptor is checked, so the specifier must have at least one
            // descriptor. The default element value acts as a wildcard that matches any element.
            PropertyObjectPartDescriptor desc = PropertySpecifier.PropertyObjectPartDescriptors[0] as PropertyObjectPartDescriptor;
            return (default(PropertyObjectElements) == element || desc.PropertyObjectPart == element)
                    && MiscUtil.StringEqualsIgnoreCase(desc.PropertyLookupString, lookupString);
        }

        /// <summary>
        /// Returns true if the edit provider is bound to the location specified, regardless of whether the element 
        /// of the property object specified is the primary binding element or not.
        /// </summary>
        public virtual bool IsBoundToLocation(string lookupString, PropertyObjectElements element)
        {
            bool isBoundToLocation = false;
            // All descriptors are searched and the first match stops the loop. The lookup string
            // is compared ignoring case, and the default element matches any part.
            foreach (PropertyObjectPartDescriptor desc in PropertySpecifier.PropertyObjectPartDescriptors)
            {
                if (default(PropertyObjectElements) == element || desc.PropertyObjectPart == element)
                {
                    if (MiscUtil.StringEqualsIgnoreCase(desc.PropertyLookupString, lookupString))
                    {
                        isBoundToLocation = true;
                        break;
                    }
                }
            }
            return isBoundToLocation;
        }

        #endregion

        #region Helper Methods to Create Common InputWindows

        /// <summary>
        /// Creates the input window with the <see cref="TSExprTextBox"/> control.
        /// </summary>
        /// <param name="createStruct">Contains information from the PropertyPanelControl.</param>
        /// <param name="expressionEditArgs">Contains arguments for the expression editor.</param>
        /// <param name="elementArgs">Contains arguments for customizing the elements of an input window.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        public InputWindow CreateExprTextBoxInputWindow(TIWCreate createStruct, TIWExpressionEditArgs expressionEditArgs, TIWElementArgs elementArgs, IPropertySource propertySource)
        {
            // The panel context is assigned only for the construction of the input window and then
            // cleared. This keeps the caller's args object from holding a reference to the panel
            // context afterwards.
            expressionEditArgs.Context = PropertyPanelControl.Context;
            TSExpressionTextBoxInputWindow inputWindow = new TSExpressionTextBoxInputWindow(createStruct, expressionEditArgs, elementArgs);
            expressionEditArgs.Context = null;

            TSExprTextBox textBox = inputWindow.ActiveControl as TSExprTextBox;
            if (textBox != null)
            {
                // The box is read-only if this cell, the input window's column, or the whole panel
                // is read-only. Any one of them is enough.
                textBox.ReadOnly = ReadOnly || inputWindow.GetProperty().GetReadOnly(createStruct.ColumnID) || PropertyPanelControl.ReadOnly;
                // Two buttons are inserted at positions 0 and 1 and then hidden. The control has
                // them in place but does not show them until something makes them visible.
                textBox.Buttons.Insert(0, 1);
                textBox.Buttons.Insert(1, 2);
                textBox.Buttons.GetItem(0, default(SpecifyExpressionEditButton)).Visible = false;
                textBox.Buttons.GetItem(1, default(SpecifyExpressionEditButton)).Visible = false;
                InitializeTSControl(textBox, propertySource);
            }

            return inputWindow;
        }

        /// <summary>
        /// Creates the input window with the <see cref="TSCheckBox"/> control.
        /// </summary>
        /// <param name="createStruct">Contains information from the PropertyPanelControl.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        public InputWindow CreateCheckBoxInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            TSCheckBoxInputWindow inputWindow = new TSCheckBoxInputWindow(createStruct);
            TSCheckBox checkBox = inputWindow.ActiveControl as TSCheckBox;
            if (checkBox != null)
            {
                // A check box is disabled instead of being made read-only. Only the panel's
                // read-only flag is applied, not the cell's ReadOnly or the column's read-only
                // state.
                checkBox.Enabled = !PropertyPanelControl.ReadOnly;
                InitializeTSControl(checkBox, propertySource);
            }

            return inputWindow;
        }

        /// <summary>
        /// Creates the input window with a combo box that lists True/False values. Derived classes that
        /// need to create True/False combo boxes for unique types unrelated to Booleans can use this function.
        /// </summary>
        /// <param name="createStruct">Contains information from the PropertyPanelControl.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        public InputWindow CreateBoolComboBoxInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            // Both labels are translated through the panel's translator. The boolean values true
            // and false remain the stored values whatever the displayed text is.
            var truePair = Panel.Translator.Translate("VALUE_TRUE", "PROPERTY_PANEL");
            var falsePair = Panel.Translator.Translate("VALUE_FALSE", "PROPERTY_PANEL");
            var enumItems = new EnumerationItem[] { new EnumerationItem(truePair, true), new EnumerationItem(falsePair, false) };

            return CreateComboBoxInputWindow(createStruct, enumItems, propertySource);
        }


        /// <summary>
        /// Creates the input window with the <see cref="TSComboBox"/> control.
        /// </summary>
        /// <param name="createStruct">Contains information from the PropertyPanelControl.</param>
        /// <param name="enumItems">A <see cref="IEnumerable"/> to use for the ComboBox's values.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        public InputWindow CreateComboBoxInputWindow(TIWCreate createStruct, IEnumerable enumItems, IPropertySource propertySource)
        {
            // The drop list starts with no entries. Items are supplied afterwards through
            // Initialize, once the read-only state has been set.
            TIWDropListArgs comboBoxArgs = new TIWDropListArgs(new ValuePair[0]);
            TSComboBoxInputWindow inputWindow = new TSComboBoxInputWindow(createStruct, comboBoxArgs);
            TSComboBox comboBox = inputWindow.ActiveControl as TSComboBox;
            if (comboBox != null)
            {
                comboBox.ReadOnly = ReadOnly || inputWindow.GetProperty().GetReadOnly(createStruct.ColumnID) || PropertyPanelControl.ReadOnly;
                comboBox.Initialize(enumItems);
                InitializeTSControl(comboBox, propertySource);
            }

            return inputWindow;
        }

        /// <summary>
        /// Creates the input window with the <see cref="MultiImageButtonWindow"/> control.
        /// </summary>
        /// <param name="createStruct">Contains information from the PropertyPanelControl.</param>
        /// <param name="elementArgs">Contains arguments for customizing the elements of an input window.</param>
        public InputWindow CreateMultiImageButtonWindow(TIWCreate createStruct, TIWElementArgs elementArgs)
        {
            return new MultiImageButtonWindow(createStruct, elementArgs);
        }
        
        /// <summary>
        /// Creates the input window with the <see cref="TSVariableTextInputWindow"/> control.
        /// </summary>
        /// <param name="createStruct">Contains information from the PropertyPanelControl.</param>
        /// <param name="editorArgs">Contains arguments for the display and maintenance of elements of an edit window.</param>
        /// <param name="elementArgs">Contains arguments for customizing the elements of an input window.</param>
        /// <param name="label">Makes a read-only label if true. An editable variable text box if false.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        public InputWindow CreateVariableTextInputWindow(TIWCreate createStruct, TIWEditorArgs editorArgs, TIWElementArgs elementArgs, bool label, IPropertySource propertySource)
        {
            TSVariableTextInputWindow inputWindow;

            // A label window is created without editor args, and no read-only or control
            // initialization is applied to it. Only the editable variant goes through
            // InitializeTSControl.
            if (label)
            {
                inputWindow = new TSVariableTextInputWindow(createStruct, elementArgs);
            }
            else
            {
                inputWindow = new TSVariableTextInputWindow(createStruct, editorArgs, elementArgs);
            }

            if (!label)
            {
                TSTextBox textBox = inputWindow.ActiveControl as TSTextBox;
                if (textBox != null)
                {
                    textBox.ReadOnly = ReadOnly || inputWindow.GetProperty().GetReadOnly(createStruct.ColumnID) || PropertyPanelControl.ReadOnly;
                    InitializeTSControl(textBox, propertySource);
                }
            }

            return inputWindow;
        }

        /// <summary>
        /// Creates the input window with the <see cref="TSVariableComboBoxInputWindow"/> control.
        /// </summary>
        /// <param name="createStruct">Contains information from the PropertyPanelControl.</param>
        /// <param name="elementArgs">Contains arguments for customizing the elements of an input window.</param>
        public InputWindow CreateVariableComboBoxInputWindow(TIWCreate createStruct, ComboBoxCellBinderProperties comboBoxProperties, TIWElementArgs elementArgs, IPropertySource propertySource)
        {
            TIWDropListArgs comboBoxArgs = new TIWDropListArgs(new ValuePair[0]);

            TSVariableComboBoxInputWindow inputWindow = new TSVariableComboBoxInputWindow(createStruct, comboBoxArgs, elementArgs);
            TSComboBox tsComboBox = inputWindow.ActiveControl as TSComboBox;
            if (tsComboBox != null)
            {
                tsComboBox.ReadOnly = ReadOnly || inputWindow.GetProperty().GetReadOnly(createStruct.ColumnID) || PropertyPanelControl.ReadOnly;
                // Items and the invalid-value color come from the properties object, so
                // comboBoxProperties must not be null once the active control is a TSComboBox.
                tsComboBox.Initialize(comboBoxProperties.ComboBoxItems);
                tsComboBox.InvalidValueColor = comboBoxProperties.InvalidValueColor;
                InitializeTSControl(tsComboBox, propertySource);
            }
            return inputWindow;
        }

        /// <summary>
        /// Creates the input window with the <see cref="TSTextInputWindow"/> control using default editor arguments.
        /// </summary>
        /// <param name="createStruct">Contains information from the PropertyPanelControl.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        public InputWindow CreateTextBoxInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            // The defaults are two false flags passed to TIWEditorArgs.
            TIWEditorArgs editorArgs = new TIWEditorArgs(false, false);
            return CreateTextBoxInputWindow(createStruct, editorArgs, propertySource);
        }

        /// <summary>
        /// Creates the input window with the <see cref="TSTextInputWindow"/> control.
        /// </summary>
        /// <param name="createStruct">Contains information from the PropertyPanelControl.</param>
        /// <param name="args">Contains arguments for the display and maintenance of elements of an edit window.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        public InputWindow CreateTextBoxInputWindow(TIWCreate createStruct, TIWEditorArgs args, IPropertySource propertySource)
        {
            TSTextInputWindow inputWindow = new TSTextInputWindow(createStruct, args);
            TSTextBox tsTextBox = inputWindow.ActiveControl as TSTextBox;
            if (tsTextBox != null)
            {
                tsTextBox.ReadOnly = ReadOnly || inputWindow.GetProperty().GetReadOnly(createStruct.ColumnID) || PropertyPanelControl.ReadOnly;
                InitializeTSControl(tsTextBox, propertySource);
            }
            return inputWindow;
        }

        #endregion

        #region PropertyPanelCell Methods

        /// <summary>
        /// Allows cell binders to setup special options for each cell.
        /// </summary>
        /// <param name="textAttr">Allows control free-hand drawing them as desired, specifying custom display options for text</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        public override void GetTextAttributes(TIWTextAttributes textAttr, IPropertySource propertySource)
        {
            // Button elements keep their own styling. Only non-button elements get font attributes
            // derived from the property value.
            if (!IsButtonElementId(textAttr.ControlID))
            {
                IPropertyValueAccessor accessor = GetPropertyAccessor(propertySource);
                bool defaultValue = accessor.IsDefaultValue;
                // A null value on a non-empty accessor means the selected objects disagree. That
                // case is shown in italics and takes precedence over bold, so a mixed selection is
                // never marked as non-default.
                bool isNull = !accessor.IsEmpty && (accessor.Value == null);
                System.Drawing.FontStyle fStyle = System.Drawing.FontStyle.Regular;
                if (isNull)
                {
                    fStyle |= System.Drawing.FontStyle.Italic;
                }
                else if (HighlightNonDefaultValues && !defaultValue)
                {
                    fStyle |= System.Drawing.FontStyle.Bold;
                }
                textAttr.fStyle = fStyle;
            }
        }

        /// <summary>
        /// Gets the string to display in the edit text box when testing or editing the selected cell for the
        /// parameters.
        /// </summary>
        /// <param name="propertySource">Contains the object being edited.</param>
        /// <returns>Returns the string to show in the edit text box.</returns>
        protected override string GetControlText(IPropertySource propertySource)
        {
            //Accessor.Value can be null for cases of multiple selected objects with different values.
            //In this case the control text is left empty to make it clearer that no value is displayed.
            string text;
            IPropertyValueAccessor accessor = GetPropertyAccessor(propertySource);
            // Both an empty accessor and a null value produce an empty string.
            // PropertyValueToString is never called with null, which is the assumption it
            // documents.
            if ((accessor.IsEmpty) || (accessor.Value == null))
            {
                text = string.Empty;
            }
            else
            {
                text = PropertyValueToString(accessor.Value);
            }
            return text;
        }

        /// <summary>
        /// Gets the string to display in the value column for the selected cell.
        /// </summary>
        /// <param name="propertySource">Contains the object being edited.</param>
        /// <returns>Returns the string to show in the value column.</returns>
        public override string GetText(IPropertySource propertySource)
        {
            //If the value of a cell cannot be displayed in its control due to the values of multiple objects
            //being different, display (Multiple Values), just like in the sequence editor.
            string text;
            // A null value is shown as the translated multiple-values text. Any non-null value
            // falls through to the edit text, so the value column and the edit box agree whenever
            // the selection agrees.
            if (GetPropertyAccessor(propertySource).Value == null)
                text = Panel.Translator.Translate("MULTIPLE_VALUES", "PROPERTY_PANEL");
            else
            {
                text = GetControlText(propertySource);
            }
            return text;
        }

        /// <summary>
        /// Returns whether or not this column is a repeating value.
        /// </summary>
        /// <param name="args">Contains the placeholder to return if the value is a left or right column element.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        public override long GetNumericValue(TIWValueArgs args, IPropertySource propertySource)
        {
            IPropertyValueAccessor accessor = GetPropertyAccessor(propertySource);
            long value = 0;
            // The empty case is checked before the null case, so an empty accessor yields 0 and
            // never the multiple-values flag.
            if (accessor.IsEmpty)
            {
                value = 0;
            }
            else if (accessor.Value == null)
            {
                // A mixed selection reports MultipleValuesFlag instead of asking the derived class
                // to convert a null value.
                value = MultipleValuesFlag;
            }
            else
            {
                // A derived class sees only non-null values here. The base conversion returns 0.
                value = PropertyValueToNumeric(accessor.Value);
            }

            return value;
        }

        /// <summary>
        /// Specifies the image list to use in the value column if the row element is a bitmap or an icon.
        /// </summary>
        /// <param name="args">Contains the return value for the image list to use in the value column if the row element is a bitmap or an icon.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
        {
            args.ImageList = null;
        }

        #endregion

        #region Protected Helper Methods

        /// <summary>
        /// Converts the given property value to a numeric value.
        /// </summary>
        protected virtual long PropertyValueToNumeric(object propertyValue)
        {
            return 0L;
        }

        /// <summary>
        /// Converts the given property value to a string using IFormattable.ToString(null, InvariantCulture)
        /// when available and Object.ToString otherwise. This function assumes that the given property value
        /// will not be null.
        /// </summary>
        protected virtual string PropertyValueToString(object propertyValue)
        {
            // Formattable values are formatted with the invariant culture, so the text does not
            // depend on the user's locale. For example, 1.5 is shown as "1.5" and not "1,5". Other
            // values use their own ToString.
            IFormattable propertyValueFormattable = propertyValue as IFormattable;
            if(propertyValueFormattable != null)
            {
                return propertyValueFormattable.ToString(null, System.Globalization.CultureInfo.InvariantCulture);
            }
            else
            {
                return propertyValue.ToString();
            }
        }

        /// <summary>
        /// The delegate for the <see cref="ControlCreated"/> event.
        /// </summary>
        public delegate void ControlCreatedEventHandler(Object sender, ControlCreatedEventArgs e);

        /// <summary>
        /// Occurs when this PropertyPanelCellBinder creates a new control. Use this event to perform initialization that is specific
        /// to the control that was created.
        /// </summary>
        public event ControlCreatedEventHandler ControlCreated;

        /// <summary>
        /// Raises the <see cref="ControlCreated"/> event.
        /// </summary>
        protected virtual void OnControlCreated(ControlCreatedEventArgs e)
        {
            // The event is raised synchronously on the caller's thread. When no handler is
            // attached, nothing happens.
            if (ControlCreated != null)
            {
                ControlCreated(this, e);
            }
        }

        /// <summary>
        /// Performs some common initialization for all controls created by classes that derive from
        /// <see cref="PropertyPanelCellBinder"/>. Derived classes should call this function at the end of their control
        /// creation code unless they have some special initialization needs that are not handled by this
        /// function.
        /// </summary>
        /// <param name="control">Contains the control that was used for editing of the cell.</param>
        /// <param name="propertySource">Contains the object being edited.</param>
        protected virtual void InitializeTSControl(System.Windows.Forms.Control control, IPropertySource propertySource)
        {
            // Each entry is applied by reflection using the dictionary key as a public property
            // name on the control's runtime type, with the value assigned as stored. Entries are
            // applied before CommandDescription and HighlightNonDefaultValues, so an entry with
            // either of those names is overwritten by the binder's own setting below.
            foreach (KeyValuePair<string, object> pair in mControlProperties)
            {
                string propName = pair.Key;
                object propValue = pair.Value;
                PropertyInfo pi = control.GetType().GetProperty(propName);
                pi.SetValue(control, propValue, null);
            }

            // The property is looked up by name and string type, so controls without a string
            // CommandDescription are skipped rather than failing.
            PropertyInfo propertyCmdDes = control.GetType().GetProperty("CommandDescription", typeof(string));
            if (propertyCmdDes != null)
            {
                propertyCmdDes.SetValue(control, CommandDescription, null);
            }

            // Only controls exposing a bool HighlightNonDefaultValues receive the binder's
            // setting. Other controls keep their own behavior.
            PropertyInfo propertyHighlightNonDefaultValues = control.GetType().GetProperty("HighlightNonDefaultValues", typeof(bool));
            if (propertyHighlightNonDefaultValues != null)
            {
                propertyHighlightNonDefaultValues.SetValue(control, HighlightNonDefaultValues, null);
            }

            // Translator and TestStand data come from the containing PropertyPanelControl, so
            // PropertyPanelControl must be set before any control is created.
            ITestStandControl testStandControl = control as ITestStandControl;
            if (testStandControl != null)
                testStandControl.Initialize(PropertyPanelControl.Translator, PropertyPanelControl.TestStandData);

            // The specifier and the source are both assigned before any value refresh, because the
            // control needs both to read its property.
            IPropertyBindable bindableControl = control as IPropertyBindable;
            if (bindableControl != null)
            {
                bindableControl.PropertySpecifier = PropertySpecifier;
                bindableControl.PropertySource = propertySource;
            }

            // The ControlCreated event fires after every other setting has been applied, so
            // handlers see the final specifier, source and reflected properties. They can also
            // override any of them before the first value refresh below.
            OnControlCreated(new ControlCreatedEventArgs(control));
            // Must refresh bindable control after ControlCreated event fires to give event handless a chance to initialize the
            // control before we first display its value.
            if (bindableControl != null)
                bindableControl.RefreshControlValue();


        }

        #endregion
    }

    #endregion

    #region ExprTextBoxCellBinderProperties

    /// <summary>
    /// Represents the property bag for <see cref="TSExprTextBox"/> controls created by
    /// <see cref="PropertyPanelCellBinder.CreateExprTextBoxInputWindow(DragonNet.TIWCreate, NationalInstruments.TestStand.TSDotNetControls.TIWExpressionEditArgs, DragonNet.TIWElementArgs, IPropertySource)"/>.
    /// </summary>
    public class ExprTextBoxCellBinderProperties
    {
        private ExpressionEditStyles mExpressionEditStyle;
        /// <summary>
        /// Each properties object gets its own element args instance, created with the arguments 0,
        /// 1 and 2.
        /// </summary>
        private TIWElementArgs mElements = new TIWElementArgs(0, 1, 2);
        private bool mUseNumericFormat;
        private string mNumericFormat;
        private IEnumerable mComboBoxItems;
        /// <summary>
        /// Each properties object starts with its own evaluation args, so changing one object's
        /// settings does not affect another's.
        /// </summary>
        private ExpressionEvaluationArgs mEvaluationArgs = new ExpressionEvaluationArgs();

        /// <summary>
        /// Creates a new <see cref="TIWExpressionEditArgs"/> object from the specified properties in thie object.
        /// </summary>
        /// <param name="context">The property context for evaluating expressions.</param>
        /// <returns>A new <see cref="TIWExpressionEditArgs"/></returns>
        public TIWExpressionEditArgs GetExpressionEditArgs(PropertyObject context)
        {
            // Only SecondClickEdit and Style are carried into the editor args. The other settings
            // here are not part of the returned object.
            return new TIWExpressionEditArgs(context, SecondClickEdit, false) { Style = Style };
        }

        /// <summary>
        /// Specifies if we should require a second click or an F2 keypress to perform in-cell
        /// editing. The default value is false.
        /// </summary>
        public bool SecondClickEdit { get; set; }

        /// <summary>
        /// Determines which version of the expression editor to use.
        /// </summary>
        public ExpressionEditStyles Style
        {
            get { return mExpressionEditStyle; }
            set{ mExpressionEditStyle = value; }
        }

        /// <summary>
        /// Specifies additional elements from the built-in list of elements that should be included in the expression
        /// editor input window.
        /// </summary>
        public TIWElementArgs Elements
        {
            get { return mElements; }
            set{ mElements = value; }
        }

        /// <summary>
        /// Optional format specifier for numeric format. Numeric format will be used to produce the
        /// string representation of numeric evaluation "results", both while showing a preview of the
        /// results and for the cell -front panel itself. A typical format might be F, for floating point
        /// format, along with a number indicating how many significant digits should be used to
        /// display the number.
        /// </summary>
        public string NumericFormat
        {
            get { return mNumericFormat; }
            set{ mNumericFormat = value; }
        }

        /// <summary>
        /// Specifies whether the <see cref="TSExprTextBox"/> should show formatted property values when the value is not
        /// currently being edited. Example: A numeric value with numeric format "F" will display the value
        /// using a floating point format when the control is showing, but not being edited.
        /// </summary>
        public bool DisplayFormattedValue
        {
            get { return mUseNumericFormat; }
            set { mUseNumericFormat = value; }
        }

        /// <summary>
        /// Gets and sets an <see cref="IEnumerable"/> of <see cref="TSExprTextBox"/> combo box items to use.
        /// </summary>
        public IEnumerable ComboBoxItems
        {
            get { return mComboBoxItems; }
            set{ mComboBoxItems = value; }
        }

        /// <summary>
        /// Specifies the various property objects and validity restrictions to apply when evaluating
        /// user input.
        /// </summary>
        public ExpressionEvaluationArgs EvaluationArgs
        {
            get { return mEvaluationArgs; }
            set{ mEvaluationArgs = value; }
        }
    }

    /// <summary>
    /// Contains various configuration settings to use in combination with the
    /// <see cref="TSExpressionTextBoxInputWindow"/>/<see cref="TSExprTextBox"/>.
    /// </summary>
    public class ExpressionEvaluationArgs
    {
        /// <summary>
        /// New evaluation args start with this error-check value unless a caller sets ErrorCheck.
        /// </summary>
        private const ErrorCheck DefaultErrorCheck = (ErrorCheck)2;

        private EvaluationTypes mValidEvaluationTypes;
        /// <summary>
        /// Empty input is accepted by default.
        /// </summary>
        private bool mAllowEmpty = true;
        private ErrorCheck mErrorCheck = DefaultErrorCheck;
        private PropertyObject[] mAdditionalConstants;

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionEvaluationArgs"/> class with simple default values;
        /// </summary>
        public ExpressionEvaluationArgs()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExpressionEvaluationArgs"/> class by cloning an existing copy.
        /// </summary>
        /// <param name="copy">ExpressionEvaluationArgs specifying values to clone.</param>
        public ExpressionEvaluationArgs(ExpressionEvaluationArgs copy)
        {
            // The copy shares the AdditionalConstants array with the source rather than
            // duplicating it, so changing an element through one object is visible through the
            // other.
            this.AllowEmpty = copy.AllowEmpty;
            this.ErrorCheck = copy.ErrorCheck;
            mValidEvaluationTypes = copy.ValidEvaluationTypes;
            mAdditionalConstants = copy.AdditionalConstants;
        }

        /// <summary>
        /// Determines what additional property objects besides the property context are merged with the global properties
        /// for the evaluation attempt. For example, include the sequence file object here if the expression editor is being
        /// used to change a step property.
        /// </summary>
        public PropertyObject[] AdditionalConstants
        {
            get
            {
                return mAdditionalConstants;
            }

            set
            {
                mAdditionalConstants = value;
            }
        }

        /// <summary>
        /// Specifies what type to require for the resulting property.
        /// </summary>
        public EvaluationTypes ValidEvaluationTypes
        {
            get { return mValidEvaluationTypes; }
            set{ mValidEvaluationTypes = value; }
        }

        /// <summary>
        /// Specifies whether to require user input or not. If AllowEmpty is false, then empty inputs will be set to "Invalid". The
        /// default value for AllowEmpty is <c>true</c>.
        /// </summary>
        public bool AllowEmpty
        {
            get { return mAllowEmpty; }
            set { mAllowEmpty = value; }
        }

        /// <summary>
        /// The type of error checking to apply to the edited expression.
        /// </summary>
        public ErrorCheck ErrorCheck
        {
            get { return mErrorCheck; }
            set{ mErrorCheck = value; }
        }
    }

    #endregion

    #region GetEvaluationArgsEventArgs

    /// <summary>
    /// Provides data for event <see cref="PropertyPanelControl.GetEvaluationArgs"/>.
    /// </summary>
    public class GetEvaluationArgsEventArgs : EventArgs
    {
        private IPropertySource mPropertySource;
        private ExpressionEvaluationArgs mEvaluationArgs;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetEvaluationArgsEventArgs"/> class.
        /// </summary>
        /// <param name="propertySource">The property source.</param>
        /// <param name="evaluationArgs">The evaluation args.</param>
        public GetEvaluationArgsEventArgs(IPropertySource propertySource, ExpressionEvaluationArgs evaluationArgs)
        {
            // The args object is stored as given. Event handlers change the instance supplied by
            // the raiser and do not replace it.
            mPropertySource = propertySource;
            mEvaluationArgs = evaluationArgs;
        }

        /// <summary>
        /// Gets the property source.
        /// </summary>
        public IPropertySource PropertySource
        {
            get { return mPropertySource; }
        }

        /// <summary>
        /// Gets the evaluation args.
        /// </summary>
        public ExpressionEvaluationArgs EvaluationArgs
        {
            get { return mEvaluationArgs; }
        }

    }

    #endregion

}
