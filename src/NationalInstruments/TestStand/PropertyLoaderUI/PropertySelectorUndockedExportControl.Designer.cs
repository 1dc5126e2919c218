using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    partial class PropertySelectorUndockedExportControl
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySelectorUndockedExportControl));
            this.mSplitContainer = new System.Windows.Forms.SplitContainer();
            this.mPropertyLoaderGroupsGroupBox = new System.Windows.Forms.GroupBox();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mGroupContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mAddGroupContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mRemoveGroupContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mRenameGroupContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mSpecifySequenceExpression = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mSelectedSequenceLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mGroupListView = new NationalInstruments.TestStand.PropertyLoaderUI.ListView_ItemAlwaysSelected();
            this.mDescriptionTextBox = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBox();
            this.mDescriptionTextBoxContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer();
            this.mDescriptionLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mAddGroupButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mRemoveGroupButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mMoveGroupUpButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mMoveGroupDownButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mPropertySelector = new NationalInstruments.TestStand.PropertyLoaderUI.PropertySelector();
            ((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).BeginInit();
            this.mSplitContainer.Panel1.SuspendLayout();
            this.mSplitContainer.Panel2.SuspendLayout();
            this.mSplitContainer.SuspendLayout();
            this.mPropertyLoaderGroupsGroupBox.SuspendLayout();
            this.mGroupContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mSpecifySequenceExpression)).BeginInit();
            this.SuspendLayout();
            // 
            // mSplitContainer
            // 
            this.mSplitContainer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.mSplitContainer.Name = "mSplitContainer";
            // 
            // mSplitContainer.Panel1
            // 
            this.mSplitContainer.Panel1.Controls.Add(this.mSpecifySequenceExpression);
            this.mSplitContainer.Panel1.Controls.Add(this.mSelectedSequenceLabel);
            this.mSplitContainer.Panel1.Controls.Add(this.mPropertyLoaderGroupsGroupBox);
            // 
            // mSplitContainer.Panel2
            // 
            this.mSplitContainer.Panel2.Controls.Add(this.mPropertySelector);
            this.mSplitContainer.Size = new System.Drawing.Size(922, 483);
            this.mSplitContainer.SplitterDistance = 232;
            this.mSplitContainer.TabIndex = 2;
            // 
            // mPropertyLoaderGroupsGroupBox
            // 
            this.mPropertyLoaderGroupsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPropertyLoaderGroupsGroupBox.Controls.Add(this.mGroupListView);
            this.mPropertyLoaderGroupsGroupBox.Controls.Add(this.mDescriptionTextBoxContainer);
            this.mPropertyLoaderGroupsGroupBox.Controls.Add(this.mDescriptionLabel);
            this.mPropertyLoaderGroupsGroupBox.Controls.Add(this.mAddGroupButton);
            this.mPropertyLoaderGroupsGroupBox.Controls.Add(this.mRemoveGroupButton);
            this.mPropertyLoaderGroupsGroupBox.Controls.Add(this.mMoveGroupUpButton);
            this.mPropertyLoaderGroupsGroupBox.Controls.Add(this.mMoveGroupDownButton);
            this.mPropertyLoaderGroupsGroupBox.Location = new System.Drawing.Point(3, 57);
            this.mPropertyLoaderGroupsGroupBox.Name = "mPropertyLoaderGroupsGroupBox";
            this.mPropertyLoaderGroupsGroupBox.Size = new System.Drawing.Size(224, 422);
            this.mPropertyLoaderGroupsGroupBox.TabIndex = 2;
            this.mPropertyLoaderGroupsGroupBox.TabStop = false;
            this.mPropertyLoaderGroupsGroupBox.Text = "Property Loader Groups";
            // 
            // mGroupContextMenu
            // 
            this.mGroupContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mAddGroupContextMenuItem,
            this.mRemoveGroupContextMenuItem,
            this.mRenameGroupContextMenuItem});
            this.mGroupContextMenu.Name = "contextMenuStrip1";
            this.mGroupContextMenu.ShowImageMargin = false;
            this.mGroupContextMenu.Size = new System.Drawing.Size(140, 92);
            this.mGroupContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.mGroupContextMenu_Opening);
            // 
            // mAddGroupContextMenuItem
            // 
            this.mAddGroupContextMenuItem.Name = "mAddGroupContextMenuItem";
            this.mAddGroupContextMenuItem.ShortcutKeyDisplayString = "";
            this.mAddGroupContextMenuItem.Size = new System.Drawing.Size(139, 22);
            this.mAddGroupContextMenuItem.Text = "ADD_GROUP";
            this.mAddGroupContextMenuItem.Click += new System.EventHandler(this.mAddGroupContextMenuItem_Click);
            // 
            // mRemoveGroupContextMenuItem
            // 
            this.mRemoveGroupContextMenuItem.Name = "mRemoveGroupContextMenuItem";
            this.mRemoveGroupContextMenuItem.ShortcutKeyDisplayString = "";
            this.mRemoveGroupContextMenuItem.Size = new System.Drawing.Size(139, 22);
            this.mRemoveGroupContextMenuItem.Text = "REMOVE_GROUP";
            this.mRemoveGroupContextMenuItem.Click += new System.EventHandler(this.mRemoveGroupContextMenuItem_Click);
            // 
            // mRenameGroupContextMenuItem
            // 
            this.mRenameGroupContextMenuItem.Name = "mRenameGroupContextMenuItem";
            this.mRenameGroupContextMenuItem.Size = new System.Drawing.Size(139, 22);
            this.mRenameGroupContextMenuItem.Text = "RENAME";
            this.mRenameGroupContextMenuItem.Click += new System.EventHandler(this.mRenameGroupContextMenuItem_Click);
            // 
            // mSpecifySequenceExpression
            // 
            this.mSpecifySequenceExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSpecifySequenceExpression.Location = new System.Drawing.Point(3, 26);
            this.mSpecifySequenceExpression.Name = "mSpecifySequenceExpression";
            this.mSpecifySequenceExpression.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mSpecifySequenceExpression.OcxState")));
            this.mSpecifySequenceExpression.Size = new System.Drawing.Size(224, 19);
            this.mSpecifySequenceExpression.TabIndex = 1;
            this.mSpecifySequenceExpression.CommittedValue += new System.EventHandler(this.mSpecifySequenceExpression_CommittedValue);
            // 
            // mSelectedSequenceLabel
            // 
            this.mSelectedSequenceLabel.Location = new System.Drawing.Point(2, 9);
            this.mSelectedSequenceLabel.Name = "mSelectedSequenceLabel";
            this.mSelectedSequenceLabel.Size = new System.Drawing.Size(101, 13);
            this.mSelectedSequenceLabel.TabIndex = 0;
            this.mSelectedSequenceLabel.Text = "Selected Sequence";
            // 
            // mGroupListView
            // 
            this.mGroupListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mGroupListView.HideSelection = false;
            this.mGroupListView.LabelEdit = true;
            this.mGroupListView.Location = new System.Drawing.Point(6, 19);
            this.mGroupListView.Name = "mGroupListView";
            this.mGroupListView.Size = new System.Drawing.Size(175, 310);
            this.mGroupListView.TabIndex = 0;
            this.mGroupListView.UseCompatibleStateImageBehavior = false;
            this.mGroupListView.View = System.Windows.Forms.View.Details;
            this.mGroupListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.mGroupListView_AfterLabelEdit);
            this.mGroupListView.SelectedIndexChanged += new System.EventHandler(this.mGroupListView_SelectedIndexChanged);
            this.mGroupListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mGroupListView_KeyDown);
            // 
            // mDescriptionTextBox
            // 
            this.mDescriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mDescriptionTextBox.DisplayString = "";
            this.mDescriptionTextBox.Location = new System.Drawing.Point(3, 349);
            this.mDescriptionTextBox.MaxLength = 0;
            this.mDescriptionTextBox.Multiline = true;
            this.mDescriptionTextBox.Name = "mDescriptionTextBox";
            this.mDescriptionTextBox.Size = new System.Drawing.Size(208, 67);
            this.mDescriptionTextBox.TabIndex = 8;
            this.mDescriptionTextBox.CommittedValue += new System.EventHandler(this.mDescriptionTextBox_CommittedValue);
            // 
            // mDescriptionTextBoxContainer
            // 
            this.mDescriptionTextBoxContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mDescriptionTextBoxContainer.Location = new System.Drawing.Point(3, 349);
            this.mDescriptionTextBoxContainer.Name = "mDescriptionTextBoxContainer";
            this.mDescriptionTextBoxContainer.Size = new System.Drawing.Size(208, 67);
            this.mDescriptionTextBoxContainer.TabIndex = 8;
            this.mDescriptionTextBoxContainer.ChildControl = this.mDescriptionTextBox;
            // 
            // mDescriptionLabel
            // 
            this.mDescriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mDescriptionLabel.Location = new System.Drawing.Point(3, 332);
            this.mDescriptionLabel.Name = "mDescriptionLabel";
            this.mDescriptionLabel.Size = new System.Drawing.Size(60, 13);
            this.mDescriptionLabel.TabIndex = 7;
            this.mDescriptionLabel.Text = "Description";
            // 
            // mAddGroupButton
            // 
            this.mAddGroupButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mAddGroupButton.Location = new System.Drawing.Point(187, 19);
            this.mAddGroupButton.Name = "mAddGroupButton";
            this.mAddGroupButton.Size = new System.Drawing.Size(27, 23);
            this.mAddGroupButton.TabIndex = 1;
            this.mAddGroupButton.UseVisualStyleBackColor = true;
            this.mAddGroupButton.Click += new System.EventHandler(this.mAddGroupButton_Click);
            // 
            // mRemoveGroupButton
            // 
            this.mRemoveGroupButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemoveGroupButton.Location = new System.Drawing.Point(187, 48);
            this.mRemoveGroupButton.Name = "mRemoveGroupButton";
            this.mRemoveGroupButton.Size = new System.Drawing.Size(27, 23);
            this.mRemoveGroupButton.TabIndex = 2;
            this.mRemoveGroupButton.UseVisualStyleBackColor = true;
            this.mRemoveGroupButton.Click += new System.EventHandler(this.mRemoveGroupButton_Click);
            // 
            // mMoveGroupUpButton
            // 
            this.mMoveGroupUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mMoveGroupUpButton.Location = new System.Drawing.Point(187, 77);
            this.mMoveGroupUpButton.Name = "mMoveGroupUpButton";
            this.mMoveGroupUpButton.Size = new System.Drawing.Size(27, 23);
            this.mMoveGroupUpButton.TabIndex = 3;
            this.mMoveGroupUpButton.UseVisualStyleBackColor = true;
            this.mMoveGroupUpButton.Click += new System.EventHandler(this.mMoveGroupUpButton_Click);
            // 
            // mMoveGroupDownButton
            // 
            this.mMoveGroupDownButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mMoveGroupDownButton.Location = new System.Drawing.Point(187, 106);
            this.mMoveGroupDownButton.Name = "mMoveGroupDownButton";
            this.mMoveGroupDownButton.Size = new System.Drawing.Size(27, 23);
            this.mMoveGroupDownButton.TabIndex = 4;
            this.mMoveGroupDownButton.UseVisualStyleBackColor = true;
            this.mMoveGroupDownButton.Click += new System.EventHandler(this.mMoveGroupDownButton_Click);
            // 
            // mPropertySelector
            // 
            this.mPropertySelector.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mPropertySelector.Location = new System.Drawing.Point(0, 0);
            this.mPropertySelector.Name = "mPropertySelector";
            this.mPropertySelector.Size = new System.Drawing.Size(684, 481);
            this.mPropertySelector.TabIndex = 0;
            // 
            // PropertySelectorUndockedExportControl
            // 
            this.Controls.Add(this.mSplitContainer);
            this.Name = "PropertySelectorUndockedExportControl";
            this.Size = new System.Drawing.Size(922, 483);
            this.mSplitContainer.Panel1.ResumeLayout(false);
            this.mSplitContainer.Panel1.PerformLayout();
            this.mSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).EndInit();
            this.mSplitContainer.ResumeLayout(false);
            this.mPropertyLoaderGroupsGroupBox.ResumeLayout(false);
            this.mPropertyLoaderGroupsGroupBox.PerformLayout();
            this.mGroupContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mSpecifySequenceExpression)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// The add group button click event.
        /// The user can add a group by clicking on the add group button. We added a new group after the current selected
        /// group or at the end of the list.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mAddGroupButton_Click(object sender, EventArgs e)
        {
            AddNewGroup();
        }

        /// <summary>
        /// Add a new groun to Property Loader.
        /// calculate the same group index, and add the group on the same index.
        /// </summary>
        private void AddNewGroup()
        {
            int mSameIndex = 0;
            // If one or more group selected, and caculated the same index according to the first selected group, or append a group
            // to the end.
            if (mGroupListView.SelectedIndices.Count > 0)
            {
                mSameIndex = mGroupListView.SelectedIndices[0] + 1;
            }
            else
            {
                mSameIndex = mGroupListView.Items.Count;
            }
            mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.Add(GetNewGroupName(), mSameIndex);

            UpdateGroupList(false);
            for (int i = mGroupListView.Items.Count, i1 = 0; i1 < i; i1++)
            {
                mGroupListView.Items[i1].Selected = false;
            }
            mGroupListView.Items[mSameIndex].Selected = true;
        }

        /// <summary>
        /// Get unique group name when add a new group.
        /// </summary>
        /// <returns></returns>
        private string GetNewGroupName()
        {
            int nameIndex = 1;
            while (ContainsNameAlready(nameIndex))
            {
                nameIndex++;
            }
            return "Group " + nameIndex;
        }

        /// <summary>
        /// Determine if there is group named "Group xx" in the group name list.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private bool ContainsNameAlready(int index)
        {
            for (int i = mGroupListView.Items.Count, i1 = 0; i1 < i; i1++)
            {
                if (mGroupListView.Items[i1].Text.Equals("Group " + index))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The user can remove a group by clicking on the remove group button.
        /// After removing, the previous group is selected.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mRemoveGroupButton_Click(object sender, EventArgs e)
        {
            RemoveSelectedGroup();
        }

        /// <summary>
        /// Remove selected group and update its state.
        /// </summary>
        private void RemoveSelectedGroup()
        {
            if (mGroupListView.SelectedIndices.Count == 0)
                return;
            
            int oldSameIndex = mGroupListView.SelectedIndices[0];
            if (oldSameIndex != 0)
            {
                oldSameIndex--;
            }
            
            mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.Remove(mGroupListView.SelectedIndices[0]);
            UpdateGroupList(false);

            //If there is no more selected items, we need to select the Prev one.
            int count =  mGroupListView.Items.Count;
            int selectedIndex = 0;
            for (int i = 0; i < count; i++)
            {
                if (mGroupListView.Items[i].Selected)
                    selectedIndex++;
            }
            if (mGroupListView.Items.Count > 0 && selectedIndex == 0)
                mGroupListView.Items[oldSameIndex].Selected = true;
            EnableButtons();

        }


        /// <summary>
        /// Move the user selected group up.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mMoveGroupUpButton_Click(object sender, EventArgs e)
        {
            if (mGroupListView.SelectedIndices.Count == 0)
                return;
            
            int oldSameIndex = mGroupListView.SelectedIndices[0];
            int newSameIndex = oldSameIndex - 1;
            
            mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.Move(mGroupListView.SelectedIndices[0], true);
            
            UpdateGroupList(false);
            mGroupListView.Items[oldSameIndex].Selected = false;
            mGroupListView.Items[newSameIndex].Selected = true;
        }

        /// <summary>
        /// Move the selected group down.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mMoveGroupDownButton_Click(object sender, EventArgs e)
        {
            if (mGroupListView.SelectedIndices.Count == 0)
                return;

            int oldSameIndex = mGroupListView.SelectedIndices[0];
            int newSameIndex = oldSameIndex + 1;
            
            mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.Move(mGroupListView.SelectedIndices[0], false);
            
            UpdateGroupList(false);
            mGroupListView.Items[oldSameIndex].Selected = false;
            mGroupListView.Items[newSameIndex].Selected = true;
        }

        /// <summary>
        /// Change current group on user select.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mGroupListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mGroupListView.SelectedIndices.Count == 0)
                return;

            using (new AutoWaitCursor())
            {

                EnableButtons();
                UpdateDescriptionControlForGroups();
                for (int i = mGroupListView.Items.Count, i1 = 0; i1 < i; i1++)
                {
                    if (!mGroupListView.SelectedIndices.Contains(i1))
                    {
                        mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.SetGroupStateExport(i1, false);
                    }
                }

                for (int i = mGroupListView.SelectedIndices.Count, i1 = 0; i1 < i; i1++)
                {
                    mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.SetGroupStateExport(mGroupListView.SelectedIndices[i1], true);
                }


                mGroupListView.SelectedIndexChanged -= mGroupListView_SelectedIndexChanged;
                if (mCache.SelectedFilter != FilterOptions.ShowAllProperties)
                {
                    mPropertySelector.RefreshPropertySelector(true, false);
                }
                else
                {
                    mPropertySelector.RefreshVariablesView();
                }
                
                mGroupListView.SelectedIndexChanged += mGroupListView_SelectedIndexChanged;
                
                mGroupListView.Invalidate();
                mGroupListView.Refresh();
            }
        }

        /// <summary>
        /// Enable or disable group operation button, add ,remove , move up, move down.
        /// </summary>
        private void EnableButtons()
        {
            if (mGroupListView.SelectedIndices.Count == 1)
            {

                if (mGroupListView.SelectedIndices[0] == mGroupListView.Items.Count - 1)
                {
                    mMoveGroupDownButton.Enabled = false;
                }
                else
                {
                    mMoveGroupDownButton.Enabled = true;
                }

                if (mGroupListView.SelectedIndices[0] == 0)
                {
                    mMoveGroupUpButton.Enabled = false;
                }
                else
                {
                    mMoveGroupUpButton.Enabled = true;
                }

                if (mGroupListView.Items.Count <= 1)
                {
                    mRemoveGroupButton.Enabled = false;
                }
                else
                {
                    mRemoveGroupButton.Enabled = true;
                }
                mAddGroupButton.Enabled = true;
            }
            else
            {
                mAddGroupButton.Enabled = false;
                mMoveGroupDownButton.Enabled = false;
                mMoveGroupUpButton.Enabled = false;
                mRemoveGroupButton.Enabled = false;
            }
        }

        /// <summary>
        /// If user select one group, show the description of that group.
        /// If user select more than one group, merge the description string, if there are group has different description string, then show "Multiple selected" string.
        /// </summary>
        private void UpdateDescriptionControlForGroups()
        {
            string descriptionValue = string.Empty;
            string dislayString = string.Empty;

            if (mGroupListView.SelectedIndices.Count == 1)
            {
                if (mGroupListView.Items.Count > mGroupListView.SelectedIndices[0])
                {
                    descriptionValue = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails[mGroupListView.SelectedIndices[0]].GroupDescription;
                }
            }
            else
            {
                string tmpDescriptionValue = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails[mGroupListView.SelectedIndices[0]].GroupDescription;
                bool sameValue = true;
                for (int i =  mGroupListView.SelectedIndices.Count,i1 = 1 ; i1 < i; i1++)
                {
                    string tmpDescriptionValue1 = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails[mGroupListView.SelectedIndices[i1]].GroupDescription;
                    if (!string.Equals(tmpDescriptionValue,tmpDescriptionValue1,StringComparison.Ordinal))
                    {
                        sameValue = false;
                        break;
                    }
                }

                if (sameValue)
                {
                    descriptionValue = tmpDescriptionValue;
                }
                else
                {
                    dislayString = MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "GROUP_DESCRIPTION_MULTIPLE_VALUES");
                }
            }
            mDescriptionTextBox.Text = descriptionValue;
            mDescriptionTextBox.DisplayString = dislayString;
        }

        /// <summary>
        /// Rename the property group, tells the varibales view control to update. 
        /// If user input empty group name, cancel edit and prompt a message box. and focus on the edit box again.
        /// If user input a existed group name, cancel edit and prompt a message box. and focus on the edit box again.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mGroupListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            if (e.Label == null)
            {
                return;
            }

            int groupIndex = mGroupListView.SelectedIndices[0];
            // Cancel the label edit action and prompt message if label empty
            if (string.IsNullOrEmpty(e.Label))
            {
                e.CancelEdit = true;
                string caption1 = MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "ERROR");
                string newGroupNameEmpty = MiscUtil.RStringFormat(mEngine, "PROPERTY_LOADER_STEP_TYPE", "GROUP_NAME_EMPTY");
                TSMessageBox.Show(mEngine, this, newGroupNameEmpty, caption1, MessageBoxButtons.OK, MessageBoxIcon.Error);
                mGroupListView.Items[groupIndex].BeginEdit();
            }
            // Cancel the label edit action and prompt message if label duplicate
            // The comparison ignores case
            else
            {
                for (int i =  mGroupListView.Items.Count , i1 =  0; i1 <i; i1++)
                {
                    if (i1 != groupIndex && MiscUtil.StringEqualsIgnoreCase(e.Label, mGroupListView.Items[i1].Text))
                    {
                        e.CancelEdit = true;
                        string caption = MiscUtil.RString(mEngine, "PROPERTY_LOADER_STEP_TYPE", "ERROR");
                        string newGroupNameDuplicate = MiscUtil.RStringFormat(mEngine, "PROPERTY_LOADER_STEP_TYPE", "GROUP_NAME_NOT_UNIQUE", e.Label);
                        TSMessageBox.Show(mEngine, this, newGroupNameDuplicate, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        mGroupListView.Items[groupIndex].BeginEdit();
                        break;
                    }
                }
            }
            if (!e.CancelEdit)
            {
                string
                    oldGroupName = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails[mGroupListView.SelectedIndices[0]].GroupName;
                mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.Rename(mGroupListView.SelectedIndices[0], e.Label);
                // If user give group name "Expressions" (case-insensitive), change its GroupId to "Expressions" to differentiate from VariablesView names.
                // If user change group name which "Expressions" back to other, change its GroupId to Guid to differentiate from VariablesView names.
                // Noticed here, if user change "EXPRESSIONS" to "expressions", we make its GroupId = Expressions too.
                if (MiscUtil.StringEqualsIgnoreCase(e.Label, "Expressions"))
                {
                    mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails[mGroupListView.SelectedIndices[0]].GroupId = "Expressions";
                }
                else
                {
                    if (MiscUtil.StringEqualsIgnoreCase(oldGroupName, "Expressions"))// This check prevents an identity change when the name changes case. 
                    {
                        mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails[mGroupListView.SelectedIndices[0]].GroupId = System.Guid.NewGuid().ToString();
                    }
                }
                UpdateGroupList(false);
                mGroupListView.Items[groupIndex].Selected = true;
            }
        }

        /// <summary>
        /// Commit group description on user input.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mDescriptionTextBox_CommittedValue(object sender, System.EventArgs e)
        {
            for (int i =  mGroupListView.SelectedIndices.Count , i1 = 0; i1 < i; i1++)
            {
                mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails[mGroupListView.SelectedIndices[i1]].GroupDescription = mDescriptionTextBox.Text;
            }
        }


        /// <summary>
        /// Fill sequence documents combobox with all the sequence documents in the current sequence file.
        /// </summary>
        private void FillSequenceComboBox()
        {
            SequenceFile mSequenceFile = mPropertySelector.VariablesViewControl.mCache.SequenceFile;
            int index = 0;
            
            // Remove all of its items
            mSpecifySequenceExpression.Items.Clear();

            // Add all the sequence documents.
            for (int i = mSequenceFile.NumSequences - 1; i >= 0; i--)
            {
                Sequence sequence =  mSequenceFile.GetSequence(i);
                mSpecifySequenceExpression.Items.InsertItem(index, new TSComboBoxItem(sequence.Name, "\"" + sequence.Name + "\"", -1));
            }

            // Add the predefined Sequence scope "Current Sequence"
            mSpecifySequenceExpression.Items.InsertItem(index, new TSComboBoxItem("<Current Sequence>", "\"<Current Sequence>\"", -1));

            // Add the predefined Sequence scope "All Sequences"
            mSpecifySequenceExpression.Items.InsertItem(index, new TSComboBoxItem("<All Sequences>", "\"<All Sequences>\"", -1));

            mSpecifySequenceExpression.DisplayString = "<All Sequences>";
        }
        
        /// <summary>
        /// Set the current operation sequence on user selection event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mSpecifySequenceExpression_CommittedValue(object sender, EventArgs e)
        {
            string fullString = mSpecifySequenceExpression.Text;
            mPropertySelector.CurrentSequence = fullString;
        }

        /// <summary>
        /// KeyDown event handler of group list view.
        /// If pressing func key "F2" while "mGroupListView" has one and only one group selected, change the selected group into edit mode.
        /// If pressing func key "Delete" while "mGroupListView" has one and only one group selected, remove the selected group.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mGroupListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2 && mGroupListView.SelectedItems.Count == 1)
            {
                mGroupListView.SelectedItems[0].BeginEdit(); 
            }
            if (e.KeyCode == Keys.Delete && mGroupListView.Items.Count > 1 && mGroupListView.SelectedItems.Count == 1)
            {
                RemoveSelectedGroup();
            }
        }

        /// <summary>
        /// Add group when click the AddGroup menu item in the context menu
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mAddGroupContextMenuItem_Click(object sender, EventArgs e)
        {
            AddNewGroup();
        }

        /// <summary>
        /// Remove group when click the RemoveGroup menu item in the context menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mRemoveGroupContextMenuItem_Click(object sender, EventArgs e)
        {
            RemoveSelectedGroup();
        }

        /// <summary>
        /// rename group if user click rename on context menu.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mRenameGroupContextMenuItem_Click(object sender, EventArgs e)
        {
            if (mGroupListView.SelectedItems.Count == 1)
            {
                mGroupListView.SelectedItems[0].BeginEdit(); 
            }
        }


        /// <summary>
        /// Handle group context menu opening event.
        /// If user select one group, then remove menu item and rename menu item is availalbe, else they should be disabled.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mGroupContextMenu_Opening(object sender, CancelEventArgs e)
        {
            if (mGroupListView.SelectedIndices.Count == 1)
            {
                if (mGroupListView.Items.Count <= 1)
                {
                    mRemoveGroupContextMenuItem.Enabled = false;
                }
                else
                {
                    mRemoveGroupContextMenuItem.Enabled = true;
                }
                mAddGroupContextMenuItem.Enabled = true;
                mRenameGroupContextMenuItem.Enabled = true;
            }
            else if (mGroupListView.SelectedIndices.Count > 1)
            {
                mAddGroupContextMenuItem.Enabled = false;
                mRenameGroupContextMenuItem.Enabled = false;
                mRemoveGroupContextMenuItem.Enabled = false;
            }
            else
            {
                mAddGroupContextMenuItem.Enabled = true;
                mRenameGroupContextMenuItem.Enabled = false;
                mRemoveGroupContextMenuItem.Enabled = false;
            }
        }

        #region Variables
        private ContextMenuStrip mGroupContextMenu;
        private ToolStripMenuItem mAddGroupContextMenuItem;
        private ToolStripMenuItem mRemoveGroupContextMenuItem;
        private ToolStripMenuItem mRenameGroupContextMenuItem;
        private GroupBox mPropertyLoaderGroupsGroupBox;
        #endregion
    }
}
