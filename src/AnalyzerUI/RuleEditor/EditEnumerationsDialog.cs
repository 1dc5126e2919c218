/*
 * A modal form for editing a list of enumeration wrappers: the user can add, remove and rename
 * enumerations, and open a child dialog to edit one enumeration's items. Initialize must be called
 * first. It keeps the list returned by the wrapper's Items, and every later action changes that
 * list. Each action changes the list first, then RefreshListView rebuilds the list view from it,
 * and EnableButtons updates the buttons last. The view's row order always matches the list, so a
 * row index can be used directly as a list index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace AnalyzerUI.RuleEditor
{
    internal class EditEnumerationsDialog : Form
    {
        public EditEnumerationsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the enumerations in the list view and selects the first one when there is any.
        /// </summary>
        public void Initialize(RuleSettingEnumerationsWrapper enumerations)
        {
            ResizeListViewColumn();
            mEditedEnumerations = enumerations.Items;
            RefreshListView();
            if (mEditedEnumerations.Count > 0)
                SelectIndex(0);
            EnableButtons();
            Utilities.LocalizeStrings(this, "ANALYZER_EDIT_ENUMERATIONS_DIALOG");
        }

        /// <summary>
        /// Remove and Edit act on the selected row, so they are enabled only while a row is
        /// selected. Add is always enabled.
        /// </summary>
        void EnableButtons()
        {
            mRemoveEnumButton.Enabled = mEnumListView.SelectedIndices.Count > 0;
            mEditEnumButton.Enabled = mEnumListView.SelectedIndices.Count > 0;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResizeListViewColumn();
        }

        /// <summary>
        /// The view shows no header and has one column, so that column is stretched to the view's
        /// inner width.
        /// </summary>
        void ResizeListViewColumn()
        {
            mEnumListView.Columns[0].Width = mEnumListView.DisplayRectangle.Width;
        }

        /// <summary>
        /// The selection is read before Clear and restored only if that index still exists in the
        /// rebuilt view.
        /// </summary>
        void RefreshListView()
        {
            int selectedIndex = SelectedEnumIndex;
            mEnumListView.Items.Clear();
            foreach (RuleSettingEnumerationWrapper enumeration in mEditedEnumerations)
                mEnumListView.Items.Add(enumeration.Name);
            if ((selectedIndex >= 0) && (selectedIndex < mEnumListView.Items.Count))
                SelectIndex(selectedIndex);
        }

        /// <summary>
        /// Returns -1 when nothing is selected. MultiSelect is false, so at most one index is
        /// selected.
        /// </summary>
        int SelectedEnumIndex
        {
            get
            {
                return mEnumListView.SelectedIndices.Count > 0 ? mEnumListView.SelectedIndices[0] : -1;
            }
        }

        void SelectIndex(int index)
        {
            mEnumListView.Items[index].Selected = true;
        }

        /// <summary>
        /// Names are compared without regard to case, matching the duplicate check used for
        /// renames.
        /// </summary>
        bool EnumerationsContainsName(string enumName)
        {
            bool enumAlreadyExists = false;
            foreach (RuleSettingEnumerationWrapper enumeration in mEditedEnumerations)
                if (MiscUtil.StringEqualsIgnoreCase(enumeration.Name, enumName))
                {
                    enumAlreadyExists = true;
                    break;
                }
            return enumAlreadyExists;
        }

        /// <summary>
        /// Starts from the localized base name and appends suffixes built from next = 1, 2, and so
        /// on, until no existing name matches case-insensitively.
        /// </summary>
        private void mAddEnumButton_Click(object sender, EventArgs e)
        {
            string baseEnumName = Utilities.LocalizeString("ENUM_NEW_NAME", "ANALYZER_EDIT_ENUMERATIONS_DIALOG");
            string newEnumName = baseEnumName;
            int next = 1;
            while(EnumerationsContainsName(newEnumName))
            {
                newEnumName = baseEnumName + MiscUtil.IntToString(next, true);
                ++next;
            }
            mEditedEnumerations.Add(new RuleSettingEnumerationWrapper(newEnumName));
            RefreshListView();
            // The new enumeration was appended, so it is the last row.
            SelectIndex(mEditedEnumerations.Count - 1);
            EnableButtons();
        }

        /// <summary>
        /// Used by both the Remove button and the Delete key. Nothing happens when no row is
        /// selected.
        /// </summary>
        void DoRemoveButton()
        {
            int selectedIndex = SelectedEnumIndex;
            if (selectedIndex >= 0)
            {
                mEditedEnumerations.RemoveAt(selectedIndex);
                RefreshListView();
                if (mEditedEnumerations.Count > 0)
                {
                    // If the last row was removed, the selection moves back one row. For example,
                    // removing index 2 of 3 selects index 1; removing index 0 of 3 keeps index 0.
                    if (selectedIndex >= mEditedEnumerations.Count)
                        selectedIndex = mEditedEnumerations.Count - 1;
                    SelectIndex(selectedIndex);
                }
                EnableButtons();
            }
        }

        private void mRemoveEnumButton_Click(object sender, EventArgs e)
        {
            DoRemoveButton();
        }

        private void mEditEnumButton_Click(object sender, EventArgs e)
        {
            int selectedIndex = SelectedEnumIndex;
            if (selectedIndex >= 0)
            {
                // The child dialog edits a clone, so cancelling it leaves the stored enumeration
                // unchanged. The clone replaces the original only when the result is OK.
                using(EditEnumerationItemsDialog dlg = new EditEnumerationItemsDialog())
                {
                    RuleSettingEnumerationWrapper enumWrapperClone = mEditedEnumerations[selectedIndex].Clone();
                    dlg.Initialize(enumWrapperClone);
                    if (dlg.ShowDialog() == DialogResult.OK)
                        mEditedEnumerations[selectedIndex] = enumWrapperClone;
                }
                RefreshListView();
            }
        }

        /// <summary>
        /// A null label means the edit ended with no change.
        /// </summary>
        private void mEnumListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            if (e.Label != null)
            {
                string trimmedLabel = e.Label.Trim();
                if (trimmedLabel.Length == 0)
                {
                    Utilities.ShowWarningMessageBox("BLANK_ENUM_NAME_MESSAGE", "ANALYZER_EDIT_ENUMERATIONS_DIALOG");
                    e.CancelEdit = true;
                }
                else
                {
                    // Row e.Item is skipped, so an enumeration may be renamed to a different
                    // casing of its own name.
                    for (int i = 0; i < mEditedEnumerations.Count; ++i)
                        if ((i != e.Item) && MiscUtil.StringEqualsIgnoreCase(mEditedEnumerations[i].Name, trimmedLabel))
                        {
                            Utilities.ShowWarningMessageBox("DUPLICATE_ENUM_NAME_MESSAGE", "ANALYZER_EDIT_ENUMERATIONS_DIALOG");
                            e.CancelEdit = true;
                            break;
                        }
                }
                // Setting CancelEdit makes the view keep its old text, so the list is left
                // unchanged as well.
                if (!e.CancelEdit)
                    mEditedEnumerations[e.Item].Name = e.Label;
            }
        }

        private void mEnumListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
                DoRemoveButton();
        }

        private void EditEnumerationsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Utilities.DisplayHelpTopic(TSHelpManager.HelpIDs.AnalyzerEditEnumerationsDialogHelpId);
        }

        private void mEnumListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        /// <summary>
        /// Row i of mEnumListView shows element i of this list.
        /// </summary>
        IList<RuleSettingEnumerationWrapper> mEditedEnumerations;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The Text values are resource keys, which Initialize passes to
        /// Utilities.LocalizeStrings.
        /// </summary>
        private void InitializeComponent()
        {
            label1 = new Label();
            mEnumListView = new ListView();
            mColumnHeader = new ColumnHeader();
            mAddEnumButton = new Button();
            mRemoveEnumButton = new Button();
            mEditEnumButton = new Button();
            mCancelButton = new Button();
            mOKButton = new Button();
            SuspendLayout();
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Location = new Point(12, 9);
            label1.Name = "label1";
            label1.Size = new Size(133, 13);
            label1.TabIndex = 0;
            label1.Text = "ENUMERATIONS_LABEL";
            //
            // mEnumListView
            //
            mEnumListView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            mEnumListView.Columns.AddRange(new ColumnHeader[] { mColumnHeader });
            mEnumListView.HeaderStyle = ColumnHeaderStyle.None;
            mEnumListView.HideSelection = false;
            mEnumListView.LabelEdit = true;
            mEnumListView.Location = new Point(12, 25);
            mEnumListView.MultiSelect = false;
            mEnumListView.Name = "mEnumListView";
            mEnumListView.Size = new Size(187, 190);
            mEnumListView.TabIndex = 1;
            mEnumListView.UseCompatibleStateImageBehavior = false;
            mEnumListView.View = View.Details;
            mEnumListView.AfterLabelEdit += new LabelEditEventHandler(mEnumListView_AfterLabelEdit);
            mEnumListView.SelectedIndexChanged += new EventHandler(mEnumListView_SelectedIndexChanged);
            mEnumListView.KeyDown += new KeyEventHandler(mEnumListView_KeyDown);
            //
            // mAddEnumButton
            //
            mAddEnumButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            mAddEnumButton.Location = new Point(205, 25);
            mAddEnumButton.Name = "mAddEnumButton";
            mAddEnumButton.Size = new Size(75, 23);
            mAddEnumButton.TabIndex = 2;
            mAddEnumButton.Text = "ADD_BUTTON";
            mAddEnumButton.UseVisualStyleBackColor = true;
            mAddEnumButton.Click += new EventHandler(mAddEnumButton_Click);
            //
            // mRemoveEnumButton
            //
            mRemoveEnumButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            mRemoveEnumButton.Location = new Point(205, 54);
            mRemoveEnumButton.Name = "mRemoveEnumButton";
            mRemoveEnumButton.Size = new Size(75, 23);
            mRemoveEnumButton.TabIndex = 3;
            mRemoveEnumButton.Text = "REMOVE_BUTTON";
            mRemoveEnumButton.UseVisualStyleBackColor = true;
            mRemoveEnumButton.Click += new EventHandler(mRemoveEnumButton_Click);
            //
            // mEditEnumButton
            //
            mEditEnumButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            mEditEnumButton.Location = new Point(205, 83);
            mEditEnumButton.Name = "mEditEnumButton";
            mEditEnumButton.Size = new Size(75, 23);
            mEditEnumButton.TabIndex = 4;
            mEditEnumButton.Text = "EDIT_ITEMS_BUTTON";
            mEditEnumButton.UseVisualStyleBackColor = true;
            mEditEnumButton.Click += new EventHandler(mEditEnumButton_Click);
            //
            // mCancelButton
            //
            mCancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            mCancelButton.DialogResult = DialogResult.Cancel;
            mCancelButton.Location = new Point(205, 231);
            mCancelButton.Name = "mCancelButton";
            mCancelButton.Size = new Size(75, 23);
            mCancelButton.TabIndex = 5;
            mCancelButton.Text = "CANCEL_BUTTON";
            mCancelButton.UseVisualStyleBackColor = true;
            //
            // mOKButton
            //
            mOKButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            mOKButton.DialogResult = DialogResult.OK;
            mOKButton.Location = new Point(124, 231);
            mOKButton.Name = "mOKButton";
            mOKButton.Size = new Size(75, 23);
            mOKButton.TabIndex = 6;
            mOKButton.Text = "OK_BUTTON";
            mOKButton.UseVisualStyleBackColor = true;
            //
            // EditEnumerationsDialog
            //
            AcceptButton = mOKButton;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            CancelButton = mCancelButton;
            ClientSize = new Size(292, 266);
            Controls.Add(mOKButton);
            Controls.Add(mCancelButton);
            Controls.Add(mEditEnumButton);
            Controls.Add(mRemoveEnumButton);
            Controls.Add(mAddEnumButton);
            Controls.Add(mEnumListView);
            Controls.Add(label1);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(300, 300);
            Name = "EditEnumerationsDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "EDIT_ENUMERATIONS_DIALOG_TITLE";
            HelpRequested += new HelpEventHandler(EditEnumerationsDialog_HelpRequested);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Disposed in Dispose when it is not null.
        /// </summary>
        private IContainer components;
        private Label label1;
        private ListView mEnumListView;
        private Button mAddEnumButton;
        private Button mRemoveEnumButton;
        private Button mEditEnumButton;
        private Button mCancelButton;
        private Button mOKButton;
        private ColumnHeader mColumnHeader;
    }
}
