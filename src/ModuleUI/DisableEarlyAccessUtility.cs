using NationalInstruments.TestStand.Interop.API;



namespace ModuleUI
{
    /// <summary>
    /// This class contains a set of utility methods for system-level control of the LabVIEW NXG Adapter
    /// </summary>
    internal class DisableEarlyAccessUtility
    {
        /// <summary>
        /// Both fields are set once in the constructor; every read and write goes through the
        /// engine's configuration file.
        /// </summary>
        private NationalInstruments.TestStand.Interop.API.Engine mEngine = null;
        private NationalInstruments.TestStand.Interop.API.PropertyObjectFile mConfigFile = null;

        private const int kNoOptions = 0;
        private const string ENGINE_CFG_ADAPTER_CFG_PROP = "_AdapterCfg";
        private const string DisableEarlyAccessLookup = "_GVIAdp_DisableEarlyAccess";

        /// <summary>
        /// Returns the engine's config file adapter config setting for the LabVIEW NXG Adapter
        /// </summary>
        /// <returns>NationalInstruments.TestStand.Interop.API.PropertyObject</returns>
        private PropertyObject GetAdapterCfg()
        {
            // The early-access switch is stored under the adapter configuration container of the
            // engine configuration file.
            return mConfigFile.Data.GetPropertyObject(
                ENGINE_CFG_ADAPTER_CFG_PROP, 
                (NationalInstruments.TestStand.Interop.API.PropertyObjectFlags) kNoOptions);
        }

        internal DisableEarlyAccessUtility(Engine engine)
        {
            mEngine = engine;
            // The configuration file is fetched once, so later reads use this object and not a
            // fresh copy from disk.
            mConfigFile = mEngine.GetEngineConfigFile(PropertyObjectFileTypes.PropObjFile_Config);
        }

        /// <summary>
        /// Retrieve the value of LabVIEW NXG Adapter Disable Early Access option.
        /// </summary>
        /// <returns>bool</returns>
        internal bool GetDisableEarlyAccessFlag()
        {
            return GetAdapterCfg().GetValBoolean(DisableEarlyAccessLookup, (NationalInstruments.TestStand.Interop.API.PropertyObjectFlags)kNoOptions);
        }

        /// <summary>
        /// Set the value of LabVIEW NXG Adapter Disable Early Access option.
        /// </summary>
        /// <param name="newValue">bool</param>
        internal void SetDisableEarlyAccessFlag(bool newValue)
        {
            // The change count is raised before the write so the file is marked modified, and the
            // XML write then saves the setting at once.
            GetAdapterCfg().SetValBoolean(DisableEarlyAccessLookup, (NationalInstruments.TestStand.Interop.API.PropertyObjectFlags)kNoOptions, newValue);
            mConfigFile.IncChangeCount();
            mConfigFile.WriteFile(NationalInstruments.TestStand.Interop.API.WriteFileFormat.WriteFile_Xml);
        }

    }
}
