namespace NationalInstruments.TestStand.SeqEdit.Support
{
    using NationalInstruments.TestStand.Interop.API;
    using NationalInstruments.TestStand.Interop.UI;
    using NationalInstruments.TestStand.TSUtils;
    using static NationalInstruments.TestStand.TSUtils.MenuUtility;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// This button control is provided by the TestStand APIs to create consistently looking
    /// buttons that match the windows and controls in the TestStand user interface. This
    /// button uses a flat appearance to differentiate from the standard .NET Framework
    /// buttons. If you drop this control onto a UserControl you add to the UserControls
    /// collection of a TSPlugin or TSCodeModule, the control's text and ToolTip text are
    /// automatically replaced with the translated version of the text for the current
    /// locale.
    /// </summary>
    public class TSButton : Button, ITestStandControl, IUndoControl
    {
        internal static readonly Color DisabledBorderColor = Color.FromArgb(174, 176, 179);
        internal static readonly Color EnabledBorderColor = Color.FromArgb(22, 22, 23);

        private System.ComponentModel.IContainer components;
        private string mCommandDescription;
        private TSButtonToolTip mToolTip;
        private string mToolTipText;
        private bool mUseCommandDescriptionForTooltipIfBlank = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="TSButton"/> class.
        /// </summary>
        public TSButton()
        {
            this.InitializeComponent();
        }

        #region Public Methods

        /// <summary>
        /// Gets or sets Text that describes the command associated with this control.
        /// </summary>
        [Browsable(true), DefaultValue(null), Category("TestStand"), Description("Text to describe the command associated with control. This text is displayed in the Undo/Redo menu item. The text is automatically translated.")]
        public string CommandDescription
        {
            get
            {
                return mCommandDescription;
            }

            set
            {
                mCommandDescription = value;
            }
        }

        [Browsable(true), DefaultValue(true), Category("TestStand")]
        public bool UseCommandDescriptionForTooltipIfBlank
        {
            get
            {
                return mUseCommandDescriptionForTooltipIfBlank;
            }

            set
            {
                mUseCommandDescriptionForTooltipIfBlank = value;
            }
        }

        /// <summary>
        /// Gets or sets Text to display in tooltip. If not set, then CommandDescription is
        /// used for tooltip. If CommandDescription is blank then nothing is shown for
        /// tooltip. The text is automatically translated.
        /// </summary>
        [Browsable(true), DefaultValue(null), Category("TestStand"), Description("Text to display in tooltip. The text is automatically translated. If not set, then CommandDescription is used for tooltip.")]
        public String ToolTipText
        {
            get
            {
                String tipText = mToolTipText;
                if ((tipText == null) || (tipText.Length == 0))
                {
                    // The CommandDescription fallback applies whenever no tooltip text is set.
                    if (mUseCommandDescriptionForTooltipIfBlank)
                    {
                        tipText = CommandDescription;
                    }
                }
                return tipText;
            }

            set
            {
                mToolTipText = value;
            }
        }

        public void Translate(ITranslator translator)
        {
            // This assigns the return value back to ToolTipText, so when ToolTipText was empty the
            // result can come from CommandDescription and then be stored as the explicit tooltip.
            this.Text = translator.Translate(this.Text);
            this.CommandDescription = translator.Translate(this.CommandDescription);
            this.ToolTipText = translator.Translate(this.ToolTipText);
        }

        #region ITestStandControl Members

        /// <summary>
        ///   <para>
        /// Translates the text in the various control properties based on the locale of TestStand. This method must be public because the parameter types are based on the TestStand API interfaces. If you want to make your own control based on this one and overlay your own interface, then ITestStandControl must be implemented explicitly.</para>
        /// </summary>
        public void Initialize(ITranslator translator, ITestStandControlData initializationData)
        {
            Translate(translator);
        }

        /// <summary>
        ///   <para>
        /// Releases the reference to any COM objects that are cached in the control. You must call this method before releasing a module or control.</para>
        /// </summary>
        public void ReleaseTestStandReferences()
        {
        }

        #endregion

        #endregion

        #region Private Properties

        protected override bool ShowFocusCues
        {
            get
            {
                // No focus rectangle is drawn, to fit the flat look.
                return false;
            }
        }

        #endregion
        #region UI Designer Generated Methods

        private void InitializeComponent()
        {
            NationalInstruments.TestStand.Interop.API.UIStyleClass uiStyle = new NationalInstruments.TestStand.Interop.API.UIStyleClass();

            this.components = new System.ComponentModel.Container();
            this.mToolTip = new NationalInstruments.TestStand.SeqEdit.Support.TSButtonToolTip(this.components);

            this.SuspendLayout();
            this.mToolTip.ContainerControl = this;
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.BorderColor = EnabledBorderColor;
            this.FlatAppearance.MouseOverBackColor = ColorTranslator.FromWin32(uiStyle.SelectedBackgroundColor);
            this.UseVisualStyleBackColor = true;
            this.ResumeLayout(false);
        }

        [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // The menu workaround gets the message first; when it reports the message as handled,
            // the base WndProc does not see it.
            if (!LAAOwnerDrawMenuWorkaround.HandleOwnerDrawMessagesInWndProc(ref m))
            {
                base.WndProc(ref m);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Mono takes the capture for a press after the focus change it makes; when that change showed a message box,
            // whose loop took the release, the press is over: no capture is kept for a release that won't come.
            if (Control.MouseButtons == MouseButtons.None)
                Capture = false;
            else
                base.OnMouseDown(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region IUndoControl Members

        [Browsable(false)]
        public virtual bool HasDistinctRedoLocation
        {
            get { return false; }
        }

        public virtual LocationSpec GetUndoLocation()
        {
            return new LocationSpec(this);
        }

        public virtual LocationSpec GetRedoLocation()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // The border colour is only tracked for the flat style; for other styles the border
            // colour is not used.
            if (FlatStyle == FlatStyle.Flat)
            {
                // The grey border shows the disabled state, because a flat button otherwise
                // changes little when disabled.
                FlatAppearance.BorderColor = this.Enabled ? EnabledBorderColor : DisabledBorderColor;
            }
        }

        #region IUndoControl Members


        string IUndoControl.CommandDescription
        {
            get { return this.CommandDescription; }
        }

        #endregion
    }
}
