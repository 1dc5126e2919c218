/*
 * Supplies the combo-box cell that chooses how a sweep parameter's points are spaced. The choice
 * list is rebuilt from the selected parameter on every input-window creation and every message, so
 * it follows the parameter's current strategy. Stored values are the operation strings from
 * ParametricSweepStrategyConstants. ConvertOpStringToScaleType turns those strings into ScaleType
 * values.
 */
using System.Collections.Generic;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using DNFormsPropertyPanelCellBinder = NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelCellBinder;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal class ParametricSweepParameterStepOperationCellBinder : ComboBoxPropertyPanelCellBinderEx
    {
        private ITranslator mTranslator;

        /// <summary>
        /// Values are implicit: Linear 0, Log 1, PointsPerDecade 2, PointPerOctave 3.
        /// </summary>
        public enum ScaleType : long
        {
            Linear,
            Log,
            PointsPerDecade,
            PointPerOctave
        }

        /// <summary>
        /// Any string not listed, including null, falls to the default and yields Linear.
        /// </summary>
        public static ScaleType ConvertOpStringToScaleType(string operation)
        {
            switch (operation)
            {
                case ParametricSweepStrategyConstants.mOperationLinear:
                    return ScaleType.Linear;
                case ParametricSweepStrategyConstants.mOperationLog:
                    return ScaleType.Log;
                case ParametricSweepStrategyConstants.mOperationPointsPerDecade:
                    return ScaleType.PointsPerDecade;
                case ParametricSweepStrategyConstants.mOperationPointsPerOctave:
                    return ScaleType.PointPerOctave;
                default:
                    return ScaleType.Linear;
            }
        }

        private const string CommandDescriptionTag = "EDIT_PARAMETER_DISTRIBUTION";

        /// <summary>
        /// The translator is kept because the item labels are translated each time the list is
        /// rebuilt, not once here.
        /// </summary>
        public ParametricSweepParameterStepOperationCellBinder(ParametricSweepParameterStepOperationPropertySpecifier specifier, ITranslator translator) : base(specifier, translator.Translate(CommandDescriptionTag))
        {
            mTranslator = translator;
            HighlightNonDefaultValues = false;
            PropertyPanelControl = specifier.SweepLoopParameterUserControl.PropertyPanelControl;
        }

        public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
        {
            // The list is replaced before the base class handles the message, so the base always
            // sees the choices for the current parameter.
            ComboBoxProperties.ComboBoxItems = GetComboBoxItems(propertySource);
            base.MessageItem(ref msg, propertySource);
        }

        public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            ComboBoxProperties.ComboBoxItems = GetComboBoxItems(propertySource);
            return base.CreateInputWindow(createStruct, propertySource);
        }

        /// <summary>
        /// Returns an empty list when no parameter is found, leaving the combo box without choices.
        /// Otherwise the order is Linear, then points per decade and per octave only for the
        /// StartStopNumPoints strategy, then geometric progression (stored as "Logarithmic").
        /// Example: under StartStopStep the list is Linear, Geometric progression.
        /// </summary>
        private IEnumerable<EnumerationItem> GetComboBoxItems(IPropertySource propertySource)
        {
            var itemList = new List<EnumerationItem>();
            PropertyObject parameter;
            string paramType;
            SweepLoopUtilities.GetParameterAndType(propertySource, out parameter, out paramType);

            if (parameter == null)
            {
                return itemList;
            }

            var strategyType = parameter.GetValString("ParameterStrategy", 0);

            itemList.Add(new EnumerationItem(mTranslator.Translate("LINEAR"), ParametricSweepStrategyConstants.mOperationLinear));
            if (strategyType == ParametricSweepStrategyConstants.mStrategyStartStopCount)
            {
                itemList.AddRange(new List <EnumerationItem>
                { new EnumerationItem(mTranslator.Translate("POINTS_PER_DECADE"), ParametricSweepStrategyConstants.mOperationPointsPerDecade),
                 new EnumerationItem(mTranslator.Translate("POINTS_PER_OCTAVE"), ParametricSweepStrategyConstants.mOperationPointsPerOctave)});
            }
            itemList.Add(new EnumerationItem(mTranslator.Translate("GEOMETRIC_PROGRESSION"), ParametricSweepStrategyConstants.mOperationLog));
            return itemList;
        }
    }
}
