/*
 * A dialog that collects a free-text justification for ignoring analyzer messages; the constructor
 * switches to plural title and label keys when several messages are selected, and callers read
 * JustificationToIgnore after the OK button, which sets DialogResult.OK, closes it.
 */
using System.Windows.Forms;

namespace AnalyzerUI
{
	public class EditJustificationToIgnoreForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private Label mEnterJustificationLabel;
		private TextBox mJustificationTextBox;
		private Button mOKButton;

		public EditJustificationToIgnoreForm(bool multipleMessagesAreSelected)
		{
			//
			// Required for Win Form Designer support
			//
			InitializeComponent();
			// The plural keys are assigned before the LocalizeStrings call below, so that call
			// sees them instead of the singular keys set in InitializeComponent.
			if (multipleMessagesAreSelected)
			{
				this.Text = "EDIT_JUSTIFICATION_DIALOG_TITLE_MULTIPLE";
				mEnterJustificationLabel.Text = "ENTER_JUSTIFICATION_FOR_IGNORING_MULTIPLE";
			}

			Utilities.LocalizeStrings(this, "ANALYZER_EDIT_JUSTIFICATION_DIALOG");
		}

		public string JustificationToIgnore
		{
			get
			{
				// Returns the raw text box contents, possibly empty, with no trimming or
				// validation.
				return mJustificationTextBox.Text;
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mEnterJustificationLabel = new System.Windows.Forms.Label();
			this.mJustificationTextBox = new System.Windows.Forms.TextBox();
			this.mOKButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// mEnterJustificationLabel
			// 
			this.mEnterJustificationLabel.AutoSize = true;
			this.mEnterJustificationLabel.Location = new System.Drawing.Point(12, 9);
			this.mEnterJustificationLabel.Name = "mEnterJustificationLabel";
			this.mEnterJustificationLabel.Size = new System.Drawing.Size(217, 13);
			this.mEnterJustificationLabel.TabIndex = 0;
			this.mEnterJustificationLabel.Text = "ENTER_JUSTIFICATION_FOR_IGNORING";
			// 
			// mJustificationTextBox
			// 
			this.mJustificationTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mJustificationTextBox.Location = new System.Drawing.Point(12, 25);
			this.mJustificationTextBox.Name = "mJustificationTextBox";
			this.mJustificationTextBox.Size = new System.Drawing.Size(491, 20);
			this.mJustificationTextBox.TabIndex = 1;
			// 
			// mOKButton
			// 
			this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mOKButton.Location = new System.Drawing.Point(428, 54);
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.Size = new System.Drawing.Size(75, 23);
			this.mOKButton.TabIndex = 2;
			this.mOKButton.Text = "OK_BUTTON";
			this.mOKButton.UseVisualStyleBackColor = true;
			// 
			// EditJustificationToIgnoreForm
			// 
			this.AcceptButton = this.mOKButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(515, 89);
			this.Controls.Add(this.mOKButton);
			this.Controls.Add(this.mJustificationTextBox);
			this.Controls.Add(this.mEnterJustificationLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditJustificationToIgnoreForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "EDIT_JUSTIFICATION_DIALOG_TITLE";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
