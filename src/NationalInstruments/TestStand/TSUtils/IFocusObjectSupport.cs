namespace NationalInstruments.TestStand.TSUtils
{
	/// <summary>
	/// The IFocusObjectSupport interface defines some methods that allow you to retrieve the currently
	/// focused object in the SequenceEditor, so that you can perform specific edit commands on it (such as copy).
	/// <see cref="IEditSupport"/>
	/// </summary>
	public interface IFocusObjectSupport
	{
		/// <summary>
		/// This may be null when no object has focus.
		/// </summary>
		object ObjectWithFocus{get;}
	}
}
