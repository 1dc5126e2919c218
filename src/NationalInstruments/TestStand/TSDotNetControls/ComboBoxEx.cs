using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Win32Interop;

using NationalInstruments.TestStand.TSUtils; 


namespace NationalInstruments.TestStand.TSDotNetControls
{
	/// <summary>
	/// A combo box control with edit command support.
	/// </summary>
	[System.ComponentModel.ToolboxItem(true)]
	[System.ComponentModel.Design.Serialization.DesignerSerializer(typeof(TSDotNetControls.ComboBoxExSerializer), typeof(System.ComponentModel.Design.Serialization.CodeDomSerializer))]
    public class ComboBoxEx : Interop.Controls.Ax.AxTSComboBox, IEditSupport
	{
		#region IEditSupport
        public bool CanCut()
        {
            // Edit commands apply only to the DropDown style, the only one with an editable text
            // area.
            return Style == Interop.Controls.ComboBoxStyles.DropDown && Enabled && !ReadOnly && EditSelLength > 0;
        }

        public bool CanCopy()
        {
            return Style == Interop.Controls.ComboBoxStyles.DropDown && Enabled && EditSelLength > 0;
        }
 
        public bool CanPaste()
        {
            bool bResult = false;
            if (Style == Interop.Controls.ComboBoxStyles.DropDown && Enabled && !ReadOnly)
            {
                // Only plain ANSI text on the clipboard enables Paste.
                bResult = WindowsFunction.IsClipboardFormatAvailable((uint)ClipboardFormats.CF_TEXT);
            }
            return bResult;
        }

		public bool CanDelete()
		{
			return Style == Interop.Controls.ComboBoxStyles.DropDown && Enabled && !ReadOnly && EditSelLength > 0;
		}

        public bool CanRename()
        {
            return false; 
        }

 		public bool CanSelectAll()
        {
            // Select All is offered only while part of the text is unselected.
            return Style == Interop.Controls.ComboBoxStyles.DropDown && Enabled && EditSelLength < Text.Length;
        }

        public void DoCut()
        {
            // Edit commands go to the inner edit window, not the combo box itself, which would not
            // act on them.
            WindowsFunction.SendMessage(new HandleRef(this, (IntPtr)EditHwnd), (int)WindowMessages.WM_CUT, IntPtr.Zero, IntPtr.Zero);
        }

        public void DoCopy()
        {
            WindowsFunction.SendMessage(new HandleRef(this, (IntPtr)EditHwnd), (int)WindowMessages.WM_COPY, IntPtr.Zero, IntPtr.Zero);
        }

        public void DoPaste()
        {
            WindowsFunction.SendMessage(new HandleRef(this, (IntPtr)EditHwnd), (int)WindowMessages.WM_PASTE, IntPtr.Zero, IntPtr.Zero);
        }

		public void DoDelete()
		{
			WindowsFunction.SendMessage(new HandleRef(this, (IntPtr)EditHwnd), (int)WindowMessages.WM_CLEAR, IntPtr.Zero, IntPtr.Zero);	
		}

        public void DoRename()
        {
            // no rename support
        }

		public void DoSelectAll()
		{
			EditSelStart = 0;
			// A length of -1 selects through the end of the text.
			EditSelLength= -1;
		}
		[ReadOnly(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
		public override bool Focused
		{
			get 
			{ 
				// The edit child can hold the focus while the combo itself does not; both count as
				// focused.
				return base.Focused || Win32Interop.WindowsFunction.GetFocus().ToInt32() == EditHwnd;
			}
		}
		#endregion

        #region WndProc
        bool mProcessingKeyDown;
		protected override void WndProc(ref Message m)
		{
			// This prevents the combobox losing the focus part way through when the user tabs through
			// the controls quickly using the keyboard. There's a focus change event that we must ignore
			// although we want to retain the inplace edit styles we get from the OWL 
 			if (m.Msg == (int)WindowMessages.WM_MOUSEACTIVATE && this.Parent is UserControl)
			{
				// Takes focus on the click itself and returns without default processing, so focus
				// is not lost to the parent user control.
				if(!Focused)
				{
					Focus();
				}
				return;
            }
            // Resolves the combobox eating the escape key issue from the on the Drop Down registry editor dialog box
            // It refuses to let go of the escape messages times so we wrestle with it here.
            else if (m.Msg == (int)WindowMessages.WM_GETDLGCODE)
            {
                // A non-zero lParam carries the pending message; a zero lParam falls through to
                // base processing.
                if ( m.LParam != IntPtr.Zero )
                {
                    MSG msg = (MSG)m.GetLParam(typeof(MSG));
                    if ( msg.message == (int)WindowMessages.WM_KEYDOWN)
                    {
                        KeyEventArgs arg = new KeyEventArgs((Keys)msg.wParam.ToInt32());
                        if (arg.KeyCode == Keys.Return || arg.KeyCode == Keys.Escape)
                        {
                            // Claiming all keys for Return and Escape keeps the dialog from
                            // treating them as OK or Cancel.
                            m.Result = new IntPtr(DialogCodes.WantAllKeys);
                            return;
                        }
                    }
                    m.Result = new IntPtr(DialogCodes.DlgWantChars | DialogCodes.WantArrows);
                    return;
                }
            }
            else if (m.Msg == (int)WindowMessages.WM_KEYDOWN)
            {
                // The guard stops recursion when preprocessing sends WM_KEYDOWN back to this
                // window.
                if (!mProcessingKeyDown)
                {
                    mProcessingKeyDown = true;
                    // A non-zero result means preprocessing did not consume the key, so default
                    // handling still runs; base WndProc is skipped either way.
                    if (PreProcessControlMessage(ref m) != 0)
                    {
                        this.DefWndProc(ref m);
                    }
                    mProcessingKeyDown = false;
                    return;
                }
            }
            base.WndProc(ref m); 
        }
        #endregion
	}
}
