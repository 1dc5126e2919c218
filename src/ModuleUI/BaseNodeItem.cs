/*
 * Supplies default node-item behaviour and a namespace item for tree nodes that group items by
 * qualified-name segments. BaseNodeItem answers every query with an empty string, a null image or
 * null children, so subclasses override only what they hold.
 */
using System.Drawing;

namespace ModuleUI
{
    abstract class BaseNodeItem : INodeItem
    {
        public abstract BLVNodeItemType GetNodeItemType();
        public virtual string GetDisplayName()
        {
            return string.Empty;
        }
        public virtual string GetHelpDescription()
        {
            return string.Empty;
        }
        public virtual Bitmap GetHelpImage()
        {
            return null;
        }
        public virtual string GetPath()
        {
            return string.Empty;
        }
        public virtual string GetQualifiedName()
        {
            return string.Empty;
        }
        public virtual string GetTarget()
        {
            return string.Empty;
        }
        /// <summary>
        /// Null children make ParseNodes stop descending at any item that does not override this.
        /// </summary>
        public virtual INodeItems NodeItems
        {
            get
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Created by the select-module control for each intermediate qualified-name segment: the
    /// qualified name is the joined prefix and the display name is the segment itself.
    /// </summary>
    class NamespaceNodeItem : BaseNodeItem
    {
        public override string GetQualifiedName()
        {
            return mQualifiedName;
        }
        
        public override string GetDisplayName()
        {
            return mDisplayName;
        }
        public override BLVNodeItemType GetNodeItemType()
        {
            return BLVNodeItemType.Namespace;
        }

        public NamespaceNodeItem(string qualifiedName, string displayName)
        {
            mQualifiedName = qualifiedName;
            mDisplayName = displayName;
        }

        /// <summary>
        /// The private parameterless constructor leaves only the two-argument one usable from
        /// outside.
        /// </summary>
        private NamespaceNodeItem() { }

        private string mDisplayName;
        private string mQualifiedName;
    }
}
