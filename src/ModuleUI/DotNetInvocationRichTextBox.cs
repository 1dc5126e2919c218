using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.TSUtils;
using Win32Interop;
using System.Drawing;

namespace ModuleUI
{
    /// <summary>
    /// RichTextBox to manage persisted and unspecifed value Text,
    /// call SuffixClicked event when the user clicks on the persisted Text suffix.
    /// </summary>
    public class DotNetInvocationRichTextBox : RichTextBox, IEditSupport
    {
        /// <summary>
        /// Scratch control used only to build the RTF for the unspecified value text with its font
        /// and color applied.
        /// </summary>
        private RichTextBox mTemp = new RichTextBox();
        /// <summary>
        /// True while this class changes Text or the selection itself, so the change handlers do
        /// not read those changes as user edits.
        /// </summary>
        private bool mSettingText = false;

        private string mCallText = string.Empty;
        private string mCallTextSuffix;
        private Font mCallTextSuffixFont;
        private Color mCallTextSuffixColor;

        private string mUnspecifiedValueTextRTF;
        private string mUnspecifiedValueText;
        private Font mUnspecifiedValueTextFont;
        private Color mUnspecifiedValueTextColor;

        /// <summary>
        /// Event which occurs when the user clicks on the suffix of the Text.
        /// </summary>
        public event EventHandler<MouseEventArgs> SuffixClicked;

        /// <summary>
        /// Event which occurs when the ShowSuffix property value changes.
        /// </summary>
        public event EventHandler ShowSuffixChanged;


        /// <summary>
        /// Event we use to compensate for the fact that we can't run the standard cut and paste handlers for
        /// the underlying text box.
        /// </summary>
        public event EventHandler PreTSPaste;

        /// <summary>
        /// Event we use to compensate for the fact that we can't run the standard cut and delete handlers for
        /// the underlying text box.
        /// </summary>
        public event EventHandler PreTSCutOrDelete;

        /// <summary>
        /// Construct a DotNetInvocationRichTextBox.
        /// </summary>
        public DotNetInvocationRichTextBox()
        {
            mCallTextSuffixFont = new Font(Font, FontStyle.Italic);
            mUnspecifiedValueTextFont = mCallTextSuffixFont;
            mCallTextSuffixColor = Color.Gray;
            mUnspecifiedValueTextColor = Color.Gray;
        }

        #region Property: CallText

        /// <summary>
        /// The persisted Text value.
        /// </summary>
        public string CallText
        {
            get { return mCallText; }
            set
            {
                if (mCallText != value)
                {
                    // The previous flag is restored rather than cleared, so nested setters inside
                    // another guarded change stay guarded.
                    bool wasSettingText = mSettingText;
                    mSettingText = true;

                    mCallText = value;
                    // Setting Text resets the caret, so the selection is saved here and restored
                    // after the change.
                    int selectionStart = SelectionStart;
                    int selectionLength = SelectionLength;
                    Text = value;
                    Select(selectionStart, selectionLength);

                    mSettingText = wasSettingText;
                }
            }
        }

        #endregion


        #region Property: CallTextSuffix

        /// <summary>
        /// The suffix to show after the persisted Text value.
        /// </summary>
        public string CallTextSuffix
        {
            get { return mCallTextSuffix; }
            set { mCallTextSuffix = value; }
        }

        #endregion

        #region Property: ShowSuffix

        /// <summary>
        /// Enable/Disable showing the CallTextSuffix value after the CallText value.
        /// </summary>
        public bool ShowSuffix
        {
            // Ordinal EndsWith: the suffix counts as shown only when Text ends with exactly these
            // characters.
            get { return Text.EndsWith(mCallTextSuffix, StringComparison.Ordinal); }
            set
            {
                bool wasSettingCallText = mSettingText;
                if (value && !ShowSuffix)
                {
                    int selectionStart = SelectionStart;
                    int selectionLength = SelectionLength;

                    mSettingText = true;
                    // Appending the suffix gives it the current font first; it is restyled right
                    // after, before the selection is restored.
                    Text += mCallTextSuffix;
                    UpdateSuffixFormatting();
                    Select(selectionStart, selectionLength);
                    mSettingText = wasSettingCallText;

                    // Raised only when a handler is attached.
                    if (ShowSuffixChanged != null)
                        ShowSuffixChanged(this, new EventArgs());
                }
                else if (!value && ShowSuffix)
                {
                    int selectionStart = SelectionStart;
                    int selectionLength = SelectionLength;

                    mSettingText = true;
                    // Removes from the last occurrence, so a CallText that itself contains the
                    // suffix string keeps its own copy.
                    Text = Text.Remove(Text.LastIndexOf(mCallTextSuffix, StringComparison.Ordinal));
                    Select(selectionStart, selectionLength);
                    mSettingText = wasSettingCallText;

                    if (ShowSuffixChanged != null)
                        ShowSuffixChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Restyles the characters after CallText, which assumes Text is exactly CallText followed
        /// by the suffix.
        /// </summary>
        private void UpdateSuffixFormatting()
        {
            if (ShowSuffix)
            {
                int selectionStart = SelectionStart;
                int selectionLength = SelectionLength;
                bool wasSettingCallText = mSettingText;

                mSettingText = true;
                Select(mCallText.Length, mCallTextSuffix.Length);
                SelectionFont = mCallTextSuffixFont;
                SelectionColor = mCallTextSuffixColor;

                Select(selectionStart, selectionLength);
                mSettingText = wasSettingCallText;
            }
        }

        #endregion


        #region Property: UnspecifiedValueText

        /// <summary>
        /// The unspecified value Text value to use when the Enable state is set to true.
        /// </summary>
        public string UnspecifiedValueText
        {
            get { return mUnspecifiedValueText; }
            set
            {
                mUnspecifiedValueText = value;
                UpdateUnspecifiedValueRTF();
            }
        }

        /// <summary>
        /// Rebuilds the cached RTF; it reads the current font and color fields, so it must run
        /// again if those change.
        /// </summary>
        void UpdateUnspecifiedValueRTF()
        {
            mTemp.Clear();
            mTemp.Text = mUnspecifiedValueText;
            mTemp.SelectAll();
            mTemp.SelectionFont = mUnspecifiedValueTextFont;
            mTemp.SelectionColor = mUnspecifiedValueTextColor;
            mUnspecifiedValueTextRTF = mTemp.Rtf;
        }
        #endregion

        #region Property: ShowUnspecifiedValue

        /// <summary>
        /// Remembers that the unspecified value was shown before Enabled or ReadOnly changed, so it
        /// can come back afterwards.
        /// </summary>
        private bool mShowUnspecifiedValueWhenEnabled = false;

        /// <summary>
        /// Enable/Disable showing the UnspecifiedValueText value instead of the CallText value.
        /// </summary>
        public bool ShowUnspecifiedValue
        {
            // Detected by comparing the plain text, so a CallText equal to the unspecified text
            // reads as showing it. Mono's RichTextBox ends the text it reads from RTF with a line break.
            get { return Text.TrimEnd('\n') == mUnspecifiedValueText; }
            set 
            {
                if (!value)
                    mShowUnspecifiedValueWhenEnabled = false;

                // Never shown while focused, so the placeholder does not replace text the user is
                // typing.
                if (value && !ShowUnspecifiedValue && !Focused)
                {
                    Rtf = mUnspecifiedValueTextRTF;
                }
                else if (!value && ShowUnspecifiedValue)
                {
                    Clear();
                }
            }
        }
        #endregion

        /// <summary>
        /// Select all of the persisted Text.
        /// </summary> 
        public void SelectAllCallText()
        {
            Select(0, mCallText.Length);
        }

        #region Private functions

        /// <summary>
        /// Packs the low byte of each character into one int, first character in the top byte; for
        /// example 'A','B','C','D' gives 0x41424344.
        /// </summary>
        private static int Cat4Chrs(char c1, char c2, char c3, char c4)
        {
            return ((Byte)c1 << 24 | (Byte)c2 << 16 | (Byte)c3 << 8 | (Byte)c4);
        }

        #endregion

        #region Overridden functions

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Tags the native window with a fixed marker in its user data slot.
            WindowsFunction.SetWindowLongPtr(new HandleRef(this, Handle), GWLIndex.GWLP_USERDATA, (IntPtr)Cat4Chrs('N', 'U', 'N', 'D'));

            // Despite the attempt to turn off auto word selection,
            // the first double click is auto Word selection.
            if (!AutoWordSelection)
            {
                // Toggling the flag on and then off is what actually disables auto word selection
                // for the first double click.
                AutoWordSelection = true;
                AutoWordSelection = false;
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            // The placeholder is cleared on entry so editing starts on real text.
            ShowUnspecifiedValue = false;

            base.OnEnter(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            ShowUnspecifiedValue = false;
 
            base.OnMouseDown(e);
         
            //If we have a suffix, handle clicking on the suffix to move focus.
            int charIndex = GetCharIndexFromPosition(e.Location);
            // The first suffix character and the last character of the text do not count as a
            // suffix click. SuffixClicked is raised only when a handler is attached.
            if (ShowSuffix && charIndex > mCallText.Length && charIndex < TextLength - 1)
            {
                if (SuffixClicked != null)
                    SuffixClicked(this, e);
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            //If set to disabled, show the unspecified value if we are suppose to.
            if (ShowUnspecifiedValue && !Enabled)
            {
                ShowUnspecifiedValue = false;
                mShowUnspecifiedValueWhenEnabled = true;
            }
            else if (!ShowUnspecifiedValue && Enabled && mShowUnspecifiedValueWhenEnabled)
            {
                ShowUnspecifiedValue = true;
            }

            base.OnEnabledChanged(e);
        }

        protected override void OnReadOnlyChanged(EventArgs e)
        {
            //If set to ReadOnly, show the unspecified value if we are suppose to.
            if (ShowUnspecifiedValue && ReadOnly)
            {
                ShowUnspecifiedValue = false;
                mShowUnspecifiedValueWhenEnabled = true;
            }
            else if (!ShowUnspecifiedValue && !ReadOnly && mShowUnspecifiedValueWhenEnabled)
            {
                ShowUnspecifiedValue = true;
            }

            base.OnReadOnlyChanged(e);
        }
        protected override void OnTextChanged(EventArgs e)
        {
            //If we are not setting the CallText, then determine how to handle update CallText and events.
            if (UpdateCallTextIfChanged())
                base.OnTextChanged(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            //Handle deleting the CallText suffix.
            if (SelectionStart == CallText.Length && e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                e.SuppressKeyPress = true;
                return;
            }

            base.OnKeyDown(e);
        }

        protected override void OnSelectionChanged(EventArgs e)
        {
            //If not setting text, update CallText if necessary.
            if (!mSettingText && !ShowUnspecifiedValue)
            {
                bool textChanged = UpdateCallTextIfChanged();

                //Handle selecting of CallText suffix.
                bool wasSettingText = mSettingText;
                // A caret inside the suffix is moved back to the end of CallText; a selection
                // crossing into the suffix is clipped there.
                if (ShowSuffix && SelectionStart > mCallText.Length)
                {
                    mSettingText = true;
                    Select(mCallText.Length, 0);
                    mSettingText = wasSettingText;
                }
                else if (ShowSuffix && SelectionStart + SelectionLength > mCallText.Length)
                {
                    mSettingText = true;
                    Select(SelectionStart, mCallText.Length - SelectionStart);
                    mSettingText = wasSettingText;
                }
                else
                {
                    base.OnSelectionChanged(e);
                }

                // The text change event is raised late here, after the selection is corrected.
                if (textChanged)
                    base.OnTextChanged(new EventArgs());
            }
        }

        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            //Disable drag and drop.
            drgevent.Effect = DragDropEffects.None;
        }

        protected override void OnDragOver(DragEventArgs drgevent)
        {
            //Disable drag and drop.
            drgevent.Effect = DragDropEffects.None;
        }
        #endregion

        #region Private functions

        /// <summary>
        /// Removes a trailing suffix and stores the rest as CallText. Returns true only for a user
        /// edit that changes CallText.
        /// </summary>
        private bool UpdateCallTextIfChanged()
        {
            string text = Text;
            // Same ordinal, last-occurrence removal as ShowSuffix, so both agree on where CallText
            // ends.
            if (text.EndsWith(mCallTextSuffix, StringComparison.Ordinal))
                text = text.Remove(text.LastIndexOf(mCallTextSuffix, StringComparison.Ordinal));

            if (!ShowUnspecifiedValue && !mSettingText && mCallText != text)
            {
                mCallText = text;
                return true;
            }

            return false;
        }
        #endregion

        #region IEditSupport Members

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
            bool hasClipText = false;
            if (Enabled && !ReadOnly)
            {
                hasClipText = Clipboard.ContainsText();
            }
            return hasClipText;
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
            // Select all is offered only while part of CallText is unselected.
            return Enabled && CallText.Length > 0 && SelectionLength < CallText.Length;
        }

        public void DoCut()
        {
            // These listeners run first because WM_CUT goes straight to the native control.
            if (PreTSCutOrDelete != null)
                PreTSCutOrDelete(this, new EventArgs());

            WindowsFunction.SendMessage(new HandleRef(this, Handle), WMMessages.WM_CUT, IntPtr.Zero, IntPtr.Zero);
        }

        public void DoCopy()
        {
            WindowsFunction.SendMessage(new HandleRef(this, Handle), WMMessages.WM_COPY, IntPtr.Zero, IntPtr.Zero);
        }

        public void DoPaste()
        {
            if (Clipboard.ContainsText())
            {
                if (PreTSPaste != null)
                    PreTSPaste(this, new EventArgs());

                // Replacing the selection with clipboard text reaches the change handlers, which
                // update CallText.
                SelectedText = Clipboard.GetText();
            }
        }

        public void DoDelete()
        {
            if (PreTSCutOrDelete != null)
                PreTSCutOrDelete(this, new EventArgs());

            WindowsFunction.SendMessage(new HandleRef(this, Handle), WMMessages.WM_CLEAR, IntPtr.Zero, IntPtr.Zero);
        }

        public void DoRename()
        {
            // no renaming
        }

        public void DoSelectAll()
        {
            if (CanSelectAll())
                SelectAll();
        }

        #endregion
    }
}
