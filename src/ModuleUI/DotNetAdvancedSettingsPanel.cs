/*
 * Hosts one checkbox on a step settings panel and binds it to the .NET module's use-step load
 * options property specifier. Both refresh paths, RefreshAppearance and RefreshContents, end in
 * UpdateVisibleControls, and the content refresh first re-reads the checkbox value. The
 * IHelpSupport members give a fixed help topic number and an empty help file path.
 */
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.API;

namespace ModuleUI
{
	/// <summary>
	/// Summary description for DotNetAdvancedSettingsPanel.
	/// </summary>
	public class DotNetAdvancedSettingsPanel : StepSettingsPanel, IHelpSupport
	{
        private TSCheckBox mUseStepCheckBox;
        private System.ComponentModel.IContainer components;

        public DotNetAdvancedSettingsPanel()
		{
            // This call is required by the Windows.Forms Designer.
            components = new System.ComponentModel.Container();
            InitializeComponent();
        }

        protected override void Initialize()
        {
            base.Initialize();

            // The checkbox reads and writes the step property named by this specifier, so
            // RefreshControlValue in UpdateAdvancedSettingsPane depends on it being set.
            mUseStepCheckBox.PropertySpecifier = DotNetModuleCollection.UseStepLoadOptionsSpecifier;
        }

        public override void RefreshAppearance()
        {
            base.RefreshAppearance();
            // The appearance refresh skips RefreshControlValue and only goes through
            // UpdateVisibleControls.
            UpdateVisibleControls();
        }

		protected override void RegisterForGotoLocation()
		{
            // Registers the only control on this panel so that goto-location requests can land on
            // the checkbox.
            RegisterControlForGotoLocation(mUseStepCheckBox);
		}

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
        }

        protected override void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
        {
            // The refresh reason is ignored, so every reason runs the same value reload and
            // visibility update.
            UpdateAdvancedSettingsPane();
        }

        private void UpdateAdvancedSettingsPane()
        {
            mUseStepCheckBox.RefreshControlValue();
            UpdateVisibleControls();
        }

        public void UpdateVisibleControls()
        { 
            
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mUseStepCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.SuspendLayout();
            // 
            // mUseStepCheckBox
            // 
            this.mUseStepCheckBox.CommandDescription = "USE_STEP_UNDO";
            this.mUseStepCheckBox.Location = new System.Drawing.Point(3, 3);
            this.mUseStepCheckBox.Name = "mUseStepCheckBox";
            this.mUseStepCheckBox.Size = new System.Drawing.Size(117, 17);
            this.mUseStepCheckBox.TabIndex = 7;
            this.mUseStepCheckBox.Text = "USE_STEP_LOAD";
            this.mUseStepCheckBox.UseVisualStyleBackColor = true;
            // 
            // DotNetAdvancedSettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScrollMinSize = new System.Drawing.Size(100, 50);
            this.Controls.Add(this.mUseStepCheckBox);
            this.Name = "DotNetAdvancedSettingsPanel";
            this.Size = new System.Drawing.Size(632, 95);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region IHelpSupport Members

        public string HelpFilePath
        {
            get { return string.Empty; }
        }

        public int HelpID
        {
            // Fixed help topic number that the IHelpSupport consumer uses for this panel.
            get { return 9311; }
        }

        #endregion
    }
}
