using System;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Provides access to the properties and methods for a DllModule step.
	/// </summary>
	public class DllModuleCollection : CommonCModuleCollection
	{
		/// <summary>
		/// Specifies the step property lookup string for accessing the Parameters propery of the module.
		/// </summary>
		public const string ParametersLookupString = "TS.SData.Call.Parms";
		/// <summary>
		/// Created once in the constructor and tied to this instance's step collection.
		/// </summary>
		private DllParametersCollection mParameters;

		/// <summary>
		/// Initializes a new instance of the DllModuleCollection class.
		/// </summary>
		/// <param name="stepCollection">A step collection that contains a DllModule step.</param>
		/// <remarks>The step collection must contain only one step, the DllModule step.</remarks>
		public DllModuleCollection(StepCollectionBase stepCollection) : base(stepCollection)
		{
			// Uses the same Parms lookup string as the CVI collection, but through a Dll-specific
			// parameters type.
			mParameters = new DllParametersCollection(stepCollection, ParametersLookupString);
		}

		/// <summary>
		/// Gets an object that provides access to the method and properties for working with the parameters of a DllModule step.
		/// </summary>
		/// <remarks>The default values and step management features, including undo and hit highlighting, are supported.</remarks>
		public virtual DllParametersCollection Parameters
		{
			get { return mParameters; }
		}

		/// <summary>
		/// Static and created lazily on first use, so all instances share it; the creation is not
		/// locked.
		/// </summary>
		private static DllMoveParameterMethodSpecifier sMoveParameterSpecifier;

		private static DllMoveParameterMethodSpecifier MoveParameterSpecifier
		{
			get
			{
				if (sMoveParameterSpecifier == null)
					sMoveParameterSpecifier = new DllMoveParameterMethodSpecifier();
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
		/// <para>Requires the step to be an DllModule step.</para>
		/// <para>Please also look at <seealso cref="MoveParameterSpecifier"/>.</para> 
		/// </remarks>
		public virtual ModifyingMethodInvoker MoveParameterInvoker
		{
			get
			{
				return GetModifyingMethodInvoker(MoveParameterSpecifier);
			}
		}

		/// <summary>
		/// Shared by every DllModuleCollection and created on first use.
		/// </summary>
		private static DllDeleteParameterMethodSpecifier sDeleteParameterSpecifier;

		private static DllDeleteParameterMethodSpecifier DeleteParameterSpecifier
		{
			get
			{
				if (sDeleteParameterSpecifier == null)
					sDeleteParameterSpecifier = new DllDeleteParameterMethodSpecifier();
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
		/// <para>Requires the step to be an DllModule step.</para>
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

		/// <summary>
		/// Shared by every DllModuleCollection and created on first use.
		/// </summary>
		private static DllNewParameterMethodSpecifier sNewParameterSpecifier;

		private static DllNewParameterMethodSpecifier NewParameterSpecifier
		{
			get
			{
				if (sNewParameterSpecifier == null)
					sNewParameterSpecifier = new DllNewParameterMethodSpecifier();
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
		/// <para>Requires the step to be an DllModule step.</para>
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

		/// <summary>
		/// Shared by every DllModuleCollection and created on first use.
		/// </summary>
		private static IPropertySpecifier sCodeCreationTargetSpecifier;
		
		/// <summary>
		/// Specifies the module property for the Code Creation Target option.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a DllCodeCreationTargets value and is both readable and writeable.
		/// <para>Requires the step to be an DllModule step.</para>
		/// <para>Please also look at <seealso cref="CodeCreationTargetAccessor"/>.</para>
		/// </remarks>
		public static IPropertySpecifier CodeCreationTargetSpecifier
		{
			get
			{
				if (sCodeCreationTargetSpecifier == null)
					sCodeCreationTargetSpecifier = new DllModuleCodeCreationTargetPropertySpecifier();
				return sCodeCreationTargetSpecifier;
			}
		}

		/// <summary>
		/// Gets an object that can be used to read and write the Code Creation Target option.
		/// </summary>
		/// <remarks>
		/// The value of the module property is a DllCodeCreationTargets value and is both readable and writeable.
		/// <para>Requires the step to be an DllModule step.</para>
		/// <para>Please also look at <seealso cref="CodeCreationTargetSpecifier"/>.</para>
		/// </remarks>
		public virtual IPropertyValueAccessor CodeCreationTargetAccessor
		{
			get
			{
				return GetPropertyAccessor(CodeCreationTargetSpecifier);
			}
		}

		/// <exclude/>
		protected override ParametersCollectionBase GetParameters()
		{
			// Lets the base class work with the Dll parameter list without knowing its concrete
			// type.
			return Parameters;
		}
	}
}
