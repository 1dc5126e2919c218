/*
 * A Windows Forms check box that can be bound to a property through a CheckBoxPropertyBinder,
 * which calls back into the control's Internal_ methods to refresh its value and appearance. Any
 * change to Checked that does not go through Checked_Internal or CheckState_Internal is treated as
 * an edit and committed: the binder begins an edit, CommittingValue handlers may cancel, the value
 * is written to the bound property, and CommittedValue is raised on success, otherwise the box is
 * put back. The Enabled value set by callers is only a request, and the base control is disabled
 * whenever the bound property is empty or not editable. Bold text marks values that differ from
 * the default.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using DragonNet;
using NationalInstruments.TestStand.TSUtils;


namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Summary description for TSCheckBox.
	/// </summary>
	/// <remarks>
	/// This class derives from CheckBox.
	/// </remarks>
	public class TSCheckBox : CheckBox, IPropertyBindable, ICommittingControl, ITestStandControl, IUndoControl
	{
		private string mCommandDescription;
		/// <summary>
		/// Used only while unbound; when bound, DefaultValue reads the property's own default
		/// instead.
		/// </summary>
		private CheckState mDefaultValue = CheckState.Unchecked;
		private ControlPropertyBinder mPropertyBinder; 
		/// <summary>
		/// Raised by the _Internal setters so that OnCheckedChanged skips the commit for changes
		/// the control makes to itself.
		/// </summary>
		private bool mSettingChecked; 
		private bool mIsCommitting; 
		/// <summary>
		/// The caller's requested enabled state; base.Enabled can still be false because of the
		/// bound property.
		/// </summary>
		private bool mEnabledState = true;

		/// <summary>
		/// Constructor. Initializes UseVisualStyleBackColor = true.
		/// </summary>
		public TSCheckBox()
		{
			// The binder keeps a reference back to this control and drives the Internal_ refresh
			// methods.
			mPropertyBinder = new CheckBoxPropertyBinder(this); 
			AutoSize = true;
			// Set through base because the FlatStyle property below hides the setter from callers
			// and the designer.
			base.FlatStyle = FlatStyle.Standard; 
			UseVisualStyleBackColor = true;
		}

		///<exclude/>
		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		new public bool AutoSize
		{
			get { return base.AutoSize; }
			set { base.AutoSize = value; }
		}

		///<exclude/>
		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		new public FlatStyle FlatStyle
		{
			get { return base.FlatStyle; }
		}

		/// <summary>
		/// Text to describe the command associated with control. This text is displayed in the Undo/Redo menu item.
		/// </summary>
		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(null)]
		[Description("Text to describe the command associated with control. This text is displayed in the Undo/Redo menu item.")]
		public string CommandDescription
		{
			get { return mCommandDescription; }
			set { mCommandDescription = value; }
		}

		/// <summary>
		/// Default value for unbound controls. Not settable if control is bound to property.
		/// </summary>
		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(CheckState.Unchecked)]
		[Description("Default value for unbound controls. Not settable if control is bound to property.")]
		public CheckState DefaultValue
		{
			get
			{
				// The bound default is converted the same way as a live property value, so an
				// unrecognized type yields Indeterminate.
				if (IsBoundToProperty)
					return GetCheckStateFromPropertyValue(ControlPropertyInterface.DefaultValue);
				else
					return mDefaultValue;
			}
			set
			{
				// Setting a default on a bound control throws InvalidOperationException.
				if (IsBoundToProperty)
					throw new InvalidOperationException();
				else
					mDefaultValue = value;
			}
		}

		/// <summary>
		/// Sets Checked with mSettingChecked raised, so the resulting CheckedChanged does not start
		/// another commit.
		/// </summary>
		protected bool Checked_Internal
		{
			set
			{
				mSettingChecked = true;
				Checked = value;
				mSettingChecked = false;
			}
		}

		protected CheckState CheckState_Internal
		{
			set
			{
				mSettingChecked = true;
				CheckState = value;
				mSettingChecked = false;
			}
		}

		#region Overrides

		/// <summary>
		/// Hides Control.Enabled, so the getter returns the requested state, not whether the box is
		/// actually enabled; use IsEnabled for that.
		/// </summary>
		new public bool Enabled
		{
			get { return mEnabledState; }
			set
			{
				mEnabledState = value;
				UpdateEnabled();
			}
		}

		public bool IsEnabled
		{
			get { return base.Enabled; }
		}

		void UpdateEnabled()
		{
			bool Enabled = mEnabledState;

			// For example, Enabled set to true on a box bound to an empty property still leaves
			// base.Enabled false.
			if (Enabled && IsBoundToProperty)
			{
				var EditingEnabled = (!ControlPropertyInterface.IsEmpty) && ControlPropertyInterface.IsEditable;
				Enabled &= EditingEnabled;
			}

			base.Enabled = Enabled;
		}

        /// <summary>
        /// Calls to this method are compiled only in DEBUG builds; the assert flags a commit
        /// starting while another is in progress.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
		private void Debug_BeginCommit()
		{
			System.Diagnostics.Debug.Assert(!mIsCommitting);
			mIsCommitting = true;
		}

        [System.Diagnostics.Conditional("DEBUG")]
		private void Debug_EndCommit()
		{
			mIsCommitting = false;
		}

		private void CommitCheckBoxValue()
		{
			// Trace for a user checking the box: Checked is true, the first flip makes it false,
			// and if BeginEdit succeeds the second flip makes it true again before writing true to
			// the property. A failed write flips it back to false, and a failed BeginEdit leaves
			// it false.
			bool bCorrectControlValue = false;

			// Uncheck control, to address situation where control loses focus when an Exec EditContext is running.
			Checked_Internal = !Checked;

			if (BeginEdit())
			{
				// Uncheck control again because BeginEdit sometimes runs an Exec EditContext. 
				Checked_Internal = !Checked;

				try
				{
					// Handlers can veto the edit, in which case the property is not written and
					// the box is reverted.
					bool bCancel = RaiseCommittingValueEvent();

					if (!bCancel)
						bCorrectControlValue = SetPropertyValue(Checked);
	
					if (bCorrectControlValue)
						OnCommittedValue(EventArgs.Empty);
				}
				finally
				{
					EndEdit();

					// Runs after EndEdit so the revert happens whether the write failed, was
					// cancelled or threw.
					if (!bCorrectControlValue)
						Checked_Internal = !Checked;
				}
			}

		}

		protected bool BeginEdit()
		{
			return mPropertyBinder.BeginEdit();
		}

		protected void EndEdit()
		{
			mPropertyBinder.EndEdit();
		}

		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);

			// Programmatic assignments to Checked or CheckState also land here and are committed
			// like a click.
			if (!mSettingChecked)
				CommitCheckBoxValue();
		}

		/// <summary>
		/// Writes the value to the property and, on success, pulls the control's value back from
		/// the binder. An unbound control reports success without changing anything.
		/// </summary>
		public bool SetControlValue(bool newValue)
		{
			bool success = SetPropertyValue(newValue);
			if (success)
				RefreshControlValue();
			return success;
		}

		bool SetPropertyValue(bool newValue)
		{
			bool success = true;
			// Unbound controls have nothing to write, so the value stays only in the check box and
			// true is returned.
			if (IsBoundToProperty)
			{
				success = ControlPropertyInterface.SetPropertyValue(newValue);
				if (success)
				{
					Internal_RefreshControlAppearance();
				}
			}
			return success;
		}

		#endregion

		#region ControlPropertyBinder events

		/// <summary>
		/// Resetting needs no control-side work; the binder handles the property and refreshes
		/// afterwards.
		/// </summary>
		public void Internal_ResetControlValueToDefault()
		{
		}

		public void Internal_RefreshControlAppearance()
		{
			// Control is only editable when IsBoundToProperty and ControlPropertyInterface.Value != null.
			UpdateEnabled();
			UpdateFont();
		}

		// Bold indicates that a value is different than the default value.
		public void UpdateFont()
		{
			// Bound controls ask the property; unbound controls compare CheckState with the local
			// default.
			bool isDefaultValue;
			if (IsBoundToProperty)
				isDefaultValue = ControlPropertyInterface.IsDefaultValue;
			else
				isDefaultValue = CheckState == DefaultValue;

			// A new font is created only when its boldness disagrees with the default state; the
			// new style is Regular or Bold only, so other styles such as italic are dropped.
			if (HighlightNonDefaultValues && (Font.Bold == isDefaultValue))
				Font = new Font(Font, FontStyle.Regular | (isDefaultValue ? FontStyle.Regular : FontStyle.Bold));
		}

		CheckState GetCheckStateFromPropertyValue(object propertyValue)
		{
			var newCheckState = CheckState.Indeterminate;
			// Accepts bool, CheckState or CheckedStates; any other type maps to Indeterminate.
			if (propertyValue is bool val)
				newCheckState = val ? CheckState.Checked : CheckState.Unchecked;
			else if (propertyValue is CheckState state)
				newCheckState = (CheckState)propertyValue;
			else if (propertyValue is CheckedStates states)
				newCheckState = MiscUtil.CheckedStatesToCheckState(states);
			return newCheckState;
		}

		public void Internal_RefreshControlValueFromProperty()
		{
			object propertyValue = ControlPropertyInterface.PropertyValue;
			var newCheckState = CheckState.Indeterminate;
			// A missing property value also shows as Indeterminate.
			if (propertyValue != null)
			{
				newCheckState = GetCheckStateFromPropertyValue(propertyValue);
			}
			CheckState_Internal = newCheckState;
		}

		#endregion

		#region IPropertyBindable Members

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
			get	{ return mPropertyBinder.PropertySource; }
			set { mPropertyBinder.PropertySource = value; }
		}

		/// <summary>
		/// Show non-default values in boldface font
		/// </summary>
		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(true)]
		[Description("Show non-default values in boldface font")]
		public bool HighlightNonDefaultValues
		{
            get => mPropertyBinder.HighlightNonDefaultValues;
            set => mPropertyBinder.HighlightNonDefaultValues = value;
        }

		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanResetToDefault
		{
			get
			{
	  		   // Uses the requested Enabled state rather than IsEnabled, and the binder decides
	  		   // whether Checked differs from the default.
	  		   return Enabled && mPropertyBinder.CanResetToDefault(Checked);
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

		#endregion

		#region ICommittingControl Members

		public bool CommitIfModified()
		{
			// Edits are committed as soon as the box changes, so there is never a pending value to
			// commit here.
			return true;
		}

		#region ControlPropertyInterface events

		[Category("TestStand")]
		public event CancelEventHandler CommittingValue;

		[Category("TestStand")]
		public event EventHandler CommittedValue;

		private bool RaiseCommittingValueEvent()
		{
			CancelEventArgs args = new CancelEventArgs(false);
			// Only when the parent is a PropertyPanelControl with a focused input window is that
			// window's edit mode frozen while the handlers run.
			var parent = Parent as PropertyPanelControl;
			InputWindow inputWindow = parent == null ? null : parent.GetInputWindowFocus();
			if (inputWindow != null)
			{
				using (new InputWindow.AutoFreezeEditMode(inputWindow))
				{
					OnCommittingValue(args);
				}
			}
			else
				OnCommittingValue(args);

			return args.Cancel;
		}

		protected virtual void OnCommittingValue(CancelEventArgs e)
		{
			// The guard is held for the whole handler call and released on exit, even if a handler
			// throws.
			using (new WndPropertyPanel.AutoWMPaintReentrancyGuard())
			{
				if (CommittingValue != null) CommittingValue(this, e);
			}
		}

		protected virtual void OnCommittedValue(EventArgs e)
		{
			using (new WndPropertyPanel.AutoWMPaintReentrancyGuard())
			{
				if (CommittedValue != null) CommittedValue(this, e);
			}
		}
		#endregion
		#endregion

		#region ITestStandControl Members

		/// <exclude/>
		public void Initialize(
			ITranslator translator,
			ITestStandControlData initializationData)
		{
			// Both the caption and the undo description are replaced with their translations when
			// the control is initialized.
			Text = translator.Translate(Text);
			mCommandDescription = translator.Translate(mCommandDescription);
		}

		/// <exclude/>
		public void ReleaseTestStandReferences()
		{
		}

		#endregion

		#region IUndoControl Members

		/// <summary>
		/// True if there is a distinct redo location. False if there is only an undo location.
		/// </summary>
		public bool HasDistinctRedoLocation
		{
			get { return false; }
		}
		/// <summary>
		/// Gets the undo location for the pending control edit if it modifies the sequence file.
		/// </summary>
		virtual public LocationSpec GetUndoLocation()
		{
			// Undo is recorded against this control; there is no separate redo location, so
			// GetRedoLocation returns null.
			return new LocationSpec(this); 
		}
		/// <summary>
		/// Gets the redo location for the pending control edit if it modifies the sequence file.
		/// </summary>
		/// <remarks>
		/// This function returns null if HasDistinctRedoLocation is false.
		/// </remarks>
		virtual public LocationSpec GetRedoLocation()
		{ 
			return null; 
		}
		///<exclude/>
		string IUndoControl.CommandDescription
		{
			get { return CommandDescription; }
		}
		#endregion
	}

	/// <summary>
	/// Connects the generic binder's refresh and reset hooks to the TSCheckBox methods that apply
	/// them.
	/// </summary>
	class CheckBoxPropertyBinder : ControlPropertyBinder
	{
		private TSCheckBox mCheckBox; 

		public CheckBoxPropertyBinder(TSCheckBox checkBox)
			: base(checkBox)
		{
			mCheckBox = checkBox;
		}

		protected override void RefreshControlAppearanceFromProperty()
		{
			mCheckBox.Internal_RefreshControlAppearance();
		}

		protected override void RefreshControlValueFromProperty()
		{
			mCheckBox.Internal_RefreshControlValueFromProperty();
		}

		protected override void ResetControlValueToDefault()
		{
			mCheckBox.Internal_ResetControlValueToDefault();
		}
	}
}
