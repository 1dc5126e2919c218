namespace AnalyzerUI
{
    partial class ProjectRuleSettingsDialog
    {
        /// <summary>
        /// Designer variable used to keep track of non-visual components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.mOKButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mSettingsDragon = new DragonNet.WndPropertyPanel();
            this.SuspendLayout();
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(133, 242);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 8;
            this.mOKButton.Text = "OK_BUTTON";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(214, 242);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 7;
            this.mCancelButton.Text = "CANCEL_BUTTON";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mSettingsDragon
            // 
            this.mSettingsDragon.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSettingsDragon.BackColor = System.Drawing.SystemColors.Window;
            this.mSettingsDragon.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mSettingsDragon.Location = new System.Drawing.Point(12, 12);
            this.mSettingsDragon.Name = "mSettingsDragon";
            this.mSettingsDragon.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mSettingsDragon.Size = new System.Drawing.Size(277, 224);
            this.mSettingsDragon.TabIndex = 9;
            // 
            // ProjectRuleSettingsDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(301, 277);
            this.Controls.Add(this.mSettingsDragon);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mCancelButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 261);
            this.Name = "ProjectRuleSettingsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PROJECT_RULE_SETTINGS_DIALOG_TITLE";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ProjectRuleSettingsDialog_HelpRequested);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Button mOKButton;
        private System.Windows.Forms.Button mCancelButton;
        private DragonNet.WndPropertyPanel mSettingsDragon;
    }
}
