/*
 * Binds the attribute-index cell to the parameter's "SessionSettings.AttributeIndex" Float64
 * property. SetValue converts the incoming value to a double before writing it.
 */
using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;
using DragonNet;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Property Specifier for session parameter data.
    /// </summary>
    internal class ParametricSweepSessionSweepableAttributeIndexPropertySpecifier : BasicPropertySpecifier
    {
        public ParametricSweepSessionSweepableAttributeIndexPropertySpecifier(SweepParameterConfigurationControl control)
            : base(control, "SessionSettings.AttributeIndex", Type.kNumber_Float64, true)
        {
        }

        public override void SetValue(object root, object newValue)
        {
            var value = Convert.ToDouble(newValue);
            (root as PropertyObject).SetValNumber("SessionSettings.AttributeIndex", 0, value);
        }
    }

}
