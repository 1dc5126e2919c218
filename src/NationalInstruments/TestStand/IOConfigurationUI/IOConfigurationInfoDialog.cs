/*
 * Shows a read-only summary of one IO configuration: a property panel at the top lists its name,
 * file path and editor description, and below it a session list drives a detail control for the
 * selected session. Callers must call Initialize before showing the form, because every fill step
 * reads the translator, engine and configuration it stores. The Shown handler selects the first
 * session, and each later selection change passes the matching session to the detail control.
 * Cleanup releases those references and asks the engine to run a .NET garbage collection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSInterfaces;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
    /// <summary>
    /// This dialog box will show contents from the io config file by displaying a list 
    /// of the IO sessions in the left plane. The attributes of the selected session are 
    /// shown in the plane to the right. If the io config file is empty, the 
    /// dialog will be empty as well.
    /// </summary>
    public class IOConfigurationInfoDialog : Form
    {
        /* 
         * Member variables
         */
        Translator _mTranslator;
        /// <summary>
        /// Set in Initialize and used for help, the translator and the icon lookup; cleared by
        /// Cleanup.
        /// </summary>
        Engine _mEngine;
        /// <summary>
        /// Its Sessions list is indexed in step with mSessionsList items, so the list order must
        /// not be changed independently.
        /// </summary>
        IOConfigurationFramework.IOConfiguration _mConfigInfo;
        private System.ComponentModel.IContainer components;

        /* 
         * Controls
         */
        private TSButton mOKButton;
        private TSButton mHelpButton;
        private TSPanel tsPanel1;
        private TSSplitContainer mConfigurationSessionSplitter;
        /// <summary>
        /// Top pane; its rows come from a ConfigInfoData root built in InitializeConfigInfoCtrl.
        /// </summary>
        private DragonNet.WndPropertyPanel mConfigurationInfoCtrl;
        private SplitContainer mSplitContainer;
        private ListView mSessionsList;
        private ColumnHeader mSessionsCol;
        private IOConfigAndSessionInfoCtrl mIOSessionAttributesCtrl;

        public IOConfigurationInfoDialog()
        {
            InitializeComponent();
        }

        /*
         * Public interface.
         */
        internal void Cleanup()
        {
            // Clears the dialog's references before the engine collection below, so these objects
            // can be reclaimed by that pass.
            _mConfigInfo = null;
            ((ConfigInfoData)mConfigurationInfoCtrl.RootObject)?.Cleanup();
            mConfigurationInfoCtrl.RootObject = null;
            mIOSessionAttributesCtrl.Cleanup();
            _mTranslator = null;
            // The engine is held in a local so the field is already null when the collection runs,
            // leaving the dialog no longer referencing it.
            var engine = _mEngine;
            _mEngine = null;
            if (engine != null)
            {
                engine.DoDotNetGarbageCollection(1);
                engine = null;
            }
        }

        internal void Initialize(IOConfigurationFramework.IOConfiguration configInfo, Engine engine)
        {
            // The engine and translator must be set first, because the Init steps below and the
            // later help call all read them.
            _mEngine = engine;

            //Process translations for labels and buttons on this dialog.
            _mTranslator = new Translator(_mEngine, "IO_CONFIG_INFO_DIALOG");
            _mConfigInfo = configInfo;
            // Translates the designer placeholder texts; InitializeIOSessionList then overwrites
            // the column header text with its own translation.
            _mTranslator.Translate(this);
            InitializeConfigInfoCtrl();
            InitializeIOSessionList();
            mIOSessionAttributesCtrl.Initialize(engine);
        }

        private void InitializeConfigInfoCtrl()
        {
            // Splits the panel width one quarter to Property and three quarters to Value; for a
            // width of 515, (515 - 2) / 4 = 128 and the Value column gets 384.
            int columnWidth = (mConfigurationInfoCtrl.Width - 2) / 4;
            // The trailing 0 and 1 are the column ids that ConfigInfoColumnIDs.Property and Value
            // compare against.
            mConfigurationInfoCtrl.Columns.Add(_mTranslator.Translate("PROPERTY"), columnWidth, false, 0);
            mConfigurationInfoCtrl.Columns.Add(_mTranslator.Translate("VALUE"), columnWidth * 3, true, 1);

            // Only the root is given the engine, so only it resolves the icon index; its child
            // rows reuse that index.
            mConfigurationInfoCtrl.RootObject = new ConfigInfoData(ConfigInfoRowDataType.RootData, _mConfigInfo, _mTranslator, _mEngine, 0, mConfigurationInfoCtrl);
            mConfigurationInfoCtrl.Refresh();
        }


        /// <summary>
        /// Sets the appropriate dialog's control to show the IO sessions associated with the selected session
        /// </summary>
        private void InitializeIOSessionList()
        {
            // Keeps the single column slightly narrower than the list so no horizontal scroll bar
            // is needed.
            mSessionsCol.Width = mSessionsList.Width - 5;
            mSessionsCol.Text = _mTranslator.Translate("SESSION_LIST");
            // Removes the empty placeholder item added in InitializeComponent.
            mSessionsList.Items.Clear();
            // Items are added in Sessions order, which lets RefreshControls map a list index
            // straight back to a session.
            foreach (var session in _mConfigInfo.Sessions)
            {
                if (session.SessionInformation.IsCustomPanel)
                {
                    mSessionsList.Items.Add(session.GetCustomPanelName());
                }
                else
                {
                    mSessionsList.Items.Add(session.SessionInformation.AliasName);
                }
            }
        }

        /*
         * User interaction with controls.
         */

        private void mSessionsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            RefreshControls();
        }

        private void RefreshControls()
        {
            // Only the first selected index is used; with nothing selected the detail control is
            // refreshed with null.
            IOConfigurationFramework.IOSessionInfo selectedSession = mSessionsList.SelectedIndices.Count > 0 ?
                _mConfigInfo.Sessions[mSessionsList.SelectedIndices[0]] : null;
            mIOSessionAttributesCtrl.RefreshContents(selectedSession);
        }

        private void IOConfigurationInfoDialog_Shown(object sender, EventArgs e)
        {
            mSessionsList.Focus();
            if (mSessionsList.Items.Count > 0)
            {
                // Selecting the first item triggers SelectedIndexChanged, which already refreshes
                // the detail pane for that session.
                mSessionsList.Items[0].Selected = true;
                mSessionsList.Items[0].Focused = true;
            }
            // Still needed for an empty list, where no selection event fires and the detail
            // control must be given null.
            RefreshControls();
        }

        private void mOKButton_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is Cancel and it is both the accept and cancel button, so
            // Enter, Escape and clicking all close with Cancel.
            Close();
        }

        /// <summary>
        /// F1 and the Help button share ShowHelp so both open the same topic.
        /// </summary>
        private void IOConfigurationInfoDialog_HelpRequested(object sender, HelpEventArgs helpEvent)
        {
            ShowHelp();
        }

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            TSHelpManager.DisplayHelpTopic(_mEngine, 9723);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ListViewItem listViewItem1 = new ListViewItem("");
            this.mOKButton = new TSButton();
            this.mHelpButton = new TSButton();
            this.tsPanel1 = new TSPanel();
            this.mConfigurationSessionSplitter = new TSSplitContainer();
            this.mConfigurationInfoCtrl = new DragonNet.WndPropertyPanel();
            this.mSplitContainer = new SplitContainer();
            this.mSessionsList = new ListView();
            this.mSessionsCol = new ColumnHeader();
            this.mIOSessionAttributesCtrl = new IOConfigAndSessionInfoCtrl();
            this.tsPanel1.SuspendLayout();
            ((ISupportInitialize)this.mConfigurationSessionSplitter).BeginInit();
            this.mConfigurationSessionSplitter.Panel1.SuspendLayout();
            this.mConfigurationSessionSplitter.Panel2.SuspendLayout();
            this.mConfigurationSessionSplitter.SuspendLayout();
            ((ISupportInitialize)this.mSplitContainer).BeginInit();
            this.mSplitContainer.Panel1.SuspendLayout();
            this.mSplitContainer.Panel2.SuspendLayout();
            this.mSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.mOKButton.FlatAppearance.BorderSize = 1;
            this.mOKButton.DialogResult = DialogResult.Cancel;
            this.mOKButton.Location = new System.Drawing.Point(459, 320);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 0;
            this.mOKButton.Text = "DONE";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new EventHandler(this.mOKButton_Click);
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.mHelpButton.FlatAppearance.BorderSize = 1;
            this.mHelpButton.Location = new System.Drawing.Point(7, 320);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 1;
            this.mHelpButton.Text = "HELP";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new EventHandler(this.mHelpButton_Click);
            // 
            // tsPanel1
            // 
            this.tsPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tsPanel1.BorderStyle = BorderStyle.FixedSingle;
            this.tsPanel1.Controls.Add(this.mConfigurationSessionSplitter);
            this.tsPanel1.Location = new System.Drawing.Point(8, 7);
            this.tsPanel1.Name = "tsPanel1";
            this.tsPanel1.Padding = new Padding(4);
            this.tsPanel1.Size = new System.Drawing.Size(525, 309);
            this.tsPanel1.TabIndex = 10;
            // 
            // mConfigurationSessionSplitter
            // 
            this.mConfigurationSessionSplitter.Dock = DockStyle.Fill;
            this.mConfigurationSessionSplitter.Location = new System.Drawing.Point(4, 4);
            this.mConfigurationSessionSplitter.Name = "mConfigurationSessionSplitter";
            this.mConfigurationSessionSplitter.Orientation = Orientation.Horizontal;
            this.mConfigurationSessionSplitter.Panel1.Controls.Add(this.mConfigurationInfoCtrl);
            this.mConfigurationSessionSplitter.Panel1MinSize = 50;
            this.mConfigurationSessionSplitter.Panel2.Controls.Add(this.mSplitContainer);
            this.mConfigurationSessionSplitter.Panel2MinSize = 50;
            this.mConfigurationSessionSplitter.Size = new System.Drawing.Size(515, 299);
            this.mConfigurationSessionSplitter.SplitterDistance = 73;
            this.mConfigurationSessionSplitter.TabIndex = 0;
            // 
            // mConfigurationInfoCtrl
            // 
            this.mConfigurationInfoCtrl.AutomaticStateHandling = false;
            this.mConfigurationInfoCtrl.BackColor = System.Drawing.SystemColors.Window;
            this.mConfigurationInfoCtrl.Dock = DockStyle.Fill;
            this.mConfigurationInfoCtrl.HierarchicalView = false;
            this.mConfigurationInfoCtrl.Location = new System.Drawing.Point(0, 0);
            this.mConfigurationInfoCtrl.Name = "mConfigurationInfoCtrl";
            this.mConfigurationInfoCtrl.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mConfigurationInfoCtrl.Size = new System.Drawing.Size(515, 73);
            this.mConfigurationInfoCtrl.TabIndex = 0;
            // 
            // mSplitContainer
            // 
            this.mSplitContainer.Dock = DockStyle.Fill;
            this.mSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.mSplitContainer.Name = "mSplitContainer";
            this.mSplitContainer.Panel1.Controls.Add(this.mSessionsList);
            this.mSplitContainer.Panel1MinSize = 50;
            this.mSplitContainer.Panel2.Controls.Add(this.mIOSessionAttributesCtrl);
            this.mSplitContainer.Panel2MinSize = 50;
            this.mSplitContainer.Size = new System.Drawing.Size(515, 222);
            this.mSplitContainer.SplitterDistance = 127;
            this.mSplitContainer.TabIndex = 12;
            // 
            // mSessionsList
            // 
            this.mSessionsList.Columns.AddRange(new ColumnHeader[] { this.mSessionsCol });
            this.mSessionsList.Dock = DockStyle.Fill;
            this.mSessionsList.FullRowSelect = true;
            this.mSessionsList.HideSelection = false;
            this.mSessionsList.Items.AddRange(new ListViewItem[] { listViewItem1 });
            this.mSessionsList.Location = new System.Drawing.Point(0, 0);
            this.mSessionsList.Name = "mSessionsList";
            this.mSessionsList.Size = new System.Drawing.Size(127, 222);
            this.mSessionsList.TabIndex = 0;
            this.mSessionsList.UseCompatibleStateImageBehavior = false;
            this.mSessionsList.View = View.Details;
            this.mSessionsList.SelectedIndexChanged += new EventHandler(this.mSessionsList_SelectedIndexChanged);
            // 
            // mSessionsCol
            // 
            this.mSessionsCol.Text = "SESSION_LIST";
            this.mSessionsCol.Width = 100;
            // 
            // mIOSessionAttributesCtrl
            // 
            this.mIOSessionAttributesCtrl.Dock = DockStyle.Fill;
            this.mIOSessionAttributesCtrl.Location = new System.Drawing.Point(0, 0);
            this.mIOSessionAttributesCtrl.Name = "mIOSessionAttributesCtrl";
            this.mIOSessionAttributesCtrl.Size = new System.Drawing.Size(384, 222);
            this.mIOSessionAttributesCtrl.TabIndex = 1;
            // 
            // IOConfigurationInfoDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.mOKButton;
            this.ClientSize = new System.Drawing.Size(541, 348);
            this.Controls.Add(this.tsPanel1);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mHelpButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "IOConfigurationInfoDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "IO_CONFIGURATION_INFO";
            this.Shown += new EventHandler(this.IOConfigurationInfoDialog_Shown);
            this.HelpRequested += new HelpEventHandler(this.IOConfigurationInfoDialog_HelpRequested);
            this.tsPanel1.ResumeLayout(false);
            this.mConfigurationSessionSplitter.Panel1.ResumeLayout(false);
            this.mConfigurationSessionSplitter.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.mConfigurationSessionSplitter).EndInit();
            this.mConfigurationSessionSplitter.ResumeLayout(false);
            this.mSplitContainer.Panel1.ResumeLayout(false);
            this.mSplitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)this.mSplitContainer).EndInit();
            this.mSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        /*
         * ConfigInfoData (= row data for WndPropertyPanel control)
         */
        enum ConfigInfoRowDataType
        {
            RootData,
            Name,
            FilePath,
            PluginDesc
        }

        /// <summary>
        /// Row data for the property panel: one root row with three children, one per
        /// ConfigInfoRowDataType value after RootData. Every row shares the same configuration,
        /// translator and parent control. The FilePath row's Value cell gets an input window with
        /// two buttons, one to edit the configuration and one to open its folder.
        /// </summary>
        private class ConfigInfoData : DragonNet.Data
        {
            IOConfigurationFramework.IOConfiguration _mConfigInfo;
            private bool _mIsRootData;
            private ConfigInfoRowDataType _mRowType;
            Translator _mTranslator;
            private int _mIconIndex;
            private string _mIconError;
            /// <summary>
            /// Kept so a button click can force the panel to rebuild its input windows.
            /// </summary>
            private DragonNet.WndPropertyPanel _mParentControl;

            public ConfigInfoData(ConfigInfoRowDataType type, IOConfigurationFramework.IOConfiguration configInfo, Translator translator, Engine engine, int iconIndex, DragonNet.WndPropertyPanel parentControl)
            {
                _mIsRootData = type == ConfigInfoRowDataType.RootData;
                _mConfigInfo = configInfo;
                _mRowType = type;
                _mTranslator = translator;
                // With an engine, the icon is looked up from the configuration's IconPath and any
                // error text is kept for the tooltip. Without one, the index passed in is used and
                // _mIconError stays null.
                _mIconIndex = engine != null ? IOConfigUIHelper.GetIconIndex(engine, _mConfigInfo.IconPath, out _mIconError) : iconIndex;
                _mParentControl = parentControl;
            }

            /// <summary>
            /// Removes references to other objects.
            /// </summary>
            public void Cleanup()
            {
                _mTranslator = null;
                _mConfigInfo = null;
            }

            public override DragonNet.Data CreateChildData(int num)
            {
                // Child indices 0 to 2 map to Name, FilePath and PluginDesc; any other index gives
                // no row.
                switch (num)
                {
                    case 0:
                        return new ConfigInfoData(ConfigInfoRowDataType.Name, _mConfigInfo, _mTranslator, null, _mIconIndex, _mParentControl);
                    case 1:
                        return new ConfigInfoData(ConfigInfoRowDataType.FilePath, _mConfigInfo, _mTranslator, null, _mIconIndex, _mParentControl);
                    case 2:
                        return new ConfigInfoData(ConfigInfoRowDataType.PluginDesc, _mConfigInfo, _mTranslator, null, _mIconIndex, _mParentControl);
                    default:
                        return null;
                }
            }

            public override int GetNumChildren()
            {
                // Only the root has children; the three rows under it are leaves.
                if (!_mIsRootData)
                {
                    return 0;
                }
                return 3;
            }

            public override void MessageItem(ref DragonNet.TIWMsg msg)
            {
                // Only the FilePath Value cell uses the variable text input window, with the same
                // element arguments CreateInputWindow passes, so its buttons receive messages.
                if (msg.columnId == (short)ConfigInfoColumnIDs.Value && _mRowType == ConfigInfoRowDataType.FilePath)
                {
                    DragonNet.VariableTextInputWindow.GetSink().Message(ref msg, new DragonNet.TIWElementArgs((short)0, (short)1, (short)2));
                }
                else
                {
                    DragonNet.TextInputWindow.GetSink().Message(ref msg);
                }
            }

            public override string GetStringValue(DragonNet.TIWValueArgs args)
            {
                // Tooltips are switched to appear at the cursor rather than in their default
                // place.
                if (args.ValueContext == DragonNet.ValueContext.ToolTipValue)
                    args.ValueContext = DragonNet.ValueContext.ToolTipValue_ShowAtCursor;

                if (args.ControlID == DragonNet.ElementId.kDgnButton1 && _mRowType == ConfigInfoRowDataType.FilePath)
                {
                    return _mTranslator.Translate("OPEN_CONTAINING_FOLDER", "IO_CONFIG_INFO_DIALOG");
                }
                else if (args.ControlID == DragonNet.ElementId.kDgnButtonBase && _mRowType == ConfigInfoRowDataType.FilePath)
                {
                    var tooltip = _mTranslator.Translate("EDIT", "IO_CONFIG_INFO_DIALOG");
                    if (!string.IsNullOrEmpty(_mIconError))
                    {
                        // Appends the icon lookup error on its own line, in parentheses, after the
                        // edit tooltip.
                        tooltip += Environment.NewLine + "(" + _mIconError +  ")";
                    }
                    return tooltip;
                }

                //Drawing a column element.
                var isNameColumn = args.columnId == (short) ConfigInfoColumnIDs.Property;
                switch (_mRowType)
                {
                    case ConfigInfoRowDataType.Name:
                        return isNameColumn ? _mTranslator.Translate("CONFIG_NAME") : _mConfigInfo.DisplayName;
                    case ConfigInfoRowDataType.FilePath:
                        return isNameColumn ? _mTranslator.Translate("CONFIG_FILE_PATH") : _mConfigInfo.ShortPath;
                    case ConfigInfoRowDataType.PluginDesc:
                        return isNameColumn ? _mTranslator.Translate("EDITOR_DESC") : _mConfigInfo.Plugin.EditorDescription;
                    default:
                        return string.Empty;
                }
            }

            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct)
            {
                // Other cells return null and so get no custom input window.
                if (createStruct.columnId == (short)ConfigInfoColumnIDs.Value && _mRowType == ConfigInfoRowDataType.FilePath)
                {
                    return new TSDotNetControls.VariableTextInputWindowEx(createStruct, new DragonNet.TIWElementArgs((short)0, (short)1, (short)2));
                }
                return null;
            }

            public override void GetImages(DragonNet.TIWImageArgs args)
            {
                args.ImageList = TSImages.ImageList;
                // The first extra button shows a folder icon, and the base button shows the
                // configuration's resolved icon.
                if (args.ControlID == DragonNet.ElementId.kDgnButton1 && _mRowType == ConfigInfoRowDataType.FilePath)
                {
                    args.ImageIndices.Add(TSImages.ImageList.Images.IndexOfKey("ni_folder_opened.ico"));
                }
                else if (args.ControlID == DragonNet.ElementId.kDgnButtonBase && _mRowType == ConfigInfoRowDataType.FilePath)
                {
                    args.ImageIndices.Add(_mIconIndex);
                }
            }

            public override void InputWindowEvent(DragonNet.TIWEvent iwEvent)
            {
                // Clicks are handled only on the FilePath row; the base button edits the
                // configuration and the first extra button opens its location.
                if (iwEvent.Event == DragonNet.EventType.ButtonClick && _mRowType == ConfigInfoRowDataType.FilePath)
                {
                    switch (iwEvent.ControlID)
                    {
                        case DragonNet.ElementId.kDgnButtonBase:
                            IOConfigUIHelper.EditIOConfiguration(_mConfigInfo);
                            break;
                        case DragonNet.ElementId.kDgnButton1:
                            _mConfigInfo.OpenInExplorer();
                            break;
                    }
                    //Destroy input window so it is recreated and label will be updated.
                    _mParentControl.DestroyInputWindows();
                }
            }

        }

        /// <summary>
        /// Values must match the column ids given when the columns are added in
        /// InitializeConfigInfoCtrl.
        /// </summary>
        enum ConfigInfoColumnIDs
        {
            Property = 0,
            Value = 1
        }
    }
}
