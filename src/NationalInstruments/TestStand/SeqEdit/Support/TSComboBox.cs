using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.TSDotNetControls;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Shared.TSDotNetLib;
using static DragonNet.WndPropertyPanel;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	#region TSComboBox

	#region ComboBox Serializer
	public class TSComboBoxSerializer : ActiveXControlSerializer
	{
		public TSComboBoxSerializer() : base(typeof(TSComboBox))
		{
		}

		// Writes "this.<control>.<property> = this.<value>;" for a sited value of the control.
		private static void SerializeIndentifierPropertyAssignment(System.CodeDom.CodeStatementCollection statements, Control control, IComponent value, string propertyName)
		{
			System.CodeDom.CodeThisReferenceExpression self = new System.CodeDom.CodeThisReferenceExpression();
			statements.Add(new System.CodeDom.CodeAssignStatement(
				new System.CodeDom.CodePropertyReferenceExpression(new System.CodeDom.CodeFieldReferenceExpression(self, control.Site.Name), propertyName),
				new System.CodeDom.CodeFieldReferenceExpression(self, value.Site.Name)));
		}

		public override object Serialize(IDesignerSerializationManager manager, object control)
		{
			object code = base.Serialize(manager, control);
			System.CodeDom.CodeStatementCollection statements = code as System.CodeDom.CodeStatementCollection;
			TSComboBox comboBox = statements != null ? control as TSComboBox : null;
			if ((object)comboBox != null)
			{
				if ((null != comboBox.Label) && comboBox.Label.Site != null)
				{
					SerializeIndentifierPropertyAssignment(statements, comboBox, comboBox.Label, "Label");
				}
				if (null != comboBox.ImageList && comboBox.ImageList.Site != null)
				{
					SerializeIndentifierPropertyAssignment(statements, comboBox, comboBox.ImageList, "ImageList");
				}
			}
			return code;
		}
	}
	#endregion ComboBox Serializer

	[
	ToolboxItem(true),
	DesignerSerializer(typeof(TSComboBoxSerializer), typeof(CodeDomSerializer))
	]
	public class TSComboBox : 
		NationalInstruments.TestStand.TSDotNetControls.ComboBoxEx, 
		IPropertyBindable, 
		ICommittingControl, 
		ITextSelectable, 
		ITestStandControl,
		IUndoControl
	{
		#region Private members

		private struct ControlState
		{
			public string mText;
			public int mIndex;
			public bool mHasMultipleValues; 
			public bool mHasUnspecifiedPropertyValue; 

			public static ControlState NewControlState()
			{
				ControlState cs = new ControlState();
				cs.mIndex = -1;
				cs.mText = String.Empty;
				return cs;
			}
		}

		private string mCommandDescription;
		private Control mLabel;
		private ImageList mImageList;
		private Color mInvalidPropertyValueColor = DefaultInvalidValueColor;
		private object mUnspecifiedPropertyValue;
		private string mUnspecifiedPropertyValueText;
		private string mInvalidPropertyValueText;
		private Font mUnspecifiedPropertyValueTextFont;
		private bool mHasMultipleValues; 
		private bool mHasUnspecifiedPropertyValue;
		private bool mEnabledState = true; 
		private bool mReadOnlyState; 
		private bool mDisplayDebugMessages; 
		private ControlState mCommittedState; 
		private bool mSettingSelectedItem; 
		private bool mUserTypedSinceLastCommit; 
		private bool mIsCommitting;	

		// IPropertyBindable support  
		private ControlPropertyBinder mPropertyBinder; 

		private IComboBoxValueConverter mComboBoxValueConverter;
		private TSContextMenu mContextMenu;
		private System.Windows.Forms.Timer mUserChangeTimer;
		private int mTypingCommitDelay = 500; // milliseconds
		private string mMultipleValuesText = "<MULTIPLE VALUES>";
		private bool mStartedSeriesEdit = false;
		private bool mInOnChanged = false;

		#endregion

		#region Constructors

		public TSComboBox() : base ()
		{
			mPropertyBinder = new ComboBoxPropertyBinder(this); 
			mComboBoxValueConverter = new ComboBoxValueConverter();
			mUnspecifiedPropertyValue = String.Empty;
			mUnspecifiedPropertyValueText = null;
			mCommittedState = ControlState.NewControlState();
#pragma warning disable 618
			this.KeyDownEvent += new Interop.Controls.Ax._TSComboBoxEvents_KeyDownEventHandler(TSComboBox_KeyDownEvent);
			this.Changed += new Interop.Controls.Ax._TSComboBoxEvents_ChangedEventHandler(TSComboBox_Changed);
			base.ContextMenuEvent += new Interop.Controls.Ax._TSComboBoxEvents_ContextMenuEventHandler(TSComboBox_ContextMenuEvent);
			this.EditWindowMessage += new Interop.Controls.Ax._TSComboBoxEvents_EditWindowMessageEventHandler(TSComboBox_EditWindowMessage);
#pragma warning restore 618
			mUserChangeTimer = new System.Windows.Forms.Timer();
			if (mTypingCommitDelay > 0)
			{
				mUserChangeTimer.Interval = mTypingCommitDelay;
			}
			mUserChangeTimer.Tick += new EventHandler(UserChangeTimer_Tick);
		}
		#endregion

		#region Control

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// Adding this ScaleWithDPI to false to prevent the auto-sizing on the parent controls platform
			// breaking the compatibility with the Windows Update on Windows 10, Version 1709
			this.ScaleWithDPI = false;
		}

		protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
		{
			if ((specified & BoundsSpecified.X) != 0)
			{
				Left = (int)(Left * factor.Width);
			}
			if ((specified & BoundsSpecified.Y) != 0)
			{
				Top = (int)(Top * factor.Height);
			}
			if ((specified & BoundsSpecified.Height) != 0)
			{
				Height = (int)(Height * factor.Height);
			}
			if ((specified & BoundsSpecified.Width) != 0)
			{
				Width = (int)(Width * factor.Width);
			}
		}

		public int GetPreferredWidth()
		{
			int width = 0;

			bool displayOnlySet = !string.IsNullOrEmpty(DisplayString);

			string displayText = displayOnlySet ? DisplayString : this.Text;

			Font displayFont = displayOnlySet ? DisplayStringFont : Font;

			using (var gr = CreateGraphics())
			{
				// Add 20 px for dropdown button.
				width = (int)gr.MeasureString(displayText, displayFont).Width + 20;
			}

			return width;
		}

		[Conditional("DEBUG")]
		private void WriteLine(string message)
		{
		}
		#endregion

		#region Private methods

		private void SaveControlState(ref ControlState state)
		{
			state.mText = this.Text;
			state.mIndex = SelectedIndex;
			state.mHasMultipleValues = HasMultipleValues;
			state.mHasUnspecifiedPropertyValue = HasUnspecifiedValue;
		}

		private void RestoreControlState(ControlState state)
		{
			mHasMultipleValues = state.mHasMultipleValues; 
			mHasUnspecifiedPropertyValue = state.mHasUnspecifiedPropertyValue; 
			SetSelectedIndex(state.mIndex, state.mText); 
			UpdateDisplayString(); 
		}

		private void SaveCommittedValue()
		{
			SaveControlState(ref mCommittedState);
			mUserTypedSinceLastCommit = false;
		}

		private void UpdateStatesForTextChange()
		{
			SetHasMultipleValues(false); 
			UpdateUnspecifiedValueState(); 
			UpdateDisplayString(); 
		}

		private void UpdateUnspecifiedValueState()
		{	
			if (this.IsHandleCreated)
			{
				SetHasUnspecifiedValue(
					!HasMultipleValues && mUnspecifiedPropertyValueText != null && ValuesAreEqual(this.SelectedItemValue, this.UnspecifiedValue));
			}
		}

		private void UpdateDisplayString()
		{
			if (this.IsHandleCreated)
			{
				if (HasMultipleValues)
				{
					this.DisplayString = mMultipleValuesText;
					this.DisplayStringFont = new Font(this.Font, FontStyle.Italic);
				}
				else if (HasUnspecifiedValue)
				{
					this.UnspecifiedValueTextColor = SystemColors.GrayText;
					this.DisplayString = UnspecifiedValueText;
					this.DisplayStringFont = UnspecifiedValueTextFont;
				}
				else
				{
					this.DisplayString = String.Empty;
				}
			}
		}

		[Conditional("DEBUG")]
		private void Debug_BeginCommit()
		{
			bool isCommitting = mIsCommitting;
			mIsCommitting = true;

		
		}

		[Conditional("DEBUG")]
		private void Debug_EndCommit()
		{
			mIsCommitting = false;
		}
	
		private bool CommitComboBoxValue(bool userTypedText, object propertyValue = null)
		{				  
			bool success = true;
			bool canCommit = false;
			bool valueDiffers = false;
			if( propertyValue != null && 
				IsBoundToProperty )
			{
				// Determine if caller explicitly throws us a currentValue AND that currentValue is different 
				valueDiffers = !ValuesAreEqual( propertyValue, ControlPropertyInterface.PropertyValue );
			}
			if( IsModified || valueDiffers )
			{ 
				// Determine if the control has change state, then attempt update the property 
				using( new AutoFreezeCurrentInputWindowEditMode(Parent as PropertyPanelControl) )
				{
					if (this.BeginEdit())
					{
						try
						{
							// Attempt to commint the given value to the control 
							if( !RaiseCommittingValueEvent() )
							{
								object newValue = propertyValue != null ? propertyValue : this.SelectedItemValue; 
								canCommit = SetPropertyValue(newValue); 
							}
							// Conditionally commit the change as a value inside the control, and notify other controls of a property change 
							if (canCommit)
							{
								if (!HasEditControl)
								{
									RemoveInvalidItem();
								}
								SaveCommittedValue();
								OnCommittedValue(new CommittedValueEventArgs(userTypedText));
							}
						}
						finally
						{
							EndEdit();
						}
					}
				}
				success = canCommit;
			}
		
			return success;
		}

		protected bool BeginEdit()
		{
			return mPropertyBinder.BeginEdit();
		}

		protected void EndEdit()
		{
			mPropertyBinder.EndEdit();
		}

		private bool OnChanged(bool userSelectedItem, bool userTypedText)
		{
			Debug_BeginCommit();

			if (mInOnChanged && (userTypedText | userSelectedItem))
			{
				Debug_EndCommit();
				return true;
			}

			mInOnChanged = true;

			bool commitFailed = false;

			bool oldHasMultipleValues = HasMultipleValues;
			bool oldHasUnSpecifiedPropertyValue = HasUnspecifiedValue;

			UpdateStatesForTextChange();

			bool restartSeriesEdit = userSelectedItem && mStartedSeriesEdit;
			if (restartSeriesEdit)
			{
				EndSeriesEdit();
			}

			if (userTypedText | userSelectedItem)
			{
				if (userSelectedItem || ValidateTypedText())
				{
					commitFailed = (!CommitComboBoxValue(userTypedText));
					if (commitFailed)
					{
						SetHasMultipleValues(oldHasMultipleValues); 
						SetHasUnspecifiedValue(oldHasUnSpecifiedPropertyValue);
						UpdateDisplayString();
					}
				}
			}
			else
			{
				// Didn't change the value so just update the saved state
				SaveCommittedValue();
			}

			if (restartSeriesEdit && !mStartedSeriesEdit && Focused)
			{
				StartSeriesEdit();
			}

			mInOnChanged = false;

			Debug_EndCommit();

			return !commitFailed;
		}

		private bool ValidateTypedText()
		{
			bool success = true;
			CancelEventArgs e = new CancelEventArgs(false);
			OnValidatingTypedText(e);
			if (e.Cancel)
			{
				success = false;
			}
			return success;
		}

		private bool ConfirmEditable()
		{
			using( new AutoFreezeCurrentInputWindowEditMode(Parent as PropertyPanelControl) )
			{
				return ControlPropertyInterface.ConfirmPropertyValueEditable();
			}
		}

		#endregion

		#region Events

		private void TSComboBox_Changed(object sender, Interop.Controls.Ax._TSComboBoxEvents_ChangedEvent e)
		{
			// Ignore events if we are setting the selected index of the control 
			if (!mSettingSelectedItem)
			{
				WriteLine("TSComboBox.Changed");
				bool userSelectedItem = (e.changeFlags & 2) != 0;
				bool userTypedText = (e.changeFlags & 1) != 0;
				bool autoCompleteUsed = (e.changeFlags & 4) != 0;

				if (userTypedText | userSelectedItem)
				{
					OnUserChange(EventArgs.Empty);
				}

				// If user typed text then start timer to commit after the specified delay.
				if (userTypedText && (TypingCommitDelay > 0))
				{
					mUserChangeTimer.Stop();
					e.revertChange = ((!mUserTypedSinceLastCommit) && (!ConfirmEditable()));
					if (!e.revertChange)
					{				
						mUserTypedSinceLastCommit = true;
#if DEBUG
						System.Diagnostics.Debug.Assert(!mIsCommitting);
#endif
						mUserChangeTimer.Start();
					}
				}
				else
				{
					// Commit the change. OnChanged will xlat text to value and commit the value.
					// OnChanged will not allow the new value to be committed if it is invalid 
					// and will display an error message (it must if this is an editable combobox).
					// If OnChanged fails to commit the value then the control reverts to its previous value.
					e.revertChange = !OnChanged(userSelectedItem, userTypedText || autoCompleteUsed);
				}
			}
		}

		private void UserChangeTimer_Tick(object sender, EventArgs e)
		{
			mUserChangeTimer.Stop();
			if (!OnChanged(false, true))
			{
				RestoreControlState(this.mCommittedState);
			}
		}

		[Category("TestStand")]
		[Description("Raised when user changes the text or selected item of the control, but unlike the Change event UserChange is not raised when the Text or SelectedIndex properties are set programmatically. Always raised before the CommittedValue event.")]
		[DispId(0)]
		public event EventHandler UserChange;
		protected void OnUserChange(EventArgs e)
		{
			if (UserChange != null)
			{
				UserChange(this, e);
			}
		}

		protected override void OnValidating(CancelEventArgs e)
		{
			base.OnValidating(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
		}

		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
		}

		private void OnEditWindowGotFocus()
		{
			if (this.Style == ComboBoxStyles.tsCBS_DropDown)
			{
				if (this.IsBoundToProperty)
				{
					StartSeriesEdit();
				}
			}
		}

		private void OnEditWindowLostFocus()
		{
			if (mUserChangeTimer.Enabled)
			{
				// User changed text before killing focus. Force commit with the new text.
				UserChangeTimer_Tick(mUserChangeTimer, EventArgs.Empty);
			}
			EndSeriesEdit();
		}

		private void StartSeriesEdit()
		{
			mStartedSeriesEdit = true;
			ControlPropertyInterface.EditManager.BeginSeriesEdit(this);
		}

		private void EndSeriesEdit()
		{
			if (mStartedSeriesEdit)
			{
				this.ControlPropertyInterface.EditManager.EndSeriesEdit(this);
				mStartedSeriesEdit = false;
			}
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
		}

		protected override void OnLeave(EventArgs e)
		{
			base.OnLeave(e);
		}

		#endregion

		#region Selection methods

		protected void SetSelectedIndex(int index, string text)
		{
			bool oldSettingSelectedItem = mSettingSelectedItem;
			mSettingSelectedItem = true;
			if (index < 0)
			{
				this.Text = (text != null) ? text : String.Empty;

			}
			this.SelectedIndex = index;
			mSettingSelectedItem = oldSettingSelectedItem;
		}


		protected void SetText(string text)
		{
			bool oldSettingSelectedItem = mSettingSelectedItem;
			mSettingSelectedItem = true;
			this.Text = text;
			mSettingSelectedItem = oldSettingSelectedItem;
		}

		protected bool HasInvalidItem
		{
			get
			{
				if (Items.Count > 0)
				{
					if (Items[0] is TSComboBoxItem item)
					{
						return item.IsInvalid;
					}
				}
				return false;
			}
		}

		protected void RemoveInvalidItem()
		{
			if (HasInvalidItem)
			{
				Items.Remove(0);
			}
		}

		protected void AddInvalidItem(object invalidValue, string displayText)
		{
			if (HasInvalidItem)
			{
				// Invalid item already exists. Update it in case the value is different than it was previously.
				if (Items[0] is TSComboBoxItem item)
				{
					item.Text = displayText;
					item.Value = invalidValue;
				}
			}
			else
			{
				TSComboBoxItem item = new TSComboBoxInvalidItem(invalidValue, displayText, mInvalidPropertyValueColor);
				Items.InsertItem(0, item);
			}
		}

		private bool SetPropertyValue(object newValue)
		{
			bool success = true; 

			if( this.IsBoundToProperty ) 
			{ 
				success = ControlPropertyInterface.SetPropertyValue(newValue); 
				// Update the control font to reflect whether the value is the same as the default 
				if( success ) 
				{ 
					UpdateFont(); 
				} 
			} 

			return success;
		}

		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SelectedItemValue
		{
			get
			{
				Interop.Controls.TSComboBoxItem item = SelectedItem;
				if (item != null)
				{
					return mComboBoxValueConverter.ConvertComboBoxItemToPropertyValue(item);
				}
				else if (HasMultipleValues)
				{
					// If this combobox has multiple value the selected item always has to be valid
					return null;
				}
				else
				{
					// Item isn't in the combobox. Convert the text the user typed.
					return mComboBoxValueConverter.ConvertComboBoxTextToPropertyValue(this.Text);
				}
			}
		}

		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Interop.Controls.TSComboBoxItem SelectedItem
		{
			get
			{
				Interop.Controls.TSComboBoxItem item = SelectedIndex != -1 ? Items[SelectedIndex] : null;
				return item;
			}
		}

		public int FindItem(object propertyValue)
		{
			int index = 0;
			foreach (Interop.Controls.TSComboBoxItem item in Items)
			{
				if (item != null)
				{
					if (mComboBoxValueConverter.ComparePropertyValueToComboBoxItem(propertyValue, item,  CaseSensitive))
					{
						return index;
					}
				}
				index++;
			}
			return -1;
		}

		static public TSComboBoxItem GetComboBoxItem(Object item)
		{
			TSComboBoxItem cbItem = item as TSComboBoxItem;
			if (cbItem == null)
			{
				IEnumerationItem enumItem = item as IEnumerationItem;
				if (enumItem != null)
				{
					cbItem = new TSComboBoxItem(enumItem);
				}
				else
				{
					cbItem = new TSComboBoxItem(item as string);
				}
			}
			return cbItem;
		}

		public void Initialize(Interop.Controls.TSComboBoxItem[] enumItems)
		{
			mSettingSelectedItem = true;
			Items.Clear();

			int index = 0;
			foreach (Interop.Controls.TSComboBoxItem item in enumItems)
			{
				Items.InsertItem(index, item);
				++index;
			}

			SetSelectedIndex(-1, null);
			mSettingSelectedItem = false;
		}

		public void Initialize(IEnumerable enumItems)
		{
			mSettingSelectedItem = true;
			Items.Clear();

			int index = 0;
			foreach (object item in enumItems)
			{
				Items.InsertItem(index, TSComboBox.GetComboBoxItem(item));
				++index;
			}

			SetSelectedIndex(-1, null);
			mSettingSelectedItem = false;
		}

		private bool ValuesAreEqual(object propertyValue1, object propertyValue2)
		{
			return PropertyValueComparer.ValuesAreEqual(propertyValue1, propertyValue2, CaseSensitive);
		}

		#endregion
	
		#region Public members
		
		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(null)]
		[Description("Label associated with this ComboBox.")]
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
		
		[Category("TestStand")]
		[Browsable(true)]
		[Description("ImageList associated with this ComboBox.")]
		[DefaultValue(null)]
		[RefreshProperties(RefreshProperties.All)]
		[DispId(0)]
		[ActiveXControlProperty]
		public ImageList ImageList
		{
			get
			{
				return mImageList;
			}
			set
			{
				if (mImageList != value)
				{
					mImageList = value;
					// Normally ActiveX controls can only be assigned int, IntPtr and bool types 
					// mImageList does not fit in any of these types so we use the MiscUtil conversion 
					base.ImageListHandle = NationalInstruments.TestStand.TSUtils.MiscUtil.IntPtr2VariantObj(mImageList != null ? mImageList.Handle : IntPtr.Zero);
				}
			}
		}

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

		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(500)]
		[Description("Time to wait (millisecs) after user types in control to commit the value.")]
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
				mTypingCommitDelay = value;
				if (mTypingCommitDelay > 0)
				{
					mUserChangeTimer.Interval = mTypingCommitDelay;
				}
				else
				{
					// Disable commit on type.
					mUserChangeTimer.Stop();
				}
			}
		}

		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(typeof(Color), "Red")]
		[Description("Color of text displayed when control value is invalid.")]
		[DispId(0)]
		public Color InvalidValueColor
		{
			get
			{
				return mInvalidPropertyValueColor;
			}
			set
			{
				mInvalidPropertyValueColor = value;
			}
		}

		public static Color DefaultInvalidValueColor
		{
			get
			{
				return Shared.TSDotNetLib.ThemeServices.UITheme.ErrorTextForegroundColor;
			}
		}

		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(null)]
		[Description("Text to display when control value is invalid.")]
		[DispId(0)]
		[ActiveXControlProperty]
		public string InvalidValueText
		{
			get
			{
				return mInvalidPropertyValueText;
			}
			set
			{
				mInvalidPropertyValueText = value;
			}
		}

		[Category("TestStand")]
		[Browsable(false)]
		[DefaultValue(null)]
		[Description("Color of the text displayed when the control value is equal to the UnspecifiedValue")]
		[DispId(0)]
		[ActiveXControlProperty]
		public override Color UnspecifiedValueTextColor
		{
			get
			{
				return base.UnspecifiedValueTextColor;
			}
			set
			{
				base.UnspecifiedValueTextColor = value;	
			}
		}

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
				return mUnspecifiedPropertyValueText;
			}
			set
			{
				mUnspecifiedPropertyValueText = value;
				UpdateUnspecifiedValueState();
				UpdateDisplayString();
			}
		}


		[Category("TestStand")]
		[Browsable(false)]
		[DefaultValue(null)]
		[Description("Font to use for UnspecifiedValueText")]
		[DispId(0)]
		[ActiveXControlProperty]
		public Font UnspecifiedValueTextFont
		{
			get
			{
				if (mUnspecifiedPropertyValueTextFont == null)
				{
					mUnspecifiedPropertyValueTextFont = new Font(Font, FontStyle.Italic);
				}
				return mUnspecifiedPropertyValueTextFont;
			}
			set
			{
				mUnspecifiedPropertyValueTextFont = value;
				UpdateDisplayString();
			}
		}

		[Category("TestStand")]
		[DefaultValue("")]
		[Browsable(false)]
		[Description("Control value that indicates that the value is not specified.")]
		[DispId(0)]
		[ActiveXControlProperty]
		public object UnspecifiedValue
		{
			get
			{
				return mUnspecifiedPropertyValue;
			}
			set
			{
				mUnspecifiedPropertyValue = value;
				UpdateUnspecifiedValueState();
				UpdateDisplayString();
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IComboBoxValueConverter ValueConverter
		{
			get
			{
				return mComboBoxValueConverter;
			}
			set
			{
				mComboBoxValueConverter = value;
			}
		}

		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasUnspecifiedValue
		{
			// mHasUnspecifiedValue was true when the control value was equal to UnspecifiedValue.
			get
			{
				return mHasUnspecifiedPropertyValue;
			}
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
			// True when the control is shared by multiple models all of which have a different value.
			get
			{
				return mHasMultipleValues;
			}
		}

		private void SetHasMultipleValues(bool hasMultipleValues)
		{
			mHasMultipleValues = hasMultipleValues;
		}

		[DefaultValue(true)]
		public override bool Enabled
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

		private void UpdateEnabled()
		{
			bool enable = mEnabledState;
			if (enable && IsBoundToProperty)
			{
				enable = !ControlPropertyInterface.IsEmpty;
			}
			base.Enabled = enable;

			if (Label != null)
			{
				// Disabled state changed above - update label.
				Label.Enabled = Enabled;
			}
		}

		public override bool ReadOnly 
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

		private void UpdateReadOnly()
		{
			bool readOnly = mReadOnlyState;
			if (!readOnly && IsBoundToProperty)
			{
				readOnly = !ControlPropertyInterface.IsEditable;
			}
			base.ReadOnly = readOnly;
		}

		protected override void SetVisibleCore(bool value)
		{
			base.SetVisibleCore (value);
			if (this.Label != null)
			{
				this.Label.Visible = value;
			}
		}

		// Readonly property to indictate that control value is different than value in the control.
		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsModified
		{
			get
			{
				bool modified = this.mCommittedState.mIndex != this.SelectedIndex ||
					this.mCommittedState.mText != this.Text ||
						this.HasMultipleValues != this.mCommittedState.mHasMultipleValues;
				return modified;
			}
		}

		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HasEditControl
		{
			get
			{
				return (this.Style == ComboBoxStyles.tsCBS_DropDown);
			}
		}

		public bool SetControlText(string comboText)
		{
			return SetControlValue(mComboBoxValueConverter.ConvertComboBoxTextToPropertyValue(comboText));
		}
		
		public bool SetControlValue(object propertyValue)
		{
			ControlState oldState = new ControlState();
			SaveControlState(ref oldState);
			SetControlToValue(propertyValue, false);

			bool committed = CommitComboBoxValue(false, propertyValue);
			if (!committed)
			{
				// Revert control value
				RestoreControlState(oldState);
			}
			return committed;
		}

		private void SetControlToValue(object propertyValue, bool hasMultipleValues)
		{
				bool isUnspecifiedValue = false;

			// Remove invalid item (if it exists) because we found a value to show.
			RemoveInvalidItem();

			int index = -1;
			string text = null;

			if (hasMultipleValues)
			{
				index = -1;
				text = String.Empty;
			}
			else if (propertyValue != null)
			{
				index = FindItem(propertyValue);
				isUnspecifiedValue =  UnspecifiedValueText != null && ValuesAreEqual(UnspecifiedValue, propertyValue);
				if ((index == -1) && !isUnspecifiedValue)
				{
					if (!HasEditControl)
					{
						// Property does not exist. Add it temporarily so it will show up the combobox.
						text = (InvalidValueText == null)	? mComboBoxValueConverter.ConvertPropertyValueToString(propertyValue) : InvalidValueText;
						AddInvalidItem(propertyValue, text);
						index = 0;
					}
					else
					{
						// Property does not exist. The combobox control has a text box so just show the value.
						text = mComboBoxValueConverter.ConvertPropertyValueToString(propertyValue);
					}
				}
			}

			// Save state in control.
			SetHasMultipleValues(hasMultipleValues);
			SetHasUnspecifiedValue(isUnspecifiedValue);
			UpdateDisplayString();
			SetSelectedIndex(index, text);
		}

		#endregion

		#region Property binding support methods

		#region IPropertyBindable

		#region Public members

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsBoundToProperty
		{
			get
			{
				return mPropertyBinder.IsBoundToProperty;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IControlPropertyInterface ControlPropertyInterface
		{
			get
			{
				return mPropertyBinder.ControlPropertyInterface;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual IPropertySpecifier PropertySpecifier 
		{ 
			get
			{
				return mPropertyBinder.PropertySpecifier;
			}
			set
			{
				mPropertyBinder.PropertySpecifier = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual IPropertySource PropertySource 
		{ 
			get
			{
				return mPropertyBinder.PropertySource; 
			}
			set
			{
				mPropertyBinder.PropertySource = value; 
			}
		}

		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(true)]
		[Description("Show non-default values in boldface font")]
		[DispId(0)]
		[ActiveXControlProperty]
		public bool HighlightNonDefaultValues
		{
			get
			{
				return mPropertyBinder.HighlightNonDefaultValues;
			}
			set
			{
				mPropertyBinder.HighlightNonDefaultValues = value;
			}
		}

		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanResetToDefault
		{
			get
			{
				// Call mPropertyBinder. Supply the SelectedItemValue rather than the Text 
				// property which may be an empty string when a combo box list item is selected 
				return ( Enabled && !ReadOnly && mPropertyBinder.CanResetToDefault( SelectedItemValue ) ); 
			}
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

		public bool CommitIfModified()
		{
			bool success = (mPropertyBinder.OperationInProgress || CommitComboBoxValue(true)); 
			return success;
		}

		#endregion

		#endregion
	
		[Category("TestStand")]
		public event CancelEventHandler CommittingValue;

		protected virtual void OnCommittingValue(CancelEventArgs e)
		{
			using (new AutoWMPaintReentrancyGuard())
			{
				if (CommittingValue != null)
				{
					CommittingValue(this, e);
				}
			}
		}

		public class CommittedValueEventArgs : EventArgs
		{
			private bool mUserTypedText;
			public CommittedValueEventArgs(bool userTypedText)
			{
				mUserTypedText = userTypedText;
			}
			public bool UserTypedText
			{
				get
				{
					return mUserTypedText;
				}
			}
		}

		[Category("TestStand")]
		public event EventHandler CommittedValue;

		protected virtual void OnCommittedValue(EventArgs e)
		{
			using (new AutoWMPaintReentrancyGuard())
			{
				if (CommittedValue != null)
				{
					CommittedValue(this, e);
				}
			}
		}

		private bool RaiseCommittingValueEvent()
		{
			CancelEventArgs args = new CancelEventArgs(false);
			OnCommittingValue(args);
			return args.Cancel;
		}

		#region Methods and Events

		public void Internal_ResetControlValueToDefault()
		{
			SetControlValue(ControlPropertyInterface.DefaultValue);
		}

		public void Internal_RefreshControlValueFromProperty()
		{
#if DEBUG
			System.Diagnostics.Debug.Assert(!mIsCommitting);
#endif
			object propertyValue = ControlPropertyInterface.PropertyValue;
			bool hasMultipleValues = propertyValue == null && !ControlPropertyInterface.IsEmpty;
			SetControlToValue(propertyValue, hasMultipleValues);
			SaveCommittedValue();
		}
		
		public void Internal_RefreshControlAppearance()
		{
			UpdateEnabled();
			UpdateReadOnly();
			if (!IsModified)
			{
				UpdateFont();
			}
			OnRefreshedControlAppearance(EventArgs.Empty);
		}

		private void UpdateFont()
		{
			bool isDefaultValue = ControlPropertyInterface.IsDefaultValue;
			FontStyle fontStyle = FontStyle.Regular;
			if (HighlightNonDefaultValues && !isDefaultValue)
			{
				fontStyle |= FontStyle.Bold;
			}
			if (Font.Style != fontStyle)
			{
				Font = new Font(Font, fontStyle);
			}
		}

		// This event is raised after the refresh appearance has been completed.
		// This is useful for those client designers who want the custom behaviors 
		// when the refresh happens. For example, if the number of items in the 
		// combo box has changed then the client designer can resize the combo box 
		// accordingly.
		[Category("TestStand")]
		[Browsable(true)]
		[Description("Raised when the combobox refreshes its appearance to match property value.")]
		public event EventHandler RefreshedControlAppearance;

		private void OnRefreshedControlAppearance(EventArgs e)
		{
			if (RefreshedControlAppearance != null)
			{
				RefreshedControlAppearance(this, e);
			}
		}

		#endregion

		#region TestStand Context menu handling

		[Category("TestStand")]
		public event Interop.Controls.Ax._TSComboBoxEvents_ContextMenuEventHandler ContextMenuEvent;

		private void OnContextMenuEvent(Interop.Controls.Ax._TSComboBoxEvents_ContextMenuEvent e)
		{
			if (ContextMenuEvent != null)
			{
				ContextMenuEvent(this, e);
			}
		}

		private void TSComboBox_ContextMenuEvent(object sender, Interop.Controls.Ax._TSComboBoxEvents_ContextMenuEvent e)
		{
			OnContextMenuEvent(e);
			if (!e.cancel)
			{
				Point menuLocation;
				if ((e.x == -1) && (e.y == -1))
				{
					// keyboard context menu command (APP)
					int xLoc = Location.X + Width / 2;
					int yLoc = Location.Y + Height / 2;
					menuLocation = new Point(xLoc, yLoc);
				}
				else
				{
					// right mouse context menu command
					menuLocation = Parent.PointToClient(new Point(e.x, e.y));
				}
				ContextMenu contextMenu = mContextMenu.CreateContextMenu();
				this.Focus();	// Change focus from iPanel ctrl to edit ctrl.
				contextMenu.Show(this.Parent, menuLocation);
				e.cancel = true;
			}
		}

		#endregion

		#region KeyDown handling (client UI related)

		private void TSComboBox_KeyDownEvent(object sender, Interop.Controls.Ax._TSComboBoxEvents_KeyDownEvent e)
		{
			if (e.keyCode == (int)System.Windows.Forms.Keys.Enter)
			{
				mUserChangeTimer.Stop();
				if (!OnChanged(false, true))
				{
					RestoreControlState(this.mCommittedState);
				}
			}
		}
		#endregion

		#region Validation event (client UI related)

		// The ValidatingTypedText event is raised as soon as the user types text and before 
		// the control tries to commit the text. The UI designer can use cancel event 
		// to prevent the control (via the property eidting logic) from committing the change.

		// Similar to the Control.Validating event.
		[Category("TestStand")]
		[Browsable(true)]
		[Description("Raised when user types text. Cancel the event to prevent the value from committing and leave the value in the control.")]
		public event CancelEventHandler ValidatingTypedText;

		private void OnValidatingTypedText(CancelEventArgs e)
		{
			if (ValidatingTypedText != null)
			{
				ValidatingTypedText(this, e);
			}
		}

		#endregion

		#region WndProc windows UI handling

		// TSComboBox_EditWindowMessage replaces WndProc in the KeyUp, KeyDown, and Undo handlers. It uses
		// the TestStand ActiveX control event to handle the messages so we don't have to subclass the
		// window. The key advantage here is that when we subclass the window we waste most of the
		// application's mesage processing time calling various CallWindowProc APIs.	
		private void ProcessUndoWindowsCommand()
		{
			if (IsModified)
			{
				// Undo the last unit change (only when trying to undo unflushed data)
				CommitComboBoxValue(false);
				ControlPropertyInterface.EditManager.FileHolder.Document.UndoStack.Undo();
			}
		}

		private void OnEditWindowKeyPress(KeyPressEventArgs e)
		{
			if (e.KeyChar == (int)Keys.Escape
				|| e.KeyChar == (int)Keys.Return)
			{
				e.Handled = true;
			}
		}

		private void OnEditWindowKeyDown(KeyEventArgs e)
		{
			switch (e.KeyCode)
			{
				case Keys.Return:
				{
					mUserChangeTimer.Stop();
					if (!OnChanged(false, true))
					{
						RestoreControlState(this.mCommittedState);
					}
					e.Handled = true;
					break;
				}
				case Keys.Escape:
				{
					if (e.Modifiers == 0)
					{
						if (Parent is PropertyPanelControl)
						{
							mUserChangeTimer.Stop();
							if (CommitComboBoxValue(true))
							{
								if (ControlPropertyInterface.EditManager.RevertSeriesEdit(this))
								{
									// YUCK! Because the PropertyPanelControl keeps an accurate copy, we have to boot
									// the control out of edit mode for the control property values to really be 
									// restored to what they should be.
									(Parent as PropertyPanelControl).StopEditing();
									ControlPropertyInterface.EditManager.RefreshAllViews();
									if (!this.IsDisposed)
									{
										SelectText(0, -1);
									}
								}
							}
							e.Handled = true;
						}
					}
					break;
				}
			}
			if (!this.IsDisposed)
			{
				base.OnKeyDown(e);
			}
		}
		private void TSComboBox_EditWindowMessage(object sender, Interop.Controls.Ax._TSComboBoxEvents_EditWindowMessageEvent e)
		{
			WriteLine("TSComboBox_EditWindowMessage");
			if (e.message == (int)Interop.API.Windows.WindowMessages.WM_UNDO
				 || e.message == (int)Interop.API.Windows.WindowMessages.EM_UNDO)
			{
				ProcessUndoWindowsCommand();
			}
			else if (e.message == (int)Interop.API.Windows.WindowMessages.WM_KILLFOCUS)
			{
				OnEditWindowLostFocus();
			}
			else if (e.message == (int)Interop.API.Windows.WindowMessages.WM_SETFOCUS)
			{
				OnEditWindowGotFocus();
			}
			else if (e.message == (int)Interop.API.Windows.WindowMessages.WM_KEYDOWN)
			{
				// Extract parameters for this key
				KeyEventArgs kea = new KeyEventArgs((Keys)((System.Environment.Is64BitProcess ? (uint)(int)(ulong)e.wParam : (uint)e.wParam) | (uint)ModifierKeys));
				OnEditWindowKeyDown(kea);
				e.cancel = kea.Handled;
			}
			else if (e.message == (int)Interop.API.Windows.WindowMessages.WM_CHAR)
			{
				// Extract parameters for this key
				KeyPressEventArgs kea = new KeyPressEventArgs((char)((System.Environment.Is64BitProcess ? (ushort)(ulong)e.wParam : (ushort)(uint)e.wParam)));
				OnEditWindowKeyPress(kea);
				e.cancel = kea.Handled;
			}
		}

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
		}

		#endregion

		#endregion

		public void SelectText(int selectionStart, int selectionLength)
		{
			base.EditSelStart = selectionStart;
			base.EditSelLength = selectionLength;
		}

		#region ITestStandControl members

		void ITestStandControl.Initialize(ITranslator translator, ITestStandControlData initializationData)
		{
			mContextMenu = new TSBindableContextMenu(this, initializationData.Engine, HasEditControl);
			mCommandDescription = translator.Translate(mCommandDescription);
			mMultipleValuesText = translator.Translate("MULTIPLE_VALUES", "TS_COMBO_BOX");
			UnspecifiedValueText = translator.Translate(UnspecifiedValueText);
			InvalidValueText = translator.Translate(InvalidValueText);
		}

		public void ReleaseTestStandReferences()
		{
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

		[Browsable(false)]
		string IUndoControl.CommandDescription
		{
			get
			{
				return CommandDescription;
			}
		}

		#endregion

		#region IComboBoxValueConverter implementations

		public interface IComboBoxValueConverter
		{
			object ConvertComboBoxItemToPropertyValue(Interop.Controls.TSComboBoxItem item); 
			object ConvertComboBoxTextToPropertyValue(string comboText);
			bool ComparePropertyValueToComboBoxItem(object propertyValue, Interop.Controls.TSComboBoxItem item, bool caseSensitive);
			string ConvertPropertyValueToString(object propertyValue);
		}

		public class ComboBoxValueConverter : IComboBoxValueConverter
		{
			public virtual object ConvertComboBoxItemToPropertyValue(Interop.Controls.TSComboBoxItem item)
			{
				return item.Value;
			}

			public virtual object ConvertComboBoxTextToPropertyValue(string comboText)
			{
				return comboText;
			}

			public virtual bool ComparePropertyValueToComboBoxItem(object propertyValue, Interop.Controls.TSComboBoxItem item, bool caseSensitive)
			{
				return PropertyValueComparer.ValuesAreEqual(propertyValue, item.Value, caseSensitive);
			}

			public virtual string ConvertPropertyValueToString(object propertyValue)
			{
				if (propertyValue is Interop.API.PropertyObject)
				{
					string path;
					string valueString;
					(propertyValue as Interop.API.PropertyObject).GetDisplayNames("", 0, out path, out valueString);
					return valueString;
				}
				else
				{
					return propertyValue.ToString();
				}
			}
		}
		#endregion
	}
	#endregion
}
