/*
 * A button that forwards custom-expand requests to whatever handler its owner assigns to the
 * public delegate field.
 */
using System;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace ModuleUI
{
public class TSGotoLocationButton : TSButton, ISupportsCustomExpand
{
    #region Public Delegate Types

    public delegate void ProcessGotoLocationDelegate(int selectionStart, int selectionLength,
        string relativeLookupString, bool canDisplayDialog);

    #endregion Public Delegate Types

    #region Public Variables and Properties

    public ProcessGotoLocationDelegate mProcessGotoLocationDelegate;

    #endregion Public Variables and Properties

    #region Constructors

    public TSGotoLocationButton() : base()
    { }

    #endregion Constructors

    #region ISupportsCustomExpand Interface

    public void ExpandFocusControl(int selectionStart, int selectionLength, string relativeLookupString,
        bool canDisplayDialog)
    {
        // With no handler assigned the request is ignored; otherwise the four arguments pass
        // through unchanged.
        if (mProcessGotoLocationDelegate != null)
            mProcessGotoLocationDelegate(selectionStart, selectionLength,
                relativeLookupString, canDisplayDialog);
    }

    #endregion ISupportsCustomExpand Interface
}
}
