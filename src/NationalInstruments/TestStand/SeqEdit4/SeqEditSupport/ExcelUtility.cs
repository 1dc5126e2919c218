using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit4.SeqEditSupport
{
    /// <summary>
    /// This class serves as an utility to the PropertyLoader.exe for the time when the plugin is of Excel type
    /// </summary>
    public class ExcelUtility
    {
        /// <summary>
        /// This method has functionality to fetch all the worksheet names within the selected excel file on disk
        /// </summary>
        /// <param name="engine">The TestStand engine.</param>
        /// <param name="absoluteFilePath">The absolute file path that the user has selected.</param>
        /// <returns>The list of worksheet names within the selected excel file on disk.</returns>
        public static List<string> GetExcelWorkSheetNames(Engine engine, string absoluteFilePath)
        {
            // This empty list is replaced by the plug-in result.
            List<string> worksheets = new List<string>();

            // pass this file path to the PluginSpecificHelper
            PluginSpecificHelper pluginHelper = new PluginSpecificHelper(engine.GetTestStandPath(TestStandPaths.kPropertyLoaderPlugin) + "\\PropertyLoader\\NI_Excel.dll", absoluteFilePath);
            // GetNameList returns null when the plug-in result is not a List of string, and Sort
            // would then throw.
            worksheets = pluginHelper.GetNameList();

            // Sorting uses the current culture's string comparison.
            worksheets.Sort();
            return worksheets;
        }
    }
}
