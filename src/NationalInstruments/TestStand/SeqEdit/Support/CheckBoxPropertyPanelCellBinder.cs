using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using DragonNet;
namespace NationalInstruments.TestStand.SeqEdit.Support
{
	//===============================================================================================
	/// <summary>This class binds a cell to a check box (a native control not in an item.)</summary>
	//===============================================================================================
	public class CheckBoxPropertyPanelCellBinder : PropertyPanelCellBinder
	{
		private string mToolTip;

		//-------------------------------------------------------------------------------------------
		/// <summary>This class binds a cell to a check box.</summary>
		//-------------------------------------------------------------------------------------------
		public CheckBoxPropertyPanelCellBinder(IPropertySpecifier propertySpecifier, string commandDescription)
			: base (propertySpecifier, commandDescription)
		{

		}

		//-------------------------------------------------------------------------------------------
		/// <summary>The disabled tool tip string used by GetStringValue.</summary>
		//-------------------------------------------------------------------------------------------
		public string ToolTip
		{
			set
			{
				mToolTip = value;
			}
			get
			{
				return mToolTip;
			}
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Called to route a Windows message to the editing control.</summary>
		//-------------------------------------------------------------------------------------------
		public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
		{
			CheckBoxInputWindow.GetSink().Message(ref msg);
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Creates the checkbox to be used to edit the cell.</summary>
		//-------------------------------------------------------------------------------------------
		public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
		{
			return CreateCheckBoxInputWindow(createStruct, propertySource);
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Updates the check box value (checked state) to the cell.</summary>
		//-------------------------------------------------------------------------------------------
		protected override long PropertyValueToNumeric(object propertyValue)
		{
			// Values are mapped as 0 for unchecked, 1 for checked and 2 for any other state, for
			// example indeterminate.
			if (propertyValue is bool)
			{
				return ((bool)propertyValue == true) ? 1 : 0;
			}
			
			if (propertyValue is CheckState)
			{
				switch ((CheckState)propertyValue)
				{
					case CheckState.Unchecked:
						return 0;
					case CheckState.Checked:
						return 1;
					default:
						return 2;
				}
			}			
	
			if (propertyValue is CheckedStates)
			{
				switch ((CheckedStates)propertyValue)
				{
					case CheckedStates.eUnchecked:
						return 0;
					case CheckedStates.eChecked:
						return 1;
					default:
						return 2;
				}
			}	

			// Unrecognized types, including null, are shown as unchecked.
			return 0;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Used to get the tooltip string based on disabled state from GetToolTipString()</summary>
		//-------------------------------------------------------------------------------------------
		public override string GetStringValue(TIWValueArgs args, IPropertySource propertySource)
		{
			bool showAtCursor;
			string result = GetToolTip(propertySource, out showAtCursor);
			// The ShowAtCursor value context is set only when the tooltip asks for it.
			if (showAtCursor)
			{
				args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
			}
			return result;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary>Returns the text displayed when the cursor hovers over the cell.</summary>
		//-------------------------------------------------------------------------------------------
		protected override string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
		{
			showAtCursor = true;
			// This is always placed at the cursor and may be null if ToolTip was never set.
			return mToolTip;
		}

		//-------------------------------------------------------------------------------------------
		/// <summary> Indicates if a property should be read only.
		/// </summary>
		//-------------------------------------------------------------------------------------------
		public override bool GetReadOnly(IPropertySource propertySource)
		{
            bool readOnly = base.GetReadOnly(propertySource);
            // The cell is also read-only when the accessor reports the data as not editable.
            bool dataNotEditable = !propertySource.GetPropertyAccessor(PropertySpecifier).IsEditable;
            return readOnly || dataNotEditable;
		}
	}
}
