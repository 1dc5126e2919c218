using System;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// A UI utility class that wraps the TestStand AdditionalResult object so
    /// that it can be accessed in various UI classes.
    /// NOTE: This object directly accesses the API object model rather than
    /// using the accessors in order to optimize performance for the Session Explorer
    /// and other UI Elements.
    /// </summary>
    public abstract class BaseAdditionalResultsCollectionAccessor : CollectionAccessor<AdditionalResultAccessor, AdditionalResults, AdditionalResult>
    {
        /// <summary>
        /// The specifier decides which AdditionalResults collection the accessor walks.
        /// </summary>
        protected BaseAdditionalResultsCollectionAccessor(BaseAdditionalResultsCollectionSpecifier collectionSpecifier,
            TSUtils.ISelectedObjects rootCollection, IEditManager editManager)
            : base(collectionSpecifier, rootCollection, editManager)
        { }

        /// <summary>
        /// Null for top-level results. Nested collections can override this to return their owning
        /// result.
        /// </summary>
        public virtual AdditionalResultAccessor ParentAccessor { get { return null; } }

        public AdditionalResultAccessor this[int itemIndex]
        {
            get { return GetItemAccessor(itemIndex); }
        }

        protected abstract class BaseAdditionalResultsCollectionSpecifier :
            ICollectionSpecifier<AdditionalResultAccessor, AdditionalResults, AdditionalResult>
        {
            public abstract AdditionalResults GetCollection(object parentObject);
            public int GetCount(AdditionalResults collection) { return collection.Count; }
            public AdditionalResult GetItem(AdditionalResults collection, int itemIndex) { return collection[itemIndex]; }
            public IElementComparer<AdditionalResult> ItemComparer
            {
                get { return new AdditionalResultComparer(); }
            }
            public AdditionalResultAccessor NewItemAccessor(int itemIndex, CollectionAccessor<AdditionalResultAccessor, AdditionalResults, AdditionalResult> parentCollection)
            {
                BaseAdditionalResultsCollectionAccessor accessor = parentCollection as BaseAdditionalResultsCollectionAccessor;

                // Assumes that the parent collection is a BaseAdditionalResultsCollectionAccessor.
                return new AdditionalResultAccessor(accessor.GetPropertySource(itemIndex), accessor);
            }
        }

        private class AdditionalResultComparer : IElementComparer<AdditionalResult>
        {
            public bool AreEquivalentElements(AdditionalResult element1, AdditionalResult element2)
            {
                // Compare the most common things first...
                if (element1.IsAnyType != element2.IsAnyType)
                    return false;
                // Elements are rejected only when both the name and the logged value differ. If
                // either one matches, the check moves on to the type comparison.
                if (element1.Name != element2.Name && element1.ValueToLog != element2.ValueToLog)
                    return false;
                // The types are compared only when neither element is an any-type; the first check
                // already made IsAnyType equal on both.
                if (!element1.IsAnyType && !TSUtils.MiscUtil.PropertyObjectTypesEqual(element1.Type, element2.Type, (int)PropertyOptions.PropOption_NoOptions))
                    return false;

                return true;
            }
        }
    }
}
