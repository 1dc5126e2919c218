using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Controls the test vectors table that is shown to the user when the "Test Vectors" option is chosen.
    /// </summary>
    public class SweepLoopTestVectorsTable : SweepLoopTableBaseControl, IUndoControl
    {
        /// <summary>
        /// Mapping of row indices to the data stored for that row.
        /// </summary>
        private Dictionary<int, RowInformation> mDataValues;

        /// <summary>
        /// Total number of test vectors to generate in this table.
        /// </summary>
        private ulong mTestVectorsToGenerate;

        /// <summary>
        /// Keeps track of the record used to generate the test vectors.
        /// </summary>
        private PropertyObject mRecord;

        /// <summary>
        /// Takes care of getting the test vectors from the sequence file.
        /// </summary>
        private InputRecordStream mInputRecordStream;

        /// <summary>
        /// To be used when scrolling back to the original view of the table. Receives an int[] of the items that need
        /// to be selected. Can be null.
        /// </summary>
        private int[] mItemsToSelect;

        /// <summary>
        /// Lock to use for access to mDataValues. This ensures that we don't have a race condition.
        /// </summary>
        private object mDataLock;

        /// <summary>
        /// This worker does the work of iterating over all test vectors and putting them into the table. All
        /// synchronization involving it is filled by OnBackgroundWorkerMethods, with the exception of "Cancel", which
        /// would be called by the Dispose method.
        /// </summary>
        private BackgroundWorker mWorkerBackgroundThread;

        /// <summary>
        /// To use when cancelling the worker thread and waiting for it to finish.
        /// </summary>
        private ManualResetEvent mThreadStoppedGeneratingData;

        /// <summary>
        /// Indicates whether this control is resource disposed.
        /// </summary>
        private bool mDisposed;

        /// <summary>
        /// Keep track of the number of enabled visible loops.
        /// </summary>
        private ulong mVisibleEnabledLoops;

        /// <summary>
        /// Keep track of the number of enabled invisible loops.
        /// </summary>
        private ulong mHiddenEnabledLoops;

        /// <summary>
        /// Keep track of the number of disabled invisible loops.
        /// </summary>
        private ulong mHiddenDisabledLoops;

        /// <summary>
        /// Keep track of the number of disabled visible loops.
        /// </summary>
        private ulong mVisibleDisabledLoops;

        /// <summary>
        /// Keeps track of the column headers check box editor.
        /// </summary>
        protected internal RepositoryItemCheckEdit BooleanCheckboxEditor;

        /// <summary>
        /// This extender will deal with all the checking and unchecking of everything, which comes automatically.
        /// This extender takes care of all the UI behaviors needed when the user clicks on the enable check box.
        /// </summary>
        protected internal SweepLoopTableColumnHeaderCheckboxExtender EnabledCheckboxColumnHeaderExtender;

        /// <summary>
        /// The minimum width of the enabled column.
        /// </summary>
        protected const int EnabledMinColumnWidth = 60;

        /// <summary>
        /// Used to know if the BackgroundWorkerThread is currently processing all the data. This is used to avoid an error when resizing the window
        /// while we're still generating data. The worker is initialized as true because if it hasn't been run any time, this should be set as
        /// complete so that the visual resize can set the progress to 100%.
        /// </summary>
        private bool mWorkerThreadCompleted = true;

        /// <summary>
        /// The zero based index that refers to the column that is storing the offset data.
        /// </summary>
        internal int RowOffsetColumnIndex { get; } = 1;

        /// <summary>
        /// The zero based index that refers to the column that is storing the iteration data.
        /// </summary>
        internal int IterationColumnIndex { get; } = 2;

        /// <summary>
        /// Constructor for the SweepLoopTestVectorsTable class.
        /// </summary>
        public SweepLoopTestVectorsTable()
        {
            mDataLock = new object();
            // Starts signaled so that ResetData's WaitOne returns at once when no generation has
            // run yet; the worker resets it at the start of DoWork and sets it again when the loop
            // ends.
            mThreadStoppedGeneratingData = new ManualResetEvent(true);
            mWorkerBackgroundThread = new BackgroundWorker();
            InitializeBackgroundWorkerSettings();
        }

        internal void InitializeProperties()
        {
            // Two loop-variable columns hold offset and iteration; the enabled column adds a
            // third.
            NumberOfLoopVariables = IncludeEnabledColumn ? 3 : 2;
            #region event handling

            GridView.ColumnFilterChanged += OnGridViewColumnFilterChanged;
            if (IncludeEnabledColumn)
            {
                // Value pushes and header check events are wired only when an enabled column
                // exists, because their handlers index the enabled slot of each row.
                UnboundSource.ValuePushed += OnUnboundSourceValuePushed;
                InitializeColumnEditors();
                EnabledCheckboxColumnHeaderExtender = new SweepLoopTableColumnHeaderCheckboxExtender();
                EnabledCheckboxColumnHeaderExtender.ColumnCheckedChanged += OnEnabledCheckboxColumnCheckedChanged;
                EnabledCheckboxColumnHeaderExtender.GridView = GridView;
            }

            #endregion event handling
        }

        /// <summary>
        /// Propery to get the sum of the number of disabled and enabled hidden loops variables
        /// </summary>
        private ulong TotalHiddenLoops
        {
            get { return mHiddenEnabledLoops + mHiddenDisabledLoops; }
        }

        /// <summary>
        /// The number of columns in the table.
        /// </summary>
        internal int NumColumns
        {
            get { return GridView.Columns.Count; }
        }

        /// <summary>
        /// The zero based index that refers to the column that is storing the boolean enabling column.
        /// </summary>
        internal int EnabledColumnIndex { get; }

        #region NTProperties

        /// <summary>
        /// This is the column that handles when there's enabled/disabled vecotrs.
        /// </summary>
        internal BandedGridColumn EnabledRowColumn { get; set; }

        #endregion NTProperties 

        /// <summary>
        /// True from RunWorkerAsync until the completion handler runs. Before any generation has
        /// run, this is false, because the field starts as true.
        /// </summary>
        internal bool IsGeneratingData
        {
            get { return !mWorkerThreadCompleted; }
        }

        #region Methods

        /// <summary>
        /// To dispose this control and every object within
        /// </summary>
        /// <param name="disposing">Indicates if this should dispose of all resources or not</param>
        protected override void Dispose(bool disposing)
        {
            // The guard makes repeated disposal request cancellation only once. It does not wait
            // for the worker; the completion handler checks the main control for disposal instead.
            if (disposing && !mDisposed)
            {
                mDisposed = true;
                mWorkerBackgroundThread.CancelAsync();
            }
            base.Dispose(disposing);
        }

        #endregion Methods

        #region IUndoControl

        /// <summary>
        /// Implements IUndoControl.HasDistinctRedoLocation
        /// </summary>
        public bool HasDistinctRedoLocation
        {
            get { return false; }
        }

        /// <summary>
        /// Implements IUndoControl.CommandDescription.  Gets a translated description of the operation that will happen if the user hits Redo or Undo
        /// </summary>
        public String CommandDescription
        {
            get { return Translator.Translate("ENABLE_DISABLE_TEST_VECTORS"); }
        }

        /// <summary>
        /// Implements IUndoControl.GetUndoLocation.
        /// </summary>
        public LocationSpec GetUndoLocation()
        {
            LocationSpec locationSpec = new LocationSpec(MainTableControl.SweepLoopParametersUserControl);
            locationSpec.AppendLocation(new TestVectorsTableLocationsDetail(GridView.GetSelectedRows()));

            return locationSpec;
        }

        /// <summary>
        /// Implements IUndoControl.GetRedoLocation. Returns null because this control does not support redo
        /// </summary>
        public LocationSpec GetRedoLocation()
        {
            return null;
        }

        #endregion IUndoControl

        #region NTMethods

        /// <summary>
        /// This method appends the new row to the dictionary of values.
        /// </summary>
        /// <param name="values">Object array to take all the values in the row.</param>
        private void AppendRowValues(object[] values)
        {
            lock(mDataLock)
            {
                mDataValues[mDataValues.Count] = new RowInformation(values);
            }
        }

        /// <summary>
        /// This method iterates the dictionary and resets it.
        /// </summary>
        private void ClearData()
        {
            lock(mDataLock)
            {
                mDataValues.Clear();
            }
        }

        /// <summary>
        /// Gets the count of rows in the stored data.
        /// </summary>
        /// <returns> Count of rows in the dictionary of data.</returns>
        private int GetRowCount()
        {
            lock(mDataLock)
            {
                return mDataValues.Count;
            }
        }
        
        /// <summary>
        /// This method gets the value store for a particular cell.
        /// If EnableDisable is true, then we can't automatically convert bool, but we need to convert a byte
        /// into a bool.
        /// </summary>
        /// <param name="rowIndex">The index of the selected row</param>
        /// <param name="columnIndex">The column's index</param>
        /// <returns> The value of the cell.</returns>
        private object GetCellValue(int rowIndex, int columnIndex)
        {
            lock(mDataLock)
            {
                var value = mDataValues[rowIndex].Values[columnIndex];
                if (IncludeEnabledColumn && columnIndex == EnabledColumnIndex)
                {
                    // The enabled slot can hold a bool, written during generation, or a byte,
                    // written after edits, and Convert.ToBoolean accepts both.
                    return Convert.ToBoolean(value);
                }
                return value;
            }
        }

        /// <summary>
        /// This method returns a RowInformation object for a specified row.
        /// </summary>
        /// <param name="rowIndex">The index of the row for which to get the details.</param>
        /// <returns></returns>
        private RowInformation GetRowInformation(int rowIndex)
        {
            lock(mDataLock)
            {
                return mDataValues[rowIndex];
            }
        }

        #endregion NTMethods

        #region NIMethods

        /// <summary>
        /// Overridden so that we can update whether or not row IDs are clickable due to data staleness.
        /// </summary>
        protected override void RefreshReadOnlyState()
        {
            base.RefreshReadOnlyState();
            // Headers are clickable only when the data is current, so clicks do not act on stale
            // rows.
            AllowClickableHeaders = !ReadOnly && !IsDataStale;

            if (EnabledRowColumn != null)
            {
                EnabledRowColumn.OptionsColumn.ReadOnly = ReadOnly;
                // Enabling and disabling vectors is blocked whenever dynamic parameters are
                // enabled. This matches GetEnabledTestVectorsValuesFromProperty, which then treats
                // all vectors as enabled.
                EnabledRowColumn.OptionsColumn.AllowEdit = AllowEditing && !HasEnabledDynamicParameters && !ReadOnly && !IsDataStale;
            }
        }

        /// <summary>
        /// This method in particular needs to add the enabled column in addition to the parametres columns.
        /// </summary>
        /// <param name="record"> Record property object</param>
        /// <param name="parametersInformation">This dictionary contains specific data about the sweep info of one parameter</param>
        /// <param name="allowEdit"> Boolean to indicate if the record can be edited or not.</param>
        /// <param name="treatParametersAsStrings">Boolean that determines if the values of the parameters should be treated as strings regardless of the type of parameter</param>
        public override void CreateColumnHeaders(PropertyObject record, Dictionary<string, SweepParameterInformation> parametersInformation, bool allowEdit, bool treatParametersAsStrings)
        {
            base.CreateColumnHeaders(record, parametersInformation, allowEdit, treatParametersAsStrings);
            if (IncludeEnabledColumn)
            {
                AddEnableColumn();
            }
        }

        /// <summary>
        /// This method adds the enabled column to the front of the loop variables grid. Also, the new enabled
        /// band is made to match the color of an odd iteration loop variable column.
        /// </summary>
        private void AddEnableColumn()
        {
            // The column is inserted at position 0 both in the grid and in the band, and every
            // visible index is renumbered so that the enabled column is shown first.
            EnabledRowColumn = CreateAndAddLoopVariableColumn("ENABLE_COLUMN_HEADER", typeof(bool));
            EnabledRowColumn.MinWidth = EnabledMinColumnWidth;
            EnabledCheckboxColumnHeaderExtender.ColumnWithCheckBox = EnabledRowColumn;
            EnabledRowColumn.ToolTip = HasEnabledDynamicParameters ? Translator.Translate("ENABLE_COLUMN_HEADER_CANNOT_DISABLE_TOOLTIP") : Translator.Translate("ENABLE_COLUMN_HEADER_TOOLTIP");
            LoopVariablesGridBand.Columns.Insert(0, EnabledRowColumn);
            
            for (int columnIndex = 0; columnIndex < LoopVariablesGridBand.Columns.Count; columnIndex++)
            {
                LoopVariablesGridBand.Columns[columnIndex].VisibleIndex = columnIndex;
                LoopVariablesGridBand.Columns[columnIndex].Width = 75;
            }

            Color odd = GetLoopVariableBandBackgroundColor();
            if (!odd.IsEmpty)
            {
                LoopVariablesGridBand.AppearanceHeader.BackColor = odd;
                LoopVariablesGridBand.AppearanceHeader.Options.UseBackColor = true;
            }
        }

        /// <summary>
        /// This overloaded method will help to generate the Enabled column
        /// in our particular table.
        /// </summary>
        /// <param name="fieldName"></param>
        /// <param name="propertyType"></param>
        /// <returns></returns>
        private BandedGridColumn CreateAndAddLoopVariableColumn(string fieldName, Type propertyType)
        {
            var column = new BandedGridColumn();
            column.OptionsColumn.AllowShowHide = false;
            column.OptionsColumn.AllowSort = AllowSorting;
            column.OptionsColumn.AllowEdit = AllowEditing && !HasEnabledDynamicParameters && !ReadOnly;
            column.OptionsColumn.ReadOnly = ReadOnly;
            column.OptionsColumn.ShowCaption = false;
            column.OptionsFilter.AllowFilter = true;
            column.FieldName = Translator.Translate(fieldName);
            column.Name = "_" + column.FieldName;
            column.Visible = true;
            column.VisibleIndex = GridView.Columns.Count;
            column.Width = 75;
            column.ColumnEdit = BooleanCheckboxEditor;
            // Inserting at position 0 shifts every existing column's absolute index by one, so
            // index-based lookups are only valid after this insert.
            GridView.Columns.Insert(0, column);
            
            for (int columnIndex = 0; columnIndex < GridView.Columns.Count; columnIndex++)
            {
                GridView.Columns[columnIndex].VisibleIndex = columnIndex;
            }

            Color odd = GetLoopVariableBandBackgroundColor();
            if (!odd.IsEmpty)
            {
                column.AppearanceHeader.Options.UseBackColor = true;
                column.AppearanceHeader.BackColor = odd;
            }

            // Add to the unbound source
            UnboundSourceProperty unboundProperty = new UnboundSourceProperty { Name = column.FieldName, PropertyType = propertyType };
            // The new unbound property is placed first so that its order matches the column
            // inserted at position 0 of the grid.
            List<UnboundSourceProperty> unboundProperties = new List<UnboundSourceProperty> { unboundProperty };
            for (int index = 0; index < UnboundSource.Properties.Count; index++)
            {
                unboundProperties.Add(UnboundSource.Properties[index]);
            }
            UnboundSource.Properties.ClearAndAddRange(unboundProperties);
            // The column's editor is BooleanCheckboxEditor, which already has this handler, so
            // each edit may raise it twice.
            column.RealColumnEdit.EditValueChanged += OnEditorEditValueChanged;
            return column;
        }

        /// <summary>
        /// Test vectors table overrides this method so that only the first affected row, up until the end of the data,
        /// will be highlighted.
        /// </summary>
        /// <param name="rowIndex">The index of the row</param>
        /// <param name="columnIndex">Index of the column.</param>
        /// <returns></returns>
        protected override bool ShouldHighlightValueChange(int rowIndex, int columnIndex)
        {
            // The first row in the test vectors table is always highlighted.
            if (rowIndex == 0)
            {
                // Row 0 has no previous row to compare against, so every cell in it is
                // highlighted.
                return true;
            }

            RowInformation currentRowInformation = GetRowInformation(rowIndex);

            // The "-1" is used to indicate that we don't know what the first column that has its value changed.
            // We need to determine for this row if there already has been a column affected before. If the
            // first column affected in this row is different from the previous row's first affected column, then
            // the row is deemed affected.
            if (currentRowInformation.FirstColumnIndexValueChanged == -1)
            {
                // Compares the iteration counters of adjacent rows for this column. The first
                // column whose counter differs is cached on the row, and every column from it
                // onward is highlighted.
                var previousRowIterationIndex = GetIterationIndex(rowIndex - 1, columnIndex);
                var currentRowIterationIndex = GetIterationIndex(rowIndex, columnIndex);

                if (!previousRowIterationIndex.Equals(currentRowIterationIndex))
                {
                    currentRowInformation.FirstColumnIndexValueChanged = columnIndex;
                }
            }

            // This is the first column affected in this row
            var firstColumnIndexValueChanged = currentRowInformation.FirstColumnIndexValueChanged;

            // By default, nothing will be highlighted unless there is a non-negative first column index value changed.
            // and rows will be highlighted below the first column index value changed, inclusive.
            return firstColumnIndexValueChanged != -1 && firstColumnIndexValueChanged <= columnIndex;
        }

        /// <summary>
        /// Test vectors table overrides this method so that the disabled test vector will have a gray background
        /// </summary>
        /// <param name="rowIndex">The row index</param>
        /// <returns>True if color for disabled properties should be grayed</returns>
        protected override bool ShouldShowDisabledColor(int rowIndex)
        {
            return IncludeEnabledColumn && !Convert.ToBoolean(GetCellValue(rowIndex, EnabledColumnIndex, Translator.Translate("ENABLE_COLUMN_HEADER")));
        }

        /// <summary>
        /// Returns the specific iteration number for a particular iteration loop variable column
        /// </summary>
        /// <param name="rowIndex">The row index of the data</param>
        /// <param name="columnIndex">The particular iteration column to read the iteration index from</param>
        /// <returns>The string representing the iteration index</returns>
        private string GetIterationIndex(int rowIndex, int columnIndex)
        {
            // The iteration string holds one dot-separated counter per swept parameter. Parameter
            // columns start after the loop-variable columns, so subtracting NumberOfLoopVariables
            // gives the counter's position. For example, with 3 loop variables, "0.2.1" gives "1"
            // for column 5.
            return ((string) GetCellValue(rowIndex, IterationColumn.AbsoluteIndex)).Split('.')[columnIndex - NumberOfLoopVariables];
        }

        /// <summary>
        /// Indicates if we will display actual capture parameter values or the dynamic string for capture values
        /// </summary>
        internal bool DisplayDataForCaptureValue { get; set; }

        /// <summary>
        /// Test vectors table overrides this method so that capture parameters should be shown as dynamic string
        /// </summary>
        /// <param name="rowIndex">The row index</param>
        /// <param name="propertyIndex">The ordinal number of the property</param>
        /// <param name="propertyName">The property name</param>
        /// <returns></returns>
        protected override object GetCellValue(int rowIndex, int propertyIndex, string propertyName)
        {
            SweepParameterInformation sweepParameterInformation;
            // Capture parameters show a placeholder string instead of the generated value, unless
            // actual data display is turned on.
            if (!DisplayDataForCaptureValue && ParametersInformation.TryGetValue(propertyName, out sweepParameterInformation)
                && sweepParameterInformation.IsGetValue)
            {
                return Translator.Translate("CAPTUREVALUE_PREVIEW_STRING");
            }
            return GetCellValue(rowIndex, propertyIndex);
        }

        /// <summary>
        /// Overridden to decide to paint odd or even column band color based on the odd/even number of the offset column to keep it consistent with other rows.
        /// The replaced parameters column will lose the band color.
        /// </summary>
        /// <param name="column">A column</param>
        /// <returns>The actual background color of the column.</returns>
        protected override Color GetLoopVariableColumnBackgroundColor(GridColumn column)
        {
            if (column == OffsetColumn)
            {
                return base.GetLoopVariableColumnBackgroundColor(column);
            }

            return Color.Empty;
        }

        /// <summary>
        /// Overriden so that we process any new data that is provided while we are currently processing data, stopping if necessary.
        /// </summary>
        public override void ResetData()
        {
            // Cancellation is requested, then the call blocks until DoWork signals the event, so
            // the counters and the dictionary are not cleared while the worker is still appending
            // rows. The worker checks for cancellation once per vector, after ReadRecord, so the
            // wait lasts at most one record read past the request.
            mWorkerBackgroundThread.CancelAsync();
            mThreadStoppedGeneratingData.WaitOne(Timeout.Infinite);

            base.ResetData();

            // All four counters are rebuilt from scratch by SetTestVectorData during the next
            // generation, so they must start from zero here.
            mVisibleEnabledLoops = 0;
            mHiddenEnabledLoops = 0;
            mHiddenDisabledLoops = 0;
            mVisibleDisabledLoops = 0;
            mItemsToSelect = null;
            
            ClearData();
        }

        /// <summary>
        /// Starts generating the data for the test vectors and puts it in the dictionary.
        /// </summary>
        /// <param name="testVectorsToGenerate">Number of test vectors to generate from the iteration loop</param>
        /// <param name="inputStream">Stream of input from record</param>
        /// <param name="record">Input record used to measure amount and iterate over test vectors</param>
        /// <param name="selectItems">An int[] that has the past selection that we want to return to. Can be null.</param>
        public void StartGeneratingData(ulong testVectorsToGenerate, InputRecordStream inputStream, PropertyObject record, int[] selectItems)
        {
            if (!mWorkerThreadCompleted)
            {
                // While a previous run is still finishing, the request is re-posted to the UI
                // message queue instead of being started, because RunWorkerAsync cannot be called
                // on a busy worker. The call retries on each pass of the message loop until
                // RunWorkerCompleted has set mWorkerThreadCompleted.
                BeginInvoke(new Action(() => StartGeneratingData(testVectorsToGenerate, inputStream, record, selectItems)));
                return;
            }
            
            // The fields are read by the worker thread in DoWork, so they are assigned only after
            // the busy check and before RunWorkerAsync.
            mTestVectorsToGenerate = testVectorsToGenerate;
            mInputRecordStream = inputStream;
            mRecord = record;
            mItemsToSelect = selectItems;

            // With zero vectors the worker is never started, mWorkerThreadCompleted stays true,
            // and neither the completion handler nor the progress reset runs.
            if (mTestVectorsToGenerate > 0)
            {
                MainTableControl.SetTestVectorGenerationProgress(0);
                // This is cleared before the worker starts so that IsGeneratingData reports true
                // for the whole run. Only OnBackgroundWorkerRunWorkerCompleted sets it back.
                mWorkerThreadCompleted = false;
                mWorkerBackgroundThread.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Selects the items that we want to return to, upon deselection of constraints and/or
        /// enabling/disabling entries.
        /// </summary>
        /// <param name="itemsToSelect">An int[] that has the items that we want to return to. Can be null</param>
        internal void SelectItems(int[] itemsToSelect)
        {
            if (itemsToSelect != null)
            {
                GridView.ClearSelection();

                foreach (int item in itemsToSelect)
                {
                    GridView.SelectRow(item);
                    GridView.RefreshRow(item);
                }

                GridControl.RefreshDataSource();
                // We need to ensure that our focus rectangle control is up to date to display our current selection.
                // This also ensures that the top-left row focus is enabled if all the rows are now deselected.
                new FocusRectControl(this, false);
            }
        }

        #region BackgroundWorkerMethods

        /// <summary>
        /// Completely initializes the background worker settings, setting its properties and its event handlers.
        /// </summary>
        private void InitializeBackgroundWorkerSettings()
        {
            SetWorkerProperties();
            SetWorkerEventHandlers();
        }

        /// <summary>
        /// Set the worker's properties.
        /// </summary>
        private void SetWorkerProperties()
        {
            mWorkerBackgroundThread.WorkerReportsProgress = true;
            mWorkerBackgroundThread.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// Set the worker's event handlers.
        /// </summary>
        private void SetWorkerEventHandlers()
        {
            mWorkerBackgroundThread.DoWork += OnBackgroundWorkerDoWork;
            mWorkerBackgroundThread.RunWorkerCompleted += OnBackgroundWorkerRunWorkerCompleted;
            mWorkerBackgroundThread.ProgressChanged += OnBackgroundWorkerProgressChanged;
        }

        /// <summary>
        /// This method is the one that the worker will run. Once finished with all the data, it runs the progressChanged event.
        /// </summary>
        /// <param name="sender">Sender of the Event</param>
        /// <param name="e">The arguments of the backgroundworker</param>
        private void OnBackgroundWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = (BackgroundWorker) sender;
            int percentComplete = 0, previousPercentComplete = 0;
            string iteration, offset;
            ulong offsetCounter = 0;

            // The event stays unsignaled for the whole loop. Any path that leaves DoWork other
            // than the final Set, such as an exception from ReadRecord, leaves it unsignaled and
            // makes the next ResetData wait forever.
            mThreadStoppedGeneratingData.Reset();

            // The array is indexed by i below, so it must hold at least mTestVectorsToGenerate
            // entries. GetEnabledTestVectorsValuesFromProperty returns exactly that many.
            byte[] enabledTestVectors = GetEnabledTestVectorsValuesFromProperty();
            for (ulong i = 0; i < mTestVectorsToGenerate; i++)
            {
                // The iteration string is read before ReadRecord advances the stream, so each row
                // gets the iteration that produced its record. The stream must be a
                // ParameterizedInputRecordStream or this cast throws.
                iteration = ((ParameterizedInputRecordStream)mInputRecordStream).CurrentIteration;
                // A nonzero result ends generation early. Fewer rows than mTestVectorsToGenerate
                // then exist, while the enabled array and RecalculateAndUpdateNumberOfLoops still
                // assume the full count.
                if (mInputRecordStream.ReadRecord(mRecord, string.Empty) != 0)
                {
                    break;
                }
                // This checks if the cancel message came in and keeps running this thread from going on until it return
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                    break;
                }

                // Offsets count only enabled vectors, so a disabled row shows an empty offset and
                // does not consume a number. For example, enabled flags 1,0,1 give offsets "0",
                // "", "1".
                var enabled = Convert.ToBoolean(enabledTestVectors[i]);
                if (enabled)
                {
                    offset = offsetCounter.ToString();
                    offsetCounter++;
                }
                else
                {
                    offset = String.Empty;
                }
                SetTestVectorData(enabled, offset, iteration);

                // Only reporting the percent complete every 1% increment, not for each test vector
                percentComplete = (int)((double)i / mTestVectorsToGenerate * 100);
                if (previousPercentComplete != percentComplete)
                {
                    worker.ReportProgress(percentComplete);
                    previousPercentComplete = percentComplete;
                }
            }

            mThreadStoppedGeneratingData.Set();
        }

        internal byte[] GetEnabledTestVectorsValuesFromProperty()
        {
            byte[] enabledTestVectors;

            int numberOfTestVectors;
            try
            {
                // The unchecked cast never throws, so the catch is never entered. A count above
                // int.MaxValue wraps around, so it can come out negative or too small.
                numberOfTestVectors = unchecked((int)mTestVectorsToGenerate);
            }
            catch (OverflowException ex)
            {
                throw ex;
            }
            
            // The property is read only when it is non-empty and no dynamic parameters are
            // enabled. With dynamic parameters, every vector is reported as enabled.
            if (!HasEnabledDynamicParameters && !string.IsNullOrEmpty(MainTableControl.SweepLoopStep.AsPropertyObject().GetValString("EnabledTestVectors", 197112)))
            {
                // Retrieve the enabled test vectors property
                enabledTestVectors = MainTableControl.SweepLoopStep.AsPropertyObject().GetValBinary("EnabledTestVectors", 197112);
                
                // A stored array of any other length, for example one left from a sweep with a
                // different vector count, is discarded completely rather than partially reused.
                if (enabledTestVectors.Length == numberOfTestVectors)
                {
                    return enabledTestVectors;
                }
            }

            // In case the control had a pre-existing Sweep Loop with less test vectors than the new one sweeping, fill in the rest of the
            // data with true.
            enabledTestVectors = new byte[numberOfTestVectors];
            // Each entry is Convert.ToByte(true), that is 1, so every vector starts enabled.
            for (int i = 0; i < numberOfTestVectors; i++)
            {
                enabledTestVectors[i] = Convert.ToByte(true);
            }

            return enabledTestVectors;
        }

        /// <summary>
        /// Updates the enabled value in each row to agree with the latest version in the step.
        /// </summary>
        internal void UpdateEnabledTestVectorsValuesFromProperty()
        {
            var enabledTestVectors = GetEnabledTestVectorsValuesFromProperty();

            // Indexes the enabled array by row position, so mDataValues must not hold more rows
            // than mTestVectorsToGenerate. The loop does not take mDataLock.
            for (int i = 0; i < mDataValues.Count; i++)
            {
                mDataValues[i].Values[EnabledColumnIndex] = enabledTestVectors[i];
            }
        }

        /// <summary>
        /// Helper method to go and get appropriate values from the PropertyObject
        /// </summary>
        /// <param name="enabled">Boolean value indicating if the row is enabled</param>
        /// <param name="offset">The string representing the offset value to be stored in the row.</param>
        /// <param name="iteration">The string for the iteration information in the row.</param>
        private void SetTestVectorData(bool enabled, string offset, string iteration)
        {
            // Each row is laid out as the loop-variable columns (enabled, offset, iteration, or
            // two of them) followed by one slot per record element. For example, with 3 loop
            // variables and 4 elements, the row has 7 values.
            var measurement = mRecord.GetNumElements();
            var dataArray = new object[measurement + NumberOfLoopVariables];
            
            // When IncludeEnabledColumn is false, no enabled slot exists and the offset and
            // iteration slots move down by one. The stored value is a bool here but a byte after
            // user edits, which is why readers always go through Convert.ToBoolean.
            var loopVariableShift = IncludeEnabledColumn ? 0 : 1;
            if (IncludeEnabledColumn)
            {
                dataArray[EnabledColumnIndex] = enabled;
            }
            dataArray[RowOffsetColumnIndex - loopVariableShift] = offset;
            dataArray[IterationColumnIndex - loopVariableShift] = iteration;

            // Every generated row counts as visible, because filtering is reapplied later by
            // RecalculateAndUpdateNumberOfLoops.
            if (enabled)
            {
                mVisibleEnabledLoops++;
            }
            else
            {
                mVisibleDisabledLoops++;
            }

            for (int i = 0; i < measurement; i++)
            {
                var dataArrayIndex = i + NumberOfLoopVariables;
                var recordValues = mRecord.GetPropertyObjectByOffset(i, 0);
                // Value types and number representations not listed here leave their slot null in
                // the row.
                switch (recordValues.Type.ValueType)
                {
                    case PropertyValueTypes.PropValType_Boolean:
                        dataArray[dataArrayIndex] = recordValues.GetValString(string.Empty, 32);
                        break;
                    case PropertyValueTypes.PropValType_String:
                        dataArray[dataArrayIndex] = recordValues.GetValString(string.Empty, 0);
                        break;
                    case PropertyValueTypes.PropValType_Reference:
                        dataArray[dataArrayIndex] = recordValues.GetValString(string.Empty, 192);
                        break;
                    case PropertyValueTypes.PropValType_Number:
                        switch (recordValues.Type.Representation)
                        {
                            case PropertyRepresentations.PropRep_Double:
                                dataArray[dataArrayIndex] = recordValues.GetValNumber(string.Empty, 0);
                                break;
                            case PropertyRepresentations.PropRep_Int64: 
                                dataArray[dataArrayIndex] = recordValues.GetValInteger64(string.Empty, 0);
                                break;
                            case PropertyRepresentations.PropRep_UInt64: 
                                dataArray[dataArrayIndex] = recordValues.GetValUnsignedInteger64(string.Empty, 0);
                                break;
                        }
                        break;
                }
            }
            AppendRowValues(dataArray);
        }

        /// <summary>
        /// Run once the backgroundworker thread has completed and cancelled or successfully run the DoWork section.
        /// </summary>
        /// <param name="sender">Sender of the event</param>
        /// <param name="e">The arguments used for the event</param>
        private void OnBackgroundWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The grid row count is set from the rows actually stored, which can be fewer than
            // requested after a cancel or an early ReadRecord stop.
            var dataValues = GetRowCount();

            UnboundSource.SetRowCount(dataValues);

            // This is set before the disposed check so that a later StartGeneratingData call is
            // not re-posted forever once the table is closing.
            mWorkerThreadCompleted = true;
            // Completion can arrive after the owning control has been disposed, because Dispose
            // only requests cancellation, so UI updates are skipped in that case.
            if (!MainTableControl.IsDisposed)
            {
                MainTableControl.SetTestVectorGenerationProgress(100);
                UpdateNumberOfLoopsLabelsAndTooltip();
                SelectItems(mItemsToSelect);
                RefreshColumnHeaders();
            }
        }

        /// <summary>
        /// Runs whenever now data has been processed in the backround worker.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">The arguments of the event.</param>
        private void OnBackgroundWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Rows generated so far become visible while progress is shown. The count is read
            // under the lock because the worker is still appending.
            var dataValues = GetRowCount();

            UnboundSource.SetRowCount(dataValues);

            MainTableControl.SetTestVectorGenerationProgress(e.ProgressPercentage);
        }
        #endregion BackgroundWorkerMethods

        /// <summary>
        /// This method has the responsibility to take care of the changes we need in the UI when we are apply user
        /// filters. This includes, applying the changes to the headers and labels and calling the refresh columns method
        /// that corrects the offset and enables column headers.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Arguments of the column filter changed EventHandler</param>
        private void OnGridViewColumnFilterChanged(object sender, EventArgs e)
        {
            RecalculateAndUpdateNumberOfLoops();
            RefreshColumnHeaders();
        }

        /// <summary>
        /// This method initializes the Check Editor box in order to use it in the column header.
        /// </summary>
        private void InitializeColumnEditors()
        {
            BooleanCheckboxEditor = new RepositoryItemCheckEdit();
            BooleanCheckboxEditor.EditValueChanged += OnEditorEditValueChanged;
            
            GridView.GridControl.RepositoryItems.Add(BooleanCheckboxEditor);
        }

        /// <summary>
        /// This method takes care of changing the boolean value in the column header to reflect the status of the enabled row column,
        /// This should account for the fact that this column header should be able to reflect the indeterminate status in case it's not.
        /// </summary>
        public void RefreshColumnHeaders()
        {
            // DataRowCount and the visible row handles cover only rows that pass the filter, so
            // the header reflects the filtered rows. When no rows pass, both counts are zero and
            // the header shows Checked.
            if (EnabledCheckboxColumnHeaderExtender == null)
            {
                return;
            }
            int rowCount = GridView.DataRowCount;
            var countSelectedRows = 0;
            for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                var dataSourceRowIndex = GridView.GetDataSourceRowIndex(rowIndex);
                countSelectedRows += Convert.ToBoolean(GetRowInformation(dataSourceRowIndex).Values[EnabledColumnIndex]) ? 1 : 0;
            }

            if (countSelectedRows == rowCount)
            {
                EnabledCheckboxColumnHeaderExtender.SetColumnHeaderCheckBox(CheckState.Checked);
            }
            else if (countSelectedRows == 0)
            {
                EnabledCheckboxColumnHeaderExtender.SetColumnHeaderCheckBox(CheckState.Unchecked);
            }
            else
            {
                EnabledCheckboxColumnHeaderExtender.SetColumnHeaderCheckBox(CheckState.Indeterminate);
            }
        }

        #region EventHandling

        /// <summary>
        /// Ensures that all rows that are selected match the check that has been checked or unchecked.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">The arguments of the unbound source events, new value and index.</param>
        private void OnUnboundSourceValuePushed(object sender, UnboundSourceValuePushedEventArgs e)
        {
            // Use RowHandles because they will be different if the column is sorted
            var selectedRows = GridView.GetSelectedRows();
            // A filter hides rows, so the incremental visible counters would drift. In that case
            // they are rebuilt from scratch below instead.
            var isFilter = !string.IsNullOrEmpty(GridView.ActiveFilterString);

            foreach (var selectedRow in selectedRows)
            {
                int selectedRowIndex = GridView.GetDataSourceRowIndex(selectedRow);
                var previousValue = Convert.ToBoolean(mDataValues[selectedRowIndex].Values[EnabledColumnIndex]);
                var newValue = Convert.ToBoolean(e.Value);

                if (!isFilter)
                {
                    UpdateNumberOfEnabledDisabledLoops(previousValue, newValue);
                }

                // The stored value is always written, even when it is unchanged, and is stored as
                // a byte, matching the format saved to the step property.
                mDataValues[selectedRowIndex].Values[EnabledColumnIndex] = Convert.ToByte(e.Value);
                GridView.RefreshRow(selectedRow);
            }

            UpdateEnabledTestVectorsProperty();
            // Offsets are recomputed only from the first selected row downward, because rows above
            // it keep their offsets. This indexes selectedRows[0], so at least one row must be
            // selected.
            if (isFilter)
            {
                RecalculateAndUpdateNumberOfLoops();
            }
            UpdateOffsetColumnValues(selectedRows[0]);
            UpdateNumberOfLoopsLabelsAndTooltip();
            RefreshColumnHeaders();
        }

        /// <summary>
        /// This method runs when the enabled column header checkbox changes value. Depending on the value it
        /// selects or deselects things accordingly.
        /// </summary>
        /// <param name="sender">Sender of the columncheckedchanged Event.</param>
        /// <param name="e">The arguments of the Event, holding the checked Changed Value.</param>
        private void OnEnabledCheckboxColumnCheckedChanged(object sender, ColumnCheckedChangedEventArgs e)
        {
            int rowCount = GridView.DataRowCount;
            var newValue = Convert.ToBoolean(e.Checked);

            // With nothing visible there is nothing to change, and no undo command is recorded.
            if (rowCount == 0)
            {
                return;
            }

            for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                int dataSourceRowIndex = GridView.GetDataSourceRowIndex(rowIndex);
                var previousValue = Convert.ToBoolean(mDataValues[dataSourceRowIndex].Values[EnabledColumnIndex]);
                
                // Only rows that pass the filter are touched. Those are all counted as visible,
                // which is consistent because hidden rows stay unchanged.
                UpdateNumberOfEnabledDisabledLoops(previousValue, newValue);
                mDataValues[dataSourceRowIndex].Values[EnabledColumnIndex] = Convert.ToByte(e.Checked);
                GridView.RefreshRow(rowIndex);
            }

            UpdateEnabledTestVectorsProperty();
            // Without a filter, every row ends up with the same state, so offsets can be assigned
            // directly; otherwise they are renumbered.
            UpdateAllOffsetColumnValues(newValue);
            UpdateNumberOfLoopsLabelsAndTooltip();
            GridView.RefreshData();
        }

        /// <summary>
        /// Updates the corresponding count of enabled/disabled loops.
        /// </summary>
        /// <param name="previousValue">The previous value to know from what count of loops to decrement.</param>
        /// <param name="newValue">The new value to know to what count of loops to increment.</param>
        private void UpdateNumberOfEnabledDisabledLoops(bool previousValue, bool newValue)
        {
            // When the value is unchanged, neither counter moves. The counters are ulong, so a
            // decrement from zero wraps around instead of going negative.
            if (previousValue && !newValue)
            {
                mVisibleEnabledLoops--;
                mVisibleDisabledLoops++;
            }
            else if (!previousValue && newValue)
            {
                mVisibleEnabledLoops++;
                mVisibleDisabledLoops--;
            }
        }

        /// <summary>
        /// This method tells the table control to update the number of loops in the label, the table header,
        /// and the enabled/disabled tooltip
        /// </summary>
        private void UpdateNumberOfLoopsLabelsAndTooltip()
        {
            MainTableControl.SetNumberOfLoops(mVisibleEnabledLoops, TotalHiddenLoops, mVisibleDisabledLoops);
        }

        /// <summary>
        /// Takes care of updating the number of loops and the respective labels of the table.
        /// </summary>
        internal void RecalculateAndUpdateNumberOfLoops()
        {
            mVisibleEnabledLoops = 0;
            mHiddenEnabledLoops = 0;
            mHiddenDisabledLoops = 0;
            mVisibleDisabledLoops = 0;
            // Only the rows actually stored so far are counted, read under the data lock.
            var totalLoops = GetRowCount();

            for (var i = 0; i < totalLoops; i++)
            {
                var enabled = !IncludeEnabledColumn || Convert.ToBoolean(GetRowInformation(i).Values[EnabledColumnIndex]);
                // GetRowHandle returns int.MinValue, the grid's invalid handle, for a data row
                // excluded by the current filter, so such rows count as hidden.
                if (GridView.GetRowHandle(i) != Int32.MinValue)
                {
                    if (!enabled)
                    {
                        mVisibleDisabledLoops++;
                    }
                    else
                    {
                        mVisibleEnabledLoops++;
                    }
                }
                else
                {
                    if (!enabled)
                    {
                        mHiddenDisabledLoops++;
                    }
                    else
                    {
                        mHiddenEnabledLoops++;
                    }
                }
            }

            UpdateNumberOfLoopsLabelsAndTooltip();
        }

        /// <summary>
        /// Take care of updating the step property every time we are enabling/disabling test vectors.
        /// The reason why this method goes over all rows, is because we want to have consistent information
        /// for all rows regardless of the case that users has filters vs not.
        /// </summary>
        private void UpdateEnabledTestVectorsProperty()
        {
            var sweepLoopStep = MainTableControl.SweepLoopStep;

            int totalRowCount;
            try
            {
                // GetRowCount returns an int and cannot overflow, so this catch is never entered.
                totalRowCount = GetRowCount();
            }
            catch (OverflowException ex)
            {
                throw ex;
            }
            
            // The saved array always covers every stored row, filtered or not, so the property
            // keeps one byte per test vector.
            byte[] newEnabledList = new byte[totalRowCount];
            
            for (int index = 0; index < totalRowCount; index++)
            {
                var values = mDataValues[index].Values;
                newEnabledList[index] = Convert.ToByte(values[EnabledColumnIndex]);
            }

            MainTableControl.EditManager.BeginEdit(this);
            // The command reads the current property in its constructor, so it must be created
            // before ExecuteCommand writes the new array; that earlier value is what Undo
            // restores.
            EnableDisableTestVectorCommand command = new EnableDisableTestVectorCommand(sweepLoopStep.Sequence.SequenceFile, sweepLoopStep.Sequence.Name, sweepLoopStep.UniqueStepId, newEnabledList);
            COMException exception;
            MainTableControl.EditManager.ExecuteCommand(command, COMExceptionHandlingOption.CatchAndDisplay, out exception);
            MainTableControl.RefreshStep();
            MainTableControl.EditManager.EndEdit();
            // A forced refresh makes the panel rebuild from the step just changed.
            MainTableControl.SweepLoopParametersUserControl.RefreshContents(StepSettingsPanel.RefreshReasons.Force);
        }

        /// <summary>
        /// This method takes care of refreshing every row to show the updated column offset value
        /// after the change of status of the row.
        /// </summary>
        /// <param name="firstSelectedIndex">Index of the first selected row.</param>
        internal void UpdateOffsetColumnValues(int firstSelectedIndex = 0)
        {
            int rowCount = GridView.DataRowCount;

            if (rowCount == 0)
            {
                return;
            }

            var firstDataRowIndex = GridView.GetDataSourceRowIndex(firstSelectedIndex);
            // Offsets are assigned backwards from the last enabled index across all rows, hidden
            // ones included. For example, with 5 enabled vectors in total, the last enabled row
            // gets "4".
            var offsetValue = mVisibleEnabledLoops + mHiddenEnabledLoops - 1;

            // Walks from the end down to the first affected row. Rows above it are assumed to
            // already hold correct offsets.
            for (int i = mDataValues.Count - 1; i >= firstDataRowIndex; i--)
            {
                var rowValues = mDataValues[i].Values;
                if (Convert.ToBoolean(rowValues[EnabledColumnIndex]))
                {
                    rowValues[RowOffsetColumnIndex] = offsetValue.ToString();
                    offsetValue--;
                }
                else
                {
                    rowValues[RowOffsetColumnIndex] = String.Empty;
                }
            }
        }

        /// <summary>
        /// Updates the offsets of all of the rows in the row offset column displayed.
        /// </summary>
        /// <param name="isChecked">Bool indicating whether we are enabling or disabling all items.</param>
        internal void UpdateAllOffsetColumnValues(bool isChecked)
        {
            if (string.IsNullOrEmpty(GridView.ActiveFilterString))
            {
                for (var i = 0; i < mDataValues.Count; i++)
                {
                    // Without a filter and with all rows set to the same state, the offset equals
                    // the row index when enabling, and every offset is empty when disabling.
                    mDataValues[i].Values[RowOffsetColumnIndex] = isChecked ? i.ToString() : String.Empty;
                }
            }
            else
            {
                UpdateOffsetColumnValues();
            }
        }

        /// <summary>
        /// This handler takes care of updating the data that was changed by the value being changed thanks to the handler.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">The arguments of the Event.</param>
        private void OnEditorEditValueChanged(object sender, EventArgs e)
        {
            GridView.PostEditor();
            GridView.UpdateCurrentRow();
            RefreshColumnHeaders();
        }

        /// <summary>
        /// This method sets the data values as if we were passing it by references. Given that the generatedtestvectors
        /// class is the one that never creates a new object of the dictionary, this method will work to update the
        /// dictionary in that class.
        /// </summary>
        /// <param name="dataValues">Dictionary of values from the base testvector class.</param>
        internal void SetDataValues(Dictionary<int, RowInformation> dataValues)
        {
            // The dictionary is shared rather than copied, so this table and the caller see the
            // same rows. Calls that assign a new dictionary break that sharing.
            mDataValues = dataValues;
        }

        /// <summary>
        /// This method takes care of the scrolling of the grid's view. In particular this will happen after the last
        /// row was disabled. We need to check for a few things before we move the view in order to prevent glitches.
        /// </summary>
        internal void ScrollViewToEndIfNeeded()
        {
            // The view jumps only when exactly one row is selected and that row is the
            // second-to-last row. It then selects the last row. Fewer than two rows gives a handle
            // lookup for index -1.
            if (GridView.SelectedRowsCount == 1 && GridView.IsRowSelected(GridView.GetRowHandle(mDataValues.Count - 2)))
            {
                // We use MoveLast in order to tell the grid to go to the last row. Next, we tell it to select that
                // row, leaving our focus rectangle in a likeable place.
                GridView.MoveLast();
                GridView.SelectRow(GridView.GetRowHandle(mDataValues.Count - 1));
            }
        }
        #endregion EventHandling

        #endregion NIMethods
    }

    /// <summary>
    /// Carries the selected row handles for an undo location so that the selection can be restored
    /// later.
    /// </summary>
    public class TestVectorsTableLocationsDetail
    {
        /// <summary>
        /// Undo support for determining the current location. This is passed to GetUndoLocation only,
        /// it is not required for the undo location to go away when the test vector enable changes are undone.
        /// </summary>
        public int[] SelectedItems { get; }

        public TestVectorsTableLocationsDetail(int[] selectedItems)
        {
            SelectedItems = selectedItems;
        }
    }

    public class EnableDisableTestVectorCommand : ICommand
    {
        private readonly byte[] mOldValue;
        private readonly byte[] mNewValue;
        private readonly SequenceFile mSequenceFile;
        private readonly string mSequenceName;
        private readonly string mStepId;

        public EnableDisableTestVectorCommand(SequenceFile sequenceFile, string sequenceName, string stepId, byte[] newValue)
        {
            mSequenceFile = sequenceFile;
            mSequenceName = sequenceName;
            mStepId = stepId;
            mNewValue = newValue;

            // The earlier value is captured when the command is built, before Do runs; a null
            // result means the property was empty and is restored as an empty string.
            mOldValue = GetCurrentValue();
        }

        private byte[] GetCurrentValue()
        {
            var nextStep = mSequenceFile.GetSequenceByName(mSequenceName).GetStepByUniqueId(mStepId);
            var stepPropertyObject = nextStep.AsPropertyObject();

            // An empty string means no array was ever saved. It is kept distinct from a
            // zero-length binary value so that Undo can restore the empty state.
            if (string.IsNullOrEmpty(stepPropertyObject.GetValString("EnabledTestVectors", 0)))
            {
                return null;
            }
            return stepPropertyObject.GetValBinary("EnabledTestVectors", 0);
        }
        
        private void SetValue(byte[] newValue)
        {
            var nextStep = mSequenceFile.GetSequenceByName(mSequenceName).GetStepByUniqueId(mStepId);
            var stepPropertyObject = nextStep.AsPropertyObject();
            
            if (newValue != null)
            {
                stepPropertyObject.SetValBinary("EnabledTestVectors", 0, newValue);
            }
            else
            {
                stepPropertyObject.SetValString("EnabledTestVectors", 0, String.Empty);
            }
        }

        #region ICommand

        /// <summary>
        /// Enable/disable changes do not add to the file's change count and are not structural
        /// edits.
        /// </summary>
        public bool IncrementsChangeCount
        {
            get { return false; }
        }

        public bool ChangesStructure
        {
            get { return false; }
        }
        
        /// <summary>
        /// Do always reports success. Errors from SetValue surface as exceptions, which the caller
        /// handles with CatchAndDisplay.
        /// </summary>
        public bool Do()
        {
            SetValue(mNewValue);
            return true;
        }

        public void Undo()
        {
            SetValue(mOldValue);
        }

        #endregion ICommand
    }
}
