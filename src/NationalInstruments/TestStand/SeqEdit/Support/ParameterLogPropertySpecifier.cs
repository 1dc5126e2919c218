/*
 * Exposes a sweep parameter's "Log" property to the property panel as a boolean by passing its
 * name and type to BasicPropertySpecifier.
 */
using System;


namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Properrty specifier for  Log flag
    /// </summary>
    class ParameterLogPropertySpecifier : BasicPropertySpecifier
    {
        public ParameterLogPropertySpecifier(SweepParameterConfigurationControl control)
            : base(control, "Log", Type.kBoolean, false)
        {
        }
    }
}
