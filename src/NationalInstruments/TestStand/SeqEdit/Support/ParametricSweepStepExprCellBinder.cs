using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This class handles the parameter sweep step property.
    /// </summary>
    internal class ParametricSweepStepExprCellBinder : ParametricSweepExprCellBinderForIOSessionHandling
    {
        /// <summary>
        /// Step expression. It must not be empty and takes its valid types from StartExpr.
        /// </summary>
        internal ParametricSweepStepExprCellBinder(IPropertySpecifier propSpecifier,
                                                ParametricSweepParametersUserControl parentPanel)
            : base(propSpecifier, "EDIT_PARAMETER_STEP", allowEmpty: false, refreshRightPanel: false, valueIsArray: false, propertyToMimic: "StartExpr", parentPanel: parentPanel)
        {
        }
        /// <summary>
        /// Disabled and empty cells render the placeholder only while drawing. Other contexts get
        /// the stored text.
        /// </summary>
        public override string GetStringValue(DragonNet.TIWValueArgs args, IPropertySource propertySource)
        {
            //We want to render a placeholder if the cell is not enabled and no value is present in the step cell
            if (args.ValueContext == DragonNet.ValueContext.RenderValue && Enabled== false && string.IsNullOrEmpty(GetControlText(propertySource)))
            {
                return "---";
            }
            return base.GetStringValue(args, propertySource);
        }
    }
}
