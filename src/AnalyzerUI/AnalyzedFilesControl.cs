/*
 * Lists each file the project's last analysis visited, beside a count of the active messages that
 * point to it. SetProject stores the project and rebuilds the list. After that, the list changes
 * only when RefreshViews is called again. Initialize fills in the localized column headers. Any
 * column resize raises LayoutChanged, so a host can read and store the two width properties.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;

namespace AnalyzerUI
{
	/// <summary>
	/// Lists the files the last analysis of the project visited, each with its count of active messages.
	/// </summary>
	public class AnalyzedFilesControl : UserControl
	{
		#region Events

		[Category("TestStand"), Description("Raised when the user resizes a column.")]
		public event EventHandler LayoutChanged;

		#endregion

		#region Private Fields

		private ListView mFilesListView;
		private ColumnHeader mPathColumn;
		private ColumnHeader mMessagesColumn;
		private Project mProject;

		#endregion

		#region Public Constructors

		/// <summary>
		/// The columns start at 500 and 100 pixels until the host sets widths or calls
		/// ResizeColumnsToFillControl.
		/// </summary>
		public AnalyzedFilesControl()
		{
			mPathColumn = new ColumnHeader();
			mPathColumn.Width = 500;
			mMessagesColumn = new ColumnHeader();
			mMessagesColumn.Width = 100;
			mFilesListView = new ListView();
			mFilesListView.Dock = DockStyle.Fill;
			mFilesListView.View = View.Details;
			mFilesListView.FullRowSelect = true;
			mFilesListView.Columns.AddRange(new ColumnHeader[] { mPathColumn, mMessagesColumn });
			mFilesListView.ColumnWidthChanged += new ColumnWidthChangedEventHandler(mFilesListView_ColumnWidthChanged);
			Controls.Add(mFilesListView);
		}

		#endregion

		#region Public Methods

		public void Initialize()
		{
			mPathColumn.Text = Utilities.LocalizeString("PATH_COLUMN", ResourceString);
			mMessagesColumn.Text = Utilities.LocalizeString("MESSAGES_COLUMN", ResourceString);
		}

		public void ResizeColumnsToFillControl()
		{
			// The path column takes the space the messages column leaves, but never less than 50.
			// With a 400-pixel client area and a 100-pixel messages column it gets 300; at 120
			// pixels it gets 50.
			mPathColumn.Width = Math.Max(mFilesListView.ClientSize.Width - mMessagesColumn.Width, 50);
		}

		public void SetProject(Project project)
		{
			mProject = project;
			RefreshViews();
		}

		/// <summary>
		/// Rebuilds the list from the project's analyzed files and its active messages.
		/// </summary>
		public void RefreshViews()
		{
			// BeginUpdate and EndUpdate hold off redrawing while every item is removed and added
			// again.
			mFilesListView.BeginUpdate();
			mFilesListView.Items.Clear();
			// Without a project the list stays empty.
			if (mProject != null)
			{
				foreach (string path in mProject.AnalyzedFiles)
				{
					int numMessages = 0;
					foreach (AnalysisMessage message in mProject.Messages)
					{
						// A message counts only if it is active and its first location names this
						// file, compared case-insensitively. Messages with no locations, or with
						// the file only in a later location, are not counted.
						if (message.Status == MessageStatus.Active && message.Locations.Count > 0
							&& String.Equals(message.Locations[0].FilePath, path, StringComparison.OrdinalIgnoreCase))
						{
							numMessages++;
						}
					}
					mFilesListView.Items.Add(new ListViewItem(new string[] { path, numMessages.ToString() }));
				}
			}
			mFilesListView.EndUpdate();
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Kept out of the designer, so the widths are not written into designer code.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int PathColumnWidth
		{
			get { return mPathColumn.Width; }
			set { mPathColumn.Width = value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int MessagesColumnWidth
		{
			get { return mMessagesColumn.Width; }
			set { mMessagesColumn.Width = value; }
		}

		#endregion

		#region Private Members

		private static string ResourceString
		{
			get { return "ANALYZER_ANALYZED_FILES_CONTROL"; }
		}

		private void mFilesListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
		{
			// Raised only when a handler is attached.
			if (LayoutChanged != null)
			{
				LayoutChanged(this, EventArgs.Empty);
			}
		}

		#endregion
	}
}
