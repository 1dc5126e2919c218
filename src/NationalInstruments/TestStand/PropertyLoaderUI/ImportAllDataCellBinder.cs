/*
 * Decides when the import-all-data check box may be edited. It first applies the same base,
 * edit-permission and single-step checks as the other custom binders. It then asks for the plugin
 * override options of the selected source and disables the cell when those options lack support
 * for importing all data or for property selection.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    class ImportAllDataCellBinder:CheckBoxPropertyPanelCellBinder
    {
        /// <summary>
        /// This field must hold a NI_PropertyLoaderCommonOptionsControl, because GetEnabled casts
        /// it with as and dereferences the result.
        /// </summary>
        System.Windows.Forms.UserControl mPanelControl;
        public ImportAllDataCellBinder(System.Windows.Forms.UserControl panel, IPropertySpecifier propertySpecifier, String commandDescription)
            : base(propertySpecifier, commandDescription)
        {
            mPanelControl = panel;
        }

        /// <summary>
        /// This function decides when this property has to be enabled / disabled
        /// </summary>
        /// <param name="propertySource"></param>
        /// <returns></returns>
        public override Boolean GetEnabled(IPropertySource propertySource)
        {
            Boolean enable = true;

            // Calling base.GetEnabled() to check for ReadOnly property
            enable = base.GetEnabled(propertySource) &&
                (mPanelControl as NI_PropertyLoaderCommonOptionsControl).mParentPanel.AllowEditingPropertySource(propertySource);

            if (CommonOptionsControlHelper.IsMultiStep(mPanelControl as NI_PropertyLoaderCommonOptionsControl))
            {
                enable = false;
            }
            else if (enable)
            {
                // This lookup runs only for a single step whose cell is still enabled. A null
                // result leaves the cell enabled.
                PropertyLoaderOverrideOption option = CommonOptionsControlHelper.GetOverrideOptions(mPanelControl as NI_PropertyLoaderCommonOptionsControl);
                if (option != null)
                {
                    // Both capabilities are required. An option that supports importing all data
                    // but not the property selector still disables the cell.
                    if (!option.SupportsImportAllData || !option.SupportsPropertySelector)
                        enable = false;
                }
            }
            return enable;
        }
    }
}
