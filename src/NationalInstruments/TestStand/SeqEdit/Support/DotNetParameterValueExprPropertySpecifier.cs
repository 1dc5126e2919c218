/*
 * Makes a DotNet parameter's ValueExpr editable. It reads and writes the expression string on the
 * parameter instance, takes the default from the type definition, and lets the base decide whether
 * it can be edited.
 */
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DotNetParameterValueExprPropertySpecifier : DotNetParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// ArgVal is the primary lookup string and ArgDisplayVal the extra one. Both go through the
        /// params constructor, which passes ignoreCase as false.
        /// </summary>
        public DotNetParameterValueExprPropertySpecifier()
            : base("ArgVal", "ArgDisplayVal") { }

        public virtual object GetValue(object paramObject)
        {
            return GetDotNetParameter(paramObject).ValueExpr;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return GetDotNetParameterType(paramObject).ValueExpr;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            // The string cast lets null pass through to ValueExpr, but a non-string value throws
            // InvalidCastException.
            GetDotNetParameter(paramObject).ValueExpr = (string)newValue;
        }

        public virtual bool IsEditable(object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            // Undo saves and restores the property object's values through the base helpers, not
            // only the string that GetValue returns.
            return GetPropertyObjectValues(paramObject);
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }
}
