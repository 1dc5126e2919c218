/*
 * Presents the items of a file on disk as a two-level node tree: a root node named after the file,
 * whose children are item strings obtained from the LabVIEW NXG adapter. Reload fills the child
 * list only when the file exists, and until it has done so the root reports no children. Each
 * child shows the last colon-separated part of its string but keeps the whole string as its path
 * and qualified name.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
internal class GLLRootNodeItem : BaseNodeItem
{
    private NationalInstruments.TestStand.Interop.API.Engine mEngine;
    /// <summary>
    /// Item strings from the last Reload that found the file; null until then, which GLLNodeItems
    /// treats as an empty list.
    /// </summary>
    private string[] mItems;
    private string mGllAbsolutePath = string.Empty;
    private string mGllName = string.Empty;

    public GLLRootNodeItem(NationalInstruments.TestStand.Interop.API.Engine engine, string absolutePath)
    {
        mEngine = engine;
        mGllAbsolutePath = absolutePath;
        // The display name is just the file-name part of the path, e.g. dir\x.ext gives x.ext.
        mGllName = System.IO.Path.GetFileName(absolutePath);
    }

    public void Reload()
    {
        var lvnxgAdapter =
            mEngine.GetAdapterByKeyName("LabVIEW NXG Adapter") as
                NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNXGAdapter;
        // The adapter is not queried when the file is absent, so any item list from an earlier
        // Reload stays in place.
        if (System.IO.File.Exists(mGllAbsolutePath)) mItems = lvnxgAdapter.GetItemsInGLL(mGllAbsolutePath);
    }

    /// <summary>
    /// Each read builds a new GLLNodeItems over the current array, so the result of a later Reload
    /// shows up without any cache to reset.
    /// </summary>
    public override INodeItems NodeItems => GetNodeItems();

    public INodeItems GetNodeItems()
    {
        return new GLLNodeItems(mItems);
    }

    public override string GetDisplayName()
    {
        return mGllName;
    }

    public override BLVNodeItemType GetNodeItemType()
    {
        return BLVNodeItemType.Component;
    }
}

internal class GLLNodeItems : INodeItems
{
    private string[] mItems;

    internal GLLNodeItems(string[] items)
    {
        mItems = items;
    }

    private GLLNodeItems()
    {
    }

    public int Count
    {
        get
        {
            // Reports zero children rather than failing when no item list has been loaded.
            if (mItems != null)
                return mItems.Length;
            return 0;
        }
    }

    public INodeItem GetItem(int index)
    {
        // Wraps the string at index in a new item on each call; an index outside the array throws
        // from the array access.
        if (mItems != null)
            return new GLLNodeItem(mItems[index]);
        return null;
    }
}

internal class GLLNodeItem : BaseNodeItem
{
    private string mItem = string.Empty;

    internal GLLNodeItem(string item)
    {
        mItem = item;
    }

    private GLLNodeItem()
    {
    }

    public override string GetPath()
    {
        return mItem;
    }

    public override BLVNodeItemType GetNodeItemType()
    {
        return BLVNodeItemType.VirtualInstrument;
    }

    public override string GetQualifiedName()
    {
        return mItem;
    }

    public override string GetDisplayName()
    {
        // Only the segment after the last colon is shown, e.g. "a:b:c" displays as "c".
        if (mItem.Contains(':'))
        {
            var itemNames = mItem.Split(':');
            return itemNames[itemNames.Length - 1];
        }

        return mItem;
    }
}
}
