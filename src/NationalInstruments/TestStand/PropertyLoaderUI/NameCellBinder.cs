/*
 * Binds text box name cells in the property loader panel, enabled only when the base binder allows
 * it and the parent panel permits editing that property source.
 */
using NationalInstruments.TestStand.SeqEdit.Support;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    class NameCellBinder : TextBoxPropertyPanelCellBinder
    {
        private NI_PropertyLoaderConfigurationControl mParentPanel;

        public NameCellBinder(NI_PropertyLoaderConfigurationControl control, IPropertySpecifier propertySpecifier, string commandDescription) : base(propertySpecifier, commandDescription)
        {
            mParentPanel = control;
        }

        public override bool GetEnabled(IPropertySource propertySource)
        {
            return base.GetEnabled(propertySource) && mParentPanel.AllowEditingPropertySource(propertySource);
        }
    }
}
