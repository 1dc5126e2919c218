using System.Linq.Expressions;

namespace ManagedModelSupport
{
    /// <summary>
    /// UNKNOWN is the zero value, so a default-initialized OptionsType reads as unknown.
    /// </summary>
    public enum OptionsType
    {
        UNKNOWN,
        REPORT,
        DATABASE,
        OFFLINE_RESULTS
    }

    /// <summary>
    /// Holds the names of the model options files, including the different spellings
    /// of the databases options file name between TestStand 2010 and TestStand 2012
    /// and TestStand 2013.
    /// </summary>
    public static class ModelConstants
    {
        /// <summary>
        /// New for TestStand 2010. The internal name that works for both architectures.
        /// </summary>
        public const string REPORT_OPTIONS_FILE_NAME =
            "TestStandModelReportOptions.ini";

        /// <summary>
        /// The internal name used in TestStand 2010. No suffix is used in this version
        /// even in 64-bit applications.
        /// </summary>
        public const string DATABASE_OPTIONS_FILE_NAME_2010 =
            "TestStandDatabaseOptions.ini";

        /// <summary>
        /// The internal name used in TestStand 2012, and TestStand 2013.
        /// </summary>
        public const string DATABASE_OPTIONS_FILE_NAME_2012 =
           "TestStandDatabaseSchemas.ini";

        /// <summary>
        /// Code that looks up the database options file must try both the 2010 and 2012 names,
        /// since each version uses its own spelling.
        /// </summary>
        public const string RESULT_PROCESSING_OPTIONS_FILE_NAME =
            "ResultProcessing.cfg";

        public const string ADDONS_OPTIONS_FILE_NAME =
            "Addons.cfg";
    }

    public enum ModelOptionsFileType
    {
        /// <summary>
        /// This is the zero value, so a default-initialized file type means the file is not a model
        /// options file.
        /// </summary>
        NOT_MODEL_OPTIONS_FILE,
        REPORT_OPTIONS,
        DATABASE_OPTIONS,
        RESULT_PROCESSING_OPTIONS,
        ADDONS_OPTIONS
    }

    /// <summary>
    /// Holds constants used in PInvoked calls to utilitytasks.dll
    /// </summary>
    public static class NativeMethodsConstants
    {
        /// <summary>
        /// Property names passed to the native calls. They must match the native side exactly,
        /// including case.
        /// </summary>
        public const string CONFIG_SET_INFO__PROP_NAME =
            "Name";
        public const string CONFIG_SET_INFO__PROP_GUID =
            "GUID";
        public const string CONFIG_SET_INFO__PROP_HAS_OFFLINE_CONFIG =
            "HasOfflineResultsConfiguration";
        public const string CONFIG_INFO__PROP_CONFIG_SET_NAME =
            "ConfigSetName";
        public const string CONFIG_INFO__PROP_CONFIG_SET_GUID =
            "ConfigSetGuid";
        public const string CONFIG_INFO__PROP_CONFIG_NAME =
            "ConfigName";
        public const string CONFIG_INFO__PROP_CONFIG_GUID =
            "ConfigGuid";
    }
}
