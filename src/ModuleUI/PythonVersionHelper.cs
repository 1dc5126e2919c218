/*
 * Supplies Python version choices from two sources. One is a most-recently-used list kept in the
 * adapter configuration file. The other is the list of supported versions that pass adapter
 * validation on this machine, computed once per process.
 */
using DragonNet.HeaderManager;
using Infragistics.Win.UltraWinTree;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.AxControls;
using NationalInstruments.TestStand.SeqEdit.Support;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ModuleUI;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.TSUtils;
using System.Collections;

namespace ModuleUI
{
    public class PythonVersionHelper
    {
        // Remember the 10 most recent Python version selections.
        private const int mMaxMRUListLength = 10;
        /// <summary>
        /// The key under which the MRU array is stored in the adapter configuration; AddToMRUList
        /// and GetPythonVersionMRUList must use the same key.
        /// </summary>
        private const string mPythonVersionMRULookupString = "_PythonAdp_VersionMRUList";

        private Engine mEngine;

        private readonly AdapterCfg mAdapterCfg;

        /// <summary>
        /// Static, so the first instance that calls GetInstalledPythonVersions fills it for every
        /// instance, and this class never refreshes it.
        /// </summary>
        private static List<string> mInstalledPythonVersions;

        public PythonVersionHelper( Engine engine )
        {
            mEngine = engine;
            mAdapterCfg = new AdapterCfg( mEngine.GetEngineConfigFile( PropertyObjectFileTypes.FileType_AdapterConfigFile ) );
        }

        /// <summary>
        /// Inserts through AdapterCfg with the list capped at mMaxMRUListLength entries.
        /// </summary>
        internal void AddToMRUList( string value )
        {
            mAdapterCfg.InsertStringIntoArray( mPythonVersionMRULookupString, value, true, mMaxMRUListLength );
        }

        internal IEnumerable<string> GetPythonVersionMRUList()
        {
            return mAdapterCfg.GetStringArray( mPythonVersionMRULookupString );
        }

        internal IEnumerable<string> GetInstalledPythonVersions()
        {
            if ( mInstalledPythonVersions == null )
            {
                object failureReason;
                // The resource holds a comma-separated list. RemoveEmptyEntries drops empty items,
                // such as those from ",," or a trailing comma, and each item is trimmed before
                // validation, so " 3.11" becomes "3.11".
                String[] pPythonSupportedVersions = mEngine.GetResourceString( "PYTHON_ADAPTER_INTERNAL", "SUPPORTED_PYTHON_VERSIONS", "", out failureReason )
                                                           .Split( new Char[] { ',' }, StringSplitOptions.RemoveEmptyEntries );


                var pythonPackageVersions = new List<string>( pPythonSupportedVersions.Length );
                var pythonAdapter = mEngine.GetAdapterByKeyName( "Python Adapter" ) as PythonAdapter;
                foreach ( var pVer in pPythonSupportedVersions )
                {

                    // A version whose validation throws is left out, and the remaining versions
                    // keep the resource's order.
                    try
                    {
                        var ver = pVer.Trim();
                        pythonAdapter.ValidatePythonVersionAndVirtualEnvironmentPath( ver, "" );

                        pythonPackageVersions.Add( ver );
                    }
                    catch
                    {
                        // some machines may contain partial versions of Python installed, which will cause the check above to fail, resulting in an exception
                        // In this case, we don't want to show this version to the user
                    }
                }

                mInstalledPythonVersions = pythonPackageVersions;
            }

            return mInstalledPythonVersions;
        }
    }
}
