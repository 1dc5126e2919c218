using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit4.SeqEditSupport
{
    /// <summary>
    /// Help topics the sequence editor's dialogs open.
    /// </summary>
    internal static class HelpTopics
    {
        internal const int SweepLoopTable = (int)TSHelpManager.HelpIDs.SWEEP_LOOP_TEST_VECTORS_PANE_HELP_ID;
    }
}
