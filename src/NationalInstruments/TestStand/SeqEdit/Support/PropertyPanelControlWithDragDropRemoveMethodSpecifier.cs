/*
 * Modifying method that deletes rows from a step's parameter array and keeps references to the
 * deleted objects so that undo can put them back. Invoke takes an ascending list of row indices,
 * which is what the panel's ordered selection list supplies, and deletes from the highest index
 * down. GetStateForUndo runs against the unchanged array and pairs the indices with the objects
 * found at them. RestoreStateForUndo reinserts each object at its index in ascending order.
 */
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>Modifying method specifier for PropertyPanelControlWithDragDrop Remove method.</summary>
    public class PropertyPanelControlWithDragDropRemoveMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        /// <summary> </summary>
        public PropertyPanelControlWithDragDropRemoveMethodSpecifier()
            : base()
        {
        }

        /// <summary></summary>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, params object[] arguments)
        {
            // The list must be ascending for the reverse loop to keep the remaining indices valid.
            IList<int> undoData = (IList<int>)arguments[0];

            PropertyObject parametersArray = ((Step)stepObject).AsPropertyObject().GetPropertyObject(PropertyPanelControlWithDragDrop.mParametersLookup, 0);

            // A missing array is reported as success, with nothing deleted.
            if (parametersArray == null)
                return true;

            // Delete items in reverse order so that indexes aren't affected by erasure.
            for (int i = undoData.Count - 1; i >= 0; --i)
                parametersArray.DeleteElements(undoData[i], 1, 2);

            return true;
        }

        /// <summary>Gets property values for undo.</summary>
        public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
        {
            // Has to run before Invoke, because it reads the objects still sitting at those
            // indices.
            IList<int> undoData = (IList<int>)arguments[0];
            // Stays empty when the array is missing, while the indices are still returned.
            IList<PropertyObject> retData = new List<PropertyObject>();

            PropertyObject parametersArray = ((Step)stepObject).AsPropertyObject().GetPropertyObject(PropertyPanelControlWithDragDrop.mParametersLookup, 0);
            if (parametersArray != null)
            {
                foreach (int item in undoData)
                {
                    // Get a reference to the deleted items.
                    retData.Add(parametersArray.GetPropertyObjectByOffset
                        (item, 0));
                }
            }
            // Must also return the selection so that it can be restored upon undo.
            return new KeyValuePair<IList<int>, IList<PropertyObject>>(undoData, retData);
        }

        /// <summary>Restores property values for undo.</summary>
        public override void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
        {
            // Reinserting in ascending order rebuilds the original layout: for rows [a, b, c, d,
            // e] with 1 and 3 removed, inserting b at 1 and then d at 3 turns [a, c, e] back into
            // [a, b, c, d, e].
            IList<int> undoData = ((KeyValuePair<IList<int>, IList<PropertyObject>>)stateObject).Key;
            IList<PropertyObject> reinsertData = ((KeyValuePair<IList<int>, IList<PropertyObject>>)stateObject).Value;

            PropertyObject parametersArray = ((Step)stepObject).AsPropertyObject().GetPropertyObject("Parameters", 0);
            if (parametersArray == null)
                return;

            int Count = undoData.Count;
            for (int i = 0; i < Count; ++i)
                parametersArray.SetPropertyObjectByOffset(undoData[i], 1, reinsertData[i]);
        }
    }
}
