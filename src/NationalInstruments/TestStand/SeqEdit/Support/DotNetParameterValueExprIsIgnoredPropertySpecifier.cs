/*
 * Exposes a DotNet parameter's ValueExprIsIgnored as a read-only value for the property specifier
 * framework. GetValue reads it from the object that GetDotNetParameter yields, GetDefaultValue
 * returns null, and IsEditable is always false.
 */
using System;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DotNetParameterValueExprIsIgnoredPropertySpecifier : DotNetParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Passes null to the base instead of a property lookup string.
        /// </summary>
        public DotNetParameterValueExprIsIgnoredPropertySpecifier()
            : base(null) { }

        public virtual object GetValue(object paramObject)
        {
            // paramObject must be a DotNetParameter, because any other object makes the as-cast
            // yield null and this read throw NullReferenceException.
            return GetDotNetParameter(paramObject).ValueExprIsIgnored;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object paramObject)
        {
            return false;
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
