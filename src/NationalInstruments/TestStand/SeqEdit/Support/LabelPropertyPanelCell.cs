using NationalInstruments.TestStand.Interop.API;
using DragonNet;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	//===============================================================================================
	/// <summary> This cell binder occupies the entire row.</summary>
	//===============================================================================================
	public class LabelPropertyPanelCell : PropertyPanelCell
	{
		//-------------------------------------------------------------------------------------------
		/// <summary>Initializes the label with no text.</summary>
		//-------------------------------------------------------------------------------------------
		public LabelPropertyPanelCell()
		{

		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Initializes the label with specified text.</summary>
		//-------------------------------------------------------------------------------------------
		public LabelPropertyPanelCell(string labelText)
		{
			// A null label is shown as empty text by GetControlText.
			mLabel = labelText;
		}
		private string mLabel;


		public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
		{
			// The sink is still supplied so that messages for the row reach the base text input
			// window handling.
			TextInputWindow.GetSink().Message(ref msg);
		}

		public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
		{
			// A plain label has no editor window.
			return null;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>The label text for this cell.</summary>
		//-------------------------------------------------------------------------------------------
		public string Label
		{
			get
			{
				return mLabel;
			}
			set
			{
				mLabel = value;
			}
		}
		
		//-------------------------------------------------------------------------------------------
		/// <summary>Gets the label text for this cell (mLabel overrides the return value in the base class).</summary>
		//-------------------------------------------------------------------------------------------
		protected override string GetControlText(IPropertySource propertySource)
		{
			return this.Label != null ? this.Label : string.Empty;
		}

        //-------------------------------------------------------------------------------------------
		/// <summary>
		/// This function goes against the very reasoning why this class exists. It's used by some
		/// parent nuggets to customize the entire label.  Leave it as a no-op.
		/// </summary>
		//-------------------------------------------------------------------------------------------
		public override void GetTextAttributes(TIWTextAttributes textAttr, IPropertySource propertySource)
		{

		}		

	}
}
