/*
 * Exposes a DLL parameter's Category to the parameter-editing framework. The current value comes
 * from the parameter instance and the default from its type definition. Undo state is captured and
 * restored through the base property-object value helpers.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DllParameterCategoryPropertySpecifier : DllParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Category is keyed by the Type lookup string plus six related ones.
        /// </summary>
        public DllParameterCategoryPropertySpecifier()
            : base("Type", new string[] { "NumPass", "ArgDisplayVal", "NumType", "StructType", "ArrayDimensionsSize", "Flags" })
        {
        }

        public virtual object GetValue(object paramObject)
        {
            return GetDllParameter(paramObject).Category;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return GetDllParameterType(paramObject).Category;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            // newValue must unbox to DllParameterCategories, and a null newValue throws.
            GetDllParameter(paramObject).Category = (DllParameterCategories)newValue;
        }

        public virtual bool IsEditable(object paramObject)
        {
            // Defers to the base IsPropertyEditable and adds no rule of its own.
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
