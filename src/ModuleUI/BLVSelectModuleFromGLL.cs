/*
 * Shows a modal dialog in which the user picks a GLL file and then one virtual-instrument entry
 * from a tree built from it, and returns that entry's qualified name and the GLL's relative path.
 * Display copies the module's current values into a DisplayParameters object and runs DisplayImpl
 * through MiscUtil.CallInStaThread. DisplayImpl builds the form, runs Initialize and then
 * LoadSettings, shows the dialog, copies the results out on OK, and saves the size and splitter
 * settings. The nested SelectFromGLL object is handed to BLVSelectModuleControl as its callback:
 * it builds the root item from the GLL path, accepts only virtual-instrument nodes, enables OK,
 * and reselects a node after each reload. Initialize must run before LoadSettings, because it
 * initializes the settings store and registers the default values that LoadSettings reads.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.SeqEdit.Support;
using System.Collections.Generic;
using ModuleUI;
using System.ComponentModel;
using System.Drawing;

namespace ModuleUI
{
    public class BLVSelectModuleFromGLL : System.Windows.Forms.Form
    {
        Engine mEngine = null;
        /// <summary>
        /// Result fields, preset in the constructor to the module's values. They change only in
        /// SetGVIInformation, so an OK close without a selection returns the original values.
        /// </summary>
        private string mSelectedGVIQualifiedName = string.Empty;
        private string mSelectedGLLPath = string.Empty;
        private const string TranslationCategory = "LVNXG_SELECT_MODULE_DIALOG";
        private readonly LabVIEWNXGModule mLabVIEWNXGModule;
        private LVNXGDialogSettings mDialogSettings;
        /// <summary>
        /// Set on the first Activated event so the module's GLL path is copied into the path
        /// control only once.
        /// </summary>
        private bool mGllPathSet;
        /// <summary>
        /// Keys under which the dialog's height, width and help-splitter position are stored
        /// between showings.
        /// </summary>
        private const string HelpSplitterDistanceLookUpString = "_GVIAdp_SelectModuleFromGLL_HelpSplitterDistance";
        private const string DialogHeightLookUpString = "_GVIAdp_SelectModuleFromGLL_Size_Height";
        private const string DialogWidthLookUpString = "_GVIAdp_SelectModuleFromGLL_Size_Width";
        private TSButton mCancelButton;
        private TSButton mOKButton;
        private TSButton mHelpButton;
        private BLVSelectModuleControl mBlvSelectModuleControl;
        private TSPanel mSelectGVIControlPanel;
        private TSLabel mGllPathLabel;
        private TSPanel mControlsPanel;
        private System.ComponentModel.IContainer components;
        private TSPanel mSelectGVIFromGLLPanel;
        private TSPanel mButtonsPanel;
        private TSPanel mGLLPathControlPanel;
        private TSPanel mGLLLabelPanel;
        private PathControlExtended mGllPathControl;
        private TSPanel mSearchPanel;
        private TSPanel mSearchLabelPanel;
        private TSLabel mSearchLabel;
        private TSTextBox mSearchTextBox;
        private TSTextBoxContainer mSearchTextBoxContainer;
        private System.Windows.Forms.Button mRefreshButton;
        public static void Display(Engine engine, PropertyObject lvnxgModule, out bool cancelled, out string selectedGVIQualifiedName, out string selectedGLLPath)
        {
            DisplayParameters parameters = new DisplayParameters();
            parameters.Engine = engine;
            // The module must be a LabVIEWNXGModule; the `as` cast otherwise yields null, and the
            // next line dereferences it.
            parameters.Module = lvnxgModule as LabVIEWNXGModule;
            // The outputs start as the module's current values, so a cancelled or failed dialog
            // hands them back unchanged.
            parameters.SelectedGVIQualifiedName = parameters.Module.QualifiedName;
            parameters.SelectedGLLPath = parameters.Module.GLLPath;

            MiscUtil.CallInStaThread(new ParameterizedThreadStart(DisplayImpl), parameters);
            // The results are read as soon as the call returns, so they depend on DisplayImpl
            // having finished on the STA thread by then.
            cancelled = parameters.Cancelled;
            selectedGVIQualifiedName = parameters.SelectedGVIQualifiedName;
            selectedGLLPath = parameters.SelectedGLLPath;
        }

        /// <summary>
        /// Select Relevant backing node
        /// </summary>
        internal class SelectFromGLL : ISelectModule
        {
            private BLVSelectModuleFromGLL mSelectFromGLLDialog;
            private System.Windows.Forms.TreeNode mPreviouslySelectedNode;
            private System.Windows.Forms.TreeNode mFirstVINode;

            // To Prevent default constructor from being accessed 
            private SelectFromGLL() { }

            /// <summary>
            /// Returns the BLVSelectModuleControl object
            /// </summary>
            private BLVSelectModuleControl TreeView
            {
                // Reaches through to the owning dialog's tree control, which holds the name of the
                // node that was selected before.
                get { return mSelectFromGLLDialog.mBlvSelectModuleControl; }
            }

            internal SelectFromGLL(BLVSelectModuleFromGLL selectFromGLLDialog)
            {
                mSelectFromGLLDialog = selectFromGLLDialog;
            }

            /// <summary>
            /// Called to expand the root node.
            /// </summary>
            /// <param name="rootNode">The root node</param>
            public void ExpandRootNode(System.Windows.Forms.TreeNode rootNode)
            {
                rootNode.ExpandAll();
            }

            /// <summary>
            /// This method is called to receive the root node item which will 
            /// be the parent of all other items in the Tree.
            /// </summary>
            /// <returns></returns>
            public INodeItem GetRootItem()
            {
                return mSelectFromGLLDialog.GetRootItem();
            }

            /// <summary>
            /// Called when an item is selected from the module.
            /// </summary>
            /// <param name="nodeItem">The selected node</param>
            public void ItemSelectedFromModule(INodeItem nodeItem)
            {
                // OK is enabled only while the highlighted node is a virtual instrument; clicking
                // a folder or the root disables it again.
                mSelectFromGLLDialog.mOKButton.Enabled = IsValidNode(nodeItem);
            }

            /// <summary>
            /// Called when an item is selected from the module and OK button is clicked.
            /// </summary>
            /// <param name="nodeItem">The selected node</param>
            public void SetInformation(INodeItem nodeItem)
            {
                // Forwards to the dialog, which sets DialogResult to OK and records the node's
                // name and the current relative GLL path.
                mSelectFromGLLDialog.SetGVIInformation(nodeItem);
            }

            /// <summary>
            /// This method is called to specify the list of folder separators.
            /// </summary>
            /// <returns></returns>
            public List<char> GetFolderSeparators()
            {
                // ':' is the only folder separator handed to the tree control.
                List<char> separators = new List<char>();
                separators.Add(':');
                return separators;
            }

            /// <summary>
            /// This method is called to determine whether the node is a valid node and
            /// needs to be added to the tree or not
            /// </summary>
            /// <param name="nodeItem">The current node</param>
            /// <returns>Whether the node needs to be added</returns>
            public bool IsValidNode(INodeItem nodeItem)
            {
                BLVNodeItemType nodeItemType = nodeItem.GetNodeItemType();

                return nodeItemType == BLVNodeItemType.VirtualInstrument;
            }

            /// <summary>
            /// This method is called when the node item is added to the tree. 
            /// This method is used to keep track of the previously selected node.
            /// </summary>
            /// <param name="node">The node added to the Tree</param>
            public void OnAddNode(System.Windows.Forms.TreeNode node)
            {
                // The node's Tag must hold an INodeItem; otherwise nodeItem is null and the next
                // line throws.
                INodeItem nodeItem = node.Tag as INodeItem;

                string currQualifiedName = nodeItem.GetQualifiedName();
                if (nodeItem.GetNodeItemType() == BLVNodeItemType.VirtualInstrument)
                {
                    // The node whose name matches the earlier selection takes priority, and the
                    // first other VI is kept as a fallback. Example: VIs a, b and c are added and
                    // b matches, so mFirstVINode is a and b gets selected. If two nodes match, the
                    // later one wins.
                    if (currQualifiedName == TreeView.PreviouslySelectedNodeQualifiedname)
                        mPreviouslySelectedNode = node;
                    else if (mFirstVINode == null)
                        mFirstVINode = node;
                }
            }

            /// <summary>
            /// This method is called before a new set of Nodes are added to the Tree.
            /// This method resets the node used to keep track of the previously selected node.
            /// </summary>
            public void OnClearNodes()
            {
                // Clearing both nodes before each reload stops SelectRelevantNode from selecting a
                // TreeNode from the previous tree.
                mPreviouslySelectedNode = null;
                mFirstVINode = null;
            }

            /// <summary>
            /// Called to select the relevant backing node.
            /// </summary>
            public void SelectRelevantNode()
            {
                // If no VI was added, neither field is set and nothing gets selected.
                if (mPreviouslySelectedNode != null)
                    TreeView.SelectNodeInTree(mPreviouslySelectedNode);
                else if (mFirstVINode != null)
                    TreeView.SelectNodeInTree(mFirstVINode);
            }
        }

        /// <summary>
        /// Supplies the engine to PathControlExtended.Initialize, with no parent form and no
        /// property source.
        /// </summary>
        private class InitData : ITestStandControlData
        {
            private Engine mEngine;

            public InitData(Engine mEngine)
            {
                this.mEngine = mEngine;
            }

            /// <summary>
            /// Returns the TestStand Engine object.
            /// </summary>
            public Engine Engine
            {
                get { return mEngine; }
            }

            /// <summary>
            /// Returns no parent form.
            /// </summary>
            public Form ParentForm
            {
                get { return null; }
            }
            /// <summary>
            /// Returns no property source.
            /// </summary>
            public IPropertySource PropertySource
            {
                get { return null; }
            }
        }

        /// <summary>
        /// Carries the inputs to the STA thread and the results back from it. Cancelled stays false
        /// unless the dialog closes with Cancel.
        /// </summary>
        private class DisplayParameters
        {
            public Engine Engine;
            public LabVIEWNXGModule Module;
            public bool Cancelled;
            public string SelectedGVIQualifiedName;
            public string SelectedGLLPath;
        }

        private static void DisplayImpl(object parameters)
        {
            DisplayParameters displayParameters = (DisplayParameters)parameters;
            // Switches the application to GDI text rendering before any form is created on this
            // thread.
            MiscUtil.InitializeApplicationToUseGDITextRendering();

            using (BLVSelectModuleFromGLL dialog = new BLVSelectModuleFromGLL(displayParameters.Engine, displayParameters.Module))
            {
                try
                {
                    // The dialog is styled, initialized and shown while the engine is held modal
                    // by MakeModal; both are disposed when the block ends.
                    using (new MakeModal(displayParameters.Engine))
                    {
                        UIStyler.ApplyStyle(dialog);
                        using (new AutoWaitCursor())
                        {
                            dialog.Initialize();
                            dialog.LoadSettings();
                        }

                        DialogResult result = dialog.ShowDialog();
                        // Only a Cancel result counts as cancelled. The OK button's DialogResult
                        // is OK and the form has no control box, so OK and Cancel are the ordinary
                        // ways to close it.
                        displayParameters.Cancelled = (result == DialogResult.Cancel);
                        if (result == DialogResult.OK)
                        {
                            dialog.SaveInformation(out displayParameters.SelectedGVIQualifiedName, out displayParameters.SelectedGLLPath);
                        }
                        // Size and splitter settings are saved after both OK and Cancel.
                        dialog.SaveSettings();
                    }
                }
                catch (Exception ex)
                {
                    // The translated template has its "%1" placeholder replaced by the exception's
                    // message. The outputs then keep the module's values and Cancelled stays
                    // false.
                    string message = MiscUtil.RString(displayParameters.Engine, BLVSelectModuleFromGLL.TranslationCategory, "GENERAL_ERROR");
                    message = message.Replace("%1", MiscUtil.GetExceptionMessage(displayParameters.Engine, ex));
                    MiscUtil.DisplayErrorMessage(displayParameters.Engine, string.Empty, message);
                }
            }
        }
        #region Instance Methods

        private void RefreshGLL()
        {
            // Without a valid path no reload happens, and the tree keeps its current contents.
            if (mGllPathControl.ContainsValidPath())
            {
                mBlvSelectModuleControl.RefreshItems();
            }
        }

        private void SaveInformation(out string selectedGVIQualifiedName, out string selectedGLLPath)
        {
            selectedGVIQualifiedName = this.mSelectedGVIQualifiedName;
            selectedGLLPath = this.mSelectedGLLPath;
        }

        private void SaveSettings()
        {
            // The values are written with false as the third argument, while SetDefaultSettings
            // uses true for the same keys.
            mDialogSettings.SetAdapterSettingValue(DialogHeightLookUpString, this.Size.Height, false);
            mDialogSettings.SetAdapterSettingValue(DialogWidthLookUpString, this.Size.Width, false);
            mDialogSettings.SetAdapterSettingValue(HelpSplitterDistanceLookUpString, this.mBlvSelectModuleControl.HelpSplitterDistance, false);
        }
        private void LoadSettings()
        {
            int width = mDialogSettings.GetAdapterSettingValue(DialogWidthLookUpString);
            int height = mDialogSettings.GetAdapterSettingValue(DialogHeightLookUpString);
            // WinForms raises any size below MinimumSize (503×611) to that minimum. Example: with
            // the defaults of 503 wide and 501 high, the form opens 611 high.
            this.Size = new Size(width, height);

            mBlvSelectModuleControl.HelpSplitterDistance = mDialogSettings.GetAdapterSettingValue(HelpSplitterDistanceLookUpString);
        }
        private void SetDefaultSettings()
        {
            // Registers the default height, width and splitter distance; Initialize calls this
            // right after mDialogSettings.Initialize.
            mDialogSettings.SetAdapterSettingValue(DialogHeightLookUpString, 501d, true);
            mDialogSettings.SetAdapterSettingValue(DialogWidthLookUpString, 503d, true);
            mDialogSettings.SetAdapterSettingValue(HelpSplitterDistanceLookUpString, 363d, true);
        }

        private void mHelpButton_Click(object sender, System.EventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            TSHelpManager.DisplayHelpTopic(mEngine, TSHelpManager.Topic.SelectModuleDialog);
        }

        private void BLVSelectModuleFromGLL_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void Initialize()
        {
            mDialogSettings.Initialize(mEngine);
            SetDefaultSettings();

            // Builds an open-file filter from the translated label. Example: if the label were
            // "GLL Files", the filter is "GLL Files (*.gll)|*.gll||".
            string fileFilter = String.Format("{0} (*.gll)|*.gll||", MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "GLL_FILES_MSG"));

            mGllPathControl.Initialize(new Translator(mEngine, "STEP_MODULE_LVNXG_SETTINGS"), new InitData(mEngine));
            mGllPathControl.FileDialogOptions.Title = MiscUtil.RString(mEngine, "LVNXG_ADAPTER", "GLL_BROWSE_TITLE");
            mGllPathControl.FileDialogOptions.DefaultExt = "gll";
            mGllPathControl.FileDialogOptions.Filter = fileFilter;
            mGllPathControl.AssociatedImage = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\LabVIEWNXG_Component.ico"];
            // FileMustExist is false, so the browse dialog accepts a name that does not exist yet.
            // The tree is loaded only when ContainsValidPath is true.
            mGllPathControl.FileDialogOptions.FileMustExist = false;
            mGllPathControl.CommittedValue += this.mGllPathControl_CommittedValue;

            mRefreshButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Refresh.ico"];

            MiscUtil.Translate(this.mEngine, TranslationCategory, this);
            mOKButton.Text = MiscUtil.RString(mEngine, TranslationCategory, "OK");
            mCancelButton.Text = MiscUtil.RString(mEngine, TranslationCategory, "CANCEL");
            mHelpButton.Text = MiscUtil.RString(mEngine, TranslationCategory, "HELP");

            try
            {
                // Lets the path control resolve the GLL path relative to the step's sequence file.
                // If any link in this chain throws, the control gets no sequence file.
                mGllPathControl.CurrentSequenceFile = mLabVIEWNXGModule.AsModule().Step.Sequence.SequenceFile;
            }
            catch (Exception)
            {
                mGllPathControl.CurrentSequenceFile = null;
            }

            mBlvSelectModuleControl.Initialize(this.mEngine, mLabVIEWNXGModule, new SelectFromGLL(this), false, true, false);

            // Placeholder text shown in the search box while it is empty.
            mSearchTextBox.UnspecifiedValueText = MiscUtil.RString(this.mEngine, BLVSelectModuleFromGLL.TranslationCategory, "SEARCH_GLL_UNSPECIFIED_TEXT");

        }

        #endregion

        public BLVSelectModuleFromGLL(Engine engine, LabVIEWNXGModule module)
        {
            // InitializeComponent runs first so that every control exists before the module values
            // and the settings object are stored.
            InitializeComponent();
            mEngine = engine;
            mLabVIEWNXGModule = module;
            mSelectedGVIQualifiedName = module.QualifiedName;
            mSelectedGLLPath = module.GLLPath;
            mDialogSettings = new LVNXGDialogSettings();
        }

        private void mGllPathControl_CommittedValue(object sender, System.EventArgs e)
        {
            // The control value is refreshed first, so the validity check and the tree reload both
            // see the newly committed path.
            mGllPathControl.RefreshControlValue();

            bool isValidPath = mGllPathControl.ContainsValidPath();
            // The tree is disabled while the path is invalid, so a GVI cannot be picked from a
            // stale or empty list.
            mBlvSelectModuleControl.Enabled = isValidPath;

            if(isValidPath)
                mBlvSelectModuleControl.RefreshItems();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
		  
        /// <summary>
        /// Set the relevant SelectFromGLL information when the user clicks on the OK button.
        /// </summary>
        /// <param name="nodeItem">the SelectFrom backing item</param>
        internal void SetGVIInformation(INodeItem nodeItem)
        {
            // Setting DialogResult closes the modal dialog, and ShowDialog in DisplayImpl then
            // returns OK.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            // A null node or a null qualified name is stored as "", never as null.
            this.mSelectedGVIQualifiedName = (nodeItem != null ? nodeItem.GetQualifiedName() : null) ?? "";
            // The relative path is what gets returned, while GetRootItem loads the tree from the
            // absolute path.
            this.mSelectedGLLPath = mGllPathControl.RelativePath;
        }

        private INodeItem GetRootItem()
        {
            // The root item is built from the control's absolute path and reloaded before it is
            // returned, so the tree receives an already-populated hierarchy.
            GLLRootNodeItem rootItem = new GLLRootNodeItem(mEngine, mGllPathControl.AbsolutePath);
            rootItem.Reload();
            return rootItem;
        }

        private void BLVSelectModuleFromGLL_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is true on the form, so Ctrl+R reloads the tree even while a child
            // control has focus.
            if (e.Control && e.KeyCode == Keys.R)
                mBlvSelectModuleControl.RefreshItems();
        }

        private void mSearchTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs on every key release in the search box, so the tree view is refreshed with each
            // keystroke.
            mBlvSelectModuleControl.SearchString = mSearchTextBox.Text;
            mBlvSelectModuleControl.RefreshView(false);
        }

        private void mRefreshButton_Click(object sender, EventArgs e)
        {
            mBlvSelectModuleControl.RefreshItems();
        }
        private void BLVSelectModuleFromGLL_Activated(object sender, EventArgs e)
        {
            // Activated fires each time the dialog regains focus, not only when it first shows.
            // Only the first activation sets the path to the module's stored GLL path; every
            // activation reloads the tree from the path shown.
            if (!mGllPathSet)
            {
                // RelativePath is assigned here, on first activation, rather than in the
                // constructor or Initialize.
                mGllPathControl.RelativePath = mLabVIEWNXGModule.GLLPath;
                mGllPathSet = true;
            }
            // Each activation reloads the tree through RefreshGLL, which skips the reload while
            // the path is invalid.
            RefreshGLL();
        }
        private void mOKButton_Click(object sender, EventArgs e)
        {
            // If no item is selected, SetGVIInformation is skipped. The button's own DialogResult
            // still closes the dialog with OK, and the values preset in the constructor are
            // returned.
            if(mBlvSelectModuleControl.IsItemSelected)
                SetGVIInformation(mBlvSelectModuleControl.SelectedItem);
        }
        /// <summary>
        /// Designer layout. Texts such as "GLL_PATH" and "CANCEL" are translation keys, replaced in
        /// Initialize by MiscUtil.Translate and RString. OK starts disabled and is the
        /// AcceptButton, Cancel is the CancelButton, and KeyPreview routes key presses to the
        /// form's KeyDown handler first.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BLVSelectModuleFromGLL));
            this.mControlsPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mSearchPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mRefreshButton = new System.Windows.Forms.Button();
            this.mSearchTextBox = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBox();
            this.mSearchTextBoxContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer();
            this.mSearchLabelPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mSearchLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mGLLPathControlPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mGllPathControl = new ModuleUI.PathControlExtended();
            this.mGLLLabelPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mGllPathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mCancelButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mOKButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mHelpButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mSelectGVIControlPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mBlvSelectModuleControl = new ModuleUI.BLVSelectModuleControl();
            this.mSelectGVIFromGLLPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mButtonsPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mControlsPanel.SuspendLayout();
            this.mSearchPanel.SuspendLayout();
            this.mSearchLabelPanel.SuspendLayout();
            this.mGLLPathControlPanel.SuspendLayout();
            this.mGLLLabelPanel.SuspendLayout();
            this.mSelectGVIControlPanel.SuspendLayout();
            this.mSelectGVIFromGLLPanel.SuspendLayout();
            this.mButtonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mControlsPanel
            // 
            this.mControlsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mControlsPanel.Controls.Add(this.mSearchPanel);
            this.mControlsPanel.Controls.Add(this.mSearchLabelPanel);
            this.mControlsPanel.Controls.Add(this.mGLLPathControlPanel);
            this.mControlsPanel.Controls.Add(this.mGLLLabelPanel);
            this.mControlsPanel.Location = new System.Drawing.Point(12, 12);
            this.mControlsPanel.Name = "mControlsPanel";
            this.mControlsPanel.Size = new System.Drawing.Size(463, 77);
            this.mControlsPanel.TabIndex = 18;
            // 
            // mSearchPanel
            // 
            this.mSearchPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSearchPanel.Controls.Add(this.mRefreshButton);
            this.mSearchPanel.Controls.Add(this.mSearchTextBoxContainer);
            this.mSearchPanel.Location = new System.Drawing.Point(90, 48);
            this.mSearchPanel.Name = "mSearchPanel";
            this.mSearchPanel.Size = new System.Drawing.Size(373, 31);
            this.mSearchPanel.TabIndex = 12;
            // 
            // mRefreshButton
            // 
            this.mRefreshButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mRefreshButton.Location = new System.Drawing.Point(347, 2);
            this.mRefreshButton.Name = "mRefreshButton";
            this.mRefreshButton.Size = new System.Drawing.Size(26, 24);
            this.mRefreshButton.TabIndex = 20;
            this.mRefreshButton.UseVisualStyleBackColor = true;
            this.mRefreshButton.Click += new System.EventHandler(this.mRefreshButton_Click);
            // 
            // mSearchTextBox
            // 
            this.mSearchTextBox.AcceptsReturn = true;
            this.mSearchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSearchTextBox.DisplayString = "";
            this.mSearchTextBox.Location = new System.Drawing.Point(0, 3);
            this.mSearchTextBox.MaxLength = 0;
            this.mSearchTextBox.Name = "mSearchTextBox";
            this.mSearchTextBox.Size = new System.Drawing.Size(344, 20);
            this.mSearchTextBox.TabIndex = 19;
            this.mSearchTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.mSearchTextBox_KeyUp);
            // 
            // mSearchTextBoxContainer
            // 
            this.mSearchTextBoxContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSearchTextBoxContainer.Location = new System.Drawing.Point(0, 3);
            this.mSearchTextBoxContainer.Name = "mSearchTextBoxContainer";
            this.mSearchTextBoxContainer.Size = new System.Drawing.Size(344, 20);
            this.mSearchTextBoxContainer.TabIndex = 19;
            this.mSearchTextBoxContainer.ChildControl = this.mSearchTextBox;
            // 
            // mSearchLabelPanel
            // 
            this.mSearchLabelPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSearchLabelPanel.Controls.Add(this.mSearchLabel);
            this.mSearchLabelPanel.Location = new System.Drawing.Point(0, 49);
            this.mSearchLabelPanel.Name = "mSearchLabelPanel";
            this.mSearchLabelPanel.Size = new System.Drawing.Size(80, 30);
            this.mSearchLabelPanel.TabIndex = 1;
            // 
            // mSearchLabel
            // 
            this.mSearchLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSearchLabel.Location = new System.Drawing.Point(1, 6);
            this.mSearchLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.mSearchLabel.Name = "mSearchLabel";
            this.mSearchLabel.Size = new System.Drawing.Size(51, 13);
            this.mSearchLabel.TabIndex = 0;
            this.mSearchLabel.Text = "SEARCH";
            // 
            // mGLLPathControlPanel
            // 
            this.mGLLPathControlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mGLLPathControlPanel.Controls.Add(this.mGllPathControl);
            this.mGLLPathControlPanel.Location = new System.Drawing.Point(90, 0);
            this.mGLLPathControlPanel.Name = "mGLLPathControlPanel";
            this.mGLLPathControlPanel.Size = new System.Drawing.Size(373, 46);
            this.mGLLPathControlPanel.TabIndex = 11;
            // 
            // mGllPathControl
            // 
            this.mGllPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mGllPathControl.CheckExtension = true;
            this.mGllPathControl.CommandDescription = "CHANGE_MODULE_GLL_PATH";
            this.mGllPathControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mGllPathControl.EnableErrorProvider = true;
            this.mGllPathControl.HighlightNonDefaultValues = false;
            this.mGllPathControl.Location = new System.Drawing.Point(0, 0);
            this.mGllPathControl.MRULookupString = "_GVIAdp_GLLMRUList";
            this.mGllPathControl.Name = "mGllPathControl";
            this.mGllPathControl.RelativePath = "";
            this.mGllPathControl.Size = new System.Drawing.Size(373, 46);
            this.mGllPathControl.TabIndex = 0;
            this.mGllPathControl.UseAbsolutePath = false;
            this.mGllPathControl.UseProcessModelMRUList = false;
            this.mGllPathControl.CommittedValue += new System.EventHandler(this.mGllPathControl_CommittedValue);
            // 
            // mGLLLabelPanel
            // 
            this.mGLLLabelPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mGLLLabelPanel.Controls.Add(this.mGllPathLabel);
            this.mGLLLabelPanel.Location = new System.Drawing.Point(0, 0);
            this.mGLLLabelPanel.Name = "mGLLLabelPanel";
            this.mGLLLabelPanel.Size = new System.Drawing.Size(84, 49);
            this.mGLLLabelPanel.TabIndex = 0;
            // 
            // mGllPathLabel
            // 
            this.mGllPathLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mGllPathLabel.Location = new System.Drawing.Point(1, 6);
            this.mGllPathLabel.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.mGllPathLabel.Name = "mGllPathLabel";
            this.mGllPathLabel.Size = new System.Drawing.Size(62, 13);
            this.mGllPathLabel.TabIndex = 0;
            this.mGllPathLabel.Text = "GLL_PATH";
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.FlatAppearance.BorderSize = 1;
            this.mCancelButton.Location = new System.Drawing.Point(388, 8);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 1;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.FlatAppearance.BorderSize = 1;
            this.mOKButton.Enabled = false;
            this.mOKButton.Location = new System.Drawing.Point(306, 8);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 0;
            this.mOKButton.Text = "&OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.Location = new System.Drawing.Point(0, 8);
            this.mHelpButton.FlatAppearance.BorderSize = 1;
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 2;
            this.mHelpButton.Text = "&HELP";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mSelectGVIControlPanel
            // 
            this.mSelectGVIControlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSelectGVIControlPanel.Controls.Add(this.mBlvSelectModuleControl);
            this.mSelectGVIControlPanel.Location = new System.Drawing.Point(12, 97);
            this.mSelectGVIControlPanel.Name = "mSelectGVIControlPanel";
            this.mSelectGVIControlPanel.Size = new System.Drawing.Size(463, 458);
            this.mSelectGVIControlPanel.TabIndex = 15;
            // 
            // mBlvSelectModuleControl
            // 
            this.mBlvSelectModuleControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mBlvSelectModuleControl.Location = new System.Drawing.Point(0, 0);
            this.mBlvSelectModuleControl.Name = "mBlvSelectModuleControl";
            this.mBlvSelectModuleControl.Size = new System.Drawing.Size(463, 458);
            this.mBlvSelectModuleControl.TabIndex = 0;
            // 
            // mSelectGVIFromGLLPanel
            // 
            this.mSelectGVIFromGLLPanel.Controls.Add(this.mButtonsPanel);
            this.mSelectGVIFromGLLPanel.Controls.Add(this.mSelectGVIControlPanel);
            this.mSelectGVIFromGLLPanel.Controls.Add(this.mControlsPanel);
            this.mSelectGVIFromGLLPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mSelectGVIFromGLLPanel.Location = new System.Drawing.Point(0, 0);
            this.mSelectGVIFromGLLPanel.Name = "mSelectGVIFromGLLPanel";
            this.mSelectGVIFromGLLPanel.Size = new System.Drawing.Size(487, 595);
            this.mSelectGVIFromGLLPanel.TabIndex = 19;
            // 
            // mButtonsPanel
            // 
            this.mButtonsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mButtonsPanel.Controls.Add(this.mHelpButton);
            this.mButtonsPanel.Controls.Add(this.mOKButton);
            this.mButtonsPanel.Controls.Add(this.mCancelButton);
            this.mButtonsPanel.Location = new System.Drawing.Point(12, 553);
            this.mButtonsPanel.Name = "mButtonsPanel";
            this.mButtonsPanel.Size = new System.Drawing.Size(463, 39);
            this.mButtonsPanel.TabIndex = 0;
            // 
            // BLVSelectModuleFromGLL
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(487, 595);
            this.ControlBox = false;
            this.Controls.Add(this.mSelectGVIFromGLLPanel);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(503, 611);
            this.Name = "BLVSelectModuleFromGLL";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LVNXG_SELECT_MODULE_FROM_GLL";
            this.Activated += new System.EventHandler(this.BLVSelectModuleFromGLL_Activated);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.BLVSelectModuleFromGLL_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BLVSelectModuleFromGLL_KeyDown);
            this.mControlsPanel.ResumeLayout(false);
            this.mSearchPanel.ResumeLayout(false);
            this.mSearchPanel.PerformLayout();
            this.mSearchLabelPanel.ResumeLayout(false);
            this.mSearchLabelPanel.PerformLayout();
            this.mGLLPathControlPanel.ResumeLayout(false);
            this.mGLLLabelPanel.ResumeLayout(false);
            this.mGLLLabelPanel.PerformLayout();
            this.mSelectGVIControlPanel.ResumeLayout(false);
            this.mSelectGVIFromGLLPanel.ResumeLayout(false);
            this.mButtonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
