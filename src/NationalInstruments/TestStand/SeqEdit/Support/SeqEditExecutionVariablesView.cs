/*
 * A variables view that connects edits made in an execution-variables display to the sequence
 * editor's file holders. The constructor stores the application and file holder, initializes the
 * base view with the engine and executions, and then wires four handlers. CanEditFile and
 * EditingFile find the file holder that owns the edited file: the view's own holder when the file
 * matches, otherwise one looked up by file Id. They ask that holder whether editing is allowed and
 * point the event's data at its file object. FileEdited marks that holder modified and refreshes
 * every application view, using a value-only refresh when only values changed.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.TSDotNetUIControls;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Control for the Execution-Variables view in TestStand.
	/// </summary>
	public class SeqEditExecutionVariablesView : ExecutionVariablesViewNet
	{
		/// <summary>
		/// Control constructor. Associates the view with the given application and file holder.
		/// </summary>
		public SeqEditExecutionVariablesView(VariablesViewColumn[] columns, ITSApplication app, PropertyObject root, ITSFileHolder fileHolder)
		{
			mApp = app;
			mFileHolder = fileHolder;
			// The fields are assigned before Initialize so the handlers have them from the start.
			Initialize(root, columns, app.Engine, app.ApplicationManager.Executions);

			FileEdited += new FileEditedEventHandler(SeqEditVariablesView_FileEdited);
			CanEditFile += new EditingFileEventHandler(SeqEditVariablesView_CanEditFile);
			EditingFile += new EditingFileEventHandler(SeqEditVariablesView_EditingFile);
			ForceRefresh += new ForceRefreshEventHandler(SeqEditVariablesView_ForceRefresh);
		}

		private void SeqEditVariablesView_ForceRefresh(System.EventArgs e)
		{
			mApp.RefreshAllViews(null, RefreshInfoFlags.ForceRefresh);
		}

		protected virtual void SeqEditVariablesView_FileEdited(FileEditedEventArgs e)
		{
			ITSFileHolder fileHolder;
			if (e.File == FileHolder.FileObject)
			{
				fileHolder = FileHolder;
			}
			else
			{
				fileHolder = mApp.GetFileHolder(e.File.Id);
			}
			if (fileHolder != null)
			{
				// If the holder's file object differs from the event's file, the event data is
				// redirected to the holder's object.
				if (fileHolder.FileObject != e.File)
					e.Data.File = fileHolder.FileObject;
				fileHolder.MarkAsModified();
			}
			// A value-only edit asks for the lighter ValueChangeOnly refresh; any other edit
			// passes 0, with no flags.
			if (e.ValuesOnly)
				mApp.RefreshAllViews(null, RefreshInfoFlags.ValueChangeOnly);
			else
				mApp.RefreshAllViews(null, 0);
		}

		private void SeqEditVariablesView_CanEditFile(EditingFileEventArgs e)
		{
			// Editing is denied by default and is allowed only when a holder is found and agrees.
			e.AllowEdit = false;

			ITSFileHolder fileHolder = null;
			if (this.FileHolder != null)
				fileHolder = this.FileHolder;
			// A lookup by Id happens only when the view has no holder or the file is not its own;
			// if the file is null and there is no holder, editing stays denied.
			if (e.File != null && (this.FileHolder == null || e.File != this.FileHolder.FileObject))
			{
				fileHolder = mApp.GetFileHolder(e.File.Id);
			}
			if (fileHolder != null)
			{
				if (fileHolder.FileObject != e.File)
					e.Data.File = fileHolder.FileObject;

				e.AllowEdit = fileHolder.CanEdit(false);
			}
		}

		private void SeqEditVariablesView_EditingFile(EditingFileEventArgs e)
		{
			e.AllowEdit = false;

			if (e.File == this.FileHolder.FileObject)
			{
				e.AllowEdit = this.FileHolder.PrepareToEdit(false);
				return;
			}

			ITSFileHolder fileHolder = mApp.GetFileHolder(e.File.Id);
			if (fileHolder != null)
			{
				e.Data.File = fileHolder.FileObject;
				e.AllowEdit = fileHolder.PrepareToEdit(false);
			}
			else
			{
				// With no holder for the file, the event's file is cleared and editing is refused.
				e.Data.File = null;
				e.AllowEdit = false;
			}
		}

		public virtual ITSFileHolder FileHolder
		{
			get
			{
				return mFileHolder;
			}
			set
			{
				mFileHolder = value;
			}
		}
		public ITSApplication mApp;
		private ITSFileHolder mFileHolder;
	}
}
