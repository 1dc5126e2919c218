/*
 * Makes a DotNet parameter's UseDefaultValue flag editable through the property specifier
 * framework. The value is read from and written to the parameter instance, and the default comes
 * from its type definition through GetDotNetParameterType. The base IsPropertyEditable decides
 * whether it can be edited.
 */
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DotNetParameterUseDefaultValuePropertySpecifier : DotNetParameterPropertySpecifier, IPropertySpecifier
    {
        public DotNetParameterUseDefaultValuePropertySpecifier()
            : base("IsOptional") { }

        public virtual object GetValue(object paramObject)
        {
            return GetDotNetParameter(paramObject).UseDefaultValue;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return GetDotNetParameterType(paramObject).UseDefaultValue;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            // newValue must be a boxed bool. Unboxing null throws NullReferenceException, and any
            // other type throws InvalidCastException.
            GetDotNetParameter(paramObject).UseDefaultValue = (bool)newValue;
        }

        public virtual bool IsEditable(object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            // The undo snapshot is just the current bool, which RestoreStateForUndo writes back
            // through SetValue.
            return GetValue(paramObject);
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            SetValue(paramObject, stateObject);
        }
    }
}
