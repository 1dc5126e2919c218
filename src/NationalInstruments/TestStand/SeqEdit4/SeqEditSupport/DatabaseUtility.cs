using System.Collections.Generic;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using ErrorProvider = System.Windows.Forms.ErrorProvider;

namespace NationalInstruments.TestStand.SeqEdit4.SeqEditSupport
{
    /// <summary>
    /// This class serves as an utility to the PropertyLoader.exe for the time when the plugin is of database type
    /// </summary>
    public class DatabaseUtility
    {
        #region Constants

        /// <summary>
        /// Text for Column name as present in the database.
        /// </summary>
        public const string ColumnName = "ColumnName";
        /// <summary>
        /// Text for Seq file name column as present in the database.
        /// </summary>
        public const string SeqFileColName = "SEQUENCE_FILE_NAME";
        /// <summary>
        /// Text for Seq name column as present in the database.
        /// </summary>
        public const string SeqColName = "SEQUENCE_NAME";

        #endregion

        #region Public Methods
        /// <summary>
        /// This method will retrieve the error string in case of invalid scenarios such as no name being selected from dropdown or attempting to filter based on invalid columns.
        /// </summary>
        /// <param name="engine">Represents TestStand engine.</param>
        /// <param name="errorProvider">Error provider that is integral part of the UI.</param>
        /// <param name="tableNames">Represents the collection of names present in the database.</param>
        /// <param name="isGroupTable">If true the error is being displayed for group table.</param>
        /// <param name="groupTableText">Text in group table dropdown.</param>
        /// <param name="propertyTableText">Text in property table dropdown.</param>
        /// <returns>An error string which is to be displayed onto the error provider.</returns>
        public static string GetErrorString(Engine engine, ErrorProvider errorProvider, IReadOnlyList<string> tableNames, bool isGroupTable, string groupTableText, string propertyTableText)
        {
            // An empty string means no error; it is also returned when tableNames is null, so a
            // null list skips every check.
            string errString = string.Empty;
            // Earlier errors are cleared on every call, even when no new error is found.
            errorProvider.Clear();
            if (tableNames != null)
            {
                // An empty list means the table fetch failed, and that is reported ahead of any
                // selection error.
                if (tableNames.Count == 0)
                {
                    errString = MiscUtil.RString(engine, "IMPORT_EXPORT_TOOL", "ERROR_FETCHING_TABLE");
                }
                else if (isGroupTable && string.IsNullOrWhiteSpace(groupTableText))
                {
                    errString = MiscUtil.RString(engine, "IMPORT_EXPORT_TOOL", "GROUP_TABLE_EMPTY_ERROR");
                }
                else if (!isGroupTable && string.IsNullOrWhiteSpace(propertyTableText))
                {
                    errString = MiscUtil.RString(engine, "IMPORT_EXPORT_TOOL", "PROPERTY_TABLE_EMPTY_ERROR");
                }
                else
                {
                    bool tableExists = false;
                    // Only the table currently being validated is searched for; the other
                    // selection is compared only in the final check.
                    var value = isGroupTable ? groupTableText : propertyTableText;
                    int count = tableNames.Count;
                    for (int i = 0; i < count; i++)
                    {

                        // Matching ignores case, so "Props" and "PROPS" count as the same table.
                        if(MiscUtil.StringEqualsIgnoreCase(tableNames[i].ToString(), value))
                        {
                            tableExists = true;
                            break;
                        }
                    }

                    // The non-short-circuit & gives the same result here because both operands are
                    // plain booleans.
                    if (!tableExists & isGroupTable)
                    {
                        errString = MiscUtil.RString(engine, "IMPORT_EXPORT_TOOL", "GROUP_TABLE_NOT_FOUND_ERROR");
                    }
                    else if (!tableExists)
                    {
                        errString = MiscUtil.RString(engine, "IMPORT_EXPORT_TOOL", "PROPERTY_TABLE_NOT_FOUND_ERROR");
                    }
                    else if (MiscUtil.StringEqualsIgnoreCase(groupTableText, propertyTableText))
                    {
                        errString = MiscUtil.RString(engine, "IMPORT_EXPORT_TOOL", "GROUP_PROPERTIES_TABLE_SAME_ERROR");
                    }
                }
            }
            return errString;
        }
        /// <summary>
        /// This method populates the <see cref="List{ComboBoxItem}"/>
        /// and returns the table names that are present in the database.
        /// </summary>
        /// <param name="engine">Represents the TestStand engine.</param>
        /// <param name="comboBoxItems">Represents the <see cref="List{ComboBoxItem}"/> which is populated.</param>
        /// <param name="connectionString">The connection string based on which the data is connected to.</param>
        /// <returns>The list of available table names present in database.</returns>
        public static IReadOnlyList<string> GetTableNamesAndPopulateComboBox(Engine engine, out List<ComboBoxItem> comboBoxItems, string connectionString)
        {
            List<string> tableList = new List<string>();
            // The out list is always replaced with a new one, even if the plug-in returns no
            // names.
            comboBoxItems = new List<ComboBoxItem>();
            PluginSpecificHelper pluginHelper = new PluginSpecificHelper(engine.GetTestStandPath(TestStandPaths.kPropertyLoaderPlugin) + "\\PropertyLoader\\NI_Database.dll", connectionString, engine);
            // A null plug-in result would make the foreach below throw.
            tableList = pluginHelper.GetNameList();
            foreach (string value in tableList)
            {
                // Every item gets index 0 and an empty value; only DisplayText carries the table
                // name.
                comboBoxItems.Add(new ComboBoxItem
                {
                    ItemIndex = 0,
                    DisplayText = value,
                    EnumValue = "",
                    ImageIndex = -1
                });
            }

            return tableList;
        }

        /// <summary>
        /// This method checks whether the entry in filter is valid.
        /// </summary>
        /// <param name="engine">The TestStand engine instance.</param>
        /// <param name="mFilterObject">This object represents the filters that be applied.</param>
        /// <returns>An error string if an invalid <see cref="PropertyObject"/> is attempting to be filtered upon.</returns>
        public static string GetFilterErrorString(Engine engine, PropertyObject mFilterObject)
        {
            string errString = string.Empty;
            // Declared outside the loop, so an element without a ColumnName keeps the previous
            // element's value and is checked again with it.
            string notAllowedCheck = string.Empty;
            // Currently only Group and Column names entries disabled in filter settings.
            for (int index = 0, numProps = mFilterObject.GetNumElements(); index < numProps; index++)
            {
                // GetPropertyObjectByOffset is called twice, once for the existence check and once
                // for the read.
                if (mFilterObject.GetPropertyObjectByOffset(index, 0).Exists(ColumnName, 0))
                {
                    notAllowedCheck = mFilterObject.GetPropertyObjectByOffset(index, 0).GetValString(ColumnName, 0);
                }
                // Filtering by sequence name or sequence file name is rejected, ignoring case; one
                // match is enough for the error.
                if (MiscUtil.StringEqualsIgnoreCase(SeqColName, notAllowedCheck) || MiscUtil.StringEqualsIgnoreCase(SeqFileColName, notAllowedCheck))
                {
                    errString = MiscUtil.RString(engine, "IMPORT_EXPORT_TOOL", "INVALID_FILTER_OPTION");
                }
            }
            return errString;
        }

        #endregion
    }
}
