/*
 * Exposes a .NET parameter's DisposeObject flag, keyed by the CallDispose lookup string, as an
 * editable bool property. The value is read from the instance and the default from its type
 * definition. Unlike the property-object snapshots of the DLL specifiers, undo here stores just
 * the bool returned by GetValue and replays it through SetValue.
 */
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DotNetParameterDisposeObjectPropertySpecifier : DotNetParameterPropertySpecifier, IPropertySpecifier
    {

        public DotNetParameterDisposeObjectPropertySpecifier() : base("CallDispose")
        {
        }

        public virtual object GetValue(object paramObject)
        {
            return GetDotNetParameter(paramObject).DisposeObject;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            // The default comes from the parameter's type definition through the inherited
            // GetDotNetParameterType helper.
            return GetDotNetParameterType(paramObject).DisposeObject;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            // newValue must unbox to bool, and a null newValue throws.
            GetDotNetParameter(paramObject).DisposeObject = (bool)newValue;
        }

        public virtual bool IsEditable(object paramObject)
        {
            // Defers to the base IsPropertyEditable and adds no rule of its own.
            return IsPropertyEditable(paramObject);
        }


        public virtual object GetStateForUndo(object paramObject)
        {
            // The undo state is just the boxed current flag, so restoring it is a plain SetValue
            // call.
            return GetValue(paramObject);
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            SetValue(paramObject, stateObject);
        }
    }
}
