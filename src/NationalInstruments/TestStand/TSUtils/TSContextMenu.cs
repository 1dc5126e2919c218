/*
 * Builds a Windows Forms right-click menu offering Cut, Copy, Paste, Delete and Select All for one
 * control. Both constructors go through the virtual Initialize, which stores the engine, the
 * clipboard flag and the control cast to IEditSupport. CreateContextMenu then builds localized
 * items only when the flag is set. Each item's enabled state comes from a Can property, and its
 * click handler forwards to the matching Do method on the control. If the control lacks
 * IEditSupport, every Can property returns false and every handler does nothing.
 */
using System;

using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.TSUtils
{
	/// <Summary>
	/// TSContextMenu is intended to be used as a base class for a Window that supports a default right-click menu
	/// containing Cut, Copy, Paste, Delete, and Select All.
	/// </Summary>
	/// 
	
	public class TSContextMenu
	{
		/// <summary>
		/// Null when the control does not implement IEditSupport, which is why every handler and
		/// Can property checks it first.
		/// </summary>
		private IEditSupport mClipboardControl;

		protected NationalInstruments.TestStand.Interop.API.Engine Engine
		{
			get { return mEngine; }
		}
		private NationalInstruments.TestStand.Interop.API.Engine mEngine;

		protected bool ClipboardCommandsEnabled
		{
			get { return mClipboardCommandsEnabled; }
		}

		private bool mClipboardCommandsEnabled;

		public delegate bool ClipboardCommandsEnabledDelegate();

		public TSContextMenu(System.Windows.Forms.Control tsControl, NationalInstruments.TestStand.Interop.API.Engine engine)
		{
			// By default, clipboard commands appear only when the control implements IEditSupport.
			this.Initialize(tsControl, engine, (tsControl is IEditSupport));
		}

		/// <summary>
		/// Passing true for a control without IEditSupport still adds the five items, but they are
		/// disabled and their handlers do nothing.
		/// </summary>
		public TSContextMenu(System.Windows.Forms.Control tsControl, NationalInstruments.TestStand.Interop.API.Engine engine, bool clipboardCommandsEnabled)
		{
			this.Initialize(tsControl, engine, clipboardCommandsEnabled);
		}

		/// <summary>
		/// Runs from the base constructor, so an override executes before the derived class's own
		/// constructor body.
		/// </summary>
		protected virtual void Initialize(System.Windows.Forms.Control tsControl, NationalInstruments.TestStand.Interop.API.Engine engine, bool clipboardCommandsEnabled)
		{
			mClipboardCommandsEnabled = clipboardCommandsEnabled;
			mClipboardControl = tsControl as IEditSupport;
			mEngine = engine;
		}

		private void CutMenuItemHandler(object sender, System.EventArgs e)
		{
			if (mClipboardControl != null)
			{
				mClipboardControl.DoCut();
			}
		}

		private void CopyMenuItemHandler(object sender, System.EventArgs e)
		{
			if (mClipboardControl != null)
			{
				mClipboardControl.DoCopy();
			}
		}

		private void PasteMenuItemHandler(object sender, System.EventArgs e)
		{
			if (mClipboardControl != null)
			{
				mClipboardControl.DoPaste();
			}
		}

		private void DeleteMenuItemHandler(object sender, System.EventArgs e)
		{
			if (mClipboardControl != null)
			{
				mClipboardControl.DoDelete();
			}
		}

		private void SelectAllMenuItemHandler(object sender, System.EventArgs e)
		{
			if (mClipboardControl != null)
			{
				mClipboardControl.DoSelectAll();
			}
		}

		/// <summary>
		/// Each Can property requires both a non-null control and that control's own answer, so a
		/// missing control reads as false.
		/// </summary>
		private bool CanCut
		{
			get
			{
				return mClipboardControl != null && mClipboardControl.CanCut();
			}
		}
		private bool CanCopy
		{
			get
			{
				return mClipboardControl != null && mClipboardControl.CanCopy();
			}
		}
		private bool CanPaste
		{
			get
			{
				return mClipboardControl != null && mClipboardControl.CanPaste();
			}
		}
		private bool CanDelete
		{
			get
			{
				return mClipboardControl != null && mClipboardControl.CanDelete();
			}
		}
		private bool CanSelectAll
		{
			get
			{
				return mClipboardControl != null && mClipboardControl.CanSelectAll();
			}
		}

		/// <Summary>
		/// CreateContextMenu fills in the ContextMenu's items.
		/// If you create your own menu item, override this method and then call base.CreateContextMenu()
		/// after you are done adding the other menu items.
		/// </Summary>
		public virtual ContextMenu CreateContextMenu()
		{
			ContextMenu contextMenu = new ContextMenu();
			// When the flag is false, nothing is added and an empty menu is returned for a derived
			// override to fill.
			contextMenu.MenuItems.Clear();

			if (mClipboardCommandsEnabled)
			{
				// Cut
				MenuItem cutItem = new MenuItem(MiscUtil.RString(mEngine, "TS_CONTEXT_MENU", "EDIT_CUT"), new EventHandler(this.CutMenuItemHandler));
				// Enabled is read once, when the menu is built, so later selection or clipboard
				// changes are not reflected until CreateContextMenu is called again.
				cutItem.Enabled = CanCut;
				cutItem.ShowShortcut = true;
				cutItem.Shortcut = Shortcut.CtrlX;

				// Copy
				MenuItem copyItem = new MenuItem(MiscUtil.RString(mEngine, "TS_CONTEXT_MENU", "EDIT_COPY"), new EventHandler(this.CopyMenuItemHandler));
				copyItem.Enabled = CanCopy;
				copyItem.Shortcut = Shortcut.CtrlC;

				// Paste
				MenuItem pasteItem = new MenuItem(MiscUtil.RString(mEngine, "TS_CONTEXT_MENU", "EDIT_PASTE"), new EventHandler(this.PasteMenuItemHandler));
				pasteItem.Enabled = CanPaste;
				pasteItem.Shortcut = Shortcut.CtrlV;

				// Delete
				MenuItem deleteItem = new MenuItem(MiscUtil.RString(mEngine, "TS_CONTEXT_MENU", "EDIT_DELETE"), new EventHandler(this.DeleteMenuItemHandler));
				deleteItem.Enabled = CanDelete;
				deleteItem.Shortcut = Shortcut.Del;

				// Select All
				MenuItem selectAllItem = new MenuItem(MiscUtil.RString(mEngine, "TS_CONTEXT_MENU", "EDIT_SELECT_ALL"), new EventHandler(this.SelectAllMenuItemHandler));
				selectAllItem.Enabled = CanSelectAll;
				selectAllItem.Shortcut = Shortcut.CtrlA;

				contextMenu.MenuItems.Add(cutItem);
				contextMenu.MenuItems.Add(copyItem);
				contextMenu.MenuItems.Add(pasteItem);
				contextMenu.MenuItems.Add(deleteItem);
				// A "-" caption adds a separator line, placing Select All in its own group after
				// Delete.
				contextMenu.MenuItems.Add("-");
				contextMenu.MenuItems.Add(selectAllItem);
			}

			return contextMenu;
		}

	}
}
