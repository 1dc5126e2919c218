using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Specifies a method that does not modify the object it is invoked on.
    /// </summary>
    public interface INonModifyingMethodSpecifier
    {
        /// <summary>
        /// Invokes the method on the specified property object.
        /// </summary>
        void Invoke(int index, PropertyObject rootPropertyObject, ref object returnValue, ref object invokeData, params object[] arguments);
    }
}
