/*
 * Fills the session combo box of a sweep parameter cell, rebuilding the item list before each
 * message to the cell and before its input window is created. The choices therefore follow the
 * sessions that the session manager reports for the sequence in the current edit context. The
 * first entry is a translated prompt whose value is an empty string. Each session after it shows
 * its extended name and carries its ID as the value.
 */
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    class ParameterSessionCellBinder : VariableComboBoxPropertyPanelCellBinder
    {
        /// <summary>
        /// Parent control that supplies the translator, the session manager and the edit context's
        /// sequence.
        /// </summary>
        private SweepParametersControl mParentControl;

        public ParameterSessionCellBinder(SweepParametersControl parentControl, IPropertySpecifier propertySpecifier, string commandDescription)
            : base(propertySpecifier, commandDescription)
        {
            mParentControl = parentControl;
        }

        public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
        {
            // The items are reassigned before delegating, so the base class works from the current
            // session list instead of one built earlier.
            ComboBoxProperties.ComboBoxItems = GetComboBoxItems();
            base.MessageItem(ref msg, propertySource);
        }

        public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct, IPropertySource propertySource)
        {
            ComboBoxProperties.ComboBoxItems = GetComboBoxItems();
            return base.CreateInputWindow(createStruct, propertySource);
        }

        private IEnumerable<TSComboBoxItem> GetComboBoxItems()
        {
            List<TSComboBoxItem> sessionComboBoxItems = new List<TSComboBoxItem>
            {
                new TSComboBoxItem(mParentControl.Translator.Translate("SELECT_SESSION"), string.Empty)
            };

            sessionComboBoxItems.AddRange(mParentControl.SweepSessionManager.GetSessions(mParentControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext.Sequence).Select(item => new TSComboBoxItem(item.ExtendedName, item.ID)));

            return sessionComboBoxItems;
        }
    }
}
