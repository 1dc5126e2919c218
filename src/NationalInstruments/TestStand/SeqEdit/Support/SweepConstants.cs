/*
 * Holds the string constants shared by the sweep code. These are the two Specification values
 * written into parameters, the root ID for the session tree, and translation categories and tags.
 * They also include the session data type name, the names of TestStand variable containers and
 * their parent properties, and close-session option labels.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal class SweepConstants
    {
        #region Specification Constants

        internal const string Spec_Expr = "Expression";
        internal const string Spec_Session = "Session";

        #endregion

        #region Sessions Constants

        /// <summary>
        /// Parent ID passed to PopulateTree so that building starts from the top-level nodes of the
        /// session tree.
        /// </summary>
        internal const string Session_Root = "[ROOT]";
        internal const string SweepSessionTranslationCategory = "SWEEP_LOOP_STEP_TYPE";
        internal const string SessionDataTypeName = "NI_IOSession";

        internal const string SessionFileGlobalsParentName = "FileGlobalDefaults";
        internal const string SessionStationGlobalsParentName = "Data";

        internal const string SessionFileGlobalsName = "FileGlobals";
        internal const string SessionStationGlobalsName = "StationGlobals";
        internal const string SessionParametersName = "Parameters";
        internal const string SessionLocalsName = "Locals";
        internal const string SessionStepsName = "Steps";
        internal const string SessionVariablesName = "Variables";

        internal const string SessionCloseAll = "Close All";
        internal const string SessionCloseSelected = "Close Selected";
        internal const string SelectSession = "SELECT_SESSION";

        #endregion
    }
}
