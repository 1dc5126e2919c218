using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary> This class is an example of an undo control which can be used to 
    /// indicate the selection which should be saved / restored while
    /// performing an undo/redo. This class saves / restores selection of rows
    /// of PropertyPanelControl. This class also demonstrates the concept of
    /// separate locations for undo and redo.</summary>
    public class PropertyPanelRowUndoControl : IUndoControl
    {
        /// <summary>Command description.</summary>
        private string mCommandDescription;
        private PropertyPanelControl mPropertyPanelControl;
        private IList<int> mRows;

        /// <summary></summary>
        public PropertyPanelRowUndoControl(PropertyPanelControl propertyPanelControl,
            IList<int> rows, string description)
        {
            mPropertyPanelControl = propertyPanelControl;
            // The list is stored by reference, so later changes by the caller change the undo
            // location.
            mRows = rows;
            mCommandDescription = description;
        }

        /// <summary></summary>
        public bool HasDistinctRedoLocation
        {
            get
            {
                return true;
            }
        }

        /// <summary></summary>
        public LocationSpec GetUndoLocation()
        {
            LocationSpec locationSpec = new LocationSpec(mPropertyPanelControl);
            locationSpec.AppendLocation(mRows);
            return locationSpec;
        }

        /// <summary></summary>
        public LocationSpec GetRedoLocation()
        {
            LocationSpec locationSpec = new LocationSpec(mPropertyPanelControl);
            locationSpec.AppendLocation(mPropertyPanelControl.SelectedRows.CreateOrderedIndexList());
            return locationSpec;
        }

        /// <summary>Edit command description.</summary>
        public string CommandDescription
        {
            get
            {
                return mCommandDescription;
            }
            set
            {
                mCommandDescription = value;
            }
        }
    }
}
