/*
 * Edits the sweep parameters of the first selected step, shown as rows in a property panel where
 * each ColumnIds value maps to a header caption, tooltip, image, width, property specifier and
 * cell binder. Dragging selected rows packs their property objects into a drag data object and
 * records the span of indexes being moved. The add-parameter drop-down offers a plain add and a
 * CSV import, and the import is enabled or disabled each time the menu opens. A static helper
 * creates the variables named by a new sweep step's value expressions and posts their undo items
 * as one. Shared state includes the cached session manager and the dragging range, which stay in
 * fields between calls.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using Newtonsoft.Json;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Panel that edits the parameters of a parametric sweep loop step.
    /// </summary>
    public partial class ParametricSweepParametersUserControl : SweepParametersControl, ISupportsFindLocation, ISupportsGotoChild
    {
        #region Fields

        internal const string STEP_PROP_NUMBER_SESSIONS = "NumberOfIOSessions";
        internal const string FILEGLOBAL_LOOKUP_STRING = "Data.FileGlobalDefaults";
        internal const string STATIONGLOBAL_LOOKUP_STRING = "Data";
        private const int DEFAULT_LEVEL = 0;
        /// <summary>
        /// Format name passed to GetDragDataObject when the dragged parameter objects are packaged,
        /// so drop targets can recognise this control's drag payload.
        /// </summary>
        private const string DRAG_OBJECT_FORMAT = "Parameteric Sweep Binary";
        private const string TOTAL_NUMBER_OF_LOOPS_TOOL_TIP = "TOTAL_NUMBER_OF_LOOPS_TOOL_TIP";
        private const string DYNAMIC_PARAMETERS_TOOLTIP = "DYNAMIC_PARAMETERS_TOOLTIP";

        private bool mReadOnly;
        private bool mParameterEditingIsLocked;
        private bool mDisableTestVectorButton;
        private BarButtonItem mAddParameterFromFileMenuItem;
        private PropertyArrayPropertyPanelManager mParametersPanelManager;
        private MovementManager mMovementManager;
        private ArrayList mDataTypeItems;
        private IPropertySpecifier mSweepParameterNamePropertySpecifier;
        private ParametricSweepSpecificationPropertySpecifier mSweepParameterSpecificationPropertySpecifier;
        private ParameterLogPropertySpecifier mSweepParameterLogPropertySpecifier;
        private ParametricSweepParameterValueExprPropertySpecifer mSweepParameterValueExprPropertySpecifier;
        private ParametricSweepSessionPropertySpecifier mSweepParameterSessionPropertySpecifier;
        private ParametricSweepSettingsPropertySpecifier mSweepRangePropertySpecifier;
        private ParametricSweepLevelPropertySpecifier mSweepParameterLevelPropertySpecifier;
        private ParametricSweepEnabledPropertySpecifier mSweepParameterEnabledPropertySpecifier;
        private SessionManager mSweepSessionManager;
        private ParametricSweepNameCellBinder mNameCellBinder;
        private CheckBoxPropertyPanelCellBinder mEnabledCellBinder;
        private TextBoxPropertyPanelCellBinder mLevelCellBinder;
        private SweepLoopParameterDataTypeDropDownCellBinder mSpecificationCellBinder;
        private ParametricSweepValueExprCellBinder mValueExprCellBinder;
        private ParametericSweepSessionCellBinder mSessionCellBinderCellBinder;
        private TextBoxPropertyPanelCellBinder mSweepRangeCellBinder;
        private ParameterLogCellBinder mLogCellBinder;
        private ToastMessageControl mErrorToastMessage;
        private SummaryErrorHandler mSummaryErrorHandler;
        private MoveLeftRightParameterMethodSpecifier mMoveLeftRightParameterMethodSpecifier;
        private MoveUpDownParameterMethodSpecifier mMoveUpDownParameterMethodSpecifier;
        private RemoveParameterMethodSpecifier mRemoveParameterMethodSpecifier;
        private InsertParameterMethodSpecifier mInsertParameterMethodSpecier;
        private EnableAllTestVectorsMethodSpecifier mEnableAllTestVectorsMethodSpecifier;

        private IContainer components;
        private TSSplitContainer mSplitContainer;
        private ParametricSweepPropertyPanelControl mSweepParametersPropertyPanelControl;
        private TSPanel mButtonPanel;
        private PropertyPanelControlEditButton mMoveDownParameterButton;
        private PropertyPanelControlEditButton mMoveUpParameterButton;
        private PropertyPanelControlEditButton mRemoveParameterButton;
        private AddParameterDropDownButton mAddParameterDropDownButton;
        private PopupMenu mAddParameterPopupMenu;
        private ParametricSweepParameterConfigurationControl mSweepParameterConfigurationControl;
        private TSPanel mParametersHoldingPanel;
        private PropertyPanelControlEditButton mEnableAllTestVectorsButton;
        private PropertyPanelControlEditButton mGenerateTestVectorsButton;
        private System.Windows.Forms.ToolTip mNumberOfLoopsLabelToolTip;
        private System.Windows.Forms.ToolTip mRenameErrorTooltip;
        private TSLabel mMultipleParameterOfDifferentTypeLabel;
        private PropertyPanelControlEditButton mMoveRightParameterButton;
        private PropertyPanelControlEditButton mMoveLeftParameterButton;
        private SeparatorControl mSeparator1Control;
        private SeparatorControl mSeparator2Control;
        private SeparatorControl mSeparator3Control;
        private SeparatorControl mSeparator4Control;
        private SeparatorControl mSeparator5Control;
        private TableLayoutPanel mCountTableLayoutPanel;
        private PictureBox mDynamicAndStreamImagePictureBox;
        private TSLabel mNumberOfLoopsLabel;
        private TSLabel mNumberOfLoopsCountLabel;
        private TSLabel mNumberOfLoopsDisabledLabel;
        private TSPanel mTopPanelHolder;
        private TSPanel mCountAndErrorsPanel;
        private TSPanel mErrorPanel;
        private TSLabel mErrorCountLabel;
        private TSLabel mWarningsCountLabel;
        private PictureBox mWarningsImage;
        private PictureBox mErrorsImage;
        private System.Windows.Forms.ToolTip mErrorSummaryToolTip;
        private TSPanel mMultipleSweepSelectedPanel;
        private TSLabel mMultipleSweepStepLabel;

        /// <summary>
        /// Both ends start at -1, so before any drag IsPresentInDraggingIndexs is true only for -1
        /// and no real row index (0 or more) falls inside the range.
        /// </summary>
        private int mFirstDraggingIndex = -1;
        private int mLastDraggingIndex = -1;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ParametricSweepParametersUserControl"/> class.
        /// </summary>
        public ParametricSweepParametersUserControl() : base("SWEEP_LOOP_STEP_TYPE")
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        internal string ChangeVariableTypeMessage { get; set; }

        internal MessageType ChangeVariableTypeMessageType { get; set; }

        internal MovementManager MoveManager => mMovementManager;

        /// <summary>
        /// Reads only the first selected step, so at least one step must be selected before this is
        /// used.
        /// </summary>
        internal PropertyObject Parameters => StepSettingsPanel.SelectedSteps[0].AsPropertyObject().GetPropertyObject(Parameters_LookupString, 0);

        internal PropertyPanelControl PropertyPanelControl => mSweepParametersPropertyPanelControl;

        internal SummaryErrorHandler ErrorHandler => mSummaryErrorHandler;

        #endregion

        #region Overrides

        internal override SweepParameterConfigurationControl SweepParameterConfigurationControl => mSweepParameterConfigurationControl;

        /// <summary>
        /// Created on first access and cached, so the manager stays bound to the sequence of the
        /// edit context that existed at that first call.
        /// </summary>
        internal override SessionManager SweepSessionManager => mSweepSessionManager ??
                (mSweepSessionManager = new SessionManager(StepSettingsPanel.SelectedSteps.EditManager.EditContext.Sequence, Engine));

        #endregion

        #region Private Stuff

        /// <summary>
        /// Inclusive on both ends. With a range of 2..5, indexes 2 and 5 match and 6 does not.
        /// </summary>
        internal bool IsPresentInDraggingIndexs(int index)
        {
            return index >= mFirstDraggingIndex && index <= mLastDraggingIndex;
        }

        /// <summary>
        /// Collects the selected rows in ascending order, takes the first selected property object
        /// of each row, and stores the lowest and highest indexes as the dragging range. The range
        /// covers the whole span, so selecting rows 1 and 4 gives 1..4 and row 2 also counts as
        /// inside it. With one selected row, both ends get the same index.
        /// </summary>
        void mPropertyControl_ItemDrag(object sender, ItemDragEventArgs e)
        {
            //Get the items being dragged
            IList<int> sortedSelectedIndexes = SelectedSweepParameterIndexes.CreateOrderedIndexList();
            int count = sortedSelectedIndexes.Count;
            PropertyObject[] objects = new PropertyObject[count];

            for (int index = 0; index < sortedSelectedIndexes.Count; index++)
            {
                // Each row's accessor may hold several selected objects. Only the first is taken,
                // and if there is none that array slot stays null.
                IEnumerator enumerator = mParametersPanelManager.RootData.CollectionAccessor[sortedSelectedIndexes[index]]
                    .GetPropertyObjectAccessor(string.Empty).SelectedObjects.GetEnumerator();

                if (enumerator.MoveNext())
                {
                    objects[index] = (PropertyObject)enumerator.Current;
                }

                if (index == 0)
                {
                    //Get the first drag source index 
                    mFirstDraggingIndex = sortedSelectedIndexes[index];
                }

                if(index == count -1)
                {
                      //Get the last drag source index 
                    mLastDraggingIndex = sortedSelectedIndexes[index];  
                }
            }
            // The data object and the dragging range are built before the button check, so they
            // are recorded even when the drag does not start.
            DataObject dragDataObject = PropertyPanelControlWithDragDrop.GetDragDataObject(Engine, objects, DRAG_OBJECT_FORMAT);

            // A drag begins only for the left mouse button and only when the panel reports it can
            // drag. The only effect offered is Move.
            if (e.Button == MouseButtons.Left && mSweepParametersPropertyPanelControl.CanDrag())
            {
                mSweepParametersPropertyPanelControl.DoDragDrop(dragDataObject, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// Text defaults to null for image-only buttons. The image is looked up by key in the
        /// shared image list, and binding to the panel lets the button act on its selection.
        /// </summary>
        void InitializeButton(PropertyPanelControlEditButton button, string imageName, string text = null)
        {
            button.Text = text;
            button.Image = TSImages.ImageList.Images[imageName];
            button.PropertyPanelControl = mSweepParametersPropertyPanelControl;
        }

        void InitializeAddParameterDropDownButton()
        {
            // The popup menu needs its BarManager before any item is created, because
            // CreateAddParameterContextMenuItem builds each item from
            // mAddParameterPopupMenu.Manager. Assigning Form ties the manager to this control.
            BarManager manager = new BarManager() { Form = this };

            mAddParameterPopupMenu.Manager = manager;
            BarButtonItem addParameter = CreateAddParameterContextMenuItem(Translator.Translate("ADD_PARAMETER_COMMAND"));
            // Kept in a field so its Enabled state and hint can be changed each time the drop-down
            // opens.
            mAddParameterFromFileMenuItem = CreateAddParameterContextMenuItem(Translator.Translate("ADD_PARAMETER_FROM_CSV_FILE_COMMAND"));

            mAddParameterPopupMenu.AddItem(addParameter);
            mAddParameterPopupMenu.AddItem(mAddParameterFromFileMenuItem);
            mAddParameterDropDownButton.ImageOptions.Image = TSImages.ImageList.Images["insert.ico"];
            mAddParameterDropDownButton.CommandDescription = Translator.Translate("ADD_PARAMETER_COMMAND");
            mAddParameterDropDownButton.ToolTip = Translator.Translate("ADD_PARAMETER_COMMAND");
            mAddParameterDropDownButton.PropertyPanelControl = mSweepParametersPropertyPanelControl;
            // The CSV item's availability is recomputed every time the drop-down is shown, not
            // once at setup.
            mAddParameterDropDownButton.ShowDropDownControl += OnAddParameterDropDownButtonShowDropDownControl;
        }

        /// <summary>
        /// Both menu items share the same image and click handler. The handler tells them apart by
        /// caption.
        /// </summary>
        BarButtonItem CreateAddParameterContextMenuItem(string caption)
        {
            BarButtonItem addParameter = new BarButtonItem(mAddParameterPopupMenu.Manager, caption);
            addParameter.ImageOptions.Image = TSImages.ImageList.Images["insert.ico"];
            addParameter.ItemClick += OnAddParameterItemClick;
            return addParameter;
        }

        void OnAddParameterItemClick(object sender, ItemClickEventArgs e)
        {
            // The items are told apart by comparing the clicked caption with the translated
            // add-parameter text. Any other caption runs the CSV import.
            if (e.Item.Caption == Translator.Translate("ADD_PARAMETER_COMMAND"))
            {
              AddParameter();
            }
            else
            {
                AddParametersFromCSVFile();
            }
        }

        void OnAddParameterDropDownButtonShowDropDownControl(object sender, ShowDropDownControlEventArgs e)
        {
            bool enableMenuItem = true;    
            // The multiple-levels check comes first. When it fails, the stream-parameter check is
            // skipped and only the multiple-levels hint is set.
            if (mMovementManager.ParametersAtMultipleLevel)
            {
                enableMenuItem = false;
                mAddParameterFromFileMenuItem.Hint = Translator.Translate("CANNOT_ADD_PARAMETERS_FROM_CSV_FILE_MULTIPLE_LEVELS_TOOLTIP");
            }
            else
            {
                string errorMessage;
                // Only the first selected step is checked for existing stream parameters.
                if(SweepLoopUtilities.HasStreamParameters(StepSettingsPanel.SelectedSteps[0],Translator, out errorMessage))
                {
                    enableMenuItem = false;
                    mAddParameterFromFileMenuItem.Hint = Translator.Translate("CANNOT_ADD_PARAMETERS_FROM_CSV_FILE_EXISTING_STREAM_TOOLTIP");
                }
            }
            
            mAddParameterFromFileMenuItem.Enabled = enableMenuItem;
            // Screen tips show only while the CSV item is disabled, so its hint explains why it is
            // unavailable. A hint left from an earlier opening stays hidden while the item is
            // enabled.
            mAddParameterPopupMenu.Manager.ShowScreenTipsInMenus = !enableMenuItem;
        }

        /// <summary>
        /// Creates the variables referenced by the parameter value expressions of a new sweep loop step
        /// and posts the resulting undo item to the user interface.
        /// </summary>
        /// <param name="sequenceContext">The current sequence context (input).</param>
        public static void OnNewSweepLoopStep(SequenceContext sequenceContext)
        {
            // The helper is built from the same context as the step, so variable containers and
            // names are resolved against that sequence.
            VariableManipulationHelper variableManipulationHelper = new VariableManipulationHelper(sequenceContext);
            PropertyObject parameters = sequenceContext.Step.AsPropertyObject().GetPropertyObject(Parameters_LookupString, 0);
 
            int numberOfParameters = parameters.GetNumElements();

            UndoStack undoStack = sequenceContext.Engine.NewUndoStack();

            // Each parameter is tried on its own. A parameter whose expression is not valid for
            // variable creation, or whose creation yields no undo item, adds nothing to the stack.
            for (int index = 0; index < numberOfParameters; index++)
            {
                PropertyObject parameter = parameters.GetPropertyObjectByOffset(index, 0);
                //Make sure it is a valid expression to create a variable
                string expression = parameter.GetValString(ParamExprSettings_ValueExpr_LookupString, 0);

                if (variableManipulationHelper.IsValidExpressionForVariableCreation(expression))
                {
                    PropertyObject container = variableManipulationHelper.GetVariableContainerFromExpression(expression);
                    string variableName = variableManipulationHelper.GetVariableNameFromExpression(expression);

                    IUndoItem undoItem;
                    bool createdFileGlobal;
                    if (variableManipulationHelper.CreateVariableAndAssignToParameterValue(parameter, container, variableName, true, true, out undoItem, out createdFileGlobal, null)
                        && undoItem != null)
                    {
                        undoStack.Push(undoItem);
                    }
                }
            }

            // Nothing is posted when no variable was created.
            if(undoStack.UndoItems.Count > 0)
            {
                // Merges every pushed item into one, so a single undo reverses all the variables.
                // For example, with three parameters of which two create variables, two items are
                // pushed and merged into one.
                undoStack.AggregateTopUndoItems(undoStack.UndoItems.Count);

                // The merged item is removed from the stack and carried as the message's data, so
                // the receiver of the UI message gets that one undo item.
                sequenceContext.Engine.PostUIMessage(null, null, UIMessageCodes.UIMsg_ModalDialog,
                                                     0.0, string.Empty, undoStack.UndoItems.Remove(0), true);
            }
        }
        #endregion

        #region Helper Private Methods
        /// <summary>
        /// Returns a translated caption from a resource key. The first, level and log columns get
        /// an empty key and so show no caption text. Level and log show header images from
        /// GetColumnImageIndex instead. Any other id fails the debug assertion and leaves the key
        /// null.
        /// </summary>
        private string GetColumnName(ColumnIds id)
        {
            string name = null;
            switch (id)
            {
                case ColumnIds.kFirstColumn:
                    name = string.Empty;
                    break;
                case ColumnIds.kLevel:
                    name = string.Empty;
                    break;
                case ColumnIds.kName:
                    name = "PARAMETER_NAME_COLUMN";
                    break;
                case ColumnIds.kSpecification:
                    name = "PARAMETER_TYPE_COLUMN";
                    break;
                case ColumnIds.kLog:
                    name = string.Empty;
                    break;
                case ColumnIds.kValue:
                    name = "PARAMETER_VALUE_EXPR_COLUMN";
                    break;
                case ColumnIds.kSweepRange:
                    name = "PARAMETER_SWEEP_RANGE_COLUMN";
                    break;
                default:
                    Debug.Assert(false);
                    break;
            }
            return Translator.Translate(name);
        }

        /// <summary>
        /// Every column handled here has a tooltip key, including the caption-less ones, so
        /// icon-only headers still explain themselves. The sweep range column uses the settings
        /// tooltip key.
        /// </summary>
        private string GetColumnToolTip(ColumnIds id)
        {
            string name = null;
            switch (id)
            {
                case ColumnIds.kFirstColumn:
                    name = "PARAMETER_ENABLE_COLUMN_TOOL_TIP";
                    break;
                case ColumnIds.kLevel:
                    name = "PARAMETER_LEVEL_COLUMN_TOOL_TIP";
                    break;
                case ColumnIds.kName:
                    name = "PARAMETER_NAME_COLUMN_TOOL_TIP";
                    break;
                case ColumnIds.kSpecification:
                    name = "PARAMETER_TYPE_COLUMN_TOOL_TIP";
                    break;
                case ColumnIds.kLog:
                    name = "PARAMETER_LOG_COLUMN_TOOL_TIP";
                    break;
                case ColumnIds.kValue:
                    name = "PARAMETER_VALUE_EXPR_COLUMN_TOOL_TIP";
                    break;
                case ColumnIds.kSweepRange:
                    name = "PARAMETER_SETTINGS_COLUMN_TOOL_TIP";
                    break;
                default:
                    Debug.Assert(false);
                    break;
            }
            return Translator.Translate(name);
        }

        /// <summary>
        /// Only the level and log columns have header images. Every other column returns -1, and so
        /// does a key missing from the header image list, because IndexOfKey returns -1 when
        /// nothing matches.
        /// </summary>
        private int GetColumnImageIndex(ColumnIds id)
        {
            int imageIndex = -1;
            string imageName = null;
            switch (id)
            {
                case ColumnIds.kLevel:
                    imageName = "NI_ParametricSweepLevel.ico";
                    break;
                case ColumnIds.kLog:
                    imageName = "NI_CsvFileOutputRecordStream.ico";
                    break;
                default:
                    break;
            }

            if (imageName != null)
            {
                imageIndex = PropertyPanelControl.HeaderImageList.Images.IndexOfKey(imageName);
            }
            return imageIndex;
        }

        /// <summary>
        /// Default widths sum to 604 across the seven handled columns (32+32+140+40+32+180+148).
        /// The narrow 32-wide columns hold a checkbox, a level number or an icon.
        /// </summary>
        private int GetDefaultColumnWidth(ColumnIds id)
        {
            int width = 0;
            switch (id)
            {
                case ColumnIds.kFirstColumn:
                    width = 32;
                    break;
                case ColumnIds.kLevel:
                    width = 32;
                    break;
                case ColumnIds.kName:
                    width = 140;
                    break;
                case ColumnIds.kSpecification:
                    width = 40;
                    break;
                case ColumnIds.kLog:
                    width = 32;
                    break;
                case ColumnIds.kValue:
                    width = 180;
                    break;
                case ColumnIds.kSweepRange:
                    width = 148;
                    break;
                default:
                    Debug.Assert(false);
                    break;
            }
            return width;
        }

        /// <summary>
        /// The value area uses two ids, kValueSession and kValueExpression, each with its own
        /// binder. Unlisted ids return null instead of asserting, so callers must handle a missing
        /// binder.
        /// </summary>
        private PropertyPanelCellBinder GetCellBinder(ColumnIds id)
        {
            switch (id)
            {
                case ColumnIds.kFirstColumn:
                    return mEnabledCellBinder;
                case ColumnIds.kLevel:
                    return mLevelCellBinder;
                case ColumnIds.kName:
                    return mNameCellBinder;
                case ColumnIds.kSpecification:
                    return mSpecificationCellBinder;
                case ColumnIds.kLog:
                    return mLogCellBinder;
                case ColumnIds.kValueSession:
                    return mSessionCellBinderCellBinder;
                case ColumnIds.kValueExpression:
                    return mValueExprCellBinder;
                case ColumnIds.kSweepRange:
                    return mSweepRangeCellBinder;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null when the root collection accessor is some other type, because of the as
        /// cast.
        /// </summary>
        private PropertyObjectArrayAccessor ParametersCollection
        {
            get
            {
                return mParametersPanelManager.RootData.CollectionAccessor as PropertyObjectArrayAccessor;
            }
        }

        /// <summary>
        /// Covers the same ids as GetCellBinder, so each column's property specifier pairs with its
        /// cell binder. Unknown ids return null.
        /// </summary>
        internal IPropertySpecifier GetPropertySpecifier(ColumnIds id)
        {
            switch (id)
            {
                case ColumnIds.kFirstColumn:
                    return mSweepParameterEnabledPropertySpecifier;
                case ColumnIds.kLevel:
                    return mSweepParameterLevelPropertySpecifier;
                case ColumnIds.kName:
                    return mSweepParameterNamePropertySpecifier;
                case ColumnIds.kSpecification:
                    return mSweepParameterSpecificationPropertySpecifier;
                case ColumnIds.kLog:
                    return mSweepParameterLogPropertySpecifier;
                case ColumnIds.kValueSession:
                    return mSweepParameterSessionPropertySpecifier;
                case ColumnIds.kValueExpression:
                    return mSweepParameterValueExprPropertySpecifier;
                case ColumnIds.kSweepRange:
                    return mSweepRangePropertySpecifier;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Reads the enabled value through the first column's specifier. A null value counts as
        /// disabled, and a value that is not a boxed bool would make the cast throw.
        /// </summary>
        internal bool IsParameterEnabled(IPropertySource propertySource)
        {
            object obj = propertySource.GetPropertyAccessor(GetPropertySpecifier(ColumnIds.kFirstColumn)).Value;
            return obj != null && (Boolean)obj;
        }
        #endregion
    }
}
