/*
 * A Windows Forms text box that shows and edits a value bound to a property through a
 * ControlPropertyBinder. It commits user edits to that property after a typing pause, on Enter, or
 * on lost focus. A ControlState snapshot of the last committed text and flags is used to detect
 * modification and to roll back when a commit is cancelled or fails. When several values are
 * selected or the value matches UnspecifiedValue, the control paints a placeholder over itself
 * instead of the text. In numeric mode it filters keystrokes and validates text with a number
 * converter, which is created only in Initialize, so Initialize must run before any numeric
 * formatting or validation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSDotNetControls;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.SeqEdit;

namespace NationalInstruments.TestStand.SeqEdit.Support
{

    /// <summary>
    /// Adds property binding, delayed commits, placeholder painting, numeric validation and undo
    /// routing on top of TextBoxEx. The public Text, SelectedText, Enabled and ReadOnly members
    /// hide the base ones, so code that reaches the control through a base-class reference bypasses
    /// the extra state handling.
    /// </summary>
    public class TSTextBox : TextBoxEx, ITestStandControl, IPropertyBindable, ICommittingControl, ITextSelectable, IUndoControl
    {
        /// <summary>
        /// Special TypingCommitDelay value that turns off per-keystroke commits, so text is
        /// committed only on lost focus or Enter. Any other non-positive delay, such as 0, commits
        /// on every text change from OnTextChanged.
        /// </summary>
        public const int CommitOnLostFocus = -1;

        /// <summary>
        /// Raised from OnTextChanged only while mSettingText is false and the control is not in
        /// design mode. It is also raised from SetControlValue after a successful commit.
        /// </summary>
        [Category("TestStand")]
        [Description("Raised when user changes the text of the control, but unlike the Change event UserChange is not raised when the Text property is set programmatically.")]
        public event System.EventHandler UserChange;

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are removed from builds that
        /// do not define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        private void WriteLine(string message)
        {
        }

        public TSTextBox()
        {
            // The binder receives this control and supplies IsBoundToProperty,
            // ControlPropertyInterface and the edit bracket that CommitTextBoxValue uses.
            mPropertyBinder = new TextBoxPropertyBinder(this);

            mUnspecifiedPropertyValue = string.Empty;
            // A null UnspecifiedValueText keeps UpdateUnspecifiedValueState and SetControlToValue
            // from ever flagging a value as unspecified. The feature stays off until a text is
            // assigned.
            mUnspecifiedPropertyValueText = null;
            mErrorProvider = new TSErrorProvider();
            // A negative icon padding places the error icon 20 pixels over the control's own area
            // rather than beside it.
            mErrorProvider.SetIconPadding(this, -20);
            mOldErrorProvider = new System.Windows.Forms.ErrorProvider();
            // The icon is loaded from the shared image list only at run time, so the designer
            // keeps the default error icon.
            if (!this.InDesignMode())
            {
                mOldErrorProvider.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]);
            }
            mOldErrorProvider.SetIconPadding(this, -20);

            mCommittedState = new ControlState();

            // A Windows Forms timer, so its Tick runs on the UI thread and can safely touch the
            // control and commit.
            mUserChangeTimer = new Timer();
            // The interval is set only for a positive delay. With the default of 500 the timer
            // waits half a second after the last keystroke.
            if (mTypingCommitDelay > 0)
                mUserChangeTimer.Interval = mTypingCommitDelay;

            mUserChangeTimer.Tick += new EventHandler(UserChangeTimer_Tick);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private string mCommandDescription = null;
        private string mNumericFormat = String.Empty;
        private NumericType mNumericType = NumericType.FloatingPoint;
        private Control mLabel = null;
        private string mUnspecifiedPropertyValue;
        private string mUnspecifiedPropertyValueText;
        private Color mUnspecifiedPropertyValueTextForegroundColor = SystemColors.GrayText;
        /// <summary>
        /// Raised from SetVisibleCore with the new visibility, after the base call has applied it.
        /// </summary>
        internal event EventHandler<VisibilityChangedEventArgs> VisibilityChanged;
        private Font mUnspecifiedPropertyValueFont;
        private Type mPropertyType;
        private bool mNumeric;
        private string mDisplayProperty;
        private bool mHasMultipleValues;
        private bool mHasUnspecifiedPropertyValue;
        private string mDisplayString;
        private Font mDisplayStringFont = null;
        /// <summary>
        /// The requested read-only state. UpdateReadOnly may still force base.ReadOnly to true when
        /// the bound property is not editable.
        /// </summary>
        private bool mReadOnlyState = false;
        /// <summary>
        /// The requested enabled state. UpdateEnabled may still force base.Enabled to false when
        /// the bound property interface is empty.
        /// </summary>
        private bool mEnabledState = true;
        private bool mDisplayDebugMessages = false;
        private ControlPropertyBinder mPropertyBinder;
        /// <summary>
        /// Remains null until Initialize runs, so numeric validation and formatting depend on
        /// Initialize being called first.
        /// </summary>
        private TestStandNumberConverter mNumberConverter;
        private System.Windows.Forms.ErrorProvider mOldErrorProvider;
        private TSErrorProvider mErrorProvider;
        private Timer mUserChangeTimer;
        private int mTypingCommitDelay = 500;
        /// <summary>
        /// Default placeholder texts. Initialize replaces both with translated strings.
        /// </summary>
        private string mMultipleValuesText = "<MULTIPLE VALUES>";
        private string mInvalidNumberErrorText = "<INVALID NUMBER>";

        [Category("TestStand")]
        [DefaultValue(null), Description("Text to display when control does not have focus. Does nothing if empty.")]
        public string DisplayString
        {
            get { return mDisplayString; }
            // Repaints only when the string is currently being drawn. Otherwise the next focus
            // change or paint shows the new value.
            set
            {
                mDisplayString = value;
                if (DrawDisplayString)
                    Invalidate();
            }
        }

        private bool HasDisplayString
        {
            get { return !string.IsNullOrEmpty(mDisplayString); }
        }

        private bool DrawDisplayString
        {
            // The placeholder is drawn while the control lacks focus, or at all times when it is
            // read-only, because the user cannot edit the text then.
            get { return HasDisplayString && (!Focused || ReadOnly); }
        }

        [Category("TestStand")]
        [DefaultValue(null), Description("Font to display DisplayString")]
        public Font DisplayStringFont
        {
            get { return mDisplayStringFont; }
            set
            {
                mDisplayStringFont = value;
                if (DrawDisplayString)
                    Invalidate();
            }
        }

        [Category("TestStand")]
        [Browsable(false)]
        [DefaultValue(null), Description("Font to use for the UnspecifiedValueText")]
        public Font UnspecifiedValueTextFont
        {
            get
            {
                // Built lazily as an italic copy of the current Font and then cached, so later
                // Font changes do not reach this font unless the field is reset.
                if (mUnspecifiedPropertyValueFont == null)
                    mUnspecifiedPropertyValueFont = new Font(this.Font, FontStyle.Italic);
                return mUnspecifiedPropertyValueFont;
            }
            private set
            {
                mUnspecifiedPropertyValueFont = value;
            }
        }

        [Category("TestStand")]
        [Browsable(true)]
        [DefaultValue(null), Description("Foreground color to use for the UnspecifiedValueText")]
        public Color UnspecifiedValueTextForegroundColor
        {
            get { return mUnspecifiedPropertyValueTextForegroundColor; }
            // Each of these three setters recomputes the unspecified flag and then the
            // placeholder, because both depend on this value.
            set
            {
                mUnspecifiedPropertyValueTextForegroundColor = value;
                UpdateUnspecifiedValueState();
                UpdateDisplayString();
            }
        }

        [Category("TestStand")]
        [Browsable(true)]
        [DefaultValue(null), Description("Text to display when control value is equal to the UnspecifiedValue")]
        public string UnspecifiedValueText
        {
            get { return mUnspecifiedPropertyValueText; }
            set
            {
                mUnspecifiedPropertyValueText = value;
                UpdateUnspecifiedValueState();
                UpdateDisplayString();
            }
        }

        [Category("TestStand")]
        [DefaultValue(""), Description("Case insensitive string that indicates that value is not specified.")]
        public string UnspecifiedValue
        {
            get { return mUnspecifiedPropertyValue; }
            // Equality with Text is tested with PropertyValueComparer.ValuesAreEqual in
            // UpdateUnspecifiedValueState, and with the incoming property value in
            // SetControlToValue.
            set
            {
                mUnspecifiedPropertyValue = value;
                UpdateUnspecifiedValueState();
                UpdateDisplayString();
            }
        }

        [Category("TestStand")]
        [DefaultValue(null)]
        [Browsable(true)]
        [Description("Name of sub-property of the bound property to display. Must be string property or double (if Numeric).")]
        public string DisplayProperty
        {
            // SetControlToValue reads this sub-property by reflection from PropertyType, or from
            // PropertyObject when PropertyType is null.
            get { return mDisplayProperty; }
            set { mDisplayProperty = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Type PropertyType
        {
            get { return mPropertyType; }
            set { mPropertyType = value; }
        }

        [Category("TestStand")]
        [Browsable(true)]
        [DefaultValue(null)]
        [Description("Label associated with this TextBox.")]
        public System.Windows.Forms.Control Label
        {
            get { return mLabel; }
            set { mLabel = value; }
        }

        [Category("TestStand")]
        [Browsable(true)]
        [DefaultValue(500)]
        [Description("Time to wait (millisecs) after user types in control to commit the value.\nSetting value to TSTexBox.CommitOnLostFocus will commit the value on lost focus or pressing Enter key.")]
        public int TypingCommitDelay
        {
            get { return mTypingCommitDelay; }
            // A non-positive delay stops any pending commit timer but leaves the old interval in
            // place. Commits then follow the CommitOnLostFocus or immediate-commit rules in
            // OnTextChanged.
            set
            {
                mTypingCommitDelay = value;
                if (mTypingCommitDelay > 0)
                    mUserChangeTimer.Interval = mTypingCommitDelay;
                else
                    mUserChangeTimer.Stop();
            }
        }

        [Category("TestStand")]
        [Browsable(true)]
        [DefaultValue(null)]
        [Description("Text to describe the command associated with control. This text is displayed in the Undo/Redo menu item.")]
        public string CommandDescription
        {
            get { return mCommandDescription; }
            set { mCommandDescription = value; }
        }

        [Category("TestStand")]
        [Browsable(true)]
        [DefaultValue(false)]
        [Description("Indicates whether control displays a numeric value.")]
        public bool Numeric
        {
            get { return mNumeric; }
            set { mNumeric = value; }
        }

        [Category("TestStand")]
        [Browsable(true)]
        [DefaultValue("")]
        [Description("Specifies a TestStand numeric format string to use for formatting numbers.")]
        public string NumericFormat
        {
            get { return mNumericFormat; }
            set { mNumericFormat = value; }
        }

        [Category("TestStand")]
        [Browsable(true)]
        [DefaultValue(NumericType.FloatingPoint)]
        [Description("Specifies type of numeric allowed.")]
        public NumericType NumericType
        {
            get { return mNumericType; }
            set { mNumericType = value; }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasUnspecifiedValue
        {
            get { return mHasUnspecifiedPropertyValue; }
        }

        private void SetHasUnspecifiedValue(bool hasUnspecifiedValue)
        {
            mHasUnspecifiedPropertyValue = hasUnspecifiedValue;
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasMultipleValues
        {
            get { return mHasMultipleValues; }
        }

        private void SetHasMultipleValues(bool hasMultipleValues)
        {
            mHasMultipleValues = hasMultipleValues;
        }

        public new bool Enabled
        {
            get { return base.Enabled; }
            // Stores the requested state and recomputes the effective one, which can also be
            // recomputed later from Internal_RefreshControlAppearance.
            set
            {
                mEnabledState = value;
                UpdateEnabled();
            }
        }

        /// <summary>
        /// Combines the requested state with the binding: a bound control whose property interface
        /// IsEmpty is disabled whatever was requested. The associated label mirrors the result.
        /// </summary>
        private void UpdateEnabled()
        {
            bool enabled = mEnabledState;
            if (enabled && IsBoundToProperty)
                enabled = !ControlPropertyInterface.IsEmpty;
            base.Enabled = enabled;
            if (mLabel != null)
                mLabel.Enabled = Enabled;
        }

        public new bool ReadOnly
        {
            get { return base.ReadOnly; }
            set
            {
                mReadOnlyState = value;
                UpdateReadOnly();
            }
        }

        /// <summary>
        /// A bound control becomes read-only when its property is not editable. A read-only request
        /// is never overridden to writable.
        /// </summary>
        private void UpdateReadOnly()
        {
            bool readOnly = mReadOnlyState;
            if (!readOnly && IsBoundToProperty)
                readOnly = !ControlPropertyInterface.IsEditable;
            base.ReadOnly = readOnly;
        }

        protected override void SetVisibleCore(bool value)
        {
            // The label is shown or hidden together with the text box. Listeners of
            // VisibilityChanged are told first.
            base.SetVisibleCore(value);
            OnVisibilityChanged(value);
            if (Label != null)
                Label.Visible = value;

        }

        /// <summary>
        /// Gives the value in its stored form. When unspecified it returns UnspecifiedValue instead
        /// of the visible text; with multiple values it returns null; otherwise it turns control
        /// line breaks back to "\n", so "a\r\nb" becomes "a\nb".
        /// </summary>
        private string TextValue
        {
            get
            {
                if (HasUnspecifiedValue)
                    return UnspecifiedValue;
                if (HasMultipleValues)
                    return null;
                return Text.Replace("\r\n", "\n");
            }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            // Converts TextValue to the bound type. Null from multiple values is returned
            // unchanged, and non-numeric boxes return the string. Int64 and UInt64 parse directly.
            // Other numeric types go through double, and the integer kinds then truncate by cast,
            // so a parsed 3.7 becomes 3.
            get
            {
                string text = TextValue;
                object value = text;
                if (Numeric && (value != null))
                {
                    if (NumericType == NumericType.Int64)
                        value = TextToInt64(text);
                    else if (NumericType == NumericType.UInt64)
                        value = TextToUInt64(text);
                    else
                    {
                        double dValue = TextToDouble(text);
                        if (NumericType == NumericType.Integer || NumericType == NumericType.NonNegativeInteger)
                            value = (int)dValue;
                        else
                            value = dValue;
                    }
                }
                return value;
            }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                // A programmatic set does not raise UserChange, and the new text becomes the
                // committed snapshot, so IsModified is false afterwards and no commit follows.
                Text_Internal = value;
                UpdateStatesForTextChange();
                SaveCommittedValue();
            }
        }

        public new string SelectedText
        {
            get { return base.SelectedText; }
            set
            {
                SelectedText_Internal = value;
                UpdateStatesForTextChange();
                SaveCommittedValue();
            }
        }

        protected string SelectedText_Internal
        {
            set
            {
                // OnTextChanged runs synchronously inside the base setter. This flag tells it the
                // change is programmatic, so it skips UserChange, the commit timer and the
                // editability check.
                mSettingText = true;
                base.SelectedText = value;
                mSettingText = false;
            }
        }

        protected string Text_Internal
        {
            set
            {
                mSettingText = true;
                base.Text = value;
                mSettingText = false;
            }
        }

        /// <summary>
        /// Snapshot of everything IsModified and a rollback need: the raw control text, with CRLF
        /// line breaks, and the two placeholder flags.
        /// </summary>
        private struct ControlState
        {
            public string mText;
            public bool mHasMultipleValues;
            public bool mHasUnspecifiedPropertyValue;
        }

        private void SaveControlState(ref ControlState state)
        {
            state.mText = Text;
            state.mHasMultipleValues = HasMultipleValues;
            state.mHasUnspecifiedPropertyValue = HasUnspecifiedValue;
        }

        private void RestoreControlState(ControlState state)
        {
            // The flags are restored before the text so that the later display and error updates
            // see the restored state. The text goes through Text_Internal, so no user change is
            // triggered.
            mHasMultipleValues = state.mHasMultipleValues;
            mHasUnspecifiedPropertyValue = state.mHasUnspecifiedPropertyValue;
            Text_Internal = state.mText;
            UpdateDisplayString();
            UpdateErrorState();
        }

        private ControlState mCommittedState;
        /// <summary>
        /// Set by the first keystroke after a commit. OnTextChanged uses it to ask ConfirmEditable
        /// only once per editing burst.
        /// </summary>
        private bool mUserTypedSinceLastCommit = false;
        private bool mSettingText = false;
        private bool mHasInvalidNumber = false;
        /// <summary>
        /// Foreground color saved when the text turns invalid, and put back when it becomes valid
        /// again.
        /// </summary>
        private Color mNormalForeColor;
        private bool mIsCommitting = false;
        /// <summary>
        /// Guards against repeated focus notifications, so BeginSeriesEdit and EndSeriesEdit are
        /// called once per focus period and stay paired.
        /// </summary>
        private bool mGotFocus = false;

        private void SaveCommittedValue()
        {
            // Making the current state the committed one also ends the typing burst, so the next
            // keystroke asks for editability again.
            SaveControlState(ref mCommittedState);
            mUserTypedSinceLastCommit = false;
        }

        private void RestoreCommittedValue()
        {
            RestoreControlState(mCommittedState);
            mUserTypedSinceLastCommit = false;
        }

        private bool IsModified
        {
            // The unspecified flag is not compared because it follows from the text. A change in
            // the multiple-values flag alone still counts as a modification.
            get { return (Text != mCommittedState.mText) || (mCommittedState.mHasMultipleValues != this.HasMultipleValues); }
        }

        private void UpdateStatesForTextChange()
        {
            // Any text change ends the multiple-values state. This must come first because the
            // unspecified check and the placeholder both read HasMultipleValues.
            SetHasMultipleValues(false);
            UpdateUnspecifiedValueState();
            UpdateDisplayString();
        }

        private void UpdateUnspecifiedValueState()
        {
            // Multiple values take precedence, and a null UnspecifiedValueText disables the check
            // entirely.
            SetHasUnspecifiedValue(!HasMultipleValues && (UnspecifiedValueText != null) && PropertyValueComparer.ValuesAreEqual(Text, UnspecifiedValue));
        }

        /// <summary>
        /// Placeholder precedence is multiple values, then unspecified, then none. The empty string
        /// makes HasDisplayString false, so the real text is painted normally.
        /// </summary>
        private void UpdateDisplayString()
        {
            if (HasMultipleValues)
            {
                DisplayString = mMultipleValuesText;
                DisplayStringFont = new Font(this.Font, FontStyle.Italic);
            }
            else if (HasUnspecifiedValue)
            {
                DisplayString = UnspecifiedValueText;
                DisplayStringFont = UnspecifiedValueTextFont;
            }
            else
                DisplayString = string.Empty;
        }

        [Conditional("DEBUG")]
        private void Debug_BeginCommit()
        {
            // In DEBUG builds this asserts that commits are not nested.
            System.Diagnostics.Debug.Assert(!mIsCommitting);
            mIsCommitting = true;
        }

        [Conditional("DEBUG")]
        private void Debug_EndCommit()
        {
            mIsCommitting = false;
        }

        /// <summary>
        /// Returns true without doing anything when the text matches the committed snapshot.
        /// Otherwise it brackets the write with the binder's BeginEdit and EndEdit, lets
        /// CommittingValue cancel, writes Value to the property, and on success records the new
        /// snapshot and raises CommittedValue. Any failure restores the last committed text,
        /// whether BeginEdit refused, a handler cancelled, the property write failed, or an
        /// exception was thrown, so typed text is discarded.
        /// </summary>
        private bool CommitTextBoxValue()
        {
            bool committed = true;
            if (IsModified)
            {
                bool committedToProperty = false;
                // The edit-mode freeze is taken with the parent cast to PropertyPanelControl,
                // which gives null for other parents.
                using (new DragonNet.WndPropertyPanel.AutoFreezeCurrentInputWindowEditMode(this.Parent as PropertyPanelControl))
                {
                    try
                    {
                        if (BeginEdit())
                        {
                            if (!RaiseCommittingValueEvent())
                                committedToProperty = SetPropertyValue(Value);
                            if (committedToProperty)
                            {
                                SaveCommittedValue();
                                OnCommittedValue(EventArgs.Empty);
                            }
                        }
                    }
                    finally
                    {
                        // EndEdit always runs, even when BeginEdit returned false, so the binder
                        // sees balanced calls.
                        EndEdit();
                        if (!committedToProperty)
                            RestoreCommittedValue();
                    }
                }
                // The result is false for any path that did not reach the property, so callers
                // such as SetControlValue and the Escape handler can react.
                committed = committedToProperty;
            }
            return committed;
        }

        protected bool BeginEdit()
        {
            // A false result aborts the commit before CommittingValue is raised.
            return mPropertyBinder.BeginEdit();
        }

        protected void EndEdit()
        {
            mPropertyBinder.EndEdit();
        }

        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            base.OnValidating(e);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
        }

        protected override void OnValidated(EventArgs e)
        {
            base.OnValidated(e);
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Each time the window handle is created, including on handle recreation, a
            // four-character tag packed by MiscUtil.Cat4Chrs is stored in the window's
            // GWLP_USERDATA slot.
            Win32Interop.WindowsFunction.SetWindowLongPtr(new HandleRef(this, this.Handle), Win32Interop.GWLIndex.GWLP_USERDATA, new IntPtr(MiscUtil.Cat4Chrs('N', 'U', 'N', 'D')));
        }

        private bool ConfirmEditable()
        {
            bool confirmed;
            using (new DragonNet.WndPropertyPanel.AutoFreezeCurrentInputWindowEditMode(this.Parent as PropertyPanelControl))
            {
                // Asks the bound property interface whether the value may be edited now. The same
                // panel freeze is used as in a commit.
                confirmed = ControlPropertyInterface.ConfirmPropertyValueEditable();
            }
            return confirmed;
        }

        /// <summary>
        /// This is the main path for user typing. The first keystroke of a burst asks
        /// ConfirmEditable, and a refusal restores the committed text and selects it all. Later
        /// keystrokes restart the timer, so with a 500 ms delay and keys 200 ms apart the commit
        /// happens 500 ms after the last key. The restore sets mSettingText, so it does not
        /// re-enter this logic.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (!mSettingText && !DesignMode)
            {
                OnUserChange(EventArgs.Empty);

                if (TypingCommitDelay > 0)
                {
                    // Stopping before restarting makes the timer measure from the latest keystroke
                    // rather than the first one.
                    mUserChangeTimer.Stop();
                    if (!mUserTypedSinceLastCommit && !ConfirmEditable())
                    {
                        RestoreCommittedValue();
                        SelectAll();
                    }
                    else
                    {
                        mUserTypedSinceLastCommit = true;
                        mUserChangeTimer.Start();
                    }
                }
                else if (TypingCommitDelay != TSTextBox.CommitOnLostFocus)
                    OnChanged();
                // This runs after any immediate OnChanged as well, so the flags and placeholder
                // match the final text.
                UpdateStatesForTextChange();
            }
        }

        protected void OnUserChange(EventArgs e)
        {
            if (UserChange != null)
                UserChange(this, e);
        }

        void OnVisibilityChanged(bool isVisible)
        {
            if (VisibilityChanged != null)
            {
                VisibilityChanged(this, new VisibilityChangedEventArgs(isVisible));
            }
        }

        private void UserChangeTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so that each pause commits only once. OnLostFocus also calls this
            // directly to flush a pending commit.
            mUserChangeTimer.Stop();
            OnChanged();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            bool handled = false;
            switch (e.KeyCode)
            {
                // Enter commits at once whatever the delay setting, including in multiline boxes.
                case Keys.Return:
                    this.mUserChangeTimer.Stop();
                    OnChanged();
                    break;
                case Keys.Escape:
                    // Inside a property panel, an unmodified Escape first commits any pending
                    // text. Only if that succeeds does it revert the whole series edit, stop panel
                    // editing and refresh all views.
                    if (e.Modifiers == Keys.None && this.Parent is PropertyPanelControl)
                    {
                        mUserChangeTimer.Stop();
                        if (CommitTextBoxValue())
                        {
                            if (ControlPropertyInterface.EditManager.RevertSeriesEdit(this))
                            {
                                (this.Parent as PropertyPanelControl).StopEditing();
                                ControlPropertyInterface.EditManager.RefreshAllViews();
                                // Stopping the edit or refreshing views can dispose this control,
                                // so it is checked before selecting and again before the base
                                // handler runs.
                                if (this.IsDisposed == false)
                                {
                                    this.SelectAll();
                                }
                            }
                        }
                        // Escape is marked handled even when the commit or the revert fails, so it
                        // never reaches the base text box in a panel.
                        handled = true;
                    }
                    break;
            }
            e.Handled = handled;
            if (!IsDisposed)
            {
                base.OnKeyDown(e);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The Escape and Enter characters are handled by OnKeyDown, so here they are kept from
            // reaching the base text box. Enter still passes through in multiline boxes to insert
            // a line break.
            if (e.KeyChar == '\x1B' || (e.KeyChar == '\r' && !this.Multiline))
            {
                e.Handled = true;
            }
            else if (Numeric && !char.IsControl(e.KeyChar)) // ignore these, always let them through
            {
                // Only the 32-bit integer types filter keystrokes. Floating-point and 64-bit types
                // accept any key and are checked when committing.
                if (NumericType == NumericType.Integer || NumericType == NumericType.NonNegativeInteger)
                {
                    // See if the key stroke will form a valid number, if not ignore it.
                    // The user is always allowed to enter <expression string> as a means of setting a value,
                    // normally this value is a double, but when NumericType == Integer only int's are valid.
                    // The user is also allowed to enter hex.
                    int selectionStart = this.SelectionStart, selectionLen = this.SelectionLength;
                    // This builds the text as it would look after the key. With "12" and the caret
                    // at 2, typing '3' gives "123". With "12" and "2" selected, typing 'x' gives
                    // "1x", which fails and is not a listed prefix, so the key is dropped.
                    string textAfter = this.Text;
                    if (selectionLen > 0)
                        textAfter = textAfter.Remove(selectionStart, selectionLen);
                    textAfter = textAfter.Insert(selectionStart, e.KeyChar.ToString());
                    if (!IsValidNumber(textAfter))
                    {
                        // Trim the text and perform an additional acceptance test.
                        textAfter = textAfter.Trim();
                        // These partial inputs could never pass IsValidNumber alone, so they are
                        // let through to allow typing to continue. A lone sign is allowed only for
                        // Integer, because NonNegativeInteger cannot start with "+" or "-".
                        bool valid = MiscUtil.StringEqualsIgnoreCase(textAfter, "0x") ||         // hexadecimal prefix.
                                     MiscUtil.StringEqualsIgnoreCase(textAfter, "Oc") ||         // octal prefix.
                                     (NumericType == NumericType.Integer && (textAfter.CompareTo("+") == 0 || textAfter.CompareTo("-") == 0)); // sign.
                        e.Handled = !valid;
                    }
                }
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Non-numeric text is always committed. Numeric text is committed only when valid; invalid
        /// text stays uncommitted and shown in the error color until it is fixed or focus is lost.
        /// The error state is recomputed in both cases.
        /// </summary>
        protected void OnChanged()
        {
            UpdateStatesForTextChange();
            if (!Numeric ||         // Non-numeric boxes aren't checked.
                IsValidNumber(Text))
                CommitTextBoxValue();
            UpdateErrorState();
        }

        /// <summary>
        /// Color changes happen only when validity changes. The normal color is saved when the text
        /// becomes invalid and restored when it becomes valid, so repeated invalid updates do not
        /// overwrite the saved color with the error color. Empty text and the null of multiple
        /// values count as valid, and non-numeric boxes always clear the error.
        /// </summary>
        private void UpdateErrorState()
        {
            string errorText = String.Empty;
            if (Numeric)
            {
                bool containsValidNumber = ((TextValue == null) || (TextValue.Length == 0) || IsValidNumber(TextValue));
                if (!mHasInvalidNumber && !containsValidNumber)
                {
                    mNormalForeColor = ForeColor;
                    ForeColor = UITheme.ErrorTextForegroundColor;
                }
                else if (mHasInvalidNumber && containsValidNumber)
                    ForeColor = mNormalForeColor;
                mHasInvalidNumber = !containsValidNumber;
                if (!containsValidNumber)
                    errorText = mInvalidNumberErrorText;
            }
            mOldErrorProvider.SetError(this, errorText);
        }

        private void ProcessUndoWindowsCommand()
        {
            // The edit control's own undo is replaced: pending text is committed first, and then
            // the document's undo stack is undone. An unmodified box does nothing.
            if (IsModified && CommitTextBoxValue())
                ControlPropertyInterface.EditManager.FileHolder.Document.UndoStack.Undo();
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // While a placeholder is drawn the control paints itself and the base paint is
            // skipped. Undo messages are never passed to the base, so the native single-level undo
            // never runs.
            if (m.Msg == (int)Win32Interop.MessageIDs.WM_PAINT && DrawDisplayString)
                MiscUtil.PaintControl(this, mDisplayString, TextBrush, BackBrush, mDisplayStringFont);
            else if (m.Msg == (int)Win32Interop.MessageIDs.WM_UNDO || m.Msg == (int)Win32Interop.EditControlNotification.EM_UNDO)
                ProcessUndoWindowsCommand();
            else if((m.Msg == (int)Win32Interop.MessageIDs.WM_LBUTTONDOWN || m.Msg == (int)Win32Interop.MessageIDs.WM_LBUTTONDBLCLK) && HasDisplayString && ReadOnly)
            {
                // Prevent ReadOnly control from pasting error message string
                // from clipboard after a mouse-click.
                Focus();
            }
            else
                base.WndProc(ref m);
        }

        private Brush TextBrush
        {
            get
            {
                // Unspecified values use the configurable color, other values use the normal
                // window text color, and disabled controls are grayed.
                if (Enabled)
                    return HasUnspecifiedValue ? new SolidBrush(mUnspecifiedPropertyValueTextForegroundColor) : SystemBrushes.WindowText;
                return SystemBrushes.FromSystemColor(SystemColors.GrayText);
            }
        }

        private Brush BackBrush
        {
            get
            {
                // This matches the system look of disabled or read-only boxes, which use the
                // control background color.
                if (!Enabled || ReadOnly)
                    return SystemBrushes.FromSystemColor(SystemColors.Control);
                return new SolidBrush(this.BackColor);
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Entering focus starts a series edit so that later commits can be reverted together
            // with Escape. The repaint removes the placeholder and shows the real text.
            if (!mGotFocus)
            {
                mGotFocus = true;
                if (IsBoundToProperty)
                    ControlPropertyInterface.EditManager.BeginSeriesEdit(this);
                if (HasDisplayString)
                    Invalidate();
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            if (mGotFocus)
            {
                mGotFocus = false;
                // A running timer means typed text is still pending, so it is committed
                // immediately instead of after the delay.
                if (mUserChangeTimer.Enabled)
                    UserChangeTimer_Tick(mUserChangeTimer, EventArgs.Empty);
                else if (TypingCommitDelay == TSTextBox.CommitOnLostFocus)
                    OnChanged();
                if (IsBoundToProperty)
                    ControlPropertyInterface.EditManager.EndSeriesEdit(this);
                // Revert to old numeric state on lost focus.
                if (IsModified && Numeric && !IsValidNumber(Text))
                    RefreshControlValue();
                if (HasDisplayString)
                    Invalidate();
            }
            base.OnLostFocus(e);
        }

        /// <summary>
        /// Without a binding the commit succeeds locally. After a successful write the font is
        /// updated, because the value may now differ from its default.
        /// </summary>
        private bool SetPropertyValue(object newValue)
        {
            // Success by default includes the case that the binder isn't bound to any property.
            bool success = true;
            // Don't try to assign value to property if not assigned.
            if (IsBoundToProperty)
            {
                success = ControlPropertyInterface.SetPropertyValue(newValue);
                if (success)
                {   // Property value was set, now update UI.
                    UpdateFont();
                }
            }
            return success;

        }

        /// <summary>
        /// Sets a value programmatically and commits it with rollback. SetControlToValue leaves the
        /// committed snapshot untouched, so the new text shows as modified and CommitTextBoxValue
        /// writes it. If that fails, the state from before the call is restored, and UserChange is
        /// raised only on success.
        /// </summary>
        public bool SetControlValue(object propertyValue)
        {
            ControlState oldState = new ControlState();
            SaveControlState(ref oldState);
            SetControlToValue(propertyValue, false);

            bool result = CommitTextBoxValue();
            if (result)
            {
                OnUserChange(EventArgs.Empty);
            }
            else
            {
                RestoreControlState(oldState);
            }

            return result;
        }

        /// <summary>
        /// Turns a property value into display text and flags without committing. The caller
        /// decides whether the result becomes the committed snapshot. Flags and placeholder are set
        /// before the text, so the OnTextChanged raised by Text_Internal sees the final state.
        /// </summary>
        private void SetControlToValue(object propertyValue, bool hasMultipleValues)
        {
            string newText = String.Empty;
            bool hasUnspecifiedPropertyValue = false;
            if (propertyValue != null)
            {
                if (mDisplayProperty != null)
                {
                    Type t = mPropertyType;
                    if (t == null)
                        t = typeof(PropertyObject);
                    propertyValue = t.GetProperty(mDisplayProperty).GetValue(propertyValue, null);
                }
                // Only double, int, long and ulong are formatted. Any other type in numeric mode
                // leaves the text empty.
                if (mNumeric)
                {
                    if (propertyValue is double)
                    {
                        double dValue = (double)propertyValue;
                        newText = NumberToText(dValue);
                    }
                    else if (propertyValue is int)
                    {
                        int iValue = (int)propertyValue;
                        // An int widens to the long overload, so it uses Int64ToString with the
                        // numeric format.
                        newText = NumberToText(iValue);
                    }
                    else if (propertyValue is long)
                    {
                        long llValue = (long)propertyValue;
                        newText = NumberToText(llValue);
                    }
                    else if (propertyValue is ulong)
                    {
                        ulong ullValue = (ulong)propertyValue;
                        newText = NumberToText(ullValue);
                    }
                }
                else
                {
                    // The unspecified case leaves the text empty and relies on the painted
                    // UnspecifiedValueText.
                    if ((UnspecifiedValueText != null) && PropertyValueComparer.ValuesAreEqual(UnspecifiedValue, propertyValue))
                    {
                        hasUnspecifiedPropertyValue = true;
                    }
                    else
                    {
                        newText = propertyValue as string;
                        // Line breaks are normalized to the control's CRLF form: "a\nb" and
                        // "a\r\nb" both become "a\r\nb". TextValue reverses this.
                        newText = newText.Replace("\r\n", "\n").Replace("\n", "\r\n");
                    }
                }
            }
            SetHasMultipleValues(hasMultipleValues);
            SetHasUnspecifiedValue(hasUnspecifiedPropertyValue);
            UpdateDisplayString();
            Text_Internal = newText;
            UpdateErrorState();
        }

        /// <summary>
        /// Chooses the converter check for NumericType. The 32-bit integer kinds need the
        /// converter's Int32 check plus a range test done in double, and NonNegativeInteger also
        /// rejects negatives, so "-5" is valid for Integer but not for NonNegativeInteger.
        /// </summary>
        private bool IsValidNumber(string text)
        {
            bool isValid;
            if (NumericType == NumericType.FloatingPoint)
                isValid = mNumberConverter.IsValidNumber(text, true);
            else if (NumericType == NumericType.NonNegativeFloatingPoint)
                isValid = TextToDouble(text, out double dValue) && dValue >= 0;
            else if (NumericType == NumericType.Int64)
                isValid = TextToInt64(text, out long number);
            else if (NumericType == NumericType.UInt64)
                isValid = TextToUInt64(text, out ulong uNumber) && uNumber >= 0;
            else
            {
                isValid = mNumberConverter.IsValidInt32(text, true);
                if (isValid)
                {
                    double number = TextToDouble(text);
                    isValid = number <= int.MaxValue; // 2.147483647E+9 = int.MaxValue;
                    if (isValid && NumericType == NumericType.NonNegativeInteger)
                        isValid = number >= 0;
                }
            }
            return isValid;
        }

        private bool TextToDouble(string text, out double number)
        {
            return mNumberConverter.StringToNumber(text, out number, true);
        }

        private bool TextToInt64(string text, out long number)
        {
            return mNumberConverter.StringToInt64(text, out number, true);
        }

        private bool TextToUInt64(string text, out ulong number)
        {
            return mNumberConverter.StringToUInt64(text, out number, true);
        }

        /// <summary>
        /// These wrappers return whatever the converter wrote to the out value and ignore the
        /// success flag. OnChanged checks IsValidNumber before committing.
        /// </summary>
        private double TextToDouble(string text)
        {
            TextToDouble(text, out double number);
            return number;
        }

        private long TextToInt64(string text)
        {
            TextToInt64(text, out long number);
            return number;
        }

        private ulong TextToUInt64(string text)
        {
            TextToUInt64(text, out ulong number);
            return number;
        }

        private string NumberToText(double number)
        {
            return mNumberConverter.NumberToString(number, NumericFormat, true);
        }

        private string NumberToText(long number)
        {
            return mNumberConverter.Int64ToString(number, NumericFormat, true);
        }

        private string NumberToText(ulong number)
        {
            return mNumberConverter.UInt64ToString(number, NumericFormat, true);
        }

        #region Implementation of ITestStandControl

        /// <summary>
        /// This must run before any numeric use because it creates the number converter. It also
        /// translates the command description and the placeholder texts, and installs the bindable
        /// context menu.
        /// </summary>
        public void Initialize(ITranslator translator, ITestStandControlData initializationData)
        {
            TSContextMenu = new TSBindableContextMenu(this, initializationData.Engine);
            mCommandDescription = translator.Translate(mCommandDescription);
            mMultipleValuesText = translator.Translate("MULTIPLE_VALUES", "TS_TEXT_BOX");
            mInvalidNumberErrorText = translator.Translate("INVALID_NUMBER_ERROR", "TS_TEXT_BOX");
            mNumberConverter = new TestStandNumberConverter(initializationData.Engine);
        }

        public void ReleaseTestStandReferences()
        {
        }

        #endregion

        public void Internal_ResetControlValueToDefault()
        {
            // The default goes through SetControlValue, so it is committed to the property and
            // rolled back on failure like a user edit.
            SetControlValue(ControlPropertyInterface.DefaultValue);
        }

        public void Internal_RefreshControlValueFromProperty()
        {
            object propertyValue = ControlPropertyInterface.PropertyValue;
            // A null value from a non-empty interface is treated as differing values across the
            // selection, and shown as the multiple-values placeholder.
            bool hasMultipleValues = (propertyValue == null) && !ControlPropertyInterface.IsEmpty;
            SetControlToValue(propertyValue, hasMultipleValues);
            // The refreshed value becomes the committed snapshot, so it does not count as a user
            // modification.
            SaveCommittedValue();
        }

        public void Internal_RefreshControlAppearance()
        {
            UpdateEnabled();
            UpdateReadOnly();
            // The font is left alone while the user has uncommitted edits, or is focused on a
            // multiple-values box.
            if (!IsModified && !(HasMultipleValues && this.Focused))
                UpdateFont();
        }

        /// <summary>
        /// Bold marks a non-default value when highlighting is on. A new Font is created only when
        /// the style actually differs.
        /// </summary>
        private void UpdateFont()
        {
            bool defaultValue = ControlPropertyInterface.IsDefaultValue;
            FontStyle fs = FontStyle.Regular;
            if (HighlightNonDefaultValues && !defaultValue)
                fs |= FontStyle.Bold;
            if (this.Font.Style != fs)
                this.Font = new Font(this.Font, fs);
        }

        private static bool IsVistaOrNewer
        {
            // Windows versions with major version 6 or later.
            get { return Environment.OSVersion.Version.Major >= 6; }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Forces a repaint on hover changes on those systems, so the owner-painted placeholder
            // stays consistent with the themed border.
            if (IsVistaOrNewer)
                Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (IsVistaOrNewer)
                Invalidate();
        }

        #region Implementation of IPropertyBindable

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsBoundToProperty
        {
            get { return mPropertyBinder.IsBoundToProperty; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IControlPropertyInterface ControlPropertyInterface
        {
            get { return mPropertyBinder.ControlPropertyInterface; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IPropertySpecifier PropertySpecifier
        {
            get { return mPropertyBinder.PropertySpecifier; }
            set { mPropertyBinder.PropertySpecifier = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual IPropertySource PropertySource
        {
            get { return mPropertyBinder.PropertySource; }
            set { mPropertyBinder.PropertySource = value; }
        }

        [Category("TestStand")]
        [DefaultValue(true), Browsable(true)]
        [Description("Determines whether enabled and/or readonly state of control is updated automatically.")]
        public bool AutoEnable
        {
            get { return mPropertyBinder.AutoEnable; }
            set { mPropertyBinder.AutoEnable = value; }
        }

        [Category("TestStand")]
        [DefaultValue(true), Browsable(true)]
        [Description("Show non-default values in boldface font")]
        public bool HighlightNonDefaultValues
        {
            get { return mPropertyBinder.HighlightNonDefaultValues; }
            set { mPropertyBinder.HighlightNonDefaultValues = value; }
        }

        [Browsable(false)]
        [ReadOnly(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CanResetToDefault
        {
            // This needs a writable, enabled control, and the binder decides from the current
            // Value.
            get { return Enabled && !ReadOnly && mPropertyBinder.CanResetToDefault(Value); }
        }

        public bool ResetToDefault()
        {
            return mPropertyBinder.ResetToDefault();
        }

        public void RefreshControlValue()
        {
            mPropertyBinder.RefreshControlValue();
        }

        public void RefreshControlAppearance()
        {
            mPropertyBinder.RefreshControlAppearance();
        }

        #endregion Implementation of IPropertyBindable

        #region Implementation of ICommittingControl

        public bool CommitIfModified()
        {
            // While the binder has an operation in progress, this reports success without
            // committing.
            return mPropertyBinder.OperationInProgress || CommitTextBoxValue();
        }

        [Category("TestStand")]
        public event System.ComponentModel.CancelEventHandler CommittingValue;

        [Category("TestStand")]
        public event System.EventHandler CommittedValue;

        /// <summary>
        /// The result is true when a handler cancelled the commit.
        /// </summary>
        private bool RaiseCommittingValueEvent()
        {
            System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs(false);
            OnCommittingValue(e);
            return e.Cancel;
        }

        protected virtual void OnCommittingValue(System.ComponentModel.CancelEventArgs e)
        {
            // Handlers run under a paint re-entrancy guard, so a paint cannot re-enter while they
            // change the UI.
            using (new DragonNet.WndPropertyPanel.AutoWMPaintReentrancyGuard())
            {
                if (CommittingValue != null)
                    CommittingValue(this, e);
            }
        }

        protected virtual void OnCommittedValue(System.EventArgs e)
        {
            using (new DragonNet.WndPropertyPanel.AutoWMPaintReentrancyGuard())
            {
                if (CommittedValue != null)
                    CommittedValue(this, e);
            }
        }

        #endregion Implementation of ICommittingControl

        #region Implementation of ITextSelectable

        /// <summary>
        /// Offsets arrive in TextValue's "\n" form and are shifted to the control's "\r\n" indices.
        /// For TextValue "ab\ncd" with start 3 and length 2, the prefix holds one "\n" and no
        /// "\r\n", so start becomes 4, which is 'c' in "ab\r\ncd". A negative length selects to the
        /// end, and a range past TextValue's end is used unchanged.
        /// </summary>
        public void SelectText(int selectionStart, int selectionLength)
        {
            if (selectionLength < 0)
                selectionLength = Text.Length - selectionStart;
            else
            {
                string str1 = TextValue;
                if (str1.Length >= (selectionStart + selectionLength))
                {
                    string str2 = str1.Substring(0, selectionStart);
                    // Counting "\n" minus "\r\n" gives the number of bare line feeds, each of
                    // which becomes two characters in the control.
                    int crlfIndexTo = CountSubstringInstances(str2, "\n");
                    int rnIndexTo = CountSubstringInstances(str2, "\r\n");
                    string str3 = str1.Substring(selectionStart, selectionLength);
                    int crlfLength = CountSubstringInstances(str3, "\n");
                    int rnLength = CountSubstringInstances(str3, "\r\n");
                    selectionStart += crlfIndexTo-rnIndexTo;
                    selectionLength += crlfLength - rnLength;
                }
            }
            this.Select(selectionStart, selectionLength);
        }

        /// <summary>
        /// Counts occurrences by moving one character past each match. For the "\n" and "\r\n"
        /// patterns used here that equals the number of non-overlapping matches, and an empty
        /// string gives 0.
        /// </summary>
        private int CountSubstringInstances(string str1, string substring)
        {
            int count = 0, index = 0;
            do
            {
                index = str1.IndexOf(substring, index, System.StringComparison.Ordinal);
                if (index != -1)
                {
                    index++;
                    count++;
                }
            } while (index != -1 && index < str1.Length);
            return count;
        }

        #endregion

        #region Implementation of IUndoControl

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool HasDistinctRedoLocation
        {
            // Undo and redo share a location. GetUndoLocation returns this control, and
            // GetRedoLocation returns null.
            get { return false; }
        }

        public virtual LocationSpec GetUndoLocation()
        {
            return new LocationSpec(this);
        }

        public virtual LocationSpec GetRedoLocation()
        {
            return null;
        }

        string IUndoControl.CommandDescription
        {
            get { return CommandDescription; }
        }

        #endregion
    }
}
