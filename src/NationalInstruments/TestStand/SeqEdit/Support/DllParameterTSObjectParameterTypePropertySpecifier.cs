/*
 * Exposes a DLL parameter's TSObjectParameterType string, keyed by the StructType lookup string,
 * to the editing framework. The value is read from the instance and the default from the type
 * definition. Writes use a string cast, and undo goes through the base property-object value
 * helpers.
 */
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DllParameterTSObjectParameterTypePropertySpecifier : DllParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// StructType also appears among the extra lookup strings of the DLL Type and Category
        /// specifiers.
        /// </summary>
        public DllParameterTSObjectParameterTypePropertySpecifier()
            : base("StructType")
        {
        }

        public virtual object GetValue(object paramObject)
        {
            return GetDllParameter(paramObject).TSObjectParameterType;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return GetDllParameterType(paramObject).TSObjectParameterType;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            // newValue must be a string or null, and any other type throws InvalidCastException.
            GetDllParameter(paramObject).TSObjectParameterType = (string)newValue;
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
