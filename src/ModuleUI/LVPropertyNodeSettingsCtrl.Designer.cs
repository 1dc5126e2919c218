namespace ModuleUI
{
    public partial class LVPropertyNodeSettingsCtrl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            NationalInstruments.TestStand.SeqEdit.Support.TSPanel mTopControlPanel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( LVPropertyNodeSettingsCtrl ));
            this.mProjectControlPanel = new  NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mEditProjectButton = new  NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mCreateProjectButton = new  NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mProjectPathControl = new  NationalInstruments.TestStand.SeqEdit.Support.PathControl();
            this.mNodeLibraryControl = new  NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mProjectPathLabel = new  NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mNodeTypeLabel = new  NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mProjectOptionalLabel = new  NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mNXGPropertyNodeComponentPanel = new  NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mPropertyNodeVIQualifiedNameTextBox = new  NationalInstruments.TestStand.SeqEdit.Support.TSTextBox();
            this.mPropertyNodeVIQualifiedNameTextBoxContainer = new  NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer();
            this.mSelectNewGVIButton = new  NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mSelectNewGVILabel = new  NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mClassControlPanel = new  NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mEditLVClassButton = new  NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mClassPathLabel = new  NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mClassPathControl = new  LabViewClassPathControl();
            this.mUseDataValueReferenceControl = new  NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mReferenceNodeControlPanel = new  NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mPropertyNodeClassLabel = new  NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mNodeClassControl = new  NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mPropertyListPanel = new  NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mAddNextPropertyButton = new  NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mSelectedPropertyDisplay = new  DragonNet.WndPropertyPanel();
            this.mMovePropertyDownButton = new  NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mMovePropertyUpButton = new  NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mDeselectPropertyButton = new  NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mSelectPropertyButton = new  NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mIgnoreInternalErrorsControl = new  NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mSelectedPropertiesLabel = new  NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mAvailablePropertiesList = new  System.Windows.Forms.ListBox();
            this.mPropertySearchField = new  NationalInstruments.TestStand.SeqEdit.Support.TSTextBox();
            this.mPropertySearchFieldContainer = new  NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer();
            this.mAvailablePropertiesLabel = new  NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mDescriptionPanel = new  NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mPropertyDescriptionText = new  System.Windows.Forms.RichTextBox();
            this.mLabVIEWHelpButton = new  NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mPropertyDescriptionNameLabel = new  NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mErrorProvider = new  NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider( this.components );
            mTopControlPanel = new  NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            mTopControlPanel.SuspendLayout();
            this.mProjectControlPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mNodeLibraryControl)).BeginInit();
            this.mNXGPropertyNodeComponentPanel.SuspendLayout();
            this.mClassControlPanel.SuspendLayout();
            this.mReferenceNodeControlPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mNodeClassControl)).BeginInit();
            this.mPropertyListPanel.SuspendLayout();
            this.mDescriptionPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mTopControlPanel
            // 
            mTopControlPanel.AutoSize = true;
            mTopControlPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            mTopControlPanel.Controls.Add(this.mProjectControlPanel);
            mTopControlPanel.Controls.Add(this.mNXGPropertyNodeComponentPanel);
            mTopControlPanel.Controls.Add(this.mClassControlPanel);
            mTopControlPanel.Controls.Add(this.mReferenceNodeControlPanel);
            mTopControlPanel.Dock = System.Windows.Forms.DockStyle.Top;
            mTopControlPanel.Location = new System.Drawing.Point(0, 0);
            mTopControlPanel.Name = "mTopControlPanel";
            mTopControlPanel.Size = new System.Drawing.Size(684, 198);
            mTopControlPanel.TabIndex = 1;
            // 
            // mProjectControlPanel
            // 
            this.mProjectControlPanel.Controls.Add(this.mEditProjectButton);
            this.mProjectControlPanel.Controls.Add(this.mCreateProjectButton);
            this.mProjectControlPanel.Controls.Add(this.mProjectPathControl);
            this.mProjectControlPanel.Controls.Add(this.mNodeLibraryControl);
            this.mProjectControlPanel.Controls.Add(this.mProjectPathLabel);
            this.mProjectControlPanel.Controls.Add(this.mNodeTypeLabel);
            this.mProjectControlPanel.Controls.Add(this.mProjectOptionalLabel);
            this.mProjectControlPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mProjectControlPanel.Location = new System.Drawing.Point(0, 0);
            this.mProjectControlPanel.Name = "mProjectControlPanel";
            this.mProjectControlPanel.Size = new System.Drawing.Size(684, 76);
            this.mProjectControlPanel.TabIndex = 1;
            // 
            // mEditProjectButton
            // 
            this.mEditProjectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mEditProjectButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mEditProjectButton.CommandDescription = "EDIT_PROJECT";
            this.mEditProjectButton.Location = new System.Drawing.Point(655, 5);
            this.mEditProjectButton.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
            this.mEditProjectButton.Name = "mEditProjectButton";
            this.mEditProjectButton.Size = new System.Drawing.Size(24, 24);
            this.mEditProjectButton.TabIndex = 5;
            this.mEditProjectButton.Text = "E";
            this.mEditProjectButton.ToolTipText = "EDIT_PROJECT";
            this.mEditProjectButton.UseVisualStyleBackColor = true;
            this.mEditProjectButton.Click += new System.EventHandler( this.mEditProjectButton_Click );
            // 
            // mCreateProjectButton
            // 
            this.mCreateProjectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mCreateProjectButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.mCreateProjectButton.CommandDescription = "CREATE_PROJECT";
            this.mCreateProjectButton.Location = new System.Drawing.Point(631, 5);
            this.mCreateProjectButton.Name = "mCreateProjectButton";
            this.mCreateProjectButton.Size = new System.Drawing.Size(24, 24);
            this.mCreateProjectButton.TabIndex = 4;
            this.mCreateProjectButton.Text = "C";
            this.mCreateProjectButton.ToolTipText = "CREATE_PROJECT";
            this.mCreateProjectButton.UseVisualStyleBackColor = true;
            this.mCreateProjectButton.Click += new System.EventHandler( this.mCreateProjectButton_Click );
            // 
            // mProjectPathControl
            // 
            this.mProjectPathControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mProjectPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mProjectPathControl.EnableErrorProvider = true;
            this.mProjectPathControl.HighlightNonDefaultValues = false;
            this.mProjectPathControl.Location = new System.Drawing.Point(148, 6);
            this.mProjectPathControl.MRULookupString = "_FlexGAdp_ProjectMRUList";
            this.mProjectPathControl.Name = "mProjectPathControl";
            this.mProjectPathControl.RelativePath = "";
            this.mProjectPathControl.Size = new System.Drawing.Size(483, 43);
            this.mProjectPathControl.TabIndex = 3;
            this.mProjectPathControl.UseAbsolutePath = false;
            this.mProjectPathControl.UseProcessModelMRUList = false;
            this.mProjectPathControl.CommittedValue += new System.EventHandler( this.mProjectPathControl_CommittedValue );
            this.mProjectPathControl.AbsolutePathChanged += new NationalInstruments.TestStand.SeqEdit.Support.PathControl.AbsolutePathChangedDelegate( this.mProjectPathControl_AbsolutePathChanged );
            // 
            // mNodeLibraryControl
            // 
            this.mNodeLibraryControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mNodeLibraryControl.Location = new System.Drawing.Point(148, 55);
            this.mNodeLibraryControl.Name = "mNodeLibraryControl";
            this.mNodeLibraryControl.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject( "mNodeLibraryControl.OcxState" )));
            this.mNodeLibraryControl.Size = new System.Drawing.Size(456, 19);
            this.mNodeLibraryControl.TabIndex = 6;
            this.mNodeLibraryControl.Changed += new  NationalInstruments.TestStand.Interop.Controls.Ax._TSComboBoxEvents_ChangedEventHandler( this.mNodeLibraryControl_Changed );
            // 
            // mProjectPathLabel
            // 
            this.mProjectPathLabel.Location = new System.Drawing.Point(3, 11);
            this.mProjectPathLabel.Name = "mProjectPathLabel";
            this.mProjectPathLabel.Size = new System.Drawing.Size(91, 13);
            this.mProjectPathLabel.TabIndex = 2;
            this.mProjectPathLabel.Text = "PROJECT_PATH";
            // 
            // mNodeTypeLabel
            // 
            this.mNodeTypeLabel.Location = new System.Drawing.Point(3, 58);
            this.mNodeTypeLabel.Name = "mNodeTypeLabel";
            this.mNodeTypeLabel.Size = new System.Drawing.Size(103, 13);
            this.mNodeTypeLabel.TabIndex = 4;
            this.mNodeTypeLabel.Text = "PROPERTY_NODE";
            // 
            // mProjectOptionalLabel
            // 
            this.mProjectOptionalLabel.Location = new System.Drawing.Point(3, 24);
            this.mProjectOptionalLabel.Name = "mProjectOptionalLabel";
            this.mProjectOptionalLabel.Size = new System.Drawing.Size(61, 13);
            this.mProjectOptionalLabel.TabIndex = 0;
            this.mProjectOptionalLabel.Text = "OPTIONAL";
            // 
            // mNXGPropertyNodeComponentPanel
            // 
            this.mNXGPropertyNodeComponentPanel.Controls.Add(this.mPropertyNodeVIQualifiedNameTextBoxContainer);
            this.mNXGPropertyNodeComponentPanel.Controls.Add(this.mSelectNewGVIButton);
            this.mNXGPropertyNodeComponentPanel.Controls.Add(this.mSelectNewGVILabel);
            this.mNXGPropertyNodeComponentPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mNXGPropertyNodeComponentPanel.Location = new System.Drawing.Point(0, 76);
            this.mNXGPropertyNodeComponentPanel.Name = "mNXGPropertyNodeComponentPanel";
            this.mNXGPropertyNodeComponentPanel.Size = new System.Drawing.Size(684, 30);
            this.mNXGPropertyNodeComponentPanel.TabIndex = 11;
            // 
            // mPropertyNodeVIQualifiedNameTextBox
            // 
            this.mPropertyNodeVIQualifiedNameTextBox.DisplayString = "";
            this.mPropertyNodeVIQualifiedNameTextBox.Location = new System.Drawing.Point(148, 7);
            this.mPropertyNodeVIQualifiedNameTextBox.MaxLength = 0;
            this.mPropertyNodeVIQualifiedNameTextBox.Name = "mPropertyNodeVIQualifiedNameTextBox";
            this.mPropertyNodeVIQualifiedNameTextBox.ReadOnly = true;
            this.mPropertyNodeVIQualifiedNameTextBox.Size = new System.Drawing.Size(456, 20);
            this.mPropertyNodeVIQualifiedNameTextBox.TabIndex = 10;
            // 
            // mPropertyNodeVIQualifiedNameTextBoxContainer
            // 
            this.mPropertyNodeVIQualifiedNameTextBoxContainer.Location = new System.Drawing.Point(148, 7);
            this.mPropertyNodeVIQualifiedNameTextBoxContainer.Name = "mPropertyNodeVIQualifiedNameTextBoxContainer";
            this.mPropertyNodeVIQualifiedNameTextBoxContainer.Size = new System.Drawing.Size(456, 20);
            this.mPropertyNodeVIQualifiedNameTextBoxContainer.TabIndex = 10;
            this.mPropertyNodeVIQualifiedNameTextBoxContainer.ChildControl = mPropertyNodeVIQualifiedNameTextBox;
            // 
            // mSelectNewGVIButton
            // 
            this.mSelectNewGVIButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mSelectNewGVIButton.Location = new System.Drawing.Point(655, 5);
            this.mSelectNewGVIButton.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
            this.mSelectNewGVIButton.Name = "mSelectNewGVIButton";
            this.mSelectNewGVIButton.Size = new System.Drawing.Size(24, 24);
            this.mSelectNewGVIButton.TabIndex = 9;
            this.mSelectNewGVIButton.Text = "C";
            this.mSelectNewGVIButton.ToolTipText = "";
            this.mSelectNewGVIButton.UseVisualStyleBackColor = true;
            this.mSelectNewGVIButton.Click += new System.EventHandler( this.mSelectComponentButton_Click );
            // 
            // mSelectNewGVILabel
            // 
            this.mSelectNewGVILabel.Location = new System.Drawing.Point(3, 11);
            this.mSelectNewGVILabel.Name = "mPropertyNodeGVILabel";
            this.mSelectNewGVILabel.Size = new System.Drawing.Size(88, 13);
            this.mSelectNewGVILabel.TabIndex = 7;
            this.mSelectNewGVILabel.Text = "MODULE_PATH";
            // 
            // mClassControlPanel
            // 
            this.mClassControlPanel.Controls.Add(this.mEditLVClassButton);
            this.mClassControlPanel.Controls.Add(this.mClassPathLabel);
            this.mClassControlPanel.Controls.Add(this.mClassPathControl);
            this.mClassControlPanel.Controls.Add(this.mUseDataValueReferenceControl);
            this.mClassControlPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mClassControlPanel.Location = new System.Drawing.Point(0, 106);
            this.mClassControlPanel.Name = "mClassControlPanel";
            this.mClassControlPanel.Size = new System.Drawing.Size(684, 65);
            this.mClassControlPanel.TabIndex = 6;
            // 
            // mEditLVClassButton
            // 
            this.mEditLVClassButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mEditLVClassButton.Location = new System.Drawing.Point(655, 5);
            this.mEditLVClassButton.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
            this.mEditLVClassButton.Name = "mEditLVClassButton";
            this.mEditLVClassButton.Size = new System.Drawing.Size(24, 24);
            this.mEditLVClassButton.TabIndex = 9;
            this.mEditLVClassButton.Text = "E";
            this.mEditLVClassButton.ToolTipText = "";
            this.mEditLVClassButton.UseVisualStyleBackColor = true;
            this.mEditLVClassButton.Click += new System.EventHandler( this.mEditLVClassButton_Click );
            // 
            // mClassPathLabel
            // 
            this.mClassPathLabel.Location = new System.Drawing.Point(3, 11);
            this.mClassPathLabel.Name = "mClassPathLabel";
            this.mClassPathLabel.Size = new System.Drawing.Size(76, 13);
            this.mClassPathLabel.TabIndex = 7;
            this.mClassPathLabel.Text = "CLASS_PATH";
            // 
            // mClassPathControl
            // 
            this.mClassPathControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mClassPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mClassPathControl.BrowseButtonImage = null;
            this.mClassPathControl.CommandDescription = "CHANGE_MODULE_CLASS_PATH";
            this.mClassPathControl.EnableErrorProvider = true;
            this.mClassPathControl.Location = new System.Drawing.Point(148, 6);
            this.mClassPathControl.LVProjectSupportEnabled = false;
            this.mClassPathControl.MRULookupString = "_FlexGAdp_ClassMRUList";
            this.mClassPathControl.Name = "mClassPathControl";
            this.mClassPathControl.RelativePath = "";
            this.mClassPathControl.Size = new System.Drawing.Size(483, 43);
            this.mClassPathControl.StepSettingsPanel = null;
            this.mClassPathControl.TabIndex = 8;
            this.mClassPathControl.UseAbsolutePath = false;
            this.mClassPathControl.UseProcessModelMRUList = false;
            this.mClassPathControl.AbsolutePathChanged += new  NationalInstruments.TestStand.SeqEdit.Support.PathControl.AbsolutePathChangedDelegate( this.mClassPathControl_AbsolutePathChanged );
            // 
            // mUseDataValueReferenceControl
            // 
            this.mUseDataValueReferenceControl.Location = new System.Drawing.Point(6, 50);
            this.mUseDataValueReferenceControl.Name = "mUseDataValueReferenceControl";
            this.mUseDataValueReferenceControl.Size = new System.Drawing.Size(77, 17);
            this.mUseDataValueReferenceControl.TabIndex = 10;
            this.mUseDataValueReferenceControl.Text = "USE_DVR";
            this.mUseDataValueReferenceControl.UseVisualStyleBackColor = true;
            // 
            // mReferenceNodeControlPanel
            // 
            this.mReferenceNodeControlPanel.Controls.Add(this.mPropertyNodeClassLabel);
            this.mReferenceNodeControlPanel.Controls.Add(this.mNodeClassControl);
            this.mReferenceNodeControlPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mReferenceNodeControlPanel.Location = new System.Drawing.Point(0, 171);
            this.mReferenceNodeControlPanel.Name = "mReferenceNodeControlPanel";
            this.mReferenceNodeControlPanel.Size = new System.Drawing.Size(684, 27);
            this.mReferenceNodeControlPanel.TabIndex = 10;
            // 
            // mPropertyNodeClassLabel
            // 
            this.mPropertyNodeClassLabel.Location = new System.Drawing.Point(3, 9);
            this.mPropertyNodeClassLabel.Name = "mPropertyNodeClassLabel";
            this.mPropertyNodeClassLabel.Size = new System.Drawing.Size(143, 13);
            this.mPropertyNodeClassLabel.TabIndex = 11;
            this.mPropertyNodeClassLabel.Text = "PROPERTY_NODE_CLASS";
            // 
            // mNodeClassControl
            // 
            this.mNodeClassControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mNodeClassControl.Location = new System.Drawing.Point(148, 6);
            this.mNodeClassControl.Name = "mNodeClassControl";
            this.mNodeClassControl.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject( "mNodeClassControl.OcxState" )));
            this.mNodeClassControl.Size = new System.Drawing.Size(456, 19);
            this.mNodeClassControl.TabIndex = 12;
            this.mNodeClassControl.Changed += new  NationalInstruments.TestStand.Interop.Controls.Ax._TSComboBoxEvents_ChangedEventHandler( this.mNodeClassControl_Changed );
            // 
            // mPropertyListPanel
            // 
            this.mPropertyListPanel.Controls.Add(this.mAddNextPropertyButton);
            this.mPropertyListPanel.Controls.Add(this.mSelectedPropertyDisplay);
            this.mPropertyListPanel.Controls.Add(this.mMovePropertyDownButton);
            this.mPropertyListPanel.Controls.Add(this.mMovePropertyUpButton);
            this.mPropertyListPanel.Controls.Add(this.mDeselectPropertyButton);
            this.mPropertyListPanel.Controls.Add(this.mSelectPropertyButton);
            this.mPropertyListPanel.Controls.Add(this.mIgnoreInternalErrorsControl);
            this.mPropertyListPanel.Controls.Add(this.mSelectedPropertiesLabel);
            this.mPropertyListPanel.Controls.Add(this.mAvailablePropertiesList);
            this.mPropertyListPanel.Controls.Add(this.mPropertySearchFieldContainer);
            this.mPropertyListPanel.Controls.Add(this.mAvailablePropertiesLabel);
            this.mPropertyListPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mPropertyListPanel.Location = new System.Drawing.Point(0, 198);
            this.mPropertyListPanel.Name = "mPropertyListPanel";
            this.mPropertyListPanel.Size = new System.Drawing.Size(684, 244);
            this.mPropertyListPanel.TabIndex = 13;
            // 
            // mAddNextPropertyButton
            // 
            this.mAddNextPropertyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mAddNextPropertyButton.Location = new System.Drawing.Point(655, 41);
            this.mAddNextPropertyButton.Name = "mAddNextPropertyButton";
            this.mAddNextPropertyButton.Size = new System.Drawing.Size(24, 24);
            this.mAddNextPropertyButton.TabIndex = 21;
            this.mAddNextPropertyButton.Text = "+";
            this.mAddNextPropertyButton.ToolTipText = "LV_PROPERTY_NODE_SELECT_PROPERTY";
            this.mAddNextPropertyButton.UseVisualStyleBackColor = true;
            this.mAddNextPropertyButton.Click += new System.EventHandler( this.mAddNextPropertyButton_Click );
            // 
            // mSelectedPropertyDisplay
            // 
            this.mSelectedPropertyDisplay.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mSelectedPropertyDisplay.AutomaticStateHandling = false;
            this.mSelectedPropertyDisplay.BackColor = System.Drawing.SystemColors.Window;
            this.mSelectedPropertyDisplay.Location = new System.Drawing.Point(360, 42);
            this.mSelectedPropertyDisplay.Name = "mSelectedPropertyDisplay";
            this.mSelectedPropertyDisplay.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mSelectedPropertyDisplay.Size = new System.Drawing.Size(289, 195);
            this.mSelectedPropertyDisplay.TabIndex = 20;
            this.mSelectedPropertyDisplay.KeyDown += new System.Windows.Forms.KeyEventHandler( this.mSelectedPropertyDisplay_KeyDown );
            this.mSelectedPropertyDisplay.KeyUp += new System.Windows.Forms.KeyEventHandler( this.mSelectedPropertyDisplay_KeyUp );
            // 
            // mMovePropertyDownButton
            // 
            this.mMovePropertyDownButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mMovePropertyDownButton.Location = new System.Drawing.Point(655, 131);
            this.mMovePropertyDownButton.Name = "mMovePropertyDownButton";
            this.mMovePropertyDownButton.Size = new System.Drawing.Size(24, 24);
            this.mMovePropertyDownButton.TabIndex = 24;
            this.mMovePropertyDownButton.Text = "v";
            this.mMovePropertyDownButton.ToolTipText = "LV_PROPERTY_NODE_MOVE_DOWN";
            this.mMovePropertyDownButton.UseVisualStyleBackColor = true;
            this.mMovePropertyDownButton.Click += new System.EventHandler( this.mMovePropertyDownButton_Click );
            // 
            // mMovePropertyUpButton
            // 
            this.mMovePropertyUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mMovePropertyUpButton.Location = new System.Drawing.Point(655, 101);
            this.mMovePropertyUpButton.Name = "mMovePropertyUpButton";
            this.mMovePropertyUpButton.Size = new System.Drawing.Size(24, 24);
            this.mMovePropertyUpButton.TabIndex = 23;
            this.mMovePropertyUpButton.Text = "^";
            this.mMovePropertyUpButton.ToolTipText = "LV_PROPERTY_NODE_MOVE_UP";
            this.mMovePropertyUpButton.UseVisualStyleBackColor = true;
            this.mMovePropertyUpButton.Click += new System.EventHandler( this.mMovePropertyUpButton_Click );
            // 
            // mDeselectPropertyButton
            // 
            this.mDeselectPropertyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mDeselectPropertyButton.Location = new System.Drawing.Point(655, 71);
            this.mDeselectPropertyButton.Name = "mDeselectPropertyButton";
            this.mDeselectPropertyButton.Size = new System.Drawing.Size(24, 24);
            this.mDeselectPropertyButton.TabIndex = 22;
            this.mDeselectPropertyButton.Text = "-";
            this.mDeselectPropertyButton.ToolTipText = "LV_PROPERTY_NODE_DESELECT_PROPERTY";
            this.mDeselectPropertyButton.UseVisualStyleBackColor = true;
            this.mDeselectPropertyButton.Click += new System.EventHandler( this.mDeselectPropertyButton_Click );
            // 
            // mSelectPropertyButton
            // 
            this.mSelectPropertyButton.Location = new System.Drawing.Point(330, 67);
            this.mSelectPropertyButton.Name = "mSelectPropertyButton";
            this.mSelectPropertyButton.Size = new System.Drawing.Size(24, 24);
            this.mSelectPropertyButton.TabIndex = 18;
            this.mSelectPropertyButton.Text = "->";
            this.mSelectPropertyButton.ToolTipText = "LV_PROPERTY_NODE_SELECT_PROPERTY";
            this.mSelectPropertyButton.UseVisualStyleBackColor = true;
            this.mSelectPropertyButton.Click += new System.EventHandler( this.mSelectPropertyButton_Click );
            // 
            // mIgnoreInternalErrorsControl
            // 
            this.mIgnoreInternalErrorsControl.Location = new System.Drawing.Point(6, 6);
            this.mIgnoreInternalErrorsControl.Name = "mIgnoreInternalErrorsControl";
            this.mIgnoreInternalErrorsControl.Size = new System.Drawing.Size(180, 17);
            this.mIgnoreInternalErrorsControl.TabIndex = 14;
            this.mIgnoreInternalErrorsControl.Text = "IGNORE_INTERNAL_ERRORS";
            this.mIgnoreInternalErrorsControl.UseVisualStyleBackColor = true;
            // 
            // mSelectedPropertiesLabel
            // 
            this.mSelectedPropertiesLabel.Location = new System.Drawing.Point(357, 26);
            this.mSelectedPropertiesLabel.Name = "mSelectedPropertiesLabel";
            this.mSelectedPropertiesLabel.Size = new System.Drawing.Size(138, 13);
            this.mSelectedPropertiesLabel.TabIndex = 19;
            this.mSelectedPropertiesLabel.Text = "SELECTED_PROPERTIES";
            // 
            // mAvailablePropertiesList
            // 
            this.mAvailablePropertiesList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.mAvailablePropertiesList.FormattingEnabled = true;
            this.mAvailablePropertiesList.Location = new System.Drawing.Point(6, 68);
            this.mAvailablePropertiesList.Name = "mAvailablePropertiesList";
            this.mAvailablePropertiesList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.mAvailablePropertiesList.Size = new System.Drawing.Size(318, 160);
            this.mAvailablePropertiesList.TabIndex = 17;
            this.mAvailablePropertiesList.SelectedIndexChanged += new System.EventHandler( this.mAvailablePropertiesList_SelectedIndexChanged );
            this.mAvailablePropertiesList.DoubleClick += new System.EventHandler( this.mAvailablePropertiesList_DoubleClick );
            this.mAvailablePropertiesList.KeyPress += new System.Windows.Forms.KeyPressEventHandler( this.mAvailablePropertiesList_KeyPress );
            // 
            // mPropertySearchField
            // 
            this.mPropertySearchField.DisplayString = "";
            this.mPropertySearchField.Location = new System.Drawing.Point(6, 42);
            this.mPropertySearchField.MaxLength = 0;
            this.mPropertySearchField.Name = "mPropertySearchField";
            this.mPropertySearchField.Size = new System.Drawing.Size(318, 20);
            this.mPropertySearchField.TabIndex = 15;
            this.mPropertySearchField.CommittedValue += new System.EventHandler( this.mPropertySearchField_CommittedValue );
            // 
            // mPropertySearchFieldContainer
            // 
            this.mPropertySearchFieldContainer.Location = new System.Drawing.Point(6, 42);
            this.mPropertySearchFieldContainer.Name = "mPropertySearchField";
            this.mPropertySearchFieldContainer.Size = new System.Drawing.Size(318, 20);
            this.mPropertySearchFieldContainer.TabIndex = 15;
            this.mPropertySearchFieldContainer.ChildControl = mPropertySearchField;
            // 
            // mAvailablePropertiesLabel
            // 
            this.mAvailablePropertiesLabel.Location = new System.Drawing.Point(3, 26);
            this.mAvailablePropertiesLabel.Name = "mAvailablePropertiesLabel";
            this.mAvailablePropertiesLabel.Size = new System.Drawing.Size(139, 13);
            this.mAvailablePropertiesLabel.TabIndex = 16;
            this.mAvailablePropertiesLabel.Text = "AVAILABLE_PROPERTIES";
            // 
            // mDescriptionPanel
            // 
            this.mDescriptionPanel.Controls.Add(this.mPropertyDescriptionText);
            this.mDescriptionPanel.Controls.Add(this.mLabVIEWHelpButton);
            this.mDescriptionPanel.Controls.Add(this.mPropertyDescriptionNameLabel);
            this.mDescriptionPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mDescriptionPanel.Location = new System.Drawing.Point(0, 442);
            this.mDescriptionPanel.Name = "mDescriptionPanel";
            this.mDescriptionPanel.Size = new System.Drawing.Size(684, 134);
            this.mDescriptionPanel.TabIndex = 25;
            // 
            // mPropertyDescriptionText
            // 
            this.mPropertyDescriptionText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mPropertyDescriptionText.BackColor = System.Drawing.SystemColors.Window;
            this.mPropertyDescriptionText.Location = new System.Drawing.Point(6, 16);
            this.mPropertyDescriptionText.Name = "mPropertyDescriptionText";
            this.mPropertyDescriptionText.ReadOnly = true;
            this.mPropertyDescriptionText.Size = new System.Drawing.Size(644, 115);
            this.mPropertyDescriptionText.TabIndex = 0;
            this.mPropertyDescriptionText.Text = "Property description goes here.\nThis area is disabled for editing by the user.";
            // 
            // mLabVIEWHelpButton
            // 
            this.mLabVIEWHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mLabVIEWHelpButton.Location = new System.Drawing.Point(655, 15);
            this.mLabVIEWHelpButton.Name = "mLabVIEWHelpButton";
            this.mLabVIEWHelpButton.Size = new System.Drawing.Size(24, 24);
            this.mLabVIEWHelpButton.TabIndex = 26;
            this.mLabVIEWHelpButton.Text = "?";
            this.mLabVIEWHelpButton.ToolTipText = "LV_HELP_WINDOW";
            this.mLabVIEWHelpButton.UseVisualStyleBackColor = true;
            this.mLabVIEWHelpButton.Click += new System.EventHandler( this.mLabVIEWHelpButton_Click );
            // 
            // mPropertyDescriptionNameLabel
            // 
            this.mPropertyDescriptionNameLabel.Location = new System.Drawing.Point(3, 0);
            this.mPropertyDescriptionNameLabel.Name = "mPropertyDescriptionNameLabel";
            this.mPropertyDescriptionNameLabel.Size = new System.Drawing.Size(141, 13);
            this.mPropertyDescriptionNameLabel.TabIndex = 0;
            this.mPropertyDescriptionNameLabel.Text = "Name of property goes here.";
            this.mPropertyDescriptionNameLabel.UseMnemonic = false;
            // 
            // mErrorProvider
            // 
            this.mErrorProvider.BlinkingRate = 250;
            this.mErrorProvider.ControlName = null;
            this.mErrorProvider.Press += new System.EventHandler( this.mErrorProvider_Press );
            // 
            // LVPropertyNodeSettingsCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.mPropertyListPanel);
            this.Controls.Add(this.mDescriptionPanel);
            this.Controls.Add(mTopControlPanel);
            this.Name = "LVPropertyNodeSettingsCtrl";
            this.ResourceStringCategory = "STEP_MODULE_LABVIEW_SETTINGS";
            this.Size = new System.Drawing.Size(684, 576);
            this.Load += new System.EventHandler( this.LVPropertyNodeSettingsCtrl_Load );
            this.SizeChanged += new System.EventHandler( this.LVPropertyNodeSettingsDialog_SizeChanged );
            mTopControlPanel.ResumeLayout(false);
            this.mProjectControlPanel.ResumeLayout( false );
            this.mProjectControlPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mNodeLibraryControl)).EndInit();
            this.mNXGPropertyNodeComponentPanel.ResumeLayout( false );
            this.mNXGPropertyNodeComponentPanel.PerformLayout();
            this.mClassControlPanel.ResumeLayout( false );
            this.mClassControlPanel.PerformLayout();
            this.mReferenceNodeControlPanel.ResumeLayout( false );
            this.mReferenceNodeControlPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mNodeClassControl)).EndInit();
            this.mPropertyListPanel.ResumeLayout( false );
            this.mPropertyListPanel.PerformLayout();
            this.mDescriptionPanel.ResumeLayout( false );
            this.mDescriptionPanel.PerformLayout();
            this.ResumeLayout( false );
            this.PerformLayout();
        }
        #endregion

        private  NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox mUseDataValueReferenceControl;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox mIgnoreInternalErrorsControl;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSPanel mPropertyListPanel;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSPanel mDescriptionPanel;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSButton mMovePropertyDownButton;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSButton mMovePropertyUpButton;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSButton mDeselectPropertyButton;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSButton mSelectPropertyButton;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSLabel mSelectedPropertiesLabel;
        private  System.Windows.Forms.ListBox mAvailablePropertiesList;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSTextBox mPropertySearchField;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer mPropertySearchFieldContainer;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSButton mLabVIEWHelpButton;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSLabel mPropertyDescriptionNameLabel;
        private  System.Windows.Forms.RichTextBox mPropertyDescriptionText;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSLabel mProjectPathLabel;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSLabel mProjectOptionalLabel;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSLabel mNodeTypeLabel;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSLabel mAvailablePropertiesLabel;
        private  NationalInstruments.TestStand.SeqEdit.Support.PathControl mProjectPathControl;
        private  DragonNet.WndPropertyPanel mSelectedPropertyDisplay;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSButton mAddNextPropertyButton;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSComboBox mNodeClassControl;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSComboBox mNodeLibraryControl;        
        private  NationalInstruments.TestStand.SeqEdit.Support.TSPanel mClassControlPanel;
        private  LabViewClassPathControl mClassPathControl;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSPanel mReferenceNodeControlPanel;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSPanel mProjectControlPanel;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSLabel mClassPathLabel;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSLabel mPropertyNodeClassLabel;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider mErrorProvider;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSButton mEditLVClassButton;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSButton mEditProjectButton;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSButton mCreateProjectButton;

        private enum ErrorCategories
        {
            NoError = 0,
            NodeLibrary = 1,
            NodeClass = 2,
            NodeProperties = 3,
            ProjectPath = 4,
            ClassPath = 5,
        }
        private  NationalInstruments.TestStand.SeqEdit.Support.TSPanel mNXGPropertyNodeComponentPanel;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSButton mSelectNewGVIButton;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSLabel mSelectNewGVILabel;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSTextBox mPropertyNodeVIQualifiedNameTextBox;
        private  NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer mPropertyNodeVIQualifiedNameTextBoxContainer;
    }
}
