// Stand-in for the commercial suite's grid (DevExpress.XtraGrid and its views; can't be had here): a GridControl
// hosting a virtual-mode DataGridView that shows the rows of an UnboundSource, asks ValueNeeded for each cell,
// raises ValuePushed on edits and the view's style, draw, sort, editor, mouse, key, menu and drag-drop events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.Utils.DragDrop;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Drawing;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
	public enum ColumnSortMode { Default, Value, DisplayText, Custom }

	/// <summary>Hosts the main view's grid and holds the data source and the editors.</summary>
	public class GridControl : UserControl, ISupportInitialize
	{
		/// <summary>Handle of the row for adding items, shown below the data rows.</summary>
		public const int NewItemRowHandle = -2147483647;
		internal const int InvalidRowHandle = -2147483648;
		object mDataSource;
		BaseView mMainView;

		public object DataSource
		{
			get => mDataSource;
			// Only an UnboundSource reaches the view; any other data source, such as a list or a
			// DataTable, shows no rows here, whereas DevExpress binds those as well.
			set { mDataSource = value; (mMainView as GridView)?.SetSource(value as UnboundSource); }
		}

		public BaseView MainView
		{
			get => mMainView;
			set { mMainView = value; if (value != null) value.GridControl = this; }
		}

		public List<BaseView> ViewCollection { get; } = new List<BaseView>();
		public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();

		public void RefreshDataSource() { (mMainView as GridView)?.RefreshData(); }
		public void BeginInit() { }
		public void EndInit() { }
	}
}

namespace DevExpress.XtraGrid.Columns
{
	public class OptionsColumn
	{
		public bool AllowEdit { get; set; } = true;
		public bool ReadOnly { get; set; }
		public bool AllowShowHide { get; set; } = true;
		public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
		public bool ShowCaption { get; set; } = true;
	}

	public class OptionsColumnFilter
	{
		public bool AllowFilter { get; set; } = true;
	}

	/// <summary>A column: which unbound property it shows, where, how wide and with which editor.</summary>
	public class GridColumn
	{
		int mVisibleIndex = -1;
		int mWidth = 75;
		string mCaption;
		RepositoryItem mColumnEdit, mDefaultEdit;
		internal GridView View;

		public string FieldName { get; set; }
		public string Name { get; set; }
		public string ToolTip { get; set; }
		public int MinWidth { get; set; } = 20;
		/// <summary>Position in the view's column collection.</summary>
		public int AbsoluteIndex => View?.Columns.IndexOf(this) ?? -1;
		public object Tag { get; set; }
		public ColumnSortMode SortMode { get; set; }
		public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
		public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
		public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
		public string Caption { get => mCaption ?? FieldName; set { mCaption = value; Changed(); } }
		public int Width { get => mWidth; set { mWidth = value; Changed(); } }
		internal int WidthFromGrid { set => mWidth = value; }
		public RepositoryItem ColumnEdit { get => mColumnEdit; set { mColumnEdit = value; Changed(); } }
		public RepositoryItem RealColumnEdit => mColumnEdit ?? (mDefaultEdit ?? (mDefaultEdit = new RepositoryItemTextEdit()));

		public bool Visible
		{
			get => mVisibleIndex >= 0;
			set
			{
				if (value != Visible)
					VisibleIndex = value ? int.MaxValue : -1;
			}
		}

		/// <summary>Position among the visible columns; -1 when hidden.</summary>
		public int VisibleIndex
		{
			get => mVisibleIndex < 0 || View == null ? mVisibleIndex : View.VisibleColumns.IndexOf(this);
			set { mVisibleIndex = value; Changed(); }
		}

		internal int VisibleOrder => mVisibleIndex;
		void Changed() { View?.Changed(); }
	}

	public class GridColumnCollection : Collection<GridColumn>
	{
		readonly GridView mView;
		internal GridColumnCollection(GridView view) { mView = view; }

		public void AddRange(GridColumn[] columns)
		{
			foreach (GridColumn column in columns)
				Add(column);
		}

		protected override void InsertItem(int index, GridColumn item) { base.InsertItem(index, item); item.View = mView; mView.Changed(); }
		protected override void RemoveItem(int index) { this[index].View = null; base.RemoveItem(index); mView.Changed(); }
		protected override void ClearItems() { foreach (GridColumn column in this) column.View = null; base.ClearItems(); mView.Changed(); }
	}
}

namespace DevExpress.XtraGrid.Views.Base
{
	public enum ShowFilterPanelMode { Default, ShowAlways, Never }

	public abstract class BaseView : Component, ISupportInitialize
	{
		public string Name { get; set; }
		public abstract GridControl GridControl { get; set; }
		public virtual void BeginInit() { }
		public virtual void EndInit() { }
	}

	public class CustomColumnSortEventArgs : EventArgs
	{
		internal CustomColumnSortEventArgs(GridColumn column) { Column = column; }
		public GridColumn Column { get; }
		public int Result { get; set; }
		public bool Handled { get; set; }
	}

	public class RowCellAlignmentEventArgs : EventArgs
	{
		internal RowCellAlignmentEventArgs(int rowHandle, GridColumn column) { RowHandle = rowHandle; Column = column; }
		public int RowHandle { get; }
		public GridColumn Column { get; }
		public HorzAlignment HorzAlignment { get; set; }
	}

	public class RowObjectEventArgs : EventArgs
	{
		internal RowObjectEventArgs(int rowHandle) { RowHandle = rowHandle; }
		public int RowHandle { get; }
	}

	public class RowCellCustomDrawEventArgs : EventArgs
	{
		internal RowCellCustomDrawEventArgs(int rowHandle, GridColumn column, Graphics graphics, Rectangle bounds)
		{
			RowHandle = rowHandle;
			Column = column;
			Graphics = graphics;
			Bounds = bounds;
		}

		public int RowHandle { get; }
		public GridColumn Column { get; }
		public Graphics Graphics { get; }
		public Rectangle Bounds { get; }
		public bool Handled { get; set; }
	}
}

namespace DevExpress.XtraGrid.Views.Grid
{
	public enum NewItemRowPosition { None, Top, Bottom }

	public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

	public class PopupMenuShowingEventArgs : EventArgs
	{
		internal PopupMenuShowingEventArgs(GridHitInfo hitInfo) { HitInfo = hitInfo; }
		public GridHitInfo HitInfo { get; }
		public DXPopupMenu Menu { get; } = new DXPopupMenu();
	}

	public class RowCellStyleEventArgs : EventArgs
	{
		internal RowCellStyleEventArgs(int rowHandle, GridColumn column) { RowHandle = rowHandle; Column = column; }
		public int RowHandle { get; }
		public GridColumn Column { get; }
		public AppearanceObject Appearance { get; } = new AppearanceObject();
	}

	/// <summary>Arguments for drawing one column header; DefaultDraw paints the normal header.</summary>
	public class ColumnHeaderCustomDrawEventArgs : EventArgs
	{
		internal ColumnHeaderCustomDrawEventArgs(GridColumn column, GridColumnInfoArgs info, Graphics graphics)
		{
			Column = column;
			Info = info;
			Cache = new GraphicsCache(graphics);
		}

		public GridColumn Column { get; }
		public GridColumnInfoArgs Info { get; }
		public Rectangle Bounds => Info.Bounds;
		public GraphicsCache Cache { get; }
		public ObjectPainter Painter { get; } = new ObjectPainter();
		public bool Handled { get; set; }
		public void DefaultDraw() { Painter.DrawObject(Info); }
	}

	/// <summary>Where dragged rows would go: before or after the row under the mouse.</summary>
	public class DragOverGridEventArgs : DragOverEventArgs
	{
		public static DragOverGridEventArgs GetDragOverGridEventArgs(DragOverEventArgs e)
		{
			var args = new DragOverGridEventArgs { Source = e.Source, Target = e.Target, Data = e.Data, Location = e.Location, Action = DragDropActions.None };
			// Only a drag from this same view gets a drop position; from any other source Action
			// stays None, whereas DevExpress computes the position for rows dragged from another
			// grid as well.
			if (e.Target is GridView view && e.Source == e.Target)
			{
				DataGridView grid = view.Grid;
				Point p = grid.PointToClient(e.Location);
				var hit = grid.HitTest(p.X, p.Y);
				if (hit.Type == DataGridViewHitTestType.Cell && view.RowToHandle(hit.RowIndex) >= 0)
				{
					Rectangle row = grid.GetRowDisplayRectangle(hit.RowIndex, false);
					bool before = p.Y < row.Top + row.Height / 2;
					args.InsertType = before ? InsertType.Before : InsertType.After;
					args.InsertIndicatorLocation = new Point(row.Left, before ? row.Top : row.Bottom - 1);
					args.Action = DragDropActions.Move;
				}
			}
			return args;
		}
	}

	public class OptionsBehavior
	{
		public DefaultBoolean AllowFixedGroups { get; set; }
		public DefaultBoolean AllowGroupExpandAnimation { get; set; }
		public DefaultBoolean AllowSortAnimation { get; set; }
		public EditorShowMode EditorShowMode { get; set; }
		public bool FocusLeaveOnTab { get; set; }
		public bool Editable { get; set; } = true;
	}

	public class OptionsCustomization
	{
		/// <summary>
		/// Never read: the grid turns AllowUserToOrderColumns off, so users can't drag columns,
		/// whereas in DevExpress this default of true lets them.
		/// </summary>
		public bool AllowColumnMoving { get; set; } = true;
		public bool AllowQuickHideColumns { get; set; } = true;
	}

	public class OptionsLayoutColumns
	{
		public bool AddNewColumns { get; set; } = true;
		public bool RemoveOldColumns { get; set; } = true;
	}

	public class OptionsLayout
	{
		public OptionsLayoutColumns Columns { get; } = new OptionsLayoutColumns();
	}

	public class OptionsSelection
	{
		/// <summary>
		/// Never read: rows are not hot-tracked in this stub, whereas DevExpress highlights the row
		/// under the mouse when this is True.
		/// </summary>
		public DefaultBoolean EnableAppearanceHotTrackedRow { get; set; } = DefaultBoolean.Default;
		public bool EnableAppearanceHideSelection { get; set; } = true;
		public bool MultiSelect { get; set; }
	}

	public class OptionsView
	{
		public bool ShowGroupedColumns { get; set; }
		/// <summary>
		/// Stored only: this stub draws no group panel, find panel, filter panel or detail buttons,
		/// whereas DevExpress shows a group panel while this is true, its default.
		/// </summary>
		public bool ShowGroupPanel { get; set; } = true;
		public bool ShowIndicator { get; set; } = true;
		public bool ShowColumnHeaders { get; set; } = true;
		public bool ShowDetailButtons { get; set; } = true;
		public DefaultBoolean ShowErrorPanel { get; set; } = DefaultBoolean.Default;
		public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
		public NewItemRowPosition NewItemRowPosition { get; set; }
	}

	public class OptionsFind
	{
		public bool AllowFindPanel { get; set; } = true;
	}

	public class OptionsFilter
	{
		public bool AllowMRUFilterList { get; set; } = true;
		public bool AllowColumnMRUFilterList { get; set; } = true;
	}

	public class OptionsNavigation
	{
		public bool UseTabKey { get; set; } = true;
	}

	public class GridViewAppearances
	{
		public AppearanceObject FocusedRow { get; } = new AppearanceObject();
		public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
		public AppearanceObject HotTrackedRow { get; } = new AppearanceObject();
		public AppearanceObject SelectedRow { get; } = new AppearanceObject();
		public AppearanceObject Empty { get; } = new AppearanceObject();
	}

	/// <summary>
	/// The grid view. Row handles are the visible row positions (after sorting); the new-item row, when shown,
	/// sits below the data rows with handle GridControl.NewItemRowHandle.
	/// </summary>
	public class GridView : BaseView, IDragDropTarget
	{
		internal readonly ViewGrid Grid;
		GridControl mGridControl;
		UnboundSource mSource;
		int[] mOrder;
		GridColumn mSortColumn;
		bool mSortDescending, mDirty, mSyncing;
		DragDropBehavior mDragBehavior;
		Point mDragStart = Point.Empty;
		int mInsertIndicatorY = -1;
		DataGridViewCell mCellAtMouseDown;
		GridColumn mHotColumn;

		public GridView()
		{
			Columns = new GridColumnCollection(this);
			Grid = new ViewGrid(this);
			Grid.CellValueNeeded += OnCellValueNeeded;
			Grid.CellValuePushed += OnCellValuePushed;
			Grid.CellFormatting += OnCellFormatting;
			Grid.CellPainting += OnCellPainting;
			Grid.CellBeginEdit += (s, e) =>
			{
				// The new-item row starts cancelled here, and values pushed for it are dropped in
				// PushValue, so no row is ever added; in DevExpress editing that row appends a
				// record.
				var args = new CancelEventArgs(RowToHandle(e.RowIndex) == GridControl.NewItemRowHandle);
				ShowingEditor?.Invoke(this, args);
				e.Cancel = args.Cancel;
			};
			Grid.CellValidating += OnCellValidating;
			Grid.CurrentCellDirtyStateChanged += (s, e) =>
			{
				if (Grid.IsCurrentCellDirty && Grid.CurrentCell?.OwningColumn.Tag is GridColumn column)
					column.RealColumnEdit.OnEditValueChanged(Grid.EditingControl ?? (object)Grid);
			};
			Grid.ColumnWidthChanged += (s, e) =>
			{
				if (!mSyncing && e.Column.Tag is GridColumn column)
					column.WidthFromGrid = e.Column.Width;
			};
			Grid.DataError += (s, e) => e.ThrowException = false;
			Grid.Scroll += (s, e) => CloseEditor(true);
			Grid.MouseMove += OnGridMouseMove;
			Grid.MouseUp += OnGridMouseUp;
			Grid.MouseClick += (s, e) => Click?.Invoke(this, DXMouseEventArgs.GetMouseArgs(e));
			Grid.MouseLeave += (s, e) => SetHotColumn(null);
			Grid.DragOver += OnGridDragOver;
			Grid.DragDrop += OnGridDragDrop;
			Grid.DragLeave += (s, e) => { mInsertIndicatorY = -1; Grid.Invalidate(); };
			Grid.HandleCreated += (s, e) => Sync();
		}

		public GridColumnCollection Columns { get; }
		public GridViewAppearances Appearance { get; } = new GridViewAppearances();
		public OptionsBehavior OptionsBehavior { get; } = new OptionsBehavior();
		public OptionsCustomization OptionsCustomization { get; } = new OptionsCustomization();
		public OptionsLayout OptionsLayout { get; } = new OptionsLayout();
		public OptionsSelection OptionsSelection { get; } = new OptionsSelection();
		public OptionsView OptionsView { get; } = new OptionsView();
		public OptionsFind OptionsFind { get; } = new OptionsFind();
		public OptionsFilter OptionsFilter { get; } = new OptionsFilter();
		public OptionsNavigation OptionsNavigation { get; } = new OptionsNavigation();
		/// <summary>
		/// Stored only: the grid's border and look never change with these, unlike DevExpress.
		/// </summary>
		public BorderStyles BorderStyle { get; set; }
		public string PaintStyleName { get; set; }
		/// <summary>The filter the user set on columns; this grid offers no filter editor, so it stays empty.</summary>
		public string ActiveFilterString => string.Empty;

		public event EventHandler<CustomColumnSortEventArgs> CustomColumnSort;
		public event EventHandler<RowCellAlignmentEventArgs> RowCellDefaultAlignment;
		public event EventHandler<RowCellStyleEventArgs> RowCellStyle;
		public event EventHandler<RowCellCustomDrawEventArgs> CustomDrawCell;
		public event EventHandler<ColumnHeaderCustomDrawEventArgs> CustomDrawColumnHeader;
		public event PopupMenuShowingEventHandler PopupMenuShowing;
		public event EventHandler<RowObjectEventArgs> RowUpdated;
		public event CancelEventHandler ShowingEditor;
		public event EventHandler<BaseContainerValidateEditorEventArgs> ValidatingEditor;
		public event EventHandler<InvalidValueExceptionEventArgs> InvalidValueException;
		/// <summary>
		/// Never raised: this stub has no column filtering, whereas DevExpress raises it when the
		/// column filter changes.
		/// </summary>
		public event EventHandler ColumnFilterChanged;
		public event EventHandler Click;
		public event KeyEventHandler KeyDown;
		public event MouseEventHandler MouseDown;
		public event MouseEventHandler MouseUp;
		public event MouseEventHandler MouseMove;

		public override GridControl GridControl
		{
			get => mGridControl;
			set
			{
				if (mGridControl == value)
					return;
				mGridControl?.Controls.Remove(Grid);
				mGridControl = value;
				if (value != null)
				{
					value.Controls.Add(Grid);
					if (value.MainView != this)
						value.MainView = this;
					SetSource(value.DataSource as UnboundSource);
				}
			}
		}

		public List<GridColumn> VisibleColumns =>
			Columns.Where(c => c.VisibleOrder >= 0).Select((c, i) => new { c, i }).OrderBy(x => x.c.VisibleOrder).ThenBy(x => x.i).Select(x => x.c).ToList();

		public int DataRowCount => mSource?.Count ?? 0;
		public int RowCount => DataRowCount;
		/// <summary>
		/// Top and Bottom both place the new-item row below the data rows here, in handle lookup
		/// and row count alike; DevExpress shows it above them for Top.
		/// </summary>
		bool HasNewItemRow => OptionsView.NewItemRowPosition != NewItemRowPosition.None;

		#region Rows, selection and focus

		internal int RowToHandle(int row) { return row < 0 ? GridControl.InvalidRowHandle : row < DataRowCount ? row : GridControl.NewItemRowHandle; }

		int HandleToRow(int handle)
		{
			EnsureSynced();
			if (handle == GridControl.NewItemRowHandle)
				return HasNewItemRow ? DataRowCount : -1;
			return handle >= 0 && handle < DataRowCount ? handle : -1;
		}

		public int GetDataSourceRowIndex(int rowHandle)
		{
			if (rowHandle < 0 || rowHandle >= DataRowCount)
				return rowHandle;
			return mOrder == null ? rowHandle : mOrder[rowHandle];
		}

		public int GetRowHandle(int dataSourceIndex)
		{
			if (dataSourceIndex < 0 || dataSourceIndex >= DataRowCount)
				return GridControl.InvalidRowHandle;
			return mOrder == null ? dataSourceIndex : Array.IndexOf(mOrder, dataSourceIndex);
		}

		public int GetVisibleRowHandle(int visibleIndex)
		{
			if (visibleIndex >= 0 && visibleIndex < DataRowCount)
				return visibleIndex;
			return visibleIndex == DataRowCount && HasNewItemRow ? GridControl.NewItemRowHandle : GridControl.InvalidRowHandle;
		}

		/// <summary>Handles of the selected data rows (the new-item row doesn't count), in ascending order.</summary>
		public int[] GetSelectedRows()
		{
			EnsureSynced();
			return GetSelectedRowsRaw().Where(row => row < DataRowCount).ToArray();
		}

		public int SelectedRowsCount => GetSelectedRows().Length;

		public bool IsRowSelected(int rowHandle)
		{
			int row = HandleToRow(rowHandle);
			return row >= 0 && (Grid.Rows.GetRowState(row) & DataGridViewElementStates.Selected) != 0;
		}

		public void SelectRow(int rowHandle)
		{
			int row = HandleToRow(rowHandle);
			if (row >= 0)
				Grid.Rows[row].Selected = true;
		}

		public void SelectRows(int startRowHandle, int endRowHandle)
		{
			for (int handle = Math.Min(startRowHandle, endRowHandle); handle <= Math.Max(startRowHandle, endRowHandle); handle++)
				SelectRow(handle);
		}

		public void ClearSelection()
		{
			EnsureSynced();
			Grid.ClearSelection();
		}

		/// <summary>The row of the current cell; setting it moves the current cell and keeps the selection.</summary>
		public int FocusedRowHandle
		{
			get
			{
				EnsureSynced();
				return Grid.CurrentCell == null ? GridControl.InvalidRowHandle : RowToHandle(Grid.CurrentCell.RowIndex);
			}
			set
			{
				int row = HandleToRow(value);
				if (row < 0 || Grid.ColumnCount == 0)
					return;
				int[] selected = GetSelectedRows();
				Grid.CurrentCell = Grid[Grid.CurrentCell?.ColumnIndex ?? FirstDisplayedColumn(), row];
				Grid.ClearSelection();
				foreach (int handle in selected)
					SelectRow(handle);
				SelectRow(value);
			}
		}

		public GridColumn FocusedColumn => Grid.CurrentCell?.OwningColumn.Tag as GridColumn;
		/// <summary>
		/// Null while a check box or combo box cell is being edited, as those cells use the
		/// DataGridView's own editing even though IsEditing is true; DevExpress returns the open
		/// editor of any kind.
		/// </summary>
		public DevExpress.XtraEditors.TextEdit ActiveEditor => mEditor;
		public bool IsEditing => mEditor != null || Grid.IsCurrentCellInEditMode;
		public bool IsLastRow => FocusedRowHandle == DataRowCount - 1;

		public void MoveNext()
		{
			if (FocusedRowHandle >= 0 && FocusedRowHandle + 1 < DataRowCount)
				FocusRowOnly(FocusedRowHandle + 1);
		}

		public void MoveLast()
		{
			if (DataRowCount > 0)
				FocusRowOnly(DataRowCount - 1);
		}

		void FocusRowOnly(int handle)
		{
			FocusedRowHandle = handle;
			Grid.ClearSelection();
			SelectRow(handle);
		}

		int FirstDisplayedColumn()
		{
			return Grid.Columns.GetFirstColumn(DataGridViewElementStates.Visible)?.Index ?? 0;
		}

		#endregion

		#region Editing

		// Text cells are edited in the view's own TextEdit laid over the cell; check box and combo box cells use
		// the grid's editing.
		DevExpress.XtraEditors.TextEdit mEditor;
		int mEditorRow, mEditorColumn;
		bool mEditorModified, mReportingInvalid;

		bool IsTextCell(DataGridViewCell cell) => cell?.OwningColumn.Tag is GridColumn column && column.RealColumnEdit is RepositoryItemTextEdit;

		bool CanEdit(DataGridViewCell cell) => cell?.OwningColumn.Tag is GridColumn column && CanEditColumn(column);
		bool CanEditColumn(GridColumn column) => OptionsBehavior.Editable && column.OptionsColumn.AllowEdit && !column.OptionsColumn.ReadOnly;

		public void ShowEditor()
		{
			EnsureSynced();
			DataGridViewCell cell = Grid.CurrentCell;
			if (cell == null || mEditor != null || !CanEdit(cell))
				return;
			if (!IsTextCell(cell))
			{
				Grid.BeginEdit(true);
				return;
			}
			var args = new CancelEventArgs(RowToHandle(cell.RowIndex) == GridControl.NewItemRowHandle);
			ShowingEditor?.Invoke(this, args);
			if (args.Cancel)
				return;
			var column = (GridColumn)cell.OwningColumn.Tag;
			var edit = (RepositoryItemTextEdit)column.RealColumnEdit;
			mEditorRow = cell.RowIndex;
			mEditorColumn = cell.ColumnIndex;
			mEditor = new DevExpress.XtraEditors.TextEdit
			{
				Bounds = Grid.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false),
				Text = edit.EditFormat.GetDisplayText(GetValue(RowToHandle(cell.RowIndex), column)),
				Font = Grid.Font,
			};
			mEditorModified = false;
			mEditor.TextChanged += (s, e) =>
			{
				mEditorModified = true;
				edit.OnEditValueChanged(s);
			};
			mEditor.Leave += (s, e) =>
			{
				if (!mReportingInvalid)
					CloseEditor(true);
			};
			Grid.Controls.Add(mEditor);
			mEditor.Focus();
			mEditor.SelectAll();
		}

		public void HideEditor()
		{
			if (mEditor != null)
				CloseEditor(false);
			else if (Grid.IsCurrentCellInEditMode)
			{
				Grid.CancelEdit();
				Grid.EndEdit();
			}
		}

		/// <summary>Saves the editor's value to the data source; the editor stays open.</summary>
		public void PostEditor()
		{
			if (mEditor != null)
				PostText();
			else if (Grid.IsCurrentCellDirty)
				Grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
		}

		/// <summary>Saves the editor's value and closes the editor.</summary>
		public void UpdateCurrentRow()
		{
			if (mEditor != null)
				CloseEditor(true);
			else if (Grid.IsCurrentCellInEditMode)
				Grid.EndEdit();
		}

		/// <summary>Closes the text editor; with save, an invalid value keeps it open.</summary>
		void CloseEditor(bool save)
		{
			DevExpress.XtraEditors.TextEdit editor = mEditor;
			if (editor == null || (save && mEditorModified && !PostText()))
				return;
			mEditor = null;
			Grid.Controls.Remove(editor);
			editor.Dispose();
			if (!Grid.IsDisposed)
				Grid.Focus();
		}

		bool PostText()
		{
			var column = (GridColumn)Grid.Columns[mEditorColumn].Tag;
			if (!Validate(column, mEditor.Text, out object value))
				return false;
			mEditorModified = false;
			PushValue(mEditorRow, column, value);
			Grid.InvalidateRow(mEditorRow);
			return true;
		}

		/// <summary>Raises ValidatingEditor and converts to the property's type; on failure raises InvalidValueException.</summary>
		bool Validate(GridColumn column, object text, out object value)
		{
			value = null;
			var args = new BaseContainerValidateEditorEventArgs(text);
			ValidatingEditor?.Invoke(this, args);
			if (args.Valid)
			{
				try
				{
					value = ConvertToProperty(column, args.Value);
				}
				catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
				{
					args.Valid = false;
					args.ErrorText = ex.Message;
				}
			}
			if (args.Valid)
				return true;
			var invalid = new InvalidValueExceptionEventArgs(args.ErrorText);
			mReportingInvalid = true;
			try
			{
				InvalidValueException?.Invoke(this, invalid);
				if (invalid.ExceptionMode == ExceptionMode.DisplayError)
					MessageBox.Show(Grid, invalid.ErrorText, Name ?? string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				mReportingInvalid = false;
			}
			return false;
		}

		void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if (Grid.IsCurrentCellInEditMode && Grid.Columns[e.ColumnIndex].Tag is GridColumn column && !Validate(column, e.FormattedValue, out object value))
				e.Cancel = true;
		}

		object ConvertToProperty(GridColumn column, object value)
		{
			int index = mSource?.Properties.IndexOf(column.FieldName) ?? -1;
			Type type = index < 0 ? typeof(object) : mSource.Properties[index].PropertyType;
			if (value == null || type == typeof(object) || type.IsInstanceOfType(value))
				return value;
			return Convert.ChangeType(value, type);
		}

		void PushValue(int row, GridColumn column, object value)
		{
			int handle = RowToHandle(row);
			if (mSource == null || handle < 0)
				return;
			mSource.SetValue(GetDataSourceRowIndex(handle), column.FieldName, value);
			// Raised after each pushed cell value; DevExpress raises RowUpdated once the row's
			// changes are saved, as when focus leaves a modified row or UpdateCurrentRow runs.
			RowUpdated?.Invoke(this, new RowObjectEventArgs(handle));
		}

		#endregion

		#region Data

		internal void SetSource(UnboundSource source)
		{
			if (mSource == source)
				return;
			if (mSource != null)
				mSource.Changed -= OnSourceChanged;
			mSource = source;
			if (source != null)
				source.Changed += OnSourceChanged;
			Changed();
		}

		void OnSourceChanged(object sender, EventArgs e) { Changed(); }

		object GetValue(int handle, GridColumn column)
		{
			if (mSource == null || handle < 0 || handle >= DataRowCount)
				return null;
			return mSource.GetValue(GetDataSourceRowIndex(handle), column.FieldName);
		}

		public string GetRowCellDisplayText(int rowHandle, GridColumn column)
		{
			return column.RealColumnEdit.GetDisplayText(GetValue(rowHandle, column)) ?? string.Empty;
		}

		void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
		{
			if (!(Grid.Columns[e.ColumnIndex].Tag is GridColumn column))
				return;
			object value = GetValue(RowToHandle(e.RowIndex), column);
			if (column.RealColumnEdit is RepositoryItemCheckEdit)
			{
				try { e.Value = value != null && Convert.ToBoolean(value); }
				catch (FormatException) { e.Value = false; }
			}
			else
				e.Value = value == null ? null : column.RealColumnEdit.GetDisplayText(value);
		}

		void OnCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
		{
			if (!(Grid.Columns[e.ColumnIndex].Tag is GridColumn column))
				return;
			try { PushValue(e.RowIndex, column, ConvertToProperty(column, e.Value)); }
			catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException) { }
		}

		public void RefreshRow(int rowHandle)
		{
			int row = HandleToRow(rowHandle);
			if (row >= 0)
				Grid.InvalidateRow(row);
		}

		/// <summary>Reads the data again: row count, sort order and every shown value.</summary>
		public void RefreshData()
		{
			Changed();
			EnsureSynced();
		}

		#endregion

		#region Layout

		internal void Changed()
		{
			if (mDirty)
				return;
			mDirty = true;
			if (Grid.IsHandleCreated)
				Grid.BeginInvoke((MethodInvoker)EnsureSynced);
		}

		void EnsureSynced()
		{
			if (mDirty && !mSyncing)
				Sync();
		}

		/// <summary>Rebuilds the grid's columns and rows from the view's columns and the data source.</summary>
		void Sync()
		{
			if (mSyncing)
				return;
			mSyncing = true;
			try
			{
				mDirty = false;
				CloseEditor(true);
				HideEditor();
				int[] selected = GetSelectedRowsRaw();
				int focusedRow = Grid.CurrentCell?.RowIndex ?? -1;
				int focusedColumn = Grid.CurrentCell?.ColumnIndex ?? 0;
				Grid.RowCount = 0;
				Grid.Columns.Clear();
				foreach (GridColumn column in VisibleColumns)
				{
					DataGridViewColumn gridColumn = column.RealColumnEdit.CreateColumn();
					gridColumn.Tag = column;
					gridColumn.Name = column.Name ?? column.FieldName;
					gridColumn.HeaderText = column.OptionsColumn.ShowCaption ? column.Caption : string.Empty;
					gridColumn.MinimumWidth = Math.Max(column.MinWidth, 2);
					gridColumn.Width = Math.Max(column.Width, gridColumn.MinimumWidth);
					gridColumn.ReadOnly = !CanEditColumn(column);
					gridColumn.SortMode = DataGridViewColumnSortMode.Programmatic;
					gridColumn.ToolTipText = column.ToolTip;
					Grid.Columns.Add(gridColumn);
				}
				if (mSortColumn != null && !Columns.Contains(mSortColumn))
					mSortColumn = null;
				mOrder = ComputeOrder();
				Grid.MultiSelect = OptionsSelection.MultiSelect;
				Grid.RowHeadersVisible = OptionsView.ShowIndicator;
				Grid.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
				Grid.ColumnHeadersHeight = HeaderHeight * (BandRows + 1);
				Grid.StandardTab = !OptionsNavigation.UseTabKey || OptionsBehavior.FocusLeaveOnTab;
				Grid.RowCount = Grid.ColumnCount == 0 ? 0 : DataRowCount + (HasNewItemRow ? 1 : 0);
				if (Grid.ColumnCount > 0 && focusedRow >= 0 && focusedRow < Grid.RowCount)
					Grid.CurrentCell = Grid[Math.Min(focusedColumn, Grid.ColumnCount - 1), focusedRow];
				Grid.ClearSelection();
				foreach (int row in selected.Where(r => r < Grid.RowCount))
					Grid.Rows[row].Selected = true;
				Grid.Invalidate();
			}
			finally
			{
				mSyncing = false;
			}
		}

		int[] GetSelectedRowsRaw()
		{
			return Enumerable.Range(0, Grid.RowCount).Where(r => (Grid.Rows.GetRowState(r) & DataGridViewElementStates.Selected) != 0).ToArray();
		}

		internal const int HeaderHeight = 22;
		internal virtual int BandRows => 0;

		internal void ApplyAppearance()
		{
			Grid.BackgroundColor = Appearance.Empty.Options.UseBackColor ? Appearance.Empty.BackColor : SystemColors.Window;
			AppearanceObject selected = Appearance.SelectedRow.Options.UseBackColor ? Appearance.SelectedRow : Appearance.FocusedRow;
			Grid.DefaultCellStyle.SelectionBackColor = selected.Options.UseBackColor ? selected.BackColor : SystemColors.Highlight;
			Grid.DefaultCellStyle.SelectionForeColor = selected.Options.UseForeColor ? selected.ForeColor
				: selected.Options.UseBackColor ? Grid.DefaultCellStyle.ForeColor : SystemColors.HighlightText;
		}

		#endregion

		#region Sorting

		int[] ComputeOrder()
		{
			int count = DataRowCount;
			if (mSortColumn == null || mSource == null)
				return null;
			GridColumn column = mSortColumn;
			object[] values = Enumerable.Range(0, count).Select(i => mSource.GetValue(i, column.FieldName)).ToArray();
			Comparison<int> compare = (a, b) =>
			{
				if (column.SortMode == ColumnSortMode.Custom)
				{
					// The arguments carry only the column, with none of the two values or source
					// row indexes DevExpress passes, so a handler cannot tell which rows a and b
					// are; an unhandled call falls through to the comparisons below.
					var args = new CustomColumnSortEventArgs(column);
					CustomColumnSort?.Invoke(this, args);
					if (args.Handled)
						return args.Result;
				}
				if (column.SortMode == ColumnSortMode.DisplayText)
					return string.Compare(column.RealColumnEdit.GetDisplayText(values[a]), column.RealColumnEdit.GetDisplayText(values[b]), StringComparison.CurrentCulture);
				return CompareValues(values[a], values[b]);
			};
			int[] order = Enumerable.Range(0, count).ToArray();
			var comparer = Comparer<int>.Create((a, b) => mSortDescending ? compare(b, a) : compare(a, b));
			return order.OrderBy(i => i, comparer).ToArray();
		}

		static int CompareValues(object a, object b)
		{
			if (a == null || b == null)
				return a == null ? (b == null ? 0 : -1) : 1;
			if (a.GetType() == b.GetType() && a is IComparable comparable)
				return comparable.CompareTo(b);
			return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCulture);
		}

		/// <summary>A header click cycles the column through ascending, descending and unsorted.</summary>
		void ToggleSort(GridColumn column)
		{
			if (column.OptionsColumn.AllowSort == DefaultBoolean.False)
				return;
			// Only one sort column is kept, and a third click clears it; in DevExpress a plain
			// click toggles between ascending and descending, Ctrl+click clears the sort and
			// Shift+click adds further sort columns.
			if (mSortColumn != column)
			{
				mSortColumn = column;
				mSortDescending = false;
			}
			else if (!mSortDescending)
				mSortDescending = true;
			else
				mSortColumn = null;
			Grid.ClearSelection();
			Changed();
			EnsureSynced();
		}

		#endregion

		#region Painting

		void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex < 0 || !(Grid.Columns[e.ColumnIndex].Tag is GridColumn column))
				return;
			int handle = RowToHandle(e.RowIndex);
			var alignment = new RowCellAlignmentEventArgs(handle, column) { HorzAlignment = HorzAlignment.Near };
			RowCellDefaultAlignment?.Invoke(this, alignment);
			e.CellStyle.Alignment = alignment.HorzAlignment == HorzAlignment.Center ? DataGridViewContentAlignment.MiddleCenter
				: alignment.HorzAlignment == HorzAlignment.Far ? DataGridViewContentAlignment.MiddleRight : DataGridViewContentAlignment.MiddleLeft;
			var style = new RowCellStyleEventArgs(handle, column);
			RowCellStyle?.Invoke(this, style);
			style.Appearance.ApplyTo(e.CellStyle);
		}

		void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
		{
			if (e.ColumnIndex < 0 || !(Grid.Columns[e.ColumnIndex].Tag is GridColumn column))
				return;
			if (e.RowIndex < 0)
			{
				e.Graphics.FillRectangle(SystemBrushes.Control, e.CellBounds);
				GridColumnInfoArgs info = ColumnInfo(column, e.CellBounds, e.Graphics);
				var args = new ColumnHeaderCustomDrawEventArgs(column, info, e.Graphics);
				CustomDrawColumnHeader?.Invoke(this, args);
				if (!args.Handled)
					args.DefaultDraw();
				if (column == mSortColumn)
				{
					Rectangle r = info.Bounds;
					int x = r.Right - 10, y = r.Top + r.Height / 2;
					e.Graphics.FillPolygon(SystemBrushes.ControlDark, mSortDescending
						? new[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 2) }
						: new[] { new Point(x - 4, y + 2), new Point(x + 4, y + 2), new Point(x, y - 2) });
				}
				e.Handled = true;
				return;
			}
			if (CustomDrawCell == null)
				return;
			bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
			e.PaintBackground(e.CellBounds, selected);
			var cell = new RowCellCustomDrawEventArgs(RowToHandle(e.RowIndex), column, e.Graphics, e.CellBounds);
			CustomDrawCell(this, cell);
			e.Handled = cell.Handled;
		}

		internal GridColumnInfoArgs ColumnInfo(GridColumn column, Rectangle cellBounds, Graphics graphics)
		{
			int bandHeight = cellBounds.Height * BandRows / (BandRows + 1);
			var info = new GridColumnInfoArgs(column.OptionsColumn.ShowCaption ? column.Caption : string.Empty)
			{
				Bounds = new Rectangle(cellBounds.X, cellBounds.Y + bandHeight, cellBounds.Width, cellBounds.Height - bandHeight),
				State = column == mHotColumn ? ObjectState.Hot : ObjectState.Normal,
				Graphics = graphics,
			};
			CopyAppearance(column.AppearanceHeader, info.Appearance);
			return info;
		}

		internal void CopyAppearance(AppearanceObject from, AppearanceObject to)
		{
			if (from.Options.UseBackColor) to.BackColor = from.BackColor;
			if (from.Options.UseFont) to.Font = from.Font;
			to.ForeColor = from.Options.UseForeColor ? from.ForeColor : Appearance.HeaderPanel.Options.UseForeColor ? Appearance.HeaderPanel.ForeColor : Color.Empty;
			to.TextOptions.HAlignment = from.TextOptions.HAlignment;
		}

		public void InvalidateColumnHeader(GridColumn column)
		{
			foreach (DataGridViewColumn gridColumn in Grid.Columns)
				if (gridColumn.Tag == column)
					Grid.InvalidateCell(gridColumn.Index, -1);
		}

		void SetHotColumn(GridColumn column)
		{
			if (mHotColumn == column)
				return;
			GridColumn old = mHotColumn;
			mHotColumn = column;
			if (old != null)
				InvalidateColumnHeader(old);
			if (column != null)
				InvalidateColumnHeader(column);
		}

		internal virtual void PaintOver(Graphics graphics)
		{
			if (mInsertIndicatorY >= 0)
				graphics.FillRectangle(Brushes.Black, 0, mInsertIndicatorY - 1, Grid.ClientSize.Width, 2);
		}

		public GridViewInfo GetViewInfo()
		{
			EnsureSynced();
			return new GridViewInfo(this);
		}

		#endregion

		#region Mouse, menu and drag and drop

		public GridHitInfo CalcHitInfo(Point point)
		{
			EnsureSynced();
			var hit = Grid.HitTest(point.X, point.Y);
			var info = new GridHitInfo();
			GridColumn column = hit.ColumnIndex >= 0 ? Grid.Columns[hit.ColumnIndex].Tag as GridColumn : null;
			if (hit.Type == DataGridViewHitTestType.ColumnHeader)
			{
				Rectangle header = Grid.GetCellDisplayRectangle(hit.ColumnIndex, -1, false);
				bool inBand = point.Y < header.Top + header.Height * BandRows / (BandRows + 1);
				info.HitTest = inBand ? GridHitTest.Band : GridHitTest.Column;
				info.Column = column;
			}
			else if (hit.Type == DataGridViewHitTestType.Cell)
			{
				info.HitTest = GridHitTest.RowCell;
				info.Column = column;
				info.RowHandle = RowToHandle(hit.RowIndex);
			}
			else if (hit.Type == DataGridViewHitTestType.None)
				info.HitTest = GridHitTest.EmptyRow;
			return info;
		}

		/// <summary>A press on one of several selected rows keeps the selection until release, so they can be dragged together.</summary>
		internal bool KeepsSelectionOnPress(MouseEventArgs e)
		{
			if (mDragBehavior == null || !mDragBehavior.AllowDrag || e.Button != MouseButtons.Left || Control.ModifierKeys != Keys.None)
				return false;
			var hit = Grid.HitTest(e.X, e.Y);
			return hit.Type == DataGridViewHitTestType.Cell && IsRowSelected(RowToHandle(hit.RowIndex)) && SelectedRowsCount > 1;
		}

		internal void OnGridMouseDown(MouseEventArgs e)
		{
			mCellAtMouseDown = Grid.CurrentCell;
			mDragStart = e.Button == MouseButtons.Left ? e.Location : Point.Empty;
			MouseDown?.Invoke(this, DXMouseEventArgs.GetMouseArgs(e));
		}

		void OnGridMouseMove(object sender, MouseEventArgs e)
		{
			CalcHitInfoForHot(e.Location);
			MouseMove?.Invoke(this, DXMouseEventArgs.GetMouseArgs(e));
			if (mDragBehavior == null || !mDragBehavior.AllowDrag || e.Button != MouseButtons.Left || mDragStart.IsEmpty)
				return;
			Size drag = SystemInformation.DragSize;
			if (Math.Abs(e.X - mDragStart.X) < drag.Width && Math.Abs(e.Y - mDragStart.Y) < drag.Height)
				return;
			var hit = Grid.HitTest(mDragStart.X, mDragStart.Y);
			mDragStart = Point.Empty;
			Grid.PendingMouseDown = null;
			int[] rows = GetSelectedRows();
			if (hit.Type != DataGridViewHitTestType.Cell || rows.Length == 0 || Grid.IsCurrentCellInEditMode)
				return;
			var begin = new BeginDragDropEventArgs { Source = this, Data = rows, Location = Control.MousePosition, Action = DragDropActions.Move };
			mDragBehavior.Events?.OnBeginDragDrop(begin);
			if (begin.Cancel)
				return;
			Grid.DoDragDrop(new DataObject(typeof(GridView).FullName, new RowDrag { View = this, Rows = rows }), DragDropEffects.Move);
			mInsertIndicatorY = -1;
			Grid.Invalidate();
			mDragBehavior.Events?.OnEndDragDrop(new EndDragDropEventArgs { Source = this, Data = rows, Location = Control.MousePosition });
		}

		void CalcHitInfoForHot(Point location)
		{
			var hit = Grid.HitTest(location.X, location.Y);
			SetHotColumn(hit.Type == DataGridViewHitTestType.ColumnHeader ? Grid.Columns[hit.ColumnIndex].Tag as GridColumn : null);
		}

		void OnGridMouseUp(object sender, MouseEventArgs e)
		{
			DXMouseEventArgs args = DXMouseEventArgs.GetMouseArgs(e);
			MouseUp?.Invoke(this, args);
			if (args.Handled)
				return;
			GridHitInfo hit = CalcHitInfo(e.Location);
			if (e.Button == MouseButtons.Left && hit.HitTest == GridHitTest.Column && hit.Column != null && Control.ModifierKeys == Keys.None)
				ToggleSort(hit.Column);
			else if (e.Button == MouseButtons.Left && hit.InRow && Grid.CurrentCell != null && Grid.CurrentCell == mCellAtMouseDown && Control.ModifierKeys == Keys.None
				&& OptionsBehavior.EditorShowMode != EditorShowMode.MouseDown)
				ShowEditor();
			else if (e.Button == MouseButtons.Right)
			{
				if (hit.InRow && !IsRowSelected(hit.RowHandle))
				{
					Grid.ClearSelection();
					SelectRow(hit.RowHandle);
				}
				var menu = new PopupMenuShowingEventArgs(hit);
				PopupMenuShowing?.Invoke(this, menu);
				if (menu.Menu.Items.Count > 0)
					menu.Menu.Show(Grid, e.Location);
			}
		}

		void IDragDropTarget.Attach(DragDropBehavior behavior)
		{
			mDragBehavior = behavior;
			Grid.AllowDrop = behavior.AllowDrop;
		}

		class RowDrag
		{
			public GridView View;
			public int[] Rows;
		}

		DragOverEventArgs DragArgs(DragEventArgs e)
		{
			var drag = e.Data.GetData(typeof(GridView).FullName) as RowDrag;
			return new DragOverEventArgs { Source = drag?.View, Target = this, Data = drag?.Rows, Location = new Point(e.X, e.Y), Action = DragDropActions.Move };
		}

		void OnGridDragOver(object sender, DragEventArgs e)
		{
			if (mDragBehavior == null)
				return;
			DragOverEventArgs args = DragArgs(e);
			mDragBehavior.Events?.OnDragOver(args);
			if (!args.Handled)
			{
				DragOverGridEventArgs grid = DragOverGridEventArgs.GetDragOverGridEventArgs(args);
				args.Action = grid.Action;
				args.InsertIndicatorLocation = grid.InsertIndicatorLocation;
			}
			e.Effect = args.Action == DragDropActions.None ? DragDropEffects.None : DragDropEffects.Move;
			int y = args.Action == DragDropActions.None ? -1 : args.InsertIndicatorLocation.Y;
			if (y != mInsertIndicatorY)
			{
				mInsertIndicatorY = y;
				Grid.Invalidate();
			}
		}

		void OnGridDragDrop(object sender, DragEventArgs e)
		{
			mInsertIndicatorY = -1;
			if (mDragBehavior == null)
				return;
			DragOverGridEventArgs grid = DragOverGridEventArgs.GetDragOverGridEventArgs(DragArgs(e));
			mDragBehavior.Events?.OnDragDrop(new DragDropEventArgs { Source = grid.Source, Target = this, Data = grid.Data, Location = grid.Location, Action = grid.Action, InsertType = grid.InsertType });
		}

		/// <summary>Raises KeyDown; while a text editor is open only the keys that leave or close it reach the view.</summary>
		internal bool ProcessKey(Keys keyData)
		{
			Keys key = keyData & Keys.KeyCode;
			if (mEditor != null && key != Keys.Enter && key != Keys.Escape && key != Keys.Tab && key != Keys.Up && key != Keys.Down)
				return false;
			var e = new KeyEventArgs(keyData);
			KeyDown?.Invoke(this, e);
			if (e.Handled || e.SuppressKeyPress)
				return true;
			if (mEditor != null && (keyData == Keys.Enter || keyData == Keys.Escape))
			{
				CloseEditor(keyData == Keys.Enter);
				return true;
			}
			// Only F2 opens the text editor here; an Enter with no editor goes on to the
			// DataGridView, which moves down a row, whereas in DevExpress Enter also opens the
			// editor.
			if (mEditor == null && keyData == Keys.F2)
			{
				ShowEditor();
				return true;
			}
			return false;
		}

		/// <summary>Typing in a text cell opens its editor with the typed character.</summary>
		internal void ProcessChar(char c)
		{
			if (mEditor != null || char.IsControl(c) || !IsTextCell(Grid.CurrentCell))
				return;
			ShowEditor();
			if (mEditor != null)
			{
				mEditor.Text = c.ToString();
				mEditor.SelectionStart = 1;
			}
		}

		#endregion
	}

	/// <summary>The DataGridView a GridView shows itself in.</summary>
	internal class ViewGrid : DataGridView
	{
		readonly GridView mView;

		internal ViewGrid(GridView view)
		{
			mView = view;
			Dock = DockStyle.Fill;
			VirtualMode = true;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			AllowUserToResizeRows = false;
			AllowUserToOrderColumns = false;
			SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			EditMode = DataGridViewEditMode.EditProgrammatically;
			BorderStyle = BorderStyle.None;
			ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			RowTemplate.Height = 20;
			DoubleBuffered = true;
		}

		internal MouseEventArgs PendingMouseDown;

		protected override void OnMouseDown(MouseEventArgs e)
		{
			mView.OnGridMouseDown(e);
			PendingMouseDown = mView.KeepsSelectionOnPress(e) ? e : null;
			if (PendingMouseDown == null)
				base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (PendingMouseDown != null)
				base.OnMouseDown(PendingMouseDown);
			PendingMouseDown = null;
			base.OnMouseUp(e);
		}

		// A check box's click is its new value: the column's editor reports it at once (Mono's cell marks no dirty state).
		protected override void OnCellContentClick(DataGridViewCellEventArgs e)
		{
			base.OnCellContentClick(e);
			if (IsCurrentCellInEditMode && CurrentCell is DataGridViewCheckBoxCell && CurrentCell.OwningColumn.Tag is GridColumn column)
				column.RealColumnEdit.OnEditValueChanged(this);
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			return mView.ProcessKey(keyData) || base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			mView.ProcessChar(e.KeyChar);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			mView.ApplyAppearance();
			base.OnPaint(e);
			mView.PaintOver(e.Graphics);
		}
	}
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
	/// <summary>
	/// A press on a row header gives None, as these five values have no row-indicator kind;
	/// DevExpress's GridHitTest has more, such as RowIndicator and ColumnEdge.
	/// </summary>
	public enum GridHitTest { None, Column, Band, RowCell, EmptyRow }

	public class GridHitInfo
	{
		public GridHitTest HitTest { get; internal set; }
		public GridColumn Column { get; internal set; }
		public int RowHandle { get; internal set; } = GridControl.InvalidRowHandle;
		public bool InRow => HitTest == GridHitTest.RowCell;
	}

	/// <summary>Where the view currently shows its column headers.</summary>
	public class GridViewInfo
	{
		readonly GridView mView;
		internal GridViewInfo(GridView view) { mView = view; }
		public ColumnsInfo ColumnsInfo => new ColumnsInfo(mView);
	}

	public class ColumnsInfo
	{
		readonly GridView mView;
		internal ColumnsInfo(GridView view) { mView = view; }

		public GridColumnInfoArgs this[GridColumn column]
		{
			get
			{
				foreach (DataGridViewColumn gridColumn in mView.Grid.Columns)
					if (gridColumn.Tag == column)
						return mView.ColumnInfo(column, mView.Grid.GetCellDisplayRectangle(gridColumn.Index, -1, false), null);
				return null;
			}
		}
	}
}

namespace DevExpress.XtraGrid.Drawing
{
	/// <summary>Painting arguments of a column header.</summary>
	public class GridColumnInfoArgs : ObjectInfoArgs
	{
		internal GridColumnInfoArgs(string caption)
		{
			Caption = caption;
			InnerElements = new InnerElements(this);
		}

		public bool AllowColoring { get; set; }
		public InnerElements InnerElements { get; }
	}

	/// <summary>The parts drawn inside a header besides its background: the caption text.</summary>
	public class InnerElements
	{
		readonly GridColumnInfoArgs mOwner;
		internal InnerElements(GridColumnInfoArgs owner) { mOwner = owner; }

		public Size CalcMinSize(Graphics graphics, ref bool fixMargins)
		{
			Size text = TextRenderer.MeasureText(graphics, mOwner.Caption ?? string.Empty, mOwner.Appearance.Font ?? Control.DefaultFont);
			return fixMargins ? new Size(text.Width + 6, text.Height) : text;
		}
	}
}

namespace DevExpress.XtraGrid.Extensions
{
	/// <summary>Marks a view's rows as the source of a drag-drop behaviour.</summary>
	public class ColumnViewDragDropSource { }
}
