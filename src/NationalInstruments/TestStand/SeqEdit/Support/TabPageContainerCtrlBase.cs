/*
 * Empty settings-panel base that gives a default size of 752 by 230 pixels, the same size its
 * designer method applies. It disposes its designer component container, if any, along with the
 * control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.UIControls;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using Translator = NationalInstruments.TestStand.SeqEdit.Support.Translator;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class TabPageContainerCtrlBase : StepSettingsPanel
	{
		private IContainer components;

		public TabPageContainerCtrlBase()
		{
			InitializeComponent();
		}

		protected override Size DefaultSize
		{
			get { return new Size(752, 230); }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				components?.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			SuspendLayout();
			Name = "TabPageContainerCtrlBase";
			Size = new System.Drawing.Size(752, 230);
			ResumeLayout(false);
		}
	}
}
