/*
 * Keeps one settings record per control, made on first use by GetSettings, and turns SetError
 * calls into a TSBlinkingButton placed in the control's parent. The button is made on the first
 * non-empty error. Each later SetError copies the provider-wide Icon, BlinkingRate and
 * CommandDescription and the control's alignment and padding onto it, so changes to those reach a
 * shown button only at the next SetError. Presses of any button are re-raised as Press, with that
 * button as sender. Clear hides all buttons and Dispose disposes them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Shows an error beside a control as a blinking icon button (a TSBlinkingButton in the control's parent).
	/// Unless the error is read-only, the button can be pressed, which raises Press.
	/// </summary>
	[ProvideProperty("IconAlignment", typeof(Control)), ProvideProperty("IconPadding", typeof(Control))]
	public class TSErrorProvider : Component
	{
		/// <summary>
		/// Button stays null until the control's first non-empty error.
		/// </summary>
		private class ControlSettings
		{
			public ErrorIconAlignment Alignment = ErrorIconAlignment.MiddleRight;
			public int Padding;
			public TSBlinkingButton Button;
		}

		private readonly Dictionary<Control, ControlSettings> mSettings = new Dictionary<Control, ControlSettings>();
		private ITranslator mTranslator;
		private Icon mIcon;
		private int mBlinkingRate = 250;

		public event EventHandler Press;

		public TSErrorProvider()
		{
		}

		/// <summary>
		/// Adding to the container lets it dispose this provider with its other components.
		/// </summary>
		public TSErrorProvider(IContainer container)
		{
			container.Add(this);
		}

		public string ControlName { get; set; }

		public string CommandDescription { get; set; }

		public Icon Icon
		{
			get { return mIcon; }
			set { mIcon = value; }
		}

		public int BlinkingRate
		{
			get { return mBlinkingRate; }
			set { mBlinkingRate = value; }
		}

		public void Initialize(ITranslator translator)
		{
			mTranslator = translator;
		}

		private ControlSettings GetSettings(Control control)
		{
			ControlSettings settings;
			if (!mSettings.TryGetValue(control, out settings))
			{
				settings = new ControlSettings();
				mSettings.Add(control, settings);
			}
			return settings;
		}

		public void SetIconAlignment(Control control, ErrorIconAlignment alignment)
		{
			GetSettings(control).Alignment = alignment;
		}

		public void SetIconPadding(Control control, int padding)
		{
			GetSettings(control).Padding = padding;
		}

		public void SetError(Control control, string errorText)
		{
			SetError(control, errorText, true);
		}

		/// <summary>
		/// Shows errorText beside the control, or hides the icon when the text is empty. A read-only icon does not respond to the mouse.
		/// </summary>
		public void SetError(Control control, string errorText, bool readOnly)
		{
			ControlSettings settings = GetSettings(control);
			// Null or empty text only hides the button; no button is made for a control that has
			// never had an error.
			if (String.IsNullOrEmpty(errorText))
			{
				if (settings.Button != null)
					settings.Button.Visible = false;
				return;
			}
			if (settings.Button == null)
			{
				settings.Button = new TSBlinkingButton();
				settings.Button.AssociatedControl = control;
				// Press is read when the button fires, so handlers added after this line still
				// run.
				settings.Button.Press += delegate(object sender, EventArgs e) { if (Press != null) Press(sender, e); };
			}
			TSBlinkingButton button = settings.Button;
			// The button sits beside the control, in the control's parent.
			if (button.Parent != control.Parent && control.Parent != null)
				control.Parent.Controls.Add(button);
			// A null Icon leaves the button's current icon in place.
			if (mIcon != null)
				button.Icon = mIcon;
			button.IconAlignment = settings.Alignment;
			button.IconPadding = settings.Padding;
			button.BlinkingRate = mBlinkingRate;
			button.CommandDescription = CommandDescription;
			button.ReadOnly = readOnly;
			button.ToolTipText = errorText;
			button.Visible = true;
			button.UpdateControlPosition();
			// Brought to the front so the icon shows above the control and its siblings.
			button.BringToFront();
		}

		public string GetError(Control control)
		{
			ControlSettings settings;
			// Unlike SetError, TryGetValue adds no entry. Unknown controls, controls without a
			// button and hidden buttons all give an empty string.
			return mSettings.TryGetValue(control, out settings) && settings.Button != null && settings.Button.Visible ? settings.Button.ToolTipText : String.Empty;
		}

		public TSBlinkingButton GetBlinkingControl(Control control)
		{
			ControlSettings settings;
			return mSettings.TryGetValue(control, out settings) ? settings.Button : null;
		}

		public void Clear()
		{
			foreach (ControlSettings settings in mSettings.Values)
				if (settings.Button != null)
					settings.Button.Visible = false;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				foreach (ControlSettings settings in mSettings.Values)
					if (settings.Button != null)
						settings.Button.Dispose();
			base.Dispose(disposing);
		}
	}
}
