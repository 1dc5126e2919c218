namespace NationalInstruments.TestStand.SeqEdit.Support
{
    using NationalInstruments.TestStand.Interop.API;
    using NationalInstruments.TestStand.TSUtils;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    /// <summary>
    /// Provide a button that can be used to display error.
    /// The button has three states: 
    /// Normal, 
    /// Border (when mouse hovers over button), and 
    /// Shifted (when user clicks on button)
    /// It has a blinking icon and behaves like a button
    /// </summary>
    public class TSBlinkingButton : Control, IUndoControl
    {
        // Padding between icon and the control it's associated with.
        private const int IconSpace = 2;
        /// <summary>
        /// Number of timer ticks in one blink cycle; odd ticks hide the icon and even ticks show
        /// it, so 10 ticks give five off/on blinks and end with the icon showing.
        /// </summary>
        private const int MaxBlinkingTimes = 10;

        private ButtonState mButtonCurrentState;
        private IconState mIconCurrentState;
        private Icon mCurrentIcon;
        private bool mMouseIn;
        private bool mGotFocus;
        private string mTooltipText;
        private TSToolTip mToolTip;
        private Timer mTimer;
        private int mBlinkingCount;
        private int mBlinkingRate;
        private Control mControl;
        private bool mPressedKey;
        private string mCommandDescription;
        private bool mReadOnly;
        private ErrorIconAlignment mIconAlignment;
        private int mIconPadding;
        private bool mParentIsFlowLayoutPanel;
        private int mInflateSize;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Gets or Sets Text that describes the command associated with this control.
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

        /// <summary>
        /// The amount that the button expands the size of the control it's associated with.
        /// </summary>
        public int InflateSize
        {
            get
            {
                return mInflateSize;
                
            }
            set
            {
                mInflateSize = value;
            }
        }

        /// <summary>
        /// Specifies whether or not the button's parent is a FlowLayoutPanel.
        /// </summary>
        public bool ParentIsFlowLayoutPanel
        {
            get
            {
                return mParentIsFlowLayoutPanel;          
            }
            set
            {
                mParentIsFlowLayoutPanel = value;
            }
        }

        /// <summary>
        /// Specifies the alignment of icon with respect to the associated control.
        /// </summary>
        public ErrorIconAlignment IconAlignment
        {
            get
            {
                return mIconAlignment;
            }
            set
            {
                mIconAlignment = value;
            }
        }

        /// <summary>
        /// Padding between icon and the control it's associated with.
        /// </summary>
        public int IconPadding
        {
            get
            {
                return mIconPadding;
            }

            set
            {
                mIconPadding = value;
            }
        }

        /// <summary>
        /// Gets or Sets the rate for blinking icon.
        /// </summary>
        public int BlinkingRate
        {
            get
            {
                return mBlinkingRate;
            }
            set
            {
                mBlinkingRate = value;
                // Values of zero or less become 1 because Timer.Interval rejects non-positive
                // values; for example, -5 gives a 1 ms interval.
                if (mBlinkingRate <= 0)
                {
                    mBlinkingRate = 1;
                }
                // The timer must exist before this setter runs, which is why Initialize creates
                // mTimer before it sets BlinkingRate.
                mTimer.Interval = mBlinkingRate;
            }
        }

        /// <summary>
        /// Gets or Sets the control with which this button is associated.
        /// </summary>
        public Control AssociatedControl
        {
            get
            {
                return mControl;
            }

            set
            {
                // Unhook the old control before switching, so that it no longer moves this button
                // after it has been replaced.
                if (mControl != null)
                {
                    mControl.SizeChanged -= AssociatedControlChanged;
                    mControl.LocationChanged -= AssociatedControlChanged;
                }
                mControl = value;
                
                // Null is allowed and just leaves the button unattached, but
                // CalculateControlPosition then dereferences AssociatedControl, so positioning
                // needs a control to be set.
                if (mControl != null)
                {
                    mControl.SizeChanged += AssociatedControlChanged;
                    mControl.LocationChanged += AssociatedControlChanged;
                }
            }
        }

        /// <summary>
        /// Does the mouse cursor hover over button
        /// </summary>
        private bool MouseIn
        {
            get
            {
                return mMouseIn;
            }
            set
            {
                mMouseIn = value;
            }
        }

        /// <summary>
        /// Gets or sets the state of button. 
        /// Normal = button is normal
        /// Border = button displays border
        /// Shifted = button displays shifted image
        /// </summary>
        private ButtonState ButtonCurrentState
        {
            get
            {
                return mButtonCurrentState;
            }
            set
            {
                mButtonCurrentState = value;
            }
        }

        /// <summary>
        /// Gets or sets the icon's state. Not visible to users of Button class.
        /// </summary>
        private IconState IconCurrentState
        {
            get
            {
                return mIconCurrentState;
            }
            set
            {
                mIconCurrentState = value;
            }
        }

        /// <summary>
        /// Gets or sets the icon that appears on button.
        /// </summary>
        public Icon Icon
        {
            get
            {
                return mCurrentIcon;
            }
            set
            {
                mCurrentIcon = value;
            }
        }

        /// <summary>
        /// Provide access to the button's tooltip. Can be used to change the size of text in tooltip.
        /// </summary>
        public TSToolTip ToolTip
        {
            get
            {
                return mToolTip;
            }
        }

        /// <summary>
        /// Gets or sets the tooltip for button.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                return mTooltipText;
            }
            set
            {
                mTooltipText = value;
                // Any non-empty message, and also null, restarts the blink cycle; only the empty
                // string leaves the timer as it is.
                if (mTooltipText != "")
                {
                    mTimer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets whether button is read only or not.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return this.mReadOnly;
            }

            set
            {
                this.mReadOnly = value;
                this.TabStop = !mReadOnly;
            }
        }

        /// <summary>
        /// Raised when the button is pressed by mouse or keyboard.
        /// </summary>
        public event System.EventHandler Press;

        /// <summary>
        /// Stop blinking icon on button.
        /// </summary>
        private void StopTimer()
        {
            // Resets to a visible icon and a zero count, so the next blink cycle starts over from
            // the beginning.
            mTimer.Enabled = false;
            IconCurrentState = IconState.OnNormal;
            mBlinkingCount = 0;
        }

        /// <summary>
        /// Initialize button's characteristics
        /// </summary>
        private void Initialize()
        {
            // Required for Windows.Forms Class Composition Designer support
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }

            // Default icon is error icon
            ButtonCurrentState = ButtonState.Normal;
            // The error icon is the default and can be replaced through the Icon property or the
            // two-argument constructor.
            Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]);

            // The tooltip is added to components, so Dispose releases it together with the
            // control.
            mToolTip = new TSToolTip(this, components, OnQueryHasToolTip);

            mTimer = new Timer();
            // Stop it blinking until error
            StopTimer();
            mTimer.Tick += OnTimerEvent;
            // Set default blinking rate
            BlinkingRate = 250;

            MouseIn = false;
            mPressedKey = false;
            mGotFocus = false;
            // Going through the setter also sets TabStop to true.
            ReadOnly = false;

            //Ensure that the pad can be made to completely transparent
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public TSBlinkingButton()
        {
            InitializeComponent();
            Initialize();
        }

        public TSBlinkingButton(Icon icon, string toolTip)
        {
            InitializeComponent();
            Initialize();

            // This runs after Initialize, so these values replace the default error icon and an
            // empty tooltip; a non-empty toolTip starts blinking at once.
            Icon = icon;
            ToolTipText = toolTip;
        }

        /// <summary>
        /// The button is square, with a side equal to InflateSize plus the icon size. For example,
        /// a 16x16 icon with InflateSize 4 gives 20x20, and with MiddleRight and IconPadding 2 on a
        /// control at Right=100, Top=10, Height=30 it is placed at X=102, Y=10+15-10=15.
        /// </summary>
        private void CalculateControlPosition(ref System.Drawing.Rectangle Position, ref int TabIndex)
        {
            Position.Width = InflateSize;
            Position.Height = InflateSize;

            if (Icon != null)
            {
                Position.Width += Icon.Width;
                Position.Height += Icon.Height;
            }

            // Left alignments use the tab slot just before the control and right alignments the
            // slot just after it, so tabbing reaches the button next to its field. Any other
            // alignment keeps the X/Y already in Position, which is (0,0) when called from
            // UpdateControlPosition.
            switch (IconAlignment)
            {
                case ErrorIconAlignment.BottomLeft:
                    Position.X = AssociatedControl.Left - IconPadding - Position.Width;
                    Position.Y = AssociatedControl.Bottom - Position.Height;
                    TabIndex = AssociatedControl.TabIndex - 1;
                    break;
                case ErrorIconAlignment.MiddleLeft:
                    Position.X = AssociatedControl.Left - IconPadding -  Position.Width;
                    Position.Y = AssociatedControl.Top + AssociatedControl.Height / 2 - Position.Height / 2;
                    TabIndex = AssociatedControl.TabIndex - 1;
                    break;
                case ErrorIconAlignment.TopLeft:
                    Position.X = AssociatedControl.Left - IconPadding - Position.Width;
                    Position.Y = AssociatedControl.Top;
                    TabIndex = AssociatedControl.TabIndex - 1;
                    break;
                case ErrorIconAlignment.BottomRight:
                    Position.X = AssociatedControl.Right + IconPadding;
                    Position.Y = AssociatedControl.Bottom - Position.Height;
                    TabIndex = AssociatedControl.TabIndex + 1;
                    break;
                case ErrorIconAlignment.MiddleRight:
                    Position.X = AssociatedControl.Right + IconPadding;
                    Position.Y = AssociatedControl.Top + AssociatedControl.Height / 2 - Position.Height / 2;
                    TabIndex = AssociatedControl.TabIndex + 1;
                    break;
                case ErrorIconAlignment.TopRight:
                    Position.X = AssociatedControl.Right + IconPadding;
                    Position.Y = AssociatedControl.Top;
                    TabIndex = AssociatedControl.TabIndex + 1;
                    break;
            }
            // A control at TabIndex 0 with a left alignment would give -1, which TabIndex does not
            // accept, so the value is clamped to 0.
            TabIndex = TabIndex < 0 ? 0 : TabIndex;
        }

        public void UpdateControlPosition()
        {
            System.Drawing.Rectangle Position = new Rectangle();
            int TabIndex = 0;
            CalculateControlPosition(ref Position, ref TabIndex);

            // Setting the properties only when something differs avoids a cycle: OnPaint calls
            // this method, and setting bounds unconditionally would raise layout and paint again.
            if (Width != Position.Width ||
                Height != Position.Height ||
                Left != Position.X ||
                Top != Position.Y ||
                this.TabIndex != TabIndex)
            {
                Width = Position.Width;
                Height = Position.Height;
                Left = Position.X;
                Top = Position.Y;
                this.TabIndex = TabIndex;
                Invalidate();
            }
        }

        private bool OnQueryHasToolTip(System.Drawing.Point location, out Rectangle areaToFit, out string tipText, out TSToolTip.TSToolTipFlags toolTipFlags)
        {
            toolTipFlags = TSToolTip.TSToolTipFlags.ForceShow | TSToolTip.TSToolTipFlags.ShowAtCursor;
            // Just show the same tool tip for all points in the button.
            areaToFit = new System.Drawing.Rectangle(new System.Drawing.Point(0, 0), this.Size); // Fit the entire button
            tipText = this.ToolTipText;
            // Returning false for null or empty text means no tooltip is shown while there is no
            // message.
            return tipText != null && tipText.Length > 0;
        }

        /// <summary>
        /// Timer invokes following function every specific msec. blinkingRate. For 
        /// alternate times (mBlinkingCount) the icon is displayed and removed. 
        /// Finally, the timer is stopped and the icon displayed.
        /// </summary>
        private void OnTimerEvent(object sender, System.EventArgs eventArgs)
        {
            mBlinkingCount += 1;
            // Odd counts hide the icon and even counts show it, so once MaxBlinkingTimes is
            // reached the count is even and the icon stays visible.
            if ((mBlinkingCount % 2) > 0)
            {
                IconCurrentState = IconState.Off;
            }
            else
            {
                IconCurrentState = IconState.OnNormal;
            }
            // Blink specified number of times and stop
            if (mBlinkingCount >= MaxBlinkingTimes)
            {
                StopTimer();
            }
            Invalidate();
        }

        /// <summary>
        /// Called whenever control button is associated with changes location 
        /// </summary>
        private void AssociatedControlChanged(object sender, System.EventArgs e)
        {
            // Inside a FlowLayoutPanel the panel decides where the button goes, so it must not be
            // moved by hand.
            if (!ParentIsFlowLayoutPanel)
            {
                UpdateControlPosition();
            }
        }

        /// <summary>
        /// On paint function is invoked whenever the icon requires drawing. 
        /// Draw according to button state.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Top left corner of the Icon
            int posx = 0;
            int posy = 0;

            // The position is recalculated on every paint as well, which catches changes such as a
            // new icon or new padding that do not raise events on the associated control.
            if (!ParentIsFlowLayoutPanel)
            {
                UpdateControlPosition();
            }
            // Make picture transparent
            Rectangle mControlRectangle = new Rectangle(posx, posy, Width - 1, Height - 1);
            Pen penActiveBorder = new Pen(SystemColors.ActiveBorder);
            Pen penBorder = new Pen(Color.Black);

            // LinearGradientBrush throws on an empty rectangle, so the fill and border are skipped
            // when the width is zero, for example on a 1-pixel-wide control.
            if (mControlRectangle.Width != 0)
            {
                LinearGradientBrush ControlGradientBrush;
                switch (ButtonCurrentState)
                {
                    case ButtonState.Border:
                        ControlGradientBrush = new LinearGradientBrush(mControlRectangle, SystemColors.GradientInactiveCaption, SystemColors.GradientInactiveCaption, LinearGradientMode.Vertical);
                        break;
                    case ButtonState.Shifted:
                        // The pressed state uses a diagonal gradient, while hover uses a flat
                        // colour, so a press looks different from a hover.
                        ControlGradientBrush = new LinearGradientBrush(mControlRectangle, SystemColors.GradientInactiveCaption, SystemColors.GradientActiveCaption, LinearGradientMode.BackwardDiagonal);
                        break;
                    case ButtonState.Normal:
                    default:
                        ControlGradientBrush = new LinearGradientBrush(mControlRectangle, Color.Transparent, Color.Transparent, LinearGradientMode.Vertical);
                        break;
                }
                pe.Graphics.FillRectangle(ControlGradientBrush, mControlRectangle);

                if (ButtonCurrentState != ButtonState.Normal)
                {
                    pe.Graphics.DrawRectangle(penActiveBorder, mControlRectangle);
                }
                else if (mGotFocus)
                {
                    penBorder.DashStyle = DashStyle.Dot;
                    pe.Graphics.DrawRectangle(penBorder, mControlRectangle);
                }

                ControlGradientBrush.Dispose();
            }

            penBorder.Dispose();
            penActiveBorder.Dispose();

            if (IconCurrentState != IconState.Off && Icon != null)
            {
                // Display the icon corresponding to the blinking state
                int posxIcon = posx + 2;
                int posyIcon = posy + 2;

                // When pressed, the icon moves one pixel down and to the right to look like a
                // pushed button.
                if (IconCurrentState == IconState.OnShifted)
                {
                    posxIcon += 1;
                    posyIcon += 1;
                }
                pe.Graphics.DrawIcon(Icon, posxIcon, posyIcon);
            }
        }

        /// <summary>
        /// When a mouse click starts, the icon state is changed to onshift.
        /// </summary>
        private void StartClick()
        {
            ButtonCurrentState = ButtonState.Shifted;
            IconCurrentState = IconState.OnShifted;
            Invalidate();
        }

        /// <summary>
        /// When mouse click ends, the icon state is again changed normal, 
        /// the button state follows the mouse position, and an onpaint 
        /// event is triggered.
        /// </summary>
        private void EndClick()
        {
            IconCurrentState = IconState.OnNormal;

            // When the click ends, the button goes back to Border if the cursor is still over it,
            // otherwise to Normal.
            if (MouseIn)
            {
                ButtonCurrentState = ButtonState.Border;
            }
            else
            {
                ButtonCurrentState = ButtonState.Normal;
            }
            Invalidate();
        }

        private void TSBlinkingButton_MouseEnter(object sender, System.EventArgs e)
        {
            if (!ReadOnly)
            {
                ButtonCurrentState = ButtonState.Border;
                MouseIn = true;
                Invalidate();
            }
        }

        private void TSBlinkingButton_MouseLeave(object sender, System.EventArgs e)
        {
            if (!ReadOnly)
            {
                ButtonCurrentState = ButtonState.Normal;
                MouseIn = false;
                Invalidate();
            }
        }

        private void TSBlinkingButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (!ReadOnly)
            {
                // Taking focus on mouse down makes Enter run, so the dotted focus border appears
                // after a click.
                Focus();
                StartClick();
            }
        }

        private void TSBlinkingButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (!ReadOnly)
            {
                EndClick();
            }
        }

        /// <summary>
        /// Stops blinking and raises the button's Press event
        /// </summary>
        private void TSBlinkingButton_Click(object sender, System.EventArgs e)
        {
            if (!ReadOnly)
            {
                StopTimer();
                // Press is raised only when it has subscribers.
                System.EventHandler handler = Press;
                if (handler != null)
                {
                    handler(this, e);
                }
            }
        }

        ///<summary>
        /// When the user tabs to the control give it focus and draw the active border.
        ///</summary>
        private void TSBlinkingButton_Enter(object sender, System.EventArgs e)
        {
            if (!ReadOnly)
            {
                mGotFocus = true;
                Invalidate();
            }
        }

        /// <summary>
        /// When we loose focus either reset to the inactive border or to the Base 
        /// class button behavior
        /// </summary>
        private void TSBlinkingButton_Leave(object sender, System.EventArgs e)
        {
            if (!ReadOnly)
            {
                mGotFocus = false;
                Invalidate();
            }
        }

        /// <summary>
        /// Detect keyboard using Space or enter button and assume it's a button press
        /// </summary>
        private void TSBlinkingButton_KeyDown(object sender, KeyEventArgs e)
        {
            if (!ReadOnly && !mPressedKey)
            {
                // In case of repeat keydown events due to the user holding the key down 
                // we should ignore all but the first.
                if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
                {
                    mPressedKey = true;
                    StartClick();
                }
            }
        }

        /// <summary>
        /// Detect keyboard using Space or enter button and assume it's a button press
        /// </summary>
        private void TSBlinkingButton_KeyUp(object sender, KeyEventArgs e)
        {
            // The mPressedKey check ensures that a KeyUp whose KeyDown went elsewhere does not
            // raise Press.
            if (!ReadOnly && mPressedKey)
            {
                if (e.KeyCode == Keys.Space || e.KeyCode == Keys.Return)
                {
                    mPressedKey = false;
                    EndClick();
                    // Stopping the timer here makes a keyboard press behave like the mouse Click
                    // handler.
                    StopTimer();
                    System.EventHandler handler = Press;
                    if (handler != null)
                    {
                        handler(this, new System.EventArgs());
                    }
                }
            }
        }

        private void TSBlinkingButton_LocationChanged(object sender, System.EventArgs e)
        {
        }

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
            // Callers must check HasDistinctRedoLocation, which is false, before calling this
            // method.
            throw new Exception("The method or operation is not implemented.");
        }

        string IUndoControl.CommandDescription
        {
            get { return this.CommandDescription; }
        }
        #endregion

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Enter += new System.EventHandler(this.TSBlinkingButton_Enter);
            this.LocationChanged += new System.EventHandler(this.TSBlinkingButton_LocationChanged);
            this.MouseLeave += new System.EventHandler(this.TSBlinkingButton_MouseLeave);
            this.Click += new System.EventHandler(this.TSBlinkingButton_Click);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TSBlinkingButton_MouseDown);
            this.Leave += new System.EventHandler(this.TSBlinkingButton_Leave);
            this.MouseEnter += new System.EventHandler(this.TSBlinkingButton_MouseEnter);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TSBlinkingButton_KeyUp);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TSBlinkingButton_MouseUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TSBlinkingButton_KeyDown);
            this.ResumeLayout(false);
        }

        #endregion

        private enum ButtonState
        {
            Normal = 0,
            Border = 1,
            Shifted = 2,
        }

        private enum IconState
        {
            OnNormal = 0,
            OnShifted = 1,
            Off = 2,
        }
    }
}
