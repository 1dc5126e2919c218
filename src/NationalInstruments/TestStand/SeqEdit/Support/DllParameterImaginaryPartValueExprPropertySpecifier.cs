/*
 * Exposes the expression for a DLL parameter's imaginary part, stored under the ArgValImag lookup
 * string, as an editable string property. The value is read from the instance and the default from
 * the type definition. Writes use a string cast, and undo goes through the base property-object
 * value helpers.
 */
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DllParameterImaginaryPartValueExprPropertySpecifier : DllParameterPropertySpecifier, IPropertySpecifier
    {
        public DllParameterImaginaryPartValueExprPropertySpecifier()
            : base("ArgValImag")
        {
        }

        public virtual object GetValue(object paramObject)
        {
            return GetDllParameter(paramObject).ImaginaryPartValueExpr;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return GetDllParameterType(paramObject).ImaginaryPartValueExpr;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            // newValue must be a string or null, and any other type throws InvalidCastException.
            GetDllParameter(paramObject).ImaginaryPartValueExpr = (string)newValue;
        }

        public virtual bool IsEditable(object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            // Undo captures the snapshot from the base helper rather than only the string returned
            // by GetValue.
            return GetPropertyObjectValues(paramObject);
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }
}
