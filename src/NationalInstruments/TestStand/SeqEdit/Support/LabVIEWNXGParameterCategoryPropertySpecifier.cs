/*
 * Exposes a LabVIEWNXG parameter's Category as a read-only value for the property specifier
 * framework. GetValue reads Category from the parameter that GetLabVIEWNXGParameter resolves,
 * GetDefaultValue returns null, and IsEditable is always false.
 */
using System;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class LabVIEWNXGParameterCategoryPropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Passes two lookup strings, Type and ArrayType, to the base, so this one specifier is
        /// tied to both property names.
        /// </summary>
        public LabVIEWNXGParameterCategoryPropertySpecifier()
            : base("Type", "ArrayType") { }

        public virtual object GetValue(object paramObject)
        {
            return GetLabVIEWNXGParameter(paramObject).Category;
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
