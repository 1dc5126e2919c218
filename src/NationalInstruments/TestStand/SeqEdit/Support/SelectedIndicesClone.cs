using System;
using System.Collections.Generic;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Used internally.
    /// </summary>
    public class SelectedIndicesClone : List<int>, ISelectedIndices
    {
        /// <summary>Clone array.</summary>
        /// <param name="selectedIndices">Clone this array.</param>
        public SelectedIndicesClone(ISelectedIndices selectedIndices) : base (selectedIndices.Count)
        {
            // Copies the indices in enumeration order, so a copy no longer follows changes to the
            // source.
            foreach (int index in selectedIndices)
            {
                Add(index);
            }
        }

        /// <summary>Used internally.</summary>
        /// <returns>Clone of the array.</returns>
        public ISelectedIndices GetCopy()
        {
            return new SelectedIndicesClone(this);
        }
    }
}
