/*
 * Dual COM interface describing an edit that has already been made; unlike IEditingFileEventArgs
 * it has no AllowEdit, so a handler can read the edit but cannot veto it.
 */
using System;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    /// <summary>
    /// Arguments passed after a file was edited.
    /// </summary>
    [Guid("7D094DCA-27C0-4f3c-B3AE-D34DCC16D188")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IFileEditedEventArgs
    {
        bool ValuesOnly { get; }
        /// <summary>
        /// File is the only member here with a setter.
        /// </summary>
        PropertyObjectFile File { get; set; }
        PropertyObject[] EditedObjects { get; }
        EditKinds EditKind { get; }
    }
}
