/*
 * Step settings panel that hosts a WriteRecordUserControl. It forwards initialization, content
 * refreshes and appearance refreshes to that control.
 */
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Summary description for WriteRecordSettingsPanel.
	/// </summary>
    public partial class WriteRecordSettingsPanel : StepSettingsPanel
    {
        public WriteRecordSettingsPanel()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The base panel is initialized before the user control, which receives this panel.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
            mWriteRecordUserControl.Initialize(this);
		}

		/// <summary>
		/// The base RefreshContents is not called. The refresh reason is passed straight to the
		/// user control.
		/// </summary>
		protected override void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
		{
			mWriteRecordUserControl.RefreshContents(refreshReason);
		}

		public override void RefreshAppearance()
		{
			base.RefreshAppearance();
            mWriteRecordUserControl.RefreshAppearance();
		}

        /// <summary>
        /// Disposes the designer container only when disposing is true, then lets the base release
        /// the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
