/*
 * Presents one value of a LabVIEW module's override-options enum as a boolean for a step settings
 * control, with each instance bound to the value it was constructed with. Reading reports whether
 * the step holds that value, and writing stores it or falls back. Undo reuses GetValue and
 * SetValue, so saved state is that same boolean.
 */
using System;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace ModuleUI
{
    internal class LabVIEWModuleOverrideOptionsPropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
    {
        private readonly LabVIEWModuleOverrideOptions mOperation;

        public LabVIEWModuleOverrideOptionsPropertySpecifier(LabVIEWModuleOverrideOptions operation) : base("TS.SData.ViCall.OverrideModuleOptions")
        {
            mOperation = operation;
        }

        public object GetValue(object stepObject)
        {
            LabVIEWModuleOverrideOptions overrideOption = GetLabVIEWModule(stepObject).OverrideModuleOptions;
            // For the UseLocal instance, true means the stored option is numerically zero, rather
            // than equal to mOperation.
            if (mOperation == LabVIEWModuleOverrideOptions.LabVIEWModuleOverrideOptions_UseLocal)
                return ((UInt32)overrideOption) == 0;
            return overrideOption == mOperation;
        }

        public void SetValue(object stepObject, object newValue)
        {
            // newValue must be a boxed bool; any other type throws InvalidCastException here.
            bool useOverride = (bool)newValue;
            // Clearing the UseLocal instance writes Always, while clearing any other instance
            // writes UseLocal.
            if (mOperation == LabVIEWModuleOverrideOptions.LabVIEWModuleOverrideOptions_UseLocal)
            {
                if (!useOverride)
                {
                    GetLabVIEWModule(stepObject).OverrideModuleOptions = LabVIEWModuleOverrideOptions.LabVIEWModuleOverrideOptions_Always;
                }
                else
                {
                    GetLabVIEWModule(stepObject).OverrideModuleOptions = LabVIEWModuleOverrideOptions.LabVIEWModuleOverrideOptions_UseLocal;
                }
            }
            else
                GetLabVIEWModule(stepObject).OverrideModuleOptions = useOverride ? mOperation :
                    LabVIEWModuleOverrideOptions.LabVIEWModuleOverrideOptions_UseLocal;
        }

        virtual public bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }

        virtual public object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }

        virtual public void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        }

        virtual public object GetDefaultValue(object stepObject)
        {
            return null;
        }
    }
}
