using System;
using Win32 = DragonNet.Utils.Win32;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NationalInstruments.TestStand.TSUtils;
using Win32Interop;

namespace NationalInstruments.TestStand.TSDotNetControls
{
    public class TextBoxEx : TextBox, IEditSupport
    {
        TSContextMenu mContextMenu = null;

        // Lets users of this control get at the context menu if they want
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TSContextMenu TSContextMenu
        {
            get { return mContextMenu; }
            set { mContextMenu = value; }
        }

        #region "IEditSupport implementation"
        public bool CanCut()
        {
            return Enabled && !ReadOnly && SelectionLength > 0;
        }

        public bool CanCopy()
        {
            return Enabled && SelectionLength > 0;
        }

        public bool CanPaste()
        {
            bool canPaste = false;
            if (Enabled && !ReadOnly)
                canPaste = WindowsFunction.IsClipboardFormatAvailable(Win32.CF_TEXT);

            return canPaste;
        }

        public bool CanDelete()
        {
            return Enabled && !ReadOnly && SelectionLength > 0;
        }

        public bool CanRename()
        {
            return false;
        }

        public bool CanSelectAll()
        {
            return Enabled && TextLength > 0 && SelectionLength < TextLength;
        }

        public void DoCut()
        {
            Cut();
        }

        public void DoCopy()
        {
            Copy();
        }

        public void DoPaste()
        {
            Paste();
        }

        public void DoDelete()
        {
            SelectedText = string.Empty;
        }

        public void DoRename()
        {
        }

        public void DoSelectAll()
        {
            SelectAll();
        }
        #endregion

        public TextBoxEx()
        {
            MaxLength = 0;
        }

        string mUndoText;
        string mRedoText;
        bool mInUndoOrRedo;

        void InitializeUndoText()
        {
            if (!mInUndoOrRedo)
            {
                mUndoText = this.Text;
                mRedoText = mUndoText;
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            Win32Interop.WindowsFunction.SetWindowLongPtr(new HandleRef(this, this.Handle), Win32Interop.GWLIndex.GWLP_USERDATA, new IntPtr(TSUtils.MiscUtil.Cat4Chrs('U', 'N', 'D', 'O')));
            InitializeUndoText();
        }

        public override string Text
        {
            set
            {
                base.Text = value;
                InitializeUndoText();
            }
            get { return base.Text; }
        }

        protected override void WndProc(ref Message m)
        {
            IntPtr Result_TRUE = (IntPtr)1;
            IntPtr Result_FALSE = IntPtr.Zero;

            switch ((WindowsMessage)m.Msg)
            {
                case WindowsMessage.WM_GETDLGCODE:
                    if (m.LParam != IntPtr.Zero) // e.g. If we're being handed a MSG structure (e.g. PreProcessMessage is calling us)
                    {
                        MSG msg = (MSG)m.GetLParam(typeof(MSG));
                        if (msg.message == Win32.WM_KEYDOWN)
                        {
                            KeyEventArgs args = new KeyEventArgs((Keys)(((IntPtr)msg.wParam).ToInt32()));
                            if (args.KeyCode == Keys.Return || args.KeyCode == Keys.Escape)
                            {
                                m.Result = new IntPtr(Win32.DLGC_WANTMESSAGE);
                                return;
                            }
                        }
                    }

                    // if we didn't set m.Result above then call the base implementation
                    base.WndProc(ref m);
                    return;
                case WindowsMessage.WM_CONTEXTMENU:
                    if (TSContextMenu != null)
                    {
                        int xPos = WindowsFunction.Get_X_LParam(m.LParam);
                        int yPos = WindowsFunction.Get_Y_LParam(m.LParam);

                        Point clientLocation;
                        if (xPos == -1 && yPos == -1)
                        {
                            // Context menu requested from the keyboard,
                            // so position context menu within control.
                            int xClientPos = Width / 2;
                            int yClientPos = Height / 2;
                            clientLocation = new Point(xClientPos, yClientPos);
                        }
                        else
                            clientLocation = PointToClient(new Point(xPos, yPos));

                        ContextMenu contextMenu = TSContextMenu.CreateContextMenu();
                        Focus();
                        contextMenu.Show(this, clientLocation);
                        return;
                    }
                    break;
                case WindowsMessage.EM_CANUNDO:
                    m.Result = this.Text != mUndoText ? Result_TRUE : Result_FALSE;
                    return;
                case WindowsMessage.EM_CANREDO:
                    m.Result = (this.Text == mUndoText) && (this.Text != mRedoText) ? Result_TRUE : Result_FALSE;
                    return;
                case WindowsMessage.EM_UNDO:
                    mInUndoOrRedo = true;
                    mRedoText = this.Text;
                    this.Text = mUndoText;
                    mInUndoOrRedo = false;
                    return;
                case WindowsMessage.EM_REDO:
                    mInUndoOrRedo = true;
                    mUndoText = this.Text;
                    this.Text = mRedoText;
                    mInUndoOrRedo = false;
                    return;
                case WindowsMessage.EM_GETUNDONAME:
                case WindowsMessage.EM_GETREDONAME:
                    m.Result = (IntPtr)1;
                    return;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
    }
}
