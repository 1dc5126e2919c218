using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Methods and properties used to translate strings appearing in a control. 
    /// </summary>
    public interface ITranslator
    {
        #region Methods

        /// <summary>
        /// Translates string that requires a resource string category for processing.
        /// </summary>
        /// <param name="text">Specifies the resource string to translate.</param>
        /// <param name="resourceStringCategory">Specifies the category of the resource string to translate.</param>
        String Translate(String text, string resourceStringCategory);

        /// <summary>
        /// Translates strings that do not require a resource string category for processing.
        /// </summary>
        /// <param name="text">Specifies the resource string to translate.</param>
        String Translate(String text);

        #endregion // Methods

        #region Properties

        /// <summary>
        /// Returns a string that indicates the category of resource string used by the control.
        /// </summary>
        String ResourceStringCategory { get; }
         #endregion // Properties
    }
}
