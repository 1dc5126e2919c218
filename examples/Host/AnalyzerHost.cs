// The analyzer job: the shortest main form that hosts the analyzer UI (menu, status bar, panes).
using System.Collections.Generic;
using System.Windows.Forms;
using AnalyzerUI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace Host
{
	public class AnalyzerHost : Form, IAnalyzerHostApplication
	{
		/// <summary>
		/// The manager and the five panes are created with the form, but they are linked to each
		/// other only in the Load handler. Until Load runs, the manager has no panes to drive.
		/// </summary>
		public readonly AnalyzerUIManager Manager = new AnalyzerUIManager();
		public readonly ProjectMessagesControl Messages = new ProjectMessagesControl();
		public readonly ProjectFilesControl Files = new ProjectFilesControl();
		public readonly ProjectOptionsControl Options = new ProjectOptionsControl();
		public readonly ProjectRulesControl Rules = new ProjectRulesControl();
		public readonly ProjectAnalysisSummaryControl Summary = new ProjectAnalysisSummaryControl();
		/// <summary>
		/// FileMenu is public and is passed to Manager.InitializeMruFileList together with the
		/// beforeMru separator. The manager therefore works on this same menu instance.
		/// </summary>
		public readonly ToolStripMenuItem FileMenu = new ToolStripMenuItem("&File");
		/// <summary>
		/// These labels go into the status strip in the order status, environment, selected,
		/// messages, files, then the progress bar. UpdateStatusBar passes them to the manager in
		/// that same order, so the two lists must stay in step.
		/// </summary>
		readonly ToolStripStatusLabel status = new ToolStripStatusLabel(), environment = new ToolStripStatusLabel(),
			selected = new ToolStripStatusLabel(), messages = new ToolStripStatusLabel(), files = new ToolStripStatusLabel();
		readonly ToolStripProgressBar progress = new ToolStripProgressBar();
		/// <summary>
		/// This may be null. In that case the Load handler skips OpenProject and starts a new
		/// project.
		/// </summary>
		readonly string projectPath;
		// The sequence file given after the project, open as the editor holds a file whose messages pane this is.
		readonly FileHolder openFile;

		public AnalyzerHost(string projectPath, string sequenceFilePath = null)
		{
			this.projectPath = projectPath;
			// Only this holder is built with a HostApplication. Holders made later in
			// OpenAndPrepareToEditSequenceFile get a null application. The path is made absolute
			// here, so a relative argument is resolved against the current directory.
			if (sequenceFilePath != null)
				openFile = new FileHolder(Program.Engine.GetSequenceFileEx(System.IO.Path.GetFullPath(sequenceFilePath), 0, TypeConflictHandlerTypes.ConflictHandler_Prompt), new HostApplication(Program.Engine));
			Text = "Analyzer";
			Width = 1000;
			Height = 700;
			MenuStrip menu = new MenuStrip();
			ToolStripSeparator beforeMru = new ToolStripSeparator();
			FileMenu.DropDownItems.AddRange(new ToolStripItem[] {
				new ToolStripMenuItem("&New", null, delegate { Manager.NewProject(); }),
				new ToolStripMenuItem("&Open...", null, delegate { Manager.OpenProject(); }),
				new ToolStripMenuItem("&Save", null, delegate { Manager.SaveProject(); }),
				new ToolStripMenuItem("Save &As...", null, delegate { Manager.SaveAsProject(); }),
				new ToolStripMenuItem("&Close", null, delegate { Manager.CloseProject(); }),
				beforeMru, new ToolStripSeparator(),
				new ToolStripMenuItem("E&xit", null, delegate { Close(); }) });
			ToolStripMenuItem analyze = new ToolStripMenuItem("&Analyze");
			// When no sequence file was given, StartAnalysis receives null rather than a file
			// object.
			ToolStripMenuItem start = new ToolStripMenuItem("&Start", null, delegate { Manager.StartAnalysis(openFile == null ? null : openFile.FileObject); });
			// Start follows the manager's state, as the program's own menus do.
			Manager.BeginAnalysis += delegate { start.Enabled = !Manager.IsAnalyzing; };
			// Both events use the same test, so Start is disabled while IsAnalyzing is true and
			// enabled again once it turns false.
			Manager.EndAnalysis += delegate { start.Enabled = !Manager.IsAnalyzing; };
			analyze.DropDownItems.AddRange(new ToolStripItem[] {
				start,
				new ToolStripMenuItem("S&top", null, delegate { Manager.StopAnalysis(); }),
				new ToolStripMenuItem("A&bort", null, delegate { Manager.AbortAnalysis(); }),
				new ToolStripMenuItem("&Report...", null, delegate { Manager.GenerateReport(); }),
				new ToolStripMenuItem("&Global Rules...", null, delegate { EditGlobalRules(); }) });
			menu.Items.AddRange(new ToolStripItem[] { FileMenu, analyze });
			StatusStrip statusBar = new StatusStrip();
			statusBar.Items.AddRange(new ToolStripItem[] { status, environment, selected, messages, files, progress });
			TabControl tabs = new TabControl { Dock = DockStyle.Fill };
			// This array sets the tab order: Files is index 0, Options 1, Rules 2 and Summary 3.
			// The ConfigureRule handler depends on Rules being at index 2.
			foreach (Control pane in new Control[] { Files, Options, Rules, Summary })
			{
				// The tab caption is the pane's type name with "Project" and "Control" removed.
				// For example, ProjectFilesControl becomes "Files" and
				// ProjectAnalysisSummaryControl becomes "AnalysisSummary".
				TabPage page = new TabPage(pane.GetType().Name.Replace("Project", "").Replace("Control", ""));
				pane.Dock = DockStyle.Fill;
				page.Controls.Add(pane);
				tabs.TabPages.Add(page);
			}
			// With horizontal orientation the panels are stacked: the tabs sit in the top panel
			// and the messages pane in the bottom one.
			SplitContainer split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
			split.Panel1.Controls.Add(tabs);
			Messages.Dock = DockStyle.Fill;
			split.Panel2.Controls.Add(Messages);
			// WinForms docks controls from the end of the collection backwards. So the menu takes
			// the top, the status bar takes the bottom, and the Fill-docked split, added first,
			// gets the space that is left.
			Controls.AddRange(new Control[] { split, statusBar, menu });
			MainMenuStrip = menu;
			// Each pane is initialized before it is assigned to the manager. The event handlers
			// are attached before a project is opened or created, so the first ProjectChanged
			// already updates the status bar. FinalizeInitialization runs last.
			Load += delegate
			{
				Files.Initialize();
				Options.Initialize();
				Rules.Initialize();
				Summary.Initialize();
				// The messages pane receives this form as its host application, plus the open
				// file, which may be null.
				Messages.Initialize(this, openFile);
				Manager.FilesControl = Files;
				Manager.OptionsControl = Options;
				Manager.RulesControl = Rules;
				Manager.AnalysisSummaryControl = Summary;
				Manager.MessagesControl = Messages;
				Manager.InitializeMruFileList(FileMenu, beforeMru);
				Manager.StatusUpdated += delegate { UpdateStatusBar(); };
				// The file's ignored messages are loaded only when a file was given and the
				// manager has a project. The status bar is refreshed on every project change
				// either way.
				Manager.ProjectChanged += delegate
				{
					if (openFile != null && Manager.Project != null)
						Messages.InitializeMessagesToIgnoreInSequenceFile();
					UpdateStatusBar();
				};
				// The editor reads the file's ignored messages again once the pane changed them in the file.
				Messages.ModifiedSequenceFiles += delegate
				{
					if (openFile != null)
						Messages.UpdateForSequenceFileChange();
				};
				// Index 2 is the Rules tab, given the pane order used to build the tabs.
				Messages.ConfigureRule += delegate(object sender, ConfigureRuleEventArgs e)
				{
					tabs.SelectedIndex = 2;
					Rules.GotoRule(e.RuleId);
				};
				// Short-circuit evaluation means OpenProject is never called with a null path.
				// Both a missing path and a failed open fall back to a new project.
				if (this.projectPath == null || !Manager.OpenProject(this.projectPath, true))
					Manager.NewProject();
				Manager.FinalizeInitialization(System.EventArgs.Empty);
			};
			// Closing is cancelled if the user declines to stop a running analysis. Because of the
			// short-circuit, CloseProject is called only after that confirmation succeeds, and
			// closing is also cancelled when CloseProject returns false.
			FormClosing += delegate(object sender, FormClosingEventArgs e)
			{
				e.Cancel = !AnalyzerUIManager.ConfirmStopAnalysis(new List<AnalyzerUIManager> { Manager }, "Stop the analysis and close?") || !Manager.CloseProject();
			};
		}

		/// <summary>
		/// Rule renames from the dialog are applied to the current project's rule set only on OK
		/// and only when a project is open. The Rules pane is then refreshed. The dialog is
		/// disposed in every case.
		/// </summary>
		public void EditGlobalRules()
		{
			using (AnalyzerUI.RuleEditor.EditSystemRulesDialog dialog = new AnalyzerUI.RuleEditor.EditSystemRulesDialog())
			{
				dialog.Initialize();
				if (dialog.ShowDialog(this) == DialogResult.OK && Manager.Project != null)
				{
					Utilities.UpdateRuleSet(Manager.Project.RuleSet, dialog.RenamedRuleIds);
					Rules.RefreshViews();
				}
			}
		}

		/// <summary>
		/// This is called on every StatusUpdated and ProjectChanged event once Load has wired them.
		/// </summary>
		public void UpdateStatusBar()
		{
			Manager.UpdateStatusBar(status, environment, selected, messages, files, progress);
		}

		public void GotoAnalyzerMessageLocations(Locations locations)
		{
			for (int i = 0; i < locations.Count; i++)
				System.Console.WriteLine("goto " + locations[i].FilePath + " " + locations[i].PropertyPathWithNames);
		}

		public bool CanEditSequenceFiles
		{
			get { return true; }
		}

		/// <summary>
		/// The already open file is reused when the paths are equal ignoring case, so "C:\A.seq"
		/// matches "c:\a.seq". Any other path is loaded as given into a new holder with no
		/// application.
		/// </summary>
		public ITSFileHolder OpenAndPrepareToEditSequenceFile(string sequenceFilePath, string undoItemDescription, out UndoItemCreator undoItemCreator)
		{
			FileHolder holder = openFile != null && string.Equals(openFile.FilePath, sequenceFilePath, System.StringComparison.OrdinalIgnoreCase) ? openFile
				: new FileHolder(Program.Engine.GetSequenceFileEx(sequenceFilePath, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt), null);
			// PrepareToEditSequenceFile always returns true here, so its result is not checked.
			PrepareToEditSequenceFile(holder, undoItemDescription, out undoItemCreator);
			return holder;
		}

		/// <summary>
		/// An undo item is created for the file and its edit begins here. EndEditToSequenceFile
		/// must later be called with the same creator to end the edit and save.
		/// </summary>
		public bool PrepareToEditSequenceFile(ITSFileHolder sequenceFileHolder, string undoItemDescription, out UndoItemCreator undoItemCreator)
		{
			undoItemCreator = Program.Engine.NewUndoItemCreator(EditKinds.EditKind_Other, sequenceFileHolder.FileObject, undoItemDescription);
			undoItemCreator.BeginEdit(sequenceFileHolder.FileObject.AsPropertyObject());
			return true;
		}

		/// <summary>
		/// The edit is ended, then the file is written in the current format. Only holders created
		/// for this edit are released. The file given on the command line stays loaded for the
		/// form's lifetime.
		/// </summary>
		public void EndEditToSequenceFile(ITSFileHolder sequenceFileHolder, UndoItemCreator undoItemCreator)
		{
			undoItemCreator.EndEdit();
			sequenceFileHolder.FileObject.WriteFile(WriteFileFormat.CurrentVersion);
			FileHolder holder = sequenceFileHolder as FileHolder;
			if (holder != null && holder != openFile)
				Program.Engine.ReleaseSequenceFileEx(holder.File, 0);
		}

		// Holds a sequence file the host opened on the analyzer's behalf (with the application, the file the editor holds open).
		sealed class FileHolder : FileHolderBase
		{
			/// <summary>
			/// The SequenceFile is kept alongside the holder so that EndEditToSequenceFile can
			/// release it.
			/// </summary>
			public readonly SequenceFile File;

			public FileHolder(SequenceFile file, ITSApplication application) : base(application, null)
			{
				File = file;
			}

			public override PropertyObjectFile FileObject
			{
				get { return File.AsPropertyObjectFile(); }
			}

			/// <summary>
			/// The file's path is changed to pathName before writing, so later saves go to the new
			/// path. userCancelled is always false and the result is always true.
			/// </summary>
			public override bool WriteFile(string pathName, WriteFileFormat writeFormat, out bool userCancelled)
			{
				userCancelled = false;
				FileObject.Path = pathName;
				FileObject.WriteFile(writeFormat);
				return true;
			}

			/// <summary>
			/// Both edit and save privileges are always granted by this holder.
			/// </summary>
			public override bool CurrentUserHasEditPrivilege
			{
				get { return true; }
			}

			public override bool CurrentUserHasSavePrivilege
			{
				get { return true; }
			}

			/// <summary>
			/// Always returns false: a changed disk file is never reloaded.
			/// </summary>
			public override bool ReloadIfModifiedDiskFile(ReloadOptions reloadOptions)
			{
				return false;
			}
		}
	}
}
