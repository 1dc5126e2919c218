/*
 * Step settings panel with one checkbox bound to the AutoDetectLVNXGRTSpecifier property and a
 * description label in a group box. Initialize binds the checkbox and disables it and the label
 * outside a 64-bit process. When a value is committed, the panel refreshes itself and a module
 * settings panel. That panel is the one set through ModulePanel after SetDialogMode(true), and
 * otherwise the owning panel of StepSettingsForm. Help support gives an empty file path and a
 * fixed topic ID.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System.Diagnostics.CodeAnalysis;

namespace ModuleUI
{
	/// <summary>
	/// This control presents the class's basic properties for editing.
	/// </summary>
	public class BLVAdvanceSettingsDialog : StepSettingsPanel, IHelpSupport
	{
        /// <summary>
        /// Supplied by the caller and used only in dialog mode.
        /// </summary>
        private StepLabVIEWNXGModuleSettingsCtrl mModulePanel = null;
        private bool mIsDialogMode = false;
        private IContainer components;
        private TSCheckBox mDetectRTVersionCheck;
        private GroupBox mAlwaysRunInRTEGroupBox;
        private TSLabel mDetectLVRTDescLabel;

        /// <summary>
        /// The help file from which to draw help
        /// </summary>
        public string HelpFilePath
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// Which help topic within the help file to display.
        /// .chm files can specify topics based on URL.
        /// </summary>
        public int HelpID
        {
            get
            {
                return 9989;
            }
        }

		public BLVAdvanceSettingsDialog()
		{
			InitializeComponent();
		}

		protected override void Initialize()
		{
			base.Initialize();

            this.mDetectRTVersionCheck.PropertySpecifier = LabVIEWNXGModuleCollection.AutoDetectLVNXGRTSpecifier;

            // In a 32-bit process the option cannot be changed, though its bound value still
            // refreshes.
            if(!Environment.Is64BitProcess)
            {
                mDetectRTVersionCheck.Enabled = false;
                mDetectLVRTDescLabel.Enabled = false;
            }
		}

		protected override void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
		{
            this.mDetectRTVersionCheck.RefreshControlValue();
		}

		protected override void RegisterForGotoLocation()
		{
			RegisterControlForGotoLocation(this.mDetectRTVersionCheck);
		}

        private void mDetectRTVersionCheck_CommittedValue(object sender, EventArgs e)
        {
            // Refreshes this panel and then the module panel so both show the committed value; in
            // dialog mode ModulePanel must be set first, or the second call hits a null reference.
            this.RefreshContents();
            this.ModuleSettingsPanel.RefreshContents();
        }

        private StepLabVIEWNXGModuleSettingsCtrl ModuleSettingsPanel
        {
            get
            {
                StepLabVIEWNXGModuleSettingsCtrl stepSettings = null;
                if (this.mIsDialogMode)
                    stepSettings = this.ModulePanel;
                else
                    stepSettings = StepSettingsForm.OwningSettingsPanel as StepLabVIEWNXGModuleSettingsCtrl;
                return stepSettings;
            }
        }

        public StepLabVIEWNXGModuleSettingsCtrl ModulePanel
        {
            get
            {
                return this.mModulePanel;
            }

            set
            {
                this.mModulePanel = value;
            }
        }

        /// <summary>
        /// Chooses which module panel ModuleSettingsPanel returns; set it together with ModulePanel
        /// before values are committed.
        /// </summary>
        public void SetDialogMode(bool isDialog)
        {
            this.mIsDialogMode = isDialog;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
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
            this.mDetectRTVersionCheck = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
            this.mAlwaysRunInRTEGroupBox = new System.Windows.Forms.GroupBox();
            this.mDetectLVRTDescLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mAlwaysRunInRTEGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mDetectRTVersionCheck
            // 
            this.mDetectRTVersionCheck.CommandDescription = "CHANGE_ALWAYS_RUN_IN_RTE";
            this.mDetectRTVersionCheck.Location = new System.Drawing.Point(23, 14);
            this.mDetectRTVersionCheck.Name = "mDetectRTVersionCheck";
            this.mDetectRTVersionCheck.Size = new System.Drawing.Size(117, 17);
            this.mDetectRTVersionCheck.TabIndex = 4;
            this.mDetectRTVersionCheck.Text = "ALWAYS_RUN_VI";
            this.mDetectRTVersionCheck.UseVisualStyleBackColor = true;
            this.mDetectRTVersionCheck.CommittedValue += new System.EventHandler(this.mDetectRTVersionCheck_CommittedValue);
            // 
            // mAlwaysRunInRTEGroupBox
            // 
            this.mAlwaysRunInRTEGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mAlwaysRunInRTEGroupBox.Controls.Add(this.mDetectLVRTDescLabel);
            this.mAlwaysRunInRTEGroupBox.Location = new System.Drawing.Point(8, 15);
            this.mAlwaysRunInRTEGroupBox.Name = "mAlwaysRunInRTEGroupBox";
            this.mAlwaysRunInRTEGroupBox.Size = new System.Drawing.Size(464, 86);
            this.mAlwaysRunInRTEGroupBox.TabIndex = 5;
            this.mAlwaysRunInRTEGroupBox.TabStop = false;
            // 
            // mDetectLVRTDescLabel
            // 
            this.mDetectLVRTDescLabel.AutoSize = false;
            this.mDetectLVRTDescLabel.Location = new System.Drawing.Point(12, 25);
            this.mDetectLVRTDescLabel.Name = "mDetectLVRTDescLabel";
            this.mDetectLVRTDescLabel.Size = new System.Drawing.Size(448, 61);
            this.mDetectLVRTDescLabel.TabIndex = 0;
            this.mDetectLVRTDescLabel.Text = "ENABLE_THIS_OPTION";
            // 
            // BLVAdvanceSettingsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mDetectRTVersionCheck);
            this.Controls.Add(this.mAlwaysRunInRTEGroupBox);
            this.Name = "BLVAdvanceSettingsDialog";
            this.Size = new System.Drawing.Size(480, 101);
            this.mAlwaysRunInRTEGroupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
	}
}
