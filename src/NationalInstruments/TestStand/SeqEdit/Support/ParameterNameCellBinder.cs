using DragonNet;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Gets the cell binder for the parameter name property in the call action dialog.
    /// </summary>
    public class ParameterNameCellBinder : VariableImageTextButtonPropertyPanelCellBinder
    {
        /// <summary>
        /// Kept only so the translator can be reached for button text and tooltips.
        /// </summary>
        private PropertyPanelControl mPropertyControl;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterNameCellBinder"/> class.
        /// </summary>
        /// <param name="propertyControl">PropertyPanelControl using this cell binder.</param>
        /// <param name="propertySpecifier">The IPropertySpecifier for accessing the parameter name property.</param>
        /// <param name="commandDescription">Description of the command in a language-independent form.  This description can be used by resource
        /// editors to include language-specific items.  Resource editors should add the prefix "NationalInstruments.TestStand.SeqEdit." to the description
        /// to distinguish it from other modules' resources.</param>
        public ParameterNameCellBinder(PropertyPanelControl propertyControl, IPropertySpecifier propertySpecifier, string commandDescription) :
            base(propertySpecifier, commandDescription)
        {
            mPropertyControl = propertyControl;
        }

        /// <summary>
        /// Gets the translator of the PropertyPanelControl using this cell binder.
        /// </summary>
        protected ITranslator Translator
        {
            get { return mPropertyControl.Translator; }
        }

        /// <summary>
        /// Function to return the currently selected parameter object.
        /// </summary>
        /// <param name="propertySource">Collection of IPropertyAttributes associated with the parameter object.</param>
        /// <returns>ParameterAccessor for the selected parameter object.</returns>
        protected ParameterAccessorBase GetParameterAccessor(IPropertySource propertySource)
        {
            // Returns null for sources that are not parameter accessors; GetNumButtons would then
            // throw.
            return propertySource as ParameterAccessorBase;
        }

        /// <summary>
        /// Get the number of buttons to display for the specified property source.
        ///</summary>
        /// <param name="propertySource">The IPropertySource that we are querying about.</param>
        /// <returns>0 if the IPropertySource is known to have no attributes, otherwise 1.</returns>
        protected short GetNumButtons(IPropertySource propertySource)
        {
            // The button is hidden only when the attribute state is known and false; an unknown
            // state still shows one button.
            if (GetParameterAccessor(propertySource).HasAttributesAccessor.TryGetValue(out bool hasAttributes) && !hasAttributes)
            {
                return 0;
            }
            return 1;
        }

        /// <summary>
        /// Overriden to properly handle the specified message for a text box input window.
        /// </summary>
        /// <param name="msg">The message being handled.</param>
        /// <param name="propertySource">The collection of IPropertyAttributes containing the properties.</param>
        public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
        {
            // Elements is rebuilt for each source because one binder serves rows with different
            // button counts; it must be set before the base call reads it.
            Elements = new TIWElementArgs(0, 1, GetNumButtons(propertySource));
            base.MessageItem(ref msg, propertySource);
        }

        /// <summary>
        /// Overriden to return a new text box using the specified properties.
        /// </summary>
        /// <param name="createStruct">Contains context information for the current text caption.</param>
        public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            // Must be set before base creation for the same reason as in MessageItem.
            Elements = new TIWElementArgs(0, 1, GetNumButtons(propertySource));
            return base.CreateInputWindow(createStruct, propertySource);
        }

        /// <summary>
        /// Overriden to return the specified image for the indicated text caption element.
        /// </summary>
        /// <param name="args">Specifies all the arguments for an image request.</param>
        /// <param name="propertySource">The IPropertySource that we are querying about.</param>
        public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
        {
            // Handle the attributes button
            args.ImageList = TSImages.ImageList;
            // Exactly one image is added, matching the single attributes button.
            args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey(@"ni_Attributes.ico"));
        }

        /// <summary>
        /// Overriden to have the button display a dialog to configure the attributes associated with the parameter.
        /// </summary>
        /// <param name="button">The cell that was clicked.</param>
        /// <param name="inputWindow">Fully initialized input window that TestStand created for us. Could be null if
        /// a button wasn't specified.</param>
        /// <param name="propertySource">The property source contained in the cell.</param>
        /// <param name="rowData">The current data contained in the row.</param>
        /// <param name="mousePosition">Position of the mouse at the moment of the click.</param>
        protected override void OnButtonClick(PropertyPanelCellButton button, InputWindow inputWindow,
            IPropertySource propertySource, Data rowData, Point mousePosition)
        {
            ParameterArrayRowData paramRowData = rowData as ParameterArrayRowData;
            // The command description is set before the dialog opens so the dialog's change is
            // recorded under this description.
            button.CommandDescription = Translator.Translate("MODIFY_ATTRIBUTES", "ATTRIBUTES");
            // Assumes the row is a ParameterArrayRowData; any other row type gives null and throws
            // here.
            paramRowData.DisplayAttributesDialog(button);
        }

        /// <summary>
        /// Gets the text that should be displayed as a tooltip for the given button.
        /// </summary>
        /// <param name="buttonId">ID of the button that requires a tooltip text</param>
        /// <param name="propertySource">An object with properties that we can modify.</param>
        /// <returns>Tooltip text for the button with the given id</returns>
        protected override string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
        {
            return Translator.Translate("EDIT_ATTRIBUTES", "ATTRIBUTES");
        }
    }
}
