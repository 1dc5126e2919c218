namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    partial class PropertyLoaderPluginSpecificOptions
    {
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mPluginSpecificOptionSummaryValLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mPluginSpecificOptionSummaryLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mHelpButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mPluginSpecificOptionLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mPluginSpecificOptions = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.SuspendLayout();
            // 
            // mPluginSpecificOptionSummaryValLabel
            // 
            this.mPluginSpecificOptionSummaryValLabel.Location = new System.Drawing.Point(17, 92);
            this.mPluginSpecificOptionSummaryValLabel.Name = "mPluginSpecificOptionSummaryValLabel";
            this.mPluginSpecificOptionSummaryValLabel.Size = new System.Drawing.Size(234, 13);
            this.mPluginSpecificOptionSummaryValLabel.TabIndex = 5;
            this.mPluginSpecificOptionSummaryValLabel.Text = "PLUGIN_SPECIFIC_OPTION_SUMMARY_VAL";
            // 
            // mPluginSpecificOptionSummaryLabel
            // 
            this.mPluginSpecificOptionSummaryLabel.Location = new System.Drawing.Point(17, 68);
            this.mPluginSpecificOptionSummaryLabel.Name = "mPluginSpecificOptionSummaryLabel";
            this.mPluginSpecificOptionSummaryLabel.Size = new System.Drawing.Size(208, 13);
            this.mPluginSpecificOptionSummaryLabel.TabIndex = 4;
            this.mPluginSpecificOptionSummaryLabel.Text = "PLUGIN_SPECIFIC_OPTION_SUMMARY";
            // 
            // mHelpButton
            // 
            this.mHelpButton.Location = new System.Drawing.Point(20, 195);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(87, 24);
            this.mHelpButton.TabIndex = 2;
            this.mHelpButton.Text = "HELP";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mPluginSpecificOptionLabel
            // 
            this.mPluginSpecificOptionLabel.Location = new System.Drawing.Point(17, 33);
            this.mPluginSpecificOptionLabel.Name = "mPluginSpecificOptionLabel";
            this.mPluginSpecificOptionLabel.Size = new System.Drawing.Size(147, 13);
            this.mPluginSpecificOptionLabel.TabIndex = 1;
            this.mPluginSpecificOptionLabel.Text = "PLUGIN_SPECIFIC_OPTION";
            // 
            // mPluginSpecificOptions
            // 
            this.mPluginSpecificOptions.Location = new System.Drawing.Point(183, 28);
            this.mPluginSpecificOptions.Name = "mPluginSpecificOptions";
            this.mPluginSpecificOptions.Size = new System.Drawing.Size(87, 24);
            this.mPluginSpecificOptions.TabIndex = 0;
            this.mPluginSpecificOptions.Text = "CONFIGURE";
            this.mPluginSpecificOptions.UseVisualStyleBackColor = true;
            this.mPluginSpecificOptions.Click += new System.EventHandler(this.mPluginSpecificOptions_Click);
            // 
            // PropertyLoaderPluginSpecificOptions
            // 
            this.Controls.Add(this.mPluginSpecificOptionSummaryValLabel);
            this.Controls.Add(this.mPluginSpecificOptionSummaryLabel);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mPluginSpecificOptionLabel);
            this.Controls.Add(this.mPluginSpecificOptions);
            this.Name = "PropertyLoaderPluginSpecificOptions";
            this.Size = new System.Drawing.Size(636, 230);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private SeqEdit.Support.TSButton mPluginSpecificOptions;
        private SeqEdit.Support.TSLabel mPluginSpecificOptionLabel;
        private SeqEdit.Support.TSButton mHelpButton;
        private SeqEdit.Support.TSLabel mPluginSpecificOptionSummaryLabel;
        private SeqEdit.Support.TSLabel mPluginSpecificOptionSummaryValLabel;
    }
}
