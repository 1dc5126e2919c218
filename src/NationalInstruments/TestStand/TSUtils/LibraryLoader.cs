using System;

using NationalInstruments.TestStand.Interop.API;
using Win32Interop;

namespace NationalInstruments.TestStand.TSUtils
{
    /// <summary>
    /// Keeps a native library loaded while this object lives.
    /// </summary>
    public class LibraryLoader
    {
        private IntPtr mHandle = IntPtr.Zero;

        public LibraryLoader(string library)
        {
            Load(library);
        }

        public LibraryLoader()
        {
        }

        /// <summary>
        /// The library is freed only by Load or by this finalizer, so it stays loaded until the
        /// object is collected.
        /// </summary>
        ~LibraryLoader()
        {
            FreeIfNecessary();
        }

        /// <summary>
        /// Whether a library is currently loaded.
        /// </summary>
        public bool Loaded
        {
            get { return mHandle != IntPtr.Zero; }
        }

        /// <summary>
        /// Loads the library, freeing any previously loaded one.
        /// </summary>
        public void Load(string library)
        {
            // Freeing first keeps at most one library loaded per instance; if the new load fails
            // mHandle is zero and Loaded is false.
            FreeIfNecessary();
            mHandle = WindowsFunction.LoadLibraryEx(library, IntPtr.Zero, 0);
        }

        private void FreeIfNecessary()
        {
            if (Loaded)
            {
                WindowsFunction.FreeLibrary(mHandle);
                mHandle = IntPtr.Zero;
            }
        }
    }

    /// <summary>
    /// Loads the synchronization step types library.
    /// </summary>
    public class SyncStepsLibraryLoader : LibraryLoader
    {
        public SyncStepsLibraryLoader()
        {
        }

        public void LoadIfNecessary(Engine engine)
        {
            if (!Loaded)
            {
                // Loads only once per instance; a failed load leaves Loaded false, so the next
                // call retries.
                string path = engine.GetTestStandPath(TestStandPaths.TestStandPath_Components) + "\\StepTypes\\SyncSteps\\SyncSteps.dll";
                Load(path);
            }
        }
    }
}
