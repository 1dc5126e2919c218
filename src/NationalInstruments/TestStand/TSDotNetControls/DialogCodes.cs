namespace NationalInstruments.TestStand.TSDotNetControls
{
    /// <summary>
    /// Answers to WM_GETDLGCODE: which keys a control keeps from its dialog.
    /// </summary>
    internal static class DialogCodes
    {
        public const int WantArrows = 0x0001;
        public const int WantAllKeys = 0x0004;
        public const int DlgWantChars = 0x0080;
    }
}
