using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace ModuleUI
{
    /// <summary>
    /// Property specifier for the step's CallType. Changing the call type goes through the module
    /// instead of writing the property directly.
    /// </summary>
    public class LabVIEWCallTypePropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
    {
        // Note: the arguments passed to the base class constructor specify that the value is supplied by the "TS.SData.ViCall.CallType" property.
        // The final parameter provides the build dependencies of the CallType property. Because LabVIEW requires VI cloning when we
        // change the CallType, we have passed some build dependencies for that property.
        public LabVIEWCallTypePropertySpecifier() : base
            (
            "TS.SData.ViCall.CallType", // PropertyName
            false, // isByteCode
            new string[] {     
            "TS.SData.ViCall.VIPath",
            "TS.SData.ViCall.VI",
            "TS.SData.ViCall.VIType",
            "TS.SData.ViCall.Namespace",
            "TS.SData.ViCall.VIDescription",
            "TS.SData.ViCall.ClassPath",
            "TS.SData.ViCall.CallName",
            "TS.SData.ViCall.RemoteHostByExpr",
            "TS.SData.ViCall.RemoteHost",
            "TS.SData.ViCall.RemoteProjectPath",
            "TS.SData.ViCall.RemoteVIPath",
            "TS.SData.ViCall.NodeLibraryName",
            "TS.SData.ViCall.NodeLibraryGenericTypeName",
            "TS.SData.ViCall.NodeClassDataName",
            "TS.SData.ViCall.NodeUsesDataValueReference",
            "TS.SData.ViCall.NodeIgnoresInternalErrors",
            "TS.SData.ViCall.NodeOperationMode",
            "TS.SData.ViCall.NodeProperties",
            "TS.SData.ViCall.AutoDetectLVRT",
            "TS.SData.ViCall.ShowFrnPnl",
            "TS.SData.ViCall.TDChecksum",
            "TS.SData.ViCall.PrototypeFlags",
            "TS.SData.ViCall.Parms"
            }
            ) { }

        /// <summary>
        /// Returns the value of the current step property.
        /// </summary>
        /// <param name="rootPropertyObject">The root PropertyObject containing the subproperty.</param>
        /// <returns>The property value.</returns>
        public object GetValue(object rootPropertyObject)
        {
            return GetLabVIEWModule(rootPropertyObject).CallType;
        }

        /// <summary>
        /// Sets the value of the current step property.
        /// </summary>
        /// <param name="rootPropertyObject">The root PropertyObject containing the subproperty.</param>
        /// <param name="newValue">The new property value.</param>
        public void SetValue(object rootPropertyObject, object newValue)
        {
            LabVIEWCallTypes newCallType = (LabVIEWCallTypes)newValue;

            LabVIEWModule labVIEWModule = GetLabVIEWModule(rootPropertyObject);
            // The project path must be read before CallType is assigned, because the assignment
            // clears it.
            string saveProjectPath = labVIEWModule.ProjectPath; // LabVIEW clears this, so we will save it for later. 

            // We can only directly set the properties if we own that property, and we don't own TS.SData.ViCall.CallType. Instead,
            // we need to make a direct function call so LabVIEW can clear subproperties properly
            PropertyObject commonStepProperties = ((IEngine)new EngineClass()).NewPropertyObject(PropertyValueTypes.PropValType_NamedType, false, "FlexGStepAdditions", (int)PropertyOptions.PropOption_NoOptions);
            PropertyObject stepProperties = labVIEWModule.AsModule().AsPropertyObject();
            // Each default subproperty is copied into the step before the call type changes.
            // Cloning with DoNotShareProperties stops the step from sharing objects with this
            // temporary instance.
            foreach (PropertyObject subproperty in commonStepProperties.GetSubProperties("", 0))
            {
                string subPropertyPath = subproperty.GetLocation(commonStepProperties);
                stepProperties.SetPropertyObject(subPropertyPath, (int)PropertyOptions.PropOption_NotOwning, subproperty.Clone("", (int)(PropertyOptions.PropOption_CopyAllFlags | PropertyOptions.PropOption_DoNotShareProperties)));
            }
            // The assignment must come after the defaults are copied and before the project path
            // is restored. Otherwise the path would be cleared again.
            labVIEWModule.CallType = newCallType;

            // Now restore path lost above in the LV Call Type clean up work. 
            labVIEWModule.ProjectPath = saveProjectPath; 
        }

        /// <summary>
        /// Determines whether a property is editable in the UI.
        /// </summary>
        /// <param name="rootPropertyObject">The root PropertyObject containing the subproperty.</param>
        /// <returns>true if the property is editable; false if the property is not editable.</returns>
        public bool IsEditable(object rootPropertyObject)
        {
            return IsPropertyEditable(rootPropertyObject);
        }

        /// <summary>
        /// Returns the default value for the property.
        /// </summary>
        /// <param name="rootPropertyObject">The root PropertyObject containing the subproperty.</param>
        /// <returns>The default property value.</returns>
        public object GetDefaultValue(object rootPropertyObject)
        {
            // The current value doubles as the default, so a reset leaves the call type unchanged.
            return GetValue(rootPropertyObject);
        }

        /// <summary>
        /// Saves a copy of the entire state of this dynamically loaded step type so that this step can be returned to its original state at the time of the call.
        /// </summary>
        /// <param name="rootPropertyObject">The root PropertyObject containing the subproperty.</param>
        /// <returns>A copy of all the step property values.</returns>
        public object GetStateForUndo(object rootPropertyObject)
        {
            // The undo state covers all of the step's property values, not just CallType, because
            // changing the call type also rewrites its dependent subproperties.
            return GetPropertyObjectValues(rootPropertyObject);
        }

        /// <summary>
        /// Restores the step to the saved state.
        /// </summary>
        /// <param name="rootPropertyObject">The root PropertyObject containing the subproperty.</param>
        /// <param name="stateObject">Contains the original state of the step created by the GetStateForUndo function. This parameter is of the VARIANT data type on Microsoft Windows.</param>
        public void RestoreStateForUndo(object rootPropertyObject, object stateObject)
        {
            SetPropertyObjectValues(rootPropertyObject, stateObject);
        }
    }
}
