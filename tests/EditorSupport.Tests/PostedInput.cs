using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace EditorSupport.Tests
{
	/// <summary>
	/// Keys and clicks as the keyboard and mouse give them: posted to a control's window in Mono's message queue, so the form's
	/// message loop (a modal dialog's, or Application.Run's) takes them through its dialog-key processing to the control.
	/// </summary>
	static class PostedInput
	{
		const int WM_KEYDOWN = 0x100, WM_KEYUP = 0x101, WM_LBUTTONDOWN = 0x201, WM_LBUTTONUP = 0x202;

		static void Post(Control control, int message, int wParam, int lParam)
		{
			Type xplatui = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUI"), msg = typeof(Control).Assembly.GetType("System.Windows.Forms.Msg");
			xplatui.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null)
				.Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, message), (IntPtr)wParam, (IntPtr)lParam });
		}

		/// <summary>Presses and releases each key on the control. The loop queues the character a key types behind the keys posted
		/// with it, so a key that acts on the text goes in a later step than the typing.</summary>
		public static void Press(Control control, params Keys[] keys)
		{
			foreach (Keys key in keys)
			{
				Post(control, WM_KEYDOWN, (int)key, 0);
				Post(control, WM_KEYUP, (int)key, 0);
			}
		}

		/// <summary>
		/// Shows the form as a modal dialog and runs the steps one a tick of its message loop, which takes the input a step posted
		/// before the next step runs. Fails when a step fails or the dialog closed before its last step; a dialog its last step left
		/// open is closed.
		/// </summary>
		public static DialogResult ShowDialog(Form form, params Action[] steps)
		{
			int next = 0;
			Exception failure = null;
			using (Timer timer = new Timer { Interval = 100 })
			{
				timer.Tick += delegate
				{
					if (next == steps.Length || failure != null)
					{
						form.Close();
						return;
					}
					try { steps[next++](); }
					catch (Exception e) { failure = e; }
				};
				timer.Start();
				DialogResult result = form.ShowDialog();
				if (failure != null)
					throw new InvalidOperationException("Step " + next + " failed", failure);
				if (next < steps.Length)
					throw new InvalidOperationException("The dialog closed (" + result + ") before step " + (next + 1));
				return result;
			}
		}

		/// <summary>Clicks the left button at a point of the control's client area.</summary>
		public static void Click(Control control, Point point)
		{
			int position = (point.Y << 16) | (point.X & 0xFFFF);
			Post(control, WM_LBUTTONDOWN, 1, position);
			Post(control, WM_LBUTTONUP, 0, position);
		}
	}
}
