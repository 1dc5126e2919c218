/*
 * Enumerations, constants and interfaces shared by the module panel: direction and mode choices
 * for property nodes, grid column ids, lookup keys with fixed indexes, and the node tree
 * contracts. INodeItem and INodeItems form a tree in which each item exposes its children as an
 * indexed collection with a count. ISelectModule works over that tree. It supplies the root item
 * and the folder separator characters, filters items with IsValidNode, and receives callbacks as
 * tree nodes are added or cleared and when an item is picked.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.Controls.AxControls;
using NationalInstruments.TestStand.Interop.Controls;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ST = NationalInstruments.TestStand.Interop.Controls;

namespace ModuleUI
{
    #region Stand Alone

    public enum PropertyNodeDirections
    {
        PropertyNodeDirection_In,
        PropertyNodeDirection_Out,
        PropertyNodeDirection_Default
    };

    public enum PropertyNodeOperationModes
    {
        PropertyNodeOperationMode_Default,
        PropertyNodeOperationMode_Restricted
    };

    public enum ColumnId
    {
        Name,
        Type,
        Direction,
        Default,
        Value,
        String,
        StringArray,
        Complex,
        Log
    }
    #endregion

    #region Internal Enumerations

    /// <summary>
    /// Its values start at 10, so they stay apart from the public ColumnId values 0 through 8 if
    /// both sets are used as column ids.
    /// </summary>
    internal enum ColumnID
	{
		PropertyName = 10,
		PropertyDirection = 11
	}

    internal static class BLVPanelConstants
    {
        internal const string AdapterTranslationCategory = "LVNXG_ADAPTER";
        internal const string StepModuleTranslationCategory = "STEP_MODULE_LVNXG_SETTINGS";
        internal const string BLVStepAdditions = "GVIStepAdditions";
        /// <summary>
        /// A complex value is shown as two child rows, real at index 0 and imaginary at index 1, so
        /// ComplexChildCount has to match those two row numbers.
        /// </summary>
        internal const int ComplexChildCount = 2;
        internal const int ComplexImaginaryRowNumber = 1;
        internal const int ComplexRealRowNumber = 0;
        internal const string AdapterIconFileName = "LVNXGAdapt.ico";
        /// <summary>
        /// Project editing takes exactly one argument, which is read at index 0.
        /// </summary>
        internal const int EditProjectArgumentsCount = 1;
        internal const int EditProjectArgumentIndex = 0;
        internal const int FirstSelectedStepIndex = 0;
        internal const string RealPartLookupString = "ComplexParts.Real.";
        internal const string ImaginaryPartLookupString = "ComplexParts.Imaginary.";
        internal const string CreateProjectLookupString = "CREATE_PROJECT";
        internal const string EditProjectLookupString = "EDIT_PROJECT";
        internal const string CreateGVILookupString = "CHANGE_CREATE_CODE";
        internal const string EditGVILookupString = "EDIT_LVNXGVI";
    }

    public enum BLVNodeItemType
    {
        All,
        VirtualInstrument,
        Component,
        Favourties,
        Project,
        Namespace,
        Target
    }
    #endregion

    #region Exposed NodeTree Classes

    internal interface INodeItem
    {
        INodeItems NodeItems
        { get; }

        System.Drawing.Bitmap GetHelpImage();

        string GetHelpDescription();

        string GetPath();

        string GetQualifiedName();

        string GetDisplayName();

        string GetTarget();

        BLVNodeItemType GetNodeItemType();
    }

    internal interface INodeItems
    {
        INodeItem GetItem(int index);
        int Count
        {
            get;
        }
    }
    internal interface ISelectModule
    {
        void SelectRelevantNode();
        void ExpandRootNode(System.Windows.Forms.TreeNode rootNode);
        bool IsValidNode(INodeItem nodeItem);
        void SetInformation(INodeItem nodeItem);
        void OnAddNode(System.Windows.Forms.TreeNode currentNode);
        void OnClearNodes();
        List<char> GetFolderSeparators();
        INodeItem GetRootItem();

        /// <summary>
        /// Handles an item that was selected from the module.
        /// </summary>
        /// <param name="nodeItem"></param>
        void ItemSelectedFromModule(INodeItem nodeItem);
    }
    #endregion
}
