/*
 * Stores the Python module viewer settings in the engine's adapter configuration file through an
 * AdapterCfg wrapper. These settings are the viewer application path, its argument string and a
 * most-recently-used list of viewer applications. The default location and arguments are fixed
 * strings returned as properties; this class never writes them to the configuration.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace ModuleUI
{
    public class PythonModuleViewerSettingsFile
    {
        private Engine mEngine;

        public PythonModuleViewerSettingsFile(Engine engine)
        {
            mEngine = engine;
            // The adapter config file is the engine config file that holds the
            // adapter settings.
            mAdapterConfig = new AdapterCfg(mEngine.GetEngineConfigFile(PropertyObjectFileTypes.FileType_AdapterConfigFile));
        }
        public string PythonModuleViewerAppDefaultLocation
        {
            get { return "notepad.exe"; }
        }
        public string PythonModuleViewerAppDefaultArguments
        {
            get { return "%ModulePath%"; }
        }

        /// <summary>
        /// Reads and writes the configuration entry directly, so a set takes effect for the next
        /// get on the same AdapterCfg.
        /// </summary>
        public string ModuleViewerAppLocation
        {
            get { return mAdapterConfig.GetString(mCfgString_PyModuleViewerApp); }
            set { mAdapterConfig.SetString(mCfgString_PyModuleViewerApp, value); }
        }

        public string ModuleViewerAppArguments
        {
            get { return mAdapterConfig.GetString(mCfgString_PyModuleViewerAppArgument); }
            set { mAdapterConfig.SetString(mCfgString_PyModuleViewerAppArgument, value); }
        }

        public void AddToMRUList(string value)
        {
            // Inserts into the MRU array entry with a cap of mMaxMVAppMRUSize entries, which is 5.
            mAdapterConfig.InsertStringIntoArray(mCfgString_MVAppMRUList, value, true, mMaxMVAppMRUSize);
        }
        private AdapterCfg mAdapterConfig;
        private const int mMaxMVAppMRUSize = 5;

        /// <summary>
        /// These are the key names in the adapter configuration; renaming one would leave
        /// previously saved values unread.
        /// </summary>
        private const string mCfgString_PyModuleViewerApp                = "_PythonAdp_PyModuleViewerAppPath";
        private const string mCfgString_PyModuleViewerAppArgument = "_PythonAdp_PyModuleViewerAppArguments";
        private const string mCfgString_MVAppMRUList = "_PythonAdp_MVAppMRUList";

    }
}
