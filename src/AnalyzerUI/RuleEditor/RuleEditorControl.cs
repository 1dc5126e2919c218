/*
 * Provides the editor for analyzer rules and rule modules. Each kind gets its own tab with a tree
 * whose top rows are the loaded rules files and whose child rows are their rules or modules, plus
 * an optional trailing row for adding a new item. DragonHelper<T> handles everything shared by
 * both trees: selection, keyboard shortcuts, the context menu, a private clipboard, drag-and-drop
 * moves and insert locations. It reaches the actual lists only through an IDragonFunctions<T>
 * implementation, one for rules and one for modules. Initialize must run first, because it
 * snapshots every rules file to temporary files so RevertChanges can reload that state.
 * ApplyChanges writes only the modified files and records renamed rule IDs.
 */
using DragonNet;
using Microsoft.Win32;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AnalyzerUI.RuleEditor
{
	public class RuleEditorControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Column IDs for the rules tree. They match the IDs passed to Columns.Add in
		/// InitializeRulesDragon and the literal column numbers tested in RuleDragonRowData's
		/// switch statements.
		/// </summary>
		private static class RuleDragonColumn
		{
			public const int Id = 1;
			public const int Name = 2;
			public const int Category = 3;
			public const int Severity = 4;
			public const int Description = 5;
		}

		/// <summary>
		/// Column IDs for the modules tree. They match InitializeRuleModulesDragon and the literal
		/// cases in ModuleDragonRowData.
		/// </summary>
		private static class ModuleDragonColumn
		{
			public const int Module = 1;
			public const int Kinds = 2;
			public const int Types = 3;
			public const int Transitions = 4;
		}

		/// <summary>
		/// Gives tree row objects access to their owning helper without knowing the item type, so
		/// root and file rows can be shared between the rule and module trees.
		/// </summary>
		private interface IDragonHelper : IEditSupport
		{
			bool SemiconductorModuleIsInstalled { get; }
			void InsertNewItem();
			void EditSelectedItem();
			bool IsDragging();
		}

		/// <summary>
		/// Abstracts the list operations for one item kind, so DragonHelper&lt;T&gt; can cut,
		/// paste, move and insert rules and modules with the same code. Implementations set
		/// IsModified on the file they change.
		/// </summary>
		private interface IDragonFunctions<T>
		{
			IList<T> CopyItems(IList<T> items, bool forPaste);
			void InsertItems(RulesFile rulesFile, int insertIndex, IList<T> items);
			void DeleteItem(RulesFile rulesFile, int itemIndex);
			int GetItemCount(RulesFile rulesFile);
			T GetItem(RulesFile rulesFile, int itemIndex);
			T InsertNewItem(RulesFile rulesFile, int itemIndex);
			string InsertMenuItemText { get; }
			string EditMenuItemText { get; }
			bool ShowUnloadModulesMenuItem { get; }
		}

		/// <summary>
		/// Invisible root of a tree. Its children are the rules files, created on demand.
		/// Subclasses choose the row type for each file.
		/// </summary>
		private abstract class DragonRootData : Data
		{
			private IDragonHelper mDragonHelper;

			public IDragonHelper DragonHelper => mDragonHelper;

			public DragonRootData(IDragonHelper dragonHelper)
			{
				mDragonHelper = dragonHelper;
			}

			protected abstract Data CreateChildData(RulesFile rulesFile);

			/// <summary>
			/// There is one child per loaded file: built-in, optional semiconductor module, and
			/// custom.
			/// </summary>
			public override int GetNumChildren()
			{
				return mDragonHelper.SemiconductorModuleIsInstalled ? 3 : 2;
			}

			/// <summary>
			/// Maps child slots to files. With the module installed, slots 0, 1 and 2 are built-in,
			/// semiconductor and custom. Without it, slots 0 and 1 are built-in and custom, so
			/// custom is always the last slot.
			/// </summary>
			public override Data CreateChildData(int num)
			{
				bool semiconductorModuleIsInstalled = mDragonHelper.SemiconductorModuleIsInstalled;
				RulesFile rulesFile = null;
				switch (num)
				{
					case 0:
						rulesFile = Utilities.Analyzer.BuiltinRulesFile;
						break;
					case 1:
						rulesFile = (semiconductorModuleIsInstalled ? Utilities.Analyzer.SemiconductorModuleRulesFile : Utilities.Analyzer.CustomRulesFile);
						break;
					case 2:
						rulesFile = Utilities.Analyzer.CustomRulesFile;
						break;
				}

				return CreateChildData(rulesFile);
			}

			public override void MessageItem(ref TIWMsg msg)
			{
			}

			public override PEChildCreatePolicy GetChildCreationPolicy()
			{
				return PEChildCreatePolicy.CC_POLICY_ONDEMAND;
			}

			/// <summary>
			/// Expands the custom file row, the last child as mapped in CreateChildData, so
			/// user-owned items are visible when the tree opens.
			/// </summary>
			public void ExpandCustomRulesFile()
			{
				int index = mDragonHelper.SemiconductorModuleIsInstalled ? 2 : 1;
				Data child = GetChild(index);
				child.Expand();
			}
		}

		/// <summary>
		/// Common base for file rows and item rows, so the helper can find a row's file without
		/// caring which kind of row it is.
		/// </summary>
		private abstract class BaseDragonRowData : Data
		{
			public abstract RulesFile RulesFile { get; }
		}

		/// <summary>
		/// Row for one rules file. Its children are items of that file, and its parent must be a
		/// DragonRootData, which supplies DragonHelper.
		/// </summary>
		private abstract class FileDragonRowData : BaseDragonRowData
		{
			private RulesFile mRulesFile;

			public IDragonHelper DragonHelper => (GetParentData() as DragonRootData).DragonHelper;

			public override RulesFile RulesFile => mRulesFile;

			/// <summary>
			/// A file row is editable when its file is not read-only on disk and is either the
			/// custom file or built-in editing is switched on. By this rule the built-in and
			/// semiconductor files both need the global flag.
			/// </summary>
			public bool IsEditable
			{
				get
				{
					bool isReadOnly = TSPath.FileIsReadOnly(mRulesFile.Path);
					bool isCustomFile = mRulesFile == Utilities.Analyzer.CustomRulesFile;
					return !isReadOnly && (isCustomFile || Utilities.EnableEditingBuiltinItems);
				}
			}

			/// <summary>
			/// Drops are accepted only during a drag started by this tree's helper, because
			/// IsDragging is true only while that drag runs.
			/// </summary>
			public bool CanDrop => IsEditable && DragonHelper.IsDragging();

			public FileDragonRowData(RulesFile rulesFile)
			{
				mRulesFile = rulesFile;
			}

			public override void MessageItem(ref TIWMsg msg)
			{
				TextInputWindow.GetSink().Message(ref msg);
			}

			/// <summary>
			/// The tooltip shows the full path, and the row itself shows only the file name.
			/// </summary>
			public override string GetStringValue(TIWValueArgs args)
			{
				string result = null;
				if (args.ValueContext == ValueContext.ToolTipValue)
				{
					result = mRulesFile.Path;
				}
				else
				{
					result = System.IO.Path.GetFileName(mRulesFile.Path);
				}
				return result;
			}

			public override RowOptionFlags RowOptions
			{
				get
				{
					return RowOptionFlags.SpanAllColumns | RowOptionFlags.UseTextWidthAsColumnWidth;
				}
			}

			public override void GetTextAttributes(TIWTextAttributes textAttr)
			{
				textAttr.fStyle = System.Drawing.FontStyle.Bold;
			}

			public override PEChildCreatePolicy GetChildCreationPolicy()
			{
				return PEChildCreatePolicy.CC_POLICY_ONDEMAND;
			}

			public override void QueryDragEffect(DragEventArgs drgEvent)
			{
				drgEvent.Effect = CanDrop ? DragDropEffects.Move : DragDropEffects.None;
			}

			/// <summary>
			/// A collapsed file row takes the drop onto itself, and an expanded one shows the
			/// marker below it, before its first child. In both cases GetInsertOrDropLocation puts
			/// dropped items at index 0.
			/// </summary>
			public override InsertionType GetInsertionPolicy(InsertionAttributes insertAttr)
			{
				if (!IsExpanded())
				{
					return InsertionType.kInsertAt;
				}
				return InsertionType.kInsertBelow;
			}

			/// <summary>
			/// Marks the whole file dirty, so ApplyChanges writes it.
			/// </summary>
			public void OnModified()
			{
				mRulesFile.IsModified = true;
			}
		}

		/// <summary>
		/// Base for rows that stand for one item, or for the new-item slot, inside a file row. Item
		/// rows are always leaves.
		/// </summary>
		private abstract class DragonRowData<T> : BaseDragonRowData where T : class
		{
			protected FileDragonRowData FileRowData => (FileDragonRowData)GetParentData();

			/// <summary>
			/// The helper cast yields null if the row sits under a tree whose helper is for another
			/// item type.
			/// </summary>
			public DragonHelper<T> DragonHelper => FileRowData.DragonHelper as DragonHelper<T>;

			public override RulesFile RulesFile => FileRowData.RulesFile;

			public abstract T EditedObject { get; }

			public override int GetNumChildren()
			{
				return 0;
			}

			public override Data CreateChildData(int num)
			{
				return null;
			}

			public abstract void EditItem();

			/// <summary>
			/// Refuses a drop onto any row that is itself being dragged, so a selection is never
			/// moved relative to itself.
			/// </summary>
			public override void QueryDragEffect(DragEventArgs drgEvent)
			{
				bool canDropHere = FileRowData.CanDrop && !DragonHelper.IsDraggingRow(this);
				drgEvent.Effect = canDropHere ? DragDropEffects.Move : DragDropEffects.None;
			}

			/// <summary>
			/// A drop on an item row goes above it, which matches the index GetInsertOrDropLocation
			/// uses for drops.
			/// </summary>
			public override InsertionType GetInsertionPolicy(InsertionAttributes insertAttr)
			{
				return InsertionType.kInsertAbove;
			}

			protected void OnModified()
			{
				FileRowData.OnModified();
			}
		}

		/// <summary>
		/// Trailing row shown under an editable file that adds a new item. It has no EditedObject,
		/// so copy, edit and delete are disabled while it is selected, and it is removed from
		/// multi-selections.
		/// </summary>
		private abstract class InsertItemDragonRowData<T> : DragonRowData<T> where T : class
		{
			protected abstract int FirstColumnID { get; }

			protected abstract string ButtonToolTip { get; }

			protected abstract string ItemText { get; }

			public override T EditedObject => null;

			/// <summary>
			/// Only the first column gets an input window here, so other columns receive no
			/// messages.
			/// </summary>
			public override void MessageItem(ref TIWMsg msg)
			{
				if (msg.ColumnID == FirstColumnID)
				{
					DragonNet.VariableTextInputWindow.GetSink().Message(ref msg, new TIWElementArgs(0, 1, 1));
				}
			}

			public override InputWindow CreateInputWindow(TIWCreate createStruct)
			{
				InputWindow inputWindow = null;
				if (createStruct.ColumnID == FirstColumnID)
				{
					inputWindow = new DragonNet.VariableTextInputWindow(createStruct, new TIWEditorArgs(false, false), new TIWElementArgs(0, 1, 1), DragonNet.VariableTextInputWindow.TextItemType.Label);
				}
				return inputWindow;
			}

			/// <summary>
			/// The button's tooltip is shown at the cursor. Every other query, including the row's
			/// text, returns the placeholder item text.
			/// </summary>
			public override string GetStringValue(TIWValueArgs args)
			{
				string result = null;
				if (args.ValueContext == ValueContext.ToolTipValue && args.ControlID == ElementId.kDgnButtonBase)
				{
					args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
					result = ButtonToolTip;
				}
				else
				{
					result = ItemText;
				}
				return result;
			}

			public override void GetTextAttributes(TIWTextAttributes textAttr)
			{
				if (textAttr.ControlID == ElementId.kDgnItem0)
				{
					textAttr.fStyle = System.Drawing.FontStyle.Italic;
				}
			}

			public override void GetImages(TIWImageArgs args)
			{
				Utilities.SetImageArgs(args, "NI_Analyzer\\EditDialog.ico");
			}

			/// <summary>
			/// Any button click in this row opens the dialog for creating a new item.
			/// </summary>
			public override void InputWindowEvent(TIWEvent iwEvent)
			{
				if (iwEvent.Event == EventType.ButtonClick)
				{
					EditItem();
				}
			}
		}

		/// <summary>
		/// Rules tree root, which creates a RuleFileDragonRowData for each file.
		/// </summary>
		private class RuleDragonRootData : DragonRootData
		{
			public RuleDragonRootData(DragonHelper<Rule> dragonHelper)
				: base((IDragonHelper)dragonHelper)
			{
			}

			protected override Data CreateChildData(RulesFile rulesFile)
			{
				return new RuleFileDragonRowData(rulesFile);
			}
		}

		private class RuleFileDragonRowData : FileDragonRowData
		{
			public RuleFileDragonRowData(RulesFile rulesFile)
				: base(rulesFile)
			{
			}

			/// <summary>
			/// There is one child per rule, plus the new-rule row when the file is editable. For
			/// example, 4 rules in an editable file give 5 children, and the last one (index 4) is
			/// the insert row.
			/// </summary>
			public override int GetNumChildren()
			{
				return base.RulesFile.Rules.Count + (base.IsEditable ? 1 : 0);
			}

			public override Data CreateChildData(int num)
			{
				Data result;
				if (num < base.RulesFile.Rules.Count)
				{
					result = new RuleDragonRowData(base.RulesFile.Rules[num]);
				}
				else
				{
					result = new InsertRuleDragonRowData();
				}
				return result;
			}
		}

		/// <summary>
		/// Row for one rule. The ID column opens the full edit dialog through its button, and the
		/// other columns are edited in place.
		/// </summary>
		private class RuleDragonRowData : DragonRowData<Rule>
		{
			private Rule mRule;

			public override Rule EditedObject => mRule;

			/// <summary>
			/// A rule is editable only when its file row is editable and either the rule is not
			/// built-in or built-in editing is on.
			/// </summary>
			public bool IsEditable => base.FileRowData.IsEditable && (!mRule.IsBuiltin || Utilities.EnableEditingBuiltinItems);

			public RuleDragonRowData(Rule rule)
			{
				mRule = rule;
			}

			/// <summary>
			/// A non-editable rule still opens the dialog, but read-only, and the row is marked
			/// modified only when the dialog closes with OK and the rule was editable.
			/// </summary>
			public override void EditItem()
			{
				using (EditRuleDialog editRuleDialog = new EditRuleDialog())
				{
					bool readOnly = !IsEditable;
					editRuleDialog.Initialize(mRule, readOnly);
					if (editRuleDialog.ShowDialog() == DialogResult.OK && !readOnly)
					{
						OnModified();
						InvalidateRow();
					}
				}
			}

			/// <summary>
			/// Routes each column's messages to the same input-window kind that CreateInputWindow
			/// builds for that column.
			/// </summary>
			public override void MessageItem(ref TIWMsg msg)
			{
				switch (msg.ColumnID)
				{
					case 1:
						DragonNet.VariableTextInputWindow.GetSink().Message(ref msg, new TIWElementArgs(0, 1, 1));
						break;
					case 2:
					case 3:
					case 5:
						TextInputWindow.GetSink().Message(ref msg);
						break;
					case 4:
						DropDownComboBoxInputWindow.GetSink().Message(ref msg);
						break;
				}
			}

			/// <summary>
			/// Name, category and description get text editors, and severity gets a drop list, but
			/// only for editable rules. The ID column always gets a window, with its item type
			/// chosen from IsEditable.
			/// </summary>
			public override InputWindow CreateInputWindow(TIWCreate createStruct)
			{
				InputWindow inputWindow = null;
				switch (createStruct.ColumnID)
				{
					case 1:
						{
							DragonNet.VariableTextInputWindow.TextItemType itemType = (DragonNet.VariableTextInputWindow.TextItemType)(IsEditable ? 1 : 0);
							inputWindow = new DragonNet.VariableTextInputWindow(createStruct, new TIWEditorArgs(true, false), new TIWElementArgs(0, 1, 1), itemType);
							break;
						}
					case 2:
					case 3:
					case 5:
						if (IsEditable)
						{
							inputWindow = new TextInputWindow(createStruct, new TIWEditorArgs(readOnly: true, clearOnEditStart: true));
						}
						break;
					case 4:
						if (IsEditable)
						{
							// The drop list offers three severities, each paired with its
							// RuleSeverity value so SetObjectValue receives the enum.
							TIWDropListArgs args = new TIWDropListArgs(new ValuePair[3]
							{
								new ValuePair(Utilities.GetSeverityString(RuleSeverity.Error), RuleSeverity.Error),
								new ValuePair(Utilities.GetSeverityString(RuleSeverity.Warning), RuleSeverity.Warning),
								new ValuePair(Utilities.GetSeverityString(RuleSeverity.RuleSeverityNoAlarm), RuleSeverity.RuleSeverityNoAlarm)
							});
							inputWindow = new DropDownComboBoxInputWindow(createStruct, args);
						}
						break;
				}
				return inputWindow;
			}

			/// <summary>
			/// Only the severity column writes a value, but the file is marked modified on every
			/// call.
			/// </summary>
			public override bool SetObjectValue(TIWValueArgs args, object itemData)
			{
				if (args.ColumnID == 4)
				{
					RuleSeverity severity = (RuleSeverity)itemData;
					mRule.Severity = severity;
				}
				OnModified();
				return true;
			}

			/// <summary>
			/// Input is trimmed first, so an ID of only spaces counts as blank. A rejected value
			/// returns false and leaves the rule and the file's modified flag unchanged.
			/// </summary>
			public override bool SetStringValue(TIWValueArgs args, string stringValue)
			{
				bool result = true;
				stringValue = stringValue.Trim();
				switch (args.ColumnID)
				{
					case 1:
						if (stringValue.Length == 0)
						{
							Utilities.ShowWarningMessageBox("BLANK_ID_MESSAGE", ResourceString);
							result = false;
						}
						else if (!MiscUtil.StringEqualsIgnoreCase(stringValue, mRule.Id) && !RuleDragonFunctions.IsRuleIdUnique(stringValue))
						{
							Utilities.ShowWarningMessageBox("DUPLICATE_ID_MESSAGE", ResourceString);
							result = false;
						}
						else
						{
							mRule.Id = stringValue;
						}
						break;
					case 2:
						mRule.Name = stringValue;
						break;
					case 3:
						// A category containing a semicolon is refused before the text is
						// normalized and stored.
						if (stringValue.Contains(";"))
						{
							Utilities.ShowWarningMessageBox("SEMICOLON_NOT_ALLOWED_IN_CATEGORY_MESSAGE", ResourceString);
							result = false;
						}
						else
						{
							mRule.Category = EditRuleDialog.TrimCategoryText(stringValue);
						}
						break;
					case 5:
						mRule.Description = stringValue;
						break;
				}
				if (result)
				{
					OnModified();
				}
				return result;
			}

			/// <summary>
			/// Tooltips show the stored Name, Category and Description, while the cell shows their
			/// display forms. A null result becomes an empty string.
			/// </summary>
			public override string GetStringValue(TIWValueArgs args)
			{
				string text = null;
				bool showDisplayText = args.ValueContext != ValueContext.ToolTipValue;
				switch (args.ColumnID)
				{
					case 1:
						if (args.ValueContext == ValueContext.ToolTipValue && args.ControlID == ElementId.kDgnButtonBase)
						{
							text = RuleEditorControl.LocalizeString("EDIT_RULE_BUTTON_TOOLTIP");
							args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
						}
						else
						{
							text = mRule.Id;
						}
						break;
					case 2:
						text = (showDisplayText ? mRule.DisplayName : mRule.Name);
						break;
					case 3:
						text = (showDisplayText ? Utilities.GetRuleCategoriesString(mRule.Category) : mRule.Category);
						break;
					case 5:
						text = (showDisplayText ? mRule.GetDisplayDescription(null) : mRule.Description);
						break;
					case 4:
						text = Utilities.GetSeverityString(mRule.Severity);
						break;
				}
				if (text != null)
				{
					return text;
				}
				return "";
			}

			public override void GetImages(TIWImageArgs args)
			{
				Utilities.SetImageArgs(args, "NI_Analyzer\\EditDialog.ico");
			}

			public override void InputWindowEvent(TIWEvent iwEvent)
			{
				if (iwEvent.Event == EventType.ButtonClick && iwEvent.ColumnID == 1 && iwEvent.ControlID == ElementId.kDgnButtonBase)
				{
					EditItem();
				}
			}
		}

		/// <summary>
		/// New-rule row. Clicking its button creates a rule and shows it in the edit dialog.
		/// </summary>
		private class InsertRuleDragonRowData : InsertItemDragonRowData<Rule>
		{
			protected override int FirstColumnID => 1;

			protected override string ButtonToolTip => LocalizeString("NEW_RULE_BUTTON_TOOLTIP");

			protected override string ItemText => LocalizeString("NEW_RULE_ITEM_TEXT");

			/// <summary>
			/// The rule gets a unique ID when it is created, but it is added to the file only if
			/// the dialog returns OK. Cancelling discards it.
			/// </summary>
			public override void EditItem()
			{
				Rule rule = RuleDragonFunctions.NewRule();
				using (EditRuleDialog editRuleDialog = new EditRuleDialog())
				{
					editRuleDialog.Initialize(rule, readOnly: false);
					if (editRuleDialog.ShowDialog() == DialogResult.OK)
					{
						RulesFile.Rules.Insert(-1, rule);
						OnModified();
						DragonHelper.RefreshDragon();
					}
				}
			}
		}

		/// <summary>
		/// Rule operations for DragonHelper&lt;Rule&gt;, plus the static helpers used to create
		/// rules and check IDs.
		/// </summary>
		private class RuleDragonFunctions : IDragonFunctions<Rule>
		{
			public static Rule NewRule()
			{
				Rule rule = Utilities.Analyzer.NewRule(GetUniqueRuleId());
				rule.Description = LocalizeString("NEW_RULE_DESCRIPTION");
				rule.Name = LocalizeString("NEW_RULE_NAME");
				rule.Category = LocalizeString("NEW_RULE_CATEGORY");
				return rule;
			}

			/// <summary>
			/// Compares case-insensitively against every rule in Utilities.Analyzer.Rules, so an ID
			/// must be unique across all loaded files.
			/// </summary>
			public static bool IsRuleIdUnique(string ruleId)
			{
				bool result = true;
				foreach (Rule rule in Utilities.Analyzer.Rules)
				{
					if (MiscUtil.StringEqualsIgnoreCase(rule.Id, ruleId))
					{
						result = false;
						break;
					}
				}
				return result;
			}

			/// <summary>
			/// Returns baseId if it is free. Otherwise it appends "_" and a counter starting at 1
			/// until the result is free. For example, if "X" and the first suffixed form are both
			/// taken, the second suffix is used.
			/// </summary>
			private static string GetUniqueRuleId(string baseId)
			{
				string ruleId = baseId;
				int suffixNumber = 1;
				while (!IsRuleIdUnique(ruleId))
				{
					ruleId = baseId + "_" + MiscUtil.IntToString(suffixNumber, true);
					suffixNumber++;
				}
				return ruleId;
			}

			/// <summary>
			/// Builds the default ID for a new rule. The company name read from the "User Info"
			/// subkey of the TestStand local-machine registry key replaces "%1" in the localized
			/// NEW_RULE_ID template. A localized fallback name is used when the key, subkey or
			/// value is missing or empty. The result is then made unique.
			/// </summary>
			public static string GetUniqueRuleId()
			{
				string registryCompanyName = null;
				string testStandLocalMachineRegistryKeyName = MiscUtil.GetTestStandLocalMachineRegistryKeyName(Utilities.Engine);
				if (testStandLocalMachineRegistryKeyName != null)
				{
					using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(testStandLocalMachineRegistryKeyName))
					{
						if (registryKey != null)
						{
							using (RegistryKey userInfoKey = registryKey.OpenSubKey("User Info"))
							{
								if (userInfoKey != null)
								{
									registryCompanyName = (userInfoKey.GetValue("Company Name") as string);
								}
							}
						}
					}
				}
				string companyName = (!string.IsNullOrEmpty(registryCompanyName)) ? registryCompanyName : LocalizeString("COMPANY_NAME");
				return GetUniqueRuleId(LocalizeString("NEW_RULE_ID").Replace("%1", companyName));
			}

			/// <summary>
			/// Each item is cloned. Only paste copies get fresh unique IDs, so the clipboard keeps
			/// the original IDs and each paste from it yields new ones.
			/// </summary>
			public IList<Rule> CopyItems(IList<Rule> items, bool forPaste)
			{
				List<Rule> copies = new List<Rule>();
				foreach (Rule item in items)
				{
					Rule rule = item.Clone();
					if (forPaste)
					{
						rule.Id = GetUniqueRuleId(rule.Id);
					}
					copies.Add(rule);
				}
				return copies;
			}

			/// <summary>
			/// Items placed in the custom file lose their built-in flag. They are then inserted in
			/// order at consecutive positions starting at insertIndex.
			/// </summary>
			public void InsertItems(RulesFile rulesFile, int insertIndex, IList<Rule> items)
			{
				if (rulesFile == Utilities.Analyzer.CustomRulesFile)
				{
					foreach (Rule item in items)
					{
						item.IsBuiltin = false;
					}
				}
				foreach (Rule item in items)
				{
					rulesFile.Rules.Insert(insertIndex++, item);
				}
				rulesFile.IsModified = true;
			}

			public void DeleteItem(RulesFile rulesFile, int itemIndex)
			{
				rulesFile.Rules.Remove(itemIndex);
				rulesFile.IsModified = true;
			}

			public int GetItemCount(RulesFile rulesFile)
			{
				return rulesFile.Rules.Count;
			}

			public Rule GetItem(RulesFile rulesFile, int itemIndex)
			{
				return rulesFile.Rules[itemIndex];
			}

			public Rule InsertNewItem(RulesFile rulesFile, int itemIndex)
			{
				Rule rule = NewRule();
				rulesFile.Rules.Insert(itemIndex, rule);
				rulesFile.IsModified = true;
				return rule;
			}

			public string InsertMenuItemText => LocalizeString("INSERT_RULE_MENU_ITEM");

			public string EditMenuItemText => LocalizeString("EDIT_RULE_MENU_ITEM");

			public bool ShowUnloadModulesMenuItem => false;
		}

		/// <summary>
		/// Modules tree root, which creates a ModuleFileDragonRowData for each file.
		/// </summary>
		private class ModuleDragonRootData : DragonRootData
		{
			public ModuleDragonRootData(DragonHelper<RuleModule> dragonHelper)
				: base((IDragonHelper)dragonHelper)
			{
			}

			protected override Data CreateChildData(RulesFile rulesFile)
			{
				return new ModuleFileDragonRowData(rulesFile);
			}
		}

		private class ModuleFileDragonRowData : FileDragonRowData
		{
			public ModuleFileDragonRowData(RulesFile rulesFile)
				: base(rulesFile)
			{
			}

			/// <summary>
			/// There is one child per module, plus the new-module row when the file is editable.
			/// </summary>
			public override int GetNumChildren()
			{
				return base.RulesFile.RuleModules.Count + (base.IsEditable ? 1 : 0);
			}

			public override Data CreateChildData(int num)
			{
				Data result;
				if (num < base.RulesFile.RuleModules.Count)
				{
					result = new ModuleDragonRowData(base.RulesFile.RuleModules[num]);
				}
				else
				{
					result = new InsertRuleModuleDragonRowData();
				}
				return result;
			}
		}

		/// <summary>
		/// Row for one rule module. All editing goes through the module dialog, opened by the
		/// button in the first column.
		/// </summary>
		private class ModuleDragonRowData : DragonRowData<RuleModule>
		{
			private RuleModule mRuleModule;

			public override RuleModule EditedObject => mRuleModule;

			public bool IsEditable => base.FileRowData.IsEditable && (!mRuleModule.IsBuiltin || Utilities.EnableEditingBuiltinItems);

			public ModuleDragonRowData(RuleModule ruleModule)
			{
				mRuleModule = ruleModule;
			}

			/// <summary>
			/// As with rules, the dialog opens read-only when the module is not editable, and only
			/// an OK on an editable module marks the file modified.
			/// </summary>
			public override void EditItem()
			{
				using (EditRuleModuleDialog editRuleModuleDialog = new EditRuleModuleDialog())
				{
					bool readOnly = !IsEditable;
					editRuleModuleDialog.Initialize(mRuleModule, readOnly);
					if (editRuleModuleDialog.ShowDialog() == DialogResult.OK && !readOnly)
					{
						OnModified();
						InvalidateRow();
					}
				}
			}

			/// <summary>
			/// Column 1 goes to the variable-text sink, columns 2 to 4 go to the plain text sink,
			/// and any other column is ignored.
			/// </summary>
			public override void MessageItem(ref TIWMsg msg)
			{
				switch (msg.ColumnID)
				{
					default:
						return;
					case 1:
						DragonNet.VariableTextInputWindow.GetSink().Message(ref msg, new TIWElementArgs(0, 1, 1));
						return;
					case 2:
					case 3:
					case 4:
						break;
				}
				TextInputWindow.GetSink().Message(ref msg);
			}

			public override InputWindow CreateInputWindow(TIWCreate createStruct)
			{
				InputWindow inputWindow = null;
				switch (createStruct.ColumnID)
				{
					case 1:
						inputWindow = new DragonNet.VariableTextInputWindow(createStruct, new TIWEditorArgs(false, false), new TIWElementArgs(0, 1, 1), DragonNet.VariableTextInputWindow.TextItemType.Label);
						break;
					case 3:
						if (IsEditable)
						{
							inputWindow = new TextInputWindow(createStruct, new TIWEditorArgs(readOnly: true, clearOnEditStart: true));
						}
						break;
				}
				return inputWindow;
			}

			/// <summary>
			/// No value is stored here. Any committed edit only marks the file modified.
			/// </summary>
			public override bool SetStringValue(TIWValueArgs args, string stringValue)
			{
				OnModified();
				return true;
			}

			/// <summary>
			/// Scope columns are listed with ", " in the cell and one entry per line in the
			/// tooltip.
			/// </summary>
			public override string GetStringValue(TIWValueArgs args)
			{
				string text = null;
				switch (args.ColumnID)
				{
					case 1:
						if (args.ValueContext == ValueContext.ToolTipValue && args.ControlID == ElementId.kDgnButtonBase)
						{
							text = RuleEditorControl.LocalizeString("EDIT_RULE_MODULE_BUTTON_TOOLTIP");
							args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
						}
						else
						{
							text = mRuleModule.Module.Description;
						}
						break;
					case 3:
						{
							string separator = (args.ValueContext == ValueContext.ToolTipValue) ? "\n" : ", ";
							text = RuleModuleScopeTypesUtilities.GetTypeListText(mRuleModule, separator);
							break;
						}
					case 2:
						{
							string separator = (args.ValueContext == ValueContext.ToolTipValue) ? "\n" : ", ";
							text = RuleModuleScopeObjectKindsUtilities.GetObjectKindsText(mRuleModule, separator);
							break;
						}
					case 4:
						{
							string separator = (args.ValueContext == ValueContext.ToolTipValue) ? "\n" : ", ";
							text = RuleModuleScopeTransitionsUtilities.GetTransitionsText(mRuleModule, separator);
							break;
						}
				}
				if (text != null)
				{
					return text;
				}
				return "";
			}

			public override void GetImages(TIWImageArgs args)
			{
				Utilities.SetImageArgs(args, "NI_Analyzer\\EditDialog.ico");
			}

			public override void InputWindowEvent(TIWEvent iwEvent)
			{
				if (iwEvent.Event == EventType.ButtonClick && iwEvent.ColumnID == 1 && iwEvent.ControlID == ElementId.kDgnButtonBase)
				{
					EditItem();
				}
			}

			/// <summary>
			/// The module cell is shown in red when the module's absolute path is empty.
			/// </summary>
			public override void GetTextAttributes(TIWTextAttributes textAttr)
			{
				if (textAttr.ColumnID == 1 && mRuleModule.Module.AbsolutePath.Length == 0)
				{
					textAttr.color = Color.Red;
				}
			}
		}

		/// <summary>
		/// New-module row. It mirrors InsertRuleDragonRowData, and after adding it also selects the
		/// row this object reports once the tree is rebuilt.
		/// </summary>
		private class InsertRuleModuleDragonRowData : InsertItemDragonRowData<RuleModule>
		{
			protected override int FirstColumnID => 1;

			protected override string ButtonToolTip => LocalizeString("NEW_RULE_MODULE_BUTTON_TOOLTIP");

			protected override string ItemText => LocalizeString("NEW_RULE_MODULE_ITEM_TEXT");

			public override void EditItem()
			{
				RuleModule ruleModule = RuleModuleDragonFunctions.NewRuleModule();
				using (EditRuleModuleDialog editRuleModuleDialog = new EditRuleModuleDialog())
				{
					editRuleModuleDialog.Initialize(ruleModule, readOnly: false);
					if (editRuleModuleDialog.ShowDialog() == DialogResult.OK)
					{
						RulesFile.RuleModules.Insert(-1, ruleModule);
						OnModified();
						DragonHelper.RefreshDragon();
						DragonHelper.SelectRow(GetRow());
					}
				}
			}
		}

		/// <summary>
		/// Module operations for DragonHelper&lt;RuleModule&gt;. Unlike rules, pasted modules need
		/// no renaming.
		/// </summary>
		private class RuleModuleDragonFunctions : IDragonFunctions<RuleModule>
		{
			/// <summary>
			/// Every new module starts with its scope's ObjectKinds set to 1, both from the insert
			/// row and from the Insert menu.
			/// </summary>
			public static RuleModule NewRuleModule()
			{
				RuleModule ruleModule = Utilities.Analyzer.NewRuleModule();
				ruleModule.Scope.ObjectKinds = 1;
				return ruleModule;
			}

			public IList<RuleModule> CopyItems(IList<RuleModule> items, bool forPaste)
			{
				List<RuleModule> copies = new List<RuleModule>();
				foreach (RuleModule item in items)
				{
					copies.Add(item.Clone());
				}
				return copies;
			}

			public void InsertItems(RulesFile rulesFile, int insertIndex, IList<RuleModule> items)
			{
				if (rulesFile == Utilities.Analyzer.CustomRulesFile)
				{
					foreach (RuleModule item in items)
					{
						item.IsBuiltin = false;
					}
				}
				foreach (RuleModule item in items)
				{
					rulesFile.RuleModules.Insert(insertIndex++, item);
				}
				rulesFile.IsModified = true;
			}

			public void DeleteItem(RulesFile rulesFile, int itemIndex)
			{
				rulesFile.RuleModules.Remove(itemIndex);
				rulesFile.IsModified = true;
			}

			public int GetItemCount(RulesFile rulesFile)
			{
				return rulesFile.RuleModules.Count;
			}

			public RuleModule GetItem(RulesFile rulesFile, int itemIndex)
			{
				return rulesFile.RuleModules[itemIndex];
			}

			public RuleModule InsertNewItem(RulesFile rulesFile, int itemIndex)
			{
				RuleModule ruleModule = NewRuleModule();
				rulesFile.RuleModules.Insert(itemIndex, ruleModule);
				rulesFile.IsModified = true;
				return ruleModule;
			}

			public string InsertMenuItemText => LocalizeString("INSERT_RULE_MODULE_MENU_ITEM");

			public string EditMenuItemText => LocalizeString("EDIT_RULE_MODULE_MENU_ITEM");

			public bool ShowUnloadModulesMenuItem => true;
		}

		/// <summary>
		/// Drives one tree: it handles the tree's events, keeps a private clipboard of cloned
		/// items, and runs drag-and-drop. It reaches the rules data only through mDragonFunctions,
		/// and it points the parent's shared context menu at itself when that menu is prepared.
		/// </summary>
		private class DragonHelper<T> : IDragonHelper, IEditSupport where T : class
		{
			/// <summary>
			/// Records the rows selected when a drag starts, in index order. DragDrop and
			/// drop-target checks read this record rather than the drag's data object.
			/// </summary>
			private class DragonDragDropData
			{
				private IList<int> mSelectedRows;

				private IList<DragonRowData<T>> mDraggedRows = new List<DragonRowData<T>>();

				public IList<DragonRowData<T>> DraggedRows => mDraggedRows;

				public DragonDragDropData(WndPropertyPanel dragon)
				{
					mSelectedRows = dragon.SelectedRows.CreateOrderedIndexList();
					foreach (int mSelectedRow in mSelectedRows)
					{
						mDraggedRows.Add(dragon.GetRowData(mSelectedRow) as DragonRowData<T>);
					}
				}
			}

			private WndPropertyPanel mDragon;

			private IDragonFunctions<T> mDragonFunctions;

			/// <summary>
			/// Holds detached clones made by DoCopy. It is never empty after a copy of a non-empty
			/// selection, which is what CanPaste checks.
			/// </summary>
			private IList<T> mClipboardData = new List<T>();

			private RuleEditorControl mParentControl;

			/// <summary>
			/// Non-null only while DoDragDrop runs in mDragon_ItemDrag. IsDragging and
			/// IsDraggingRow depend on this.
			/// </summary>
			private DragonDragDropData mCurrentDragDropData;

			private DragonUtilities mDragonUtilities;

			public bool SemiconductorModuleIsInstalled => mParentControl.SemiconductorModuleInstalled;

			public DragonHelper(RuleEditorControl parentControl, WndPropertyPanel dragon, IDragonFunctions<T> dragonFunctions)
			{
				mParentControl = parentControl;
				mDragon = dragon;
				mDragonFunctions = dragonFunctions;
				mDragonUtilities = new DragonUtilities(dragon, null);
				mDragon.SelectedRowChanging += new SelectionChangeEventHandler(mDragon_SelectedRowChanging);
				mDragon.KeyDown += new global::System.Windows.Forms.KeyEventHandler(mDragon_KeyDown);
				mDragon.PrepareContextMenu += new PrepareContextMenuEventHandler(mDragon_PrepareContextMenu);
				mDragon.DragDrop += new global::System.Windows.Forms.DragEventHandler(mDragon_DragDrop);
				mDragon.ItemDrag += new global::System.Windows.Forms.ItemDragEventHandler(mDragon_ItemDrag);
				mDragon.DoubleClick += new global::System.EventHandler(mDragon_DoubleClick);
			}

			/// <summary>
			/// Control.DoDragDrop blocks until the drop ends, so the drag record exists exactly for
			/// the drag's lifetime. The data object is an empty string because the rows travel in
			/// mCurrentDragDropData. A drag is refused when the selection could not be cut.
			/// </summary>
			private void mDragon_ItemDrag(object sender, global::System.Windows.Forms.ItemDragEventArgs e)
			{
				if (e.Button == MouseButtons.Left && CanCut())
				{
					mCurrentDragDropData = new DragonDragDropData(mDragon);
					mDragon.DoDragDrop("", DragDropEffects.Move);
					mCurrentDragDropData = null;
				}
			}

			/// <summary>
			/// The drop point comes in screen coordinates and is converted to the row under the
			/// cursor. The moved items are then reselected after the tree is rebuilt.
			/// </summary>
			private void mDragon_DragDrop(object sender, global::System.Windows.Forms.DragEventArgs e)
			{
				DragonDragDropData currentDragDropData = mCurrentDragDropData;
				Point point = mDragon.PointToClient(new Point(e.X, e.Y));
				int row = mDragon.GetRowFromPoint(point);
				int insertIndex;
				RulesFile dropLocation = GetDropLocation(row, out insertIndex);
				IList<T> selectedItems = MoveItems(currentDragDropData.DraggedRows, dropLocation, insertIndex);
				RefreshDragon();
				SelectItems(selectedItems);
			}

			private void mDragon_DoubleClick(object sender, global::System.EventArgs e)
			{
				if (CanEditSelectedItem())
				{
					EditSelectedItem();
				}
			}

			/// <summary>
			/// Delete needs no modifiers, while Ctrl+C, Ctrl+X and Ctrl+V need Control alone. Each
			/// checks its Can* guard before acting.
			/// </summary>
			private void mDragon_KeyDown(object sender, global::System.Windows.Forms.KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Delete && e.Modifiers == Keys.None)
				{
					DoDeleteKey();
					e.Handled = true;
				}
				if (e.Modifiers == Keys.Control)
				{
					switch (e.KeyCode)
					{
						case Keys.C:
							DoCopyKey();
							e.Handled = true;
							break;
						case Keys.X:
							DoCutKey();
							e.Handled = true;
							break;
						case Keys.V:
							DoPasteKey();
							e.Handled = true;
							break;
					}
				}
			}

			private void DoDeleteKey()
			{
				if (CanDelete())
				{
					DoDelete();
				}
			}

			private void DoCutKey()
			{
				if (CanCut())
				{
					DoCut();
				}
			}

			private void DoCopyKey()
			{
				if (CanCopy())
				{
					DoCopy();
				}
			}

			private void DoPasteKey()
			{
				if (CanPaste())
				{
					DoPaste();
				}
			}

			private RulesFile GetDropLocation(int dropRow, out int insertIndex)
			{
				return GetInsertOrDropLocation(dropRow, forDrop: true, out insertIndex);
			}

			/// <summary>
			/// Converts a row into a target file and index. A file row gives index 0. The insert
			/// row, or any row when dropping, gives that row's own index, meaning before it. An
			/// item row for Insert or Paste gives the index after it. For example, with the focus
			/// on the rule at index 3, Insert uses 4, while a drop on it uses 3.
			/// </summary>
			private RulesFile GetInsertOrDropLocation(int insertionRow, bool forDrop, out int insertIndex)
			{
				BaseDragonRowData baseDragonRowData = mDragon.GetRowData(insertionRow) as BaseDragonRowData;
				bool isNewItemRow = baseDragonRowData is InsertItemDragonRowData<T>;
				int index = baseDragonRowData.GetIndex();
				insertIndex = ((!(baseDragonRowData is FileDragonRowData)) ? ((isNewItemRow || forDrop) ? index : (index + 1)) : 0);
				return baseDragonRowData.RulesFile;
			}

			/// <summary>
			/// Insert and paste target the focused cell's row rather than the selection.
			/// </summary>
			private RulesFile GetInsertLocation(out int insertIndex)
			{
				int focusCellRow = mDragon.FocusCellRow;
				return GetInsertOrDropLocation(focusCellRow, forDrop: false, out insertIndex);
			}

			public void RefreshDragon()
			{
				mDragonUtilities.RefreshDragon();
			}

			private void AddRowToSelection(int row)
			{
				mDragonUtilities.AddRowToSelection(row);
			}

			public void SelectRow(int row)
			{
				mDragonUtilities.SelectRow(row);
			}

			private void SelectItem(T itemToSelect)
			{
				SelectItems(new List<T>(new T[1]
				{
					itemToSelect
				}));
			}

			/// <summary>
			/// Rebuilds the selection from item objects rather than row numbers, since rows shift
			/// after a refresh. Each file containing a match is expanded before the row is read, so
			/// the row number is visible. The insert row's null EditedObject matches no real item.
			/// </summary>
			private void SelectItems(IList<T> itemsToSelect)
			{
				using (mDragon.NewAutoSelectionUpdater())
				{
					mDragon.SelectedRows.Clear();
					mDragon.FocusCellRow = -1;
					for (int i = 0; i < mDragon.RootObject.GetNumChildren(); i++)
					{
						FileDragonRowData fileDragonRowData = mDragon.RootObject.GetChild(i) as FileDragonRowData;
						for (int j = 0; j < fileDragonRowData.GetNumChildren(); j++)
						{
							DragonRowData<T> dragonRowData = fileDragonRowData.GetChild(j) as DragonRowData<T>;
							if (itemsToSelect.Contains(dragonRowData.EditedObject))
							{
								fileDragonRowData.Expand();
								int row = dragonRowData.GetRow();
								AddRowToSelection(row);
							}
						}
					}
				}
			}

			private BaseDragonRowData GetBaseRowData(int row)
			{
				return mDragon.GetRowData(row) as BaseDragonRowData;
			}

			/// <summary>
			/// Moves by inserting the same objects at the target first and then deleting the
			/// originals in reverse order. For example, with A at 2 and B at 5 dropped at 4 in the
			/// same file, the list becomes 0,1,A,3,A,B,X,B. B's index 5 is greater than 4 and
			/// becomes 7, and A's stays 2, leaving 0,1,3,A,B,X.
			/// </summary>
			private IList<T> MoveItems(IList<DragonRowData<T>> selectedRows, RulesFile rulesFile, int insertIndex)
			{
				IList<T> items = new List<T>();
				for (int i = selectedRows.Count - 1; i >= 0; i--)
				{
					DragonRowData<T> dragonRowData = selectedRows[i];
					RulesFile sourceRulesFile = dragonRowData.RulesFile;
					int index = dragonRowData.GetIndex();
					T item = mDragonFunctions.GetItem(sourceRulesFile, index);
					items.Insert(0, item);
				}
				mDragonFunctions.InsertItems(rulesFile, insertIndex, items);
				for (int i = selectedRows.Count - 1; i >= 0; i--)
				{
					DragonRowData<T> dragonRowData = selectedRows[i];
					RulesFile sourceRulesFile = dragonRowData.RulesFile;
					int index = dragonRowData.GetIndex();
					if (sourceRulesFile == rulesFile && index > insertIndex)
					{
						index += selectedRows.Count;
					}
					mDragonFunctions.DeleteItem(sourceRulesFile, index);
				}
				return items;
			}

			private IList<RulesFile> GetSelectedRulesFiles()
			{
				List<RulesFile> rulesFiles = new List<RulesFile>();
				foreach (int selectedRow in mDragon.SelectedRows)
				{
					BaseDragonRowData baseRowData = GetBaseRowData(selectedRow);
					if (!rulesFiles.Contains(baseRowData.RulesFile))
					{
						rulesFiles.Add(baseRowData.RulesFile);
					}
				}
				return rulesFiles;
			}

			private bool IsInsertItemSelected => mDragon.FirstSelectedItem is InsertItemDragonRowData<T>;

			private bool IsRulesFileSelected => mDragon.FirstSelectedItem is FileDragonRowData;

			/// <summary>
			/// Used for insert, paste, delete and cut. Only the built-in file needs the global flag
			/// here, so the semiconductor and custom files are editable whenever they are not
			/// read-only.
			/// </summary>
			private static bool IsRulesFileEditable(RulesFile rulesFile)
			{
				return !TSPath.FileIsReadOnly(rulesFile.Path) && (rulesFile != Utilities.Analyzer.BuiltinRulesFile || Utilities.EnableEditingBuiltinItems);
			}

			/// <summary>
			/// True only if every file that owns a selected row passes IsRulesFileEditable. An
			/// empty selection gives true.
			/// </summary>
			private bool AreSelectedRulesFilesEditable
			{
				get
				{
					bool result = true;
					foreach (RulesFile selectedRulesFile in GetSelectedRulesFiles())
					{
						if (!IsRulesFileEditable(selectedRulesFile))
						{
							result = false;
							break;
						}
					}
					return result;
				}
			}

			/// <summary>
			/// During a multi-selection, file rows and insert rows are unhighlighted, so copy, cut,
			/// delete and move only ever see item rows.
			/// </summary>
			private void mDragon_SelectedRowChanging(object sender, SelectionChangedEventArgs e)
			{
				if (!mDragon.SelectedRows.MultipleRowsSelected)
				{
					return;
				}
				foreach (int row in mDragon.SelectedRows.CreateOrderedIndexList())
				{
					Data rowData = mDragon.GetRowData(row);
					if (rowData is FileDragonRowData || rowData is InsertItemDragonRowData<T>)
					{
						mDragon.SelectedRows.SetRowHilite(row, hilite: false);
					}
				}
			}

			public bool IsDragging()
			{
				return mCurrentDragDropData != null;
			}

			public bool IsDraggingRow(DragonRowData<T> row)
			{
				DragonDragDropData dragonDragDropData = mCurrentDragDropData;
				if (dragonDragDropData != null)
				{
					return dragonDragDropData.DraggedRows.Contains(row);
				}
				return false;
			}

			/// <summary>
			/// The parent's menu items are updated first and then cloned, so each popup reflects
			/// the current selection.
			/// </summary>
			private void mDragon_PrepareContextMenu(object sender, PrepareContextMenuEventArgs e)
			{
				CustomizeContextMenu();
				e.ContextMenu = CloneContextMenu(mParentControl.mRuleContextMenu);
			}

			/// <summary>
			/// Both trees share one set of menu items. Recording this helper as the current one is
			/// what routes the parent's click handlers to the tree that opened the menu.
			/// </summary>
			private void CustomizeContextMenu()
			{
				mParentControl.mCutMenuItem.Enabled = CanCut();
				mParentControl.mCopyMenuItem.Enabled = CanCopy();
				mParentControl.mPasteMenuItem.Enabled = CanPaste();
				mParentControl.mDeleteMenuItem.Enabled = CanDelete();
				mParentControl.mEditMenuItem.Enabled = CanEditSelectedItem();
				mParentControl.mInsertMenuItem.Enabled = CanInsert();
				mParentControl.mInsertMenuItem.Text = mDragonFunctions.InsertMenuItemText;
				mParentControl.mEditMenuItem.Text = mDragonFunctions.EditMenuItemText;
				mParentControl.mUnloadModulesMenuItem.Visible = mDragonFunctions.ShowUnloadModulesMenuItem;
				mParentControl.mModuleSeparatorMenuItem.Visible = mDragonFunctions.ShowUnloadModulesMenuItem;
				mParentControl.mCurrentDragonHelper = this;
			}

			private static ContextMenu CloneContextMenu(ContextMenu menu)
			{
				ContextMenu contextMenu = new ContextMenu();
				foreach (MenuItem menuItem in menu.MenuItems)
				{
					contextMenu.MenuItems.Add(menuItem.CloneMenu());
				}
				return contextMenu;
			}

			/// <summary>
			/// Insert is allowed only when the file under the focused row is editable.
			/// </summary>
			public bool CanInsert()
			{
				int insertIndex;
				RulesFile insertLocation = GetInsertLocation(out insertIndex);
				return IsRulesFileEditable(insertLocation);
			}

			/// <summary>
			/// The new item goes straight into the list without a dialog, and is then selected
			/// after the rebuild.
			/// </summary>
			public void InsertNewItem()
			{
				int insertIndex;
				RulesFile insertLocation = GetInsertLocation(out insertIndex);
				T val = mDragonFunctions.InsertNewItem(insertLocation, insertIndex);
				using (mDragon.NewAutoSelectionUpdater())
				{
					RefreshDragon();
					SelectItem(val);
				}
			}

			/// <summary>
			/// Exactly one item row must be selected, so file rows, insert rows and
			/// multi-selections are excluded.
			/// </summary>
			public bool CanEditSelectedItem()
			{
				return mDragon.SelectedRows.Count == 1 && !IsRulesFileSelected && !IsInsertItemSelected;
			}

			public void EditSelectedItem()
			{
				(GetBaseRowData(mDragon.SelectedRows.FirstSelectedRow) as DragonRowData<T>).EditItem();
			}

			/// <summary>
			/// Cut removes items, so it needs the same permission as delete.
			/// </summary>
			public bool CanCut()
			{
				return CanDelete();
			}

			/// <summary>
			/// Copy leaves files unchanged, so it is allowed even from read-only files.
			/// </summary>
			public bool CanCopy()
			{
				return !IsRulesFileSelected && !IsInsertItemSelected;
			}

			public bool CanPaste()
			{
				if (mClipboardData.Count > 0)
				{
					return CanInsert();
				}
				return false;
			}

			/// <summary>
			/// Only the first selected row is tested for being a file row or insert row.
			/// Multi-selections never contain them because of mDragon_SelectedRowChanging.
			/// </summary>
			public bool CanDelete()
			{
				if (!IsRulesFileSelected && !IsInsertItemSelected)
				{
					return AreSelectedRulesFilesEditable;
				}
				return false;
			}

			public bool CanRename()
			{
				return false;
			}

			public bool CanSelectAll()
			{
				return false;
			}

			public void DoRename()
			{
			}

			public void DoSelectAll()
			{
			}

			/// <summary>
			/// Copy runs before delete, so the clipboard holds clones of the removed items.
			/// </summary>
			public void DoCut()
			{
				DoCopy();
				DoDelete();
			}

			public void DoCopy()
			{
				IList<int> selectedRows = mDragon.SelectedRows.CreateOrderedIndexList();
				IList<T> items = new List<T>();
				foreach (int row in selectedRows)
				{
					DragonRowData<T> dragonRowData = mDragon.GetRowData(row) as DragonRowData<T>;
					items.Add(dragonRowData.EditedObject);
				}
				mClipboardData = mDragonFunctions.CopyItems(items, forPaste: false);
			}

			/// <summary>
			/// The clipboard is cloned again on each paste, so repeated pastes insert distinct
			/// objects, and for rules each paste gets fresh IDs.
			/// </summary>
			public void DoPaste()
			{
				IList<T> pastedItems = mDragonFunctions.CopyItems(mClipboardData, forPaste: true);
				int insertIndex;
				RulesFile insertLocation = GetInsertLocation(out insertIndex);
				mDragonFunctions.InsertItems(insertLocation, insertIndex, pastedItems);
				RefreshDragon();
				SelectItems(pastedItems);
			}

			/// <summary>
			/// Rows are deleted from last to first, so indexes read later still match the list.
			/// Afterwards, the item now at the first deleted index in the first row's file is
			/// selected, clamped to the last item. For example, deleting indexes 2 and 3 from four
			/// items leaves two, so index 2 is clamped to 1.
			/// </summary>
			public void DoDelete()
			{
				IList<int> selectedRows = mDragon.SelectedRows.CreateOrderedIndexList();
				for (int i = selectedRows.Count - 1; i >= 0; i--)
				{
					int row = selectedRows[i];
					BaseDragonRowData baseRowData = GetBaseRowData(row);
					mDragonFunctions.DeleteItem(baseRowData.RulesFile, baseRowData.GetIndex());
				}
				BaseDragonRowData firstSelectedRowData = GetBaseRowData(mDragon.SelectedRows.FirstSelectedRow);
				FileDragonRowData fileDragonRowData = firstSelectedRowData.GetParentData() as FileDragonRowData;
				int firstSelectedIndex = firstSelectedRowData.GetIndex();
				RefreshDragon();
				int itemCount = mDragonFunctions.GetItemCount(fileDragonRowData.RulesFile);
				if (itemCount > 0)
				{
					if (firstSelectedIndex >= itemCount)
					{
						firstSelectedIndex = itemCount - 1;
					}
					T itemToSelect = mDragonFunctions.GetItem(fileDragonRowData.RulesFile, firstSelectedIndex);
					SelectItem(itemToSelect);
				}
			}
		}

		/// <summary>
		/// The rule IDs as they were at Initialize, keyed by rule object. ApplyChanges compares
		/// against these to detect renames.
		/// </summary>
		private Dictionary<Rule, string> mOriginalRuleIds = new Dictionary<Rule, string>();

		/// <summary>
		/// Maps a starting rule ID to its applied new ID. It is exposed through RenamedRuleIds.
		/// </summary>
		private Dictionary<string, string> mRenamedRuleIds = new Dictionary<string, string>();

		private RuleDragonRootData mRuleRootData;

		private ModuleDragonRootData mModuleRootData;

		private DragonHelper<Rule> mRulesDragonHelper;

		private DragonHelper<RuleModule> mRuleModulesDragonHelper;

		/// <summary>
		/// The helper whose tree last prepared the context menu. The menu click handlers act on it.
		/// </summary>
		private IDragonHelper mCurrentDragonHelper;

		/// <summary>
		/// Path of the snapshot file written by SaveRulesFiles and read back by RestoreRulesFiles.
		/// There is one such path for each rules file.
		/// </summary>
		private string mTempBuiltinRulesFilePath;

		private string mTempCustomRulesFilePath;

		private string mTempSemiconductorModuleRulesFilePath;

		private global::System.ComponentModel.IContainer components;

		private global::System.Windows.Forms.TabControl mTabControl;

		private global::System.Windows.Forms.TabPage mRulesTab;

		private global::System.Windows.Forms.TabPage mModulesTab;

		private WndPropertyPanel mModulesDragon;

		private WndPropertyPanel mRulesDragon;

		private global::System.Windows.Forms.Label mBuiltinEditingEnabledLabel;

		private global::System.Windows.Forms.TabPage mRuleSetsTab;

		private TSButton mMoveDownRuleSetButton;

		private TSButton mMoveUpRuleSetButton;

		private TSButton mDeleteRuleSetButton;

		private TSButton mAddRuleSetButton;

		private ProjectRulesControl mRulesConfigRulesControl;

		private WndPropertyPanel mRuleSetsDragon;

		private global::System.Windows.Forms.ContextMenu mRuleContextMenu;

		private global::System.Windows.Forms.MenuItem mInsertMenuItem;

		private global::System.Windows.Forms.MenuItem mSeparator1;

		private global::System.Windows.Forms.MenuItem mDeleteMenuItem;

		private global::System.Windows.Forms.MenuItem mCutMenuItem;

		private global::System.Windows.Forms.MenuItem mCopyMenuItem;

		private global::System.Windows.Forms.MenuItem mPasteMenuItem;

		private global::System.Windows.Forms.MenuItem menuItem5;

		private global::System.Windows.Forms.MenuItem mModuleSeparatorMenuItem;

		private global::System.Windows.Forms.MenuItem mUnloadModulesMenuItem;

		private global::System.Windows.Forms.MenuItem mEditMenuItem;

		private TSPanel tsPanel1;

		/// <summary>
		/// The semiconductor rules file is loaded only when that module is installed. This decides
		/// whether file slots number 2 or 3.
		/// </summary>
		private bool SemiconductorModuleInstalled => Utilities.Analyzer.SemiconductorModuleRulesFile != null;

		public RuleEditorControl()
		{

			// This call is required by the Windows Form Designer.
			InitializeComponent();
			// The rule-sets tab is built by the designer but taken out of the tab control, so it
			// is never shown.
			mTabControl.TabPages.Remove(mRuleSetsTab);
		}

		/// <summary>
		/// Guards every access to SemiconductorModuleRulesFile, which is null when the module is
		/// missing.
		/// </summary>
		private void PerformActionIfSemiconductorModuleIsInstalled(Action action)
		{
			if (SemiconductorModuleInstalled)
			{
				action();
			}
		}

		/// <summary>
		/// Snapshots each file by pointing its Path at a fresh temp file, writing it, then
		/// restoring the real path. The real files are not written here. A temp file for the
		/// semiconductor rules is created even when that module is not installed.
		/// </summary>
		private void SaveRulesFiles()
		{
			mTempBuiltinRulesFilePath = ((IEngine)Utilities.Engine).CreateTempFile("TempBuiltinRules", "", "");
			mTempCustomRulesFilePath = ((IEngine)Utilities.Engine).CreateTempFile("TempCustomRules", "", "");
			mTempSemiconductorModuleRulesFilePath = ((IEngine)Utilities.Engine).CreateTempFile("TempSemiconductorModuleRules", "", "");
			string path = Utilities.Analyzer.BuiltinRulesFile.Path;
			string path2 = Utilities.Analyzer.CustomRulesFile.Path;
			string origSemiconductorModuleRulesFilePath = null;
			PerformActionIfSemiconductorModuleIsInstalled(delegate
			{
				origSemiconductorModuleRulesFilePath = Utilities.Analyzer.SemiconductorModuleRulesFile.Path;
			});
			Utilities.Analyzer.BuiltinRulesFile.Path = mTempBuiltinRulesFilePath;
			Utilities.Analyzer.CustomRulesFile.Path = mTempCustomRulesFilePath;
			PerformActionIfSemiconductorModuleIsInstalled(delegate
			{
				Utilities.Analyzer.SemiconductorModuleRulesFile.Path = mTempSemiconductorModuleRulesFilePath;
			});
			Utilities.Analyzer.CustomRulesFile.Write();
			Utilities.Analyzer.BuiltinRulesFile.Write();
			PerformActionIfSemiconductorModuleIsInstalled(delegate
			{
				Utilities.Analyzer.SemiconductorModuleRulesFile.Write();
			});
			Utilities.Analyzer.BuiltinRulesFile.Path = path;
			Utilities.Analyzer.CustomRulesFile.Path = path2;
			PerformActionIfSemiconductorModuleIsInstalled(delegate
			{
				Utilities.Analyzer.SemiconductorModuleRulesFile.Path = origSemiconductorModuleRulesFilePath;
			});
		}

		/// <summary>
		/// Reverses SaveRulesFiles: it points each file at its snapshot, reloads all rules files
		/// from those paths, and then puts back the real paths. Changes since Initialize are
		/// discarded, but the files on disk are untouched.
		/// </summary>
		private void RestoreRulesFiles()
		{
			string path = Utilities.Analyzer.BuiltinRulesFile.Path;
			string path2 = Utilities.Analyzer.CustomRulesFile.Path;
			string origSemiconductorModuleRulesFilePath = null;
			PerformActionIfSemiconductorModuleIsInstalled(delegate
			{
				origSemiconductorModuleRulesFilePath = Utilities.Analyzer.SemiconductorModuleRulesFile.Path;
			});
			Utilities.Analyzer.BuiltinRulesFile.Path = mTempBuiltinRulesFilePath;
			Utilities.Analyzer.CustomRulesFile.Path = mTempCustomRulesFilePath;
			PerformActionIfSemiconductorModuleIsInstalled(delegate
			{
				Utilities.Analyzer.SemiconductorModuleRulesFile.Path = mTempSemiconductorModuleRulesFilePath;
			});
			Utilities.Analyzer.LoadRulesFiles();
			Utilities.Analyzer.CustomRulesFile.Path = path2;
			Utilities.Analyzer.BuiltinRulesFile.Path = path;
			PerformActionIfSemiconductorModuleIsInstalled(delegate
			{
				Utilities.Analyzer.SemiconductorModuleRulesFile.Path = origSemiconductorModuleRulesFilePath;
			});
		}

		/// <summary>
		/// SaveRulesFiles must run before any editing, and the IDs must be recorded before the
		/// trees exist, so RevertChanges and rename detection both start from the unedited state.
		/// </summary>
		public void Initialize()
		{
			SaveRulesFiles();
			foreach (Rule rule in Utilities.Analyzer.Rules)
			{
				mOriginalRuleIds[rule] = rule.Id;
			}
			InitializeButtons();
			mRulesConfigRulesControl.Initialize();
			mRulesConfigRulesControl.Modified += mRulesConfigRulesControl_Modified;
			InitializeRulesDragon();
			InitializeRuleModulesDragon();
			RefreshDragons();
			UpdateVisible();
			Utilities.LocalizeStrings(this, ResourceString);
			Utilities.LocalizeStrings(mRuleContextMenu.MenuItems, ResourceString);
		}

		public static string ResourceString => "ANALYZER_RULES_EDITOR_CONTROL";

		private static string LocalizeString(string text)
		{
			return Utilities.LocalizeString(text, ResourceString);
		}

		public void RefreshViews()
		{
			RefreshDragons();
		}

		public void RevertChanges()
		{
			RestoreRulesFiles();
		}

		/// <summary>
		/// Only files flagged modified are written, to their real paths. The temp snapshots stay as
		/// they were, so a later RevertChanges returns to the state at Initialize, not to this
		/// Apply.
		/// </summary>
		public void ApplyChanges()
		{
			if (Utilities.Analyzer.CustomRulesFile.IsModified)
			{
				Utilities.Analyzer.CustomRulesFile.Write();
			}
			if (Utilities.Analyzer.BuiltinRulesFile.IsModified)
			{
				Utilities.Analyzer.BuiltinRulesFile.Write();
			}
			PerformActionIfSemiconductorModuleIsInstalled(delegate
			{
				if (Utilities.Analyzer.SemiconductorModuleRulesFile.IsModified)
				{
					Utilities.Analyzer.SemiconductorModuleRulesFile.Write();
				}
			});
			// Records each rule whose ID differs from its starting ID, as old ID to new ID. Rules
			// created during this session have no starting ID and are skipped. A second Apply that
			// finds the same rename still pending overwrites the entry for that starting ID.
			foreach (Rule rule in Utilities.Analyzer.Rules)
			{
				if (mOriginalRuleIds.ContainsKey(rule))
				{
					string text = mOriginalRuleIds[rule];
					if (rule.Id != text)
					{
						mRenamedRuleIds[text] = rule.Id;
					}
				}
			}
		}

		public IDictionary<string, string> RenamedRuleIds => mRenamedRuleIds;

		private void InitializeButtons()
		{
		}

		/// <summary>
		/// The global flag feeds every IsEditable check, so both trees are refreshed to add or
		/// remove insert rows and editors.
		/// </summary>
		public void ToggleEditBuiltin()
		{
			Utilities.EnableEditingBuiltinItems = !Utilities.EnableEditingBuiltinItems;
			UpdateVisible();
			RefreshDragons();
		}

		private void UpdateVisible()
		{
			mBuiltinEditingEnabledLabel.Visible = Utilities.EnableEditingBuiltinItems;
		}

		private void RefreshDragons()
		{
			RefreshRulesDragon();
			RefreshModulesDragon();
		}

		private void RefreshRulesDragon()
		{
			mRulesDragonHelper.RefreshDragon();
		}

		private void RefreshModulesDragon()
		{
			mRuleModulesDragonHelper.RefreshDragon();
		}

		/// <summary>
		/// The fourth argument of each column matches a RuleDragonColumn constant. The helper must
		/// exist before the root data, which reads it through IDragonHelper.
		/// </summary>
		private void InitializeRulesDragon()
		{
			mRulesDragon.Columns.Add(Utilities.LocalizeString("RULE_ID_COLUMN", ResourceString), 200, true, 1);
			mRulesDragon.Columns.Add(Utilities.LocalizeString("RULE_NAME_COLUMN", ResourceString), 180, true, 2);
			mRulesDragon.Columns.Add(Utilities.LocalizeString("RULE_CATEGORY_COLUMN", ResourceString), 80, true, 3);
			mRulesDragon.Columns.Add(Utilities.LocalizeString("RULE_SEVERITY_COLUMN", ResourceString), 80, true, 4);
			mRulesDragon.Columns.Add(Utilities.LocalizeString("RULE_DESCRIPTION_COLUMN", ResourceString), 310, true, 5);
			mRulesDragonHelper = new DragonHelper<Rule>(this, mRulesDragon, new RuleDragonFunctions());
			mRuleRootData = new RuleDragonRootData(mRulesDragonHelper);
			mRulesDragon.RootObject = mRuleRootData;
			mRuleRootData.ExpandCustomRulesFile();
		}

		private void InitializeRuleModulesDragon()
		{
			mModulesDragon.Columns.Add(Utilities.LocalizeString("MODULE_MODULE_COLUMN", ResourceString), 300, true, 1);
			mModulesDragon.Columns.Add(Utilities.LocalizeString("MODULE_KINDS_COLUMN", ResourceString), 150, false, 2);
			mModulesDragon.Columns.Add(Utilities.LocalizeString("MODULE_TYPES_COLUMN", ResourceString), 150, false, 3);
			mModulesDragon.Columns.Add(Utilities.LocalizeString("MODULE_TRANSITIONS_COLUMN", ResourceString), 150, false, 4);
			mRuleModulesDragonHelper = new DragonHelper<RuleModule>(this, mModulesDragon, new RuleModuleDragonFunctions());
			mModuleRootData = new ModuleDragonRootData(mRuleModulesDragonHelper);
			mModulesDragon.RootObject = mModuleRootData;
			mModuleRootData.ExpandCustomRulesFile();
		}

		/// <summary>
		/// Any change in the rule-sets control is treated as a change to the custom rules file.
		/// </summary>
		private void mRulesConfigRulesControl_Modified(object sender, EventArgs e)
		{
			Utilities.Analyzer.CustomRulesFile.IsModified = true;
		}

		/// <summary>
		/// Switching tabs rebuilds only the tree that becomes visible.
		/// </summary>
		private void mTabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			TabPage selectedTab = mTabControl.SelectedTab;
			if (selectedTab == mRulesTab)
			{
				RefreshRulesDragon();
			}
			else if (selectedTab == mModulesTab)
			{
				RefreshModulesDragon();
			}
		}

		private void mCutRuleMenuItem_Click(object sender, EventArgs e)
		{
			mCurrentDragonHelper.DoCut();
		}

		private void mCopyRuleMenuItem_Click(object sender, EventArgs e)
		{
			mCurrentDragonHelper.DoCopy();
		}

		private void mPasteRuleMenuItem_Click(object sender, EventArgs e)
		{
			mCurrentDragonHelper.DoPaste();
		}

		private void mDeleteRuleMenuItem_Click(object sender, EventArgs e)
		{
			mCurrentDragonHelper.DoDelete();
		}

		private void mRulePropertiesMenuItem_Click(object sender, EventArgs e)
		{
			mCurrentDragonHelper.EditSelectedItem();
		}

		private void mInsertRuleMenuItem_Click(object sender, EventArgs e)
		{
			mCurrentDragonHelper.InsertNewItem();
		}

		/// <summary>
		/// Unloads every module the analyzer has loaded. This item is shown only in the modules
		/// tree's menu.
		/// </summary>
		private void mUnloadModulesMenuItem_Click(object sender, EventArgs e)
		{
			Utilities.Analyzer.UnloadAllModules();
		}

		private void RuleEditorControl_HelpRequested(object sender, global::System.Windows.Forms.HelpEventArgs hlpevent)
		{
			DisplayHelpTopic();
		}

		public void DisplayHelpTopic()
		{
			Utilities.DisplayHelpTopic(9510);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The tree roots are disposed only on this branch, which also requires components to
			// be non-null.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
					mModuleRootData.Dispose();
					mRuleRootData.Dispose();
					mModuleRootData = null;
					mRuleRootData = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the three tabs, the trees, the rule-set buttons and the shared context menu. The
		/// menu items' Text values are resource keys, which Initialize replaces through
		/// LocalizeStrings.
		/// </summary>
		private void InitializeComponent()
		{
			this.mTabControl = new System.Windows.Forms.TabControl();
			this.mRulesTab = new System.Windows.Forms.TabPage();
			this.mRulesDragon = new WndPropertyPanel();
			this.mModulesTab = new System.Windows.Forms.TabPage();
			this.mModulesDragon = new DragonNet.WndPropertyPanel();
			this.mRuleSetsTab = new System.Windows.Forms.TabPage();
			this.tsPanel1 = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mDeleteRuleSetButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mMoveUpRuleSetButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mRuleSetsDragon = new DragonNet.WndPropertyPanel();
			this.mMoveDownRuleSetButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mAddRuleSetButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mRulesConfigRulesControl = new ProjectRulesControl();
			this.mBuiltinEditingEnabledLabel = new System.Windows.Forms.Label();
			this.mRuleContextMenu = new System.Windows.Forms.ContextMenu();
			this.mInsertMenuItem = new System.Windows.Forms.MenuItem();
			this.mSeparator1 = new System.Windows.Forms.MenuItem();
			this.mCutMenuItem = new System.Windows.Forms.MenuItem();
			this.mCopyMenuItem = new System.Windows.Forms.MenuItem();
			this.mPasteMenuItem = new System.Windows.Forms.MenuItem();
			this.mDeleteMenuItem = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.mEditMenuItem = new System.Windows.Forms.MenuItem();
			this.mModuleSeparatorMenuItem = new System.Windows.Forms.MenuItem();
			this.mUnloadModulesMenuItem = new System.Windows.Forms.MenuItem();
			this.mTabControl.SuspendLayout();
			this.mRulesTab.SuspendLayout();
			this.mModulesTab.SuspendLayout();
			this.mRuleSetsTab.SuspendLayout();
			this.tsPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mTabControl
			// 
			this.mTabControl.Controls.Add(this.mRulesTab);
			this.mTabControl.Controls.Add(this.mModulesTab);
			this.mTabControl.Controls.Add(this.mRuleSetsTab);
			this.mTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mTabControl.Location = new System.Drawing.Point(0, 0);
			this.mTabControl.Name = "mTabControl";
			this.mTabControl.SelectedIndex = 0;
			this.mTabControl.Size = new System.Drawing.Size(758, 397);
			this.mTabControl.TabIndex = 1;
			this.mTabControl.SelectedIndexChanged += new System.EventHandler(this.mTabControl_SelectedIndexChanged);
			// 
			// mRulesTab
			// 
			this.mRulesTab.Controls.Add(this.mRulesDragon);
			this.mRulesTab.Location = new System.Drawing.Point(4, 22);
			this.mRulesTab.Name = "mRulesTab";
			this.mRulesTab.Padding = new System.Windows.Forms.Padding(3);
			this.mRulesTab.Size = new System.Drawing.Size(750, 371);
			this.mRulesTab.TabIndex = 1;
			this.mRulesTab.Text = "RULES_TAB";
			this.mRulesTab.UseVisualStyleBackColor = true;
			// 
			// mRulesDragon
			// 
			this.mRulesDragon.AllowDrop = true;
			this.mRulesDragon.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.mRulesDragon.BackColor = System.Drawing.SystemColors.Window;
			this.mRulesDragon.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.mRulesDragon.IndentLeafNodes = false;
			this.mRulesDragon.Location = new System.Drawing.Point(3, 3);
			this.mRulesDragon.MultiSelect = true;
			this.mRulesDragon.Name = "mRulesDragon";
			this.mRulesDragon.ScrollPosition = new System.Drawing.Point(0, 0);
			this.mRulesDragon.ShowLines = false;
			this.mRulesDragon.Size = new System.Drawing.Size(744, 365);
			this.mRulesDragon.TabIndex = 0;
			// 
			// mModulesTab
			// 
			this.mModulesTab.Controls.Add(this.mModulesDragon);
			this.mModulesTab.Location = new System.Drawing.Point(4, 22);
			this.mModulesTab.Name = "mModulesTab";
			this.mModulesTab.Padding = new System.Windows.Forms.Padding(3);
			this.mModulesTab.Size = new System.Drawing.Size(750, 371);
			this.mModulesTab.TabIndex = 2;
			this.mModulesTab.Text = "RULE_MODULES_TAB";
			this.mModulesTab.UseVisualStyleBackColor = true;
			// 
			// mModulesDragon
			// 
			this.mModulesDragon.AllowDrop = true;
			this.mModulesDragon.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.mModulesDragon.BackColor = System.Drawing.SystemColors.Window;
			this.mModulesDragon.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.mModulesDragon.IndentLeafNodes = false;
			this.mModulesDragon.Location = new System.Drawing.Point(3, 3);
			this.mModulesDragon.MultiSelect = true;
			this.mModulesDragon.Name = "mModulesDragon";
			this.mModulesDragon.ScrollPosition = new System.Drawing.Point(0, 0);
			this.mModulesDragon.ShowLines = false;
			this.mModulesDragon.Size = new System.Drawing.Size(744, 365);
			this.mModulesDragon.TabIndex = 0;
			// 
			// mRuleSetsTab
			// 
			this.mRuleSetsTab.Controls.Add(this.tsPanel1);
			this.mRuleSetsTab.Controls.Add(this.mRuleSetsDragon);
			this.mRuleSetsTab.Controls.Add(this.mRulesConfigRulesControl);
			this.mRuleSetsTab.Location = new System.Drawing.Point(4, 22);
			this.mRuleSetsTab.Name = "mRuleSetsTab";
			this.mRuleSetsTab.Size = new System.Drawing.Size(750, 371);
			this.mRuleSetsTab.TabIndex = 3;
			this.mRuleSetsTab.Text = "RULE_SETS_TAB";
			this.mRuleSetsTab.UseVisualStyleBackColor = true;
			// 
			// tsPanel1
			// 
			this.tsPanel1.Controls.Add(this.mDeleteRuleSetButton);
			this.tsPanel1.Controls.Add(this.mMoveUpRuleSetButton);
			this.tsPanel1.Controls.Add(this.mAddRuleSetButton);
			this.tsPanel1.Controls.Add(this.mMoveDownRuleSetButton);
			this.tsPanel1.Location = new System.Drawing.Point(197, 3);
			this.tsPanel1.Name = "tsPanel1";
			this.tsPanel1.Size = new System.Drawing.Size(34, 143);
			this.tsPanel1.TabIndex = 8;
			// 
			// mDeleteRuleSetButton
			// 
			this.mDeleteRuleSetButton.Location = new System.Drawing.Point(5, 38);
			this.mDeleteRuleSetButton.Name = "mDeleteRuleSetButton";
			this.mDeleteRuleSetButton.Size = new System.Drawing.Size(24, 24);
			this.mDeleteRuleSetButton.TabIndex = 4;
			this.mDeleteRuleSetButton.ToolTipText = "REMOVE_RULE_SET_TOOLTIP";
			this.mDeleteRuleSetButton.UseVisualStyleBackColor = true;
			// 
			// mMoveUpRuleSetButton
			// 
			this.mMoveUpRuleSetButton.Location = new System.Drawing.Point(5, 68);
			this.mMoveUpRuleSetButton.Name = "mMoveUpRuleSetButton";
			this.mMoveUpRuleSetButton.Size = new System.Drawing.Size(24, 24);
			this.mMoveUpRuleSetButton.TabIndex = 5;
			this.mMoveUpRuleSetButton.ToolTipText = "MOVE_UP_RULE_SET_TOOLTIP";
			this.mMoveUpRuleSetButton.UseVisualStyleBackColor = true;
			// 
			// mRuleSetsDragon
			// 
			this.mRuleSetsDragon.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.mRuleSetsDragon.AutoSizeFirstColumn = true;
			this.mRuleSetsDragon.BackColor = System.Drawing.SystemColors.Window;
			this.mRuleSetsDragon.HierarchicalView = false;
			this.mRuleSetsDragon.Location = new System.Drawing.Point(3, 3);
			this.mRuleSetsDragon.Name = "mRuleSetsDragon";
			this.mRuleSetsDragon.ScrollPosition = new System.Drawing.Point(0, 0);
			this.mRuleSetsDragon.Size = new System.Drawing.Size(193, 365);
			this.mRuleSetsDragon.TabIndex = 1;
			// 
			// mMoveDownRuleSetButton
			// 
			this.mMoveDownRuleSetButton.Location = new System.Drawing.Point(5, 98);
			this.mMoveDownRuleSetButton.Name = "mMoveDownRuleSetButton";
			this.mMoveDownRuleSetButton.Size = new System.Drawing.Size(24, 24);
			this.mMoveDownRuleSetButton.TabIndex = 6;
			this.mMoveDownRuleSetButton.ToolTipText = "MOVE_DOWN_RULE_SET_TOOLTIP";
			this.mMoveDownRuleSetButton.UseVisualStyleBackColor = true;
			// 
			// mAddRuleSetButton
			// 
			this.mAddRuleSetButton.Location = new System.Drawing.Point(5, 8);
			this.mAddRuleSetButton.Name = "mAddRuleSetButton";
			this.mAddRuleSetButton.Size = new System.Drawing.Size(24, 24);
			this.mAddRuleSetButton.TabIndex = 3;
			this.mAddRuleSetButton.ToolTipText = "ADD_RULE_SET_TOOLTIP";
			this.mAddRuleSetButton.UseVisualStyleBackColor = true;
			// 
			// mRulesConfigRulesControl
			// 
			this.mRulesConfigRulesControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mRulesConfigRulesControl.Location = new System.Drawing.Point(231, 3);
			this.mRulesConfigRulesControl.Name = "mRulesConfigRulesControl";
			this.mRulesConfigRulesControl.ReadOnly = false;
			this.mRulesConfigRulesControl.Size = new System.Drawing.Size(516, 365);
			this.mRulesConfigRulesControl.TabIndex = 7;
			// 
			// mBuiltinEditingEnabledLabel
			// 
			this.mBuiltinEditingEnabledLabel.AutoSize = true;
			this.mBuiltinEditingEnabledLabel.Location = new System.Drawing.Point(397, 5);
			this.mBuiltinEditingEnabledLabel.Name = "mBuiltinEditingEnabledLabel";
			this.mBuiltinEditingEnabledLabel.Size = new System.Drawing.Size(135, 13);
			this.mBuiltinEditingEnabledLabel.TabIndex = 6;
			this.mBuiltinEditingEnabledLabel.Text = "Builtin Item Editing Enabled";
			// 
			// mRuleContextMenu
			// 
			this.mRuleContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mInsertMenuItem,
            this.mSeparator1,
            this.mCutMenuItem,
            this.mCopyMenuItem,
            this.mPasteMenuItem,
            this.mDeleteMenuItem,
            this.menuItem5,
            this.mEditMenuItem,
            this.mModuleSeparatorMenuItem,
            this.mUnloadModulesMenuItem});
			// 
			// mInsertMenuItem
			// 
			this.mInsertMenuItem.Index = 0;
			this.mInsertMenuItem.Text = "INSERT_MENU_ITEM";
			this.mInsertMenuItem.Click += new System.EventHandler(this.mInsertRuleMenuItem_Click);
			// 
			// mSeparator1
			// 
			this.mSeparator1.Index = 1;
			this.mSeparator1.Text = "-";
			// 
			// mCutMenuItem
			// 
			this.mCutMenuItem.Index = 2;
			this.mCutMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
			this.mCutMenuItem.Text = "CUT_MENU_ITEM";
			this.mCutMenuItem.Click += new System.EventHandler(this.mCutRuleMenuItem_Click);
			// 
			// mCopyMenuItem
			// 
			this.mCopyMenuItem.Index = 3;
			this.mCopyMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
			this.mCopyMenuItem.Text = "COPY_MENU_ITEM";
			this.mCopyMenuItem.Click += new System.EventHandler(this.mCopyRuleMenuItem_Click);
			// 
			// mPasteMenuItem
			// 
			this.mPasteMenuItem.Index = 4;
			this.mPasteMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
			this.mPasteMenuItem.Text = "PASTE_MENU_ITEM";
			this.mPasteMenuItem.Click += new System.EventHandler(this.mPasteRuleMenuItem_Click);
			// 
			// mDeleteMenuItem
			// 
			this.mDeleteMenuItem.Index = 5;
			this.mDeleteMenuItem.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.mDeleteMenuItem.Text = "DELETE_MENU_ITEM";
			this.mDeleteMenuItem.Click += new System.EventHandler(this.mDeleteRuleMenuItem_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 6;
			this.menuItem5.Text = "-";
			// 
			// mEditMenuItem
			// 
			this.mEditMenuItem.Index = 7;
			this.mEditMenuItem.Text = "EDIT_MENU_ITEM";
			this.mEditMenuItem.Click += new System.EventHandler(this.mRulePropertiesMenuItem_Click);
			// 
			// mModuleSeparatorMenuItem
			// 
			this.mModuleSeparatorMenuItem.Index = 8;
			this.mModuleSeparatorMenuItem.Text = "-";
			// 
			// mUnloadModulesMenuItem
			// 
			this.mUnloadModulesMenuItem.Index = 9;
			this.mUnloadModulesMenuItem.Text = "UNLOAD_MODULES_MENU_ITEM";
			this.mUnloadModulesMenuItem.Click += new System.EventHandler(this.mUnloadModulesMenuItem_Click);
			// 
			// RuleEditorControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mBuiltinEditingEnabledLabel);
			this.Controls.Add(this.mTabControl);
			this.Name = "RuleEditorControl";
			this.Size = new System.Drawing.Size(758, 397);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.RuleEditorControl_HelpRequested);
			this.mTabControl.ResumeLayout(false);
			this.mRulesTab.ResumeLayout(false);
			this.mModulesTab.ResumeLayout(false);
			this.mRuleSetsTab.ResumeLayout(false);
			this.tsPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
