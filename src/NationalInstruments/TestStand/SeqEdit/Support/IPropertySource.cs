using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    #region IPropertySource Interface

    /// <summary>
    /// Returns an accessor for the root property object that was used
    /// to create the IPropertySource.
    /// </summary>
    public interface IPropertySource
    {
        #region Interface

        /// <summary>
        /// Provides access to the edit manager instance, if any, that should
        /// be used when modifying property values.
        /// </summary>
        IEditManager EditManager
        {
            // This may be null when no edit manager is used, so callers must check before
            // recording edits through it.
            get;
        }

        /// <summary>
        /// Returns the selected objects collection identifying the objects that the properties
        /// of this property source relate to, or the GenericPropertyObjectList. <see cref="GenericPropertyObjectList"/>
        /// </summary>
        ISelectedObjects SelectedObjects
        {
            // Every accessor this source creates reads and writes the objects in this collection.
            get;
        }

        /// <summary>
        /// Returns a property accessor to access the property specified by
        /// the expression.
        /// </summary>
        IPropertyValueAccessor GetPropertyAccessor(IPropertySpecifier propertySpecifier);

        /// <summary>
        /// Returns a callable object for the specified modifying method.
        /// </summary>
        ModifyingMethodInvoker GetModifyingMethodInvoker(IModifyingMethodSpecifier methodSpecifier);

        /// <summary>
        /// Returns a type-specific invoker for the specified modifying method.
        /// </summary>
        ModifyingMethodInvoker<TSelectedObject> GetModifyingMethodInvoker<TSelectedObject>(IModifyingMethodSpecifier<TSelectedObject> methodSpecifier);

        /// <summary>
        /// Returns a callable object for the specified non-modifying method.
        /// </summary>
        NonModifyingMethodInvoker GetNonModifyingMethodInvoker(INonModifyingMethodSpecifier methodSpecifier);

        /// <summary>
        /// Returns an accessor object that allows you to look up property objects
        /// in the TestStand property hierarchy using a fully-qualified property
        /// name and read and write values using that name.
        /// </summary>
        /// <param name="propertyLookupString">The fully qualified property name.</param>
        IPropertyObjectAccessor GetPropertyObjectAccessor(string propertyLookupString);
        #endregion // Interface
    }

    #endregion // IPropertySource Interface
}
