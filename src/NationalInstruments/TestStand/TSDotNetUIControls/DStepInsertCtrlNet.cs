/*
 * IDispatch-only COM interface whose four members the step insertion control calls on its clients;
 * each passes one event-args object, and two of these are nested types of StepInsertCtrlNet.
 */
using System;
using System.Runtime.InteropServices;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    /// <summary>
    /// Event interface of the step insertion control.
    /// </summary>
    [Guid("5D3D6EF3-C6EB-4ca1-970E-3A2F8466E4B3")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface DStepInsertCtrlNet
    {
        void UpdateSelectionInAdapterComboBox(EventArgs e);
        void InsertStep(StepInsertCtrlNet.InsertStepEventArgs e);
        void CanEditActiveSequenceFile(StepInsertCtrlNet.EditEventArgs e);
        void TypesModified(EventArgs e);
    }
}
