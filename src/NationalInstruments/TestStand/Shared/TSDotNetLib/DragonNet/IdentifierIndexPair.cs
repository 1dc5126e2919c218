/*
 * Serializable step of a selection path: a child's identifier together with its index under its
 * parent.
 */
using System;

namespace NationalInstruments.TestStand.Shared.TSDotNetLib.DragonNet
{
    [Serializable]
    internal sealed class IdentifierIndexPair
    {
        public object Identifier;
        public int Index;

        public IdentifierIndexPair(object identifier, int index)
        {
            Identifier = identifier;
            Index = index;
        }
    }
}
