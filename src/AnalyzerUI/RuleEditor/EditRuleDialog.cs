/*
 * A modal editor for one analyzer rule: Initialize copies the rule's ID, name, text fields,
 * severity, configuration module, setting definitions and enumerations into controls and detached
 * wrapper objects, and OnFormClosing writes them back through ApplyChanges only when the dialog
 * closes with OK, is editable and passes validation. Setting definitions are edited in a property
 * panel whose root data exposes the wrapper list as rows, and each row object reads and writes one
 * RuleSettingDefinitionWrapper. Initialize must run before the dialog is shown, because the panel,
 * the wrappers and the combo box contents are set up there and nowhere else. The configuration
 * option combo box decides which controls show and which data ApplyChanges keeps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.TSUtils;
using DragonNet;
using System.Collections;
using System.Runtime.InteropServices;

namespace AnalyzerUI.RuleEditor
{
    internal partial class EditRuleDialog : Form
    {
        /// <summary>
        /// Values stored in the configuration option combo box items. GetRuleConfigurationOption
        /// casts the selected item's value back to this type, and ApplyChanges keeps only the data
        /// belonging to the selected option.
        /// </summary>
        private enum RuleConfigurationOption
        {
            None,
            UseConfigurationModule,
            UseRuleSettings
        }

        /// <summary>
        /// Root of the settings panel. It holds the same list object as
        /// mRuleSettingDefinitions.Items, so rows added or removed through that list appear here
        /// once the panel refreshes.
        /// </summary>
        private class RuleSettingsDragonRootData : Data
        {
            private EditRuleDialog mParentControl;
            private List<RuleSettingDefinitionWrapper> mRuleSettingDefinitions;
            
            public RuleSettingsDragonRootData(EditRuleDialog parentControl, List<RuleSettingDefinitionWrapper> ruleSettingDefinitions)
            {
                mParentControl = parentControl;
                mRuleSettingDefinitions = ruleSettingDefinitions;
            }

            /// <summary>
            /// The row count is read live from the shared list, with no cached copy.
            /// </summary>
            public override int GetNumChildren()
            {
                return mRuleSettingDefinitions.Count;
            }

            /// <summary>
            /// The row at a given index wraps the list element at that index, so edits made in the
            /// row change that wrapper object directly.
            /// </summary>
            public override Data CreateChildData(int index)
            {
                return new RuleSettingsDragonRowData(mParentControl, mRuleSettingDefinitions[index]);
            }

            public override PEChildCreatePolicy GetChildCreationPolicy()
            {
                return PEChildCreatePolicy.CC_POLICY_ONDEMAND;
            }

            public override void MessageItem(ref TIWMsg msg)
            {
            }        
        }

        /// <summary>
        /// Column IDs registered in InitializeRuleSettingsDragon and matched in every switch on
        /// ColumnID below; they must stay in step with those registrations.
        /// </summary>
        private static class RuleSettingsDragonColumn
        {
            public const int Name = 1;
            public const int Type = 2;
            public const int DefaultValue = 3;
        }

        /// <summary>
        /// One panel row per setting definition. It has no child rows, picks an editor per column,
        /// and converts between the wrapper's values and the text or item data the panel passes in.
        /// </summary>
        private class RuleSettingsDragonRowData : Data
        {
            private EditRuleDialog mParentControl;
            private RuleSettingDefinitionWrapper mRuleSettingDefinition;

            public RuleSettingsDragonRowData(EditRuleDialog parentControl, RuleSettingDefinitionWrapper ruleSettingDefinition)
            {
                mParentControl = parentControl;
                mRuleSettingDefinition = ruleSettingDefinition;
            }

            public override int GetNumChildren()
            {
                return 0;
            }

            public override Data CreateChildData(int index)
            {
                return null;
            }

            /// <summary>
            /// Routes each message to the sink of the same editor kind that CreateInputWindow
            /// builds for the column; both methods must make the same choice, for example a
            /// drop-down for an enumeration or Boolean default value and a text editor otherwise.
            /// </summary>
            public override void MessageItem(ref TIWMsg msg)
            {
                switch (msg.ColumnID)
                {
                    case RuleSettingsDragonColumn.Name:
                        TextInputWindow.GetSink().Message(ref msg);
                        break;
                    case RuleSettingsDragonColumn.Type:
                        DropDownComboBoxInputWindow.GetSink().Message(ref msg);
                        break;
                    case RuleSettingsDragonColumn.DefaultValue:
                        if (SettingIsEnumeration || mRuleSettingDefinition.Type == RuleSettingType.RuleSettingTypeBoolean)
                        {
                            DropDownComboBoxInputWindow.GetSink().Message(ref msg);
                        }
                        else
                        {
                            TextInputWindow.GetSink().Message(ref msg);
                        }
                        break;
                } 
            }

            /// <summary>
            /// Builds the editor for a cell. The kind depends on the column and, for the default
            /// value, on the row's current type, which is why SetObjectValue asks the panel to
            /// recreate that column's editor after a type change.
            /// </summary>
            public override InputWindow CreateInputWindow(TIWCreate createStruct)
            {
                InputWindow inputWindow = null;
                switch (createStruct.ColumnID)
                {
                    case RuleSettingsDragonColumn.Name:
                        inputWindow = new TextInputWindow(createStruct, new TIWEditorArgs(true, true));
                        break;
                    case RuleSettingsDragonColumn.Type:
                        // The three built-in types carry RuleSettingType values while each
                        // enumeration carries its name as a string; SetObjectValue tells the two
                        // apart by testing whether the item data is a string.
                        List<ValuePair> valuePairs = new List<ValuePair>();
                        valuePairs.Add(new ValuePair(Utilities.GetRuleSettingTypeString(RuleSettingType.RuleSettingTypeNumber), RuleSettingType.RuleSettingTypeNumber));
                        valuePairs.Add(new ValuePair(Utilities.GetRuleSettingTypeString(RuleSettingType.RuleSettingTypeString), RuleSettingType.RuleSettingTypeString));
                        valuePairs.Add(new ValuePair(Utilities.GetRuleSettingTypeString(RuleSettingType.RuleSettingTypeBoolean), RuleSettingType.RuleSettingTypeBoolean));
                        // The enumeration list is read when the editor is created, so
                        // mEditEnumsButton_Click destroys existing editors to make new enumeration
                        // names show up.
                        foreach (RuleSettingEnumerationWrapper enumeration in mParentControl.mRuleSettingEnumerations.Items)
                        {
                            valuePairs.Add(new ValuePair(enumeration.Name, enumeration.Name));
                        }
                        TIWDropListArgs args = new TIWDropListArgs(Utilities.ListToArray(valuePairs));
                        inputWindow = new VariableComboBoxInputWindow(createStruct, args, new TIWElementArgs(0, 1, 0));
                        break;
                        case RuleSettingsDragonColumn.DefaultValue:
                        // The enumeration test comes first because an enumeration setting keeps
                        // Type set to Number (see SetObjectValue), so checking the type alone
                        // would give it the number text editor.
                        if (SettingIsEnumeration)
                        {
                            TIWDropListArgs valuePairArgs = new TIWDropListArgs(GetEnumerationValuePairs());
                            inputWindow = new VariableComboBoxInputWindow(createStruct, valuePairArgs, new TIWElementArgs(0, 1, 0));
                        }
                        else if (mRuleSettingDefinition.Type == RuleSettingType.RuleSettingTypeBoolean)
                        {
                            // The items carry real bool values, which SetObjectValue casts back
                            // with (bool).
                            TIWDropListArgs args2 = new TIWDropListArgs(new ValuePair[] { new ValuePair(Utilities.LocalizeString("BOOLEAN_TRUE", "VALUE DISPLAY STRINGS"), true),
                                new ValuePair(Utilities.LocalizeString("BOOLEAN_FALSE", "VALUE DISPLAY STRINGS"), false) });
                            inputWindow = new VariableComboBoxInputWindow(createStruct, args2, new TIWElementArgs(0, 1, 0));
                        }
                        else
                        {
                            inputWindow = new TextInputWindow(createStruct, new TIWEditorArgs(true, true));
                        }
                        break;
                }
               
                return inputWindow;
            }

            /// <summary>
            /// Shows the type in red when the setting names an enumeration that no longer exists in
            /// the parent dialog's current enumeration list.
            /// </summary>
            public override void GetTextAttributes(TIWTextAttributes textAttr) 
            {
                if(textAttr.ColumnID == RuleSettingsDragonColumn.Type &&
                    SettingIsEnumeration && !EnumerationNameIsValid)
                {
                    textAttr.color = System.Drawing.Color.Red;
                }
            }

             private string GetName()
            {
                return mRuleSettingDefinition.Name;
            }

            private void SetName(string name)
            {
                mRuleSettingDefinition.Name = name;
            }

            private bool EnumerationNameIsValid
            {
                get
                {
                    // Looks the name up in the dialog's working enumeration copy, not in the rule,
                    // so unsaved enumeration edits count.
                    return (mParentControl.mRuleSettingEnumerations.Find(mRuleSettingDefinition.EnumerationName) != null);
                }
            }

            private bool SettingIsEnumeration
            {
                get
                {
                    // Decided from EnumerationName only; the Type of an enumeration setting stays
                    // Number.
                    return RuleSettingEnumerationUtility.SettingIsEnumeration(mRuleSettingDefinition.EnumerationName);
                }
            }

            private ValuePair[] GetEnumerationValuePairs()
            {
                return mParentControl.mRuleSettingEnumerations.GetEnumerationValuePairs(mRuleSettingDefinition.EnumerationName);
            }

            private string GetEnumerationItemNameFromValue()
            {
                return mParentControl.mRuleSettingEnumerations.GetEnumerationItemNameFromValue(mRuleSettingDefinition.EnumerationName, mRuleSettingDefinition.DefaultValue);
            }

            /// <summary>
            /// An enumeration setting shows its enumeration name; every other setting shows the
            /// display string for its type.
            /// </summary>
            private string GetTypeString()
            {
                string type = string.Empty;
                if(SettingIsEnumeration)
                {
                    type = mRuleSettingDefinition.EnumerationName;
                }
                else
                {
                    type = Utilities.GetRuleSettingTypeString(mRuleSettingDefinition.Type);
                }
                return type;
            }

            /// <summary>
            /// An enumeration default is a number that is mapped back to the name of its
            /// enumeration item for display.
            /// </summary>
            private string GetDefaultValueString()
            {
                string valueString;
                if(SettingIsEnumeration)
                {
                    valueString = GetEnumerationItemNameFromValue();
                }
                else
                {
                    valueString = Utilities.GetNonEnumerationRuleSettingValueString(
                        mRuleSettingDefinition.Type, mRuleSettingDefinition.DefaultValue);
                }
                return valueString;
            }

            /// <summary>
            /// Text path for the default value. Numbers are parsed, and a parse failure shows the
            /// caught exception and returns false, leaving DefaultValue unchanged. A Boolean is
            /// true only when the text equals the localized true string ignoring case; any other
            /// text, including empty, becomes false. Strings are stored as typed.
            /// </summary>
            private bool SetDefaultValueString(string defaultValueString)
            {
                bool valid = true;
                object value = null;
                switch (mRuleSettingDefinition.Type)
                {
                    case RuleSettingType.RuleSettingTypeNumber:
                        double number;
                        COMException caughtException;
                        if (Utilities.NumberConverter.StringToNumber(defaultValueString, out number, true, out caughtException))
                        {
                            value = number;
                        }
                        else
                        {
                            valid = false;
                            Utilities.DisplayException(caughtException);
                        }
                        break;
                    case RuleSettingType.RuleSettingTypeBoolean:
                        value = MiscUtil.StringEqualsIgnoreCase(defaultValueString, Utilities.LocalizeString("BOOLEAN_TRUE", "VALUE DISPLAY STRINGS"));
                        break;
                    case RuleSettingType.RuleSettingTypeString:
                        value = defaultValueString;
                        break;
                    default:
                        System.Diagnostics.Debug.Assert(false);
                        break;
                }
                if (valid)
                {
                    mRuleSettingDefinition.DefaultValue = value;
                }

                return valid;
            }

            public override string GetStringValue(TIWValueArgs args)
            {
                string stringValue = string.Empty;
                switch (args.ColumnID)
                {
                    case RuleSettingsDragonColumn.Name:
                        stringValue = GetName();
                        break;
                    case RuleSettingsDragonColumn.Type:
                        stringValue = GetTypeString();
                        break;
                    case RuleSettingsDragonColumn.DefaultValue:
                        stringValue = GetDefaultValueString();
                        break;
                }
                return stringValue;
            }

            /// <summary>
            /// Handles values picked from drop-down editors and always reports success.
            /// </summary>
            public override bool SetObjectValue(TIWValueArgs args, object itemData)
            {
                switch (args.ColumnID)
                {
                    case RuleSettingsDragonColumn.Type:
                        // Choosing an enumeration sets Type to Number first, whose setter resets
                        // the default only if the type actually changed; the explicit 0.0 below
                        // also covers switching from one enumeration to another, for example from
                        // an enumeration with default 2.0 to a different one, where Type is
                        // already Number and the setter does nothing.
                        string enumName = itemData as string;
                        if (enumName != null)
                        {                           
                            mRuleSettingDefinition.Type = RuleSettingType.RuleSettingTypeNumber;
                            mRuleSettingDefinition.EnumerationName = enumName;
                            mRuleSettingDefinition.DefaultValue = 0.0;
                        }
                        else
                        {
                            // A built-in type clears EnumerationName; moving from an enumeration
                            // to Number keeps the current numeric default, because the Type setter
                            // sees no change.
                            mRuleSettingDefinition.Type = (RuleSettingType)itemData;
                            mRuleSettingDefinition.EnumerationName = string.Empty;
                        }
                        // The default value editor kind depends on the new type, so the old editor
                        // is discarded.
                        mParentControl.mRuleSettingsDragon.RecreateInputWindow(RuleSettingsDragonColumn.DefaultValue);
                        break;
                    case RuleSettingsDragonColumn.DefaultValue:
                        if(SettingIsEnumeration)
                        {
                            // Drop-down item data for an enumeration default is cast to double and
                            // for a Boolean to bool, matching the values built in
                            // CreateInputWindow; other types use the text path in SetStringValue.
                            mRuleSettingDefinition.DefaultValue = (double)itemData;
                        }
                        else if(mRuleSettingDefinition.Type == RuleSettingType.RuleSettingTypeBoolean)
                        {
                            mRuleSettingDefinition.DefaultValue = (bool)itemData;
                        }
                        break;
                }
                return true;
            }

            /// <summary>
            /// Only the name and default value columns are edited as text; the type column uses a
            /// drop-down, so reaching the default branch trips the debug assertion. Names are
            /// stored without any check for empty or duplicate text.
            /// </summary>
            public override bool SetStringValue(TIWValueArgs args, string str)
            {
                bool valid = true;
                switch (args.ColumnID)
                {
                    case RuleSettingsDragonColumn.Name:                       
                        SetName(str);
                        break;
                    case RuleSettingsDragonColumn.DefaultValue:
                        valid = SetDefaultValueString(str);
                        break;
                    default:
                        System.Diagnostics.Debug.Assert(false);
                        break;
                }
                return valid;
            }
        }

        /// <summary>
        /// A detached copy of one setting definition, so edits stay inside the dialog until
        /// ApplyChanges and are dropped when the dialog is cancelled.
        /// </summary>
        private class RuleSettingDefinitionWrapper
        {
            string mName;
            RuleSettingType mType;
            string mEnumerationName;
            object mDefaultValue;

            public RuleSettingDefinitionWrapper(string name, RuleSettingType type, string enumerationName, object defaultValue)
            {
                mName = name;
                mType = type;
                mEnumerationName = enumerationName;
                mDefaultValue = defaultValue;
            }

            public RuleSettingDefinitionWrapper(RuleSettingDefinition definition)
            {
                mName = definition.Name;
                mType = definition.Type;
                mEnumerationName = definition.EnumerationName;
                mDefaultValue = definition.DefaultValue;
            }

            public void AssignTo(RuleSettingDefinition definition)
            {
                definition.Name = mName;
                definition.Type = mType;
                definition.EnumerationName = mEnumerationName;
                definition.DefaultValue = mDefaultValue;
            }

            public string Name
            {
                get { return mName; }
                set { mName = value; }
            }

            public RuleSettingType Type
            {
                get { return mType; }
                // Resets the default value to the new type's neutral value (0.0, empty string or
                // false) only when the type really changes; any other type value trips the debug
                // assertion and leaves the old default in place.
                set
                {
                    if (value != mType)
                    {
                        mType = value;
                        switch (mType)
                        {
                            case RuleSettingType.RuleSettingTypeNumber:
                                mDefaultValue = 0.0;
                                break;
                            case RuleSettingType.RuleSettingTypeString:
                                mDefaultValue = "";
                                break;
                            case RuleSettingType.RuleSettingTypeBoolean:
                                mDefaultValue = false;
                                break;
                            default:
                                System.Diagnostics.Debug.Assert(false);
                                break;
                        }
                    }
                }
            }

            public string EnumerationName
            {
                get { return mEnumerationName; }
                set { mEnumerationName = value; }
            }

            public object DefaultValue
            {
                get { return mDefaultValue; }
                set { mDefaultValue = value; }
            }
        }

        /// <summary>
        /// Ordered copy of the rule's definition collection, built once in Initialize.
        /// </summary>
        private class RuleSettingDefinitionsWrapper
        {
            List<RuleSettingDefinitionWrapper> mDefinitions = new List<RuleSettingDefinitionWrapper>();
            
            public RuleSettingDefinitionsWrapper(RuleSettingDefinitions definitions)
            {
                foreach (RuleSettingDefinition definition in definitions)
                {
                    mDefinitions.Add(new RuleSettingDefinitionWrapper(definition));
                }
            }

            /// <summary>
            /// Replaces the target collection with new definitions built from the wrappers. The
            /// name and type passed to NewRuleSettingDefinition are placeholders that AssignTo
            /// overwrites at once, and inserting at index i keeps the wrapper order.
            /// </summary>
            public void AssignTo(RuleSettingDefinitions definitions)
            {
                definitions.Clear();
                for (int i = 0; i < mDefinitions.Count; i++)
                {
                    RuleSettingDefinition definition = Utilities.Analyzer.NewRuleSettingDefinition("", RuleSettingType.RuleSettingTypeBoolean);
                    mDefinitions[i].AssignTo(definition);
                    definitions.Insert(i, definition);
                }
            }

            public List<RuleSettingDefinitionWrapper> Items
            {
                get { return mDefinitions; }
            }
        }
        
        /// <summary>
        /// The rule being edited; it is changed only in ApplyChanges and otherwise only read, for
        /// its initial values and as the reference excluded from the ID uniqueness check.
        /// </summary>
        private Rule mRule;
        private bool mReadOnly;
        /// <summary>
        /// Working copies that the settings panel and the enumeration editor change; they reach
        /// mRule only through ApplyChanges.
        /// </summary>
        private RuleSettingDefinitionsWrapper mRuleSettingDefinitions; 
        private RuleSettingEnumerationsWrapper mRuleSettingEnumerations;
        /// <summary>
        /// Helper bound to the settings panel that handles remove-button and refresh-and-select
        /// actions, calling back into RemoveRuleSetting.
        /// </summary>
        private DragonUtilities mRuleSettingsDragonUtilities;

        public EditRuleDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters here: both combo boxes are filled before an item is selected in them, the
        /// wrappers exist before InitializeRuleSettingsDragon hands their list to the panel,
        /// EnableControls reads the panel's selection so it follows panel setup, and UpdateVisible
        /// reads the chosen configuration option.
        /// </summary>
        public void Initialize(Rule rule, bool readOnly)
        {
            mRule = rule;

            mReadOnly = readOnly;

            this.FillSeverityComboBox();

            this.mIdTextBox.Text = rule.Id;
            this.mNameTextBox.Text = rule.Name;
            this.mDescriptionTextBox.Text = rule.Description;
            this.mCategoryTextBox.Text = rule.Category;

            AnalyzerComboBoxItem.SelectItemInComboBox(mSeverityComboBox, rule.Severity);

            mResourceTextBox.Text = rule.StringResourceCategory;

            FillConfigOptionsComboBox();

            // A configuration module takes priority over setting definitions: a rule with a module
            // and two settings starts on UseConfigurationModule, and a rule with neither starts on
            // None.
            RuleConfigurationOption ruleConfigOption = RuleConfigurationOption.None;
            if (rule.ConfigurationModule != null)
            {
                ruleConfigOption = RuleConfigurationOption.UseConfigurationModule;
            }
            else if (rule.RuleSettingDefinitions.Count > 0)
            {
                ruleConfigOption = RuleConfigurationOption.UseRuleSettings;
            }
            AnalyzerComboBoxItem.SelectItemInComboBox(mConfigOptionsComboBox, ruleConfigOption);

            mSpecifyModuleControl.Initialize(rule.ConfigurationModule, ModuleType.ModuleTypeRuleEditor);

            mRuleSettingDefinitions = new RuleSettingDefinitionsWrapper(mRule.RuleSettingDefinitions);
            mRuleSettingEnumerations = new RuleSettingEnumerationsWrapper(mRule.Enumerations);
            InitializeRuleSettingsDragon();

            // The built-in check box is shown only when Utilities.EnableEditingBuiltinItems is
            // set, but its value is always loaded and later written back.
            mIsBuiltinCheckBox.Visible = Utilities.EnableEditingBuiltinItems;
            mIsBuiltinCheckBox.Checked = mRule.IsBuiltin;

            EnableControls();

            UpdateVisible();

            Utilities.LocalizeStrings(this, ResourceString);
        }

        private static string ResourceString
        {
            get { return "ANALYZER_EDIT_RULE_DIALOG"; }
        }

        private string LocalizeString(string text)
        {
            return Utilities.LocalizeString(text, ResourceString);
        }

        /// <summary>
        /// The settings panel and the module control sit at the same position on the advanced tab,
        /// so at most one is visible; the None option hides both.
        /// </summary>
        private void UpdateVisible()
        {
            bool settingsVisible = GetRuleConfigurationOption() == RuleConfigurationOption.UseRuleSettings;
            mRuleSettingsDragon.Visible = settingsVisible;
            mAddRuleSettingButton.Visible = settingsVisible;
            mRemoveRuleSettingButton.Visible = settingsVisible;
            mEditEnumsButton.Visible = settingsVisible;

            mSpecifyModuleControl.Visible = GetRuleConfigurationOption() == RuleConfigurationOption.UseConfigurationModule;
        }

        /// <summary>
        /// Applies mReadOnly to every editing control; the built-in check box is not among them.
        /// </summary>
        private void EnableControls()
        {
            this.mIdTextBox.ReadOnly = mReadOnly;
            this.mNameTextBox.ReadOnly = mReadOnly;
            this.mSeverityComboBox.Enabled = !mReadOnly;
            mResourceTextBox.ReadOnly = mReadOnly;
            this.mDescriptionTextBox.ReadOnly = mReadOnly;
            this.mCategoryTextBox.ReadOnly = mReadOnly;
            mSpecifyModuleControl.ReadOnly = mReadOnly;
            this.mConfigOptionsComboBox.Enabled = !mReadOnly;
            this.mRuleSettingsDragon.ReadOnly = mReadOnly;
            this.mAddRuleSettingButton.Enabled = !mReadOnly;
            this.mEditEnumsButton.Enabled = !mReadOnly;

            EnableRemoveRuleSettingButton();
        }

        /// <summary>
        /// Splits on periods, drops empty segments and trims the others before rejoining. For
        /// example, "Tests. Timing ..Limits" gives "Tests.Timing.Limits", while " a. .b" gives
        /// "a..b" because the whitespace-only segment is not empty until after it is trimmed.
        /// </summary>
        public static string TrimCategoryText(string category)
        {
            string[] words = category.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < words.Length; i++)
            {
                words[i] = words[i].Trim();
            }
            return String.Join(".", words);
        }

        /// <summary>
        /// Called only from OnFormClosing after validation succeeds. ID, name and resource category
        /// are trimmed, the description is kept exactly as typed, and the category is normalized by
        /// TrimCategoryText.
        /// </summary>
        private void ApplyChanges()
        {
            mRule.Id = mIdTextBox.Text.Trim();
            mRule.Name = mNameTextBox.Text.Trim();
            mRule.StringResourceCategory = mResourceTextBox.Text.Trim();
            mRule.Description = mDescriptionTextBox.Text;
            mRule.Category = TrimCategoryText(mCategoryTextBox.Text);
            mRule.Severity = GetSeverity();
            mRule.IsBuiltin = mIsBuiltinCheckBox.Checked;
            // A fresh module is created on every apply and filled from the control; choosing the
            // module option without specifying a module stores null, the same as None.
            if (GetRuleConfigurationOption() == RuleConfigurationOption.UseConfigurationModule && mSpecifyModuleControl.ModuleIsSpecified)
            {
                mRule.ConfigurationModule = Utilities.Analyzer.NewAnalyzerModule(ModuleType.ModuleTypeRuleEditor);
                mSpecifyModuleControl.ApplyChanges(mRule.ConfigurationModule);
            }
            else
            {
                mRule.ConfigurationModule = null;
            }

            // Setting definitions and enumerations are stored only under the settings option; any
            // other option clears both collections on the rule.
            if (GetRuleConfigurationOption() == RuleConfigurationOption.UseRuleSettings)
            {
                mRuleSettingDefinitions.AssignTo(mRule.RuleSettingDefinitions);
                mRuleSettingEnumerations.AssignTo(mRule.Enumerations);
            }
            else
            {
                mRule.RuleSettingDefinitions.Clear();
                mRule.Enumerations.Clear();
            }
        }

        /// <summary>
        /// Assumes a severity item is selected; Initialize selects one from the rule's severity.
        /// </summary>
        private RuleSeverity GetSeverity()
        {
            return (RuleSeverity)(mSeverityComboBox.SelectedItem as AnalyzerComboBoxItem).Value;
        }

        private void FillSeverityComboBox()
        {
            mSeverityComboBox.Items.Add(new AnalyzerComboBoxItem("SEVERITY_INFORMATION", RuleSeverity.Information, "ANALYZER_UI_COMMON"));
            mSeverityComboBox.Items.Add(new AnalyzerComboBoxItem("SEVERITY_WARNING", RuleSeverity.Warning, "ANALYZER_UI_COMMON"));
            mSeverityComboBox.Items.Add(new AnalyzerComboBoxItem("SEVERITY_ERROR", RuleSeverity.Error, "ANALYZER_UI_COMMON"));
        }

        /// <summary>
        /// Validation and saving happen only on an OK close of an editable dialog, so Cancel or the
        /// close box leaves the rule untouched. The ID is checked before the category; on the first
        /// failure the general tab and the offending field get focus and the close is cancelled.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            
            if (this.DialogResult == DialogResult.OK && !mReadOnly)
            {
                if (!ValidateRuleId())
                {
                    mTabControl.SelectedTab = mGeneralTabPage;
                    this.ActiveControl = mIdTextBox;
                    e.Cancel = true;
                    return;
                }
                else if(!ValidateCategory())
                {
                    mTabControl.SelectedTab = mGeneralTabPage;
                    this.ActiveControl = mCategoryTextBox;
                    e.Cancel = true;
                    return;
                }

                else
                {
                    ApplyChanges();
                }
            }
        }

        /// <summary>
        /// The category text is checked for semicolons before TrimCategoryText is applied.
        /// </summary>
        private bool ValidateCategory()
        {
            bool valid = true;
            if (mCategoryTextBox.Text.Contains(";"))
            {
                Utilities.ShowWarningMessageBox("SEMICOLON_NOT_ALLOWED_IN_CATEGORY_MESSAGE", RuleEditorControl.ResourceString);
                valid = false;
            }
            return valid;
        }

        /// <summary>
        /// Compares the trimmed ID, case-sensitively with ==, against the ID of every rule in the
        /// analyzer; the reference comparison with mRule skips the rule being edited, so keeping
        /// its own ID is allowed.
        /// </summary>
        private bool ValidateRuleId()
        {
            bool valid = true;
            string id = mIdTextBox.Text.Trim();
            if (id.Length == 0)
            {
                Utilities.ShowWarningMessageBox("BLANK_RULE_ID_MESSAGE", ResourceString);
                valid = false;
            }
            foreach (Rule rule in Utilities.Analyzer.Rules)
            {
                if (mRule != rule && rule.Id == id)
                {
                    Utilities.ShowWarningMessageBox("RULE_ID_NOT_UNIQUE_MESSAGE", ResourceString);
                    valid = false;
                    break;
                }
            }

            return valid;
        }

        /// <summary>
        /// Each item's value is a RuleConfigurationOption that Initialize selects by value and
        /// GetRuleConfigurationOption reads back.
        /// </summary>
        private void FillConfigOptionsComboBox()
        {
            mConfigOptionsComboBox.Items.Add(new AnalyzerComboBoxItem("CONFIG_OPTION_NONE", 
                RuleConfigurationOption.None, ResourceString));
            mConfigOptionsComboBox.Items.Add(new AnalyzerComboBoxItem("CONFIG_OPTION_MODULE", 
                RuleConfigurationOption.UseConfigurationModule, ResourceString));
            mConfigOptionsComboBox.Items.Add(new AnalyzerComboBoxItem("CONFIG_OPTION_SETTINGS",
                RuleConfigurationOption.UseRuleSettings, ResourceString));      
        }

        private RuleConfigurationOption GetRuleConfigurationOption()
        {
            return (RuleConfigurationOption)(mConfigOptionsComboBox.SelectedItem as AnalyzerComboBoxItem).Value;
        }

        /// <summary>
        /// Registers the three columns under the IDs the row code switches on, gives the panel a
        /// root built on the shared definition list, and selects the first row when there is one,
        /// so the remove button can start enabled.
        /// </summary>
        private void InitializeRuleSettingsDragon()
        {
            mRuleSettingsDragon.Columns.Add("RULE_CUSTOM_SETTING_NAME_COLUMN", 150, 
                true, (short)RuleSettingsDragonColumn.Name);
            mRuleSettingsDragon.Columns.Add("RULE_CUSTOM_SETTING_TYPE_COLUMN", 100, 
                true, (short)RuleSettingsDragonColumn.Type);
            mRuleSettingsDragon.Columns.Add("RULE_CUSTOM_SETTING_DEFAULT_COLUMN", 150, 
                true, (short)RuleSettingsDragonColumn.DefaultValue);

            mRuleSettingsDragon.RootObject = new RuleSettingsDragonRootData(this, mRuleSettingDefinitions.Items);

            mRuleSettingsDragon.ResizeColumnsToFillControl(RuleSettingsDragonColumn.DefaultValue);

            mRuleSettingsDragonUtilities = new DragonUtilities(this.mRuleSettingsDragon, new 
                DragonUtilities.RemoveRowItemsDelegate(RemoveRuleSetting));

            if(mRuleSettingDefinitions.Items.Count > 0)
            {
                mRuleSettingsDragon.SelectedRows.Add(0);
            }
        }

        private void EnableRemoveRuleSettingButton()
        {
            mRemoveRuleSettingButton.Enabled = (!mReadOnly && mRuleSettingsDragon.SelectedRows.IsAnyRowSelected);
        }

        /// <summary>
        /// The new setting's name comes from a localized template with "%1" replaced by the current
        /// count, so with two existing settings it gets index 2; it starts as a Number with default
        /// 0.0 and no enumeration.
        /// </summary>
        private void mAddRuleSettingButton_Click(object sender, EventArgs e)
        {
            int newItemIndex = mRuleSettingDefinitions.Items.Count;
            RuleSettingDefinitionWrapper ruleSettingDefinitionWrapper = new RuleSettingDefinitionWrapper(
                LocalizeString("CUSTOM_SETTING_NEW_NAME").Replace("%1", MiscUtil.IntToString(newItemIndex, true)), 
                RuleSettingType.RuleSettingTypeNumber, string.Empty, 0.0);
            mRuleSettingDefinitions.Items.Add(ruleSettingDefinitionWrapper);
            mRuleSettingsDragonUtilities.RefreshDragonAndSelectRow(mRuleSettingDefinitions.Items.Count - 1);
            EnableRemoveRuleSettingButton();
        }

        /// <summary>
        /// Walks from the last index down so that removing an item never shifts an index still to
        /// be checked; with five rows and rows 1 and 3 selected, row 3 is removed before row 1.
        /// </summary>
        private void RemoveRuleSetting(IList<int> selectedRows)
        {
            for (int i = mRuleSettingDefinitions.Items.Count - 1; i >= 0; i--)
            {
                if (selectedRows.Contains(i))
                {
                    mRuleSettingDefinitions.Items.RemoveAt(i);                      
                }
            }
        }

        private void mRemoveRuleSettingButton_Click(object sender, EventArgs e)
        {
            mRuleSettingsDragonUtilities.DoRemoveButton();
        }

        /// <summary>
        /// The enumeration editor works on a clone, so cancelling it discards its changes. On OK
        /// the clone replaces the working copy, settings that refer to a renamed enumeration are
        /// updated to the new name, and existing editors are destroyed because their type lists and
        /// enumeration items were built from the old data.
        /// </summary>
        private void mEditEnumsButton_Click(object sender, EventArgs e)
        {
            using (EditEnumerationsDialog dlg = new EditEnumerationsDialog())
            {
                RuleSettingEnumerationsWrapper editedValue = mRuleSettingEnumerations.Clone();

                dlg.Initialize(editedValue);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    mRuleSettingEnumerations = editedValue;
                    foreach(RuleSettingEnumerationWrapper enumerationWrapper in mRuleSettingEnumerations.Items)
                    {
                        if(enumerationWrapper.OriginalName != enumerationWrapper.Name)
                        {
                            RenameEnumerationReferences(enumerationWrapper.OriginalName, enumerationWrapper.Name);
                        }
                    }
                    mRuleSettingsDragon.DestroyInputWindows();
                    mRuleSettingsDragon.Refresh();
                }
            }
        }

        /// <summary>
        /// Matches names exactly; settings that refer to a deleted enumeration keep the old name
        /// and are shown in red by GetTextAttributes.
        /// </summary>
        private void RenameEnumerationReferences(string originalEnumName, string newEnumName)
        {
            foreach (RuleSettingDefinitionWrapper definition in mRuleSettingDefinitions.Items)
            {
                if (definition.EnumerationName == originalEnumName)
                {
                    definition.EnumerationName = newEnumName;
                }
            }
        }
        
        private void mConfigOptionsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateVisible();
        }

        /// <summary>
        /// Picks a help topic from the selected tab; with neither tab selected no help is shown.
        /// </summary>
        private void EditRuleDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            int topicID = -1;

            if (mTabControl.SelectedTab == mGeneralTabPage)
            {
                topicID = 9516;
            }
            else if (mTabControl.SelectedTab == mAdvancedTabPage)
            {
                topicID = 9517;
            }
            if (topicID != -1)
            {
                Utilities.DisplayHelpTopic(topicID);
            }
        }

        /// <summary>
        /// The minimum size is set before base.OnLoad, and the ID box is focused after it.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            MinimumSize = new System.Drawing.Size(450, 422);
            
            base.OnLoad(e);
            ActiveControl = mIdTextBox;
        }
    }  
}
