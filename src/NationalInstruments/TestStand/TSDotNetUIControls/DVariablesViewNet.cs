/*
 * IDispatch-only event interface of six members; most pass one event-args object, but COMKeyDown
 * passes the key value and the state as two plain ints.
 */
using System;
using System.Runtime.InteropServices;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    /// <summary>
    /// Event interface of the variables view control.
    /// </summary>
    [Guid("AEBC99F1-B951-428e-8E94-B7200A01EB5A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface DVariablesViewNet
    {
        /// <summary>
        /// EditingFile and CanEditFile take the same EditingFileEventArgs type.
        /// </summary>
        void EditingFile(EditingFileEventArgs e);
        void FileEdited(FileEditedEventArgs e);
        void CanEditFile(EditingFileEventArgs e);
        void ForceRefresh(EventArgs e);
        void COMKeyDown(int keyValue, int state);
        void UpdateTSConfigurationFile(UpdateTSConfigFileEventArgs e);
    }
}
