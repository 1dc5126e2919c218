/*
 * A WinForms control for choosing a goto target for the bound step property. A combo box lists the
 * sequence's steps grouped as Setup, Main and Cleanup, then End, Cleanup and a "specify by
 * expression" entry; picking that entry shows an expression text box below.
 * StepListComboBoxPropertyBinder calls back into the Internal_ methods to copy the property value
 * into the control and restyle it. User choices flow the other way through CommitComboBoxValue,
 * which brackets the write with BeginEdit/EndEdit and raises CommittingValue/CommittedValue.
 * SetContents clears the cached item list, and the list is rebuilt from the sequence the next time
 * it is needed.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using DragonNet;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Two child controls share one property binding: mStepComboBox is bound through
	/// mPropertyBinder, and mExprTextBox is given the same PropertySpecifier and PropertySource.
	/// </summary>
	public class StepListComboBox : System.Windows.Forms.UserControl, IPropertyBindable, ICommittingControl, ITestStandControl, IUndoControl, ISupportsGotoChild
	{
		/// <summary>
		/// Resource keys passed to the translator in ITestStandControl.Initialize; the matching
		/// m...Text fields hold the texts actually shown.
		/// </summary>
		private const string kGotoTargetResourceCategory = "GOTO TARGETS";
		private const string kEndText = "END_STEP_NAME";
		private const string kCleanupText = "CLEANUP_STEP_NAME";
		private const string kInvalidTargetText = "INVALID_TARGET";
		private const string kSpecifyByExprText = "SPECIFY_GOTO_BY_EXPRESSION";
		/// <summary>
		/// The property value stored when the End item is chosen; it includes the surrounding
		/// double quotes.
		/// </summary>
		private const string kEndTargetValue = "\"<End>\"";
		private const string kCleanupTargetValue = "\"<Cleanup>\"";
		private const string kSetupGroupLabelText = "SETUP_GROUP_LABEL";
		private const string kMainGroupLabelText = "MAIN_GROUP_LABEL";
		private const string kCleanupGroupLabelText = "CLEANUP_GROUP_LABEL";
		/// <summary>
		/// Untranslated fallback display texts, overwritten with translated strings when
		/// ITestStandControl.Initialize runs.
		/// </summary>
		private string mEndText = "END GROUP";
		private string mCleanupText = "CLEANUP";
		private string mInvalidTargetText = "INVALID TARGET";
		private string mSpecifyByExprText = "SPECIFY BY EXPR";
		private string mMultipleValuesText = "<MULTIPLE VALUES>";
		private string mEmptySelectionText = "<SELECT A STEP>";
		private string mSetupGroupLabel = "SETUP:";
		private string mMainGroupLabel = "MAIN:";
		private string mCleanupGroupLabel = "CLEANUP:";
		private string mCommandDescription;

		/// <summary>
		/// The enabled state last requested through Enabled; UpdateEnabled combines it with whether
		/// the binding is empty.
		/// </summary>
		private bool mEnabledState = true;
		/// <summary>
		/// Steps whose step type name is in this set are listed grayed out and unselectable, unless
		/// the step is already the assigned value.
		/// </summary>
		private System.Collections.Generic.HashSet<string> mExcludedStepTypesFilter = new System.Collections.Generic.HashSet<string>();

		private TSExprTextBox mExprTextBox;
		private StepCollection mSelectedSteps;
		private NationalInstruments.TestStand.Interop.API.Sequence mSequence;

		/// <summary>
		/// Cached item list. Null means it has not been built yet, or SetContents has reset it.
		/// </summary>
		private TSComboBoxItem[] mComboBoxItems;
		private System.Windows.Forms.Control mLabel;
		private ControlPropertyBinder mPropertyBinder;
		private bool mContainsSteps = false;  // do we contain any steps in the Items?
		private NationalInstruments.TestStand.SeqEdit.Support.TSComboBox mStepComboBox;

		private bool mHasMultipleValues;
		private NationalInstruments.TestStand.TSUtils.TSContextMenu mContextMenu;

		/// <summary>
		/// The read-only state last requested through ReadOnly; UpdateReadOnly combines it with
		/// whether the property is editable.
		/// </summary>
		private bool mReadOnlyState;
		private bool mDisplayDebugMessages;

		private System.ComponentModel.Container components = null;


		public StepListComboBox()
		{
			InitializeComponent();

			// The binder's base constructor takes comboBox.StepComboBox, so it can only be created
			// after InitializeComponent has created mStepComboBox.
			mPropertyBinder = new StepListComboBoxPropertyBinder(this);

			// The expression box only accepts a path expression that evaluates to a Step.
			mExprTextBox.ErrorCheck = NationalInstruments.TestStand.Interop.UI.ErrorCheck.ExprPath;
			mExprTextBox.RequiredTypes = (int) PropertyValueTypesFlags.PropValType_Step;
		}


		/// <summary>
		/// Calls to this method are compiled out unless DEBUG is defined.
		/// </summary>
		[Conditional("DEBUG")]
		private void WriteLine(string message)
		{
		}

		public void Initialize(System.Windows.Forms.ImageList engineImageList)
		{
			mStepComboBox.ImageList = engineImageList;
		}

		public void InitializeImageListHandle(object engineImageListHandle)
		{
			mStepComboBox.ImageListHandle = engineImageListHandle;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		/// <summary>
		/// Visibility-change notifications are dropped while the control is being disposed.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			if (!this.Disposing)
				base.OnVisibleChanged(e);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepListComboBox));
			this.mStepComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
			this.mExprTextBox = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			((System.ComponentModel.ISupportInitialize)(this.mStepComboBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mExprTextBox)).BeginInit();
			this.SuspendLayout();
			// 
			// mStepComboBox
			// 
			this.mStepComboBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.mStepComboBox.Location = new System.Drawing.Point(0, 0);
			this.mStepComboBox.Name = "mStepComboBox";
			this.mStepComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mStepComboBox.OcxState")));
			this.mStepComboBox.Size = new System.Drawing.Size(256, 19);
			this.mStepComboBox.TabIndex = 0;
			this.mStepComboBox.Enter += new System.EventHandler(this.StepComboBox_Enter);
			this.mStepComboBox.CommittedValue += new System.EventHandler(this.StepComboBox_CommittedValue);
			this.mStepComboBox.CommittingValue += new System.ComponentModel.CancelEventHandler(this.StepComboBox_CommittingValue);
			this.mStepComboBox.ContextMenuEvent += new NationalInstruments.TestStand.Interop.Controls.Ax._TSComboBoxEvents_ContextMenuEventHandler(this.StepComboBox_ShowContextMenu);
			// 
			// mExprTextBox
			// 
			this.mExprTextBox.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.mExprTextBox.Location = new System.Drawing.Point(0, 25);
			this.mExprTextBox.Name = "mExprTextBox";
			this.mExprTextBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mExprTextBox.OcxState")));
			this.mExprTextBox.Size = new System.Drawing.Size(256, 19);
			this.mExprTextBox.TabIndex = 1;
			this.mExprTextBox.Visible = false;
			this.mExprTextBox.Leave += new System.EventHandler(this.ExprTextBox_Leave);
			this.mExprTextBox.UserChange += new System.EventHandler(this.ExprTextBox_UserChange);
			this.mExprTextBox.CommittedValue += new System.EventHandler(this.ExprTextBox_CommittedValue);
			this.mExprTextBox.CommittingValue += new System.ComponentModel.CancelEventHandler(this.ExprTextBox_CommittingValue);
			// 
			// StepListComboBox
			// 
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.mExprTextBox);
			this.Controls.Add(this.mStepComboBox);
			this.Name = "StepListComboBox";
			this.Size = new System.Drawing.Size(256, 44);
			((System.ComponentModel.ISupportInitialize)(this.mStepComboBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mExprTextBox)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		#region ComboBox Properties

		[Category("TestStand")]
		[Browsable(true)]
		[Description("Label associated with this control.")]
		public System.Windows.Forms.Control Label
		{
			get { return mLabel; }
			set { mLabel = value; }
		}

		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(null)]
		[Description("Text to describe the command associated with control. This text is displayed in the Undo/Redo menu item.")]
		public string CommandDescription
		{
			get
			{
				return mStepComboBox.CommandDescription;
			}

			set
			{
				mStepComboBox.CommandDescription = value;
			}
		}

		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public TSComboBox StepComboBox
		{
			get { return mStepComboBox; }
		}

		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public bool HasMultipleValues
		{
			get { return mHasMultipleValues; }
		}

		/// <summary>
		/// Hides Control.Enabled, so a caller holding this object through a Control reference
		/// bypasses the stored state and the label update.
		/// </summary>
		public new bool Enabled
		{
			get { return base.Enabled; }

			set
			{
				mEnabledState = value;
				UpdateEnabled();
			}
		}


		private void UpdateEnabled()
		{
			// The control stays disabled while the bound property interface is empty, whatever
			// Enabled was set to. The expression box and the label follow the result.
			bool editable = !ControlPropertyInterface.IsEmpty;
			base.Enabled = mEnabledState && editable;
			mExprTextBox.Enabled = this.Enabled;

			if (mLabel != null)
				mLabel.Enabled = this.Enabled;
		}

		public bool ReadOnly
		{
			get { return mStepComboBox.ReadOnly; }

			set
			{
				mReadOnlyState = value;
				UpdateReadOnly();
			}
		}


		private void UpdateReadOnly()
		{
			bool editable = this.ControlPropertyInterface.IsEditable;
			// Read-only if either it was requested or the property is not editable; for example
			// ReadOnly=false on a non-editable property still yields true.
			bool readOnly = mReadOnlyState || !editable;
			mStepComboBox.ReadOnly = readOnly;
			mExprTextBox.ReadOnly = readOnly;
		}

		/// <summary>
		/// Keeps the associated label shown or hidden together with this control.
		/// </summary>
		protected override void SetVisibleCore(bool value)
		{
			base.SetVisibleCore(value);

			if (Label != null)
				Label.Visible = value;
		}


		private void SetHasMultipleValues(bool hasMultipleValues)
		{
			mHasMultipleValues = hasMultipleValues;
		}


		/// <summary>
		/// A null font is passed when italics are not wanted; only the multiple-values text uses
		/// italics.
		/// </summary>
		private void SetUnspecifiedValueInfo(string textToDisplay, bool useItalics)
		{
			Font unspecifiedValueTextFont = null;
			if (useItalics)
				unspecifiedValueTextFont = new Font(mStepComboBox.Font, FontStyle.Italic);

			mStepComboBox.UnspecifiedValueText = textToDisplay;
			mStepComboBox.UnspecifiedValueTextFont = unspecifiedValueTextFont;
		}


		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public TSExprTextBox ExprTextBox
		{
			get { return mExprTextBox; }
		}


		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public NationalInstruments.TestStand.Interop.API.Sequence Sequence
		{
			get { return mSequence; }
		}


		[Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public NationalInstruments.TestStand.Interop.API.PropertyObject Context
		{
			get { return mExprTextBox.Context; }

			set { mExprTextBox.Context = value; }
		}


		/// <summary>
		/// selectedSteps must be non-null, because its EditManager is read later when the
		/// expression entry is first selected.
		/// </summary>
		public void SetContents(StepCollection selectedSteps)
		{
			mSelectedSteps = selectedSteps;

			// will get set to selected step when we open the expression edit box
			mExprTextBox.Context = null;

			Sequence sequence = selectedSteps.SequenceAccessor.Value as Sequence;
			SetContents(sequence);
		}


		private void SetContents(Sequence sequence)
		{
			// Setting the cache to null forces CreateComboBoxItems to run again for the new
			// sequence on the next access to Items.
			mComboBoxItems = null;			// delay filling items until the combo box is first dropped down
			mContainsSteps = false;			// no step items are in the combo box (yet)
			mSequence = sequence;
		}

		
		// stuff the step names into the combo box
		private void InsertSteps()
		{
			// When there is no sequence, Items is null; nothing is loaded and mContainsSteps stays
			// false.
			if (!(mContainsSteps) && Items != null)
			{
				this.mStepComboBox.Initialize(Items);
				mContainsSteps = true;
			}
		}


		private TSComboBoxItem[] Items
		{
			get
			{
				if (mComboBoxItems == null)
					mComboBoxItems = this.CreateComboBoxItems();

				return mComboBoxItems;
			}
		}


		/// <summary>
		/// Each step becomes an item whose value is its unique step ID turned into a string
		/// expression. The item is indented under its group label, and the Step is kept in ItemData
		/// so FindTargetIndex can also match by name.
		/// </summary>
		private void AddStepGroup(ArrayList items, StepGroups stepGroup)
		{
			int numSteps = mSequence.GetNumSteps(stepGroup);
			for (int index = 0; index < numSteps; ++index)
			{
				Step step = mSequence.GetStep(index, stepGroup);
				string uniqueStepIdExpr = MiscUtil.ConvertStringToExpression(step.UniqueStepId);
				TSComboBoxItem comboBoxItem = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxItem(step.Name, uniqueStepIdExpr, step.SmallIconIndex);
				comboBoxItem.IndentationLevel = 2;
				comboBoxItem.ItemData = step;

				// An excluded step type stays selectable when it is already the property's value,
				// so the current choice can still be displayed and kept.
				object propertyValue = this.ControlPropertyInterface.PropertyValue;
				bool isAlreadyAssignedValue = object.Equals(propertyValue, uniqueStepIdExpr);
				if (IsExcludedStepType(step.StepType.Name) && !isAlreadyAssignedValue)
				{
					comboBoxItem.IsSelectable = false;
					comboBoxItem.ForeColor = (uint)ColorTranslator.ToOle(SystemColors.GrayText);
				}

				items.Add(comboBoxItem);
			}
		}


		/// <summary>
		/// Groups with no steps get no label. The three fixed entries always follow the step
		/// entries, with Specify-by-expression last, because SpecifyByExpressionIndex is Count - 1.
		/// For example, 2 setup steps, 0 main steps and 1 cleanup step give label, 2 steps, label,
		/// 1 step, End, Cleanup and Specify: 8 items, with Specify at index 7.
		/// </summary>
		private TSComboBoxItem[] CreateComboBoxItems()
		{
			if (mSequence == null)
				return null;

			ArrayList items = new ArrayList();

			if (mSequence.GetNumSteps(StepGroups.StepGroup_Setup) > 0)
			{
				items.Add(new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxLabel(mSetupGroupLabel));
				AddStepGroup(items, StepGroups.StepGroup_Setup);
			}

			if (mSequence.GetNumSteps(StepGroups.StepGroup_Main) > 0)
			{
				items.Add(new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxLabel(mMainGroupLabel));
				AddStepGroup(items, StepGroups.StepGroup_Main);
			}

			if (mSequence.GetNumSteps(StepGroups.StepGroup_Cleanup) > 0)
			{
				items.Add(new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxLabel(mCleanupGroupLabel));
				AddStepGroup(items, StepGroups.StepGroup_Cleanup);
			}

			TSComboBoxItem endStep = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxItem(mEndText, kEndTargetValue);
			endStep.HasSeparatorAbove = true;
			items.Add(endStep);
			items.Add(new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxItem(mCleanupText, kCleanupTargetValue));
			items.Add(new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxItem(mSpecifyByExprText, true));

			return (TSComboBoxItem[]) (items.ToArray(typeof(TSComboBoxItem)));
		}


		public void ExcludeStepType(string stepTypeName)
		{
			mExcludedStepTypesFilter.Add(stepTypeName);
		}


		private bool IsExcludedStepType(string stepTypeName)
		{
			return mExcludedStepTypesFilter.Contains(stepTypeName);
		}


		/// <summary>
		/// Returns the position in Items, labels included, of the first entry that matches. An
		/// entry matches if its value equals targetExpr ignoring case, or if its step's unique-ID
		/// expression or name expression equals targetExpr exactly. Returns -1 when nothing matches
		/// or there is no sequence.
		/// </summary>
		private int FindTargetIndex(string targetExpr)
		{
			int index = -1;
			if (Items != null)
			{
				int cnt = 0;
				foreach (TSComboBoxItem item in Items)
				{
					if (MiscUtil.StringEqualsIgnoreCase(item.Value as string, targetExpr))
					{
						index = cnt; // return the first match, ignoring case, even if there are duplicates
						break;
					}

					Step step = item.ItemData as Step;
					if (step != null)
					{
						if (MiscUtil.ConvertStringToExpression(step.UniqueStepId) == targetExpr ||
							MiscUtil.ConvertStringToExpression(step.Name) == targetExpr)
						{
							index = cnt;
							break;
						}
					}

					cnt++;
				}
			}
			return index;
		}

		/// <summary>
		/// The appearance is refreshed only after a successful write, so the bold non-default
		/// styling reflects the new value.
		/// </summary>
		private bool SetPropertyValue(string newValue)
		{
			bool success = this.ControlPropertyInterface.SetPropertyValue(newValue);
			if (success)
				Internal_RefreshControlAppearance();
			return success;
		}

		/// <summary>
		/// Checks run in priority order when no item matches. Multiple values shows an italic
		/// notice. A quoted "ID#:... string that names no step shows the invalid-target text. Null
		/// shows a blank. An empty string shows the select-a-step prompt. Any other non-empty
		/// string selects the Specify-by-expression entry and leaves the text in the expression
		/// box.
		/// </summary>
		private void SetControlToValue(object propertyValue, bool hasMultipleValues)
		{
			// update the step combo box and/or the code textbox
			string s = propertyValue as string;

			// do we contain a step or is this expression
			int targetIndex = -1;
			bool isUniqueIdExpr = false;
			if (s != null)
			{
				targetIndex = FindTargetIndex(s);
				isUniqueIdExpr = IsUniqueIdExpr(s);
			}

			this.SetHasMultipleValues(hasMultipleValues);

			int index;
			if (targetIndex == -1)
			{
				if (hasMultipleValues)
				{
					index = -1;
					SetUnspecifiedValueInfo(mMultipleValuesText, true);
				}
				else if (isUniqueIdExpr)
				{
					index = -1;
					SetUnspecifiedValueInfo(mInvalidTargetText, false);
				}
				else if (propertyValue == null)
				{
					index = -1;
					SetUnspecifiedValueInfo(String.Empty, false);
				}
				else if (s.Length == 0)
				{
					index = -1;
					SetUnspecifiedValueInfo(mEmptySelectionText, false);
				}
				else
				{
					// The items must be loaded before an index is chosen, because
					// SpecifyByExpressionIndex and the matched index both count entries in
					// mStepComboBox.
					InsertSteps();
					index = SpecifyByExpressionIndex;
				}
			}
			else
			{
				InsertSteps();
				index = targetIndex;
			}

			this.mStepComboBox.SelectedIndex = index; // show the named step

			// The edit context is captured only while Context is still null, so it is taken once
			// per SetContents.
			if (IsSpecifyByExpressionItemSelected && mExprTextBox.Context == null) // only do once
				if (mSelectedSteps.EditManager.EditContext != null)
					mExprTextBox.Context = mSelectedSteps.EditManager.EditContext.AsPropertyObject();

			// The expression box is shown only for the Specify entry, but it always receives the
			// raw value; that is null when there are multiple values.
			mExprTextBox.Visible = IsSpecifyByExpressionItemSelected;
			mExprTextBox.Text = s;
		}

		/// <summary>
		/// Remembers what was displayed and then shows the default value. If committing the default
		/// fails, the earlier display is restored. When the Specify entry is selected and there is
		/// a single value, the typed expression text is kept rather than the stored value, so the
		/// user's unsaved edit survives.
		/// </summary>
		public void Internal_ResetControlValueToDefault()
		{
			bool hasMultipleValues = HasMultipleValues;

			string exprText;
			if (IsSpecifyByExpressionItemSelected && !hasMultipleValues)
				exprText = mExprTextBox.Text; // allow user to edit results
			else 
				exprText = ControlPropertyInterface.PropertyValue as string;

			SetControlToValue(ControlPropertyInterface.DefaultValue, false);
			WriteLine("step combo box: ResetToDefault()");

			// Verify the property value is still valid
			if (!CommitComboBoxValue())
				SetControlToValue(exprText, hasMultipleValues);
		}

		public void Internal_RefreshControlValueFromProperty()
		{
			object propertyValue = this.ControlPropertyInterface.PropertyValue;
			// A null value counts as multiple differing values only when the binding is not empty;
			// a null from an empty binding is treated as no value.
			bool hasMultipleValues = (propertyValue == null) && !this.ControlPropertyInterface.IsEmpty;
			SetControlToValue(propertyValue, hasMultipleValues);
			mExprTextBox.RefreshControlValue();
		}



		public void Internal_RefreshControlAppearance()
		{
			mExprTextBox.RefreshControlAppearance();
			UpdateEnabled();
			UpdateReadOnly();
			bool defValue = ControlPropertyInterface.IsDefaultValue;

			FontStyle style = FontStyle.Regular;
			// Bold means highlighting is on and the value differs from the default. The font is
			// replaced only when the style actually changes.
			if (HighlightNonDefaultValues && !defValue)
				style |= FontStyle.Bold;

			if (mStepComboBox.Font.Style != style)
				mStepComboBox.Font = new Font(mStepComboBox.Font, style);
		}

		private bool IsSpecifyByExpressionItemSelected
		{
			// Requires mContainsSteps, because before the items are loaded, Count - 1 does not
			// refer to the Specify entry.
			get { return mContainsSteps && (mStepComboBox.SelectedIndex == this.SpecifyByExpressionIndex); }
		}


		private int SpecifyByExpressionIndex
		{
			get { return (mStepComboBox.Items.Count - 1); }
		}

		private bool IsUniqueIdExpr(string targetExpr)
		{
			// Ordinal match of a quoted string that begins with "ID#:; for example "\"ID#:x\""
			// matches, while "ID#:x" without quotes does not.
			return targetExpr.StartsWith(@"""ID#:", StringComparison.Ordinal) && targetExpr.EndsWith(@"""", StringComparison.Ordinal);
		}

		/// <summary>
		/// Verifies that the selected combo box value exists and commits the value if so
		/// </summary>
		private bool CommitComboBoxValue()
		{
			bool setResult = false;

			// When BeginEdit returns false, nothing is written, no events are raised and false is
			// returned.
			if (BeginEdit()) // only try to commit if the value really was changed
			{
				try
				{
					bool exprBoxVisible = mExprTextBox.Visible;

					// The expression box is hidden during the commit and shown again only if no
					// value was written.
					mExprTextBox.Visible = false;

					CancelEventArgs e = new CancelEventArgs(false);
					// A CommittingValue handler can cancel; in that case nothing is written and
					// setResult stays false.
					OnCommittingValue(e);

					if (!e.Cancel)
					{
						string targetExpr = mStepComboBox.SelectedValue as string;

						setResult = SetPropertyValue(targetExpr);
					}

					if (setResult)
					{
						mExprTextBox.RefreshControlValue();

						OnCommittedValue(EventArgs.Empty);
					}
					else
					{
						//if the value wasn't commited restore the expression
						//box's visibility
						mExprTextBox.Visible = exprBoxVisible;
					}
				}
				finally
				{
					// Runs in finally so each successful BeginEdit is paired with EndEdit even if
					// a handler or the write throws.
					EndEdit();
				}
			}

			return setResult;
		}


		protected bool BeginEdit()
		{
			return mPropertyBinder.BeginEdit();
		}


		protected void EndEdit()
		{
			mPropertyBinder.EndEdit();
		}


		/// <summary>
		/// Keeps the combo box in step with typing. If the text names a step or a fixed target,
		/// that entry is selected; otherwise the Specify entry stays selected.
		/// </summary>
		private void ExprTextBox_UserChange(object sender, System.EventArgs e)
		{
			SetHasMultipleValues(false);

			string text = mExprTextBox.Text;
			int index = FindTargetIndex(text);
			if (index == -1)
				index = this.SpecifyByExpressionIndex;

			mStepComboBox.SelectedIndex = index;
		}


		private void StepComboBox_CommittingValue(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SetHasMultipleValues(false);
			// Choosing the Specify entry commits nothing; it only reveals the expression box so
			// the user can type. Any other entry is committed right away, and the combo's own
			// commit is cancelled if that fails.
			if (IsSpecifyByExpressionItemSelected)
			{
				mExprTextBox.RefreshControlValue();
				mExprTextBox.Visible = true;

				// save off the context after we refresh the control because RefreshControlValue() closes the edit context
				if (mExprTextBox.Context == null)
					if (mSelectedSteps.EditManager.EditContext != null)
						mExprTextBox.Context = mSelectedSteps.EditManager.EditContext.AsPropertyObject();
			}
			else
				e.Cancel = !this.CommitComboBoxValue();
		}

		private void StepComboBox_CommittedValue(object sender, System.EventArgs e)
		{
		}

		private void ExprTextBox_CommittingValue(object sender, System.ComponentModel.CancelEventArgs e)
		{
			OnCommittingValue(e);
		}

		/// <summary>
		/// The refresh lets the combo box reselect a matching step for the expression just
		/// committed before listeners are notified.
		/// </summary>
		private void ExprTextBox_CommittedValue(object sender, System.EventArgs e)
		{
			RefreshControlValue();
			OnCommittedValue(e);
		}

		private void ExprTextBox_Leave(object sender, System.EventArgs e)
		{
			// Leaving the expression box hides it unless the Specify entry is still selected.
			mExprTextBox.Visible = IsSpecifyByExpressionItemSelected;
		}


		private void StepComboBox_Enter(object sender, System.EventArgs e)
		{
			// time to fill in the step names (delayed to make the dialog faster to come up)
			if (!mContainsSteps)
				InsertSteps();
		}


		private void StepComboBox_ShowContextMenu(object sender, NationalInstruments.TestStand.Interop.Controls.Ax._TSComboBoxEvents_ContextMenuEvent e)
		{
			Point point;
			// The combo box reports -1,-1 for a keyboard-invoked menu, so the menu is placed
			// relative to this control's Location and size. A mouse-invoked menu uses the reported
			// position converted with PointToClient.
			if (e.x == -1 && e.y == -1)
			{
				// a keyboard-invoked event
				int contextMenuX = this.Location.X + (this.Width / 2);
				int contextMenuY = this.Location.Y + (this.Height / 2);
				point = new Point(contextMenuX, contextMenuY);
			}
			else
			{
				// a mouse-invoked event
				point = this.PointToClient(new Point(e.x, e.y));
			}


			// mContextMenu is created in ITestStandControl.Initialize, which must run before any
			// context menu is requested.
			ContextMenu contextMenu = mContextMenu.CreateContextMenu();

			// Give focus to the control first.
			// The actions that are executed by the context menu need a fully
			// initialized edit accessor.
			this.Focus();

			contextMenu.Show(this, point);
			e.cancel = true;  // we want to handle this
		}


		#endregion

		#region IPropertyBindable interface implementation

		[Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public bool IsBoundToProperty
		{
			get { return mPropertyBinder.IsBoundToProperty; }
		}



		[Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public IControlPropertyInterface ControlPropertyInterface
		{
			get { return mPropertyBinder.ControlPropertyInterface; }
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual IPropertySpecifier PropertySpecifier
		{
			// The setter updates both the binder and the expression box so the two children edit
			// the same property.
			get { return mPropertyBinder.PropertySpecifier; }
			set
			{
				mPropertyBinder.PropertySpecifier = value;
				mExprTextBox.PropertySpecifier = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public virtual IPropertySource PropertySource
		{
			get { return mPropertyBinder.PropertySource; }
			set
			{
				mPropertyBinder.PropertySource = value;
				mExprTextBox.PropertySource = value;
			}
		}

		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(true)]
		[Description("Show non-default values in boldface font")]
		public bool HighlightNonDefaultValues
		{
			get { return mPropertyBinder.HighlightNonDefaultValues; }

			set { mPropertyBinder.HighlightNonDefaultValues = value; }
		}

		[Browsable(false)]
		[ReadOnly(true)]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
		public bool CanResetToDefault
		{
			// Resetting requires the control to be enabled and writable, and the binder to allow
			// it given the current expression text.
			get { return Enabled && !ReadOnly && mPropertyBinder.CanResetToDefault(mExprTextBox.Text); }
		}

		public bool ResetToDefault()
		{
			return mPropertyBinder.ResetToDefault();
		}

		public void RefreshControlValue()
		{
			mPropertyBinder.RefreshControlValue();
		}

		public void RefreshControlAppearance()
		{
			mPropertyBinder.RefreshControlAppearance();
		}

		/// <summary>
		/// Only the expression box is checked here; combo selections are committed as soon as they
		/// are made.
		/// </summary>
		public bool CommitIfModified()
		{
			return mExprTextBox.CommitIfModified();
		}
	#endregion /* IPropertyBindable interface implementation */

		#region ICommittingControl implementation

		[Category("TestStand")]
		public event System.ComponentModel.CancelEventHandler CommittingValue;

		[Category("TestStand")]
		public event System.EventHandler CommittedValue;

		protected virtual void OnCommittingValue(System.ComponentModel.CancelEventArgs e)
		{
			// Listeners are called inside a paint reentrancy guard that is disposed when they
			// return.
			using (new WndPropertyPanel.AutoWMPaintReentrancyGuard())
			{
				if (CommittingValue != null)
					CommittingValue(this, e);
			}
		}

		protected virtual void OnCommittedValue(System.EventArgs e)
		{
			using (new WndPropertyPanel.AutoWMPaintReentrancyGuard())
			{
				if (CommittedValue != null)
					CommittedValue(this, e);
			}
		}
		#endregion /* ICommittingControl interface implementation */

		#region ITestStandControl implementation

		/// <summary>
		/// Translates every display string and creates the context menu. The new texts apply to
		/// items built afterwards, because items already cached keep their old texts.
		/// </summary>
		void ITestStandControl.Initialize(ITranslator translator, ITestStandControlData initializationData)
		{
			mContextMenu = new TSBindableContextMenu(this, initializationData.Engine);

			// Translate Strings
			mCommandDescription = translator.Translate(mCommandDescription);
			mEndText = translator.Translate(kEndText, kGotoTargetResourceCategory);
			mCleanupText = translator.Translate(kCleanupText, kGotoTargetResourceCategory);
			mInvalidTargetText = translator.Translate(kInvalidTargetText, kGotoTargetResourceCategory);
			mSpecifyByExprText = translator.Translate(kSpecifyByExprText, kGotoTargetResourceCategory);
			mMultipleValuesText = translator.Translate("MULTIPLE_VALUES", "TS_COMBO_BOX");
			mEmptySelectionText = translator.Translate("EMPTY_SELECTION", "STEP_LIST_COMBO_BOX");
			mSetupGroupLabel = translator.Translate(kSetupGroupLabelText, "STEP_LIST_COMBO_BOX");
			mMainGroupLabel = translator.Translate(kMainGroupLabelText, "STEP_LIST_COMBO_BOX");
			mCleanupGroupLabel = translator.Translate(kCleanupGroupLabelText, "STEP_LIST_COMBO_BOX");

			// Initialize other data
			SetHasMultipleValues(false);
			// Gives the expression box the combo box's command description so undo entries are
			// labelled the same.
			mExprTextBox.CommandDescription = CommandDescription;
		}

		public void ReleaseTestStandReferences()
		{
		}

		#endregion		// ITestStandControl implementation

		#region IUndoControl implementation

		public bool HasDistinctRedoLocation
		{
			get { return false; }
		}

		/// <summary>
		/// Returns the location of the control.
		/// </summary>
		public virtual LocationSpec GetUndoLocation()
		{
			// Undo returns to this control; there is no separate redo location, so GetRedoLocation
			// returns null.
			return new LocationSpec(this);
		}

		public virtual LocationSpec GetRedoLocation()
		{
			return null;
		}
		string IUndoControl.CommandDescription
		{
			get { return this.CommandDescription; }
		}


#endregion		// IUndoControl implementation


		public object GetChildLocation(System.Collections.Stack childControls)
		{
			return null;
		}


		/// <summary>
		/// Returns the step combo box when the requested child is the hidden expression text box.
		/// </summary>
		public System.ComponentModel.Component GotoChildControl(object childLocation, ref int selectionStart, ref int selectionLength)
		{
			// A request for the expression box while it is hidden is redirected to the combo box;
			// any other request returns null.
			if (childLocation as string == mExprTextBox.Name && !mExprTextBox.Visible)
				return mStepComboBox;
			return null;
		}
	}

	#region Implementation

	/// <summary>
	/// Binds to the inner combo box and sends the base class's refresh and reset steps to the
	/// owning control's Internal_ methods, which drive both children.
	/// </summary>
	internal class StepListComboBoxPropertyBinder : ControlPropertyBinder
	{
		private StepListComboBox mComboBox;


		public StepListComboBoxPropertyBinder(StepListComboBox comboBox) : base(comboBox.StepComboBox)
		{
			mComboBox = comboBox;
		}


		protected override void RefreshControlAppearanceFromProperty()
		{
			mComboBox.Internal_RefreshControlAppearance();
		}

		protected override void RefreshControlValueFromProperty()
		{
			mComboBox.Internal_RefreshControlValueFromProperty();
		}

		protected override void ResetControlValueToDefault()
		{
			mComboBox.Internal_ResetControlValueToDefault();
		}

		/// <summary>
		/// Passes the highlighting setting on to the expression box so both children style
		/// non-default values the same way.
		/// </summary>
		public override bool HighlightNonDefaultValues
		{
			get { return base.HighlightNonDefaultValues; }

			set
			{
				base.HighlightNonDefaultValues = value;
				mComboBox.ExprTextBox.HighlightNonDefaultValues = value;
			}
		}

	}

	#endregion /* Implementation */

}
