using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using TSFileDiffer.Interop;

namespace FileDifferUI
{
	public enum ColumnId
	{
		/// <summary>
		/// Item is 100 so that it stays outside the 0 to 3 range used for file columns.
		/// </summary>
		Item	= 100,
		Base	= 0,
		Merge	= 1,
		File1	= 2,
		File2	= 3
	}

    /// <summary>
    /// We create this interface so the UI above us will allow
    /// access to these variables directly when needed.
    /// </summary>
	public interface IDifferControl
	{
		#region Properties
		ITranslator Translator{ get; }
		Engine Engine { get; }
		int NumberOfFilesDiffed { get; }
		bool AllowEditingOfReadOnlyFiles  { get; }
		bool ShowRawPropertyNames  { get; }
		FileDifferSettingsFile DifferSettingsFile  { get; }
		FileDiffer FileDiffer  { get; }
		/// <summary>
		/// The value is an integer flag mask, like the one ApplyFilters takes.
		/// </summary>
		int FileDifferPrevBuildIgnoreFlag { get; }
		ITSApplication App { get; }
		int FilesAndDiffsSplitterDistance  { get; set; }
		DifferFileHolder MergedFileHolder { get; set; }
		/// <summary>
		/// Returns true if there are any changes in the Diffs with
		/// regard to types.
		/// </summary>
		bool DifferencesInTypes { get; }
		#endregion

		#region Methods

		void ApplyFilters(int filterOptions);
		string GetFileName(DifferSourceFiles sourceFile);
        string GetFileIndicators(DifferSourceFiles sourceFile);
        DifferFileHolder GetFileHolder(DifferSourceFiles sourceFile);
        ColorFontStyleCellInfo GetDifferenceColorAndFontStyle(DifferenceTypes diffType);
        
        /// <summary>
        /// This function is to be called before an edit is allowed to occur.
        /// It will check if the moveable and see if it can delete / cut this object.
        /// </summary>
        /// <param name="customMessage">Message that can be supplied so the message box
        /// can be customized to the requirements of the caller.</param>
        /// <returns>True if the user can delete</returns>       
		bool HasEditingPriviledges(string customMessage);
        
        void MarkAsModified(DifferSourceFiles sourceFile);
        void RefreshViews(bool rebuildDifferences);
        void SaveModifiedFiles();
        /// <summary>
        /// fileToSelect is an index of the file to select after opening.
        /// </summary>
        void OpenNewFiles(bool reuseFiles, int fileToSelect);
        /// <summary>
        /// When promptToOverrideMergedFile is true, the user is asked before the existing merged
        /// file is replaced.
        /// </summary>
        void ReDiffFiles(bool promptToOverrideMergedFile);

		#endregion
	}

	public interface ILegendControl
	{
		System.Drawing.Color GetFileBGColor(DifferSourceFiles sourceFile);
	}
}
