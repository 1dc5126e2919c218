/*
 * Dual COM interface the host uses to drive the step insertion control: Initialize binds it to an
 * engine, executions and a palette mode, Cleanup pairs with it, and the other members handle
 * sizing, focus, key routing, type refreshes and saved layout. Because the interface is dual,
 * vtable clients depend on member order, so new members belong at the end.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    /// <summary>
    /// COM interface of the step insertion control.
    /// </summary>
    [Guid("E9F7540D-0377-4fac-8949-657D7C29CE6F")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IStepInsertCtrlNet
    {
        IntPtr WndHandle { get; }
        bool ContainsFocus { get; }
        Color BackColor { get; set; }
        StepInsertCtrlNet.TemplatesViewNet TemplatesViewControl { get; }
        PropertyObjectFile SelectedFile { get; set; }
        PropertyObjectFile TemplatesFile { get; }
        StepInsertCtrlNet.PaletteMode Mode { get; set; }
        bool PreventEditing { get; set; }
        bool HandleTab(bool shiftKeyPressed);
        bool HandleDialogKeys(int keyPressed);
        void Focus(bool tabKeyPressed, bool shiftTabKeyPressed);
        void Initialize(Engine engine, NationalInstruments.TestStand.Interop.UI.Executions executions, StepInsertCtrlNet.PaletteMode mode);
        void Cleanup();
        void ReSize(int cx, int cy);
        void UpdateStepTypesTreeNodes(bool useCacheIfExists);
        void UpdateForTypeAddedOrRemoved(bool added, PropertyObject type, PropertyObjectFile propertyObjectFile);
        void UpdateForChangedType(PropertyObject type);
        /// <summary>
        /// FileClosed takes an integer file id, the same kind of key that
        /// ITSApplication.GetFileHolder(int) accepts.
        /// </summary>
        void FileClosed(int fileId);
        void Enable();
        void Disable();
        void UpdateSelectionForAdapterToolbar();
        void RefreshAdapterToolbar();
        /// <summary>
        /// The string from GetLayoutAsString is the form SetLayoutAsString takes, so a host can
        /// persist it and pass it back later.
        /// </summary>
        string GetLayoutAsString();
        void SetLayoutAsString(string layout);
        /// <summary>
        /// The splitter ratio is a float that is set here and read back by GetSplitterRatio.
        /// </summary>
        void SetSplitterRatio(float ratio);
        void ExpandStepTypes();
        void CollapseStepTypes();
        void ExpandTemplates();
        void CollapseTemplates();
        float GetSplitterRatio();
        bool IsStepTypesExpanded();
        bool IsTemplatesOrConfigsExpanded();
        bool IOConfigurationTabVisible { get; set; }
        StepInsertCtrlNet.IOConfigurationsViewNet IOConfigurationsViewControl { get; }
        void SetFocusOnIOConfiguration(string ioConfigName);
        void NotifyIOConfigurationViewForCleanup();
    }
}
