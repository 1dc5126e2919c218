using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// A step settings panel whose settings all live in one user control filling the panel; the
    /// panel passes initialization and refreshes on to it, as StreamLoopSettingsPanel does.
    /// </summary>
    public abstract class UserControlStepSettingsPanel : StepSettingsPanel
    {
        private readonly SeqEditUserControl mUserControl;

        protected UserControlStepSettingsPanel(SeqEditUserControl userControl, string resourceStringCategory)
        {
            mUserControl = userControl;
            // The panel takes the control's designed size before the control fills it.
            this.Size = mUserControl.Size;
            mUserControl.Dock = DockStyle.Fill;
            mUserControl.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(mUserControl);
            this.Name = GetType().Name;
            ResourceStringCategory = resourceStringCategory;
        }

        protected override void Initialize()
        {
            base.Initialize();
            mUserControl.Initialize(this);
        }

        protected override void RefreshContents(RefreshReasons refreshReason)
        {
            mUserControl.RefreshContents(refreshReason);
        }

        public override void RefreshAppearance()
        {
            base.RefreshAppearance();
            mUserControl.RefreshAppearance();
        }
    }

    /// <summary>
    /// Settings panel of the New CSV File Input Record Stream step.
    /// </summary>
    public class NewCsvFileInputRecordStreamSettingsPanel : UserControlStepSettingsPanel
    {
        public NewCsvFileInputRecordStreamSettingsPanel()
            : base(new NewCsvFileInputRecordStreamUserControl(), "NEW_CSV_FILE_INPUT_RECORD_STREAM_STEP_TYPE")
        {
        }
    }

    /// <summary>
    /// Settings panel of the New CSV File Output Record Stream step.
    /// </summary>
    public class NewCsvFileOutputRecordStreamSettingsPanel : UserControlStepSettingsPanel
    {
        public NewCsvFileOutputRecordStreamSettingsPanel()
            : base(new NewCsvFileOutputRecordStreamUserControl(), "NEW_CSV_FILE_OUTPUT_RECORD_STREAM_STEP_TYPE")
        {
        }
    }

    /// <summary>
    /// Settings panel of a configurable (AutoProps) step. ShownInDialog tells the variables view
    /// that the panel sits in the edit dialog rather than in the step settings pane.
    /// </summary>
    public class ConfigurableStepSettingsPanel : UserControlStepSettingsPanel
    {
        public ConfigurableStepSettingsPanel()
            : base(new ConfigurableStepUserControl(), "AUTO_PROPS_STEP_SETTINGS")
        {
        }

        public bool ShownInDialog { get; set; }
    }

    /// <summary>
    /// The parameters tab of the Parametric Sweep step dialog.
    /// </summary>
    public class ParametricSweepParametersSettingsPanel : SimpleStepSettingsPanelTab
    {
        private readonly ParametricSweepParametersUserControl mParametersUserControl = new ParametricSweepParametersUserControl();

        public ParametricSweepParametersSettingsPanel()
            : base("PARAMETERS_TAB_TEXT", TSUtils.TSHelpManager.HelpIDs.STEPTYPE_SWEEP_LOOP_PARAMETERS_TAB_DLG_HELP_ID)
        {
            mParametersUserControl.Dock = DockStyle.Fill;
            mParametersUserControl.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(mParametersUserControl);
            this.Name = "ParametricSweepParametersSettingsPanel";
            this.ResourceStringCategory = "SWEEP_LOOP_STEP_TYPE";
            this.Size = new System.Drawing.Size(812, 309);
        }

        protected override void Initialize()
        {
            base.Initialize();
            mParametersUserControl.Initialize(this);
        }

        protected override void RefreshContents(RefreshReasons refreshReason)
        {
            mParametersUserControl.RefreshContents(refreshReason);
        }

        public override void RefreshAppearance()
        {
            base.RefreshAppearance();
            mParametersUserControl.RefreshAppearance();
        }
    }
}
