/*
 * Supplies the combo-box cell that picks the channel of a parameter's swept session attribute. The
 * channel list comes from the session manager, keyed by the session of the selected parameter row
 * and by the attribute value read through the parent panel's SessionAttributeSpecifier. The list
 * therefore depends on what the attribute cell holds. It is reloaded on input-window creation and
 * on every message, and the cell is enabled only with a valid session.
 */
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using System.Collections.Generic;
using DNFormsPropertyPanelCellBinder = NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelCellBinder;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal class ParametricSweepSessionSweepableAttributeChannelCellBinder : ComboBoxPropertyPanelCellBinderEx
    {
        public ParametricSweepSessionSweepableAttributeChannelCellBinder(ParametricSweepSessionSweepableAttributeChannelPropertySpecifier specifier, ITranslator translator, ParametricSweepParameterConfigurationControl control) : base(specifier, translator.Translate(CommandDescriptionTag))
        {
            mParentPanel = control;
            PropertyPanelControl = specifier.SweepLoopParameterUserControl.PropertyPanelControl;
            HighlightNonDefaultValues = false;
            // Starts with one empty entry, so a blank channel can be shown before any session is
            // read.
            ComboBoxProperties.ComboBoxItems = new List<string> { "" };
        }

        private const string CommandDescriptionTag = "EDIT_SWEEPABLE_ATTRIBUTE_CHANNEL";
        private ParametricSweepParameterConfigurationControl mParentPanel;

        public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            UpdateProperties(propertySource);
            return base.CreateInputWindow(createStruct, propertySource);
        }

        public override bool GetEnabled(IPropertySource propertySource)
        {
            return mParentPanel.LeftControl.IsValidSessionPresent(propertySource);
        }

        public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
        {
            UpdateProperties(propertySource);
            base.MessageItem(ref msg, propertySource);
        }

        private void UpdateProperties(IPropertySource propertySource)
        {
            var session = (mParentPanel.LeftControl.SweepParameterConfigurationControl as ParametricSweepParameterConfigurationControl).GetSelectedParameterColumnValue(ParametricSweepParametersUserControl.ColumnIds.kValueSession);
            // The attribute value is read with "as string", so a non-string value is passed on as
            // null.
            var referenceString = (propertySource.GetPropertyAccessor(mParentPanel.SessionAttributeSpecifier).Value) as string;
            List<string> items = mParentPanel.LeftControl.SweepSessionManager.GetSessionChannels(session, referenceString);
            // The whole list is replaced with whatever the session manager returns for this
            // session and attribute pair.
            ComboBoxProperties.ComboBoxItems = items;
        }
    }
}
