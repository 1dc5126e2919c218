using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Win32Interop
{
    /// <summary>
    /// Declarations of the Windows functions the editor calls, with the few helpers that pack or
    /// unpack message parameters. The declarations only work on Windows; the helpers work anywhere.
    /// </summary>
    public sealed class WindowsFunction
    {
        #region Constants

        public const int WM_MOUSEACTIVATE = 0x0021;
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_LBUTTONUP = 0x0202;
        public const int WM_LBUTTONDBLCLK = 0x0203;
        public const int WM_RBUTTONDOWN = 0x0204;
        public const int WM_RBUTTONUP = 0x0205;
        public const int WM_RBUTTONDBLCLK = 0x0206;
        public const int WM_MBUTTONDOWN = 0x0207;
        public const int WM_MBUTTONUP = 0x0208;
        public const int WM_MBUTTONDBLCLK = 0x0209;

        public const int MA_NOACTIVATE = 3;
        public const int CS_DROPSHADOW = 0x00020000;

        public const int SWP_NOSIZE = 0x0001;
        public const int SWP_NOMOVE = 0x0002;
        public const int SWP_NOACTIVATE = 0x0010;
        public const int SWP_SHOWWINDOW = 0x0040;
        public const int SWP_HIDEWINDOW = 0x0080;
        private const int SWP_NOZORDER = 0x0004;
        private const int SWP_FRAMECHANGED = 0x0020;

        private const uint MF_BYPOSITION = 0x0400;
        private const uint MF_SEPARATOR = 0x0800;
        private const uint MF_STRING = 0x0000;
        private const uint MIIM_ID = 0x0002;
        private const uint MIIM_STATE = 0x0001;
        private const uint MIIM_STRING = 0x0040;
        private const uint MFS_DISABLED = 0x0003;

        #endregion

        public enum ShowStyles : int
        {
            SW_HIDE = 0,
            SW_SHOWNA = 8
        }

        public enum SystemMetric : int
        {
            SM_CXPADDEDBORDER = 92
        }

        private WindowsFunction()
        {
        }

        #region user32

        /// <summary>
        /// These overloads share one entry point and differ only in how the message is typed for
        /// the caller.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(HandleRef hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(HandleRef hWnd, WindowsMessage msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool PostMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool PostMessage(HandleRef hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(HandleRef hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(HandleRef hWnd, ShowStyles nCmdShow);

        [DllImport("user32.dll")]
        public static extern bool MoveWindow(HandleRef hWnd, int x, int y, int width, int height, bool repaint);

        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(HandleRef hWnd, HandleRef hWndInsertAfter, int x, int y, int cx, int cy, uint flags);

        [DllImport("user32.dll")]
        public static extern bool IsWindow(HandleRef hWnd);

        [DllImport("user32.dll")]
        public static extern bool IsWindowVisible(HandleRef hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetParent(HandleRef hWnd);

        [DllImport("user32.dll")]
        public static extern IntPtr GetFocus();

        [DllImport("user32.dll")]
        public static extern IntPtr GetActiveWindow();

        [DllImport("user32.dll")]
        public static extern short GetAsyncKeyState(int vKey);

        [DllImport("user32.dll")]
        public static extern int GetSystemMetrics(SystemMetric metric);

        [DllImport("user32.dll")]
        public static extern IntPtr BeginPaint(HandleRef hWnd, ref NationalInstruments.TestStand.PAINTSTRUCT ps);

        [DllImport("user32.dll")]
        public static extern bool EndPaint(HandleRef hWnd, ref NationalInstruments.TestStand.PAINTSTRUCT ps);

        [DllImport("user32.dll")]
        public static extern bool InvertRect(HandleRef hdc, ref RECT rect);

        [DllImport("user32.dll")]
        public static extern bool ShowScrollBar(HandleRef hWnd, ScrollBarType bar, bool show);

        [DllImport("user32.dll")]
        public static extern bool IsClipboardFormatAvailable(uint format);

        [DllImport("user32.dll")]
        public static extern bool DeleteMenu(HandleRef hMenu, int item, MenuFlags flags);

        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(HandleRef hIcon);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool WinHelp(HandleRef hWnd, string helpFile, uint command, UIntPtr data);

        /// <summary>
        /// GetWindowLongPtr and SetWindowLongPtr are exported only by 64-bit user32, so these stay
        /// private and callers go through the IntPtr.Size checks below.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        private static extern int GetWindowLong32(HandleRef hWnd, GWLIndex index);

        [DllImport("user32.dll", EntryPoint = "GetWindowLongPtr")]
        private static extern IntPtr GetWindowLongPtr64(HandleRef hWnd, GWLIndex index);

        [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
        private static extern int SetWindowLong32(HandleRef hWnd, GWLIndex index, int value);

        [DllImport("user32.dll", EntryPoint = "SetWindowLongPtr")]
        private static extern IntPtr SetWindowLongPtr64(HandleRef hWnd, GWLIndex index, IntPtr value);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "InsertMenuItemW")]
        private static extern bool InsertMenuItemNative(HandleRef hMenu, int item, bool byPosition, ref MENUITEMINFO info);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "InsertMenuW")]
        private static extern bool InsertMenu(HandleRef hMenu, int position, uint flags, IntPtr id, string text);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "ModifyMenuW")]
        private static extern bool ModifyMenu(HandleRef hMenu, int item, uint flags, IntPtr id, string text);

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "GetMenuStringW")]
        private static extern int GetMenuString(HandleRef hMenu, int item, StringBuilder text, int maxCount, uint flags);

        [DllImport("user32.dll")]
        private static extern int GetMenuItemCount(HandleRef hMenu);

        [DllImport("user32.dll")]
        private static extern uint GetMenuState(HandleRef hMenu, int item, uint flags);

        /// <summary>
        /// Layout must match the native struct field for field; cbSize is taken from Marshal.SizeOf
        /// of this type.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct MENUITEMINFO
        {
            public int cbSize;
            public uint fMask;
            public uint fType;
            public uint fState;
            public int wID;
            public IntPtr hSubMenu;
            public IntPtr hbmpChecked;
            public IntPtr hbmpUnchecked;
            public IntPtr dwItemData;
            public string dwTypeData;
            public int cch;
            public IntPtr hbmpItem;
        }

        #endregion

        #region gdi32, kernel32, uxtheme, shell32, shlwapi, comctl32, hhctrl

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(HandleRef hObject);

        [DllImport("gdi32.dll")]
        public static extern int SetTextColor(IntPtr hdc, int color);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr LoadLibrary(string fileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern IntPtr LoadLibraryEx(string fileName, IntPtr hFile, uint flags);

        [DllImport("kernel32.dll")]
        public static extern bool FreeLibrary(IntPtr hModule);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern uint GetDllDirectoryW(uint bufferLength, StringBuilder buffer);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        public static extern bool SetDllDirectoryW(string pathName);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        public static extern int GetPrivateProfileString(string section, string key, string defaultValue, byte[] returnedString, int size, string fileName);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern bool WritePrivateProfileString(string section, string key, string value, string fileName);

        [DllImport("uxtheme.dll")]
        public static extern int GetThemeBackgroundRegion(HandleRef hTheme, HandleRef hdc, int partId, int stateId, COMRECT rect, ref IntPtr region);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "SHBrowseForFolderW")]
        public static extern IntPtr SHBrowseForFolder([In] BrowseInfo browseInfo);

        [DllImport("shell32.dll")]
        public static extern int SHGetSpecialFolderLocation(HandleRef hwndOwner, int folder, ref IntPtr pidl);

        [DllImport("shlwapi.dll")]
        public static extern int SHAutoComplete(HandleRef hwndEdit, SHAutoCompleteFlags flags);

        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        public static extern int StrCmpLogicalW(string psz1, string psz2);

        [DllImport("comctl32.dll")]
        public static extern IntPtr ImageList_GetIcon(IntPtr himl, int index, int flags);

        [DllImport("hhctrl.ocx", CharSet = CharSet.Unicode, EntryPoint = "HtmlHelpW")]
        public static extern IntPtr HtmlHelp(HandleRef hwndCaller, string file, uint command, UIntPtr data);

        /// <summary>
        /// The engine's translator writes a sequence file in another format; message receives its
        /// error text. Returns the engine's error code (0 when it succeeded).
        /// </summary>
        [DllImport("TSEngine.dll", CharSet = CharSet.Unicode)]
        public static extern int TranslateFromSequenceFile([MarshalAs(UnmanagedType.IDispatch)] object sequenceFile, string outputFilePath, int format, StringBuilder message, int messageSize);

        #endregion

        #region Helpers

        /// <summary>
        /// Packs low into the low word and high into the high word, the layout of a point lParam.
        /// </summary>
        public static int MakeLong(int low, int high)
        {
            // The low value is masked so a negative low does not spill into the high word. For
            // example, MakeLong(-1, 2) is 0x0002FFFF and MakeLong(10, 20) is 0x0014000A.
            return (high << 16) | (low & 0xFFFF);
        }

        public static int LoWord(IntPtr value)
        {
            // Truncated to 32 bits first so 64-bit pointers work; the result is unsigned, 0 to
            // 65535.
            return unchecked((int)value.ToInt64()) & 0xFFFF;
        }

        /// <summary>
        /// The coordinates of a mouse lParam are signed words, so positions left of or above the
        /// window come back negative.
        /// </summary>
        public static int Get_X_LParam(IntPtr lParam)
        {
            // The cast keeps the low 16 bits as signed, e.g. lParam 0x0000FFFF gives x = -1.
            return unchecked((short)lParam.ToInt64());
        }

        public static int Get_Y_LParam(IntPtr lParam)
        {
            // For example, lParam 0xFFFE0010 gives y = -2.
            return unchecked((short)(lParam.ToInt64() >> 16));
        }

        public static IntPtr SetWindowLongPtr(HandleRef hWnd, GWLIndex index, IntPtr value)
        {
            // On 32-bit processes the value is truncated to Int32, which is all SetWindowLong can
            // hold.
            if (IntPtr.Size == 4)
                return new IntPtr(SetWindowLong32(hWnd, index, value.ToInt32()));
            return SetWindowLongPtr64(hWnd, index, value);
        }

        /// <summary>
        /// Removes and then adds window style bits. Returns false when the style was already as
        /// asked, so nothing was changed.
        /// </summary>
        public static bool ModifyStyle(HandleRef hWnd, Enum remove, Enum add)
        {
            return ModifyWindowLong(hWnd, GWLIndex.GWL_STYLE, remove, add);
        }

        public static bool ModifyStyleEx(HandleRef hWnd, Enum remove, Enum add)
        {
            return ModifyWindowLong(hWnd, GWLIndex.GWL_EXSTYLE, remove, add);
        }

        private static bool ModifyWindowLong(HandleRef hWnd, GWLIndex index, Enum remove, Enum add)
        {
            long style = IntPtr.Size == 4 ? GetWindowLong32(hWnd, index) : GetWindowLongPtr64(hWnd, index).ToInt64();
            // A bit in both remove and add ends up set, because add is applied after remove.
            long newStyle = (style & ~Convert.ToInt64(remove)) | Convert.ToInt64(add);
            if (newStyle == style)
                return false;
            // Styles are 32-bit, so truncating to int loses nothing.
            SetWindowLongPtr(hWnd, index, new IntPtr(unchecked((int)newStyle)));
            // SWP_FRAMECHANGED makes Windows apply the new style to the frame. The other flags
            // keep position, size, z-order and activation, so the null insert-after handle is
            // ignored.
            SetWindowPos(hWnd, new HandleRef(), 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_NOACTIVATE | SWP_FRAMECHANGED);
            return true;
        }

        /// <summary>
        /// True while any key or mouse button is held. Off Windows only the modifier keys and mouse
        /// buttons can be read.
        /// </summary>
        public static bool IsAnyKeyDown()
        {
            // Off Windows NT, user32 is not available, so the WinForms state stands in.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                return Control.ModifierKeys != Keys.None || Control.MouseButtons != MouseButtons.None;
            // Checks every virtual key code from 1 to 255; the high bit of GetAsyncKeyState means
            // the key is down now.
            for (int vk = 1; vk < 256; vk++)
            {
                if ((GetAsyncKeyState(vk) & 0x8000) != 0)
                    return true;
            }
            return false;
        }

        public static void SHMemFree(IntPtr pidl)
        {
            Marshal.FreeCoTaskMem(pidl);
        }

        public static bool InsertMenuItem(HandleRef hMenu, int position, int id, string text, bool enabled)
        {
            MENUITEMINFO info = new MENUITEMINFO();
            info.cbSize = Marshal.SizeOf(typeof(MENUITEMINFO));
            // Only the id, text and state are read; other fields stay zero.
            info.fMask = MIIM_ID | MIIM_STRING | MIIM_STATE;
            info.wID = id;
            info.dwTypeData = text;
            info.fState = enabled ? 0 : MFS_DISABLED;
            // byPosition true: position is an index into the menu, not a command id.
            return InsertMenuItemNative(hMenu, position, true, ref info);
        }

        public static bool InsertSeparator(HandleRef hMenu, int position)
        {
            return InsertMenu(hMenu, position, MF_BYPOSITION | MF_SEPARATOR, IntPtr.Zero, null);
        }

        public static string GetMenuItemText(HandleRef hMenu, int id)
        {
            StringBuilder text = new StringBuilder(256);
            // Flags 0 selects the item by command id. Text longer than 255 characters is cut off.
            GetMenuString(hMenu, id, text, text.Capacity, 0);
            return text.ToString();
        }

        public static bool SetMenuItemText(HandleRef hMenu, int id, string text)
        {
            return ModifyMenu(hMenu, id, MF_STRING, new IntPtr(id), text);
        }

        /// <summary>
        /// Deletes separators at the top and bottom of a menu and every separator that follows
        /// another one, as left behind when items were deleted.
        /// </summary>
        public static void CleanupMenuSeparators(HandleRef hMenu)
        {
            // Starting as if a separator came before makes leading separators get deleted. For
            // example, [sep, A, sep, sep, B, sep] becomes [A, sep, B].
            bool previousIsSeparator = true;
            // The count is re-read each pass because deleting shrinks the menu.
            for (int i = 0; i < GetMenuItemCount(hMenu); )
            {
                bool isSeparator = (GetMenuState(hMenu, i, MF_BYPOSITION) & MF_SEPARATOR) != 0;
                if (isSeparator && previousIsSeparator)
                    DeleteMenu(hMenu, i, (MenuFlags)MF_BYPOSITION);
                else
                {
                    previousIsSeparator = isSeparator;
                    i++;
                }
            }
            // After the loop no two separators are adjacent, so at most one trailing separator is
            // left to delete.
            int count = GetMenuItemCount(hMenu);
            if (count > 0 && (GetMenuState(hMenu, count - 1, MF_BYPOSITION) & MF_SEPARATOR) != 0)
                DeleteMenu(hMenu, count - 1, (MenuFlags)MF_BYPOSITION);
        }

        /// <summary>
        /// Converts an image to an OLE picture (IPictureDisp) for ActiveX properties.
        /// </summary>
        public static object ImageToOleIcon(Image image)
        {
            // Mono has no OLE pictures: there the image itself stands for one.
            return image == null ? null : Type.GetType("Mono.Runtime") != null ? image : OleImageConverter.ToPicture(image);
        }

        /// <summary>
        /// Derived from AxHost only to reach its protected static GetIPictureDispFromPicture. The
        /// private constructor is never called, so the GUID passed to the base is never used.
        /// </summary>
        private sealed class OleImageConverter : AxHost
        {
            private OleImageConverter() : base(Guid.Empty.ToString())
            {
            }

            internal static object ToPicture(Image image)
            {
                return GetIPictureDispFromPicture(image);
            }
        }

        /// <summary>
        /// Returns the path unchanged when it fits in maxNumPixels in the control's font. Otherwise
        /// the folders after the root are replaced by "..." one at a time, from the left
        /// (C:\a\b\c\file.seq, C:\...\b\c\file.seq, C:\...\c\file.seq, ...); if even the root and
        /// the file name do not fit, the file name is shortened to the 8.3 form xxxxxx~1.yyy.
        /// </summary>
        public static string GetAbbreviatedPathNameToFit(Control ctrl, string pathStr, int maxNumPixels)
        {
            if (string.IsNullOrEmpty(pathStr))
                return string.Empty;
            Font font = ctrl != null ? ctrl.Font : Control.DefaultFont;
            if (Fits(pathStr, font, maxNumPixels))
                return pathStr;

            string[] parts = pathStr.Split('\\', '/');
            // Rebuilt paths use a backslash whenever the path contains one, so mixed separators
            // come back uniform.
            char separator = pathStr.IndexOf('\\') >= 0 ? '\\' : '/';
            string fileName = parts[parts.Length - 1];
            string root = parts.Length > 1 ? parts[0] + separator : string.Empty;
            // parts[1] is the first folder after the root, so first = 2 already drops one folder.
            // The last try keeps only the file name after "...".
            for (int first = 2; first < parts.Length; first++)
            {
                string candidate = root + "..." + separator + string.Join(separator.ToString(), parts, first, parts.Length - first);
                if (Fits(candidate, font, maxNumPixels))
                    return candidate;
            }
            string extension = Path.GetExtension(fileName);
            string stem = Path.GetFileNameWithoutExtension(fileName);
            // The stem keeps 6 characters plus "~1", and the extension keeps at most 4 characters
            // including the dot. For example, "MySequenceFile.seq" becomes "MySequ~1.seq".
            string shortName = (stem.Length > 6 ? stem.Substring(0, 6) + "~1" : stem) + (extension.Length > 4 ? extension.Substring(0, 4) : extension);
            // This result is not measured again, so it can still be wider than maxNumPixels. A
            // bare file name gets no root, and a single-folder path gets no "...".
            return (parts.Length > 2 ? root + "..." + separator : root) + shortName;
        }

        private static bool Fits(string text, Font font, int maxNumPixels)
        {
            // NoPrefix measures '&' as a character instead of a mnemonic marker, matching how
            // paths are drawn.
            return TextRenderer.MeasureText(text, font, Size.Empty, TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine).Width <= maxNumPixels;
        }

        #endregion
    }
}
