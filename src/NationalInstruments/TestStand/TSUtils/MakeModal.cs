using System;

using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSUtils
{
    /// <summary>
    /// Notifies the engine that a modal dialog starts on creation and that it ends on Dispose().
    /// </summary>
    public class MakeModal : IDisposable
    {
        private Engine mEngine;
        private int mModalID;

        public MakeModal(Engine engine)
        {
            mEngine = engine;
            bool shouldAbort;
            // The returned ID must be passed back to NotifyEndOfModalDialog; shouldAbort is
            // ignored.
            mModalID = mEngine.NotifyStartOfModalDialogEx(null, out shouldAbort);
        }

        /// <summary>
        /// Explicit implementation, so the scope is ended only through a using block or a cast to
        /// IDisposable.
        /// </summary>
        void IDisposable.Dispose()
        {
            mEngine.NotifyEndOfModalDialog(mModalID);
        }
    }
}
