using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the properties and methods for a DotNetModule step.
	/// </summary>
	public class DotNetModuleCollection : ModuleCollection
	{
		/// <summary>
		/// These specifier fields are static and created lazily by their properties without
		/// locking, so all instances share them.
		/// </summary>
		private static IPropertySpecifier sIsStructSpecifier;
		private static IPropertySpecifier sClassNameSpecifier;
		/// <summary>
		/// The only per-instance state, created in the constructor for this step collection.
		/// </summary>
		private DotNetCallCollectionAccessor mCalls;
		private static IPropertySpecifier sProjectFilePathSpecifier;
		private static IPropertySpecifier sSolutionFilePathSpecifier;
		private static IPropertySpecifier sSourceFilePathSpecifier;
		private static DotNetCreateTypeMethodSpecifier sCreateTypeSpecifier;
		private static IPropertySpecifier sUseStepLoadOptionsSpecifier;
		private static IPropertySpecifier sClassHelpStringSpecifier;

		/// <summary>
		/// Initializes a new instance of the DotNetModuleCollection class.
		/// </summary>
		/// <param name="stepCollection">A step collection that contains a DotNetModule step.</param>
		/// <remarks>The step collection must contain only one step, the DotNetModule step.</remarks>
		public DotNetModuleCollection(StepCollectionBase stepCollection) : base(stepCollection)
		{
			mCalls = new DotNetCallCollectionAccessor(stepCollection);
		}

		/// <summary>
		/// Gets an object that provides access to the function calls and make calls features of a DotNetModule step.
		/// </summary>
		public virtual DotNetCallCollectionAccessor Calls
		{
			get { return mCalls; }
		}

		/// <summary>
		/// Specifies the module property for the Class Name.
		/// </summary>
		/// <remarks>
        /// The value of the module property is a System.String and is read-only.
		/// <para>Requires the step to be an DotNetModule step.</para>
		/// <para>Please also look at <seealso cref="ClassNameAccessor"/>.</para>
		/// </remarks>
		public static IPropertySpecifier ClassNameSpecifier
		{
			get
			{
				if (sClassNameSpecifier == null)
					sClassNameSpecifier = new DotNetModuleClassNamePropertySpecifier();
				return sClassNameSpecifier;
			}
		}

		/// <summary>
		/// Gets an object that can be used to read the Class Name.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.String and is read-only.
		/// <para>Requires the step to be an DotNetModule step.</para>
		/// <para>Please also look at <seealso cref="ClassNameSpecifier"/>.</para>
		/// </remarks>
		public virtual IPropertyValueAccessor ClassNameAccessor
		{
			get
			{
				return GetPropertyAccessor(ClassNameSpecifier);
			}
		}

		/// <summary>
		/// Specifies the module property for the Class Help String.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.String and is read-only.
		/// <para>Requires the step to be an DotNetModule step.</para>
		/// <para>Please also look at <seealso cref="ClassHelpStringAccessor"/>.</para>
		/// </remarks>
		public static IPropertySpecifier ClassHelpStringSpecifier
		{
			get
			{
				if (sClassHelpStringSpecifier == null)
					sClassHelpStringSpecifier = new DotNetModuleClassHelpStringPropertySpecifier();
				return sClassHelpStringSpecifier;
			}
		}

		/// <summary>
		/// Gets an object that can be used to read the Class Help String.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.String and is read-only.
		/// <para>Requires the step to be an DotNetModule step.</para>
		/// <para>Please also look at <seealso cref="ClassHelpStringSpecifier"/>.</para>
		/// </remarks>
		public virtual IPropertyValueAccessor ClassHelpStringAccessor
		{
			get
			{
				return GetPropertyAccessor(ClassHelpStringSpecifier);
			}
		}

		/// <summary>
		/// Specifies the module property for the Is Struct.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.Boolean and is read-only.
		/// <para>Requires the step to be an DotNetModule step.</para>
		/// <para>Please also look at <seealso cref="IsStructAccessor"/>.</para>
		/// </remarks>
		public static IPropertySpecifier IsStructSpecifier
		{
			get
			{
				if (sIsStructSpecifier == null)
					sIsStructSpecifier = new DotNetModuleIsStructPropertySpecifier();
				return sIsStructSpecifier;
			}
		}

		/// <summary>
		/// Gets an object that can be used to read the Is Struct.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.Boolean and is read-only.
		/// <para>Requires the step to be an DotNetModule step.</para>
		/// <para>Please also look at <seealso cref="IsStructSpecifier"/>.</para>
		/// </remarks>
		public virtual IPropertyValueAccessor IsStructAccessor
		{
			get
			{
				return GetPropertyAccessor(IsStructSpecifier);
			}
		}

		/// <summary>
		/// Specifies the module property for the Use Step Load Options.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.Boolean and is both readable and writeable.
		/// <para>Requires the step to be an DotNetModule step.</para>
		/// <para>Please also look at <seealso cref="UseStepLoadOptionsAccessor"/>.</para>
		/// </remarks>
		public static IPropertySpecifier UseStepLoadOptionsSpecifier
		{
			get
			{
				if (sUseStepLoadOptionsSpecifier == null)
					sUseStepLoadOptionsSpecifier = new DotNetModuleUseStepLoadOptionsPropertySpecifier();
				return sUseStepLoadOptionsSpecifier;
			}
		}

		/// <summary>
		/// Gets an object that can be used to read and write the Use Step Load Options.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.Boolean and is both readable and writeable.
		/// <para>Requires the step to be an DotNetModule step.</para>
		/// <para>Please also look at <seealso cref="UseStepLoadOptionsSpecifier"/>.</para>
		/// </remarks>
		public virtual IPropertyValueAccessor UseStepLoadOptionsAccessor
		{
			get
			{
				return GetPropertyAccessor(UseStepLoadOptionsSpecifier);
			}
		}

		/// <summary>
		/// Specifies the module property for the Source File Path.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.String and is both readable and writeable.
		/// <para>Requires the step to be an DotNetModule step.</para>
		/// <para>Please also look at <seealso cref="SourceFilePathAccessor"/>.</para>
		/// </remarks>
		public static IPropertySpecifier SourceFilePathSpecifier
		{
			get
			{
				if (sSourceFilePathSpecifier == null)
					sSourceFilePathSpecifier = new DotNetModuleSourceFilePathPropertySpecifier();
				return sSourceFilePathSpecifier;
			}
		}

		/// <summary>
		/// Gets an object that can be used to read and write the Source File Path.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.String and is both readable and writeable.
		/// <para>Requires the step to be an DotNetModule step.</para>
		/// <para>Please also look at <seealso cref="SourceFilePathSpecifier"/>.</para>
		/// </remarks>
		public virtual IPropertyValueAccessor SourceFilePathAccessor
		{
			get
			{
				return GetPropertyAccessor(SourceFilePathSpecifier);
			}
		}

		/// <summary>
		/// Specifies the module property for the Project File Path.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.String and is both readable and writeable.
		/// <para>Requires the step to be an DotNetModule step.</para>
		/// <para>Please also look at <seealso cref="ProjectFilePathAccessor"/>.</para>
		/// </remarks>
		public static IPropertySpecifier ProjectFilePathSpecifier
		{
			get
			{
				if (sProjectFilePathSpecifier == null)
					sProjectFilePathSpecifier = new DotNetModuleProjectFilePathPropertySpecifier();
				return sProjectFilePathSpecifier;
			}
		}

		/// <summary>
		/// Gets an object that can be used to read and write the Project File Path.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.String and is both readable and writeable.
		/// <para>Requires the step to be an DotNetModule step.</para>
		/// <para>Please also look at <seealso cref="ProjectFilePathSpecifier"/>.</para>
		/// </remarks>
		public virtual IPropertyValueAccessor ProjectFilePathAccessor
		{
			get
			{
				return GetPropertyAccessor(ProjectFilePathSpecifier);
			}
		}

		/// <summary>
		/// Specifies the module property for the Solution File Path.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.String and is both readable and writeable.
		/// <para>Requires the step to be an DotNetModule step.</para>
		/// <para>Please also look at <seealso cref="SolutionFilePathAccessor"/>.</para>
		/// </remarks>
		public static IPropertySpecifier SolutionFilePathSpecifier
		{
			get
			{
				if (sSolutionFilePathSpecifier == null)
					sSolutionFilePathSpecifier = new DotNetModuleSolutionFilePathPropertySpecifier();
				return sSolutionFilePathSpecifier;
			}
		}

		/// <summary>
		/// Gets an object that can be used to read and write the Solution File Path.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.String and is both readable and writeable.
		/// <para>Requires the step to be an DotNetModule step.</para>
		/// <para>Please also look at <seealso cref="SolutionFilePathSpecifier"/>.</para>
		/// </remarks>
		public virtual IPropertyValueAccessor SolutionFilePathAccessor
		{
			get
			{
				return GetPropertyAccessor(SolutionFilePathSpecifier);
			}
		}

		/// <summary>
		/// Kept private; callers reach type creation only through CreateTypeInvoker.
		/// </summary>
		private static DotNetCreateTypeMethodSpecifier CreateTypeSpecifier
		{
			get
			{
				if (sCreateTypeSpecifier == null)
					sCreateTypeSpecifier = new DotNetCreateTypeMethodSpecifier();
				return sCreateTypeSpecifier;
			}
		}

		/// <summary>
		/// Gets an object you can use to invoke the CreateType method.
		/// </summary>
		/// <remarks>
		/// This method creates or recreates the type definition using the module information from the step.
		/// <para>Node name: Create Type</para>
		/// <para>The callback associated with the method will be called with one argument: an array of boxed values.</para>
		/// <para>The first value will be always be the string "Create Type".</para>
		/// <para>The second value is true if the type is successfully created.</para>
		/// <para>Requires the step to be an DotNetModule step.</para>
		/// <para>Please also look at <seealso cref="CreateTypeSpecifier"/>.</para> 
		/// <para>Returns an error if the type cannot be created.</para> 
		/// </remarks>
		public virtual ModifyingMethodInvoker CreateTypeInvoker
		{
			get
			{
				return GetModifyingMethodInvoker(CreateTypeSpecifier);
			}
		}

		/// <exclude/>
		protected override DotNetCallCollectionAccessor GetDotNetCallCollection()
		{
			// Lets the base class reach the call collection without knowing this subclass.
			return Calls;
		}
	}
}
