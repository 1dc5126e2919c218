using Infragistics.Win;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.TSUtils;

namespace ManagedModelSupport
{
    /// <summary>
    /// Represents extensions used for manipulation of options specific to a certain type (i.e. report or database).
    /// </summary>
    public static class OptionsTypeExtensions
    {
        /// <summary>
        /// Sequence file names used to classify a configuration by the sequence it references.
        /// </summary>
        internal const string DATABASE_SEQUENCE_FILE = "NI_DatabaseLogger.seq";

        internal const string REPORTS_SEQUENCE_FILE = "NI_ReportGenerator.seq";

        internal const string OFFLINE_RESULT_GENERATOR_SEQUENCE_FILE = "NI_OfflineResultsGenerator.seq";

        internal const string REPORT_OPTIONS_TYPE_NAME = "ReportOptions";

        internal const string DATABASE_OPTIONS_TYPE_NAME = "DatabaseOptions";

        /// <summary>
        /// Gets the options type name for the specified options type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The options type name for the specified options type.</returns>
        public static string GetOptionsTypeName( this OptionsType type )
        {
            switch ( type )
            {
                case OptionsType.REPORT:
                    return REPORT_OPTIONS_TYPE_NAME;
                case OptionsType.DATABASE:
                    return DATABASE_OPTIONS_TYPE_NAME;
                default:
                    return string.Empty;
            }
        }
    }
}
