using DragonNet;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSDotNetUIControls;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Row data that limits editing, renaming and deleting to expressions and the alias column, and
    /// shows an Attributes node where the cache allows it.
    /// </summary>
    public class PropertyLoaderVariableData : VariablesViewData
    {
        PropertyLoaderVariablesView mVariablesViewControl;

        public PropertyLoaderVariableData(VariablesViewData parentData, PropertyObject thisPropertyObject, PropertyObjectFile thisFile, PropertyLoaderVariablesView variablesViewControl)
            : base(parentData, thisPropertyObject, variablesViewControl)
        {
            if (thisFile != null)
            {
                // A null file keeps whatever File the base constructor set.
                File = thisFile;
            }
           
            mVariablesViewControl=variablesViewControl;

        }
        /// <summary>
        /// Override to allow expression objects to be inserted as children of "Expressions" container metadata.
        /// </summary>
        public override bool AcceptsInsertions
        {
            get
            {
                // Only the level-two "Expressions" container accepts new entries; the name match
                // ignores case.
                if (PropertyObject != null && MiscUtil.StringEqualsIgnoreCase(PropertyObject.Name, "Expressions") &&
                    GetLevel() == PropertyLoaderVariablesView.Level_Two)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Determines whether the variableviewdata is an expression.
        /// This is used to figure out to enable disable items in the context menu.
        /// </summary>
        /// <returns></returns>
        private bool IsExpressionElement()
        {
            if (PropertyObject == null)
            {
                return false;
            }

            // A PropertyLoaderVariableData parent of a level-three row is assumed to have a
            // non-null property object.
            PropertyLoaderVariableData parentData = GetParentData() as PropertyLoaderVariableData;
            if (GetLevel() == PropertyLoaderVariablesView.Level_Three && parentData != null && MiscUtil.StringEqualsIgnoreCase(parentData.PropertyObject.Name, "Expressions"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Overrides isrenameable to provide renaming capability for expressions and group tags and alias
        /// Port of TPLE managed property
        /// </summary>
        public override bool IsRenameable
        {
            get
            {
                // Make sure the focused cell is on the alias column.
                // Prevents the situation where: renaming an expression --> ESC --> right arrow --> able to rename the expression variables
                if (mVariablesViewControl.WndPropertyPanel.FocusCellColumn == 3)
                {
                    return true;
                }
                return IsExpressionElement();
            }
        }

        /// <summary>
        /// Overrides GetIsEditable to provide editing capability for expressions and group tagss and aliases.
        /// Port of TPLE managed property
        /// </summary>
        /// <param name="excludeFlags"></param>
        /// <param name="excludeAliases"></param>
        /// <returns></returns>
        public override bool GetIsEditable(bool excludeFlags,bool excludeAliases)
        {
            // Make sure the focused cell is on the alias column.
            // Prevents the situation where: editing an expression --> ESC --> right arrow --> able to edit the expression variables
            if (mVariablesViewControl.WndPropertyPanel.FocusCellColumn == 3)
            {
                return true;
            }
            return IsExpressionElement();
        }

        /// <summary>
        ///  Allow deletion of expressions, but not properties on the property source.
        /// </summary>
        public override bool IsDeletable
        {
            get
            {
                return IsExpressionElement();
            }
        }

        /// <summary>
        /// Override to remove the elements of the system property object.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="props"></param>
        protected override void HideAdditionalSubproperties(PropertyObject obj, List<SortData> props)
        {
            // Iterating backwards keeps the remaining indexes valid while items are removed.
            for (int i = props.Count - 1; i >= 0; i--)
            {
                if (!mVariablesViewControl.mCache.ShowPropertyObject(props[i].PropertyObject))
                {
                    props.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Used to add the parent node to the view tree.
        /// </summary>
        /// <returns></returns>
        public override int GetNumChildren()
        {
            // The count is cached in mNumChildren; the attribute child is counted fresh on every
            // call.
            if (mNumChildren == null)
            {
                int numChildren = 0;
                if (!IsInsertionLine && PropertyObject != null)
                {
                    if (!IsLocked || IsParameter)
                    {
                        bool valueTypeIsDeclared;
                        PropertyValueTypes valType = MiscUtil.GetPropertyObjectType(PropertyObject, out valueTypeIsDeclared);
                        if (valueTypeIsDeclared)
                        {
                            numChildren = PropertyObject.GetNumElements();
                        }
                        else if (valType == PropertyValueTypes.PropValType_Reference && VariablesViewNet.ReferenceValueIsPropertyObject(PropertyObject))
                        {
                            numChildren = 1;
                        }
                        else
                        {
                            numChildren = GetNumVisibleSubproperties();
                        }

                        // An empty string without attributes also gets an insertion line, which is
                        // counted as one child.
                        if (AcceptsInsertions || ((numChildren == 0) && (valType == PropertyValueTypes.PropValType_String)
                            && !PropertyObject.HasAttributes))
                        {
                            numChildren++;
                            mHasInsertionLine = true;
                        }
                    }
                }
                mNumChildren = new CachedInt(numChildren);
            }
            return mNumChildren.Value + GetNumOfAttributeChildren();
        }

        private int GetNumOfAttributeChildren()
        {
            int numChildren = 0;
            if (PropertyObject != null && PropertyObject.HasAttributes && mVariablesViewControl.mCache.ShowPropertyObject(this.PropertyObject.Attributes))
            {
                numChildren++;
            }
            return numChildren;
        }

        public override PropertyObject GetChildPropertyObject(ref int num, out bool childIsInsertionLine, out bool childIsArrayElement, out bool childIsReferencedObject, out int numberOfDimensions)
        {
            // Return here if need to insert an "Expression" metadata folder
            if (GetNumOfAttributeChildren() == 1 && num == 0)
            {
                childIsInsertionLine = false;
                childIsArrayElement = false;
                childIsReferencedObject = false;
                numberOfDimensions = 0;
                return this.PropertyObject.Attributes;
            }
            // num is passed by ref, so the caller sees the shifted index.
            num = num - GetNumOfAttributeChildren();
            return base.GetChildPropertyObject(ref num, out childIsInsertionLine, out childIsArrayElement, out childIsReferencedObject, out numberOfDimensions);
        }

        /// <summary>
        /// Find the child data by index or identifier, returning the data associated with that index or identifier.
        /// This is currently only used by Read-Only Properties to get the Expressions folder data.
        /// </summary>
        /// <param name="identifier">Identifier name of the child to find, ignored when searching by index or empty string</param>
        /// <param name="index">Index of the child to find, ignored when searching by identifier or -1</param>
        /// <returns>VariablesViewData representation of the child or null if the child could not be found</returns>
        public override DragonNet.Data GetMatchingChildData(string identifier, int index)
        {
            // If we're locked, disallow returning any child data
            if (this.IsLocked)
            {
                return null;
            }
            if (!IsArray)
            {
                // Check to see if this property object contains the specified identifier. 
                if (identifier != string.Empty && PropertyObject != null && PropertyObject.Exists(identifier, 0))
                {
                    // Get the real index of the identifier (designated by the property object)
                    int realIndex = PropertyObject.GetSubPropertyIndex("", 0, identifier);
                    if (realIndex >= 0)
                    {
                        // Check to see if that property should be visible
                        if (!VariablesViewControl.ShowHiddenProperties() && VariablesViewControl.IsPropertyHidden(PropertyObject.GetPropertyObject(identifier, 0)))
                        {
                            return null;
                        }
                        // Convert the real index to the display index in our list if it is visible
                        int realDisplayIndex = RealIndexToDisplayIndex(realIndex);
                        // Check to see if that sub item is visible
                        if (realDisplayIndex < 0)
                        {
                            return null;
                        }
                        // We found a match, return it
                        return GetChild(realDisplayIndex);
                    }
                }
            }
            else
            {
                // If this is an array, the identifier will be the [index] within the list
                // First, check to see if the index we are looking at contains the correct identifier
                if (index < this.PropertyObject.GetNumElements() && this.GetChild(index).Identifier == identifier)
                {
                    return this.GetChild(index);
                }
                // Otherwise, the index is not correct, search through the children looking for a matching identifier
                else if (identifier != "")
                {
                    // Check indexes +=50 
                    int start = index - 50;
                    int end = index + 50;
                    if (start < 0)
                    {
                        start = 0;
                    }
                    // The end bound is exclusive, so it is clamped to the element count.
                    if (end > this.PropertyObject.GetNumElements())
                    {
                        end = this.PropertyObject.GetNumElements();
                    }

                    // Do the search with the same algorithm that the C implementation uses (only return values
                    // with the same property object that we are looking for).
                    for (int i = start; i < end; i++)
                    {
                        PropertyObject obj = this.PropertyObject.GetPropertyObjectByOffset(i, 0);
                        if (identifier == GetIdentifierForPropertyObject(obj))
                        {
                            return GetChild(i);
                        }
                    }
                }
            }
            return null;
        }
    }
}
