/*
 * Shows one or more step settings panels in a modal dialog over a single step, and reports a new
 * sequence-file change count when the user accepts an edit. The constructor wires each panel to a
 * StepSettingsPanelDialogManager, places the panels directly on the form or on tabs, and sizes the
 * form around them. EditStep runs DoEditStep through MiscUtil.CallInStaThread; DoEditStep backs up
 * the step, shows the dialog, and restores the backup on Cancel. OnFormClosed records whether any
 * edit command succeeded, and DoEditStep reads that flag to pick the change count. Static entry
 * points build the panel sets for stream loop, sweep loop, parametric sweep and configurable
 * steps.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using System.Drawing;
using NationalInstruments.TestStand.TSUtils;
using static NationalInstruments.TestStand.SeqEdit.Support.SimpleStepSettingsPanelDialog;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This is a dialog to edit the settings of a Step.
    /// </summary>
    public class SimpleStepSettingsPanelDialog : Form
    {
        /// <summary>
        /// Bit flags for the axes along which the user may enlarge the dialog. ApplySizingOptions
        /// turns each set bit into an effectively unbounded maximum on that axis, and None also
        /// hides the size grip.
        /// </summary>
        [Flags]
        public enum AllowedSizing : uint
        {
            None = (0U),
            GrowX = (1U << 0),
            GrowY = (1U << 1),
            GrowXY = (GrowX | GrowY),
        }

        //=================== CONSTANTS ===================

        private const int PADDING = 3;

        //=================== MEMBER VARIABLES ===================

        private readonly SequenceContext mContext;
        /// <summary>
        /// Binds the panels to the step being edited and tracks whether any of their edit commands
        /// succeeded.
        /// </summary>
        private readonly StepSettingsPanelDialogManager mStepSettingsPanelManager;
        /// <summary>
        /// Starts as the caller's change count. It is replaced by the file's count plus one only
        /// when the dialog closes without Cancel after a modifying edit, and EditStep returns it.
        /// </summary>
        private int mChangeCount;
        /// <summary>
        /// Set in OnFormClosed, which runs before ShowDialog returns, so DoEditStep can read it
        /// right after the dialog closes.
        /// </summary>
        private bool mModifiedFile;
        /// <summary>
        /// Panels in display order. Index 0 is also the panel whose help is used when there is no
        /// tab control.
        /// </summary>
        private readonly StepSettingsPanel[] mPanelTabs;
        /// <summary>
        /// Null when there is at most one panel, in which case the panel sits directly on the form.
        /// </summary>
        private readonly TabControl mTabControl;
        private readonly string mHelpFilePath;
        private readonly TSHelpManager.HelpIDs mHelpId;
        /// <summary>
        /// Invoked with the dialog result after ShowDialog returns, before the Cancel restore or
        /// the change-count update.
        /// </summary>
        private readonly Action<DialogResult> _mPostDialogCloseOperationDelegate;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button mHelpButton;
        private System.Windows.Forms.Button mCancelButton;
        private System.Windows.Forms.Button mOKButton;


        //=================== PROPERTIES ===================

        protected Engine Engine
        {
            // Requires mContext, which the constructor sets before the first translation call uses
            // this property.
            get { return mContext.Engine; }
        }

        //=================== PUBLIC METHODS ===================

        /// <summary>
        /// Constructs a SimplStepSettingsPanelDialog.
        /// </summary>
        public SimpleStepSettingsPanelDialog(SequenceContext sequenceContext, bool readOnly, int changeCount, string dialogTitle, StepSettingsPanel[] tabs, AllowedSizing sizingOptions, TSHelpManager.HelpIDs helpId, string helpFilePath = "", Action<DialogResult> postDialogCloseOperationDelegate = null)
        {
            // The panel array must be set before InitializeComponent and FixLayout, since the tab
            // decision and the sizing both read it. A single panel means no TabControl.
            mPanelTabs = tabs;
            mTabControl = ((mPanelTabs.Length <= 1) ? null : (mTabControl = new TabControl()));
            // InitializeComponent must run before FixLayout, which measures the Help, OK and
            // Cancel buttons that the designer code creates.
            InitializeComponent();
            FixLayout(sizingOptions);
            // Panels are added to the form or to tab pages after FixLayout has sized the dialog
            // from their designed sizes.
            InitializeStepSettingsPanel();
            // mContext is set here, before the loop below, because the Engine property reads it.
            mContext = sequenceContext;
            mHelpFilePath = helpFilePath;
            mHelpId = helpId;
            mChangeCount = changeCount;
            // The manager gives every panel the same edit manager and step collection, so edits
            // from any tab count toward one modified flag.
            mStepSettingsPanelManager = new StepSettingsPanelDialogManager(this, sequenceContext.Step, sequenceContext, readOnly);
            foreach (StepSettingsPanel panel in mPanelTabs)
            {
                // Each panel is initialized with the shared translator and control data and marked
                // applicable and visible. The whole form is then translated using that panel's
                // resource category.
                mStepSettingsPanelManager.Initialize(panel);
                mStepSettingsPanelManager.MakeVisible(panel);
                MiscUtil.Translate(Engine, panel.ResourceStringCategory, this);
            }
            Text = dialogTitle;
            // A last translation pass uses the common dialog category over the whole form,
            // including the button label tags set by InitializeComponent.
            MiscUtil.Translate(Engine, "COMMON_DLG", this);
            // Read-only mode disables OK, so the dialog can only be left through Cancel or the
            // close box. Both give the Cancel result that DoEditStep handles.
            mOKButton.Enabled = !readOnly;
            _mPostDialogCloseOperationDelegate = postDialogCloseOperationDelegate;
        }

        /// <summary>
        /// Constructs a SimplStepSettingsPanelDialog.
        /// </summary>
        public SimpleStepSettingsPanelDialog(SequenceContext sequenceContext, bool readOnly, int changeCount, string dialogTitle, StepSettingsPanel panel, AllowedSizing sizingOptions, TSHelpManager.HelpIDs helpId, string helpFilePath = "", Action<DialogResult> postDialogCloseOperationDelegate = null)
          : this(sequenceContext, readOnly, changeCount, dialogTitle, new StepSettingsPanel[] { panel }, sizingOptions, helpId, helpFilePath, postDialogCloseOperationDelegate)
        {
        }

        /// <summary>
        /// Creates and configures step settings controls on the panel.
        /// </summary>
        private void InitializeStepSettingsPanel()
        {
            // Layout is suspended while panels and tab pages are added, then resumed without
            // forcing a layout pass.
            SuspendLayout();

            var anchor = (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom);
            int index = 0;
            foreach (var panel in mPanelTabs)
            {
                // Anchoring on all four sides lets each panel stretch with the form when the
                // sizing options allow growth.
                panel.Anchor = anchor;
                panel.AutoScroll = false;
                panel.AutoSize = false;
                panel.AutoSizeMode = AutoSizeMode.GrowOnly;
                panel.BackColor = Color.Transparent;
                panel.CausesValidation = false;
                panel.Dock = DockStyle.None;
                // Panels keep their designed size and are placed at (3, 0), matching the 3-pixel
                // PADDING used for the dialog width.
                panel.Location = new Point(3, 0);
                // Names are numbered by position, for example mStepSettingsPanel_0 and
                // mStepSettingsPanel_1.
                panel.Name = "mStepSettingsPanel_" + index;
                panel.TabIndex = 0;
                panel.TSApplication = null;

                if (mTabControl == null)
                {
                    Controls.Add(panel);
                }
                else
                {
                    // Only SimpleStepSettingsPanelTab panels supply a title. Any other panel gets
                    // a placeholder, for example "TAB 2" for the third panel.
                    var tab = panel as SimpleStepSettingsPanelTab;
                    var tabPage = new TabPage((tab != null) ? tab.Title : "TAB " + index);
                    tabPage.Size = panel.Size;
                    tabPage.Controls.Add(panel);
                    mTabControl.TabPages.Add(tabPage);
                }
                index++;
            }

            // The tab control is anchored and added to the form only after all of its pages are
            // filled.
            if (mTabControl != null)
            {
                mTabControl.Anchor = anchor;
                Controls.Add(mTabControl);
            }

            ResumeLayout(false);
        }

        /// <summary>
        /// Returns the maximum form size. An axis whose grow flag is set gets 100000, and any other
        /// axis keeps the given size, so with None the maximum equals the minimum and the form
        /// cannot be resized. For GrowX on a 700x320 form the result is 100000x320.
        /// </summary>
        private static Size ApplySizingOptions(Size size, AllowedSizing options)
        {
            if ((options & AllowedSizing.GrowX) != 0)
            {
                size.Width = 100000;
            }
            if ((options & AllowedSizing.GrowY) != 0)
            {
                size.Height = 100000;
            }
            return size;
        }

        /// <summary>
        /// Takes the widest width and the tallest height independently across all panels. For
        /// example, 600x200 and 500x300 give 600x300, and no panels give 0x0.
        /// </summary>
        private Size CombinedPanelSize()
        {
            var result = new Size(0, 0);
            foreach (var panel in mPanelTabs)
            {
                result.Height = Math.Max(result.Height, panel.Height);
                result.Width = Math.Max(result.Width, panel.Width);
            }
            return result;
        }

        /// <summary>
        /// Fixes the layout of the dialog.
        /// </summary>
        private void FixLayout(AllowedSizing sizingOptions)
        {
            SuspendLayout();
            // Hides the size grip when no resizing is allowed.
            SizeGripStyle = (sizingOptions == AllowedSizing.None) ? SizeGripStyle.Hide : SizeGripStyle.Auto;
            // The button heights is probably the same as our user interface drawing hieght units.
            int padding = (mHelpButton.Height + 2) / 3;
            // The border sizes are the difference between the outer and client sizes of the
            // designer form. They are added back below so that the client area fits the panels.
            int dialogBorderWidth = (Size.Width - ClientSize.Width);
            int dialogBorderHeight = (Size.Height - ClientSize.Height);

            var panelSize = CombinedPanelSize();
            // With tabs, the tab strip height is added to the panel size and that becomes the
            // control's client area. The TabControl's outer size, including its borders, then
            // becomes the size to fit.
            if (mTabControl != null)
            {
                panelSize.Height += mTabControl.ItemSize.Height;
                mTabControl.ClientSize = panelSize;
                panelSize = mTabControl.Size;
            }

            Size newDialogSize = Size;
            // Height stacks the panel, a button, and one padding above and one below the buttons.
            // With the 23-pixel designer buttons the padding is (23+2)/3 = 8, so a 257-pixel panel
            // gives 257+23+16 = 296 plus the border.
            newDialogSize.Height = panelSize.Height + mHelpButton.Height + 2 * padding + dialogBorderHeight;
            // Width adds the fixed 3-pixel PADDING on each side, so a 664-pixel panel gives 670
            // plus the border.
            newDialogSize.Width = panelSize.Width + 2 * PADDING + dialogBorderWidth;
            Size = newDialogSize;
            // The computed size becomes the minimum, so the user cannot shrink the dialog below
            // its panels.
            MinimumSize = Size;
            MaximumSize = ApplySizingOptions(Size, sizingOptions);

            // Help sits at the left, about half a border width in and one padding below the
            // panels.
            Point p = new Point((dialogBorderWidth + 1) / 2, panelSize.Height + padding);
            mHelpButton.Location = p;
            // Cancel sits 8 pixels from the right client edge, and OK sits 6 pixels to its left.
            p.X = (ClientSize.Width - (mCancelButton.Width + 8));
            mCancelButton.Location = p;
            p.X = (p.X - (mOKButton.Width + 6));
            mOKButton.Location = p;

            // A layout pass and a repaint apply the new geometry.
            ResumeLayout(true);
            Refresh();
        }

        /// <summary>
        /// Runs on the thread supplied by MiscUtil.CallInStaThread. The parameter is the dialog
        /// itself.
        /// </summary>
        private static void DoEditStep(object parameters)
        {
            SimpleStepSettingsPanelDialog _this = (SimpleStepSettingsPanelDialog)parameters;
            SequenceContext context = _this.mContext;
            // A deep copy of the step is taken before the dialog opens, because the panels edit
            // the live step and Cancel has to restore its earlier values.
            PropertyObject stepBackup = ((context.Step as PropertyObject).Clone("", (int)(PropertyOptions.PropOption_CopyAllFlags | PropertyOptions.PropOption_DoNotShareProperties)));
            // ShowDialog runs inside a MakeModal scope created on the engine.
            using (new MakeModal(context.Engine))
            {
                UIStyler.ApplyStyle(_this);
                DialogResult result = _this.ShowDialog();
                _this._mPostDialogCloseOperationDelegate?.Invoke(result);
                if (result == DialogResult.Cancel)
                {
                    (context.Step as PropertyObject).SetValVariant("", PropOption.NoOptions, stepBackup);
                }
                else if (_this.mModifiedFile)
                {
                    // An accepted edit reports one more than the file's current change count. An
                    // accepted dialog with no successful edit command leaves mChangeCount at the
                    // caller's value.
                    _this.mChangeCount = context.SequenceFile.ChangeCount + 1;
                }
            }
        }

        /// <summary>
        /// Records the edit manager's modified flag when the form closes. This happens before
        /// ShowDialog returns, so DoEditStep sees the value.
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            mModifiedFile = mStepSettingsPanelManager.AfterEdit();
        }

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            DoHelp();
        }

        private void SimpleStepSettingsPanelDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            DoHelp();
        }

        /// <summary>
        /// Uses the dialog's help id unless the selected panel is a SimpleStepSettingsPanelTab, in
        /// which case that panel's own id wins. Without tabs the selected panel is index 0.
        /// </summary>
        private void DoHelp()
        {
            int helpId = (int)mHelpId;
            int selectedTabIndex = (mTabControl == null) ? 0 : mTabControl.SelectedIndex;
            var tab = (mPanelTabs[selectedTabIndex] as SimpleStepSettingsPanelTab);
            if (tab != null)
            {
                helpId = (int)tab.HelpId;
            }
            TSHelpManager.DisplayHelpTopic(Engine, mHelpFilePath, helpId);
        }

        /// <summary>
        /// Shows the dialog box for configuring step settings.
        /// </summary>
        /// <returns></returns>
        public int EditStep()
        {
            // EditStep reads mChangeCount after this call, so it returns the constructor's value
            // unless DoEditStep replaced it.
            MiscUtil.CallInStaThread(DoEditStep, this);
            return mChangeCount;
        }

        /// <summary>
        /// Shows dialog for editing Stream Loop settings on the specified context.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="changeCount"></param>
        public static void StreamLoopSettingsPanel_EditStep(SequenceContext context, ref int changeCount)
        {
            // Each static entry point prepares images and GDI text rendering, builds its panels
            // and shows the dialog. It then writes the resulting change count back through the ref
            // parameter.
            TSImages.Initialize(context.Engine);
            MiscUtil.InitializeApplicationToUseGDITextRendering();
            TSHelpManager.HelpIDs helpId = TSHelpManager.HelpIDs.STEPTYPE_STREAM_LOOP_DLG_HELP_ID;
            StepSettingsPanel panel = new StreamLoopSettingsPanel();
            var title = MiscUtil.RString(context.Engine, "STREAM_LOOP_DLG", "CONFIGURE_STREAM_LOOP");
            // Read-only mode comes from the step's EditAsReadOnly, and the dialog is disposed once
            // editing returns.
            using (var stepSettingsDialog = new SimpleStepSettingsPanelDialog(context, context.Step.EditAsReadOnly, changeCount, title, panel, AllowedSizing.None, helpId))
            {
                changeCount = stepSettingsDialog.EditStep();
            }
        }

        /// <summary>
        /// Shows dialog for editing Sweep Loop settings on the specified context.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="changeCount"></param>
        public static void SweepLoopSettingsPanel_EditStep(SequenceContext context, ref int changeCount)
        {
            TSImages.Initialize(context.Engine);
            MiscUtil.InitializeApplicationToUseGDITextRendering();

            TSHelpManager.HelpIDs helpId = TSHelpManager.HelpIDs.STEPTYPE_SWEEP_LOOP_DLG_HELP_ID;

            StepSettingsPanel[] panels = new StepSettingsPanel[]
            {
                new SweepLoopParametersSettingsPanel(),
                new SweepLoopInputSettingsPanel(),
                new SweepLoopOutputSettingsPanel()
            };

            var title = MiscUtil.RString(context.Engine, "SWEEP_LOOP_DLG", "CONFIGURE_SWEEP_LOOP");
            // Three tabs that can grow in both directions. The extra 150 pixels of width is added
            // after the constructor has fixed the minimum size.
            using (var stepSettingsDialog = new SimpleStepSettingsPanelDialog(context, context.Step.EditAsReadOnly, changeCount, title, panels, AllowedSizing.GrowXY, helpId))
            {
                stepSettingsDialog.Width += 150;
                changeCount = stepSettingsDialog.EditStep();
            }
        }

        /// <summary>
        /// Works like the sweep loop dialog, but uses a parametric parameters panel and adds a
        /// fourth options tab. It shares the sweep loop help id and title.
        /// </summary>
        public static void ParametricSweepSettingsPanel_EditStep(SequenceContext context, ref int changeCount)
        {
            TSImages.Initialize(context.Engine);
            MiscUtil.InitializeApplicationToUseGDITextRendering();

            TSHelpManager.HelpIDs helpId = TSHelpManager.HelpIDs.STEPTYPE_SWEEP_LOOP_DLG_HELP_ID;

            StepSettingsPanel[] panels = new StepSettingsPanel[]
            {
                new ParametricSweepParametersSettingsPanel(),
                new SweepLoopInputSettingsPanel(),
                new SweepLoopOutputSettingsPanel(),
                new ParametricSweepLoopOptionsDialogPanel()
            };

            var title = MiscUtil.RString(context.Engine, "SWEEP_LOOP_DLG", "CONFIGURE_SWEEP_LOOP");
            using (var stepSettingsDialog = new SimpleStepSettingsPanelDialog(context, context.Step.EditAsReadOnly, changeCount, title, panels, AllowedSizing.GrowXY, helpId))
            {
                stepSettingsDialog.Width += 150;
                changeCount = stepSettingsDialog.EditStep();
            }
        }

        /// <summary>
        /// Shows dialog for editing Configurable Step settings on the specified context.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="changeCount"></param>
        public static void ConfigurableStepSettingsPanel_EditStep(SequenceContext context, ref int changeCount)
        {
            TSImages.Initialize(context.Engine);
            MiscUtil.InitializeApplicationToUseGDITextRendering();

            // The tab name defaults to the step type name. It is replaced when the auto-props
            // settings hold a TabText expression that evaluates to non-blank text.
            PropertyObject stepObj = context.Step as PropertyObject;
            string tabName = stepObj.Type.TypeName;
            string helpFile = "";
            TSHelpManager.HelpIDs helpID = 0;
            PropertyObject autoPropStepSettings = AutoPropsUtilities.GetAutoPropsStepSettings(stepObj);
            // Without auto-props settings the help file stays empty and the help id stays 0.
            if (autoPropStepSettings != null)
            {
                helpFile = ConfigurableStepUserControl.GetHelpFilePath(autoPropStepSettings, context.Engine);
                helpID = ConfigurableStepUserControl.GetHelpFileId(autoPropStepSettings, context.Engine);
                try
                {
                    var tabNameExpr = new NationalInstruments.TestStand.TSUtils.ExpressionWrapper(context.Engine);
                    tabNameExpr.Text = autoPropStepSettings.GetValString("TabText", 0);
                    // The expression is evaluated against the sequence context, and a
                    // whitespace-only result keeps the type name.
                    string evaluated = tabNameExpr.Expression.Evaluate(context as NationalInstruments.TestStand.Interop.API.PropertyObject, 0).GetValString("", 0);
                    if (evaluated.Trim().Length > 0)
                    {
                        tabName = evaluated;
                    }
                }
                catch (Exception)
                {
                    // Any failure while reading or evaluating the expression shows a placeholder
                    // instead of stopping the dialog.
                    tabName = "<ERROR EVALUATING TAB TEXT>";
                }
            }

            StepSettingsPanel panel = new ConfigurableStepSettingsPanel();
            var title = MiscUtil.RString(context.Engine, "AUTO_CUSTOM_DLG", "CONFIGURE_AUTO_CUSTOM");
            // The resource title holds a %1 placeholder for the tab name.
            title = title.Replace("%1", tabName);
            (panel as ConfigurableStepSettingsPanel).ShownInDialog = true;
            using (var stepSettingsDialog = new SimpleStepSettingsPanelDialog(context, context.Step.EditAsReadOnly, changeCount, title, panel, AllowedSizing.GrowXY, helpID, helpFile))
            {
                // Configurable steps use the system control color instead of the designer's
                // lighter background.
                stepSettingsDialog.BackColor = SystemColors.Control;
                changeCount = stepSettingsDialog.EditStep();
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mHelpButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mOKButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.Location = new System.Drawing.Point(12, 265);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 13;
            this.mHelpButton.Text = "HELP_BTN_LABEL";
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(612, 265);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 12;
            this.mCancelButton.Text = "CANCEL_BTN_LABEL";
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(531, 265);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(75, 23);
            this.mOKButton.TabIndex = 11;
            this.mOKButton.Text = "OK_BTN_LABEL";
            // 
            // SimpleStepSettingsPanelDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(699, 300);
            this.Controls.Add(this.mOKButton);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mCancelButton);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SimpleStepSettingsPanelDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "CONFIGURE STEP SETTINGS";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.SimpleStepSettingsPanelDialog_HelpRequested);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
