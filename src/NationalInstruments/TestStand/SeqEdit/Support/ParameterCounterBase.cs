/*
 * Counts the parameters across a step collection and finds how many of the leading ones are
 * equivalent in all steps, using three abstract hooks that a subclass supplies for one kind of
 * parameter. The counts are computed once and cached until ClearCachedData is called, and each
 * public member computes them first if needed.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public abstract class ParameterCounterBase
	{
		protected abstract int GetNumParameters(Step step);
		protected abstract object GetParameter(Step step, int parameterIndex);
		protected abstract bool AreEquivalentParameters(object param1, object param2);

		private StepCollectionBase mStepCollection;
		/// <summary>
		/// A value of -1 in mParameterCount marks the cache as empty; the min and max are read only
		/// after ComputeCounts has filled them.
		/// </summary>
		private int mParameterCountMin = -1;
		private int mParameterCountMax = -1;
		private int mParameterCount = -1;

		protected ParameterCounterBase(StepCollectionBase stepCollection)
		{
			mStepCollection = stepCollection;
		}

		public bool AreParametersEquivalent(int parameterIndex)
		{
			ComputeCounts();
			return CompareParameters(parameterIndex);
		}

		private bool CompareParameters(int parameterIndex)
		{
			// An index at or past the smallest count is missing from at least one step, so it is
			// never treated as common.
			if (parameterIndex >= mParameterCountMin)
				return false;

			bool notEqual = false;
			object refParam = null;
			foreach (Step currStep in mStepCollection)
			{
				object currParam = GetParameter(currStep, parameterIndex);
				// The first step's parameter becomes the reference, and each later step's
				// parameter is compared only with it.
				if (refParam == null) // Use the first parameter we see as the reference parameter.
				{
					refParam = currParam;
				}
				else
				{
					notEqual = !AreEquivalentParameters(refParam, currParam);
					if (notEqual)
						break;
				}
			}

			return !notEqual;
		}

		public int CountMin
		{
			get
			{
				ComputeCounts();
				return mParameterCountMin;
			}
		}

		public int CountMax
		{
			get
			{
				ComputeCounts();
				return mParameterCountMax;
			}
		}

		public int Count
		{
			get
			{
				ComputeCounts();
				return mParameterCount;
			}
		}

		public void ClearCachedData()
		{
			mParameterCount = -1;
		}

		private void ComputeCounts()
		{
			if (mParameterCount == -1)
			{
				// With a single step there is nothing to compare, so all of its parameters count
				// as common.
				if (mStepCollection.Count == 1)
				{
					int count = GetNumParameters(mStepCollection[0]);
					mParameterCount = count;
					mParameterCountMin = count;
					mParameterCountMax = count;
				}
				else
				{
					mParameterCount = 0;
					mParameterCountMin = 0;
					mParameterCountMax = 0;
					// Find the max and min number of parameters
					bool infoSet = true;
					foreach (Step currStep in mStepCollection)
					{
						int count = GetNumParameters(currStep);
						if (infoSet)
						{
							mParameterCountMax = count;
							mParameterCountMin = count;
							infoSet = false;
						}
						else if (count > mParameterCountMax)
						{
							mParameterCountMax = count;
						}
						else if (count < mParameterCountMin)
						{
							mParameterCountMin = count;
						}
					}

					// Find the number of equivalent parameters.
					for (int currIndex = 0; currIndex < mParameterCountMin; currIndex++)
					{
						// Counting stops at the first non-equivalent index: if the results for
						// each index are true, true, false, true, the count ends at 2.
						if (!CompareParameters(currIndex))
							break;

						mParameterCount = currIndex + 1;
					}
				}
			}
		}
	}
}
