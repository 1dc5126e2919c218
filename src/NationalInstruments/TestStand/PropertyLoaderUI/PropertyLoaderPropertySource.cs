/*
 * Supports editing, in the step settings pane, the list of sources stored in each selected step's
 * "PropertyLoaderSources" array. Three method specifiers add, remove and reorder elements of that
 * array when a property source invokes them on a step object. PropertyLoaderPropertySource
 * forwards every IPropertySource request to an accessor that is rebuilt each time from the current
 * step selection and the rows selected in the panel. Two cell binders customize grid cells: one
 * shows the chosen plugin's icon, and one is an expression box whose extra button changes its
 * image, tooltip and click action to match the current plugin. Both binders ask their parent
 * configuration control for plugin data on each call.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Appends a new source to the step's source array with a name that no existing element uses
    /// and a SourceID.
    /// </summary>
    internal class AddPropertyLoaderMethodInvoker : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            // Get the child property object specified by the lookup string.
            PropertyObject loaders = stepObject.GetPropertyObject("PropertyLoaderSources", 0);
            // We'll clone the element prototype of the array for the new element.
            PropertyObject newSource = loaders.ArrayElementPrototype.Clone("", 0x28000000);
            int origNum = loaders.GetNumElements();

            // The search starts at the current element count. For example, with 3 elements named
            // "Source 0", "Source 3" and "Source 4", it tries "Source 3" and then "Source 4", and
            // it settles on "Source 5".
            int newnum = origNum;
            string sName = "Source";
            string nameNew = sName + " " + MiscUtil.IntToString(newnum, false);
            // Ensure that the name we're giving to the new source doesn't conflict with an existing one.
            while (true)
            {
                bool nameConflicts = false;
                for (int i = 0; i < origNum; i++)
                {
                    // Names are compared without regard to case, so "source 3" also counts as a
                    // conflict.
                    if (MiscUtil.StringEqualsIgnoreCase(loaders.GetPropertyObjectByOffset(i, 0).Name, nameNew))
                    {
                        nameConflicts = true;
                        break;
                    }
                }
                if (!nameConflicts)
                    break;
                newnum++;
                nameNew = sName + " " + MiscUtil.IntToString(newnum, false);
            }
            // Change the name of the new source.
            newSource.Name = nameNew;
            // Assign the new source PropertyObject to "PropertyLoaderSources[origNum]".
            loaders.SetPropertyObjectByOffset(origNum, 1, newSource);
            // Generate UniqueID if not already.
            string uniqueID = newSource.GetValString("SourceID", 0);
            // A SourceID that the prototype already carries is kept. Only an empty one is replaced
            // with a fresh GUID string.
            if (uniqueID == string.Empty)
            {
                uniqueID = System.Guid.NewGuid().ToString();
                newSource.SetValString("SourceID", 0, uniqueID);
            }
            return true;
        }
    }

    /// <summary>
    /// Deletes one element of the step's source array. The index comes from the first argument.
    /// </summary>
    internal class RemovePropertyLoaderMethodInvoker : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            // arguments[0] must be a boxed int, and the cast throws if it is not. The value must
            // be a valid index into the array.
            int selectedIndex = (int)arguments[0];

            stepObject.GetPropertyObject("PropertyLoaderSources", 0).DeleteElements(selectedIndex, 1, 0);
            return true; ;
        }
    }

    /// <summary>
    /// Shifts each selected source one position up or down by deleting it and inserting it again at
    /// the neighbouring index.
    /// </summary>
    internal class MovePropertyLoaderMethodInvoker : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            // arguments[0] holds the selected indices, which the loop expects in ascending order,
            // and arguments[1] gives the direction. Callers must not move index 0 up or the last
            // index down.
            IList<int> selectedIndices = (IList<int>)arguments[0];
            bool isMovingDown = (bool)arguments[1];

            PropertyObject elements = stepObject.GetPropertyObject("PropertyLoaderSources", 0);

            // reverseIndex equals Count-1-i on each pass, so moving down walks the selection from
            // last to first while moving up walks it from first to last.
            int reverseIndex = selectedIndices.Count;
            for (int i = 0; i < selectedIndices.Count; i++)
            {
                reverseIndex--;
                // The order prevents a moved element from landing on a slot that is still to be
                // processed. For example, with [1,2] moving down, 2 moves to 3 first and then 1
                // moves to 2. Starting with 1 would push the original element 1 along twice.
                int indexToMove = (isMovingDown ? selectedIndices[reverseIndex] : selectedIndices[i]);
                int NewIndex = (isMovingDown ? indexToMove + 1 : indexToMove - 1);
                PropertyObject element = elements.GetPropertyObjectByOffset(indexToMove, 0);
                // After the delete, inserting at indexToMove+1 puts the element just after its
                // former next neighbour. Inserting at indexToMove-1 puts it just before its former
                // previous neighbour.
                elements.DeleteElements(indexToMove, 1, 0);
                elements.SetPropertyObjectByOffset(NewIndex, 1, element);
            }
            return true;
        }
    }

    /// <summary>
    /// Acts as the property source for the panel's source grid by delegating each member to an
    /// accessor over the selected sources of the selected steps.
    /// </summary>
    public class PropertyLoaderPropertySource : IPropertySource
    {
        private PropertyPanelControl mPropertyLoaderPanelControl;
        private ISelectedIndices mSelectedPropertyLoaderIndices;
        private StepSettingsPanel mPropertyLoaderSettingsPanel;




        public PropertyLoaderPropertySource(StepSettingsPanel propertyLoaderPanel, PropertyPanelControl propertyLoaderPanelControl)
        {
            mPropertyLoaderSettingsPanel = propertyLoaderPanel;
            mPropertyLoaderPanelControl = propertyLoaderPanelControl;
            // The selection monitor follows the row selection in the panel control, so the indices
            // reflect the rows selected at the moment they are read.
            mSelectedPropertyLoaderIndices = new PropertyPanelSelectionMonitor(mPropertyLoaderPanelControl);
        }



        /// <summary>
        /// Nothing is cached. Each call rebuilds the accessor from the current SelectedSteps and
        /// selected rows, so edits and method invokers act on the selection as it is when they are
        /// requested.
        /// </summary>
        private IPropertySource GetPropertySource()
        {
            return mPropertyLoaderSettingsPanel.SelectedSteps.GetPropertyObjectArrayAccessor("PropertyLoaderSources").GetPropertySource(mSelectedPropertyLoaderIndices);
        }


        public IEditManager EditManager
        {
            get { return GetPropertySource().EditManager; }
        }


        public ISelectedObjects SelectedObjects
        {
            get { return GetPropertySource().SelectedObjects; }
        }

        public ModifyingMethodInvoker<TSelectedObject> GetModifyingMethodInvoker<TSelectedObject>(IModifyingMethodSpecifier<TSelectedObject> methodSpecifier)
        {
            return GetPropertySource().GetModifyingMethodInvoker<TSelectedObject>(methodSpecifier);
        }

        public ModifyingMethodInvoker GetModifyingMethodInvoker(IModifyingMethodSpecifier methodSpecifier)
        {
            return GetPropertySource().GetModifyingMethodInvoker(methodSpecifier);
        }

        public NonModifyingMethodInvoker GetNonModifyingMethodInvoker(INonModifyingMethodSpecifier methodSpecifier)
        {
            return GetPropertySource().GetNonModifyingMethodInvoker(methodSpecifier);
        }

        public IPropertyValueAccessor GetPropertyAccessor(IPropertySpecifier propertySpecifier)
        {
            return GetPropertySource().GetPropertyAccessor(propertySpecifier);
        }

        /// <summary>
        /// Obtains the PropertyObject Accessor of the selected property loader sources
        /// </summary>
        public IPropertyObjectAccessor GetPropertyObjectAccessor(string propertyLookupString)
        {
            return GetPropertySource().GetPropertyObjectAccessor(propertyLookupString);
        }
    }

    /// <summary>
    /// Combo box cell that displays the icon of the plugin currently chosen for a source. It is
    /// enabled only when the parent control allows editing that source.
    /// </summary>
    class PluginTypeCellBinder : VariableComboBoxPropertyPanelCellBinder
    {
        NI_PropertyLoaderConfigurationControl mParentPanel;
        public PluginTypeCellBinder(IPropertySpecifier propertySpecifier, string commandDescription, NI_PropertyLoaderConfigurationControl panel)
            : base(propertySpecifier, commandDescription)
        {
            mParentPanel = panel;
        }

        public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
        {
            // The element layout is set again before both the message path and the window-creation
            // path, so the base class uses the same layout in either path.
            DragonNet.TIWElementArgs args = new DragonNet.TIWElementArgs((short)1, (short)1, (short)0);
            this.Elements = args;
            base.MessageItem(ref msg, propertySource);
        }

        public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct, IPropertySource propertySource)
        {
            DragonNet.TIWElementArgs args = new DragonNet.TIWElementArgs((short)1, (short)1, (short)0);
            this.Elements = args;
            return base.CreateInputWindow(createStruct, propertySource);
        }

        /// <summary>
        /// Returns a loaded image, not a path. The image is the plugin's icon from the TestStand
        /// Icons folder, or the "no plugin selected" icon when there is no plugin information or
        /// the plugin's icon file is not found.
        /// </summary>
        private Image GetPluginImagePath(IPropertySource propertySource)
        {
            string tspath = mParentPanel.Engine.GetTestStandPath((TestStandPaths)8) + @"\Icons\";
            PropertyLoaderPluginInformation info = mParentPanel.GetCurrentPluginInfo(propertySource);
            if (info == null)
            {
                // Backslashes in the built path are replaced with the platform's directory
                // separator before the file is loaded.
                return Image.FromFile((tspath + @"PropertyLoader\NoPluginSelected.ico").Replace('\\', Path.DirectorySeparatorChar));
            }
            else
            {
                Image img = null;
                if (File.Exists(tspath + info.IconName))
                {
                    img = Image.FromFile((tspath + info.IconName).Replace('\\', Path.DirectorySeparatorChar));
                }
                else
                {
                    img = Image.FromFile((tspath + @"PropertyLoader\NoPluginSelected.ico").Replace('\\', Path.DirectorySeparatorChar));
                }
                return img;
            }
        }

        public override void GetImages(DragonNet.TIWImageArgs args, IPropertySource propertySource)
        {
            // Each call builds a new single-image list, so image index 0 always refers to the
            // current plugin's icon.
            args.ImageList = new System.Windows.Forms.ImageList();
            args.ImageList.Images.Add(GetPluginImagePath(propertySource));
            args.ImageIndices.Add(0);
        }
        public override bool GetEnabled(IPropertySource propertySource)
        {
            return base.GetEnabled(propertySource) && mParentPanel.AllowEditingPropertySource(propertySource);
        }
    }

    /// <summary>
    /// Expression cell for a source's location, with an extra button whose image, tooltip and click
    /// action depend on the plugin chosen for that source.
    /// </summary>
    class LocationExpressionCellBinder : ExprTextBoxPropertyPanelCellBinder
    {
        private const int BrowseSourceButtonId = 22;

        NI_PropertyLoaderConfigurationControl mParentPanel;

        public LocationExpressionCellBinder(IPropertySpecifier propertySpecifier, string commandDescription, NI_PropertyLoaderConfigurationControl panel)
            : base(propertySpecifier, commandDescription)
        {
            mParentPanel = panel;
            // The base expression box is given three right-hand buttons. The same count is set
            // again in MessageItem and CreateInputWindow before each call to the base class.
            this.ExprTextBoxProperties.Elements.mRightButtonCount = 3;
            // An empty location expression fails evaluation instead of being accepted.
            ExprTextBoxProperties.EvaluationArgs.AllowEmpty = false;
            ExprTextBoxProperties.EvaluationArgs.ErrorCheck = (NationalInstruments.TestStand.Interop.UI.ErrorCheck)2;
            NationalInstruments.TestStand.Interop.API.EvaluationTypes types = mParentPanel.Engine.NewEvaluationTypes(4);
            ExprTextBoxProperties.EvaluationArgs.ValidEvaluationTypes = types;
        }

        public override void MessageItem(ref DragonNet.TIWMsg msg, IPropertySource propertySource)
        {
            this.ExprTextBoxProperties.Elements.mRightButtonCount = 3;
            base.MessageItem(ref msg, propertySource);
        }

        public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct, IPropertySource propertySource)
        {
            this.ExprTextBoxProperties.Elements.mRightButtonCount = 3;
            return base.CreateInputWindow(createStruct, propertySource);
        }

        public override void GetImages(DragonNet.TIWImageArgs args, IPropertySource propertySource)
        {
            // Only the configure button gets a plugin-specific image: no plugin selected, browse
            // for file-based plugins, or view database for database plugins. Every other element
            // uses the base images.
            if (IsConfigurePluginButton(args.ctlId))
            {
                args.ImageList = TSImages.ImageList;
                PropertyLoaderPluginInformation info = mParentPanel.GetCurrentPluginInfo(propertySource);
                if (info == null)
                {
                    args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey(@"PropertyLoader\NoPluginSelected.ico")); return;
                }
                else
                {
                    
                    if (info.Type == PropertySelectorSourceType.File)
                    {
                        args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey(@"NI_SequenceEditor\StepSettings\ni_Browse.ico"));return;
                    }
                    else if (info.Type == PropertySelectorSourceType.Database)
                {
                    args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey(@"PropertyLoader\ViewDatabase.ico"));return;
                }
                }
            }
            else
            {
                base.GetImages(args, propertySource);
            }
        }
        
        /// <summary>
        /// Recognizes the plugin button by comparing its element id with BrowseSourceButtonId.
        /// </summary>
        private static bool IsConfigurePluginButton(DragonNet.ElementId elementId)
        {
            return (elementId == (DragonNet.ElementId)BrowseSourceButtonId);
        }

        protected override string GetButtonToolTip(DragonNet.ElementId buttonId, IPropertySource propertySource)
        {
            // The tooltip follows the same three cases as the image. Other buttons, and plugin
            // types that are neither file nor database, use the base tooltip.
            if (IsConfigurePluginButton(buttonId))
            {
                PropertyLoaderPluginInformation info = mParentPanel.GetCurrentPluginInfo(propertySource);
                if (info == null)
                {
                    return mParentPanel.GetPropertyPanelControl.Translator.Translate("NO_PLUGIN_SELECTED", "PROPERTY_LOADER_STEP_TYPE");
                }
                else
                {
                    if (info.Type == PropertySelectorSourceType.File)
                    {
                        return mParentPanel.GetPropertyPanelControl.Translator.Translate("BROWSE_FILE_BUTTON", "PROPERTY_LOADER_STEP_TYPE");
                    }
                    else if (info.Type == PropertySelectorSourceType.Database)
                    {
                        return mParentPanel.GetPropertyPanelControl.Translator.Translate("CONFIGURE_DATABASE_BUTTON", "PROPERTY_LOADER_STEP_TYPE");
                    }
                }
            }
            return base.GetButtonToolTip(buttonId, propertySource);
        }

        protected override void OnButtonClick(PropertyPanelCellButton button, DragonNet.InputWindow inputWindow, IPropertySource propertySource, DragonNet.Data rowData, System.Drawing.Point mousePosition)
        {
            // With no plugin chosen, an error box is shown and the method returns early, so the
            // base click handling does not run in that case.
            if (IsConfigurePluginButton(button.ButtonId))
            {
                PropertyLoaderPluginInformation info = mParentPanel.GetCurrentPluginInfo(propertySource);
                if (info == null)
                {
                    TSMessageBox.Show(mParentPanel.Engine, mParentPanel.Translator.Translate("CONFIGURE_EMPTY_PLUGIN"), mParentPanel.Translator.Translate("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                else
                {
                    PropertyLoaderOverrideOption overrideOptions = GetOverrideOptions(propertySource);
                    // A plugin whose override options support browsing does its own browsing. It
                    // is called through reflection with the context, the current location value
                    // and the plugin-specific options, and the string it returns becomes the new
                    // location as an undoable edit.
                    if (overrideOptions != null && overrideOptions.SupportsBrowseSource)
                    {
                        object propertyLoaderContext = NI_PropertyLoaderConfigurationControl.GetPropertyLoaderContext(propertySource, mParentPanel.StepSettingsPanel.SelectedSteps.EditManager.EditContext);
                        object plugin = mParentPanel.GetPropertyLoaderPluginById(propertySource);
                        object[] args = new object[] { propertyLoaderContext };
                        object pluginOptions = mParentPanel.GetPluginSpecificOptionForSelectedSorurce();
                        args = new object[] { propertyLoaderContext, propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.Source.Location")).Value, pluginOptions };
                        string location = PropertyLoaderReflection.InvokeFunction(plugin, "NationalInstruments.TestStand.PropertyLoader.IPropertyLoaderPlugin", "BrowsePropertyLoaderSource", args) as string;
                        IUndoControl command = new PropertyPanelCellUndoControl(mParentPanel.GetPropertyPanelControl, rowData, 4, "CMD");
                        propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.Source.Location")).SetValue(location, command);

                    }
                    else
                    {
                        // Database plugins open the connection dialog with the current location
                        // preloaded, or an empty string if the value cannot be read. Only an OK
                        // result stores the dialog's connection string.
                        if (info.Type == PropertySelectorSourceType.Database)
                        {
                            using (PropertyLoaderDatabaseConfiguration displayForm = new PropertyLoaderDatabaseConfiguration(mParentPanel.StepSettingsPanel.Engine, mParentPanel.SelectedSteps.EditManager.EditContext, true))
                            {
                                string location;
                                if (!propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.Source.Location")).TryGetValue(out location))
                                    location = "";
                                displayForm.LaunchDialog(location);
                                if (displayForm.DialogResult == DialogResult.OK)
                                {
                                    IUndoControl command = new PropertyPanelCellUndoControl(mParentPanel.GetPropertyPanelControl, rowData, 4, "CMD");
                                    propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.Source.Location")).SetValue(displayForm.ConnectionString, command);
                                }
                            }
                        }
                        else
                        {
                            string[] fileNames;
                            string[] relativeFileNames;
                            object selectedFilterIndex = -1;
                            object defExtByIndex = System.Type.Missing;
                            object parent = System.Type.Missing;
                            int dialogStyle = 2048;
                            int options = 4;


                            string location = propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.Source.Location")).Value as string;
                            try
                            {
                                // The location is stored as an expression, so it is evaluated
                                // against the edit context to get the literal path for the file
                                // dialog. If evaluation throws, the dialog starts with an empty
                                // location.
                                NationalInstruments.TestStand.Interop.API.PropertyObject pofl = mParentPanel.SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(location, 2);
                                if (pofl != null)
                                    location = pofl.GetValString("", 0);

                            }
                            catch (Exception)
                            {
                                location = string.Empty;
                            }

                            PropertyLoaderPluginInformation info1 = mParentPanel.GetCurrentPluginInfo(propertySource);
                            // The filter comes from the plugin information. For example, a
                            // description of "Text" and an extension of "txt" give "Text |*.txt|".
                            string filter = info1.FormatDescription + " |*." + info1.Extension + "|";

                            if (mParentPanel.Engine.DisplayFileDialog("", "", location, out fileNames, out relativeFileNames, dialogStyle, "", options, filter, parent, ref selectedFilterIndex, ref defExtByIndex))
                            {
                                string fileName = fileNames[0];
                                // The chosen path is wrapped as a verbatim string expression so
                                // that the cell keeps holding a valid expression. For example,
                                // C:\a\b.txt is stored as @"C:\a\b.txt".
                                fileName = "@\"" + fileName + "\"";
                                IUndoControl command = new PropertyPanelCellUndoControl(mParentPanel.GetPropertyPanelControl, rowData, 4, "CMD");
                                propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.Source.Location")).SetValue(fileName, command);
                            }
                        }
                    }
                
                    // Error indicators are refreshed after any of the three configure paths,
                    // whether or not the location changed.
                    mParentPanel.SetErrorProvider();
                }
            }
            base.OnButtonClick(button, inputWindow, propertySource, rowData, mousePosition);
        }
        public override bool GetEnabled(IPropertySource propertySource, DragonNet.ElementId controlId)
        {
            bool isEnabled = base.GetEnabled(propertySource, controlId);
            // Beyond the base rules, the configure button also requires the location property to
            // be editable.
            if (isEnabled && IsConfigurePluginButton(controlId))
            {
               isEnabled = GetPropertyAccessor(propertySource).IsEditable;
            }
            return isEnabled;
        }

        public override bool GetEnabled(IPropertySource propertySource)
        {
            // The cell is disabled when the base class or the parent control disallows editing,
            // when no plugin is chosen, or when the plugin's override options fix a non-empty
            // source location.
            bool isEnabled = base.GetEnabled(propertySource) && mParentPanel.AllowEditingPropertySource(propertySource);
            if (!isEnabled)
                return isEnabled;
            if (mParentPanel.GetCurrentPluginInfo(propertySource) == null) return false;
            PropertyLoaderOverrideOption overrideOptions = GetOverrideOptions(propertySource);
            if (overrideOptions != null)
            {
                if (!string.IsNullOrEmpty(overrideOptions.SourceLocation))
                    return false;
            }
            return isEnabled;
        }

        /// <summary>
        /// Calls a static entry point through reflection, with a null target, passing the context
        /// and the plugin. The result is null when the call does not return an override option, and
        /// callers check for that.
        /// </summary>
        private PropertyLoaderOverrideOption GetOverrideOptions(IPropertySource propertySource)
        {
            object propertyLoaderContext = NI_PropertyLoaderConfigurationControl.GetPropertyLoaderContext(propertySource, mParentPanel.StepSettingsPanel.SelectedSteps.EditManager.EditContext);
            object[] args;
            object plugin = mParentPanel.GetPropertyLoaderPluginById(propertySource);
            args = new object[] { propertyLoaderContext, plugin };
            return  PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetPropertyLoaderOverrideOption", args) as PropertyLoaderOverrideOption;
        }
    }
}
