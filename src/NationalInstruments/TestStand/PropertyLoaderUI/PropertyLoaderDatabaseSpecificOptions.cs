using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.SeqEdit4.SeqEditSupport;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
	/// <summary>
	/// Panel for the database specific options of a property loader source.
	/// </summary>
	public class PropertyLoaderDatabaseSpecificOptions : UserControl
	{
		#region Intellisense Declarations

		//Intellisense Strings For SourceDefinition
		public const string SourceLookUpString = "PropertyLoaderSources";
		public const string PluginSpecificOption = "Options.PluginSpecific";
		public const string Filter = "Filter";
		public const string GroupTableName = "GroupTableName";
		public const string PropertyTableName = "PropertyTableName";
		public const string ColumnName = "ColumnName";
		public const string ExpectedValue = "ExpectedValue";
		public const string Format = "Format";
        public const string SourceLocation = "Options.CommonOptions.Source.Location";

        public const string SeqFileColName = "SEQUENCE_FILE_NAME";

        public const string SeqColName = "SEQUENCE_NAME";

        #endregion

        #region Class Data Members

        private NationalInstruments.TestStand.SeqEdit.Support.PropertyArrayPropertyPanelManager mPropertyPanelManager;
        private int mSelectedSource;
        private NI_PropertyLoaderAdvancedConfigurationControl mParentPanel;
        private AddFilterMethodInvoker mAddFilterSpecifier;
        private NationalInstruments.TestStand.SeqEdit.Support.IModifyingMethodSpecifier mRemoveFilterSpecifier;
        private IReadOnlyList<string> mTableNames;
        private List<ComboBoxItem> mComboBoxItems;
        private NationalInstruments.TestStand.Interop.API.PropertyObject mFilterObj;
        public string mPluginSpecificLookupString;

        public string mColumnName;

        #endregion

        #region Designer Members

        private System.ComponentModel.IContainer components;
        private NationalInstruments.TestStand.SeqEdit.Support.TSSplitContainer mSplitContainer;
        private NationalInstruments.TestStand.SeqEdit.Support.TSPanel mTableNamePanel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSPanel mFilterPanel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mFilterLabel;
        private NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlWithAssociatedDeleteButton mPropertyPanelControl;
        private NationalInstruments.TestStand.SeqEdit.Support.TSGroupBox mTableNameGroupBox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mGroupTableLabel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mPropertiesTableLabel;
        private NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton mRemoveFilterButton;
        private NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton mAddFilterButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSComboBox mGroupTableCombobox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSComboBox mPropertyTableCombobox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider mFilterErrorProvider;
        private System.Windows.Forms.ErrorProvider mGroupTableErrorProvider;
        private System.Windows.Forms.ErrorProvider mPropertyTableErrorProvider;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mValidateButton;

        #endregion

        #region Custom Codegen, Constructors, And Overridden Methods

        /// <summary>
        /// This index belongs to this panel instance. FetchTableName sets it before the
        /// fetch starts, so a fetch reads only this panel's source.
        /// </summary>
        private int CurrentlySelectedSourceIndex;

        string mPreviousConnectionString = "";

        private System.ComponentModel.BackgroundWorker mWorker;

		/// <summary>
		/// Constructor
		/// </summary>
		public PropertyLoaderDatabaseSpecificOptions()
		{
			// This call is required by the designer.
			InitializeComponent();
		}

		/// <summary>
		/// Get the TestStand Engine object passed in from the panel.
		/// </summary>
		public NationalInstruments.TestStand.Interop.API.Engine Engine 
        { 
            get {  return mParentPanel.Engine; } 
        }

		/// <summary>
		/// Initialize the panel and its bindings to the property.
		/// </summary>
		public void Initialize(NI_PropertyLoaderAdvancedConfigurationControl parentPanel, ITestStandControlData initializationData)
		{
			mParentPanel = parentPanel;
			mSelectedSource = parentPanel.SelectedSource;
			((ITestStandControl)mPropertyPanelControl).Initialize(parentPanel.Translator, initializationData);
			InitializeAddRemoveButtons();
			mGroupTableErrorProvider.Icon = NationalInstruments.TestStand.TSUtils.TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]);
			mPropertyTableErrorProvider.Icon = NationalInstruments.TestStand.TSUtils.TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]);
			// align table name comboboxes with filter panel
			mGroupTableCombobox.Location = new System.Drawing.Point(mGroupTableLabel.Location.X,
				mGroupTableLabel.Location.Y + (mPropertyPanelControl.Location.Y - mFilterLabel.Location.Y));
			mPropertyTableCombobox.Location = new System.Drawing.Point(mGroupTableLabel.Location.X,
				mPropertiesTableLabel.Location.Y + (mPropertyPanelControl.Location.Y - mFilterLabel.Location.Y));

			// resizing combo boxes
			mGroupTableCombobox.Size = new System.Drawing.Size(mTableNameGroupBox.Size.Width - 20 - mGroupTableErrorProvider.Icon.Width, mGroupTableCombobox.Size.Height);
			mPropertyTableCombobox.Size = new System.Drawing.Size(mTableNameGroupBox.Size.Width - 20 - mPropertyTableErrorProvider.Icon.Width, mPropertyTableCombobox.Size.Height);

			// prevent combo boxes from changing colors
			mGroupTableCombobox.HighlightNonDefaultValues = false;
			mPropertyTableCombobox.HighlightNonDefaultValues = false;

            // translating properties table name
            mPropertiesTableLabel.Text = mParentPanel.Translator.Translate("PROPERTIES_TABLE_NAME");

			// translating group table name
			mGroupTableLabel.Text = mParentPanel.Translator.Translate("GROUP_TABLE_NAME");

			// translating filter
			mFilterLabel.Text = mParentPanel.Translator.Translate("FILTER_LABEL");
			
			// translating validate button
			mValidateButton.Text = mParentPanel.Translator.Translate("VALIDATE_TABLE");
			
			// translating table name label
			mTableNameGroupBox.Text = mParentPanel.Translator.Translate("TABLE_NAME_LABEL");
			
			// tooltips for add/remove buttons for filter
			mAddFilterButton.ToolTipText = mParentPanel.Translator.Translate("ADD_FILTER_BUTTON_TOOLTIP");
			mRemoveFilterButton.ToolTipText = mParentPanel.Translator.Translate("REMOVE_FILTER_BUTTON_TOOLTIP");

			// need to do this manually due to interop errors caused by colon path
			mGroupTableCombobox.CommandDescription = mParentPanel.Translator.Translate("CHANGE_GROUP_TABLE_NAME");
			mPropertyTableCombobox.CommandDescription = mParentPanel.Translator.Translate("CHANGE_PROPERTIES_TABLE_NAME");
			mAddFilterButton.CommandDescription = mParentPanel.Translator.Translate("CHANGE_ADD_FILTER");
			mRemoveFilterButton.CommandDescription = mParentPanel.Translator.Translate("CHANGE_REMOVE_FILTER");

			mPropertyPanelManager = new NationalInstruments.TestStand.SeqEdit.Support.PropertyArrayPropertyPanelManager(mPropertyPanelControl);
			mPropertyPanelManager.RootData = new NationalInstruments.TestStand.SeqEdit.Support.PropertyArrayRootData(mPropertyPanelManager);
			// Example: source 2 gives "PropertyLoaderSources[2].Options.PluginSpecific". Every
			// filter and table name path in this panel is built from this string.
			mPluginSpecificLookupString = PropertyLoaderDatabaseSpecificOptions.SourceLookUpString + "["
							+ mSelectedSource.ToString() + "]." + PropertyLoaderDatabaseSpecificOptions.PluginSpecificOption;
			mPropertyPanelManager.ArrayLookupString = mPluginSpecificLookupString + "." + PropertyLoaderDatabaseSpecificOptions.Filter;
			mPropertyPanelControl.Columns.Add(Translator.Translate("FILTER_COLUMN_NAME", "PROPERTY_LOADER_STEP_TYPE"), 205, true, (int)ColumnIds.ColumnName);
			mPropertyPanelControl.Columns.Add(Translator.Translate("FILTER_COLUMN_EXPECTED_VALUE", "PROPERTY_LOADER_STEP_TYPE"), 205, true, (int)ColumnIds.ColumnValue);
			mPropertyPanelControl.SelectionColumnID = (int)ColumnIds.ColumnName;

            // This stays a public field because ColumnCellBinder receives this panel and the
            // description string.
            mColumnName = mParentPanel.Translator.Translate("CHANGE_FILTER_NAME");
			// filter
			TextBoxPropertyPanelCellBinder columnNameCellBinder = new ColumnCellBinder(PropertyObjectCollectionBase.GetPropertySpecifier(ColumnName), mColumnName, this);
            columnNameCellBinder.TextBoxProperties.IsLabel = false;
            columnNameCellBinder.HighlightNonDefaultValues = false;
            columnNameCellBinder.PropertyPanelControl = mPropertyPanelControl;
            columnNameCellBinder.TextBoxProperties.EditorArgs.bSecondClickEdit = true;
            TextBoxPropertyPanelCellBinder expectedValueCellBinder = new ColumnCellBinder(PropertyObjectCollectionBase.GetPropertySpecifier(ExpectedValue), mParentPanel.Translator.Translate("CHANGE_FILTER_VALUE"), this);
			expectedValueCellBinder.TextBoxProperties.IsLabel = false;
			expectedValueCellBinder.HighlightNonDefaultValues = false;
			expectedValueCellBinder.PropertyPanelControl = mPropertyPanelControl;
            expectedValueCellBinder.TextBoxProperties.EditorArgs.bSecondClickEdit = true;

            mValidateButton.FlatAppearance.BorderSize = 1;

			mPropertyPanelManager.AddColumn(ColumnIds.ColumnName, columnNameCellBinder);
			mPropertyPanelManager.AddColumn(ColumnIds.ColumnValue, expectedValueCellBinder);
			mPropertyPanelControl.DeleteButton = mRemoveFilterButton;

			// event handler for resizing
			mPropertyPanelControl.Resize += new System.EventHandler(this.mPropertyPanelControl_Resize);

			ResizeControl();

			// mFilterObj must be set before any ValidateFilter or error provider press handler
			// runs, because both read it without checking for null.
			mFilterObj = GetFilterPropertyObject();
            FetchTableName();
		}

		/// <summary>
		/// Starts the background worker thread to attempt uploading table names.
		/// </summary>
		private void FetchTableName()
		{
			// create a background worker thread that allows the program to stay responsive while fetching for table names
			mWorker = new BackgroundWorker();
			// event handler for when the bg worker starts working
			mWorker.DoWork += Worker_DoWork;
			// event handler for when the bg worker has finished
			mWorker.RunWorkerCompleted += Worker_RunWorkerCompleted;

			// allows the program to stop the bg worker from fetching
			mWorker.WorkerSupportsCancellation = true;
			// The wait cursor set here is reset only in Worker_RunWorkerCompleted. If the
			// completion handler is detached in Dispose, the reset never happens, but by then the
			// control is gone.
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            // This is captured here, on the UI thread, so that Worker_DoWork does not need to read
            // the parent panel while it runs.
            CurrentlySelectedSourceIndex = this.mParentPanel.SelectedSource;
			mWorker.RunWorkerAsync();
		}

		/// <summary>
		/// Event handler to populate/validate table name comboboxes when bg worker is done fetching table names.
		/// </summary>
		private void Worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// This runs on the UI thread after the worker finishes, so it can touch the comboboxes
			// that the worker itself must not touch.
			PopulateAndValidateTableNameCombobox();
			this.Cursor = System.Windows.Forms.Cursors.Default;
		}

		/// <summary>
		/// Clear combobox and populate it back with table names from the database
		/// Validate and select the current group table and properties table
		/// </summary>
		private void PopulateAndValidateTableNameCombobox()
		{
			mPropertyTableCombobox.Items.Clear();
			mGroupTableCombobox.Items.Clear(); // clear comboboxes
			// This reads mTableNames.Count, so it assumes a fetch has already set mTableNames.
			// Both callers run a fetch first.
			int tableCount = mTableNames.Count;
			foreach (ComboBoxItem item in mComboBoxItems)
			{
				mPropertyTableCombobox.Items.InsertItem(item.ItemIndex, new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxItem(item.DisplayText, item.DisplayText, item.ImageIndex));
				mGroupTableCombobox.Items.InsertItem(item.ItemIndex, new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxItem(item.DisplayText, item.DisplayText, item.ImageIndex));
			}

			// get table names from database. mTableNames
			GetTableNamesFromDatabase();
			SetGroupTableError();
			SetPropertyTableError();
		}

		/// <summary>
		/// Background worker thread to fetch table names from database.
		/// </summary>
		private void Worker_DoWork(object sender, DoWorkEventArgs e)
		{
            GetTableNamesFromDatabase();
            // No argument is passed to RunWorkerAsync, so the result is always null. The fetched
            // names are shared through fields instead.
            e.Result = e.Argument;
		}

        /// <summary>
        /// Retrives the current database connection string and passes it on to DatabaseUtility.GetTableNamesAndPopulateComboBox to 
        /// fetch the table names from the database.
        /// </summary>
        private void GetTableNamesFromDatabase()
        {
            // Get connection string and store it in lookupstring
            string lookupString = string.Empty;
            // The key is built from this panel's CurrentlySelectedSourceIndex, which FetchTableName
            // sets on the UI thread before the worker starts. The worker never reads the parent
            // panel's selection directly. If TryGetValue finds nothing, lookupString stays empty.
            mParentPanel.SelectedSteps.GetPropertyAccessor(PropertyLoaderDatabaseSpecificOptions.SourceLookUpString + "." + "[" + CurrentlySelectedSourceIndex.ToString() + "]." + SourceLocation).TryGetValue<string>(out lookupString);

            try
            {
                // Resolve file paths or possible expressions in the lookupString.
                NationalInstruments.TestStand.Interop.API.PropertyObject resolvedPropertyObject = mParentPanel.SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(lookupString, 2);
                if (resolvedPropertyObject != null)
                {
                    // result is the path, please note that it is not normalized so that it is compatible with any support environment
                    lookupString = resolvedPropertyObject.GetValString(String.Empty, 0);
                }
            }
            catch
            {
                lookupString = string.Empty;
            }

            string lastConnectionString = mPreviousConnectionString;

            // get table names from database if there are no current table names in the combo boxes or not
            // if previous connection string is the same as current connection string
            if (mTableNames == null || !MiscUtil.StringEqualsIgnoreCase(lastConnectionString, lookupString))
            {
                mComboBoxItems = new List<ComboBoxItem>();
                // mComboBoxItems is replaced by the out argument, so the empty list created just
                // before is only a placeholder.
                mTableNames = DatabaseUtility.GetTableNamesAndPopulateComboBox(mParentPanel.Engine, out mComboBoxItems, lookupString);

                // The cache key is updated only after the fetch returns. If the fetch throws, the
                // old key stays and the next call tries again.
                mPreviousConnectionString = lookupString;
                // The items are reversed once per fetch, right after they arrive. Each item is
                // then inserted at its own ItemIndex when the comboboxes are filled.
                mComboBoxItems.Reverse();
            }
        }
        
        /// <summary>
        /// lookupstring syncs data back to the property loader tst params, 
        /// mFilterObj is the actual property object
        /// </summary>
        private NationalInstruments.TestStand.Interop.API.PropertyObject GetFilterPropertyObject()
		{
			// The filter object is bound only when exactly one step is selected. Otherwise the
			// previous value, which may be null, is returned unchanged.
			if (mParentPanel.SelectedSteps.Count == 1)
			{
				foreach (NationalInstruments.TestStand.Interop.API.Step step in mParentPanel.SelectedSteps)
				{
					mFilterObj = step.AsPropertyObject().GetPropertyObject(mPluginSpecificLookupString + "." + Filter, 0);
				}
			}
			return mFilterObj;
		}

		/// <summary>
		/// Adjust the widths of the grid columns.
		/// </summary>
		private void ResizeControl()
		{
			// The two grid columns share the width equally after a 20 pixel allowance. For
			// example, a 320 pixel grid gives (320 - 20) / 2 = 150 per column.
			int nameColWidth = (mPropertyPanelControl.Width - 20) / 2;
			mPropertyPanelControl.Columns[0].Width = nameColWidth;
			mPropertyPanelControl.Columns[1].Width = nameColWidth;

			// The group box is resized only while the left panel is wider than the group box
			// minimum width of 150. Narrower panels leave its width unchanged.
			if (mSplitContainer.Panel1.Width > mTableNameGroupBox.MinimumSize.Width)
			{
				mTableNameGroupBox.Width = mSplitContainer.Panel1.Width - 20;
			}
		}

		private void RefreshPropertySpecifiers()
		{
			mGroupTableCombobox.PropertySpecifier = PropertyObjectCollectionBase.GetPropertySpecifier(mPluginSpecificLookupString + "." + GroupTableName);
			mPropertyTableCombobox.PropertySpecifier = PropertyObjectCollectionBase.GetPropertySpecifier(mPluginSpecificLookupString + "." + PropertyTableName);
		}

		/// <summary>
		/// Reference to parent panel's translator
		/// </summary>
		public NationalInstruments.TestStand.SeqEdit.Support.ITranslator Translator 
        { 
            get {  return mParentPanel.Translator; } 
        }

		/// <summary>
		/// Sets up the images and propertypanel control for the add and
		/// remove filter buttons
		/// </summary>
		private void InitializeAddRemoveButtons()
		{
			mAddFilterButton.Text = "";
			mRemoveFilterButton.Text = "";
			mAddFilterButton.Image = TSImages.ImageList.Images["insert.ico"];
			mRemoveFilterButton.Image = TSImages.ImageList.Images["delete.ico"];
			mAddFilterButton.PropertyPanelControl = mPropertyPanelControl;
			mRemoveFilterButton.PropertyPanelControl = mPropertyPanelControl;
		}

		/// <summary>
		/// Refresh the contents of the two property panel grids on the panel.
		/// </summary>
		public void RefreshContents()
		{
			if (mPropertyPanelControl.SelectedRows.IsAnyRowSelected)
			{
				// Selected row indices past the current array length are trimmed, so that a
				// selection left over from a shorter or longer array does not point beyond the
				// end.
				mPropertyPanelControl.SelectedRows.TrimExcessIndices(((PropertyObjectArrayAccessor)mPropertyPanelManager.RootData.CollectionAccessor).Count);
			}
			mPropertyPanelControl.Context = mParentPanel.SelectedSteps.EditManager.EditContext.AsPropertyObject();
			// The grid is refreshed before UpdateEnable and ValidateFilter, because both read the
			// current filter array.
			mPropertyPanelManager.RefreshContents(mParentPanel.SelectedSteps.GetPropertyObjectArrayAccessor(mPluginSpecificLookupString + "." + PropertyLoaderDatabaseSpecificOptions.Filter, null));
            UpdateEnable();
			RefreshPropertySpecifiers();
			mGroupTableCombobox.RefreshControlValue();
			mPropertyTableCombobox.RefreshControlValue();
			ValidateFilter();
		}

		/// <summary>
		/// Set the error provider on whether the static filter is valid.
		/// </summary>
		/// <remarks>
		/// This method is called when the filter changes in a way in which we need
		/// to revalidate and potentially reset the error PropertyPanelControl.
		/// </remarks>
		internal void ValidateFilter()
		{
			string errorString = DatabaseUtility.GetFilterErrorString(mParentPanel.Engine, mFilterObj);
			mFilterErrorProvider.SetError(mPropertyPanelControl, errorString, false);
			mFilterErrorProvider.SetIconPadding(mPropertyPanelControl, 7);
			mFilterErrorProvider.SetIconAlignment(mPropertyPanelControl, ErrorIconAlignment.TopRight);
		}

		private int AddFilter()
		{
			int newRow = mParentPanel.SelectedSteps.GetPropertyObjectArrayAccessor(
				mPluginSpecificLookupString + "." + PropertyLoaderDatabaseSpecificOptions.Filter).Count;

			// The row the new element will occupy, which is the old count, is recorded before the
			// add runs. For example, a 3 element array gets a new row 3.
			mAddFilterButton.BeforeInvoke(newRow);

            this.AddFilterInvoker.Invoke(mAddFilterButton, mPluginSpecificLookupString + "." + PropertyLoaderDatabaseSpecificOptions.Filter);

            return newRow;
		}

		private int RemoveFilter()
		{
			int currentCount = mParentPanel.SelectedSteps.GetPropertyObjectArrayAccessor(
				mPluginSpecificLookupString + "." + PropertyLoaderDatabaseSpecificOptions.Filter).Count;
			int firstSelectedRow = mPropertyPanelControl.SelectedRows.FirstSelectedRow;

			// Since we don't put the array on the undo stack, we need to set SelectedRow ourselves.
			// This is important for first level redos, to get the focus rectangle to be in the right place.
			int newCount = currentCount - 1;
			// When nothing is selected, the last element is removed. For example, with count 3 the
			// row removed is 2, newCount is 2, and since 2 >= 2 the selection moves to row 1. If
			// the count is 0, the row stays -1 and the new selection becomes -1.
			if (firstSelectedRow == -1 && currentCount > 0)
				firstSelectedRow = currentCount - 1;        // Deleting last item by pressing 'delete' key has same effect as clicking delete button.

			int newSelectRow = firstSelectedRow;
			if (newSelectRow >= newCount)
				newSelectRow = newCount - 1;

			mRemoveFilterButton.BeforeInvoke(newSelectRow);

            RemoveFilterInvoker.Invoke(mRemoveFilterButton, firstSelectedRow, mPluginSpecificLookupString + "." + PropertyLoaderDatabaseSpecificOptions.Filter);

            return newSelectRow;
		}

		private NationalInstruments.TestStand.SeqEdit.Support.ModifyingMethodInvoker AddFilterInvoker
		{
			get
			{
				// The specifier is created once and reused, and only the invoker is fetched again
				// for the current selection.
				if (mAddFilterSpecifier == null)
					mAddFilterSpecifier = new AddFilterMethodInvoker();
				return mParentPanel.SelectedSteps.GetModifyingMethodInvoker(mAddFilterSpecifier);
			}
		}

		private NationalInstruments.TestStand.SeqEdit.Support.ModifyingMethodInvoker RemoveFilterInvoker
		{
			get
			{
				if (mRemoveFilterSpecifier == null)
					mRemoveFilterSpecifier = new RemoveFilterMethodInvoker();
				return mParentPanel.SelectedSteps.GetModifyingMethodInvoker(mRemoveFilterSpecifier);
			}
		}

		/// <summary>
		/// Refresh everything after adding/removing an element in the filter array.
		/// </summary>
		/// <param name="rowToSelect">the row to select in the UI.</param>
		private void RefreshFilterList(int rowToSelect)
		{
			mPropertyPanelManager.Refresh();
			ValidateFilter();
			mPropertyPanelControl.SelectSingleRow(rowToSelect);
			UpdateEnable();
		}

		private void UpdateEnable()
		{
			bool isReadOnly = mParentPanel.SelectedSteps.EditManager.ReadOnly;
			mPropertyPanelControl.Enabled = !isReadOnly;
			mRemoveFilterButton.Enabled = !isReadOnly;
			mAddFilterButton.Enabled = !isReadOnly;
			// Remove is disabled whenever the filter array is empty, so RemoveFilter is never
			// reached from the button with a zero count.
			if (mRemoveFilterButton.Enabled && mParentPanel.SelectedSteps.GetPropertyObjectArrayAccessor(
				mPluginSpecificLookupString + "." + PropertyLoaderDatabaseSpecificOptions.Filter).Count == 0)
			{
				mRemoveFilterButton.Enabled = false;
			}
		}

		private void mAddFilterButton_Click(object sender, EventArgs e)
		{
			int newRow = AddFilter();
			RefreshFilterList(newRow);
		}

		private void mRemoveFilterButton_Click(object sender, EventArgs e)
		{
			int newSelRow = RemoveFilter();
			RefreshFilterList(newSelRow);
		}

		/// <summary>
		/// Event handler to resize columns when groupbox is resized
		/// </summary>
		private void mPropertyPanelControl_Resize(object sender, EventArgs e)
		{
			ResizeControl();
		}

		/// <summary>
		/// Event handler for when group table name changes. Verify the propertystore specifier 
		/// and column name that the user entered.
		/// </summary>
		private void mGroupTableCombobox_CommittedValue(object sender, EventArgs e)
		{
			// Both tables are checked, because each error string is computed from both combobox
			// texts.
			mGroupTableCombobox.RefreshControlValue();
			SetGroupTableError();
			SetPropertyTableError();
		}

		/// <summary>
		/// Event handler for when properties table name changes. Verify the propertystore specifier 
		/// and column name that the user entered.
		/// </summary>
		private void mPropertyTableCombobox_CommittedValue(object sender, EventArgs e)
		{
			mPropertyTableCombobox.RefreshControlValue();
			SetPropertyTableError();
			SetGroupTableError();
		}

		/// <summary>
		/// Check validility of Group Table Name entered and highlights red
		/// with error message otherwise if it is valid, highlight yellow.
		/// </summary>
		private void SetGroupTableError()
		{
			mGroupTableErrorProvider.Clear();
			string errorString = string.Empty;
			errorString = DatabaseUtility.GetErrorString(mParentPanel.Engine, mGroupTableErrorProvider, mTableNames, true, mGroupTableCombobox.Text, mPropertyTableCombobox.Text);

			// A null table list, meaning nothing was fetched, always sets an error on the
			// combobox, even when the error string is empty.
			if (!MiscUtil.IsEmpty(errorString) || mTableNames == null)
			{
				mGroupTableErrorProvider.SetError(mGroupTableCombobox, errorString);
				mGroupTableErrorProvider.SetIconAlignment(mGroupTableCombobox, ErrorIconAlignment.TopRight);
			}
		}

		/// <summary>
		/// Check validility of Properties Table Name entered and highlights red
		/// with error message otherwise if it is valid, highlight yellow.
		/// </summary>
		private void SetPropertyTableError()
		{
			mPropertyTableErrorProvider.Clear();
			string errorString = string.Empty;
			errorString = DatabaseUtility.GetErrorString(mParentPanel.Engine, mPropertyTableErrorProvider, mTableNames, false, mGroupTableCombobox.Text, mPropertyTableCombobox.Text);

			if (!MiscUtil.IsEmpty(errorString) || mTableNames == null)
			{
				mPropertyTableErrorProvider.SetError(mPropertyTableCombobox, errorString);
				mPropertyTableErrorProvider.SetIconAlignment(mPropertyTableCombobox, ErrorIconAlignment.TopRight);
			}
		}

		/// <summary>
		/// Event handler for if sequenceName or sequenceFileName is
		/// entered in the filter parameters.
		/// </summary>
		private void mFilterErrorProvider_Press(object sender, EventArgs e)
		{
			string columnName = string.Empty;
			// The loop scans every filter row and removes those whose column is the sequence or
			// sequence file column.
			int nProperties = mFilterObj.GetNumElements();

			for (int index = 0; index < nProperties; index++)
			{
				if (mFilterObj.GetPropertyObjectByOffset(index, 0).Exists(ColumnName, 0))
				{
					// A row without a ColumnName keeps the previous row's columnName value, so it
					// is tested against that value.
					columnName = mFilterObj.GetPropertyObjectByOffset(index, 0).GetValString(ColumnName, 0);
				}
				if (MiscUtil.StringEqualsIgnoreCase(PropertyLoaderDatabaseSpecificOptions.SeqColName, columnName) || MiscUtil.StringEqualsIgnoreCase(PropertyLoaderDatabaseSpecificOptions.SeqFileColName, columnName))
				{
					RemoveFilterInvoker.Invoke(mRemoveFilterButton, index, mPluginSpecificLookupString + "." + PropertyLoaderDatabaseSpecificOptions.Filter);
					// A removal shifts the later rows down by one, so the same index is checked
					// again and the count is read again.
					index--;
					nProperties = mFilterObj.GetNumElements();
				}
			}

			// The last remaining row is selected. If no rows are left, -1 is passed.
			RefreshFilterList(nProperties - 1);	
			mFilterErrorProvider.Clear();
		}

		/// <summary>
		/// Event handler for keypressed to validate filter
		/// </summary>
		private void mPropertyPanelControl_KeyPress(object sender, KeyPressEventArgs e)
		{
			ValidateFilter();
		}

		/// <summary>
		/// Event handler for validate button to validate table names
		/// </summary>
		private void mValidateButton_Click(object sender, EventArgs e)
		{
			using (new AutoWaitCursor())
			{
                // Clearing the cache key forces GetTableNamesFromDatabase to query the database
                // again, even when the connection string is the same.
                mPreviousConnectionString = ""; // reset prevconn string to clear and refetch the table names
                GetTableNamesFromDatabase(); // get new TableNames
				PopulateAndValidateTableNameCombobox(); 
			}
			
			// An empty table list is treated as a failed fetch. In that case the table error state
			// is not summarised and an error dialog is shown instead.
			if (mTableNames.Count > 0)
			{
				MessageBoxIcon dialogIcon = MessageBoxIcon.Information;
				string dialogMessageText = "";
				// This reads back the error strings that SetGroupTableError and
				// SetPropertyTableError just set. Empty strings on both mean no error was found.
				if (string.IsNullOrEmpty(mGroupTableErrorProvider.GetError(mGroupTableCombobox)) && string.IsNullOrEmpty(mPropertyTableErrorProvider.GetError(mPropertyTableCombobox)))
				{
					dialogMessageText += mParentPanel.Translator.Translate("NO_ERROR_DETECTED");
					dialogIcon = MessageBoxIcon.Information;
				}
				else
				{
					dialogMessageText += mParentPanel.Translator.Translate("FOUND_ERROR");
					dialogIcon = MessageBoxIcon.Error;
				}
				TSMessageBox.Show(this.Engine, this, dialogMessageText, MiscUtil.RString(Engine, "PROPERTY_LOADER_ERROR_PROVIDER", "ERROR"), MessageBoxButtons.OK, dialogIcon);
			}
			else
			{
				TSMessageBox.Show(this.Engine, this, mParentPanel.Translator.Translate("ERROR_FETCHING_TABLE"), MiscUtil.RString(Engine, "PROPERTY_LOADER_ERROR_PROVIDER", "ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				// dispose of the bg worker if its not null
				// if it's busy, cancel the thread and remove event handler
				if (mWorker != null)
				{
					if (mWorker.IsBusy)
					{
						// The completion handler is detached so that it cannot update controls
						// after this panel is disposed. The worker itself only sees the cancel
						// request as a flag.
						mWorker.CancelAsync();
						mWorker.RunWorkerCompleted -= Worker_RunWorkerCompleted;
					}
					mWorker.Dispose();
					mWorker = null;
				}
			}
			base.Dispose(disposing);
		}

		public enum ColumnIds
		{
			ColumnName,
			ColumnValue
		}

		#endregion

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyLoaderDatabaseSpecificOptions));
			this.mSplitContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSSplitContainer();
			this.mTableNamePanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mTableNameGroupBox = new NationalInstruments.TestStand.SeqEdit.Support.TSGroupBox();
			this.mValidateButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mPropertyTableCombobox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
			this.mGroupTableCombobox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
			this.mGroupTableLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mPropertiesTableLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mFilterPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mPropertyPanelControl = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlWithAssociatedDeleteButton();
			this.mFilterLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mRemoveFilterButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
			this.mAddFilterButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
			this.mFilterErrorProvider = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
			this.mGroupTableErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.mPropertyTableErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).BeginInit();
			this.mSplitContainer.Panel1.SuspendLayout();
			this.mSplitContainer.Panel2.SuspendLayout();
			this.mSplitContainer.SuspendLayout();
			this.mTableNamePanel.SuspendLayout();
			this.mTableNameGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mPropertyTableCombobox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mGroupTableCombobox)).BeginInit();
			this.mFilterPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mGroupTableErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mPropertyTableErrorProvider)).BeginInit();
			this.SuspendLayout();
			// 
			// mSplitContainer
			// 
			this.mSplitContainer.BackColor = System.Drawing.SystemColors.Control;
			this.mSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mSplitContainer.Location = new System.Drawing.Point(0, 0);
			this.mSplitContainer.Name = "mSplitContainer";
			// 
			// mSplitContainer.Panel1
			// 
			this.mSplitContainer.Panel1.AutoScroll = true;
			this.mSplitContainer.Panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.mSplitContainer.Panel1.Controls.Add(this.mTableNamePanel);
			// 
			// mSplitContainer.Panel2
			// 
			this.mSplitContainer.Panel2.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.mSplitContainer.Panel2.Controls.Add(this.mFilterPanel);
			this.mSplitContainer.Size = new System.Drawing.Size(636, 230);
			this.mSplitContainer.SplitterDistance = 275;
			this.mSplitContainer.SplitterWidth = 1;
			this.mSplitContainer.TabIndex = 0;
			// 
			// mTableNamePanel
			// 
			this.mTableNamePanel.AutoScroll = true;
			this.mTableNamePanel.Controls.Add(this.mTableNameGroupBox);
			this.mTableNamePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mTableNamePanel.Location = new System.Drawing.Point(0, 0);
			this.mTableNamePanel.Name = "mTableNamePanel";
			this.mTableNamePanel.Size = new System.Drawing.Size(275, 230);
			this.mTableNamePanel.TabIndex = 0;
			// 
			// mTableNameGroupBox
			// 
			this.mTableNameGroupBox.Controls.Add(this.mValidateButton);
			this.mTableNameGroupBox.Controls.Add(this.mPropertyTableCombobox);
			this.mTableNameGroupBox.Controls.Add(this.mGroupTableCombobox);
			this.mTableNameGroupBox.Controls.Add(this.mGroupTableLabel);
			this.mTableNameGroupBox.Controls.Add(this.mPropertiesTableLabel);
			this.mTableNameGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mTableNameGroupBox.Location = new System.Drawing.Point(0, 0);
			this.mTableNameGroupBox.MinimumSize = new System.Drawing.Size(150, 160);
			this.mTableNameGroupBox.Name = "mTableNameGroupBox";
			this.mTableNameGroupBox.Padding = new System.Windows.Forms.Padding(7);
			this.mTableNameGroupBox.Size = new System.Drawing.Size(275, 230);
			this.mTableNameGroupBox.TabIndex = 5;
			this.mTableNameGroupBox.TabStop = false;
			this.mTableNameGroupBox.Text = "TABLE_NAME_LABEL";
			// 
			// mValidateButton
			// 
			this.mValidateButton.Location = new System.Drawing.Point(11, 134);
			this.mValidateButton.Name = "mValidateButton";
			this.mValidateButton.Size = new System.Drawing.Size(75, 23);
			this.mValidateButton.TabIndex = 1;
			this.mValidateButton.Text = "VALIDATE";
			this.mValidateButton.UseVisualStyleBackColor = true;
			this.mValidateButton.Click += new System.EventHandler(this.mValidateButton_Click);
			// 
			// mPropertyTableCombobox
			// 
			this.mPropertyTableCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.mPropertyTableCombobox.CommandDescription = "CHANGE_PROPERTY_TABLE_NAME";
			this.mPropertyTableCombobox.Location = new System.Drawing.Point(13, 97);
			this.mPropertyTableCombobox.Name = "mPropertyTableCombobox";
			this.mPropertyTableCombobox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mPropertyTableCombobox.OcxState")));
			this.mPropertyTableCombobox.Size = new System.Drawing.Size(221, 19);
			this.mPropertyTableCombobox.TabIndex = 5;
			this.mPropertyTableCombobox.CommittedValue += new System.EventHandler(this.mPropertyTableCombobox_CommittedValue);
			// 
			// mGroupTableCombobox
			// 
			this.mGroupTableCombobox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.mGroupTableCombobox.CommandDescription = "CHANGE_GROUP_TABLE_NAME";
			this.mGroupTableCombobox.Location = new System.Drawing.Point(13, 46);
			this.mGroupTableCombobox.Name = "mGroupTableCombobox";
			this.mGroupTableCombobox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mGroupTableCombobox.OcxState")));
			this.mGroupTableCombobox.Size = new System.Drawing.Size(221, 19);
			this.mGroupTableCombobox.TabIndex = 4;
			this.mGroupTableCombobox.CommittedValue += new System.EventHandler(this.mGroupTableCombobox_CommittedValue);
			// 
			// mGroupTableLabel
			// 
			this.mGroupTableLabel.Location = new System.Drawing.Point(10, 30);
			this.mGroupTableLabel.Name = "mGroupTableLabel";
			this.mGroupTableLabel.Size = new System.Drawing.Size(123, 13);
			this.mGroupTableLabel.TabIndex = 0;
			this.mGroupTableLabel.Text = "GROUP_TABLE_NAME";
			// 
			// mPropertiesTableLabel
			// 
			this.mPropertiesTableLabel.Location = new System.Drawing.Point(10, 81);
			this.mPropertiesTableLabel.Name = "mPropertiesTableLabel";
			this.mPropertiesTableLabel.Size = new System.Drawing.Size(153, 13);
			this.mPropertiesTableLabel.TabIndex = 1;
			this.mPropertiesTableLabel.Text = "PROPERTIES_TABLE_NAME";
			// 
			// mFilterPanel
			// 
			this.mFilterPanel.AutoScroll = true;
			this.mFilterPanel.Controls.Add(this.mPropertyPanelControl);
			this.mFilterPanel.Controls.Add(this.mFilterLabel);
			this.mFilterPanel.Controls.Add(this.mRemoveFilterButton);
			this.mFilterPanel.Controls.Add(this.mAddFilterButton);
			this.mFilterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mFilterPanel.Location = new System.Drawing.Point(0, 0);
			this.mFilterPanel.Name = "mFilterPanel";
			this.mFilterPanel.Size = new System.Drawing.Size(360, 230);
			this.mFilterPanel.TabIndex = 0;
			// 
			// mPropertyPanelControl
			// 
			this.mPropertyPanelControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.mPropertyPanelControl.AutomaticStateHandling = false;
			this.mPropertyPanelControl.BackColor = System.Drawing.SystemColors.Window;
			this.mPropertyPanelControl.DeleteButton = null;
			this.mPropertyPanelControl.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.mPropertyPanelControl.Location = new System.Drawing.Point(3, 28);
			this.mPropertyPanelControl.Name = "mPropertyPanelControl";
			this.mPropertyPanelControl.ScrollPosition = new System.Drawing.Point(0, 0);
			this.mPropertyPanelControl.Size = new System.Drawing.Size(320, 192);
			this.mPropertyPanelControl.TabIndex = 15;
			this.mPropertyPanelControl.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mPropertyPanelControl_KeyPress);
			// 
			// mFilterLabel
			// 
			this.mFilterLabel.Location = new System.Drawing.Point(3, 12);
			this.mFilterLabel.Name = "mFilterLabel";
			this.mFilterLabel.Size = new System.Drawing.Size(83, 13);
			this.mFilterLabel.TabIndex = 14;
			this.mFilterLabel.Text = "FILTER_LABEL";
			// 
			// mRemoveFilterButton
			// 
			this.mRemoveFilterButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mRemoveFilterButton.CommandDescription = "REMOVE_FILTER_COMMAND";
			this.mRemoveFilterButton.ImageIndex = 1;
			this.mRemoveFilterButton.Location = new System.Drawing.Point(329, 78);
			this.mRemoveFilterButton.Name = "mRemoveFilterButton";
			this.mRemoveFilterButton.PropertyPanelControl = null;
			this.mRemoveFilterButton.Size = new System.Drawing.Size(24, 24);
			this.mRemoveFilterButton.TabIndex = 13;
			this.mRemoveFilterButton.Text = "-";
			this.mRemoveFilterButton.ToolTipText = "REMOVE_FILTER_BUTTON_TOOLTIP";
			this.mRemoveFilterButton.UseVisualStyleBackColor = true;
			this.mRemoveFilterButton.Click += new System.EventHandler(this.mRemoveFilterButton_Click);
			// 
			// mAddFilterButton
			// 
			this.mAddFilterButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.mAddFilterButton.CommandDescription = "ADD_FILTER_COMMAND";
			this.mAddFilterButton.ImageIndex = 0;
			this.mAddFilterButton.Location = new System.Drawing.Point(329, 48);
			this.mAddFilterButton.Name = "mAddFilterButton";
			this.mAddFilterButton.PropertyPanelControl = null;
			this.mAddFilterButton.Size = new System.Drawing.Size(24, 24);
			this.mAddFilterButton.TabIndex = 12;
			this.mAddFilterButton.Text = "+";
			this.mAddFilterButton.ToolTipText = "ADD_FILTER_BUTTON_TOOLTIP";
			this.mAddFilterButton.UseVisualStyleBackColor = true;
			this.mAddFilterButton.Click += new System.EventHandler(this.mAddFilterButton_Click);
			// 
			// mFilterErrorProvider
			// 
			this.mFilterErrorProvider.BlinkingRate = 250;
			this.mFilterErrorProvider.ControlName = null;
			this.mFilterErrorProvider.Press += new System.EventHandler(this.mFilterErrorProvider_Press);
			// 
			// mGroupTableErrorProvider
			// 
			this.mGroupTableErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.mGroupTableErrorProvider.ContainerControl = this;
			// 
			// mPropertyTableErrorProvider
			// 
			this.mPropertyTableErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.mPropertyTableErrorProvider.ContainerControl = this;
			// 
			// PropertyLoaderDatabaseSpecificOptions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.Controls.Add(this.mSplitContainer);
			this.Name = "PropertyLoaderDatabaseSpecificOptions";
			this.Size = new System.Drawing.Size(636, 230);
			this.mSplitContainer.Panel1.ResumeLayout(false);
			this.mSplitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).EndInit();
			this.mSplitContainer.ResumeLayout(false);
			this.mTableNamePanel.ResumeLayout(false);
			this.mTableNameGroupBox.ResumeLayout(false);
			this.mTableNameGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mPropertyTableCombobox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mGroupTableCombobox)).EndInit();
			this.mFilterPanel.ResumeLayout(false);
			this.mFilterPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mGroupTableErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mPropertyTableErrorProvider)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
