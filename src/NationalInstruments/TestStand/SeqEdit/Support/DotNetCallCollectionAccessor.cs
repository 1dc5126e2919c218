using System;
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Accessor over the .NET calls of the selected steps. Each edit it offers is a modifying
	/// method invoker obtained from the step collection, so every change runs through the edit
	/// manager that the collection was built with.
	/// </summary>
	public class DotNetCallCollectionAccessor : CollectionAccessor<DotNetCallAccessor, DotNetCalls, DotNetCall>
	{
		//This is the specifier that's used to create the accessor.
		private static DotNetCallCollectionSpecifier sDotNetCallCollectionSpecifier = new DotNetCallCollectionSpecifier();

		//Any static objects that are needed by member specifiers are stored in the outer class.
		//This is because specifiers are singletons so storing a reference to a static object means
		//only one instance of root specifiers will contain the accessor.  This way, each instance of the
		//accessor has it's own copy of the data.  The important thing to remember is that these objects
		//are shared by all of the member accessors that are used by this collection accessor.
		private static NewDotNetCallMethodSpecifier sNewSpecifier;
		/// <summary>
		/// These specifiers are created lazily on first use. Once created they are shared by every
		/// instance of this accessor, so they must hold no per-step state.
		/// </summary>
		private static DeleteDotNetCallMethodSpecifier sDeleteSpecifier;
		private static DeleteAllCallsAfterIndexMethodSpecifier sDeleteAllCallsAfterIndexSpecifier;
		private static ReloadAllCallsMethodSpecifier sReloadAllCallsSpecifier;
		private static ClearDotNetCallsMethodSpecifier sClearSpecifier;
		private static CombinedMethodSpecifier sCombinedSpecifier;
		private static UpdateNumCallsMethodSpecifier sUpdateNumCallsSpecifier;

		//StepCollection
		private StepCollectionBase mStepCollection;
		/// <summary>
		/// Exposes the step collection so that call accessors can build their parameter collections
		/// against the same selection and edit manager.
		/// </summary>
		public StepCollectionBase StepCollection 
		{
			get
			{
				return mStepCollection;
			}
		}


		/// <summary>
		/// Prepares the collection accessor for usage.  After this constructor
		/// is used, the accessor can be used.
		/// </summary>
		/// <param name="stepCollection">
		/// This is the StepCollectionBase created by BeginPropertyOperation().  It is used
		/// to get the selected objects and edit manager for creating this accessor's collection
		/// of member accessors
		/// </param>
		public DotNetCallCollectionAccessor(StepCollectionBase stepCollection)
			:base(sDotNetCallCollectionSpecifier, stepCollection.SelectedObjects, stepCollection.EditManager)
		{
			mStepCollection = stepCollection;
		}

		/// <summary>
		/// This indexer is specific to this accessor and allows you to get
		/// a DotNetCallAccessor.
		/// </summary>
		/// <param name="itemIndex">
		/// This is the index of the item accessor that you want to retrieve.
		/// </param>
		public DotNetCallAccessor this[int itemIndex]
		{
			// Only indices from 0 to Count - 1 are accepted. Anything outside that range throws
			// before the base class is asked for an item accessor.
			get
			{
				//Check for valid range
				if ((itemIndex < 0) || (itemIndex >= this.Count))
				{
					//Don't translate message in IndexOfs
					throw new ArgumentOutOfRangeException("itemIndex");
				}

				//Return the accessors
				return GetItemAccessor(itemIndex);
			}
		}

		#region Method specifiers

		private static NewDotNetCallMethodSpecifier NewSpecifier
		{
			get
			{
				if(sNewSpecifier == null)
				{
					sNewSpecifier = new NewDotNetCallMethodSpecifier();
				}
				return sNewSpecifier;
			}
		}

		private static DeleteDotNetCallMethodSpecifier DeleteSpecifier
		{
			get
			{
				if(sDeleteSpecifier == null)
				{
					sDeleteSpecifier = new DeleteDotNetCallMethodSpecifier();
				}
				return sDeleteSpecifier;
			}
		}

		private static DeleteAllCallsAfterIndexMethodSpecifier DeleteAllCallsAfterIndexSpecifier
		{
			get
			{
				if(sDeleteAllCallsAfterIndexSpecifier == null)
				{
					sDeleteAllCallsAfterIndexSpecifier = new DeleteAllCallsAfterIndexMethodSpecifier();
				}
				return sDeleteAllCallsAfterIndexSpecifier;
			}
		}

		private static ReloadAllCallsMethodSpecifier ReloadAllCallsSpecifier
		{
			get
			{
				if(sReloadAllCallsSpecifier == null)
				{
					sReloadAllCallsSpecifier = new ReloadAllCallsMethodSpecifier();
				}
				return sReloadAllCallsSpecifier;
			}
		}

		private static ClearDotNetCallsMethodSpecifier ClearSpecifier
		{
			get
			{
				if(sClearSpecifier == null)
				{
					sClearSpecifier = new ClearDotNetCallsMethodSpecifier();
				}
				return sClearSpecifier;
			}
		}
		
		private static CombinedMethodSpecifier CombinedSpecifier
		{
			get
			{
				if(sCombinedSpecifier == null)
				{
					sCombinedSpecifier = new CombinedMethodSpecifier();
				}
				return sCombinedSpecifier;
			}
		}

		private static UpdateNumCallsMethodSpecifier UpdateNumCallsSpecifier
		{
			get
			{
				if (sUpdateNumCallsSpecifier == null)
				{
					sUpdateNumCallsSpecifier = new UpdateNumCallsMethodSpecifier();
				}
				return sUpdateNumCallsSpecifier;
			}
		}

		#endregion


		#region Method invokers

		/// <summary>
		/// A fresh invoker is requested on every get, but it always comes from the single shared
		/// specifier. The first argument is the index at which the new call is inserted.
		/// </summary>
		public ModifyingMethodInvoker NewInvoker
		{
			get
			{
			return mStepCollection.GetModifyingMethodInvoker(NewSpecifier);
			}
		}

		/// <summary>
		/// The first argument is the zero-based index of the call to delete.
		/// </summary>
		public ModifyingMethodInvoker DeleteInvoker
		{
			get
			{
				return mStepCollection.GetModifyingMethodInvoker(DeleteSpecifier);
			}
		}

		/// <summary>
		/// The first argument is the last index to keep. Passing -1 deletes every call, as
		/// UpdateNumCalls does for a target of 0.
		/// </summary>
		public ModifyingMethodInvoker DeleteAllCallsAfterIndexInvoker
		{
			get
			{
				return mStepCollection.GetModifyingMethodInvoker(DeleteAllCallsAfterIndexSpecifier);
			}
		}

		/// <summary>
		/// The invoke reports a change only when at least one call's prototype actually reloaded.
		/// </summary>
		public ModifyingMethodInvoker ReloadAllCallsInvoker
		{
			get
			{
				return mStepCollection.GetModifyingMethodInvoker(ReloadAllCallsSpecifier);
			}
		}

		public ModifyingMethodInvoker ClearInvoker
		{
			get
			{
				return mStepCollection.GetModifyingMethodInvoker((ClearSpecifier));
			}
		}

		/// <summary>
		/// The single argument must be a DotNetCallCombinedInvokerParams. Its deletes, inserts and
		/// prototype loads are applied in that order as one change.
		/// </summary>
		public ModifyingMethodInvoker CombinedOperationsInvoker
		{
			get
			{
				return mStepCollection.GetModifyingMethodInvoker((CombinedSpecifier));
			}
		}

		/// <summary>
		/// The first argument is the desired total number of calls. Calls are trimmed from the end
		/// or appended at the end until the count matches.
		/// </summary>
		public ModifyingMethodInvoker UpdateNumCallsInvoker
		{
			get
			{
				return mStepCollection.GetModifyingMethodInvoker((UpdateNumCallsSpecifier));
			}
		}

		#endregion




				//The following classes are member specifiers that are used by the collection accessor.

		#region Collection accessor class

		/// <summary>
		/// This specifier provides the mapping between an accessor instance
		/// and the set of accessors it provides access to. There are two major concepts
		/// supported here: transformation and comparison.
		/// 
		/// The transformation capability allows the collection accessor to accept a parent
		/// object that is transformed into a different object to be used as the parent for
		/// the collection.  For example, given a test step as the parent, you can transform
		/// that into the parent object's sub-sequence to get the collection of locals.
		/// 
		/// The comparison is used to to allow the tree grid control to preserve sorting, and
		/// selection across changes to the underlying objects.
		/// 
		/// GetCount() and GetItem() are the primary methods required to implement the accessor.
		/// GetItem() is critical because it's the method that determines the order in which the 
		/// objects are displayed, and therefore, it's critical to TestStand functionality.
		/// GetCount() is necessary for the obvious reason of determining how many accessors
		/// need to be created.
		/// </summary>
		private class DotNetCallCollectionSpecifier : ICollectionSpecifier<DotNetCallAccessor, DotNetCalls, DotNetCall>
		{
			/// <summary>
			/// This is the method provides the transformation services that allows the collection accessor to
			/// own the COM object that the member property/method specifiers rely on.
			/// </summary>
			/// <param name="parentObject">
			/// This is one of the items from the CollectionAccessor.SelectedObjects
			/// </param>
			/// <returns>
			/// The collection object(s) that will be displayed by the collection accessors.  For 
			/// Example, this implementation translates a step to the calls of its .NET module,
			/// which contains the calls that will be accessed by this collection specifier.
			/// </returns>
			public DotNetCalls GetCollection(object parentObject)
			{
				// The parent is expected to be a Step whose module is a DotNetModule. Any other
				// parent makes GetModule return null, and reading Calls then throws.
				return GetModule(parentObject).Calls;
			}

			/// <summary>
			/// This collection accessor has no sub collections, so this method
			/// simply returns the call count.
			/// </summary>
			/// <param name="collection">
			/// The item returned by the GetCollection()
			/// </param>
			/// <returns>
			/// The use of the generic <typeparamref name="CollectionType"/>, enables
			/// the accessor to directly access the operations provided by that interface
			/// that was specified with the generic declaration.
			/// </returns>
			public int GetCount(DotNetCalls collection)
			{
				return collection.Count;
			}

			/// <summary>
			/// This is one of the two primary method in a collection accessor.  This simply
			/// returns the requested COM object.  The order in which the accessors are created
			/// determines the order in which the collection accessor will display the item.
			/// </summary>
			/// <param name="collection">
			/// The item returned by the GetCollection()
			/// </param>
			/// <param name="itemIndex">
			/// The index of the item to retrieve.
			/// </param>
			/// <returns>
			/// The use of the generic <typeparamref name="CollectionType"/>, enables
			/// the accessor to directly access the operations provided by that interface
			/// that was specified with the generic declaration.
			/// </returns>
			public DotNetCall GetItem(DotNetCalls collection, int itemIndex)
			{
				//Accessing the operators directly saves having to track down a different
				//specifier to get this
				return collection[itemIndex];
			}

			/// <summary>
			/// This method is used to enable the seqedit tree grid support for maintaining
			/// sort ordering and selection across different changes.  If less than optimal
			/// comparison is used, the ordering will be maintained, but the selection might
			/// be different than the user has selected.
			/// </summary>
			/// <returns>
			/// The concrete instance of the <see cref="IElementComparer&lt;DotNetCall&gt;"/> provided
			/// that can compare the internal COM object associated with the accessor.
			/// </returns>
			public IElementComparer<DotNetCall> ItemComparer
			{
				get
				{
					// A new comparer is returned on each get. The comparer holds no state, so
					// separate instances behave identically.
					return new DotNetCallComparer();
				}
			}

			private DotNetModule GetModule(object parentObject)
			{
				return (parentObject as Step).Module as DotNetModule;
			}

			/// <summary>
			/// This method is used to create a new item accessior.
			/// </summary>
			/// <param name="itemIndex">
			/// The index of the item for which we are creating an accessor.
			/// </param>
			/// <param name="parentCollection">
			/// The parent of the collection, this could be null, and also this
			/// might provide either the concrete instance of an interface as the
			/// generic parameter of the base member specifiers for retrieving sub
			/// member accessors.  For example, the member specifier for accessing
			/// the properties of .NET calls has the .NET call accessor as it's
			/// generic argument in the <see cref="CollectionAccessor&lt;ItemType, CollectionType, ElementType&gt;"/>
			/// base member specifier.
			/// </param>
			/// <returns>
			/// The item accessor that was just created.  The item accessor is
			/// cached by the accessor which provides performance and validation advantages.
			/// </returns>
			public DotNetCallAccessor NewItemAccessor(int itemIndex, CollectionAccessor<DotNetCallAccessor, DotNetCalls, DotNetCall> parentCollection)
			{
				//This item does require a custom accessor because it retrieves additional
				//data from the collection specifier, so we have to give it a reference to
				//the collection accessor.
				return new DotNetCallAccessor(parentCollection.GetPropertySource(itemIndex), parentCollection as DotNetCallCollectionAccessor, itemIndex);
			}
		}

		/// <summary>
		/// Every pair of calls is reported as equivalent. Selection is therefore carried across
		/// changes by position, not by the identity of the call.
		/// </summary>
		private class DotNetCallComparer : IElementComparer<DotNetCall>
		{
			#region IElementComparer Members

			/// <summary>
			/// Always true, even for two different calls.
			/// </summary>
			public bool AreEquivalentElements(DotNetCall element1, DotNetCall element2)
			{
				return true;
			}

			#endregion
		}

		#endregion

		#region NewDotNetCall Member specifier

		/// <summary>
		/// The arguments are read as one boxed int, which is the insert index. The method always
		/// reports a change.
		/// </summary>
		private class NewDotNetCallMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
		{
			public bool Invoke(int index, PropertyObject rootProperty, ref 
				object invokeData, params object[] arguments)
			{
				(GetStep(rootProperty).Module 
					as DotNetModule).Calls.New((int)arguments[0]);
				return true;
			}
		}


		#endregion

		#region DeleteDotNetCall support

		/// <summary>
		/// The arguments are read as one boxed int, which is the zero-based index to delete. The
		/// method always reports a change.
		/// </summary>
		private class DeleteDotNetCallMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
		{
			public bool Invoke(int index, PropertyObject rootProperty, ref object invokeData, params object[] arguments)
			{
				(GetStep(rootProperty).Module 
					as DotNetModule).Calls.Delete((int)arguments[0]);
				return true;
			}
		}
		#endregion

		#region DeleteAllCallsAfterIndex support

		/// <summary>
		/// The arguments are read as one boxed int, which is the last index to keep. The method
		/// always reports a change.
		/// </summary>
		private class DeleteAllCallsAfterIndexMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
		{
			public bool Invoke(int index, PropertyObject rootProperty, ref object invokeData, params object[] arguments)
			{
				(GetStep(rootProperty).Module 
					as DotNetModule).Calls.DeleteAllAfterIndex((int)arguments[0]);
				return true;
			}
		}
		#endregion

		#region ReloadAllCallsSupport

		/// <summary>
		/// Reloads every call's prototype, with 1 passed as the argument to ReloadPrototype. Unlike
		/// the other specifiers, it returns false when no call changed.
		/// </summary>
		private class ReloadAllCallsMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
		{
			public bool Invoke(int index, PropertyObject rootProperty, ref object invokeData, params object[] arguments)
			{
				DotNetModule dotNetModule = GetStep(rootProperty).Module as DotNetModule;

				//Make the property change.
				bool somethingChanged = false;
				// Calls.Count is read on every pass. Each call is reloaded in place, so the set of
				// calls being visited stays the same.
				for (int i=0;i<dotNetModule.Calls.Count;i++)
				{
					if (dotNetModule.Calls[i].ReloadPrototype(1))
						somethingChanged = true;
				}
				//Return that it happened.
				return somethingChanged;
			}
		}
		#endregion

		#region ClearDotNetCalls support

		/// <summary>
		/// Removes every call. The method reports a change even when the list was already empty.
		/// </summary>
		private class ClearDotNetCallsMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
		{
			public bool Invoke(int index, PropertyObject rootProperty, ref object invokeData, params object[] arguments)
			{
				(GetStep(rootProperty).Module 
					as DotNetModule).Calls.Clear();
				return true;
			}
		}
		#endregion

		#region Combined support

		private class CombinedMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
		{
			/// <summary>
			/// Order matters here. Bulk delete runs first, then individual deletes, then inserts,
			/// and finally prototype loads. Prototype callIndex values therefore refer to positions
			/// after all inserts and deletes.
			/// </summary>
			public bool Invoke(int index, PropertyObject rootPropertyObject, ref object invokeData, params object[] arguments)
			{
				DotNetModule dotNetModule = GetStep(rootPropertyObject).Module as DotNetModule;
				// The arguments are cast with as, so a wrong argument type leaves @params null and
				// the first field read throws.
				DotNetCallCombinedInvokerParams @params = arguments[0] as DotNetCallCombinedInvokerParams;
				bool somethingChanged = false;

				//DeleteCalls
				if ((@params.RemoveAllCallsAfterIndex >= -1)
					&& (@params.RemoveAllCallsAfterIndex < dotNetModule.Calls.Count - 1))
				{
					dotNetModule.Calls.DeleteAllAfterIndex(@params.RemoveAllCallsAfterIndex);
					somethingChanged = true;
				}
				// CallsToRemove holds the original indices. Note that it is run after any bulk
				// delete that may have shortened the list.
				if (@params.CallsToRemove.Count > 0)
				{
					// The indices are sorted in descending order and this is done in place, so the
					// caller's list is reordered. Deleting from the highest index down keeps the
					// remaining lower indices valid. For example, {1,3} deletes 3 first and then
					// 1.
					@params.CallsToRemove.Sort();
					@params.CallsToRemove.Reverse();
					foreach (int callIndexToRemove in @params.CallsToRemove)
					{
						dotNetModule.Calls.Delete(callIndexToRemove);
						somethingChanged = true;
					}
				}

				//AddCalls
				for (int i = 0; i < @params.NumCallsToAdd; i++)
				{
					// All new calls go in at the same index, each landing in front of the one
					// added before it. With 4 calls, CallsToAddIndex 4 and NumCallsToAdd 3, the
					// new calls end up at indices 4, 5 and 6.
					dotNetModule.Calls.New(@params.CallsToAddIndex);
					somethingChanged = true;
				}

				//LoadCallsFromPrototype
				List<DotNetCallUserSpecifiedData> callsToMapWhenLoadingPrototypes = null;
				if (@params.CallsToMapWhenLoadingPrototypes != null)
				{
					// The user data is copied into a local list so that entries can be removed as
					// they are used without altering the caller's list. Each entry is consumed by
					// at most one call.
					callsToMapWhenLoadingPrototypes = new List<DotNetCallUserSpecifiedData>(@params.CallsToMapWhenLoadingPrototypes);
				}
				// Every entry counts as a change, whether loading its signature succeeded or
				// failed.
				foreach(DotNetLoadPrototypeFromSignatureSingleCallParams paramsForSingleCall in @params.PrototypesToLoad)
				{
					//If the signature does not match the expected format, an error will be thrown. Try-catch is here to
					//inform the user when there is an error in the left hand column signature
					bool success = true;
					try
					{
						// A signature that cannot be parsed either comes back as false or throws a
						// COMException. Both outcomes lead to the incomplete-signature fallback
						// below.
						success = dotNetModule.Calls[paramsForSingleCall.callIndex].LoadPrototypeFromSignature(paramsForSingleCall.signature, paramsForSingleCall.allowMemberNameMatching, paramsForSingleCall.options);

						// Retain the same user specified param values and state that existed before the signature was updated.  Note
						// that this will internally also update named param bindings
						if (callsToMapWhenLoadingPrototypes != null)
						{
							for (int callInfoIndex=0;callInfoIndex<callsToMapWhenLoadingPrototypes.Count;callInfoIndex++)
							{
								DotNetCallUserSpecifiedData callData = callsToMapWhenLoadingPrototypes[callInfoIndex];
								// User data is applied only when the stored signature equals the
								// signature the call has after loading. The first matching entry
								// is the one used.
								if (callData.CallSignature == dotNetModule.Calls[paramsForSingleCall.callIndex].Signature)
								{
									// Values are copied by position, so there must be no more
									// entries in ParameterData than the call has parameters. Named
									// bindings are not carried over, only the order.
									for (int callParamIndex = 0; callParamIndex < callData.ParameterData.Count; callParamIndex++)
									{
										// In case the user changed the signature AND expressions in the call, get the new parameter
										// and preserve the param data the user assigned to it.
										// during loadprototypefromsignature, TS attempts to retain user parameter expr settings.  In particular, if you
										// flip two params, TS will flip the param expressions as well.  Our code waits until the end of an edit
										// to do the param flipping, AND EXPRESSIONS MUST BE RESET AFTER THE FLIP HAPPENS.
										// Note that the resetting of expressions will preserve the expressions in the correct ORDER, but
										// it will not preserve any parameters the code has in terms of NAMED bindings.  So if the user
										// moves named parameters or inserts new parameters before the named parameters, bindings may be
										// lost.
											dotNetModule.Calls[paramsForSingleCall.callIndex].Parameters[callParamIndex].ValueExpr = callData.ParameterData[callParamIndex].ValueExpr;
											// The flip that TestStand made during loading is
											// overwritten here. That is why this step has to run
											// after LoadPrototypeFromSignature and not before it.
											dotNetModule.Calls[paramsForSingleCall.callIndex].Parameters[callParamIndex].UseDefaultValue = callData.ParameterData[callParamIndex].UseDefault;
											dotNetModule.Calls[paramsForSingleCall.callIndex].Parameters[callParamIndex].DisposeObject = callData.ParameterData[callParamIndex].Dispose;

											// We will need to use a property specifier to set the log checkbox.
											if (callData.ParameterData[callParamIndex].Log == CheckedStates.Check)
											{
												// The log state is only ever set to true here. A
												// stored state other than Check leaves the
												// parameter's log setting as the load left it.
												LogPropertySpecifier logPropertySpecifier = new LogPropertySpecifier();
												logPropertySpecifier.SetValue(dotNetModule.Calls[paramsForSingleCall.callIndex].Parameters[callParamIndex], true);
											}

									}
									//Removing this callInfo with the assumption that the signature unchanged is unlikely.
									callsToMapWhenLoadingPrototypes.Remove(callData);
									// The entry has been used up, so the search stops. The removal
									// is also safe during iteration only because of this break.
									break;
								}
							}
						}
					}
					catch (System.Runtime.InteropServices.COMException)
					{
						// A failed load leaves any partially applied parameter data as it was. The
						// raw signature is then stored as incomplete.
						success = false;
					}
					if (!success)
					{
						//The signature was not valid. Load the invalid signature.
						dotNetModule.Calls[paramsForSingleCall.callIndex].SetIncompleteSignature(paramsForSingleCall.signature);
					}
					somethingChanged = true;
				}
				
				return somethingChanged;
			}
		}
		#endregion

		#region UpdateNumCalls support

		private class UpdateNumCallsMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
		{
			/// <summary>
			/// The arguments are read as one boxed int, which is the target number of calls. A
			/// negative target reaches DeleteAllAfterIndex with an index below -1.
			/// </summary>
			public bool Invoke(int index, PropertyObject rootPropertyObject, ref object invokeData, params object[] arguments)
			{
				DotNetModule dotNetModule = GetStep(rootPropertyObject).Module as DotNetModule;
				int numCalls = (int)arguments[0];
				bool somethingChanged = false;
				// For 5 calls with a target of 2, DeleteAllAfterIndex(1) keeps calls 0 and 1. A
				// target of 0 passes -1, which removes all calls.
				if (numCalls < dotNetModule.Calls.Count)
				{
					//Delete any calls following the last call that should be in place
					dotNetModule.Calls.DeleteAllAfterIndex(numCalls - 1);
					somethingChanged = true;
				}

				// Each new call is appended at the current end. When the list was just trimmed,
				// this loop does not run.
				while (numCalls > dotNetModule.Calls.Count)
				{
					//Add a new call to the end
					dotNetModule.Calls.New(dotNetModule.Calls.Count);
					somethingChanged = true;
				}
				return somethingChanged;

			}
		}
		#endregion
	}
}
