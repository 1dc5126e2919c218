/* Stand-in for the Windows window manager (user32.dll), which Mono on Linux lacks: the calls that
 * src/Win32Interop/WindowsFunction.cs declares. Mono's WinForms keeps its own windows, focus, menus and
 * scroll bars, so here no native window exists: queries about one answer "none", and requests to change one
 * are accepted and leave Mono's windows as they are, but for ShowWindow, SendMessage, PostMessage and BeginPaint. */
#include <dlfcn.h>
#include <stdint.h>

typedef intptr_t HANDLE;

/* SendMessage too goes to a handler the stand-ins register, which answers the few messages Mono's controls need. */
static HANDLE (*sendMessage)(HANDLE, int, HANDLE, HANDLE);
void SetSendMessageHandler(HANDLE (*handler)(HANDLE, int, HANDLE, HANDLE)) { sendMessage = handler; }
HANDLE SendMessage(HANDLE hWnd, int msg, HANDLE wParam, HANDLE lParam) { return sendMessage ? sendMessage(hWnd, msg, wParam, lParam) : 0; }

/* A posted message goes to a handler too, which queues it for the managed control of the handle. */
static int (*postMessage)(HANDLE, int, HANDLE, HANDLE);
void SetPostMessageHandler(int (*handler)(HANDLE, int, HANDLE, HANDLE)) { postMessage = handler; }
int PostMessage(HANDLE hWnd, int msg, HANDLE wParam, HANDLE lParam) { return postMessage ? postMessage(hWnd, msg, wParam, lParam) : 0; }

/* Showing a window is the one request that reaches Mono's windows: through the handler the stand-ins register
 * (stubs/User32/WindowManager.cs), which finds the managed control of the handle. */
static int (*showWindow)(HANDLE, int);
void SetShowWindowHandler(int (*handler)(HANDLE, int)) { showWindow = handler; }
int ShowWindow(HANDLE hWnd, int cmdShow) { return showWindow ? showWindow(hWnd, cmdShow) : 0; }

int MoveWindow(HANDLE hWnd, int x, int y, int width, int height, int repaint) { return 1; }
int SetWindowPos(HANDLE hWnd, HANDLE after, int x, int y, int cx, int cy, unsigned flags) { return 1; }
int IsWindow(HANDLE hWnd) { return 0; }
int IsWindowVisible(HANDLE hWnd) { return 0; }
HANDLE GetParent(HANDLE hWnd) { return 0; }
HANDLE GetFocus(void) { return 0; }
HANDLE GetActiveWindow(void) { return 0; }
short GetAsyncKeyState(int vKey) { return 0; }

/* The metrics the callers ask for, of a plain 1280x1024 screen with 17-pixel scroll bars. */
int GetSystemMetrics(int index)
{
	switch (index)
	{
	case 0: return 1280;            /* SM_CXSCREEN */
	case 1: return 1024;            /* SM_CYSCREEN */
	case 2: case 3: case 9: case 10: case 20: case 21: return 17; /* scroll bar widths, arrows, thumbs */
	case 5: case 6: return 1;       /* SM_CXBORDER, SM_CYBORDER */
	case 11: case 12: return 32;    /* SM_CXICON, SM_CYICON */
	case 49: case 50: return 16;    /* SM_CXSMICON, SM_CYSMICON */
	default: return 0;
	}
}

/* BeginPaint validates the window's update region, as on Windows: through the handler the stand-ins register, in
 * Mono's window; else Mono paints the window again and again and paints nothing else. */
static void (*beginPaint)(HANDLE);
void SetBeginPaintHandler(void (*handler)(HANDLE)) { beginPaint = handler; }
HANDLE BeginPaint(HANDLE hWnd, void *ps) { if (beginPaint) beginPaint(hWnd); return 0; }
int EndPaint(HANDLE hWnd, void *ps) { return 1; }
int InvertRect(HANDLE hdc, void *rect) { return 0; }
int ShowScrollBar(HANDLE hWnd, int bar, int show) { return 1; }
int IsClipboardFormatAvailable(unsigned format) { return 0; }
int DeleteMenu(HANDLE hMenu, int item, unsigned flags) { return 0; }
int WinHelp(HANDLE hWnd, const void *helpFile, unsigned command, uintptr_t data) { return 0; }
int GetWindowLong(HANDLE hWnd, int index) { return 0; }
HANDLE GetWindowLongPtr(HANDLE hWnd, int index) { return 0; }
int SetWindowLong(HANDLE hWnd, int index, int value) { return 0; }
HANDLE SetWindowLongPtr(HANDLE hWnd, int index, HANDLE value) { return 0; }
int InsertMenuItemW(HANDLE hMenu, int item, int byPosition, void *info) { return 0; }
int InsertMenuW(HANDLE hMenu, int position, unsigned flags, HANDLE id, const void *text) { return 0; }
int ModifyMenuW(HANDLE hMenu, int item, unsigned flags, HANDLE id, const void *text) { return 0; }
int GetMenuStringW(HANDLE hMenu, int item, void *text, int maxCount, unsigned flags) { return 0; }
int GetMenuItemCount(HANDLE hMenu) { return -1; }
unsigned GetMenuState(HANDLE hMenu, int item, unsigned flags) { return 0xFFFFFFFF; }

/* Under Mono an icon handle is a GDI+ bitmap (see comctl32.c): destroying it disposes that bitmap. */
int DestroyIcon(HANDLE hIcon)
{
	static int (*dispose)(HANDLE);
	if (!dispose)
		dispose = dlsym(dlopen("libgdiplus.so.0", RTLD_LAZY), "GdipDisposeImage");
	return dispose && dispose(hIcon) == 0;
}
