/*
 * Dual COM interface the host uses to drive the variables view: Initialize binds it to a root
 * property object, an engine, executions and view managers, and Cleanup pairs with it. View state
 * leaves and returns through PreventGCWrapper objects, so a host saves expansion, selection or
 * scroll state with one call and hands the same wrapper back to restore it. Clipboard commands
 * come as Can and Do pairs. As a dual interface, member order is part of the COM contract.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    /// <summary>
    /// COM interface of the variables view control.
    /// </summary>
    [Guid("BA3B6CA9-4AE4-4e4f-A3EE-E56E45A8EB41")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IVariablesViewNet
    {
        IntPtr WndHandle { get; }
        bool ContainsFocus { get; }
        Color BackColor { get; set; }
        bool Focus();
        void BeginUpdate();
        void EndUpdate();
        bool HasLocation(Locations locations);
        bool GotoLocation(Locations locations, bool setFocus);
        void ReSize(int cx, int cy);
        PropertyObject GetRoot();
        void SetRoot(PropertyObject newRoot);
        void SetSelectedSteps(object selectedSteps);
        void Rebuild();
        void RefreshViews(bool valueChangeOnly);
        PreventGCWrapper GetExpandedStateWrapper();
        /// <summary>
        /// The ByIndex forms save and restore the state of a single top-level node, chosen by
        /// topLevelNodeIndex.
        /// </summary>
        PreventGCWrapper GetExpandedStateWrapperByIndex(int topLevelNodeIndex);
        void RestoreExpandedState(PreventGCWrapper savedStateWrapper);
        void RestoreExpandedStateByIndex(PreventGCWrapper savedStateWrapper, int topLevelNodeIndex);
        PreventGCWrapper GetSelectionStateWrapper();
        void RestoreSelectionState(PreventGCWrapper selectionListWrapper);
        void Initialize(PropertyObject root, Engine engine, NationalInstruments.TestStand.Interop.UI.Executions executions, NationalInstruments.TestStand.Interop.UI.SequenceFileViewMgr sequenceFileViewMgr, NationalInstruments.TestStand.Interop.UI.ExecutionViewMgr executionViewMgr, string nameColumnString);
        void Cleanup();
        PreventGCWrapper GetScrollStateWrapper();
        void SetScrollState(PreventGCWrapper savedScrollStateWrapper);
        /// <summary>
        /// AcceptsInsertions returns its answer as a bool and names the insertion target through
        /// the out string.
        /// </summary>
        bool AcceptsInsertions(out string objectToInsertInto);
        void Disable();
        void Enable();
        void SetContextMenuType(bool complex);
        bool CanCopy();
        void DoCopy();
        bool CanCut();
        void DoCut();
        bool CanDelete();
        void DoDelete();
        bool CanPaste();
        void DoPaste();
        bool CanRename();
        void DoRename();
        bool CanSelectAll();
        void DoSelectAll();
        void RestoreDefaultExpandedState();
    }
}
