namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This is one node in the sweep hierarchy, where a null ParentID marks a root node.
    /// </summary>
    internal interface ISweepNodeItem
    {
        /// <summary>
        /// A string which should be displayed in the combobox for this item
        /// </summary>
        string DisplayName { get;}
        /// <summary>
        /// The system ID of this item
        /// </summary>
        string ID { get; }
        /// <summary>
        /// The system ID of the parent of this item.
        /// If null, this item is a root.
        /// </summary>
        string ParentID { get;}
        /// <summary>
        /// The unique ID for this item. Should be built from ID and ParentID.
        /// </summary>
        string UniqueID { get; }
    }
}
