using System.Collections.Generic;

using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Manages the creation and configuration of property loader override options.
    /// </summary>
    public class PropertyLoaderOverrideOptionsManager
    {
        /// <summary>
        /// Dictionary for caching plugin id and overider options.
        /// </summary>
        private static Dictionary<string, PropertyLoaderOverrideOption> mDictionary;

        /// <summary>
        /// This method returns a configured IPropertyLoaderOverrideOption to customize Property
        /// Loader's behavior. This method will call GetPlugins via Core System DLL.
        /// This method returns an override options object based upon a given plugin ID. If not plugin is found,
        /// null is returned.
        /// This method will call into Core System DLL. 
        /// </summary>
        public static PropertyLoaderOverrideOption GetOverrideOptionsForPluginId(string pluginId, object propertyLoaderContext, SequenceContext sequenceContext)
        {

            // Created lazily; the cache lives for the whole process and is never cleared.
            if (mDictionary == null)
            {
                mDictionary = new Dictionary<string, PropertyLoaderOverrideOption>();
            }

            // Check the cache first
            PropertyLoaderOverrideOption options;
            // TryGetValue and Add throw on a null pluginId.
            bool inCacheDictionary = mDictionary.TryGetValue(pluginId, out options);
            // A null result from GetPluginOverrideOptions is cached too, so an unknown plugin id
            // is looked up only once, and later calls with other contexts reuse the first result.
            if (inCacheDictionary == false)
            {
                // Create the overide options
                options = GetPluginOverrideOptions(pluginId, propertyLoaderContext, sequenceContext);
                // Cache it
                mDictionary.Add(pluginId, options);
            }
            return options;
        }

        /// <summary>
        /// Creates a configured IPropertyLoaderOverrideOptions object for the plugin with the passed in id. If no plugin
        /// is found, null is returned. 
        /// This method will callInto Core System DLL.
        /// </summary>
        /// <param name="pluginId"></param>
        /// <param name="propertyLoaderContext"></param>
        /// <param name="sequenceContext"></param>
        /// <returns></returns>
        private static PropertyLoaderOverrideOption GetPluginOverrideOptions(string pluginId, object propertyLoaderContext, SequenceContext sequenceContext)
        {
            PropertyLoaderOverrideOption options = null;

            object[] objArray = new object[] { sequenceContext };
            // On failure InvokeFunction shows a message box and returns null, and the next call
            // then runs with a null target.
            object enumerator = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetPlugins", objArray);

            objArray = new object[] { pluginId };
            // GetPlugins' return value is the instance target for this lookup.
            object plugin = PropertyLoaderReflection.InvokeFunction(enumerator, "NationalInstruments.TestStand.PropertyLoader.PluginModules", "GetPropertyLoaderPluginForPluginId", objArray);

            // Without a plugin there is nothing to build options from, so null is returned.
            if (plugin != null)
            {
                objArray = new object[] { propertyLoaderContext, plugin };
                // The "as" cast turns a result of any other type into null rather than throwing.
                options = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetPropertyLoaderOverrideOption", objArray) as PropertyLoaderOverrideOption;
            }
            return options;
        }

    }
}
