using NationalInstruments.TestStand;
using System.Diagnostics.CodeAnalysis;

namespace NationalInstruments.TestStand.TSUtils
{
	/// <summary>
	/// In this release, the GenericPropertyObjectList.SetSelectedObjects() 
	/// method allows you to specify a collection of objects that will be used
	/// in place of each individual property page's objects, but which will
	/// display when called.  If you are using custom UI classes to handle
	/// your editor, you should consider using this class to allow clipboard
	/// functionality (cut, copy, paste, delete, etc.) for those objects.
	/// </summary>
    [SuppressMessage( "Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix" )]
	public interface IEditSupport
	{
		#region Clipboard Menu Commands

		/// <summary>
		/// Returns true if the object can cut, else returns false.
		/// </summary>
		bool CanCut( );

		/// <summary>
		/// Returns true if the object can copy, else returns false.
		/// </summary>
		bool CanCopy( );
		
		/// <summary>
		/// Returns true if the object can paste, else returns false.
		/// </summary>
		bool CanPaste( );
		
		/// <summary>
		/// Returns true if the object can delete, else returns false.
		/// </summary>
		bool CanDelete( );
		
		/// <summary>
		/// Returns true if the object can select all, else returns false.
		/// </summary>
		bool CanSelectAll( );

        /// <summary>
        /// Returns true if the object can rename, else returns false.
        /// </summary>
        bool CanRename();

		/// <summary>
		/// Performs the cut command.
		/// </summary>
		void DoCut( );

		/// <summary>
		/// Performs the copy command.
		/// </summary>
		void DoCopy( );

		/// <summary>
		/// Performs the paste command.
		/// </summary>
		void DoPaste();
		
		/// <summary>
		/// Performs the delete command.
		/// </summary>
		void DoDelete();
		
		/// <summary>
		/// Performs the select all command.
		/// </summary>
		void DoSelectAll();

        /// <summary>
        /// This should only be called after CanRename returns true, the same as with the other
        /// Can/Do pairs.
        /// </summary>
        void DoRename();
		#endregion // Clipboard Menu Commands
	}
}
