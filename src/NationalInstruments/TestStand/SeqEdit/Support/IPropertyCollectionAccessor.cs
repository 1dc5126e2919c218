namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Provides access to a homogeneous collection of programmatically accessible
    /// properties.
    /// </summary>
    public interface IPropertyCollectionAccessor
    {
        /// <summary>
        /// Returns the number of items in the collection.
        /// </summary>
        int Count
        {
            // The value is never negative and is also the upper bound for valid indexes used with
            // the indexer.
            get;
        }

        /// <summary>
        /// This type of collection has a fixed size. The value returned by this property is the same as the Count property.
        /// </summary>
        int CountMin
        {
            // Fixed-size collections return Count here, so CountMin equals CountMax.
            get;
        }

        /// <summary>
        /// This type of collection has a fixed size. The value returned by this property is the same as the Count property.
        /// </summary>
        int CountMax
        {
            get;
        }

        /// <summary>
        /// Returns an item accessor for the specified item.
        /// </summary>
        IPropertyObjectAccessor this[int itemIndex]
        {
            // Valid indexes run from 0 to Count - 1; for a Count of 3 that means 0, 1 and 2.
            get;
        }
    }

    /// <summary>
    /// Same as the standard collection accessor interface except adds the type
    /// information to the accessor.
    /// </summary>
    public interface IPropertyCollectionAccessor<TAccessor> : IPropertyCollectionAccessor where TAccessor : PropertyObjectAccessor
    {
        /// <summary>
        /// Returns the specified item accessor with the proper type qualification.
        /// </summary>
        TAccessor GetItemAccessor(int itemIndex);
    }
}
