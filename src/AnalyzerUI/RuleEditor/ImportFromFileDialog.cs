/*
 * Lets the user pick a rules file, lists its rules and rule modules in a DragonNet panel with
 * check boxes, and copies the checked items into the analyzer's custom rules file. Initialize must
 * run after construction to localize the form and set up the panel's columns, and the Import
 * button stays disabled until a file has been read. Browsing reads the file, builds a fresh
 * ImportExportDialogUtilities with every item preselected, and installs a new root row whose
 * groups and items take their check state from that object. Import asks for confirmation before
 * replacing items or copying modules missing on disk, then reports counts and refreshes the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Win32;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace AnalyzerUI.RuleEditor
{
    /// <summary>
    /// Dialog for importing rules and rule modules from rules files.
    /// </summary>
    public class ImportFromFileDialog : Form
    {
        #region Static functions
        static bool RuleExistsInGlobalRulesFile(NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule rule)
        {
            // Matches on Id, ignoring case, against each rule in Utilities.Analyzer.Rules; used
            // both to tag existing rows and to decide whether to warn before import.
            foreach (NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule r in Utilities.Analyzer.Rules)
                if (MiscUtil.StringEqualsIgnoreCase(rule.Id, r.Id))
                    return true;

            return false;
        }
        static bool RuleModuleExistsInGlobalRulesFile(NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule ruleModule)
        {
            // A rule module counts as existing only when both its Path and its Function match,
            // ignoring case; the same path with a different function is treated as new.
            foreach (NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule rm in Utilities.Analyzer.RuleModules)
                if (MiscUtil.StringEqualsIgnoreCase(rm.Module.Path, ruleModule.Module.Path) && MiscUtil.StringEqualsIgnoreCase(rm.Module.Function, ruleModule.Module.Function))
                    return true;

            return false;
        }
        static bool RuleModuleNotFoundOnDisk(NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule ruleModule)
        {
            // An empty AbsolutePath is the not-found sign, the same test the row classes use for
            // the red text and the tooltip.
            return ruleModule.Module.AbsolutePath.Length == 0;
        }
        #endregion // Static functions

        #region RuleModuleDragonRowData types

        /// <summary>
        /// Root of the import list, with one child per non-empty group, rules first, so a file with
        /// no rules or no modules shows no empty heading.
        /// </summary>
        class ImportListDragonRootData : DragonNet.Data
        {
            public ImportListDragonRootData(ImportFromFileDialog control)
            {
                mParentControl = control;
            }

            public override int GetNumChildren()
            {
                int count = 0;

                if (ShowingRules)
                    count++;

                if (ShowingRuleModules)
                    count++;

                return count;
            }
            public override DragonNet.Data CreateChildData(int num)
            {
                // Maps the visible child index to a fixed slot, 0 for rules and 1 for rule
                // modules, by skipping slots whose group is hidden. With no rules but some
                // modules, GetNumChildren is 1 and num 0 becomes 1, giving the module group; with
                // both shown, 0 and 1 pass through unchanged. An index past the visible groups
                // falls through the switch and returns null.
                if (!ShowingRules && num >= 0)
                    ++num;

                if ((!ShowingRuleModules) && num >= 1)
                    ++num;

                DragonNet.Data retVal = null;
                switch (num)
                {
                    case 0:
                        retVal = new RuleGroupDragonRowData(mParentControl);
                        break;
                    case 1:
                        retVal = new RuleModuleGroupDragonRowData(mParentControl);
                        break;
                }

                return retVal;
            }
            public override void MessageItem(ref DragonNet.TIWMsg msg)
            {
            }
            //---------------------------------------------------------------------------
            // Private
            //---------------------------------------------------------------------------
            bool ShowingRules
            {
                get
                {
                    // Reads the dialog's current mUtilities on each call, so the answer follows
                    // whichever file was loaded last.
                    return mParentControl.mUtilities.RulesFile.Rules.Count > 0;
                }
            }
            bool ShowingRuleModules
            {
                get
                {
                    return mParentControl.mUtilities.RulesFile.RuleModules.Count > 0;
                }
            }
            ImportFromFileDialog mParentControl;
        }

        class RuleGroupDragonRowData : ImportExportGroupDragonRowDataBase
        {
            /// <summary>
            /// The group captures the dialog's mUtilities when created, so a new root and new
            /// groups must be built whenever mUtilities is replaced, as SetRulesFileToImport does.
            /// </summary>
            public RuleGroupDragonRowData(ImportFromFileDialog control)
                : base(control.mUtilities, LocalizeString("RULES_GROUP"))
            {
            }

            public override int GetNumChildren()
            {
                return DialogUtilities.RulesFile.Rules.Count;
            }

            public override DragonNet.Data CreateChildData(int num)
            {
                // num indexes the source file's Rules directly; each row shares SelectedRules, so
                // its check box both shows and edits the import selection.
                return new RuleDragonRowData(DialogUtilities.SelectedRules, DialogUtilities.RulesFile.Rules[num]);
            }
        }

        class RuleModuleGroupDragonRowData : ImportExportGroupDragonRowDataBase
        {
            public RuleModuleGroupDragonRowData(ImportFromFileDialog control)
                : base(control.mUtilities, LocalizeString("RULE_MODULES_GROUP"))
            {
            }

            public override int GetNumChildren()
            {
                return DialogUtilities.RulesFile.RuleModules.Count;
            }

            public override DragonNet.Data CreateChildData(int num)
            {
                return new RuleModuleDragonRowData(DialogUtilities.SelectedRuleModules, DialogUtilities.RulesFile.RuleModules[num]);
            }
        }
        class RuleDragonRowData : ImportExportRuleDragonRowData
        {
            public RuleDragonRowData(IList<NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule> selectedRules, NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule rule)
                : base(selectedRules, rule)
            {
            }

            override protected string ItemName
            {
                get
                {
                    // Rules already present among the analyzer's rules get the localized exists
                    // tag, worked out again on every call, so it can change after an import.
                    string name = Rule.DisplayName;
                    if (ImportFromFileDialog.RuleExistsInGlobalRulesFile(Rule))
                        name += LocalizeString("ITEM_EXISTS_TAG");

                    return name;
                }
            }
        }

        class RuleModuleDragonRowData : ImportExportRuleModuleDragonRowData
        {
            public RuleModuleDragonRowData(IList<NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule> selectedRuleModules, NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule ruleModule)
                : base(selectedRuleModules, ruleModule)
            {
            }

            override protected string ItemName
            {
                get
                {
                    string name = RuleModule.Module.Description;
                    if( ImportFromFileDialog.RuleModuleExistsInGlobalRulesFile(RuleModule))
                        name += LocalizeString("ITEM_EXISTS_TAG");
                    return name;
                }
            }
        }

        #endregion // RuleModuleDragonRowData types

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public ImportFromFileDialog()
        {
            // Builds the controls only; Initialize must be called before the dialog is shown.
            InitializeComponent();
        }

        /// <summary>
        /// Initialize the dialog.
        /// </summary>
        public void Initialize()
        {
            // initialize browse button
            mBrowseButton.Text = "";
            // The button shows an icon instead of text, and its tooltip key is translated with
            // this dialog's resource section.
            mBrowseButton.Image = Utilities.GetImage("NI_SequenceEditor\\StepSettings\\ni_Browse.ico");
            ITranslator translator = Utilities.GetTranslator(ResourceString);
            mBrowseButton.Translate(translator);

            // Sets up the panel's columns once; rows loaded later route their messages by the
            // column IDs defined there.
            ImportExportDialogUtilities.InitializeDragon(mImportListDragon);
            // No file is loaded yet, so mUtilities is null and this disables Import.
            EnableImportButton();

            // Replaces the resource keys that InitializeComponent sets as control texts with
            // strings from this dialog's section.
            Utilities.LocalizeStrings(this, ResourceString);
        }

        /// <summary>
        /// Resource string for this dialog.
        /// </summary>
        static string ResourceString
        {
            get
            {
                return "ANALYZER_IMPORT_ITEMS_DIALOG";
            }
        }
        /// <summary>
        /// Localize a string within this dialog's context.
        /// </summary>
        public static string LocalizeString(string text)
        {
            return Utilities.LocalizeString(text, ResourceString);
        }
        #endregion // Construction

        #region Private
        void EnableImportButton()
        {
            // Import is enabled only once a rules file has been read; mImportButton_Click relies
            // on this when it uses mUtilities without a null check.
            mImportButton.Enabled = mUtilities != null;
        }
        void SetRulesFileToImport(NationalInstruments.TestStand.Interop.SequenceAnalyzer.RulesFile rulesFile)
        {
            // A new utilities object drops any selection from a previously loaded file.
            mUtilities = new ImportExportDialogUtilities(rulesFile);
            // Every item starts checked, so importing without changes takes the whole file.
            SelectItemsForImport();

            // The old root's group rows hold the previous utilities object, so a new root is
            // needed for the list to show the new file.
            mImportListDragon.RootObject = new ImportListDragonRootData(this);
            ImportExportDialogUtilities.ExpandAllDragonItems(mImportListDragon);

            EnableImportButton();
        }
        void SelectItemsForImport()
        {
            foreach (NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule rule in mUtilities.RulesFile.Rules)
                mUtilities.SelectedRules.Add(rule);

            foreach (NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule ruleModule in mUtilities.RulesFile.RuleModules)
                mUtilities.SelectedRuleModules.Add(ruleModule);
        }
        #endregion // Private

        #region Event handlers
        void mBrowseButton_Click(object sender, EventArgs e)
        {
            // The last loaded path seeds the browse dialog; when none has been loaded, it starts
            // from an ExportedRules.tsarules file under a directory taken from GetTestStandPath.
            string initialDir = mPathTextBox.Text;
            if (string.IsNullOrEmpty(initialDir) )
            {
               string basePath = Utilities.Engine.GetTestStandPath((TestStandPaths)7);
               initialDir = basePath + @"\Analyzer\ExportedRules.tsarules";
            }

            string path = Utilities.BrowseToReadRulesFile(initialDir);
            // On a null path the dialog keeps its current file and path.
            if (path != null)
            {
                bool readFailed = false;

                NationalInstruments.TestStand.Interop.SequenceAnalyzer.RulesFile rulesFile = Utilities.Analyzer.NewRulesFile();

                rulesFile.Path = path;
                // A COMException from Read is shown to the user and the previously loaded file and
                // path stay in place; other exception types propagate.
                try
                {
                    rulesFile.Read();
                }
                catch (System.Runtime.InteropServices.COMException exception)
                {
                    Utilities.DisplayException(exception);
                    readFailed = true;
                }
                if (!readFailed)
                {
                    SetRulesFileToImport(rulesFile);
                    mPathTextBox.Text = path;
                }
           }
        }

        bool WarnUserIfRuleModulePathsNotFoundOnDisk()
        {
            // Returns true to go on with the import: without asking when every selected module has
            // a non-empty AbsolutePath, otherwise only if the user presses OK on the localized
            // warning. One missing module is enough to ask.
            bool warn = false;

            // check if any of the paths do not exist
            foreach (NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule ruleModule in mUtilities.SelectedRuleModules)
            {
                if (ImportFromFileDialog.RuleModuleNotFoundOnDisk(ruleModule))
                {
                    warn = true;
                    break;
                }
            }
            bool doImport = true;
            if (warn)
            {
                string message = LocalizeString("RULE_MODULES_NOT_FOUND_WARNING_MESSAGE");
                doImport = DialogResult.OK == MessageBox.Show(message, Utilities.MessageBoxCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
            }

            return doImport;
        }
        bool WarnUserIfReplacingItems()
        {
            // Asks once, before copying, if any selected rule or rule module already exists among
            // the analyzer's items; the module loop runs only when no rule matched. Returns true
            // when nothing would be replaced or when the user presses OK.
            bool warn = false;

            // check if any of the selected items already exist
            foreach (NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule rule in mUtilities.SelectedRules)
            {
                if (ImportFromFileDialog.RuleExistsInGlobalRulesFile(rule))
                {
                    warn = true;
                    break;
                }
            }
            if( !warn)
            {
                foreach (NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule ruleModule in mUtilities.SelectedRuleModules)
                {
                    if (ImportFromFileDialog.RuleModuleExistsInGlobalRulesFile(ruleModule))
                    {
                        warn = true;
                        break;
                    }
                }
            }
            bool doImport = true;
            if (warn)
            {
                string message = LocalizeString("REPLACING_ITEMS_WARNING_MESSAGE");
                doImport = DialogResult.OK == MessageBox.Show(message, Utilities.MessageBoxCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
            }

            return doImport;
        }

        void mImportButton_Click(object sender, EventArgs e)
        {
            // With nothing checked a warning is shown and the dialog stays open without copying.
            if (mUtilities.SelectedRuleModules.Count == 0 && mUtilities.SelectedRules.Count == 0)
            {
                Utilities.ShowWarningMessageBox("NOTHING_TO_IMPORT_MESSAGE", ResourceString);
                return;
            }


            // The && short-circuits, so cancelling the replacement prompt also skips the
            // missing-module prompt and copies nothing.
            if (WarnUserIfReplacingItems() && WarnUserIfRuleModulePathsNotFoundOnDisk())
            {
                int numItemsReplaced;
                string[] warnings;

                // Items go into the analyzer's CustomRulesFile, and selectedCount includes the
                // replaced items.
                int selectedCount = mUtilities.CopySelectedItemsToFile(Utilities.Analyzer.CustomRulesFile, out numItemsReplaced, out warnings);

                // Any warnings are joined one per line into %1 of the localized message.
                if (warnings != null && warnings.Length > 0)
                {
                    string message = LocalizeString("IMPORT_CONFORM_MODIFICATIONS_MESSAGE");
                    message = message.Replace("%1", string.Join("\n",warnings));    // replace with a string of all warnings
                    Utilities.ShowMessageBox(message, MessageBoxIcon.Warning);
                }

                string status = LocalizeString("IMPORT_STATUS_MESSAGE");
                status = status.Replace("%1", MiscUtil.IntToString(selectedCount, true)); // number of items imported
                status = status.Replace("%2", MiscUtil.IntToString(numItemsReplaced, true));  // number of items replaced
                status = status.Replace("%3", mUtilities.RulesFile.Path);   // path to the rules file from which items were imported
                Utilities.ShowMessageBox(status, MessageBoxIcon.Information);

                // Redraws the list; names are worked out again in ItemName, so the exists tag can
                // reflect the import.
                mImportListDragon.Refresh();
            }
        }
        private void ImportFromFileDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Utilities.DisplayHelpTopic(TSHelpManager.HelpIDs.AnalyzerImportItemsDialogHelpId);
        }
        #endregion // Event handlers

        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on explicit disposal, then lets Form release the
            // rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion // Dispose

        #region Windows Forms Designer generated code

        /// <summary>
        /// Designer layout. Control texts here are resource keys that Initialize replaces through
        /// LocalizeStrings. mPathTextBox is read-only, so the path changes only by browsing, and
        /// mCloseButton is the CancelButton with DialogResult Cancel, so Escape or Close ends the
        /// dialog.
        /// </summary>
        void InitializeComponent()
        {
            this.mBrowseButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mPathTextBox = new System.Windows.Forms.TextBox();
            this.mImportFilePathLabel = new System.Windows.Forms.Label();
            this.mLabel = new System.Windows.Forms.Label();
            this.mImportButton = new System.Windows.Forms.Button();
            this.mCloseButton = new System.Windows.Forms.Button();
            this.mImportListDragon = new DragonNet.WndPropertyPanel();
            this.SuspendLayout();
            // 
            // mBrowseButton
            // 
            this.mBrowseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mBrowseButton.Location = new System.Drawing.Point(447, 22);
            this.mBrowseButton.Name = "mBrowseButton";
            this.mBrowseButton.Size = new System.Drawing.Size(24, 24);
            this.mBrowseButton.TabIndex = 2;
            this.mBrowseButton.ToolTipText = "BROWSE_BUTTON_TOOLTIP";
            this.mBrowseButton.UseVisualStyleBackColor = true;
            this.mBrowseButton.Click += mBrowseButton_Click;
            // 
            // mPathTextBox
            // 
            this.mPathTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.mPathTextBox.Location = new System.Drawing.Point(12, 25);
            this.mPathTextBox.Name = "mPathTextBox";
            this.mPathTextBox.ReadOnly = true;
            this.mPathTextBox.Size = new System.Drawing.Size(427, 20);
            this.mPathTextBox.TabIndex = 10;
            // 
            // mImportFilePathLabel
            // 
            this.mImportFilePathLabel.AutoSize = true;
            this.mImportFilePathLabel.Location = new System.Drawing.Point(9, 9);
            this.mImportFilePathLabel.Name = "mImportFilePathLabel";
            this.mImportFilePathLabel.Size = new System.Drawing.Size(112, 13);
            this.mImportFilePathLabel.TabIndex = 19;
            this.mImportFilePathLabel.Text = "IMPORT_FILE_PATH";
            // 
            // mLabel
            // 
            this.mLabel.AutoSize = true;
            this.mLabel.Location = new System.Drawing.Point(9, 61);
            this.mLabel.Name = "mLabel";
            this.mLabel.Size = new System.Drawing.Size(195, 13);
            this.mLabel.TabIndex = 18;
            this.mLabel.Text = "SELECT_ITEMS_TO_IMPORT_LABEL";
            // 
            // mImportButton
            // 
            this.mImportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mImportButton.Location = new System.Drawing.Point(315, 341);
            this.mImportButton.Name = "mImportButton";
            this.mImportButton.Size = new System.Drawing.Size(75, 23);
            this.mImportButton.TabIndex = 4;
            this.mImportButton.Text = "IMPORT_BUTTON";
            this.mImportButton.UseVisualStyleBackColor = true;
            this.mImportButton.Click += mImportButton_Click;
            // 
            // mCloseButton
            // 
            this.mCloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCloseButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCloseButton.Location = new System.Drawing.Point(396, 341);
            this.mCloseButton.Name = "mCloseButton";
            this.mCloseButton.Size = new System.Drawing.Size(75, 23);
            this.mCloseButton.TabIndex = 5;
            this.mCloseButton.Text = "CLOSE_BUTTON";
            this.mCloseButton.UseVisualStyleBackColor = true;
            // 
            // mImportListDragon
            // 
            this.mImportListDragon.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mImportListDragon.AutoSizeFirstColumn = true;
            this.mImportListDragon.BackColor = System.Drawing.SystemColors.Window;
            this.mImportListDragon.Location = new System.Drawing.Point(12, 77);
            this.mImportListDragon.Name = "mImportListDragon";
            this.mImportListDragon.ReduceRowPadding = true;
            this.mImportListDragon.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mImportListDragon.Size = new System.Drawing.Size(457, 258);
            this.mImportListDragon.TabIndex = 3;
            // 
            // ImportFromFileDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.CancelButton = this.mCloseButton;
            this.ClientSize = new System.Drawing.Size(481, 374);
            this.Controls.Add(this.mBrowseButton);
            this.Controls.Add(this.mPathTextBox);
            this.Controls.Add(this.mImportFilePathLabel);
            this.Controls.Add(this.mLabel);
            this.Controls.Add(this.mImportListDragon);
            this.Controls.Add(this.mImportButton);
            this.Controls.Add(this.mCloseButton);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(282, 275);
            this.Name = "ImportFromFileDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "IMPORT_FROM_FILE_DIALOG_TITLE";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ImportFromFileDialog_HelpRequested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion // Windows Forms Designer generated code
        #region Instance members
        /// <summary>
        /// Null until a rules file has been read, and replaced by SetRulesFileToImport after each
        /// successful browse and read.
        /// </summary>
        ImportExportDialogUtilities mUtilities;

        System.ComponentModel.IContainer components;
        NationalInstruments.TestStand.SeqEdit.Support.TSButton mBrowseButton;
        System.Windows.Forms.TextBox mPathTextBox;
        System.Windows.Forms.Label mImportFilePathLabel;
        System.Windows.Forms.Label mLabel;
        DragonNet.WndPropertyPanel mImportListDragon;
        System.Windows.Forms.Button mImportButton;
        System.Windows.Forms.Button mCloseButton;
        #endregion // Instance members
    }
}
