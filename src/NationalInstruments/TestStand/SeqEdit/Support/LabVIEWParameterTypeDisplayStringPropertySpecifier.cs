using System;
using System.Linq;
using System.Windows.Forms.Design;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Property specifier for the LabVIEW parameter TypeDisplayString property.
    /// </summary>
    public class LabVIEWParameterTypeDisplayStringPropertySpecifier :
        LabVIEWParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public LabVIEWParameterTypeDisplayStringPropertySpecifier() :
            base("DisplayType")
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
            // The type display string is read from the step's argument object.
            LVParameter parameter = GetLabVIEWParameter(paramObject);
            return parameter.TypeDisplayString;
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
            // No default is supplied for the type display string, so callers get null.
            return null;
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
            throw new System.Exception("The method or operation is not implemented.");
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
            // The type display string is always reported as read-only by this specifier.
            return false;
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
            throw new System.Exception("The method or operation is not implemented.");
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
            throw new System.Exception("The method or operation is not implemented.");
        }
    }
}
