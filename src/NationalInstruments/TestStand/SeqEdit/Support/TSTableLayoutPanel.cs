using System.Windows.Forms;
using System.ComponentModel;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Table layout panel with double buffering; its components container is disposed together with
	/// the panel.
	/// </summary>
	public class TSTableLayoutPanel : TableLayoutPanel
	{
		private System.ComponentModel.IContainer components = null;

		public TSTableLayoutPanel()
		{
			DoubleBuffered = true;
			InitializeComponent();
		}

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
		/// Required method for Designer support -do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
