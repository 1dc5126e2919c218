/*
 * Keeps unique strings in insertion order, each string being its own key, so Contains and Remove
 * by value use the key lookup and adding a duplicate throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public class StringKeyedCollection : KeyedCollection<String, String>
    {
        public StringKeyedCollection()
	    {
            
	    }

        public StringKeyedCollection(StringKeyedCollection keyedCollection)
        {
            int count = keyedCollection.Count;
            for (int i = 0; i < count; i++)
            {
                Add(keyedCollection[i]);
            }
        }
        /// <summary>
        /// A duplicate throws after the earlier values have been added.
        /// </summary>
        public void AddRange(IList<String> values)
        {
            foreach (string str in values)
            {
                this.Add(str);
            }
        }
        protected override string GetKeyForItem(string item)
        {
            return item;
        }
    }
}
