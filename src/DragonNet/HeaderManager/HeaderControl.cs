/*
 * Wraps a native Win32 header control (window class "SysHeader32") in a NativeWindow placed inside
 * a HeaderPanel. It sets items, image list, font, position and visibility by sending window
 * messages, and turns header notifications into HdrMessage events. The owner must call Create
 * before item, image-list and font calls reach the control; until then those calls are skipped or
 * return defaults. Callers pass notification codes to ProcessNotification, which reads NMHEADER
 * data from the message and raises the matching event; custom draw applies the text colour read
 * from UIStyleClass at construction. FontHandleWrapper owns the GDI font handle sent with
 * WM_SETFONT and deletes it when disposed.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using Win32Interop;

namespace DragonNet.HeaderManager
{
    public class HeaderControl : NativeWindow, IDisposable
    {
        #region Member Variables

        /// <summary>
        /// Read once in the constructor and applied to every item during custom draw, so later
        /// style changes are not picked up by an existing control.
        /// </summary>
        private int mHeaderTextColor;

        private WndPropertyPanel.HeaderPanel mParentPanel;
        private Rectangle m_bounds;
        /// <summary>
        /// Captured once at construction; when false, intermediate HDN_TRACK/HDN_ITEMCHANGING
        /// notifications are ignored and HeaderTrack fires only on HDN_ENDTRACK.
        /// </summary>
        private bool m_bFullDrag;
        /// <summary>
        /// Set right after CreateHandle and cleared by Dispose; the Created property exposes it to
        /// gate every call that needs the window handle.
        /// </summary>
        private bool m_created;
        /// <summary>
        /// Owned by this control and released in Dispose(bool).
        /// </summary>
        private FontHandleWrapper m_font;
        private ImageList m_ImageList;

        #endregion

        #region Events

        public event HdrMessage HeaderTrack;
        public event HdrMessage HeaderDividerDoubleClick;
        public event HdrMessage HeaderLeftClick;
        public event HdrMessage HeaderBeginDrag;
        public event HdrMessage HeaderEndDrag;

        #endregion

        #region Constructors/Destructors
		public HeaderControl()
        {
            m_bFullDrag = SystemInformation.DragFullWindows;

            UIStyleClass uiTestStyle = new UIStyleClass();

            mHeaderTextColor = uiTestStyle.HeaderForegroundColor;
        }

		public void Create(WndPropertyPanel.HeaderPanel parentPanel, Rectangle position, int styles)
		{
            mParentPanel = parentPanel;
            m_bounds = position;

			// Starts from the CreateParams property (visible child SysHeader32) and overlays
			// bounds, parent handle and the caller's styles; styles are OR-ed in, so they can add
			// bits but never remove the base ones.
			CreateParams createParams = CreateParams;
			createParams.X = position.X;
			createParams.Y = position.Y;
			createParams.Width = position.Width;
			createParams.Height = position.Height;
			createParams.Parent = parentPanel.Handle;
			createParams.Style |= styles;

			CreateHandle(createParams);
			m_created = true;

			// An image list or font set before Create was not sent because Created was false;
			// these calls push them now that the handle exists.
			UpdateImageList();
			UpdateFont();
		}

		/// <summary>
		/// The handle is destroyed only if Create ran, and m_created is cleared so a second call
		/// does nothing; if Create never ran, Dispose(bool) is skipped and the font is left to its
		/// own finalizer.
		/// </summary>
		public void Dispose()
		{
			GC.SuppressFinalize(this);

			if (m_created)
			{
				Dispose(true);
				m_created = false;
			}
		}

		protected virtual void Dispose(bool bDisposing)
		{
			DestroyHandle();
			if (m_font != null)
			{
				m_font.Dispose();
			}
		}

        ~HeaderControl()
		{
			Dispose(false);
		}

        #endregion
         
        #region Public Methods

		/// <summary>
		/// Copies the point into unmanaged memory and sends HDM_HITTEST; the result is the index of
		/// the item under the point, or -1 when none. Flags the control writes back are not read.
		/// </summary>
		public int HitTest(int x, int y)
		{
			HDHITTESTINFO hitTest = new HDHITTESTINFO();
			hitTest.pt.x = x;
			hitTest.pt.y = y;
			hitTest.flags = 0x00000002;

			IntPtr lparam = IntPtr.Zero;
			lparam = Marshal.AllocHGlobal(Marshal.SizeOf(hitTest));
			Marshal.StructureToPtr(hitTest, lparam, false);

			IntPtr result = WindowsFunction.SendMessage(new HandleRef(this, Handle), (int)HeaderMessages.HDM_HITTEST, IntPtr.Zero, lparam);

			if (lparam != IntPtr.Zero)
			{
				Marshal.DestroyStructure(lparam, typeof(HDHITTESTINFO));
				Marshal.FreeHGlobal(lparam);
			}

			return result.ToInt32();
		}

		/// <summary>
		/// On success converts the Win32 edge-based RECT to a Rectangle, e.g. left 10, top 0, right
		/// 110, bottom 20 becomes (10, 0, 100, 20); on failure returns false with an empty
		/// rectangle.
		/// </summary>
		public bool GetItemRectangle(int columnIndex, out Rectangle itemRect)
		{
			Win32Interop.RECT rect = new Win32Interop.RECT();

			IntPtr pBool = IntPtr.Zero;
			pBool = Marshal.AllocHGlobal(Marshal.SizeOf(rect.GetType()));
			Marshal.StructureToPtr(rect, pBool, false);

			itemRect = new Rectangle();

			bool retVal = WindowsFunction.SendMessage(new HandleRef(this, Handle), (int)HeaderMessages.HDM_GETITEMRECT, new IntPtr(columnIndex), pBool) != IntPtr.Zero;
			if (retVal)
			{
				rect = (Win32Interop.RECT)Marshal.PtrToStructure(pBool, rect.GetType());
				itemRect = new Rectangle(rect.Left, rect.Top, rect.Right - rect.Left, rect.Bottom - rect.Top);
			}

			if (pBool != IntPtr.Zero)
			{
				Marshal.DestroyStructure(pBool, typeof(RECT));
				Marshal.FreeHGlobal(pBool);
			}
			return retVal;
		}

        /// <summary>
        /// Returns the new item's index, or -1 either when the control has not been created (from
        /// HeaderFunction) or when the insert fails.
        /// </summary>
        public int InsertItem(int columnIndex, HDITEM hdrItem)
        {
            return HeaderFunction(HeaderMessages.HDM_INSERTITEM, columnIndex, hdrItem).ToInt32();
        }

        /// <summary>
        /// Before Create this reports success without doing anything.
        /// </summary>
        public bool DeleteItem(int columnIndex)
        {
            bool blnRetVal = true;
            if (Created)
            {
                blnRetVal = WindowsFunction.SendMessage(new HandleRef(this, Handle), (int)HeaderMessages.HDM_DELETEITEM, new IntPtr(columnIndex), IntPtr.Zero) != IntPtr.Zero;
            }
            return blnRetVal;
        }

		public void SetItem(int columnIndex, HDITEM hdrItem)
		{
			// The message result is discarded, so a failed update goes unnoticed.
			HeaderFunction(HeaderMessages.HDM_SETITEMW, columnIndex, hdrItem);
		}

		public ImageList ImageList
		{
			get { return m_ImageList; }
			set { m_ImageList = value; UpdateImageList(); }
		}

		private void UpdateImageList()
		{
			if (Created)
			{
				// A null image list sends a zero handle, which removes any list from the control.
				IntPtr handle = (m_ImageList == null) ? IntPtr.Zero : m_ImageList.Handle;
				WindowsFunction.SendMessage(new HandleRef(this, Handle), /* HDM_SETIMAGELIST */ 4616, IntPtr.Zero, handle);
			}
		}

		public void SetFont(Font font)
		{
			m_font = new FontHandleWrapper(font);
			UpdateFont();
		}

		private void UpdateFont()
		{
			if (Created)
			{
				// An lParam of 1 asks the control to redraw at once with the new font; a null
				// wrapper sends a zero handle.
				int redraw = 1;
				IntPtr handle = (m_font == null) ? IntPtr.Zero : m_font.Handle;
				WindowsFunction.SendMessage(new HandleRef(this, Handle), /* WM_SETFONT */ 48, handle, new IntPtr(redraw));
			}
		}

        public void Show()
        {
            // SW_SHOWNA shows the window without activating it, so focus stays where it was.
            WindowsFunction.ShowWindow(new HandleRef(this, Handle), (int)NativeWindowCommands.SW_SHOWNA);
        }

        public void Hide()
        {
            WindowsFunction.ShowWindow(new HandleRef(this, Handle), (int)NativeWindowCommands.SW_HIDE);
        }

		public void ProcessNotification(ref Message msg, int code)
		{
            switch (code)
            {
                case (int)Win32Interop.NotificationMessages.HDN_ITEMCLICKW:
                    OnItemClick(ref msg);
                    break;

                case (int)Win32Interop.NotificationMessages.HDN_ITEMCHANGINGW:
                case (int)Win32Interop.NotificationMessages.HDN_TRACKW:
                    // Without full-window drag, live tracking is skipped and only the final width
                    // arrives through HDN_ENDTRACKW.
                    if (m_bFullDrag)
                    {
                        OnTrackHeader(ref msg);
                    }
                    break;

                case (int)Win32Interop.NotificationMessages.HDN_ENDTRACKW:
                    OnTrackHeader(ref msg);
                    break;

                case (int)Win32Interop.NotificationMessages.HDN_DIVIDERDBLCLICKW:
                    OnDividerDoubleClicked(ref msg);
                    break;

                // Cast unchecked because these notification constants do not fit a signed int as
                // compile-time values.
                case unchecked((int)Win32Interop.NotificationMessages.HDN_BEGINDRAG):
                    OnBeginDrag(ref msg);
                    break;

                case unchecked((int)Win32Interop.NotificationMessages.HDN_ENDDRAG):
                    OnEndDrag(ref msg);
                    break;

                case (int)Win32Interop.NotificationMessages.NM_CUSTOMDRAW:
                    {
                        Win32Interop.NMCUSTOMDRAW draw = (Win32Interop.NMCUSTOMDRAW)msg.GetLParam(typeof(Win32Interop.NMCUSTOMDRAW));
                        switch ((Win32Interop.DrawStageFlags)draw.dwDrawStage)
                        {
                            // Pre-paint asks for per-item notifications; without it
                            // CDDS_ITEMPREPAINT never arrives and the colour is not applied.
                            case Win32Interop.DrawStageFlags.CDDS_PREPAINT:
                                {
                                    msg.Result = new IntPtr((int)Win32Interop.DrawReturnFlags.CDRF_NOTIFYITEMDRAW); // Show item's custom colors
                                    break;
                                }
                            case Win32Interop.DrawStageFlags.CDDS_ITEMPREPAINT:
                                {
                                    // The colour is set on the device context before default
                                    // painting, so the control's own text drawing uses it.
                                    Win32Interop.WindowsFunction.SetTextColor(draw.hdc, mHeaderTextColor);
                                    msg.Result = new IntPtr((int)Win32Interop.DrawReturnFlags.CDRF_DODEFAULT);
                                    break;
                                }
                            default:
                                {
                                    msg.Result = new IntPtr((int)Win32Interop.DrawReturnFlags.CDRF_DODEFAULT);
                                    break;
                                }
                        }
                    }
                    break;
            }

        }

        #endregion

        #region Protected Methods

		private void OnBeginDrag(ref Message msg)
		{
			// Listeners get an empty item and the dragged index; a result of 0 lets the control go
			// on with its built-in drag.
			NMHEADER notify = (NMHEADER)msg.GetLParam(typeof(NMHEADER));

			if (HeaderBeginDrag != null)
			{
				HDITEM_INT hditem = new HDITEM_INT();

                HeaderBeginDrag(ref hditem, notify.iItem);
			}

			msg.Result = (IntPtr)0;
		}

		private void OnEndDrag(ref Message msg)
		{
			NMHEADER notify = (NMHEADER)msg.GetLParam(typeof(NMHEADER));
			// The dragged item is read from the native HDITEM; a result of 1 tells the control not
			// to apply the new order itself.
			HDITEM_INT hditem = (HDITEM_INT)Marshal.PtrToStructure(notify.phditem, typeof(HDITEM_INT));

			if (HeaderEndDrag != null)
			{
                HeaderEndDrag(ref hditem, notify.iItem);
			}

			msg.Result = (IntPtr)1;
		}

		protected void OnItemClick(ref Message msg)
		{
			NMHEADER notify = (NMHEADER)msg.GetLParam(typeof(NMHEADER));
			HDITEM_INT hditem = new HDITEM_INT();

			// Only the left button (iButton 0) raises HeaderLeftClick; other buttons are ignored.
			if ((notify.iButton == 0) && (HeaderLeftClick != null))
            {
                HeaderLeftClick(ref hditem, notify.iItem);
            }
        }

		/// <summary>
		/// Listeners get the native item by ref; the possibly edited copy and the NMHEADER are
		/// written back to native memory so the control sees any change, such as a clamped width.
		/// </summary>
		protected void OnTrackHeader(ref Message msg)
		{
			NMHEADER notify = (NMHEADER)msg.GetLParam(typeof(NMHEADER));
			HDITEM_INT hditem = (HDITEM_INT)Marshal.PtrToStructure(notify.phditem, typeof(HDITEM_INT));

			if (HeaderTrack != null)
            {
                HeaderTrack(ref hditem, notify.iItem);
            }

            Marshal.StructureToPtr(hditem, notify.phditem, false);
			Marshal.StructureToPtr(notify, msg.LParam, false);
		}

        protected void OnDividerDoubleClicked(ref Message msg)
		{
			NMHEADER notify = (NMHEADER)msg.GetLParam(typeof(NMHEADER));
			HDITEM_INT hditem = new HDITEM_INT();

			if (HeaderDividerDoubleClick != null)
            {
                HeaderDividerDoubleClick(ref hditem, notify.iItem);
            }
        }

		/// <summary>
		/// Marshals the item into temporary unmanaged memory for the message and frees it
		/// afterwards; returns -1 without sending when the control is not created.
		/// </summary>
		protected IntPtr HeaderFunction(HeaderMessages msg, int columnIndex, HDITEM item)
		{
			if (Created)
			{
				IntPtr lparam = IntPtr.Zero;
				lparam = Marshal.AllocHGlobal(Marshal.SizeOf(item));
				Marshal.StructureToPtr(item, lparam, false);

				IntPtr result = WindowsFunction.SendMessage(new HandleRef(this, Handle), (int)msg, new IntPtr(columnIndex), lparam);

				if (lparam != IntPtr.Zero)
				{
					Marshal.DestroyStructure(lparam, typeof(HDITEM));
					Marshal.FreeHGlobal(lparam);
				}

				return result;
			}
			return new IntPtr(-1);
		}

		protected override void WndProc(ref Message m)
		{
			// Mouse moves are also sent to the parent panel before default handling, so the panel
			// sees movement over the header.
			if (m.Msg == /* WM_MOUSEMOVE */ 512)
			{
				WindowsFunction.SendMessage(new HandleRef(mParentPanel, mParentPanel.Handle), m.Msg, m.LParam, m.WParam);
			}

			base.WndProc (ref m);
		}

        #endregion

        #region Properties

        /// <summary>
        /// Moves the window to the new point while keeping the stored size, without repainting.
        /// </summary>
        public Point Location
		{
			get { return m_bounds.Location; }
			set 
            { 
                m_bounds.Location = value;
                WindowsFunction.MoveWindow(new HandleRef(this, Handle), value.X, value.Y, Width, Height, false);
            }
		}

		/// <summary>
		/// Resizes in place at the stored location, again without repainting; Height has no setter,
		/// so it stays as given to Create.
		/// </summary>
		public int Width
		{
			get { return m_bounds.Width; }
			set 
            {
                m_bounds.Width = value;
                WindowsFunction.MoveWindow(new HandleRef(this, Handle), m_bounds.X, m_bounds.Y, m_bounds.Width, m_bounds.Height, false);
            }
		}

		public int Height
		{
			get { return m_bounds.Height; }
		}

		public bool Created
		{
			get 
            { 
                return m_created; 
            }
		}

		protected virtual CreateParams CreateParams
		{
			get
			{
				// Base window for Create: a visible clipping child of class SysHeader32; Create
				// adds the caller's styles on top.
				return new CreateParams { Style = (int)WindowStyles.WS_VISIBLE | (int)WindowStyles.WS_CHILD | (int)(WindowStyles.WS_CLIPSIBLINGS | WindowStyles.WS_CLIPCHILDREN) | 0x00000000 | 0x0, ClassName = "SysHeader32" };
			}
		}

		#endregion
	}

	/// <summary>
	/// Holds the HFONT from Font.ToHfont and deletes it with DeleteObject; the handle is zeroed
	/// afterwards, so repeated disposal or a later finalizer does nothing.
	/// </summary>
	internal sealed class FontHandleWrapper : MarshalByRefObject, IDisposable
	{
		internal FontHandleWrapper(Font font)
		{
			this.handle = font.ToHfont();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (this.handle != IntPtr.Zero)
			{
				WindowsFunction.DeleteObject(new HandleRef(this, this.handle));
				this.handle = IntPtr.Zero;
			}
		}

		~FontHandleWrapper()
		{
			Dispose(false);
		}

		internal IntPtr Handle  
        {
            get { return handle; }
        }

        private IntPtr handle;
	}
}
