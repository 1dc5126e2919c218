/*
 * Edits the advanced settings of LabVIEW step modules: running a VI on a remote computer (host,
 * project path, VI path, port and timeout), always running in the run-time engine, and matching
 * array dimensions. Initialize binds each control to a property specifier, and RefreshContents
 * pulls the current values into the controls before EnableControls works out which controls are
 * usable. EnableControls bases that on the call type, the VI type, the read-only state and the two
 * check boxes that exclude each other. Event handlers keep those check boxes exclusive, open
 * TestStand file or project dialogs to fill the path fields, and then refresh the owning module
 * settings panel. That owner is found through ModulePanel in dialog mode and through the settings
 * form otherwise, so SetDialogMode and ModulePanel must be set before any handler runs.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using System.IO;
namespace ModuleUI
{
    /// <summary>
    /// Advanced settings panel for LabVIEW step modules.
    /// </summary>
    public class LVAdvanceSettingsPanel : StepSettingsPanel, IHelpSupport
    {
        private TSCheckBox mRunVIRemoteComputerCheck;
        private TSLabel mRemoteHostLabel;
        private GroupBox mRemoteComputerGroupBox;
        private TSLabel mRemoteVIPathLabel;
        private TSLabel mPortNumberLabel;
        private TSLabel mTimeoutLabel;
        private TSTextBox mPortNumberText;
        private TSTextBoxContainer mPortNumberTextContainer;
        private TSTextBox mTimeoutText;
        private TSTextBoxContainer mTimeoutTextContainer;
        private TSLabel mRemoteNoteLabel;
        private TSTextBox mRemoteVIPathEdit;
        private TSTextBoxContainer mRemoteVIPathEditContainer;
        private TSButton mRemoteVIPathBrowser;
        private GroupBox mAlwaysRunInRTEGroupBox;
        private TSLabel mDetectLVRTDescLabel;
        private TSCheckBox mDetectRTVersionCheck;
        private RemoteHostControl mRemoteHostControl;
        private TSTextBox mRemoteProjectPathEdit;
        private TSTextBoxContainer mRemoteProjectPathEditContainer;
        private TSButton mRemoteProjectPathBrowser;
        private TSLabel mRemoteProjectPathLabel;
        /// <summary>
        /// Chooses where ModuleSettingsPanel finds the owning panel. It stays false unless
        /// SetDialogMode is called, so by default the owner comes from StepSettingsForm.
        /// </summary>
        private bool mIsDialogMode = false;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private TSCheckBox mMatchLVArrayDimensionsCheckBox;
        private TSGroupBox mMatchLVArrayDimsgroup;
        private TSLabel mMatchLVArrayLabel;
        private TSPanel mPortNumberTimeoutPanel;
        private TSPanel mRemotePathPanel;
        private TSPanel mRemoteHostPanel;
        private StepLVModuleSettingsCtrl mModulePanel;
        /// <summary>
        /// Caches the last result of LVProjectSupportIsEnabled so that EnableControls(true) can
        /// skip the query. It starts as true until the first uncached call replaces it.
        /// </summary>
        private bool mProjectSupport = true;
        /// <summary>
        /// Tracks the icon shown on the VI browse button: true means the plain browse icon, which
        /// Initialize installs, and false means the project icon.
        /// </summary>
        private bool mBrowsingVIs = true;
        /// <summary>
        /// Holds the last committed remote host. RemoteHostExprTextBox_CommittedValue stores
        /// "localhost" in place of an empty value.
        /// </summary>
        private string mOldRemoteHost = "localhost";
        public LVAdvanceSettingsPanel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// </summary>
        public string OldRemoteHost
        {
            get
            {
                return mOldRemoteHost;
            }
            set
            {
                mOldRemoteHost = value;
            }
        }
        /// <summary>
        /// </summary>
        public StepLVModuleSettingsCtrl ModulePanel
        {
            get
            {
                return mModulePanel;
            }
            set
            {
                mModulePanel = value;
            }
        }
        /// <summary>
        /// In dialog mode this returns ModulePanel, which is null if it was never assigned.
        /// Otherwise it casts the form's owning panel, which gives null if that panel is another
        /// type. Callers dereference the result directly, so an owner of the expected type must be
        /// available.
        /// </summary>
        private StepLVModuleSettingsCtrl ModuleSettingsPanel
        {
            get
            {
                StepLVModuleSettingsCtrl settingsPanel = null;
                if (mIsDialogMode)
                {
                    settingsPanel = ModulePanel;
                }
                else
                {
                    settingsPanel = StepSettingsForm.OwningSettingsPanel as StepLVModuleSettingsCtrl;
                }
                return settingsPanel;
            }
        }
        /// <summary>
        /// </summary>
        /// <param name="isDialog"></param>
        public void SetDialogMode(bool isDialog)
        {
            // Call this before the panel raises events, because every later ModuleSettingsPanel
            // lookup depends on this flag.
            mIsDialogMode = isDialog;
        }
        #region Initialization
        /// <summary>
        /// </summary>
        protected override void Initialize()
        {
            // The base initialization runs first, and after it each control is bound to the module
            // property it edits.
            base.Initialize();

            // The run-remote check box gets its own specifier built around this panel. The other
            // controls share static specifiers from LabVIEWModuleCollection.
            mRunVIRemoteComputerCheck.PropertySpecifier = new RunVIOnRemoteComputerPropertySpecifier(this);
            mRemoteHostControl.RemoteHostExprTextBox.PropertySpecifier = LabVIEWModuleCollection.RemoteHostSpecifier;
            mRemoteHostControl.RemoteHostExprTextBox.SetCustomIcon(@"NI_SequenceEditor\StepSettings\ni_hostbrowse.ico", 1000);
            mRemoteHostControl.SpecifyByExprCheckBox.PropertySpecifier = LabVIEWModuleCollection.SpecifyHostByExpressionSpecifier;
            mRemoteVIPathEdit.PropertySpecifier = LabVIEWModuleCollection.RemoteVIPathSpecifier;
            mRemoteProjectPathEdit.PropertySpecifier = LabVIEWModuleCollection.RemoteProjectPathSpecifier;
            mPortNumberText.PropertySpecifier = LabVIEWModuleCollection.RemotePortNumberSpecifier;
            mTimeoutText.PropertySpecifier = LabVIEWModuleCollection.RemoteConnectionTimeoutSpecifier;
            mDetectRTVersionCheck.PropertySpecifier = LabVIEWModuleCollection.AutoDetectLVRTSpecifier;
            mMatchLVArrayDimensionsCheckBox.PropertySpecifier = LabVIEWModuleCollection.MatchArrayParametersToLabVIEWArrayDimensionsSpecifier;

            // The project browse button keeps the plain browse icon. Only the VI browse button's
            // icon is swapped later, by UpdateVIBrowseButtonImage.
            mRemoteProjectPathBrowser.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_Browse.ico"];
            mRemoteProjectPathBrowser.ToolTipText = Translator.Translate("BROWSE_FOR_PROJECT", "STEP_MODULE_LABVIEW_SETTINGS");

            mRemoteVIPathBrowser.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_Browse.ico"];
            mRemoteVIPathBrowser.ToolTipText = Translator.Translate("BROWSE_FOR_FILE", "PATH_CONTROL");

            // wire up events
            mRemoteHostControl.RemoteHostExprTextBox.CommittedValue += new EventHandler(RemoteHostExprTextBox_CommittedValue);
            // Context changes from the host expression box are forwarded to the owning panel,
            // whose NotifyOfContextChanged handles them.
            mRemoteHostControl.RemoteHostExprTextBox.ContextChanged += new NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_ContextChangedEventHandler(RemoteHostExprTextBox_ContextChanged);
        }
        private void RemoteHostExprTextBox_ContextChanged(object sender, NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_ContextChangedEvent e)
        {
            // Specify our local notify function.
            ModuleSettingsPanel.NotifyOfContextChanged(sender, e);
        }
        #endregion Initialization

        #region RefreshControls
        /// <summary>
        /// Each bound control is refreshed, and then EnableControls(false) queries project support
        /// again instead of trusting the cache, since the refresh may follow a change in settings.
        /// </summary>
        protected override void RefreshContents(RefreshReasons refreshReason)
        {
            // Update this panel to refresh control values.
            PropertyObject propertyObject = SelectedSteps.EditManager.EditContext as PropertyObject;
            mRemoteHostControl.RefreshContents(propertyObject);
            mRunVIRemoteComputerCheck.RefreshControlValue();
            mRemoteProjectPathEdit.RefreshControlValue();
            mRemoteVIPathEdit.RefreshControlValue();
            mPortNumberText.RefreshControlValue();
            mTimeoutText.RefreshControlValue();
            mDetectRTVersionCheck.RefreshControlValue();
            mMatchLVArrayDimensionsCheckBox.RefreshControlValue();
            // Enable/disable controls that depend on the current settings.
            EnableControls(false);
        }
        /// <summary>
        /// Appearance-only refreshes reuse the cached project-support value, so no query goes to
        /// the owning panel.
        /// </summary>
        public override void RefreshAppearance()
        {
            base.RefreshAppearance();
            // Enable/disable controls that depend on the current settings.
            EnableControls(true);
        }
        /// <summary>
        /// Six controls take part in goto-location. The run-remote check box, port and timeout
        /// fields are not registered here.
        /// </summary>
        protected override void RegisterForGotoLocation()
        {
            RegisterControlForGotoLocation(mRemoteHostControl.RemoteHostExprTextBox);
            RegisterControlForGotoLocation(mRemoteHostControl.SpecifyByExprCheckBox);
            RegisterControlForGotoLocation(mRemoteProjectPathEdit);
            RegisterControlForGotoLocation(mRemoteVIPathEdit);
            RegisterControlForGotoLocation(mDetectRTVersionCheck);
            RegisterControlForGotoLocation(mMatchLVArrayDimensionsCheckBox);
        }
        /// <summary>
        /// The image and tooltip change only on a transition, and mBrowsingVIs stops repeated calls
        /// from redoing the work. For example, a first call with true switches to the project icon
        /// and clears the flag. A second call with true matches neither branch and does nothing.
        /// </summary>
        private void UpdateVIBrowseButtonImage(bool projectSupportIsEnabled)
        {
            if (projectSupportIsEnabled && mBrowsingVIs)
            {
                mRemoteVIPathBrowser.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_BrowseLVProject.ico"];
                mRemoteVIPathBrowser.ToolTipText = Translator.Translate("BROWSE_FOR_VI_IN_LABVIEW_PROJECT", "STEP_MODULE_LABVIEW_SETTINGS");
                mBrowsingVIs = false;
            }
            else if (!projectSupportIsEnabled && !mBrowsingVIs)
            {
                mRemoteVIPathBrowser.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_Browse.ico"];
                mRemoteVIPathBrowser.ToolTipText = Translator.Translate("BROWSE_FOR_VI", "STEP_MODULE_LABVIEW_SETTINGS");
                mBrowsingVIs = true;
            }
        }
        /// <summary>
        /// Computes enabled states from the live module values and the check-box states. The
        /// argument decides whether project support is queried (false) or read from mProjectSupport
        /// (true).
        /// </summary>
        private void EnableControls(bool useProjectSupportCachedValue)
        {
            bool projectSupport = false;
            bool remoteProjectPathEnabled = false;

            var mods = SelectedSteps.Modules as LabVIEWModuleCollection;

            // Running on a remote computer is only available for plain VI calls.
            bool isVICall = true;
            // A null call type counts as "not a VI call", which disables the run-remote check box.
            object vitypeAccessValue = mods.CallTypeAccessor.Value;
            if (vitypeAccessValue != null)
            {
                LabVIEWCallTypes callType = (LabVIEWCallTypes)vitypeAccessValue;
                if (callType != LabVIEWCallTypes.LabVIEWCallType_VI)
                    isVICall = false;
            }
            else
                isVICall = false;

            bool readOnly = SelectedSteps.EditManager.ReadOnly || ModuleSettingsPanel.LabVIEWNotResponding;
            // Each flag needs its own box checked and the other box not indeterminate. With Remote
            // Checked and RTE Unchecked, forceRemote is true and forceRTE false, so only the
            // remote box and remote fields are enabled. With Remote Checked and RTE Indeterminate,
            // both flags are false, so both boxes are enabled but the remote fields are not.
            bool forceRemote = mRunVIRemoteComputerCheck.CheckState == CheckState.Checked && (mDetectRTVersionCheck.CheckState != CheckState.Indeterminate);
            bool forceRTE = mDetectRTVersionCheck.CheckState == CheckState.Checked && (mRunVIRemoteComputerCheck.CheckState != CheckState.Indeterminate);

            // Get whether projects are supported.
            projectSupport = mProjectSupport;
            if (!useProjectSupportCachedValue)
            {
                // The fresh answer is written back to the cache so that later RefreshAppearance
                // calls see it.
                projectSupport = ModuleSettingsPanel.LVProjectSupportIsEnabled();
                mProjectSupport = projectSupport;
            }

            // Only update the project icon on the VI path browse button if we have a project path.
            UpdateVIBrowseButtonImage(projectSupport && mRemoteProjectPathEdit.Text.Length > 0);

            // Check to see if VIT type is subvi.
            vitypeAccessValue = mods.VITypeAccessor.Value;
            // A null VI type is treated as not a subroutine.
            bool isSubVI = vitypeAccessValue != null ? (LabVIEWVITypes)vitypeAccessValue == LabVIEWVITypes.Subroutine : false;

            // Specify whether each option is enabled.
            mRunVIRemoteComputerCheck.Enabled = !readOnly && (forceRemote || !forceRTE) && isVICall;
            mDetectRTVersionCheck.Enabled = !readOnly && (!forceRemote || forceRTE);
            mRemoteHostControl.RemoteHostExprTextBox.Enabled = !readOnly && forceRemote;
            mRemoteHostControl.SpecifyByExprCheckBox.Enabled = !readOnly && forceRemote;
            mRemoteHostControl.Enabled = !readOnly && forceRemote;
            // If we want to call in a VI but don't have a project path or project support then we get greyed out.
            remoteProjectPathEnabled = !readOnly && forceRemote && !isSubVI && (projectSupport || mRemoteProjectPathEdit.Text.Length > 0);
            mRemoteProjectPathEdit.Enabled = remoteProjectPathEnabled;
            mRemoteProjectPathBrowser.Enabled = remoteProjectPathEnabled;
            // The remote VI path and its browse button follow the same rule as the project path,
            // except that project support plays no part.
            mRemoteVIPathEdit.Enabled = !readOnly && forceRemote && !isSubVI;
            mRemoteVIPathBrowser.Enabled = !readOnly && forceRemote && !isSubVI;
            mPortNumberText.Enabled = !readOnly && forceRemote;
            mTimeoutText.Enabled = !readOnly && forceRemote;
        }
        #endregion RefreshControls
        #region Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, not from a finalizer
            // path.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion Dispose

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LVAdvanceSettingsPanel));
            this.mRunVIRemoteComputerCheck = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mRemoteHostLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mRemoteComputerGroupBox = new System.Windows.Forms.GroupBox();
            this.mRemotePathPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mRemoteVIPathEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBox();
            this.mRemoteVIPathEditContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer();
            this.mRemoteVIPathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mRemoteProjectPathEdit = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBox();
            this.mRemoteProjectPathEditContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer();
            this.mRemoteVIPathBrowser = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mRemoteProjectPathBrowser = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mRemoteProjectPathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mRemoteHostPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mRemoteHostControl = new NationalInstruments.TestStand.SeqEdit.Support.RemoteHostControl();
            this.mPortNumberTimeoutPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mPortNumberLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mPortNumberText = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBox();
            this.mPortNumberTextContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer();
            this.mTimeoutText = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBox();
            this.mTimeoutTextContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer();
            this.mTimeoutLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mRemoteNoteLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mDetectRTVersionCheck = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mAlwaysRunInRTEGroupBox = new System.Windows.Forms.GroupBox();
            this.mDetectLVRTDescLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mMatchLVArrayDimensionsCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mMatchLVArrayDimsgroup = new NationalInstruments.TestStand.SeqEdit.Support.TSGroupBox();
            this.mMatchLVArrayLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mRemoteComputerGroupBox.SuspendLayout();
            this.mRemotePathPanel.SuspendLayout();
            this.mRemoteHostPanel.SuspendLayout();
            this.mPortNumberTimeoutPanel.SuspendLayout();
            this.mAlwaysRunInRTEGroupBox.SuspendLayout();
            this.mMatchLVArrayDimsgroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // mRunVIRemoteComputerCheck
            // 
            this.mRunVIRemoteComputerCheck.CommandDescription = "CHANGE_RUN_VI_ON_REMOTE_COMPUTER";
            this.mRunVIRemoteComputerCheck.Location = new System.Drawing.Point(21, 3);
            this.mRunVIRemoteComputerCheck.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mRunVIRemoteComputerCheck.Name = "mRunVIRemoteComputerCheck";
            this.mRunVIRemoteComputerCheck.Size = new System.Drawing.Size(262, 21);
            this.mRunVIRemoteComputerCheck.TabIndex = 0;
            this.mRunVIRemoteComputerCheck.Text = "RUN_VI_ON_REMOTE_COMPUTER";
            this.mRunVIRemoteComputerCheck.UseVisualStyleBackColor = true;
            this.mRunVIRemoteComputerCheck.CommittedValue += new System.EventHandler(this.mRunVIRemoteComputerCheck_CommittedValue);
            // 
            // mRemoteHostLabel
            // 
            this.mRemoteHostLabel.Location = new System.Drawing.Point(4, 10);
            this.mRemoteHostLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.mRemoteHostLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mRemoteHostLabel.Name = "mRemoteHostLabel";
            this.mRemoteHostLabel.Size = new System.Drawing.Size(114, 17);
            this.mRemoteHostLabel.TabIndex = 0;
            this.mRemoteHostLabel.Text = "REMOTE_HOST";
            // 
            // mRemoteComputerGroupBox
            // 
            this.mRemoteComputerGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemoteComputerGroupBox.Controls.Add(this.mRemotePathPanel);
            this.mRemoteComputerGroupBox.Controls.Add(this.mRemoteHostPanel);
            this.mRemoteComputerGroupBox.Controls.Add(this.mPortNumberTimeoutPanel);
            this.mRemoteComputerGroupBox.Controls.Add(this.mRemoteNoteLabel);
            this.mRemoteComputerGroupBox.Location = new System.Drawing.Point(11, 4);
            this.mRemoteComputerGroupBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mRemoteComputerGroupBox.Name = "mRemoteComputerGroupBox";
            this.mRemoteComputerGroupBox.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mRemoteComputerGroupBox.Size = new System.Drawing.Size(578, 299);
            this.mRemoteComputerGroupBox.TabIndex = 1;
            this.mRemoteComputerGroupBox.TabStop = false;
            // 
            // mRemotePathPanel
            // 
            this.mRemotePathPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemotePathPanel.Controls.Add(this.mRemoteVIPathEditContainer);
            this.mRemotePathPanel.Controls.Add(this.mRemoteVIPathLabel);
            this.mRemotePathPanel.Controls.Add(this.mRemoteProjectPathEditContainer);
            this.mRemotePathPanel.Controls.Add(this.mRemoteVIPathBrowser);
            this.mRemotePathPanel.Controls.Add(this.mRemoteProjectPathBrowser);
            this.mRemotePathPanel.Controls.Add(this.mRemoteProjectPathLabel);
            this.mRemotePathPanel.Location = new System.Drawing.Point(7, 87);
            this.mRemotePathPanel.Name = "mRemotePathPanel";
            this.mRemotePathPanel.Size = new System.Drawing.Size(570, 101);
            this.mRemotePathPanel.TabIndex = 2;
            // 
            // mRemoteVIPathEdit
            // 
            this.mRemoteVIPathEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemoteVIPathEdit.CommandDescription = "CHANGE_REMOTE_VI_PATH";
            this.mRemoteVIPathEdit.DisplayString = "";
            this.mRemoteVIPathEdit.HighlightNonDefaultValues = false;
            this.mRemoteVIPathEdit.Location = new System.Drawing.Point(5, 71);
            this.mRemoteVIPathEdit.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mRemoteVIPathEdit.MaxLength = 0;
            this.mRemoteVIPathEdit.Name = "mRemoteVIPathEdit";
            this.mRemoteVIPathEdit.Size = new System.Drawing.Size(521, 22);
            this.mRemoteVIPathEdit.TabIndex = 6;
            // 
            // mRemoteVIPathEditContainer
            // 
            this.mRemoteVIPathEditContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemoteVIPathEditContainer.ChildControl = this.mRemoteVIPathEdit;
            this.mRemoteVIPathEditContainer.Location = new System.Drawing.Point(5, 71);
            this.mRemoteVIPathEditContainer.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mRemoteVIPathEditContainer.Name = "mRemoteVIPathEditContainer";
            this.mRemoteVIPathEditContainer.Size = new System.Drawing.Size(521, 22);
            this.mRemoteVIPathEditContainer.TabIndex = 6;
            // 
            // mRemoteVIPathLabel
            // 
            this.mRemoteVIPathLabel.Location = new System.Drawing.Point(5, 50);
            this.mRemoteVIPathLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.mRemoteVIPathLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mRemoteVIPathLabel.Name = "mRemoteVIPathLabel";
            this.mRemoteVIPathLabel.Size = new System.Drawing.Size(132, 17);
            this.mRemoteVIPathLabel.TabIndex = 5;
            this.mRemoteVIPathLabel.Text = "REMOTE_VI_PATH";
            // 
            // mRemoteProjectPathEdit
            // 
            this.mRemoteProjectPathEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemoteProjectPathEdit.CommandDescription = "CHANGE_REMOTE_PROJECT_PATH";
            this.mRemoteProjectPathEdit.DisplayString = "";
            this.mRemoteProjectPathEdit.HighlightNonDefaultValues = false;
            this.mRemoteProjectPathEdit.Location = new System.Drawing.Point(5, 24);
            this.mRemoteProjectPathEdit.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mRemoteProjectPathEdit.MaxLength = 0;
            this.mRemoteProjectPathEdit.Name = "mRemoteProjectPathEdit";
            this.mRemoteProjectPathEdit.Size = new System.Drawing.Size(521, 22);
            this.mRemoteProjectPathEdit.TabIndex = 3;
            this.mRemoteProjectPathEdit.TextChanged += new System.EventHandler(this.mRemoteProjectPathEdit_TextChanged);
            // 
            // mRemoteProjectPathEditContainer
            // 
            this.mRemoteProjectPathEditContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemoteProjectPathEditContainer.ChildControl = this.mRemoteProjectPathEdit;
            this.mRemoteProjectPathEditContainer.Location = new System.Drawing.Point(5, 24);
            this.mRemoteProjectPathEditContainer.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mRemoteProjectPathEditContainer.Name = "mRemoteProjectPathEditContainer";
            this.mRemoteProjectPathEditContainer.Size = new System.Drawing.Size(521, 22);
            this.mRemoteProjectPathEditContainer.TabIndex = 3;
            // 
            // mRemoteVIPathBrowser
            // 
            this.mRemoteVIPathBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemoteVIPathBrowser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mRemoteVIPathBrowser.Image = ((System.Drawing.Image)(resources.GetObject("mRemoteVIPathBrowser.Image")));
            this.mRemoteVIPathBrowser.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.mRemoteVIPathBrowser.Location = new System.Drawing.Point(520, 63);
            this.mRemoteVIPathBrowser.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mRemoteVIPathBrowser.Name = "mRemoteVIPathBrowser";
            this.mRemoteVIPathBrowser.Size = new System.Drawing.Size(32, 30);
            this.mRemoteVIPathBrowser.TabIndex = 7;
            this.mRemoteVIPathBrowser.UseVisualStyleBackColor = true;
            this.mRemoteVIPathBrowser.Click += new System.EventHandler(this.mRemoteVIPathBrowser_Click);
            // 
            // mRemoteProjectPathBrowser
            // 
            this.mRemoteProjectPathBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemoteProjectPathBrowser.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mRemoteProjectPathBrowser.Image = ((System.Drawing.Image)(resources.GetObject("mRemoteProjectPathBrowser.Image")));
            this.mRemoteProjectPathBrowser.ImageAlign = System.Drawing.ContentAlignment.BottomRight;
            this.mRemoteProjectPathBrowser.Location = new System.Drawing.Point(520, 17);
            this.mRemoteProjectPathBrowser.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mRemoteProjectPathBrowser.Name = "mRemoteProjectPathBrowser";
            this.mRemoteProjectPathBrowser.Size = new System.Drawing.Size(32, 30);
            this.mRemoteProjectPathBrowser.TabIndex = 4;
            this.mRemoteProjectPathBrowser.UseVisualStyleBackColor = true;
            this.mRemoteProjectPathBrowser.Click += new System.EventHandler(this.mRemoteProjectPathBrowser_Click);
            // 
            // mRemoteProjectPathLabel
            // 
            this.mRemoteProjectPathLabel.Location = new System.Drawing.Point(5, 5);
            this.mRemoteProjectPathLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.mRemoteProjectPathLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mRemoteProjectPathLabel.Name = "mRemoteProjectPathLabel";
            this.mRemoteProjectPathLabel.Size = new System.Drawing.Size(184, 17);
            this.mRemoteProjectPathLabel.TabIndex = 2;
            this.mRemoteProjectPathLabel.Text = "REMOTE_PROJECT_PATH";
            // 
            // mRemoteHostPanel
            // 
            this.mRemoteHostPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemoteHostPanel.Controls.Add(this.mRemoteHostLabel);
            this.mRemoteHostPanel.Controls.Add(this.mRemoteHostControl);
            this.mRemoteHostPanel.Location = new System.Drawing.Point(7, 22);
            this.mRemoteHostPanel.Name = "mRemoteHostPanel";
            this.mRemoteHostPanel.Size = new System.Drawing.Size(570, 63);
            this.mRemoteHostPanel.TabIndex = 14;
            // 
            // mRemoteHostControl
            // 
            this.mRemoteHostControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemoteHostControl.BackColor = System.Drawing.Color.Transparent;
            this.mRemoteHostControl.Location = new System.Drawing.Point(130, 3);
            this.mRemoteHostControl.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mRemoteHostControl.Name = "mRemoteHostControl";
            this.mRemoteHostControl.Size = new System.Drawing.Size(404, 56);
            this.mRemoteHostControl.TabIndex = 1;
            // 
            // mPortNumberTimeoutPanel
            // 
            this.mPortNumberTimeoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mPortNumberTimeoutPanel.Controls.Add(this.mPortNumberLabel);
            this.mPortNumberTimeoutPanel.Controls.Add(this.mPortNumberTextContainer);
            this.mPortNumberTimeoutPanel.Controls.Add(this.mTimeoutTextContainer);
            this.mPortNumberTimeoutPanel.Controls.Add(this.mTimeoutLabel);
            this.mPortNumberTimeoutPanel.Location = new System.Drawing.Point(7, 192);
            this.mPortNumberTimeoutPanel.Name = "mPortNumberTimeoutPanel";
            this.mPortNumberTimeoutPanel.Size = new System.Drawing.Size(570, 35);
            this.mPortNumberTimeoutPanel.TabIndex = 13;
            // 
            // mPortNumberLabel
            // 
            this.mPortNumberLabel.Location = new System.Drawing.Point(5, 8);
            this.mPortNumberLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.mPortNumberLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mPortNumberLabel.Name = "mPortNumberLabel";
            this.mPortNumberLabel.Size = new System.Drawing.Size(114, 17);
            this.mPortNumberLabel.TabIndex = 8;
            this.mPortNumberLabel.Text = "PORT_NUMBER";
            // 
            // mPortNumberText
            // 
            this.mPortNumberText.CommandDescription = "CHANGE_PORT_NUMBER";
            this.mPortNumberText.DisplayString = "";
            this.mPortNumberText.Location = new System.Drawing.Point(77, 4);
            this.mPortNumberText.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mPortNumberText.MaxLength = 0;
            this.mPortNumberText.Name = "mPortNumberText";
            this.mPortNumberText.Numeric = true;
            this.mPortNumberText.NumericType = NationalInstruments.TestStand.SeqEdit.Support.NumericType.NonNegativeInteger;
            this.mPortNumberText.Size = new System.Drawing.Size(105, 22);
            this.mPortNumberText.TabIndex = 9;
            // 
            // mPortNumberTextContainer
            // 
            this.mPortNumberTextContainer.ChildControl = this.mPortNumberText;
            this.mPortNumberTextContainer.Location = new System.Drawing.Point(77, 4);
            this.mPortNumberTextContainer.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mPortNumberTextContainer.Name = "mPortNumberTextContainer";
            this.mPortNumberTextContainer.Size = new System.Drawing.Size(105, 22);
            this.mPortNumberTextContainer.TabIndex = 9;
            // 
            // mTimeoutText
            // 
            this.mTimeoutText.CommandDescription = "CHANGE_TIMEOUT";
            this.mTimeoutText.DisplayString = "";
            this.mTimeoutText.Location = new System.Drawing.Point(265, 5);
            this.mTimeoutText.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mTimeoutText.MaxLength = 0;
            this.mTimeoutText.Name = "mTimeoutText";
            this.mTimeoutText.Numeric = true;
            this.mTimeoutText.NumericType = NationalInstruments.TestStand.SeqEdit.Support.NumericType.NonNegativeInteger;
            this.mTimeoutText.Size = new System.Drawing.Size(105, 22);
            this.mTimeoutText.TabIndex = 11;
            // 
            // mTimeoutTextContainer
            // 
            this.mTimeoutTextContainer.ChildControl = this.mTimeoutText;
            this.mTimeoutTextContainer.Location = new System.Drawing.Point(265, 5);
            this.mTimeoutTextContainer.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mTimeoutTextContainer.Name = "mTimeoutTextContainer";
            this.mTimeoutTextContainer.Size = new System.Drawing.Size(105, 22);
            this.mTimeoutTextContainer.TabIndex = 11;
            // 
            // mTimeoutLabel
            // 
            this.mTimeoutLabel.Location = new System.Drawing.Point(193, 7);
            this.mTimeoutLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.mTimeoutLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mTimeoutLabel.Name = "mTimeoutLabel";
            this.mTimeoutLabel.Size = new System.Drawing.Size(70, 17);
            this.mTimeoutLabel.TabIndex = 10;
            this.mTimeoutLabel.Text = "TIMEOUT";
            // 
            // mRemoteNoteLabel
            // 
            this.mRemoteNoteLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemoteNoteLabel.AutoSize = false;
            this.mRemoteNoteLabel.Location = new System.Drawing.Point(10, 233);
            this.mRemoteNoteLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.mRemoteNoteLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mRemoteNoteLabel.Name = "mRemoteNoteLabel";
            this.mRemoteNoteLabel.Size = new System.Drawing.Size(567, 62);
            this.mRemoteNoteLabel.TabIndex = 12;
            this.mRemoteNoteLabel.Text = "REMOTE_CALL_MESSAGE";
            // 
            // mDetectRTVersionCheck
            // 
            this.mDetectRTVersionCheck.CommandDescription = "CHANGE_ALWAYS_RUN_IN_RTE";
            this.mDetectRTVersionCheck.Location = new System.Drawing.Point(21, 308);
            this.mDetectRTVersionCheck.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mDetectRTVersionCheck.Name = "mDetectRTVersionCheck";
            this.mDetectRTVersionCheck.Size = new System.Drawing.Size(145, 21);
            this.mDetectRTVersionCheck.TabIndex = 2;
            this.mDetectRTVersionCheck.Text = "ALWAYS_RUN_VI";
            this.mDetectRTVersionCheck.UseVisualStyleBackColor = true;
            this.mDetectRTVersionCheck.CommittedValue += new System.EventHandler(this.mDetectRTVersionCheck_CommittedValue);
            // 
            // mAlwaysRunInRTEGroupBox
            // 
            this.mAlwaysRunInRTEGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mAlwaysRunInRTEGroupBox.Controls.Add(this.mDetectLVRTDescLabel);
            this.mAlwaysRunInRTEGroupBox.Location = new System.Drawing.Point(11, 309);
            this.mAlwaysRunInRTEGroupBox.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mAlwaysRunInRTEGroupBox.Name = "mAlwaysRunInRTEGroupBox";
            this.mAlwaysRunInRTEGroupBox.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.mAlwaysRunInRTEGroupBox.Size = new System.Drawing.Size(578, 94);
            this.mAlwaysRunInRTEGroupBox.TabIndex = 3;
            this.mAlwaysRunInRTEGroupBox.TabStop = false;
            // 
            // mDetectLVRTDescLabel
            // 
            this.mDetectLVRTDescLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mDetectLVRTDescLabel.AutoSize = false;
            this.mDetectLVRTDescLabel.Location = new System.Drawing.Point(10, 23);
            this.mDetectLVRTDescLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.mDetectLVRTDescLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mDetectLVRTDescLabel.Name = "mDetectLVRTDescLabel";
            this.mDetectLVRTDescLabel.Size = new System.Drawing.Size(567, 62);
            this.mDetectLVRTDescLabel.TabIndex = 0;
            this.mDetectLVRTDescLabel.Text = "ENABLE_THIS_OPTION";
            // 
            // mMatchLVArrayDimensionsCheckBox
            // 
            this.mMatchLVArrayDimensionsCheckBox.CommandDescription = "CHANGE_ARRAYS_MATCH_LV_ARRAY_DIMENSIONS";
            this.mMatchLVArrayDimensionsCheckBox.Location = new System.Drawing.Point(21, 408);
            this.mMatchLVArrayDimensionsCheckBox.Name = "mMatchLVArrayDimensionsCheckBox";
            this.mMatchLVArrayDimensionsCheckBox.Size = new System.Drawing.Size(199, 21);
            this.mMatchLVArrayDimensionsCheckBox.TabIndex = 4;
            this.mMatchLVArrayDimensionsCheckBox.Text = "MATCH_LV_ARRAY_DIMS";
            this.mMatchLVArrayDimensionsCheckBox.UseVisualStyleBackColor = true;
            // 
            // mMatchLVArrayDimsgroup
            // 
            this.mMatchLVArrayDimsgroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mMatchLVArrayDimsgroup.Controls.Add(this.mMatchLVArrayLabel);
            this.mMatchLVArrayDimsgroup.Location = new System.Drawing.Point(11, 409);
            this.mMatchLVArrayDimsgroup.Name = "mMatchLVArrayDimsgroup";
            this.mMatchLVArrayDimsgroup.Size = new System.Drawing.Size(579, 94);
            this.mMatchLVArrayDimsgroup.TabIndex = 5;
            this.mMatchLVArrayDimsgroup.TabStop = false;
            // 
            // mMatchLVArrayLabel
            // 
            this.mMatchLVArrayLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mMatchLVArrayLabel.AutoSize = false;
            this.mMatchLVArrayLabel.Location = new System.Drawing.Point(9, 18);
            this.mMatchLVArrayLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mMatchLVArrayLabel.Name = "mMatchLVArrayLabel";
            this.mMatchLVArrayLabel.Size = new System.Drawing.Size(569, 62);
            this.mMatchLVArrayLabel.TabIndex = 5;
            this.mMatchLVArrayLabel.Text = "MATCH_LV_ARR_DIMS_TEXT";
            //
            // LVAdvanceSettingsPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.mMatchLVArrayDimensionsCheckBox);
            this.Controls.Add(this.mMatchLVArrayDimsgroup);
            this.Controls.Add(this.mRunVIRemoteComputerCheck);
            this.Controls.Add(this.mRemoteComputerGroupBox);
            this.Controls.Add(this.mDetectRTVersionCheck);
            this.Controls.Add(this.mAlwaysRunInRTEGroupBox);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "LVAdvanceSettingsPanel";
            this.Size = new System.Drawing.Size(593, 525);
            this.mRemoteComputerGroupBox.ResumeLayout(false);
            this.mRemotePathPanel.ResumeLayout(false);
            this.mRemotePathPanel.PerformLayout();
            this.mRemoteHostPanel.ResumeLayout(false);
            this.mRemoteHostPanel.PerformLayout();
            this.mPortNumberTimeoutPanel.ResumeLayout(false);
            this.mPortNumberTimeoutPanel.PerformLayout();
            this.mAlwaysRunInRTEGroupBox.ResumeLayout(false);
            this.mMatchLVArrayDimsgroup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Component Designer generated code

        /// <summary>
        /// </summary>
        /// <param name="control"></param>
        /// <returns></returns>
        protected static bool ConfirmEditable(IPropertyBindable control)
        {
            // Browse handlers use this gate, and they do nothing when the bound property cannot be
            // edited.
            return control.ControlPropertyInterface.ConfirmPropertyValueEditable();
        }
        /// <summary>
        /// Editing the project path can change both the browse icon and whether the project path
        /// field is enabled, so the enabled states are recomputed with a fresh project-support
        /// query.
        /// </summary>
        private void mRemoteProjectPathEdit_TextChanged(object sender, EventArgs e)
        {
            // Need to change whether we show project support or not.
            EnableControls(false);

        }
        private void mRemoteProjectPathBrowser_Click(object sender, EventArgs e)
        {
            if (ConfirmEditable(mRemoteProjectPathEdit))
            {
                // Get the currently selected project file name, if any.
                string projectFileName = mRemoteProjectPathEdit.Text;
                string[] fileNames;
                string[] pathNames;
                // The filter lists one entry for .lvproj files and ends with the double bar that
                // terminates it.
                string filter = string.Format("{0} (*.lvproj)|*.lvproj||", Translator.Translate("PROJECT_FILES_MSG", "FLEXG_ADAPTER"));
                // The dialog treats paths as remote drive paths. On success, the first entry of
                // pathNames becomes the control value, which commits it to the property.
                if (Engine.DisplayFileDialog(Translator.Translate("PROJECT_BROWSE_TITLE", "FLEXG_ADAPTER"), "", projectFileName, out fileNames, out pathNames,
                    (int)(NationalInstruments.TestStand.Interop.API.FileDialogOptions.OpenStyle_ToolTipOverrides_SuppressCDD), "lvproj", (int)(NationalInstruments.TestStand.Interop.API.FileDialogExFlags.ForceRemoteDrivePathSemantics),
                    filter, SelectedSteps.EditManager.EditContext.SequenceFile,
                    Type.Missing, Type.Missing))
                {
                    mRemoteProjectPathEdit.SetControlValue(pathNames[0]);
                }
            }
        }

        private void SelectRemoteVI()
        {
            // Get the currently selected file name, if any.
            string fileName = mRemoteVIPathEdit.Text;
            string[] fileNames;
            string[] pathNames;
            string filter = string.Format("{0} (*.vi;*.llb;*.lvlibp)|*.vi;*.llb;*.lvlibp|{1} (*.vi)|*.vi|{2} (*.llb)|*.llb|{3} (*.lvlibp)|*.lvlibp||", Translator.Translate("VI_LLB_AND_LVLIBP_FILES_MSG", "FLEXG_ADAPTER"),
                            Translator.Translate("VI_FILES_MSG", "FLEXG_ADAPTER"), Translator.Translate("LLB_FILES_MSG", "FLEXG_ADAPTER"), Translator.Translate("LVLIBP_FILES_MSG", "FLEXG_ADAPTER"));
            // Multi-select is allowed, but only the first selected path is used.
            if (Engine.DisplayFileDialog("", "", fileName, out fileNames, out pathNames, (int)(FileDialogOptions.OpenStyle_AllowMultiSelect
                | FileDialogOptions.OpenStyle_ToolTipOverrides_SuppressCDD), "vi", (int)FileDialogExFlags.ForceRemoteDrivePathSemantics,
                 filter, SelectedSteps.EditManager.EditContext.SequenceFile,
                Type.Missing, Type.Missing))
            {
                mRemoteVIPathEdit.SetControlValue(pathNames[0]);
            }
        }

        private void SelectRemoteVIInProject()
        {
            // Modify the VI Path from a dialog selection.
            if (SelectedSteps.EditManager.BeginEdit(mRemoteVIPathEdit))
            {
                try
                {
                    string vi = "";
                    bool overrideCallProject = false;
                    bool viHasBeenSelected = false;
                    LabVIEWProjectPathTypes preferredProjectPathType = LabVIEWProjectPathTypes.ProjectPathTypes_Absolute;
                    // The invoker reads and writes this array by position. Index 1 returns the VI
                    // path and index 3 returns whether one was chosen, so the order must stay as
                    // it is.
                    object[] parameters = { preferredProjectPathType, vi, overrideCallProject, viHasBeenSelected, LabVIEWModuleOverrideTypes.None };
                    LabVIEWModuleCollection mods = SelectedSteps.Modules as LabVIEWModuleCollection;
                    mods.DisplaySelectVIFromProjectDialogInvoker.Invoke(mRemoteVIPathEdit, parameters);
                    vi = (string)parameters[1];
                    viHasBeenSelected = (bool)parameters[3];
                    // Check if the user selected a value, and thus the accessor has already been modified.
                    if (viHasBeenSelected)
                    {
                        // Set the control value here so that the control will match the property's new
                        // value if the user decided to get a new value from the project file.
                        mRemoteVIPathEdit.SetControlValue(vi);
                    }
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    // The exception is rethrown with "throw", which keeps the original stack, and
                    // the finally block still ends the edit.
                    int errCode = ex.ErrorCode;
                    throw;
                }
                finally
                {
                    SelectedSteps.EditManager.EndEdit();
                }
            }
        }

        private void mRemoteVIPathBrowser_Click(object sender, EventArgs e)
        {
            if (ConfirmEditable(mRemoteVIPathEdit))
            {
                // Project support is queried live here, while the button's icon may reflect a
                // cached value.
                if (ModuleSettingsPanel.LVProjectSupportIsEnabled() && mRemoteProjectPathEdit.Text.Length > 0)
                {
                    SelectRemoteVIInProject();
                }
                else
                {
                    SelectRemoteVI();
                }
            }
        }

        private void RemoteHostExprTextBox_CommittedValue(object sender, EventArgs e)
        {
            var mods = SelectedSteps.Modules as LabVIEWModuleCollection;
            // The committed host is read back from the module accessor, not from the text box. An
            // empty host is remembered as "localhost".
            mOldRemoteHost = (string)mods.RemoteHostAccessor.Value;
            if (mOldRemoteHost.Length == 0)
                mOldRemoteHost = "localhost";
            // Have to update the ctrl panel to see if any buttons need to be disabled.
            ModuleSettingsPanel.RefreshAppearance();
        }

        /// <summary>
        /// Checking "run remote" clears "always run in RTE" so that both are never set together.
        /// The panel's contents and the owner's appearance are then refreshed.
        /// </summary>
        private void mRunVIRemoteComputerCheck_CommittedValue(object sender, EventArgs e)
        {
            // The run remote VI check box is related to the detect RT version check box.
            if (mRunVIRemoteComputerCheck.Checked)
            {
                // Run on remote is checked, uncheck always run RT
                mDetectRTVersionCheck.Checked = false;
            }
            // Update this panel to refresh control values.
            RefreshContents();
            // Have to update the ctrl panel to see if any buttons need to be disabled.
            ModuleSettingsPanel.RefreshAppearance();
        }

        /// <summary>
        /// This mirrors the run-remote handler, except that the owner gets a full RefreshContents
        /// instead of RefreshAppearance.
        /// </summary>
        private void mDetectRTVersionCheck_CommittedValue(object sender, EventArgs e)
        {
            // The run remote VI check box is related to the detect RT version check box.
            if (mDetectRTVersionCheck.Checked)
            {
                // RT version checked, uncheck run remote.
                mRunVIRemoteComputerCheck.Checked = false;
            }
            // Update this panel to refresh control values.
            RefreshContents();
            // Have to update the ctrl panel to see if any buttons need to be disabled.
            ModuleSettingsPanel.RefreshContents();
        }
        #region IHelpSupport Members
        /// <summary>
        /// </summary>
        public string HelpFilePath
        {
            // An empty help file path is returned, so only HelpID identifies the F1 help topic.
            get
            {
                // F1-help support.
                return string.Empty;
            }
        }

        /// <summary>
        /// </summary>
        public int HelpID
        {
            // A fixed help topic identifier that goes with the empty HelpFilePath.
            get
            {
                // F1-help support.
                return 9313;
            }
        }
        #endregion
    }
}
