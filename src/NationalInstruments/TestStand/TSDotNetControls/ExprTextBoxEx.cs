using DragonNet;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Ax;
using NationalInstruments.TestStand.TSUtils;
using System;
using Win32 = DragonNet.Utils.Win32;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using Win32Interop;

namespace NationalInstruments.TestStand.TSDotNetControls
{
    // Workaround for SWCM00330130: override autonaming to prevent TSUI from
    // generating an object name (i.e. m_axxxx) for this subclassed control,
    // thereby polluting the project source tree with generated code that didn't exist in the
    // original source.
    [DesignerSerializer(typeof(ExprTextBoxExSerializer), typeof(CodeDomSerializer))]
    public class ExprTextBoxEx : NationalInstruments.TestStand.Interop.UI.Ax.AxExpressionEdit, TSUtils.IEditSupport
    {
        private const int EEM_FORCE_AUTO_PREFIX = 1026;
        private const WindowsMessage EEM_BEGIN_DISPLAY_DIALOG = (WindowsMessage)1027;
        private const WindowsMessage EEM_END_DISPLAY_DIALOG = (WindowsMessage)1028;
        private const int EEM_SET_SCROLL_BAR_NO_RECREATE = 1029;
        private bool mIsExprBrowserDialogOpen = false;

        NationalInstruments.TestStand.Interop.UI.ExpressionEditButtons mButtons;
        DragonNet.WndPropertyPanel.AutoFreezeCurrentInputWindowEditMode mInputWindowEditModeFreezer;

        string mUndoText;
        string mRedoText;
        bool mInUndoOrRedo;

        public event PreProcessKeyEventHandler PreProcessKey;

        public ExprTextBoxEx()
        {
            BrowseExprDialogOpened += ExprTextBoxEx_BrowseExprDialogOpened;
            BrowseExprDialogClosed += ExprTextBoxEx_BrowseExprDialogClosed;
        }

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
            InitializeUndoText();
        }

        public override string Text
        {
            set
            {
                base.Text = value;
                InitializeUndoText();
            }
            get
            {
                return base.Text;
            }
        }

        public override string DisplayText
        {
            set
            {
                base.DisplayText = value;
                InitializeUndoText();
            }
            get
            {
                return base.DisplayText;
            }
        }

        // Give PreProcessKey handlers the first look at key down messages.
        public override bool PreProcessMessage(ref Message msg)
        {
            if (msg.Msg == Win32.WM_KEYDOWN)
            {
                KeyEventArgs e = new KeyEventArgs((Keys)(msg.WParam.ToInt32()));

                if (OnPreProcessKey(e))
                    return true;
            }

            return base.PreProcessMessage(ref msg);
        }

        protected bool OnPreProcessKey(KeyEventArgs args)
        {
            if (PreProcessKey != null)
            {
                return PreProcessKey(this, args);
            }

            return false;
        }

        // ===== [IEditSupport Support Members] =======================================================

        public bool CanCut()
        {
            return Enabled && !ReadOnly && SelLength > 0;
        }

        public bool CanCopy()
        {
            return Enabled && SelLength > 0;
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
            return Enabled && !ReadOnly && SelLength > 0;
        }

        public bool CanRename()
        {
            return false;
        }

        public bool CanSelectAll()
        {
            return Enabled && TextLength > 0 && SelLength < TextLength;
        }

        public void DoCut()
        {
            WindowsFunction.SendMessage(new HandleRef(this, Handle), Win32.WM_CUT, IntPtr.Zero, IntPtr.Zero);
        }

        public void DoCopy()
        {
            WindowsFunction.SendMessage(new HandleRef(this, Handle), Win32.WM_COPY, IntPtr.Zero, IntPtr.Zero);
        }

        public void DoPaste()
        {
            WindowsFunction.SendMessage(new HandleRef(this, Handle), Win32.WM_PASTE, IntPtr.Zero, IntPtr.Zero);
        }

        public void DoDelete()
        {
            WindowsFunction.SendMessage(new HandleRef(this, Handle), Win32.WM_CLEAR, IntPtr.Zero, IntPtr.Zero);
        }

        public void DoRename()
        {
        }

        public void DoSelectAll()
        {
            if (CanSelectAll())
                SelectAll();
        }

        bool IsWindowVisible(HandleRef handleRef)
        {
            return WindowsFunction.IsWindow(handleRef) && Win32Interop.WindowsFunction.IsWindowVisible(handleRef);
        }

        public bool IsDropDownListWindowVisible
        {
            get
            {
                return IsWindowVisible(new HandleRef(this, new IntPtr(DropDownListHwnd)));
            }
        }

        public bool IsFunctionTipWindowVisible
        {
            get
            {
                return IsWindowVisible(new HandleRef(this, new IntPtr(FunctionTipHwnd)));
            }
        }

        public bool IsAutoCompletionWindowVisible
        {
            get
            {
                return IsWindowVisible(new HandleRef(this, new IntPtr(AutoCompletionHwnd)));
            }
        }

        public bool IsPopupWindowVisible
        {
            get
            {
                return IsDropDownListWindowVisible || IsFunctionTipWindowVisible || IsAutoCompletionWindowVisible;
            }
        }

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            IntPtr Result_TRUE = (IntPtr)1;
            IntPtr Result_FALSE = IntPtr.Zero;

            BooleanOrPreference oldAutoPrefix = BooleanOrPreference.BOOLEAN_OR_PREFERENCE_AFTER_USER_INPUT;
            if (TSUtils.MiscUtil.IsPerformingUndoOrRedo)
            {
                // set AutomaticallyPrefixVariables to false temporarily while undoing or redoing
                oldAutoPrefix = AutomaticallyPrefixVariables;
                AutomaticallyPrefixVariables = BooleanOrPreference.BOOLEAN_OR_PREFERENCE_FALSE;
            }

            switch ((WindowsMessage)m.Msg)
            {
                case WindowsMessage.WM_MOUSEACTIVATE:
                    if (Parent is UserControl) // add this to support TSUI Base Control wrapper
                    {
                        if (!Focused)
                            Focus();
                    }
                    else
                        base.WndProc(ref m);
                    break;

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
                                break;
                            }
                        }
                    }

                    // if we didn't set m.Result above then call the base implementation
                    base.WndProc(ref m);
                    break;
                case WindowsMessage.EM_CANUNDO:
                    m.Result = this.Text != mUndoText ? Result_TRUE : Result_FALSE;
                    break;
                case WindowsMessage.EM_CANREDO:
                    m.Result = (this.Text == mUndoText) && (this.Text != mRedoText) ? Result_TRUE : Result_FALSE;
                    break;
                case WindowsMessage.EM_UNDO:
                    mInUndoOrRedo = true;
                    mRedoText = this.Text;
                    this.Text = mUndoText;
                    mInUndoOrRedo = false;
                    break;
                case WindowsMessage.EM_REDO:
                    mInUndoOrRedo = true;
                    mUndoText = this.Text;
                    this.Text = mRedoText;
                    mInUndoOrRedo = false;
                    break;
                case WindowsMessage.EM_GETUNDONAME:
                case WindowsMessage.EM_GETREDONAME:
                    m.Result = (IntPtr)1;
                    break;

                case EEM_BEGIN_DISPLAY_DIALOG:
                    WndPropertyPanel propPanel = this.Parent as WndPropertyPanel;
                    mInputWindowEditModeFreezer = new WndPropertyPanel.AutoFreezeCurrentInputWindowEditMode(propPanel);
                    base.WndProc(ref m);
                    break;
                case EEM_END_DISPLAY_DIALOG:
                    if (mInputWindowEditModeFreezer != null)
                    {
                        mInputWindowEditModeFreezer.Dispose();
                        mInputWindowEditModeFreezer = null;
                    }
                    base.WndProc(ref m);
                    break;

                default:
                    base.WndProc(ref m);
                    break;
            }

            if (TSUtils.MiscUtil.IsPerformingUndoOrRedo)
            {
                // reset AutomaticallyPrefixVariables
                AutomaticallyPrefixVariables = oldAutoPrefix;
            }
        }

        private void ExprTextBoxEx_BrowseExprDialogOpened(object sender, _ExpressionEditEvents_BrowseExprDialogOpenedEvent e)
        {
            mIsExprBrowserDialogOpen = true;
        }

        private void ExprTextBoxEx_BrowseExprDialogClosed(object sender, _ExpressionEditEvents_BrowseExprDialogClosedEvent e)
        {
            mIsExprBrowserDialogOpen = false;
        }

        public bool IsExprBrowserDialogOpen
        {
            get { return mIsExprBrowserDialogOpen; }
        }

        public override NationalInstruments.TestStand.Interop.UI.ExpressionEditButtons Buttons
        {
            get
            {
                if (mButtons == null)
                    mButtons = base.Buttons;
                return mButtons;
            }
        }

        public bool ForceAutoPrefix()
        {
            IntPtr ret = WindowsFunction.SendMessage(new HandleRef(this, Handle), EEM_FORCE_AUTO_PREFIX, IntPtr.Zero, IntPtr.Zero);
            return ret != IntPtr.Zero;
        }

        public void SetScrollBarsNoRecreate(NationalInstruments.TestStand.Interop.UI.ScrollBars scrollBars)
        {
            WindowsFunction.SendMessage(new HandleRef(this, Handle), EEM_SET_SCROLL_BAR_NO_RECREATE, (IntPtr)(int)scrollBars, IntPtr.Zero);
        }
    }
}
