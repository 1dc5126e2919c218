/*
 * Describes one node of the step settings tree and narrows the base node's behaviour. A node can
 * be expanded only when it has a container or reference sub-property, or when it is an array whose
 * elements include a container. The expand indicator is drawn only when CanExpand agrees. Array
 * nodes are editable only after a flag check and an array-resize query to the owning view.
 * Renaming, insertions and the attributes button are turned off.
 */
using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSDotNetUIControls;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.SeqEdit.Support;
using System.Windows.Forms;
using DragonNet;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This object encapsulates the information about the properties and behaviors of a single node in the tree.
    /// </summary>
    public class ConfigurableStepSettingsVariableViewData : VariablesViewData
    {
        // read-only property flag
        private const int kReadOnlyFlag = 0x1;

        /// <summary>
        /// Keeps the derived view type so the node can reach the configurable view without casting
        /// the base reference.
        /// </summary>
        private ConfigurableStepSettingsVariablesView mVariablesViewControl;

        public ConfigurableStepSettingsVariableViewData(VariablesViewData parentData, PropertyObject thisPropertyObject,
            ConfigurableStepSettingsVariablesView variablesViewControl)
            : base(parentData, thisPropertyObject, variablesViewControl)
        {
            mVariablesViewControl = variablesViewControl;
        }

        public override bool CanExpand()
        {
            bool shouldExpand = false;

            if (PropertyObject != null)
            {
                if (PropertyObject.Type.ValueType == PropertyValueTypes.PropValType_Container)
                {
                    // Only container sub-properties and references count as children here,
                    // matching the view, which hides every other value type.
                    int numSubProperties = PropertyObject.GetNumSubProperties("");

                    // The loop condition stops at the first child that qualifies, so a container
                    // whose first sub-property is a container reads no further.
                    for (int subproperty = 0; !shouldExpand && subproperty < numSubProperties; subproperty++)
                    {
                        PropertyObject property = PropertyObject.GetNthSubProperty("", subproperty, 0);
                        shouldExpand = property.Type.ValueType == PropertyValueTypes.PropValType_Container ||
                            property.Type.ValueType == PropertyValueTypes.PropValType_Reference;
                    }
                }
                else if (AutoPropsUtilities.IsArrayOfContainer(PropertyObject))
                {
                    int numElements = PropertyObject.GetNumElements();

                    // Only container elements count; an array whose elements are all numbers gets
                    // no expand indicator.
                    for (int element = 0; !shouldExpand &&element < numElements; element++)
                    {
                        shouldExpand = PropertyObject.GetPropertyObjectByOffset(element, 0).Type.ValueType ==
                            PropertyValueTypes.PropValType_Container;
                    }
                }
            }

            return shouldExpand;
        }

        public override bool HasVisibleAttributesForButton()
        {
            return false;
        }

        /// <summary>
        /// Only arrays get the custom rule; any other node uses the base class's editability.
        /// </summary>
        public override bool GetIsEditable(bool excludeFlags, bool excludeAliases)
        {
            if (IsArray)
            {
                PropertyObject[] selectedObjects = new PropertyObject[] { PropertyObject };
                // With excludeFlags false and the 0x1 bit set, the method returns false without
                // asking the view.
                if (excludeFlags || (PropertyObject.GetFlags("", 0) & kReadOnlyFlag) == 0)
                {
                    // Queries the view with kEditKindArrayResize for this one object, so the
                    // view's file handlers decide whether the array may be resized.
                    if (VariablesViewControl.OnCanEditFile(
                        new EditingFileEventArgs(this, EditKinds.kEditKindArrayResize, selectedObjects)) &&
                        !IsShared && !IsLocked &&(excludeAliases || !IsAliasOrAliasArrayElement))
                    {
                        return true;
                    }
                }
            }
            else
            {
                return base.GetIsEditable(excludeFlags, excludeAliases);
            }
            return false;
        }

        public override bool AcceptsInsertions
        {
            get { return false; }
        }

        public override ApplicationSites ApplicationSite
        {
            get { return ApplicationSites.kAppSiteEditPanel; }
        }

        internal override PEPropertyDrawFlags GetDrawFlag()
        {
            PEPropertyDrawFlags drawFlags = base.GetDrawFlag();
            // Clears the indicator whenever CanExpand is false, so a node never shows an expander
            // that would reveal no children.
            if (!CanExpand())
            {
                //mask out the expand indicator.
                drawFlags = drawFlags & ~PEPropertyDrawFlags.expandIndicator;
            }

            return drawFlags;
        }

        /// <summary>
        /// gets the array identifier
        /// </summary>
        protected override String GetIdentifierForPropertyObject(PropertyObject obj)
        {
            // Array elements are named by their location relative to the parent array rather than
            // by the base identifier.
            if (MiscUtil.IsArrayElement(obj) && obj.Parent != null)
            {
                return obj.GetLocation(obj.Parent);
            }
            return base.GetIdentifierForPropertyObject(obj);
        }

        public override bool IsRenameable
        {
            get { return false; }
        }
    }
}
