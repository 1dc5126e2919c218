namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;

    using NationalInstruments.TestStand.Interop.API;
    using NationalInstruments.TestStand.Interop.UI;
    using NationalInstruments.TestStand.IOConfigurationFramework;
    using NationalInstruments.TestStand.IOConfigurationUI;
    using NationalInstruments.TestStand.Shared.TSDotNetLib.DragonNet;
    using NationalInstruments.TestStand.TSUtils;

    using DragonNet = NationalInstruments.TestStand.Shared.TSDotNetLib.DragonNet;
    using global::DragonNet;

    /// <summary>
    /// This class is a .NET alternative to the VariablesView control.
    /// </summary>
    [
    Guid("582C37C0-80A1-4d49-8645-21B2919F5DCE"),
    ClassInterface(ClassInterfaceType.None),
    ProgId("NationalInstruments.TestStand.TSDotNetUIControls.VariablesViewNet"),
    ComSourceInterfaces(typeof(DVariablesViewNet)),
    ComVisible(true)
    ]
    public partial class VariablesViewNet : UserControl, IVariablesViewNet, IEditSupport, IFocusObjectSupport
    {
        #region Special String Constants

        /// <summary>
        /// The name of the variable that represents the run state of a sequence file.
        /// </summary>
        public const string RunState = "RunState";
        /// <summary>
        /// The name of the variable that represents the local variables of a sequence.
        /// </summary>
        public const string Locals = "Locals";
        /// <summary>
        /// The name of the variable that represents the parameters of a sequence.
        /// </summary>
        public const string Parameters = "Parameters";
        /// <summary>
        /// The name of the variable that represents the currently executing step of a sequence.
        /// </summary>
        public const string Step = "Step";
        /// <summary>
        /// The name of the variable that represents the current sequence context.
        /// </summary>
        public const string ThisContext = "ThisContext";
        /// <summary>
        /// The name of the variable that represents the file globals of a sequence file.
        /// </summary>
        public const string FileGlobals = "FileGlobals";
        /// <summary>
        /// The name of the variable that represents the station globals.
        /// </summary>
        public const string StationGlobals = "StationGlobals";
        /// <summary>
        /// The name of the variable that represents the engine.
        /// </summary>
        public const string EngineString = "Engine";
        /// <summary>
        /// For internal use only.
        /// File globals of current sequence file are added to station globals with this ancestry level.
        /// </summary>
        public const int AllowInternalAccess = 0x3E9;

        /// <summary>
        /// Property flag values used by this control.
        /// </summary>
        private const int PropFlagPassByReference = 0x4;
        private const int PropFlagHidden = 0x8;
        private const int PropFlagDontCheckType = 0x80;
        private const int PropFlagPropagate = 0x100;
        private const int PropFlagPermitPropagation = 0x200;
        private const int TypeFlagLVClass = 0x20000;

        #endregion

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Default expand for root group.
        /// </summary>
        protected bool mProvideDefaultExpansion = true;

        /// <summary>
        /// Context menu that is temporarily displayed.  Enclosing class is 
        /// responsible for assigning one to this variables view and disposing it.
        /// </summary>
        private ContextMenu mTemporaryContextMenu = null;

        /// <summary>
        /// The columns to display.
        /// </summary>
        private VariablesViewColumn[] mColumns = null;

        /// <summary>
        /// The drag target to use when we are the source of the drag.
        /// </summary>
        public static VariablesViewNet DragStart = null;

        /// <summary>
        /// The target when we are the recipient of the drop.
        /// </summary>
        public static VariablesViewNet DropRecipient = null;

        /// <summary>
        /// The row the drag event occured on.
        /// </summary>
        public static int DropRow = -1;

        /// <summary>
        /// True if this variables view is in a valid drag.
        /// </summary>
        protected bool mDragging;

        /// <summary>
        /// The PropertyObjects that are involved in the current drag operation.
        /// </summary>
        public static List<PropertyObject> DraggedPropertyObjects = new List<PropertyObject>();

        /// <summary>
        /// VariablesViewData objects that wrap the PropertyObjectsthat are involved in the 
        /// current drag operation.
        /// </summary>
        public static List<Data> DraggedData = new List<Data>();

        /// <summary>
        /// True to insert new items below the target row.
        /// </summary>
        public static bool InsertBelow = true;

        /// <summary>
        /// True to force a garbage collection after the view is rebuilt.
        /// </summary>
        private bool mCallGCOnRebuild = true;

        /// <summary>
        /// True if the root data has been rebuilt.
        /// </summary>
        private bool mRebuilt;
        /// <summary>
        /// Wraps the DragonIIWndPropertyPanelNet dotnet class.
        /// </summary>
        protected WndPropertyPanel mWndPropertyPanel;
        /// <summary>
        /// The current engine object.
        /// </summary>
        protected Engine mEngine;
        /// <summary>
        /// The current executions collection.
        /// </summary>
        private Executions mExecutions;
        /// <summary>
        /// The collection of selected steps for the currently selected number.
        /// </summary>
        private ICollection mSelectedSteps = null;
        /// <summary>
        /// The root of our data tree.
        /// </summary>
        protected VariablesViewData mRoot;
        /// <summary>
        /// Indicates whether we are set to support undoing.
        /// </summary>
        protected bool mSupportUndo = false;
        /// <summary>
        /// Indicates whether we are set to be a locked file viewer.
        /// </summary>
        private bool mLocked = false;
        /// <summary>
        /// The file view manager.
        /// </summary>
        private SequenceFileViewMgr mSequenceFileViewMgr = null;
        /// <summary>
        /// The execution view manager.
        /// </summary>
        private ExecutionViewMgr mExecutionViewMgr = null;
        /// <summary>
        /// The application manager.
        /// </summary>
        private ApplicationMgr mApplicationMgr = null;

        /// <summary>
        /// Indicates whether the root is sorted.
        /// </summary>
        private bool mSortRoot;

        /// <summary>
        /// Indicates whether the control is part of Majik application.
        /// </summary>
        private bool mHostedAsMajikControl = false;

        /// <summary>
        /// The newly inserted item.
        /// </summary>
        private PropertyObject mNewlyInsertedItem = null;

        /// <summary>
        /// Is true during the period after the AddPropertyObject call on the selected PropertyObjects
        /// and before the SelectionChanged event is returned. This is needed so that the view does not
        /// rebuild itself due to its edits caused by the new selection
        /// </summary>
        private bool mUpdatingSelection;

        /// <summary>
        /// Determines whether the view shows the simple context menu.
        /// </summary>
        private bool mUseSimpleContextMenu;

        /// <summary>
        /// Is true during the period when GotoLocation_Internal is executing. At the end of this 
        /// function SelectedPropertyObjects are returned to the Managers. This is needed so that just before
        /// the VariablesView control is disposed (before GotoLocation_Internal is called) 
        /// SelectedPropertyObjects are not set by the SelectionChanging of WndPropertyPanel.
        /// </summary>
        private bool mHandlingGotoLocation;

        /// <summary>
        /// The name component that comes after the magic prefix to CVI-generated DLL names.
        /// </summary>
        public const string TSEngineDllName = "TSEngine.dll";

        /// <summary>
        /// Returns true if the object reference contains a property object and false if the object reference does not.
        /// </summary>
        [
        DllImport(TSEngineDllName, EntryPoint = "TEDoesObjectReferenceContainAPropertyObject", CallingConvention = CallingConvention.Cdecl),
        ]
        public static extern bool TEDoesObjectReferenceContainAPropertyObject(IntPtr propertyObject);

        /// <summary>
        /// Returns true if the object reference contains NULL. Note that this is different from the object reference
        /// being set to nothing in VB.
        /// </summary>
        [
        DllImport(TSEngineDllName, EntryPoint = "TEDoesObjectReferenceContainANULLPtr", CallingConvention = CallingConvention.Cdecl),
        ]
        public static extern bool TEDoesObjectReferenceContainANULLPtr(IntPtr propertyObject);

        #region Delegates and events

        public delegate void COMKeyDownEventHandler(int keyValue, int state);
        public delegate void EditingFileEventHandler(EditingFileEventArgs e);
        public delegate void FileEditedEventHandler(FileEditedEventArgs e);
        public delegate void ForceRefreshEventHandler(System.EventArgs e);
        public delegate void ResolveShortcutHandler(ResolveShortcutArgs e);
        private delegate void StartEditingLocationHandler(Location location, int selectedRow, int selectedColumn);
        public delegate void UpdateTSConfigurationFileHandler(UpdateTSConfigFileEventArgs e);

        /// <summary>
        /// Occurs before file editing.
        /// </summary>
        [Category("Action"), Description("Occurs before file editing.")]
        public event EditingFileEventHandler EditingFile;

        /// <summary>
        /// Occurs after file editing.
        /// </summary>
        [Category("Action"), Description("Occurs after file editing.")]
        public event FileEditedEventHandler FileEdited;

        /// <summary>
        /// Occurs when deciding whether the file is editable.
        /// </summary>
        [Category("Action"), Description("Occurs when deciding whether the file is editable.")]
        public event EditingFileEventHandler CanEditFile;

        /// <summary>
        /// Occurs when the application should refresh all views.
        /// </summary>
        [Category("Action"), Description("Occurs when the application should refresh all views.")]
        public event ForceRefreshEventHandler ForceRefresh;

        /// <summary>
        /// KeyDown event handler for the COM interface.
        /// </summary>
        [Category("Action"), Description("KeyDown event handler for the COM interface.")]
        public event COMKeyDownEventHandler COMKeyDown;

        /// <summary>
        /// Occurs when the control needs to update TS configuration file.
        /// </summary>
        [Category("Action"), Description("Occurs when the control needs to update TS configuration file")]
        public event UpdateTSConfigurationFileHandler UpdateTSConfigurationFile;

        /// <summary>
        /// Occurs when a menu shortcut needs to be resolved.
        /// </summary>
        public event ResolveShortcutHandler ResolveShortcut;

        #endregion

        /// <summary>
        /// Returns the sort settings.
        /// </summary>
        [Serializable]
        public struct SortSettings
        {
            public SortOrder SortOrder;
            public int SortedColumnId;

            public SortSettings(SortOrder sortOrder, int sortedColumnId)
            {
                SortOrder = sortOrder;
                SortedColumnId = sortedColumnId;
            }
        }

        /// <summary>
        /// Manage the default sort settings in global scope. This is needed to ensure correctly default
        /// sorting across all tab pages of Majik's task window and all file view pages of RV.
        /// </summary>
        private partial class DefaultSortSettings
        {
            /// <summary>
            /// A single shared instance keeps one default sort for every view of the same kind in
            /// the process.
            /// </summary>
            private static DefaultSortSettings mInstance = new DefaultSortSettings();
            private const string SettingsConfigProp = "TSUIConfig.VariablesViewDefaultSortSettings";
            private Dictionary<string, SortSettings> mSettings;
            private ApplicationMgr mAppMgr;
            private List<VariablesViewNet> mSetToDefaultPendingList = new List<VariablesViewNet>();
            private DefaultSortSettings()
            {
            }

            public static DefaultSortSettings Instance
            {
                get { return mInstance; }
            }

            public void UpdateDefaultSortSettings(VariablesViewNet variablesView)
            {
                // Settings are only recorded after Init has loaded them. Until then, changes are
                // not saved.
                if (mSettings != null)
                {
                    // This overwrites the entry for this kind of view and hands the whole
                    // serialized dictionary to the host, which writes the configuration file.
                    mSettings[variablesView.SortSettingKeyName] = variablesView.mSortSettings;
                    if (variablesView.UpdateTSConfigurationFile != null)
                    {
                        variablesView.UpdateTSConfigurationFile(new UpdateTSConfigFileEventArgs(SettingsConfigProp,
                                                                    1,
                                                                    MiscUtil.BinarySerialize(mSettings)));
                    }
                }
            }

            public void SetSortSettingsToDefault(VariablesViewNet variablesView)
            {
                // Init runs here as well, so a view initialized before any manager was set still
                // gets the defaults once one is available.
                Init(variablesView.GetApplicationMgr(), variablesView.HostedAsMajikControl);
                
                if (mSettings == null)
                {
                    // The defaults are not loaded yet, so the view is queued for when loading
                    // completes.
                    mSetToDefaultPendingList.Add(variablesView);
                }
                else
                {
                    SortSettings sortSettings;
                    // A view kind with no saved entry keeps its current sort.
                    if (mSettings.TryGetValue(variablesView.SortSettingKeyName, out sortSettings))
                        variablesView.SetSortOrder(sortSettings.SortOrder, sortSettings.SortedColumnId);
                }
            }

            /// <summary>
            /// On shutdown the dictionary is written into the application manager's configuration
            /// and the change count is raised, so the file is saved with it.
            /// </summary>
            private void mAppMgr_QueryShutdown(ref QueryShutdownOptions opt)
            {
                // write sort setting back to the appmgr's ConfigFile
                string serializedSettings = MiscUtil.BinarySerialize(mSettings);
                mAppMgr.ConfigFile.Data.SetValString(SettingsConfigProp, 1, serializedSettings);
                mAppMgr.ConfigFile.IncChangeCount();
            }

            private void mAppMgr_ExitApplication()
            {
                // The manager reference is released and a synchronous garbage collection runs, so
                // the COM manager can be destroyed during exit.
                mAppMgr = null;
                MiscUtil.DoSynchronousGCForCOMObjectDestruction();
            }
        }

        /// <summary>
        /// Indicates the identity and sorting of data items in this variables view control.
        /// Only valid when the ApplicationMgr or SequenceFileViewMgr is set.
        /// </summary>
        private SortSettings mSortSettings = new SortSettings(SortOrder.None, 0);

        private ISet<string> mIdentifiersExpandedByDefault = new HashSet<string>();

        #region Properties

        /// <summary>
        /// Default expand for root group.
        /// </summary>
        public bool ProvideDefaultExpansion
        {
            get { return mProvideDefaultExpansion; }
            set { mProvideDefaultExpansion = value; }
        }

        /// <summary>
        /// Context menu that is temporarily displayed.
        /// </summary>
        public ContextMenu TemporaryContextMenu
        {
            get { return mTemporaryContextMenu; }
            set { mTemporaryContextMenu = value; }
        }

        /// <summary>
        /// The columns to display.
        /// </summary>
        public VariablesViewColumn[] Columns
        {
            get { return mColumns; }
        }

        /// <summary>
        /// True if this variables view is in a valid drag.
        /// </summary>
        public bool Dragging
        {
            get { return mDragging; }
        }

        /// <summary>
        /// True to force a garbage collection after the view is rebuilt.
        /// </summary>
        public bool CallGCOnRebuild
        {
            get { return mCallGCOnRebuild; }
            set { mCallGCOnRebuild = value; }
        }

        /// <summary>
        /// True if the root data has been rebuilt.
        /// </summary>
        public bool Rebuilt
        {
            get { return mRebuilt; }
            set { mRebuilt = value; }
        }

        /// <summary>
        /// The panel that displays the variables.
        /// </summary>
        public WndPropertyPanel WndPropertyPanel
        {
            get { return mWndPropertyPanel; }
        }

        /// <summary>
        /// The current engine object.
        /// </summary>
        public Engine Engine
        {
            get { return mEngine; }
        }

        /// <summary>
        /// The number of running executions.
        /// </summary>
        public int NumberRunningExecutions
        {
            get { return mExecutions.NumRunning; }
        }

        /// <summary>
        /// The collection of selected steps.
        /// </summary>
        public ICollection SelectedSteps
        {
            get { return mSelectedSteps; }
            set { mSelectedSteps = value; }
        }

        /// <summary>
        /// The number of selected steps.
        /// </summary>
        public int NumberSelectedSteps
        {
            get
            {
                if (mSelectedSteps != null)
                    return mSelectedSteps.Count;
                return 0;
            }
        }

        /// <summary>
        /// The root of our data tree.
        /// </summary>
        public VariablesViewData Root
        {
            get { return mRoot; }
        }

        /// <summary>
        /// Indicates whether we are set to support undoing.
        /// </summary>
        public virtual bool SupportUndo
        {
            get { return mSupportUndo; }
            set { mSupportUndo = value; }
        }

        /// <summary>
        /// True if a cell of the panel is being edited.
        /// </summary>
        public bool InEditMode
        {
            get
            {
                InputWindow inputWindow = WndPropertyPanel.GetInputWindowFocus();
                return inputWindow != null && inputWindow.GetEditMode() == global::DragonNet.EditMode.True;
            }
        }

        /// <summary>
        /// Returns the sequence context of the root, if any.
        /// </summary>
        protected virtual SequenceContext GetSequenceContextCore()
        {
            return Root.PropertyObject as SequenceContext;
        }

        /// <summary>
        /// Returns the sequence context of the root or a new edit context for the specified property object.
        /// </summary>
        public SequenceContext GetSequenceContext(PropertyObject propertyObject)
        {
            SequenceContext context = GetSequenceContextCore();
            if (context == null)
            {
                object editToken;
                context = Engine.NewEditContext(propertyObject, null, out editToken);
            }
            return context;
        }

        #endregion

        /// <summary>
        /// Initializes an instance of the <see cref="VariablesViewNet"/> class.
        /// </summary>
        public VariablesViewNet()
        {
            mDragging = false;
            SupportUndo  = true;
            mSelectedSteps = null;

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            UIStyleClass uiStyle = new UIStyleClass();

            // The background comes from the UI style as a Win32 color value.
            mWndPropertyPanel.BackColor = ColorTranslator.FromWin32((int)uiStyle.BackgroundColor);
            mWndPropertyPanel.AllowDrop = true;
            mWndPropertyPanel.MultiSelect = true;
            mWndPropertyPanel.AutomaticStateHandling = true;
            mWndPropertyPanel.DragDrop += new DragEventHandler(WndPropertyPanel_DragDrop);
            mWndPropertyPanel.ItemDrag += new ItemDragEventHandler(WndPropertyPanel_ItemDrag);

            mWndPropertyPanel.SelectedRowChanging +=
                new SelectionChangeEventHandler(WndPropertyPanel_SelectedRowChanging);

            mWndPropertyPanel.SelectedRowChanged +=
                new SelectionChangeEventHandler(WndPropertyPanel_SelectedRowChanged);

            mWndPropertyPanel.Click +=
                new EventHandler(WndPropertyPanel_Click);

            mWndPropertyPanel.DoubleClick +=
                new EventHandler(WndPropertyPanel_DoubleClick);

            mWndPropertyPanel.MouseDown
                += new MouseEventHandler(this.WndPropertyPanel_MouseDown);
            mWndPropertyPanel.ReturnKeyPressed +=
                new ReturnKeyPressedEventHandler(WndPropertyPanel_ReturnKeyPressed);

            mWndPropertyPanel.KeyDown +=
                new KeyEventHandler(VariablesViewNet_KeyDown);

            mWndPropertyPanel.HeaderLeftClick += WndPropertyPanel_HeaderLeftClick;

            // Reassigning Font passes the inherited font on to the panel.
            Font = Font; // Set font to the default font on the wndProertyPanel.
        }

        /// <summary>
        /// Handle key down on the WndPropertyPanel (Forwarded to host COM Object)
        /// </summary>
        void VariablesViewNet_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys go to the COM host first, and the host performs the shortcuts, Delete included.
            OnCOMKeyDown(e);
            // Eat the Delete key down event to prevent Wnd_Property panel to raise rowdelete event.
            // If we don't do that, the delete button will delete the double after delete is handled in 
            // COMKeyDown by VB host. It seems we can't do the fix in WndPropertyPanel.ProcessCmdKeyCore
            // Since it will lead all shortcuts in TSUIControl control to fail( TSUIControl doesn't forward
            // key down event like we do).
            if (e.KeyCode == Keys.Delete)
                e.Handled = true;
        }

        /// <summary>
        /// Handles the select row changed event from WndPropertyPanel
        /// </summary>
        void WndPropertyPanel_SelectedRowChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateSelectedPropertyObjectOnManagers(false);
        }

        /// <summary>
        /// Turns off the default expansion once the user clicks on the panel.
        /// </summary>
        private void WndPropertyPanel_Click(object sender, System.EventArgs e)
        {
            mProvideDefaultExpansion = false;
        }

        #region Goto Location Management

        /// <summary>
        /// Perform goto locations
        /// </summary>
        /// <param name="locations">The list of locations to look for in the property tree.</param>
        /// <param name="setFocus"> Indicates whether to give the focus to this control if at least one property object
        /// was found.</param>
        /// <returns>True if at least one location was found.</returns>
        protected virtual bool GotoLocations_Internal(Locations locations, bool setFocus)
        {
            mHandlingGotoLocation = true;
            bool foundLocation = false;
            // AutoUpdate suppresses redraws while rows expand and the selection changes. Redrawing
            // resumes when the block is disposed.
            using (new WndPropertyPanel.AutoUpdate(mWndPropertyPanel))
            {
                // this calls unhilite all rows but we need that to reset the scroll to the rows top.
                SelectedRows.Clear();

                // Loop over all locations. When called through the locations comparison view this method could
                // return true for the first location but then not find the second location. Thus we need to loop here.
                for (int locationIndex = 0; locationIndex < locations.Count; ++locationIndex)
                {
                    Location location = locations[locationIndex];
                    object locationDetails = locations.UserData;
                    // The user data that comes in may be either a single VariablesViewLocationsDetails that describes 
                    // attributes paths and indices for all of the locations, or it may be a VariablesViewLocationDetails.
                    // If this is a VariablesViewLocationsDetails then we must pick out the VariablesViewLocationDetails
                    // corrseponding to the location being considered.
                    VariablesViewLocationsDetails objs = locationDetails as VariablesViewLocationsDetails;
                    // A shared details object holds one entry per location. If it has fewer
                    // entries than there are locations, the remaining locations receive the whole
                    // object, and GotoLocation then finds no per-location details in it.
                    if ((objs != null)  && (objs.Locations.Count > locationIndex) )
                        locationDetails = objs.Locations[locationIndex];

                    if (GotoLocation(location, locationDetails))
                        foundLocation = true;
                }

                // Only set the focus to ourselves if there is something that was actually found.
                if (foundLocation && !mWndPropertyPanel.ContainsFocus && setFocus)
                    Focus();

                // In any case invoke the Changing event handler so that the current selection is taken as the selection 
                // state in the related managers
                WndPropertyPanel_SelectedRowChanging(mWndPropertyPanel, new SelectionChangedEventArgs(mWndPropertyPanel.FocusCellRow, SelectionChangeContext.IncrementalSelection));
            }
            // The flag is cleared before the manager update. Otherwise
            // UpdateSelectedPropertyObjectOnManagers would return without publishing the
            // selection.
            mHandlingGotoLocation = false;
            UpdateSelectedPropertyObjectOnManagers(false);
            if(foundLocation)
                locations.LocationFound = true;

            return foundLocation;
        }

        /// <summary>
        /// Returns true if any of the locations is contained in this view.
        /// </summary>
        public bool HasLocation(Locations locations)
        {
            bool hasLocation = false;
            List<int> pathToLocation;
            bool propertyIsHidden;
            for (int locationIndex = 0; locationIndex < locations.Count && !hasLocation; locationIndex++)
            {
                if (Root.HasLocation(locations[locationIndex], out propertyIsHidden, out pathToLocation))
                    hasLocation = true;
            }
            return hasLocation;
        }

        /// <summary>
        /// Goes to the specified locations unless the selection is being updated.
        /// </summary>
        public bool GotoLocation(Locations locations, bool setFocus)
        {
            // A goto request that arrives while this view is pushing its own selection is ignored.
            // Such a request would come from that very push.
            return !mUpdatingSelection && GotoLocations_Internal(locations, setFocus);
        }

        /// <summary>
        /// Goes to the specified locations and sets the focus.
        /// </summary>
        public bool GotoLocation(Locations locations)
        {
            return GotoLocations_Internal(locations, true);
        }

        /// <summary>
        /// Builds the list of subproperty indices that lead from the root to the specified location.
        /// </summary>
        public virtual List<int> BuildIndicesForGotoLocation(PropertyObjectFile file, Location location, out bool propertyIsHidden)
        {
            PropertyObject propertyObject = (file as PropertyObject).GetPropertyObject(location.BaseAttributesPath, 0x400);
            List<int> indices = new List<int>();
            propertyIsHidden = false;
            // When several steps are selected, the view shows a Step group built from the selected
            // steps. The path is therefore resolved against the view's Step entry and not against
            // the file's step.
            bool multipleStepsSelected = NumberSelectedSteps > 1 && location.StepId != "";
            if (multipleStepsSelected)
            {
                PropertyObject stepPo = propertyObject;
                // This assumes the location lies under a step whenever StepId is set. A location
                // without a Step ancestor would walk up to a null parent.
                while (!(stepPo is Step))
                    stepPo = stepPo.Parent;
                string stepLocation = propertyObject.GetLocation(stepPo);
                propertyObject = Root.PropertyObject.GetPropertyObject(Step, 0).GetPropertyObject(stepLocation, 0x400);
            }

            // This builds the path from the leaf upwards and stops at the top-level variable. That
            // is a child of a sequence, a step, or an object whose grandparent is the file, or
            // else the root. Each index is inserted at position 0, so the list runs root-first.
            while (propertyObject.Parent != null
                && !(propertyObject.Parent is Sequence)
                && !(propertyObject is Step)
                && (propertyObject.Parent.Parent != null || multipleStepsSelected)
                && !(propertyObject.Parent.Parent is SequenceFile))
            {
                // Array elements are addressed by offset within the array. Named subproperties are
                // addressed by their subproperty index.
                if (MiscUtil.IsArrayElement(propertyObject))
                {
                    string elementLocation = propertyObject.GetLocation(propertyObject.Parent);
                    indices.Insert(0, propertyObject.Parent.GetArrayOffset(string.Empty, 0, elementLocation));
                }
                else
                {
                    int subPropertyIndex = propertyObject.Parent.GetSubPropertyIndex(string.Empty, 0, propertyObject.Name);
                    // A hidden property cannot be shown. The path collected so far is thrown away,
                    // the walk continues from the parent, and the location's text selection is
                    // cleared because there is no cell left to edit.
                    if (!ShowHiddenProperties() && IsPropertyHidden(propertyObject))
                    {
                        // Hidden properties are not displayed, so go to the closest visible parent.
                        indices.Clear();
                        propertyObject = propertyObject.Parent;
                        propertyIsHidden = true;
                        location.SelStart = 0;
                        location.SelLength = 0;
                        continue;
                    }
                    indices.Insert(0, subPropertyIndex);
                }
                propertyObject = propertyObject.Parent;
            }

            // The first index picks the top-level group in the root, matched by the kind of object
            // where the walk stopped. For example, a property of a step maps to the root's Step
            // group.
            if (location.FileId == Engine.GlobalsFile.Id)
                indices.Insert(0, Root.PropertyObject.GetSubPropertyIndex(string.Empty, 0, StationGlobals));
            else if (propertyObject.Name == "FileGlobalDefaults")
                indices.Insert(0, Root.PropertyObject.GetSubPropertyIndex(string.Empty, 0, FileGlobals));
            else if (propertyObject is Step)
                indices.Insert(0, Root.PropertyObject.GetSubPropertyIndex(string.Empty, 0, Step));
            else if (propertyObject is Sequence)
                indices.Insert(0, Root.PropertyObject.GetSubPropertyIndex(string.Empty, 0, RunState));
            else
                indices.Insert(0, Root.PropertyObject.GetSubPropertyIndex(string.Empty, 0, propertyObject.Name));

            return indices;
        }

        /// <summary>
        /// Selects the row of the specified location and focuses the matching column.
        /// </summary>
        public virtual bool GotoLocation(Location location, object locationDetails)
        {
            List<int> pathToLocation;
            bool propertyIsHidden;
            if (Root.HasLocation(location, out propertyIsHidden, out pathToLocation))
            {
                VariablesViewLocationDetails details = locationDetails as VariablesViewLocationDetails;
                // A path supplied in the details takes precedence over the one found by
                // HasLocation, so a caller can target a specific element.
                if (details != null && details.PathToLocation.Count > 0)
                    pathToLocation = details.PathToLocation;

                VariablesViewData data = Root;
                foreach (int realIndex in pathToLocation)
                {
                    // Parents must be expanded before their children have display rows. Real
                    // indices are converted to display indices, which differ when sorting or
                    // hidden items change the order.
                    if (!data.IsExpanded())
                        data.Expand();
                    int displayIndex = data.RealIndexToDisplayIndex(realIndex);
                    data = data.GetChild(displayIndex) as VariablesViewData;
                }
                SelectedRows.Add(data.GetRow(), false);
                WndPropertyPanel.SetFocusCell(data.GetRow(), 0);

                int columnIndex = -1;
                // With details present, numeric format and representation locations are shown on
                // the Value cell.
                if ((location.Element == PropertyObjectElements.NumericFormat
                    || location.Element == PropertyObjectElements.Representation)
                    && details != null)
                {
                    location.Element = PropertyObjectElements.Value;
                }

                // Column focus is applied only for the location's own element. An attributes path
                // is honoured only in an attributes view.
                if (location.AttributesPath.Length == 0 || IsAttributesVariablesView)
                {
                    switch (location.Element)
                    {
                        case PropertyObjectElements.Name:
                        case PropertyObjectElements.Flags:
                            for (int i = 0; i < mColumns.Length && columnIndex == -1; i++)
                            {
                                if (mColumns[i] is NameColumn)
                                    columnIndex = i;
                            }
                            break;
                        case PropertyObjectElements.Value:
                        case PropertyObjectElements.NumericFormat:
                        case PropertyObjectElements.Representation:
                            for (int i = 0; i < mColumns.Length && columnIndex == -1; i++)
                            {
                                if (mColumns[i] is ValueColumn)
                                    columnIndex = i;
                            }
                            break;
                        case PropertyObjectElements.Comment:
                            for (int i = 0; i < mColumns.Length && columnIndex == -1; i++)
                            {
                                if (mColumns[i] is CommentColumn)
                                    columnIndex = i;
                            }
                            break;
                    }
                }

                if (columnIndex > -1)
                {
                    WndPropertyPanel.FocusCellColumnIndex = columnIndex;
                    // The edit starts through BeginInvoke so that the focus and selection changes
                    // above are processed first. A text range starting at 0 with length 0 means
                    // there is nothing to select, so no edit starts.
                    if (location.SelStart > 0 || location.SelLength > 0)
                    {
                        BeginInvoke(new StartEditingLocationHandler(StartEditingPanelLocation),
                            new object[] { location, data.GetRow(), columnIndex });
                    }
                }
                return true;
            }
            return propertyIsHidden;
        }

        /// <summary>
        /// Starts editing the specified cell and selects the text of the location.
        /// </summary>
        private void StartEditingPanelLocation(Location location, int selectedRow, int selectedColumn)
        {
            WndPropertyPanel.StartEditing(selectedRow, selectedColumn);
            // StartEditing may not open an input window, for example on a read-only cell. There is
            // then no editor to select text in.
            if (WndPropertyPanel.GetInputWindowFocus() != null)
            {
                Control activeControl = WndPropertyPanel.GetInputWindowFocus().ActiveControl;
                NationalInstruments.TestStand.Interop.UI.Ax.AxExpressionEdit expressionEdit =
                    activeControl as NationalInstruments.TestStand.Interop.UI.Ax.AxExpressionEdit;
                if (expressionEdit != null)
                {
                    // The editor is made visible before setting the selection, so the text range
                    // and caret scroll take effect.
                    activeControl.Visible = true;
                    expressionEdit.SelStart = location.SelStart;
                    expressionEdit.SelLength = location.SelLength;
                }
                else if (activeControl is TextBox)
                {
                    activeControl.Visible = true;
                    (activeControl as TextBox).Select(location.SelStart, location.SelLength);
                    (activeControl as TextBox).ScrollToCaret();
                }
            }
        }
        #endregion

        #region Context menu management

        /// <summary>
        /// Selects a type of context menu.
        /// </summary>
        public void SetContextMenuType(bool complex)
        {
            mUseSimpleContextMenu = !complex;
        }

        #endregion

        #region Selection and selection state management

        /// <summary>
        /// Updates the value of the selected property objects on other sequence manager, execution 
        /// manager or the application manager.
        /// </summary>
        public void UpdateSelectedPropertyObjectOnManagers(bool applicationManagerOnly)
        {
            // During GotoLocations_Internal, the managers must not receive intermediate
            // selections. The final selection is pushed once that method ends.
            if (mHandlingGotoLocation == true)
                return;

            // This flag makes RefreshViews and the public GotoLocation return early. Otherwise,
            // manager events raised by the updates below would rebuild this view while its own
            // selection is still being written.
            mUpdatingSelection = true;
            if (mSequenceFileViewMgr != null)
            {
                // When a file or execution manager is attached, the application-manager-only
                // update is a no-op. The application manager is only written when no view manager
                // is set.
                if (!applicationManagerOnly)
                {
                    // BeginUpdate/EndUpdate batch the clear and the adds, so listeners are
                    // notified once instead of once per row.
                    mSequenceFileViewMgr.SelectedPropertyObjects.BeginUpdate();
                    mSequenceFileViewMgr.SelectedPropertyObjects.Clear();
                    foreach (int selectedRow in SelectedRows)
                    {
                        VariablesViewData rowData = WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                        // Group or insertion rows may have no object and are left out of the
                        // manager selection.
                        if (rowData.PropertyObject != null)
                            mSequenceFileViewMgr.SelectedPropertyObjects.AddPropertyObject(rowData.PropertyObject);
                    }
                    mSequenceFileViewMgr.SelectedPropertyObjects.EndUpdate();
                }
            }
            else if (mExecutionViewMgr != null)
            {
                if (!applicationManagerOnly)
                {
                    mExecutionViewMgr.SelectedPropertyObjects.BeginUpdate();
                    mExecutionViewMgr.SelectedPropertyObjects.Clear();
                    foreach (int selectedRow in SelectedRows)
                    {
                        VariablesViewData rowData = WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                        if (rowData.PropertyObject != null)
                            mExecutionViewMgr.SelectedPropertyObjects.AddPropertyObject(rowData.PropertyObject);
                    }
                    mExecutionViewMgr.SelectedPropertyObjects.EndUpdate();
                }
            }
            else if (mApplicationMgr != null)
            {
                mApplicationMgr.SelectedPropertyObjects.BeginUpdate();
                mApplicationMgr.SelectedPropertyObjects.Clear();
                foreach (int selectedRow in SelectedRows)
                {
                    VariablesViewData rowData = WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                    if (rowData.PropertyObject != null)
                        mApplicationMgr.SelectedPropertyObjects.AddPropertyObject(rowData.PropertyObject);
                }
                mApplicationMgr.SelectedPropertyObjects.EndUpdate();
            }
           mUpdatingSelection = false;
        }

        #endregion

        /// <summary>
        /// WndPropertyPanel_ReturnKeyPressed
        /// </summary>
        private void WndPropertyPanel_ReturnKeyPressed(
            object sender, System.EventArgs e)
        {
            // move the focus cell down...
            int row, column;
            mWndPropertyPanel.GetFocusCell(out row, out column);
            VariablesViewData data = null;
            if (GetColumn(column) is ValueColumn && row + 1 < mWndPropertyPanel.GetNumberOfLines())
            {
                data = WndPropertyPanel.GetRowData(row + 1) as VariablesViewData;
                if (!data.IsInsertionLine && !data.IsGroupName)
                {
                    WndPropertyPanel.SetFocusCell(row + 1, column);
                    SelectedRows.Clear();
                    SelectedRows.SetRowHilite(row + 1, true);
                }
            }
        }

        /// <summary>
        /// On a right click below the last row, select the insertion line of the root.
        /// </summary>
        private void WndPropertyPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right &&
                Root.AcceptsInsertions &&
                WndPropertyPanel.GetRowFromPoint(e.Y) == -1)
            {
                WndPropertyPanel.SetFocusCell(Root.GetRow(Root.GetNumChildren()), 0);
                SelectedRows.Clear();
                SelectedRows.SetRowHilite(Root.GetRow(Root.GetNumChildren()), true);
            }
        }

        /// <summary>
        /// Returns true if the object reference on the specified property object refers to a property object and not 
        /// NULL.
        /// </summary>
        /// <param name="propertyObject">The property object for which to check the object reference.</param>
        /// <returns></returns>
        public static bool ReferenceValueIsPropertyObject(PropertyObject propertyObject)
        {
            // First off this is pretty lame - this only works on a dynamic type cast on a null result and not on a
            // correctly typed cast to PropertyObject. Second off, we cannot even check a dynamic type cast - when we try
            // that we get a NO_PO error because the dynamic cast generates a call to OCX4_Inspect_PropertyObject
            // under the hood.
            IntPtr objectPtr = Marshal.GetIUnknownForObject(propertyObject);
            // The native check receives the IUnknown pointer. The reference gained here is
            // released right after.
            bool valueIsPropertyObject = TEDoesObjectReferenceContainAPropertyObject(objectPtr);
            Marshal.Release(objectPtr);
            return valueIsPropertyObject;
        }


        /// <summary>
        /// Returns true if the object reference on the specified property object refers to NULL and contains no
        /// type as well (i.e. was never given a type). If the object reference on the specified PropertyObject
        /// is set to nothing in VB then this property returns false.
        /// </summary>
        /// <param name="propertyObject">The property object for which to check the object reference.</param>
        internal static bool ReferenceValueIsSetToNothing(PropertyObject propertyObject)
        {
            // First off this is pretty lame - this only works on a dynamic type cast on a null result and not on a
            // correctly typed cast to PropertyObject. Second off, we cannot even check a dynamic type cast - when we try
            // that we get a NO_PO error because the dynamic cast generates a call to OCX4_Inspect_PropertyObject
            // under the hood.
            IntPtr objectPtr = Marshal.GetIUnknownForObject(propertyObject);
            // The pointer is released after the call. Both helpers balance GetIUnknownForObject
            // this way.
            bool valueIsSetToNothing = TEDoesObjectReferenceContainANULLPtr(objectPtr);
            Marshal.Release(objectPtr);
            return valueIsSetToNothing;
        }

        /// <summary>
        /// Padded default OnPaintBackground so the property wndpropertypanel doesn't crash.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// We need to use tab control navigation to move around.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // The original key is wrapped so that its key code and Shift state can be read.
            bool handled = false;
            KeyEventArgs keyEventArgs = new KeyEventArgs(keyData);
            // Avoid deleting VariablesView's defualt cell and change its focus(otherwise, it will crash when refresh
            // due to row sorting). Delete key is now handled by COMKeyDown. So simply avoid focus changing for default
            // cell here.
            if (keyEventArgs.KeyCode == Keys.Delete && mWndPropertyPanel.ActiveChildControl == null)
            {
                if (FocusCellRow < 0 ||
                    !((mWndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData).IsDeletable))
                    return true;

            }

            handled = base.ProcessDialogKey(keyData);

            // We are allowing the WndPropertyPanel to do our navigation for us now.
            if (!handled && keyEventArgs.KeyCode == Keys.Tab)
            {
                IntPtr myParent = Win32Interop.WindowsFunction.GetParent(new HandleRef(this, this.Handle));
                // This walks native parent handles, because the host window may not be a .NET
                // control. The walk stops at the first window that maps to a .NET
                // ContainerControl.
                while (myParent != IntPtr.Zero)  // Find Parent Form
                {
                    // Make sure we find the parent form (it has to be a ContainerControl to have a ContainerControl)
                    if (Control.FromHandle(myParent) != null &&
                        Control.FromHandle(myParent) is ContainerControl)
                    {
                        break;
                    }
                    myParent = Win32Interop.WindowsFunction.GetParent(new HandleRef(null, myParent));
                }

                // If no container is found, myParent is IntPtr.Zero, FromHandle returns null, and
                // the key stays unhandled.
                if (Control.FromHandle(myParent) != null)
                {
                    ContainerControl container = Control.FromHandle(myParent) as ContainerControl;
                    Debug.Assert(container != null);

                    if (container != null)
                    {
                        if (keyEventArgs.Shift)  // This is a Shift-Tab
                        {
                            handled = container.SelectNextControl(container.ActiveControl,
                                false, true, true, true);
                        }
                        else
                        {
                            handled = container.SelectNextControl(container.ActiveControl,
                                true, true, true, true);
                        }
                    }
                }
            }

            return handled;
        }

        private void WndPropertyPanel_DoubleClick(object sender, System.EventArgs e)
        {
            // A locked view lets a double-click ask to unlock the file. The view's lock flag is
            // used, because the file itself might not be locked. This assumes the root is a
            // sequence context with a sequence file.
            if (mLocked)
            {
                // If this is a locked variables view, check the lock on double click.
                // (We can't use the file lock because it might not be locked.)
                PropertyObjectFile file = ((Root.PropertyObject as SequenceContext).SequenceFile)
                    as PropertyObjectFile;
                object dummy = null;
                if (file.Locked)
                {
                    Engine.DisplayLockUnlockDialog(string.Empty, string.Empty, file as PropertyObject, 0, ref dummy);
                    // Views are refreshed after the dialog, because unlocking changes which rows
                    // can be edited.
                    OnForceRefresh(EventArgs.Empty);
                }
            }
            else
            {
                // Elsewhere, a double-click acts only on the name column.
                if (mWndPropertyPanel.FocusCellColumnIndex == 0)
                {
                    OnWndPropertyPanelDoubleClick();
                }
            }
        }

        /// <summary>
        /// Handles a double click on the name column: edits the array bounds of arrays and the
        /// numeric format of numeric objects.
        /// </summary>
        protected virtual void OnWndPropertyPanelDoubleClick()
        {
            // The row comes from the mouse position and not from the focus row, because the click
            // may have landed before focus moved.
            int row = WndPropertyPanel.GetRowFromPoint(WndPropertyPanel.PointToClient(Control.MousePosition));
            if (row != -1)
            {
                bool isArray = false;
                VariablesViewData data = WndPropertyPanel.GetRowData(row) as VariablesViewData;
                if (!data.IsInsertionLine)
                {
                    PropertyValueTypes valueType = MiscUtil.GetPropertyObjectType(data.PropertyObject, out isArray);
                    PropertyObject stepPo = null;
                    // With several steps selected, a property under a step is shared by all of
                    // them, and array bounds are not edited here in that case.
                    if (NumberSelectedSteps > 1)
                    {
                        stepPo = data.PropertyObject;
                        while (stepPo != null && !(stepPo is Step))
                            stepPo = stepPo.Parent;
                    }

                    if (isArray && stepPo == null)
                    {
                        PropertyObject[] pos = new PropertyObject[] { data.PropertyObject };
                        if (data.IsEditable
                            && data.VariablesViewControl.OnEditingFile(new EditingFileEventArgs(data, EditKinds.Properties, pos)))
                        {
                            // The bounds dialog works on a clone, so cancelling leaves the
                            // original untouched. The clone then replaces the original as a whole,
                            // by offset when it is an array element and by name otherwise.
                            PropertyObject arrayCopy = data.PropertyObject.Clone(string.Empty, 0x28000000);
                            VariablesViewUndoItemCreator undoItemCreator =
                                new VariablesViewUndoItemCreator(EditKinds.Properties, data.File,
                                MiscUtil.RString(data.VariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "PROPERTY_CHANGE"),
                                data.VariablesViewControl.Engine, data.VariablesViewControl.SupportUndo);
                            undoItemCreator.BeginEdit(data.PropertyObject);
                            try
                            {
                                if (arrayCopy.DisplayArrayBoundsDialog(string.Empty, 0))
                                {
                                    if (MiscUtil.PropertyObjectIsArray(data.PropertyObject.Parent))
                                        data.PropertyObject.Parent.SetPropertyObjectByOffset(data.Index, 0x400000, arrayCopy);
                                    else
                                        data.PropertyObject.Parent.SetPropertyObject(data.PropertyObject.Name, 0x400000, arrayCopy);
                                    // EndEdit comes after the replacement, so the undo snapshot
                                    // covers the new array. The file is reported as edited only
                                    // when the snapshot shows a change.
                                    undoItemCreator.EndEdit();
                                    if (undoItemCreator.HaveEditsBeenMade)
                                    {
                                        data.VariablesViewControl.OnFileEdited(
                                            new FileEditedEventArgs(false, data, EditKinds.Properties, pos));
                                        undoItemCreator.CreateAndPostUndoItem(0, data.ApplicationSite, data.LocationDetails);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                MiscUtil.DisplayException(Engine, ex);
                            }
                        }
                    }
                    else if (HasNumericFormat(valueType) && data.IsObject)
                    {
                        EditNumericFormat(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first non-null UI.Support.Locations reference that can be obtained by walking
        /// up from the specified variables view data object.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public Locations GetTypeLocation(VariablesViewData data)
        {
            try
            {
                // go up until property is object or is globals
                while (data != null && !data.IsInsertionLine && (!data.IsGroupName || (data.PropertyObject.Name == Step)))
                {
                    PropertyObject typeDefinition = null;
                    if (data.IsObject)
                        typeDefinition = data.PropertyObject.GetTypeDefinition();

                    if (typeDefinition != null)
                    {
                        Locations typeLocations = Engine.NewLocations();
                        typeLocations.AddTypeLocationByObject(
                            data.File,
                            typeDefinition,
                            PropertyObjectElements.Name,
                            0 /*dummy offset*/,
                            0 /*flags*/);
                        return typeLocations;
                    }
                    data = data.GetParentData() as VariablesViewData;          
                }
            }
            catch
            {}
            return null;
        }

        /// <summary>
        /// Returns true if values of the specified type have a numeric format.
        /// </summary>
        public static bool HasNumericFormat(PropertyValueTypes valueType)
        {
            // Only plain numbers and the old radio-button boolean type have a numeric format.
            return valueType == PropertyValueTypes.Number || valueType == PropertyValueTypes.RadioButtons;
        }
 
        #region Drag and Drop event handlers

        /// <summary>
        /// WndPropertyPanel_DragDrop
        /// </summary>
        protected virtual void WndPropertyPanel_DragDrop(
            object sender, DragEventArgs e)
        {
            try
            {
                // Dropped files are opened as sequence files.
                if (e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    foreach (string fileName in (string[])e.Data.GetData(DataFormats.FileDrop))
                    {
                        try
                        {
                            ApplicationMgr appMgr = GetApplicationMgr();
                            if (appMgr != null)
                                appMgr.OpenSequenceFile(fileName);
                        }
                        catch (Exception ex)
                        {
                            // The error box is shown modally against the engine, so the user
                            // cannot interact with the application during the drop.
                            using (new MakeModal(Engine))
                            {
                                MiscUtil.DisplayException(Engine, ex);
                            }
                        }
                    }
                    return;
                }

                Point dropPoint = new Point(e.X, e.Y);
                dropPoint = WndPropertyPanel.PointToClient(dropPoint);
                int row = WndPropertyPanel.GetRowFromPoint(dropPoint.Y);
                // If the root is dropped below the last row, act as if we dropped
                // on the last row.
                if (row == -1)
                    row = Root.GetChild(Root.GetNumChildren() - 1).GetRow();

                // a move operation in the same window requires delete and insert
                if (e.Effect == DragDropEffects.Move)
                {
                    // mark this to indicate the delete should be done...
                    DropRecipient = this;
                    DropRow = row;
                }
                else
                {
                    // We are going to insert.
                    VariablesViewData targetData =
                        WndPropertyPanel.GetRowData(row) as VariablesViewData;

                    // Default to inserting into the drop targets row and before the drop target.
                    int insertIndex = 0;
                    VariablesViewData insertGroup = null;
                    if (targetData.IsGroupName)
                    {
                        // We are going to be inserting into whatever we have dropped
                        // the files on.
                        insertGroup = targetData;
                        // Insert into the beginning of the list (ignoring other sorting rules)
                        if (InsertBelow)
                            insertIndex = -1;
                        else
                            insertIndex = 0;
                    }
                    else
                    {
                        insertGroup = targetData.GetParentData() as VariablesViewData;
                        // If the variable is an array then we need to insert after where we dropped
                        // the variable so modify the index.
                        if (InsertBelow)
                            insertIndex = targetData.Index - 1;
                        else
                            insertIndex = targetData.Index;
                    }

                    // Now we need to copy the variable and insert it into the right position
                    Cursor = Cursors.WaitCursor;
                    insertGroup.InsertData(e.Data, insertIndex);
                    Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                MiscUtil.DisplayException(Engine, ex);
                return;
            }
        }

        /// <summary>
        /// Setup properties for init.
        /// </summary>
        protected virtual void WndPropertyPanel_ItemDrag(
            object sender,
            ItemDragEventArgs e)
        {
            // we don't know yet if the drop is in another window or this one...
            if (e.Button == MouseButtons.Left)
            {
                DoItemDrag();
            }
        }

        /// <summary>
        /// Starts a drag operation for the selected rows and completes a move when the drop
        /// target requests it.
        /// </summary>
        protected void DoItemDrag()
        {
            // This is reset before the drag starts, so that a rebuild during the modal DoDragDrop
            // call can be detected once the call returns.
            Rebuilt = false;
            DragStart = this;
            bool atLeastOneRowCopyable = false;
            bool atLeastOneRowDeletable = true;
            foreach (int i in SelectedRows)
            {
                if ((WndPropertyPanel.GetRowData(i) as VariablesViewData).IsCopyable)
                {
                    DraggedPropertyObjects.Add((WndPropertyPanel.GetRowData(i) as VariablesViewData).PropertyObject);
                    DraggedData.Add(WndPropertyPanel.GetRowData(i));
                    atLeastOneRowCopyable = true;
                }
                if (!(WndPropertyPanel.GetRowData(i) as VariablesViewData).IsDeletable)
                    atLeastOneRowDeletable = false;
            }

            if (atLeastOneRowCopyable)
            {
                // create the data object to transfer...
                DataObject dataObject = CreateDataObjectForCopy(false);
                mDragging = true;

                DragDropEffects dde;

                // Enable Move only if all the selected's are deletable to prevent
                // bugs
                if (atLeastOneRowDeletable)
                {
                    // Move is offered only when every selected row can be deleted. Otherwise a
                    // move could leave copies in both places.
                    dde = WndPropertyPanel.DoDragDrop(dataObject, DragDropEffects.All);
                }
                else
                {
                    dde = WndPropertyPanel.DoDragDrop(
                        dataObject, DragDropEffects.Copy | DragDropEffects.Scroll);
                }

                // Resetting the dragging is required to allow valid drag and right clicking.
                mDragging = false;

                // DropRecipient is set only by a drop handler that saw a Move effect. Without it,
                // a Move result coming from another program does not delete anything here.
                if (dde == DragDropEffects.Move &&
                    DropRecipient != null)
                {
                    Cursor = Cursors.WaitCursor;
                    using (new WndPropertyPanel.AutoUpdate(mWndPropertyPanel))
                    {
                        using (new WndPropertyPanel.AutoUpdate(DropRecipient.WndPropertyPanel))
                        {
                            // If they are the same variable observer...
                            int insertRow = DropRow;
                            if (DropRow >= 0)
                            {
                                VariablesViewData targetData = 
                                    DropRecipient.WndPropertyPanel.GetRowData(DropRow) as VariablesViewData;
                                if (targetData.IsGroupName)
                                    insertRow++;
                                else
                                    insertRow--;
                                
                            }
                            // A move is only carried out when the drop lands somewhere other than
                            // the dragged row itself, or when several rows were dragged. Dropping
                            // a single row onto its own position would otherwise delete it and
                            // then insert it again, creating undo entries for no visible change.
                            if (insertRow != WndPropertyPanel.FirstSelectedItem.GetRow() 
                                || SelectedRows.Count > 1)
                            {
                                if (DropRecipient == this)  // Same window...
                                {
                                    // Adjust to account for the items we are deleting.
                                    int focusIndex = DropRow;  // move focus to insertion point.
                                    // When the drop is in the same window, every dragged row above
                                    // the drop row disappears before the insert. Each one shifts
                                    // the target up by itself plus its expanded children. For
                                    // example, a dragged row at 2 with three expanded children,
                                    // dropped at row 10, moves DropRow to 6.
                                    foreach (VariablesViewData d in DraggedData)
                                    {
                                        if (d.GetRow() < focusIndex)
                                            DropRow -= d.GetNumExpandedChildren() + 1;
                                    }
                                }

                                IUndoItem deleteUndoItem = null;

                                // Rebuilt is cleared at the start of the drag. It is set when the
                                // view rebuilt itself during the drag, which means the source rows
                                // were already gone. In that case the delete step is skipped and
                                // only the insert runs.
                                if (Rebuilt || DoDelete(true, out deleteUndoItem))
                                {
                                    // The value -2 means "no insertion point found". The value -1
                                    // is a real index that places the item at the front of a
                                    // group, so it cannot be used as the marker.
                                    int insertIndex = -2;
                                    VariablesViewData insertGroup = null;
                                    if (DropRow >= 0)
                                    {
                                        VariablesViewData targetData =
                                            DropRecipient.WndPropertyPanel.GetRowData(DropRow) 
                                            as VariablesViewData;

                                        if (targetData.IsGroupName)
                                        {
                                            // We are going to be inserting into whatever we have dropped
                                            // the files on.
                                            insertGroup = targetData;
                                            // Insert into the beginning of the list (ignoring other sorting rules)
                                            if (InsertBelow)
                                                insertIndex = -1;
                                            else
                                                insertIndex = 0;
                                        }
                                        else
                                        {
                                            insertGroup = targetData.GetParentData() as VariablesViewData;
                                            // If the variable is an array then we need to insert after where we dropped
                                            // the variable so modify the index.
                                            if (InsertBelow)
                                                insertIndex = targetData.Index - 1;
                                            else
                                                insertIndex = targetData.Index;
                                        }
                                    }

                                    if (insertIndex > -2 && insertGroup != null)
                                    {
                                        IUndoItem insertUndoItem = insertGroup.InsertData(
                                            dataObject, insertIndex);
                                        // aggregate if possible...
                                        if (DropRecipient == this
                                            &&
                                                insertUndoItem != null
                                            &&
                                                deleteUndoItem != null
                                            &&
                                                insertUndoItem.UndoStack != null
                                            &&
                                                insertUndoItem.UndoStack == deleteUndoItem.UndoStack
                                            &&
                                                insertUndoItem.EditedFile.Id != Engine.GlobalsFile.Id)
                                        {
                                            // The count of 2 merges exactly the delete and the
                                            // insert posted just before this point. Nothing may
                                            // post an undo item between those two steps.
                                            insertUndoItem.UndoStack.AggregateTopUndoItems(
                                                2,
                                                MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "ITEM_MOVE"),
                                                null,
                                                null);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    Cursor = Cursors.Default;
                }
            }
            // Start next drag from scratch.
            DraggedPropertyObjects.Clear();
            DraggedData.Clear();
            DropRecipient = null;
            DragStart = null;
        }
        #endregion

        #region Data Model Methods

        /// <summary>
        /// Loop over the selected rows and if:
        /// 
        /// All Properties are referring to the same file:
        ///     NOT all the property objects are Run Only highlight the selection and
        ///     toolbar.
        ///     
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void WndPropertyPanel_SelectedRowChanging(object sender, SelectionChangedEventArgs e)
        {
            // In multi-select mode change the selected rows if necessary.
            if (SelectedRows.MultipleRowsSelected)
            {
                // If we are selecting all rows make sure nothing is allowed to be selected that we aren't selecting all.
                if (e.ChangeContext == SelectionChangeContext.SelectAll)
                {
                    // This restricts Select All to the focused row's siblings, as done in
                    // DoSelectAll.
                    DoSelectAll();
                }
                    // If we are doing an incremental selection we reserve certain rows for separate treatment.
                    // We don't allow an incremental selection to select a row that is of a differnt class type than rows
                    // currently selected. We also don't allow incremental selections to extend or shrink the subtree selection.
                    // These rules don't apply to rows that are hilited because they are the top of the subtree selection.
                else if (e.ModifierKeys == Keys.Control)
                {
                    // Get our selected rows and maintain this information for us.
                    ArrayList selectedIndices = SelectedRows.Clone();
                    VariablesViewData lastDataChanged =
                        WndPropertyPanel.GetRowData(e.LastRowChanged) as VariablesViewData;
                    // The group rows can not take part in the multiple selection. instead they are a
                    // mutually exclusive entity that can be picked whenever one group is included
                    // in the selected rows.
                    if (lastDataChanged.IsGroupName || lastDataChanged.IsInsertionLine)
                    {
                        // we just selected a group need to remove all selections and just select the group
                        foreach (int selectedIndex in selectedIndices)
                            if (selectedIndex != e.LastRowChanged)
                                SelectedRows.SetRowHilite(selectedIndex, false, false);
                    }
                    // if we just selected a regular row then remove any groups that are 
                    // already selected before adding the new one to the collection
                    foreach (int selectedIndex in selectedIndices)
                    {
                        VariablesViewData selectedData =
                            WndPropertyPanel.GetRowData(selectedIndex) as VariablesViewData;
                        if (selectedData.IsGroupName || selectedData.IsInsertionLine)
                            if (selectedData != lastDataChanged)
                                SelectedRows.SetRowHilite(selectedIndex, false, false);
                    }
                    // Get our new list of selectedIndices and maintain this information for us.
                    selectedIndices = SelectedRows.Clone();
                    PropertyObject poParentToTest = lastDataChanged.PropertyObject;

                    // Perform any prereq processing...
                    // If a child was selected remove any parents
                    while (poParentToTest != null)
                    {
                        foreach (int selectedIndex in selectedIndices)
                        {
                            VariablesViewData rowThatMightBeParentData =
                                WndPropertyPanel.GetRowData(selectedIndex) as VariablesViewData;
                            if (rowThatMightBeParentData.PropertyObject != null)
                            {
                                PropertyObject rowThatMightBeDirectParent =
                                    rowThatMightBeParentData.PropertyObject.GetPropertyObject("", 0);

                                if (poParentToTest.Parent == rowThatMightBeDirectParent &&
                                    rowThatMightBeDirectParent !=
                                        lastDataChanged.PropertyObject.GetPropertyObject("", 0))
                                {
                                    SelectedRows.SetRowHilite(
                                        selectedIndex, false, false);
                                }
                            }
                        }
                        poParentToTest = poParentToTest.Parent;
                    }

                    // this function is done on a global basis.... As soon as we select a parent
                    // any children that were available will be unhilited...
                    foreach (int selectedIndex in selectedIndices)
                    {
                        // walk up the list..
                        poParentToTest = (WndPropertyPanel.GetRowData(selectedIndex) as VariablesViewData).PropertyObject;
                        while (poParentToTest != null)
                        {
                            if (lastDataChanged.PropertyObject != null &&                             
                                poParentToTest.Parent == lastDataChanged.PropertyObject.GetPropertyObject("", 0)
                                && lastDataChanged.PropertyObject.GetPropertyObject("", 0) !=
                                    (WndPropertyPanel.GetRowData(selectedIndex) as VariablesViewData).
                                    PropertyObject.GetPropertyObject("", 0))
                            {
                                SelectedRows.SetRowHilite(
                                            selectedIndex, false, false);
                            }
                            poParentToTest = poParentToTest.Parent;
                        }
                    }
                }
                else if (e.ModifierKeys == Keys.Shift)
                {
                    // We have to maintain two selected row lists to avoid corrupting the iterator
                    // by deleting rows while iterating.
                    // The first list will be an existing list of selected rows at the time the operation
                    // starts, the second list will be changed as this function goes on and it will
                    // be what we want the hilited rows to be when this function is finished.
                    Data parentData =
                        WndPropertyPanel.GetRowData(e.LastRowChanged).GetParentData();
                    VariablesViewData lastDataChanged =
                        WndPropertyPanel.GetRowData(e.LastRowChanged) as VariablesViewData;

                    // Inserts and groups are held exclusive and unable to be included in a
                    // multi select selection.
                    if (lastDataChanged.IsGroupName || lastDataChanged.IsInsertionLine)
                    {
                        SelectedRows.Clear();
                    }
                    else
                    {
                        List<int> selectedIndices =
                          new List<int>(SelectedRows.Count);
                        // Create a list of data rows to unselect...
                        foreach (int selectedRow in SelectedRows)
                        {
                            // A Shift range may only contain siblings of the last row clicked.
                            // Rows under another parent, and any group or insertion rows other
                            // than the clicked one, are removed.
                            if ((WndPropertyPanel.GetRowData(selectedRow).GetParentData() != parentData)
                                    // preserve membership of rows to extend...
                                ||
                                (e.LastRowChanged != selectedRow
                                    &&
                                        ((WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData).IsGroupName
                                    ||
                                        (WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData).IsInsertionLine)))
                            {
                                selectedIndices.Add(selectedRow);
                            }
                        }

                        // And remove...
                        for (int i = 0; i < selectedIndices.Count; i++)
                            SelectedRows.SetRowHilite(selectedIndices[i], false, false);
                    }
                }
            }
            // This runs after every rule above, so the managers see the adjusted selection and not
            // the raw click.
            UpdateSelectedPropertyObjectOnManagers(false);
        }

        /// <summary>
        /// Check that the collection of property objects represents a set that is shareable
        /// because they are all of the same type. Container objects must also match the class
        /// type when an objectWithExpectedClassType is provided.
        /// </summary>
        public static bool ObjectsHaveThisType(
            System.Collections.Generic.IList<PropertyObject> selectedPropertyObjects,
            PropertyObjectType expectedType,
            PropertyObject objectWithExpectedClassType)
        {
            if (selectedPropertyObjects.Count > 0)
            {
                foreach (PropertyObject po in selectedPropertyObjects)
                {
                    // The match is first done on the basic type. For containers, and only when a
                    // prototype object is given, a stricter match must also pass. An empty list is
                    // never considered to match.
                    if (!po.Type.IsEqualTo(expectedType, 3))
                        return false;
                    if (objectWithExpectedClassType != null &&
                        po.Type.ValueType == PropertyValueTypes.Container &&
                        !po.Type.IsEqualTo(expectedType, unchecked((int)0x80000003)))
                    {
                        return false;
                    }
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region IVariablesViewNet Implementation

        IntPtr IVariablesViewNet.WndHandle
        {
            get { return Handle; }
        }

        /// <summary>
        /// The scroll position of the variables view control.
        /// </summary>
        public Point ScrollPosition
        {
            get => WndPropertyPanel.ScrollPosition;
            set => WndPropertyPanel.ScrollPosition = value;
        }

        /// <summary>
        /// True if this variables view contains the focus.
        /// </summary>
        public bool ContainsFocus => WndPropertyPanel.ContainsFocus;

        /// <summary>
        /// True if this variables view is marked locked.  Only active Items can be checked or changed.
        /// </summary>
        public bool Locked => mLocked;

        /// <summary>
        /// The file view manager of the variables view.
        /// </summary>
        public SequenceFileViewMgr SequenceFileViewMgr
        {
            get { return mSequenceFileViewMgr; }
            set
            { 
                mSequenceFileViewMgr = value;
                // Changing any manager re-initializes the shared sort defaults, because the
                // defaults come from that manager's configuration.
                InitSortSettings();
            }
        }

        /// <summary>
        /// The execution view manager of the variables view.
        /// </summary>
        public ExecutionViewMgr ExecutionViewMgr
        {
            get { return mExecutionViewMgr; }
            set 
            { 
                mExecutionViewMgr = value; 
                InitSortSettings();
            }
        }

        /// <summary>
        /// The application manager of the variables view.
        /// </summary>
        public ApplicationMgr ApplicationMgr
        {
            get { return mApplicationMgr; }
            set 
            { 
                mApplicationMgr = value; 
                InitSortSettings(); 
            }
        }

        /// <summary>
        /// Retrieve non-null ApplicationMgr object.
        /// </summary>
        /// <returns></returns>
        private ApplicationMgr GetApplicationMgr()
        {
            if (ApplicationMgr != null)
            {
                // This prefers the direct manager, then the manager of the file view, then that of
                // the execution view. It returns null when none is set.
                return ApplicationMgr;
            }
            else if (SequenceFileViewMgr != null)
            {
                return (ApplicationMgr)SequenceFileViewMgr.ApplicationMgr;
            }
            else if (ExecutionViewMgr != null)
            {
                return (ApplicationMgr)ExecutionViewMgr.ApplicationMgr;
            }
            return null;
        }

        /// <summary>
        /// Init the default sort values in a global scope. It will be called in all VariablesViewNet instance
        /// right after applicationManager is set, without regard of static bool bit.
        /// </summary>
        public virtual void InitSortSettings()
        {
            // All instances share one settings object. Calling Init again with the same manager is
            // expected to do nothing.
            DefaultSortSettings.Instance.Init(GetApplicationMgr(), HostedAsMajikControl);
        }
        
        /// <summary>
        /// Indicates whether this view displays attributes.
        /// </summary>
        public virtual bool IsAttributesVariablesView
        {
            get { return false; }
        }

        /// <summary>
        /// Indicates whether the root is sorted.
        /// </summary>
        public bool SortRoot
        {
            get { return mSortRoot; }
            set { mSortRoot = value; }
        }

        /// <summary>
        /// Gets whether the current variablesview control is hosted in a tabpage of Majik
        /// </summary>
        public bool HostedAsMajikControl
        {
            get { return mHostedAsMajikControl; }
        }

        /// <summary>
        /// Gets the sorted column id
        /// </summary>
        public int SortedColumnId
        {
            get { return mSortSettings.SortedColumnId; }
        }

        /// <summary>
        /// Gets the sort order
        /// </summary>
        public SortOrder SortOrder
        {
            get { return mSortSettings.SortOrder; }
        }

        /// <summary>
        /// Changes the sort order for the root VariblesViewData, triggering resort.
        /// </summary>
        /// <param name="sortOrder">Sort order</param>
        /// <param name="sortedColumnId">Sorted column Id</param>
        private void SetSortOrder(SortOrder sortOrder, int sortedColumnId)
        {
            // Nothing is done when the settings are unchanged, so a repeated header click with the
            // same state does not refresh.
            if (mSortSettings.SortOrder != sortOrder || mSortSettings.SortedColumnId != sortedColumnId)
            {
                mSortSettings.SortOrder = sortOrder;
                mSortSettings.SortedColumnId = sortedColumnId;
                // The new sort is stored as the shared default before the rebuild, so views built
                // later pick it up.
                UpdateDefaultSortSettings();
                WndPropertyPanel.SetSortState(SortOrder, SortedColumnId);
                // Before Initialize has created the root there is nothing to re-sort.
                if (Root != null)
                    RefreshViews(false);
            }
        }

        /// <summary>
        /// Key used to store the current sorted column id and sort order.
        /// </summary>
        protected virtual string SortSettingKeyName
        {
            // The key is the runtime class name, so each derived view class keeps its own default
            // sort.
            get { return GetType().Name; }
        }

        /// <summary>
        /// Subproperty identifiers corresponding to full property objects that should be expanded by default.
        /// </summary>
        public virtual ISet<string> IdentifiersExpandedByDefault
        {
            get { return mIdentifiersExpandedByDefault; }
        }

        /// <summary>
        /// Update sort settings (ID and order) to all variables view controls rebuilt after this.
        /// </summary>
        public virtual void UpdateDefaultSortSettings()
        {
            DefaultSortSettings.Instance.UpdateDefaultSortSettings(this);
        }

        /// <summary>
        /// Update sort settings (ID and order) of the current variables view control to the latest
        /// default value. Its differ from UpdateDefaultSortSettings in that sorting is immediately applied
        /// </summary>
        public virtual void SetSortSettingsToDefault()
        {
            DefaultSortSettings.Instance.SetSortSettingsToDefault(this);
        }

        /// <summary>
        /// To compare PropertyObjects affected by VarialesViewControl based on their SortString specified in
        /// corresponding VariablesViewColumn. This method gets called when user specified Sorting settings.
        /// </summary>
        /// <param name="first">First PropertyObject to be compared</param>
        /// <param name="second">Second PropertyObject to be compared</param>
        /// <returns>0 if SortString from the two PropertyObject are the same, negative value if first
        /// PropertyObject preceeds the second, and positive value otherwise</returns>
        internal int CompareSortData(VariablesViewData.SortData first, VariablesViewData.SortData second)
        {
            VariablesViewColumn sortedColumn = GetColumn(SortedColumnId);
            string firstString = sortedColumn.GetSortString(first.PropertyObject);
            string secondString = sortedColumn.GetSortString(second.PropertyObject);
            // The sort is case-insensitive and culture-invariant, so it does not depend on the
            // user's locale.
            int compareValue = string.Compare(firstString, secondString, StringComparison.InvariantCultureIgnoreCase);
            // flip the sign of the comparison result if descending
            if (SortOrder == SortOrder.Descending)
                compareValue = -compareValue;
            // make sorting deterministic.
            if (compareValue == 0)
                compareValue = first.Index - second.Index;
            return compareValue;
        }

        /// <summary>
        /// See <see cref="WndPropertyPanel.HeaderLeftClick"/>
        /// </summary>
        private void WndPropertyPanel_HeaderLeftClick(object sender, HeaderLeftClickEventArgs e)
        {
            SetSortOrder(WndPropertyPanel.GetNextSortOrder(e.SortOrder), e.ColumnID);
        }

        /// <summary>
        /// Returns the selected rows of the wndpropertypanel.
        /// </summary>
        public WndPropertyPanel.SelectedIndicesCollection SelectedRows
        {
            get
            {
                // We need to have this out here so we can catch other exceptions using the statement below.
                WndPropertyPanel.SelectedIndicesCollection selectedIndicesCollection = null;
                try
                {
                    selectedIndicesCollection = WndPropertyPanel.SelectedRows;
                    // Loop over what we get back to really make sure it works.  The wndpanelsource exception occurs here
                    // later vs. in SelectedRows, so we want to cleanly recover.
                    foreach (int selectedIndex in selectedIndicesCollection)
                    {
                        WndPropertyPanel.GetRowData(selectedIndex);
                    }
                }
                catch (System.Exception)
                {
                    // If the wndpropertypanel episodically times out on a rebuild then we need to internally rebuild to
                    // keep us synchronized.
                    RefreshViews(false);
                    try
                    {
                        selectedIndicesCollection = WndPropertyPanel.SelectedRows;
                        // Loop over what we get back to really make sure it works.
                        // The wndpanelsource exception occurs here so we need to reloop here.
                        foreach (int selectedIndex in selectedIndicesCollection)
                        {
                            WndPropertyPanel.GetRowData(selectedIndex);
                        }
                    }
                    catch (System.Exception)
                    {
                        ClearRoot();
                    }
                }
                return selectedIndicesCollection;
            }
        }

        /// <summary>
        /// Gets the focus cell row.
        /// </summary>
        public int FocusCellRow
        {
            get
            {
                // We need to have this out here so we can catch other exceptions using the statement below.
                int focusCellRow = 0;
                try
                {
                    focusCellRow = WndPropertyPanel.FocusCellRow;

                    // Loop over what we get back to really make sure it works.
                    // The wndpanelsource exception occurs here.
                    if (focusCellRow != -1)
                    {
                        WndPropertyPanel.GetRowData(focusCellRow);
                    }
                }
                catch (System.Exception)
                {
                    RefreshViews(false);
                    try
                    {
                        focusCellRow = WndPropertyPanel.FocusCellRow;

                        // Loop over what we get back to really make sure it works.
                        // The wndpanelsource exception occurs here.
                        if (focusCellRow != -1)
                        {
                            WndPropertyPanel.GetRowData(focusCellRow);
                        }
                    }
                    catch (System.Exception)
                    {
                        ClearRoot();
                    }
                }
                return focusCellRow;
            }
        }

        /// <summary>
        /// Specifies whether it has at least one subproperty that the user can see.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        internal bool HasNonhiddenSubproperties(PropertyObject obj)
        {
            int numSubproperties = obj.GetNumSubProperties(string.Empty);
            bool hasNonhiddenSubproperties = false;
            // With hidden properties shown, any subproperty counts. Otherwise the loop stops at
            // the first subproperty without the hidden flag.
            if (ShowHiddenProperties())
            {
                hasNonhiddenSubproperties = (numSubproperties > 0);
            }
            else
            {
                for (int subpropertyIndex = 0;
                    !hasNonhiddenSubproperties && subpropertyIndex < numSubproperties;
                    ++subpropertyIndex)
                {
                    hasNonhiddenSubproperties = ((obj.GetNthSubProperty(
                        string.Empty, subpropertyIndex, 0).GetFlags(string.Empty, 0)
                        & PropFlagHidden) == 0);
                }
            }
            return hasNonhiddenSubproperties;
        }

        /// <summary>
        /// Returns the number of subproperties of obj that the user is allowed to see.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int GetNumVisibleSubproperties(PropertyObject obj)
        {
            int numSubproperties = obj.GetNumSubProperties(string.Empty);
            int result = numSubproperties;

            // The count drops by one for each hidden subproperty. A derived class may change what
            // counts as hidden by overriding IsPropertyHidden.
            if (!ShowHiddenProperties())
            {
                for (int subpropertyIndex = 0; subpropertyIndex < numSubproperties; ++subpropertyIndex)
                {
                    if (IsPropertyHidden(obj.GetNthSubProperty(string.Empty, subpropertyIndex, 0)))
                        result--;
                }
            }
            return result;
        }

        /// <summary>
        /// The property object that corresponds to a row that is being made visible for the first time.
        /// </summary>
        internal PropertyObject NewlyInsertedItem
        {
            get { return mNewlyInsertedItem; }
            set { mNewlyInsertedItem = value; }
        }


        #region Overridable I/O functions to make this class more flexible.

        public void Disable()
        {
            WndPropertyPanel.ReadOnly = true;
        }

        public void Enable()
        {
            WndPropertyPanel.ReadOnly = false;
        }

        bool IVariablesViewNet.Focus()
        {
            return Focus();
        }

        /// <summary>
        /// Resize the WndPropertyPanelControl.
        /// </summary>
        void IVariablesViewNet.ReSize(int cx, int cy)
        {
            Width = cx;
            Height = cy;
        }

        /// <summary>
        /// Localize the interface, uses the default columns specified in
        /// <see cref="InitializeAndGetColumns"/>.
        /// </summary>
        void IVariablesViewNet.Initialize(
            PropertyObject root,
            Engine engine,
            Executions executions,
            SequenceFileViewMgr sequenceFileViewMgr, ExecutionViewMgr executionViewMgr, string nameColumnString)
        {
            VariablesViewColumn[] columns =         
            InitializeAndGetColumns(engine, nameColumnString); 
            // The COM entry point marks the view as hosted by the Majik application. This changes
            // how sort defaults are loaded.
            mHostedAsMajikControl = true;

            // An execution manager takes precedence over a file manager when both are passed.
            if (executionViewMgr != null)
            {
                Initialize(root, columns, engine, executions, executionViewMgr);
            }
            else if (sequenceFileViewMgr != null)
            {
                Initialize(root, columns, engine, executions, sequenceFileViewMgr);
            }
            else
            {
                Initialize(root, columns, engine, executions);
            }

            // The COM host manages expanded state and shading itself, so the panel's automatic
            // handling is turned off after the shared Initialize has run.
            mWndPropertyPanel.AutomaticStateHandling = false;
            mWndPropertyPanel.AlternateColumnShading = false;
        }

        /// <summary>
        /// Returns the default columns this control should use.
        /// </summary>
        /// <remarks>This is virtual so it may be overridden in derived classes.</remarks>
        public virtual VariablesViewColumn[] InitializeAndGetColumns(Engine engine, string nameColumnString)
        {
            return new VariablesViewColumn[]
            {
                new NameColumn(
                    engine,
                    nameColumnString,
                    230,
                    true,
                    0),
                new ValueColumn(
                    MiscUtil.RString(engine, "VARIABLES_VIEW_CONTROL", "VALUE_COLUMN"),
                    150,
                    true,
                    1),
                new TypeColumn(
                    MiscUtil.RString(engine, "VARIABLES_VIEW_CONTROL", "TYPE_COLUMN"),
                    155,
                    true,
                    2),
                new CommentColumn(
                    MiscUtil.RString(engine, "VARIABLES_VIEW_CONTROL", "COMMENT_COLUMN"),
                    90,
                    true,
                    3),
            };
        }

        /// <summary>
        /// Initialize this control with the specified root object and labels.
        /// </summary>
        public void Initialize(PropertyObject root, VariablesViewColumn[] columns,
            Engine engine, Executions executions,
            SequenceFileViewMgr sequenceFileViewMgr)
        {
            mSequenceFileViewMgr = sequenceFileViewMgr;
            Initialize(root, columns, engine, executions);
        }

        /// <summary>
        /// Initialize this control with the specified root object and labels.
        /// </summary>
        public void Initialize(PropertyObject root, VariablesViewColumn[] columns,
            Engine engine, Executions executions,
            ExecutionViewMgr executionViewMgr)
        {
            mExecutionViewMgr = executionViewMgr;
            Initialize(root, columns, engine, executions);
        }

        /// <summary>
        /// Initialize this control with the specified root object and labels.
        /// 
        /// All other Initialize methods eventually call this one.
        /// </summary>
        public void Initialize(PropertyObject root, VariablesViewColumn[] columns,
            Engine engine, Executions executions)
        {
            // Set this flag to prevent crash. This tells the drawing code to use the GDI functions
            // rather than the GDIPlus functions which cause generalprotectionfaults randomly.
            Infragistics.Win.DrawUtility.UseGDIPlusTextRendering = false;

            // Initialize the TSImages structure
            TSImages.Initialize(engine);

            mEngine = engine;
            mExecutions = executions;
            mColumns = columns;

            // Put the columns in the wndpropertypanel's column collection for display purposes...
            for (int i = 0; i < mColumns.Length; i++)
            {
                // Each column needs its back reference before it is added, because the panel may
                // query it right away.
                mColumns[i].VariablesView = this;
                mWndPropertyPanel.Columns.Add(mColumns[i].Column);
            }
            // The sort is applied before the root data exists, so SetSortOrder does not refresh.
            // The first build is then already in the chosen order.
            SetSortSettingsToDefault();

            // This must run before CreateData, so the rows are built from the reordered context.
            PrepareRootObjectForDisplay(root);

            mRoot = CreateData(null, root);

            mWndPropertyPanel.RootObject = mRoot;
            mWndPropertyPanel.DefaultErrorMessage = MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "DEFAULT_ERROR");

            // Attach to all desired events.
            mWndPropertyPanel.RefreshOnClickAfterErrorEvent += WndPropertyPanel_RefreshOnClickAfterErrorEvent;
        }

        /// <summary>
        /// Refresh views if exception happens.
        /// </summary>
        private void WndPropertyPanel_RefreshOnClickAfterErrorEvent(object sender, EventArgs args)
        {
            RefreshViews(false);
        }
        
        /// <summary>
        /// This method takes the iterated Step variable and replaces it in its natural location
        /// on the sequence context.
        /// </summary>
        /// <param name="rootObject"></param>
        private void PrepareRootObjectForDisplay(PropertyObject rootObject)
        {
            // The Step property is deleted and re-inserted at the end, so it is shown as the last
            // top-level entry of the context.
            if (rootObject is SequenceContext && rootObject.Exists("Step", 0))
            {
                PropertyObject stepPO = rootObject.GetPropertyObject("Step", 0x400);
                rootObject.DeleteSubProperty("Step", 0x400);
                rootObject.InsertSubProperty(String.Empty, 0, rootObject.GetNumSubProperties(String.Empty), stepPO);
            }
        }

        /// <summary>
        ///  Clean up this control before it is destroyed.
        /// </summary>
        void IVariablesViewNet.Cleanup()
        {
            // The engine is kept in a local so a .NET garbage collection can still be requested
            // after every field has been cleared and the control disposed.
            Engine doDotNetGCEngine = mEngine;
            mWndPropertyPanel.RootObject = null;
            mSequenceFileViewMgr = null;
            mExecutionViewMgr = null;
            mApplicationMgr = null;
            mRoot = null;
            mEngine = null;
            mExecutions = null;
            mSelectedSteps = null;
            mColumns = null;

            EditingFile = null;
            CanEditFile = null;
            FileEdited = null;

            // Dispose will call Dispose(true) to run code to handle Data.
            Dispose();

            if (doDotNetGCEngine != null)
                doDotNetGCEngine.DoDotNetGarbageCollection(1);
        }
        #endregion

        #region IVariablesView methods

        /// <summary>
        /// Returns the data member mRoot.
        /// </summary>
        PropertyObject IVariablesViewNet.GetRoot()
        { return mRoot.PropertyObject; }

        /// <summary>
        /// Changes the root PropertyObject, destroying the old view and creating
        /// a new view and hierarchy.
        /// </summary>
        public void SetRoot(PropertyObject newRoot)
        {
            // Open cell editors belong to the old rows and must be closed before the root changes.
            mWndPropertyPanel.DestroyInputWindows();  // Destroy open windows for previous root.
            PrepareRootObjectForDisplay(newRoot);
            mRoot = CreateData(null, newRoot);
            mRoot.Sortable = SortRoot;
            mWndPropertyPanel.RootObject = mRoot;
        }

        public void ClearRoot()
        {
            // A plain number property serves as an empty root. It has no children, so the view
            // shows nothing.
            SetRoot(Engine.NewPropertyObject(PropertyValueTypes.Number, false, string.Empty, 0));
            RefreshViews(false);
        }

        /// <summary>
        /// By converting the selectedSteps argument from a SelectedSteps
        /// object to a collection we avoid deadlock when destroying the view.
        /// </summary>
        void IVariablesViewNet.SetSelectedSteps(object selectedSteps)
        {
            // The selected steps are copied into a .NET collection, so the view does not hold the
            // COM selection object while it is being torn down.
            mSelectedSteps = new SelectedStepsWrapper(
                selectedSteps as NationalInstruments.TestStand.Interop.UI.Support.SelectedSteps);
        }

        #endregion

        #region Data accessors...

        /// <summary>
        /// Returns the indexed column object.
        /// </summary>
        public VariablesViewColumn GetColumn(int index)
        {
            return mColumns[index];
        }
        /// <summary>
        /// Raises the Editing File event.
        /// </summary>
        /// <param name="e">The EditingFileEventArgs</param>
        /// <returns>True if editing is allowed.</returns>
        public bool OnCanEditFile(EditingFileEventArgs e)
        {
            if (CanEditFile != null)
            {
                CanEditFile(e);
            }
            // The handler may have changed the file to edit. The row data takes up that file so
            // later edits go to it.
            e.Data.File = e.File;
            return e.AllowEdit;
        }

        /// <summary>
        /// RaiseEditing File event.
        /// </summary>
        /// <param name="e">The EditingFileEventArgs</param>
        /// <returns>True if editing is allowed.</returns>
        public virtual bool OnEditingFile(EditingFileEventArgs e)
        {
            if (EditingFile != null)
            {
                EditingFile(e);
            }
            e.Data.File = e.File;
            return e.AllowEdit;
        }

        /// <summary>
        /// Raise FileEdited Event.
        /// </summary>
        /// <param name="e">The FileEditedEventArgs</param>
        public void OnFileEdited(FileEditedEventArgs e)
        {
            if (FileEdited != null)
            {
                FileEdited(e);
            }
            e.Data.File = e.File;
        }

        /// <summary>
        /// Raise ForceRefresh event.
        /// </summary>
        /// <param name="e">The EventArgs</param>
        public void OnForceRefresh(System.EventArgs e)
        {
            if (ForceRefresh != null)
            {
                ForceRefresh(e);
            }
        }

        /// <summary>
        /// Raise ResolveShortcut event
        /// </summary>
        /// <param name="e">The ResolveShortcutArgs</param>
        /// <returns>The .NET shortcut</returns>
        public Shortcut OnResolveShortcut(ResolveShortcutArgs e)
        {
            if (ResolveShortcut != null)
            {
                ResolveShortcut(e);
            }
            return e.ShortCut;
        }

        /// <summary>
        /// This event will be raised when a key is pressed on wndPropertyPanel control.
        /// Use it to perform keyboard shorcuts for the variable view control.
        /// </summary>
        /// <param name="e">The KeyEventArgs</param>
        public void OnCOMKeyDown(KeyEventArgs e)
        {
            if (COMKeyDown != null)
            {
                // The modifier state is rebuilt as a bit mask: Shift is 1, Control is 2, Alt is 4.
                // For example, Control+Shift gives 3.
                int state = 0; // This is to make it compatible with VB.

                // We have to map .NET modifiers to VB modifiers here.
                // Both .NET and VB uses a bit parttern.
                if (e.Shift)
                    state++;
                if (e.Control)
                    state += 2;
                if (e.Alt)
                    state += 4;  
                
                COMKeyDown(e.KeyValue, state);
            }
        }

        /// <summary>
        /// Recursively dims invalid types from a menu hierarchy based on the rootType.
        /// Invalid types are types which the root contains.
        /// If it dims the submenus it is possible that it will discard dynamic menus.  Thus
        /// this is recalculated for dynamic menus on construction and on every new creation of
        /// the menu.
        /// </summary>
        /// <param name="menu"></param>
        /// <param name="rootType">The type of the current sequence context.</param>
        /// <param name="engine">Required to perform the GetTypeDefinition calls.</param>
        public static void DimInvalidTypesInMenu(Menu menu, string rootType, Engine engine)
        {
            for (int i = 0; i < menu.MenuItems.Count; i++)
            {
                // This recurses into submenus. A leaf is dimmed when it is the root's own type, or
                // a type that contains the root type, because inserting it would nest the type
                // inside itself.
                if (menu.MenuItems[i].MenuItems.Count > 0)
                {
                    DimInvalidTypesInMenu(menu.MenuItems[i], rootType, engine);
                }
                else if (menu.MenuItems[i].Text == rootType)
                {
                    menu.MenuItems[i].Enabled = false;
                }
                else if (engine.GetTypeDefinition(menu.MenuItems[i].Text) != null &&
                    engine.GetTypeDefinition(menu.MenuItems[i].Text).ContainsTypeInstance(String.Empty, 0, rootType))
                {
                    menu.MenuItems[i].Enabled = false;
                }
            }
        }
        /// <summary>
        /// Returns the type definition root of the specified object.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static PropertyObject GetRootOfTypeDefinition(PropertyObject obj)
        {
            if (obj != null && obj.IsTypeDefinition)
            {
                PropertyObject propertyObject = obj;
                // This climbs to the type definition's root. It returns null when the object is
                // not part of a type definition.
                while (propertyObject != null && !propertyObject.IsRootTypeDefinition)
                    propertyObject = propertyObject.Parent;
                return propertyObject;
            }
            else
                return null;
        }

        /// <summary>
        /// Create new variable and insert it.
        /// </summary>
        /// <param name="item">The menu item.</param>
        /// <param name="isArray">Indicates if the object is an array.</param>
        /// <param name="isNamedType">Indicates if we are creating a type.</param>
        public void CreateNewVariableAndInsert(MenuItem item, bool isArray, bool isNamedType)
        {
            CreateAndInsertProperty(item, isArray, isNamedType);
        }

        #endregion

        /// <summary>
        /// Create the insert variables menu for the specifed file.
        /// Returns the root insert type menu.
        /// </summary>
        /// <param name="file"></param>
        public MenuItem[] CreateInsertVariablesMenuItems(PropertyObjectFile file)
        {
            MenuItem insertVariableMenu, typesSubmenu;
            return CreateInsertVariablesMenuItems(file, out insertVariableMenu, out typesSubmenu);
        }

        /// <summary>
        /// Create the insert variables menu for the specifed file.
        /// </summary>
        public MenuItem[] CreateInsertVariablesMenuItems(PropertyObjectFile file,
            out MenuItem typesSubmenuMenuItem, out MenuItem arrayTypesSubmenuMenuItem)
        {
            return CreateInsertVariablesMenuItems(file, DoInsertProperty, DoInsertPropertyArray,
                DoInsertTypedProperty, DoInsertTypedPropertyArray,
                out typesSubmenuMenuItem, out arrayTypesSubmenuMenuItem);
        }

        /// <summary>
        /// Create the insert variables menu for the specifed file.
        /// </summary>
        public MenuItem[] CreateInsertVariablesMenuItems(PropertyObjectFile file,
            EventHandler insertPropertyHandler, EventHandler insertPropertyArrayHandler,
            EventHandler insertTypedPropertyHandler, EventHandler insertTypedPropertyArrayHandler,
            out MenuItem typesSubmenuMenuItem, out MenuItem arrayTypesSubmenuMenuItem)
        {
            int options = 0;
            // When hidden properties are not shown, the hidden flag is passed on to the menu
            // builder, so hidden types are not offered for insertion.
            if (!ShowHiddenProperties())
            {
                // Prevent users to insert hidden variables.
                options = PropFlagHidden;
            }
            return MenuUtility.CreateInsertVariablesMenuItems(
                Engine,
                options,
                file,
                insertPropertyHandler,
                insertPropertyArrayHandler,
                insertTypedPropertyHandler,
                insertTypedPropertyArrayHandler,
                out typesSubmenuMenuItem,
                out arrayTypesSubmenuMenuItem);
        }



        /// <summary>
        /// Indicates whether the context menu offers the Advanced submenu.
        /// </summary>
        public virtual bool AllowAdvancedMenuItem
        {
            get { return true; }
        }


        /// <summary>
        /// Factored out to a virtual method to allow simple derivation of menu behavior...
        /// </summary>
        public virtual void BuildContextMenu(ContextMenu contextMenu, bool addRefactoringTools=false)
        {
            contextMenu.MenuItems.Clear();
            // On right-click on a row we need that row to already be selected.
            // However, since the right-click stops the event propagation we have to have the
            // call to GetRowFromPoint on MouseDown.
            VariablesViewData dataToOperateOn = WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
            if (dataToOperateOn == null && Root.AcceptsInsertions)
            {
                dataToOperateOn = Root.GetChild(Root.GetNumChildren() - 1) as VariablesViewData;
            }
            if (dataToOperateOn != null)
            {
                MenuItem item;
                ArrayList itemsToAdd = new ArrayList();

                if (mUseSimpleContextMenu)
                {
                    item = new MenuItem(
                        MiscUtil.RString(Engine, "SEQEDIT_MENUS", "EDIT_COPY"),
                        DoCopy);
                    item.Enabled = CanCopy();
                    item.Shortcut = OnResolveShortcut(new ResolveShortcutArgs("EDIT_COPY"));
                    itemsToAdd.Add(item);
                    item = new MenuItem(
                        MiscUtil.RString(Engine, "SEQEDIT_MENUS", "EDIT_COPY_VALUE"),
                        DoCopyValue);
                    item.Enabled = CanCopy();
                    itemsToAdd.Add(item);
                }
                else
                {
                    MenuItem[] menuItems = new MenuItem[0];
                    bool multipleRowsSelected = SelectedRows.MultipleRowsSelected;
                    VariablesViewData firstSelectedData =
                        WndPropertyPanel.FirstSelectedItem as VariablesViewData;

                    VariablesViewData insertData = null;
                    // The insertion target is the row itself when it is a group, or when it is an
                    // expanded parent and inserting below. Otherwise it is the row's parent.
                    if (dataToOperateOn.IsGroupName ||
                        (InsertBelow
                            && dataToOperateOn.GetNumChildren() > 0
                            && dataToOperateOn.IsExpanded()))
                    {
                        insertData = dataToOperateOn;
                    }
                    else
                    {
                        insertData = dataToOperateOn.GetParentData() as VariablesViewData;
                    }

                    if (dataToOperateOn.CanInsertArrayElement && !multipleRowsSelected)
                    {
                        item = new MenuItem(
                            MiscUtil.RString(Engine, "SEQEDIT_MENUS", "EDIT_INSERT_ELEMENT"),
                            new EventHandler(DoInsertArrayElement));
                        item.Enabled = insertData.AcceptsInsertions;
                        itemsToAdd.Add(item);
                    }
                    else
                    {
                        if (insertData.AcceptsInsertions && !multipleRowsSelected)
                        {
                            menuItems = CreateInsertVariablesMenuItems(insertData.File);
                            
                            // If we are using type settings we can't allow sequence context to be 
                            // inserted under seqfile globals, so dim.
                            PropertyObject root = IsAttributesVariablesView ?
                                GetRootOfTypeDefinition(Root.PropertyObject) :
                                GetRootOfTypeDefinition(dataToOperateOn.PropertyObject);
                            if (root != null)
                            {
                                // The positions 6 and 8 then 6 refer to the layout produced by
                                // MenuUtility.CreateInsertVariablesMenuItems. They must change
                                // together with that layout.
                                DimInvalidTypesInMenu(menuItems[6],
                                    root.Name, Engine);
                                DimInvalidTypesInMenu(menuItems[8].
                                    MenuItems[6],
                                    root.Name, Engine);
                            }
                        }

                        String groupName = insertData.FieldName;

                        item = new MenuItem(
                            MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "INSERT_MENU_ITEM").
                                Replace("%1", groupName), menuItems);

                        // The Insert entry is still shown when nothing can be inserted, but it is
                        // disabled.
                        if (menuItems.Length == 0)
                        {
                            item.Enabled = false;
                        }
                        itemsToAdd.Add(item);
                    }

                    itemsToAdd.Add(new MenuItem("-"));
                    item = new MenuItem(
                        MiscUtil.RString(Engine, "SEQEDIT_MENUS", "EDIT_CUT"),
                        new EventHandler(DoCut));
                    item.Enabled = CanCut();
                    item.Shortcut = OnResolveShortcut(new ResolveShortcutArgs("EDIT_CUT"));
                    itemsToAdd.Add(item);

                    item = new MenuItem(
                        MiscUtil.RString(Engine, "SEQEDIT_MENUS", "EDIT_COPY"),
                         new EventHandler(DoCopy));
                    item.Enabled = CanCopy();
                    item.Shortcut = OnResolveShortcut(new ResolveShortcutArgs("EDIT_COPY"));
                    itemsToAdd.Add(item);

                    item = new MenuItem(
                        MiscUtil.RString(Engine, "SEQEDIT_MENUS", "EDIT_PASTE"),
                        new EventHandler(DoPaste));
                    item.Enabled = CanPaste();
                    item.Shortcut = OnResolveShortcut(new ResolveShortcutArgs("EDIT_PASTE"));
                    itemsToAdd.Add(item);

                    item = new MenuItem(
                        MiscUtil.RString(Engine, "SEQEDIT_MENUS", "EDIT_DELETE"),
                        new EventHandler(DoDelete));
                    item.Enabled = CanDelete();
                    item.Shortcut = OnResolveShortcut(new ResolveShortcutArgs("EDIT_DELETE"));
                    itemsToAdd.Add(item);

                    itemsToAdd.Add(new MenuItem("-"));

                    if (SelectedRows.MultipleRowsSelected)
                    {
                        item = new MenuItem(
                            MiscUtil.RString(Engine, "SEQEDIT_MENUS", "EDIT_COPY_VALUES"),
                             new EventHandler(DoCopyValue));
                    }
                    else
                    {
                        item = new MenuItem(
                            MiscUtil.RString(Engine, "SEQEDIT_MENUS", "EDIT_COPY_VALUE"),
                             new EventHandler(DoCopyValue));
                    }

                    item.Enabled = CanCopy();
                    itemsToAdd.Add(item);

                    // Determine if this property is an io session and if to allow opening its front panel
                    if (MiscUtil.VariableIsIOSession(dataToOperateOn.PropertyObject, false) && IsExecutionAtBreakpoint())
                    {
                        itemsToAdd.Add(new MenuItem("-"));
                        string sessionInstance =
                            dataToOperateOn.PropertyObject.GetValString("Attributes.SessionData.EditorName", 0);

                        item = new MenuItem(MiscUtil.RStringFormat(Engine,
                                                                   "IO_SESSION_TYPE",
                                                                   "OPEN_SOFT_FRONT_PANEL",
                                                                   new object[] { sessionInstance }),
                            DoOpenIOSessionFrontPanel);
                        item.Enabled = SelectedRows.Count == 1;

                        itemsToAdd.Add(item);
                    }


                    // These operations only if the focus is on a specific cell.
                    InputWindow inputWindow = WndPropertyPanel.GetInputWindowFocus();
                    // Rename and Edit only apply when a real cell editor has the focus, not a
                    // label button.
                    if (inputWindow != null && !(inputWindow is LabelButtonInputWindow))
                    {
                        itemsToAdd.Add(new MenuItem("-"));
                        int nameColumnIndex = -1;
                        // The last name column wins if there is more than one.
                        for (int i = 0; i < mColumns.Length; i++)
                        {
                            if (mColumns[i] as NameColumn != null)
                                nameColumnIndex = i;
                        }

                        // Add menu item "Rename" or "Edit"
                        if (WndPropertyPanel.FocusCellColumnIndex == nameColumnIndex)
                        {
                            item = new MenuItem(MiscUtil.RString(Engine, "SEQEDIT_MENUS", "EDIT_RENAME"),
                                        new EventHandler(DoRename));
                        }
                        else
                        {
                            item = new MenuItem(MiscUtil.RString(Engine, "SEQEDIT_MENUS", "EDIT_EDIT"),
                                        new EventHandler(DoRename));
                        }
                        item.Shortcut = OnResolveShortcut(new ResolveShortcutArgs("EDIT_RENAME"));
                        item.Enabled = dataToOperateOn.IsRenameable && !multipleRowsSelected;
                        itemsToAdd.Add(item);
                        
                        // Add Menu for refactoring when RenameVariables VBTool exists
                        if (addRefactoringTools && WndPropertyPanel.FocusCellColumnIndex == nameColumnIndex)
                        {
                            item = new MenuItem(MiscUtil.RString(Engine, "SEQEDIT_MENUS", "EDIT_SMART_RENAME"),
                                        new EventHandler(DoSmartRename));
                            item.Shortcut = OnResolveShortcut(new ResolveShortcutArgs("EDIT_SMART_RENAME"));
                            item.Enabled = dataToOperateOn.IsRenameable && !multipleRowsSelected &&
                                            dataToOperateOn.GroupName != StationGlobals && dataToOperateOn.GroupName != Step;
                            itemsToAdd.Add(item);
                        }
                    }

                    bool sameFilesRep = true;
                    bool allRowsAreNumericOrString = true;
                    bool isArray = false;
                    bool isObject = false;

                    PropertyObjectFile referenceFile = dataToOperateOn.File;
                    foreach (int selectedRow in SelectedRows)
                    {
                        VariablesViewData selVariablesViewData =
                                WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                        // This is reset for every row, because rows without an object leave the
                        // out values untouched.
                        isObject = false;
                        if (selVariablesViewData.PropertyObject != null)
                        {
                            MiscUtil.GetPropertyObjectType(selVariablesViewData.PropertyObject, out isArray, out isObject);
                        }

                        if (!isObject)
                            allRowsAreNumericOrString = false;
                        if (selVariablesViewData.File != referenceFile)
                            sameFilesRep = false;
                    }

                    // Only create the edit PO flags menu if the user has selected all of the same files in the corner.
                    // We can not currently ask for the flags of a PO in a file that is not the same as the files from
                    // the other POs.
                    if (dataToOperateOn.GroupName == Parameters && dataToOperateOn.IsObject && sameFilesRep)
                    {
                        // Each "all rows" flag starts true only when rows are selected, then any
                        // failing row clears it. An empty selection shows no checked items.
                        bool allRowsAreValByRef = WndPropertyPanel.SelectedRows.IsAnyRowSelected;
                        bool allRowsAreCheckType = WndPropertyPanel.SelectedRows.IsAnyRowSelected;
                        bool allRowsEditPropFlags = WndPropertyPanel.SelectedRows.IsAnyRowSelected;
                        bool allRowsAreMainParameters = WndPropertyPanel.SelectedRows.IsAnyRowSelected;
                        foreach (int selectedRow in SelectedRows)
                        {
                            VariablesViewData selVariablesViewData =
                                WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                            if (selVariablesViewData.IsInsertionLine ||
                                (selVariablesViewData.PropertyObject.GetFlags(string.Empty, 0)
                                & PropFlagPassByReference) == 0)
                            {
                                allRowsAreValByRef = false;
                            }
                            if (selVariablesViewData.IsInsertionLine ||
                                (selVariablesViewData.PropertyObject.GetFlags(string.Empty, 0)
                                & PropFlagDontCheckType) != 0)
                            {
                                allRowsAreCheckType = false;
                            }
                            if (!selVariablesViewData.CanEditPropertyFlags(false))
                                allRowsEditPropFlags = false;
                            // Only top-level parameters qualify. A nested field or a row from
                            // another group hides these items.
                            if (selVariablesViewData.GroupName != Parameters
                                || selVariablesViewData != selVariablesViewData.GetRootObjectInGroup())
                                allRowsAreMainParameters = false;
                        }
                        if (allRowsAreMainParameters)
                        {
                            itemsToAdd.Add(new MenuItem("-")); 
                            if (allRowsAreValByRef)
                            {
                                item = new MenuItem(
                                    MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "EDIT_PASS_BY_REFERENCE"),
                                    new EventHandler(PassByReferenceOff));
                            }
                            else
                            {
                                item = new MenuItem(
                                    MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "EDIT_PASS_BY_REFERENCE"),
                                    new EventHandler(PassByReferenceOn));
                            }
                            item.Enabled = allRowsEditPropFlags;
                            item.Checked = allRowsAreValByRef;

                            itemsToAdd.Add(item);

                            if (allRowsAreCheckType)
                            {
                                item = new MenuItem(
                                    MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "EDIT_CHECK_TYPE"),
                                    new EventHandler(CheckTypeOff));
                            }
                            else
                            {
                                item = new MenuItem(
                                    MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "EDIT_CHECK_TYPE"),
                                    new EventHandler(CheckTypeOn));
                            }
                            item.Enabled = allRowsEditPropFlags;
                            item.Checked= allRowsAreCheckType;

                            itemsToAdd.Add(item);
                        }
                    }

                    if (allRowsAreNumericOrString && AllowAdvancedMenuItem)
                    {
                        itemsToAdd.Add(new MenuItem("-"));

                        item = new MenuItem(
                            MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "ADVANCED_MENU"));

                        itemsToAdd.Add(item);
                        // Flags and attributes apply to real variables and to the Step group, not
                        // to insertion lines or other group rows.
                        bool sameFilesFlag = sameFilesRep && !dataToOperateOn.IsInsertionLine &&
                                                (!dataToOperateOn.IsGroupName || dataToOperateOn.PropertyObject.Name == Step);

                        MenuItem miSubSubMenu = new MenuItem(
                                MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "EDIT_FLAGS"),
                                EditPropertyFlags);

                        miSubSubMenu.Enabled = sameFilesFlag;
                        item.MenuItems.Add(miSubSubMenu);

                        if (!IsAttributesVariablesView)
                        {
                            MenuItem miSubSubMenu2 = new MenuItem(
                                MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "EDIT_ATTRIBUTES"),
                                new EventHandler(EditAttributes));

                            miSubSubMenu2.Enabled = sameFilesFlag &&
                                                    !multipleRowsSelected;
                            item.MenuItems.Add(miSubSubMenu2);
                        }
                    }

                    PropertyValueTypes arrayType = PropertyValueTypes.Container;
                    if (firstSelectedData != null && !firstSelectedData.IsInsertionLine)
                    {
                        PropertyValueTypes rowType = MiscUtil.GetPropertyObjectType(firstSelectedData.PropertyObject, out isArray, out isObject);                        
                        if (isArray)
                        {
                            MiscUtil.GetArrayObjectInfo(firstSelectedData.PropertyObject, string.Empty, out arrayType);                            
                        }
                        // The numeric format applies to number-like values and to arrays whose
                        // element type has one.
                        if ((HasNumericFormat(rowType) && isObject)
                            || (isArray && HasNumericFormat(arrayType)))
                        {
                            item = new MenuItem(
                                MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "NUMERIC_FORMAT"),
                                        new EventHandler(EditNumericFormat));

                            item.Enabled = firstSelectedData.CanEditNumericFormat &&
                                            !multipleRowsSelected;

                            itemsToAdd.Add(item);
                        }
                    }

                    // Add Representation submenu, if needed
                    MenuItem representationSubmenu = CreateRepresentationSubmenuIfNeeded();
                    if (representationSubmenu != null)
                        itemsToAdd.Add(representationSubmenu);


                    // Create the edit Locals PO flags menu if the user has selected all of the same files in the corner.
                    // We can not currently ask for the flags of a PO in a file that is not the same as the files from
                    // the other POs.
                    if (dataToOperateOn.GroupName == Locals
                        && dataToOperateOn.IsObject
                        && sameFilesRep)
                    {
                        bool allRowsAreConfirmPassReference = WndPropertyPanel.SelectedRows.IsAnyRowSelected;
                        bool allRowsAreConfirmMainParameter = WndPropertyPanel.SelectedRows.IsAnyRowSelected;
                        bool allRowsEditPropFlags = WndPropertyPanel.SelectedRows.IsAnyRowSelected;
                        bool allRowsAreMainParameters = WndPropertyPanel.SelectedRows.IsAnyRowSelected;
                        foreach (int selectedRow in SelectedRows)
                        {
                            VariablesViewData selVariablesViewData =
                                WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                            if (selVariablesViewData.IsInsertionLine ||
                                (selVariablesViewData.PropertyObject.GetFlags(string.Empty, 0)
                                & PropFlagPropagate) == 0)
                            {
                                allRowsAreConfirmPassReference = false;
                            }
                            if (selVariablesViewData.IsInsertionLine ||
                                (selVariablesViewData.PropertyObject.GetFlags(string.Empty, 0)
                                & PropFlagPermitPropagation) == 0)
                            {
                                allRowsAreConfirmMainParameter = false;
                            }
                            if (!selVariablesViewData.CanEditPropertyFlags(false))
                                allRowsEditPropFlags = false;
                            if (selVariablesViewData.GroupName != Locals
                                || selVariablesViewData != selVariablesViewData.GetRootObjectInGroup())
                                allRowsAreMainParameters = false;
                        }
                        if (allRowsAreMainParameters)
                        {
                            itemsToAdd.Add(new MenuItem("-")); 
                            if (allRowsAreConfirmPassReference)
                            {
                                item = new MenuItem(
                                    MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "PROPAGATE"),
                                    new EventHandler(PropagateOff));
                            }
                            else
                            {
                                item = new MenuItem(
                                    MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "PROPAGATE"),
                                    new EventHandler(PropagateOn));
                            }
                            item.Enabled = allRowsEditPropFlags;
                            item.Checked = allRowsAreConfirmPassReference;

                            itemsToAdd.Add(item);

                            if (allRowsAreConfirmMainParameter)
                            {
                                item = new MenuItem(MiscUtil.RString(Engine,
                                    "VARIABLES_VIEW_CONTROL", "ALLOW_PROPAGATION"),
                                    new EventHandler(AllowPropagationOff));
                            }
                            else
                            {
                                item = new MenuItem(MiscUtil.RString(Engine,
                                    "VARIABLES_VIEW_CONTROL", "ALLOW_PROPAGATION"),
                                    new EventHandler(AllowPropagationOn));
                            }
                            item.Enabled = allRowsEditPropFlags;
                            item.Checked = allRowsAreConfirmMainParameter;

                            itemsToAdd.Add(item);
                        }
                    }
                }
                MenuItem[] itemsToAddArray = new MenuItem[itemsToAdd.Count];
                for (int i = 0; i < itemsToAdd.Count; i++)
                    itemsToAddArray[i] = itemsToAdd[i] as MenuItem;
                contextMenu.MenuItems.AddRange(itemsToAddArray);
            }
        }
        
        protected MenuItem CreateRepresentationSubmenuIfNeeded()
        {
            MenuItem submenu = null;
            
            VariablesViewData dataToOperateOn = WndPropertyPanel.FirstSelectedItem as VariablesViewData;

            if (dataToOperateOn != null)
            {
                // Is all rows on the same file?
                bool allRowsOnSameFile = true;
                bool allRowsSupportRepresentation = true;
                bool allRowsAllowRepresentationEdit = true;
                PropertyObjectFile referenceFile = dataToOperateOn.File;
                foreach (int selectedRow in SelectedRows)
                {
                    VariablesViewData selVariablesViewData =
                        WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                    // Once some row lacks a representation, the edit check is skipped, because the
                    // submenu will not be shown.
                    if (allRowsSupportRepresentation && !selVariablesViewData.HasRepresentation)
                        allRowsSupportRepresentation = false;
                    else if (allRowsSupportRepresentation && allRowsAllowRepresentationEdit
                        && !selVariablesViewData.CanEditRepresentation)
                    {
                        allRowsAllowRepresentationEdit = false;
                    }
                    if (selVariablesViewData.File != referenceFile)
                        allRowsOnSameFile = false;
                }

                if (allRowsSupportRepresentation)
                {
                    // If all selected rows have the same representation, then we will display this
                    // representation checked in the Representation submenu.
                    // Start with the representation of the current row, then check the other rows...
                    PropertyRepresentations commonRepresentation = dataToOperateOn.
                        PropertyObject.GetPropertyObject("", 0).Type.Representation;

                    foreach(int selectedRow in SelectedRows)
                    {
                        VariablesViewData selVariablesViewData = WndPropertyPanel.GetRowData(
                                                                    selectedRow) as VariablesViewData;
                        if (selVariablesViewData.PropertyObject.GetPropertyObject("", 0).Type.Representation !=
                                    commonRepresentation)
                        {
                            commonRepresentation = PropertyRepresentations.None;
                            break;
                        }
                    }


                    // Create representation submenu
                    submenu = new MenuItem(
                                MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "REPRESENTATION"));
                    submenu.Enabled = allRowsAllowRepresentationEdit && allRowsOnSameFile;
                    {
                        // Float64
                        MenuItem menuItem = new MenuItem(
                                MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "REPRESENTATION_FLOAT64"),
                                new EventHandler(EditRepresentation));
                        menuItem.Enabled = submenu.Enabled;
                        menuItem.Checked = commonRepresentation == PropertyRepresentations.Float64;
                        submenu.MenuItems.Add(menuItem);

                        // Int64
                        menuItem = new MenuItem(
                                MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "REPRESENTATION_INT64"),
                                new EventHandler(EditRepresentation));
                        menuItem.Enabled = submenu.Enabled;
                        menuItem.Checked = commonRepresentation == PropertyRepresentations.Int64;
                        submenu.MenuItems.Add(menuItem);

                        // UInt64
                        menuItem = new MenuItem(
                                MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "REPRESENTATION_UINT64"),
                                new EventHandler(EditRepresentation));
                        menuItem.Enabled = submenu.Enabled;
                        menuItem.Checked = commonRepresentation == PropertyRepresentations.UInt64;
                        submenu.MenuItems.Add(menuItem);
                    }
                }
            }
            return submenu;
        }

        /// <summary>
        /// Helper function to add insert menu options.
        /// </summary>
        protected void CreateVariableMenu(MenuItem parentMenu, PropertyObject menuStructure, EventHandler eventHandler, bool isArray)
        {
            MenuUtility.CreateVariableMenu(Engine, parentMenu, menuStructure, eventHandler, isArray);
        }

        /// <summary>
        /// Modify the representation of the selected rows.
        /// </summary>
        protected void EditRepresentation(object sender, EventArgs e)
        {
            MenuItem item = sender as MenuItem;
            if (item != null)
            {
                PropertyRepresentations editedRepresentation = PropertyRepresentations.None;
                // The chosen representation is found by comparing the item's text with the
                // localized strings. Those strings must stay distinct from each other.
                if (item.Text == MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "REPRESENTATION_FLOAT64"))
                    editedRepresentation = PropertyRepresentations.Float64;
                else if (item.Text == MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "REPRESENTATION_INT64"))
                    editedRepresentation = PropertyRepresentations.Int64;
                else if (item.Text == MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "REPRESENTATION_UINT64"))
                    editedRepresentation = PropertyRepresentations.UInt64;

                if (editedRepresentation != PropertyRepresentations.None)
                {
                    // Is all rows on the same file?
                    bool allRowsOnSameFile = true;
                    bool allRowsAllowRepresentationEdit = true;
                    PropertyObjectFile referenceFile = null;
                    foreach (int selectedRow in SelectedRows)
                    {
                        VariablesViewData selVariablesViewData =
                                WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                        // The first row sets the reference file, and any row from another file
                        // blocks the edit.
                        if (referenceFile == null)
                            referenceFile = selVariablesViewData.File;
                        if (!selVariablesViewData.CanEditRepresentation)
                            allRowsAllowRepresentationEdit = false;
                        if (selVariablesViewData.File != referenceFile)
                            allRowsOnSameFile = false;
                    }

                    // The first selected row supplies the file and the undo location for the whole
                    // change.
                    VariablesViewData dataToOperateOn = WndPropertyPanel.FirstSelectedItem as VariablesViewData;
                    if (allRowsAllowRepresentationEdit && allRowsOnSameFile
                        && OnEditingFile(new EditingFileEventArgs(dataToOperateOn,
                        EditKinds.Representation, GetSelectedObjects())))
                    {
                        VariablesViewUndoItemCreator undoItemCreator =
                            new VariablesViewUndoItemCreator(EditKinds.Representation,
                            dataToOperateOn.File, String.Empty, Engine, SupportUndo);
                        foreach (int selectedRow in SelectedRows)
                        {
                            // This is only changed in the model.  The edit is stored in the automatic
                            // model update stuff.
                            VariablesViewData viewData = WndPropertyPanel.GetRowData(
                                    selectedRow) as VariablesViewData;

                            PropertyObject stepPo = null;
                            if (NumberSelectedSteps > 1)
                            {
                                stepPo = viewData.PropertyObject;
                                while (stepPo != null && !(stepPo is Step))
                                    stepPo = stepPo.Parent;
                            }


                            // For a property shared by several selected steps, each step's copy is
                            // changed with its own undo snapshot. Then the shown copy is changed,
                            // and its "multiple values" marker is cleared, because all steps now
                            // agree.
                            if (stepPo != null)
                            {
                                string location = viewData.PropertyObject.GetLocation(stepPo);
                                String path = "Step."
                                    + location;

                                // Update each steps in multiple selection.
                                foreach (PropertyObject selStep in viewData.VariablesViewControl.SelectedSteps)
                                {
                                    PropertyObject stpPoInSel = selStep.GetPropertyObject(
                                            location, 0);

                                    undoItemCreator.BeginEdit(stpPoInSel);
                                    stpPoInSel.GetPropertyObject("", 0).Type.Representation =
                                        editedRepresentation;
                                    undoItemCreator.EndEdit();
                                }
                                viewData.PropertyObject.GetPropertyObject("", 0).Type.Representation =
                                    editedRepresentation;

                                // Can we just change the disp format of one step
                                // for the current multiple selected steps, or should we
                                // get the focused step of the wndpropertypanel and then
                                // change the multiples of the current step too.
                                GetSequenceContext(
                                    viewData.PropertyObject).SetMultipleValues(path,
                                    PropertyObjectElements.Representation, 0);
                            }
                            else
                            {
                                // For a single object, one snapshot brackets the change.
                                undoItemCreator.BeginEdit(viewData.PropertyObject);
                                viewData.PropertyObject.GetPropertyObject("", 0).Type.Representation =
                                    editedRepresentation;
                                undoItemCreator.EndEdit();
                            }
                        }

                        // Create undo event
                        if (undoItemCreator.HaveEditsBeenMade)
                        {
                            OnFileEdited(new FileEditedEventArgs(false, dataToOperateOn,
                                EditKinds.Representation, GetSelectedObjects()));

                            undoItemCreator.CreateAndPostUndoItem(0, dataToOperateOn.ApplicationSite, dataToOperateOn.LocationDetails);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Modify the NumericFormat of the selected rows.
        /// </summary>
        protected virtual void EditNumericFormat(object sender, EventArgs e)
        {
            VariablesViewData dataToOperateOn = WndPropertyPanel.FirstSelectedItem as VariablesViewData;

            // Only one can be dealt with at a time here...
            if (dataToOperateOn != null && dataToOperateOn.CanEditNumericFormat)
            {
                PropertyObject[] selectedItems = GetSelectedObjects();

                string newNumericFormat;
                if (OnEditingFile(new EditingFileEventArgs(dataToOperateOn, EditKinds.Numeric_Format, selectedItems))
                    && DisplayEditNumericFormatDialog(dataToOperateOn, out newNumericFormat))
                {
                    VariablesViewUndoItemCreator undoItemCreator =
                        new VariablesViewUndoItemCreator(EditKinds.Numeric_Format,
                        dataToOperateOn.File, string.Empty, Engine, SupportUndo);

                    PropertyObject stepPo = null;
                    if (dataToOperateOn.VariablesViewControl.NumberSelectedSteps > 1)
                    {
                        stepPo = dataToOperateOn.PropertyObject;
                        while (stepPo != null && !(stepPo is Step))
                            stepPo = stepPo.Parent;
                    }

                    // This is only changed in the model.  The edit is stored in the automatic
                    // model update stuff.
                    if (stepPo != null)
                    {
                        // We edit on all steps in the multiple selection.

                        // Gives us the attribute path to the current step.
                        string location = dataToOperateOn.PropertyObject.GetLocation(stepPo);
                        PropertyObject stepPoInSel = null;

                        //Loop over the steps in the multiple selection.
                        foreach (PropertyObject selStep in dataToOperateOn.VariablesViewControl.SelectedSteps)
                        {
                            stepPoInSel = selStep.GetPropertyObject(location, 0);
                            undoItemCreator.BeginEdit(stepPoInSel);
                            stepPoInSel.NumericFormat = newNumericFormat;
                            undoItemCreator.EndEdit();
                        }

                        // The location is made relative to the Step group unless the row is the
                        // step itself.
                        if (!(dataToOperateOn.PropertyObject.GetPropertyObject("", 0) is Step))
                        {
                            location = "Step." + location;
                        }

                        // Clear the multiple values marker of the numeric format for the same property on all steps.
                        dataToOperateOn.VariablesViewControl.GetSequenceContext(dataToOperateOn.PropertyObject).SetMultipleValues(
                            location, PropertyObjectElements.NumericFormat, 0);

                        // The shown copy is changed after the steps, so it matches them.
                        dataToOperateOn.PropertyObject.NumericFormat = newNumericFormat;
                    }
                    else
                    {
                        undoItemCreator.BeginEdit(dataToOperateOn.PropertyObject);
                        dataToOperateOn.PropertyObject.NumericFormat = newNumericFormat;
                        undoItemCreator.EndEdit();
                    }

                    if (undoItemCreator.HaveEditsBeenMade)
                    {
                        dataToOperateOn.VariablesViewControl.OnFileEdited(
                            new FileEditedEventArgs(true, dataToOperateOn, EditKinds.Numeric_Format, selectedItems));

                        // Fix for CAR 43595, Refresh views if type is old style boolean.
                        if (MiscUtil.GetPropertyObjectType(dataToOperateOn.PropertyObject)
                            == PropertyValueTypes.RadioButtons)
                        {
                            dataToOperateOn.VariablesViewControl.RefreshViews (false);
                        }

                        undoItemCreator.CreateAndPostUndoItem(0, dataToOperateOn.ApplicationSite, dataToOperateOn.LocationDetails);
                    }
                }
            }
        }

        private bool DisplayEditNumericFormatDialog(VariablesViewData data, out string numericFormat)
        {
            bool displayForAllSteps;
            string originalValue = data.PropertyObject.NumericFormat;
            // The dialog writes straight into the object. The new format is read back and the old
            // one is restored, so the actual change happens later, inside the undo snapshot. The
            // returned flag is passed back to the caller unchanged.
            bool cancelled = data.PropertyObject.DisplayEditNumericFormatDialog(string.Empty, out displayForAllSteps,
                1);
            numericFormat = data.PropertyObject.NumericFormat;
            if (cancelled)
            {
                // restore value
                data.PropertyObject.NumericFormat = originalValue;
            }
            return cancelled;
        }

        public virtual PropertyObject[] GetSelectedObjects()
        {
            List<PropertyObject> selectedItems = new List<PropertyObject>();
            foreach (int selectedRow in SelectedRows)
            {
                VariablesViewData viewData =
                        WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                // The shown object is listed first. Then come the same property of every selected
                // step that has it, so edit events see every object the change touches.
                selectedItems.Add(viewData.PropertyObject);

                PropertyObject stepPo = null;
                if (NumberSelectedSteps > 1)
                {
                    stepPo = viewData.PropertyObject;
                    while (stepPo != null && !(stepPo is Step))
                        stepPo = stepPo.Parent;
                }
                if (stepPo != null)
                {
                    string location = viewData.PropertyObject.GetLocation(stepPo);

                    // Add the same property of each step in the multiple selection.
                    foreach (PropertyObject selStep in viewData.VariablesViewControl.SelectedSteps)
                    {

                        if (selStep.Exists(location, 0))
                        {
                            PropertyObject stpPoInSel = selStep.GetPropertyObject(
                                location, 0);

                            selectedItems.Add(stpPoInSel);
                        }
                    }
                }
            }

            return (PropertyObject[])(selectedItems.ToArray());
        }

        /// <summary>
        /// Responds to the edit PropertyFlags menu item.
        /// </summary>
        protected virtual void EditPropertyFlags(object sender, EventArgs e)
        {
            // Is all rows on the same file?
            bool sameFilesFlag = true;
            bool allRowsEditPropFlags = true;

            //Is all rows config type object.
            bool allRowsIsConfig = true;

            bool isArray = false;
            bool isObject = false;

            PropertyObjectFile referenceFile = null;
            foreach (int selectedRow in SelectedRows)
            {
                VariablesViewData selVariablesViewData =
                        WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                if (selVariablesViewData.PropertyObject != null)
                {
                    MiscUtil.GetPropertyObjectType(selVariablesViewData.PropertyObject, out isArray, out isObject);
                }
                if (referenceFile == null)
                    referenceFile = selVariablesViewData.File;
                if (!selVariablesViewData.CanEditPropertyFlags(true))
                    allRowsEditPropFlags = false;

                //Added this check for CAR 40356 - Allow numeric and string variable to modify flag.
                if (!isObject)
                    allRowsIsConfig = false;
                if (selVariablesViewData.File != referenceFile)
                    sameFilesFlag = false;
            }

            VariablesViewData dataToOperateOn =
                        WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;

            // Only create the edit PO flags menu if the user has selected all of the same files in the corner.
            if (allRowsIsConfig && sameFilesFlag)
            {
                // These gather the dialog's starting state. lastClear starts with all bits set and
                // is ANDed, giving the bits set on every row. lastSet is ORed, giving the bits set
                // on any row, plus the per-step "multiple values" bits.
                int lastSetForAllRows = 0;
                int lastClearForAllRows = -1;
                int hiddenForAllRows = 0;

                // Find out what the UseDefault settings are for all selected rows.
                foreach (int selectedRow in SelectedRows)
                {
                    int currentFlags;
                    VariablesViewData selVariablesViewData =
                        WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                    PropertyObject stepPoInMultiSel = null;
                    if (NumberSelectedSteps > 1)
                    {
                        stepPoInMultiSel = selVariablesViewData.PropertyObject;
                        while (stepPoInMultiSel != null && !(stepPoInMultiSel is Step))
                            stepPoInMultiSel = stepPoInMultiSel.Parent;
                    }

                    currentFlags = selVariablesViewData.PropertyObject.GetFlags(string.Empty, 0);
                    lastClearForAllRows &= currentFlags;
                    lastSetForAllRows |= currentFlags;
                    PropertyObject typeInScopeProp = selVariablesViewData.PropertyObject.GetTypeDefinition();
                    if (typeInScopeProp != null)
                    {
                        // Bits that any type definition controls are collected, so the dialog can
                        // show them as fixed.
                        hiddenForAllRows |= typeInScopeProp.GetInstanceOverrideFlags(string.Empty, 0);
                    }

                    // add the per-step selected flags.
                    if (stepPoInMultiSel != null)
                    {
                        // Gives us the attribute path to the current step.
                        string location = selVariablesViewData.PropertyObject.GetLocation(stepPoInMultiSel);
                        String path = "Step." + location;

                        lastSetForAllRows |= GetSequenceContext(selVariablesViewData.PropertyObject).GetMultipleValues(path,
                                    PropertyObjectElements.Flags);
                    }
                }
                // The XOR leaves only bits that differ between rows. For example, with rows whose
                // flags are 0x4 and 0xC, lastClear is 0x4, lastSet is 0xC, and the mixed bits are
                // 0x8.
                lastSetForAllRows ^= lastClearForAllRows;


                using (FlagsDialog dlg = new FlagsDialog(Engine, lastClearForAllRows, lastSetForAllRows,
                    hiddenForAllRows, !allRowsEditPropFlags))
                {
                    // Changes are only applied when the dialog returns OK, something was modified,
                    // and the host allows the edit.
                    if (dlg.ShowDialog() == DialogResult.OK && dlg.Modified
                        && OnEditingFile(new EditingFileEventArgs(dataToOperateOn, EditKinds.PropertyFlags,
                        GetSelectedObjects())))
                    {
                        VariablesViewUndoItemCreator undoItemCreator =
                            new VariablesViewUndoItemCreator(EditKinds.PropertyFlags,
                            dataToOperateOn.File, String.Empty, Engine, SupportUndo);

                        int value;
                        foreach (int selectedRow in SelectedRows)
                        {
                            // This is only changed in the model.  The edit is stored in the automatic
                            // model update stuff.
                            value = 0;
                            VariablesViewData viewData =
                                WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                            PropertyObject stepPo = null;
                            if (NumberSelectedSteps > 1)
                            {
                                stepPo = viewData.PropertyObject;
                                while (stepPo != null && !(stepPo is Step))
                                    stepPo = stepPo.Parent;
                            }
                            // keep track of path as we switch between step and edit
                            string location = String.Empty;
                            string path = String.Empty;
                            if (stepPo != null)
                            {
                                // Gives us the attribute path to the current step.
                                location = viewData.PropertyObject.GetLocation(stepPo);
                                path = "Step." + location;

                                // Update each steps in multiple selection.
                                foreach (PropertyObject selStep in viewData.VariablesViewControl.SelectedSteps)
                                {
                                    undoItemCreator.BeginEdit(selStep.GetPropertyObject(
                                                location, 0));
                                    value = selStep.GetPropertyObject(
                                            location, 0).GetFlags(string.Empty, 0);
                                    // For each object, the dialog's bits to set are ORed in and
                                    // its bits to clear are masked out. All other bits are kept.
                                    value |= dlg.FlagsToSet;
                                    value &= ~dlg.FlagsToClear;

                                    selStep.GetPropertyObject(
                                        location, 0).SetFlags(string.Empty, 0, value);
                                    undoItemCreator.EndEdit();
                                }

                                value = viewData.PropertyObject.GetFlags(string.Empty, 0);
                                value |= dlg.FlagsToSet;
                                value &= ~dlg.FlagsToClear;

                                viewData.PropertyObject.SetFlags(string.Empty, 0, value);

                                // Can we just change the disp format of one step
                                // for the current multiple selected steps, or should we
                                // get the focused step of the wndpropertypanel and then
                                // change the multiples of the current step too.
                                value = GetSequenceContext(
                                    viewData.PropertyObject).GetMultipleValues(path,
                                    PropertyObjectElements.Flags);
                                // The edited bits are removed from the multiple-values mask,
                                // because every step now agrees on them. Bits that were not edited
                                // keep their mixed marker.
                                value &= ~dlg.FlagsToSet;
                                value &= ~dlg.FlagsToClear;

                                GetSequenceContext(viewData.PropertyObject).SetMultipleValues(
                                    path,
                                    PropertyObjectElements.Flags, value);
                            }
                            else
                            {
                                undoItemCreator.BeginEdit(viewData.PropertyObject);
                                value = viewData.PropertyObject.GetFlags(string.Empty, 0);
                                value |= dlg.FlagsToSet;
                                value &= ~dlg.FlagsToClear;

                                viewData.PropertyObject.SetFlags(string.Empty, 0, value);
                                undoItemCreator.EndEdit();
                            }
                        }

                        // Unlike other edits, this raises FileEdited and posts the undo item
                        // without checking whether edits were made.
                        OnFileEdited(new FileEditedEventArgs(false, dataToOperateOn,
                                EditKinds.PropertyFlags, GetSelectedObjects()));
                        undoItemCreator.CreateAndPostUndoItem(0, dataToOperateOn.ApplicationSite, dataToOperateOn.LocationDetails);
                    }
                }
            }
        }

        /// <summary>
        /// Responds to the Edit Attributes context menu option.
        /// </summary>
        protected virtual void EditAttributes(object sender, EventArgs e)
        {
            VariablesViewData vVD = (VariablesViewData)WndPropertyPanel.GetRowData(FocusCellRow);
            EditAttributes(vVD);
        }

        /// <summary>
        /// Loops through the parents of the supplied property to find out if it is a property of a step
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private static bool IsStepOrStepSubproperty(PropertyObject obj)
        {
            for (; obj != null; obj = obj.Parent)
            {
                if (obj is Step)
                {
                    return true;
                }
            }
            return false;
        }
 
        /// <summary>
        /// Responds to the Edit Attributes context menu option or to a double-click on the value cell for a config
        /// variable.
        /// </summary>
        public virtual void EditAttributes(VariablesViewData data)
        {
            PropertyObject po = data.PropertyObject.GetPropertyObject("", 0);
            PropertyObjectFile attribsFile = po as PropertyObjectFile;

            // if we are editing the attributes of more than 1 step, let the user know that it's not possible
            if (NumberSelectedSteps > 1
                && IsStepOrStepSubproperty(po))
            {
                string errMsg = MiscUtil.RString(Engine, "ATTRIBUTES", "ERR_EDIT_MULTIPLE_STEP_ATTRIBUTES");
                Engine.DisplayMessageBox(string.Empty, errMsg, MsgBoxTypes.OK, 0, 0);
                return;
            }

            // When the object is a file, its data holds the attributes.
            if (attribsFile != null)
            {
                po = attribsFile.Data;
            }

            PropertyObject[] pos = new PropertyObject[] { po };
            // When editing is not allowed, the dialog opens anyway with an extra flag, and undo is
            // turned off for a non-editable row.
            bool allowEdit = data.IsEditable && OnEditingFile(new EditingFileEventArgs(data, EditKinds.Properties, pos));
            VariablesViewUndoItemCreator undoItemCreator =
                new VariablesViewUndoItemCreator(EditKinds.Properties, data.File,
                MiscUtil.RString(Engine, "ATTRIBUTES", "MODIFY_ATTRIBUTES"), Engine, 
                SupportUndo && data.IsEditable);
            undoItemCreator.BeginEdit(po);

            int flags = 0;
            if (!allowEdit)
                flags |= 0x20000;

            // The edit is ended, whatever the dialog reports, before HaveEditsBeenMade is read.
            bool dialogResult = po.DisplayAttributesDialog(string.Empty, data.File, flags);
            undoItemCreator.EndEdit();
            if (dialogResult && undoItemCreator.HaveEditsBeenMade)
            {
                OnFileEdited(new FileEditedEventArgs(false, data, EditKinds.Properties, pos));
                undoItemCreator.CreateAndPostUndoItem(0, data.ApplicationSite, data.LocationDetails);
            }
        }

        /// <summary>
        /// Responds to the Edit properties context menu option.
        /// </summary>
        protected virtual void EditProperties(object sender, EventArgs e)
        {
            VariablesViewData dataToOperateOn =
                WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
            if (dataToOperateOn != null && dataToOperateOn.IsEditable
                && dataToOperateOn.VariablesViewControl.NumberSelectedSteps <= 1)
            {
                PropertyObject[] pos = new PropertyObject[] { dataToOperateOn.PropertyObject };
                if (OnEditingFile(new EditingFileEventArgs(dataToOperateOn, EditKinds.Properties, pos)))
                {
                    VariablesViewUndoItemCreator undoItemCreator =
                        new VariablesViewUndoItemCreator(EditKinds.Properties, dataToOperateOn.File,
                        MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "PROPERTY_CHANGE"), Engine, SupportUndo);
                    undoItemCreator.BeginEdit(dataToOperateOn.PropertyObject);

                    int dialogResult = dataToOperateOn.PropertyObject.DisplayPropertiesDialog(string.Empty, dataToOperateOn.File, 0);
                    undoItemCreator.EndEdit();
                    if (undoItemCreator.HaveEditsBeenMade)
                    {
                        // An undo item is posted only when the dialog's result has one of these
                        // bits set and the snapshot shows a change.
                        if ((dialogResult & 0x10) != 0 ||
                            (dialogResult & 0x8) != 0)
                        {
                            OnFileEdited(new FileEditedEventArgs(false, dataToOperateOn,
                                EditKinds.Properties, pos));
                            undoItemCreator.CreateAndPostUndoItem(0, dataToOperateOn.ApplicationSite, dataToOperateOn.LocationDetails);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the pass by reference flag on the selected rows.
        /// </summary>
        protected void PassByReferenceOn(object sender, EventArgs e)
        {
            VariablesViewData dataToOperateOn = WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
            if (dataToOperateOn != null)
            {
                bool allRowsEditPropFlags = true;
                foreach (int selectedRow in SelectedRows)
                {
                    VariablesViewData selVariablesViewData =
                                WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;

                    // Can't edit flags the type determines
                    if (selVariablesViewData.PropertyObject.GetTypeDefinition() != null &&
                        (selVariablesViewData.PropertyObject.GetTypeDefinition().
                        GetInstanceOverrideFlags(string.Empty, 0) & PropFlagPropagate) != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "TYPE_DETERMINES_ERROR"),
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "FLAG_NOT_EDITABLE"),
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Exclamation);

                        allRowsEditPropFlags = false;
                        break;
                    }

                    if (!selVariablesViewData.CanEditPropertyFlags(false))
                    {
                        allRowsEditPropFlags = false;
                        break;
                    }
                }

                if (allRowsEditPropFlags
                    && OnEditingFile(new EditingFileEventArgs(dataToOperateOn,
                    EditKinds.PropertyFlags, GetSelectedObjects())))
                {
                    VariablesViewUndoItemCreator undoItemCreator =
                        new VariablesViewUndoItemCreator(EditKinds.PropertyFlags,
                        dataToOperateOn.File, String.Empty, Engine, SupportUndo);

                    int value;
                    foreach (int selectedRow in SelectedRows)
                    {
                        // This is only changed in the model.  The edit is stored in the automatic
                        // model update stuff.
                        VariablesViewData viewData =
                            WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                        value = viewData.PropertyObject.GetFlags(string.Empty, 0);
                        value |= PropFlagPassByReference;

                        undoItemCreator.BeginEdit(viewData.PropertyObject);
                        viewData.PropertyObject.SetFlags(string.Empty, 0, value);
                        undoItemCreator.EndEdit();
                    }

                    OnFileEdited(new FileEditedEventArgs(true, dataToOperateOn,
                            EditKinds.PropertyFlags, GetSelectedObjects()));

                    undoItemCreator.CreateAndPostUndoItem(0, dataToOperateOn.ApplicationSite, dataToOperateOn.LocationDetails);
                }
            }
        }

        /// <summary>
        /// Clears the pass by reference flag on the selected rows.
        /// </summary>
        protected void PassByReferenceOff(object sender, EventArgs e)
        {
            VariablesViewData dataToOperateOn = WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
            if (dataToOperateOn != null)
            {
                bool allRowsEditPropFlags = true;
                foreach (int selectedRow in SelectedRows)
                {
                    VariablesViewData selVariablesViewData =
                                WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                    
                    // Can't edit flags the type determines
                    if (selVariablesViewData.PropertyObject.GetTypeDefinition() != null &&
                        (selVariablesViewData.PropertyObject.GetTypeDefinition().
                        GetInstanceOverrideFlags(string.Empty, 0) & PropFlagPropagate) != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "TYPE_DETERMINES_ERROR"),
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "FLAG_NOT_EDITABLE"),
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Exclamation);

                        allRowsEditPropFlags = false;
                        break;
                    }

                    if (!selVariablesViewData.CanEditPropertyFlags(false))
                    {
                        allRowsEditPropFlags = false;
                        break;
                    }
                }

                if (allRowsEditPropFlags
                    && OnEditingFile(new EditingFileEventArgs(dataToOperateOn,
                    EditKinds.PropertyFlags, GetSelectedObjects())))
                {
                    VariablesViewUndoItemCreator undoItemCreator =
                        new VariablesViewUndoItemCreator(EditKinds.PropertyFlags,
                        dataToOperateOn.File, String.Empty, Engine, SupportUndo);

                    int value;
                    foreach (int selectedRow in SelectedRows)
                    {
                        // This is only changed in the model.  The edit is stored in the automatic
                        // model update stuff.
                        VariablesViewData viewData =
                            WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                        value = viewData.PropertyObject.GetFlags(string.Empty, 0);
                        value &= ~PropFlagPassByReference;

                        undoItemCreator.BeginEdit(viewData.PropertyObject);
                        viewData.PropertyObject.SetFlags(string.Empty, 0, value);
                        undoItemCreator.EndEdit();
                    }

                    OnFileEdited(new FileEditedEventArgs(true, dataToOperateOn,
                            EditKinds.PropertyFlags, GetSelectedObjects()));

                    undoItemCreator.CreateAndPostUndoItem(0, dataToOperateOn.ApplicationSite, dataToOperateOn.LocationDetails);
                }
            }
        }

        /// <summary>
        /// Turns off type checking for the selected rows.
        /// </summary>
        protected void CheckTypeOff(object sender, EventArgs e)
        {
            VariablesViewData dataToOperateOn = WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
            if (dataToOperateOn != null)
            {
                bool allRowsEditPropFlags = true;
                foreach (int selectedRow in SelectedRows)
                {
                    VariablesViewData selVariablesViewData =
                                WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;

                    // Can't edit flags the type determines
                    if (selVariablesViewData.PropertyObject.GetTypeDefinition() != null &&
                        (selVariablesViewData.PropertyObject.GetTypeDefinition().
                        GetInstanceOverrideFlags(string.Empty, 0) & PropFlagPropagate) != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "TYPE_DETERMINES_ERROR"),
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "FLAG_NOT_EDITABLE"),
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Exclamation);

                        allRowsEditPropFlags = false;
                        break;
                    }


                    if (!selVariablesViewData.CanEditPropertyFlags(false))
                    {
                        allRowsEditPropFlags = false;
                        break;
                    }
                }

                if (allRowsEditPropFlags
                    && OnEditingFile(new EditingFileEventArgs(dataToOperateOn,
                    EditKinds.PropertyFlags, GetSelectedObjects())))
                {
                    VariablesViewUndoItemCreator undoItemCreator =
                        new VariablesViewUndoItemCreator(EditKinds.PropertyFlags,
                        dataToOperateOn.File, String.Empty, Engine, SupportUndo);

                    int value;
                    foreach (int selectedRow in SelectedRows)
                    {
                        // This is only changed in the model.  The edit is stored in the automatic
                        // model update stuff.
                        VariablesViewData viewData =
                            WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                        value = viewData.PropertyObject.GetFlags(string.Empty, 0);
                        value |= PropFlagDontCheckType;


                        undoItemCreator.BeginEdit(viewData.PropertyObject);
                        viewData.PropertyObject.SetFlags(string.Empty, 0, value);
                        undoItemCreator.EndEdit();
                    }

                    OnFileEdited(new FileEditedEventArgs(true, dataToOperateOn,
                            EditKinds.PropertyFlags, GetSelectedObjects()));
                    undoItemCreator.CreateAndPostUndoItem(0, dataToOperateOn.ApplicationSite, dataToOperateOn.LocationDetails);
                }
            }
        }

        /// <summary>
        /// Turns on type checking for the selected rows.
        /// </summary>
        protected void CheckTypeOn(object sender, EventArgs e)
        {
            VariablesViewData dataToOperateOn = WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
            if (dataToOperateOn != null)
            {
                bool allRowsEditPropFlags = true;

                foreach (int selectedRow in SelectedRows)
                {
                    VariablesViewData selVariablesViewData =
                                WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                    
                    // Can't edit flags the type determines
                    if (selVariablesViewData.PropertyObject.GetTypeDefinition() != null &&
                        (selVariablesViewData.PropertyObject.GetTypeDefinition().
                        GetInstanceOverrideFlags(string.Empty, 0) & PropFlagPropagate) != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "TYPE_DETERMINES_ERROR"),
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "FLAG_NOT_EDITABLE"),
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Exclamation);

                        allRowsEditPropFlags = false;
                        break;
                    }

                    if (!selVariablesViewData.CanEditPropertyFlags(false))
                    {
                        allRowsEditPropFlags = false;
                        break;
                    }
                }

                if (allRowsEditPropFlags
                    && OnEditingFile(new EditingFileEventArgs(dataToOperateOn,
                    EditKinds.PropertyFlags, GetSelectedObjects())))
                {
                    VariablesViewUndoItemCreator undoItemCreator =
                        new VariablesViewUndoItemCreator(EditKinds.PropertyFlags,
                        dataToOperateOn.File, String.Empty, Engine, SupportUndo);

                    int value;
                    foreach (int selectedRow in SelectedRows)
                    {
                        // This is only changed in the model.  The edit is stored in the automatic
                        // model update stuff.
                        VariablesViewData viewData =
                            WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                        value = viewData.PropertyObject.GetFlags(string.Empty, 0);
                        value &= ~PropFlagDontCheckType;

                        undoItemCreator.BeginEdit(viewData.PropertyObject);
                        viewData.PropertyObject.SetFlags(string.Empty, 0, value);
                        undoItemCreator.EndEdit();
                    }

                    OnFileEdited(new FileEditedEventArgs(true, dataToOperateOn,
                            EditKinds.PropertyFlags, GetSelectedObjects()));
                    undoItemCreator.CreateAndPostUndoItem(0, dataToOperateOn.ApplicationSite, dataToOperateOn.LocationDetails);
                }
            }
        }

        /// <summary>
        /// Turns on the propagate flag for the selected rows
        /// </summary>
        protected void PropagateOn(object sender, EventArgs e)
        {
            VariablesViewData dataToOperateOn = WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
            if (dataToOperateOn != null)
            {
                bool allRowsEditPropFlags = true;
                foreach (int selectedRow in SelectedRows)
                {
                    VariablesViewData selVariablesViewData =
                                WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;

                    // Can't edit flags the type determines
                    if (selVariablesViewData.PropertyObject.GetTypeDefinition() != null &&
                        (selVariablesViewData.PropertyObject.GetTypeDefinition().
                        GetInstanceOverrideFlags(string.Empty, 0) & PropFlagPropagate) != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "TYPE_DETERMINES_ERROR"),
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "FLAG_NOT_EDITABLE"),
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Exclamation);

                        allRowsEditPropFlags = false;
                        break;
                    }

                    if (!selVariablesViewData.CanEditPropertyFlags(false))
                    {
                        allRowsEditPropFlags = false;
                        break;
                    }
                }

                if (allRowsEditPropFlags
                    && OnEditingFile(new EditingFileEventArgs(dataToOperateOn,
                    EditKinds.PropertyFlags, GetSelectedObjects())))
                {
                    VariablesViewUndoItemCreator undoItemCreator =
                        new VariablesViewUndoItemCreator(EditKinds.PropertyFlags,
                        dataToOperateOn.File, String.Empty, Engine, SupportUndo);

                    int value;
                    foreach (int selectedRow in SelectedRows)
                    {
                        // This is only changed in the model.  The edit is stored in the automatic
                        // model update stuff.
                        VariablesViewData viewData =
                            WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                        value = viewData.PropertyObject.GetFlags(string.Empty, 0);
                        value |= PropFlagPropagate;

                        undoItemCreator.BeginEdit(viewData.PropertyObject);
                        viewData.PropertyObject.SetFlags(string.Empty, 0, value);
                        undoItemCreator.EndEdit();
                    }

                    OnFileEdited(new FileEditedEventArgs(true, dataToOperateOn,
                            EditKinds.PropertyFlags, GetSelectedObjects()));
                    undoItemCreator.CreateAndPostUndoItem(0, dataToOperateOn.ApplicationSite, dataToOperateOn.LocationDetails);
                }
            }
        }

        /// <summary>
        /// Turns off the propagate flag for the selected rows.
        /// </summary>
        protected void PropagateOff(object sender, EventArgs e)
        {
            VariablesViewData dataToOperateOn = WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
            if (dataToOperateOn != null)
            {
                bool allRowsEditPropFlags = true;
                foreach (int selectedRow in SelectedRows)
                {
                    VariablesViewData selVariablesViewData =
                                WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;

                    // Can't edit flags the type determines
                    if (selVariablesViewData.PropertyObject.GetTypeDefinition() != null &&
                        (selVariablesViewData.PropertyObject.GetTypeDefinition().
                        GetInstanceOverrideFlags(string.Empty, 0) & PropFlagPropagate) != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "TYPE_DETERMINES_ERROR"),
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "FLAG_NOT_EDITABLE"),
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Exclamation);

                        allRowsEditPropFlags = false;
                        break;
                    }

                    if (!selVariablesViewData.CanEditPropertyFlags(false))
                    {
                        allRowsEditPropFlags = false;
                        break;
                    }
                }

                if (allRowsEditPropFlags
                    && OnEditingFile(new EditingFileEventArgs(dataToOperateOn,
                    EditKinds.PropertyFlags, GetSelectedObjects())))
                {
                    VariablesViewUndoItemCreator undoItemCreator =
                        new VariablesViewUndoItemCreator(EditKinds.PropertyFlags,
                        dataToOperateOn.File, String.Empty, Engine, SupportUndo);

                    int value;
                    foreach (int selectedRow in SelectedRows)
                    {
                        // This is only changed in the model.  The edit is stored in the automatic
                        // model update stuff.
                        VariablesViewData viewData =
                            WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                        value = viewData.PropertyObject.GetFlags(string.Empty, 0);
                        value &= ~PropFlagPropagate;

                        undoItemCreator.BeginEdit(viewData.PropertyObject);
                        viewData.PropertyObject.SetFlags(string.Empty, 0, value);
                        undoItemCreator.EndEdit();
                    }

                    OnFileEdited(new FileEditedEventArgs(true, dataToOperateOn, 
                        EditKinds.PropertyFlags, GetSelectedObjects()));
                    undoItemCreator.CreateAndPostUndoItem(0, dataToOperateOn.ApplicationSite, dataToOperateOn.LocationDetails);
                }
            }
        }

        /// <summary>
        /// Turns on the allow propagation flag for the selected rows
        /// </summary>
        protected void AllowPropagationOn(object sender, EventArgs e)
        {
            VariablesViewData dataToOperateOn = WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
            if (dataToOperateOn != null)
            {
                bool allRowsEditPropFlags = true;
                foreach (int selectedRow in SelectedRows)
                {
                    VariablesViewData selVariablesViewData =
                                WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;

                    // Can't edit flags the type determines
                    if (selVariablesViewData.PropertyObject.GetTypeDefinition() != null &&
                        (selVariablesViewData.PropertyObject.GetTypeDefinition().
                        GetInstanceOverrideFlags(string.Empty, 0) & PropFlagPermitPropagation) != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "TYPE_DETERMINES_ERROR"),
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "FLAG_NOT_EDITABLE"),
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Exclamation);

                        allRowsEditPropFlags = false;
                        break;
                    }

                    if (!selVariablesViewData.CanEditPropertyFlags(false))
                    {
                        allRowsEditPropFlags = false;
                        break;
                    }
                }

                if (allRowsEditPropFlags
                    && OnEditingFile(new EditingFileEventArgs(dataToOperateOn,
                    EditKinds.PropertyFlags, GetSelectedObjects())))
                {
                    VariablesViewUndoItemCreator undoItemCreator =
                        new VariablesViewUndoItemCreator(EditKinds.PropertyFlags,
                        dataToOperateOn.File, String.Empty, Engine, SupportUndo);

                    int value;
                    foreach (int selectedRow in SelectedRows)
                    {
                        // This is only changed in the model.  The edit is stored in the automatic
                        // model update stuff.
                        VariablesViewData viewData =
                            WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                        value = viewData.PropertyObject.GetFlags(string.Empty, 0);
                        value |= PropFlagPermitPropagation;

                        undoItemCreator.BeginEdit(viewData.PropertyObject);
                        viewData.PropertyObject.SetFlags(string.Empty, 0, value);
                        undoItemCreator.EndEdit();
                    }

                    OnFileEdited(new FileEditedEventArgs(true, dataToOperateOn,
                            EditKinds.PropertyFlags, GetSelectedObjects()));
                    undoItemCreator.CreateAndPostUndoItem(0, dataToOperateOn.ApplicationSite, dataToOperateOn.LocationDetails);
                }
            }
        }

        /// <summary>
        /// Turns off the allow propagation flag for the selected rows.
        /// </summary>
        protected void AllowPropagationOff(object sender, EventArgs e)
        {
            VariablesViewData dataToOperateOn = WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
            if (dataToOperateOn != null)
            {
                bool allRowsEditPropFlags = true;
                foreach (int selectedRow in SelectedRows)
                {
                    VariablesViewData selVariablesViewData =
                                WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;

                    // Can't edit flags the type determines
                    if (selVariablesViewData.PropertyObject.GetTypeDefinition() != null &&
                        (selVariablesViewData.PropertyObject.GetTypeDefinition().
                        GetInstanceOverrideFlags(string.Empty, 0) & PropFlagPermitPropagation) != 0)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "TYPE_DETERMINES_ERROR"),
                            MiscUtil.RString(
                                    selVariablesViewData.VariablesViewControl.Engine,
                                    "VARIABLES_VIEW_CONTROL",
                                    "FLAG_NOT_EDITABLE"),
                            System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Exclamation);

                        allRowsEditPropFlags = false;
                        break;
                    }

                    if (!selVariablesViewData.CanEditPropertyFlags(false))
                    {
                        allRowsEditPropFlags = false;
                        break;
                    }
                }

                if (allRowsEditPropFlags
                    && OnEditingFile(new EditingFileEventArgs(dataToOperateOn,
                    EditKinds.PropertyFlags, GetSelectedObjects())))
                {
                    VariablesViewUndoItemCreator undoItemCreator =
                        new VariablesViewUndoItemCreator(EditKinds.PropertyFlags,
                        dataToOperateOn.File, String.Empty, Engine, SupportUndo);

                    int value;
                    foreach (int selectedRow in SelectedRows)
                    {
                        // This is only changed in the model.  The edit is stored in the automatic
                        // model update stuff.
                        VariablesViewData viewData =
                            WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                        value = viewData.PropertyObject.GetFlags(string.Empty, 0);
                        value &= ~PropFlagPermitPropagation;

                        undoItemCreator.BeginEdit(viewData.PropertyObject);
                        viewData.PropertyObject.SetFlags(string.Empty, 0, value);
                        undoItemCreator.EndEdit();
                    }

                    OnFileEdited(new FileEditedEventArgs(true, dataToOperateOn,
                            EditKinds.PropertyFlags, GetSelectedObjects()));

                    undoItemCreator.CreateAndPostUndoItem(0, dataToOperateOn.ApplicationSite, dataToOperateOn.LocationDetails);
                }
            }
        }

        /// <summary>
        /// Create it and insert it.
        /// </summary>
        protected virtual void CreateAndInsertProperty(MenuItem item, bool isArray, bool isNamedType)
        {
            VariablesViewData dataToOperateOn =
                WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
            if (dataToOperateOn != null)
            {
                int insertIndex = 0;
                VariablesViewData insertGroup = null;
                // A new variable goes into a group, or into an expanded parent when inserting
                // below. Otherwise it goes next to the focused row at that row's index.
                if (dataToOperateOn.IsGroupName || (InsertBelow
                                                   && dataToOperateOn.AcceptsInsertions
                                                   && dataToOperateOn.IsExpanded()))
                {
                    // We are going to be inserting into whatever we have dropped
                    // the files on.
                    insertGroup = dataToOperateOn;
                    // Insert into the beginning of the list (ignoring other sorting rules)
                    if (InsertBelow)
                        insertIndex = -1;
                    else
                        insertIndex = 0;
                }
                else
                {
                    insertGroup = dataToOperateOn.GetParentData() as VariablesViewData;
                    // If the variable is an array then we need to insert after where we dropped
                    // the variable so modify the index.
                    insertIndex = dataToOperateOn.Index;
                }

                if (insertGroup.AcceptsInsertions)
                {
                    // In an attributes view, a group whose name already names a subproperty of the
                    // root cannot take new items.
                    if (IsAttributesVariablesView 
                        && insertGroup.IsGroupName 
                        && Root.PropertyObject.GetSubPropertyIndex("", 0, insertGroup.PropertyObject.Name) >= 0)
                    {
                        String errMsg = MiscUtil.RString(Engine, "ATTRIBUTES", "SUBPROP_NAME_CONFLICT_ERR");
                        errMsg = errMsg.Replace("%1", insertGroup.PropertyObject.Name);
                        Engine.DisplayMessageBox(string.Empty, errMsg, MsgBoxTypes.OK, 0, 0);
                        return;
                    }

                    String newName = insertGroup.NewFieldDefaultName(item.Text, isNamedType);
                    String fieldDisplayName = newName;
                    String selectedType = "";
                    PropertyValueTypes newType;
                    if (isNamedType)
                    {
                        newType = PropertyValueTypes.Object;
                        selectedType = item.Text;
                        // A class-flagged type uses its type name as the variable name.
                        if ((Engine.GetTypeDefinition(selectedType).GetFlags(string.Empty, 0)
                            & TypeFlagLVClass) != 0)
                        {
                            newName = fieldDisplayName = selectedType;
                        }
                    }
                    else
                    {
                        // Plain types are matched by their localized menu text. Any text that is
                        // not matched creates a container.
                        if (MiscUtil.RString(Engine, "OBJECT TYPES", "Num") == item.Text)
                        {
                            newType = PropertyValueTypes.Number;
                        }
                        else if (MiscUtil.RString(Engine, "OBJECT TYPES", "Str") == item.Text)
                        {
                            newType = PropertyValueTypes.String;
                        }
                        else if (MiscUtil.RString(Engine, "OBJECT TYPES", "Bool") == item.Text)
                        {
                            newType = PropertyValueTypes.Boolean;
                        }
                        else if (MiscUtil.RString(Engine, "OBJECT TYPES", "Ref") == item.Text)
                        {
                            newType = PropertyValueTypes.Reference;
                        }
                        else
                        {
                            newType = PropertyValueTypes.Container;
                        }
                    }

                    PropertyObject newProperty = Engine.NewPropertyObject(
                        newType, isArray, selectedType, 0);
                    newProperty.Name = newName;
                    // The group may change the name, for example to avoid duplicates, before the
                    // variable is inserted.
                    insertGroup.UpdateNameForInsert(newProperty);

                    // A parameter that keeps the default parameter name is passed by reference.
                    if (fieldDisplayName == MiscUtil.RString(Engine,
                        "VARIABLES_VIEW_CONTROL", "SEQ_PARAMETER_DEFAULT_NAME"))
                    {
                        newProperty.SetFlags(string.Empty, 0,
                            newProperty.GetFlags(string.Empty, 0) | PropFlagPassByReference);
                    }

                    // A new array is only inserted if its bounds dialog is confirmed.
                    if (!isArray || newProperty.DisplayArrayBoundsDialog(string.Empty, 3))
                    {
                        // The new item is marked, so that the row built for it is recognised. The
                        // mark is cleared when the rename editor does not open.
                        insertGroup.VariablesViewControl.NewlyInsertedItem = newProperty;
                        insertGroup.InsertPropertyObject(
                            newProperty, insertIndex);
                        if (SelectedRows.IsAnyRowSelected
                            &&
                                (WndPropertyPanel.GetRowData(
                                    WndPropertyPanel.SelectedRows.FirstSelectedRow)
                                as VariablesViewData).IsRenameable)
                        {
                            WndPropertyPanel.StartEditing(
                                SelectedRows.FirstSelectedRow, 0);
                        }
                        else
                        {
                            insertGroup.VariablesViewControl.NewlyInsertedItem = null;
                            // Without a rename, the group is re-sorted now. An open editor would
                            // be disturbed by resorting while the name is being typed.
                            insertGroup.RefreshIfSorting();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Insert new property.
        /// </summary>
        protected void DoInsertProperty(object sender, System.EventArgs e)
        {
            // Pull the subsequence name off of the menu item that was called.
            MenuItem item = sender as MenuItem;
            CreateAndInsertProperty(item, false, false);
        }

        /// <summary>
        /// Insert new typed property.
        /// </summary>
        protected void DoInsertTypedProperty(object sender, System.EventArgs e)
        {
            // Pull the subsequence name off of the menu item that was called.
            MenuItem item = sender as MenuItem;
            CreateAndInsertProperty(item, false, true);
        }

        /// <summary>
        /// Insert new array.
        /// </summary>
        protected void DoInsertPropertyArray(object sender, System.EventArgs e)
        {
            // Pull the subsequence name off of the menu item that was called.
            MenuItem item = sender as MenuItem;
            CreateAndInsertProperty(item, true, false);
        }

        /// <summary>
        /// Insert new typed array.
        /// </summary>
        protected void DoInsertTypedPropertyArray(object sender, System.EventArgs e)
        {
            // Pull the subsequence name off of the menu item that was called.
            MenuItem item = sender as MenuItem;
            CreateAndInsertProperty(item, true, true);
        }

        /// <summary>
        /// Do rename.
        /// </summary>
        protected void DoRename(object sender, System.EventArgs e)
        {
            DoRename();
        }

        /// <summary>
        /// Do rename with ref.
        /// </summary>
        protected virtual void DoSmartRename(object sender, System.EventArgs e)
        {
            DoRename();
        }

        /// <summary>
        /// Do cut.
        /// </summary>
        protected void DoCut(object sender, System.EventArgs e)
        {
            DoCut();
        }       
        
        /// <summary>
        /// Do open io session front panel.
        /// </summary>
        private void DoOpenIOSessionFrontPanel(object sender, System.EventArgs e)
        {
            try
            {
                if (SelectedRows.IsAnyRowSelected)
                {
                    foreach (int selectedRow in SelectedRows)
                    {
                        VariablesViewData dataToOperateOn =
                            WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                        if (dataToOperateOn != null && dataToOperateOn.PropertyObject != null)
                        {
                            bool atBP = IsExecutionAtBreakpoint();
                            PropertyObject propertyObject = dataToOperateOn.PropertyObject;
                            string pluginId = propertyObject.GetValString("Attributes.SessionData.PluginId", 0);

                            if (atBP)
                            {
                                try
                                {
                                    string logicalName = propertyObject.GetValString("Attributes.SessionData.SessionInfo.LogicalName", 0);
                                    string instrumentType = propertyObject.GetValString("Attributes.SessionData.SessionInfo.InstrumentType", 0);

                                    IOConfigFrameworkHelper.MonitorSfp(pluginId, logicalName, instrumentType, Engine);
                                }
                                catch (Exception ex)
                                {
                                    IOConfigUIHelper.DisplayErrorMessage(Engine, ex.Message);                                
                                }
                            }
                        }
                    }
                    
                }
            }catch (Exception ex)
            {
                IOConfigUIHelper.DisplayErrorMessage(Engine, ex.Message);
            }
        }

        /// <summary>
        /// Do launch instrument studio in debug mode.
        /// </summary>
        private void DoLaunchInstrumentStudio(object sender, System.EventArgs e)
        {
            try
            {
                IOConfigFrameworkHelper.LaunchInstrumentStudioInDebugMode(Engine);                
            }catch (Exception ex)
            {
                IOConfigUIHelper.DisplayErrorMessage(Engine, ex.Message);
            }
        }

        /// <summary>
        /// Check if execution is at a breakpoint
        /// </summary>
        /// <returns></returns>
        private bool IsExecutionAtBreakpoint()
        {
            ApplicationMgr appMgr = GetApplicationMgr();
            // This counts as "at a breakpoint" only when something is paused and nothing is
            // running.
            return (appMgr != null && (appMgr.Executions.NumPaused > 0 && appMgr.Executions.NumRunning == 0));
        }

        /// <summary>
        /// Do delete.
        /// </summary>
        protected void DoDelete(object sender, System.EventArgs e)
        {
            DoDelete();
        }

        /// <summary>
        /// Do copy.
        /// </summary>
        protected void DoCopy(object sender, EventArgs e)
        {
            DoCopy();
        }

        /// <summary>
        /// Do copy value.
        /// </summary>
        protected void DoCopyValue(object sender, EventArgs e)
        {
            DoCopyValue();
        }

        /// <summary>
        /// Do paste.
        /// </summary>
        protected void DoPaste(object sender, EventArgs e)
        {
            DoPaste();
        }

        /// <summary>
        /// Do insert array element.
        /// </summary>
        protected void DoInsertArrayElement(object sender, EventArgs e)
        {
            DoInsertArrayElement();
        }

        /// <summary>
        /// A structure to contain state information about the drag and drop / refresh
        /// view process.
        /// </summary>
        [Serializable, ComVisible(false)]
        public class ExpandedState
        {
            private string mIdentifier;
            private int mIndex;
            private ArrayList mChildren;
            private bool mIsExpanded;

            /// <summary>
            /// The identifier of the expanded item.
            /// </summary>
            public string Identifier
            {
                get { return mIdentifier; }
                set { mIdentifier = value; }
            }

            /// <summary>
            /// The array index of the expanded item.
            /// </summary>
            public int Index
            {
                get { return mIndex; }
                set { mIndex = value; }
            }

            /// <summary>
            /// The expanded states of the children.
            /// </summary>
            public ArrayList Children
            { get { return mChildren; } }

            /// <summary>
            /// The expanded state
            /// </summary>
            public bool IsExpanded
            {
                get { return mIsExpanded; }
                set { mIsExpanded = value; }
            }

            /// <summary>
            /// Initializes a new instance of the <see cref="ExpandedState"/> class.
            /// </summary>
            /// <param name="expanded"></param>
            public ExpandedState(bool expanded)
            {
                mChildren = new ArrayList();
                mIndex = -1;
                mIsExpanded = expanded;
            }

            /// <summary>
            /// Initializes an instance of the <see cref="ExpandedState"/> class.
            /// </summary>
            /// <param name="data"></param>
            public ExpandedState(VariablesViewData data)
            {
                mChildren = new ArrayList();
                mIdentifier = "";
                mIndex = -1;
                mIsExpanded = false;

                BuildExpandedState(data);
            }

            /// <summary>
            /// Builds the state of the tree this control represents and removes the current
            /// state from the tree to do the refresh.  If you fail to restoreExpandedState right
            /// after this function then the tree won't match what is on the screen.
            /// </summary>
            protected virtual void BuildExpandedState(VariablesViewData root)
            {
                // This records the node's identifier, and its index when it is an array element.
                // Only expanded non-leaf nodes record children, and only expanded children are
                // kept, so the state tree only holds open branches.
                if (root != null)
                {
                    mIdentifier = root.Identifier;
                    if (root.IsArrayElement)
                        mIndex = root.Index;

                    if (root.IsExpanded() && !root.IsLeaf())
                    {
                        mIsExpanded = true;
                        foreach (VariablesViewData child in root.GetCreatedChildren())
                        {
                            AddNewChildExpandedState(child);
                        }
                    }
                }
            }

            /// <summary>
            /// Adds a new child state.
            /// </summary>
            protected virtual void AddNewChildExpandedState(VariablesViewData child)
            {
                if (child.IsExpanded())
                {
                    Children.Add(new ExpandedState(child));
                }
            }
        }

        /// <summary>
        /// Returns the experimental setexpanded state object.
        /// </summary>
        PreventGCWrapper IVariablesViewNet.GetExpandedStateWrapperByIndex(int topLevelNodeIndex)
        {
            // The wrapper keeps the state object alive while COM callers hold it.
            return new PreventGCWrapper(new Shared.TSDotNetLib.DragonNet.ExpandedState(Root.GetChild(topLevelNodeIndex)));
        }

        /// <summary>
        /// Returns the experimental setexpanded state object.
        /// </summary>
        PreventGCWrapper IVariablesViewNet.GetExpandedStateWrapper()
        { 
            return new PreventGCWrapper(WndPropertyPanel.GetCurrentExpandedState()); 
        }

        /// <summary>
        /// Returns the original setexpanded state object for compatibility purposes.
        /// </summary>
        public virtual ExpandedState GetExpandedState()
        { 
            return new ExpandedState(Root); 
        }

        /// <summary>
        /// Returns the experimental setexpanded state object.
        /// </summary>
        public virtual Shared.TSDotNetLib.DragonNet.ExpandedState GetExpandedStateEx()
        { 
            return new Shared.TSDotNetLib.DragonNet.ExpandedState(Root); 
        }

        /// <summary>
        /// Restores the default expanded state to the root node.
        /// </summary>
        void IVariablesViewNet.RestoreDefaultExpandedState()
        {
            Shared.TSDotNetLib.DragonNet.ExpandedState savedState = 
                new Shared.TSDotNetLib.DragonNet.ExpandedState(true);
            using(new WndPropertyPanel.AutoWMPaintReentrancyGuard())
            {
                savedState.RestoreExpandedState(Root);
            }
        }

        /// <summary>
        /// Restores the setexpanded state object.
        /// </summary>
        void IVariablesViewNet.RestoreExpandedState(PreventGCWrapper savedStateWrapper)
        {
            var savedState = savedStateWrapper.ObjectReference as Shared.TSDotNetLib.DragonNet.ExpandedState;
            
            using (new WndPropertyPanel.AutoWMPaintReentrancyGuard())
            {
                savedState.RestoreExpandedState(Root);
            }
        }

        /// <summary>
        /// Restores the original setexpanded state object.
        /// </summary>
        public void RestoreExpandedState(ExpandedState savedState)
        {
            using(new WndPropertyPanel.AutoWMPaintReentrancyGuard())
            {
                RestoreExpandedState(savedState, Root);
            }
        }

        /// <summary>
        /// Restores the setexpanded state object.
        /// </summary>
        public void RestoreExpandedStateEx(Shared.TSDotNetLib.DragonNet.ExpandedState savedState)
        {
            using(new WndPropertyPanel.AutoWMPaintReentrancyGuard())
            {
                savedState.RestoreExpandedState(Root);
            }
        }

        /// <summary>
        /// Restores the setexpanded state object.
        /// </summary>
        void IVariablesViewNet.RestoreExpandedStateByIndex(PreventGCWrapper savedStateWrapper, int topLevelNodeIndex)
        {
            var savedState = savedStateWrapper.ObjectReference as Shared.TSDotNetLib.DragonNet.ExpandedState;
            
            using (new WndPropertyPanel.AutoWMPaintReentrancyGuard())
            {
                savedState.RestoreExpandedState(mRoot.GetChild(topLevelNodeIndex));
            }
        }

        /// <summary>
        /// Recursively restores the original expanded state to the specified data.
        /// </summary>
        public virtual void RestoreExpandedState(ExpandedState savedState, VariablesViewData root)
        {
            // Rows without an object, such as insertion lines, cannot be expanded.
            if (root.PropertyObject == null)
                return;

            // Collapsed saved nodes are left as they are and never collapse a node that is now
            // open. Children are matched by identifier and index, so an item that was removed is
            // skipped.
            if (savedState.IsExpanded)
            {
                if (!root.IsExpanded())
                    root.Expand();

                ExpandedState childState = null;
                VariablesViewData childData = null;
                for (int i = 0; i < savedState.Children.Count; i++)
                {
                    childState = savedState.Children[i] as ExpandedState;
                    childData = root.GetMatchingChildData(childState.Identifier, childState.Index) as VariablesViewData;
                    if (childData != null)
                        RestoreExpandedState(childState, childData);
                }
            }
        }

        /// <summary>
        /// This class contains the default expanded states of the root objects. It can be overridden to change defaults.
        /// </summary>
        [ComVisible(false)]
        public class TopLevelExpandedState
        {
            private ArrayList mExpandedStateList;

            public ArrayList ExpandedStateList
            { get { return mExpandedStateList; } }

            public TopLevelExpandedState()
            { mExpandedStateList = new ArrayList(); }
        }

        /// <summary>
        /// Gets the default expanded state for the child nodes of the root node.
        /// </summary>
        public virtual TopLevelExpandedState GetTopLevelExpandedState()
        {
            TopLevelExpandedState expandedState = new TopLevelExpandedState();
            // By default the first three top-level groups start expanded. Once the user has
            // clicked, the current state of each top-level child is kept.
            if (mProvideDefaultExpansion)
            {
                for (int i = 0; i < 3; ++i)
                    expandedState.ExpandedStateList.Add(true);
            }
            else
            {
                for (int i = 0; i < Root.GetNumChildren(); ++i)
                    expandedState.ExpandedStateList.Add(Root.GetChild(i).IsExpanded());
            }
            return expandedState;
        }

        /// <summary>
        /// Restores the default expanded state to the child nodes of the root node.
        /// </summary>
        public virtual void RestoreTopLevelExpandedState(TopLevelExpandedState expandedState)
        {
            var expandedStateListCount = expandedState.ExpandedStateList.Count;
            var rootChildCount = Root.GetNumChildren();
            
            // The loop runs over the shorter of the two lists, so a saved list of a different
            // length does not fail.
            for (int i = 0; i < expandedStateListCount && i < rootChildCount; ++i)
            {
                bool expanded = (bool)expandedState.ExpandedStateList[i];
                if (expanded && !Root.GetChild(i).IsExpanded())
                    Root.GetChild(i).Expand();
                else if (!expanded && Root.GetChild(i).IsExpanded())
                    Root.GetChild(i).Collapse();
            }
        }

        #endregion

        #region Data Related Methods
        /// <summary>
        /// Makes sure that the next thing that is rebuilt is a completely different object.
        /// </summary>
        public virtual void Rebuild()
        {
            mWndPropertyPanel.DestroyInputWindows();  // Destroy open windows for previous root.
            Rebuilt = true;

            // This call does not actually replace the root, it calls a new object in
            // the root so that we don't decrease the reference count in the root.  The
            // decrease in reference count causes an infinite refinement loop.
            mRoot = CreateData(null, mRoot.PropertyObject);
            mRoot.Sortable = SortRoot;
            mWndPropertyPanel.RootObject = mRoot;

            // Get the Locked flag for this file.
            SequenceContext context = mRoot.PropertyObject as SequenceContext;
            if (context != null)
            {
                PropertyObjectFile sequenceFile = context.SequenceFile as PropertyObjectFile;
                if (sequenceFile != null)
                {
                    // A view counts as locked only for a locked file with this protection level.
                    mLocked = sequenceFile.Locked && sequenceFile.Protection == 2;
                }
            }

            if (CallGCOnRebuild)
                mEngine.DoDotNetGarbageCollection(1);
        }

        /// <summary>
        /// Create new data, only time groups are automatically created, not leaf nodes...
        /// 
        /// Creates an Object that inherits from VariablesViewData.  The other way is to define your own
        /// root data object that inherits from WndPropertyPanel.DataSource and accesses this class's 
        /// RootObject property.
        /// </summary>
        public virtual VariablesViewData CreateData(VariablesViewData parentData, PropertyObject propertyObject)
        {
            return new VariablesViewData(parentData, propertyObject, this);
        }

        /// <summary>
        /// Exposes EngineNet.ShowHiddenProperties
        /// </summary>
        /// <returns>The engines' show hidden properties bool.</returns>
        public virtual bool ShowHiddenProperties()
        {
            return Engine.ShowHiddenProperties;
        }

        /// <summary>
        /// Returns true if the given property has the hidden flag.
        /// </summary>
        /// <returns>True if the given property should be hidden</returns>
        public virtual bool IsPropertyHidden(PropertyObject propertyObject)
        {
            return (propertyObject.GetFlags(string.Empty, 0) & PropFlagHidden) != 0;
        }

        /// <summary>
        /// Returns the default group to use for insertion.
        /// </summary>
        public virtual VariablesViewData DefaultGroupForInsertion()
        {
            if (Root != null)
            {
                if (Root.AcceptsInsertions)
                    return Root;
                else if (Root.GetNumChildren() > 0)
                    return Root.GetChild(0) as VariablesViewData;
            }
            return null;
        }
        #endregion

        public void InvalidateView()
        {
            WndPropertyPanel.Invalidate();
        }


        /// <summary>
        /// Rebuild the view behind the scenes.
        /// </summary>
        public virtual void RefreshViews(bool valueChangeOnly)
        {
            try
            {
                // This skips rebuilding while this view is publishing its own selection. The
                // rebuild would otherwise be triggered by that very publish.
                if (mUpdatingSelection)
                    return;
                // The valueChangeOnly flag indicates whether we care about preserving any extra
                // information about the state of the widgets for the view.  It is false in the 
                // case where we change to a different engine because in that case
                // we will reset the properties for individual wndpropertypanels.
                if (valueChangeOnly)
                {
                    InvalidateView();
                }
                else
                {
                    // This is to prevent excessive redraws while we rebuild.
                    using (new WndPropertyPanel.AutoUpdate(mWndPropertyPanel))
                    {

                        // The state is taken before Rebuild and restored in this order: expansion,
                        // then selection, then scroll. Selection paths need the rows to be
                        // expanded, and scrolling needs the final rows.
                        Point oldScrollPosition = WndPropertyPanel.ScrollPosition;

                        // Get the selection state to be used by RestoreSelectionState.

                        SelectionStates selectionState = GetSelectionState();

                        // Get the expanded state to be used by RestoreExpandedState
                        ExpandedState expandedState = GetExpandedState();

                        // Rebuilds this value and the Root property of VariablesView.
                        Rebuild();

                        RestoreExpandedState(expandedState);
                        RestoreSelectionState(selectionState);

                        WndPropertyPanel.ScrollPosition = oldScrollPosition;
                    }
                }
            }
            catch (Exception e)
            {
                // If a value-only repaint fails, a full rebuild is tried. If the rebuild fails,
                // the error goes to the panel's error handler and is not thrown to the caller.
                if (valueChangeOnly)
                {
                    RefreshViews(false);
                }
                else
                {               // Error handling for our support staff's use.
                    WndPropertyPanel.HandleException(
                        "VariablesViewNet.RefreshViews", e);
                }
            }
        }
        /// <summary>
        /// Returns an object that will automatically suppress wndpropertypanel updates while it is alive.
        /// </summary>
        public WndPropertyPanel.AutoUpdate NewAutoUpdate()
            { return new WndPropertyPanel.AutoUpdate(mWndPropertyPanel); }

        /// <summary>
        /// Begins updates to the the panel. When updates are suppressed the panel does not redraw itself.
        /// Call EndUpdates() to reenable redrawing of the panel.
        /// </summary>
        public void BeginUpdate()
        { mWndPropertyPanel.BeginUpdate(); }

        /// <summary>
        /// Ends updates to the the panel. Calling this method enables redrawing of the panel.
        /// </summary>
        public void EndUpdate()
        { mWndPropertyPanel.EndUpdate(); }

        public virtual bool AcceptsInsertions(out string parentName)
        {
            parentName = "";
            VariablesViewData dataToOperateOn =
                WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
            if (dataToOperateOn != null)
            {
                VariablesViewData insertData = null;
                if (dataToOperateOn.IsGroupName
                    || (InsertBelow
                        && dataToOperateOn.GetNumChildren() > 0
                        && dataToOperateOn.IsExpanded()))
                {
                    insertData = dataToOperateOn;

                }
                else
                {
                    insertData = dataToOperateOn.GetParentData() as VariablesViewData;
                }
                if (insertData != null)
                {
                    parentName = insertData.PropertyObject.Name;
                    return insertData.AcceptsInsertions;
                }
            }
            else
            {
                // With no focus row, the default insertion group is used, and it is always
                // accepted.
                VariablesViewData data = DefaultGroupForInsertion();
                if (data != null)
                {
                    parentName = data.PropertyObject.Name;
                    return true;
                }
            }
            return false;
        }

        #region Edit operations

        public virtual bool CanCut()
        {
            bool canCut = false;
            if (SelectedRows.IsAnyRowSelected)
            {
                canCut = true;
                PropertyObjectFile referenceFile = null;
                foreach (int selectedRow in SelectedRows)
                {
                    VariablesViewData data = WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                    // Cut, delete and rename require every selected row to be allowed and to
                    // belong to the first row's file. An empty selection returns false.
                    if (referenceFile == null)
                        referenceFile = data.File;
                    if (!data.IsCuttable || data.File != referenceFile)
                        canCut = false;
                }
            }
            return canCut;
        }

        public virtual bool CanCopy()
        {
            bool canCopy = false;
            if (SelectedRows.IsAnyRowSelected)
            {
                canCopy = true;
                foreach (int selectedRow in SelectedRows)
                {
                    if (!(WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData).IsCopyable)
                        canCopy = false;
                }
            }
            return canCopy;
        }

        public virtual bool CanPaste()
        {
            VariablesViewData dataToOperateOn = null;
            if (FocusCellRow != -1)
                dataToOperateOn = WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;

            if (dataToOperateOn != null)
            {
                VariablesViewData insertData = null;
                if (dataToOperateOn.IsGroupName
                    || (InsertBelow
                        && dataToOperateOn.GetNumChildren() > 0
                        && dataToOperateOn.IsExpanded()))
                {
                    insertData = dataToOperateOn;
                }
                else
                {
                    insertData = dataToOperateOn.GetParentData() as VariablesViewData;
                }

                if (insertData == null || insertData.PropertyObject == null
                    || !insertData.AcceptsCurrentClipboardDataForInsertion())
                    return false;

                // For arrays, the clipboard objects must match the element type. A container
                // element with no prototype accepts anything. An empty or unreadable clipboard
                // payload refuses the paste.
                if (insertData.IsArray)
                {
                    try
                    {
                        IDataObject clipboardData = Clipboard.GetDataObject();
                        if (clipboardData.GetDataPresent(DataFormats.GetFormat("SeqEditor Variable Binary").Name))
                        {
                            PropertyObject[] pastedObjects = null;
                            TypeUsageList typeUsageList;
                            MemoryStream stream = clipboardData.GetData(
                                DataFormats.GetFormat("SeqEditor Variable Binary").Name) as MemoryStream;
                            // The clipboard payload is UTF-16 text stored in a stream. It is read
                            // whole and decoded back into the serialized string written by
                            // CreateDataObjectForCopy.
                            byte[] bytes = new byte[stream.Length];
                            stream.Read(bytes, 0, (int)stream.Length);
                            string serializedObjects = new UnicodeEncoding().GetString(bytes);
                            try
                            {
                                pastedObjects = Engine.UnserializeObjectsAndTypes(serializedObjects, out typeUsageList, 0,
                                    TypeConflictHandlerTypes.Prompt);
                            }
                            catch
                            {
                            }

                            if (pastedObjects == null || pastedObjects.Length == 0)
                                return false;

                            PropertyObjectType elementType = insertData.PropertyObject.Type.ElementType;
                            PropertyObject elementPrototype = null;
                            if (elementType.IsObject)
                                elementPrototype = insertData.PropertyObject.GetPropertyObject("", 0).ArrayElementPrototype;
                            if (elementPrototype == null && elementType.IsObject)
                                return true;
                            return ObjectsHaveThisType(pastedObjects, elementType, elementPrototype);
                        }
                    }
                    catch (System.Runtime.Remoting.RemotingException)
                    {
                        MessageBox.Show(MiscUtil.RString(Engine, "VARIABLES_VIEW_CONTROL", "UNSUPPORTED_DRAG_AND_DROP_OPERATION"), MiscUtil.RString(Engine, "TE_ERRORS", "TE_OPERATION_CANCELED"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return false;
                    }
                    catch (COMException ex)
                    {
                        MiscUtil.DisplayException(Engine, ex);
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public virtual bool CanDelete()
        {
            bool canDelete = false;
            if (SelectedRows.IsAnyRowSelected)
            {
                canDelete = true;
                PropertyObjectFile referenceFile = null;
                foreach (int selectedRow in SelectedRows)
                {
                    VariablesViewData data = WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                    if (referenceFile == null)
                        referenceFile = data.File;
                    if (!data.IsDeletable || data.File != referenceFile)
                        canDelete = false;
                }
            }
            return canDelete;
        }

        public virtual bool CanRename()
        {
            bool canRename = false;
            if (SelectedRows.IsAnyRowSelected)
            {
                canRename = true;
                PropertyObjectFile referenceFile = null;
                foreach (int selectedRow in SelectedRows)
                {
                    VariablesViewData data = WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                    if (referenceFile == null)
                        referenceFile = data.File;
                    if (!data.IsRenameable || data.File != referenceFile)
                        canRename = false;
                }
            }
            return canRename;
        }

        public virtual bool CanSelectAll()
        {
            return true;
        }

        public virtual void DoCut()
        {
            if (CanCut() && SelectedRows.IsAnyRowSelected)
            {
                // Copy is done before delete, so the clipboard holds the objects before they are
                // removed.
                DoCopy(true);
                DoDelete(true);
            }
        }

        /// <summary>
        /// Copies the formatted values of the selected rows to the clipboard as text.
        /// </summary>
        public virtual void DoCopyValue()
        {
            if (SelectedRows.IsAnyRowSelected)
            {
                // The builder starts with room for typical value lists and grows as needed.
                StringBuilder values = new StringBuilder(1024);
                foreach (int selectedRow in SelectedRows)
                {
                    VariablesViewData data = WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                    if (data != null && data.PropertyObject != null && data.IsCopyable)
                    {
                        // Rows are separated by CRLF, and array elements each get their own line.
                        // String values are wrapped in double quotes.
                        if (values.Length > 0)
                            values.Append("\r\n");

                        if (data.IsArray)
                        {
                            PropertyObject arrayObject = data.PropertyObject;
                            bool isStringArray = arrayObject.Type.ElementType.ValueType == PropertyValueTypes.String;
                            int numElements = arrayObject.GetNumElements();
                            for (int elementIndex = 0; elementIndex < numElements; elementIndex++)
                            {
                                PropertyObject element = arrayObject.GetPropertyObjectByOffset(elementIndex, 0);
                                if (!isStringArray)
                                {
                                    values.Append(element.GetFormattedValue("", 4096, "", false, ""));
                                }
                                else
                                {
                                    values.Append('"');
                                    values.Append(element.GetFormattedValue("", 4096, "", false, ""));
                                    values.Append('"');
                                }
                                if (elementIndex != numElements - 1)
                                    values.Append("\r\n");
                            }
                        }
                        else if (data.PropertyValueType != PropertyValueTypes.String)
                        {
                            values.Append(data.PropertyObject.GetFormattedValue("", 4096, "", false, ""));
                        }
                        else
                        {
                            values.Append('"');
                            values.Append(data.PropertyObject.GetFormattedValue("", 4096, "", false, ""));
                            values.Append('"');
                        }
                    }
                }
                if (values.Length > 0)
                    Clipboard.SetText(values.ToString());
            }
        }

        public void DoCopy()
        {
            DoCopy(false);
        }

        public virtual void DoCopy(bool usedForCutting)
        {
            if (SelectedRows.IsAnyRowSelected)
            {
                int numCopyable = 0;
                foreach (int selectedRow in SelectedRows)
                {
                    if ((WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData).IsCopyable)
                        numCopyable++;
                }
                // The clipboard is left untouched when nothing selected can be copied.
                if (numCopyable > 0)
                    Clipboard.SetDataObject(CreateDataObjectForCopy(usedForCutting));
            }
        }

        public virtual void DoPaste()
        {
            VariablesViewData dataToOperateOn = WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
            if (dataToOperateOn != null)
                dataToOperateOn.DoPaste();
        }

        public void DoDelete()
        {
            DoDelete(false);
        }

        public bool DoDelete(bool skipWarning)
        {
            IUndoItem undoItem;
            return DoDelete(skipWarning, out undoItem);
        }

        private static int CompareDataIndex(VariablesViewData d1, VariablesViewData d2)
        {
            return d1.Index - d2.Index;
        }

        /// <summary>
        /// True if derived classes delete all selected data at once in DoDeleteMultiple.
        /// </summary>
        public virtual bool SupportsDeleteMultiple
        {
            get { return false; }
        }

        /// <summary>
        /// Deletes all specified data at once. Used when SupportsDeleteMultiple is true.
        /// </summary>
        public virtual void DoDeleteMultiple(List<VariablesViewData> dataToDeleteList, bool skipWarning,
            VariablesViewUndoItemCreator undoItemCreator, ref DialogResult dialogResult)
        {
        }

        /// <summary>
        /// Deletes the selected rows and posts an undo item.
        /// </summary>
        public virtual bool DoDelete(bool skipWarning, out IUndoItem undoItem)
        {
            undoItem = null;
            bool deleted = false;
            // The first selected row decides the file for the edit check, the undo item and the
            // new selection.
            VariablesViewData firstData = WndPropertyPanel.FirstSelectedItem as VariablesViewData;
            if (firstData != null
                && OnEditingFile(new EditingFileEventArgs(firstData, EditKinds.Delete, GetSelectedObjects())))
            {
                string description = string.Empty;
                VariablesViewData parentData = firstData.GetParentData() as VariablesViewData;
                // Undo text describes a single array element by its quoted name when it is a named
                // container, and by index otherwise. For several elements a generic text is used
                // only when all rows are elements.
                if (parentData != null && parentData.IsArray)
                {
                    if (!SelectedRows.MultipleRowsSelected)
                    {
                        PropertyObject arrayObject = parentData.PropertyObject;
                        description = MiscUtil.RString(Engine, "UNDO", "DELETE_ARRAY_ELEMENT_X").Replace("%1", arrayObject.Name);
                        if (firstData.PropertyObject.Type.ValueType == PropertyValueTypes.Container
                            && !string.IsNullOrEmpty(firstData.PropertyObject.Name))
                        {
                            description = description.Replace("%2", "\"" + firstData.PropertyObject.Name + "\"");
                        }
                        else
                        {
                            description = description.Replace("%2", firstData.Index.ToString());
                        }
                    }
                    else
                    {
                        bool allRowsAreArrayElements = true;
                        foreach (int selectedRow in SelectedRows)
                        {
                            VariablesViewData data = WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                            if (data == null || !data.IsArrayElement)
                            {
                                allRowsAreArrayElements = false;
                                break;
                            }
                        }
                        if (allRowsAreArrayElements)
                            description = MiscUtil.RString(Engine, "UNDO", "DELETE_ARRAY_ELEMENTS");
                    }
                }

                VariablesViewUndoItemCreator undoItemCreator =
                    new VariablesViewUndoItemCreator(EditKinds.Delete, firstData.File, description, Engine, SupportUndo);
                // The rows are ordered, so that the sort and the backward delete loop work on a
                // stable list.
                IList<int> orderedRows = SelectedRows.CreateOrderedIndexList();
                List<VariablesViewData> dataToDeleteList = new List<VariablesViewData>(orderedRows.Count);
                foreach (int row in orderedRows)
                    dataToDeleteList.Add((VariablesViewData)WndPropertyPanel.GetRowData(row));

                // Delete in index order when the rows are displayed sorted.
                if (SortOrder != SortOrder.None)
                    dataToDeleteList.Sort(new Comparison<VariablesViewData>(CompareDataIndex));

                // dialogResult starts as No. A row's DoDelete must set it to Yes for deletion to
                // continue and for an undo item to be posted.
                DialogResult dialogResult = DialogResult.No;
                if (SupportsDeleteMultiple)
                {
                    DoDeleteMultiple(dataToDeleteList, skipWarning, undoItemCreator, ref dialogResult);
                }
                else
                {
                    // Deleting runs from the last row back. A No answer stops the remaining
                    // deletes.
                    for (int i = dataToDeleteList.Count - 1; i >= 0; i--)
                    {
                        VariablesViewData dataToDelete = dataToDeleteList[i];
                        if (dataToDelete.IsDeletable)
                        {
                            dataToDelete.DoDelete(skipWarning, undoItemCreator, ref dialogResult);
                            if (dialogResult == DialogResult.No)
                                break;
                        }
                    }
                }

                if (undoItemCreator.HaveEditsBeenMade && dialogResult == DialogResult.Yes)
                {
                    using (new WndPropertyPanel.AutoUpdate(mWndPropertyPanel))
                    {
                        OnFileEdited(new FileEditedEventArgs(false, firstData, EditKinds.Delete, GetSelectedObjects()));
                        undoItem = undoItemCreator.CreateAndPostUndoItem(0, firstData.ApplicationSite, firstData.LocationDetails);
                        WndPropertyPanel.SelectedRows.Clear();
                        // Select the row that now takes the place of the deleted rows.
                        if (firstData.Index + (orderedRows.Count - 1) == firstData.GetParentData().GetNumChildren() - 2
                            && firstData.Index > 0)
                        {
                            SelectedRows.SetRowHilite(firstData.GetRow() - 1, true, false);
                            WndPropertyPanel.FocusCellRow = firstData.GetRow() - 1;
                        }
                        else
                        {
                            SelectedRows.SetRowHilite(firstData.GetRow(), true, false);
                            WndPropertyPanel.FocusCellRow = firstData.GetRow();
                        }
                        deleted = true;
                    }
                }
            }
            return deleted;
        }

        /// <summary>
        /// Returns the index string of the element at the specified offset in a one-dimensional array.
        /// </summary>
        public static string GetArrayIndexIn1DArray(PropertyObject arrayPropertyObject, int offset)
        {
            // The offset is converted to a displayed index using the lower bound. For example,
            // with a lower bound of 1 and an offset of 2, the result is "[3]".
            int index = arrayPropertyObject.Type.ArrayDimensions.GetLowerBounds()[0] + offset;
            return "[" + index.ToString() + "]";
        }

        /// <summary>
        /// Inserts an element into the selected array or after the selected array element.
        /// </summary>
        public virtual void DoInsertArrayElement()
        {
            VariablesViewData arrayData = WndPropertyPanel.FirstSelectedItem as VariablesViewData;
            int insertIndex = 0;
            // On an element, the new element goes after it in the parent array. On the array
            // itself, it goes at the front.
            if (!arrayData.IsArray)
            {
                insertIndex = arrayData.Index + 1;
                arrayData = arrayData.GetParentData() as VariablesViewData;
            }

            PropertyObject arrayObject = arrayData.PropertyObject;
            PropertyObject[] editedObjects = new PropertyObject[] { arrayObject };
            if (OnEditingFile(new EditingFileEventArgs(arrayData, EditKinds.InsertArrayElement, editedObjects)))
            {
                using (new WndPropertyPanel.AutoUpdate(mWndPropertyPanel))
                {
                    bool errorOccurred = false;
                    // The index is clamped to the array length, so inserting after the last
                    // element appends.
                    if (insertIndex > arrayObject.GetNumElements())
                        insertIndex = arrayObject.GetNumElements();

                    VariablesViewUndoItemCreator undoItemCreator =
                        new VariablesViewUndoItemCreator(EditKinds.InsertArrayElement, arrayData.File,
                        MiscUtil.RString(Engine, "SEQEDIT_MENUS", "EDIT_INSERT_ELEMENT"),
                        arrayData.VariablesViewControl.Engine, arrayData.VariablesViewControl.SupportUndo);

                    PropertyObject stepPo = null;
                    if (NumberSelectedSteps > 1)
                    {
                        stepPo = arrayObject;
                        while (stepPo != null && !(stepPo is Step))
                            stepPo = stepPo.Parent;
                    }

                    if (stepPo != null)
                    {
                        string location = arrayObject.GetLocation(stepPo);

                        // Insert into the same array of each step in the multiple selection.
                        foreach (PropertyObject selStep in SelectedSteps)
                        {
                            PropertyObject arrayInStep = selStep.GetPropertyObject(location, 0);
                            string elementIndex = GetArrayIndexIn1DArray(arrayInStep, insertIndex);
                            undoItemCreator.BeginEdit(arrayInStep, elementIndex);
                            try
                            {
                                arrayInStep.InsertElements(insertIndex, 1, 1);
                                undoItemCreator.EndEdit();
                            }
                            catch (COMException ex)
                            {
                                MiscUtil.DisplayException(Engine, ex);
                                errorOccurred = true;
                            }
                        }

                        // The shown array is updated with the selected steps but outside any undo
                        // snapshot. Its failure does not stop the undo item.
                        try
                        {
                            arrayObject.InsertElements(insertIndex, 1, 1);
                        }
                        catch (COMException ex)
                        {
                            MiscUtil.DisplayException(Engine, ex);
                        }
                    }
                    else
                    {
                        string elementIndex = GetArrayIndexIn1DArray(arrayObject, insertIndex);
                        undoItemCreator.BeginEdit(arrayObject, elementIndex);
                        try
                        {
                            arrayObject.InsertElements(insertIndex, 1, 1);
                            undoItemCreator.EndEdit();
                        }
                        catch (COMException ex)
                        {
                            MiscUtil.DisplayException(Engine, ex);
                            errorOccurred = true;
                        }
                    }

                    if (!errorOccurred && undoItemCreator.HaveEditsBeenMade)
                    {
                        OnFileEdited(new FileEditedEventArgs(false, arrayData, EditKinds.InsertArrayElement, editedObjects));
                        undoItemCreator.CreateAndPostUndoItem(0, arrayData.ApplicationSite, arrayData.LocationDetails);
                    }
                }
            }
        }

        public virtual void DoRename()
        {
            if (WndPropertyPanel.GetRowData(FocusCellRow) is VariablesViewData)
            {
                SelectedRows.Clear();
                SelectedRows.SetRowHilite(FocusCellRow, true, false);
                WndPropertyPanel.StartEditing(FocusCellRow, WndPropertyPanel.FocusCellColumnIndex);
            }
        }

        /// <summary>
        /// Selects all rows that are siblings of the focused row.
        /// </summary>
        public virtual void DoSelectAll()
        {
            VariablesViewData dataToOperateOn = WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
            if (dataToOperateOn != null)
            {
                using (new WndPropertyPanel.AutoUpdate(mWndPropertyPanel))
                {
                    SelectedRows.Clear();
                    Data parentData = dataToOperateOn.GetParentData();
                    // The focused insertion line stays selected only when it is the parent's only
                    // child, so that at least one row is selected. Group and insertion rows are
                    // never added.
                    if (!dataToOperateOn.IsInsertionLine || parentData.GetNumChildren() < 2)
                        SelectedRows.SetRowHilite(dataToOperateOn.GetRow(), true, false);

                    for (int i = 0; i < parentData.GetNumChildren(); i++)
                    {
                        VariablesViewData childData = parentData.GetChild(i) as VariablesViewData;
                        if (!childData.IsInsertionLine && !childData.IsGroupName)
                            SelectedRows.SetRowHilite(childData.GetRow(), true, false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the focused property object if it is an object.
        /// </summary>
        public object ObjectWithFocus
        {
            get
            {
                VariablesViewData dataToOperateOn = WndPropertyPanel.GetRowData(FocusCellRow) as VariablesViewData;
                if (dataToOperateOn != null)
                {
                    bool isArray = false;
                    bool isObject = false;
                    string typeName = "";
                    PropertyObject propertyObject = dataToOperateOn.PropertyObject;
                    if (propertyObject != null)
                    {
                        propertyObject.GetType("", 0, out isObject, out isArray, out typeName);
                        if (isObject)
                            return dataToOperateOn.PropertyObject;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Creates the data object that holds the selected rows as path text and serialized property objects.
        /// </summary>
        public virtual DataObject CreateDataObjectForCopy(bool usedForCutting)
        {
            // The array size is counted first, using the same tests as the fill loop below. The
            // two loops must stay in step, or the array will be too short or leave null slots.
            int numObjects = 0;
            foreach (int selectedRow in SelectedRows)
            {
                VariablesViewData data = WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                if (data.IsCopyable && !data.IsGroupName)
                {
                    if (!usedForCutting || data.IsCuttable)
                    {
                        if (data.IsObject || data.IsArrayElement)
                            numObjects++;
                    }
                }
            }

            PropertyObject[] objectsToCopy = new PropertyObject[numObjects];
            int objectIndex = 0;
            string pathExpressions = "";
            foreach (int selectedRow in SelectedRows)
            {
                VariablesViewData data = WndPropertyPanel.GetRowData(selectedRow) as VariablesViewData;
                if (data.IsCopyable)
                {
                    if (!usedForCutting || data.IsCuttable)
                    {
                        if (pathExpressions != "")
                            pathExpressions += "\n";
                        pathExpressions += GetPropertyObjectPathExpression(data);
                        if (!data.IsGroupName)
                        {
                            if (data.IsObject || data.IsArrayElement)
                            {
                                objectsToCopy[objectIndex] = data.PropertyObject;
                                objectIndex++;
                            }
                        }
                    }
                }
            }

            DataObject dataObject = new DataObject();
            // Three formats are offered. Plain text paths go to text targets, a watch format holds
            // the same paths, and a binary format holds the serialized objects for pasting into
            // variables views.
            dataObject.SetData(DataFormats.Text, true, pathExpressions);
            if (pathExpressions.Length > 0)
            {
                DataFormats.Format watchFormat = DataFormats.GetFormat("SeqEditor Variable Watch Binary");
                dataObject.SetData(watchFormat.Name, false, pathExpressions);
            }
            if (numObjects > 0)
            {
                DataFormats.Format variableFormat = DataFormats.GetFormat("SeqEditor Variable Binary");
                string serializedObjects = Engine.SerializeObjects(objectsToCopy, 1);
                MemoryStream stream = new MemoryStream(new UnicodeEncoding().GetBytes(serializedObjects));
                dataObject.SetData(variableFormat.Name, false, stream);
            }
            return dataObject;
        }

        private bool ParentIsReferenceType(VariablesViewData data)
        {
            PropertyObject parentObject = (data.GetParentData() as VariablesViewData).PropertyObject;
            return parentObject != null && parentObject.Type.ValueType == PropertyValueTypes.Reference;
        }

        /// <summary>
        /// Returns the expression that refers to the property of the specified data.
        /// </summary>
        protected virtual string GetPropertyObjectPathExpression(VariablesViewData data)
        {
            string expression = "";
            bool isArray = false;
            bool isObject = false;
            VariablesViewData currentData = data;
            // The path is built from the leaf up to the root. Array elements become bracket parts,
            // and named elements that are objects are quoted and escaped. Other parts are
            // joined with "." or with "->" after a reference.
            for (; currentData != Root; currentData = currentData.GetParentData() as VariablesViewData)
            {
                MiscUtil.GetPropertyObjectType(currentData.PropertyObject, out isArray, out isObject);
                bool hasNoParent = currentData.PropertyObject.Parent == null;
                string component = string.Empty;
                if (!currentData.IsArrayElement)
                {
                    component = currentData.PropertyObject.Name;
                }
                else if (isObject && currentData.PropertyObject.Name != "")
                {
                    component = "[\"" + currentData.PropertyObject.Name.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"]";
                }
                else if (!hasNoParent)
                {
                    component = currentData.PropertyObject.Parent.GetArrayIndex("", 0, currentData.Index);
                }

                // The part is left out for children of a reference. The whole path is wrapped as a
                // dereference further below.
                if (component != "" && !ParentIsReferenceType(currentData))
                {
                    if (expression != "" && expression[0] != '[')
                    {
                        if (currentData.PropertyObject.Type.ValueType == PropertyValueTypes.Reference)
                            expression = "->" + expression;
                        else
                            expression = "." + expression;
                    }
                    expression = component + expression;
                }
            }

            if (ParentIsReferenceType(data))
                expression = "*(" + expression + ")";
            // Top-level names from station globals or a step get the group name as a prefix,
            // because those groups are not part of the path walk.
            if (currentData.PropertyObject.GetPropertyObject("", 0) == Engine.Globals)
                expression = "StationGlobals." + expression;
            if (currentData.PropertyObject.GetPropertyObject("", 0) is Step)
                expression = "Step." + expression;
            return expression;
        }

        #endregion

        #region Scoll, selection, and focus state management

        /// <summary>
        /// Stores the scroll state of the control.
        /// </summary>
        [ComVisible(false)]
        private class ScrollState
        {
            private Point mVerticalScrollPosition = new Point();
            
            public Point VerticalScrollPosition
            { get { return mVerticalScrollPosition; } }

            public ScrollState(Point verticalScrollPosition)
            {
                mVerticalScrollPosition = verticalScrollPosition;
            }
        }

        PreventGCWrapper IVariablesViewNet.GetScrollStateWrapper()
        {
            // Only the scroll position is saved. It is wrapped so COM callers can hold it.
            return new PreventGCWrapper(new ScrollState(ScrollPosition));
        }
        /// <summary>
        /// Restores a remembered scroll state.
        /// </summary>
        void IVariablesViewNet.SetScrollState(PreventGCWrapper savedScrollStateWrapper)
        {
            ScrollPosition = (savedScrollStateWrapper.ObjectReference as ScrollState).VerticalScrollPosition;
        }

        /// <summary>
        /// Data structures to remember selections.
        /// </summary>
        [ComVisible(false)]
        public class SelectionState
        {
            private ArrayList mPathToSelection;
            public ArrayList PathToSelection
            { get { return mPathToSelection; } }

            public SelectionState()
            {
                mPathToSelection = new ArrayList();
            }
        }

        [ComVisible(false)]
        public class SelectionStates
        {
            private ArrayList mSelectionList;

            public ArrayList SelectionList
            { get { return mSelectionList; } }
            private SelectionState mFocus;
            public SelectionState Focus
            { get { return mFocus; } set { mFocus = value; } }
            public SelectionStates()
            {
                mFocus = null;
                mSelectionList = new ArrayList();

                mEditMode = false;
                mColumnFocus = 0;
            }

            private int mColumnFocus;
            public int ColumnFocus
            { get { return mColumnFocus; } set { mColumnFocus = value; } }
            
            private bool mEditMode;
            public bool EditMode
            { get { return mEditMode; } set { mEditMode = value; } }
        }

        /// <summary>
        /// Gets selection state for COM, which stops scc assertions.
        /// </summary>
        /// <returns></returns>
        PreventGCWrapper IVariablesViewNet.GetSelectionStateWrapper()
        {
            return new PreventGCWrapper(GetSelectionState());
        }

        public virtual SelectionStates GetSelectionState()
        {
            SelectionStates selectionState = new SelectionStates();
            SelectionState currentSelection = new SelectionState();
            selectionState.Focus = currentSelection;
            try
            {
                VariablesViewData data = null;
                foreach (int row in WndPropertyPanel.SelectedRows)
                {
                    SelectionState individualSelection = new SelectionState();
                    data = WndPropertyPanel.GetRowData(row) as VariablesViewData;
                    // Each selection is stored as a list of real indices from the root down, so it
                    // survives a rebuild that creates new row objects.
                    while (data.GetParentData() != null)
                    {
                        individualSelection.PathToSelection.Insert(0, data.Index);
                        data = data.GetParentData() as VariablesViewData;
                    }
                    selectionState.SelectionList.Add(individualSelection);
                }

                // Only remember the focus object if there is a focus row.
                if (WndPropertyPanel.FocusCellRow != -1)
                {
                    data = WndPropertyPanel.GetRowData(WndPropertyPanel.FocusCellRow) as VariablesViewData;
                    while (data.GetParentData() != null)
                    {
                        currentSelection.PathToSelection.Insert(0, data.Index);
                        data = data.GetParentData() as VariablesViewData;
                    }
                }

                if (WndPropertyPanel.GetInputWindowFocus() != null
                    && WndPropertyPanel.GetInputWindowFocus().GetEditMode()
                        == global::DragonNet.EditMode.True)
                {
                    selectionState.EditMode = true;
                }

                // Remember the column too.
                selectionState.ColumnFocus = WndPropertyPanel.FocusCellColumn;
            }
            catch (Exception)
            {
            }
            return selectionState;
        }

        /// <summary>
        /// Restores a selection state for COM.
        /// </summary>
        /// <param name="selectionStatesWrapper"></param>
        void IVariablesViewNet.RestoreSelectionState(PreventGCWrapper selectionStatesWrapper)
        {
            RestoreSelectionState(selectionStatesWrapper.ObjectReference as SelectionStates);
        }

        /// <summary>
        /// Paths are resolved against the current root, which is rebuilt between the save and this
        /// call.
        /// </summary>
        public virtual void RestoreSelectionState(SelectionStates selectionStates)
        {
            VariablesViewData data = null;
            foreach (SelectionState selectionState in selectionStates.SelectionList)
            {
                data = WndPropertyPanel.RootObject as VariablesViewData;
                for (int i = 0; i < selectionState.PathToSelection.Count; i++)
                {
                    // Restoring stops at the first path that no longer fits: a collapsed parent, a
                    // negative index, or an index out of range. Selections after that one are not
                    // restored either.
                    if ((int)selectionState.PathToSelection[i] < 0
                        || !data.IsExpanded())
                        return;
                    int realIndex = (int)selectionState.PathToSelection[i];
                    if (!data.IsRealIndexValid(realIndex))
                        return;
                    int displayIndex = data.RealIndexToDisplayIndex(realIndex);
                    if (displayIndex < 0)
                        return;
                    data = data.GetChild(displayIndex) as VariablesViewData;
                }
                // The selection is pushed to the managers once every row is hilited, before the
                // focus is restored.
                SelectedRows.SetRowHilite(data.GetRow(), true, true);
            }
            UpdateSelectedPropertyObjectOnManagers(false);
            if (selectionStates.Focus.PathToSelection.Count > 0)
            {
                data = WndPropertyPanel.RootObject as VariablesViewData;
                for (int i = 0; i < selectionStates.Focus.PathToSelection.Count; i++)
                {
                    if ((int)selectionStates.Focus.PathToSelection[i] < 0
                        || !data.IsExpanded())
                        return;
                    int realIndex = (int)selectionStates.Focus.PathToSelection[i];
                    if (!data.IsRealIndexValid(realIndex))
                        return;
                    int displayIndex = data.RealIndexToDisplayIndex(realIndex);
                    if (displayIndex < 0)
                        return;
                    data = data.GetChild(displayIndex) as VariablesViewData;
                }
                WndPropertyPanel.SetFocusCell(
                    data.GetRow(), selectionStates.ColumnFocus);
                // Editing resumes only if it was active when the state was taken.
                if (data != null && data.GetRow() != -1
                    && selectionStates.EditMode)
                    WndPropertyPanel.StartEditing(
                        data.GetRow(), selectionStates.ColumnFocus);
            }
        }
        #endregion

        #region Undo support

        /// <summary>
        /// Creates undo items for edits when undo is supported.
        /// </summary>
        [ComVisible(false)]
        public class VariablesViewUndoItemCreator
        {
            private UndoItemCreator mUndoItemCreator;
            private bool mSupportUndo;

            public VariablesViewUndoItemCreator(EditKinds editKind, PropertyObjectFile editedFile,
                string editDescription, Engine engine, bool supportUndo)
            {
                // When undo is off, no engine creator exists, and every call becomes a no-op.
                // HaveEditsBeenMade then reports true, so callers still raise FileEdited.
                mSupportUndo = supportUndo;
                if (mSupportUndo)
                    mUndoItemCreator = engine.NewUndoItemCreator(editKind, editedFile, editDescription);
            }

            public void BeginEdit(PropertyObject obj)
            {
                if (mSupportUndo)
                    mUndoItemCreator.BeginEdit(obj);
            }

            public void BeginEdit(PropertyObject obj, string lookup)
            {
                if (mSupportUndo)
                    mUndoItemCreator.BeginEditEx(obj, lookup);
            }

            public void EndEdit()
            {
                if (mSupportUndo)
                    mUndoItemCreator.EndEdit();
            }

            /// <summary>
            /// True if edits have been made, or if undo is not supported.
            /// </summary>
            public bool HaveEditsBeenMade
            {
                get { return !mSupportUndo || mUndoItemCreator.HaveEditsBeenMade; }
            }

            public IUndoItem CreateAndPostUndoItem(int options, ApplicationSites applicationSite, object locationsUserData)
            {
                if (mSupportUndo && mUndoItemCreator.HaveEditsBeenMade)
                    return mUndoItemCreator.CreateAndPostUndoItem(options, applicationSite, locationsUserData);
                return null;
            }
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The static drag targets are cleared so they do not keep a disposed view alive.
            DropRecipient = null;
            DragStart = null;
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
                if (mTemporaryContextMenu != null)
                    mTemporaryContextMenu.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mWndPropertyPanel = new WndPropertyPanel();
            this.SuspendLayout();
            // 
            // VariablesView
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.None;
            // 
            // WndPropertyPanel
            // 
            this.mWndPropertyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mWndPropertyPanel.Location = new System.Drawing.Point(0, 0);
            this.mWndPropertyPanel.Name = "WndPropertyPanel";
            this.mWndPropertyPanel.Size = new System.Drawing.Size(650, 264);
            this.mWndPropertyPanel.TabIndex = 0;
            this.mWndPropertyPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.mWndPropertyPanel.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Clickable;
            this.Controls.Add(this.mWndPropertyPanel);
            this.Name = "VariablesView";
            this.Size = new System.Drawing.Size(650, 264);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
