using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Windows.Forms;

namespace ModuleUI
{
    //Class: DotNetEditCodePanel
    /// <summary>
    /// Code module step settings for .NET.
    /// </summary>
    public class DotNetEditCodePanel : StepSettingsPanel, IHelpSupport
    {
        //Indicator for the editing of code
        private TSLabel mCreateCodeLabel;

        //Indicator for the source file
        private TSLabel mSourceFileLabel;

        //Indicator for the project - Visual Studio style
        private TSLabel mProjectLabel;

        //Indicator for the solution - Visual Studio style
        private TSLabel mSolutionLabel;

        //Text for the solution path control for the Visual Studio solution file
        private PathControl mSolutionPathControl;

        //Text for the solution path control for the VS Project file
        private PathControl mProjectPathControl;

        //Text for the solution path control for the Source file
        private PathControl mSourcePathControl;

        private Panel panel1;
        private IPropertySpecifier mAssemblySpecifier;

        public DotNetEditCodePanel() : base()
        {
            //Required by the designer
            InitializeComponent();
        }

        public IPropertySpecifier AssemblySpecifier
        {
            get
            {
                return mAssemblySpecifier;
            }
            set
            {
                mAssemblySpecifier = value;
            }
        }

        //Method: RefreshContents
        /// <summary>
        /// Called by the framework to do the actual refreshing of the settings panel.
        /// In DotNet, UpdateEditPane the step settings panel is updated on demand with
        /// this method.
        /// </summary>
        /// <param name="refreshReason">
        /// A value that indicates either the refreshing is a result of the user
        /// selecting a different step or the refreshing is occurring for another
        /// reason.
        /// </param>
        protected override void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
        {
            UpdateEditPane();
        }

        //Method: Initialize
        /// <summary>
        /// Performs one-time initialization of the settings panel.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // The specifier must be set before any refresh, because UpdateEditPane reads the
            // assembly through it.
            AssemblySpecifier = StepDotNetModuleSettingsCtrl.UnresolvedAssemblySpecifier;

            mSourcePathControl.PropertySpecifier = DotNetModuleCollection.SourceFilePathSpecifier;
            mProjectPathControl.PropertySpecifier = DotNetModuleCollection.ProjectFilePathSpecifier;
            mSolutionPathControl.PropertySpecifier = DotNetModuleCollection.SolutionFilePathSpecifier;

            // Highlighting is turned off so a chosen path is not shown as differing from a default
            // value.
            mSourcePathControl.HighlightNonDefaultValues = false;
            mProjectPathControl.HighlightNonDefaultValues = false;
            mSolutionPathControl.HighlightNonDefaultValues = false;


            // These commands appear in the undo menu and the error list (as a context menu item).
            mSourcePathControl.CommandDescription = Translator.Translate("UNDO_SELECT_SOURCE") ;
            mProjectPathControl.CommandDescription = Translator.Translate("UNDO_SELECT_PROJECT");
            mSolutionPathControl.CommandDescription = Translator.Translate("UNDO_SELECT_SOLUTION");

            // The value that appears in the step module path text box when the property has no value.
            mSourcePathControl.ComboBox.UnspecifiedValueText = Translator.Translate("SELECT_SOURCE_FILE");
            mProjectPathControl.ComboBox.UnspecifiedValueText = Translator.Translate("SELECT_PROJECT_FILE");
            mSolutionPathControl.ComboBox.UnspecifiedValueText = Translator.Translate("SELECT_SOLUTION_FILE");

            // This title will be used by the file selection dialog that appears when the user pushes the "..." button.
            mSourcePathControl.FileDialogOptions.Title = Translator.Translate("SELECT_SOURCE_TITLE");
            mProjectPathControl.FileDialogOptions.Title = Translator.Translate("SELECT_PROJECT_TITLE");
            mSolutionPathControl.FileDialogOptions.Title = Translator.Translate("SELECT_SOLUTION_TITLE");

            // This filter will also be used by the file selection dialog.
            mSourcePathControl.FileDialogOptions.Filter = Translator.Translate("DOTNET_SRC_MODULE_BROWSE_DLG_FILTER");
            mSourcePathControl.FileDialogOptions.DefaultExt = "cs";
            // Workspace files matching WorkspaceFilter are offered alongside the recent-file list;
            // the filter is a comma separated list of extensions without dots.
            mSourcePathControl.AddWorkspaceFiles = true;
            mSourcePathControl.WorkspaceFilter = "cs, vb";

            // This filter will also be used by the file selection dialog.
            mProjectPathControl.FileDialogOptions.Filter = Translator.Translate("DOTNET_PRJ_MODULE_BROWSE_DLG_FILTER");
            // DefaultExt is given without a leading dot, the form the dialog appends when the user
            // types a name with no extension.
            mProjectPathControl.FileDialogOptions.DefaultExt = "csproj";
            mProjectPathControl.AddWorkspaceFiles = true;
            mProjectPathControl.WorkspaceFilter = "csproj, vbproj";


            mSolutionPathControl.FileDialogOptions.Filter = Translator.Translate("DOTNET_SLN_MODULE_BROWSE_DLG_FILTER");
            mSolutionPathControl.FileDialogOptions.DefaultExt = "sln";
            mSolutionPathControl.AddWorkspaceFiles = true;
            mSolutionPathControl.WorkspaceFilter = "sln";

            // Each commit calls UpdateEditPane, which refreshes all three controls and their
            // enabled and read-only state, not only the one that changed.
            mSourcePathControl.CommittedValue += mSourcePathControl_CommittedValue;
            mProjectPathControl.CommittedValue += mProjectPathControl_CommittedValue;
            mSolutionPathControl.CommittedValue += mSolutionPathControl_CommittedValue;

        }

		// Registers the path controls for the Goto Location command.
		protected override void RegisterForGotoLocation()
		{
			// Registration order sets the order the Goto Location command visits the controls:
			// solution, project, then source.
			RegisterControlForGotoLocation(mSolutionPathControl);
			RegisterControlForGotoLocation(mProjectPathControl);
			RegisterControlForGotoLocation(mSourcePathControl);

			return;

		}
		//Method: mSolutionPathControl_CommittedValue
		/// <summary>
		/// Handles updating the step settings panel when the underlying
		/// instance field changes.
		/// </summary>
		/// <param name="sender">
		/// The object that generated the event.
		/// </param>
		/// <param name="e">
		/// System.EventArgs not used.
		/// </param>
		private void mSolutionPathControl_CommittedValue(object sender, System.EventArgs e)
        {
            UpdateEditPane();
        }

        //Method: mMethodNameText_CommittedValue
        /// <summary>
        /// Handles updating the step settings panel when the underlying
        /// instance field changes.
        /// </summary>
        /// <param name="sender">
        /// The object that generated the event.
        /// </param>
        /// <param name="e">
        /// System.EventArgs not used.
        /// </param>
        private void mMethodNameText_CommittedValue(object sender, EventArgs e)
        {
            UpdateEditPane();
        }

        //Method: mProjectPathControl_CommittedValue
        /// <summary>
        /// Handles updating the step settings panel when the underlying
        /// instance field changes.
        /// </summary>
        /// <param name="sender">
        /// The object that generated the event.
        /// </param>
        /// <param name="e">
        /// System.EventArgs not used.
        /// </param>
        private void mProjectPathControl_CommittedValue(object sender, EventArgs e)
        {
            UpdateEditPane();
        }

        //Method: mSourcePathControl_CommittedValue
        /// <summary>
        /// Handles updating the step settings panel when the underlying
        /// instance field changes.
        /// </summary>
        /// <param name="sender">
        /// The object that generated the event.
        /// </param>
        /// <param name="e">
        /// System.EventArgs not used.
        /// </param>
        private void mSourcePathControl_CommittedValue(object sender, EventArgs e)
        {
            UpdateEditPane();
        }


        //Method: UpdateEditPane
        /// <summary>
        /// Updates the user interface with the current state of the accessors, etc.
        /// </summary>
        private void UpdateEditPane()
        {
            // SelectedSteps.Modules is cast straight to DotNetModuleCollection, so this panel must
            // only be shown for steps whose module collection is of that type; any other type
            // throws InvalidCastException here on every refresh.
            DotNetModuleCollection dnmc = (DotNetModuleCollection)SelectedSteps.Modules;
            // The assembly value is read through mAssemblySpecifier, which Initialize sets;
            // UpdateEditPane must therefore not run before Initialize, or the accessor is looked
            // up with a null specifier.
            DotNetAssemblyInfo dotNetInfo = (DotNetAssemblyInfo)((PropertySource)SelectedSteps).GetPropertyAccessor(mAssemblySpecifier).Value;
            bool isValid = (dotNetInfo != null) && !string.IsNullOrEmpty(dotNetInfo.AssemblyName);

            if (string.IsNullOrEmpty(dnmc.ClassNameAccessor.Value as string))
            {

            }


            // The sequence file is pushed to each control before RefreshControlValue so the
            // refresh resolves paths against the file currently being edited rather than the one
            // from the previous selection.
            mSourcePathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
            mProjectPathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
            mSolutionPathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;

            // Refreshing after a committed value re-reads the stored path, so the box shows what
            // was actually saved rather than the raw typed text.
            mSourcePathControl.RefreshControlValue();
            mProjectPathControl.RefreshControlValue();
            mSolutionPathControl.RefreshControlValue();

            // The accessor values are boxed and may be null; a null value counts as false, so a
            // step that reports neither permission leaves all three path controls disabled.
            bool canEdit = ((SelectedSteps.CanEditCodeAccessor.Value != null) && (bool)SelectedSteps.CanEditCodeAccessor.Value);
            bool canCreate = ((SelectedSteps.CanCreateCodeAccessor.Value != null) && (bool)SelectedSteps.CanCreateCodeAccessor.Value);
            // Enabled is driven by permission to edit or create code, while ReadOnly below comes
            // from the edit manager, so a control can be enabled yet read-only. Both are
            // recomputed on every refresh and must stay in that order of independence.
            mSolutionPathControl.Enabled = canEdit || canCreate;
            mProjectPathControl.Enabled = canEdit || canCreate;
            mSourcePathControl.Enabled = canEdit || canCreate;

            // Read-only properties
            bool bIsReadOnly = SelectedSteps.EditManager.ReadOnly;
            mSolutionPathControl.ReadOnly = bIsReadOnly;
            mProjectPathControl.ReadOnly = bIsReadOnly;
            mSourcePathControl.ReadOnly = bIsReadOnly;

        }


        #region Standard code
        private void InitializeComponent()
        {
            mCreateCodeLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            mSourceFileLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            mProjectLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            mSolutionLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            mSolutionPathControl = new NationalInstruments.TestStand.SeqEdit.Support.PathControl();
            mProjectPathControl = new NationalInstruments.TestStand.SeqEdit.Support.PathControl();
            mSourcePathControl = new NationalInstruments.TestStand.SeqEdit.Support.PathControl();
            panel1 = new Panel();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // mCreateCodeLabel
            // 
            mCreateCodeLabel.Location = new System.Drawing.Point(3, 9);
            mCreateCodeLabel.Name = "mCreateCodeLabel";
            mCreateCodeLabel.Size = new System.Drawing.Size(117, 13);
            mCreateCodeLabel.TabIndex = 21;
            mCreateCodeLabel.Text = "CREATE_CODE_INFO";
            // 
            // mSourceFileLabel
            // 
            mSourceFileLabel.Location = new System.Drawing.Point(3, 41);
            mSourceFileLabel.Name = "mSourceFileLabel";
            mSourceFileLabel.Size = new System.Drawing.Size(100, 13);
            mSourceFileLabel.TabIndex = 23;
            mSourceFileLabel.Text = "SC_SOURCE_FILE";
            // 
            // mProjectLabel
            // 
            mProjectLabel.Location = new System.Drawing.Point(3, 91);
            mProjectLabel.Name = "mProjectLabel";
            mProjectLabel.Size = new System.Drawing.Size(96, 13);
            mProjectLabel.TabIndex = 24;
            mProjectLabel.Text = "SC_VS_PROJECT";
            // 
            // mSolutionLabel
            // 
            mSolutionLabel.Location = new System.Drawing.Point(3, 140);
            mSolutionLabel.Name = "mSolutionLabel";
            mSolutionLabel.Size = new System.Drawing.Size(102, 13);
            mSolutionLabel.TabIndex = 25;
            mSolutionLabel.Text = "SC_VS_SOLUTION";
            // 
            // mSolutionPathControl
            // 
            mSolutionPathControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            mSolutionPathControl.BackColor = System.Drawing.Color.Transparent;
            mSolutionPathControl.EnableErrorProvider = true;
            mSolutionPathControl.Location = new System.Drawing.Point(221, 136);
            mSolutionPathControl.MRULookupString = "_DotNetAdp_SolutionFileMRUList";
            mSolutionPathControl.Name = "mSolutionPathControl";
            mSolutionPathControl.RelativePath = "";
            mSolutionPathControl.Size = new System.Drawing.Size(408, 43);
            mSolutionPathControl.TabIndex = 4;
            mSolutionPathControl.UseProcessModelMRUList = false;
            // 
            // mProjectPathControl
            // 
            mProjectPathControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            mProjectPathControl.BackColor = System.Drawing.Color.Transparent;
            mProjectPathControl.EnableErrorProvider = true;
            mProjectPathControl.Location = new System.Drawing.Point(221, 88);
            mProjectPathControl.MRULookupString = "_DotNetAdp_ProjectFileMRUList";
            mProjectPathControl.Name = "mProjectPathControl";
            mProjectPathControl.RelativePath = "";
            mProjectPathControl.Size = new System.Drawing.Size(408, 43);
            mProjectPathControl.TabIndex = 3;
            mProjectPathControl.UseProcessModelMRUList = false;
            // 
            // mSourcePathControl
            // 
            mSourcePathControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            mSourcePathControl.BackColor = System.Drawing.Color.Transparent;
            mSourcePathControl.EnableErrorProvider = true;
            mSourcePathControl.Location = new System.Drawing.Point(221, 39);
            mSourcePathControl.MRULookupString = "_DotNetAdp_SourceFileMRUList";
            mSourcePathControl.Name = "mSourcePathControl";
            mSourcePathControl.RelativePath = "";
            mSourcePathControl.Size = new System.Drawing.Size(408, 43);
            mSourcePathControl.TabIndex = 2;
            mSourcePathControl.UseProcessModelMRUList = false;
            // 
            // panel1
            // 
            panel1.Controls.Add(mSourcePathControl);
            panel1.Controls.Add(mProjectPathControl);
            panel1.Controls.Add(mSolutionPathControl);
            panel1.Controls.Add(mSolutionLabel);
            panel1.Controls.Add(mProjectLabel);
            panel1.Controls.Add(mSourceFileLabel);
            panel1.Controls.Add(mCreateCodeLabel);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(632, 196);
            panel1.TabIndex = 26;
            // 
            // DotNetEditCodePanel
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScrollMinSize = new System.Drawing.Size(100, 50);
            Controls.Add(panel1);
            Name = "DotNetEditCodePanel";
            ResourceStringCategory = "STEP_MODULE_DOTNET_SETTINGS";
            Size = new System.Drawing.Size(632, 196);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);

        }
        #endregion








        #region IHelpSupport Members

        /// <summary>
        /// Returns the path to the help file.
        /// </summary>
        public string HelpFilePath
        {
            // An empty path means no separate help file is named for this panel; only HelpID
            // identifies its topic.
            get { return String.Empty; }
        }

        /// <summary>
        /// Returns the help ID for this panel.
        /// </summary>
        public int HelpID
        {
            get { return 0x2480; }  // = 9312
        }
        #endregion
    }
}
