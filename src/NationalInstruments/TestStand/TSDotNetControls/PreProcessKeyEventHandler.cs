using System.Windows.Forms;

namespace NationalInstruments.TestStand.TSDotNetControls
{
    /// <summary>
    /// Handles a key event before the control processes it. Returns True if the key was handled.
    /// </summary>
    public delegate bool PreProcessKeyEventHandler(object sender, KeyEventArgs e);
}
