/*
 * Read-only node record for the session tree, set once in the constructor. Each item holds its own
 * ID and its parent's ID, which PopulateTree matches by parent ID. It also holds a display name, a
 * unique ID, a selectable flag, a checked flag and a data payload that the dialog returns to its
 * caller.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal class SweepNodeItem : ISweepNodeItem
    {
        #region ISweepNodeItem Members

        public string DisplayName
        {
            get;
        }

        public string ID
        {
            get;
        }

        public string ParentID
        {
            get;
        }

        public string UniqueID
        {
            get;
        }

        public bool CanSelect
        {
            get;
        }

        public object Data
        {
            get;
        }

        public bool IsChecked
        {
            get;
        }

        #endregion

        internal SweepNodeItem(string id, string parentID, string displayName, string unqiueID, bool canSelect, object data, bool isChecked)
        {
            ID = id;
            ParentID = parentID;
            DisplayName = displayName;
            UniqueID = unqiueID;
            CanSelect = canSelect;
            Data = data;
            IsChecked = isChecked;
        }
    }
}
