using System;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the properties and methods for a HTBasicModule step.
	/// </summary>
	public class HTBasicModuleCollection : ModuleCollection
	{
		/// <summary>
		/// The specifier fields are static and created lazily without locking, so all instances
		/// share them. This class keeps no per-instance state of its own.
		/// </summary>
		private static IPropertySpecifier sSubroutineFilePathSpecifier;
		private static IPropertySpecifier sSubroutineNameSpecifier;
		private static IPropertySpecifier sWorkingDirectorySpecifier;
		/// <summary>
		/// The specified-path specifier is kept apart from the WorkingDirectory specifier below:
		/// one holds a path string, the other an HTBasicWorkingDirTypes value.
		/// </summary>
		private static IPropertySpecifier sWorkingDirectorySpecifiedPathSpecifier;
		private static IPropertySpecifier sShowHTBasicAppSpecifier;

		/// <summary>
		/// Initializes a new instance of the HTBasicModuleCollection class.
		/// </summary>
		/// <param name="stepCollection">A step collection that contains a HTBasicModule step.</param>
		/// <remarks>The step collection must contain only one step, the HTBasicModule step.</remarks>
		public HTBasicModuleCollection(StepCollectionBase stepCollection) : base(stepCollection)
		{
		}

		/// <summary>
		/// Specifies the module property for the Subroutine File Path.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.String and is both readable and writeable.
		/// <para>Requires the step to be an HTBasicModule step.</para>
		/// <para>Please also look at <seealso cref="SubroutineFilePathAccessor"/>.</para>
		/// </remarks>
		public static IPropertySpecifier SubroutineFilePathSpecifier
		{
			get
			{
				if (sSubroutineFilePathSpecifier == null)
					sSubroutineFilePathSpecifier = new HTBasicModuleSubroutineFilePathPropertySpecifier();
				return sSubroutineFilePathSpecifier;
			}
		}

		/// <summary>
		/// Gets an object that can be used to read and write the Subroutine File Path.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.String and is both readable and writeable.
		/// <para>Requires the step to be an HTBasicModule step.</para>
		/// <para>Please also look at <seealso cref="SubroutineFilePathSpecifier"/>.</para>
		/// </remarks>
		public virtual IPropertyValueAccessor SubroutineFilePathAccessor
		{
			get
			{
				return GetPropertyAccessor(SubroutineFilePathSpecifier);
			}
		}

		/// <summary>
		/// Specifies the module property for the Specified Path for Working Directory.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.String and is both readable and writeable.
		/// <para>Requires the step to be an HTBasicModule step.</para>
		/// <para>Please also look at <seealso cref="WorkingDirectorySpecifiedPathAccessor"/>.</para>
		/// </remarks>
		public static IPropertySpecifier WorkingDirectorySpecifiedPathSpecifier
		{
			get
			{
				if (sWorkingDirectorySpecifiedPathSpecifier == null)
					sWorkingDirectorySpecifiedPathSpecifier = new HTBasicModuleWorkingDirectorySpecifiedPathPropertySpecifier();
				return sWorkingDirectorySpecifiedPathSpecifier;
			}
		}

		/// <summary>
		/// Gets an object that can be used to read and write the Specified Path for Working Directory.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.String and is both readable and writeable.
		/// <para>Requires the step to be an HTBasicModule step.</para>
		/// <para>Please also look at <seealso cref="WorkingDirectorySpecifiedPathSpecifier"/>.</para>
		/// </remarks>
		public virtual IPropertyValueAccessor WorkingDirectorySpecifiedPathAccessor
		{
			get
			{
				return GetPropertyAccessor(WorkingDirectorySpecifiedPathSpecifier);
			}
		}

		/// <summary>
		/// Specifies the module property for the Subroutine Name.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.String and is both readable and writeable.
		/// <para>Requires the step to be an HTBasicModule step.</para>
		/// <para>Please also look at <seealso cref="SubroutineNameAccessor"/>.</para>
		/// </remarks>
		public static IPropertySpecifier SubroutineNameSpecifier
		{
			get
			{
				if (sSubroutineNameSpecifier == null)
					sSubroutineNameSpecifier = new HTBasicModuleSubroutineNamePropertySpecifier();
				return sSubroutineNameSpecifier;
			}
		}

		/// <summary>
		/// Gets an object that can be used to read and write the Subroutine Name.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.String and is both readable and writeable.
		/// <para>Requires the step to be an HTBasicModule step.</para>
		/// <para>Please also look at <seealso cref="SubroutineNameSpecifier"/>.</para>
		/// </remarks>
		public virtual IPropertyValueAccessor SubroutineNameAccessor
		{
			get
			{
				return GetPropertyAccessor(SubroutineNameSpecifier);
			}
		}

		/// <summary>
		/// Specifies the module property for the Show HT-BASIC Application.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.Boolean and is both readable and writeable.
		/// <para>Requires the step to be an HTBasicModule step.</para>
		/// <para>Please also look at <seealso cref="ShowHTBasicAppAccessor"/>.</para>
		/// </remarks>
		public static IPropertySpecifier ShowHTBasicAppSpecifier
		{
			get
			{
				if (sShowHTBasicAppSpecifier == null)
					sShowHTBasicAppSpecifier = new HTBasicModuleShowHTBasicAppPropertySpecifier();
				return sShowHTBasicAppSpecifier;
			}
		}

		/// <summary>
		/// Gets an object that can be used to read and write the Show HT-BASIC Application.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.Boolean and is both readable and writeable.
		/// <para>Requires the step to be an HTBasicModule step.</para>
		/// <para>Please also look at <seealso cref="ShowHTBasicAppSpecifier"/>.</para>
		/// </remarks>
		public virtual IPropertyValueAccessor ShowHTBasicAppAccessor
		{
			get
			{
				return GetPropertyAccessor(ShowHTBasicAppSpecifier);
			}
		}

		/// <summary>
		/// Specifies the module property for the Working Directory.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a HTBasicWorkingDirTypes value and is both readable and writeable.
		/// <para>Requires the step to be an HTBasicModule step.</para>
		/// <para>Please also look at <seealso cref="WorkingDirectoryAccessor"/>.</para>
		/// </remarks>
		public static IPropertySpecifier WorkingDirectorySpecifier
		{
			get
			{
				if (sWorkingDirectorySpecifier == null)
					sWorkingDirectorySpecifier = new HTBasicModuleWorkingDirectoryPropertySpecifier();
				return sWorkingDirectorySpecifier;
			}
		}

		/// <summary>
		/// Gets an object that can be used to read and write the Working Directory.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a HTBasicWorkingDirTypes value and is both readable and writeable.
		/// <para>Requires the step to be an HTBasicModule step.</para>
		/// <para>Please also look at <seealso cref="WorkingDirectorySpecifier"/>.</para>
		/// </remarks>
		public virtual IPropertyValueAccessor WorkingDirectoryAccessor
		{
			get
			{
				return GetPropertyAccessor(WorkingDirectorySpecifier);
			}
		}
	}
}
