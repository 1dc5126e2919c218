using System;
using System.Collections;
using System.Collections.Generic;

using DragonNet;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// A selection monitor is an internal class which adheres to <see cref="ISelectedIndices"/>
    /// An instance of this class internally and automatically will monitor a given property panel's
    /// row index selections, and update an internal list of these to match what is selected
    /// on the last event from that panel.
    /// </summary>
    public class PropertyPanelSelectionMonitor : ISelectedIndices
    {
        private PropertyPanelControl mPropertyPanelControl;
        private ICollection mSelectedIndices;

        public PropertyPanelSelectionMonitor(PropertyPanelControl propertyPanelControl)
        {
            mPropertyPanelControl = propertyPanelControl;
            // The handler is never removed, so the panel keeps this monitor alive for as long as
            // it lives.
            mPropertyPanelControl.SelectedRowChanged += new SelectionChangeEventHandler(PropertyPanelControl_SelectedRowChanged);
            mSelectedIndices = new List<int>(mPropertyPanelControl.SelectedRows);
        }

        void PropertyPanelControl_SelectedRowChanged(object sender, DragonNet.SelectionChangedEventArgs e)
        {
            // A new copy is made each time rather than changing the old one, so enumerators
            // already handed out keep a stable list.
            mSelectedIndices = new List<int>(mPropertyPanelControl.SelectedRows);
        }

        #region ISelectedIndices implementation
        /// <summary>
        /// Provides a copy of the current state of the indices which does not change as the owner
        /// of the <see cref="ISelectedIndices"/> object changes
        /// </summary>
        public ISelectedIndices GetCopy()
        {
            // The copy is a snapshot, and later selection events do not change it.
            return new SelectedIndicesClone(this);
        }
        #endregion
        #region ICollection implementation
        /// <summary>
        /// Indicates if the collection is synchronized.
        /// </summary>
        public bool IsSynchronized
        {
            get { return mSelectedIndices.IsSynchronized; }
        }
        /// <summary>
        /// Indicates the number of elements in the collection
        /// </summary>
        public int Count
        {
            get { return mSelectedIndices.Count; }
        }

        /// <summary>
        /// Copies the collection to the passed in destination array at the specified zero-based index
        /// </summary>
        /// <param name="array">destination collection of elements copied from this _ICollection_</param>
        /// <param name="index">The zero-based index in the destination array at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            mSelectedIndices.CopyTo(array, index);
        }

        /// <summary>
        /// Provides an object suitable for synchronizing the collection
        /// </summary>
        public object SyncRoot
        {
            get { return mSelectedIndices.SyncRoot; }
        }
        #endregion
        #region IEnumerable implementation
        /// <summary>
        /// Provides an Enumerator for this collection
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return mSelectedIndices.GetEnumerator();
        }
        #endregion
    }
}
