using System;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace Win32Interop
{
	#region Delegates

	/// <summary>
	/// The native callback receives lParam and then lpData. This signature names them lp and wp, so
	/// their meaning comes from their position and not from their names. The delegate instance must
	/// be kept referenced while the dialog runs, so the garbage collector does not free it during
	/// the callback.
	/// </summary>
	public delegate int BrowseCallBackProc(HandleRef hwnd, int msg, IntPtr lp, IntPtr wp);

	#endregion // Delegates

	/// <summary>
	/// Enumeration of flags to use for the API function ShBrowseForFolder
	/// </summary>
	[FlagsAttribute]
	public enum BrowseFlags : int
	{
		/// <summary>
		/// Only returns file system directories. If the user selects folders that are not part of the file system, the OK button is grayed.
		/// </summary>
		ReturnOnlyFSDirs = 0x0001, //For finding a folder to start document searching.

		/// <summary>
		/// Does not include network folders below the domain level in the dialog box's tree view control.
		/// </summary>
		DontGoBelowDomain = 0x0002,

		/// <summary>
		/// Includes a status area in the dialog box. The callback function can set the status text by sending messages to the dialog box.
		/// </summary>
		ShowStatusText = 0x0004,

		/// <summary>
		/// Only returns file system ancestors. If the user selects anything other than a file system ancestor, the OK button is grayed.
		/// </summary>
		ReturnFSancestors = 0x0008,

		/// <summary>
		/// Includes an edit control in the browse dialog box that allows the user to type the name of an item.
		/// </summary>
		EditBox = 0x0010,

		/// <summary>
		/// If the user types an invalid name into the edit box, the browse dialog box will call the application's BrowseCallbackProc with the BFFM_VALIDATEFAILED message
		/// </summary>
		Validate = 0x0020,

		/// <summary>
		/// Use the new user interface, including an edit box. This flag is equivalent to BIF_EDITBOX | BIF_VALIDATE. This flag cannot be combined with the BIF_STATUSTEXT or BIF_USENEWUI flag.
		/// </summary>
		NewDialogStyle = 0x0040,

		/// <summary>
		/// Allows URLs to be displayed or entered. (Requires BIF_USENEWUI.)
		/// </summary>
		BrowseIncludeURLs = 0x0080,

		/// <summary>
		/// Although TestStand specifies the BIF_USENEWUI access, TestStand doesn't call OleInitialize
		/// so this method will fail unless the calling thread has called OleInitialize.  If TestStand
		/// is able to call OleInitialize (it tries to but Web Link prevents TestStand from doing so),
		/// then adding a usage hint causes a label to be displayed explaining to the user not to rename
		/// folders that are in use by other applications.  (Requires BIF_USENEWUI.)
		/// </summary>
		AddUsageHint = 0x0100,

		/// <summary>
		/// Removes the New Folder button from the browse dialog box. (Requires BIF_USENEWUI.)
		/// </summary>
		NoNewFolderButton = 0x0200,

		/// <summary>
		/// The browse dialog will display any computers, servers, domains, or network shares
		/// that are part of the user's network neighborhood.  A server displays as a computer object 
		/// and a domain displays as a domain object. If this flag is not specified, the dialog will 
		/// only display file system directories.
		/// </summary>
		BrowseForComputer = 0x1000,

		/// <summary>
		/// The browse dialog will display any printers that are part of the user's network neighborhood.
		/// If this flag is not specified, the dialog only displays file system directories.
		/// </summary>
		BrowseForPrinter = 0x2000,

		/// <summary>
		/// The browse dialog will display files as well as directories.
		/// </summary>
		IncludeFiles = 0x4000,

		/// <summary>
		/// Will cause sharable strings to be shown.  Used in conjunction with the
		/// BFFM_DISPLAYCHANGED message.
		/// 
		/// From online MSDN, added in version 6.0 of SHELL32.DLL.
		/// </summary>
		ShowShareable = 0x8000
	}
}
