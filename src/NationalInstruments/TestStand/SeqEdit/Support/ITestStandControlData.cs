using NationalInstruments.TestStand.Interop.API;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Data that TestStand uses to initialize TestStand-specific data on a control.
    /// </summary>
    /// <remarks>
    /// You can call the methods and get the properties on ITestStandControlData to retrieve running values. You 
    /// should not cache the values of Engine, ParentForm, or SelectedObjects because doing so might result in a memory 
    /// leak or cause the control to use stale data.
    /// </remarks>
    public interface ITestStandControlData
    {
        #region Properties

        /// <summary>
        /// Returns the Engine.
        /// </summary>
        Engine Engine { get; }

        /// <summary>
        /// Specifies the location of the dialog box.
        /// </summary>
        Form ParentForm { get; }
        
        /// <summary>
        /// Returns the property source.
        /// </summary>
        IPropertySource PropertySource { get; }
        #endregion // Properties
    }
}
