using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.IO.Compression;
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using System.Linq;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Class with a part of the PropertyLoaderDataModel .Net classes. 
    /// Has all Data classes. The functional part is moved O those classes
    /// </summary>
    /// 
    #region Data Model

    // Class corresponding to element Items in SourceInformation xml into Json for the Import action
    public class ImportPropertyItemInSouce
    {
        public string GroupId { get; set; }
        public string SequenceName { get; set; }
        public string StepId { get; set; }
        public string PropertyLookupOrAlias { get; set; }
        public PropertySelectorCategory Category { get; set; }
        public string TypeName { get; set; }
        public string LowerDimension { get; set; }
        public string UpperDimension { get; set; }
    }

    // Class corresponding to element PropertyGroup in SourceInformation xml into Json for the Import action
    public class PropertySourceGroupInSouce
    {
        public string Name { get; set; }
        public string ID { get; set; }
        public string Description { get; set; }
    }

    // All the information about the IPLugin interface ie. in the implementation - the items returned by 
    // the PropertyLoaderAdapter plugin dll. This information makes the plugin.
    public class PropertyLoaderPluginInformation
    {
        public string Id { get; set; }
        public PropertySelectorSourceType Type { get; set; }
        public string Description { get; set; }
        public string FormatDescription { get; set; }
        public string Extension { get; set; }
        public string IconName { get; set; }
    }

    // Helper class for the error string that is thrown when the adapter plugin is not found.
    public static class PropertyLoaderHelper
    {
        /// <summary>
        /// Builds the message shown when the plugin named in the step's PluginName, PluginId and
        /// Format fields cannot be found.
        /// </summary>
        public static string GetErrorStringForPluginAbsent(Engine engine, PropertyObject propertyObject)
        {
            string format = propertyObject.GetValString("Format", (int)OptionFlags.Default);
            string name = propertyObject.GetValString("PluginName", (int)OptionFlags.Default);
            string id = propertyObject.GetValString("PluginId", (int)OptionFlags.Default);
            return MiscUtil.RStringFormat(engine, "PROPERTY_LOADER", "UNABLE_DETERMINE_PLUGIN", name, id, format);
        }
    }

    // A helper class to get the plugin information from the dll.
    public class PluginModuleInformation
    {
        public PluginModuleInformation()
        {
            PluginInformations = new List<PropertyLoaderPluginInformation>();
        }

        public string PluginPath { get; set; }
        public bool IsPlugin { get; set; }
        public bool PluginContainError { get; set; }
        public string ErrorDescription { get; set; }
        public PropertySelectorPluginType Type { get; set; }
        public List<PropertyLoaderPluginInformation> PluginInformations { get; private set; }
    }

    /// <summary>
    /// An helper class to store the information of the Aliases for a open sequence. 
    /// To support export property selector outside context(of open sequence)
    /// </summary>
    public class AliasNamesInformation
    {
        public string LookUp { get; set; }
        public string Alias { get; set; }
        public string Sequence { get; set; }
        public string StepId { get; set; }
        public PropertySelectorCategory Category { get; set; }
    }

    /// <summary>
    /// A class that has all the properties overriding the Property loader default UI behaviour
    /// </summary>
    public class PropertyLoaderOverrideOption
    {
        public bool OverrideAlias { get; set; }
        public string[] SupportedPropertiesLookup { get; set; }
        public string[] SupportedPropertiesType { get; set; }
        public bool SupportsImportAllData { get; set; }
        public bool SupportsExport { get; set; }
        public bool SupportsViewSource { get; set; }
        public bool SupportsBrowseSource { get; set; }
        public bool SupportsAlias { get; set; }
        public bool SupportsPropertySelector { get; set; }
        public string SupportedStepUniqueId { get; set; }
        public string SupportedTargetSequence { get; set; }
        public bool OverrideImportExportSummary { get; set; }
        public bool SupportsGroups { get; set; }
        public bool OverridePropertyNotPresentInSource { get; set; }
        public PropertyNotPresentInSourceOperation PropertyNotPresentInSourceAction { get; set; }
        public bool OverridePropertyNotPresentInDestination { get; set; }
        public PropertyNotPresentInDestinationOperation PropertyNotPresentInDestinationAction { get; set; }
        public string SourceLocation { get; set; }
    }
    /// <summary>
    /// ListView that selects the Item.
    /// </summary>
    public class ListView_ItemAlwaysSelected : ListView
    {
        /// <summary>
        /// Mouse messages in the range 0x0201 to 0x0209 that land outside any item are dropped, so
        /// clicking empty space does not clear the selection.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if ((m.Msg >= 0x0201 && m.Msg <= 0x0209))
            {
                // The low word of LParam is x and the high word is y in client coordinates.
                Point loc = new Point(m.LParam.ToInt32() & 0xFFFF, m.LParam.ToInt32() >> 16);
                ListViewHitTestInfo info = HitTest(loc);
                switch (info.Location)
                {
                    case ListViewHitTestLocations.None:
                    case ListViewHitTestLocations.BelowClientArea:
                    case ListViewHitTestLocations.RightOfClientArea:
                    case ListViewHitTestLocations.LeftOfClientArea:
                    case ListViewHitTestLocations.AboveClientArea:
                        return;
                }
            }
            base.WndProc(ref m);
        }
    }
    #endregion
}
