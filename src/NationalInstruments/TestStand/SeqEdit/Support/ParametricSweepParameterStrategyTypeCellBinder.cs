/*
 * Supplies the combo-box cell that marks a sweep parameter as static or dynamic. Its two items
 * have translated labels and store the constant values "Static" and "Dynamic". Because the choices
 * do not depend on the parameter, the list is built once in the constructor and never refreshed.
 */
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using DNFormsPropertyPanelCellBinder = NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelCellBinder;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal class ParametricSweepParameterStrategyTypeCellBinder : ComboBoxPropertyPanelCellBinderEx
    {
        public ParametricSweepParameterStrategyTypeCellBinder(ParametricSweepParameterStrategyTypePropertySpecifier specifier, ITranslator translator) : base(specifier, translator.Translate(CommandDescriptionTag))
        {
            // We want to make the choices Static and Dynamic localizable.
            var items = new EnumerationItem[]
            {
                new EnumerationItem(translator.Translate("PARAMETER_STRATEGY_TYPE_STATIC"), ParametricSweepStrategyConstants.mStaticParamType),
                new EnumerationItem(translator.Translate("PARAMETER_STRATEGY_TYPE_DYNAMIC"), ParametricSweepStrategyConstants.mDynamicParamType)
            };
            // Labels are localized, while the stored values stay the untranslated constants that
            // other code compares against.
            ComboBoxProperties.ComboBoxItems = items;
            PropertyPanelControl = specifier.SweepLoopParameterUserControl.PropertyPanelControl;
            HighlightNonDefaultValues = false;
        }

        private const string CommandDescriptionTag = "EDIT_PARAMETER_STRATEGY_MODE";
    }
}
