using System;
using System.Collections;

using NationalInstruments.TestStand.Interop.API;

using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This class encapsulates a property specifier. It is recommended that you
    /// derive from this class instead of implementing IPropertySpecifier.
    /// </summary>
    public class PropertySpecifierBase
    {
        /// <summary>
        /// Compared in AreValuesEqual; the flag is inverted there because the comparer takes a
        /// case-sensitive flag.
        /// </summary>
        private bool mIgnoreCase = false;
        /// <summary>
        /// Holds PropertyObjectPartDescriptor items in order; index 0 is the primary descriptor and
        /// the value lists built and read by Get/SetPropertyObjectValues follow this same order.
        /// </summary>
        private ArrayList mPropertyObjectPartDescriptors = new ArrayList();

        /// <summary>Initializes a new instance of the PropertySpecifierBase class.</summary>
        /// <param name="primaryLookupString">
        /// Property object lookup string that specifies the property this instance refers to.
        /// </param>
        /// <param name="extraPropertyLookupStrings">
        /// Optional property object lookup strings that specify other properties that should also
        /// be checked to decide whether to enable editing and also should also be changed when the value changes.
        /// </param>
        protected PropertySpecifierBase(string primaryLookupString, params string[] extraPropertyLookupStrings)
        {
            // Passing a null primary lookup string leaves the descriptor list empty, so
            // PrimaryPropertyObjectPartDescriptor returns null.
            Initialize(primaryLookupString, false, extraPropertyLookupStrings);
        }

        /// <summary>Initializes a new instance of the PropertySpecifierBase class.</summary>
        /// <param name="primaryLookupString">
        /// Property object lookup string that specifies the property this instance refers to.
        /// </param>
        /// <param name="ignoreCase">
        /// This specifies whether to ignore case when comparing values of the property.
        /// </param>
        /// <param name="extraPropertyLookupStrings">
        /// Optional property object lookup strings that specify other properties that should also
        /// be checked to decide whether to enable editing and also should also be changed when the value changes.
        /// </param>
        protected PropertySpecifierBase(string primaryLookupString, bool ignoreCase, params string[] extraPropertyLookupStrings)
        {
            Initialize(primaryLookupString, ignoreCase, extraPropertyLookupStrings);
        }

        /// <summary>Initializes a new instance of the PropertySpecifierBase class.</summary>
        /// <param name="propertyObjectPartDescriptor">
        /// Specifies the property object that this instance refers to.
        /// </param>
        protected PropertySpecifierBase(PropertyObjectPartDescriptor propertyObjectPartDescriptor)
            : this(propertyObjectPartDescriptor, false)
        {
        }

        /// <summary>Initializes a new instance of the PropertySpecifierBase class.</summary>
        /// <param name="propertyObjectPartDescriptor">
        /// Specifies the property object that this instance refers to.
        /// </param>
        /// <param name="ignoreCase">
        /// This specifies whether to ignore case when comparing values of the property.
        /// </param>
        protected PropertySpecifierBase(PropertyObjectPartDescriptor propertyObjectPartDescriptor, bool ignoreCase)
        {
            // Only one descriptor is added here, so this instance has no extra properties.
            mPropertyObjectPartDescriptors.Add(propertyObjectPartDescriptor);

            mIgnoreCase = ignoreCase;
        }

        private void Initialize(string primaryLookupString, bool ignoreCase, params string[] extraPropertyLookupStrings)
        {
            mIgnoreCase = ignoreCase;

            // Extra lookup strings are ignored when the primary is null, which keeps the primary
            // at index 0 whenever the list is non-empty.
            if (primaryLookupString != null)
            {
                mPropertyObjectPartDescriptors.Add(CreatePropertyObjectPartDescriptor(primaryLookupString));
                foreach (string extraPropertyLookupString in extraPropertyLookupStrings)
                {
                    mPropertyObjectPartDescriptors.Add(CreatePropertyObjectPartDescriptor(extraPropertyLookupString));
                }
            }
        }

        private PropertyObjectPartDescriptor CreatePropertyObjectPartDescriptor(string propertyLookupString)
        {
            // Lookup strings given to the constructors always address the value of the property,
            // never its name or type.
            return new PropertyObjectPartDescriptor(propertyLookupString, PropertyObjectElements.Value);
        }

        /// <summary>
        /// You can implement editors that combine more than one property of an AdapterStep with one editing user interface. For example, Boolean adapter steps use
        /// a RunMode property to specify whether to pass the step or fail the step and a PostAction property to specify whether to Always Abort Sequence,
        /// Stop Sequence If Sequence Passed, etc. The Boolean step editor combines those two properties with one combo box.
        /// 
        /// The property specifier for each property refers to one PropertyObjectPartDescriptor object. Use this property to get the PropertyObjectPartDescriptor
        /// for the property specifier.
        /// 
        /// This value may be null.
        /// </summary>
        public PropertyObjectPartDescriptor PrimaryPropertyObjectPartDescriptor
        {
            get
            {
                // Empty only when the string constructors received a null primary lookup string.
                if (mPropertyObjectPartDescriptors.Count > 0)
                {
                    return mPropertyObjectPartDescriptors[0] as PropertyObjectPartDescriptor;
                }

                return null;
            }
        }

        /// <summary>
        /// You can implement editors that combine more than one property of an AdapterStep with one editing user interface. For example, Boolean adapter steps use
        /// a RunMode property to specify whether to pass the step or fail the step and a PostAction property to specify whether to Always Abort Sequence,
        /// Stop Sequence If Sequence Passed, etc. The Boolean step editor combines those two properties with one combo box.
        /// 
        /// You can also define extra property descriptors that should correspond to the combined control. See PropertySpecifierBase.
        /// </summary>
        public IList PropertyObjectPartDescriptors
        {
            get { return mPropertyObjectPartDescriptors; }
        }

        /// <summary>
        /// Derived classes you override this method to implement custom logic to determine whether editing behavior
        /// should be enabled for a selected part description. Each part description is an object that specifies a
        /// subset of a property object.
        /// </summary>
        /// <param name="rootProperty">Specifies a part description.</param>
        /// <returns>You should return false if this property should not be editable.</returns>
	    protected virtual bool IsPropertyEditable(object rootProperty)
        {
            // A root that is not a PropertyObject is passed on as null; what the descriptors do
            // with null is up to them.
            return IsPropertyEditable(rootProperty as PropertyObject);
        }

        /// <summary>
        /// You should not need to call this from your derived classes. Use IsPropertyEditable(object) instead.
        /// </summary>
        /// <param name="rootProperty">The root property.</param>
        /// <returns>True if editable.</returns>
        protected bool IsPropertyEditable(PropertyObject rootProperty)
        {
            // Starts true so that an empty descriptor list counts as editable.
            bool isEditable = true;

            foreach (PropertyObjectPartDescriptor partDescriptor in mPropertyObjectPartDescriptors)
            {
                // Every descriptor must be editable; the loop stops at the first one that is not.
                isEditable = partDescriptor.IsEditable(rootProperty);

                if (!isEditable)
                {
                    break;
                }
            }

            return isEditable;
        }

        /// <summary>You should not need to call this from your derived classes. Use GetValue(object) instead.</summary>
        /// <param name="rootProperty">The root property.</param>
        /// <returns>The property objects.</returns>
        protected object GetPropertyObjectValues(object rootProperty)
        {
            return GetPropertyObjectValues(rootProperty as PropertyObject);
        }

        /// <summary>You should not need to call this from your derived classes. Use GetValue(object) instead.</summary>
        /// <param name="rootProperty">The root property.</param>
        /// <returns>The property objects.</returns>
        protected object GetPropertyObjectValues(PropertyObject rootProperty)
        {
            // One entry per descriptor, in descriptor order, so the list can be handed back to
            // SetPropertyObjectValues unchanged.
            ArrayList valueObject = new ArrayList();

            foreach (PropertyObjectPartDescriptor partDescriptor in mPropertyObjectPartDescriptors)
            {
                valueObject.Add(partDescriptor.GetValue(rootProperty));
            }

            return valueObject;
        }

        /// <summary>You should not need to call this from your derived classes. Use SetValue(object, object) instead.</summary>
        /// <param name="rootProperty">The root property.</param>
        /// <param name="valueObject">Value to set.</param>
        protected void SetPropertyObjectValues(object rootProperty, object valueObject)
        {
            SetPropertyObjectValues(rootProperty as PropertyObject, valueObject);
        }

        /// <summary>You should not need to call this from your derived classes. Use SetValue(object, object) instead.</summary>
        /// <param name="rootProperty">The root property.</param>
        /// <param name="valueObject">Value to set.</param>
        protected void SetPropertyObjectValues(PropertyObject rootProperty, object valueObject)
        {
            // The value must be an ArrayList with at least as many entries as there are
            // descriptors, laid out in the order produced by GetPropertyObjectValues.
            ArrayList valueList = valueObject as ArrayList;
            int index = 0;

            foreach (PropertyObjectPartDescriptor partDescriptor in mPropertyObjectPartDescriptors)
            {
                // Entry n goes to descriptor n; a shorter list throws partway through, after the
                // earlier descriptors have already been set.
                partDescriptor.SetValue(rootProperty, valueList[index ++]);
            }
        }

	    /// <summary>
	    /// Property editors that have a default value should return true in this property.
	    /// </summary>
	    public virtual bool HasDefaultValue
	    {
		    get	
		    {
			    // A specifier with no descriptors never reports a default value.
			    if (PrimaryPropertyObjectPartDescriptor == null)
			    {
				    return false;
			    }
			    else
			    {
				    return PrimaryPropertyObjectPartDescriptor.HasDefaultValue;
			    }
		    }
	    }

	    /// <summary>
	    /// Determines whether or not values are equal. The default behavior is set in the constructor of the derived class.
	    /// </summary>
	    /// <param name="value1">The first value to compare</param>
	    /// <param name="value2">The second value to compare</param>
	    /// <returns>True if the values are equal. False if they are not.</returns>
	    public virtual bool AreValuesEqual(object value1, object value2)
	    {
		    // The comparer's last argument asks for a case-sensitive comparison, hence the
		    // negation of mIgnoreCase.
		    return PropertyValueComparer.ValuesAreEqual(value1, value2, !mIgnoreCase);
	    }

	    /// <summary>
	    /// Determines if a property change would cause the value accessor to lose its cached information.
	    /// </summary>
	    public virtual bool ChangesStructure
	    {
		    get
		    {
			    // Derived specifiers return true when setting the value rebuilds objects that
			    // cached accessors point to.
			    return false;
		    }
	    }

	    /// <summary>
	    /// Duplicates a property object but does not copy it into a parent object.
	    /// </summary>
	    /// <param name="propertyObject">The property object to clone.</param>
	    /// <returns>A cloned object not attached to any parent.</returns>
	    public static PropertyObject ClonePropertyObject(PropertyObject propertyObject)
	    {
		    // The clone is given an empty name and these clone options so it is not attached to
		    // any parent.
		    return propertyObject.Clone("", 0x28000000);
	    }

	    /// <summary>
	    /// Replace a property object contained within a different property object.  Used when a property objects are cloned to another property.
	    /// </summary>
	    /// <param name="propertyObject">The property object to replace.  Must be contained in another PropertyObject.</param>
	    /// <param name="replacementObject">The propertyObject to set.</param>
	    public static void ReplacePropertyObject(PropertyObject propertyObject, PropertyObject replacementObject)
	    {
		    // The replacement is cloned, so later changes to the replacementObject argument do not
		    // reach the inserted copy.
		    PropertyObject updatedObject = replacementObject.Clone("", 0x28000000);
		
		    // A step cannot be swapped in place through SetPropertyObject, so it is removed from
		    // its sequence and the clone is inserted at the same index and step group.
		    if (propertyObject is Step)
		    {
			    Step origStep = propertyObject as Step;

			    // The sequence, group and index are read before RemoveStep because the original
			    // step no longer has a position after removal.
			    Sequence seq = origStep.Sequence;
                StepGroups whichGroup = origStep.StepGroup;
			    int stepIndex = origStep.StepIndex;
			    Step newStep = updatedObject as Step;
                seq.RemoveStep(stepIndex, whichGroup);
                seq.InsertStep(newStep, stepIndex, whichGroup);
		    }
            else
            {
                // The empty lookup string addresses the object itself, so the clone takes over its
                // place in the parent.
                propertyObject.SetPropertyObject("", 0x400800, updatedObject);
            }
	    }
    }
}
