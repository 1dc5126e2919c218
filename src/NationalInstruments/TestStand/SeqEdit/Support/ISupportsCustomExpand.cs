namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// An interface that a class must support in order to custom-handle
    /// the F2 hot-key.
    /// </summary>
    public interface ISupportsCustomExpand
    {
        /// <summary>
        /// A collaborative interface method that allows containing controls to
        /// help a child control customize what happens when the user presses the
        /// F2 hot-key.
        /// </summary>
        /// <param name="selectionStart">
        /// The selection start of the draw-in.
        /// </param>
        /// <param name="selectionLength">
        /// The selection length of the draw-in.
        /// </param>
        /// <param name="relativeLookupString">
        /// The visible part of the lookup string that represents the text
        /// that gets drawn in.
        /// </param>
        /// <param name="canDisplayDialog">
        /// True if this expand is a result of the user clicking the
        /// expand button and false if is a result of pressing the
        /// F2 key.
        /// </param>
        void ExpandFocusControl(int selectionStart, int selectionLength, string relativeLookupString, bool canDisplayDialog);
    }
}
