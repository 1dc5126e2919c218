/*
 * Shows a modal dialog for editing the Python adapter's interpreter settings (session scope,
 * Python version, virtual environment path, console display) and the module viewer's application
 * path and arguments. Display puts the engine into a DisplayParameters object and hands it, with
 * DisplayImpl, to MiscUtil.CallInStaThread. DisplayImpl builds the form, shows it, and calls Save
 * only on OK, passing the cancelled flag back through the same object. The constructor creates the
 * helpers that Initialize then reads to fill the controls. Committed edits are validated and
 * cached in string fields, and Save writes those cached strings rather than the live control text.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
	/// <summary>
	/// This class defines the configure UI
	/// </summary>
    public class PythonAdapterConfig : Form
	{
		/// <summary>
		/// Creates a new PythonAdapterConfig dialog.
		/// </summary>
		/// <param name="engine">The TestStand engine object.</param>
		public PythonAdapterConfig(Engine engine)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// The engine must be stored before Translate, the helpers and Initialize run, since
			// each of them uses mEngine.
			mEngine = engine;
			
			//
			// Translate the ui
			//
			MiscUtil.Translate(mEngine, "PYTHON_ADAPTER", this);
            if (mModuleViewerSettingsFile == null)
            {
                // Initialize reads this settings-file object to fill the module viewer controls,
                // and Save writes the edited values back to it.
                mModuleViewerSettingsFile = new PythonModuleViewerSettingsFile(mEngine);
            }

            // Supplies the installed Python versions for the version combo box and keeps the
            // version MRU list that the commit handler adds to.
            mPythonVersionHelper = new PythonVersionHelper(mEngine);

            // Must come last: Initialize reads from both helpers created above.
            Initialize();
		}

		#region Public Static Methods

		/// <summary>
		/// Displays the configure UI for this module adapter.
		/// </summary>
		/// <param name="engine">The TestStand engine object.</param>
		/// <param name="cancelled">Set to True if the user canceled the configure, otherwise set to False.</param>
		public static void Display(Engine engine, out bool cancelled)
		{
			// DisplayParameters is a class, so the Cancelled value that DisplayImpl writes on the
			// other thread is seen here through the same reference.
			DisplayParameters displayParams = new DisplayParameters();
			displayParams.Engine = engine;

			MiscUtil.CallInStaThread(DisplayImpl, displayParams);

			// If DisplayImpl catches an exception before the dialog result is recorded, Cancelled
			// keeps its default of false.
			cancelled = displayParams.Cancelled;
		}

		#endregion
		
		#region Private Static Methods


		/// <summary>
		/// Displays the modal configure UI.  This method runs in an STA thread.
		/// </summary>
		private static void DisplayImpl(object parameters)
		{
			// The single object parameter must be the DisplayParameters instance built by Display;
			// any other type fails this cast.
			DisplayParameters displayParams = (DisplayParameters)parameters;

			//
			// Initialize the TSImages class.  This singleton creates images that can be
			// accessed from a static context.
			//
			TSImages.Initialize(displayParams.Engine);

			//
			// Set GDI+ text compatibility
			//
			MiscUtil.InitializeApplicationToUseGDITextRendering();

			// Initialize the enumeration info helper
			EnumerationInfoHelper.Engine = displayParams.Engine;

			//
			// Create this modal as a child of the calling Win32 Window.
			//
			using (PythonAdapterConfig dlg = new PythonAdapterConfig(displayParams.Engine))
			{
				try
				{
					// The MakeModal scope covers styling, showing and saving, and is disposed when
					// the block exits, even if one of those steps throws.
					using (new MakeModal(displayParams.Engine))
					{
						UIStyler.ApplyStyle(dlg);

                        DialogResult result = dlg.ShowDialog();

						// Only Cancel counts as cancelled; any result other than OK or Cancel
						// leaves Cancelled false and also skips Save.
						displayParams.Cancelled = (result == DialogResult.Cancel);

						// Save config
						if (result == DialogResult.OK)
						{
							// Save runs before the using block disposes the form, so the controls
							// and cached fields can still be read.
							dlg.Save(displayParams);
						}
					}
				}
				catch (Exception ex)
				{
					// Any failure in styling, showing or saving is shown to the user as one error
					// message with %1 replaced by the exception text, and is not rethrown.
					string message = MiscUtil.RString(displayParams.Engine, "STEP_MODULE_PYTHON_SETTINGS", "GENERAL_ERROR");
					message = message.Replace("%1", MiscUtil.GetExceptionMessage(displayParams.Engine, ex));
					MiscUtil.DisplayErrorMessage(displayParams.Engine, string.Empty, message);
				}
			}
		}
		#endregion

		#region Private Instance Methods

		/// <summary>
		/// Saves the user selection to the adapter and the module viewer settings.
		/// </summary>
		private void Save(DisplayParameters displayParams)
		{
			//
			// Write the settings from the UI fields to the Python adapter.
			//
			PythonAdapter pyAdp = mEngine.GetAdapterByKeyName("Python Adapter") as PythonAdapter;
		    // SelectedValue holds the enum value from the EnumerationItem list built by
		    // GetAllowedInterpreterSessions, so the cast matches the adapter's property type.
		    pyAdp.InterpreterSessionScope = (PythonInterpreterSessionScopes)mInterpreterSessionComboBox.SelectedValue;
		    // These come from the cached strings that the commit handlers update, not from the
		    // controls' current text.
		    pyAdp.PythonVersion = mPythonVersionComboBoxText;
		    pyAdp.PythonVirtualEnvironmentPath = mPythonVirtualEnvironmentComboBoxText;
            pyAdp.DisplayConsoleForInterpreterSessions = mDisplayConsoleForInterpreterSessions.Checked;
            mModuleViewerSettingsFile.ModuleViewerAppLocation = mPythonModuleViewerComboBoxText;
            mModuleViewerSettingsFile.ModuleViewerAppArguments = mModuleViewerAppArgsTextBox.Text;
            // The MRU list receives the relative path as it is shown in the control, not the
            // cached string written above.
            mModuleViewerSettingsFile.AddToMRUList(mModuleViewerAppPathControl.RelativePath);
        }

        /// <summary>
        /// Call to initialize the PythonAdapterConfig Form and all controls. 
        /// </summary>
        private void Initialize()
        {
            //
            // Set the group box caption
            //
            mInterpreterOptionsGroupBox.Text = MiscUtil.RString(mEngine, "PYTHON_ADAPTER", mInterpreterOptionsGroupBox.Text);

            //
            // Set all labels
            //
            mInterpreterSessionLabel.Text = MiscUtil.RString(mEngine, "PYTHON_ADAPTER", mInterpreterSessionLabel.Text);
            // The designer Text of each label is a resource key such as PYTHON_VERSION, and
            // RString replaces it with the translated string from the PYTHON_ADAPTER category.
            mPythonVersionLabel.Text = MiscUtil.RString(mEngine, "PYTHON_ADAPTER", mPythonVersionLabel.Text);
            mVirtualEnvironmentPathLabel.Text = MiscUtil.RString(mEngine, "PYTHON_ADAPTER", mVirtualEnvironmentPathLabel.Text);
            mModuleViewerSettingsGroupBox.Text = MiscUtil.RString(mEngine, "PYTHON_ADAPTER", mModuleViewerSettingsGroupBox.Text);
            mModuleViewerAppPathLabel.Text = MiscUtil.RString(mEngine, "PYTHON_ADAPTER", mModuleViewerAppPathLabel.Text);
            mModuleViewerAppArgumentsLabel.Text = MiscUtil.RString(mEngine, "PYTHON_ADAPTER", mModuleViewerAppArgumentsLabel.Text);
            mDisplayConsoleForInterpreterSessions.Text = MiscUtil.RString(mEngine, "PYTHON_ADAPTER", mDisplayConsoleForInterpreterSessions.Text);
            Icon = MiscUtil.GetIconFromTSIconFile("PythonAdapt.ico", mEngine);
            // Fills the session combo box with the three translated session scopes so that the
            // SelectedValue assignment further down can match one of them.
            mInterpreterSessionComboBox.Initialize(GetAllowedInterpreterSessions());
            mPythonVersionAndVirtualEnvironmentErrorProvider.Initialize(new Translator(mEngine, "PYTHON_ADAPTER"));
            mPythonVersionAndVirtualEnvironmentErrorProvider.SetIconAlignment(mPythonVersionComboBox, ErrorIconAlignment.MiddleLeft);
            mPythonVersionAndVirtualEnvironmentErrorProvider.SetIconPadding(mPythonVersionComboBox, 0);
            // Starts the version combo box with an empty error message, so no error icon shows
            // unless validation below fails.
            mPythonVersionAndVirtualEnvironmentErrorProvider.SetError(mPythonVersionComboBox, "", true);
            // The virtual environment browser picks a folder rather than a file, and FileMustExist
            // is set on it as well.
            mVirtualEnvironmentPathControl.FileDialogOptions.BrowseForDirectory = true;
            mVirtualEnvironmentPathControl.Initialize(new Translator(mEngine, "PYTHON_ADAPTER"), new InitData(mEngine));
            mVirtualEnvironmentPathControl.BrowseButtonToolTip = MiscUtil.RString(mEngine, "PYTHON_ADAPTER", "BROWSE_VIRTUAL_ENV_TOOLTIP");
            mVirtualEnvironmentPathControl.FileDialogOptions.FileMustExist = true;
            mModuleViewerAppPathControl.Initialize(new Translator(mEngine, "PYTHON_ADAPTER"), new InitData(mEngine));
            mModuleViewerAppPathControl.BrowseButtonToolTip = MiscUtil.RString(mEngine, "PYTHON_ADAPTER", "BROWSE_FOR_MODULE_VIEWER_APP");
            mModuleViewerAppPathControl.FileDialogOptions.FileMustExist = true;
            // The same key name is used in Save; the as cast yields null if the adapter found is
            // not a PythonAdapter.
            PythonAdapter pyAdp = mEngine.GetAdapterByKeyName("Python Adapter") as PythonAdapter;

            //
            // Set the data in the UI fields using the current adapter and module viewer settings.
            //
            mPythonVersionComboBox.Initialize(mPythonVersionHelper.GetInstalledPythonVersions());
		    mInterpreterSessionComboBox.SelectedValue = pyAdp.InterpreterSessionScope;
		    mVirtualEnvironmentPathControl.RelativePath = pyAdp.PythonVirtualEnvironmentPath;
		    // The installed versions are loaded into the combo box first, then its text is set to
		    // the adapter's stored version, which need not be in that list.
		    mPythonVersionComboBox.Text = pyAdp.PythonVersion;
            mDisplayConsoleForInterpreterSessions.Checked = pyAdp.DisplayConsoleForInterpreterSessions;
            mModuleViewerAppPathControl.RelativePath = mModuleViewerSettingsFile.ModuleViewerAppLocation;
            mModuleViewerAppArgsTextBox.Text = mModuleViewerSettingsFile.ModuleViewerAppArguments;

            // Button captions are replaced by translations of fixed keys, overwriting the designer
            // text such as "&OK".
            mOKButton.Text = MiscUtil.RString(mEngine, "PYTHON_ADAPTER", "OK");
            mCancelButton.Text = MiscUtil.RString(mEngine, "PYTHON_ADAPTER", "CANCEL");
            mHelpButton.Text = MiscUtil.RString(mEngine, "PYTHON_ADAPTER", "HELP");

            // Seeds the cached strings with the loaded values, so pressing OK without committing
            // any edit writes back the same settings.
            mPythonVersionComboBoxText = mPythonVersionComboBox.Text;
            mPythonVirtualEnvironmentComboBoxText = mVirtualEnvironmentPathControl.RelativePath;
            mPythonModuleViewerComboBoxText = mModuleViewerAppPathControl.RelativePath;

            try
            {
                // A COMException from validation does not stop the dialog from opening; its
                // message is shown as an error icon on the version combo box.
                PythonStepPanelDataCache.ValidatePythonVersion(mEngine, mPythonVersionComboBox.Text);
            }
            catch (COMException ex)
            {
                DoUpdateErrorProvider(mPythonVersionComboBox, ex.Message);
            }

            try
            {
                // The virtual environment is checked against the currently shown version, using
                // the path chosen by PythonVEnvPathToValidate.
                PythonStepPanelDataCache.ValidatePythonVirtualEnvironmentPath(mEngine, mPythonVersionComboBox.Text, PythonVEnvPathToValidate);
            }
            catch (COMException ex)
            {
                // The path control's icon is aligned top-left, while the version combo box uses
                // the default middle-left.
                DoUpdateErrorProvider(mVirtualEnvironmentPathControl, ex.Message, alignment: ErrorIconAlignment.TopLeft);
            }

        }

        /// <summary>
        /// Picks the path string to validate: empty when the control is empty, the absolute path
        /// when the control reports a valid absolute path, and otherwise the relative path as
        /// typed.
        /// </summary>
        private string PythonVEnvPathToValidate
        {
            get
            {
                if (string.IsNullOrEmpty(mVirtualEnvironmentPathControl.RelativePath))
                {
                    return string.Empty;
                }

                if (mVirtualEnvironmentPathControl.ContainsValidAbsolutePath)
                {
                    return mVirtualEnvironmentPathControl.AbsolutePath;
                }

                return mVirtualEnvironmentPathControl.RelativePath;
            }
        }

        /// <summary>
        /// An empty errorMessage clears the icon for ctrl; alignment and zero padding are set first
        /// so the icon is placed before it appears.
        /// </summary>
        private void DoUpdateErrorProvider(Control ctrl, string errorMessage, bool readOnly = true, ErrorIconAlignment alignment = ErrorIconAlignment.MiddleLeft)
        {
            mPythonVersionAndVirtualEnvironmentErrorProvider.SetIconAlignment(ctrl, alignment);
            mPythonVersionAndVirtualEnvironmentErrorProvider.SetIconPadding(ctrl, 0);
            mPythonVersionAndVirtualEnvironmentErrorProvider.SetError(ctrl, errorMessage, readOnly);
            return;
        }

        #endregion

        #region Private Methods
 
        /// <summary>
        /// Each item pairs a resource key with its enum value; Translate looks up the display text
        /// under STEP_MODULE_PYTHON_SETTINGS.
        /// </summary>
        private IEnumerable GetAllowedInterpreterSessions()
        {
            return EnumerationInfoHelper.Translate(new EnumerationItem[]
            {
                new EnumerationItem("PythonInterpreterSessionScopes.PythonInterpreterSessionScope_PerExecution", PythonInterpreterSessionScopes.PythonInterpreterSessionScope_PerExecution),
                new EnumerationItem("PythonInterpreterSessionScopes.PythonInterpreterSessionScope_Global", PythonInterpreterSessionScopes.PythonInterpreterSessionScope_Global),
                new EnumerationItem("PythonInterpreterSessionScopes.PythonInterpreterSessionScope_PerThread", PythonInterpreterSessionScopes.PythonInterpreterSessionScope_PerThread),
             }, "STEP_MODULE_PYTHON_SETTINGS");
        }

        #endregion

		#region Private Event Handlers

		/// <summary>
		/// The Help button and the form's HelpRequested event open the same help topic.
		/// </summary>
		private void mHelpButton_Click(object sender, System.EventArgs e)
		{
			TSHelpManager.DisplayHelpTopic(mEngine, 3845);
		}

		/// <summary>
		/// Raised on the form itself for a help request such as F1, with KeyPreview set in the
		/// designer.
		/// </summary>
		private void PythonConfigureDialog_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			TSHelpManager.DisplayHelpTopic(mEngine, 3845);
		}

        /// <summary>
        /// On success the icon is cleared; on a COMException the message is shown.
        /// </summary>
        private void mVirtualEnvironmentPathControl_CommittedValue(object sender, System.EventArgs e)
        {
            try
            {
                PythonStepPanelDataCache.ValidatePythonVirtualEnvironmentPath(mEngine, mPythonVersionComboBox.Text, PythonVEnvPathToValidate);
                DoUpdateErrorProvider(mVirtualEnvironmentPathControl, string.Empty, alignment: ErrorIconAlignment.TopLeft);
            }
            catch (COMException ex)
            {
                DoUpdateErrorProvider(mVirtualEnvironmentPathControl, ex.Message, alignment: ErrorIconAlignment.TopLeft);
            }

            // The path is cached whether or not validation passed, so Save writes whatever the
            // control last committed.
            mPythonVirtualEnvironmentComboBoxText = mVirtualEnvironmentPathControl.RelativePath;
        }

        /// <summary>
        /// Only a version that passes validation is added to the version MRU list.
        /// </summary>
        private void mPythonVersionComboBox_CommittedValue(object sender, System.EventArgs e)
        {
            try
            {
                PythonStepPanelDataCache.ValidatePythonVersion(mEngine, mPythonVersionComboBox.Text);
                mPythonVersionHelper.AddToMRUList(mPythonVersionComboBox.Text);
                mPythonVersionAndVirtualEnvironmentErrorProvider.SetError(mPythonVersionComboBox, string.Empty, true);
            }
            catch (COMException ex)
            {
                DoUpdateErrorProvider(mPythonVersionComboBox, ex.Message);
            }

            // As with the path handler, the text is cached even when validation failed.
            mPythonVersionComboBoxText = mPythonVersionComboBox.Text;
        }

        /// <summary>
        /// The module viewer path is cached without any validation.
        /// </summary>
        private void mModuleViewerAppPathControl_CommittedValue(object sender, EventArgs e)
        {
            mPythonModuleViewerComboBoxText = mModuleViewerAppPathControl.RelativePath;
        }

        #endregion

        #region Private Structures

        /// <summary>
        /// Carries the engine into DisplayImpl and the cancelled flag back out across the
        /// CallInStaThread call.
        /// </summary>
        private class DisplayParameters
        {
            internal Engine Engine;
            internal bool Cancelled;
        }
		#endregion

		#region Windows Designer Generated Code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Disposing components also disposes the error provider, which InitializeComponent
			// creates inside that container.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Windows Form Designer support -
		/// do not modify the contents of this method with
		/// the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PythonAdapterConfig));
            this.mInterpreterOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this.mPythonVersionComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mInterpreterSessionLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mInterpreterSessionComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mVirtualEnvironmentPathControl = new NationalInstruments.TestStand.SeqEdit.Support.PathControl();
            this.mVirtualEnvironmentPathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mPythonVersionLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mCancelButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mOKButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mHelpButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mModuleViewerSettingsGroupBox = new System.Windows.Forms.GroupBox();
            this.mModuleViewerAppPathControl = new NationalInstruments.TestStand.SeqEdit.Support.PathControl();
            this.mModuleViewerAppPathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mModuleViewerAppArgsTextBox = new System.Windows.Forms.TextBox();
            this.mModuleViewerAppArgumentsLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mPythonVersionAndVirtualEnvironmentErrorProvider = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
            this.mDisplayConsoleForInterpreterSessions = new System.Windows.Forms.CheckBox();
            this.mInterpreterOptionsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPythonVersionComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mInterpreterSessionComboBox)).BeginInit();
            this.mModuleViewerSettingsGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mInterpreterOptionsGroupBox
            // 
            this.mInterpreterOptionsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mInterpreterOptionsGroupBox.Controls.Add(this.mPythonVersionComboBox);
            this.mInterpreterOptionsGroupBox.Controls.Add(this.mInterpreterSessionLabel);
            this.mInterpreterOptionsGroupBox.Controls.Add(this.mInterpreterSessionComboBox);
            this.mInterpreterOptionsGroupBox.Controls.Add(this.mVirtualEnvironmentPathControl);
            this.mInterpreterOptionsGroupBox.Controls.Add(this.mVirtualEnvironmentPathLabel);
            this.mInterpreterOptionsGroupBox.Controls.Add(this.mPythonVersionLabel);
            this.mInterpreterOptionsGroupBox.Location = new System.Drawing.Point(12, 7);
            this.mInterpreterOptionsGroupBox.Name = "mInterpreterOptionsGroupBox";
            this.mInterpreterOptionsGroupBox.Size = new System.Drawing.Size(473, 125);
            this.mInterpreterOptionsGroupBox.TabIndex = 0;
            this.mInterpreterOptionsGroupBox.TabStop = false;
            this.mInterpreterOptionsGroupBox.Text = "ADP_CFG_INTERPRETER_OPTIONS";
            // 
            // mPythonVersionComboBox
            // 
            this.mPythonVersionComboBox.Location = new System.Drawing.Point(226, 43);
            this.mPythonVersionComboBox.Name = "mPythonVersionComboBox";
            this.mPythonVersionComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mPythonVersionComboBox.OcxState")));
            this.mPythonVersionComboBox.Size = new System.Drawing.Size(213, 19);
            this.mPythonVersionComboBox.TabIndex = 3;
            this.mPythonVersionComboBox.UnspecifiedValueTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic);
            this.mPythonVersionComboBox.CommittedValue += new System.EventHandler(this.mPythonVersionComboBox_CommittedValue);
            // 
            // mInterpreterSessionLabel
            // 
            this.mInterpreterSessionLabel.Location = new System.Drawing.Point(6, 20);
            this.mInterpreterSessionLabel.Name = "mInterpreterSessionLabel";
            this.mInterpreterSessionLabel.Size = new System.Drawing.Size(184, 13);
            this.mInterpreterSessionLabel.TabIndex = 0;
            this.mInterpreterSessionLabel.Text = "PYTHON_INTERPRETER_TO_USE";
            // 
            // mInterpreterSessionComboBox
            // 
            this.mInterpreterSessionComboBox.CommandDescription = "CHANGE_INTERPRETER_SESSION";
            this.mInterpreterSessionComboBox.HighlightNonDefaultValues = false;
            this.mInterpreterSessionComboBox.Label = this.mInterpreterSessionLabel;
            this.mInterpreterSessionComboBox.Location = new System.Drawing.Point(226, 14);
            this.mInterpreterSessionComboBox.Name = "mInterpreterSessionComboBox";
            this.mInterpreterSessionComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mInterpreterSessionComboBox.OcxState")));
            this.mInterpreterSessionComboBox.Size = new System.Drawing.Size(213, 19);
            this.mInterpreterSessionComboBox.TabIndex = 1;
            this.mInterpreterSessionComboBox.UnspecifiedValueTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic);
            // 
            // mVirtualEnvironmentPathControl
            // 
            this.mVirtualEnvironmentPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mVirtualEnvironmentPathControl.CommandDescription = "CHANGE_VIRTUAL_ENV_PATH";
            this.mVirtualEnvironmentPathControl.EnableErrorProvider = false;
            this.mVirtualEnvironmentPathControl.HighlightNonDefaultValues = false;
            this.mVirtualEnvironmentPathControl.Label = this.mVirtualEnvironmentPathLabel;
            this.mVirtualEnvironmentPathControl.Location = new System.Drawing.Point(227, 71);
            this.mVirtualEnvironmentPathControl.MaxMRULength = 5;
            this.mVirtualEnvironmentPathControl.MRULookupString = "_PythonAdp_VEnvMRUList";
            this.mVirtualEnvironmentPathControl.Name = "mVirtualEnvironmentPathControl";
            this.mVirtualEnvironmentPathControl.RelativePath = "";
            this.mVirtualEnvironmentPathControl.Size = new System.Drawing.Size(240, 43);
            this.mVirtualEnvironmentPathControl.TabIndex = 5;
            this.mVirtualEnvironmentPathControl.UseAbsolutePath = false;
            this.mVirtualEnvironmentPathControl.UseProcessModelMRUList = false;
            this.mVirtualEnvironmentPathControl.CommittedValue += new System.EventHandler(this.mVirtualEnvironmentPathControl_CommittedValue);
            // 
            // mVirtualEnvironmentPathLabel
            // 
            this.mVirtualEnvironmentPathLabel.Location = new System.Drawing.Point(6, 77);
            this.mVirtualEnvironmentPathLabel.Name = "mVirtualEnvironmentPathLabel";
            this.mVirtualEnvironmentPathLabel.Size = new System.Drawing.Size(116, 13);
            this.mVirtualEnvironmentPathLabel.TabIndex = 4;
            this.mVirtualEnvironmentPathLabel.Text = "VIRTUAL_ENV_PATH";
            // 
            // mPythonVersionLabel
            // 
            this.mPythonVersionLabel.Location = new System.Drawing.Point(6, 46);
            this.mPythonVersionLabel.Name = "mPythonVersionLabel";
            this.mPythonVersionLabel.Size = new System.Drawing.Size(106, 13);
            this.mPythonVersionLabel.TabIndex = 2;
            this.mPythonVersionLabel.Text = "PYTHON_VERSION";
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.FlatAppearance.BorderSize = 1;
            this.mCancelButton.Location = new System.Drawing.Point(411, 293);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 5;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.FlatAppearance.BorderSize = 1;
            this.mOKButton.Location = new System.Drawing.Point(329, 293);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 4;
            this.mOKButton.Text = "&OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.FlatAppearance.BorderSize = 1;
            this.mHelpButton.Location = new System.Drawing.Point(13, 293);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 3;
            this.mHelpButton.Text = "&HELP";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mModuleViewerSettingsGroupBox
            // 
            this.mModuleViewerSettingsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mModuleViewerSettingsGroupBox.Controls.Add(this.mModuleViewerAppPathControl);
            this.mModuleViewerSettingsGroupBox.Controls.Add(this.mModuleViewerAppArgsTextBox);
            this.mModuleViewerSettingsGroupBox.Controls.Add(this.mModuleViewerAppPathLabel);
            this.mModuleViewerSettingsGroupBox.Controls.Add(this.mModuleViewerAppArgumentsLabel);
            this.mModuleViewerSettingsGroupBox.Location = new System.Drawing.Point(13, 179);
            this.mModuleViewerSettingsGroupBox.Name = "mModuleViewerSettingsGroupBox";
            this.mModuleViewerSettingsGroupBox.Size = new System.Drawing.Size(473, 105);
            this.mModuleViewerSettingsGroupBox.TabIndex = 2;
            this.mModuleViewerSettingsGroupBox.TabStop = false;
            this.mModuleViewerSettingsGroupBox.Text = "ADP_CFG_PY_MODULE_VIEWER_SETTINGS";
            // 
            // mModuleViewerAppPathControl
            // 
            this.mModuleViewerAppPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mModuleViewerAppPathControl.CommandDescription = "CHANGE_MODULE_VIEWER_APP_PATH";
            this.mModuleViewerAppPathControl.EnableErrorProvider = false;
            this.mModuleViewerAppPathControl.HighlightNonDefaultValues = false;
            this.mModuleViewerAppPathControl.Label = this.mModuleViewerAppPathLabel;
            this.mModuleViewerAppPathControl.Location = new System.Drawing.Point(229, 22);
            this.mModuleViewerAppPathControl.MaxMRULength = 5;
            this.mModuleViewerAppPathControl.MRULookupString = "_PythonAdp_MVAppMRUList";
            this.mModuleViewerAppPathControl.Name = "mModuleViewerAppPathControl";
            this.mModuleViewerAppPathControl.RelativePath = "";
            this.mModuleViewerAppPathControl.Size = new System.Drawing.Size(240, 43);
            this.mModuleViewerAppPathControl.TabIndex = 1;
            this.mModuleViewerAppPathControl.UseAbsolutePath = false;
            this.mModuleViewerAppPathControl.UseProcessModelMRUList = false;
            this.mModuleViewerAppPathControl.CommittedValue += new System.EventHandler(this.mModuleViewerAppPathControl_CommittedValue);
            // 
            // mModuleViewerAppPathLabel
            // 
            this.mModuleViewerAppPathLabel.Location = new System.Drawing.Point(6, 23);
            this.mModuleViewerAppPathLabel.Name = "mModuleViewerAppPathLabel";
            this.mModuleViewerAppPathLabel.Size = new System.Drawing.Size(164, 13);
            this.mModuleViewerAppPathLabel.TabIndex = 0;
            this.mModuleViewerAppPathLabel.Text = "MODULE_VIEWER_APP_PATH";
            // 
            // mModuleViewerAppArgsTextBox
            // 
            this.mModuleViewerAppArgsTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mModuleViewerAppArgsTextBox.Location = new System.Drawing.Point(229, 71);
            this.mModuleViewerAppArgsTextBox.Name = "mModuleViewerAppArgsTextBox";
            this.mModuleViewerAppArgsTextBox.Size = new System.Drawing.Size(213, 20);
            this.mModuleViewerAppArgsTextBox.TabIndex = 3;
            // 
            // mModuleViewerAppArgumentsLabel
            // 
            this.mModuleViewerAppArgumentsLabel.Location = new System.Drawing.Point(6, 76);
            this.mModuleViewerAppArgumentsLabel.Name = "mModuleViewerAppArgumentsLabel";
            this.mModuleViewerAppArgumentsLabel.Size = new System.Drawing.Size(204, 13);
            this.mModuleViewerAppArgumentsLabel.TabIndex = 2;
            this.mModuleViewerAppArgumentsLabel.Text = "MODULE_VIEWER_APP_ARGUMENTS";
            // 
            // mPythonVersionAndVirtualEnvironmentErrorProvider
            // 
            this.mPythonVersionAndVirtualEnvironmentErrorProvider.BlinkingRate = 250;
            this.mPythonVersionAndVirtualEnvironmentErrorProvider.ControlName = "mPythonVersionAndVirtualEnvironmentErrorProvider";
            // 
            // mDisplayConsoleForInterpreterSessions
            // 
            this.mDisplayConsoleForInterpreterSessions.AutoSize = true;
            this.mDisplayConsoleForInterpreterSessions.Location = new System.Drawing.Point(22, 146);
            this.mDisplayConsoleForInterpreterSessions.Name = "mDisplayConsoleForInterpreterSessions";
            this.mDisplayConsoleForInterpreterSessions.Size = new System.Drawing.Size(306, 17);
            this.mDisplayConsoleForInterpreterSessions.TabIndex = 1;
            this.mDisplayConsoleForInterpreterSessions.Text = "DISPLAY_CONSOLES_FOR_INTERPRETER_SESSIONS";
            this.mDisplayConsoleForInterpreterSessions.UseVisualStyleBackColor = true;
            // 
            // PythonAdapterConfig
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(497, 328);
            this.Controls.Add(this.mDisplayConsoleForInterpreterSessions);
            this.Controls.Add(this.mModuleViewerSettingsGroupBox);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mInterpreterOptionsGroupBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PythonAdapterConfig";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ADP_CFG_CAPTION";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PythonConfigureDialog_HelpRequested);
            this.mInterpreterOptionsGroupBox.ResumeLayout(false);
            this.mInterpreterOptionsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPythonVersionComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mInterpreterSessionComboBox)).EndInit();
            this.mModuleViewerSettingsGroupBox.ResumeLayout(false);
            this.mModuleViewerSettingsGroupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion
		#endregion

		#region Private Data

		private readonly Engine mEngine;
	    private PythonVersionHelper mPythonVersionHelper;
        private PythonModuleViewerSettingsFile mModuleViewerSettingsFile;
        /// <summary>
        /// The three cached strings are written by Initialize and the commit handlers and read by
        /// Save; they hold the last committed value of each control.
        /// </summary>
        private string mPythonVersionComboBoxText;
        private string mPythonVirtualEnvironmentComboBoxText;
        private string mPythonModuleViewerComboBoxText;

        /// <summary>
        /// Stays null until InitializeComponent creates it; Dispose checks for null before
        /// disposing it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox mInterpreterOptionsGroupBox;
        private TSComboBox mInterpreterSessionComboBox;
        private TSLabel mInterpreterSessionLabel;
        private TSLabel mVirtualEnvironmentPathLabel;
        private PathControl mVirtualEnvironmentPathControl;
        private TSLabel mPythonVersionLabel;
        private TSComboBox mPythonVersionComboBox;
        private TSButton mHelpButton;
        private TSButton mOKButton;
        private TSButton mCancelButton;
        private TSErrorProvider mPythonVersionAndVirtualEnvironmentErrorProvider;
        private System.Windows.Forms.CheckBox mDisplayConsoleForInterpreterSessions;
        private System.Windows.Forms.GroupBox mModuleViewerSettingsGroupBox;
        private TSLabel mModuleViewerAppArgumentsLabel;
        private TSLabel mModuleViewerAppPathLabel;
        private TextBox mModuleViewerAppArgsTextBox;
        private PathControl mModuleViewerAppPathControl;
        #endregion
	}
}
