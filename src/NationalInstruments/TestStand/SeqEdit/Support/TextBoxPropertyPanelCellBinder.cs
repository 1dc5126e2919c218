using DragonNet;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Properties specific to a TextBoxPropertyPanelCellBinder.
    /// </summary>
    public class TextBoxCellBinderProperties
    {
        /// <summary>
        /// Both editor flags start false; callers change them through EditorArgs before the window
        /// is created.
        /// </summary>
        private TIWEditorArgs mEditorArgs = new TIWEditorArgs(false, false);
        private string mNumericFormat;
        private NumericType mNumericType;
        private bool mNumeric;
        private bool mIsLabel;
        private string mUnspecifiedValueText;
        /// <summary>
        /// Null turns off the substitution entirely, because HasUnspecifiedValue checks for null
        /// before it compares anything.
        /// </summary>
        private string mUnspecifiedValue;
        /// <summary>
        /// Defaults to Color.Empty, so no color override happens until a color is assigned.
        /// </summary>
        private Color mUnspecifiedValueTextForegroundColor;


        /// <summary>
        /// Default constructor.
        /// </summary>
        public TextBoxCellBinderProperties()
        { }

        /// <summary>
        /// Editor properties.
        /// </summary>
        public TIWEditorArgs EditorArgs
        {
            get { return mEditorArgs; }
            set { mEditorArgs = value; }
        }

        /// <summary>
        /// Gets/sets the numeric format (for example, "0.###").
        /// The format specification is the same as you would use for the TextBox.Format property in TestStand's built-in UI Controls.
        /// </summary>
        /// <remarks>
        /// The characters in the format specification are described in the .NET Framework class documentation.
        /// </remarks>
        public string NumericFormat
        {
            get { return mNumericFormat; }
            set { mNumericFormat = value; }
        }

        /// <summary>
        /// Gets/sets the input restriction for numeric inputs.
        /// </summary>
        public NumericType NumericType
        {
            get { return mNumericType; }
            set { mNumericType = value; }
        }

        /// <summary>
        /// Specifies whether or not the text box input restricts input to numbers only.
        /// </summary>
        public bool Numeric
        {
            get { return mNumeric; }
            set { mNumeric = value; }
        }

        /// <summary>
        /// Specifies whether or not the cell binder can create an input window for editing a cell.
        /// </summary>
        public bool IsLabel
        {
            get { return mIsLabel; }
            set { mIsLabel = value; }
        }

        /// <summary>
        /// Gets/sets value that should be translated to <see cref="UnspecifiedValueText"/>.
        /// For example, this property could be set to -1 so that -1 is displayed as "Unspecified".
        /// Note that we use <see cref="PropertyValueComparer"/> to compare property values with <see cref="UnspecifiedValue"/>
        /// because two objects may be equal even though they are not the same instance.
        /// Set this property to <em>null</em> to disable this functionality.
        /// </summary>
        /// <seealso cref="UnspecifiedValueText"/>
        public string UnspecifiedValue
        {
            get { return mUnspecifiedValue; }
            set { mUnspecifiedValue = value; }
        }

        /// <summary>
        /// Gets/sets a text to display (instead of the underlying property value) when the property value
        /// matches <see cref="UnspecifiedValue"/>.
        /// </summary>
        /// <seealso cref="UnspecifiedValue"/>
        public string UnspecifiedValueText
        {
            get { return mUnspecifiedValueText; }
            set { mUnspecifiedValueText = value; }
        }

        /// <summary>
        /// Gets/sets the text foreground color to use if a cell binder's value equals
        /// <see cref="UnspecifiedValue"/>. Set this property to <see cref="System.Drawing.Color.Empty"/>
        /// to disable this functionality.
        /// </summary>
        /// <seealso cref="UnspecifiedValueText"/>
        /// <seealso cref="UnspecifiedValue"/>
        public Color UnspecifiedValueTextForegroundColor
        {
            get { return mUnspecifiedValueTextForegroundColor; }
            set { mUnspecifiedValueTextForegroundColor = value; }
        }
    }

    /// <summary>
    /// A PropertyPanelCellBinder that creates a textbox that allows the user to edit any desired text.
    /// </summary>
    public class TextBoxPropertyPanelCellBinder : PropertyPanelCellBinder
    {
        /// <summary>
        /// Never null by default, but the setter accepts null and every later member would then
        /// throw.
        /// </summary>
        private TextBoxCellBinderProperties mProperties = new TextBoxCellBinderProperties();

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxPropertyPanelCellBinder"/> class.
        /// </summary>
        /// <param name="propertySpecifier">The IPropertySpecifier for accessing the property.</param>
        /// <param name="commandDescription">Description of the command in a language-independent form.  This description can be used by resource
        /// editors to include language-specific items.  Resource editors should add the prefix "NationalInstruments.TestStand.SeqEdit." to the description
        /// to distinguish it from other modules' resources.</param>
        public TextBoxPropertyPanelCellBinder(IPropertySpecifier propertySpecifier, string commandDescription) :
            base(propertySpecifier, commandDescription)
        {
        }

        /// <summary>
        /// The properties for the text box.
        /// Set color and other properties via this property.
        /// </summary>
        public TextBoxCellBinderProperties TextBoxProperties
        {
            get { return mProperties; }
            set { mProperties = value; }
        }

        /// <summary>
        /// Overridden to set numeric properties.
        /// </summary>
        protected override void InitializeTSControl(Control control, IPropertySource propertySource)
        {
            ((control as TSTextBox)).Numeric = TextBoxProperties.Numeric;
            ((control as TSTextBox)).NumericType = TextBoxProperties.NumericType;
            ((control as TSTextBox)).NumericFormat = TextBoxProperties.NumericFormat;
            ((control as TSTextBox)).UnspecifiedValue = TextBoxProperties.UnspecifiedValue;
            ((control as TSTextBox)).UnspecifiedValueText = TextBoxProperties.UnspecifiedValueText;
            ((control as TSTextBox)).UnspecifiedValueTextForegroundColor = TextBoxProperties.UnspecifiedValueTextForegroundColor;
            // The numeric and unspecified-value settings are copied before the base initialization
            // runs; the cast assumes the control is a TSTextBox, and any other control would throw
            // here.
            base.InitializeTSControl(control, propertySource);
        }

        /// <summary>
        /// Properly handle the specified message for a text box input window.
        /// </summary>
        /// <param name="msg">The message being handled.</param>
        /// <param name="propertySource">The collection of IPropertyAttributes containing the properties.</param>
        public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
        {
            TextInputWindow.GetSink().Message(ref msg);
        }

        /// <summary>
        /// Overridden to return a new text box using the specified properties.
        /// </summary>
        /// <param name="createStruct">Contains context information for the current text caption.</param>
        public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            // A label cell has no editor, so it returns null instead of a window.
            if (TextBoxProperties.IsLabel)
                return null;
            return CreateTextBoxInputWindow(createStruct, TextBoxProperties.EditorArgs, propertySource);
        }

        /// <summary>
        /// Overriden to return a string containing the currently selected text in the specified property panel cell.
        /// </summary>
        public override string GetText(IPropertySource propertySource)
        {
            return GetText(propertySource, true);
        }

        /// <summary>
        /// Returns a string containing the currently selected text in the specified property panel cell.
        /// </summary>
        protected virtual string GetText(IPropertySource propertySource, bool getDisplayText)
        {
            // When the value matches, the substitute text is shown in place of the real value. The
            // getDisplayText flag is not consulted here.
            if (HasUnspecifiedValue(propertySource))
                return TextBoxProperties.UnspecifiedValueText;
            return base.GetText(propertySource);
        }

        /// <summary>
        /// Overriden to set the text attributes for the specified property panel cell.
        /// </summary>
        public override void GetTextAttributes(TIWTextAttributes textAttr, IPropertySource propertySource)
        {
            base.GetTextAttributes(textAttr, propertySource);
            Color unspecifiedColor = TextBoxProperties.UnspecifiedValueTextForegroundColor;
            // The override color applies only while the panel is enabled, so a disabled panel
            // keeps the base colors.
            if (HasUnspecifiedValue(propertySource) && !unspecifiedColor.IsEmpty && PropertyPanelControl.Enabled)
                textAttr.color = unspecifiedColor;
        }

        private bool HasUnspecifiedValue(IPropertySource propertySource)
        {
            IPropertyValueAccessor accessor = GetPropertyAccessor(propertySource);
            // An empty or null accessor value never counts as unspecified, even if
            // UnspecifiedValue could match it.
            return !accessor.IsEmpty && accessor.Value != null && HasUnspecifiedValue(accessor.Value);
        }

        private bool HasUnspecifiedValue(object propertyValue)
        {
            // Values are compared by value, not by reference, so separate instances holding the
            // same value count as equal.
            return TextBoxProperties.UnspecifiedValue != null && PropertyValueComparer.ValuesAreEqual(propertyValue, TextBoxProperties.UnspecifiedValue);
        }
    }
}
