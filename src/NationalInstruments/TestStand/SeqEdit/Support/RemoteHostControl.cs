/*
 * A user control for entering a remote host name, either as a literal string or as an expression,
 * in a TSExprTextBox paired with a check box that picks the mode. The constructor makes sure the
 * text box has a browse button of kind ID_BROWSE_FOR_COMPUTER. RefreshContents binds the text box
 * to a property context, reloads both controls' values and then calls UpdateControls.
 * UpdateControls also runs whenever the check box commits a value, and it sets the text type and
 * shows the browse button only in literal mode. Clicking that button opens a computer browser
 * seeded with the current text and writes back the chosen name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.TSDotNetUIControls;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// User Control Class for Remote Host
	/// </summary>
	public class RemoteHostControl : System.Windows.Forms.UserControl
	{
		// Command bits
		private const int ID_BROWSE_FOR_COMPUTER = 1000;

		private TSExprTextBox mRemoteHostExprTextBox;
		private TSCheckBox mSpecifyByExprCheckBox;
		private System.ComponentModel.Container components;

		/// <summary>
		/// Control Constructor 
		/// </summary>
		public RemoteHostControl()
		{
			// SupportsTransparentBackColor must be set before InitializeComponent assigns
			// Color.Transparent to BackColor, because WinForms rejects a transparent back color on
			// a control without that style.
			this.DoubleBuffered = true;
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			// This must run before the button lookup below, since it creates
			// mRemoteHostExprTextBox.
			InitializeComponent();
			// The browse button comes with the designer's control state (OcxState), which is not read here.
			if (mRemoteHostExprTextBox.Buttons.GetItem(ID_BROWSE_FOR_COMPUTER, SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByKind) == null)
				mRemoteHostExprTextBox.Buttons.Insert(-1, ID_BROWSE_FOR_COMPUTER);
		}
		// RemoteHostControl

		#region Component Designer generated code
		/// <summary>
		/// Dispose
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

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NationalInstruments.TestStand.SeqEdit.Support.RemoteHostControl));
			this.mRemoteHostExprTextBox = new TSExprTextBox();
			this.mSpecifyByExprCheckBox = new TSCheckBox();
			((System.ComponentModel.ISupportInitialize)(this.mRemoteHostExprTextBox)).BeginInit();
			this.SuspendLayout();
			// 
			// mRemoteHostExprTextBox
			// 
			this.mRemoteHostExprTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mRemoteHostExprTextBox.CommandDescription = "EDIT_HOSTNAME";
			this.mRemoteHostExprTextBox.Location = new System.Drawing.Point(4, 4);
			this.mRemoteHostExprTextBox.Name = "mRemoteHostExprTextBox";
			this.mRemoteHostExprTextBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mRemoteHostExprTextBox.OcxState")));
			this.mRemoteHostExprTextBox.Size = new System.Drawing.Size(384, 19);
			this.mRemoteHostExprTextBox.TabIndex = 0;
			this.mRemoteHostExprTextBox.ButtonClick += new NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_ButtonClickEventHandler(this.mRemoteHostExprTextBox_ButtonClick);
			// 
			// mSpecifyByExprCheckBox
			// 
			this.mSpecifyByExprCheckBox.CommandDescription = "CHANGE_SPECIFY_HOST_BY_EXPRESSION";
			this.mSpecifyByExprCheckBox.Location = new System.Drawing.Point(4, 32);
			this.mSpecifyByExprCheckBox.Name = "mSpecifyByExprCheckBox";
			this.mSpecifyByExprCheckBox.Size = new System.Drawing.Size(201, 17);
			this.mSpecifyByExprCheckBox.TabIndex = 1;
			this.mSpecifyByExprCheckBox.Text = "SPECIFY_HOST_BY_EXPRESSION";
			this.mSpecifyByExprCheckBox.UseVisualStyleBackColor = true;
			this.mSpecifyByExprCheckBox.CommittedValue += new EventHandler(mSpecifyByExprCheckBox_CommittedValue);
			// 
			// RemoteHostControl
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.mSpecifyByExprCheckBox);
			this.Controls.Add(this.mRemoteHostExprTextBox);
			this.Name = "RemoteHostControl";
			this.Size = new System.Drawing.Size(392, 52);
			((System.ComponentModel.ISupportInitialize)(this.mRemoteHostExprTextBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region Public Control Properties
		/// <summary>
		/// The 'new' modifier hides Control.Enabled, so this setter only runs when the control is
		/// reached through a RemoteHostControl reference; it pushes the value to both child
		/// controls explicitly.
		/// </summary>
		public new bool Enabled
		{
			get
			{
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
				this.RemoteHostExprTextBox.Enabled = value;
				this.SpecifyByExprCheckBox.Enabled = value;
			}
		}

		/// <summary>
		///  The TSExprTextBox used to display and edit the host name or host name expression.
		/// </summary>
		public TSExprTextBox RemoteHostExprTextBox
		{
			get
			{
				return this.mRemoteHostExprTextBox;
			}
		}

		/// <summary>
		///  The check box used to determine whether the host name is literal or expression-based.
		/// </summary>
		public TSCheckBox SpecifyByExprCheckBox
		{
			get
			{
				return this.mSpecifyByExprCheckBox;
			}
		}
		#endregion

		/// <summary>
		/// The context is assigned before the values are refreshed so the text box reads against
		/// it, and the check box is refreshed before UpdateControls so the text type follows the
		/// stored check state.
		/// </summary>
		public void RefreshContents(PropertyObject context)
		{
			this.mRemoteHostExprTextBox.Context = context;
			this.mSpecifyByExprCheckBox.RefreshControlValue();
			this.mRemoteHostExprTextBox.RefreshControlValue();
			UpdateControls();
		}

		private void UpdateControls()
		{
			bool specifyByExpression = this.mSpecifyByExprCheckBox.CheckState == System.Windows.Forms.CheckState.Checked;

			// GetItem relies on the constructor having inserted the browse button; the button is
			// hidden while the text type changes and is shown again afterwards.
			this.mRemoteHostExprTextBox.Buttons.GetItem(ID_BROWSE_FOR_COMPUTER, SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByKind).Visible = false;
			// Only Checked selects expression text; Unchecked and Indeterminate both give a plain
			// string.
			this.mRemoteHostExprTextBox.TextType = specifyByExpression ? TextTypes.TextTypeExpression : TextTypes.TextTypeString;
			this.mRemoteHostExprTextBox.Buttons.GetItem(ID_BROWSE_FOR_COMPUTER, SpecifyExpressionEditButton.SpecifyExpressionEditButton_ByKind).Visible = !specifyByExpression;
		}

		#region Control Event Handlers
		private void mSpecifyByExprCheckBox_CommittedValue(object sender, EventArgs e)
		{
			UpdateControls();
		}

		private void mRemoteHostExprTextBox_ButtonClick(object sender, NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_ButtonClickEvent e)
		{
			// Buttons of any other kind are ignored here.
			if (e.btn.Kind == ID_BROWSE_FOR_COMPUTER)
			{
				string hostname = this.mRemoteHostExprTextBox.Text;

				// The hostname is passed by ref, and the text box is updated only when the dialog
				// reports success, so a cancelled browse leaves the text unchanged.
				if (MiscUtil.DisplayBrowserForComputerDialog(this, ref hostname))
				{
					this.mRemoteHostExprTextBox.SetControlValue(hostname);
				}
			}
		}
		#endregion
	}
}
