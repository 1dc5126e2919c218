/*
 * Shows a modal dialog that lists the IO configuration plugins, lets the user choose a version for
 * each one, and saves those choices when OK is pressed. Display packs the engine and read-only
 * flag into DisplayParameters, runs DisplayImpl through MiscUtil.CallInStaThread, and then reads
 * the Cancelled flag back out. DisplayImpl builds the dialog, calls Initialize under a wait
 * cursor, shows it, and calls Save only when the result is OK. The list control gets its rows from
 * a root PluginInfoData, whose children (one per plugin index) read and write the shared
 * IOConfigurationPluginsSetting, and editing is blocked whenever _mReadOnly is set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSDotNetControls;
using DragonNet;
using NationalInstruments.TestStand.IOConfigurationFramework;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
    #region IOConfigurationSettingsDialog
    /// <summary>
    /// Displays a dialog to configure IO Configuration settings
    /// </summary>
    public partial class IOConfigurationSettingsDialog : Form
    {
        #region Fields
        /// <summary>
        /// Set in Initialize and used for help, error messages and saving; rows also reach it
        /// through _mParent to build the IsAvailable column text.
        /// </summary>
        private Interop.API.Engine _mEngine;
        private Translator _mTranslator;
        /// <summary>
        /// Every PluginInfoData row holds this same instance, so a version picked in the list
        /// changes it directly; it is written to the config file only by Save.
        /// </summary>
        private IOConfigurationPluginsSetting _mPluginsSetting;
        /// <summary>
        /// True when the caller asked for read-only or when executions were incomplete at
        /// Initialize; PluginInfoData.GetEnabled checks it for every cell.
        /// </summary>
        private bool _mReadOnly;
        #endregion

        #region DisplayParameters
        /// <summary>
        /// Helper class to display the IO configuration settings
        /// </summary>
        private class DisplayParameters
        {
            /// <summary>
            /// Carries the inputs into the STA-thread callback and the Cancelled result back out,
            /// because that callback takes a single object argument.
            /// </summary>
            internal Interop.API.Engine Engine;
            internal bool ReadOnly;
            internal bool Cancelled;
        }
        #endregion // DisplayParameters

        #region PluginListColumnIds
        /// <summary>
        /// Plugin list columns
        /// </summary>
        private enum PluginListColumnIds
        {
            /// <summary>
            /// These values are passed to Columns.Add as column ids and cast back from
            /// msg.columnId, args.columnId and createStruct.ColumnID, so each value must match the
            /// column it was registered with.
            /// </summary>
            Name = 0,
            Version,
            IsAvailable,
        }
        #endregion

        #region PluginInfoData
        /// <summary>
        /// One class serves both the root node (index -1) and every plugin row; the root reports
        /// the plugin count as its children, and each row reports none.
        /// </summary>
        private class PluginInfoData : Data
        {
            /// <summary>
            /// Intializes the PluginInfoData
            /// </summary>
            /// <param name="pluginsSetting">IO configuration plugins setting</param>
            /// <param name="translator">translator instance</param>
            /// <param name="parent">Parent IO configuration settings dialog</param>
            /// <param name="index">plugin index</param>
            public PluginInfoData(IOConfigurationPluginsSetting pluginsSetting, Translator translator, IOConfigurationSettingsDialog parent, int index = -1)
            {
                _mIndex = index;
                // The default index of -1, used only by RefreshPluginList, marks the root;
                // children always get a real plugin index.
                _mIsRootData = _mIndex == -1;
                _mPluginsSetting = pluginsSetting;
                _mTranslator = translator;
                _mParent = parent;
            }

            public override Data CreateChildData(int num)
            {
                // The child number the control passes in becomes the plugin index used with
                // GetPluginInfo.
                return new PluginInfoData(_mPluginsSetting, _mTranslator, _mParent, num);
            }

            public override int GetNumChildren()
            {
                if (!_mIsRootData)
                    return 0;

                return _mPluginsSetting.GetNumPlugins();
            }

            public override void MessageItem(ref TIWMsg msg)
            {
                // Check if the message is the root data
                if (_mIsRootData)
                {
                    TextInputWindow.GetSink().Message(ref msg);
                    return;
                }

                // The sink chosen for each column must match the input window that
                // CreateInputWindow builds for it. For example, Version on a valid plugin uses the
                // combo sink with the same TIWElementArgs(0, 1, 0), while an invalid plugin falls
                // back to plain text in both methods.
                PluginListColumnIds column = (PluginListColumnIds)msg.columnId;
                IOConfigurationPluginsSetting.IOConfigurationPluginSetting plugin = _mPluginsSetting.GetPluginInfo(_mIndex);
                switch (column)
                {
                    case PluginListColumnIds.Name:
                        {
                            TextInputWindow.GetSink().Message(ref msg);
                            break;
                        }
                    case PluginListColumnIds.Version:
                        {
                            if (plugin.IsValidPlugin)
                            {
                                VariableComboBoxInputWindow.GetSink().Message(ref msg,
                                    new TIWElementArgs(0, 1, 0));
                            }
                            else
                            {
                                TextInputWindow.GetSink().Message(ref msg);
                            }
                            break;
                        }
                    case PluginListColumnIds.IsAvailable:
                        {
                            CheckBoxInputWindow.GetSink().Message(ref msg);
                            break;
                        }
                }
            }

            public override InputWindow CreateInputWindow(TIWCreate createStruct)
            {
                // Check if the message is the root data
                if (_mIsRootData)
                {
                    return base.CreateInputWindow(createStruct);
                }

                PluginListColumnIds column = (PluginListColumnIds)createStruct.ColumnID;
                switch (column)
                {
                    case PluginListColumnIds.Name:
                        {
                            return base.CreateInputWindow(createStruct);
                        }
                    case PluginListColumnIds.Version:
                        {
                            var plugin = _mPluginsSetting.GetPluginInfo(_mIndex);
                            if (plugin.IsValidPlugin)
                            {
                                var inputs = new List<ValuePair>();
                                if (plugin != null)
                                {
                                    // Each supported version string becomes both the display text
                                    // and the value of a ValuePair; the chosen item comes back
                                    // through SetObjectValue.
                                    inputs.AddRange(plugin.SupportedVersions.Select(version => new ValuePair(version, version)));
                                }

                                return new VariableComboBoxInputWindowEx(createStruct, new TIWDropListArgs(inputs.ToArray()),
                                    new TIWElementArgs(0, 1, 0));
                            }

                            return base.CreateInputWindow(createStruct);
                        }
                    case PluginListColumnIds.IsAvailable:
                        {
                            return new CheckBoxInputWindow(createStruct);
                        }
                    default:
                        return base.CreateInputWindow(createStruct);
                }
            }

            public override bool GetEnabled(int columnId)
            {
                // A cell can be edited only when the dialog is not read-only and the base class
                // also allows it.
                return !_mParent._mReadOnly && base.GetEnabled(columnId);
            }

            public override bool SetStringValue(TIWValueArgs args, string str)
            {
                // Should never be true
                if (_mIsRootData)
                {
                    return base.SetStringValue(args, str);
                }

                int column = args.columnId;
                IOConfigurationPluginsSetting.IOConfigurationPluginSetting pluginInfo = _mPluginsSetting.GetPluginInfo(_mIndex);
                // Only the Version column is writable here; any other column, or a missing plugin,
                // is handed to the base implementation.
                if (column == (int)PluginListColumnIds.Version && pluginInfo != null)
                {
                    pluginInfo.SelectedVersion = str;
                    return true;
                }

                return base.SetStringValue(args, str);
            }

            public override bool SetObjectValue(TIWValueArgs args, object itemData)
            {
                // Combo selections arrive as item data; turning them into a string and reusing
                // SetStringValue keeps a single write path to SelectedVersion.
                var str = itemData.ToString();
                return this.SetStringValue(args, str);
            }

            public override string GetStringValue(TIWValueArgs args)
            {
                // Check if the message is the root data
                if (_mIsRootData)
                {
                    return string.Empty;
                }

                PluginListColumnIds column = (PluginListColumnIds)args.columnId;
                IOConfigurationPluginsSetting.IOConfigurationPluginSetting plugin = _mPluginsSetting.GetPluginInfo(_mIndex);
                if (plugin == null)
                    return string.Empty;

                // Tooltip requests are changed to the show-at-cursor context, and the Name column
                // checks for that context to return the description instead of the name.
                if (args.ValueContext == ValueContext.ToolTipValue)
                {
                    args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
                }

                switch (column)
                {
                    case PluginListColumnIds.Name:
                        {
                            if (args.ValueContext != ValueContext.ToolTipValue_ShowAtCursor)
                            {
                                return plugin.Name;
                            }
                            else
                            {
                                return plugin.Description;
                            }
                        }
                    case PluginListColumnIds.Version:
                        {
                            return plugin.SelectedVersion;
                        }
                    case PluginListColumnIds.IsAvailable:
                        {
                            // The availability text is worked out by the plugin itself, using the
                            // dialog's engine.
                            return plugin.GetAdditionalInfo(_mParent._mEngine);
                        }
                    default:
                        return string.Empty;
                }
            }

            public override long GetNumericValue(TIWValueArgs args)
            {
                // Should never be true
                if (_mIsRootData)
                {
                    return base.GetNumericValue(args);
                }

                int column = args.columnId;
                IOConfigurationPluginsSetting.IOConfigurationPluginSetting pluginInfo = _mPluginsSetting.GetPluginInfo(_mIndex);
                if (column != (int)PluginListColumnIds.IsAvailable || pluginInfo == null)
                {
                    return base.GetNumericValue(args);
                }

                // Convert.ToInt64 turns the bool into 1 for a valid plugin and 0 otherwise, which
                // drives the checkbox state.
                return Convert.ToInt64(pluginInfo.IsValidPlugin);
            }

            private readonly bool _mIsRootData;
            private readonly IOConfigurationPluginsSetting _mPluginsSetting;
            private readonly Translator _mTranslator;
            private readonly IOConfigurationSettingsDialog _mParent;
            private readonly int _mIndex;
        }
        #endregion // PluginInfoData
        
        /// <summary>
        /// cancelled is copied from the parameter object after CallInStaThread returns, since the
        /// dialog sets it on the other thread.
        /// </summary>
        public static void Display(Interop.API.Engine engine, bool readOnly, out bool cancelled)
        {
            DisplayParameters param = new DisplayParameters()
            {
                Engine = engine,
                ReadOnly = readOnly
            };
            MiscUtil.CallInStaThread(DisplayImpl, param);
            cancelled = param.Cancelled;
        }

        private static void DisplayImpl(object parameters)
        {
            MiscUtil.InitializeApplicationToUseGDITextRendering();
            DisplayParameters dispParams = (DisplayParameters)parameters;
            using (IOConfigurationSettingsDialog dlg = new IOConfigurationSettingsDialog())
            {
                try
                {
                    using (new MakeModal(dispParams.Engine))
                    {
                        UIStyler.ApplyStyle(dlg);
                        using (new AutoWaitCursor())
                        {
                            dlg.Initialize(dispParams.Engine, dispParams.ReadOnly);
                        }

                        DialogResult dr = dlg.ShowDialog();
                        // Cancelled is true only for DialogResult.Cancel; if an exception is
                        // caught below, it keeps its default of false.
                        dispParams.Cancelled = (dr == DialogResult.Cancel);
                        if (dr == DialogResult.OK)
                        {
                            dlg.Save();
                        }
                    }
                }
                catch (Exception exception)
                {
                    // The localized template has its %1 placeholder replaced with the exception
                    // text before it is shown.
                    string errMsg = MiscUtil.RString(dispParams.Engine, "LVNXG_SELECT_MODULE_DIALOG", "GENERAL_ERROR");
                    errMsg = errMsg.Replace("%1", MiscUtil.GetExceptionMessage(dispParams.Engine, exception));
                    MiscUtil.DisplayErrorMessage(dispParams.Engine, String.Empty, errMsg);
                }
            }
        }

        public IOConfigurationSettingsDialog()
        {
            InitializeComponent();
        }

        private void Initialize(Interop.API.Engine engine, bool readOnly)
        {
            // The translator must exist before InitializePluginListCtrl, because the column
            // headers are translated through it.
            TSImages.Initialize(engine);
            this._mEngine = engine;
            this._mTranslator = new Translator(this._mEngine, "IO_CONFIGURATION_SETTINGS_DLG");
            this._mTranslator.Translate(this);


            InitializePluginListCtrl();
            // The settings are loaded after the columns exist and before RefreshPluginList, which
            // reads the plugin count from them.
            _mPluginsSetting = IOConfigurationPluginsSetting.GetInstance(engine, IOConfigFrameworkHelper.GetAllPlugins(engine));
            RefreshPluginList(0);

            UpdateButtonEnableStatus();

            // Computed after the list is filled; because GetEnabled reads this field each time,
            // the new value applies to rows that already exist.
            this._mReadOnly = readOnly || IsExecutionRunning();
            HandleReadonly();
        }

        private bool IsExecutionRunning()
        {
            var appMgr = _mEngine.GetInternalOption(Interop.API.InternalOptions.InternalApplicationMgr) as Interop.UI.ApplicationMgr;
            // A missing application manager is treated as meaning no execution is running.
            return appMgr != null && appMgr.Executions.NumIncomplete > 0;
        }

        private void HandleReadonly()
        {
            this.mPluginsListCtrl.ReadOnly = this._mReadOnly;
        }

        /// <summary>
        /// Refresh plugin list control
        /// </summary>
        /// <param name="index">Plugin index to highlight</param>
        private void RefreshPluginList(int index)
        {
            // update data
            this.mPluginsListCtrl.RootObject = new PluginInfoData(_mPluginsSetting, this._mTranslator, this);
            // A new root object is built each time, so the control reads the plugin count and
            // values again.
            this.mPluginsListCtrl.Refresh();

            int pluginCount = _mPluginsSetting.GetNumPlugins();
            // The index is clamped to the last row: with 5 plugins, an index of 7 becomes 4; with
            // no plugins it becomes -1, and SelectSingleRow then selects nothing.
            if (index >= pluginCount)
                index = pluginCount - 1;

            SelectSingleRow(index);
        }

        private void SelectSingleRow(int rowIndex)
        {
            using (new WndPropertyPanel.AutoSelectionUpdate(this.mPluginsListCtrl))
            {
                this.mPluginsListCtrl.SelectedRows.Clear();
                // The bounds check uses the control's own line count, so a negative or stale index
                // only clears the selection.
                if (rowIndex >= 0 && rowIndex < this.mPluginsListCtrl.GetNumberOfLines())
                {
                    this.mPluginsListCtrl.SelectedRows.Add(rowIndex);
                    this.mPluginsListCtrl.SetFocusCell(rowIndex, -1);
                }
            }
        }

        private void InitializePluginListCtrl()
        {
            this.mPluginsListCtrl.HierarchicalView = false;
            const int margin = 18;
            // The usable width is split into 7 units: 4 for the name, 2 for the version and 1 for
            // availability. With the designer width of 1104, (1104 - 18) / 7 gives 155, so the
            // widths are 620, 310 and 155.
            int columnWidth = (this.mPluginsListCtrl.Width - margin) / 7;

            this.mPluginsListCtrl.Columns.Add(this._mTranslator.Translate("PLUGIN_NAME_COL"), columnWidth * 4, false, (int)PluginListColumnIds.Name);
            this.mPluginsListCtrl.Columns.Add(this._mTranslator.Translate("VERSION_TO_USE_COL"), columnWidth * 2, true, (int)PluginListColumnIds.Version);
            this.mPluginsListCtrl.Columns.Add(this._mTranslator.Translate("IS_AVAILABLE_COL"), columnWidth, false, (int)PluginListColumnIds.IsAvailable);
        }        

        #region UI events handling
        /// <summary>
        /// The designer gives this button DialogResult.OK, so closing here makes ShowDialog return
        /// OK and DisplayImpl then calls Save.
        /// </summary>
        private void mOKButton_Click(object sender, EventArgs e)
        {
            // The caller needs to check whether this dialog is canceled
            this.Close();
        }

        private void Save()
        {
            try
            {
                // A save failure is shown to the user as a localized message and is not rethrown,
                // so the caller still sees cancelled as false.
                _mPluginsSetting.SaveDataInConfigFile();
            }
            catch (Exception e)
            {
                var message = IOConfigFrameworkUtil.GetLocalizedErrorMessage(_mEngine, "FAILED_TO_SAVE_CFG", e.Message);
                IOConfigUIHelper.DisplayErrorMessage(_mEngine, message);
            }
        }

        private void mPluginsListCtrl_SelectedRowChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateButtonEnableStatus();
        }

        private void UpdateButtonEnableStatus()
        {
            if (this.mPluginsListCtrl.SelectedRows.IsAnyRowSelected)
            {
                int index = this.mPluginsListCtrl.SelectedRows.FirstSelectedRow;
                var item = mPluginsListCtrl.GetRowData(index);
            }
        }
        #endregion

        #region Help button events handling
        /// <summary>
        /// F1 and the Help button both go through ShowHelp, so they open the same topic.
        /// </summary>
        private void IOConfigurationSettingsDialog_HelpRequested(object sender, HelpEventArgs helpEvent)
        {
            ShowHelp();
        }

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            TSHelpManager.DisplayHelpTopic(_mEngine, 9725);
        }
        #endregion
    }
    #endregion
}
