using System;

namespace FileDifferUI
{
	/// <summary>
	/// Event data for opening files.
	/// </summary>
	public class OpenFilesEventArgs : EventArgs
	{
        /// <summary>
        /// -1 means no file is selected after loading. Only the two-argument constructor sets a
        /// file index.
        /// </summary>
        private int mFileToSelect = -1;
        private bool mReuseFiles;

        /// <summary>
        /// File to select after load.
        /// </summary>
        public int FileToSelect 
        {
            // This is an index, or -1 when no file should be selected.
            get {return mFileToSelect;}
        }

        /// <summary>
        /// Whether or not to reuse files.
        /// </summary>
        public bool ReuseFiles 
        {
            get {return mReuseFiles;}
        }

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="reuseFiles">Whether or not to reuse files.</param>
		public OpenFilesEventArgs(bool reuseFiles)
		{
            mReuseFiles = reuseFiles;
		}

		/// <summary>
		/// Override constructor.
		/// </summary>
		/// <param name="reuseFiles">Whether or not to reuse files.</param>
		/// <param name="fileToSelect">Index of file to select after load.</param>
		public OpenFilesEventArgs(bool reuseFiles, int fileToSelect)
		{
            // The index is stored as given, with no range check.
            mReuseFiles = reuseFiles;
            mFileToSelect = fileToSelect;
		}
    }
}
