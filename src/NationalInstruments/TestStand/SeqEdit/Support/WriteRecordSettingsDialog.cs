using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public static class WriteRecordSettingsDialog
    {
        public static void EditStep(SequenceContext context, ref int changeCount)
        {
            // Images and GDI text rendering are set up before any dialog control is created.
            TSImages.Initialize(context.Engine);
            MiscUtil.InitializeApplicationToUseGDITextRendering();
            TSHelpManager.HelpIDs helpID = TSHelpManager.HelpIDs.STEPTYPE_WRITE_RECORD_DLG_HELP_ID;
            StepSettingsPanel stepSettingsPanel = new WriteRecordSettingsPanel();
            SimpleStepSettingsPanelDialog.AllowedSizing allowedSizing = SimpleStepSettingsPanelDialog.AllowedSizing.None;

            // Get the title of the step settings panel dialog from the resource string translation.  Because the
            // name of the step type (which is typically more familiar to users than the name of the step settings
            // panel class) is a transparent string, this gets the translation of the name of the step type.  Once
            // the settings panel is created, the panel itself will get the translation of its class name via the
            // Translator.  Since transparent string translation is context-specific, the translation gotten by the
            // panel will not be the same as the one the dialog asks the engine to translate.
            Engine engine = context.Engine;
            string dialogTitle = MiscUtil.RString(engine, "WRITE_RECORD_DLG", "CONFIGURE_WRITE_RECORD");

			// The dialog opens read-only when the step can only be edited as read-only. The change
			// count passed in is given to the dialog, and the count it returns replaces the
			// caller's value. The using block disposes the dialog even if EditStep throws.
			using (SimpleStepSettingsPanelDialog dlg = new SimpleStepSettingsPanelDialog(context, context.Step.EditAsReadOnly, changeCount, dialogTitle, stepSettingsPanel, allowedSizing, helpID, "", null))
			{
				changeCount = dlg.EditStep();
			}
		}
	}
}
