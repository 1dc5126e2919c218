/*
 * Shows sweep-loop parameters as a banded grid whose cells are pulled from an unbound source,
 * which asks the abstract GetCellValue for each value by row index, property index and name.
 * Initialize must run first, because it stores the translator used for captions and tooltips and
 * empties the row count. ResetData then CreateColumnHeaders rebuild the layout: optional offset
 * and iteration columns first, then one column and band per parameter, with an unbound property
 * added in the same order. Cell colors, fonts and tooltips are chosen per cell from virtual hooks
 * that subclasses override. The ReadOnly and IsDataStale setters re-apply editability and colors,
 * and Ctrl+C or the context menu copies rows to the clipboard as CSV.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.ViewInfo;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using IContainer = System.ComponentModel.IContainer;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// A class that implements a DevEx GridControl that has a hierarchical layout in the row
    /// information and transform PropertyObjects into a grid table. This class uses
    /// an unbound source meaning that you must implement a method that indexes the row
    /// (based on number of rows) and the property (based on number of columns).
    /// </summary>
    [CLSCompliant(false)]
    public abstract partial class SweepLoopTableBaseControl : UserControl
    {
        /// <summary>
        /// Backing field for ReadOnly; changes must go through the setter so RefreshReadOnlyState
        /// runs.
        /// </summary>
        private bool mReadOnly = false;

        /// <summary>
        /// Backing field for IsDataStale; combined with ReadOnly to gray the grid and block edits,
        /// and also drives the stale tooltip on the first visible column.
        /// </summary>
        private bool mIsDataStale = false;

        /// <summary>
        /// Cached italic font for get-value cells, rebuilt when the control font changes and
        /// disposed when the control is disposed.
        /// </summary>
        private Font mGetValueFont;

        /// <summary>
        /// The control Font that mGetValueFont was built from; comparing it with the current Font
        /// shows when the cache must be rebuilt.
        /// </summary>
        private Font mGetValueBaseFont;

        /// <summary>
        /// Width in pixels given to each loop variable column.
        /// </summary>
        protected const int DefaultColumnWidth = 75;

        /// <summary>
        /// Gets or sets a value indicating whether column below allows the user to filter the column.
        /// The default is true.
        /// </summary>
        protected virtual bool AllowFiltering { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether clicking on column headers sorts the table
        /// by that column. The default is true and the sort order cycles between ascending,
        /// descending and no sorting.
        /// </summary>
        protected virtual bool AllowClickableHeaders { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether CTRL+C shortcut copies grid cells to clipboard.
        /// The default is true.
        /// </summary>
        protected virtual bool AllowCopyingData { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether the table containing this control contains any enabled dynamic rows.
        /// </summary>
        /// <remarks>
        /// If the row contains at least one enabled dynamic cell, we must disable iteration count editing.
        /// </remarks>
        protected virtual bool HasEnabledDynamicParameters { get; set; } = true;

        /// <summary>
        /// True if the Enabled column is included in the control.
        /// </summary>
        /// <remarks>
        /// Currently, only the sweep editor has the Enabled column.
        /// </remarks>
        internal virtual bool IncludeEnabledColumn { get; set; } = true;

        /// <summary>
        /// True if dynamic parameter column headers should be underlined.
        /// </summary>
        internal virtual bool UnderlineDynamicParameter { get; set; } = true;

        /// <summary>
        /// Constructor
        /// </summary>
        public SweepLoopTableBaseControl()
        {
            // Must run first: it creates the grid, view and unbound source that every following
            // line uses.
            InitializeComponent();

            // Every value the grid shows arrives through this handler, which forwards to the
            // abstract GetCellValue.
            UnboundSource.ValueNeeded += OnUnboundSourceValueNeeded;

            GridView.OptionsFind.AllowFindPanel = false;

            SetSelectedAndTrackedRowBackgroundColor();

            // Turns off the recently used filter lists in the filter popups.
            GridView.OptionsFilter.AllowMRUFilterList = false;
            GridView.OptionsFilter.AllowColumnMRUFilterList = false;

            // Header drawing, custom sort, alignment and per-cell style are all decided by the
            // handlers in the event handler region.
            GridView.CustomDrawBandHeader += OnGridViewCustomDrawBandHeader;
            GridView.CustomDrawColumnHeader += OnGridViewCustomDrawColumnHeader;
            GridView.CustomColumnSort += OnGridViewCustomColumnSort;
            GridView.RowCellDefaultAlignment += OnGridViewRowCellDefaultAlignment;
            GridView.RowCellStyle += OnGridViewRowCellStyle;

            // Only the cached italic font needs disposing here; the designer components are
            // released in Dispose.
            Disposed += (sender, e) => mGetValueFont?.Dispose();
        }

        /// <summary>
        /// Set by Initialize.
        /// </summary>
        internal SweepLoopTableControl MainTableControl { get; private set; }

        /// <summary>
        /// Bindable property that determines if the grid allows sorting for the columns. By default it allows sorting
        /// all columns, but by setting this to <code>False</code>, all of the grid columns will be unsortable.
        /// </summary>
        protected virtual DefaultBoolean AllowSorting { get; set; }

        /// <summary>
        /// Bindable property that determines if the grid allows editing. By default it doesn't allow editing, but if this
        /// is set to <code>true</code> then some of the cell values are able to be edited.
        /// </summary>
        protected bool AllowEditing { get; set; }

        /// <summary>
        /// True if the loop variable column headers will be shown.
        /// </summary>
        protected virtual bool IncludeLoopVariableColumns => true;

        /// <summary>
        /// The number of variables that are swept through.
        /// </summary>
        protected int NumberOfLoopVariables { get; set; }

        /// <summary>
        /// The expander for the group column headers.
        /// </summary>
        protected internal GridBand LoopVariablesGridBand { get; set; }

        /// <summary>
        /// The column that lists the offset of the loop for each iteration.
        /// </summary>
        protected internal BandedGridColumn OffsetColumn { get; set; }

        /// <summary>
        /// The column that lists the number of iterations.
        /// </summary>
        protected internal BandedGridColumn IterationColumn { get; set; }

        /// <summary>
        /// Used for every caption and tooltip; Initialize must set it before columns are built or a
        /// stale tooltip is shown.
        /// </summary>
        protected ITranslator Translator { get; set; }

        /// <summary>
        /// Exposes the designer-created view to derived classes and the rest of the assembly.
        /// </summary>
        internal BandedGridView GridView => mGridView;

        protected GridControl GridControl => mGridControl;

        /// <summary>
        /// Mapping between the ParameterName/DataType for each parameter for which this control will display data.
        /// </summary>
        protected internal Dictionary<string, SweepParameterInformation> ParametersInformation { get; protected set; }

        /// <summary>
        /// Unbound property order matches column creation order, so a property index identifies a
        /// column in GetCellValue.
        /// </summary>
        internal UnboundSource UnboundSource => mUnboundSource;

        /// <summary>
        ///  Gets or sets whether the separate iteration editing fields are read-only.
        /// </summary>
        public bool ReadOnly
        {
            get => mReadOnly;
            set
            {
                // Refreshing only on a real change avoids walking every column when the same value
                // is assigned again.
                if (mReadOnly != value)
                {
                    mReadOnly = value;

                    RefreshReadOnlyState();
                }
            }
        }

        public bool IsDataStale
        {
            get => mIsDataStale;
            set
            {
                // Same change check as ReadOnly, so repeated assignments do not re-apply
                // editability.
                if (mIsDataStale != value)
                {
                    mIsDataStale = value;

                    RefreshReadOnlyState();
                }
            }
        }

        /// <summary>
        /// Stores the parent table and translator, then sets the row count to zero so the grid
        /// starts empty until a subclass sets its own count.
        /// </summary>
        public void Initialize(SweepLoopTableControl parentMainTable, ITranslator translator)
        {
            MainTableControl = parentMainTable;
            Translator = translator;

            UnboundSource.SetRowCount(0);
        }

        private void SetSelectedAndTrackedRowBackgroundColor()
        {
            // Selection and hot-track row colors come from a shared helper so all grids look
            // alike.
            DevExpressAppearanceHelper.SetSelectedAndTrackedRowBackgroundColor(GridView);
        }

        #region Grid View Event Handlers

        /// <summary>
        /// Offset and iteration columns use custom sort mode; a result of 0 makes every pair equal,
        /// so clicking those headers leaves row order unchanged, and Handled stops the default
        /// comparison.
        /// </summary>
        private void OnGridViewCustomColumnSort(object sender, CustomColumnSortEventArgs e)
        {
            if (e.Column == OffsetColumn || e.Column == IterationColumn)
            {
                e.Result = 0;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only the offset column is centered; every other cell is left aligned.
        /// </summary>
        private void OnGridViewRowCellDefaultAlignment(object sender, RowCellAlignmentEventArgs e)
        {
            if (e.Column == OffsetColumn)
            {
                e.HorzAlignment = HorzAlignment.Center;
                return;
            }

            e.HorzAlignment = HorzAlignment.Near;
        }

        /// <summary>
        /// Draws the default band header, then a colored bar along its bottom; the first visible
        /// band gets the loop variable color when loop variable columns are included, since their
        /// band is created first.
        /// </summary>
        private void OnGridViewCustomDrawBandHeader(object sender, BandHeaderCustomDrawEventArgs e)
        {
            // Without a band, drawing is left to the grid.
            if (e.Band == null)
            {
                return;
            }

            Color bottomBarColor = UITheme.ValueChangeHighlightAndNestedColor;
            if (e.Band.VisibleIndex == 0 && IncludeLoopVariableColumns)
            {
                bottomBarColor = GetLoopVariableColumnBackgroundColor(OffsetColumn);
            }

            // The default header is painted first so the bar ends up on top of it.
            e.DefaultDraw();

            int rectHeight = 4;
            int rectWidthOffset = 2;

            // For bounds with Y 10 and height 30 the bar starts at Y 36, four pixels above the
            // bottom edge.
            int bottomBarYCoordinate = e.Bounds.Y + e.Bounds.Height - rectHeight;

            Point startPoint = new Point(e.Bounds.X, bottomBarYCoordinate);
            // The bar is two pixels narrower than the header and 3 pixels tall, so adjacent band
            // bars do not touch.
            var bottomRect = new Rectangle(startPoint, new Size(e.Bounds.Width - rectWidthOffset, 3));

            e.Cache.DrawRectangle(bottomRect, bottomBarColor, 2);

            // Handled stops the grid from painting the header again over the bar.
            e.Handled = true;
        }
        /// <summary>
        /// When headers are not clickable, the state is forced to Normal so hover and press looks
        /// never show.
        /// </summary>
        private void OnGridViewCustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (!AllowClickableHeaders)
            {
                e.Info.State = ObjectState.Normal;
            }

            // Headers whose field name has no entry in ParametersInformation keep default drawing;
            // ParametersInformation must already be set by CreateColumnHeaders.
            if (e.Column != null && ParametersInformation.TryGetValue(e.Column.FieldName, out SweepParameterInformation currentParameterInfo))
            {
                // Stream parameters are always underlined; dynamic ones only when
                // UnderlineDynamicParameter is true.
                if (currentParameterInfo.IsStream || (currentParameterInfo.IsDynamic && UnderlineDynamicParameter))
                {
                    e.DefaultDraw();
                    int rectHeight = 3;
                    int rectWidthOffset = 2;

                    // The one-pixel line sits 3 pixels above the header's bottom edge and stops 2
                    // pixels short of its right edge.
                    int bottomBarYCoordinate = e.Bounds.Y + e.Bounds.Height - rectHeight;

                    Point startPoint = new Point(e.Bounds.X, bottomBarYCoordinate);
                    Point endPoint = new Point(e.Bounds.X + e.Bounds.Width - rectWidthOffset, bottomBarYCoordinate);

                    // The pen is disposed right after drawing the line.
                    using (Pen pen = new Pen(UITheme.ParameterHighlightColor, 1))
                    {
                        e.Cache.DrawLine(pen, startPoint, endPoint);
                    }
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Back color is chosen in priority order: value-change highlight (with a disabled
        /// variant), disabled row, read-only or stale unless the row is selected, then loop
        /// variable color. The first column, get-value font and error or warning text color are
        /// applied on top.
        /// </summary>
        private void OnGridViewRowCellStyle(object sender, RowCellStyleEventArgs e)
        {
            GridColumn column = e.Column;
            int rowHandle = e.RowHandle;
            // Row handles follow the current sort, while the virtual hooks take the data source
            // row index, so the handle is converted first.
            int dataSourceRowIndex = GridView.GetDataSourceRowIndex(rowHandle);
            int columnIndex = column.VisibleIndex;
            string fieldName = column.FieldName;

            // With NumberOfLoopVariables at 2, cells at visible index 0 and 1 count as loop
            // variable cells and are never highlighted as changed; at 0 no cell counts.
            bool isOffsetColumn = columnIndex < NumberOfLoopVariables;
            bool shouldHighlightValueChange = !isOffsetColumn && ShouldHighlightValueChange(dataSourceRowIndex, columnIndex);
            bool shouldShowDisabledColor = ShouldShowDisabledColor(dataSourceRowIndex);

            if (shouldHighlightValueChange)
            {
                if (shouldShowDisabledColor)
                {
                    e.Appearance.BackColor = UITheme.DisabledValueChangeHighlightAndNestedColor;
                }
                else
                {
                    e.Appearance.BackColor = UITheme.ValueChangeHighlightAndNestedColor;
                }
            }
            else if (shouldShowDisabledColor)
            {
                e.Appearance.BackColor = UITheme.DisabledRowColor;
            }
            else if ((ReadOnly || IsDataStale) && !GridView.IsRowSelected(e.RowHandle))
            {
                e.Appearance.BackColor = UITheme.ReadOnlyColor;
            }
            else if (isOffsetColumn)
            {
                e.Appearance.BackColor = GetLoopVariableColumnBackgroundColor(e.Column);
            }

            // The first visible column is colored read-only whenever data is stale or any enabled
            // dynamic parameter exists, overriding the choices above.
            if (columnIndex == 0)
            {
                if (IsDataStale || HasEnabledDynamicParameters)
                {
                    e.Appearance.BackColor = UITheme.ReadOnlyColor;

                    if (IsDataStale)
                    {
                        e.Column.ToolTip = Translator.Translate("STALE_DATA_TOOLTIP");
                    }
                }
            }

            // Get-value columns use the italic font and their own text color.
            if (ParametersInformation.TryGetValue(fieldName, out SweepParameterInformation currentParameterInfo))
            {
                if (currentParameterInfo.IsGetValue)
                {
                    // The italic Font for get-value columns is created once and reused until the
                    // control's font changes.
                    if (mGetValueFont == null || mGetValueBaseFont != Font)
                    {
                        // The old font is disposed before being replaced so a font change does not
                        // leave it undisposed.
                        mGetValueFont?.Dispose();
                        mGetValueBaseFont = Font;
                        mGetValueFont = new Font(Font, FontStyle.Italic);
                    }
                    e.Appearance.Font = mGetValueFont;
                    e.Appearance.ForeColor = UITheme.GetValueForegroundColor;
                }
            }

            // Error wins over warning; both set only the text color, so they combine with the back
            // color chosen above.
            if (CellHasError(dataSourceRowIndex, columnIndex, fieldName))
            {
                e.Appearance.ForeColor = UITheme.ErrorTextForegroundColor;
            }
            else if (CellHasWarning(dataSourceRowIndex, columnIndex, fieldName))
            {
                e.Appearance.ForeColor = UITheme.WarningTextForegroundColor;
            }
        }

        /// <summary>
        /// Color.Empty means keep the default header color; both loop variable builders skip the
        /// override when IsEmpty is true.
        /// </summary>
        protected virtual Color GetLoopVariableBandBackgroundColor()
        {
            return Color.Empty;
        }

        /// <summary>
        /// Used for offset cells and for the first band's bottom bar.
        /// </summary>
        protected virtual Color GetLoopVariableColumnBackgroundColor(GridColumn column)
        {
            return UITheme.DefaultLoopVariableBackgroundColor;
        }

        /// <summary>
        /// The property index follows the order in which unbound properties were added.
        /// </summary>
        private void OnUnboundSourceValueNeeded(object sender, UnboundSourceValueNeededEventArgs e)
        {
            e.Value = GetCellValue(e.RowIndex, e.PropertyIndex, e.PropertyName);
        }

        #endregion

        /// <summary>
        /// Grays the empty area and sets AllowEdit on every column in GridView.Columns, using the
        /// ReadOnly and IsDataStale flags together with AllowEditing.
        /// </summary>
        protected virtual void RefreshReadOnlyState()
        {
            GridView.Appearance.Empty.BackColor = ReadOnly || IsDataStale ? UITheme.ReadOnlyColor : SystemColors.Window;

            bool allowDynamicParameterEditing = AllowEditing && !ReadOnly && !IsDataStale;
            foreach (BandedGridColumn col in GridView.Columns)
            {
                col.OptionsColumn.AllowEdit = allowDynamicParameterEditing;
            }
        }

        /// <summary>
        /// Default reports no errors; a true result turns the cell text to the error color.
        /// </summary>
        protected virtual bool CellHasError(int rowIndex, int propertyIndex, string propertyName)
        {
            return false;
        }

        /// <summary>
        /// Default reports no warnings; only checked when CellHasError returns false.
        /// </summary>
        protected virtual bool CellHasWarning(int rowIndex, int propertyIndex, string propertyName)
        {
            return false;
        }

        /// <summary>
        /// Determines if the value in the specified cell should be highlighted as changed.
        /// </summary>
        protected virtual bool ShouldHighlightValueChange(int rowIndex, int columnIndex)
        {
            // Default implementation is to not highlight any of the values.
            return false;
        }

        /// <summary>
        /// A true result colors the whole row as disabled unless a value-change highlight applies.
        /// </summary>
        protected virtual bool ShouldShowDisabledColor(int rowIndex)
        {
            // Default implementation does not show any of the rows as disabled.
            return false;
        }

        /// <summary>
        /// When loop variable columns are included, property indexes 0 and 1 are the offset and
        /// iteration columns and parameters start at 2.
        /// </summary>
        protected abstract object GetCellValue(int rowIndex, int propertyIndex, string propertyName);

        #region Initialization

        /// <summary>
        /// Clears unbound properties, bands, columns and numeric editors so CreateColumnHeaders can
        /// rebuild from nothing; the row count is left as it is.
        /// </summary>
        public virtual void ResetData()
        {
            UnboundSource.Properties.Clear();

            GridView.Bands.Clear();
            GridView.Columns.Clear();

            mGridControl.RepositoryItems.Clear();
        }

        /// <summary>
        /// Builds the layout in one pass, so the property index of each parameter equals its column
        /// position. Every element name of record must be a key in parametersInformation, or the
        /// dictionary indexer throws.
        /// </summary>
        public virtual void CreateColumnHeaders(PropertyObject record, Dictionary<string, SweepParameterInformation> parametersInformation, bool allowEdit, bool treatParametersAsStrings)
        {
            AllowEditing = allowEdit;
            ParametersInformation = parametersInformation;
            // Any parameter that is both dynamic and enabled makes the first column read-only
            // colored in OnGridViewRowCellStyle.
            HasEnabledDynamicParameters = ParametersInformation.Any(x => x.Value.IsDynamic && x.Value.IsEnabled);

            if (IncludeLoopVariableColumns)
            {
                AddLoopVariableColumns();
            }

            for (var i = 0; i < record.GetNumElements(); i++)
            {
                PropertyObject column = record.GetPropertyObjectByOffset(i, 0);
                SweepParameterInformation currentParameterInfo = ParametersInformation[column.Name];

                var gridColumn = new BandedGridColumn();
                // Only AllowEditing and ReadOnly are checked here; RefreshReadOnlyState also takes
                // IsDataStale into account when the flags change.
                gridColumn.OptionsColumn.AllowEdit = AllowEditing && !ReadOnly;
                gridColumn.OptionsColumn.AllowShowHide = false;
                gridColumn.OptionsColumn.AllowSort = AllowSorting;
                gridColumn.OptionsFilter.AllowFilter = AllowFiltering;
                gridColumn.OptionsColumn.ReadOnly = true;
                gridColumn.FieldName = column.Name;
                gridColumn.Name = "_" + gridColumn.FieldName;
                gridColumn.Visible = true;
                gridColumn.Caption = column.Name;
                // Using the current column count as the visible index keeps columns in creation
                // order.
                gridColumn.VisibleIndex = GridView.Columns.Count;
                GridView.Columns.Add(gridColumn);

                // Each parameter gets its own band captioned with its nested level, so a level of
                // 2 shows "2" above that column.
                GridBand currentBand = CreateBand(currentParameterInfo.NestedLevel.ToString(), new[] { gridColumn });
                // Get-value band headers use the loop variable background color.
                if (currentParameterInfo.IsGetValue)
                {
                    currentBand.AppearanceHeader.BackColor = UITheme.DefaultLoopVariableBackgroundColor;
                    currentBand.AppearanceHeader.Options.UseBackColor = true;
                }

                var property = new UnboundSourceProperty
                {
                    Name = gridColumn.FieldName
                };

                // The type is set before the get-value override below, so get-value columns end up
                // as string whatever their stored type.
                SetColumnType(column, gridColumn, property, treatParametersAsStrings);

                // Since get values are editable, they are represented internally as strings.
                if (currentParameterInfo.IsGetValue)
                {
                    property.PropertyType = typeof(string);
                }

                UnboundSource.Properties.Add(property);
            }
        }

        /// <summary>
        /// Appends a band after the existing ones with a centered caption that users cannot move,
        /// press or hot-track.
        /// </summary>
        private GridBand CreateBand(string caption, BandedGridColumn[] columnsToAddToBand)
        {
            var band = new GridBand();
            band.Caption = caption;
            foreach (BandedGridColumn col in columnsToAddToBand)
            {
                band.Columns.Add(col);
            }

            band.VisibleIndex = mGridView.Bands.Count;
            band.AppearanceHeader.Options.UseTextOptions = true;
            band.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;

            band.OptionsBand.AllowHotTrack = false;
            band.OptionsBand.AllowMove = false;
            band.OptionsBand.AllowPress = false;
            band.OptionsBand.ShowInCustomizationForm = false;

            mGridView.Bands.Add(band);

            return band;
        }

        /// <summary>
        /// Created before any parameter column, so the offset and iteration columns take visible
        /// indexes 0 and 1 and share one band.
        /// </summary>
        private void AddLoopVariableColumns()
        {
            OffsetColumn = CreateAndAddLoopVariableColumn(
                "COLUMN_OFFSET_HEADER",
                typeof(object));
            OffsetColumn.AppearanceHeader.TextOptions.HAlignment = HorzAlignment.Center;
            // Custom sort mode makes the grid raise CustomColumnSort for this column, where rows
            // compare equal.
            OffsetColumn.SortMode = ColumnSortMode.Custom;

            IterationColumn = CreateAndAddLoopVariableColumn(
                "COLUMN_ITERATION_HEADER",
                typeof(string));
            IterationColumn.SortMode = ColumnSortMode.Custom;

            OffsetColumn.ToolTip = Translator.Translate("LOOP_OFFSET_TOOLTIP");
            IterationColumn.ToolTip = Translator.Translate("ITERATION_VALUE_TOOLTIP");

            LoopVariablesGridBand = CreateBand(
                Translator.Translate("LOOP_VARIABLES_CAPTION"),
                new[] { OffsetColumn, IterationColumn });

            // The same optional color is applied to the band header here and to each column header
            // in CreateAndAddLoopVariableColumn.
            Color loopVariableBandBackgroundColor = GetLoopVariableBandBackgroundColor();
            if (!loopVariableBandBackgroundColor.IsEmpty)
            {
                LoopVariablesGridBand.AppearanceHeader.BackColor = loopVariableBandBackgroundColor;
                LoopVariablesGridBand.AppearanceHeader.Options.UseBackColor = true;
            }
        }

        /// <summary>
        /// The translated text serves as field name, unbound property name and the copied CSV
        /// header, so all three match.
        /// </summary>
        private BandedGridColumn CreateAndAddLoopVariableColumn(string fieldName, Type propertyType)
        {
            var col = new BandedGridColumn();
            col.OptionsColumn.AllowShowHide = false;
            col.OptionsColumn.AllowSort = AllowSorting;
            col.OptionsColumn.AllowEdit = false;
            col.OptionsFilter.AllowFilter = false;
            col.OptionsColumn.ReadOnly = true;
            col.FieldName = Translator.Translate(fieldName);
            col.Name = "_" + col.FieldName;
            col.Visible = true;
            // Takes the next free visible index.
            col.VisibleIndex = GridView.Columns.Count;
            col.Width = DefaultColumnWidth;
            GridView.Columns.Add(col);

            Color loopVariableBandBackgroundColor = GetLoopVariableBandBackgroundColor();
            if (!loopVariableBandBackgroundColor.IsEmpty)
            {
                col.AppearanceHeader.Options.UseBackColor = true;
                col.AppearanceHeader.BackColor = loopVariableBandBackgroundColor;
            }

            var property = new UnboundSourceProperty
            {
                Name = col.FieldName,
                PropertyType = propertyType
            };
            UnboundSource.Properties.Add(property);

            return col;
        }

        /// <summary>
        /// Picks the unbound property type and sets a tooltip of the field name, a newline and the
        /// data type; treatParametersAsStrings sends every column to the string case.
        /// </summary>
        protected internal void SetColumnType(PropertyObject columnInfo, GridColumn column, UnboundSourceProperty property, bool treatParametersAsStrings)
        {
            string columnType = ParametersInformation[property.Name].DataType;

            // If any parameter should be treated as a string instead of its actual type, then cast it as such
            // by overriding columnInfo type.
            switch (treatParametersAsStrings ? PropertyValueTypes.PropValType_String : columnInfo.Type.ValueType)
            {
                case PropertyValueTypes.PropValType_String:
                case PropertyValueTypes.PropValType_Reference:
                    property.PropertyType = typeof(string);
                    break;
                case PropertyValueTypes.PropValType_Number:
                    column.ColumnEdit = CreateEditorWithNumericFormat(columnType, ParametersInformation[property.Name].NumericFormat);
                    // Number representations other than double, Int64 and UInt64 leave
                    // PropertyType unchanged.
                    switch (columnInfo.Type.Representation)
                    {
                        case PropertyRepresentations.PropRep_Double:
                            property.PropertyType = typeof(double);
                            break;
                        case PropertyRepresentations.PropRep_Int64:
                            property.PropertyType = typeof(long);
                            break;
                        case PropertyRepresentations.PropRep_UInt64:
                            property.PropertyType = typeof(ulong);
                            break;
                    }
                    break;
                case PropertyValueTypes.PropValType_Enum:
                    property.PropertyType = typeof(string);
                    // Enumerations show their root type name followed by two spaces and
                    // "(Enumeration)" in the tooltip.
                    columnType = PropertyObjectUtilities.GetRootTypeDefinition(columnInfo).Name + "  (Enumeration)";
                    break;
                default:
                    break;
            }
            column.ToolTip = column.FieldName + "\n" + columnType;
        }

        /// <summary>
        /// Returns null when no numeric format is given, so the column keeps its default editor.
        /// </summary>
        private RepositoryItemTextEdit CreateEditorWithNumericFormat(string displayDataType, string numericFormat)
        {
            if (string.IsNullOrEmpty(numericFormat))
            {
                return null;
            }

            // Display and edit use the same provider and format string, so a value reads the same
            // while editing.
            RepositoryItemTextEdit editorToFormat = new RepositoryItemTextEdit();
            editorToFormat.DisplayFormat.FormatType = FormatType.Custom;
            editorToFormat.DisplayFormat.Format = new ParametricSweepParameterNumericFormatProvider(displayDataType);
            editorToFormat.DisplayFormat.FormatString = numericFormat;
            editorToFormat.EditFormat.FormatType = FormatType.Custom;
            editorToFormat.EditFormat.Format = new ParametricSweepParameterNumericFormatProvider(displayDataType);
            editorToFormat.EditFormat.FormatString = numericFormat;
            // Registering with the grid's RepositoryItems lets ResetData remove it.
            mGridControl.RepositoryItems.Add(editorToFormat);

            return editorToFormat;
        }

        #endregion

        /// <summary>
        /// A row's context menu offers Copy when the table allows copying its data.
        /// </summary>
        private void OnGridViewPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // The Copy item is added only when the click lands on a row.
            if (AllowCopyingData && e.HitInfo.InRow)
            {
                e.Menu.Items.Add(new DevExpress.Utils.Menu.DXMenuItem(Translator.Translate("COPY_MENU_ITEM"), (s, args) => CopySelectedItems()));
            }
        }

        #region CTRL+C

        /// <summary>
        /// Ctrl+C copies when allowed and is marked handled either way, so the grid's own copy
        /// never runs.
        /// </summary>
        private void OnGridViewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.C)
            {
                if (AllowCopyingData)
                {
                    CopySelectedItems();
                }
                e.Handled = true;
            }
            else if (e.Control && e.KeyCode == Keys.End)
            {
                GridView.MoveLast();
                // The last data row index is DataRowCount minus 1, converted to a row handle
                // before selecting.
                GridView.SelectRow(GridView.GetRowHandle(GridView.DataRowCount - 1));
                e.Handled = true;
            }
        }

        /// <summary>
        /// Writes CSV: a header line of field names, then one line per row of display text, with
        /// commas between cells and CRLF between lines but none after the last row. Two columns and
        /// three rows give four lines of one comma each.
        /// </summary>
        private void CopySelectedItems()
        {
            var strForClipboard = new StringBuilder();

            // With no selection, indexes 0 through RowCount minus 1 are used as row handles so
            // every row is copied.
            int[] selectedRows = GridView.SelectedRowsCount == 0 ? Enumerable.Range(0, GridView.RowCount).ToArray()
                                                                : GridView.GetSelectedRows();
            var rowCount = selectedRows.Length;
            var visibleColumnCount = GridView.VisibleColumns.Count;

            // Get the columns
            for (var j = 0; j < visibleColumnCount; j++)
            {
                string val = GridView.Columns[j].FieldName;
                strForClipboard.Append(MiscUtil.CsvEscape(val, false));

                if (j < visibleColumnCount - 1)
                {
                    strForClipboard.Append(@",");
                }
            }

            // Ends the header line; row lines get their CRLF only between rows.
            strForClipboard.Append("\r\n");

            // Get the data
            for (var i = 0; i < rowCount; i++)
            {
                for (var j = 0; j < visibleColumnCount; j++)
                {
                    string val = GridView.GetRowCellDisplayText(selectedRows[i], GridView.VisibleColumns[j]);
                    strForClipboard.Append(MiscUtil.CsvEscape(val, false));

                    if (j < visibleColumnCount - 1)
                    {
                        strForClipboard.Append(@",");
                    }
                }

                if (i < rowCount - 1)
                {
                    strForClipboard.Append("\r\n");
                }
            }

            // Replaces the clipboard content with plain text.
            Clipboard.SetText(strForClipboard.ToString(), TextDataFormat.Text);
        }

        /// <summary>
        /// Event-handler form of CopySelectedItems.
        /// </summary>
        private void OnCopySelectedItems(object sender, EventArgs e)
        {
            CopySelectedItems();
        }

        #endregion
    }
}
