using System.Linq;
using System.Windows.Forms.Design;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Property specifier for the LabVIEW parameter PassAsBinaryString property.
    /// </summary>
    public class LabVIEWParameterPassAsBinaryStringPropertySpecifier :
        LabVIEWParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LabVIEWParameterPassAsBinaryStringPropertySpecifier() :
            base("StrPass",
        "DisplayType")
        {
        }

        /// <summary>
        /// Gets the current value of this property from the given LabVIEW parameter argument object.
        /// </summary>
        /// <param name="paramObject">The property source object for the LabVIEW parameter argument. This is the same
        /// as an Argument property object for the argument.</param>
        /// <returns>The current value of the property.</returns>
        public virtual object GetValue(object paramObject)
        {
            // The current value comes from the step's argument object.
            LVParameter parameter = GetLabVIEWParameter(paramObject);
            return parameter.PassAsBinaryString;
        }

        /// <summary>
        /// Gets the default value of this property, which is the value to use when the property is not
        /// present in the given LabVIEW parameter's property source object.
        /// </summary>
        /// <param name="paramObject">The property source object for the LabVIEW parameter argument. This is the same
        /// as an Argument property object for the argument.</param>
        /// <returns>The property's default value.</returns>
        public virtual object GetDefaultValue(object paramObject)
        {
            // The default comes from the argument's type definition, not from the argument itself.
            // This lets the editor compare the two to show whether the step overrides the type.
            LVParameter parameter = GetLabVIEWParameterType(paramObject);
            return parameter.PassAsBinaryString;
        }

        /// <summary>
        /// Sets the given LabVIEW parameter's property to the specified value.
        /// </summary>
        /// <param name="paramObject">The property source object for the LabVIEW parameter argument. This is the same
        /// as an Argument property object for the argument. After this method returns, this property
        /// value should be the same as the newValue argument.</param>
        /// <param name="newValue">The new value to assign to the property.</param>
        public virtual void SetValue(object paramObject, object newValue)
        {
            LVParameter parameter = GetLabVIEWParameter(paramObject);
            // An unboxing cast: newValue must be a boxed bool. A null or any other type throws
            // here before the parameter is changed.
            bool value = (bool)newValue;
            parameter.PassAsBinaryString = value;
        }

        /// <summary>
        /// This function is used to determine whether this property can be edited. The method
        /// can check whether the step is disabled or whether the user is viewing results to determine
        /// whether the property should be editable.
        /// </summary>
        /// <param name="paramObject">The property source object for the LabVIEW parameter argument. This is the same
        /// as an Argument property object for the argument.</param>
        /// <returns>Return true if this property specifier can be edited.</returns>
        public virtual bool IsEditable(object paramObject)
        {
            // Editability is decided by the shared base check, so this property follows the same
            // step-level rules as the other editable specifiers.
            return IsPropertyEditable(paramObject);
        }

        /// <summary>
        /// Gets an object that represents the undo state of this property. For example, if the property is
        /// a string, the implementation should return a string.
        /// </summary>
        /// <param name="paramObject">The property source object. In this case, the Paramater object of the
        /// step is the property source object.</param>
        /// <returns>The object that represents the undo state.</returns>
        public virtual object GetStateForUndo(object paramObject)
        {
            // The undo state is just the boxed bool, so a restore is a plain SetValue with it.
            return GetValue(paramObject);
        }

        /// <summary>
        /// Uses the undo state object to restore the state of the property. This method is typically
        /// not called if UseUndoStateForRedo returns true. The implementation of this method should undo
        /// whatever needs to be done to restore the property to the state it was before the
        /// user made any changes.
        /// </summary>
        /// <param name="paramObject">The property source object. In this case, the Paramater object of the
        /// step is the property source object.</param>
        /// <param name="stateObject">The object returned from getStateForUndo that represents the
        /// undo state of this property.</param>
        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            // stateObject must be the value GetStateForUndo returned, because SetValue casts it to
            // bool.
            SetValue(paramObject, stateObject);
        }
    }
}
