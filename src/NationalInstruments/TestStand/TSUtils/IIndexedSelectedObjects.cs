using System.Collections;
using NationalInstruments.TestStand;

namespace NationalInstruments.TestStand.TSUtils
{
	#region IIndexedSelectedObjects interface
	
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
	public interface IIndexedSelectedObjects : ISelectedObjects, ICollection
	{
		/// <summary>
		/// Valid indexes run from 0 to Count - 1.
		/// </summary>
		object this[int index]{get;}
	}

	#endregion // IIndexedSelectedObjects interface
}
