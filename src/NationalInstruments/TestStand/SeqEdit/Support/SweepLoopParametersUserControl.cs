/*
 * Edits the sweep parameters of one or more selected sweep loop steps inside a step settings
 * panel. A property-panel grid shows one row per entry of each step's parameter array, with index,
 * name, specification, log, value and a computed settings summary, and a side control edits the
 * selected rows. Initialize must run after construction: it builds the column binders, the panel
 * manager and its root data, then wires selection events. The add, remove, move and generate
 * buttons run nested method specifiers on every selected step through a modifying method invoker,
 * then fix up the selection and refresh. RefreshContents reloads the array, trims or defaults the
 * selection and reapplies the read-only state, which is forced on when a 32-bit engine edits a
 * step whose parameters use a session.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using TSUtil = NationalInstruments.TestStand.TSUtils;
using System.Text;
using NationalInstruments.TestStand.IOConfigurationFramework;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Hosts the parameters grid and the side editor, and answers find and goto requests for
	/// locations inside the parameter array.
	/// </summary>
	public class SweepLoopParametersUserControl : SweepParametersControl, ISupportsFindLocation, ISupportsGotoChild
	{
		/// <summary>
		/// Step property holding the iteration expression; bound to the iteration text box in the
		/// constructor.
		/// </summary>
		private const string STEP_PROP_ITERATION_EXPR = "IterationExpr";
		/// <summary>
		/// Step property bound to the permute check box and read back by
		/// SweepSettingsPropertySpecifier through each parameter's grandparent.
		/// </summary>
		internal const string STEP_PROP_PERMUTE = "Permute";
		/// <summary>
		/// Step subproperty whose presence, together with a session parameter, marks a step that a
		/// 32-bit engine cannot edit here.
		/// </summary>
		internal const string STEP_PROP_NUMBER_SESSIONS = "NumberOfIOSessions";

		/// <summary>
		/// Backing field for ReadOnly; setting it through the property also updates the grid and
		/// the button panel.
		/// </summary>
		private bool mReadOnly;
		/// <summary>
		/// Created in Initialize. ParametersCollection reads its RootData, so any member that
		/// touches the collection must not run before Initialize.
		/// </summary>
		private PropertyArrayPropertyPanelManager mParametersPanelManager;
		private ParameterIndexPropertySpecifier mSweepParameterIndexPropertySpecifier;
		private IPropertySpecifier mSweepParameterNamePropertySpecifier;
		private ParameterSpecificationSpecifier mSweepParameterSpecificationPropertySpecifier;
		private ParameterLogPropertySpecifier mSweepParameterLogPropertySpecifier;
		private ParameterValueExprPropertySpecifer mSweepParameterValueExprPropertySpecifier;
		private ParameterSessionPropertySpecifier mSweepParameterSessionPropertySpecifier;
		private SweepSettingsPropertySpecifier mSweepParameterSettingsPropertySpecifier;
		/// <summary>
		/// Built lazily by SweepSessionManager.
		/// </summary>
		private SessionManager mSweepSessionManager;
		private TextBoxPropertyPanelCellBinder mIndexCellBinder;
		private TextBoxPropertyPanelCellBinder mNameCellBinder;
		private ParameterSpecificationCellBinder mSpecificationCellBinder;
		private ParameterValueExprCellBinder mValueExprCellBinder;
		private ParameterSessionCellBinder mSessionCellBinderCellBinder;
		private TextBoxPropertyPanelCellBinder mSettingsCellBinder;
		private ParameterLogCellBinder mLogCellBinder;
		private MoveParameterMethodSpecifier mMoveParameterMethodSpecifier;
		private RemoveParameterMethodSpecifier mRemoveParameterMethodSpecifier;
		private InsertParameterMethodSpecifier mInsertParameterMethodSpecier;
		private GenerateParamterValuesMethodSpecifier mGenerateParamterValuesMethodSpecifier;

		private System.ComponentModel.IContainer components;
		private TSSplitContainer mSplitContainer;
		private PropertyPanelControlWithAssociatedDeleteButton mSweepParametersPropertyPanelControl;
		private TSPanel mButtonPanel;
		private PropertyPanelControlEditButton mMoveDownParameterButton;
		private PropertyPanelControlEditButton mMoveUpParameterButton;
		private PropertyPanelControlEditButton mRemoveParameterButton;
		private PropertyPanelControlEditButton mAddParameterButton;
		private SweepLoopParameterUserControl mSweepParamUserControl;
		private TSPanel mParametersHoldingPanel;
		private TSLabel mIterationLabel;
		private TSExprTextBox mIterationExprEdit;
		private PropertyPanelControlEditButton mGenerateParameterValuesButton;
		private TSCheckBox mPermuteCheckBox;
		private TSLabel mTotalIterationsLabel;
		private TSTextBox mTotalIterationsTextBox;
		private TSTextBoxContainer mTotalIterationsTextBoxContainer;
		private TSLabel mAnchorLabel;
		private TSErrorProvider mPanelErrorProvider;
		private System.Windows.Forms.ToolTip mIterationLabelToolTip;
		private System.Windows.Forms.ToolTip mPermuteCheckBoxToolTip;
		private System.Windows.Forms.ToolTip mITotalterationsLabelToolTip;

		internal override SweepParameterConfigurationControl SweepParameterConfigurationControl
		{
			get
			{
				return mSweepParamUserControl;
			}
		}

		/// <summary>
		/// Created on first use from the sequence of the current edit context, and then cached:
		/// later calls return the same instance without looking at the edit context again.
		/// </summary>
		internal override SessionManager SweepSessionManager
		{
			get
			{
				if (mSweepSessionManager == null)
					mSweepSessionManager = new SessionManager(StepSettingsPanel.SelectedSteps.EditManager.EditContext.Sequence, Engine);
				return mSweepSessionManager;
			}
		}

		internal PropertyPanelControl PropertyPanelControl
		{
			get
			{
				return mSweepParametersPropertyPanelControl;
			}
		}

		#region More Dragon infrastructure

        /// <summary>
        /// Values 0 to 5 are the six grid columns. kIndex shares 0 with kFirstColumn and
        /// kLastColumn shares 5 with kSettings. kValue_Session and kValue_Expression are not grid
        /// columns; they are binder ids that SweepParameterRowData uses in place of kValue, row by
        /// row. kNumColumns bounds the loops that create and register columns.
        /// </summary>
        internal enum ColumnIds
		{
			kFirstColumn = 0,
			kIndex = 0,
			kName = 1,
			kSpecification = 2,
			kLog= 3,
			kValue = 4,
            kValue_Session = 7,
            kValue_Expression = 8,
            kSettings = 5,
			kLastColumn = 5,
			kNumColumns = 6
		}

		/// <summary>
		/// Maps a grid column id to a translation key for its header. Ids with no case, such as the
		/// two value binder ids, leave the key null.
		/// </summary>
		private string GetColumnName(ColumnIds id)
		{
			string columnName = null;
			switch(id)
			{
				case ColumnIds.kFirstColumn:
					columnName = "PARAMETER_INDEX_COLUMN";
					break;
				case ColumnIds.kName:
					columnName = "PARAMETER_NAME_COLUMN";
					break;
				case ColumnIds.kSpecification:
					columnName = "PARAMETER_SPECIFICATION_COLUMN";
					break;
				case ColumnIds.kLog:
					columnName = "PARAMETER_LOG_COLUMN";
					break;
				case ColumnIds.kValue:
					columnName = "PARAMETER_VALUE_EXPR_COLUMN";
					break;
				case ColumnIds.kSettings:
					columnName = "PARAMETER_SETTINGS_COLUMN";
					break;
			}
			return Translator.Translate(columnName);
		}
		
		/// <summary>
		/// Same mapping as GetColumnName, but to the tooltip translation key of each grid column.
		/// </summary>
		private string GetColumnToolTip(ColumnIds id)
		{
			string columnToolTip = null;
			switch(id)
			{
				case ColumnIds.kFirstColumn:
					columnToolTip = "PARAMETER_INDEX_COLUMN_TOOL_TIP";
					break;
				case ColumnIds.kName:
					columnToolTip = "PARAMETER_NAME_COLUMN_TOOL_TIP";
					break;
				case ColumnIds.kSpecification:
					columnToolTip = "PARAMETER_SPECIFICATION_COLUMN_TOOL_TIP";
					break;
				case ColumnIds.kLog:
					columnToolTip = "PARAMETER_LOG_COLUMN_TOOL_TIP";
					break;
				case ColumnIds.kValue:
					columnToolTip = "PARAMETER_VALUE_EXPR_COLUMN_TOOL_TIP";
					break;
				case ColumnIds.kSettings:
					columnToolTip = "PARAMETER_SETTINGS_COLUMN_TOOL_TIP";
                    break;
			}
			return Translator.Translate(columnToolTip);
		}

		/// <summary>
		/// Only the log column has a header image, looked up by key in HeaderImageList, so
		/// HeaderImageList must be set before this is called. -1 means no image, and Initialize
		/// then leaves ImageIndex untouched.
		/// </summary>
		private int GetColumnImageIndex(ColumnIds id)
		{
			int index = -1;
			string name = null;
			if (id == ColumnIds.kLog)
				name = "NI_CsvFileOutputRecordStream.ico";
			if (name != null)
				index = PropertyPanelControl.HeaderImageList.Images.IndexOfKey(name);
			return index;
		}

		/// <summary>
		/// Default widths in pixels. ResizeColumnsHelper uses them as a minimum under the measured
		/// header width. Ids without a case get 0.
		/// </summary>
		private int GetDefaultColumnWidth(ColumnIds id)
		{
			int width = 0;
			switch(id)
			{
				case ColumnIds.kFirstColumn:
					width = 50;
					break;
				case ColumnIds.kName:
					width = 140;
					break;
				case ColumnIds.kSpecification:
					width = 180;
					break;
				case ColumnIds.kLog:
					width = 32;
					break;
                case ColumnIds.kValue:
                    width = 300;
                    break;
                case ColumnIds.kSettings:
					width = 148;
					break;
			}
			return width;
		}

		/// <summary>
		/// kValue itself has no specifier and falls to default, returning null. Callers that need
		/// the value must ask for kValue_Session or kValue_Expression.
		/// </summary>
		internal IPropertySpecifier GetPropertySpecifier(ColumnIds id)
		{
			switch(id)
			{
				case ColumnIds.kFirstColumn:
					return mSweepParameterIndexPropertySpecifier;
				case ColumnIds.kName:
					return mSweepParameterNamePropertySpecifier;
				case ColumnIds.kSpecification:
					return mSweepParameterSpecificationPropertySpecifier;
                case ColumnIds.kLog:
                    return mSweepParameterLogPropertySpecifier;
				case ColumnIds.kValue_Session:
					return mSweepParameterSessionPropertySpecifier;
				case ColumnIds.kValue_Expression:
					return mSweepParameterValueExprPropertySpecifier;
				case ColumnIds.kSettings:
					return mSweepParameterSettingsPropertySpecifier;
				default:
					return null;
			}
		}

		/// <summary>
		/// Parallel to GetPropertySpecifier; Initialize registers whatever this returns with the
		/// panel manager, so kValue again maps to null and is never passed here.
		/// </summary>
		private PropertyPanelCellBinder GetCellBinder(ColumnIds id)
		{
			switch(id)
			{
				case ColumnIds.kFirstColumn:
					return mIndexCellBinder;
				case ColumnIds.kName:
					return mNameCellBinder;
				case ColumnIds.kSpecification:
					return mSpecificationCellBinder;
                case ColumnIds.kLog:
                    return mLogCellBinder;
                case ColumnIds.kValue_Session:
					return mSessionCellBinderCellBinder;
				case ColumnIds.kValue_Expression:
					return mValueExprCellBinder;
				case ColumnIds.kSettings:
					return mSettingsCellBinder;
				default:
					return null;
			}
		}

		/// <summary>
		/// The array accessor that the panel manager's root data was loaded with. The as-cast
		/// yields null if the root data holds some other accessor type.
		/// </summary>
		private PropertyObjectArrayAccessor ParametersCollection
		{
			get
			{
				return mParametersPanelManager.RootData.CollectionAccessor as PropertyObjectArrayAccessor;
			}
		}

		#endregion

		/// <summary>
		/// The step type name goes to the base class. The iteration expression and the permute box
		/// are bound to step properties by name. The total iterations box gets a specifier that
		/// works from this control.
		/// </summary>
		public SweepLoopParametersUserControl() : base("SWEEP_LOOP_STEP_TYPE")
		{
			InitializeComponent();
			SetupPropertyControl(mIterationExprEdit, STEP_PROP_ITERATION_EXPR, null);
            SetupPropertyControl(mPermuteCheckBox, STEP_PROP_PERMUTE, null);
            mTotalIterationsTextBox.PropertySpecifier = new TotalIterationsPropertySpecifier(this);
        }

		/// <summary>
		/// Clears the text so that only the image shows, and ties the button to the parameters
		/// grid.
		/// </summary>
		private void InitializeButton(PropertyPanelControlEditButton button, string imageName)
		{
			//Remove the default text since we only want the image to appear on the button
			button.Text = String.Empty;
			button.Image = TSUtil.TSImages.ImageList.Images[imageName];
			button.PropertyPanelControl = mSweepParametersPropertyPanelControl;
		}

		#region StepSettingsPanel.IStepSettingsControl overrides
		/// <summary>
		/// The order below matters. Columns exist before binders are registered, the root data
		/// exists before the side control is initialized with the panel manager, and sizing runs
		/// only after all columns are present.
		/// </summary>
		public override void Initialize(StepSettingsPanel stepSettingsPanel)
		{
			base.Initialize(stepSettingsPanel); 

			//Initialize Buttons
			InitializeButton(mAddParameterButton, "insert.ico");
			InitializeButton(mRemoveParameterButton, "delete.ico");
			InitializeButton(mMoveUpParameterButton, @"NI_SequenceEditor\StepSettings\ni_sort_arrow_up.ico");
			InitializeButton(mMoveDownParameterButton, @"NI_SequenceEditor\StepSettings\ni_sort_arrow_down.ico");
			InitializeButton(mGenerateParameterValuesButton, "NI_CsvFileOutputRecordStream.ico");
			mSweepParametersPropertyPanelControl.Resize +=new EventHandler(SweepParametersPropertyPanelControl_Resize);

			//Initialize Method Specifiers
			mMoveParameterMethodSpecifier = new MoveParameterMethodSpecifier(Parameters_LookupString);
			// All four method specifiers act on the same parameter array path, so one invoker call
			// reaches that array in every selected step.
			mRemoveParameterMethodSpecifier = new RemoveParameterMethodSpecifier(Parameters_LookupString);
			mInsertParameterMethodSpecier = new InsertParameterMethodSpecifier(Parameters_LookupString, this);
			mGenerateParamterValuesMethodSpecifier = new GenerateParamterValuesMethodSpecifier(Parameters_LookupString, this);

			//Initialize PanelManager 
			mParametersPanelManager = new PropertyArrayPropertyPanelManager(mSweepParametersPropertyPanelControl);
			// Set before the column loop because GetColumnImageIndex searches this list by key.
			PropertyPanelControl.HeaderImageList = TSUtil.TSImages.ImageList;
			//Create Columns
			for (ColumnIds columnId = ColumnIds.kFirstColumn; columnId < ColumnIds.kNumColumns; columnId++)
			{
				// Columns are added in id order 0 to 5, so each column's position in Columns
				// equals its ColumnIds value, which later indexing with (int) columnId relies on.
				mSweepParametersPropertyPanelControl.Columns.Add(GetColumnName(columnId), GetDefaultColumnWidth(columnId), true, (int)columnId);
				int index = GetColumnImageIndex(columnId);
				if (index != -1)
					mSweepParametersPropertyPanelControl.Columns[(int) columnId].ImageIndex = index;
				mSweepParametersPropertyPanelControl.Columns[(int) columnId].ToolTipText = GetColumnToolTip(columnId);
			}
			// Row selection is tied to the name column.
			mSweepParametersPropertyPanelControl.SelectionColumnID = (int)ColumnIds.kName;

			//Create Cell Binders
			mSweepParameterIndexPropertySpecifier = new ParameterIndexPropertySpecifier(this);
			// The index column shows a label that cannot be edited.
			mIndexCellBinder = new TextBoxPropertyPanelCellBinder(mSweepParameterIndexPropertySpecifier, string.Empty);
			mIndexCellBinder.TextBoxProperties.IsLabel = true;
			mIndexCellBinder.HighlightNonDefaultValues = false;

			// The name column edits the array element's own name rather than a subproperty.
			mSweepParameterNamePropertySpecifier = PropertyObjectCollectionBase.GetPropertySpecifier("", PropertyObjectElements.PropObjElement_Name);
			mNameCellBinder = new TextBoxPropertyPanelCellBinder(mSweepParameterNamePropertySpecifier, Translator.Translate("EDIT_PARAMETER_NAME"));
			mNameCellBinder.TextBoxProperties.IsLabel = false;
			mNameCellBinder.HighlightNonDefaultValues = false;
			// A second click on an already focused name cell starts editing.
			mNameCellBinder.TextBoxProperties.EditorArgs.bSecondClickEdit = true;

			// The specification and log specifiers are built around the side control, while the
			// others receive this control.
			mSweepParameterSpecificationPropertySpecifier = new ParameterSpecificationSpecifier(mSweepParamUserControl);
			mSpecificationCellBinder = new ParameterSpecificationCellBinder(mSweepParameterSpecificationPropertySpecifier, Translator);
			// The combo offers Session only in a 64-bit process; see GetSpecifications.
			mSpecificationCellBinder.ComboBoxProperties.ComboBoxItems = GetSpecifications();
			//Need to refresh the input window since value is displayed differently depending on the Specification
			mSpecificationCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(specificationCellBinder_ControlCreated);

			mSweepParameterLogPropertySpecifier = new ParameterLogPropertySpecifier(mSweepParamUserControl);
			mLogCellBinder = new ParameterLogCellBinder(mSweepParameterLogPropertySpecifier, Translator);

            // The expression editor for the value column. Its committed values trigger a refresh
            // of the side control through ValueExprCellBinder_ControlCreated.
            mSweepParameterValueExprPropertySpecifier = new ParameterValueExprPropertySpecifer(this);
            mValueExprCellBinder = new ParameterValueExprCellBinder(this, mSweepParameterValueExprPropertySpecifier, Translator.Translate("EDIT_PARAMETER_VALUE"));
            mValueExprCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(ValueExprCellBinder_ControlCreated);

			mSweepParameterSessionPropertySpecifier = new ParameterSessionPropertySpecifier(this);
			mSessionCellBinderCellBinder = new ParameterSessionCellBinder(this, mSweepParameterSessionPropertySpecifier, Translator.Translate("EDIT_PARAMETER_SESSION"));
			//Individual parameters may not have any errors, but the whole sweep step might so highlighting the cells can be misleading
			mSessionCellBinderCellBinder.HighlightNonDefaultValues = false;

			// The settings column is a read-only label whose text and row height come from
			// SweepSettingsPropertySpecifier.GetValue.
			mSweepParameterSettingsPropertySpecifier = new SweepSettingsPropertySpecifier(this);
			mSettingsCellBinder = new EmbellishedTextBoxPropertyPanelCellBinder(mSweepParameterSettingsPropertySpecifier);
			mSettingsCellBinder.TextBoxProperties.IsLabel = true;
			mSettingsCellBinder.HighlightNonDefaultValues = false;
			// Every grid column except kValue registers its own binder. kValue registers two
			// binders, under ids 7 and 8, and each row picks one of them at display time.
			for(ColumnIds columnId = ColumnIds.kFirstColumn; columnId < ColumnIds.kNumColumns; columnId++)
			{
				if(columnId != ColumnIds.kValue)
				{
					mParametersPanelManager.AddColumn(columnId, GetCellBinder(columnId));
				}
				else
				{
					mParametersPanelManager.AddColumn(ColumnIds.kValue_Session, GetCellBinder(ColumnIds.kValue_Session));
					mParametersPanelManager.AddColumn(ColumnIds.kValue_Expression, GetCellBinder(ColumnIds.kValue_Expression));
				}
			}

			//Create Root Data
			mParametersPanelManager.RootData = new SweepParameterRootData(this, mParametersPanelManager);
			// Both the root data and the lookup string must be set before the side control is
			// initialized, because the side control receives this panel manager.
			mParametersPanelManager.ArrayLookupString = Parameters_LookupString;

			//Now that values have been set, refresh SweeParamUserControl
			mSweepParamUserControl.Initialize(this, 
											  new SweepParametersPropertySource(StepSettingsPanel, mSweepParametersPropertyPanelControl),
											  mParametersPanelManager);

			//Add event listeners
			mSweepParametersPropertyPanelControl.SelectedRowChanged += new DragonNet.SelectionChangeEventHandler(mSweepParametersPropertyPanelControl_SelectedRowChanged);
			mSweepParametersPropertyPanelControl.SelectedRowChanging += new DragonNet.SelectionChangeEventHandler(mSweepParametersPropertyPanelControl_SelectedRowChanging);
			// Links the grid to the remove button.
			mSweepParametersPropertyPanelControl.DeleteButton = mRemoveParameterButton;

			//Gives the settings column any width left over by the other columns
			ResizeColumns();

			//Init Error Provider
			mPanelErrorProvider.Initialize(Translator);
			// The hidden anchor label is where the panel's error icon appears, at its middle right
			// with no padding.
			mPanelErrorProvider.SetIconAlignment(mAnchorLabel, ErrorIconAlignment.MiddleRight);
			mPanelErrorProvider.SetIconPadding(mAnchorLabel, 0);
			//The label only anchors the error icon
			mAnchorLabel.Visible = false;

            //ToolTips
            mITotalterationsLabelToolTip.SetToolTip(mTotalIterationsLabel, Translator.Translate("TOTAL_ITERATIONS_TOOL_TIP"));
            mIterationLabelToolTip.SetToolTip(mIterationLabel, Translator.Translate("ITERATION_TOOL_TIP"));
            mPermuteCheckBoxToolTip.SetToolTip(mPermuteCheckBox, Translator.Translate("PERMUTE_SWEEP_PARAMETERS_TOOL_TIP"));
        }
		#endregion

		/// <summary>
		/// True when the step carries the number-of-sessions subproperty.
		/// </summary>
		internal static bool IsNumberOfSessionsPropertyPresent(PropertyObject stepObj)
		{
			return stepObj.Exists(STEP_PROP_NUMBER_SESSIONS, 0);
		}

		/// <summary>
		/// Walks the step's parameter array and returns true at the first element whose
		/// Specification is exactly "Session". An empty array gives false.
		/// </summary>
		internal static bool IsSessionSelectedInOneOfTheParameters(PropertyObject stepObj)
		{
			PropertyObject parametersArray = stepObj.GetPropertyObject(Parameters_LookupString, 0);
			int parametersCount = parametersArray.GetNumElements();
			for(int offset = 0; offset < parametersCount; offset++)
			{
				if(parametersArray.GetPropertyObjectByOffset(offset, 0).GetValString(ParameterSpecification_LookupString, 0) == "Session")
					return true;
			}
			return false;
		}

		/// <summary>
		/// On a 64-bit engine this returns false at once. Otherwise it checks each selected step,
		/// and at the first one that has the sessions property and a session parameter it sets the
		/// anchor error and returns true. The error stays until the next RefreshContents clears the
		/// provider.
		/// </summary>
		private bool Is32BitTSSessionStep()
		{
			bool isSessionStep = false;
			if(!Engine.Is64Bit)
			{
				foreach (PropertyObject  stepObj in StepSettingsPanel.SelectedSteps.SelectedObjects)
				{
					if(IsNumberOfSessionsPropertyPresent(stepObj) && IsSessionSelectedInOneOfTheParameters(stepObj))
					{
						mPanelErrorProvider.SetError(mAnchorLabel, Translator.Translate("SESSION_NOT_SUPPORTED_IN_32_BIT"), true);
						isSessionStep = true;
						break;
					}
				}
			}
			return isSessionStep;
		}

		/// <summary>
		/// Each time the grid creates a value editor, its commit event is hooked so the side
		/// control can refresh.
		/// </summary>
		private void ValueExprCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
		{
			(e.Control as TSExprTextBox).CommittedValue += new EventHandler(ValueExpressionComboBox_CommittedValue);
		}

		/// <summary>
		/// A committed value can change what the side control shows for the row, so its step
		/// settings are invalidated and refreshed.
		/// </summary>
		private void ValueExpressionComboBox_CommittedValue(object sender, EventArgs e)
		{
			SweepParameterConfigurationControl.InvalidatedAndRefreshStepSettings(false);
		}

		/// <summary>
		/// Each time the grid creates a specification combo, its commit event is hooked.
		/// </summary>
		private void specificationCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
		{
			(e.Control as TSComboBox).CommittedValue += new EventHandler(SpecificationComboBox_CommittedValue);
		}

		private void SpecificationComboBox_CommittedValue(object sender, EventArgs e)
		{
			// Recreates the editor of grid column 4, the shared value column, so the row switches
			// between the session and expression binders.
			mParametersPanelManager.PropertyPanelControl.RecreateInputWindow((int) ColumnIds.kValue);
			mParametersPanelManager.PropertyPanelControl.Invalidate();
			mSweepParamUserControl.RefreshAppearance();
		}

		/// <summary>
		/// Width is the measured header text plus padding, but never below the default. For
		/// example, a name header measuring 90 pixels gives 90 + 12 = 102, and Math.Max with 140
		/// returns 140. With setWidth false it only reports that minimum.
		/// </summary>
		private int ResizeColumnsHelper(ColumnIds id, bool setWidth)
		{
			//1.Measure the length of the column header
			SizeF columnNameTextSize = TextRenderer.MeasureText(GetColumnName(id), this.Font);
			int padding = GetColumnPadding(id);
			
			int columnWidth = (int) columnNameTextSize.Width + padding;
			columnWidth = Math.Max(columnWidth, GetDefaultColumnWidth(id));
			if(setWidth)
				mSweepParametersPropertyPanelControl.Columns[(int) id].Width = columnWidth;
			return columnWidth;
		}

		/// <summary>
		/// Narrower padding for the index and log columns, whose headers are short or shown as an
		/// image.
		/// </summary>
		private int GetColumnPadding(ColumnIds id)
		{
			if(id == ColumnIds.kFirstColumn ||
			   id == ColumnIds.kLog)
				return 6;
			return 12;
		}

		/// <summary>
		/// Reads the row's specification through the kSpecification specifier. A value that is not
		/// a string comes back as null.
		/// </summary>
		internal string GetSpecificationValue(IPropertySource propertySource)
		{
			return propertySource.GetPropertyAccessor(GetPropertySpecifier(ColumnIds.kSpecification)).Value as string;
		}

		/// <summary>
		/// A row counts as a session only when its specification is exactly "Session"; null or any
		/// other text is false.
		/// </summary>
		internal override bool IsSession(IPropertySource propertySource)
		{
			if(GetSpecificationValue(propertySource) == "Session")
				return true;
			return false;
		}

		/// <summary>
		/// Valid only for a session row whose session cell value is a non-empty string; expression
		/// rows always give false.
		/// </summary>
		internal override bool IsValidSessionPresent(IPropertySource propertySource)
		{
			bool isValidSessionSelected = false;
			if(IsSession(propertySource))
			{
				isValidSessionSelected = !MiscUtil.IsEmpty((propertySource.GetPropertyAccessor(GetPropertySpecifier(ColumnIds.kValue_Session)).Value as string));
			}
			return isValidSessionSelected;
		}

		/// <summary>
		/// Converts the value type to type flags and accepts it when any flag overlaps the
		/// supported set.
		/// </summary>
		internal static bool IsSupportedParameterType(PropertyObjectType type)
		{
			return (((MiscUtil.PropValTypeToPropValTypeFlags(type.ValueType, false)) & SweepParametersControl.SupportedParamterTypeFlags) != 0);
		}

		#region Events

		/// <summary>
		/// After a selection change the buttons are re-evaluated and the side control reloads for
		/// the current edit context.
		/// </summary>
		private void mSweepParametersPropertyPanelControl_SelectedRowChanged(object sender, DragonNet.SelectionChangedEventArgs e)
		{
			UpdateEnabled();
			mSweepParamUserControl.RefreshContents(StepSettingsPanel.SelectedSteps.EditManager.EditContext as PropertyObject);
		}

		/// <summary>
		/// Before the selection moves, indices past the current array length are dropped so that
		/// rows removed from the array are not carried along.
		/// </summary>
		private void mSweepParametersPropertyPanelControl_SelectedRowChanging(object sender, DragonNet.SelectionChangedEventArgs e)
		{
			if (SelectedSweepParameterIndexes.IsAnyRowSelected)
				SelectedSweepParameterIndexes.TrimExcessIndices(ParametersCollection.Count);
		}

		#endregion

		#region Property Support

		/// <summary>
		/// Builds an empty NI_SweepParameter container named from the translated default name with
		/// "_0", passed through UnquifyNameInArray against the target array. The object is not
		/// added to the array here; the caller does that.
		/// </summary>
		internal PropertyObject CreateNewParameter(PropertyObject paramArray)
		{
			PropertyObject parameterObj = Engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false,
																   "NI_SweepParameter", 0);
			parameterObj.Name = MiscUtil.UnquifyNameInArray(paramArray,
															Translator.Translate("DEFAULT_PARAMETER_NAME") + "_0");
			return parameterObj;
		}

		/// <summary>
		/// The settings column compares each finite sweep's count with this displayed text.
		/// </summary>
		internal override string GetTotalIterationsText()
        {
            return mTotalIterationsTextBox.Text;
        }

        /// <summary>
        /// Reads the expression text stored at location in paramObj and evaluates it against the
        /// current edit context. When expectedTypes is given, the result's type is validated
        /// afterwards and a mismatch is thrown with the validation message. Any exception, from
        /// evaluation or validation, becomes a null return when ignoreEvalErrors is true and is
        /// rethrown otherwise.
        /// </summary>
        internal PropertyObject EvaluateExpressionProperty(PropertyObject paramObj, string location, EvaluationTypes expectedTypes = null,
			int evalOptions = 0, bool ignoreEvalErrors = false)
		{
			ExpressionWrapper expr = new ExpressionWrapper(Engine, 0);
			expr.Text = paramObj.GetValString(location, 0);
			PropertyObject editContext = StepSettingsPanel.SelectedSteps.EditManager.EditContext as PropertyObject;
			PropertyObject evaluatedObj = null;
			try
			{
				evaluatedObj = expr.Expression.Evaluate(editContext, evalOptions);
				string message;
				int errorCode, errorLocation;
				if(expectedTypes != null)
				{
					if(expr.Expression.ValidateEvaluationType(expectedTypes, null, editContext, evalOptions, out message, out errorCode, out errorLocation) != TSError.TS_Err_NoError)
						throw new Exception(message);
				}
			}
			catch(Exception ex)
			{
				if(ignoreEvalErrors)
					evaluatedObj = null;
				else throw ex;
			}
			return evaluatedObj;
		}

		/// <summary>
		/// Errors are not ignored here, so evaluation failures propagate. defaultValue, NaN unless
		/// given, is returned only when evaluation itself yields null.
		/// </summary>
		internal double EvaluateExpressionProperty_Number(PropertyObject paramObj, string location,
			int evalOptions = 0, int propOptions = 0, double defaultValue = double.NaN)
		{
			PropertyObject evalObj = EvaluateExpressionProperty(paramObj, location, null, evalOptions);
			if (evalObj == null)
				return defaultValue;
			return evalObj.GetValNumber("", propOptions);			
		}

		/// <summary>
		/// Same contract as the Number variant, with Int64.MinValue as the default for a null
		/// result.
		/// </summary>
		internal Int64 EvaluateExpressionProperty_Int64(PropertyObject paramObj, string location,
			int evalOptions = 0, int propOptions = 0, Int64 defaultValue = Int64.MinValue)
		{
			PropertyObject evalObj = EvaluateExpressionProperty(paramObj, location, null, evalOptions);
			if (evalObj == null)
				return defaultValue;
			return evalObj.GetValInteger64("", propOptions);
		}

		/// <summary>
		/// Same contract, with UInt64.MaxValue as the default for a null result.
		/// </summary>
		internal UInt64 EvaluateExpressionProperty_UInt64(PropertyObject paramObj, string location,
			int evalOptions = 0, int propOptions = 0, UInt64 defaultValue = UInt64.MaxValue)
		{
			PropertyObject evalObj = EvaluateExpressionProperty(paramObj, location, null, evalOptions);
			if (evalObj == null)
				return defaultValue;
			return evalObj.GetValUnsignedInteger64("", propOptions);
		}

		#endregion

		#region Appearance Support
		/// <summary>
		/// Example: with 3 parameters and rows 1 and 2 selected, firstInSel is 1 and lastInSel is
		/// 2, which equals Count - 1. Move up stays enabled and move down is disabled. Add needs a
		/// selection or an empty array. Generate depends only on exactly one selected step and
		/// ignores the read-only state.
		/// </summary>
		protected override void UpdateEnabled()
		{
            bool enabled = !ReadOnly && !StepSettingsPanel.SelectedSteps.EditManager.ReadOnly;

			DragonNet.WndPropertyPanel.SelectedIndicesCollection selectedIndicesCollection = SelectedSweepParameterIndexes;
			bool isAnyRowSelected = selectedIndicesCollection.IsAnyRowSelected;
			// -1 stands for no selection; the is-first and is-last flags are also guarded by
			// isAnyRowSelected.
			int firstInSel = isAnyRowSelected ? selectedIndicesCollection.FirstSelectedRow : -1;
			bool isFirstInSelSelected = isAnyRowSelected && firstInSel == 0;
			int lastInSel = isAnyRowSelected ? selectedIndicesCollection.LastSelectedRow : -1;
			bool isLastInSelSelected = isAnyRowSelected && lastInSel == ParametersCollection.Count - 1;

			mAddParameterButton.Enabled = enabled && (isAnyRowSelected || ParametersCollection.Count == 0);
			mRemoveParameterButton.Enabled = enabled && isAnyRowSelected;
			mMoveUpParameterButton.Enabled = enabled && isAnyRowSelected && !isFirstInSelSelected;
			mMoveDownParameterButton.Enabled = enabled && isAnyRowSelected && !isLastInSelSelected;
			mGenerateParameterValuesButton.Enabled = StepSettingsPanel.SelectedSteps.Count == 1;
		}

		/// <summary>
		/// The steps run in this order: clear old errors, drop cached data when forced, reload the
		/// grid from the selected steps' array, repair the selection, apply read-only state, run
		/// the base refresh (which calls UpdateEnabled), then refresh the side control.
		/// </summary>
		public override void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
		{
			//Remove errors set by the previous refresh
			mPanelErrorProvider.Clear();
            if (refreshReason == StepSettingsPanel.RefreshReasons.Force)
                StepSettingsPanel.SelectedSteps.ClearCachedData();

			// Refreshed before the grid, so the settings column compares against the current total
			// iterations text.
			mTotalIterationsTextBox.RefreshControlValue();

			PropertyObject editContext = StepSettingsPanel.SelectedSteps.EditManager.EditContext as PropertyObject;
			// The grid context is set before the array is reloaded into it.
			mSweepParametersPropertyPanelControl.Context = editContext;

			//Refresh editors later steps in the DRAGON architecture rely on the Parameter values having been updated
			PropertyObjectArrayAccessor ParametersArray = StepSettingsPanel.SelectedSteps.GetPropertyObjectArrayAccessor(Parameters_LookupString);
			mParametersPanelManager.RefreshContents(ParametersArray);

			// Now trim the selection to the new additions or removals (which might make it all empty)
			SelectedSweepParameterIndexes.TrimExcessIndices(ParametersCollection.Count);

			// If nothing is selected and there are parameters, just select the first one
			if (!SelectedSweepParameterIndexes.IsAnyRowSelected && ParametersCollection.Count > 0)
				SelectedSweepParameterIndexes.Add(0);

			// Runs before base.RefreshContents so that UpdateEnabled sees the current ReadOnly
			// value.
			RefreshReadOnlyState();
			//UpdateEnabled() is where SweepLoopParameterUserControl updates enabled state
			//This needs to be done after SelectedRows are refreshed otherwise an InvalidOperationException is thrown
			base.RefreshContents(refreshReason);
            // Refreshed last, after the selection it depends on has been repaired.
            mSweepParamUserControl.RefreshContents(StepSettingsPanel.SelectedSteps.EditManager.EditContext as PropertyObject);
        }

        /// <summary>
        /// This function refreshes contents. Because control is statically typed as SweepLoopParametersUserControl
        /// RefreshContents relies on Dragon's rendering to properly refresh values.
        /// </summary>
        public void RefreshNonDragonWidgets(StepSettingsPanel.RefreshReasons refreshReason)
        {
            // Unlike RefreshContents, the grid is not reloaded and the selection is not touched;
            // only the base widgets and the total iterations box refresh.
            if (refreshReason == StepSettingsPanel.RefreshReasons.Force)
                StepSettingsPanel.SelectedSteps.ClearCachedData();

            base.RefreshContents(refreshReason);
            mTotalIterationsTextBox.RefreshControlValue();
        }

		/// <summary>
		/// Registers both the panel manager and this control, so goto requests can reach a grid
		/// cell or go through GotoChildControl.
		/// </summary>
		public override void RegisterForGotoLocation()
		{
			base.RegisterForGotoLocation();
			StepSettingsPanel.RegisterControlForGotoLocation(mParametersPanelManager);
			StepSettingsPanel.RegisterControlForGotoLocation(this);
		}

		/// <summary>
		/// Reapplies the read-only state and the side control's appearance without reloading any
		/// data.
		/// </summary>
		public override void RefreshAppearance()
		{
			RefreshReadOnlyState();
			mSweepParamUserControl.RefreshAppearance();
		}

		/// <summary>
		/// A 32-bit session step forces ReadOnly and disables the editors. Otherwise ReadOnly
		/// follows the edit manager and the editors are enabled again, so a step that stops
		/// qualifying becomes editable on the next refresh.
		/// </summary>
		private void RefreshReadOnlyState()
		{
			if (Is32BitTSSessionStep())
			{
                ReadOnly = true;
				mSweepParamUserControl.Enabled = false;
				mSweepParametersPropertyPanelControl.Enabled = false;
				mIterationExprEdit.Enabled = false;
				mPermuteCheckBox.Enabled = false;
			}
			else
			{
				ReadOnly = StepSettingsPanel.SelectedSteps.EditManager.ReadOnly;
				mSweepParamUserControl.Enabled = true;
				mSweepParametersPropertyPanelControl.Enabled = true;
				mIterationExprEdit.Enabled = true;
				mPermuteCheckBox.Enabled = true;
			}
		}

		private void SweepParametersPropertyPanelControl_Resize(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Columns before kLastColumn get their measured widths subtracted from the client width.
		/// Settings then takes whatever is left, or its own minimum if that is larger. Example: a
		/// width of 900 leaves 896; taking 50, 140, 180, 32 and 300 leaves 194, which beats the
		/// minimum of 148.
		/// </summary>
		private void ResizeColumns()
		{
			int remainingWidth = mSweepParametersPropertyPanelControl.ClientRectangle.Width;
			//Manually adjust width because PropertyPanelControl has a hard-coded scrolling control height of 2
			remainingWidth-=4;

			for (ColumnIds columnId = ColumnIds.kFirstColumn; columnId < ColumnIds.kLastColumn; columnId++)
			{
				if(columnId != ColumnIds.kSettings)
				{
					remainingWidth -= ResizeColumnsHelper(columnId, true);
				}
			}
			int settingsColumnMinWidth = ResizeColumnsHelper(ColumnIds.kSettings, false);
			mSweepParametersPropertyPanelControl.Columns[(int)ColumnIds.kSettings].Width = remainingWidth > settingsColumnMinWidth ? remainingWidth : settingsColumnMinWidth;
		}

		#endregion

		#region Button Event Handlers

		/// <summary>
		/// Permute changes the settings text and total iterations, so a forced refresh recomputes
		/// every row.
		/// </summary>
		private void mPermuteCheckBox_Click(object sender, EventArgs e)
		{
			RefreshContents(StepSettingsPanel.RefreshReasons.Force);
		}

		private void mAddParameterButton_Click(object sender, EventArgs e)
		{
			AddParameter();
		}

		private void mRemoveParameterButton_Click(object sender, EventArgs e)
		{
			RemoveParameter();
		}

		private void mMoveParameterButton_Click(object sender, EventArgs e)
		{
			// Both move buttons share this handler; MoveParameter tells them apart by sender.
			MoveParameter((PropertyPanelControlEditButton) sender);
		}

		private void mGenerateParameterValuesButton_Click(object sender, EventArgs e)
		{
			GenerateParamterValues();
		}

		#region Button Helpers
		/// <summary>
		/// The invoker from the step collection runs the specifier on each selected step and
		/// returns false when it does not run.
		/// </summary>
		private ModifyingMethodInvoker GetButtonInvoker(IModifyingMethodSpecifier specifier)
		{
			return ((StepCollection)ParametersCollection.RootCollection).GetModifyingMethodInvoker(specifier);
		}

		/// <summary>
		/// The new row always goes at the end. Example: with 3 parameters and row 1 selected, index
		/// 3 is handed to BeforeInvoke and the invoker receives 1, so a copy of row 1 is appended
		/// as row 3 and selected. With no selection, -1 is passed and a fresh parameter is
		/// appended.
		/// </summary>
		private void AddParameter()
		{
			//1.) Add new parameter
			int parametersCount = ParametersCollection.Count;
			int lastSelectedIndex = SelectedSweepParameterIndexes.IsAnyRowSelected ? SelectedSweepParameterIndexes.LastSelectedRow : -1;
			var indexesToAdd = new List<int>(1);
			indexesToAdd.Add(parametersCount);
			mAddParameterButton.BeforeInvoke(indexesToAdd);
			if (GetButtonInvoker(mInsertParameterMethodSpecier).Invoke(mAddParameterButton, new object[] {lastSelectedIndex}))
			{
				//1a.) Refresh
				mParametersPanelManager.Refresh();
				SelectSweepParameterRow(parametersCount);
			}
			//2.) Refresh contents
			RefreshContents(StepSettingsPanel.RefreshReasons.Force);
		}
		/// <summary>
		/// Selection moves to the row above the first selected row. Example: with rows 2 and 3 of 5
		/// selected, row 1 is chosen. With rows 0 and 1 of 4 selected, -1 becomes 0 because 4 &gt;
		/// 2. When every row is selected the index stays -1, no undo index is recorded and the
		/// selection is cleared.
		/// </summary>
		private void RemoveParameter()
		{
			int indexToSelect = -1;
			if (SelectedSweepParameterIndexes.IsAnyRowSelected)
			{
				indexToSelect = SelectedSweepParameterIndexes.FirstSelectedRow - 1;
				if (indexToSelect < 0 && ParametersCollection.Count > SelectedSweepParameterIndexes.Count)
					indexToSelect = 0;
			}
            int indexForUndo = indexToSelect;
            var indicesForUndo = new List<int>(1);
            if (indexForUndo >= 0)
            {
                indicesForUndo.Add(indexForUndo);
            }
            mRemoveParameterButton.BeforeInvoke(indicesForUndo);
            // The ordered index list lets RemoveParameterMethodSpecifier offset each later index
            // by the number already deleted.
            if (GetButtonInvoker(mRemoveParameterMethodSpecifier).Invoke(mRemoveParameterButton, new object[] { SelectedSweepParameterIndexes.CreateOrderedIndexList() }))
            {
				//RemoveParameterMethodSpecifier.Invoke will set Focus cell to (-1,0).
				int currentRow, currentColumn; 
				mSweepParametersPropertyPanelControl.GetFocusCell(out currentRow, out currentColumn);
				// Keeps the focus on the index or name column; any other column, or the -1 left by
				// the remove, is replaced by the name column.
				if(currentColumn != (int) ColumnIds.kName && currentColumn != (int)ColumnIds.kFirstColumn)
				{
					currentColumn = (int) ColumnIds.kName;
				}
				mSweepParametersPropertyPanelControl.SetFocusCell(indexToSelect, currentColumn);
				mParametersPanelManager.Refresh();
				SelectSweepParameterRow(indexToSelect);
			}
			//Refresh before focus is moved to another control, otherwise the SettingsInputWindow will remain active
			RefreshContents(StepSettingsPanel.RefreshReasons.Force);
		}

		/// <summary>
		/// Each selected index shifts by one. For example, rows 1 and 2 moved up become rows 0 and
		/// 1. UpdateEnabled disables the button when the selection touches the end it would move
		/// past. Unlike add and remove, this only repaints the grid and does not force a refresh.
		/// </summary>
		private void MoveParameter(PropertyPanelControlEditButton button)
		{
			bool isDown = (button == mMoveDownParameterButton);
			//Use SelectionChanged event from Dragon to ensure that the selected rows don't become out of sync with the
			//parameter array that we move in response to this message
			List<int> indexesToSelect = new List<int>();
			foreach (int parameterIndex in SelectedSweepParameterIndexes)
			{
				indexesToSelect.Add(isDown ? parameterIndex + 1 : parameterIndex - 1);
			}
			button.BeforeInvoke(indexesToSelect);
			if (GetButtonInvoker(mMoveParameterMethodSpecifier).Invoke(button, new object[] { SelectedSweepParameterIndexes.CreateOrderedIndexList(), isDown }))
			{
				mSweepParametersPropertyPanelControl.Invalidate();
				SelectSweepParameterRows(indexesToSelect);
			}
		}

		/// <summary>
		/// The dialog may rewrite parameter values, so the contents are refreshed whether or not it
		/// was cancelled.
		/// </summary>
		private void GenerateParamterValues()
		{
			GetButtonInvoker(mGenerateParamterValuesMethodSpecifier).Invoke(mGenerateParameterValuesButton);
			RefreshContents(StepSettingsPanel.RefreshReasons.Force);
		}

		/// <summary>
		/// An index past the end is clamped to the last row. Example: with 2 rows left, an index of
		/// 3 becomes 1. A negative index, or an empty array, clears the selection instead.
		/// </summary>
		private void SelectSweepParameterRow(int index)
		{
			//On remove the Current Row might be outside the PropertyArray size
			if (index >= ParametersCollection.Count)
				index = ParametersCollection.Count - 1;

			if (index >= 0 && index < ParametersCollection.Count)
				mSweepParametersPropertyPanelControl.SelectSingleRow(index);
			else
				mSweepParametersPropertyPanelControl.SelectedRows.Clear();
		}

		private void SelectSweepParameterRows(IList<int> indexesCollection)
		{

			mSweepParametersPropertyPanelControl.SelectMultipleRows(indexesCollection);
		}

		/// <summary>
		/// The grid's live selection; every button helper and refresh reads it through this
		/// property.
		/// </summary>
		private DragonNet.WndPropertyPanel.SelectedIndicesCollection SelectedSweepParameterIndexes
		{
			get { return mSweepParametersPropertyPanelControl.SelectedRows; }
		}
		#endregion

		#endregion

		/// <summary>
		/// Besides storing the flag, the setter makes the grid read-only and disables the whole
		/// button panel.
		/// </summary>
		[Category("TestStand")]
		[Browsable(true)]
		[DefaultValue(false)]
		[Description("Determines whether dragon controls are read-only and whether buttons are disabled.")]
		public bool ReadOnly
		{
			get
			{
				return mReadOnly;
			}
			set
			{
				mReadOnly = value;
				mSweepParametersPropertyPanelControl.ReadOnly = value;
				mButtonPanel.Enabled = !value;
			}
		}

		#region ISupportsFindLocation Implementation
		/// <summary>
		/// A lookup string for the array value itself maps to the grid. One that parses as inside
		/// the parameter array maps to this control with a part descriptor, which GotoChildControl
		/// resolves later. Anything else returns null.
		/// </summary>
		public LocationSpec FindLocation(string lookupString, PropertyObjectElements element)
		{
			LocationSpec locationSpec = null;
			if (mParametersPanelManager.LookupStringRefersToArrayValue(lookupString, element))
				locationSpec = new LocationSpec(mSweepParametersPropertyPanelControl);
			else
			{
				string subPropLookupString;
				bool isParameterArray = mParametersPanelManager.ParseLocationForFind(lookupString, out subPropLookupString);
				if (isParameterArray)
				{
					locationSpec = new LocationSpec(this);
					locationSpec.AppendLocation(new PropertyObjectPartDescriptor(lookupString, element));
				}
			}
			return locationSpec;
		}
		#endregion

		#region ISupportsGotoChild Implementation
		/// <summary>
		/// Needs at least three stack entries. It pops the location spec and the next child, and if
		/// the entry below is the side control it returns the selected row indices; in that case
		/// the two popped entries are not pushed back. With no match both are restored in their
		/// original order.
		/// </summary>
		public object GetChildLocation(System.Collections.Stack childControls)
		{
			// locationSpec will be on the stack, and we should see if
			// we recognize the next component: the mSweepParamUserControl.
			if (childControls.Count > 2)
			{
				object locationSpec = childControls.Pop();
				object childControl = childControls.Pop();
				if (childControls.Peek() is SweepLoopParameterUserControl)
				{
					return SelectedSweepParameterIndexes.CreateOrderedIndexList();
				}
				childControls.Push(childControl);
				childControls.Push(locationSpec);
			}
			return null; // Let the first child handle the location.
		}

		/// <summary>
		/// A part descriptor goes to the panel manager first. If the manager finds no grid cell,
		/// the lookup string is split into a row index and the remainder, that row is selected and
		/// the side control handles the remainder. A list of indices selects those rows and returns
		/// the side control. Any other object returns null.
		/// </summary>
		public Component GotoChildControl(Object childLocation, ref int selectionStart, ref int selectionLength)
		{
			Component toReturn = null;
			if (childLocation is PropertyObjectPartDescriptor)
			{
				PropertyObjectPartDescriptor propertyObjectPartDescriptor = childLocation as PropertyObjectPartDescriptor;
				toReturn = mParametersPanelManager.GotoProperty(propertyObjectPartDescriptor, ref selectionStart, ref selectionLength);
				if (toReturn == null)
				{
					// If it refers to a non-global parameter, use the SweepLoopParameterUserControl to go to that location.
					string rest;
					int selIndex = mParametersPanelManager.ParseLocation(propertyObjectPartDescriptor.PropertyLookupString, out rest);
					mSweepParametersPropertyPanelControl.SelectSingleRow(selIndex);
					toReturn = mSweepParamUserControl.GotoChildControl(new PropertyObjectPartDescriptor(rest, propertyObjectPartDescriptor.PropertyObjectPart), ref selectionStart, ref selectionLength);
				}
			}
			else if (childLocation as IList<int> != null)
			{
				SelectSweepParameterRows(childLocation as IList<int>);
				toReturn = mSweepParamUserControl;
			}
			return toReturn;
		}
		#endregion

		#region PropertyListSpecifers
		/// <summary>
		/// Depends on the bitness of the current process, while Is32BitTSSessionStep checks the
		/// engine's bitness.
		/// </summary>
		internal EnumerationItem[] GetSpecifications()
		{
			if(System.Environment.Is64BitProcess)
                return new EnumerationItem[] { new EnumerationItem(Translator.Translate("SPECIFICATION_EXPRESSION"), "Expression"),
                                               new EnumerationItem(Translator.Translate("SPECIFICATION_SESSION"), "Session")};
			return new EnumerationItem[] { new EnumerationItem(Translator.Translate("SPECIFICATION_EXPRESSION"), "Expression") };
        }
		#endregion

		/// <summary>
		/// Disposes the designer container, and with it the error provider and tooltips created in
		/// it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Lays out the iteration row across the top and a split container below it. The grid and
		/// the right-docked button column sit in the first panel, and the side control sits in the
		/// fixed second panel. The button texts set here are cleared again by InitializeButton.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SweepLoopParametersUserControl));
			this.mParametersHoldingPanel = new TSPanel();
			this.mSplitContainer = new TSSplitContainer();
			this.mSweepParametersPropertyPanelControl = new PropertyPanelControlWithAssociatedDeleteButton();
			this.mButtonPanel = new TSPanel();
			this.mGenerateParameterValuesButton = new PropertyPanelControlEditButton();
			this.mMoveDownParameterButton = new PropertyPanelControlEditButton();
			this.mMoveUpParameterButton = new PropertyPanelControlEditButton();
			this.mRemoveParameterButton = new PropertyPanelControlEditButton();
			this.mAddParameterButton = new PropertyPanelControlEditButton();
			this.mSweepParamUserControl = new SweepLoopParameterUserControl();
			this.mIterationLabel = new TSLabel();
			this.mIterationExprEdit = new TSExprTextBox();
			this.mPermuteCheckBox = new TSCheckBox();
			this.mTotalIterationsLabel = new TSLabel();
			this.mTotalIterationsTextBox = new TSTextBox();
			this.mTotalIterationsTextBoxContainer = new TSTextBoxContainer();
			this.mAnchorLabel = new TSLabel();
			this.mPanelErrorProvider = new TSErrorProvider(this.components);
			this.mIterationLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mPermuteCheckBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mITotalterationsLabelToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.mParametersHoldingPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).BeginInit();
			this.mSplitContainer.Panel1.SuspendLayout();
			this.mSplitContainer.Panel2.SuspendLayout();
			this.mSplitContainer.SuspendLayout();
			this.mButtonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mIterationExprEdit)).BeginInit();
			this.SuspendLayout();
			// 
			// mParametersHoldingPanel
			// 
			this.mParametersHoldingPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.mParametersHoldingPanel.Controls.Add(this.mSplitContainer);
			this.mParametersHoldingPanel.Location = new System.Drawing.Point(0, 35);
			this.mParametersHoldingPanel.Name = "mParametersHoldingPanel";
			this.mParametersHoldingPanel.Size = new System.Drawing.Size(916, 345);
			this.mParametersHoldingPanel.TabIndex = 6;
			// 
			// mSplitContainer
			// 
			this.mSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.mSplitContainer.Location = new System.Drawing.Point(0, 0);
			this.mSplitContainer.Name = "mSplitContainer";
			this.mSplitContainer.Panel1.Controls.Add(this.mSweepParametersPropertyPanelControl);
			this.mSplitContainer.Panel1.Controls.Add(this.mButtonPanel);
			this.mSplitContainer.Panel1MinSize = 75;
			this.mSplitContainer.Panel2.Controls.Add(this.mSweepParamUserControl);
			this.mSplitContainer.Panel2MinSize = 75;
			this.mSplitContainer.Size = new System.Drawing.Size(916, 345);
			this.mSplitContainer.SplitterDistance = 573;
			this.mSplitContainer.TabIndex = 5;
			// 
			// mSweepParametersPropertyPanelControl
			// 
			this.mSweepParametersPropertyPanelControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.mSweepParametersPropertyPanelControl.AutomaticStateHandling = false;
			this.mSweepParametersPropertyPanelControl.BackColor = System.Drawing.SystemColors.Window;
			this.mSweepParametersPropertyPanelControl.DeleteButton = null;
			this.mSweepParametersPropertyPanelControl.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.mSweepParametersPropertyPanelControl.HierarchicalView = false;
			this.mSweepParametersPropertyPanelControl.Location = new System.Drawing.Point(0, 0);
			this.mSweepParametersPropertyPanelControl.Margin = new System.Windows.Forms.Padding(1);
			this.mSweepParametersPropertyPanelControl.MultiSelect = true;
			this.mSweepParametersPropertyPanelControl.Name = "mSweepParametersPropertyPanelControl";
			this.mSweepParametersPropertyPanelControl.ScrollPosition = new System.Drawing.Point(0, 0);
			this.mSweepParametersPropertyPanelControl.Size = new System.Drawing.Size(544, 345);
			this.mSweepParametersPropertyPanelControl.TabIndex = 0;
			// 
			// mButtonPanel
			// 
			this.mButtonPanel.Controls.Add(this.mGenerateParameterValuesButton);
			this.mButtonPanel.Controls.Add(this.mMoveDownParameterButton);
			this.mButtonPanel.Controls.Add(this.mMoveUpParameterButton);
			this.mButtonPanel.Controls.Add(this.mRemoveParameterButton);
			this.mButtonPanel.Controls.Add(this.mAddParameterButton);
			this.mButtonPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.mButtonPanel.Location = new System.Drawing.Point(543, 0);
			this.mButtonPanel.Name = "mButtonPanel";
			this.mButtonPanel.Size = new System.Drawing.Size(30, 345);
			this.mButtonPanel.TabIndex = 7;
			// 
			// mGenerateParameterValuesButton
			// 
			this.mGenerateParameterValuesButton.CommandDescription = "GENERATE_PARAMETER_VALUES_COMMAND";
			this.mGenerateParameterValuesButton.ImageIndex = 3;
			this.mGenerateParameterValuesButton.Location = new System.Drawing.Point(3, 119);
			this.mGenerateParameterValuesButton.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
			this.mGenerateParameterValuesButton.Name = "mGenerateParameterValuesButton";
			this.mGenerateParameterValuesButton.PropertyPanelControl = null;
			this.mGenerateParameterValuesButton.Size = new System.Drawing.Size(24, 24);
			this.mGenerateParameterValuesButton.TabIndex = 4;
			this.mGenerateParameterValuesButton.Text = "G";
			this.mGenerateParameterValuesButton.ToolTipText = "GENERATE_PARAMETER_VALUES_COMMAND";
			this.mGenerateParameterValuesButton.UseVisualStyleBackColor = true;
			this.mGenerateParameterValuesButton.Click += new System.EventHandler(this.mGenerateParameterValuesButton_Click);
			// 
			// mMoveDownParameterButton
			// 
			this.mMoveDownParameterButton.CommandDescription = "MOVE_PARAMETER_DOWN_COMMAND";
			this.mMoveDownParameterButton.ImageIndex = 3;
			this.mMoveDownParameterButton.Location = new System.Drawing.Point(3, 84);
			this.mMoveDownParameterButton.Name = "mMoveDownParameterButton";
			this.mMoveDownParameterButton.PropertyPanelControl = null;
			this.mMoveDownParameterButton.Size = new System.Drawing.Size(24, 24);
			this.mMoveDownParameterButton.TabIndex = 3;
			this.mMoveDownParameterButton.Text = "D";
			this.mMoveDownParameterButton.ToolTipText = "MOVE_PARAMETER_DOWN_COMMAND";
			this.mMoveDownParameterButton.UseVisualStyleBackColor = true;
			this.mMoveDownParameterButton.Click += new System.EventHandler(this.mMoveParameterButton_Click);
			// 
			// mMoveUpParameterButton
			// 
			this.mMoveUpParameterButton.CommandDescription = "MOVE_PARAMETER_UP_COMMAND";
			this.mMoveUpParameterButton.ImageIndex = 2;
			this.mMoveUpParameterButton.Location = new System.Drawing.Point(3, 57);
			this.mMoveUpParameterButton.Name = "mMoveUpParameterButton";
			this.mMoveUpParameterButton.PropertyPanelControl = null;
			this.mMoveUpParameterButton.Size = new System.Drawing.Size(24, 24);
			this.mMoveUpParameterButton.TabIndex = 2;
			this.mMoveUpParameterButton.Text = "U";
			this.mMoveUpParameterButton.ToolTipText = "MOVE_PARAMETER_UP_COMMAND";
			this.mMoveUpParameterButton.UseVisualStyleBackColor = true;
			this.mMoveUpParameterButton.Click += new System.EventHandler(this.mMoveParameterButton_Click);
			// 
			// mRemoveParameterButton
			// 
			this.mRemoveParameterButton.CommandDescription = "REMOVE_PARAMETER_COMMAND";
			this.mRemoveParameterButton.ImageIndex = 1;
			this.mRemoveParameterButton.Location = new System.Drawing.Point(3, 30);
			this.mRemoveParameterButton.Name = "mRemoveParameterButton";
			this.mRemoveParameterButton.PropertyPanelControl = null;
			this.mRemoveParameterButton.Size = new System.Drawing.Size(24, 24);
			this.mRemoveParameterButton.TabIndex = 1;
			this.mRemoveParameterButton.Text = "-";
			this.mRemoveParameterButton.ToolTipText = "REMOVE_PARAMETER_COMMAND";
			this.mRemoveParameterButton.UseVisualStyleBackColor = true;
			this.mRemoveParameterButton.Click += new System.EventHandler(this.mRemoveParameterButton_Click);
			// 
			// mAddParameterButton
			// 
			this.mAddParameterButton.CommandDescription = "ADD_PARAMETER_COMMAND";
			this.mAddParameterButton.ImageIndex = 0;
			this.mAddParameterButton.Location = new System.Drawing.Point(3, 3);
			this.mAddParameterButton.Name = "mAddParameterButton";
			this.mAddParameterButton.PropertyPanelControl = null;
			this.mAddParameterButton.Size = new System.Drawing.Size(24, 24);
			this.mAddParameterButton.TabIndex = 0;
			this.mAddParameterButton.Text = "+";
			this.mAddParameterButton.ToolTipText = "ADD_PARAMETER_COMMAND";
			this.mAddParameterButton.UseVisualStyleBackColor = true;
			this.mAddParameterButton.Click += new System.EventHandler(this.mAddParameterButton_Click);
			// 
			// mSweepParamUserControl
			// 
			this.mSweepParamUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mSweepParamUserControl.Location = new System.Drawing.Point(0, 0);
			this.mSweepParamUserControl.Name = "mSweepParamUserControl";
			this.mSweepParamUserControl.ReadOnly = false;
			this.mSweepParamUserControl.Size = new System.Drawing.Size(339, 345);
			this.mSweepParamUserControl.TabIndex = 0;
			// 
			// mIterationLabel
			// 
			this.mIterationLabel.Location = new System.Drawing.Point(244, 8);
			this.mIterationLabel.Name = "mIterationLabel";
			this.mIterationLabel.Size = new System.Drawing.Size(65, 13);
			this.mIterationLabel.TabIndex = 2;
			this.mIterationLabel.Text = "ITERATION";
			// 
			// mIterationExprEdit
			// 
			this.mIterationExprEdit.CommandDescription = "EDIT_ITERATION";
			this.mIterationExprEdit.DisplayString = "";
			((System.Windows.Forms.Control)(this.mIterationExprEdit)).Location = new System.Drawing.Point(319, 6);
			((System.Windows.Forms.Control)(this.mIterationExprEdit)).Name = "mIterationExprEdit";
			this.mIterationExprEdit.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mIterationExprEdit.OcxState")));
			((System.Windows.Forms.Control)(this.mIterationExprEdit)).Size = new System.Drawing.Size(213, 19);
			((System.Windows.Forms.Control)(this.mIterationExprEdit)).TabIndex = 3;
			// 
			// mPermuteCheckBox
			// 
			this.mPermuteCheckBox.CommandDescription = "CHANGE_PERMUTE_SWEEP_PARAMETERS";
			this.mPermuteCheckBox.HighlightNonDefaultValues = false;
			this.mPermuteCheckBox.Location = new System.Drawing.Point(553, 7);
			this.mPermuteCheckBox.Name = "mPermuteCheckBox";
			this.mPermuteCheckBox.Size = new System.Drawing.Size(204, 17);
			this.mPermuteCheckBox.TabIndex = 4;
			this.mPermuteCheckBox.Text = "PERMUTE_SWEEP_PARAMETERS";
			this.mPermuteCheckBox.UseVisualStyleBackColor = true;
			this.mPermuteCheckBox.Click += new System.EventHandler(this.mPermuteCheckBox_Click);
			// 
			// mTotalIterationsLabel
			// 
			this.mTotalIterationsLabel.Location = new System.Drawing.Point(3, 9);
			this.mTotalIterationsLabel.Name = "mTotalIterationsLabel";
			this.mTotalIterationsLabel.Size = new System.Drawing.Size(113, 13);
			this.mTotalIterationsLabel.TabIndex = 0;
			this.mTotalIterationsLabel.Text = "TOTAL_ITERATIONS";
			// 
			// mTotalIterationsTextBox
			// 
			this.mTotalIterationsTextBox.DisplayString = "";
			this.mTotalIterationsTextBox.Location = new System.Drawing.Point(85, 5);
			this.mTotalIterationsTextBox.MaxLength = 0;
			this.mTotalIterationsTextBox.Name = "mTotalIterationsTextBox";
			this.mTotalIterationsTextBox.ReadOnly = true;
			this.mTotalIterationsTextBox.Size = new System.Drawing.Size(153, 20);
			this.mTotalIterationsTextBox.TabIndex = 1;
			this.mTotalIterationsTextBox.TabStop = false;
			// 
			// mTotalIterationsTextBoxContainer
			// 
			this.mTotalIterationsTextBoxContainer.Location = new System.Drawing.Point(85, 5);
			this.mTotalIterationsTextBoxContainer.Name = "mTotalIterationsTextBoxContainer";
			this.mTotalIterationsTextBoxContainer.Size = new System.Drawing.Size(153, 20);
			this.mTotalIterationsTextBoxContainer.TabIndex = 1;
			this.mTotalIterationsTextBoxContainer.TabStop = false;
			this.mTotalIterationsTextBoxContainer.ChildControl = this.mTotalIterationsTextBox;
			// 
			// mAnchorLabel
			// 
			this.mAnchorLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.mAnchorLabel.Location = new System.Drawing.Point(800, 8);
			this.mAnchorLabel.Name = "mAnchorLabel";
			this.mAnchorLabel.Size = new System.Drawing.Size(53, 13);
			this.mAnchorLabel.TabIndex = 7;
			this.mAnchorLabel.Text = "ANCHOR";
			// 
			// mPanelErrorProvider
			// 
			this.mPanelErrorProvider.BlinkingRate = 250;
			this.mPanelErrorProvider.ControlName = "mPanelErrorProvider";
			// 
			// mIterationLabelToolTip
			// 
			this.mIterationLabelToolTip.AutoPopDelay = 10000;
			this.mIterationLabelToolTip.InitialDelay = 500;
			this.mIterationLabelToolTip.ReshowDelay = 100;
			// 
			// mPermuteCheckBoxToolTip
			// 
			this.mPermuteCheckBoxToolTip.AutoPopDelay = 10000;
			this.mPermuteCheckBoxToolTip.InitialDelay = 500;
			this.mPermuteCheckBoxToolTip.ReshowDelay = 100;
			// 
			// mITotalterationsLabelToolTip
			// 
			this.mITotalterationsLabelToolTip.AutoPopDelay = 10000;
			this.mITotalterationsLabelToolTip.InitialDelay = 500;
			this.mITotalterationsLabelToolTip.ReshowDelay = 100;
			// 
			// SweepLoopParametersUserControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.Controls.Add(this.mAnchorLabel);
			this.Controls.Add(this.mTotalIterationsTextBoxContainer);
			this.Controls.Add(this.mTotalIterationsLabel);
			this.Controls.Add(this.mPermuteCheckBox);
			this.Controls.Add(this.mIterationExprEdit);
			this.Controls.Add(this.mIterationLabel);
			this.Controls.Add(this.mParametersHoldingPanel);
			this.Name = "SweepLoopParametersUserControl";
			this.Size = new System.Drawing.Size(916, 380);
			this.mParametersHoldingPanel.ResumeLayout(false);
			this.mSplitContainer.Panel1.ResumeLayout(false);
			this.mSplitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).EndInit();
			this.mSplitContainer.ResumeLayout(false);
			this.mButtonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mIterationExprEdit)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#region Metadata

		/// <summary>
		/// Each member looks up the selected steps' "Parameters" array afresh and narrows it to the
		/// grid's current selection, so the side control always acts on the rows selected at the
		/// moment of the call.
		/// </summary>
		private class SweepParametersPropertySource : IPropertySource
		{
			private PropertyPanelControl mParametersPropertyPanelControl;
			private ISelectedIndices mSelectedParameterIndices;
			private StepSettingsPanel mParametersSettingsPanel;
			
			public SweepParametersPropertySource(StepSettingsPanel parametersPanel, PropertyPanelControl sweepParametersPropertyPanelControl)
			{
				mParametersSettingsPanel = parametersPanel;
				mParametersPropertyPanelControl = sweepParametersPropertyPanelControl;
				// The monitor follows the grid's selection, so the indices are read from the grid
				// whenever a member is used.
				mSelectedParameterIndices = new PropertyPanelSelectionMonitor(mParametersPropertyPanelControl);
			}

			/// <summary>
			/// Rebuilt on every call; nothing is cached between member accesses.
			/// </summary>
			private IPropertySource GetPropertySource()
			{
				PropertyObjectArrayAccessor arrayAccessor = mParametersSettingsPanel.SelectedSteps.GetPropertyObjectArrayAccessor("Parameters");
				return arrayAccessor.GetPropertySource(mSelectedParameterIndices);
			}
	
			#region IPropertySource Members

			public IEditManager EditManager
			{
				get
				{
					return GetPropertySource().EditManager;
				}
			}

			public TSUtil.ISelectedObjects SelectedObjects
			{
				get
				{
					return GetPropertySource().SelectedObjects;
				}
			}

			public ModifyingMethodInvoker<TSelectedObject>
				GetModifyingMethodInvoker<TSelectedObject>
				(IModifyingMethodSpecifier<TSelectedObject>
				methodSpecifier)
			{
				return GetPropertySource().GetModifyingMethodInvoker<TSelectedObject>(methodSpecifier);
			}

			public ModifyingMethodInvoker GetModifyingMethodInvoker(IModifyingMethodSpecifier methodSpecifier)
			{
				return GetPropertySource().GetModifyingMethodInvoker(methodSpecifier);
			}

			public NonModifyingMethodInvoker GetNonModifyingMethodInvoker(INonModifyingMethodSpecifier methodSpecifier)
			{
				return GetPropertySource().GetNonModifyingMethodInvoker(methodSpecifier);
			}

			public IPropertyValueAccessor GetPropertyAccessor(IPropertySpecifier propertySpecifier)
			{
				return GetPropertySource().GetPropertyAccessor(propertySpecifier);
			}

			public IPropertyObjectAccessor GetPropertyObjectAccessor(string propertyLookupString)
			{
				return GetPropertySource().GetPropertyObjectAccessor(propertyLookupString);
			}
			#endregion
		}

		/// <summary>
		/// Invoked once per selected step with arguments [ordered index list, isDown]. Each element
		/// is deleted and set again at the neighbouring offset. Moving up walks the list from the
		/// front and moving down walks it from the back, so an element already moved never sits at
		/// an index still to be processed.
		/// </summary>
		private class MoveParameterMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
		{
			string mArrayPath;
			public MoveParameterMethodSpecifier(string arrayPath) : base()
			{
				mArrayPath = arrayPath;
			}

			public bool Invoke(int index, PropertyObject stepObject, ref Object invokeData, object[] arguments)
			{
				IList<int> indices = (IList<int>)arguments[0];
				bool isDown = (bool)arguments[1];
				PropertyObject parametersArray = stepObject.GetPropertyObject(mArrayPath, 0);
				int cNumElements = indices.Count;
				// Since we are counting down and cNumElements is decremented, we need to copy its value.
				// To avoid errors due to modifying the parameters array while it is being read from,
				// we need to iterate through the indices in an order such that all of the elements already moved
				// are not in the sequence of indicies to move. This has to do with the fact that the indices passed in are pre-
				//sorted and we get unwanted behavior if part of the list of elements already moved are in the list to be moved next.
				for (int i = 0; i < indices.Count; i++)
				{
					cNumElements--;
					// Example: moving [1, 2] down in 4 elements first moves element 2 to 3 and
					// then element 1 to 2, so the two keep their relative order.
					int iElement = isDown ? indices[cNumElements] : indices[i];
					int iNewOffset = isDown ? iElement + 1 : iElement - 1;
					PropertyObject paramPropObj = parametersArray.GetPropertyObjectByOffset(iElement, 0);
					parametersArray.DeleteElements(iElement, 1, 0);
					parametersArray.SetPropertyObjectByOffset(iNewOffset, 1, paramPropObj);
				}
				return true;
			}
		}

		/// <summary>
		/// Invoked per step with the ordered list of selected indices. Deleting from the start
		/// shifts later elements down, so the i-th index is reduced by i. Example: [1, 3] deletes
		/// element 1 and then element 3 - 1 = 2. Indices that fall out of range are skipped, and
		/// each removed session parameter lowers the step's session count first.
		/// </summary>
		private class RemoveParameterMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
		{
			string mArrayPath;
			public RemoveParameterMethodSpecifier(string arrayPath)
				: base()
			{
				mArrayPath = arrayPath;
			}

			public bool Invoke(int index, PropertyObject stepObject, ref Object invokeData, object[] arguments)
			{
				IList<int> indices = (IList<int>)arguments[0];

				PropertyObject parametersArray = stepObject.GetPropertyObject(mArrayPath, 0);
				for (int i = 0; i < indices.Count; i++)
				{
					int iElement = indices[i];
					iElement -= i;
					int cNumParams = parametersArray.GetNumElements();
					if (iElement >= 0 && iElement < cNumParams)
					{
						if (parametersArray.GetPropertyObjectByOffset(iElement, 0).GetValString("Specification", 0) == "Session")
							ParameterSpecificationSpecifier.ModifySessionCount(stepObject, false);
						parametersArray.DeleteElements(iElement, 1, 0);
					}
				}
				return true;
			}
		}

		/// <summary>
		/// Argument 0 is the selected row, or -1. A selected row in range is cloned; a non-session
		/// clone is renamed to be unique, while a session clone keeps its name and raises the
		/// session count on its grandparent step. Otherwise a fresh parameter is created. Either
		/// way the new element is appended at the current end of the array.
		/// </summary>
		private class InsertParameterMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
		{
			string mArrayPath;
		    private readonly SweepLoopParametersUserControl mControl;

			private Engine Engine
			{
			    get { return mControl.Engine; }
			}

			public InsertParameterMethodSpecifier(string arrayPath, SweepLoopParametersUserControl control) : base()
			{
				mArrayPath = arrayPath;	
			    mControl = control;
			}

			public bool Invoke(int index, PropertyObject stepObject, ref Object invokeData, object[] arguments)
			{
				int selectedParameterIndex = (int)arguments[0];
				PropertyObject parametersArray = stepObject.GetPropertyObject(mArrayPath, 0);
				int cNumElements = parametersArray.GetNumElements();
				PropertyObject newParam;
				if (selectedParameterIndex >= 0 && selectedParameterIndex < cNumElements)
				{
					PropertyObject paramPropObj = parametersArray.GetPropertyObjectByOffset(selectedParameterIndex, 0);
					//Need to record whether Creating a new session step in case user changes it back to an expression step
					newParam = paramPropObj.Clone("", 671088640);
					if (newParam.GetValString("Specification", 0) != "Session")
						newParam.Name = MiscUtil.UnquifyNameInArray(parametersArray, newParam.Name);
					else
						ParameterSpecificationSpecifier.ModifySessionCount(paramPropObj.Parent.Parent, true);
				}
				else
				{
					newParam = mControl.CreateNewParameter(parametersArray);
				}
				parametersArray.SetPropertyObjectByOffset(cNumElements, 1, newParam);
				return true;
			}
		}

		/// <summary>
		/// Opens the generate dialog modally over the control for the step. Any result other than
		/// Cancel counts as a change, and the step's state is captured beforehand for undo.
		/// </summary>
		private class GenerateParamterValuesMethodSpecifier : StepMethodSpecifierWithRedoState, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
		{
			string mArrayPath;
            private readonly SweepLoopParametersUserControl mControl;

            private Engine Engine
            {
                get { return mControl.Engine; }
            }

			public GenerateParamterValuesMethodSpecifier(string arrayPath, SweepLoopParametersUserControl control) : base()
			{
				mArrayPath = arrayPath;
			    mControl = control;
			}

			public bool Invoke(int index, PropertyObject stepObject, ref Object invokeData, object[] arguments)
			{
				using (SweepLoopGenerateParameterValuesDialog dialog = new SweepLoopGenerateParameterValuesDialog(mControl, stepObject))
				{
					return !(dialog.ShowDialog(mControl) == DialogResult.Cancel);
				}
			}

			public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
			{
				return new UndoState(this, stepObject);
			}
		}

		//Used to set the sweep settings text and rules
		private class SweepSettingsPropertySpecifier : ReadOnlyPropertySpecifier
		{
			/// <summary>
			/// The base class stores the control as mControl; this recovers the concrete type for
			/// evaluation helpers.
			/// </summary>
			private SweepLoopParametersUserControl ParametersUserControl => mControl as SweepLoopParametersUserControl;

			public SweepSettingsPropertySpecifier(SweepLoopParametersUserControl control) : base(control)
			{ }

			/// <summary>
			/// Appends values while the strategy has more and the text is under 80 characters. If
			/// values remain, ", ... " follows, and for a finite sweep the last value is added.
			/// Example: Count 100 with 10 values shown skips 100 - 11 = 89, and the value read next
			/// is appended as the last. Finite sweeps end with "} [Count]"; an infinite sweep gets
			/// no closing brace and no count.
			/// </summary>
			private string BuildSettingsSentence(SweepParameterStrategy strategy)
			{
				//Limit the sentence to roughly one line so that long or infinite sweeps are not listed in full
				int iMaxSize = 80;
				StringBuilder sb = new StringBuilder(iMaxSize);
				sb.Append("{");
				ulong uCount = 0;
				bool isFirst = true;
				while (!strategy.IsDone && (sb.Length < iMaxSize ))
				{
					if (!isFirst)
						sb.Append(", ");
					PropertyObject sweepValueElement = null;
					strategy.GetCurrentValue(ref sweepValueElement);
					// The format option passed here is used for every value shown in the settings
					// column.
					sb.Append(sweepValueElement.GetValString("", 197112));
					strategy.Increment();
					isFirst = false;
					++uCount;
				}
				if (!strategy.IsDone)
				{
					sb.Append(", ... ");
					if (!strategy.IsInfinite)
					{
						strategy.Skip(strategy.Count - (uCount + 1));
						PropertyObject lastObj = null;
						strategy.GetCurrentValue(ref lastObj);
						sb.Append(lastObj.GetValString("", 197112));
					}
				}
				if (!strategy.IsInfinite)
				{
					sb.Append("}" + " [" + strategy.Count.ToString() + "]");
				}
				return sb.ToString();
			}
			/// <summary>
			/// Starts from CANNOT_EVALUATE with a forced row height, and only the cases that
			/// succeed replace the text or clear the flag. The permute flag is read from the
			/// parameter's grandparent, the step.
			/// </summary>
			public override object GetValue(object sweepParameter)
			{
				PropertyObject parameterObj = sweepParameter as PropertyObject;
				string strategyOption = parameterObj.GetValString("ParameterStrategy", 0);
				// Permute changes which results count as errors below: an unbounded sweep, or a
				// stream parameter.
				bool isPermute = parameterObj.Parent.Parent.GetValBoolean(STEP_PROP_PERMUTE, 0);
				
				bool isForcedRowHeight = true;
				string settingsText = Translator.Translate("CANNOT_EVALUATE");

				SweepParameterStrategy sweepStrategy = null;
				try
				{
					switch (strategyOption)
					{
						// The row height is unforced before evaluating, so an evaluation that
						// returns null still keeps the CANNOT_EVALUATE text on a normal-height
						// row.
						case "UseExistingValue":
							isForcedRowHeight = false;
							PropertyObject parameterValue = ParametersUserControl.EvaluateExpressionProperty(parameterObj, "ExpressionSettings.ValueExpr", SweepLoopUtilities.GetSupportedParameterTypes(Engine), 0, false);
							if (parameterValue == null)
								break;
							settingsText = parameterValue.GetValString("", 197112);
							break;

						// Here the height is unforced only after the value evaluates.
						case "Constant":
							PropertyObject constantValueObj = ParametersUserControl.EvaluateExpressionProperty(parameterObj, "ConstantExpr", SweepLoopUtilities.GetSupportedParameterTypes(Engine), 0, false);
							if (constantValueObj == null)
								break;
							isForcedRowHeight = false;
							settingsText = constantValueObj.GetValString(
								"",
								197112);
							break;

						// The array expression must evaluate to an allowed array representation;
						// the summary is then built from an array strategy over it.
						case "Array":
							EvaluationTypes arrayExpressionTypes = Engine.NewEvaluationTypes(1472);
							arrayExpressionTypes.AllowedArrayRepresentations = SweepParametersControl.SupportedParameterRepresentations;
							PropertyObject arrayObj = ParametersUserControl.EvaluateExpressionProperty(parameterObj, "ArrayExpr", arrayExpressionTypes, 0, false);
							if (arrayObj == null)
								break;
							sweepStrategy = Engine.Utility.NewArraySweepParameterStrategy(arrayObj, string.Empty);
							break;

						// The representation of the start value picks the typed strategy, and step
						// and stop are evaluated with the matching typed helper. A representation
						// other than the three listed leaves sweepStrategy null, so the text stays
						// CANNOT_EVALUATE.
						case "StartStopStep":
							ParameterStepOperationCellBinder.ScaleType scaleType = ParameterStepOperationCellBinder.ConvertOpStringToScaleType(parameterObj.GetValString("ParameterStepOperation", 0));
							EvaluationTypes startExpressionTypes = Engine.NewEvaluationTypes(2);
							startExpressionTypes.AllowedRepresentations = SweepParametersControl.SupportedParameterRepresentations; 
							PropertyObject startValue = ParametersUserControl.EvaluateExpressionProperty(parameterObj, "StartExpr", startExpressionTypes, 0, false);
							switch (startValue.Type.Representation)
							{
								case PropertyRepresentations.DoubleFloat:
									double startDoubleValue = startValue.GetValNumber("", 0);
									double stepDoubleValue = ParametersUserControl.EvaluateExpressionProperty_Number(parameterObj, "StepExpr");
									double stopDoubleValue = ParametersUserControl.EvaluateExpressionProperty_Number(parameterObj, "StopExpr");
									sweepStrategy = Engine.Utility.NewStartStopStepSweepParameterStrategy(startDoubleValue,
											stopDoubleValue, stepDoubleValue, (int) scaleType);
									break;

								case PropertyRepresentations.SignedInteger:
									Int64 startInt64Value = startValue.GetValInteger64("", 0);
									Int64 stepInt64Value = ParametersUserControl.EvaluateExpressionProperty_Int64(parameterObj, "StepExpr");
									Int64 stopInt64Value = ParametersUserControl.EvaluateExpressionProperty_Int64(parameterObj, "StopExpr");
									sweepStrategy = Engine.Utility.NewStartStopStepSweepParameterStrategyInt64(startInt64Value,
											stopInt64Value, stepInt64Value, (int) scaleType);
									break;

								case PropertyRepresentations.UnsignedInteger:
									UInt64 startUInt64Value = startValue.GetValUnsignedInteger64("", 0);
									UInt64 stepUInt64Value = ParametersUserControl.EvaluateExpressionProperty_UInt64(parameterObj, "StepExpr");
									UInt64 stopUInt64Value = ParametersUserControl.EvaluateExpressionProperty_UInt64(parameterObj, "StopExpr");
									sweepStrategy = Engine.Utility.NewStartStopStepSweepParameterStrategyUInt64(startUInt64Value,
											stopUInt64Value, stepUInt64Value, (int) scaleType);
									break;
							}
							break;

						// The point count is evaluated first. If it fails, the note is appended
						// and the exception is rethrown to the outer catch, which appends its
						// message as well.
						case "StartStopNumPoints":
							ParameterStepOperationCellBinder.ScaleType scaleTypeNumPts = ParameterStepOperationCellBinder.ConvertOpStringToScaleType(parameterObj.GetValString("ParameterStepOperation", 0));
							UInt64 numPoints;
							try
							{
								numPoints = MathUtil.CheckedCoerceToUlong(ParametersUserControl.EvaluateExpressionProperty(parameterObj, "SweepPointsExpr"));
							}
							catch (Exception)
							{
								settingsText += " ";
								settingsText += Translator.Translate("ERROR_EVALUATING_NUM_POINTS");
								throw;
							}

							EvaluationTypes startStopExpTypes = Engine.NewEvaluationTypes(2);
							startStopExpTypes.AllowedRepresentations = SweepParametersControl.SupportedParameterRepresentations;
							PropertyObject startStopValue = ParametersUserControl.EvaluateExpressionProperty(parameterObj, "StartExpr", startStopExpTypes, 0, false);
							switch (startStopValue.Type.Representation)
							{
								case PropertyRepresentations.DoubleFloat:
									double startDoubleValue = startStopValue.GetValNumber("", 0);
									double stopDoubleValue = ParametersUserControl.EvaluateExpressionProperty_Number(parameterObj, "StopExpr");
									sweepStrategy = Engine.Utility.NewStartStopNumPointsSweepParameterStrategy(startDoubleValue, stopDoubleValue, numPoints,
										(int) scaleTypeNumPts);
									break;

								case PropertyRepresentations.SignedInteger:
									Int64 startInt64Value = startStopValue.GetValInteger64("", 0);
									Int64 stopInt64Value = ParametersUserControl.EvaluateExpressionProperty_Int64(parameterObj, "StopExpr");
									sweepStrategy = Engine.Utility.NewStartStopNumPointsSweepParameterStrategyInt64(startInt64Value, stopInt64Value, numPoints,
										(int) scaleTypeNumPts);
									break;

								case PropertyRepresentations.UnsignedInteger:
									UInt64 startUInt64Value = startStopValue.GetValUnsignedInteger64("", 0);
									UInt64 stopUInt64Value = ParametersUserControl.EvaluateExpressionProperty_UInt64(parameterObj, "StopExpr");
									sweepStrategy = Engine.Utility.NewStartStopNumPointsSweepParameterStrategyUInt64(startUInt64Value, stopUInt64Value, numPoints,
										(int) scaleTypeNumPts);
									break;
							}
							break;

						// Stream values exist only at run time. When not permuted only the input
						// field expression is validated; when permuted the row reports an error.
						case "Stream":
							if (!isPermute)
							{
								EvaluationTypes inputFieldTypes = Engine.NewEvaluationTypes(6);
								ParametersUserControl.EvaluateExpressionProperty(parameterObj, "InputFieldExpr", inputFieldTypes, 0, false);
								isForcedRowHeight = false;
								settingsText = Translator.Translate("READ_FROM_STREAM_AT_EXECUTION_TIME");
							}
							else
							{
								settingsText = Translator.Translate("ERROR_PERMUTED_STREAM_PARAMETER");
							}
							break;
					}
					// A strategy replaces the text with its value sentence. A permuted unbounded
					// sweep is flagged. Otherwise a finite, non-permuted sweep whose count differs
					// from the total iterations text is flagged. Example: a total of "5" with a
					// 3-element array adds ERROR_TOO_MANY_VALUES. Text that does not parse as
					// ulong skips the check.
					if (sweepStrategy != null)
					{
						settingsText = BuildSettingsSentence(sweepStrategy);
						isForcedRowHeight = false;
						if (isPermute && sweepStrategy.IsInfinite)
						{
							isForcedRowHeight = true;
							settingsText += " ";
							settingsText += Translator.Translate("ERROR_UNBOUNDED_PERMUTED_PARAMETER");
						}
						else
						{
							ulong totalSteps;
							if (!isPermute && !sweepStrategy.IsInfinite && ulong.TryParse(ParametersUserControl.GetTotalIterationsText(), out totalSteps))
							{
								if (sweepStrategy.Count != totalSteps)
								{
									isForcedRowHeight = true;
									settingsText += " ";
									settingsText += Translator.Translate("ERROR_TOO_MANY_VALUES");
								}
							}
						}
					}
				}
				catch (Exception ex)
				{
					settingsText += " ";
					settingsText += ex.Message;
				}

				//Error out since the user selected a session but it is not configured correctly
				if (parameterObj.GetValString("Specification", 0) == "Session")
				{
					string sessionVariableExpression = parameterObj.GetValString("SessionSettings.SessionVariable", 0);
					if (MiscUtil.IsEmpty(sessionVariableExpression))
					{
						settingsText = Translator.Translate("SELECT_SESSION_ERROR");
					}
					// The session is matched by ID against the variable expression; when no
					// session matches, the text from above is kept.
					SessionData sessionData = ParametersUserControl.SweepSessionManager.GetSessions(ParametersUserControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext.Sequence).Find(delegate(SessionData item) { return item.ID == sessionVariableExpression; });
					if (sessionData != null)
					{
						string instrumentType = sessionData.InstrumentType;
						string modelName = sessionData.ModelName;
						int sweepableAttributesCount = sessionData.SweepableAttributes.Count;
						if (IOConfigFrameworkUtil.IsIOSessionVarNotConfigured(sessionData.IsAutoCreated, sweepableAttributesCount, modelName, instrumentType))
						{
							settingsText = Translator.Translate("SELECT_SESSION_NOT_CONFIGURED_ERROR");
						}
					}
				}
				// The flag tells the embellished binder whether to force the row's height.
				return new EmbellishedTextBoxPropertyPanelCellBinder.SettingsValue(settingsText, isForcedRowHeight);
			}
		}

		/// <summary>
		/// Edits the value expression for expression rows and narrows the accepted types to those
		/// of the selected parameters' current values.
		/// </summary>
		private class ParameterValueExprCellBinder : BasicExprCellBinder
		{
			private SweepLoopParametersUserControl mParentPanel;
			private const string SessionValueToolTip = "SELECT_SESSION";
			private const int mValidEvalTypes = 131079;
			private static readonly PropertyRepresentations[] mAllowedRepresentations = new PropertyRepresentations[] { PropertyRepresentations.DoubleFloat, PropertyRepresentations.SignedInteger, PropertyRepresentations.UnsignedInteger, PropertyRepresentations.None };

            public ParameterValueExprCellBinder(SweepLoopParametersUserControl panel, ParameterValueExprPropertySpecifer propertySpecifier, string commandDescription)
                : base(propertySpecifier, commandDescription, mValidEvalTypes, mAllowedRepresentations, false, panel)
			{
				mParentPanel = panel;
				HighlightNonDefaultValues = false;
			}
			/// <summary>
			/// Each selected parameter's strategy selects the expression that carries its value,
			/// which is evaluated with errors ignored. Any strategy without one, a failed
			/// evaluation or two differing types drops the narrowing, leaving the base arguments
			/// with array representations cleared. A common array type narrows to its element type,
			/// enums are restricted by type name and other types by value-type flags, plus the one
			/// representation.
			/// </summary>
			protected override void OnGetEvaluationArgs(GetEvaluationArgsEventArgs e)
			{
				base.OnGetEvaluationArgs(e);
				e.EvaluationArgs.ValidEvaluationTypes.AllowedArrayRepresentations = null;
				PropertyObjectType paramaterType = null;
				foreach (PropertyObject param in e.PropertySource.SelectedObjects)
				{
					//If there are multiple parameters, find the common type. If there is no common type, clean up ExprTextBox properties
					//so the user is free to enter whatever expression they want.
					string parameterStrategy = param.GetValString("ParameterStrategy", 0);
					string paramExpr = null;
					switch (parameterStrategy)
					{
						case "Constant":
							paramExpr = "ConstantExpr";
							break;

						case "Array":
							paramExpr = "ArrayExpr";
							break;

						case "StartStopStep":
						case "StartStopNumPoints":
							paramExpr = "StartExpr";
							break;

						//No Value to show so don't show type info
						case "UseExistingValue":
						case "Stream":
						default:
							break;
					}
					if(paramExpr == null)
					{
						paramaterType = null;
						break;
					}
					// Passing true turns evaluation errors into null, which ends the search for a
					// common type instead of throwing out of the editor.
					PropertyObject parameterExprResult = mParentPanel.EvaluateExpressionProperty(param, paramExpr, null, 2, true);
					if(parameterExprResult == null)
					{
						paramaterType = null;
						break;
					}
					if(paramaterType == null)
					{
						paramaterType = parameterExprResult.Type;
					}
					else
					{
						if(!paramaterType.IsEqualTo(parameterExprResult.Type, 0))
						{
							paramaterType = null;
							break;
						}
					}	
				}
				if (paramaterType != null)
				{
					if (paramaterType.ValueType == PropertyValueTypes.PropValType_Array)
						paramaterType = paramaterType.ElementType;
					if(SweepLoopParametersUserControl.IsSupportedParameterType(paramaterType))
					{
						if(paramaterType.ValueType == PropertyValueTypes.PropValType_Enum)
						{
							e.EvaluationArgs.ValidEvaluationTypes = Panel.Engine.NewEvaluationTypes(32);
							e.EvaluationArgs.ValidEvaluationTypes.NamedTypes = new string[] { paramaterType.TypeName };
						}
						else
						{
							int propValTypeToPropValTypeFlags = MiscUtil.PropValTypeToPropValTypeFlags(paramaterType.ValueType, false);
							e.EvaluationArgs.ValidEvaluationTypes = Panel.Engine.NewEvaluationTypes(propValTypeToPropValTypeFlags);
						}
						e.EvaluationArgs.ValidEvaluationTypes.AllowedRepresentations = new PropertyRepresentations[] { paramaterType.Representation };
					}
				}
                // For session rows the value is not an expression, so error checking is turned
                // off.
                if (mParentPanel.IsSession(e.PropertySource))
                {
                    e.EvaluationArgs.ErrorCheck = NationalInstruments.TestStand.Interop.UI.ErrorCheck.ErrorCheck_None;
                }
            }
		    /// <summary>
		    /// Before the base handles the check-expression button, the text box is reconfigured
		    /// from freshly computed evaluation arguments, so the check uses the same types as the
		    /// editor.
		    /// </summary>
		    protected override void OnButtonClick(PropertyPanelCellButton button, DragonNet.InputWindow inputWindow, IPropertySource propertySource, DragonNet.Data rowData, Point mousePosition)
			{
				if (IsCheckExprButton(button.ButtonId, propertySource))
				{
					TSExprTextBox exprTextBox = inputWindow.ActiveControl as TSExprTextBox;
					GetEvaluationArgsEventArgs getEvalArgs = new GetEvaluationArgsEventArgs(propertySource, new ExpressionEvaluationArgs(ExprTextBoxProperties.EvaluationArgs));
					OnGetEvaluationArgs(getEvalArgs);
					exprTextBox.AllowEmpty = getEvalArgs.EvaluationArgs.AllowEmpty;
					exprTextBox.ErrorCheck = getEvalArgs.EvaluationArgs.ErrorCheck;
					exprTextBox.SetValidEvaluationTypes(getEvalArgs.EvaluationArgs.ValidEvaluationTypes);
                }
                base.OnButtonClick(button, inputWindow, propertySource, rowData, mousePosition);
			}
		}

		/// <summary>
		/// Makes every grid row a SweepParameterRowData so that the value column can pick its
		/// binder row by row.
		/// </summary>
		private class SweepParameterRootData : PropertyArrayRootData
		{
			private SweepLoopParametersUserControl mPanel;
            public SweepParameterRootData(SweepLoopParametersUserControl panel, PropertyArrayPropertyPanelManager propertyPanelManager): base(propertyPanelManager)
			{
				mPanel = panel;
			}

			/// <summary>
			/// Each row keeps a reference to this control for the IsSession test.
			/// </summary>
			protected override DragonNet.Data CreateRowData(IPropertyObjectAccessor rowAccessor)
			{
				return new SweepParameterRowData(mPanel, rowAccessor, this);
			}
		}

		private class SweepParameterRowData : PropertyArrayRowData
		{
			private SweepLoopParametersUserControl mPanel;
			public SweepParameterRowData(SweepLoopParametersUserControl panel, IPropertyObjectAccessor rowPropertySource, DragonNet.Data parentData)
				: base(rowPropertySource, parentData)
			{
				mPanel = panel;
			}
			/// <summary>
			/// Only the value column is remapped, to id 7 or 8, the ids registered in Initialize;
			/// all other ids pass through unchanged.
			/// </summary>
			protected override PropertyPanelCell GetPropertyCellBinder(int columnID)
			{
				//The cell to show in the Value column depends on whether this specific parameter value uses a Session
				if (columnID == (int)ColumnIds.kValue)
					columnID = mPanel.IsSession(PropertySource) ? (int) ColumnIds.kValue_Session : (int) ColumnIds.kValue_Expression;
				return base.GetPropertyCellBinder(columnID);
			}
		}
		#endregion
	}
}
