/*
 * Lets an undo item that already belongs to one undo stack be pushed onto a second stack by
 * wrapping it in a proxy. Every descriptive property is forwarded to the wrapped item. The proxy
 * keeps its own containing stack, and its Undo and Redo run the wrapped item's stack rather than
 * the wrapped item alone.
 */
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class ProxyUndoItem : IUndoItem
    {
        /// <summary>
        /// The stack this proxy is pushed onto, kept apart from the stack of the wrapped item.
        /// </summary>
        private UndoStack mContainingStack;
        private IUndoItem mOperatingItem;

        public ProxyUndoItem(IUndoItem operatingItem)
        {
            mOperatingItem = operatingItem;
        }

        #region IUndoItem Interface

        public bool CanUndo
        {
            get
            {
                return mOperatingItem.CanUndo;
            }
        }

        public bool CanRedo
        {
            get
            {
                return mOperatingItem.CanRedo;
            }
        }

        /// <summary>
        /// Calls Undo on the wrapped item's own stack, so the action that runs is whatever that
        /// stack undoes next.
        /// </summary>
        public void Undo()
        {
            mOperatingItem.UndoStack.Undo();
        }

        public void Redo()
        {
            mOperatingItem.UndoStack.Redo();
        }

        public string UndoDescription
        {
            get
            {
                return mOperatingItem.UndoDescription;
            }
        }

        public string RedoDescription
        {
            get
            {
                return mOperatingItem.RedoDescription;

            }
        }

        public PropertyObjectFile EditedFile
        {
            get
            {
                return mOperatingItem.EditedFile;
            }
        }

        public PropertyObject[] EditedObjects
        {
            get
            {
                return mOperatingItem.EditedObjects;
            }
        }

        public EditKinds UndoEditKind
        {
            get
            {
                return mOperatingItem.UndoEditKind;
            }
        }

        public EditKinds RedoEditKind
        {
            get
            {
                return mOperatingItem.RedoEditKind;
            }
        }

        /// <summary>
        /// Not forwarded: this holds the proxy's own stack, so the wrapped item keeps its original
        /// one.
        /// </summary>
        public UndoStack UndoStack
        {
            get
            {
                return mContainingStack;
            }
            set
            {
                mContainingStack = value;
            }
        }

        public bool RefreshEnabled
        {
            get
            {
                return mOperatingItem.RefreshEnabled;
            }
            set
            {
                mOperatingItem.RefreshEnabled = value;
            }
        }

        public Locations PreEditLocations
        {
            get
            {
                return mOperatingItem.PreEditLocations;
            }
        }

        public Locations PostEditLocations
        {
            get
            {
                return mOperatingItem.PostEditLocations;
            }
        }

        public int PreEditChangeCount
        {
            get
            {
                return mOperatingItem.PreEditChangeCount;
            }
        }

        public int PostEditChangeCount
        {
            get
            {
                return mOperatingItem.PostEditChangeCount;
            }
        }
        #endregion IUndoItem Interface

        /// <summary>
        /// An item with no stack is pushed as it is. An item that already has a stack is wrapped in
        /// a proxy, so it can sit on this stack while keeping its original one.
        /// </summary>
        public static void AddToStackCreatingProxyIfNecessary(UndoStack stack, IUndoItem item)
        {
            if (item.UndoStack == null)
            {
                stack.Push(item);
            }
            else
            {
                IUndoItem proxyItem = new ProxyUndoItem(item);

                stack.Push(proxyItem);
            }
        }
    }
}
