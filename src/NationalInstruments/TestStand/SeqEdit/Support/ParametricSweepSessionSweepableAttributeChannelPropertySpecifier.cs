/*
 * Binds the channel cell to the parameter's "SessionSettings.Channel" string property, relying
 * entirely on the base specifier's behavior.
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
    internal class ParametricSweepSessionSweepableAttributeChannelPropertySpecifier: BasicPropertySpecifier
    {
        public ParametricSweepSessionSweepableAttributeChannelPropertySpecifier(SweepParameterConfigurationControl control)
            : base(control, "SessionSettings.Channel", Type.kString, true)
        {
        }
    }
}
