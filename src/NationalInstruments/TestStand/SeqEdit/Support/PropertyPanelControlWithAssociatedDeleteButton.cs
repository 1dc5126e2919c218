using System;
                    
namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Extension of <see cref="PropertyPanelControl"/> that participates
    /// with a <see cref="PropertyPanelControlEditButton"/> such that it
    /// can delegate Edit actions to the button.  This class also has
    /// the <see cref="DeleteButton"/> property that makes such an association
    /// rather explicit.  This is unnecessary for other types of Edit, but
    /// helps to keep this class very flexible.
    /// </summary>
    /// <remarks>
    /// The <see cref="PropertyPanelControl"/> usually, but does not always
    /// implement an associated Delete button that performs deletion.  
    /// This button is usually the way it registers itself with the
    /// Edit command framework (e.g. via 
    /// <see cref="NationalInstruments.TestStand.TSUtils.EditControlController"/>.  Since we
    /// do not yet have a container control that manages having multiple
    /// panels simultaneously visible, we will continue to live with this limitation.
    /// If we ever do reach that point, then we will investigate making
    /// the following class both more integrated with <see cref="PropertyPanelControlEditButton"/>
    /// as well as a more general class to let any control serve as a "proxy".
    /// In any case, the main reason why we must still overload mouse button
    /// behavior to cause the panel to gain focus if the Edit delete button
    /// is pressed.  For now, that functionality works great... It also
    /// helps clean up the situation above which causes the edit delete button
    /// to also clear verified badges.
    /// </remarks>
    public class PropertyPanelControlWithAssociatedDeleteButton 
        : PropertyPanelControl, NationalInstruments.TestStand.TSUtils.IEditSupport
    {
        private PropertyPanelControlEditButton mDeleteButton;

        /// <summary>
        /// The delete button that must operate compatibly
        /// with <see cref="PropertyPanelControlEditButton"/>
        /// button, such that Edit operations delegate properly
        /// to the button.
        /// </summary>
        public PropertyPanelControlEditButton DeleteButton
        {
            get { return mDeleteButton;}
            set { mDeleteButton = value;}
        }

        #region IEditSupport implementation
        #region Always Disabled Operations
        /// <summary>
        /// This control will not allow Cut operations.
        /// </summary>
        public bool CanCut()
        {
            // Together with the Do methods below, which throw NotSupportedException, these keep
            // callers that check Can first away from the throwing calls.
            return false;
        }

        /// <summary>
        /// This control will not allow Copy operations.
        /// </summary>
        public bool CanCopy()
        {
            return false;
        }

        /// <summary>
        /// This control will not allow Paste operations.
        /// </summary>
        public bool CanPaste()
        {
            return false;
        }

        /// <summary>
        /// This control will not allow Rename operations.
        /// When tracking verification status, a verified
        /// object is not allowed to change its properties.
        /// </summary>
        public bool CanRename()
        {
            return false;
        }

        /// <summary>
        /// This control will not allow Select All operations.
        /// </summary>
        public bool CanSelectAll()
        {
            return false;
        }
        #endregion
        #region Delegated Operations
        /// <summary>
        /// This control will allow Delete iff the DeleteButton is 
        /// able to Delete.
        /// </summary>
        public bool CanDelete()
        {
            // Delete is offered only when a button is linked and enabled, so DoDelete is not
            // reached with a null button through this check.
            return DeleteButton != null && DeleteButton.Enabled;
        }
        #endregion
        #region Unimplemented/Unsupported Operations
        /// <summary>
        /// Actual Cut is unsupported.
        /// </summary>
        public void DoCut()
        {
            throw new System.NotSupportedException();
        }
        
        /// <summary>
        /// Actual Copy is unsupported.
        /// </summary>
        public void DoCopy()
        {
            throw new System.NotSupportedException();
        }
        
        /// <summary>
        /// Actual Paste is unsupported.
        /// </summary>
        public void DoPaste()
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Actual Rename is unsupported.
        /// </summary>
        public void DoRename()
        {
            throw new System.NotSupportedException();
        }
        
        /// <summary>
        /// Actual Select All is unsupported.
        /// </summary>
        public void DoSelectAll()
        {
            throw new System.NotSupportedException();
        }
        #endregion
        #region Delegated Operations
        /// <summary>
        /// Delegates delete operation by activating the
        /// associated delete button.
        /// </summary>
        public void DoDelete()
        {
            // Runs the button's click path, so the delete gets the same undo and redo handling as
            // a real press.
            this.DeleteButton.PerformClick();
        }
        #endregion
        #endregion
    }
}
