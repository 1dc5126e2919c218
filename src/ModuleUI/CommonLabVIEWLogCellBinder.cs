using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;


namespace ModuleUI
{

/// <summary>
/// A LabVIEW specific binder for binding a logging check box to urinodes. LogPropertyPanelCellBinder can not be used for URI nodes because additional results built in the adapter
/// always assume <c>AdditionalResult.CheckedState</c> as its lookup string which is not applicable to LabVIEW or other URI nodes. This class provides its own property specifier which has the correct lookup string for LabVIEW URI nodes.
/// </summary>
public class CommonLabVIEWLogCellBinder : LogCellBinderBase
{

    /// <summary>
    /// Constructor for the CommonLabVIEWLogCellBinder.
    /// </summary>
    public CommonLabVIEWLogCellBinder() : base(new CommonLabVIEWLogPropertySpecifier())
    {
    }


    /// <summary>
    /// Returns the LogPropertySpecifier cast to LabVIEWLogPropertySpecifier.
    /// </summary>
    private CommonLabVIEWLogPropertySpecifier LogPropertySpecifier => (CommonLabVIEWLogPropertySpecifier)PropertySpecifier;

    /// <summary>
    /// Gets the tooltip for the logging cell.
    /// </summary>
    /// <param name="propertySource">Do not modify. The property source being displayed.</param>
    /// <param name="showAtCursor">Whether or not to show the tooltip at the cursor. If false, the tooltip will be displayed over the cell instead.</param>
    /// <returns>The tooltip for the additional results has to be logged.</returns>
    protected override string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
    {
        // The tooltip follows the cursor unless the base tooltip is used, and that call resets the
        // flag itself.
        showAtCursor = true;

        var propAccessor = GetPropertyAccessor(propertySource);
        var value = propAccessor.Value;

        var toolTip = string.Empty;
        // A null value means the selected objects disagree.
        if (value == null)
        {
            toolTip =  PropertyPanelControl.Translator.Translate("MULTIPLE_VALUES", "ADDITIONAL_RESULT");
        }
        // log all is not supported for Output Array. Display a warning information if the
        // out array is only partially specified.
        else if ((CheckedStates)value != CheckedStates.Unchecked)
        {
            // Only the first selected object is checked for a partially specified output array.
            object paramObject = null;
            foreach (var p in propertySource.SelectedObjects)
            {
                paramObject = p;
                break;
            }

            var additionalResult = LogPropertySpecifier.GetAdditionalResult(paramObject);
            if (AdditionalResultsUtil.IsPartiallySpecifiedOutArray(additionalResult))
                toolTip = PropertyPanelControl.Translator.Translate("LOGGING_PARTIALLY_SPECIFIED_OUTPUT_ARRAY", "ADDITIONAL_RESULT");
        }

        // An empty string means no special case applied, so the base tooltip is shown.
        if (!string.IsNullOrEmpty(toolTip))
            return toolTip;
        return base.GetToolTip(propertySource, out showAtCursor);
    }
}
}
