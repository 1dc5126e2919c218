// The differ job: the shortest stand-alone differ window, a form holding the file differ; it diffs the files it is given
// and answers the differ's events (open, save, rediff, merged file closed, diffing ended or cancelled).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using FileDifferUI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Ax;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace Host
{
	public class DifferHost : Form, ITSApplication
	{
		public readonly FileDifferControl Differ = new FileDifferControl();
		public List<DifferFileHolder> Files = new List<DifferFileHolder>();
		public string MergedPath;
		readonly Engine engine;

		public DifferHost(Engine engine, IList<string> paths)
		{
			this.engine = engine;
			Text = MessageBoxCaption;
			Differ.Dock = DockStyle.Fill;
			Controls.Add(Differ);
			KeyPreview = true; // the window sees each key first, to pass it on to the differ (OnKeyDown)
			// The differ's settings and layout live in FileDiffer.ini in the engine's config folder; the window opens at the size
			// and state kept there.
			Differ.InitializeControl(this, engine, new FileDifferSettingsFile(engine, Path.Combine(engine.GetTestStandPath(TestStandPaths.TestStandPath_Config), "FileDiffer.ini")));
			Size = Differ.DifferSettingsFile.AppSize;
			if (Differ.DifferSettingsFile.AppMaximized)
				WindowState = FormWindowState.Maximized;
			Differ.OpenFiles += (s, e) =>
			{
				List<string> current = Files.ConvertAll(f => f.FileObject.Path);
				using (DifferSelectFilesForm select = new DifferSelectFilesForm(engine, Differ.DifferSettingsFile, true, current, e.FileToSelect))
					if (select.ShowDialog(this) == DialogResult.OK)
					{
						// The Merge tab gives the base, the two files and the merged file's path.
						MergedPath = select.SelectedFiles.Count > 3 ? select.SelectedFiles[3] : null;
						Diff(select.SelectedFiles.GetRange(0, Math.Min(3, select.SelectedFiles.Count)));
					}
			};
			Differ.SaveFiles += (s, e) =>
			{
				foreach (DifferFileHolder file in Files)
					if (file.IsModifiedByUser)
						file.Save();
				if (Differ.MergedFileHolder != null)
					Differ.MergedFileHolder.Save();
			};
			Differ.RediffFiles += (s, e) => Differ.DiffFiles(null);
			Differ.CloseMergedFile += (s, e) => Text = MessageBoxCaption;
			Differ.EndDiffing += (s, e) =>
			{
				// The merged file the differ built is saved to the path chosen for it.
				if (MergedPath != null && Differ.MergedFileHolder != null)
				{
					Differ.MergedFileHolder.FileObject.Path = MergedPath;
					Differ.MergedFileHolder.IsMergedFileFirstSaved = true;
				}
				if (Files.Count > 0)
					Text = MessageBoxCaption + " - " + string.Join(", ", Files.ConvertAll(f => f.DisplayName));
			};
			// EndDiffing follows a cancel, and the differ has let go of the files it refused or stopped on: so does the window.
			Differ.CancelDiffing += (s, e) => { Files = new List<DifferFileHolder>(); Text = MessageBoxCaption + " - cancelled"; };
			Diff(paths);
		}

		// The differ's shortcuts (Ctrl+O, Ctrl+Shift+N ...) are passed on from whichever of its parts has the focus; when the
		// differ has the focus itself, it takes the key on its own.
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (!Differ.Focused)
				Differ.HandleKeyDown(e);
			base.OnKeyDown(e);
		}

		// Closing: the differ keeps its layout and the window its size and state, then the differ lets go of its files.
		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			Differ.DifferSettingsFile.AppMaximized = WindowState == FormWindowState.Maximized;
			Differ.DifferSettingsFile.AppSize = WindowState == FormWindowState.Normal ? Size : RestoreBounds.Size;
			Differ.SaveLayout();
			Differ.CleanupForExit();
			base.OnFormClosed(e);
		}

		// Opens the sequence files and hands them to the differ: two to compare, or a base and two to merge.
		public void Diff(IList<string> paths)
		{
			Files = new List<DifferFileHolder>();
			foreach (string path in paths)
				Files.Add(new DifferFileHolder(this, null, engine.GetSequenceFileEx(Path.GetFullPath(path), 0, TypeConflictHandlerTypes.ConflictHandler_Prompt).AsPropertyObjectFile(), true, paths.Count == 2));
			Differ.DiffFiles(Files);
		}

		// What the differ and its file holders ask of the application.
		public Engine Engine { get { return engine; } }
		public string MessageBoxCaption { get { return "File Differ"; } }
		public AxApplicationMgr ApplicationManager { get { return null; } }
		public bool AllowEditingOfReadOnlyFiles { get { return Differ.AllowEditingOfReadOnlyFiles; } }
		public bool IgnoreUIMsg_RefreshWindows { get; set; }
		public Form TopLevelForm { get { return this; } }
		public void RefreshAllViews(object objToExcludeFromRefreshing, RefreshInfoFlags flags) { Differ.RefreshViews(false); }
		public void RefreshForAddUsedTypes(ITSFileHolder fileHolder) { Differ.RefreshViews(false); }

		// An editor's other duties, which a differ window has none of.
		public SequenceFile GetLoadedSequenceFile(string fullPath) { return null; }
		public void CheckToLoadModifiedDiskFiles() { }
		public void AddStandardClipboardMenuItems(ArrayList menuItems) { }
		public ITSFileHolder GetFileHolder(string fullpath) { return null; }
		public ITSFileHolder GetFileHolder(int fileId) { return null; }
		public ITSFileHolder WorkspaceFileHolder { get { return null; } }
		public void RefreshWorkspaceView(bool refreshSCCStateOnly) { }
		public int NumberOfExecutions { get { return 0; } }
		public int NumberOfExecutionsRunning { get { return 0; } }
		public int NumberOfExecutionsPaused { get { return 0; } }
		public int NumberOfExecutionsStopped { get { return 0; } }
		public void NotifyTypeAddedOrRemoved(bool added, PropertyObject type, PropertyObjectFile file) { }
		public Shortcut ResolveShortcut(string commandName) { return Shortcut.None; }
		public void DropFile(DragEventArgs e) { }
		public void ShowSweepLoopTestVectorsTable(Step sweepLoopStep, PropertyObject record, ParameterizedInputRecordStream inputStream,
			ParametricSweepParametersUserControl sweepLoopParametersUserControl, TestVectorsTableLocationsDetail testVectorsTableLocationsDetail) { throw new NotSupportedException(); }
	}
}
