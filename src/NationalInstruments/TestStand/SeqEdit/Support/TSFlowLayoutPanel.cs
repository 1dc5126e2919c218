/*
 * Provides a double-buffered, transparent flow layout panel that hosts a TSButtonToolTip, which is
 * created in an inner component container and disposed with it.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class TSFlowLayoutPanel : FlowLayoutPanel
	{
		private IContainer components = null;

		#region ToolTip

		private TSButtonToolTip mButtonToolTip;

		#endregion

		#region Construction

		public TSFlowLayoutPanel()
		{
			DoubleBuffered = true;
			InitializeComponent();
		}

		public TSFlowLayoutPanel(IContainer container)
		{
			DoubleBuffered = true;
			// Adding itself to the supplied container lets that container dispose the panel along
			// with its other components.
			container.Add(this);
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

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mButtonToolTip = new NationalInstruments.TestStand.SeqEdit.Support.TSButtonToolTip(this.components);
			this.SuspendLayout();
			//
			// mButtonToolTip
			// 
			this.mButtonToolTip.ContainerControl = this;
			//
			// TSFlowLayoutPanel
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.ResumeLayout(false);

		}
		#endregion
	}
}
