/*
 * Captures which nodes of a Data tree are open as a tree of ExpandedStateNode objects rooted at an
 * unnamed node, and later replays that state onto a live Data tree through RestoreExpandedState.
 */
using System;

namespace NationalInstruments.TestStand.Shared.TSDotNetLib.DragonNet
{
    [Serializable()]
    public sealed class ExpandedState
    {
        private ExpandedStateNode Root { get; set; }

        public ExpandedState(bool isExpanded = false)
        {
            Root = new ExpandedStateNode("", -1, isExpanded);
        }

        public ExpandedState(global::DragonNet.Data data)
        {
            // Null data yields a root recorded as expanded with no children.
            if (data != null)
                Root = new ExpandedStateNode("", -1, data);
            else
                Root = new ExpandedStateNode("", -1, true);
        }

        public void RestoreExpandedState(global::DragonNet.Data data)
        {
            Root.RestoreExpandedState(data);
        }


    }
}
