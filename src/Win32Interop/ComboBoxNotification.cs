namespace Win32Interop
{
	/// <summary>
	/// Combo box notification code enumerants
	/// </summary>
	public enum ComboBoxNotification : short
	{
		/// <summary>
		/// CBN_ERRSPACE - Notifies the parent window that the list box cannot be filled because of an out-of-memory condition.
		/// </summary>
		CBN_ERRSPACE = -1,

		/// <summary>
		/// CBN_SELCHANGE - An item was selected.
		/// </summary>
		CBN_SELCHANGE = 1,

		/// <summary>
		/// CBN_DBLCLK - notifies the parent window that the user double-clicked a string in the list box of a combo box.
		/// </summary>
		CBN_DBLCLK = 2,

		/// <summary>
		/// CBN_SETFOCUS - The combo box received the input focus.
		/// </summary>
		CBN_SETFOCUS = 3,

		/// <summary>
		/// CBN_KILLFOCUS - the combo box lost the input focus.
		/// </summary>
		CBN_KILLFOCUS = 4,

		/// <summary>
		/// CBN_EDITCHANGE - notifies the parent window that the user has taken an action that may have altered text in the edit control portion of a combo box.
		/// </summary>
		CBN_EDITCHANGE = 5,

		/// <summary>
		/// CBN_EDITUPDATE - notifies the parent window that the edit control portion of a combo box is about to display altered text.
		/// </summary>
		CBN_EDITUPDATE = 6,

		/// <summary>
		/// CBN_DROPDOWN - notifies the parent window that the list box of a combo box has been dropped down.
		/// </summary>
		CBN_DROPDOWN = 7,

		/// <summary>
		/// CBN_CLOSEUP - notifies the parent window that the list box of a combo box has been closed.
		/// </summary>
		CBN_CLOSEUP = 8,

		/// <summary>
		/// CBN_SELENDOK - notifies the combo box owner that the user has selected an item.
		/// </summary>
		CBN_SELENDOK = 9,

		/// <summary>
		/// CBN_SELENDCANCEL - notifies the combo box owner that the selection should be cancelled.
		/// </summary>
		CBN_SELENDCANCEL = 10
	}
}
