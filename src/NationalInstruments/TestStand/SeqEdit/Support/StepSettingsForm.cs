/*
 * Hosts a step settings panel in a fixed-dialog form that is hidden rather than destroyed when the
 * user closes it. Show, Hide and Close set a closed flag and then go through IsVisibleToUser,
 * which combines that flag with AppliesToOwningPanel and applies the result to both the panel and
 * the form. SettingsPanel must be assigned before visibility, applicability, activation or help
 * are used, because those members dereference it. On the first show, SetVisibleCore raises OnLoad
 * once, which lays out the button row and sizes the form from the panel's recorded size.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.TSUtils;

using Win32Interop;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class StepSettingsForm : System.Windows.Forms.Form, IHelpSupport
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Set after SetVisibleCore has raised OnLoad; until then SetVisibleCore neither shows nor
		/// hides the native window.
		/// </summary>
		private bool mRaisedLoadEvent = false;
		/// <summary>
		/// Starts true, so setting IsVisibleToUser to true keeps the form hidden until Show clears
		/// this flag.
		/// </summary>
		private bool mIsClosed = true;
		private bool mAppliesToOwningPanel = true;
		private StepSettingsPanel mOwningSettingsPanel;
		private Size mStepSettingsPanelSize;
		private StepSettingsPanel mStepSettingsPanel;
		private bool mVisibleWhenActive;
		private bool mAllowsHorizontalResizing;
		private bool mAllowsVerticalResizing;
		private bool mShowHelpButton = false;
        private TSTableLayoutPanel mTableLayoutPanel;
        private System.Windows.Forms.Panel mPanel;
        private System.Windows.Forms.Panel mCloseButtonPanel;
        private TSButton mCloseButton;
        private TSButton mHelpButton;
        private bool mHasButtons = true;

		public StepSettingsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.mCloseButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mTableLayoutPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSTableLayoutPanel();
            this.mCloseButtonPanel = new System.Windows.Forms.Panel();
            this.mHelpButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mPanel = new System.Windows.Forms.Panel();
            this.mTableLayoutPanel.SuspendLayout();
            this.mCloseButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mCloseButton
            // 
            this.mCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCloseButton.Location = new System.Drawing.Point(335, 2);
            this.mCloseButton.Name = "mCloseButton";
            this.mCloseButton.Size = new System.Drawing.Size(75, 23);
            this.mCloseButton.TabIndex = 1;
            this.mCloseButton.Text = "CLOSE_FORM";
            this.mCloseButton.UseVisualStyleBackColor = true;
            this.mCloseButton.Click += new System.EventHandler(this.mCloseButton_Click);
            this.mCloseButton.FlatAppearance.BorderSize = 1;
            // 
            // mTableLayoutPanel
            // 
            this.mTableLayoutPanel.ColumnCount = 1;
            this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mTableLayoutPanel.Controls.Add(this.mCloseButtonPanel, 0, 1);
            this.mTableLayoutPanel.Controls.Add(this.mPanel, 0, 0);
            this.mTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.mTableLayoutPanel.Name = "mTableLayoutPanel";
            this.mTableLayoutPanel.RowCount = 2;
            this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 38F));
            this.mTableLayoutPanel.Size = new System.Drawing.Size(425, 237);
            this.mTableLayoutPanel.TabIndex = 0;
            // 
            // mCloseButtonPanel
            // 
            this.mCloseButtonPanel.Controls.Add(this.mHelpButton);
            this.mCloseButtonPanel.Controls.Add(this.mCloseButton);
            this.mCloseButtonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mCloseButtonPanel.Location = new System.Drawing.Point(3, 202);
            this.mCloseButtonPanel.Name = "mCloseButtonPanel";
            this.mCloseButtonPanel.Size = new System.Drawing.Size(419, 32);
            this.mCloseButtonPanel.TabIndex = 1;
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.Location = new System.Drawing.Point(10, 2);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 0;
            this.mHelpButton.Text = "HELP";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            this.mHelpButton.FlatAppearance.BorderSize = 1;
            // 
            // mPanel
            // 
            this.mPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mPanel.Location = new System.Drawing.Point(3, 3);
            this.mPanel.Name = "mPanel";
            this.mPanel.Size = new System.Drawing.Size(419, 193);
            this.mPanel.TabIndex = 0;
            // 
            // StepSettingsForm
            // 
            this.AcceptButton = this.mCloseButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCloseButton;
            this.ClientSize = new System.Drawing.Size(425, 237);
            this.Controls.Add(this.mTableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StepSettingsForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.mTableLayoutPanel.ResumeLayout(false);
            this.mCloseButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

        public void Initialize(ITranslator translator)
        {
            // Both captions are looked up under the same STEP_SETTINGS section and replace the
            // designer placeholder texts.
            mCloseButton.Text = translator.Translate("CLOSE_BUTTON_TEXT", "STEP_SETTINGS");
            mHelpButton.Text = translator.Translate("HELP_BUTTON_TEXT", "STEP_SETTINGS");
        }

		private bool IsClosed
		{
			get {return mIsClosed;}
		}
		public bool AppliesToOwningPanel
		{
			get {return mAppliesToOwningPanel;}
			set
			{
				// Visibility is recomputed only when the value actually changes, and it stays
				// hidden while the form is closed.
				if(mAppliesToOwningPanel!=value)
				{
					mAppliesToOwningPanel = value;
					IsVisibleToUser = (mAppliesToOwningPanel && !mIsClosed);
				}
			}
		}
		public StepSettingsPanel OwningSettingsPanel
		{
			get {return mOwningSettingsPanel;}
			set {mOwningSettingsPanel = value;}
		}
        public bool HasButtons
        {
            get { return mHasButtons; }
            set 
            {
                mHasButtons = value;
            }
        }
		public bool ShowHelpButton
		{
			get { return mShowHelpButton; }
			set { mShowHelpButton = value; }
		}
		public bool VisibleWhenActive
		{
			get {return mVisibleWhenActive;}
			set {mVisibleWhenActive = value;}
		}
		public bool AllowsVerticalResizing
		{
			get {return mAllowsVerticalResizing;}
			set {mAllowsVerticalResizing = value;}
		}
		public bool AllowsHorizontalResizing
		{
			get {return mAllowsHorizontalResizing;}
			set {mAllowsHorizontalResizing = value;}
		}

		public Size SettingsPanelSize
		{
			get {return mStepSettingsPanelSize;}
			set {mStepSettingsPanelSize = value;}
		}

		public StepSettingsPanel SettingsPanel
		{
			get 
			{
				return mStepSettingsPanel;
			}
			set 
			{
				// The panel's size is recorded before it is docked with Fill, so SizeForm works
				// from the panel's own size and not the docked size.
				if(mStepSettingsPanel != value)
				{
					mStepSettingsPanel = value;
					SettingsPanelSize = mStepSettingsPanel.Size;
                    mPanel.Controls.Add(mStepSettingsPanel);
					mStepSettingsPanel.Dock = DockStyle.Fill;
				}
			}
		}

		protected override void OnClosing(CancelEventArgs e)
		{
			// Base handlers run first, then the close is cancelled so the window and its panel
			// stay alive for the next Show.
			base.OnClosing (e);
			//Hide the form instead of closing it.
			this.Hide();
			e.Cancel = true;
		}

		public bool IsApplicableToSelectedSteps
		{
			get
			{
				return mStepSettingsPanel.IsApplicableToSelectedSteps ;
			}
			set
			{
				mStepSettingsPanel.IsApplicableToSelectedSteps = value;
				// Only forms flagged VisibleWhenActive appear and disappear as the selected steps
				// change; others just pass the value to the panel.
				if(mVisibleWhenActive)
				{
					IsVisibleToUser = value;
				}
			}
		}

		public bool IsVisibleToUser
		{
			get
			{
				return mStepSettingsPanel.IsVisibleToUser;
			}
			set
			{
				bool visible = value;
				// Closed or not-applicable forced hidden regardless of the requested value, so the
				// panel and the window always agree.
				if (IsClosed || !AppliesToOwningPanel)
					visible = false;
				mStepSettingsPanel.IsVisibleToUser = visible;
				this.Visible = visible;
			}
		}

		public void SizeForm()
		{
			// For a 400x190 panel with 3-pixel margins and a 32-pixel button panel: client size is
			// 406 by 190+6+38 = 234, then the border size (Size minus ClientSize) is added.
			Size newSize = new Size(SettingsPanelSize.Width + mPanel.Margin.Horizontal,
                                    SettingsPanelSize.Height + mPanel.Margin.Vertical + ButtonPanelHeight) 
                                    + Size - ClientSize;
			if(this.FormBorderStyle == FormBorderStyle.Sizable)
			{
				// Min and max start equal, so a sizable form stays fixed in each direction unless
				// resizing is allowed; vertical resizing never lowers the minimum height.
				Size minimumSize = newSize; // newSize is at least as large as the minimum size
				Size maximumSize = newSize;
				if(AllowsHorizontalResizing)
				{
					minimumSize.Width = MinimumFormWidth;
					maximumSize.Width = Int32.MaxValue;
				}
				if(AllowsVerticalResizing)
				{
					maximumSize.Height = Int32.MaxValue;
				}
				this.MaximumSize = maximumSize;
				this.MinimumSize = minimumSize;
			}
			this.Size = newSize;
		}

        /// <summary>
        /// Calculate the smallest possible width for the form. 
        /// The form is symetric; so the furthest right button will not contain any clients until after its right margin.
        /// </summary>
        private int MinimumFormWidth
        {
            get
            {
                if (!mHasButtons)
                {
                    return 25;
                }   
                // For a 75-pixel close button whose right edge is 31 pixels short of the form
                // width, the result is 75 + 2*31 = 137.
                return mCloseButton.Width + 2 * (Width - mCloseButton.Right);
            }
        }

        /// <summary>
        /// The height of the buttons panel or 0 if it is not displayed.
        /// </summary>
        private int ButtonPanelHeight 
        {
            get
            {
                // For example, a 32-pixel panel with 3-pixel top and bottom margins gives 38.
                return mHasButtons ? mCloseButtonPanel.Height + mCloseButtonPanel.Margin.Vertical : 0;
            }
        }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
            if (!mHasButtons)
            {
                // Without buttons, the settings panel takes both table rows.
                mTableLayoutPanel.Controls.Remove(mCloseButtonPanel);
                mTableLayoutPanel.SetRowSpan(mPanel, 2);
            }
            else
            {
                mHelpButton.Visible = ShowHelpButton;
            }
			SizeForm();
            // The form uses Manual start position by default, so centering is done here only when
            // a caller has chosen CenterParent.
            if (StartPosition == FormStartPosition.CenterParent)
                CenterToParent();
        }

		protected override void SetVisibleCore(bool value)
		{
			// The base SetVisibleCore is never called, so load is raised here by hand, and the
			// window is shown with SW_SHOWNA, which does not activate it.
			if (value && !mRaisedLoadEvent)
			{
				OnLoad(EventArgs.Empty);
				mRaisedLoadEvent = true;
			}
			if (mRaisedLoadEvent)
			{
				// Focus is read before hiding, so focus returns to the owner only if this form had
				// it.
				bool activated = ContainsFocus;
				WindowsFunction.ShowWindow(new HandleRef(this, Handle), value ? WindowsFunction.ShowStyles.SW_SHOWNA : WindowsFunction.ShowStyles.SW_HIDE);
				if(activated && !value)
				{
					Owner.Activate();
				}
			}
		}

		/// <summary>
		/// These methods share their names with the Form members and hide them, so calls made
		/// through a plain Form reference reach the base versions.
		/// </summary>
		public void Show()
		{
			Show(true);
		}

		public void Show(bool activate)
		{
			mIsClosed = false;
			// Sets the field directly, so the property's change check is skipped and visibility is
			// applied once, by the next line.
			mAppliesToOwningPanel = true;
			IsVisibleToUser = true;
			if(activate)
				Activate();
		}

		public void Close()
		{
			Hide();
		}

		public void Hide()
		{
			mIsClosed = true;
			IsVisibleToUser = false;
		}

        #region Event Handlers

        private void mCloseButton_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        #endregion Event Handlers

		protected override void OnActivated(EventArgs e)
		{
			// We re-get the property values when the form becomes active, so that if
			// the values are changed in the main settings panel, they will be reflected
			// in the form settings panel the next time it is displayed.
			SettingsPanel.RefreshAppearance();
			base.OnActivated (e);
		}

		protected override void OnDeactivate(EventArgs e)
		{
			// We no longer need to stop updating the controls when the main settings panel
			// is selected since we check whether the main settings panel is selected when
			// we are updating the values.
			base.OnDeactivate (e);
		}

		#region IHelpSupport Members

		public string HelpFilePath
		{
			get
			{
				// Help comes from the hosted panel when it implements IHelpSupport; otherwise the
				// path is empty and the ID is 0.
				IHelpSupport helpSupport = mStepSettingsPanel as IHelpSupport;
				if(helpSupport != null)
					return helpSupport.HelpFilePath;

				return String.Empty;
			}
		}

		public int HelpID
		{
			get
			{
				IHelpSupport helpSupport = mStepSettingsPanel as IHelpSupport;
				if(helpSupport != null)
					return helpSupport.HelpID;

				return 0;
			}
		}

		#endregion IHelpSupport Members

		private void mHelpButton_Click(object sender, EventArgs e)
		{
			DisplayHelpTopic();
		}

		private void DisplayHelpTopic()
		{
			// Uses the panel's engine together with the HelpID forwarded above.
			TSHelpManager.DisplayHelpTopic(mStepSettingsPanel.Engine, HelpID);
		}
	}
}
