using System;

namespace ModuleUI
{
    /// <summary>
    ///  This event occurs whenever the code on the Code panel has been updated.
    /// </summary>
    public class DotNetInvalidCallErrorMessageChangedEventArgs : EventArgs
    {
        private string mErrorMessage = string.Empty;
        /// <summary>
        /// -1 here means the error lies in the parameters argument rather than in one invocation.
        /// </summary>
        private int mCallIndex = -1;

        /// <summary>
        /// Construct a DotNetInvalidCallErrorMessageChangedEventArgs.
        /// </summary>
        public DotNetInvalidCallErrorMessageChangedEventArgs(string errorMessage, int callIndex)
        {
            mErrorMessage = errorMessage;
            mCallIndex = callIndex;
        }

        /// <summary>
        /// The error message which occurred while updating based upon code changes.
        /// </summary>
        public string ErrorMessage
        {
            get { return mErrorMessage; }
        }

        /// <summary>
        /// The index of the invocation which is invalid. -1 indicates an error within
        /// the .NET parameters argument.
        /// </summary>
        public int CallIndex
        {
            get { return mCallIndex; }
        }
    }
}
