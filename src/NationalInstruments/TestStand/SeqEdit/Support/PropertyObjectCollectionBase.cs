using System;
using System.Collections;
using System.Collections.Generic;

using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Considered abstract. No not use or derive from directly. All property sources that can edit properties must derive from this class.
    /// </summary>
    public abstract class PropertyObjectCollectionBase : PropertySource, ICollection
    {
        /// <summary>
        /// Static and shared by all instances. Keys are newly built descriptors, so reuse depends
        /// on the descriptor's equality. Holds only specifiers with no valueType that are case
        /// sensitive.
        /// </summary>
        private static Dictionary<PropertyObjectPartDescriptor, GenericLookupStringPropertySpecifier>
            sPartDescriptorPropertySpecifierTable = new Dictionary<PropertyObjectPartDescriptor, GenericLookupStringPropertySpecifier>();
        private static Dictionary<Tuple<PropertyObjectPartDescriptor, Type, bool>, GenericLookupStringPropertySpecifier>
            sOptionPropertySpecifierTable = new Dictionary<Tuple<PropertyObjectPartDescriptor, Type, bool>, GenericLookupStringPropertySpecifier>();
        private Hashtable mArrayAccessorTable;

        /// <summary>Initializes a new instance of the PropertyObjectCollectionBase class.</summary>
        /// <param name="selectedObjects">The selected objects.</param>
        /// <param name="editManager">The edit manager.</param>
        protected PropertyObjectCollectionBase(TSUtils.ISelectedObjects selectedObjects, IEditManager editManager)
            : base(selectedObjects, editManager)
        {
            mArrayAccessorTable = new Hashtable();
        }

        /// <summary>Called when data changes.</summary>
        protected override void DoClearCachedData()
        {
            base.DoClearCachedData();

            // Array accessors are cleared together with the property accessors, since an array
            // edit can change element values.
            foreach (Object o in mArrayAccessorTable.Values)
            {
                PropertyObjectArrayAccessor pAccessor = o as PropertyObjectArrayAccessor;
                if (pAccessor != null)
                {
                    pAccessor.ClearCachedData();
                }
            }
        }

        /// <summary>Gets a property specifier for the specified property object.</summary>
        /// <param name="propertyObjectLookupString">The PropertyObject lookup string.</param>
        /// <returns>The property specifier.</returns>
        public static IPropertySpecifier GetPropertySpecifier(string propertyObjectLookupString)
        {
            // Default overloads compare values case-sensitively and do no type conversion.
            return GetPropertySpecifier(propertyObjectLookupString, PropertyObjectElements.Value, null, false /* case sensitive */);
        }

        /// <summary>Gets a property specifier for the specified property object and part of the property object.</summary>
        /// <param name="propertyObjectLookupString">The PropertyObject lookup string.</param>
        /// <param name="propertyObjectPart">
        /// The kind of information to access: value data, name, type, etc.
        /// </param>
        /// <returns>The property specifier.</returns>
        public static IPropertySpecifier GetPropertySpecifier(string propertyObjectLookupString, PropertyObjectElements propertyObjectPart)
        {
            return GetPropertySpecifier(propertyObjectLookupString, propertyObjectPart, null, false /* case sensitive */);
        }

        /// <summary>Gets a property specifier for the specified property object.</summary>
        /// <param name="propertyObjectLookupString">The PropertyObject lookup string.</param>
        /// <param name="propertyObjectPart">
        /// The kind of information to access: value data, name, type, etc.
        /// </param>
        /// <param name="valueType">Convert the data to this type.</param>
        /// <returns>The property specifier.</returns>
        public static IPropertySpecifier GetPropertySpecifier(string propertyObjectLookupString, PropertyObjectElements propertyObjectPart, Type valueType)
        {
            return GetPropertySpecifier(propertyObjectLookupString, propertyObjectPart, valueType, false /* case sensitive */);
        }

        /// <summary>Gets a property specifier for the specified property object.</summary>
        /// <param name="propertyObjectLookupString">The PropertyObject lookup string.</param>
        /// <param name="propertyObjectPart">
        /// The kind of information to access: value data, name, type, etc.
        /// </param>
        /// <param name="ignoreCase">True to ignore case when comparing values of the property.</param>
        /// <returns>The property specifier.</returns>
        public static IPropertySpecifier GetPropertySpecifier(string propertyObjectLookupString, PropertyObjectElements propertyObjectPart, bool ignoreCase)
        {
            return GetPropertySpecifier(propertyObjectLookupString, propertyObjectPart, null, ignoreCase);
        }

        private static IPropertySpecifier GetPropertySpecifier(string propertyObjectLookupString, PropertyObjectElements propertyObjectPart, Type valueType, bool ignoreCase)
        {
            PropertyObjectPartDescriptor partDescriptor = new PropertyObjectPartDescriptor(propertyObjectLookupString, propertyObjectPart);
            GenericLookupStringPropertySpecifier propertySpecifier;

            // Specifiers with a valueType or ignoreCase are cached separately, keyed by those options too.
            if (valueType != null || ignoreCase)
            {
                Tuple<PropertyObjectPartDescriptor, Type, bool> optionKey = Tuple.Create(partDescriptor, valueType, ignoreCase);
                if (!sOptionPropertySpecifierTable.TryGetValue(optionKey, out propertySpecifier))
                {
                    propertySpecifier = new GenericLookupStringPropertySpecifier(partDescriptor, valueType, ignoreCase);
                    sOptionPropertySpecifierTable.Add(optionKey, propertySpecifier);
                }
                return propertySpecifier;
            }

            if (!sPartDescriptorPropertySpecifierTable.TryGetValue(partDescriptor, out propertySpecifier))
            {
                // Create a GenericLookupStringPropertySpecifier from the lookup string,
                // and cache the access helper so we only create them once.
                propertySpecifier = new GenericLookupStringPropertySpecifier(partDescriptor, valueType, ignoreCase);
                sPartDescriptorPropertySpecifierTable.Add(partDescriptor, propertySpecifier);
            }

            return propertySpecifier;
        }

        /// <summary>
        /// Returns an IPropertyValueAccessor object that can be used to read or change information about a subproperty
        /// of the selected objects.
        /// </summary>
        /// <param name="propertyObjectLookupString">The PropertyObject lookup string.</param>
        /// <returns>The property value accessor.</returns>
        public IPropertyValueAccessor GetPropertyAccessor(string propertyObjectLookupString)
        {
            return GetPropertyAccessor(GetPropertySpecifier(propertyObjectLookupString));
        }

        /// <summary>
        /// Returns an IPropertyValueAccessor object that can be used to read or change information about a part of a subproperty
        /// of the selected objects.
        /// </summary>
        /// <param name="propertyObjectLookupString">The PropertyObject lookup string</param>
        /// <param name="propertyObjectPart">
        /// The kind of information to access: value data, name, type, etc.
        /// </param>
        /// <returns>The property value accessor.</returns>
        public IPropertyValueAccessor GetPropertyAccessor(string propertyObjectLookupString, PropertyObjectElements propertyObjectPart)
        {
            return GetPropertyAccessor(GetPropertySpecifier(propertyObjectLookupString, propertyObjectPart));
        }

        /// <summary>
        /// Returns an IPropertyObjectArrayAccessor object that can be used to manipulate arrays of objects stored
        /// in the selected objects.
        /// </summary>
        /// <param name="propertyObjectLookupString">The array PropertyObject lookup string.</param>
        /// <returns>The property object array accessor.</returns>
        public PropertyObjectArrayAccessor GetPropertyObjectArrayAccessor(string propertyObjectLookupString)
        {
            return GetPropertyObjectArrayAccessor(propertyObjectLookupString, new GenericElementComparer());
        }

        /// <summary>
        /// Returns an IPropertyObjectArrayAccessor object that can be used to manipulate arrays of objects stored
        /// in the selected objects.
        /// </summary>
        /// <param name="propertyObjectLookupString">The array PropertyObject lookup string.</param>
        /// <param name="elementComparer">
        /// Object that is used to compare elements in the specified array of all selected property objects.
        /// </param>
        /// <returns>The property object array accessor.</returns>
        public PropertyObjectArrayAccessor GetPropertyObjectArrayAccessor(string propertyObjectLookupString, IElementComparer elementComparer)
        {
            PropertyObjectArrayAccessor propertyObjectArrayAccessor = mArrayAccessorTable[propertyObjectLookupString] as PropertyObjectArrayAccessor;

            if (propertyObjectArrayAccessor == null)
            {
                // The first comparer given for a lookup string is kept; a later call with a
                // different comparer gets the cached accessor.
                propertyObjectArrayAccessor = new PropertyObjectArrayAccessor(this, propertyObjectLookupString, elementComparer);
                mArrayAccessorTable.Add(propertyObjectLookupString, propertyObjectArrayAccessor);
            }

            return propertyObjectArrayAccessor;
        }

        /// <summary>
        /// Used internally.
        /// </summary>
        /// <param name="propertyObjectLookupString">The array PropertyObject lookup string.</param>
        /// <returns>The property object array accessor.</returns>
        internal PropertyObjectArrayAccessor GetIOConfigurationArrayAccessor(string propertyObjectLookupString)
        {
            PropertyObjectArrayAccessor propertyObjectArrayAccessor = 
                mArrayAccessorTable[propertyObjectLookupString] as PropertyObjectArrayAccessor;

            // Another accessor already cached under this lookup string is returned as is, even if
            // it is not an IO configuration collection.
            if (propertyObjectArrayAccessor != null)
            {
                return propertyObjectArrayAccessor;
            }

            propertyObjectArrayAccessor = new IOConfigurationUI.IOConfigurationsCollection(this, propertyObjectLookupString);
            mArrayAccessorTable.Add(propertyObjectLookupString, propertyObjectArrayAccessor);
            return propertyObjectArrayAccessor;
        }

        // ICollection
        /// <summary>Used internally.</summary>
        public bool IsSynchronized
        {
            get { return SelectedObjects.IsSynchronized; }
        }

        /// <summary>Used internally.</summary>
        public int Count
        {
            get { return SelectedObjects.Count; }
        }

        /// <summary>Used internally.</summary>
        /// <param name="array">Target array.</param>
        /// <param name="index">Index of the target array.</param>
        public void CopyTo(Array array, int index)
        {
            SelectedObjects.CopyTo(array, index);
        }

        /// <summary>Used internally.</summary>
        public object SyncRoot
        {
            get { return SelectedObjects.SyncRoot; }
        }

        // IEnumerable
        /// <summary>Used internally.</summary>
        /// <returns>The enumerator.</returns>
        public IEnumerator GetEnumerator()
        {
            return SelectedObjects.GetEnumerator();
        }
    }
}
