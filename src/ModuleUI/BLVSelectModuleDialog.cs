/*
 * Shows a modal dialog that lets the user pick a LabVIEW NXG VI from a project tree or, in
 * create-code mode, a namespace plus a typed file name, and returns the resulting qualified name.
 * Display packs its inputs into a DisplayParameters object and runs DisplayImpl through
 * MiscUtil.CallInStaThread. DisplayImpl builds the dialog, initializes the tree control and
 * settings, shows the dialog, and on OK copies out the name that SetGVIInformation built.
 * SelectFromProject is passed to the tree control and implements ISelectModule by reading and
 * writing the dialog's private fields. mIsCreateCode decides both which node type is accepted and
 * how the result is assembled. Window size and splitter distance are kept in LVNXGDialogSettings
 * between openings.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Shared.TSDotNetLib;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using System.Windows.Forms.VisualStyles;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using System.ComponentModel;

namespace ModuleUI
{
    /// <summary>
    /// Dialog to select a LabVIEW NXG module from a project.
    /// </summary>
    public class BLVSelectModuleDialog : Form
    {
        #region Fields

        /// <summary>
        /// Engine used for string lookups, help topics and settings, and handed to the tree control
        /// and the root node item.
        /// </summary>
        private readonly NationalInstruments.TestStand.Interop.API.Engine mEngine;

        /// <summary>
        /// Resource category for every MiscUtil.RString lookup and for MiscUtil.Translate on the
        /// form.
        /// </summary>
        private const string TranslationCategory = "LVNXG_SELECT_MODULE_DIALOG";
        /// <summary>
        /// Module used to build the project root node and passed to the tree control.
        /// </summary>
        private readonly NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule mLabVIEWNXGModule;
        /// <summary>
        /// LVNXGDialogSettings.Initialize runs in Initialize(), before SetDefaultSettings and
        /// LoadSettings use this object.
        /// </summary>
        private LVNXGDialogSettings mDialogSettings;
        /// <summary>
        /// Keys under which sizes and splitter distance are read and written through
        /// mDialogSettings.
        /// </summary>
        private const string HelpSplitterDistanceLookUpString = "_GVIAdp_SelectModuleFromProject_HelpSplitterDistance";
        private const string FilterTypeLookUpString = "_GVIAdp_SelectModuleFromProject_FilterType";
        private const string DialogHeightLookUpString = "_GVIAdp_SelectModuleFromProject_Size_Height";
        private const string DialogWidthLookUpString = "_GVIAdp_SelectModuleFromProject_Size_Width";

        private string mTranslatedFilterText = string.Empty;
        /// <summary>
        /// Result built by SetGVIInformation and handed out by SaveInformation; stays empty until a
        /// node is confirmed.
        /// </summary>
        private string mSelectedGVIQualifiedName = string.Empty;
        /// <summary>
        /// Copy of mGVINameTextBox.Text, kept current by the TextChanged handler and read by
        /// IsValidNode and SetGVIInformation.
        /// </summary>
        private string mGVIName = string.Empty;
        /// <summary>
        /// Translated text shown in the qualified-name label when the selected node's qualified
        /// name is empty.
        /// </summary>
        private string mDefaultNameSpaceString = string.Empty;
        /// <summary>
        /// True for create-code mode, where a namespace is chosen and a new file name typed; false
        /// for choosing an existing VI.
        /// </summary>
        private bool mIsCreateCode;
        private IContainer components;
        private TSButton mHelpButton;
        private TSButton mOKButton;
        private TSButton mCancelButton;
        private TSPanel mOuterPanel;
        private TSPanel mButtonsPanel;
        private ToolTip mToolTip;
        private Button mRefreshButton;
        private TSTextBox mSearchTextBox;
        private TSTextBoxContainer mSearchTextBoxContainer;
        private TSPanel mSearchBoxPanel;
        /// <summary>
        /// Tree control that lists the project items and calls back into SelectFromProject.
        /// </summary>
        private BLVSelectModuleControl mBlvSelectModuleControl;
        private TSPanel mControlsPanel;
        /// <summary>
        /// Holds the namespace label and name box; shown only in create-code mode.
        /// </summary>
        private TSPanel mCreateCodePanel;
        private TSTextBox mGVINameTextBox;
        private TSTextBoxContainer mGVINameTextBoxContainer;
        private TSLabel mGVINameLabel;
        private TSLabel mSelectedQualifiedNameLabel;
        private TSLabel mNamespaceLabel;
        #endregion

        #region Display methods

        /// <summary>
        /// Use this Display method to show the Select Module dialog.
        /// </summary>
        public static void Display(NationalInstruments.TestStand.Interop.API.Engine engine, PropertyObject obj, bool isCreateCode,
            out bool cancelled, out string selectedGVIQualifiedName)
        {
            // CallInStaThread accepts one object, so this object carries the inputs in and the
            // results back out.
            DisplayParameters args = new DisplayParameters();
            args.Engine = engine;
            // A PropertyObject that is not a LabVIEWNXGModule becomes null here and is passed on
            // as null.
            args.module = obj as NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule;
            args.IsCreateCode = isCreateCode;
            MiscUtil.CallInStaThread(DisplayImpl, args);
            // If DisplayImpl catches an exception, Cancelled stays false and the name stays null,
            // because neither field is assigned.
            cancelled = args.Cancelled;
            selectedGVIQualifiedName = args.SelectedGVIQualifiedName;
        }
        #endregion

        #region Private methods

        private static void DisplayImpl(object parameters)
        {
            // The argument is always the DisplayParameters built in Display.
            var args = (DisplayParameters)parameters;

            MiscUtil.InitializeApplicationToUseGDITextRendering();
            // The using block disposes the form after ShowDialog returns and after the settings
            // are saved.
            using (var dlg = new BLVSelectModuleDialog(args.Engine, args.module, args.IsCreateCode))
            {
                try
                {
                    // MakeModal is scoped to the show and the save; disposing it ends that scope.
                    using (new MakeModal(args.Engine))
                    {
                        NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices.UIStyler.ApplyStyle(dlg);
                        // Initialize must run before LoadSettings, because it initializes
                        // mDialogSettings and writes the defaults that LoadSettings reads.
                        using (new AutoWaitCursor())
                        {
                            dlg.Initialize();
                            dlg.LoadSettings();
                        }

                        DialogResult result = dlg.ShowDialog();
                        // Only DialogResult.Cancel counts as cancelled; any other result that is
                        // not OK gives neither a cancel nor a name.
                        args.Cancelled = result == DialogResult.Cancel;

                        if (result == DialogResult.OK)
                        {
                            // The name is copied only on OK; otherwise
                            // args.SelectedGVIQualifiedName stays null.
                            dlg.SaveInformation(out args.SelectedGVIQualifiedName);
                        }

                        // Size and splitter distance are saved whether the user pressed OK or
                        // Cancel.
                        dlg.SaveSettings();
                    }
                }
                catch (Exception e)
                {
                    // The message template has a %1 placeholder, which is replaced by the
                    // exception's message text.
                    string tempString = MiscUtil.RString(args.Engine, TranslationCategory, "GENERAL_ERROR");
                    tempString = tempString.Replace("%1", MiscUtil.GetExceptionMessage(args.Engine, e));
                    MiscUtil.DisplayErrorMessage(args.Engine, string.Empty, tempString);
                }
            }
        }

        /// <summary>
        /// Method to collect information from the form to return to the caller.
        /// </summary>
        /// <param name="selectedGVIQualifiedName">Qualified name of the gvi to return when
        /// the LabVIEWNXG adapter uses this UI to choose modules in the sequence and substeps.</param>
        private void SaveInformation(out string selectedGVIQualifiedName)
        {
            // Returns whatever SetGVIInformation last built, or the empty string set in the
            // constructor.
            selectedGVIQualifiedName = mSelectedGVIQualifiedName;
        }

        private void RefreshProject()
        {
            mBlvSelectModuleControl.RefreshItems();
        }

        private void mRefreshButton_Click(object sender, System.EventArgs e)
        {
            mBlvSelectModuleControl.RefreshItems();
        }

        private void mSearchTextBox_KeyUp(object sender, KeyEventArgs e)
        {
            // The filter is applied on every key release, so navigation keys also refresh the view
            // with the current text.
            mBlvSelectModuleControl.SearchString = mSearchTextBox.Text;
            mBlvSelectModuleControl.RefreshView(false);
        }

        private INodeItem GetRootItem()
        {
            // Builds a fresh root item; Initialize calls this once when it creates the
            // SelectFromProject object.
            return new ProjectRootNodeItem(mLabVIEWNXGModule, mEngine);
        }

        /// <summary>
        /// Method to save the dialog settings.
        /// </summary>
        private void SaveSettings()
        {
            // Size is the outer window size, the same property LoadSettings restores.
            mDialogSettings.SetAdapterSettingValue(
                DialogHeightLookUpString, Size.Height, false);

            mDialogSettings.SetAdapterSettingValue(
                DialogWidthLookUpString, Size.Width, false);

            mDialogSettings.SetAdapterSettingValue(
                HelpSplitterDistanceLookUpString,
                mBlvSelectModuleControl.HelpSplitterDistance,
                false);
        }

        private void LoadSettings()
        {
            // The values come either from a previous SaveSettings or from SetDefaultSettings,
            // which Initialize runs just before.
            int width = mDialogSettings.GetAdapterSettingValue(DialogWidthLookUpString);
            int height = mDialogSettings.GetAdapterSettingValue(DialogHeightLookUpString);

            // WinForms raises a stored size below MinimumSize (369 x 479) to that minimum.
            Size = new Size(width, height); 
            mBlvSelectModuleControl.HelpSplitterDistance =
                mDialogSettings.GetAdapterSettingValue(HelpSplitterDistanceLookUpString);
        }

        /// <summary>
        /// Method to set the default values for the dialog when the dialog is
        /// opened the first time.
        /// </summary>
        private void SetDefaultSettings()
        {
            // First-run defaults: a 632 x 501 window and a splitter at 363, all passed as doubles
            // with the flag set to true.
            mDialogSettings.SetAdapterSettingValue(DialogHeightLookUpString, 501d, true);
            mDialogSettings.SetAdapterSettingValue(DialogWidthLookUpString, 632d, true);
            mDialogSettings.SetAdapterSettingValue(HelpSplitterDistanceLookUpString, 363d, true);
            mDialogSettings.SetAdapterSettingValue(FilterTypeLookUpString, 0d, true);
        }

        private void Initialize()
        {
            // The SelectFromProject object keeps a reference back to this dialog, so the control's
            // callbacks can update the label and the OK button.
            mBlvSelectModuleControl.Initialize(
                mEngine,
                mLabVIEWNXGModule,
                new SelectFromProject(this, GetRootItem(), mIsCreateCode),
                !mIsCreateCode,
                false, // the LabVIEW NXG Vi needs to be in a project for that project to be identified
                mIsCreateCode);

            // Must come before SetDefaultSettings and LoadSettings, which both use the
            // engine-bound settings.
            mDialogSettings.Initialize(mEngine);
            SetDefaultSettings();

            // Load the resource file strings
            MiscUtil.Translate(mEngine, TranslationCategory, this);
            // These texts are set after MiscUtil.Translate, so the explicit resource strings are
            // the ones that end up on the buttons.
            mOKButton.Text = MiscUtil.RString(mEngine, TranslationCategory, "OK");
            mCancelButton.Text = MiscUtil.RString(mEngine, TranslationCategory, "CANCEL");
            mHelpButton.Text = MiscUtil.RString(mEngine, TranslationCategory, "HELP");
            mToolTip.SetToolTip(mRefreshButton, MiscUtil.RString(mEngine, TranslationCategory, "REFRESH"));
            // The title changes only in create-code mode.
            if (mIsCreateCode)
            {
                Text = MiscUtil.RString(mEngine, TranslationCategory, "LVNXG_CREATE_MODULE");
            }

            // Loaded here so it is ready before the first selection callback shows it in
            // create-code mode.
            mDefaultNameSpaceString = MiscUtil.RString(mEngine, TranslationCategory, "DEFAULT_NAMESPACE");
            mSearchTextBox.UnspecifiedValueText = MiscUtil.RString(mEngine,
                TranslationCategory, "SEARCH_PROJECT_UNSPECIFIED_TEXT");
        }

        /// <summary>
        /// Written by Display on the calling thread and by DisplayImpl on the STA thread; Cancelled
        /// and SelectedGVIQualifiedName carry the results.
        /// </summary>
        private class DisplayParameters
        {
            public NationalInstruments.TestStand.Interop.API.Engine Engine;
            public NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule module;
            public bool Cancelled;
            public string SelectedGVIQualifiedName;
            public bool IsCreateCode;
        }
        #endregion

        #region Constructors and destructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public BLVSelectModuleDialog(NationalInstruments.TestStand.Interop.API.Engine engine,
            NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule LabVIEWNXGModule,
            bool isCreateCode)
        {
            // Must run first, because the following lines use controls that InitializeComponent
            // creates.
            InitializeComponent();
            mEngine = engine;
            mRefreshButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_Refresh.ico"];
            mLabVIEWNXGModule = LabVIEWNXGModule;
            mSelectedGVIQualifiedName = "";
            mIsCreateCode = isCreateCode;
            mCreateCodePanel.Visible = isCreateCode;
            mDialogSettings = new LVNXGDialogSettings();
            // Keeps mGVIName in step with the box and revalidates the current selection whenever
            // the text changes.
            mGVINameTextBox.TextChanged += mGVINameTextBox_TextChanged;
        }

        /// <summary>
        /// Clean up any resources used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the tooltip, so disposing it also releases the tooltip.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region ISelectFromProject members and related class
        /// <summary>
        /// Mode-aware ISelectModule implementation; as a nested class it reads and writes the
        /// owning dialog's private controls and fields.
        /// </summary>
        internal class SelectFromProject : ISelectModule
        {
            private INodeItem mProjectNodeItem;
            /// <summary>
            /// The three node fields are recorded while the tree is filled, cleared by
            /// OnClearNodes, and used by SelectRelevantNode.
            /// </summary>
            private TreeNode mPreviouslySelectedNode;
            private bool mIsCreateCode;
            private TreeNode mFirstVINode;
            private TreeNode mFirstNamespaceNode;
            private BLVSelectModuleDialog mSelectFromProjectDialog;

            /// <summary>
            /// The private parameterless constructor means an instance can only be created with a
            /// dialog.
            /// </summary>
            private SelectFromProject() { }

            /// <summary>
            /// Shorthand for the owning dialog's tree control.
            /// </summary>
            private BLVSelectModuleControl TreeView
            {
                get { return mSelectFromProjectDialog.mBlvSelectModuleControl; }
            }

            internal SelectFromProject(BLVSelectModuleDialog selectFromProjectDialog, INodeItem projectNodeItem,
                bool isCreateCode = false)
            {
                mSelectFromProjectDialog = selectFromProjectDialog;
                mProjectNodeItem = projectNodeItem;
                mIsCreateCode = isCreateCode;
            }

            public INodeItem GetRootItem()
            {
                return mProjectNodeItem;
            }

            public void ItemSelectedFromModule(INodeItem nodeItem)
            {
                // A null node gives an empty name instead of throwing.
                var fullName = nodeItem?.GetQualifiedName() ?? string.Empty;

                if (mIsCreateCode)
                {
                    // For example, the project root with an empty qualified name shows the
                    // translated default-namespace text.
                    mSelectFromProjectDialog.mSelectedQualifiedNameLabel.Text = fullName == string.Empty
                        ? mSelectFromProjectDialog.mDefaultNameSpaceString : fullName;
                }

                // OK is enabled only when the node is valid for the current mode.
                mSelectFromProjectDialog.mOKButton.Enabled = IsValidNode(nodeItem);
            }

            /// <summary>
            /// Helper method to set the qualified names on the LabVIEW NXGModule.
            /// </summary>
            /// <param name="nodeItem">The Node (for the LabVIEW NXGModule) that the user has selected.</param>
            public void SetInformation(INodeItem nodeItem)
            {
                // Delegates to the dialog, which sets DialogResult.OK and builds the qualified
                // name.
                mSelectFromProjectDialog.SetGVIInformation(nodeItem);
            }

            public void ExpandRootNode(TreeNode rootNode)
            {
                // Create-code mode expands selectively; browse mode expands the whole tree.
                if (mIsCreateCode)
                {
                    ExpandNodesIfChildrenPresent(rootNode);
                    return;
                }
                rootNode.ExpandAll();
            }

            /// <summary>
            ///This method walks the tree recursively and expands each node
            ///that has a child which itself has children.
            /// </summary>
            private void ExpandNodesIfChildrenPresent(TreeNode parentNode)
            {
                // Expands a parent only if one of its children has children of its own. For
                // example, root → A → (B, C) with B and C as leaves expands root but leaves A
                // collapsed.
                foreach (TreeNode childNode in parentNode.Nodes)
                {
                    if (childNode.Nodes.Count != 0)
                    {
                        parentNode.Expand();
                    }
                    ExpandNodesIfChildrenPresent(childNode);
                }
            }

            public List<char> GetFolderSeparators()
            {
                // ':' matches the separator that SetGVIInformation uses when joining a namespace
                // and a file name.
                return new List<char> { ':', Path.DirectorySeparatorChar };
            }

            public bool IsValidNode(INodeItem nodeItem)
            {
                // Browse mode accepts only VI nodes; create-code mode accepts a namespace node,
                // and only once a non-empty name has been typed.
                var nodeType = nodeItem.GetNodeItemType();
                if (!mIsCreateCode)
                {
                    return nodeType == BLVNodeItemType.VirtualInstrument;
                }

                return nodeType == BLVNodeItemType.Namespace && !string.IsNullOrEmpty(
                    mSelectFromProjectDialog.mGVIName);
            }

            public void OnAddNode(TreeNode node)
            {
                // The node's Tag is expected to hold its INodeItem.
                var nodeItem = node.Tag as INodeItem;
                var fullName = nodeItem.GetQualifiedName();
                var nodeItemType = nodeItem.GetNodeItemType();
                // A match with the previously selected name takes priority; because of the else-if
                // chain, such a node is never also recorded as the first namespace or first VI.
                if (fullName == TreeView.PreviouslySelectedNodeQualifiedname)
                {
                    mPreviouslySelectedNode = node;
                }

                else if (mIsCreateCode)
                {
                    // Only the first namespace node is kept, because later ones fail the null
                    // check.
                    if (mFirstNamespaceNode == null && nodeItemType == BLVNodeItemType.Namespace)
                    {
                        mFirstNamespaceNode = node;
                        return;
                    }
                }

                else if (mFirstVINode == null && nodeItemType == BLVNodeItemType.VirtualInstrument)
                {
                    mFirstVINode = node;
                }
            }

            public void OnClearNodes()
            {
                // Reset before the tree is repopulated, so nodes from the earlier tree are not
                // selected.
                mPreviouslySelectedNode = null;
                mFirstVINode = null;
                mFirstNamespaceNode = null;
            }

            public void SelectRelevantNode()
            {
                // Selection priority: the previously selected node first, then the first namespace
                // (create-code) or the first VI (browse); if neither exists, nothing is selected.
                if (mPreviouslySelectedNode != null)
                {
                    TreeView.SelectNodeInTree(mPreviouslySelectedNode);
                    return;
                }

                if (mIsCreateCode)
                {
                    if (mFirstNamespaceNode != null)
                    {
                        TreeView.SelectNodeInTree(mFirstNamespaceNode);
                    }
                }

                else if (mFirstVINode != null)
                {
                    TreeView.SelectNodeInTree(mFirstVINode);
                }
            }
        }
        #endregion
       
        #region Global events handler
        /// <summary>
        /// Method to show the LabVIEW NXG help, if required, when the help dialog box is clicked.
        /// </summary>
        private void mHelpButton_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        private void ShowHelp()
        {
            // The help topic shown depends on the mode.
            if(mIsCreateCode)
                TSHelpManager.DisplayHelpTopic(mEngine, 9995);
            else
                TSHelpManager.DisplayHelpTopic(mEngine, 9988);
        }

        private void BLVSelectModuleDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        private void BLVSelectModuleDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is true, so Ctrl+R refreshes the tree whichever child control has focus.
            if (e.Control && e.KeyCode == Keys.R)
                mBlvSelectModuleControl.RefreshItems();
        }

        private void mGVINameTextBox_TextChanged(object sender, EventArgs e)
        {
            // mGVIName is updated before revalidation, so IsValidNode sees the new text.
            mGVIName = mGVINameTextBox.Text;
            if (mBlvSelectModuleControl.IsItemSelected)
            {
                // Revalidates only when a node is selected; typing with no selection leaves OK as
                // it is.
                mBlvSelectModuleControl.ValidateNode();
            }
        }

        private void BLVSelectModuleDialog_Activated(object sender, EventArgs e)
        {
            // Activated fires each time the form regains activation, so the tree reloads every
            // time focus returns to it.
            RefreshProject();
        }

        /// <summary>
        /// Method to handle the OK button click and generate the qualified name.
        /// </summary>
        private void mOKButton_Click(object sender, EventArgs e)
        {
            // The OK button's DialogResult already closes the form; this step adds the name only
            // when a node is selected.
            if (mBlvSelectModuleControl.IsItemSelected)
            {
                SetGVIInformation(mBlvSelectModuleControl.SelectedItem);
            }
        }

        /// <summary>
        /// Method to set the focus once the form has been displayed.
        /// </summary>
        private void BLVSelectModuleDialog_Shown(object sender, EventArgs e)
        {
            // Set the focus to the name box so that the name can be typed right away
            if(mIsCreateCode)
                mGVINameTextBox.Select();
        }

        /// <summary>
        /// Method to close the dialog with OK and build the qualified name from the selected node
        /// and, when creating code, from the entered name.
        /// </summary>
        internal void SetGVIInformation(INodeItem nodeItem)
        {
            // Setting DialogResult closes the modal form once control returns to its message loop.
            DialogResult = DialogResult.OK;
            mSelectedGVIQualifiedName = nodeItem?.GetQualifiedName() ?? "";

            if (mIsCreateCode)
            {
                var temp = mGVIName;

                // For example, "Test" becomes "Test.gvi", while "Test.GVI" is left unchanged
                // because the comparison ignores case.
                if (!temp.EndsWith(".gvi", StringComparison.OrdinalIgnoreCase))
                    temp += ".gvi";

                if (string.IsNullOrEmpty(mSelectedGVIQualifiedName))
                {
                    // An empty namespace, such as the root, yields just the file name, for example
                    // "Test.gvi".
                    mSelectedGVIQualifiedName = temp;
                }
                else
                {
                    // For example, namespace "A:B" and name "Test" give "A:B:Test.gvi".
                    mSelectedGVIQualifiedName = string.Join(':'.ToString(), mSelectedGVIQualifiedName, temp);
                }
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BLVSelectModuleDialog));
            this.mCancelButton = new TSButton();
            this.mOKButton = new TSButton();
            this.mHelpButton = new TSButton();
            this.mOuterPanel = new TSPanel();
            this.mControlsPanel = new TSPanel();
            this.mBlvSelectModuleControl = new ModuleUI.BLVSelectModuleControl();
            this.mCreateCodePanel = new TSPanel();
            this.mGVINameTextBox = new TSTextBox();
            this.mGVINameTextBoxContainer = new TSTextBoxContainer();
            this.mGVINameLabel = new TSLabel();
            this.mSelectedQualifiedNameLabel = new TSLabel();
            this.mNamespaceLabel = new TSLabel();
            this.mButtonsPanel = new TSPanel();
            this.mSearchBoxPanel = new TSPanel();
            this.mSearchTextBox = new TSTextBox();
            this.mSearchTextBoxContainer = new TSTextBoxContainer();
            this.mRefreshButton = new System.Windows.Forms.Button();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mOuterPanel.SuspendLayout();
            this.mControlsPanel.SuspendLayout();
            this.mCreateCodePanel.SuspendLayout();
            this.mButtonsPanel.SuspendLayout();
            this.mSearchBoxPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.mCancelButton.DialogResult = DialogResult.Cancel;
            this.mCancelButton.FlatAppearance.BorderSize = 1;
            this.mCancelButton.Location = new Point(254, 5);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new Size(75, 23);
            this.mCancelButton.TabIndex = 1;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.mOKButton.DialogResult = DialogResult.OK;
            this.mOKButton.FlatAppearance.BorderSize = 1;
            this.mOKButton.Enabled = false;
            this.mOKButton.Location = new Point(173, 5);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new Size(75, 23);
            this.mOKButton.TabIndex = 0;
            this.mOKButton.Text = "&OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.mHelpButton.FlatAppearance.BorderSize = 1;
            this.mHelpButton.Location = new Point(0, 5);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new Size(75, 23);
            this.mHelpButton.TabIndex = 2;
            this.mHelpButton.Text = "&HELP";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mOuterPanel
            // 
            this.mOuterPanel.Controls.Add(this.mControlsPanel);
            this.mOuterPanel.Dock = DockStyle.Fill;
            this.mOuterPanel.Location = new Point(0, 0);
            this.mOuterPanel.Name = "mOuterPanel";
            this.mOuterPanel.Size = new Size(353, 549);
            this.mOuterPanel.TabIndex = 12;
            // 
            // mControlsPanel
            // 
            this.mControlsPanel.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.mControlsPanel.Controls.Add(this.mBlvSelectModuleControl);
            this.mControlsPanel.Controls.Add(this.mCreateCodePanel);
            this.mControlsPanel.Controls.Add(this.mButtonsPanel);
            this.mControlsPanel.Controls.Add(this.mSearchBoxPanel);
            this.mControlsPanel.Location = new Point(12, 12);
            this.mControlsPanel.Name = "mControlsPanel";
            this.mControlsPanel.Size = new Size(329, 525);
            this.mControlsPanel.TabIndex = 18;
            // 
            // mBlvSelectModuleControl
            // 
            this.mBlvSelectModuleControl.Dock = DockStyle.Fill;
            this.mBlvSelectModuleControl.Location = new Point(0, 29);
            this.mBlvSelectModuleControl.Name = "mBlvSelectModuleControl";
            this.mBlvSelectModuleControl.Size = new Size(329, 403);
            this.mBlvSelectModuleControl.TabIndex = 0;
            // 
            // mCreateCodePanel
            // 
            this.mCreateCodePanel.Controls.Add(this.mGVINameTextBoxContainer);
            this.mCreateCodePanel.Controls.Add(this.mGVINameLabel);
            this.mCreateCodePanel.Controls.Add(this.mSelectedQualifiedNameLabel);
            this.mCreateCodePanel.Controls.Add(this.mNamespaceLabel);
            this.mCreateCodePanel.Dock = DockStyle.Bottom;
            this.mCreateCodePanel.Location = new Point(0, 432);
            this.mCreateCodePanel.Name = "mCreateCodePanel";
            this.mCreateCodePanel.Size = new Size(329, 62);
            this.mCreateCodePanel.TabIndex = 18;
            // 
            // mGVINameTextBox
            // 
            this.mGVINameTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.mGVINameTextBox.DisplayString = "";
            this.mGVINameTextBox.Location = new Point(102, 27);
            this.mGVINameTextBox.MaxLength = 0;
            this.mGVINameTextBox.Name = "mGVINameTextBox";
            this.mGVINameTextBox.Size = new Size(226, 20);
            this.mGVINameTextBox.TabIndex = 17;
            // 
            // mGVINameTextBoxContainer
            // 
            this.mGVINameTextBoxContainer.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.mGVINameTextBoxContainer.Location = new Point(102, 27);
            this.mGVINameTextBoxContainer.Name = "mGVINameTextBoxContainer";
            this.mGVINameTextBoxContainer.Size = new Size(226, 20);
            this.mGVINameTextBoxContainer.TabIndex = 17;
            this.mGVINameTextBoxContainer.ChildControl = this.mGVINameTextBox;
            // 
            // mGVINameLabel
            // 
            this.mGVINameLabel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.mGVINameLabel.Location = new Point(-3, 30);
            this.mGVINameLabel.Name = "mGVINameLabel";
            this.mGVINameLabel.Size = new Size(62, 13);
            this.mGVINameLabel.TabIndex = 16;
            this.mGVINameLabel.Text = "LVNXGVI_NAME";
            // 
            // mSelectedQualifiedNameLabel
            // 
            this.mSelectedQualifiedNameLabel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.mSelectedQualifiedNameLabel.Location = new Point(101, 8);
            this.mSelectedQualifiedNameLabel.Name = "mSelectedQualifiedNameLabel";
            this.mSelectedQualifiedNameLabel.Size = new Size(78, 13);
            this.mSelectedQualifiedNameLabel.TabIndex = 15;
            // 
            // mNamespaceLabel
            // 
            this.mNamespaceLabel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this.mNamespaceLabel.Location = new Point(-3, 8);
            this.mNamespaceLabel.Name = "mNamespaceLabel";
            this.mNamespaceLabel.Size = new Size(73, 13);
            this.mNamespaceLabel.TabIndex = 14;
            this.mNamespaceLabel.Text = "NAMESPACE";
            // 
            // mButtonsPanel
            // 
            this.mButtonsPanel.Controls.Add(this.mOKButton);
            this.mButtonsPanel.Controls.Add(this.mHelpButton);
            this.mButtonsPanel.Controls.Add(this.mCancelButton);
            this.mButtonsPanel.Dock = DockStyle.Bottom;
            this.mButtonsPanel.Location = new Point(0, 494);
            this.mButtonsPanel.Name = "mButtonsPanel";
            this.mButtonsPanel.Size = new Size(329, 31);
            this.mButtonsPanel.TabIndex = 12;
            // 
            // mSearchBoxPanel
            // 
            this.mSearchBoxPanel.Controls.Add(this.mSearchTextBoxContainer);
            this.mSearchBoxPanel.Controls.Add(this.mRefreshButton);
            this.mSearchBoxPanel.Dock = DockStyle.Top;
            this.mSearchBoxPanel.Location = new Point(0, 0);
            this.mSearchBoxPanel.Name = "mSearchBoxPanel";
            this.mSearchBoxPanel.Size = new Size(329, 29);
            this.mSearchBoxPanel.TabIndex = 17;
            // 
            // mSearchTextBox
            // 
            this.mSearchTextBox.AcceptsReturn = true;
            this.mSearchTextBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.mSearchTextBox.DisplayString = "";
            this.mSearchTextBox.Location = new Point(0, 3);
            this.mSearchTextBox.MaxLength = 0;
            this.mSearchTextBox.Name = "mSearchTextBox";
            this.mSearchTextBox.Size = new Size(298, 20);
            this.mSearchTextBox.TabIndex = 13;
            this.mSearchTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.mSearchTextBox_KeyUp);
            // 
            // mSearchTextBoxContainer
            // 
            this.mSearchTextBoxContainer.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.mSearchTextBoxContainer.Location = new Point(0, 3);
            this.mSearchTextBoxContainer.Name = "mSearchTextBoxContainer";
            this.mSearchTextBoxContainer.Size = new Size(298, 20);
            this.mSearchTextBoxContainer.TabIndex = 13;
            this.mSearchTextBoxContainer.ChildControl = this.mSearchTextBox;
            // 
            // mRefreshButton
            // 
            this.mRefreshButton.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.mRefreshButton.Location = new Point(304, 0);
            this.mRefreshButton.Name = "mRefreshButton";
            this.mRefreshButton.Size = new Size(26, 24);
            this.mRefreshButton.TabIndex = 14;
            this.mRefreshButton.UseVisualStyleBackColor = true;
            this.mRefreshButton.Click += new System.EventHandler(this.mRefreshButton_Click);
            // 
            // BLVSelectModuleDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new Size(353, 549);
            this.ControlBox = false;
            this.Controls.Add(this.mOuterPanel);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(369, 479);
            this.Name = "BLVSelectModuleDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "LVNXG_SELECT_MODULE";
            this.Activated += new System.EventHandler(this.BLVSelectModuleDialog_Activated);
            this.Shown += new System.EventHandler(this.BLVSelectModuleDialog_Shown);
            this.HelpRequested += new HelpEventHandler(this.BLVSelectModuleDialog_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BLVSelectModuleDialog_KeyDown);
            this.mOuterPanel.ResumeLayout(false);
            this.mControlsPanel.ResumeLayout(false);
            this.mCreateCodePanel.ResumeLayout(false);
            this.mCreateCodePanel.PerformLayout();
            this.mButtonsPanel.ResumeLayout(false);
            this.mSearchBoxPanel.ResumeLayout(false);
            this.mSearchBoxPanel.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
