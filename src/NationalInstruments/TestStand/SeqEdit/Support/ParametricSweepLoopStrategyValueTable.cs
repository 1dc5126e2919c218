/*
 * Edits the list of sweep values for the selected parameter in a single-column DevExpress grid
 * backed by an unbound source, and writes the whole list back through a property binder whenever
 * it changes. The list lives in mValues as unformatted strings. The unbound source formats each
 * entry for display and unformats edits back into it, while the keyboard, context-menu,
 * drag-and-drop and clipboard handlers change mValues directly and then call PushChanges.
 * PushChanges sets the bound property inside a BeginEdit/EndEdit pair, records the selection
 * before and after for undo and redo, and raises CommittedValue; GotoChildControl later reapplies
 * that selection. Refreshing from the property rebuilds mValues and picks the editor type from the
 * parameter's strategy and data type, under a flag that stops the rebuild from being written back.
 * Initialize must run before use, since validation, drawing, menus and messages all use the
 * translator and number converter it sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Behaviors;
using DevExpress.Utils.DragDrop;
using DevExpress.Utils.Menu;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Extensions;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// A type of <see cref="UserControl"/> that is used to edit an array of Parameters.
    /// </summary>
    public class ParametricSweepLoopStrategyValueTable : UserControl, 
        ITestStandControl, IPropertyBindable, IUndoControl, ISupportsGotoChild
    {
        /// <summary>
        /// Name of the only unbound-source property and the grid column's field name. Handlers
        /// compare FocusedColumn.FieldName and e.Column.FieldName with it, so it must match the
        /// names set in InitializeComponent.
        /// </summary>
        const string ValuePropertyName = "Value";
        /// <summary>
        /// Binder between this control and its property source. Property reads and writes,
        /// BeginEdit/EndEdit and the refresh calls all go through it.
        /// </summary>
        ControlPropertyBinder mPropertyBinder;
        /// <summary>
        /// Explicit read-only flag. The ReadOnly property is also true whenever any column
        /// disallows editing, so clearing this flag alone does not make the grid editable.
        /// </summary>
        bool mReadonly;
        /// <summary>
        /// Set while SetControlToValue rebuilds the rows. PushChanges checks it so that grid events
        /// raised during a refresh do not write the list back to the property.
        /// </summary>
        bool mInitializingValues;
        /// <summary>
        /// True when more than one object is selected. The grid then shows one placeholder row, and
        /// editing, the new-item row and the edit button are turned off.
        /// </summary>
        bool mHasMultipleValues;
        /// <summary>
        /// True only when the single parameter's ParameterStrategy is "Array". Together with
        /// mIsStaticParameter it decides whether rows can be edited.
        /// </summary>
        bool mIsArrayParameter;
        /// <summary>
        /// True when StrategyType is "Static". With several objects selected it is true only if
        /// every one of them is static.
        /// </summary>
        bool mIsStaticParameter;
        /// <summary>
        /// Cached drag insert indicator. It is built lazily at the grid's current width and
        /// disposed at the end of each drag.
        /// </summary>
        Image mInsertIndicator;
        ITranslator mTranslator;
        /// <summary>
        /// Parses numeric text during validation; created from the engine in Initialize.
        /// </summary>
        TestStandNumberConverter mNumberConverter;
        /// <summary>
        /// Numeric format read from the parameter, used when formatting values for display and for
        /// copying. It is reset to empty on every refresh.
        /// </summary>
        string mNumericFormat;
        /// <summary>
        /// Single shared instance that each PushChanges overwrites and GetChildLocation returns, so
        /// it always describes the latest change.
        /// </summary>
        ValueTableGotoLocationInformation mGotoLocationInformationForUndoRedo;
        /// <summary>
        /// Raw, unformatted values in row order, where the row index equals the list index.
        /// PushChanges writes this whole list to the property.
        /// </summary>
        List<string> mValues;
        /// <summary>
        /// Type name from GetParameterValueType, or "String" by default. It selects the cell
        /// editor, the validation rule, the default for new rows and the clipboard rules.
        /// </summary>
        string mParameterDataType;
        /// <summary>
        /// The three cell editors. SetColumnEditorType assigns one of them to the value column for
        /// each parameter shown.
        /// </summary>
        RepositoryItemComboBox mBooleanComboBoxEditor;
        RepositoryItemComboBox mEnumComboBoxEditor;
        RepositoryItemTextEdit mTextEditor;
        /// <summary>
        /// The open error toast, or null. Its FormClosed handler resets the field to null, which
        /// lets ShowErrorMessage open another toast.
        /// </summary>
        ToastMessageControl mInvalidValueToastMessage;

        /// <summary>
        /// Gets or sets the text to display when there are multiple values.
        /// </summary>
        public string MultipleValuesText { get; set; } = "<MULTIPLE VALUES>";
        /// <summary>
        /// Whether the edit-array button may be shown for a single selection. SetControlToValue
        /// sets it from the parameter's strategy.
        /// </summary>
        bool mShowEditArray;

        /// <summary>
        /// Separates values on a clipboard line. Tab is only checked by PasteItems, to reject
        /// non-string values; ReadLine treats a tab as whitespace and never splits on it.
        /// </summary>
        const char CommaDelimiter = ',';
        const char TabDelimiter = '\t';
        /// <summary>
        /// Encloses a field so it can hold commas or span lines. Two in a row inside a quoted field
        /// are read as an escaped quote rather than a closing one.
        /// </summary>
        const char EscapeChar = '"';
        
        /// <summary>
        /// Background of the focused row's value cell, applied in OnGridViewRowCellStyle.
        /// </summary>
        private static readonly System.Drawing.Color FocusedColor = System.Drawing.Color.FromArgb(229, 246, 245);

        /// <summary>
        /// Creates an instance of the class.
        /// </summary>
        public ParametricSweepLoopStrategyValueTable()
        {
            // Creates the grid, view and unbound source, so it must run before the handlers below
            // attach to them.
            InitializeComponent();

            mGotoLocationInformationForUndoRedo = new ValueTableGotoLocationInformation();
            mPropertyBinder = new StrategyValueTablePropertyBinder(this);
            mValues = new List<string>();

            mGridView.OptionsFind.AllowFindPanel = false;
            mGridView.CustomDrawCell += OnGridViewCustomDrawCell;
            mGridView.Click += OnGridViewClick;
            mGridView.RowCellStyle += OnGridViewRowCellStyle;
            mGridView.RowCellDefaultAlignment += OnGridViewRowCellDefaultAlignment;
            mGridView.RowUpdated += OnGridViewRowUpdated;
            mGridView.ShowingEditor += OnGridShowingEditor;
            mGridView.ValidatingEditor += OnGridViewValidatingEditor;
            mGridView.InvalidValueException += OnGridViewInvalidValueException;
            // The grid reads and writes every cell through these two handlers, which map row
            // indexes onto mValues.
            mUnboundSource.ValueNeeded += OnUnboundSourceValueNeeded;
            mUnboundSource.ValuePushed += OnUnboundSourceValuePushed;
            // Draws at the picture box's designer size and uses the control's BackColor, so it
            // depends on InitializeComponent having run.
            CreateAndSetDynamicUnderline();
            SetSelectedAndTrackedRowBackgroundColor();
            // Registers the three editors in the grid's repository; SetColumnEditorType later
            // chooses among them.
            InitializeColumnEditors();

        }
        /// <summary>
        /// Refreshes the control when Read-Only status changes.
        /// </summary>
        void RefreshReadOnlyState()
        {
            // Read once before the loop, because the ReadOnly getter itself scans the columns'
            // AllowEdit settings.
            bool isReadonly = ReadOnly;
            foreach (GridColumn column in mGridView.Columns)
            {
                column.OptionsColumn.ReadOnly = isReadonly;
            }
            // Colors the grid's empty area as well, so the whole table looks read-only and not
            // just the rows.
            mGridView.Appearance.Empty.BackColor = isReadonly ? UITheme.ReadOnlyColor : SystemColors.Window;
        }
        /// <summary>
        /// Occurs when parameter value is updated.
        /// </summary>
        [Category( "TestStand" )]
        public event EventHandler CommittedValue;

        /// <summary>
        /// Effective read-only state: true when the flag is set or when any column has AllowEdit
        /// off. RefreshControlAppearanceCore turns AllowEdit off unless a single static array
        /// parameter is shown. For example, a static non-array parameter makes ReadOnly true even
        /// when mReadonly is false.
        /// </summary>
        internal bool ReadOnly
        {
            get
            {
                bool result = mReadonly;
                foreach (GridColumn column in mGridView.Columns)
                    result |= !column.OptionsColumn.AllowEdit;

               return result;
            }
            set { mReadonly = value; }
        }
        #region IPropertyBindable Members
        /// <summary>
        /// Gets the ControlPropertyInterface object associated with the control.
        /// </summary>
        /// <value>The ControlPropertyInterface object associated with the control.</value>
        [Browsable( false ),DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public IControlPropertyInterface ControlPropertyInterface 
        { 
            get { return mPropertyBinder.ControlPropertyInterface; }
        }
        
        /// <summary>
        /// Gets a value indicating whether the control is bound to a property.
        /// </summary>
        /// <returns><c>true</c> if the control is bound to a property; 
        /// otherwise, <c>false</c>.</returns>
        [Browsable( false ),DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool IsBoundToProperty 
        { 
            get { return mPropertyBinder.IsBoundToProperty; }
        }
        /// <summary>
        /// Gets or sets a value indicating whether the control is automatically highlighted
        /// if the property value is different than the default value for the type.
        /// </summary>
        /// <remarks>
        /// This is normally used only in control panels.
        /// </remarks>
        [Browsable( false ), DefaultValue( false ), ReadOnly( true ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool HighlightNonDefaultValues
        {
            get { return mPropertyBinder.HighlightNonDefaultValues; }
            // Highlighting is left to the binder; any attempt to set it throws
            // NotSupportedException.
            set { throw new NotSupportedException( "Setting is not supported on a ParametricSweepLoopStrategyValueTable." ); }
        }
        /// <summary>
        /// Gets whether the control can reset to the default value for its property type.
        /// </summary>
        [Browsable( false ), ReadOnly( true ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public bool CanResetToDefault { get { return false; } }
        /// <summary>
        /// Gets or sets whether the ParametricSweepLoopStrategyValueTable control is bound to a specific parameter of the Selected Parameter.
        /// </summary>
        [Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public IPropertySpecifier PropertySpecifier
        {
            get { return mPropertyBinder.PropertySpecifier; }
            set { mPropertyBinder.PropertySpecifier = value; }
        }
        /// <summary>
        /// Gets or sets the IPropertySource object that the ParametricSweepLoopStrategyValueTable object uses as the
        /// source of data.
        /// </summary>
        [Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public IPropertySource PropertySource
        {
            get { return mPropertyBinder.PropertySource; }
            set { mPropertyBinder.PropertySource = value; }
        }
        #endregion
        #region ITestStandControl members
        /// <summary>Updates the appearance of the ParametricSweepLoopStrategyValueTable object.</summary>
        public void RefreshControlAppearance()
        {
            mPropertyBinder.RefreshControlAppearance();
        }
        /// <summary>Updates the displayed value of the ParametricSweepLoopStrategyValueTable object.</summary>
        public void RefreshControlValue()
        {
            mPropertyBinder.RefreshControlValue();
        }
        /// <summary>Sets the property to its default value.</summary>
        /// <returns>Returns a value indicating whether the operation was completed successfully. It returns
        /// <c>true</c> if the object was reset successfully. It returns <c>false</c> if the object cannot
        /// be reset.</returns>
        public bool ResetToDefault()
        {
            // Resetting is never offered, which matches CanResetToDefault returning false.
            return false;
        }
        #endregion

        #region ParametricSweepLoopStrategyValueTable implementation

        internal bool ValueHasBeenComputed
        {
            // False when either the specifier or the source is missing. Otherwise the value comes
            // from the property accessor, which must be a PropertyValueAccessor or the cast
            // throws.
            get { return PropertySpecifier != null && PropertySource != null && ((PropertyValueAccessor)PropertySource.GetPropertyAccessor( PropertySpecifier )).ValueHasBeenComputed; }
        }

        /// <summary>
        /// Initialize button to edit static array.
        /// </summary>
        private void InitializeEditStaticArrayButton()
        {
            // The button shows only its icon. It starts hidden, and RefreshControlAppearanceCore
            // decides its visibility.
            mEditStaticArrayButton.Text = string.Empty;
            mEditStaticArrayButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_EditCode.ico"];
            mEditStaticArrayButton.Visible = false;
            mEditStaticArrayButton.ToolTipText = mTranslator.Translate( "EDIT_STATIC_ARRAY_TOOLTIP" );
            mEditStaticArrayButton.CommandDescription = mTranslator.Translate( "EDIT_STATIC_ARRAY_TOOLTIP" );
        }

        /// <summary>
        /// Changes the selected parameter's value (generated by parametric sweep) with static values.
        /// </summary>
        internal Action<IUndoControl, PropertyObject, string> ChangeParameterValuesToStaticArray { get; set; }

        /// <summary>
        /// For API use only. Initializes the control.
        /// </summary>
        /// <param name="translator">Our translator object.</param>
        /// <param name="initializationData">The ITestStandControlData used to
        /// initialize this control. </param>
        public void Initialize(ITranslator translator, ITestStandControlData initializationData)
        {
            // Must be called before the control is used. ValidateParameterValue, the new-item row
            // drawing, the context menu and error messages all use the translator and converter
            // set here.
            mNumberConverter = new TestStandNumberConverter( initializationData.Engine );
            mTranslator = translator;

            MultipleValuesText = mTranslator.Translate( "MULTIPLE_VALUES" );
            mValueslabel.Text = mTranslator.Translate(mValueslabel.Text);
            CommandDescription = mTranslator.Translate(CommandDescription);

            // Runs after mTranslator is assigned, because it translates the tooltip text.
            InitializeEditStaticArrayButton();
        }

        /// <summary>
        /// For API use only. Releases all references the control has to the Engine.
        /// </summary>
        public void ReleaseTestStandReferences()
        {
            // Closes any open error toast and ends an active cell edit.
            mInvalidValueToastMessage?.Close();
            mGridView.HideEditor();
        }

        /// <summary>
        /// Indicates whether a control has a redo location that is different from its'
        /// undo location. If true, <see cref="GetRedoLocation"/> should be defined
        /// for this control.
        /// </summary>
        [Browsable( false )]
        public bool HasDistinctRedoLocation { get { return false; } }
        /// <summary>
        /// Gets or sets the description to use for undo and redo operations.
        /// </summary>
        public string CommandDescription { get; set; }
        /// <summary>
        /// For API use only. Returns an object capable of going to the location of an undo operation.
        /// </summary>
        /// <returns>An object capable of going to the location of an undo operation.</returns>
        public LocationSpec GetUndoLocation()
        {
            // Undo and redo both point at the grid control, consistent with
            // HasDistinctRedoLocation returning false.
            return new LocationSpec( mGridControl );
        }
        /// <summary>
        /// For API use only. Returns an object capable of going to the location of a redo operation.
        /// </summary>
        /// <returns>An object capable of going to the location of a redo operation.</returns>
        public LocationSpec GetRedoLocation()
        {
            return new LocationSpec(mGridControl);
        }
        /// <summary>
        /// For API use only. Returns an object capable of marking a child's location.
        /// </summary>
        /// <param name="childControls">A list of child controls positioned hierarchically. The first 
        /// element is the control just below this one in the hierarchy, the second is the control
        /// just below that, etc.</param>
        /// <returns>An object capable of marking a child's location.</returns>
        public object GetChildLocation(Stack childControls)
        {
            // With no child controls below this one, the control to highlight is cleared. The same
            // shared instance is returned in both cases, carrying the selections recorded by the
            // last PushChanges.
            if (childControls.Count == 0)
                mGotoLocationInformationForUndoRedo.ControlToHighlight = null;
            return mGotoLocationInformationForUndoRedo;
        }
        /// <summary>
        /// For API use only. Goes to a location marked with GetChildLocation().
        /// </summary>
        /// <param name="childLocation">The location object you got from GetChildLocation().</param>
        /// <param name="selectionStart">On return, the start of the selection within the target control.
        /// A value less than zero leaves the selectionStart unchanged.</param>
        /// <param name="selectionLength">On return, the length of the selection within the target control.
        /// If zero, no text is selected.</param>
        /// <returns>The control with the selection or flash region, or null if the target is not valid.</returns>
        public Component GotoChildControl(object childLocation, ref int selectionStart, ref int selectionLength)
        {
            // Handles two kinds of location: the value-table information recorded by PushChanges,
            // and a part descriptor that points into the parameter's ArrayExpr text. Any other
            // object yields null.
            ValueTableGotoLocationInformation valueTableLocation =
                childLocation as ValueTableGotoLocationInformation;
            if (valueTableLocation != null)
            {
                // Focus on the View
                valueTableLocation.ControlToHighlight.Focus();

                // Undo reapplies the rows selected before the change; redo reapplies those
                // selected after it. The arrays are null when the change came from the edit-array
                // button, and then only the focus moves.
                int[] selectedRowHandle = PropertySource.EditManager.ExecutingUndo 
                    ? valueTableLocation.SelectedValuesBeforeChange : valueTableLocation.SelectedValuesAfterChange;
                if (selectedRowHandle != null)
                {
                    foreach (int rowHandle in selectedRowHandle)
                        mGridView.SelectRow(rowHandle);
                }
                return valueTableLocation.ControlToHighlight;
            }

            PropertyObjectPartDescriptor partLocation = childLocation as PropertyObjectPartDescriptor;
            if (partLocation != null)
            {
                // For an ArrayExpr part, selectionStart and selectionLength index into the
                // ArrayExpr string. The selected text is compared with the raw row values, and the
                // first equal row is selected and focused. Example: ArrayExpr "{1,2,3}" with start
                // 3 and length 1 selects "2", so the row holding "2" is selected.
                if (partLocation.PropertyLookupString == "ArrayExpr")
                {
                    PropertyObject parameter = PropertySource.SelectedObjects.Cast<PropertyObject>().FirstOrDefault();
                    if (parameter != null)
                    {
                        string arrayExpr = parameter.GetValString("ArrayExpr", 0);
                        if (selectionLength > 0)
                        {
                            string selectedText = arrayExpr.Substring(selectionStart, selectionLength);
                            for (int rowIndex = 0; rowIndex < mValues.Count; rowIndex++)
                            {
                                if (mValues[rowIndex] == selectedText)
                                {
                                    mGridView.SelectRow(rowIndex);
                                    mGridView.FocusedRowHandle = rowIndex;
                                    break;
                                }
                            }
                        }
                    }
                }
                // Returns the grid for any part descriptor, even when no row matched.
                return mGridControl;
            }
            return null;
        }

        /// <summary>
        /// Refreshes the properties of the control.
        /// </summary>
        internal void RefreshControlAppearanceCore()
        {
            // Editing is allowed only when a single parameter is shown and it is both static and
            // an array. With several objects selected, both local flags are forced to false.
            bool isStaticParameter = !mHasMultipleValues && mIsStaticParameter;
            bool isArrayParameter = !mHasMultipleValues && mIsArrayParameter;
            // The new-item row appears under exactly the same condition as editing.
            mGridView.OptionsView.NewItemRowPosition = (isStaticParameter && isArrayParameter)
                ? NewItemRowPosition.Bottom : NewItemRowPosition.None;

            foreach (GridColumn column in mGridView.Columns)
                column.OptionsColumn.AllowEdit = isStaticParameter && isArrayParameter;

            // The edit button is shown only for a single selection whose strategy allowed it in
            // SetControlToValue.
            mEditStaticArrayButton.Visible = !mHasMultipleValues && mShowEditArray;
            // Runs after AllowEdit has been set, since ReadOnly reads the columns' AllowEdit
            // settings.
            RefreshReadOnlyState();
        }

        /// <summary>
        /// Refreshes the values of the control.
        /// </summary>
        internal void RefreshControlValueFromProperty()
        {
            object currentValue = null;
            // With several objects selected, a placeholder is shown instead of values, so the
            // property value is read only for a single selection; otherwise null is passed.
            mHasMultipleValues = PropertySource.SelectedObjects.Count > 1;
            if (!mHasMultipleValues)
                currentValue = ControlPropertyInterface.PropertyValue;

            SetControlToValue(currentValue);
        }

        /// <summary>
        /// Sets the control to the specified value.
        /// </summary>
        /// <param name="propertyValue"></param>
        private void SetControlToValue(object propertyValue)
        {
            // Focus and selection are saved before the rows are cleared, so they can be reapplied
            // to the rebuilt list by row handle.
            int focusedRowHandle = mGridView.FocusedRowHandle;
            int[] selectedItems = mGridView.GetSelectedRows();

            bool? isStaticParameter = null;
            try
            {
                // Clears the rows and returns every flag to its default. A null value therefore
                // leaves an empty, non-editable list typed as String.
                mUnboundSource.SetRowCount(0);
                mValues.Clear();
                mInvalidValueToastMessage?.Close();
                mNumericFormat = string.Empty;
                // Blocks PushChanges while the rows are rebuilt. It is reset in the finally block
                // so that an exception cannot leave the control ignoring later edits.
                mInitializingValues = true;
                mIsArrayParameter = false;
                mIsStaticParameter = false;
                mParameterDataType = "String";
                if (mHasMultipleValues)
                {
                    // A single placeholder row. It is not a real value, but it is stored in
                    // mValues like one.
                    SetValues(new List<string>() { MultipleValuesText });

                    // A multiple selection counts as static only if every selected parameter's
                    // StrategyType is "Static".
                    mIsStaticParameter = AreAllSelectedParametersStatic();
                    isStaticParameter = mIsStaticParameter;
                }
                else if (propertyValue != null)
                {
                    string[] enumValues = null;
                    PropertyObject parameter = PropertySource.SelectedObjects.Cast<PropertyObject>().FirstOrDefault();
                    if (parameter != null)
                    {
                        string strategy = parameter.GetValString( "ParameterStrategy", 0 );
                        mIsArrayParameter = strategy == "Array";
                        string strategyType = parameter.GetValString( "StrategyType", 0 );
                        mIsStaticParameter = strategyType == "Static";
                        isStaticParameter = mIsStaticParameter;

                        mNumericFormat = parameter.GetValString("NumericFormat", 0);
                        mParameterDataType = GetParameterValueType( parameter, strategy, out enumValues );

                        // The edit-array button is offered when the values are not already a
                        // static array and the strategy is neither UseExistingValue nor Stream.
                        // Example: strategy "Array" with StrategyType "Static" gives false, while
                        // strategy "Array" with any other StrategyType gives true.
                        mShowEditArray = (!mIsArrayParameter || !mIsStaticParameter) &&
                            strategy != "UseExistingValue" &&
                            strategy != "Stream";
                        
                    }
                    // The editor is chosen before the rows are added, so the cells appear with the
                    // right editor.
                    SetColumnEditorType(mParameterDataType, enumValues);

                    // The bound value must be a List<string>; any other type makes the cast throw.
                    SetValues( (List<string>)propertyValue );
                }

                // The underline shows only when a parameter was read and it is not static. With
                // several objects selected it shows unless all of them are static, and it stays
                // hidden when no parameter was read.
                mUnderlinePictureBox.Visible = isStaticParameter == null ? false : !isStaticParameter.Value;
                mGridView.ClearSelection();
                // Reapplies the saved selection by row handle, not by value.
                foreach (int rowHandle in selectedItems)
                    mGridView.SelectRow(rowHandle);
            }
            finally
            {
                mInitializingValues = false;
            }
            // Focus is restored only when the old handle is still below the new row count. For
            // example, focus on row 5 and a rebuilt list of 3 rows leaves the focus to the grid.
            if (focusedRowHandle < mValues.Count)
                mGridView.FocusedRowHandle = focusedRowHandle;
        }

        /// <summary>
        /// Checks if all the selected properties are static
        /// </summary>
        /// <returns></returns>
        private bool AreAllSelectedParametersStatic()
        {
            // Returns true for an empty selection, because the loop never runs.
            foreach ( PropertyObject parameter in PropertySource.SelectedObjects )
            {
                if (parameter.GetValString( "StrategyType", 0 ) != "Static")
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Static Array types are determined using Parameter type. For other parameter strategies
        /// we default to String type.
        /// </summary>
        /// <param name="parameter">Current active parameter</param>
        /// <param name="strategy">Selected ParameterStrategy</param>
        /// <param name="enumValues">ReturnValue that contains Enum list if the parameter type is of Enum</param>
        /// <returns></returns>
        private string GetParameterValueType(PropertyObject parameter, string strategy,
                                             out string[] enumValues)
        {
            // Stream strategies keep the String type. Other strategies ask SweepLoopUtilities for
            // the type name and, for enumerations, the allowed values.
            string specificationValue = "String";
            enumValues = null;

            if( strategy != "Stream" )
            {
                PropertyValueTypes valueType;
                PropertyRepresentations representation;
                string typeName;
                specificationValue = SweepLoopUtilities.GetSpecificationDataTypeValue(parameter, PropertySource.EditManager.EditContext.Engine,
                    out valueType, out representation, out typeName, out enumValues, null);
            }
            return specificationValue;
        }

        /// <summary>
        /// Sets proper row editor type based on the specified data type.
        /// </summary>
        /// <param name="specificationValue"></param>
        /// <param name="enumValues">array of values of specified enumeration type</param>
        private void SetColumnEditorType(string specificationValue, string[] enumValues)
        {
            // Boolean gets the fixed False/True combo, enumerations get a combo refilled with this
            // parameter's values, and every other type gets the plain text editor.
            if (specificationValue == "Boolean")
                mValueGridColumn.ColumnEdit = mBooleanComboBoxEditor;
            else if (SweepLoopUtilities.IsEnumSpecification(specificationValue))
            {
                // Cleared first so that items from a previously shown enumeration do not remain.
                mEnumComboBoxEditor.Items.Clear();
                mEnumComboBoxEditor.Items.AddRange(enumValues);
                mValueGridColumn.ColumnEdit = mEnumComboBoxEditor;
            }
            else
                mValueGridColumn.ColumnEdit = mTextEditor;
        }

        /// <summary>
        /// Sets values in the grid control.
        /// </summary>
        /// <param name="values"></param>
        private void SetValues(List<string> values)
        {
            // Appends to mValues, which callers clear first, and sets the unbound row count to
            // match, giving one grid row per entry.
            mValues.AddRange(values);
            mUnboundSource.SetRowCount(mValues.Count);
        }

        /// <summary>
        /// Checks if the control value represents correct value of that type defined by the parameter.
        /// Here parameter refers to the selected PropertyObject.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string ValidateParameterValue(string value)
        {
            // Returns null when the value parses as the current type, and a translated message
            // otherwise. String and other non-numeric, non-enum types accept any text.
            string errorMessage = null;
            bool isValid = true;

            switch( mParameterDataType )
            {
                case "64-bit floating point":
                    double dValue;
                    // Only the success flag is used; the parsed number is discarded. The same
                    // applies to the two integer cases below.
                    isValid = mNumberConverter.StringToNumber( value, out dValue, true );
                    break;
                case "64-bit signed integer":
                    long lValue;
                    isValid = mNumberConverter.StringToInt64( value, out lValue, true );
                    break;
                case "64-bit unsigned integer":
                    ulong ulValue;
                    isValid = mNumberConverter.StringToUInt64( value, out ulValue, true );
                    break;
                case "Boolean":
                    bool boolValue;
                    // bool.TryParse accepts "True" and "False" in any letter case, with
                    // surrounding whitespace.
                    isValid = bool.TryParse( value, out boolValue );
                    break;
                default:
                    if (SweepLoopUtilities.IsEnumSpecification(mParameterDataType))
                        isValid = mEnumComboBoxEditor.Items.Contains(value);
                    break;
            }

            if( !isValid )
            {
                // The template's %1 is replaced with the type's display name and %2 with the
                // rejected value.
                string typeName = ParametricSweepParametersUserControl.GetDisplayString( mParameterDataType );
                errorMessage = mTranslator.Translate( "ERROR_UNEXPECTED_VALUE_1_2" );
                errorMessage = errorMessage.Replace( "%1", typeName );
                errorMessage = errorMessage.Replace( "%2", value );
            }
            return errorMessage;
        }

        /// <summary>Sets the highlight colors for selected and tracked rows on mGridView appearance.</summary>
        void SetSelectedAndTrackedRowBackgroundColor()
        {
            DevExpressAppearanceHelper.SetSelectedAndTrackedRowBackgroundColor(mGridView);
        }

        /// <summary>
        /// Draws a one-pixel line in the parameter highlight color at y=1, across the picture box
        /// and over the control's back color. SetControlToValue shows it when the parameter is not
        /// static.
        /// </summary>
        void CreateAndSetDynamicUnderline()
        {
            // Create the image.
            Bitmap drawArea = new Bitmap(mUnderlinePictureBox.Width, mUnderlinePictureBox.Height);

            using (Graphics artSin = Graphics.FromImage(drawArea))
            {
                using (Pen pen = new Pen(UITheme.ParameterHighlightColor, 1))
                {
                    artSin.Clear(BackColor);
                    artSin.DrawLine(pen, 0, 1, drawArea.Width, 1);
                }
            }
            mUnderlinePictureBox.Image = drawArea;
        }

        void InitializeColumnEditors()
        {
            // The combos commit on every pick through OnEditorEditValueChanged, and HideTextEditor
            // restricts them to the listed items.
            mBooleanComboBoxEditor = new RepositoryItemComboBox();
            mBooleanComboBoxEditor.EditValueChanged += OnEditorEditValueChanged;
            mBooleanComboBoxEditor.Items.Add( "False" );
            mBooleanComboBoxEditor.Items.Add( "True" );
            mBooleanComboBoxEditor.TextEditStyle = TextEditStyles.HideTextEditor;
            mGridControl.RepositoryItems.Add( mBooleanComboBoxEditor );

            mEnumComboBoxEditor = new RepositoryItemComboBox();
            mEnumComboBoxEditor.EditValueChanged += OnEditorEditValueChanged;
            mEnumComboBoxEditor.TextEditStyle = TextEditStyles.HideTextEditor;
            mGridControl.RepositoryItems.Add( mEnumComboBoxEditor );

            // The text editor has no commit-on-change handler. Enter commits it, through
            // ValidateOnEnterKey and the Return branch of OnGridViewKeyDown.
            mTextEditor = new RepositoryItemTextEdit();
            mTextEditor.ValidateOnEnterKey = true;
            mGridControl.RepositoryItems.Add( mTextEditor );
        }

        /// <summary>
        /// The new-item row has no entry in mValues, so it gets no value. Every other row shows its
        /// raw value formatted for the type and numeric format.
        /// </summary>
        void OnUnboundSourceValueNeeded( object sender, UnboundSourceValueNeededEventArgs e )
        {
            if( e.RowIndex != GridControl.NewItemRowHandle )
                e.Value = SweepLoopUtilities.GetFormattedValue( mValues[e.RowIndex], mParameterDataType, mNumericFormat);
        }

        /// <summary>
        /// Edited text is unformatted before it is stored, so mValues keeps the raw form that gets
        /// written to the property.
        /// </summary>
        void OnUnboundSourceValuePushed( object sender, UnboundSourceValuePushedEventArgs e )
        {
            mValues[e.RowIndex] = SweepLoopUtilities.GetUnformattedValue( (string)e.Value, mParameterDataType );
        }

        /// <summary>
        /// Posting and updating the row right after a combo pick raises RowUpdated, which pushes
        /// the change without waiting for the cell to lose focus.
        /// </summary>
        void OnEditorEditValueChanged(object sender, EventArgs e)
        {
            mGridView.PostEditor();
            mGridView.UpdateCurrentRow();
        }

        /// <summary>
        /// Every cell is left-aligned, numbers included.
        /// </summary>
        void OnGridViewRowCellDefaultAlignment(object sender, RowCellAlignmentEventArgs e)
        {
            e.HorzAlignment = HorzAlignment.Near;
        }

        /// <summary>
        /// After a cell edit the whole list is pushed. The selection is the same before and after,
        /// since no rows moved. Nothing is written when the property is not editable.
        /// </summary>
        void OnGridViewRowUpdated( object sender, RowObjectEventArgs e )
        {
            if( ControlPropertyInterface.IsEditable )
            {
                int[] selectedItemsForUndoRedo = GetSelectedItemsForUndoRedo();
                PushChanges(mGridControl, selectedItemsForUndoRedo, selectedItemsForUndoRedo);
            }
        }
        /// <summary>
        /// The new-item row never opens an editor; a click on it adds a row through OnGridViewClick
        /// instead.
        /// </summary>
        void OnGridShowingEditor(object sender, CancelEventArgs e)
        {
            if( !e.Cancel )
                e.Cancel = mGridView.FocusedRowHandle == GridControl.NewItemRowHandle;
        }

        /// <summary>
        /// Only numeric types are checked here. Boolean and enum cells use combos limited to their
        /// items, and string cells accept any text.
        /// </summary>
        void OnGridViewValidatingEditor( object sender, BaseContainerValidateEditorEventArgs e )
        {
            if( mGridView.FocusedColumn.FieldName == ValuePropertyName && SweepLoopUtilities.IsNumericBasedSpecification(mParameterDataType))
            {
                e.ErrorText = ValidateParameterValue( (string)e.Value );
                // An empty or null message means the value is valid. A valid value also closes any
                // toast left from an earlier error.
                e.Valid = string.IsNullOrEmpty( e.ErrorText );
                if( e.Valid )
                    mInvalidValueToastMessage?.Close();
            }
        }

        void OnGridViewInvalidValueException( object sender, InvalidValueExceptionEventArgs e )
        {
            // NoAction suppresses the grid's own error handling, and the message is shown in a
            // toast instead.
            e.ExceptionMode = ExceptionMode.NoAction;
            ShowErrorMessage( e.ErrorText );
        }

        /// <summary>
        /// At most one toast exists at a time: while mInvalidValueToastMessage is set, new messages
        /// are dropped. The toast is anchored to the active editor, and its closed handler clears
        /// the field.
        /// </summary>
        void ShowErrorMessage( string errorMessage )
        {
            if( mInvalidValueToastMessage == null )
            {
                mInvalidValueToastMessage = new ToastMessageControl( mGridView.ActiveEditor );
                mInvalidValueToastMessage.Message = errorMessage;
                mInvalidValueToastMessage.MessageType = MessageType.Error;
                mInvalidValueToastMessage.Placement = Placement.BelowBottomRight;
                mInvalidValueToastMessage.FormClosed += ( object sender, FormClosedEventArgs args ) =>
                {
                    mInvalidValueToastMessage = null;
                };
                mInvalidValueToastMessage.Show( this );
            }
        }

        void OnGridViewRowCellStyle( object sender, RowCellStyleEventArgs e )
        {
            // Unselected rows of a read-only grid get the read-only color. Selected rows keep
            // their selection colors, so the selection stays visible.
            if( ReadOnly && !mGridView.IsRowSelected( e.RowHandle ) )
                e.Appearance.BackColor = UITheme.ReadOnlyColor;
            else if( e.Column.FieldName == ValuePropertyName )
            {
                if( mGridView.FocusedRowHandle == e.RowHandle )
                    e.Appearance.BackColor = FocusedColor;
                // The placeholder row shown for several selected objects is drawn in italics.
                if(mHasMultipleValues)
                    e.Appearance.Font = new Font( mGridControl.Font, FontStyle.Italic );
            }
        }

        void OnGridViewCustomDrawCell( object sender, RowCellCustomDrawEventArgs e )
        {
            // The new-item row is drawn entirely here, and e.Handled stops the default drawing. In
            // the value column a translated prompt is centered vertically; for example, a 21-pixel
            // cell and 13-pixel text give an offset of 4.
            if( e.RowHandle == GridControl.NewItemRowHandle )
            {
                if( ReadOnly )
                {
                    using( SolidBrush backgroundBrush = new SolidBrush(UITheme.ReadOnlyColor) )
                        e.Graphics.FillRectangle(backgroundBrush, e.Graphics.ClipBounds);
                }
                if( e.Column.FieldName == ValuePropertyName)
                {
                    using (Font font = new Font(this.Font, FontStyle.Italic))
                    {
                        string message = mTranslator.Translate( "ADD_ITEM_AT_END_OF_LIST" );
                        SizeF messageSize = e.Graphics.MeasureString( message, font );
                        int verticalOffset = (int)Math.Round( ( e.Bounds.Height - messageSize.Height ) / 2.0f );
                        Rectangle textBounds = new Rectangle( e.Bounds.X, e.Bounds.Y + verticalOffset, e.Bounds.Width, e.Bounds.Height - verticalOffset );
                        e.Graphics.DrawString(message, font, SystemBrushes.ControlText, textBounds );

                    }
                }
                e.Handled = true;
            }
        }

        void OnGridViewClick(object sender, EventArgs e)
        {
            // A read-only grid ignores clicks, so the new-item row cannot add values.
            if( ReadOnly )
                return;

            DXMouseEventArgs mouseArgs = (DXMouseEventArgs)e;
            GridHitInfo hitInfo = mGridView.CalcHitInfo(mouseArgs.Location);
            // Adds a value only when the click hits the new-item row and its column is editable.
            if( hitInfo.RowHandle == GridControl.NewItemRowHandle && hitInfo.Column.OptionsColumn.AllowEdit )
                AddAndSelectNewItem();
        }

        /// <summary>
        /// Appends a default value at the end and pushes it with the selections from before and
        /// after the insert. It then focuses the last row and opens its editor so the value can be
        /// edited at once.
        /// </summary>
        void AddAndSelectNewItem()
        {
            int[] selectedItemsBeforeInsert = GetSelectedItemsForUndoRedo();
            AddNewValues( mValues.Count );
            int[] selectedItemsAfterInsert = GetSelectedItemsForUndoRedo();

            PushChanges(mGridControl, selectedItemsBeforeInsert, selectedItemsAfterInsert);

            mGridView.FocusedRowHandle = mValues.Count - 1;
            mGridView.ShowEditor();
        }

        /// <summary>
        /// Falls back to the focused row, so undo and redo get at least one row handle.
        /// </summary>
        int[] GetSelectedItemsForUndoRedo()
        {
            int[] selectedItems = mGridView.GetSelectedRows();
            if( selectedItems.Length == 0 )
                selectedItems = new int[] { mGridView.FocusedRowHandle };
            return selectedItems;
        }

        void AddNewValues( int insertionIndex )
        {
            // The default for a new row is "0" for numeric types, "False" for Boolean, the first
            // enum item (or empty when there are no items), and empty otherwise. The new row
            // becomes the only selected row.
            string defaultValue = string.Empty;
            if (SweepLoopUtilities.IsNumericBasedSpecification(mParameterDataType))
                defaultValue = "0";
            else if( mParameterDataType == "Boolean" )
                defaultValue = "False";
            else if( SweepLoopUtilities.IsEnumSpecification(mParameterDataType) )
            {
                // ColumnEdit holds the enum combo here, because SetColumnEditorType assigned it
                // for enum types.
                RepositoryItemComboBox comboBoxEditor = (RepositoryItemComboBox)mValueGridColumn.ColumnEdit;
                defaultValue = comboBoxEditor.Items.Count > 0 ? (string)comboBoxEditor.Items[0] : string.Empty;
            }
            mValues.Insert( insertionIndex, defaultValue );
            mGridView.ClearSelection();
            mGridView.SelectRow( insertionIndex );
        }

        /// <summary>
        /// Writes all of mValues to the property and records the control and the selections for
        /// undo and redo. Nothing happens while rows are being rebuilt or when the binder refuses
        /// BeginEdit. EndEdit runs even if setting the value throws, and CommittedValue is raised
        /// only after the write returns.
        /// </summary>
        void PushChanges(Control controlToHighlightForUndoRedo, int[] selectedItemsBeforeChange, int[] selectedItemAfterChange)
        {
            if( !mInitializingValues && mPropertyBinder.BeginEdit() )
            {
                try
                {
                    ControlPropertyInterface.SetPropertyValue(mValues);
                    mGotoLocationInformationForUndoRedo.ControlToHighlight = controlToHighlightForUndoRedo;
                    mGotoLocationInformationForUndoRedo.SelectedValuesBeforeChange = selectedItemsBeforeChange;
                    mGotoLocationInformationForUndoRedo.SelectedValuesAfterChange = selectedItemAfterChange;

                }
                finally
                {
                    mPropertyBinder.EndEdit();
                }

                OnCommittedValue();
            }
        }

        void OnCommittedValue()
        {
            CommittedValue?.Invoke(this, EventArgs.Empty);
        }

        void OnGridBeginDragDrop(object sender, BeginDragDropEventArgs e)
        {
            // A drag cannot start while the control is read-only.
            e.Cancel = ReadOnly;
        }

        void OnGridDragOver(object sender,
            DragOverEventArgs e)
        {
            // Keeps the grid's computed insert position and action, but swaps in the custom
            // indicator image.
            DragOverGridEventArgs args = DragOverGridEventArgs.GetDragOverGridEventArgs(e);
            e.InsertType = args.InsertType;
            e.InsertIndicatorLocation = args.InsertIndicatorLocation;
            e.InsertIndicator = GetInsertIndicatorCustomImage();
            e.Action = args.Action;
            e.Handled = true;
        }

        /// <summary>
        /// Drag and Drop support.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnGridDragDrop(object sender, DragDropEventArgs e)
        {
            // Only drops from this grid onto itself are handled. Drops with no action, or from
            // another view, are ignored.
            GridView targetGridView = e.Target as GridView;
            GridView sourceGridView = e.Source as GridView;
            if (e.Action == DragDropActions.None || !ReferenceEquals(targetGridView, mGridView) || !ReferenceEquals(targetGridView, sourceGridView))
                return;
            // The drag data holds the source row handles.
            int[] sourceData = e.Data as int[];
            Point mouseLocation = mGridControl.PointToClient(e.Location);
            GridHitInfo hitInfo = mGridView.CalcHitInfo(mouseLocation);

            // Focus moves to the first moved row at its new index.
            int selectedRowHandle = MoveAndSelectData(sourceData, hitInfo.RowHandle,
                e.InsertType);
            mGridView.FocusedRowHandle = selectedRowHandle;
        }

        /// <summary>
        /// Moves the given rows before or after the target row and selects them. A marker suffix on
        /// the target value lets it be found again after removals shift the indexes, even when
        /// other rows hold the same text. Example: for [A,B,C,D], moving [0] after row 2 marks C,
        /// removing A gives [B,C*,D], C* is at 1, After makes it 2, inserting A gives [B,C*,A,D],
        /// and the marker is removed. Rows 2..2 are selected and 2 is returned.
        /// </summary>
        int MoveAndSelectData(int[] rowsToMove, int targetRowIndex, InsertType insertType)
        {
            mGridView.ClearSelection();
            List<string> valuesToMove = new List<string>();
            for( int i = 0; i < rowsToMove.Length; i++ )
                valuesToMove.Add(mValues[rowsToMove[i]]);

            string targetValue = mValues[targetRowIndex];
            mValues[targetRowIndex] = targetValue + "_<INSERT_HERE>";

            // Removing from the last handle to the first keeps the lower indexes valid when
            // rowsToMove is in ascending order.
            for( int i = rowsToMove.Length - 1; i >= 0; i-- )
                mValues.RemoveAt(rowsToMove[i]);

            int insertIndex = mValues.IndexOf(targetValue + "_<INSERT_HERE>");
            if( insertType == InsertType.After )
                insertIndex++;

            for( int i = 0; i < valuesToMove.Count; i++ )
                mValues.Insert(insertIndex + i, valuesToMove[i]);

            int targeIndex = mValues.IndexOf(targetValue + "_<INSERT_HERE>");
            mValues[targeIndex] = targetValue;
            // Selects the moved block as one contiguous range starting at insertIndex.
            mGridView.SelectRows(insertIndex, insertIndex + rowsToMove.Length - 1);

            int[] selectedItemsAfterChange = GetSelectedItemsForUndoRedo();
            // The original source row handles serve as the before-selection for undo.
            PushChanges(mGridControl, rowsToMove, selectedItemsAfterChange);

            return insertIndex;
        }

        /// <summary>
        /// Built once per drag and cached: a bitmap 5 pixels narrower than the grid and 2 pixels
        /// tall, holding two black lines on the back color. OnGridEndDragDrop discards it, so the
        /// next drag uses the grid's current width.
        /// </summary>
        Image GetInsertIndicatorCustomImage()
        {
            if( mInsertIndicator == null )
            {
                //left vertical anchor space of the insert indicator is 5. actual space size might differ depends on DPI at runtime.
                mInsertIndicator = new Bitmap(mGridControl.Width-5, 2);

                using( Graphics artSin = Graphics.FromImage(mInsertIndicator) )
                {
                    using( Pen pen = new Pen(Brushes.Black, 1) )
                    {
                        artSin.Clear(BackColor);
                        artSin.DrawLine(pen, 1, 0, mInsertIndicator.Width, 0);
                        artSin.DrawLine(pen, 1, 1, mInsertIndicator.Width, 1);
                    }
                }
            }
            return mInsertIndicator;
        }

        void OnGridEndDragDrop(object sender, EndDragDropEventArgs e)
        {
            // Disposed after every drag, so a resized grid gets a fresh indicator.
            mInsertIndicator?.Dispose();
            mInsertIndicator = null;
        }

        /// <summary>
        /// Delete removes rows unless the grid is read-only. Down on the last row is swallowed so
        /// focus never reaches the new-item row, and Escape closes the toast. Return commits a text
        /// cell, Ctrl+C copies, and Ctrl+V pastes outside cell edits for non-enum types. Any other
        /// Return adds a row at the end or moves down. The text-editor Return branch must stay
        /// ahead of the general Return branch.
        /// </summary>
        void OnGridViewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                if (!ReadOnly)
                    DeleteSelectedItems();
            }
            else if (e.KeyCode == Keys.Down)
            {
                // If last row is focused no need to move the focus furthur.
                int nextRowHandle = mGridView.GetVisibleRowHandle(mGridView.FocusedRowHandle + 1);
                // When the next visible handle is the new-item row, the key is marked handled and
                // focus stays put.
                e.Handled = nextRowHandle == GridControl.NewItemRowHandle;
            }
            else if (e.KeyCode == Keys.Escape)
            {
                mInvalidValueToastMessage?.Close();
            }
            else if (e.KeyCode == Keys.Return && mGridView.ActiveEditor?.EditorTypeName == mTextEditor.EditorTypeName)
            {
                mGridView.PostEditor();
                mGridView.UpdateCurrentRow();
            }
            else if (e.Control && e.KeyCode == Keys.C)
            {
                CopySelectedItems();
                e.Handled = true;
            }
            else if (e.Control && e.KeyCode == Keys.V)
            {
                // Skipped for enumerations and during cell edits; the key is then left unhandled.
                if (!mGridView.IsEditing && !mParameterDataType.Contains("Enumeration"))
                {
                    PasteItems();
                    e.SuppressKeyPress = true;
                    e.Handled = true;
                }
            }
            else if (e.KeyCode == Keys.Return)
            {
                // On the last row Return adds a new row when the grid is editable; otherwise it
                // moves to the next row.
                if (mGridView.IsLastRow && !ReadOnly)
                    AddAndSelectNewItem();
                else
                    mGridView.MoveNext();
            }
        }

        /// <summary>
        /// Deletes the selected rows, or the focused row when nothing is selected and the list is
        /// not empty. It then pushes the change with the deleted handles as the before-selection.
        /// Removal runs from the last handle backward, which keeps the earlier handles valid when
        /// they are in ascending order.
        /// </summary>
        void DeleteSelectedItems()
        {
            int[] selectedRows = mGridView.GetSelectedRows();
            if (selectedRows.Length == 0 && mValues.Count > 0)
                selectedRows = new int[] { mGridView.FocusedRowHandle };
            for (int i = selectedRows.Length - 1; i >= 0; i--)
                mValues.RemoveAt(selectedRows[i]);

            mGridView.ClearSelection();
            int[] selectedItemsAfterChange = GetSelectedItemsForUndoRedo();
            PushChanges(mGridControl, selectedRows, selectedItemsAfterChange);
        }

        void CopySelectedItems()
        {
            string valuesToCopy = string.Empty;
            // With no selection, every row is copied. Each value is formatted as it is displayed,
            // and the values are joined by CRLF, so rows A and B give A's formatted text, CRLF,
            // then B's. Empty text leaves the clipboard untouched.
            int[] copiedItems = mGridView.SelectedRowsCount == 0 ? Enumerable.Range(0, mValues.Count).ToArray() : mGridView.GetSelectedRows();
            int count = copiedItems.Length;
            for (int i = 0; i < count; i++)
            {
                valuesToCopy += SweepLoopUtilities.GetFormattedValue(mValues[copiedItems[i]], mParameterDataType, mNumericFormat);
                if (i < count - 1)
                    valuesToCopy += "\r\n";
            }
            if (!string.IsNullOrEmpty(valuesToCopy))
                Clipboard.SetText(valuesToCopy, TextDataFormat.Text);
        }

        /// <summary>
        /// Inserts clipboard values after the focused row, or at the start when the focused handle
        /// is negative. Values are checked one at a time, and the first bad one stops the paste;
        /// values already inserted stay and are pushed as one change. Example: with focus on row 2,
        /// three good values go to rows 3, 4 and 5, and row 5 is then focused and selected.
        /// </summary>
        void PasteItems()
        {
            int firstIndex = mGridView.FocusedRowHandle >= 0 ? mGridView.FocusedRowHandle + 1 : 0;
            int lastIndex = firstIndex;
            int[] selectedItemsBeforeChange = GetSelectedItemsForUndoRedo();
            string uncompletedValue;
            List<string> valuesToPaste = GetListOfValuesToPaste(Clipboard.GetText(), out uncompletedValue);
            int count = valuesToPaste.Count;
            string errorMessage = string.Empty;

            // lastIndex advances with index, so after the loop it is one past the last inserted
            // row. A break leaves it at the position of the failing value.
            for (int index = 0; index < count; index++, lastIndex++)
            {
                // When parsing reported an error through uncompletedValue, the last entry is not
                // inserted and that error is shown instead.
                if(index == count - 1 && !string.IsNullOrEmpty(uncompletedValue))
                {
                    errorMessage = uncompletedValue;
                    break;
                }
                // Clipboard button formatted as Boolean will have 1 or 0 as being its value as default.
                if (mParameterDataType.Equals("Boolean") && (valuesToPaste[index].Equals("1") || valuesToPaste[index].Equals("0")))
                {
                    // For Boolean, clipboard "1" and "0" become "True" and "False".
                    if (valuesToPaste[index].Equals("1"))
                        mValues.Insert(lastIndex, "True");
                    else
                        mValues.Insert(lastIndex, "False");
                    continue;
                }
                // Other types are error handled and should not contain ',' or '\t' in its value
                if (!mParameterDataType.Equals("String") && (valuesToPaste[index].Contains(CommaDelimiter) || valuesToPaste[index].Contains(TabDelimiter) ))
                {
                    errorMessage = mTranslator.Translate("ERROR_IN_PASTE_VALUE");
                    errorMessage = errorMessage.Replace("%1", valuesToPaste[index]);
                    break;
                }
                // Remaining values are validated against the current type; plain strings always
                // pass.
                errorMessage = ValidateParameterValue(valuesToPaste[index]);
                if (!string.IsNullOrEmpty(errorMessage))
                    break;
                mValues.Insert(lastIndex, valuesToPaste[index]);
            }
            if (!string.IsNullOrEmpty(errorMessage))
            {
                // The translated prefix comes first, followed by the specific message.
                errorMessage = mTranslator.Translate("ERROR_PASTING_VALUES") + errorMessage;
                // Clearing the field before the call lets ShowErrorMessage open a new toast even
                // if one is already showing. Clearing it afterward means this toast does not block
                // later errors.
                mInvalidValueToastMessage = null;
                ShowErrorMessage(errorMessage);
                mInvalidValueToastMessage = null;
            }

            int[] selectedItemsAfterChange = GetSelectedItemsForUndoRedo();
            PushChanges(mGridControl, selectedItemsBeforeChange, selectedItemsAfterChange);
            // Focuses and selects the last inserted row. With nothing inserted this is the row
            // that was focused, or -1 when pasting at the start.
            mGridView.FocusedRowHandle = lastIndex - 1;
            mGridView.ClearSelection();
            mGridView.SelectRow(lastIndex - 1);
        }

        /// <summary>
        /// Gets the list of values to paste, based on the data in clip board. An error message if
        /// there is any.
        /// </summary>
        /// <returns>List of values to paste</returns>
        private List<string> GetListOfValuesToPaste(string clipboardString, out string errorMessage)
        {
            // A comma anywhere in the clipboard switches to single-line mode, where one line may
            // hold several comma-separated values and quotes are left out of the values. Without a
            // comma, each line is one value and quotes are kept in the text.
            bool isSingleLine = clipboardString.Contains(CommaDelimiter);
            List<string> newValues = new List<string>();
            string[] delimiter = new string[] { "\r\n" };
            errorMessage = string.Empty;
            clipboardString.Trim();
            // Lines are split on CRLF with empty lines dropped, so a clipboard holding only line
            // breaks gives no values.
            List<string> lines = clipboardString.Split(delimiter, StringSplitOptions.RemoveEmptyEntries).ToList();
            if(lines.Any())
            {
                // The first line may give several values. Later lines are read only if it gave
                // exactly one value or left a quote open. Example: "1,2,3" gives three values, and
                // any following lines are ignored.
                List<string> values = ReadLine(isSingleLine, lines[0], false, out bool isQuoteOn, out errorMessage);
                newValues.AddRange(values);
                // If there are no more values that can be processed OR if '"' is not closed, then do not proceed.
                if(values.Count == 1 || isQuoteOn)
                {
                    // One-based count of values read so far, used as the row number in
                    // ERROR_MORE_THAN_ONE_VALUE.
                    int rowHandle = 1;
                    for (int row = 1; row < lines.Count; row++)
                    {
                        // If there is only one line or any line doesnt have unmatching '"' Proceed with normal flow.
                        if(isQuoteOn && !isSingleLine)
                        { 
                            // Joins the following lines onto the last value, with CRLF between
                            // them, until the quote closes. Example: the lines "a, b" and c, with
                            // quotes as shown, give the values "a CRLF b" (quotes kept) and c.
                            // When rowHandle is 1, a joined line may carry further values;
                            // otherwise it must give exactly one.
                            for(; isQuoteOn && row < lines.Count; row++)
                            {
                                // A CRLF is appended only while the last value is still the one
                                // being joined.
                                if(rowHandle == 1 || newValues.Count == rowHandle)
                                    newValues[newValues.Count - 1] += "\r\n";
                                values = ReadLine(isSingleLine, lines[row], isQuoteOn, out isQuoteOn, out errorMessage);
                                if ((rowHandle == 1 && values.Count > 0) || values.Count == 1)
                                {
                                    newValues[newValues.Count - 1] += values[0];
                                    values.RemoveAt(0);
                                    newValues.AddRange(values);
                                    continue;
                                }
                                // Reached when a joined line gives no value or more than one; the
                                // row number is put into the message.
                                errorMessage = mTranslator.Translate("ERROR_MORE_THAN_ONE_VALUE");
                                errorMessage = errorMessage.Replace("%1", rowHandle.ToString());
                                break;
                            }
                            // If there is no more lines in clipboard to process and strings quotes are not matched. Throw an error and stop processing.
                            if (isQuoteOn && row > lines.Count)
                            {
                                errorMessage = mTranslator.Translate("ERROR_DOUBLE_QUOTE_IN_CELL");
                                errorMessage = errorMessage.Replace("%1", newValues[row - 1]); 
                            }
                            // The inner loop has already moved row past the joined lines, so it
                            // steps back one for the loop increment to land on the next line.
                            if(string.IsNullOrEmpty(errorMessage))
                            {
                                row--;
                                continue;
                            }
                            break;
                        }
                        // Normal flow, where each later line must give exactly one value. An error
                        // from ReadLine keeps whatever it parsed and stops. A line with several
                        // values is added raw and stops with ERROR_MORE_THAN_ONE_VALUE, and
                        // PasteItems then reports that error instead of inserting the line.
                        rowHandle++;
                        values = ReadLine(isSingleLine, lines[row], isQuoteOn, out isQuoteOn, out errorMessage);
                        if (!string.IsNullOrEmpty(errorMessage))
                        {
                            newValues.AddRange(values);
                            break;
                        }
                        if (values.Count > 1)
                        {
                            newValues.Add(lines[row]);
                            errorMessage = mTranslator.Translate("ERROR_MORE_THAN_ONE_VALUE");
                            errorMessage = errorMessage.Replace("%1", rowHandle.ToString());
                            break;
                        }
                        newValues.AddRange(values);
                    }
                }
            }
            return newValues;
        }

        /// <summary>Gets the list of values in a string based on the delimiters, escape character.
        /// Rules according to microsoft center
        /// 1) Fields that contain a carriage return (CR), are enclosed in double quotation marks and get inserted as is.
        /// 2) Field values with a double quotation mark must also be enclosed in double quotation marks; each double quotation mark in an
        ///    existing field gets repeated. (For Exmaple: "abc""" )
        /// 3) Leading and trailing spaces in each field are ignored.
        /// 4) Field values with commas must be enclosed in double quotation marks.
        /// 5) Each field that is enclosed in double quotation marks becomes an entity.
        /// 6) A field value without surrounding double quotation marks is considered as a single entity.
        /// </summary>
        /// <param name="isSingleLine"></param>
        /// <param name="lineInFile">string value that holds the values entered in grid with delimiters.</param>
        /// <param name="inQuote">Flag to specify if a quote opened on a previous line is still open.</param>
        /// <param name="cellStartsWithQuotes">Out flag to specify that the next line should considered in case of quotes are not closed.</param>
        /// <param name="errorMessage">Validations if this method fails</param>
        /// <returns>Returns list of values after after reading the string</returns>
        internal List<string> ReadLine( bool isSingleLine, string lineInFile, bool inQuote, out bool cellStartsWithQuotes, out string errorMessage )
        {
            // Returns null only for a null line. Otherwise it returns the fields found, or an
            // empty list when the line has no content, such as a line of spaces.
            List<string> values = null;
            // The out flag starts from the quote state carried over from the previous line.
            cellStartsWithQuotes = inQuote;
            errorMessage = string.Empty;
            //Check if the given line is not empty
            if( lineInFile != null )
            {
                values = new List<string>();
                StringBuilder field = new StringBuilder();
                int length = lineInFile.Length;
                for(int pos = 0; pos < length; ++pos)
                {
                    // Inside a quoted field, a quote either escapes a following quote (both are
                    // consumed) or closes the field. Outside one, a quote may only open a field
                    // that is still empty; a quote after other characters, as in ab"c, sets an
                    // error and stops.
                    if(lineInFile[pos] == EscapeChar)
                    {
                        if (inQuote )
                        {
                            if(pos+1 < length && lineInFile[pos+1] == EscapeChar)
                                pos++;
                            else
                                inQuote = false;
                        }
                        else if(field.Length == 0)
                        {
                            inQuote = true;
                            cellStartsWithQuotes = true;
                        }
                        else
                        {
                            errorMessage = mTranslator.Translate("ERROR_DOUBLE_QUOTE_IN_CELL");
                            errorMessage = errorMessage.Replace("%1", lineInFile);
                            break;
                        }
                        // In multi-line mode every quote read here is kept in the field text; in
                        // single-line mode none is kept. For example, "a,b" read in single-line
                        // mode gives the one value a,b.
                        if (!isSingleLine)
                            field.Append(EscapeChar);
                    }
                    else if(lineInFile[pos] == CommaDelimiter )
                    {
                        // A comma inside quotes is text. Outside quotes it ends the field and
                        // clears the quoted flag for the next field.
                        if (inQuote)
                            field.Append(lineInFile[pos]);
                        else
                        {
                            values.Add(field.ToString());
                            field.Clear();
                            cellStartsWithQuotes = false;
                        }
                    }
                    else if( char.IsWhiteSpace(lineInFile[pos]) )
                    {
                        // Whitespace inside quotes is kept. Outside quotes, whitespace before a
                        // field's first character is dropped, and a run after text is kept only if
                        // another character other than a comma or tab follows it on the line.
                        // Example: "a  b ,c" gives "a  b" and "c".
                        if (inQuote)
                            field.Append(lineInFile[pos]);
                        else if (field.Length != 0)
                        {
                            string spaces = new string(lineInFile[pos], 1);
                            int lastpos = pos + 1;
                            char nextChar = ' ';
                            for (; lastpos < length; ++lastpos)
                            {
                                if (char.IsWhiteSpace(lineInFile[lastpos]))
                                    spaces += lineInFile[lastpos];
                                else
                                {
                                    nextChar = lineInFile[lastpos];
                                    break;
                                }
                            }
                            if(nextChar != CommaDelimiter && nextChar != TabDelimiter)
                            {
                                if(lastpos != length)
                                    field.Append(spaces);
                            }
                            // Skips past the whitespace run, so the loop's increment lands on the
                            // next non-space character.
                            pos += spaces.Length - 1;
                        }
                    }
                    else if( lineInFile[pos] != CommaDelimiter )
                    {
                        // Once a quoted field has closed, any character other than a comma or
                        // whitespace is an error, as in "ab"c.
                        if (cellStartsWithQuotes && !inQuote)
                        {
                            errorMessage = mTranslator.Translate("ERROR_DOUBLE_QUOTE_IN_CELL");
                            errorMessage = errorMessage.Replace("%1", lineInFile);
                            break;
                        }
                        field.Append(lineInFile[pos]);
                    }
                }
                string lastField = field.ToString();
                // The final field is added unless the line produced nothing at all. So "a," gives
                // "a" and an empty string, while a blank line gives an empty list.
                if (values.Count != 0 || !string.IsNullOrEmpty(lastField))
                {
                    // In multi-line mode the flag is cleared when the line produced a value and no
                    // quote is still open. It stays set only while a quote is still open.
                    if (cellStartsWithQuotes && !isSingleLine && !inQuote)
                        cellStartsWithQuotes = false;
                    values.Add(lastField);
                }
                field.Clear();
            }
            return values;
        }

        /// <summary>
        /// Handling context menu and its events.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnGridViewPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // No menu appears outside rows or when the grid is read-only. The default items are
            // replaced by four translated ones.
            if (!e.HitInfo.InRow || ReadOnly)
                return;

            e.Menu.Items.Clear();
            DXMenuItem copyMenuItem = new DXMenuItem(mTranslator.Translate("COPY_MENU_ITEM"), OnCopySelectedItems);
            copyMenuItem.Shortcut = Shortcut.CtrlC;
            // Copy is enabled whenever values exist, since it copies every row when none is
            // selected.
            copyMenuItem.Enabled = mValues.Count != 0;
            e.Menu.Items.Add(copyMenuItem);

            DXMenuItem pasteMenuItem = new DXMenuItem(mTranslator.Translate("PASTE_MENU_ITEM"), OnPasteItems);
            pasteMenuItem.Shortcut = Shortcut.CtrlV;
            // Paste is enabled when the clipboard has text and the type is not an enumeration,
            // matching the Ctrl+V check.
            pasteMenuItem.Enabled = !mParameterDataType.Contains("Enumeration") && !string.IsNullOrEmpty(Clipboard.GetText());
            e.Menu.Items.Add(pasteMenuItem);

            DXMenuItem deleteMenuItem = new DXMenuItem(mTranslator.Translate("DELETE_MENU_ITEM"), OnDeleteSelectedItems);
            deleteMenuItem.Shortcut = Shortcut.Del;
            deleteMenuItem.Enabled = mGridView.SelectedRowsCount != 0;
            e.Menu.Items.Add(deleteMenuItem);

            DXMenuItem addBelowCurrentRowMenuItem = new DXMenuItem(mTranslator.Translate("ADD_ITEM_BELOW_MENU_ITEM"),
                OnAddBelowCurrentRow);
            addBelowCurrentRowMenuItem.BeginGroup = true;
            // The tag carries the clicked row handle to OnAddBelowCurrentRow.
            addBelowCurrentRowMenuItem.Tag = e.HitInfo.RowHandle;
            // Add-below is enabled only when exactly one row is selected.
            addBelowCurrentRowMenuItem.Enabled = mGridView.GetSelectedRows().Length == 1;
            e.Menu.Items.Add(addBelowCurrentRowMenuItem);
        }

        void OnCopySelectedItems(object sender, EventArgs e)
        {
            CopySelectedItems();
        }

        void OnPasteItems(object sender, EventArgs e)
        {
            PasteItems();
        }

        void OnDeleteSelectedItems(object sender, EventArgs e)
        {
            DeleteSelectedItems();
        }

        void OnAddBelowCurrentRow(object sender, EventArgs e)
        {
            // Inserts a default value just below the clicked row and pushes the change, then
            // focuses the new row and opens its editor.
            int currentHandle = (int)((DXMenuItem)sender).Tag;
            int[] selectedItemsBeforeChange = GetSelectedItemsForUndoRedo();

            AddNewValues(currentHandle + 1);

            int[] selectedItemsAfterChange = GetSelectedItemsForUndoRedo();
            PushChanges(mGridControl, selectedItemsBeforeChange, selectedItemsAfterChange);

            mGridView.FocusedRowHandle = currentHandle + 1;
            mGridView.ShowEditor();
        }

        /// <summary>
        /// Turns the current values into a braced, comma-joined array expression and passes it to
        /// ChangeParameterValuesToStaticArray. Example: values x and y become "{X,Y}", where X and
        /// Y are their formatted forms.
        /// </summary>
        private void OnEditStaticArrayButtonClick(object sender, EventArgs e)
        {
            PropertyObject parameter = PropertySource.SelectedObjects.Cast<PropertyObject>().FirstOrDefault();
            if (parameter != null)
            {
                PropertyValueTypes valueTypes;
                PropertyRepresentations representation;
                string enumName;
                string[] enumValues;
                string specificationValue = SweepLoopUtilities.GetSpecificationDataTypeValue(parameter, PropertySource.EditManager.EditContext.Engine,
                    out valueTypes, out representation, out enumName, out enumValues, null);

                // Format the values as an array expression.
                IEnumerable<string> formattedValues = mValues.Select(item => ParametricSweepParameterStrategyValuesPropertySpecifier.GetFormattedArrayExpressionValue(specificationValue, valueTypes, enumName, item));
                string formattedValuesString = "{" + string.Join(",", formattedValues) + "}";

                // The delegate is invoked directly, so it must be set before the button is
                // clicked. The list is then pushed with the button as the undo target and no
                // selections, so GotoChildControl only focuses the button.
                ChangeParameterValuesToStaticArray.Invoke(mEditStaticArrayButton, parameter, formattedValuesString);
                // Sets UndoRedo for change
                PushChanges(mEditStaticArrayButton, null, null);

            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Container for the designer components created with it; Dispose releases it.
        /// </summary>
        System.ComponentModel.IContainer components;
        GridControl mGridControl;
        GridView mGridView;
        /// <summary>
        /// Holds only a row count; cell values come from the ValueNeeded and ValuePushed handlers.
        /// </summary>
        UnboundSource mUnboundSource;
        UnboundSourceProperty mValueSourceProperty;
        GridColumn mValueGridColumn;
        BehaviorManager mBehaviorManager;
        Label mValueslabel;
        DragDropEvents mGridDragDropEvents;
        Panel mLabelPanel;
        PictureBox mUnderlinePictureBox;
        BarManager mBarManager;
        /// <summary>
        /// Edit-array button. Its visibility is set in RefreshControlAppearanceCore, and its click
        /// turns the values into a static array expression.
        /// </summary>
        TSButton mEditStaticArrayButton;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container along with the components registered in it, then
            // lets the base class finish.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. It binds the grid to an unbound source with one string property, enables
        /// multiselect, hides the headers and indicator, and attaches drag-and-drop behavior. The
        /// key, popup-menu and drag handlers are wired here, while the cell and source handlers are
        /// wired in the constructor. The label text is a translation key until Initialize
        /// translates it.
        /// </summary>
        void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mGridControl = new GridControl();
            this.mGridView = new GridView();
            this.mUnboundSource = new UnboundSource(this.components);
            this.mValueSourceProperty = new UnboundSourceProperty();
            this.mValueGridColumn = new GridColumn();
            this.mBehaviorManager = new BehaviorManager(this.components);
            this.mGridDragDropEvents = new DragDropEvents(this.components);
            this.mValueslabel = new Label();
            this.mLabelPanel = new Panel();
            this.mUnderlinePictureBox = new PictureBox();
            this.mBarManager = new BarManager(this.components);
            this.mEditStaticArrayButton = new TSButton();
            ((ISupportInitialize)(this.mGridControl)).BeginInit();
            ((ISupportInitialize)(this.mGridView)).BeginInit();
            ((ISupportInitialize)(this.mUnboundSource)).BeginInit();
            ((ISupportInitialize)(this.mBehaviorManager)).BeginInit();
            ((ISupportInitialize)(this.mUnderlinePictureBox)).BeginInit();
            ((ISupportInitialize)(this.mBarManager)).BeginInit();
            this.mLabelPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mGridControl
            // 
            this.mGridControl.DataSource = this.mUnboundSource;
            this.mGridControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mGridControl.Location = new Point(0, 24);
            this.mGridControl.MainView = this.mGridView;
            this.mGridControl.Name = "mGridControl";
            this.mGridControl.Size = new Size(305, 353);
            this.mGridControl.TabIndex = 1;
            this.mGridControl.ViewCollection.AddRange(new BaseView[] { this.mGridView });
            // 
            // mGridView
            // 
            this.mBehaviorManager.SetBehaviors(this.mGridView, new Behavior[] {
                DragDropBehavior.Create(typeof(ColumnViewDragDropSource), false, true, true, true, this.mGridDragDropEvents) });
            this.mGridView.Columns.AddRange(new GridColumn[] { this.mValueGridColumn });
            this.mGridView.GridControl = this.mGridControl;
            this.mGridView.Name = "mGridView";
            this.mGridView.OptionsBehavior.EditorShowMode = EditorShowMode.MouseUp;
            this.mGridView.OptionsSelection.EnableAppearanceHideSelection = false;
            this.mGridView.OptionsSelection.MultiSelect = true;
            this.mGridView.OptionsView.ShowColumnHeaders = false;
            this.mGridView.OptionsView.ShowDetailButtons = false;
            this.mGridView.OptionsView.ShowErrorPanel = DefaultBoolean.False;
            this.mGridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
            this.mGridView.OptionsView.ShowGroupPanel = false;
            this.mGridView.OptionsView.ShowIndicator = false;
            this.mGridView.PopupMenuShowing += new PopupMenuShowingEventHandler(this.OnGridViewPopupMenuShowing);
            this.mGridView.KeyDown += new KeyEventHandler(this.OnGridViewKeyDown);
            this.mGridView.OptionsBehavior.FocusLeaveOnTab = true;
            this.mGridView.OptionsNavigation.UseTabKey = false;
            // 
            // mUnboundSource
            // 
            this.mValueSourceProperty.Name = ValuePropertyName;
            this.mValueSourceProperty.PropertyType = typeof(string);
            this.mUnboundSource.Properties.Add(this.mValueSourceProperty);
            // 
            // mValueGridColumn
            // 
            this.mValueGridColumn.Caption = "VALUE_COLUMN";
            this.mValueGridColumn.FieldName = ValuePropertyName;
            this.mValueGridColumn.Name = "mValueGridColumn";
            this.mValueGridColumn.Visible = true;
            this.mValueGridColumn.VisibleIndex = 0;
            // 
            // mGridDragDropEvents
            // 
            this.mGridDragDropEvents.DragOver += new DragOverEventHandler(this.OnGridDragOver);
            this.mGridDragDropEvents.DragDrop += new DragDropEventHandler(this.OnGridDragDrop);
            this.mGridDragDropEvents.BeginDragDrop += new BeginDragDropEventHandler(this.OnGridBeginDragDrop);
            this.mGridDragDropEvents.EndDragDrop += new EndDragDropEventHandler(this.OnGridEndDragDrop);
            // 
            // mValueslabel
            // 
            this.mValueslabel.AutoSize = true;
            this.mValueslabel.Dock = DockStyle.Top;
            this.mValueslabel.Location = new Point(0, 0);
            this.mValueslabel.Name = "mValueslabel";
            this.mValueslabel.Size = new Size(122, 13);
            this.mValueslabel.TabIndex = 3;
            this.mValueslabel.Text = "PARAMETER_VALUES";
            // 
            // mEditStaticArrayButton
            // 
            this.mEditStaticArrayButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.mEditStaticArrayButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(22, 22, 23);
            this.mEditStaticArrayButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(229, 246, 245);
            this.mEditStaticArrayButton.FlatStyle = FlatStyle.Flat;
            this.mEditStaticArrayButton.Location = new Point(280, 0);
            this.mEditStaticArrayButton.Name = "mEditStaticArrayButton";
            this.mEditStaticArrayButton.Size = new Size(25, 24);
            this.mEditStaticArrayButton.TabIndex = 5;
            this.mEditStaticArrayButton.Text = "E";
            this.mEditStaticArrayButton.UseVisualStyleBackColor = true;
            this.mEditStaticArrayButton.Click += new EventHandler(this.OnEditStaticArrayButtonClick);
            // 
            // mLabelPanel
            // 
            this.mLabelPanel.Controls.Add(this.mUnderlinePictureBox);
            this.mLabelPanel.Controls.Add(this.mValueslabel);
            this.mLabelPanel.Location = new Point(0, 4);
            this.mLabelPanel.Name = "mLabelPanel";
            this.mLabelPanel.Size = new Size(204, 18);
            this.mLabelPanel.TabIndex = 0;
            // 
            // mUnderlinePictureBox
            // 
            this.mUnderlinePictureBox.ErrorImage = null;
            this.mUnderlinePictureBox.Location = new Point(0, 16);
            this.mUnderlinePictureBox.Margin = new Padding(0);
            this.mUnderlinePictureBox.Name = "mUnderlinePictureBox";
            this.mUnderlinePictureBox.Size = new Size(274, 2);
            this.mUnderlinePictureBox.TabIndex = 4;
            this.mUnderlinePictureBox.TabStop = false;
            // 
            // mBarManager
            // 
            this.mBarManager.Form = this;
            // 
            // ParametricSweepLoopStrategyValueTable
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.ControlLightLight;
            this.Controls.Add(this.mEditStaticArrayButton);
            this.Controls.Add(this.mLabelPanel);
            this.Controls.Add(this.mGridControl);
            this.Name = "ParametricSweepLoopStrategyValueTable";
            this.Size = new Size(305, 378);
            ((ISupportInitialize)(this.mGridControl)).EndInit();
            ((ISupportInitialize)(this.mGridView)).EndInit();
            ((ISupportInitialize)(this.mUnboundSource)).EndInit();
            ((ISupportInitialize)(this.mBehaviorManager)).EndInit();
            ((ISupportInitialize)(this.mUnderlinePictureBox)).EndInit();
            ((ISupportInitialize)(this.mBarManager)).EndInit();
            this.mLabelPanel.ResumeLayout(false);
            this.mLabelPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Class "ValueTableGotoLocationInformation"
        /// <summary>
        /// This class holds the location information for the Undo and Redo operations.
        /// </summary>
        private class ValueTableGotoLocationInformation
        {
            /// <summary>
            /// Specifies what are selected before the change is made.
            /// </summary>
            public int[] SelectedValuesBeforeChange { get; set; }
            /// <summary>
            /// Specifies what are selected after the change is made.
            /// </summary>
            public int[] SelectedValuesAfterChange { get; set; }
            /// <summary>
            /// Specifies the control to be highlighted when Undo/Redo is involked.
            /// </summary>
            public Control ControlToHighlight { get; set; }
        }
        #endregion
    }
}
