namespace NationalInstruments.TestStand.SeqEdit4.SeqEditSupport
{
    partial class ExportSweepTestVectorsToCSVProgressDialog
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mExportParameterValuesProgressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // mExportParameterValuesProgressBar
            // 
            this.mExportParameterValuesProgressBar.Location = new System.Drawing.Point(12, 12);
            this.mExportParameterValuesProgressBar.Name = "mExportParameterValuesProgressBar";
            this.mExportParameterValuesProgressBar.Size = new System.Drawing.Size(441, 23);
            this.mExportParameterValuesProgressBar.TabIndex = 0;
            // 
            // mCancelButton
            // 
            this.mCancelButton.Location = new System.Drawing.Point(380, 43);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(73, 21);
            this.mCancelButton.TabIndex = 1;
            this.mCancelButton.Text = "EXPORT_CANCEL_BUTTON";
            this.mCancelButton.UseVisualStyleBackColor = true;
            this.mCancelButton.Click += new System.EventHandler(this.mCancelButton_Click);
            // 
            // ExportTestVectorsToCSVProgressDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(465, 76);
            this.ControlBox = false;
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mExportParameterValuesProgressBar);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportTestVectorsToCSVProgressDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EXPORT_TEST_VECTORS_TO_CSV_PROGRESS_DIALOG";
            this.Shown += new System.EventHandler(this.ExportTestVectorsToCSVProgressDialog_Shown);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.ProgressBar mExportParameterValuesProgressBar;
    }
}
