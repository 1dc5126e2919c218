/*
 * A text box cell binder that asks its owning database options panel to validate the filter
 * whenever it formats a value for display. This happens only when the cell's command description
 * matches that panel's column name, ignoring case.
 */
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    class ColumnCellBinder : TextBoxPropertyPanelCellBinder
    {
        string mCommandDescription;
        PropertyLoaderDatabaseSpecificOptions mParent;

        public ColumnCellBinder(IPropertySpecifier propertySpecifier, string commandDescription, UserControl parent) 
            : base(propertySpecifier, commandDescription)
        {
            mCommandDescription = commandDescription;
            // PropertyValueToString reads mParent without a null check, so the parent passed in
            // must be a PropertyLoaderDatabaseSpecificOptions.
            mParent = parent as PropertyLoaderDatabaseSpecificOptions;
        }

        protected override
        string PropertyValueToString(object propertyValue)
        {
            if (MiscUtil.StringEqualsIgnoreCase(mCommandDescription, mParent.mColumnName))
            {
                // Validation runs as a side effect of formatting, and the displayed text still
                // comes from the base binder.
                mParent.ValidateFilter();
            }
            return base.PropertyValueToString(propertyValue);
        }


    }
}
