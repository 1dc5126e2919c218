using System;
using System.Windows.Forms;


namespace DragonNet.Utils
{
    /// <summary>
    /// Misc is a collection of useful functions. 
    /// </summary>
    internal abstract class Misc
    {
        /// <summary>
        /// Performs a binary search to determine if the given item exists in the list. 
        /// </summary>
        /// <param name="item">Item to look for. </param>
        /// <param name="list">List to do binary search in. List must already be sorted. </param>
        /// <param name="index">Will receive the index into the list where the provided item is (or if not found, where 
        /// it could be inserted). If this parameter returns false, use the bitwise complement of index to insert the
        /// item into the list at the correct index. </param>
        /// <returns>True if the item was found. If false is returned, use the bitwise complement of the index parameter
        /// to insert the item into the list. </returns>
        internal static bool IndexOfItem(int item, ISearchable<int> list, out int index)
        {
            // BinarySearch returns the bitwise complement of the insertion point when the item is
            // absent, so a negative result means not found.
            index = list.BinarySearch(item);
            if (index < 0)
            {
                // Turns the negative result back into the insertion point; for example -3 becomes
                // 2, and inserting there keeps the list sorted.
                index = ~index;
                return false;
            }
            return true;
        }
    }
}
