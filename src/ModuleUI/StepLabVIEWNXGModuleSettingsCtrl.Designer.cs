using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

using Newtonsoft.Json;

namespace ModuleUI
{
	public partial class StepLabVIEWNXGModuleSettingsCtrl : StepModuleSettingsCtrlBase, IHelpSupport
	{
        #region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModuleUI.StepLabVIEWNXGModuleSettingsCtrl));
			this.mBLVPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mLabVIEWNXGParameterHelpSplitContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSSplitContainer();
			this.mParametersPropertyPanelControl = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl();
			this.mBLVHelpPaneCtrl = new ModuleUI.BLVHelpPaneControl();
			this.mLVNXGSubPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mProjectAndModulePanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mModulePanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mModuleControlPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mModulePathControlPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mModuleQualifiedNamePathControl = new ModuleUI.BLVPathControl(false);
			this.mQualifiedNamePathControl = new ModuleUI.BLVPathControl(true);
			this.mCallTypePanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mModulePathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mModuleButtonsPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mPropertyNodeCreateDialogButton = new ModuleUI.TSGotoLocationButton();
			this.mDockUndockButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mCreateGVIButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mGVIHelpButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mEditGVIButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mShowFrontPanelButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mProjectPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mProjectPathPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mGllPathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mProjectPathControl = new ModuleUI.PathControlExtended();
			this.mProjectPathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mGllPathControl = new ModuleUI.PathControlExtended();
			this.mProjectButtonPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mGLLSourceCodeButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mCreateProjectButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mAdvancedSettingsButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mReloadModuleButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mEditProjectButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mBuildConfigurationPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mBuildConfigurationComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
			this.mBuildConfigurationLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mBLVErrorProvider = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
			this.mInitializingBLVPanel = new System.Windows.Forms.Panel();
			this.mInitializingBLVLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mBLVPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mLabVIEWNXGParameterHelpSplitContainer)).BeginInit();
			this.mLabVIEWNXGParameterHelpSplitContainer.Panel1.SuspendLayout();
			this.mLabVIEWNXGParameterHelpSplitContainer.Panel2.SuspendLayout();
			this.mLabVIEWNXGParameterHelpSplitContainer.SuspendLayout();
			this.mLVNXGSubPanel.SuspendLayout();
			this.mProjectAndModulePanel.SuspendLayout();
			this.mModulePanel.SuspendLayout();
			this.mModuleControlPanel.SuspendLayout();
			this.mModulePathControlPanel.SuspendLayout();
			this.mCallTypePanel.SuspendLayout();
			this.mModuleButtonsPanel.SuspendLayout();
			this.mProjectPanel.SuspendLayout();
			this.mProjectPathPanel.SuspendLayout();
			this.mProjectButtonPanel.SuspendLayout();
			this.mBuildConfigurationPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mBuildConfigurationComboBox)).BeginInit();
			this.mInitializingBLVPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mBLVPanel
			// 
			this.mBLVPanel.Controls.Add(this.mLabVIEWNXGParameterHelpSplitContainer);
			this.mBLVPanel.Controls.Add(this.mLVNXGSubPanel);
			this.mBLVPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mBLVPanel.Location = new System.Drawing.Point(0, 0);
			this.mBLVPanel.Name = "mBLVPanel";
			this.mBLVPanel.Size = new System.Drawing.Size(752, 349);
			this.mBLVPanel.TabIndex = 0;
			// 
			// mLabVIEWNXGParameterHelpSplitContainer
			// 
			this.mLabVIEWNXGParameterHelpSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mLabVIEWNXGParameterHelpSplitContainer.Location = new System.Drawing.Point(0, 97);
			this.mLabVIEWNXGParameterHelpSplitContainer.Name = "mLabVIEWNXGParameterHelpSplitContainer";
			// 
			// mLabVIEWNXGParameterHelpSplitContainer.Panel1
			// 
			this.mLabVIEWNXGParameterHelpSplitContainer.Panel1.Controls.Add(this.mParametersPropertyPanelControl);
			// 
			// mLabVIEWNXGParameterHelpSplitContainer.Panel2
			// 
			this.mLabVIEWNXGParameterHelpSplitContainer.Panel2.Controls.Add(this.mBLVHelpPaneCtrl);
			this.mLabVIEWNXGParameterHelpSplitContainer.Size = new System.Drawing.Size(752, 252);
			this.mLabVIEWNXGParameterHelpSplitContainer.SplitterDistance = 540;
			this.mLabVIEWNXGParameterHelpSplitContainer.SplitterWidth = 1;
			this.mLabVIEWNXGParameterHelpSplitContainer.TabIndex = 3;
			// 
			// mParametersPropertyPanelControl
			// 
			this.mParametersPropertyPanelControl.AutomaticStateHandling = false;
			this.mParametersPropertyPanelControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mParametersPropertyPanelControl.BackColor = System.Drawing.SystemColors.Window;
			this.mParametersPropertyPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mParametersPropertyPanelControl.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.mParametersPropertyPanelControl.Location = new System.Drawing.Point(0, 0);
			this.mParametersPropertyPanelControl.Name = "mParametersPropertyPanelControl";
			this.mParametersPropertyPanelControl.ScrollPosition = new System.Drawing.Point(0, 0);
			this.mParametersPropertyPanelControl.Size = new System.Drawing.Size(540, 252);
			this.mParametersPropertyPanelControl.TabIndex = 7;
			this.mParametersPropertyPanelControl.Tag = "";
			this.mParametersPropertyPanelControl.SelectedRowChanged += new DragonNet.SelectionChangeEventHandler(this.mParametersPropertyPanelControl_SelectedRowChanged);
			// 
			// mBLVHelpPaneCtrl
			// 
			this.mBLVHelpPaneCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mBLVHelpPaneCtrl.LoadingGVIInformation = false;
			this.mBLVHelpPaneCtrl.Location = new System.Drawing.Point(0, 0);
			this.mBLVHelpPaneCtrl.MinimumSize = new System.Drawing.Size(155, 0);
			this.mBLVHelpPaneCtrl.Name = "mBLVHelpPaneCtrl";
			this.mBLVHelpPaneCtrl.Size = new System.Drawing.Size(211, 252);
			this.mBLVHelpPaneCtrl.TabIndex = 0;
			// 
			// mLVNXGSubPanel
			// 
			this.mLVNXGSubPanel.Controls.Add(this.mProjectAndModulePanel);
			this.mLVNXGSubPanel.Controls.Add(this.mBuildConfigurationPanel);
			this.mLVNXGSubPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.mLVNXGSubPanel.Location = new System.Drawing.Point(0, 0);
			this.mLVNXGSubPanel.Name = "mLVNXGSubPanel";
			this.mLVNXGSubPanel.Size = new System.Drawing.Size(752, 97);
			this.mLVNXGSubPanel.TabIndex = 2;
			// 
			// mProjectAndModulePanel
			// 
			this.mProjectAndModulePanel.Controls.Add(this.mModulePanel);
			this.mProjectAndModulePanel.Controls.Add(this.mProjectPanel);
			this.mProjectAndModulePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mProjectAndModulePanel.Location = new System.Drawing.Point(0, 0);
			this.mProjectAndModulePanel.Name = "mProjectAndModulePanel";
			this.mProjectAndModulePanel.Size = new System.Drawing.Size(561, 97);
			this.mProjectAndModulePanel.TabIndex = 3;
			// 
			// mModulePanel
			// 
			this.mModulePanel.Controls.Add(this.mModuleControlPanel);
			this.mModulePanel.Controls.Add(this.mModuleButtonsPanel);
			this.mModulePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.mModulePanel.Location = new System.Drawing.Point(0, 46);
			this.mModulePanel.Name = "mModulePanel";
			this.mModulePanel.Size = new System.Drawing.Size(561, 49);
			this.mModulePanel.TabIndex = 1;
			// 
			// mModuleControlPanel
			// 
			this.mModuleControlPanel.Controls.Add(this.mModulePathControlPanel);
			this.mModuleControlPanel.Controls.Add(this.mCallTypePanel);
			this.mModuleControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mModuleControlPanel.Location = new System.Drawing.Point(0, 0);
			this.mModuleControlPanel.Name = "mModuleControlPanel";
			this.mModuleControlPanel.Size = new System.Drawing.Size(381, 49);
			this.mModuleControlPanel.TabIndex = 0;
			// 
			// mModulePathControlPanel
			// 
			this.mModulePathControlPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mModulePathControlPanel.BackColor = System.Drawing.Color.Transparent;
			this.mModulePathControlPanel.Controls.Add(this.mModuleQualifiedNamePathControl);
			this.mModulePathControlPanel.Controls.Add(this.mQualifiedNamePathControl);
			this.mModulePathControlPanel.Location = new System.Drawing.Point(106, 0);
			this.mModulePathControlPanel.Name = "mModulePathControlPanel";
			this.mModulePathControlPanel.Size = new System.Drawing.Size(275, 46);
			this.mModulePathControlPanel.TabIndex = 1;
			// 
			// mModuleQualifiedNamePathControl
			// 
			this.mModuleQualifiedNamePathControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mModuleQualifiedNamePathControl.BackColor = System.Drawing.Color.Transparent;
			this.mModuleQualifiedNamePathControl.CheckExtension = true;
			this.mModuleQualifiedNamePathControl.CommandDescription = "CHANGE_MODULE_QUALIFIED_NAME";
			this.mModuleQualifiedNamePathControl.EnableErrorProvider = true;
			this.mModuleQualifiedNamePathControl.Location = new System.Drawing.Point(0, 3);
			this.mModuleQualifiedNamePathControl.Margin = new System.Windows.Forms.Padding(4, 5, 1, 5);
			this.mModuleQualifiedNamePathControl.MRULookupString = "_GVIAdp_GVIMRUList";
			this.mModuleQualifiedNamePathControl.Name = "mModuleQualifiedNamePathControl";
			this.mModuleQualifiedNamePathControl.RelativePath = "";
			this.mModuleQualifiedNamePathControl.Size = new System.Drawing.Size(249, 46);
			this.mModuleQualifiedNamePathControl.StepLabVIEWNXGModuleSettingsControl = null;
			this.mModuleQualifiedNamePathControl.TabIndex = 0;
			this.mModuleQualifiedNamePathControl.UseAbsolutePath = false;
			this.mModuleQualifiedNamePathControl.UseProcessModelMRUList = false;
			this.mModuleQualifiedNamePathControl.CommittedValue += new System.EventHandler(this.mModulePathControl_CommittedValue);
			this.mModuleQualifiedNamePathControl.AbsolutePathChanged += new NationalInstruments.TestStand.SeqEdit.Support.PathControl.AbsolutePathChangedDelegate(this.mModulePathControl_AbsolutePathChanged);
			// 
			// mQualifiedNamePathControl
			// 
			this.mQualifiedNamePathControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mQualifiedNamePathControl.BackColor = System.Drawing.Color.Transparent;
			this.mQualifiedNamePathControl.CheckExtension = true;
			this.mQualifiedNamePathControl.CommandDescription = "CHANGE_QUALIFIED_NAME";
			this.mQualifiedNamePathControl.EnableErrorProvider = true;
			this.mQualifiedNamePathControl.Location = new System.Drawing.Point(0, 3);
			this.mQualifiedNamePathControl.Margin = new System.Windows.Forms.Padding(4, 5, 1, 5);
			this.mQualifiedNamePathControl.MRULookupString = "_GVIAdp_GVIMRUList";
			this.mQualifiedNamePathControl.Name = "mQualifiedNamePathControl";
			this.mQualifiedNamePathControl.RelativePath = "";
			this.mQualifiedNamePathControl.Size = new System.Drawing.Size(249, 46);
			this.mQualifiedNamePathControl.StepLabVIEWNXGModuleSettingsControl = null;
			this.mQualifiedNamePathControl.TabIndex = 0;
			this.mQualifiedNamePathControl.UseAbsolutePath = false;
			this.mQualifiedNamePathControl.UseProcessModelMRUList = false;
			this.mQualifiedNamePathControl.CommittedValue += new System.EventHandler(this.mModulePathControl_CommittedValue);
			this.mQualifiedNamePathControl.AbsolutePathChanged += new NationalInstruments.TestStand.SeqEdit.Support.PathControl.AbsolutePathChangedDelegate(this.mModulePathControl_AbsolutePathChanged);
			// 
			// mCallTypePanel
			// 
			this.mCallTypePanel.Controls.Add(this.mModulePathLabel);
			this.mCallTypePanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.mCallTypePanel.Location = new System.Drawing.Point(0, 0);
			this.mCallTypePanel.Name = "mCallTypePanel";
			this.mCallTypePanel.Size = new System.Drawing.Size(103, 49);
			this.mCallTypePanel.TabIndex = 0;
			// 
			// mModulePathLabel
			// 
			this.mModulePathLabel.Location = new System.Drawing.Point(0, 6);
			this.mModulePathLabel.Name = "mModulePathLabel";
			this.mModulePathLabel.Size = new System.Drawing.Size(88, 13);
			this.mModulePathLabel.TabIndex = 0;
			this.mModulePathLabel.Text = "MODULE_PATH";
			// 
			// mModuleButtonsPanel
			// 
			this.mModuleButtonsPanel.Controls.Add(this.mPropertyNodeCreateDialogButton);
			this.mModuleButtonsPanel.Controls.Add(this.mDockUndockButton);
			this.mModuleButtonsPanel.Controls.Add(this.mCreateGVIButton);
			this.mModuleButtonsPanel.Controls.Add(this.mGVIHelpButton);
			this.mModuleButtonsPanel.Controls.Add(this.mEditGVIButton);
			this.mModuleButtonsPanel.Controls.Add(this.mShowFrontPanelButton);
			this.mModuleButtonsPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.mModuleButtonsPanel.Location = new System.Drawing.Point(381, 0);
			this.mModuleButtonsPanel.Name = "mModuleButtonsPanel";
			this.mModuleButtonsPanel.Size = new System.Drawing.Size(180, 49);
			this.mModuleButtonsPanel.TabIndex = 1;
			// 
			// mPropertyNodeCreateDialogButton
			// 
			this.mPropertyNodeCreateDialogButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mPropertyNodeCreateDialogButton.CommandDescription = "PROPERTY_NODE_CREATE_BUTTON_DESCRIPTION";
			this.mPropertyNodeCreateDialogButton.Location = new System.Drawing.Point(96, 3);
			this.mPropertyNodeCreateDialogButton.Name = "mPropertyNodeCreateDialogButton";
			this.mPropertyNodeCreateDialogButton.Size = new System.Drawing.Size(24, 24);
			this.mPropertyNodeCreateDialogButton.TabIndex = 4;
			this.mPropertyNodeCreateDialogButton.Text = "C";
			this.mPropertyNodeCreateDialogButton.ToolTipText = "PROPERTY_NODE_CREATE_BUTTON_TOOLTIP";
			this.mPropertyNodeCreateDialogButton.UseVisualStyleBackColor = true;
			this.mPropertyNodeCreateDialogButton.Click += new System.EventHandler(this.mPropertyNodeCreateDialogButton_Click);
			// 
			// mDockUndockButton
			// 
			this.mDockUndockButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mDockUndockButton.FlatAppearance.BorderSize = 0;
			this.mDockUndockButton.ImageIndex = 5;
			this.mDockUndockButton.Location = new System.Drawing.Point(121, 3);
			this.mDockUndockButton.Name = "mDockUndockButton";
			this.mDockUndockButton.Size = new System.Drawing.Size(24, 24);
			this.mDockUndockButton.TabIndex = 5;
			this.mDockUndockButton.Text = "D";
			this.mDockUndockButton.ToolTipText = "UNDOCK";
			this.mDockUndockButton.UseVisualStyleBackColor = true;
			this.mDockUndockButton.Click += new System.EventHandler(this.mDockUndockLVHelpWinButton_Click);
			// 
			// mCreateGVIButton
			// 
			this.mCreateGVIButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mCreateGVIButton.CommandDescription = "EDIT_LVNXGVI";
			this.mCreateGVIButton.Location = new System.Drawing.Point(0, 3);
			this.mCreateGVIButton.Name = "mCreateGVIButton";
			this.mCreateGVIButton.Size = new System.Drawing.Size(24, 24);
			this.mCreateGVIButton.TabIndex = 0;
			this.mCreateGVIButton.Text = "C";
			this.mCreateGVIButton.ToolTipText = "EDIT_LVNXGVI";
			this.mCreateGVIButton.UseVisualStyleBackColor = true;
			this.mCreateGVIButton.Click += new System.EventHandler(this.mCreateGVIButton_Click);
			// 
			// mGVIHelpButton
			// 
			this.mGVIHelpButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mGVIHelpButton.CommandDescription = "SHOW_LVNXGVI_HELP";
			this.mGVIHelpButton.Location = new System.Drawing.Point(72, 3);
			this.mGVIHelpButton.Name = "mGVIHelpButton";
			this.mGVIHelpButton.Size = new System.Drawing.Size(24, 24);
			this.mGVIHelpButton.TabIndex = 3;
			this.mGVIHelpButton.Text = "H";
			this.mGVIHelpButton.ToolTipText = "SHOW_LVNXGVI_HELP";
			this.mGVIHelpButton.UseVisualStyleBackColor = true;
			this.mGVIHelpButton.Click += new System.EventHandler(this.mGVIHelpButton_Click);
			// 
			// mEditGVIButton
			// 
			this.mEditGVIButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mEditGVIButton.CommandDescription = "EDIT_LVNXGVI";
			this.mEditGVIButton.Location = new System.Drawing.Point(24, 3);
			this.mEditGVIButton.Name = "mEditGVIButton";
			this.mEditGVIButton.Size = new System.Drawing.Size(24, 24);
			this.mEditGVIButton.TabIndex = 1;
			this.mEditGVIButton.Text = "E";
			this.mEditGVIButton.ToolTipText = "EDIT_LVNXGVI";
			this.mEditGVIButton.UseVisualStyleBackColor = true;
			this.mEditGVIButton.Click += new System.EventHandler(this.mEditGVIButton_Click);
			// 
			// mShowFrontPanelButton
			// 
			this.mShowFrontPanelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mShowFrontPanelButton.CommandDescription = "CHANGE_SHOW_FRONT_PANEL";
			this.mShowFrontPanelButton.Location = new System.Drawing.Point(48, 3);
			this.mShowFrontPanelButton.Name = "mShowFrontPanelButton";
			this.mShowFrontPanelButton.Size = new System.Drawing.Size(24, 24);
			this.mShowFrontPanelButton.TabIndex = 2;
			this.mShowFrontPanelButton.Text = "F";
			this.mShowFrontPanelButton.ToolTipText = "SHOW_FRONT_PANEL_OFF";
			this.mShowFrontPanelButton.UseVisualStyleBackColor = true;
			this.mShowFrontPanelButton.Click += new System.EventHandler(this.mShowFrontPanelButton_Click);
			// 
			// mProjectPanel
			// 
			this.mProjectPanel.Controls.Add(this.mProjectPathPanel);
			this.mProjectPanel.Controls.Add(this.mProjectButtonPanel);
			this.mProjectPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.mProjectPanel.Location = new System.Drawing.Point(0, 0);
			this.mProjectPanel.Name = "mProjectPanel";
			this.mProjectPanel.Size = new System.Drawing.Size(561, 46);
			this.mProjectPanel.TabIndex = 0;
			// 
			// mProjectPathPanel
			// 
			this.mProjectPathPanel.Controls.Add(this.mGllPathLabel);
			this.mProjectPathPanel.Controls.Add(this.mProjectPathControl);
			this.mProjectPathPanel.Controls.Add(this.mProjectPathLabel);
			this.mProjectPathPanel.Controls.Add(this.mGllPathControl);
			this.mProjectPathPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mProjectPathPanel.Location = new System.Drawing.Point(0, 0);
			this.mProjectPathPanel.Name = "mProjectPathPanel";
			this.mProjectPathPanel.Size = new System.Drawing.Size(381, 46);
			this.mProjectPathPanel.TabIndex = 0;
			// 
			// mGllPathLabel
			// 
			this.mGllPathLabel.Location = new System.Drawing.Point(0, 6);
			this.mGllPathLabel.Name = "mGllPathLabel";
			this.mGllPathLabel.Size = new System.Drawing.Size(62, 13);
			this.mGllPathLabel.TabIndex = 3;
			this.mGllPathLabel.Text = "GLL_PATH";
			// 
			// mProjectPathControl
			// 
			this.mProjectPathControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mProjectPathControl.BackColor = System.Drawing.Color.Transparent;
			this.mProjectPathControl.CheckExtension = true;
			this.mProjectPathControl.CommandDescription = "CHANGE_MODULE_PROJECT_PATH";
			this.mProjectPathControl.EnableErrorProvider = true;
			this.mProjectPathControl.HighlightNonDefaultValues = false;
			this.mProjectPathControl.Location = new System.Drawing.Point(106, 3);
			this.mProjectPathControl.MRULookupString = "_GVIAdp_ProjectMRUList";
			this.mProjectPathControl.Name = "mProjectPathControl";
			this.mProjectPathControl.RelativePath = "";
			this.mProjectPathControl.Size = new System.Drawing.Size(248, 43);
			this.mProjectPathControl.TabIndex = 1;
			this.mProjectPathControl.UseAbsolutePath = false;
			this.mProjectPathControl.UseProcessModelMRUList = false;
			this.mProjectPathControl.CommittedValue += new System.EventHandler(this.mProjectPathControl_CommittedValue);
			this.mProjectPathControl.AbsolutePathChanged += new NationalInstruments.TestStand.SeqEdit.Support.PathControl.AbsolutePathChangedDelegate(this.mProjectPathControl_AbsolutePathChanged);
			// 
			// mProjectPathLabel
			// 
			this.mProjectPathLabel.Location = new System.Drawing.Point(0, 6);
			this.mProjectPathLabel.Name = "mProjectPathLabel";
			this.mProjectPathLabel.Size = new System.Drawing.Size(91, 13);
			this.mProjectPathLabel.TabIndex = 0;
			this.mProjectPathLabel.Text = "PROJECT_PATH";
			// 
			// mGllPathControl
			// 
			this.mGllPathControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mGllPathControl.BackColor = System.Drawing.Color.Transparent;
			this.mGllPathControl.CheckExtension = true;
			this.mGllPathControl.CommandDescription = "CHANGE_MODULE_GLL_PATH";
			this.mGllPathControl.EnableErrorProvider = true;
			this.mGllPathControl.HighlightNonDefaultValues = false;
			this.mGllPathControl.Location = new System.Drawing.Point(106, 3);
			this.mGllPathControl.MRULookupString = "_GVIAdp_GLLMRUList";
			this.mGllPathControl.Name = "mGllPathControl";
			this.mGllPathControl.RelativePath = "";
			this.mGllPathControl.Size = new System.Drawing.Size(248, 43);
			this.mGllPathControl.TabIndex = 2;
			this.mGllPathControl.UseAbsolutePath = false;
			this.mGllPathControl.UseProcessModelMRUList = false;
			this.mGllPathControl.CommittedValue += new System.EventHandler(this.mGllPathControl_CommittedValue);
			this.mGllPathControl.AbsolutePathChanged += new NationalInstruments.TestStand.SeqEdit.Support.PathControl.AbsolutePathChangedDelegate(this.mGllPathControl_AbsolutePathChanged);
			// 
			// mProjectButtonPanel
			// 
			this.mProjectButtonPanel.Controls.Add(this.mGLLSourceCodeButton);
			this.mProjectButtonPanel.Controls.Add(this.mCreateProjectButton);
			this.mProjectButtonPanel.Controls.Add(this.mAdvancedSettingsButton);
			this.mProjectButtonPanel.Controls.Add(this.mReloadModuleButton);
			this.mProjectButtonPanel.Controls.Add(this.mEditProjectButton);
			this.mProjectButtonPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.mProjectButtonPanel.Location = new System.Drawing.Point(381, 0);
			this.mProjectButtonPanel.Name = "mProjectButtonPanel";
			this.mProjectButtonPanel.Size = new System.Drawing.Size(180, 46);
			this.mProjectButtonPanel.TabIndex = 1;
			// 
			// mGLLSourceCodeButton
			// 
			this.mGLLSourceCodeButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mGLLSourceCodeButton.CommandDescription = "CHANGE_RELOAD_PROTOTYPE";
			this.mGLLSourceCodeButton.FlatAppearance.BorderSize = 0;
			this.mGLLSourceCodeButton.ImageIndex = 2;
			this.mGLLSourceCodeButton.Location = new System.Drawing.Point(48, 2);
			this.mGLLSourceCodeButton.Name = "mGLLSourceCodeButton";
			this.mGLLSourceCodeButton.Size = new System.Drawing.Size(24, 24);
			this.mGLLSourceCodeButton.TabIndex = 2;
			this.mGLLSourceCodeButton.Text = "S";
			this.mGLLSourceCodeButton.ToolTipText = "CHANGE_RELOAD_PROTOTYPE";
			this.mGLLSourceCodeButton.UseVisualStyleBackColor = true;
			this.mGLLSourceCodeButton.Click += new System.EventHandler(this.mGLLSourceCodeButton_Click);
			// 
			// mCreateProjectButton
			// 
			this.mCreateProjectButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mCreateProjectButton.CommandDescription = "EDIT_PROJECT";
			this.mCreateProjectButton.Location = new System.Drawing.Point(0, 2);
			this.mCreateProjectButton.Name = "mCreateProjectButton";
			this.mCreateProjectButton.Size = new System.Drawing.Size(24, 24);
			this.mCreateProjectButton.TabIndex = 0;
			this.mCreateProjectButton.Text = "C";
			this.mCreateProjectButton.ToolTipText = "EDIT_PROJECT";
			this.mCreateProjectButton.UseVisualStyleBackColor = true;
			this.mCreateProjectButton.Click += new System.EventHandler(this.mCreateProjectButton_Click);
			// 
			// mAdvancedSettingsButton
			// 
			this.mAdvancedSettingsButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mAdvancedSettingsButton.CommandDescription = "ADVANCED_SETTINGS";
			this.mAdvancedSettingsButton.FlatAppearance.BorderSize = 0;
			this.mAdvancedSettingsButton.ImageIndex = 4;
			this.mAdvancedSettingsButton.Location = new System.Drawing.Point(95, 2);
			this.mAdvancedSettingsButton.Name = "mAdvancedSettingsButton";
			this.mAdvancedSettingsButton.Size = new System.Drawing.Size(24, 24);
			this.mAdvancedSettingsButton.TabIndex = 3;
			this.mAdvancedSettingsButton.Text = "S";
			this.mAdvancedSettingsButton.ToolTipText = "ADVANCED_SETTINGS_TOOLTIP";
			this.mAdvancedSettingsButton.UseVisualStyleBackColor = true;
			this.mAdvancedSettingsButton.Click += new System.EventHandler(this.mAdvancedSettingsButton_Click);
			// 
			// mReloadModuleButton
			// 
			this.mReloadModuleButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mReloadModuleButton.CommandDescription = "CHANGE_RELOAD_PROTOTYPE";
			this.mReloadModuleButton.FlatAppearance.BorderSize = 0;
			this.mReloadModuleButton.ImageIndex = 2;
			this.mReloadModuleButton.Location = new System.Drawing.Point(119, 2);
			this.mReloadModuleButton.Name = "mReloadModuleButton";
			this.mReloadModuleButton.Size = new System.Drawing.Size(24, 24);
			this.mReloadModuleButton.TabIndex = 4;
			this.mReloadModuleButton.Text = "R";
			this.mReloadModuleButton.ToolTipText = "CHANGE_RELOAD_PROTOTYPE";
			this.mReloadModuleButton.UseVisualStyleBackColor = true;
			this.mReloadModuleButton.Click += new System.EventHandler(this.mReloadModuleButton_Click);
			// 
			// mEditProjectButton
			// 
			this.mEditProjectButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mEditProjectButton.CommandDescription = "EDIT_PROJECT";
			this.mEditProjectButton.Location = new System.Drawing.Point(24, 2);
			this.mEditProjectButton.Name = "mEditProjectButton";
			this.mEditProjectButton.Size = new System.Drawing.Size(24, 24);
			this.mEditProjectButton.TabIndex = 1;
			this.mEditProjectButton.Text = "E";
			this.mEditProjectButton.ToolTipText = "EDIT_PROJECT";
			this.mEditProjectButton.UseVisualStyleBackColor = true;
			this.mEditProjectButton.Click += new System.EventHandler(this.mEditProjectButton_Click);
			// 
			// mBuildConfigurationPanel
			// 
			this.mBuildConfigurationPanel.Controls.Add(this.mBuildConfigurationComboBox);
			this.mBuildConfigurationPanel.Controls.Add(this.mBuildConfigurationLabel);
			this.mBuildConfigurationPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this.mBuildConfigurationPanel.Location = new System.Drawing.Point(561, 0);
			this.mBuildConfigurationPanel.Name = "mBuildConfigurationPanel";
			this.mBuildConfigurationPanel.Size = new System.Drawing.Size(191, 97);
			this.mBuildConfigurationPanel.TabIndex = 0;
			this.mBuildConfigurationPanel.Visible = false;
			// 
			// mBuildConfigurationComboBox
			// 
			this.mBuildConfigurationComboBox.CommandDescription = "CHANGE_MODULE_BUILD_CONFIGURATION";
			this.mBuildConfigurationComboBox.HighlightNonDefaultValues = false;
			this.mBuildConfigurationComboBox.Location = new System.Drawing.Point(105, 3);
			this.mBuildConfigurationComboBox.Name = "mBuildConfigurationComboBox";
			this.mBuildConfigurationComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mBuildConfigurationComboBox.OcxState")));
			this.mBuildConfigurationComboBox.Size = new System.Drawing.Size(117, 19);
			this.mBuildConfigurationComboBox.TabIndex = 1;
			this.mBuildConfigurationComboBox.Visible = false;
			// 
			// mBuildConfigurationLabel
			// 
			this.mBuildConfigurationLabel.Location = new System.Drawing.Point(3, 6);
			this.mBuildConfigurationLabel.Name = "mBuildConfigurationLabel";
			this.mBuildConfigurationLabel.Size = new System.Drawing.Size(85, 13);
			this.mBuildConfigurationLabel.TabIndex = 0;
			this.mBuildConfigurationLabel.Text = "BUILD_CONFIG";
			this.mBuildConfigurationLabel.Visible = false;
			// 
			// mBLVErrorProvider
			// 
			this.mBLVErrorProvider.BlinkingRate = 250;
			this.mBLVErrorProvider.CommandDescription = "CHANGE_RELOAD_PROTOTYPE";
			this.mBLVErrorProvider.ControlName = "mBLVErrorProvider";
			this.mBLVErrorProvider.Press += new System.EventHandler(this.mBLVErrorProvider_Press);
			// 
			// mInitializingBLVPanel
			// 
			this.mInitializingBLVPanel.Controls.Add(this.mInitializingBLVLabel);
			this.mInitializingBLVPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mInitializingBLVPanel.Location = new System.Drawing.Point(0, 0);
			this.mInitializingBLVPanel.Name = "mInitializingBLVPanel";
			this.mInitializingBLVPanel.Size = new System.Drawing.Size(752, 349);
			this.mInitializingBLVPanel.TabIndex = 0;
			// 
			// mInitializingBLVLabel
			// 
			this.mInitializingBLVLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.mInitializingBLVLabel.Location = new System.Drawing.Point(298, 168);
			this.mInitializingBLVLabel.Name = "mInitializingBLVLabel";
			this.mInitializingBLVLabel.Size = new System.Drawing.Size(230, 13);
			this.mInitializingBLVLabel.TabIndex = 0;
			this.mInitializingBLVLabel.Text = "INITIALIZING_LVNXG_ADAPTER_MESSAGE";
			// 
			// StepLabVIEWNXGModuleSettingsCtrl
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.AutoScrollMinSize = new System.Drawing.Size(752, 230);
			this.Controls.Add(this.mBLVPanel);
			this.Controls.Add(this.mInitializingBLVPanel);
			this.Name = "StepLabVIEWNXGModuleSettingsCtrl";
			this.ResourceStringCategory = "STEP_MODULE_LVNXG_SETTINGS";
			this.Size = new System.Drawing.Size(752, 349);
			this.mBLVPanel.ResumeLayout(false);
			this.mLabVIEWNXGParameterHelpSplitContainer.Panel1.ResumeLayout(false);
			this.mLabVIEWNXGParameterHelpSplitContainer.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.mLabVIEWNXGParameterHelpSplitContainer)).EndInit();
			this.mLabVIEWNXGParameterHelpSplitContainer.ResumeLayout(false);
			this.mLVNXGSubPanel.ResumeLayout(false);
			this.mProjectAndModulePanel.ResumeLayout(false);
			this.mModulePanel.ResumeLayout(false);
			this.mModuleControlPanel.ResumeLayout(false);
			this.mModulePathControlPanel.ResumeLayout(false);
			this.mCallTypePanel.ResumeLayout(false);
			this.mCallTypePanel.PerformLayout();
			this.mModuleButtonsPanel.ResumeLayout(false);
			this.mProjectPanel.ResumeLayout(false);
			this.mProjectPathPanel.ResumeLayout(false);
			this.mProjectPathPanel.PerformLayout();
			this.mProjectButtonPanel.ResumeLayout(false);
			this.mBuildConfigurationPanel.ResumeLayout(false);
			this.mBuildConfigurationPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mBuildConfigurationComboBox)).EndInit();
			this.mInitializingBLVPanel.ResumeLayout(false);
			this.mInitializingBLVPanel.PerformLayout();
			this.ResumeLayout(false);

		}
        #endregion
    }
}
