/*
 * Sets up and runs the parameter grid of a parametric sweep step's settings panel. Initialize is
 * the entry point: it builds toolbar buttons, the error summary, grid header columns and one cell
 * binder per column, hands those binders to a PropertyArrayPropertyPanelManager, then wires grid
 * events. Static helpers convert between stored specification constants ("64-bit floating point",
 * "Session", "Path" and so on) and the translated display names kept in
 * ParameterDataTypesDisplayStrings. Those display names are static and are filled by Initialize,
 * so the conversion helpers depend on it having run. Row selection drives the right-hand split
 * panel, which shows either the configuration control or a "multiple selected" label.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public partial class ParametricSweepParametersUserControl : SweepParametersControl, ISupportsFindLocation, ISupportsGotoChild
    {
        #region Override Methods
        public override void Initialize(StepSettingsPanel stepSettingsPanel)
        {
            // Runs before any of this control's own setup.
            base.Initialize(stepSettingsPanel);
            InitializeAddParameterDropDownButton();
            InitializeButton(mRemoveParameterButton, "delete.ico", null);
            InitializeButton(mMoveUpParameterButton, "ArrowUp.ico", null);
            InitializeButton(mMoveDownParameterButton, "ArrowDown.ico", null);
            InitializeButton(mMoveLeftParameterButton, "ArrowLeft.ico", null);
            InitializeButton(mMoveRightParameterButton, "ArrowRight.ico", null);
            InitializeButton(mGenerateTestVectorsButton, "NI_SequenceEditor\\StepSettings\\TestVectorsTable.ico", null);
            InitializeButton(mEnableAllTestVectorsButton, "NI_SequenceEditor\\StepSettings\\EnableTestVectors.ico", this.Translator.Translate("ENABLE_ALL_TEST_VECTORS_COMMAND"));
            // Gives the enable-all button a themed background after InitializeButton has set up
            // its image and text.
            this.mEnableAllTestVectorsButton.BackColor = UITheme.InformationLightColor;
            
            InitializeErrorSummary();

            this.mDynamicAndStreamImagePictureBox.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\DynamicParameter.ico"];
            this.mNumberOfLoopsLabelToolTip.SetToolTip(this.mDynamicAndStreamImagePictureBox, this.Translator.Translate(DYNAMIC_PARAMETERS_TOOLTIP));

            // The handler wired here has an empty body, so resizing the grid does nothing extra.
            mSweepParametersPropertyPanelControl.Resize += new EventHandler(SweepParametersPropertyPanelControl_Resize);
            // -1 records that no grid row selection has been saved yet.
            mSweepParametersPropertyPanelControl.SavedSelectedRowIndex = -1;
            mMovementManager = new MovementManager(this);
            // The move, remove and insert specifiers all act on the array at
            // Parameters_LookupString. The enable-all specifier instead targets
            // ParameterEnabledTestVectors_LookupString.
            mMoveLeftRightParameterMethodSpecifier = new MoveLeftRightParameterMethodSpecifier(Parameters_LookupString, this);
            mMoveUpDownParameterMethodSpecifier = new MoveUpDownParameterMethodSpecifier(Parameters_LookupString, this);
            mRemoveParameterMethodSpecifier = new RemoveParameterMethodSpecifier(Parameters_LookupString, this);
            mInsertParameterMethodSpecier = new InsertParameterMethodSpecifier(Parameters_LookupString, this);
            mEnableAllTestVectorsMethodSpecifier = new EnableAllTestVectorsMethodSpecifier(ParameterEnabledTestVectors_LookupString);
            // The manager wraps the grid. It gets its column binders in the second column loop
            // below, and its RootData and ArrayLookupString after that loop.
            mParametersPanelManager = new PropertyArrayPropertyPanelManager(mSweepParametersPropertyPanelControl);
            // Must run before InitializeDataTypeItems. The menu items take their text and names
            // from the translated strings set here.
            InitializeDataTypeString();

            PropertyPanelControl.HeaderImageList = TSImages.ImageList;

            mSweepParametersPropertyPanelControl.ItemDrag += new ItemDragEventHandler(mPropertyControl_ItemDrag);

            mSweepParametersPropertyPanelControl.Initialize(this,
                mParametersPanelManager, Parameters_LookupString, this.Translator.Translate("DRAG_PARAMETERS_COMMAND"), DRAG_OBJECT_FORMAT);

            // DataType string
            mDataTypeItems = new ArrayList();
            // Fills mDataTypeItems before the specification binder is built further down. That
            // binder is given this same list, so it receives the finished menu.
            InitializeDataTypeItems();

            // Adds one header column per ColumnIds value from kFirstColumn up to but not including
            // kNumColumns, in enum order. Reading Columns[(int)column] right after each Add
            // depends on that order.
            for (ColumnIds column = ColumnIds.kFirstColumn; column < ColumnIds.kNumColumns; column++)
            {
                mSweepParametersPropertyPanelControl.Columns.Add(GetColumnName(column), GetDefaultColumnWidth(column), true, (int)column);
                DragonNet.HeaderManager.Column columnManager = mSweepParametersPropertyPanelControl.Columns[(int)column];

                int imageIndex = GetColumnImageIndex(column);

                // A GetColumnImageIndex result of -1 means the header has no image, so ImageIndex
                // keeps its default.
                if (imageIndex != -1)
                {
                    columnManager.ImageIndex = imageIndex;
                }
                // Only the Level and Log headers are centered; all others keep the default
                // alignment.
                columnManager.CenterHeaderContent = column == ColumnIds.kLevel || column == ColumnIds.kLog;
                columnManager.ToolTipText = GetColumnToolTip(column);
            }
            // Row selection is taken from the Name column.
            mSweepParametersPropertyPanelControl.SelectionColumnID = (int)ColumnIds.kName;

            mSweepParameterEnabledPropertySpecifier = new ParametricSweepEnabledPropertySpecifier(this);

            mEnabledCellBinder = new CheckBoxPropertyPanelCellBinder(mSweepParameterEnabledPropertySpecifier, this.Translator.Translate("EDIT_PARAMETER_ENABLE"));
            mEnabledCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(EnabledCellBinder_ControlCreated);

            mSweepParameterLevelPropertySpecifier = new ParametricSweepLevelPropertySpecifier(this);
            // The null third argument means no stored value is committed. The level cell is shown
            // as a read-only label.
            mLevelCellBinder = new ParametricSweepLevelCellBinder(this, mSweepParameterLevelPropertySpecifier, null /* Do not commit any stored valued */);
            mLevelCellBinder.TextBoxProperties.IsLabel = true;
            mLevelCellBinder.HighlightNonDefaultValues = false;

            mSweepParameterNamePropertySpecifier = PropertyObjectCollectionBase.GetPropertySpecifier("", PropertyObjectElements.ValueExpression);

            mNameCellBinder = new ParametricSweepNameCellBinder(this, mSweepParameterNamePropertySpecifier, this.Translator.Translate("EDIT_PARAMETER_NAME"));
            mNameCellBinder.TextBoxProperties.IsLabel = false;
            mNameCellBinder.HighlightNonDefaultValues = false;
            // A second click on an already selected name cell starts editing. An empty name is
            // treated as unspecified and is shown as the translated error text in the error
            // foreground color.
            mNameCellBinder.TextBoxProperties.EditorArgs.bSecondClickEdit = true;
            mNameCellBinder.TextBoxProperties.UnspecifiedValue = string.Empty;
            mNameCellBinder.TextBoxProperties.UnspecifiedValueText = this.Translator.Translate("ERROR_NAME_CANNOT_BE_EMPTY");
            mNameCellBinder.TextBoxProperties.UnspecifiedValueTextForegroundColor = UITheme.ErrorTextForegroundColor;

            mSweepParameterSpecificationPropertySpecifier = new ParametricSweepSpecificationPropertySpecifier(this);
            mSpecificationCellBinder = new SweepLoopParameterDataTypeDropDownCellBinder(this, mSweepParameterSpecificationPropertySpecifier, this.Translator, mDataTypeItems);

            mSweepParameterLogPropertySpecifier = new ParameterLogPropertySpecifier(mSweepParameterConfigurationControl);
            mLogCellBinder = new ParameterLogCellBinder(mSweepParameterLogPropertySpecifier, this.Translator);

            mSweepParameterValueExprPropertySpecifier = new ParametricSweepParameterValueExprPropertySpecifer(this);
            mValueExprCellBinder = new ParametricSweepValueExprCellBinder(this, mSweepParameterValueExprPropertySpecifier, this.Translator.Translate("EDIT_PARAMETER_VALUE"));

            mSweepParameterSessionPropertySpecifier = new ParametricSweepSessionPropertySpecifier(this);
            mSessionCellBinderCellBinder = new ParametericSweepSessionCellBinder(this, mSweepParameterSessionPropertySpecifier, this.Translator.Translate("EDIT_PARAMETER_SESSION"));
            mSessionCellBinderCellBinder.HighlightNonDefaultValues = false;

            mSweepRangePropertySpecifier = new ParametricSweepSettingsPropertySpecifier(this);
            mSweepRangeCellBinder = new ParametricSweepRangeCellBinder(this, mSweepRangePropertySpecifier);
            mSweepRangeCellBinder.TextBoxProperties.IsLabel = true;
            mSweepRangeCellBinder.HighlightNonDefaultValues = false;

            // Gives the manager one binder per column in the same order as the headers. The single
            // header column kValue is the exception: it gets two manager entries instead,
            // kValueSession and kValueExpression, each with its own binder.
            for (ColumnIds column = ColumnIds.kFirstColumn; column < ColumnIds.kNumColumns; column++)
            {
                if (column != ColumnIds.kValue)
                {
                    mParametersPanelManager.AddColumn(column, GetCellBinder(column));
                }
                else
                {
                    mParametersPanelManager.AddColumn(ColumnIds.kValueSession, GetCellBinder(ColumnIds.kValueSession));
                    mParametersPanelManager.AddColumn(ColumnIds.kValueExpression, GetCellBinder(ColumnIds.kValueExpression));
                }
            }

            // The root data and the array lookup string are set only after all columns are
            // registered. The configuration control then receives the same manager, so both views
            // work on one Parameters array.
            mParametersPanelManager.RootData = new SweepParameterRootData(this, mParametersPanelManager);
            mParametersPanelManager.ArrayLookupString = Parameters_LookupString;
            mSweepParameterConfigurationControl.Initialize(this, new SweepParametersPropertySource(this.StepSettingsPanel, mSweepParametersPropertyPanelControl), mParametersPanelManager);

            mSweepParametersPropertyPanelControl.SelectedRowChanged += new SelectionChangeEventHandler(mSweepParametersPropertyPanelControl_SelectedRowChanged);
            // SelectedRowChanging trims stale selected indices before SelectedRowChanged reads the
            // selection to rebuild the right panel.
            mSweepParametersPropertyPanelControl.SelectedRowChanging += new SelectionChangeEventHandler(mSweepParametersPropertyPanelControl_SelectedRowChanging);

            mSweepParametersPropertyPanelControl.DoubleClick += new EventHandler(mSweepParametersPropertyPanelControl_DoubleClick);

            // Links the remove button to the grid as its delete button.
            mSweepParametersPropertyPanelControl.DeleteButton = mRemoveParameterButton;

            // Runs only after every header column exists, because the resize code indexes Columns
            // by ColumnIds.
            ResizeColumns();

            this.mNumberOfLoopsLabelToolTip.SetToolTip(this.mNumberOfLoopsLabel, this.Translator.Translate(TOTAL_NUMBER_OF_LOOPS_TOOL_TIP));
            // This label text is replaced on the first row change by
            // UpdateRightPanelControlIfRequired.
            this.mMultipleParameterOfDifferentTypeLabel.Text = this.Translator.Translate("PARAMETERS_OF_DIFFERENT_TYPE_SELECTED", "SWEEP_LOOP_STEP_TYPE");

            // sequence editor/sequence adapter specific
            if (!MiscUtil.IsSequenceEditor())
            {
                // Outside the sequence editor, the test-vector button is disabled.
                DisableTestVectorButton = true;
            }
           
        }
        
        /// <summary>
        /// The summary starts hidden with empty counts. A click or double-click on the panel, or on
        /// any child present now, goes to the same SummaryErrorHandler method. Hover and leave
        /// handlers are attached only to the children, not to the panel itself.
        /// </summary>
        private void InitializeErrorSummary()
        {
            mErrorsImage.Image = TSImages.ImageList.Images["Error.ico"];
            mWarningsImage.Image = TSImages.ImageList.Images["Warning.ico"];
            mErrorCountLabel.Text = String.Empty;
            mWarningsCountLabel.Text = String.Empty;
            mErrorPanel.Visible = false;

            mSummaryErrorHandler = new SummaryErrorHandler(this);
            mErrorPanel.Click += new System.EventHandler(mSummaryErrorHandler.ErrorPanel_Click);
            mErrorPanel.DoubleClick += new System.EventHandler(mSummaryErrorHandler.ErrorPanel_Click);

            foreach (Control control in mErrorPanel.Controls)
            {
                control.Click += new System.EventHandler(mSummaryErrorHandler.ErrorPanel_Click);
                control.DoubleClick += new System.EventHandler(mSummaryErrorHandler.ErrorPanel_Click);
                control.MouseHover += new System.EventHandler(this.mErrorPanel_MouseHover);
                control.MouseLeave += new System.EventHandler(this.mErrorPanel_MouseLeave);
            }
        }
        private void mErrorPanel_MouseLeave(object sender, EventArgs e)
        {
            // Hides the tooltip shown for the child the pointer just left.
            mErrorSummaryToolTip.Hide((Control)sender);
        }

        private void mErrorPanel_MouseHover(object sender, EventArgs e)
        {
            string message = this.Translator.Translate("ERROR_SUMMARY_TOOLTIP");
            message = message.Replace("%1", mSummaryErrorHandler.ErrorCount.ToString());
            message = message.Replace("%2", mSummaryErrorHandler.WarningCount.ToString());
            // Shifts the tooltip so it lines up with the panel's left edge and sits one panel
            // height above it. For example, a child at X = 20 gives xOffset -20. The panel itself
            // gives 0.
            int xOffset = sender == mErrorPanel ? 0 : -((Control)sender).Location.X;
            mErrorSummaryToolTip.Show(message, (Control)sender, xOffset, -mErrorPanel.Height);
        }
        /// <summary>
        /// Runs for each checkbox the Enabled binder creates. It assumes the created control is a
        /// TSCheckBox and hooks its commit event.
        /// </summary>
        private void EnabledCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            TSCheckBox cb = (TSCheckBox)e.Control;
            cb.CommittedValue += new System.EventHandler(this.EnabledCheckBox_CommittedValue);
        }

        /// <summary>
        /// Enabling or disabling a parameter changes the loop count and may change errors. So this
        /// refreshes both texts, drops the cached data of the selected steps and schedules a grid
        /// refresh.
        /// </summary>
        private void EnabledCheckBox_CommittedValue(object sender, EventArgs e)
        {
            RefreshNumberOfLoopsText();
            RefreshErrorSummary();
            this.StepSettingsPanel.SelectedSteps.ClearCachedData();
            mSweepParametersPropertyPanelControl.DelayRefresh();
        }

        /// <summary>
        /// Writes static properties shared by every instance. Each call overwrites the previous
        /// values with this control's translations. The static conversion methods below compare
        /// against these values.
        /// </summary>
        private void InitializeDataTypeString()
        {
            ParameterDataTypesDisplayStrings.NumberDataType = this.Translator.Translate("NUMERIC_DATA_TYPE");
            ParameterDataTypesDisplayStrings.FloatingPointDataType = this.Translator.Translate("NUMERIC_FLOATING_POINT_DATA_TYPE");
            ParameterDataTypesDisplayStrings.SignedIntegerDataType = this.Translator.Translate("NUMERIC_SIGNED_DATA_TYPE");
            ParameterDataTypesDisplayStrings.UnsignedIntegerDataType = this.Translator.Translate("NUMERIC_UNSIGNED_DATA_TYPE");
            ParameterDataTypesDisplayStrings.StringDataType = this.Translator.Translate("STRING_DATA_TYPE");
            ParameterDataTypesDisplayStrings.BooleanDataType = this.Translator.Translate("BOOLEAN_DATA_TYPE");
            ParameterDataTypesDisplayStrings.EnumDataType = this.Translator.Translate("ENUM_DATA_TYPE");
            ParameterDataTypesDisplayStrings.IOSessionDataType = this.Translator.Translate("IO_SESSION_DATA_TYPE");
            ParameterDataTypesDisplayStrings.PathDataType = this.Translator.Translate("PATH_DATA_TYPE");
            ParameterDataTypesDisplayStrings.EnumerationItemAppend = this.Translator.Translate("ENUMERATION_ITEM_APPEND");
            ParameterDataTypesDisplayStrings.UnableToDetermineDataType = this.Translator.Translate("UNABLE_TO_DETERMINE_DATA_TYPE");
        }
        #endregion

        #region Methods

        /// <summary>
        ///  Returns the TestStand specification for the given displayed type.
        /// </summary>
        /// <param name="type">Displayed type</param>
        /// <param name="representation">Representation of value</param>
        /// <returns></returns>
        internal static string GetSpecification(string type, PropertyRepresentations representation)
        {
            // The switch maps exact display types to constants. Afterward the Contains checks
            // override the result for any type that includes "Number" or "Enumeration". For
            // example, "Number" with PropRep_I64 gives "64-bit signed integer". "Number" with
            // another representation stays empty, since "Number" has no switch case. Unmatched
            // types return an empty string. A null type throws at Contains.
            string spec = string.Empty;

            switch (type)
            {
                case "String":
                    spec = "String";
                    break;

                case "Boolean":
                    spec = "Boolean";
                    break;

                case "Path (String)":
                    spec = "Path";
                    break;

                case "NI_IOSession (Container)":
                    spec = "Session";
                    break;
            }

            if (type.Contains("Number"))
            {
                if (representation == PropertyRepresentations.PropRep_Double)
                {
                    spec = "64-bit floating point";
                }
                else if (representation == PropertyRepresentations.PropRep_I64)
                {
                    spec = "64-bit signed integer";
                }
                else if (representation == PropertyRepresentations.PropRep_U64)
                {
                    spec = "64-bit unsigned integer";
                }
            }
            else if (type.Contains("Enumeration"))
            {
                spec = SweepLoopUtilities.GetEnumSpecificationValueFromEnumTypeDisplayName(type);
            }

            return spec;
        }

        /// <summary>
        /// Get specification value from the displayed string.
        /// </summary>
        /// <param name="displayName">The displayed string in the grid</param>
        /// <returns></returns>
        internal static string GetSpecificationFromDisplayName(string displayName)
        {
            // Numbers and enums

            // Enumeration Item
            if (displayName.Contains(ParameterDataTypesDisplayStrings.EnumerationItemAppend))
            {
                return SweepLoopUtilities.GetEnumSpecificationValueFromEnumTypeDisplayName(displayName);
            }

            // Floating Point Numeric
            if (MiscUtil.StringEqualsIgnoreCase(displayName, ParameterDataTypesDisplayStrings.FloatingPointDataType))
            {
                return "64-bit floating point";
            }

            // Signed Numeric
            if (MiscUtil.StringEqualsIgnoreCase(displayName, ParameterDataTypesDisplayStrings.SignedIntegerDataType))
            {
                return "64-bit signed integer";
            }

            // Unsigned Numeric
            if (MiscUtil.StringEqualsIgnoreCase(displayName, ParameterDataTypesDisplayStrings.UnsignedIntegerDataType))
            {
                return "64-bit unsigned integer";
            }

            // String
            if (MiscUtil.StringEqualsIgnoreCase(displayName, ParameterDataTypesDisplayStrings.StringDataType))
            {
                return "String";
            }

            // Boolean
            if (MiscUtil.StringEqualsIgnoreCase(displayName, ParameterDataTypesDisplayStrings.BooleanDataType))
            {
                return "Boolean";
            }

            // IOSession
            if (MiscUtil.StringEqualsIgnoreCase(displayName, ParameterDataTypesDisplayStrings.IOSessionDataType))
            {
                return "Session";
            }

            // Paths
            if (MiscUtil.StringEqualsIgnoreCase(displayName, ParameterDataTypesDisplayStrings.PathDataType))
            {
                return "Path";
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the string constant that should be displayed in the grid
        /// </summary>
        /// <param name="stringConstant">Constant</param>
        /// <returns></returns>
        internal static string GetDisplayString(string stringConstant)
        {
            // Maps a specification constant back to its translated display name, the reverse of
            // GetSpecificationFromDisplayName. An empty constant maps to the "unable to determine"
            // text. Enumeration constants containing " (Enumeration)" are returned unchanged, and
            // any other constant gives an empty string. A null constant falls to default and
            // throws at Contains.
            switch (stringConstant)
            {
                case "64-bit floating point":
                    return ParameterDataTypesDisplayStrings.FloatingPointDataType;

                case "64-bit signed integer":
                    return ParameterDataTypesDisplayStrings.SignedIntegerDataType;

                case "64-bit unsigned integer":
                    return ParameterDataTypesDisplayStrings.UnsignedIntegerDataType;

                case "String":
                    return ParameterDataTypesDisplayStrings.StringDataType;

                case "Boolean":
                    return ParameterDataTypesDisplayStrings.BooleanDataType;

                case "Session":
                    return ParameterDataTypesDisplayStrings.IOSessionDataType;

                case "Path":
                    return ParameterDataTypesDisplayStrings.PathDataType;

                case "":
                    return ParameterDataTypesDisplayStrings.UnableToDetermineDataType;
                default:
                    if (stringConstant.Contains(" (Enumeration)"))
                    {
                        return stringConstant;
                    }
                    break;
            }
            return string.Empty;
        }

        internal static bool IsNumberOfSessionsPropertyPresent(PropertyObject stepObj)
        {
            return stepObj.Exists("NumberOfIOSessions", (int)PropertyOptions.PropOption_NoOptions);
        }

        /// <summary>
        /// Scans the step's Parameters array in order and stops at the first parameter whose
        /// specification is "Session" and which is enabled. Its offset goes out in
        /// firstIOSessionParameterIndex. Disabled Session parameters are skipped. If none match,
        /// the result is false and the index is -1.
        /// </summary>
        internal static bool IsSessionSelectedInOneOfTheParameters(PropertyObject stepObj, out int firstIOSessionParameterIndex)
        {
            firstIOSessionParameterIndex = -1;
            PropertyObject parameters = stepObj.GetPropertyObject(Parameters_LookupString, (int)PropertyOptions.PropOption_NoOptions);
            int numParams = parameters.GetNumElements();
            for (int i = 0; i < numParams; i++)
            {
                PropertyObject param = parameters.GetPropertyObjectByOffset(i, (int)PropertyOptions.PropOption_NoOptions);

                bool typeSessionSelected = param.GetValString(ParameterSpecification_LookupString, (int)PropertyOptions.PropOption_NoOptions) == "Session";
                bool parameterEnabled = param.GetValBoolean(ParameterEnabled_LookupString, (int)PropertyOptions.PropOption_NoOptions);
                if (typeSessionSelected && parameterEnabled)
                {
                    firstIOSessionParameterIndex = i;
                    return true; // only need to find one
                }
            }
            return false;
        }

        /// <summary>
        /// These methods will progressively check in ths codepath that the step is a 32-bit session step
        /// So don't add complex logic to either check on a step
        /// </summary>
        /// <param name="firstIOSessionParameterIndex"></param>
        /// <returns></returns>
        private bool Is32BitTSSessionStep(out int firstIOSessionParameterIndex)
        {
            // Always false on a 64-bit engine. Otherwise it stops at the first selected step that
            // has NumberOfIOSessions and an enabled Session parameter. The out index then comes
            // from that step. If nothing matches, the index stays -1, because a search that
            // returns false also writes -1.
            firstIOSessionParameterIndex = -1;
            bool found = false;
            if (!((IEngine)Engine).Is64Bit)
            {
                foreach (PropertyObject stepObj in this.StepSettingsPanel.SelectedSteps.SelectedObjects)
                {
                    if (IsNumberOfSessionsPropertyPresent(stepObj)
                        && IsSessionSelectedInOneOfTheParameters(stepObj, out firstIOSessionParameterIndex))
                    {
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }
        internal override bool IsSession(IPropertySource propertySource)
        {
            return IsSession(GetSpecificationValue(propertySource));
        }
        private static bool IsSession(string specificationValue)
        {
            // The comparison is exact and case-sensitive against the stored constant "Session".
            if (specificationValue == "Session")
            {
                return true;
            }
            return false;
        }
        internal override bool IsValidSessionPresent(IPropertySource propertySource)
        {
            // True only when the row's specification is Session and the kValueSession cell holds a
            // string that MiscUtil.IsEmpty rejects as empty.
            bool validSessionPresent = false;
            if (IsSession(propertySource))
            {
                validSessionPresent = !MiscUtil.IsEmpty((propertySource.GetPropertyAccessor(GetPropertySpecifier(ColumnIds.kValueSession)).Value) as string);
            }
            return validSessionPresent;
        }

        internal ArrayList DataTypeMenuItems
        {
            get
            {
                // This is the same ArrayList instance given to the specification drop-down binder,
                // not a copy.
                return mDataTypeItems;
            }
        }
        private void InitializeDataTypeItems()
        {
            ImageList.ImageCollection imageSource = TSImages.ImageList.Images;

            // Each item's Name equals its display text, so items can be looked up by the
            // translated strings. The Number item's submenu shows a check margin instead of an
            // image margin, which is how its checked subtype is shown.
            ToolStripMenuItem numberType = new ToolStripMenuItem(ParameterDataTypesDisplayStrings.NumberDataType, imageSource["num.ico"], null, ParameterDataTypesDisplayStrings.NumberDataType);
            ToolStripMenuItem stringType = new ToolStripMenuItem(ParameterDataTypesDisplayStrings.StringDataType, imageSource["str.ico"], null, ParameterDataTypesDisplayStrings.StringDataType);
            ToolStripMenuItem boolType = new ToolStripMenuItem(ParameterDataTypesDisplayStrings.BooleanDataType, imageSource["bool.ico"], null, ParameterDataTypesDisplayStrings.BooleanDataType);
            ToolStripMenuItem enumType = new ToolStripMenuItem(ParameterDataTypesDisplayStrings.EnumDataType, imageSource["ni_enum.ico"], null, ParameterDataTypesDisplayStrings.EnumDataType);
            ToolStripMenuItem sessionType = new ToolStripMenuItem(ParameterDataTypesDisplayStrings.IOSessionDataType, imageSource["NI_SequenceEditor\\StepSettings\\IOSessionType.ico"], null, ParameterDataTypesDisplayStrings.IOSessionDataType);
            ToolStripMenuItem pathType = new ToolStripMenuItem(ParameterDataTypesDisplayStrings.PathDataType, imageSource["ni_ref.ico"], null, ParameterDataTypesDisplayStrings.PathDataType);

            ToolStripMenuItem numberTypeFloat = new ToolStripMenuItem(ParameterDataTypesDisplayStrings.FloatingPointDataType, null, null, ParameterDataTypesDisplayStrings.FloatingPointDataType);
            ToolStripMenuItem numberTypeSigned = new ToolStripMenuItem(ParameterDataTypesDisplayStrings.SignedIntegerDataType, null, null, ParameterDataTypesDisplayStrings.SignedIntegerDataType);
            ToolStripMenuItem numberTypeUnsigned = new ToolStripMenuItem(ParameterDataTypesDisplayStrings.UnsignedIntegerDataType, null, null, ParameterDataTypesDisplayStrings.UnsignedIntegerDataType);

            ((ToolStripDropDownMenu)numberType.DropDown).ShowImageMargin = false;
            ((ToolStripDropDownMenu)numberType.DropDown).ShowCheckMargin = true;

            numberTypeFloat.Checked = true;

            numberType.DropDownItems.Add(numberTypeFloat);
            numberType.DropDownItems.Add(numberTypeSigned);
            numberType.DropDownItems.Add(numberTypeUnsigned);

            // Top-level menu order: Number, String, Boolean, Enum, Session, Path.
            mDataTypeItems.Add(numberType);
            mDataTypeItems.Add(stringType);
            mDataTypeItems.Add(boolType);
            mDataTypeItems.Add(enumType);
            // The three numeric subtypes are built but not added here. The numeric
            // subtypes are reachable only through the Number item's dropdown, where floating point
            // starts checked.
            mDataTypeItems.Add(sessionType);
            mDataTypeItems.Add(pathType);
        }

        private void mSweepParametersPropertyPanelControl_DoubleClick(object sender, EventArgs e)
        {
            // Casts the event args to MouseEventArgs to get the click point. Only a double-click
            // on an existing row in the Name column puts the focused input window into edit mode.
            // Nothing happens if no input window has focus.
            if (mSweepParametersPropertyPanelControl.GetRowFromPoint(((MouseEventArgs)e).Location) >= 0)
            {
                if (mSweepParametersPropertyPanelControl.GetColumnIndexFromPoint(((MouseEventArgs)e).Location.X, ((MouseEventArgs)e).Location.Y) == (int)ColumnIds.kName)
                {
                    DragonNet.InputWindow focus = mSweepParametersPropertyPanelControl.GetInputWindowFocus();
                    if (focus != null)
                        focus.SetEditMode(EditMode.True);
                }
            }
        }

        private void mSweepParametersPropertyPanelControl_SelectedRowChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateEnabled();
            object value = GetPropertyValueAccessor(mSweepParameterEnabledPropertySpecifier).Value;
            // The right panel is enabled only when the selected row's Enabled value is true. A
            // null value, such as no row, disables it.
            mSplitContainer.Panel2.Enabled = (value != null) && (bool)value;
            // update the ModifyPropertyMethodInvoker, otherwise the configuration control will remain sticking on the old one
            UpdateRightPanelControlIfRequired();
            mSweepParameterConfigurationControl.RefreshContents(StepSettingsPanel.SelectedSteps.EditManager.EditContext as PropertyObject);
        }

        private void mSweepParametersPropertyPanelControl_SelectedRowChanging(object sender, SelectionChangedEventArgs e)
        {
            if (SelectedSweepParameterIndexes.IsAnyRowSelected)
            {
                // this solves the case where the Parameters array shrinks due to Undo/Redo. If the selected indexes are no longer in range, need to trim (Row 0 must be still selected).
                SelectedSweepParameterIndexes.TrimExcessIndices(ParametersCollection.Count);
            }
        }

        private void SweepParametersPropertyPanelControl_Resize(object sender, EventArgs e)
        {

        }

        private void OnAddParameterDropDownButtonClick(object sender, EventArgs e)
        {
            AddParameter();
        }

        private void mRemoveParameterButton_Click(object sender, EventArgs e)
        {
            RemoveParameter();
        }

        private void mMoveUpDownParameterButton_Click(object sender, EventArgs e)
        {
            // The sender must be a PropertyPanelControlEditButton; it is passed on to
            // MoveUpDownParameter.
            MoveUpDownParameter(((PropertyPanelControlEditButton)sender));
        }

        private void mEnableTestVectorsButton_Click(object sender, EventArgs e)
        {
            // Invokes the enable-all specifier through the button invoker, passing an empty byte
            // array as its single argument. It then forces a full refresh so the grid shows the
            // new state.
            GetButtonInvoker(mEnableAllTestVectorsMethodSpecifier).Invoke(mEnableAllTestVectorsButton, new object[] { new byte[0] });
            RefreshContents(StepSettingsPanel.RefreshReasons.Force);
        }

        private void mGenerateTestVectorsButton_Click(object sender, EventArgs e)
        {
            GenerateTestVectors(null);
        }

        private int ResizeColumnsHelper(ColumnIds id, bool setWidth)
        {
            // Header width is the measured caption width plus padding, never less than the default
            // width. For example, with text 40 px wide, padding 12 and a default of 60, the width
            // is max(52, 60) = 60. The width is only applied when setWidth is true; it is always
            // returned.
            Size size = TextRenderer.MeasureText(GetColumnName(id), Font);
            int headerMinWidth = GetColumnPadding(id);
            int headerWidth = size.Width + headerMinWidth;
            headerWidth = Math.Max(headerWidth, GetDefaultColumnWidth(id));
            if (setWidth)
            {
                mSweepParametersPropertyPanelControl.Columns[(int)id].Width = headerWidth;
            }
            return headerWidth;
        }

        private int GetColumnPadding(ColumnIds id)
        {
            // The Log column gets 6 pixels of padding; every other column gets 12.
            if (id == ColumnIds.kLog)
            {
                return 6 /* A space of one '1' */;
            }
            return 12; /* A space of one '11' */
        }

        internal string GetSpecificationValue(IPropertySource propertySource)
        {
            return GetParameterColumnValue(propertySource, ColumnIds.kSpecification);
        }

        /// <summary>
        /// Returns the string value of value of the cell in the grid for the desired column.  
        /// Returns null if the column is not of type string value.</summary>
        /// <param name="propertySource">Property source of row.  Obtained from grid.</param>
        /// <param name="column">ColumnID being retrieved.</param>
        /// <returns>The string of the valuein the designated column.</returns>
        internal string GetParameterColumnValue(IPropertySource propertySource, ColumnIds column)
        {
            // Uses a safe cast, so any non-string cell value comes back as null rather than
            // throwing.
            return propertySource.GetPropertyAccessor(GetPropertySpecifier(column)).Value as String;
        }

        internal static bool IsSupportedParameterType(PropertyObjectType type)
        {
            // The parameter's value type is turned into flags and tested against
            // SupportedParamterTypeFlags. Any overlapping bit makes the type supported.
            int propValTypeFlagsOfParam = MiscUtil.PropValTypeToPropValTypeFlags(type.ValueType, false);
            return (propValTypeFlagsOfParam & SupportedParamterTypeFlags) != 0;
        }

        internal PropertyObject CreateNewParameter()
        {
            // Creates a container of the "NI_SweepParameter" type. It is not inserted into the
            // Parameters array here.
            return ((IEngine)Engine).NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "NI_SweepParameter", (int)PropertyOptions.PropOption_NoOptions);
        }

        internal override string GetTotalIterationsText()
        {
            // Returns whatever the loop-count label currently shows, not a newly computed value.
            return mNumberOfLoopsCountLabel.Text;
        }

        private void UpdateRightPanelControlIfRequired()
        {
            Control.ControlCollection SplitContainerController = mSplitContainer.Panel2.Controls;
            // Resets the label text every time, replacing the text set in Initialize. With more
            // than one selected row, the label takes the configuration control's place in the
            // right panel; otherwise the configuration control is put back.
            this.mMultipleParameterOfDifferentTypeLabel.Text = this.Translator.Translate("MULTIPLE_SWEEP_PARAMETERS_SELECTED", "SWEEP_LOOP_STEP_TYPE");
            if (SelectedSweepParameterIndexes.Count > 1)
            {
                SplitContainerController.Remove(mSweepParameterConfigurationControl);
                SplitContainerController.Add(mMultipleParameterOfDifferentTypeLabel);
            }
            else
            {
                SplitContainerController.Remove(mMultipleParameterOfDifferentTypeLabel);
                SplitContainerController.Add(mSweepParameterConfigurationControl);
            }
        }

        internal IPropertyValueAccessor GetPropertyValueAccessor(IPropertySpecifier specifier)
        {
            // Builds a new property source on every call from the current panel and grid, so the
            // accessor reflects their state at call time.
            SweepParametersPropertySource propertySource = new SweepParametersPropertySource(this.StepSettingsPanel, this.PropertyPanelControl);
            return propertySource.GetPropertyAccessor(specifier);
        }
        #endregion // Methods
    }
}
