using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Provides access to the elements of an array property.
    /// </summary>
    public class ArrayElementAccessor
    {
        private string mArrayLookupString;

        /// <summary>
        /// Initializes a new instance of the ArrayElementAccessor class.
        /// </summary>
        /// <param name="arrayLookupString">Specifies a property that stores an array.</param>
        public ArrayElementAccessor(string arrayLookupString)
        {
            mArrayLookupString = arrayLookupString;
        }

        /// <summary>Specifies a property that stores an array.</summary>
        protected string ArrayLookupString
        {
            get { return mArrayLookupString; }
        }

        /// <summary>Returns the property of the specified array element.</summary>
        /// <param name="elementIndex">The index of the array element.</param>
        /// <returns>The PropertyObject lookup string.</returns>
        public virtual string GetElementLookupString(int elementIndex)
        {
            // For example, "Locals.Arr" with index 2 gives "Locals.Arr[2]".
            return mArrayLookupString + "[" + MiscUtil.IntToString(elementIndex, false) + "]";
        }

        /// <summary>
        /// Returns the array element object with the specified index from the given property.
        /// </summary>
        /// <param name="rootObject">The property.</param>
        /// <param name="elementIndex">The index of the array element to get.</param>
        /// <returns>The array element.</returns>
        public virtual object GetElement(PropertyObject rootObject, int elementIndex)
        {
            PropertyObject arrayAccessor = rootObject.GetPropertyObject(mArrayLookupString, 0);
            // The element is fetched by flat offset, so an offset outside the array fails inside
            // GetPropertyObjectByOffset.
            return arrayAccessor.GetPropertyObjectByOffset(elementIndex, 0);
        }
    }
}
