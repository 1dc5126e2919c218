/*
 * Serves as the base for a step collection's parameter list, exposing each parameter as a cached
 * accessor and taking its counts and commonness from a ParameterCounterBase. Subclasses only build
 * the accessors. ClearCachedData passes on to the counter, to the unmapped-arguments collection
 * and to every cached accessor.
 */
using System;
using System.Collections;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public abstract class ParametersCollectionBase : ArrayAccessorBase, IPropertyCollectionAccessor
	{
		/// <summary>
		/// Holds accessors keyed by lookup string; entries are replaced on demand and never
		/// removed.
		/// </summary>
		private Hashtable mParametersTable = new Hashtable();
		private ParameterCounterBase mParameterCounter = null;
		private UnmappedArgumentsCollection mUnmappedArgumentsCollection;

		protected ParametersCollectionBase(StepCollectionBase stepCollection, string parametersLookupString,
										   ParameterCounterBase parameterCounter)
			: base(stepCollection, parametersLookupString)
		{
			mParameterCounter = parameterCounter;
			mUnmappedArgumentsCollection = new UnmappedArgumentsCollection(stepCollection);
		}

		protected StepCollectionBase StepCollection
		{
			get
			{
				return RootCollection as StepCollectionBase;
			}
		}
		
		public string GetParameterLookupString(int parameterIndex)
		{
			return ElementAccessor.GetElementLookupString(parameterIndex);
		}

		protected ParameterAccessorBase GetParameterAccessor(int parameterIndex)
		{
			string parameterLookupString = GetParameterLookupString(parameterIndex);
			ParameterAccessorBase paramAccessor = mParametersTable[parameterLookupString] as ParameterAccessorBase;
			// A cached accessor is reused only if it was built for the same index; if the lookup
			// string now maps to another index, a new accessor replaces the old one.
			if ((paramAccessor == null) || (paramAccessor.Index != parameterIndex))
			{
				paramAccessor = CreateParameterAccessor(parameterIndex);
				mParametersTable[parameterLookupString] = paramAccessor;
			}
			return paramAccessor;
		}

		protected abstract ParameterAccessorBase CreateParameterAccessor(int parameterIndex);

		/// <summary>
		/// Returns false for an index that is missing from some step or that differs from the first
		/// step's parameter in any step.
		/// </summary>
		public bool IsCommonParameter(int parameterIndex)
		{
			return mParameterCounter.AreParametersEquivalent(parameterIndex);
		}

		public virtual int CountMin
		{
			get
			{
				return mParameterCounter.CountMin;
			}
		}

		public virtual int CountMax
		{
			get
			{
				return mParameterCounter.CountMax;
			}
		}

		public virtual int Count
		{
			get
			{
				return mParameterCounter.Count;
			}
		}

		public IPropertyObjectAccessor this[int parameterIndex]
		{
			get
			{
				return GetParameterAccessor(parameterIndex);
			}
		}
		
		/// <summary>
		/// Counts, unmapped arguments and accessors are all invalidated, so the next read rebuilds
		/// them from the steps.
		/// </summary>
		public override void ClearCachedData()
		{
			base.ClearCachedData();

			mParameterCounter.ClearCachedData();
			UnmappedArgumentsCollection.ClearCachedData();

			foreach (ParameterAccessorBase accessor in mParametersTable.Values)
			{
				accessor.ClearCachedData();
			}
		}

		public virtual UnmappedArgumentsCollection UnmappedArgumentsCollection
		{
			get
			{
				return mUnmappedArgumentsCollection;
			}
		}
	}
}
