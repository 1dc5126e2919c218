using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.SeqEditSupport
{
    partial class FloatingErrorList
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.DataGridView mErrorList;
        private System.Windows.Forms.DataGridViewImageColumn IconColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ErrorMessageColumn;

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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.mErrorList = new System.Windows.Forms.DataGridView();
            this.IconColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.ErrorMessageColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.mErrorList)).BeginInit();
            this.SuspendLayout();
            //
            // mErrorList
            //
            this.mErrorList.AllowUserToAddRows = false;
            this.mErrorList.AllowUserToDeleteRows = false;
            this.mErrorList.AllowUserToResizeColumns = false;
            this.mErrorList.AllowUserToResizeRows = false;
            this.mErrorList.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.DisplayedCellsExceptHeaders;
            this.mErrorList.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.mErrorList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mErrorList.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.SingleHorizontal;
            this.mErrorList.ColumnHeadersVisible = false;
            this.mErrorList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IconColumn,
            this.ErrorMessageColumn});
            this.mErrorList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mErrorList.GridColor = System.Drawing.SystemColors.ButtonFace;
            this.mErrorList.Location = new System.Drawing.Point(0, 0);
            this.mErrorList.Margin = new System.Windows.Forms.Padding(0);
            this.mErrorList.MultiSelect = false;
            this.mErrorList.Name = "mErrorList";
            this.mErrorList.ReadOnly = true;
            this.mErrorList.RowHeadersVisible = false;
            this.mErrorList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.mErrorList.Size = new System.Drawing.Size(390, 200);
            this.mErrorList.TabIndex = 0;
            this.mErrorList.Click += new System.EventHandler(this.ErrorList_Click);
            this.mErrorList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ErrorList_KeyDown);
            //
            // IconColumn
            //
            this.IconColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IconColumn.HeaderText = "";
            this.IconColumn.Name = "IconColumn";
            this.IconColumn.ReadOnly = true;
            this.IconColumn.Width = 22;
            //
            // ErrorMessageColumn
            //
            this.ErrorMessageColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.ErrorMessageColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.ErrorMessageColumn.HeaderText = "";
            this.ErrorMessageColumn.Name = "ErrorMessageColumn";
            this.ErrorMessageColumn.ReadOnly = true;
            //
            // FloatingErrorList
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(390, 200);
            this.Controls.Add(this.mErrorList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FloatingErrorList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FloatingErrorList";
            this.Deactivate += new System.EventHandler(this.FloatingErrorList_Deactivate);
            this.VisibleChanged += new System.EventHandler(this.FloatingErrorList_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.mErrorList)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
