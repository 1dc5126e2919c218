/*
 * Tracks one node of a property tree: its check states, search and filter hits, the wrapped
 * PropertyObject and links to Parent and Children. Setting EntireHierarchySelected keeps three
 * flags consistent: every descendant drops its own selection and records the new value in
 * ParentHasEntireHierarchySelected, the node clears ChildHasEntireHierarchySelected, and each
 * ancestor then recomputes that flag. Assigning PropertyObject caches its flags and value type, so
 * those stay as of the last assignment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using  NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public class PropertyObjectDetails
    {
        public PropertySelectorCheckedState CompleteCheckedState;
        public PropertySelectorCheckedState CheckedStateExcludingHidden;
        public bool IsLimit;
        public bool IsSearchStringPresent;
        public bool IsExpanded;
        public bool IsSequenceSearchStringPresent;
        public bool IsPluginSpecificFilterPresent;
        public bool IsShared;
        private bool mEntireHierarchySelected;
        public bool ParentHasEntireHierarchySelected;
        public bool ChildHasEntireHierarchySelected;

        private PropertyObject mPropertyObject;

        public PropertyObjectDetails Parent;
        public List<PropertyObjectDetails> Children = new List<PropertyObjectDetails>();
        public String Lookup = "";

        public bool ContainsChildPropertiesWithBasicTypes = true;
        /// <summary>
        /// Example with A above B above C: setting B to true clears C's own flag, sets C's parent
        /// flag and marks A as having a selected child; setting B back to false clears C's parent
        /// flag and leaves A marked only if another child still is selected or has one below it.
        /// </summary>
        public bool EntireHierarchySelected
        {
            get { return mEntireHierarchySelected; }
            set
            {
                mEntireHierarchySelected = value;
                UpdateEntireHierarchySelectedToChildren(value);
                ChildHasEntireHierarchySelected = false;
                UpdateEntireHierarchySelectedToParent(value);
            }
        }

        public PropertyObject PropertyObject
        {
            get
            {
                return mPropertyObject;
            }
            set
            {
                mPropertyObject = value;
                // The value must be non-null, since both cached values are read from it here.
                PropertyObjectFlag = mPropertyObject.GetFlags("", 0);
                PropertyObjectValueType = mPropertyObject.Type.ValueType;
            }
        }

        public int PropertyObjectFlag { get; private set; }
        public PropertyValueTypes PropertyObjectValueType { get; private set; }

        public PropertyObjectDetails()
        {
            CompleteCheckedState = PropertySelectorCheckedState.UnChecked;
            CheckedStateExcludingHidden = PropertySelectorCheckedState.UnChecked;
            IsLimit = false;
            IsSearchStringPresent = false;
            IsExpanded = false;
            IsSequenceSearchStringPresent = false;
            IsPluginSpecificFilterPresent = false;
            IsShared = false;
            // Runs the setter, but with no Parent and an empty Children list it only sets the
            // backing field.
            EntireHierarchySelected = false;
            ParentHasEntireHierarchySelected = false;
            ChildHasEntireHierarchySelected = false;
        }

        public PropertyObjectDetails(PropertyObjectDetails element)
        {
            // With a null source the object keeps only field initializers and language defaults,
            // not the setup the parameterless constructor does.
            if (element != null)
            {
                CompleteCheckedState = element.CompleteCheckedState;
                CheckedStateExcludingHidden = element.CheckedStateExcludingHidden;
                IsLimit = element.IsLimit;
                IsSearchStringPresent = element.IsSearchStringPresent;
                IsExpanded = element.IsExpanded;
                IsSequenceSearchStringPresent = element.IsSequenceSearchStringPresent;
                IsPluginSpecificFilterPresent = element.IsPluginSpecificFilterPresent;
                IsShared = element.IsShared;
                Lookup = element.Lookup;
                PropertyObject = element.PropertyObject;
                ContainsChildPropertiesWithBasicTypes = element.ContainsChildPropertiesWithBasicTypes;
                Parent = element.Parent;
                // Parent and Children are shared by reference, so changes to the list through
                // either object show in both.
                Children = element.Children;
                // Copies the field directly so that nothing is propagated through the shared
                // Parent and Children.
                mEntireHierarchySelected = element.EntireHierarchySelected;
                ParentHasEntireHierarchySelected = element.ParentHasEntireHierarchySelected;
                ChildHasEntireHierarchySelected = element.ChildHasEntireHierarchySelected;
            }
        }

        #region Private Methods

        private bool CalculateValueForChildEntireHierarchySelected(PropertyObjectDetails propertyObjectDetails, bool entireHierarchySelected)
        {
            bool retVal = false;
            // A true value marks every ancestor at once; otherwise each ancestor is recomputed
            // from its direct children.
            if (entireHierarchySelected)
            {
                retVal = true;
            }
            else
            {
                foreach (var propObj in propertyObjectDetails.Children)
                {
                    if (propObj.ChildHasEntireHierarchySelected || propObj.EntireHierarchySelected)
                    {
                        retVal = true;
                        break;
                    }
                }
            }

            return retVal;
        }

        private void UpdateEntireHierarchySelectedToParent(bool entireHierarchySelected)
        {
            // Walks upward from the nearest ancestor so each one's flag is already updated when
            // its own parent reads it.
            PropertyObjectDetails current = Parent;
            while (current != null)
            {
                current.ChildHasEntireHierarchySelected = CalculateValueForChildEntireHierarchySelected(current, entireHierarchySelected);
                current = current.Parent;
            }
        }

        private void UpdateEntireHierarchySelectedToChildren(bool parentEntireHierarchySelected)
        {
            foreach (PropertyObjectDetails child in Children)
            {
                // Writes the backing field so children don't rerun the setter and walk back up the
                // ancestors; the recursion below covers the whole subtree.
                child.mEntireHierarchySelected = false;
                child.ChildHasEntireHierarchySelected = false;
                child.ParentHasEntireHierarchySelected = parentEntireHierarchySelected;
                child.UpdateEntireHierarchySelectedToChildren(parentEntireHierarchySelected);
            }
        }
        #endregion
    }
}
