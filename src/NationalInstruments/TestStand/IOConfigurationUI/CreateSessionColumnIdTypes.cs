/*
 * Row kinds and column ids for the session-creation grid. Rows are either configuration rows or
 * session rows, with None for neither, and Blank is the last column id.
 */
using NationalInstruments.TestStand.IOConfigurationNative;
using Infragistics.Win.UltraWinGrid;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
    internal enum CreateSessionRowType
    {
        IOConfig,
        IOSession,
        None
    }

    internal enum CreateSessionColumnIds
    {
        Name,
        SessionDesc,
        SessionVal,
        IOConfigurationName,
        AliasName,
        InstrumentType,
        Model,
        Location,
        Description,
        Blank
    }
}
