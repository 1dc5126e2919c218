namespace NationalInstruments.TestStand.PropertyLoaderUI
{
	partial class ImportPreviewControl
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportPreviewControl));
			this.mStatusStrip = new System.Windows.Forms.StatusStrip();
			this.mRemainingConflictsStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.mInsertionStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.mValueChangeStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.mChangeInSubPropertiesStripLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.mFilesAndDiffsSplitContainer = new System.Windows.Forms.SplitContainer();
			this.mFilesControl = new ImportSourceLegendControl();
			this.mDiffsAndFilterSplitContainer = new System.Windows.Forms.SplitContainer();
			this.mDifferencesControl = new FileDifferUI.DifferDifferencesControl();
			this.mFiltersControl = new FileDifferUI.DifferFiltersControl();
			this.mDifferencesToolStrip = new System.Windows.Forms.ToolStrip();
			this.mCollapseAllToolButton = new System.Windows.Forms.ToolStripButton();
			this.mExpandAllToolButton = new System.Windows.Forms.ToolStripButton();
			this.mCollapseAllUnderItemToolButton = new System.Windows.Forms.ToolStripButton();
			this.mExpandAllUnderItemToolButton = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.mFindPreviousOverToolButton = new System.Windows.Forms.ToolStripButton();
			this.mFindPreviousToolButton = new System.Windows.Forms.ToolStripButton();
			this.mFindDifferenceToolLabel = new System.Windows.Forms.ToolStripLabel();
			this.mFindNextToolButton = new System.Windows.Forms.ToolStripButton();
			this.mFindNextOverToolButton = new System.Windows.Forms.ToolStripButton();
			this.mOptionsSeperator = new System.Windows.Forms.ToolStripSeparator();
			this.mOptionsToolButton = new System.Windows.Forms.ToolStripButton();
			this.mViewSeperator = new System.Windows.Forms.ToolStripSeparator();
			this.mViewButtonDropDown = new System.Windows.Forms.ToolStripDropDownButton();
			this.mShowDisplayNameMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mShowActualNameDisplayItem = new System.Windows.Forms.ToolStripMenuItem();
			this.mGetProcessedPropertiesCountTimer = new System.Windows.Forms.Timer(this.components);
			this.mStatusStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mFilesAndDiffsSplitContainer)).BeginInit();
			this.mFilesAndDiffsSplitContainer.Panel1.SuspendLayout();
			this.mFilesAndDiffsSplitContainer.Panel2.SuspendLayout();
			this.mFilesAndDiffsSplitContainer.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mDiffsAndFilterSplitContainer)).BeginInit();
			this.mDiffsAndFilterSplitContainer.Panel1.SuspendLayout();
			this.mDiffsAndFilterSplitContainer.Panel2.SuspendLayout();
			this.mDiffsAndFilterSplitContainer.SuspendLayout();
			this.mDifferencesToolStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// mStatusStrip
			// 
			this.mStatusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mRemainingConflictsStripLabel,
			this.mInsertionStripLabel,
			this.mValueChangeStripLabel,
			this.mChangeInSubPropertiesStripLabel});
			this.mStatusStrip.Location = new System.Drawing.Point(0, 541);
			this.mStatusStrip.Name = "mStatusStrip";
			this.mStatusStrip.ShowItemToolTips = true;
			this.mStatusStrip.Size = new System.Drawing.Size(864, 24);
			this.mStatusStrip.TabIndex = 4;
			this.mStatusStrip.Text = "StatusStrip";
			// 
			// mRemainingConflictsStripLabel
			// 
			this.mRemainingConflictsStripLabel.Name = "mRemainingConflictsStripLabel";
			this.mRemainingConflictsStripLabel.Size = new System.Drawing.Size(513, 19);
			this.mRemainingConflictsStripLabel.Spring = true;
			this.mRemainingConflictsStripLabel.Text = "REMAINING";
			this.mRemainingConflictsStripLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mInsertionStripLabel
			// 
			this.mInsertionStripLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.mInsertionStripLabel.Name = "mInsertionStripLabel";
			this.mInsertionStripLabel.Size = new System.Drawing.Size(76, 19);
			this.mInsertionStripLabel.Text = "INSERTIONS";
			// 
			// mValueChangeStripLabel
			// 
			this.mValueChangeStripLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.mValueChangeStripLabel.Name = "mValueChangeStripLabel";
			this.mValueChangeStripLabel.Size = new System.Drawing.Size(97, 19);
			this.mValueChangeStripLabel.Text = "VALUE CHANGE";
			// 
			// mChangeInSubPropertiesStripLabel
			// 
			this.mChangeInSubPropertiesStripLabel.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.All;
			this.mChangeInSubPropertiesStripLabel.Name = "mChangeInSubPropertiesStripLabel";
			this.mChangeInSubPropertiesStripLabel.Size = new System.Drawing.Size(163, 19);
			this.mChangeInSubPropertiesStripLabel.Text = "CHANGE IN SUBPROPERTIES";
			// 
			// mFilesAndDiffsSplitContainer
			// 
			this.mFilesAndDiffsSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mFilesAndDiffsSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.mFilesAndDiffsSplitContainer.IsSplitterFixed = true;
			this.mFilesAndDiffsSplitContainer.Location = new System.Drawing.Point(0, 0);
			this.mFilesAndDiffsSplitContainer.Name = "mFilesAndDiffsSplitContainer";
			this.mFilesAndDiffsSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// mFilesAndDiffsSplitContainer.Panel1
			// 
			this.mFilesAndDiffsSplitContainer.Panel1.Controls.Add(this.mFilesControl);
			// 
			// mFilesAndDiffsSplitContainer.Panel2
			// 
			this.mFilesAndDiffsSplitContainer.Panel2.Controls.Add(this.mDiffsAndFilterSplitContainer);
			this.mFilesAndDiffsSplitContainer.Panel2.Controls.Add(this.mDifferencesToolStrip);
			this.mFilesAndDiffsSplitContainer.Size = new System.Drawing.Size(864, 541);
			this.mFilesAndDiffsSplitContainer.SplitterDistance = 143;
			this.mFilesAndDiffsSplitContainer.TabIndex = 5;
			// 
			// mFilesControl
			// 
			this.mFilesControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mFilesControl.Location = new System.Drawing.Point(0, 0);
			this.mFilesControl.Name = "mFilesControl";
			this.mFilesControl.RootDiff = null;
			this.mFilesControl.Size = new System.Drawing.Size(864, 143);
			this.mFilesControl.TabIndex = 0;
			// 
			// mDiffsAndFilterSplitContainer
			// 
			this.mDiffsAndFilterSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mDiffsAndFilterSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.mDiffsAndFilterSplitContainer.Location = new System.Drawing.Point(0, 25);
			this.mDiffsAndFilterSplitContainer.Name = "mDiffsAndFilterSplitContainer";
			// 
			// mDiffsAndFilterSplitContainer.Panel1
			// 
			this.mDiffsAndFilterSplitContainer.Panel1.Controls.Add(this.mDifferencesControl);
			// 
			// mDiffsAndFilterSplitContainer.Panel2
			// 
			this.mDiffsAndFilterSplitContainer.Panel2.Controls.Add(this.mFiltersControl);
			this.mDiffsAndFilterSplitContainer.Size = new System.Drawing.Size(864, 369);
			this.mDiffsAndFilterSplitContainer.SplitterDistance = 600;
			this.mDiffsAndFilterSplitContainer.TabIndex = 1;
			// 
			// mDifferencesControl
			// 
			this.mDifferencesControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mDifferencesControl.Location = new System.Drawing.Point(0, 0);
			this.mDifferencesControl.Name = "mDifferencesControl";
			this.mDifferencesControl.Size = new System.Drawing.Size(600, 369);
			this.mDifferencesControl.TabIndex = 0;
			this.mDifferencesControl.TemporaryContextMenu = null;
			this.mDifferencesControl.SelectedRowChanged += new DragonNet.SelectionChangeEventHandler(this.mDifferencesControl_SelectedRowChanged);
			// 
			// mFiltersControl
			// 
			this.mFiltersControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mFiltersControl.Location = new System.Drawing.Point(0, 0);
			this.mFiltersControl.Name = "mFiltersControl";
			this.mFiltersControl.Size = new System.Drawing.Size(260, 369);
			this.mFiltersControl.TabIndex = 0;
			// 
			// mDifferencesToolStrip
			// 
			this.mDifferencesToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.mDifferencesToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mCollapseAllToolButton,
			this.mExpandAllToolButton,
			this.mCollapseAllUnderItemToolButton,
			this.mExpandAllUnderItemToolButton,
			this.toolStripSeparator1,
			this.mFindPreviousOverToolButton,
			this.mFindPreviousToolButton,
			this.mFindDifferenceToolLabel,
			this.mFindNextToolButton,
			this.mFindNextOverToolButton,
			this.mOptionsSeperator,
			this.mOptionsToolButton,
			this.mViewSeperator,
			this.mViewButtonDropDown});
			this.mDifferencesToolStrip.Location = new System.Drawing.Point(0, 0);
			this.mDifferencesToolStrip.Name = "mDifferencesToolStrip";
			this.mDifferencesToolStrip.Size = new System.Drawing.Size(864, 25);
			this.mDifferencesToolStrip.TabIndex = 0;
			this.mDifferencesToolStrip.Text = "toolStrip1";
			// 
			// mCollapseAllToolButton
			// 
			this.mCollapseAllToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mCollapseAllToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mCollapseAllToolButton.Image")));
			this.mCollapseAllToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mCollapseAllToolButton.Name = "mCollapseAllToolButton";
			this.mCollapseAllToolButton.Size = new System.Drawing.Size(23, 22);
			this.mCollapseAllToolButton.Text = "COLLAPSE_ALL";
			this.mCollapseAllToolButton.Click += new System.EventHandler(this.mCollapseAllToolButton_Click);
			// 
			// mExpandAllToolButton
			// 
			this.mExpandAllToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mExpandAllToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mExpandAllToolButton.Image")));
			this.mExpandAllToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mExpandAllToolButton.Name = "mExpandAllToolButton";
			this.mExpandAllToolButton.Size = new System.Drawing.Size(23, 22);
			this.mExpandAllToolButton.Text = "EXPAND_ALL";
			this.mExpandAllToolButton.Click += new System.EventHandler(this.mExpandAllToolButton_Click);
			// 
			// mCollapseAllUnderItemToolButton
			// 
			this.mCollapseAllUnderItemToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mCollapseAllUnderItemToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mCollapseAllUnderItemToolButton.Image")));
			this.mCollapseAllUnderItemToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mCollapseAllUnderItemToolButton.Name = "mCollapseAllUnderItemToolButton";
			this.mCollapseAllUnderItemToolButton.Size = new System.Drawing.Size(23, 22);
			this.mCollapseAllUnderItemToolButton.Text = "COLLAPSE_ALL_UNDER_SELECTED_ITEM";
			this.mCollapseAllUnderItemToolButton.Click += new System.EventHandler(this.mCollapseAllUnderItemToolButton_Click);
			// 
			// mExpandAllUnderItemToolButton
			// 
			this.mExpandAllUnderItemToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mExpandAllUnderItemToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mExpandAllUnderItemToolButton.Image")));
			this.mExpandAllUnderItemToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mExpandAllUnderItemToolButton.Name = "mExpandAllUnderItemToolButton";
			this.mExpandAllUnderItemToolButton.Size = new System.Drawing.Size(23, 22);
			this.mExpandAllUnderItemToolButton.Text = "EXPAND_ALL_UNDER_SELECTED_ITEM";
			this.mExpandAllUnderItemToolButton.Click += new System.EventHandler(this.mExpandAllUnderItemToolButton_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
			// 
			// mFindPreviousOverToolButton
			// 
			this.mFindPreviousOverToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mFindPreviousOverToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mFindPreviousOverToolButton.Image")));
			this.mFindPreviousOverToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mFindPreviousOverToolButton.Name = "mFindPreviousOverToolButton";
			this.mFindPreviousOverToolButton.Size = new System.Drawing.Size(23, 22);
			this.mFindPreviousOverToolButton.Text = "FIND_PREVIOUS_DIFFERENCE_OVER";
			this.mFindPreviousOverToolButton.Click += new System.EventHandler(this.mFindPreviousOverToolButton_Click);
			// 
			// mFindPreviousToolButton
			// 
			this.mFindPreviousToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mFindPreviousToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mFindPreviousToolButton.Image")));
			this.mFindPreviousToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mFindPreviousToolButton.Name = "mFindPreviousToolButton";
			this.mFindPreviousToolButton.Size = new System.Drawing.Size(23, 22);
			this.mFindPreviousToolButton.Text = "FIND_PREVIOUS_DIFFERENCE";
			this.mFindPreviousToolButton.Click += new System.EventHandler(this.mFindPreviousToolButton_Click);
			// 
			// mFindDifferenceToolLabel
			// 
			this.mFindDifferenceToolLabel.Name = "mFindDifferenceToolLabel";
			this.mFindDifferenceToolLabel.Size = new System.Drawing.Size(103, 22);
			this.mFindDifferenceToolLabel.Text = "FIND_DIFFERENCE";
			// 
			// mFindNextToolButton
			// 
			this.mFindNextToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mFindNextToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mFindNextToolButton.Image")));
			this.mFindNextToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mFindNextToolButton.Name = "mFindNextToolButton";
			this.mFindNextToolButton.Size = new System.Drawing.Size(23, 22);
			this.mFindNextToolButton.Text = "FIND_NEXT_DIFFERENCE";
			this.mFindNextToolButton.Click += new System.EventHandler(this.mFindNextToolButton_Click);
			// 
			// mFindNextOverToolButton
			// 
			this.mFindNextOverToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mFindNextOverToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mFindNextOverToolButton.Image")));
			this.mFindNextOverToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mFindNextOverToolButton.Name = "mFindNextOverToolButton";
			this.mFindNextOverToolButton.Size = new System.Drawing.Size(23, 22);
			this.mFindNextOverToolButton.Text = "FIND_NEXT_DIFFERENCE_OVER";
			this.mFindNextOverToolButton.Click += new System.EventHandler(this.mFindNextOverToolButton_Click);
			// 
			// mOptionsSeperator
			// 
			this.mOptionsSeperator.Name = "mOptionsSeperator";
			this.mOptionsSeperator.Size = new System.Drawing.Size(6, 25);
			// 
			// mOptionsToolButton
			// 
			this.mOptionsToolButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mOptionsToolButton.Image = ((System.Drawing.Image)(resources.GetObject("mOptionsToolButton.Image")));
			this.mOptionsToolButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mOptionsToolButton.Name = "mOptionsToolButton";
			this.mOptionsToolButton.Size = new System.Drawing.Size(23, 22);
			this.mOptionsToolButton.Text = "OPTIONS";
			this.mOptionsToolButton.Click += new System.EventHandler(this.mOptionsToolButton_Click);
			// 
			// mViewSeperator
			// 
			this.mViewSeperator.Name = "mViewSeperator";
			this.mViewSeperator.Size = new System.Drawing.Size(6, 25);
			// 
			// mViewButtonDropDown
			// 
			this.mViewButtonDropDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.mViewButtonDropDown.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.mShowDisplayNameMenuItem,
			this.mShowActualNameDisplayItem});
			this.mViewButtonDropDown.Image = ((System.Drawing.Image)(resources.GetObject("mViewButtonDropDown.Image")));
			this.mViewButtonDropDown.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.mViewButtonDropDown.Name = "mViewButtonDropDown";
			this.mViewButtonDropDown.Size = new System.Drawing.Size(29, 22);
			this.mViewButtonDropDown.Text = "toolStripDropDownButton1";
			this.mViewButtonDropDown.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.mViewButtonDropDown_DropDownItemClicked);
			// 
			// mShowDisplayNameMenuItem
			// 
			this.mShowDisplayNameMenuItem.Name = "mShowDisplayNameMenuItem";
			this.mShowDisplayNameMenuItem.Size = new System.Drawing.Size(204, 22);
			this.mShowDisplayNameMenuItem.Text = "SHOW_DISPLAY_NAMES";
			// 
			// mShowActualNameDisplayItem
			// 
			this.mShowActualNameDisplayItem.Name = "mShowActualNameDisplayItem";
			this.mShowActualNameDisplayItem.Size = new System.Drawing.Size(204, 22);
			this.mShowActualNameDisplayItem.Text = "SHOW_ACTUAL_NAMES";
			// 
			// mGetProcessedPropertiesCountTimer
			// 
			this.mGetProcessedPropertiesCountTimer.Interval = 500;
			this.mGetProcessedPropertiesCountTimer.Tick += new System.EventHandler(this.mGetProcessedPropertiesCountTimer_Tick);
			// 
			// ImportPreviewControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mFilesAndDiffsSplitContainer);
			this.Controls.Add(this.mStatusStrip);
			this.Name = "ImportPreviewControl";
			this.Size = new System.Drawing.Size(864, 565);
			this.mStatusStrip.ResumeLayout(false);
			this.mStatusStrip.PerformLayout();
			this.mFilesAndDiffsSplitContainer.Panel1.ResumeLayout(false);
			this.mFilesAndDiffsSplitContainer.Panel2.ResumeLayout(false);
			this.mFilesAndDiffsSplitContainer.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mFilesAndDiffsSplitContainer)).EndInit();
			this.mFilesAndDiffsSplitContainer.ResumeLayout(false);
			this.mDiffsAndFilterSplitContainer.Panel1.ResumeLayout(false);
			this.mDiffsAndFilterSplitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mDiffsAndFilterSplitContainer)).EndInit();
			this.mDiffsAndFilterSplitContainer.ResumeLayout(false);
			this.mDifferencesToolStrip.ResumeLayout(false);
			this.mDifferencesToolStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.StatusStrip mStatusStrip;
		private System.Windows.Forms.ToolStripStatusLabel mInsertionStripLabel;
		private System.Windows.Forms.ToolStripStatusLabel mValueChangeStripLabel;
		private System.Windows.Forms.ToolStripStatusLabel mChangeInSubPropertiesStripLabel;
		private System.Windows.Forms.SplitContainer mFilesAndDiffsSplitContainer;
		private ImportSourceLegendControl mFilesControl;
		private System.Windows.Forms.SplitContainer mDiffsAndFilterSplitContainer;
		private FileDifferUI.DifferDifferencesControl mDifferencesControl;
		private FileDifferUI.DifferFiltersControl mFiltersControl;
		private System.Windows.Forms.ToolStrip mDifferencesToolStrip;
		private System.Windows.Forms.ToolStripButton mCollapseAllToolButton;
		private System.Windows.Forms.ToolStripButton mExpandAllToolButton;
		private System.Windows.Forms.ToolStripButton mCollapseAllUnderItemToolButton;
		private System.Windows.Forms.ToolStripButton mExpandAllUnderItemToolButton;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton mFindPreviousOverToolButton;
		private System.Windows.Forms.ToolStripButton mFindPreviousToolButton;
		private System.Windows.Forms.ToolStripLabel mFindDifferenceToolLabel;
		private System.Windows.Forms.ToolStripButton mFindNextToolButton;
		private System.Windows.Forms.ToolStripButton mFindNextOverToolButton;
		private System.Windows.Forms.ToolStripSeparator mOptionsSeperator;
		private System.Windows.Forms.Timer mGetProcessedPropertiesCountTimer;
		private System.Windows.Forms.ToolStripButton mOptionsToolButton;
		private System.Windows.Forms.ToolStripSeparator mViewSeperator;
		private System.Windows.Forms.ToolStripStatusLabel mRemainingConflictsStripLabel;
		private System.Windows.Forms.ToolStripDropDownButton mViewButtonDropDown;
		private System.Windows.Forms.ToolStripMenuItem mShowDisplayNameMenuItem;
		private System.Windows.Forms.ToolStripMenuItem mShowActualNameDisplayItem;
	}
}
