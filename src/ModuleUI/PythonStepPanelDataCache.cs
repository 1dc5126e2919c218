/*
 * Validates Python versions, virtual environment paths and modules through the Python adapter.
 * Successful version and path checks are remembered in static lists so that repeats skip the
 * adapter. Any exception from the adapter propagates before anything is cached, so only successful
 * checks are stored. Entries are stored upper-cased and are never removed.
 */
using NationalInstruments.TestStand.Interop.AdapterAPI;
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.TestStand.Interop.API;

namespace ModuleUI
{
    internal class PythonStepPanelDataCache
    {
        private static List<string> mPythonVersionCache = new List<string>();
        private static List<string> mPythonVirtualEnvironmentPathCache = new List<string>();
    
        /// <summary>
        /// Skips empty strings and versions ending in a dot, such as "3.", so those are validated
        /// again on every call; duplicates are ignored after upper-casing.
        /// </summary>
        private static void AddPythonVersionToCache( string version )
        {

            if ( version.Length >0 &&!version.EndsWith(".") && !mPythonVersionCache.Contains( version.ToUpperInvariant() ) )
            {
                mPythonVersionCache.Add ( version.ToUpperInvariant() );
            }
        }

        /// <summary>
        /// Trims before checking, so surrounding spaces do not create separate entries, and a value
        /// made only of spaces is not stored.
        /// </summary>
        private static void AddPythonVirtualEnvironmentPathToCache( string virtualEnvPath )
        {
            virtualEnvPath = virtualEnvPath.Trim();
            if ( virtualEnvPath.Length > 0 &&!mPythonVirtualEnvironmentPathCache.Contains( virtualEnvPath.ToUpperInvariant() ) )
            {
                mPythonVirtualEnvironmentPathCache.Add( virtualEnvPath.ToUpperInvariant() );
            }
        }

        /// <summary>
        /// The lookup ignores case through ToUpperInvariant. The adapter is given an empty virtual
        /// environment path, so only the version is checked.
        /// </summary>
        internal static void ValidatePythonVersion( Engine engine, string pythonVersion )
        {
            if ( !mPythonVersionCache.Contains( pythonVersion.ToUpperInvariant() ) )
            {
                PythonAdapter pythonAdapter = engine.GetAdapterByKeyName( "Python Adapter" ) as PythonAdapter;
                pythonAdapter.ValidatePythonVersionAndVirtualEnvironmentPath( pythonVersion, "" );
                AddPythonVersionToCache( pythonVersion.ToUpperInvariant() );
            }
        }

        internal static void ValidatePythonVirtualEnvironmentPath( Engine engine, string pythonVersion, string pythonVirtualEnvironmentPath )
        {
            // An empty or null path is never validated or cached. The cache key holds the version
            // too, so a path is validated again for another version.
            if ( !mPythonVirtualEnvironmentPathCache.Contains( ( pythonVersion + "|" + pythonVirtualEnvironmentPath ).ToUpperInvariant() ) && !string.IsNullOrEmpty( pythonVirtualEnvironmentPath ) )
            {
                PythonAdapter pythonAdapter = engine.GetAdapterByKeyName( "Python Adapter" ) as PythonAdapter;
                pythonAdapter.ValidatePythonVersionAndVirtualEnvironmentPath( pythonVersion, pythonVirtualEnvironmentPath );
                AddPythonVirtualEnvironmentPathToCache( ( pythonVersion + "|" + pythonVirtualEnvironmentPath ).ToUpperInvariant() );
            }
        }

        /// <summary>
        /// No caching here: every call goes to the adapter.
        /// </summary>
        internal static void ValidatePythonModule( Engine engine, string pythonVersion, string pythonVirtualEnvironmentPath, string pythonModuleAbsPath )
        {
            PythonAdapter pythonAdapter = engine.GetAdapterByKeyName( "Python Adapter" ) as PythonAdapter;
            pythonAdapter.ValidateModule(pythonVersion, pythonVirtualEnvironmentPath, pythonModuleAbsPath);
        }
    }
}
