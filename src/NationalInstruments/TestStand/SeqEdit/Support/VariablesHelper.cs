/*
 * Builds filtered trees of SweepNodeItem entries and walks TestStand property containers depth
 * first. FilterData collects the matching items plus every ancestor they need. PopulateTree then
 * turns that flat list into TreeNodes by following ParentID links down from a given parent ID.
 * AdditemsFromContainer visits each subproperty of a container, recursing into containers before
 * reporting them, and passes each subproperty to a ProcessItem callback together with the dotted
 * path of its enclosing container.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal class VariablesHelper
    {
        internal delegate void OnNodeCreationDelegate(TreeNode node);
        internal delegate List<SweepNodeItem> PreFilterDelegate(List<SweepNodeItem> nodes);

        /// <summary>
        /// Recursion ends where no item names the current ID as its parent. An item appears only if
        /// all its ancestors are in filteredList, because nodes are reached only from their parent.
        /// The callback runs only at the top call, since the recursive call passes none.
        /// </summary>
        internal static void PopulateTree(ref TreeView treeView, ref List<SweepNodeItem> filteredList, string parentId, TreeNode parentNode ,OnNodeCreationDelegate onNodeCreation = null)
        {
            foreach (SweepNodeItem item in filteredList.Where(item => item.ParentID == parentId))
            {
                TreeNode node = null;
                node = new TreeNode(item.DisplayName);
                node.Tag = item;
                node.Name = item.DisplayName;
                node.Checked = item.IsChecked;
                onNodeCreation?.Invoke(node);
                if (parentNode == null)
                {
                    treeView.Nodes.Add(node);
                }
                else
                {
                    parentNode.Nodes.Add(node);
                }
                PopulateTree(ref treeView, ref filteredList, item.ID, node);
            }
        }

        /// <summary>
        /// With empty filterText every node passes; otherwise nodes whose DisplayName contains the
        /// text, ignoring case, pass. The ancestors of each kept node are then added so
        /// PopulateTree can reach it from the root. A null filterText takes the filtering branch,
        /// where IndexOf throws.
        /// </summary>
        internal static void FilterData(ref List<SweepNodeItem> actualList, ref List<SweepNodeItem> filteredList, string filterText, PreFilterDelegate preFilterAction = null)
        {
            filteredList.Clear();
            List<SweepNodeItem> nodesToFilter = preFilterAction?.Invoke(actualList) ?? actualList;
            if (filterText == string.Empty)
            {
                filteredList.AddRange(nodesToFilter);
                foreach (var item in nodesToFilter)
                {
                    AddTillRoot(ref actualList, ref filteredList, nodesToFilter, item);
                }
            }
            else
            {
                var temp = nodesToFilter.Where(item => item.DisplayName.IndexOf(filterText, System.StringComparison.OrdinalIgnoreCase) >= 0);
                filteredList.AddRange(temp);
                foreach (var item in temp)
                {
                    AddTillRoot(ref actualList, ref filteredList, temp, item);
                }
            }
        }

        private static void AddTillRoot(ref List<SweepNodeItem> actualList, ref List<SweepNodeItem> filteredList, IEnumerable<ISweepNodeItem> itemList, ISweepNodeItem item)
        {
            // A parent that is already in the list ends the walk, so shared ancestors are added
            // once. For example, C under B under A under [ROOT] adds B and then A, and a second
            // match under B adds nothing.
            if (filteredList.Count(it => it.ID == item.ParentID) == 0)
            {
                // The lookup runs before the root check. Find returns null if no item has that ID,
                // and the walk then stops there.
                var parentItem = actualList.Find(it => it.ID == item.ParentID);
                if (item.ParentID == "[ROOT]" || parentItem == null)
                {
                    return;
                }
                filteredList.Add(parentItem);
                AddTillRoot(ref actualList, ref filteredList, itemList, parentItem);
            }
        }

        internal static void AdditemsFromContainer(PropertyObject container, ProcessItem executeAction)
        {
            // Containers named FileGlobalDefaults and Data start their paths as FileGlobals and
            // StationGlobals.
            string lookup = container.Name;
            switch (lookup)
            {
                case "FileGlobalDefaults":
                    lookup = "FileGlobals";
                    break;
                case "Data":
                    lookup = "StationGlobals";
                    break;
                default:
                    break;
            }
            AdditemsFromContainer(container, container, container, executeAction, lookup);
        }

        internal delegate void ProcessItem(PropertyValueTypes valueType, string typeName, bool isArray, bool isContainer, PropertyObject subProperty, PropertyObject parentContainer, PropertyObject mainContainer, string lookup);
        /// <summary>
        /// lookup is the path of the enclosing container. Each callback receives the path of the
        /// container that holds the subproperty, not the subproperty's own name.
        /// </summary>
        internal static void AdditemsFromContainer(PropertyObject container, PropertyObject parentContainer, PropertyObject mainContainer, ProcessItem executeAction, string lookup)
        {
            int numSubPropertiesInContainer = container.GetNumSubProperties("");
            string containerName = container.Name;
            bool isParentArray = parentContainer.Type.ValueType == PropertyValueTypes.PropType_Array;

            // The root's name is already in lookup, and an array element is named by its caller's
            // index, so neither is appended. For example, walking Locals, then A, then B yields
            // Locals.A.B.
            if (container != mainContainer && !isParentArray)
            {
                lookup = lookup + "." + containerName;
            }

            for (var offset = 0; offset < numSubPropertiesInContainer; offset++)
            {
                PropertyObject subProperty = container.GetNthSubProperty("", offset, 0);
                bool isSubPropertyArray = subProperty.Type.ValueType == PropertyValueTypes.PropType_Array;
                bool isSubPropertyContainer = subProperty.Type.ValueType == PropertyValueTypes.PropType_Container;
                string typeName = isSubPropertyArray ? subProperty.Type.ElementType.TypeName : subProperty.Type.TypeName;

                if (isSubPropertyContainer)
                {
                    // A container's children are reported before the container itself.
                    AdditemsFromContainer(subProperty, container, mainContainer, executeAction, lookup);
                }

                executeAction(subProperty.Type.ValueType, typeName, isSubPropertyArray, isSubPropertyContainer, subProperty, container, mainContainer, lookup);
            }
        }
    }
}
