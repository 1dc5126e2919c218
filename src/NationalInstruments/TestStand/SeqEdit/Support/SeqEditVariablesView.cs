/*
 * Hosts a COM-visible variables tree for one sequence editor file and connects it to the
 * application. File drag-drops, shortcut lookups and forced refreshes are forwarded to the
 * application. Edit events are routed to the file holder that owns the edited file, which may not
 * be this view's holder. Rebuild and RefreshViews each save the holder's read-only flag, so
 * ReadOnlyStateDiffers can report a change since the last pass.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.AxControls;
using NationalInstruments.TestStand.TSDotNetUIControls;
using NationalInstruments.TestStand.TSUtils;
using System.Collections.Generic;


namespace NationalInstruments.TestStand.SeqEdit.Support
{
	[System.Runtime.InteropServices.GuidAttribute("10ACE15A-869A-4C9B-B086-FBBD4B1BB461")]
	[System.Runtime.InteropServices.ComSourceInterfaces(typeof(DVariablesViewNet))]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ProgId("NationalInstruments.TestStand.SeqEdit.Support.SeqEditVariablesView")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class SeqEditVariablesView : VariablesViewNet, IVariablesViewNet
	{
		#region Public Data Members

		/// <summary>
		/// Set only by the parameterized constructor. The drop, shortcut, refresh and edit handlers
		/// all use it, so the parameterless constructor leaves a view whose handlers have no
		/// application.
		/// </summary>
		public ITSApplication mApp;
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
		/// <summary>
		/// Compares the read-only state saved at the last Rebuild or RefreshViews with the holder's
		/// current state. A true result means the view was built under a different editability than
		/// the file now has.
		/// </summary>
		public bool ReadOnlyStateDiffers
		{
			get
			{
				return mReadOnly != mFileHolder.IsReadOnly;
			}
		}

		#endregion

		#region Private Data Members

		/// <summary>
		/// Starts as read-only, and falls back to true whenever there is no file holder to ask.
		/// </summary>
		private bool mReadOnly = true;
		private ITSFileHolder mFileHolder;
		/// <summary>
		/// Top-level names whose nodes the base view expands by default, exposed through the
		/// IdentifiersExpandedByDefault override.
		/// </summary>
		private ISet<string> mIdentifiersExpandedByDefault = new HashSet<string>(new string[] {
			"Locals",
			"Parameters",
			"FileGlobals" });
		public override ISet<string> IdentifiersExpandedByDefault
		{
			get { return mIdentifiersExpandedByDefault; }
		}

		#endregion

		#region Constructors
		public SeqEditVariablesView() : base()
		{
			this.WndPropertyPanel.AutomaticStateHandling = false;
		}

		/// <summary>
		/// The application, holder and event handlers are set before Initialize runs, so the root,
		/// columns, engine and executions are handed to the base view only after the handlers are
		/// attached.
		/// </summary>
		public SeqEditVariablesView(VariablesViewColumn[] columns, ITSApplication app, NationalInstruments.TestStand.Interop.API.PropertyObject root, ITSFileHolder fileHolder)
			: this()
		{
			mApp = app;
			mFileHolder = fileHolder;
			this.FileEdited += SeqEditVariablesView_FileEdited;
			this.CanEditFile += SeqEditVariablesView_CanEditFile;
			this.EditingFile += SeqEditVariablesView_EditingFile;
			this.ForceRefresh += SeqEditVariablesView_ForceRefresh;
			this.ResolveShortcut += SeqEditVariablesView_ResolveShortcut;
			Initialize(root, columns, app.Engine, app.ApplicationManager.Executions);
		}
		#endregion
		/// <summary>
		/// Files dropped from the shell are handed to the application to open. Any other drag data
		/// keeps the base view's drop handling.
		/// </summary>
		protected override void WndPropertyPanel_DragDrop(Object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				mApp.DropFile(e);
				return;
			}

			base.WndPropertyPanel_DragDrop(sender, e);
		}

		private void SeqEditVariablesView_ResolveShortcut(ResolveShortcutArgs e)
		{
			e.ShortCut = mApp.ResolveShortcut(e.ActionName);
		}

		public override void Rebuild()
		{
			base.Rebuild(); 
			if (null != mFileHolder)
				mReadOnly = mFileHolder.IsReadOnly;
			else
				mReadOnly = true;
		}
	
		public override void RefreshViews(bool valueChangeOnly)
		{
			base.RefreshViews(valueChangeOnly);
			if (null != mFileHolder)
				mReadOnly = mFileHolder.IsReadOnly;
			else
				mReadOnly = true;
		}

		private void SeqEditVariablesView_ForceRefresh(System.EventArgs e)
		{
			mApp.RefreshAllViews(null, RefreshInfoFlags.ForceRefresh);
		}

		/// <summary>
		/// Uses this view's holder when the edited file is its own; otherwise the holder is looked
		/// up by file Id. If that holder's current file object differs from the one in the event,
		/// both e.File and e.Data.File are replaced with it. The file is then marked modified, and
		/// every view is refreshed either for values only or fully.
		/// </summary>
		private void SeqEditVariablesView_FileEdited(FileEditedEventArgs e)
		{
			ITSFileHolder fileHolder;
			if (e.File == FileHolder.FileObject)
				fileHolder = FileHolder;
			else
				fileHolder = mApp.GetFileHolder(e.File.Id);

			if (fileHolder.FileObject != e.File)
				e.Data.File = e.File = fileHolder.FileObject;
			
			fileHolder.MarkAsModified();
			if (e.ValuesOnly)
				mApp.RefreshAllViews(null, RefreshInfoFlags.ValueChangeOnly);
			else
				mApp.RefreshAllViews(null, RefreshInfoFlags.None);
		}

		/// <summary>
		/// Denies the edit by default. The event's file picks the holder: a file that is not this
		/// view's file is looked up by Id, and with no file the view's own holder is used.
		/// CanEdit(false) on that holder decides the result.
		/// </summary>
		protected virtual void SeqEditVariablesView_CanEditFile(EditingFileEventArgs e)
		{
			e.AllowEdit = false;
			ITSFileHolder fileHolder = null;
			if (null != FileHolder)
				fileHolder = FileHolder;

			if (null != e.File && e.File != FileHolder.FileObject)
				fileHolder = mApp.GetFileHolder(e.File.Id);

			if (null != fileHolder)
			{
				if (fileHolder.FileObject != e.File)
					e.Data.File = e.File = fileHolder.FileObject;
				e.AllowEdit = fileHolder.CanEdit(false);
			}
		}

		/// <summary>
		/// Differs from CanEditFile by calling PrepareToEdit, which readies the holder for the
		/// change instead of only asking whether it is allowed.
		/// </summary>
		private void SeqEditVariablesView_EditingFile(EditingFileEventArgs e)
		{
			e.AllowEdit = false;
			if (e.File == FileHolder.FileObject)
			{
				e.AllowEdit = FileHolder.PrepareToEdit(false);
			}
			else
			{
				ITSFileHolder fileHolder = mApp.GetFileHolder(e.File.Id);
				e.Data.File = e.File = fileHolder.FileObject;
				e.AllowEdit = fileHolder.PrepareToEdit(false);
			}
		}

		bool IVariablesViewNet.Focus()
		{
			return this.Focus();
		}
	}
}
