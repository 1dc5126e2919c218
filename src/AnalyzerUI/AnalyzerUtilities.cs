using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using TSCOMP = NationalInstruments.TestStand.Interop.API;
using TSControlsCOMP = NationalInstruments.TestStand.Interop.Controls;
using TSUICOMP = NationalInstruments.TestStand.Interop.UI;
using TSAnalyzer = NationalInstruments.TestStand.Interop.SequenceAnalyzer;


namespace AnalyzerUI
{
    /// <summary>
    /// An extension to TSComboBoxItem that adds a typed value property.
    /// </summary>
    internal sealed class AnalyzerComboBoxItem : TSControlsCOMP.TSComboBoxItemClass
    {
        /// <summary>
        /// Updates the combo box's selected item based on the value.
        /// </summary>
        /// <param name="comboBox">The combo box to update.</param>
        /// <param name="value">The value to select.</param>
        public static void SelectItemInComboBox(ComboBox comboBox, object value)
        {
            // Every item in the list must be an AnalyzerComboBoxItem, or the foreach cast throws
            // InvalidCastException.
            foreach (AnalyzerComboBoxItem item in comboBox.Items)
            {
                // Equals is called on the stored value, so an item built with a null value throws
                // here. Boxed values compare by type as well as content, so the int 1 does not
                // match the double 1.0.
                if (item.mTypedValue.Equals(value))
                {
                    comboBox.SelectedItem = item;
                    // Only the first matching item is selected. If nothing matches, the current
                    // selection is left unchanged.
                    break;
                }
            }
        }

        /// <summary>
        /// Updates the combo box's selected item based on the value.
        /// </summary>
        /// <param name="comboBox">The combo box to update.</param>
        /// <param name="value">The value to select.</param>
        public static void SelectItemInComboBox(TSControlsCOMP.Ax.AxTSComboBox comboBox, object value)
        {
            comboBox.SelectedValue = value;
        }
        /// <summary>
        /// The display text is localized once, at construction. Changing the resource strings later
        /// does not update existing items.
        /// </summary>
        public AnalyzerComboBoxItem(string displayString, object value, string section)
        {
            Text = Utilities.LocalizeString(displayString, section);
            Value = value;
            // The value is kept in a private field as well as in Value, so the lookup above
            // compares against exactly the object that was passed in.
            mTypedValue = value;
        }

		/// <summary>
		/// The ComboBox shows ToString, so this makes the localized text appear instead of the type
		/// name.
		/// </summary>
		public override string ToString()
        {
            return Text;
        }

        private object mTypedValue;
    }

    /// <summary>
    /// Static class containing information needed by the Analyzer UI.
    /// </summary>
    public static class Utilities
    {           
        static private string sMessageBoxCaption = "Analyzer";

        //  Must initialized by calling Initialize.
        static private TSAnalyzer.IAnalyzer sAnalyzer;

        // Indicates whether the application should enable editing of the builtin 
        // anlysis items.
        static private bool mEnableEditingBuiltinItems;

        // Number converter enables string to number and number to string conversions 
        // using EXPR rules.
        static private TestStandNumberConverter sNumberConverter;
        static private bool sIsStandaloneApp;

        /// <summary>
        /// Initializes the analyzer and related classes.
        /// </summary>
        public static void Initialize()
        {
            // Analyzer must be assigned before anything that reads Engine, because Engine is taken
            // from Analyzer. Moving TSImages.Initialize or the number converter above this block
            // would throw NullReferenceException.
            sAnalyzer = new TSAnalyzer.AnalyzerClass();
            sAnalyzer.Initialize();
            Analyzer = sAnalyzer;
            
            TSImages.Initialize(Engine);

            // Create the number converted for use with EXPR.
            sNumberConverter = new TestStandNumberConverter(Engine);

            // The caption is localized only after the engine exists. Until Initialize runs,
            // message boxes use the literal "Analyzer".
            sMessageBoxCaption = LocalizeString("APP_TITLE");

            sIsStandaloneApp = true;
        }
        
        /// <summary>
        /// Un-initializes the analyzer and related classes.
        /// </summary>
        public static void Uninitialize()
        {
            // The image list is released while the engine is still reachable. After this method
            // Engine throws until Initialize is called again.
            TSImages.ReleaseImageList();
            sNumberConverter = null;
            Analyzer = null;
            sAnalyzer = null;
        }

        public static bool EnableEditingBuiltinItems
        {
            get
            {
                return mEnableEditingBuiltinItems;
            }
            // The new value is silently dropped when the engine's super-user option is off, so
            // reading the property back may not return what was set.
            set
            {
				// If the user has selected to use all of the UI features then we need 
                // to make sure that they are allowed to edit the builtin analysis items
                // before proceeding.
                if ((bool)Engine.GetInternalOption(InternalOptions.InternalOption_AnalyzerAllowSuperUserOptions))
                {
                    mEnableEditingBuiltinItems = value;
                }
            }
        }

        public static TSAnalyzer.IAnalyzer Analyzer
        {
            get
            {
                return sAnalyzer;
            }
            set
            {
                sAnalyzer = value;
            }
        }

        public static bool IsStandaloneApp
        {
            get { return sIsStandaloneApp; }
            set { sIsStandaloneApp = value; }
        }

        public static Engine Engine
        {
            get
            {
                // Throws NullReferenceException when Analyzer is null, that is before Initialize
                // or after Uninitialize.
                return Analyzer.Engine;
            }
        }

        public static TestStandNumberConverter NumberConverter
        {
            get
            {
                return sNumberConverter;
            }
        }

        public static System.Drawing.Icon GetIcon(string iconFileName)
        {
            return MiscUtil.GetIconFromTSIconFile(iconFileName, Engine);
        }

        public static ImageList GetImageList()
        {
            return TSImages.ImageList;
        }

        /// <summary>
        /// Returns -1 when no image has that key, and callers pass the index on unchanged.
        /// </summary>
        public static int GetImageIndex(string imageName)
        {
            return TSImages.ImageList.Images.IndexOfKey(imageName);
        }

        public static System.Drawing.Image GetImage(string imageName)
        {
            // Returns null for an unknown key.
            return TSImages.ImageList.Images[imageName];
        }

        public static System.Drawing.Image GetStatusBarProgressAnimation()
        {
            // Load status bar animation from embedded resource
            System.Reflection.Assembly ourAssembly = typeof(Utilities).Assembly;
            // The resource name must match the assembly's embedded resource name exactly. If it
            // does not, GetManifestResourceStream returns null and FromStream throws.
            return System.Drawing.Image.FromStream(ourAssembly.GetManifestResourceStream("NationalInstruments.TestStand.AnalyzerUI.status_anim.gif"));
        }

        public static void SetImageArgs(DragonNet.TIWImageArgs args, string imageName)
        {
            args.ImageList = Utilities.GetImageList();
            args.ImageIndices.Add(Utilities.GetImageIndex(imageName));
        }

        public static void DisplayException(Exception e)
        {
            MiscUtil.DisplayException(Engine, MessageBoxCaption, e);
        }

        /// <summary>
        /// Shows a message box with the LocalizedMessage and Icon.Exclamation.
        /// </summary>
        /// <param name="resourceString">A string will be localized.</param>
        /// <param name="section">The resource string category is used to localize the string.</param>
        public static void ShowWarningMessageBox(string resourceString, string section)
        {
            MessageBox.Show(Utilities.LocalizeString(resourceString, section), MessageBoxCaption,
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Shows a message box with the LocalizedMessage.
        /// </summary>
        /// <param name="localizedMessage">The localized message to show.</param>
        public static void ShowMessageBox(string localizedMessage)
        {
            MessageBox.Show(localizedMessage, MessageBoxCaption);
        }

        /// <summary>
        /// Shows a message box with the LocalizedMessage and icon.
        /// </summary>
        /// <param name="localizedMessage">The localized message to show.</param>
        /// <param name="icon">Icon to display in the message box.</param>
        public static void ShowMessageBox(string localizedMessage, MessageBoxIcon icon)
        {
            MessageBox.Show(localizedMessage, MessageBoxCaption, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// Localizes a string and shows a message box with the LocalizedMessage and icon.
        /// </summary>
        /// <param name="resourceString">A string will be localized.</param>
        /// <param name="section">The resource string category is used to localize the string.</param>
        /// <param name="icon">Icon to display in the message box.</param>
        public static void ShowMessageBox(string resourceString, string section, MessageBoxIcon icon)
        {
            MessageBox.Show(LocalizeString(resourceString, section), MessageBoxCaption, MessageBoxButtons.OK, icon);
        }

        /// <summary>
        /// The default value is "Analyzer".
        /// </summary>
        public static string MessageBoxCaption
        {
            get
            {
                return sMessageBoxCaption;
            }
            set
            {
                sMessageBoxCaption = value;
            }
        }

        /// <summary>
        /// Displays a help topic using the default help file.
        /// </summary>
        /// <param name="topicId">Can be an integer value or an Enum. The value is converted directly to an integer.</param>
        public static void DisplayHelpTopic(Enum topicId)
        {
            // The enum is converted by its underlying integer value, so the enum members must hold
            // the help topic IDs themselves.
            DisplayHelpTopic(Convert.ToInt32(topicId, CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Displays a help topic using the default help file.
        /// </summary>
        /// <param name="topicId">The help topic ID.</param>
        public static void DisplayHelpTopic(int topicId)
        {
            // The wait cursor is restored when the using block ends, even if the help call throws.
            using (AutoWaitCursor wait = new AutoWaitCursor())
                TSHelpManager.DisplayHelpTopic(Engine, topicId);
        }

        /// <summary>
        /// Displays a help topic using the help file specified. The help file path can be
        /// a path to a local help file or a URL to a web HTML file.
        /// </summary>
        /// <param name="helpFilePath">The path or URL to the help file.</param>
        /// <param name="topicId">The help topic ID.</param>
        public static void DisplayHelpTopic(string helpFilePath, int topicId)
        {
            using (AutoWaitCursor wait = new AutoWaitCursor())
                TSHelpManager.DisplayHelpTopic(Engine, helpFilePath, topicId);
        }

        /// <summary>
        /// Options for use with the Utilities.DisplayFileDialog method.
        /// </summary>
        [Flags]
        public enum FileDialogOptions
        {
            /// <summary>
            /// These are bit flags and may be combined, for example SelectSequenceFiles |
            /// MultiSelect = 34. They are not the integer option words that go to
            /// Engine.DisplayFileDialog; the method below translates them into those words.
            /// </summary>
            None = 0,
            SelectDirectories = 1,
            SelectSequenceFiles = 2,
            SelectWorkspaceFiles = 4,
            SelectAnalyzerProjectFiles = 8,
            SelectAnalyzerReportFiles = 16,
            MultiSelect = 32,
            SaveAs = 64,
        }

        /// <summary>
        /// Displays the localized file browse Open or Save As dialog.
        /// </summary>
        /// <param name="title">Dialog title bar text.</param>
        /// <param name="options">File dialog options.</param>
        /// <param name="initialPath">Initial path.</param>
        /// <param name="selectedPaths">The paths selected by user, if the return value is true. At least 1 path is always returned.</param>
        /// <returns>True if the user selected 1 or more file, false if the user cancels the dialog.</returns>
        public static bool DisplayFileDialog(string title, FileDialogOptions options, string initialPath, out List<string> selectedPaths)
        {
            // A null initial path is replaced by an empty string before it reaches the engine.
            if (initialPath == null)
                initialPath = string.Empty;
            selectedPaths = null;

            // displayOptions and win32Flags are raw option words for Engine.DisplayFileDialog. Each
            // flag ORs in further bits, so the base bits are always present.
            int displayOptions = 1155;

            if ((options & FileDialogOptions.SelectDirectories) != 0)
                displayOptions |= 512;

            if ((options & FileDialogOptions.SaveAs) != 0)
                displayOptions |= 64 | 4096;

            int win32Flags = WinFileDialogFlags.OFN_HIDEREADONLY;

            if ((options & FileDialogOptions.MultiSelect) != 0)
                win32Flags |= 512;

            // SaveAs and open mode add different bits, so exactly one of the two branches always
            // contributes.
            if ((options & FileDialogOptions.SaveAs) != 0)
                win32Flags |= 2048 | 2;
            else
                win32Flags |= WinFileDialogFlags.OFN_FILEMUSTEXIST;

            string filters = string.Empty;
            string defExt = "";

            // Each filter is a "label|pattern|" pair and the pairs are concatenated in this fixed
            // order. The order decides which type is listed first.
            if ((options & FileDialogOptions.SelectSequenceFiles) != 0)
            {
                filters += LocalizeString("FILE_DIALOG_SEQUENCE_FILES") + "|*.seq|";
                displayOptions |= 2048;
            }

            if ((options & FileDialogOptions.SelectWorkspaceFiles) != 0)
            {
                filters += LocalizeString("FILE_DIALOG_WORKSPACE_FILES") + "|*.tsw|";
            }

            if ((options & FileDialogOptions.SelectAnalyzerProjectFiles) != 0)
            {
                filters += LocalizeString("FILE_DIALOG_PROJECT_FILES") + "|*.tsaproj|";
                defExt = ".tsaproj";
            }

            // When both project and report files are requested, the report extension wins as the
            // default, because this assignment comes last.
            if ((options & FileDialogOptions.SelectAnalyzerReportFiles) != 0)
            {
                defExt = ".xml";
                filters += LocalizeString("FILE_DIALOG_REPORT_FILES") + "|*.xml|";
            }

            // The closing extra "|" ends the list. For example, sequence files alone give
            // "<label>|*.seq||". With no type flags the filter stays empty.
            if (filters.Length > 0)
                filters += "|";

            // Type.Missing lets these optional COM ref parameters keep the engine's defaults.
            object fileFilterIndex = Type.Missing;
            object dialogOptions = Type.Missing;

            string[] paths, fileTypes;
           
            bool returnValue = Engine.DisplayFileDialog(title, "", initialPath, out paths, out fileTypes, displayOptions, defExt, win32Flags, filters, null, ref fileFilterIndex, ref dialogOptions);

            if (returnValue)
            {
                // paths is read only when the dialog was accepted. On cancel, selectedPaths stays
                // null.
                selectedPaths = new List<string>(paths.Length);
                selectedPaths.AddRange(paths);
            }

            return returnValue;
        }

        /// <summary>
        /// Displays the localized file browse Open dialog. The selected path is disallowed to
        /// have multiple entries.
        /// </summary>
        /// <param name="title">Dialog title bar text.</param>
        /// <param name="options">File dialog options. Must not include Utilities.FileDialogOptions.MultiSelect.</param>
        /// <param name="selectedPath">The selected path, if the return value is true.</param>
        /// <returns>True if the user selected a file, false if the user cancels the dialog.</returns>
        public static bool DisplayFileDialog(string title, FileDialogOptions options, ref string selectedPath)
        {
            // Assumes at least one path on success, as the overload's contract states. On cancel,
            // selectedPath keeps its incoming value.
            List<string> selectedPaths;
            bool result = DisplayFileDialog(title, options, selectedPath, out selectedPaths);
            if (result)
                selectedPath = selectedPaths[0];
            return result;
        }

        /// <summary>
        /// Gets the localized version of a string.  If a localization is not available, the same string
        /// is returned.
        /// </summary>
        /// <param name="text">The string to localize.</param>
        /// <param name="section">The resource string category to lookup.</param>
        public static string LocalizeString(string text, string section)
        {
            // First check for a localized string in the given section.
            object localized;
            // The text doubles as both key and default, so an untranslated string comes back
            // unchanged.
            string localizedString = Engine.GetResourceString(section, text, text, out localized);

            // Only look in the common section if no localization was returned and the
            // given section is not the common section.
            if ((bool)localized == false && !String.Equals(section, "ANALYZER_UI_COMMON"))
                localizedString = Engine.GetResourceString("ANALYZER_UI_COMMON", text, text, out localized);

            return localizedString;
        }

        /// <summary>
        /// Gets the localized version of a string. If a localization does not exist, the input string is returned.
        /// </summary>
        /// <param name="text">The string to localize.</param>
        public static string LocalizeString(string text)
        {
            return LocalizeString(text, "ANALYZER_UI_COMMON");
        }

        /// <summary>
        /// Localizes the text for the given control.
        /// </summary>
        /// <param name="control">The control whose text will be localized.</param>
        public static void LocalizeStrings(Control control)
        {
            LocalizeStrings(control, "ANALYZER_UI_COMMON");
        }

        /// <summary>
        /// Returns a TestStand translator object that wraps Utilities.LocalizeString.
        /// </summary>
        /// <param name="section">The resource string category for the Analyzer UI.</param>
        /// <returns>An ITranslator object.</returns>
        public static NationalInstruments.TestStand.SeqEdit.Support.ITranslator GetTranslator(string section)
        {
            return new Translator(section);
        }

        /// <summary>
        /// Adapts LocalizeString to the sequence editor's ITranslator, fixing the section at
        /// construction.
        /// </summary>
        private class Translator : NationalInstruments.TestStand.SeqEdit.Support.ITranslator
        {
            public Translator(string section)
            {
                mResourceStringCategory = section;
            }

            public string Translate(string text)
            {
                return Utilities.LocalizeString(text, mResourceStringCategory);
            }

            public string ResourceStringCategory
            {
                get
                {
                    return mResourceStringCategory;
                }
            }

            /// <summary>
            /// Uses the section passed in, not the one held by this translator.
            /// </summary>
            public string Translate(string text, string resourceStringCategory)
            {
                return Utilities.LocalizeString(text, resourceStringCategory);
            }

            private string mResourceStringCategory;
        }

        /// <summary>
        /// Localizes the text for the given control.
        /// </summary>
        /// <param name="control">The control whose text will be localized.</param>
        /// <param name="section">The resource string category to lookup.</param>
        public static void LocalizeStrings(Control control, string section)
        {
            // Text boxes and combo boxes are skipped because their Text is user or data content,
            // not a resource key.
            if (!(control is TextBox) && !(control is ComboBox))
            {
                control.Text = LocalizeString(control.Text, section);
            }

            if (!(control is ComboBox))
            {
                // Property panel column names and menu texts are not child controls, so they must
                // be localized explicitly.
                if (control is DragonNet.WndPropertyPanel)
                {
                    DragonNet.WndPropertyPanel panel = control as DragonNet.WndPropertyPanel;

                    foreach (DragonNet.HeaderManager.Column col in panel.Columns)
                    {
                        col.Name = LocalizeString(col.Name, section);
                    }

                    foreach (DragonNet.HeaderManager.ConfigurableColumn col in panel.ConfigurableColumns)
                    {
                        col.Column.Name = LocalizeString(col.Column.Name, section);
                        col.MenuItemText = LocalizeString(col.MenuItemText, section);
                    }
                }
                else if (control is TreeView)
                {
                    // Tree nodes and tool strip items are not in Controls either, so they are
                    // walked here.
                    LocalizeStrings((control as TreeView).Nodes, section);
                }
                else if (control is TabControl)
                {
                    /* do nothing */
                }
                else if (control is CheckedListBox)
                {
                    /* do nothing */
                }
                else if (control is System.Windows.Forms.ToolStrip)
                {
                    System.Windows.Forms.ToolStrip toolStrip = control as System.Windows.Forms.ToolStrip;

                    LocalizeStrings(toolStrip.Items, section);
                }
            }

            if (control != null)
            {
                if (control.ContextMenu != null)
                {
                    LocalizeStrings(control.ContextMenu.MenuItems, section);
                }

                // Recurses into every child, so calling this on a form localizes the whole control
                // tree with one section.
                foreach (Control c in control.Controls)
                {
                    LocalizeStrings(c, section);
                }
            }
        }

        /// <summary>
        /// Localizes the text for the given menu items.
        /// </summary>
        /// <param name="menuItems">The menu items whose text will be localized.</param>
        /// <param name="section">The resource string category to lookup.</param>
        public static void LocalizeStrings(Menu.MenuItemCollection menuItems, string section)
        {
            foreach (MenuItem item in menuItems)
            {
                item.Text = LocalizeString(item.Text, section);

                // Recurses into submenus at any depth.
                LocalizeStrings(item.MenuItems, section);
            }
        }

        private static void LocalizeStrings(System.Windows.Forms.ToolStripItemCollection toolStripItems, string section)
        {
            foreach (System.Windows.Forms.ToolStripItem item in toolStripItems)
            {
                item.Text = LocalizeString(item.Text, section);

                System.Windows.Forms.ToolStripDropDownItem dropDownItem = item as System.Windows.Forms.ToolStripDropDownItem;
                // Only drop-down items carry sub-items. Separators and plain buttons stop here.
                if(dropDownItem != null)
                    LocalizeStrings(dropDownItem.DropDownItems, section);
            }
        }

        private static void LocalizeStrings(TreeNodeCollection nodes, string section)
        {
            foreach (TreeNode node in nodes)
            {
                node.Text = LocalizeString(node.Text, section);

                LocalizeStrings(node.Nodes, section);
            }
        }

        public static void LocalizeListBoxItemStrings(ListBox control, string section)
        {
            for (int i = 0; i < control.Items.Count; i++)
            {
                // Non-string items, such as custom objects, are left untouched.
                string item = control.Items[i] as string;
                if (item != null)
                {
                    control.Items[i] = LocalizeString(item, section);
                }
            }
        }
            
        public static string GetRuleCategoryString(string ruleCategory)
        {
            // Try to find a localized string in the ANALYZER_RULE_CATEGORIES resource string category.
            return LocalizeString(ruleCategory, "ANALYZER_RULE_CATEGORIES" );
        }

        /// <summary>
        /// The value must be boxed as the matching type: bool for Boolean, double for Number. Any
        /// other type throws InvalidCastException at the cast.
        /// </summary>
        public static string GetNonEnumerationRuleSettingValueString(TSAnalyzer.RuleSettingType ruleSettingType, object ruleSettingValue)
        {
            string valueString = String.Empty;

            switch (ruleSettingType)
            {
                case TSAnalyzer.RuleSettingType.RuleSettingTypeBoolean:
                    valueString = (bool)ruleSettingValue ?
                        LocalizeString("BOOLEAN_TRUE", "VALUE DISPLAY STRINGS") :
                        LocalizeString("BOOLEAN_FALSE", "VALUE DISPLAY STRINGS");
                    break;
                case TSAnalyzer.RuleSettingType.RuleSettingTypeNumber:
                    // Uses the expression-language number formatting of the converter created in
                    // Initialize.
                    valueString = NumberConverter.NumberToString((double)ruleSettingValue, true);
                    break;
                case TSAnalyzer.RuleSettingType.RuleSettingTypeString:
                    // A value that is not a string becomes null here, not an empty string.
                    valueString = ruleSettingValue as string;
                    break;
            }

            // Return an empty string if we couldn't obtain a valid value string
            return valueString;
        }

        /// <summary>
        /// Gets a string corresponding to the value for the given rule setting.
        /// </summary>
        /// <param name="enumerations">List of rule setting enumerations.</param>
        /// <param name="ruleSettingType">Rule setting type.</param>
        /// <param name="enumerationName">Name of the enumeration.</param>
        /// <param name="ruleSettingValue">Rule setting value.</param>
        /// <param name="getLocalizeNames">True to get a localized string.</param>
        /// <returns>Value string.</returns>
        public static string GetRuleSettingValueString(TSAnalyzer.RuleSettingEnumerations enumerations,
            TSAnalyzer.RuleSettingType ruleSettingType, string enumerationName,
            object ruleSettingValue, bool getLocalizeNames)
        {
            string valueString = String.Empty;
            if (RuleSettingEnumerationUtility.SettingIsEnumeration(enumerationName))
            {
                valueString = RuleSettingEnumerationUtility.GetEnumerationItemNameFromValue(enumerations,
                    enumerationName, ruleSettingValue, getLocalizeNames);
            }
            else
            {
                valueString = GetNonEnumerationRuleSettingValueString(ruleSettingType, ruleSettingValue);
            }

            return valueString;
        }

        /// <summary>
        /// Converts a System.Array to a System.Collections.Generic.List.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array"></param>
        /// <returns></returns>
        public static List<T> ArrayToList<T>(T[] array)
        {
            return new List<T>(array);
        }

        /// <summary>
        /// Converts a System.Collections.Generic.List to a System.Array.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static T[] ListToArray<T>(List<T> list)
        {
            T[] array = new T[list.Count];
            list.CopyTo(array);
            return array;
        }

        public static string GetRuleCategoriesString(string ruleCategory)
        {
            // Empty segments are dropped, so "A..B." becomes ["A","B"] and is rejoined as "A.B",
            // with each part localized separately.
            string[] ruleCategories = ruleCategory.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            
            for(int i=0; i<ruleCategories.Length; i++)
            {
                ruleCategories[i] = GetRuleCategoryString(ruleCategories[i]);
            }

            return String.Join(".", ruleCategories);
        }

        /// <summary>
        /// Returns the file path to a Windows icon with the appropriate severity.
        /// </summary>
        /// <param name="severity">The severity to be converted to a image.</param>
        /// <returns>The file path to a Windows icon with the appropriate severity.</returns>
        public static string GetSeverityImage(TSAnalyzer.RuleSeverity severity)
        {
            string iconPath = "";
            switch (severity)
            {
                case TSAnalyzer.RuleSeverity.Error:
                    iconPath = @"NI_Analyzer\SeverityError.ico";
                    break;
                case TSAnalyzer.RuleSeverity.Information:
                    iconPath = @"NI_Analyzer\SeverityInformation.ico";
                    break;
                case TSAnalyzer.RuleSeverity.Warning:
                    iconPath = @"NI_Analyzer\SeverityWarning.ico";
                    break;
                // An unrecognised severity, including RuleSeverityDefault, gives an empty path.
                default:
                    iconPath = "";
                    break;
            }
            return iconPath;
        }
        /// <summary>
        /// Gets the localized display string for a severity type.
        /// </summary>
        /// <param name="severity">The severity to be converted to a string.</param>
        /// <returns>Severity type string.</returns>
        public static string GetSeverityString(TSAnalyzer.RuleSeverity severity)
        {
            string severityString = "";
            switch (severity)
            {
                case TSAnalyzer.RuleSeverity.Error:
                    severityString = LocalizeString("SEVERITY_ERROR");
                    break;
                case TSAnalyzer.RuleSeverity.Information:
                    severityString = LocalizeString("SEVERITY_INFORMATION");
                    break;
                case TSAnalyzer.RuleSeverity.Warning:
                    severityString = LocalizeString("SEVERITY_WARNING");
                    break;
                // RuleSeverityDefault has its own string here but no icon in GetSeverityImage.
                case TSAnalyzer.RuleSeverity.RuleSeverityDefault:
                    severityString = LocalizeString("SEVERITY_DEFAULT");
                    break;
                default:
                    severityString = LocalizeString("SEVERITY_UNKNOWN");
                    break;
            }

            return severityString;
        }

        /// <summary>
        /// Gets the localized display string for a rule setting type.
        /// </summary>
        /// <param name="settingType">The setting type to get the localized display string for.</param>
        /// <returns>Setting type string.</returns>
        public static string GetRuleSettingTypeString(TSAnalyzer.RuleSettingType settingType)
        {
            string settingTypeString = string.Empty;
            switch (settingType)
            {
                case TSAnalyzer.RuleSettingType.RuleSettingTypeBoolean:
                    settingTypeString = LocalizeString("CUSTOM_SETTING_BOOLEAN_TYPE");
                    break;
                case TSAnalyzer.RuleSettingType.RuleSettingTypeNumber:
                    settingTypeString = LocalizeString("CUSTOM_SETTING_NUMBER_TYPE");
                    break;
                case TSAnalyzer.RuleSettingType.RuleSettingTypeString:
                    settingTypeString = LocalizeString("CUSTOM_SETTING_STRING_TYPE");
                    break;
                // An unknown setting type gives an empty string.
                default:
                    break;
            }
            return settingTypeString;
        }

        /// <summary>
        /// Updates a rule set for changes in the rule definitions.
        /// </summary>
        /// <param name="ruleSet">The rule set to update.</param>
        public static void UpdateRuleSet(TSAnalyzer.RuleSet ruleSet, IDictionary<string, string> renamedRuleIds)
        {
            if (renamedRuleIds != null)
            {
                // Iterates through our list of changed IDs and changes this rule set
                // accordingly.
                foreach (string oldRuleID in renamedRuleIds.Keys)
                {
                    string newRuleID = renamedRuleIds[oldRuleID];
                    ruleSet.RenameRuleId(oldRuleID, newRuleID);
                }
            }

            // Runs even when renamedRuleIds is null, so the set is always brought in line with the
            // current rules.
            ruleSet.ConformToRules();
        }

        /// <summary>
        /// Gets the localized rule set name.
        /// </summary>
        /// <param name="ruleSet">Rule set to get.</param>
        /// <returns>The display name of the rule set.</returns>
        public static string GetRuleSetName(TSAnalyzer.RuleSet ruleSet)
        {
            // The built-in project set is stored under a fixed internal name and shown under a
            // localized name instead.
            if (IsNewProjectSet(ruleSet))
            {
                return LocalizeString("PROJECT_RULE_SET_NAME");
            }
            else
            {
                return ruleSet.Name;
            }
        }

        public static bool IsNewProjectSet(TSAnalyzer.RuleSet ruleSet)
        {
            return ruleSet.Name == "NI_Project";
        }

        public static int FindMessageIndex(TSAnalyzer.AnalysisMessages messages, TSAnalyzer.AnalysisMessage message)
        {
            for (int i = 0; i < messages.Count; i++)
            {
                // Matches by reference identity, so an equal but distinct message object is not
                // found.
                if (Object.ReferenceEquals(messages[i], message))
                    return i;
            }

            return -1;
        }

        public static int FindRuleIndex(TSAnalyzer.RulesFile rulesFile, string ruleId)
        {
            for (int i = 0; i < rulesFile.Rules.Count; i++)
            {
                // Rule IDs are compared without regard to case, and the first match is returned.
                if (MiscUtil.StringEqualsIgnoreCase(rulesFile.Rules[i].Id, ruleId))
                    return i;
            }

            return -1;
        }

        public static int FindRuleModuleIndex(TSAnalyzer.RulesFile rulesFile, TSAnalyzer.AnalyzerModule module)
        {
            for (int i = 0; i < rulesFile.RuleModules.Count; i++)
            {
                TSAnalyzer.RuleModule ruleModule = rulesFile.RuleModules[i];

                // A module matches only when both path and function are equal, ignoring case.
                if (MiscUtil.StringEqualsIgnoreCase(ruleModule.Module.Path, module.Path)
                    && MiscUtil.StringEqualsIgnoreCase(ruleModule.Module.Function, module.Function))
                {
                    return i;
                }
            }

            return -1;
        }

        public static int FindRuleSetIndex(TSAnalyzer.RulesFile rulesFile, string configurationName)
        {
            for (int i = 0; i < rulesFile.RuleSets.Count; i++)
            {
                if (MiscUtil.StringEqualsIgnoreCase(rulesFile.RuleSets[i].Name, configurationName))
                    return i;
            }

            return -1;
        }

        public static TSAnalyzer.Rule FindRule(TSAnalyzer.RulesFile rulesFile, string ruleId)
        {
            int ruleIndex = FindRuleIndex(rulesFile, ruleId);
            if (ruleIndex < 0)
                return null;
            else
                return rulesFile.Rules[ruleIndex];
        }

        public static TSAnalyzer.RuleModule FindRuleModule(TSAnalyzer.RulesFile rulesFile, TSAnalyzer.AnalyzerModule module)
        {
            int moduleIndex = FindRuleModuleIndex(rulesFile, module);
            if (moduleIndex < 0)
                return null;
            else
                return rulesFile.RuleModules[moduleIndex];
        }

        public static TSAnalyzer.RuleSet FindRuleSet(TSAnalyzer.RulesFile rulesFile, string configurationName)
        {
            int ruleSetIndex = FindRuleSetIndex(rulesFile, configurationName);
            if (ruleSetIndex < 0)
                return null;
            else
                return rulesFile.RuleSets[ruleSetIndex];
        }



        /// <summary>
        /// Display file selector for Rules file. Path selected is verified.
        /// </summary>
        /// <param name="initialPath">the path sent to the file, folder selector.</param>
        /// <returns>the new Rules file.</returns>
        public static string BrowseToWriteRulesFile(string initialPath)
        {
            string newPath = null;
            // Raw option words for Engine.DisplayFileDialog, passed through unchanged.
            int displayOptions = 4291;

            int win32Flags = 2054;

            string filters = LocalizeString("FILE_DIALOG_RULES_FILES") + "|*.tsarules||";

            object fileFilterIndex = Type.Missing;
            object dialogOptions = Type.Missing;

            string[] paths, fileTypes;

            if (Engine.DisplayFileDialog(String.Empty, String.Empty, initialPath, out paths, out fileTypes,
                displayOptions, String.Empty, win32Flags, filters, null, ref fileFilterIndex, ref dialogOptions))
            {
                // Only the first path is used. A canceled dialog returns null.
                newPath = paths[0];
            } //end if dialog was not canceled.

            return newPath;
        }

        /// <summary>
        /// Display file dialog for a rules file.  The selected file is verified.
        /// </summary>
        /// <param name="initialPath">Path used to start the file selection dialog.</param>
        /// <returns>the selected rules file path.</returns>
        public static string BrowseToReadRulesFile(string initialPath)
        {
            string newPath = null;

            // Options for what to display to the user when requesting a rules file.
            int displayOptions = 131;

            int win32Flags = 4100;

            // The types of files programmers are allowed to select.
            string filter = LocalizeString("FILE_DIALOG_RULES_FILES") + "|*.tsarules||";

            object fileFilterIndex = Type.Missing;
            object dialogOptions = Type.Missing;

            string[] paths, fileTypes;
            
            // If the programmer does not cancel the dialog box, get the value they selected.
            if (Engine.DisplayFileDialog(String.Empty, String.Empty, initialPath, out paths, out fileTypes,
                displayOptions, ".tsarules", win32Flags, filter, null, ref fileFilterIndex, ref dialogOptions))
            {
                newPath = paths[0];
            } //end if dialog was not canceled.

            return newPath;
        } //BrowseToReadRulesFile

        internal static Dictionary<string, TSAnalyzer.RuleSeverity> GetRuleSeverityDictionary(TSAnalyzer.Rules rules)
        {
            if (rules == null)
                throw new ArgumentNullException("rules");

            Dictionary<string, TSAnalyzer.RuleSeverity> result = new Dictionary<string, TSAnalyzer.RuleSeverity>(); 
            foreach (TSAnalyzer.Rule rule in rules)
            {
                // Dictionary.Add throws ArgumentException if two rules share an ID. The comparison
                // is case-sensitive, unlike FindRuleIndex.
                result.Add(rule.Id, rule.Severity);
            }
            return result;
        }

        /// <summary>
        /// rulesUsedForAnalysis is only checked for null. The result depends solely on the
        /// messages' own severities.
        /// </summary>
        internal static OutputMessageSeverityTypes GetRuleSeverityTypes(TSAnalyzer.AnalysisMessages messages, TSAnalyzer.Rules rulesUsedForAnalysis)
        {
            if (messages == null)
                throw new ArgumentNullException("messages");
            if (rulesUsedForAnalysis == null)
                throw new ArgumentNullException("rulesUsedForAnalysis");

            bool error = false;
            bool warning = false;

            foreach (TSAnalyzer.AnalysisMessage message in messages)
            {
                TSAnalyzer.RuleSeverity severity = message.Severity;
                if (severity == TSAnalyzer.RuleSeverity.Warning)
                    warning = true;
                else if (severity == TSAnalyzer.RuleSeverity.Error)
                    error = true;
                // Error is the highest severity, so the scan stops at the first one. An empty
                // message list yields Information.
                if (error)
                    break;
            }

            if (error)
                return OutputMessageSeverityTypes.OutputMessageSeverity_Error;
            if (warning)
                return OutputMessageSeverityTypes.OutputMessageSeverity_Warning;
            return OutputMessageSeverityTypes.OutputMessageSeverity_Information;
        }

    }

    /// <summary>
    /// Looks up named rule setting enumerations and converts between their stored numeric values
    /// and their item names.
    /// </summary>
    internal static class RuleSettingEnumerationUtility
    {
        public static bool SettingIsEnumeration(string enumerationName)
        {
            // Both null and "" mean a plain setting, so either sends the caller down the
            // Boolean/Number/String path.
            return enumerationName != null && enumerationName.Length > 0;
        }

        private static TSAnalyzer.RuleSettingEnumeration FindEnumeration(
            TSAnalyzer.RuleSettingEnumerations enumerations, string enumerationName)
        {
            TSAnalyzer.RuleSettingEnumeration result = null;
            foreach (TSAnalyzer.RuleSettingEnumeration enumeration in enumerations)
            {
                // Names are compared without regard to case, and the first match wins when two
                // enumerations differ only in case.
                if (MiscUtil.StringEqualsIgnoreCase(enumeration.Name, enumerationName))
                {
                    result = enumeration;
                    break;
                }
            }
            return result;
        }

        public static DragonNet.ValuePair[] GetEnumerationValuePairs(
            TSAnalyzer.RuleSettingEnumerations enumerations, string enumerationName,
            bool getLocalizedNames)
        {
            List<DragonNet.ValuePair> result = new List<DragonNet.ValuePair>();
            TSAnalyzer.RuleSettingEnumeration enumeration = FindEnumeration(enumerations, enumerationName);
            // An unknown enumeration name yields an empty array rather than null.
            if (enumeration != null)
            {
                foreach (TSAnalyzer.RuleSettingEnumerationItem enumerationItem in enumeration.Items)
                {
                    // The value is always the numeric item value; only the display half depends on
                    // getLocalizedNames.
                    result.Add(new DragonNet.ValuePair(getLocalizedNames ? enumerationItem.DisplayName : enumerationItem.Name, enumerationItem.Value));
                }
            }
            return Utilities.ListToArray(result);
        }

        public static string GetEnumerationItemNameFromValue(
            TSAnalyzer.RuleSettingEnumerations enumerations, string enumerationName,
            object value, bool getLocalizedName)
        {
            string name = null;
            // Only boxed doubles are matched, so an int or a string holding the same number falls
            // through to INVALID_ENUM_VALUE.
            if (value is double) {
                double doubleValue = (double)value;
                TSAnalyzer.RuleSettingEnumeration enumeration =
                    FindEnumeration(enumerations, enumerationName);
                if (enumeration != null) {
                    foreach (TSAnalyzer.RuleSettingEnumerationItem enumerationItem in enumeration.Items) {
                        // Exact double equality is used, so a computed value such as 0.1+0.2 does
                        // not match an item stored as 0.3.
                        if (enumerationItem.Value == doubleValue) {
                            name = getLocalizedName ? enumerationItem.DisplayName : enumerationItem.Name;
                            break;
                        }
                    }
                }
            }
            // Covers a non-double value, an unknown enumeration name and a value with no matching
            // item alike, so callers always get a displayable string and never null.
            if (name == null) {
                return Utilities.LocalizeString("INVALID_ENUM_VALUE");
            }
            return name;
        }
    }
}
