/*
 * Implements a radio button whose checked state mirrors a boolean property through a
 * RadioButtonPropertyBinder, optionally inverted by NegateValue. Automatic checking is off, so a
 * click on an unchecked button goes through CommitRadioButtonValue. That method opens an edit with
 * the binder, raises CommittingValue, writes the value and then raises CommittedValue. After a
 * successful write, the sibling TSRadioButtons under the same parent re-read their own properties,
 * and this is how the other buttons of the group become unchecked. The binder calls back into the
 * Internal_ methods to reload the value, refresh the enabled state and update bold highlighting.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using static DragonNet.WndPropertyPanel;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Custom RadioButton
	/// </summary>
	public class TSRadioButton : RadioButton, IPropertyBindable, ICommittingControl, ITestStandControl, IUndoControl
	{
		private string mCommandDescription = null;
		private bool mDefaultValue = false;
		private bool mNegateValue = false;
		/// <summary>
		/// This is the enabled state that callers request through the hidden Enabled property, and
		/// the effective base.Enabled also depends on the bound property.
		/// </summary>
		private bool mEnabledState = true;

		private ControlPropertyBinder mPropertyBinder;

		public TSRadioButton() : base()
		{
			mPropertyBinder = new RadioButtonPropertyBinder(this);
			base.FlatStyle = FlatStyle.Standard;
			// With AutoCheck off, the button is checked only in OnClick and in value refreshes
			// from the property.
			base.AutoCheck = false;
			base.AutoSize = true;
		}

		/// <summary>
		/// These hidden, get-only redeclarations stop the designer and callers typed as
		/// TSRadioButton from changing the style and AutoCheck set in the constructor.
		/// </summary>
		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new FlatStyle FlatStyle
		{
			get { return base.FlatStyle; }
		}

		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public new bool AutoCheck
		{
			get { return base.AutoCheck; }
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
		[Description("Determines whether button is checked if property value is false.")]
		public bool NegateValue
		{
			get { return mNegateValue; }
			set { mNegateValue = value; }
		}

		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(false)]
		[Description("Gets default value. Not settable if control is bound to property.")]
		public bool DefaultValue
		{
			get 
			{
				// When the button is bound, the default comes from the property, is cast to bool
				// (a non-bool default throws) and is inverted when NegateValue is set, and the
				// setter refuses changes in that state.
				if (this.IsBoundToProperty)
				{
					bool result = (bool)this.ControlPropertyInterface.DefaultValue;
					if (this.NegateValue)
						result = !result;
					return result;
				}
				else
					return mDefaultValue;
			}
			set 
			{
				if (this.IsBoundToProperty)
					throw new InvalidOperationException();
				else
					mDefaultValue = value;
			}
		}

		#region Text

		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		#endregion

		/// <summary>
		/// Gets or sets a value that determines whether enabled state can be updated.
		/// </summary>
		public new bool Enabled // Hide - don't want external code to enable/disable this control.
		{
			get { return mEnabledState; }
			set { mEnabledState = value; UpdateEnabled(); }
		}

		/// <summary>
		/// This reports the effective enabled state, which can be false while Enabled returns true.
		/// </summary>
		public bool IsEnabled
		{
			get { return base.Enabled; }
		}

		private void UpdateEnabled()
		{
			// base.Enabled ends up true only when the requested state is true and the bound
			// property interface is not empty.
			bool isEmpty = !this.ControlPropertyInterface.IsEmpty;
			base.Enabled = mEnabledState & isEmpty;
		}

		private void CommitRadioButtonValue()
		{
			bool isCommitted = false;

			// Before attempting to commit the new value, we need to flip the radio button value to detect
			// whether it changes. We don't want to throw up the error dialog when you click a readonly
			// radio button whose value you are not allowed to change.
			this.Checked = !this.Checked;
			// From OnClick, Checked is true and the flip above makes it false. If BeginEdit fails
			// it stays false, so the click is undone without any message; otherwise the next line
			// restores true.
			if (this.BeginEdit())
			{
				this.Checked = !this.Checked;
				try
				{
					var e = new CancelEventArgs(false);
					
					this.OnCommittingValue(e);

					// A CommittingValue handler can set Cancel to skip the write, in which case
					// isCommitted stays false.
					if (!e.Cancel)
						isCommitted = this.SetPropertyValue(this.Checked);

					if (isCommitted)
					{
						this.OnCommittedValue(EventArgs.Empty);
					}
				}
				finally
				{
					this.EndEdit();
					// Any failed or cancelled write flips Checked back, which leaves the button
					// unchecked as it was before the click.
					if (!isCommitted)
						this.Checked = !this.Checked;
				}
			}
		}

		/// <summary>
		/// Called when a user initiates an edit operation in the UI. Calls
		/// <see cref="IControlPropertyInterface.BeginEdit"/> on the associated
		/// property (or properties) if the control is bound to one. If the control
		/// is not bound to properties, or if the call to
		/// <see cref="IControlPropertyInterface.BeginEdit"/> fails, this method
		/// immediately returns false.
		/// </summary>
		/// <returns> Returns true if edit successfully initiated. </returns>
		protected bool BeginEdit() => mPropertyBinder.BeginEdit();

		/// <summary>
		/// Called after a direct UI edit operation has been completed. Calls
		/// <see cref="IControlPropertyInterface.EndEdit"/> on the associated
		/// property (or properties) if the control is bound to one.
		/// </summary>
		protected void EndEdit() => mPropertyBinder.EndEdit();

		/// <seealso cref="Control.OnClick"/>
		protected override void OnClick(EventArgs e)
		{
			bool wasChecked = this.Checked;
			base.OnClick(e);
			// Mono's RadioButton toggles Checked on a click even with AutoCheck off; the state before the click decides.
			this.Checked = wasChecked;
			// Only a click on an unchecked button has an effect, and a click on an already checked
			// button neither changes it nor commits.
			if (!this.Checked)
			{
				this.Checked = true;
				this.CommitRadioButtonValue();
			}
		}

		/// <seealso cref="RadioButton.OnCheckedChanged"/>
		protected override void OnCheckedChanged(EventArgs e)
		{
			base.OnCheckedChanged(e);
			// Only the checked button of a group is a tab stop.
			this.TabStop = this.Checked;
		}

		private bool SetPropertyValue(bool newValue)
		{
			// This starts as true, so an unbound button treats every commit as a change and raises
			// CommittedValue without storing anything.
			var isValueChanged = true;
			if (this.IsBoundToProperty)
			{
				// For example, with NegateValue set, checking the button writes false to the
				// property.
				object value = this.NegateValue ? !newValue : newValue;
				isValueChanged = this.ControlPropertyInterface.SetPropertyValue(value);
				if (isValueChanged)
				{
					this.Internal_RefreshControlAppearance();
					this.RefreshRadioButtonGroup();
				}
			}
			return isValueChanged;
		}

		/// <summary>
		/// Returns the first checked TSRadioButton among this control's siblings, which may be this
		/// button itself, or null when none is checked, and it requires a non-null Parent.
		/// </summary>
		public System.Windows.Forms.Control GetCheckButtonInRadioButtonGroup()
		{
			Control targetButton = null;
			foreach (Control c in this.Parent.Controls)
			{
				var radioButton = c as TSRadioButton;
				if (radioButton != null && radioButton.Checked)
				{
					targetButton = radioButton;
					break;
				}
			}
			return targetButton;
		}

		private void RefreshRadioButtonGroup()
		{
			foreach (Control c in this.Parent.Controls)
			{
				var radioButton = c as TSRadioButton;
				// This button is skipped because SetPropertyValue has already refreshed its
				// appearance and the click set its Checked state.
				if (radioButton != null && radioButton != this)
				{
					radioButton.RefreshControlValue();
				}
			}
		}

		#region ControlPropertyBinder Methods

		/// <summary>
		/// The body is empty, so a reset request from the binder leaves Checked unchanged.
		/// </summary>
		public void Internal_ResetControlValueToDefault() { }

		public void Internal_RefreshControlAppearance()
		{
			UpdateEnabled();
			UpdateFont();
		}

		public void UpdateFont()
		{
			bool isDefaultValue;
			bool hasDefiniteValue = true;
			if (this.IsBoundToProperty) 
			{
				isDefaultValue = this.ControlPropertyInterface.IsDefaultValue;
				hasDefiniteValue = this.ControlPropertyInterface.IsDeterminate || this.ControlPropertyInterface.IsEmpty;
			} 
			else 
			{
				isDefaultValue = (this.Checked == this.DefaultValue);
			}
			// Bold marks a checked non-default value or an indeterminate one. For example, a
			// checked button whose bound property is not at its default is bold, while the same
			// button unchecked stays regular.
			bool isBold = (!isDefaultValue && this.Checked) || !hasDefiniteValue;
			// The font is replaced only when highlighting is on and the bold state actually
			// changes, which avoids creating a new Font on every refresh.
			if (this.HighlightNonDefaultValues && this.Font.Bold != isBold)
			{
				this.Font = new Font(this.Font, isBold ? FontStyle.Bold : FontStyle.Regular);
			}
		}

		public void Internal_RefreshControlValueFromProperty()
		{
			var propertyValue = this.ControlPropertyInterface.PropertyValue;
			var isChecked = false;
			// A null property value leaves the button unchecked, and a non-null value must be a
			// bool or the cast throws.
			if (propertyValue != null)
			{
				var propertyCheckedValue = (bool)propertyValue;
				isChecked = this.NegateValue ? !propertyCheckedValue : propertyCheckedValue;
			}
			this.Checked = isChecked;
		}
		#endregion

		#region IPropertyBindable

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsBoundToProperty => mPropertyBinder.IsBoundToProperty;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IControlPropertyInterface ControlPropertyInterface => mPropertyBinder.ControlPropertyInterface;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual IPropertySpecifier PropertySpecifier { get { return mPropertyBinder.PropertySpecifier; } set { mPropertyBinder.PropertySpecifier = value; } }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual IPropertySource PropertySource { get { return mPropertyBinder.PropertySource; } set { mPropertyBinder.PropertySource = value; } }

		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(true)]
		[Description("Determines whether enabled and/or readonly state of control is updated automatically.")]
		public bool AutoEnable { get { return mPropertyBinder.AutoEnable; } set { mPropertyBinder.AutoEnable = value; } }

		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(true)]
		[Description("Show non-default values in boldface font")]
		public bool HighlightNonDefaultValues { get { return mPropertyBinder.HighlightNonDefaultValues; } set { mPropertyBinder.HighlightNonDefaultValues = value; } }

		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanResetToDefault
		{
			get
			{
				bool canReset = false;
				// This reads the requested Enabled state rather than IsEnabled, and it converts
				// the checked state to the property's sense before asking the binder.
				if (this.Enabled)
				{
					bool newValue = this.NegateValue ? !this.Checked : this.Checked;
					canReset = mPropertyBinder.CanResetToDefault(newValue);
				}
				return canReset;
			}
		}

		public bool ResetToDefault() => mPropertyBinder.ResetToDefault();

		public void RefreshControlValue() => mPropertyBinder.RefreshControlValue();

		public void RefreshControlAppearance() => mPropertyBinder.RefreshControlAppearance();

		#endregion

		#region ICommittingControl Members

		/// <summary>
		/// This always returns true, because values are written at click time and nothing is left
		/// pending to commit.
		/// </summary>
		public bool CommitIfModified() => true;

		[Category("TestStand")]
		public event System.ComponentModel.CancelEventHandler CommittingValue;

		[Category("TestStand")]
		public event System.EventHandler CommittedValue;

		/// <summary>
		/// Handlers run inside an AutoWMPaintReentrancyGuard scope, which is disposed even if a
		/// handler throws.
		/// </summary>
		protected virtual void OnCommittingValue(CancelEventArgs e)
		{
			using (new AutoWMPaintReentrancyGuard())
			{
				if (CommittingValue != null)
					CommittingValue(this, e);
			}
		}

		protected virtual void OnCommittedValue(EventArgs e)
		{
			using (new AutoWMPaintReentrancyGuard())
			{
				if (CommittedValue != null)
					CommittedValue(this, e);
			}
		}

		#endregion

		#region ITestStandControl Members

		public void Initialize(ITranslator translator, ITestStandControlData initializationData)
		{
			// Translate our caption.
			this.Text = translator.Translate(this.Text);
			// The undo command description is translated along with the caption.
			this.mCommandDescription = translator.Translate(this.mCommandDescription);
		}

		public void ReleaseTestStandReferences()
		{
		}

		#endregion

		#region IUndoControl Members

		/// <seealso cref="IUndoControl.HasDistinctRedoLocation"/>
		public bool HasDistinctRedoLocation => false;

		/// <seealso cref="IUndoControl.GetUndoLocation"/>
		public virtual LocationSpec GetUndoLocation() => new LocationSpec(this);

		/// <seealso cref="IUndoControl.GetRedoLocation"/>
		public virtual LocationSpec GetRedoLocation() => null;

		/// <seealso cref="IUndoControl.CommandDescription"/>
		string IUndoControl.CommandDescription => CommandDescription;
		#endregion
	}
}
