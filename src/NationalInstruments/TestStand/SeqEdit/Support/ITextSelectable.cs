namespace NationalInstruments.TestStand.SeqEdit.Support
{
	// Interface to determine if a control's text is selectable
    /// <summary>
    /// Summary description for ITextSelectable.
    /// </summary>
    public interface ITextSelectable
	{	
		/// <summary>
		/// This methods set the selection to the specified text for this control
		/// </summary>
		/// <param name="selectionStart">the beginning of the selection</param>
		/// <param name="selectionLength">the length of the selection</param>
		void SelectText(int selectionStart, int selectionLength);
	}
}
