/*
 * Presents a project's analysis inputs as an editable tree in a property panel: a workspace file,
 * sequence files, directories, and a group of other TestStand files that are switched on by
 * checkboxes. RootDragonData builds four group rows on demand. Each file group row delegates to an
 * IProjectFileGroupEditor that reads and writes the matching Project data, and its child rows
 * address items by index through that editor. Initialize must run before SetProject, because it
 * creates the editors, the refresh helper and the root object. Each edit path shown first raises
 * BeginEdit, which can cancel the edit, then changes the project, refreshes the panel and calls
 * OnModified.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.TSUtils;

namespace AnalyzerUI
{
	public partial class ProjectFilesControl : UserControl, IEditSupport, IHelpSupport
	{
		#region Events

		/// <summary>
		/// Raised by OnModified right after the project's IsModified flag has been set to true.
		/// </summary>
		[Category("TestStand"), Description("Raised when user edits/changes a setting.")]
		public event EventHandler Modified;

		/// <summary>
		/// Raised through RaiseBeginEditEvent before each change to the project; a handler that
		/// sets Cancel to true stops that edit.
		/// </summary>
		[Category("TestStand"), Description("Raised when user initiates an edit. The edit can be canceled by the event handler.")]
		public event CancelEventHandler BeginEdit;

		#endregion

		#region Private Fields

		/// <summary>
		/// One editor per file group, all created in Initialize; each reads the parent's mProject
		/// on every call rather than keeping its own copy.
		/// </summary>
		private IProjectFileGroupEditor mWorkspaceFileGroupEditor;
		private IProjectFileGroupEditor mSequenceFilesGroupEditor;
		private IProjectFileGroupEditor mDirectoriesGroupEditor;
		/// <summary>
		/// Null until SetProject is called; while it is null, EnableControls disables the whole
		/// control.
		/// </summary>
		private Project mProject;
		private bool mReadOnly;
		private DragonUtilities mDragonUtilities;
		/// <summary>
		/// Non-null only while DoDragDrop runs inside mDragon_ItemDrag; IsDragging and the drop
		/// targets' CanDrop checks depend on it.
		/// </summary>
		private DragonDragDropData mCurrentDragDropData;

		#endregion

		#region Public Constructors

		/// <summary>
		/// Only builds the designer controls; the panel has no columns, editors or root data until
		/// Initialize is called.
		/// </summary>
		public ProjectFilesControl()
		{
			InitializeComponent();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Column IDs 1, 2 and 3 added here must match the FilesDragonColumn constants and the
		/// literal IDs used by the row classes.
		/// </summary>
		public void Initialize()
		{
			// Column ID 1 holds the option checkboxes; its header is hidden, so it shows no
			// caption.
			DragonNet.HeaderManager.Column emptyColumn = new DragonNet.HeaderManager.Column(String.Empty, 25, 25, true, 1);
			emptyColumn.HiddenInHeader = true;
			mFilesDragon.Columns.Add(emptyColumn);
			mFilesDragon.Columns.Add("PATH_COLUMN", 580, true, 2);
			mFilesDragon.Columns.Add("SUB_DIRECTORIES_COLUMN", 180, true, 3);
			// The path column; DoRename starts editing in this column.
			mFilesDragon.SelectionColumnID = 2;

			// The editors must exist before RootObject is assigned, because
			// RootDragonData.CreateChildData reads them when it builds the group rows.
			mWorkspaceFileGroupEditor = new WorkspaceGroupEditor(this);
			mSequenceFilesGroupEditor = new SequenceFilesGroupEditor(this);
			mDirectoriesGroupEditor = new DirectoriesGroupEditor(this);

			mDragonUtilities = new DragonUtilities(mFilesDragon, null);

			Utilities.LocalizeStrings(this, ResourceString);

			// Assigning the root lets the panel create group rows on demand; ExpandAll then opens
			// every group so the item rows are visible at once.
			mFilesDragon.RootObject = new RootDragonData(this);
			mDragonUtilities.ExpandAll();
			ResizeColumnsToFillControl();			
		}

		public void ResizeColumnsToFillControl()
		{
			// Passes column ID 2, the path column, to the panel's own resize method.
			mFilesDragon.ResizeColumnsToFillControl(2);
		}

		#endregion

		#region Private Static Properties

		/// <summary>
		/// Resource section used for every localized string in this control and its nested classes.
		/// </summary>
		private static string ResourceString
		{
			get { return "ANALYZER_PROJECT_FILES_CONTROL"; }
		}

		#endregion

		#region Private Static Methods

		private static string LocalizeString(string text)
		{
			return Utilities.LocalizeString(text, ResourceString);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Stores the project and refreshes. Null is accepted: EnableControls then disables the
		/// control, and the editors report Count 0.
		/// </summary>
		public void SetProject(Project project)
		{
			mProject = project;
			RefreshViews();
		}

		#endregion

		#region Public Properties

		public bool ReadOnly
		{
			get
			{
				return mReadOnly;
			}
			set
			{
				// Changing the flag updates the panel's read-only state right away instead of
				// waiting for the next refresh.
				mReadOnly = value;
				EnableControls();
			}
		}

		#endregion

		/// <summary>
		/// False when there is no project or an analysis is running. It gates dragging, deleting
		/// and renaming, and it makes the panel read-only.
		/// </summary>
		public bool ProjectIsEditable
		{
			get { return mProject != null && !mProject.AnalysisStatus.IsAnalyzing; }
		}

		#region Public Methods

		public void RefreshViews()
		{
			RefreshDragon();
			EnableControls();
		}

		/// <summary>
		/// The panel becomes read-only if either the project can't be edited or ReadOnly was set;
		/// the control stays enabled whenever a project exists.
		/// </summary>
		public void EnableControls()
		{
			Enabled = mProject != null;
			mFilesDragon.ReadOnly = !ProjectIsEditable || ReadOnly;
		}
		#endregion

		#region Private Methods

		private void RefreshDragon()
		{
			mDragonUtilities.RefreshDragon();
		}

		private void RefreshDragonAndSelectRow(int row)
		{
			mDragonUtilities.RefreshDragonAndSelectRow(row);
		}

		private void RefreshDragonAndSelectRows(ICollection<int> rows)
		{
			mDragonUtilities.RefreshDragonAndSelectRows(rows);
		}

		/// <summary>
		/// Dereferences mProject, so it needs a project to be set. The flag is set before the event
		/// is raised, so handlers already see IsModified as true.
		/// </summary>
		private void OnModified()
		{
			mProject.IsModified = true;
			if (Modified != null)
				Modified(this, EventArgs.Empty);
		}

		/// <summary>
		/// Returns true when the edit may go ahead. Cancel starts out false, so with no handlers
		/// attached every edit proceeds.
		/// </summary>
		private bool RaiseBeginEditEvent()
		{
			CancelEventArgs ea = new CancelEventArgs(false);
			OnBeginEdit(ea);
			return !ea.Cancel;
		}

		private void OnBeginEdit(CancelEventArgs e)
		{
			if (BeginEdit != null)
				BeginEdit(this, e);
		}

		#endregion

		#region Root Drag & Drop Related

		public bool IsDragging()
		{
			return mCurrentDragDropData != null;
		}

		/// <summary>
		/// Checks whether this row object is one of those captured when the drag started;
		/// QueryDragEffect uses it to refuse a drop onto a row that is itself being dragged.
		/// </summary>
		private bool IsDraggingRow(FileOrDirectoryDragonRowData rowData)
		{
			DragonDragDropData ddData = mCurrentDragDropData;
			return ddData != null && ddData.DraggedRows.Contains(rowData);
		}

		private bool CanDrag
		{
			get
			{
				// Only the first selected row is checked: it must be a file or directory item row,
				// not the blank insertion row.
				FileOrDirectoryDragonRowData rowData = mFilesDragon.FirstSelectedItem as FileOrDirectoryDragonRowData;
				return ProjectIsEditable && rowData != null && !rowData.IsInsertionLine;
			}
		}

		/// <summary>
		/// DoDragDrop blocks until the drag ends, and any drop is handled inside that call. The
		/// payload is an empty string; the real data is the captured row list in
		/// mCurrentDragDropData, which is cleared once the drag finishes.
		/// </summary>
		private void mDragon_ItemDrag(object sender, ItemDragEventArgs e)
		{
			if (e.Button == MouseButtons.Left && CanDrag)
			{
				mCurrentDragDropData = new DragonDragDropData(mFilesDragon);
				mFilesDragon.DoDragDrop("", DragDropEffects.Move);
				mCurrentDragDropData = null;
			}
		}

		/// <summary>
		/// Moves the dragged items by inserting copies at the drop location first and deleting the
		/// originals afterwards. Example: a group holds A, B, C, D and B (index 1) is dropped on D
		/// (index 3). Inserting at 3 gives A, B, C, B, D. B's old index 1 is below 3, so index 1 is
		/// deleted, leaving A, C, B, D. In the other direction, C dropped on A inserts at 0, giving
		/// C, A, B, C, D; the old index 2 shifts by one to 3, leaving C, A, B, D.
		/// </summary>
		private void mDragon_DragDrop(object sender, DragEventArgs e)
		{
			if (RaiseBeginEditEvent())
			{
				DragonDragDropData ddData = mCurrentDragDropData;
				// Drag coordinates are in screen space and must be converted to client coordinates
				// before the panel can map them to a row.
				Point localPoint = mFilesDragon.PointToClient(new Point(e.X, e.Y));
				int dropRow = mFilesDragon.GetRowFromPoint(localPoint);
				int insertionIndex;
				IProjectFileGroupEditor groupEditor = GetDropLocation(dropRow, out insertionIndex);

				// Insert the items.
				List<PathListItem> items = new List<PathListItem>();
				foreach (FileOrDirectoryDragonRowData rowData in ddData.DraggedRows)
				{
					items.Add(rowData.PathListItem);
				}
				// An editor may accept fewer items than it was given. The workspace editor ignores
				// any list that doesn't have exactly one item, so dropping two sequence files on
				// an empty workspace group leaves Count at 0. When the count doesn't match, the
				// method returns before deleting anything, so the original items stay in place.
				int countBeforeInsert = groupEditor.Count;
				groupEditor.InsertItems(insertionIndex, items);
				if (groupEditor.Count != countBeforeInsert + items.Count)
					return;

				// Delete the original items. This must be done in reverse order so we index correctly in case we move items
				// around in the same group.
				int focusRow = dropRow;
				// Dragged rows are in ascending row order, so deleting from the last one back
				// keeps the captured indices of the earlier rows valid.
				for (int i = ddData.DraggedRows.Count - 1; i >= 0; i--)
				{
					FileOrDirectoryDragonRowData rowData = ddData.DraggedRows[i];
					IProjectFileGroupEditor removeFromGroupEditor = rowData.GroupEditor;
					int removeIndex = rowData.GetIndex();
					// Index adjustment is needed only when source and target are the same group.
					// An item at or after the insertion point has moved down by the number of
					// inserted items. An item before it makes the inserted block start one row
					// higher once it is removed.
					if (removeFromGroupEditor == groupEditor)
					{
						if (removeIndex >= insertionIndex)
							removeIndex += ddData.DraggedRows.Count; // Shift by the size of the insertion.
						else // Same group, but dropping on above it, so the index shifted down.
							--focusRow;
					}
					removeFromGroupEditor.DeleteItem(removeIndex);
				}

				// Selects a contiguous block the size of the drag, starting at the adjusted drop
				// row, which is where the moved items now sit.
				List<int> refocusRows = new List<int>();
				for (int i = focusRow; i < focusRow + ddData.DraggedRows.Count; ++i)
				{
					refocusRows.Add(i);
				}
				RefreshDragonAndSelectRows(refocusRows);

				OnModified();
			}
		}

		/// <summary>
		/// A group header drops at index 0 of that group. An item row drops at its own index, so
		/// the new items go above it, which matches kInsertAbove. Any other row, such as an option
		/// row, yields a null editor and index 0.
		/// </summary>
		private IProjectFileGroupEditor GetDropLocation(int dropRow, out int insertionIndex)
		{
			IProjectFileGroupEditor groupEditor = null;
			insertionIndex = 0;

			DragonRowData dropRow_ = mFilesDragon.GetRowData(dropRow) as DragonRowData;
			if (dropRow_ is GroupDragonRowData) // Dropped on a group header
			{
				groupEditor = dropRow_.GroupRowData.GroupEditor;
				insertionIndex = 0;
			}
			else if (dropRow_ is FileOrDirectoryDragonRowData) // Dropped into a file group
			{
				groupEditor = dropRow_.GroupRowData.GroupEditor;
				insertionIndex = dropRow_.GetIndex();
			}

			return groupEditor;
		}

		#endregion

		#region Row Event Handling

		private void mDragon_DoubleClick(object sender, EventArgs e)
		{
			// Opens the browse dialog for the first selected file or directory row; a double-click
			// on a header or option row does nothing.
			FileOrDirectoryDragonRowData rowData = mFilesDragon.FirstSelectedItem as FileOrDirectoryDragonRowData;
			if (rowData != null)
				rowData.BrowseForFileOrDirectory();
		}

		private void mDragon_KeyDown(object sender, KeyEventArgs e)
		{
			// Only a bare Delete key is handled. Marking it handled keeps the panel from also
			// processing the key.
			if (e.KeyCode == Keys.Delete && e.Modifiers == 0)
			{
				DoDeleteKey();
				e.Handled = true;
			}
		}

		private void DoDeleteKey()
		{
			if (CanDelete())
				DoDelete();
		}

		/// <summary>
		/// When all selected rows are option rows, the selection is left alone. Otherwise header,
		/// option, options-group and insertion-line rows are unhighlighted, so only real item rows
		/// remain selected.
		/// </summary>
		private void mDragon_SelectedRowChanging(object sender, SelectionChangedEventArgs e)
		{
			//If multiple rows are selected, verify that all of them are set to be project options or seq files
			//Otherwise, deselect all project option rows / group rows, as selecting only these rows and deleting them
			//could be unexpected behavior.  (After deselecting these rows, the active row may become unselected - 
			//and if only file rows are selected and the delete key is pressed, then this will also delete their
			//group row.
			if(mFilesDragon.SelectedRows.MultipleRowsSelected)
			{
				// Row indexes in ascending order.
				IList<int> rowArray = mFilesDragon.SelectedRows.CreateOrderedIndexList();
				bool selectedRowsArePermissible = true;
				foreach (int row in rowArray)
				{
					if (!(mFilesDragon.GetRowData(row) is ProjectOptionDragonRowData))
					{
						selectedRowsArePermissible = false;
						break;
					}
				}

				if(!selectedRowsArePermissible)
				{
					foreach(int row in rowArray)
					{
						DragonRowData rowData = mFilesDragon.GetRowData(row) as DragonRowData;
						FileOrDirectoryDragonRowData seqFileRow = rowData as FileOrDirectoryDragonRowData;
						if (rowData is GroupDragonRowData || rowData is ProjectOptionDragonRowData || 
							(seqFileRow != null && seqFileRow.IsInsertionLine) || rowData is OptionsGroupDragonRowData)
						{
							mFilesDragon.SelectedRows.SetRowHilite(row, false, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// The Return key has no action here.
		/// </summary>
		private void mDragon_ReturnKeyPressed(object sender, ReturnKeyEventArgs e)
		{

		}
		#endregion

		#region TSUtils.IEditSupport Implementation

		/// <summary>
		/// Clipboard commands and select-all are reported as unavailable, and their Do methods do
		/// nothing; only delete and rename are supported.
		/// </summary>
		public bool CanSelectAll()
		{
			return false;
		}

		public bool CanCut()
		{
			return false;
		}

		public bool CanCopy()
		{
			return false;
		}

		public bool CanPaste()
		{
			return false;
		}

		public void DoCut()
		{
		}

		public void DoCopy()
		{
		}

		public void DoPaste()
		{

		}

		public void DoSelectAll()
		{

		}

		/// <summary>
		/// Every selected row must allow deletion. Only item rows other than the insertion line do,
		/// so any selected header or option row blocks the whole delete.
		/// </summary>
		public bool CanDelete()
		{
			bool canDelete = ProjectIsEditable && mFilesDragon.SelectedRows.IsAnyRowSelected;
			if (canDelete)
			{
				foreach (int row in mFilesDragon.SelectedRows)
				{
					DragonRowData rowData = mFilesDragon.GetRowData(row) as DragonRowData;
					if (!rowData.CanDelete)
					{
						canDelete = false;
						break;
					}
				}
			}
			return canDelete;
		}

		public bool CanRename()
		{
			// Needs exactly one selected row. Among the row types only item rows, including the
			// insertion line, return true for CanRename.
			bool canRename = ProjectIsEditable && mFilesDragon.SelectedRows.Count == 1;
			if (canRename)
				canRename = (mFilesDragon.FirstSelectedItem as DragonRowData).CanRename;
			return canRename;
		}

		/// <summary>
		/// Collapses the selection to the row holding the focus cell and starts in-place editing of
		/// its path column.
		/// </summary>
		public void DoRename()
		{            
			mFilesDragon.SelectedRows.Clear();
			mFilesDragon.SelectedRows.SetRowHilite(mFilesDragon.FocusCellRow, true, false);
			mFilesDragon.StartEditing(mFilesDragon.FocusCellRow, mFilesDragon.SelectionColumnID);            
		}

		/// <summary>
		/// Deletes selected item rows from the bottom up so that removing one row doesn't shift the
		/// group indexes of rows above it that have not been deleted yet. Rows that aren't item
		/// rows are skipped.
		/// </summary>
		public void DoDelete()
		{
			if (RaiseBeginEditEvent())
			{
				bool changesMade = false;
				IList<int> rows = mFilesDragon.SelectedRows.CreateOrderedIndexList();
				for (int i = rows.Count - 1; i >= 0; i--)
				{
					int row = rows[i];
					FileOrDirectoryDragonRowData rowData = mFilesDragon.GetRowData(row) as FileOrDirectoryDragonRowData;
					if (rowData != null)
					{
						rowData.DeleteItem();
						changesMade = true;
					}
				}

				// Refresh & re-select the old focus row (or the row above it).
				FileOrDirectoryDragonRowData focusRowData = mFilesDragon.FirstSelectedItem as FileOrDirectoryDragonRowData;
				IProjectFileGroupEditor groupEditor = focusRowData.GroupEditor;
				int focusRow = mFilesDragon.SelectedRows.FirstSelectedRow;
				if (focusRowData.GetIndex() == groupEditor.Count && groupEditor.Count > 0)
					--focusRow;
				RefreshDragonAndSelectRow(focusRow);
				// OnModified runs only if at least one item row was actually deleted.
				if (changesMade)
					OnModified();
			}
		}

		#endregion

		#region TSUtils.IHelpSupport Implementation
		public string HelpFilePath
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Returns one of two fixed help IDs, chosen by Utilities.IsStandaloneApp.
		/// </summary>
		public int HelpID
		{
			get
			{
				if (!Utilities.IsStandaloneApp)
					return 9502;
				else
					return 9520;
			}
		}
		#endregion

		#region Drag and Drop Classes

		// The drag/drop controller
		private class DragonDragDropData
		{
			/// <summary>
			/// Filled in ascending row order from the selection at drag start; mDragon_DragDrop
			/// depends on this order when it deletes the originals in reverse.
			/// </summary>
			private IList<FileOrDirectoryDragonRowData> mDraggedRows = new List<FileOrDirectoryDragonRowData>();

			public DragonDragDropData(WndPropertyPanel dragon)
			{
				foreach (int i in dragon.SelectedRows.CreateOrderedIndexList())
				{
					mDraggedRows.Add(dragon.GetRowData(i) as FileOrDirectoryDragonRowData);
				}
			}

			public IList<FileOrDirectoryDragonRowData> DraggedRows
			{
				get { return mDraggedRows; }
			}
		}
		#endregion

		#region Private Enums
		
		/// <summary>
		/// Column IDs assigned in Initialize. Enabled is the checkbox column used by option rows,
		/// Path is the selection column, and AnalyzeSubDirectories applies only to directory items.
		/// </summary>
		private static class FilesDragonColumn
		{
			public const int Enabled = 1;
			public const int Path = 2;
			public const int AnalyzeSubDirectories = 3;
		}

		#endregion

		#region Private Data (Dragon) Classes

		// The root of our set of data/nodes.
		private class RootDragonData : Data
		{
			/// <summary>
			/// Gives the group rows access to the parent's editors and project.
			/// </summary>
			private ProjectFilesControl mParentControl;

			// The ParentControl's SetProject method must be called before we can create children.
			public RootDragonData(ProjectFilesControl parentControl)
			{
				mParentControl = parentControl;
			}

			public ProjectFilesControl ParentControl
			{
				get
				{
					return mParentControl;
				}
			}

			public override int GetNumChildren()
			{
				// The children are, in order, the workspace, sequence files and directories
				// groups, followed by the group of other TestStand files.
				return 4; // The number of groups; the options and paths are within the groups.
			}

			public override void MessageItem(ref TIWMsg msg)
			{
			}

			public override Data CreateChildData(int num)
			{
				switch (num)
				{
					case 0: return new GroupDragonRowData(ParentControl, ParentControl.mWorkspaceFileGroupEditor);
					case 1: return new GroupDragonRowData(ParentControl, ParentControl.mSequenceFilesGroupEditor);
					case 2: return new GroupDragonRowData(ParentControl, ParentControl.mDirectoriesGroupEditor);
					case 3: return new TestStandFilesGroupDragonRowData(ParentControl);
					default: return null;
				}
			}

			public override PEChildCreatePolicy GetChildCreationPolicy()
			{
				// Children are created only when the panel asks for them.
				return PEChildCreatePolicy.CC_POLICY_ONDEMAND;
			}
		}

		// Base class for all our tree data nodes.
		private abstract class DragonRowData : Data
		{
			// The TS objects we get our data from.
			private Project mProject;
			/// <summary>
			/// The project is captured when the row is created, so rows built before a later
			/// SetProject call keep the earlier project.
			/// </summary>
			private ProjectFilesControl mParentControl;

			protected DragonRowData(ProjectFilesControl parentControl)
			{
				mProject = parentControl.mProject;
				mParentControl = parentControl;
			}

			/// <summary>
			/// Walks up the parent chain and returns this row itself when it is a group header.
			/// Options groups are not GroupDragonRowData, so option rows get null here.
			/// </summary>
			public GroupDragonRowData GroupRowData
			{
				get
				{
					Data parent = this;
					GroupDragonRowData groupRowData = parent as GroupDragonRowData;
					while (parent != null && groupRowData == null)
					{
						parent = parent.GetParentData();
						groupRowData = parent as GroupDragonRowData;
					}
					return groupRowData;
				}
			}

			protected Project Project
			{
				get
				{
					return mProject;
				}
			}			

			protected ProjectFilesControl ParentControl
			{
				get
				{
					return mParentControl;
				}
			}

			public abstract bool CanDelete { get; }
			public abstract bool CanRename { get; }

		}
		#endregion

		#region Support Classes

		// A path plus whether or not it and all its subdirectories should be analyzed. Analyze SubDirectories is
		// always false for files.
		[Serializable]
		private class PathListItem
		{
			/// <summary>
			/// Carries one item between editors during drag and drop and for new entries; it holds
			/// values only, not a link to any project collection.
			/// </summary>
			private string mPath;
			private bool mAnalyzeSubDirectories;

			/// <summary>
			/// Used for paths that are typed in or browsed; subdirectory analysis starts out off.
			/// </summary>
			public PathListItem(string path)
			{
				mPath = path;
				mAnalyzeSubDirectories = false;
			}

			public PathListItem(string path, bool analyzeSubDirectories)
			{
				mPath = path;
				mAnalyzeSubDirectories = analyzeSubDirectories;
			}

			public string Path
			{
				get { return mPath; }
			}

			public bool AnalyzeSubDirectories
			{
				get { return mAnalyzeSubDirectories; }
			}
		}

		/// <summary>
		/// Index-based access to one group's items. Rows treat index Count as the blank insertion
		/// line, which is not stored in the project.
		/// </summary>
		private interface IProjectFileGroupEditor
		{
			void SetPath(int index, string path);
			string GetPath(int index);
			void SetAnalyzeSubDirectories(int index, bool analyzeSubDirectories);
			bool GetAnalyzeSubDirectories(int index);

			bool ContainsDirectories { get; }
			bool CanAddItems { get; }

			void InsertItems(int index, IList<PathListItem> items);
			void DeleteItem(int index);
			int Count { get; }

			string BrowseButtonTooltip { get; }
			string BrowseDialogTitle { get; }
			Utilities.FileDialogOptions FileDialogOptions { get; }
			string GroupText { get; }

			bool ValidatePath(string path, out string errorMessage);
		}

		#endregion

		#region Private Dragon Data Classes

		// Header for different types of files
		private class GroupDragonRowData : DragonRowData
		{
			private IProjectFileGroupEditor mGroupEditor;

			public GroupDragonRowData(ProjectFilesControl parentControl, IProjectFileGroupEditor groupEditor)
				: base(parentControl)
			{
				mGroupEditor = groupEditor;
			}

			public IProjectFileGroupEditor GroupEditor
			{
				get
				{
					return mGroupEditor;
				}
			}

			public override bool CanDelete { get { return false; } }

			public override bool CanRename { get { return false; } }

			/// <summary>
			/// Adds one blank insertion row when the group accepts new items. Example: a workspace
			/// group with a workspace set has Count 1 and CanAddItems false, so it shows 1 child.
			/// With no workspace, Count is 0 and CanAddItems is true, so it shows 1 child, the
			/// insertion line.
			/// </summary>
			public override int GetNumChildren()
			{
				int numExistingValues = mGroupEditor.Count;
				if (!mGroupEditor.CanAddItems)
					return numExistingValues;

				return numExistingValues + 1; // Plus one for the blank row we want to show.
			}

			/// <summary>
			/// The child number is also the item's index in the editor; number Count is the
			/// insertion line.
			/// </summary>
			public override Data CreateChildData(int num)
			{
				return new FileOrDirectoryDragonRowData(ParentControl, num);
			}

			public override void MessageItem(ref TIWMsg msg)
			{
				TextInputWindow.GetSink().Message(ref msg);
			}

			public override string GetStringValue(TIWValueArgs args)
			{
				return mGroupEditor.GroupText;
			}

			#region Row Customization

			public override RowOptionFlags RowOptions
			{
				get
				{
					// A header row spans every column, and its text width sets the column width.
					return RowOptionFlags.SpanAllColumns | RowOptionFlags.UseTextWidthAsColumnWidth;
				}
			}

			public override void GetTextAttributes(TIWTextAttributes textAttr)
			{
				textAttr.fStyle = FontStyle.Bold;
			}

			#endregion

			public override PEChildCreatePolicy GetChildCreationPolicy()
			{
				return PEChildCreatePolicy.CC_POLICY_ONDEMAND;
			}

			#region Drag and Drop

			public override void QueryDragEffect(DragEventArgs drgEvent)
			{
				// A header accepts a drop only when CanDrop holds; otherwise the drop cursor shows
				// that dropping is not allowed.
				drgEvent.Effect = CanDrop ? DragDropEffects.Move : DragDropEffects.None;
			}

			public override InsertionType GetInsertionPolicy(InsertionAttributes insertAttr)
			{
				// A collapsed header inserts at its own position, so new children don't end up
				// hidden; an expanded header inserts below itself.
				if (!IsExpanded()) // When an item is collapsed, newly added children are not visible, this forces it to be visible
					return InsertionType.kInsertAt;
				return InsertionType.kInsertBelow;
			}

			public bool CanDrop
			{
				get
				{
					// Only drags that started in this control qualify, and the group must accept
					// more items or be empty.
					return ParentControl.IsDragging() && (mGroupEditor.CanAddItems || mGroupEditor.Count == 0);
				}
			}
			#endregion
		}

		// A particular path tree node
		private class FileOrDirectoryDragonRowData : DragonRowData
		{
		   
			/// <summary>
			/// The item's index in its group editor, fixed when the row is created; it equals Count
			/// for the insertion line.
			/// </summary>
			private int mIndex;

			public FileOrDirectoryDragonRowData(ProjectFilesControl parentControl, int index)
				: base(parentControl)
			{
				mIndex = index;
			}

			// None of the collection-y properties (e.g. CanAddRemove, CheckColumnsAre) are set here. Instead, we use
			// the IProjectFileGroupEditor pseudo-interface to manipulate the List for the current group.
			public IProjectFileGroupEditor GroupEditor
			{
				get { return GroupRowData.GroupEditor; }
			}

			public override bool CanRename { get { return true; } }

			// True if this represents the blank line that the user uses to add a new item
			public bool IsInsertionLine
			{
				get { return mIndex == GroupEditor.Count; }
			}

			private bool IsDirectory
			{
				get { return GroupEditor.ContainsDirectories; }
			}

			public override bool CanDelete
			{
				get { return !IsInsertionLine; }
			}

			public PathListItem PathListItem
			{
				// A snapshot of the current path and subdirectory flag, used to copy the item
				// during drag and drop.
				get { return new PathListItem(Path, AnalyzeSubDirectories); }
			}

			public string Path
			{
				get
				{
					return GroupEditor.GetPath(mIndex);
				}
				// Writes through the editor and marks the project modified. It does not raise
				// BeginEdit; callers do that first.
				set
				{
					GroupEditor.SetPath(mIndex, value);
					ParentControl.OnModified();
				}
			}

			public bool AnalyzeSubDirectories
			{
				get
				{
					return GroupEditor.GetAnalyzeSubDirectories(mIndex);
				}
				set
				{
					GroupEditor.SetAnalyzeSubDirectories(mIndex, value);
					ParentControl.OnModified();
				}
			}

			/// <summary>
			/// Removes the item from the project only; the caller refreshes the panel and calls
			/// OnModified.
			/// </summary>
			public void DeleteItem()
			{
				GroupEditor.DeleteItem(mIndex);
			}

			public override int GetNumChildren()
			{
				return 0;
			}

			public override Data CreateChildData(int num)
			{
				return null;
			}

			/// <summary>
			/// The path column always uses the variable text sink. The subdirectory checkbox only
			/// gets messages on real directory items, never on file rows or the insertion line.
			/// </summary>
			public override void MessageItem(ref TIWMsg msg)
			{
				switch (msg.ColumnID)
				{
					case FilesDragonColumn.Path:					
						VariableTextInputWindow.GetSink().Message(ref msg, new TIWElementArgs((short)0, (short)1, (short)1));
						break;

					case FilesDragonColumn.AnalyzeSubDirectories:
						if (IsDirectory && !IsInsertionLine)
							CheckBoxInputWindow.GetSink().Message(ref msg);
						break;
				}
			}

			#region Value and Border Customization

			/// <summary>
			/// The path column gets a text box with autocomplete, limited to directories for the
			/// directories group and to any file system entry otherwise. The subdirectory column
			/// gets a checkbox only where MessageItem routes to one.
			/// </summary>
			public override InputWindow CreateInputWindow(TIWCreate createStruct)
			{
				InputWindow iw = null;

				switch ((int)createStruct.ColumnID)
				{
					case FilesDragonColumn.Path:
						iw = new VariableTextInputWindow(createStruct, new TIWEditorArgs(true, false), new TIWElementArgs((short)0, (short)1, (short)1), VariableTextInputWindow.TextItemType.TextBox);
						TextBox tb = iw.ActiveControl as TextBox;
                        tb.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                        tb.AutoCompleteSource = (IsDirectory ? AutoCompleteSource.FileSystemDirectories : AutoCompleteSource.FileSystem);
                        break;

					case FilesDragonColumn.AnalyzeSubDirectories:
						if (IsDirectory && !IsInsertionLine)
							iw = new CheckBoxInputWindow(createStruct);
						break;
				}

				return iw;
			}

			/// <summary>
			/// In the path column this returns the browse button tooltip, the placeholder text on
			/// the insertion line, or the path itself. On hover, an invalid path is replaced by the
			/// validation error, which is shown at the cursor.
			/// </summary>
			public override string GetStringValue(TIWValueArgs args)
			{
				string strValue = string.Empty;

				switch (args.ColumnID)
				{
					case FilesDragonColumn.Path:
						if (args.ControlID == ElementId.kDgnButtonBase)
						{
							strValue = GroupEditor.BrowseButtonTooltip;
							args.ValueContext |= ValueContext.ToolTipValue_ShowAtCursor;
						}
						else if (IsInsertionLine)
						{
							// The placeholder appears only for rendering and tooltips; any other
							// context on the insertion line gets an empty string.
							if (args.ValueContext == ValueContext.RenderValue || args.ValueContext == ValueContext.ToolTipValue)
								strValue = ProjectFilesControl.LocalizeString("ENTER_PATH");
						}
						else
						{
							string errorMessage;
							if (args.ValueContext == ValueContext.ToolTipValue && !GroupEditor.ValidatePath(Path, out errorMessage))
							{
								strValue = errorMessage;
								args.ValueContext = ValueContext.ToolTipValue_ShowAtCursor;
							}
							else
								strValue = Path;
						}

						break;

					case FilesDragonColumn.AnalyzeSubDirectories:
						// Only the tooltip text comes from here; the checkbox state comes from
						// GetNumericValue.
						strValue = LocalizeString("ANALYZE_SUB_DIRECTORIES_TOOLTIP");
						args.ValueContext |= ValueContext.ToolTipValue_ShowAtCursor;
						break;
				}

				return strValue;
			}

			/// <summary>
			/// Returns false when BeginEdit is canceled, and the text is then ignored. Input is
			/// trimmed; blank input on the insertion line adds nothing. Example: typing on the
			/// insertion line at row 5 inserts the new item at row 5 and moves the blank line to
			/// row 6, which is then selected for the next entry.
			/// </summary>
			public override bool SetStringValue(TIWValueArgs args, string str)
			{
				bool exit = ParentControl.RaiseBeginEditEvent();
				if (exit)
				{
					string trimmedStr = str.Trim();
					if (IsInsertionLine)
					{
						if (trimmedStr.Length > 0)
						{
							List<PathListItem> items = new List<PathListItem>();
							items.Add(new PathListItem(trimmedStr));
							GroupEditor.InsertItems(mIndex, items);

							int insertionLine = GetRow() + 1; // +1 because it's still the row below the inserted data.

							ParentControl.RefreshDragonAndSelectRow(insertionLine);
							ParentControl.OnModified();
							return exit;
						}
					}
					else
						Path = trimmedStr;
				}
				return exit;
			}

			public override long GetNumericValue(TIWValueArgs args)
			{
				// The checkbox value is 1 or 0. File groups always report false.
				return AnalyzeSubDirectories ? 1 : 0;
			}

			public override bool SetNumericValue(TIWValueArgs args, long dwValue)
			{
				// Only the exact value 1 counts as checked; any other value turns subdirectory
				// analysis off.
				bool exit = ParentControl.RaiseBeginEditEvent();
				if (exit)
					AnalyzeSubDirectories = dwValue == 1L;
				return exit;
			}

			public override void GetTextAttributes(TIWTextAttributes textAttr)
			{
				// The placeholder text on the insertion line is italic. Item paths that fail the
				// group's validation are drawn in red.
				if (IsInsertionLine && textAttr.ColumnID == FilesDragonColumn.Path && textAttr.ControlID == ElementId.kDgnItem0)
					textAttr.fStyle = FontStyle.Italic;
				else
				{
					string errorMessage;
					if (!IsInsertionLine && !GroupEditor.ValidatePath(Path, out errorMessage))
						textAttr.color = Color.Red;
				}
			}

			public override void GetImages(TIWImageArgs args)
			{
				// Only the browse button element gets an icon.
				if (args.ControlID == ElementId.kDgnButtonBase)
					Utilities.SetImageArgs(args, @"NI_Analyzer\FileBrowse.ico");
			}

			public override bool GetEnabled(TIWEnabledAttributes args)
			{
				// Prevent the client area element (IDs 20 - 29) from being clicked on
				bool enabled = true;
				if (20 <= (int)args.ControlID && (int)args.ControlID <= 29)
					enabled = !ParentControl.mFilesDragon.ReadOnly;

				return enabled;
			}

			#endregion

			public override void InputWindowEvent(TIWEvent iwEvent)
			{
				// A browse button click in the path column (ID 2) opens the same dialog as a
				// double-click.
				if (iwEvent.Event == EventType.ButtonClick && iwEvent.ColumnID == 2 && iwEvent.ControlID == ElementId.kDgnButtonBase)
				{
					BrowseForFileOrDirectory();
				}
			}

			#region Drag & Drop

			public override void QueryDragEffect(DragEventArgs drgEvent)
			{
				// Refuses a drop onto any row that is part of the current drag, and onto rows
				// whose group can't accept the items.
				bool canDrag = GroupRowData.CanDrop && !ParentControl.IsDraggingRow(this);
				drgEvent.Effect = canDrag ? DragDropEffects.Move : DragDropEffects.None;
			}

			public override InsertionType GetInsertionPolicy(InsertionAttributes insertAttr)
			{
				// Dropped items go above this row, which matches GetDropLocation inserting at this
				// row's index.
				return InsertionType.kInsertAbove;
			}

			#endregion

			/// <summary>
			/// Multi-select is offered for file groups that can accept more items. On an existing
			/// row, the first chosen path replaces this item and the rest are inserted at the same
			/// index, above it. Example: choosing X, Y, Z on item 2 sets item 2 to X, then inserts
			/// Y and Z at 2, giving Y, Z, X. The three rows starting at this row are then selected.
			/// On the insertion line, every chosen path is appended.
			/// </summary>
			public void BrowseForFileOrDirectory()
			{
				bool exit = ParentControl.RaiseBeginEditEvent();
				if (exit)
				{
					bool multiSelect = !IsDirectory && GroupEditor.CanAddItems;

					string path = IsInsertionLine ? string.Empty : Path;
					List<string> paths = null;
					bool ok;
					if (multiSelect)
						ok = Utilities.DisplayFileDialog(GroupEditor.BrowseDialogTitle, GroupEditor.FileDialogOptions | Utilities.FileDialogOptions.MultiSelect, path, out paths);
					else
					{
						// The current path is passed in so the dialog can start from it, and on
						// success it is replaced with the chosen path.
						ok = Utilities.DisplayFileDialog(GroupEditor.BrowseDialogTitle, GroupEditor.FileDialogOptions, ref path);
						if (ok)
						{
							paths = new List<string>();
							paths.Add(path);
						}
					}

					if (ok)
					{
						List<PathListItem> items = new List<PathListItem>();
						foreach (string pathToAdd in paths)
						{
							items.Add(new PathListItem(pathToAdd));
						}

						if (!IsInsertionLine)
						{
							// Replace this item first
							Path = items[0].Path;
							items.RemoveAt(0);
						}

						GroupEditor.InsertItems(mIndex, items);

						int insertionLine = GetRow();

						List<int> rowsToSelect = new List<int>();
						int itemsAdded = paths.Count;
						for (int i = insertionLine; i < insertionLine + itemsAdded; ++i)
						{
							rowsToSelect.Add(i);
						}

						ParentControl.RefreshDragonAndSelectRows(rowsToSelect);
						ParentControl.OnModified();
					}
				}
			}
		}

		/// <summary>
		/// Edits the project's directories-to-analyze collection in place, one element per item,
		/// each carrying its own subdirectory flag.
		/// </summary>
		private class DirectoriesGroupEditor : IProjectFileGroupEditor
		{
			private ProjectFilesControl mParentControl;

			public DirectoriesGroupEditor(ProjectFilesControl parentControl)
			{
				mParentControl = parentControl;
			}

			private Project Project
			{
				get { return mParentControl.mProject; }
			}

			#region IProjectFileGroupEditor Members

			public bool GetAnalyzeSubDirectories(int index)
			{
				return Project.DirectoriesToAnalyze[index].AnalyzeSubDirectories;
			}

			public void SetAnalyzeSubDirectories(int index, bool analyzeSubDirectories)
			{
				Project.DirectoriesToAnalyze[index].AnalyzeSubDirectories = analyzeSubDirectories;
			}

			public string GetPath(int index)
			{
				return Project.DirectoriesToAnalyze[index].Path;
			}

			public void SetPath(int index, string path)
			{
				Project.DirectoriesToAnalyze[index].Path = path;
			}

			public bool ContainsDirectories
			{
				get { return true; }
			}

			public bool CanAddItems
			{
				get { return true; }
			}

			/// <summary>
			/// The index is advanced after each insert so the items keep their list order. Example:
			/// inserting P and Q at 1 puts P at 1 and Q at 2.
			/// </summary>
			public void InsertItems(int index, IList<PathListItem> pathList)
			{
				foreach (PathListItem item in pathList)
				{
					DirectoryToAnalyze dir = Utilities.Analyzer.NewDirectoryToAnalyze(item.Path, item.AnalyzeSubDirectories);
					Project.DirectoriesToAnalyze.Insert(index, dir);
					++index;
				}
			}

			public void DeleteItem(int index)
			{
				Project.DirectoriesToAnalyze.Remove(index);
			}

			public int Count
			{
				// With no project the group reports zero items, which leaves only the insertion
				// line.
				get { return Project == null ? 0 : Project.DirectoriesToAnalyze.Count; }
			}

			public string BrowseButtonTooltip
			{
				get { return LocalizeString("BROWSE_FOR_DIRECTORY_TOOLTIP"); }
			}

			public string BrowseDialogTitle
			{
				get { return LocalizeString("SELECT_DIRECTORIES_DIALOG_TITLE"); }
			}

			public Utilities.FileDialogOptions FileDialogOptions
			{
				get { return Utilities.FileDialogOptions.SelectDirectories; }
			}

			public string GroupText
			{
				get { return LocalizeString("DIRECTORIES"); }
			}

			public bool ValidatePath(string path, out string errorMessage)
			{
				// A directory item is valid only if it exists on disk right now, so the check is
				// repeated each time the row is drawn or hovered.
				bool isPathValid = Directory.Exists(path);
				errorMessage = isPathValid ? null : LocalizeString("DIRECTORY_DOES_NOT_EXIST_ERROR");
				return isPathValid;
			}

			#endregion
		}

		/// <summary>
		/// The project exposes the sequence files as an array. Each change copies it to a list,
		/// edits the list and assigns a new array back.
		/// </summary>
		private class SequenceFilesGroupEditor : IProjectFileGroupEditor
		{
			private ProjectFilesControl mParentControl;

			public SequenceFilesGroupEditor(ProjectFilesControl parentControl)
			{
				mParentControl = parentControl;
			}

			private Project Project
			{
				get { return mParentControl.mProject; }
			}

			#region IProjectFileGroupEditor Members

			public void SetPath(int index, string path)
			{
				List<string> filesToAnalyze = Utilities.ArrayToList<string>(Project.FilesToAnalyze);
				filesToAnalyze[index] = path;
				Project.FilesToAnalyze = Utilities.ListToArray<string>(filesToAnalyze);
			}

			public string GetPath(int index)
			{
				return Utilities.ArrayToList<string>(Project.FilesToAnalyze)[index];
			}

			public void SetAnalyzeSubDirectories(int index, bool analyzeSubDirectories)
			{
				// Directory-only operation. Rows in this group never show the subdirectory
				// checkbox, because ContainsDirectories is false. Debug.Fail reports only in debug
				// builds.
				Debug.Fail("this method should never be called");
			}

			public bool GetAnalyzeSubDirectories(int index)
			{
				// Always false, which matches the rule that files never analyze subdirectories.
				return false;
			}

			public bool ContainsDirectories
			{
				get { return false; }
			}

			public bool CanAddItems
			{
				get { return true; }
			}

			public void InsertItems(int index, IList<PathListItem> pathList)
			{
				List<string> filesToAnalyze = Utilities.ArrayToList<string>(Project.FilesToAnalyze);
				foreach (PathListItem item in pathList)
				{
					filesToAnalyze.Insert(index, item.Path);
					++index;
					// The array is reassigned after each inserted item, so the project's value is
					// updated after every single insertion.
					Project.FilesToAnalyze = Utilities.ListToArray<string>(filesToAnalyze);
				}
			}

			public void DeleteItem(int index)
			{
				List<string> filesToAnalyze = Utilities.ArrayToList<string>(Project.FilesToAnalyze);
				filesToAnalyze.RemoveAt(index);
				Project.FilesToAnalyze = Utilities.ListToArray<string>(filesToAnalyze);
			}

			public int Count
			{
				get { return Project == null ? 0 : Project.FilesToAnalyze.Length; }
			}

			public string BrowseButtonTooltip
			{
				get { return LocalizeString("BROWSE_FOR_FILE_TOOLTIP"); }
			}

			public string BrowseDialogTitle
			{
				get { return LocalizeString("SELECT_FILES_DIALOG_TITLE"); }
			}

			public Utilities.FileDialogOptions FileDialogOptions
			{
				get { return Utilities.FileDialogOptions.SelectSequenceFiles; }
			}

			public string GroupText
			{
				get { return LocalizeString("SEQUENCE_FILES"); }
			}

			public bool ValidatePath(string path, out string errorMessage)
			{
				// Paths with invalid characters are rejected before File.Exists is called.
				bool isPathValid = !TSPath.HasInvalidPathChars(path);
				if (isPathValid)
					isPathValid = File.Exists(path);
				errorMessage = isPathValid ? null : LocalizeString("FILE_DOES_NOT_EXIST_ERROR");
				return isPathValid;
			}

			#endregion
		}

		/// <summary>
		/// Treats the single workspace path as a group of zero or one item. The index arguments are
		/// ignored, and an empty or null path means no workspace.
		/// </summary>
		private class WorkspaceGroupEditor : IProjectFileGroupEditor
		{
			private ProjectFilesControl mParentControl;

			public WorkspaceGroupEditor(ProjectFilesControl parentControl)
			{
				mParentControl = parentControl;
			}

			private Project Project
			{
				get { return mParentControl.mProject; }
			}

			private bool IsWorkspaceSpecified
			{
				get { return Project != null ? Project.WorkspaceFileToAnalyze != null && Project.WorkspaceFileToAnalyze.Length > 0 : false; }
			}

			#region IProjectFileGroupEditor Members

			public void SetPath(int index, string path)
			{
				Project.WorkspaceFileToAnalyze = path;
			}

			public string GetPath(int index)
			{
				return Project.WorkspaceFileToAnalyze;
			}

			public void SetAnalyzeSubDirectories(int index, bool analyzeSubDirectories)
			{
				Debug.Fail("this method should never be called");
			}

			public bool GetAnalyzeSubDirectories(int index)
			{
				return false;
			}

			public bool ContainsDirectories
			{
				get { return false; }
			}

			public bool CanAddItems
			{
				// Once a workspace is set, the group stops accepting items, so its insertion line
				// is hidden and drops onto the group are refused.
				get { return !IsWorkspaceSpecified; }
			}

			public void InsertItems(int index, IList<PathListItem> items)
			{
				// Only a list of exactly one item is applied. Other sizes are silently ignored,
				// and mDragon_DragDrop detects this through the unchanged Count.
				if (items.Count == 1)
					Project.WorkspaceFileToAnalyze = items[0].Path;
			}

			public void DeleteItem(int index)
			{
				// Clearing to an empty string makes Count 0, which brings the insertion line back.
				Project.WorkspaceFileToAnalyze = string.Empty;
			}

			public int Count
			{
				get { return IsWorkspaceSpecified ? 1 : 0; }
			}

			public string BrowseButtonTooltip
			{
				get { return LocalizeString("BROWSE_FOR_WORKSPACE_TOOLTIP"); }
			}

			public string BrowseDialogTitle
			{
				get { return LocalizeString("SELECT_WORKSPACE_DIALOG_TITLE"); }
			}

			public Utilities.FileDialogOptions FileDialogOptions
			{
				get { return Utilities.FileDialogOptions.SelectWorkspaceFiles; }
			}

			public string GroupText
			{
				get { return LocalizeString("WORKSPACE_FILE"); }
			}

			public bool ValidatePath(string path, out string errorMessage)
			{
				// A missing file takes precedence in the error message over a wrong extension; the
				// path is valid only when it exists and has the workspace extension.
				bool fileExists = File.Exists(path);
				bool isWorkspaceFile = TSPath.HasExtension(path, "tsw");
				errorMessage = null;
				if (!fileExists)
					errorMessage = LocalizeString("FILE_DOES_NOT_EXIST_ERROR");
				else if (!isWorkspaceFile)
					errorMessage = LocalizeString("FILE_IS_NOT_WORKSPACE_ERROR");
				return fileExists && isWorkspaceFile;
			}

			#endregion
		}

		// Dragon data object that lets the user modify the global file options.

		private class TestStandFilesGroupDragonRowData : OptionsGroupDragonRowData
		{
			/// <summary>
			/// A fixed options group with five checkbox options under the localized heading key
			/// OTHER_FILES.
			/// </summary>
			public TestStandFilesGroupDragonRowData(ProjectFilesControl parentControl)
				: base(parentControl, new ProjectOption[] {ProjectOption.NITypePalettes, ProjectOption.PublicTypePalettes, ProjectOption.StationGlobalsFile, ProjectOption.TemplatesFile, ProjectOption.UsersFile }, "OTHER_FILES")
			{ }
		}

		/// <summary>
		/// A header row for checkbox options. It is not a GroupDragonRowData, so it has no editor,
		/// accepts no drops, and its children resolve GroupRowData to null.
		/// </summary>
		private class OptionsGroupDragonRowData : DragonRowData
		{
			private string mGroupText;
			private ProjectOption[] mOptionsToEdit;

			protected OptionsGroupDragonRowData(ProjectFilesControl parentControl, ProjectOption[] optionsToEdit, string groupText)
				: base(parentControl)
			{
				mGroupText = groupText;
				mOptionsToEdit = optionsToEdit;
			}

			public override bool CanDelete { get { return false; } }
			public override bool CanRename { get { return false; } }

			public override RowOptionFlags RowOptions
			{
				get
				{
					return RowOptionFlags.SpanAllColumns | RowOptionFlags.UseTextWidthAsColumnWidth;
				}
			}

			public override void GetTextAttributes(TIWTextAttributes textAttr)
			{
				textAttr.fStyle = FontStyle.Bold;
			}

			public override int GetNumChildren()
			{
				return mOptionsToEdit.Length;
			}

			public override Data CreateChildData(int num)
			{
				return new ProjectOptionDragonRowData(ParentControl, mOptionsToEdit[num]);
			}

			public override void MessageItem(ref TIWMsg msg)
			{
				TextInputWindow.GetSink().Message(ref msg);
			}

			public override string GetStringValue(TIWValueArgs args)
			{
				// The heading key is localized each time the row is drawn.
				return ProjectFilesControl.LocalizeString(mGroupText);
			}

			public override PEChildCreatePolicy GetChildCreationPolicy()
			{
				return PEChildCreatePolicy.CC_POLICY_ONDEMAND;
			}
		}

		/// <summary>
		/// An option row: column 1 is a checkbox bound to one Project flag, and column 2 is a
		/// read-only localized label.
		/// </summary>
		private class ProjectOptionDragonRowData : DragonRowData
		{
			private ProjectOption mOtherFileOption;

			public ProjectOptionDragonRowData(ProjectFilesControl parentControl, ProjectOption option)
				: base(parentControl)
			{
				mOtherFileOption = option;
			}

			public override bool CanRename { get { return false; } }
			public override bool CanDelete { get { return false; } }

			public override int GetNumChildren()
			{
				return 0;
			}

			public override Data CreateChildData(int num)
			{
				return null;
			}

			#region Value and Border Customization

			public override string GetStringValue(TIWValueArgs args)
			{
				string strValue = string.Empty;
				// Only the label column (ID 2) maps the option to its resource key; other columns
				// get no key.
				if (args.ColumnID == 2)
				{
					switch (mOtherFileOption)
					{
						case ProjectOption.NITypePalettes:      strValue = "NI_TYPE_PALETTES";      break;
						case ProjectOption.PublicTypePalettes:  strValue = "PUBLIC_TYPE_PALETTES";  break;
						case ProjectOption.StationGlobalsFile:  strValue = "STATION_GLOBALS";       break;
						case ProjectOption.TemplatesFile:       strValue = "TEMPLATES_FILE";        break;
						case ProjectOption.UsersFile:           strValue = "USERS_FILE";            break;
					}
				}
				return ProjectFilesControl.LocalizeString(strValue);
			}

			public override void MessageItem(ref TIWMsg msg)
			{
				switch (msg.ColumnID)
				{
					case 1:
						CheckBoxInputWindow.GetSink().Message(ref msg);
						break;
					case 2:
						TextInputWindow.GetSink().Message(ref msg);
						break;
				}
			}
			public override InputWindow CreateInputWindow(TIWCreate createStruct)
			{
				InputWindow iw = null;

				// Only the checkbox column gets an input window, so the label can't be edited.
				if (createStruct.ColumnID == 1)
					iw = new CheckBoxInputWindow(createStruct);

				return iw;
			}

			public override long GetNumericValue(TIWValueArgs args)
			{
				bool value = false;
				// With no project every option shows as unchecked.
				if (Project != null)
				{
					switch (mOtherFileOption)
					{
						case ProjectOption.NITypePalettes:      value = Project.AnalyzeNITypePalettes;      break;
						case ProjectOption.PublicTypePalettes:  value = Project.AnalyzePublicTypePalettes;  break;
						case ProjectOption.StationGlobalsFile:  value = Project.AnalyzeStationGlobalsFile;  break;
						case ProjectOption.TemplatesFile:       value = Project.AnalyzeTemplatesFile;       break;
						case ProjectOption.UsersFile:           value = Project.AnalyzeUsersFile;           break;
					}
				}
				return value ? 1 : 0;
			}

			public override bool SetNumericValue(TIWValueArgs args, long dwValue)
			{
				// The edit writes to Project directly, so it needs a project to be set; only the
				// value 1 counts as checked.
				bool exit = ParentControl.RaiseBeginEditEvent();
				if (exit)
				{
					bool value = (dwValue == 1L);
					switch (mOtherFileOption)
					{
						case ProjectOption.NITypePalettes:      Project.AnalyzeNITypePalettes       = value; break;
						case ProjectOption.PublicTypePalettes:  Project.AnalyzePublicTypePalettes   = value; break;
						case ProjectOption.StationGlobalsFile:  Project.AnalyzeStationGlobalsFile   = value; break;
						case ProjectOption.TemplatesFile:       Project.AnalyzeTemplatesFile        = value; break;
						case ProjectOption.UsersFile:           Project.AnalyzeUsersFile            = value; break;
					}
					ParentControl.OnModified();
				}
				return exit;
			}

			#endregion
		}

		/// <summary>
		/// The options listed in the other-files group; each maps to one Analyze flag on Project
		/// and to one label key.
		/// </summary>
		private enum ProjectOption
		{
			NITypePalettes,
			PublicTypePalettes,
			StationGlobalsFile,
			TemplatesFile,
			UsersFile
		}
		#endregion
	}
}
