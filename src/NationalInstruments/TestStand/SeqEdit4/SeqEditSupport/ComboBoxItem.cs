namespace NationalInstruments.TestStand.SeqEdit4.SeqEditSupport
{
    /// <summary>
    /// Represents an item shown in a combobox.
    /// </summary>
    public class ComboBoxItem
    {
        #region Public Fields

        /// <summary>
        /// Index of the item among other items of combobox.
        /// </summary>
        public int ItemIndex { get; set; }
        /// <summary>
        /// String to be displayed in the dropdown portion of the combobox.
        /// </summary>
        public string DisplayText { get; set; }
        /// <summary>
        /// String that is passed to LV as an argument.
        /// </summary>
        public string EnumValue { get; set; }
        /// <summary>
        /// Enables a zero-based index of the image that is displayed for this item.
        /// </summary>
        public int ImageIndex { get; set; }

        #endregion
    }
}
