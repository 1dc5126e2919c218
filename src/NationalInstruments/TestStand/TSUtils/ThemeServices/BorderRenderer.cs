using System;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.TSUtils.ThemeServices
{
    /// <summary>
    /// A helper class for drawing a windows border on a control. Typically it is easier to use the
    /// ControlRenderer class directly, however this class offers support for controls that don't care about
    /// their borders easily by providing policy objects that hook onto the supplied control to provide border
    /// management. Currently it supports resizing the control if the border is available.
    /// </summary>
    /// <remarks>
    /// The control passed in does not need to be a parameter of this class. However it is useful to help
    /// encapsulate the borders internal functionality so that the client has limited knowledge needed for
    /// the helper.
    /// 
    /// This class will listen to paint events on the control passed in and whenever the border size changes
    /// around the control, it'll notify the client via an event.
    /// </remarks>
    public class BorderRenderer : IDisposable
    {
        private Control mOwner;
        private Size mBorderSize;
        private RenderOptions mOptions;

        /// <summary>
        /// Event handler notifies the client that the border size has changed.
        /// </summary>
        public event EventHandler BorderSizeChanged;

        /// <summary>
        /// Creates a border for the supplied control that is resizable.
        /// </summary>
        public BorderRenderer(Control owner)
        {
            // Defaults to automatic rendering and assumes the control repaints on resize, so no
            // SizeChanged hook is added.
            InitializeBorder(owner, RenderOptions.AutoRendering, true);
        }
        /// <summary>
        /// Creates a border for the supplied control. Used mostly by controls with special performance
        /// requirements, ie not resizable.
        /// </summary>
        public BorderRenderer(Control owner, RenderOptions options, bool resizeRedraw)
        {
            InitializeBorder(owner, options, resizeRedraw);
        }

        /// <summary>
        /// Creates a border specifically for use in scrollable controls, ezpecially for controls that scroll their
        /// contents rather then moving their container client area (which already sends us a paint message)
        /// </summary>
        public BorderRenderer(ScrollableControl owner, RenderOptions options, bool resizeRedraw)
        {
            InitializeBorder(owner, options, resizeRedraw);
            // Scrolled contents do not trigger a repaint of the border area, so each scroll
            // invalidates the whole control.
            owner.Scroll += new ScrollEventHandler( mOwner_Scroll );
        }

        /// <summary>
        /// Deterministically disposes of unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization first avoids a second unsubscribe from the finalizer.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// Private implementation of the Dispose method
        /// </summary>
        protected virtual void Dispose(bool bDisposing)
        {
            // Cancel system change notifications
            Microsoft.Win32.SystemEvents.UserPreferenceChanged -= new Microsoft.Win32.UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);
        }

        /// <summary>
        /// Non-deterministic cleanup for unmanaged resources
        /// </summary>  
        ~BorderRenderer()
        {
            Dispose(false);
        }

        /// <summary>
        /// Notification for client that the border size has changed so that they can resize the control
        /// </summary>
        protected virtual void OnBorderSizeChanged()
        {
            // The size is recomputed before the event so handlers read the new BorderSize.
            UpdateBorderSize();

            if (BorderSizeChanged != null)
            {
                BorderSizeChanged(this, EventArgs.Empty);
            }

            mOwner.Invalidate();
        }

        /// <summary>
        /// Invalidate the control so we can repaint the border
        /// </summary>
        private void mOwner_SizeChanged(object sender, EventArgs e)
        {
            mOwner.Invalidate();
        }

        /// <summary>
        /// Invalidate the control so we can repaint the border
        /// </summary>
        protected void mOwner_Scroll(object sender, ScrollEventArgs e)
        {
            mOwner.Invalidate();
        }

        /// <summary>
        /// Picks up any painting notification from the control. If the control needs to render a border
        /// part of it's client regions then the control should call it's OnPaint() method to let us draw part of it on.
        /// </summary>
        protected void mOwner_Paint(object sender, PaintEventArgs e)
        {
            // Drawn over the whole client rectangle after the owner's own Paint handlers that were
            // attached earlier.
            ControlRenderer.RenderControlBorder(e.Graphics, this.mOwner.ClientRectangle, this.mOptions);
        }

        protected void SystemEvents_UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            if (e.Category == Microsoft.Win32.UserPreferenceCategory.VisualStyle)
            {
                // Only visual style changes alter the border size; other preference categories are
                // ignored.
                OnBorderSizeChanged();
            }
        }

        /// <summary>
        /// Initialize the border support data structures based on the parameters passed in from one of the
        /// constructors.
        /// </summary>
        private void InitializeBorder(Control owner, RenderOptions options, bool resizeRedraw)
        {
            mOwner = owner;
            mOptions = options;
            // Only hook the event if we don't draw properly with a resize
            if (!resizeRedraw)
                mOwner.SizeChanged += new EventHandler( mOwner_SizeChanged );

            mOwner.Paint += new PaintEventHandler( mOwner_Paint );
            Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);		
            // Border size needs a window to create Graphics from, so it is first computed when the
            // handle exists; until then BorderSize is empty.
            mOwner.HandleCreated += new EventHandler(mOwner_HandleCreated);
        }

        /// <summary>
        /// Hear that our control window has been realized, then defer creation of the border to the caller
        /// </summary>
        private void mOwner_HandleCreated(object sender, EventArgs e)
        {
            // Update the initial border size on first handle creation
            OnBorderSizeChanged();
        }

        /// <summary>
        /// Updates the internal border size from the owner's handle. Must be updated
        /// after handle creation and after system events (theming changing).
        /// </summary>
        private void UpdateBorderSize()
        {
            // CreateGraphics creates the handle if missing, so calling this before the handle
            // exists forces window creation.
            using (Graphics g = this.mOwner.CreateGraphics())
            {
                this.mBorderSize = ControlRenderer.GetControlBorderSize(g, mOptions);
            }
        }
        /// <summary>
        /// The rendering options of the border. Changing them updates the border size and notifies the client.
        /// </summary>
        public RenderOptions RenderOptions
        {
            get { return mOptions; }
            set
            {
                // Setting the same value does nothing, avoiding a needless event and repaint.
                if (mOptions != value)
                {
                    mOptions = value;
                    OnBorderSizeChanged();
                }
            }
        }

        
        /// <summary>
        /// The current border size for this control.
        /// </summary>

        public Size BorderSize 
        {
            get { return mBorderSize; }
        }
    }
}
