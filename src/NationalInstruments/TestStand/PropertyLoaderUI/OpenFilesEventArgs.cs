using System;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// This class adds a bool on whether the client should attempt to reuse previously opened files.
    /// </summary>
    public class OpenFilesEventArgs : EventArgs
    {
        #region Properties and Events
        /// <summary>
        /// Returns the index of the file to select
        /// By default, the file with the index 0 is selected
        /// </summary>
        public int FileToSelect { get { return mFileToSelect; } }

        /// <summary>
        /// Returns if the client should attempt to reuse previously opened files.
        /// </summary>
        public bool ReuseFiles { get { return mReuseFiles; } }

        #endregion

        #region Private Members
        /// <summary>
        /// Minus one means the client was given no index to select; only the two-argument
        /// constructor sets a real one.
        /// </summary>
        int mFileToSelect = -1;
        private bool mReuseFiles;
        #endregion

        #region Public Methods
        /// <summary>
        /// OpenFilesEventArgs constructor
        /// </summary>
        public OpenFilesEventArgs(bool reuseFiles)
        {
            mReuseFiles = reuseFiles;
        }

        /// <summary>
        /// OpenFilesEventArgs constructor
        /// </summary>
        public OpenFilesEventArgs(bool reuseFiles, int fileToSelect)
        {
            // The reuse flag is set the same way in both constructors, so either one yields the
            // same ReuseFiles for the same argument.
            mReuseFiles = reuseFiles;
            mFileToSelect = fileToSelect;
        }
        #endregion
    }
}
