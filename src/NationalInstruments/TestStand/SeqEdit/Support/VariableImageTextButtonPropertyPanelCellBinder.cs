using DragonNet;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// A TextBoxPropertyPanelCellBinder that creates a textbox containing variable elements which the user can click on to change
    /// the current variable (e.g., {.}, {.#}, etc.)
    /// </summary>
    public class VariableImageTextButtonPropertyPanelCellBinder : TextBoxPropertyPanelCellBinder
    {
        private TIWElementArgs mElements;

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableImageTextButtonPropertyPanelCellBinder"/> class.
        /// </summary>
        /// <param name="propertySpecifier">The IPropertySpecifier for accessing the property.</param>
        /// <param name="commandDescription">Description of the command in a language-independent form.  This description can be used by resource
        /// editors to include language-specific items.  Resource editors should add the prefix "NationalInstruments.TestStand.SeqEdit." to the description
        /// to distinguish it from other modules' resources.</param>
        public VariableImageTextButtonPropertyPanelCellBinder(IPropertySpecifier propertySpecifier, string commandDescription) : 
            base(propertySpecifier, commandDescription)
        {
            // Starts with no buttons, like the combo-box binder; subclasses may replace Elements
            // before creating the window.
            mElements = new TIWElementArgs(0, 1, 0);
        }
        
        /// <summary>
        /// The properties for the variable text box.
        /// </summary>
        public TIWElementArgs Elements
        {
            get { return mElements; }
            set { mElements = value; } 
        }

        /// <summary>
        /// Return a new variable text box using the specified properties.
        /// </summary>
        public override DragonNet.InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            // IsLabel is passed through to the factory here rather than returning null as the
            // text-box base does.
            return CreateVariableTextInputWindow(createStruct, TextBoxProperties.EditorArgs, Elements, TextBoxProperties.IsLabel,
                propertySource);
        }

        /// <summary>
        /// Properly handle the specified message for a variable text box input window.
        /// </summary>
        public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
        {
            // The sink gets the current Elements, which must match the ones the window was created
            // with.
            VariableTextInputWindow.GetSink().Message(ref msg, Elements);
        }
    }
}
