/*
 * Exposes a LabVIEWNXG parameter's ArrayDimensions as a read-only value for the property specifier
 * framework. GetValue reads ArrayDimensions from the parameter that GetLabVIEWNXGParameter
 * resolves, and IsEditable is always false.
 */
using System;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class LabVIEWNXGParameterArrayDimensionsPropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Passes null to the base instead of a property lookup string.
        /// </summary>
        public LabVIEWNXGParameterArrayDimensionsPropertySpecifier()
            : base(null) { }

        public virtual object GetValue(object paramObject)
        {
            return GetLabVIEWNXGParameter(paramObject).ArrayDimensions;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            // No default is defined for array dimensions, so callers get null for every parameter.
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
