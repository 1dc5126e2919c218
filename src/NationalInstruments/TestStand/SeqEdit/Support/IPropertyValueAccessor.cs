using System.Collections;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	#region IPropertyValueAccessor Interface

	/// <summary>
	/// Provides access to the live object value without respect to name.  This is used for the IsSelected property
	/// for SequenceFileViewBackPanelControl.
	/// </summary>
	[ComVisible(false)]
	public interface IPropertyValueAccessor
	{
		#region Interface
		#region Properties

		/// <summary>
		/// Returns the property value.
		/// </summary>
		object Value {get;}

		/// <summary>
		/// Returns the default property value or (new object) if the property
		/// has no default value or object types have different default values.
		/// </summary>
		object DefaultValue {get;}

		/// <summary>
		/// Sets a new property value.  This method raises an exception if you attempt
		/// to modify a non-editable property.
		/// 
		/// Returns true on success.
		/// </summary>
		bool SetValue(object newValue, IUndoControl initiatingControl);

		/// <summary>
		/// Sets a new property value.  This method raises an exception if you attempt
		/// to modify a non-editable property.
		/// 
		/// Returns true on success.
		/// </summary>
		bool SetValue(object newValue);

		/// <summary>
		/// True if no object is selected.
		/// </summary>
		bool IsEmpty {get;}

		/// <summary>
		/// True if the property is editable.
		/// </summary>
		bool IsEditable {get;}

		/// <summary>
		/// True if the property value is a default value.
		/// </summary>
		bool IsDefaultValue {get;}

		/// <summary>
		/// Returns True if all objects have the same property value.
		/// </summary>
		bool HasCommonValue {get;}

		/// <summary>
		/// Returns True if all objects have the same default property value.
        /// </summary>
		bool HasCommonDefaultValue {get;}
		#endregion // Properties
		#region Methods

		/// <summary>
		/// Verifies that the property is editable and raises an exception if it
		/// is not.
		/// 
		/// This method is useful for preemptively checking to see if the accessor
		/// is editable so that you can give the user appropriate feedback before
		/// attempting to edit the property.
		/// </summary>
		bool ConfirmIsEditable();

		/// <summary>
		/// Clears any cached data in the accessor so it will be updated from the live
		/// property source next time its data is accessed.
		/// </summary>
		void ClearCachedData();

		/// <summary>
		/// Returns ordered list of property part accessors for this property. If the
		/// last property part is indexed then the list contains an editable collection
		/// accessor.
		/// </summary>
		IList GetValues();

		/// <summary>
		/// Returns ordered list of property part accessors for this property. If the
		/// last property part is indexed then the list contains an editable collection
		/// accessor.
		/// </summary>
		IList GetDefaultValues();
		#endregion // Methods
		#endregion // Interface

		/// <returns>The edit manager instance that should be used when modifying
		/// the property.</returns>
		IEditManager EditManager { get; }

		/// <summary>
		/// Attempts to get the property's value, with type checking.
		/// </summary>
		/// <typeparam name="T">The expected type of the property value.</typeparam>
		/// <param name="value">
		/// If this method returns <see langword="true"/>, this parameter will contain
		/// the property's value.  If this method returns false, this parameter
		/// will contain its default value.
		/// </param>
		/// <returns>Returns <see langword="true"/> if successful, otherwise <see langword="false"/>.</returns>
		/// <remarks>
		/// This method returns false if the property value is not of the expected type
		/// or cannot be access for any reason.
		/// </remarks>
		bool TryGetValue<T>(out T value);
	}

	#endregion // IPropertyValueAccessor Interface
}
