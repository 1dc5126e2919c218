/*
 * Presents the unmapped argument values of all the steps' modules as one read-only list without
 * duplicates. The list is built lazily on the first read and kept until ClearCachedData or Clear
 * resets it, and each reading member calls UpdateList first. The values come from an
 * UnmappedArgumentsValuesList, which can be replaced to read another source such as constructor
 * arguments. Duplicates are judged by structure, comparing the name, the value expression and the
 * nested values in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class UnmappedArgumentsCollection : System.Collections.Generic.IList<NationalInstruments.TestStand.Interop.API.UnmappedArgumentValue>
    {
        protected StepCollectionBase mStepCollection;

        public UnmappedArgumentsCollection(StepCollectionBase stepCollection)
        {
            mStepCollection = stepCollection;
        }

        /// <summary>
        /// Only marks the cache as stale and leaves the modules' own values as they are, unlike
        /// Clear.
        /// </summary>
        public void ClearCachedData()
        {
            mInitialized = false;
            mUnmappedArguments.Clear();
        }

        private UnmappedArgumentsValuesList mUnmappedArgumentsValuesList;
        /// <summary>
        /// Created with the default source on first use; setting another instance changes where
        /// later rebuilds read from but does not discard a list that is already built.
        /// </summary>
        public UnmappedArgumentsValuesList UnmappedArgumentsValuesList
        {
            get
            {
                if (mUnmappedArgumentsValuesList == null)
                {
                    mUnmappedArgumentsValuesList = new UnmappedArgumentsValuesList();
                }
                return mUnmappedArgumentsValuesList;
            }

            set
            {
                mUnmappedArgumentsValuesList = value;
            }
        }

        /// <summary>
        /// Performs a recursive deep comparison: nested lists must have the same length and match
        /// position by position, so two values with the same name and expression but with nested
        /// children in a different order are not equivalent.
        /// </summary>
        private static bool UnmappedArgumentValuesAreEquivalent(UnmappedArgumentValue value1, UnmappedArgumentValue value2)
        {
            bool equivalent = (value1.Name == value2.Name) && 
                              (value1.ValueExpr == value2.ValueExpr) &&
                              (value1.UnmappedArgumentValues.Count == value2.UnmappedArgumentValues.Count);

            if (equivalent)
            {
                int nestedCount = value1.UnmappedArgumentValues.Count;
                for (int index = 0; index < nestedCount; index++)
                {
                    if (!UnmappedArgumentValuesAreEquivalent(value1.UnmappedArgumentValues[index], value2.UnmappedArgumentValues[index]))
                    {
                        equivalent = false;
                        break;
                    }
                }
            }
            return equivalent;
        }

        protected List<UnmappedArgumentValue> mUnmappedArguments = new List<UnmappedArgumentValue>();
        protected bool mInitialized = false;

        protected bool UnmappedArgumentValuesContains(UnmappedArgumentValue unmappedArgumentValue)
        {
            // Membership uses the structural comparison above rather than the list's own equality.
            Predicate<UnmappedArgumentValue> match = delegate(UnmappedArgumentValue uav) { return UnmappedArgumentValuesAreEquivalent(unmappedArgumentValue, uav); };

            return mUnmappedArguments.Exists(match);
        }

        protected virtual void UpdateList()
        {
            if (!mInitialized)
            {
                // The list is cleared before rebuilding, so values from an earlier build do not
                // remain.
                mUnmappedArguments.Clear();

                foreach (Step currStep in mStepCollection)
                {
                    Module module = currStep.Module;
                    UnmappedArgumentValues unmappedArgumentValues = UnmappedArgumentsValuesList.GetUnmappedArgumentValues(module);
                    foreach (UnmappedArgumentValue uav in unmappedArgumentValues)
                    {
                        // The first occurrence wins: if step A holds x=1 and step B holds x=1 and
                        // y=2, the list becomes x=1 from A and then y=2 from B.
                        if (!UnmappedArgumentValuesContains(uav))
                        {
                            mUnmappedArguments.Add(uav);
                        }
                    }
                }
                mInitialized = true;
            }
        }

        #region IList<UnmappedArgumentValue> Members

        public int IndexOf(UnmappedArgumentValue item)
        {
            UpdateList();
            // IndexOf and Contains use the list's default equality, not the structural check that
            // is used while building.
            return mUnmappedArguments.IndexOf(item);
        }

        public void Insert(int index, UnmappedArgumentValue item)
        {
            // Members that change the list throw, which agrees with IsReadOnly returning true;
            // only Clear changes data.
            throw new Exception("The method or operation is not implemented.");
        }

        public void RemoveAt(int index)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public UnmappedArgumentValue this[int index]
        {
            get
            {
                UpdateList();
                return mUnmappedArguments[index];
            }
            set
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        #endregion

        #region ICollection<UnmappedArgumentValue> Members

        public void Add(UnmappedArgumentValue item)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Clears the values on every step's module through the current source, then drops the
        /// cache so the next read sees the emptied modules.
        /// </summary>
        public virtual void Clear()
        {
            foreach (Step currStep in mStepCollection)
            {
                Module module = currStep.Module;
                UnmappedArgumentsValuesList.ClearUnmappedArgumentValues(module);
            }

            ClearCachedData();
        }

        public bool Contains(UnmappedArgumentValue item)
        {
            UpdateList();
            return mUnmappedArguments.Contains(item);
        }

        public void CopyTo(UnmappedArgumentValue[] array, int arrayIndex)
        {
            UpdateList();
            mUnmappedArguments.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get
            {
                UpdateList();
                return mUnmappedArguments.Count;
            }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(UnmappedArgumentValue item)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IEnumerable<UnmappedArgumentValue> Members

        public IEnumerator<UnmappedArgumentValue> GetEnumerator()
        {
            UpdateList();
            return mUnmappedArguments.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            UpdateList();
            return (mUnmappedArguments as IEnumerable).GetEnumerator();
        }

        #endregion
    }
}
