using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
	/// <summary>
	/// Summary description for LVHelpUndockedPanel.
	/// </summary>
	public class LVHelpUndockedPanel : StepSettingsPanel, IHelpSupport
	{
		private LVHelpPaneCtrl mLVHelpPaneCtrl;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		public LVHelpUndockedPanel()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.mLVHelpPaneCtrl.DrawResizeRectangle = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(LVHelpUndockedPanel));
			this.mLVHelpPaneCtrl = new LVHelpPaneCtrl();
			this.SuspendLayout();
			// 
			// mLVHelpPaneCtrl
			// 
			this.mLVHelpPaneCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mLVHelpPaneCtrl.Location = new System.Drawing.Point(0, 0);
			this.mLVHelpPaneCtrl.Name = "mLVHelpPaneCtrl";
			this.mLVHelpPaneCtrl.Size = new System.Drawing.Size(208, 310);
			this.mLVHelpPaneCtrl.TabIndex = 0;
			// 
			// LVHelpUndockedPanel
			// 
			this.ClientSize = new System.Drawing.Size(208, 310);
			this.Controls.Add(this.mLVHelpPaneCtrl);
			this.Name = "LVHelpUndockedPanel";
			this.Text = "LVHelpUndockedPanel";
			this.ResumeLayout(false);

		}
		#endregion

		protected override void Initialize()
		{
			base.Initialize ();
			// The owning settings panel is assumed to be a StepLVModuleSettingsCtrl; the cast
			// throws otherwise.
			StepLVModuleSettingsCtrl owningSettingsCtrl = (StepLVModuleSettingsCtrl)this.StepSettingsForm.OwningSettingsPanel;
			// The pane draws nothing until this supplies the font and translated messages.
			mLVHelpPaneCtrl.Initialize(owningSettingsCtrl.Translator, Font);
		}

		protected override void RegisterForGotoLocation()
		{
			// Goto-location requests for the VI description property focus the help pane, which
			// displays that description.
			RegisterControlForGotoLocation(
				"TS.SData.ViCall.VIDescription", PropertyObjectElements.PropObjElement_Value, 
				mLVHelpPaneCtrl);
		}


		//Interface methods for IHelpSupport
		public LVHelpPaneCtrl HelpPane
		{
			get
			{
				return mLVHelpPaneCtrl;
			}
		}
		public string HelpFilePath
		{
			get
			{
				// An empty path is returned; only the help ID is supplied by this window.
				return String.Empty;
			}
		}
		public int HelpID
		{
			get
			{
				return 9314;										
			}
		}
	}
}
