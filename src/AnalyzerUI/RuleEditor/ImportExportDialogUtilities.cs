/*
 * Tracks which rules and rule modules of one rules file the user has checked in the import and
 * export dialogs, and supplies the row objects that show them in a DragonNet property panel. Item
 * rows read and write their check state directly in the selection lists held by
 * ImportExportDialogUtilities. Those lists are NotifyingList instances whose Add, Insert, Remove,
 * RemoveAt and Clear raise Changed, which the utilities object forwards as SelectionChanged. Group
 * rows span all columns and create their item rows on demand, while item rows have no children.
 * CopySelectedItemsToFile then clones the checked items into a destination rules file, replacing
 * entries that already exist there.
 */
using System;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using System.Collections.Generic;

namespace AnalyzerUI.RuleEditor
{
    /// <summary>
    /// List class that reports if it has changed.
    /// </summary>
    internal class NotifyingList<T> : IList<T>
    {
        /// <summary>
        /// Raised after Add, Insert, RemoveAt and Clear, and after Remove only when an item was
        /// actually removed.
        /// </summary>
        public event EventHandler Changed;
        private void OnChanged(EventArgs e)
        {
            // Checks for subscribers first because invoking a null delegate would throw
            // NullReferenceException.
            if( Changed != null)
                Changed(this, e);
        }

        public int IndexOf(T item)
        {
            return mList.IndexOf(item);
        }

        public void Insert(int index, T item)
        {
            mList.Insert(index, item);
            OnChanged(EventArgs.Empty);
        }

        public void RemoveAt(int index)
        {
            mList.RemoveAt(index);
            OnChanged(EventArgs.Empty);
        }

        public T this[int index]
        {
            get
            {
                return mList[index];
            }
            set
            {
                mList[index] = value;
            }
        }

        public void Add(T item)
        {
            mList.Add(item);
            OnChanged(EventArgs.Empty);
        }

        public void Clear()
        {
            mList.Clear();
            OnChanged(EventArgs.Empty);
        }

        public bool Contains(T item)
        {
            return mList.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            throw new InvalidOperationException("The method or operation is not implemented.");
        }

        public int Count
        {
            get { return mList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            // Remove returns false when the item is absent, and Changed is skipped then, so
            // listeners hear only of real changes.
            bool removed = mList.Remove(item);
            if (removed)
                OnChanged(EventArgs.Empty);
            return removed;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return mList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mList.GetEnumerator();
        }
        #region Instance data
        /// <summary>
        /// Backing store; it accepts duplicates, so callers such as SetNumericValue check Contains
        /// before Add.
        /// </summary>
        List<T> mList = new List<T>();
        #endregion // Instance data
    }

    /// <summary>
    /// Utilities that may be shared among the rule and rule module import and export dialogs.
    /// </summary>
    internal class ImportExportDialogUtilities
    {
        /// <summary>
        /// Sets up the 3rd party editor's columns for this dialog.
        /// </summary>
        public static void InitializeDragon(DragonNet.WndPropertyPanel dragon)
        {
            // Column ID 1, with no header text, holds the check boxes that item rows create in
            // CreateInputWindow.
            DragonNet.HeaderManager.Column col1 = new DragonNet.HeaderManager.Column("", 25, 25, true, 1);
            col1.HiddenInHeader = true;
            dragon.Columns.Add(col1);

            // Column ID 2 shows the item or group name. The row classes route messages and string
            // values by these IDs, so changing them here means changing MessageItem,
            // CreateInputWindow and GetStringValue as well.
            dragon.Columns.Add("ITEM_NAME_COLUMN", 200, true, 2);

            // highlight the text in this column when item gets selected
            dragon.SelectionColumnID = 2;
        }
        /// <summary>
        /// Expand all tree control items in the 3rd party editor.
        /// </summary>
        public static void ExpandAllDragonItems(DragonNet.WndPropertyPanel dragon)
        {
            // Expands only the root's direct children, which are the group rows; item rows report
            // no children, so this one level shows every item.
            DragonNet.Data root = dragon.RootObject;
            for (int i = 0; i < root.GetNumChildren(); ++i)
                root.GetChild(i).Expand();
        }

        public event EventHandler SelectionChanged;

        public ImportExportDialogUtilities(NationalInstruments.TestStand.Interop.SequenceAnalyzer.RulesFile rulesFile)
        {
            // The source rules file whose items are listed, and which CopySelectedItemsToFile
            // walks.
            mRulesFile = rulesFile;

            // Both lists feed one handler, so a change to either selection raises a single
            // SelectionChanged with this object as sender.
            mSelectedRules.Changed += new EventHandler(mList_Changed);
            mSelectedRuleModules.Changed += new EventHandler(mList_Changed);
        }

        void mList_Changed(object sender, EventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(this, EventArgs.Empty);
        }

        public NationalInstruments.TestStand.Interop.SequenceAnalyzer.RulesFile RulesFile
        {
            get { return mRulesFile; }
        }
        public IList<NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule> SelectedRules
        {
            get { return mSelectedRules; }
        }
        public IList<NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule> SelectedRuleModules
        {
            get { return mSelectedRuleModules; }
        }
        public bool ItemsAreSelected
        {
            get
            {
                // True when at least one rule or rule module is checked.
                return (mSelectedRuleModules.Count > 0 || mSelectedRules.Count > 0);
            }
        }

        /// <summary>
        /// Copies each selected item into destinationFile and returns how many were copied,
        /// replaced ones included; numItemsReplaced counts those that already existed there. Items
        /// are visited in the source file's order, not the selection order, and selected items
        /// absent from the source file are skipped. For example, three selected rules of which one
        /// has an Id already in the destination return 3 with numItemsReplaced set to 1.
        /// </summary>
        public int CopySelectedItemsToFile(RulesFile destinationFile, out int numItemsReplaced, out string[] warnings)
        {
            int numCopied = 0;
            numItemsReplaced = 0;
            // warnings is set to null on every path of this method.
            warnings = null;
            foreach (NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule rule in mRulesFile.Rules)
            {
                if (mSelectedRules.Contains(rule))
                {
                    // Rules match by Id. The existing entry is removed and the clone inserted at
                    // the index found, so a replaced rule keeps its place in the destination list.
                    int index = Utilities.FindRuleIndex(destinationFile, rule.Id);
                    if (index != -1)
                    {
                        destinationFile.Rules.Remove(index);
                        ++numItemsReplaced;
                    }
                    destinationFile.Rules.Insert(index, rule.Clone());
                    ++numCopied;
                }
            }
            foreach (NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule ruleModule in mRulesFile.RuleModules)
            {
                if (mSelectedRuleModules.Contains(ruleModule))
                {
                    // Rule modules match on their Module through FindRuleModuleIndex and are
                    // replaced in place the same way as rules.
                    int index = Utilities.FindRuleModuleIndex(destinationFile, ruleModule.Module);
                    if (index != -1)
                    {
                        destinationFile.RuleModules.Remove(index);
                        ++numItemsReplaced;
                    }
                    destinationFile.RuleModules.Insert(index, ruleModule.Clone());
                    ++numCopied;
                }
            }

            // IsModified is set only when something was copied, so an empty selection leaves the
            // destination's modified state untouched.
            if (numCopied > 0)
                destinationFile.IsModified = true;

            return numCopied;
        }
        #region Instance data
        RulesFile mRulesFile;
        NotifyingList<NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule> mSelectedRules = new NotifyingList<NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule>();
        NotifyingList<NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule> mSelectedRuleModules = new NotifyingList<NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule>();
        #endregion
    }
    #region Dragon data classes
    /// <summary>
    /// A group row for this dialog.
    /// </summary>
    abstract class ImportExportGroupDragonRowDataBase : DragonNet.Data
    {
        protected ImportExportGroupDragonRowDataBase(ImportExportDialogUtilities dialogUtilities, string groupName )
        {
            // Group rows keep the dialog utilities so subclasses can reach the rules file and
            // selection lists when creating their children.
            mDialogUtilities = dialogUtilities;
            mGroupName = groupName;
        }
        public override DragonNet.RowOptionFlags RowOptions
        {
            // Group headings span every column instead of having a separate check box cell.
            get {  return DragonNet.RowOptionFlags.SpanAllColumns | DragonNet.RowOptionFlags.UseTextWidthAsColumnWidth; }
        }
        public override void  GetTextAttributes(DragonNet.TIWTextAttributes textAttr)
        {
 	         textAttr.fStyle = System.Drawing.FontStyle.Bold;
        }
        protected ImportExportDialogUtilities DialogUtilities
        {
            get { return mDialogUtilities; }
        }
        public override void MessageItem(ref DragonNet.TIWMsg msg)
        {
            // Only the name column gets text-window messages; group rows have no check box, so
            // column 1 messages are dropped.
            if (msg.ColumnID == 2)
                DragonNet.TextInputWindow.GetSink().Message(ref msg);
        }
        public override string GetStringValue(DragonNet.TIWValueArgs args)
        {
            return mGroupName;
        }
        public override DragonNet.PEChildCreatePolicy GetChildCreationPolicy()
        {
 	         // Item rows are built on demand through the subclasses' GetNumChildren and
 	         // CreateChildData.
 	         return DragonNet.PEChildCreatePolicy.CC_POLICY_ONDEMAND;
        }
        #region Instance data
        ImportExportDialogUtilities mDialogUtilities;
        string mGroupName;
        #endregion
    }

    /// <summary>
    /// A rule or rule module row for this dialog.
    /// </summary>
    abstract class ImportExportDragonRowDataBase<T> : DragonNet.Data
    {
        public ImportExportDragonRowDataBase(IList<T> selectedItemList, T rowItem)
        {
            // selectedItemList is shared with the dialog utilities, so checking a row changes the
            // selection that CopySelectedItemsToFile reads.
            mSelectedItems = selectedItemList;
            mRowItem = rowItem;
        }
        protected abstract string ItemName
        {
            get;
        }
        /// <summary>
        /// Perform custom item checking for the type of item corresponding
        /// with this row.
        /// </summary>
        protected virtual bool OnCheckItem()
        {
            // The default accepts every check; a subclass can return false to leave the item
            // unselected when the user checks it.
            return true;
        }
        protected T RowItem
        {
            get { return mRowItem; }

        }

       public override int GetNumChildren()
        {
            return 0;   // no children
        }
        public override DragonNet.Data CreateChildData(int num)
        {
            return null;   // no children
        }
        public override void MessageItem(ref DragonNet.TIWMsg msg)
        {
            // Column 1 is the check box column and column 2 the name column, matching the IDs set
            // in InitializeDragon.
            switch (msg.ColumnID)
            {
                case 1:
                    DragonNet.CheckBoxInputWindow.GetSink().Message(ref msg);
                    break;
                case 2:
                    DragonNet.TextInputWindow.GetSink().Message(ref msg);
                    break;
            }
        }
       public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct)
        {
            // Only column 1 gets an input window, so the name cell cannot be edited.
            if (createStruct.ColumnID == 1)
                return new DragonNet.CheckBoxInputWindow(createStruct);
            return null;
        }
        public override string GetStringValue(DragonNet.TIWValueArgs args)
        {
            if (args.ColumnID == 2)    // item name
                return ItemName;

            // Column 1 shows no text beside its check box.
            return "";
        }
        public override bool SetNumericValue(DragonNet.TIWValueArgs args, long dwValue)
        {
            // A nonzero value means the box was checked: the item is added only when OnCheckItem
            // agrees and it is not yet selected, since NotifyingList would keep duplicates. Zero
            // removes it, and Remove raises Changed only when it was present. The method returns
            // true in every case.
            bool retVal = true;
            if (dwValue != 0 )
            {
                if (OnCheckItem())
                {
                    if (!mSelectedItems.Contains(mRowItem))
                        mSelectedItems.Add(mRowItem);
                }
            }
            else
            {
                mSelectedItems.Remove(mRowItem);
            }

            return retVal;
        }
        public override long GetNumericValue(DragonNet.TIWValueArgs args)
        {
            // Check state is read from the shared list on each call, so selections made in code,
            // such as by SelectItemsForImport, show without touching the row.
            return mSelectedItems.Contains(mRowItem) ? 1 : 0;
        }

        #region Instance data
        IList<T> mSelectedItems;
        T mRowItem;
        #endregion
    }

    /// <summary>
    /// A rule row for this dialog.
    /// </summary>
    class ImportExportRuleDragonRowData : ImportExportDragonRowDataBase<NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule>
    {
        public ImportExportRuleDragonRowData(IList<NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule> selectedItemList, NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule rowItem)
            : base(selectedItemList, rowItem)
        {
        }

        protected NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule Rule
        {
            get { return RowItem; }
        }

        override protected string ItemName
        {
            get
            {
                return Rule.DisplayName;
            }
        }
    }

    /// <summary>
    /// A rule module row for this dialog.
    /// </summary>
    class ImportExportRuleModuleDragonRowData : ImportExportDragonRowDataBase<NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule>
    {
        public ImportExportRuleModuleDragonRowData(IList<NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule> selectedItemList, NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule rowItem)
            : base(selectedItemList, rowItem)
        {
        }

        protected NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleModule RuleModule
        {
            get { return RowItem; }
        }

        override protected string ItemName
        {
            get
            {
                // Rule module rows are labeled with their module's Description.
                return RuleModule.Module.Description;
            }
        }

        public override string GetStringValue(DragonNet.TIWValueArgs args)
        {
            // An empty AbsolutePath marks a module whose file was not found. Its tooltip then
            // shows the localized not-found text with %1 replaced by the module's Path, and is
            // switched to appear at the cursor.
            if( args.ValueContext == DragonNet.ValueContext.ToolTipValue && RuleModule.Module.AbsolutePath.Length == 0)
            {
                args.ValueContext = DragonNet.ValueContext.ToolTipValue_ShowAtCursor;
                return ImportFromFileDialog.LocalizeString("RULE_MODULE_NOT_FOUND_TOOLTIP").Replace("%1", RuleModule.Module.Path);
            }
            return base.GetStringValue(args);
        }
        public override void GetTextAttributes(DragonNet.TIWTextAttributes textAttr)
        {
            // The same not-found test colors the name red; otherwise the default text attributes
            // are kept.
            if( RuleModule.Module.AbsolutePath.Length == 0)
            {
                textAttr.color = System.Drawing.Color.Red;
            }
        }
    }
    #endregion // Dragon data classes
}
