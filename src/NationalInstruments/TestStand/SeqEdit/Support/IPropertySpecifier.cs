using System.Collections;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    #region IPropertySpecifier Interface

    /// <summary>
    /// Provides access to the live object value without respect to name.  This is used for the IsSelected property
    /// for SequenceFileViewBackPanelControl.
    /// </summary>
    public interface IPropertySpecifier
    {
        #region Methods

        /// <summary>
        /// Returns the property value.
        /// </summary>
        object GetValue(object rootProperty);

        /// <summary>
        /// Returns the default property value.
        /// </summary>
        object GetDefaultValue(object rootProperty);

        /// <summary>
        /// Returns True if the property can be changed.
        /// </summary>
        bool IsEditable(object rootProperty);

        /// <summary>
        /// Sets a new property value.
        /// </summary>
        void SetValue(object rootProperty, object newValue);

        /// <summary>
        /// The returned object is opaque and must only be passed back to RestoreStateForUndo on the
        /// same specifier.
        /// </summary>
        object GetStateForUndo(object rootProperty);
        /// <summary>
        /// The stateObject must be a value that GetStateForUndo returned for this same root
        /// property.
        /// </summary>
        void RestoreStateForUndo(object rootProperty, object stateObject);
        #endregion // Methods

        #region Properties

        /// <summary>
        /// Returns True if the property has a default value.
        /// </summary>
        bool HasDefaultValue
        {
            // When this is false, GetDefaultValue has no meaningful result and non-default
            // highlighting does not apply.
            get;
        }

        /// <summary>
        /// Returns True if the specified values are equal.  This method handles floating point
        /// values correctly.
        /// </summary>
        bool AreValuesEqual(object value1, object value2);

        /// <summary>
        /// True if a change to this property can alter the structure of the root property object.
        /// </summary>
        bool ChangesStructure
        {
            // A true value tells callers that views showing the root object's structure may need
            // more than a value refresh.
            get;
        }
        /// <summary>
        /// Returns ordered list of property part descriptors for this property.
        /// </summary>
        IList PropertyObjectPartDescriptors
        {
            // The list is ordered from the outermost property part to the innermost one.
            get;
        }
        #endregion // Properties
    }

    #endregion // IPropertySpecifier Interface
}
