/*
 * Edits one RuleModule in a modal Windows Forms dialog. Initialize loads the module's builtin
 * flag, its code module, its scope object kinds and adapters, its scope types and its scope
 * transitions into the controls. Clicking OK writes them back through ApplyChanges unless the
 * dialog is read-only. Three property panels show the scope: a check-box tree of object kinds
 * whose step row holds one child row per adapter, a list of types that ends in an editable insert
 * row, and a sorted list of transitions. Edits collect in dialog-held state (the types list, the
 * transitions list and each tree row's CheckState) and reach mRuleModule only in ApplyChanges.
 * Nested DragonNet.Data classes build each panel's rows on demand from that state, and the add
 * buttons pop up context menus whose handlers append to the lists and refresh the panel through
 * DragonUtilities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using TSUtils = NationalInstruments.TestStand.TSUtils;
using MiscUtil = NationalInstruments.TestStand.TSUtils.MiscUtil;


namespace AnalyzerUI.RuleEditor
{
    /// <summary>
    /// Callers construct the dialog, call Initialize, then show it. Every panel, handler and
    /// ApplyChanges path reads fields that Initialize fills, so showing the dialog without
    /// Initialize leaves them null.
    /// </summary>
    public class EditRuleModuleDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// The module being edited. Only ApplyChanges and the code it calls assign its properties.
        /// </summary>
        private RuleModule mRuleModule;
        /// <summary>
        /// When true, all editors and add/remove buttons are disabled and OK writes nothing back.
        /// </summary>
        private bool mReadOnly;
        /// <summary>
        /// The one context menu alive at a time, replaced by NewContextMenu each time an add button
        /// is clicked.
        /// </summary>
        private ContextMenu mContextMenu;

        /// <summary>
        /// Helpers that perform removal, selection and refresh on each panel, calling back into
        /// RemoveTransitions or RemoveTypes for the actual list edits.
        /// </summary>
        private DragonUtilities mTransitionsDragonUtilities;
        private DragonUtilities mTypesDragonUtilities;
        /// <summary>
        /// Working transitions, kept sorted by
        /// RuleModuleScopeTransitionsUtilities.SortTransitionsList. Row N of the transitions panel
        /// shows element N.
        /// </summary>
        private List<AnalysisTransition> mTransitionsList;
        /// <summary>
        /// Working types. Row N of the types panel shows element N, and the row after the last
        /// element is the insert row.
        /// </summary>
        private List<TypeData> mTypesList;

        /// <summary>
        /// The adapter rows under the step row, kept here so ApplyAdaptersFromRowData can read
        /// their check states without walking the tree.
        /// </summary>
        private AdapterKindDragonRowData[] mAdapterRowDataArray;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private System.Windows.Forms.Button mOKButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private DragonNet.WndPropertyPanel mObjectKindsDragon;
        private System.Windows.Forms.CheckBox mIsBuiltinCheckBox;
        private SpecifyModuleControl mSpecifyModuleControl;
        private System.Windows.Forms.GroupBox groupBox1;
        private DragonNet.WndPropertyPanel mTypesDragon;
        private DragonNet.WndPropertyPanel mTransitionsDragon;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mAddTypeButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mRemoveTypeButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mRemoveTransitionButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mAddTransitionButton;
        private System.Windows.Forms.Label label2;

        public EditRuleModuleDialog()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            // Keeps the user from shrinking the resizable dialog below a size that still fits the
            // three panels and the buttons.
            MinimumSize = new System.Drawing.Size(685, 426);
            base.OnLoad(e);
        }

        /// <summary>
        /// Fills every control from ruleModule. The order matters: the types and transitions lists
        /// must exist before EnableControls, because the button-enabling code reads the selection
        /// and TypesInsertionRow.
        /// </summary>
        public void Initialize(RuleModule ruleModule, bool readOnly)
        {
            mRuleModule = ruleModule;
            mReadOnly = readOnly;

            // The checkbox is hidden unless builtin editing is enabled, but it is still loaded and
            // written back, so a hidden box preserves the module's original IsBuiltin value.
            mIsBuiltinCheckBox.Visible = Utilities.EnableEditingBuiltinItems;

            mIsBuiltinCheckBox.Checked = mRuleModule.IsBuiltin;
            mSpecifyModuleControl.Initialize(ruleModule.Module, NationalInstruments.TestStand.Interop.SequenceAnalyzer.ModuleType.ModuleTypeCodeModule);

            InitializeObjectKindsDragon();
            InitializeTypesDragon();
            InitializeTransitionsDragon();
            EnableControls();
            InitializeButtons();

            // Control texts set in the designer are resource keys such as OK_BUTTON and
            // MODULE_TYPES_LABEL. This replaces them with strings looked up under ResourceString,
            // so it runs after all controls are set up.
            Utilities.LocalizeStrings(this, ResourceString);
        }

        /// <summary>
        /// Resource key shared by LocalizeStrings, LocalizeString and the button translator for
        /// every string this dialog shows.
        /// </summary>
        private static string ResourceString
        {
            get { return "ANALYZER_RULE_MODULE_DIALOG"; }
        }

        private static string LocalizeString(string text)
        {
            return Utilities.LocalizeString(text, ResourceString);
        }

        /// <summary>
        /// Makes the four add/remove buttons icon-only: the text is cleared, an icon is assigned,
        /// and the tooltip keys from the designer (such as ADD_TYPE_TOOLTIP) are translated through
        /// the dialog's translator.
        /// </summary>
        private void InitializeButtons()
        {
            // TransitionsDragon
            mAddTransitionButton.Text = "";
            mRemoveTransitionButton.Text = "";

            // TypesDragon
            mAddTypeButton.Text = "";
            mRemoveTypeButton.Text = "";

            mAddTransitionButton.Image = TSUtils.TSImages.ImageList.Images["NI_Analyzer\\AddItemFromList.ico"];
            mRemoveTransitionButton.Image = Utilities.GetImage("delete.ico");

            mAddTypeButton.Image = TSUtils.TSImages.ImageList.Images["NI_Analyzer\\AddItemFromList.ico"];
            mRemoveTypeButton.Image = Utilities.GetImage("delete.ico");

            var translator = Utilities.GetTranslator(ResourceString);
            mAddTypeButton.Translate(translator);
            mRemoveTypeButton.Translate(translator);
            mAddTransitionButton.Translate(translator);
            mRemoveTransitionButton.Translate(translator);
        }

        /// <summary>
        /// Applies mReadOnly to every editor, then sets the add/remove buttons, which also depend
        /// on the current selection.
        /// </summary>
        private void EnableControls()
        {
            mObjectKindsDragon.ReadOnly = mReadOnly;
            mTypesDragon.ReadOnly = mReadOnly;
            mTransitionsDragon.ReadOnly = mReadOnly;

            mSpecifyModuleControl.ReadOnly = mReadOnly;

            EnableTransitionsButtons();
            EnableTypesButtons();
        }

        /// <summary>
        /// Writes every part of the dialog back into mRuleModule. It is reached only from OK on a
        /// writable dialog, so Cancel or closing the dialog leaves the module's properties as they
        /// were.
        /// </summary>
        private void ApplyChanges()
        {
            mRuleModule.IsBuiltin = mIsBuiltinCheckBox.Checked;
            mSpecifyModuleControl.ApplyChanges(mRuleModule.Module);

            ApplyChangesToObjectKinds();
            ApplyChangesToTypes();
            ApplyChangesToTransitions();
        }

        /// <summary>
        /// Disposes the menu from the previous click before creating a new one, so repeated clicks
        /// don't pile up undisposed menus.
        /// </summary>
        private ContextMenu NewContextMenu()
        {
            if (mContextMenu != null)
            {
                mContextMenu.Dispose();
                mContextMenu = null;
            }
            mContextMenu = new ContextMenu();
            return mContextMenu;
        }

        /// <summary>
        /// Pops the menu up at the centre of the button in the button's own coordinates. For
        /// example, the 25x24 add buttons get the point (12, 12).
        /// </summary>
        private static void ShowContextMenu(ContextMenu menu, Control button)
        {
            var b = button.Bounds;
            var p = new System.Drawing.Point(b.Width / 2, b.Height / 2);
            menu.Show(button, p);
        }

        /// <summary>
        /// The designer gives this button DialogResult.OK, so the form closes after this handler
        /// whether or not changes were applied.
        /// </summary>
        private void mOKButton_Click(object sender, System.EventArgs e)
        {
            if (!mReadOnly)
                ApplyChanges();
        }

        private void EditRuleModuleDialog_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            Utilities.DisplayHelpTopic(TSUtils.TSHelpManager.HelpIDs.AnalyzerEditRuleModuleDialogHelpId);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases only the designer container. The base class then disposes the child
            // controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mOKButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.mIsBuiltinCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label2 = new System.Windows.Forms.Label();
            this.mRemoveTransitionButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mAddTransitionButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mRemoveTypeButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mAddTypeButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mTransitionsDragon = new DragonNet.WndPropertyPanel();
            this.mTypesDragon = new DragonNet.WndPropertyPanel();
            this.mSpecifyModuleControl = new SpecifyModuleControl();
            this.mObjectKindsDragon = new DragonNet.WndPropertyPanel();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(489, 401);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 10;
            this.mOKButton.Text = "OK_BUTTON";
            this.mOKButton.UseVisualStyleBackColor = true;
            this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(570, 401);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 11;
            this.mCancelButton.Text = "CANCEL_BUTTON";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 179);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(131, 13);
            this.label1.TabIndex = 34;
            this.label1.Text = "MODULE_KINDS_LABEL";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(449, 179);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(171, 13);
            this.label3.TabIndex = 38;
            this.label3.Text = "MODULE_TRANSITIONS_LABEL";
            // 
            // mIsBuiltinCheckBox
            // 
            this.mIsBuiltinCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mIsBuiltinCheckBox.AutoSize = true;
            this.mIsBuiltinCheckBox.Location = new System.Drawing.Point(12, 401);
            this.mIsBuiltinCheckBox.Name = "mIsBuiltinCheckBox";
            this.mIsBuiltinCheckBox.Size = new System.Drawing.Size(184, 17);
            this.mIsBuiltinCheckBox.TabIndex = 9;
            this.mIsBuiltinCheckBox.Text = "MODULE_BUILTIN_CHECKBOX";
            this.mIsBuiltinCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.mSpecifyModuleControl);
            this.groupBox1.Location = new System.Drawing.Point(12, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(653, 167);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "MODULE_GROUP_BOX";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(225, 179);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(133, 13);
            this.label2.TabIndex = 84;
            this.label2.Text = "MODULE_TYPES_LABEL";
            // 
            // mRemoveTransitionButton
            // 
            this.mRemoveTransitionButton.Location = new System.Drawing.Point(643, 225);
            this.mRemoveTransitionButton.Name = "mRemoveTransitionButton";
            this.mRemoveTransitionButton.Size = new System.Drawing.Size(25, 24);
            this.mRemoveTransitionButton.TabIndex = 8;
            this.mRemoveTransitionButton.ToolTipText = "REMOVE_TRANSTION_TOOLTIP";
            this.mRemoveTransitionButton.UseVisualStyleBackColor = true;
            this.mRemoveTransitionButton.Click += new System.EventHandler(this.mRemoveTransitionButton_Click);
            // 
            // mAddTransitionButton
            // 
            this.mAddTransitionButton.Location = new System.Drawing.Point(643, 195);
            this.mAddTransitionButton.Name = "mAddTransitionButton";
            this.mAddTransitionButton.Size = new System.Drawing.Size(25, 24);
            this.mAddTransitionButton.TabIndex = 7;
            this.mAddTransitionButton.ToolTipText = "ADD_TRANSITION_TOOLTIP";
            this.mAddTransitionButton.UseVisualStyleBackColor = true;
            this.mAddTransitionButton.Click += new System.EventHandler(this.mAddTransitionButton_Click);
            // 
            // mRemoveTypeButton
            // 
            this.mRemoveTypeButton.Location = new System.Drawing.Point(419, 225);
            this.mRemoveTypeButton.Name = "mRemoveTypeButton";
            this.mRemoveTypeButton.Size = new System.Drawing.Size(25, 24);
            this.mRemoveTypeButton.TabIndex = 5;
            this.mRemoveTypeButton.ToolTipText = "REMOVE_TYPE_TOOLTIP";
            this.mRemoveTypeButton.UseVisualStyleBackColor = true;
            this.mRemoveTypeButton.Click += new System.EventHandler(this.mRemoveTypeButton_Click);
            // 
            // mAddTypeButton
            // 
            this.mAddTypeButton.Location = new System.Drawing.Point(419, 195);
            this.mAddTypeButton.Name = "mAddTypeButton";
            this.mAddTypeButton.Size = new System.Drawing.Size(25, 24);
            this.mAddTypeButton.TabIndex = 4;
            this.mAddTypeButton.ToolTipText = "ADD_TYPE_TOOLTIP";
            this.mAddTypeButton.UseVisualStyleBackColor = true;
            this.mAddTypeButton.Click += new System.EventHandler(this.mAddTypeButton_Click);
            // 
            // mTransitionsDragon
            // 
            this.mTransitionsDragon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.mTransitionsDragon.AutoSizeFirstColumn = true;
            this.mTransitionsDragon.BackColor = System.Drawing.SystemColors.Window;
            this.mTransitionsDragon.HierarchicalView = false;
            this.mTransitionsDragon.Location = new System.Drawing.Point(452, 195);
            this.mTransitionsDragon.MultiSelect = true;
            this.mTransitionsDragon.Name = "mTransitionsDragon";
            this.mTransitionsDragon.ReduceRowPadding = true;
            this.mTransitionsDragon.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mTransitionsDragon.Size = new System.Drawing.Size(185, 194);
            this.mTransitionsDragon.TabIndex = 6;
            this.mTransitionsDragon.SelectedRowChanged += new DragonNet.SelectionChangeEventHandler(this.mTransitionsDragon_SelectedRowChanged);
            this.mTransitionsDragon.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mTransitionsDragon_KeyDown);
            // 
            // mTypesDragon
            // 
            this.mTypesDragon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.mTypesDragon.AutoSizeFirstColumn = true;
            this.mTypesDragon.BackColor = System.Drawing.SystemColors.Window;
            this.mTypesDragon.HierarchicalView = false;
            this.mTypesDragon.Location = new System.Drawing.Point(228, 195);
            this.mTypesDragon.MultiSelect = true;
            this.mTypesDragon.Name = "mTypesDragon";
            this.mTypesDragon.ReduceRowPadding = true;
            this.mTypesDragon.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mTypesDragon.Size = new System.Drawing.Size(185, 194);
            this.mTypesDragon.TabIndex = 3;
            this.mTypesDragon.SelectedRowChanging += new DragonNet.SelectionChangeEventHandler(this.mTypesDragon_SelectedRowChanging);
            this.mTypesDragon.SelectedRowChanged += new DragonNet.SelectionChangeEventHandler(this.mTypesDragon_SelectedRowChanged);
            this.mTypesDragon.ReturnKeyPressed += new DragonNet.ReturnKeyPressedEventHandler(this.mTypesDragon_ReturnKeyPressed);
            this.mTypesDragon.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mTypesDragon_KeyDown);
            // 
            // mSpecifyModuleControl
            // 
            this.mSpecifyModuleControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mSpecifyModuleControl.Location = new System.Drawing.Point(12, 16);
            this.mSpecifyModuleControl.Name = "mSpecifyModuleControl";
            this.mSpecifyModuleControl.ReadOnly = false;
            this.mSpecifyModuleControl.Size = new System.Drawing.Size(635, 145);
            this.mSpecifyModuleControl.TabIndex = 1;
            // 
            // mObjectKindsDragon
            // 
            this.mObjectKindsDragon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.mObjectKindsDragon.AutoSizeFirstColumn = true;
            this.mObjectKindsDragon.BackColor = System.Drawing.SystemColors.Window;
            this.mObjectKindsDragon.Location = new System.Drawing.Point(12, 195);
            this.mObjectKindsDragon.Name = "mObjectKindsDragon";
            this.mObjectKindsDragon.ReduceRowPadding = true;
            this.mObjectKindsDragon.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mObjectKindsDragon.Size = new System.Drawing.Size(210, 194);
            this.mObjectKindsDragon.TabIndex = 2;
            // 
            // EditRuleModuleDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(677, 436);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.mRemoveTransitionButton);
            this.Controls.Add(this.mAddTransitionButton);
            this.Controls.Add(this.mRemoveTypeButton);
            this.Controls.Add(this.mAddTypeButton);
            this.Controls.Add(this.mTransitionsDragon);
            this.Controls.Add(this.mTypesDragon);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.mIsBuiltinCheckBox);
            this.Controls.Add(this.mObjectKindsDragon);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mCancelButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditRuleModuleDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "EDIT_RULE_MODULE_DIALOG_TITLE";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.EditRuleModuleDialog_HelpRequested);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Types dragon code

        /// <summary>
        /// Sets up the single-column types panel: the remove helper calls RemoveTypes, and the root
        /// data reads mTypesList through this dialog each time the panel asks for rows.
        /// </summary>
        private void InitializeTypesDragon()
        {
            mTypesDragon.Columns.Add("", 10, true, TypesDragonColumn.Name);
            mTypesDragonUtilities = new DragonUtilities(mTypesDragon, new DragonUtilities.RemoveRowItemsDelegate(RemoveTypes));
            mTypesList = RuleModuleScopeTypesUtilities.CreateTypeListFromRuleModule(mRuleModule);
            mTypesDragon.RootObject = new TypesDragonRootData(this);
        }

        /// <summary>
        /// Remove is also disabled while the insert row is selected, because that row has no entry
        /// in mTypesList.
        /// </summary>
        private void EnableTypesButtons()
        {
            mAddTypeButton.Enabled = !mReadOnly;
            mRemoveTypeButton.Enabled = !mReadOnly && CanRemoveSelectedTypes;
        }

        /// <summary>
        /// Index of the trailing insert row, one past the last type. With three types, rows 0 to 2
        /// are types and row 3 is the insert row.
        /// </summary>
        private int TypesInsertionRow
        {
            get { return mTypesList.Count; }
        }

        private void mTypesDragon_SelectedRowChanged(object sender, DragonNet.SelectionChangedEventArgs e)
        {
            EnableTypesButtons();
        }

        /// <summary>
        /// Select-all would otherwise highlight the insert row and make CanRemoveSelectedTypes
        /// false, which would disable Remove after Ctrl+A.
        /// </summary>
        private void mTypesDragon_SelectedRowChanging(object sender, DragonNet.SelectionChangedEventArgs e)
        {
            // don't allow select-all to select the new type row
            if (e.ChangeContext == DragonNet.SelectionChangeContext.SelectAll && mTypesDragon.SelectedRows.Contains(TypesInsertionRow))
                mTypesDragon.SelectedRows.SetRowHilite(TypesInsertionRow, false, false);
        }

        /// <summary>
        /// Hands the whole working list to RuleModuleScopeTypesUtilities, which writes it into
        /// mRuleModule.
        /// </summary>
        private void ApplyChangesToTypes()
        {
            RuleModuleScopeTypesUtilities.ApplyChangesToRuleModule(mTypesList, mRuleModule);
        }

        /// <summary>
        /// Builds a two-entry menu (step type, data type). The two Customize calls then replace
        /// each entry's children with submenus produced by the TestStand menu utilities, so both
        /// handlers are attached to the generated leaf items.
        /// </summary>
        private void mAddTypeButton_Click(object sender, System.EventArgs e)
        {
            var menu = NewContextMenu();
            var insertStepTypeItem = new MenuItem(LocalizeString("INSERT_STEP_TYPE_MENU_ITEM"), new EventHandler(InsertStepTypeMenuItem_Click));
            var insertDataTypeItem = new MenuItem(LocalizeString("INSERT_DATA_TYPE_MENU_ITEM"), new EventHandler(InsertDataTypeMenuItem_Click));
            menu.MenuItems.AddRange(new MenuItem[] { insertStepTypeItem, insertDataTypeItem });
            CustomizeDataTypesMenuItem(insertDataTypeItem);
            CustomizeStepTypesMenuItem(insertStepTypeItem);

            ShowContextMenu(menu, mAddTypeButton);
        }

        private void mRemoveTypeButton_Click(object sender, System.EventArgs e)
        {
            mTypesDragonUtilities.DoRemoveButton();
        }

        /// <summary>
        /// Delete is consumed only when the selection can be removed. With the insert row selected,
        /// the key is left to the panel.
        /// </summary>
        private void mTypesDragon_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (CanRemoveSelectedTypes)
                {
                    mTypesDragonUtilities.DoDeleteKey();
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Return moves the selection down one row, which can land on the insert row. On the last
        /// row nothing happens.
        /// </summary>
        private void mTypesDragon_ReturnKeyPressed(object sender, DragonNet.ReturnKeyEventArgs e)
        {
            int row = mTypesDragon.FocusCellRow;
            if (row + 1 < mTypesDragon.GetNumberOfLines())
                mTypesDragonUtilities.SelectRow(row + 1);
        }

        /// <summary>
        /// Discards any children of menuItem and fills it with the engine-generated variable-type
        /// items. Each of the four item kinds routes to InsertDataTypeMenuItem_Click, and the two
        /// out submenus are not used further.
        /// </summary>
        private void CustomizeDataTypesMenuItem(MenuItem menuItem)
        {
            MenuItem typesSubmenuMenuItem;
            MenuItem arrayTypesSubmenuMenuItem;
            var newItems = TSUtils.MenuUtility.CreateInsertVariablesMenuItems(
                Utilities.Engine,
                8,
                null,
                new EventHandler(InsertDataTypeMenuItem_Click),
                new EventHandler(InsertDataTypeMenuItem_Click),
                new EventHandler(InsertDataTypeMenuItem_Click),
                new EventHandler(InsertDataTypeMenuItem_Click),
                out typesSubmenuMenuItem,
                out arrayTypesSubmenuMenuItem);

            menuItem.MenuItems.Clear();
            menuItem.MenuItems.AddRange(newItems);
        }

        /// <summary>
        /// Rebuilds menuItem's children from the engine's insert-step menu structure, so each
        /// step-type leaf calls InsertStepTypeMenuItem_Click.
        /// </summary>
        private void CustomizeStepTypesMenuItem(MenuItem menuItem)
        {
            var toolsStructure = Utilities.Engine.GetInsertStepMenuStructure(null, 8);
            menuItem.MenuItems.Clear();
            TSUtils.MenuUtility.CreateDotNetStepTypeMenu(Utilities.Engine, menuItem, toolsStructure, new EventHandler(InsertStepTypeMenuItem_Click), null);
        }

        private void InsertStepTypeMenuItem_Click(object sender, EventArgs e)
        {
            // The cast relies on CustomizeStepTypesMenuItem having created only
            // DotNetInsertStepMenuItem leaves with this handler. The new entry uses the step
            // type's name with the array flag false.
            var menuItem = (TSUtils.MenuUtility.DotNetInsertStepMenuItem) sender;
            var typeData = new TypeData(menuItem.TypeName, false);
            InsertTypeData(typeData);
        }

        private void InsertDataTypeMenuItem_Click(object sender, EventArgs e)
        {
            // Sender is one of the InsertVariableMenuItem leaves made by
            // CustomizeDataTypesMenuItem, and TypeData builds itself from that item.
            var menuItem = (TSUtils.InsertVariableMenuItem)sender;
            var typeData = new TypeData(menuItem);
            InsertTypeData(typeData);
        }

        /// <summary>
        /// Types with different PropertyValueTypeFlag values never match. When the flags are equal
        /// and nonzero, the types match regardless of name. When both flags are 0, IsArray must
        /// agree and the names must match ignoring case, so "MyType" equals "MYTYPE" but not
        /// "MyType[]" when only one is an array.
        /// </summary>
        private static bool EqualTypeData(TypeData typeData1, TypeData typeData2)
        {
            bool match = (typeData1.PropertyValueTypeFlag == typeData2.PropertyValueTypeFlag);
            if (match && typeData1.PropertyValueTypeFlag == 0)
            {
                match = (typeData1.IsArray == typeData2.IsArray && MiscUtil.StringEqualsIgnoreCase(typeData1.TypeName, typeData2.TypeName));
            }
            return match;
        }

        /// <summary>
        /// Uses EqualTypeData rather than Equals, so a renamed-case or freshly built TypeData still
        /// finds its existing entry. Returns -1 when absent.
        /// </summary>
        int FindIndexOfTypeData(TypeData typeData)
        {
            return mTypesList.FindIndex(item => EqualTypeData(item, typeData));
        }

        /// <summary>
        /// Rejects any type EqualTypeData matches in mTypesList and warns the user with the type's
        /// display string in place of %1. The return value is true when the type may be added.
        /// </summary>
        private bool ValidateNewType(TypeData typeData)
        {
            // don't permit duplicates
            bool error = (-1 != FindIndexOfTypeData(typeData));

            // show error message if failure
            if (error)
            {
                string msg = LocalizeString("DUPLICATE_TYPE_NAME_MESSAGE").Replace("%1", typeData.GetTypeDisplayString());
                Utilities.ShowMessageBox(msg, MessageBoxIcon.Warning);
            }
            return !error;
        }

        /// <summary>
        /// On a duplicate nothing is added, but the lookup then finds the existing equal entry, so
        /// the panel refreshes and selects the type the user tried to add.
        /// </summary>
        private void InsertTypeData(TypeData typeData)
        {
            if (ValidateNewType(typeData))
                mTypesList.Add(typeData);

            int row = FindIndexOfTypeData(typeData);
            mTypesDragonUtilities.RefreshDragonAndSelectRow(row);
        }

        /// <summary>
        /// Walks the row indices from the end, so when they are in ascending order each RemoveAt
        /// leaves the indices still to be removed unchanged. Removing rows 1 and 3 from five types
        /// removes 3 first, then 1.
        /// </summary>
        private void RemoveTypes(IList<int> selectedRows)
        {
            for (int i = selectedRows.Count - 1; i >= 0; --i)
            {
                int row = selectedRows[i];
                mTypesList.RemoveAt(row);
            }
        }

        /// <summary>
        /// True only when something is selected and the selection does not include the insert row.
        /// </summary>
        private bool CanRemoveSelectedTypes
        {
            get { return mTypesDragon.SelectedRows.IsAnyRowSelected && !mTypesDragon.SelectedRows.Contains(TypesInsertionRow); }
        }

        /// <summary>
        /// Root of the types panel. It holds the dialog rather than a list reference, so it always
        /// sees the dialog's current mTypesList.
        /// </summary>
        private class TypesDragonRootData : DragonNet.Data
        {
            private EditRuleModuleDialog mParentControl;

            public TypesDragonRootData(EditRuleModuleDialog parentControl)
            {
                mParentControl = parentControl;
            }

            public override int GetNumChildren()
            {
                // Two types give three rows: rows 0 and 1 are TypeDragonRowData, and row 2 is the
                // insert row.
                return mParentControl.mTypesList.Count + 1;  // number of data + 1 insert row
            }

            public override DragonNet.Data CreateChildData(int num)
            {
                // create type row
                DragonNet.Data data;

                if (num < mParentControl.mTypesList.Count)
                {
                    data = new TypeDragonRowData(mParentControl, mParentControl.mTypesList[num]);
                }
                else
                {
                    data = new InsertTypeDragonRowData(mParentControl);
                }
                return data;
            }

            public override void MessageItem(ref DragonNet.TIWMsg msg)
            {
            }
        }

        /// <summary>
        /// The trailing row shows italic placeholder text. Typing a name into it adds a new type.
        /// </summary>
        private class InsertTypeDragonRowData : DragonNet.Data
        {
            private EditRuleModuleDialog mParentControl;

            public InsertTypeDragonRowData(EditRuleModuleDialog parentControl)
            {
                mParentControl = parentControl;
            }

            public override int GetNumChildren()
            {
                return 0;
            }

            public override DragonNet.Data CreateChildData(int num)
            {
                return null;
            }

            public override void MessageItem(ref DragonNet.TIWMsg msg)
            {
                DragonNet.TextInputWindow.GetSink().Message(ref msg);
            }

            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct)
            {
                return new DragonNet.TextInputWindow(createStruct, new DragonNet.TIWEditorArgs(true, false));
            }

            public override string GetStringValue(DragonNet.TIWValueArgs args)
            {
                // return text for display even during edits to make it look like they're editing the text we're inserting (like the + icon was one text line earlier) 
                string text = String.Empty;
                if (args.ValueContext == DragonNet.ValueContext.RenderValue || args.ValueContext == DragonNet.ValueContext.ToolTipValue)
                    text = LocalizeString("INSERT_TYPE_TEXT");
                return text;
            }

            public override void GetTextAttributes(DragonNet.TIWTextAttributes textAttr)
            {
                textAttr.fStyle = System.Drawing.FontStyle.Italic;
            }

            /// <summary>
            /// A name that SetFromUserSuppliedTypeName cannot parse, or that duplicates an existing
            /// type (which also shows a warning), is rejected and nothing is added. Blank or
            /// whitespace-only text is accepted with no change.
            /// </summary>
            public override bool SetStringValue(DragonNet.TIWValueArgs args, string typeName)
            {
                // get text to insert
                typeName = typeName.Trim();

                TypeData typeData = new TypeData(String.Empty, false);
                bool validEntry = typeData.SetFromUserSuppliedTypeName(typeName) && mParentControl.ValidateNewType(typeData);
                if (validEntry)
                    mParentControl.InsertTypeData(typeData);

                return validEntry || typeName.Length == 0; // always accept empty strings
            }
        }

        /// <summary>
        /// Row for one existing type. Editing its text replaces that type in mTypesList with a
        /// newly parsed TypeData.
        /// </summary>
        private class TypeDragonRowData : DragonNet.Data
        {
            private EditRuleModuleDialog mParentControl;
            private TypeData mTypeData;

            public TypeDragonRowData(EditRuleModuleDialog parentControl, TypeData typeData)
            {
                mParentControl = parentControl;
                mTypeData = typeData;
            }

            public override int GetNumChildren()
            {
                return 0;
            }

            public override DragonNet.Data CreateChildData(int num)
            {
                return null;
            }

            public override void MessageItem(ref DragonNet.TIWMsg msg)
            {
                DragonNet.TextInputWindow.GetSink().Message(ref msg);
            }

            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct)
            {
                return new DragonNet.TextInputWindow(createStruct, new DragonNet.TIWEditorArgs(true, false));
            }

            public override string GetStringValue(DragonNet.TIWValueArgs args)
            {
                return mTypeData.GetTypeDisplayString();
            }

            /// <summary>
            /// Blank names are rejected with a warning. If the new text differs from the current
            /// name only in case, the duplicate check is skipped, because it would otherwise match
            /// this row's own entry; for example, editing "foo" to "Foo" is accepted.
            /// </summary>
            public override bool SetStringValue(DragonNet.TIWValueArgs args, string typeName)
            {
                bool validEntry = false;
                typeName = typeName.Trim();
                if (typeName.Length == 0)
                {
                    string msg = LocalizeString("BLANK_TYPE_NAME_MESSAGE").Replace("%1", typeName);
                    Utilities.ShowMessageBox(msg, MessageBoxIcon.Warning);
                }
                else
                {
                    var typeData = new TypeData(String.Empty, false);
                    validEntry = typeData.SetFromUserSuppliedTypeName(typeName) && (MiscUtil.StringEqualsIgnoreCase(mTypeData.TypeName, typeName) || mParentControl.ValidateNewType(typeData));
                    if (validEntry)
                    {
                        // Looks up the old object by identity in the list and swaps in the new
                        // one, then points this row at it so later edits compare against the new
                        // name.
                        int index = mParentControl.mTypesList.IndexOf(mTypeData);
                        if (index >= 0)
                            mParentControl.mTypesList[index] = typeData;
                        mTypeData = typeData;
                    }
                }
                return validEntry;
            }
        }

        /// <summary>
        /// Column id passed to Columns.Add for the only types column.
        /// </summary>
        private static class TypesDragonColumn
        {
            public const int Name = 1;
        }
        #endregion

        #region Object Kinds Dragon

        /// <summary>
        /// Column ids used when adding columns and when routing messages in
        /// KindDragonRowData.MessageItem.
        /// </summary>
        private static class ObjectKindsDragonColumn
        {
            public const int CheckedState = 1;
            public const int Name = 2;
        }

        /// <summary>
        /// Builds a check-box tree under a hidden root (the group with an empty label). The step
        /// row carries the adapter rows as children, the labelled groups carry the other kinds, and
        /// the remaining kinds are top-level leaves. Check states are loaded from mRuleModule.Scope
        /// before the tree is attached.
        /// </summary>
        private void InitializeObjectKindsDragon()
        {
            // The check-box column is 25 wide with its header hidden. The name column is the one
            // used for selection.
            var headerColumn = new DragonNet.HeaderManager.Column(String.Empty, 25, 0, true, ObjectKindsDragonColumn.CheckedState);
            headerColumn.HiddenInHeader = true;
            mObjectKindsDragon.Columns.Add(headerColumn);
            mObjectKindsDragon.Columns.Add(String.Empty, 100, false, ObjectKindsDragonColumn.Name);
            mObjectKindsDragon.SelectionColumnID = ObjectKindsDragonColumn.Name;

            // Each string is the adapter key stored in Scope.Adapters, and the array order is the
            // row order. The display label comes from GetAdapterDisplayString.
            mAdapterRowDataArray = new AdapterKindDragonRowData[]
            {
                new AdapterKindDragonRowData("G Flexible VI Adapter"),
                new AdapterKindDragonRowData("C/CVI Flexible Prototype Adapter"),
                new AdapterKindDragonRowData("DLL Flexible Prototype Adapter"),
                new AdapterKindDragonRowData("DotNet Adapter"),
                new AdapterKindDragonRowData("Automation Adapter"),
                new AdapterKindDragonRowData("Sequence Adapter"),
                new AdapterKindDragonRowData("HTBasic Adapter"),
                new AdapterKindDragonRowData("None Adapter"),
                new AdapterKindDragonRowData("LabVIEW NXG Adapter"),
                new AdapterKindDragonRowData("Python Adapter"),
            };

            // Object kind 1 is the one the code treats as steps: ApplyObjectKindsFromRowData and
            // AdapterKindDragonRowData both test that bit.
            ObjectKindsKindDragonRowData stepKind = new ObjectKindsKindDragonRowData(1);
            stepKind.AddChildren(mAdapterRowDataArray);

            GroupKindDragonRowData variablesKind = new GroupKindDragonRowData(LocalizeString("KIND_VARIABLES"));
            variablesKind.AddChildren(new ObjectKindsKindDragonRowData[]
            {
                new ObjectKindsKindDragonRowData(4),
                new ObjectKindsKindDragonRowData(8),
                new ObjectKindsKindDragonRowData(16),
                new ObjectKindsKindDragonRowData(32),
            });

            GroupKindDragonRowData filesKind = new GroupKindDragonRowData(LocalizeString("KIND_FILES"));
            filesKind.AddChildren(new ObjectKindsKindDragonRowData[]
            {
                new ObjectKindsKindDragonRowData(1024),
                new ObjectKindsKindDragonRowData(2048),
                new ObjectKindsKindDragonRowData(8192),
                new ObjectKindsKindDragonRowData(16384),
                new ObjectKindsKindDragonRowData(32768),
                new ObjectKindsKindDragonRowData(65536),
            });

            GroupKindDragonRowData typesKind = new GroupKindDragonRowData(LocalizeString("KIND_TYPES"));
            typesKind.AddChildren(new ObjectKindsKindDragonRowData[]
            {
                new ObjectKindsKindDragonRowData(131072),
                new ObjectKindsKindDragonRowData(262144),
                new ObjectKindsKindDragonRowData(524288),
            });

            var groupKind = new GroupKindDragonRowData(String.Empty);
            // The two lists differ only in the 2097152 row, which appears only when builtin
            // editing is enabled.
            if (Utilities.EnableEditingBuiltinItems)
            {
                groupKind.AddChildren(new KindDragonRowData[]
                            {
                                stepKind,
                                new ObjectKindsKindDragonRowData(2097152),
                                variablesKind,
                                new ObjectKindsKindDragonRowData(2),
                                new ObjectKindsKindDragonRowData(64),
                                new ObjectKindsKindDragonRowData(256),
                                new ObjectKindsKindDragonRowData(128),
                                new ObjectKindsKindDragonRowData(512),
                                filesKind,
                                typesKind,
                                new ObjectKindsKindDragonRowData(1048576),
                            });
            }
            else
            {
                groupKind.AddChildren(new KindDragonRowData[]
                            {
                                stepKind,
                                variablesKind,
                                new ObjectKindsKindDragonRowData(2),
                                new ObjectKindsKindDragonRowData(64),
                                new ObjectKindsKindDragonRowData(256),
                                new ObjectKindsKindDragonRowData(128),
                                new ObjectKindsKindDragonRowData(512),
                                filesKind,
                                typesKind,
                                new ObjectKindsKindDragonRowData(1048576),
                            });
            }
            // Runs after the whole tree is built, because group and step rows derive their state
            // from their already-initialized children.
            groupKind.InitializeCheckState(this);

            mObjectKindsDragon.RootObject = groupKind;
        }

        /// <summary>
        /// Rebuilds ObjectKinds from zero, so any bit without a row in the tree is cleared on OK.
        /// For example, 2097152 is cleared when builtin editing is off.
        /// </summary>
        private void ApplyChangesToObjectKinds()
        {
            mRuleModule.Scope.ObjectKinds = 0;
            var groupRowData = mObjectKindsDragon.RootObject as GroupKindDragonRowData;
            ApplyObjectKindsFromRowData(groupRowData);

            ApplyAdaptersFromRowData();
        }

        /// <summary>
        /// With ten adapter rows, all ten checked gives an empty array, and three checked gives
        /// exactly those three key names. None checked also gives an empty array; in that case the
        /// step row is Unchecked, so bit 1 is not set either.
        /// </summary>
        private void ApplyAdaptersFromRowData()
        {
            // Adapters property needs to be empty if "All Steps" is checked above or all individual adapters below are checked.
            // Also the list of adapters is only used if "All Steps" is also checked: otherwise the list is forced to be empty.
            var adapterList = new List<string>();
            bool includeAllAdapters = true;
            foreach (var adapterData in mAdapterRowDataArray)
            {
                if (adapterData.CheckState == CheckState.Checked)
                    adapterList.Add(adapterData.AdapterKeyName);
                else
                    includeAllAdapters = false;
            }
            if (includeAllAdapters)
                adapterList.Clear();

            mRuleModule.Scope.Adapters = Utilities.ListToArray(adapterList);
        }

        /// <summary>
        /// Any ObjectKindsKindDragonRowData counts as a leaf here, including the step row, so
        /// adapter rows are never visited; ApplyAdaptersFromRowData handles them. Only group rows
        /// are recursed into.
        /// </summary>
        private void ApplyObjectKindsFromRowData(KindDragonRowData rowData)
        {
            var leafRowData = rowData as ObjectKindsKindDragonRowData;
            if (leafRowData != null)
            {
                // check steps as a special case; unchecking steps (Option) unchecks all adapters
                if (leafRowData.CheckState == CheckState.Checked || (leafRowData.ObjectKind == 1 && leafRowData.CheckState != CheckState.Unchecked))
                {
                    mRuleModule.Scope.ObjectKinds |= leafRowData.ObjectKind;
                }
            }
            else
            {
                foreach (KindDragonRowData childrenData in rowData.Children)
                    ApplyObjectKindsFromRowData(childrenData);
            }
        }

        /// <summary>
        /// Base row for the object-kinds tree. It holds a tri-state check and a label, and its
        /// parent link is used to refresh a parent row's state after a child changes.
        /// </summary>
        private abstract class KindDragonRowData : DragonNet.Data
        {
            private CheckState mCheckState;
            private string mLabel;
            private KindDragonRowData mParent;
            /// <summary>
            /// The same child objects are returned on every CreateChildData, so check states
            /// survive the panel re-creating rows.
            /// </summary>
            private List<KindDragonRowData> mChildData = new List<KindDragonRowData>();

            public KindDragonRowData(string label)
            {
                mLabel = label;
            }

            public abstract void InitializeCheckState(EditRuleModuleDialog form);

            public List<KindDragonRowData> Children
            {
                get { return mChildData; }
            }

            protected KindDragonRowData Parent
            {
                set { mParent = value; }
            }

            /// <summary>
            /// Sets each child's parent link so SetNumericValue can update the parent. A null array
            /// adds nothing.
            /// </summary>
            public void AddChildren(KindDragonRowData[] children)
            {
                if (children != null)
                {
                    foreach (KindDragonRowData child in children)
                    {
                        child.Parent = this;
                        mChildData.Add(child);
                    }
                }
            }

            public override DragonNet.PEChildCreatePolicy GetChildCreationPolicy()
            {
                return DragonNet.PEChildCreatePolicy.CC_POLICY_ONDEMAND;
            }

            public override int GetNumChildren()
            {
                return mChildData.Count;
            }

            public override DragonNet.Data CreateChildData(int num)
            {
                return mChildData[num];
            }

            /// <summary>
            /// Routes panel messages to the check-box or text sink by column. Messages for other
            /// column ids are ignored.
            /// </summary>
            public override void MessageItem(ref DragonNet.TIWMsg msg)
            {
                switch (msg.ColumnID)
                {
                    case ObjectKindsDragonColumn.CheckedState:
                        DragonNet.CheckBoxInputWindow.GetSink().Message(ref msg);
                        break;
                    case ObjectKindsDragonColumn.Name:
                        DragonNet.TextInputWindow.GetSink().Message(ref msg);
                        break;
                }
            }

            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct)
            {
                return new DragonNet.CheckBoxInputWindow(createStruct);
            }

            public override string GetStringValue(DragonNet.TIWValueArgs args)
            {
                if (args.ColumnID == ObjectKindsDragonColumn.Name)
                    return mLabel;
                return String.Empty;
            }

            /// <summary>
            /// The panel's numeric encoding of the check box: 1 for Checked, 0 for Unchecked, 2 for
            /// Indeterminate. SetNumericValue reverses it.
            /// </summary>
            public override long GetNumericValue(DragonNet.TIWValueArgs args)
            {
                switch (CheckState)
                {
                    case CheckState.Checked:
                        return 1;
                    case CheckState.Unchecked:
                        return 0;
                    default:
                        return 2;
                }
            }

            /// <summary>
            /// Pushes the new state one level down and recomputes one level up. The tree built in
            /// InitializeObjectKindsDragon has at most two levels under the hidden root, so this
            /// reaches every affected row. Checking the step row checks all ten adapters;
            /// unchecking one adapter makes the step row Indeterminate.
            /// </summary>
            public override bool SetNumericValue(DragonNet.TIWValueArgs args, long dwValue)
            {
                CheckState checkState = dwValue == 1 ? CheckState.Checked : (dwValue == 0 ? CheckState.Unchecked : CheckState.Indeterminate);
                CheckState = checkState;

                // propagate the new state to the children
                if (mChildData.Count > 0)
                {
                    foreach (KindDragonRowData child in mChildData)
                        child.CheckState = checkState;

                    // Only rows the on-demand panel has already created need repainting. Rows
                    // created later read the stored state.
                    foreach (object child in GetCreatedChildren())
                        ((KindDragonRowData)child).InvalidateRow();
                }

                // update the parent row unless it is the hidden root
                if (mParent != null && !String.IsNullOrEmpty(mParent.mLabel))
                {
                    mParent.ComputeCheckStateFromChildren();
                    mParent.InvalidateRow();
                }
                return true;
            }

            public CheckState CheckState
            {
                get { return mCheckState; }
                set { mCheckState = value; }
            }

            /// <summary>
            /// All children agreeing gives their shared state, any disagreement gives
            /// Indeterminate, and a row with no children gets Unchecked. For example, Checked,
            /// Checked, Unchecked gives Indeterminate.
            /// </summary>
            public void ComputeCheckStateFromChildren()
            {
                bool first = true;
                CheckState checkState = CheckState.Unchecked;
                foreach (KindDragonRowData child in Children)
                {
                    if (first)
                    {
                        first = false;
                        checkState = child.CheckState;
                    }
                    else if (checkState != child.CheckState)
                    {
                        checkState = CheckState.Indeterminate;
                    }
                }
                CheckState = checkState;
            }
        }

        /// <summary>
        /// Label-only row whose state is always derived from its children. The hidden root is also
        /// of this type.
        /// </summary>
        private class GroupKindDragonRowData : KindDragonRowData
        {
            public GroupKindDragonRowData(string label)
                : base(label)
            {
            }

            public override void InitializeCheckState(EditRuleModuleDialog form)
            {
                foreach (KindDragonRowData child in Children)
                    child.InitializeCheckState(form);
                ComputeCheckStateFromChildren();
            }
        }

        /// <summary>
        /// Child of the step row for one adapter. Its key name is what gets stored in
        /// Scope.Adapters.
        /// </summary>
        private class AdapterKindDragonRowData : KindDragonRowData
        {
            private string mAdapterKeyName;

            public AdapterKindDragonRowData(string adapterKeyName)
                : base(RuleModuleScopeObjectKindsUtilities.GetAdapterDisplayString(adapterKeyName))
            {
                mAdapterKeyName = adapterKeyName;
            }

            public string AdapterKeyName
            {
                get { return mAdapterKeyName; }
            }

            public override void InitializeCheckState(EditRuleModuleDialog form)
            {
                // an empty adapter list means all adapters when steps are included
                bool stepsIncluded = (form.mRuleModule.Scope.ObjectKinds & 1) != 0;
                List<string> adapters = Utilities.ArrayToList(form.mRuleModule.Scope.Adapters);
                // Unchecked when steps are excluded. When steps are included, an empty adapter
                // list checks every adapter; otherwise only listed adapters are checked.
                if (!stepsIncluded || (adapters.Count != 0 && !adapters.Contains(mAdapterKeyName)))
                    CheckState = CheckState.Unchecked;
                else
                    CheckState = CheckState.Checked;
            }
        }

        /// <summary>
        /// Row for one ObjectKinds bit. It is a leaf except for the step row, which holds the
        /// adapter rows.
        /// </summary>
        private class ObjectKindsKindDragonRowData : KindDragonRowData
        {
            private int mObjectKind;

            public ObjectKindsKindDragonRowData(int objectKind)
                : base(RuleModuleScopeObjectKindsUtilities.GetObjectKindDisplayString(objectKind))
            {
                mObjectKind = objectKind;
            }

            public int ObjectKind
            {
                get { return mObjectKind; }
            }

            public override void InitializeCheckState(EditRuleModuleDialog form)
            {
                // The step row takes its state from its adapters rather than from bit 1 directly,
                // so steps with only some adapters listed show as Indeterminate.
                if (Children.Count > 0)
                {
                    foreach (KindDragonRowData child in Children)
                        child.InitializeCheckState(form);
                    ComputeCheckStateFromChildren();
                    return;
                }

                // Plain leaves are checked exactly when their bit is set in Scope.ObjectKinds.
                if ((form.mRuleModule.Scope.ObjectKinds & mObjectKind) == 0)
                    CheckState = CheckState.Unchecked;
                else
                    CheckState = CheckState.Checked;
            }
        }

        #endregion

        #region Transitions Dragon code

        /// <summary>
        /// Loads the module's transitions into the working list and sorts them before attaching the
        /// root, so row N matches sorted element N.
        /// </summary>
        private void InitializeTransitionsDragon()
        {
            mTransitionsDragon.Columns.Add("", 10, false, TransitionsDragonColumn.Name);
            mTransitionsDragonUtilities = new DragonUtilities(mTransitionsDragon, new DragonUtilities.RemoveRowItemsDelegate(RemoveTransitions));
            mTransitionsList = Utilities.ArrayToList(mRuleModule.Scope.Transitions);
            RuleModuleScopeTransitionsUtilities.SortTransitionsList(mTransitionsList);
            mTransitionsDragon.RootObject = new TransitionsDragonRootData(mTransitionsList);
        }

        /// <summary>
        /// Shows a Before submenu and an After submenu. RuleModuleScopeTransitionsUtilities fills
        /// each one, passing true for Before and false for After, and every item calls
        /// AddTransition.
        /// </summary>
        private void mAddTransitionButton_Click(object sender, System.EventArgs e)
        {
            var menu = NewContextMenu();
            var beforeItems = new MenuItem(LocalizeString("BEFORE_MENU_ITEM"));
            var afterItems = new MenuItem(LocalizeString("AFTER_MENU_ITEM"));
            RuleModuleScopeTransitionsUtilities.CustomizeTransitionMenu(beforeItems.MenuItems, true, new RuleModuleScopeTransitionsUtilities.AddTransitionMenuDelegate(AddTransition));
            RuleModuleScopeTransitionsUtilities.CustomizeTransitionMenu(afterItems.MenuItems, false, new RuleModuleScopeTransitionsUtilities.AddTransitionMenuDelegate(AddTransition));
            menu.MenuItems.AddRange(new MenuItem[] { beforeItems, afterItems });
            ShowContextMenu(menu, mAddTransitionButton);
        }

        private void mRemoveTransitionButton_Click(object sender, System.EventArgs e)
        {
            mTransitionsDragonUtilities.DoRemoveButton();
        }

        /// <summary>
        /// Unlike the types panel, Delete is always consumed here, because this panel has no insert
        /// row to protect.
        /// </summary>
        private void mTransitionsDragon_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                mTransitionsDragonUtilities.DoDeleteKey();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Walks the indices from the end, as RemoveTypes does, so that ascending indices stay
        /// valid while earlier rows are removed.
        /// </summary>
        private void RemoveTransitions(IList<int> selectedRows)
        {
            for (int i = selectedRows.Count - 1; i >= 0; --i)
            {
                int row = selectedRows[i];
                mTransitionsList.RemoveAt(row);
            }
        }

        // delegate for context menu to add a new transition to the list (if not already present)
        private void AddTransition(AnalysisTransition transition)
        {
            // An already-present transition is not added again, but it is still re-sorted, located
            // and selected, so picking a duplicate just highlights the existing row.
            if (!mTransitionsList.Contains(transition))
                mTransitionsList.Add(transition);
            RuleModuleScopeTransitionsUtilities.SortTransitionsList(mTransitionsList);
            int row = mTransitionsList.IndexOf(transition);
            mTransitionsDragonUtilities.RefreshDragonAndSelectRow(row);
        }

        /// <summary>
        /// Replaces the module's transitions with the working list, in its sorted order.
        /// </summary>
        private void ApplyChangesToTransitions()
        {
            mRuleModule.Scope.Transitions = Utilities.ListToArray(mTransitionsList);
        }

        private void EnableTransitionsButtons()
        {
            bool somethingSelected = mTransitionsDragon.SelectedRows.IsAnyRowSelected;
            mAddTransitionButton.Enabled = !mReadOnly;
            mRemoveTransitionButton.Enabled = !mReadOnly && somethingSelected;
        }

        private void mTransitionsDragon_SelectedRowChanged(object sender, DragonNet.SelectionChangedEventArgs e)
        {
            EnableTransitionsButtons();
        }

        /// <summary>
        /// Root of the transitions panel. It shares the dialog's list object, so adds and removes
        /// show up on refresh. InitializeTransitionsDragon must create a new root if
        /// mTransitionsList is ever reassigned.
        /// </summary>
        private class TransitionsDragonRootData : DragonNet.Data
        {
            List<AnalysisTransition> mTransitionsList;

            public TransitionsDragonRootData(List<NationalInstruments.TestStand.Interop.SequenceAnalyzer.AnalysisTransition> transitionsList)
            {
                mTransitionsList = transitionsList;
            }

            public override int GetNumChildren()
            {
                return mTransitionsList.Count;
            }

            public override DragonNet.Data CreateChildData(int num)
            {
                return new TransitionsDragonRowData(mTransitionsList[num]);
            }

            public override void MessageItem(ref DragonNet.TIWMsg msg)
            {
            }
        }

        /// <summary>
        /// Display-only row for one transition, showing the text from GetTransitionText.
        /// </summary>
        private class TransitionsDragonRowData : DragonNet.Data
        {
            private NationalInstruments.TestStand.Interop.SequenceAnalyzer.AnalysisTransition mTransition;

            public TransitionsDragonRowData(AnalysisTransition transition)
            {
                mTransition = transition;
            }

            public override int GetNumChildren()
            {
                return 0;
            }

            public override DragonNet.Data CreateChildData(int num)
            {
                return null;
            }

            public override void MessageItem(ref DragonNet.TIWMsg msg)
            {
                DragonNet.TextInputWindow.GetSink().Message(ref msg);
            }

            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct)
            {
                // No editor is created, so transition rows can't be edited in place. They change
                // only through the add menu and remove.
                return null;
            }

            public override string GetStringValue(DragonNet.TIWValueArgs args)
            {
                return RuleModuleScopeTransitionsUtilities.GetTransitionText(mTransition);
            }
        }

        /// <summary>
        /// Column id passed to Columns.Add for the only transitions column.
        /// </summary>
        private static class TransitionsDragonColumn
        {
            public const int Name = 1;
        }

        #endregion
    }
}
