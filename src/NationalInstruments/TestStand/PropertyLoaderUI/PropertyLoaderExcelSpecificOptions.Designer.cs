namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    partial class PropertyLoaderExcelSpecificOptions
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyLoaderExcelSpecificOptions));
            this.mWorksheetCombobox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mWorksheetNameLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mWorksheetNameErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.mWorksheetCombobox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mWorksheetNameErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // mWorksheetCombobox
            // 
            this.mWorksheetCombobox.CommandDescription = "CHANGE_WORKSHEET_NAME";
            this.mWorksheetCombobox.Location = new System.Drawing.Point(120, 17);
            this.mWorksheetCombobox.Name = "mWorksheetCombobox";
            this.mWorksheetCombobox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mWorksheetCombobox.OcxState")));
            this.mWorksheetCombobox.Size = new System.Drawing.Size(250, 19);
            this.mWorksheetCombobox.TabIndex = 3;
            this.mWorksheetCombobox.CommittedValue += new System.EventHandler(this.mWorksheetCombobox_CommittedValue);
            this.mWorksheetCombobox.DropDown += new System.EventHandler(this.mWorksheetCombobox_DropDown);
            // 
            // mWorksheetNameLabel
            // 
            this.mWorksheetNameLabel.Location = new System.Drawing.Point(14, 19);
            this.mWorksheetNameLabel.Name = "mWorksheetNameLabel";
            this.mWorksheetNameLabel.Size = new System.Drawing.Size(114, 13);
            this.mWorksheetNameLabel.TabIndex = 2;
            this.mWorksheetNameLabel.Text = "WORKSHEET_NAME";
            // 
            // mWorksheetNameErrorProvider
            // 
            this.mWorksheetNameErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.mWorksheetNameErrorProvider.ContainerControl = this;
            // 
            // PropertyLoaderExcelSpecificOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mWorksheetCombobox);
            this.Controls.Add(this.mWorksheetNameLabel);
            this.Name = "PropertyLoaderExcelSpecificOptions";
            this.Size = new System.Drawing.Size(636, 230);
            ((System.ComponentModel.ISupportInitialize)(this.mWorksheetCombobox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mWorksheetNameErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private NationalInstruments.TestStand.SeqEdit.Support.TSComboBox mWorksheetCombobox;
        private System.Windows.Forms.ErrorProvider mWorksheetNameErrorProvider;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mWorksheetNameLabel;
    }
}
