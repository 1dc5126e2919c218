using System.Windows.Forms;

namespace NationalInstruments.TestStand.TSDotNetControls
{
    /// <summary>
    /// Key rules of a combo box in a grid cell.
    /// </summary>
    internal static class DgnComboBox
    {
        /// <summary>
        /// True for the keys that move between rows rather than edit the text: up, down, page up
        /// and page down.
        /// </summary>
        public static bool IsNonEditNavigationKey(Keys key)
        {
            return key == Keys.Up || key == Keys.Down || key == Keys.PageUp || key == Keys.PageDown;
        }
    }
}
