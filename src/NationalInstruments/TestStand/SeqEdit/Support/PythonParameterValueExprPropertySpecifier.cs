using System.Linq;
using System.Windows.Forms.Design;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Property specifier for the Python parameter ValueExpr property.
    /// </summary>
    public class PythonParameterValueExprPropertySpecifier :
        PythonParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public PythonParameterValueExprPropertySpecifier() :
            base("ArgumentValue", "ArgumentDisplayValue")
        {
        }

        /// <summary>
        /// Gets the current value of this property from the given Python parameter argument object.
        /// </summary>
        /// <param name="paramObject">The property source object for the Python parameter argument.
        /// This is the same as an Argument property object for the argument.</param>
        /// <returns>The current value of the property.</returns>
        public virtual object GetValue(object paramObject)
        {
            // The expression is read through either "ArgumentValue" or "ArgumentDisplayValue".
            var parameter = GetPythonParameter(paramObject);
            return parameter.ValueExpr;
        }

        /// <summary>
        /// Gets the default value of this property, which is the value to use when the property is not
        /// present in the given Python parameter's property source object.
        /// </summary>
        /// <param name="paramObject">The property source object for the Python parameter argument.
        /// This is the same as an Argument property object for the argument.</param>
        /// <returns>The property's default value.</returns>
        public virtual object GetDefaultValue(object paramObject)
        {
            // The default expression comes from the type definition.
            var parameter = GetPythonParameterType(paramObject);
            return parameter.ValueExpr;
        }

        /// <summary>
        /// Sets the given Python parameter's property to the specified value.
        /// </summary>
        /// <param name="paramObject">The property source object for the Python parameter argument.
        /// This is the same as an Argument property object for the argument. After this method returns,
        /// this property value should be the same as the newValue argument.</param>
        /// <param name="newValue">The new value to assign to the property.</param>
        public virtual void SetValue(object paramObject, object newValue)
        {
            var parameter = GetPythonParameter(paramObject);
            // A null newValue passes this cast. A value that is not a string throws.
            var value = (string)newValue;
            parameter.ValueExpr = value;
        }

        /// <summary>
        /// This function is used to determine whether this property can be edited. The method
        /// can check whether the step is disabled or whether the user is viewing results to determine
        /// whether the property should be editable.
        /// </summary>
        /// <param name="paramObject">The property source object for the Python parameter argument.
        /// This is the same as an Argument property object for the argument.</param>
        /// <returns>Return true if this property specifier can be edited.</returns>
        public virtual bool IsEditable(object paramObject)
        {
            // Uses the shared base editability check.
            return IsPropertyEditable(paramObject);
        }

        /// <summary>
        /// Gets an object that represents the undo state of this property. For example, if the property is
        /// a string, the implementation should return a string.
        /// </summary>
        /// <param name="paramObject">The property source object.
        /// In this case, the Paramater object of the step is the property source object.</param>
        /// <returns>The object that represents the undo state.</returns>
        public virtual object GetStateForUndo(object paramObject)
        {
            // The undo state is a snapshot of the property object values, not only the expression
            // string. This captures anything else that changes with the expression.
            return GetPropertyObjectValues(paramObject);
        }

        /// <summary>
        /// Uses the undo state object to restore the state of the property. This method is typically
        /// not called if UseUndoStateForRedo returns true. The implementation of this method should undo
        /// whatever needs to be done to restore the property to the state it was before the
        /// user made any changes.
        /// </summary>
        /// <param name="paramObject">The property source object.
        /// In this case, the Paramater object of the step is the property source object.</param>
        /// <param name="stateObject">The object returned from getStateForUndo that represents the undo
        /// state of this property.</param>
        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            // stateObject must be the snapshot from GetStateForUndo.
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }
}
