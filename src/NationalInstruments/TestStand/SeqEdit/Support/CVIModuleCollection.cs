using System;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.AdapterAPI;
namespace NationalInstruments.TestStand.SeqEdit.Support
{	
	/// <summary>
	/// Provides access to the properties and methods for a CVIModule step.
	/// </summary>
	public class CVIModuleCollection : CommonCModuleCollection
	{
		/// <summary>
		/// Specifies the step property lookup string for accessing the Parameters propery of the module.
		/// </summary>
		public const string ParametersLookupString = "TS.SData.Call.Parms";
		/// <summary>
		/// Created once in the constructor and tied to the step collection the instance was built
		/// for.
		/// </summary>
		private CVIParametersCollection mParameters;
		
		/// <summary>
		/// Initializes a new instance of the CVIModuleCollection class.
		/// </summary>
		/// <param name="stepCollection">A step collection that contains a CVIModule step.</param>
		/// <remarks>The step collection must contain only one step, the CVIModule step.</remarks>
		public CVIModuleCollection(StepCollectionBase stepCollection) : base(stepCollection)
		{
			// Both collections share the same lookup string, so the Parms list of this step is the
			// only source of parameter data.
			mParameters = new CVIParametersCollection(stepCollection, ParametersLookupString);
		}

		/// <summary>
		/// Gets an object that provides access to the method and properties for working with the parameters of a CVIModule step.
		/// </summary>
		/// <remarks>The default values and step management features, including undo and hit highlighting, are supported.</remarks>
		public virtual CVIParametersCollection Parameters
		{
			get { return mParameters; }
		}

		/// <summary>
		/// The specifier fields are static and created lazily, so every instance of this class
		/// shares one specifier per property. The null checks below are not locked, so two threads
		/// can each create one; whichever is assigned last is kept.
		/// </summary>
		private static CVIMoveParameterMethodSpecifier sMoveParameterSpecifier;
		private static IPropertySpecifier sAlwaysRunInProcessSpecifier;
		private static IPropertySpecifier sModuleTypeSpecifier;
		private static CVINewParameterMethodSpecifier sNewParameterSpecifier;
		private static CVIDeleteParameterMethodSpecifier sDeleteParameterSpecifier;

		/// <summary>
		/// Specifies the module property for the Module Type.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a value from the CVIModuleTypes enum and is both readable and writeable.
		/// <para>Requires the step to be an CVIModule step.</para>
		/// <para>Please also look at <seealso cref="ModuleTypeAccessor"/>.</para>
		/// </remarks>
		public static IPropertySpecifier ModuleTypeSpecifier
		{
			get
			{
				// Lazily creates the shared specifier on first use.
				if (sModuleTypeSpecifier == null)
					sModuleTypeSpecifier = new CVIModuleModuleTypePropertySpecifier();
				return sModuleTypeSpecifier;
			}
		}

		/// <summary>
		/// Gets an object that can be used to read and write the Module Type.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a value from the CVIModuleTypes enum and is both readable and writeable.
		/// <para>Requires the step to be an CVIModule step.</para>
		/// <para>Please also look at <seealso cref="ModuleTypeSpecifier"/>.</para>
		/// </remarks>
		public virtual IPropertyValueAccessor ModuleTypeAccessor
		{
			get
			{
				// The accessor is bound to this instance's step collection; the specifier it wraps
				// is shared by all instances.
				return GetPropertyAccessor(ModuleTypeSpecifier);
			}
		}
		/// <summary>
		/// Specifies the module property for the Always Run In Process option.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.Boolean and is both readable and writeable.
		/// <para>Requires the step to be an CVIModule step.</para>
		/// <para>Please also look at <seealso cref="AlwaysRunInProcessAccessor"/>.</para>
		/// </remarks>
		public static IPropertySpecifier AlwaysRunInProcessSpecifier
		{
			get
			{
				if (sAlwaysRunInProcessSpecifier == null)
					sAlwaysRunInProcessSpecifier = new CVIModuleAlwaysRunInProcessPropertySpecifier();
				return sAlwaysRunInProcessSpecifier;
			}
		}

		/// <summary>
		/// Gets an object that can be used to read and write the Always Run In Process option.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a System.Boolean and is both readable and writeable.
		/// <para>Requires the step to be an CVIModule step.</para>
		/// <para>Please also look at <seealso cref="AlwaysRunInProcessSpecifier"/>.</para>
		/// </remarks>
		public virtual IPropertyValueAccessor AlwaysRunInProcessAccessor
		{
			get
			{
				return GetPropertyAccessor(AlwaysRunInProcessSpecifier);
			}
		}

		/// <summary>
		/// Kept private; callers reach the move operation only through MoveParameterInvoker.
		/// </summary>
		private static CVIMoveParameterMethodSpecifier MoveParameterSpecifier
		{
			get
			{
				if (sMoveParameterSpecifier == null)
					sMoveParameterSpecifier = new CVIMoveParameterMethodSpecifier();
				return sMoveParameterSpecifier;
			}
		}

		/// <summary>
		/// Gets an object you can use to invoke the MoveParameter method.
		/// </summary>
		/// <remarks>
		/// This method moves an existing parameter within the parameters.
		/// <para>Node name: Move Parameter</para>
		/// <para>The callback associated with the method will be called with one argument: an array of boxed values.</para>
		/// <para>The first value will be always be the string "Move Parameter".</para>
		/// <para>The second value will be the source index. Zero is the first parameter.</para>
		/// <para>The third value will be the destination index. Zero is the first parameter.</para>
		/// <para>Requires the step to be an CVIModule step.</para>
		/// <para>Please also look at <seealso cref="MoveParameterSpecifier"/>.</para> 
		/// </remarks>
		public virtual ModifyingMethodInvoker MoveParameterInvoker
		{
			get
			{
				return GetModifyingMethodInvoker(MoveParameterSpecifier);
			}
		}

		private static CVIDeleteParameterMethodSpecifier DeleteParameterSpecifier
		{
			get
			{
				if (sDeleteParameterSpecifier == null)
					sDeleteParameterSpecifier = new CVIDeleteParameterMethodSpecifier();
				return sDeleteParameterSpecifier;
			}
		}

		/// <summary>
		/// Gets an object you can use to invoke the DeleteParameter method.
		/// </summary>
		/// <remarks>
		/// This method deletes an existing parameter from the parameters.
		/// <para>Node name: Delete Parameter</para>
		/// <para>The callback associated with the method will be called with one argument: an array of boxed values.</para>
		/// <para>The first value will be always be the string "Delete Parameter".</para>
		/// <para>The second value is the index of the parameter to delete. Zero is the first parameter.</para>
		/// <para>Requires the step to be an CVIModule step.</para>
		/// <para>Please also look at <seealso cref="DeleteParameterSpecifier"/>.</para> 
		/// <para>Returns an error if the given index is out of range.</para> 
		/// </remarks>
		public virtual ModifyingMethodInvoker DeleteParameterInvoker
		{
			get
			{
				return GetModifyingMethodInvoker(DeleteParameterSpecifier);
			}
		}

		private static CVINewParameterMethodSpecifier NewParameterSpecifier
		{
			get
			{
				if (sNewParameterSpecifier == null)
					sNewParameterSpecifier = new CVINewParameterMethodSpecifier();
				return sNewParameterSpecifier;
			}
		}

		/// <summary>
		/// Gets an object you can use to invoke the NewParameter method.
		/// </summary>
		/// <remarks>
		/// This method inserts a new parameter into the list of parameters.
		/// <para>Node name: New Parameter</para>
		/// <para>The callback associated with the method will be called with one argument: an array of boxed values.</para>
		/// <para>The first value will be always be the string "New Parameter".</para>
		/// <para>The second value is the index of where to insert the parameter. If the index is equal to the total number of parameters the new parameter will be appended at the end. Zero is the first parameter.</para>
		/// <para>The third value is the extra string that specifies the parameter properties (e.g. 'TS.SData.Call.Parms(1).Flags +.Name'). The string can be null.</para>
		/// <para>Requires the step to be an CVIModule step.</para>
		/// <para>Please also look at <seealso cref="NewParameterSpecifier"/>.</para> 
		/// <para>Returns an error if the index is greater than the total number of parameters.</para> 
		/// </remarks>
		public virtual ModifyingMethodInvoker NewParameterInvoker
		{
			get
			{
				return GetModifyingMethodInvoker(NewParameterSpecifier);
			}
		}

		/// <exclude/>
		protected override ParametersCollectionBase GetParameters()
		{
			// Lets the base class work with the CVI parameter list without knowing its concrete
			// type.
			return Parameters;
		}
	}

}
