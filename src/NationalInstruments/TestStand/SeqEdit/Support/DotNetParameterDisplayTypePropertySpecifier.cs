/*
 * Exposes a .NET parameter's DisplayType, keyed by the TypeName lookup string, to the editing
 * framework as a read-only property. GetValue reads the value from the parameter, there is no
 * default, and IsEditable returns false.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DotNetParameterDisplayTypePropertySpecifier : DotNetParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// TypeName is the main lookup string, and no extra lookup strings are given.
        /// </summary>
        public DotNetParameterDisplayTypePropertySpecifier() : base("TypeName")
        {
        }

        public virtual object GetValue(object paramObject)
        {
            // The parameter object is resolved by the inherited GetDotNetParameter helper.
            return GetDotNetParameter(paramObject).DisplayType;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            // No default is offered, so callers always get null.
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object paramObject)
        {
            // The property is read-only for every parameter object.
            return false;
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
    }
}
