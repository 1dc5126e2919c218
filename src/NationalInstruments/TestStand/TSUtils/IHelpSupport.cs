namespace NationalInstruments.TestStand.TSUtils
{
    /// <summary>
    /// Summary description for ITSIHelpSupport.
    /// </summary>
    public interface IHelpSupport
    {
        /// <summary>
        /// This topic ID is looked up within the file given by HelpFilePath.
        /// </summary>
        int HelpID
        {
            get;
        }
        string HelpFilePath
        {
            get;
        }
    }
}
