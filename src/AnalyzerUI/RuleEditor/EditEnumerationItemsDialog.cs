/*
 * Dialog that edits the name and value items of one enumeration in a two-column property panel.
 * Initialize takes the enumeration's own item list; grid edits, Add, Remove and Delete all change
 * that list in place. A root data object reports the list's live count and creates a row object
 * per item on demand. Each row object formats its item's name and value for display and checks
 * every edit before writing it back. Removal goes through DragonUtilities, which calls back into
 * RemoveEnumerationItems and then reselects a row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using NationalInstruments.TestStand.Interop.API;
using DragonNet;
using NationalInstruments.TestStand.TSUtils;

namespace AnalyzerUI.RuleEditor
{

    public class EditEnumerationItemsDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// The same list object returned by the enumeration's Items property, not a copy.
        /// </summary>
        private IList<RuleSettingEnumerationItemWrapper> mEnumerationItems;

        private DragonUtilities mEnumDragonUtilities;

        private System.ComponentModel.IContainer components = null;
        private WndPropertyPanel mEnumDragon;
        private System.Windows.Forms.Button mOKButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Button mRemoveButton;
        private System.Windows.Forms.Button mAddButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox mEnumNameTextBox;
        private System.Windows.Forms.Label label2;

        /// <summary>
        /// Root of the panel. It has no columns of its own and serves as the parent of one row per
        /// enumeration item.
        /// </summary>
        private class EnumerationItemsDragonRootData : Data
        {
            private EditEnumerationItemsDialog mParentControl;

            public EnumerationItemsDragonRootData(EditEnumerationItemsDialog parentControl)
            {
                mParentControl = parentControl;
            }

            private IList<RuleSettingEnumerationItemWrapper> EnumerationItems
            {
                get
                {
                    return mParentControl.mEnumerationItems;
                }
            }

            /// <summary>
            /// Read live from the dialog's list, so after items are added or removed the panel sees
            /// the new count when its root is reassigned.
            /// </summary>
            public override int GetNumChildren()
            {
                return EnumerationItems.Count;
            }

            public override Data CreateChildData(int index)
            {
                return new EnumerationItemsDragonRowData(mParentControl, EnumerationItems[index]);
            }

            /// <summary>
            /// On-demand policy: row objects are made through CreateChildData as the panel asks for
            /// them, rather than all up front.
            /// </summary>
            public override PEChildCreatePolicy GetChildCreationPolicy()
            {
                return PEChildCreatePolicy.CC_POLICY_ONDEMAND;
            }

            public override void MessageItem(ref TIWMsg msg)
            {
            }
        }

        /// <summary>
        /// Leaf row bound to one item wrapper. Writes go straight into that wrapper, which is an
        /// element of the dialog's list.
        /// </summary>
        private class EnumerationItemsDragonRowData : Data
        {
            private EditEnumerationItemsDialog mParentControl;

            private RuleSettingEnumerationItemWrapper mEnumerationItem;

            public EnumerationItemsDragonRowData(EditEnumerationItemsDialog parentControl, RuleSettingEnumerationItemWrapper enumerationItem)
            {
                mParentControl = parentControl;
                mEnumerationItem = enumerationItem;
            }

            public override int GetNumChildren()
            {
                return 0;
            }

            public override Data CreateChildData(int num)
            {
                return null;
            }

            /// <summary>
            /// Only the name and value columns forward messages to the text editor sink. Any other
            /// column id is ignored.
            /// </summary>
            public override void MessageItem(ref TIWMsg msg)
            {
                switch (msg.ColumnID)
                {
                    case EnumDragonColumn.Name:
                    case EnumDragonColumn.Value:
                    {
                        TextInputWindow.GetSink().Message(ref msg);
                        break;
                    }
                }
            }  

            public override InputWindow CreateInputWindow(TIWCreate createStruct)
            {
                // The first editor argument is true only for the name column. Both columns get a
                // TextInputWindow.
                bool isNameColumn = (createStruct.ColumnID == EnumDragonColumn.Name);
                return new TextInputWindow(createStruct, new TIWEditorArgs(isNameColumn, false));
            }

            /// <summary>
            /// Unknown column ids yield an empty string. Values are formatted with NumberConverter.
            /// </summary>
            public override string GetStringValue(TIWValueArgs args)
            {
                string s = "";
                switch (args.ColumnID)
                {
                    case EnumDragonColumn.Name:
                    {
                        s = mEnumerationItem.Name;
                        break;
                    }
                    case EnumDragonColumn.Value:
                    {
                        s = Utilities.NumberConverter.NumberToString(mEnumerationItem.Value, true);
                        break;
                    }
                }
                return s;
            }

            private bool EnumerationItemsContainsName(string enumerationItemName)
            {
                return mParentControl.EnumerationItemsContainsName(enumerationItemName);
            }

            /// <summary>
            /// Trims the input, then checks it by column. A false return rejects the edit and
            /// leaves the item unchanged; any other column id returns true and changes nothing.
            /// </summary>
            public override bool SetStringValue(TIWValueArgs args, string stringValue)
            {
                bool ret = true;
                stringValue = stringValue.Trim();
                switch (args.ColumnID)
                {
                    case EnumDragonColumn.Name:
                        {
                            if(stringValue.Length == 0)
                            {
                                Utilities.ShowWarningMessageBox("BLANK_ENUM_ITEM_NAME_MESSAGE", "ANALYZER_EDIT_ENUMERATION_ITEMS_DIALOG");
                                ret = false;
                            }
                            else if(!MiscUtil.StringEqualsIgnoreCase(stringValue, mEnumerationItem.Name) && EnumerationItemsContainsName(stringValue))
                            {
                                Utilities.ShowWarningMessageBox("DUPLICATE_ENUM_ITEM_NAME_MESSAGE", "ANALYZER_EDIT_ENUMERATION_ITEMS_DIALOG");
                                ret = false;
                            }
                            else
                            {
                                mEnumerationItem.Name = stringValue;
                            }
                            break;
                        }
                    case EnumDragonColumn.Value:
                        {
                            double doubleValue;
                            COMException exception;
                            // On a parse failure the converter's exception is shown and the value
                            // is kept.
                            if (Utilities.NumberConverter.StringToNumber(stringValue, out doubleValue, true, out exception))
                            {
                                mEnumerationItem.Value = doubleValue;
                            }
                            else
                            {
                                Utilities.DisplayException(exception);
                                ret = false;
                            }
                            break;
                        }
                }
                return ret;
            }
        }

        public EditEnumerationItemsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must be called after construction and before the dialog is shown. The list has to be
        /// stored before InitializeEnumDragon, because the root data and the first-row check both
        /// read it. The Remove button's state is set after that first selection.
        /// </summary>
        public void Initialize(RuleSettingEnumerationWrapper enumeration)
        {
            mEnumDragonUtilities = new DragonUtilities(mEnumDragon, new DragonUtilities.RemoveRowItemsDelegate(RemoveEnumerationItems));

            mEnumerationItems = enumeration.Items;
            mEnumNameTextBox.Text = enumeration.Name;

            InitializeEnumDragon();

            EnableRemoveButton();

            Utilities.LocalizeStrings(this, "ANALYZER_EDIT_ENUMERATION_ITEMS_DIALOG");
        }

        private void InitializeEnumDragon()
        {
            // The column ids passed here are the EnumDragonColumn constants that the row data
            // switches on.
            mEnumDragon.Columns.Add("ENUM_ITEM_NAME_COLUMN", 120, true, EnumDragonColumn.Name);
            mEnumDragon.Columns.Add("ENUM_ITEM_VALUE_COLUMN", 100, true, EnumDragonColumn.Value);

            mEnumDragon.RootObject = new EnumerationItemsDragonRootData(this);

            if (mEnumerationItems.Count > 0)
            {
                // Selecting row 0 when items exist makes the Remove button start enabled. An empty
                // list starts with no selection.
                mEnumDragonUtilities.SelectRow(0);
            }
        }

        /// <summary>
        /// Case-insensitive linear scan that stops at the first match.
        /// </summary>
        private bool EnumerationItemsContainsName(string enumerationItemName)
        {
            bool doesContain = false;
            foreach (RuleSettingEnumerationItemWrapper enumerationItem in mEnumerationItems)
            {
                if (MiscUtil.StringEqualsIgnoreCase(enumerationItemName, enumerationItem.Name))
                {
                    doesContain = true;
                    break;
                }
            }

            return doesContain;
        }

        /// <summary>
        /// Finds a free name by appending 1, 2 and so on to the localized base name until no item
        /// uses it, ignoring case. For example, if the base name and the base name with 1 both
        /// exist, the new item gets the base name with 2. The new item's value is the old item
        /// count, so with 3 items it gets 3.0 and becomes row 3, which is then selected.
        /// </summary>
        private void mAddButton_Click(object sender, System.EventArgs e)
        {
            string baseEnumerationName = Utilities.LocalizeString("ENUM_ITEM_NEW_NAME", "ANALYZER_EDIT_ENUMERATION_ITEMS_DIALOG");
            string newEnumerationName = baseEnumerationName;
            {
                int newNameSuffix = 1;
                while(EnumerationItemsContainsName(newEnumerationName))
                {
                    newEnumerationName = baseEnumerationName + MiscUtil.IntToString(newNameSuffix, true);
                    ++newNameSuffix;
                }
            }

            int newRowNumber = mEnumerationItems.Count;
            mEnumerationItems.Add(new RuleSettingEnumerationItemWrapper(newEnumerationName, (double)newRowNumber));
            mEnumDragonUtilities.RefreshDragonAndSelectRow(newRowNumber);
        }

        /// <summary>
        /// Walks backward so each RemoveAt leaves the indices still to be checked unchanged. For
        /// example, with selected rows {1, 3} out of 5, index 3 is removed before index 1.
        /// </summary>
        private void RemoveEnumerationItems(ICollection<int> selectedRows)
        {
            for (int i = mEnumerationItems.Count - 1; i >= 0; --i)
            {
                if (selectedRows.Contains(i))
                {
                    mEnumerationItems.RemoveAt(i);
                }
            }
        }

        private void mRemoveButton_Click(object sender, System.EventArgs e)
        {
            mEnumDragonUtilities.DoRemoveButton();
        }

		private void mEnumDragon_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The key is marked handled even when DoDeleteKey removes nothing because the panel is
			// read-only or nothing is selected.
			if(e.KeyCode == Keys.Delete)
			{
                mEnumDragonUtilities.DoDeleteKey();

				e.Handled = true;
			}
		}

        private void EditEnumerationItemsDialog_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            Utilities.DisplayHelpTopic(NationalInstruments.TestStand.TSUtils.TSHelpManager.HelpIDs.AnalyzerEditEnumerationItemsDialogHelpId);
        }

        private void mEnumDragon_SelectedRowChanged(object sender, SelectionChangedEventArgs e)
        {
            EnableRemoveButton();
        }

        private void EnableRemoveButton()
        {
            mRemoveButton.Enabled = mEnumDragon.SelectedRows.IsAnyRowSelected;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires the click, key, selection-change and help
        /// events. OK and Cancel close the dialog through their DialogResult values, and Enter and
        /// Escape map to them through AcceptButton and CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.mOKButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mRemoveButton = new System.Windows.Forms.Button();
            this.mAddButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.mEnumNameTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.mEnumDragon = new DragonNet.WndPropertyPanel();
            this.SuspendLayout();
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.mOKButton.Location = new System.Drawing.Point(219, 244);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 11;
            this.mOKButton.Text = "OK_BUTTON";
            this.mOKButton.UseVisualStyleBackColor = true;
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(300, 244);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 10;
            this.mCancelButton.Text = "CANCEL_BUTTON";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mRemoveButton
            // 
            this.mRemoveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemoveButton.Location = new System.Drawing.Point(300, 107);
            this.mRemoveButton.Name = "mRemoveButton";
            this.mRemoveButton.Size = new System.Drawing.Size(75, 23);
            this.mRemoveButton.TabIndex = 9;
            this.mRemoveButton.Text = "REMOVE_BUTTON";
            this.mRemoveButton.UseVisualStyleBackColor = true;
            this.mRemoveButton.Click += new System.EventHandler(this.mRemoveButton_Click);
            // 
            // mAddButton
            // 
            this.mAddButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mAddButton.Location = new System.Drawing.Point(300, 78);
            this.mAddButton.Name = "mAddButton";
            this.mAddButton.Size = new System.Drawing.Size(75, 23);
            this.mAddButton.TabIndex = 8;
            this.mAddButton.Text = "ADD_BUTTON";
            this.mAddButton.UseVisualStyleBackColor = true;
            this.mAddButton.Click += new System.EventHandler(this.mAddButton_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(115, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "ENUM_NAME_LABEL";
            // 
            // mEnumNameTextBox
            // 
            this.mEnumNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mEnumNameTextBox.Location = new System.Drawing.Point(12, 27);
            this.mEnumNameTextBox.Name = "mEnumNameTextBox";
            this.mEnumNameTextBox.ReadOnly = true;
            this.mEnumNameTextBox.Size = new System.Drawing.Size(282, 20);
            this.mEnumNameTextBox.TabIndex = 14;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 61);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(117, 13);
            this.label2.TabIndex = 15;
            this.label2.Text = "ENUM_ITEMS_LABEL";
            // 
            // mEnumDragon
            // 
            this.mEnumDragon.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mEnumDragon.BackColor = System.Drawing.SystemColors.Window;
            this.mEnumDragon.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mEnumDragon.Location = new System.Drawing.Point(12, 78);
            this.mEnumDragon.Name = "mEnumDragon";
            this.mEnumDragon.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mEnumDragon.Size = new System.Drawing.Size(282, 160);
            this.mEnumDragon.TabIndex = 12;
            this.mEnumDragon.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mEnumDragon_KeyDown);
            this.mEnumDragon.SelectedRowChanged += new DragonNet.SelectionChangeEventHandler(this.mEnumDragon_SelectedRowChanged);
            // 
            // EditEnumerationItemsDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(387, 279);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.mEnumNameTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.mEnumDragon);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mRemoveButton);
            this.Controls.Add(this.mAddButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(395, 313);
            this.Name = "EditEnumerationItemsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EDIT_ENUMERATION_ITEMS_DIALOG_TITLE";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EditEnumerationItemsDialog_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }


        /// <summary>
        /// Column ids shared by InitializeEnumDragon and the row data's switches.
        /// </summary>
        private static class EnumDragonColumn
        {
            public const int Name = 1;
            public const int Value = 2;
        }
    }
}
