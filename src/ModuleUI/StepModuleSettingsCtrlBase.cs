using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace ModuleUI
{
    /// <summary>
    /// Settings UI for this step type that appears when you select a step in the sequence editor.
    /// </summary>
    public class StepModuleSettingsCtrlBase : TabPageContainerCtrlBase
    {
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Guards the one-time scaling below. OnCreateControl can run again, and each run would
        /// multiply the size again.
        /// </summary>
        private bool mOnCreateControllAlreadyCalled;

        public StepModuleSettingsCtrlBase()
        {
            // This call is required by the Windows.Forms designer.
            InitializeComponent();
        }
        protected override void OnCreateControl()
        {
            // Have to do this here instead of in the constructor because our constructor is called
            // before TestStand sets our AutoScaleDimensions and we don't know what they are.
            // We only do this (wait for TestStand to set AutoScalDimensions) the first time OnCreateControl is called, or else
            // we would just be continuously scaling every time we're asked to paint the control.
            if (!mOnCreateControllAlreadyCalled)
            {
                mOnCreateControllAlreadyCalled = true;
                // we actually want our AutoScaleMinSize set to the size at which no scrollbars should appear
                // since the scrollbars will mess up the UI when the dialog is reported to be small
                Size currentMinAutoScrollSize = this.AutoScrollMinSize;
                // For example, a minimum of 752×230 with a scale factor of 1.5×1.25 becomes
                // 1128×287, since the int cast truncates.
                currentMinAutoScrollSize.Width = (int)(currentMinAutoScrollSize.Width * this.AutoScaleFactor.Width);
                currentMinAutoScrollSize.Height = (int)(currentMinAutoScrollSize.Height * this.AutoScaleFactor.Height);
                this.AutoScrollMinSize = currentMinAutoScrollSize;
            }
            // The base call comes after the scroll size is set, so base processing sees the scaled
            // minimum.
            base.OnCreateControl();
        }

        protected override Size DefaultSize
        {
            get
            {
                // This unscaled design size is the control's default before any auto-scaling.
                return new Size(752, 230);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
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

        #region Component Designer generated code
		private void InitializeComponent()
		{
            this.Name = "StepModuleSettingsCtrlBase";
		}
		#endregion // Component Designer generated code

        protected override void Initialize()
        {
            base.Initialize();

        }

        /// <summary>
        /// Hook for derived panels when a step is inserted. It does nothing by default.
        /// </summary>
        public virtual void NotifyOfInsertStep() { }
    }
}
