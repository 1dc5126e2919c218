/*
 * Modal picker that shows session nodes in a tree with a search box and returns the Data of the
 * chosen nodes. LaunchDialog sets single or multiple mode, builds the tree from the item list and
 * shows the form, and GetSelectedData then collects the result. A search filters the full list
 * into a second list and rebuilds the tree from that list. OK is enabled only when a selectable
 * node is selected in single mode, or when any node is checked in multiple mode. In multiple mode
 * the tree is owner-drawn so that nodes which cannot be selected have their checkboxes hidden.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class SweepSessionDialog : Form
    {
        private Engine mEngine = null;
        /// <summary>
        /// Full item list from the caller. The filtered list holds the subset that matches the
        /// search text, and the tree is built only from the filtered list.
        /// </summary>
        private List<SweepNodeItem> mSweepNodeItemList = new List<SweepNodeItem>();
        private List<SweepNodeItem> mFilteredSweepNodeItemList = new List<SweepNodeItem>();
        const string TranslationCategory = "CLOSE_SESSION_STEP_TYPE";
        private const int SessionDialogHelpTopic = 9998;

        /// <summary>
        /// Set by LaunchDialog; decides whether OK and GetSelectedData use checked nodes or the
        /// selected node.
        /// </summary>
        bool mIsMultiple;

        private System.ComponentModel.IContainer components = null;
        private TreeView mSweepConfigurationTreeView;
        private TSPanel mButtonsPanel;
        private TSButton mOKButton;
        private TSButton mHelpButton;
        private TSButton mCancelButton;
        private TSPanel mSearchBoxPanel;
        private TSTextBox mSearchTextBox;
        private TSTextBoxContainer mSearchTextBoxContainer;

        internal SweepSessionDialog(Engine engine, List<SweepNodeItem> itemList)
        {
            InitializeComponent();
            mEngine = engine;
            mSweepNodeItemList = itemList;

            // Translation runs after InitializeComponent because it needs the controls to exist;
            // the button captions are then set explicitly from the same category.
            MiscUtil.Translate(mEngine, TranslationCategory, this);
            mOKButton.Text = MiscUtil.RString(mEngine, TranslationCategory, "OK");
            mCancelButton.Text = MiscUtil.RString(mEngine, TranslationCategory, "CANCEL");
            mHelpButton.Text = MiscUtil.RString(mEngine, TranslationCategory, "HELP");
        }

        internal void LaunchDialog(bool isMultipleNodes)
        {
            mIsMultiple = isMultipleNodes;
            // Checkboxes appear only in multiple mode. OwnerDrawAll makes DrawNode run, which is
            // where checkboxes on unselectable nodes are hidden.
            mSweepConfigurationTreeView.CheckBoxes = isMultipleNodes;
            if (isMultipleNodes)
            {
                mSweepConfigurationTreeView.DrawMode = TreeViewDrawMode.OwnerDrawAll;
            }

            // Mode and tree are set up before the modal ShowDialog call, so the checkboxes and
            // node list are in place when the form first appears.
            RefreshData();
            ShowDialog();
        }

        private void RefreshData()
        {
            // The tree is cleared first; filtering with empty text then restores the full list,
            // and the tree is rebuilt from the root and expanded.
            mSweepConfigurationTreeView.Nodes.Clear();
            // Reset the search
            FilterData(string.Empty);
            PopulateTree(SweepConstants.Session_Root, null);
            mSweepConfigurationTreeView.ExpandAll();
        }

        private void FilterData(string filterText)
        {
            VariablesHelper.FilterData(ref mSweepNodeItemList, ref mFilteredSweepNodeItemList, filterText, null);
        }

        #region Event Handlers

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }

        #endregion

        private void ShowHelp()
        {
            TSHelpManager.DisplayHelpTopic(mEngine, SessionDialogHelpTopic);
        }

        #region EventHandlers

        /// <summary>
        /// Depth-first search that returns the first checked node in this subtree; once a node is
        /// found checked, its children are not searched.
        /// </summary>
        private TreeNode GetCheckedNode(TreeNode node)
        {
            TreeNode retVal = null;

            if (node.Checked)
            {
                retVal = node;
            }
            else
            {
                foreach (TreeNode childNode in node.Nodes)
                {
                    retVal = GetCheckedNode(childNode);
                    if (retVal != null)
                    {
                        break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns null when no node at any depth is checked.
        /// </summary>
        private TreeNode GetCheckedNode()
        {
            TreeNode retVal = null;

            foreach (TreeNode node in mSweepConfigurationTreeView.Nodes)
            {
                retVal = GetCheckedNode(node);
                if (retVal != null)
                {
                    break;
                }
            }

            return retVal;
        }

        private bool IsNodeChecked()
        {
            return GetCheckedNode() != null;
        }

        private bool IsNodeSelected()
        {
            bool retVal = false;

            TreeNode node = mSweepConfigurationTreeView.SelectedNode;
            if (node != null)
            {
                // The Tag is expected to hold a SweepNodeItem; a selected node marked as not
                // selectable keeps OK disabled.
                retVal = (node.Tag as SweepNodeItem).CanSelect;
            }
            return retVal;
        }

        private void UpdateOkButtonState()
        {
            mOKButton.Enabled = mIsMultiple ? IsNodeChecked() : IsNodeSelected();
        }

        private void PopulateTree(string parentId, TreeNode parentNode)
        {
            VariablesHelper.PopulateTree(ref mSweepConfigurationTreeView, ref mFilteredSweepNodeItemList, parentId, parentNode, null);
        }

        private void mSweepConfigurationTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            UpdateOkButtonState();
        }

        private void mSearchTextBox_CommittedValue(object sender, EventArgs e)
        {
            // Same rebuild as RefreshData but with the search text. OK is re-evaluated against the
            // new nodes, since the earlier selection and checks may no longer be in the tree.
            mSweepConfigurationTreeView.Nodes.Clear();

            // Reset the search
            FilterData(mSearchTextBox.Text);
            PopulateTree(SweepConstants.Session_Root, null);
            mSweepConfigurationTreeView.ExpandAll();
            UpdateOkButtonState();
        }

        #endregion
        
        /// <summary>
        /// Single mode returns a one-element array with the selected node's Data. Multiple mode
        /// returns the Data of every checked node.
        /// </summary>
        internal object[] GetSelectedData()
        {
            if (mIsMultiple)
            {
                return GetMultiplesNodesData();
            }
            else
            {
                return new object[] { (mSweepConfigurationTreeView.SelectedNode.Tag as SweepNodeItem).Data };
            }
        }

        private object[] GetMultiplesNodesData()
        {
            List<object> dataNodes = new List<object>();
            GetCheckedNodes(dataNodes, mSweepConfigurationTreeView.Nodes);
            return dataNodes.ToArray();
        }

        /// <summary>
        /// Unlike GetCheckedNode, this collects checked nodes at every depth, including children of
        /// checked nodes, in pre-order.
        /// </summary>
        private void GetCheckedNodes(List<object> dataNodes, TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                if (node.Checked)
                {
                    dataNodes.Add((node.Tag as SweepNodeItem).Data);
                }

                GetCheckedNodes(dataNodes, node.Nodes);
            }
        }

        private static class NativeMethods
        {
            [StructLayout(LayoutKind.Sequential)]
            public struct TVITEM
            {
                public int mask;
                public IntPtr hItem;
                public int state;
                public int stateMask;
            }

            public const int TVIF_STATE = 0x8;
            public const int TVIS_STATEIMAGEMASK = 0xF000;
            public const int TV_FIRST = 0x1100;
            public const int TVM_SETITEM = (TV_FIRST + 63);
            
            /// <summary>
            /// Sets the node's state image to none through TVM_SETITEM, so the native tree draws no
            /// checkbox for it. The struct is copied to unmanaged memory for SendMessage and freed
            /// in finally, even if the send throws.
            /// </summary>
            public static void HideCheckBox(TreeNode node)
            {
                TVITEM tvi = new TVITEM();
                tvi.hItem = node.Handle;
                tvi.mask = TVIF_STATE;
                tvi.stateMask = TVIS_STATEIMAGEMASK;
                tvi.state = 0;
                IntPtr lparam = Marshal.AllocHGlobal(Marshal.SizeOf(tvi));
                try
                {
                    Marshal.StructureToPtr(tvi, lparam, false);
                    Win32Interop.WindowsFunction.SendMessage(new System.Runtime.InteropServices.HandleRef(node.TreeView, node.TreeView.Handle), TVM_SETITEM, IntPtr.Zero, lparam);
                }
                finally
                {
                    Marshal.FreeHGlobal(lparam);
                }
            }
        }

        private void mSweepConfigurationTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Default drawing is always kept; the handler only hides the checkbox, and it does so
            // on every draw of an unselectable node.
            e.DrawDefault = true;

            if(e.Node == null)
            {
                return;
            }

            SweepNodeItem nodeData = e.Node.Tag as SweepNodeItem;
            if (nodeData != null && !nodeData.CanSelect)
            {
                NativeMethods.HideCheckBox(e.Node);
            }
        }

        private void SweepSessionDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
        }

        /// <summary>
        /// Selecting a node that can be selected toggles its check, so clicking a row is the same as
        /// clicking its checkbox. In single mode this also flips the hidden Checked state.
        /// </summary>
        private void mSweepConfigurationTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SweepNodeItem nodeData = e.Node.Tag as SweepNodeItem;
            if (nodeData == null || nodeData.CanSelect)
            {
                e.Node.Checked = !e.Node.Checked;
            }
            UpdateOkButtonState();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: OK starts disabled and is the accept button, Cancel is the cancel
        /// button, and the placeholder captions are replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mSweepConfigurationTreeView = new System.Windows.Forms.TreeView();
            this.mButtonsPanel = new TSPanel();
            this.mOKButton = new TSButton();
            this.mHelpButton = new TSButton();
            this.mCancelButton = new TSButton();
            this.mSearchBoxPanel = new TSPanel();
            this.mSearchTextBox = new TSTextBox();
            this.mSearchTextBoxContainer = new TSTextBoxContainer();
            this.mButtonsPanel.SuspendLayout();
            this.mSearchBoxPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mSweepConfigurationTreeView
            // 
            this.mSweepConfigurationTreeView.Location = new System.Drawing.Point(12, 47);
            this.mSweepConfigurationTreeView.Name = "mSweepConfigurationTreeView";
            this.mSweepConfigurationTreeView.Size = new System.Drawing.Size(355, 383);
            this.mSweepConfigurationTreeView.TabIndex = 0;
            this.mSweepConfigurationTreeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.mSweepConfigurationTreeView_AfterCheck);
            this.mSweepConfigurationTreeView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.mSweepConfigurationTreeView_DrawNode);
            this.mSweepConfigurationTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.mSweepConfigurationTreeView_AfterSelect);
            // 
            // mButtonsPanel
            // 
            this.mButtonsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mButtonsPanel.Controls.Add(this.mOKButton);
            this.mButtonsPanel.Controls.Add(this.mHelpButton);
            this.mButtonsPanel.Controls.Add(this.mCancelButton);
            this.mButtonsPanel.Location = new System.Drawing.Point(12, 436);
            this.mButtonsPanel.Name = "mButtonsPanel";
            this.mButtonsPanel.Size = new System.Drawing.Size(355, 31);
            this.mButtonsPanel.TabIndex = 13;
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.FlatAppearance.BorderSize = 1;
            this.mOKButton.Enabled = false;
            this.mOKButton.Location = new System.Drawing.Point(199, 5);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 0;
            this.mOKButton.Text = "&OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.FlatAppearance.BorderSize = 1;
            this.mHelpButton.Location = new System.Drawing.Point(0, 5);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 2;
            this.mHelpButton.Text = "&HELP";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.FlatAppearance.BorderSize = 1;
            this.mCancelButton.Location = new System.Drawing.Point(280, 5);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 1;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mSearchBoxPanel
            // 
            this.mSearchBoxPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSearchBoxPanel.Controls.Add(this.mSearchTextBoxContainer);
            this.mSearchBoxPanel.Location = new System.Drawing.Point(12, 12);
            this.mSearchBoxPanel.Name = "mSearchBoxPanel";
            this.mSearchBoxPanel.Size = new System.Drawing.Size(355, 29);
            this.mSearchBoxPanel.TabIndex = 18;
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
            this.mSearchTextBox.Size = new System.Drawing.Size(355, 20);
            this.mSearchTextBox.TabIndex = 13;
            this.mSearchTextBox.CommittedValue += new System.EventHandler(this.mSearchTextBox_CommittedValue);
            // 
            // mSearchTextBoxContainer
            // 
            this.mSearchTextBoxContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSearchTextBoxContainer.Location = new System.Drawing.Point(0, 3);
            this.mSearchTextBoxContainer.Name = "mSearchTextBoxContainer";
            this.mSearchTextBoxContainer.Size = new System.Drawing.Size(355, 20);
            this.mSearchTextBoxContainer.TabIndex = 13;
            this.mSearchTextBoxContainer.ChildControl = this.mSearchTextBox;
            // 
            // SweepSessionDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(382, 474);
            this.ControlBox = false;
            this.Controls.Add(this.mSearchBoxPanel);
            this.Controls.Add(this.mButtonsPanel);
            this.Controls.Add(this.mSweepConfigurationTreeView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SweepSessionDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SELECT_SESSION";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SweepSessionDialog_HelpRequested);
            this.mButtonsPanel.ResumeLayout(false);
            this.mSearchBoxPanel.ResumeLayout(false);
            this.mSearchBoxPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
