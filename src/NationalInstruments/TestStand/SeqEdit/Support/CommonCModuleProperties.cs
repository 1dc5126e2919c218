/*
 * Defines the property specifiers that bind each module setting to the step's module object for
 * reading, writing, defaulting and undo. Every class passes one lookup string to its base,
 * sometimes with extra lookup strings or case-insensitive matching. Current values are read and
 * written through the step's module cast to the typed module. Defaults are read from the same
 * member on the module's type definition. Undo state follows one of two patterns. Some classes
 * snapshot the single value with GetValue and restore it with SetValue. Others capture state
 * through the base's GetPropertyObjectValues and restore it through SetPropertyObjectValues,
 * bypassing the setter.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
    using System;
    using NationalInstruments.TestStand.Interop.API;
    using NationalInstruments.TestStand.Interop.AdapterAPI;

    /// <summary>
    /// Bound to the Call.ObjectVariable lookup. Undo uses the plain-value pattern.
    /// </summary>
    public class ActiveXModuleActiveXReferenceExprPropertySpecifier : ActiveXModulePropertySpecifier, IPropertySpecifier
    {
        public ActiveXModuleActiveXReferenceExprPropertySpecifier() : base("TS.SData.Call.ObjectVariable")
        {
        }

        /// <summary>
        /// Reads the default from the module's type definition. If the step has no module,
        /// GetActiveXModuleType returns null and this member access throws NullReferenceException.
        /// </summary>
        public virtual object GetDefaultValue(object stepObject)
        {
            return base.GetActiveXModuleType(stepObject).ActiveXReferenceExpr;
        }

        /// <summary>
        /// Snapshots only the current expression string. RestoreStateForUndo writes it back through
        /// SetValue, so undo goes through the same setter as an edit.
        /// </summary>
        public virtual object GetStateForUndo(object stepObject)
        {
            return this.GetValue(stepObject);
        }

        public virtual object GetValue(object stepObject)
        {
            return base.GetActiveXModule(stepObject).ActiveXReferenceExpr;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return base.IsPropertyEditable(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            this.SetValue(stepObject, stateObject);
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // The cast accepts null or a string. Any other type throws InvalidCastException before
            // the module is touched.
            base.GetActiveXModule(stepObject).ActiveXReferenceExpr = (string) newValue;
        }
    }

    /// <summary>
    /// The main lookup is CoClassName, plus CoClass as an extra lookup. Undo uses the base's
    /// property-object snapshot rather than the single value.
    /// </summary>
    public class ActiveXModuleCoClassNamePropertySpecifier : ActiveXModulePropertySpecifier, IPropertySpecifier
    {
        public ActiveXModuleCoClassNamePropertySpecifier() : base("TS.SData.Call.CoClassName", new string[] { "TS.SData.Call.CoClass" })
        {
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return base.GetActiveXModuleType(stepObject).CoClassName;
        }

        /// <summary>
        /// Captures state through the base rather than GetValue, so restoring does not run the
        /// CoClassName setter.
        /// </summary>
        public virtual object GetStateForUndo(object stepObject)
        {
            return base.GetPropertyObjectValues(stepObject);
        }

        public virtual object GetValue(object stepObject)
        {
            return base.GetActiveXModule(stepObject).CoClassName;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return base.IsPropertyEditable(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            base.SetPropertyObjectValues(stepObject, stateObject);
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            base.GetActiveXModule(stepObject).CoClassName = (string) newValue;
        }
    }

    /// <summary>
    /// Has no extra lookups, yet still uses the base's property-object snapshot for undo rather
    /// than the plain-value pattern.
    /// </summary>
    public class ActiveXModuleCreateOptionPropertySpecifier : ActiveXModulePropertySpecifier, IPropertySpecifier
    {
        public ActiveXModuleCreateOptionPropertySpecifier() : base("TS.SData.Call.CreateObject")
        {
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return base.GetActiveXModuleType(stepObject).CreateOption;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return base.GetPropertyObjectValues(stepObject);
        }

        public virtual object GetValue(object stepObject)
        {
            return base.GetActiveXModule(stepObject).CreateOption;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return base.IsPropertyEditable(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            base.SetPropertyObjectValues(stepObject, stateObject);
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // newValue must be a boxed ActiveXModuleCreateOptions value. Unboxing null throws
            // NullReferenceException, and a mismatched type throws InvalidCastException.
            base.GetActiveXModule(stepObject).CreateOption = (Interop.AdapterAPI.ActiveXModuleCreateOptions) newValue;
        }
    }

    /// <summary>
    /// Has no typed getters or setters. All behaviour comes from the generic base, which works only
    /// from the CreateFromFilePath lookup string.
    /// </summary>
    public class ActiveXModuleFilePathPropertySpecifier : ModuleGenericLookupStringPropertySpecifier
    {
        public ActiveXModuleFilePathPropertySpecifier() : base("TS.SData.Call.CreateFromFilePath")
        {
        }
    }

    /// <summary>
    /// Registers four extra lookups alongside InterfaceName: CoClass, CoClassName, InterfaceType
    /// and Interface. Undo uses the property-object snapshot.
    /// </summary>
    public class ActiveXModuleInterfaceNamePropertySpecifier : ActiveXModulePropertySpecifier, IPropertySpecifier
    {
        public ActiveXModuleInterfaceNamePropertySpecifier() : base("TS.SData.Call.InterfaceName", new string[] { "TS.SData.Call.CoClass", "TS.SData.Call.CoClassName", "TS.SData.Call.InterfaceType", "TS.SData.Call.Interface" })
        {
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return base.GetActiveXModuleType(stepObject).InterfaceName;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return base.GetPropertyObjectValues(stepObject);
        }

        public virtual object GetValue(object stepObject)
        {
            return base.GetActiveXModule(stepObject).InterfaceName;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return base.IsPropertyEditable(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            base.SetPropertyObjectValues(stepObject, stateObject);
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            base.GetActiveXModule(stepObject).InterfaceName = (string) newValue;
        }
    }

    /// <summary>
    /// Extra lookups are Member, VTableIndex and HasMemberInfo. Undo restores through the base
    /// snapshot, not through SetValue.
    /// </summary>
    public class ActiveXModuleMemberNamePropertySpecifier : ActiveXModulePropertySpecifier, IPropertySpecifier
    {
        public ActiveXModuleMemberNamePropertySpecifier() : base("TS.SData.Call.MemberName", new string[] { "TS.SData.Call.Member", "TS.SData.Call.VTableIndex", "TS.SData.Call.HasMemberInfo" })
        {
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return base.GetActiveXModuleType(stepObject).MemberName;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return base.GetPropertyObjectValues(stepObject);
        }

        public virtual object GetValue(object stepObject)
        {
            return base.GetActiveXModule(stepObject).MemberName;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return base.IsPropertyEditable(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            base.SetPropertyObjectValues(stepObject, stateObject);
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            base.GetActiveXModule(stepObject).MemberName = (string) newValue;
        }
    }

    /// <summary>
    /// MakeCall is registered as an extra lookup with MemberType. Undo uses the property-object
    /// snapshot.
    /// </summary>
    public class ActiveXModuleMemberTypePropertySpecifier : ActiveXModulePropertySpecifier, IPropertySpecifier
    {
        public ActiveXModuleMemberTypePropertySpecifier() : base("TS.SData.Call.MemberType", new string[] { "TS.SData.Call.MakeCall" })
        {
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return base.GetActiveXModuleType(stepObject).MemberType;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return base.GetPropertyObjectValues(stepObject);
        }

        public virtual object GetValue(object stepObject)
        {
            return base.GetActiveXModule(stepObject).MemberType;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return base.IsPropertyEditable(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            base.SetPropertyObjectValues(stepObject, stateObject);
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // newValue must be a boxed ActiveXMemberTypes value. Null or another type throws
            // during unboxing.
            base.GetActiveXModule(stepObject).MemberType = (Interop.AdapterAPI.ActiveXMemberTypes) newValue;
        }
    }

    /// <summary>
    /// Shared base for the ActiveX specifiers. It adds typed access to the step's module and to the
    /// module's type definition.
    /// </summary>
    public class ActiveXModulePropertySpecifier : ModulePropertySpecifier
    {
        public ActiveXModulePropertySpecifier(string propertyLookupString) : base(propertyLookupString)
        {
        }

        public ActiveXModulePropertySpecifier(string propertyLookupString, bool ignoreCase) : base(propertyLookupString, ignoreCase)
        {
        }

        /// <summary>
        /// Chains to the four-argument form with ignoreCase false. A call like base("X", true)
        /// binds to the (string, bool) overload instead, and a string array binds here.
        /// </summary>
        public ActiveXModulePropertySpecifier(string propertyLookupString, params string[] extraLookupStrings) : this(propertyLookupString, false, extraLookupStrings)
        {
        }

        public ActiveXModulePropertySpecifier(string propertyLookupString, bool ignoreCase, params string[] extraLookupStrings) : base(propertyLookupString, ignoreCase, extraLookupStrings)
        {
        }

        /// <summary>
        /// Uses an `as` cast, so it yields null both when there is no module and when the module is
        /// not an ActiveXModule. Callers that dereference the result then throw
        /// NullReferenceException.
        /// </summary>
        public virtual Interop.AdapterAPI.ActiveXModule GetActiveXModule(object stepObject)
        {
            return this.GetModule(stepObject) as Interop.AdapterAPI.ActiveXModule;
        }

        /// <summary>
        /// Returns null when the step has no module. Otherwise it asks the module's property object
        /// for its type definition, and yields null if that is not an ActiveXModule.
        /// </summary>
        public virtual Interop.AdapterAPI.ActiveXModule GetActiveXModuleType(object stepObject)
        {
            Interop.API.Module module = this.GetModule(stepObject);
            if (module == null)
            {
                return null;
            }
            return (module.AsPropertyObject().GetTypeDefinition("", 0) as Interop.AdapterAPI.ActiveXModule);
        }
    }

    /// <summary>
    /// Bound to the Call.RemoteMachine lookup. Undo snapshots the single string through GetValue
    /// and restores it through SetValue.
    /// </summary>
    public class ActiveXModuleRemoteHostPropertySpecifier : ActiveXModulePropertySpecifier, IPropertySpecifier
    {
        public ActiveXModuleRemoteHostPropertySpecifier() : base("TS.SData.Call.RemoteMachine")
        {
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return base.GetActiveXModuleType(stepObject).RemoteHost;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return this.GetValue(stepObject);
        }

        public virtual object GetValue(object stepObject)
        {
            return base.GetActiveXModule(stepObject).RemoteHost;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return base.IsPropertyEditable(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            this.SetValue(stepObject, stateObject);
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            base.GetActiveXModule(stepObject).RemoteHost = (string) newValue;
        }
    }

    /// <summary>
    /// The only ActiveX specifier that ignores case. It also registers ServerName, TypeLibVersion
    /// and TypeLibLocale as extra lookups, and undo uses the property-object snapshot.
    /// </summary>
    public class ActiveXModuleServerIdPropertySpecifier : ActiveXModulePropertySpecifier, IPropertySpecifier
    {
        public ActiveXModuleServerIdPropertySpecifier() : base("TS.SData.Call.Server", true, new string[] { "TS.SData.Call.ServerName", "TS.SData.Call.TypeLibVersion", "TS.SData.Call.TypeLibLocale" })
        {
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return base.GetActiveXModuleType(stepObject).ServerId;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return base.GetPropertyObjectValues(stepObject);
        }

        public virtual object GetValue(object stepObject)
        {
            return base.GetActiveXModule(stepObject).ServerId;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return base.IsPropertyEditable(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            base.SetPropertyObjectValues(stepObject, stateObject);
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            base.GetActiveXModule(stepObject).ServerId = (string) newValue;
        }
    }

    /// <summary>
    /// Bound to the Call.RemoteMachineByExpr lookup. Undo uses the plain-value pattern.
    /// </summary>
    public class ActiveXModuleSpecifyHostByExpressionPropertySpecifier : ActiveXModulePropertySpecifier, IPropertySpecifier
    {
        public ActiveXModuleSpecifyHostByExpressionPropertySpecifier() : base("TS.SData.Call.RemoteMachineByExpr")
        {
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return base.GetActiveXModuleType(stepObject).SpecifyHostByExpression;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return this.GetValue(stepObject);
        }

        public virtual object GetValue(object stepObject)
        {
            return base.GetActiveXModule(stepObject).SpecifyHostByExpression;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return base.IsPropertyEditable(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            this.SetValue(stepObject, stateObject);
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // Unboxing requires a boxed bool. Null throws NullReferenceException, and another type
            // throws InvalidCastException.
            base.GetActiveXModule(stepObject).SpecifyHostByExpression = (bool) newValue;
        }
    }

    /// <summary>
    /// Bound to the Call.UseLoadSpec lookup. Undo snapshots and restores the single bool.
    /// </summary>
    public class ActiveXModuleUseStepLoadOptionsPropertySpecifier : ActiveXModulePropertySpecifier, IPropertySpecifier
    {
        public ActiveXModuleUseStepLoadOptionsPropertySpecifier() : base("TS.SData.Call.UseLoadSpec")
        {
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return base.GetActiveXModuleType(stepObject).UseStepLoadOptions;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return this.GetValue(stepObject);
        }

        public virtual object GetValue(object stepObject)
        {
            return base.GetActiveXModule(stepObject).UseStepLoadOptions;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return base.IsPropertyEditable(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            this.SetValue(stepObject, stateObject);
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // Same bool unboxing rule as SpecifyHostByExpression: null or a non-bool throws.
            base.GetActiveXModule(stepObject).UseStepLoadOptions = (bool) newValue;
        }
    }

    /// <summary>
    /// Matches its lookup case-insensitively, and that lookup sits under SData rather than Call.
    /// Undo uses the property-object snapshot.
    /// </summary>
    public class CommonCModuleCodeTemplateNamePropertySpecifier : CommonCModulePropertySpecifier, IPropertySpecifier
    {
        public CommonCModuleCodeTemplateNamePropertySpecifier() : base("TS.SData.CodeTemplateName", true)
        {
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            // Takes the default from the module type returned by the
            // CommonCModulePropertySpecifier base.
            return base.GetCommonCModuleType(stepObject).CodeTemplateName;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return base.GetPropertyObjectValues(stepObject);
        }

        public virtual object GetValue(object stepObject)
        {
            return base.GetCommonCModule(stepObject).CodeTemplateName;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return base.IsPropertyEditable(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            base.SetPropertyObjectValues(stepObject, stateObject);
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            base.GetCommonCModule(stepObject).CodeTemplateName = (string) newValue;
        }
    }

    /// <summary>
    /// Bound to no lookup string, with a null default and IsEditable returning false. Only GetValue
    /// reads through to the module.
    /// </summary>
    public class CommonCModuleFunctionCallPropertySpecifier : CommonCModulePropertySpecifier, IPropertySpecifier
    {
        public CommonCModuleFunctionCallPropertySpecifier() : base(null)
        {
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return null;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual object GetValue(object stepObject)
        {
            // Returns whatever the module's FunctionCall member holds. No cast or conversion is
            // applied here.
            return base.GetCommonCModule(stepObject).FunctionCall;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return false;
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Bound to the Call.Func lookup. Undo snapshots the single name through GetValue and restores
    /// it through SetValue.
    /// </summary>
    public class CommonCModuleFunctionNamePropertySpecifier : CommonCModulePropertySpecifier, IPropertySpecifier
    {
        public CommonCModuleFunctionNamePropertySpecifier() : base("TS.SData.Call.Func")
        {
        }

        public virtual object GetDefaultValue(object stepObject)
        {
            return base.GetCommonCModuleType(stepObject).FunctionName;
        }

        public virtual object GetStateForUndo(object stepObject)
        {
            return this.GetValue(stepObject);
        }

        public virtual object GetValue(object stepObject)
        {
            return base.GetCommonCModule(stepObject).FunctionName;
        }

        public virtual bool IsEditable(object stepObject)
        {
            return base.IsPropertyEditable(stepObject);
        }

        public virtual void RestoreStateForUndo(object stepObject, object stateObject)
        {
            this.SetValue(stepObject, stateObject);
        }

        public virtual void SetValue(object stepObject, object newValue)
        {
            // The cast accepts null or a string, and any other type throws InvalidCastException.
            base.GetCommonCModule(stepObject).FunctionName = (string) newValue;
        }
    }
}
