/*
 * Gives the sequence editor one place to reach the settings and editor operations of a LabVIEW
 * step module, each keyed by a specifier object. Each setting has a static specifier, created on
 * first read and then reused by every instance, and an instance accessor that passes that
 * specifier to the base class's GetPropertyAccessor. Each operation has a private static method
 * specifier and a public invoker. The invoker comes from GetModifyingMethodInvoker or
 * GetNonModifyingMethodInvoker, chosen per operation. The constructor builds the parameter
 * collection for the same step collection, and the GetParameters override returns it to the base
 * class.
 */
namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Adds LabVIEW-specific settings, operations and a LabVIEWParametersCollection on top of
	/// ModuleCollection. Instance state is only mParameters; every specifier lives in a static
	/// field shared by all instances, so two collections for different steps get accessors built
	/// from the very same specifier objects.
	/// </summary>
	public class LabVIEWModuleCollection : ModuleCollection
	{
		/// <summary>
		/// Lookup string passed to LabVIEWParametersCollection in the constructor. Because it is a
		/// public const, assemblies compiled against this class copy the literal into their own
		/// code and keep the old value after a change until they are rebuilt.
		/// </summary>
		public const string ParametersLookupString = "TS.SData.ViCall.Parms";

		/// <summary>
		/// Assigned once in the constructor and not reassigned anywhere in this class; Parameters
		/// and, through it, GetParameters both hand out this one object for the life of the
		/// collection.
		/// </summary>
		private LabVIEWParametersCollection mParameters;

		/// <summary>
		/// Backing fields for the setting specifiers: each stays null until its public static
		/// getter is first read, then holds the single instance that every later read returns.
		/// </summary>
		private static IPropertySpecifier sCallTypeSpecifier;
		private static IPropertySpecifier sClassPathSpecifier;
		private static IPropertySpecifier sCallNameSpecifier;
		private static IPropertySpecifier sProjectPathSpecifier;
		private static IPropertySpecifier sVIPathSpecifier;
		private static IPropertySpecifier sVITypeSpecifier;
		private static IPropertySpecifier sRemoteHostSpecifier;
		private static IPropertySpecifier sRemotePortNumberSpecifier;
		private static IPropertySpecifier sRemoteConnectionTimeoutSpecifier;
		private static IPropertySpecifier sSpecifyHostByExpressionSpecifier;
		private static IPropertySpecifier sRemoteProjectPathSpecifier;
		private static IPropertySpecifier sRemoteVIPathSpecifier;
		private static IPropertySpecifier sNamespaceSpecifier;
		private static IPropertySpecifier sShowFrontPanelSpecifier;
		private static IPropertySpecifier sAutoDetectLVRTSpecifier;
		/// <summary>
		/// Backing fields for the operation specifiers are typed with their concrete classes, not
		/// IPropertySpecifier, because their private getters feed them straight into the invoker
		/// factories of the base class.
		/// </summary>
		private static LabVIEWConvertExpressVIToStandardVIMethodSpecifier sConvertExpressVIToStandardVISpecifier;
		private static LabVIEWLoadPrototypeMethodSpecifier sLoadLVPrototypeSpecifier;
		private static LabVIEWEditProjectMethodSpecifier sEditProjectSpecifier;
		private static LabVIEWCreateProjectMethodSpecifier sCreateProjectSpecifier;
		private static LabVIEWDisplaySelectVIFromProjectDialogMethodSpecifier sDisplaySelectVIFromProjectDialogSpecifier;
		private static LabVIEWDisplaySelectClassFromProjectDialogMethodSpecifier sDisplaySelectClassFromProjectDialogSpecifier;
		private static LabVIEWGetProjectUrlPathsForVIsMethodSpecifier sGetProjectUrlPathsForVIsSpecifier;
		private static LabVIEWFindVIUrlUsingVIPathMethodSpecifier sFindVIUrlUsingVIPathSpecifier;
		private static LabVIEWEditVIMethodSpecifier sEditVISpecifier;
		private static LabVIEWCreateVIMethodSpecifier sCreateVISpecifier;
		private static LabVIEWFindClassUrlUsingClassPathMethodSpecifier sFindClassUrlUsingClassPathSpecifier;
		private static LabVIEWGetProjectUrlPathsForClassesMethodSpecifier sGetProjectUrlPathsForClassesSpecifier;
		private static LabVIEWDisplaySelectClassMemberFromProjectDialogMethodSpecifier sDisplaySelectClassMemberFromProjectDialogSpecifier;
		private static LabVIEWDisplaySelectMemberFromClassDialogMethodSpecifier sDisplaySelectMemberFromClassDialogSpecifier;
		private static LabVIEWDisplayParameterMappingDialogMethodSpecifier sDisplayParameterMappingDialogSpecifier;
		private static LabVIEWStorePropertyNodeSettingsMethodSpecifier sStorePropertyNodeSettingsSpecifier;
		private static ScriptLabVIEWPropertyNodeVIMethodSpecifier sScriptLabVIEWPropertyNodeVISpecifier;
		private static LabVIEWEditClassMethodSpecifier sEditClassSpecifier;
		private static LabVIEWConvertToStandardVIMethodSpecifier sConvertToStandardVISpecifier;
		/// <summary>
		/// Second run of setting specifiers; these follow the same null-check-then-create pattern
		/// as the fields above and differ only in the concrete specifier class each getter
		/// constructs.
		/// </summary>
		private static IPropertySpecifier sExpressVINameSpecifier;
		private static IPropertySpecifier sVIDescriptionSpecifier;
		private static IPropertySpecifier sHelpPictureSpecifier;
		private static IPropertySpecifier sHelpPictureRectsSpecifier;
		private static IPropertySpecifier sHelpFilePathSpecifier;
		private static IPropertySpecifier sHelpContextSpecifier;
		private static IPropertySpecifier sNodeLibraryGenericTypeNameSpecifier;
		private static IPropertySpecifier sNodeLibraryNameSpecifier;
		private static IPropertySpecifier sNodeClassDataNameSpecifier;
		private static IPropertySpecifier sNodeOperationModeSpecifier;
		private static IPropertySpecifier sOverrideModuleOptionsSpecifier;
		private static IPropertySpecifier sBuildSpecificationNameSpecifier;
		/// <summary>
		/// The field name says build binary while its type is LabVIEWBuildPPLMethodSpecifier; the
		/// getter and invoker below keep the BuildBinary name, so a search for either name leads to
		/// the same member.
		/// </summary>
		private static LabVIEWBuildPPLMethodSpecifier sBuildBinarySpecifier;
		private static IPropertySpecifier sOverrideBinaryVIPathSpecifier;
		private static IPropertySpecifier sOverrideBinaryProjectPathSpecifier;
		private static IPropertySpecifier sOverrideBinaryClassPathSpecifier;
		private static IPropertySpecifier sOverrideBinaryNamespaceSpecifier;
		private static LabVIEWValidateOverrideSettingsMethodSpecifier sValidateOverrideSettingsSpecifier;
		private static IPropertySpecifier sMatchArrayParametersToLabVIEWArrayDimensionsSpecifier;

		/// <summary>
		/// The base constructor runs with stepCollection before mParameters is assigned. The same
		/// stepCollection is then used for the parameter collection, so the settings and the
		/// parameters both refer to one step collection.
		/// </summary>
		public LabVIEWModuleCollection(StepCollectionBase stepCollection) : base(stepCollection)
		{
			// The parameter collection is found in the step collection through
			// ParametersLookupString. Changing that constant moves every parameter read and write
			// made through Parameters.
			mParameters = new LabVIEWParametersCollection(stepCollection, ParametersLookupString);
		}
		/// <summary>
		/// Virtual, and GetParameters reads this property instead of the field. A subclass that
		/// overrides it changes what the base class receives as well as what outside callers see.
		/// </summary>
		public virtual LabVIEWParametersCollection Parameters
		{
			get
			{
				return mParameters;
			}
		}
		#region Properties - Static
		/// <summary>
		/// Lazy creation: on the first read the field is null, so one
		/// LabVIEWModuleCallTypePropertySpecifier is built and stored. Every later read, from any
		/// instance, returns that same object. Each public specifier below repeats this shape with
		/// its own field and class.
		/// </summary>
		public static IPropertySpecifier CallTypeSpecifier
		{
			get
			{
				if (sCallTypeSpecifier == null)
				{
					// Creation happens at most once per field as long as the field is never set
					// back to null. No other member of this class writes these fields.
					sCallTypeSpecifier = new LabVIEWModuleCallTypePropertySpecifier();
				}
				return sCallTypeSpecifier;
			}
		}
		/// <summary>
		/// Not stored here. Each read calls GetPropertyAccessor again with the shared static
		/// specifier, so the accessor is tied to this instance's step collection through the base
		/// class while the specifier itself is shared.
		/// </summary>
		public virtual IPropertyValueAccessor CallTypeAccessor
		{
			get
			{
				return GetPropertyAccessor(CallTypeSpecifier);
			}
		}
		/// <summary>
		/// Same create-once pattern, with LabVIEWModuleClassPathPropertySpecifier. It is public and
		/// static, so code without a collection instance can still name this setting.
		/// </summary>
		public static IPropertySpecifier ClassPathSpecifier
		{
			get
			{
				if (sClassPathSpecifier == null)
				{
					sClassPathSpecifier = new LabVIEWModuleClassPathPropertySpecifier();
				}
				return sClassPathSpecifier;
			}
		}
		public virtual IPropertyValueAccessor ClassPathAccessor
		{
			get
			{
				return GetPropertyAccessor(ClassPathSpecifier);
			}
		}
		/// <summary>
		/// Create-once specifier for the call name setting. Its accessor below is virtual like
		/// every accessor here, so a subclass can redirect one setting without touching the shared
		/// specifier.
		/// </summary>
		public static IPropertySpecifier CallNameSpecifier
		{
			get
			{
				if (sCallNameSpecifier == null)
				{
					sCallNameSpecifier = new LabVIEWModuleCallNamePropertySpecifier();
				}
				return sCallNameSpecifier;
			}
		}
		public virtual IPropertyValueAccessor CallNameAccessor
		{
			get
			{
				return GetPropertyAccessor(CallNameSpecifier);
			}
		}
		/// <summary>
		/// Create-once specifier for the project path setting. The remote project path further down
		/// has its own separate specifier and field, so the two values are addressed independently.
		/// </summary>
		public static IPropertySpecifier ProjectPathSpecifier
		{
			get
			{
				if (sProjectPathSpecifier == null)
				{
					sProjectPathSpecifier = new LabVIEWModuleProjectPathPropertySpecifier();
				}
				return sProjectPathSpecifier;
			}
		}
		public virtual IPropertyValueAccessor ProjectPathAccessor
		{
			get
			{
				return GetPropertyAccessor(ProjectPathSpecifier);
			}
		}
		/// <summary>
		/// Create-once specifier for the VI path setting. The remote VI path and the override
		/// binary VI path each use their own separate specifier objects.
		/// </summary>
		public static IPropertySpecifier VIPathSpecifier
		{
			get
			{
				if (sVIPathSpecifier == null)
				{
					sVIPathSpecifier = new LabVIEWModuleVIPathPropertySpecifier();
				}
				return sVIPathSpecifier;
			}
		}
		public virtual IPropertyValueAccessor VIPathAccessor
		{
			get
			{
				return GetPropertyAccessor(VIPathSpecifier);
			}
		}
		/// <summary>
		/// Create-once specifier for the VI type setting, built from
		/// LabVIEWModuleVITypePropertySpecifier on first read.
		/// </summary>
		public static IPropertySpecifier VITypeSpecifier
		{
			get
			{
				if (sVITypeSpecifier == null)
				{
					sVITypeSpecifier = new LabVIEWModuleVITypePropertySpecifier();
				}
				return sVITypeSpecifier;
			}
		}
		public virtual IPropertyValueAccessor VITypeAccessor
		{
			get
			{
				return GetPropertyAccessor(VITypeSpecifier);
			}
		}
		/// <summary>
		/// Starts the run of remote settings: host, port number, connection timeout,
		/// host-by-expression, remote project path and remote VI path. Adding a setting means
		/// adding a static field, a static specifier getter with the null check, and a virtual
		/// accessor getter.
		/// </summary>
		public static IPropertySpecifier RemoteHostSpecifier
		{
			get
			{
				if (sRemoteHostSpecifier == null)
				{
					sRemoteHostSpecifier = new LabVIEWModuleRemoteHostPropertySpecifier();
				}
				return sRemoteHostSpecifier;
			}
		}
		public virtual IPropertyValueAccessor RemoteHostAccessor
		{
			get
			{
				return GetPropertyAccessor(RemoteHostSpecifier);
			}
		}
		public static IPropertySpecifier RemotePortNumberSpecifier
		{
			get
			{
				if (sRemotePortNumberSpecifier == null)
				{
					sRemotePortNumberSpecifier = new LabVIEWModuleRemotePortNumberPropertySpecifier();
				}
				return sRemotePortNumberSpecifier;
			}
		}
		public virtual IPropertyValueAccessor RemotePortNumberAccessor
		{
			get
			{
				return GetPropertyAccessor(RemotePortNumberSpecifier);
			}
		}
		/// <summary>
		/// Create-once specifier for the remote connection timeout. Each read of the accessor below
		/// returns a new call to GetPropertyAccessor with this same object.
		/// </summary>
		public static IPropertySpecifier RemoteConnectionTimeoutSpecifier
		{
			get
			{
				if (sRemoteConnectionTimeoutSpecifier == null)
				{
					sRemoteConnectionTimeoutSpecifier = new LabVIEWModuleRemoteConnectionTimeoutPropertySpecifier();
				}
				return sRemoteConnectionTimeoutSpecifier;
			}
		}
		public virtual IPropertyValueAccessor RemoteConnectionTimeoutAccessor
		{
			get
			{
				return GetPropertyAccessor(RemoteConnectionTimeoutSpecifier);
			}
		}
		/// <summary>
		/// Create-once specifier for the flag named SpecifyHostByExpression. It has its own
		/// specifier, separate from RemoteHostSpecifier, so the flag and the host value are read
		/// through different accessors.
		/// </summary>
		public static IPropertySpecifier SpecifyHostByExpressionSpecifier
		{
			get
			{
				if (sSpecifyHostByExpressionSpecifier == null)
				{
					sSpecifyHostByExpressionSpecifier = new LabVIEWModuleSpecifyHostByExpressionPropertySpecifier();
				}
				return sSpecifyHostByExpressionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor SpecifyHostByExpressionAccessor
		{
			get
			{
				return GetPropertyAccessor(SpecifyHostByExpressionSpecifier);
			}
		}
		/// <summary>
		/// Create-once specifier for the remote project path, separate from ProjectPathSpecifier
		/// above.
		/// </summary>
		public static IPropertySpecifier RemoteProjectPathSpecifier
		{
			get
			{
				if (sRemoteProjectPathSpecifier == null)
				{
					sRemoteProjectPathSpecifier = new LabVIEWModuleRemoteProjectPathPropertySpecifier();
				}
				return sRemoteProjectPathSpecifier;
			}
		}
		public virtual IPropertyValueAccessor RemoteProjectPathAccessor
		{
			get
			{
				return GetPropertyAccessor(RemoteProjectPathSpecifier);
			}
		}
		public static IPropertySpecifier RemoteVIPathSpecifier
		{
			get
			{
				if (sRemoteVIPathSpecifier == null)
				{
					sRemoteVIPathSpecifier = new LabVIEWModuleRemoteVIPathPropertySpecifier();
				}
				return sRemoteVIPathSpecifier;
			}
		}
		public virtual IPropertyValueAccessor RemoteVIPathAccessor
		{
			get
			{
				return GetPropertyAccessor(RemoteVIPathSpecifier);
			}
		}
		/// <summary>
		/// Create-once specifier for the namespace setting. The override binary namespace near the
		/// end of the region uses a different specifier object.
		/// </summary>
		public static IPropertySpecifier NamespaceSpecifier
		{
			get
			{
				if (sNamespaceSpecifier == null)
				{
					sNamespaceSpecifier = new LabVIEWModuleNamespacePropertySpecifier();
				}
				return sNamespaceSpecifier;
			}
		}
		public virtual IPropertyValueAccessor NamespaceAccessor
		{
			get
			{
				return GetPropertyAccessor(NamespaceSpecifier);
			}
		}
		/// <summary>
		/// Create-once specifier for the show-front-panel setting, built from
		/// LabVIEWModuleShowFrontPanelPropertySpecifier.
		/// </summary>
		public static IPropertySpecifier ShowFrontPanelSpecifier
		{
			get
			{
				if (sShowFrontPanelSpecifier == null)
				{
					sShowFrontPanelSpecifier = new LabVIEWModuleShowFrontPanelPropertySpecifier();
				}
				return sShowFrontPanelSpecifier;
			}
		}
		public virtual IPropertyValueAccessor ShowFrontPanelAccessor
		{
			get
			{
				return GetPropertyAccessor(ShowFrontPanelSpecifier);
			}
		}
		/// <summary>
		/// Create-once specifier for the setting named AutoDetectLVRT; the name is used as it
		/// stands.
		/// </summary>
		public static IPropertySpecifier AutoDetectLVRTSpecifier
		{
			get
			{
				if (sAutoDetectLVRTSpecifier == null)
				{
					sAutoDetectLVRTSpecifier = new LabVIEWModuleAutoDetectLVRTPropertySpecifier();
				}
				return sAutoDetectLVRTSpecifier;
			}
		}
		/// <summary>
		/// Last accessor before the operation members. From here on the pattern changes: specifiers
		/// are private and callers get invokers instead of accessors.
		/// </summary>
		public virtual IPropertyValueAccessor AutoDetectLVRTAccessor
		{
			get
			{
				return GetPropertyAccessor(AutoDetectLVRTSpecifier);
			}
		}
		/// <summary>
		/// First operation specifier. Unlike the setting specifiers it is private, so outside code
		/// can reach this operation only through the instance invoker below, never by the specifier
		/// itself.
		/// </summary>
		private static LabVIEWConvertExpressVIToStandardVIMethodSpecifier ConvertExpressVIToStandardVISpecifier
		{
			get
			{
				// Same null check as the settings. The one
				// LabVIEWConvertExpressVIToStandardVIMethodSpecifier is shared by the invokers of
				// every collection instance.
				if (sConvertExpressVIToStandardVISpecifier == null)
				{
					sConvertExpressVIToStandardVISpecifier = new LabVIEWConvertExpressVIToStandardVIMethodSpecifier();
				}
				return sConvertExpressVIToStandardVISpecifier;
			}
		}
		/// <summary>
		/// Invoker for ConvertExpressVIToStandardVI.
		/// </summary>
		public virtual ModifyingMethodInvoker ConvertExpressVIToStandardVIInvoker
		{
			get
			{
				// Uses GetModifyingMethodInvoker: this operation is requested as one that changes
				// the step. The non-modifying operations below use GetNonModifyingMethodInvoker
				// instead, so moving an operation between the two groups means changing this call.
				return GetModifyingMethodInvoker(ConvertExpressVIToStandardVISpecifier);
			}
		}
		private static LabVIEWLoadPrototypeMethodSpecifier LoadLVPrototypeSpecifier
		{
			get
			{
				if (sLoadLVPrototypeSpecifier == null)
				{
					sLoadLVPrototypeSpecifier = new LabVIEWLoadPrototypeMethodSpecifier();
				}
				return sLoadLVPrototypeSpecifier;
			}
		}
		/// <summary>
		/// Invoker for LoadLVPrototype.
		/// </summary>
		public virtual ModifyingMethodInvoker LoadLVPrototypeInvoker
		{
			get
			{
				// Modifying invoker built from the shared load-prototype specifier; the modifying
				// or non-modifying choice is fixed per operation by which base factory is called.
				return GetModifyingMethodInvoker(LoadLVPrototypeSpecifier);
			}
		}
		private static LabVIEWEditProjectMethodSpecifier EditProjectSpecifier
		{
			get
			{
				if (sEditProjectSpecifier == null)
				{
					sEditProjectSpecifier = new LabVIEWEditProjectMethodSpecifier();
				}
				return sEditProjectSpecifier;
			}
		}
		/// <summary>
		/// Invoker for EditProject.
		/// </summary>
		public virtual ModifyingMethodInvoker EditProjectInvoker
		{
			get
			{
				// Modifying invoker for the edit-project operation, obtained fresh from the base
				// class on every read of this property.
				return GetModifyingMethodInvoker(EditProjectSpecifier);
			}
		}
		private static LabVIEWCreateProjectMethodSpecifier CreateProjectSpecifier
		{
			get
			{
				if (sCreateProjectSpecifier == null)
				{
					sCreateProjectSpecifier = new LabVIEWCreateProjectMethodSpecifier();
				}
				return sCreateProjectSpecifier;
			}
		}
		/// <summary>
		/// Invoker for CreateProject.
		/// </summary>
		public virtual ModifyingMethodInvoker CreateProjectInvoker
		{
			get
			{
				// Modifying invoker for the create-project operation, paired with its own private
				// create-once specifier above.
				return GetModifyingMethodInvoker(CreateProjectSpecifier);
			}
		}
		private static LabVIEWDisplaySelectVIFromProjectDialogMethodSpecifier DisplaySelectVIFromProjectDialogSpecifier
		{
			get
			{
				if (sDisplaySelectVIFromProjectDialogSpecifier == null)
				{
					sDisplaySelectVIFromProjectDialogSpecifier = new LabVIEWDisplaySelectVIFromProjectDialogMethodSpecifier();
				}
				return sDisplaySelectVIFromProjectDialogSpecifier;
			}
		}
		/// <summary>
		/// Invoker for DisplaySelectVIFromProjectDialog.
		/// </summary>
		public virtual ModifyingMethodInvoker DisplaySelectVIFromProjectDialogInvoker
		{
			get
			{
				// Modifying invoker. Every dialog operation in this class goes through
				// GetModifyingMethodInvoker: select VI, select class, select class member, select
				// member and parameter mapping.
				return GetModifyingMethodInvoker(DisplaySelectVIFromProjectDialogSpecifier);
			}
		}
		private static LabVIEWDisplaySelectClassFromProjectDialogMethodSpecifier DisplaySelectClassFromProjectDialogSpecifier
		{
			get
			{
				if (sDisplaySelectClassFromProjectDialogSpecifier == null)
				{
					sDisplaySelectClassFromProjectDialogSpecifier = new LabVIEWDisplaySelectClassFromProjectDialogMethodSpecifier();
				}
				return sDisplaySelectClassFromProjectDialogSpecifier;
			}
		}
		/// <summary>
		/// Invoker for DisplaySelectClassFromProjectDialog.
		/// </summary>
		public virtual ModifyingMethodInvoker DisplaySelectClassFromProjectDialogInvoker
		{
			get
			{
				return GetModifyingMethodInvoker(DisplaySelectClassFromProjectDialogSpecifier);
			}
		}
		private static LabVIEWGetProjectUrlPathsForVIsMethodSpecifier GetProjectUrlPathsForVIsSpecifier
		{
			get
			{
				if (sGetProjectUrlPathsForVIsSpecifier == null)
				{
					sGetProjectUrlPathsForVIsSpecifier = new LabVIEWGetProjectUrlPathsForVIsMethodSpecifier();
				}
				return sGetProjectUrlPathsForVIsSpecifier;
			}
		}
		/// <summary>
		/// Invoker for GetProjectUrlPathsForVIs.
		/// </summary>
		public virtual NonModifyingMethodInvoker GetProjectUrlPathsForVIsInvoker
		{
			get
			{
				// First non-modifying operation. GetProjectUrlPathsForVIs, FindVIUrlUsingVIPath,
				// FindClassUrlUsingClassPath, GetProjectUrlPathsForClasses, BuildBinary and
				// ValidateOverrideSettings are the ones obtained through
				// GetNonModifyingMethodInvoker; every other operation here is modifying.
				return GetNonModifyingMethodInvoker(GetProjectUrlPathsForVIsSpecifier);
			}
		}
		private static LabVIEWFindVIUrlUsingVIPathMethodSpecifier FindVIUrlUsingVIPathSpecifier
		{
			get
			{
				if (sFindVIUrlUsingVIPathSpecifier == null)
				{
					sFindVIUrlUsingVIPathSpecifier = new LabVIEWFindVIUrlUsingVIPathMethodSpecifier();
				}
				return sFindVIUrlUsingVIPathSpecifier;
			}
		}
		/// <summary>
		/// Invoker for FindVIUrlUsingVIPath.
		/// </summary>
		public virtual NonModifyingMethodInvoker FindVIUrlUsingVIPathInvoker
		{
			get
			{
				// Non-modifying invoker for the VI lookup by path, built from the shared
				// FindVIUrlUsingVIPath specifier.
				return GetNonModifyingMethodInvoker(FindVIUrlUsingVIPathSpecifier);
			}
		}
		private static LabVIEWEditVIMethodSpecifier EditVISpecifier
		{
			get
			{
				if (sEditVISpecifier == null)
				{
					sEditVISpecifier = new LabVIEWEditVIMethodSpecifier();
				}
				return sEditVISpecifier;
			}
		}
		/// <summary>
		/// Invoker for EditVI.
		/// </summary>
		public virtual ModifyingMethodInvoker EditVIInvoker
		{
			get
			{
				// Modifying invoker for the edit-VI operation; CreateVIInvoker below follows the
				// same route with its own specifier.
				return GetModifyingMethodInvoker(EditVISpecifier);
			}
		}
		private static LabVIEWCreateVIMethodSpecifier CreateVISpecifier
		{
			get
			{
				if (sCreateVISpecifier == null)
				{
					sCreateVISpecifier = new LabVIEWCreateVIMethodSpecifier();
				}
				return sCreateVISpecifier;
			}
		}
		/// <summary>
		/// Invoker for CreateVI.
		/// </summary>
		public virtual ModifyingMethodInvoker CreateVIInvoker
		{
			get
			{
				return GetModifyingMethodInvoker(CreateVISpecifier);
			}
		}
		private static LabVIEWFindClassUrlUsingClassPathMethodSpecifier FindClassUrlUsingClassPathSpecifier
		{
			get
			{
				if (sFindClassUrlUsingClassPathSpecifier == null)
				{
					sFindClassUrlUsingClassPathSpecifier = new LabVIEWFindClassUrlUsingClassPathMethodSpecifier();
				}
				return sFindClassUrlUsingClassPathSpecifier;
			}
		}
		/// <summary>
		/// Invoker for FindClassUrlUsingClassPath.
		/// </summary>
		public virtual NonModifyingMethodInvoker FindClassUrlUsingClassPathInvoker
		{
			get
			{
				// Non-modifying invoker for the class lookup by class path, the class counterpart
				// of FindVIUrlUsingVIPathInvoker.
				return GetNonModifyingMethodInvoker(FindClassUrlUsingClassPathSpecifier);
			}
		}
		private static LabVIEWGetProjectUrlPathsForClassesMethodSpecifier GetProjectUrlPathsForClassesSpecifier
		{
			get
			{
				if (sGetProjectUrlPathsForClassesSpecifier == null)
				{
					sGetProjectUrlPathsForClassesSpecifier = new LabVIEWGetProjectUrlPathsForClassesMethodSpecifier();
				}
				return sGetProjectUrlPathsForClassesSpecifier;
			}
		}
		/// <summary>
		/// Invoker for GetProjectUrlPathsForClasses.
		/// </summary>
		public virtual NonModifyingMethodInvoker GetProjectUrlPathsForClassesInvoker
		{
			get
			{
				return GetNonModifyingMethodInvoker(GetProjectUrlPathsForClassesSpecifier);
			}
		}
		private static LabVIEWDisplaySelectClassMemberFromProjectDialogMethodSpecifier DisplaySelectClassMemberFromProjectDialogSpecifier
		{
			get
			{
				if (sDisplaySelectClassMemberFromProjectDialogSpecifier == null)
				{
					sDisplaySelectClassMemberFromProjectDialogSpecifier = new LabVIEWDisplaySelectClassMemberFromProjectDialogMethodSpecifier();
				}
				return sDisplaySelectClassMemberFromProjectDialogSpecifier;
			}
		}
		/// <summary>
		/// Invoker for DisplaySelectClassMemberFromProjectDialog.
		/// </summary>
		public virtual ModifyingMethodInvoker DisplaySelectClassMemberFromProjectDialogInvoker
		{
			get
			{
				// Modifying invoker for the dialog that selects a class member from a project; the
				// similar dialog below selects a member from a class and has its own specifier.
				return GetModifyingMethodInvoker(DisplaySelectClassMemberFromProjectDialogSpecifier);
			}
		}
		private static LabVIEWDisplaySelectMemberFromClassDialogMethodSpecifier DisplaySelectMemberFromClassDialogSpecifier
		{
			get
			{
				if (sDisplaySelectMemberFromClassDialogSpecifier == null)
				{
					sDisplaySelectMemberFromClassDialogSpecifier = new LabVIEWDisplaySelectMemberFromClassDialogMethodSpecifier();
				}
				return sDisplaySelectMemberFromClassDialogSpecifier;
			}
		}
		/// <summary>
		/// Invoker for DisplaySelectMemberFromClassDialog.
		/// </summary>
		public virtual ModifyingMethodInvoker DisplaySelectMemberFromClassDialogInvoker
		{
			get
			{
				return GetModifyingMethodInvoker(DisplaySelectMemberFromClassDialogSpecifier);
			}
		}
		private static LabVIEWDisplayParameterMappingDialogMethodSpecifier DisplayParameterMappingDialogSpecifier
		{
			get
			{
				if (sDisplayParameterMappingDialogSpecifier == null)
				{
					sDisplayParameterMappingDialogSpecifier = new LabVIEWDisplayParameterMappingDialogMethodSpecifier();
				}
				return sDisplayParameterMappingDialogSpecifier;
			}
		}
		/// <summary>
		/// Invoker for DisplayParameterMappingDialog.
		/// </summary>
		public virtual ModifyingMethodInvoker DisplayParameterMappingDialogInvoker
		{
			get
			{
				// Modifying invoker for the parameter mapping dialog, built from its shared
				// create-once specifier.
				return GetModifyingMethodInvoker(DisplayParameterMappingDialogSpecifier);
			}
		}
		private static LabVIEWStorePropertyNodeSettingsMethodSpecifier StorePropertyNodeSettingsSpecifier
		{
			get
			{
				if (sStorePropertyNodeSettingsSpecifier == null)
				{
					sStorePropertyNodeSettingsSpecifier = new LabVIEWStorePropertyNodeSettingsMethodSpecifier();
				}
				return sStorePropertyNodeSettingsSpecifier;
			}
		}
		/// <summary>
		/// Invoker for StorePropertyNodeSettings.
		/// </summary>
		public virtual ModifyingMethodInvoker StorePropertyNodeSettingsInvoker
		{
			get
			{
				// Modifying invoker for storing property node settings;
				// ScriptLabVIEWPropertyNodeVIInvoker below is a separate operation with its own
				// specifier.
				return GetModifyingMethodInvoker(StorePropertyNodeSettingsSpecifier);
			}
		}
		private static ScriptLabVIEWPropertyNodeVIMethodSpecifier ScriptLabVIEWPropertyNodeVISpecifier
		{
			get
			{
				if (sScriptLabVIEWPropertyNodeVISpecifier == null)
				{
					sScriptLabVIEWPropertyNodeVISpecifier = new ScriptLabVIEWPropertyNodeVIMethodSpecifier();
				}
				return sScriptLabVIEWPropertyNodeVISpecifier;
			}
		}
		/// <summary>
		/// Invoker for ScriptLabVIEWPropertyNodeVI.
		/// </summary>
		public virtual ModifyingMethodInvoker ScriptLabVIEWPropertyNodeVIInvoker
		{
			get
			{
				// Modifying invoker built from ScriptLabVIEWPropertyNodeVIMethodSpecifier. It is
				// the only specifier type here whose name does not start with LabVIEW.
				return GetModifyingMethodInvoker(ScriptLabVIEWPropertyNodeVISpecifier);
			}
		}
		private static LabVIEWEditClassMethodSpecifier EditClassSpecifier
		{
			get
			{
				if (sEditClassSpecifier == null)
				{
					sEditClassSpecifier = new LabVIEWEditClassMethodSpecifier();
				}
				return sEditClassSpecifier;
			}
		}
		/// <summary>
		/// Invoker for EditClass.
		/// </summary>
		public virtual ModifyingMethodInvoker EditClassInvoker
		{
			get
			{
				return GetModifyingMethodInvoker(EditClassSpecifier);
			}
		}
		private static LabVIEWConvertToStandardVIMethodSpecifier ConvertToStandardVISpecifier
		{
			get
			{
				if (sConvertToStandardVISpecifier == null)
				{
					sConvertToStandardVISpecifier = new LabVIEWConvertToStandardVIMethodSpecifier();
				}
				return sConvertToStandardVISpecifier;
			}
		}
		/// <summary>
		/// Invoker for ConvertToStandardVI.
		/// </summary>
		public virtual ModifyingMethodInvoker ConvertToStandardVIInvoker
		{
			get
			{
				// Modifying invoker for ConvertToStandardVI, a separate operation and specifier
				// from ConvertExpressVIToStandardVI at the start of the operation members.
				return GetModifyingMethodInvoker(ConvertToStandardVISpecifier);
			}
		}
		/// <summary>
		/// Back to public setting specifiers. From here to the end of the region, setting and
		/// operation members are interleaved, each still in its own field-getter-accessor or
		/// field-getter-invoker pair.
		/// </summary>
		public static IPropertySpecifier ExpressVINameSpecifier
		{
			get
			{
				if (sExpressVINameSpecifier == null)
				{
					sExpressVINameSpecifier = new LabVIEWModuleExpressVINamePropertySpecifier();
				}
				return sExpressVINameSpecifier;
			}
		}
		public virtual IPropertyValueAccessor ExpressVINameAccessor
		{
			get
			{
				return GetPropertyAccessor(ExpressVINameSpecifier);
			}
		}
		public static IPropertySpecifier VIDescriptionSpecifier
		{
			get
			{
				if (sVIDescriptionSpecifier == null)
				{
					sVIDescriptionSpecifier = new LabVIEWModuleVIDescriptionPropertySpecifier();
				}
				return sVIDescriptionSpecifier;
			}
		}
		public virtual IPropertyValueAccessor VIDescriptionAccessor
		{
			get
			{
				return GetPropertyAccessor(VIDescriptionSpecifier);
			}
		}
		/// <summary>
		/// Create-once specifier for the help picture. The help picture rects setting below has its
		/// own specifier, so the picture and its rects are accessed separately.
		/// </summary>
		public static IPropertySpecifier HelpPictureSpecifier
		{
			get
			{
				if (sHelpPictureSpecifier == null)
				{
					sHelpPictureSpecifier = new LabVIEWModuleHelpPicturePropertySpecifier();
				}
				return sHelpPictureSpecifier;
			}
		}
		public virtual IPropertyValueAccessor HelpPictureAccessor
		{
			get
			{
				return GetPropertyAccessor(HelpPictureSpecifier);
			}
		}
		/// <summary>
		/// Create-once specifier for the help picture rects, built from
		/// LabVIEWModuleHelpPictureRectsPropertySpecifier.
		/// </summary>
		public static IPropertySpecifier HelpPictureRectsSpecifier
		{
			get
			{
				if (sHelpPictureRectsSpecifier == null)
				{
					sHelpPictureRectsSpecifier = new LabVIEWModuleHelpPictureRectsPropertySpecifier();
				}
				return sHelpPictureRectsSpecifier;
			}
		}
		public virtual IPropertyValueAccessor HelpPictureRectsAccessor
		{
			get
			{
				return GetPropertyAccessor(HelpPictureRectsSpecifier);
			}
		}
		public static IPropertySpecifier HelpFilePathSpecifier
		{
			get
			{
				if (sHelpFilePathSpecifier == null)
				{
					sHelpFilePathSpecifier = new LabVIEWModuleHelpFilePathPropertySpecifier();
				}
				return sHelpFilePathSpecifier;
			}
		}
		public virtual IPropertyValueAccessor HelpFilePathAccessor
		{
			get
			{
				return GetPropertyAccessor(HelpFilePathSpecifier);
			}
		}
		public static IPropertySpecifier HelpContextSpecifier
		{
			get
			{
				if (sHelpContextSpecifier == null)
				{
					sHelpContextSpecifier = new LabVIEWModuleHelpContextPropertySpecifier();
				}
				return sHelpContextSpecifier;
			}
		}
		public virtual IPropertyValueAccessor HelpContextAccessor
		{
			get
			{
				return GetPropertyAccessor(HelpContextSpecifier);
			}
		}
		/// <summary>
		/// Starts the node settings: library generic type name, library name, class data name and
		/// operation mode, each with its own create-once specifier and virtual accessor.
		/// </summary>
		public static IPropertySpecifier NodeLibraryGenericTypeNameSpecifier
		{
			get
			{
				if (sNodeLibraryGenericTypeNameSpecifier == null)
				{
					sNodeLibraryGenericTypeNameSpecifier = new LabVIEWModuleNodeLibraryGenericTypeNamePropertySpecifier();
				}
				return sNodeLibraryGenericTypeNameSpecifier;
			}
		}
		public virtual IPropertyValueAccessor NodeLibraryGenericTypeNameAccessor
		{
			get
			{
				return GetPropertyAccessor(NodeLibraryGenericTypeNameSpecifier);
			}
		}
		public static IPropertySpecifier NodeLibraryNameSpecifier
		{
			get
			{
				if (sNodeLibraryNameSpecifier == null)
				{
					sNodeLibraryNameSpecifier = new LabVIEWModuleNodeLibraryNamePropertySpecifier();
				}
				return sNodeLibraryNameSpecifier;
			}
		}
		public virtual IPropertyValueAccessor NodeLibraryNameAccessor
		{
			get
			{
				return GetPropertyAccessor(NodeLibraryNameSpecifier);
			}
		}
		public static IPropertySpecifier NodeClassDataNameSpecifier
		{
			get
			{
				if (sNodeClassDataNameSpecifier == null)
				{
					sNodeClassDataNameSpecifier = new LabVIEWModuleNodeClassDataNamePropertySpecifier();
				}
				return sNodeClassDataNameSpecifier;
			}
		}
		public virtual IPropertyValueAccessor NodeClassDataNameAccessor
		{
			get
			{
				return GetPropertyAccessor(NodeClassDataNameSpecifier);
			}
		}
		public static IPropertySpecifier NodeOperationModeSpecifier
		{
			get
			{
				if (sNodeOperationModeSpecifier == null)
				{
					sNodeOperationModeSpecifier = new LabVIEWModuleNodeOperationModePropertySpecifier();
				}
				return sNodeOperationModeSpecifier;
			}
		}
		public virtual IPropertyValueAccessor NodeOperationModeAccessor
		{
			get
			{
				return GetPropertyAccessor(NodeOperationModeSpecifier);
			}
		}
		/// <summary>
		/// Create-once specifier for the override-module-options setting. The override binary VI
		/// path, project path, class path and namespace specifiers follow later, each in its own
		/// field.
		/// </summary>
		public static IPropertySpecifier OverrideModuleOptionsSpecifier
		{
			get
			{
				if (sOverrideModuleOptionsSpecifier == null)
				{
					sOverrideModuleOptionsSpecifier = new LabVIEWModuleOverrideModuleOptionsPropertySpecifier();
				}
				return sOverrideModuleOptionsSpecifier;
			}
		}
		public virtual IPropertyValueAccessor OverrideModuleOptionsAccessor
		{
			get
			{
				return GetPropertyAccessor(OverrideModuleOptionsSpecifier);
			}
		}
		/// <summary>
		/// Create-once specifier for the build specification name, read through
		/// BuildSpecificationNameAccessor below.
		/// </summary>
		public static IPropertySpecifier BuildSpecificationNameSpecifier
		{
			get
			{
				if (sBuildSpecificationNameSpecifier == null)
				{
					sBuildSpecificationNameSpecifier = new LabVIEWModuleBuildSpecificationNamePropertySpecifier();
				}
				return sBuildSpecificationNameSpecifier;
			}
		}
		public virtual IPropertyValueAccessor BuildSpecificationNameAccessor
		{
			get
			{
				return GetPropertyAccessor(BuildSpecificationNameSpecifier);
			}
		}
		/// <summary>
		/// Private like the other operation specifiers. It builds a LabVIEWBuildPPLMethodSpecifier
		/// on first read and stores it in sBuildBinarySpecifier.
		/// </summary>
		private static LabVIEWBuildPPLMethodSpecifier BuildBinarySpecifier
		{
			get
			{
				if (sBuildBinarySpecifier == null)
				{
					sBuildBinarySpecifier = new LabVIEWBuildPPLMethodSpecifier();
				}
				return sBuildBinarySpecifier;
			}
		}
		public virtual NonModifyingMethodInvoker BuildBinaryInvoker
		{
			get
			{
				// Obtained through GetNonModifyingMethodInvoker, so unlike the edit and create
				// operations this one is not requested as one that changes the step.
				return GetNonModifyingMethodInvoker(BuildBinarySpecifier);
			}
		}
		/// <summary>
		/// Starts the four override binary settings: VI path, project path, class path and
		/// namespace. Each has its own specifier, separate from the plain VIPath, ProjectPath,
		/// ClassPath and Namespace specifiers above.
		/// </summary>
		public static IPropertySpecifier OverrideBinaryVIPathSpecifier
		{
			get
			{
				if (sOverrideBinaryVIPathSpecifier == null)
				{
					sOverrideBinaryVIPathSpecifier = new LabVIEWModuleOverrideBinaryVIPathPropertySpecifier();
				}
				return sOverrideBinaryVIPathSpecifier;
			}
		}
		public virtual IPropertyValueAccessor OverrideBinaryVIPathAccessor
		{
			get
			{
				return GetPropertyAccessor(OverrideBinaryVIPathSpecifier);
			}
		}
		public static IPropertySpecifier OverrideBinaryProjectPathSpecifier
		{
			get
			{
				if (sOverrideBinaryProjectPathSpecifier == null)
				{
					sOverrideBinaryProjectPathSpecifier = new LabVIEWModuleOverrideBinaryProjectPathPropertySpecifier();
				}
				return sOverrideBinaryProjectPathSpecifier;
			}
		}
		public virtual IPropertyValueAccessor OverrideBinaryProjectPathAccessor
		{
			get
			{
				return GetPropertyAccessor(OverrideBinaryProjectPathSpecifier);
			}
		}
		public static IPropertySpecifier OverrideBinaryClassPathSpecifier
		{
			get
			{
				if (sOverrideBinaryClassPathSpecifier == null)
				{
					sOverrideBinaryClassPathSpecifier = new LabVIEWModuleOverrideBinaryClassPathPropertySpecifier();
				}
				return sOverrideBinaryClassPathSpecifier;
			}
		}
		public virtual IPropertyValueAccessor OverrideBinaryClassPathAccessor
		{
			get
			{
				return GetPropertyAccessor(OverrideBinaryClassPathSpecifier);
			}
		}
		public static IPropertySpecifier OverrideBinaryNamespaceSpecifier
		{
			get
			{
				if (sOverrideBinaryNamespaceSpecifier == null)
				{
					sOverrideBinaryNamespaceSpecifier = new LabVIEWModuleOverrideBinaryNamespacePropertySpecifier();
				}
				return sOverrideBinaryNamespaceSpecifier;
			}
		}
		public virtual IPropertyValueAccessor OverrideBinaryNamespaceAccessor
		{
			get
			{
				return GetPropertyAccessor(OverrideBinaryNamespaceSpecifier);
			}
		}
		/// <summary>
		/// Private create-once specifier for validating the override settings, built from
		/// LabVIEWValidateOverrideSettingsMethodSpecifier.
		/// </summary>
		private static LabVIEWValidateOverrideSettingsMethodSpecifier ValidateOverrideSettingsSpecifier
		{
			get
			{
				if (sValidateOverrideSettingsSpecifier == null)
				{
					sValidateOverrideSettingsSpecifier = new LabVIEWValidateOverrideSettingsMethodSpecifier();
				}
				return sValidateOverrideSettingsSpecifier;
			}
		}
		public virtual NonModifyingMethodInvoker ValidateOverrideSettingsInvoker
		{
			get
			{
				// Non-modifying invoker, like the URL lookups and the build operation; requested
				// through GetNonModifyingMethodInvoker with the shared validation specifier.
				return GetNonModifyingMethodInvoker(ValidateOverrideSettingsSpecifier);
			}
		}
		/// <summary>
		/// Last create-once specifier, for the setting that matches array parameters to LabVIEW
		/// array dimensions.
		/// </summary>
		public static IPropertySpecifier MatchArrayParametersToLabVIEWArrayDimensionsSpecifier
		{
			get
			{
				if (sMatchArrayParametersToLabVIEWArrayDimensionsSpecifier == null)
				{
					sMatchArrayParametersToLabVIEWArrayDimensionsSpecifier = new LabVIEWModuleMatchArrayParametersToLabVIEWArrayDimensionsPropertySpecifier();
				}
				return sMatchArrayParametersToLabVIEWArrayDimensionsSpecifier;
			}
		}
		public virtual IPropertyValueAccessor MatchArrayParametersToLabVIEWArrayDimensionsAccessor
		{
			get
			{
				// Passes the shared specifier to GetPropertyAccessor, like every other accessor;
				// no accessor in this class does anything beyond that call.
				return GetPropertyAccessor(MatchArrayParametersToLabVIEWArrayDimensionsSpecifier);
			}
		}
		#endregion Properties - Static
		/// <summary>
		/// Hands the base class the LabVIEW parameter collection. It reads through the virtual
		/// Parameters property, not the field, so an override of Parameters in a subclass is
		/// honored here too.
		/// </summary>
		protected override ParametersCollectionBase GetParameters()
		{
			return Parameters;
		}
	}
}
