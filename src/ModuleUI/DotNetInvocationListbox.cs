using System.Drawing;
using System.Windows.Forms;
using Win32Interop;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
    /// <summary>
    /// A ListBox used in the DotNetCallEditCtrl which will set focus to the
    /// DotNetInvocationRichTextBox associated with TextBox when necessary.
    /// </summary>
    public class DotNetInvocationListBox : ListBox
    {
        private DotNetInvocationRichTextBox mTextBox;

        /// <summary>
        /// The DotNetInvocationRichTextBox on which this list is dependent.
        /// </summary>
        public DotNetInvocationRichTextBox TextBox
        {
            get { return mTextBox; }
            set { mTextBox = value; }
        }

        /// <summary>
        /// Construct a DotNetInvocationListBox.
        /// </summary>
        public DotNetInvocationListBox()
        {
        }

        /// <summary>
        /// Set focus to the DotNetInvocationRichTextBox.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            const int WM_VSCROLL = 0x0115;

            // Only while the list has focus, so scrolling it never takes focus from elsewhere.
            if (m.Msg == WM_VSCROLL && Focused)
            {
                //When vertical scrolling ends, set focus to the DotNetInvocationRichTextBox.
                if ((m.WParam.ToInt32() & 0xFFFF) == 8)
                {
                    mTextBox.Focus();
                }
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// The height is always the font height plus 2, and assigned values are ignored, so rows
        /// follow font changes.
        /// </summary>
        public override int ItemHeight
        {
            get
            {
                return Font.Height + 2;
            }
            set
            {
            }
        }
    }
}
