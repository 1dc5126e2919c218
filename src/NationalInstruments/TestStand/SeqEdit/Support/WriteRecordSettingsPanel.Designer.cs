using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Summary description for WriteRecordSettingsPanel.
	/// </summary>
    public partial class WriteRecordSettingsPanel : StepSettingsPanel
	{
		private System.ComponentModel.IContainer components;
		private WriteRecordUserControl mWriteRecordUserControl;

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			mWriteRecordUserControl = new WriteRecordUserControl();
			SuspendLayout();
			// 
			// mWriteRecordUserControl
			// 
			mWriteRecordUserControl.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
			mWriteRecordUserControl.AutoScroll = true;
            mWriteRecordUserControl.BackColor = System.Drawing.SystemColors.ControlLightLight;
            mWriteRecordUserControl.Location = new System.Drawing.Point(0, 0);
			mWriteRecordUserControl.Name = "mWriteRecordUserControl";
			mWriteRecordUserControl.Size = new Size(507, 98);
			mWriteRecordUserControl.TabIndex = 0;
			// 
			// WriteRecordSettingsPanel
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			AutoScroll = false;
			Controls.Add(mWriteRecordUserControl);
			MinimumSize = new Size(507, 98);
			Name = "WriteRecordSettingsPanel";
			ResourceStringCategory = "";
			Size = new Size(507, 98);
			ResumeLayout(false);
		}
		#endregion
	}
}
