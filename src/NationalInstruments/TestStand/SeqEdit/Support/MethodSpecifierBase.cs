using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;


namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This is a base class that specifiers to provide better parent validation
    /// for Step property methods such as Enabled, Breakpoint, etc
    /// </summary>
    public abstract class StepMethodSpecifierBase
    {
        #region Protected Methods

        /// <summary>
        /// Gets the step from the selected object property object.
        /// </summary>
        /// <param name="stepObject">The selected object property object from which to retrieve the step.</param>
        /// <returns>The step, if the <paramref name="stepObject"/> is a step, null, otherwise.</returns>
        protected Step GetStep(PropertyObject stepObject)
        {
            // Returns null for non-step objects, so callers that dereference the result assume a
            // step was selected.
            return stepObject as Step;
        }

        /// <summary>
        /// The object storing the current state prior to calling <see cref="M:Invoke">Invoke</see>.
        /// <remarks>By default this method does a deep clone of the property object passed.
        /// Override this if the specifier should undo/redo/ behave differently.
        /// </remarks>
        /// </summary>
        /// <param name="stepObject">The object from which the state needs to be extracted for undo operation</param>
        /// <param name="arguments">The data that is relevant to the subclass implementation.</param>
        /// <returns>The object storing the state. This object will be passed back in RestoreStateForUndo and used
        /// as stateObject. </returns>
        public virtual object GetStateForUndo(PropertyObject stepObject, object[] arguments)
        {
            return ClonePropertyObject(stepObject);
        }

        /// <summary>
        /// Restores the object to the state before <see cref="M:Invoke">Invoke</see> was called.
        /// <remarks>By default this method does a in place replacement of the stepObject. In case of arrays
        /// in-place replacement of the stepObject where the stateObject is a clone of the array processed in GetStateForUndo
        /// might lead to lose the identities of the property objects making the actual undo-restoration futile and will not reflect in the UI.
        /// Hence make sure to override to replace the actual array property with the cloned property in this method.
        /// </remarks>
        /// </summary>
        /// <param name="stepObject">The property object to which the restoration needs to be performed.</param>
        /// <param name="stateObject">The property object that was stored during undo operation.</param>
        public virtual void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
        {
            // By default we allow an in place replace of stepObject. Override if 
            // your specifier does not abide by this rule...
            ReplacePropertyObject(stepObject, stateObject as PropertyObject);
        }

        /// <summary>
        /// Override this if your specifier would like to use the undo state to restore the 
        /// same during the redo operation as well. This will avoid the invoking the method again while redoing operation.
        /// <remarks>If your implementation of <see cref="RestoreStateForUndo"/> does an inplace replacement of property by assignment '=',
        /// You should probably override this method and return true so that you use the undo state after the first invoke.</remarks>
        /// </summary> 
        /// <returns>True if the specifier performs inplace modification of the selected object and 
        /// False if the specifier does not provide an inplace replacement methodology.</returns>
        public virtual bool UseUndoStateForRedo()
        {
            return false;
        }

        /// <summary>
        /// delegates to <see cref="PropertySpecifierBase.ClonePropertyObject"/>
        /// </summary>
        /// <param name="propertyObject">The source property object</param>
        /// <returns>The clone object</returns>
        protected object ClonePropertyObject(PropertyObject propertyObject)
        {
            return PropertySpecifierBase.ClonePropertyObject(propertyObject);
        }

        /// <summary>
        /// delegates to <see cref="PropertySpecifierBase.ReplacePropertyObject"/>
        /// </summary>
        /// <param name="propertyObject">The source property object</param>
        /// <param name="replacement">The replacement property object</param>
        protected void ReplacePropertyObject(PropertyObject propertyObject, PropertyObject replacement)
        {
            PropertySpecifierBase.ReplacePropertyObject(propertyObject, replacement);
        }
        #endregion
    }

    /// <summary>
    /// This specifier base class provishness for use redostate of member <see cref="StepMethodSpecifierWithRedoState.UseUndoStateForRedo"/>.
    /// If a drived specifier uses <see cref="StepMethodSpecifierWithRedoState"/> to encode the undo state and requires redo after undo operation
    /// this class can be used.
    /// </summary>
    public abstract class StepMethodSpecifierWithRedoState : StepMethodSpecifierBase
    {
        /// <summary>
        /// Uses the undo state.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0")]
        public sealed override bool UseUndoStateForRedo()
        {
            return true;
        }

        /// <summary>
        /// Restores the state for undo.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "0"), 
        SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic"),
        SuppressMessage("Microsoft.Design", "CA1062:ValidateArgumentsOfPublicMethods", MessageId = "2")]
        public sealed override void RestoreStateForUndo(PropertyObject stepObject_UNUSED, object stateObject)
        {
            UndoState state = stateObject as UndoState;
            // The live target is looked up again from the parent rather than using the passed
            // object, because a previous replace may have swapped that object out.
            ReplacePropertyObject(state.GetObjectToReplace(), state.GetStateObject());
        }

        /// <summary>
        /// Stores the state after undo for redo operation.
        /// </summary>
        protected class UndoState
        {
            private readonly PropertyObject mParent;
            private readonly PropertyObject mStateObject;
            private readonly int mArrayOffset;

            ///<summary>
            /// Constructor.
            /// <param name="specifier">the instance of the derived class that is using this for storing undo state.</param>
            /// <param name="stateProperty">The property from which the state is stored and retrieved</param>
            ///</summary>
            [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", MessageId = "NationalInstruments.TestStand.SeqEdit.Support.StepMethodSpecifierBase.ClonePropertyObject(NationalInstruments.TestStand.Interop.API.PropertyObject)")]
            public UndoState(StepMethodSpecifierWithRedoState specifier, PropertyObject stateProperty)
            {
                // Assumes stateProperty has a parent; a root object would cause a null dereference
                // on the next line.
                mParent = stateProperty.Parent;
                mStateObject = specifier.ClonePropertyObject(stateProperty) as PropertyObject;
                mArrayOffset = -1;
                if (mParent.Type.ValueType == PropertyValueTypes.PropValType_PropertyObjectArray)
                {
                    PropertyObject[] array = mParent.GetPropertyObjectElements(string.Empty, 0);
                    for (int i = 0; i < array.Length; ++i)
                    {
                        // This is a reference comparison that finds the element's position in a
                        // parent array of objects. An offset of -1 means the property is later
                        // found again by name.
                        if (stateProperty == array[i])
                        {
                            mArrayOffset = i;
                            break;
                        }
                    }
                }
            }

            /// <summary>
            /// Gets the state
            /// </summary>
            /// <returns>The state</returns>
            public PropertyObject GetStateObject()
            {
                return mStateObject;
            }

            /// <summary>
            /// Gets the object to replace
            /// </summary>
            /// <returns>The object to replace</returns>
            public PropertyObject GetObjectToReplace()
            {
                return
                    mArrayOffset == -1
                    ? mParent.GetPropertyObject(mStateObject.Name, 0)
                    : mParent.GetPropertyObjectByOffset(mArrayOffset, 0);
            }
        }
    }

    /// <summary>
    /// This specifier base class provides the utilities module based undo/redoable methods
    /// </summary>
    public abstract class ModuleMethodSpecifierBase : StepMethodSpecifierBase
    {
        #region Protected Methods

        /// <summary>
        /// Gets the module from the selected object.
        /// <remarks>Although the nomenclature indicates, the selected objecty is a module, the selected object
        /// is actually a property object and this method takes property object as an argument.</remarks>
        /// </summary>
        /// <param name="stepObject">The property object</param>
        /// <returns>The module if selected object is a step, Null, otherwise.</returns>
        protected Module GetModule(PropertyObject stepObject)
        {
            Step step = GetStep(stepObject);
            return step == null ? null : step.Module;
        }

        #endregion
    }

    /// <summary>
    /// The method specifier for invoking methods on the sequence parameters.
    /// </summary>
    public abstract class ParameterMethodSpecifier : StepMethodSpecifierBase
    {
        #region Protected Methods
        /// <summary>
        /// casts the parameter object to property object.
        /// </summary>
        /// <param name="paramObject">The parameter object to cast</param>
        /// <returns>The property object if the parameter object is a property object, null otherwise</returns>
        protected PropertyObject GetParameter(object paramObject)
        {
            return paramObject as PropertyObject;
        }
        #endregion
    }
}
