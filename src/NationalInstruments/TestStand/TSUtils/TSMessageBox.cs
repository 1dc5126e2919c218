using System;
using System.Windows.Forms;
using System.ComponentModel;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.Controls;

namespace NationalInstruments.TestStand.TSUtils
{
  // Summary description for TSMessageBox.
  /// <summary>
  /// Class the attempts to mimic the behavior of the Windows MessageBox. This values of this
  ///   can be localized when used in an application with access to the engine.
  /// </summary>
  public class TSMessageBox : Form
  {
    private RichTextBox mMessageText;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private Container components = null;

    private PictureBox mPictureBox;
    private Button button1;
    private Button button2;
    private Button button3;
    /// <summary>
    /// Must be set before InitButtons runs, because the button captions are read from the engine's
    /// strings.
    /// </summary>
    private Engine mEngine;
    private bool mAllowResizeBasedOnMessageText;

    /// <summary>
    /// The order matters: the text is set before the handle is forced below, so the first
    /// ContentsResized event measures the real message.
    /// </summary>
    private TSMessageBox(Engine engine, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      InitializeComponent();
      
      mEngine = engine;
      mMessageText.Text = text; 
      this.Text = caption; 

      // Runs after mEngine is assigned, because InitButtons reads the localized captions through
      // it.
      this.InitButtons(buttons);
      this.InitIcon(icon);

      // text box size isn't correct until it has been resized once, so resize here.
      mAllowResizeBasedOnMessageText = true;
      // This is a bit of a hack. We are enabling the resizing ability just so we can
      // resize to accommodate the the message in the message box when the sizing occurs.
      // Set it to false to prevent resizing from user interaction.
      IntPtr handle = mMessageText.Handle; // Have to call this to cause resize to occur.
      // From here on, ContentsResized events do not change the form height, so later reflows and
      // user resizing leave it as it is.
      mAllowResizeBasedOnMessageText = false; 

      // Read-only but enabled so there is a scrollbar and not too many color changes.
      MiscUtil.MakeRichTextBoxReadOnly(mMessageText, true);
    }

    public static DialogResult Show(Engine engine, string text) { return TSMessageBox.Show(engine, null, text, "", MessageBoxButtons.OK, MessageBoxIcon.None); }
    public static DialogResult Show(Engine engine, string text, string caption) { return TSMessageBox.Show(engine, null, text, caption, MessageBoxButtons.OK, MessageBoxIcon.None); }
    public static DialogResult Show(Engine engine, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon) { return TSMessageBox.Show(engine, null, text, caption, buttons, icon); }

    /// <summary>
    /// The box is capped at half the height of the owner's screen, or of the primary screen when
    /// there is no Control owner. For example, a 1080-pixel screen limits it to 540 pixels, and the
    /// read-only text box scrolls the rest.
    /// </summary>
    public static DialogResult Show(Engine engine, IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
    {
      using (TSMessageBox tsmb = new TSMessageBox(engine, text, caption, buttons, icon))
      {
        System.Drawing.Rectangle rect;
        // An IWin32Window that is not a Control cannot be placed on a screen this way, so the
        // primary screen is used for sizing, though it is still passed as the dialog owner.
        if ((owner != null) && (owner is Control))
        {
          rect = System.Windows.Forms.Screen.GetBounds((Control)owner);
        }
        else
        {
          rect = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
        }

        // Resize the message box if required.
        if (tsmb.Height > (rect.Height / 2))
        {
          tsmb.Height = rect.Height / 2;
        }
        if (owner != null)
        {
          return tsmb.ShowDialog(owner);
        }
        else
        {
          return tsmb.ShowDialog();
        }
      }
    }

    // Sets the form icon and the picture box image for the requested icon type,
    // or hides the picture box when there is no icon.
    private void InitIcon(MessageBoxIcon icon)
    {
      // Reset first because the default branch hides the picture box and widens the text into the
      // freed space.
      mPictureBox.Visible = true;

      switch (icon)
      {
      case MessageBoxIcon.Asterisk:
        this.Icon = System.Drawing.SystemIcons.Asterisk;
        this.mPictureBox.Image = System.Drawing.SystemIcons.Asterisk.ToBitmap();
        break;
      case MessageBoxIcon.Hand: // Hand and Stop are the same thing.
        this.Icon = System.Drawing.SystemIcons.Error;
        this.mPictureBox.Image = System.Drawing.SystemIcons.Error.ToBitmap();
        break;
      case MessageBoxIcon.Exclamation:
        this.Icon = System.Drawing.SystemIcons.Exclamation;
        this.mPictureBox.Image = System.Drawing.SystemIcons.Exclamation.ToBitmap();
        break;
      case MessageBoxIcon.Question:
        this.Icon = System.Drawing.SystemIcons.Question;
        this.mPictureBox.Image = System.Drawing.SystemIcons.Question.ToBitmap();
        break;
      default:
        this.mPictureBox.Visible = false;

        // When there's no Icon, move the labels over to use that space.
        int picturePadding = this.mMessageText.Left - this.mPictureBox.Left;
        this.mMessageText.Left = this.mPictureBox.Left;
        this.mMessageText.Width += picturePadding;
        break;
      }
    }

    // Sets the text, dialog result and visibility of the three buttons
    // for the requested button combination.
    private void InitButtons(MessageBoxButtons buttons)
    {
      // The buttons are right-anchored. Hidden ones leave gaps on the left, so the visible buttons
      // always end at button3 on the right edge.
      button1.Visible = true;
      button2.Visible = true;
      button3.Visible = true;

      switch (buttons)
      {
      case MessageBoxButtons.AbortRetryIgnore:
        this.button1.Visible = true;
        this.button2.Visible = true;
        this.button3.Visible = true;
        
        this.button1.Text = MiscUtil.RString(mEngine, "COMMON_DIALOG", "ABORT");
        this.button2.Text = MiscUtil.RString(mEngine, "COMMON_DIALOG", "RETRY");
        this.button3.Text = MiscUtil.RString(mEngine, "COMMON_DIALOG", "IGNORE");
        
        this.button1.DialogResult = DialogResult.Abort;
        this.button2.DialogResult = DialogResult.Retry;
        this.button3.DialogResult = DialogResult.Ignore;

        // No CancelButton is set, so Escape does not close the dialog with a result here.
        this.AcceptButton = this.button2; // retry is the default
        break;
      case MessageBoxButtons.OKCancel:
        this.button1.Visible = false;
        this.button2.Visible = true;
        this.button3.Visible = true;
        
        this.button2.Text = MiscUtil.RString(mEngine, "COMMON_DIALOG", "OK");
        this.button3.Text = MiscUtil.RString(mEngine, "COMMON_DIALOG", "CANCEL");

        this.button2.DialogResult = DialogResult.OK;
        this.button3.DialogResult = DialogResult.Cancel;

        this.AcceptButton = this.button2; // OK is the default
        this.CancelButton = this.button3;
        break;
      case MessageBoxButtons.RetryCancel:
        this.button1.Visible = false;
        this.button2.Visible = true;
        this.button3.Visible = true;
        
        this.button2.Text = MiscUtil.RString(mEngine, "COMMON_DIALOG", "RETRY");
        this.button3.Text = MiscUtil.RString(mEngine, "COMMON_DIALOG", "CANCEL");

        this.button2.DialogResult = DialogResult.Retry;
        this.button3.DialogResult = DialogResult.Cancel;

        this.AcceptButton = this.button2; // Retry is the default
        this.CancelButton = this.button3;
        break;
      case MessageBoxButtons.YesNo:
        this.button1.Visible = false;
        this.button2.Visible = true;
        this.button3.Visible = true;
        
        this.button2.Text = MiscUtil.RString(mEngine, "COMMON_DIALOG", "YES");
        this.button3.Text = MiscUtil.RString(mEngine, "COMMON_DIALOG", "NO");

        this.button2.DialogResult = DialogResult.Yes;
        this.button3.DialogResult = DialogResult.No;

        // Only YesNo makes No the AcceptButton, and it also has no CancelButton, so Escape does
        // nothing.
        this.AcceptButton = this.button3; // No is the default
        break;
      case MessageBoxButtons.YesNoCancel:
        this.button1.Visible = true;
        this.button2.Visible = true;
        this.button3.Visible = true;
        
        this.button1.Text = MiscUtil.RString(mEngine, "COMMON_DIALOG", "YES");
        this.button2.Text = MiscUtil.RString(mEngine, "COMMON_DIALOG", "NO");
        this.button3.Text = MiscUtil.RString(mEngine, "COMMON_DIALOG", "CANCEL");

        this.button1.DialogResult = DialogResult.Yes;
        this.button2.DialogResult = DialogResult.No;
        this.button3.DialogResult = DialogResult.Cancel;

        this.AcceptButton = this.button2; // No is the default
        this.CancelButton = this.button3;
        break;
      default: // OK
        this.button1.Visible = false;
        this.button2.Visible = false;
        this.button3.Visible = true;
        
        this.button3.Text = MiscUtil.RString(mEngine, "COMMON_DIALOG", "OK");

        this.button3.DialogResult = DialogResult.OK;
        // The single button is both the Accept and Cancel button, so Enter and Escape both return
        // OK.
        this.AcceptButton = this.button3; // OK is the default
        this.CancelButton = this.button3;
        break;
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The designer leaves components null, so only an existing container is disposed.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.mMessageText = new System.Windows.Forms.RichTextBox();
      this.button3 = new System.Windows.Forms.Button();
      this.button2 = new System.Windows.Forms.Button();
      this.mPictureBox = new System.Windows.Forms.PictureBox();
      this.button1 = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // mMessageText
      // 
      this.mMessageText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.mMessageText.BackColor = System.Drawing.SystemColors.Control;
      this.mMessageText.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.mMessageText.Location = new System.Drawing.Point(58, 12);
      this.mMessageText.Name = "mMessageText";
      this.mMessageText.Size = new System.Drawing.Size(479, 17);
      this.mMessageText.TabIndex = 3;
      this.mMessageText.Text = "";
      this.mMessageText.ContentsResized += new ContentsResizedEventHandler(mMessageText_ContentsResized);
      // 
      // button3
      // 
      this.button3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.button3.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.button3.Location = new System.Drawing.Point(453, 35);
      this.button3.Name = "button3";
      this.button3.Size = new System.Drawing.Size(88, 23);
      this.button3.TabIndex = 2;
      this.button3.Text = "button3";
      // 
      // button2
      // 
      this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.button2.Location = new System.Drawing.Point(357, 35);
      this.button2.Name = "button2";
      this.button2.Size = new System.Drawing.Size(88, 23);
      this.button2.TabIndex = 1;
      this.button2.Text = "button2";
      // 
      // mPictureBox
      // 
      this.mPictureBox.Location = new System.Drawing.Point(12, 12);
      this.mPictureBox.Name = "mPictureBox";
      this.mPictureBox.Size = new System.Drawing.Size(40, 40);
      this.mPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.mPictureBox.TabIndex = 4;
      this.mPictureBox.TabStop = false;
      // 
      // button1
      // 
      this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.button1.Location = new System.Drawing.Point(261, 35);
      this.button1.Name = "button1";
      this.button1.Size = new System.Drawing.Size(88, 23);
      this.button1.TabIndex = 0;
      this.button1.Text = "button1";
      // 
      // TSMessageBox
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(549, 65);
      this.Controls.Add(this.button1);
      this.Controls.Add(this.mPictureBox);
      this.Controls.Add(this.button2);
      this.Controls.Add(this.button3);
      this.Controls.Add(this.mMessageText);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TSMessageBox";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "TSMessageBox";
      ((System.ComponentModel.ISupportInitialize)(this.mPictureBox)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    // Just method to resize the height of the form based on the contents of the RichTextBox.
    private void mMessageText_ContentsResized(object sender, ContentsResizedEventArgs e)
    {
      if (mAllowResizeBasedOnMessageText)
      {
        // This only ever grows the form. For example, if the content needs 60 pixels and the box
        // is 17 high, the form gets 43 pixels taller. A negative offset never shrinks it.
        int resizeHeightOffset = e.NewRectangle.Height - mMessageText.Size.Height;
        if (resizeHeightOffset > 0)
        {
          this.Height += resizeHeightOffset;
        }
      }
    }
  }
}
