namespace NationalInstruments.TestStand.IOConfigurationUI
{
    partial class CloseSessionStepSettingsPane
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
            this.mCloseOptionsPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mCloseAllRadioButton = new NationalInstruments.TestStand.SeqEdit.Support.TSRadioButton();
            this.mCloseSelectedRadioButton = new NationalInstruments.TestStand.SeqEdit.Support.TSRadioButton();
            this.mIOSessionsPropertyPanelControl = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlWithAssociatedDeleteButton();
            this.mButtonsPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mAddAllIOSessionButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
            this.mMoveIOSessionDownButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
            this.mAddIOSessionButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
            this.mRemoveIOSessionButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
            this.mMoveIOSessionUpButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
            this.mBitVersionErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.mCloseOptionsPanel.SuspendLayout();
            this.mButtonsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mBitVersionErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // mCloseOptionsPanel
            // 
            this.mCloseOptionsPanel.Controls.Add(this.mCloseAllRadioButton);
            this.mCloseOptionsPanel.Controls.Add(this.mCloseSelectedRadioButton);
            this.mCloseOptionsPanel.Location = new System.Drawing.Point(0, 0);
            this.mCloseOptionsPanel.Margin = new System.Windows.Forms.Padding(2);
            this.mCloseOptionsPanel.Name = "mCloseOptionsPanel";
            this.mCloseOptionsPanel.Size = new System.Drawing.Size(656, 50);
            this.mCloseOptionsPanel.TabIndex = 0;
            // 
            // mCloseAllRadioButton
            // 
            this.mCloseAllRadioButton.AutoSize = true;
            this.mCloseAllRadioButton.CommandDescription = "CHANGE_CLOSE_ALL_OPEN_SESSIONS";
            this.mCloseAllRadioButton.HighlightNonDefaultValues = false;
            this.mCloseAllRadioButton.Location = new System.Drawing.Point(3, 3);
            this.mCloseAllRadioButton.Name = "mCloseAllRadioButton";
            this.mCloseAllRadioButton.Size = new System.Drawing.Size(181, 17);
            this.mCloseAllRadioButton.TabIndex = 0;
            this.mCloseAllRadioButton.Text = "CLOSE_ALL_OPEN_SESSIONS";
            this.mCloseAllRadioButton.UseVisualStyleBackColor = true;
            this.mCloseAllRadioButton.CommittedValue += new System.EventHandler(this.mCloseRadioButton_CommittedValue);
            // 
            // mCloseSelectedRadioButton
            // 
            this.mCloseSelectedRadioButton.AutoSize = true;
            this.mCloseSelectedRadioButton.CommandDescription = "CHANGE_CLOSE_SELECTED_SESSIONS";
            this.mCloseSelectedRadioButton.HighlightNonDefaultValues = false;
            this.mCloseSelectedRadioButton.Location = new System.Drawing.Point(3, 27);
            this.mCloseSelectedRadioButton.Name = "mCloseSelectedRadioButton";
            this.mCloseSelectedRadioButton.Size = new System.Drawing.Size(182, 17);
            this.mCloseSelectedRadioButton.TabIndex = 1;
            this.mCloseSelectedRadioButton.Text = "CLOSE_SELECTED_SESSIONS";
            this.mCloseSelectedRadioButton.UseVisualStyleBackColor = true;
            this.mCloseSelectedRadioButton.CommittedValue += new System.EventHandler(this.mCloseRadioButton_CommittedValue);
            // 
            // mIOSessionsPropertyPanelControl
            // 
            this.mIOSessionsPropertyPanelControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mIOSessionsPropertyPanelControl.AutomaticStateHandling = false;
            this.mIOSessionsPropertyPanelControl.BackColor = System.Drawing.SystemColors.Window;
            this.mIOSessionsPropertyPanelControl.DeleteButton = null;
            this.mIOSessionsPropertyPanelControl.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mIOSessionsPropertyPanelControl.HierarchicalView = false;
            this.mIOSessionsPropertyPanelControl.Location = new System.Drawing.Point(22, 50);
            this.mIOSessionsPropertyPanelControl.MultiSelect = true;
            this.mIOSessionsPropertyPanelControl.Name = "mIOSessionsPropertyPanelControl";
            this.mIOSessionsPropertyPanelControl.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mIOSessionsPropertyPanelControl.Size = new System.Drawing.Size(605, 180);
            this.mIOSessionsPropertyPanelControl.TabIndex = 1;
            // 
            // mButtonsPanel
            // 
            this.mButtonsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mButtonsPanel.Controls.Add(this.mAddAllIOSessionButton);
            this.mButtonsPanel.Controls.Add(this.mMoveIOSessionDownButton);
            this.mButtonsPanel.Controls.Add(this.mAddIOSessionButton);
            this.mButtonsPanel.Controls.Add(this.mRemoveIOSessionButton);
            this.mButtonsPanel.Controls.Add(this.mMoveIOSessionUpButton);
            this.mButtonsPanel.Location = new System.Drawing.Point(626, 50);
            this.mButtonsPanel.Name = "mButtonsPanel";
            this.mButtonsPanel.Size = new System.Drawing.Size(30, 180);
            this.mButtonsPanel.TabIndex = 2;
            // 
            // mAddAllIOSessionButton
            // 
            this.mAddAllIOSessionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mAddAllIOSessionButton.CommandDescription = "ALL_SESSION_COMMAND";
            this.mAddAllIOSessionButton.ImageIndex = 0;
            this.mAddAllIOSessionButton.Location = new System.Drawing.Point(3, 21);
            this.mAddAllIOSessionButton.Name = "mAddAllIOSessionButton";
            this.mAddAllIOSessionButton.PropertyPanelControl = null;
            this.mAddAllIOSessionButton.Size = new System.Drawing.Size(24, 24);
            this.mAddAllIOSessionButton.TabIndex = 0;
            this.mAddAllIOSessionButton.Text = "A";
            this.mAddAllIOSessionButton.ToolTipText = "ALL_SESSION_COMMAND";
            this.mAddAllIOSessionButton.UseVisualStyleBackColor = true;
            this.mAddAllIOSessionButton.Click += new System.EventHandler(this.mAddAllIOSessionButton_Click);
            // 
            // mMoveIOSessionDownButton
            // 
            this.mMoveIOSessionDownButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mMoveIOSessionDownButton.CommandDescription = "MOVE_SESSION_DOWN_COMMAND";
            this.mMoveIOSessionDownButton.ImageIndex = 3;
            this.mMoveIOSessionDownButton.Location = new System.Drawing.Point(3, 129);
            this.mMoveIOSessionDownButton.Name = "mMoveIOSessionDownButton";
            this.mMoveIOSessionDownButton.PropertyPanelControl = null;
            this.mMoveIOSessionDownButton.Size = new System.Drawing.Size(24, 24);
            this.mMoveIOSessionDownButton.TabIndex = 4;
            this.mMoveIOSessionDownButton.Text = "D";
            this.mMoveIOSessionDownButton.ToolTipText = "MOVE_SESSION_DOWN_COMMAND";
            this.mMoveIOSessionDownButton.UseVisualStyleBackColor = true;
            this.mMoveIOSessionDownButton.Click += new System.EventHandler(this.MoveParameterButton_Click);
            // 
            // mAddIOSessionButton
            // 
            this.mAddIOSessionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mAddIOSessionButton.CommandDescription = "ADD_SESSION_COMMAND";
            this.mAddIOSessionButton.ImageIndex = 0;
            this.mAddIOSessionButton.Location = new System.Drawing.Point(3, 48);
            this.mAddIOSessionButton.Name = "mAddIOSessionButton";
            this.mAddIOSessionButton.PropertyPanelControl = null;
            this.mAddIOSessionButton.Size = new System.Drawing.Size(24, 24);
            this.mAddIOSessionButton.TabIndex = 1;
            this.mAddIOSessionButton.Text = "+";
            this.mAddIOSessionButton.ToolTipText = "ADD_SESSION_COMMAND";
            this.mAddIOSessionButton.UseVisualStyleBackColor = true;
            this.mAddIOSessionButton.Click += new System.EventHandler(this.AddIOSessionButton_Click);
            // 
            // mRemoveIOSessionButton
            // 
            this.mRemoveIOSessionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemoveIOSessionButton.CommandDescription = "REMOVE_SESSION_COMMAND";
            this.mRemoveIOSessionButton.ImageIndex = 1;
            this.mRemoveIOSessionButton.Location = new System.Drawing.Point(3, 75);
            this.mRemoveIOSessionButton.Name = "mRemoveIOSessionButton";
            this.mRemoveIOSessionButton.PropertyPanelControl = null;
            this.mRemoveIOSessionButton.Size = new System.Drawing.Size(24, 24);
            this.mRemoveIOSessionButton.TabIndex = 2;
            this.mRemoveIOSessionButton.Text = "-";
            this.mRemoveIOSessionButton.ToolTipText = "REMOVE_SESSION_COMMAND";
            this.mRemoveIOSessionButton.UseVisualStyleBackColor = true;
            this.mRemoveIOSessionButton.Click += new System.EventHandler(this.RemoveIOSessionButton_Click);
            // 
            // mMoveIOSessionUpButton
            // 
            this.mMoveIOSessionUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mMoveIOSessionUpButton.CommandDescription = "MOVE_SESSION_UP_COMMAND";
            this.mMoveIOSessionUpButton.ImageIndex = 2;
            this.mMoveIOSessionUpButton.Location = new System.Drawing.Point(3, 102);
            this.mMoveIOSessionUpButton.Name = "mMoveIOSessionUpButton";
            this.mMoveIOSessionUpButton.PropertyPanelControl = null;
            this.mMoveIOSessionUpButton.Size = new System.Drawing.Size(24, 24);
            this.mMoveIOSessionUpButton.TabIndex = 3;
            this.mMoveIOSessionUpButton.Text = "U";
            this.mMoveIOSessionUpButton.ToolTipText = "MOVE_SESSION_UP_COMMAND";
            this.mMoveIOSessionUpButton.UseVisualStyleBackColor = true;
            this.mMoveIOSessionUpButton.Click += new System.EventHandler(this.MoveParameterButton_Click);
            // 
            // mBitVersionErrorProvider
            // 
            this.mBitVersionErrorProvider.ContainerControl = this;
            // 
            // CloseSessionStepSettingsPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = false;
            this.Controls.Add(this.mCloseOptionsPanel);
            this.Controls.Add(this.mIOSessionsPropertyPanelControl);
            this.Controls.Add(this.mButtonsPanel);
            this.Name = "CloseSessionStepSettingsPane";
            this.Size = new System.Drawing.Size(656, 230);
            this.mCloseOptionsPanel.ResumeLayout(false);
            this.mCloseOptionsPanel.PerformLayout();
            this.mButtonsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mBitVersionErrorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private SeqEdit.Support.PropertyPanelControlWithAssociatedDeleteButton mIOSessionsPropertyPanelControl;
        private SeqEdit.Support.TSPanel mButtonsPanel;
        private SeqEdit.Support.PropertyPanelControlEditButton mAddAllIOSessionButton;
        private SeqEdit.Support.PropertyPanelControlEditButton mMoveIOSessionDownButton;
        private SeqEdit.Support.PropertyPanelControlEditButton mAddIOSessionButton;
        private SeqEdit.Support.PropertyPanelControlEditButton mRemoveIOSessionButton;
        private SeqEdit.Support.PropertyPanelControlEditButton mMoveIOSessionUpButton;
        private System.Windows.Forms.ErrorProvider mBitVersionErrorProvider;
        private SeqEdit.Support.TSRadioButton mCloseAllRadioButton;
        private SeqEdit.Support.TSRadioButton mCloseSelectedRadioButton;
        private SeqEdit.Support.TSPanel mCloseOptionsPanel;
    }
}
