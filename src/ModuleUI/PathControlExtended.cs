using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace ModuleUI
{
    /// <summary>
    /// Path picker with an icon to the left of the combo box. It can also reject files whose
    /// extension differs from FileDialogOptions.DefaultExt.
    /// </summary>
    public class PathControlExtended : PathControl
    {
        System.ComponentModel.IContainer components;
        PictureBox mPictureBox;
        private bool mCheckExtension = true;
        
        public PathControlExtended()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A image that is used to depict the command operation in the dialog
        /// </summary>
        [Category("TestStand"),
         Browsable(true)]
        [DefaultValue(null)]
        [Description("Image to describe the command associated with control.")]
        public Image AssociatedImage
        {
            get { return mPictureBox.Image; }
            set { mPictureBox.Image = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) // this means called from program
            {
                //Fixes a bug where many copies of TestStandEnumComboBox linger around in the process because of the IWin32Window pointer
                //in PreserveDropDownList that pins the form in memory.
                mComboBox.Dispose();
                mComboBox.ContainingControl = null;
                
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Defaults to true. When false, any extension is accepted.
        /// </summary>
        public bool CheckExtension
        {
            get 
            {
                return mCheckExtension;
            }
            set 
            {
                mCheckExtension = value;
            }
        }

        /// <summary>
        /// Empty or null paths are left as they are. A path with the wrong extension is blanked and
        /// its label replaced with an error message, e.g. "a.txt" with DefaultExt "gvi" fails and
        /// "A.GVI" passes, because the comparison ignores case.
        /// </summary>
        void PathControlExtended_CalculateAbsolutePath(ref string absolutePath, ref string absolutePathLabel)
        {
            if (CheckExtension && !string.IsNullOrEmpty(absolutePath) && !System.IO.Path.GetExtension(absolutePath).Equals("." + FileDialogOptions.DefaultExt, StringComparison.OrdinalIgnoreCase))
            {
                //We return an empty absolute path because we do not want the control to show a missing file if the file exist and the
                // user will enter a proper file in case the entered file type is not supported
                absolutePath = string.Empty;
                // The message is a resource string with "%1" replaced by the expected extension,
                // without its leading dot.
                absolutePathLabel = Translator.Translate("INVALID_EXTENSION", "STEP_MODULE_LVNXG_SETTINGS").Replace("%1", FileDialogOptions.DefaultExt);
            }
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PathControlExtended));
            mPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(mComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(mPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mComboBox
            // 
            this.mComboBox.Location = new System.Drawing.Point(27, 0);
            this.mComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mComboBox.OcxState")));
            this.mComboBox.Size = new System.Drawing.Size(416, 19);
            // 
            // mTextBox
            // 
            this.mTextBox.Location = new System.Drawing.Point(27, 22);
            this.mTextBox.Size = new System.Drawing.Size(416, 20);
            // 
            // mBrowseButton
            // 
            this.mBrowseButton.Image = ((System.Drawing.Image)(resources.GetObject("mBrowseButton.Image")));
            this.mBrowseButton.Location = new System.Drawing.Point(446, 0);
            this.mBrowseButton.Text = "";
            // 
            // mPictureBox
            // 
            this.mPictureBox.ErrorImage = null;
            this.mPictureBox.InitialImage = null;
            this.mPictureBox.Location = new System.Drawing.Point(0, 0);
            this.mPictureBox.Name = "mPictureBox";
            this.mPictureBox.Size = new System.Drawing.Size(19, 19);
            this.mPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.mPictureBox.TabIndex = 5;
            this.mPictureBox.TabStop = false;
            this.Controls.Add(this.mPictureBox);
            // 
            // PathControlExtended
            // 
            this.Name = "PathControlExtended";
            this.Size = new System.Drawing.Size(470, 46);
            this.CalculateAbsolutePath += new CalculateAbsolutePathDelegate(this.PathControlExtended_CalculateAbsolutePath);
            this.Controls.SetChildIndex(this.mComboBox, 0);
            this.Controls.SetChildIndex(this.mTextBoxContainer, 0);
            this.Controls.SetChildIndex(this.mBrowseButton, 0);
            this.Controls.SetChildIndex(this.mPictureBox, 0);
            ((System.ComponentModel.ISupportInitialize)(this.mComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
