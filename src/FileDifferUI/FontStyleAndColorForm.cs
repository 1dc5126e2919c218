/*
 * Three Windows Forms classes for a file-compare user interface. The first is a modal dialog that
 * polls an external process and closes with OK once the process has exited; its Cancel button
 * closes it with Cancel. The second is a dialog for editing a font style and a background and
 * foreground color. It previews them in a sample text box and keeps its own FontStyle field in
 * step with four check boxes, and callers read the results from its properties. The third is an
 * owner-drawn combo box that lists fixed named colors plus an optional custom entry.
 * InitializeControl must fill that combo box before its Color setter can select anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace FileDifferUI
{
    /// <summary>
    /// Because ControlBox is false, the only ways to close this dialog are the timer setting
    /// DialogResult to OK or the Cancel button, whose DialogResult is Cancel.
    /// </summary>
    public class WaitForExternalProcessForm : Form
    {
        public WaitForExternalProcessForm(Process processToWaitFor, ITranslator translator)
        {
            // InitializeComponent has to run first, because it creates the label, button and timer
            // that the following lines configure.
            InitializeComponent();
            mProcessToWaitFor = processToWaitFor;
            this.Text = translator.Translate("WAIT_FOR_EXTERNAL_PROCESS_TITLE");
            mMessageLabel.Text = translator.Translate("WAIT_FOR_EXTERNAL_PROCESS_MESSAGE");
            // The Cancel text is looked up under the "COMMON_DLG" category instead of this
            // dialog's own strings.
            mCancelButton.Text = translator.Translate("CANCEL", "COMMON_DLG");
            // No Interval is set in InitializeComponent, so the timer ticks at the Windows Forms
            // default of 100 ms from the moment the form is constructed.
            mCheckExternalProcessTimer.Start();
        }

        private void mCheckExternalProcessTimer_Tick(object sender, EventArgs e)
        {
            // WaitForExit(0) returns at once, and is true only if the process has already exited,
            // so polling never blocks the UI thread. Assigning DialogResult on a modal form closes
            // it.
            if (mProcessToWaitFor.WaitForExit(0))
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mMessageLabel = new System.Windows.Forms.Label();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mCheckExternalProcessTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // mMessageLabel
            // 
            this.mMessageLabel.AutoSize = true;
            this.mMessageLabel.Location = new System.Drawing.Point(13, 13);
            this.mMessageLabel.Name = "mMessageLabel";
            this.mMessageLabel.Size = new System.Drawing.Size(190, 13);
            this.mMessageLabel.TabIndex = 0;
            this.mMessageLabel.Text = "WAITING_FOR_PROCESS_TO_EXIT";
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(102, 99);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(87, 23);
            this.mCancelButton.TabIndex = 1;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mCheckExternalProcessTimer
            // 
            this.mCheckExternalProcessTimer.Tick += new System.EventHandler(this.mCheckExternalProcessTimer_Tick);
            // 
            // WaitForExternalProcessForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 134);
            this.ControlBox = false;
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mMessageLabel);
            this.Name = "WaitForExternalProcessForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WAIT_FOR_PROCESS";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Only polled here; the form never disposes this process.
        /// </summary>
        private System.Diagnostics.Process mProcessToWaitFor;

        /// <summary>
        /// The timer is created with this container, so disposing it in Dispose also disposes the
        /// timer.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label mMessageLabel;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Timer mCheckExternalProcessTimer;
    }

    public class FontStyleAndColorForm : Form
    {
        public FontStyleAndColorForm(Engine engine, FontStyle fontStyle, Color bgColor, Color fgColor)
        {
            InitializeComponent();
            // One ColorDialog is shared by both Custom buttons. FullOpen shows the custom-color
            // section straight away.
            mColorDialog = new ColorDialog();
            mColorDialog.FullOpen = true;
            MiscUtil.Translate(engine, "FILE_DIFFER", this);
            // InitializeControl fills each combo box and selects the matching entry. A Color.Empty
            // argument falls back to black.
            mBGColorComboBox.InitializeControl(engine, bgColor);
            mFGColorComboBox.InitializeControl(engine, fgColor);
            // Setting Checked below fires the CheckedChanged handlers, which OR into mFontStyle,
            // so it already holds the incoming style and those handlers only re-add flags that are
            // already present.
            mFontStyle = fontStyle;
            if ((mFontStyle & FontStyle.Bold) != 0)
            {
                mBoldCheckBox.Checked = true;
            }
            if ((mFontStyle & FontStyle.Italic) != 0)
            {
                mItalicCheckBox.Checked = true;
            }
            if ((mFontStyle & FontStyle.Strikeout) != 0)
            {
                mStrikeThroughCheckBox.Checked = true;
            }
            if ((mFontStyle & FontStyle.Underline) != 0)
            {
                mUnderlineCheckBox.Checked = true;
            }
            mSampleTextBox.Text = MiscUtil.RString(engine, "FILE_DIFFER", "SAMPLE_TEXT");
            mSampleTextBox.BackColor = bgColor;
            mSampleTextBox.ForeColor = fgColor;
            // new Font(prototype, style) keeps the designer's family and 10 pt size and changes
            // only the style.
            mSampleTextBox.Font = new Font(mSampleTextBox.Font, mFontStyle);
        }

        public FontStyle FontStyle
        {
            get { return mFontStyle; }
        }

        /// <summary>
        /// These properties are not reverted when the dialog is cancelled, so the caller has to
        /// check DialogResult before using them.
        /// </summary>
        public Color BackGroundColor
        {
            get { return mBGColorComboBox.Color; }
        }

        public Color ForeGroundColor
        {
            get { return mFGColorComboBox.Color; }
        }

        /// <summary>
        /// The dialog opens on the current color. On OK, the combo's Color setter selects the
        /// matching named entry or the custom entry, and the preview is updated here because a
        /// programmatic selection raises no SelectionChangeCommitted. Cancel changes nothing.
        /// </summary>
        private void mBGColorButton_Click(object sender, EventArgs e)
        {
            mColorDialog.Color = mBGColorComboBox.Color;
            if (mColorDialog.ShowDialog() == DialogResult.OK)
            {
                mBGColorComboBox.Color = mColorDialog.Color;
                mSampleTextBox.BackColor = mColorDialog.Color;
            }
        }

        private void mFGCustomColorButton_Click(object sender, EventArgs e)
        {
            mColorDialog.Color = mFGColorComboBox.Color;
            if (mColorDialog.ShowDialog() == DialogResult.OK)
            {
                mFGColorComboBox.Color = mColorDialog.Color;
                mSampleTextBox.ForeColor = mColorDialog.Color;
            }
        }

        /// <summary>
        /// ColorPickerComboBox.OnSelectionChangeCommitted updates its Color before raising this
        /// event, so the value read here is already the new choice. Picking the custom entry keeps
        /// the last custom color.
        /// </summary>
        private void mBGColorComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ColorPickerComboBox colorPickerComboBox = sender as ColorPickerComboBox;
            mSampleTextBox.BackColor = colorPickerComboBox.Color;
        }

        private void mFGColorComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ColorPickerComboBox colorPickerComboBox = sender as ColorPickerComboBox;
            mSampleTextBox.ForeColor = colorPickerComboBox.Color;
        }

        /// <summary>
        /// Bold is 1, Italic 2, Underline 4 and Strikeout 8. For example, Bold|Italic (3) with Bold
        /// unchecked gives 3 &amp; ~1 = 2, which is Italic alone. The other three handlers follow
        /// the same pattern.
        /// </summary>
        private void mBoldCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (mBoldCheckBox.Checked)
            {
                mFontStyle |= FontStyle.Bold;
            }
            else
            {
                mFontStyle &= ~FontStyle.Bold;
            }
            mSampleTextBox.Font = new Font(mSampleTextBox.Font, mFontStyle);
        }

        private void mUnderlineCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (mUnderlineCheckBox.Checked)
            {
                mFontStyle |= FontStyle.Underline;
            }
            else
            {
                mFontStyle &= ~FontStyle.Underline;
            }
            mSampleTextBox.Font = new Font(mSampleTextBox.Font, mFontStyle);
        }

        private void mItalicCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (mItalicCheckBox.Checked)
            {
                mFontStyle |= FontStyle.Italic;
            }
            else
            {
                mFontStyle &= ~FontStyle.Italic;
            }
            mSampleTextBox.Font = new Font(mSampleTextBox.Font, mFontStyle);
        }

        private void mStrikeThroughCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (mStrikeThroughCheckBox.Checked)
            {
                mFontStyle |= FontStyle.Strikeout;
            }
            else
            {
                mFontStyle &= ~FontStyle.Strikeout;
            }
            mSampleTextBox.Font = new Font(mSampleTextBox.Font, mFontStyle);
        }

        private void FontStyleAndColorForm_Load(object sender, EventArgs e)
        {
            // Centres the dialog over its owner when it is first shown.
            this.CenterToParent();
        }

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
            this.mFontStyleGoupBox = new System.Windows.Forms.GroupBox();
            this.mStrikeThroughCheckBox = new System.Windows.Forms.CheckBox();
            this.mUnderlineCheckBox = new System.Windows.Forms.CheckBox();
            this.mItalicCheckBox = new System.Windows.Forms.CheckBox();
            this.mBoldCheckBox = new System.Windows.Forms.CheckBox();
            this.mBGCustomColorButton = new System.Windows.Forms.Button();
            this.mFGCustomColorButton = new System.Windows.Forms.Button();
            this.mFGColorLabel = new System.Windows.Forms.Label();
            this.mBGColorLabel = new System.Windows.Forms.Label();
            this.mOKButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mSampleTextBox = new System.Windows.Forms.TextBox();
            this.mFGColorComboBox = new FileDifferUI.ColorPickerComboBox();
            this.mBGColorComboBox = new FileDifferUI.ColorPickerComboBox();
            this.mFontStyleGoupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // mFontStyleGoupBox
            // 
            this.mFontStyleGoupBox.Controls.Add(this.mStrikeThroughCheckBox);
            this.mFontStyleGoupBox.Controls.Add(this.mUnderlineCheckBox);
            this.mFontStyleGoupBox.Controls.Add(this.mItalicCheckBox);
            this.mFontStyleGoupBox.Controls.Add(this.mBoldCheckBox);
            this.mFontStyleGoupBox.Location = new System.Drawing.Point(14, 112);
            this.mFontStyleGoupBox.Name = "mFontStyleGoupBox";
            this.mFontStyleGoupBox.Size = new System.Drawing.Size(235, 75);
            this.mFontStyleGoupBox.TabIndex = 0;
            this.mFontStyleGoupBox.TabStop = false;
            this.mFontStyleGoupBox.Text = "FONTSTYLE";
            // 
            // mStrikeThroughCheckBox
            // 
            this.mStrikeThroughCheckBox.AutoSize = true;
            this.mStrikeThroughCheckBox.Location = new System.Drawing.Point(102, 44);
            this.mStrikeThroughCheckBox.Name = "mStrikeThroughCheckBox";
            this.mStrikeThroughCheckBox.Size = new System.Drawing.Size(120, 17);
            this.mStrikeThroughCheckBox.TabIndex = 3;
            this.mStrikeThroughCheckBox.Text = "STRIKETHROUGH";
            this.mStrikeThroughCheckBox.UseVisualStyleBackColor = true;
            this.mStrikeThroughCheckBox.CheckedChanged += new System.EventHandler(this.mStrikeThroughCheckBox_CheckedChanged);
            // 
            // mUnderlineCheckBox
            // 
            this.mUnderlineCheckBox.AutoSize = true;
            this.mUnderlineCheckBox.Location = new System.Drawing.Point(102, 20);
            this.mUnderlineCheckBox.Name = "mUnderlineCheckBox";
            this.mUnderlineCheckBox.Size = new System.Drawing.Size(89, 17);
            this.mUnderlineCheckBox.TabIndex = 2;
            this.mUnderlineCheckBox.Text = "UNDERLINE";
            this.mUnderlineCheckBox.UseVisualStyleBackColor = true;
            this.mUnderlineCheckBox.CheckedChanged += new System.EventHandler(this.mUnderlineCheckBox_CheckedChanged);
            // 
            // mItalicCheckBox
            // 
            this.mItalicCheckBox.AutoSize = true;
            this.mItalicCheckBox.Location = new System.Drawing.Point(7, 44);
            this.mItalicCheckBox.Name = "mItalicCheckBox";
            this.mItalicCheckBox.Size = new System.Drawing.Size(59, 17);
            this.mItalicCheckBox.TabIndex = 1;
            this.mItalicCheckBox.Text = "ITALIC";
            this.mItalicCheckBox.UseVisualStyleBackColor = true;
            this.mItalicCheckBox.CheckedChanged += new System.EventHandler(this.mItalicCheckBox_CheckedChanged);
            // 
            // mBoldCheckBox
            // 
            this.mBoldCheckBox.AutoSize = true;
            this.mBoldCheckBox.Location = new System.Drawing.Point(7, 20);
            this.mBoldCheckBox.Name = "mBoldCheckBox";
            this.mBoldCheckBox.Size = new System.Drawing.Size(55, 17);
            this.mBoldCheckBox.TabIndex = 0;
            this.mBoldCheckBox.Text = "BOLD";
            this.mBoldCheckBox.UseVisualStyleBackColor = true;
            this.mBoldCheckBox.CheckedChanged += new System.EventHandler(this.mBoldCheckBox_CheckedChanged);
            // 
            // mBGCustomColorButton
            // 
            this.mBGCustomColorButton.Location = new System.Drawing.Point(174, 31);
            this.mBGCustomColorButton.Name = "mBGCustomColorButton";
            this.mBGCustomColorButton.Size = new System.Drawing.Size(75, 23);
            this.mBGCustomColorButton.TabIndex = 3;
            this.mBGCustomColorButton.Text = "CUSTOM";
            this.mBGCustomColorButton.UseVisualStyleBackColor = true;
            this.mBGCustomColorButton.Click += new System.EventHandler(this.mBGColorButton_Click);
            // 
            // mFGCustomColorButton
            // 
            this.mFGCustomColorButton.Location = new System.Drawing.Point(174, 73);
            this.mFGCustomColorButton.Name = "mFGCustomColorButton";
            this.mFGCustomColorButton.Size = new System.Drawing.Size(75, 25);
            this.mFGCustomColorButton.TabIndex = 3;
            this.mFGCustomColorButton.Text = "CUSTOM";
            this.mFGCustomColorButton.UseVisualStyleBackColor = true;
            this.mFGCustomColorButton.Click += new System.EventHandler(this.mFGCustomColorButton_Click);
            // 
            // mFGColorLabel
            // 
            this.mFGColorLabel.AutoSize = true;
            this.mFGColorLabel.Location = new System.Drawing.Point(11, 60);
            this.mFGColorLabel.Name = "mFGColorLabel";
            this.mFGColorLabel.Size = new System.Drawing.Size(116, 13);
            this.mFGColorLabel.TabIndex = 4;
            this.mFGColorLabel.Text = "ITEM_FOREGROUND";
            // 
            // mBGColorLabel
            // 
            this.mBGColorLabel.AutoSize = true;
            this.mBGColorLabel.Location = new System.Drawing.Point(11, 12);
            this.mBGColorLabel.Name = "mBGColorLabel";
            this.mBGColorLabel.Size = new System.Drawing.Size(115, 13);
            this.mBGColorLabel.TabIndex = 5;
            this.mBGColorLabel.Text = "ITEM_BACKGROUND";
            // 
            // mOKButton
            // 
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(83, 268);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 6;
            this.mOKButton.Text = "OK";
            this.mOKButton.UseVisualStyleBackColor = true;
            // 
            // mCancelButton
            // 
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(174, 268);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 7;
            this.mCancelButton.Text = "CANCEL";
            this.mCancelButton.UseVisualStyleBackColor = true;
            // 
            // mSampleTextBox
            // 
            this.mSampleTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mSampleTextBox.Location = new System.Drawing.Point(16, 199);
            this.mSampleTextBox.Multiline = true;
            this.mSampleTextBox.Name = "mSampleTextBox";
            this.mSampleTextBox.Size = new System.Drawing.Size(233, 55);
            this.mSampleTextBox.TabIndex = 9;
            this.mSampleTextBox.Text = "\r\nSAMPLE_TEXT";
            this.mSampleTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // mFGColorComboBox
            // 
            this.mFGColorComboBox.Color = System.Drawing.Color.Empty;
            this.mFGColorComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.mFGColorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mFGColorComboBox.FormattingEnabled = true;
            this.mFGColorComboBox.ItemHeight = 20;
            this.mFGColorComboBox.Location = new System.Drawing.Point(11, 76);
            this.mFGColorComboBox.Name = "mFGColorComboBox";
            this.mFGColorComboBox.Size = new System.Drawing.Size(157, 26);
            this.mFGColorComboBox.TabIndex = 2;
            this.mFGColorComboBox.SelectionChangeCommitted += new System.EventHandler(this.mFGColorComboBox_SelectionChangeCommitted);
            // 
            // mBGColorComboBox
            // 
            this.mBGColorComboBox.Color = System.Drawing.Color.Empty;
            this.mBGColorComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.mBGColorComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.mBGColorComboBox.FormattingEnabled = true;
            this.mBGColorComboBox.ItemHeight = 20;
            this.mBGColorComboBox.Location = new System.Drawing.Point(12, 28);
            this.mBGColorComboBox.Name = "mBGColorComboBox";
            this.mBGColorComboBox.Size = new System.Drawing.Size(156, 26);
            this.mBGColorComboBox.TabIndex = 1;
            this.mBGColorComboBox.SelectionChangeCommitted += new System.EventHandler(this.mBGColorComboBox_SelectionChangeCommitted);
            // 
            // FontStyleAndColorForm
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(266, 303);
            this.Controls.Add(this.mSampleTextBox);
            this.Controls.Add(this.mCancelButton);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mBGColorLabel);
            this.Controls.Add(this.mFGColorLabel);
            this.Controls.Add(this.mFGCustomColorButton);
            this.Controls.Add(this.mBGCustomColorButton);
            this.Controls.Add(this.mFGColorComboBox);
            this.Controls.Add(this.mBGColorComboBox);
            this.Controls.Add(this.mFontStyleGoupBox);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FontStyleAndColorForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "FONTSTYLE_AND_COLOR_FORM";
            this.Load += new System.EventHandler(this.FontStyleAndColorForm_Load);
            this.mFontStyleGoupBox.ResumeLayout(false);
            this.mFontStyleGoupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Holds the style that the FontStyle property returns, kept in sync by the four check-box
        /// handlers.
        /// </summary>
        private FontStyle mFontStyle;
        private System.Windows.Forms.ColorDialog mColorDialog;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox mFontStyleGoupBox;
        private FileDifferUI.ColorPickerComboBox mBGColorComboBox;
        private FileDifferUI.ColorPickerComboBox mFGColorComboBox;
        private System.Windows.Forms.CheckBox mStrikeThroughCheckBox;
        private System.Windows.Forms.CheckBox mUnderlineCheckBox;
        private System.Windows.Forms.CheckBox mItalicCheckBox;
        private System.Windows.Forms.CheckBox mBoldCheckBox;
        private System.Windows.Forms.Button mBGCustomColorButton;
        private System.Windows.Forms.Button mFGCustomColorButton;
        private System.Windows.Forms.Label mFGColorLabel;
        private System.Windows.Forms.Label mBGColorLabel;
        private System.Windows.Forms.Button mOKButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.TextBox mSampleTextBox;
    }

    public class ColorPickerComboBox : ComboBox
    {
        /// <summary>
        /// OwnerDrawFixed makes OnDrawItem paint every item, and DropDownList stops typed text. The
        /// list stays empty until InitializeControl runs.
        /// </summary>
        public ColorPickerComboBox()
        {
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.ItemHeight = 20;
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            mColorList = new List<ColorAndText>(20);
        }

        /// <summary>
        /// Appends every entry each time it is called, so a second call would duplicate the named
        /// colors in both mColorList and Items.
        /// </summary>
        public void InitializeControl(Engine engine, Color color)
        {
            mColor = color;
            mCustomString = MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_CUSTOM");
            mColorList.Add(new ColorAndText(Color.Black, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_BLACK")));
            mColorList.Add(new ColorAndText(Color.Blue, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_BLUE")));
            mColorList.Add(new ColorAndText(Color.Brown, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_BROWN")));
            mColorList.Add(new ColorAndText(Color.Coral, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_CORAL")));
            mColorList.Add(new ColorAndText(Color.Cyan, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_CYAN")));
            mColorList.Add(new ColorAndText(Color.Gray, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_GRAY")));
            mColorList.Add(new ColorAndText(Color.Green, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_GREEN")));
            mColorList.Add(new ColorAndText(Color.LightGray, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_LIGHTGRAY")));
            mColorList.Add(new ColorAndText(Color.Lime, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_LIME")));
            mColorList.Add(new ColorAndText(Color.Magenta, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_MAGENTA")));
            mColorList.Add(new ColorAndText(Color.Maroon, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_MAROON")));
            mColorList.Add(new ColorAndText(Color.Navy, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_NAVY")));
            mColorList.Add(new ColorAndText(Color.Olive, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_OLIVE")));
            mColorList.Add(new ColorAndText(Color.Purple, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_PURPLE")));
            mColorList.Add(new ColorAndText(Color.Red, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_RED")));
            mColorList.Add(new ColorAndText(Color.Silver, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_SILVER")));
            mColorList.Add(new ColorAndText(Color.Teal, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_TEAL")));
            mColorList.Add(new ColorAndText(Color.White, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_WHITE")));
            mColorList.Add(new ColorAndText(Color.Yellow, MiscUtil.RString(engine, "FILE_DIFFER", "COLOR_YELLOW")));
            // Items holds only the display strings. Index i in Items corresponds to mColorList[i],
            // which OnDrawItem and OnSelectionChangeCommitted rely on.
            foreach (ColorAndText colorAndText in mColorList)
            {
                this.Items.Add(colorAndText.mText);
            }
            int selectedIndex = -1;
            // System.Drawing.Color equality also compares the named-color state, so Color.Red
            // matches index 14, but Color.FromArgb(255, 0, 0) matches nothing and gets the custom
            // entry appended at index 19.
            if (mColor != Color.Empty)
            {
                for (int i = 0; i < mColorList.Count; i++)
                {
                    if (mColorList[i].mColor == mColor)
                    {
                        selectedIndex = i;
                        break;
                    }
                }
                if (selectedIndex < 0)
                {
                    selectedIndex = this.Items.Add(mCustomString);
                }
            }
            else
            {
                // An empty color selects the first entry and becomes Black, so Color never returns
                // Empty after initialization.
                selectedIndex = 0;
                mColor = Color.Black;
            }
            this.SelectedIndex = selectedIndex;
        }

        public Color Color
        {
            get
            {
                return mColor;
            }
            set
            {
                mColor = value;
                // Before InitializeControl the list is empty, so the designer's Color.Empty
                // assignment only stores the value.
                if (mColorList.Count > 0)
                {
                    int index = -1;
                    // There is no break, so the last match would win. The named colors are
                    // distinct, so at most one entry matches.
                    for (int i = 0; i < mColorList.Count; i++)
                    {
                        if (mColorList[i].mColor == mColor)
                        {
                            index = i;
                        }
                    }
                    // Any other color maps to the custom entry at index mColorList.Count.
                    // Comparing the two counts ensures the custom string is added only once.
                    if (index < 0)
                    {
                        index = mColorList.Count;
                        if (this.Items.Count == mColorList.Count)
                        {
                            this.Items.Add(mCustomString);
                        }
                    }
                    // A programmatic SelectedIndex change does not raise SelectionChangeCommitted,
                    // so callers update any preview themselves.
                    this.SelectedIndex = index;
                }
            }
        }

        /// <summary>
        /// Pairs a swatch color with its translated display name.
        /// </summary>
        private class ColorAndText
        {
            public ColorAndText(Color color, string text)
            {
                mColor = color;
                mText = text;
            }
            public Color mColor;
            public string mText;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            int itemIndex = e.Index;
            // The index is -1 when there is no item to draw, and then nothing is painted.
            if (itemIndex >= 0)
            {
                Color drawColor = Color.Empty;
                String drawString = this.Items[e.Index].ToString();
                // Named entries use their own color and text. The custom entry is painted with the
                // current mColor, so its swatch shows the last custom color.
                if (itemIndex < mColorList.Count)
                {
                    drawColor = mColorList[itemIndex].mColor;
                    drawString = mColorList[itemIndex].mText;
                }
                else
                {
                    drawColor = mColor;
                }

                e.DrawBackground();
                Rectangle bounds = e.Bounds;
                SizeF textSize = e.Graphics.MeasureString(drawString, e.Font);
                // The swatch is a square as tall as the text, 2 px from the left and vertically
                // centred. For example, with a bounds height of 20 and a text height of 13, its
                // top is bounds.Y + 3.
                Rectangle rectangle1 = new Rectangle(bounds.X + 2, bounds.Y + (bounds.Height - (int)textSize.Height) / 2,
                    (int)textSize.Height, (int)textSize.Height);
                // The fill is inset by one pixel so the black outline drawn next stays visible.
                Rectangle rectangle2 = new Rectangle(rectangle1.X + 1, rectangle1.Y + 1, rectangle1.Width - 1, rectangle1.Height - 1);
                Pen pen = new Pen(System.Drawing.Color.Black);
                e.Graphics.DrawRectangle(pen, rectangle1);
                Brush brush = new SolidBrush(drawColor);
                e.Graphics.FillRectangle(brush, rectangle2);
                brush.Dispose();
                // The text starts after the swatch plus a 4 px gap, so with a 13 px text height it
                // starts at bounds.X + 17.
                RectangleF textRectangle = new RectangleF(bounds.X + textSize.Height + 4, bounds.Y + (bounds.Height - textSize.Height) / 2, textSize.Width, textSize.Height);
                e.Graphics.DrawString(drawString, e.Font,
                    System.Drawing.SystemBrushes.ControlText, textRectangle,
                    System.Drawing.StringFormat.GenericDefault);
                e.DrawFocusRectangle();
            }
        }

        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            // Only a named entry changes mColor, so choosing the custom entry keeps the current
            // custom color. This must happen before the base call, because the base raises the
            // event that the form handles by reading Color.
            if (this.SelectedIndex < mColorList.Count)
            {
                mColor = mColorList[this.SelectedIndex].mColor;
            }
            base.OnSelectionChangeCommitted(e);
        }

        /// <summary>
        /// Stays Empty until InitializeControl or the Color setter assigns it.
        /// </summary>
        private Color mColor = Color.Empty;
        private List<ColorAndText> mColorList;
        private string mCustomString;
    }
}
