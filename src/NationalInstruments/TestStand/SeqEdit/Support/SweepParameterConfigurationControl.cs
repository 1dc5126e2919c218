using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.Controls.OcxControls;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// The type descriptor provider lets the designer open subclasses of this abstract control by
    /// describing it as a plain UserControl.
    /// </summary>
    [System.ComponentModel.TypeDescriptionProvider(typeof(NationalInstruments.TestStand.TSUtils.AbstractControlDescriptionProvider<SweepParameterConfigurationControl, UserControl>))]
    public abstract class SweepParameterConfigurationControl : UserControl
    {
        /// <summary>
        /// Enables child classes to update the Faceplate and all of the dragon controls in the step settings panel
        /// </summary>
        /// <param name="doDelayRefresh">Delays updating the faceplate until the final update of the panel in the case that multiple updates are happening</param>
        internal abstract void InvalidatedAndRefreshStepSettings(bool doDelayRefresh);

        /// <summary>
        /// This method is responsible for refreshing the formatting applied to the step settings panel.
        /// </summary>
        public abstract void RefreshAppearance();

        /// <summary>
        /// This returns the right side PropertyPanelControl
        /// </summary>
        public abstract PropertyPanelControl PropertyPanelControl { get; }

        /// <summary>
        /// The left-hand parameter list; specifiers reach the step settings panel and edit context
        /// through it.
        /// </summary>
        internal abstract SweepParametersControl LeftControl { get; }
    }
}
