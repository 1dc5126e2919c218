/*
 * Helpers that the cell binders of the common-options panel use to decide whether a cell is
 * enabled. Each helper takes the options control and reads state through its parent configuration
 * control: the number of selected steps, which source row is selected, and that source's plugin
 * override options or import-all flag. The helpers keep no state of their own, so each result
 * reflects the parent's selection at the moment of the call.
 */
using System;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    static class CommonOptionsControlHelper
    {
        /// <summary>
        /// This function identifies whether multiple steps are selected.
        /// </summary>
        /// <param name="commonOptionsControl"></param>
        /// <returns></returns>
        internal static bool IsMultiStep(NI_PropertyLoaderCommonOptionsControl commonOptionsControl)
        {
            // A null control counts as zero selected steps, so the result is false. Only two or
            // more steps return true: with one selected step the test is 1 > 1, which is false.
            Boolean result = false;
            // Disable Importing in case of Multi selection
            if ((commonOptionsControl != null? commonOptionsControl.mParentPanel.SelectedSteps.Count : 0) > 1)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Looks up the override options for the plugin of the source in the parent's first
        /// selected row. It evaluates them against that row's loader context and the selected
        /// steps' edit context. The control is dereferenced without a null check, so callers must
        /// pass a non-null control.
        /// </summary>
        internal static PropertyLoaderOverrideOption GetOverrideOptions(NI_PropertyLoaderCommonOptionsControl commonOptionsControl)
        {
            object context = NI_PropertyLoaderConfigurationControl.GetPropertyLoaderContext(commonOptionsControl.mParentPanel.StepSettingsPanel,
                                            commonOptionsControl.mParentPanel.GetPropertyPanelControl.SelectedRows.FirstSelectedRow);
            return PropertyLoaderOverrideOptionsManager.GetOverrideOptionsForPluginId(commonOptionsControl.GetPluginId(), context, commonOptionsControl.mParentPanel.SelectedSteps.EditManager.EditContext);
        }

        /// <summary>
        /// Reads the ImportAllDataInSource flag of the selected source from the first selected step
        /// only. It needs at least one selected step, and the source index must be a valid offset
        /// into that step's PropertyLoaderSources array.
        /// </summary>
        internal static bool IsImportAllDataFromSourceEnabled(NI_PropertyLoaderCommonOptionsControl commonOptionsControl)
        {
            NI_PropertyLoaderConfigurationControl parentControl = commonOptionsControl.mParentPanel;
            int sourceIndex = parentControl.GetSelectedSourceIndex();
            bool value = parentControl.SelectedSteps[0].AsPropertyObject().
                GetPropertyObject(NI_PropertyLoaderCommonOptionsControl.PropertyLoaderSources, 0).
                GetPropertyObjectByOffset(sourceIndex, 0).
                GetValBoolean(NI_PropertyLoaderCommonOptionsControl.ImportAllDataInSourcePath, 0);
            return value;
        }
    }
}
