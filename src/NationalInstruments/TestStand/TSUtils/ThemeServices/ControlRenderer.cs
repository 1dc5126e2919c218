using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using Win32Interop;

namespace NationalInstruments.TestStand.TSUtils.ThemeServices
{
    /// <summary>
    /// A static helper class for drawing a themed border and combo box buttons.
    /// If theming is disabled or turned off, standard borders are drawn (3d).
    /// </summary>
    public static class ControlRenderer
    {
        /// <summary>
        /// A global renderer which we lazily instantiate if we are drawing themed borders.
        /// </summary>
        [ThreadStatic]
        private static VisualStyleRenderer mRenderer;

        /// <summary>
        /// Renders the drop down arrow in comboxes.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="bounds"></param>
        /// <param name="state"></param>
        public static void RenderComboBoxButton(Graphics graphics, Rectangle bounds, ButtonState state)
        {
            // Uses the scroll bar down arrow to draw a themed combo button; falls back to classic
            // drawing when visual styles are off.
            if (ScrollBarRenderer.IsSupported && Application.RenderWithVisualStyles)
            {
                System.Windows.Forms.VisualStyles.ScrollBarArrowButtonState buttonState = (System.Windows.Forms.VisualStyles.ScrollBarArrowButtonState)System.Windows.Forms.VisualStyles.ScrollBarArrowButtonState.DownNormal;

                // Pushed wins over Inactive when both flags are set.
                if ((state & ButtonState.Pushed) != 0)
                {
                    buttonState = (System.Windows.Forms.VisualStyles.ScrollBarArrowButtonState)System.Windows.Forms.VisualStyles.ScrollBarArrowButtonState.DownPressed;
                }
                else if ((state & ButtonState.Inactive) != 0)
                {
                    buttonState = (System.Windows.Forms.VisualStyles.ScrollBarArrowButtonState)System.Windows.Forms.VisualStyles.ScrollBarArrowButtonState.DownDisabled;
                }
                ScrollBarRenderer.DrawArrowButton(graphics, bounds, buttonState);
            }
            else
            {
                ControlPaint.DrawComboButton(graphics, bounds, state);
            }
        }

        /// <summary>
        /// Retrieves the number of pixels associated with the border.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="options"></param>
        /// <returns></returns>
        public static Size GetControlBorderSize(Graphics graphics, RenderOptions options)
        {
            Size size = Size.Empty;

            // Render if we are rendering at all
            if (options != RenderOptions.NoRendering)
            {
                if (Application.RenderWithVisualStyles && (options != RenderOptions.NonThemedOnly))
                {
                    InitializeRenderer(VisualStyleElement.TextBox.TextEdit.Normal);
                    size = mRenderer.GetPartSize(graphics, ThemeSizeType.Minimum);
                    // The minimum part size covers both sides of the edit box, so half of it is
                    // taken as the width of one edge.
                    size.Height /= 2;
                    size.Width /= 2;
                }
                else if (options != RenderOptions.ThemedOnly) // otherwise use the standard 3d borders
                {
                    // Themed-only options leave the size empty when themes are off, matching
                    // RenderControlBorder which then draws nothing.
                    size = SystemInformation.Border3DSize;
                }
            }
            return size;
        }

        /// <summary>
        /// Renders the border for a control from the provided graphics context into the supplied bounds
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="bounds"></param>
        /// <param name="options"></param>
        public static void RenderControlBorder(Graphics graphics, Rectangle bounds,RenderOptions options)
        {
            // Render if we are rendering at all
            if (options != RenderOptions.NoRendering)
            {
                if (Application.RenderWithVisualStyles && options != RenderOptions.NonThemedOnly)
                {
                    InitializeRenderer(VisualStyleElement.TextBox.TextEdit.Normal);

                    Size size = GetControlBorderSize(graphics,options);

                    // We want to draw retangles only in the border area. So, they must be reduced by the border
                    // size.
                    Rectangle deflated = Rectangle.Inflate(bounds, -size.Width, -size.Height);
                     
                    Region restoreClip = graphics.Clip;
                    // This exculdes the interior rectangle from the clipping area so we cannot draw there.
                    graphics.ExcludeClip(deflated);
                    
                    RenderThemedElement(graphics, bounds);

                    graphics.Clip = restoreClip;
                }
                else if (options != RenderOptions.ThemedOnly) // otherwise use the standard 3d borders
                {
                    ControlPaint.DrawBorder3D(graphics, bounds, Border3DStyle.Sunken);
                }
            }
        }

        /// <summary>
        /// An important helper function which initializes the global renderer based on the parameters passed in
        /// </summary>
        private static void InitializeRenderer( VisualStyleElement visualStyleElement )
        {
            if (mRenderer == null)
            {
                mRenderer = new VisualStyleRenderer(visualStyleElement);
            }
            else
            {
                // Reconfigures the thread's shared renderer, so callers must set the element they
                // need before each draw.
                mRenderer.SetParameters(visualStyleElement);
            }
        }

        /// <summary>
        /// Draws the background of the current themed element into the supplied bounds.
        /// </summary>
        private static void RenderThemedElement( IDeviceContext dc, Rectangle bounds )
        {
            mRenderer.DrawBackground(dc, bounds);
        }
    }
}
