/*
 * Shows a dialog where the user edits the setting values of one analyzer rule in a property grid,
 * and writes them back only when OK is pressed. Initialize must run after construction. It copies
 * each RuleSettingValue into a RuleSettingValueWrapper, hands the list to the grid through
 * SettingsDragonRootData, and localizes the form. The grid builds one SettingsDragonRowData per
 * setting on demand. Each row picks a drop-down, check box or text editor from the setting's
 * enumeration name and type, and reads and writes only the wrapper's cached value. Clicking OK
 * pushes the cached values back to the rule configuration, while Cancel never calls ApplyChanges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NationalInstruments.TestStand.TSUtils;

namespace AnalyzerUI
{
    public partial class ProjectRuleSettingsDialog : Form
    {
        /// <summary>
        /// Rule whose Enumerations supply the drop-down choices and display strings for
        /// enumeration-backed settings.
        /// </summary>
        private NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule mRule;
        /// <summary>
        /// Cached copies of the configuration's setting values; the grid edits these, never the
        /// configuration directly.
        /// </summary>
        private RuleSettingValuesWrapper mRuleSettingsWrapper;

        public ProjectRuleSettingsDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Must be called before the dialog is shown, because the grid's columns and root data are
        /// set only here.
        /// </summary>
        public void Initialize(NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule rule, NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleConfiguration ruleConfiguration)
        {
            mRule = rule;
            // The values are read now; later grid edits don't reach ruleConfiguration until
            // ApplyChanges runs.
            mRuleSettingsWrapper = new RuleSettingValuesWrapper(ruleConfiguration.RuleSettingValues);

            InitializeSettingsDragon();

            Utilities.LocalizeStrings(this, "ANALYZER_PROJECT_RULE_SETTINGS_DIALOG");
        }

        /// <summary>
        /// Commits every cached value to the configuration; it is called only from the OK click
        /// handler.
        /// </summary>
        private void ApplyChanges()
        {
            this.mRuleSettingsWrapper.ApplyChanges();
        }

        private void InitializeSettingsDragon()
        {
            // The Name column is 150 wide and passes false, and the Value column passes true. The
            // last argument is the ID that MessageItem, CreateInputWindow and GetStringValue
            // switch on.
            mSettingsDragon.Columns.Add(Utilities.LocalizeString("RULE_SETTING_NAME_COLUMN", "ANALYZER_PROJECT_RULE_SETTINGS_DIALOG"), 150, false, SettingsDragonColumn.Name);
            mSettingsDragon.Columns.Add(Utilities.LocalizeString("RULE_SETTING_VALUE_COLUMN", "ANALYZER_PROJECT_RULE_SETTINGS_DIALOG"), 100, true, SettingsDragonColumn.Value);
            // Setting RootObject gives the grid its data source; rows are then requested from
            // SettingsDragonRootData.
            mSettingsDragon.RootObject = new SettingsDragonRootData(mRule, mRuleSettingsWrapper);
        }

        /// <summary>
        /// Column IDs shared by the column setup and every switch in SettingsDragonRowData. An ID
        /// matching neither case gets no editor, an empty string, and is ignored by MessageItem.
        /// </summary>
        private static class SettingsDragonColumn
        {
            public const int Name = 1;
            public const int Value = 2;
        }

        /// <summary>
        /// Pairs an editable copy of one setting's value with the live RuleSettingValue, so edits
        /// stay local until ApplyChanges writes the copy back.
        /// </summary>
        private class RuleSettingValueWrapper
        {
            private object mValue;
            private NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleSettingValue mRuleSettingValue;

            public RuleSettingValueWrapper(NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleSettingValue ruleSettingValue)
            {
                mRuleSettingValue = ruleSettingValue;
                // The value is read once here, so later changes made to ruleSettingValue elsewhere
                // don't show in the grid.
                mValue = ruleSettingValue.Value;
            }

            /// <summary>
            /// SettingsDragonRowData stores a double here for numbers and drop-down picks, a string
            /// for text settings, and a bool for check boxes.
            /// </summary>
            public object Value
            {
                get
                {
                    return mValue;
                }
                set
                {
                    mValue = value;
                }
            }

            /// <summary>
            /// Lets rows read the setting's Definition: its type, enumeration name and display
            /// name.
            /// </summary>
            public NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleSettingValue RuleSettingValue
            { 
                get
                {
                    return mRuleSettingValue;
                }
            }

            /// <summary>
            /// Writes the cached value back unconditionally, even if it was never edited.
            /// </summary>
            public void ApplyChanges()
            {
                mRuleSettingValue.Value = mValue;
            }
        }

        /// <summary>
        /// Wrappers are kept in the collection's enumeration order, and the grid's row index is
        /// used directly as an index into Items.
        /// </summary>
        private class RuleSettingValuesWrapper
        {
            private List<RuleSettingValueWrapper> mRuleSettingValues = new List<RuleSettingValueWrapper>();

            /// <summary>
            /// An empty collection gives an empty list and a grid with no rows.
            /// </summary>
            public RuleSettingValuesWrapper(NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleSettingValues ruleSettingValues)
            {
                foreach (NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleSettingValue ruleSettingValue in ruleSettingValues)
                {
                    mRuleSettingValues.Add(new RuleSettingValueWrapper(ruleSettingValue));
                }
            }

            public List<RuleSettingValueWrapper> Items
            {
                get
                {
                    return mRuleSettingValues;
                }
            }

            /// <summary>
            /// Commits each wrapper in list order.
            /// </summary>
            public void ApplyChanges()
            {
                foreach (RuleSettingValueWrapper ruleSettingWrapper in mRuleSettingValues)
                {
                    ruleSettingWrapper.ApplyChanges();
                }
            }
        }

        /// <summary>
        /// Root node of the grid, with one child row per setting.
        /// </summary>
        private class SettingsDragonRootData : DragonNet.Data
        {
            private NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule mRule;
            private RuleSettingValuesWrapper mRuleSettingsWrapper;

            public SettingsDragonRootData(NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule rule, RuleSettingValuesWrapper ruleSettings)
            {
                mRule = rule;
                mRuleSettingsWrapper = ruleSettings;
            }

            public override int GetNumChildren()
            {
                // The row count equals the number of settings, so CreateChildData receives indexes
                // 0 to Count-1.
                return mRuleSettingsWrapper.Items.Count;
            }

            public override DragonNet.Data CreateChildData(int index)
            {
                // For example, index 2 yields the row for the third wrapper in Items.
                return new SettingsDragonRowData(mRule, mRuleSettingsWrapper.Items[index]);
            }

            public override DragonNet.PEChildCreatePolicy GetChildCreationPolicy()
            {
                // Rows are created as the grid needs them rather than all up front.
                return DragonNet.PEChildCreatePolicy.CC_POLICY_ONDEMAND;
            }

            /// <summary>
            /// The root has no cells of its own, so grid messages for it are ignored.
            /// </summary>
            public override void MessageItem(ref DragonNet.TIWMsg msg)
            {
            }
        }

        /// <summary>
        /// One grid row for one setting, with no children. It chooses the editor from the setting's
        /// definition and converts between editor values and the wrapper's cached value.
        /// </summary>
        private class SettingsDragonRowData : DragonNet.Data
        {
            private NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule mRule;
            private RuleSettingValueWrapper mRuleSettingWrapper;
            public SettingsDragonRowData(NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule rule, RuleSettingValueWrapper ruleSettingWrapper)
            {
                mRule = rule;
                mRuleSettingWrapper = ruleSettingWrapper;
            }

            public override int GetNumChildren()
            {
                return 0;
            }

            public override DragonNet.Data CreateChildData(int num)
            {
                return null;
            }

            /// <summary>
            /// Routes each grid message to the sink of the same editor kind that CreateInputWindow
            /// builds for that column; the two methods must choose alike.
            /// </summary>
            public override void MessageItem(ref DragonNet.TIWMsg msg)
            {
                switch (msg.ColumnID)
                {
                    // The Name column uses the text sink even though CreateInputWindow creates no
                    // editor for it.
                    case SettingsDragonColumn.Name:
                        DragonNet.TextInputWindow.GetSink().Message(ref msg);
                        break;
                    case SettingsDragonColumn.Value:
                        // The enumeration check comes first, so an enumeration-backed setting gets
                        // a drop-down whatever its Type is.
                        if (SettingIsEnumeration)
                        {
                            DragonNet.DropDownComboBoxInputWindow.GetSink().Message(ref msg);
                        }
                        else if (mRuleSettingWrapper.RuleSettingValue.Definition.Type == NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleSettingType.RuleSettingTypeBoolean)
                        {
                            DragonNet.CheckBoxInputWindow.GetSink().Message(ref msg);
                        }
                        else
                        {
                            DragonNet.TextInputWindow.GetSink().Message(ref msg);
                        }
                        break;
                }
            }

            /// <summary>
            /// True when the definition's enumeration name identifies an enumeration, as decided by
            /// RuleSettingEnumerationUtility.
            /// </summary>
            private bool SettingIsEnumeration
            {
                get
                {
                    return RuleSettingEnumerationUtility.SettingIsEnumeration(mRuleSettingWrapper.RuleSettingValue.Definition.EnumerationName);
                }
            }

            private DragonNet.ValuePair[] GetEnumerationValuePairs()
            {
                // Choices come from the rule's enumerations, and a default entry is included.
                return RuleSettingEnumerationUtility.GetEnumerationValuePairs(mRule.Enumerations, mRuleSettingWrapper.RuleSettingValue.Definition.EnumerationName, /*includeDefault*/true);
            }

            /// <summary>
            /// Returns null for the Name column, so a setting's display name can't be edited in the
            /// grid.
            /// </summary>
            public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct)
            {
                DragonNet.InputWindow editWindow = null;
                switch (createStruct.ColumnID)
                {
                    case SettingsDragonColumn.Name:
                        break;
                    case SettingsDragonColumn.Value:
                        if (SettingIsEnumeration)
                        {
                            DragonNet.TIWDropListArgs dropListArgs = new DragonNet.TIWDropListArgs(GetEnumerationValuePairs());
                            editWindow = new DragonNet.DropDownComboBoxInputWindow(createStruct, dropListArgs);
                        }
                        else if (mRuleSettingWrapper.RuleSettingValue.Definition.Type == NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleSettingType.RuleSettingTypeBoolean)
                        {
                            editWindow = new DragonNet.CheckBoxInputWindow(createStruct);
                        }
                        else
                        {
                            // Single-line, non-password text editor for numbers, strings and any
                            // other non-boolean type.
                            editWindow = new DragonNet.TextInputWindow(createStruct, new DragonNet.TIWEditorArgs(/*multiline*/false, /*password*/false));
                        }
                        break;
                }
                return editWindow;
            }

            /// <summary>
            /// The Name cell shows the definition's display name. The Value cell is formatted by
            /// Utilities from the cached value, with enumeration names localized. Any other column
            /// gets an empty string.
            /// </summary>
            public override string GetStringValue(DragonNet.TIWValueArgs args)
            {
                string result = String.Empty;
                switch (args.ColumnID)
                {
                    case SettingsDragonColumn.Name:
                        result = mRuleSettingWrapper.RuleSettingValue.Definition.DisplayName;
                        break;
                    case SettingsDragonColumn.Value:
                        result = Utilities.GetRuleSettingValueString(mRule.Enumerations, mRuleSettingWrapper.RuleSettingValue.Definition.Type, mRuleSettingWrapper.RuleSettingValue.Definition.EnumerationName, mRuleSettingWrapper.Value, /*localizeEnumerationNames*/true);
                        break;
                }
                return result;
            }

            /// <summary>
            /// Only number and string settings are stored from text. For example, "3.5" becomes the
            /// double 3.5. Text that doesn't parse shows the error, returns false and keeps the old
            /// value. Other types are left unchanged and report success.
            /// </summary>
            public override bool SetStringValue(DragonNet.TIWValueArgs args, string str)
            {
                bool success = true;
                switch (mRuleSettingWrapper.RuleSettingValue.Definition.Type)
                {
                    case NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleSettingType.RuleSettingTypeNumber:
                        double number;
                        COMException ex;
                        if (Utilities.NumberConverter.StringToNumber(str, out number, /*isDecimal*/true, out ex))
                        {
                            mRuleSettingWrapper.Value = number;
                        }
                        else
                        {
                            Utilities.DisplayException(ex);
                            success = false;
                        }
                        break;
                    case NationalInstruments.TestStand.Interop.SequenceAnalyzer.RuleSettingType.RuleSettingTypeString:
                        mRuleSettingWrapper.Value = str;
                        break;
                    default:
                        break;
                }
                return success;
            }

            /// <summary>
            /// A drop-down selection stores the chosen item's data as a double; item data that
            /// isn't a boxed double makes the cast throw InvalidCastException.
            /// </summary>
            public override bool SetObjectValue(DragonNet.TIWValueArgs args, object itemData)
            {
                this.mRuleSettingWrapper.Value = (double)itemData;
                return true;
            }

            public override object GetObjectValue(DragonNet.TIWValueArgs args)
            {
                return (object)mRuleSettingWrapper.Value;
            }

            /// <summary>
            /// Check box state: the cached value must be a bool, and true maps to 1, false to 0.
            /// </summary>
            public override long GetNumericValue(DragonNet.TIWValueArgs args)
            {
                bool isChecked = (bool)mRuleSettingWrapper.Value;
                return isChecked ? 1 : 0;
            }

            /// <summary>
            /// Only exactly 1 counts as checked; any other value, for example 2, stores false.
            /// </summary>
            public override bool SetNumericValue(DragonNet.TIWValueArgs args, long dwValue)
            {
                bool isChecked = dwValue == 1;
                mRuleSettingWrapper.Value = isChecked;
                return true;
            }
        }

        /// <summary>
        /// The button's DialogResult.OK closes the dialog, and this handler commits the cached
        /// edits.
        /// </summary>
        void mOKButton_Click(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        void ProjectRuleSettingsDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Opens the help topic for this dialog when the user asks for help, such as by
            // pressing F1.
            Utilities.DisplayHelpTopic(NationalInstruments.TestStand.TSUtils.TSHelpManager.HelpIDs.AnalyzerRuleSettingsDialogHelpId);
        }

        /// <summary>
        /// Releases the designer's component container before the base form disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
