using System;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    /// <summary>
    /// Arguments passed when a file is about to be edited.
    /// </summary>
    [Guid("3FCF6382-BBE0-4cb3-95B7-A48AEA1F92B8")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IEditingFileEventArgs
    {
        /// <summary>
        /// A handler sets AllowEdit to false to veto the pending edit.
        /// </summary>
        bool AllowEdit { get; set; }
        PropertyObjectFile File { get; set; }
        EditKinds EditKind { get; }
        PropertyObject[] EditedObjects { get; }
    }
}
