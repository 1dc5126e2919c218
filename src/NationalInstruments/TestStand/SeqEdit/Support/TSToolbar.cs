/*
 * Extends the WinForms toolbar with keyboard navigation that skips disabled buttons, and adds
 * TestStand translation and child-location support. mIndexOfButtonWithFocus tracks which button
 * keyboard input is on. OnGotFocus seeds it from the mouse position or from the first enabled
 * button. PreProcessMessage then moves it on Tab, Shift+Tab and the arrow keys. While another
 * enabled button remains, it rewrites Tab into an arrow key, so the toolbar moves its highlight
 * instead of focus leaving. Initialize translates button texts, and the two child-location methods
 * map a button to its index and back.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;

using Win32Interop;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Summary description for TSToolbar.
    /// </summary>
    public class TSToolbar : ToolBar, ITestStandControl, ISupportsGotoChild
    {
		private System.ComponentModel.Container components;

		//==============================================================================
        // Public Interface
		//==============================================================================
		public TSToolbar()
		{
			//
			// Required for Windows.Forms Class Composition Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        //==============================================================================
        // Private Interface
        //==============================================================================
        private int mIndexOfButtonWithFocus = -1;

		/// <summary>
		/// Converts the screen mouse position to client coordinates. It returns the index of the
		/// first visible button whose rectangle contains it, or -1 if none does.
		/// </summary>
		private int GetButtonAtCursor()
		{
			Point pt = this.PointToClient(Control.MousePosition);
			for (int index = 0; index < Buttons.Count; index++)
			{
				ToolBarButton button = Buttons[index];
				if (!button.Visible)
					continue;

				if (button.Rectangle.Contains(pt))
					return index;
			}
			return -1;
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			mIndexOfButtonWithFocus = GetButtonAtCursor();
            // When focus arrives by keyboard, or the cursor is over a disabled button, the search
            // falls back to the first enabled button, scanning from index 0.
            if (mIndexOfButtonWithFocus < 0 || !Buttons[mIndexOfButtonWithFocus].Enabled)
            {
                for (int index = 0; index < Buttons.Count; index++)
                {
                    var toolBarButton = Buttons[index];
                    if (toolBarButton.Enabled)
                    {
                        mIndexOfButtonWithFocus = index;
                        break;
                    }
                }

                bool backwards = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
                // Still -1 means no button is enabled. Focus passes to the next control in tab
                // order, or to the previous one when Shift is held. If no such control exists,
                // execution continues with the index at -1.
                if (mIndexOfButtonWithFocus < 0)
				{
					Control ctrl = GetNextControl(this, !backwards);
					if (ctrl != null)
					{
						ctrl.Focus();
						return;
					}
				}

				// On Shift+Tab entry the toolbar should start on its last enabled button. For each
				// enabled button after the first one, a Right key-down is sent to step the
				// toolbar's own highlight forward. For example, with four enabled buttons the
				// first is 0, three messages are sent, and the index ends at 3.
				if (backwards)
				{
					// Move focus to last button
					for (int index = mIndexOfButtonWithFocus + 1; index < Buttons.Count; index++)
					{
                        if (Buttons[index].Enabled)
                        {
							WindowsFunction.SendMessage(new HandleRef(this, Handle), WindowsMessage.WM_KEYDOWN, new IntPtr((int)Keys.Right), IntPtr.Zero);
						}
                    }
                    
					for (int index = Buttons.Count - 1; index >= 0; index--)
					{
                        if (Buttons[index].Enabled)
                        {
							mIndexOfButtonWithFocus = index;
							break;
						}                    
					}
				}
			}
		}

		public override bool PreProcessMessage(
			ref Message msg)
		{
			if (
				msg.Msg == (int)WindowsMessage.WM_KEYDOWN
			)
			{
				Keys keyData = (Keys)msg.WParam.ToInt32();
				bool backwards = (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
				// For Tab, the index is moved past disabled buttons. If it stays in range, WParam
				// becomes an arrow key, so the toolbar shifts its highlight. Once it runs off
				// either end, the message is left as Tab and base processing moves focus out of
				// the toolbar.
				if (keyData == Keys.Tab && backwards) // Shift+Tab key
				{
                    do
                    {
						mIndexOfButtonWithFocus--;
					} while (mIndexOfButtonWithFocus >= 0 && !Buttons[mIndexOfButtonWithFocus].Enabled);

					if (mIndexOfButtonWithFocus >= 0)
						msg.WParam = new IntPtr((int)Keys.Left);
                }
				else if (keyData == Keys.Tab) // Tab key
				{
					do
					{
						mIndexOfButtonWithFocus++;
					} while (mIndexOfButtonWithFocus < Buttons.Count && !Buttons[mIndexOfButtonWithFocus].Enabled);

					if (mIndexOfButtonWithFocus < Buttons.Count)
						msg.WParam = new IntPtr((int)Keys.Right);
				}
				else if (keyData == Keys.Up || keyData == Keys.Left)
				{
					// The arrow keys wrap around. With three buttons, index 0 and button 2
					// disabled, Left goes from 0 to -1, wraps to 2, skips it, and stops at 1.
					// Coming back to the start index ends the loop.
					int origIndex = mIndexOfButtonWithFocus;
					do
					{
						mIndexOfButtonWithFocus--;
						if (mIndexOfButtonWithFocus < 0)
							mIndexOfButtonWithFocus = Buttons.Count - 1;

						if (mIndexOfButtonWithFocus == origIndex)
							break;  // Wrapped around, so we're done
					} while (!Buttons[mIndexOfButtonWithFocus].Enabled);
				}
				else if (keyData == Keys.Down || keyData == Keys.Right)
				{
					int origIndex = mIndexOfButtonWithFocus;
					do
					{
						mIndexOfButtonWithFocus++;
						if (mIndexOfButtonWithFocus >= Buttons.Count)
							mIndexOfButtonWithFocus = 0;

						if (mIndexOfButtonWithFocus == origIndex)
							break;  // Wrapped around, so we're done
					} while (!Buttons[mIndexOfButtonWithFocus].Enabled);
				}
			}
			return base.PreProcessMessage(ref msg);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
		
		/// <summary>
		/// Focusing first means a click while focus is elsewhere runs OnGotFocus. That records the
		/// clicked button from the cursor before click handlers run.
		/// </summary>
		protected override void OnButtonClick( ToolBarButtonClickEventArgs e )
		{
			this.Focus();
			base.OnButtonClick(e);
		}
		

		/// <summary>
		/// Replaces each button's tooltip with its translation, along with the top-level items of
		/// any drop-down menu. For TSToolBarButton instances it also translates the command
		/// description.
		/// </summary>
		public void Initialize(ITranslator translator, ITestStandControlData initializationData)
		{
			foreach (ToolBarButton button in Buttons)
			{
				button.ToolTipText = translator.Translate(button.ToolTipText);
				if (button.DropDownMenu != null)
				{
					foreach (MenuItem item in button.DropDownMenu.MenuItems)
					{
						item.Text = translator.Translate(item.Text);
					}
				}
				if (button is TSToolBarButton tsButton)
				{
					tsButton.CommandDescription = translator.Translate(tsButton.CommandDescription);
				}
			}
		}
		
		/// <summary>
		/// Release any references the toolbar has to TestStand objects.
		/// </summary>
		public void ReleaseTestStandReferences()
		{
		}

        /// <summary>
        /// A child location is the button's index in Buttons. GotoChildControl casts it back to int
        /// and indexes with it, so both methods must agree on that form.
        /// </summary>
        public object GetChildLocation(Stack childControls)
        {
            ToolBarButton i = childControls.Peek() as ToolBarButton;
            return Buttons.IndexOf(i);
        }
        public System.ComponentModel.Component GotoChildControl(object childLocation, ref int selectionStart, ref int selectionLength)
        {
            int i = (int)childLocation;
            return this.Buttons[i];
        }
    }
}
