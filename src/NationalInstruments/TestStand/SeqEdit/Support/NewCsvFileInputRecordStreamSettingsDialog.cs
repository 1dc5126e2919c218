using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This class handles showing the dialog that edits New CSV File Input Record Stream step parameters.
    /// This dialog is shown when TestStand calls the EditStep method.
    /// </summary>
    public static class NewCsvFileInputRecordStreamSettingsDialog
    {
        /// <summary>
        /// This is the entry point TestStand uses to edit this step.
        /// </summary>
        public static void EditStep(SequenceContext context, ref int changeCount)
        {
            // Images and GDI text rendering are set up before the panel is created.
            TSImages.Initialize(context.Engine);
            MiscUtil.InitializeApplicationToUseGDITextRendering();

            TSHelpManager.HelpIDs xStepTypeDialogHelpID = TSHelpManager.HelpIDs.STEPTYPE_NEW_CSV_RECORD_INPUT_STREAM_DLG_HELP_ID;

            StepSettingsPanel xStepSettingsPanel = new NewCsvFileInputRecordStreamSettingsPanel();

            SimpleStepSettingsPanelDialog.AllowedSizing xAllowedSizing = SimpleStepSettingsPanelDialog.AllowedSizing.None;

            string xDlgTitle = MiscUtil.RString(context.Engine, "NEW_CSV_FILE_INPUT_RECORD_STREAM_DLG", "CONFIGURE_NEW_CSV_FILE_INPUT_RECORD_STREAM");

            // The dialog opens read-only when the step is EditAsReadOnly.
            using (SimpleStepSettingsPanelDialog xDialog = new SimpleStepSettingsPanelDialog(context, context.Step.EditAsReadOnly, changeCount, xDlgTitle,
                    xStepSettingsPanel, xAllowedSizing, xStepTypeDialogHelpID))
            {
                // The count the dialog returns is written back through changeCount. The using
                // block disposes the dialog even if EditStep throws.
                changeCount = xDialog.EditStep();
            }
        }
    }
}
