using System;
using System.ComponentModel;
using System.Drawing;
using Microsoft.Win32;  
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.Interop.Controls.AxControls;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
    public partial class StepLVModuleSettingsCtrl : StepModuleSettingsCtrlBase, IHelpSupport
    {
        #region Windows Form Designer generated Members Not Previously Listed

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepLVModuleSettingsCtrl));
            this.mReloadVIProtoButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mAdvancedSettingsButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mVIHelpButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mEditVIButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mCreateVIButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mDockUndockLVHelpWinButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mConvertToRegularVIButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mLabVIEWErrorProvider = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
            this.mOverrideSettingsWarningProvider = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
            this.mInitializingLabVIEWPanel = new System.Windows.Forms.Panel();
            this.mInitializingLabVIEWLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mCallTypePanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mCallTypeControlPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mCallTypeComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mCallTypeButtonsPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mCallTypeLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mProjectPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mProjectControlPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mProjectPathControl = new NationalInstruments.TestStand.SeqEdit.Support.PathControl();
            this.mProjectPathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mProjectOptionalLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mProjectButtonsPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mEditProjectButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mCreateProjectButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mClassPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mClassControlPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mClassPathControl = new LabViewClassPathControl();
            this.mClassButtonsPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mClassPathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mCallPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mCallPanelControl = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mVIControlPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mVIPathControl = new LabViewPathControl();
            this.mVIPathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mMemberControlPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mBrowseMemberButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mMemberNameComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mMemberNameLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mCallButtonsPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mModuleOverrideSettingsButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mShowFrontPanelButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mLVPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mLVParameterHelpSplitContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSSplitContainer();
            this.mParametersPropertyPanelControl = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl();
            this.mParameterMappingPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mParameterMappingButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mlvHelpPaneCtrl = new LVHelpPaneCtrl();
            this.mPropertyNodePanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mPropertyNodePathControl = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBox();
            this.mPropertyNodePathControlContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer();
            this.mPropertyNodeLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mPropertyNodeButtonPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mConvertPropertyNodeToStandardVIButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mEditLVClassButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mRescriptVIButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mPropertyNodeCreateDialogButton = new TSGotoLocationButton();
            this.mInitializingLabVIEWPanel.SuspendLayout();
            this.mCallTypePanel.SuspendLayout();
            this.mCallTypeControlPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mCallTypeComboBox)).BeginInit();
            this.mCallTypeButtonsPanel.SuspendLayout();
            this.mProjectPanel.SuspendLayout();
            this.mProjectControlPanel.SuspendLayout();
            this.mProjectButtonsPanel.SuspendLayout();
            this.mClassPanel.SuspendLayout();
            this.mClassControlPanel.SuspendLayout();
            this.mCallPanel.SuspendLayout();
            this.mCallPanelControl.SuspendLayout();
            this.mVIControlPanel.SuspendLayout();
            this.mMemberControlPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mMemberNameComboBox)).BeginInit();
            this.mCallButtonsPanel.SuspendLayout();
            this.mLVPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mLVParameterHelpSplitContainer)).BeginInit();
            this.mLVParameterHelpSplitContainer.Panel1.SuspendLayout();
            this.mLVParameterHelpSplitContainer.Panel2.SuspendLayout();
            this.mLVParameterHelpSplitContainer.SuspendLayout();
            this.mParameterMappingPanel.SuspendLayout();
            this.mPropertyNodePanel.SuspendLayout();
            this.mPropertyNodeButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mReloadVIProtoButton
            // 
            this.mReloadVIProtoButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mReloadVIProtoButton.CommandDescription = "CHANGE_RELOAD_PROTOTYPE";
            this.mReloadVIProtoButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mReloadVIProtoButton.ImageIndex = 2;
            this.mReloadVIProtoButton.Location = new System.Drawing.Point(120, 3);
            this.mReloadVIProtoButton.Name = "mReloadVIProtoButton";
            this.mReloadVIProtoButton.Size = new System.Drawing.Size(24, 24);
            this.mReloadVIProtoButton.TabIndex = 4;
            this.mReloadVIProtoButton.Text = "R";
            this.mReloadVIProtoButton.ToolTipText = "CHANGE_RELOAD_PROTOTYPE";
            this.mReloadVIProtoButton.UseVisualStyleBackColor = true;
            this.mReloadVIProtoButton.Click += new System.EventHandler(this.mReloadVIProtoButton_Click);
            // 
            // mAdvancedSettingsButton
            // 
            this.mAdvancedSettingsButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mAdvancedSettingsButton.CommandDescription = "ADVANCED_SETTINGS";
            this.mAdvancedSettingsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mAdvancedSettingsButton.ImageIndex = 4;
            this.mAdvancedSettingsButton.Location = new System.Drawing.Point(192, 0);
            this.mAdvancedSettingsButton.Name = "mAdvancedSettingsButton";
            this.mAdvancedSettingsButton.Size = new System.Drawing.Size(24, 24);
            this.mAdvancedSettingsButton.TabIndex = 0;
            this.mAdvancedSettingsButton.Text = "S";
            this.mAdvancedSettingsButton.ToolTipText = "ADVANCED_SETTINGS_TOOLTIP";
            this.mAdvancedSettingsButton.UseVisualStyleBackColor = true;
            this.mAdvancedSettingsButton.Click += new System.EventHandler(this.mAdvancedSettingsButton_Click);
            // 
            // mVIHelpButton
            // 
            this.mVIHelpButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mVIHelpButton.CommandDescription = "SHOW_VI_HELP";
            this.mVIHelpButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mVIHelpButton.ImageIndex = 3;
            this.mVIHelpButton.Location = new System.Drawing.Point(168, 3);
            this.mVIHelpButton.Name = "mVIHelpButton";
            this.mVIHelpButton.Size = new System.Drawing.Size(24, 24);
            this.mVIHelpButton.TabIndex = 6;
            this.mVIHelpButton.Text = "H";
            this.mVIHelpButton.ToolTipText = "SHOW_VI_HELP";
            this.mVIHelpButton.UseVisualStyleBackColor = true;
            this.mVIHelpButton.Click += new System.EventHandler(this.mVIHelpButton_Click);
            // 
            // mEditVIButton
            // 
            this.mEditVIButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mEditVIButton.CommandDescription = "EDIT_VI";
            this.mEditVIButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mEditVIButton.ImageIndex = 7;
            this.mEditVIButton.Location = new System.Drawing.Point(96, 3);
            this.mEditVIButton.Name = "mEditVIButton";
            this.mEditVIButton.Size = new System.Drawing.Size(24, 24);
            this.mEditVIButton.TabIndex = 3;
            this.mEditVIButton.Text = "E";
            this.mEditVIButton.ToolTipText = "EDIT_VI";
            this.mEditVIButton.UseVisualStyleBackColor = true;
            this.mEditVIButton.Click += new System.EventHandler(this.mEditVIButton_Click);
            // 
            // mCreateVIButton
            // 
            this.mCreateVIButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mCreateVIButton.CommandDescription = "CHANGE_CREATE_CODE";
            this.mCreateVIButton.FlatAppearance.BorderSize = 0;
            this.mCreateVIButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mCreateVIButton.ImageIndex = 1;
            this.mCreateVIButton.Location = new System.Drawing.Point(72, 3);
            this.mCreateVIButton.Name = "mCreateVIButton";
            this.mCreateVIButton.Size = new System.Drawing.Size(24, 24);
            this.mCreateVIButton.TabIndex = 2;
            this.mCreateVIButton.Text = "C";
            this.mCreateVIButton.ToolTipText = "CHANGE_CREATE_CODE";
            this.mCreateVIButton.UseVisualStyleBackColor = true;
            this.mCreateVIButton.Click += new System.EventHandler(this.mCreateVIButton_Click);
            // 
            // mDockUndockLVHelpWinButton
            // 
            this.mDockUndockLVHelpWinButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mDockUndockLVHelpWinButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mDockUndockLVHelpWinButton.ImageIndex = 5;
            this.mDockUndockLVHelpWinButton.Location = new System.Drawing.Point(192, 3);
            this.mDockUndockLVHelpWinButton.Name = "mDockUndockLVHelpWinButton";
            this.mDockUndockLVHelpWinButton.Size = new System.Drawing.Size(24, 24);
            this.mDockUndockLVHelpWinButton.TabIndex = 7;
            this.mDockUndockLVHelpWinButton.Text = "D";
            this.mDockUndockLVHelpWinButton.ToolTipText = "UNDOCK";
            this.mDockUndockLVHelpWinButton.UseVisualStyleBackColor = true;
            this.mDockUndockLVHelpWinButton.Click += new System.EventHandler(this.mDockUndockLVHelpWinButton_Click);
            // 
            // mConvertToRegularVIButton
            // 
            this.mConvertToRegularVIButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mConvertToRegularVIButton.CommandDescription = "CHANGE_CONVERT_TO_STANDARD_VI";
            this.mConvertToRegularVIButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mConvertToRegularVIButton.ImageIndex = 8;
            this.mConvertToRegularVIButton.Location = new System.Drawing.Point(2, 3);
            this.mConvertToRegularVIButton.Name = "mConvertToRegularVIButton";
            this.mConvertToRegularVIButton.Size = new System.Drawing.Size(24, 24);
            this.mConvertToRegularVIButton.TabIndex = 0;
            this.mConvertToRegularVIButton.Text = "R";
            this.mConvertToRegularVIButton.ToolTipText = "CHANGE_CONVERT_TO_STANDARD_VI";
            this.mConvertToRegularVIButton.UseVisualStyleBackColor = true;
            this.mConvertToRegularVIButton.Click += new System.EventHandler(this.mConvertToRegularVI_Click);
            // 
            // mLabVIEWErrorProvider
            // 
            this.mLabVIEWErrorProvider.BlinkingRate = 250;
            this.mLabVIEWErrorProvider.CommandDescription = "CHANGE_RELOAD_PROTOTYPE";
            this.mLabVIEWErrorProvider.ControlName = "mLabVIEWErrorProvider";
            this.mLabVIEWErrorProvider.Press += new System.EventHandler(this.mLabVIEWErrorProvider_Press);
            // 
            // mOverrideSettingsWarningProvider
            // 
            this.mOverrideSettingsWarningProvider.BlinkingRate = 250;
            this.mOverrideSettingsWarningProvider.ControlName = null;
            // 
            // mInitializingLabVIEWPanel
            // 
            this.mInitializingLabVIEWPanel.Controls.Add(this.mInitializingLabVIEWLabel);
            this.mInitializingLabVIEWPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mInitializingLabVIEWPanel.Location = new System.Drawing.Point(0, 0);
            this.mInitializingLabVIEWPanel.Name = "mInitializingLabVIEWPanel";
            this.mInitializingLabVIEWPanel.Size = new System.Drawing.Size(768, 349);
            this.mInitializingLabVIEWPanel.TabIndex = 0;
            // 
            // mInitializingLabVIEWLabel
            // 
            this.mInitializingLabVIEWLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.mInitializingLabVIEWLabel.Location = new System.Drawing.Point(306, 168);
            this.mInitializingLabVIEWLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mInitializingLabVIEWLabel.Name = "mInitializingLabVIEWLabel";
            this.mInitializingLabVIEWLabel.Size = new System.Drawing.Size(305, 17);
            this.mInitializingLabVIEWLabel.TabIndex = 0;
            this.mInitializingLabVIEWLabel.Text = "INITIALIZING_LABVIEW_ADAPTER_MESSAGE";
            // 
            // mCallTypePanel
            // 
            this.mCallTypePanel.Controls.Add(this.mCallTypeControlPanel);
            this.mCallTypePanel.Controls.Add(this.mCallTypeButtonsPanel);
            this.mCallTypePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mCallTypePanel.Location = new System.Drawing.Point(0, 0);
            this.mCallTypePanel.Name = "mCallTypePanel";
            this.mCallTypePanel.Size = new System.Drawing.Size(768, 24);
            this.mCallTypePanel.TabIndex = 0;
            // 
            // mCallTypeControlPanel
            // 
            this.mCallTypeControlPanel.Controls.Add(this.mCallTypeComboBox);
            this.mCallTypeControlPanel.Controls.Add(this.mCallTypeLabel);
            this.mCallTypeControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mCallTypeControlPanel.Location = new System.Drawing.Point(0, 0);
            this.mCallTypeControlPanel.Name = "mCallTypeControlPanel";
            this.mCallTypeControlPanel.Size = new System.Drawing.Size(548, 24);
            this.mCallTypeControlPanel.TabIndex = 0;
            // 
            // mCallTypeComboBox
            // 
            this.mCallTypeComboBox.CommandDescription = "CHANGE_MODULE_CALL_TYPE";
            this.mCallTypeComboBox.Location = new System.Drawing.Point(106, 3);
            this.mCallTypeComboBox.Name = "mCallTypeComboBox";
            this.mCallTypeComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mCallTypeComboBox.OcxState")));
            this.mCallTypeComboBox.Size = new System.Drawing.Size(172, 22);
            this.mCallTypeComboBox.TabIndex = 1;
            this.mCallTypeComboBox.UnspecifiedValueTextFont = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mCallTypeComboBox.CommittedValue += new System.EventHandler(this.mCallTypeComboBox_CommittedValue);
            // 
            // mCallTypeLabel
            // 
            this.mCallTypeLabel.Location = new System.Drawing.Point(0, 6);
            this.mCallTypeLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mCallTypeLabel.Name = "mCallTypeLabel";
            this.mCallTypeLabel.Size = new System.Drawing.Size(86, 17);
            this.mCallTypeLabel.TabIndex = 0;
            this.mCallTypeLabel.Text = "CALL_TYPE";
            // 
            // mCallTypeButtonsPanel
            // 
            this.mCallTypeButtonsPanel.Controls.Add(this.mAdvancedSettingsButton);
            this.mCallTypeButtonsPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.mCallTypeButtonsPanel.Location = new System.Drawing.Point(548, 0);
            this.mCallTypeButtonsPanel.Name = "mCallTypeButtonsPanel";
            this.mCallTypeButtonsPanel.Size = new System.Drawing.Size(220, 24);
            this.mCallTypeButtonsPanel.TabIndex = 1;
            // 
            // mProjectPanel
            // 
            this.mProjectPanel.Controls.Add(this.mProjectControlPanel);
            this.mProjectPanel.Controls.Add(this.mProjectButtonsPanel);
            this.mProjectPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mProjectPanel.Location = new System.Drawing.Point(0, 24);
            this.mProjectPanel.Name = "mProjectPanel";
            this.mProjectPanel.Size = new System.Drawing.Size(768, 46);
            this.mProjectPanel.TabIndex = 1;
            // 
            // mProjectControlPanel
            // 
            this.mProjectControlPanel.Controls.Add(this.mProjectPathControl);
            this.mProjectControlPanel.Controls.Add(this.mProjectPathLabel);
            this.mProjectControlPanel.Controls.Add(this.mProjectOptionalLabel);
            this.mProjectControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mProjectControlPanel.Location = new System.Drawing.Point(0, 0);
            this.mProjectControlPanel.Name = "mProjectControlPanel";
            this.mProjectControlPanel.Size = new System.Drawing.Size(548, 46);
            this.mProjectControlPanel.TabIndex = 0;
            // 
            // mProjectPathControl
            // 
            this.mProjectPathControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mProjectPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mProjectPathControl.CommandDescription = "CHANGE_MODULE_PROJECT_PATH";
            this.mProjectPathControl.EnableErrorProvider = true;
            this.mProjectPathControl.HighlightNonDefaultValues = false;
            this.mProjectPathControl.Location = new System.Drawing.Point(106, 4);
            this.mProjectPathControl.MRULookupString = "_FlexGAdp_ProjectMRUList";
            this.mProjectPathControl.Name = "mProjectPathControl";
            this.mProjectPathControl.RelativePath = "";
            this.mProjectPathControl.Size = new System.Drawing.Size(415, 43);
            this.mProjectPathControl.TabIndex = 2;
            this.mProjectPathControl.UseAbsolutePath = false;
            this.mProjectPathControl.UseProcessModelMRUList = false;
            this.mProjectPathControl.CommittedValue += new System.EventHandler(this.mProjectPathControl_CommittedValue);
            this.mProjectPathControl.AbsolutePathChanged += new NationalInstruments.TestStand.SeqEdit.Support.PathControl.AbsolutePathChangedDelegate(this.mProjectPathControl_AbsolutePathChanged);
            // 
            // mProjectPathLabel
            // 
            this.mProjectPathLabel.Location = new System.Drawing.Point(0, 6);
            this.mProjectPathLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mProjectPathLabel.Name = "mProjectPathLabel";
            this.mProjectPathLabel.Size = new System.Drawing.Size(117, 17);
            this.mProjectPathLabel.TabIndex = 0;
            this.mProjectPathLabel.Text = "PROJECT_PATH";
            // 
            // mProjectOptionalLabel
            // 
            this.mProjectOptionalLabel.Location = new System.Drawing.Point(0, 25);
            this.mProjectOptionalLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mProjectOptionalLabel.Name = "mProjectOptionalLabel";
            this.mProjectOptionalLabel.Size = new System.Drawing.Size(78, 17);
            this.mProjectOptionalLabel.TabIndex = 1;
            this.mProjectOptionalLabel.Text = "OPTIONAL";
            // 
            // mProjectButtonsPanel
            // 
            this.mProjectButtonsPanel.Controls.Add(this.mEditProjectButton);
            this.mProjectButtonsPanel.Controls.Add(this.mCreateProjectButton);
            this.mProjectButtonsPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.mProjectButtonsPanel.Location = new System.Drawing.Point(548, 0);
            this.mProjectButtonsPanel.Name = "mProjectButtonsPanel";
            this.mProjectButtonsPanel.Size = new System.Drawing.Size(220, 46);
            this.mProjectButtonsPanel.TabIndex = 1;
            // 
            // mEditProjectButton
            // 
            this.mEditProjectButton.CommandDescription = "EDIT_PROJECT";
            this.mEditProjectButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mEditProjectButton.Location = new System.Drawing.Point(96, 3);
            this.mEditProjectButton.Name = "mEditProjectButton";
            this.mEditProjectButton.Size = new System.Drawing.Size(24, 24);
            this.mEditProjectButton.TabIndex = 1;
            this.mEditProjectButton.Text = "E";
            this.mEditProjectButton.ToolTipText = "EDIT_PROJECT";
            this.mEditProjectButton.UseVisualStyleBackColor = true;
            this.mEditProjectButton.Click += new System.EventHandler(this.mEditProjectButton_Click);
            // 
            // mCreateProjectButton
            // 
            this.mCreateProjectButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mCreateProjectButton.CommandDescription = "CREATE_PROJECT";
            this.mCreateProjectButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mCreateProjectButton.Location = new System.Drawing.Point(72, 3);
            this.mCreateProjectButton.Name = "mCreateProjectButton";
            this.mCreateProjectButton.Size = new System.Drawing.Size(24, 24);
            this.mCreateProjectButton.TabIndex = 0;
            this.mCreateProjectButton.Text = "C";
            this.mCreateProjectButton.ToolTipText = "CREATE_PROJECT";
            this.mCreateProjectButton.UseVisualStyleBackColor = true;
            this.mCreateProjectButton.Click += new System.EventHandler(this.mCreateProjectButton_Click);
            // 
            // mClassPanel
            // 
            this.mClassPanel.Controls.Add(this.mClassControlPanel);
            this.mClassPanel.Controls.Add(this.mClassButtonsPanel);
            this.mClassPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mClassPanel.Location = new System.Drawing.Point(0, 70);
            this.mClassPanel.Name = "mClassPanel";
            this.mClassPanel.Size = new System.Drawing.Size(768, 46);
            this.mClassPanel.TabIndex = 2;
            // 
            // mClassControlPanel
            // 
            this.mClassControlPanel.Controls.Add(this.mClassPathControl);
            this.mClassControlPanel.Controls.Add(this.mClassPathLabel);
            this.mClassControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mClassControlPanel.Location = new System.Drawing.Point(0, 0);
            this.mClassControlPanel.Name = "mClassControlPanel";
            this.mClassControlPanel.Size = new System.Drawing.Size(548, 46);
            this.mClassControlPanel.TabIndex = 0;
            // 
            // mClassPathControl
            // 
            this.mClassPathControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mClassPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mClassPathControl.BrowseButtonImage = null;
            this.mClassPathControl.CommandDescription = "CHANGE_MODULE_CLASS_PATH";
            this.mClassPathControl.EnableErrorProvider = true;
            this.mClassPathControl.HighlightNonDefaultValues = false;
            this.mClassPathControl.Location = new System.Drawing.Point(106, 4);
            this.mClassPathControl.LVProjectSupportEnabled = false;
            this.mClassPathControl.MRULookupString = "_FlexGAdp_ClassMRUList";
            this.mClassPathControl.Name = "mClassPathControl";
            this.mClassPathControl.RelativePath = "";
            this.mClassPathControl.Size = new System.Drawing.Size(415, 43);
            this.mClassPathControl.StepSettingsPanel = null;
            this.mClassPathControl.TabIndex = 1;
            this.mClassPathControl.UseAbsolutePath = false;
            this.mClassPathControl.UseProcessModelMRUList = false;
            this.mClassPathControl.WorkspaceFilter = "llb, lvclass";
            this.mClassPathControl.ExceptionOccurred += new LabViewClassPathControl.ExceptionOccurredDelegate(this.mClassPathControl_ExceptionOccurred);
            this.mClassPathControl.ClassSelectedFromLVProject += new LabViewClassPathControl.ClassSelectedFromLVProjectDelegate(this.mClassPathControl_ClassSelectedFromLVProject);
            this.mClassPathControl.CommittedValue += new System.EventHandler(this.mClassPathControl_CommittedValue);
            this.mClassPathControl.AbsolutePathChanged += new NationalInstruments.TestStand.SeqEdit.Support.PathControl.AbsolutePathChangedDelegate(this.mClassPathControl_AbsolutePathChanged);
            // 
            // mClassButtonsPanel
            // 
            this.mClassButtonsPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.mClassButtonsPanel.Location = new System.Drawing.Point(548, 0);
            this.mClassButtonsPanel.Name = "mClassButtonsPanel";
            this.mClassButtonsPanel.Size = new System.Drawing.Size(220, 46);
            this.mClassButtonsPanel.TabIndex = 1;
            // 
            // mClassPathLabel
            // 
            this.mClassPathLabel.Location = new System.Drawing.Point(0, 6);
            this.mClassPathLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mClassPathLabel.Name = "mClassPathLabel";
            this.mClassPathLabel.Size = new System.Drawing.Size(97, 17);
            this.mClassPathLabel.TabIndex = 0;
            this.mClassPathLabel.Text = "CLASS_PATH";
            // 
            // mCallPanel
            // 
            this.mCallPanel.Controls.Add(this.mCallPanelControl);
            this.mCallPanel.Controls.Add(this.mCallButtonsPanel);
            this.mCallPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mCallPanel.Location = new System.Drawing.Point(0, 116);
            this.mCallPanel.Name = "mCallPanel";
            this.mCallPanel.Size = new System.Drawing.Size(768, 53);
            this.mCallPanel.TabIndex = 3;
            // 
            // mCallPanelControl
            // 
            this.mCallPanelControl.Controls.Add(this.mVIControlPanel);
            this.mCallPanelControl.Controls.Add(this.mMemberControlPanel);
            this.mCallPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mCallPanelControl.Location = new System.Drawing.Point(0, 0);
            this.mCallPanelControl.Name = "mCallPanelControl";
            this.mCallPanelControl.Size = new System.Drawing.Size(548, 53);
            this.mCallPanelControl.TabIndex = 0;
            // 
            // mVIControlPanel
            // 
            this.mVIControlPanel.Controls.Add(this.mVIPathControl);
            this.mVIControlPanel.Controls.Add(this.mVIPathLabel);
            this.mVIControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mVIControlPanel.Location = new System.Drawing.Point(0, 0);
            this.mVIControlPanel.Name = "mVIControlPanel";
            this.mVIControlPanel.Size = new System.Drawing.Size(548, 53);
            this.mVIControlPanel.TabIndex = 0;
            // 
            // mVIPathControl
            // 
            this.mVIPathControl.AddWorkspaceFiles = true;
            this.mVIPathControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mVIPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mVIPathControl.BrowseButtonImage = null;
            this.mVIPathControl.CallType = NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWCallTypes.VIM_Simple;
            this.mVIPathControl.CommandDescription = "CHANGE_MODULE_PATH";
            this.mVIPathControl.EnableErrorProvider = true;
            this.mVIPathControl.ExpressVIButtonImage = ((System.Drawing.Image)(resources.GetObject("mVIPathControl.ExpressVIButtonImage")));
            this.mVIPathControl.HideExpressVIBrowseButton = false;
            this.mVIPathControl.IsDialogMode = false;
            this.mVIPathControl.Location = new System.Drawing.Point(106, 4);
            this.mVIPathControl.MRULookupString = "_FlexGAdp_VIMRUList";
            this.mVIPathControl.Name = "mVIPathControl";
            this.mVIPathControl.RelativePath = "";
            this.mVIPathControl.Size = new System.Drawing.Size(442, 43);
            this.mVIPathControl.StepSettingsPanel = null;
            this.mVIPathControl.TabIndex = 1;
            this.mVIPathControl.UseAbsolutePath = false;
            this.mVIPathControl.UseProcessModelMRUList = false;
            this.mVIPathControl.WorkspaceFilter = "llb, vi";
            this.mVIPathControl.ExceptionOccurred += new LabViewPathControl.ExceptionOccurredDelegate(this.mVIPathControl_ExceptionOccurred);
            this.mVIPathControl.VISelectedFromLVProject += new LabViewPathControl.VISelectedFromLVProjectDelegate(this.mVIPathControl_VISelectedFromLVProject);
            this.mVIPathControl.GetVINamespace += new LabViewPathControl.GetVINamespaceDelegate(this.mVIPathControl_GetVINamespace);
            this.mVIPathControl.CommittingValue += new System.ComponentModel.CancelEventHandler(this.mVIPathControl_CommittingValue);
            this.mVIPathControl.CommittedValue += new System.EventHandler(this.mVIPath_CommittedValue);
            this.mVIPathControl.AbsolutePathChanged += new NationalInstruments.TestStand.SeqEdit.Support.PathControl.AbsolutePathChangedDelegate(this.mVIPathControl_AbsolutePathChanged);
            // 
            // mVIPathLabel
            // 
            this.mVIPathLabel.Location = new System.Drawing.Point(0, 6);
            this.mVIPathLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mVIPathLabel.Name = "mVIPathLabel";
            this.mVIPathLabel.Size = new System.Drawing.Size(65, 17);
            this.mVIPathLabel.TabIndex = 0;
            this.mVIPathLabel.Text = "VI_PATH";
            // 
            // mMemberControlPanel
            // 
            this.mMemberControlPanel.Controls.Add(this.mBrowseMemberButton);
            this.mMemberControlPanel.Controls.Add(this.mMemberNameComboBox);
            this.mMemberControlPanel.Controls.Add(this.mMemberNameLabel);
            this.mMemberControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mMemberControlPanel.Location = new System.Drawing.Point(0, 0);
            this.mMemberControlPanel.Name = "mMemberControlPanel";
            this.mMemberControlPanel.Size = new System.Drawing.Size(548, 53);
            this.mMemberControlPanel.TabIndex = 1;
            // 
            // mBrowseMemberButton
            // 
            this.mBrowseMemberButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mBrowseMemberButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mBrowseMemberButton.CommandDescription = "CHANGE_BROWSE_MEMBER";
            this.mBrowseMemberButton.FlatAppearance.BorderSize = 0;
            this.mBrowseMemberButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mBrowseMemberButton.ImageIndex = 5;
            this.mBrowseMemberButton.Location = new System.Drawing.Point(497, 3);
            this.mBrowseMemberButton.Name = "mBrowseMemberButton";
            this.mBrowseMemberButton.Size = new System.Drawing.Size(24, 24);
            this.mBrowseMemberButton.TabIndex = 2;
            this.mBrowseMemberButton.Text = "B";
            this.mBrowseMemberButton.ToolTipText = "BROWSE_MEMBER";
            this.mBrowseMemberButton.UseVisualStyleBackColor = true;
            this.mBrowseMemberButton.Click += new System.EventHandler(this.mBrowseMemberButton_Click);
            // 
            // mMemberNameComboBox
            // 
            this.mMemberNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mMemberNameComboBox.CommandDescription = "CHANGE_MODULE_MEMBER_NAME";
            this.mMemberNameComboBox.HighlightNonDefaultValues = false;
            this.mMemberNameComboBox.Location = new System.Drawing.Point(106, 4);
            this.mMemberNameComboBox.Name = "mMemberNameComboBox";
            this.mMemberNameComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mMemberNameComboBox.OcxState")));
            this.mMemberNameComboBox.Size = new System.Drawing.Size(388, 22);
            this.mMemberNameComboBox.TabIndex = 1;
            this.mMemberNameComboBox.UnspecifiedValueTextFont = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mMemberNameComboBox.CommittedValue += new System.EventHandler(this.mMemberNameComboBox_CommittedValue);
            this.mMemberNameComboBox.DropDown += new System.EventHandler(this.mMemberNameComboBox_DropDown);
            // 
            // mMemberNameLabel
            // 
            this.mMemberNameLabel.Location = new System.Drawing.Point(0, 6);
            this.mMemberNameLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mMemberNameLabel.Name = "mMemberNameLabel";
            this.mMemberNameLabel.Size = new System.Drawing.Size(114, 17);
            this.mMemberNameLabel.TabIndex = 0;
            this.mMemberNameLabel.Text = "MEMBER_NAME";
            // 
            // mCallButtonsPanel
            // 
            this.mCallButtonsPanel.Controls.Add(this.mModuleOverrideSettingsButton);
            this.mCallButtonsPanel.Controls.Add(this.mShowFrontPanelButton);
            this.mCallButtonsPanel.Controls.Add(this.mCreateVIButton);
            this.mCallButtonsPanel.Controls.Add(this.mReloadVIProtoButton);
            this.mCallButtonsPanel.Controls.Add(this.mEditVIButton);
            this.mCallButtonsPanel.Controls.Add(this.mConvertToRegularVIButton);
            this.mCallButtonsPanel.Controls.Add(this.mDockUndockLVHelpWinButton);
            this.mCallButtonsPanel.Controls.Add(this.mVIHelpButton);
            this.mCallButtonsPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.mCallButtonsPanel.Location = new System.Drawing.Point(548, 0);
            this.mCallButtonsPanel.Name = "mCallButtonsPanel";
            this.mCallButtonsPanel.Size = new System.Drawing.Size(220, 53);
            this.mCallButtonsPanel.TabIndex = 1;
            // 
            // mModuleOverrideSettingsButton
            // 
            this.mModuleOverrideSettingsButton.CommandDescription = "EDIT_MODULE_SETTINGS";
            this.mModuleOverrideSettingsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mModuleOverrideSettingsButton.Location = new System.Drawing.Point(144, 3);
            this.mModuleOverrideSettingsButton.Name = "mModuleOverrideSettingsButton";
            this.mModuleOverrideSettingsButton.Size = new System.Drawing.Size(24, 24);
            this.mModuleOverrideSettingsButton.TabIndex = 2;
            this.mModuleOverrideSettingsButton.Text = "M";
            this.mModuleOverrideSettingsButton.ToolTipText = "ALLOW_SWITCHING_OFF";
            this.mModuleOverrideSettingsButton.UseVisualStyleBackColor = true;
            this.mModuleOverrideSettingsButton.Click += new System.EventHandler(this.mModuleSettingsButton_Click);
            // 
            // mShowFrontPanelButton
            // 
            this.mShowFrontPanelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mShowFrontPanelButton.CommandDescription = "CHANGE_SHOW_FRONT_PANEL";
            this.mShowFrontPanelButton.FlatAppearance.BorderSize = 0;
            this.mShowFrontPanelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mShowFrontPanelButton.ImageIndex = 5;
            this.mShowFrontPanelButton.Location = new System.Drawing.Point(26, 3);
            this.mShowFrontPanelButton.Name = "mShowFrontPanelButton";
            this.mShowFrontPanelButton.Size = new System.Drawing.Size(24, 24);
            this.mShowFrontPanelButton.TabIndex = 1;
            this.mShowFrontPanelButton.Text = "F";
            this.mShowFrontPanelButton.ToolTipText = "SHOW_FRONT_PANEL_OFF";
            this.mShowFrontPanelButton.UseVisualStyleBackColor = true;
            this.mShowFrontPanelButton.Click += new System.EventHandler(this.mShowFrontPanelButton_Click);
            // 
            // mLVPanel
            // 
            this.mLVPanel.Controls.Add(this.mLVParameterHelpSplitContainer);
            this.mLVPanel.Controls.Add(this.mPropertyNodePanel);
            this.mLVPanel.Controls.Add(this.mCallPanel);
            this.mLVPanel.Controls.Add(this.mClassPanel);
            this.mLVPanel.Controls.Add(this.mProjectPanel);
            this.mLVPanel.Controls.Add(this.mCallTypePanel);
            this.mLVPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mLVPanel.Location = new System.Drawing.Point(0, 0);
            this.mLVPanel.Name = "mLVPanel";
            this.mLVPanel.Size = new System.Drawing.Size(768, 349);
            this.mLVPanel.TabIndex = 1;
            // 
            // mLVParameterHelpSplitContainer
            // 
            this.mLVParameterHelpSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mLVParameterHelpSplitContainer.Location = new System.Drawing.Point(0, 201);
            this.mLVParameterHelpSplitContainer.Name = "mLVParameterHelpSplitContainer";
            // 
            // mLVParameterHelpSplitContainer.Panel1
            // 
            this.mLVParameterHelpSplitContainer.Panel1.Controls.Add(this.mParametersPropertyPanelControl);
            this.mLVParameterHelpSplitContainer.Panel1.Controls.Add(this.mParameterMappingPanel);
            // 
            // mLVParameterHelpSplitContainer.Panel2
            // 
            this.mLVParameterHelpSplitContainer.Panel2.Controls.Add(this.mlvHelpPaneCtrl);
            this.mLVParameterHelpSplitContainer.Size = new System.Drawing.Size(768, 148);
            this.mLVParameterHelpSplitContainer.SplitterDistance = 451;
            this.mLVParameterHelpSplitContainer.TabIndex = 5;
            // 
            // mParametersPropertyPanelControl
            // 
            this.mParametersPropertyPanelControl.AutomaticStateHandling = false;
            this.mParametersPropertyPanelControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mParametersPropertyPanelControl.BackColor = System.Drawing.Color.White;
            this.mParametersPropertyPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mParametersPropertyPanelControl.FullRowSelect = true;
            this.mParametersPropertyPanelControl.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mParametersPropertyPanelControl.HorizonalGridLinesOnly = false;
            this.mParametersPropertyPanelControl.Location = new System.Drawing.Point(0, 0);
            this.mParametersPropertyPanelControl.Name = "mParametersPropertyPanelControl";
            this.mParametersPropertyPanelControl.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mParametersPropertyPanelControl.Size = new System.Drawing.Size(451, 117);
            this.mParametersPropertyPanelControl.TabIndex = 0;
            this.mParametersPropertyPanelControl.SelectedRowChanged += new DragonNet.SelectionChangeEventHandler(this.mParametersPropertyPanelControl_SelectedRowChanged);
            // 
            // mParameterMappingPanel
            // 
            this.mParameterMappingPanel.Controls.Add(this.mParameterMappingButton);
            this.mParameterMappingPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mParameterMappingPanel.Location = new System.Drawing.Point(0, 117);
            this.mParameterMappingPanel.Name = "mParameterMappingPanel";
            this.mParameterMappingPanel.Size = new System.Drawing.Size(451, 31);
            this.mParameterMappingPanel.TabIndex = 1;
            // 
            // mParameterMappingButton
            // 
            this.mParameterMappingButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mParameterMappingButton.CommandDescription = "CHANGE_PARAMETER_MAPPING";
            this.mParameterMappingButton.FlatAppearance.BorderSize = 1;
            this.mParameterMappingButton.ImageIndex = 1;
            this.mParameterMappingButton.Location = new System.Drawing.Point(2, 4);
            this.mParameterMappingButton.Name = "mParameterMappingButton";
            this.mParameterMappingButton.Size = new System.Drawing.Size(194, 24);
            this.mParameterMappingButton.TabIndex = 0;
            this.mParameterMappingButton.Text = "PARAMETER_MAPPING";
            this.mParameterMappingButton.ToolTipText = "PARAMETER_MAPPING";
            this.mParameterMappingButton.UseVisualStyleBackColor = true;
            this.mParameterMappingButton.Click += new System.EventHandler(this.mParameterMappingButton_Click);
            // 
            // mlvHelpPaneCtrl
            // 
            this.mlvHelpPaneCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mlvHelpPaneCtrl.DrawResizeRectangle = false;
            this.mlvHelpPaneCtrl.LoadingVIInformation = false;
            this.mlvHelpPaneCtrl.Location = new System.Drawing.Point(0, 0);
            this.mlvHelpPaneCtrl.Name = "mlvHelpPaneCtrl";
            this.mlvHelpPaneCtrl.Size = new System.Drawing.Size(313, 148);
            this.mlvHelpPaneCtrl.TabIndex = 0;
            this.mlvHelpPaneCtrl.TabStop = false;
            this.mlvHelpPaneCtrl.ParameterSelected += new LVHelpPaneCtrl.ParameterSelectedDelegate(this.mlvHelpPaneCtrl_ParameterSelected);
            // 
            // mPropertyNodePanel
            // 
            this.mPropertyNodePanel.Controls.Add(this.mPropertyNodePathControlContainer);
            this.mPropertyNodePanel.Controls.Add(this.mPropertyNodeLabel);
            this.mPropertyNodePanel.Controls.Add(this.mPropertyNodeButtonPanel);
            this.mPropertyNodePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mPropertyNodePanel.Location = new System.Drawing.Point(0, 169);
            this.mPropertyNodePanel.Name = "mPropertyNodePanel";
            this.mPropertyNodePanel.Size = new System.Drawing.Size(768, 32);
            this.mPropertyNodePanel.TabIndex = 2;
            // 
            // mPropertyNodePathControl
            // 
            this.mPropertyNodePathControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPropertyNodePathControl.Location = new System.Drawing.Point(106, 7);
            this.mPropertyNodePathControl.MaxLength = 0;
            this.mPropertyNodePathControl.Name = "mPropertyNodePathControl";
            this.mPropertyNodePathControl.ReadOnly = true;
            this.mPropertyNodePathControl.Size = new System.Drawing.Size(389, 22);
            this.mPropertyNodePathControl.TabIndex = 1;
            // 
            // mPropertyNodePathControlContainer
            // 
            this.mPropertyNodePathControlContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPropertyNodePathControlContainer.Location = new System.Drawing.Point(106, 7);
            this.mPropertyNodePathControlContainer.Name = "mPropertyNodePathControlContainer";
            this.mPropertyNodePathControlContainer.Size = new System.Drawing.Size(389, 22);
            this.mPropertyNodePathControlContainer.TabIndex = 1;
            this.mPropertyNodePathControlContainer.ChildControl = this.mPropertyNodePathControl;
            // 
            // mPropertyNodeLabel
            // 
            this.mPropertyNodeLabel.Location = new System.Drawing.Point(0, 10);
            this.mPropertyNodeLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            this.mPropertyNodeLabel.Name = "mPropertyNodeLabel";
            this.mPropertyNodeLabel.Size = new System.Drawing.Size(132, 17);
            this.mPropertyNodeLabel.TabIndex = 1;
            this.mPropertyNodeLabel.Text = "PROPERTY_NODE";
            // 
            // mPropertyNodeButtonPanel
            // 
            this.mPropertyNodeButtonPanel.Controls.Add(this.mConvertPropertyNodeToStandardVIButton);
            this.mPropertyNodeButtonPanel.Controls.Add(this.mEditLVClassButton);
            this.mPropertyNodeButtonPanel.Controls.Add(this.mRescriptVIButton);
            this.mPropertyNodeButtonPanel.Controls.Add(this.mPropertyNodeCreateDialogButton);
            this.mPropertyNodeButtonPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.mPropertyNodeButtonPanel.Location = new System.Drawing.Point(548, 0);
            this.mPropertyNodeButtonPanel.Name = "mPropertyNodeButtonPanel";
            this.mPropertyNodeButtonPanel.Size = new System.Drawing.Size(220, 32);
            this.mPropertyNodeButtonPanel.TabIndex = 2;
            // 
            // mConvertPropertyNodeToStandardVIButton
            // 
            this.mConvertPropertyNodeToStandardVIButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mConvertPropertyNodeToStandardVIButton.CommandDescription = "PROPERTY_NODE_CONVERT_TO_STANDARD_VI_DESCRIPTION";
            this.mConvertPropertyNodeToStandardVIButton.FlatAppearance.BorderSize = 0;
            this.mConvertPropertyNodeToStandardVIButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mConvertPropertyNodeToStandardVIButton.ImageIndex = 8;
            this.mConvertPropertyNodeToStandardVIButton.Location = new System.Drawing.Point(2, 3);
            this.mConvertPropertyNodeToStandardVIButton.Name = "mConvertPropertyNodeToStandardVIButton";
            this.mConvertPropertyNodeToStandardVIButton.Size = new System.Drawing.Size(24, 24);
            this.mConvertPropertyNodeToStandardVIButton.TabIndex = 1;
            this.mConvertPropertyNodeToStandardVIButton.Text = "R";
            this.mConvertPropertyNodeToStandardVIButton.ToolTipText = "PROPERTY_NODE_CONVERT_TO_STANDARD_VI";
            this.mConvertPropertyNodeToStandardVIButton.UseVisualStyleBackColor = true;
            this.mConvertPropertyNodeToStandardVIButton.Click += new System.EventHandler(this.mConvertPropertyNodeToStandardVIButton_Click);
            // 
            // mEditLVClassButton
            // 
            this.mEditLVClassButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mEditLVClassButton.CommandDescription = "EDIT_LVCLASS";
            this.mEditLVClassButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mEditLVClassButton.Location = new System.Drawing.Point(96, 3);
            this.mEditLVClassButton.Name = "mEditLVClassButton";
            this.mEditLVClassButton.Size = new System.Drawing.Size(24, 24);
            this.mEditLVClassButton.TabIndex = 3;
            this.mEditLVClassButton.Text = "E";
            this.mEditLVClassButton.ToolTipText = "EDIT_LVCLASS";
            this.mEditLVClassButton.UseVisualStyleBackColor = true;
            this.mEditLVClassButton.Click += new System.EventHandler(this.mEditLVClassButton_Click);
            // 
            // mRescriptVIButton
            // 
            this.mRescriptVIButton.CommandDescription = "PROPERTY_NODE_RESCRIPT_VI_TOOLTIP";
            this.mRescriptVIButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mRescriptVIButton.Location = new System.Drawing.Point(120, 3);
            this.mRescriptVIButton.Name = "mRescriptVIButton";
            this.mRescriptVIButton.Size = new System.Drawing.Size(24, 24);
            this.mRescriptVIButton.TabIndex = 4;
            this.mRescriptVIButton.Text = "R";
            this.mRescriptVIButton.ToolTipText = "PROPERTY_NODE_RESCRIPT_VI_TOOLTIP";
            this.mRescriptVIButton.UseVisualStyleBackColor = true;
            this.mRescriptVIButton.Click += new System.EventHandler(this.mRescriptVIButton_Click);
            // 
            // mPropertyNodeCreateDialogButton
            // 
            this.mPropertyNodeCreateDialogButton.CommandDescription = "PROPERTY_NODE_CREATE_BUTTON_DESCRIPTION";
            this.mPropertyNodeCreateDialogButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.mPropertyNodeCreateDialogButton.Location = new System.Drawing.Point(72, 3);
            this.mPropertyNodeCreateDialogButton.Name = "mPropertyNodeCreateDialogButton";
            this.mPropertyNodeCreateDialogButton.Size = new System.Drawing.Size(24, 24);
            this.mPropertyNodeCreateDialogButton.TabIndex = 2;
            this.mPropertyNodeCreateDialogButton.Text = "C";
            this.mPropertyNodeCreateDialogButton.ToolTipText = "PROPERTY_NODE_CREATE_BUTTON_TOOLTIP";
            this.mPropertyNodeCreateDialogButton.UseVisualStyleBackColor = true;
            this.mPropertyNodeCreateDialogButton.Click += new System.EventHandler(this.mPropertyNodeCreateDialogButton_Click);
            // 
            // StepLVModuleSettingsCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScrollMinSize = new System.Drawing.Size(752, 200);
            this.Controls.Add(this.mLVPanel);
            this.Controls.Add(this.mInitializingLabVIEWPanel);
            this.Name = "StepLVModuleSettingsCtrl";
            this.ResourceStringCategory = "STEP_MODULE_LABVIEW_SETTINGS";
            this.Size = new System.Drawing.Size(768, 349);
            this.mInitializingLabVIEWPanel.ResumeLayout(false);
            this.mInitializingLabVIEWPanel.PerformLayout();
            this.mCallTypePanel.ResumeLayout(false);
            this.mCallTypeControlPanel.ResumeLayout(false);
            this.mCallTypeControlPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mCallTypeComboBox)).EndInit();
            this.mCallTypeButtonsPanel.ResumeLayout(false);
            this.mProjectPanel.ResumeLayout(false);
            this.mProjectControlPanel.ResumeLayout(false);
            this.mProjectControlPanel.PerformLayout();
            this.mProjectButtonsPanel.ResumeLayout(false);
            this.mClassPanel.ResumeLayout(false);
            this.mClassControlPanel.ResumeLayout(false);
            this.mClassControlPanel.PerformLayout();
            this.mCallPanel.ResumeLayout(false);
            this.mCallPanelControl.ResumeLayout(false);
            this.mVIControlPanel.ResumeLayout(false);
            this.mVIControlPanel.PerformLayout();
            this.mMemberControlPanel.ResumeLayout(false);
            this.mMemberControlPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mMemberNameComboBox)).EndInit();
            this.mCallButtonsPanel.ResumeLayout(false);
            this.mLVPanel.ResumeLayout(false);
            this.mLVParameterHelpSplitContainer.Panel1.ResumeLayout(false);
            this.mLVParameterHelpSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mLVParameterHelpSplitContainer)).EndInit();
            this.mLVParameterHelpSplitContainer.ResumeLayout(false);
            this.mParameterMappingPanel.ResumeLayout(false);
            this.mPropertyNodePanel.ResumeLayout(false);
            this.mPropertyNodePanel.PerformLayout();
            this.mPropertyNodeButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
