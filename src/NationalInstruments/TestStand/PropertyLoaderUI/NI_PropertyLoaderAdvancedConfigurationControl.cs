using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// User control that appears in the advanced configuration dialog.
    /// </summary>
    public partial class NI_PropertyLoaderAdvancedConfigurationControl : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public NI_PropertyLoaderAdvancedConfigurationControl()
        {
            InitializeComponent();
        }

        public ITranslator Translator
        {
            get { return mStepSettingsPanel.Translator; }
        }

        public StepCollection SelectedSteps
        {
            get { return mStepSettingsPanel.SelectedSteps; }
        }

        public Engine Engine
        {
            get { return mStepSettingsPanel.Engine; }
        }

        public StepSettingsPanel StepSettingsPanel
        {
            get { return mStepSettingsPanel; }
        }
            
        /// <summary>
        /// Gets the index of the source that we are currently having selected on the tree view
        /// </summary>
        public int SelectedSource
        {
            get
            {
                // The result is the zero-based index of the source that owns the selection. A
                // child node maps to its parent's index, so "Plugin Options" under the second
                // source gives 1. It is -1 when no node is selected.
                int count = 0;
                foreach (TreeNode rootNode in mTreeView.Nodes)
                {
                    if (rootNode == mTreeView.SelectedNode)
                        return count;
                    foreach (TreeNode lNode in rootNode.Nodes)
                        if (lNode == mTreeView.SelectedNode)
                            return count;
                    count++;
                }
                return -1;
            }
        }

        /// <summary>
        /// This fetches the type of the node that is currently Selected on the tree view and return the same.
        /// </summary>
        public NodeType CurrentSelectedNodeType
        {
            get
            {
                return ((mTreeView.SelectedNode) as CustomTreeNode).Type;
            }
        }
        /// <summary>
        /// This fetches the set sequence file object;
        /// </summary>
        public SequenceFile TargetSequenceFile
        {
            get
            {
                return mPropertyLoaderOptionsUserControl.TargetSequenceFile;
            }
        }
        /// <summary>
        /// This function is intended to set the common member variables used by the code in mPropertyLoaderOptionsUserControl.cs. This has to be called as one of the first steps in instantiating this control.
        /// </summary>
        /// 
        public void Initialize(StepSettingsPanel stepSettingsPanel)
        {
            mStepSettingsPanel = stepSettingsPanel;

            // -1 means no source has been selected yet, so FillTreeView falls back to the shared
            // index.
            mPreviouslySelectedNode = -1;
            mPreviouslySelectedSubNode = NodeType.Source;

            ///This will set the backcolor of the user control panels.
            ///It's absolutely crucial to do this to maintain a uniformity with other adapters.
            mSplitContainer.Panel1.BackColor = SystemColors.ControlLightLight;
            mSplitContainer.Panel2.BackColor = SystemColors.ControlLightLight;
            mSplitContainer.BackColor = SystemColors.Control;

            // The property panel manager edits the array looked up under the name
            // "PropertyLoaderSources", the same array FillTreeView reads.
            mPropertyPanelManager = new PropertyArrayPropertyPanelManager(mPropertyPanelControl);
            mPropertyPanelManager.RootData = new PropertyArrayRootData(mPropertyPanelManager);
            mPropertyPanelManager.ArrayLookupString = "PropertyLoaderSources";

            // Registering the panel manager lets "go to location" navigation reach this control.
            this.mStepSettingsPanel.RegisterControlForGotoLocation(this.mPropertyPanelManager);

            mPropertyLoaderOptionsUserControl.Initialize(this);
            ///This step is crucial to be taken to ensure that we support Right to Left Language cultures 
            mTreeView.DrawMode = TreeViewDrawMode.OwnerDrawText;
            mTreeView.HideSelection = false;
        }

        /// <summary>
        /// Custom draw to fix the Element's highlight on a Detached(not in focus) control.
        /// </summary>
        private void mTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            if (e.Node == null)
                return;

            // Only a selected node in a tree that does not have focus is drawn here, in the shared
            // UI style colours. Every other node uses default drawing.
            bool isItemSelected = (e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected;
            bool isParentDetachedFromFocus = !e.Node.TreeView.Focused;

            if (isItemSelected && isParentDetachedFromFocus)
            {
                UIStyleClass uiStyleClass = new UIStyleClass();
                // A node without its own font uses the tree's font.
                Font itemFont = e.Node.NodeFont ?? e.Node.TreeView.Font;
                 
                using (Brush fillBrush = new SolidBrush(ColorTranslator.FromWin32(uiStyleClass.SelectedBackgroundColor)))
                    e.Graphics.FillRectangle(fillBrush, e.Bounds); // highlights the background of the focused node

                TextRenderer.DrawText(e.Graphics, e.Node.Text, itemFont, e.Bounds,
                    ColorTranslator.FromWin32(uiStyleClass.SelectedForegroundColor), TextFormatFlags.Default);// highlights the text of the node
            }
            else
                e.DrawDefault = true;
        }
        /// <summary>
        /// It will repopulate the right side panels every time and ensures that the treeview and property panels remain synchronized.
        /// </summary>
        /// <param name="refreshReason">The event that triggered the refresh (not used currently)</param>
        public void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
        {
            /// We allow editing only in the Sequence files open in sequence editor.
            bool isStepReadOnly = this.SelectedSteps.EditManager.ReadOnly;
            // Editing is allowed only when the edit manager is not read-only.
            mPropertyPanelControl.Enabled = !isStepReadOnly;
            mPropertyLoaderOptionsUserControl.Enabled = !isStepReadOnly;

            mPropertyPanelControl.Context = this.SelectedSteps.EditManager.EditContext.AsPropertyObject();

            // Detach the selection handler while the tree is rebuilt. FillTreeView assigns
            // SelectedNode, and with the handler attached that would rebuild the right-hand panels
            // halfway through the refill. The single call at the end of this method does that work
            // once, after the tree is complete.
            mTreeView.AfterSelect -= mTreeView_AfterSelect;
            ///Updates the entire list of Property loader sources every time from the Step Object
            FillTreeView();
            mTreeView.AfterSelect += mTreeView_AfterSelect;

            // With no sources nothing is selected; FillTreeView has already hidden the panels.
            if (mTreeView.SelectedNode == null)
                return;

            ///There is no need to redraw the tree again if we are coming here from pressing the Checkbox
            if ((mTreeView.SelectedNode as CustomTreeNode).Type != NodeType.PluginSpecificOption)
            {
                ///The Tree nodes are redrawn every time. Had to be done in order to ensure that there is no gap/inconsistency between
                /// the Treeview and the Property panel.
                mTreeView.Refresh();
                mPropertyLoaderOptionsUserControl.Refresh();
            }
            ///This is needed to ensure that the Property panels are redrawn according to the selected node. 
            ///For Example, when the Sequence Editor is flushed out of memory and then called again from the Test with
            ///The same step, this code is definitely needed to redraw everything as if the user has selected the node manually
            RaiseTreeViewAfterSelectEvent();
        }

        public void RefreshAppearance()
        {
            /// We allow editing only in the Sequence files open in sequence editor.
            bool isStepReadOnly = this.SelectedSteps.EditManager.ReadOnly;
            mPropertyPanelControl.Enabled = !isStepReadOnly;
            mPropertyLoaderOptionsUserControl.Enabled = !isStepReadOnly;
        }

        /// <summary>
        /// Algorithm:
        /// 1. It will fill the Treeview, the same way as it is already there when adding a new source through the invoke option
        /// 2. It has some instances in which we set the displayed index(which is the same as the selected Source) to remember
        /// the node selected and later restore the same.
        /// 3. If no Tree node is detected, the whole list of Load Source Options is hidden.
        /// 4. If the PropertyLoaderSources is empty, it will simply exit.
        /// </summary>
        private void FillTreeView()
        {
            mTreeView.SuspendLayout();
            mTreeView.Nodes.Clear();

            PropertyObjectArrayAccessor poArrayAccessor = this.SelectedSteps.GetPropertyObjectArrayAccessor("PropertyLoaderSources", null);
            // The specifier reads each array element's name (the source's name), which becomes the root node
            // text.
            IPropertySpecifier psRValueSpecifier = PropertyObjectCollectionBase.GetPropertySpecifier(string.Empty, PropertyObjectElements.PropObjElement_Name);

            // Each source gets a root node and then exactly two children in a fixed order. The
            // selection restore, GotoChildControl and SetSourceIndexInSharedData all depend on
            // this shape.
            for (int i = 0; i < poArrayAccessor.Count; i++)
            {
                string sourceValue = poArrayAccessor[i].GetPropertyAccessor(psRValueSpecifier).Value as string;

                /// Add three nodes for the Tree Node like the Invoke mode, having set an index after a node is selected to remember things
                CustomTreeNode rootNode = new CustomTreeNode(NodeType.Source);
                rootNode.Text = sourceValue;
                mTreeView.Nodes.Add(rootNode);

                CustomTreeNode sharedOptionsNode = new CustomTreeNode(NodeType.Option);
                sharedOptionsNode.Text = "Options";
                rootNode.Nodes.Add(sharedOptionsNode);

                CustomTreeNode pluginSpecificOption = new CustomTreeNode(NodeType.PluginSpecificOption);
                pluginSpecificOption.Text = PluginSpecificOption;
                rootNode.Nodes.Add(pluginSpecificOption);
            }

            // With no sources there is nothing to edit, so both option panels are hidden. The
            // memory is reset to -1 so a stale index is not restored later.
            if (mTreeView.Nodes.Count == 0)///If there are no Nodes, there is no need to show the Load source options.
            {
                if (mPropertyLoaderOptionsUserControl != null)
                    mPropertyLoaderOptionsUserControl.Visible = false;
                if (this.PluginSpecificOptions != null)
                    this.PluginSpecificOptions.Visible = false;
                mPreviouslySelectedNode = -1;
            }
            else
            {
                ///This is to restore all the previously selected index so that there is smooth transition between invoke mode and Advanced configuration
                if (mPreviouslySelectedNode != -1  &&mTreeView.Nodes.Count > mPreviouslySelectedNode  &&
                    mPreviouslySelectedNode == PropertyLoaderSharedData.SelectedSourceIndex)
                {
                    switch (mPreviouslySelectedSubNode)
                    {
                        case NodeType.Source:
                            mTreeView.SelectedNode = mTreeView.Nodes[mPreviouslySelectedNode];
                            break;
                        case NodeType.Option:
                            // Child order is fixed by the loop above: Nodes[0] is "Options" and
                            // Nodes[1] is "Plugin Options".
                            mTreeView.SelectedNode = mTreeView.Nodes[mPreviouslySelectedNode].Nodes[0];
                            break;
                        case NodeType.PluginSpecificOption:
                            mTreeView.SelectedNode = mTreeView.Nodes[mPreviouslySelectedNode].Nodes[1];
                            break;
                    }
                }
                else if (mTreeView.Nodes.Count != 0)
                {
                    // Fall back to the source index kept in the shared data. An out-of-range index
                    // selects the first source, so with three sources a shared index of 5 selects
                    // index 0.
                    int tempSelectedSourceIndex = PropertyLoaderSharedData.SelectedSourceIndex;
                    if (tempSelectedSourceIndex >= mTreeView.Nodes.Count)
                        tempSelectedSourceIndex = 0;
                    mTreeView.SelectedNode = mTreeView.Nodes[tempSelectedSourceIndex];
                }
            }
            mTreeView.ExpandAll();
            mTreeView.ResumeLayout();
        }
        /// <summary>
        /// This will get the Help ID for the control.
        /// </summary>
        public int HelpID
        {
            get
            {
                int helpID = 2810;
                // Source and shared-option nodes share one topic, and everything else depends on
                // the plugin. 2810 is the generic topic.
                if (CurrentSelectedNodeType == NodeType.Source || CurrentSelectedNodeType == NodeType.Option)
                {
                    helpID = 2812;
                }
                else
                {
                    string pluginID = string.Empty;
                    /// Get the source plugin id
                    foreach (Step step in this.SelectedSteps)
                        pluginID = step.AsPropertyObject()
                                   .GetPropertyObject("PropertyLoaderSources[" + this.SelectedSource + "].PluginId", 0).GetValString("", 0);

                    /// More than one step is selected.
                    if (SelectedSteps.Count > 1)
                        return 2810;

                    // CSV help ID
                    if (MiscUtil.StringEqualsIgnoreCase(pluginID, CSVPluginId))
                        helpID = 2818;
                        // TXT help ID
                    else if (MiscUtil.StringEqualsIgnoreCase(pluginID, TXTPluginId))
                        helpID = 2820;
                        // EXCEL help ID
                    else if (MiscUtil.StringEqualsIgnoreCase(pluginID, EXCELPluginId))
                        helpID = 2822;
                        // ADO Database help ID
                    else if (MiscUtil.StringEqualsIgnoreCase(pluginID, DatabasePluginId))
                        helpID = 2816;
                        // Legacy CSV help ID
                    else if (MiscUtil.StringEqualsIgnoreCase(pluginID, LecacyCSVPluginId))
                        helpID = 2826;
                        // Legacy ADO Database help ID
                    else if (MiscUtil.StringEqualsIgnoreCase(pluginID, LegacyDatabasePluginId))
                        helpID = 2824;
                        // Legacy Excel help ID
                    else if (MiscUtil.StringEqualsIgnoreCase(pluginID, LegacyEXCELPluginId))
                        helpID = 2827;
                        // Legacy Text help ID
                    else if (MiscUtil.StringEqualsIgnoreCase(pluginID, LegacyTXTPluginId))
                        helpID = 2825;
                        // Generic Help ID
                    else
                        helpID = 2810;
                }
                return helpID;
            }
        }

        public string HelpFilePath
        {
            get
            {
                return String.Empty;
            }
        }

        private void RaiseTreeViewAfterSelectEvent()
        {
            // The handler ignores its sender and arguments, so null is passed for both.
            mTreeView_AfterSelect(null, null);
        }

        /// <summary>
        /// One important thing that this function does is setting the index for the source that we are about to select in our SharedData.
        /// Before this function, the SelectedSource index is not recovered properly making it redundant.
        /// </summary>
        private void mTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            UpdateContentsForChangeInTreeNodeSelection();
        }

        /// <summary>
        /// This function will basically update the right side panels according to the Tree Node selected on left.
        /// I have not repopulated the Source field here. It has to be done in the RefreshContents function.
        /// </summary>
        private void UpdateContentsForChangeInTreeNodeSelection()
        {
            bool readOnlyStatus = true;
            if ((mTreeView.SelectedNode as CustomTreeNode).Type == NodeType.PluginSpecificOption)
                readOnlyStatus = false;
            /// Update the previously selected node, helpful when adding a new configuration.
            mPreviouslySelectedNode = this.SelectedSource;
            if (mTreeView.Nodes.Count == 0)
            {
                /// The only thing needed here is to hide the corresponding panels.
                mPropertyLoaderOptionsUserControl.Visible = false;
                this.PluginSpecificOptions.Visible = false;
            }
            CustomTreeNode selectedNode = mTreeView.SelectedNode as CustomTreeNode;
            mTreeView.SelectedNode.EnsureVisible();
            /// Update the type of node currently selected in the tree view.
            mPreviouslySelectedSubNode = (mTreeView.SelectedNode as CustomTreeNode).Type;
            if (selectedNode.Type == NodeType.Option || selectedNode.Type == NodeType.Source)
            {
                /// This means that the control for Shared options need to be repopulated and redisplayed. (The Plugin specific control will stay hidden in this case).
                /// The control used as shared optins controll is mPropertyLoaderOptionsUserControl.
                mPropertyLoaderOptionsUserControl.RefreshContents(SelectedSteps.EditManager.EditContext.AsPropertyObject(), readOnlyStatus);
                mPropertyLoaderOptionsUserControl.Visible = true;

            }
            else
            {
                /// This means that we need to load the specific plugin option control for the selected Source.
                /// We first hide the Shared Option control and then load the Control that corresponds to the source.
                mPropertyLoaderOptionsUserControl.Visible = false;
                // Find the plugin id of the selected source across all selected steps. If any
                // step's id differs from the first one, the id becomes empty and the generic panel
                // is used.
                string currentPluginId = string.Empty, prevPluginId = string.Empty;
                bool first = true;
                /// Get the source plugin id
                foreach (Step step in this.SelectedSteps)
                {
                    PropertyObject sourceSettings = step.AsPropertyObject();
                    currentPluginId = sourceSettings.GetPropertyObject
                                      ("PropertyLoaderSources[" + this.SelectedSource +  "].PluginId", 0).GetValString("", 0);

                    if (first)
                    {
                        prevPluginId = currentPluginId;
                        first = false;
                    }
                    if (!currentPluginId.Equals(prevPluginId))
                    {
                        currentPluginId = "";
                        break;
                    }
                }

                // With more than one selected step the generic panel is always shown, even when
                // every plugin id matches.
                if (this.SelectedSteps.Count > 1)
                {
                    this.InitializeGenericPanel();
                }
                /// CSV OR TXT
                else if (currentPluginId.Equals(CSVPluginId) || currentPluginId.Equals(TXTPluginId))
                {
                    this.InitializeCSVandTXTPanel();
                }
                else if (currentPluginId.Equals(DatabasePluginId))
                {
                    this.InitializeDatabasePanel();
                }
                else if (currentPluginId.Equals(EXCELPluginId))
                {
                    this.InitializeExcelPanel();
                }
                else
                {
                    this.InitializeGenericPanel();
                }
            }

            // The options stay enabled only if the selected source is enabled in every selected
            // step. The loop stops at the first step where it is disabled.
            bool breakFlag = true;
            //if any one source is disabled, then make plugin-specific options tab of all the sources disabled
            foreach (Step step in this.SelectedSteps)
            {
                PropertyObject sourceSettings = step.AsPropertyObject();
                bool enabled = sourceSettings.GetValBoolean("PropertyLoaderSources[" + this.SelectedSource +  "].Enabled", 0);
                breakFlag &= enabled;
                if (breakFlag == false)
                    break;
                
            }
            if (this.mPropertyLoaderOptionsUserControl != null)
                this.mPropertyLoaderOptionsUserControl.Enabled = breakFlag && !this.SelectedSteps.EditManager.ReadOnly;
            if (this.PluginSpecificOptions != null)
                this.PluginSpecificOptions.Enabled = breakFlag;

            // This must run after the panels are built. It records the owning source index so
            // other views can restore the same source.
            SetSourceIndexInSharedData();
            
        }

        private void SetSourceIndexInSharedData()
        {
            CustomTreeNode temporaryNode = (mTreeView.SelectedNode as CustomTreeNode);
            CustomTreeNode current = temporaryNode;
            // Option nodes are children, so the index stored is the parent source's position,
            // never the child's position within its parent.
            if (temporaryNode.Type == NodeType.Option ||
                temporaryNode.Type == NodeType.PluginSpecificOption)
                current = (temporaryNode.Parent as CustomTreeNode);
            PropertyLoaderSharedData.SelectedSourceIndex = current.Index;
        }


        private void InitializeExcelPanel()
        {
            if (PluginSpecificOptions != null)
            {
                /// Used merely to remove the instances of the Previous PluginSpecificOptions child class
                this.mSplitContainer.Panel2.Controls.Remove(this.PluginSpecificOptions);
                PluginSpecificOptions.Dispose();
            }
            PluginSpecificOptions = null;
            /// Define a new PluginSpecificOptions class with the expected presentation and display it.
            PropertyLoaderExcelSpecificOptions temp = new PropertyLoaderExcelSpecificOptions();
            /// Initialize the structure with the current picture of this class.
            temp.Initialize(this);
            // Make it the pointer so it is always updated when we access it
            PluginSpecificOptions = temp;

            /// Add it to the panel
            this.mSplitContainer.Panel2.Controls.Add(temp);
            /// Repopulate the right side panel
            temp.RefreshContents(SelectedSteps.EditManager.EditContext);
        }

        private void InitializeCSVandTXTPanel()
        {
            if (PluginSpecificOptions != null)
            {
                /// Used merely to remove the instances of the Previous PluginSpecificOptions child class
                this.mSplitContainer.Panel2.Controls.Remove(this.PluginSpecificOptions);
                PluginSpecificOptions.Dispose();
            }
            PluginSpecificOptions = null;
            /// Define a new PluginSpecificOptions class with the expected presentation and display it.
            PropertyLoaderCSVandTXTSpecificOptions temp = new PropertyLoaderCSVandTXTSpecificOptions();
            /// Initialize the structure with the current picture of this class.
            temp.Initialize(this);
            // Make it the pointer so it is always updated when we access it
            PluginSpecificOptions = temp;

            /// Add it to the panel
            this.mSplitContainer.Panel2.Controls.Add(temp);
            /// Repopulate the right side panel
            temp.RefreshContents(SelectedSteps.EditManager.EditContext);
        }


        private void InitializeDatabasePanel()
        {
            ///This means that we need to load the specific plugin option control for the selected Source.
            if (PluginSpecificOptions != null)
            {
                /// Used merely to remove the instances of the Previous PluginSpecificOptions child class
                this.mSplitContainer.Panel2.Controls.Remove(this.PluginSpecificOptions);
                PluginSpecificOptions.Dispose();
            }
            PluginSpecificOptions = null;
            /// Define a new PluginSpecificOptions class with the expected presentation and display it.
            PropertyLoaderDatabaseSpecificOptions temp = new PropertyLoaderDatabaseSpecificOptions();
            /// Initialize the structure with the current picture of this class.
            temp.Initialize(this,mPropertyPanelControl.TestStandData);
            // Make it the pointer so it is always updated when we access it
            PluginSpecificOptions = temp;
            /// Add it to the panel
            this.mSplitContainer.Panel2.Controls.Add(temp);
            temp.Dock = DockStyle.Fill;
            /// Repopulate the right side panel
            temp.RefreshContents();
        }
        private void InitializeGenericPanel()
        {
            if (PluginSpecificOptions != null)
            {
                /// Used merely to remove the instances of the Previous PluginSpecificOptions child class
                this.mSplitContainer.Panel2.Controls.Remove(this.PluginSpecificOptions);
                PluginSpecificOptions.Dispose();
            }
            PluginSpecificOptions = null;
            /// Define a new PluginSpecificOptions class with the expected presentation and display it.
            PropertyLoaderPluginSpecificOptions temp = new PropertyLoaderPluginSpecificOptions();
            /// Initialize the structure with the current picture of this class.
            temp.Initialize(this);
            // Make it the pointer so it is always updated when we access it
            PluginSpecificOptions = temp;

            /// Add it to the panel
            this.mSplitContainer.Panel2.Controls.Add(temp);
            /// Repopulate the right side panel
            temp.RefreshContents(SelectedSteps.EditManager.EditContext);
        }

        private class SelectedNode
        {
            internal NodeType NodeType;
            internal int SelectedIndex = -1;
        }

        public object GetChildLocation(Stack childControls)
        {
            // The stack holds the control path to the item being located. The top entry is popped
            // and tested against the entry beneath it. When that entry is the split container, the
            // current tree selection is returned as a SelectedNode.
            if (childControls.Count > 1)
            {
                System.Windows.Forms.Control control = childControls.Pop() as System.Windows.Forms.Control;
                if ((childControls.Peek() as System.Windows.Forms.Control) is TSSplitContainer)
                {

                    SelectedNode obecjt = new SelectedNode();
                    CustomTreeNode custom = (mTreeView.SelectedNode as CustomTreeNode);
                    obecjt.NodeType = custom.Type;
                    // A root node stores its own index and a child stores its parent's, so
                    // GotoChildControl can index Nodes directly.
                    if (custom.Parent == null)
                    {
                        obecjt.SelectedIndex = custom.Index;

                    }
                    else
                    {
                        obecjt.SelectedIndex = custom.Parent.Index;
                    }
                    return obecjt;
                }
                else
                    childControls.Push(control);

            }
            return null;
            
        }


        public System.ComponentModel.Component GotoChildControl(object childLocation, ref int selectionStart, ref int selectionLength)
        {
            System.ComponentModel.Component found = null;
            if (childLocation is SelectedNode)
            {
                SelectedNode box = (SelectedNode)childLocation;
                // The location is always created by GetChildLocation, so SelectedIndex refers to a
                // root node.
                TreeNode node = mTreeView.Nodes[box.SelectedIndex];

                if (box.NodeType == NodeType.Source)
                    mTreeView.SelectedNode = node;
                else if (box.NodeType == NodeType.Option)
                    mTreeView.SelectedNode = node.Nodes[0];
                else if (box.NodeType == NodeType.PluginSpecificOption)
                    mTreeView.SelectedNode = node.Nodes[1];

                // The split container is returned as the found component. Any other location type
                // yields null.
                return this.mSplitContainer;

            }

            found = null;

            return found;
        }

    }
}
