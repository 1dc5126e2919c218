/*
 * Hosts a Windows Forms control that shows a tree of module items supplied by an ISelectModule
 * helper, filters it by a search string and lets the user pick one. It also shows the picked
 * item's qualified name and optional help. Initialize must run first. RefreshItems then builds the
 * visible tree from the helper's root item and keeps an unfiltered clone, and RefreshView refills
 * the visible root from that clone through AddCriteriaNodes. Selecting, double-clicking or
 * pressing Enter routes the item back to the helper, which also gets callbacks as nodes are
 * cleared and added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Engine = NationalInstruments.TestStand.Interop.API.Engine;
using LabVIEWNXGModule = NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGModule;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
    /// <summary>
    /// Its members assume Initialize has run; before that mSelectModuleHelper and mFolderSeparators
    /// are null.
    /// </summary>
    public class BLVSelectModuleControl : UserControl
    {
        /// <summary>
        /// Substring matched against display names; while it is empty every name matches, because
        /// IndexOf of an empty string returns 0, so RefreshView keeps the whole tree.
        /// </summary>
        private string mSearchString = string.Empty;

        private Engine mEngine;
        /// <summary>
        /// Candidate separators from the helper, tried in list order by GetQualifiedNameSeparator;
        /// only the first one found in a qualified name is used to split it.
        /// </summary>
        private List<char> mFolderSeparators;
        /// <summary>
        /// Visible root node in the tree view; RefreshView keeps this node and replaces only its
        /// children.
        /// </summary>
        private TreeNode RootNode
        {
            get;
            set;
        }
        /// <summary>
        /// Clone of RootNode taken right after parsing and before any filtering; each RefreshView
        /// filters from this copy, so an earlier search never loses nodes.
        /// </summary>
        private TreeNode UnfilteredRootNode
        {
            get;
            set;
        }
        private const string TranslationCategory = "LVNXG_SELECT_MODULE_DIALOG";
        private string mPreviousSelectedQualifiedName = string.Empty;
        private LabVIEWNXGModule mLabVIEWNXGModule;
        private bool mIsCreateCode = false;
        private bool mIsRTE;
        private bool IsHelpInformationAvailable
        {
            get
            {
                return mIsHelpInformationAvailable;
            }
        }
        private bool mIsHelpInformationAvailable = false;
        private ISelectModule mSelectModuleHelper;
        /// <summary>
        /// Image indexes follow the order in which InitializeImageList adds icons: project 0, GVI
        /// 1, component 2, closed namespace 3, target 4, open namespace 5. Favourites reuses index
        /// 1.
        /// </summary>
        private const int GVIImageIndex = 1;
        private const int ComponentImageIndex = 2;
        private const int FavouritesImageIndex = 1;
        private const int NamespaceClosedImageIndex = 3;
        private const int ProjectImageIndex = 0;
        private const int TargetImageIndex = 4;
        private const int IgnoreGVINameIndex = 1;
        private const int NamespaceOpenImageIndex = 5;
        internal const char QualifedNameSeparator = ':';
        internal bool IsCreateCode
        {
            get
            {
                return mIsCreateCode;
            }
            set
            {
                mIsCreateCode = value;
            }
        }
        /// <summary>
        /// Reads and writes the split container directly, so the value is in pixels; the designer
        /// starts it at 215.
        /// </summary>
        internal int HelpSplitterDistance
        {
            get
            {
                return mBlvHelpSplitContainer.SplitterDistance;
            }
            set
            {
                mBlvHelpSplitContainer.SplitterDistance = value;
            }
        }
        /// <summary>
        /// Checks the tree view's selected node rather than SelectedItem, which can still hold an
        /// item after the tree is cleared.
        /// </summary>
        public bool IsItemSelected
        {
            get
            {
                return mNodeItemsTreeView.SelectedNode != null;
            }
        }
        internal INodeItem SelectedItem
        {
            get
            {
                return mSelectedItem;
            }
            set
            {
                mSelectedItem = value;
            }
        }

        /// <summary>
        /// Returns whatever the read-only text box shows: the module's name from Initialize, until
        /// SelectItem replaces it with the chosen item's qualified name.
        /// </summary>
        internal string PreviouslySelectedNodeQualifiedname
        {
            get
            {
                return mSelectedGVITextBox.Text;
            }
        }

        private bool mHideSelectedGVIInformation = false;

        private INodeItem mSelectedItem;
        public BLVSelectModuleControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds six icons in the order the image-index constants assume, so inserting or reordering
        /// an Add shifts every index after it. It also raises the designer's 8-bit color depth to
        /// 32-bit.
        /// </summary>
        private void InitializeImageList()
        {
            mModuleImageList.ColorDepth = ColorDepth.Depth32Bit;
            mModuleImageList.ImageSize = new Size(16, 16);
            mModuleImageList.TransparentColor = Color.Transparent;
            mModuleImageList.Images.Add(TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\LabVIEWNXG_Project.ico"]);
            mModuleImageList.Images.Add(TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\LabVIEWNXG_GVI.ico"]);
            mModuleImageList.Images.Add(TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\LabVIEWNXG_Component.ico"]);
            mModuleImageList.Images.Add(TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\LabVIEWNXG_Namespace_Closed.ico"]);
            mModuleImageList.Images.Add(TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\LabVIEWNXG_Target.ico"]);
            mModuleImageList.Images.Add(TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\LabVIEWNXG_Namespace_Open.ico"]);
        }

        /// <summary>
        /// Must run before the tree is built. TSImages.Initialize precedes InitializeImageList
        /// because the icons are read from TSImages.ImageList, and the folder separators fetched
        /// here drive all namespace splitting.
        /// </summary>
        internal void Initialize(Engine engine, LabVIEWNXGModule module, ISelectModule selectModuleHelper, bool isHelpInformationAvailable, bool isRTE, bool hideSelectedGVIInformation = false)
        {
            mEngine = engine;
            mLabVIEWNXGModule = module;
            mSelectModuleHelper = selectModuleHelper;
            mIsHelpInformationAvailable = isHelpInformationAvailable;
            mHideSelectedGVIInformation = hideSelectedGVIInformation;
            mFolderSeparators = selectModuleHelper.GetFolderSeparators();
            TSImages.Initialize(engine);
            InitializeImageList();

            // Translates the control's texts under TranslationCategory; the help pane gets a
            // Translator for the same category.
            MiscUtil.Translate(mEngine, TranslationCategory, this);

            mBlvHelpPaneCtrl.Initialize(new Translator(mEngine, TranslationCategory), true);
            mIsRTE = isRTE;

            // Collapsing Panel2 hides the help pane, so the tree fills the split container.
            mBlvHelpSplitContainer.Panel2Collapsed = !IsHelpInformationAvailable;
            mSelectedGVIPanel.Visible = !hideSelectedGVIInformation;
            // In run-time mode the box shows the module's QualifiedName; otherwise it shows its
            // ModuleQualifiedName.
            mSelectedGVITextBox.Text = (isRTE) ? mLabVIEWNXGModule.QualifiedName : mLabVIEWNXGModule.ModuleQualifiedName;
        }

        /// <summary>
        /// Reads help from SelectedItem, so callers must set SelectedItem first. Only GVIs get an
        /// image and a description; other nodes clear the pane, and nothing happens when help is
        /// unavailable.
        /// </summary>
        private void SetHelpControlInformation(bool isGVIselected)
        {
            if (IsHelpInformationAvailable)
            {
                mBlvHelpPaneCtrl.GVISelected = isGVIselected;
                if (isGVIselected)
                {
                    using (AutoWaitCursor autoWaitCursor = new AutoWaitCursor())
                    {
                        mBlvHelpPaneCtrl.HelpImage = SelectedItem.GetHelpImage();
                        mBlvHelpPaneCtrl.GVIDescription = SelectedItem.GetHelpDescription();
                    }
                }
                else
                {
                    mBlvHelpPaneCtrl.HelpImage = null;
                    mBlvHelpPaneCtrl.GVIDescription = String.Empty;
                }
            }
        }
        #region Actions to Populate the Nodes
        /// <summary>
        /// A case-sensitive suffix test on the qualified name; ParseNodes skips such items together
        /// with their whole subtree.
        /// </summary>
        private static bool IsGType(INodeItem projectItem)
        {
            return projectItem.GetQualifiedName().EndsWith(".gtype");
        }

        /// <summary>
        /// Walks the items depth-first. An item whose qualified name contains a folder separator
        /// goes under the namespace chain that GetQualifiedNameNode builds from RootNode, not under
        /// root; other items go under root. Each new node then becomes the parent for that item's
        /// own children, and null items are skipped.
        /// </summary>
        private void ParseNodes(TreeNode root, INodeItems blvNodeItems)
        {
            if (blvNodeItems != null)
            {
                int numberNodes = blvNodeItems.Count;
                for (int i = 0; i < numberNodes; i++)
                {
                    INodeItem blvNodeItem = blvNodeItems.GetItem(i);
                    if (blvNodeItem != null)
                    {
                        if (!IsGType(blvNodeItem))
                        {
                            TreeNode qualifiedNameNode = GetQualifiedNameNode(blvNodeItem);
                            TreeNode newNode = FormNode(blvNodeItem);
                            if (qualifiedNameNode == null)
                            {
                                root.Nodes.Add(newNode);
                            }
                            else
                            {
                                qualifiedNameNode.Nodes.Add(newNode);
                            }
                            ParseNodes(newNode, blvNodeItem.NodeItems);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a root node only when RootNode is null; otherwise the items are parsed again into
        /// the existing root. RefreshItems nulls RootNode first, so each rebuild starts fresh.
        /// </summary>
        private void ProcessNodeItems()
        {
            mNodeItemsTreeView.BeginUpdate();

            TreeNode root = null;
            INodeItem blvRootNode = mSelectModuleHelper.GetRootItem();
            INodeItems blvNodeItems = blvRootNode.NodeItems;
            if (RootNode == null)
            {
                root = new TreeNode(blvRootNode.GetDisplayName());
                root.Tag = blvRootNode;
                root.Name = blvRootNode.GetDisplayName();

                // The image list is attached here, after Initialize has filled it through
                // InitializeImageList.
                mNodeItemsTreeView.ImageList = mModuleImageList;
                // The root shows the project icon for a project item and the component icon for
                // anything else.
                if (blvRootNode.GetNodeItemType() == BLVNodeItemType.Project)
                {
                    root.ImageIndex = ProjectImageIndex;
                    root.SelectedImageIndex = ProjectImageIndex;
                }
                else
                {
                    root.ImageIndex = ComponentImageIndex;
                    root.SelectedImageIndex = ComponentImageIndex;
                }
                mNodeItemsTreeView.Nodes.Add(root);
            }
            else
            {
                root = RootNode;
            }
            RootNode = root;
            ParseNodes(root, blvNodeItems);
            // Cloned after parsing and before any filtering, so the copy holds every parsed node
            // for RefreshView to filter.
            UnfilteredRootNode = (TreeNode) root.Clone();
            mNodeItemsTreeView.Sort();
            mNodeItemsTreeView.EndUpdate();
        }

        /// <summary>
        /// The display name becomes both Text and Name. Name is the key
        /// GetQualifiedNameNodeIfPresent searches, so siblings with the same display name count as
        /// one. Types without a case keep the tree view's default image.
        /// </summary>
        private static TreeNode FormNode(INodeItem blvNodeItem)
        {
            string tag = blvNodeItem.GetDisplayName();
            TreeNode node = new TreeNode(tag);
            node.Name = tag;
            node.Tag = blvNodeItem;
            switch (blvNodeItem.GetNodeItemType())
            {
                case BLVNodeItemType.VirtualInstrument:
                    node.ImageIndex = GVIImageIndex;
                    node.SelectedImageIndex = GVIImageIndex;
                    break;
                case BLVNodeItemType.Component:
                    node.ImageIndex = ComponentImageIndex;
                    node.SelectedImageIndex = ComponentImageIndex;
                    break;
                case BLVNodeItemType.Favourties:
                    node.ImageIndex = FavouritesImageIndex;
                    node.SelectedImageIndex = FavouritesImageIndex;
                    break;
                case BLVNodeItemType.Namespace:
                    node.ImageIndex = NamespaceClosedImageIndex;
                    node.SelectedImageIndex = NamespaceClosedImageIndex;
                    break;
                case BLVNodeItemType.Target:
                    node.ImageIndex = TargetImageIndex;
                    node.SelectedImageIndex = TargetImageIndex;
                    break;
            }
            return node;
        }
        #endregion //Actions to Populate the Nodes

        #region Search Criteria Based Nodes
        internal string SearchString
        {
            get
            {
                return mSearchString;
            }
            set
            {
                mSearchString = value;
            }
        }
        /// <summary>
        /// A case-insensitive substring test on the display name using the invariant culture; for
        /// example, the search 'volt' matches 'ReadVoltage'.
        /// </summary>
        private bool IsMatchingCriteria(INodeItem nodeItem)
        {
            bool isMatchingCriteria =  nodeItem.GetDisplayName().IndexOf(mSearchString, StringComparison.InvariantCultureIgnoreCase) != -1;
            return isMatchingCriteria;
        }
        /// <summary>
        /// Post-order filter: the node is copied without children, its children are filtered into
        /// the copy, and the copy is kept if any descendant was kept or the node itself matches.
        /// For example, with the search 'volt', a namespace Power holding ReadVoltage and Reset is
        /// kept with only ReadVoltage. A matching node whose children all fail is kept with no
        /// children, and nodes whose Tag is not an INodeItem are dropped.
        /// </summary>
        private bool AddCriteriaNodes(TreeNode parentNode, TreeNode node)
        {
            bool nodeAdded = false;
            INodeItem nodeItem = node.Tag as INodeItem;
            if (nodeItem != null)
            {
                BLVNodeItemType nodeItemType = nodeItem.GetNodeItemType();
                //Make a copy of the node but without children
                TreeNode copyNode = (TreeNode)node.Clone();
                copyNode.Nodes.Clear();
                int childCount = node.Nodes.Count;
                for (int i = 0; i < childCount; i++)
                {
                    TreeNode childNode = node.Nodes[i];
                    nodeAdded |= AddCriteriaNodes(copyNode, childNode);
                }
                // Once a child has been kept, the node is kept as the path to it without testing
                // its own name.
                if (nodeAdded)
                {
                    AddNodeToParent(parentNode, copyNode);
                }
                else
                {
                    if (IsMatchingCriteria(nodeItem))
                    {
                        AddNodeToParent(parentNode, copyNode);
                        nodeAdded = true;
                    }
                }
            }
            return nodeAdded;
        }

        /// <summary>
        /// Passes the current SelectedItem to the helper again without touching the tree or the
        /// text box.
        /// </summary>
        internal void ValidateNode()
        {
            mSelectModuleHelper.ItemSelectedFromModule(SelectedItem);
        }

        /// <summary>
        /// Clears the visible tree and refills it from the unfiltered copy using the current
        /// SearchString. Before ProcessNodeItems has run (nothing loaded: a .gll path not valid,
        /// or the dialog not yet activated) there is nothing to filter.
        /// </summary>
        internal void RefreshView(bool needToSelectNode = true)
        {
            if (RootNode == null)
                return;

            // The helper is told before the visible nodes go, and later gets OnAddNode for each
            // node that AddNodeToParent adds.
            mSelectModuleHelper.OnClearNodes();

            using (AutoWaitCursor autoWaitCursor = new AutoWaitCursor())
            {
                mNodeItemsTreeView.BeginUpdate();
                RootNode.Nodes.Clear();
                // Only the root's children are filtered; the root itself is always shown.
                for (int i = 0; i < UnfilteredRootNode.Nodes.Count; i++)
                {
                    TreeNode node = UnfilteredRootNode.Nodes[i];
                    AddCriteriaNodes(RootNode, node);
                }
                // The helper picks the node to select after the tree is refilled; RefreshItems
                // always asks for this.
                if (needToSelectNode)
                {
                    mSelectModuleHelper.SelectRelevantNode();
                }
                mSelectModuleHelper.ExpandRootNode(RootNode);
                mNodeItemsTreeView.EndUpdate();
            }
        }

        /// <summary>
        /// SelectItem is also called directly, so the text box, help pane and helper are updated
        /// even when the node was already selected and no AfterSelect is raised.
        /// </summary>
        internal void SelectNodeInTree(TreeNode node)
        {
            mNodeItemsTreeView.SelectedNode = node;
            INodeItem nodeItem = node.Tag as INodeItem;
            SelectItem(nodeItem);
        }

        #endregion //Search Criteria Based Nodes

        #region User Actions to Select a Node
        private void mNodeItemsTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SelectItem(e.Node.Tag as INodeItem);
        }
        /// <summary>
        /// Order matters: SelectedItem is stored before SetHelpControlInformation reads it. The
        /// text box gets the item's qualified name (empty when null) and keeps the item in its Tag,
        /// and the helper is notified last. A null item changes nothing.
        /// </summary>
        private void SelectItem(INodeItem nodeItem)
        {
            if (nodeItem != null)
            {
                SelectedItem = nodeItem;
                bool isGVI = nodeItem.GetNodeItemType() == BLVNodeItemType.VirtualInstrument;
                string displayName = nodeItem != null ? nodeItem.GetQualifiedName() : null;
                if (displayName == null)
                    displayName = string.Empty;
                string gviName = displayName;
                mSelectedGVITextBox.Text = gviName;
                mSelectedGVITextBox.Tag = nodeItem;
                SetHelpControlInformation(isGVI);
                mSelectModuleHelper.ItemSelectedFromModule(nodeItem);
            }
        }

        private void mNodeItemsTreeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            ProcessValidNodeItem(e.Node);
        }

        /// <summary>
        /// Enter acts like a double-click on the currently selected node.
        /// </summary>
        private void mNodeItemsTreeView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ProcessValidNodeItem(mNodeItemsTreeView.SelectedNode);
            }
        }

        /// <summary>
        /// Only items the helper accepts through IsValidNode reach SetInformation. Null nodes,
        /// nodes without an INodeItem tag and rejected items are ignored.
        /// </summary>
        private void ProcessValidNodeItem(TreeNode node)
        {
            if (node != null)
            {
                INodeItem nodeItem = node.Tag as INodeItem;
                if (nodeItem != null)
                {
                    bool isValidNode = mSelectModuleHelper.IsValidNode(nodeItem);
                    if (isValidNode)
                    {
                        mSelectModuleHelper.SetInformation(nodeItem);
                    }
                }
            }
        }
        #endregion //User Actions to Selection a Node

        #region Node Management
        /// <summary>
        /// isPresent is true when no direct child already has this Name, so a second node with the
        /// same name is dropped and the helper is not told about it.
        /// </summary>
        private void AddNodeToParent(TreeNode parent, TreeNode node)
        {
            bool isPresent = GetQualifiedNameNodeIfPresent(parent, node.Name) == null;
            if (isPresent)
            {
                parent.Nodes.Add(node);
                mSelectModuleHelper.OnAddNode(node);
            }
        }
        /// <summary>
        /// Searches only direct children (searchAllChildren is false) by Name and returns the first
        /// hit, or null.
        /// </summary>
        private TreeNode GetQualifiedNameNodeIfPresent(TreeNode parent, string nodeName)
        {
            TreeNode qualifiedNameNode = null;
            TreeNode[] nodes = parent.Nodes.Find(nodeName, false);
            if (nodes.Length != 0)
            {
                qualifiedNameNode = nodes[0];
            }
            return qualifiedNameNode;
        }
        /// <summary>
        /// Returns the first separator, in mFolderSeparators order, that the path contains, or '\0'
        /// when none does; a name containing two separators is split only on the one listed
        /// earlier.
        /// </summary>
        private char GetQualifiedNameSeparator(string folderPath)
        {
            char qualifiedNameSeparator = '\0';
            foreach(char separator in mFolderSeparators)
            {
                bool isSeparator = folderPath.Contains(separator);
                if(isSeparator)
                {
                    return separator;
                }
            }
            return qualifiedNameSeparator;
        }
        /// <summary>
        /// Turns every segment of the qualified name except the last into a chain of nodes under
        /// RootNode, reusing nodes found by Name and creating missing ones. It returns the deepest
        /// node for the caller to hang the item on. For example, with separator '/', qualified name
        /// 'PC/Util/Scale' and target 'PC', PC becomes a target node and Util a namespace node with
        /// qualified name 'PC/Util', and Util is returned. Returns null when no separator is found.
        /// </summary>
        private TreeNode GetQualifiedNameNode(INodeItem blvNodeItem)
        {
            TreeNode qualifiedNameNode = null;
            string qualifiedName = blvNodeItem.GetQualifiedName();
            string targetName = blvNodeItem.GetTarget();
            char lvnxgQualifiedNameSeparator = GetQualifiedNameSeparator(qualifiedName);
            if (lvnxgQualifiedNameSeparator != '\0')
            {
                string[] splitNames = qualifiedName.Split(new char[] { lvnxgQualifiedNameSeparator });
                if (splitNames.Length > 1)
                {
                    TreeNode parentNode = RootNode;
                    int length = splitNames.Length - 1;
                    for (int i = 0; i < length; i++)
                    {
                        string namespaceName = splitNames[i];
                        TreeNode node = GetQualifiedNameNodeIfPresent(parentNode, namespaceName);
                        if (node == null)
                        {
                            TreeNode newNode = null;
                            // Any segment equal to the item's target name gets a target node
                            // instead of a namespace node.
                            if (targetName == namespaceName)
                            {
                                INodeItem nodeItem = new TargetPCNodeItem(targetName);
                                newNode = FormNode(nodeItem);
                            }
                            else
                            {
                                // The namespace's qualified name is the segments up to and
                                // including this one, rejoined with the same separator.
                                ArraySegment<string> namepacesSegment = new ArraySegment<string>(splitNames, 0, (i + 1));
                                INodeItem nodeItem = new NamespaceNodeItem(string.Join(Convert.ToString(lvnxgQualifiedNameSeparator), namepacesSegment.ToArray()), namespaceName);
                                newNode = FormNode(nodeItem);
                            }
                            parentNode.Nodes.Add(newNode);
                            parentNode = newNode;
                        }
                        else
                        {
                            parentNode = node;
                        }
                    }
                    qualifiedNameNode = parentNode;
                }
            }
            return qualifiedNameNode;
        }

        /// <summary>
        /// Full rebuild: clears the tree and both roots so that ProcessNodeItems makes a new root,
        /// then RefreshView reapplies SearchString and selects a node.
        /// </summary>
        internal void RefreshItems()
        {
            using (AutoWaitCursor autoWaitCursor = new AutoWaitCursor())
            {
                mNodeItemsTreeView.Nodes.Clear();
                RootNode = null;
                UnfilteredRootNode = null;
                ProcessNodeItems();
                RefreshView();
            }

        }

        /// <summary>
        /// Only namespace nodes change icon; both the normal and the selected image switch, so the
        /// icon matches whether or not the node is selected.
        /// </summary>
        private void SetNamespaceImage(TreeNode node, bool collapsed)
        {
            INodeItem item = node.Tag as INodeItem;
            if (item != null && item.GetNodeItemType() == BLVNodeItemType.Namespace)
            {
                node.ImageIndex = (collapsed) ? NamespaceClosedImageIndex : NamespaceOpenImageIndex;
                node.SelectedImageIndex = (collapsed) ? NamespaceClosedImageIndex : NamespaceOpenImageIndex;
            }
        }
        #endregion //Node Management
        #region Tree View Node Tweaks
        /// <summary>
        /// Swaps in the open namespace icon before the node expands; BeforeCollapse swaps the
        /// closed one back.
        /// </summary>
        private void mNodeItemsTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            SetNamespaceImage(e.Node, false);
        }

        private void mNodeItemsTreeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
        {
            SetNamespaceImage(e.Node, true);
        }
        #endregion //Tree View Node Tweaks

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Lays out the tree and help pane side by side in a split container that fills the
        /// control, above a bottom panel holding the selected-name label and text box. It also
        /// wires the tree's expand, collapse, select, double-click and key events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.mModuleImageList = new ImageList(this.components);
            this.mSplitContainerPanel = new TSPanel();
            this.mBlvHelpSplitContainer = new TSSplitContainer();
            this.mNodeItemsTreeView = new TreeView();
            this.mBlvHelpPaneCtrl = new BLVHelpPaneControl();
            this.mSelectedGVIPanel = new TSPanel();
            this.mSelectedGVITextBox = new TSTextBox();
            this.mSelectedGVITextBoxContainer = new TSTextBoxContainer();
            this.mSelectedGVILabel = new TSLabel();
            this.mSplitContainerPanel.SuspendLayout();
            ((ISupportInitialize)(this.mBlvHelpSplitContainer)).BeginInit();
            this.mBlvHelpSplitContainer.Panel1.SuspendLayout();
            this.mBlvHelpSplitContainer.Panel2.SuspendLayout();
            this.mBlvHelpSplitContainer.SuspendLayout();
            this.mSelectedGVIPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mModuleImageList
            // 
            this.mModuleImageList.ColorDepth = ColorDepth.Depth8Bit;
            this.mModuleImageList.ImageSize = new Size(16, 16);
            this.mModuleImageList.TransparentColor = Color.Transparent;
            // 
            // mSplitContainerPanel
            // 
            this.mSplitContainerPanel.Controls.Add(this.mBlvHelpSplitContainer);
            this.mSplitContainerPanel.Dock = DockStyle.Fill;
            this.mSplitContainerPanel.Location = new Point(0, 0);
            this.mSplitContainerPanel.Name = "mSplitContainerPanel";
            this.mSplitContainerPanel.Size = new Size(345, 395);
            this.mSplitContainerPanel.TabIndex = 15;
            // 
            // mBlvHelpSplitContainer
            // 
            this.mBlvHelpSplitContainer.Dock = DockStyle.Fill;
            this.mBlvHelpSplitContainer.Location = new Point(0, 0);
            this.mBlvHelpSplitContainer.Name = "mBlvHelpSplitContainer";
            this.mBlvHelpSplitContainer.Panel1.Controls.Add(this.mNodeItemsTreeView);
            this.mBlvHelpSplitContainer.Panel2.Controls.Add(this.mBlvHelpPaneCtrl);
            this.mBlvHelpSplitContainer.Size = new Size(345, 395);
            this.mBlvHelpSplitContainer.SplitterDistance = 215;
            this.mBlvHelpSplitContainer.TabIndex = 12;
            // 
            // mNodeItemsTreeView
            // 
            this.mNodeItemsTreeView.Dock = DockStyle.Fill;
            this.mNodeItemsTreeView.HideSelection = false;
            this.mNodeItemsTreeView.Location = new Point(0, 0);
            this.mNodeItemsTreeView.Name = "mNodeItemsTreeView";
            this.mNodeItemsTreeView.Size = new Size(215, 395);
            this.mNodeItemsTreeView.TabIndex = 11;
            this.mNodeItemsTreeView.BeforeCollapse += new TreeViewCancelEventHandler(this.mNodeItemsTreeView_BeforeCollapse);
            this.mNodeItemsTreeView.BeforeExpand += new TreeViewCancelEventHandler(this.mNodeItemsTreeView_BeforeExpand);
            this.mNodeItemsTreeView.AfterSelect += new TreeViewEventHandler(this.mNodeItemsTreeView_AfterSelect);
            this.mNodeItemsTreeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.mNodeItemsTreeView_NodeMouseDoubleClick);
            this.mNodeItemsTreeView.KeyDown += new KeyEventHandler(this.mNodeItemsTreeView_KeyDown);
            // 
            // mBlvHelpPaneCtrl
            // 
            this.mBlvHelpPaneCtrl.Dock = DockStyle.Fill;
            this.mBlvHelpPaneCtrl.LoadingGVIInformation = false;
            this.mBlvHelpPaneCtrl.Location = new Point(0, 0);
            this.mBlvHelpPaneCtrl.Margin = new Padding(4, 5, 4, 5);
            this.mBlvHelpPaneCtrl.Name = "mBlvHelpPaneCtrl";
            this.mBlvHelpPaneCtrl.Size = new Size(126, 395);
            this.mBlvHelpPaneCtrl.TabIndex = 0;
            // 
            // mSelectedGVIPanel
            // 
            this.mSelectedGVIPanel.Controls.Add(this.mSelectedGVITextBoxContainer);
            this.mSelectedGVIPanel.Controls.Add(this.mSelectedGVILabel);
            this.mSelectedGVIPanel.Dock = DockStyle.Bottom;
            this.mSelectedGVIPanel.Location = new Point(0, 395);
            this.mSelectedGVIPanel.Name = "mSelectedGVIPanel";
            this.mSelectedGVIPanel.Size = new Size(345, 32);
            this.mSelectedGVIPanel.TabIndex = 14;
            // 
            // mSelectedGVITextBox
            // 
            this.mSelectedGVITextBox.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right));
            this.mSelectedGVITextBox.DisplayString = "";
            this.mSelectedGVITextBox.Location = new Point(103, 8);
            this.mSelectedGVITextBox.MaxLength = 0;
            this.mSelectedGVITextBox.Name = "mSelectedGVITextBox";
            this.mSelectedGVITextBox.ReadOnly = true;
            this.mSelectedGVITextBox.Size = new Size(242, 20);
            this.mSelectedGVITextBox.TabIndex = 13;
            // 
            // mSelectedGVITextBoxContainer
            // 
            this.mSelectedGVITextBoxContainer.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right));
            this.mSelectedGVITextBoxContainer.Location = new Point(103, 8);
            this.mSelectedGVITextBoxContainer.Name = "mSelectedGVITextBoxContainer";
            this.mSelectedGVITextBoxContainer.Size = new Size(242, 20);
            this.mSelectedGVITextBoxContainer.TabIndex = 13;
            this.mSelectedGVITextBoxContainer.ChildControl = this.mSelectedGVITextBox;
            // 
            // mSelectedGVILabel
            // 
            this.mSelectedGVILabel.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.mSelectedGVILabel.Location = new Point(-2, 12);
            this.mSelectedGVILabel.Name = "mSelectedGVILabel";
            this.mSelectedGVILabel.Size = new Size(87, 13);
            this.mSelectedGVILabel.TabIndex = 12;
            this.mSelectedGVILabel.Text = "SELECTED_LVNXGVI";
            // 
            // BLVSelectModuleControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.mSplitContainerPanel);
            this.Controls.Add(this.mSelectedGVIPanel);
            this.Name = "BLVSelectModuleControl";
            this.Size = new Size(345, 427);
            this.mSplitContainerPanel.ResumeLayout(false);
            this.mBlvHelpSplitContainer.Panel1.ResumeLayout(false);
            this.mBlvHelpSplitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(this.mBlvHelpSplitContainer)).EndInit();
            this.mBlvHelpSplitContainer.ResumeLayout(false);
            this.mSelectedGVIPanel.ResumeLayout(false);
            this.mSelectedGVIPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private IContainer components = null;
        private TreeView mNodeItemsTreeView;
        private ImageList mModuleImageList;
        private TSPanel mSelectedGVIPanel;
        private TSPanel mSplitContainerPanel;
        private TSSplitContainer mBlvHelpSplitContainer;
        private BLVHelpPaneControl mBlvHelpPaneCtrl;
        private TSTextBox mSelectedGVITextBox;
        private TSTextBoxContainer mSelectedGVITextBoxContainer;
        private TSLabel mSelectedGVILabel;
    }

    /// <summary>
    /// Reads and writes numeric settings in the adapter configuration held in the engine's
    /// user-dialogs config file. Initialize must run before either accessor, since both use
    /// mAdapterConfig.
    /// </summary>
    internal class LVNXGDialogSettings
    {
        internal void Initialize(Engine engine)
        {
            mEngine = engine;
            // The AdapterCfg is created only once; later calls just replace the engine.
            if (mAdapterConfig == null)
            {
                mAdapterConfig = new AdapterCfg(mEngine.GetEngineConfigFile(NationalInstruments.TestStand.Interop.API.PropertyObjectFileTypes.peotUserDialogs));
            }
        }

        internal int GetAdapterSettingValue(string lookup)
        {
            // Reads with options 0 and truncates toward zero through the cast; for example, 215.7
            // becomes 215.
            int settingValue = (int)mAdapterConfig.GetAdapterCfg().GetValNumber(lookup, 0);
            return settingValue;
        }

        internal void SetAdapterSettingValue(string lookup, double value, bool createProperty = false)
        {
            // Passes 5 instead of 0 as the options argument when createProperty is true.
            mAdapterConfig.GetAdapterCfg().SetValNumber(lookup, (createProperty) ? 5 : 0, value);
        }

        private AdapterCfg mAdapterConfig;
        private Engine mEngine;
    }

    /// <summary>
    /// Implements ITranslator by looking text up with MiscUtil.RString. The one-argument overload
    /// uses the category given to the constructor, and the two-argument one uses the category
    /// passed in.
    /// </summary>
    internal class Translator : ITranslator
    {
        public string Translate(string text)
        {
            return MiscUtil.RString(mEngine, mResourceStringCategory, text);
        }

        public string Translate(string text, string resourceStringCategory)
        {
            // Passes the category and text in the same order as the single-argument overload.
            return MiscUtil.RString(mEngine, resourceStringCategory, text);
        }

        public string ResourceStringCategory
        {
            get
            {
                return mResourceStringCategory;
            }
        }

        private string mResourceStringCategory;
        private Engine mEngine;

        public Translator(Engine engine, string category)
        {
            mResourceStringCategory = category;
            mEngine = engine;
        }
    }
}
