using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Specifies a method that modifies an object of the given type and
    /// supports undo and redo of that modification.
    /// </summary>
    public interface IModifyingMethodSpecifier<TSelectedObject>
    {
        /// <summary>
        /// Returns an object holding the state needed to undo the method call.
        /// </summary>
        object GetStateForUndo(TSelectedObject rootPropertyObject, object[] arguments);

        /// <summary>
        /// Restores the state previously returned by GetStateForUndo.
        /// </summary>
        void RestoreStateForUndo(TSelectedObject rootPropertyObject, object stateObject);

        /// <summary>
        /// Returns True if the undo state is also used to redo the method call.
        /// </summary>
        bool UseUndoStateForRedo();

        /// <summary>
        /// Invokes the method on the specified object.
        /// </summary>
        bool Invoke(int index, TSelectedObject rootPropertyObject, ref object invokeData, object[] arguments);
    }

    /// <summary>
    /// The form of IModifyingMethodSpecifier that works on property objects.
    /// </summary>
    public interface IModifyingMethodSpecifier : IModifyingMethodSpecifier<PropertyObject>
    {
    }
}
