/*
 * Declares the name of a native DLL, two relative folder paths and two string tokens, and imports
 * that DLL's BuildConnectionString entry point.
 */
using System.Runtime.InteropServices;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    internal class NativeMethods
    {
        public const string BUILD_CONNECTION_STRING_DLL = "BuildConnectionString.dll";
        public const string DEV_64BIT_PATH = @"Components_x64\Tools\DatabaseView\";
        public const string PATH = @"Components\Tools\DatabaseView\";
        public const string DLL_LOAD_ERROR = "DLL_LOAD_ERROR";
        public const string DATABASE_OPTIONS = "DATABASEOPTIONS";

        /// <summary>
        /// The entry point takes a window handle and a by-reference object connection string and
        /// returns an int; SetLastError lets callers read the Win32 error code after a failed call.
        /// </summary>
        [DllImport("BuildConnectionString.dll",
            EntryPoint = "BuildConnectionString",
            ExactSpelling = true,
            CharSet = CharSet.Ansi,
            SetLastError = true)]
        public static extern int BuildConnectionString(HandleRef hWnd, ref object vConnectionString);
    }
}
