using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    ///  This class implements the cell binder for the "Specification" property.
    /// </summary>
    internal class ParameterSpecificationCellBinder : ComboBoxPropertyPanelCellBinderEx
    {
        /// <summary>
        /// This tag in the Support.txt is used to lookup the command description for
        /// the edit operation performed.  The translated string is passed into the Description
        /// property for the TSCommand object.
        /// </summary>
        private const string CommandDescriptionTag = "EDIT_PARAMETER_SPECIFICATION";

        /// <summary>
        /// Keeps the panel reference so a change of Specification can refresh the whole property
        /// panel.
        /// </summary>
        public ParameterSpecificationCellBinder(ParameterSpecificationSpecifier specifier, ITranslator translator)
            : base(specifier, translator.Translate(CommandDescriptionTag))
        {
            // Cache a reference to the Property Panel Control.  This reference is used
            // when refreshing the PropertyPanelControl.
            this.PropertyPanelControl = specifier.SweepLoopParameterUserControl.PropertyPanelControl;

            // Non-default values are not highlighted, so neither Expression nor Session is shown
            // as special.
            HighlightNonDefaultValues = false;
        }
    }
}
