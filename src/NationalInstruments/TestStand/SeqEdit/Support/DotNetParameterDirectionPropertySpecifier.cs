/*
 * Exposes a .NET parameter's Direction to the editing framework as a read-only property. GetValue
 * reads the value from the parameter, GetDefaultValue returns null, and IsEditable returns false
 * for every parameter.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DotNetParameterDirectionPropertySpecifier : DotNetParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Passes a null main lookup string to the base specifier.
        /// </summary>
        public DotNetParameterDirectionPropertySpecifier() : base(null)
        {
        }

        public virtual object GetValue(object paramObject)
        {
            // The parameter object is resolved by the inherited GetDotNetParameter helper.
            return GetDotNetParameter(paramObject).Direction;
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
