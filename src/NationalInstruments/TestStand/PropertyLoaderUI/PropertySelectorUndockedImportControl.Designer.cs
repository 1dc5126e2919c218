using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;


namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    partial class PropertySelectorUndockedImportControl
    {
        private SplitContainer mSplitContainer;
        private ListView_ItemAlwaysSelected mGroupListView;
        private TSLabel mSelectedSequenceLabel;

        // The SequenceContext that is passed into the PropertySelector editor.  It may be a mock context so it can only be used
        // as an aid for determining where properties come from.  It should never be used as an argument to any API call.
        // That context is in variable mPropertySelector.VariablesViewControl.mCache.SequenceContext
        private SequenceContext mSequenceContext;

        private System.ComponentModel.IContainer components;
        private ImageList mCheckedImageList;
        private TSExprTextBox mSpecifySequenceExpression;
        private TSLabel mDescriptionLabel;
        private TSTextBox mDescriptionTextBox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer mDescriptionTextBoxContainer;
        private TSComboBox mSequenceCombobox;
        private GroupBox mPropertyLoaderGroupsGroupBox;
        private Label mPreconditionLabel;
        private TSExprTextBox mPreconditionExprTextBox;
        private PropertySelector mPropertySelector;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySelectorUndockedImportControl));
            this.mSplitContainer = new System.Windows.Forms.SplitContainer();
            this.mPropertyLoaderGroupsGroupBox = new System.Windows.Forms.GroupBox();
            this.mPreconditionLabel = new System.Windows.Forms.Label();
            this.mGroupListView = new NationalInstruments.TestStand.PropertyLoaderUI.ListView_ItemAlwaysSelected();
            this.mCheckedImageList = new System.Windows.Forms.ImageList(this.components);
            this.mSequenceCombobox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mSpecifySequenceExpression = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
            this.mSelectedSequenceLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mPreconditionExprTextBox = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
            this.mDescriptionTextBox = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBox();
            this.mDescriptionTextBoxContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer();
            this.mDescriptionLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mPropertySelector = new NationalInstruments.TestStand.PropertyLoaderUI.PropertySelector();
            ((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).BeginInit();
            this.mSplitContainer.Panel1.SuspendLayout();
            this.mSplitContainer.Panel2.SuspendLayout();
            this.mSplitContainer.SuspendLayout();
            this.mPropertyLoaderGroupsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mSequenceCombobox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mSpecifySequenceExpression)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPreconditionExprTextBox)).BeginInit();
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
            this.mSplitContainer.Panel1.Controls.Add(this.mSequenceCombobox);
            this.mSplitContainer.Panel1.Controls.Add(this.mSpecifySequenceExpression);
            this.mSplitContainer.Panel1.Controls.Add(this.mSelectedSequenceLabel);
            this.mSplitContainer.Panel1.Controls.Add(this.mPropertyLoaderGroupsGroupBox);
            // 
            // mSplitContainer.Panel2
            // 
            this.mSplitContainer.Panel2.Controls.Add(this.mPropertySelector);
            this.mSplitContainer.Size = new System.Drawing.Size(855, 474);
            this.mSplitContainer.SplitterDistance = 235;
            this.mSplitContainer.TabIndex = 0;
            // 
            // mPropertyLoaderGroupsGroupBox
            // 
            this.mPropertyLoaderGroupsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPropertyLoaderGroupsGroupBox.Controls.Add(this.mPreconditionLabel);
            this.mPropertyLoaderGroupsGroupBox.Controls.Add(this.mPreconditionExprTextBox);
            this.mPropertyLoaderGroupsGroupBox.Controls.Add(this.mDescriptionTextBoxContainer);
            this.mPropertyLoaderGroupsGroupBox.Controls.Add(this.mDescriptionLabel);
            this.mPropertyLoaderGroupsGroupBox.Controls.Add(this.mGroupListView);
            this.mPropertyLoaderGroupsGroupBox.Location = new System.Drawing.Point(7, 61);
            this.mPropertyLoaderGroupsGroupBox.Name = "mPropertyLoaderGroupsGroupBox";
            this.mPropertyLoaderGroupsGroupBox.Size = new System.Drawing.Size(221, 402);
            this.mPropertyLoaderGroupsGroupBox.TabIndex = 8;
            this.mPropertyLoaderGroupsGroupBox.TabStop = false;
            this.mPropertyLoaderGroupsGroupBox.Text = "Property Loader Groups";
            // 
            // mPreconditionLabel
            // 
            this.mPreconditionLabel.AutoSize = true;
            this.mPreconditionLabel.Location = new System.Drawing.Point(6, 226);
            this.mPreconditionLabel.Name = "mPreconditionLabel";
            this.mPreconditionLabel.Size = new System.Drawing.Size(66, 13);
            this.mPreconditionLabel.TabIndex = 1;
            this.mPreconditionLabel.Text = "Precondition";
            // 
            // mGroupListView
            // 
            this.mGroupListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mGroupListView.HideSelection = false;
            this.mGroupListView.Location = new System.Drawing.Point(9, 19);
            this.mGroupListView.MultiSelect = false;
            this.mGroupListView.Name = "mGroupListView";
            this.mGroupListView.Size = new System.Drawing.Size(203, 207);
            this.mGroupListView.TabIndex = 0;
            this.mGroupListView.UseCompatibleStateImageBehavior = false;
            this.mGroupListView.View = System.Windows.Forms.View.Details;
            this.mGroupListView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(mGroupListView_ColumnClick);
            this.mGroupListView.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(mGroupListView_DrawColumnHeader);
            this.mGroupListView.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(mGroupListView_DrawItem);
            this.mGroupListView.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(mGroupListView_DrawSubItem);
            this.mGroupListView.SelectedIndexChanged += new System.EventHandler(mGroupListView_SelectedIndexChanged);
            this.mGroupListView.KeyDown += new System.Windows.Forms.KeyEventHandler(mGroupListView_KeyDown);
            this.mGroupListView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.mGroupListView_MouseClick);
            // 
            // mCheckedImageList
            // 
            this.mCheckedImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.mCheckedImageList.ImageSize = new System.Drawing.Size(16, 16);
            this.mCheckedImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // mSequenceCombobox
            // 
            this.mSequenceCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSequenceCombobox.CommandDescription = "CHANGE_SEQUENCE";
            this.mSequenceCombobox.HighlightNonDefaultValues = false;
            this.mSequenceCombobox.Location = new System.Drawing.Point(4, 36);
            this.mSequenceCombobox.Name = "mSequenceCombobox";
            this.mSequenceCombobox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mSequenceCombobox.OcxState")));
            this.mSequenceCombobox.Size = new System.Drawing.Size(225, 19);
            this.mSequenceCombobox.TabIndex = 2;
            this.mSequenceCombobox.CommittedValue += new System.EventHandler(this.mSequenceCombobox_CommittedValue);
            // 
            // mSpecifySequenceExpression
            // 
            this.mSpecifySequenceExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSpecifySequenceExpression.DisplayString = "";
            this.mSpecifySequenceExpression.Location = new System.Drawing.Point(4, 28);
            this.mSpecifySequenceExpression.Name = "mSpecifySequenceExpression";
            this.mSpecifySequenceExpression.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mSpecifySequenceExpression.OcxState")));
            this.mSpecifySequenceExpression.Size = new System.Drawing.Size(225, 19);
            this.mSpecifySequenceExpression.TabIndex = 1;
            this.mSpecifySequenceExpression.CommittedValue += new System.EventHandler(this.mSpecifySequenceExpression_CommittedValue);
            // 
            // mSelectedSequenceLabel
            // 
            this.mSelectedSequenceLabel.Location = new System.Drawing.Point(4, 7);
            this.mSelectedSequenceLabel.Name = "mSelectedSequenceLabel";
            this.mSelectedSequenceLabel.Size = new System.Drawing.Size(101, 13);
            this.mSelectedSequenceLabel.TabIndex = 0;
            this.mSelectedSequenceLabel.Text = "Selected Sequence";
            // 
            // mPreconditionExprTextBox
            // 
            this.mPreconditionExprTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPreconditionExprTextBox.DisplayString = "";
            this.mPreconditionExprTextBox.Location = new System.Drawing.Point(9, 242);
            this.mPreconditionExprTextBox.Name = "mPreconditionExprTextBox";
            this.mPreconditionExprTextBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mPreconditionExprTextBox.OcxState")));
            this.mPreconditionExprTextBox.Size = new System.Drawing.Size(203, 48);
            this.mPreconditionExprTextBox.TabIndex = 2;
            this.mPreconditionExprTextBox.CommittedValue += new System.EventHandler(this.mPreconditionExprTextBox_CommittedValue);
            // 
            // mDescriptionTextBox
            // 
            this.mDescriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mDescriptionTextBox.DisplayString = "";
            this.mDescriptionTextBox.Location = new System.Drawing.Point(9, 322);
            this.mDescriptionTextBox.MaxLength = 0;
            this.mDescriptionTextBox.Multiline = true;
            this.mDescriptionTextBox.Name = "mDescriptionTextBox";
            this.mDescriptionTextBox.ReadOnly = true;
            this.mDescriptionTextBox.Size = new System.Drawing.Size(203, 74);
            this.mDescriptionTextBox.TabIndex = 4;
            // 
            // mDescriptionTextBoxContainer
            // 
            this.mDescriptionTextBoxContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mDescriptionTextBoxContainer.Location = new System.Drawing.Point(9, 322);
            this.mDescriptionTextBoxContainer.Name = "mDescriptionTextBoxContainer";
            this.mDescriptionTextBoxContainer.Size = new System.Drawing.Size(203, 74);
            this.mDescriptionTextBoxContainer.TabIndex = 4;
            this.mDescriptionTextBoxContainer.ChildControl = mDescriptionTextBox;
            // 
            // mDescriptionLabel
            // 
            this.mDescriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mDescriptionLabel.Location = new System.Drawing.Point(6, 304);
            this.mDescriptionLabel.Name = "mDescriptionLabel";
            this.mDescriptionLabel.Size = new System.Drawing.Size(60, 13);
            this.mDescriptionLabel.TabIndex = 3;
            this.mDescriptionLabel.Text = "Description";
            // 
            // mPropertySelector
            // 
            this.mPropertySelector.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.mPropertySelector.CurrentSequence = "\"<All Sequences>\"";
            this.mPropertySelector.CurrentSequenceLookup = "\"<All Sequences>\"";
            this.mPropertySelector.IsUsingTool = false;
            this.mPropertySelector.Location = new System.Drawing.Point(4, 7);
            this.mPropertySelector.Name = "mPropertySelector";
            this.mPropertySelector.PropertyLoaderSourceObject = null;
            this.mPropertySelector.PropertyLoaderStepId = null;
            this.mPropertySelector.ShouldCreateUndoItems = true;
            this.mPropertySelector.Size = new System.Drawing.Size(607, 466);
            this.mPropertySelector.TabIndex = 0;
            this.mPropertySelector.TargetSequenceFile = "";
            // 
            // PropertySelectorUndockedImportControl
            // 
            this.Controls.Add(this.mSplitContainer);
            this.Name = "PropertySelectorUndockedImportControl";
            this.Size = new System.Drawing.Size(855, 474);
            this.mSplitContainer.Panel1.ResumeLayout(false);
            this.mSplitContainer.Panel1.PerformLayout();
            this.mSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).EndInit();
            this.mSplitContainer.ResumeLayout(false);
            this.mPropertyLoaderGroupsGroupBox.ResumeLayout(false);
            this.mPropertyLoaderGroupsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mSequenceCombobox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mSpecifySequenceExpression)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPreconditionExprTextBox)).EndInit();
            this.ResumeLayout(false);
        }

        private void mGroupListView_MouseClick(object sender, MouseEventArgs e)
        {
            ListViewItem listViewItem = mGroupListView.GetItemAt(e.X, e.Y);
            ListViewHitTestInfo hitTestInfo = mGroupListView.HitTest(e.X, e.Y);

            using (new AutoWaitCursor())
            {
                //check mouse click location is on image.
                if (hitTestInfo.Location == ListViewHitTestLocations.Image)
                {
                    UpdateCheckStateForGroupListViewItem(listViewItem);
                }
            }
        }

        private void SetImageKey(ListViewItem item, CheckState checkState)
        {
            if (item.Tag.Equals(GroupEnabled))
            {
                switch (checkState)
                {
                    case CheckState.Checked:
                        item.ImageKey = Checked;
                        return;
                    case CheckState.Unchecked:
                        item.ImageKey = UnChecked;
                        return;
                    case CheckState.Indeterminate:
                        item.ImageKey = Partial;
                        return;
                    default:
                        return;
                }
            }
            mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.UpdateSelectionForGroup(item.Index, CheckState.Unchecked);
            item.ImageKey = UnChecked;
        }

        private void FillSequenceComboBox()
        {
            SequenceFile file = mPropertySelector.VariablesViewControl.mCache.SequenceFile;
            mSpecifySequenceExpression.ComboBoxItems.Clear();
            mSequenceCombobox.Items.Clear();

            int index = 0;
            mSequenceCombobox.Items.InsertItem(index, new TSComboBoxItem("<All Sequences>", "\"<All Sequences>\"", -1));
            mSpecifySequenceExpression.ComboBoxItems.Insert(index++, "\"<All Sequences>\"", "<All Sequences>", null);

            if ((mPropertySelector.mContext != null && file == mPropertySelector.mContext.SequenceFile) ||
                (mContext != null && file == mContext.SequenceFile))
            {
                mSequenceCombobox.Items.InsertItem(index, new TSComboBoxItem("<Current Sequence>", "\"<Current Sequence>\"", -1));
                mSpecifySequenceExpression.ComboBoxItems.Insert(index++, "\"<Current Sequence>\"", "<Current Sequence>", null);
            }

            if (file != null)
            {
                for (int i = 0; i < file.NumSequences; i++)
                {
                    NationalInstruments.TestStand.Interop.API.Sequence Sequence = file.GetSequence(i);
                    mSequenceCombobox.Items.InsertItem(index, new TSComboBoxItem(Sequence.Name, "\"" + Sequence.Name + "\"", -1));
                    mSpecifySequenceExpression.ComboBoxItems.Insert(index++, "\"" + Sequence.Name + "\"", Sequence.Name, null);
                }
            }

            mSequenceCombobox.Text = "\"<All Sequences>\"";
            mSpecifySequenceExpression.Text = "\"<All Sequences>\"";

        }

        private void mGroupListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (mGroupListView.SelectedIndices.Count > 0 && mGroupListView.Items.Count > mGroupListView.SelectedIndices[0])
            {
                mDescriptionTextBox.Text = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails[mGroupListView.SelectedIndices[0]].GroupDescription;
                mPreconditionExprTextBox.Text = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails[mGroupListView.SelectedIndices[0]].Precondition;
            }
        }

        private void mSpecifySequenceExpression_CommittedValue(object sender, EventArgs e)
        {
            SetSequenceExpression(mSpecifySequenceExpression.Text);
        }

        private void SetSequenceExpression(string text)
        {
            if (!text.Equals(string.Empty))
            {
                if (!mIsEditTime)
                {
                    mSequenceFilterExpression = StringUtility.EvaluateStringWithEmptyWhenError(text, this.mContext);
                }
                else
                {
                    mSequenceFilterExpression = text;
                }
            }
            else
            {
                mSequenceFilterExpression = "";
            }
            mPropertySelector.CurrentSequence = mSequenceFilterExpression;
            UpdateGroupList(false);
            mPropertySelector.RefreshVariablesView();
        }

        public void UnhookEvent()
        {
            mCache.PropertyChecked -= PropertyChecked;
        }

        private void mSequenceCombobox_CommittedValue(object sender, EventArgs e)
        {
            SetSequenceExpression(mSequenceCombobox.Text);
            if (SequenceChanged != null)
            {
                SequenceChanged(this, new SequenceChangedEventArgs(StringUtility.EscapeString(mSequenceCombobox.Text)));
            }
        }

        private void mGroupListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (Keys.Space == e.KeyCode)
            {
                using (new AutoWaitCursor())
                {
                    foreach (ListViewItem item in mGroupListView.SelectedItems)
                    {
                        UpdateCheckStateForGroupListViewItem(item);
                    }
                }
            }
        }

        private void UpdateCheckStateForGroupListViewItem(ListViewItem listViewItem)
        {
            if (listViewItem.Tag.Equals(GroupEnabled))
            {
                CheckState checkState = listViewItem.ImageKey == Checked ? CheckState.Unchecked : CheckState.Checked;
                SetImageKey(mGroupListView.Items[listViewItem.Index], checkState);
                mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.UpdateSelectionForGroup(listViewItem.Index, checkState);
                mPropertySelector.RaisePropertyCheckedEvent();
                if (mCache.SelectedFilter != FilterOptions.ShowAllProperties)
                {
                    mPropertySelector.RefreshPropertySelector(true, false);
                }
                mGroupListView.Refresh();
            }
        }

        private void mPreconditionExprTextBox_CommittedValue(object sender, EventArgs e)
        {
            foreach (ListViewItem item in mGroupListView.SelectedItems)
            {
                mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails[item.Index].Precondition = mPreconditionExprTextBox.Text;
            }
        }
    }
}
