/*
 * Editing control for three expression settings of a step. It binds each expression box to its own
 * step property and attaches translated tooltips to the labels. The base is constructed with a
 * resource category. Initialize must run after InitializeComponent has created the controls.
 */
using System.Windows.Forms;
using System.ComponentModel;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
    /// Editing panel for the Write Record step type settings.
	/// </summary>
    public partial class WriteRecordUserControl : SeqEditUserControl
    {
        /// <summary>
        /// The string passed to the base is the resource category used for this control's
        /// translations.
        /// </summary>
        public WriteRecordUserControl()
            : base("WRITE_RECORD_STEP_TYPE")
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

        // Keys for identifying master properties
        private const string STEP_PROP_OUTPUT_RECORD_STREAM_EXPR = "OutputRecordStreamExpr";
        /// <summary>
        /// These names are the keys of the step properties that each expression box edits.
        /// </summary>
        private const string STEP_PROP_RECORD_EXPR = "RecordExpr";
        private const string STEP_PROP_FIELD_MAPPING_EXPR = "FieldMappingExpr";

        /// <summary>
        /// The base must be initialized first, because SetupPropertyControl and Translator depend
        /// on the panel it receives.
        /// </summary>
        public override void Initialize(StepSettingsPanel stepSettingsPanel)
		{
			base.Initialize(stepSettingsPanel);

            // Each call binds one expression box to the property named by its key. The third
            // argument is null in each case.
            SetupPropertyControl(mOutputRecordStreamExprEdit, STEP_PROP_OUTPUT_RECORD_STREAM_EXPR, null);
            SetupPropertyControl(mRecordExprEdit, STEP_PROP_RECORD_EXPR, null);
            SetupPropertyControl(mFieldMappingExprEdit, STEP_PROP_FIELD_MAPPING_EXPR, null);

            // The tooltip texts are resource keys translated at run time, so they follow the
            // active language.
            mOutputRecordStreamLabelToolTip.SetToolTip(mOutputRecordStreamLabel, Translator.Translate("OUTPUT_RECORD_STREAM_TOOL_TIP"));
            mRecordLabelToolTip.SetToolTip(mRecordLabel, Translator.Translate("RECORD_TOOL_TIP"));
            mFieldMappingLabelToolTip.SetToolTip(mFieldMappingLabel, Translator.Translate("FIELD_MAPPING_TOOL_TIP"));
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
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
