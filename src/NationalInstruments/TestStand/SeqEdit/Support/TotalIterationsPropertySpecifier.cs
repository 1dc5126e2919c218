/*
 * Shows a step's total iteration count as read-only text. It builds a parameterized input record
 * stream from the step's Parameters property in the current edit context and applies the step's
 * Permute flag. It then reports the translated "unbounded" text for an infinite stream, or
 * otherwise the record count. Any exception while building or counting leaves the translated
 * "cannot evaluate" text as the result.
 */
using System;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Properrty specifier for Total Iterations property
    /// </summary>
    class TotalIterationsPropertySpecifier : ReadOnlyPropertySpecifier
    {
        public TotalIterationsPropertySpecifier(SweepParametersControl control) : base(control)
        {
        }

        public override object GetValue(object root)
        {
            // Fallback value, returned unchanged if any later call throws.
            string value = Translator.Translate("CANNOT_EVALUATE");
            PropertyObject step = (PropertyObject) root;
            SequenceContext seqContext = mControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext;
            PropertyObject parameters = step.GetPropertyObject(SweepConstants.SessionParametersName, 0);
            bool permute = step.GetValBoolean("Permute", 0);

            try
            {
                ParameterizedInputRecordStream parameterizedInputRecordStream = Engine.Utility.CreateParameterizedInputRecordStreamFromParameters(seqContext, parameters);
                // Permute is applied before IsInfinite and Count are read, so the reported figure
                // reflects it.
                parameterizedInputRecordStream.Permute = permute;
                value = parameterizedInputRecordStream.IsInfinite ? Translator.Translate("UNBOUNDED") : parameterizedInputRecordStream.Count.ToString();
            }
            catch (Exception)
            {
            }

            return value;
        }
    }
}
