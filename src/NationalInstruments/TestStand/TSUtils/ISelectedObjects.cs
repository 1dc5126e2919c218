using System.Collections;
using NationalInstruments.TestStand;

namespace NationalInstruments.TestStand.TSUtils
{
	#region ISelectedObjects interface
	/// <summary>
	/// The type-safe collection of selected objects.  This class implements overrides for the Add and Clear functions of the ArrayList class.  When the Clear method is called
	/// any deny state are cleared as well as the object cache and ISelectedObjectInfo is updated for the changed list.
	/// <example>
	/// ISelectedObjects selectedObjects = new SelectedObjects();
	/// </example>
	/// <example>
	/// object testObject = new object();
	/// ISelectedObjects selectedObjects = new SelectedObjects();
	/// selectedObjects.Add(testObject);
	/// </example>
	/// </summary>
	public interface ISelectedObjects : ICollection
	{
		/// <summary>
		/// Returns a deep copy of the SelectedObjects.  This is useful for storing state
		/// for later processing during the Focus LostFocus events.
		/// </summary>
		ISelectedObjects GetCopy();
	}

	#endregion // ISelectedObjects interface
}
