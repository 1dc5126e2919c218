using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.InteropServices;

using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Use this class to read or change the value of a property, obtain properties of the property,
    /// and check whether editing the property is enabled.
    /// </summary>
    public class PropertyValueAccessor : IPropertyValueAccessor
    {
        private IPropertySpecifier mPropertySpecifier;
        private TSUtils.ISelectedObjects mSelectedObjects;
        private IEditManager mEditManager;

        // Cached
        private ArrayList mValueList, mDefaultValueList;
        private bool mComputedValue = false;
        private object mValue = null;
        private object mDefaultValue = null;
        private bool mHasCommonValue = false;
        private bool mHasCommonDefaultValue = false;
        private bool mIsEditable = false;
        private bool mIsEmpty = true;

        // Events
        /// <summary>
        /// This event is raised after the property's value has changed.
        /// </summary>
        public event EventHandler ChangedValue;

        /// <summary>Initializes a new instance of the PropertyValueAccessor class.</summary>
        public PropertyValueAccessor(TSUtils.ISelectedObjects selectedObjects, IEditManager editManager, IPropertySpecifier propertySpecifier)
        {
            mSelectedObjects = selectedObjects;
            mEditManager = editManager;
            mPropertySpecifier = propertySpecifier;
        }

        /// <summary>
        /// Specifies the property object to edit.
        /// </summary>
        private IPropertySpecifier PropertySpecifier
        {
            get { return mPropertySpecifier; }
        }

        /// <summary>
        /// This method is exposed so that propertySpecifier objects can call PropertyChangedEvent.ClearCachedData.
        /// Normally you should not need to use this method.
        /// </summary>
        public IEditManager EditManager
        {
            get { return mEditManager; }
        }

        /// <summary>
        /// This property is exposed so that propertySpecifier objects can have access to selected objects.
        /// Normally you should not need to use this method.
        /// </summary>
        protected TSUtils.ISelectedObjects SelectedObjects
        {
            get { return mSelectedObjects; }
        }

        internal bool ValueHasBeenComputed
        {
            get { return mComputedValue; }
        }

        /// <summary>
        /// This method is exposed so that IPropertySpecifier's can be implemented by combining to getters.
        /// For instance a enabled/disabled description, and a number into a String value.  This method needs
        /// to be called to clear the data when the value has changed.
        /// </summary>
        public void ClearCachedData()
        {
            mComputedValue = false;
        }

        private void OnChangedValue(EventArgs e)
        {
            // Notify others that this data has changed.
            if (ChangedValue != null)
            {
                ChangedValue(this, e);
            }
        }

        /// <summary>
        /// This will return true if this value accessor is not associated with any part descriptors.
        /// </summary>
        public bool IsEmpty
        {
            get { ComputeValue(); return mIsEmpty; }
        }
        
        /// <summary>
        /// Call this method to pop up a dialog box that asks the user whether they want to edit the property if it is not editable.
        /// </summary>
        /// <returns>True if the user wants to edit the property. False if not.</returns>
        public bool ConfirmIsEditable()
        {
            // The edit manager prompt runs only when the property is editable, because && stops at
            // a false left side.
            return IsEditable && mEditManager.ConfirmIsEditable();
        }

        /// <summary>
        /// Sets the value of this property to the new value. This value is applied to all the selected objects (ISelectedObjects).
        /// </summary>
        /// <param name="newValue">The value to set this property to.</param>
        /// <param name="control">The user interface control for this operation. See IEditManager.BeginEdit.</param>
        /// <returns>True if successful. False if not.</returns>
        public bool SetValue(object newValue, IUndoControl control)
        {
            // Skipping an equal value avoids an undo entry that would change nothing; with mixed
            // values the set always goes ahead.
            if (HasCommonValue && PropertySpecifier.AreValuesEqual(Value, newValue))
            {
                return true;
            }

            bool returnValue = false;

            // When BeginEdit declines, nothing is changed and the method returns false.
            if (mEditManager.BeginEdit(control))
            {
                try
                {
                    // The command reads undo state in its constructor, before ExecuteCommand
                    // applies the change.
                    PropertyValueChangeCommand command = new PropertyValueChangeCommand(SelectedObjects, mPropertySpecifier, newValue);

                    COMExceptionHandlingOption exceptionOption = COMExceptionHandlingOption.CatchAndDisplay;
                    ICOMExceptionHandler exceptionHandler = mPropertySpecifier as ICOMExceptionHandler;
                    if (exceptionHandler != null)
                    {
                        // A specifier that implements ICOMExceptionHandler overrides the default
                        // catch-and-display handling.
                        exceptionOption = exceptionHandler.HandlingOption;
                    }
                    COMException comException;
                    returnValue = mEditManager.ExecuteCommand(command, exceptionOption, out comException);
                }
                catch (Exception)
                {
                    // do not rethrow the exception up the stack, ExecuteComand is supposed to display error messages for
                    // exception handling options of CatchandDisplay, and catch:Log and ask the user to log the error
                    // Nothing in this section should fail without displaying an error, 
                    // if it does EditManager or PropertySpecifier's have a bug.
                    // ignored by design, there must be one last catch-all for the rest of the UI to handle
                }
                finally
                {
                    // EndEdit runs even if building or running the command throws, so every
                    // BeginEdit is matched.
                    mEditManager.EndEdit();
                }

                if (returnValue)
                {
                    // This is required because the command changed the value of the property object without
                    // notifying this instance.
                    ClearCachedData();

                    // The event is raised after the cache is cleared, so listeners that read Value
                    // see the new data.
                    OnChangedValue(EventArgs.Empty);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Sets the value of this property to the new value. This value is applied to all the selected objects (ISelectedObjects).
        /// </summary>
        /// <param name="newValue">The value to set the property to.</param>
        /// <returns>True if successful. False if not.</returns>
        public bool SetValue(object newValue)
        {
            return SetValue(newValue, null);
        }

        /// <summary>
        /// Returns the value of this property.
        /// </summary>
        public object Value
        {
            get { ComputeValue(); return mValue; }
        }

        /// <summary>
        /// Returns the Default value of this property.
        /// If the property specifier (IPropertySpecifier) has no default, or
        /// has different defaults for the selected objects, this value is null.
        /// </summary>
        public object DefaultValue
        {
            get { ComputeValue(); return mDefaultValue; }
        }

        /// <summary>
        /// Returns true if all the selected objects have the same value for this property.
        /// </summary>
        public bool HasCommonValue
        {
            get { ComputeValue(); return mHasCommonValue; }
        }

        /// <summary>
        /// Returns true if all the selected objects have the same value for this property's default value.
        /// </summary>
        public bool HasCommonDefaultValue
        {
            get { ComputeValue(); return mHasCommonDefaultValue; }
        }

        /// <summary>
        /// Returns true if all the selected objects have an editable copy of this property.
        /// </summary>
        public bool IsEditable
        {
            // A read-only edit manager disables editing whatever the cached editability says.
            get { ComputeValue(); return (mIsEditable && !mEditManager.ReadOnly); }
        }

        /// <summary>
        /// Returns true if this property has no default, or if its value is equal to its default value.
        /// </summary>
        public bool IsDefaultValue
        {
            get 
            {
                // An empty selection, or a specifier with no default, always counts as default.
                return (IsEmpty) || (!PropertySpecifier.HasDefaultValue) || (HasCommonDefaultValue && PropertySpecifier.AreValuesEqual(Value, DefaultValue));
            }
        }

        /// <summary>Placeholder for debug output from ComputeValue in debug builds.</summary>
		[Conditional("DEBUG")]
        private void DebugWriteLine(String text)
        {
        }

        /// <summary>This method gets a list of the values of the property for the selected items</summary>
        public IList GetValues()
        {
            ComputeValue();
            // The read-only wrapper stops callers from changing the cached list, but the wrapper
            // is replaced on the next recompute.
            return ArrayList.ReadOnly(mValueList);
        }

        /// <summary>
        /// This method gets a list of the default values (if any) of the property for the selected items.
        /// </summary>
        public IList GetDefaultValues()
        {
            ComputeValue();
            return ArrayList.ReadOnly(mDefaultValueList);
        }

        /// <summary>
        /// A try get type-safe get method.
        /// </summary>
        public bool TryGetValue<T>(out T value)
        {
            object rawValue = Value;
            bool valueIsType = rawValue is T;
            // A null value is never an instance of T, so null gives default(T) and false.
            if (rawValue is T)
            {
                value = (T)rawValue;
                return valueIsType;
            }
            else
            {
                value = default (T);
                return valueIsType;
            }
        }

        /// <summary>
        /// Recomputes only after ClearCachedData. Every cached field is reset first so that an
        /// empty selection leaves them empty, false or null.
        /// </summary>
        private void ComputeValue()
        {
            if (!mComputedValue)
            {
                mDefaultValueList = new ArrayList(mSelectedObjects.Count);
                mValueList = new ArrayList(mSelectedObjects.Count);
                mIsEditable = false;
                mHasCommonValue = false;
                mHasCommonDefaultValue = false;
                mValue = null;
                mDefaultValue = null;
                mIsEmpty = true;

                object firstPropertyValue = null;
                object firstDefaultValue = null;
                bool firstValue = true;

                // Read once so that every object is judged against the same setting.
                bool hasDefaultValue = PropertySpecifier.HasDefaultValue;
                foreach (object rootProperty in mSelectedObjects)
                {
                    object propertyValue = PropertySpecifier.GetValue(rootProperty);
                    // Null stands in for no default, and also for a default that could not be
                    // read.
                    object defaultValue = hasDefaultValue ? PropertySpecifier.GetDefaultValue(rootProperty) : null;
                    bool isEditable = PropertySpecifier.IsEditable(rootProperty);

                    mValueList.Add(propertyValue);
                    mDefaultValueList.Add(defaultValue);

                    if (firstValue)
                    {
                        firstValue = false;

                        firstPropertyValue = propertyValue;
                        firstDefaultValue = defaultValue;
                        mHasCommonValue = true;
                        // A null first default rules out a common default for the whole selection.
                        mHasCommonDefaultValue = hasDefaultValue && (firstDefaultValue != null);
                        mIsEditable = isEditable;
                        mIsEmpty = false;
                    }
                    else
                    {
                        // Everything is compared with the first value; once a mismatch is found,
                        // no further comparisons are made.
                        if (mHasCommonValue && !PropertySpecifier.AreValuesEqual(firstPropertyValue, propertyValue))
                        {
                            mHasCommonValue = false;
                        }

                        if (mHasCommonDefaultValue)
                        {
                            // Any null default after the first breaks the common default.
                            if ((defaultValue == null) ||
                                !PropertySpecifier.AreValuesEqual(firstDefaultValue, defaultValue))
                            {
                                mHasCommonDefaultValue = false;
                            }
                        }

                        if (!isEditable)
                        {
                            mIsEditable = false;
                        }
                    }
                }

                if (mHasCommonValue)
                {
                    // For example, values 3, 3, 5 give HasCommonValue false and Value null, even
                    // though two of them agree.
                    mValue = firstPropertyValue;
                }

                if (mHasCommonDefaultValue)
                {
                    mDefaultValue = firstDefaultValue;
                }

                // Set last, so an exception partway through leaves the cache marked stale and the
                // next read starts over.
                mComputedValue = true;
            }
        }
    }
}
