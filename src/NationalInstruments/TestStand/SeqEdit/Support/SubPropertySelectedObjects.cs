using System;
using System.Collections;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;


namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Used internally.
    /// </summary>
    public class SubPropertySelectedObjects : ISelectedObjects
    {
        private ISelectedObjects mRootSelectedObjects;
        private string mPropertyLookupString;

        /// <summary>Initializes a new instance of the SubPropertySelectedObjects class.</summary>
        /// <param name="rootSelectedObjects">The root objects.</param>
        /// <param name="propertyLookupString">
        /// PropertyObject lookup string that specifies the property of a selected property that you want to access.
        /// </param>
        public SubPropertySelectedObjects(ISelectedObjects rootSelectedObjects, string propertyLookupString)
        {
            mRootSelectedObjects = rootSelectedObjects;
            mPropertyLookupString = propertyLookupString;
        }

        /// <summary>
        /// Used internally.
        /// </summary>
        /// <returns>A copy of the selected objects.</returns>
        public ISelectedObjects GetCopy()
        {
            // The copy keeps the same lookup string over a copy of the root selection, so it
            // resolves sub-properties from a fixed set of roots.
            return new SubPropertySelectedObjects(mRootSelectedObjects.GetCopy(), mPropertyLookupString);
        }

        /// <summary>Used internally.</summary>
        /// <param name="array">The target array.</param>
        /// <param name="index">The target array index.</param>
        public void CopyTo(Array array, int index)
        {
            // Each item is resolved when it is enumerated, so the array receives the sub-property
            // objects, with null where a root is not a PropertyObject.
            foreach (object item in this)
            {
                array.SetValue(item, index++);
            }
        }

        /// <summary>Used internally.</summary>
        public int Count
        {
            // The count equals the root count because every root gives exactly one item, which may
            // be null.
            get { return mRootSelectedObjects.Count; }
        }

        /// <summary>Used internally.</summary>
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>Used internally.</summary>
        public object SyncRoot
        {
            get { return null; }
        }

        /// <summary>Used internally.</summary>
        /// <returns>The enumerator.</returns>
        public IEnumerator GetEnumerator()
        {
            return new Enumerator(mRootSelectedObjects, mPropertyLookupString);
        }

        private class Enumerator : IEnumerator
        {
            private IEnumerator mRootListEnumerator;
            private string mPropertyLookupString;

            // The enumerator is initially positioned before the first element in the list
            public Enumerator(ISelectedObjects rootSelectedObjects, string propertyLookupString)
            {
                mRootListEnumerator = rootSelectedObjects.GetEnumerator();
                mPropertyLookupString = propertyLookupString;
            }

            public object Current
            {
                // The sub-property is looked up again on each read of Current, so it reflects the
                // root's present structure.
                get
                {
                    // The current element is the n subPropertyObject
                    PropertyObject rootPropertyObject = mRootListEnumerator.Current as PropertyObject;
                    if (rootPropertyObject != null)
                    {
                        // Options 0 apply, so what happens when the lookup string is missing on a
                        // root is up to GetPropertyObject.
                        return rootPropertyObject.GetPropertyObject(mPropertyLookupString, 0);
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            public bool MoveNext()
            {
                return mRootListEnumerator.MoveNext();
            }

            public void Reset()
            {
                mRootListEnumerator.Reset();
            }
        }
    }
}
