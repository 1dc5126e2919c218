/*
 * Supplies the expression cell for a session parameter's export variable, mimicking
 * "SessionSettings.ExportVariable" with empty values allowed and any representation. The cell is
 * enabled only while the left control reports a valid session. Evaluation types are narrowed from
 * the selected parameter, falling back to all types when the parameter or its type cannot be
 * resolved.
 */
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal class ParametricSweepSessionSweepableAttributeVariableCellBinder : BasicExprMimicCellBinder
    {
        public ParametricSweepSessionSweepableAttributeVariableCellBinder(SweepParametersControl control, IPropertySpecifier propertySpecifier, ITranslator translator, ParametricSweepParameterConfigurationControl parentPanel)
            : base(control, propertySpecifier, translator.Translate(CommandDescriptionTag), (int)ResultExpressionOptions.AllowEmpty,
            ANY_REPRESENTATION, "SessionSettings.ExportVariable", true)
        {
            mParentPanel = parentPanel;
        }

        private const string CommandDescriptionTag = "EDIT_PARAMETER_VARIABLE";
        private ParametricSweepParameterConfigurationControl mParentPanel;

        public override bool GetEnabled(IPropertySource propertySource)
        {
            return mParentPanel.LeftControl.IsValidSessionPresent(propertySource);
        }

        protected override void OnGetEvaluationArgs(GetEvaluationArgsEventArgs e)
        {
            string paramType;
            PropertyObject parameter;
            SweepLoopUtilities.GetParameterAndType(e.PropertySource, out parameter, out paramType);

            if (paramType == null || parameter == null)
            {
                // A flags value of -1 sets every bit, accepting any evaluation type when the
                // parameter cannot be resolved.
                e.EvaluationArgs.ValidEvaluationTypes.PropertyValueTypeFlags = -1; // all types
                return;
            }

            // Unlike the IO-session expression binder, this passes a scalar value, no mimic
            // property and a session flag of true whatever the parameter type is.
            e.EvaluationArgs.ValidEvaluationTypes = SweepLoopUtilities.GetValidEvaluationTypesForParameter(parameter, mParentPanel.LeftControl.CtrlSequenceContext,
                false, string.Empty, true);
        }
    }
}
