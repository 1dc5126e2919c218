namespace NationalInstruments.TestStand.IOConfigurationUI
{
    partial class IOConfigurationSettingsDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mHelpButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mOKButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mCancelButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mPluginsListCtrl = new DragonNet.WndPropertyPanel();
            this.mIOConfigEditorLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.SuspendLayout();
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.FlatAppearance.BorderSize = 1;
            this.mHelpButton.Location = new System.Drawing.Point(14, 463);
            this.mHelpButton.Margin = new System.Windows.Forms.Padding(6);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(150, 44);
            this.mHelpButton.TabIndex = 5;
            this.mHelpButton.Text = "HELP";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.FlatAppearance.BorderSize = 1;
            this.mOKButton.Location = new System.Drawing.Point(806, 463);
            this.mOKButton.Margin = new System.Windows.Forms.Padding(6);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(150, 44);
            this.mOKButton.TabIndex = 3;
            this.mOKButton.Text = "OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.FlatAppearance.BorderSize = 1;
            this.mCancelButton.Location = new System.Drawing.Point(968, 463);
            this.mCancelButton.Margin = new System.Windows.Forms.Padding(6);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(150, 44);
            this.mCancelButton.TabIndex = 4;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mPluginsListCtrl
            // 
            this.mPluginsListCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPluginsListCtrl.AutomaticStateHandling = false;
            this.mPluginsListCtrl.BackColor = System.Drawing.SystemColors.Window;
            this.mPluginsListCtrl.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mPluginsListCtrl.HierarchicalView = false;
            this.mPluginsListCtrl.Location = new System.Drawing.Point(14, 44);
            this.mPluginsListCtrl.Margin = new System.Windows.Forms.Padding(6);
            this.mPluginsListCtrl.Name = "mPluginsListCtrl";
            this.mPluginsListCtrl.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mPluginsListCtrl.Size = new System.Drawing.Size(1104, 382);
            this.mPluginsListCtrl.TabIndex = 1;
            this.mPluginsListCtrl.SelectedRowChanged += new DragonNet.SelectionChangeEventHandler(this.mPluginsListCtrl_SelectedRowChanged);
            // 
            // mIOConfigEditorLabel
            // 
            this.mIOConfigEditorLabel.Location = new System.Drawing.Point(8, 10);
            this.mIOConfigEditorLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.mIOConfigEditorLabel.Name = "mIOConfigEditorLabel";
            this.mIOConfigEditorLabel.Size = new System.Drawing.Size(229, 25);
            this.mIOConfigEditorLabel.TabIndex = 0;
            this.mIOConfigEditorLabel.Text = "IO_CONFIG_EDITORS";
            // 
            // IOConfigurationSettingsDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(1132, 520);
            this.Controls.Add(this.mIOConfigEditorLabel);
            this.Controls.Add(this.mPluginsListCtrl);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mHelpButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IOConfigurationSettingsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IOCONFIG_SETTINGS_DIALOG";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.IOConfigurationSettingsDialog_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mHelpButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mOKButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mCancelButton;
        private DragonNet.WndPropertyPanel mPluginsListCtrl;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mIOConfigEditorLabel;
    }
}
