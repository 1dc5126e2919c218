using System.Collections;

using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This class represents commands that change the value of a property.
    /// You should not need to use this class from custom editors.
    /// </summary>
    public class PropertyValueChangeCommand : ICommand
    {
        private ISelectedObjects mSelectedObjects;
        private IPropertySpecifier mPropertySpecifier;
        private object mNewValue;
        private bool mHasSetValue = false;
        private ArrayList mBeforeChangeValues = new ArrayList();
        private ArrayList mAfterChangeValues = new ArrayList();

        /// <summary>Initializes a new instance of the PropertyValueChangeCommand class.</summary>
        /// <param name="selectedObjects">Objects that this command applies to.</param>
        /// <param name="propertySpecifier">
        /// Specifies the property on each of the selected objects that this command changes.
        /// </param>
        /// <param name="newValue">The new value for the property.</param>
        public PropertyValueChangeCommand(ISelectedObjects selectedObjects, IPropertySpecifier propertySpecifier, object newValue)
        {
            // The specifier is stored before GetStateForUndo runs because that call reads values
            // through it.
            mPropertySpecifier = propertySpecifier;
            mNewValue = newValue;
            // A copy is taken so that later selection changes do not alter which objects undo and
            // redo act on.
            mSelectedObjects = selectedObjects.GetCopy();
            // Values are captured before anything is set, so Undo can restore the state as it was
            // when the command was built.
            GetStateForUndo();
        }

        /// <summary>
        /// Copies the value of the property for each selected object (ISelectedObject).
        /// </summary>
        private void GetStateForUndo()
        {
            foreach (object selectedObject in mSelectedObjects)
            {
                mBeforeChangeValues.Add(mPropertySpecifier.GetStateForUndo(selectedObject));
            }
        }

        /// <summary>
        /// The after state is captured only once, on the first Do, and only when the specifier asks
        /// for undo state to be used for redo.
        /// </summary>
        private void GetStateForRedo()
        {
            // in relation to EditorSupport bug, do not save additional state for redo unless told so (bug fix AND/OR feature)
            ICustomizedRedo customizedRedo = mPropertySpecifier as ICustomizedRedo;
            // The Count check keeps a repeated call from appending a second set of entries and
            // shifting the indices.
            if (customizedRedo != null && customizedRedo.UseUndoStateForRedo && mAfterChangeValues.Count == 0)
            {
                foreach (object selectedObject in mSelectedObjects)
                {
                    mAfterChangeValues.Add(mPropertySpecifier.GetStateForUndo(selectedObject));
                }
            }
        }

        /// <summary>
        /// Sets the value of the property for each selected object.
        /// </summary>
        private void SetValues()
        {
            foreach (object selectedObject in mSelectedObjects)
            {
                mPropertySpecifier.SetValue(selectedObject, mNewValue);
            }
        }

        private void SetValuesForRedo()
        {
            // in relation to EditorSupport bug, do not save additional state for redo unless told so (bug fix AND/OR feature)
            ICustomizedRedo customizedRedo = mPropertySpecifier as ICustomizedRedo;
            // Without the opt-in, redo sets mNewValue again rather than restoring a captured
            // state.
            if (customizedRedo == null || !customizedRedo.UseUndoStateForRedo)
            {
                SetValues();
            }
            else
            {
                int index = 0;
                foreach (object selectedObject in mSelectedObjects)
                {
                    // The list index follows enumeration order, so the copied selection must
                    // enumerate in the same order every time.
                    mPropertySpecifier.RestoreStateForUndo(selectedObject, mAfterChangeValues[index++]);
                }
            }
        }

        /// <summary>
        /// Restores the value of the property for each selected object.
        /// </summary>
        private void RestoreValues()
        {
            int index = 0;
            foreach (object selectedObject in mSelectedObjects)
            {
                // Entries line up with enumeration order at construction, which the copied
                // selection keeps fixed.
                mPropertySpecifier.RestoreStateForUndo(selectedObject, mBeforeChangeValues[index++]);
            }
        }

        /// <summary>Always false. This command does not increment the change count.</summary>
        public bool IncrementsChangeCount
        {
            get
            {
                return false;
            }
        }

        /// <summary>True if the property specifier changes the property object's structure.</summary>
        public bool ChangesStructure
        {
            get
            {
                return mPropertySpecifier.ChangesStructure;
            }
        }

        /// <summary>Sets the property to the new value.</summary>
        /// <returns>True to indicate the command succeeded.</returns>
        public bool Do()
        {
            // The first call sets the new value and captures redo state; later calls are redos.
            if (mHasSetValue)
            {
                SetValuesForRedo();
            }
            else
            {
                SetValues();
                GetStateForRedo();
                mHasSetValue = true;
            }

            return true;
        }

        /// <summary>Sets the property to the original value.</summary>
        public void Undo()
        {
            RestoreValues();
        }
    }
}
