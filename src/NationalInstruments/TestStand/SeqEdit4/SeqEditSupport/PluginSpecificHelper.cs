using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit4.SeqEditSupport
{
    /// <summary>
    /// This class serves as a helper methods to the PropertyLoader.exe for various plugin specific functionalities
    /// that are required within the UI.
    /// Note: Only Excel and Database behavior is present currently.
    /// </summary>
    public class PluginSpecificHelper
    {
        private string mDllPath;
        private string mConnectionStringOrFileLocation;
        // Not sensitive of culture. This should match the properties in PropertyLoader.Plugins.NI_Excel.dll.
        private const string excelDll = "NI_Excel";
        /// <summary>
        /// Full type names and method names are resolved by reflection and must match the plug-in
        /// assemblies exactly.
        /// </summary>
        private const string excelHelperClass = "NationalInstruments.TestStand.PropertyLoader.NI_Excel.ExcelPluginHelper";
        private const string databaseHelperClass = "NationalInstruments.TestStand.PropertyLoader.NI_Database.DatabasePluginHelper";
        private const string excelEntryPoint = "GetWorksheetsInFile";
        private const string databaseEntryPoint = "GetTablesInDatabase";
        private Engine mEngine;

        /// <summary>
        /// Initializes a new instance of the  <see cref="PluginSpecificHelper"/> class for excel
        /// </summary>
        /// <param name="dllPath">The path of the PropertyLoader engine dll</param>
        /// <param name="Location">The absolute file path that the user has selected</param>
        public PluginSpecificHelper(string dllPath, string Location)
        {
            mDllPath = dllPath;
            mConnectionStringOrFileLocation = Location;
        }

        /// <summary>
        /// Initializes a new instance of the  <see cref="PluginSpecificHelper"/> class for database
        /// </summary>
        /// <param name="dllPath">The path of the PropertyLoader engine dll</param>
        /// <param name="connectionString">The connection string that the user has entered based on the which data will be fetched</param>
        /// <param name="engine">The <see cref="Engine"/> instance that the form will use to get and set information</param>
        public PluginSpecificHelper(string dllPath, string connectionString, Engine engine)
        {
            mDllPath = dllPath;
            mConnectionStringOrFileLocation = connectionString;
            // Only the database constructor sets the engine; the Excel path leaves it null and
            // never passes it.
            mEngine = engine;
        }
        /// <summary>
        /// This method allows the to return a list of either name of the worksheet within an excel file on disk
        /// or the name of table names that exists within the selected database.
        /// </summary>
        /// <returns>The list of available worksheet names in the selected excel file on disk
        /// or the list of available table names in the selected database.</returns>
        public List<string> GetNameList()
        {
            // If the DLL file is missing, the load is skipped and the previously loaded assembly,
            // if any, is invoked instead.
            PropertyLoaderPluginReflection.LoadAssemblies(mDllPath);
            object result;
            // The path test is case-sensitive.
            if (mDllPath.Contains(excelDll))
            {
                var parameters = new object[1];
                parameters[0] = mConnectionStringOrFileLocation;
                // A null target invokes a static method; the Excel entry point takes only the file
                // path.
                result = PropertyLoaderPluginReflection.InvokeFunction(null, excelHelperClass, excelEntryPoint, parameters);
            }
            else
            {
                var parameters = new object[2];
                parameters[0] = mConnectionStringOrFileLocation;
                parameters[1] = mEngine;
                // The database entry point takes the connection string followed by the engine, in
                // that order.
                result = PropertyLoaderPluginReflection.InvokeFunction(null, databaseHelperClass, databaseEntryPoint, parameters);
            }

            // Any other return type gives null instead of throwing.
            return result as List<string>;
        }
    }
}
