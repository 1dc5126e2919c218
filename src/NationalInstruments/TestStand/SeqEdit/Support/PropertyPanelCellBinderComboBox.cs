using System;
using System.Collections.Generic;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using System.Globalization;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    //===============================================================================================
    /// <summary> Combo box properties</summary>
    //===============================================================================================
	public class ComboBoxCellBinderProperties
	{
		private System.Collections.IEnumerable mComboBoxItems;	

        //-------------------------------------------------------------------------------------------
		/// <summary> The combo box items</summary>
		//-------------------------------------------------------------------------------------------
		public System.Collections.IEnumerable ComboBoxItems
		{
			get {return mComboBoxItems;}
			set {mComboBoxItems = value;}
        }

        //-------------------------------------------------------------------------------------------
		/// <summary> The invalid value color</summary>
		//-------------------------------------------------------------------------------------------
		public System.Drawing.Color InvalidValueColor
		{
			get {return mInvalidValueColor;}
			set {mInvalidValueColor = value;}
		}
        /// <summary>
        /// Values not found among the items use this colour unless it is overridden.
        /// </summary>
        private System.Drawing.Color mInvalidValueColor = TSComboBox.DefaultInvalidValueColor;
	}
	//===============================================================================================
	/// <summary> This class binds a cell to a drop-down combo box input window.</summary>
	//===============================================================================================
	public class ComboBoxPropertyPanelCellBinder : PropertyPanelCellBinder
	{
        private ComboBoxCellBinderProperties mProperties = new ComboBoxCellBinderProperties();

		//-------------------------------------------------------------------------------------------
		/// <summary> Constructor</summary>
		/// <param name="propertySpecifier">The property specifier</param>
		/// <param name="commandDescription">Command description</param>
		//-------------------------------------------------------------------------------------------
		public ComboBoxPropertyPanelCellBinder(IPropertySpecifier propertySpecifier, string commandDescription)
            : base(propertySpecifier, commandDescription)
        {
		}
        //-------------------------------------------------------------------------------------------
		/// <summary> Properties of the combo box</summary>
		//-------------------------------------------------------------------------------------------
		public ComboBoxCellBinderProperties ComboBoxProperties
		{
			get {return mProperties;}
			set {mProperties = value;}
        }

        //-------------------------------------------------------------------------------------------
        /// <summary> Overridden message item </summary>
        /// <param name="msg">A reference to the DragonNet.TIWMsg</param>
        /// <param name="propertySource">The property spec</param>
        //-------------------------------------------------------------------------------------------
        public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
        {
            DropDownComboBoxInputWindow.GetSink().Message(ref msg);
        }

        //-------------------------------------------------------------------------------------------
        /// <summary> Overridden create input window </summary>
        /// <param name="createStruct">Create args</param>
        /// <param name="propertySource">The property spec</param>
        /// <returns>A reference to the created edit control</returns>
        //-------------------------------------------------------------------------------------------
        public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
		{
            // The items come from ComboBoxProperties, so replacing that object changes the items
            // used by new windows.
            return CreateComboBoxInputWindow(createStruct, ComboBoxProperties.ComboBoxItems, propertySource);
		}

        //-------------------------------------------------------------------------------------------
		/// <summary> Overridden get text style</summary>
		/// <param name="textAttr">The text style</param>
        /// <param name="propertySource">The property spec</param>
		//-------------------------------------------------------------------------------------------
		public override void GetTextAttributes(DragonNet.TIWTextAttributes textAttr, IPropertySource propertySource)
		{
			object propertyValue = GetPropertyAccessor(propertySource).Value;
			// Only enabled cells with a non-null value get the invalid colour, and the base
			// attributes are applied afterwards.
			if (this.PropertyPanelControl.Enabled && this.GetEnabled(propertySource) && propertyValue != null)
			{
				string displayText;
				if (!FindItem(propertyValue, out displayText))
				{
					textAttr.color = ComboBoxProperties.InvalidValueColor;
				}
			}

			base.GetTextAttributes(textAttr, propertySource);
		}

        //-------------------------------------------------------------------------------------------
		/// <summary> Finds the value in the items.</summary>
        /// <param name="propertyValue">The property value</param>
        /// <param name="displayText">The display text of the combo box item</param>
		//-------------------------------------------------------------------------------------------
        protected bool FindItem(object propertyValue, out string displayText)
		{
			bool foundItem = false;
			displayText = string.Empty;
			// A null ComboBoxItems would throw here, so callers must set the items first.
			foreach (object item in ComboBoxProperties.ComboBoxItems)
			{
				TSComboBoxItem comboItem = TSComboBox.GetComboBoxItem(item);
				// Values are compared with PropertyValueComparer, not with Equals, so that values
				// of different boxed types can still match.
				if (PropertyValueComparer.ValuesAreEqual(propertyValue, comboItem.Value, false))
				{
					foundItem = true;
					displayText = comboItem.Text;
					break;
				}
			}
			return foundItem;
		}

        //-------------------------------------------------------------------------------------------
		/// <summary> Property value to string.
        /// If the property value matches one of the items in the combobox, then the item's text is returned.
        /// </summary>
        /// <param name="propertyValue">The property value</param>
		//-------------------------------------------------------------------------------------------
		protected override string PropertyValueToString(object propertyValue)
		{
			// Check if the string matches one of the enum items.  If so, then use the display
			// information of the enum item instead of the string.

			string displayText;

            // A matching item's text wins over the raw value, so for example a stored 1 may
            // display as that item's name.
            if (FindItem(propertyValue, out displayText))
            {
                return displayText;
            }

			// The value didn't match any items, so convert based on its type.

            IFormattable convertable = propertyValue as IFormattable;
			if (convertable != null)
            {
                // The invariant culture keeps unmatched numbers in '.' decimal form, whatever the
                // UI culture is.
                return convertable.ToString(null, CultureInfo.InvariantCulture);
            }
            // A null value throws here, because FindItem cannot match it.
            return propertyValue.ToString();
		}
	}
}
