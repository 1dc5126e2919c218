using System;
using System.Runtime.InteropServices;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    /// <summary>
    /// Keeps an object alive until its reference is released.
    /// </summary>
    [Guid("67396522-0E67-4c62-8781-EAB8485B77FA")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IPreventGC
    {
        /// <summary>
        /// The object stays alive until ReleaseRef is called, and it must be called once to release
        /// it.
        /// </summary>
        void ReleaseRef();
    }
}
