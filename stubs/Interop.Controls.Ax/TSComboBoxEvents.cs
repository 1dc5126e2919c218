// Stand-in for the engine's combo-box ActiveX wrapper (can't be had here): the argument classes
// and handlers of its events, shaped as the wrapper generator shapes them.
namespace NationalInstruments.TestStand.Interop.Controls.Ax
{
	public class _TSComboBoxEvents_ChangedEvent
	{
		public int changeFlags;
		public bool revertChange;
		public _TSComboBoxEvents_ChangedEvent(int changeFlags) { this.changeFlags = changeFlags; }
	}

	public class _TSComboBoxEvents_KeyDownEvent
	{
		public int keyCode;
		public int shift;
		public _TSComboBoxEvents_KeyDownEvent(int keyCode, int shift) { this.keyCode = keyCode; this.shift = shift; }
	}

	public class _TSComboBoxEvents_ContextMenuEvent
	{
		public int x;
		public int y;
		public bool cancel;
		public _TSComboBoxEvents_ContextMenuEvent(int x, int y) { this.x = x; this.y = y; }
	}

	public class _TSComboBoxEvents_EditWindowMessageEvent
	{
		public int message;
		public int wParam;
		public bool cancel;
		public _TSComboBoxEvents_EditWindowMessageEvent(int message, int wParam) { this.message = message; this.wParam = wParam; }
	}

	public delegate void _TSComboBoxEvents_ChangedEventHandler(object sender, _TSComboBoxEvents_ChangedEvent e);
	public delegate void _TSComboBoxEvents_KeyDownEventHandler(object sender, _TSComboBoxEvents_KeyDownEvent e);
	public delegate void _TSComboBoxEvents_ContextMenuEventHandler(object sender, _TSComboBoxEvents_ContextMenuEvent e);
	public delegate void _TSComboBoxEvents_EditWindowMessageEventHandler(object sender, _TSComboBoxEvents_EditWindowMessageEvent e);
}
