using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit4.SeqEditSupport
{
    /// <summary>
    /// This class serves as an utility to the PropertyLoader.exe for the time when the plugin is one of the types CSV or TXT
    /// </summary>
    public class CSVandTXTUtility
    {
        /// <summary>
        /// This method generates the list of <see cref="ComboBoxItem"/> for 
        /// the various decimal representations that the CSV or TXT might possess.
        /// </summary>
        /// <param name="engine">The TestStand engine.</param>
        /// <returns>The list of <see cref="ComboBoxItem"/> that will denote each possibility of this plugin type.</returns>
        public static IReadOnlyList<ComboBoxItem> GetCSVandTXTComboBoxItems(Engine engine)
        {
            List<ComboBoxItem> comboBoxList = new List<ComboBoxItem>
            {
                new ComboBoxItem
                {
                    // ItemIndex matches the item's position in the list, 0 to 2.
                    ItemIndex = 0,
                    DisplayText = MiscUtil.RString(engine, "IMPORT_EXPORT_TOOL", "USE_PERIOD"),
                    EnumValue = ".",
                    ImageIndex = -1
                },
                new ComboBoxItem
                {
                    ItemIndex = 1,
                    DisplayText = MiscUtil.RString(engine, "IMPORT_EXPORT_TOOL", "USE_COMMA"),
                    EnumValue = ",",
                    ImageIndex = -1
                },
                new ComboBoxItem
                {
                    ItemIndex = 2,
                    DisplayText = MiscUtil.RString(engine, "IMPORT_EXPORT_TOOL", "TESTSTAND_DEFAULT"),
                    EnumValue = MiscUtil.RString(engine, "IMPORT_EXPORT_TOOL", "STATION_OPTIONS_DECIMAL_POINT"),
                    ImageIndex = -1
                }
            };

            return comboBoxList;
        }
    }
}
