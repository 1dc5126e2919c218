/*
 * Modifying method that inserts objects into a step's parameter array at given offsets; undoing it
 * deletes the same offsets. The array is found through the static lookup path set in
 * PropertyPanelControlWithDragDrop.Initialize. The arguments are a list of row indices and a
 * parallel list of objects of the same length.
 */
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;
using System.Diagnostics;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>Modifying method specifier for PropertyPanelControlWithDragDrop Insert method.</summary>
    public class PropertyPanelControlWithDragDropInsertMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        /// <summary> </summary>
        public PropertyPanelControlWithDragDropInsertMethodSpecifier()
            : base()
        {
        }

        /// <summary></summary>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, params object[] arguments)
        {
            IList<int> insertionRows = ((IList<int>)arguments[0]);
            IList<PropertyObject> propObjs = ((IList<PropertyObject>)arguments[1]);

            // Returns false and changes nothing when the step has no array at the lookup path.
            PropertyObject parametersArray = ((Step)stepObject).AsPropertyObject().GetPropertyObject(PropertyPanelControlWithDragDrop.mParametersLookup, 0);
            if (parametersArray == null)
                return false;

            Debug.Assert(insertionRows.Count == propObjs.Count);

            int Count = insertionRows.Count;
            // Indices are applied in list order; with the ascending, consecutive indices that
            // InsertData builds, each object lands right after the previous one.
            for (int i = 0; i < Count; ++i)
                parametersArray.SetPropertyObjectByOffset(insertionRows[i], 1, propObjs[i]);

            return true;
        }

        /// <summary>Gets property values for undo.</summary>
        public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
        {
            // The insertion indices themselves are the undo state, because undoing means deleting
            // those rows.
            IList<int> undoData = ((IList<int>)arguments[0]);

            return undoData;
        }

        /// <summary>Restores property values for undo.</summary>
        public override void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
        {
            // For indices [3, 4], row 4 is deleted before row 3, so both deletions hit the
            // inserted rows.
            IList<int> undoData = ((IList<int>)stateObject);

            PropertyObject parametersArray = ((Step)stepObject).AsPropertyObject().GetPropertyObject(PropertyPanelControlWithDragDrop.mParametersLookup, 0);
            if (parametersArray == null)
                return;

            // Delete items in reverse order so that indexes aren't affected by erasure.
            for (int i = undoData.Count - 1; i >= 0; --i)
                parametersArray.DeleteElements(undoData[i], 1, 2);
        }

    }
}
