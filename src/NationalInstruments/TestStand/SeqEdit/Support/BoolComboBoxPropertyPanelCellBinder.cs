/*
 * Binds a property panel cell to a drop-down combo box. Editor messages go to the shared drop-down
 * combo box sink, and the editing window comes from the base class's Boolean combo box factory.
 */
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	//===============================================================================================
	/// <summary>This class binds a cell to a drop-down combo box input window.</summary>
	//===============================================================================================
	public class BoolComboBoxPropertyPanelCellBinder : PropertyPanelCellBinder
	{
        public BoolComboBoxPropertyPanelCellBinder(IPropertySpecifier propertySpecifier, string commandDescription)
            : base (propertySpecifier, commandDescription)
        {

		}

		public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
		{
			// GetSink takes no arguments, so the message goes to one shared sink rather than to an
			// object tied to this binder or its property source.
			DropDownComboBoxInputWindow.GetSink().Message(ref msg);
		}

		public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
		{
			// The property source is passed on so the factory can read the current value for this
			// row.
			return CreateBoolComboBoxInputWindow(createStruct, propertySource); 
		}
	}
}
