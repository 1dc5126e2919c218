/*
 * Drives the LabVIEW step settings panel. It saves and restores the grid and help window layout,
 * shows the module's help picture in a docked pane or a floating form, and keeps the grid
 * selection and the picture's blinking terminal in step. It also runs project, VI and class member
 * actions through the module's invokers, and reloads or refreshes when the project, class or VI
 * path controls change. The path handlers skip their reload or refresh while mRefreshingContents
 * is set, so a refresh does not set off a reload. mCurrentLVHelpPaneCtrl names the live help pane
 * and must be set before PopulateHelpControl fills it.
 */
namespace ModuleUI
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using NationalInstruments.TestStand.Interop.API;
    using NationalInstruments.TestStand.Interop.Controls;
    using NationalInstruments.TestStand.Interop.UI;

    using NationalInstruments.TestStand.Interop.AdapterAPI;
    using NationalInstruments.TestStand.SeqEdit.Support;
    using NationalInstruments.TestStand.TSUtils;

    /// <summary>
    /// User interface for editing a LabVIEW step type.
    /// </summary>
    public partial class StepLVModuleSettingsCtrl : StepModuleSettingsCtrlBase, NationalInstruments.TestStand.TSUtils.IHelpSupport
    {
        /// <summary>
        /// Gets the layout of controls in the step's UI.
        /// </summary>
        public LabVIEWModuleLayout GetLayout()
        {
            // Starts from the floating size and location stored by the last SetLayout call, and
            // replaces them only while the undocked help form exists, so a closed floating window
            // reports its last saved geometry.
            Size floatingFormSize = mSavedModuleLayout.FloatingHelpFormSize;
            Point floatingFormLocation = mSavedModuleLayout.FloatingHelpFormLocation;
            if (FormCreated(mLVHelpUndockedPanelId))
            {
                // The size is read from the help pane inside the form while the location is the
                // form's own, so the two values describe different objects.
                StepSettingsForm lvUndockedForm = GetForm(mLVHelpUndockedPanelId);
                LVHelpUndockedPanel helpPanel = (LVHelpUndockedPanel)lvUndockedForm.SettingsPanel;
                floatingFormSize = helpPanel.HelpPane.Size;
                floatingFormLocation = lvUndockedForm.Location;
            }

            // The docked flag returned is the live state, which the dock button and the floating
            // form's close handler can change after SetLayout ran.
            return new LabVIEWModuleLayout(mParametersPropertyPanelControl.Columns, mLVParameterHelpSplitContainer.SplitterRatio, floatingFormSize, floatingFormLocation, mHelpControlDocked);
        }

        /// <summary>
        /// Sets the layout of controls in the step's UI.
        /// </summary>
        public void SetLayout(LabVIEWModuleLayout layout)
        {
            // Each lookup by ColumnId expects the column to have been added by
            // InitializeParameterPanel.
            mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Name).Width = layout.NameColumnWidth;
            mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Type).Width = layout.TypeColumnWidth;
            mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Direction).Width = layout.InOutColumnWidth;
            mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Default).Width = layout.DefaultColumnWidth;
            DragonNet.HeaderManager.Column valueColumn = mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Value);
            valueColumn.Width = layout.ValueColumnWidth;
            // The Log column is only created when SupportsParameterLogging is true, so otherwise
            // its saved width is folded into the value column: a saved value width of 200 and log
            // width of 50 give a value column 250 wide.
            if (SupportsParameterLogging)
            {
                mParametersPropertyPanelControl.Columns.GetColumnById(ColumnId.Log).Width = layout.LogColumnWidth;
            }
            else
            {
                // Without a log column, the value column takes its width.
                valueColumn.Width += layout.LogColumnWidth;
            }

            // The docked flag is stored but the help pane is not moved here; the new state takes
            // effect the next time SetHelpControl runs.
            mLVParameterHelpSplitContainer.SplitterRatio = layout.ParametersSplitterRatio;
            mHelpControlDocked = layout.HelpWindowDocked;
            // Kept so GetLayout can fall back to this floating help size and location when the
            // undocked form has not been created.
            mSavedModuleLayout = layout;
        }

        /// <summary>
        /// Toggles between the docked pane and the floating help form.
        /// </summary>
        private void mDockUndockLVHelpWinButton_Click(object sender, System.EventArgs e)
        {
            // The flag is flipped first because SetHelpControl reads it to choose the direction.
            mHelpControlDocked = !mHelpControlDocked;
            SetHelpControl();
        }

        private void SetHelpControl()
        {
            // Docking passes true so the floating form is closed; either way the visibility update
            // runs after the live pane has been switched and filled.
            if (mHelpControlDocked)
                DockHelpControl(true);
            else
                UndockHelpControl();
            SetHelpControlVisibility();
        }

        /// <summary>
        /// Created on first access and then shared by every instance; the getter hands out a
        /// ParameterCanHaveDefaultValuePropertySpecifier.
        /// </summary>
        public static IPropertySpecifier ArrayElementCanHaveDefaultValuePropertySpecifier
        {
            get
            {
                if (sArrayElementCanHaveDefaultValuePropertySpecifier == null)
                    sArrayElementCanHaveDefaultValuePropertySpecifier = new ParameterCanHaveDefaultValuePropertySpecifier();
                return sArrayElementCanHaveDefaultValuePropertySpecifier;
            }
        }

        /// <summary>
        /// Same lazy, shared creation as the specifier above, for the whole-array default value
        /// check.
        /// </summary>
        public static INonModifyingMethodSpecifier UsingDefaultValueForWholeArrayMethodSpecifier
        {
            get
            {
                if (sUsingDefaultValueForWholeArrayMethodSpecifier == null)
                    sUsingDefaultValueForWholeArrayMethodSpecifier = new ParameterUsingDefaultValueForWholeArrayMethodSpecifier();
                return sUsingDefaultValueForWholeArrayMethodSpecifier;
            }
        }

        /// <summary>
        /// Lazily created shared specifier used to test whether a parameter mapping is valid.
        /// </summary>
        public static INonModifyingMethodSpecifier IsParameterMappingValidMethodSpecifier
        {
            get
            {
                if (sIsParameterMappingValidMethodSpecifier == null)
                    sIsParameterMappingValidMethodSpecifier = new ParameterIsMappingValidMethodSpecifier();
                return sIsParameterMappingValidMethodSpecifier;
            }
        }

        /// <summary>
        /// Private lazily created shared invoker that wraps a
        /// DeleteUnusedArrayElementsMethodSpecifier.
        /// </summary>
        private static IModifyingMethodSpecifier DeleteUnusedArrayElementsInvoker
        {
            get
            {
                if (sDeleteUnusedArrayElementsMethodSpecifier == null)
                    sDeleteUnusedArrayElementsMethodSpecifier = new DeleteUnusedArrayElementsMethodSpecifier();
                return sDeleteUnusedArrayElementsMethodSpecifier;
            }
        }

        /// <summary>
        /// Fills whichever pane mCurrentLVHelpPaneCtrl points at. With no picture the image is
        /// cleared but the previous label and terminal rectangles stay on the pane; with a picture
        /// but no rectangle array the image changes and the rectangles stay as they were. The pane
        /// is refreshed against the selected steps in every case.
        /// </summary>
        private void PopulateHelpControl()
        {
            LabVIEWModuleCollection seqCall = Modules;

            object lvHelpPictureDispVal = seqCall.HelpPictureAccessor.Value;
            // The accessor value is expected to be an OLE picture; any other type, including null,
            // takes the branch that clears the image.
            stdole.IPictureDisp lvHelpPictureDisp = lvHelpPictureDispVal as stdole.IPictureDisp;
            if (lvHelpPictureDisp != null)
            {
                // The OLE picture's Handle is a bitmap handle, so it is wrapped in an IntPtr and
                // turned into a managed Image.
                mCurrentLVHelpPaneCtrl.HelpImage = Image.FromHbitmap(new IntPtr(lvHelpPictureDisp.Handle));
                PropertyObject helpPictureInfos = seqCall.HelpPictureRectsAccessor.Value as PropertyObject;
                if (helpPictureInfos != null)
                {
                    // Both arrays get one slot per element, and SetBlinkingRect and the
                    // ParameterSelected handler address them by the same top-level parameter
                    // index.
                    int numRects = helpPictureInfos.GetNumElements();
                    Rectangle[] labelRects = new Rectangle[numRects];
                    Rectangle[] terminalRects = new Rectangle[numRects];
                    for (int i = 0; i < numRects; ++i)
                    {
                        // Element i is read by offset; each element is expected to carry LabelRect
                        // and TerminalRect sub-properties.
                        PropertyObject helpPictureInfo = helpPictureInfos.GetPropertyObjectByOffset(i, 0);
                        PropertyObject labelRectPropObj = helpPictureInfo.GetPropertyObject("LabelRect", 0);
                        PropertyObject terminalRectPropObj = helpPictureInfo.GetPropertyObject("TerminalRect", 0);

                        // These asserts only fire in debug builds.
                        System.Diagnostics.Debug.Assert(labelRectPropObj != null);
                        System.Diagnostics.Debug.Assert(terminalRectPropObj != null);

                        labelRects[i] = LVParameterUtils.CreateRectangleFromObject(labelRectPropObj);
                        terminalRects[i] = LVParameterUtils.CreateRectangleFromObject(terminalRectPropObj);
                    }

                    mCurrentLVHelpPaneCtrl.LabelRects = labelRects;
                    mCurrentLVHelpPaneCtrl.TerminalRects = terminalRects;

                    // Re-applies the blink after new rectangles are assigned, but only when a grid
                    // row is selected, using the top-level parameter that contains it.
                    if (mParametersPropertyPanelControl.SelectedRows.IsAnyRowSelected)
                        mCurrentLVHelpPaneCtrl.SetBlinkingRect(GetSelectedParameterIndex());
                }
            }
            else
            {
                mCurrentLVHelpPaneCtrl.HelpImage = null;
            }
            mCurrentLVHelpPaneCtrl.RefreshControlValue(SelectedSteps);
        }

        /// <summary>
        /// closeForm is false when called from the floating form's Closing handler, since that form
        /// is already closing; SetHelpControl passes true.
        /// </summary>
        private void DockHelpControl(bool closeForm)
        {
            if (closeForm)
                CloseForm(mLVHelpUndockedPanelId);

            // The live pane is switched before filling it so the picture lands in the docked
            // control rather than the floating one.
            mCurrentLVHelpPaneCtrl = mlvHelpPaneCtrl;

            PopulateHelpControl();
        }

        private void UndockHelpControl()
        {
            // The form is shown before GetForm so it exists, and its panel's help pane becomes the
            // live pane that PopulateHelpControl fills.
            ShowForm(mLVHelpUndockedPanelId, false);

            StepSettingsForm lvHelpForm = GetForm(mLVHelpUndockedPanelId);
            LVHelpUndockedPanel helpPanel = lvHelpForm.SettingsPanel as LVHelpUndockedPanel;
            mCurrentLVHelpPaneCtrl = helpPanel.HelpPane;

            PopulateHelpControl();
        }

        /// <summary>
        /// Returns the index of the top-level parameter that contains the first selected row, or -1
        /// when nothing is selected. Selecting a field of a cluster nested inside a parameter
        /// climbs past the cluster to that parameter and returns what GetIndex reports for it.
        /// </summary>
        private int GetSelectedParameterIndex()
        {
            // Get the selected parameter LVData object and walk up its parent chain until we find a root object.
            LVParameterRowData newSelectedRowData, rowData;
            newSelectedRowData = rowData = mParametersPropertyPanelControl.FirstSelectedItem as LVParameterRowData;
            // newSelectedRowData only moves up when a parent exists, so after the loop it holds
            // the topmost ancestor, or the selected row itself when it has no parent.
            while (rowData != null)
            {
                rowData = rowData.GetParentLVData();
                if (rowData != null)
                    newSelectedRowData = rowData;
            }

            // If we found a root object, use its index for the blinking rect.
            if (newSelectedRowData != null)
                return newSelectedRowData.GetIndex();

            return -1;
        }


        private void ChangeSelectedParameter(int rowIndex)
        {
            mParametersPropertyPanelControl.SelectSingleRow(rowIndex);
        }

        /// <summary>
        /// Raised by the help pane with a top-level parameter index, which is turned into a grid
        /// row through the root's child at that index. Indexes at or beyond the child count are
        /// ignored.
        /// </summary>
        private void mlvHelpPaneCtrl_ParameterSelected(int index)
        {
            // The cast yields null when the grid has no LVParameterRootData root, and then nothing
            // is selected.
            LVParameterRootData rootData = mParametersPropertyPanelControl.RootObject as LVParameterRootData;
            if (rootData != null)
            {
                if (index < rootData.GetNumChildren())
                    ChangeSelectedParameter(rootData.GetChild(index).GetRow());
            }
        }

        /// <summary>
        /// The invoker writes its modified flag back into the argument array, so the value is read
        /// from invokeArgs afterwards rather than from the local. The panel is refreshed only when
        /// the edit reported a change.
        /// </summary>
        private void EditProject()
        {
            bool modified = false;

            LabVIEWModuleCollection seqCall = Modules;
            object[] invokeArgs = new object[] { modified };
            seqCall.EditProjectInvoker.Invoke(mEditProjectButton, invokeArgs);
            modified = (bool)invokeArgs[0];
            if (modified)
                RefreshContents();
        }

        /// <summary>
        /// Unlike EditProject, the panel is refreshed whether or not the invoker reported a change.
        /// </summary>
        private void CreateProject()
        {
            bool modified = false;

            LabVIEWModuleCollection seqCall = Modules;
            object[] invokeArgs = new object[] { modified };
            seqCall.CreateProjectInvoker.Invoke(mCreateProjectButton, invokeArgs);
            modified = (bool)invokeArgs[0];
            RefreshContents();
        }

        /// <summary>
        /// Brackets the VI edit with the engine's modal dialog notifications. The finally block
        /// ends the modal state even when editing throws, and baseSystem starts at 0 so the end
        /// call still gets a value if the start call fails.
        /// </summary>
        private void EditVI()
        {
            int baseSystem = 0;
            try
            {
                bool changesMade;
                baseSystem = Engine.NotifyStartOfModalDialogEx(SelectedSteps.EditManager.EditContext, out changesMade);

                // Only a successful edit of an Express VI refreshes the panel; the checks
                // short-circuit, so IsExpressVI is read only after EditLVCode returns true.
                if (mVIPathControl.EditLVCode() && mVIPathControl.IsExpressVI)
                {
                    RefreshContents();
                }
            }
            finally
            {
                Engine.NotifyEndOfModalDialog(baseSystem);
            }
        }

        /// <summary>
        /// VI creation is skipped when the selected steps report that code cannot be created, yet
        /// the panel is refreshed either way.
        /// </summary>
        private void CreateVI()
        {
            bool modified = false;

            LabVIEWModuleCollection seqCall = Modules;

            if ((bool)SelectedSteps.CanCreateCodeAccessor.Value)
            {
                // Same write-back pattern as EditProject: the invoker returns its modified flag
                // through the array.
                object[] invokeArgs = new object[] { modified };
                seqCall.CreateVIInvoker.Invoke(mCreateVIButton, invokeArgs);
                modified = (bool)invokeArgs[0];
            }

            RefreshContents();
        }

        /// <summary>
        /// Keeps the help picture's blinking terminal on the parameter that owns the new grid
        /// selection; -1 is passed when no row is selected.
        /// </summary>
        private void mParametersPropertyPanelControl_SelectedRowChanged(object sender, DragonNet.SelectionChangedEventArgs e)
        {
            mCurrentLVHelpPaneCtrl.SetBlinkingRect(GetSelectedParameterIndex());
        }

        /// <summary>
        /// Asks the LabVIEW adapter for the member names of the class in the class path control,
        /// within the project in the project path control. The list is empty when the module has no
        /// class path or when the call fails, and a failure is reported through mErrorHandler
        /// instead of being thrown.
        /// </summary>
        private List<string> GenerateMemberList()
        {
            List<string> memberList = new List<string>();

            LabVIEWModuleCollection seqCall = Modules;

            // Clears any earlier not-supported error first so it does not outlive a call that now
            // succeeds or fails differently.
            mErrorHandler.ClearError(ErrorHandler.LVErrorCategories.LV_OPERATION_NOT_SUPPORTED);

            // A null or non-string class path value counts as empty, and no adapter call is made.
            if (!string.IsNullOrEmpty(seqCall.ClassPathAccessor.Value as string))
            {
                LabVIEWAdapter lvAdapter = Engine.GetAdapterByKeyName("G Flexible VI Adapter") as LabVIEWAdapter;
                string[] memberNames = null;
                bool operationSuccess = false;
                try
                {
                    string projectAbsPath = mProjectPathControl.AbsolutePath;
                    string classAbsPath = mClassPathControl.GetClassAbsolutePath();
                    memberNames = lvAdapter.GetMemberNames(projectAbsPath, classAbsPath);
                    operationSuccess = true;
                }
                catch (COMException ex)
                {
                    // Failures default to the load-failed category, and only COM error code -17500
                    // is moved to the not-supported category.
                    ErrorHandler.LVErrorCategories category = ErrorHandler.LVErrorCategories.LOAD_VI_FAILED;

                    // The operation is not supported in a LabVIEW executable.
                    if (ex.ErrorCode == -17500)
                    {
                        category = ErrorHandler.LVErrorCategories.LV_OPERATION_NOT_SUPPORTED;
                    }

                    mErrorHandler.SetError(ex, category, true, false);
                }

                // operationSuccess is set only after GetMemberNames returns, so names from a
                // failed call are never added.
                if (operationSuccess)
                {
                    memberList.InsertRange(0, memberNames);
                }
            }

            return memberList;
        }

        /// <summary>
        /// When the adapter registered as G Flexible VI Adapter is not a LabVIEWAdapter, the combo
        /// box keeps its old items. Otherwise each member name becomes both the display text and
        /// the value of an item, and the list is rebuilt every time this runs.
        /// </summary>
        private void FillMembersComboBox()
        {
            if (Engine.GetAdapterByKeyName("G Flexible VI Adapter") is LabVIEWAdapter lvAdapter)
            {
                ArrayList errorItemsList = new ArrayList();

                foreach (string member in GenerateMemberList())
                {
                    errorItemsList.Add(new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxItem(member, member));
                }

                mMemberNameComboBox.Initialize(errorItemsList);
                mMemberNameComboBox.RefreshControlValue();
            }
        }

        /// <summary>
        /// The list is rebuilt on every drop-down so it follows the current project and class
        /// paths.
        /// </summary>
        private void mMemberNameComboBox_DropDown(object sender, System.EventArgs e)
        {
            FillMembersComboBox();
        }

        #region Control Bindings

        /// <summary>
        /// Runs when a project path is committed. The remote project path is cleared when the
        /// project path is empty, and unless a refresh is in progress the VI is reloaded with its
        /// parameters reset.
        /// </summary>
        private void mProjectPathControl_CommittedValue(object sender, System.EventArgs e)
        {
            LabVIEWModuleCollection seqCall = Modules;

            // handles the case where the user selects a path that is not in the open LV project,
            // then closes the step edit form and reopens it.  Since the local/relative project
            // path is no longer in the open LV project, it's not in our path mru list.  However,
            // the remote project path is still in the server's list of open projects.  We clear the
            // remote project path because it's no longer valid for this step (and the relative path
            // might someday be valid - if the LV project is re-opened, etc.)

            object projectPath = seqCall.ProjectPathAccessor.Value;
            // Only an empty string triggers the clear; a null value leaves the remote path as it
            // is.
            if (projectPath != null && projectPath.ToString().Length <= 0)
            {
                seqCall.RemoteProjectPathAccessor.SetValue("");
            }

            // Skipped during RefreshContents so that filling the controls does not cause a reload.
            if (!mRefreshingContents)
            {
                ReloadVI(controlToBlink: null, resetParameters: true, showParameterChanges: true);
            }
        }

        /// <summary>
        /// Refreshes the panel when the project's absolute path changes, with mUpdatePathControls
        /// cleared for the duration. The finally block sets the flag back to true even if the
        /// refresh throws, so a nested call ends with it true rather than at its earlier value.
        /// </summary>
        private void mProjectPathControl_AbsolutePathChanged()
        {
            if (mRefreshingContents == false)
            {
                try
                {
                    mUpdatePathControls = false;
                    RefreshContents();
                }
                finally
                {
                    mUpdatePathControls = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds the member list before reloading, so the combo box matches the newly committed
        /// class; the list is rebuilt even during a refresh, but the reload is not.
        /// </summary>
        private void mClassPathControl_CommittedValue(object sender, System.EventArgs e)
        {
            FillMembersComboBox();

            if (!mRefreshingContents)
                ReloadVI(controlToBlink: null, resetParameters: true, showParameterChanges: true);
        }

        /// <summary>
        /// Same guarded refresh as for the project path, triggered by the class's absolute path.
        /// </summary>
        private void mClassPathControl_AbsolutePathChanged()
        {
            if (mRefreshingContents == false)
            {
                try
                {
                    mUpdatePathControls = false;
                    RefreshContents();
                }
                finally
                {
                    mUpdatePathControls = true;
                }
            }
        }

        /// <summary>
        /// Reloads the VI on commit. An ImportExpressVIEventArgs can turn off showing parameter
        /// differences, while any other event args leave it on.
        /// </summary>
        private void mVIPath_CommittedValue(object sender, System.EventArgs e)
        {
            if (!mRefreshingContents)
            {
                bool showParameterChanges = true;
                ImportExpressVIEventArgs args = e as ImportExpressVIEventArgs;
                if (args != null)
                {
                    showParameterChanges = args.ShowParameterDifferences;
                }

                ReloadVI(controlToBlink: null, resetParameters: true, showParameterChanges: showParameterChanges);
            }
        }

        /// <summary>
        /// Refreshes only when the control's relative path equals the stored VI path, compared as
        /// exact, case-sensitive strings. A null stored path is treated as empty, so an empty
        /// relative path also matches.
        /// </summary>
        private void mVIPathControl_AbsolutePathChanged()
        {
            if (mRefreshingContents == false)
            {
                try
                {
                    mUpdatePathControls = false;
                    //since server will reload the VI upon initialization, TS UI handles the contents synchronization if it matches the current vi.
                    object currentVI = Modules.VIPathAccessor.Value;
                    string currentViPath = currentVI != null ? currentVI.ToString() : string.Empty;
                    if (mVIPathControl.RelativePath == currentViPath)
                    {
                        RefreshContents();
                    }
                }
                finally
                {
                    mUpdatePathControls = true;
                }
            }
        }

        /// <summary>
        /// mRefreshingClassMembers is cleared while ReloadVI runs and set to true afterwards, even
        /// on failure, regardless of what it held before.
        /// </summary>
        private void mMemberNameComboBox_CommittedValue(object sender, System.EventArgs e)
        {
            if (!mRefreshingContents)
            {
                try
                {
                    mRefreshingClassMembers = false;
                    ReloadVI(controlToBlink: null, resetParameters: true, showParameterChanges: true);
                }
                finally
                {
                    mRefreshingClassMembers = true;
                }
            }
        }

        /// <summary>
        /// Validates the VI chosen in the combo box before the commit happens. For an Express VI
        /// whose path ends in .vi, in any letter case, the commit is cancelled with an error when
        /// the VI's version is newer than the LabVIEW server's. Any COM failure while checking also
        /// cancels the commit.
        /// </summary>
        private void mVIPathControl_CommittingValue(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                LabVIEWVIInfo selectedVIInfo = (LabVIEWVIInfo)this.mVIPathControl.ComboBox.SelectedItemValue;

                if ((selectedVIInfo != null) &&
                    (selectedVIInfo.VIType == LabVIEWVITypes.LabVIEWVIType_LabVIEWExpressVI) &&
                    (!String.IsNullOrEmpty(selectedVIInfo.VIPath)) &&
                    System.IO.Path.GetExtension(selectedVIInfo.VIPath).
                                   Equals(".vi", System.StringComparison.OrdinalIgnoreCase))
                {
                    LabVIEWAdapter lvAdapter = Engine.GetAdapterByKeyName("G Flexible VI Adapter") as LabVIEWAdapter;
                    // Both version strings are parsed into System.Version, which compares major,
                    // minor, build and revision in turn. A VI at 14.0 against a server at 13.0
                    // gives 14.0 > 13.0, so the commit is refused.
                    System.Version viVersion = new Version(lvAdapter.GetVIVersion(selectedVIInfo.VIPath));
                    System.Version serverVersion = new Version(lvAdapter.CurrentLabVIEWServerVersion);
                    if (viVersion > serverVersion)
                    {
                        // The translated message has %1, %2 and %3 placeholders, filled with the
                        // Express VI name, the server version and the VI version.
                        string formatErrorMessage = this.Translator.Translate("EXPRESS_VI_CANNOT_BE_OPENED");
                        string newMessage = formatErrorMessage.Replace("%1", selectedVIInfo.ExpressVIName);
                        newMessage = newMessage.Replace("%2", serverVersion.ToString());
                        newMessage = newMessage.Replace("%3", viVersion.ToString());
                        mErrorHandler.SetError(newMessage, ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, true);
                        e.Cancel = true;
                    }
                }
            }
            catch (COMException ex)
            {
                mErrorHandler.SetError(ex, ErrorHandler.LVErrorCategories.LOAD_VI_FAILED, true, false);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Reloads with parameters reset when a VI is picked from the LabVIEW project, unless a
        /// refresh is in progress.
        /// </summary>
        void mVIPathControl_VISelectedFromLVProject()
        {
            if (mRefreshingContents == false)
            {
                ReloadVI(controlToBlink: null, resetParameters: true, showParameterChanges: true);
            }
        }

        /// <summary>
        /// Supplies the VI namespace to the VI path control. The namespace is read from the module
        /// only when a LabVIEW 12 or later run-time engine is installed; otherwise it is empty.
        /// </summary>
        private void mVIPathControl_GetVINamespace(out string viNamespace)
        {
            if (mLV12OrLaterRTEIsInstalled)
            {
                // The success result of TryGetValue is ignored, so viNamespace holds whatever the
                // out parameter returns.
                Modules.NamespaceAccessor.TryGetValue(out viNamespace);
            }
            else
            {
                viNamespace = string.Empty;
            }
        }

        /// <summary>
        /// Same guarded reload as for a VI, for a class picked from the LabVIEW project.
        /// </summary>
        void mClassPathControl_ClassSelectedFromLVProject()
        {
            if (mRefreshingContents == false)
            {
                ReloadVI(controlToBlink: null, resetParameters: true, showParameterChanges: true);
            }
        }

        private void lvHelpForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // User closed the undocked window with the red X.
            mHelpControlDocked = true;
            // Passes false because the floating form is already closing, so it must not be closed
            // again.
            DockHelpControl(false);

            // Refresh the tool bar button.
            SetHelpControlVisibility();
        }

        #endregion Control Bindings

        #region Widget Event Handlers

        /// <summary>
        /// For a plain VI call, an Express VI keeps its parameters and a regular VI has them reset,
        /// with no parameter differences shown in either case. A class method call resets
        /// parameters and shows the differences. Other call types are ignored.
        /// </summary>
        private void mReloadVIProtoButton_Click(object sender, EventArgs e)
        {
            LabVIEWCallTypes curCallType = ModuleCallType;
            switch (curCallType)
            {
                case LabVIEWCallTypes.LabVIEWCallType_LoadVI:
                    {
                        bool resetParameters = mVIPathControl.IsExpressVI == false;

                        ReloadVI(controlToBlink: mReloadVIProtoButton, resetParameters: resetParameters, showParameterChanges: false);
                        break;
                    }

                case LabVIEWCallTypes.LabVIEWCallType_ClassMethod:
                    ReloadVI(controlToBlink: mReloadVIProtoButton, resetParameters: true, showParameterChanges: true);
                    break;
            }
        }

        private void mAdvancedSettingsButton_Click(object sender, System.EventArgs e)
        {
            ShowForm(mAdvanceSettingFormId);
        }

        /// <summary>
        /// Shows the VI's help using the module's help file path and context, and the last four
        /// arguments are passed empty.
        /// </summary>
        private void mVIHelpButton_Click(object sender, System.EventArgs e)
        {
            string helpFilePath = Modules.HelpFilePathAccessor.Value.ToString();
            string helpContext = Modules.HelpContextAccessor.Value.ToString();

            Engine.DisplayHelpFile(helpContext, helpFilePath, "", "", "", "");
        }

        private void mCreateProjectButton_Click(object sender, EventArgs e)
        {
            CreateProject();
        }

        private void mEditProjectButton_Click(object sender, EventArgs e)
        {
            // On Win7 and DPI=120 the user sees thin gap betweehn the buttons, disable
            // the buttion first, to avoid confusion.
            mEditProjectButton.Enabled = false;
            // EditProject runs with the button disabled, and the button is enabled again once it
            // returns.
            EditProject();
            mEditProjectButton.Enabled = true;
        }

        private void mCreateVIButton_Click(object sender, EventArgs e)
        {
            CreateVI();
        }

        private void mEditVIButton_Click(object sender, EventArgs e)
        {
            // On Win7 and DPI=120 the user sees thin gap between the buttons,
            // disable the button first, to avoid confusion.
            mEditVIButton.Enabled = false;
            // Same disable, run, enable sequence as for the project edit button.
            EditVI();
            mEditVIButton.Enabled = true;
        }

        /// <summary>
        /// Converts the Express VI into a regular VI saved at a path the user picks. Nothing
        /// happens unless the user answers Yes to the warning, whose default button is No, and
        /// declining the overwrite prompt also stops before the conversion. After conversion the
        /// panel is refreshed and the new path is added to the recently used list.
        /// </summary>
        private void mConvertToRegularVI_Click(object sender, EventArgs e)
        {
            string promptString = Translator.Translate("PROMPT_TO_SAVE_WRAPPER_VI", "FLEXG_ADAPTER");
            string promptDialogTitle = Translator.Translate("PROMPT_TO_SAVE_WRAPPER_VI_TITLE", "FLEXG_ADAPTER");
            if (MessageBox.Show(promptString, promptDialogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)
                == DialogResult.Yes)
            {
                //determine the default path and file name
                string wrapperMethodName = (string)(Modules.ExpressVINameAccessor.Value);
                // Builds a default file name from the Express VI name: Acquire.Data becomes
                // Acquire_Data, then Acquire_Data.vi, and MakeValidPath then adjusts it into a
                // valid path.
                wrapperMethodName = wrapperMethodName.Replace(".", "_");
                wrapperMethodName = wrapperMethodName + ".vi";
                wrapperMethodName = TSPath.MakeValidPath(wrapperMethodName);
                mVIPathControl.FileDialogOptions.Title = Translator.Translate("SELECT_EXPRESS_VI_WRAPPER_LOCATION", "FLEXG_ADAPTER");
                mVIPathControl.FileDialogOptions.OKButtonText = Translator.Translate("OK_BTN_LABEL", "COMMON_DLG");

                string selectedPath, absoluteSelectedPath;
                // The dialog title and OK text are set just before browsing, and the absolute path
                // returned is the one checked and used for the conversion.
                if (mVIPathControl.BrowseForVI(wrapperMethodName, false, out selectedPath, out absoluteSelectedPath))
                {
                    if (CheckAndConfirmOverwrite(absoluteSelectedPath) == false)
                    {
                        return;
                    }

                    Modules.ConvertExpressVIToStandardVIInvoker.Invoke(mConvertToRegularVIButton, absoluteSelectedPath);
                    RefreshContents();
                    mVIPathControl.AddCurrentPathToMRUList();
                }
            }
        }

        //Checks to see if a file already exists(or will exist) at the given path. If so, ask the user if they 
        //really want to overwrite it. The user's response is returned.
        private bool CheckAndConfirmOverwrite(string absolutePath)
        {
            // The prompt appears when the file exists on disk or the path lies inside an LLB; any
            // answer other than OK returns false.
            if (File.Exists(absolutePath) || TSPath.IsPathAndInAnLLB(absolutePath) == true)
            {
                string fileExistsStr = Translator.Translate("OVERWRITE_EXISTING_FILE", "COMMON_DLG").Replace("%1", absolutePath);
                string warningDialogTitle = Translator.Translate("ENGINE_WARNING_DLG_TITLE", "ENGINE");

                if (MessageBox.Show(fileExistsStr, warningDialogTitle, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2)
                    != DialogResult.OK)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Acts as the corrective action for the current LabVIEW error. When LabVIEW is not
        /// responding it reinitializes the adapter and refreshes. Otherwise it reruns BuildPPL for
        /// the build error, does nothing more for a build-failed error, and reloads the VI in all
        /// other cases.
        /// </summary>
        private void mLabVIEWErrorProvider_Press(object sender, EventArgs e)
        {
            if (LabVIEWNotResponding)
            {
                LabVIEWAdapter lvAdapter = Engine.GetAdapterByKeyName("G Flexible VI Adapter") as LabVIEWAdapter;
                try
                {
                    // Reinitialize the server to see if it's responding.
                    mPanelState.SetLVNotResponding(false);
                    // The not-responding state and error are cleared before Initialize so that a
                    // successful reinitialize leaves no stale error; the catch puts them back if
                    // the server still fails.
                    mErrorHandler.ClearError(ErrorHandler.LVErrorCategories.LV_NOT_RESPONDING);

                    lvAdapter.Initialize();
                    RefreshContents();
                }
                catch (COMException ex)
                {
                    // Still not responding.
                    mPanelState.SetLVNotResponding(true);
                    mErrorHandler.SetError(ex, ErrorHandler.LVErrorCategories.LV_NOT_RESPONDING, false, false);
                }
            }
            else
            {
                // The exact build message is checked before the prefix, so a message matching both
                // runs BuildPPL and then reloads.
                bool reloadVI = true;

                // Perform the corrective action based on the specific error.
                if (mErrorHandler.GetError() == mBuildPPLErrorMessage)
                {
                    mErrorHandler.ClearError(ErrorHandler.LVErrorCategories.BUILD_PPL_FAILED);
                    try
                    {
                        // BuildPPL is followed by the reload below, since reloadVI stays true on
                        // this path.
                        BuildPPL();
                    }
                    catch (COMException)
                    {
                        // Build PPL is being called in response to a user click.  If it cannot be invoked,
                        // the error handling and feedback has already occured.
                    }
                }
                else if (mErrorHandler.GetError().StartsWith(mBuildPPLFailedTag, StringComparison.OrdinalIgnoreCase))
                {
                    // A message starting with the build-failed tag, in any letter case, suppresses
                    // the reload.
                    reloadVI = false;
                }

                if (reloadVI)
                {
                    // The blinking control is chosen by the error provider, with mCreateVIButton
                    // passed in.
                    ReloadVI(controlToBlink: mLabVIEWErrorProvider.GetBlinkingControl(mCreateVIButton), resetParameters: true, showParameterChanges: true);
                }
            }
        }

        #endregion Widget Event Handlers

        /// <summary>
        /// Builds the parameter grid. It hooks the expand and context menu events, adds the header
        /// columns with default widths, creates a cell binder for each kind of cell, and registers
        /// all binders with a CommonLabVIEWPropertyPanelManager that owns the root data. Columns
        /// are added in the order Name, Type, Direction, Log, Default, Value, and Log exists only
        /// when SupportsParameterLogging is true; SetLayout relies on the same rule.
        /// </summary>
        private void InitializeParameterPanel()
        {
            mParametersPropertyPanelControl.ExpandStateChanging += new DragonNet.ExpandStateChangeEventHandler(mParametersPropertyPanelControl_ExpandStateChanging);
            mParametersPropertyPanelControl.ExpandStateChanged += new DragonNet.ExpandStateChangeEventHandler(mParametersPropertyPanelControl_ExpandStateChanged);

            mParametersPropertyPanelControl.PrepareContextMenu += new DragonNet.PrepareContextMenuEventHandler(mParametersPropertyPanelControl_PrepareContextMenu);

            // A fresh layout supplies the default column widths, which SetLayout overwrites later.
            LabVIEWModuleLayout moduleLayout = new LabVIEWModuleLayout();
            mParametersPropertyPanelControl.Columns.Add(Translator.Translate("NAME_COLUMN"), moduleLayout.NameColumnWidth, true, (int)ColumnId.Name);
            mParametersPropertyPanelControl.Columns.Add(Translator.Translate("TYPE_COLUMN"), moduleLayout.TypeColumnWidth, true, (int)ColumnId.Type);
            mParametersPropertyPanelControl.Columns.Add(Translator.Translate("DIRECTION_COLUMN"), moduleLayout.InOutColumnWidth, false, (int)ColumnId.Direction);
            if (SupportsParameterLogging)
            {
                mParametersPropertyPanelControl.Columns.Add(Translator.Translate("LOG_COLUMN"), moduleLayout.LogColumnWidth, true, (int)ColumnId.Log);
            }

            mParametersPropertyPanelControl.Columns.Add(Translator.Translate("DEFAULT_COLUMN"), moduleLayout.DefaultColumnWidth, true, (int)ColumnId.Default);
            mParametersPropertyPanelControl.Columns.Add(Translator.Translate("VALUE_COLUMN"), moduleLayout.ValueColumnWidth, true, (int)ColumnId.Value);

            //Initialize NameCellBinder that will be used to fill the NAME_COLUMN.
            ParameterNameCellBinder nameCellBinder = new ParameterNameCellBinder(mParametersPropertyPanelControl, new ParameterParameterCaptionPropertySpecifier(Translator), null);
            // The name, type and direction cells are marked as labels.
            nameCellBinder.TextBoxProperties.IsLabel = true;

            //Initialize TypeCellBinder that will be used to fill the TYPE_COLUMN.
            ParameterTypeCellBinder typeCellBinder = new ParameterTypeCellBinder(this, LabVIEWParameterAccessor.TypeDisplayStringSpecifier, null);
            typeCellBinder.TextBoxProperties.IsLabel = true;

            // The ASCII item stands for false and the binary item for true, the value of the
            // pass-as-binary property that the two string binders share.
            EnumerationItem[] dataDisplayFormatComboBoxItems = {
                                                                   new EnumerationItem(Translator.Translate("STRING_ASCII", "FLEXG_ADAPTER"), false),
                                                                   new EnumerationItem(Translator.Translate("STRING_BINARY", "FLEXG_ADAPTER"), true)
                                                               };

            ComboBoxPropertyPanelCellBinder dataDisplayFormatCellBinder = new ComboBoxPropertyPanelCellBinder(new ParameterPassAsBinaryStringPropertySpecifier(),
                                                                                                              "CHANGE_STRING_PASSING");

            dataDisplayFormatCellBinder.ComboBoxProperties.ComboBoxItems = dataDisplayFormatComboBoxItems;

            // String arrays get their own binder over the same pass-as-binary specifier and the
            // same CHANGE_STRING_PASSING string as plain strings.
            StringParameterArrayTypeCellBinder stringArrayCellBinder = new StringParameterArrayTypeCellBinder(this,
                                                                                                              new ParameterPassAsBinaryStringPropertySpecifier(),
                                                                                                              "CHANGE_STRING_PASSING");
            stringArrayCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(stringArrayCellBinder_ControlCreated);

            //Initialize DirectionCellBinder that will be used to fill the DIRECTION_COLUMN.
            TextBoxPropertyPanelCellBinder directionCellBinder = new TextBoxPropertyPanelCellBinder(new ParameterDirectionPropertySpecifier(Translator), null);
            directionCellBinder.TextBoxProperties.IsLabel = true;

            //Initialize DefaultCellBinder that will be used to fill the DEFAULT_COLUMN.
            ParameterUseDefaultCellBinder defaultCellBinder = new ParameterUseDefaultCellBinder(new ParameterUseDefaultValuePropertySpecifier(Translator), "CHANGE_DEFAULT");

            defaultCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(defaultCellBinder_ControlCreated);

            // Translated once here and handed to the value specifier.
            string defaultText = Translator.Translate("SPEC_MOD_DLG_USING_CONFIG_VALUE", "FLEXG_ADAPTER");

            //Initialize ValueCellBinder that will be used to fill the VALUE_COLUMN.
            ParameterValueCellBinder valueCellBinder = new ParameterValueCellBinder(
                                                                                    this,
                                                                                    new ParameterValuePropertySpecifier(this, defaultText),
                                                                                    "CHANGE_VALUE");

            valueCellBinder.ControlCreated += new PropertyPanelCellBinder.ControlCreatedEventHandler(valueCellBinder_ControlCreated);
            // valueCellBinder_GetEvaluationArgs answers the binder's request for evaluation
            // arguments.
            valueCellBinder.GetEvaluationArgs += new ExprTextBoxPropertyPanelCellBinder.GetEvaluationArgsEventHandler(valueCellBinder_GetEvaluationArgs);

            TextBoxPropertyPanelCellBinder stringComplexCellBinder = new TextBoxPropertyPanelCellBinder(
                                                                                                        new LVParameterComplexValueExprPropertySpecifier(Translator),
                                                                                                        "CHANGE_EXPR_VAL");

            mParameterPanelManager = new CommonLabVIEWPropertyPanelManager(mParametersPropertyPanelControl);
            mParameterPanelManager.AddColumn(ColumnId.Name, nameCellBinder);
            mParameterPanelManager.AddColumn(ColumnId.Type, typeCellBinder);
            mParameterPanelManager.AddColumn(ColumnId.Direction, directionCellBinder);
            if (SupportsParameterLogging)
            {
                mParameterPanelManager.AddColumn(ColumnId.Log, new CommonLabVIEWLogCellBinder());
            }

            mParameterPanelManager.AddColumn(ColumnId.Default, defaultCellBinder);
            mParameterPanelManager.AddColumn(ColumnId.Value, valueCellBinder);
            // The String, StringArray and Complex binders are registered with the manager, though
            // no header column with those ids is added above.
            mParameterPanelManager.AddColumn(ColumnId.String, dataDisplayFormatCellBinder);
            mParameterPanelManager.AddColumn(ColumnId.StringArray, stringArrayCellBinder);
            mParameterPanelManager.AddColumn(ColumnId.Complex, stringComplexCellBinder);

            // The root data is created with the manager, which also gets the property path of the
            // parameter array and the name used to find child element arrays.
            mParameterPanelManager.RootData = new LVParameterRootData(mParameterPanelManager);
            mParameterPanelManager.ArrayLookupString = "TS.SData.ViCall.Parms";
            mParameterPanelManager.ChildArrayLookupString = "ArrayClusterEls";
        }
        /// <summary>
        /// Pad's the current parameters Caption by the parent parameters Caption and appends a "." separator pending if the parent is an array or not.
        /// </summary>
        private string GetFullCaption(LVParameterRowData rowData)
        {
            // Builds the caption by recursion up the parent chain. When no single caption is
            // available, the translated multiple-values text is used for that level. Under an
            // array parent the child caption is appended directly; otherwise a dot separates them.
            // Caption X under the non-array Point gives Point.X, while a child of the array Items
            // gets Items followed by its own caption with no dot.
            if (!rowData.CaptionAccessor.TryGetValue(out string caption))
            {
                // Must be multiselect or no selection and an accessor for caption was not enabled.
                caption = this.Translator.Translate("MULTIPLE_VALUES", "PROPERTY_PANEL");
            }

            LVParameterRowData parentData = rowData.GetParentLVData();
            if (parentData != null)
            {
                // The parent's full caption is built first, so the recursion depth equals the
                // nesting depth of the row.
                string prependCaption = GetFullCaption(parentData);
                if (parentData.IsArray)
                {
                    caption = prependCaption + caption;
                }
                else
                {
                    caption = prependCaption + "." + caption; // Example: RootName.ChildName
                }
            }

            return caption;
        }
    }
}
