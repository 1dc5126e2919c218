namespace DragonNet
{
    /// <summary>
    /// These values match the Win32 WM_MOUSEMOVE (0x200), WM_MOUSELEAVE (0x2A3) and WM_MOUSEHOVER
    /// (0x2A4) codes. Do not renumber them.
    /// </summary>
    internal enum MouseChangeMessages
    {
        Move = 512,
        Leave = 675,
        Enter = 676
    };

    // This message type is how the TIRootWindow renders, and queries for ideal size required
    // for each row
    public enum MsgType
    {
        Render,
        TitleTip,
        IdealWidth,
        MouseChange,
        ElementInformation,
        /// <summary>
        /// MAX marks the count of message types and must stay last.
        /// </summary>
        MAX
    };
}
