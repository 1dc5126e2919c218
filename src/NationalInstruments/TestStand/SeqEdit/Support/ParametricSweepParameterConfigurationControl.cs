namespace NationalInstruments.TestStand.SeqEdit.Support
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using DragonNet.HeaderManager;
    using NationalInstruments.TestStand.Interop.API;
    using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
    using NationalInstruments.TestStand.TSUtils;

    /// <summary>
    /// This control is used for showing the Configuration information of the parameters in Parametric Sweep Step.
    /// </summary>
    public class ParametricSweepParameterConfigurationControl : SweepParameterConfigurationControl, ISupportsGotoChild, ISupportsFindLocation
    {
        /// <summary>
        /// Specifier property type flag for value type enumeration array.
        /// </summary>
        public const int PropValTypeFlag_EnumArray = 0x400;

        /// <summary>
        /// Lookup string for parameter strategy type string.
        /// </summary>
        internal const string ParameterStrategy_Type_LookupString = "StrategyType";

        #region private fields

        private bool mReadOnly;
        private string mPreviousNumericFormat = string.Empty;
        private IContainer components;
        private PropertyPanelControl mParamConfigurationPropPanelControl;
        private PropertyListPropertyPanelManager mPropertyListManager;
        private PropertyArrayPropertyPanelManager mLeftControlPanelManager;
        private ParametricSweepLoopStrategyValueTable mStrategyValueTable;
        private SplitContainer mSplitContainer;
        private ParametricSweepParametersUserControl mLeftControl;

        // specifiers and cell binders of the "Strategy" row
        private ParametricSweepParameterStrategyCellBinder mStrategyCellBinder;

        // specifiers and cell binders of the "Start" row
        private PropertyPanelCellBinder mStartCellBinder;

        // specifiers and cell binders of the "Stop" row
        private PropertyPanelCellBinder mStopCellBinder;

        // specifiers and cell binders of the "Step" row
        private PropertyPanelCellBinder mStepCellBinder;
        private ParametricSweepParameterStepOperationCellBinder mStepOperationCellBinder;

        // specifiers and cell binders of the "Sweep Count" row
        private PropertyPanelCellBinder mSweepCountCellBinder;

        // specifiers and cell binders of the "Constant" row
        private PropertyPanelCellBinder mConstantCellBinder;

        // specifiers and cell binders of the "Array" row
        private ParametricSweepExprCellBinderForIOSessionHandling mArrayCellBinder;
        private TextBoxPropertyPanelCellBinder mArrayCountCellBinder;

        // specifiers and cell binders of the "Field Id" row
        private BasicExprCellBinder mFieldIdCellBinder;

        // specifiers and cell binders of the "Session Channel" row.
        private ParametricSweepSessionSweepableAttributeChannelCellBinder mChannelCellBinder;

        // specifiers and cell binders of the "Attribute" row
        private ParametricSweepSessionSweepableAttributeCellBinder mAttributeCellBinder;
        internal ParametricSweepSessionSweepableAttributeChannelPropertySpecifier mSessionAttributeChannelSpecifier;
        internal ParametricSweepSessionSweepableAttributeIndexPropertySpecifier mSessionAttributeIndexSpecifier;

        // specifiers and cell binders of the "Variable" row
        private BasicExprCellBinder mVariableCellBinder;

        // specifiers and cell binders of the "Strategy Type" row
        private ParametricSweepParameterStrategyTypeCellBinder mParameterTypeCellBinder;

        // specifiers and cell binders of the dynamic type strategy.
        private ParametricSweepExprCellBinderForIOSessionHandling mDynamicStartCellBinder;
        private ParametricSweepExprCellBinderForIOSessionHandling mDynamicStopCellBinder;
        private ParametricSweepStepExprCellBinder mDynamicStepCellBinder;
        private ParametricSweepCountExprCellBinder mDynamicSweepCountCellBinder;
        private ParametricSweepExprCellBinderForIOSessionHandling mDynamicConstantCellBinder;

        // specifiers and cell binders of the static type strategy.
        private TextBoxPropertyPanelCellBinder mStaticStartCellBinder;
        private TextBoxPropertyPanelCellBinder mStaticStopCellBinder;
        private TextBoxPropertyPanelCellBinder mStaticStepCellBinder;
        private TextBoxPropertyPanelCellBinder mStaticSweepCountCellBinder;
        private TextBoxPropertyPanelCellBinder mStaticConstantTextCellBinder;
        private ComboBoxPropertyPanelCellBinder mStaticConstantComboBoxCellBinder;

        #endregion

        #region private nested types

        /// <summary>
        /// This class holds the informmation about the selected parameters when locating for an object in the strategy.
        /// </summary>
        private class StrategyGotoLocationInformation
        {
            /// <summary>
            /// Gets or sets the selected parameters.
            /// </summary>
            /// <value>
            /// The selected parameters.
            /// </value>
            public IList<int> SelectedParameters { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether [goto value table].
            /// </summary>
            /// <value>
            ///   <c>true</c> if [goto value table]; otherwise, <c>false</c>.
            /// </value>
            public bool GotoValueTable { get; set; }

            /// <summary>
            /// Gets or sets the location.
            /// </summary>
            /// <value>
            /// The location.
            /// </value>
            public object Location { get; set; }
        }

        /// <summary>
        /// Defines the row ids for the rows in the property list
        /// </summary>
        public enum RowIds
        {
            /// <summary>
            /// First row defination to be used for iterations.
            /// </summary>
            kFirstRowId = 0,

            /// <summary>
            /// The Strategy row
            /// </summary>
            kStrategy = kFirstRowId,

            /// <summary>
            /// The Strategy type row
            /// </summary>
            kStrategyType = 1,

            /// <summary>
            /// The Numeric format row
            /// </summary>
            kNumericFormat,

            /// <summary>
            /// The start row
            /// </summary>
            kStart,

            /// <summary>
            /// The stop row
            /// </summary>
            kStop,

            /// <summary>
            /// The step row
            /// </summary>
            kStep,

            /// <summary>
            /// The step operation row
            /// </summary>
            kStepOperation,

            /// <summary>
            /// The sweep count row
            /// </summary>
            kSweepCount,

            /// <summary>
            /// The decade or octave count row.
            /// </summary>
            kDecadeOctaveCount,

            /// <summary>
            /// The sweep points per decade row.
            /// </summary>
            kSweepPointsPerDecade,

            /// <summary>
            /// The sweep points per octave row.
            /// </summary>
            kSweepPointsPerOctave,

            /// <summary>
            /// The constant row
            /// </summary>
            kConstant,

            /// <summary>
            /// The array values row
            /// </summary>
            kArray,

            /// <summary>
            /// The array size row
            /// </summary>
            kArrayCount,

            /// <summary>
            /// The input field ID row
            /// </summary>
            kFieldId,

            /// <summary>
            /// The attribute row
            /// </summary>
            kAttribute,

            /// <summary>
            /// The variable row
            /// </summary>
            kVariable,

            /// <summary>
            /// The channel row
            /// </summary>
            kChannel,

            /// <summary>
            /// The number of rows
            /// </summary>
            kNumRows,

            /// <summary>
            /// The last row
            /// </summary>
            kLastRowId = 17
        }

        #endregion

        #region internal fields

        internal IPropertySpecifier mStartSpecifier;
        internal IPropertySpecifier mStopSpecifier;
        internal IPropertySpecifier mStepSpecifier;
        internal IPropertySpecifier mSweepCountSpecifier;
        internal IPropertySpecifier mConstantSpecifier;
        internal IPropertySpecifier mArraySpecifier;
        internal IPropertySpecifier mArrayCountSpecifier;

        // specifiers of the dynamic type strategy.
        internal IPropertySpecifier mDynamicStartSpecifier;
        internal IPropertySpecifier mDynamicStopSpecifier;
        internal IPropertySpecifier mDynamicStepSpecifier;
        internal IPropertySpecifier mDynamicSweepCountSpecifier;
        internal IPropertySpecifier mDynamicConstantSpecifier;

        // specifiers of the static type strategy.
        internal IPropertySpecifier mStaticStartSpecifier;
        internal IPropertySpecifier mStaticStopSpecifier;
        internal IPropertySpecifier mStaticStepSpecifier;
        internal ParametricSweepParameterStaticCountPropertySpecifier mStaticSweepCountSpecifier;
        internal IPropertySpecifier mStaticConstantSpecifier;
        internal ParametricSweepParameterStrategyPropertySpecifier mStrategySpecifier;
        internal ParametricSweepParameterStrategyTypePropertySpecifier mParameterTypeSpecifier;
        internal ParametricSweepParameterNumericFormatPropertySpecifier mParameterNumericFormatSpecifier;
        internal ParametricSweepParameterNumericFormatCellBinder mParameterNumericFormatCellBinder;
        #endregion

        /// <summary>
        ///  Gets session attribute property specifier. 
        /// </summary>
        internal ParametricSweepSessionSweepableAttributePropertySpecifier SessionAttributeSpecifier { get; private set; }

        #region public properties

        /// <summary>
        /// Gets the Engine object.
        /// </summary>
        public Engine Engine
        {
            // This requires Initialize to have set mLeftControl. Before that, the access throws.
            get { return this.ParentPanel.Engine; }
        }

        /// <summary>
        /// Gets the Translator object.
        /// </summary>
        public ITranslator Translator
        {
            get
            {
                return this.ParentPanel.Translator;
            }
        }

        /// <summary>
        /// Overridden PropertyPanelControl property for contained inside a dock window.
        /// </summary>
        public override PropertyPanelControl PropertyPanelControl
        {
            get
            {
                return mParamConfigurationPropPanelControl;
            }
        }

        private StepSettingsPanel ParentPanel
        {
            get
            {
                return this.mLeftControl.StepSettingsPanel;
            }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public ParametricSweepParameterConfigurationControl() : base()
        {
            InitializeComponent();
        }

        #endregion

        #region internal methods
        /// <summary>
        /// Override the Left control property to avoid creating duplicate left control(ParametricSweepParametersUserControl).
        /// </summary>
        internal override SweepParametersControl LeftControl
        {
            get
            {
                return this.mLeftControl;
            }
        }

        /// <summary>
        /// Gets the name of the row.
        /// </summary>
        /// <param name="rowId">The rowId.</param>
        private string GetRowName(RowIds rowId)
        {
            // kFirstRowId is the same value as kStrategy. Ids with no case leave the name null,
            // which is passed to Translate unchanged.
            string rowName = null;
            switch (rowId)
            {
                case RowIds.kFirstRowId:
                    rowName = "PARAMETER_STRATEGY_ROW";
                    break;
                case RowIds.kNumericFormat:
                    rowName = "PARAMETER_NUMERIC_FORMAT";
                    break;
                case RowIds.kStart:
                    rowName = "PARAMETER_START_ROW";
                    break;
                case RowIds.kStop:
                    rowName = "PARAMETER_STOP_ROW";
                    break;
                case RowIds.kStep:
                    rowName = "PARAMETER_STEP_ROW";
                    break;
                case RowIds.kDecadeOctaveCount:
                    rowName = "PARAMETER_DECADE_OCTAVE_COUNT";
                    break;
                case RowIds.kStepOperation:
                    rowName = "PARAMETER_STEP_DISTRIBUTION_ROW";
                    break;
                case RowIds.kSweepCount:
                    rowName = "PARAMETER_SWEEP_POINTS_ROW";
                    break;
                case RowIds.kSweepPointsPerDecade:
                    rowName = "PARAMETER_POINTS_PER_DECADE_ROW";
                    break;
                case RowIds.kSweepPointsPerOctave:
                    rowName = "PARAMETER_POINTS_PER_OCTAVE_ROW";
                    break;
                case RowIds.kConstant:
                    rowName = "PARAMETER_CONSTANT_ROW";
                    break;
                case RowIds.kArray:
                    rowName = "PARAMETER_ARRARY_ROW";
                    break;
                case RowIds.kArrayCount:
                    rowName = "PARAMETER_COUNT_ROW";
                    break;
                case RowIds.kFieldId:
                    rowName = "PARAMETER_INPUT_FIELD_ID_ROW";
                    break;
                case RowIds.kChannel:
                    rowName = "PARAMETER_CHANNEL_ROW";
                    break;
                case RowIds.kAttribute:
                    rowName = "PARAMETER_PARAMETER_ROW";
                    break;
                case RowIds.kVariable:
                    rowName = "PARAMETER_VARIABLE_ROW";
                    break;
                case RowIds.kStrategyType:
                    rowName = "PARAMETER_STRATEGY_TYPE_ROW";
                    break;
            }

            // The same names serve both as row labels and as the column-width measurement in
            // ResizeColumns.
            return this.Translator.Translate(rowName);
        }

        /// <summary>
        /// Gets the property panel cell binder for the specified rowId.
        /// </summary>
        /// <param name="rowId">The rowId.</param>
        private PropertyPanelCellBinder GetCellBinder(RowIds rowId)
        {
            PropertyPanelCellBinder cellBinder = null;
            switch (rowId)
            {
                case RowIds.kNumericFormat:
                    cellBinder = this.mParameterNumericFormatCellBinder;
                    break;
                case RowIds.kFirstRowId:
                    cellBinder = this.mStrategyCellBinder;
                    break;
                case RowIds.kStart:
                    cellBinder = this.mStartCellBinder;
                    break;
                case RowIds.kStop:
                    cellBinder = this.mStopCellBinder;
                    break;
                case RowIds.kStep:
                // The decade/octave count row is displayed through the Step binder, so it shows
                // the StepExpr value.
                case RowIds.kDecadeOctaveCount:
                    cellBinder = this.mStepCellBinder;
                    break;
                case RowIds.kStepOperation:
                    cellBinder = this.mStepOperationCellBinder;
                    break;
                case RowIds.kSweepCount:
                // All three count-style rows share one binder and therefore one stored value.
                case RowIds.kSweepPointsPerDecade:
                case RowIds.kSweepPointsPerOctave:
                    cellBinder = this.mSweepCountCellBinder;
                    break;
                case RowIds.kConstant:
                    cellBinder = this.mConstantCellBinder;
                    break;
                case RowIds.kArray:
                    cellBinder = this.mArrayCellBinder;
                    break;
                case RowIds.kArrayCount:
                    cellBinder = this.mArrayCountCellBinder;
                    break;
                case RowIds.kFieldId:
                    cellBinder = this.mFieldIdCellBinder;
                    break;
                case RowIds.kChannel:
                    cellBinder = this.mChannelCellBinder;
                    break;
                case RowIds.kAttribute:
                    cellBinder = this.mAttributeCellBinder;
                    break;
                case RowIds.kVariable:
                    cellBinder = this.mVariableCellBinder;
                    break;
                case RowIds.kStrategyType:
                    cellBinder = this.mParameterTypeCellBinder;
                    break;
            }

            return cellBinder;
        }

        /// <summary>
        /// Initializes the appropriate sweep type panel for editing the specified sweep steps.
        /// </summary>
        /// <param name="leftControl">The object that shows the selected sweep steps.</param>
        /// <param name="propertySource">The parameter property to edit.</param>
        /// <param name="leftControlPanelManager">The property panel manager for the left control.</param>
        public void Initialize(ParametricSweepParametersUserControl leftControl, IPropertySource propertySource, PropertyArrayPropertyPanelManager leftControlPanelManager)
        {
            // mLeftControl must be set first, because Translator, Engine and ParentPanel all go
            // through mLeftControl.StepSettingsPanel, and the column setup below already calls
            // Translator.
            mLeftControl = leftControl;

            // Initilaize the parameter configuration property list
            mParamConfigurationPropPanelControl.HierarchicalView = false;
            mParamConfigurationPropPanelControl.DragDrop += new DragEventHandler(SweepParamPropPanelControlDragDrop);
            mParamConfigurationPropPanelControl.Resize += new System.EventHandler(SweepParamPropPanelControlResize);
            IList<Column> columns = new List<Column>();
            columns.Add(new Column(this.Translator.Translate("PARAMETER_HEADER"), 100, 0, false, 0));
            // The value column's name is replaced by UpdateParameterNameInColumnHeader with the
            // selected parameter's name.
            columns.Add(new Column("PLACEHOLDER", 100, 0, true, 1, "", false));
            mPropertyListManager = new PropertyListPropertyPanelManager(mParamConfigurationPropPanelControl, columns);
            mPropertyListManager.RootData = new PropertyListRootData(mPropertyListManager);
            mPropertyListManager.PropertySource = propertySource;
            mLeftControlPanelManager = leftControlPanelManager;

            // Initialize the specifier and binder for the strategy row
            mStrategySpecifier = new ParametricSweepParameterStrategyPropertySpecifier(this);
            mStrategyCellBinder = new ParametricSweepParameterStrategyCellBinder(mStrategySpecifier, this.Translator);
            mStrategyCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(this.MStrategyCellBinder_ControlCreated);

            // Initialize the specifier and binder for the Strategy Type row
            mParameterTypeSpecifier = new ParametricSweepParameterStrategyTypePropertySpecifier(this);
            mParameterTypeCellBinder = new ParametricSweepParameterStrategyTypeCellBinder(mParameterTypeSpecifier, this.Translator);
            mParameterTypeCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(this.MStrategyTypeCellBinder_ControlCreated);

            // Initialize the specifier and decider for the numeric format row
            mParameterNumericFormatSpecifier = new ParametricSweepParameterNumericFormatPropertySpecifier(this);
            mParameterNumericFormatCellBinder = new ParametricSweepParameterNumericFormatCellBinder(mParameterNumericFormatSpecifier, this.Translator);
            mParameterNumericFormatCellBinder.ControlCreated += this.OnNumericFormatCellBinderControlCreated;

            // Initialize specifiers and cell binders of static and dynamic types.
            this.IntializeSpecifiersAndBinders();
            // default is the dynamic type specifiers and cell binders
            mStartSpecifier = mDynamicStartSpecifier;
            mStartCellBinder = mDynamicStartCellBinder;
            mStopSpecifier = mDynamicStopSpecifier;
            mStopCellBinder = mDynamicStopCellBinder;
            mStepSpecifier = mDynamicStepSpecifier;
            mStepCellBinder = mDynamicStepCellBinder;
            mSweepCountSpecifier = mDynamicSweepCountSpecifier;
            mSweepCountCellBinder = mDynamicSweepCountCellBinder;
            mConstantSpecifier = mDynamicConstantSpecifier;
            mConstantCellBinder = mDynamicConstantCellBinder;

            // Initialize the specifier and cellbinder for the step operation row
            this.mStepOperationCellBinder = new ParametricSweepParameterStepOperationCellBinder(new ParametricSweepParameterStepOperationPropertySpecifier(this), this.Translator);
            this.mStepOperationCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(this.OnStepOperationCellBinderControlCreated);

            // Initialize the specifier and cell binder for the parameterArray
            mArraySpecifier = new ExprPropertySpecifier(this, "ArrayExpr", false);
            mArrayCellBinder = new ParametricSweepExprCellBinderForIOSessionHandling(mArraySpecifier, "EDIT_PARAMETER_ARRAY", false, false, true, string.Empty, leftControl);
            mArrayCountSpecifier = new ParametricSweepParameterArrayCountPropertySpecifier(this.LeftControl);
            mArrayCountCellBinder = new TextBoxPropertyPanelCellBinder(mArrayCountSpecifier, this.Translator.Translate("EDIT_PARAMETER_ARRAY_COUNT"));
            mArrayCountCellBinder.HighlightNonDefaultValues = false;
            mArrayCountCellBinder.TextBoxProperties.Numeric = true;
            mArrayCountCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(this.OnArrayCountCellBinderControlCreated);

            // Initialize the specifier and cell binder for the "Field Id" row
            IPropertySpecifier fieldIdSpecifier = new ExprPropertySpecifier(this, "InputFieldExpr", false);
            // This filter value and the Int64-only representation are passed through to
            // BasicExprCellBinder unchanged.
            int filterFlags = 6;
            PropertyRepresentations[] types = new PropertyRepresentations[] { PropertyRepresentations.PropRep_Int64 };
            mFieldIdCellBinder = new BasicExprCellBinder(fieldIdSpecifier, "EDIT_PARAMETER_INPUT_FIELD_ID", filterFlags, types, false, leftControl);

            // Initialize the specifier and binder for the "Session Channel" row
            mSessionAttributeChannelSpecifier = new ParametricSweepSessionSweepableAttributeChannelPropertySpecifier(this);
            mChannelCellBinder = new ParametricSweepSessionSweepableAttributeChannelCellBinder(this.mSessionAttributeChannelSpecifier, this.Translator, this);

            // Initialize the specifier and binder for the "Attribute" row
            SessionAttributeSpecifier = new ParametricSweepSessionSweepableAttributePropertySpecifier(this);
            mAttributeCellBinder = new ParametricSweepSessionSweepableAttributeCellBinder(this.SessionAttributeSpecifier, this.Translator, this);
            mAttributeCellBinder.ControlCreated += this.ParameterCellBinderControlCreated;
            mSessionAttributeIndexSpecifier = new ParametricSweepSessionSweepableAttributeIndexPropertySpecifier(this);

            // Initialize the specifier and binder for the "Variable" row
            fieldIdSpecifier = new ExprPropertySpecifier(this, "SessionSettings.ExportVariable", false);
            this.mVariableCellBinder = new ParametricSweepSessionSweepableAttributeVariableCellBinder(this.LeftControl, fieldIdSpecifier, this.Translator, this);

            // Set up the parameter value table
            this.mStrategyValueTable.PropertySpecifier = new ParametricSweepParameterStrategyValuesPropertySpecifier(this.LeftControl);
            this.mStrategyValueTable.PropertySource = propertySource;
            this.mStrategyValueTable.CommittedValue += this.OnStrategyValueTableCommittedValue;
            // The table calls this delegate to turn its values into a static array. The change
            // goes through the undo command in SetParameterValuesForStaticArray.
            this.mStrategyValueTable.ChangeParameterValuesToStaticArray = this.SetParameterValuesForStaticArray;

            // Sizing happens before rows exist, because widths are measured from every row name,
            // not from the rows shown.
            ResizeColumns();

            // Hook up event handlers
            mPropertyListManager.GetProperties += new PropertyListPropertyPanelManager.GetPropertiesEventHandler(this.PropertyListManagerGetProperties);
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Event handler for setting parameter values to static array.
        /// </summary>
        /// <param name="control"> User control to which values will be changed undo can be done.</param>
        /// <param name="parameter"> This is the parameter property object of the Sweep Step.</param>
        /// <param name="values"> Static array values to be set.</param>
        private void SetParameterValuesForStaticArray(IUndoControl control, PropertyObject parameter, string values)
        {
            // getting the all clone for the current step
            this.ParentPanel.SelectedSteps.EditManager.BeginEdit(control);
            // SelectedSteps[0] requires at least one selected step. The undo snapshots are taken
            // of that step's sequence, not of the parameter alone.
            Sequence sequence = this.ParentPanel.SelectedSteps[0].Sequence;
            PropertyObject clonedSequenceFile = sequence.SequenceFile.AsPropertyObject();
            // The "old" clone must be taken before the three SetValString calls below. The undo
            // command restores this snapshot, so taking it later would make undo a no-op.
            PropertyObject clonedOldStep = PropertySpecifierBase.ClonePropertyObject(sequence as PropertyObject);

            // Setting the values to the parameter object.
            parameter.SetValString(ParameterStrategy_Type_LookupString, NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_NoOptions, "Static");
            parameter.SetValString("ParameterStrategy", NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_NoOptions, "Array");
            parameter.SetValString("ArrayExpr", NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_NoOptions, values);

            // Getting the clone new step after setting the values.
            PropertyObject clonedNewStep = PropertySpecifierBase.ClonePropertyObject(sequence as PropertyObject);

            // Creating and executing the undo command
            ParametricSweepParametersUserControl.ExecuteSweepUndoRedoCommand executeCommand = new ParametricSweepParametersUserControl.ExecuteSweepUndoRedoCommand(clonedSequenceFile, sequence.AsPropertyObject().GetLocation(clonedSequenceFile), clonedOldStep, clonedNewStep, null, null, (ParametricSweepParametersUserControl)LeftControl);
            COMException error;
            // COM errors are caught and displayed rather than thrown, so EndEdit below is always
            // reached and the BeginEdit/EndEdit pair stays balanced.
            this.ParentPanel.SelectedSteps.EditManager.ExecuteCommand(executeCommand, COMExceptionHandlingOption.CatchAndDisplay, out error);
            this.ParentPanel.SelectedSteps.EditManager.EndEdit();

            this.InvalidatedAndRefreshStepSettings(true);
        }

        /// <summary>
        /// Event method for when the control is created for the strategy row.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">ControlCreatedEventArgs parametr</param>
        private void MStrategyCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            (e.Control as TSComboBox).CommittedValue += new System.EventHandler(this.StrategyComboBox_CommittedValue);
        }

        /// <summary>
        /// CommittedValue event method of the combobox inside the strategy cell binder.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">event argument.</param>
        private void StrategyComboBox_CommittedValue(object sender, System.EventArgs e)
        {
            // A strategy change can turn the Constant row from text box to combo box, or change
            // which rows exist, so the binders are reselected before the delayed refresh rebuilds
            // the list.
            this.SetSpecifiersAndCellBindersAccordingToParameterType();
            this.InvalidatedAndRefreshStepSettings(true);
        }

        /// <summary>
        /// Event method for when the control is created for the strategy type row.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">ControlCreatedEventArgs parametr</param>
        private void MStrategyTypeCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            (e.Control as TSComboBox).CommittedValue += new System.EventHandler(this.ParameterTypeComboBox_CommittedValue);
        }

        /// <summary>
        /// CommittedValue event method of the combobox inside the strategy type cell binder.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">event argument.</param>
        private void ParameterTypeComboBox_CommittedValue(object sender, System.EventArgs e)
        {
            // Fields are evaluated before the specifiers are swapped, so the reads go through the
            // previous type's specifiers. Both the static and dynamic sets address the same
            // lookups (StartExpr, StopExpr, StepExpr, SweepPointsExpr, ConstantExpr), so the
            // converted value lands on the same property the new set will read.
            this.EvaluateFieldsAccordingToStrategy();
            // The swap must come before the refresh so that the rebuilt rows use the binders for
            // the newly chosen type.
            this.SetSpecifiersAndCellBindersAccordingToParameterType();
            this.InvalidatedAndRefreshStepSettings(true);
        }

        /// <summary>
        /// Event method for handling the onload event of the numeric format cellbinder.
        /// This method hooks the committing and committed events to the combobox committing and committed event handlers.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">ControlCreatedEventArgs parametr</param>
        private void OnNumericFormatCellBinderControlCreated(object sender, ControlCreatedEventArgs e)
        {
            TSComboBox sourceCombobox = (TSComboBox)e.Control;
            sourceCombobox.CommittedValue += new System.EventHandler(this.OnNumericFormatComboBoxComboBoxCommittedValue);
            sourceCombobox.CommittingValue += new System.ComponentModel.CancelEventHandler(this.OnNumericFormatComboBoxComboBoxCommittingValue);
        }

        /// <summary>
        /// Event method to handle the numeric format combobox committing event.
        /// This method caches the previous numeric format value for further use in converting and showing
        /// the required strategy values in required format.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">event argument.</param>
        private void OnNumericFormatComboBoxComboBoxCommittingValue(object sender, System.EventArgs e)
        {
            // Getting the current strategy and previous numeric format. This fileds specify which strategy and value has to
            // be converted. Also show warning comments on what fileds has been converted and min and max values for some fields
            // if the conversion doesnt happen as fields cant accpect captured min and max values.
            PropertyObject parameter = mPropertyListManager.PropertySource.SelectedObjects.Cast<PropertyObject>().First();
            string strategy = parameter.GetValString("ParameterStrategy", NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_NoOptions);
            
            if (strategy == "StartStopNumPoints" || strategy == "StartStopStep")
            {
                // CommittingValue fires before the combo box stores the new format, so this still
                // reads the old one. The committed handler needs it to convert Start, Stop and
                // Step from the old format. For other strategies the cached value is left as it
                // was.
                this.mPreviousNumericFormat = parameter.GetValString("NumericFormat", NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_NoOptions);
            }
        }

        /// <summary>
        /// Method that initializes cell binder for step operation row.
        /// </summary>
        /// <param name="sender">This parameter represents the sender object.</param>
        /// <param name="e">This parameter represents the ControlCreatedEventArgs parametr.</param>
        private void OnStepOperationCellBinderControlCreated(object sender, ControlCreatedEventArgs e)
        {
            TSComboBox sourceCombobox = (TSComboBox)e.Control;
            sourceCombobox.CommittedValue += new System.EventHandler(this.OnStepOperationComboBoxCommittedValue);
        }

        /// <summary>
        /// Method that handles step operation combobox committed event .
        /// </summary>
        /// <param name="sender">This parameter represents sender object.</param>
        /// <param name="e">This parameter represents the event EventArgs.</param>
        private void OnStepOperationComboBoxCommittedValue(object sender, System.EventArgs e)
        {
            this.InvalidatedAndRefreshStepSettings(true);
        }

        /// <summary>
        /// Validates the numeric format.
        /// </summary>
        /// <param name="prop">The prop.</param>
        /// <param name="specification">The specification.</param>
        /// <param name="oldNumFormat">The old num format.</param>
        /// <param name="numFormat">The num format.</param>
        /// <param name="message">The message.</param>
        /// <param name="newValue">The new value.</param>
        /// <returns></returns>
        private bool ValidateNumericFormat(PropertyObject prop, string specification, string oldNumFormat, string numFormat, out string message, out string newValue)
        {
            message = string.Empty;

            string orinialValue;
            bool shouldConvert = SweepLoopUtilities.ValidateNumericFormat(prop, specification, oldNumFormat, numFormat, out orinialValue, out newValue);

            if (!shouldConvert)
            {
                // The message reads "<original> -- <translated label><new value>". For example, an
                // original of 300 with a new value of 255 gives "300 -- " + label + "255".
                message = string.Format("{0} -- {1}{2}", orinialValue, this.Translator.Translate("PARAMETER_NUMERIC_FORMAT_NEW_VALUE"), newValue);
            }

            return shouldConvert;
        }

        /// <summary>
        /// Event method to handle the numeric format combobox committed event.
        /// If the old numericformat and new numeric format values are different then the required
        /// strategy values has be changed in accordance with new numeric format and formatting value.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">event argument.</param>
        private void OnNumericFormatComboBoxComboBoxCommittedValue(object sender, System.EventArgs e)
        {
            // Getting the current strategy and previous numeric format. This fileds specify which strategy and value has to
            // be converted. Also show warning comments on what fileds has been converted and min and max values for some fields
            // if the conversion doesnt happen as fields cant accpect captured min and max values.
            PropertyObject parameter = mPropertyListManager.PropertySource.SelectedObjects.Cast<PropertyObject>().First();
            string strategy = parameter.GetValString("ParameterStrategy", NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_NoOptions);
            if (strategy == "StartStopNumPoints" || strategy == "StartStopStep")
            {
                TSComboBox comboBox = sender as TSComboBox;
                string numFormat = (string)comboBox.SelectedValue;
                List<string> warningMessages = new List<string>();
                string specification;
                string[] enumValues;
                specification = this.GetParameterValueType(out enumValues);
                // This value was cached by the committing handler for the same edit. If the
                // committing handler skipped its update, this is whatever format was cached last.
                string oldNumFormat = this.mPreviousNumericFormat;

                // Start and Stop exist in both start/stop strategies. Step is converted only for
                // Start-Stop-Step, because Start-Stop-NumPoints has no step value.
                this.ChangeStartStopStepValuesOnNumericFormatChange(parameter, "StartExpr", numFormat, ref warningMessages, specification, oldNumFormat);
                this.ChangeStartStopStepValuesOnNumericFormatChange(parameter, "StopExpr", numFormat, ref warningMessages, specification, oldNumFormat);

                if (strategy == "StartStopStep")
                {
                    this.ChangeStartStopStepValuesOnNumericFormatChange(parameter, "StepExpr", numFormat, ref warningMessages, specification, oldNumFormat);
                }

                // The warnings are gathered across all fields and shown once. For example, if
                // Start and Stop both fail to convert, both lines appear under one translated
                // header.
                if (warningMessages.Count > 0)
                {
                    ParametricSweepParametersUserControl.ShowInfoMessage(this.Translator.Translate("PARAMETER_NUMERIC_FORMAT_WARNING") + string.Join("\n", warningMessages), comboBox, MessageType.Warning, Placement.AboveTopLeft);
                }
            }

            this.InvalidatedAndRefreshStepSettings(true);
        }

        /// <summary>
        /// Changes the start stop step values on numeric format change.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <param name="lookup">The lookup.</param>
        /// <param name="numFormat">The num format.</param>
        /// <param name="warningMessages">The warning messages.</param>
        private void ChangeStartStopStepValuesOnNumericFormatChange(PropertyObject parameter, string lookup, string numFormat, ref List<string> warningMessages, string specification, string oldNumFormat)
        {
            PropertyObject exprPropertyObject = parameter.GetPropertyObject(lookup, NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_NoOptions);
            string message;
            string newValue;
            bool shouldConvert = this.ValidateNumericFormat(exprPropertyObject, specification, oldNumFormat, numFormat, out message, out newValue);
            if (!shouldConvert)
            {
                string header = string.Empty;
                switch (lookup)
                {
                    case "StartExpr":
                        header = this.Translator.Translate("PARAMETER_START_ROW");
                        break;
                    case "StopExpr":
                        header = this.Translator.Translate("PARAMETER_STOP_ROW");
                        break;
                    case "StepExpr":
                        header = this.Translator.Translate("PARAMETER_STEP_ROW");
                        break;
                }

                warningMessages.Add(string.Format("{0}: {1}", header, message));
                // A value is written only when ValidateNumericFormat reports that it should not
                // convert. The replacement it returned is stored, and a line naming the field is
                // added. When it converts, nothing is written here.
                parameter.SetValString(lookup, NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_NoOptions, newValue);
            }
        }

        /// <summary>
        /// Event method to handle the when the  static text box cell binder is created.
        /// This method hooks the numericvaluetextbox committed event to the corresponsing event handler.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">ControlCreatedEventArgs parametr</param>
        private void OnStaticTextCellBinderControlCreated(object sender, ControlCreatedEventArgs e)
        {
            TSTextBox sourceTextBox = (TSTextBox)e.Control;
            sourceTextBox.CommittedValue += new System.EventHandler(this.OnNumericValueTextBoxCommittedValue);
            sourceTextBox.TypingCommitDelay = -1;
        }

        /// <summary>
        /// Event method to handle the static value textbox committed event.
        /// This method is resposnsible for checking and validating the entered value in the textbox.
        /// Specifies the values to the corresponding field.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">event argument.</param>
        private void OnNumericValueTextBoxCommittedValue(object sender, System.EventArgs e)
        {
            this.InvalidatedAndRefreshStepSettings(true);
        }

        /// <summary>
        /// Event method to handle the combobox cell binder control creation. This method hooks up
        /// the combobox commited value changed event to the associated event handler.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">ControlCreatedEventArgs parametr</param>
        private void OnComboBoxCellBinderControlCreated(object sender, ControlCreatedEventArgs e)
        {
            ((TSComboBox)e.Control).CommittedValue += new EventHandler(this.OnComboBoxCommittedValue);
        }

        /// <summary>
        /// Event method to handle the combobox committed event.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">event argument.</param>
        private void OnComboBoxCommittedValue(object sender, System.EventArgs e)
        {
            this.InvalidatedAndRefreshStepSettings(true);
        }

        /// <summary>
        /// Event method to handle the array count textbox cell binder.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">ControlCreatedEventArgs parametr</param>
        private void OnArrayCountCellBinderControlCreated(object sender, ControlCreatedEventArgs e)
        {
            TSTextBox sourceTextBox = (TSTextBox)e.Control;
            sourceTextBox.CommittedValue += new System.EventHandler(this.OnArrayCountTextBoxCommittedValue);
            sourceTextBox.TypingCommitDelay = -1;
        }

        /// <summary>
        /// Event method to handle the array count textbox committed event.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">event argument.</param>
        private void OnArrayCountTextBoxCommittedValue(object sender, System.EventArgs e)
        {
            this.InvalidatedAndRefreshStepSettings(true);
        }

        /// <summary>
        /// Event method to handle the parameter strategy value change event.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">event argument.</param>
        private void OnStrategyValueTableCommittedValue(object sender, System.EventArgs e)
        {
            this.InvalidatedAndRefreshStepSettings(true);
        }

        /// <summary>
        /// Intializes the specifiers and binders for the property panel control.
        /// </summary>
        private void IntializeSpecifiersAndBinders()
        {
            // initialize dynamic type specifiers and cell binders.
            this.mDynamicStartSpecifier = new ParametricSweepDynamicStartStopStepCountSpecifier(this, "StartExpr", false);
            this.mDynamicStopSpecifier = new ParametricSweepDynamicStartStopStepCountSpecifier(this, "StopExpr", false);
            this.mDynamicStepSpecifier = new ParametricSweepDynamicStartStopStepCountSpecifier(this, "StepExpr", false);
            this.mDynamicSweepCountSpecifier = new ParametricSweepDynamicStartStopStepCountSpecifier(this, "SweepPointsExpr", false);
            this.mDynamicConstantSpecifier = new ExprPropertySpecifier(this, "ConstantExpr", false);

            // Only the dynamic Stop binder names a second lookup, "StartExpr". The other dynamic
            // binders pass an empty string there.
            this.mDynamicStartCellBinder = new ParametricSweepExprCellBinderForIOSessionHandling(mDynamicStartSpecifier, "EDIT_PARAMETER_START", false, false, false, string.Empty, mLeftControl);
            this.mDynamicStopCellBinder = new ParametricSweepExprCellBinderForIOSessionHandling(mDynamicStopSpecifier, "EDIT_PARAMETER_STOP", false, false, false, "StartExpr", mLeftControl);
            this.mDynamicStepCellBinder = new ParametricSweepStepExprCellBinder(mDynamicStepSpecifier, mLeftControl);
            this.mDynamicSweepCountCellBinder = new ParametricSweepCountExprCellBinder(mDynamicSweepCountSpecifier, mLeftControl);
            this.mDynamicConstantCellBinder = new ParametricSweepExprCellBinderForIOSessionHandling(mDynamicConstantSpecifier, this.Translator.Translate("EDIT_PARAMETER_CONSTANT"), false, false, false, string.Empty, mLeftControl);

            // initialize static type specifiers and cell binders.
            this.mStaticStartSpecifier = new ParametricSweepParameterStaticPropertySpecifier(this.LeftControl, "StartExpr");
            this.mStaticStopSpecifier = new ParametricSweepParameterStaticPropertySpecifier(this.LeftControl, "StopExpr");
            this.mStaticStepSpecifier = new ParametricSweepParameterStaticPropertySpecifier(this.LeftControl, "StepExpr");
            this.mStaticSweepCountSpecifier = new ParametricSweepParameterStaticCountPropertySpecifier(this.LeftControl, "SweepPointsExpr");
            this.mStaticConstantSpecifier = new ParametricSweepParameterStaticPropertySpecifier(this.LeftControl, "ConstantExpr");

            this.mStaticStartCellBinder = new TextBoxPropertyPanelCellBinder(mStaticStartSpecifier, this.Translator.Translate("EDIT_PARAMETER_START"));
            this.mStaticStopCellBinder = new TextBoxPropertyPanelCellBinder(mStaticStopSpecifier, this.Translator.Translate("EDIT_PARAMETER_STOP"));
            this.mStaticStepCellBinder = new TextBoxPropertyPanelCellBinder(mStaticStepSpecifier, this.Translator.Translate("EDIT_PARAMETER_STEP"));
            this.mStaticSweepCountCellBinder = new TextBoxPropertyPanelCellBinder(mStaticSweepCountSpecifier, this.Translator.Translate("EDIT_PARAMETER_SWEEP_POINTS"));
            this.mStaticConstantTextCellBinder = new TextBoxPropertyPanelCellBinder(mStaticConstantSpecifier, this.Translator.Translate("EDIT_PARAMETER_CONSTANT"));
            this.mStaticConstantComboBoxCellBinder = new ComboBoxPropertyPanelCellBinder(mStaticConstantSpecifier, this.Translator.Translate("EDIT_PARAMETER_CONSTANT"));

            // All static text boxes share one committed handler, which only refreshes. Validation
            // is left to the text box settings applied in SetTextCellBinderProperties.
            mStaticStartCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(this.OnStaticTextCellBinderControlCreated);
            mStaticStopCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(this.OnStaticTextCellBinderControlCreated);
            mStaticStepCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(this.OnStaticTextCellBinderControlCreated);
            mStaticSweepCountCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(this.OnStaticTextCellBinderControlCreated);
            mStaticConstantTextCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(this.OnStaticTextCellBinderControlCreated);
            mStaticConstantComboBoxCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(this.OnComboBoxCellBinderControlCreated);
        }

        /// <summary>
        /// Intializes specifers and cell binders of the property control and associates the correct strategy based on strategy type.
        /// </summary>
        internal void SetSpecifiersAndCellBindersAccordingToParameterType()
        {
            string strategyTypeValue;
            this.mPropertyListManager.PropertySource.GetPropertyAccessor(this.mParameterTypeSpecifier).TryGetValue(out strategyTypeValue);
            string strategy;
            this.mPropertyListManager.PropertySource.GetPropertyAccessor(this.mStrategySpecifier).TryGetValue(out strategy);
            switch (strategyTypeValue)
            {
                case "Static":
                    string specification;
                    string[] enumValues;
                    // GetParameterValueType reads the first selected parameter. With several
                    // selected, the static boxes are typed after that one.
                    specification = this.GetParameterValueType(out enumValues);

                    // initialize start specifiers and cell binders
                    this.SetTextCellBinderProperties(ref mStaticStartCellBinder, specification);
                    this.mStartSpecifier = this.mStaticStartSpecifier;
                    this.mStartCellBinder = this.mStaticStartCellBinder;

                    // intialize stop specifiers and cell binders
                    this.SetTextCellBinderProperties(ref mStaticStopCellBinder, specification);
                    this.mStopSpecifier = this.mStaticStopSpecifier;
                    this.mStopCellBinder = this.mStaticStopCellBinder;

                    //// intialize step specifiers and cell binders
                    bool setUnspecifiedValueTextAndError = strategy == "StartStopStep";
                    // An empty Step counts as an error only in Start-Stop-Step. Otherwise the cell
                    // shows "---" in gray.
                    this.SetTextCellBinderProperties(ref mStaticStepCellBinder, specification, setUnspecifiedValueTextAndError);
                    this.mStepSpecifier = this.mStaticStepSpecifier;
                    this.mStepCellBinder = this.mStaticStepCellBinder;

                    //// intialize sweepcount specifiers and cell binders
                    bool allowOnlyUnsignedInt = strategy == "StartStopNumPoints";
                    // The local named allowOnlyUnsignedInt is passed in the
                    // setUnspecifiedValueTextAndError position, so an empty count is shown as an
                    // error only for Start-Stop-NumPoints. The fourth argument, true, always makes
                    // the count a UInt64 numeric box.
                    this.SetTextCellBinderProperties(ref mStaticSweepCountCellBinder, specification, allowOnlyUnsignedInt, true);
                    this.mSweepCountSpecifier = this.mStaticSweepCountSpecifier;
                    this.mSweepCountCellBinder = this.mStaticSweepCountCellBinder;

                    // initialize constant specifiers and cell binders
                    this.mConstantSpecifier = this.mStaticConstantSpecifier;
                    // Boolean and enumeration constants are chosen from a list, while everything
                    // else is typed. mConstantSpecifier is the same static specifier in both
                    // branches, and only the binder differs.
                    if (specification == "Boolean" || SweepLoopUtilities.IsEnumSpecification(specification))
                    {
                        this.SetComboBoxSpecifierAndCellBinderProperties(ref mStaticConstantComboBoxCellBinder, ref mStaticConstantSpecifier, enumValues);
                        this.mConstantCellBinder = this.mStaticConstantComboBoxCellBinder;
                    }
                    else
                    {
                        this.SetTextCellBinderProperties(ref mStaticConstantTextCellBinder, specification);
                        this.mConstantCellBinder = this.mStaticConstantTextCellBinder;
                    }

                    break;
                case "Dynamic":
                    this.mStartSpecifier = mDynamicStartSpecifier;
                    this.mStartCellBinder = mDynamicStartCellBinder;
                    this.mStopSpecifier = mDynamicStopSpecifier;
                    this.mStopCellBinder = mDynamicStopCellBinder;
                    this.mStepSpecifier = mDynamicStepSpecifier;
                    this.mStepCellBinder = mDynamicStepCellBinder;
                    this.mSweepCountSpecifier = mDynamicSweepCountSpecifier;
                    this.mSweepCountCellBinder = mDynamicSweepCountCellBinder;
                    this.mConstantSpecifier = mDynamicConstantSpecifier;
                    this.mConstantCellBinder = mDynamicConstantCellBinder;
                    break;
            }
        }

        /// <summary>
        /// Sets the text cell binder properties.
        /// </summary>
        /// <param name="textBoxCellBinder">The text box cell binder.</param>
        /// <param name="section">The section.</param>
        /// <param name="setUnspecifiedValueTextAndError">if set to <c>true</c> [set unspecified value text and error].</param>
        /// <param name="allowOnlyUnsignedInt">if set to <c>true</c> [allow only unsigned int].</param>
        private void SetTextCellBinderProperties(ref TextBoxPropertyPanelCellBinder textBoxCellBinder, string specificationValue, bool setUnspecifiedValueTextAndError = true, bool allowOnlyUnsignedInt = false)
        {
            bool numericProperty = false;
            // NonNegativeInteger is only a placeholder. It takes effect only when numericProperty
            // ends up true, and every branch that sets true also sets a type.
            NumericType numericType = NumericType.NonNegativeInteger;

            // There are no unspecified values in the cells of parameter sweeps.
            textBoxCellBinder.HighlightNonDefaultValues = false;
            textBoxCellBinder.TextBoxProperties.UnspecifiedValue = string.Empty;

            // Its an error if the value of Start, Stop or Constant is empty. That is shown for all strategies.
            // Its also an error for Step but only for the Start-Stop-Step strategy.
            // Step is not applicable if Start-Stop-NumPoints strategy, in which case this will be false and
            // the value shown for step is "---".
            if (setUnspecifiedValueTextAndError)
            {
                textBoxCellBinder.TextBoxProperties.UnspecifiedValueText = "<" + this.Translator.Translate("TE_EMPTY_CONSTANT", "TE_ERRORS") + ">";
                textBoxCellBinder.TextBoxProperties.UnspecifiedValueTextForegroundColor = UITheme.ErrorTextForegroundColor;
            }
            else
            {
                textBoxCellBinder.TextBoxProperties.UnspecifiedValueText = "---";
                textBoxCellBinder.TextBoxProperties.UnspecifiedValueTextForegroundColor = System.Drawing.SystemColors.GrayText;
            }

            // Update the numeric values according to the data type of the parameters.
            // For unsigned int strategies everything except Constant can be numeric and unsigned.
            if (allowOnlyUnsignedInt)
            {
                numericProperty = true;
                numericType = NumericType.UInt64;
            }
            else
            {
                switch (specificationValue)
                {
                    case "64-bit floating point":
                        numericType = NumericType.FloatingPoint;
                        numericProperty = true;
                        break;

                    case "64-bit signed integer":
                        numericProperty = true;
                        numericType = NumericType.Int64;
                        break;

                    case "64-bit unsigned integer":
                        numericProperty = true;
                        numericType = NumericType.UInt64;
                        break;

                    // Non-numeric specifications (string, Boolean, enumeration and so on) get a
                    // free-text box.
                    default:
                        numericProperty = false;
                        break;
                }
            }

            textBoxCellBinder.TextBoxProperties.Numeric = numericProperty;
            textBoxCellBinder.TextBoxProperties.NumericType = numericType;
        }

        /// <summary>
        /// Sets the combo box object specifier and cell binder properties.
        /// </summary>
        /// <param name="comboBoxPropertyPanelCellBinder">The combo box property panel cell binder.</param>
        /// <param name="specifier">The specifier.</param>
        /// <param name="enumValues">The enum values.</param>
        private void SetComboBoxSpecifierAndCellBinderProperties(ref ComboBoxPropertyPanelCellBinder comboBoxPropertyPanelCellBinder, ref IPropertySpecifier specifier, string[] enumValues)
        {
            comboBoxPropertyPanelCellBinder.HighlightNonDefaultValues = false;
            if (enumValues == null)
            {
                // Null enumValues is the Boolean case: the combo box offers exactly True and
                // False.
                comboBoxPropertyPanelCellBinder.ComboBoxProperties.ComboBoxItems = new string[2] { "True", "False" };
            }
            else
            {
                ((ParametricSweepParameterStaticPropertySpecifier)this.mStaticConstantSpecifier).EnumValues = enumValues.ToList<string>();
                comboBoxPropertyPanelCellBinder.ComboBoxProperties.ComboBoxItems = enumValues;
            }
        }

        /// <summary>
        /// Gets the parameter value type.
        /// </summary>
        /// <param name="enumValues">The enum values.</param>
        /// <returns></returns>
        private string GetParameterValueType(out string[] enumValues)
        {
            string displayString;
            PropertyValueTypes valueType;
            PropertyRepresentations representations;
            // Only the first selected object is examined. It throws if nothing is selected.
            PropertyObject propertyObject = this.mPropertyListManager.PropertySource.SelectedObjects.Cast<PropertyObject>().First();
            string specification = SweepLoopUtilities.GetSpecificationDataTypeValue(propertyObject, ParentPanel.SelectedSteps.EditManager.EditContext.Engine, out valueType, out representations, out displayString, out enumValues);
            return specification;
        }

        /// <summary>
        /// Evaluate and set the field values based on the value in the strategy when the current strategy is evaluated.
        /// based on the value of the sweep type.
        /// </summary>
        public void EvaluateFieldsAccordingToStrategy()
        {
            // The method interprets the value of the fields that contains expressions and sets their value in the look up strings (i.e TIE constants)
            // This only happens when the strategy has changed. So the user cannot see this values if the strategy is changed..only when he refreshes the step settings
            // or moves to the next step or if there would be many steps selected. Also this value are not the constant values set to the expression fields, There the values are the evaluated expression
            // and are symbolic representations only.
            string strategy;
            mPropertyListManager.PropertySource.GetPropertyAccessor(this.mStrategySpecifier).TryGetValue(out strategy);
            // A null or empty strategy gives nothing to convert. UseExistingValue and Stream also
            // fall through with no change.
            if (string.IsNullOrEmpty(strategy))
            {
                return;
            }

            if (strategy == "StartStopStep")
            {
                string valueOfStart, valueOfStop, valueOfStep;
                mPropertyListManager.PropertySource.GetPropertyAccessor(this.mStartSpecifier).TryGetValue(out valueOfStart);
                mPropertyListManager.PropertySource.GetPropertyAccessor(this.mStopSpecifier).TryGetValue(out valueOfStop);
                mPropertyListManager.PropertySource.GetPropertyAccessor(this.mStepSpecifier).TryGetValue(out valueOfStep);

                this.EvaluateAndSetValueAccordingToParameterType(this.mStartSpecifier, valueOfStart);
                this.EvaluateAndSetValueAccordingToParameterType(this.mStopSpecifier, valueOfStop);
                this.EvaluateAndSetValueAccordingToParameterType(this.mStepSpecifier, valueOfStep);
            }
            else if (strategy == "StartStopNumPoints")
            {
                string valueOfStart, valueOfStop, valueOfCount;
                mPropertyListManager.PropertySource.GetPropertyAccessor(this.mStartSpecifier).TryGetValue(out valueOfStart);
                mPropertyListManager.PropertySource.GetPropertyAccessor(this.mStopSpecifier).TryGetValue(out valueOfStop);
                mPropertyListManager.PropertySource.GetPropertyAccessor(this.mSweepCountSpecifier).TryGetValue(out valueOfCount);

                this.EvaluateAndSetValueAccordingToParameterType(this.mStartSpecifier, valueOfStart);
                this.EvaluateAndSetValueAccordingToParameterType(this.mStopSpecifier, valueOfStop);
                this.EvaluateAndSetValueAccordingToParameterType(this.mSweepCountSpecifier, valueOfCount);
            }
            else if (strategy == "Array")
            {
                string valueOfArray;
                mPropertyListManager.PropertySource.GetPropertyAccessor(this.mArraySpecifier).TryGetValue(out valueOfArray);

                // An array expression is always evaluated into a literal, whatever the strategy
                // type.
                this.EvaluateExpressionAndSetValue(this.mArraySpecifier, valueOfArray);
            }
            else if (strategy == "Constant")
            {
                string valueOfConstant;
                mPropertyListManager.PropertySource.GetPropertyAccessor(this.mConstantSpecifier).TryGetValue(out valueOfConstant);

                this.EvaluateAndSetValueAccordingToParameterType(this.mConstantSpecifier, valueOfConstant);
            }
        }

        /// <summary>
        /// Evaluates the and set value according to parameter type.
        /// </summary>
        /// <param name="propertySpecifier">The property specifier.</param>
        /// <param name="expressionText">The expression text.</param>
        private void EvaluateAndSetValueAccordingToParameterType(IPropertySpecifier propertySpecifier, string expressionText)
        {
            string strategyTypeValue;
            this.mPropertyListManager.PropertySource.GetPropertyAccessor(this.mParameterTypeSpecifier).TryGetValue(out strategyTypeValue);
            // Static fields hold literal values, so their expression is evaluated into a literal.
            // Dynamic fields keep expression text, so the text is written back unchanged. Any
            // other type value leaves the field untouched.
            switch (strategyTypeValue)
            {
                case "Static":
                    this.EvaluateExpressionAndSetValue(propertySpecifier, expressionText);
                    break;
                case "Dynamic":
                    this.SetConstantTextToValue(propertySpecifier, expressionText);
                    break;
            }
        }

        /// <summary>
        /// Sets the constant text to value.
        /// </summary>
        /// <param name="propertySpecifier">The property specifier.</param>
        /// <param name="value">The value.</param>
        private void SetConstantTextToValue(IPropertySpecifier propertySpecifier, string value)
        {
            // This writes the text as it stands, with no evaluation or validation.
            this.mPropertyListManager.PropertySource.GetPropertyAccessor(propertySpecifier).SetValue(value);
        }

        /// <summary>
        /// Checks the representation.
        /// </summary>
        /// <param name="propertySpecifier">The property specifier.</param>
        /// <param name="representation">The representation.</param>
        /// <param name="evaluatedRepresentation">The evaluated representation.</param>
        /// <returns></returns>
        private bool CheckRepresentation(IPropertySpecifier propertySpecifier, PropertyRepresentations representation, PropertyRepresentations evaluatedRepresentation)
        {
            // The sweep count is exempt from the representation check, so any representation of
            // the right value type is accepted for it. The value-type comparison in the caller
            // still applies.
            return !Object.ReferenceEquals(propertySpecifier, this.mStaticSweepCountSpecifier) &&
                !Object.ReferenceEquals(propertySpecifier, this.mDynamicSweepCountSpecifier) &&
                evaluatedRepresentation != representation;
        }

        /// <summary>
        /// Evaluates the expression and set value.
        /// </summary>
        /// <param name="propertySpecifier">The property specifier.</param>
        /// <param name="expressionText">The expression text.</param>
        private void EvaluateExpressionAndSetValue(IPropertySpecifier propertySpecifier, string expressionText)
        {
            // An empty expression is left as it is. This makes an empty field stay empty rather
            // than be evaluated.
            if (string.IsNullOrEmpty(expressionText))
            {
                return;
            }

            ExpressionWrapper expressionWrapper = new ExpressionWrapper(this.Engine);
            expressionWrapper.Expression.Text = expressionText;

            try
            {
                SequenceContext sequenceContext = this.ParentPanel.SelectedSteps.EditManager.EditContext;
                PropertyObject evaluatedValue = expressionWrapper.Expression.Evaluate(sequenceContext.AsPropertyObject(), NationalInstruments.TestStand.Interop.API.ExpressionEvaluationOptions.EvalOption_NoOptions);
                PropertyValueTypes specificationValueType;
                PropertyRepresentations representation;
                string displayString;
                string[] enumValues;
                // The parameter whose type is checked is taken from the left control's first
                // selected item by its child index. With several parameters selected, only that
                // one is consulted.
                SweepLoopUtilities.GetSpecificationDataTypeValue(this.ParentPanel.SelectedSteps[0].AsPropertyObject().GetPropertyObject("Parameters", NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_NoOptions)
                                        .GetPropertyObjectByOffset(this.mLeftControl.PropertyPanelControl.FirstSelectedItem.DataInfo.ChildIndex, NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_NoOptions), 
                                        sequenceContext.Engine, out specificationValueType, out representation, out displayString, out enumValues);
                // A type or representation mismatch clears the field only for types with no
                // display name. Named types (enumerations, strings, Path) go on to the name check
                // below instead.
                if ((evaluatedValue.Type.ValueType != specificationValueType) || this.CheckRepresentation(propertySpecifier, representation, evaluatedValue.Type.Representation))
                {
                    if (string.IsNullOrEmpty(displayString))
                    {
                        this.SetEmptyValueForSpecifier(propertySpecifier);
                        return;
                    }
                }

                if (!string.IsNullOrEmpty(displayString))
                {
                    string testParameterEnum = string.Empty;
                    // The " (Enumeration)" or " (String)" suffix is stripped so the name can be
                    // compared with the parameter's display string. For example, "Color
                    // (Enumeration)" becomes "Color".
                    if (evaluatedValue.Type.DisplayString.Contains("Enumeration"))
                    {
                        testParameterEnum = evaluatedValue.Type.DisplayString;
                        testParameterEnum = testParameterEnum.Replace(" (Enumeration)", string.Empty);
                    }
                    else if (evaluatedValue.Type.DisplayString.Contains(" (String)"))
                    {
                        testParameterEnum = evaluatedValue.Type.DisplayString;
                        testParameterEnum = testParameterEnum.Replace(" (String)", string.Empty);
                    }

                    // A Path parameter accepts any string value, or a value whose stripped type
                    // name is Path. Every other named type must match the name exactly.
                    if (displayString.Equals("Path"))
                    {
                        if (evaluatedValue.Type.ValueType != PropertyValueTypes.PropValType_String && !testParameterEnum.Equals(displayString))
                        {
                            this.SetEmptyValueForSpecifier(propertySpecifier);
                            return;
                        }
                    }
                    else
                    {
                        if (!testParameterEnum.Equals(displayString))
                        {
                            this.SetEmptyValueForSpecifier(propertySpecifier);
                            return;
                        }
                    }
                }

                // Array elements are joined with ",", and the array lookup is wrapped in braces to
                // form array-literal expression text. For example, 1, 2 and 3 become "{1,2,3}".
                // Other fields get the bare converted text.
                string valToSet = evaluatedValue.GetFormattedValue(string.Empty, NationalInstruments.TestStand.Interop.API.PropertyOptions.PropOption_NoOptions, string.Empty, false, ",");
                valToSet = PropertyObjectUtilities.ConvertStringValueToExpression(evaluatedValue.Type, valToSet);
                if (Object.ReferenceEquals(propertySpecifier, this.mArraySpecifier))
                {
                    valToSet = "{" + valToSet + "}";
                }

                this.mPropertyListManager.PropertySource.GetPropertyAccessor(propertySpecifier).SetValue(valToSet);
            }
            catch (System.Exception)
            {
                // if there is an exception, then det the value to empty.
                this.SetEmptyValueForSpecifier(propertySpecifier);
            }
        }

        /// <summary>
        /// Sets the empty value for specifier.
        /// </summary>
        /// <param name="propertySpecifier">The property specifier.</param>
        private void SetEmptyValueForSpecifier(IPropertySpecifier propertySpecifier)
        {
            // An empty value is the marker for "could not convert". The static cells show it as an
            // error, or as "---" for a Step that does not apply.
            this.mPropertyListManager.PropertySource.GetPropertyAccessor(propertySpecifier).SetValue(string.Empty);
        }

        /// <summary>
        /// Cell binder control created method of session attribute drop down.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">ControlCreatedEventArgs parametr</param>
        private void ParameterCellBinderControlCreated(object sender, ControlCreatedEventArgs e)
        {
            (e.Control as TSComboBox).CommittedValue += new System.EventHandler(this.ParameterValueChanged);
        }

        /// <summary>
        /// Event method for session attribute drop down value change.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">event argument.</param>
        private void ParameterValueChanged(object sender, EventArgs e)
        {
            TSComboBox selectedCombobox = sender as TSComboBox;
            IPropertyValueAccessor accessor = this.mPropertyListManager.PropertySource.GetPropertyAccessor(this.mSessionAttributeIndexSpecifier);
            // The combo box's SelectedIndex is stored, which is -1 when nothing is selected. The
            // channel is then fixed up for the new attribute before the refresh shows it.
            accessor.SetValue(selectedCombobox.SelectedIndex);
            this.SetChannelValueForAttribute();
            this.InvalidatedAndRefreshStepSettings(true);
        }

        /// <summary>
        /// Method to set the channel name for the selected sweepable attribute.
        /// </summary>
        private void SetChannelValueForAttribute()
        {
            SweepAttributeData attributeInformation = this.GetSelectedSweepableSessionAttributeInformation();
            IPropertyValueAccessor accessor = this.mPropertyListManager.PropertySource.GetPropertyAccessor(mSessionAttributeChannelSpecifier);
            if (attributeInformation != null)
            {
                // A non-channel attribute must not keep a channel, so the value is cleared. A
                // channel attribute keeps its existing channel and gets the first listed channel
                // only when empty. That last case requires ChannelNames to hold at least one
                // entry.
                if (!attributeInformation.IsChannel)
                {
                    accessor.SetValue(string.Empty);
                }
                else
                {
                    if (MiscUtil.IsEmpty(accessor.Value as string))
                    {
                        accessor.SetValue(attributeInformation.ChannelNames[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Method to add rows in the property panel.
        /// </summary>
        private void AddRow(ParametricSweepParameterConfigurationControl.RowIds row)
        {
            // The row id is stored with the row, and FindLocation and the binder lookups depend on
            // it.
            mPropertyListManager.AddRow(this.GetRowName(row), this.GetCellBinder(row), (int)row);
        }

        /// <summary>
        /// Event method for getting the Properties of parameter.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event arguments</param>
        private void PropertyListManagerGetProperties(object sender, PropertyListPropertyPanelManager.GetPropertiesEventArgs e)
        {
            e.PropertyList.Clear();
            bool display = true;
            // With no selected object in the left panel, the list stays empty. The Clear above
            // makes sure no stale rows from the previous parameter remain.
            if (this.mLeftControlPanelManager != null && this.mLeftControlPanelManager.SelectedObjectAccessor == null)
            {
                display = false;
            }

            if (display)
            {
                string parameterType = this.GetSelectedParameterType();
                // Session rows bracket the strategy rows: Attribute (and Channel) come first, and
                // Variable is added last, after the strategy-specific rows.
                if (parameterType == "Session")
                {
                    this.AddSessionRowsExceptVariableRow();
                }

                this.AddRow(RowIds.kFirstRowId);
                // Raw text is used so that the switch compares the stored values ("StartStopStep"
                // and so on), not translated display text.
                string strategy = this.mStrategyCellBinder.GetRawText(this.mPropertyListManager.PropertySource);
                string strategyType = this.mParameterTypeCellBinder.GetRawText(this.mPropertyListManager.PropertySource);
                string stepOperation = this.mStepOperationCellBinder.GetRawText(this.mPropertyListManager.PropertySource);

                // The Numeric Format row is offered only for numeric-based specifications, in
                // every strategy that shows it.
                string numericValueType = SweepLoopUtilities.GetParameterSpecificationDataType(this.mPropertyListManager.PropertySource);
                if (strategy != null)
                {
                    switch (strategy)
                    {
                        case "StartStopStep":
                            this.AddRow(RowIds.kStrategyType);
                            this.AddRow(RowIds.kStepOperation);
                            if (SweepLoopUtilities.IsNumericBasedSpecification(numericValueType))
                            {
                                this.AddRow(RowIds.kNumericFormat);
                            }

                            this.AddRow(RowIds.kStart);
                            this.AddRow(RowIds.kStop);
                            this.AddRow(RowIds.kStep);
                            this.AddRow(RowIds.kSweepCount);

                            // Disable the step cell, as its not editable, when we have stepoperation as fixed count
                            // This is to ensure that we will require same number of iterartions to perform all sweeps when such a sweep is edited.
                            this.mPropertyListManager.GetRowInfo(this.mPropertyListManager.NumRows - 1).GetPropertyCellBinder(0).Enabled = false;

                            // then we can edit step and sweep completely
                            this.mStepCellBinder.Enabled = true;
                            // mSweepCountCellBinder is the one binder that GetCellBinder hands to
                            // kSweepCount, kSweepPointsPerDecade and kSweepPointsPerOctave. This
                            // flag therefore applies to all three rows.
                            this.mSweepCountCellBinder.Enabled = false;
                            break;
                        case "StartStopNumPoints":
                            this.AddRow(RowIds.kStrategyType);
                            this.AddRow(RowIds.kStepOperation);
                            if (SweepLoopUtilities.IsNumericBasedSpecification(numericValueType))
                            {
                                this.AddRow(RowIds.kNumericFormat);
                            }

                            this.AddRow(RowIds.kStart);
                            this.AddRow(RowIds.kStop);

                            // Points-per-decade and points-per-octave replace the Step row with a
                            // points row. Linear and logarithmic keep Step (read-only) plus a
                            // point count.
                            if (stepOperation == "PointsPerDecade")
                            {
                                this.AddRow(RowIds.kSweepPointsPerDecade);
                            }
                            else if (stepOperation == "PointsPerOctave")
                            {
                                this.AddRow(RowIds.kSweepPointsPerOctave);
                            }
                            else
                            {
                                this.AddRow(RowIds.kStep);

                                // disable the step cell thats not editable, as fixed count is the specification
                                this.mPropertyListManager.GetRowInfo(this.mPropertyListManager.NumRows - 1)
                                            .GetPropertyCellBinder(0).Enabled = false;
                            }

                            // Any operation other than Linear or Logarithmic shows the
                            // decade/octave count, read-only, instead of a point count.
                            if (stepOperation == "Linear" || stepOperation == "Logarithmic")
                            {
                                this.AddRow(RowIds.kSweepCount);
                            }
                            else
                            {
                                this.AddRow(RowIds.kDecadeOctaveCount);

                                // disable the posts per cell binder, because current step operation is per octave or per decade and not based on an count
                                this.mPropertyListManager.GetRowInfo(this.mPropertyListManager.NumRows - 1)
                                            .GetPropertyCellBinder(0).Enabled = false;
                            }

                            // then we cannot edit step and but can edit sweep point
                            this.mStepCellBinder.Enabled = false;
                            this.mSweepCountCellBinder.Enabled = true;
                            break;
                        case "Array":
                            this.AddRow(RowIds.kStrategyType);
                            if (SweepLoopUtilities.IsNumericBasedSpecification(numericValueType))
                            {
                                this.AddRow(RowIds.kNumericFormat);
                            }

                            // A static array has no expression row because its values are edited
                            // in the value table. Only the count row is shown.
                            if (strategyType == "Dynamic")
                            {
                                this.AddRow(RowIds.kArray);
                            }

                            this.AddRow(RowIds.kArrayCount);
                            break;
                        case "Constant":
                            this.AddRow(RowIds.kStrategyType);
                            if (SweepLoopUtilities.IsNumericBasedSpecification(numericValueType))
                            {
                                this.AddRow(RowIds.kNumericFormat);
                            }

                            this.AddRow(RowIds.kConstant);
                            break;
                        // UseExistingValue and Stream have no Strategy Type row, so static and
                        // dynamic binders make no difference for them.
                        case "UseExistingValue":
                            if (SweepLoopUtilities.IsNumericBasedSpecification(numericValueType))
                            {
                                this.AddRow(RowIds.kNumericFormat);
                            }

                            break;
                        case "Stream":
                            if (SweepLoopUtilities.IsNumericBasedSpecification(numericValueType))
                            {
                                this.AddRow(RowIds.kNumericFormat);
                            }

                            this.AddRow(RowIds.kFieldId);
                            break;
                    }
                }

                if (parameterType == "Session")
                {
                    this.AddRow(RowIds.kVariable);
                }
            }
        }

        /// <summary>
        /// Method to return the sweepable session attribute.
        /// </summary>
        /// <returns>SessionAttribute object.</returns>
        private SweepAttributeData GetSelectedSweepableSessionAttributeInformation()
        {
            string attributeName = this.mPropertyListManager.PropertySource.GetPropertyAccessor(this.SessionAttributeSpecifier).Value as string;
            string sessionName = this.GetSelectedParameterColumnValue(ParametricSweepParametersUserControl.ColumnIds.kValueSession);
            // This returns null when there is no session manager, the session name is empty, the
            // session has no sweepable attributes, or no attribute's DisplayName matches. Callers
            // treat null as "not a channel attribute".
            if (this.LeftControl.SweepSessionManager != null && !string.IsNullOrEmpty(sessionName))
            {
                List<SweepAttributeData> attributes = LeftControl.SweepSessionManager.GetSweepableAttributes(sessionName);
                if (attributes.Count > 0)
                {
                    return attributes.Find(delegate(SweepAttributeData item)
                    {
                        return item.DisplayName == attributeName;
                    });
                }
            }

            return null;
        }

        /// <summary>
        /// Method to add rows for session.
        /// </summary>
        private void AddSessionRowsExceptVariableRow()
        {
            this.AddRow(RowIds.kAttribute);

            // if the attribute is channel based, then add channel rows.
            SweepAttributeData attributeInformation = this.GetSelectedSweepableSessionAttributeInformation();
            if (attributeInformation != null && attributeInformation.IsChannel)
            {
                this.AddRow(RowIds.kChannel);
            }
        }

        #endregion

        #region public properties

        /// <summary>
        /// Determines whether the user can change the value of this widget.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return this.mReadOnly;
            }

            set
            {
                this.mReadOnly = value;
                // The value table is made read-only together with the list, so neither can be
                // edited while locked.
                this.mParamConfigurationPropPanelControl.ReadOnly = value;
                this.mStrategyValueTable.ReadOnly = value;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// Event method to know the drag and drop effect of the sweeps.
        /// </summary>
        /// <param name="sender">the sender object.</param>
        /// <param name="e">event argument.</param>
        private void SweepParamPropPanelControlDragDrop(object sender, DragEventArgs e)
        {
            // A drag with no effect changed nothing, so no refresh is needed.
            if (e.Effect != DragDropEffects.None)
            {
                this.InvalidatedAndRefreshStepSettings(true);
            }
        }

        /// <summary>
        /// Handles the Resize event of the control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void SweepParamPropPanelControlResize(object sender, EventArgs e)
        {
            this.ResizeColumns();
        }

        /// <summary>
        /// Resizes the columns.
        /// </summary>
        private void ResizeColumns()
        {
            int maxRowNameWidth = 0;
            // Widths are measured over every row id, not only the rows currently shown, so the
            // name column does not jump when strategy changes alter the row set.
            for (RowIds rowId = RowIds.kFirstRowId; rowId < RowIds.kNumRows; ++rowId)
            {
                Size rowNameSize = TextRenderer.MeasureText(this.GetRowName(rowId), this.Font);
                if (rowNameSize.Width > maxRowNameWidth)
                {
                    maxRowNameWidth = rowNameSize.Width;
                }
            }

            // See if a scrollbar is needed to determine how much extra space we should have available
            int numLines = Math.Max(0, mParamConfigurationPropPanelControl.GetNumberOfLines() - 1);
            // Max(1, ...) keeps the comparison meaningful when the panel is shorter than one row,
            // such as while collapsed.
            int numLinesThatFit = Math.Max(1, mParamConfigurationPropPanelControl.DisplayRectangle.Height / mParamConfigurationPropPanelControl.RowHeight);
            int extraSpace = (numLines >= numLinesThatFit) ? 18 : 4; // vertical scrollbar required?
            mParamConfigurationPropPanelControl.Columns[0].Width = maxRowNameWidth + extraSpace;

            // Set valueColumn width to be the remaining size
            int valueColumnWidth = mParamConfigurationPropPanelControl.ClientRectangle.Width - (maxRowNameWidth + 2 * extraSpace);
            int minColumnWidth = 80;
            // The value column never shrinks below 80 pixels. The panel scrolls horizontally
            // instead.
            mParamConfigurationPropPanelControl.Columns[1].Width = (valueColumnWidth > minColumnWidth) ? valueColumnWidth : minColumnWidth;
        }

        /// <summary>
        /// Update the "ParameterName" on the ColumnHeader to the selected parameter.
        /// </summary>
        internal void UpdateParameterNameInColumnHeader(ParametricSweepParametersUserControl parametersUserControl)
        {
            // Set the current parameter name
            string currentParameterName = null;
            if (parametersUserControl.PropertyPanelControl.SelectedRows.MultipleRowsSelected)
            {
                currentParameterName = this.Translator.Translate("MULTIPLE_PARAMETERS");
            }
            else
            {
                IPropertySpecifier propertySpecifier = parametersUserControl.GetPropertySpecifier(ParametricSweepParametersUserControl.ColumnIds.kName);
                currentParameterName = (string)parametersUserControl.GetPropertyValueAccessor(propertySpecifier).Value;
            }

            // A null name leaves an empty header instead of the "PLACEHOLDER" text set in
            // Initialize.
            mParamConfigurationPropPanelControl.Columns[1].Name = ((currentParameterName == null) ? string.Empty : currentParameterName);
        }

        /// <summary>
        /// Refreshes appearance of the control to account for changes in the control context.
        /// It is called before the control contents are refreshed.
        /// </summary>
        public override void RefreshAppearance()
        {
            this.RefreshReadOnlyState();
        }

        /// <summary>
        /// Refreshes the empty state of the Sweep Strategy
        /// </summary>
        private void RefreshReadOnlyState()
        {
            bool emptySessionName = false;
            if (this.GetSelectedParameterType() == "Session")
            {
                emptySessionName = string.IsNullOrEmpty(this.GetSelectedParameterColumnValue(ParametricSweepParametersUserControl.ColumnIds.kValueSession));
            }

            // The editor is read-only when the edit manager is read-only, when a session parameter
            // has no session chosen, or when parameter editing is locked. A session without a name
            // gives no attribute list to configure.
            this.ReadOnly = this.ParentPanel.SelectedSteps.EditManager.ReadOnly || emptySessionName || this.mLeftControl.ParameterEditingIsLocked;
        }

        /// <summary>
        /// Refreshes contents of the control to show the current contents of the property.
        /// </summary>
        public void RefreshContents(PropertyObject context)
        {
            // Read-only state and context are set first. Binders are reselected before the list
            // manager refreshes, so the rows are built with the binders for the current static or
            // dynamic type.
            this.RefreshReadOnlyState();
            this.mParamConfigurationPropPanelControl.Context = context;
            this.SetSpecifiersAndCellBindersAccordingToParameterType();
            this.mPropertyListManager.Refresh();
            this.mParamConfigurationPropPanelControl.Refresh();
            this.RefreshStrategyValueTable();
            // The value column header shows the single selected parameter's name, or the
            // translated text for multiple parameters.
            this.UpdateParameterNameInColumnHeader(this.mLeftControl as ParametricSweepParametersUserControl);
        }

        /// <summary>
        /// Invalidates and refresh the step settings panel.
        /// </summary>
        /// <param name="doDelayRefresh">flag specifying whether to refresh all the parameters.</param>
        internal override void InvalidatedAndRefreshStepSettings(bool doDelayRefresh)
        {
            this.PropertyPanelControl.Invalidate();
            if (doDelayRefresh)
            {
                // DelayRefresh postpones rebuilding the rows. The value table and left panel below
                // are still refreshed immediately.
                mPropertyListManager.DelayRefresh();
            }

            // pass the new context to the strategy value table
            this.RefreshStrategyValueTable();

            // Refresh the middle control.
            this.mLeftControl.RefreshNonDragonWidgets(StepSettingsPanel.RefreshReasons.Force);
            this.mLeftControlPanelManager.PropertyPanelControl.Invalidate();
        }

        /// <summary>
        /// Method to refresh the strategy value table.
        /// </summary>
        private void RefreshStrategyValueTable()
        {
            PropertyObject firstSelectedStep = (this.mLeftControl as ParametricSweepParametersUserControl).GetSelectedParameter();
            if (firstSelectedStep != null)
            {
                SequenceContext context = this.ParentPanel.SelectedSteps.EditManager.EditContext;
                UInt64 possibleValuesCount = SweepLoopUtilities.GetSweepParameterStrategyEditTimeValuesCount(firstSelectedStep, context);
                // The warning is shown only when the count exceeds the generation limit and the
                // table has not computed values yet, so repeated refreshes do not show it again.
                if (possibleValuesCount > SweepLoopUtilities.MaximumNumberOfParameterValuesToGenerate)
                {
                    if (!this.mStrategyValueTable.ValueHasBeenComputed)
                    {
                        ParametricSweepParametersUserControl.ShowInfoMessage(
                            this.Translator.Translate("TOO_MANY_PARAMETER_VALUES").Replace("%1", possibleValuesCount.ToString())
                            .Replace("%2", SweepLoopUtilities.MaximumNumberOfParameterValuesToGenerate.ToString()),
                            this.mStrategyValueTable,
                            MessageType.Information,
                            Placement.AboveTopRight);
                        // DoEvents lets the message paint before the potentially long value
                        // generation below blocks the UI thread.
                        Application.DoEvents();
                    }
                }
            }

            // The table is refreshed even when no parameter is selected, so it clears instead of
            // showing the previous parameter's values.
            using (new AutoWaitCursor())
            {
                this.mStrategyValueTable.RefreshControlValue();
            }
        }

        #endregion

        #region ISupportsGotoChild methods

        /// <summary>
        /// Returns location information that can later be used to select a particular child control via a call to GotoChildControl.
        /// </summary>
        /// <param name="childControls"></param>
        /// <returns></returns>
        public object GetChildLocation(Stack childControls)
        {
            StrategyGotoLocationInformation parameterLoopingControlLocation = new StrategyGotoLocationInformation();
            parameterLoopingControlLocation.SelectedParameters = ((ParametricSweepParametersUserControl)this.LeftControl).SelectedSweepParameterIndexes.CreateOrderedIndexList();

            // Entries are popped until this panel or the value table is found. Whatever remains on
            // the stack is handed to that child to describe the location inside it. Unrelated
            // entries are discarded.
            while (childControls.Count > 0)
            {
                Control childControl = childControls.Peek() as Control;
                if (Object.ReferenceEquals(childControl, this.mStrategyValueTable))
                {
                    childControls.Pop();

                    parameterLoopingControlLocation.GotoValueTable = true;
                    parameterLoopingControlLocation.Location = this.mStrategyValueTable.GetChildLocation(childControls);
                    return parameterLoopingControlLocation;
                }
                else
                {
                    if (Object.ReferenceEquals(this.mParamConfigurationPropPanelControl, childControl))
                    {
                        childControls.Pop();

                        parameterLoopingControlLocation.Location = this.mParamConfigurationPropPanelControl.GetChildLocation(childControls);
                        return parameterLoopingControlLocation;
                    }

                    childControls.Pop();
                }
            }

            // Could not find a location in the property panel.
            return null;
        }

        /// <summary>
        /// Selects a child control with toplevel UI containment in the UI containment hierarchy
        /// of a Goto-able control. Used for implementing the Goto Location command.
        /// </summary>
        /// <param name="childLocation"></param>
        /// <param name="selectionStart"></param>
        /// <param name="selectionLength"></param>
        public Component GotoChildControl(object childLocation, ref int selectionStart, ref int selectionLength)
        {
            StrategyGotoLocationInformation parameterLoopingControlLocation = childLocation as StrategyGotoLocationInformation;
            if (parameterLoopingControlLocation != null)
            {
                ((ParametricSweepParametersUserControl)this.LeftControl).SelectSweepParameterRows(parameterLoopingControlLocation.SelectedParameters);
                if (parameterLoopingControlLocation.GotoValueTable)
                {
                    return this.mStrategyValueTable.GotoChildControl(parameterLoopingControlLocation.Location, ref selectionStart, ref selectionLength);
                }
                else
                {
                    return this.mParamConfigurationPropPanelControl.GotoChildControl(parameterLoopingControlLocation.Location, ref selectionStart, ref selectionLength);
                }
            }

            PropertyObjectPartDescriptor location = childLocation as PropertyObjectPartDescriptor;
            if (location != null)
            {
                // ArrayExpr is edited in the value table, so its find results are routed there.
                // Every other lookup goes to the property list.
                if (location.PropertyLookupString == "ArrayExpr")
                {
                    return this.mStrategyValueTable.GotoChildControl(childLocation, ref selectionStart, ref selectionLength);
                }
                else
                {
                    return this.mParamConfigurationPropPanelControl.GotoChildControl(childLocation, ref selectionStart, ref selectionLength);
                }
            }

            return null;
        }

        #endregion

        #region ISupportsFindLocation methods

        /// <summary>
        /// Finds the location spec.
        /// </summary>
        /// <param name="lookupString">The lookup string.</param>
        /// <param name="element">The element.</param>
        /// <returns></returns>
        public LocationSpec FindLocation(string lookupString, PropertyObjectElements element)
        {
            for (RowIds rowId = RowIds.kFirstRowId; rowId < RowIds.kNumRows; ++rowId)
            {
                // Every RowIds value below kNumRows must have a case in GetCellBinder. A new id
                // without a case returns null here and throws. Rows that share a binder are tested
                // more than once, and the first match wins.
                if (this.GetCellBinder(rowId).IsBoundToLocation(lookupString, element))
                {
                    LocationSpec location = new LocationSpec(mParamConfigurationPropPanelControl);
                    location.AppendLocation(new PropertyObjectPartDescriptor(lookupString, element));
                    return location;
                }
            }

            return null;
        }

        internal string GetSelectedParameterType()
        {
            return this.GetSelectedParameterColumnValue(ParametricSweepParametersUserControl.ColumnIds.kSpecification);
        }

        internal string GetSelectedParameterColumnValue(ParametricSweepParametersUserControl.ColumnIds columnID)
        {
            ParametricSweepParametersUserControl leftControl = (ParametricSweepParametersUserControl)this.LeftControl;
            return mPropertyListManager.PropertySource.GetPropertyAccessor(leftControl.GetPropertySpecifier(columnID)).Value as string;
        }

        /// <summary>
        /// Check whether all the selected parameters has numeric specification, if not return false else return true.
        /// </summary>
        internal bool DoesAllSelectedParametersHasNumericSpecification
        {
            get
            {
                foreach (object rootProperty in mPropertyListManager.PropertySource.SelectedObjects)
                {
                    // Parameters with no specification count as numeric-compatible. An empty
                    // selection also yields true.
                    if (!this.IsSpecificationEmpty(rootProperty) && !this.IsNumericBasedSpecification(rootProperty))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        private bool IsSpecificationEmpty(object rootProperty)
        {
            ParametricSweepParametersUserControl leftControl = (ParametricSweepParametersUserControl)this.LeftControl;
            IPropertySpecifier specificationSpecifier = leftControl.GetPropertySpecifier(ParametricSweepParametersUserControl.ColumnIds.kSpecification);
            string value = specificationSpecifier.GetValue(rootProperty) as string;
            return string.IsNullOrEmpty(value);
        }

        private bool IsNumericBasedSpecification(object rootProperty)
        {
            ParametricSweepParametersUserControl leftControl = (ParametricSweepParametersUserControl)this.LeftControl;
            IPropertySpecifier specificationSpecifier = leftControl.GetPropertySpecifier(ParametricSweepParametersUserControl.ColumnIds.kSpecification);
            string value = specificationSpecifier.GetValue(rootProperty) as string;
            
            if (!string.IsNullOrEmpty(value))
            {
                if (value == "64-bit floating point" || value == "64-bit signed integer" || value == "64-bit unsigned integer")
                {
                    return true;
                }
            }

            // A session counts as numeric unless its selected attribute is known and non-numeric.
            // With no session or attribute chosen, it defaults to numeric.
            if (value == "Session")
            {
                // Get value of current session
                string currentSession = this.GetSelectedParameterColumnValue(ParametricSweepParametersUserControl.ColumnIds.kValueSession);
                string currentAttribute = this.mPropertyListManager.PropertySource.GetPropertyAccessor(this.SessionAttributeSpecifier).Value as string;
                // Session and attribute are read from the current selection, not from
                // rootProperty. Every session parameter in the loop therefore gets the same
                // answer.
                if (!string.IsNullOrEmpty(currentSession) && !string.IsNullOrEmpty(currentAttribute))
                {
                    SweepAttributeData attribute = leftControl.SweepSessionManager.GetSweepableAttributes(currentSession)
                                                                 .Find(x => x.DisplayName == currentAttribute);
                    if (attribute != null && !attribute.IsNumericDataType)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        #endregion

        #region protected methods

        /// <summary>
        /// Protected method to Dispose the object.
        /// </summary>
        /// <param name="disposing">describes weather to dispose or not.</param>
        protected override void Dispose(bool disposing)
        {
            // components stays null in this control, because InitializeComponent never creates it.
            // The check keeps Dispose from failing in that case.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region private methods

        /// <summary>
        /// This method is is used to initialize the widgets related to this control and registering the event handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.mParamConfigurationPropPanelControl = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl();
            mStrategyValueTable = new ParametricSweepLoopStrategyValueTable();
            mSplitContainer = new SplitContainer();
            (this.mSplitContainer as System.ComponentModel.ISupportInitialize).BeginInit();
            this.mSplitContainer.Panel1.SuspendLayout();
            this.mSplitContainer.Panel2.SuspendLayout();
            this.mSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // mParamConfigurationPropPanelControl
            // 
            this.mParamConfigurationPropPanelControl.AutomaticStateHandling = false;
            this.mParamConfigurationPropPanelControl.BackColor = System.Drawing.SystemColors.Window;
            this.mParamConfigurationPropPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mParamConfigurationPropPanelControl.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mParamConfigurationPropPanelControl.Location = new System.Drawing.Point(0, 0);
            this.mParamConfigurationPropPanelControl.Name = "mParamConfigurationPropPanelControl";
            this.mParamConfigurationPropPanelControl.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mParamConfigurationPropPanelControl.Size = new System.Drawing.Size(474, 373);
            this.mParamConfigurationPropPanelControl.TabIndex = 0;
            // 
            // mStrategyValueTable
            // 
            this.mStrategyValueTable.BackColor = System.Drawing.SystemColors.Window;
            this.mStrategyValueTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mStrategyValueTable.Location = new System.Drawing.Point(0, 0);
            this.mStrategyValueTable.CommandDescription = "EDIT_PARAMETER_STATIC_VALUE";
            this.mStrategyValueTable.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mStrategyValueTable.Name = "mStrategyValueTable";
            this.mStrategyValueTable.Size = new System.Drawing.Size(234, 373);
            this.mStrategyValueTable.TabIndex = 2;
            // 
            // mSplitContainer
            // 
            this.mSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.mSplitContainer.Name = "mSplitContainer";
            // 
            // mSplitContainer.Panel1
            // 
            this.mSplitContainer.Panel1.Controls.Add(this.mParamConfigurationPropPanelControl);
            // 
            // mSplitContainer.Panel2
            // 
            this.mSplitContainer.Panel2.Controls.Add(mStrategyValueTable);
            this.mSplitContainer.Size = new System.Drawing.Size(712, 373);
            this.mSplitContainer.SplitterDistance = 474;
            this.mSplitContainer.TabIndex = 1;
            // 
            // ParametricSweepParameterConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mSplitContainer);
            this.Name = "ParametricSweepParameterConfigurationControl";
            this.Size = new System.Drawing.Size(712, 373);
            this.mSplitContainer.Panel1.ResumeLayout(false);
            this.mSplitContainer.Panel2.ResumeLayout(false);
            (this.mSplitContainer as System.ComponentModel.ISupportInitialize).EndInit();
            this.mSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion private methods
    }
}
