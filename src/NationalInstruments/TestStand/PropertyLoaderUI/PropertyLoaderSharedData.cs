using System.Windows.Forms;
using DragonNet;

using NationalInstruments.TestStand.PropertyLoaderUI;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Class used to share Core System data
    /// </summary>
    public static class PropertyLoaderSharedData
    {
        /// <summary>
        /// These internal fields hold the common selector state; the Tool* fields below keep the
        /// import and export dialogs' choices apart from each other.
        /// </summary>
        internal static int SelectedSourceIndex;
        internal static FilterOptions PropertySelectorFilter;
        internal static ViewOptions PropertySelectorView;
        internal static string PropertySelectorSearch;
        internal static bool PropertySelectorDisplayingHiddenProperties;


        #region Tool Specific filters
       /// <summary>
        /// Stores the state of Filter combobox in Import dialog 
       /// </summary>
        public static FilterOptions ToolImportPropertySelectorFilter;
        /// <summary>
        /// Stores the state of View combobox in Import Dialog
        /// </summary>
        public static ViewOptions ToolImportPropertySelectorView;
        /// <summary>
        /// Stores the state of Search textbox in import dialog
        /// </summary>
        public static string ToolImportPropertySelectorSearch;

        /// <summary>
        /// Stores the state of Filter combobox in Export dialog 
        /// </summary>
        public static FilterOptions ToolExportPropertySelectorFilter;
        /// <summary>
        /// Stores the state of View combobox in Export Dialog
        /// </summary>
        public static ViewOptions ToolExportPropertySelectorView;
        /// <summary>
        /// Stores the state of Search textbox in export dialog
        /// </summary>
        public static string ToolExportPropertySelectorSearch;
        #endregion

        /// <summary>
        /// Starts with the default data
        /// </summary>
        static PropertyLoaderSharedData()
        {
            // Static fields must hold their defaults before first use, so the type initializer
            // applies the same values ResetData does.
            ResetData();
        }
        
        /// <summary>
        /// Reset Data to default 
        /// </summary>
        public static void ResetData()
        {
            // Every field shared by the dialogs is reset here, so a new field must also be added
            // to this method.
            SelectedSourceIndex = 0;
            PropertySelectorFilter = FilterOptions.ShowAllProperties;
            PropertySelectorView = ViewOptions.DisplayNames;
            PropertySelectorSearch = string.Empty;
            PropertySelectorDisplayingHiddenProperties = false; 

            ToolImportPropertySelectorFilter = FilterOptions.ShowAllProperties;
            ToolImportPropertySelectorView = ViewOptions.DisplayNames;
            ToolImportPropertySelectorSearch = string.Empty;

            ToolExportPropertySelectorFilter = FilterOptions.ShowAllProperties;
            ToolExportPropertySelectorView = ViewOptions.DisplayNames;
            ToolExportPropertySelectorSearch = string.Empty;
        }
        
    }
    
   
}
