using System;
using Infragistics.Win;

namespace NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices
{
    /// <summary>
    /// This draw filter blocks the FocusCell draw element to provide a solid highlight instead of the standard focus rectangle.
    /// </summary>
    public class RemoveFocusRectangleDrawFilter : IUIElementDrawFilter
    {
        /// <summary>
        /// Returning true for every phase stops the default drawing, so no focus rectangle is
        /// drawn.
        /// </summary>
        public Boolean DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
        {
            // true means don't draw the element
            return true;
        }
        /// <summary>
        /// Only the focus phase is filtered; all other drawing is left as it is.
        /// </summary>
        public DrawPhase GetPhasesToFilter(ref UIElementDrawParams drawParams)
        {
            return DrawPhase.BeforeDrawFocus;
        }
    }
}
