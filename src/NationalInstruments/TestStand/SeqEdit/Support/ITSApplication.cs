using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Ax;
using System.Collections;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Summary description for IITApplication
	/// </summary>
	public interface ITSApplication
    {
		#region Interface

		/// <summary>
		/// Returns the global engine.
		/// </summary>
		[SuppressMessage( "Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Engine" )]
        Engine Engine { get; }

		/// <summary>
		/// Returns the global AxApplicationMgr.
		/// </summary>
		AxApplicationMgr ApplicationManager { get; }

		/// <summary>
		/// Returns the sequence file holder for the specified fileName, 
		/// loading the sequence file into memory if necessary.
		/// </summary>
		SequenceFile GetLoadedSequenceFile(string fullPath);

		/// <summary>
		/// Checks all loaded sequence files to see if they have changed on disk.
		/// If so, the sequence files are loaded into this application and its child
		/// views refreshed.
		/// </summary>
		void CheckToLoadModifiedDiskFiles();

		/// <summary>
		/// Retrieves the standard clipboard menu commands.
		/// <see cref="IClipboardMenuSupport"/>
		/// </summary>
        void AddStandardClipboardMenuItems(ArrayList menuItems);
		#region File Holder Section

		/// <summary>
		/// Calls GetFileHolder function and returns the associated fileholder 
		/// </summary>
		ITSFileHolder GetFileHolder(string fullpath);

		/// <summary>
		/// Calls GetFileHolder function and returns the associated fileholder 
		/// </summary>
		ITSFileHolder GetFileHolder(int fileId);

		/// <summary>
		/// Returns the workspace file holder
		/// </summary>
		ITSFileHolder WorkspaceFileHolder { get;}

		/// <summary>
		/// Calling this method causes all open document windows to refresh.
		/// This method should only be used when the change to a document
		/// is independent of any of its referenced types being changed.
		/// If you alter the value of any sequence file or types or types within
		/// a sequence file, or any type anywhere, you should call the
		/// NotifyTypeAddedOrRemoved or MarkAsModified methods instead.
		/// 
		/// If 'refreshSCCStateOnly' is true, requests that each open document
		/// window update its SCC states.
		/// </summary>
		void RefreshWorkspaceView(bool refreshSCCStateOnly);

		/// <summary>
		/// If a read-only source file is marked with a particular attribute, TestStand
		/// can make the local copies editable based on what a user specifies in the
		/// TestStand Edit Options dialog box.
		/// 
		/// This property tells you whether the local copy has been made available for
		/// editing as specified by the user.
		/// </summary>
		bool AllowEditingOfReadOnlyFiles { get;}

		#endregion // File Holder Section
		#region Execution Section

		/// <summary>
		/// Returns the number of active executions.
		/// <seealso cref="NumberOfExecutionsRunning"/>
		/// <seealso cref="NumberOfExecutionsPaused"/>
		/// <seealso cref="NumberOfExecutionsStopped"/>
		/// </summary>
		int NumberOfExecutions { get;}

		/// <summary>
		/// Returns the number of executions currently running.
		/// <seealso cref="NumberOfExecutions"/>
		/// <seealso cref="NumberOfExecutionsPaused"/>
		/// <seealso cref="NumberOfExecutionsStopped"/>
		/// </summary>
		int NumberOfExecutionsRunning { get;}

		/// <summary>
		/// Returns the number of executions currently paused.
		/// <seealso cref="NumberOfExecutions"/>
		/// <seealso cref="NumberOfExecutionsRunning"/>
		/// <seealso cref="NumberOfExecutionsStopped"/>
		/// </summary>
		int NumberOfExecutionsPaused { get;}

		/// <summary>
		/// Returns the number of executions currently stopped.
		/// <seealso cref="NumberOfExecutions"/>
		/// <seealso cref="NumberOfExecutionsRunning"/>
		/// <seealso cref="NumberOfExecutionsPaused"/>
		/// </summary>
		int NumberOfExecutionsStopped{ get;}

		#endregion // Execution Section
		#region View Refresh Methods

		/// <summary>
		/// NotifyTypeAddedOrRemoved is intended just for sequence editors so they
		/// can indicate that a type has been added or removed so all open document
		/// windows can refresh themselves to update any type references.
		/// 
		/// This method and RefreshForAddUsedTypes are the core of TestStand's
		/// Types Overview system. This method lets TestStand know that a type was
		/// created, inserted or deleted from either the current sequence file
		/// or its child sequence files in order to update the Types Overview
		/// panel for the current sequence file. Such an update will also occur
		/// later whenever that sequence file is reloaded. This does not cause
		/// other sequence file or types views to get updated to reflect the new hierarchy
		/// of referenced files. To do that, view must monitor such changes on
		/// its own and update themselves as necessary.
		/// </summary>
		/// <param name="added">
		/// True if the type was added or ioconfig, else False.
		/// </param>
		/// <param name="type">The type to add to or remove from this application's type lists.</param>
		/// <param name="file">The sequence file containing the type. Set to null, if the file is a types or ioconfig file</param>
		void NotifyTypeAddedOrRemoved(bool added, PropertyObject type, PropertyObjectFile file);

		/// <summary>
		/// Refreshes all document windows for TestStand.
		/// </summary>
        void RefreshAllViews(object objToExcludeFromRefreshing, RefreshInfoFlags flags);
		#endregion // View Refresh Methods
		#region App Info

		/// <summary>
		/// Returns a localized string appropriate for use as the caption in message boxes.
		/// </summary>
		string MessageBoxCaption { get; }
		#endregion // App Info
		#region Refreshing Open Documents

		/// <summary>
		/// This is the counterpart of NotifyTypeAddedOrRemoved and refreshes the type usage of the
		/// given file holder.
		/// </summary>
		void RefreshForAddUsedTypes(ITSFileHolder fileHolder);

		/// <summary>
		/// Returns a shortcut for the specified command.
		/// </summary>
		Shortcut ResolveShortcut(string commandName);
		#endregion // Refreshing Open Documents
		#region TopLevelForm Property

		/// <summary>
		/// General Global accessor to current Application MainFrame
		/// </summary>
		Form TopLevelForm { get; }
		#endregion // TopLevelForm Property

		/// <summary>
		/// While this is true, the RefreshWindows UI message is ignored so that refreshes requested
		/// elsewhere are not repeated.
		/// </summary>
		bool IgnoreUIMsg_RefreshWindows{get;set;}

		/// <summary>
		/// The drag arguments are passed through unchanged to the file drop handling.
		/// </summary>
		void DropFile(DragEventArgs e);
		/// <summary>
		/// This opens the test vectors table for the given sweep loop step and its parameter input
		/// stream.
		/// </summary>
		void ShowSweepLoopTestVectorsTable(Step sweepLoopStep, PropertyObject record,
		  ParameterizedInputRecordStream inputStream, ParametricSweepParametersUserControl sweepLoopParametersUserControl,
          TestVectorsTableLocationsDetail testVectorsTableLocationsDetail);
		#endregion // Interface
	}
}
