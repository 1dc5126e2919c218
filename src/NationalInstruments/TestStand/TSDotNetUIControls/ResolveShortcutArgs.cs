/*
 * Pairs an edit action name with a keyboard shortcut. The constructor fills in a default for a
 * known name, and a handler may replace it through the ShortCut setter.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
	[ComVisible(false)]
	public class ResolveShortcutArgs : EventArgs
	{

		private string mActionName;
		public string ActionName
		{
			get
			{
				return mActionName;
			}
		}

		private Shortcut mShortCut;
		public Shortcut ShortCut
		{
			get
			{
				return mShortCut;
			}
			set
			{
				mShortCut = value;
			}
		}

		public ResolveShortcutArgs(string actionName)
		{
			mActionName = actionName;
			// Matching is exact and case-sensitive; any other name, including null, leaves
			// mShortCut at its default, Shortcut.None.
			switch (actionName)
			{
				case "EDIT_COPY":
					mShortCut = Shortcut.CtrlC;
					break;
				case "EDIT_CUT":
					mShortCut = Shortcut.CtrlX;
					break;
				case "EDIT_DELETE":
					mShortCut = Shortcut.Del;
					break;
				case "EDIT_PASTE":
					mShortCut = Shortcut.CtrlV;
					break;
				case "EDIT_RENAME":
					mShortCut = Shortcut.F2;
					break;
				case "EDIT_SMART_RENAME":
					mShortCut = Shortcut.CtrlF2;
					break;
			}
		}

	}

}
