namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Panel containing the UI for setting a PathInput step's properties.
	/// </summary>
	public class PathInputStepTypeSettingsPanel : StepSettingsPanel
	{
		private System.ComponentModel.IContainer components = null;

		public PathInputStepTypeSettingsPanel()
		{
			InitializeComponent();
		}

		#region Initialize and Refresh

		protected override void Initialize()
		{
			base.Initialize();
			mPathInputStepTypeUserControl.Initialize(this);
		}

		protected override void RefreshContents(RefreshReasons refreshReason)
		{
			mPathInputStepTypeUserControl.RefreshContents(refreshReason);
		}

		public override void RefreshAppearance()
		{
			base.RefreshAppearance();
			mPathInputStepTypeUserControl.RefreshAppearance();
		}

		#endregion

		#region Component Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mPathInputStepTypeUserControl = new PathInputStepTypeUserControl();
			this.SuspendLayout();
			// 
			// mPathInputStepTypeUserControl
			// 
			this.mPathInputStepTypeUserControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.mPathInputStepTypeUserControl.AutoScroll = true;
			this.mPathInputStepTypeUserControl.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.mPathInputStepTypeUserControl.Location = new System.Drawing.Point(0, 0);
			this.mPathInputStepTypeUserControl.MinimumSize = new System.Drawing.Size(414, 105);
			this.mPathInputStepTypeUserControl.Name = "mPathInputStepTypeUserControl";
			this.mPathInputStepTypeUserControl.Size = new System.Drawing.Size(914, 281);
			this.mPathInputStepTypeUserControl.TabIndex = 0;
			// 
			// PathInputStepTypeSettingsPanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.mPathInputStepTypeUserControl);
			this.MinimumSize = new System.Drawing.Size(414, 105);
			this.Name = "PathInputStepTypeSettingsPanel";
			this.Size = new System.Drawing.Size(915, 281);
			this.ResumeLayout(false);
		}

		private PathInputStepTypeUserControl mPathInputStepTypeUserControl;

		#endregion
	}
}
