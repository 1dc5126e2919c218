using System.ComponentModel.Design;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	//===============================================================================================
	/// <summary>
	/// This class implements a property cell binder that has a variable lead-in image and label
	/// section on the left, and an non-customizable image button on the right.  It is derived
	/// from the LabelPropertyPanelCell which is a label that occupies the
	/// entire row.  It uses a custom input window to span the entire row.
	/// </summary>
	//===============================================================================================
	public class VariableImageLabelButtonPropertyPanelCellBinder : LabelPropertyPanelCell
	{
		//-------------------------------------------------------------------------------------------
		/// <summary>Initializes the cell with the specified label text.</summary>
		//-------------------------------------------------------------------------------------------
		public VariableImageLabelButtonPropertyPanelCellBinder(string labelText)
			: base(labelText)
		{
			// Initialize the custom input window arguments.  By default, the there are no image
			// elements in the row and there is one wide button control with "..." displayed in it.

			mElements = new TIWElementArgs(
                0,  /*short mOwnerWidth */
                1, /*short mNewCount */
                0/*short mFlags*/); 
		}

		/// <summary>
		/// The element args must agree between the window creation and the message sink, so replace
		/// them before the window is created.
		/// </summary>
		public TIWElementArgs Elements
		{
			get 
			{
				return mElements;
			}
			set
			{ 
				mElements = value;
			}
		}
		private TIWElementArgs mElements;

		//-------------------------------------------------------------------------------------------
		/// <summary>
		/// Creates the addition to the property panel for this cell (when double clicked or focused
		/// using the enter key).  This method creates a VariableTextInputWindow because we need to
		/// be able to display an imagelist and a text box in it.
		/// </summary>
		//-------------------------------------------------------------------------------------------
		public override InputWindow  CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
		{
			// The window is created from Elements as it stands now, so later changes to Elements
			// do not affect an existing window.
			return new TSVariableTextInputWindow(createStruct, Elements);
		}

		//-------------------------------------------------------------------------------------------
		/// <summary> Handles windows messages sent to the cell editor.</summary>
		//-------------------------------------------------------------------------------------------
		public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
		{
			// The same Elements instance as in CreateInputWindow has to be passed so that messages
			// map to the same layout.
			VariableTextInputWindow.GetSink().Message(ref msg, Elements);
		}
	}
}
