/*
 * Combo box cell binder that flags a value not found among the combo box items. It also asks the
 * parameter currently selected in the parameters panel whether the chosen numeric type is
 * compatible. GetTextAttributes and GetToolTip both go through IsDataTypeCompatible. That method
 * turns the property value into the matching item's display text and hands it to the parameter's
 * compatibility invoker. The parameter is fetched from the panel manager on each call, so results
 * follow whichever parameter is selected at that moment.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class EnumDataTypeComboBoxPropertyPanelCellBinder : ComboBoxPropertyPanelCellBinder
    {
        /// <summary>
        /// Supplies the selected parameter; it is queried afresh on every compatibility check.
        /// </summary>
        private PropertyArrayPropertyPanelManager mParametersPanelManager;
        private ComboBoxCellBinderProperties mProperties = new ComboBoxCellBinderProperties();

        public EnumDataTypeComboBoxPropertyPanelCellBinder(PropertyArrayPropertyPanelManager parametersPanelManager, IPropertySpecifier propertySpecifier, string commandDescription)
            : base(propertySpecifier, commandDescription)
        {
            mParametersPanelManager = parametersPanelManager;
        }

        //-------------------------------------------------------------------------------------------
        /// <summary> Overridden get text style</summary>
        /// <param name="textAttr">The text style</param>
        /// <param name="propertySource">The property spec</param>
        //-------------------------------------------------------------------------------------------
        public override void GetTextAttributes(DragonNet.TIWTextAttributes textAttr, IPropertySource propertySource)
        {
            object propertyValue = GetPropertyAccessor(propertySource).Value;
            // Disabled panels, disabled cells and null values skip both checks and keep the base
            // styling.
            if (this.PropertyPanelControl.Enabled && this.GetEnabled(propertySource) && propertyValue != null)
            {
                string displayText, reasonNotCompatible;
                // The compatibility invoker runs only when the value matches an item, because of
                // short-circuiting. Either failure paints the text in InvalidValueColor.
                if (!FindItem(propertyValue, out displayText) || !IsDataTypeCompatible(propertySource, propertyValue, out reasonNotCompatible))
                {
                    textAttr.color = ComboBoxProperties.InvalidValueColor;
                }
            }

            // Called after the invalid color may have been set, so the base gets the already
            // adjusted attributes.
            base.GetTextAttributes(textAttr, propertySource);
        }
        private CommonCParameterAccessor GetParameterAccessor(IPropertySource propertySource)
        {
            // Because of the as cast, this is null when the selection is not a
            // CommonCParameterAccessor.
            return mParametersPanelManager.SelectedObjectAccessor as CommonCParameterAccessor;
        }

        protected bool IsDataTypeCompatible(IPropertySource propertySource, object propertyValue, out string reasonNotCompatible)
        {
            CommonCParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
            IPropertyValueAccessor propertyAccessor = GetPropertyAccessor(propertySource);
            reasonNotCompatible = string.Empty;

            string propValueString;
            // With no matching item, FindItem leaves propValueString as string.Empty, and that
            // empty text is what the invoker receives.
            FindItem(propertyValue, out propValueString);
            // The array carries in/out arguments. Slot 0 is the type text, and slot 1 starts as 0
            // and is read back after the call as the reason.
            object[] numericTypeParam = new object[] { propValueString, 0 };
            object result = parameterAccessor.NumericTypeParamIsCompatibleInvoker.Invoke(numericTypeParam);
            // If the invoker leaves slot 1 as the boxed 0 or stores any non-string, the reason
            // becomes null.
            reasonNotCompatible = numericTypeParam[1] as string;
            // A null result counts as incompatible.
            return (result != null && (bool)result);
        }

        protected override string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
        {
            showAtCursor = true;
            // The tip stays empty when the type is compatible, while showAtCursor is true in every
            // case.
            string tip = "";
            object propertyValue = GetPropertyAccessor(propertySource).Value;
            string error;
            if (!IsDataTypeCompatible(propertySource, propertyValue, out error))
            {
                tip = error;
            }
            return tip;
        }
    }
}
