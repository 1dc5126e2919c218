/*
 * A combo-box cell binder whose cell is enabled only when three things hold: the base binder
 * allows it, the parent configuration control allows editing the property source, and no more than
 * one step is selected.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    class CustomComboBoxCellBinder : ComboBoxPropertyPanelCellBinder
    {
        /// <summary>
        /// This field must hold a NI_PropertyLoaderCommonOptionsControl. GetEnabled casts it with
        /// as and dereferences the result, so any other control type throws.
        /// </summary>
        System.Windows.Forms.UserControl mPanelControl;
        public CustomComboBoxCellBinder(System.Windows.Forms.UserControl panel, IPropertySpecifier propertySpecifier, String commandDescription)
            : base(propertySpecifier, commandDescription)
        {
            mPanelControl = panel;
        }

        public override Boolean GetEnabled(IPropertySource propertySource)
        {
            Boolean enable = base.GetEnabled(propertySource) &&
                (mPanelControl as NI_PropertyLoaderCommonOptionsControl).mParentPanel.AllowEditingPropertySource(propertySource);

            if (CommonOptionsControlHelper.IsMultiStep(mPanelControl as NI_PropertyLoaderCommonOptionsControl))
            {
                enable = false;
            }

            return enable;
        }
    }
}
