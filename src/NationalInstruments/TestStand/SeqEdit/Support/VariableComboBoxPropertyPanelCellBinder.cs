using DragonNet;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// A ComboBoxPropertyPanelCellBinder that creates a combo box showing variable elements that the user can click on to change
    /// the current variable.
    /// </summary>
    public class VariableComboBoxPropertyPanelCellBinder : ComboBoxPropertyPanelCellBinder
    {
        private TIWElementArgs mElements;

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableComboBoxPropertyPanelCellBinder"/> class.
        /// </summary>
        /// <param name="propertySpecifier">The IPropertySpecifier for accessing the property.</param>
        /// <param name="commandDescription">Description of the command in a language-independent form.  This description can be used by resource
        /// editors to include language-specific items.  Resource editors should add the prefix "NationalInstruments.TestStand.SeqEdit." to the description
        /// to distinguish it from other modules' resources.</param>
        public VariableComboBoxPropertyPanelCellBinder(IPropertySpecifier propertySpecifier, string commandDescription) :
            base(propertySpecifier, commandDescription)
        {
            // Starts with no buttons; the middle argument stays 1 in every TIWElementArgs built in
            // these files, and the last argument is the button count.
            mElements = new TIWElementArgs(0, 1, 0);
        }

        /// <summary>
        /// The properties for the variable combo box.
        /// </summary>
        public TIWElementArgs Elements
        {
            get { return mElements; }
            set { mElements = value; } 
        }

        /// <summary>
        /// Return a new variable combo box using the specified properties.
        /// </summary>
        public override DragonNet.InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            // The window is built from the current Elements, so a replacement assigned before this
            // call is what the new combo box uses.
            return CreateVariableComboBoxInputWindow(createStruct, ComboBoxProperties, Elements, propertySource);
        }

        /// <summary>
        /// Properly handle the specified message for a variable combo box input window.
        /// </summary>
        /// <param name="msg">The message being handled.</param>
        /// <param name="propertySource">The collection of IPropertyAttributes containing the properties.</param>
        public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
        {
            // The same Elements must go to the sink as were used to create the window, or message
            // handling and the drawn elements could disagree.
            VariableComboBoxInputWindow.GetSink().Message(ref msg, Elements);
        }
    }
}
