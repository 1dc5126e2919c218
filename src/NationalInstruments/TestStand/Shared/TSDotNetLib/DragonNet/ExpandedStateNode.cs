/*
 * Holds one node of a saved expansion tree: its identifier, index, expanded flag and child nodes.
 * Building from Data recurses only through expanded nodes and records non-leaf children that are
 * expanded or expand by default. RestoreExpandedState walks the saved tree beside a live Data
 * tree, expanding matched nodes and recursing into them. It then expands default-expanding
 * children that no saved node matched.
 */
using DragonNet;
using System.Collections.Generic;

namespace NationalInstruments.TestStand.Shared.TSDotNetLib.DragonNet
{
    [System.Serializable()]
    internal sealed class ExpandedStateNode
    {
        private List<ExpandedStateNode> Children { get; set; }
        private bool Expanded { get; set; }
        private string Identifier { get; set; }
        private int Index { get; set; }

        /// <summary>
        /// Chains to the flag constructor first, so null data gives Expanded false and
        /// BuildExpandedState, which reads data, runs only for an expanded node.
        /// </summary>
        internal ExpandedStateNode(string identifier, int index, Data data) : this(identifier, index, data != null ? data.IsExpanded() : false)
        {
            if (Expanded)
                BuildExpandedState(data);
        }

        internal ExpandedStateNode(string identifier, int index, bool isExpanded)
        {
            Identifier = identifier;
            Index = index;
            Children = new List<ExpandedStateNode>();
            Expanded = isExpanded;
        }

        /// <summary>
        /// Any exception from the Data calls ends the scan quietly, keeping the children recorded
        /// so far.
        /// </summary>
        private void BuildExpandedState(Data data)
        {
            try
            {
                foreach (Data child in data.GetCreatedChildren())
                {
                    if (!child.IsLeaf())
                    {
                        // A default-expanding child that is collapsed is still recorded with
                        // Expanded false, so on restore it is matched, skipped by the default pass
                        // and left collapsed.
                        if (child.IsExpanded() || child.ExpandByDefault)
                            Children.Add(new ExpandedStateNode(child.Identifier, child.GetIndex(), child));
                    }
                }
            }
            catch(System.Exception)
            {
                // intentionally suppress
            }
        }

        /// <summary>
        /// Does nothing for null data or a node saved as collapsed, so the children of a collapsed
        /// node are never visited.
        /// </summary>
        public void RestoreExpandedState(Data data)
        {
            if (data == null)
                return;

            if (Expanded)
            {
                if (!data.IsExpanded() && Expanded)
                    data.Expand();

                Data child = null;
                var expandedChildren = new HashSet<string>();

                foreach (var childState in Children)
                {
                    try
                    {
                        // A throwing lookup counts as no match, so one missing child does not stop
                        // the restoring of its siblings.
                        child = data.GetMatchingChildData(childState.Identifier, childState.Index);
                    }
                    catch (System.Exception)
                    {
                        child = null;
                    }
                    if (child != null)
                    {
                        // Marks this live child as handled so the default-expansion pass below
                        // leaves it in the state its saved node gave it.
                        expandedChildren.Add(child.Identifier);
                        childState.RestoreExpandedState(child);
                    }
                }

                // Only default-expanding children with no saved node are expanded here.
                foreach (var grandchild in data.GetChildrenExpandedByDefault())
                {
                    if (!expandedChildren.Contains(grandchild.Identifier))
                        grandchild.Expand();
                }
            }
        }
    }
}
