/*
 * Provides a double-buffered panel that redraws on resize, accepts transparent back colors and
 * hosts a TSButtonToolTip. Its border is drawn by a BorderRenderer whose mode is switched through
 * ThemedBorder. Dispose releases both the tooltip's container and the border renderer.
 */
using NationalInstruments.TestStand.TSUtils.ThemeServices;
using NationalInstruments.TestStand.TSUtils;
using System.Windows.Forms;
using System.ComponentModel;
using NationalInstruments.TestStand.Interop.UI.AxControls;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Custom panel with double buffered painting and support for themed border
	/// </summary>
	public class TSPanel : Panel
	{
		private BorderRenderer mBorder;

		public TSPanel()
		{
			this.DoubleBuffered = true;
			var aut = true;
			SetStyle(ControlStyles.ResizeRedraw, aut);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			InitializeComponent();

			// The renderer starts with no rendering, so ThemedBorder reads false until it is set.
			mBorder = new BorderRenderer(this, RenderOptions.NoRendering, aut);
		}

		[Browsable(true)]
		[DefaultValue(false)]
		public bool ThemedBorder
		{
			get { return mBorder.RenderOptions == RenderOptions.ThemedOnly; }
			// Clearing ThemedBorder selects standard rendering, not the initial no-rendering mode.
			set { mBorder.RenderOptions = value ? RenderOptions.ThemedOnly : RenderOptions.StandardOnly; }
		}

		private System.ComponentModel.IContainer components = null;

		#region ToolTip

		private TSButtonToolTip mButtonToolTip;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mButtonToolTip = new NationalInstruments.TestStand.SeqEdit.Support.TSButtonToolTip(this.components);
			this.SuspendLayout();
			//
			// mButtonToolTip
			// 
			this.mButtonToolTip.ContainerControl = this;
			this.ResumeLayout(false);
		}
		#endregion
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			mBorder.Dispose();
			base.Dispose(disposing);
		}
	}
}
