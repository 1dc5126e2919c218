using DragonNet;
using System;
using System.Drawing;

namespace ModuleUI
{
    /// <summary>
    /// Contains TestStand Sequence Editor layout data for the LabVIEW adapter module UI.
    /// </summary>    
    [Serializable()]
    public class BLVModuleLayout
    {
        /// <summary>
        /// Column widths are in pixels; the Log width is tracked on its own even for layouts that
        /// were saved before a Log column existed.
        /// </summary>
        private int mNameColumnWidth;
        private int mTypeColumnWidth;
        private int mInOutColumnWidth;
        private int mDefaultColumnWidth;
        private int mLogColumnWidth;
        private int mValueColumnWidth;
        private double mParametersSplitterRatio;
        private Size mFloatingHelpFormSize;
        private Point mFloatingHelpFormLocation;
        private bool mHelpWindowDocked;

        /// <summary>
        ///  Support for legacy step layout.
        /// </summary>
        public BLVModuleLayout(DragonNet.HeaderManager.ColumnCollection columns,
            double parameterSplitterRatio, Size helpFormSize, Point helpFormLocation, bool helpFormDocked)
        {
            // Name, Type, Direction, Default and Value columns are expected to be present; only
            // the Log column may be absent.
            mNameColumnWidth = columns.GetColumnById(ColumnId.Name).Width;
            mTypeColumnWidth = columns.GetColumnById(ColumnId.Type).Width;
            mInOutColumnWidth = columns.GetColumnById(ColumnId.Direction).Width;
            mDefaultColumnWidth = columns.GetColumnById(ColumnId.Default).Width;
            mValueColumnWidth = columns.GetColumnById(ColumnId.Value).Width;
            if (columns.Contains(ColumnId.Log))
            {
                mLogColumnWidth = columns.GetColumnById(ColumnId.Log).Width;
            }
            else
            {
                // A legacy table with no Log column gets the default Log width, taken out of the
                // Value width so the total table width stays the same, e.g. 200 becomes 155 with
                // Log 45.
                mLogColumnWidth = 45;
                mValueColumnWidth -= mLogColumnWidth; // the log column width was previously part of the Value column but now is its own column
            }

            mParametersSplitterRatio = parameterSplitterRatio;
            mFloatingHelpFormLocation = helpFormLocation;
            mFloatingHelpFormSize = helpFormSize;
            mHelpWindowDocked = helpFormDocked;
        }
        /// <summary>
        /// Parameterless constructor for serialization and fresh layouts; every field starts from
        /// SetDefaultValues.
        /// </summary>
        public BLVModuleLayout()
        {
            SetDefaultValues();
        }

        /// <summary>
        /// Handled deserialization automatically since initialize wasn't getting called under all versions of TestStand.
        /// </summary>
        [System.Runtime.Serialization.OnDeserializing]
        private void OnDeserializing(System.Runtime.Serialization.StreamingContext context)
        {
            // Runs before the stored fields are applied, so any field missing from an older
            // serialized layout keeps its default instead of zero or an empty size.
            SetDefaultValues();
        }

        /// <summary>
        /// The Log default of 45 must match the legacy fallback width in the column constructor.
        /// </summary>
        private void SetDefaultValues()
        {
            mNameColumnWidth = 150;
            mTypeColumnWidth = 100;
            mInOutColumnWidth = 50;
            mDefaultColumnWidth = 70;
            mLogColumnWidth = 45;
            mValueColumnWidth = 150;
            // Fraction of the panel given to the parameter table; the help area gets the
            // remainder.
            mParametersSplitterRatio = 0.7;
            mHelpWindowDocked = true;
            mFloatingHelpFormSize = new Size(330, 250);
            mFloatingHelpFormLocation = new Point(10, 10);
        }

        /// <summary>
        /// Gets and sets the Parameters table Name column width.
        /// </summary>        
        public int NameColumnWidth
        {
            get { return mNameColumnWidth; }
            set { mNameColumnWidth = value; }
        }

        /// <summary>
        ///  Gets and sets the Parameters table Type column width.
        /// </summary>
        public int TypeColumnWidth
        {
            get { return mTypeColumnWidth; }
            set { mTypeColumnWidth = value; }
        }

        /// <summary>
        /// Gets and sets the Parameters table In/Out column width.
        /// </summary> 
        public int InOutColumnWidth
        {
            get { return mInOutColumnWidth; }
            set { mInOutColumnWidth = value; }
        }

        /// <summary>
        /// Gets and sets the Parameters table Default column width.
        /// </summary>        
        public int DefaultColumnWidth
        {
            get { return mDefaultColumnWidth; }
            set { mDefaultColumnWidth = value; }
        }

        /// <summary>
        /// Gets and sets the Parameters table Log column width.
        /// </summary>        
        public int LogColumnWidth
        {
            get { return mLogColumnWidth; }
            set { mLogColumnWidth = value; }
        }

        /// <summary>
        /// Gets and sets the Parameters table Value column width.
        /// </summary>
        public int ValueColumnWidth
        {
            get { return mValueColumnWidth; }
            set { mValueColumnWidth = value; }
        }

        /// <summary>
        /// Gets and sets the Parameters table splitter ratio.
        /// </summary>
        public double ParametersSplitterRatio
        {
            get { return mParametersSplitterRatio; }
            set { mParametersSplitterRatio = value; }
        }

        /// <summary>
        /// Gets and sets the floating help form size.
        /// </summary>
        public Size FloatingHelpFormSize
        {
            get { return mFloatingHelpFormSize; }
            set { mFloatingHelpFormSize = value; }
        }

        /// <summary>
        /// Gets and sets the floating help form screen location.
        /// </summary>
        public Point FloatingHelpFormLocation
        {
            get { return mFloatingHelpFormLocation; }
            set { mFloatingHelpFormLocation = value; }
        }

        /// <summary>
        /// Gets and sets whether the help window is docked to the parameter table.
        /// </summary>
        public bool HelpWindowDocked
        {
            get { return mHelpWindowDocked; }
            set { mHelpWindowDocked = value; }
        }
    }
}
