using System;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    class ParameterLogCellBinder : CheckBoxPropertyPanelCellBinder
    {
         /// <summary>
        /// This tag in the Support.txt is used to lookup the command description for
        /// the edit operation performed.  The translated string is passed into the Description
        /// property for the TSCommand object.
        /// </summary>
        private const string CommandDescriptionTag = "EDIT_PARAMETER_LOG";

        /// <summary>
        /// Subscribes when the checkbox control is created, because the committed-value event is
        /// only reachable on that control.
        /// </summary>
        public ParameterLogCellBinder(ParameterLogPropertySpecifier specifier, ITranslator translator)
            : base(specifier, translator.Translate(CommandDescriptionTag))
        {
            ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(this.ControlCreatedHandler);
        }

        /// <summary>
        /// Assumes the created control is a TSCheckBox.
        /// </summary>
        private void ControlCreatedHandler(object sender, ControlCreatedEventArgs e)
        {
            (e.Control as TSCheckBox).CommittedValue += new EventHandler(ComittedValueHandler);
        }

        /// <summary>
        /// Called when the TSCheckBox sends it's committed value event.
        /// </summary>
        protected void ComittedValueHandler(object sender, System.EventArgs e)
        {
            (PropertySpecifier as BasicPropertySpecifier).InvalidatedAndRefreshParameterPanel();
        }
    }
}
