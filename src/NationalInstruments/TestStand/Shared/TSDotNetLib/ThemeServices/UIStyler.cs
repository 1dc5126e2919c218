using System.Windows.Forms;
using System.Drawing;
using Infragistics.Win.AppStyling;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices
{
    public static class UIStyler
    {
        /// <summary>
        /// Applies the font of the default UIStyle to the control.
        /// </summary>
        public static void ApplyStyle(Control control)
        {
            UIStyleClass style = new UIStyleClass();
            // Creates a new Font on every call, taking its name and size from a fresh
            // UIStyleClass.
            control.Font = new Font(style.FontName, (float)style.FontSize);
        }
    }
}
