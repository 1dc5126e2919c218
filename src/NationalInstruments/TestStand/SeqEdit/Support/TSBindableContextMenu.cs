/*
 * Extends the standard context menu with a Reset Value command for controls bound to a property.
 * Initialize keeps the control as IPropertyBindable, or null if it is not one. For a bound
 * control, CreateContextMenu builds the base menu and puts the reset item first, enabled only when
 * the control can reset to its default. It adds a separator after that item when clipboard
 * commands are on.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using MenuItem = System.Windows.Forms.MenuItem;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class TSBindableContextMenu : TSContextMenu
	{
		private IPropertyBindable mPropertyBindableControl;

		public TSBindableContextMenu(Control tsControl, Engine engine)
			: base(tsControl, engine)
		{
		}

		public TSBindableContextMenu(Control tsControl, Engine engine, bool clipboardCommandsEnabled)
			: base(tsControl, engine, clipboardCommandsEnabled)
		{
		}

		protected override void Initialize(Control tsControl, Engine engine, bool clipboardCommandsEnabled)
		{
			base.Initialize(tsControl, engine, clipboardCommandsEnabled);
			mPropertyBindableControl = tsControl as IPropertyBindable;
		}

		private bool CanReset => mPropertyBindableControl != null && mPropertyBindableControl.CanResetToDefault;

		public override ContextMenu CreateContextMenu()
		{
			var baseMenu = base.CreateContextMenu();

			if (mPropertyBindableControl != null && mPropertyBindableControl.IsBoundToProperty)
			{
				var resetMenuItem = new MenuItem(MiscUtil.RString(Engine, "TS_CONTEXT_MENU", "RESET_VALUE"),
					ResetValueMenuItemHandler);
				resetMenuItem.Enabled = CanReset;
				baseMenu.MenuItems.Add(0, resetMenuItem);

				if (ClipboardCommandsEnabled)
				{
					baseMenu.MenuItems.Add(1, new MenuItem("-"));
				}
			}

			return baseMenu;
		}

		/// <summary>
		/// Does nothing if the control is not property-bindable.
		/// </summary>
		private void ResetValueMenuItemHandler(object sender, EventArgs e)
		{
			mPropertyBindableControl?.ResetToDefault();
		}

	}
}
