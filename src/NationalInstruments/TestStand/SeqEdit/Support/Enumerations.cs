/*
 * Handling choices for COM exceptions, and Check and Uncheck action flags that can be combined.
 */
using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public enum COMExceptionHandlingOption
    {
        CatchAndDisplay,
        CatchAndReturn,
        CatchAndAssert
    }

    [Flags]
    public enum CheckActions
    {
        None = 0,
        Check = 1,
        Uncheck = 2
    }
}
