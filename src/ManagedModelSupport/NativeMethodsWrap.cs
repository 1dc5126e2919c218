/*
 * Wraps calls into ModelSupport2.dll so that each managed call first locates the library through
 * the engine's file search, then loads it, runs one native call and frees it again. Each public
 * method pairs with a private Internal or getter helper. Most of these helpers allocate an
 * error-message buffer, call one NativeMethods entry, and turn a non-success status into a
 * COMException carrying the native message. String results use caller-sized StringBuilder buffers,
 * and two paths retry once with the size the native side reports when the first buffer is too
 * small. If the library cannot be found, public methods return the default of their result type
 * without calling native code.
 */
using System;
using System.Text;
using NationalInstruments.TestStand.Interop.API;
using System.Runtime.InteropServices;
using Win32Interop;

namespace ManagedModelSupport
{
    public static class NativeMethodsWrap
    {
        /// <summary>
        /// Capacity of every errMsg StringBuilder handed to native calls in this class.
        /// </summary>
        public const Int32 CONFIGURATION_ERROR_STRING_LENGTH = 8192;

        /// <summary>
        /// Status compared against native results to detect a buffer smaller than the value; the
        /// retry logic below then reads the needed size from the ref size argument.
        /// </summary>
        private const Int32 RESULT_BUFFER_TOO_SMALL = -17300;

        /// <summary>
        /// Searches for, and loads, ModelSupport2.dll. Once it has been loaded, the given function is called.
        /// </summary>
        /// <typeparam name="T">The return type of the internal call.</typeparam>
        /// <param name="engine">Engine to use</param>
        /// <param name="function">Internal call to execute</param>
        /// <returns>The return value of the call. If the library cannot be found, returns the default value.</returns>
        private static T CallFunctionInModelSupport<T>(Engine engine, Func<T> function) {
            // fileLocation receives the path FindFile resolves, and foundFile decides whether any
            // native call happens at all.
            bool isReadOnly;
            var fileLocation = string.Empty;
            var foundFile = engine.FindFile("ModelSupport2.dll", out fileLocation, out isReadOnly,
                FindFilePromptOptions.FindFile_PromptHonorUserPreference,
                FindFileSearchListOptions.FindFile_AddDirToSrchList_Ask, false);
            if (foundFile) {
                var libraryHandle = IntPtr.Zero;
                try {
                    // The library is loaded before function runs and freed in finally whether
                    // function returns or throws, so each public wrapper loads and unloads
                    // ModelSupport2.dll once per call.
                    libraryHandle = WindowsFunction.LoadLibrary(fileLocation);
                    return function();
                } finally {
                    if (libraryHandle != IntPtr.Zero) {
                        WindowsFunction.FreeLibrary(libraryHandle);
                    }
                }
            } else {
                // Not found yields default(T): null for PropertyObject and String, 0 for Int32,
                // false for Boolean. The void wrappers return without any native call, and
                // DisplayEditConfigurationsDialog returns 0 rather than -1.
                return default(T);
            }
        }

        /// <summary>
        /// On failure the error text becomes the exception message and status becomes its HRESULT.
        /// Callers pass the native call as the first argument, and C# evaluates arguments left to
        /// right, so that call fills its out parameters and buffers before returnValue is read.
        /// </summary>
        private static T ReturnOrThrowException<T>(Int32 status, T returnValue, StringBuilder errMsg) {
            if (status == NativeMethods.RESULT_SUCCESS) {
                return returnValue;
            } else {
                throw new COMException(errMsg.ToString(), status);
            }
        }

        /// <summary>
        /// Shape of a native getter with a typed out value, as consumed by CallGenericGetter.
        /// </summary>
        private delegate Int32 GenericGetter<T>(PropertyObject obj, out T value, StringBuilder errMsg);

        /// <summary>
        /// A non-success status yields -1 rather than an exception, unlike the other Internal
        /// helpers.
        /// </summary>
        private static Int32 InternalDisplayEditConfigurationsDialog(Int32 selectedIndex) {
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            var cancelled = false;
            var status = 0;
            // selectedIndex is passed by ref, so the value returned below is whatever the native
            // call left in it.
            NativeMethods.DisplayManageResultProcessingConfigurationsDialogBoxGetSelected(cancelled, out status, ref selectedIndex, errMsg);
            if (status != NativeMethods.RESULT_SUCCESS) {
                return -1;
            }
            return selectedIndex;
        }
        public static Int32 DisplayEditConfigurationsDialog(Engine engine, Int32 selectedIndex) {
            return CallFunctionInModelSupport<Int32>(engine, () => InternalDisplayEditConfigurationsDialog(selectedIndex));
        }

        private static PropertyObject GetConfigurationSetsInternal() {
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            PropertyObject configurationSets;
            if (NativeMethods.ReadResultProcessingConfigurationSetIDispatch(out configurationSets, errMsg) == NativeMethods.RESULT_SUCCESS) {
                return configurationSets;
            } else {
                // This COMException carries only the message, without the native status as
                // HRESULT, unlike those thrown by ReturnOrThrowException.
                throw new COMException(errMsg.ToString());
            }
        }
        public static PropertyObject GetConfigurationSets(Engine engine) {
            return CallFunctionInModelSupport(engine, () => GetConfigurationSetsInternal());
        }

        private static Boolean InsertConfigurationSetInternal(PropertyObject configurationSets, String newConfigurationName, Int32 insertionIndex) {
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            // The Boolean true only serves as a carrier for ReturnOrThrowException, and the public
            // wrapper discards it, so success is silent and failure throws.
            return ReturnOrThrowException<Boolean>(NativeMethods.InsertConfigurationSetIDispatch(configurationSets, newConfigurationName, insertionIndex, errMsg), true, errMsg);
        }
        public static void InsertConfigurationSet(Engine engine, PropertyObject configurationSets, String newConfigurationName, Int32 insertionIndex) {
            CallFunctionInModelSupport(engine, () => InsertConfigurationSetInternal(configurationSets, newConfigurationName, insertionIndex));
        }

        private static PropertyObject ReadModelPluginConfigurationInternal(String configurationFileName, String configurationSetName, String configurationGuid) {
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            PropertyObject configuration = null;
            Boolean configurationFound = false;
            // A success status with configurationFound false becomes an ArgumentException, kept
            // separate from a native failure, which becomes a COMException.
            if (NativeMethods.ReadResultProcessingConfigurationIDispatch(configurationSetName, configurationGuid, out configuration, out configurationFound, errMsg) == NativeMethods.RESULT_SUCCESS) {
                if (configurationFound) {
                    return configuration;
                } else {
                    throw new ArgumentException("Configuration not found", "configuration");
                }
            } else {
                throw new COMException(errMsg.ToString());
            }
        }
        public static PropertyObject ReadModelPluginConfiguration(Engine engine, String configurationFileName, String configurationSetName, String configurationGuid) {
            return CallFunctionInModelSupport(engine, () => ReadModelPluginConfigurationInternal(configurationFileName, configurationSetName, configurationGuid));
        }

        private static PropertyObject GetOptionsTypeVersionInternal(PropertyObject configuration) {
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            PropertyObject configOptions = null;
            return ReturnOrThrowException<PropertyObject>(NativeMethods.GetOptionsIDispatch(configuration, out configOptions, errMsg), configOptions, errMsg);
        }
        public static PropertyObject GetOptions(Engine engine, PropertyObject configuration) {
            return CallFunctionInModelSupport(engine, () => GetOptionsTypeVersionInternal(configuration));
        }

        private static PropertyObject ReadLegacyOptionsNoVersionCheckInternal(String legacyConfigurationFilePath) {
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            PropertyObject configuration;
            return ReturnOrThrowException(NativeMethods.ReadLegacyOptionsNoVersionCheckIDispatch(legacyConfigurationFilePath, out configuration, errMsg), configuration, errMsg);
        }
        public static PropertyObject ReadLegacyOptionsNoVersionCheck(Engine engine, String legacyConfigurationFilePath) {
            return CallFunctionInModelSupport(engine, () => ReadLegacyOptionsNoVersionCheckInternal(legacyConfigurationFilePath));
        }

        private static PropertyObject ReadLegacyOptionsInternal(String legacyConfigurationFilePath, String expectedTypeVersion) {
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            PropertyObject configuration;
            return ReturnOrThrowException(NativeMethods.ReadLegacyOptionsIDispatch(legacyConfigurationFilePath, expectedTypeVersion, out configuration, errMsg), configuration, errMsg);
        }
        public static PropertyObject ReadLegacyOptions(Engine engine, String legacyConfigurationFilePath, String expectedTypeVersion) {
            return CallFunctionInModelSupport(engine, () => ReadLegacyOptionsInternal(legacyConfigurationFilePath, expectedTypeVersion));
        }

        private static PropertyObject WriteModelPluginConfigurationInternal(String configurationFileName, PropertyObject configurationOptions, String configurationSetName, String configurationName, OptionsType type) {
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            PropertyObject errorResultList = null;
            // The returned PropertyObject is the errorResultList the native write fills in; a
            // non-success status throws instead of returning it.
            return ReturnOrThrowException(NativeMethods.WriteModelPluginConfigurationIDispatch(configurationFileName, configurationOptions, configurationSetName, configurationName, type, out errorResultList, errMsg), errorResultList, errMsg);
        }
        public static PropertyObject WriteModelPluginConfiguration(Engine engine, String configurationFileName, PropertyObject configurationOptions, String configurationSetName, String configurationName, OptionsType type) {
            return CallFunctionInModelSupport(engine, () => WriteModelPluginConfigurationInternal(configurationFileName, configurationOptions, configurationSetName, configurationName, type));
        }

        private static Boolean WriteLegacyOptionsInternal(PropertyObject reportOptions, String legacyConfigurationFilePath) {
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            return ReturnOrThrowException<Boolean>(NativeMethods.WriteLegacyOptionsIDispatch(reportOptions, legacyConfigurationFilePath, errMsg), true, errMsg);
        }
        public static void WriteLegacyOptions(Engine engine, PropertyObject reportOptions, String legacyConfigurationFilePath) {
            CallFunctionInModelSupport(engine, () => WriteLegacyOptionsInternal(reportOptions, legacyConfigurationFilePath));
        }

        private static String GetResultProcessingConfigurationFilePathInternal() {
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            var filePath = new StringBuilder(NativeMethods.MAX_PATH);
            // The path buffer is sized NativeMethods.MAX_PATH and has no resize step, so a
            // too-small status throws like any other failure.
            return ReturnOrThrowException(NativeMethods.GetResultProcessingConfigurationFilePathNoEngine(filePath, errMsg), filePath.ToString(), errMsg);
        }
        public static String GetResultProcessingConfigurationFilePath(Engine engine) {
            return CallFunctionInModelSupport(engine, () => GetResultProcessingConfigurationFilePathInternal());
        }

        private static PropertyObject GetConfigurationSetsInfoInternal(PropertyObject configurationSetsArray) {
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            PropertyObject configurationSetsPropertyArray = null;
            return ReturnOrThrowException(NativeMethods.GetConfigurationSetsInfoIDispatch(configurationSetsArray, out configurationSetsPropertyArray, errMsg), configurationSetsPropertyArray, errMsg);
        }
        public static PropertyObject GetConfigurationSetsInfo(Engine engine, PropertyObject configurationSetsArray) {
            return CallFunctionInModelSupport(engine, () => GetConfigurationSetsInfoInternal(configurationSetsArray));
        }

        private static PropertyObject GetConfigurationsInfoInternal(PropertyObject configurationSetsArray) {
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            PropertyObject configurationsArray = null;
            return ReturnOrThrowException(NativeMethods.GetConfigurationsInfoIDispatch(configurationSetsArray, out configurationsArray, errMsg), configurationsArray, errMsg);
        }
        public static PropertyObject GetConfigurationsInfo(Engine engine, PropertyObject configurationSetsArray) {
            return CallFunctionInModelSupport(engine, () => GetConfigurationsInfoInternal(configurationSetsArray));
        }

        private static String GetExpectedTypeVersionInternal(String typeVersionFileName, OptionsType type) {
            // Type version strings start with a 64-character buffer, and the retry below covers
            // longer ones.
            const Int32 typeVersionLength = 64;
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            var size = typeVersionLength;
            StringBuilder typeVersion = new StringBuilder(size);
            var status = NativeMethods.GetExpectedTypeVersionWithSizeIDispatch(typeVersionFileName, type, typeVersion, ref size, errMsg);
            // One retry only: if the native side reports the buffer too small with a positive
            // size, the call repeats with a buffer of that capacity. For example, if the first
            // call sets size to 100, the second uses a 100-character buffer. A second failure, or
            // a size of zero, throws through ReturnOrThrowException.
            if (status == RESULT_BUFFER_TOO_SMALL && size > 0) {
                typeVersion = new StringBuilder(size);
                status = NativeMethods.GetExpectedTypeVersionWithSizeIDispatch(typeVersionFileName, type, typeVersion, ref size, errMsg);
            }
            return ReturnOrThrowException(status, typeVersion.ToString(), errMsg);
        }
        public static String GetExpectedTypeVersion(Engine engine, String typeVersionFileName, OptionsType type) {
            return CallFunctionInModelSupport(engine, () => GetExpectedTypeVersionInternal(typeVersionFileName, type));
        }

        private static Int32 GetConfigurationSetIndexInternal(PropertyObject configurationSets, String configurationName) {
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            // On a non-success status this throws rather than returning index.
            Int32 index = -1;
            return ReturnOrThrowException(NativeMethods.GetConfigurationIndexIDispatch(configurationSets, configurationName, out index, errMsg), index, errMsg);
        }
        public static Int32 GetConfigurationSetIndex(Engine engine, PropertyObject configurationSets, String configurationName) {
            return CallFunctionInModelSupport(engine, () => GetConfigurationSetIndexInternal(configurationSets, configurationName));
        }

        private delegate Int32 StringGetter(PropertyObject obj, StringBuilder value, ref Int32 valueSize, StringBuilder errMsg);
        /// <summary>
        /// Shared retry logic for string getters. valueSize is the first buffer's capacity, and
        /// size carries the needed length back from the native call for one resized retry, the same
        /// pattern as GetExpectedTypeVersionInternal.
        /// </summary>
        private static String CallStringGetter(StringGetter getterFunction, PropertyObject obj, Int32 valueSize) {
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            var value = new StringBuilder(valueSize);
            var size = valueSize;
            var status = getterFunction(obj, value, ref size, errMsg);
            if (status == RESULT_BUFFER_TOO_SMALL && size > 0) {
                value = new StringBuilder(size);
                status = getterFunction(obj, value, ref size, errMsg);
            }
            return ReturnOrThrowException(status, value.ToString(), errMsg);
        }

        /// <summary>
        /// Typed counterpart of CallStringGetter for getters with an out value; it has no resize
        /// step because no buffer is involved.
        /// </summary>
        private static T CallGenericGetter<T>(GenericGetter<T> getterFunction, PropertyObject obj) {
            var errMsg = new StringBuilder(CONFIGURATION_ERROR_STRING_LENGTH);
            var value = default(T);
            return ReturnOrThrowException(getterFunction(obj, out value, errMsg), value, errMsg);
        }

        public static String GetSequenceFile(Engine engine, PropertyObject configuration) {
            // Sequence file paths start with a MAX_PATH buffer, and longer ones go through
            // CallStringGetter's single retry.
            return CallFunctionInModelSupport(engine, () => CallStringGetter(NativeMethods.GetSequenceFile, configuration, NativeMethods.MAX_PATH));
        }

        public static String GetGUID(Engine engine, PropertyObject configuration) {
            const Int32 guidLength = 64;
            // Initial capacity of 64 characters; a longer GUID string is handled by the retry in
            // CallStringGetter.
            return CallFunctionInModelSupport(engine, () => CallStringGetter(NativeMethods.GetGUID, configuration, guidLength));
        }

        public static String GetName(Engine engine, PropertyObject configuration) {
            // Names start with a 1024-character buffer and get the same single retry.
            var nameSize = 1024;
            return CallFunctionInModelSupport(engine, () => CallStringGetter(NativeMethods.GetName, configuration, nameSize));
        }
    }
}
