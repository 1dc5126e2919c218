namespace NationalInstruments.TestStand.TSUtils
{
    /// <summary>
    /// Window message numbers that the controls handle or send.
    /// </summary>
    public static class WMMessages
    {
        public const int WM_PAINT = 0x000F;
        public const int WM_KEYDOWN = 0x0100;
        public const int WM_COMMAND = 0x0111;
        public const int WM_CUT = 0x0300;
        public const int WM_COPY = 0x0301;
        public const int WM_CLEAR = 0x0303;
    }
}
