/*
 * Menu item that stores, besides its text and click handler, either an integer property value type
 * flag or an array marker, so a shared handler can read which kind of variable the item inserts.
 */
using System;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.TSUtils
{
    public class InsertVariableMenuItem : MenuItem
    {
        private int mPropertyValueTypeFlag;
        private bool mIsArray;

        /// <summary>
        /// Leaves IsArray false.
        /// </summary>
        public InsertVariableMenuItem(string text, EventHandler eventHandler, int propertyValueTypeFlag)
            : base(text, eventHandler)
        {
            mPropertyValueTypeFlag = propertyValueTypeFlag;
        }

        public InsertVariableMenuItem(string text, EventHandler eventHandler, bool isArray)
            : base(text, eventHandler)
        {
            // Items built here always report a zero flag, which separates them from flagged items.
            mPropertyValueTypeFlag = 0;
            mIsArray = isArray;
        }

        public int PropertyValueTypeFlag
        {
            get { return mPropertyValueTypeFlag; }
        }

        public bool IsArray
        {
            get { return mIsArray; }
        }
    }
}
