namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// The IUndoControl is mechanism by which a UI control that performs
    /// an edit requested by the user.  
    /// </summary>
    public interface IUndoControl
    {
        /// <summary>
        /// Returns True if this control has a separate location that should
        /// be selected whenever the user requests a redo operation.
        /// </summary>
        bool HasDistinctRedoLocation
        {
            // When this is false, GetRedoLocation is ignored and the undo location is also used
            // for redo.
            get;
        }

        /// <summary>
        /// Returns the location that should be displayed when the control
        /// is undone.
        /// </summary>
        LocationSpec GetUndoLocation();
            
        /// <summary>
        /// Returns the location that should be displayed when the control
        /// is redone.  This property is ignored unless HasDistinctRedoLocation
        /// is True.
        /// </summary>
        LocationSpec GetRedoLocation();

        /// <summary>
        /// Returns a description of the command being performed by this
        /// control.
        /// </summary>
        string CommandDescription
        {
            // This text is used as the description of the undoable command.
            get;
        }
    }
}
