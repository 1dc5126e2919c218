/*
 * Event payload with one flag, true unless set, for refreshing the variable view.
 */
using System;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public class PropertyCheckedEventArgs : EventArgs
    {
        public bool RefreshVariableView { get; set; } = true;
    }
}
