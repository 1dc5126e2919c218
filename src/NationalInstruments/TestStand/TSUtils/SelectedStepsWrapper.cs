using System;
using System.Collections;
using System.Collections.Generic;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.TSUtils
{
	/// <summary>
    /// Wraps SelectedSteps to make them a standard collection
    /// </summary>
    public class SelectedStepsWrapper : ICollection
	{
        /// <summary>
        /// Snapshot of the COM collection; null means it must be rebuilt on the next access through
        /// SelectedSteps.
        /// </summary>
        private List<Step> mCachedSelectedSteps;

        /// <summary>
        /// The COM selected steps collection to wrap
        /// </summary>
		private SelectedSteps mSelectedSteps;

        /// <summary>
        /// Creates a new wrapper around <paramref name="selectedSteps"/>
        /// </summary>
		public SelectedStepsWrapper(SelectedSteps selectedSteps)
		{
			mSelectedSteps = selectedSteps;
		}
		/// <summary>
		/// Gets the selected step with the supplied index.
		/// </summary>
		public object this[int index] 
		{
			get 
			{
                // Count itself passes this check and then fails in the list indexer with
                // ArgumentOutOfRangeException rather than this ArgumentException.
                if ( index < 0 || index > Count)
                {
                    throw new System.ArgumentException("Invalid index: must be between 0 and " + Count.ToString() );
                }
                return SelectedSteps[index];
			}
		}

        /// <summary>
        /// Thread safety is not currently supported
        /// </summary>
        public bool IsSynchronized
        {
            get { return false; }
        }


		/// <summary>
		/// Gets the number of items in the collection
		/// </summary>
		public int Count
		{
			get {return SelectedSteps.Count;}
		}

		/// <summary>
		/// Copies the collection to an array.
		/// </summary>
		public void CopyTo(Array array, int index)
		{
            // Writes Count elements starting at index; the array must have room for them or
            // SetValue throws part way through.
            foreach (Step o in SelectedSteps)
            {
                array.SetValue(o, index++);
            }
		}
        /// <summary>
        /// Synchronization is not supported, so there is no synchronization object.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return null;
            }
        }

		/// <summary>
		/// Provides an enumerator for the collection
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return SelectedSteps.GetEnumerator();
		}

        /// <summary>
        /// Call when the selection changes; otherwise Count, the indexer and enumeration keep
        /// returning the old snapshot.
        /// </summary>
        public void ClearCachedData()
        {
            mCachedSelectedSteps = null;
        }

        private void UpdateCachedData()
        {
            if (mCachedSelectedSteps == null)
            {
                // Each element is read once from the COM collection here so later reads come from
                // the managed list.
                int count = mSelectedSteps.Count;
                mCachedSelectedSteps = new List<Step>(count);

                for (int i = 0; i < count; ++i)
                {
                    mCachedSelectedSteps.Add(mSelectedSteps[i]);
                }
            }
        }

        private List<Step> SelectedSteps
        {
            get
            {
                UpdateCachedData();
                return mCachedSelectedSteps;
            }
        }
    }
}
