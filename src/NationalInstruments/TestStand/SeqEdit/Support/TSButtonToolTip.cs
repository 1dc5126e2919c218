/*
 * Shows tooltips for TSButton controls through a TSToolTip bound to whatever control is assigned
 * as ContainerControl. Setting that property rebuilds the TSToolTip, so no tips appear until it is
 * set. Each query asks the callback which button lies under the cursor and what text and area to
 * show. The container can be a TSButton itself or a parent holding several TSButton children.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
    using NationalInstruments.TestStand.TSUtils;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    internal class TSButtonToolTip : Component
    {

        #region Fields

        private Control mContainerControl;
        private TSToolTip mButtonToolTip;
        private System.ComponentModel.IContainer components;

        #endregion

        #region Constructors

        public TSButtonToolTip()
        {
            this.InitializeComponent();
        }

        public TSButtonToolTip(IContainer container)
        {
            container.Add(this);

            this.InitializeComponent();
        }

        #endregion

        #region Public Properties

        public Control ContainerControl
        {
            get
            {
                return mContainerControl;
            }
            set
            {
                if (value != mContainerControl)
                {
                    mContainerControl = value;
                    // Assigning the control already held does nothing, so the existing tooltip is
                    // kept.
                    OnChangedContainerControl();
                }
            }
        }

        #endregion

        #region Event Methods

        private void OnChangedContainerControl()
        {
            // The old tooltip is disposed first, so only one TSToolTip serves the component at a
            // time.
            if (mButtonToolTip != null)
                mButtonToolTip.Dispose();
            mButtonToolTip = new TSToolTip(ContainerControl, components, OnQueryHasToolTip);
        }

        private bool OnQueryHasToolTip(Point location, out Rectangle areaToFit,
                    out string tipText, out TSToolTip.TSToolTipFlags toolTipFlags)
        {
            areaToFit = new Rectangle();
            tipText = null;
            toolTipFlags = TSToolTip.TSToolTipFlags.ForceShow | TSToolTip.TSToolTipFlags.ShowAtCursor;
            TSButton button = this.ContainerControl as TSButton;
            bool foundSelf = (button != null);
            // When the container is not a button, the visible child TSButton under the cursor is
            // used instead.
            if (button == null)
                button = this.ContainerControl.GetChildAtPoint(location, GetChildAtPointSkip.Invisible) as TSButton;
            if ((button != null) && button.Visible)
            {
                if (foundSelf)
                {
                    // The container is the button, so the area is in the button's own coordinates
                    // and starts at the origin.
                    areaToFit = new Rectangle(new Point(0, 0), button.Size); // Fit the entire un-expanded button in tip area
                }
                else
                {
                    // Bounds is in the parent's coordinates, which are the container's, where the
                    // tooltip is hosted.
                    areaToFit = button.Bounds;
                }

                tipText = button.ToolTipText;
                // ToolTipText may fall back to CommandDescription; null or empty text means no
                // tip.
                return (tipText != null) && (tipText.Length > 0);
            }
            return false;
        }
        #endregion

        #region Overridden Methods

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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

    }
}
