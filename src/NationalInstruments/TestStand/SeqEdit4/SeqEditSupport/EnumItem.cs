using System;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit4.SeqEditSupport
{
    /// <summary>
    /// Represents an enumeration item in a PropertyObject
    /// </summary>
    public class EnumItem
    {
        /// <summary>
        /// The representation is fixed at construction and decides which one typed getter and
        /// setter pair may be used; all others throw.
        /// </summary>
        private PropertyRepresentations representation;
        /// <summary>
        /// Holds a boxed double, long or ulong matching the representation, or null until a setter
        /// runs.
        /// </summary>
        private object itemValue;

        /// <summary>
        /// Initializes a new instance of the EnumItem class.
        /// </summary>
        /// <param name="rep">The enumeration representation for the item.</param>
        public EnumItem(PropertyRepresentations rep)
        {
            // Names start empty rather than null, so callers can compare or display them without a
            // null check.
            Name = string.Empty;
            OriginalName = string.Empty;
            representation = rep;
        }

        /// <summary>
        /// Initializes a new instance of the EnumItem class.
        /// </summary>
        /// <param name="name">The name of the item.</param>
        /// <param name="originalName">The original name of the item.</param>
        /// <param name="rep">The enumeration representation for the item.</param>
        public EnumItem(string name, string originalName, PropertyRepresentations rep)
        {
            Name = name;
            OriginalName = originalName;
            representation = rep;
        }

        /// <summary>
        /// Gets or sets the name of the enumeration item.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the original name of the enumeration item.
        /// </summary>
        public string OriginalName { get; set; }

        /// <summary>
        /// Returns true if the enumeration item name is a duplicate.
        /// </summary>
        public bool NameIsDuplicate { get; set; }

        /// <summary>
        /// Returns true if the enumeration item name is invalid.
        /// </summary>
        public bool NameIsInvalid { get; set; }

        /// <summary>
        /// Gets or sets a string representation of the invalid value of the editing enum item
        /// </summary>
        public string InvalidValue { get; set; }
        /// <summary>
        /// Returns true if the default value of the editing enum item is invalid and has been set to the first item
        /// </summary>
        public bool InvalidValueSet { get; set; }

        #region Gets and sets for enum item value

        /// <summary>
        /// Gets the float value of the enumeration item.
        /// </summary>
        /// <returns>The float value of the enumeration item.</returns>
        public double GetFloat64()
        {
            // Reading before SetFloat64 has run unboxes null and throws NullReferenceException.
            if (representation != PropertyRepresentations.PropRep_Float64)
                throw new InvalidOperationException();

            // The unbox must match the stored type exactly; a boxed long would throw
            // InvalidCastException here even though the representation check passed.
            return (double)itemValue;
        }

        /// <summary>
        /// Sets the float value of the enumeration item.
        /// </summary>
        /// <param name="val">The value to set the enumeration item to.</param>
        public void SetFloat64(double val)
        {
            if (representation != PropertyRepresentations.PropRep_Float64)
                throw new InvalidOperationException();

            itemValue = val;
        }

        /// <summary>
        /// Gets the long value of the enumeration item.
        /// </summary>
        /// <returns>The long value of the enumeration item.</returns>
        public long GetInt64()
        {
            if (representation != PropertyRepresentations.PropRep_Int64)
                throw new InvalidOperationException();

            // Only a value stored by SetInt64 can be unboxed here, because the setter is the sole
            // writer and boxes a long.
            return (long)itemValue;
        }

        /// <summary>
        /// Sets the long value of the enumeration item.
        /// </summary>
        /// <param name="val">The value to set the enumeration item to.</param>
        public void SetInt64(long val)
        {
            if (representation != PropertyRepresentations.PropRep_Int64)
                throw new InvalidOperationException();

            itemValue = val;
        }

        /// <summary>
        /// Gets the unsigned long value of the enumeration item.
        /// </summary>
        /// <returns>The unsigned long value of the enumeration item.</returns>
        public ulong GetUInt64()
        {
            // The same rule applies to unsigned values: the representation must be UInt64 before
            // the stored object is read.
            if (representation != PropertyRepresentations.PropRep_UInt64)
                throw new InvalidOperationException();

            return (ulong)itemValue;
        }

        /// <summary>
        /// Sets the unsigned long value of the enumeration item.
        /// </summary>
        /// <param name="val">The value to set the enumeration item to.</param>
        public void SetUInt64(ulong val)
        {
            if (representation != PropertyRepresentations.PropRep_UInt64)
                throw new InvalidOperationException();

            itemValue = val;
        }

        #endregion
    }
}
