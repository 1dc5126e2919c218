using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This is the base class for all method invoker classes.
    /// </summary>
    public abstract class MethodInvokerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MethodInvokerBase"/> class
        /// </summary>
        /// <param name="selectedObjects">The selected objects</param>
        protected MethodInvokerBase(ISelectedObjects selectedObjects)
        {
            // The selection is stored as given; derived invokers decide whether to copy it.
            mSelectedObjects = selectedObjects;
        }

        /// <summary>
        /// Gets the selected objects
        /// </summary>
        protected ISelectedObjects SelectedObjects
        {
            get { return mSelectedObjects; }
        }

        private ISelectedObjects mSelectedObjects;
    }
}
