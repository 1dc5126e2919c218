/*
 * Supplies the combo-box cell that picks which attribute of a parameter's session is swept. Before
 * input-window creation and before every message, the item list is reloaded from the session
 * manager for the session named in the selected parameter row. The cell is enabled only while the
 * left control reports a valid session for the row.
 */
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using System.Collections.Generic;
using System.Linq;
using DNFormsPropertyPanelCellBinder = NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelCellBinder;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal class ParametricSweepSessionSweepableAttributeCellBinder : ComboBoxPropertyPanelCellBinder
    {
        public ParametricSweepSessionSweepableAttributeCellBinder(ParametricSweepSessionSweepableAttributePropertySpecifier specifier,
           ITranslator translator, SweepParameterConfigurationControl parentPanel)
            : base(specifier, translator.Translate(CommandDescriptionTag))
        {
            PropertyPanelControl = specifier.SweepLoopParameterUserControl.PropertyPanelControl;
            HighlightNonDefaultValues = false;
            // The list starts empty and fills only once a session and a session manager are
            // available.
            ComboBoxProperties.ComboBoxItems = new string[] { };

            mParentPanel = parentPanel;
        }

        private const string CommandDescriptionTag = "EDIT_SWEEPABLE_ATTRIBUTE_PARAMETER";
        private SweepParameterConfigurationControl mParentPanel;

        public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            UpdateProperties(propertySource);
            return base.CreateInputWindow(createStruct, propertySource);
        }
        public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
        {
            UpdateProperties(propertySource);
            base.MessageItem(ref msg, propertySource);
        }

        private void UpdateProperties(IPropertySource propertySource)
        {
            var parameterConfigurationControl = ((ParametricSweepSessionSweepableAttributePropertySpecifier)PropertySpecifier).SweepLoopParameterUserControl as ParametricSweepParameterConfigurationControl;
            // Reads the session name shown in the session column of the currently selected
            // parameter row.
            var session = parameterConfigurationControl.GetSelectedParameterColumnValue(ParametricSweepParametersUserControl.ColumnIds.kValueSession);
            // With no session name or no session manager, the previous item list is left
            // unchanged.
            if (!string.IsNullOrEmpty(session) && parameterConfigurationControl.LeftControl.SweepSessionManager != null)
            {
                List<SweepAttributeData> attributes =
                    parameterConfigurationControl.LeftControl.SweepSessionManager.GetSweepableAttributes(session);

                var items= new List<TSComboBoxItem>();
                // Each item shows the display name with units but stores the plain DisplayName.
                // That is the value
                // ParametricSweepSessionSweepableAttributePropertySpecifier.SetValue matches
                // against.
                items.AddRange(attributes.Select(item => new TSComboBoxItem(item.DisplayNameWithUnits, item.DisplayName)));
                ComboBoxProperties.ComboBoxItems = items;
            }
        }

        public override bool GetEnabled(IPropertySource propertySource)
        {
            // Enabled only when the left control reports a valid session for this row.
            return mParentPanel.LeftControl.IsValidSessionPresent(propertySource);
        }
    }
}
