/*
 * Combo box cell binder that checks a value against the enum type of the parameter selected in the
 * parameters panel. Text is painted in InvalidValueColor when the value matches no combo box item
 * or fails that check. IsEnumTypeCompatible consults the parameter's compatibility invoker only
 * when the parameter has a non-empty enum type name, and otherwise reports compatible. GetToolTip
 * shows the invoker's reason text when the check fails. The selected parameter is fetched from the
 * panel manager on every call.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class EnumEnumTypeComboBoxPropertyPanelCellBinder : ComboBoxPropertyPanelCellBinder
    {
        /// <summary>
        /// Queried on each check, so results track the parameter selected at that time.
        /// </summary>
        private PropertyArrayPropertyPanelManager mParametersPanelManager;
        private ComboBoxCellBinderProperties mProperties = new ComboBoxCellBinderProperties();

        public EnumEnumTypeComboBoxPropertyPanelCellBinder(PropertyArrayPropertyPanelManager parametersPanelManager, IPropertySpecifier propertySpecifier, string commandDescription)
            : base (propertySpecifier, commandDescription)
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
                // The enum check runs only for values that match an item, because of
                // short-circuiting.
                if (!FindItem(propertyValue, out displayText) || !IsEnumTypeCompatible(propertySource, propertyValue, out reasonNotCompatible))
                {
                    textAttr.color = ComboBoxProperties.InvalidValueColor;
                }
            }

            base.GetTextAttributes(textAttr, propertySource);
        }
        private static bool IsEnumParam(CommonCParameterAccessor parameterAccessor)
        {
            // The as cast makes a non-string name count as null.
            string enumType = parameterAccessor.EnumTypeNameAccessor.Value as string;
            // Both null and "" mean the parameter is not an enum parameter.
            return enumType != null && enumType.Length > 0;
        }

        private CommonCParameterAccessor GetParameterAccessor(IPropertySource propertySource)
        {
            // Because of the as cast, this is null when the selection is not a
            // CommonCParameterAccessor.
            return mParametersPanelManager.SelectedObjectAccessor as CommonCParameterAccessor;
        }

        protected bool IsEnumTypeCompatible(IPropertySource propertySource, object propertyValue, out string reasonNotCompatible)
        {
            CommonCParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
            IPropertyValueAccessor propertyAccessor = GetPropertyAccessor(propertySource);
            reasonNotCompatible = string.Empty;
            // For a parameter without an enum type name, the invoker is not called and the method
            // returns true with an empty reason.
            if (IsEnumParam(parameterAccessor))
            {
                string propValueString;
                // With no matching item, propValueString stays string.Empty.
                FindItem(propertyValue, out propValueString);
                // Slot 0 carries the enum text in, and slot 1 starts as 0 and returns the reason.
                object[] enumTypeParam = new object[] { propValueString, 0 };
                object result = parameterAccessor.EnumTypeParamIsCompatibleInvoker.Invoke(enumTypeParam);
                // If the invoker leaves slot 1 as the boxed 0 or stores a non-string, the reason
                // becomes null.
                reasonNotCompatible = enumTypeParam[1] as string;
                // A null result from the invoker is treated as incompatible.
                return (result != null && (bool)result);
            }
            return true;
        }

        protected override string GetToolTip(IPropertySource propertySource, out bool showAtCursor)
        {
            showAtCursor = true;
            // The tip stays empty for compatible values and for non-enum parameters.
            string tip = "";            
            object propertyValue = GetPropertyAccessor(propertySource).Value;
            string error;
            // This check runs even for a null value or an unmatched value, unlike
            // GetTextAttributes.
            if (!IsEnumTypeCompatible(propertySource, propertyValue, out error))
            {   
                tip = error;
            }
            return tip;
        }
    }
}
