using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public partial class ParametricSweepParametersUserControl
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            mNumberOfLoopsLabelToolTip = new System.Windows.Forms.ToolTip(components);
            mRenameErrorTooltip = new System.Windows.Forms.ToolTip(components);
            mErrorSummaryToolTip = new System.Windows.Forms.ToolTip(components);
            mParametersHoldingPanel = new TSPanel();
            mTopPanelHolder = new TSPanel();
            mCountAndErrorsPanel = new TSPanel();
            mErrorPanel = new TSPanel();
            mWarningsImage = new System.Windows.Forms.PictureBox();
            mErrorsImage = new System.Windows.Forms.PictureBox();
            mWarningsCountLabel = new TSLabel();
            mErrorCountLabel = new TSLabel();
            mCountTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            mDynamicAndStreamImagePictureBox = new System.Windows.Forms.PictureBox();
            mNumberOfLoopsDisabledLabel = new TSLabel();
            mNumberOfLoopsLabel = new TSLabel();
            mNumberOfLoopsCountLabel = new TSLabel();
            mButtonPanel = new TSPanel();
            mSeparator5Control = new DevExpress.XtraEditors.SeparatorControl();
            mSeparator4Control = new DevExpress.XtraEditors.SeparatorControl();
            mSeparator3Control = new DevExpress.XtraEditors.SeparatorControl();
            mSeparator2Control = new DevExpress.XtraEditors.SeparatorControl();
            mSeparator1Control = new DevExpress.XtraEditors.SeparatorControl();
            mEnableAllTestVectorsButton = new PropertyPanelControlEditButton();
            mGenerateTestVectorsButton = new PropertyPanelControlEditButton();
            mMoveRightParameterButton = new PropertyPanelControlEditButton();
            mMoveLeftParameterButton = new PropertyPanelControlEditButton();
            mMoveDownParameterButton = new PropertyPanelControlEditButton();
            mMoveUpParameterButton = new PropertyPanelControlEditButton();
            mRemoveParameterButton = new PropertyPanelControlEditButton();
            mAddParameterDropDownButton = new AddParameterDropDownButton();
            mAddParameterPopupMenu = new DevExpress.XtraBars.PopupMenu(components);
            mSplitContainer = new TSSplitContainer();
            mSweepParametersPropertyPanelControl = new ParametricSweepParametersUserControl.ParametricSweepPropertyPanelControl();
            mSweepParameterConfigurationControl = new ParametricSweepParameterConfigurationControl();
            mMultipleParameterOfDifferentTypeLabel = new TSLabel();
            mMultipleSweepStepLabel = new TSLabel();
            mMultipleSweepSelectedPanel = new TSPanel();
            mParametersHoldingPanel.SuspendLayout();
            mTopPanelHolder.SuspendLayout();
            mCountAndErrorsPanel.SuspendLayout();
            mErrorPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(mAddParameterPopupMenu)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(mWarningsImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(mErrorsImage)).BeginInit();
            mCountTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(mDynamicAndStreamImagePictureBox)).BeginInit();
            mButtonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(mSeparator5Control)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(mSeparator4Control)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(mSeparator3Control)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(mSeparator2Control)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(mSeparator1Control)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(mSplitContainer)).BeginInit();
            mSplitContainer.Panel1.SuspendLayout();
            mSplitContainer.Panel2.SuspendLayout();
            mSplitContainer.SuspendLayout();
            SuspendLayout();
            // 
            // mNumberOfLoopsLabelToolTip
            // 
            mNumberOfLoopsLabelToolTip.AutoPopDelay = 10000;
            mNumberOfLoopsLabelToolTip.InitialDelay = 500;
            mNumberOfLoopsLabelToolTip.ReshowDelay = 100;
            // 
            // mRenameErrorTooltip
            // 
            mRenameErrorTooltip.AutoPopDelay = 10000;
            mRenameErrorTooltip.InitialDelay = 0;
            mRenameErrorTooltip.ReshowDelay = 100;
            // 
            // mErrorSummaryToolTip
            // 
            mErrorSummaryToolTip.AutoPopDelay = 10000;
            mErrorSummaryToolTip.InitialDelay = 500;
            mErrorSummaryToolTip.ReshowDelay = 100;
            // 
            // mParametersHoldingPanel
            // 
            mParametersHoldingPanel.Controls.Add(mTopPanelHolder);
            mParametersHoldingPanel.Controls.Add(mSplitContainer);
            mParametersHoldingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            mParametersHoldingPanel.Location = new System.Drawing.Point(0, 0);
            mParametersHoldingPanel.Name = "mParametersHoldingPanel";
            mParametersHoldingPanel.Size = new System.Drawing.Size(916, 398);
            mParametersHoldingPanel.TabIndex = 0;
            // 
            // mTopPanelHolder
            // 
            mTopPanelHolder.Controls.Add(mCountAndErrorsPanel);
            mTopPanelHolder.Controls.Add(mButtonPanel);
            mTopPanelHolder.Dock = System.Windows.Forms.DockStyle.Top;
            mTopPanelHolder.Location = new System.Drawing.Point(0, 0);
            mTopPanelHolder.Name = "mTopPanelHolder";
            mTopPanelHolder.Size = new System.Drawing.Size(916, 30);
            mTopPanelHolder.TabIndex = 0;
            // 
            // mCountAndErrorsPanel
            // 
            mCountAndErrorsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            mCountAndErrorsPanel.Controls.Add(mErrorPanel);
            mCountAndErrorsPanel.Controls.Add(mCountTableLayoutPanel);
            mCountAndErrorsPanel.Location = new System.Drawing.Point(292, 0);
            mCountAndErrorsPanel.Name = "mCountAndErrorsPanel";
            mCountAndErrorsPanel.Size = new System.Drawing.Size(633, 30);
            mCountAndErrorsPanel.TabIndex = 0;
            // 
            // mErrorPanel
            // 
            mErrorPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            mErrorPanel.Controls.Add(mWarningsImage);
            mErrorPanel.Controls.Add(mErrorsImage);
            mErrorPanel.Controls.Add(mWarningsCountLabel);
            mErrorPanel.Controls.Add(mErrorCountLabel);
            mErrorPanel.Location = new System.Drawing.Point(532, 2);
            mErrorPanel.Name = "mErrorPanel";
            mErrorPanel.Size = new System.Drawing.Size(100, 24);
            mErrorPanel.TabIndex = 0;
            mErrorPanel.MouseLeave += mErrorPanel_MouseLeave;
            mErrorPanel.MouseHover += mErrorPanel_MouseHover;
            // 
            // mWarningsImage
            // 
            mWarningsImage.ErrorImage = null;
            mWarningsImage.InitialImage = null;
            mWarningsImage.Location = new System.Drawing.Point(51, 0);
            mWarningsImage.Margin = new Padding(0);
            mWarningsImage.Name = "mWarningsImage";
            mWarningsImage.Size = new System.Drawing.Size(22, 22);
            mWarningsImage.SizeMode = PictureBoxSizeMode.CenterImage;
            mWarningsImage.TabIndex = 28;
            mWarningsImage.TabStop = false;
            // 
            // mErrorsImage
            // 
            mErrorsImage.ErrorImage = null;
            mErrorsImage.InitialImage = null;
            mErrorsImage.Location = new System.Drawing.Point(1, 0);
            mErrorsImage.Margin = new Padding(0);
            mErrorsImage.Name = "mErrorsImage";
            mErrorsImage.Size = new System.Drawing.Size(22, 22);
            mErrorsImage.SizeMode = PictureBoxSizeMode.CenterImage;
            mErrorsImage.TabIndex = 27;
            mErrorsImage.TabStop = false;
            // 
            // mWarningsCountLabel
            // 
            mWarningsCountLabel.Location = new System.Drawing.Point(74, 4);
            mWarningsCountLabel.Margin = new Padding(0);
            mWarningsCountLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            mWarningsCountLabel.Name = "mWarningsCountLabel";
            mWarningsCountLabel.Size = new System.Drawing.Size(10, 13);
            mWarningsCountLabel.TabIndex = 26;
            mWarningsCountLabel.Text = "-";
            mWarningsCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mErrorCountLabel
            // 
            mErrorCountLabel.Location = new System.Drawing.Point(24, 4);
            mErrorCountLabel.Margin = new Padding(0);
            mErrorCountLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            mErrorCountLabel.Name = "mErrorCountLabel";
            mErrorCountLabel.Size = new System.Drawing.Size(10, 13);
            mErrorCountLabel.TabIndex = 24;
            mErrorCountLabel.Text = "-";
            mErrorCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // mCountTableLayoutPanel
            // 
            mCountTableLayoutPanel.AutoSize = true;
            mCountTableLayoutPanel.ColumnCount = 6;
            mCountTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            mCountTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            mCountTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            mCountTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            mCountTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            mCountTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            mCountTableLayoutPanel.Controls.Add(mDynamicAndStreamImagePictureBox, 0, 0);
            mCountTableLayoutPanel.Controls.Add(mNumberOfLoopsLabel, 1, 0);
            mCountTableLayoutPanel.Controls.Add(mNumberOfLoopsCountLabel, 2, 0);
            mCountTableLayoutPanel.Controls.Add(mSeparator5Control, 3, 0);
            mCountTableLayoutPanel.Controls.Add(mNumberOfLoopsDisabledLabel, 4, 0);
            mCountTableLayoutPanel.Controls.Add(mEnableAllTestVectorsButton, 5, 0);
            mCountTableLayoutPanel.Location = new System.Drawing.Point(3, 2);
            mCountTableLayoutPanel.Name = "mCountTableLayoutPanel";
            mCountTableLayoutPanel.RowCount = 1;
            mCountTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
            mCountTableLayoutPanel.Size = new System.Drawing.Size(280, 24);
            mCountTableLayoutPanel.TabIndex = 21;
            // 
            // mDynamicAndStreamImagePictureBox
            // 
            mDynamicAndStreamImagePictureBox.Location = new System.Drawing.Point(0, 2);
            mDynamicAndStreamImagePictureBox.Margin = new Padding(0, 2, 4, 1);
            mDynamicAndStreamImagePictureBox.Name = "mDynamicAndStreamImagePictureBox";
            mDynamicAndStreamImagePictureBox.Size = new System.Drawing.Size(16, 16);
            mDynamicAndStreamImagePictureBox.TabIndex = 11;
            mDynamicAndStreamImagePictureBox.TabStop = false;
            // 
            // mNumberOfLoopsLabel
            // 
            mNumberOfLoopsLabel.Location = new System.Drawing.Point(20, 0);
            mNumberOfLoopsLabel.Margin = new Padding(0, 3, 0, 0);
            mNumberOfLoopsLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            mNumberOfLoopsLabel.Name = "mNumberOfLoopsLabel";
            mNumberOfLoopsLabel.Padding = new Padding(0, 1, 0, 0);
            mNumberOfLoopsLabel.Size = new System.Drawing.Size(116, 16);
            mNumberOfLoopsLabel.TabIndex = 6;
            mNumberOfLoopsLabel.Text = "NUMBER_OF_LOOPS";
            // 
            // mNumberOfLoopsDisabledLabel
            // 
            mNumberOfLoopsDisabledLabel.Location = new System.Drawing.Point(0, 0);
            mNumberOfLoopsDisabledLabel.Margin = new Padding(0, 3, 0, 0);
            mNumberOfLoopsDisabledLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            mNumberOfLoopsDisabledLabel.Name = "mNumberOfLoopsDisabledLabel";
            mNumberOfLoopsDisabledLabel.Padding = new Padding(5, 1, 0, 0);
            mNumberOfLoopsDisabledLabel.Size = new System.Drawing.Size(116, 16);
            mNumberOfLoopsDisabledLabel.TabIndex = 8;
            mNumberOfLoopsDisabledLabel.Text = "NUMBER_OF_LOOPS_DISABLED";
            // 
            // mNumberOfLoopsCountLabel
            // 
            mNumberOfLoopsCountLabel.Location = new System.Drawing.Point(138, 0);
            mNumberOfLoopsCountLabel.Margin = new Padding(2, 3, 6, 0);
            mNumberOfLoopsCountLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            mNumberOfLoopsCountLabel.Name = "mNumberOfLoopsCountLabel";
            mNumberOfLoopsCountLabel.Padding = new Padding(0, 1, 0, 0);
            mNumberOfLoopsCountLabel.Size = new System.Drawing.Size(45, 16);
            mNumberOfLoopsCountLabel.TabIndex = 12;
            mNumberOfLoopsCountLabel.Text = "COUNT";
            // 
            // mButtonPanel
            // 
            mButtonPanel.Controls.Add(mSeparator4Control);
            mButtonPanel.Controls.Add(mSeparator3Control);
            mButtonPanel.Controls.Add(mSeparator2Control);
            mButtonPanel.Controls.Add(mSeparator1Control);
            mButtonPanel.Controls.Add(mGenerateTestVectorsButton);
            mButtonPanel.Controls.Add(mMoveRightParameterButton);
            mButtonPanel.Controls.Add(mMoveLeftParameterButton);
            mButtonPanel.Controls.Add(mMoveDownParameterButton);
            mButtonPanel.Controls.Add(mMoveUpParameterButton);
            mButtonPanel.Controls.Add(mRemoveParameterButton);
            mButtonPanel.Controls.Add(mAddParameterDropDownButton);
            mButtonPanel.Location = new System.Drawing.Point(0, 0);
            mButtonPanel.Name = "mButtonPanel";
            mButtonPanel.Size = new System.Drawing.Size(292, 30);
            mButtonPanel.TabIndex = 0;
            // 
            // mSeparator5Control
            // 
            mSeparator5Control.BackColor = System.Drawing.Color.Transparent;
            mSeparator5Control.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(213)))), ((int)(((byte)(214)))));
            mSeparator5Control.LineOrientation = System.Windows.Forms.Orientation.Vertical;
            mSeparator5Control.LineThickness = 2;
            mSeparator5Control.Location = new System.Drawing.Point(275, 3);
            mSeparator5Control.Margin = new Padding(0);
            mSeparator5Control.Padding = new Padding(0);
            mSeparator5Control.Name = "mSeparator5Control";
            mSeparator5Control.Size = new System.Drawing.Size(2, 20);
            mSeparator5Control.TabIndex = 22;
            // 
            // mSeparator4Control
            // 
            mSeparator4Control.BackColor = System.Drawing.Color.Transparent;
            mSeparator4Control.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(213)))), ((int)(((byte)(214)))));
            mSeparator4Control.LineOrientation = System.Windows.Forms.Orientation.Vertical;
            mSeparator4Control.LineThickness = 2;
            mSeparator4Control.Location = new System.Drawing.Point(275, 3);
            mSeparator4Control.Margin = new Padding(0);
            mSeparator4Control.Name = "mSeparator4Control";
            mSeparator4Control.Padding = new Padding(8, 1, 8, 0);
            mSeparator4Control.Size = new System.Drawing.Size(22, 20);
            mSeparator4Control.TabIndex = 22;
            // 
            // mSeparator3Control
            // 
            mSeparator3Control.BackColor = System.Drawing.Color.Transparent;
            mSeparator3Control.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(213)))), ((int)(((byte)(214)))));
            mSeparator3Control.LineOrientation = System.Windows.Forms.Orientation.Vertical;
            mSeparator3Control.LineThickness = 2;
            mSeparator3Control.Location = new System.Drawing.Point(224, 4);
            mSeparator3Control.Margin = new Padding(0);
            mSeparator3Control.Name = "mSeparator3Control";
            mSeparator3Control.Padding = new Padding(8, 1, 8, 0);
            mSeparator3Control.Size = new System.Drawing.Size(22, 20);
            mSeparator3Control.TabIndex = 20;
            // 
            // mSeparator2Control
            // 
            mSeparator2Control.BackColor = System.Drawing.Color.Transparent;
            mSeparator2Control.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(213)))), ((int)(((byte)(214)))));
            mSeparator2Control.LineOrientation = System.Windows.Forms.Orientation.Vertical;
            mSeparator2Control.LineThickness = 2;
            mSeparator2Control.Location = new System.Drawing.Point(145, 4);
            mSeparator2Control.Margin = new Padding(0);
            mSeparator2Control.Name = "mSeparator2Control";
            mSeparator2Control.Padding = new Padding(8, 1, 8, 0);
            mSeparator2Control.Size = new System.Drawing.Size(22, 20);
            mSeparator2Control.TabIndex = 19;
            // 
            // mSeparator1Control
            // 
            mSeparator1Control.BackColor = System.Drawing.Color.Transparent;
            mSeparator1Control.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(211)))), ((int)(((byte)(213)))), ((int)(((byte)(214)))));
            mSeparator1Control.LineOrientation = System.Windows.Forms.Orientation.Vertical;
            mSeparator1Control.LineThickness = 2;
            mSeparator1Control.Location = new System.Drawing.Point(67, 4);
            mSeparator1Control.Margin = new Padding(0);
            mSeparator1Control.Name = "mSeparator1Control";
            mSeparator1Control.Padding = new Padding(8, 1, 8, 0);
            mSeparator1Control.Size = new System.Drawing.Size(22, 20);
            mSeparator1Control.TabIndex = 18;
            // 
            // mEnableAllTestVectorsButton
            // 
            mEnableAllTestVectorsButton.AutoSize = true;
            mEnableAllTestVectorsButton.CommandDescription = "ENABLE_ALL_TEST_VECTORS_COMMAND";
            mEnableAllTestVectorsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            mEnableAllTestVectorsButton.Location = new System.Drawing.Point(0, 0);
            mEnableAllTestVectorsButton.Margin = new Padding(3, 0, 3, 0);
            mEnableAllTestVectorsButton.Name = "mEnableAllTestVectorsButton";
            mEnableAllTestVectorsButton.PropertyPanelControl = null;
            mEnableAllTestVectorsButton.Size = new System.Drawing.Size(24, 24);
            mEnableAllTestVectorsButton.TabIndex = 7;
            mEnableAllTestVectorsButton.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            mEnableAllTestVectorsButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            mEnableAllTestVectorsButton.ToolTipText = "ENABLE_ALL_TEST_VECTORS_COMMAND";
            mEnableAllTestVectorsButton.UseVisualStyleBackColor = true;
            mEnableAllTestVectorsButton.Click += mEnableTestVectorsButton_Click;
            // 
            // mGenerateTestVectorsButton
            // 
            mGenerateTestVectorsButton.CommandDescription = "GENERATE_TEST_VECTORS_COMMAND";
            mGenerateTestVectorsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            mGenerateTestVectorsButton.Location = new System.Drawing.Point(249, 2);
            mGenerateTestVectorsButton.Margin = new Padding(3, 8, 3, 3);
            mGenerateTestVectorsButton.Name = "mGenerateTestVectorsButton";
            mGenerateTestVectorsButton.PropertyPanelControl = null;
            mGenerateTestVectorsButton.Size = new System.Drawing.Size(24, 24);
            mGenerateTestVectorsButton.TabIndex = 7;
            mGenerateTestVectorsButton.Text = "V";
            mGenerateTestVectorsButton.ToolTipText = "GENERATE_TEST_VECTORS_COMMAND";
            mGenerateTestVectorsButton.UseVisualStyleBackColor = true;
            mGenerateTestVectorsButton.Click += mGenerateTestVectorsButton_Click;
            // 
            // mMoveRightParameterButton
            // 
            mMoveRightParameterButton.CommandDescription = "INDENT_PARAMETER_RIGHT_COMMAND";
            mMoveRightParameterButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            mMoveRightParameterButton.ImageIndex = 3;
            mMoveRightParameterButton.Location = new System.Drawing.Point(198, 2);
            mMoveRightParameterButton.Margin = new Padding(4);
            mMoveRightParameterButton.Name = "mMoveRightParameterButton";
            mMoveRightParameterButton.PropertyPanelControl = null;
            mMoveRightParameterButton.Size = new System.Drawing.Size(24, 24);
            mMoveRightParameterButton.TabIndex = 6;
            mMoveRightParameterButton.Text = "R";
            mMoveRightParameterButton.ToolTipText = "INDENT_PARAMETER_RIGHT_COMMAND";
            mMoveRightParameterButton.UseVisualStyleBackColor = true;
            mMoveRightParameterButton.Click += MoveLeftRightParameter;
            // 
            // mMoveLeftParameterButton
            // 
            mMoveLeftParameterButton.CommandDescription = "INDENT_PARAMETER_LEFT_COMMAND";
            mMoveLeftParameterButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            mMoveLeftParameterButton.ImageIndex = 2;
            mMoveLeftParameterButton.Location = new System.Drawing.Point(171, 2);
            mMoveLeftParameterButton.Margin = new Padding(4);
            mMoveLeftParameterButton.Name = "mMoveLeftParameterButton";
            mMoveLeftParameterButton.PropertyPanelControl = null;
            mMoveLeftParameterButton.Size = new System.Drawing.Size(24, 24);
            mMoveLeftParameterButton.TabIndex = 5;
            mMoveLeftParameterButton.Text = "L";
            mMoveLeftParameterButton.ToolTipText = "INDENT_PARAMETER_LEFT_COMMAND";
            mMoveLeftParameterButton.UseVisualStyleBackColor = true;
            mMoveLeftParameterButton.Click += MoveLeftRightParameter;
            // 
            // mMoveDownParameterButton
            // 
            mMoveDownParameterButton.CommandDescription = "MOVE_PARAMETER_DOWN_COMMAND";
            mMoveDownParameterButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            mMoveDownParameterButton.ImageIndex = 3;
            mMoveDownParameterButton.Location = new System.Drawing.Point(119, 3);
            mMoveDownParameterButton.Name = "mMoveDownParameterButton";
            mMoveDownParameterButton.PropertyPanelControl = null;
            mMoveDownParameterButton.Size = new System.Drawing.Size(24, 24);
            mMoveDownParameterButton.TabIndex = 4;
            mMoveDownParameterButton.Text = "D";
            mMoveDownParameterButton.ToolTipText = "MOVE_PARAMETER_DOWN_COMMAND";
            mMoveDownParameterButton.UseVisualStyleBackColor = true;
            mMoveDownParameterButton.Click += mMoveUpDownParameterButton_Click;
            // 
            // mMoveUpParameterButton
            // 
            mMoveUpParameterButton.CommandDescription = "MOVE_PARAMETER_UP_COMMAND";
            mMoveUpParameterButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            mMoveUpParameterButton.ImageIndex = 2;
            mMoveUpParameterButton.Location = new System.Drawing.Point(92, 3);
            mMoveUpParameterButton.Name = "mMoveUpParameterButton";
            mMoveUpParameterButton.PropertyPanelControl = null;
            mMoveUpParameterButton.Size = new System.Drawing.Size(24, 24);
            mMoveUpParameterButton.TabIndex = 3;
            mMoveUpParameterButton.Text = "U";
            mMoveUpParameterButton.ToolTipText = "MOVE_PARAMETER_UP_COMMAND";
            mMoveUpParameterButton.UseVisualStyleBackColor = true;
            mMoveUpParameterButton.Click += mMoveUpDownParameterButton_Click;
            // 
            // mRemoveParameterButton
            // 
            mRemoveParameterButton.CommandDescription = "REMOVE_PARAMETER_COMMAND";
            mRemoveParameterButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            mRemoveParameterButton.ImageIndex = 1;
            mRemoveParameterButton.Location = new System.Drawing.Point(41, 3);
            mRemoveParameterButton.Name = "mRemoveParameterButton";
            mRemoveParameterButton.PropertyPanelControl = null;
            mRemoveParameterButton.Size = new System.Drawing.Size(24, 24);
            mRemoveParameterButton.TabIndex = 2;
            mRemoveParameterButton.Text = "-";
            mRemoveParameterButton.ToolTipText = "REMOVE_PARAMETER_COMMAND";
            mRemoveParameterButton.UseVisualStyleBackColor = true;
            mRemoveParameterButton.Click += mRemoveParameterButton_Click;
            // 
            // mAddParameterDropDownButton
            // 
            mAddParameterDropDownButton.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            mAddParameterDropDownButton.Appearance.Options.UseFont = true;
            mAddParameterDropDownButton.Appearance.Options.UseTextOptions = true;
            mAddParameterDropDownButton.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            mAddParameterDropDownButton.DropDownArrowStyle = DevExpress.XtraEditors.DropDownArrowStyle.SplitButton;
            mAddParameterDropDownButton.DropDownControl = mAddParameterPopupMenu;
            mAddParameterDropDownButton.Location = new System.Drawing.Point(3, 3);
            mAddParameterDropDownButton.Name = "mAddParameterDropDownButton";
            mAddParameterDropDownButton.PaintStyle = DevExpress.XtraEditors.Controls.PaintStyles.Light;
            mAddParameterDropDownButton.PropertyPanelControl = null;
            mAddParameterDropDownButton.ShowFocusRectangle = DevExpress.Utils.DefaultBoolean.False;
            mAddParameterDropDownButton.Size = new System.Drawing.Size(35, 24);
            mAddParameterDropDownButton.TabIndex = 1;
            mAddParameterDropDownButton.Click += OnAddParameterDropDownButtonClick;
            // 
            // mAddParameterPopupMenu
            // 
            mAddParameterPopupMenu.Manager = null;
            mAddParameterPopupMenu.Name = "mAddParameterPopupMenu";
            // 
            // mSplitContainer
            // 
            mSplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            mSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            mSplitContainer.Location = new System.Drawing.Point(0, 30);
            mSplitContainer.Name = "mSplitContainer";
            // 
            // mSplitContainer.Panel1
            // 
            mSplitContainer.Panel1.Controls.Add(mSweepParametersPropertyPanelControl);
            mSplitContainer.Panel1MinSize = 75;
            // 
            // mSplitContainer.Panel2
            // 
            mSplitContainer.Panel2.Controls.Add(mSweepParameterConfigurationControl);
            mSplitContainer.Panel2MinSize = 150;
            mSplitContainer.Size = new System.Drawing.Size(916, 368);
            mSplitContainer.SplitterDistance = 444;
            mSplitContainer.TabIndex = 9;
            // 
            // mSweepParametersPropertyPanelControl
            // 
            mSweepParametersPropertyPanelControl.AutomaticStateHandling = false;
            mSweepParametersPropertyPanelControl.BackColor = System.Drawing.SystemColors.Window;
            mSweepParametersPropertyPanelControl.DeleteButton = null;
            mSweepParametersPropertyPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
            mSweepParametersPropertyPanelControl.FullRowSelect = true;
            mSweepParametersPropertyPanelControl.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            mSweepParametersPropertyPanelControl.HierarchicalView = false;
            mSweepParametersPropertyPanelControl.Location = new System.Drawing.Point(0, 0);
            mSweepParametersPropertyPanelControl.Margin = new Padding(1);
            mSweepParametersPropertyPanelControl.MultiSelect = true;
            mSweepParametersPropertyPanelControl.Name = "mSweepParametersPropertyPanelControl";
            mSweepParametersPropertyPanelControl.ScrollPosition = new System.Drawing.Point(0, 0);
            mSweepParametersPropertyPanelControl.Size = new System.Drawing.Size(444, 368);
            mSweepParametersPropertyPanelControl.TabIndex = 8;
            // 
            // mSweepParameterConfigurationControl
            // 
            mSweepParameterConfigurationControl.Dock = System.Windows.Forms.DockStyle.Fill;
            mSweepParameterConfigurationControl.Location = new System.Drawing.Point(0, 0);
            mSweepParameterConfigurationControl.Margin = new Padding(4);
            mSweepParameterConfigurationControl.Name = "mSweepParameterConfigurationControl";
            mSweepParameterConfigurationControl.ReadOnly = false;
            mSweepParameterConfigurationControl.Size = new System.Drawing.Size(468, 368);
            mSweepParameterConfigurationControl.TabIndex = 10;
            // 
            // mMultipleParameterOfDifferentTypeLabel
            // 
            mMultipleParameterOfDifferentTypeLabel.AutoSize = false;
            mMultipleParameterOfDifferentTypeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            mMultipleParameterOfDifferentTypeLabel.Location = new System.Drawing.Point(0, 0);
            mMultipleParameterOfDifferentTypeLabel.Margin = new Padding(2, 0, 2, 0);
            mMultipleParameterOfDifferentTypeLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            mMultipleParameterOfDifferentTypeLabel.Name = "mMultipleParameterOfDifferentTypeLabel";
            mMultipleParameterOfDifferentTypeLabel.Size = new System.Drawing.Size(116, 13);
            mMultipleParameterOfDifferentTypeLabel.TabIndex = 0;
            mMultipleParameterOfDifferentTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // mMultipleSweepStepLabel
            // 
            mMultipleSweepStepLabel.AutoSize = false;
            mMultipleSweepStepLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            mMultipleSweepStepLabel.Location = new System.Drawing.Point(0, 0);
            mMultipleSweepStepLabel.Margin = new Padding(2, 0, 2, 0);
            mMultipleSweepStepLabel.MultipleValuesText = "<MULTIPLE VALUES>";
            mMultipleSweepStepLabel.Name = "mMultipleSweepStepLabel";
            mMultipleSweepStepLabel.Size = new System.Drawing.Size(116, 13);
            mMultipleSweepStepLabel.TabIndex = 0;
            mMultipleSweepStepLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // mMultipleSweepSelectedPanel
            // 
            mMultipleSweepSelectedPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            mMultipleSweepSelectedPanel.Location = new System.Drawing.Point(0, 0);
            mMultipleSweepSelectedPanel.Name = "mMultipleSweepSelectedPanel";
            mMultipleSweepSelectedPanel.Size = new System.Drawing.Size(916, 398);
            mMultipleSweepSelectedPanel.TabIndex = 7;
            mMultipleSweepSelectedPanel.Controls.Add(mMultipleSweepStepLabel);
            // 
            // ParametricSweepParametersUserControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoScroll = true;
            Controls.Add(mParametersHoldingPanel);
            Controls.Add(mMultipleSweepSelectedPanel);
            Margin = new Padding(2);
            Name = "ParametricSweepParametersUserControl";
            Size = new System.Drawing.Size(916, 398);
            mParametersHoldingPanel.ResumeLayout(false);
            mTopPanelHolder.ResumeLayout(false);
            mCountAndErrorsPanel.ResumeLayout(false);
            mCountAndErrorsPanel.PerformLayout();
            mErrorPanel.ResumeLayout(false);
            mErrorPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(mAddParameterPopupMenu)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(mWarningsImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(mErrorsImage)).EndInit();
            mCountTableLayoutPanel.ResumeLayout(false);
            mCountTableLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(mDynamicAndStreamImagePictureBox)).EndInit();
            mButtonPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(mSeparator5Control)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(mSeparator4Control)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(mSeparator3Control)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(mSeparator2Control)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(mSeparator1Control)).EndInit();
            mSplitContainer.Panel1.ResumeLayout(false);
            mSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(mSplitContainer)).EndInit();
            mSplitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
