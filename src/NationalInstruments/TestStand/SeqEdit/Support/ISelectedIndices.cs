using System.Collections;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    #region ISelectedIndices interface

    /// <summary>
    /// The type-safe collection of selected indices for ListBoxes, ComboBoxes, DataGrids,
    /// CheckedListBoxes, and TreeViews.
    /// </summary>
    public interface ISelectedIndices : ICollection
    {
        /// <summary>
        /// Returns a deep copy of the selected indices.  This is useful for storing state
        /// for later processing during the Focus LostFocus events.
        /// </summary>
        ISelectedIndices GetCopy();
    }

    #endregion
}
