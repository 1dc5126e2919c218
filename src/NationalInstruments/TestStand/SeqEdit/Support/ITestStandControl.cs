using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;


namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Specifies methods that are used to initialize TestStand controls.
	/// </summary>
	public interface ITestStandControl
    {
        #region Methods

        /// <summary>
        /// This method is called on TestStand controls to initialize their state.
        /// </summary>
        /// <param name="translator">Method used to translate strings appearing in a control.</param>
        /// <param name="initializationData">Data TestStand uses to initialize TestStand-specific data in a control.</param>
        void Initialize(ITranslator translator, ITestStandControlData initializationData);

        /// <summary>
        /// Used by TestStand to release all references it has to TestStand objects in a control.
        /// Called when either the control is being deconstructed or when it should release references
        /// to TestStand objects.  You may need to call this method if you are caching TestStand objects that
        /// have and may continue to change.
        /// </summary>
        void ReleaseTestStandReferences();
        #endregion // Methods
    }
}
