/*
 * Exposes a LabVIEWNXG parameter's DefaultValue as a read-only value for the property specifier
 * framework. GetValue reads DefaultValue from the parameter that GetLabVIEWNXGParameter resolves,
 * and IsEditable is always false.
 */
using System;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class LabVIEWNXGParameterDefaultValuePropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Passes null to the base instead of a property lookup string.
        /// </summary>
        public LabVIEWNXGParameterDefaultValuePropertySpecifier()
            : base(null) { }

        public virtual object GetValue(object paramObject)
        {
            return GetLabVIEWNXGParameter(paramObject).DefaultValue;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            // Returns null even though the parameter carries a DefaultValue, because the
            // specifier's own default is separate from the value that GetValue reads.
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
