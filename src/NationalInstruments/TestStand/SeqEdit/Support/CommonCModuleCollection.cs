/*
 * Exposes a C-style code module's settings and operations through the ModuleCollection base, using
 * the same lazy-specifier pattern as the ActiveX collection. Seven settings each have a public
 * static specifier, created on the first getter call and then shared by all instances. Each also
 * has an instance accessor that passes that specifier to GetPropertyAccessor. Eight operations
 * keep their specifiers private and expose only invokers. Three are built through
 * GetModifyingMethodInvoker, and five through GetNonModifyingMethodInvoker. No parameters
 * collection is created or overridden here. Apart from construction, no call order is needed,
 * because each specifier appears on whichever getter runs first.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class CommonCModuleCollection : ModuleCollection
    {
        /// <summary>
        /// Fifteen static cache slots, one per specifier: seven for properties and eight for
        /// methods. Each is null until its getter first runs, and is then shared by every
        /// CommonCModuleCollection instance.
        /// </summary>
        private static CommonCModuleAcceptFunctionCallMethodSpecifier sAcceptFunctionCallSpecifier;
        private static CommonCModuleAllowProjectFileWhenSelectingModuleMethodSpecifier sAllowProjectFileWhenSelectingModuleSpecifier;
        private static IPropertySpecifier sCodeTemplateNameSpecifier;
        private static IPropertySpecifier sFunctionCallSpecifier;
        private static IPropertySpecifier sFunctionNameSpecifier;
        private static CommonCModuleGetModulePathFromProjectMethodSpecifier sGetModulePathFromProjectSpecifier;
        private static CommonCModuleGetProjectFilePathFromDllMethodSpecifier sGetProjectFilePathFromDllSpecifier;
        private static CommonCModuleGetSourceFilePathFromDllMethodSpecifier sGetSourceFilePathFromDllSpecifier;
        private static CommonCModuleLoadPrototypeFromCodeTemplateMethodSpecifier sLoadPrototypeFromCodeTemplateSpecifier;
        private static IPropertySpecifier sModulePathSpecifier;
        private static CommonCModuleNotifyModuleFileChangedMethodSpecifier sNotifyModuleFileChangedSpecifier;
        private static IPropertySpecifier sProjectFilePathSpecifier;
        private static IPropertySpecifier sSourceFilePathSpecifier;
        private static CommonCModuleVerifyPrototypeMethodSpecifier sVerifyPrototypeSpecifier;
        private static IPropertySpecifier sWorkspaceFilePathSpecifier;

        /// <summary>
        /// Only forwards the step collection to the base. Unlike the ActiveX collection, it builds
        /// no parameters collection of its own.
        /// </summary>
        public CommonCModuleCollection(StepCollectionBase stepCollection) : base(stepCollection)
        {
        }

        /// <summary>
        /// First call creates and caches the specifier. Later calls from any instance return that
        /// same object. The specifier reads and writes the module's FunctionName under the
        /// Call.Func lookup.
        /// </summary>
        public static IPropertySpecifier FunctionNameSpecifier
        {
            get
            {
                if (CommonCModuleCollection.sFunctionNameSpecifier == null)
                    CommonCModuleCollection.sFunctionNameSpecifier = (IPropertySpecifier)new CommonCModuleFunctionNamePropertySpecifier();
                return CommonCModuleCollection.sFunctionNameSpecifier;
            }
        }

        /// <summary>
        /// Pairs the shared FunctionName specifier with this collection through the base. The other
        /// Accessor properties follow the same shape with their own specifiers.
        /// </summary>
        public virtual IPropertyValueAccessor FunctionNameAccessor
        {
            get
            {
                return this.GetPropertyAccessor(CommonCModuleCollection.FunctionNameSpecifier);
            }
        }

        /// <summary>
        /// Same lazy creation: the slot is filled on the first read and reused from then on.
        /// </summary>
        public static IPropertySpecifier ModulePathSpecifier
        {
            get
            {
                if (CommonCModuleCollection.sModulePathSpecifier == null)
                    CommonCModuleCollection.sModulePathSpecifier = (IPropertySpecifier)new CommonCModuleModulePathPropertySpecifier();
                return CommonCModuleCollection.sModulePathSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ModulePathAccessor
        {
            get
            {
                return this.GetPropertyAccessor(CommonCModuleCollection.ModulePathSpecifier);
            }
        }

        /// <summary>
        /// Lazily creates the source-file-path specifier once and shares it across all instances.
        /// </summary>
        public static IPropertySpecifier SourceFilePathSpecifier
        {
            get
            {
                if (CommonCModuleCollection.sSourceFilePathSpecifier == null)
                    CommonCModuleCollection.sSourceFilePathSpecifier = (IPropertySpecifier)new CommonCModuleSourceFilePathPropertySpecifier();
                return CommonCModuleCollection.sSourceFilePathSpecifier;
            }
        }

        public virtual IPropertyValueAccessor SourceFilePathAccessor
        {
            get
            {
                return this.GetPropertyAccessor(CommonCModuleCollection.SourceFilePathSpecifier);
            }
        }

        /// <summary>
        /// Lazily creates the project-file-path specifier once and shares it across all instances.
        /// </summary>
        public static IPropertySpecifier ProjectFilePathSpecifier
        {
            get
            {
                if (CommonCModuleCollection.sProjectFilePathSpecifier == null)
                    CommonCModuleCollection.sProjectFilePathSpecifier = (IPropertySpecifier)new CommonCModuleProjectFilePathPropertySpecifier();
                return CommonCModuleCollection.sProjectFilePathSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ProjectFilePathAccessor
        {
            get
            {
                return this.GetPropertyAccessor(CommonCModuleCollection.ProjectFilePathSpecifier);
            }
        }

        /// <summary>
        /// Lazily creates the workspace-file-path specifier once and shares it across all
        /// instances.
        /// </summary>
        public static IPropertySpecifier WorkspaceFilePathSpecifier
        {
            get
            {
                if (CommonCModuleCollection.sWorkspaceFilePathSpecifier == null)
                    CommonCModuleCollection.sWorkspaceFilePathSpecifier = (IPropertySpecifier)new CommonCModuleWorkspaceFilePathPropertySpecifier();
                return CommonCModuleCollection.sWorkspaceFilePathSpecifier;
            }
        }

        public virtual IPropertyValueAccessor WorkspaceFilePathAccessor
        {
            get
            {
                return this.GetPropertyAccessor(CommonCModuleCollection.WorkspaceFilePathSpecifier);
            }
        }

        /// <summary>
        /// Its specifier has no lookup string, a null default and an IsEditable that returns false.
        /// An accessor built from it is therefore read-only.
        /// </summary>
        public static IPropertySpecifier FunctionCallSpecifier
        {
            get
            {
                if (CommonCModuleCollection.sFunctionCallSpecifier == null)
                    CommonCModuleCollection.sFunctionCallSpecifier = (IPropertySpecifier)new CommonCModuleFunctionCallPropertySpecifier();
                return CommonCModuleCollection.sFunctionCallSpecifier;
            }
        }

        public virtual IPropertyValueAccessor FunctionCallAccessor
        {
            get
            {
                return this.GetPropertyAccessor(CommonCModuleCollection.FunctionCallSpecifier);
            }
        }

        /// <summary>
        /// The CodeTemplateName specifier matches its lookup without regard to case. That lookup
        /// sits directly under SData rather than under Call.
        /// </summary>
        public static IPropertySpecifier CodeTemplateNameSpecifier
        {
            get
            {
                if (CommonCModuleCollection.sCodeTemplateNameSpecifier == null)
                    CommonCModuleCollection.sCodeTemplateNameSpecifier = (IPropertySpecifier)new CommonCModuleCodeTemplateNamePropertySpecifier();
                return CommonCModuleCollection.sCodeTemplateNameSpecifier;
            }
        }

        public virtual IPropertyValueAccessor CodeTemplateNameAccessor
        {
            get
            {
                return this.GetPropertyAccessor(CommonCModuleCollection.CodeTemplateNameSpecifier);
            }
        }

        /// <summary>
        /// Private, like every method specifier in this class. Outside code reaches the operation
        /// only through the matching invoker.
        /// </summary>
        private static CommonCModuleAcceptFunctionCallMethodSpecifier AcceptFunctionCallSpecifier
        {
            get
            {
                if (CommonCModuleCollection.sAcceptFunctionCallSpecifier == null)
                    CommonCModuleCollection.sAcceptFunctionCallSpecifier = new CommonCModuleAcceptFunctionCallMethodSpecifier();
                return CommonCModuleCollection.sAcceptFunctionCallSpecifier;
            }
        }

        /// <summary>
        /// Built through GetModifyingMethodInvoker, which is what separates the three modifying
        /// operations from the five others. The explicit cast only fails at run time, with
        /// InvalidCastException, if the specifier class lacks IModifyingMethodSpecifier.
        /// </summary>
        public virtual ModifyingMethodInvoker AcceptFunctionCallInvoker
        {
            get
            {
                return this.GetModifyingMethodInvoker((IModifyingMethodSpecifier)CommonCModuleCollection.AcceptFunctionCallSpecifier);
            }
        }

        private static CommonCModuleLoadPrototypeFromCodeTemplateMethodSpecifier LoadPrototypeFromCodeTemplateSpecifier
        {
            get
            {
                if (CommonCModuleCollection.sLoadPrototypeFromCodeTemplateSpecifier == null)
                    CommonCModuleCollection.sLoadPrototypeFromCodeTemplateSpecifier = new CommonCModuleLoadPrototypeFromCodeTemplateMethodSpecifier();
                return CommonCModuleCollection.sLoadPrototypeFromCodeTemplateSpecifier;
            }
        }

        /// <summary>
        /// Modifying invoker for loading a prototype from a code template. Each read fetches the
        /// invoker from the base with the shared specifier.
        /// </summary>
        public virtual ModifyingMethodInvoker LoadPrototypeFromCodeTemplateInvoker
        {
            get
            {
                return this.GetModifyingMethodInvoker((IModifyingMethodSpecifier)CommonCModuleCollection.LoadPrototypeFromCodeTemplateSpecifier);
            }
        }

        private static CommonCModuleVerifyPrototypeMethodSpecifier VerifyPrototypeSpecifier
        {
            get
            {
                if (CommonCModuleCollection.sVerifyPrototypeSpecifier == null)
                    CommonCModuleCollection.sVerifyPrototypeSpecifier = new CommonCModuleVerifyPrototypeMethodSpecifier();
                return CommonCModuleCollection.sVerifyPrototypeSpecifier;
            }
        }

        /// <summary>
        /// Modifying invoker for prototype verification. It follows the same pattern as
        /// AcceptFunctionCallInvoker.
        /// </summary>
        public virtual ModifyingMethodInvoker VerifyPrototypeInvoker
        {
            get
            {
                return this.GetModifyingMethodInvoker((IModifyingMethodSpecifier)CommonCModuleCollection.VerifyPrototypeSpecifier);
            }
        }

        /// <summary>
        /// Lazily created on first use. It is used only by GetModulePathFromProjectInvoker.
        /// </summary>
        private static CommonCModuleGetModulePathFromProjectMethodSpecifier GetModulePathFromProjectSpecifier
        {
            get
            {
                if (CommonCModuleCollection.sGetModulePathFromProjectSpecifier == null)
                    CommonCModuleCollection.sGetModulePathFromProjectSpecifier = new CommonCModuleGetModulePathFromProjectMethodSpecifier();
                return CommonCModuleCollection.sGetModulePathFromProjectSpecifier;
            }
        }

        /// <summary>
        /// Non-modifying invoker. To move it to the modifying group, change both the getter and the
        /// interface the specifier class implements.
        /// </summary>
        public virtual NonModifyingMethodInvoker GetModulePathFromProjectInvoker
        {
            get
            {
                return this.GetNonModifyingMethodInvoker((INonModifyingMethodSpecifier)CommonCModuleCollection.GetModulePathFromProjectSpecifier);
            }
        }

        private static CommonCModuleGetProjectFilePathFromDllMethodSpecifier GetProjectFilePathFromDllSpecifier
        {
            get
            {
                if (CommonCModuleCollection.sGetProjectFilePathFromDllSpecifier == null)
                    CommonCModuleCollection.sGetProjectFilePathFromDllSpecifier = new CommonCModuleGetProjectFilePathFromDllMethodSpecifier();
                return CommonCModuleCollection.sGetProjectFilePathFromDllSpecifier;
            }
        }

        /// <summary>
        /// Non-modifying invoker, built from the shared project-path-from-DLL specifier.
        /// </summary>
        public virtual NonModifyingMethodInvoker GetProjectFilePathFromDllInvoker
        {
            get
            {
                return this.GetNonModifyingMethodInvoker((INonModifyingMethodSpecifier)CommonCModuleCollection.GetProjectFilePathFromDllSpecifier);
            }
        }

        private static CommonCModuleGetSourceFilePathFromDllMethodSpecifier GetSourceFilePathFromDllSpecifier
        {
            get
            {
                if (CommonCModuleCollection.sGetSourceFilePathFromDllSpecifier == null)
                    CommonCModuleCollection.sGetSourceFilePathFromDllSpecifier = new CommonCModuleGetSourceFilePathFromDllMethodSpecifier();
                return CommonCModuleCollection.sGetSourceFilePathFromDllSpecifier;
            }
        }

        /// <summary>
        /// Non-modifying invoker, built from the shared source-path-from-DLL specifier.
        /// </summary>
        public virtual NonModifyingMethodInvoker GetSourceFilePathFromDllInvoker
        {
            get
            {
                return this.GetNonModifyingMethodInvoker((INonModifyingMethodSpecifier)CommonCModuleCollection.GetSourceFilePathFromDllSpecifier);
            }
        }

        private static CommonCModuleAllowProjectFileWhenSelectingModuleMethodSpecifier AllowProjectFileWhenSelectingModuleSpecifier
        {
            get
            {
                if (CommonCModuleCollection.sAllowProjectFileWhenSelectingModuleSpecifier == null)
                    CommonCModuleCollection.sAllowProjectFileWhenSelectingModuleSpecifier = new CommonCModuleAllowProjectFileWhenSelectingModuleMethodSpecifier();
                return CommonCModuleCollection.sAllowProjectFileWhenSelectingModuleSpecifier;
            }
        }

        /// <summary>
        /// Non-modifying invoker, built from the shared specifier for allowing a project file
        /// during module selection.
        /// </summary>
        public virtual NonModifyingMethodInvoker AllowProjectFileWhenSelectingModuleInvoker
        {
            get
            {
                return this.GetNonModifyingMethodInvoker((INonModifyingMethodSpecifier)CommonCModuleCollection.AllowProjectFileWhenSelectingModuleSpecifier);
            }
        }

        private static CommonCModuleNotifyModuleFileChangedMethodSpecifier NotifyModuleFileChangedSpecifier
        {
            get
            {
                if (CommonCModuleCollection.sNotifyModuleFileChangedSpecifier == null)
                    CommonCModuleCollection.sNotifyModuleFileChangedSpecifier = new CommonCModuleNotifyModuleFileChangedMethodSpecifier();
                return CommonCModuleCollection.sNotifyModuleFileChangedSpecifier;
            }
        }

        /// <summary>
        /// Non-modifying invoker, built from the shared module-file-changed specifier.
        /// </summary>
        public virtual NonModifyingMethodInvoker NotifyModuleFileChangedInvoker
        {
            get
            {
                return this.GetNonModifyingMethodInvoker((INonModifyingMethodSpecifier)CommonCModuleCollection.NotifyModuleFileChangedSpecifier);
            }
        }
    }
}
