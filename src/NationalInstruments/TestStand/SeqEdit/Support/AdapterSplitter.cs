/*
 * Draws and drives a collapsible splitter. AdapterSplitterBackgroundPicture builds a bitmap as
 * tall as the splitter, holding a blank band, a 7-row arrow and a repeating dot grip, all on the
 * splitter's BackColor. AdapterSplitter shows the left arrow when its SplitPosition is under 5 and
 * the right arrow otherwise, and redraws after each move. A click without a drag toggles the pane
 * between 0 and the last open width. Every position set through this class's own SplitPosition is
 * applied by a 100 ms timer instead of at once.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Each image is 12 pixels wide while the pattern arrays have 11 columns, so column 11 of every
    /// bitmap is never written and keeps the bitmap's initial pixel value.
    /// </summary>
    public class AdapterSplitterBackgroundPicture
    {
        /// <summary>
        /// Rows of plain background above the arrow; with ArrowHeight this puts the start of the
        /// dot grip at row 11 (4 + 7).
        /// </summary>
        const int BufferSize = 4;
        const int ArrowHeight = 7;
        const int SplitterWidth = 11;
        const int DotsHeight = 4;
        const int splitterWidth = SplitterWidth + 1; // Used to define right most dimension of the bitmap

        // Define colors for the three dots that appear in the splitter.
        static System.Drawing.Color sShadow = Color.FromArgb(0x73, 0x75, 0x73);
        static System.Drawing.Color sBlack = Color.Black;
        static System.Drawing.Color sBlue = Color.FromArgb(0x63, 0x65, 0xFF);
        static System.Drawing.Color sWhite = Color.White;
        static System.Drawing.Color sDarkDot = Color.FromArgb(0x31, 0x30, 0x63);

        public AdapterSplitterBackgroundPicture()
        {
        }

        /// <summary>
        /// Tiles the 4-row dot pattern downward while the current row is below height - 4, then
        /// paints up to 4 leftover rows in Nothing, so every row from the start to the bottom gets
        /// written. For height 30 starting at row 11, the tiles cover rows 11-26, the loop stops at
        /// 27 because 27 is not below 26, and rows 27-29 get Nothing. If the start is already at or
        /// past height, nothing is written.
        /// </summary>
        private static void AddDotsToBitmap(ref Bitmap bMap, int bitmapYLocation, Color Nothing, int height)
        {
            Color[,] dots = { { Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing,Nothing, Nothing },
                            { Nothing, Nothing, Nothing, Nothing, sDarkDot, Nothing, Nothing, Nothing, Nothing,Nothing, Nothing },
                            { Nothing, Nothing, Nothing, sWhite, Nothing, Nothing, Nothing, sDarkDot, Nothing,Nothing, Nothing },
                            { Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, sWhite, Nothing, Nothing,Nothing, Nothing } };

            int dotsyMax = height - DotsHeight;
            while (bitmapYLocation < dotsyMax)
            {
                for (int i = 0; i < DotsHeight; i++, bitmapYLocation++)
                {
                    for (int j = 0; j < SplitterWidth; j++)
                        bMap.SetPixel(j, bitmapYLocation, dots[i, j]);
                }
            }
            for (int i = 0; (i < DotsHeight) && (height > bitmapYLocation); i++, bitmapYLocation++)
            {
                for (int j = 0; j < SplitterWidth; j++)
                    bMap.SetPixel(j, bitmapYLocation, Nothing);
            }

        }
        /// <summary>
        /// Nothing is the colour of every pixel outside the pattern, and the splitter passes its
        /// own BackColor here. Rows 0-3 are Nothing, rows 4-10 are the arrow and rows 11 onward are
        /// the dot grip, each clipped to height.
        /// </summary>
        public static System.Drawing.Image GetLeftArrowImage(int height, Color Nothing)
        {
            // Bitmap will only be size used, so we don't have to have it contain any
            // additional area. The height is the current extent of the splitter.
            Bitmap bMap = new Bitmap(splitterWidth, height);

            // Define bitmap for a left arrow, the rest of the bitmap will be transparent.
            Color[,] boxPicture = { { Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, sShadow,Nothing, Nothing },
									{ Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, sShadow, sBlack,Nothing, Nothing },
									{ Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, sShadow, sBlack, sBlue, Nothing,Nothing },
									{ Nothing, Nothing, Nothing, Nothing, Nothing, sShadow, sBlack, sBlue, sBlue, Nothing,Nothing },
									{ Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, sShadow, sBlue, sBlue, Nothing,Nothing },
									{ Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, sShadow, sBlue, Nothing,Nothing },
									{ Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing, sShadow, Nothing,Nothing } };
            int bitmapYLocation = 0;

            // A height below 11 clips the picture. Rows are written only while they lie inside
            // the bitmap.
            for (int i = 0, height1 = height; i < BufferSize; i++, bitmapYLocation++)
                for (int j = 0; j < SplitterWidth; j++)
                    if (bitmapYLocation < height1)
                        bMap.SetPixel(j, bitmapYLocation, Nothing);

            // For rest of the picture we have to account for the height of the pane
            for (int i = 0, height1 = height; i < ArrowHeight; i++, bitmapYLocation++)
                for (int j = 0; j < SplitterWidth; j++)
                    if (bitmapYLocation < height1)
                        bMap.SetPixel(j, bitmapYLocation, boxPicture[i, j]);

            AddDotsToBitmap(ref bMap, bitmapYLocation, Nothing, height);

            return (Image)bMap;
        }
        /// <summary>
        /// Same layout as GetLeftArrowImage with the arrow mirrored; the 4-row top band and the dot
        /// grip are identical.
        /// </summary>
        public static System.Drawing.Image GetRightArrowImage(int height, Color Nothing)
        {
            // Bitmap will only be defined to whatever size the rest of the pane has not taken up
            Bitmap bMap = new Bitmap(splitterWidth, height);

            // Define bitmap for a right arrow.  The other pixels will be transparent.
            Color[,] boxPicture = { { Nothing, Nothing, sShadow,Nothing, Nothing, Nothing, Nothing, Nothing, Nothing,Nothing, Nothing },
									{ Nothing, Nothing, sBlack, sShadow, Nothing, Nothing, Nothing, Nothing, Nothing,Nothing, Nothing },
									{ Nothing, Nothing, sBlue, sBlack, sShadow, Nothing, Nothing, Nothing, Nothing,Nothing, Nothing },
									{ Nothing, Nothing, sBlue, sBlue, sBlack, sShadow, Nothing, Nothing, Nothing,Nothing, Nothing },
									{ Nothing, Nothing, sBlue, sBlue, sShadow, Nothing, Nothing, Nothing, Nothing,Nothing, Nothing },
									{ Nothing, Nothing, sBlue, sShadow, Nothing, Nothing, Nothing, Nothing, Nothing,Nothing, Nothing },
									{ Nothing, Nothing, sShadow, Nothing, Nothing, Nothing, Nothing, Nothing, Nothing,Nothing, Nothing } };
            int bitmapYLocation = 0;

            for (int i = 0, height1 = height; i < BufferSize; i++, bitmapYLocation++)
                for (int j = 0; j < SplitterWidth; j++)
                    if (bitmapYLocation < height1)
                        bMap.SetPixel(j, bitmapYLocation, Nothing);

            // For rest of the picture we have to account for the height of the pane.
            for (int i = 0, height1 = height; i < ArrowHeight; i++, bitmapYLocation++)
                for (int j = 0; j < SplitterWidth; j++)
                    if (bitmapYLocation < height1)
                        bMap.SetPixel(j, bitmapYLocation, boxPicture[i, j]);

            AddDotsToBitmap(ref bMap, bitmapYLocation, Nothing, height);
            return (Image)bMap;
        }

    }
    /// <summary>
    /// mSplitPosition has two jobs. OnMouseDown stores the position at the press so OnClick can
    /// tell a click from a drag. The SplitPosition setter stores the target that the timer later
    /// applies.
    /// </summary>
    public class AdapterSplitter : Splitter
    {
        /// <summary>
        /// Width restored by a reopening click. It is stored only when a click retracts the pane,
        /// so it is 0 until the first retract.
        /// </summary>
        private int mLastOpenPosition;
        private int mSplitPosition;
        private Timer mMoveTimer;

        /// <summary>
        /// MinSize 0 lets the pane be dragged or set fully shut. InitializeComponent must run
        /// before the timer is created: it builds the components container, the timer is registered
        /// in it, and Dispose releases the timer through that container.
        /// </summary>
        public AdapterSplitter() : base()
        {
            this.MinSize = 0;
            InitializeComponent();
            mMoveTimer = new Timer(components);
            mMoveTimer.Enabled = false;
            mMoveTimer.Interval = 100;
            mMoveTimer.Tick += new EventHandler(mMoveTimer_Tick);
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


        /// <summary>
        /// Redraws after every move so the arrow matches which side of the 5-pixel threshold the
        /// pane is now on.
        /// </summary>
        protected override void OnSplitterMoved(SplitterEventArgs e)
        {
            base.OnSplitterMoved(e);
            SetBackgroundImage();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            // Equal only if the splitter did not move since the mouse went down, so a drag ends
            // without toggling.
            if (SplitPosition == mSplitPosition)		// standard click
            {
                // Below 5 counts as closed and shares this threshold with SetBackgroundImage.
                if (SplitPosition < 5)
                {
                    mSplitPosition = mLastOpenPosition; // open it back up
                    SetTimerForLastPosition();
                }
                else					// retract it
                {
                    mLastOpenPosition = SplitPosition;
                    // Goes through the hiding setter, so the pane shuts when the timer fires, not
                    // here.
                    SplitPosition = 0;
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            mSplitPosition = SplitPosition;
        }

        /// <summary>
        /// The Height check skips drawing while the control has no height, since a Bitmap of height
        /// 0 cannot be created.
        /// </summary>
        public void SetBackgroundImage()
        {
            if (this.Height > 0)
            {
                if (SplitPosition < 5)
                {
                    this.BackgroundImage = AdapterSplitterBackgroundPicture.GetLeftArrowImage(this.Height, this.BackColor);
                }
                else
                {
                    this.BackgroundImage = AdapterSplitterBackgroundPicture.GetRightArrowImage(this.Height, this.BackColor);
                }
            }
        }
        private void SetTimerForLastPosition()
        {
            mMoveTimer.Start();
        }

        /// <summary>
        /// Stopping first makes each Start apply mSplitPosition exactly once.
        /// </summary>
        private void mMoveTimer_Tick(object sender, EventArgs e)
        {
            mMoveTimer.Stop();
            SetLastPosition();
        }

        private void SetLastPosition()
        {
            // This really only gets called in OnClick. 
            // Needed to adjust for jump at end of splitter movement
            base.SplitPosition = mSplitPosition;
        }

        /// <summary>
        /// Hides the base property rather than overriding it, so only calls through an
        /// AdapterSplitter reference are deferred; a Splitter-typed reference sets the base at
        /// once. The getter reads the base, so right after a set it still returns the old position
        /// until the timer fires.
        /// </summary>
        public new int SplitPosition
        {
            get { return base.SplitPosition; }
            set
            {
                mSplitPosition = value;
                SetTimerForLastPosition();
            }
        }

        private System.ComponentModel.Container components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

    }
}
