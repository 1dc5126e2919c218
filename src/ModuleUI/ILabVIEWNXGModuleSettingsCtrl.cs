using System;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace ModuleUI
{
    /// <summary>
    /// The step panel that owns a BLVPathControl: both NXG step panels (the first and the 2020R2 one).
    /// </summary>
    public interface ILabVIEWNXGModuleSettingsCtrl
    {
        StepCollection SelectedSteps { get; }
        bool IsRTE { get; }
        void RefreshContents();
        string FindModulePath(string fileToFind);
        void SetLoadGVIError(Exception e);
    }
}
