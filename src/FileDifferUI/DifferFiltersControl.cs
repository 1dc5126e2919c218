/*
 * Hosts the filter and ignore settings for a file differ and turns them into one integer bit set
 * that it hands to the owning IDifferControl. InitializeControl must run before anything else,
 * because it stores the owner and then rebuilds the check boxes and combo boxes from a saved bit
 * set. Each change handler sets or clears its own bits in mFilterOptions, enables Apply and calls
 * UpdateControls to refresh which inputs are enabled. Apply computes the condense bit, passes the
 * bits to ApplyFilters, and calls ReDiffFiles if the ignore or auto-resolve bits differ from the
 * owner's last build.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FileDifferUI
{
    /// <summary>
    /// Provides a control for managing which entries displayed in the
    /// differ tree-view and grid-view.
    /// </summary>
    public class DifferFiltersControl : UserControl
    {
        private TabControl mTabControl;
        private TabPage mFiltersTabPage;
        private CheckBox mCondenseNestedPropertiesCheck;
        private CheckBox mFilterElementsCheck;
        private CheckBox mFilterStepPropertiesCheck;
        private Button mApplyFiltersBtn;
        private CheckBox mFilterAllCheck;
        private Label mHideItemsWithNoDiffsLabel;
        private GroupBox mIgnoreOptionsGroupBox;
        private CheckBox mIgnoreSharedCheck;
        private Label mAutoResolveSharedLabel;
        private ComboBox mAutoResolveSharedCombo;
        private CheckBox mIgnoreModuleCallCheck;
        private Label mAutoResolveModuleCallLabel;
        private ComboBox mAutoResolveModuleCallCombo;

        /// <summary>
        /// Working bit set of the kFilter, kIgnore and kAutoResolve flags. It starts at zero and
        /// gets its bits only through the change handlers, including those fired while
        /// InitializeControl sets the saved state.
        /// </summary>
        private int mFilterOptions = 0;
        /// <summary>
        /// Owner that supplies the translator, the file count and the apply and re-diff operations;
        /// null until InitializeControl and after CleanupForExit.
        /// </summary>
        private IDifferControl mFileDifferControl = null;

        private const int kFilterUserOption_None = 0;
        private const int kFilterOption_All = 1;
        private const int kFilterOption_Elements = 2;
        private const int kFilterOption_StepOrProcessProperties = 4;
        private const int kFilterOption_CondenseNoDifferences = 8;
        private const int kIgnoreOption_Shared = 16;
        private const int kIgnoreOption_ModuleCall = 32;
        /// <summary>
        /// The six auto-resolve flags form two groups of three, one for shared diffs and one for
        /// module calls; a group should hold at most one of its flags at a time.
        /// </summary>
        private const int kAutoResolveOption_Base = 64;
        private const int kAutoResolveOption_File_1 = 128;
        private const int kAutoResolveOption_File_2 = 256;
        private const int kAutoResolveOption_ModuleCallBase = 512;
        private const int kAutoResolveOption_ModuleCallFile1 = 1024;
        private const int kAutoResolveOption_ModuleCallFile2 = 2048;
        /// <summary>
        /// Masks: 448 = 64 + 128 + 256 and 3584 = 512 + 1024 + 2048. The ignore mask 4080 = 4096 -
        /// 16 covers bits 16 through 2048, so it holds both ignore flags and all six auto-resolve
        /// flags.
        /// </summary>
        private const int kAutoResolveOption_SharedMask = 448;
        private const int kAutoResolveOption_ModuleCallMask = 3584;
        private const int kIgnoreOptionMask = 4080;

        private NationalInstruments.TestStand.SeqEdit.Support.ITranslator Translator
        {
            // Dereferences the owner, so translation works only between InitializeControl and
            // CleanupForExit.
            get { return mFileDifferControl.Translator; }
        }

        /// <summary>
        /// Initializes an instance of the DifferFiltersControl class.
        /// </summary>
        public DifferFiltersControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Initializes the control for display or use.
        /// </summary>
        /// <param name="differControl">The parent differ control that holds the grid and tree operations.</param>
        /// <param name="initialFilterOptions">Beginning user options. Filtering options.</param>
        public void InitializeControl(IDifferControl differControl, int initialFilterOptions, bool hideIgnoreOptions)
        {
            // When the ignore group is hidden, the Apply button moves up to the group's top edge
            // (120) to fill the empty space.
            if (hideIgnoreOptions)
            {
                mIgnoreOptionsGroupBox.Visible = false;
                mApplyFiltersBtn.Top = mIgnoreOptionsGroupBox.Top;
            }
            // The owner must be stored before anything below changes a control value, because the
            // fired handlers call UpdateControls, which reads NumberOfFilesDiffed from it.
            mFileDifferControl = differControl;

            // Translate the field names.
            mFiltersTabPage.Text = Translator.Translate("FILTERS_TAB");
            // The designer texts are translation keys, so each control's current Text is passed as
            // the key.
            mHideItemsWithNoDiffsLabel.Text = Translator.Translate(mHideItemsWithNoDiffsLabel.Text);
            mFilterAllCheck.Text = Translator.Translate(mFilterAllCheck.Text);
            mFilterStepPropertiesCheck.Text = Translator.Translate(mFilterStepPropertiesCheck.Text);
            mFilterElementsCheck.Text = Translator.Translate(mFilterElementsCheck.Text);
            mCondenseNestedPropertiesCheck.Text = Translator.Translate(mCondenseNestedPropertiesCheck.Text);
            mIgnoreOptionsGroupBox.Text = Translator.Translate(mIgnoreOptionsGroupBox.Text);
            mIgnoreSharedCheck.Text = Translator.Translate(mIgnoreSharedCheck.Text);
            mAutoResolveSharedLabel.Text = Translator.Translate(mAutoResolveSharedLabel.Text);
            mIgnoreModuleCallCheck.Text = Translator.Translate(mIgnoreModuleCallCheck.Text);
            mAutoResolveModuleCallLabel.Text = Translator.Translate(mAutoResolveModuleCallLabel.Text);
            mApplyFiltersBtn.Text = Translator.Translate(mApplyFiltersBtn.Text);

            // Build the combo-box options.
            mAutoResolveSharedCombo.Items.Insert(AutoResolve_DoNotResolve, Translator.Translate("DO_NOT_RESOLVE"));
            // Insert puts each item at an index equal to its AutoResolve constant, so
            // SelectedIndex maps straight to a constant; the inserts must stay in ascending order.
            mAutoResolveSharedCombo.Items.Insert(AutoResolve_AcceptBase, Translator.Translate("ACCEPT_BASE"));
            mAutoResolveSharedCombo.Items.Insert(AutoResolve_AcceptFile1, Translator.Translate("ACCEPT_FILE1"));
            mAutoResolveSharedCombo.Items.Insert(AutoResolve_AcceptFile2, Translator.Translate("ACCEPT_FILE2"));
            // Going from -1 to 0 fires SelectedIndexChanged, which clears the shared auto-resolve
            // bits and enables Apply.
            mAutoResolveSharedCombo.SelectedIndex = AutoResolve_DoNotResolve;
            mAutoResolveModuleCallCombo.Items.Insert(AutoResolve_DoNotResolve, Translator.Translate("DO_NOT_RESOLVE"));
            mAutoResolveModuleCallCombo.Items.Insert(AutoResolve_AcceptBase, Translator.Translate("ACCEPT_BASE"));
            mAutoResolveModuleCallCombo.Items.Insert(AutoResolve_AcceptFile1, Translator.Translate("ACCEPT_FILE1"));
            mAutoResolveModuleCallCombo.Items.Insert(AutoResolve_AcceptFile2, Translator.Translate("ACCEPT_FILE2"));
            mAutoResolveModuleCallCombo.SelectedIndex = AutoResolve_DoNotResolve;

            // Initialize the form check-boxes from saved user filter options.
            if (initialFilterOptions != kFilterUserOption_None)
            {
                // Each Checked or SelectedIndex change below fires its handler, which rebuilds the
                // matching bit in mFilterOptions. The saved value is never copied directly.
                if ((initialFilterOptions & kFilterOption_Elements) != 0)
                {
                    mFilterElementsCheck.Checked = true;
                }
                if ((initialFilterOptions & kFilterOption_StepOrProcessProperties) != 0)
                {
                    mFilterStepPropertiesCheck.Checked = true;
                }
                if ((initialFilterOptions & kFilterOption_CondenseNoDifferences) != 0)
                {
                    mCondenseNestedPropertiesCheck.Checked = true;
                }
                // Set Filter All Last
                if ((initialFilterOptions & kFilterOption_All) != 0)
                {
                    // Elements, step properties and condense are set while Filter All is still
                    // unchecked. Checking Filter All then makes UpdateControls disable the two
                    // narrower boxes.
                    mFilterAllCheck.Checked = true;
                }
                if ((initialFilterOptions & kIgnoreOption_Shared) != 0)
                {
                    mIgnoreSharedCheck.Checked = true;
                }
                if ((initialFilterOptions & kAutoResolveOption_Base) != 0)
                {
                    // If several shared auto-resolve bits are saved, the last test wins: File 2
                    // over File 1 over Base. For example, 64 | 256 selects AcceptFile2.
                    mAutoResolveSharedCombo.SelectedIndex = AutoResolve_AcceptBase;
                }
                if ((initialFilterOptions & kAutoResolveOption_File_1) != 0)
                {
                    mAutoResolveSharedCombo.SelectedIndex = AutoResolve_AcceptFile1;
                }
                if ((initialFilterOptions & kAutoResolveOption_File_2) != 0)
                {
                    mAutoResolveSharedCombo.SelectedIndex = AutoResolve_AcceptFile2;
                }
                if ((initialFilterOptions & kAutoResolveOption_ModuleCallBase) != 0)
                {
                    mAutoResolveModuleCallCombo.SelectedIndex = AutoResolve_AcceptBase;
                }
                if ((initialFilterOptions & kAutoResolveOption_ModuleCallFile1) != 0)
                {
                    mAutoResolveModuleCallCombo.SelectedIndex = AutoResolve_AcceptFile1;
                }
                if ((initialFilterOptions & kAutoResolveOption_ModuleCallFile2) != 0)
                {
                    mAutoResolveModuleCallCombo.SelectedIndex = AutoResolve_AcceptFile2;
                }
                if ((initialFilterOptions & kIgnoreOption_ModuleCall) != 0)
                {
                    mIgnoreModuleCallCheck.Checked = true;
                }
            }
            else
            {
                // With no saved options, no filter box is checked, so condensing does not apply
                // yet.
                mCondenseNestedPropertiesCheck.Enabled = false;
            }
            // Initialize to disabled.
            mApplyFiltersBtn.Enabled = false;
        }

        /// <summary>
        /// Combo-box item indices; they are also the case labels in the SelectedIndexChanged
        /// switches.
        /// </summary>
        private const int AutoResolve_DoNotResolve = 0;
        private const int AutoResolve_AcceptBase = 1;
        private const int AutoResolve_AcceptFile1 = 2;
        private const int AutoResolve_AcceptFile2 = 3;

        /// <summary>
        /// Unsets reference to the owning differ control.
        /// </summary>
        public void CleanupForExit()
        {
            // After this call, any handler or Translator access would dereference null.
            mFileDifferControl = null;
        }

        /// <summary>
        /// Updates the control enabled state based on current selections.
        /// </summary>
        public void UpdateControls()
        {
            // Filter All includes the narrower filters, so they are locked while it is checked.
            // Condense is only offered once at least one filter is on.
            mFilterStepPropertiesCheck.Enabled = !mFilterAllCheck.Checked;
            mFilterElementsCheck.Enabled = !mFilterAllCheck.Checked;
            mCondenseNestedPropertiesCheck.Enabled = (mFilterAllCheck.Checked || mFilterStepPropertiesCheck.Checked || mFilterElementsCheck.Checked);

            // Auto-resolve choices are enabled only for a diff of more than two files, and only
            // when the matching ignore box is checked. Unchecking an ignore box leaves its combo's
            // auto-resolve bit in mFilterOptions.
            bool is3WayDiff = (mFileDifferControl.NumberOfFilesDiffed > 2);
            mAutoResolveSharedCombo.Enabled = is3WayDiff && mIgnoreSharedCheck.Checked;
            mAutoResolveSharedLabel.Enabled = is3WayDiff && mIgnoreSharedCheck.Checked;
            mAutoResolveModuleCallCombo.Enabled = is3WayDiff && mIgnoreModuleCallCheck.Checked;
            mAutoResolveModuleCallLabel.Enabled = is3WayDiff && mIgnoreModuleCallCheck.Checked;
        }

        /// <summary>
        /// Toggles bit 1. Like every handler here, the change is only held until Apply is pressed.
        /// </summary>
        private void mFilterAllCheck_CheckedChanged(object sender, EventArgs e)
        {
            int filterAll = kFilterOption_All;
            
            if (mFilterAllCheck.Checked)
            {
                mFilterOptions |= filterAll;
            }
            else
            {
                mFilterOptions &= ~filterAll;
            }
            
            mApplyFiltersBtn.Enabled = true;

            UpdateControls();
        }

        /// <summary>
        /// Toggles bit 4, the step or process properties filter.
        /// </summary>
        private void mFilterStepPropertiesCheck_CheckedChanged(object sender, EventArgs e)
        {
            int filterStep = kFilterOption_StepOrProcessProperties;
            
            if (mFilterStepPropertiesCheck.Checked)
            {
                mFilterOptions |= filterStep;
            }
            else
            {
                mFilterOptions &= ~filterStep;
            }
            
            mApplyFiltersBtn.Enabled = true;

            UpdateControls();
        }

        /// <summary>
        /// Toggles bit 2, the elements filter.
        /// </summary>
        private void mFilterElementsCheck_CheckedChanged(object sender, EventArgs e)
        {
            int filterElement = kFilterOption_Elements;
            
            if (mFilterElementsCheck.Checked)
                mFilterOptions |= filterElement;
            else
                mFilterOptions &= ~filterElement;
            
            mApplyFiltersBtn.Enabled = true;

            UpdateControls();
        }

        /// <summary>
        /// Sets no bit. The condense bit 8 is computed in mApplyFiltersBtn_Click from this box and
        /// the three filter boxes.
        /// </summary>
        private void mCondenseObjectsWithNoDiffsCheck_CheckedChanged(object sender, EventArgs e)
        {
            mApplyFiltersBtn.Enabled = true;

            UpdateControls();
        }

        /// <summary>
        /// Toggles bit 16. This is inside the ignore mask, so applying it triggers a re-diff.
        /// </summary>
        private void mIgnoreSharedCheck_CheckedChanged(object sender, EventArgs e)
        {
            int ignoreOption = kIgnoreOption_Shared;

            if (mIgnoreSharedCheck.Checked)
            {
                mFilterOptions |= ignoreOption;
            }
            else
            {
                mFilterOptions &= ~ignoreOption;
            }

            mApplyFiltersBtn.Enabled = true;

            UpdateControls();
        }

        /// <summary>
        /// Toggles bit 32, also inside the ignore mask.
        /// </summary>
        private void mIgnoreModuleCallCheck_CheckedChanged(object sender, EventArgs e)
        {
            int ignoreOption = kIgnoreOption_ModuleCall;

            if (mIgnoreModuleCallCheck.Checked)
            {
                mFilterOptions |= ignoreOption;
            }
            else
            {
                mFilterOptions &= ~ignoreOption;
            }

            mApplyFiltersBtn.Enabled = true;

            UpdateControls();
        }

        private void mAutoResolveSharedCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Remove the existing auto-resolve options.
            mFilterOptions &= ~kAutoResolveOption_SharedMask;
            // Set the new option state.
            switch (mAutoResolveSharedCombo.SelectedIndex)
            {
                case AutoResolve_AcceptBase:
                    mFilterOptions |= kAutoResolveOption_Base;
                    break;
                case AutoResolve_AcceptFile1:
                    mFilterOptions |= kAutoResolveOption_File_1;
                    break;
                case AutoResolve_AcceptFile2:
                    mFilterOptions |= kAutoResolveOption_File_2;
                    break;
                case AutoResolve_DoNotResolve:
                default:
                    break;
            }

            mApplyFiltersBtn.Enabled = true;
            UpdateControls();
        }

        private void mAutoResolveModuleCallCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Remove the existing auto-resolve option.
            mFilterOptions &= ~kAutoResolveOption_ModuleCallMask;
            // Set the new option state.
            switch (mAutoResolveModuleCallCombo.SelectedIndex)
            {
                case AutoResolve_AcceptBase:
                    mFilterOptions |= kAutoResolveOption_ModuleCallBase;
                    break;
                case AutoResolve_AcceptFile1:
                    mFilterOptions |= kAutoResolveOption_ModuleCallFile1;
                    break;
                case AutoResolve_AcceptFile2:
                    mFilterOptions |= kAutoResolveOption_ModuleCallFile2;
                    break;
                case AutoResolve_DoNotResolve:
                default:
                    break;
            }

            mApplyFiltersBtn.Enabled = true;
            UpdateControls();
        }

        private void mApplyFiltersBtn_Click(object sender, EventArgs e)
        {
            bool reDiffFiles = false;
            // Ignore and auto-resolve bits change how the files are compared, so they are checked
            // against the owner's last build. For example, Ignore Shared with Accept File 1 gives
            // 16 | 128 = 144. If the last build used 0, a re-diff is needed.
            int ignoreOptionMask = mFilterOptions & kIgnoreOptionMask;
            if (mFileDifferControl.FileDifferPrevBuildIgnoreFlag != ignoreOptionMask)
            {
                // For a diff of more than two files, a re-diff recreates the merge file, so the
                // user confirms first; No is the default button. Any answer other than Yes returns
                // before anything is applied. Apply stays enabled and mFilterOptions keeps the
                // pending changes.
                if (mFileDifferControl.NumberOfFilesDiffed > 2)
                {
                    if (MessageBox.Show(Translator.Translate("APPLYING_OPTIONS_WILL_RECREATE_MERGE_FILE"),
                        mFileDifferControl.App.MessageBoxCaption,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning,
                        MessageBoxDefaultButton.Button2).CompareTo(DialogResult.Yes) != 0)
                    {
                        // User declined to change options.
                        return;
                    }
                }
                reDiffFiles = true;
            }

            int condenseOption = kFilterOption_CondenseNoDifferences;
            // The condense bit is kept only when a filter is active, whatever state its check box
            // is in.
            bool isCondenseApplicable = mFilterAllCheck.Checked ||
                                        mFilterStepPropertiesCheck.Checked ||
                                        mFilterElementsCheck.Checked;

            if (isCondenseApplicable && mCondenseNestedPropertiesCheck.Checked)
                mFilterOptions |= condenseOption;
            else
                mFilterOptions &= ~condenseOption;

            // Filters are applied before the re-diff, so ReDiffFiles runs with the new options
            // already passed to the owner.
            mFileDifferControl.ApplyFilters(mFilterOptions);

            mApplyFiltersBtn.Enabled = false;

            if (reDiffFiles)
            {
                mFileDifferControl.ReDiffFiles(false);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Container for designer components; it is null unless the designer adds some.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only disposes the container when called from Dispose(), not from a finalizer, and
            // only if the container exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mTabControl = new System.Windows.Forms.TabControl();
            this.mFiltersTabPage = new System.Windows.Forms.TabPage();
            this.mIgnoreOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this.mIgnoreSharedCheck = new System.Windows.Forms.CheckBox();
            this.mAutoResolveSharedLabel = new System.Windows.Forms.Label();
            this.mAutoResolveSharedCombo = new System.Windows.Forms.ComboBox();
            this.mIgnoreModuleCallCheck = new System.Windows.Forms.CheckBox();
            this.mAutoResolveModuleCallLabel = new System.Windows.Forms.Label();
            this.mAutoResolveModuleCallCombo = new System.Windows.Forms.ComboBox();
            this.mApplyFiltersBtn = new System.Windows.Forms.Button();
            this.mFilterStepPropertiesCheck = new System.Windows.Forms.CheckBox();
            this.mFilterElementsCheck = new System.Windows.Forms.CheckBox();
            this.mCondenseNestedPropertiesCheck = new System.Windows.Forms.CheckBox();
            this.mHideItemsWithNoDiffsLabel = new System.Windows.Forms.Label();
            this.mFilterAllCheck = new System.Windows.Forms.CheckBox();
            this.mTabControl.SuspendLayout();
            this.mFiltersTabPage.SuspendLayout();
            this.mIgnoreOptionsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mTabControl
            // 
            this.mTabControl.Controls.Add(this.mFiltersTabPage);
            this.mTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mTabControl.Location = new System.Drawing.Point(0, 0);
            this.mTabControl.Name = "mTabControl";
            this.mTabControl.SelectedIndex = 0;
            this.mTabControl.Size = new System.Drawing.Size(255, 465);
            this.mTabControl.TabIndex = 0;
            // 
            // mFiltersTabPage
            // 
            this.mFiltersTabPage.BackColor = System.Drawing.SystemColors.Window;
            this.mFiltersTabPage.Controls.Add(this.mIgnoreOptionsGroupBox);
            this.mFiltersTabPage.Controls.Add(this.mFilterAllCheck);
            this.mFiltersTabPage.Controls.Add(this.mHideItemsWithNoDiffsLabel);
            this.mFiltersTabPage.Controls.Add(this.mApplyFiltersBtn);
            this.mFiltersTabPage.Controls.Add(this.mFilterStepPropertiesCheck);
            this.mFiltersTabPage.Controls.Add(this.mFilterElementsCheck);
            this.mFiltersTabPage.Controls.Add(this.mCondenseNestedPropertiesCheck);
            this.mFiltersTabPage.Location = new System.Drawing.Point(4, 22);
            this.mFiltersTabPage.Name = "mFiltersTabPage";
            this.mFiltersTabPage.Padding = new System.Windows.Forms.Padding(3);
            this.mFiltersTabPage.Size = new System.Drawing.Size(247, 439);
            this.mFiltersTabPage.TabIndex = 0;
            this.mFiltersTabPage.Text = "FILTERS";
            // 
            // mIgnoreOptionsGroupBox
            // 
            this.mIgnoreOptionsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.mIgnoreOptionsGroupBox.Controls.Add(this.mIgnoreSharedCheck);
            this.mIgnoreOptionsGroupBox.Controls.Add(this.mAutoResolveSharedLabel);
            this.mIgnoreOptionsGroupBox.Controls.Add(this.mAutoResolveSharedCombo);
            this.mIgnoreOptionsGroupBox.Controls.Add(this.mIgnoreModuleCallCheck);
            this.mIgnoreOptionsGroupBox.Controls.Add(this.mAutoResolveModuleCallLabel);
            this.mIgnoreOptionsGroupBox.Controls.Add(this.mAutoResolveModuleCallCombo);
            this.mIgnoreOptionsGroupBox.Location = new System.Drawing.Point(6, 120);
            this.mIgnoreOptionsGroupBox.Name = "mIgnoreOptionsGroupBox";
            this.mIgnoreOptionsGroupBox.Size = new System.Drawing.Size(235, 153);
            this.mIgnoreOptionsGroupBox.TabIndex = 6;
            this.mIgnoreOptionsGroupBox.TabStop = false;
            this.mIgnoreOptionsGroupBox.Text = "IGNORE_OPTIONS";
            // 
            // mIgnoreSharedCheck
            // 
            this.mIgnoreSharedCheck.AutoSize = true;
            this.mIgnoreSharedCheck.Location = new System.Drawing.Point(6, 19);
            this.mIgnoreSharedCheck.Name = "mIgnoreSharedCheck";
            this.mIgnoreSharedCheck.Size = new System.Drawing.Size(155, 17);
            this.mIgnoreSharedCheck.TabIndex = 7;
            this.mIgnoreSharedCheck.Text = "IGNORE_SHARED_DIFFS";
            this.mIgnoreSharedCheck.UseVisualStyleBackColor = true;
            this.mIgnoreSharedCheck.CheckedChanged += new System.EventHandler(this.mIgnoreSharedCheck_CheckedChanged);
            // 
            // mAutoResolveSharedLabel
            // 
            this.mAutoResolveSharedLabel.AutoSize = true;
            this.mAutoResolveSharedLabel.Location = new System.Drawing.Point(24, 39);
            this.mAutoResolveSharedLabel.Name = "mAutoResolveSharedLabel";
            this.mAutoResolveSharedLabel.Size = new System.Drawing.Size(214, 13);
            this.mAutoResolveSharedLabel.TabIndex = 8;
            this.mAutoResolveSharedLabel.Text = "AUTO_RESOLVE_IGNORED_CONFLICTS";
            // 
            // mAutoResolveSharedCombo
            // 
            this.mAutoResolveSharedCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mAutoResolveSharedCombo.FormattingEnabled = true;
            this.mAutoResolveSharedCombo.Location = new System.Drawing.Point(27, 55);
            this.mAutoResolveSharedCombo.Name = "mAutoResolveSharedCombo";
            this.mAutoResolveSharedCombo.Size = new System.Drawing.Size(191, 21);
            this.mAutoResolveSharedCombo.TabIndex = 9;
            this.mAutoResolveSharedCombo.SelectedIndexChanged += new System.EventHandler(this.mAutoResolveSharedCombo_SelectedIndexChanged);
            // 
            // mIgnoreModuleCallCheck
            // 
            this.mIgnoreModuleCallCheck.AutoSize = true;
            this.mIgnoreModuleCallCheck.Location = new System.Drawing.Point(6, 82);
            this.mIgnoreModuleCallCheck.Name = "mIgnoreLVCallCheck";
            this.mIgnoreModuleCallCheck.Size = new System.Drawing.Size(191, 17);
            this.mIgnoreModuleCallCheck.TabIndex = 10;
            this.mIgnoreModuleCallCheck.Text = "IGNORE_MODULECALL_MINOR_DIFFS";
            this.mIgnoreModuleCallCheck.UseVisualStyleBackColor = true;
            this.mIgnoreModuleCallCheck.CheckedChanged += new System.EventHandler(this.mIgnoreModuleCallCheck_CheckedChanged);
            // 
            // mAutoResolveModuleCallLabel
            // 
            this.mAutoResolveModuleCallLabel.AutoSize = true;
            this.mAutoResolveModuleCallLabel.Location = new System.Drawing.Point(24, 102);
            this.mAutoResolveModuleCallLabel.Name = "mAutoResolveLVCallLabel";
            this.mAutoResolveModuleCallLabel.Size = new System.Drawing.Size(214, 13);
            this.mAutoResolveModuleCallLabel.TabIndex = 11;
            this.mAutoResolveModuleCallLabel.Text = "AUTO_RESOLVE_IGNORED_CONFLICTS";
            // 
            // mAutoResolveModuleCallCombo
            // 
            this.mAutoResolveModuleCallCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mAutoResolveModuleCallCombo.FormattingEnabled = true;
            this.mAutoResolveModuleCallCombo.Location = new System.Drawing.Point(27, 118);
            this.mAutoResolveModuleCallCombo.Name = "mAutoResolveLVCallCombo";
            this.mAutoResolveModuleCallCombo.Size = new System.Drawing.Size(191, 21);
            this.mAutoResolveModuleCallCombo.TabIndex = 12;
            this.mAutoResolveModuleCallCombo.SelectedIndexChanged += new System.EventHandler(this.mAutoResolveModuleCallCombo_SelectedIndexChanged);
            // 
            // mApplyFiltersBtn
            // 
            this.mApplyFiltersBtn.Location = new System.Drawing.Point(6, 279);
            this.mApplyFiltersBtn.Name = "mApplyFiltersBtn";
            this.mApplyFiltersBtn.Size = new System.Drawing.Size(75, 23);
            this.mApplyFiltersBtn.TabIndex = 13;
            this.mApplyFiltersBtn.Text = "APPLY";
            this.mApplyFiltersBtn.UseVisualStyleBackColor = true;
            this.mApplyFiltersBtn.Click += new System.EventHandler(this.mApplyFiltersBtn_Click);
            // 
            // mFilterStepPropertiesCheck
            // 
            this.mFilterStepPropertiesCheck.AutoSize = true;
            this.mFilterStepPropertiesCheck.Location = new System.Drawing.Point(6, 48);
            this.mFilterStepPropertiesCheck.Name = "mFilterStepPropertiesCheck";
            this.mFilterStepPropertiesCheck.Size = new System.Drawing.Size(172, 17);
            this.mFilterStepPropertiesCheck.TabIndex = 3;
            this.mFilterStepPropertiesCheck.Text = "FILTER_STEP_PROPERTIES";
            this.mFilterStepPropertiesCheck.UseVisualStyleBackColor = true;
            this.mFilterStepPropertiesCheck.CheckedChanged += new System.EventHandler(this.mFilterStepPropertiesCheck_CheckedChanged);
            // 
            // mFilterElementsCheck
            // 
            this.mFilterElementsCheck.AutoSize = true;
            this.mFilterElementsCheck.Location = new System.Drawing.Point(6, 67);
            this.mFilterElementsCheck.Name = "mFilterElementsCheck";
            this.mFilterElementsCheck.Size = new System.Drawing.Size(127, 17);
            this.mFilterElementsCheck.TabIndex = 4;
            this.mFilterElementsCheck.Text = "FILTER_ELEMENTS";
            this.mFilterElementsCheck.UseVisualStyleBackColor = true;
            this.mFilterElementsCheck.CheckedChanged += new System.EventHandler(this.mFilterElementsCheck_CheckedChanged);
            // 
            // mCondenseNestedPropertiesCheck
            // 
            this.mCondenseNestedPropertiesCheck.AutoSize = true;
            this.mCondenseNestedPropertiesCheck.Location = new System.Drawing.Point(6, 97);
            this.mCondenseNestedPropertiesCheck.Name = "mCondenseNestedPropertiesCheck";
            this.mCondenseNestedPropertiesCheck.Size = new System.Drawing.Size(216, 17);
            this.mCondenseNestedPropertiesCheck.TabIndex = 5;
            this.mCondenseNestedPropertiesCheck.Text = "CONDENSE_NESTED_DIFFERENCES";
            this.mCondenseNestedPropertiesCheck.UseVisualStyleBackColor = true;
            this.mCondenseNestedPropertiesCheck.CheckedChanged += new System.EventHandler(this.mCondenseObjectsWithNoDiffsCheck_CheckedChanged);
            // 
            // mHideItemsWithNoDiffsLabel
            // 
            this.mHideItemsWithNoDiffsLabel.AutoSize = true;
            this.mHideItemsWithNoDiffsLabel.Location = new System.Drawing.Point(3, 11);
            this.mHideItemsWithNoDiffsLabel.Name = "mHideItemsWithNoDiffsLabel";
            this.mHideItemsWithNoDiffsLabel.Size = new System.Drawing.Size(209, 13);
            this.mHideItemsWithNoDiffsLabel.TabIndex = 1;
            this.mHideItemsWithNoDiffsLabel.Text = "HIDE_ITEMS_WITH_NO_DIFFERENCES";
            // 
            // mFilterAllCheck
            // 
            this.mFilterAllCheck.AutoSize = true;
            this.mFilterAllCheck.Location = new System.Drawing.Point(6, 29);
            this.mFilterAllCheck.Name = "mFilterAllCheck";
            this.mFilterAllCheck.Size = new System.Drawing.Size(88, 17);
            this.mFilterAllCheck.TabIndex = 2;
            this.mFilterAllCheck.Text = "FILTER_ALL";
            this.mFilterAllCheck.UseVisualStyleBackColor = true;
            this.mFilterAllCheck.CheckedChanged += new System.EventHandler(this.mFilterAllCheck_CheckedChanged);
            // 
            // DifferFiltersControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mTabControl);
            this.Name = "DifferFiltersControl";
            this.Size = new System.Drawing.Size(255, 465);
            this.mTabControl.ResumeLayout(false);
            this.mFiltersTabPage.ResumeLayout(false);
            this.mFiltersTabPage.PerformLayout();
            this.mIgnoreOptionsGroupBox.ResumeLayout(false);
            this.mIgnoreOptionsGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
