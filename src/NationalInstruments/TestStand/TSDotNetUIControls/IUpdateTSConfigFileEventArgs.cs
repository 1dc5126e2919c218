using System;
using System.Runtime.InteropServices;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    /// <summary>
    /// Arguments passed when a configuration file property must be updated.
    /// </summary>
    [Guid("EDB06E5D-D270-454d-ACE1-8D239FE93CFD")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IUpdateTSConfigFileEventArgs
    {
        /// <summary>
        /// This identifies the configuration property to update with TSPropertyData using the
        /// TSPropertyOptions flags.
        /// </summary>
        string LookupString { get; }
        string TSPropertyData { get; }
        int TSPropertyOptions { get; }
    }
}
