using NationalInstruments.TestStand.Interop.API;
using System.Collections.Generic;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Summary description for TSIDocument.
	/// </summary>
	public interface ITSDocument
    {
		#region Properties

		/// <summary>
		/// Provides caption information
		/// </summary>
		void UpdateCaption();

		/// <summary>
		/// Refreshes the views
		/// </summary>
		void RefreshViews(object objToExcludeFromRefreshing, RefreshInfoFlags flags);

		/// <summary>
		/// Returns the file holder for a particular document 
		/// </summary>
		ITSFileHolder FileHolder { get;}

		/// <summary>
		/// Returns a list of all the filsefileHolder for a particular document 
		/// </summary>
        List<ITSFileHolder> AllFileHolders { get;}

		///	<summary>
		/// Update the specified type in this document and any other currently open
		/// document.	
		/// </summary>
		void UpdateForChangedType(PropertyObject type); 

		/// <summary>
		/// Update the specified type in this document and any other currently open
		/// document.	
		/// </summary>
		/// <param name="type"></param>
		/// <param name="file"></param>
		void UpdateForTypeAddedOrRemoved(bool added, PropertyObject type, PropertyObjectFile file);

		/// <summary>
		/// Returns the undostack associated with this document
		/// </summary>
		UndoStack UndoStack{get;}
        #endregion // Properties
        #region Methods
        /// <summary>
        /// Informs the sequence editor and sequence file views of the save-as operation
        /// </summary>
        /// <param name="originalPath">The fullpath of the file before it was saved as.</param>
        void  OnPathChangedBySaveAs(string originalPath);

        /// <summary>
        /// This is called after the file is unlocked so that views can leave their read-only state.
        /// </summary>
        void RefreshForFileUnlock();
#endregion
	}
}
