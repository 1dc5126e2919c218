using System;
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// This is the accessor itself.  The primary job of the accessor class
	/// is to provide direct access to the member specifiers for the properties
	/// that the accessor represent.  In addition, property accessors are available
	/// for these properties by calling the methods, <see cref="GetPropertyAccessor"/>,
	/// <see cref="BeginPropertyOperation"/>, and <see cref="BeginElementOperation"/>.
	/// </summary>
	public class DotNetCallAccessor : PropertyObjectAccessor
	{
        //======================================================================================================================
        // PROPERTY SPECIFIERS
        //----------------------------------------------------------------------------------------------------------------------
        // Property specifiers are pretty simple to use.  You must pass the appropriate property
        // specifier to the BeginPropertyOperation() method to get a PropertyAccessor, which
        // provides the actual functionality for the operation.
        //======================================================================================================================

        //Since the member specifiers are singletons, it's important that only static
		//variables are used so that the data is shared by all of the accessors.
		private static DotNetCallAssemblyPropertySpecifier sAssemblySpecifier;
		/// <summary>
		/// Each specifier is created on first access and shared by all call accessors. Because of
		/// that sharing, specifiers must not keep per-call data.
		/// </summary>
		private static DotNetCallAssemblyForNextCallPropertySpecifier sAssemblyForNextCallSpecifier;
		private static DotNetCallClassNamePropertySpecifier sClassNameSpecifier;
		private static DotNetCallClassHelpStringPropertySpecifier sClassHelpStringSpecifier;
		private static DotNetCallClassNameForNextCallPropertySpecifier sClassNameForNextCallSpecifier;
		private static DotNetCallMemberNamePropertySpecifier sMemberNameSpecifier;
		private static DotNetCallMemberTypePropertySpecifier sMemberTypeSpecifier;
		private static DotNetCallMemberFlagsPropertySpecifier sMemberFlagsSpecifier;
		private static DotNetCallMemberHelpStringPropertySpecifier sMemberHelpStringSpecifier;
		private static DotNetCallStaticPropertySpecifier sStaticSpecifier;		
		private static DotNetCallHasReturnValuePropertySpecifier sHasReturnValueSpecifier;
		private static DotNetCallSignaturePropertySpecifier sSignatureSpecifier;
		private static DotNetCallIsPrototypeIncompatiblePropertySpecifier sIsPrototypeCompatibleSpecifier;
		private static DotNetCallUnmappedArgumentValuesPropertySpecifier sUnmappedArgumentValuesSpecifier;
		private static DotNetCallIsCallValidPropertySpecifier sIsCallValidSpecifier;
		private static DotNetCallInvalidCallDescriptionPropertySpecifier sInvalidCallDescriptionSpecifier;
		private static DotNetCallIndexPropertySpecifier sCallIndexSpecifier;
		private static DotNetCallReturnsCallableObjectPropertySpecifier sReturnsCallableObjectSpecifier;

		//======================================================================================================================
		// ACCESSORS - .NET accessors provide easy access to parameter member specifiers.  Accessors should be cached by the 
		// accessor as much as possible for performance and correctness reasons.
		//======================================================================================================================

		//See DotNetCallCollectionAccessor
		private DotNetCallCollectionAccessor mParentCollection;

		//This is the parameter accessor collection.
		private DotNetParametersCollection mParameters;



        //######################################################################################################################
        // CONSTRUCTORS/DESTRUCTORS/INITIALIZERS - Each accessor requires a constructor.  Additionally, they can have special
		// initializers as needed.  It's best to try to store immutable data in a member field as opposed to a static field since
		// the static member specifiers can be run by multiple accessors at the same time, and storing shared data could cause
		// issues.
        //######################################################################################################################

        /// <summary>
        /// Creates the accessor for a single .NET call and its parameter collection.
        /// </summary>
        /// <param name="propertySource">
        /// This is the property source of the call that the accessor represents.
        /// </param>
		/// <param name="parentCollection">
		/// This is the parent collection accessor that you get from the collection accessor.
		/// </param>
		/// <param name="callIndex">
        /// The index of the call within the step's list of calls.
        /// </param>
        public DotNetCallAccessor(IPropertySource propertySource, DotNetCallCollectionAccessor parentCollection, int callIndex)
            : base(propertySource)
		{
			mParentCollection = parentCollection;
			// The parameter collection is fixed to the callIndex given at construction. The path
			// string is built from that index, so for index 2 it is TS.SData.Calls[2].Params. The
			// accessor has to be recreated if the call moves to a different index.
			mParameters = new DotNetParametersCollection(parentCollection.StepCollection, callIndex,
				"TS.SData.Calls[" + callIndex.ToString() + "].Params");
		}

		/// <summary>
		/// Returns the parent DotNetCallCollectionAccessor for this accessor.
		/// </summary>
		public DotNetCallCollectionAccessor ParentCollection
		{
			get
			{
				return mParentCollection;
			}
		}

		/// <summary>
		/// Returns a reference to the parameter accessor collection.
		/// </summary>
		public DotNetParametersCollection Parameters
		{
			get
			{
				return mParameters;
			}
		}

		/// <summary>
		/// This is where accessors should clear any data cached in the accessor fields
		/// that depend on the accessed data.  The caching architecture clears all of the
		/// data as the result of a change notification from the cache.  If the accessor
		/// doesn't clear this data itself, there might be consistency problems.
		/// NOTE: Do not clear the COM object contained in the PropertyAccessor.
		/// </summary>
		protected override void DoClearCachedData()
		{
			//Allow the base class to do it's job first.
			base.DoClearCachedData();

			// mParameters is always assigned in the constructor, but this guard still protects
			// against a call made during base-class construction.
			if (mParameters != null)
			{
				// Cached parameter data depends on the same call, so it is cleared whenever this
				// accessor's cache is cleared. This keeps the two from going out of sync.
				mParameters.ClearCachedData();
			}
		}


		#region Member Specifier Accessors

		private static DotNetCallAssemblyPropertySpecifier AssemblySpecifier
		{
			get
			{
				//Since the member specifier may be needed before the
				//initialization sequence has run, this might end up being 
				//a singleton property specifier, or it might end up being garbage
				//thrown out at the end of initialization, so storing them in the member
				//specifier is not an option.
				if(sAssemblySpecifier == null)
				{
					sAssemblySpecifier = new DotNetCallAssemblyPropertySpecifier();
				}
				return sAssemblySpecifier;
			}
		}

		private static DotNetCallAssemblyForNextCallPropertySpecifier AssemblyForNextCallSpecifier
		{
			get
			{
				if(sAssemblyForNextCallSpecifier == null)
				{
					sAssemblyForNextCallSpecifier = new DotNetCallAssemblyForNextCallPropertySpecifier();
				}
				return sAssemblyForNextCallSpecifier;
			}
		}

		private static DotNetCallClassNamePropertySpecifier ClassNameSpecifier
		{
			get
			{
				if(sClassNameSpecifier == null)
				{
					sClassNameSpecifier = new DotNetCallClassNamePropertySpecifier();
				}
				return sClassNameSpecifier;
			}
		}

		private static DotNetCallClassHelpStringPropertySpecifier ClassHelpStringSpecifier
		{
			get 
			{
				if (sClassHelpStringSpecifier == null)
				{
					sClassHelpStringSpecifier = new DotNetCallClassHelpStringPropertySpecifier();
				}
				return sClassHelpStringSpecifier;
			}
		}

		private static DotNetCallClassNameForNextCallPropertySpecifier ClassNameForNextCallSpecifier
		{
			get
			{
				if(sClassNameForNextCallSpecifier == null)
				{
					sClassNameForNextCallSpecifier = new DotNetCallClassNameForNextCallPropertySpecifier();
				}
				return sClassNameForNextCallSpecifier;
			}
		}

		private static DotNetCallMemberNamePropertySpecifier MemberNameSpecifier
		{
			get
			{
				if(sMemberNameSpecifier == null)
				{
					sMemberNameSpecifier = new DotNetCallMemberNamePropertySpecifier();
				}
				return sMemberNameSpecifier;
			}
		}

		private static DotNetCallMemberTypePropertySpecifier MemberTypeSpecifier
		{
			get
			{
				if(sMemberTypeSpecifier == null)
				{
					sMemberTypeSpecifier = new DotNetCallMemberTypePropertySpecifier();
				}
				return sMemberTypeSpecifier;
			}
		}

		private static DotNetCallMemberFlagsPropertySpecifier MemberFlagsSpecifier
		{
			get
			{
				if(sMemberFlagsSpecifier == null)
				{
					sMemberFlagsSpecifier = new DotNetCallMemberFlagsPropertySpecifier();
				}
				return sMemberFlagsSpecifier;
			}
		}

		private static DotNetCallMemberHelpStringPropertySpecifier MemberHelpStringSpecifier
		{
			get
			{
				if(sMemberHelpStringSpecifier == null)
				{
					sMemberHelpStringSpecifier = new DotNetCallMemberHelpStringPropertySpecifier();
				}
				return sMemberHelpStringSpecifier;
			}
		}

		private static DotNetCallStaticPropertySpecifier StaticSpecifier
		{
			get
			{
				if(sStaticSpecifier == null)
				{
					sStaticSpecifier = new DotNetCallStaticPropertySpecifier();
				}
				return sStaticSpecifier;
			}
		}

		private static DotNetCallHasReturnValuePropertySpecifier HasReturnValueSpecifier
		{
			get
			{
				if(sHasReturnValueSpecifier == null)
				{
					sHasReturnValueSpecifier = new DotNetCallHasReturnValuePropertySpecifier();
				}
				return sHasReturnValueSpecifier;
			}
		}

		private static DotNetCallSignaturePropertySpecifier SignatureSpecifier
		{
			get
			{
				if(sSignatureSpecifier == null)
				{
					sSignatureSpecifier = new DotNetCallSignaturePropertySpecifier();
				}
				return sSignatureSpecifier;
			}
		}

		private static DotNetCallIsPrototypeIncompatiblePropertySpecifier IsPrototypeIncompatibleSpecifier
		{
			get
			{
				if(sIsPrototypeCompatibleSpecifier == null)
				{
					sIsPrototypeCompatibleSpecifier = new DotNetCallIsPrototypeIncompatiblePropertySpecifier();
				}
				return sIsPrototypeCompatibleSpecifier;
			}
		}

		private static DotNetCallUnmappedArgumentValuesPropertySpecifier UnmappedArgumentValuesSpecifier
		{
			get
			{
				if(sUnmappedArgumentValuesSpecifier == null)
				{
					sUnmappedArgumentValuesSpecifier = new DotNetCallUnmappedArgumentValuesPropertySpecifier();
				}
				return sUnmappedArgumentValuesSpecifier;
			}
		}

		private static DotNetCallIsCallValidPropertySpecifier IsCallValidSpecifier
		{
			get
			{
				if (sIsCallValidSpecifier == null)
				{
					sIsCallValidSpecifier = new DotNetCallIsCallValidPropertySpecifier();
				}
				return sIsCallValidSpecifier;
			}
		}

		private static DotNetCallInvalidCallDescriptionPropertySpecifier InvalidCallDescriptionSpecifier
		{
			get
			{
				if (sInvalidCallDescriptionSpecifier == null)
				{
					sInvalidCallDescriptionSpecifier = new DotNetCallInvalidCallDescriptionPropertySpecifier();
				}
				return sInvalidCallDescriptionSpecifier;
			}
		}

		private static DotNetCallIndexPropertySpecifier CallIndexSpecifier
		{
			get
			{
				if (sCallIndexSpecifier == null)
				{
					sCallIndexSpecifier = new DotNetCallIndexPropertySpecifier();
				}
				return sCallIndexSpecifier;
			}
		}

		private static DotNetCallReturnsCallableObjectPropertySpecifier ReturnsCallableObjectSpecifier
		{
			get
			{
				if (sReturnsCallableObjectSpecifier == null)
				{
					sReturnsCallableObjectSpecifier = new DotNetCallReturnsCallableObjectPropertySpecifier();
				}
				return sReturnsCallableObjectSpecifier;
			}
		}

		#endregion

		#region PropertyAccessors



		/// <summary>
        /// Returns the property accessor for the associated property specifier.
        /// Property accessors are an abstracted concept so the accessors build
        /// upon that to provide standard ways of doing things.
		/// </summary>
		public IPropertyValueAccessor AssemblyAccessor
		{
			get
			{
				return GetPropertyAccessor(AssemblySpecifier);
			}
		}

		public IPropertyValueAccessor AssemblyForNextCallAccessor
		{
			get
			{
				return GetPropertyAccessor(AssemblyForNextCallSpecifier);
			}
		}

		public IPropertyValueAccessor ClassNameAccessor
		{
			get
			{
				return GetPropertyAccessor(ClassNameSpecifier);
			}
		}

		public IPropertyValueAccessor ClassHelpStringAccessor
		{
			get
			{
				return GetPropertyAccessor(ClassHelpStringSpecifier);
			}
		}


		public IPropertyValueAccessor ClassNameForNextCallAccessor
		{
			get
			{
				return GetPropertyAccessor(ClassNameForNextCallSpecifier);
			}
		}

		public IPropertyValueAccessor MemberNameAccessor
		{
			get
			{
				return GetPropertyAccessor(MemberNameSpecifier);
			}
		}

		public IPropertyValueAccessor MemberTypeAccessor
		{
			get
			{
				return GetPropertyAccessor(MemberTypeSpecifier);
			}
		}

		public IPropertyValueAccessor MemberFlagsAccessor
		{
			get
			{
				return GetPropertyAccessor(MemberFlagsSpecifier);
			}
		}

		public IPropertyValueAccessor MemberHelpStringAccessor
		{
			get
			{
				return GetPropertyAccessor(MemberHelpStringSpecifier);
			}
		}

		public IPropertyValueAccessor StaticAccessor
		{
			get
			{
				return GetPropertyAccessor(StaticSpecifier);
			}
		}

		public IPropertyValueAccessor HasReturnValueAccessor
		{
			get
			{
				return GetPropertyAccessor(HasReturnValueSpecifier);
			}
		}

		public IPropertyValueAccessor SignatureAccessor
		{
			get
			{
				return GetPropertyAccessor(SignatureSpecifier);
			}
		}

		public IPropertyValueAccessor IsPrototypeIncompatibleAccessor
		{
			get
			{
				return GetPropertyAccessor(IsPrototypeIncompatibleSpecifier);
			}
		}

		public IPropertyValueAccessor UnmappedArgumentValuesAccessor
		{
			get
			{
				return GetPropertyAccessor(UnmappedArgumentValuesSpecifier);
			}
		}

		public IPropertyValueAccessor IsCallValidAccessor
		{
			get
			{
				return GetPropertyAccessor(IsCallValidSpecifier);
			}
		}

		public IPropertyValueAccessor InvalidCallDescriptionAccessor
		{
			get
			{
				return GetPropertyAccessor(InvalidCallDescriptionSpecifier);
			}
		}

		public IPropertyValueAccessor CallIndexAccessor
		{
			get
			{
				return GetPropertyAccessor(CallIndexSpecifier);
			}
		}

		public IPropertyValueAccessor ReturnsCallableObjectAccessor
		{
			get
			{
				return GetPropertyAccessor(ReturnsCallableObjectSpecifier);
			}
		}

		#endregion

		#region MethodInvokers

		//ReloadPrototype(allowParameterSignatureAdjust)
		private static DotNetCallReloadPrototypeMethodSpecifier ReloadPrototypeMethodSpecifier
		{
			get
			{
				if (sReloadPrototypeMethodSpecifier == null)
				{
					sReloadPrototypeMethodSpecifier = new DotNetCallReloadPrototypeMethodSpecifier();
				}
				return sReloadPrototypeMethodSpecifier;
			}
		}
		private static DotNetCallReloadPrototypeMethodSpecifier sReloadPrototypeMethodSpecifier;


		private static DotNetCallLoadPrototypeFromSignatureMethodSpecifier LoadPrototypeFromSignatureMethodSpecifier
		{
			get
			{
				if (sLoadPrototypeFromSignatureMethodSpecifier == null)
				{
					sLoadPrototypeFromSignatureMethodSpecifier = new DotNetCallLoadPrototypeFromSignatureMethodSpecifier();
				}
				return sLoadPrototypeFromSignatureMethodSpecifier;
			}

		}
		private static DotNetCallLoadPrototypeFromSignatureMethodSpecifier sLoadPrototypeFromSignatureMethodSpecifier;

		private static DotNetCallCreateCodeMethodSpecifier CreateCodeMethodSpecifier
		{
			get
			{
				if (sCreateCodeMethodSpecifier == null)
				{
					sCreateCodeMethodSpecifier = new DotNetCallCreateCodeMethodSpecifier();
				}
				return sCreateCodeMethodSpecifier;
			}
		}
		private static DotNetCallCreateCodeMethodSpecifier sCreateCodeMethodSpecifier;

		private static DotNetCallEditCodeMethodSpecifier EditCodeMethodSpecifier
		{
			get
			{
				if (sEditCodeMethodSpecifier == null)
				{
					sEditCodeMethodSpecifier = new DotNetCallEditCodeMethodSpecifier();
				}
				return sEditCodeMethodSpecifier;
			}
		}
		private static DotNetCallEditCodeMethodSpecifier sEditCodeMethodSpecifier;

		//Method invokers get the accessor from the cache.  This is how all of
		//the work performed by the member specifiers is cached.  These can return
		//null if data has been cached and not been access.  The accessors are then
		//created if needed to process a cache miss.  Understanding the cache is
		//critical to understanding the performance aspects of accessors.
		public ModifyingMethodInvoker ReloadPrototypeMethodInvoker
		{
			get
			{
			// Each invoker acts on this accessor's own call and is routed through the accessor's
			// edit mechanism.
			return GetModifyingMethodInvoker(ReloadPrototypeMethodSpecifier);
			}
		}

		public ModifyingMethodInvoker LoadPrototypeFromSignatureMethodInvoker
		{
			get
			{
			return GetModifyingMethodInvoker(LoadPrototypeFromSignatureMethodSpecifier);
			}
		}

		public ModifyingMethodInvoker CreateCodeMethodInvoker
		{
			get
			{
			return GetModifyingMethodInvoker(CreateCodeMethodSpecifier);
			}
		}

		public ModifyingMethodInvoker EditCodeMethodInvoker
		{
			get
			{
			return GetModifyingMethodInvoker(EditCodeMethodSpecifier);
			}
		}

		#endregion
    }


	/// <summary>
	/// Arguments for CombinedOperationsInvoker. If every field is left at its default, Invoke does
	/// nothing and reports no change.
	/// </summary>
	public class DotNetCallCombinedInvokerParams
	{
		//DELETE PROPERTIES
		public int RemoveAllCallsAfterIndex = int.MinValue;//-1 = remove all.  Indices are zero based.  If valid "array index", then delete all after that index
		// The "callsToRemove" indexes are ZERO BASED.  Note also that the "callsToRemove" are the ORIGINAL indices in the remove calls array - do not update
		// the indexes for deleted calls.
		public List<int> CallsToRemove = new List<int>();//indices are zero based

		//ADD PROPERTIES
		public int NumCallsToAdd;//tells how many calls to add
		/// <summary>
		/// The default of -1 is passed straight to Calls.New when NumCallsToAdd is positive.
		/// Callers that add calls must therefore set this field.
		/// </summary>
		public int CallsToAddIndex = -1;//index in call array to insert call at.  Index is zero based.  Example:  User has 4 calls, with array entries 0,1,2,3 -->
		//The code sets NumCallsToAdd to 3 to get a total of 7 calls, and sets the CallsToAddIndex to 4.  The 3 calls are added to indices 4,5,6.
		//Any calls after the insertion point get updated indices.

		//Load prototypes properties
		//note that these should really be filled in BEFORE the calls are deleted/added, because the "call index" parameter on these calls is listed as the post insert/delete indexes.
		public List<DotNetLoadPrototypeFromSignatureSingleCallParams> PrototypesToLoad = new List<DotNetLoadPrototypeFromSignatureSingleCallParams>();
		//Note also that the delete / add operations are complete BEFORE the signature loading is done.  This guarantees that any user adjustment
		//done after the prototype is loaded will be correctly applied.

		//List of parameters that the user wants to preserve across loadprototypefromsignature operation - described in section below.
		public List<DotNetCallUserSpecifiedData> CallsToMapWhenLoadingPrototypes;

		// InvokeDataHasBeenSet - added so we can find out if we should return an invokedata object that needs to be freed
		public bool InvokeDataHasBeenSet
		{
			get
			{
				// The result is true only when at least one of the combined operations will run.
				// The int.MinValue default of RemoveAllCallsAfterIndex counts as unset.
				return (RemoveAllCallsAfterIndex >= -1) || (CallsToRemove.Count > 0) || (NumCallsToAdd > 0) || (PrototypesToLoad.Count > 0);
			}
		}

	}


	/// <summary>
	/// USAGE TO PRESERVE USER-SPECIFIED PARAMS, EXPRESSIONS, USE DEFAULTS, DISPOSE AND LOG SETTINGS:
	/// PREPARE THIS INFORMATION BEFORE THE SIGNATURE IS UPDATED - that is, whenever you are ready to update the signature, build the list
	/// of 'param and param setting information', and append it to the "CallsToMapWhenLoadingPrototypes" list on the InvokerParams object.
	/// Code will check if the signature for a call matches the signature specified in this object, and if so will attempt to insert the 
	/// user expressions and settings based on the parameter numbers.  If a user for some reason has entered a 0 on the outside of the
	/// call params list, it will get applied to the parameter first in the list regardless of what datatype the parameter may be, so this
	/// object must be filled in correctly before it is handed to the InvokerParams object.
	/// </summary>
	public class DotNetLoadPrototypeFromSignatureSingleCallParams
	{
		public int callIndex;
		public string signature;
		public bool allowMemberNameMatching;
		public int options;

		/// <summary>
		/// The translator argument is accepted but not stored.
		/// </summary>
		public DotNetLoadPrototypeFromSignatureSingleCallParams(int callIndex, string signature, bool allowMemberNameMatching, int options, ITranslator translator)
		{
			this.callIndex = callIndex;
			this.signature = signature;
			this.allowMemberNameMatching = allowMemberNameMatching;
			this.options = options;
		}
	}

	/// <summary>
	/// Holds user settings for one call, matched by exact signature text against the signature of
	/// the call after loading.
	/// </summary>
	public class DotNetCallUserSpecifiedData
	{
		public string CallSignature;
		public List<DotNetParameterUserSpecifiedData> ParameterData = new List<DotNetParameterUserSpecifiedData>();
	}


	public class DotNetParameterUserSpecifiedData
	{
		public string ValueExpr;
		public bool Dispose;
		public bool UseDefault;
		/// <summary>
		/// This value is only used to switch logging on, when it is Check. Any other state leaves
		/// logging untouched.
		/// </summary>
		public CheckedStates Log;//TS doesn't have a 'read' interface property to log - see TS properties LogPropertySpecifier class for more info.
	}
}
