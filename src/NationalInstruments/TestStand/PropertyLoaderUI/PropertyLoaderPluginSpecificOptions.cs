/*
 * A user control that shows and edits plugin-specific options for the selected property loader
 * source. The plugin is found by reading the source's PluginId from the selected steps and calling
 * property loader entry points by reflection. The options object is the source's
 * Options.PluginSpecific property on a selected step. RefreshContents disables the controls and
 * hides the summary when several steps are selected, no plugin is found or the editor is
 * read-only; otherwise it shows the plugin's summary text. The configure button runs the plugin's
 * configuration UI inside a BeginEdit/EndEdit pair and then refreshes the summary, and the help
 * button asks the plugin to show its help. Initialize must be called before any other member.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.Controls;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public partial class PropertyLoaderPluginSpecificOptions : UserControl
    {
        #region Member variables
        private NI_PropertyLoaderAdvancedConfigurationControl mParentPanel;
        /// <summary>
        /// Every refresh and button handler resolves this again, so it reflects the PluginId at the
        /// time of the last call.
        /// </summary>
        private object mCurrentPlugin;
        #endregion
        public PropertyLoaderPluginSpecificOptions()
        {
            InitializeComponent();

            this.mPluginSpecificOptions.FlatAppearance.BorderSize = 1;
            this.mHelpButton.FlatAppearance.BorderSize = 1;
        }

        public void Initialize(NI_PropertyLoaderAdvancedConfigurationControl parentPanel)
        {
            mParentPanel = parentPanel;
            //localize labels
            mPluginSpecificOptions.Text = mParentPanel.Translator.Translate("CONFIGURE");
            mPluginSpecificOptionLabel.Text = mParentPanel.Translator.Translate("PLUGIN_SPECIFIC_OPTION");
            mHelpButton.Text = mParentPanel.Translator.Translate("HELP");
            mPluginSpecificOptionSummaryLabel.Text = mParentPanel.Translator.Translate("PLUGIN_SPECIFIC_OPTION_SUMMARY");
            // Resolving the plugin here means mCurrentPlugin is set as soon as Initialize returns.
            GetSelectedPlugin();
        }

        private void GetSelectedPlugin()
        {
            //Get the PluginID corresponding to the PropertyLoaderSource
            string pluginId;
            mParentPanel.SelectedSteps.GetPropertyAccessor("PropertyLoaderSources[" + mParentPanel.SelectedSource.ToString() + "].PluginId").
                TryGetValue(out pluginId);

            // Get PropertyLoaderPlugin associated with this pluginId
            object entryPoints = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetPlugins", new object[] { mParentPanel.SelectedSteps.EditManager.EditContext });
            mCurrentPlugin = PropertyLoaderReflection.InvokeFunction(entryPoints, "NationalInstruments.TestStand.PropertyLoader.PluginModules", "GetPropertyLoaderPluginForPluginId", new object[] { pluginId });
        }

        public void RefreshContents(SequenceContext context)
        {
            GetSelectedPlugin();

            // All three cases make the summary and buttons unusable, so they are disabled, the
            // labels are hidden and no plugin call is made.
            if (mParentPanel.SelectedSteps.Count > 1 || mCurrentPlugin == null || mParentPanel.SelectedSteps.EditManager.ReadOnly)
            {
                mPluginSpecificOptions.Enabled = false;
                mHelpButton.Enabled = false;
                mPluginSpecificOptionSummaryLabel.Visible = false;
                mPluginSpecificOptionSummaryValLabel.Visible = false;
                return;
            }

            mPluginSpecificOptions.Enabled = true;
            mHelpButton.Enabled = true;
            // The summary text is filled in before the labels are made visible.
            RefreshPluginSpecificOptionsSummary();
            mPluginSpecificOptionSummaryLabel.Visible = true;
            mPluginSpecificOptionSummaryValLabel.Visible = true;
        }

        private void RefreshPluginSpecificOptionsSummary()
        {
            // This context is built from the step settings panel and source index and is passed to
            // every plugin call in this class.
            object propertyLoaderContext = NI_PropertyLoaderConfigurationControl.GetPropertyLoaderContext(
                mParentPanel.StepSettingsPanel, mParentPanel.SelectedSource);

            mCurrentPlugin = GetCurrentPlugin();
            PropertyObject pluginSpecificOptions = GetPluginSpecificOptions();
            // If either the plugin or the options are missing, the value label keeps its previous
            // text.
            if (mCurrentPlugin != null && pluginSpecificOptions != null)
            {
                object propertyLoaderPluginSummary = PropertyLoaderReflection.InvokeFunction(mCurrentPlugin,
                    "NationalInstruments.TestStand.PropertyLoader.IPropertyLoaderPlugin",
                    "GetPluginSpecificOptionsSummary", new object[] { propertyLoaderContext, pluginSpecificOptions });
                mPluginSpecificOptionSummaryValLabel.Text = propertyLoaderPluginSummary.ToString();
            }
        }

        /// <summary>
        /// This function invokes the UI for setting plugin specific options on the basis of the plugin
        /// specified by the user and refreshes the options summary afterwards.
        /// </summary>
        private void mPluginSpecificOptions_Click(object sender, EventArgs e)
        {
            object propertyLoaderContext = NI_PropertyLoaderConfigurationControl.GetPropertyLoaderContext(
                mParentPanel.StepSettingsPanel, mParentPanel.SelectedSource);

            mCurrentPlugin = GetCurrentPlugin();
            PropertyObject pluginSpecificOptions = GetPluginSpecificOptions();
            // The plugin's edits to the options fall between BeginEdit and EndEdit. EndEdit is
            // also reached when no plugin or options are found, so the pair stays balanced on that
            // path.
            mParentPanel.SelectedSteps.EditManager.BeginEdit(mPluginSpecificOptions);
            if (mCurrentPlugin != null && pluginSpecificOptions != null)
            {
                PropertyLoaderReflection.InvokeFunction(mCurrentPlugin,
                                        "NationalInstruments.TestStand.PropertyLoader.IPropertyLoaderPlugin",
                                        "ConfigurePluginSpecificOptions",
                                        new object[] { propertyLoaderContext, pluginSpecificOptions, GetSequenceFileLoader(propertyLoaderContext, pluginSpecificOptions) });
                RefreshPluginSpecificOptionsSummary();
            }
            mParentPanel.SelectedSteps.EditManager.EndEdit();
        }

        private object GetSequenceFileLoader(object propertyLoaderContext, PropertyObject pluginSpecificOption)
        {
            return PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetSequenceFileLoader",
                 new object[] { mParentPanel.TargetSequenceFile, propertyLoaderContext, pluginSpecificOption });
        }

        private object GetCurrentPlugin()
        {
            //Get the PluginID corresponding to the PropertyLoaderSource
            string pluginId;
            mParentPanel.SelectedSteps.GetPropertyAccessor("PropertyLoaderSources[" + mParentPanel.SelectedSource.ToString() + "].PluginId").TryGetValue(out pluginId);
            // Get PropertyLoaderPlugin associated with this pluginId
            object entryPoints = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetPlugins", new object[] { mParentPanel.SelectedSteps.EditManager.EditContext });
            return PropertyLoaderReflection.InvokeFunction(entryPoints, "NationalInstruments.TestStand.PropertyLoader.PluginModules", "GetPropertyLoaderPluginForPluginId", new object[] { pluginId });
        }

        private PropertyObject GetPluginSpecificOptions()
        {
            string tsapiPluginSpecificOptionsName = "PropertyLoaderSources[" + mParentPanel.SelectedSource.ToString() + "].Options.PluginSpecific";
            PropertyObject pluginSpecificOptions = null;
            // Every selected step is checked, and a later match overwrites an earlier one. With
            // steps A (has the property), B (lacks it) and C (has it), C's options are returned;
            // if no step has the property, the result is null.
            foreach (Step selectedStep in mParentPanel.SelectedSteps)
            {
                if (selectedStep.AsPropertyObject().Exists(tsapiPluginSpecificOptionsName, 0))
                {
                    pluginSpecificOptions = selectedStep.AsPropertyObject().GetPropertyObject(tsapiPluginSpecificOptionsName, 0);
                }
            }
            return pluginSpecificOptions;
        }

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            object propertyLoaderContext = NI_PropertyLoaderConfigurationControl.GetPropertyLoaderContext(
                mParentPanel.StepSettingsPanel, mParentPanel.SelectedSource);

            mCurrentPlugin = GetCurrentPlugin();
            PropertyObject pluginSpecificOptions = GetPluginSpecificOptions();
            // Help is requested only when both a plugin and its options were found, the same
            // condition the configure button uses.
            if (mCurrentPlugin != null && pluginSpecificOptions != null)
            {
                PropertyLoaderReflection.InvokeFunction(mCurrentPlugin,
                                        "NationalInstruments.TestStand.PropertyLoader.IPropertyLoaderPlugin",
                                        "DisplayPluginSpecificOptionsHelp",
                                        new object[] { propertyLoaderContext, pluginSpecificOptions });
            }
        }
    }
}
