/*
 * Exposes a DLL parameter's Type, a CommonCParameterTypes value, to the editing framework. The
 * current value comes from the instance and the default from its type definition, and undo goes
 * through the base property-object value helpers. It mirrors CVIParameterTypePropertySpecifier for
 * DLL parameters.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DllParameterTypePropertySpecifier : DllParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Uses the same five lookup strings as the CVI Type specifier.
        /// </summary>
        public DllParameterTypePropertySpecifier()
            : base("NumType", new string[] { "ObjType", "StructType", "StrPass", "Flags" })
        {
        }

        public virtual object GetValue(object paramObject)
        {
            return GetDllParameter(paramObject).Type;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return GetDllParameterType(paramObject).Type;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            // A null newValue throws on unboxing to CommonCParameterTypes.
            GetDllParameter(paramObject).Type = (CommonCParameterTypes)newValue;
        }

        public virtual bool IsEditable(object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            return GetPropertyObjectValues(paramObject);
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }
}
