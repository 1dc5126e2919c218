/*
 * Exposes properties of a multi-object selection to an editor, including elements of arrays and
 * items of collections held by every selected object. PropertyObjectAccessor forwards each request
 * to a PropertySource and runs its own cache reset when that source clears. ArrayAccessorBase and
 * CollectionAccessor turn the root selection plus one or more element indices into PropertySource
 * objects whose selected objects enumerate the matching element in every root, caching one source
 * per single index. Element counts (smallest, largest, and the length of the leading run on which
 * all roots agree) are computed lazily on first read and kept until ClearCachedData resets them.
 * GenericElementComparer supplies a type-based equivalence test for that agreement check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Wraps a property source and forwards all source members to it; subclasses add their own
    /// cached state by overriding DoClearCachedData, which runs whenever the wrapped source reports
    /// that its cache was cleared.
    /// </summary>
    public class PropertyObjectAccessor : IPropertyObjectAccessor
    {
        public PropertyObjectAccessor(IPropertySource propertySource)
        {
            // The argument must be a PropertySource instance: with any other IPropertySource the
            // as cast yields null and the subscription on the next line throws.
            mPropertySource = propertySource as PropertySource;
            // Subscribing means a clear raised by the source, even one started elsewhere, still
            // reaches DoClearCachedData here.
            mPropertySource.ClearedCachedData += new EventHandler(PropertySource_ClearedCachedData);
        }

        private void PropertySource_ClearedCachedData(object sender, System.EventArgs e)
        {
            DoClearCachedData();
        }

        #region IPropertySource Members

        public IEditManager EditManager
        {
            get { return mPropertySource.EditManager; }
        }

        public ISelectedObjects SelectedObjects
        {
            get { return mPropertySource.SelectedObjects; }
        }

        public IPropertyValueAccessor GetPropertyAccessor(IPropertySpecifier propertySpecifier)
        {
            return mPropertySource.GetPropertyAccessor(propertySpecifier);
        }

        public ModifyingMethodInvoker GetModifyingMethodInvoker(IModifyingMethodSpecifier methodSpecifier)
        {
            return mPropertySource.GetModifyingMethodInvoker(methodSpecifier);
        }

        public ModifyingMethodInvoker<TSelectedObject> GetModifyingMethodInvoker<TSelectedObject>(IModifyingMethodSpecifier<TSelectedObject> methodSpecifier)
        {
            return mPropertySource.GetModifyingMethodInvoker(methodSpecifier);
        }

        public NonModifyingMethodInvoker GetNonModifyingMethodInvoker(INonModifyingMethodSpecifier methodSpecifier)
        {
            return mPropertySource.GetNonModifyingMethodInvoker(methodSpecifier);
        }

        public IPropertyObjectAccessor GetPropertyObjectAccessor(string propertyLookupString)
        {
            return mPropertySource.GetPropertyObjectAccessor(propertyLookupString);
        }

        /// <summary>
        /// Clears the wrapped source first, then this accessor's own data, so an override of
        /// DoClearCachedData runs after the source has been reset.
        /// </summary>
        public void ClearCachedData()
        {
            if (this.mPropertySource != null)
                mPropertySource.ClearCachedData();
           
            DoClearCachedData();
        }

        /// <summary>
        /// Hook for derived accessors; the base does nothing. It is called both from
        /// ClearCachedData and from the source's ClearedCachedData event.
        /// </summary>
        protected virtual void DoClearCachedData()
        {
           
        }
        #endregion
        /// <summary>
        /// Holds the result of the cast in the constructor; every forwarding member reads through
        /// it.
        /// </summary>
        PropertySource mPropertySource;
    }

    /// <summary>
    /// Base for accessors of an array property reached from each root object by a lookup string;
    /// hands out PropertySource objects whose selection is the elements at given indices across all
    /// roots.
    /// </summary>
    public abstract class ArrayAccessorBase
    {
        protected ArrayAccessorBase(PropertyObjectCollectionBase rootCollection, string arrayLookupString)
        {
            mRootCollection = rootCollection;
            mArrayLookupString = arrayLookupString;
            // A virtual call from the constructor: an override runs before the derived class's
            // constructor body, so it may use only its argument and state set by field
            // initializers.
            mArrayElementAccessor = this.CreateArrayElementAccessor(arrayLookupString);
        }

        protected virtual ArrayElementAccessor CreateArrayElementAccessor(string arrayLookupString)
        {
            return new ArrayElementAccessor(arrayLookupString);
        }

        public PropertyObjectCollectionBase RootCollection
        {
            get { return mRootCollection; }
        }

        protected ArrayElementAccessor ElementAccessor
        {
            get { return mArrayElementAccessor; }
        }

        protected string ArrayLookupString
        {
            get { return mArrayLookupString; }
        }

        /// <summary>
        /// Resets each cached single-index source; entries stay in the dictionary, so sources
        /// already handed out keep being reused after the reset.
        /// </summary>
        public virtual void ClearCachedData()
        {
            foreach (ArrayElementPropertySource propertySource in mPropertySourceIndexDictionary.Values)
            {
                propertySource.ClearCachedData();
            }
        }

        /// <summary>
        /// Returns the one source for an index, creating it on first request; repeated calls with
        /// the same index yield the same object, so anything subscribed to or cached on it
        /// persists.
        /// </summary>
        protected PropertySource GetPropertySource(int index)
        {
            ArrayElementPropertySource propertySource;
            if (! mPropertySourceIndexDictionary.TryGetValue(index, out propertySource))
            {
                propertySource = new ArrayElementPropertySource(this, new SingleSelectedIndex(index));
                mPropertySourceIndexDictionary[index]  = propertySource;
            }
            return propertySource;
        }

        /// <summary>
        /// A single index is routed to the cached per-index source. Any other count, including
        /// zero, builds a fresh uncached source; its ClearedCachedData event is wired to this
        /// accessor, so clearing a multi-index source also clears every cached single-index source.
        /// </summary>
        public PropertySource GetPropertySource(ISelectedIndices selectedIndices)
        {
            PropertySource propertySource;
            
            if (selectedIndices.Count == 1)
            {
                // The single index is read by advancing an enumerator once; the entry must be a
                // boxed int or the cast throws.
                IEnumerator enumerator = selectedIndices.GetEnumerator();
                enumerator.MoveNext();
                int index = (int) enumerator.Current;
                propertySource = GetPropertySource(index);
            }
            else
            {
                propertySource = new ArrayElementPropertySource(this, selectedIndices);
                propertySource.ClearedCachedData += new EventHandler(ArrayElementsPropertySource_ClearedCachedData);
            }
            return propertySource;
        }

        private void ArrayElementsPropertySource_ClearedCachedData(object sender, System.EventArgs e)
        {
            ClearCachedData();
        }

        /// <summary>
        /// A PropertySource whose selected objects are the chosen array elements of every root and
        /// whose edit manager is the root collection's, so edits to elements go through the same
        /// manager as edits to the roots.
        /// </summary>
        class ArrayElementPropertySource : PropertySource
        {
            public ArrayElementPropertySource(ArrayAccessorBase arrayAccessor,ISelectedIndices selectedIndices)
                : base(new ArrayElementsSelectedObjects(arrayAccessor.RootCollection.SelectedObjects,  arrayAccessor.ElementAccessor, selectedIndices),
                      arrayAccessor.RootCollection.EditManager)
            {

            }
        }

        /// <summary>
        /// Presents the cross product of root objects and selected indices as a flat selection,
        /// root-major: roots A and B with indices 0 and 2 enumerate A[0], A[2], B[0], B[2].
        /// </summary>
        class ArrayElementsSelectedObjects : ISelectedObjects 
        {
            public ArrayElementsSelectedObjects(ISelectedObjects rootObjects, ArrayElementAccessor objectAccessor, ISelectedIndices selectedIndices)
            {
                mRootObjects = rootObjects;
                mArrayElementAccessor = objectAccessor;
                mSelectedIndices = selectedIndices;
            }

            #region ISelectedObjects Members
            /// <summary>
            /// Copies the root and index selections through their own GetCopy and shares the
            /// element accessor between original and copy.
            /// </summary>
            public ISelectedObjects GetCopy()
            {
                return new ArrayElementsSelectedObjects(
                    mRootObjects.GetCopy(), 
                    mArrayElementAccessor,
                    mSelectedIndices.GetCopy() );
            }

            #endregion

            #region ICollection Members

            public bool IsSynchronized
            {
                get { return false; }
            }

            /// <summary>
            /// One entry per root per index; with 3 roots and 2 indices this is 6, and it is 0 if
            /// either side is empty.
            /// </summary>
            public int Count
            {
                get { return mRootObjects.Count * mSelectedIndices.Count ; }
            }

            /// <summary>
            /// Walks the enumerator and writes each element into consecutive slots starting at
            /// index; the array must have room for Count entries from there.
            /// </summary>
            public void CopyTo(System.Array array, int index)
            {
                foreach (object o in this)
                {
                    array.SetValue(o, index++);
                }
            }

            public object SyncRoot
            {
                get { return this; }
            }

            #endregion

            #region IEnumerable Members

            public IEnumerator GetEnumerator()
            {
                return new Enumerator(mRootObjects, mArrayElementAccessor, mSelectedIndices);
            }

            #endregion

            /// <summary>
            /// A nested loop expressed as an enumerator: the outer position is the root enumerator
            /// and the inner is the index enumerator, which is rewound for each new root.
            /// </summary>
            private class Enumerator : IEnumerator
            {
                public Enumerator(ISelectedObjects rootObjects, ArrayElementAccessor arrayAccessor, ISelectedIndices selectedIndices)
                {
                    mArrayAccessor = arrayAccessor;
                    mRootListEnumerator = rootObjects.GetEnumerator();
                    mIndexEnumerator = selectedIndices.GetEnumerator();
                    mReset = true;
                }

                #region IEnumerator Members

                public void Reset()
                {
                    mRootListEnumerator.Reset();
                    mIndexEnumerator.Reset();
                    mReset = true;
                }

                public object Current
                {
                    get
                    {
                        // A null root or index gives null instead of an element.
                        if (mRootListEnumerator.Current == null || mIndexEnumerator.Current == null)
                        {
                            return null;
                        }
                        // A root that is not a PropertyObject is passed to GetElement as null.
                        PropertyObject o = mRootListEnumerator.Current as PropertyObject;
                        int index = (int) mIndexEnumerator.Current; 
                        return mArrayAccessor.GetElement(o, index);
                    }
                }

                /// <summary>
                /// The first call after construction or Reset must advance both enumerators to
                /// reach the first pair, and yields false if either list is empty. Later calls
                /// advance the index; when indices run out the root advances and the index restarts
                /// at its first entry. With roots A, B and indices 0, 2: (A,0), (A,2), then the
                /// root moves to B and the index rewinds to 0, giving (B,0), (B,2), then false.
                /// </summary>
                public bool MoveNext()
                {
                    if (mReset)
                    {
                        mReset = false;
                        return mRootListEnumerator.MoveNext() && mIndexEnumerator.MoveNext();
                    }

                    bool next = mIndexEnumerator.MoveNext();
                    if (! next)
                    {
                        next = mRootListEnumerator.MoveNext();
                        if (next)
                        {
                            mIndexEnumerator.Reset();
                            mIndexEnumerator.MoveNext();
                        }
                    }
                    return next;
                }

                #endregion

                private ArrayElementAccessor mArrayAccessor;
                private IEnumerator mRootListEnumerator;
                private IEnumerator mIndexEnumerator;
                /// <summary>
                /// True until the first MoveNext after construction or Reset, selecting the branch
                /// that primes both enumerators.
                /// </summary>
                private bool mReset;
            }
            private ISelectedObjects mRootObjects;
            private ArrayElementAccessor mArrayElementAccessor;
            private ISelectedIndices mSelectedIndices;
        }

        /// <summary>
        /// A one-element index list used for the cached per-index sources; the boxed int it holds
        /// is what GetPropertySource(ISelectedIndices) and the enumerator cast back.
        /// </summary>
        private class SingleSelectedIndex : ArrayList, ISelectedIndices
        {
            public SingleSelectedIndex(int index)
                : base(1)
            {
                Add(index);
            }
            /// <summary>
            /// Returns the same instance instead of a new one, so copies of a single-index
            /// selection share this list.
            /// </summary>
            public ISelectedIndices GetCopy()
            {
                return this;
            }

        }

        private PropertyObjectCollectionBase mRootCollection;
        private string mArrayLookupString;
        private ArrayElementAccessor mArrayElementAccessor;

        /// <summary>
        /// Cache of per-index sources; the shown code adds entries but never removes them.
        /// </summary>
        Dictionary<int, ArrayElementPropertySource> mPropertySourceIndexDictionary = new Dictionary<int, ArrayElementPropertySource>();
    }

    /// <summary>
    /// Accessor for a collection property that the specifier extracts from each root object;
    /// reports counts across the selection and hands out one cached item accessor and one cached
    /// item property source per index.
    /// </summary>
    public class CollectionAccessor<TItemAccessor, TCollection, TItem> : IPropertyCollectionAccessor<TItemAccessor>
        where TItemAccessor: PropertyObjectAccessor
    {
        protected CollectionAccessor(ICollectionSpecifier<TItemAccessor, TCollection, TItem> collectionSpecifier, ISelectedObjects rootCollection, IEditManager editManager)
        {
            mCollectionSpecifier = collectionSpecifier;
            mRootCollection = rootCollection;
            mEditManager = editManager;
        }

        /// <summary>
        /// Resolves the collection on a root object and then the item at index, both through the
        /// specifier.
        /// </summary>
        private TItem GetItem(object rootObject, int index)
        {
            TCollection collection = mCollectionSpecifier.GetCollection(rootObject);
            return mCollectionSpecifier.GetItem(collection, index);
        }

        private int GetCollectionCount(object rootObject)
        {
            TCollection collection = mCollectionSpecifier.GetCollection(rootObject);
            return mCollectionSpecifier.GetCount(collection);
        }

        /// <summary>
        /// A null comparer treats any two items as equivalent, so without a comparer the common
        /// count becomes the smallest count.
        /// </summary>
        private bool AreItemsEquivalent(TItem item1, TItem item2)
        {
            IElementComparer<TItem> itemComparer = mCollectionSpecifier.ItemComparer;
            return itemComparer == null || itemComparer.AreEquivalentElements(item1, item2);
        }

        /// <summary>
        /// Setting mCount back to -1 makes the next Count, CountMin or CountMax read recompute all
        /// three; cached item accessors are cleared but kept.
        /// </summary>
        public virtual void ClearCachedData()
        {
            mCount = -1;
            foreach (TItemAccessor itemAccessor in mItemAccessorTable.Values)
            {
                itemAccessor.ClearCachedData();
            }
        }

        #region IObjectCollectionAccessor Members

        public int CountMin
        {
            get
            {
                ComputeCounts();
                return mCountMin;
            }
        }

        public int CountMax
        {
            get
            {
                ComputeCounts();
                return mCountMax;
            }
        }

        public int Count
        {
            get
            {
                ComputeCounts();
                return mCount;
            }
        }

        /// <summary>
        /// Compute various information about the collections we control.
        /// </summary>
        private void ComputeCounts()
        {
            // mCount of -1 marks stale data; any other value, including the 0 left for an empty
            // selection, is reused until ClearCachedData.
            if (mCount == -1)
            {
                mCount = 0;
                mCountMin = 0;
                mCountMax = 0;
                // An empty root selection leaves all three counts at 0.
                if (mRootCollection.Count > 0)
                {
                    bool first = true;
                    // Finds the smallest and largest collection size across roots; the first root
                    // seeds both. Sizes 4, 2, 6 give min 2 and max 6.
                    foreach (object o in mRootCollection)
                    {
                        int count = GetCollectionCount(o);
                        if (first)
                        {
                            mCountMin = count;
                            mCountMax = count;
                            first = false;
                        }
                        else if (count > mCountMax)
                        {
                            mCountMax = count;
                        }
                        else if (count < mCountMin)
                        {
                            mCountMin = count;
                        }
                    }

                    if (mRootCollection.Count == 1)
                    {
                        // no comparison required for a single selection.
                        mCount = mCountMin;
                    }
                    else
                    {
                        // Count becomes the length of the leading run of indices whose items agree
                        // across all roots, bounded by the smallest size: sizes 3 and 5 with items
                        // equal at 0 and 1 but not at 2 give Count 2 while CountMin stays 3.
                        for (int i = 0; i < mCountMin; i++)
                        {
                            if (! AreItemsEquivalent(i))
                            {
                                break;
                            }
                            mCount = i + 1;
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Compares the item at index in each root against a reference item: while the reference is
        /// null, the next root's item takes its place. An index at or past mCountMin is reported as
        /// not equivalent, since some root lacks it.
        /// </summary>
        private bool AreItemsEquivalent(int index)
        {
            if (index >= mCountMin)
            {
                return false;
            }
            bool different = false;
            // Without a comparer every index counts as equivalent and no item is fetched.
            if (mCollectionSpecifier.ItemComparer != null )
            {
                TItem item = default(TItem);
                foreach (object o in mRootCollection)
                {
                    TItem newValue = GetItem(o, index);
                    if (item == null)
                    {
                        item = newValue;
                    }
                    else if (!AreItemsEquivalent(item, newValue))
                    {
                        different = true;
                        break;
                    }
                }
            }
            return ! different;
        }

        /// <summary>
        /// One accessor per index, created by the specifier on first request with this accessor
        /// passed in, then reused on later calls.
        /// </summary>
        public TItemAccessor GetItemAccessor(int itemIndex)
        {
            TItemAccessor itemAccessor;
            if (!mItemAccessorTable.TryGetValue(itemIndex, out itemAccessor))
            {
                itemAccessor = mCollectionSpecifier.NewItemAccessor(itemIndex, this);
                mItemAccessorTable[itemIndex] = itemAccessor;
            }
            return itemAccessor;
        }

        public IPropertyObjectAccessor this[int itemIndex]
        {
            get { return GetItemAccessor(itemIndex); }
        }


        /// <summary>
        /// One property source per index, built over the whole root selection and the shared edit
        /// manager, then reused for later calls.
        /// </summary>
        public PropertySource GetPropertySource(int itemIndex) 
        {
            CollectionItemPropertySource propertySource;
            if (! mItemPropertySourceTable.TryGetValue(itemIndex, out propertySource))
            {
                propertySource = new CollectionItemPropertySource(mRootCollection, mCollectionSpecifier, itemIndex, mEditManager);
                mItemPropertySourceTable[itemIndex] = propertySource;
            }
            return propertySource;
        }

        class CollectionItemPropertySource : PropertySource 
        {
            public CollectionItemPropertySource(ISelectedObjects selectedObjects, 
                ICollectionSpecifier<TItemAccessor, TCollection, TItem> collectionSpecifier, int itemIndex,
                IEditManager editManager) 
                : base (new CollectionItemsSelectedObjects(selectedObjects, collectionSpecifier, itemIndex), editManager)
            {

            }          
        }
        /// <summary>
        /// Presents, for a fixed item index, the item at that index in each root's collection, one
        /// entry per root in root order.
        /// </summary>
        class CollectionItemsSelectedObjects : ISelectedObjects
        {
            public CollectionItemsSelectedObjects(ISelectedObjects rootObjects, 
                    ICollectionSpecifier<TItemAccessor, TCollection, TItem> collectionSpecifier,
                    int itemIndex)
            {
                mCollectionSpecifier = collectionSpecifier;
                mRootObjects = rootObjects;
                mItemIndex = itemIndex;
            }

            #region ISelectedObjects Members
            public ISelectedObjects GetCopy()
            {
                return new CollectionItemsSelectedObjects(mRootObjects.GetCopy(), 
                    mCollectionSpecifier, mItemIndex);
            }

            #endregion

            #region ICollection Members

            public bool IsSynchronized
            {
                get { return false; }
            }

            public int Count
            {
                get { return mRootObjects.Count; }
            }

            public void CopyTo(System.Array array, int index)
            {
                foreach (object o in this)
                {
                    array.SetValue(o, index++);
                }
            }

            public object SyncRoot
            {
                get { return this; }
            }

            #endregion

            #region IEnumerable Members

            public IEnumerator GetEnumerator()
            {
                return new Enumerator(mRootObjects, mCollectionSpecifier, mItemIndex );
            }

            #endregion
            
            class Enumerator : IEnumerator
            {
                public Enumerator(ISelectedObjects rootObjects, ICollectionSpecifier<TItemAccessor, TCollection, TItem> collectionSpecifier,
                   int itemIndex)
                {
                    mCollectionSpecifier = collectionSpecifier;
                    mRootListEnumerator = rootObjects.GetEnumerator();
                    mItemIndex = itemIndex;
                    mReset = true;
                }

                #region IEnumerator Members

                public void Reset()
                {
                    mRootListEnumerator.Reset();
                    mReset = true;
                }

                /// <summary>
                /// A null root gives null; a root that is not a PropertyObject reaches
                /// GetCollection as null.
                /// </summary>
                public object Current
                {
                    get
                    {
                        if (mRootListEnumerator.Current == null )
                        {
                            return null;
                        }
                        PropertyObject rootObject = mRootListEnumerator.Current as PropertyObject;
                        int index = mItemIndex;
                        TCollection collection =  mCollectionSpecifier.GetCollection(rootObject);
                        return mCollectionSpecifier.GetItem( collection, index); 
                    }
                }

                /// <summary>
                /// Each call advances the root enumerator once; the index is fixed, so there is no
                /// inner loop. The first call after Reset only clears the flag before advancing.
                /// </summary>
                public bool MoveNext()
                {
                    if (mReset)
                    {
                        mReset = false;
                        return mRootListEnumerator.MoveNext();
                    }

                    bool next = false;
                    if (! next)
                    {
                        next = mRootListEnumerator.MoveNext();
                    }
                    return next;
                }

                #endregion

                private ICollectionSpecifier<TItemAccessor, TCollection, TItem> mCollectionSpecifier;
                private IEnumerator mRootListEnumerator;
                private int mItemIndex;
                private bool mReset;
            }
            private ISelectedObjects mRootObjects;
            private ICollectionSpecifier<TItemAccessor, TCollection, TItem> mCollectionSpecifier;
            private int mItemIndex;
        }

        #endregion
        ISelectedObjects mRootCollection;
        ICollectionSpecifier<TItemAccessor, TCollection, TItem> mCollectionSpecifier;
        IEditManager mEditManager;

        int mCountMin;
        int mCountMax;

        /// <summary>
        /// -1 means the counts are stale; ComputeCounts fills them on the next read.
        /// </summary>
        int mCount = -1;

        /// <summary>
        /// Cache of item accessors by index; entries are created on demand and only cleared, never
        /// removed, by ClearCachedData.
        /// </summary>
        Dictionary<int, TItemAccessor> mItemAccessorTable = new Dictionary<int, TItemAccessor>();

        /// <summary>
        /// Cache of item property sources by index, filled by GetPropertySource(int).
        /// </summary>
        Dictionary <int, CollectionItemPropertySource> mItemPropertySourceTable = new Dictionary<int, CollectionItemPropertySource>();
    }
    /// <summary>
    /// Array accessor for a PropertyObject array found on each root at the lookup string, comparing
    /// element values with the supplied comparer to find how many leading elements the roots share.
    /// </summary>
    public class PropertyObjectArrayAccessor : ArrayAccessorBase, IPropertyCollectionAccessor
    {
        public PropertyObjectArrayAccessor(PropertyObjectCollectionBase rootCollection, 
                               string lookupString, 
                               IElementComparer elementComparer)
                                   : base(rootCollection, lookupString)
        {
            mElementComparer = elementComparer;
            // Starts stale so the first count read computes.
            mCount = -1;
        }


        private void ComputeCounts()
        {
            if (mCount == -1)
            {
                mCount = 0;
                mCountMin = 0;
                mCountMax = 0;
                if (this.RootCollection.Count > 0)
                {
                    bool first = true;
                    foreach (object o in this.RootCollection)
                    {
                        // Each root must be a PropertyObject, or the cast throws; the array is
                        // resolved afresh on every computation rather than held.
                        PropertyObject po = ((PropertyObject)o).GetPropertyObject(ArrayLookupString, 0);
                        int count = po.GetNumElements();
                        if (first)
                        {
                            mCountMin = count;
                            mCountMax = count;
                            first = false;
                        }
                        else if (count > mCountMax)
                        {
                            mCountMax = count;
                        }
                        else if (count < mCountMin)
                        {
                            mCountMin = count;
                        }
                    }

                    // Unlike the collection accessor there is no one-root shortcut, but with one
                    // root ElementsAreEqual finds nothing to compare and returns true, so Count
                    // still equals that root's size.
                    for (int i = 0; i < mCountMin; i++)
                    {
                        if (!ElementsAreEqual(i))
                        {
                            break;
                        }
                        mCount = i + 1;
                    }

                }
            }
        }

        /// <summary>
        /// Fetches the element value at index from each root's array and compares each against the
        /// first non-null value; a null comparer makes every index equal.
        /// </summary>
        private bool ElementsAreEqual(int index)
        {
            if ( index >= mCountMin)
            {
                return false;
            }
            bool different = false;
            if (mElementComparer != null)
            {
                Object value = null;
                foreach (object o in this.RootCollection)
                {
                    PropertyObject po = ((PropertyObject)o).GetPropertyObject(ArrayLookupString, 0);
                    object newValue = po.GetValVariantByOffset(index, 0);
                    if (value == null)
                    {
                        value = newValue;
                    }
                    else if (!AreEquivalentElements(value, newValue))
                    {
                        different = true;
                        break;
                    }
                }
            }
            return !different;
        }

        private bool AreEquivalentElements(object element1, object element2)
        {
            return mElementComparer.AreEquivalentElements(element1, element2);
        }

        /// <summary>
        /// The base resets the per-index property sources; resetting mCount afterwards forces the
        /// next count read to recompute.
        /// </summary>
        public override void ClearCachedData()
        {
            base.ClearCachedData();
            mCount = -1;
        }

        #region IObjectArrayAccessor Members

        public int CountMin
        {
            get
            {
                ComputeCounts();
                return mCountMin;
            }
        }

        public int CountMax
        {
            get
            {
                ComputeCounts();
                return mCountMax;
            }
        }

        public int Count
        {
            get
            {
                ComputeCounts();
                return mCount;
            }
        }

        /// <summary>
        /// Hashtable returns null for a missing key, so the first read of an index builds an
        /// accessor over the base's cached per-index source and stores it; later reads return the
        /// stored one.
        /// </summary>
        public virtual IPropertyObjectAccessor this[int index]
        {
            get
            {
                if (mObjectAccessorTable[index] == null )
                {
                    mObjectAccessorTable[index] = new PropertyObjectAccessor(GetPropertySource(index));
                }
                return mObjectAccessorTable[index] as IPropertyObjectAccessor;
            }
        }


        #endregion

        /// <summary>
        /// Exposes the live accessor table itself, so entries a caller adds or removes change what
        /// the indexer returns.
        /// </summary>
        public Hashtable ObjectAccessorTable
        {
            get { return mObjectAccessorTable; }
        }
        
        private IElementComparer mElementComparer;
        private int mCountMin;
        private int mCountMax;
        private int mCount;
        private Hashtable mObjectAccessorTable = new Hashtable();
    }

    /// <summary>
    /// Treats two PropertyObject elements as equivalent when their value type and array flag match.
    /// </summary>
    public class GenericElementComparer : IElementComparer
    {

        #region IElementComparer Members

        public bool AreEquivalentElements(object element1, object element2)
        {
            // Both arguments must be PropertyObject instances: the as casts yield null otherwise
            // and the GetType calls below then throw.
            PropertyObject po1 = element1 as PropertyObject;
            PropertyObject po2 = element2 as PropertyObject;
            bool isObject1;
            bool isArray1;
            string elementTypeAsString1;
            PropertyValueTypes type1 = po1.GetType(string.Empty, 0, out isObject1, out isArray1, out elementTypeAsString1);

            bool isObject2;
            bool isArray2;
            string elementTypeAsString2;
            PropertyValueTypes type2 = po2.GetType(string.Empty, 0, out isObject2, out isArray2, out elementTypeAsString2);

            // Only the value type and array status are compared; values, the object flag and
            // element type names are not.
            return type1 == type2 && isArray1 == isArray2;

        }

        #endregion
    }
}
