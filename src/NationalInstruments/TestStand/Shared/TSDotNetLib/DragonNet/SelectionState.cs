/*
 * Records the route from a tree's root to a selected Data item as identifier-index pairs, root
 * side first, and hands that route out by enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DragonNet;

namespace NationalInstruments.TestStand.Shared.TSDotNetLib.DragonNet
{
    [Serializable()]
    sealed class SelectionState : IEnumerable<IdentifierIndexPair>
    {
        IList<IdentifierIndexPair> PathToSelection { get; set; }
        object SelectedIdentifier { get; set; }

        public SelectionState(Data data)
        {
            PathToSelection = new List<IdentifierIndexPair>();
            // Null data leaves an empty path and a null SelectedIdentifier.
            if (data != null)
            {
                SelectedIdentifier = data.Identifier;

                // Each step is inserted at the front and the parentless root is left out, so root
                // to A to B yields the pairs [A, B].
                for (; data != null && data.GetParentData() != null; data = data.GetParentData())
                    PathToSelection.Insert(0, new IdentifierIndexPair(data.Identifier, data.Index));
            }
        }

        public IEnumerator<IdentifierIndexPair> GetEnumerator()
        {
            return PathToSelection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return PathToSelection.GetEnumerator();
        }
    }
}
