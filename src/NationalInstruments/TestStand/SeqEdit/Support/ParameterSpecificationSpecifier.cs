
/*
 * Writes a sweep parameter's Specification string and keeps the owning step's NumberOfIOSessions
 * count in line with it. Moving into "Session" adds one, moving out of it subtracts one, and any
 * other change leaves the count alone. The count is adjusted before the base class stores the new
 * value, because the comparison needs the old value, which is still on the parameter.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Properrty specifier for step Specification
    /// </summary>
    internal class ParameterSpecificationSpecifier : BasicPropertySpecifier
    {
        public ParameterSpecificationSpecifier(SweepParameterConfigurationControl control) : base(control, "Specification", Type.kString, true)
        {
        }

        public override void SetValue(object root, object newValue)
        {
            ProcessSessionCount(root, newValue);

            base.SetValue(root, newValue);
        }

        private void ProcessSessionCount(object root, object newValue)
        {
            // Parent.Parent climbs from the parameter to the step that holds the session count.
            NationalInstruments.TestStand.Interop.API.PropertyObject sweepStep = ((NationalInstruments.TestStand.Interop.API.PropertyObject)root).Parent.Parent;
            string currentSpecsVal = (string)GetValue(root);
            string newSpecsVal = (string)newValue;


            // Example: "Session" to "Expression" decrements and returns; "Expression" to "Session"
            // increments; "Session" to "Session" matches neither test and changes nothing.
            if (SweepConstants.Spec_Session == currentSpecsVal && SweepConstants.Spec_Session != newSpecsVal)
            {
                ModifySessionCount(sweepStep, false);
                return;
            }

            if (SweepConstants.Spec_Session == newSpecsVal && SweepConstants.Spec_Session != currentSpecsVal)
            {
                ModifySessionCount(sweepStep, true);
            }
        }

        internal static void ModifySessionCount(NationalInstruments.TestStand.Interop.API.PropertyObject step, bool increment)
        {
            // Steps that lack the NumberOfIOSessions property are left untouched.
            if (SweepLoopParametersUserControl.IsNumberOfSessionsPropertyPresent(step))
            {
                double numOfSessions = step.GetValNumber("NumberOfIOSessions", 0);
                if (!increment)
                {
                    numOfSessions--;
                }
                else
                {
                    numOfSessions++;
                }
                step.SetValNumber("NumberOfIOSessions", 0, numOfSessions);
            }
        }
    }
}
