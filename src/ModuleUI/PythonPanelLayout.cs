/*
 * A serializable snapshot of the four column widths of the Python step panel, taken from a live
 * column collection or filled with defaults.
 */
using System;
using System.Runtime.Serialization;

namespace ModuleUI
{
    [Serializable]
    public class PythonPanelLayout
    {
        public int mNameColumnWidth;
        public int mTypeColumnWidth;
        public int mValueColumnWidth;
        public int mLogColumnWidth;

        /// <summary>
        /// When the Log column is absent, Log gets 45 and Value gives up 45, so the total width is
        /// unchanged: a Value of 200 becomes 155, and 155 plus 45 is 200.
        /// </summary>
        public PythonPanelLayout(DragonNet.HeaderManager.ColumnCollection columns)
        {
            mNameColumnWidth   = columns.GetColumnById( StepPythonModuleSettingsCtrl.ColumnID.Name  ).Width;
            mTypeColumnWidth   = columns.GetColumnById( StepPythonModuleSettingsCtrl.ColumnID.Type  ).Width;
            mValueColumnWidth  = columns.GetColumnById( StepPythonModuleSettingsCtrl.ColumnID.Value ).Width;
            if ( columns.Contains( StepPythonModuleSettingsCtrl.ColumnID.Log   ) )
                mLogColumnWidth   = columns.GetColumnById( StepPythonModuleSettingsCtrl.ColumnID.Log   ).Width;
            else
            {
                mLogColumnWidth = 45;
                mValueColumnWidth -= mLogColumnWidth;
            }
        }

        public PythonPanelLayout()  //default constructor
        {
            SetDefaultValues();
        }

        /// <summary>
        /// Runs before fields are read from the stream, so any field missing from stored data keeps
        /// its default rather than 0.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            SetDefaultValues();
        }

        private void SetDefaultValues()
        {
            mNameColumnWidth  = 160;
            mTypeColumnWidth  = 190;
            mLogColumnWidth   = 45;
            mValueColumnWidth = 180;
        }
    }
}
