using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This class handles the parameter sweep count property.
    /// </summary>
    internal class ParametricSweepCountExprCellBinder : BasicExprCellBinder
    {
        /// <summary>
        /// Sweep point count expression. It may be empty and is limited to the allowed sweep
        /// representations.
        /// </summary>
        internal ParametricSweepCountExprCellBinder(IPropertySpecifier propSpecifier,
                                                ParametricSweepParametersUserControl parentPanel)
            : base(propSpecifier, "EDIT_PARAMETER_SWEEP_POINTS", (int)ResultExpressionOptions.AllowEmpty, SweepLoopUtilities.AllowedSweepRepresentations, false,
                   parentPanel)
        {
        }
        /// <summary>
        /// A disabled, empty cell is drawn as a placeholder so it does not look like an editable
        /// blank cell. Editing contexts still get the real value.
        /// </summary>
        public override string GetStringValue(DragonNet.TIWValueArgs args, IPropertySource propertySource)
        {
            //We want to render a placeholder if the cell is not enabled and no value is present in the sweep count cell
            if (args.ValueContext == DragonNet.ValueContext.RenderValue && Enabled == false && string.IsNullOrEmpty(GetControlText(propertySource)))
            {
                return "---";
            }

            return base.GetStringValue(args, propertySource);
        }
    }
}
