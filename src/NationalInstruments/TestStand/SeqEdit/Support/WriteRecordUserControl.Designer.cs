using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
    /// Editing panel for the Write Record step type settings.
	/// </summary>
	public partial class WriteRecordUserControl : SeqEditUserControl
	{
		private System.ComponentModel.IContainer components;
		private TSLabel mFieldMappingLabel;
		private TSExprTextBox mFieldMappingExprEdit;
		private TSLabel mRecordLabel;
		private TSExprTextBox mRecordExprEdit;
		private TSLabel mOutputRecordStreamLabel;
		private TSExprTextBox mOutputRecordStreamExprEdit;
		private System.Windows.Forms.ToolTip mOutputRecordStreamLabelToolTip;
		private System.Windows.Forms.ToolTip mRecordLabelToolTip;
		private System.Windows.Forms.ToolTip mFieldMappingLabelToolTip;

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WriteRecordUserControl));
            mOutputRecordStreamLabelToolTip = new System.Windows.Forms.ToolTip(components);
            mFieldMappingLabel = new TSLabel();
            mFieldMappingExprEdit = new TSExprTextBox();
            mRecordLabel = new TSLabel();
            mRecordExprEdit = new TSExprTextBox();
            mOutputRecordStreamLabel = new TSLabel();
            mOutputRecordStreamExprEdit = new TSExprTextBox();
            mRecordLabelToolTip = new System.Windows.Forms.ToolTip(components);
            mFieldMappingLabelToolTip = new System.Windows.Forms.ToolTip(components);
            ((System.ComponentModel.ISupportInitialize)(mFieldMappingExprEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(mRecordExprEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(mOutputRecordStreamExprEdit)).BeginInit();
            SuspendLayout();
            // 
            // mOutputRecordStreamLabelToolTip
            // 
            mOutputRecordStreamLabelToolTip.AutoPopDelay = 10000;
            mOutputRecordStreamLabelToolTip.InitialDelay = 500;
            mOutputRecordStreamLabelToolTip.ReshowDelay = 100;
            // 
            // mFieldMappingLabel
            // 
            mFieldMappingLabel.Location = new System.Drawing.Point(3, 67);
            mFieldMappingLabel.Name = "mFieldMappingLabel";
            mFieldMappingLabel.Size = new System.Drawing.Size(92, 13);
            mFieldMappingLabel.TabIndex = 35;
            mFieldMappingLabel.Text = "FIELD_MAPPING";
            // 
            // mFieldMappingExprEdit
            // 
            mFieldMappingExprEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            mFieldMappingExprEdit.CommandDescription = "EDIT_FIELD_MAPPING";
            mFieldMappingExprEdit.Location = new System.Drawing.Point(182, 72);
            mFieldMappingExprEdit.Name = "mFieldMappingExprEdit";
            mFieldMappingExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mFieldMappingExprEdit.OcxState")));
            mFieldMappingExprEdit.Size = new System.Drawing.Size(319, 19);
            mFieldMappingExprEdit.TabIndex = 36;
            // 
            // mRecordLabel
            // 
            mRecordLabel.Location = new System.Drawing.Point(3, 46);
            mRecordLabel.Name = "mRecordLabel";
            mRecordLabel.Size = new System.Drawing.Size(53, 13);
            mRecordLabel.TabIndex = 33;
            mRecordLabel.Text = "RECORD";
            // 
            // mRecordExprEdit
            // 
            mRecordExprEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            mRecordExprEdit.CommandDescription = "EDIT_RECORD";
            mRecordExprEdit.Location = new System.Drawing.Point(182, 44);
            mRecordExprEdit.Name = "mRecordExprEdit";
            mRecordExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mRecordExprEdit.OcxState")));
            mRecordExprEdit.Size = new System.Drawing.Size(319, 19);
            mRecordExprEdit.TabIndex = 34;
            // 
            // mOutputRecordStreamLabel
            // 
            mOutputRecordStreamLabel.Location = new System.Drawing.Point(3, 13);
            mOutputRecordStreamLabel.Name = "mOutputRecordStreamLabel";
            mOutputRecordStreamLabel.Size = new System.Drawing.Size(155, 13);
            mOutputRecordStreamLabel.TabIndex = 31;
            mOutputRecordStreamLabel.Text = "OUTPUT_RECORD_STREAM";
            // 
            // mOutputRecordStreamExprEdit
            // 
            mOutputRecordStreamExprEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            mOutputRecordStreamExprEdit.CommandDescription = "EDIT_OUTPUT_RECORD_STREAM";
            mOutputRecordStreamExprEdit.Location = new System.Drawing.Point(182, 16);
            mOutputRecordStreamExprEdit.Name = "mOutputRecordStreamExprEdit";
            mOutputRecordStreamExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mOutputRecordStreamExprEdit.OcxState")));
            mOutputRecordStreamExprEdit.Size = new System.Drawing.Size(319, 19);
            mOutputRecordStreamExprEdit.TabIndex = 32;
            // 
            // WriteRecordUserControl
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            AutoScroll = true;
            BackColor = System.Drawing.SystemColors.ControlLightLight;
            Controls.Add(mFieldMappingLabel);
            Controls.Add(mFieldMappingExprEdit);
            Controls.Add(mRecordLabel);
            Controls.Add(mRecordExprEdit);
            Controls.Add(mOutputRecordStreamLabel);
            Controls.Add(mOutputRecordStreamExprEdit);
            Name = "WriteRecordUserControl";
            Size = new System.Drawing.Size(507, 98);
            ((System.ComponentModel.ISupportInitialize)(mFieldMappingExprEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(mRecordExprEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(mOutputRecordStreamExprEdit)).EndInit();
            ResumeLayout(false);
            PerformLayout();
		}
		#endregion
	}
}
