namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// The window style bits (plain and extended) that the support controls change on their windows.
	/// </summary>
	public enum WindowsStyle : uint
	{
		NONE = 0,
		WS_EX_TRANSPARENT = 0x00000020,
		WS_CLIPSIBLINGS = 0x04000000,
	}
}
