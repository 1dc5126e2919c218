/*
 * Shows a resizable window that fills with one preview control and diffs the given property object
 * files in it. The constructor wraps each file in a holder and hands the full list to the control
 * in one DiffFiles call. The form also serves as the application object that the control and the
 * holders are given. It supplies the engine, the caption and refresh requests, and returns empty
 * or default values for editor features a preview does not use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Ax;
using NationalInstruments.TestStand.PropertyLoaderUI;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace NationalInstruments.TestStand.PropertyLoader
{
	/// <summary>
	/// The import preview window: the preview control diffing each target file against its imported copy; it is the
	/// application the preview's file holders ask for the engine.
	/// </summary>
	public class ImportPreviewForm : Form, ITSApplication
	{
		public readonly ImportPreviewControl Preview = new ImportPreviewControl();
		readonly Engine engine;

		public ImportPreviewForm(Engine engine, IList<PropertyObjectFile> files, List<string> sourceNames)
		{
			this.engine = engine;
			// The title and every message box caption come from the same property, so they always
			// match.
			Text = MessageBoxCaption;
			Width = 900;
			Height = 600;
			// Without KeyPreview, keys pressed in a child control would not reach the form's
			// OnKeyDown override.
			KeyPreview = true;
			Preview.Dock = DockStyle.Fill;
			Controls.Add(Preview);
			// The control is set up with this form and the engine before any holder exists,
			// because each holder is also given this form.
			Preview.InitializeControl(this, engine, null, sourceNames);
			List<DifferFileHolder> holders = new List<DifferFileHolder>();
			foreach (PropertyObjectFile file in files)
				holders.Add(new DifferFileHolder(this, null, file, false, files.Count == 2));
			Preview.DiffFiles(holders);
		}

		// The preview's shortcuts reach it from whichever of its controls has the focus; with the focus its own, it takes them itself.
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (!Preview.Focused)
				Preview.HandleKeyDown(e);
		}

		public Engine Engine { get { return engine; } }
		public string MessageBoxCaption { get { return "Import Preview"; } }
		public AxApplicationMgr ApplicationManager { get { return null; } }
		public bool AllowEditingOfReadOnlyFiles { get { return false; } }
		public bool IgnoreUIMsg_RefreshWindows { get; set; }
		public Form TopLevelForm { get { return this; } }
		/// <summary>
		/// The arguments are ignored. Every refresh request redraws the preview's views the same
		/// way.
		/// </summary>
		public void RefreshAllViews(object objToExcludeFromRefreshing, RefreshInfoFlags flags) { Preview.RefreshViews(false); }
		public void RefreshForAddUsedTypes(ITSFileHolder fileHolder) { Preview.RefreshViews(false); }

		// An editor's other duties, which a preview window has none of.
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
		/// <summary>
		/// This is the only member here that throws instead of returning a default.
		/// </summary>
		public void ShowSweepLoopTestVectorsTable(Step sweepLoopStep, PropertyObject record, ParameterizedInputRecordStream inputStream,
			ParametricSweepParametersUserControl sweepLoopParametersUserControl, TestVectorsTableLocationsDetail testVectorsTableLocationsDetail) { throw new NotSupportedException(); }
	}
}
