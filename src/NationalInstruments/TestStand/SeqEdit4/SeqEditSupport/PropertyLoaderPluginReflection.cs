using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit4.SeqEditSupport
{
    /// <summary>
    /// This class maintains all the assemblies that will be loaded in the application
    /// </summary>
    public class PropertyLoaderPluginReflection
    {
        /// <summary>
        /// Only one plug-in assembly is held at a time; loading a different path replaces it for
        /// every later call.
        /// </summary>
        private static Assembly propertyLoaderpluginDll;

        /// <summary>
        /// This method is to load the property loader plugin dll, given the path of the main library dll.
        /// </summary>
        /// <param name="pathForDll">The path of the PropertyLoader engine Dll</param>
        public static void LoadAssemblies(string pathForDll)
        {
            if(System.IO.File.Exists(pathForDll))
            {
                // The assembly is reloaded only when the path differs from the cached one,
                // ignoring case; the same path reuses the cache.
                if (propertyLoaderpluginDll == null || !pathForDll.Equals(propertyLoaderpluginDll.Location, StringComparison.InvariantCultureIgnoreCase))
                {
                    // Assembly.LoadFrom never unloads the earlier assembly; it remains in the
                    // AppDomain.
                    propertyLoaderpluginDll = Assembly.LoadFrom(pathForDll);
                }
            }
        }

        /// <summary>
        /// This method calls the main functionality for each plugin type.
        /// </summary>
        /// <param name="obj">The class object that will instantiated, pass NULL for static methods.</param>
        /// <param name="name">The name of the class.</param>
        /// <param name="functionName">The name of the static method.</param>
        /// <param name="parameters">List of object parameters to be passed.</param>
        /// <returns>Returns the object returned from the called method.</returns>
        public static object InvokeFunction(object obj, string name, string functionName, object[] parameters)
        {
            // Throws NullReferenceException if no assembly has been loaded; GetType with true
            // throws when the type is missing; GetMethod returns null for an absent method, and
            // Invoke on that null then throws.
            return propertyLoaderpluginDll.GetType(name, true).GetMethod(functionName).Invoke(obj, parameters);
        }
    }
}
