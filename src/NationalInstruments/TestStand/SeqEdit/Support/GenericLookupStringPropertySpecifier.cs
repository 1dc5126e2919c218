using System;
using System.Runtime.InteropServices;

using NationalInstruments.TestStand.Interop.API;

using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This class encapsulates a generic property specifier. It is recommended that you
    /// derive your property specifiers from this class instead of reimplementing
    /// IPropertySpecifier.
    /// </summary>
    public class GenericLookupStringPropertySpecifier: PropertySpecifierBase, IPropertySpecifier
    {
        /// <summary>
        /// Null means values are returned exactly as stored, with no conversion.
        /// </summary>
        private Type mPropertyValueType;

        /// <summary>Initializes a new instance of the GenericLookupStringPropertySpecifier class.</summary>
        /// <param name="propertyObjectPartDescriptor">
        /// Specifies the property object that this instance refers to.
        /// </param>
        public GenericLookupStringPropertySpecifier(PropertyObjectPartDescriptor propertyObjectPartDescriptor, Type propertyValueType)
            : base (propertyObjectPartDescriptor) 
        {
            mPropertyValueType = propertyValueType;
        }

        /// <summary>Initializes a new instance of the GenericLookupStringPropertySpecifier class.</summary>
        /// <param name="propertyObjectPartDescriptor">
        /// Specifies the property object that this instance refers to.
        /// </param>
        /// <param name="ignoreCase">
        /// This specifies whether to ignore case when comparing values of the property.
        /// </param>
        public GenericLookupStringPropertySpecifier(PropertyObjectPartDescriptor propertyObjectPartDescriptor, Type propertyValueType, bool ignoreCase)
            : base(propertyObjectPartDescriptor, ignoreCase)
        {
            mPropertyValueType = propertyValueType;
        }

        private object ConvertToType(object propertyValue)
        {
            // Only doubles are converted, so strings, booleans and objects pass through unchanged.
            // A null propertyValue throws here whenever a target type is set.
            if ((mPropertyValueType != null) && (propertyValue.GetType() == typeof(double)))
            {
                // TestStand property objects can only store doubles.  .NET collection editors require
                // the types of the items to be enumerated as parameters to the editor.  Because
                // of this, we convert doubles to their specific enumeration types if this was
                // specified in the constructor.
                double tempValue = (double)propertyValue;
                if (mPropertyValueType.IsEnum)
                {
                    // The cast truncates toward zero, for example 2.9 becomes 2 and -1.5 becomes
                    // -1, before the number is mapped to an enum member; the number does not have
                    // to name a defined member.
                    int tempInt = (int) tempValue;
                    propertyValue = Enum.ToObject(mPropertyValueType, tempInt);
                }
                else
                {
                    // Invariant culture keeps the conversion independent of the user's locale.
                    propertyValue = Convert.ChangeType(tempValue, mPropertyValueType,
                        System.Globalization.CultureInfo.InvariantCulture);
                }
            }

            return propertyValue;
        }

        /// <summary>
        /// This class is only built with a single descriptor, so the primary descriptor is the only
        /// one it reads or writes.
        /// </summary>
        private PropertyObjectPartDescriptor PropertyObjectPartDescriptor
        {
            get { return PrimaryPropertyObjectPartDescriptor; }
        }

        private object GetValue(PropertyObject rootProperty)
		{
			// Values written back by SetValue are not converted in the other direction; conversion
			// happens only on reads.
			object propertyValue = PropertyObjectPartDescriptor.GetValue(rootProperty);
			return ConvertToType(propertyValue);
		}

		private object GetDefaultValue(PropertyObject rootProperty)
		{
		    try
		    {
		        // Returns null when the default lookup throws a COM error, and callers treat null
		        // as having no default.
		        object propertyValue = PropertyObjectPartDescriptor.GetDefaultValue(rootProperty);
		        return ConvertToType(propertyValue);
		    }
		    catch (COMException)
		    {
                // Ignore this exception because certain TS subProperties do not have default values.
		        return null;
		    }
		}

		/// <summary>
		/// Only the primary descriptor is written; extra descriptors are not involved in this
		/// class.
		/// </summary>
		private void SetValue(PropertyObject rootProperty, object newValue)
		{
            PropertyObjectPartDescriptor.SetValue(rootProperty, newValue);
		}

		/// <summary>
		/// A derived class should override this method to take action after the value of
		/// this property has changed.
		/// </summary>
		/// <param name="rootProperty">The property that had a change in value.</param>
		protected virtual void OnSetValue(PropertyObject  rootProperty)
		{
		}

        /// <summary>Derived classes should not override this method.</summary>
        /// <param name="rootProperty">The property object.</param>
        /// <returns>The value of the property.</returns>
        public virtual object GetValue(object rootProperty)
        {
            // A root that is not a PropertyObject is passed on as null to the descriptor.
            return GetValue(rootProperty as PropertyObject);
        }

	    /// <summary>Derived classes should override this method if they have a default value.</summary>
	    /// <param name="rootProperty">The property object.</param>
	    /// <returns>The default value of the property.</returns>
	    public virtual object GetDefaultValue(object rootProperty)
	    {
            return GetDefaultValue(rootProperty as PropertyObject);
	    }

        /// <summary>Derived classes should not override this method.</summary>
        /// <param name="rootProperty">The property object.</param>
        /// <returns>True if the property is editable. False if not.</returns>
        public virtual bool IsEditable(object rootProperty)
        {
            return IsPropertyEditable(rootProperty);
        }

        /// <summary>Derived classes should not override this method.</summary>
        /// <param name="rootProperty">The property object.</param>
        /// <param name="newValue">The new value to set the property to.</param>
        public virtual void SetValue(object rootProperty, object newValue)
        {
            SetValue(rootProperty as PropertyObject, newValue);
            // OnSetValue runs only after the set succeeds, since an exception from the set skips
            // it.
            OnSetValue(rootProperty as PropertyObject);
        }

        /// <summary>
        /// Derived classes should not override this method.
        /// </summary>
        /// <param name="rootProperty">The property object.</param>
        /// <returns>Returns an object that represents the state of the property.</returns>
        public virtual object GetStateForUndo(object rootProperty)
        {
            // The undo state is the converted value, so restoring it writes the converted form,
            // for example an enum member in place of the stored double.
            return GetValue(rootProperty);
        }
        
        /// <summary>
        /// Derived classes should not override this method.
        /// </summary>
        /// <param name="rootProperty">The property object.</param>
        /// <param name="stateObject">An object that represents the state of the property for undo.</param>
        public virtual void RestoreStateForUndo(object rootProperty, object stateObject)
        {
            SetValue(rootProperty, stateObject);
        }
    }
}
