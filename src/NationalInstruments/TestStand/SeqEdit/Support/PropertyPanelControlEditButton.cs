using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Button that edits the contents of a <see cref="PropertyPanelControl"/> and provides
    /// the undo and redo locations for the edit.
    /// </summary>
    public class PropertyPanelControlEditButton : TSButton
    {
        private PropertyPanelControl mPropertyPanelControl;
        private ICollection<int> mRowsToSelectAfterRedo;
        private ICollection<int> mRowsToSelectAfterUndo;

        /// <summary>
        /// The <see cref="PropertyPanelControl"/> whose content is
        /// edited by this button.
        /// </summary>
        [Category("TestStand")]
        [Browsable(true)]
        [Description("PropertyPanelControl that is edited by this button.")]
        public PropertyPanelControl PropertyPanelControl
        {
            get { return this.mPropertyPanelControl; }
            set { this.mPropertyPanelControl = value; }
        }

	    /// <summary>
	    /// Takes a snapshot of the panel prior to a performed action.
	    /// The rowsToSelectAfterRedo will be remembered for the redo location.  This
	    /// selection will be temporarily replaced by the currently selected
	    /// rows so that they can then be used in a restored undo location for the action.
	    /// This method should be called at the beginning of the button's PerformClick implementation.
	    /// </summary>
	    /// <param name="rowsToSelectAfterRedo">The rows in the panel to select when the associated redoable
	    ///     action is redone.</param>
	    /// <remarks>
	    /// Example usage
        ///      protected override void OnClick(EventArgs e)
        ///      {
        ///         // Undo/Redo support
        ///         this.BeforeInvoke(row);
        ///         
        ///         // Do Operation
        ///         // ...
        ///
        ///         Undos.SaveUndoRedoState();   
        ///
        ///         PropertyPanelControl.SelectSingleRow(row);
        ///
	    /// </remarks>
        public void BeforeInvoke(ICollection<int> rowsToSelectAfterRedo)
        {
            // The caller's collection is kept by reference, so changing it afterwards changes the
            // redo location.
            this.mRowsToSelectAfterRedo = rowsToSelectAfterRedo;
            // The current selection is copied now, because the action will change it before the
            // undo location is requested.
            this.mRowsToSelectAfterUndo = new List<int>(this.mPropertyPanelControl.SelectedRows);
        }

        /// <summary>
        /// A convenience over <see cref="BeforeInvoke(ICollection{int})"/>.
        /// </summary>
        /// <param name="rowToSelectAfterRedo">The redo selection of a single row.
        /// May be -1 if no Row should be selected after redo.</param>
        /// <remarks>See <see cref="BeforeInvoke(ICollection{int})"/>.</remarks>
        public void BeforeInvoke(int rowToSelectAfterRedo)
        {
            this.mRowsToSelectAfterRedo = new List<int>();
            // -1 means no row, which gives an empty list and a redo location of the button itself.
            if (rowToSelectAfterRedo != -1)
                this.mRowsToSelectAfterRedo.Add(rowToSelectAfterRedo);
            
            // Even if the perform does not take place in this class, the
            // panel itself might change it's selection through (perhaps undo-able!) 
            // internal operations of the panel or via performs by other buttons,
            // which means that even if the panel *typically* is better suited
            // to provide us the undo location, we cannot blindly request 
            // that information from the panel, since it may NOT have the correct selection.
            this.mRowsToSelectAfterUndo = new List<int>(this.mPropertyPanelControl.SelectedRows);
        }

        /// <summary>
        /// Indicates that this button has a redo location distinct from its undo location.
        /// </summary>
        [Browsable(false)]
        public override bool HasDistinctRedoLocation
        {
            get { return true; }
        }

        /// <summary>
        /// Given the passed in accumulated info, get the location of the root undo object,
        /// using the base class for default when the locations are not yet determined.
        /// </summary>
        /// <returns>A <see cref="LocationSpec"/> which serves as a "snapshot" of the panel.</returns>
        private LocationSpec GetLocation(ICollection<int> rowsToSelect)
        {
            LocationSpec undoLocation;

            // If no rows were selected, then we will not use a panel at all
            // in order to reselect the current panel, which means that
            // using this button's base location will have the appropriate 
            // actions to return remember the active tab.
            if (rowsToSelect == null || rowsToSelect.Count == 0)
                undoLocation = new LocationSpec(this);
            else
            {
                undoLocation = new LocationSpec(this.mPropertyPanelControl);
                undoLocation.AppendLocation(rowsToSelect);
            }
            return undoLocation;
        }

        #region Implementation of IUndoControl
        /// <summary>
        /// Delegates to <see cref="GetLocation(ICollection{int})"/> to support
        /// saving of undo locations, and implemented to satisfy
        /// <see cref="IUndoControl.GetUndoLocation()"/> requirement.
        /// </summary>
        public override LocationSpec GetUndoLocation()
        {
            // Before BeforeInvoke is first called both lists are null, so both locations point at
            // the button.
            return GetLocation(this.mRowsToSelectAfterUndo);
        }

        /// <summary>
        /// Delegates to <see cref="GetLocation(ICollection{int})"/> to support
        /// saving of undo locations, and implemented to satisfy
        /// <see cref="IUndoControl.GetRedoLocation()"/> requirement.
        /// </summary>
        public override LocationSpec GetRedoLocation()
        {
            return GetLocation(this.mRowsToSelectAfterRedo);
        }
        #endregion
    }
}
