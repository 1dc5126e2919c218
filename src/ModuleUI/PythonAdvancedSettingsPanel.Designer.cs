namespace ModuleUI
{
    partial class PythonAdvancedSettingsPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PythonAdvancedSettingsPanel));
            this.mInterpreterOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this.mPythonVersionComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mPythonVersionLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mInterpreterSessionLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mInterpreterSessionComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mVirtualEnvironmentPathControl = new NationalInstruments.TestStand.SeqEdit.Support.PathControl();
            this.mVirtualEnvironmentPathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mInterpreterReferenceExprBox = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
            this.mInterpreterReferenceLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mCreateInterpreterIfItDoesNotExistCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mPythonVersionAndVirtualEnvironmentErrorProvider = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
            this.mUseAdapterSettingsForSessionCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mPassArrayOfNumbersAsComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mPassArrayOfNumbersAsLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mInterpreterOptionsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPythonVersionComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mInterpreterSessionComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mInterpreterReferenceExprBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPassArrayOfNumbersAsComboBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mInterpreterOptionsGroupBox
            // 
            this.mInterpreterOptionsGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mInterpreterOptionsGroupBox.Controls.Add(this.mPythonVersionComboBox);
            this.mInterpreterOptionsGroupBox.Controls.Add(this.mInterpreterSessionLabel);
            this.mInterpreterOptionsGroupBox.Controls.Add(this.mInterpreterSessionComboBox);
            this.mInterpreterOptionsGroupBox.Controls.Add(this.mVirtualEnvironmentPathControl);
            this.mInterpreterOptionsGroupBox.Controls.Add(this.mInterpreterReferenceExprBox);
            this.mInterpreterOptionsGroupBox.Controls.Add(this.mCreateInterpreterIfItDoesNotExistCheckBox);
            this.mInterpreterOptionsGroupBox.Controls.Add(this.mInterpreterReferenceLabel);
            this.mInterpreterOptionsGroupBox.Controls.Add(this.mVirtualEnvironmentPathLabel);
            this.mInterpreterOptionsGroupBox.Controls.Add(this.mPythonVersionLabel);
            this.mInterpreterOptionsGroupBox.Location = new System.Drawing.Point(6, 33);
            this.mInterpreterOptionsGroupBox.Name = "mInterpreterOptionsGroupBox";
            this.mInterpreterOptionsGroupBox.Size = new System.Drawing.Size(752, 140);
            this.mInterpreterOptionsGroupBox.TabIndex = 1;
            this.mInterpreterOptionsGroupBox.TabStop = false;
            this.mInterpreterOptionsGroupBox.Text = "PYTHON_INTERPRETER_OPTIONS";
            // 
            // mPythonVersionComboBox
            // 
            this.mPythonVersionComboBox.CommandDescription = "CHANGE_PYTHON_VERSION";
            this.mPythonVersionComboBox.HighlightNonDefaultValues = false;
            this.mPythonVersionComboBox.Label = this.mPythonVersionLabel;
            this.mPythonVersionComboBox.Location = new System.Drawing.Point(146, 55);
            this.mPythonVersionComboBox.Name = "mPythonVersionComboBox";
            this.mPythonVersionComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mPythonVersionComboBox.OcxState")));
            this.mPythonVersionComboBox.Size = new System.Drawing.Size(201, 19);
            this.mPythonVersionComboBox.TabIndex = 3;
            this.mPythonVersionComboBox.UnspecifiedValueTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic);
            this.mPythonVersionComboBox.CommittedValue += new System.EventHandler(this.mPythonVersionComboBox_CommittedValue);
            // 
            // mPythonVersionLabel
            // 
            this.mPythonVersionLabel.Location = new System.Drawing.Point(6, 58);
            this.mPythonVersionLabel.Name = "mPythonVersionLabel";
            this.mPythonVersionLabel.Size = new System.Drawing.Size(106, 13);
            this.mPythonVersionLabel.TabIndex = 2;
            this.mPythonVersionLabel.Text = "PYTHON_VERSION";
            // 
            // mInterpreterSessionLabel
            // 
            this.mInterpreterSessionLabel.Location = new System.Drawing.Point(6, 21);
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
            this.mInterpreterSessionComboBox.Location = new System.Drawing.Point(146, 18);
            this.mInterpreterSessionComboBox.Name = "mInterpreterSessionComboBox";
            this.mInterpreterSessionComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mInterpreterSessionComboBox.OcxState")));
            this.mInterpreterSessionComboBox.Size = new System.Drawing.Size(201, 19);
            this.mInterpreterSessionComboBox.TabIndex = 1;
            this.mInterpreterSessionComboBox.UnspecifiedValueTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic);
            this.mInterpreterSessionComboBox.CommittedValue += new System.EventHandler(this.mInterpreterSessionComboBox_CommittedValue);
            // 
            // mVirtualEnvironmentPathControl
            // 
            this.mVirtualEnvironmentPathControl.BackColor = System.Drawing.Color.Transparent;
            this.mVirtualEnvironmentPathControl.CommandDescription = "CHANGE_VIRTUAL_ENV_PATH";
            this.mVirtualEnvironmentPathControl.EnableErrorProvider = false;
            this.mVirtualEnvironmentPathControl.HighlightNonDefaultValues = false;
            this.mVirtualEnvironmentPathControl.Label = this.mVirtualEnvironmentPathLabel;
            this.mVirtualEnvironmentPathControl.Location = new System.Drawing.Point(505, 55);
            this.mVirtualEnvironmentPathControl.MaxMRULength = 5;
            this.mVirtualEnvironmentPathControl.MRULookupString = "_PythonAdp_VEnvMRUList";            
            this.mVirtualEnvironmentPathControl.Name = "mVirtualEnvironmentPathControl";
            this.mVirtualEnvironmentPathControl.RelativePath = "";
            this.mVirtualEnvironmentPathControl.Size = new System.Drawing.Size(239, 43);
            this.mVirtualEnvironmentPathControl.TabIndex = 5;
            this.mVirtualEnvironmentPathControl.UseAbsolutePath = false;
            this.mVirtualEnvironmentPathControl.UseProcessModelMRUList = false;
            this.mVirtualEnvironmentPathControl.CommittedValue += new System.EventHandler(this.mVirtualEnvironmentPathControl_CommittedValue);
            // 
            // mVirtualEnvironmentPathLabel
            // 
            this.mVirtualEnvironmentPathLabel.Location = new System.Drawing.Point(356, 58);
            this.mVirtualEnvironmentPathLabel.Name = "mVirtualEnvironmentPathLabel";
            this.mVirtualEnvironmentPathLabel.Size = new System.Drawing.Size(116, 13);
            this.mVirtualEnvironmentPathLabel.TabIndex = 4;
            this.mVirtualEnvironmentPathLabel.Text = "VIRTUAL_ENV_PATH";
            // 
            // mInterpreterReferenceExprBox
            // 
            this.mInterpreterReferenceExprBox.CommandDescription = "CHANGE_INTERPRETER_REFERENCE";
            this.mInterpreterReferenceExprBox.DisplayString = "";
            this.mInterpreterReferenceExprBox.Label = this.mInterpreterReferenceLabel;
            this.mInterpreterReferenceExprBox.Location = new System.Drawing.Point(146, 105);
            this.mInterpreterReferenceExprBox.Name = "mInterpreterReferenceExprBox";
            this.mInterpreterReferenceExprBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mInterpreterReferenceExprBox.OcxState")));
            this.mInterpreterReferenceExprBox.Size = new System.Drawing.Size(201, 19);
            this.mInterpreterReferenceExprBox.TabIndex = 7;
            // 
            // mInterpreterReferenceLabel
            // 
            this.mInterpreterReferenceLabel.Location = new System.Drawing.Point(6, 106);
            this.mInterpreterReferenceLabel.Name = "mInterpreterReferenceLabel";
            this.mInterpreterReferenceLabel.Size = new System.Drawing.Size(155, 13);
            this.mInterpreterReferenceLabel.TabIndex = 6;
            this.mInterpreterReferenceLabel.Text = "INTERPRETER_REFERENCE";
            // 
            // mCreateInterpreterIfItDoesNotExistCheckBox
            // 
            this.mCreateInterpreterIfItDoesNotExistCheckBox.CommandDescription = "CHANGE_CREATE_INTERPRETER_CHECK";
            this.mCreateInterpreterIfItDoesNotExistCheckBox.DefaultValue = System.Windows.Forms.CheckState.Checked;
            this.mCreateInterpreterIfItDoesNotExistCheckBox.HighlightNonDefaultValues = false;
            this.mCreateInterpreterIfItDoesNotExistCheckBox.Location = new System.Drawing.Point(359, 105);
            this.mCreateInterpreterIfItDoesNotExistCheckBox.Name = "mCreateInterpreterIfItDoesNotExistCheckBox";
            this.mCreateInterpreterIfItDoesNotExistCheckBox.Size = new System.Drawing.Size(285, 17);
            this.mCreateInterpreterIfItDoesNotExistCheckBox.TabIndex = 8;
            this.mCreateInterpreterIfItDoesNotExistCheckBox.Text = "CREATE_INTERPRETER_IF_IT_DOES_NOT_EXIST";
            this.mCreateInterpreterIfItDoesNotExistCheckBox.UseVisualStyleBackColor = true;
            // 
            // mPythonVersionAndVirtualEnvironmentErrorProvider
            // 
            this.mPythonVersionAndVirtualEnvironmentErrorProvider.BlinkingRate = 250;
            this.mPythonVersionAndVirtualEnvironmentErrorProvider.ControlName = "mPythonVersionAndVirtualEnvironmentErrorProvider";
            // 
            // mUseAdapterSettingsForSessionCheckBox
            // 
            this.mUseAdapterSettingsForSessionCheckBox.CommandDescription = "USE_ADAPTER_SETTINGS_FOR_INTERPRETER_SESSION_COMMAND";
            this.mUseAdapterSettingsForSessionCheckBox.DefaultValue = System.Windows.Forms.CheckState.Checked;
            this.mUseAdapterSettingsForSessionCheckBox.HighlightNonDefaultValues = false;
            this.mUseAdapterSettingsForSessionCheckBox.Location = new System.Drawing.Point(6, 8);
            this.mUseAdapterSettingsForSessionCheckBox.Name = "mUseAdapterSettingsForSessionCheckBox";
            this.mUseAdapterSettingsForSessionCheckBox.Size = new System.Drawing.Size(329, 17);
            this.mUseAdapterSettingsForSessionCheckBox.TabIndex = 0;
            this.mUseAdapterSettingsForSessionCheckBox.Text = "USE_ADAPTER_SETTINGS_FOR_INTERPRETER_SESSION";
            this.mUseAdapterSettingsForSessionCheckBox.UseVisualStyleBackColor = true;
            this.mUseAdapterSettingsForSessionCheckBox.CheckedChanged += new System.EventHandler(this.mUseAdapterSettingsForSessionCheckBox_CheckedChanged);
            // 
            // mPassArrayOfNumbersAsComboBox
            // 
            this.mPassArrayOfNumbersAsComboBox.CommandDescription = "CHANGE_PASSING_ARRAY_OF_NUMBERS_OPTION_COMMAND";
            this.mPassArrayOfNumbersAsComboBox.HighlightNonDefaultValues = false;
            this.mPassArrayOfNumbersAsComboBox.Location = new System.Drawing.Point(152, 184);
            this.mPassArrayOfNumbersAsComboBox.Name = "mPassArrayOfNumbersAsComboBox";
            this.mPassArrayOfNumbersAsComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mPassArrayOfNumbersAsComboBox.OcxState")));
            this.mPassArrayOfNumbersAsComboBox.Size = new System.Drawing.Size(201, 19);
            this.mPassArrayOfNumbersAsComboBox.TabIndex = 5;
            this.mPassArrayOfNumbersAsComboBox.UnspecifiedValueTextFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic);
            // 
            // mPassArrayOfNumbersAsLabel
            // 
            this.mPassArrayOfNumbersAsLabel.Location = new System.Drawing.Point(3, 186);
            this.mPassArrayOfNumbersAsLabel.Name = "mPassArrayOfNumbersAsLabel";
            this.mPassArrayOfNumbersAsLabel.Size = new System.Drawing.Size(178, 13);
            this.mPassArrayOfNumbersAsLabel.TabIndex = 4;
            this.mPassArrayOfNumbersAsLabel.Text = "PASS_ARRAY_OF_NUMBERS_AS";
            // 
            // PythonAdvancedSettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mPassArrayOfNumbersAsComboBox);
            this.Controls.Add(this.mPassArrayOfNumbersAsLabel);
            this.Controls.Add(this.mUseAdapterSettingsForSessionCheckBox);
            this.Controls.Add(this.mInterpreterOptionsGroupBox);
            this.Name = "PythonAdvancedSettingsPanel";
            this.ResourceStringCategory = "STEP_MODULE_PYTHON_SETTINGS";
            this.Size = new System.Drawing.Size(761, 213);
            this.mInterpreterOptionsGroupBox.ResumeLayout(false);
            this.mInterpreterOptionsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPythonVersionComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mInterpreterSessionComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mInterpreterReferenceExprBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPassArrayOfNumbersAsComboBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox mInterpreterOptionsGroupBox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox mCreateInterpreterIfItDoesNotExistCheckBox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mInterpreterReferenceLabel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mInterpreterSessionLabel;        
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mVirtualEnvironmentPathLabel;        
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mPythonVersionLabel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSComboBox mInterpreterSessionComboBox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox mInterpreterReferenceExprBox;
        private NationalInstruments.TestStand.SeqEdit.Support.PathControl mVirtualEnvironmentPathControl;        
        private NationalInstruments.TestStand.SeqEdit.Support.TSComboBox mPythonVersionComboBox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider mPythonVersionAndVirtualEnvironmentErrorProvider;
        private NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox mUseAdapterSettingsForSessionCheckBox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSComboBox mPassArrayOfNumbersAsComboBox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mPassArrayOfNumbersAsLabel;
    }
}
