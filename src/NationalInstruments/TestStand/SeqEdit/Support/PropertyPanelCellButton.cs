using NationalInstruments.TestStand.Interop.API;
using DragonNet;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Class that is used for creating cell buttons in the row grid of a <see cref="PropertyPanelControl"/>.
    /// </summary>
    public class PropertyPanelRowExpandButton : PropertyPanelCellButton
    {
        /// <summary>
        /// Constructor that creates such a button for the cell at the corresponding cell identified by the row data and the ColumnID
        /// </summary>
        /// <param name="propertyPanelControl">The owner of this cell button.</param>
        /// <param name="property">The property data for the cell.  The location of this cell is also
        /// determined by property.GetRow().</param>
        /// <param name="description">Description of the action that occurs when the button is pressed.</param>
        public PropertyPanelRowExpandButton(PropertyPanelControl propertyPanelControl, Data property, string description) : base(propertyPanelControl, property, -1, ElementId.kDgnButtonBase, description)
        {
        }
    }

    /// <summary>
    /// Class that is used for creating cell buttons in a <see cref="PropertyPanelControl"/>.
    /// </summary>
    public class PropertyPanelCellButton : PropertyPanelCellUndoControl
    {
        #region Private/Internal Data Members
        private ElementId mButtonIndex; // index of buttons from Dragon, currently DownButton, UpButton and transitioning Button
        #endregion
        #region Public Methods
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="propertyPanelControl">The owner of this cell button.</param>
        /// <param name="property">The property data for the cell.  The location of this cell is also
        /// determined by property.GetRow().</param>
        /// <param name="columnId">The column identifier for the desired cell</param>
        /// <param name="buttonIndex">The index corresponding to the kind of button.</param>
        /// <param name="description">Description of the action that occurs when the button is pressed.</param>
        public PropertyPanelCellButton(PropertyPanelControl propertyPanelControl, Data property, int columnId, 
            ElementId buttonIndex, string description)
            : base(propertyPanelControl, property, columnId, description)
        {
            this.mButtonIndex = buttonIndex;
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Gets the button identifier for this cell button.
        /// </summary>
        public ElementId ButtonId
        {
            get { return this.mButtonIndex; }
        }
        #endregion
    }

    /// <summary>
    /// Class that is used for locating cells in a <see cref="PropertyPanelControl"/> that require
    /// undo support.
    /// </summary>
    public class PropertyPanelCellUndoControl : IUndoControl
    {
        #region Private/Internal Data Members
        private PropertyPanelControl mPropertyPanelControl;
        private object mCellLocation;
        private string mCommandDescription;
        #endregion
        #region Public Methods
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="propertyPanelControl">The owner of this cell control.</param>
        /// <param name="property">The property data for the cell.  The location of this cell is also
        /// determined by property.GetRow().</param>
        /// <param name="columnId">The column identifier for the desired cell</param>
        /// <param name="description">Description of the action that occurs when the button is pressed.</param>
        public PropertyPanelCellUndoControl(PropertyPanelControl propertyPanelControl, 
            Data property, int columnId, string description)
        {
            this.mPropertyPanelControl = propertyPanelControl;
            // The location string is captured once, here, so later row moves do not change where
            // undo goes.
            this.mCellLocation = propertyPanelControl.GetChildLocation(property, columnId);
            this.mCommandDescription = description;
        }
        #endregion
        #region IUndoControl implementation support
        /// <summary>
        /// Indicates that the cell has no redo location distinct from its undo location.
        /// </summary>
        public bool HasDistinctRedoLocation
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the location of the cell button.  The button itself cannot participate
        /// in undo, since it will eventually be disabled as a result of the undo, 
        /// but undo must still be "pointed" towards the button to enable undo,
        /// as well as to track the edit button location if the next action happens
        /// to be a redo action.
        /// </summary>
        public LocationSpec GetUndoLocation()
        {
            LocationSpec undoLocation = new LocationSpec(this.mPropertyPanelControl);
            undoLocation.AppendLocation(this.mCellLocation);
            return undoLocation;
        }

        /// <summary>
        /// Returns null
        /// </summary>
        public LocationSpec GetRedoLocation()
        {
            // Null matches HasDistinctRedoLocation being false.
            return null;
        }

        /// <summary>
        /// Gets and sets the description of the action that occurs when the button is pressed.
        /// </summary>
        public string CommandDescription
        {
            get { return this.mCommandDescription; }
            set { this.mCommandDescription = value; }
        }
        #endregion
    }
}
