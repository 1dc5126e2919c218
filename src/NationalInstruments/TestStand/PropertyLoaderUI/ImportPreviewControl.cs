/*
 * Hosts an import preview that compares TestStand property files and shows their differences in a
 * grid, alongside a source legend, a filter pane, navigation buttons and a colored status strip
 * legend. InitializeControl must run first: it stores the application, engine and settings file,
 * builds the translator, wires the child controls and fills the difference-type style table.
 * DiffFiles then saves the grid's expansion and selection, releases any previous differ, builds
 * option flags from the settings and starts a FileDiffer on the holders' file objects. A 500 ms
 * timer polls that differ and raises progress events; on completion it hands the root difference
 * to the child controls, restores the saved view state and raises EndDiffing. Filters, navigation,
 * expand/collapse, the naming view and the key shortcuts all act on the differences control and
 * the shared settings file.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using TSFileDiffer.Interop;
using NationalInstruments.TestStand.TSUtils;
using FileDifferUI;
using DragonNet;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
	public partial class ImportPreviewControl : UserControl, IDifferControl
	{
		/// <summary>
		/// Snapshot of the grid's selection and expansion, taken at the start of DiffFiles and
		/// reapplied when the new diff completes, so re-diffing keeps the user's place.
		/// </summary>
		private struct ExpansionSelectionState
		{
			public DifferDifferencesControl.SelectionStates mSelectionState;
			public DifferDifferencesControl.ExpandedState mExpansionState;
		}

		private ExpansionSelectionState mExpansionSelectionState = new ExpansionSelectionState();
		/// <summary>
		/// Set by CancelDiffingFiles or by a failed diff start, and read on completion to discard
		/// the results instead of showing them. ClearDifferencesInfo resets it to false.
		/// </summary>
		private bool mDiffCancelled = false;
		/// <summary>
		/// Copied from the differ only when a diff completes without being cancelled; otherwise it
		/// keeps its previous value.
		/// </summary>
		private bool mDifferencesInTypes = false;
		private ITranslator mTranslator = null;
		private ITSApplication mApp = null;
		private Engine mEngine = null;
		private FileDifferSettingsFile mDifferSettingsFile = null;
		private bool mParentControlHandlesDiffingToolButton = false;
		/// <summary>
		/// Bit flags passed to FileDiffer.DiffFiles. The field persists between calls, but
		/// DiffFiles sets or clears every flag it uses each time.
		/// </summary>
		private int mDifferOptions = 0;
		private DifferFileHolder mMergedFileHolder = null;
		private FileDiffer mFileDiffer = null;
		/// <summary>
		/// The buildOrIgnoreFlags bits of FilterOptions as they stood when the current diff began.
		/// </summary>
		private int mFileDifferPrevBuildIgnoreFlag = 0;
		/// <summary>
		/// Maps each difference type to its color and font style. SetupDifferencesColorAndFontStyle
		/// fills it and GetDifferenceColorAndFontStyle reads it.
		/// </summary>
		private System.Collections.Generic.Dictionary<DifferenceTypes, ColorFontStyleCellInfo> mDiffTypeAndColorFonStyleTable = new System.Collections.Generic.Dictionary<DifferenceTypes, ColorFontStyleCellInfo>();
		/// <summary>
		/// The files being compared, in the order given to DiffFiles. Its count selects the slot
		/// mapping in GetFileHolder. It is null before the first diff and after a cancel or a
		/// failed start.
		/// </summary>
		private System.Collections.Generic.IList<DifferFileHolder> mFilesToDiffFileHolderList = null;

		public ITranslator Translator
		{
			get
			{
				return this.mTranslator;
			}
		}
		public ITSApplication App
		{
			get
			{
				return this.mApp;
			}
		}

		public Engine Engine
		{
			get
			{
				 return this.mEngine;
			}		
			set
			{
				 this.mEngine = value;
			}
		}

		public FileDifferSettingsFile DifferSettingsFile
		{
			get
			{
				return this.mDifferSettingsFile;
			}
		}

		/// <summary>
		/// Reads through to the settings file, so InitializeControl must have run first.
		/// </summary>
		public bool AllowEditingOfReadOnlyFiles
		{
			get
			{
				return this.mDifferSettingsFile.AllowEditingOfReadOnlyFiles;
			}
		}

		public bool ShowRawPropertyNames
		{
			get
			{
				return this.mDifferSettingsFile.ShowRawPropertyNames;
			}
		}

		public bool ParentControlHandlesDiffingToolButton
		{
			get
			{
				return mParentControlHandlesDiffingToolButton;
			}
			set
			{
				mParentControlHandlesDiffingToolButton = value;
			}
		}

		/// <summary>
		/// Both counts come straight from the current differ. That differ exists from the start of
		/// DiffFiles until a cancel, a failure or ClearDifferencesInfo.
		/// </summary>
		public int NumberOfPropertiesToDiff
		{
			get
			{
				return mFileDiffer.NumberOfPropertiesToDiff;
			}
		}

		public int NumberOfPropertiesProcessed
		{
			get
			{
				return mFileDiffer.NumberOfPropertiesProcessed;
			}
		}

		public DifferFileHolder MergedFileHolder
		{
			get
			{
				return mMergedFileHolder;
			}
			set
			{
				mMergedFileHolder = value;
			}
		}

		public FileDiffer FileDiffer
		{
			get
			{
				return mFileDiffer;
			}
		}
	
		public int FileDifferPrevBuildIgnoreFlag
		{
			get
			{
				return mFileDifferPrevBuildIgnoreFlag;
			}
		}

		/// <summary>
		/// Zero when no file list has been set.
		/// </summary>
		public int NumberOfFilesDiffed
		{
			get 
			{
				if (mFilesToDiffFileHolderList != null)
					return mFilesToDiffFileHolderList.Count;

				return 0;
			}
		}

		public bool DifferencesInTypes
		{
			get
			{
				return mDifferencesInTypes;
			}
		}

		public int FilesAndDiffsSplitterDistance
		{
			get
			{
				return mFilesAndDiffsSplitContainer.SplitterDistance;
			}
			set
			{
				mFilesAndDiffsSplitContainer.SplitterDistance = value;
			}
		}

		/// <summary>
		/// Raised once DiffFiles has started the differ, just before the progress timer is enabled.
		/// </summary>
		[Category("TestStand")]
		public event EventHandler InitialNumberOfPropertiesToDiff;
		/// <summary>
		/// Raised on every timer tick while diffing, and once more when the differ reports
		/// completion.
		/// </summary>
		[Category("TestStand")]
		public event EventHandler UpdateNumberOfPropertiesProcessed;
		/// <summary>
		/// Raised when starting the diff throws, or when a cancelled diff completes. EndDiffing
		/// still follows in both cases.
		/// </summary>
		[Category("TestStand")]
		public event EventHandler CancelDiffing;
		/// <summary>
		/// Raised when a diff finishes, is cancelled or fails. It is also raised at once when
		/// DiffFiles has no files to compare.
		/// </summary>
		[Category("TestStand")]
		public event EventHandler EndDiffing;

		protected virtual void OnInitialNumberOfPropertiesToDiff(EventArgs e)
		{
			if (InitialNumberOfPropertiesToDiff != null)
				InitialNumberOfPropertiesToDiff(this, e);
		}

		protected virtual void OnUpdateNumberOfPropertiesProcessed(EventArgs e)
		{
			if (UpdateNumberOfPropertiesProcessed != null)
				UpdateNumberOfPropertiesProcessed(this, e);
		}

		protected virtual void OnCancelDiffing(EventArgs e)
		{
			if (CancelDiffing!= null)
				CancelDiffing(this, e);
		}

		protected virtual void OnEndDiffing(EventArgs e)
		{
			if (EndDiffing != null)
				EndDiffing(this, e);
		}

		public ImportPreviewControl()
		{
			InitializeComponent();

			// Replaces the table from the field initializer, so the style table is empty until
			// InitializeControl fills it.
			mDiffTypeAndColorFonStyleTable = new Dictionary<DifferenceTypes, ColorFontStyleCellInfo>();
		}
		public void SaveModifiedFiles()
		{

		}

		public void OpenNewFiles(bool reuseFiles, int fileToSelect)
		{

		}

		public void ReDiffFiles(bool promptToOverrideMergedFile)
		{

		}

		/// <summary>
		/// Must be called once before any diff. It wires the child controls to this instance and
		/// fills the style table with Dictionary.Add, which throws if the same keys are added a
		/// second time.
		/// </summary>
		public void InitializeControl(ITSApplication app, Engine engine,
										 FileDifferSettingsFile differSettingsFile,
										 List<string> sourceNames)
		{
			mApp = app;
			mEngine = engine;

			mTranslator = new Translator(mEngine, "IMPORT_PREVIEW_UI");

			mDifferSettingsFile = differSettingsFile;
			// Without a caller-supplied settings file, it uses ImportPreview.ini in the TestStand
			// application data folder.
			if (mDifferSettingsFile == null)
			{
				String instFolder = ((NationalInstruments.TestStand.Interop.API.Engine)mEngine).GetTestStandPath(TestStandPaths.ApplicationData);
				mDifferSettingsFile = new FileDifferSettingsFile(mEngine, instFolder + @"\ImportPreview.ini");
			}

			TSImages.Initialize(mEngine);

			// Both settings are forced on every initialization, overriding whatever the file held.
			// Type merging is turned off, so DiffFiles clears compareTypes and
			// dontExpandUnknownTypes. The filter is set to diffNoChange, and the filters control
			// is initialized with that value.
			mDifferSettingsFile.AutomaticTypeMerging = false;
			mDifferSettingsFile.FilterOptions = (int)DifferFilterOptions.diffNoChange;

			mFilesControl.InitializeControl(this, sourceNames);
			mDifferencesControl.InitializeControl(this, mFilesControl, false);
			mFiltersControl.InitializeControl(this, mDifferSettingsFile.FilterOptions, true);

			mFindDifferenceToolLabel.Text = mTranslator.Translate("FIND_DIFFERENCE");

			mExpandAllToolButton.ToolTipText = mTranslator.Translate("EXPAND_ALL");
			mExpandAllToolButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\Toolbars\\ni_Expand All.ico"];

			mCollapseAllToolButton.ToolTipText = mTranslator.Translate("COLLAPSE_ALL");
			mCollapseAllToolButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\Toolbars\\ni_Collapse All.ico"];

			mExpandAllUnderItemToolButton.ToolTipText = mTranslator.Translate("EXPAND_ALL_UNDER_SELECTED_ITEM");
			mExpandAllUnderItemToolButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\Toolbars\\ni_Expand One.ico"];

			mCollapseAllUnderItemToolButton.ToolTipText = mTranslator.Translate("COLLAPSE_ALL_UNDER_SELECTED_ITEM");
			mCollapseAllUnderItemToolButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\Toolbars\\ni_Collapse One.ico"];

			mFindPreviousOverToolButton.ToolTipText = mTranslator.Translate("FIND_PREVIOUS_DIFFERENCE_OVER");
			mFindPreviousOverToolButton.Image = TSImages.ImageList.Images["NI_FileDiffer\\PreviousDiffOver.ico"];

			mFindPreviousToolButton.ToolTipText = mTranslator.Translate("FIND_PREVIOUS_DIFFERENCE");
			mFindPreviousToolButton.Image = TSImages.ImageList.Images["NI_FileDiffer\\PreviousDiff.ico"];

			mFindNextToolButton.ToolTipText = mTranslator.Translate("FIND_NEXT_DIFFERENCE");
			mFindNextToolButton.Image = TSImages.ImageList.Images["NI_FileDiffer\\NextDiff.ico"];

			mFindNextOverToolButton.ToolTipText = mTranslator.Translate("FIND_NEXT_DIFFERENCE_OVER");
			mFindNextOverToolButton.Image = TSImages.ImageList.Images["NI_FileDiffer\\NextDiffOver.ico"];

			mOptionsToolButton.Text = mTranslator.Translate("OPTIONS");
			mOptionsToolButton.Image = TSImages.ImageList.Images["NI_FileDiffer\\Options.ico"];

			mViewButtonDropDown.Text = mTranslator.Translate("VIEW");
			mViewButtonDropDown.Image = TSImages.ImageList.Images["PropertyLoader\\View.ico"];

			mShowActualNameDisplayItem.Text = this.Translator.Translate("SHOW_ACTUAL_NAMES");
			mShowDisplayNameMenuItem.Text = this.Translator.Translate("SHOW_DISPLAY_NAMES");

			// The style table must be filled before UpdateToolStripLabels, which looks up the
			// insert, change and subitem styles in it.
			SetupDifferencesColorAndFontStyle();
			UpdateToolStripLabels();

			// Exactly one of the two view menu items starts checked, matching the stored naming
			// preference.
			if (DifferSettingsFile.ShowRawPropertyNames)
				mShowActualNameDisplayItem.Checked = true;
			else
				mShowDisplayNameMenuItem.Checked = true;
		}

		/// <summary>
		/// Adds six entries: diffNone gets the default style, inserts are blue, deletes red and
		/// struck out, changes green. Parents with differing children are bold in the window text
		/// color, and items marked for deletion are bold italic with two colors. No other
		/// DifferenceTypes value has an entry.
		/// </summary>
		private void SetupDifferencesColorAndFontStyle()
		{
			mDiffTypeAndColorFonStyleTable.Add(DifferenceTypes.diffNone, new ColorFontStyleCellInfo());
			
			mDiffTypeAndColorFonStyleTable.Add(DifferenceTypes.diffInsert, 
				new ColorFontStyleCellInfo(Color.Blue, FontStyle.Regular));
			mDiffTypeAndColorFonStyleTable.Add(DifferenceTypes.diffDelete, 
				new ColorFontStyleCellInfo(Color.Red, FontStyle.Strikeout));
			mDiffTypeAndColorFonStyleTable.Add(DifferenceTypes.diffChange,
				new ColorFontStyleCellInfo(Color.Green, FontStyle.Regular));

			mDiffTypeAndColorFonStyleTable.Add(DifferenceTypes.diffSubitemsHaveDifferences, 
				new ColorFontStyleCellInfo(SystemColors.WindowText, FontStyle.Bold));
			mDiffTypeAndColorFonStyleTable.Add(DifferenceTypes.diffMarkedForDeletion,
				new ColorFontStyleCellInfo(Color.Red, SystemColors.WindowText, (FontStyle.Bold | FontStyle.Italic)));
		}

		///<summary>
		///Gets the <see cref="DifferFileHolder"/> for the specified source type
		///</summary>
		public DifferFileHolder GetFileHolder(DifferSourceFiles sourceFile)
		{
			// With two files, destinationFile maps to index 0 and secondDestination to index 1.
			// Otherwise each maps one slot further; for example, with three files destinationFile
			// is index 1 and secondDestination is index 2. sourceFile is always index 0, and any
			// unlisted value gives null.
			switch (sourceFile)
			{
				case DifferSourceFiles.sourceFile:					
					return this.mFilesToDiffFileHolderList[0];
				case DifferSourceFiles.destinationFile:
					if (NumberOfFilesDiffed == 2)
						return this.mFilesToDiffFileHolderList[0];
					return this.mFilesToDiffFileHolderList[1];
				case DifferSourceFiles.secondDestination:
					if (NumberOfFilesDiffed == 2)
						return this.mFilesToDiffFileHolderList[1];
					return this.mFilesToDiffFileHolderList[2];
				case DifferSourceFiles.mergedFile:
					return this.mMergedFileHolder;
                default:
                    return null;
			}			
		}

		public bool HasEditingPriviledges(string customMessage)
		{
			// Returns whether the engine reports that the running application is an editor.
			return ((NationalInstruments.TestStand.Interop.API.Engine)this.mEngine).ApplicationIsEditor;
		}

		/// <summary>
		/// Asks the differ to cancel and sets the flag. The next tick that sees the differ complete
		/// then discards the results, clears the file list and raises CancelDiffing.
		/// </summary>
		public void CancelDiffingFiles()
		{
			this.mFileDiffer.Cancel(true, false);
			this.mDiffCancelled = true;
		}

		///<summary>
		///Notifies of changes to files. This function marks the file as being
		///modified and refreshes the controls.
		///</summary>
		public void MarkAsModified(DifferSourceFiles sourceFile)
		{
			// Uses the slot mapping of GetFileHolder, so it follows the same two-file versus
			// three-file rule. The column header and the legend are then redrawn.
			this.GetFileHolder(sourceFile).MarkAsModified();
			this.mDifferencesControl.UpdateColumnName(sourceFile);
			this.mFilesControl.Refresh();
		}

		///<summary>
		///Gets the display name used for the specified source.
		///</summary>
		public string GetFileName(DifferSourceFiles sourceFile)
		{			
			// Only the two destination slots get translated names; sourceFile, mergedFile and any
			// other value return an empty string.
			string fileName = "";
			switch (sourceFile)
			{
				case DifferSourceFiles.destinationFile:
					fileName = this.mTranslator.Translate("SOURCE");
					break;
				case DifferSourceFiles.secondDestination:
					fileName = this.mTranslator.Translate("DESTINATION");
					break;				
			}
			return fileName;
		}

		public string GetFileIndicators(DifferSourceFiles sourceFile)
		{
			return "";
		}

		private void UpdateToolStripLabels()
		{
			// The remaining-conflicts label is blanked. Each of the other three labels takes its
			// text from the translator and its style and color from the style table, so the legend
			// matches the grid.
			this.mRemainingConflictsStripLabel.Text = "";

			// Insertion
			ColorFontStyleCellInfo colorFontStyleInfo = GetDifferenceColorAndFontStyle(DifferenceTypes.diffInsert);

			this.mInsertionStripLabel.Text = this.mTranslator.Translate("INSERTION");
			// Each call builds a new Font from the label's current font with the type's style
			// applied.
			this.mInsertionStripLabel.Font = new Font(this.mInsertionStripLabel.Font, colorFontStyleInfo.FontStyle);
			this.mInsertionStripLabel.ForeColor = colorFontStyleInfo.FGColor;

			//Value Change
			colorFontStyleInfo = GetDifferenceColorAndFontStyle(DifferenceTypes.diffChange);

			this.mValueChangeStripLabel.Text = this.mTranslator.Translate("VALUE_CHANGE");
			this.mValueChangeStripLabel.Font = new Font(this.mValueChangeStripLabel.Font, colorFontStyleInfo.FontStyle);
			this.mValueChangeStripLabel.ForeColor = colorFontStyleInfo.FGColor;

			// Change In Subproperties
            colorFontStyleInfo = GetDifferenceColorAndFontStyle(DifferenceTypes.diffSubitemsHaveDifferences);

			this.mChangeInSubPropertiesStripLabel.Text = this.mTranslator.Translate("SUBPROPERTIES_DIFFERENCES");
			this.mChangeInSubPropertiesStripLabel.Font = new Font(this.mChangeInSubPropertiesStripLabel.Font, colorFontStyleInfo.FontStyle);
			this.mChangeInSubPropertiesStripLabel.ForeColor = colorFontStyleInfo.FGColor;
		}

		private void UpdateNavigationButtons()
		{
			// Navigation needs at least one individual difference under the root. With no differ
			// yet, all four find buttons are disabled.
			bool diffsReady = (this.mFileDiffer != null ? this.mFileDiffer.RootDifference.ChildrenHaveIndividualDifferences : false);

			this.mFindPreviousOverToolButton.Enabled = diffsReady;
			this.mFindPreviousToolButton.Enabled = diffsReady;
			this.mFindNextToolButton.Enabled = diffsReady;
			this.mFindNextOverToolButton.Enabled = diffsReady;
		}

		/// <summary>
		/// ApplyFilters passes true to rebuild the grid. The completion and failure paths of a diff
		/// pass false; on completion, SetRootDiff has just loaded the new root.
		/// </summary>
		public void RefreshViews(bool rebuildDifferences)
		{
			if (rebuildDifferences)
			{
				this.mDifferencesControl.Rebuild();
			}
			// Column names depend on the file holders, so they are updated only when a file list
			// is present.
			if (NumberOfFilesDiffed > 0)
			{
				this.mDifferencesControl.UpdateColumnNames();
			}

			this.mDifferencesControl.Refresh();
			this.mFilesControl.Refresh();

			// Expand all and collapse all need a differ whose root has child differences. The
			// under-item variants also need a selected row.
			this.mExpandAllToolButton.Enabled = ((this.mFileDiffer != null) && (this.mFileDiffer.RootDifference.NumberOfChildDifferences > 0));
			this.mCollapseAllToolButton.Enabled = ((this.mFileDiffer != null) && (this.mFileDiffer.RootDifference.NumberOfChildDifferences > 0));
			this.mExpandAllUnderItemToolButton.Enabled = ((this.mFileDiffer != null) && 
														 (this.mFileDiffer.RootDifference.NumberOfChildDifferences > 0) && 
														 (this.mDifferencesControl.DifferencesPropertyPanel.SelectedRows.Count > 0));
			this.mCollapseAllUnderItemToolButton.Enabled = ((this.mFileDiffer != null) && 
															(this.mFileDiffer.RootDifference.NumberOfChildDifferences > 0) && 
															(this.mDifferencesControl.DifferencesPropertyPanel.SelectedRows.Count > 0));
			this.UpdateToolStripLabels();
			this.UpdateNavigationButtons();
		}

		/// <summary>
		/// Clears the differences while the child controls still exist, then has each child clean
		/// up and drops every reference. The control cannot be used afterwards.
		/// </summary>
		public void CleanupForExit()
		{
			ClearDifferencesInfo();
			mFilesToDiffFileHolderList = null;
			mTranslator = null;			
			mFilesControl.CleanupForExit();
			mDifferencesControl.CleanupForExit();
			mFiltersControl.CleanupForExit();

			mFilesControl = null;
			mDifferencesControl = null;
			mFiltersControl = null;

			mApp = null;
			mEngine = null;
		}

		///<summary>
		///Saves the layout info for columns to the ini file.
		///</summary>
		public void SaveLayout()
		{
			// A collapsed panel's splitter distance is not written, so the last visible position
			// stays stored.
			if (!mDiffsAndFilterSplitContainer.Panel2Collapsed)
				mDifferSettingsFile.DiffsAndFilterSplitterPosition = mDiffsAndFilterSplitContainer.SplitterDistance;

			if (!mFilesAndDiffsSplitContainer.Panel1Collapsed)
				mDifferSettingsFile.DiffsAndFilesSplitterPosition = mFilesAndDiffsSplitContainer.SplitterDistance;

			this.mFilesControl.SaveColumnWidths(mDifferSettingsFile);
			this.mDifferencesControl.SaveColumnWidths(mDifferSettingsFile);			
		}

		///<summary>
		///Clears data associated with differences.  Should be called prior
		///to working on new differences or when exiting.
		///</summary>
		public void ClearDifferencesInfo()
		{
			// The child controls drop the old root before the differ's COM object is released.
			mFilesControl.ClearDifferencesInfo();
			mDifferencesControl.SetRootDiff(null, true, null);

			if (mFileDiffer != null)
			{
				// FinalReleaseComObject applies only when the differ is a COM wrapper; the field
				// is cleared either way.
				if (Marshal.IsComObject(mFileDiffer))
					Marshal.FinalReleaseComObject(mFileDiffer);
				mFileDiffer = null;
			}
			
			// Resetting the flag here means a cancel from a previous diff cannot discard the next
			// one.
			mDiffCancelled = false;

			MiscUtil.DoSynchronousGCForCOMObjectDestruction();
		}

		/// <summary>
		/// Throws KeyNotFoundException for any difference type that
		/// SetupDifferencesColorAndFontStyle did not add, and for every type before
		/// InitializeControl has run.
		/// </summary>
		public ColorFontStyleCellInfo GetDifferenceColorAndFontStyle(DifferenceTypes diffType)
		{
			ColorFontStyleCellInfo info = new ColorFontStyleCellInfo();
			info = this.mDiffTypeAndColorFonStyleTable[diffType];
			return info;
		}

		///<summary>
		///Applies a collection of new filters to the differences. 
		///filterOptions is a combination of FilterOptions constants
		///ORed together.
		///</summary>
		public void ApplyFilters(int filterOptions)
		{
			// The new filter is stored in the settings before the differ applies it, so a later
			// DiffFiles also starts with it. Without a differ, only the setting and the views
			// change.
			using (new AutoWaitCursor())
			{
				this.mDifferSettingsFile.FilterOptions = filterOptions;
				
				if (mFileDiffer != null)
				{
					this.mFileDiffer.ApplyFilters(filterOptions);
				}
				RefreshViews(true);
			}
		}

		/// <summary>
		/// Passing null reuses the previous file list, so the same files are compared again with
		/// the current settings. The toolbar is reset only when a new list is given.
		/// </summary>
		public void DiffFiles(IList<DifferFileHolder> filesToDiffFileHolderList)
		{
			if (filesToDiffFileHolderList != null)
			{
				mFilesToDiffFileHolderList = filesToDiffFileHolderList;

				// The options separator is shown only for two-way comparisons.
				mOptionsSeperator.Visible = (NumberOfFilesDiffed == 2);
				mExpandAllToolButton.Enabled = (this.mFilesToDiffFileHolderList.Count > 0);
				mCollapseAllToolButton.Enabled = (this.mFilesToDiffFileHolderList.Count > 0);

				mFindNextToolButton.Enabled = (this.mFilesToDiffFileHolderList.Count > 0);
				mFindNextOverToolButton.Enabled = (this.mFilesToDiffFileHolderList.Count > 0);
				mFindPreviousToolButton.Enabled = (this.mFilesToDiffFileHolderList.Count > 0);
				mFindPreviousOverToolButton.Enabled = (this.mFilesToDiffFileHolderList.Count > 0);

			}

			// The view state must be captured before ClearDifferencesInfo empties the grid, or
			// nothing would be left to restore.
			mExpansionSelectionState.mSelectionState = this.mDifferencesControl.GetSelectionState();
			mExpansionSelectionState.mExpansionState = this.mDifferencesControl.GetExpandedState();

			ClearDifferencesInfo();

			// Each option is explicitly set or cleared from the settings, whatever its previous
			// value. For example, with RequireStepIdsToMatch true and AutomaticTypeMerging false,
			// doIdsMatter is set while compareTypes and dontExpandUnknownTypes are cleared.
			if (mDifferSettingsFile.RequireStepIdsToMatch)
				mDifferOptions |= (int)DifferringOptions.doIdsMatter;
			else
				mDifferOptions &= ~(int)DifferringOptions.doIdsMatter;

			if (mDifferSettingsFile.TreatFirstFileAsBaseForTwoWay)
				mDifferOptions |= (int)DifferringOptions.mergeTwoFilesIntoFirst;
			else
				mDifferOptions &= ~(int)DifferringOptions.mergeTwoFilesIntoFirst;

			if (mDifferSettingsFile.AutomaticTypeMerging)
			{
				mDifferOptions |= (int)DifferringOptions.compareTypes;
				// dontExpandUnknownTypes is set only when type comparison is on and
				// LoadProcessModel is true.
				if (mDifferSettingsFile.LoadProcessModel)
					mDifferOptions |= (int)DifferringOptions.dontExpandUnknownTypes;
				else
					mDifferOptions &= ~(int)DifferringOptions.dontExpandUnknownTypes;
			}
			else
			{
				mDifferOptions &= ~(int)DifferringOptions.compareTypes;
				mDifferOptions &= ~(int)DifferringOptions.dontExpandUnknownTypes;
			}

			// An empty list skips the differ and raises EndDiffing at once, without CancelDiffing.
			if (mFilesToDiffFileHolderList.Count > 0)
			{
				List<NationalInstruments.TestStand.Interop.API.PropertyObjectFile> files = new List<NationalInstruments.TestStand.Interop.API.PropertyObjectFile>(mFilesToDiffFileHolderList.Count);

				for (int i = 0; i < mFilesToDiffFileHolderList.Count; i++)
				{
					files.Add(mFilesToDiffFileHolderList[i].FileObject);
				}

				try
				{
					mFileDiffer = new FileDifferClass();
					// Only the buildOrIgnoreFlags bits of the current filter are kept.
					mFileDifferPrevBuildIgnoreFlag = mDifferSettingsFile.FilterOptions & (int)DifferFilterOptions.buildOrIgnoreFlags;
					mFileDiffer.DiffFiles(files.ToArray(), mDifferOptions, mDifferSettingsFile.FilterOptions);

					OnInitialNumberOfPropertiesToDiff(new EventArgs());
					// The results are not read here; the timer reads them once IsComplete reports
					// completion.
					mGetProcessedPropertiesCountTimer.Enabled = true;
				}
				catch (Exception e)
				{
					// A failed start leaves no differ and no file list. The sequence is
					// CancelDiffing, then a view refresh without rebuilding, then EndDiffing.
					this.mDiffCancelled = true;
					MiscUtil.DisplayException(mEngine, this.App.MessageBoxCaption, e);
					mFilesToDiffFileHolderList = null;
					mFileDiffer = null;

					OnCancelDiffing(new EventArgs());
					RefreshViews(false);
					OnEndDiffing(new EventArgs());
				}
			}
			else
			{
				OnEndDiffing(new EventArgs());
			}
		}

		/// <summary>
		/// Progress is reported on every tick. Once the differ is complete, the timer stops,
		/// progress is reported a final time, and the results are shown or discarded according to
		/// the cancel flag.
		/// </summary>
		private void mGetProcessedPropertiesCountTimer_Tick(object sender, EventArgs e)
		{
			OnUpdateNumberOfPropertiesProcessed(new EventArgs());

			if (mFileDiffer.IsComplete(false, false))
			{
				mGetProcessedPropertiesCountTimer.Enabled = false;
				OnUpdateNumberOfPropertiesProcessed(new EventArgs());

				if (!mDiffCancelled)
				{
					// The legend and the grid receive the same root. Inside the property panel's
					// AutoUpdate scope, the expansion and selection saved before the diff are
					// restored.
					mFilesControl.RootDiff = mFileDiffer.RootDifference;
					mDifferencesInTypes = mFileDiffer.DifferencesInTypes;

					using (new WndPropertyPanel.AutoUpdate(mDifferencesControl.DifferencesPropertyPanel))
					{
						mDifferencesControl.SetRootDiff(mFileDiffer.RootDifference, true, mDifferSettingsFile);
						mDifferencesControl.RestoreExpandedState(mExpansionSelectionState.mExpansionState);
						mDifferencesControl.RestoreSelectionState(mExpansionSelectionState.mSelectionState);
					}
				}
				else
				{
					// A cancelled diff drops the differ and the file list, so SetFileInfo below
					// receives null.
					mFilesToDiffFileHolderList = null;
					mFileDiffer = null;

					OnCancelDiffing(new EventArgs());
				}

				// Runs on both branches. EndDiffing is raised before the final view refresh.
				mFilesControl.SetFileInfo(mFilesToDiffFileHolderList, mDifferSettingsFile);

				OnEndDiffing(new EventArgs());

				RefreshViews(false);
			}
		}

		/// <summary>
		/// Called by the hosting app if it wants to check hotkeys before we do.
		/// </summary>
		public void HandleKeyDown(KeyEventArgs e)
		{
			// Sends the key through the same shortcut handling as keys typed into this control.
			OnKeyDown(e);
		}

		/// <summary>
		/// Handles the user's keystrokes; a key taken as a shortcut goes no further (SuppressKeyPress also marks it handled).
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Ctrl+Shift+P and Ctrl+Shift+N search into children, while Ctrl+Shift+O and
			// Ctrl+Shift+B step over them. F8 and F7 without modifiers search into children. All
			// of these need a differ with individual differences, whereas Ctrl+P opens the options
			// dialog even when no diff exists.
			bool diffsReady = (this.FileDiffer != null ? this.FileDiffer.RootDifference.ChildrenHaveIndividualDifferences : false);

			// Ctrl+Shift is tested first, so Ctrl+Shift+P never reaches the Ctrl+P options branch.
			if (e.Shift && e.Control)
			{
				using (new AutoWaitCursor())
				{
					if (diffsReady)
					{
						if (e.KeyCode == Keys.P)
						{
							e.SuppressKeyPress = true;
							this.mDifferencesControl.FindPreviousDifference(true);
						}
						else if (e.KeyCode == Keys.N)
						{
							e.SuppressKeyPress = true;
							this.mDifferencesControl.FindNextDifference(true);
						}
						else if (e.KeyCode == Keys.O)
						{
							e.SuppressKeyPress = true;
							mDifferencesControl.FindNextDifference(false);
						}
						else if (e.KeyCode == Keys.B)
						{
							e.SuppressKeyPress = true;
							this.mDifferencesControl.FindPreviousDifference(false);
						}
					}
				}
			}
			else if (e.Control)
			{
				if (e.KeyCode == Keys.P)
				{
					e.SuppressKeyPress = true;
					DisplayOptionsDialog();
				}
			}
			else
			{
				if (diffsReady)
				{
					if (e.KeyCode == Keys.F8)
					{
						e.SuppressKeyPress = true;
						this.mDifferencesControl.FindNextDifference(true);
					}
					else if (e.KeyCode == Keys.F7)
					{
						e.SuppressKeyPress = true;
						this.mDifferencesControl.FindPreviousDifference(true);
					}
				}
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Outside the designer, the stored splitter position is applied. This reads the
			// settings file, so InitializeControl must run before the control loads.
			if (!this.DesignMode)
			{
				this.mDiffsAndFilterSplitContainer.SplitterDistance = this.mDifferSettingsFile.DiffsAndFilterSplitterPosition;
			}
		}

		private void mDifferencesControl_SelectedRowChanged(object sender, SelectionChangedEventArgs e)
		{
			if (e != null)
			{
				// A LastRowChanged of -1 disables the under-item buttons; any other row index
				// enables them.
				this.mExpandAllUnderItemToolButton.Enabled = !(e.LastRowChanged == -1);
				this.mCollapseAllUnderItemToolButton.Enabled = !(e.LastRowChanged == -1);
			}
		}

		private void mExpandAllToolButton_Click(object sender, EventArgs e)
		{
			ExpandAll();
		}

		private void mCollapseAllToolButton_Click(object sender, EventArgs e)
		{
			CollapseAll();
		}
		private void mCollapseAllUnderItemToolButton_Click(object sender, EventArgs e)
		{
			CollapseAllUnderSelectedItem();
		}

		private void mExpandAllUnderItemToolButton_Click(object sender, EventArgs e)
		{
			ExpandAllUnderSelectedItem();
		}

		/// <summary>
		/// The Over buttons pass false and the plain ones pass true, matching the keyboard
		/// shortcuts in OnKeyDown.
		/// </summary>
		private void mFindPreviousOverToolButton_Click(object sender, EventArgs e)
		{
			this.FindPreviousDifference(false);
		}

		private void mFindPreviousToolButton_Click(object sender, EventArgs e)
		{
			this.FindPreviousDifference(true);
		}

		private void mFindNextToolButton_Click(object sender, EventArgs e)
		{
			this.FindNextDifference(true);
		}

		private void mFindNextOverToolButton_Click(object sender, EventArgs e)
		{
			this.FindNextDifference(false);
		}

		private void mOptionsToolButton_Click(object sender, EventArgs e)
		{
			DisplayOptionsDialog();
		}

		///<summary>
		///Selects the previous difference in the grid, starting at the currently
		///selected row.
		///</summary>
		public void FindPreviousDifference(bool searchChildren)
		{
			using (new AutoWaitCursor())
			{
				this.mDifferencesControl.FindPreviousDifference(searchChildren);
			}
		}

		///<summary>
		///Selects the next difference in the grid, starting at the currently
		///selected row.
		///</summary>
		public void FindNextDifference(bool searchChildren)
		{
			using (new AutoWaitCursor())
			{
				this.mDifferencesControl.FindNextDifference(searchChildren);
			}
		}

		///<summary>
		///Expands all differences in the grid.
		///</summary>
		public void ExpandAll()
		{
			this.mDifferencesControl.ExpandAll();
		}

		///<summary>
		///Collapses all differences in the grid.
		///</summary>
		public void CollapseAll()
		{
			this.mDifferencesControl.CollapseAll();
		}

		///<summary>
		///Expands the differences that have their own differences under the currently selected row.
		///</summary>
		public void ExpandAllUnderSelectedItem()
		{
			this.mDifferencesControl.ExpandCollapseAllUnderSelectedItem(true);
		}

		///<summary>
		///Collapses the differences that have their own differences under the currently selected row.
		///</summary>
		public void CollapseAllUnderSelectedItem()
		{
			this.mDifferencesControl.ExpandCollapseAllUnderSelectedItem(false);
		}

		///<summary>
		///Shows the options dialog.
		///</summary>
		public void DisplayOptionsDialog()
		{
			// Opens on the options tab with the shared settings file. Nothing here refreshes the
			// views or re-diffs after the dialog closes.
			using (ImportPreviewOptionsForm form = new ImportPreviewOptionsForm(mEngine, mDifferSettingsFile, (int)ImportPreviewOptionTabs.optionsTab))
			{
				form.ShowDialog();
			}
		}

		private void mViewButtonDropDown_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Items are matched by Name, and any item other than the display-name item counts as
			// choosing actual names. The two items are kept mutually exclusive, and the preference
			// is stored before the legend, grid and breadcrumb panel are redrawn.
			if (e.ClickedItem.Name == mShowDisplayNameMenuItem.Name)
			{
				mShowDisplayNameMenuItem.Checked = true;
				mShowActualNameDisplayItem.Checked = false;
				this.DifferSettingsFile.ShowRawPropertyNames = false;
			}
			else
			{
				mShowDisplayNameMenuItem.Checked = false;
				mShowActualNameDisplayItem.Checked = true;
				this.DifferSettingsFile.ShowRawPropertyNames = true;
			}

			mFilesControl.RefreshFileBackgroundColor();
			mDifferencesControl.Refresh();
			mDifferencesControl.RefreshBreadCrumbFlowLayoutPanel();
		}
	}
}
