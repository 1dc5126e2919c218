using System.Collections.Generic;

namespace ModuleUI
{
    /// <summary>
    /// Class which holds the DotNetCallTextItem value and the starting index on the character line
    /// </summary>
    public class DotNetCallTextItem
    {
        private string mText = string.Empty;
        /// <summary>
        /// -1 until a position is assigned by the constructor.
        /// </summary>
        private int mStartingCharIndex = -1;
        private List<DotNetParameterTextItem> mParameters = null;

        /// <summary>
        /// Returns the invocation string value of this item.
        /// </summary>
        public string Text
        {
            get { return mText; }
        }

        /// <summary>
        /// Returns the starting character index of TextBox.Text where this
        /// invocation item is located.
        /// </summary>
        public int StartingCharIndex
        {
            get { return mStartingCharIndex; }
        }

        /// <summary>
        /// Construct a DotNetCallTextItem with its text and starting character index information.
        /// </summary>
        public DotNetCallTextItem(string text, int startingCharIndex)
        {
            mText = text;
            mStartingCharIndex = startingCharIndex;
            // This constructor starts with an empty parameter list, so Parameters is not null for
            // items built this way.
            mParameters = new List<DotNetParameterTextItem>();
        }

        /// <summary>
        /// Construct a DotNetCallTextItem with its text starting character index information, and parameter information.
        /// </summary>
        public DotNetCallTextItem(string text, int startingCharIndex, List<DotNetParameterTextItem> parameters)
        {
            mText = text;
            mStartingCharIndex = startingCharIndex;
            // The given list is stored as passed, so later changes to it show through Parameters.
            mParameters = parameters;
        }

        /// <summary>
        /// Provides the parameter information of this call.
        /// </summary>
        public List<DotNetParameterTextItem> Parameters
        {
            get { return mParameters; }
        }
    }

    /// <summary>
    /// Class which holds the DotNetParameterTextItem value and the starting index on the character line
    /// </summary>
    public class DotNetParameterTextItem
    {
        private string mText = string.Empty;
        /// <summary>
        /// -1 until a position is assigned by the constructor.
        /// </summary>
        private int mStartingCharIndex = -1;

        /// <summary>
        /// Returns the invocation string value of this item.
        /// </summary>
        public string Text
        {
            get { return mText; }
        }

        /// <summary>
        /// Returns the starting character index of the  invocation text box Text where this
        /// invocation item is located.
        /// </summary>
        public int StartingCharIndex
        {
            get { return mStartingCharIndex; }
        }

        /// <summary>
        /// Construct a DotNetParameterTextItem with its text and starting character index information.
        /// </summary>
        public DotNetParameterTextItem(string text, int startingCharIndex)
        {
            mText = text;
            mStartingCharIndex = startingCharIndex;
        }
    }
}
