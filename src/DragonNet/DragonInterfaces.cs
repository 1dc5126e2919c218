/*
 * Contracts between the grid, its data and its hosts. IDataForExpandAll lets expand-all walk a
 * tree through child indexes, with a hint of the descendant count and a recursion check that is
 * given a list of objects. IWMessageSink receives each TIWMsg by reference, so a handler can
 * change the message it was given. IWindowParent gives an in-place window its parent's display
 * area, read-only state, focus test, validation and invalidation callbacks.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DragonNet
{
    [ComVisible(false)]
    public interface IDataForExpandAll
    {
        bool CanExpand { get; }
        bool CanExpandAll { get; }
        RecursionChecker CheckRecursion(List<object> recursionCheckingList);
        int NumChildren { get; }
        int NumDescendentsHint { get; }
        IDataForExpandAll GetChild(int index);
    }

    internal interface ISearchable<T>
    {
        int BinarySearch(T item);
    }

    public interface IWMessageSink
    {
        void Message(ref TIWMsg msg);
        void Message(ref TIWMsg msg, TIWElementArgs description);
    }

    internal interface IWindowParent
    {
        Rectangle DisplayArea { get; }
        Control Control { get; }
        bool ReadOnly { get; }
        bool SelectionChanged { get; }
        bool ColumnHasFocus(int iColumnId);
        bool Validate();
        void WindowEditModeChanged(EditModeChangeArgs args);
        void WindowKeyDown(KeyEventArgs e);
        void InvalidateWindow(int iColumnId, bool bUpdate);
        void EnsureVisible();
    }
}
