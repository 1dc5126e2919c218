using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Creates a cell binder for bidning properties of enum type to TSComboBox controls.
    /// </summary>
    public class EnumCellBinder : ComboBoxPropertyPanelCellBinder
    {
        /// <summary>
        /// Option flags passed to GetValString when the enum value is invalid. The call is expected
        /// to throw, so only the COM exception message is used, never the returned string.
        /// </summary>
        private const int InvalidEnumValueOptions = 192;

        List<TSComboBoxItem> mEnumItems;
        ConfigurableStepUserControl mParent;
        IPropertySpecifier mDefaultSpecifier;

        /// <summary>
        /// Initializes an instance of the EnumCellBinder class.
        /// </summary>
        /// <param name="propertySpecifier">PropertyValue specifier.</param>
        /// <param name="commandDescription">Command description.</param>
        /// <param name="prop">The enum source property.</param>
        /// <param name="parent">ConfigurableStepUserControl that creates this cell binder.</param>
        /// <param name="defaultSpecifer">Default specifier.</param>
        public EnumCellBinder(IPropertySpecifier propertySpecifier, string commandDescription, PropertyObject prop, ConfigurableStepUserControl parent, IPropertySpecifier defaultSpecifer)
            : base(propertySpecifier, commandDescription)
        {
            // Items are built before the ControlCreated handler is attached, so the combo box list
            // is complete before any control can be created.
            PopulateEnumItems(prop);
            this.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(ControlCreatedHandler);
            // Non-default highlighting is turned off here because invalid values get their own
            // color in GetTextAttributes.
            this.HighlightNonDefaultValues = false;
            mParent = parent;
            mDefaultSpecifier = defaultSpecifer;
        }

        /// <summary>
        /// Gets display name for the enum item in the combobox
        /// </summary>
        /// <param name="enumObject">The enum item object.</param>
        /// <returns>string value of the display name of the enum item</returns>
        private string GetDispayNameForEnumObject(PropertyObject enumObject)
        {
            string enumName, localeEnumName;
            // An empty lookup string with no options asks for the display names of the enumerator
            // object itself. Only the localized name is used.
            enumObject.GetDisplayNames("", 0, out enumName, out localeEnumName);
            return localeEnumName;
        }

        /// <summary>
        /// Populate the enum items from the source enum property.
        /// </summary>
        /// <param name="prop">The enum source property.</param>
        private void PopulateEnumItems(PropertyObject prop)
        {
            // The array length sizes the list exactly, and the items keep the order of the
            // enumerators. An enum with no enumerators gives an empty combo box.
            PropertyObject[] enumItems = PropertyObjectUtilities.ToList(prop.Enumerators).ToArray();
            mEnumItems = new List<TSComboBoxItem>(enumItems.Length);

            for (int i = 0; i < enumItems.Length; i++)
            {
                // Each item keeps the enumerator object as its value, so the converter can map a
                // selection back to the enum property object.
                mEnumItems.Add(new TSComboBoxItem(GetDispayNameForEnumObject(enumItems[i]), enumItems[i]));
            }

            this.ComboBoxProperties.ComboBoxItems = mEnumItems;
        }

        /// <summary>
        /// Control creation handler to set value converter.
        /// </summary>
        /// <param name="sender">Object that sent the message.</param>
        /// <param name="e">Event args.</param>
        private void ControlCreatedHandler(object sender, ControlCreatedEventArgs e)
        {
            // This assumes the created control is always a TSComboBox. Any other control type
            // leaves this null, and the next line throws.
            TSComboBox tsComboBox = e.Control as TSComboBox;

            // Set the value converter to covert the enum propertyobject to string and vice-versa
            tsComboBox.ValueConverter = new EnumComboBoxValueConverter();
        }

        /// <summary>
        /// Get the text attribute for the relative property     
        /// </summary>
        /// <param name="textAttr">Text attribute.</param>
        /// <param name="propertySource">PropertyValue source to be modified.</param>
        override public void GetTextAttributes(DragonNet.TIWTextAttributes textAttr, IPropertySource propertySource)
        {
            IPropertyValueAccessor accessor = GetPropertyAccessor(propertySource);
            PropertyObject po = accessor.Value as PropertyObject;

            // The invalid color is applied only when the panel and the cell are both enabled and
            // the value is an invalid enum. Any other case, including a null value, falls back to
            // the base text attributes.
            if (this.PropertyPanelControl.Enabled && GetEnabled(propertySource) && po != null && !po.EnumIsValid())
            {
                textAttr.color = ComboBoxProperties.InvalidValueColor;
            }
            else
            {
                base.GetTextAttributes(textAttr, propertySource);
            }
        }

        /// <summary>
        /// Get the text to be displayed for the attribute passed in.
        /// </summary>
        /// <param name="propertyValue">PropertyValue Attribute.</param>
        /// <returns>Attribute text.</returns>
        protected override string PropertyValueToString(object propertyValue)
        {
            string propValueString;

            // EnumIsValid is checked before FindItem, so an invalid value always shows its own
            // display name even if a combo item matches it. This assumes propertyValue is a
            // non-null PropertyObject.
            if (!(propertyValue as PropertyObject).EnumIsValid() || !FindItem(propertyValue, out propValueString))
            {
                // Return the propertyvalue display name, when no matching item is found in the combobox
                // or when the property value is invalid
                propValueString = GetDispayNameForEnumObject(propertyValue as PropertyObject);
            }

            return propValueString;
        }

        /// <summary>
        /// Gets the tooltip text to be shown when the mouse hovers over the control.
        /// </summary>
        /// <param name="propertySource">The propertysource to show the tooltip for.</param>
        /// <param name="showAtCursor">Shows tooltip at cursor if set to true.</param>
        /// <returns></returns>
        protected override string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
        {
            // If matches default value in "use default checkbox", tooltip is popup for default spec
            string errorMessage;
            // If the default checkbox applies, the helper fills in the tooltip and showAtCursor
            // itself, and the base tooltip and invalid-value text are skipped.
            if(!mParent.ShowTooltipInformationIfDefaultCheckboxChecked(mDefaultSpecifier, out errorMessage, out showAtCursor))
            {
                // Get default tooltip and add error message if applicable
                errorMessage = base.GetToolTip(propertySource, out showAtCursor);
                IPropertyValueAccessor accessor = GetPropertyAccessor(propertySource);
                PropertyObject po = accessor.Value as PropertyObject;
                // The base tooltip is overwritten, not added to, when the value is an invalid
                // enum.
                PopulateToolTipForInvalidValueIfApplicable(po, ref errorMessage);
            }

            return errorMessage;
        }

        /// <summary>
        /// Check if the source property contains an invalid value and update the errorMessage
        /// </summary>
        /// <param name="propertyObject">Source property</param>
        /// <param name="errorMessage">Error message to be shown for invalid value</param>
        /// <returns>True if the property value is invalid, otherwise false</returns>
        private bool PopulateToolTipForInvalidValueIfApplicable(PropertyObject propertyObject, ref string errorMessage)
        {
            bool isInvalidValue = false;
            // A null value or a valid enum leaves errorMessage unchanged, and the method returns
            // false.
            if (propertyObject != null && !propertyObject.EnumIsValid())
            {
                try
                {
                    // Cause an exception COM error while calling GetValString for invalid Enum property object
                    // and use the exception message for the tooltip
                    propertyObject.GetValString("", InvalidEnumValueOptions);
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    isInvalidValue = true;
                    // The COM error text becomes the whole tooltip. Any other exception type is
                    // not caught here and propagates.
                    errorMessage = ex.Message;                    
                }
            }
            return isInvalidValue;
        }
    }
}
