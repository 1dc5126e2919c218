namespace AnalyzerUI.RuleEditor
{
    partial class EditRuleDialog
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            mTabControl = new System.Windows.Forms.TabControl();
            mGeneralTabPage = new System.Windows.Forms.TabPage();
            mSeverityComboBox = new System.Windows.Forms.ComboBox();
            label5 = new System.Windows.Forms.Label();
            mDescriptionTextBox = new System.Windows.Forms.TextBox();
            label4 = new System.Windows.Forms.Label();
            mCategoryTextBox = new System.Windows.Forms.TextBox();
            label3 = new System.Windows.Forms.Label();
            mNameTextBox = new System.Windows.Forms.TextBox();
            label2 = new System.Windows.Forms.Label();
            mIdTextBox = new System.Windows.Forms.TextBox();
            label1 = new System.Windows.Forms.Label();
            mAdvancedTabPage = new System.Windows.Forms.TabPage();
            mSpecifyModuleControl = new SpecifyModuleControl();
            label6 = new System.Windows.Forms.Label();
            mConfigOptionsComboBox = new System.Windows.Forms.ComboBox();
            mEditEnumsButton = new System.Windows.Forms.Button();
            mIsBuiltinCheckBox = new System.Windows.Forms.CheckBox();
            mAddRuleSettingButton = new System.Windows.Forms.Button();
            label9 = new System.Windows.Forms.Label();
            mResourceTextBox = new System.Windows.Forms.TextBox();
            mRemoveRuleSettingButton = new System.Windows.Forms.Button();
            mRuleSettingsDragon = new DragonNet.WndPropertyPanel();
            mCancelButton = new System.Windows.Forms.Button();
            mOKButton = new System.Windows.Forms.Button();
            mTabControl.SuspendLayout();
            mGeneralTabPage.SuspendLayout();
            mAdvancedTabPage.SuspendLayout();
            SuspendLayout();
            // 
            // mTabControl
            // 
            mTabControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            mTabControl.Controls.Add(mGeneralTabPage);
            mTabControl.Controls.Add(mAdvancedTabPage);
            mTabControl.Location = new System.Drawing.Point(12, 12);
            mTabControl.Name = "mTabControl";
            mTabControl.SelectedIndex = 0;
            mTabControl.Size = new System.Drawing.Size(612, 335);
            mTabControl.TabIndex = 1;
            // 
            // mGeneralTabPage
            // 
            mGeneralTabPage.Controls.Add(mSeverityComboBox);
            mGeneralTabPage.Controls.Add(label5);
            mGeneralTabPage.Controls.Add(mDescriptionTextBox);
            mGeneralTabPage.Controls.Add(label4);
            mGeneralTabPage.Controls.Add(mCategoryTextBox);
            mGeneralTabPage.Controls.Add(label3);
            mGeneralTabPage.Controls.Add(mNameTextBox);
            mGeneralTabPage.Controls.Add(label2);
            mGeneralTabPage.Controls.Add(mIdTextBox);
            mGeneralTabPage.Controls.Add(label1);
            mGeneralTabPage.Location = new System.Drawing.Point(4, 22);
            mGeneralTabPage.Name = "mGeneralTabPage";
            mGeneralTabPage.Padding = new System.Windows.Forms.Padding(3);
            mGeneralTabPage.Size = new System.Drawing.Size(604, 309);
            mGeneralTabPage.TabIndex = 0;
            mGeneralTabPage.Text = "RULE_PROPERTIES_TAB";
            mGeneralTabPage.UseVisualStyleBackColor = true;
            // 
            // mSeverityComboBox
            // 
            mSeverityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            mSeverityComboBox.FormattingEnabled = true;
            mSeverityComboBox.Location = new System.Drawing.Point(6, 97);
            mSeverityComboBox.Name = "mSeverityComboBox";
            mSeverityComboBox.Size = new System.Drawing.Size(192, 21);
            mSeverityComboBox.TabIndex = 3;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(6, 81);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(134, 13);
            label5.TabIndex = 24;
            label5.Text = "RULE_SEVERITY_LABEL";
            // 
            // mDescriptionTextBox
            // 
            mDescriptionTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            mDescriptionTextBox.Location = new System.Drawing.Point(6, 176);
            mDescriptionTextBox.Multiline = true;
            mDescriptionTextBox.Name = "mDescriptionTextBox";
            mDescriptionTextBox.Size = new System.Drawing.Size(395, 127);
            mDescriptionTextBox.TabIndex = 5;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(6, 160);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(154, 13);
            label4.TabIndex = 22;
            label4.Text = "RULE_DESCRIPTION_LABEL";
            // 
            // mCategoryTextBox
            // 
            mCategoryTextBox.Location = new System.Drawing.Point(6, 58);
            mCategoryTextBox.Name = "mCategoryTextBox";
            mCategoryTextBox.Size = new System.Drawing.Size(192, 20);
            mCategoryTextBox.TabIndex = 2;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(6, 42);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(140, 13);
            label3.TabIndex = 20;
            label3.Text = "RULE_CATEGORY_LABEL";
            // 
            // mNameTextBox
            // 
            mNameTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            mNameTextBox.Location = new System.Drawing.Point(6, 137);
            mNameTextBox.Name = "mNameTextBox";
            mNameTextBox.Size = new System.Drawing.Size(395, 20);
            mNameTextBox.TabIndex = 4;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(6, 121);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(112, 13);
            label2.TabIndex = 18;
            label2.Text = "RULE_NAME_LABEL";
            // 
            // mIdTextBox
            // 
            mIdTextBox.Location = new System.Drawing.Point(6, 19);
            mIdTextBox.Name = "mIdTextBox";
            mIdTextBox.Size = new System.Drawing.Size(192, 20);
            mIdTextBox.TabIndex = 1;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(6, 3);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(92, 13);
            label1.TabIndex = 16;
            label1.Text = "RULE_ID_LABEL";
            // 
            // mAdvancedTabPage
            // 
            mAdvancedTabPage.Controls.Add(mSpecifyModuleControl);
            mAdvancedTabPage.Controls.Add(label6);
            mAdvancedTabPage.Controls.Add(mConfigOptionsComboBox);
            mAdvancedTabPage.Controls.Add(mEditEnumsButton);
            mAdvancedTabPage.Controls.Add(mIsBuiltinCheckBox);
            mAdvancedTabPage.Controls.Add(mAddRuleSettingButton);
            mAdvancedTabPage.Controls.Add(label9);
            mAdvancedTabPage.Controls.Add(mResourceTextBox);
            mAdvancedTabPage.Controls.Add(mRemoveRuleSettingButton);
            mAdvancedTabPage.Controls.Add(mRuleSettingsDragon);
            mAdvancedTabPage.Location = new System.Drawing.Point(4, 22);
            mAdvancedTabPage.Name = "mAdvancedTabPage";
            mAdvancedTabPage.Size = new System.Drawing.Size(604, 309);
            mAdvancedTabPage.TabIndex = 2;
            mAdvancedTabPage.Text = "RULE_ADVANCED_TAB";
            mAdvancedTabPage.UseVisualStyleBackColor = true;
            // 
            // mSpecifyModuleControl
            // 
            mSpecifyModuleControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            mSpecifyModuleControl.Location = new System.Drawing.Point(6, 91);
            mSpecifyModuleControl.Name = "mSpecifyModuleControl";
            mSpecifyModuleControl.ReadOnly = false;
            mSpecifyModuleControl.Size = new System.Drawing.Size(590, 192);
            mSpecifyModuleControl.TabIndex = 3;
            mSpecifyModuleControl.Visible = false;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(6, 48);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(178, 13);
            label6.TabIndex = 36;
            label6.Text = "RULE_CONFIGURATION_OPTION";
            // 
            // mConfigOptionsComboBox
            // 
            mConfigOptionsComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            mConfigOptionsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            mConfigOptionsComboBox.FormattingEnabled = true;
            mConfigOptionsComboBox.Location = new System.Drawing.Point(6, 64);
            mConfigOptionsComboBox.Name = "mConfigOptionsComboBox";
            mConfigOptionsComboBox.Size = new System.Drawing.Size(590, 21);
            mConfigOptionsComboBox.TabIndex = 2;
            mConfigOptionsComboBox.SelectedIndexChanged += mConfigOptionsComboBox_SelectedIndexChanged;
            // 
            // mEditEnumsButton
            // 
            mEditEnumsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            mEditEnumsButton.Location = new System.Drawing.Point(520, 260);
            mEditEnumsButton.Name = "mEditEnumsButton";
            mEditEnumsButton.Size = new System.Drawing.Size(75, 23);
            mEditEnumsButton.TabIndex = 7;
            mEditEnumsButton.Text = "EDIT_ENUMS_BUTTON";
            mEditEnumsButton.UseVisualStyleBackColor = true;
            mEditEnumsButton.Click += mEditEnumsButton_Click;
            // 
            // mIsBuiltinCheckBox
            // 
            mIsBuiltinCheckBox.AutoSize = true;
            mIsBuiltinCheckBox.Location = new System.Drawing.Point(8, 283);
            mIsBuiltinCheckBox.Name = "mIsBuiltinCheckBox";
            mIsBuiltinCheckBox.Size = new System.Drawing.Size(189, 17);
            mIsBuiltinCheckBox.TabIndex = 32;
            mIsBuiltinCheckBox.Text = "RULE_IS_BUILTIN_CHECK_BOX";
            mIsBuiltinCheckBox.UseVisualStyleBackColor = true;
            // 
            // mAddRuleSettingButton
            // 
            mAddRuleSettingButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            mAddRuleSettingButton.Location = new System.Drawing.Point(520, 91);
            mAddRuleSettingButton.Name = "mAddRuleSettingButton";
            mAddRuleSettingButton.Size = new System.Drawing.Size(75, 23);
            mAddRuleSettingButton.TabIndex = 5;
            mAddRuleSettingButton.Text = "ADD_CONFIG_SETTING_BUTTON";
            mAddRuleSettingButton.UseVisualStyleBackColor = true;
            mAddRuleSettingButton.Click += mAddRuleSettingButton_Click;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(6, 9);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(188, 13);
            label9.TabIndex = 30;
            label9.Text = "RULE_RESOURCE_STRING_LABEL";
            // 
            // mResourceTextBox
            // 
            mResourceTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            mResourceTextBox.Location = new System.Drawing.Point(6, 25);
            mResourceTextBox.Name = "mResourceTextBox";
            mResourceTextBox.Size = new System.Drawing.Size(589, 20);
            mResourceTextBox.TabIndex = 1;
            // 
            // mRemoveRuleSettingButton
            // 
            mRemoveRuleSettingButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            mRemoveRuleSettingButton.Location = new System.Drawing.Point(520, 120);
            mRemoveRuleSettingButton.Name = "mRemoveRuleSettingButton";
            mRemoveRuleSettingButton.Size = new System.Drawing.Size(75, 23);
            mRemoveRuleSettingButton.TabIndex = 6;
            mRemoveRuleSettingButton.Text = "REMOVE_CONFIG_SETTING_BUTTON";
            mRemoveRuleSettingButton.UseVisualStyleBackColor = true;
            mRemoveRuleSettingButton.Click += mRemoveRuleSettingButton_Click;
            // 
            // mRuleSettingsDragon
            // 
            mRuleSettingsDragon.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            mRuleSettingsDragon.BackColor = System.Drawing.SystemColors.Window;
            mRuleSettingsDragon.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            mRuleSettingsDragon.HierarchicalView = false;
            mRuleSettingsDragon.Location = new System.Drawing.Point(6, 91);
            mRuleSettingsDragon.Name = "mRuleSettingsDragon";
            mRuleSettingsDragon.ScrollPosition = new System.Drawing.Point(0, 0);
            mRuleSettingsDragon.Size = new System.Drawing.Size(509, 192);
            mRuleSettingsDragon.TabIndex = 4;
            // 
            // mCancelButton
            // 
            mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            mCancelButton.Location = new System.Drawing.Point(548, 353);
            mCancelButton.Name = "mCancelButton";
            mCancelButton.Size = new System.Drawing.Size(75, 23);
            mCancelButton.TabIndex = 3;
            mCancelButton.Text = "CANCEL_BUTTON";
            mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mOKButton
            // 
            mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            mOKButton.Location = new System.Drawing.Point(467, 353);
            mOKButton.Name = "mOKButton";
            mOKButton.Size = new System.Drawing.Size(75, 23);
            mOKButton.TabIndex = 2;
            mOKButton.Text = "OK_BUTTON";
            mOKButton.UseVisualStyleBackColor = true;
            // 
            // EditRuleDialog
            // 
            AcceptButton = mOKButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = mCancelButton;
            ClientSize = new System.Drawing.Size(639, 388);
            Controls.Add(mTabControl);
            Controls.Add(mOKButton);
            Controls.Add(mCancelButton);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EditRuleDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "EDIT_RULE_DIALOG_TITLE";
            HelpRequested += EditRuleDialog_HelpRequested;
            mTabControl.ResumeLayout(false);
            mGeneralTabPage.ResumeLayout(false);
            mGeneralTabPage.PerformLayout();
            mAdvancedTabPage.ResumeLayout(false);
            mAdvancedTabPage.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl mTabControl;
        private System.Windows.Forms.TabPage mGeneralTabPage;
        private System.Windows.Forms.ComboBox mSeverityComboBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox mDescriptionTextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox mCategoryTextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox mNameTextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox mIdTextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage mAdvancedTabPage;
        private System.Windows.Forms.Button mRemoveRuleSettingButton;
        private System.Windows.Forms.Button mAddRuleSettingButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Button mOKButton;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox mResourceTextBox;
        private System.Windows.Forms.CheckBox mIsBuiltinCheckBox;
        private DragonNet.WndPropertyPanel mRuleSettingsDragon;
        private System.Windows.Forms.Button mEditEnumsButton;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox mConfigOptionsComboBox;
        private SpecifyModuleControl mSpecifyModuleControl;
    }
}
