namespace AnalyzerUI.RuleEditor
{
    partial class ExportToFileDialog
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.mExportButton = new System.Windows.Forms.Button();
            this.mCloseButton = new System.Windows.Forms.Button();
            this.mLabel = new System.Windows.Forms.Label();
            this.mExportListDragon = new DragonNet.WndPropertyPanel();
            this.SuspendLayout();
            // 
            // mExportButton
            // 
            this.mExportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mExportButton.Location = new System.Drawing.Point(313, 339);
            this.mExportButton.Name = "mExportButton";
            this.mExportButton.Size = new System.Drawing.Size(75, 23);
            this.mExportButton.TabIndex = 4;
            this.mExportButton.Text = "EXPORT_BUTTON";
            this.mExportButton.UseVisualStyleBackColor = true;
            this.mExportButton.Click += new System.EventHandler(this.mExportButton_Click);
            // 
            // mCloseButton
            // 
            this.mCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCloseButton.Location = new System.Drawing.Point(394, 339);
            this.mCloseButton.Name = "mCloseButton";
            this.mCloseButton.Size = new System.Drawing.Size(75, 23);
            this.mCloseButton.TabIndex = 5;
            this.mCloseButton.Text = "CLOSE_BUTTON";
            this.mCloseButton.UseVisualStyleBackColor = true;
            // 
            // mLabel
            // 
            this.mLabel.AutoSize = true;
            this.mLabel.Location = new System.Drawing.Point(12, 9);
            this.mLabel.Name = "mLabel";
            this.mLabel.Size = new System.Drawing.Size(197, 13);
            this.mLabel.TabIndex = 10;
            this.mLabel.Text = "SELECT_ITEMS_TO_EXPORT_LABEL";
            // 
            // mExportListDragon
            // 
            this.mExportListDragon.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mExportListDragon.AutoSizeFirstColumn = true;
            this.mExportListDragon.BackColor = System.Drawing.SystemColors.Window;
            this.mExportListDragon.Location = new System.Drawing.Point(12, 25);
            this.mExportListDragon.Name = "mExportListDragon";
            this.mExportListDragon.ReduceRowPadding = true;
            this.mExportListDragon.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mExportListDragon.Size = new System.Drawing.Size(457, 308);
            this.mExportListDragon.TabIndex = 1;
            // 
            // ExportToFileDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CancelButton = this.mCloseButton;
            this.ClientSize = new System.Drawing.Size(481, 374);
            this.Controls.Add(this.mLabel);
            this.Controls.Add(this.mExportListDragon);
            this.Controls.Add(this.mExportButton);
            this.Controls.Add(this.mCloseButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(282, 275);
            this.Name = "ExportToFileDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EXPORT_TO_FILE_DIALOG_TITLE";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ExportToFileDialog_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button mExportButton;
        private System.Windows.Forms.Button mCloseButton;
        private DragonNet.WndPropertyPanel mExportListDragon;
        private System.Windows.Forms.Label mLabel;
    }
}
