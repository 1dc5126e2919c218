/*
 * Shows a bound property's value as read-only text and translates its caption and placeholder
 * through ITranslator. LabelPropertyBinder owns the binding and calls back into
 * RefreshControlValueFromProperty and RefreshControlAppearanceCore. The mHasMultipleValues flag is
 * set by the value refresh and decides whether the appearance refresh restores a regular font.
 * When the property yields no value yet is not empty, the label shows MultipleValuesText in
 * italics instead of a value. Resetting to default and highlighting of non-default values are both
 * turned off.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Custom label with auto-translation
	/// </summary>
	public class TSLabel : Label, ITestStandControl, IPropertyBindable
	{
		private ControlPropertyBinder mPropertyBinder;
		/// <summary>
		/// This flag is true while the bound property reports no single value, and it is kept from
		/// one value refresh to the next appearance refresh.
		/// </summary>
		private bool mHasMultipleValues = false;

		public TSLabel()
		{
			mPropertyBinder = new LabelPropertyBinder(this);
			AutoSize = true;
		}

		[DefaultValue(true)]
		public override bool AutoSize
		{
			get { return base.AutoSize; }
			set { base.AutoSize = value; }
		}

		public string MultipleValuesText { get; set; } = "<MULTIPLE VALUES>";

		#region ITestStandControl Members

		public void Translate(ITranslator translator)
		{
			// The built-in placeholder is replaced by the translated one before the caption itself
			// is translated.
			MultipleValuesText = translator.Translate("MULTIPLE_VALUES", "TS_LABEL");
			Text = translator.Translate(this.Text);
		}

		public void Initialize(ITranslator translator, ITestStandControlData initializationData)
		{
			this.Translate(translator);
		}

		public void ReleaseTestStandReferences()
		{
		}
		#endregion ITestStandControl Members

		#region IResetPropertyValue Members

		public bool ResetToDefault() => false;
		#endregion IResetPropertyValue Members

		#region IPropertyBindable Members

		public void RefreshControlValue() => mPropertyBinder.RefreshControlValue();

		public void RefreshControlAppearance() => mPropertyBinder.RefreshControlAppearance();

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IControlPropertyInterface ControlPropertyInterface => mPropertyBinder.ControlPropertyInterface;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsBoundToProperty => mPropertyBinder.IsBoundToProperty;

		[DefaultValue(false)]
		[ReadOnly(true)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool HighlightNonDefaultValues
		{
			get { return mPropertyBinder.HighlightNonDefaultValues; }
			// LabelPropertyBinder fixes the binder's value to false, and this setter throws on any
			// value so that it stays false.
			set { throw new NotSupportedException("Setting is not supported on labels."); }
		}

		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool CanResetToDefault => false;

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IPropertySpecifier PropertySpecifier { get { return mPropertyBinder.PropertySpecifier; } set { mPropertyBinder.PropertySpecifier = value; } }

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IPropertySource PropertySource { get { return mPropertyBinder.PropertySource; } set { mPropertyBinder.PropertySource = value; } }
		#endregion

		internal void RefreshControlAppearanceCore()
		{
			if (!mHasMultipleValues)
				Font = new Font(Font, FontStyle.Regular);
		}

		internal void RefreshControlValueFromProperty()
		{
			var propertyValue = ControlPropertyInterface.PropertyValue;
			// For example, a null PropertyValue with IsEmpty false gives true (multiple values),
			// while null with IsEmpty true gives false and the label goes blank.
			mHasMultipleValues = propertyValue is null && !ControlPropertyInterface.IsEmpty;
			SetControlToValue(propertyValue);
		}

		private void SetControlToValue(object propertyValue)
		{
			if (mHasMultipleValues)
			{
				Text = MultipleValuesText;
				Font = new Font(Font, FontStyle.Italic);
			}
			else
			{
				string propertyValueString = string.Empty;
				if (propertyValue != null)
				{
					propertyValueString = propertyValue as string;
					if (propertyValueString == null)
						propertyValueString = propertyValue.ToString();
					// Line endings are normalized to CRLF in two passes: "a\r\nb\nc" becomes
					// "a\nb\nc" and then "a\r\nb\r\nc", so existing CRLF pairs are not doubled.
					propertyValueString = propertyValueString.Replace("\r\n", "\n").Replace("\n", "\r\n");
				}
				Text = propertyValueString;
			}
		}
	}
}
