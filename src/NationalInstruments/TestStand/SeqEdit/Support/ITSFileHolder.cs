using System.Diagnostics.CodeAnalysis;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Summary interface for TSIFileHolder
	/// </summary>
	public interface ITSFileHolder
    {
		#region Methods

		#region TypesMethods

		/// <summary>
		/// Adds any used type
		/// </summary>
		void AddUsedTypes(PropertyObject obj, TypeUsageList typesUsed);
        #endregion // TypesMethods
        #region Properties

		/// <summary>
		/// This returns true when the change count has risen since RecordChangeCount last stored
		/// it.
		/// </summary>
		bool ChangeCountIncremented();
		
		/// <summary>
		/// Records the given file's current change count.
		/// </summary>
		void RecordChangeCount();

		/// <summary>
		/// Controls the setting where the system will checkout the file without
		/// prompting the user
		/// </summary>
		bool PromptForCheckout{get;set;}

		/// <summary>
		/// Returns the underlying PropertyObjectFile
		/// </summary>
		PropertyObjectFile FileObject {get;}

        /// <summary>
        /// Checks to see if this file has been modified by another application and if so,
        /// and if this file has not been modified by this sequence editor, reloads
        /// the sequence file. This method never displays a user interface if it needs
        /// to reload the file, so as not to be distracting to the user during run-time.
        /// </summary>
        /// <returns>True if the file was already marked as modified by user or gets
        /// modified by a reload.</returns>
        bool ReloadIfModifiedDiskFile(ReloadOptions reloadOptions);
		#endregion // Properties
		#region Properties
   		
		#region State Properties

		/// <summary>
		/// Returns if the sequence file is read-only
		/// </summary>
		bool IsReadOnly { get;}
						
		/// <summary>
		/// Returns a bool representing the modified status of the underlying documents
		/// </summary>
		bool IsModified { get;}
					
		/// <summary>
		/// Returns a boole reprsenting if the file has been modified by a user
		/// </summary>
		bool IsModifiedByUser { get;}
	
		/// <summary>
		/// Returns a string representing the display name of the file
		/// </summary>
		string DisplayName { get;}
		#endregion // State Properties
		#endregion // Properties
		#region IFileEditHolder

		/// <summary>
		/// Called internally by the edit manager when an edit is made.  This method
		/// alters the change count of the underlying sourceFile.
		/// </summary>
		void MarkAsModified();
		#endregion // IFileEditHolder
		#region File commands

		/// <summary>
		/// Returns true if the file has been saved at least once.
		/// </summary>
		bool CanSave();

		/// <summary>
		/// Returns true if the file has been saved at least once.
		/// </summary>
		bool CanSaveAs();

		/// <summary>
		/// Saves the file.  If the file has never been saved a SaveAs dialog box
		/// is displayed.
		/// </summary>
		bool Save();

		/// <summary>
		/// Displays a Save As dialog box that allows the user to save the file in a
		/// new location.
		/// </summary>
		bool SaveAs();

		/// <summary>
		/// Performs user interface for a SaveAs and adds it to source code control if the user wishes.
		/// Returns True if the path changes.
		/// </summary>
		bool SaveForCloseWindow();

		/// <summary>
		/// Returns True if the current user can save the document to disk.  Always returns True in
		/// single-user mode.
		/// </summary>
		bool CurrentUserHasSavePrivilege { get;}

		/// <summary>
		/// Returns True if the current user can edit the document in memory.  Always returns True in
		/// single-user mode.
		/// </summary>
		bool CurrentUserHasEditPrivilege { get;}

		/// <summary>
		/// Returns the caption for the specified document
		/// </summary>
		string GetCaption(bool withFileState);

		/// <summary>
		/// Returns the file status associated with a fileholder
		/// </summary>
		string GetCaptionFileState();

        /// <summary>
		/// Refreshes the on-screen views of this file.
		/// </summary>
		void RefreshViews(object objToExcludeFromRefreshing, RefreshInfoFlags flags);
		#endregion File commands

		/// <summary>
		/// Returns the associated Document for this filehandle
		/// </summary>
		ITSDocument Document { get;}
		#region Edit Rights
		/// <summary>
		/// returns true if its not read only or can be made editable (allowed by prefs)
		/// </summary>
		bool CanEdit(bool allowWhileExecuting);
	
		/// <summary>
		/// if allowed by readonly settings and SCC makes it editable (may allow with prompting)
		/// </summary>
		bool PrepareToEdit(bool allowWhileExecuting);

		/// <summary>
		/// This is the full path of the file, which GetFileHolder(string) uses as its lookup key.
		/// </summary>
		string FilePath{get;}
        #endregion


        #endregion
    }
}
