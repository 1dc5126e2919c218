/*
 * Shows every rule the analyzer knows as a tree grouped by dotted category in a property panel,
 * and lets the user enable rules, pick severities and open per-rule settings. ConstructRuleData
 * builds a fresh RuleDragonData tree on each refresh, pairing each rule with its configuration
 * from the current RuleSet. That RuleSet is the project's when a project is set, otherwise the
 * standalone one. The panel then calls back into the node overrides for text, check values, input
 * windows and button clicks. Each edit first goes through RaiseBeginEditEvent, which a BeginEdit
 * handler can cancel, and then OnModified, which flags the project and raises Modified. Initialize
 * must run before any refresh, because it creates the columns and the DragonUtilities helper that
 * RefreshRulesDragon uses.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.TSUtils;

using NationalInstruments.TestStand.Interop.API;
using Rule = NationalInstruments.TestStand.Interop.SequenceAnalyzer.Rule;

namespace AnalyzerUI
{
	/// <summary>
	/// Displays the rule settings in a project that are used for the analysis of the sequence files
	/// in the project. Specifically, use this control to turn on or off the rules, change the message
	/// severity of each rule, and to control settings related to each rule such as the list of 
	/// sequences or step types or list of group variables.
	/// </summary>
	public class ProjectRulesControl : System.Windows.Forms.UserControl, IHelpSupport
	{
		/// <summary>
		/// Column ids shared by the column setup in Initialize and every column switch in
		/// RuleDragonData, so a changed value must match in both places.
		/// </summary>
		private static class RulesDragonColumn
		{
			public const int Name = 1;
			public const int Severity = 2;
			public const int Enabled = 3;
			public const int Description = 4;
		}

		/// <summary>
		/// One tree node: a category node when built with a display name, or a rule node when built
		/// with a rule, decided only by whether mCategoryDisplayName is null. The root is a
		/// category node with an empty name.
		/// </summary>
		private class RuleDragonData : DragonNet.Data
		{
			/// <summary>
			/// The name must be non-null for the node to count as a category. The rule set is
			/// captured here, so a node never sees a later rule set change until the tree is
			/// rebuilt.
			/// </summary>
			public RuleDragonData(ProjectRulesControl control, string categoryDisplayName)
			{
				mCategoryDisplayName = categoryDisplayName;
				mParentControl = control;
				mRuleSet = control.RuleSet;
			}

			/// <summary>
			/// ruleConfiguration is null when the control has no rule set; the CheckState getter
			/// then answers Checked without reading it.
			/// </summary>
			public RuleDragonData(ProjectRulesControl control, Rule rule, RuleConfiguration ruleConfiguration)
			{
				mRule = rule;
				mRuleConfiguration = ruleConfiguration;
				mParentControl = control;
				mRuleSet = control.RuleSet;
			}

			public void Add(RuleDragonData child)
			{
				mChildNodes.Add(child);
			}

			//
			// Accessors
			//

			private DragonNet.WndPropertyPanel DragonControl
			{
				// Reaches the parent's private panel field, which a nested class may access.
				get { return mParentControl.mRulesDragon; }
			}

			#region Conditional Debug Helpers

			[System.Diagnostics.Conditional("Debug")]
			private void VerifyState()
			{
			}

			#endregion

			private bool IsCategoryNode
			{
				get { return mCategoryDisplayName != null; }
			}

			public bool IsRuleNode
			{
				get { return mCategoryDisplayName == null; }
			}

			private bool HasRuleSettings
			{
				// True only for a rule node whose configuration holds at least one setting value.
				// This drives both the "..." button and the choice of the settings dialog over the
				// configuration module.
				get { return IsRuleNode && mRuleConfiguration != null && mRuleConfiguration.RuleSettingValues != null && mRuleConfiguration.RuleSettingValues.Count > 0; }
			}

			private bool HasConfigurationModule
			{
				get { return IsRuleNode && mRule.ConfigurationModule != null; }
			}

			private string CategoryDisplayName
			{
				get { return mCategoryDisplayName; }
			}

			public string RuleId
			{
				get { return mRule.Id; }
			}

			#region Check State

			/// <summary>
			/// Takes the first child's state, then switches to Indeterminate as soon as any child
			/// differs. For example, Checked, Checked, Unchecked gives Indeterminate. With no
			/// children the result is Unchecked. Nested categories recurse, because
			/// child.CheckState on a category calls this again.
			/// </summary>
			private CheckState ComputeCheckStateFromChildren()
			{
				bool initialized = false;
				CheckState result = CheckState.Unchecked;
				foreach (RuleDragonData child in Nodes)
				{
					if (!initialized)
					{
						initialized = true;
						result = child.CheckState;
					}
					else
					{
						if (result != child.CheckState)
						{
							// Computed rule checked state of children differ.
							result = CheckState.Indeterminate;
						}
					}
				}
				return result;
			}

			/// <summary>
			/// Recurses through each child's setter, so toggling a category raises Modified and
			/// invalidates once per descendant node and once more for the category itself.
			/// </summary>
			private void SetCheckStateOfChildren(CheckState checkState)
			{
				foreach (RuleDragonData child in Nodes)
				{
					child.CheckState = checkState;
				}
			}

			private CheckState CheckState
			{
				get
				{
					CheckState result;
					// Without a rule set every node, category or rule, shows as checked.
					if (mRuleSet == null)
					{
						result = CheckState.Checked;
					}
					else if (IsCategoryNode)
					{
						result = ComputeCheckStateFromChildren();
					}
					else
					{
						result = mRuleConfiguration.Enabled ? CheckState.Checked : CheckState.Unchecked;
					}
					return result;
				}
				set
				{
					if (IsCategoryNode)
					{
						SetCheckStateOfChildren(value);
					}
					else
					{
						// Any value other than Checked, Indeterminate included, disables the rule.
						mRuleConfiguration.Enabled = (value == CheckState.Checked);
					}
					mParentControl.OnModified();
					DragonControl.Invalidate();
				}
			}

			#endregion

			private string RuleDisplayName
			{
				// Localized through the rule's own string resource category, not the control's.
				get { return Utilities.LocalizeString(mRule.Name, mRule.StringResourceCategory); }
			}

			private string RuleDisplayDescription
			{
				get
				{
					return mRule.GetDisplayDescription(mRuleConfiguration);
				}
			}

			/// <summary>
			/// Used both as the Name column text and as the sort key in Sort.
			/// </summary>
			private string NameText
			{
				get
				{
					string result;
					if (!IsCategoryNode)
					{
						result = RuleDisplayName;
					}
					else
					{
						result = this.CategoryDisplayName;
					}
					return result;
				}
			}

			public List<RuleDragonData> Nodes
			{
				get { return mChildNodes; }
			}

			//
			// Methods
			//

			#region Construction

			public RuleDragonData FindCategory(string category)
			{
				// Linear, case-sensitive match on the localized name, skipping rule nodes. It
				// returns null when there is no match, which makes ConstructRuleData create the
				// category.
				RuleDragonData result = null;
				foreach (RuleDragonData child in Nodes)
				{
					if (child.IsCategoryNode && child.mCategoryDisplayName == category)
					{
						result = child;
						break;
					}
				}
				return result;
			}

			public void Sort()
			{
				// Culture-sensitive string comparison; categories and rules at one level are
				// ordered together by display name, not grouped by kind.
				Comparison<RuleDragonData> comparison = delegate(RuleDragonData node1, RuleDragonData node2)
				{
					return node1.NameText.CompareTo(node2.NameText);
				};
				this.Nodes.Sort(comparison);

				// Sorting recurses so every level ends up ordered; the child indexes the panel
				// uses follow this order.
				foreach (RuleDragonData child in Nodes)
				{
					child.Sort();
				}
			}

			#endregion

			#region Dragon Implementation

			#region Check State Implementation

			/*---------------------------------------------------------------------
			|
			| Dragon value converters
			|
			-------------------------------------------------------------------**/

			private static long CheckStateToInt(CheckState checkState)
			{
				// Encodes Checked as 1, Unchecked as 0 and anything else as 2. IntToCheckState
				// maps 0 and 1 back and every other value to Indeterminate, so the round trip
				// holds.
				switch (checkState)
				{
					case CheckState.Checked:
						return 1L;
					case CheckState.Unchecked:
						return 0L;
					default:
						return 2L;
				}
			}

			private static CheckState IntToCheckState(long value)
			{
				switch (value)
				{
					case 0L:
						return CheckState.Unchecked;
					case 1L:
						return CheckState.Checked;
					default:
						return CheckState.Indeterminate;
				}
			}


			#endregion

			#region Optional overrides

			public override int GetNumChildren()
			{
				return (Nodes.Count);
			}

			/// <summary>
			/// The panel asks for children by index on demand, so the position in Nodes is the
			/// display position that BuildPathToRule relies on.
			/// </summary>
			public override DragonNet.Data CreateChildData(int num)
			{
				return (Nodes[num]);
			}

			public override DragonNet.PEChildCreatePolicy GetChildCreationPolicy()
			{
				return DragonNet.PEChildCreatePolicy.CC_POLICY_ONDEMAND;
			}

			/// <summary>
			/// Columns not handled here, Enabled included, get an empty string.
			/// </summary>
			public override string GetStringValue(DragonNet.TIWValueArgs args)
			{
				string result = string.Empty;
				switch (args.ColumnID)
				{
					case RulesDragonColumn.Name:
						// The button id appears only when MessageItem gave the Name cell a button;
						// that case supplies the tooltip instead of the name.
						if (args.ControlID == DragonNet.ElementId.kDgnButtonBase)
						{
							// Button tooltip
							result = LocalizeString("RULE_SETTINGS_BUTTON_TOOLTIP");
							args.ValueContext = DragonNet.ValueContext.ToolTipValue_ShowAtCursor;
						}
						else
						{
							result = NameText;
						}
						break;

					case RulesDragonColumn.Severity:
						if (IsRuleNode)
						{
							// Only report severity if this is a rule
							RuleSeverity severity = (mRuleConfiguration != null) ? mRuleConfiguration.Severity : mRule.Severity;
							// RuleSeverityDefault resolves to the rule's default. If that default
							// is Warning, the drop list shows RULE_DEFAULT_SEVERITY_TEXT with %1
							// replaced by the Warning string, while the cell shows the Warning
							// string alone. Other value contexts get an empty string.
							if (severity == RuleSeverity.RuleSeverityDefault)
							{
								// The effective severity is Rule Default level, we need to figure out what the default is
								string defaultSeverityString = Utilities.GetSeverityString(mRule.Severity);
								switch (args.ValueContext)
								{
									case DragonNet.ValueContext.ListValue:
										result = LocalizeString("RULE_DEFAULT_SEVERITY_TEXT").Replace("%1", defaultSeverityString);
										break;
									case DragonNet.ValueContext.DisplayValue_SubItem:
									case DragonNet.ValueContext.DisplayValue_GroupItem:
										result = defaultSeverityString;
										break;
									default:
										break;
								}
							}
							else
							{
								result = Utilities.GetSeverityString(severity);
							}
						}
						break;

					case RulesDragonColumn.Description:
						if (IsRuleNode)
						{
							result = RuleDisplayDescription;
						}
						break;
				}
				return result;
			}

			public override void GetTextAttributes(DragonNet.TIWTextAttributes textAttr)
			{
				// Bold marks a severity the configuration overrides; the default and
				// configuration-less rules stay plain.
				if (textAttr.ColumnID == RulesDragonColumn.Severity && mRuleConfiguration != null && mRuleConfiguration.Severity != RuleSeverity.RuleSeverityDefault)
				{
					// Make the severity bold since it is a rule specific setting
					textAttr.fStyle = System.Drawing.FontStyle.Bold;
				}
			}

			public override long GetNumericValue(DragonNet.TIWValueArgs args)
			{
				// Every column asks for the same number, the node's check state, which the
				// checkbox column interprets.
				return CheckStateToInt(CheckState);
			}

			public override bool SetNumericValue(DragonNet.TIWValueArgs args, long dwValue)
			{
				// The change is applied only when no BeginEdit handler cancels it; otherwise false
				// refuses the new value.
				if (mParentControl.RaiseBeginEditEvent())
				{
					CheckState = IntToCheckState(dwValue);
					return true;
				}
				return false;
			}

			public override bool SetObjectValue(DragonNet.TIWValueArgs args, object itemData)
			{
				if (mParentControl.RaiseBeginEditEvent())
				{
					// itemData is the value half of the ValuePair chosen from the drop list built
					// in CreateInputWindow.
					RuleSeverity severity = (RuleSeverity)itemData;
					mRuleConfiguration.Severity = severity;
					mParentControl.OnModified();
					return true;
				}
				return false;
			}

			public override void MessageItem(ref DragonNet.TIWMsg msg)
			{
				// Each column forwards to the sink of the same input window kind CreateInputWindow
				// creates for it, so the two switches must stay in step.
				switch (msg.ColumnID)
				{
					case RulesDragonColumn.Enabled:
						DragonNet.CheckBoxInputWindow.GetSink().Message(ref msg);
						break;

					case RulesDragonColumn.Name:
						// If this rule has settings, append a "..." button
						short maxSubItems = HasRuleSettings || HasConfigurationModule ? (short)1 : (short)0;
						DragonNet.VariableTextInputWindow.GetSink().Message(ref msg, new DragonNet.TIWElementArgs(0, (short)1, maxSubItems));
						break;

					case RulesDragonColumn.Severity:
						if (IsRuleNode)
						{
							DragonNet.DropDownComboBoxInputWindow.GetSink().Message(ref msg);
						}
						break;

					case RulesDragonColumn.Description:
						if (IsRuleNode)
						{
							DragonNet.TextInputWindow.GetSink().Message(ref msg);
						}
						break;
				}
			}

			public override void GetImages(DragonNet.TIWImageArgs args)
			{
				Utilities.SetImageArgs(args, "NI_Analyzer\\CustomSettings.ico");
			}

			public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct)
			{
				DragonNet.InputWindow result = null;
				switch (createStruct.ColumnID)
				{
					case RulesDragonColumn.Enabled:
						// Internal error rules and the INTERNAL category get no checkbox, and
						// GetEnabled also disables that column for them.
						if (!IsInternalErrorRuleOrCategory)
						{
							result = new DragonNet.CheckBoxInputWindow(createStruct);
						}
						break;

					case RulesDragonColumn.Severity:
						if (IsRuleNode)
						{
							string defaultSeverityString = Utilities.GetSeverityString(mRule.Severity);
							string defaultText = LocalizeString("RULE_DEFAULT_SEVERITY_TEXT").Replace("%1", defaultSeverityString);
							// Four choices in fixed order, the last being Rule Default labeled
							// with the rule's default severity. SetObjectValue receives the paired
							// RuleSeverity.
							DragonNet.TIWDropListArgs dropListArgs = new DragonNet.TIWDropListArgs(new DragonNet.ValuePair[]{ 
																										  new DragonNet.ValuePair(Utilities.GetSeverityString(RuleSeverity.Warning), RuleSeverity.Warning),
																										  new DragonNet.ValuePair(Utilities.GetSeverityString(RuleSeverity.Error), RuleSeverity.Error),
																										  new DragonNet.ValuePair(Utilities.GetSeverityString(RuleSeverity.RuleSeverityNoAlarm), RuleSeverity.RuleSeverityNoAlarm),
																										  new DragonNet.ValuePair(defaultText, RuleSeverity.RuleSeverityDefault)
																									  });
							result = new DragonNet.DropDownComboBoxInputWindow(createStruct, dropListArgs);
						}
						break;

					case RulesDragonColumn.Name:
						if (HasRuleSettings || HasConfigurationModule)
						{
							result = new DragonNet.VariableTextInputWindow(createStruct, new DragonNet.TIWEditorArgs(false, false), new DragonNet.TIWElementArgs(0, (short)1, (short)1), DragonNet.VariableTextInputWindow.TextItemType.Label);
						}
						break;
				}
				return result;
			}

			public override bool GetEnabled(DragonNet.TIWEnabledAttributes args)
			{
				bool result = true;
				// Button ids from kDgnButtonBase through kDgnButtonBase + 9 are disabled while the
				// panel is read-only, which EnableControls sets during analysis or when ReadOnly
				// is true.
				if (args.ControlID >= DragonNet.ElementId.kDgnButtonBase && args.ControlID <= DragonNet.ElementId.kDgnButtonBase + 9)
				{
					result = !mParentControl.mRulesDragon.ReadOnly;
				}
				else if (args.ColumnID == RulesDragonColumn.Enabled)
				{
					result = !this.IsInternalErrorRuleOrCategory;
				}
				return result;
			}

			public override void InputWindowEvent(DragonNet.TIWEvent iwEvent)
			{
				if (iwEvent.Event == DragonNet.EventType.ButtonClick)
				{
					// Reacts only to the first button on the Name column, the one MessageItem and
					// CreateInputWindow add.
					if (iwEvent.ColumnID == RulesDragonColumn.Name && iwEvent.ControlID == DragonNet.ElementId.kDgnButtonBase)
					{
						if (mParentControl.RaiseBeginEditEvent())
						{
							// The settings dialog wins when a rule has both setting values and a
							// configuration module. Cancel leaves the row and the modified state
							// untouched.
							if (HasRuleSettings)
							{
								using (ProjectRuleSettingsDialog dialog = new ProjectRuleSettingsDialog())
								{
									dialog.Initialize(mRule, mRuleConfiguration);
									if (dialog.ShowDialog() == DialogResult.OK)
									{
										InvalidateRow();
										mParentControl.OnModified();
									}
								}
							}
							else
							{
								using (new MakeModal(Utilities.Engine))
								{
									// The configuration module reports whether anything changed;
									// only then is the row redrawn and Modified raised.
									bool changed = mRule.Configure(mRuleConfiguration);
									if (changed)
									{
										InvalidateRow();
										mParentControl.OnModified();
									}
								}
							}
						}
					}
				}
			}

			#endregion

			#endregion

			#region Rules Dragon

			public bool IsInternalErrorRuleOrCategory
			{
				get
				{
					if (IsCategoryNode)
					{
						// The category matches case-insensitively against the localized INTERNAL
						// category name; rules match one of three fixed ids.
						return MiscUtil.StringEqualsIgnoreCase(mCategoryDisplayName, Utilities.GetRuleCategoryString("INTERNAL"));
					}
					return MiscUtil.StringEqualsIgnoreCase(this.RuleId, "NI_InternalAnalysisError") || MiscUtil.StringEqualsIgnoreCase(this.RuleId, "NI_FileOpenAnalysisError") || MiscUtil.StringEqualsIgnoreCase(this.RuleId, "NI_FileLockedAnalysisError");
				}
			}

			#endregion

			#region Private Data

			private string mCategoryDisplayName;
			private RuleSet mRuleSet;
			private Rule mRule;
			private RuleConfiguration mRuleConfiguration;
			private List<RuleDragonData> mChildNodes = new List<RuleDragonData>();

			private ProjectRulesControl mParentControl;

			#endregion
		}

		#region Initialization

		public ProjectRulesControl()
		{
			InitializeComponent();
		}

		public void Initialize()
		{
			// EnableControls, reached through RefreshViews below, re-enables the control once a
			// rule set exists.
			this.Enabled = false;  // Until we have a configuration

			DragonNet.HeaderManager.Column column;

			// Narrow column with a hidden header; its id 3 equals RulesDragonColumn.Enabled, so it
			// holds the checkboxes.
			column = new DragonNet.HeaderManager.Column("", 25, 25, true, 3);
			column.HiddenInHeader = true;
			mRulesDragon.Columns.Add(column);
			mRulesDragon.Columns.Add("RULE_NAME_COLUMN", 300, true, RulesDragonColumn.Name);
			mRulesDragon.Columns.Add("RULE_SEVERITY_COLUMN", 100, true, RulesDragonColumn.Severity);
			mRulesDragon.Columns.Add("RULE_DESCRIPTION_COLUMN", 300, false, RulesDragonColumn.Description);
			mRulesDragon.SelectionColumnID = RulesDragonColumn.Name;

			// Must exist before RefreshViews below, and before any SetProject or SetRuleSet call,
			// because RefreshRulesDragon uses it.
			mRulesDragonUtilities = new DragonUtilities(mRulesDragon);
			mRulesDragon.PrepareContextMenu += new DragonNet.PrepareContextMenuEventHandler(mRulesDragon_PrepareContextMenu);

			Utilities.LocalizeStrings(this, ResourceString);
			Utilities.LocalizeStrings(mContextMenu.MenuItems, ResourceString);

			this.RefreshViews();
			// Expands every node except internal error rules and their category. Data that is not
			// a RuleDragonData is always expanded.
			mRulesDragonUtilities.ExpandAll(delegate(DragonNet.Data data) { RuleDragonData ruleData = data as RuleDragonData; return ruleData == null || !ruleData.IsInternalErrorRuleOrCategory; });
			ResizeColumnsToFillControl();
		}

		public void ResizeColumnsToFillControl()
		{
			// The Description column absorbs whatever width the other columns leave.
			mRulesDragon.ResizeColumnsToFillControl(RulesDragonColumn.Description);
		}

		#endregion

		#region Event

		/// <summary>
		/// Raised when user edits/changes a setting.
		/// </summary>
		[Category("TestStand"), Description("Raised when user edits/changes a setting.")]
		public event EventHandler Modified;

		/// <summary>
		/// Raised when user initiates an edit. The edit can be canceled by the event handler.
		/// </summary>
		[Category("TestStand"), Description("Raised when user initiates an edit. The edit can be canceled by the event handler.")]
		public event CancelEventHandler BeginEdit;

		#endregion

		#region Localization

		private static string ResourceString
		{
			get { return "ANALYZER_PROJECT_RULES_CONTROL"; }
		}

		private static string LocalizeString(string text)
		{
			return Utilities.LocalizeString(text, ResourceString);
		}

		#endregion

		#region Callbacks

		private void mRulesDragon_PrepareContextMenu(object sender, DragonNet.PrepareContextMenuEventArgs e)
		{
		}

		#endregion

		#region ProjectRulesControlOverrides

		/// <summary>
		/// Recomputes what should be shown in the view, and redraws dragon with the new results. Note that
		/// this may only be called when the current thread is the UI thread.
		/// </summary>
		public void RefreshViews()
		{
			// The tree is rebuilt before enabling is worked out, so both reflect the same RuleSet.
			RefreshRulesDragon();
			EnableControls();
		}

		/// <summary>
		/// Specify what the control should display and who it should direct events to. Use SetRuleSet instead
		/// if you wish to edit a standalone rule set.
		/// </summary>
		/// <param name="project">The project whose rule set will be edited</param>
		public void SetProject(Project project)
		{
			// A non-null project overrides any standalone rule set in the RuleSet getter.
			mProject = project;
			RefreshViews();
		}

		/// <summary>
		/// Specify what the control should display and allow it to be edited. Use SetProject instead
		/// if you wish to edit the rule set of a project.
		/// </summary>
		/// <param name="ruleSet">The Analyzer rule set to be edited</param>
		/// <param name="replacedRuleSetDelegate">A delegate used when the rule set must be replaced, e.g. when the user selects "Restore Defaults". 
		/// May be null.</param>
		public void SetRuleSet(RuleSet ruleSet, ReplacedRuleSetDelegate replacedRuleSetDelegate)
		{
			// Has no visible effect while a project is set, since RuleSet prefers the project's.
			mRuleSet = ruleSet;
			mReplacedRuleSetDelegate = replacedRuleSetDelegate;
			RefreshViews();
		}

		/// <summary>
		/// The rule set being displayed/edited. May return null.
		/// </summary>
		public RuleSet RuleSet
		{
			get
			{
				if(mProject != null)
				{
					return (mProject.RuleSet);
				}
				else
				{
					return (mRuleSet);
				}
			}
		}

		/// <summary>
		/// Disables changes to UI and options.
		/// </summary>
		public bool ReadOnly
		{
			get { return mReadOnly; }
			set
			{
				mReadOnly = value;
				EnableControls();
			}
		}

		#endregion

		#region IHelpSupport interface

		public string HelpFilePath
		{
			get { return string.Empty; }
		}

		public int HelpID
		{
			get
			{
				if (Utilities.IsStandaloneApp)
				{
					return (int)NationalInstruments.TestStand.Interop.API.HelpContextIds.TS_ProjectRuleUserControlStandAlone;
				}
				else
				{
					return (int)HelpContextIds.TS_ProjectRuleUserControl;
				}
			}
		}

		#endregion

		#region Update and enable UI

		public void EnableControls()
		{
			// The panel becomes read-only while the project is analyzing or ReadOnly is set; the
			// whole control is disabled when there is no rule set.
			bool analyzing = (mProject != null && mProject.AnalysisStatus.IsAnalyzing);
			bool ruleSetExists = (RuleSet != null);

			this.Enabled = ruleSetExists;
			mRulesDragon.ReadOnly = (analyzing || ReadOnly);
		}

		#endregion

		#region Rules Dragon

		private bool BuildPathToRule(List<int> rulePath, RuleDragonData ruleData, string ruleId)
		{
			// Depth-first search that stops at the first rule node with this id.
			if (ruleData.IsRuleNode && ruleData.RuleId == ruleId)
			{
				return true;
			}
			foreach (RuleDragonData child in ruleData.Nodes)
			{
				if (BuildPathToRule(rulePath, child, ruleId))
				{
					// Indexes are inserted at the front while the recursion unwinds, so the path
					// reads root to leaf. A rule at root.Nodes[2].Nodes[0] gives [2, 0].
					rulePath.Insert(0, ruleData.Nodes.IndexOf(child));
					return true;
				}
			}
			return false;
		}

		public void GotoRule(string ruleId)
		{
			if (ruleId != null)
			{
				using (mRulesDragon.NewAutoSelectionUpdater())
				{
					// The tree is rebuilt first so the path is computed against the nodes the
					// panel actually shows.
					RefreshRulesDragon();
					RuleDragonData root = (RuleDragonData)mRulesDragon.RootObject;
					List<int> rulePath = new List<int>();
					if (BuildPathToRule(rulePath, root, ruleId))
					{
						DragonNet.Data data = root;
						foreach (int pathComponent in rulePath)
						{
							data = data.GetChild(pathComponent);
							// Each level is expanded while walking down, so the target rule gets a
							// row.
							data.Expand();
						}
						int row = data.GetRow();
						// A row of -1 means the node has no row, and the selection is left alone.
						if (row != -1)
						{
							mRulesDragon.SelectedRows.Clear();
							mRulesDragon.SelectedRows.Add(row);
							mRulesDragon.SetFocusCell(row, RulesDragonColumn.Name);
						}
					}
				}
			}
		}

		#endregion

		#region Event Helpers
		private void OnModified()
		{
			if (mProject != null)
			{
				// The project is flagged before listeners run, so handlers already see it as
				// modified.
				mProject.IsModified = true;
			}
			if (Modified != null)
			{
				Modified(this, EventArgs.Empty);
			}
		}

		public void RefreshRules(System.Collections.Generic.IDictionary<string, string> renamedRuleIds)
		{
			if (RuleSet != null)
			{
				// Renamed rule ids are applied to the rule set before the tree is rebuilt; nothing
				// happens without a rule set.
				Utilities.UpdateRuleSet(RuleSet, renamedRuleIds);
				RefreshRulesDragon();
			}
		}

		private void RefreshRulesDragon()
		{
			// Builds a whole new tree each time rather than updating nodes. With a null RuleSet
			// every rule node gets a null configuration.
			RuleDragonData ruleData = ConstructRuleData(RuleSet);
			mRulesDragonUtilities.RefreshDragon(ruleData);
		}

		private RuleDragonData ConstructRuleData(RuleSet ruleSet)
		{
			RuleDragonData root = new RuleDragonData(this, string.Empty);

			foreach (Rule rule in Utilities.Analyzer.Rules)
			{
				// Dots separate category levels and empty parts are dropped, so "A..B" yields A
				// then B, and an empty category places the rule at the root.
				string[] splitCategory = rule.Category.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
				RuleDragonData parentNode = root;
				foreach (string unlocalizedLevel in splitCategory)
				{
					// Lookup uses the localized name, so two raw names that localize to the same
					// text share one node.
					string level = Utilities.GetRuleCategoryString(unlocalizedLevel);
					RuleDragonData levelNode = parentNode.FindCategory(level);
					if (levelNode == null)
					{
						levelNode = new RuleDragonData(this, level);
						parentNode.Add(levelNode);
					}
					parentNode = levelNode;
				}
				RuleConfiguration ruleConfiguration = (ruleSet == null) ? null : ruleSet.GetRuleConfiguration(rule.Id);
				RuleDragonData ruleNode = new RuleDragonData(this, rule, ruleConfiguration);
				parentNode.Add(ruleNode);
			}
			root.Sort();
			return root;
		}

		private bool RaiseBeginEditEvent()
		{
			// Cancel starts false, so an edit is allowed when no BeginEdit handler is attached.
			System.ComponentModel.CancelEventArgs args = new CancelEventArgs(false);
			OnBeginEdit(args);
			return !args.Cancel;
		}

		private void OnBeginEdit(System.ComponentModel.CancelEventArgs e)
		{
			if (BeginEdit != null)
			{
				BeginEdit(this, e);
			}
		}


		#endregion

		#region Windows Form Designer generated code

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.mRulesDragon = new DragonNet.WndPropertyPanel();
			this.mContextMenu = new System.Windows.Forms.ContextMenu();
			this.mApplyRuleSetToProjectMenuItem = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// mRulesDragon
			// 
			this.mRulesDragon.BackColor = System.Drawing.SystemColors.Window;
			this.mRulesDragon.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mRulesDragon.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.mRulesDragon.Location = new System.Drawing.Point(0, 0);
			this.mRulesDragon.Name = "mRulesDragon";
			this.mRulesDragon.ScrollPosition = new System.Drawing.Point(0, 0);
			this.mRulesDragon.Size = new System.Drawing.Size(780, 279);
			this.mRulesDragon.TabIndex = 0;
			// 
			// mContextMenu
			// 
			this.mContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.mApplyRuleSetToProjectMenuItem});
			// 
			// mApplyRuleSetToProjectMenuItem
			// 
			this.mApplyRuleSetToProjectMenuItem.Index = 0;
			this.mApplyRuleSetToProjectMenuItem.Text = "SET_CONFIGURATION_MENU_ITEM";
			// 
			// ProjectRulesControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mRulesDragon);
			this.Name = "ProjectRulesControl";
			this.Size = new System.Drawing.Size(780, 279);
			this.ResumeLayout(false);

		}
		#endregion

		#region Members

		/// <summary>
		/// Used only while mProject is null; see the RuleSet getter.
		/// </summary>
		private RuleSet mRuleSet;
		private Project mProject;
		private bool mReadOnly;
		/// <summary>
		/// Null until Initialize runs.
		/// </summary>
		private DragonUtilities mRulesDragonUtilities;
		private ReplacedRuleSetDelegate mReplacedRuleSetDelegate;

		private System.ComponentModel.IContainer components;
		private DragonNet.WndPropertyPanel mRulesDragon;
		private System.Windows.Forms.ContextMenu mContextMenu;
		private System.Windows.Forms.MenuItem mApplyRuleSetToProjectMenuItem;
		#endregion
	}
}
