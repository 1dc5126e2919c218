// Stand-in for the Windows window manager's ShowWindow, SendMessage, PostMessage and BeginPaint (user32.dll) under Mono: Mono's
// windows are managed, so the native stand-in (stubs/native/user32.c) hands these calls to the handlers registered here
// when the stand-ins load.
using System;
using System.ComponentModel;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Stubs.User32
{
	static class WindowManager
	{
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		delegate int ShowWindowHandler(IntPtr hWnd, int cmdShow);

		// Native code holds the handler: the field keeps it from the collector.
		static readonly ShowWindowHandler handler = ShowWindow;

		[DllImport("user32.dll")]
		static extern void SetShowWindowHandler(ShowWindowHandler handler);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		delegate IntPtr SendMessageHandler(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		static readonly SendMessageHandler sendHandler = SendMessage;

		[DllImport("user32.dll")]
		static extern void SetSendMessageHandler(SendMessageHandler handler);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		delegate int PostMessageHandler(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		static readonly PostMessageHandler postHandler = PostMessage;

		[DllImport("user32.dll")]
		static extern void SetPostMessageHandler(PostMessageHandler handler);

		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		delegate void BeginPaintHandler(IntPtr hWnd);

		static readonly BeginPaintHandler paintHandler = BeginPaint;

		[DllImport("user32.dll")]
		static extern void SetBeginPaintHandler(BeginPaintHandler handler);

		[ModuleInitializer]
		internal static void Register()
		{
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				SetShowWindowHandler(handler);
				SetSendMessageHandler(sendHandler);
				SetPostMessageHandler(postHandler);
				SetBeginPaintHandler(paintHandler);
			}
		}

		// As on Windows: the message goes into the queue of the window of the handle, here Mono's queue of the managed
		// control, whose message loop takes it in turn (a key down translated into its character, as a typed key is).
		static int PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			try
			{
				if (Control.FromHandle(hWnd) == null)
					return 0;
				Type xplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
				Type msgType = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
				MethodInfo post = xplatUI.GetMethod("PostMessage", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null);
				return (bool)post.Invoke(null, new object[] { hWnd, Enum.ToObject(msgType, msg), wParam, lParam }) ? 1 : 0;
			}
			catch (Exception e)
			{
				Application.OnThreadException(e);
				return 0;
			}
		}

		// As on Windows, BeginPaint validates the window's update region: Mono's start and end of a paint of the window.
		static void BeginPaint(IntPtr hWnd)
		{
			try
			{
				Type xplatUI = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI");
				const BindingFlags internalStatic = BindingFlags.NonPublic | BindingFlags.Static;
				var message = new object[] { Message.Create(hWnd, 0xF, IntPtr.Zero, IntPtr.Zero), hWnd, true };
				object paint = xplatUI.GetMethod("PaintEventStart", internalStatic).Invoke(null, message);
				xplatUI.GetMethod("PaintEventEnd", internalStatic).Invoke(null, new[] { message[0], hWnd, true, paint });
			}
			catch (Exception e)
			{
				Application.OnThreadException(e);
			}
		}

		// Control.SetVisibleCore called past the control's own override, as the window message reaches WinForms.
		static readonly Action<Control, bool> setVisibleCore = SetVisibleCore();

		static Action<Control, bool> SetVisibleCore()
		{
			DynamicMethod method = new DynamicMethod("SetVisibleCore", null, new[] { typeof(Control), typeof(bool) }, typeof(Control), true);
			ILGenerator il = method.GetILGenerator();
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Ldarg_1);
			il.Emit(OpCodes.Call, typeof(Control).GetMethod("SetVisibleCore", BindingFlags.NonPublic | BindingFlags.Instance));
			il.Emit(OpCodes.Ret);
			return (Action<Control, bool>)method.CreateDelegate(typeof(Action<Control, bool>));
		}

		// TVM_SETITEM (TVITEM: mask, hItem, state, stateMask) setting a tree node's state image: Mono keeps a node's check
		// in the node, Windows in that image (2 is checked; 0, no box, is unchecked). No AfterCheck, as on Windows.
		// A mouse button message goes to the window procedure of the handle's control before this returns, as on Windows.
		static IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
		{
			try
			{
				if (msg >= 0x201 && msg <= 0x209 && Control.FromHandle(hWnd) != null)
				{
					Type msgType = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
					MethodInfo send = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI").GetMethod("SendMessage", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(IntPtr), msgType, typeof(IntPtr), typeof(IntPtr) }, null);
					return (IntPtr)send.Invoke(null, new object[] { hWnd, Enum.ToObject(msgType, msg), wParam, lParam });
				}
				TreeView tree = msg == 0x113F ? Control.FromHandle(hWnd) as TreeView : null;
				if (tree == null || (Marshal.ReadInt32(lParam) & 0x8) == 0 || (Marshal.ReadInt32(lParam, IntPtr.Size * 2 + 4) & 0xF000) == 0)
					return IntPtr.Zero;
				TreeNode node = TreeNode.FromHandle(tree, Marshal.ReadIntPtr(lParam, IntPtr.Size));
				if (node == null)
					return IntPtr.Zero;
				typeof(TreeNode).GetField("check", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(node, (Marshal.ReadInt32(lParam, IntPtr.Size * 2) & 0xF000) >> 12 == 2);
				return (IntPtr)1;
			}
			catch (Exception e)
			{
				Application.OnThreadException(e);
				return IntPtr.Zero;
			}
		}

		// As on Windows: the window shows (any command but SW_HIDE, 0) or hides without a call to the control's
		// SetVisibleCore, and WinForms, told of it, makes the control visible (creating it) or hidden, raising no
		// Load of a form (Mono's creation of a form would); gives whether the window was visible.
		static int ShowWindow(IntPtr hWnd, int cmdShow)
		{
			try
			{
				Control control = Control.FromHandle(hWnd);
				if (control == null)
					return 0;
				bool wasVisible = control.Visible;
				EventHandlerList events = null;
				object loadKey = null;
				Delegate load = null;
				if (control is Form && !control.Created)
				{
					events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
					loadKey = typeof(Form).GetField("LoadEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
					load = events[loadKey];
					events.RemoveHandler(loadKey, load);
				}
				try
				{
					setVisibleCore(control, cmdShow != 0);
				}
				finally
				{
					if (load != null)
						events.AddHandler(loadKey, load);
				}
				return wasVisible ? 1 : 0;
			}
			catch (Exception e)
			{
				// As a window procedure does: the failure goes to the application, not into native code.
				Application.OnThreadException(e);
				return 0;
			}
		}
	}
}
