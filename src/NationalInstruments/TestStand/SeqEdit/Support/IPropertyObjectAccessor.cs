namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// A property source for one object in a collection or a sub-property; its cached data can be dropped.
	/// </summary>
	public interface IPropertyObjectAccessor : IPropertySource
	{
	}
}
