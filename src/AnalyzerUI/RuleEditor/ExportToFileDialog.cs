/*
 * Shows the rules and rule modules of Utilities.Analyzer.CustomRulesFile as a tree with two
 * groups, and writes the selected items to a new rules file at a path the user browses to.
 * Initialize must be called after construction and before the form is shown: it fills the filtered
 * item lists, hooks the selection event and attaches the tree root. The root creates one group row
 * for rules and one for rule modules. Each group row reads its children from those lists and
 * passes them the shared selection sets. Export copies the selection into a fresh rules file,
 * writes it and reports how many items were exported.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;

namespace AnalyzerUI.RuleEditor
{
    public partial class ExportToFileDialog : Form
    {
        public ExportToFileDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Created in Initialize and null until then. EnableExportButton and both group row
        /// constructors dereference it.
        /// </summary>
        ImportExportDialogUtilities mUtilities;

        /// <summary>
        /// Filled once by CreateExportableItemLists. The group rows index these lists by child
        /// number, so their order is the tree's row order.
        /// </summary>
        List<Rule> mExportableRules = new List<Rule>();
        List<RuleModule> mExportableRuleModules = new List<RuleModule>();

        public void Initialize()
        {
            mUtilities = new ImportExportDialogUtilities(Utilities.Analyzer.CustomRulesFile);

            // The lists must be filled before RootObject is set below, because the group rows take
            // their child counts from them.
            CreateExportableItemLists();

            // Keeps the Export button's enabled state in step with every later selection change.
            mUtilities.SelectionChanged += new EventHandler(mUtilities_SelectionChanged);

            ImportExportDialogUtilities.InitializeDragon(mExportListDragon);
            mExportListDragon.RootObject = new ExportListDragonRootData(this);

            // Sets the starting state, since no SelectionChanged has fired yet.
            EnableExportButton();

            ImportExportDialogUtilities.ExpandAllDragonItems(mExportListDragon);

            Utilities.LocalizeStrings(this, ResourceString);
        }

        static string ResourceString { get { return "ANALYZER_EXPORT_ITEMS_DIALOG"; } }

        static string LocalizeString(string text)
        {
            return Utilities.LocalizeString(text, ResourceString);
        }

        void CreateExportableItemLists()
        {
            // Built-in items are left out unless editing built-in items is enabled. For example,
            // with that flag off, a file holding 3 built-in rules and 2 other rules lists only the
            // 2.
            foreach (Rule rule in mUtilities.RulesFile.Rules)
                if (Utilities.EnableEditingBuiltinItems || !rule.IsBuiltin)
                    mExportableRules.Add(rule);

            foreach (RuleModule ruleModule in mUtilities.RulesFile.RuleModules)
                if (Utilities.EnableEditingBuiltinItems || !ruleModule.IsBuiltin)
                    mExportableRuleModules.Add(ruleModule);
        }

        void mUtilities_SelectionChanged(object sender, EventArgs e)
        {
            EnableExportButton();
        }

        void mExportButton_Click(object sender, EventArgs e)
        {
            string exportPath = Utilities.Engine.GetTestStandPath((TestStandPaths)7);
            exportPath += "\\Analyzer\\ExportedRules.tsarules";
            // The default path is built from the engine's path table with a fixed file name
            // appended. It is passed to the browse call as the starting choice.
            exportPath = Utilities.BrowseToWriteRulesFile(exportPath);
            // A null path skips the export entirely.
            if (exportPath != null)
            {
                RulesFile exportRuleFile = Utilities.Analyzer.NewRulesFile();
                exportRuleFile.Path = exportPath;
                int copiedItemCount;
                string[] conflictingTypePaletteNames;
                // The returned count is the number reported as %1 in the message below.
                int exportedItemCount = mUtilities.CopySelectedItemsToFile(exportRuleFile, out copiedItemCount, out conflictingTypePaletteNames);
                // Only the write and the message are guarded. A COMException is shown to the user,
                // and the dialog stays open either way because no DialogResult is set.
                try
                {
                    exportRuleFile.Write();
                    Utilities.ShowMessageBox(LocalizeString("EXPORT_STATUS_MESSAGE")
                        .Replace("%1", MiscUtil.IntToString(exportedItemCount, true))
                        .Replace("%2", exportRuleFile.Path), MessageBoxIcon.Asterisk);
                }
                catch (COMException exc)
                {
                    Utilities.DisplayException(exc);
                }
            }
        }

        void EnableExportButton()
        {
            // mUtilities decides whether anything is selected in either group.
            mExportButton.Enabled = mUtilities.ItemsAreSelected;
        }

        private class ExportListDragonRootData : Data
        {
            ExportToFileDialog mParentControl;

            public ExportListDragonRootData(ExportToFileDialog control)
            {
                mParentControl = control;
            }

            #region Data Members

            public override int GetNumChildren()
            {
                // Fixed at two groups, matching the two cases in CreateChildData.
                return 2;
            }

            public override Data CreateChildData(int num)
            {
                Data data = null;
                // Index 0 gives the rules group and index 1 the rule modules group. Any other
                // index returns null.
                switch (num)
                {
                    case 0:
                        data = new RuleGroupDragonRowData(mParentControl);
                        break;
                    case 1:
                        data = new RuleModuleGroupDragonRowData(mParentControl);
                        break;
                }
                return data;
            }

            /// <summary>
            /// Messages sent to the root are ignored.
            /// </summary>
            public override void MessageItem(ref TIWMsg msg)
            {
            }

            #endregion
        }

        class RuleGroupDragonRowData : ImportExportGroupDragonRowDataBase
        {

            ExportToFileDialog mParentControl;

            public RuleGroupDragonRowData(ExportToFileDialog control)
                : base(control.mUtilities, LocalizeString("RULES_GROUP"))
            {
                mParentControl = control;
            }

            public override int GetNumChildren()
            {
                return mParentControl.mExportableRules.Count;
            }

            public override Data CreateChildData(int num)
            {
                // The row receives the shared rules selection set along with the rule at this
                // index of mExportableRules.
                return new ImportExportRuleDragonRowData(DialogUtilities.SelectedRules, mParentControl.mExportableRules[num]);
            }
        }

        class RuleModuleGroupDragonRowData : ImportExportGroupDragonRowDataBase
        {
            ExportToFileDialog mParentControl;

            public RuleModuleGroupDragonRowData(ExportToFileDialog control)
                : base(control.mUtilities, LocalizeString("RULE_MODULES_GROUP"))
            {
                mParentControl = control;
            }

            public override int GetNumChildren()
            {
                return mParentControl.mExportableRuleModules.Count;
            }

            public override Data CreateChildData(int num)
            {
                // Same pattern as the rules group, using the shared rule module selection set.
                return new ImportExportRuleModuleDragonRowData(DialogUtilities.SelectedRuleModules, mParentControl.mExportableRuleModules[num]);
            }
        }

        void ExportToFileDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Raised by the form's HelpRequested event, which the designer wires up.
            Utilities.DisplayHelpTopic(TSHelpManager.HelpIDs.AnalyzerExportItemsDialogHelpId);
        }
    }
}
