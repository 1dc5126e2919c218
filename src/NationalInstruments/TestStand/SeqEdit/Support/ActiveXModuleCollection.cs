/*
 * Exposes the settings of a step's ActiveX call as property accessors and method invokers, built
 * on the ModuleCollection base. Each setting has a public static specifier and an instance
 * accessor. The specifier is created on first use and then shared by every instance. The accessor
 * hands that shared specifier to the base's GetPropertyAccessor. Two reload operations use the
 * same pattern but keep their specifiers private and expose only invokers. The constructor also
 * builds a parameters collection over the same step collection, and the base reaches it through
 * the GetParameters override.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class ActiveXModuleCollection : ModuleCollection
    {
        /// <summary>
        /// Lookup string for the call's parameter list. The constructor passes the same text as a
        /// literal, so the two must be kept in step.
        /// </summary>
        public const string ParametersLookupString = "TS.SData.Call.Parameters";

        /// <summary>
        /// Created once per collection in the constructor and not reassigned here, so Parameters
        /// returns the same object for the life of the collection.
        /// </summary>
        private ActiveXParametersCollection mParameters;
        /// <summary>
        /// Static cache slots, one per specifier. Each stays null until its getter first runs, and
        /// is then shared by every ActiveXModuleCollection instance.
        /// </summary>
        private static IPropertySpecifier sActiveXReferenceExprSpecifier;
        private static IPropertySpecifier sCoClassNameSpecifier;
        private static IPropertySpecifier sCreateOptionSpecifier;
        private static IPropertySpecifier sFilePathSpecifier;
        private static IPropertySpecifier sInterfaceNameSpecifier;
        private static IPropertySpecifier sMemberNameSpecifier;
        private static IPropertySpecifier sMemberTypeSpecifier;
        private static ActiveXReloadCallDataMethodSpecifier sReloadCallSettingsSpecifier;
        private static ActiveXReloadServerMethodSpecifier sReloadServerSpecifier;
        private static IPropertySpecifier sRemoteHostSpecifier;
        private static IPropertySpecifier sServerIdSpecifier;
        private static IPropertySpecifier sSpecifyHostByExpressionSpecifier;
        private static IPropertySpecifier sUseStepLoadOptionsSpecifier;

        /// <summary>
        /// The base is built first. Then the parameters collection is bound to the same step
        /// collection, so both work on the same set of steps.
        /// </summary>
        public ActiveXModuleCollection(StepCollectionBase stepCollection) : base(stepCollection)
        {
            this.mParameters = new ActiveXParametersCollection(stepCollection, "TS.SData.Call.Parameters");
        }

        /// <summary>
        /// Virtual, and GetParameters returns this property rather than the field. A subclass
        /// override therefore also changes what the base receives.
        /// </summary>
        public virtual ActiveXParametersCollection Parameters
        {
            get
            {
                return this.mParameters;
            }
        }

        /// <summary>
        /// Lazy creation, traced: the first call finds sServerIdSpecifier null, creates the
        /// specifier and stores it. A later call from any instance finds it set and returns that
        /// same object. Per the property specifier class, it covers the Server lookup plus
        /// ServerName, TypeLibVersion and TypeLibLocale, and it ignores case.
        /// </summary>
        public static IPropertySpecifier ServerIdSpecifier
        {
            get
            {
                if (ActiveXModuleCollection.sServerIdSpecifier == null)
                    ActiveXModuleCollection.sServerIdSpecifier = (IPropertySpecifier)new ActiveXModuleServerIdPropertySpecifier();
                return ActiveXModuleCollection.sServerIdSpecifier;
            }
        }

        /// <summary>
        /// Pairs the shared ServerId specifier with this collection through the base. All of the
        /// Accessor properties below differ only in which static specifier they pass.
        /// </summary>
        public virtual IPropertyValueAccessor ServerIdAccessor
        {
            get
            {
                return this.GetPropertyAccessor(ActiveXModuleCollection.ServerIdSpecifier);
            }
        }

        /// <summary>
        /// The specifier also lists CoClass, CoClassName, InterfaceType and Interface as extra
        /// lookups. An interface choice is therefore tracked together with those related values.
        /// </summary>
        public static IPropertySpecifier InterfaceNameSpecifier
        {
            get
            {
                if (ActiveXModuleCollection.sInterfaceNameSpecifier == null)
                    ActiveXModuleCollection.sInterfaceNameSpecifier = (IPropertySpecifier)new ActiveXModuleInterfaceNamePropertySpecifier();
                return ActiveXModuleCollection.sInterfaceNameSpecifier;
            }
        }

        public virtual IPropertyValueAccessor InterfaceNameAccessor
        {
            get
            {
                return this.GetPropertyAccessor(ActiveXModuleCollection.InterfaceNameSpecifier);
            }
        }

        public static IPropertySpecifier MemberTypeSpecifier
        {
            get
            {
                if (ActiveXModuleCollection.sMemberTypeSpecifier == null)
                    ActiveXModuleCollection.sMemberTypeSpecifier = (IPropertySpecifier)new ActiveXModuleMemberTypePropertySpecifier();
                return ActiveXModuleCollection.sMemberTypeSpecifier;
            }
        }

        public virtual IPropertyValueAccessor MemberTypeAccessor
        {
            get
            {
                return this.GetPropertyAccessor(ActiveXModuleCollection.MemberTypeSpecifier);
            }
        }

        public static IPropertySpecifier MemberNameSpecifier
        {
            get
            {
                if (ActiveXModuleCollection.sMemberNameSpecifier == null)
                    ActiveXModuleCollection.sMemberNameSpecifier = (IPropertySpecifier)new ActiveXModuleMemberNamePropertySpecifier();
                return ActiveXModuleCollection.sMemberNameSpecifier;
            }
        }

        public virtual IPropertyValueAccessor MemberNameAccessor
        {
            get
            {
                return this.GetPropertyAccessor(ActiveXModuleCollection.MemberNameSpecifier);
            }
        }

        /// <summary>
        /// Maps to the call's ObjectVariable lookup, not to a property named after the reference
        /// expression.
        /// </summary>
        public static IPropertySpecifier ActiveXReferenceExprSpecifier
        {
            get
            {
                if (ActiveXModuleCollection.sActiveXReferenceExprSpecifier == null)
                    ActiveXModuleCollection.sActiveXReferenceExprSpecifier = (IPropertySpecifier)new ActiveXModuleActiveXReferenceExprPropertySpecifier();
                return ActiveXModuleCollection.sActiveXReferenceExprSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ActiveXReferenceExprAccessor
        {
            get
            {
                return this.GetPropertyAccessor(ActiveXModuleCollection.ActiveXReferenceExprSpecifier);
            }
        }

        public static IPropertySpecifier CoClassNameSpecifier
        {
            get
            {
                if (ActiveXModuleCollection.sCoClassNameSpecifier == null)
                    ActiveXModuleCollection.sCoClassNameSpecifier = (IPropertySpecifier)new ActiveXModuleCoClassNamePropertySpecifier();
                return ActiveXModuleCollection.sCoClassNameSpecifier;
            }
        }

        public virtual IPropertyValueAccessor CoClassNameAccessor
        {
            get
            {
                return this.GetPropertyAccessor(ActiveXModuleCollection.CoClassNameSpecifier);
            }
        }

        public static IPropertySpecifier CreateOptionSpecifier
        {
            get
            {
                if (ActiveXModuleCollection.sCreateOptionSpecifier == null)
                    ActiveXModuleCollection.sCreateOptionSpecifier = (IPropertySpecifier)new ActiveXModuleCreateOptionPropertySpecifier();
                return ActiveXModuleCollection.sCreateOptionSpecifier;
            }
        }

        public virtual IPropertyValueAccessor CreateOptionAccessor
        {
            get
            {
                return this.GetPropertyAccessor(ActiveXModuleCollection.CreateOptionSpecifier);
            }
        }

        public static IPropertySpecifier RemoteHostSpecifier
        {
            get
            {
                if (ActiveXModuleCollection.sRemoteHostSpecifier == null)
                    ActiveXModuleCollection.sRemoteHostSpecifier = (IPropertySpecifier)new ActiveXModuleRemoteHostPropertySpecifier();
                return ActiveXModuleCollection.sRemoteHostSpecifier;
            }
        }

        public virtual IPropertyValueAccessor RemoteHostAccessor
        {
            get
            {
                return this.GetPropertyAccessor(ActiveXModuleCollection.RemoteHostSpecifier);
            }
        }

        public static IPropertySpecifier SpecifyHostByExpressionSpecifier
        {
            get
            {
                if (ActiveXModuleCollection.sSpecifyHostByExpressionSpecifier == null)
                    ActiveXModuleCollection.sSpecifyHostByExpressionSpecifier = (IPropertySpecifier)new ActiveXModuleSpecifyHostByExpressionPropertySpecifier();
                return ActiveXModuleCollection.sSpecifyHostByExpressionSpecifier;
            }
        }

        public virtual IPropertyValueAccessor SpecifyHostByExpressionAccessor
        {
            get
            {
                return this.GetPropertyAccessor(ActiveXModuleCollection.SpecifyHostByExpressionSpecifier);
            }
        }

        /// <summary>
        /// Unlike its neighbours, this specifier derives from
        /// ModuleGenericLookupStringPropertySpecifier. It works only from the CreateFromFilePath
        /// lookup string, with no typed ActiveXModule access.
        /// </summary>
        public static IPropertySpecifier FilePathSpecifier
        {
            get
            {
                if (ActiveXModuleCollection.sFilePathSpecifier == null)
                    ActiveXModuleCollection.sFilePathSpecifier = (IPropertySpecifier)new ActiveXModuleFilePathPropertySpecifier();
                return ActiveXModuleCollection.sFilePathSpecifier;
            }
        }

        public virtual IPropertyValueAccessor FilePathAccessor
        {
            get
            {
                return this.GetPropertyAccessor(ActiveXModuleCollection.FilePathSpecifier);
            }
        }

        public static IPropertySpecifier UseStepLoadOptionsSpecifier
        {
            get
            {
                if (ActiveXModuleCollection.sUseStepLoadOptionsSpecifier == null)
                    ActiveXModuleCollection.sUseStepLoadOptionsSpecifier = (IPropertySpecifier)new ActiveXModuleUseStepLoadOptionsPropertySpecifier();
                return ActiveXModuleCollection.sUseStepLoadOptionsSpecifier;
            }
        }

        public virtual IPropertyValueAccessor UseStepLoadOptionsAccessor
        {
            get
            {
                return this.GetPropertyAccessor(ActiveXModuleCollection.UseStepLoadOptionsSpecifier);
            }
        }

        /// <summary>
        /// Private, so callers can reach the reload-server operation only through
        /// ReloadServerInvoker and never through the specifier itself.
        /// </summary>
        private static ActiveXReloadServerMethodSpecifier ReloadServerSpecifier
        {
            get
            {
                if (ActiveXModuleCollection.sReloadServerSpecifier == null)
                    ActiveXModuleCollection.sReloadServerSpecifier = new ActiveXReloadServerMethodSpecifier();
                return ActiveXModuleCollection.sReloadServerSpecifier;
            }
        }

        /// <summary>
        /// Uses the non-modifying getter. The explicit interface cast compiles for any non-sealed
        /// specifier class, so it only fails at run time if ActiveXReloadServerMethodSpecifier does
        /// not implement INonModifyingMethodSpecifier.
        /// </summary>
        public virtual NonModifyingMethodInvoker ReloadServerInvoker
        {
            get
            {
                return this.GetNonModifyingMethodInvoker((INonModifyingMethodSpecifier)ActiveXModuleCollection.ReloadServerSpecifier);
            }
        }

        private static ActiveXReloadCallDataMethodSpecifier ReloadCallSettingsSpecifier
        {
            get
            {
                if (ActiveXModuleCollection.sReloadCallSettingsSpecifier == null)
                    ActiveXModuleCollection.sReloadCallSettingsSpecifier = new ActiveXReloadCallDataMethodSpecifier();
                return ActiveXModuleCollection.sReloadCallSettingsSpecifier;
            }
        }

        /// <summary>
        /// Unlike ReloadServerInvoker, this goes through GetModifyingMethodInvoker. Moving it to
        /// the other getter also requires the specifier to implement the other interface, or the
        /// cast throws InvalidCastException.
        /// </summary>
        public virtual ModifyingMethodInvoker ReloadCallSettingsInvoker
        {
            get
            {
                return this.GetModifyingMethodInvoker((IModifyingMethodSpecifier)ActiveXModuleCollection.ReloadCallSettingsSpecifier);
            }
        }

        /// <summary>
        /// The base's hook for reaching parameters. It delegates to the virtual Parameters property
        /// so that an override applies here too.
        /// </summary>
        protected override ParametersCollectionBase GetParameters()
        {
            return (ParametersCollectionBase)this.Parameters;
        }
    }
}
