/*
 * Standard Windows clipboard format IDs for calls such as GetClipboardData; each is a single ID,
 * not a flag, and the struct only hosts the constants.
 */
namespace Win32Interop
{
    /// <summary>
    /// Standard clipboard format constants.
    /// </summary>
    public struct ClipboardFormats
    {
        public const uint CF_TEXT = 1u;
        public const uint CF_BITMAP = 2u;
        public const uint CF_SYLK = 4u;
        public const uint CF_DIF = 5u;
        public const uint CF_TIFF = 6u;
        public const uint CF_OEMTEXT = 7u;
        public const uint CF_DIB = 8u;
        public const uint CF_PALETTE = 9u;
        public const uint CF_PENDATA = 10u;
        public const uint CF_RIFF = 11u;
        public const uint CF_WAVE = 12u;
        /// <summary>
        /// CF_UNICODETEXT holds UTF-16 text, while CF_TEXT holds ANSI text.
        /// </summary>
        public const uint CF_UNICODETEXT = 13u;
    }
}
