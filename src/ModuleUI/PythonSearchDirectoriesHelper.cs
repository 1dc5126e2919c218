/*
 * Gets Python search directories from the adapter for a version and virtual environment path, and
 * caches each successful answer in a static dictionary shared by all instances.
 */
using System;
using System.Collections.Generic;

using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.API;

namespace ModuleUI
{
    /// <summary>
    /// helper class for obtaining and caching Python search directories
    /// </summary>
    internal class PythonSearchDirectoriesHelper
    {
        internal PythonSearchDirectoriesHelper( Engine engine )
        {
            mEngine = engine;
            mPythonAdapter = mEngine.GetAdapterByKeyName( "Python Adapter" ) as PythonAdapter;
        }

        /// <summary>
        /// Returns null when either argument is null or the adapter call throws. Failures are not
        /// cached, so the next call tries again. Keys are lowercased, so "Env" and "env" share one
        /// entry.
        /// </summary>
        internal IReadOnlyList<string> GetSearchDirectories( string pythonVersion, string pythonVirtualEnvironmentPath )
        {
            IReadOnlyList<string> searchDirectories = null;
            if ( pythonVersion != null && pythonVirtualEnvironmentPath != null )
            {
                var cacheKey = new Tuple<string, string>( pythonVersion.ToLower(), pythonVirtualEnvironmentPath.ToLower() );
                // The adapter is called inside the lock, so concurrent callers wait instead of
                // querying the same key twice; the caller receives the cached list instance
                // itself.
                lock ( mPythonSearchDirectories )
                { 
                    if ( mPythonSearchDirectories.ContainsKey( cacheKey ) )
                    {
                        searchDirectories = mPythonSearchDirectories[cacheKey];
                    }
                    else
                    {
                        try
                        {
                            var searchDirs = new List<string>( mPythonAdapter.GetPythonSearchPaths( pythonVersion, pythonVirtualEnvironmentPath ) );

                            mPythonSearchDirectories[cacheKey] = searchDirs;
                            searchDirectories = searchDirs;
                        }
                        catch
                        {
                            // getting search path failed for this version of python
                        }
                    }
                }
            }

            return searchDirectories;
        }

        /// <summary>
        /// Static, so entries outlive any one helper and are never removed.
        /// </summary>
        private static Dictionary<Tuple<string, string>, List<string>> mPythonSearchDirectories = new Dictionary<Tuple<string, string>, List<string>>();  //cache of the search directories for a certain version and virtual env path

        private Engine mEngine;
        private PythonAdapter mPythonAdapter;
    }
}
