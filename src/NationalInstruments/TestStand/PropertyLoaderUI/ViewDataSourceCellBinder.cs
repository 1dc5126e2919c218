/*
 * Drives the button cell that opens a property loader source's data. It picks an icon and tooltip
 * by the current plugin's type: none, file or database. It disables itself when there is nothing
 * to open. On click it either hands off to the plugin's own viewer through reflection, launches
 * the database viewer, or starts the resolved file. Location values are expressions, evaluated
 * against the selected steps' edit context. Paths not found on disk are looked up with
 * Engine.FindFile, searching the sequence search list and then the station search list. Plugin
 * info, the engine, the translator and the selection all come from the parent panel.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DragonNet;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    class ViewDataSourceCellBinder : VariableImageLabelButtonPropertyPanelCellBinder
    {
        /// <summary>
        /// Supplies plugin info, the engine, the translator and the selected steps, and decides
        /// whether a source may be edited.
        /// </summary>
        private NI_PropertyLoaderConfigurationControl mParentPanel;
        public ViewDataSourceCellBinder(NI_PropertyLoaderConfigurationControl panel)
            : base("")
        {
            mParentPanel = panel;
        }
        public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            // The element layout is set again before each base call, both here and in MessageItem,
            // so window creation and message handling see the same layout.
            Elements = new TIWElementArgs(0, 1, 1);
            return base.CreateInputWindow(createStruct, propertySource);
        }
        public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
        {
            Elements = new TIWElementArgs(0, 1, 1);
            base.MessageItem(ref msg, propertySource);
        }

        public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
        {
            // IndexOfKey returns -1 for a key that is not in the list. A plugin type other than
            // file or database adds no index at all.
            args.ImageList = TSImages.ImageList;
            var currentPlugin = mParentPanel.GetCurrentPluginInfo(propertySource);
            if (currentPlugin == null)
            {
                args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\NoPluginSelected.ico"));
            }
            else if (currentPlugin.Type == PropertySelectorSourceType.File)
            {
                args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("ni_file.ico"));
            }
            else if (currentPlugin.Type == PropertySelectorSourceType.Database)
            {
                args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\ViewDatabase.ico"));
            }
        }

        protected override void OnButtonClick(PropertyPanelCellButton button, InputWindow inputWindow, IPropertySource propertySource, Data rowData, Point mousePosition)
        {
            var currentPlugin = mParentPanel.GetCurrentPluginInfo(propertySource);
            if (currentPlugin == null)
            {
                TSMessageBox.Show(mParentPanel.Engine, mParentPanel.Translator.Translate("VIEW_EMPTY_PLUGIN"), mParentPanel.Translator.Translate("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;

            }

            //if a valid data source is not available we simply return
            String dataSource;
            propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.Source.Location")).TryGetValue(out dataSource);
            if (String.IsNullOrWhiteSpace(dataSource))
            {
                return;
            }

            // The argument order, context then plugin object, must match the reflected
            // GetPropertyLoaderOverrideOption, which is invoked with no target object.
            Object[] parameters = new Object[2];
            object context = NI_PropertyLoaderConfigurationControl.GetPropertyLoaderContext(propertySource, mParentPanel.StepSettingsPanel.SelectedSteps.EditManager.EditContext);
            parameters[0] = context;

            object pluginObject = mParentPanel.GetPropertyLoaderPluginById(propertySource);
            parameters[1] = pluginObject;

            PropertyLoaderOverrideOption overrideOption = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetPropertyLoaderOverrideOption", parameters) as PropertyLoaderOverrideOption;


            // A plugin that supports viewing its source takes precedence over the type-based
            // default. It receives the same context plus the plugin-specific options of the
            // selected source.
            if (overrideOption.SupportsViewSource)
            {
                object selectedObject = mParentPanel.GetPluginSpecificOptionForSelectedSorurce();

                Object[] viewParameterList = new Object[2];
                viewParameterList[0] = context;
                viewParameterList[1] = selectedObject;
                PropertyLoaderReflection.InvokeFunction(pluginObject, "NationalInstruments.TestStand.PropertyLoader.IPropertyLoaderPlugin", "ViewPropertyLoaderSource", viewParameterList);
            }
            else if (currentPlugin.Type == PropertySelectorSourceType.Database)
            {
                String databaseString;
                if (propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.Source.Location"))
                    .TryGetValue(out databaseString))
                {
                    if (String.IsNullOrEmpty(databaseString))
                    {
                        TSMessageBox.Show(mParentPanel.Engine, mParentPanel.Translator.Translate("DATABASE_STRING_EMPTY"), mParentPanel.Translator.Translate("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    //evaluate string for name
                    bool evaluationFailed = false;
                    // Evaluation failures are caught and tracked separately from an empty result,
                    // so the user sees DATABASE_STRING_NOT_EVALUATED rather than
                    // DATABASE_STRING_EMPTY.
                    try
                    {
                        PropertyObject propertyObject = mParentPanel.SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(databaseString, 0);
                        if (propertyObject != null)
                        {
                            databaseString = propertyObject.GetValString("", 0);
                        }
                    }
                    catch (Exception)
                    {
                        databaseString = string.Empty;
                        evaluationFailed = true;
                    }

                    if (!String.IsNullOrEmpty(databaseString))
                    {
                        NI_PropertyLoaderConfigurationControl.LaunchDatabaseViewer(databaseString, mParentPanel.Engine);
                        return;
                    }

                    if (evaluationFailed)
                    {
                        TSMessageBox.Show(mParentPanel.Engine, mParentPanel.Translator.Translate("DATABASE_STRING_NOT_EVALUATED"), mParentPanel.Translator.Translate("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    TSMessageBox.Show(mParentPanel.Engine, mParentPanel.Translator.Translate("DATABASE_STRING_EMPTY"), mParentPanel.Translator.Translate("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                // File branch: a location that cannot be read ends the click without a message.
                String fileString;
                if (!propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.Source.Location"))
                    .TryGetValue(out fileString))
                {
                    return;
                }

                if (String.IsNullOrEmpty(fileString))
                {
                    TSMessageBox.Show(mParentPanel.Engine, mParentPanel.Translator.Translate("FILE_PATH_EMPTY"), mParentPanel.Translator.Translate("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //evaluate string for name
                try
                {
                    PropertyObject propertyObject = mParentPanel.SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(fileString, 0);
                    if (propertyObject != null)
                    {
                        fileString = propertyObject.GetValString("", 0);
                    }
                }
                catch (Exception)
                {
                    fileString = string.Empty;
                }

                if (String.IsNullOrEmpty(fileString))
                {
                    TSMessageBox.Show(mParentPanel.Engine, mParentPanel.Translator.Translate("FILE_PATH_NOT_EVALUATED"), mParentPanel.Translator.Translate("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                // A relative or bare name that does not exist from the current directory is
                // resolved through the search lists without prompting, using the first selected
                // step's sequence file as the reference.
                if (!File.Exists(fileString))
                {
                    String fullFilePath;
                    Boolean isSearchListAFolder;
                    Boolean foundFile = mParentPanel.Engine.FindFile(fileString, out fullFilePath, out isSearchListAFolder, FindFilePromptOptions.fpDoNotPrompt, FindFileSearchListOptions.flSequenceSearchListThenStationSearchList, false, mParentPanel.SelectedSteps[0].Sequence.SequenceFile);
                    if (foundFile)
                    {
                        fileString = fullFilePath;
                    }
                }
                // If neither the path nor the search succeeds, the click ends with no message.
                if (File.Exists(fileString))
                {
                    // Hands the resolved path to Process.Start.
                    System.Diagnostics.Process.Start(fileString);
                }
            }
        }
        /// <summary>
        /// Tooltip text follows the same plugin-type choice as GetImages, translated within the
        /// PROPERTY_LOADER_STEP_TYPE category. An unrecognized type gets an empty tooltip.
        /// </summary>
        protected override string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
        {
            var currentPlugin = mParentPanel.GetCurrentPluginInfo(propertySource);
            if (currentPlugin == null)
            {
                return mParentPanel.GetPropertyPanelControl.Translator.Translate("NO_PLUGIN_SELECTED", "PROPERTY_LOADER_STEP_TYPE");
            }
            else if (currentPlugin.Type == PropertySelectorSourceType.File)
            {
                return mParentPanel.GetPropertyPanelControl.Translator.Translate("VIEW_FILE_BUTTON", "PROPERTY_LOADER_STEP_TYPE");
            }
            else if (currentPlugin.Type == PropertySelectorSourceType.Database)
            {
                return mParentPanel.GetPropertyPanelControl.Translator.Translate("VIEW_DATABASE_BUTTON", "PROPERTY_LOADER_STEP_TYPE");
            }
            return "";
        }

        /// <summary>
        /// Editing permission is checked first; after that the current source's data decides.
        /// </summary>
        public override bool GetEnabled(IPropertySource propertySource)
        {
            bool isEnabled = base.GetEnabled(propertySource) && mParentPanel.AllowEditingPropertySource(propertySource);
            if (!isEnabled)
            {
                return isEnabled;
            }

            //Disable button if a valid data source if not available
            PropertyLoaderPluginInformation selectedPluginInformation = mParentPanel.GetCurrentPluginInfo(propertySource);
            if (selectedPluginInformation == null)
            {
                return false;
            }
            else if (selectedPluginInformation.Type == PropertySelectorSourceType.File)
            {
                String filePath;
                // If the location cannot be read for a file source, no check applies and the
                // button stays enabled.
                if (propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.Source.Location")).TryGetValue(out filePath))
                {
                    if (String.IsNullOrEmpty(filePath))
                    {
                        return false;
                    }

                    //evaluate string for name
                    try
                    {
                        // The expression is evaluated on every enabled-state query, with the same
                        // fallback to the raw text when EvaluateEx returns null.
                        PropertyObject propertyObject = mParentPanel.SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(filePath, 0);
                        if (propertyObject != null)
                        {
                            filePath = propertyObject.GetValString("", 0);
                        }
                    }
                    catch (Exception)
                    {
                        filePath = string.Empty;
                    }

                    if (String.IsNullOrEmpty(filePath))
                    {
                        return false;
                    }

                    if (!File.Exists(filePath))
                    {
                        String fullFilePath;
                        Boolean isSearchListAFolder;
                        // Only the outcome of the search matters here; the found path is not kept.
                        Boolean foundFile = mParentPanel.Engine.FindFile(filePath,
                            out fullFilePath,
                            out isSearchListAFolder,
                            FindFilePromptOptions.fpDoNotPrompt,
                            FindFileSearchListOptions.flSequenceSearchListThenStationSearchList,
                            false,
                            mParentPanel.SelectedSteps[0].Sequence.SequenceFile);
                        if (!foundFile)
                        {
                            return false;
                        }
                    }


                }
            }
            else if (selectedPluginInformation.Type == PropertySelectorSourceType.Database)
            {
                String dataSource;
                // For databases only blankness is checked; the expression is not evaluated until
                // the button is clicked.
                if (propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.Source.Location")).TryGetValue(out dataSource))
                {
                    if (String.IsNullOrWhiteSpace(dataSource))
                    {
                        return false;
                    }
                }
            }

            return isEnabled;
        }
    }
}
