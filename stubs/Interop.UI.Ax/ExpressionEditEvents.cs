// Stand-in for the engine's expression edit ActiveX wrapper (can't be had here): the argument
// classes and handlers of its events, shaped as the wrapper generator shapes them.
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.UI.Ax
{
	public class _ExpressionEditEvents_CheckExpressionEvent
	{
		public TSError errorCode;
		public string errorDescription;
		public int errorStartPosition;
		public int errorEndPosition;

		public _ExpressionEditEvents_CheckExpressionEvent(TSError errorCode, string errorDescription, int errorStartPosition, int errorEndPosition)
		{
			this.errorCode = errorCode;
			this.errorDescription = errorDescription;
			this.errorStartPosition = errorStartPosition;
			this.errorEndPosition = errorEndPosition;
		}
	}

	public class _ExpressionEditEvents_ButtonClickEvent
	{
		public ExpressionEditButton btn;
		public _ExpressionEditEvents_ButtonClickEvent(ExpressionEditButton btn) { this.btn = btn; }
	}

	public class _ExpressionEditEvents_ContextChangedEvent
	{
		public ContextChangedReasons reason;
		public _ExpressionEditEvents_ContextChangedEvent(ContextChangedReasons reason) { this.reason = reason; }
	}

	public class _ExpressionEditEvents_MouseDownEvent
	{
		public int btn;
		public int x;
		public int y;
		public _ExpressionEditEvents_MouseDownEvent(int btn, int x, int y) { this.btn = btn; this.x = x; this.y = y; }
	}

	public class _ExpressionEditEvents_BrowseExprDialogOpenedEvent
	{
		public int dlgOptions;
		public _ExpressionEditEvents_BrowseExprDialogOpenedEvent(int dlgOptions) { this.dlgOptions = dlgOptions; }
	}

	public class _ExpressionEditEvents_BrowseExprDialogClosedEvent { }

	public class _ExpressionEditEvents_CreateContextMenuEvent
	{
		public int menuHandle;
		public _ExpressionEditEvents_CreateContextMenuEvent(int menuHandle) { this.menuHandle = menuHandle; }
	}

	public class _ExpressionEditEvents_ContextMenuItemClickEvent
	{
		public int menuItemId;
		public _ExpressionEditEvents_ContextMenuItemClickEvent(int menuItemId) { this.menuItemId = menuItemId; }
	}

	public class _ExpressionEditEvents_InsertComboBoxItemEvent { }

	public delegate void _ExpressionEditEvents_CheckExpressionEventHandler(object sender, _ExpressionEditEvents_CheckExpressionEvent e);
	public delegate void _ExpressionEditEvents_ButtonClickEventHandler(object sender, _ExpressionEditEvents_ButtonClickEvent e);
	public delegate void _ExpressionEditEvents_ContextChangedEventHandler(object sender, _ExpressionEditEvents_ContextChangedEvent e);
	public delegate void _ExpressionEditEvents_MouseDownEventHandler(object sender, _ExpressionEditEvents_MouseDownEvent e);
	public delegate void _ExpressionEditEvents_BrowseExprDialogOpenedEventHandler(object sender, _ExpressionEditEvents_BrowseExprDialogOpenedEvent e);
	public delegate void _ExpressionEditEvents_BrowseExprDialogClosedEventHandler(object sender, _ExpressionEditEvents_BrowseExprDialogClosedEvent e);
	public delegate void _ExpressionEditEvents_CreateContextMenuEventHandler(object sender, _ExpressionEditEvents_CreateContextMenuEvent e);
	public delegate void _ExpressionEditEvents_ContextMenuItemClickEventHandler(object sender, _ExpressionEditEvents_ContextMenuItemClickEvent e);
	public delegate void _ExpressionEditEvents_InsertComboBoxItemEventHandler(object sender, _ExpressionEditEvents_InsertComboBoxItemEvent e);
}
