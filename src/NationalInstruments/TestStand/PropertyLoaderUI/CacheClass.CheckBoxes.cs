using Infragistics.Win.UltraWinTree;
using Newtonsoft.Json;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Interop = NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    internal partial class CacheClass : ICache
    {
        /// <summary>
        /// This method returns the possible lookup combinations for a property object.
        /// </summary>
        /// <param name="lookUp"></param>
        /// <returns></returns>
        private List<string> GetGenericAliasString(string lookUp)
        {
            List<string> results = new List<string>();

            var sequenceName = "Sequence.";

            // Only lookups that begin with "Sequence[" produce variants; any other lookup yields
            // an empty list. The bracketed sequence name is dropped, so every variant starts with
            // the plain "Sequence." prefix.
            if (lookUp.StartsWith(@"Sequence[", StringComparison.InvariantCultureIgnoreCase))
            {
                sequenceName = $"{sequenceName}";

                string indexlessString = lookUp.Substring(lookUp.IndexOf(@"].") + 2);
                // Example: "Sequence[Main].Step[3].Limits.Arr[2]" gives stepIndex "3" and the step
                // string "Limits.Arr[2]", whose index-free form is "Limits.Arr[]". The regex folds
                // each run of brackets into one pair, so "M[1][2]" becomes "M[]".
                if (indexlessString.StartsWith(@"Step[", StringComparison.InvariantCultureIgnoreCase))
                {
                    // If the step string is found, the index is removed so that step object can still be set 
                    string stepIndex = indexlessString.Substring(indexlessString.IndexOf(@"Step[", StringComparison.InvariantCultureIgnoreCase) + 5, indexlessString.IndexOf(@"]") - 5);

                    string indexlessStepString = indexlessString.Substring(indexlessString.IndexOf(@"].") + 2);

                    // RegEx is used to remove numeric indices from the string so that array specifies an index and not expand it.
                    var removedIndicesString = System.Text.RegularExpressions.Regex.Replace(indexlessStepString, @"(\[.+?\])+", "[]");

                    // Variants are added from most to least specific: indexed step with indices,
                    // indexed step without, plain Step with indices, plain Step without. For the
                    // example above the last is "Sequence.Step.Limits.Arr[]".
                    var stepObjectWithIndex = sequenceName + $"Step[{stepIndex}]." + indexlessStepString;
                    results.Add(stepObjectWithIndex);

                    results.Add(sequenceName + $"Step[{stepIndex}]." + removedIndicesString);

                    var stepObjectWithoutIndex = sequenceName + @"Step." + indexlessStepString;
                    results.Add(stepObjectWithoutIndex);

                    results.Add(sequenceName + @"Step." + removedIndicesString);
                }
                else
                {
                    // Example: "Sequence[Main].Locals.A[0]" gives "Sequence.Locals.A[0]" and then
                    // "Sequence.Locals.A[]".
                    results.Add(sequenceName + indexlessString);
                    results.Add(sequenceName + System.Text.RegularExpressions.Regex.Replace(indexlessString, @"(\[.+?\])+", "[]"));
                }
            }

            return results;
        }

        /// <summary>
        /// Returns null when expressions are not allowed, and an empty list when the current view
        /// has no Expressions container. The Alias Names view always gets an empty list.
        /// </summary>
        public List<string> GetAllGroupExpressions()
        {
            // Case to handle selection, when no Actual names view, step merge view is not loaded.
            if (mIsExpressionsAllowed)
            {
                PropertyObject flagsPo = null;
                List<string> expressionsList = new List<string>();

                if (mRootPropertyObject.Exists(@"Properties.Expressions", 0) &&
                    (mSelectedView == ViewOptions.ActualNames || mSelectedView == ViewOptions.None))
                {
                    flagsPo = mRootPropertyObject.GetPropertyObject(@"Properties.Expressions", 0);
                }
                else if (mStepUnionRootPropertyObject != null &&
                         mStepUnionRootPropertyObject.Exists(@"Merged Properties.Expressions", 0) &&
                         mSelectedView == ViewOptions.StepUnion)
                {
                    flagsPo = mStepUnionRootPropertyObject.GetPropertyObject(@"Merged Properties.Expressions", 0);
                }

                if (flagsPo != null)
                {
                    var numSubProperties = flagsPo.GetNumElements();

                    for (int offset = 0; offset < numSubProperties; offset++)
                    {
                        // The empty lookup reads the element's own value, giving one string per
                        // element in offset order.
                        expressionsList.Add((flagsPo.GetPropertyObjectByOffset(offset, 0)).GetValString(@"", 0));
                    }
                }

                return expressionsList;

            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Returns whether a checkbox should be shown for the given property object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool ShouldShowCheckBox(PropertyObject obj)
        {
            // The cache is keyed by location relative to the root. With no root or no entry, the
            // checks fall back to the live object's type and parents.
            PropertyObjectDetails objDetails = null;
            // Root will not be null if the call is from FileUpgrade, get the corresponding current object
            if (RootPropertyObject != null)
            {
                var location = obj.GetLocation(RootPropertyObject);
                if (!CurrentTreeCache.TryGetValue(location, out objDetails))
                {
                    objDetails = null;
                }
            }

            return ShouldShowCheckBox(obj, objDetails, true);
        }

        private bool ShouldShowCheckBox(PropertyObject obj, PropertyObjectDetails propertyObjectDetails, bool shouldUseDetailsForCheckingBasicTypes)
        {
            // The result is true only when none of the checks below applies; each one either
            // returns false or clears this flag, and nothing sets it back.
            bool shouldShowCB = true;

            if (obj == null)
            {
                return false;
            }

            PropertyValueTypes givenPropertyObjValType;
            if (propertyObjectDetails != null && propertyObjectDetails.PropertyObject != null)
            {
                givenPropertyObjValType = propertyObjectDetails.PropertyObjectValueType;
            }
            else
            {
                givenPropertyObjValType = obj.Type.ValueType;
            }

            // We need to calculate the parent property object since the only cached info was for our object
            // which is our own reference. The parent reference would be needed in a few cases like AssemblyName
            // and OverrideProperties
            PropertyObject parent = null;
            PropertyObjectDetails parentPropertyObjectDetails = null;
            if (propertyObjectDetails != null &&
                propertyObjectDetails.Parent != null &&
                propertyObjectDetails.Parent.PropertyObject != null)
            {
                parentPropertyObjectDetails = propertyObjectDetails.Parent;
                parent = propertyObjectDetails.Parent.PropertyObject;
            }
            else
            {
                parent = obj.Parent;
            }

            // While dealing with Overriding Property Objects [<UUT/EDT Model Path>.ModelInfo(Array)][.VariationModelInfo(Array) |
            //  <UUT/EDT Model Path>.ModelInfo]
            // the property objects are present two levels below.
            // <UUT/EDT Model Path>.ModelInfo[#] -> VariationModelInfo[#] -> IdentificationSignature
            PropertyObject grandParentPropertyObject = null;
            if (parentPropertyObjectDetails != null &&
                parentPropertyObjectDetails.Parent != null &&
                parentPropertyObjectDetails.Parent.PropertyObject != null)
            {
                grandParentPropertyObject = parentPropertyObjectDetails.Parent.PropertyObject;
            }
            else if (parent != null)
            {
                grandParentPropertyObject = parent.Parent;
            }

            // Checkbox of file should not be shown
            if (givenPropertyObjValType == PropertyValueTypes.kPropertyValueTypeFile ||
                    (givenPropertyObjValType == PropertyValueTypes.kPropertyValueTypeContainer &&
                     obj.Type.ElementType != null && obj.Type.ElementType.ValueType == PropertyValueTypes.kPropertyValueTypeFile))
            {
                return false;
            }

            // Combining Aliases and Property flags for Actual Names view
            if (mSelectedView == ViewOptions.ActualNames || mSelectedView == ViewOptions.None)
            {
                if (mRootPropertyObject != null)
                {
                    if (obj is Sequence || obj is Step)
                    {
                        if (!ShowPropertyObject(obj, propertyObjectDetails))
                        {
                            shouldShowCB = false;
                        }
                    }

                    // Fixing for the presence of non file containers bug

                    // The grand parents of the properties are being checked since currently there is no provision to check Model Paths
                    // or Overriding Property Objects.
                    if ((parent is Sequence || (grandParentPropertyObject != null && grandParentPropertyObject == mRootPropertyObject)))
                    {
                        if (givenPropertyObjValType == PropertyValueTypes.kPropertyValueTypeContainer &&
                            obj.GetNumElements() == 0)
                        {
                            shouldShowCB = false;
                        }


                        if (givenPropertyObjValType == PropertyValueTypes.kPropertyValueTypeNone &&
                            obj.GetNumSubProperties(string.Empty) == 0)
                        {
                            shouldShowCB = false;
                        }
                    }
                }
            }
            else if (mSelectedView == ViewOptions.StepUnion)
            {
                // In step merge, checkboxes are given only the topmost merged properties
                if (mStepUnionRootPropertyObject != null &&
                    grandParentPropertyObject != null &&
                    grandParentPropertyObject == mStepUnionRootPropertyObject &&
                    obj.GetNumSubProperties(string.Empty) == 0)
                {
                    shouldShowCB = false;
                }
            }

            // No checkbox for the Alias .name or .value properties
            if (mSelectedView == ViewOptions.AliasNames && parent is Step && obj.Name != @"Alias Names")
            {
                // Under a step, every child except the Alias Names container loses its checkbox in
                // this view.
                return false;
            }

            // Remove all the "None" empty types with no attributes.
            // This may or may not hold good with more complex usecases like "Special Flags"
            if (!obj.HasAttributes && givenPropertyObjValType == PropertyValueTypes.kPropertyValueTypeNone
                      && obj.GetNumSubProperties(string.Empty) == 0)
            {
                shouldShowCB = false;
            }

            if (shouldUseDetailsForCheckingBasicTypes && propertyObjectDetails != null)
            {
                // None or container objects whose subtree holds no basic-typed property are never
                // tickable.
                if ((propertyObjectDetails.PropertyObjectValueType == PropertyValueTypes.kPropertyValueTypeNone || propertyObjectDetails.PropertyObjectValueType == PropertyValueTypes.kPropertyValueTypeContainer)
                    && propertyObjectDetails.ContainsChildPropertiesWithBasicTypes == false)
                {
                    return false;
                }

                // This recurses up while the parent is a container, so a container without a
                // checkbox hides it for all its descendants. It stops at the first missing or
                // non-container parent.
                if (propertyObjectDetails.Parent != null &&
                   propertyObjectDetails.Parent.PropertyObjectValueType == PropertyValueTypes.kPropertyValueTypeContainer &&
                   !ShouldShowCheckBox(propertyObjectDetails.Parent.PropertyObject, propertyObjectDetails.Parent, shouldUseDetailsForCheckingBasicTypes))
                {
                    return false;
                }
            }

            // CheckBoxes should not be shown for the IsShared property objects
            // e.g Sequence.Step[0].TestSocketIndex
            if (propertyObjectDetails != null && propertyObjectDetails.IsShared)
            {
                shouldShowCB = false;
            }

            return shouldShowCB;
        }

        /// <summary>
        /// Function due to which properties allowed by plugins are displayed and their properties are expanded
        /// </summary>
        public void SelectAllPropertiesAllowedByPlugin()
        {
            // This does nothing unless a plugin filter is present. The cache is reset first, then
            // everything under the Properties lookup of the root is marked Checked.
            if (mPluginFilterPresent)
            {
                ResetCache();
                UpdateCheckedStateInternal(mRootPropertyObject.GetPropertyObject(Properties, 0), PropertySelectorCheckedState.Checked, true, true);
            }
        }

        private enum FlagToBeUpdated
        {
            IsLimitFlag,
            IsSearchStringPresentFlag,
            IsSequenceSearchStringPresentFlag,
            IsPluginSpecificFilterFlag
        }
    }
}
