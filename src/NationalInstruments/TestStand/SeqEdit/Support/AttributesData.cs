/*
 * Supplies the tree-node data for the attributes editor, so the view shows two fixed group rows
 * under its root: index 0 for the object's Attributes and index 1 for its TypeAttributes, the
 * second only when the object is a type definition. Below those groups each node defers to the
 * base class. The view's ReadOnly flag gates insertion, editing and renaming. Location lookups
 * check the path against the root property and then let the view turn it into child indices. Group
 * rows are identified and matched by property name.
 */
using System;
using DragonNet;

using d3 = NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSDotNetUIControls;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class AttributesData : VariablesViewData
    {
        /// <summary>
        /// Null until IsGroupName is first read; after that it holds the computed answer, and later
        /// reads reuse it without checking the parent again.
        /// </summary>
        private CachedBool mIsGroupName;

        public AttributesData(
            VariablesViewData parentData,
            d3.PropertyObject thisPropertyObject,
            d3.PropertyObjectFile thisFile,
            VariablesViewNet variablesViewControl)
            : base(parentData, thisPropertyObject, variablesViewControl)
        {
            // A null file keeps whatever File the base constructor left; the view's CreateData
            // passes its own file for every node it builds.
            if (thisFile != null)
                File = thisFile;
        }

        public AttributesVariablesView AttributesVariablesView
        {
            get
            {
                // This cast throws InvalidCastException if the node belongs to a control that is
                // not an AttributesVariablesView.
                return (AttributesVariablesView)VariablesViewControl;
            }
        }

        public override int GetNumChildren()
        {
            // Only the root has the fixed group layout; every deeper node counts its children
            // through the base class. For example, a type definition's root reports 2 and any
            // other object's root reports 1.
            if (VariablesViewControl.Root == this)
            {
                // We have 1 child for the attributes and 1 child for the type's attributes (only applicable if the file is a type file.
                if (PropertyObject.IsTypeDefinition)
                    return 2;
                else
                    return 1;
            }
            else
                return base.GetNumChildren();
        }

        public override string Identifier
        {
            get
            {
                // A parent with no grandparent means this node is a direct child of the root, that
                // is, a group row. Such rows take the property's own name, which
                // GetMatchingChildData compares against. A direct child at any other index gets
                // null.
                if (this.GetParentData() != null && this.GetParentData().GetParentData() == null)
                {
                    if (this.Index == 0 || this.Index == 1) // Attributes
                        return PropertyObject.Name;
                    else
                        return null;
                }
                else
                    return base.Identifier;
            }
        }

        public override d3.PropertyObject GetChildPropertyObject(
            ref int num,
            out bool childIsInsertionLine,
            out bool childIsArrayElement,
            out bool childIsReferencedObject,
            out int numberOfDimensions)
        {
            // We should not have any insertion lines, array elements, or referenced objects.

            if (VariablesViewControl.Root == this)
            {
                // Group rows are plain containers, so every out flag is cleared before the fixed
                // child is picked.
                childIsInsertionLine = false;
                childIsArrayElement = false;
                childIsReferencedObject = false;
                numberOfDimensions = 0;

                // This order (0 Attributes, 1 TypeAttributes) must match GetNumChildren and the
                // leading 0 or 1 that BuildIndicesForGotoLocation puts at the front of its index
                // list.
                if (num == 0)
                    return PropertyObject.Attributes;
                else if (num == 1)
                    return PropertyObject.TypeAttributes;
                else
                    return null;
            }

            return base.GetChildPropertyObject(ref num, out childIsInsertionLine, out childIsArrayElement, out childIsReferencedObject, out numberOfDimensions);
        }

        public override DragonNet.Data GetMatchingChildData(string identifier, int index)
        {
            if (VariablesViewControl.Root == this)
            {
                // Matches only by identifier; GetChild(1) is evaluated when the first test fails
                // and the root has a second child.
                if (identifier == GetChild(0).Identifier)
                    return GetChild(0) as VariablesViewData;
                else if (GetNumChildren() > 1 && identifier == GetChild(1).Identifier)
                    return GetChild(1) as VariablesViewData;
                else
                    return null;
            }

            return base.GetMatchingChildData(identifier, index);
        }

        public override bool HasLocation(d3.Location location, out bool propertyIsHidden, out System.Collections.Generic.List<int> indices)
        {
            // The path is resolved against the view's root property, so a path that names nothing
            // there fails at once, with no indices.
            if (!VariablesViewControl.Root.PropertyObject.Exists(location.AttributesPath, 0))
            {
                propertyIsHidden = false;
                indices = null;
                return false;
            }

            // An empty attributes path means the root itself, which always exists, so no indices
            // are needed.
            if (location.AttributesPath.Length == 0)
            {
                propertyIsHidden = false;
                indices = null;
                return true;
            }

            indices = VariablesViewControl.BuildIndicesForGotoLocation(File, location, out propertyIsHidden);

            // An empty list, or a -1 from a failed offset or sub-property lookup, means the path
            // could not be turned into a row in the tree.
            if (indices.Count == 0)
                return false;

            foreach (int index in indices)
                if (index == -1)
                    return false;

            return true;
        }

        protected override bool HasDisplayIndex
        {
            get
            {
                // The root row never shows a display index, whatever the base class would report.
                return VariablesViewControl.Root != this && base.HasDisplayIndex;
            }
        }

        public override bool AcceptsInsertions
        {
            get
            {
                if ((VariablesViewControl as AttributesVariablesView).ReadOnly)
                    return false;
                else
                    return base.AcceptsInsertions;
            }
        }

        public override bool GetIsEditable(bool excludeFlags, bool excludeAliases)
        {
            // When not read-only, the base call always receives true for excludeAliases, whatever
            // the caller passed.
            if ((VariablesViewControl as AttributesVariablesView).ReadOnly)
                return false;
            else
                return base.GetIsEditable(excludeFlags, true);
        }

        public override bool IsRenameable
        {
            get
            {
                if ((VariablesViewControl as AttributesVariablesView).ReadOnly)
                    return false;
                else
                    return GetIsRenameable(true);
            }
        }

        public override bool IsGroupName
        {
            get
            {
                // A row is a group name when its parent is the root, that is, when it is one of
                // the two group rows; insertion lines never are.
                if (mIsGroupName == null)
                {
                    bool bValue = false;

                    if (!IsInsertionLine)
                    {
                        AttributesData p = GetParentData() as AttributesData;
                        bValue = (p != null && p == VariablesViewControl.Root);
                    }

                    mIsGroupName = new CachedBool(bValue);
                }

                return mIsGroupName.Value;
            }
        }

        protected override bool PropertyIsGroupName(d3.PropertyObject propertyObject)
        {
            bool result = false;

            if (propertyObject != null)
            {
                d3.PropertyObject parent = propertyObject.Parent;
                // This is the property-level version of IsGroupName: a property whose parent is
                // the root's property object is treated as a group.
                result = (parent != null && parent == VariablesViewControl.Root.PropertyObject);
            }

            return result;
        }

        /// <summary>
        /// When menuItemText matches the localized object-type item and the type is not named, the
        /// new field gets the default namespace name; any other case gets the default attribute
        /// name.
        /// </summary>
        public override string NewFieldDefaultName(string menuItemText, bool isNamedType)
        {
            // A container that is not a named type gets the default namespace name.

            if ((menuItemText == MiscUtil.RString(VariablesViewControl.Engine, "OBJECT TYPES", "Obj")) && (!isNamedType))
                return MiscUtil.RString(VariablesViewControl.Engine, "ATTRIBUTES", "DEFAULT_ATTRIBUTE_NAMESPACE_NAME");
            else
                return FieldName;
        }

        public override string FieldName
        {
            get
            {
                return MiscUtil.RString(VariablesViewControl.Engine, "ATTRIBUTES", "DEFAULT_ATTRIBUTE_NAME");
            }
        }
    }
}
