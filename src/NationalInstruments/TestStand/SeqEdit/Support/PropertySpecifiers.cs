/*
 * Exposes single module settings of TestStand steps through the IPropertySpecifier shape, and each
 * class is tied to one lookup string that it passes to its base constructor. For the LabVIEW
 * settings, reads come from the module returned by GetLabVIEWModule and defaults come from the
 * module type returned by GetLabVIEWModuleType. Writes go back to the module. Undo support takes a
 * snapshot of the current value through GetValue and replays it through SetValue, so the snapshot
 * already has the type that SetValue casts to. Editability is handed unchanged to the base
 * IsPropertyEditable.
 */
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.AxControls;
using TSFileDiffer.Interop;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Declares no members of its own. All behaviour comes from the generic lookup-string base,
    /// configured with the working directory path lookup string.
    /// </summary>
    public class HTBasicModuleWorkingDirectorySpecifiedPathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
    {
        public HTBasicModuleWorkingDirectorySpecifiedPathPropertySpecifier()
            : base("TS.SData.WorkingDirPath")
        {
        }
    }        
    public class LabVIEWModuleAutoDetectLVRTPropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Single bit inside VICallOptions that this specifier reads and toggles. The other option
        /// bits are left untouched by both reads and writes.
        /// </summary>
        private const int AutoDetectLabVIEWRTVersionMask = 2;

        public LabVIEWModuleAutoDetectLVRTPropertySpecifier() : base("TS.SData.ViCall.AutoDetectLVRT") { }
        public virtual object GetValue(object stepObject)
        {
            var module = GetLabVIEWModule(stepObject);
            // Tests only the masked bit, so other option bits never change the result. For
            // example, options 5 gives 5 & 2 = 0, which reads as false, while options 6 gives 2,
            // which reads as true.
            return (module.VICallOptions & AutoDetectLabVIEWRTVersionMask) != 0;
        }
        public virtual object GetDefaultValue(object stepObject)
        {
            var moduleType = GetLabVIEWModuleType(stepObject);
            // Same bit test as GetValue, but applied to the module type instead of the step's
            // module, giving the value a reset to default would use.
            return (moduleType.VICallOptions & AutoDetectLabVIEWRTVersionMask) != 0;
        }
        public virtual void SetValue(object stepObject, object newValue)
        {
            var module = GetLabVIEWModule(stepObject);
            // newValue must be a boxed bool, or the unboxing cast throws; null also throws here.
            // Setting on options 5 gives 5 | 2 = 7, and clearing on 7 gives 7 & ~2 = 5, so the
            // neighbouring bits survive.
            if ((bool)newValue)
                module.VICallOptions |= AutoDetectLabVIEWRTVersionMask;
            else
                module.VICallOptions &= ~AutoDetectLabVIEWRTVersionMask;
        }
        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }
        public virtual object GetStateForUndo(object stepObject)
        {
            // The snapshot is the boxed bool from GetValue, which RestoreStateForUndo passes
            // straight back to SetValue. The round trip therefore always satisfies the bool cast.
            return GetValue(stepObject);
        }
        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        } 
    }
    public class LabVIEWModuleBuildSpecificationNamePropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
    {
        public LabVIEWModuleBuildSpecificationNamePropertySpecifier() : base("TS.SData.ViCall.BuildSpecificationName") { }
        public virtual object GetValue(object stepObject)
        {
            var module = GetLabVIEWModule(stepObject);
            return module.BuildSpecificationName;
        }
        public virtual object GetDefaultValue(object stepObject)
        {
            var moduleType = GetLabVIEWModuleType(stepObject);
            return moduleType.BuildSpecificationName;
        }
        public virtual void SetValue(object stepObject, object newValue)
        {
            var module = GetLabVIEWModule(stepObject);
            // A null value passes the string cast and is stored as null. A value of any other
            // non-string type throws InvalidCastException before the module is touched.
            module.BuildSpecificationName = (string)newValue;
        }
        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }
        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }
        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        } 
    }
    public class LabVIEWModuleCallNamePropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
    {
        public LabVIEWModuleCallNamePropertySpecifier() : base("TS.SData.ViCall.CallName") { }
        public virtual object GetValue(object stepObject)
        {
            var module = GetLabVIEWModule(stepObject);
            return module.CallName;
        }
        public virtual object GetDefaultValue(object stepObject)
        {
            var moduleType = GetLabVIEWModuleType(stepObject);
            return moduleType.CallName;
        }
        public virtual void SetValue(object stepObject, object newValue)
        {
            var module = GetLabVIEWModule(stepObject);
            // Same cast rule as the build specification name: null is stored as null, and any
            // other non-string type throws.
            module.CallName = (string)newValue;
        }
        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }
        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }
        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            SetValue(stepObject, stateObject);
        } 
    }
    public class LabVIEWModuleCallTypePropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
    {
        public LabVIEWModuleCallTypePropertySpecifier() : base("TS.SData.ViCall.CallType") { }
        public virtual object GetValue(object stepObject)
        {
            var module = GetLabVIEWModule(stepObject);
            // Returned boxed as LabVIEWCallTypes, which is the form SetValue expects when the undo
            // snapshot is replayed.
            return module.CallType;
        }
        public virtual object GetDefaultValue(object stepObject)
        {
            var moduleType = GetLabVIEWModuleType(stepObject);
            return moduleType.CallType;
        }
        public virtual void SetValue(object stepObject, object newValue)
        {
            var module = GetLabVIEWModule(stepObject);
            // Unboxing cast. The boxed LabVIEWCallTypes from GetValue or from an undo snapshot
            // passes it, while null throws.
            module.CallType = (LabVIEWCallTypes)newValue;
        }
        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }
        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }
        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            // Restores by writing through SetValue, so stateObject is subject to the same enum
            // cast and the same module lookup as a normal edit.
            SetValue(stepObject, stateObject);
        } 
    }
    public class LabVIEWModuleClassPathPropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
    {
        public LabVIEWModuleClassPathPropertySpecifier() : base("TS.SData.ViCall.ClassPath") { }
        public virtual object GetValue(object stepObject)
        {
            var module = GetLabVIEWModule(stepObject);
            return module.ClassPath;
        }
        public virtual object GetDefaultValue(object stepObject)
        {
            var moduleType = GetLabVIEWModuleType(stepObject);
            return moduleType.ClassPath;
        }
        public virtual void SetValue(object stepObject, object newValue)
        {
            var module = GetLabVIEWModule(stepObject);
            // A null value is stored as null, and any other non-string type throws
            // InvalidCastException.
            module.ClassPath = (string)newValue;
        }
        public virtual bool IsEditable(object stepObject)
        {
            return IsPropertyEditable(stepObject);
        }
        public virtual object GetStateForUndo(object stepObject)
        {
            return GetValue(stepObject);
        }
        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            // Undo goes through SetValue, so restoring the class path follows the same string cast
            // rule as an edit.
            SetValue(stepObject, stateObject);
        } 
    }
}
