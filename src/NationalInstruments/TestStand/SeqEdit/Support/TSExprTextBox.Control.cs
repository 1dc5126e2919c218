using System;
using System.Diagnostics;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSDotNetControls;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Ax;
using Win32Interop;
using NationalInstruments.TestStand.Shared.TSDotNetLib;
using DragonNet;
using static DragonNet.WndPropertyPanel;
using System.Windows.Forms.Layout;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides an ExpressionEdit control with all of the features of TSExprEdit plus data binding capabilities.
	/// </summary>
	[System.ComponentModel.Design.Serialization.DesignerSerializer
	(typeof(TSExprTextBoxSerializer), typeof(CodeDomSerializer))]
	public class TSExprTextBox : ExprTextBoxEx, IPropertyBindable, ICommittingControl, ITextSelectable, ITestStandControl, IUndoControl
	{
		private bool mEnabledState = true;
		private int mTypingCommitDelay = 500;
		private string mCommandDescription;
		private Control mLabel;
		private string mMultipleValuesText = "<MULTIPLE VALUES>";
		private string mResetToDefaultText = "RESET_VALUE";
		private string mPrecondBuilderDlgTitle = "PRECONDITIONS";
		private string mUnspecifiedPropertyValue;
		private string mUnspecifiedPropertyValueText;

		private bool mHasMultipleValues;
		private bool mHasUnspecifiedPropertyValue;
		private string mDisplayString;
		private Font mDisplayStringFont;
		private bool mReadOnlyState = false;
		private bool mDisplayDebugMessages = false;

		// The [current] state of the control that will be restored if the user presses escape and the control has focus.
		private ControlState mCommittedState;
		private bool mUserTypedSinceLastCommit;

		/// <summary>
		/// True only while a *_Internal setter writes base text. TSExprTextBox_Change relies on it
		/// to tell programmatic changes from user edits.
		/// </summary>
		private bool mSettingText;//should always be set only from the property Text_Internal.
		private bool mIsCommitting;
		private bool mComboBoxItemSelected = false;

		private bool mGotFocus;

		private ControlPropertyBinder mPropertyBinder;

		private System.Windows.Forms.Timer mUserChangeTimer;

		private const int ID_RESET_TO_DEFAULT = 1;
		private const int ID_EXPREDIT_UNDO = 0x800D;
		private const int ID_EXPREDIT_REDO = 0x800E;
		private const int ID_FUNCTION_TIP = 0x8009;

		//------------------------------------------------------------
		// Construction
		//------------------------------------------------------------
		/// <summary>Initializes a new instance of the <see cref="TSExprTextBox"/> class.</summary>
		public TSExprTextBox()
		{
			//
			// custom initialization
			//
			mPropertyBinder = new ExprTextBoxPropertyBinder(this);
			mCommittedState = new ControlState();
			mUnspecifiedPropertyValue = String.Empty;
			this.mUnspecifiedPropertyValueText = null;
			HighlightNonDefaultValues = false;
			Change += new EventHandler(TSExprTextBox_Change);
			CreateContextMenu += new _ExpressionEditEvents_CreateContextMenuEventHandler(TSExprTextBox_CreateContextMenu);
			ContextMenuItemClick += new _ExpressionEditEvents_ContextMenuItemClickEventHandler(TSExprTextBox_ContextMenuItemClick);
			InsertComboBoxItem += new _ExpressionEditEvents_InsertComboBoxItemEventHandler(TSExprTextBox_InsertComboBoxItem);
			this.mUserChangeTimer = new System.Windows.Forms.Timer();
			BrowseExprDialogOpened += new _ExpressionEditEvents_BrowseExprDialogOpenedEventHandler(TSExprTextBox_BrowseExprDialogOpened);

			if (this.mTypingCommitDelay > 0)
			{
				mUserChangeTimer.Interval = this.mTypingCommitDelay;
			}
			mUserChangeTimer.Tick += new EventHandler(UserChangeTimer_Tick);
		}

		[Conditional("DEBUG")]
		private void WriteLine(string message)
		{
		}


		//------------------------------------------------------------
		// Properties
		//------------------------------------------------------------

		/// <summary>Raised when user changes the text of the control, but unlike the Change event UserChange is not raised when the Text property is set programmatically.</summary>
		[Category("TestStand")]
		[Description("Raised when user changes the text of the control, but unlike the Change event UserChange is not raised when the Text property is set programmatically.")]
		[DispId(0)]
		public event EventHandler UserChange;


		/// <summary>
		/// Text to display when control does not have focus. Does nothing if empty.
		/// </summary>
		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(null)]
		[Description("Text to display when control does not have focus. Does nothing if empty.")]
		[DispId(0)]
		[ActiveXControlProperty]
		public string DisplayString
		{
			get
			{
				return mDisplayString;
			}

			set
			{
				mDisplayString = value;
			}
		}

		bool HasDisplayString
		{
			get
			{
				return mDisplayString != null && mDisplayString.Length > 0;
			}
		}

		/// <summary>
		/// Font to display DisplayString
		/// </summary>
		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(null)]
		[Description("Font to display DisplayString")]
		[DispId(0)]
		[ActiveXControlProperty]
		public Font DisplayStringFont
		{
			get
			{
				return mDisplayStringFont;
			}

			set
			{
				mDisplayStringFont = value;
			}
		}

		/// <summary>
		/// Label associated with this ExprTextBox.
		/// </summary>
		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(null)]
		[Description("Label associated with this ExprTextBox.")]
		[DispId(0)]
		[ActiveXControlProperty]
		public Control Label
		{
			get
			{
				return mLabel;
			}

			set
			{
				mLabel = value;
			}
		}

		/// <summary>
		/// Text to describe the command associated with control. This text is displayed in the Undo/Redo menu item.
		/// </summary>
		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(null)]
		[Description("Text to describe the command associated with control. This text is displayed in the Undo/Redo menu item.")]
		[DispId(0)]
		[ActiveXControlProperty]
		public string CommandDescription
		{
			get
			{
				return mCommandDescription;
			}
			set
			{
				mCommandDescription = value;
			}
		}


		/// <summary>
		/// The amount of time in millisecs to wait before committing what the user has typed.
		/// </summary>
		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(500)]
		[Description("Time to wait (millisecs) after a user types to commit the value.")]
		[DispId(0)]
		[ActiveXControlProperty]
		public int TypingCommitDelay
		{
			get
			{
				return mTypingCommitDelay;
			}
			set
			{
				this.mTypingCommitDelay = value;
				// A delay of 0 or less turns debouncing off. The timer is stopped and each change
				// commits at once, because TSExprTextBox_Change checks TypingCommitDelay.
				if (mTypingCommitDelay > 0)
				{
					mUserChangeTimer.Interval = mTypingCommitDelay;
				}
				else
				{
					mUserChangeTimer.Stop();
				}
			}
		}

		/// <summary>
		/// The text value to display when the control's value is the value for the UnspecifiedValue property.
		/// </summary>
		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(null)]
		[Description("Text to display when control value is equal to the UnspecifiedValue")]
		[DispId(0)]
		[ActiveXControlProperty]
		public string UnspecifiedValueText
		{
			get
			{
				return this.mUnspecifiedPropertyValueText;
			}
			set
			{
				this.mUnspecifiedPropertyValueText = value;
				this.UpdateUnspecifiedValueState();
				UpdateDisplayString();
			}
		}

		/// <summary>
		/// A case-insensitive string constant which indicates the value of the control is unspecified.
		/// </summary>
		[Category("TestStand")]
		[DefaultValue("")]
		[Description("Case insensitive string that indicates that value is not specified.")]
		[DispId(0)]
		[ActiveXControlProperty]
		public string UnspecifiedValue
		{
			get
			{
				return this.mUnspecifiedPropertyValue;
			}
			set
			{
				this.mUnspecifiedPropertyValue = value;
				this.UpdateUnspecifiedValueState();
				UpdateDisplayString();
			}
		}

		/// <summary>
		/// Indicates whether the control supports the notion of an unspecified value 
		/// and the current value displayed is equal to that unspecified value.
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public bool HasUnspecifiedValue
		{
			get
			{
				return this.mHasUnspecifiedPropertyValue;
			}
		}

		private void SetHasUnspecifiedValue(bool hasUnspecifiedValue)
		{
			this.mHasUnspecifiedPropertyValue = hasUnspecifiedValue;
		}

		/// <summary>
		/// True when the control's current value is ambiguous because the bound property has different values for different things being edited.
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public bool HasMultipleValues
		{
			get
			{
				return mHasMultipleValues;
			}
		}

		private void SetHasMultipleValues(bool hasMultipleValues)
		{
			this.mHasMultipleValues = hasMultipleValues;
		}

		/// <summary>
		/// Specifies whether the control has multiple values.
		/// </summary>
		/// <param name="hasMultipleValues">True if the control has multiple values.</param>
		public void SetHasMultipleValuesForUnboundedControl(bool hasMultipleValues)
		{
			this.SetHasMultipleValues(hasMultipleValues);
			this.UpdateDisplayString();
		}

		public new bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				mEnabledState = value;
				UpdateEnabled();
			}
		}

		/// <summary>
		/// The requested state is kept in mEnabledState. When bound, an empty binding forces the
		/// control disabled even if enabled was requested. The label follows the effective state.
		/// </summary>
		private void UpdateEnabled()
		{
			bool shouldBeEnabled = mEnabledState;
			if (shouldBeEnabled && this.IsBoundToProperty)
			{
				shouldBeEnabled = !ControlPropertyInterface.IsEmpty;
			}
			base.Enabled = shouldBeEnabled;

			if (mLabel != null)
				mLabel.Enabled = this.Enabled;
			UpdateButtonEnabled();
		}

		public new bool ReadOnly
		{
			get
			{
				return base.ReadOnly;
			}
			set
			{
				mReadOnlyState = value;
				UpdateReadOnly();
			}
		}

		/// <summary>
		/// When bound, a non-editable property forces read-only even if ReadOnly is false. An
		/// explicit ReadOnly = true always wins.
		/// </summary>
		private void UpdateReadOnly()
		{
			bool shouldBeReadOnly = mReadOnlyState;
			if (!shouldBeReadOnly && this.IsBoundToProperty)
			{
				shouldBeReadOnly = !ControlPropertyInterface.IsEditable;
			}
			base.ReadOnly = shouldBeReadOnly;
			UpdateButtonEnabled();
		}

		private void UpdateButtonEnabled()
		{
			for (int i = 0; i < Buttons.Count; ++i)
			{
				NationalInstruments.TestStand.Interop.UI.ExpressionEditButton button = Buttons.GetItem(i);
				// Only buttons whose Kind is 1000 or more follow ReadOnly. Lower kinds are left as
				// they are.
				if ((int)button.Kind >= 1000)
				{
					button.Enabled = !ReadOnly;
				}
			}
		}

		protected override void SetVisibleCore(bool value)
		{
			base.SetVisibleCore(value);
			if (Label != null)
			{
				Label.Visible = value;
			}
		}

		/// <summary>
		/// Gives null while multiple values are shown, and gives UnspecifiedValue instead of the
		/// text while the unspecified placeholder applies. CanResetToDefault passes this value on.
		/// </summary>
		private string TextValue
		{
			get
			{
				if (!HasUnspecifiedValue)
				{
					if (HasMultipleValues)
						return null;
					else
						return Text;
				}
				else
					return UnspecifiedValue;
			}
		}

		//------------------------------------------------------------
		// Methods
		//------------------------------------------------------------

		// The public member Text should not be hidden because Framework uses the "Text" string in various places.
		public override string Text
		{
			get
			{
				return base.Text;
			}

			// Sets the text, recomputes the multiple and unspecified flags, and then makes the new
			// text the committed baseline. A programmatic set is therefore never seen as modified
			// and is never committed back to the property.
			set
			{
				this.Text_Internal = value;
				this.UpdateStatesForTextChange();
				this.SaveCommittedValue();
			}
		}

		/// <summary>
		/// Every programmatic text write must go through this setter or one of its siblings. A
		/// direct base.Text write would be treated as typing and would start a commit.
		/// </summary>
		protected string Text_Internal
		{
			set
			{
				mSettingText = true;
				base.Text = value;
				mSettingText = false;
			}
		}

		public override string DisplayText
		{
			get
			{
				return base.DisplayText;
			}

			set
			{
				this.DisplayText_Internal = value;
				this.UpdateStatesForTextChange();
				this.SaveCommittedValue();
			}
		}

		protected string DisplayText_Internal
		{
			set
			{
				mSettingText = true;
				base.DisplayText = value;
				mSettingText = false;
			}
		}


		public new String SelText
		{
			get
			{
				return base.SelText;
			}

			set
			{
				SelText_Internal = value;
				this.UpdateStatesForTextChange();
				this.SaveCommittedValue();
			}
		}

		protected string SelText_Internal
		{
			set
			{
				this.mSettingText = true;
				base.SelText = value;
				this.mSettingText = false;
			}
		}

		private void SaveControlState(ref ControlState state)
		{
			state.mText = Text;
			state.mHasMultipleValues = this.HasMultipleValues;
			state.mHasUnspecifiedPropertyValue = this.HasUnspecifiedValue;
		}

		private void RestoreControlState(ControlState state)
		{
			this.mHasMultipleValues = state.mHasMultipleValues;
			this.mHasUnspecifiedPropertyValue = state.mHasUnspecifiedPropertyValue;
			Text_Internal = state.mText;
			UpdateDisplayString();
		}

		private void SaveCommittedValue()
		{
			this.SaveControlState(ref mCommittedState);
			mUserTypedSinceLastCommit = false;
		}

		private void RestoreCommittedValue()
		{
			this.RestoreControlState(this.mCommittedState);
			mUserTypedSinceLastCommit = false;
		}

		/// <summary>
		/// Compares only the text and the multiple-values flag against the snapshot. A change in
		/// the unspecified flag alone does not count as a modification.
		/// </summary>
		private bool IsModified
		{
			get
			{
				if (Text == mCommittedState.mText && this.HasMultipleValues == mCommittedState.mHasMultipleValues)//if the property value as a string is the same as the committed value, we are not modified.
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		private void UpdateStatesForTextChange()
		{
			this.SetHasMultipleValues(false);
			this.UpdateUnspecifiedValueState();
			UpdateDisplayString();
		}

		/// <summary>
		/// The unspecified state applies only when UnspecifiedValueText is non-null and the control
		/// does not show multiple values. The comparison is done by PropertyValueComparer, and the
		/// UnspecifiedValue property is documented as case-insensitive.
		/// </summary>
		private void UpdateUnspecifiedValueState()
		{
			bool hasUnspecifiedValue = !this.HasMultipleValues && this.UnspecifiedValueText != null && PropertyValueComparer.ValuesAreEqual(Text, this.UnspecifiedValue);
			SetHasUnspecifiedValue(hasUnspecifiedValue);
		}


		// This doesn't actually display anything. Just updates the display string.
		private void UpdateDisplayString()
		{
			if (this.HasMultipleValues)
			{
				this.DisplayString = mMultipleValuesText;
				this.DisplayStringFont = new Font(Font, FontStyle.Italic);
			}
			else if (this.HasUnspecifiedValue)
			{
				Font controlFont = null;
				if (controlFont == null)
				{
					controlFont = new Font(this.Font, FontStyle.Regular);
				}
				this.DisplayString = UnspecifiedValueText;
				this.DisplayStringFont = controlFont;
			}
			else
			{
				this.DisplayString = string.Empty;
			}
		}

		[Conditional("DEBUG")]
		private void Debug_BeginCommit()
		{
			Debug.Assert(!mIsCommitting);
			mIsCommitting = true;
		}
		[Conditional("DEBUG")]
		private void Debug_EndCommit()
		{
			mIsCommitting = false;
		}

		/// <summary>
		/// Commits only when IsModified. Returns true when there is nothing to commit. On success
		/// it refreshes the committed snapshot and raises CommittedValue. On a cancel from
		/// CommittingValue, a refused BeginEdit or a failed set, it restores the last committed
		/// state. EndEdit always runs, even after an exception.
		/// </summary>
		private bool CommitExprTextBoxValue()
		{
			bool retVal = true;
			if (this.IsModified)
			{
				bool setSucceeded = false;
				//PropertyPanelControl will Escape an edit by returning to the editor or control that opened the in place editor.
				//This is a semi-elegant way for the duration of this using block to set the PropertyPanelControl to not closeable
				using (AutoFreezeCurrentInputWindowEditMode freezeEscapeEditModeChange = new AutoFreezeCurrentInputWindowEditMode(Parent as PropertyPanelControl))
				{
					try
					{
						if (this.BeginEdit())
						{
							if (!this.RaiseCommittingValueEvent())
							{
								setSucceeded = this.SetPropertyValue(Text);
							}

							if (setSucceeded)
							{
								this.SaveCommittedValue();
								this.OnCommittedValue(new EventArgs());
							}
						}
					}
					finally
					{
						this.EndEdit();

						// The rollback runs after EndEdit so the edit session is closed before the
						// text is put back. Text_Internal sets the text under the mSettingText
						// guard, so no UserChange or new commit is started.
						if (!setSucceeded)
						{
							this.RestoreCommittedValue();
						}
					}
				}
				retVal = setSucceeded;
			}

			return retVal;
		}

		/// <summary>
		/// Initiate a series of changes that comprise a single operation on the object.
		/// </summary>
		protected bool BeginEdit()
		{
			return mPropertyBinder.BeginEdit();
		}

		///	<summary>Terminates an editing session initiated by <see cref="BeginEdit"/></summary>
		protected void EndEdit()
		{
			mPropertyBinder.EndEdit();
		}

		//------------------------------------------------------------
		// Overridden methods
		//------------------------------------------------------------
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			this.ScaleWithDPI = false;
			Debug.Assert(this.ScaleWithDPI == false);
			Win32Interop.WindowsFunction.SetWindowLongPtr(new HandleRef(this, Handle), GWLIndex.GWLP_USERDATA, new System.IntPtr(MiscUtil.Cat4Chrs('N', 'U', 'N', 'D')));
			//Set Frame border for SeqEdit
			this.Borders.FrameEdgeStyle = EdgeStyles.EDGE_STYLE_UI;
			this.Borders.FrameEdgeUIStyleColor = (uint)ColorTranslator.ToWin32(Shared.TSDotNetLib.ThemeServices.UITheme.GridLineColor);
		}

		protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			base.OnValidating(e);
		}

		private bool ConfirmEditable()
		{
			using (AutoFreezeCurrentInputWindowEditMode freezeEscapeEditModeChange = new AutoFreezeCurrentInputWindowEditMode(this.Parent as PropertyPanelControl))
			{
				return ControlPropertyInterface.ConfirmPropertyValueEditable();
			}
		}

		/// <summary>
		/// Runs for every text change. Changes made through the *_Internal setters are skipped
		/// because mSettingText is true. A user edit normally starts or restarts the debounce
		/// timer. A combo-box insertion, an open expression browser or a delay of 0 or less commits
		/// right away through OnChanged instead.
		/// </summary>
		private void TSExprTextBox_Change(object sender, EventArgs e)
		{
			if (!mSettingText && !this.DesignMode)
			{
				// The flag is read and cleared here so that only the change caused by the
				// combo-box insertion skips the timer. Later keystrokes are debounced again.
				bool comboBoxItemSelected = mComboBoxItemSelected;
				mComboBoxItemSelected = false;
				OnUserChange(new EventArgs());
				if (!comboBoxItemSelected && !this.IsExprBrowserDialogOpen &&
					this.TypingCommitDelay > 0)
				{
					mUserChangeTimer.Stop();

					// Editability is checked only on the first keystroke after a commit. If it is
					// refused, the typed change is rolled back and all text is selected, so the
					// user sees that nothing was taken.
					if (!this.mUserTypedSinceLastCommit && !this.ConfirmEditable())
					{
						this.RestoreCommittedValue();
						this.DoSelectAll();
						return;
					}
					this.mUserTypedSinceLastCommit = true;

					// Only commit if the user is finished typing.
					// We don't want our commit code interfering with typing.
					// If the user does not stop typing, the property will be committed
					// when the control goes inactive or the enter key is hit.
					mUserChangeTimer.Start();
				}
				else
				{
					OnChanged();
				}
			}
		}

		private void TSExprTextBox_CreateContextMenu(object sender, _ExpressionEditEvents_CreateContextMenuEvent e)
		{
			// Removes the inner edit's Undo and Redo entries, since undo goes through the document
			// stack instead. Reset-to-default is inserted at the top, enabled according to
			// CanResetToDefault.
			HandleRef hMenu = new HandleRef(null, new IntPtr(e.menuHandle));
			WindowsFunction.DeleteMenu(hMenu, ID_EXPREDIT_UNDO, MenuFlags.MF_INSERT);
			WindowsFunction.DeleteMenu(hMenu, ID_EXPREDIT_REDO, MenuFlags.MF_INSERT);
			WindowsFunction.InsertMenuItem(hMenu, 0, ID_RESET_TO_DEFAULT, mResetToDefaultText, CanResetToDefault);
			WindowsFunction.InsertSeparator(hMenu, 1);

			string fnText = WindowsFunction.GetMenuItemText(hMenu, ID_FUNCTION_TIP);
			// Removes the text after the last tab in the function-tip item, which is usually a
			// shortcut. An item without a tab is left unchanged.
			int index = fnText.LastIndexOf('\t');
			if (index >= 0)
			{
				fnText = fnText.Remove(index, fnText.Length - index);
				WindowsFunction.SetMenuItemText(hMenu, ID_FUNCTION_TIP, fnText);
			}

			WindowsFunction.CleanupMenuSeparators(hMenu);
		}

		private void TSExprTextBox_ContextMenuItemClick(object sender, _ExpressionEditEvents_ContextMenuItemClickEvent e)
		{
			if (e.menuItemId == ID_RESET_TO_DEFAULT)
				this.ResetToDefault();
		}

		protected void OnUserChange(EventArgs e)
		{
			if (this.UserChange != null)
			{
				this.UserChange(this, e);
			}
		}

		private void OnChanged()
		{
			UpdateStatesForTextChange();
			CommitExprTextBoxValue();
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			// Widening a docked control by one pixel when it becomes visible forces the layout to
			// run again.
			if (Visible && this.Dock != DockStyle.None)
				++this.Width;
			base.OnVisibleChanged(e);
		}


		private bool SetPropertyValue(string newValue)
		{
			bool setSucceeded = true;

			if (this.IsBoundToProperty)
			{
				setSucceeded = ControlPropertyInterface.SetPropertyValue(newValue);
				if (setSucceeded)
				{
					UpdateFont();
				}
			}

			return setSucceeded;
		}


		/// <summary>
		/// This function is used instead of the Text property to set the text in the control.
		/// </summary>
		/// <param name="propertyValue">Property value as an Object.</param>
		/// <returns>True if value is successfully set to the control.</returns>
		public bool SetControlValue(object propertyValue)
		{
			ControlState oldState = new ControlState();
			this.SaveControlState(ref oldState);
			this.SetControlToValue(propertyValue, false);

			bool setSucceeded = this.CommitExprTextBoxValue();
			if (setSucceeded)
			{
				this.OnUserChange(new EventArgs());
				return setSucceeded;
			}
			else
			{
				this.RestoreControlState(oldState);
				return setSucceeded;
			}
		}

		/// <summary>
		/// The flags and display string are set before the text. Text_Internal does not recompute
		/// states, so the order here decides what is painted.
		/// </summary>
		private void SetControlToValue(object propertyValue, bool hasMultipleValues)
		{
			string strValue = propertyValue as String;

			this.SetHasMultipleValues(hasMultipleValues);
			this.SetHasUnspecifiedValue(this.UnspecifiedValueText != null &&
				PropertyValueComparer.ValuesAreEqual(this.UnspecifiedValue, propertyValue));
			UpdateDisplayString();

			Text_Internal = (strValue == null ? String.Empty : strValue);
		}

		/// <summary>
		/// Sets the control and its bound property to the default value of the property.
		/// </summary>
		public void Internal_ResetControlValueToDefault()
		{
			SetControlValue(ControlPropertyInterface.DefaultValue);
		}

		/// <summary>
		/// A null value with a non-empty binding means the edited items disagree, so it is shown as
		/// multiple values. Saving afterwards makes the refreshed value the baseline, so it is not
		/// committed back.
		/// </summary>
		public void Internal_RefreshControlValueFromProperty()
		{
			object propValue = ControlPropertyInterface.PropertyValue;
			bool hasMultipleValues = (propValue == null && !ControlPropertyInterface.IsEmpty);
			SetControlToValue(propValue, hasMultipleValues);
			this.SaveCommittedValue();
		}

		public void Internal_RefreshControlAppearance()
		{
			UpdateEnabled();
			UpdateReadOnly();
			// Skips the font update while there are uncommitted edits, and while the control is
			// focused and showing multiple values.
			if (!IsModified && (!HasMultipleValues || !this.Focused))
			{
				UpdateFont();
			}
		}

		/// <summary>
		/// Italic marks multiple values. The font is always rebuilt from SystemFonts.DefaultFont,
		/// which replaces any font set earlier.
		/// </summary>
		private void UpdateFont()
		{
			FontStyle fs = FontStyle.Regular;
			if (HasMultipleValues)
				fs |= FontStyle.Italic;
			Font = new Font(SystemFonts.DefaultFont, fs);
		}

		#region INI usage
		private void TSExprTextBox_BrowseExprDialogOpened(object sender, _ExpressionEditEvents_BrowseExprDialogOpenedEvent e)
		{
			bool readOnly = !ControlPropertyInterface.ConfirmPropertyValueEditable();
			e.dlgOptions = readOnly ? (int)BrowseExprDlgOptionBits.BROWSE_EXPR_READONLY : (int)BrowseExprDlgOptionBits.BROWSE_EXPR_NONE;
		}

		public void DisplayPreconditionsBuilderDialog(string dlgTitle)
		{
			int dlgOptionBits = !ControlPropertyInterface.ConfirmPropertyValueEditable() ? (int)PreconditionBuilderOptionBits.PRECONDBUILDER_READONLY : (int)PreconditionBuilderOptionBits.PRECONDBUILDER_NONE;
			if (dlgTitle == null)
			{
				dlgTitle = mPrecondBuilderDlgTitle;
			}

			string expression = Text;
			SequenceContext sequenceContext = Context as SequenceContext;
			// Context is cast with as and used without a null check, so this method requires
			// Context to be a SequenceContext.
			if (Engine.DisplayPreconditionBuilderDialog(dlgTitle, ref expression, sequenceContext.Sequence, dlgOptionBits, sequenceContext))
			{
				SetControlValue(expression);
			}
		}

		#endregion

		#region IPropertyBindable Members

		/// <summary>
		/// Is the control bound to a source property
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public bool IsBoundToProperty
		{
			get
			{
				return this.mPropertyBinder.IsBoundToProperty;
			}
		}

		/// <summary>
		/// The current external relationship of the control
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public IControlPropertyInterface ControlPropertyInterface
		{
			get
			{
				return this.mPropertyBinder.ControlPropertyInterface;
			}
		}

		/// <summary>
		/// Represents a source poperty for the control
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public virtual IPropertySpecifier PropertySpecifier
		{
			get
			{
				return this.mPropertyBinder.PropertySpecifier;
			}
			set
			{
				this.mPropertyBinder.PropertySpecifier = value;
			}
		}


		/// <summary>
		/// Represents the poperty source for the control with a specified IPropertySpecifier.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public virtual IPropertySource PropertySource
		{
			get
			{
				return this.mPropertyBinder.PropertySource;
			}
			set
			{
				mPropertyBinder.PropertySource = value;
			}
		}


		/// <summary>
		/// Show non-default values in boldface font.
		/// </summary>
		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(false)]
		[Description("Show non-default values in boldface font")]
		[DispId(0)]
		[ActiveXControlProperty]
		public bool HighlightNonDefaultValues
		{
			get
			{
				return this.mPropertyBinder.HighlightNonDefaultValues;
			}
			set
			{
				this.mPropertyBinder.HighlightNonDefaultValues = value;
			}
		}

		/// <summary>
		/// Checks whether the control is "dirty" so that when the user clicks the 
		/// right mouse button on the control a context menu appears with a 
		/// "Restore Default Value" item. The effect of selecting that item if it 
		/// appears is to call the ResetToDefault method.
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
		public bool CanResetToDefault
		{
			get
			{
				return this.Enabled && !this.ReadOnly && this.mPropertyBinder.CanResetToDefault(this.TextValue);
			}
		}

		/// <summary>
		/// Resets the control and its source to its default value.
		/// </summary>
		public bool ResetToDefault()
		{
			return this.mPropertyBinder.ResetToDefault();
		}

		/// <summary>
		/// Method called by PropertyPanelControl to reset the control from the datasource (TestStand Engine).
		/// </summary>
		public void RefreshControlValue()
		{
			this.mPropertyBinder.RefreshControlValue();
		}

		/// <summary>
		/// Method called by PropertyPanelControl to refresh whether the control is enabled/disabled or readOnly.
		/// </summary>
		public void RefreshControlAppearance()
		{
			this.mPropertyBinder.RefreshControlAppearance();
		}

		#endregion


		#region IEditControl Members
		/// <summary>
		/// Call to commit the current editor value, changes are passed to the data source
		/// </summary>
		/// <remarks>
		/// Boolean indicating whether or not the commit operation was cancelled. 
		/// Time based control (eg: edit box) may commit due to loss of focus and return true or false. 
		/// This value is used by the PropertyPanelControl to determine to close the panel or not.
		/// </remarks>
		public bool CommitIfModified()
		{
			// While the binder has an operation in progress, reports success without committing,
			// so no nested commit starts.
			if (this.mPropertyBinder.OperationInProgress)
			{
				return true;
			}
			ForceAutoPrefix();
			return CommitExprTextBoxValue();
		}

		#endregion

		#region Event Handling

		/// <summary>
		/// A committing operation is about to commit the value in the control.
		/// </summary>
		[Category("TestStand")]
		public event CancelEventHandler CommittingValue;

		/// <summary>
		/// A committing operation was performed on the control.
		/// </summary>
		[Category("TestStand")]
		public event EventHandler CommittedValue;

		private bool RaiseCommittingValueEvent()
		{
			System.ComponentModel.CancelEventArgs e = new CancelEventArgs();
			this.OnCommittingValue(e);
			return e.Cancel;
		}

		protected virtual void OnCommittingValue(System.ComponentModel.CancelEventArgs e)
		{
			using (new AutoWMPaintReentrancyGuard())
			{
				if (CommittingValue != null) CommittingValue(this, e);
			}
		}

		protected virtual void OnCommittedValue(EventArgs e)
		{
			using (new AutoWMPaintReentrancyGuard())		// Protects controls from notifications received during Refresh.
			{
				if (CommittedValue != null)
					CommittedValue(this, e);
			}
		}
		#endregion

		#region ITextSelectable Members

		public void SelectText(int selectionStart, int selectionLength)
		{
			// A negative length selects from selectionStart to the end. For example, text of 10
			// characters with start 3 selects 7 characters.
			if (selectionLength < 0)
			{
				selectionLength = Text.Length - selectionStart;
			}
			base.SelStart = selectionStart;
			base.SelLength = selectionLength;
		}

		#endregion

		#region ITestStandControl Members

		public void Initialize(ITranslator translator, ITestStandControlData initializationData)
		{
			this.Localize(translator.ResourceStringCategory);
			mCommandDescription = translator.Translate(mCommandDescription);
			mMultipleValuesText = translator.Translate("MULTIPLE_VALUES", "TS_EXPR_TEXT_BOX");
			mResetToDefaultText = translator.Translate("RESET_VALUE", "TS_CONTEXT_MENU");
			mPrecondBuilderDlgTitle = translator.Translate("PRECOND_BUILDER_TITLE", "TS_EXPR_TEXT_BOX");
		}

		/// <summary>Releases references to all TestStand objects.</summary>
		public void ReleaseTestStandReferences()
		{
			Engine = null;
			Context = null;
		}

		#endregion

		#region IUndoControl Members

		[Browsable(false)]
		public bool HasDistinctRedoLocation
		{
			get
			{
				return false;
			}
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
			get
			{
				return this.CommandDescription;
			}
		}

		#endregion

		#region Key handling
		protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
		{
			// If the user is pressing the escape key and TestStand Editor is open then we need to ask the PropertyPanelControl to close.
			// But do not permit it if we are trying to cancel a dropdown box.
			bool handled = false;
			switch (e.KeyCode)
			{
				case Keys.Return:
					mUserChangeTimer.Stop();
					OnChanged();
					break;
				case Keys.Escape:
					// Escape is handled here only without modifiers, inside a
					// PropertyPanelControl, and while no popup is open. Otherwise it reaches the
					// popup or its default handling. Pending typing is committed first, and the
					// series edit is reverted only if that commit succeeds.
					if (e.Modifiers == Keys.None &&
						Parent is PropertyPanelControl &&
						!IsPopupWindowVisible)
					{
						mUserChangeTimer.Stop();
						if (CommitExprTextBoxValue())
						{
							if (this.IsBoundToProperty)
							{
								if (ControlPropertyInterface.EditManager.RevertSeriesEdit(this as TSExprTextBox))
								{
									RefreshControlValue();
									(Parent as PropertyPanelControl).StopEditing();
									ControlPropertyInterface.EditManager.RefreshAllViews();
									// The steps before this can dispose the control, so it is
									// checked before selecting.
									if(!this.IsDisposed)
										SelectAll();
								}
							}
						}
						// The default window proc will close the dialog, we must prevent it by
						// marking this message as handled.
						handled = true;
					}
					break;
			}
			e.Handled = handled;

			// Reverting or StopEditing can dispose the control during the key handling above.
			if (!IsDisposed)
				base.OnKeyDown(e);
		}
		#endregion
		#region Check Save Exprtextbox changes on exit and undo button support

		private UndoStack UndoStack
		{
			get
			{
				return ControlPropertyInterface.EditManager.FileHolder.Document.UndoStack;
			}
		}

		/// <summary>
		/// Uncommitted typing is committed first, so the Undo that follows removes the user's own
		/// edit and not an earlier command.
		/// </summary>
		private void ProcessUndoWindowsCommand()
		{
			if (this.IsBoundToProperty && IsModified)
			{
				// Commits uncommitted changes before undoing them.
				CommitExprTextBoxValue();
				UndoStack.Undo();
			}
		}

		#endregion

		#region Overridden painting code

		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			switch (m.Msg)
			{
				case WMMessages.WM_PAINT:
					// While not focused, or while read-only, the placeholder replaces normal
					// painting. The base WM_PAINT is skipped entirely.
					if (HasDisplayString && (!Focused || ReadOnly))
					{
						MiscUtil.PaintControl(this, mDisplayString, TextBrush, BackBrush, mDisplayStringFont);
						return;
					}
					break;

				case WMMessages.WM_COMMAND:
					// The built-in undo command is taken over and sent to the document's
					// UndoStack. Without this, the inner edit's own undo would run.
					if (WindowsFunction.LoWord(m.WParam) == ID_EXPREDIT_UNDO)
					{
						ProcessUndoWindowsCommand();
						return;
					}
					break;

				default:
					break;
			}

			base.WndProc(ref m);
		}


		private bool IsButtonHandle(IntPtr handle)
		{
			bool isButtonHandle = false;
			// ToInt32 throws OverflowException for a 64-bit handle value beyond the Int32 range.
			int intValue = handle.ToInt32();

			foreach (NationalInstruments.TestStand.Interop.UI.ExpressionEditButton button in Buttons)
			{
				if (button.hWnd == intValue)
				{
					isButtonHandle = true;
					break;
				}
			}

			return isButtonHandle;
		}

		private Brush TextBrush
		{
			get
			{
				return Enabled ? (Brush)SystemBrushes.WindowText : (Brush)SystemBrushes.GrayText;
			}
		}

		private Brush BackBrush
		{
			get
			{
				// A new SolidBrush is created on each call while the control is enabled and
				// editable.
				return Enabled && !ReadOnly ? new SolidBrush(BackColor) : SystemBrushes.Control;
			}
		}
		#endregion

		#region Define behavior when this and not child controls receive focus
		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
		}
		#endregion

		#region Define when we have receive/lost focus without Enter/Leave behavior
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);

			// mGotFocus pairs each BeginSeriesEdit with exactly one EndSeriesEdit, even if focus
			// notifications repeat. Refresh swaps the placeholder for the real text when it
			// exists.
			if (!mGotFocus)
			{
				mGotFocus = true;
				if (IsBoundToProperty)
				{
					ControlPropertyInterface.EditManager.BeginSeriesEdit(this as IUndoControl);
				}
				if (this.HasDisplayString)
				{
					this.Refresh();
				}
			}
		}

		protected override void OnLostFocus(EventArgs e)
		{
			if (mGotFocus)
			{
				mGotFocus = false;
				// A pending debounced commit is flushed before the series edit ends, so the edit
				// is recorded inside that series.
				if (this.mUserChangeTimer.Enabled)
				{
					UserChangeTimer_Tick(this.mUserChangeTimer, EventArgs.Empty);
				}
				if (IsBoundToProperty)
				{
					ControlPropertyInterface.EditManager.EndSeriesEdit(this as TSExprTextBox);
				}
				if (this.HasDisplayString)
				{
					this.Refresh();
				}
			}
			base.OnLostFocus(e);
		}
		#endregion
		#region Standard handling of ExpressionEdit feature set
		private void TSExprTextBox_InsertComboBoxItem(object sender, _ExpressionEditEvents_InsertComboBoxItemEvent e)
		{
			mComboBoxItemSelected = true;
		}
		#endregion

		#region TimerEvent methods Typing Buffer time
		/// <summary>
		/// Stops the timer before committing, so one pause produces exactly one commit.
		/// </summary>
		private void UserChangeTimer_Tick(object sender, EventArgs e)
		{
			mUserChangeTimer.Stop();
			OnChanged();
		}

		#endregion

		#region DPI Scaling
		/// <summary>
		/// Positions and sizes are scaled directly because automatic scaling is off for this
		/// control. A factor of 1.5 turns Left 10 into 15. Fractions are truncated by the int cast.
		/// </summary>
		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			// When the top level forms are 96 DPI, in the InitializeComponent, 
			// the position and size of the controls are anchored to the 
			// clients are already scaled to high DPI. For general .NET controls, 
			// if there is a top level form at high DPI, the following code won't do anything. 
			// However, for this control, because the Autoscale is disabled, it is forced to 
			// do the scaling anyway. 

			if ((specified & BoundsSpecified.X) != 0)
			{
				this.Left = (int)(this.Left * factor.Width);
			}

			if ((specified & BoundsSpecified.Y) != 0)
			{
				this.Top = (int)(this.Top * factor.Height);
			}

			if ((specified & BoundsSpecified.Height) != 0)
			{
				this.Height = (int)(this.Height * factor.Height);
			}

			if ((specified & BoundsSpecified.Width) != 0)
			{
				this.Width = (int)(this.Width * factor.Width);
			}
		}
		#endregion

		private struct ControlState
		{
			public string mText;
			public bool mHasMultipleValues;
			public bool mHasUnspecifiedPropertyValue;
		};
	}
}
