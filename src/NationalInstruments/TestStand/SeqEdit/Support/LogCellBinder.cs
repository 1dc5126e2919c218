using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// A base class that gets the cell binder for the log input and output properties in the call action dialog.
    /// </summary>
    /// <seealso cref="LogPropertySpecifier"/>
    public abstract class LogCellBinderBase : CheckBoxPropertyPanelCellBinder
    {
        /// <summary>
        /// Default width, in pixels, of the log check-box column.
        /// </summary>
        public const int DefaultLogColumnWidth = 45;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogCellBinderBase"/> class.
        /// </summary>
        /// <param name="logPropertySpecifier">The property specifier for accessing the log property.</param>
        public LogCellBinderBase(LogPropertySpecifierBase logPropertySpecifier)
            : base((IPropertySpecifier)logPropertySpecifier, "CHANGE_LOG")
        {
        }

        /// <summary>
        /// This cell binder is intended to display information for a range of cell locations. Use the <see cref="IPropertySpecifier"/>
        /// on this cell binding to determine what is displayed for the cell associated with the data element that uses the cell binding.
        /// </summary>
        /// <param name="lookupString">The current value of the LookupString property.</param>
        /// <param name="element">The current value of the PropertyObjectElements property.</param>
        public override bool IsBoundToLocation(string lookupString, PropertyObjectElements element)
        {
            // Always false; the specifier decides what each row shows, so no single location is
            // claimed.
            return false;
        }

        /// <summary>
        /// Overridden to set up event notification for checkbox.
        /// </summary>
        protected override void OnControlCreated(ControlCreatedEventArgs e)
        {
            base.OnControlCreated(e);
            ((TSCheckBox)e.Control).CommittedValue += new EventHandler(checkBox_CommittedValue);
        }

        /// <summary>
        /// Handler for the CommittedValue event.
        /// This handler calls ClearCachedData on the root parameter accessors so that
        /// the checkboxes for parent or sibling rows are updated.
        /// </summary>
        private void checkBox_CommittedValue(object sender, EventArgs e)
        {
            TSCheckBox checkBox = (TSCheckBox)sender;
            LabVIEWParameterAccessor accessor = checkBox.PropertySource as LabVIEWParameterAccessor;
            LabVIEWNXGParameterAccessor accessorNXG = checkBox.PropertySource as LabVIEWNXGParameterAccessor;
            DotNetParameterAccessor dotNetParamAccessor = checkBox.PropertySource as DotNetParameterAccessor;
            
            // Only the root accessor holds cached data for the whole array, so each accessor type
            // walks up to its root before clearing and redrawing.
            if (accessor != null)
            {
                while (accessor.ParentParameter != null)
                    accessor = accessor.ParentParameter;  // walk up to root of parameter array.
                accessor.ClearCachedData();
                PropertyPanelControl.Invalidate();
            }
            if (accessorNXG != null)
            {
                while (accessorNXG.ParentParameter != null)
                    accessorNXG = accessorNXG.ParentParameter;  // walk up to root of parameter array.
                accessorNXG.ClearCachedData();
                PropertyPanelControl.Invalidate();
            }
            if (dotNetParamAccessor != null)
            {
                while (dotNetParamAccessor.ParentParameter != null)
                    dotNetParamAccessor = dotNetParamAccessor.ParentParameter;  // walk up to root of parameter array.
                dotNetParamAccessor.ClearCachedData();
                PropertyPanelControl.Invalidate();
            }
        }
    }

    /// <summary>
    /// A cell binder for the log input and output properties in the call action dialog.
    /// </summary>
    /// <seealso cref="LogPropertySpecifier"/>
	public class LogCellBinder : LogCellBinderBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LogCellBinder"/> class.
        /// </summary>
        public LogCellBinder()
            : base(new LogPropertySpecifier())
        {
        }

        private LogPropertySpecifier LogPropertySpecifier
        {
            get { return (LogPropertySpecifier)PropertySpecifier; }
        }

        /// <summary>
        /// Overriden to return the tooltip string to display for the specified property.
        /// </summary>
        protected override string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
        {
            showAtCursor = true;

            // Show a tooltip if logging is only partially set or is partially specified on an output array.
            object value = GetPropertyAccessor(propertySource).Value;
            string toolTip = "";
            // A null value means the selected objects disagree.
            if (value == null)
            {
                toolTip = PropertyPanelControl.Translator.Translate("MULTIPLE_VALUES", "ADDITIONAL_RESULT");
            }
            else if ((CheckedStates)value != CheckedStates.CS_False)
            {
                object val = null;
                foreach (object obj in propertySource.SelectedObjects)
                {
                    // Only the first selected object decides the direction and the tooltip.
                    val = obj;
                    break;
                }

                // Determine whether we have input, output, or both.
                LogPropertySpecifier.ParamDir dir = LogPropertySpecifier.GetDirection(val);
                AdditionalResult inResult = LogPropertySpecifier.GetInputResult(val);
                AdditionalResult outResult = LogPropertySpecifier.GetOutputResult(val);
                CheckedStates inLog = inResult.CheckedState;
                CheckedStates outLog = outResult.CheckedState;

                if (dir == LogPropertySpecifier.ParamDir.InOut)
                {
                    if ((inLog == CheckedStates.CS_True) && (outLog == CheckedStates.CS_False))
                        toolTip = PropertyPanelControl.Translator.Translate("LOG_INPUT_ONLY", "ADDITIONAL_RESULT");
                    else if ((outLog == CheckedStates.CS_True) && (inLog == CheckedStates.CS_False))
                        toolTip = PropertyPanelControl.Translator.Translate("LOG_OUTPUT_ONLY", "ADDITIONAL_RESULT");
                }

                // The partial-array note is appended after the input-only or output-only text,
                // separated by a newline.
                if ((dir & LogPropertySpecifier.ParamDir.Out) != 0 && outLog != CheckedStates.CS_False
                        && AdditionalResultsUtil.IsPartiallySpecifiedOutArray(outResult))
                {
                    string toolTipPortion = PropertyPanelControl.Translator.Translate("LOGGING_PARTIALLY_SPECIFIED_OUTPUT_ARRAY", "ADDITIONAL_RESULT");
                    MiscUtil.AppendWithSeparator(ref toolTip, toolTipPortion, "\n");
                }
            }

            if (!String.IsNullOrEmpty(toolTip))
                return toolTip;

            // When no special text applies, the base tooltip is used and may overwrite
            // showAtCursor.
            return base.GetToolTip(propertySource, out showAtCursor);
        }

        /// <summary>
        /// Overriden to determine if the specified property panel cell is enabled.  If this function returns false then the cell will be visibly disabled
        /// and reject all mouse clicks. The default implementation of this function returns true.
        /// </summary>
        public override bool GetEnabled(IPropertySource propertySource)
        {
            if (GetPropertyAccessor(propertySource).Value != null)
            {
                object val = null;
                foreach (object obj in propertySource.SelectedObjects)
                {
                    val = obj;
                    break;
                }

                // A parameter with no logging direction is disabled; a mixed selection, whose
                // value is null, skips this check.
                if (LogPropertySpecifier.GetDirection(val) == LogPropertySpecifier.ParamDir.None)
                    return false;
            }

            return base.GetEnabled(propertySource);
        }
    }
}
