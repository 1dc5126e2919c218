/*
 * Command values for the uCommand argument of the HtmlHelp API.
 */
using System.Diagnostics.CodeAnalysis;

namespace Win32Interop
{
	/// <summary>
	/// Enumeration of Help Command constants
	/// </summary>
	[SuppressMessage("Microsoft.Design", "CA1028:EnumStorageShouldBeInt32")]
	public enum HTMLHelpCommand : uint
	{
		HH_DISPLAY_TOPIC = 0x0000, 
		HH_DISPLAY_TOC = 0x0001,
		HH_DISPLAY_INDEX = 0x0002,
		HH_DISPLAY_SEARCH = 0x0003,
		/// <summary>
		/// HH_DISPLAY_CONTEXT opens a topic by the numeric context ID passed in dwData.
		/// </summary>
		HH_DISPLAY_CONTEXT = 0x000F
	}
	
}
