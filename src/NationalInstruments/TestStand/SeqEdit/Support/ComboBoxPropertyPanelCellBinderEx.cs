/*
 * Combo box cell binder that makes the sweep parameter panel refresh whenever a value is committed
 * in the combo box, and that exposes the cell's raw value as text.
 */
using DragonNet;
using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal abstract class ComboBoxPropertyPanelCellBinderEx : ComboBoxPropertyPanelCellBinder
    {
        public ComboBoxPropertyPanelCellBinderEx(BasicPropertySpecifier specifier, string commandDescription)
             : base(specifier, commandDescription)
        {
            // Subscribing at creation wires every combo box the panel makes for this cell.
            ControlCreated += ControlCreatedHandler;
        }

        public string GetRawText(IPropertySource propertySource)
        {
            IPropertyValueAccessor propertyAccessor = GetPropertyAccessor(propertySource);
            // The as-cast gives null rather than throwing when the value is not a string.
            return propertyAccessor.Value as string;
        }

        private void ControlCreatedHandler(object sender, ControlCreatedEventArgs e)
        {
            (e.Control as TSComboBox).CommittedValue += ComittedValueHandler;
        }
        protected virtual void ComittedValueHandler(object sender, EventArgs e)
        {
             (PropertySpecifier as BasicPropertySpecifier).InvalidatedAndRefreshParameterPanel();
        }
    }
}
