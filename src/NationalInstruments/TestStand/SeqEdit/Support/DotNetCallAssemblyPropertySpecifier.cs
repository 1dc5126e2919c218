/*
 * Reads which assembly a DotNetCall uses, and which assembly it uses for the next call, and hands
 * each back as a single ModuleUI.DotNetAssemblyInfo value. Each GetValue casts the root property
 * to DotNetCall, takes the location and usage from out parameters, and wraps both. Whether a value
 * can be edited depends on the base class's IsPropertyEditable. The default value and the undo
 * state are null.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DotNetCallAssemblyPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
    {
        public DotNetCallAssemblyPropertySpecifier() : base("")
        {
        }

        /// <summary>
        /// Both out values come from one GetAssembly call, so location and usage describe the same
        /// assembly. A rootProperty that is not a DotNetCall makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public object GetValue(object rootProperty)
        {
            string AssemblyLocation;
            DotNetModuleAssemblyLocations AssemblyUsage;
            ((DotNetCall)rootProperty).GetAssembly(out AssemblyUsage, out AssemblyLocation);
            return new ModuleUI.DotNetAssemblyInfo(AssemblyLocation, AssemblyUsage);
        }

        public object GetDefaultValue(object rootProperty)
        {
            return null;
        }

        public bool IsEditable(object rootProperty)
        {
            return IsPropertyEditable(rootProperty);
        }

        public void SetValue(object rootProperty, object newValue)
        {
        }

        public object GetStateForUndo(object rootProperty)
        {
            return null;
        }

        public void RestoreStateForUndo(object rootProperty, object stateObject)
        {
        }
    }

    public class DotNetCallAssemblyForNextCallPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
    {
        public DotNetCallAssemblyForNextCallPropertySpecifier() : base("")
        {
        }

        /// <summary>
        /// The path matches DotNetCallAssemblyPropertySpecifier.GetValue. The only difference is
        /// that it reads GetAssemblyForNextCall instead of GetAssembly.
        /// </summary>
        public object GetValue(object rootProperty)
        {
            string AssemblyLocation;
            DotNetModuleAssemblyLocations AssemblyUsage;
            ((DotNetCall)rootProperty).GetAssemblyForNextCall(out AssemblyUsage, out AssemblyLocation);
            return new ModuleUI.DotNetAssemblyInfo(AssemblyLocation, AssemblyUsage);
        }

        public object GetDefaultValue(object rootProperty)
        {
            return null;
        }

        public bool IsEditable(object rootProperty)
        {
            return IsPropertyEditable(rootProperty);
        }

        public void SetValue(object rootProperty, object newValue)
        {
        }

        public object GetStateForUndo(object rootProperty)
        {
            return null;
        }

        public void RestoreStateForUndo(object rootProperty, object stateObject)
        {
        }
    }
}
