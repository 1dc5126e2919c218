/*
 * Declares the native model-support entry points that the managed helpers call. Every function
 * passes strings as ANSI, uses stdcall, returns an int status where RESULT_SUCCESS means success,
 * and takes a caller-supplied StringBuilder for error text. PropertyObject arguments cross as COM
 * interfaces. Objects returned through out parameters are then held by the caller, and
 * ConfigurationHelper releases them with FinalReleaseComObject. Functions that return text fill a
 * StringBuilder and take a size by ref.
 */
using System.Runtime.InteropServices;
using System.Text;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace ManagedModelSupport
{
    /// <summary>
    /// Abstract with only static members, so it is never instantiated and serves only to group the
    /// declarations.
    /// </summary>
    public abstract class NativeMethods
    {
        /// <summary>
        /// The library is located by the normal DLL search when the first of these functions is
        /// called, not when the class is loaded.
        /// </summary>
        internal const string MODEL_SUPPORT_DLL = "ModelSupport2.dll";
        /// <summary>
        /// Buffer capacities callers can use when sizing StringBuilder arguments: GUID_SIZE for
        /// GUID text and MAX_PATH for paths, matching the Windows path limit of 260.
        /// </summary>
        public const int GUID_SIZE = 64;
        internal const int RESULT_SUCCESS = 0;
        internal const int MAX_PATH = 260;
            /// <summary>
            /// BestFitMapping false with ThrowOnUnmappableChar true makes a string containing a
            /// character with no ANSI equivalent throw during marshaling instead of being replaced
            /// by a look-alike character. The file path is written into filePath, and no engine is
            /// passed.
            /// </summary>
            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]   
            public extern static int GetResultProcessingConfigurationFilePathNoEngine( StringBuilder filePath, StringBuilder errMsg );
        
            
            /// <summary>
            /// The configuration set comes back through an out COM reference, which the caller then
            /// holds.
            /// </summary>
            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]   
            public extern static int ReadResultProcessingConfigurationSetIDispatch( out PropertyObject configurationSet, StringBuilder errMsg );

            /// <summary>
            /// By default, bool readOnly marshals as a four-byte Win32 BOOL. canceled comes back as
            /// an int, and selectedIndex is passed by ref, so the native side can change it.
            /// </summary>
            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]  
            public extern static int DisplayManageResultProcessingConfigurationsDialogBoxGetSelected( bool readOnly, out int canceled, ref int selectedIndex, StringBuilder errMsg );

            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]   
            public extern static int InsertConfigurationSetIDispatch( PropertyObject configurationSets, string newConfigurationName, int insertionIndex, StringBuilder errMsg );
            
            /// <summary>
            /// found is returned separately from the status code.
            /// </summary>
            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]
            public extern static int ReadResultProcessingConfigurationIDispatch( string configurationSetName, string configurationGuid, out PropertyObject configuration, out bool found, StringBuilder errMsg );

            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]  
            public extern static int GetOptionsIDispatch           ( PropertyObject configuration, out PropertyObject options, StringBuilder errMsg );

            /// <summary>
            /// sequenceFileNameSize, like guidSize and nameSize below, is passed by ref, so the
            /// native side can change its value on return.
            /// </summary>
            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]  
            public extern static int GetSequenceFile               ( PropertyObject configuration, StringBuilder sequenceFile, ref int sequenceFileNameSize, StringBuilder errMsg );

            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]  
            public extern static int GetGUID                       ( PropertyObject configuration, StringBuilder guid, ref int guidSize, StringBuilder errMsg );
        
            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]  
            public extern static int GetName                       ( PropertyObject configuration, StringBuilder name, ref int nameSize, StringBuilder errMsg );

            /// <summary>
            /// Reads without a type-version argument; ReadLegacyOptionsIDispatch below takes the
            /// expected type version as an extra argument.
            /// </summary>
            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]                             
            public extern static int ReadLegacyOptionsNoVersionCheckIDispatch( string legacyConfigurationFilePath, out PropertyObject reportOptions, StringBuilder errMsg);

            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]                           
            public extern static int ReadLegacyOptionsIDispatch( string legacyConfigurationFilePath, string expectedTypeVersion, out PropertyObject reportOptions, StringBuilder errMsg );
            
            /// <summary>
            /// OptionsType crosses as its underlying integer, so the enum's numeric values must
            /// stay in step with those the native side uses.
            /// </summary>
            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]                             
            public extern static int WriteModelPluginConfigurationIDispatch( string configurationFileName, PropertyObject configurationOptions, string configurationSetName, string configurationName, OptionsType type, out PropertyObject configuration, StringBuilder errMsg );
        
            /// <summary>
            /// Takes the options object first and the path second, the reverse of the legacy read
            /// functions.
            /// </summary>
            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]                             
            public extern static int WriteLegacyOptionsIDispatch( PropertyObject reportOptions, string legacyConfigurationFilePath, StringBuilder errMsg );

            //Utils

            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]                             
            public extern static int GetConfigurationSetsInfoIDispatch( PropertyObject configurationSetsArray, out PropertyObject configurationSetsInfo, StringBuilder errMsg );

            /// <summary>
            /// Takes the same set array as GetConfigurationSetsInfoIDispatch above, and likewise
            /// returns a new info object through an out reference.
            /// </summary>
            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]                             
            public extern static int GetConfigurationsInfoIDispatch( PropertyObject configurationSetsArray, out PropertyObject configurationsInfo, StringBuilder errMsg );

            /// <summary>
            /// Looks up the expected version for one options type in the named type-version file.
            /// ConfigurationHelper builds that name from an engine version, for example "TS 4.5.0
            /// Types.seq".
            /// </summary>
            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]                             
            public extern static int GetExpectedTypeVersionWithSizeIDispatch( string typeVersionFileName, OptionsType type, StringBuilder expected, ref int expectedSize, StringBuilder errMsg );

            /// <summary>
            /// The index is returned through an out int, separate from the status code.
            /// </summary>
            [DllImport( MODEL_SUPPORT_DLL, CharSet = System.Runtime.InteropServices.CharSet.Ansi, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall , BestFitMapping = false, ThrowOnUnmappableChar = true )]                             
            public extern static int GetConfigurationIndexIDispatch( PropertyObject configurationSets, string configurationName, out int configurationIndex, StringBuilder errMsg );
 
    }
}
