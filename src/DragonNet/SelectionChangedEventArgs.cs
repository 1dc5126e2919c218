/*
 * Describes a selection change by the last row changed and a context value, and snapshots the
 * modifier keys.
 */
using System;
using System.Windows.Forms;

namespace DragonNet
{
    public class SelectionChangedEventArgs : EventArgs
    {
        int mRowChanged;
        Keys mModifierKeys;
        SelectionChangeContext mChangeContext;

        public SelectionChangedEventArgs (int rowChanged, SelectionChangeContext reason)
        {
            mRowChanged = rowChanged;
            // Read here from Control.ModifierKeys, so it holds the keys down when the args were
            // built, not when a handler reads them.
            mModifierKeys = Control.ModifierKeys;
            mChangeContext = reason;
        }

        public int LastRowChanged
        {
            get { return mRowChanged; }
        }

        public Keys ModifierKeys
        {
            get { return mModifierKeys; }
        }

        public SelectionChangeContext ChangeContext
        {
            get { return mChangeContext; }
        }
    }
}
