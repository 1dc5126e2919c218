/*
 * Reads and writes result-processing configurations and legacy options files through the native
 * wrappers. It also checks that loaded options carry the type version expected for a given engine
 * version. The expected versions come from a type-version file whose name GetTypeVersionFileName
 * builds from a Version, which ties every version check to an engine version. Each public read or
 * write makes its native call in a try block; its finally block releases any COM configuration
 * object received and forces a synchronous collection so COM objects are destroyed before the
 * method returns. The engine version and the configuration file path are cached in static fields
 * after first use.
 */
using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.TSUtils;
using System.Runtime.InteropServices;
using System.IO;

namespace ManagedModelSupport
{
    public static class ConfigurationHelper
    {
        /// <summary>
        /// Year-named releases are listed by the engine's numeric version, so TestStand2010Version
        /// is 4.5.0, which GetTypeVersionFileName turns into "TS 4.5.0 Types.seq".
        /// </summary>
        public static readonly Version TestStand41Version = new Version( 4, 1, 0 );
        public static readonly Version TestStand411Version = new Version( 4, 1, 1 );
        public static readonly Version TestStand42Version = new Version( 4, 2, 0 );
        public static readonly Version TestStand421Version = new Version( 4, 2, 1 );
        public static readonly Version TestStand2010Version = new Version( 4, 5, 0 );
        public static readonly Version TestStand2010SP1Version = new Version( 4, 5, 1 );
        public static readonly Version TestStand2012Version = new Version( 5, 0, 0 );

        /// <summary>
        /// Built once from the engine passed to the first call; later calls return the cached path
        /// even if a different engine is passed.
        /// </summary>
        static string mConfigurationFilePath = null;
        static string GetConfigurationFilePath( Engine engine )
        {
            if ( mConfigurationFilePath == null )
            {
                mConfigurationFilePath = Path.Combine( engine.GetTestStandPath( (TestStandPaths)3 ), "ModelMigrationVersions.cfg" );
            }

            return mConfigurationFilePath;
        }

        /// <summary>
        /// Cached the same way as the path: major, minor and revision are read once, and the
        /// revision becomes the Version's Build, which GetTypeVersionFileName uses as the third
        /// number.
        /// </summary>
        static Version mCurrentVersion;
        public static Version GetTestStandCurrentVersion( Engine engine )
        {
            if ( mCurrentVersion == null )
            {
                mCurrentVersion = new Version( engine.MajorVersion, engine.MinorVersion, engine.RevisionVersion );
            }
            return mCurrentVersion;
        }
        /// <summary>
        /// Stores under root one entry named after the type-version file for tsVersion. The entry
        /// holds one element per OptionsTypeVersion, in the order given, and each element has
        /// ReportOptions and DatabaseOptions string fields set to that pair's versions. An empty
        /// params list gives an entry with no elements.
        /// </summary>
        private static void AddTypeVersionsForVersion( Engine engine, PropertyObject root, Version tsVersion, bool currentVersion, params OptionsTypeVersion[] optionsTypeVersions )
        {
            PropertyObject optionsTypeVersionsPO = engine.NewPropertyObject( (PropertyValueTypes)0, true, "", 0 );

            for ( int i = 0; i < optionsTypeVersions.Length; i++ )
            {
                var optionsTypeVersion = optionsTypeVersions[i];
                PropertyObject optionsTypePO = engine.NewPropertyObject( (PropertyValueTypes)0, false, "", 0 );
                optionsTypePO.SetValString( OptionsTypeExtensions.REPORT_OPTIONS_TYPE_NAME, (int)PropertyOptions.PropOption_InsertIfMissing, optionsTypeVersion.ReportTypeVersion );
                optionsTypePO.SetValString( OptionsTypeExtensions.DATABASE_OPTIONS_TYPE_NAME, (int)PropertyOptions.PropOption_InsertIfMissing, optionsTypeVersion.DatabaseTypeVersion );
                optionsTypeVersionsPO.SetPropertyObjectByOffset( i, (int)PropertyOptions.PropOption_InsertIfMissing, optionsTypePO );
            }

            string tsVersionFileName = GetTypeVersionFileName( tsVersion );

            // For the current version, any existing entry of that name is deleted first, so the
            // newly built element list replaces it.
            if ( currentVersion )
            {
                root.DeleteSubProperty( tsVersionFileName, 2 );
            }
            root.SetPropertyObject( tsVersionFileName, (int)PropertyOptions.PropOption_InsertIfMissing, optionsTypeVersionsPO );
        }

        /// <summary>
        /// Navigates through the specified model to obtain the type versions for ReportOptions and DatabaseOptions.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <param name="modelFilePath">The model file path.</param>
        /// <returns></returns>
        private static OptionsTypeVersion GetOptionsTypeVersionFromModel( Engine engine, string modelFilePath )
        {
            // Declared outside the try so that finally can release it; if loading throws, it is
            // still null at that point.
            SequenceFile modelFile = null;
            try
            {
                modelFile = engine.GetSequenceFileEx( modelFilePath, 107, (TypeConflictHandlerTypes)1 );

                // The versions are read from the engine's type definitions of those names after
                // the file is loaded, not from the file object.
                string reportOptionsTypeVersion = engine.GetTypeDefinition( OptionsTypeExtensions.REPORT_OPTIONS_TYPE_NAME ).TypeVersion;
                string databaseOptionsTypeVersion = engine.GetTypeDefinition( OptionsTypeExtensions.DATABASE_OPTIONS_TYPE_NAME ).TypeVersion;
                return new OptionsTypeVersion( reportOptionsTypeVersion, databaseOptionsTypeVersion );
            }
            finally
            {
                engine.ReleaseSequenceFileEx( modelFile, 0 );
            }
        }

        /// <summary>
        /// Gets the options type of the specified PropertyObject according to its referenced sequence file.
        /// </summary>
        /// <param name="engine">The engine.</param>
        /// <param name="configuration">The configuration.</param>
        /// <returns></returns>
        public static OptionsType GetOptionsTypeForPropertyObject( Engine engine, PropertyObject configuration )
        {
            // The native helper gives the name of the sequence file the configuration refers to.
            // The switch maps the three known names to their types and any other name to UNKNOWN,
            // comparing exactly and case-sensitively.
            string sequenceFile = NativeMethodsWrap.GetSequenceFile( engine, configuration );

            switch ( sequenceFile )
            {
                case OptionsTypeExtensions.REPORTS_SEQUENCE_FILE:
                    return OptionsType.REPORT;
                case OptionsTypeExtensions.DATABASE_SEQUENCE_FILE:
                    return OptionsType.DATABASE;
                case OptionsTypeExtensions.OFFLINE_RESULT_GENERATOR_SEQUENCE_FILE:
                    return OptionsType.OFFLINE_RESULTS;
                default:
                    return OptionsType.UNKNOWN;
            }
        }


        private static OptionsType GetOptionsTypeFromLegacyFile( Engine engine, string legacyConfigurationFilePath )
        {
            // Only the file name is compared, case-sensitively, so any directory is accepted. Both
            // database file names map to DATABASE, and any other name throws ArgumentException
            // with a translated message that includes the full path.
            string fileNameWithExtension = Path.GetFileName( legacyConfigurationFilePath );
            switch ( fileNameWithExtension )
            {
                case "TestStandModelReportOptions.ini":
                    return OptionsType.REPORT;
                case "TestStandDatabaseOptions.ini":
                case "TestStandDatabaseSchemas.ini":
                    return OptionsType.DATABASE;
                default:
                    throw new ArgumentException( ModelOptionsUtil.Translate( engine, "ERR_INVALID_CONFIGURATION_FILE_NAME", legacyConfigurationFilePath ), "legacyConfigurationFilePath" );
            }
        }

        public static PropertyObject ReadConfigurationLegacyFormat( Engine engine, string legacyConfigurationFilePath )
        {
            try
            {
                // Called only to validate the file name; this overload does not check a type
                // version, so the returned type is not needed.
                GetOptionsTypeFromLegacyFile( engine, legacyConfigurationFilePath ); //For argument check purposes
                return NativeMethodsWrap.ReadLegacyOptionsNoVersionCheck( engine, legacyConfigurationFilePath );
            }
            finally
            {
                MiscUtil.DoSynchronousGCForCOMObjectDestruction();
            }
        }

        /// <summary>
        /// Example: tsVersion 4.2.1 with TestStandModelReportOptions.ini asks the native side for
        /// the REPORT version listed in "TS 4.2.1 Types.seq" and passes that version to the read.
        /// </summary>
        public static PropertyObject ReadConfigurationLegacyFormat( Engine engine, string legacyConfigurationFilePath, Version tsVersion )
        {
            try
            {
                OptionsType optionsType = GetOptionsTypeFromLegacyFile( engine, legacyConfigurationFilePath );
                string versionTypeFileName = GetTypeVersionFileName( tsVersion );
                string expectedVersion = NativeMethodsWrap.GetExpectedTypeVersion( engine, versionTypeFileName, optionsType );

                return NativeMethodsWrap.ReadLegacyOptions( engine, legacyConfigurationFilePath, expectedVersion );
            }
            finally
            {
                MiscUtil.DoSynchronousGCForCOMObjectDestruction();
            }
        }

        /// <summary>
        /// Gets the name of the type version file for the specified test stand version.
        /// </summary>
        /// <param name="version">The version.</param>
        /// <returns>The name of the type version file for the specified test stand version.</returns>
        private static string GetTypeVersionFileName( Version version )
        {
            // A Version built from two numbers, such as new Version(4, 1), has Build -1 and is
            // written with 0, so both 4.1 and 4.1.0 give "TS 4.1.0 Types.seq". Revision is never
            // used.
            if ( version.Build < 0 )
            {
                return string.Format( "TS {0}.{1}.{2} Types.seq", version.Major, version.Minor, 0 );
            }

            return string.Format( "TS {0}.{1}.{2} Types.seq", version.Major, version.Minor, version.Build );
        }
        
        /// <summary>
        /// Loads the configuration named by set name and GUID from ResultProcessing.cfg and returns
        /// only its options object, after checking its type version against the running engine's
        /// version. Both expected versions are fetched before the read, whatever type the
        /// configuration turns out to be.
        /// </summary>
        public static PropertyObject ReadConfiguration( Engine engine, string configurationSetName, string configurationGuid )
        {
            PropertyObject readOptions = null;
            try
            {
                string versionTypeFileName = GetTypeVersionFileName( GetTestStandCurrentVersion( engine ) );
                string expectedDatabaseTypeVersion = NativeMethodsWrap.GetExpectedTypeVersion( engine, versionTypeFileName, OptionsType.DATABASE );
                string expectedReportTypeVersion = NativeMethodsWrap.GetExpectedTypeVersion( engine, versionTypeFileName, OptionsType.REPORT );

                readOptions = NativeMethodsWrap.ReadModelPluginConfiguration( engine, "ResultProcessing.cfg", configurationSetName, configurationGuid );

                PropertyObject options = NativeMethodsWrap.GetOptions( engine, readOptions );
                OptionsType optionsType = ConfigurationHelper.GetOptionsTypeForPropertyObject( engine, readOptions );

                // For OFFLINE_RESULTS and UNKNOWN configurations the expected version stays null,
                // so the comparison below is made against null.
                string expectedOptionsTypeVersion = null;
                if ( optionsType == OptionsType.REPORT )
                {
                    expectedOptionsTypeVersion = expectedReportTypeVersion;
                }
                else if ( optionsType == OptionsType.DATABASE )
                {
                    expectedOptionsTypeVersion = expectedDatabaseTypeVersion;
                }

                // On a mismatch, throws a COMException that carries that fixed engine error code
                // and the engine's message for it.
                if ( options.GetTypeDefinition( "", (int)PropertyOptions.PropOption_NoOptions ).TypeVersion != expectedOptionsTypeVersion )
                {
                    ThrowExceptionForTSError( engine, (TSError)( -17308 ) );
                }

                return options;
            }
            finally
            {
                // The container configuration is released even when reading fails; only the
                // options object reaches the caller. IsComObject guards FinalReleaseComObject,
                // which throws for objects that are not COM objects.
                if ( readOptions != null )
                {
                    if (Marshal.IsComObject(readOptions))
                        Marshal.FinalReleaseComObject( readOptions );
                }
                readOptions = null;
                MiscUtil.DoSynchronousGCForCOMObjectDestruction();
            }
        }

        /// <summary>
        /// Does nothing for TS_Err_NoError. For any other code, it throws a COMException whose
        /// message is the engine's text for the code and whose HRESULT is the code itself.
        /// </summary>
        private static void ThrowExceptionForTSError( Engine engine, TSError tsError )
        {
            if ( tsError != TSError.TS_Err_NoError )
            {
                string errorString;
                engine.GetErrorString( tsError, out errorString );
                throw new COMException( errorString, (int)tsError );
            }
        }

        /// <summary>
        /// Returns the name and GUID read back from the configuration object returned by the native
        /// side, not the name passed in.
        /// </summary>
        public static WriteConfigurationResult WriteConfiguration( Engine engine, PropertyObject configurationOptions, string configurationSetName, string configurationName, OptionsType type )
        {
            PropertyObject writeOptions = null;
            try
            {
                writeOptions = NativeMethodsWrap.WriteModelPluginConfiguration( engine, "ResultProcessing.cfg", configurationOptions, configurationSetName, configurationName, type );
                string name = NativeMethodsWrap.GetName( engine, writeOptions );
                string guid = NativeMethodsWrap.GetGUID( engine, writeOptions );
                return new WriteConfigurationResult( name, guid );
            }
            finally
            {
                if ( writeOptions != null )
                {
                    if (Marshal.IsComObject(writeOptions))
                        Marshal.FinalReleaseComObject( writeOptions );
                }
                writeOptions = null;
                MiscUtil.DoSynchronousGCForCOMObjectDestruction();
            }
        }

        /// <summary>
        /// Unlike the readers, it checks neither the file name nor the type version; the collection
        /// in finally still runs if the write throws.
        /// </summary>
        public static void WriteConfigurationLegacyFormat( Engine engine, string legacyConfigurationFilePath, PropertyObject legacyConfiguration )
        {
            try
            {
                NativeMethodsWrap.WriteLegacyOptions( engine, legacyConfiguration, legacyConfigurationFilePath );
            }
            finally
            {
                MiscUtil.DoSynchronousGCForCOMObjectDestruction();
            }
        }

        /// <summary>
        /// A pair of type-version strings for ReportOptions and DatabaseOptions, produced by
        /// GetOptionsTypeVersionFromModel and consumed by AddTypeVersionsForVersion.
        /// </summary>
        class OptionsTypeVersion
        {
            internal OptionsTypeVersion( string reportTypeVersion, string databaseTypeVersion )
            {
                ReportTypeVersion = reportTypeVersion;
                DatabaseTypeVersion = databaseTypeVersion;
            }

            public string ReportTypeVersion { get; set; }
            public string DatabaseTypeVersion { get; set; }
        }
    }
}
