/*
 * Edits the IOConfigurations array of the selected steps in one pane. A property panel lists each
 * configuration with its sessions as child rows, a side control shows details of the selected row,
 * and in Create Session mode a combobox picks the adapter. Framework refresh calls rebuild the
 * panel data, then ValidateStep recomputes an error summary that feeds one shared error provider
 * and enables or disables the controls. Replacing or updating a configuration runs between
 * BeginEdit and EndEdit, writes the new data into every selected step and regenerates session
 * variables through per-step undo stacks. A temporary undo stack, created only when running in OI,
 * collects items from AddUndoItemToTempStack until ApplyEditSubStepDialogAction posts or rolls
 * them back.
 */
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.IOConfigurationFramework;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using static NationalInstruments.TestStand.IOConfigurationFramework.IOConfigFrameworkHelper;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
    /// <summary>
    /// Pane hosted by the step settings panel. It also implements ISupportsGotoChild, so find and
    /// goto requests can be routed into the IO configuration rows and the additional info control.
    /// </summary>
    public class CreateSessionStepSettingsPane : SeqEditUserControl, ISupportsGotoChild
    {
        #region Constructors

        /// <summary>
        /// Passes CreateSessionCategory to the base control, the same category used for every
        /// Translator lookup in this pane. The child controls are built here, but no data is bound
        /// until Initialize runs.
        /// </summary>
        public CreateSessionStepSettingsPane()
            : base(CreateSessionCategory)
        {
            // Creates and lays out the child controls. It must run before Initialize, which
            // configures mIOConfigPropertyPanel, mAdaptersCombobox and mAdditionalInfoCtrl.
            InitializeComponent();
        }
        /// <summary>
        /// Category key passed to the base constructor and to every Translator.Translate call, so
        /// all localized texts of the pane come from one category.
        /// </summary>
        internal const string CreateSessionCategory = "CREATE_SESSION_STEPTYPE";
        /// <summary>
        /// Lower bound given to each of the three header columns, so that ResizeColumns cannot
        /// shrink a column below 50 pixels.
        /// </summary>
        private const int MinColumnWidth = 50;
        /// <summary>
        /// Largest number of newline-separated lines shown in the error provider tooltip. Longer
        /// messages are cut off and end with "...", while the full text stays available for
        /// copying.
        /// </summary>
        private const int MaxNumOfErrorsInErrorProvider = 10;

        #endregion

        #region Fields

        /// <summary>
        /// Steps currently selected in the owning StepSettingsPanel. The EditContext, SequenceFile
        /// and Sequence properties below are all read through its EditManager, so they follow the
        /// current selection.
        /// </summary>
        internal StepCollection SelectedSteps => StepSettingsPanel.SelectedSteps;
        private SequenceContext EditContext => SelectedSteps.EditManager.EditContext;
        private SequenceFile SequenceFile => SelectedSteps.EditManager.EditContext.SequenceFile;
        private Sequence Sequence => SelectedSteps.EditManager.EditContext.Sequence;
        /// <summary>
        /// Number of IO configurations in the panel's root data. It is 0 when no collection
        /// accessor is bound yet, which lets TrimExcessIndices clear all selected indices on an
        /// empty panel.
        /// </summary>
        private int NumConfigurationRows => _mPropertyPanelManager.RootData.CollectionAccessor?.Count ?? 0;
        internal ContextMenu IOConfigurationContextMenu => mIOConfigContextMenu;
        internal PropertyPanelControlWithAssociatedDeleteButton IOConfigPropertyPanel => mIOConfigPropertyPanel;
        /// <summary>
        /// Decides whether the adapter row is shown and whether session variables are created,
        /// deleted or preserved. Set once in Initialize.
        /// </summary>
        private Mode _mMode;
        /// <summary>
        /// When true, Initialize creates _mTempUndoStack, and the flag is passed on to
        /// IOConfigUndoHelper.PostUndoStack.
        /// </summary>
        private bool _mIsRunningInOI;
        /// <summary>
        /// Full error text, kept before it is truncated for display, so that a right click on the
        /// error icon copies every line to the clipboard.
        /// </summary>
        private string ErrorStringValue { get; set; }

        /// <summary>
        /// Binds the IOConfigurations array and each configuration's IOSessions child array to
        /// mIOConfigPropertyPanel. It is created in InitializeIOConfigurationsPanel, and every
        /// refresh, find and goto request goes through it.
        /// </summary>
        private PropertyArrayPropertyPanelManager _mPropertyPanelManager;

        /// <summary>
        /// Kept as a field because UpdateConfigName reads its PropertySpecifier to get and set the
        /// name of the selected configuration.
        /// </summary>
        private IOConfigurationNameCellBinder _mIOConfigurationNameCellBinder;
        private SessionValueExprPropertySpecifier _mSessionExpressionPropertySpecifier;

        /// <summary>
        /// Exists only when running in OI. AddUndoItemToTempStack and ApplyEditSubStepDialogAction
        /// use it without a null check, so they depend on Initialize having been called with
        /// isRunningInOI set to true.
        /// </summary>
        private UndoStack _mTempUndoStack;

        private IContainer components;
        private TSSplitContainer mSplitContainer;
        private PropertyPanelControlWithAssociatedDeleteButton mIOConfigPropertyPanel;
        private TSLabel mAdapterToUseLabel;
        private TSComboBox mAdaptersCombobox;
        private TSErrorProvider mPanelErrorProvider;
        private ContextMenu mIOConfigContextMenu;
        /// <summary>
        /// Hidden label whose only role is to give the error provider a place to show its icon at
        /// the top right of the pane.
        /// </summary>
        private Label mErrorProviderAnchorLabel;
        private IOConfigAndSessionInfoCtrl mAdditionalInfoCtrl;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Initialize is called by the framework after control is created and before it is displayed
        /// </summary>
        /// <param name="stepSettingsPanel">the owner of this panel</param>
        /// <param name="mode">IO Configuration Create Session mode</param>
        /// <param name="isRunningInOI">flag to indicate whether UI is running inside OI</param>
        public void Initialize(StepSettingsPanel stepSettingsPanel, Mode mode, bool isRunningInOI)
        {
            // Mode and OI flag are stored before anything else reads them. The Engine-dependent
            // steps come after base.Initialize(stepSettingsPanel). The panel is initialized before
            // InitializeBasedOnMode, and DisableFor32Bit runs last so that it can disable controls
            // that are already configured.
            AutoScroll = false;
            this._mMode = mode;
            this._mIsRunningInOI = isRunningInOI;
            base.Initialize(stepSettingsPanel);

            if (_mIsRunningInOI)
            {
                _mTempUndoStack = Engine.NewUndoStack();
            }

            InitializeIOConfigurationsPanel();
            InitializeBasedOnMode();
            mAdditionalInfoCtrl.Initialize(Engine);
            DisableFor32Bit();
        }

        /// <summary>
        /// Localized placeholder text for an empty configuration row, read by other classes that
        /// receive this pane.
        /// </summary>
        internal string GetDummyRowText()
        {
            return Translator.Translate("SELECT_IO_CONFIGURATION", CreateSessionCategory);
        }

        /// <summary>
        /// Pushes an undo item onto the temp undo stack. The temp stack is kept around till the user
        /// either commits the changes or cancels them
        /// </summary>
        /// <param name="undoItem"></param>
        internal void AddUndoItemToTempStack(IUndoItem undoItem)
        {
            // Items pile up here until ApplyEditSubStepDialogAction decides to post or discard
            // them.
            _mTempUndoStack.Push(undoItem);
        }

        /// <summary>
        /// Aggregates the undo items collected in the temp undo stack. If the user confirms, the aggregated
        /// undo item is posted, otherwise the changes the user has done are undone.
        /// </summary>
        /// <param name="result"></param>
        public void ApplyEditSubStepDialogAction(DialogResult result)
        {
            // With an empty stack there is nothing to commit or revert, so both results do
            // nothing.
            if (_mTempUndoStack.UndoItems.Count > 0)
            {
                // Merges every pending item into one. Afterwards the stack holds a single item at
                // index 0, which both branches below remove.
                _mTempUndoStack.AggregateTopUndoItems(_mTempUndoStack.UndoItems.Count, "", null, null);

                if (result == DialogResult.OK)
                {
                    // On OK the merged item is removed from the temp stack and posted, so the user
                    // can undo the whole dialog session as one step.
                    IOConfigUndoHelper.PostUndoItem(_mTempUndoStack.UndoItems.Remove(0), Engine);
                    return;
                }
                // On any other result the merged item is taken off and undone at once, which
                // reverts every change made while the dialog was open.
                var undoItem = _mTempUndoStack.UndoItems.Remove(0);
                if (undoItem.CanUndo)
                {
                    // View refresh is turned off before undoing, so the rollback does not refresh
                    // the views.
                    undoItem.RefreshEnabled = false;
                    undoItem.Undo();
                }
            }
        }

        /// <summary>
        /// In Create Session mode the adapter combobox is filled. In every other mode the adapter
        /// label and combobox are hidden and the split container is grown to cover their space.
        /// </summary>
        private void InitializeBasedOnMode()
        {
            if (_mMode == Mode.CreateSession)
            {
                InitializeAdaptersCombobox();
            }
            else
            {
                mAdaptersCombobox.Visible = false;
                mAdapterToUseLabel.Visible = false;
                // Docking with Fill and then reading Size and Location makes the container take
                // the whole client area, including the top row the hidden adapter controls used.
                // Undocking and writing those values back keeps that area while the control
                // becomes free to anchor.
                mSplitContainer.Dock = DockStyle.Fill;
                var size = mSplitContainer.Size;
                var location = mSplitContainer.Location;
                mSplitContainer.Dock = DockStyle.None;
                mSplitContainer.Location = location;
                mSplitContainer.Size = size;

                // Leaves a 20-pixel margin on the right, and the anchor to all four sides then
                // keeps the container resizing with the pane.
                mSplitContainer.Width -= 20;
                mSplitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            }
        }

        /// <summary>
        /// On a 32-bit engine the whole pane is disabled with a fixed message. RefreshErrorProvider
        /// only acts on 64-bit, so this message is not overwritten later.
        /// </summary>
        private void DisableFor32Bit()
        {
            if (!Engine.Is64Bit)
            {
                //we need to restrict the user from editing anything in this step

                UpdatePanelEnabledStatusAndRefreshError(false, IOConfigFrameworkUtil.GetLocalizedErrorMessage(Engine, "NOT_SUPPORTED_IN_32_BIT"));
            }
            else
            {
                //make sure errors are cleared if it's already Enabled
                mPanelErrorProvider.Clear();
            }
        }

        /// <summary>
        /// Enables or disables the three editable areas together and then shows errMsg. An empty or
        /// null message only clears the error provider.
        /// </summary>
        private void UpdatePanelEnabledStatusAndRefreshError(bool enabled, string errMsg)
        {
            IOConfigPropertyPanel.Enabled = enabled;
            mAdditionalInfoCtrl.Enabled = enabled;
            mAdaptersCombobox.Enabled = enabled;
            UpdateErrorProvider(errMsg);
        }

        /// <summary>
        /// Shows errMsg behind an error icon. Empty or null input leaves the provider cleared and
        /// keeps the previous ErrorStringValue.
        /// </summary>
        private void UpdateErrorProvider(string errMsg)
        {
            mPanelErrorProvider.Clear();
            if (!string.IsNullOrEmpty(errMsg))
            {
                //First we join all strings
                var header = Translator.Translate("ERRORS_HEADER", CreateSessionCategory);
                var copyMessage = Translator.Translate("ERROR_PROVIDER_COPY_MESSAGE", CreateSessionCategory);
                // Wraps the message as header, a line break, the errors, a blank line and the copy
                // hint. This wrapped text is what gets copied to the clipboard.
                errMsg = header + Environment.NewLine
                         + errMsg + Environment.NewLine
                         + Environment.NewLine + copyMessage;

                ErrorStringValue = errMsg;

                //Then we determine the count of the string - separated by newlines
                //Then we get the substring till the error provider can manage these many lines
                //Then we append the copy message with it and assign those to the final display
                if (errMsg.Count(x => x == '\n') > MaxNumOfErrorsInErrorProvider)
                {
                    // Splits into at most 11 parts. The first 10 are kept, each followed by "\n",
                    // and the 11th part, which holds everything after the tenth break, is dropped
                    // and replaced by "..." and the copy hint.
                    var splitErrorMsg = errMsg.Split(new[] { '\n' }, MaxNumOfErrorsInErrorProvider + 1,
                        StringSplitOptions.RemoveEmptyEntries);
                    errMsg = "";
                    for (var i = 0; i < MaxNumOfErrorsInErrorProvider; i++)
                    {
                        errMsg += splitErrorMsg[i] + "\n";
                    }
                    errMsg = errMsg + "..." + Environment.NewLine + Environment.NewLine + copyMessage;
                }

                //Finally we assign the string as an error to the error provider
                mPanelErrorProvider.SetIconAlignment(mErrorProviderAnchorLabel, ErrorIconAlignment.MiddleRight);
                mPanelErrorProvider.SetIconPadding(mErrorProviderAnchorLabel, 5);
                // The icon is attached to the hidden anchor label, so the message is not tied to
                // any one editable control.
                mPanelErrorProvider.SetError(mErrorProviderAnchorLabel, errMsg, false);
            }
        }

        /// <summary>
        /// Refresh is called by the framework to refresh the contents of the step setting tab
        /// </summary>
        /// <param name="refreshReason">Reason for the refresh</param>
        public override void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
        {
            // Order matters: the 32-bit check runs first, validation second, and the base refresh
            // only after that. The panel data is then reloaded before the selection and the side
            // control are refreshed.
            DisableFor32Bit();
            RefreshErrorProvider();
            base.RefreshContents(refreshReason);

            // Assign the edit context (this provides us resolving $ExecutingSequence in expressions typed in the input fields)
            if (SelectedSteps.Count > 0)
            {
                // Uses the edit context of the first selected step, so expressions typed in the
                // cells are checked against that step's sequence.
                IOConfigPropertyPanel.Context = SelectedSteps.EditManager.EditContext as PropertyObject;
            }

            //Refresh the property panel data
            _mPropertyPanelManager.RefreshContents(StepSettingsPanel.SelectedSteps.GetIOConfigurationArrayAccessor("IOConfigurations"));
            IOConfigPropertyPanel.SelectedRows.TrimExcessIndices(NumConfigurationRows);

            //If nothing is selected, select the first row
            if (!IOConfigPropertyPanel.SelectedRows.IsAnyRowSelected && SelectedSteps.GetIOConfigurationArrayAccessor("IOConfigurations").Count > 0)
            {
                RefreshConfigurationsList(0);
            }

            // The side control and the combobox are refreshed last, so they show the row and
            // adapter values that are current after the reload above.
            RefreshInfoControl();
            mAdaptersCombobox.RefreshControlValue();
        }

        /// <summary>
        /// Only runs on a 64-bit engine. Selecting more than one step disables editing with a fixed
        /// message. A single step keeps the pane enabled and shows whatever ValidateStep returns,
        /// where an empty string clears the icon.
        /// </summary>
        internal void RefreshErrorProvider()
        {
            if (Engine.Is64Bit)
            {
                if (SelectedSteps.Count > 1)
                {
                    UpdatePanelEnabledStatusAndRefreshError(false, IOConfigFrameworkUtil.GetLocalizedErrorMessage(Engine, "MULTISELECT_NOT_SUPPORTED"));
                }
                else
                {
                    UpdatePanelEnabledStatusAndRefreshError(true, ValidateStep());
                }
            }
        }

        /// <summary>
        /// This is called by the framework when the appearance has changed but the data has not.
        /// </summary>
        public override void RefreshAppearance()
        {
            // Repeats the 32-bit and validation checks of RefreshContents but only redraws the
            // panel and does not reload its data.
            DisableFor32Bit();
            RefreshErrorProvider();
            base.RefreshAppearance();
            _mPropertyPanelManager.Refresh();
        }

        /// <summary>
        /// Called by the step setting panel to register UI elements for Goto location
        /// </summary>
        public override void RegisterForGotoLocation()
        {
            base.RegisterForGotoLocation();
            // Registers the panel manager so that goto requests for properties inside the
            // IOConfigurations array can be resolved to its cells.
            StepSettingsPanel.RegisterControlForGotoLocation(_mPropertyPanelManager);
        }


        /// <summary>
        /// The step settings panel framework does not do complete GoTo, which would require this function
        /// to recurse through the UI elements. 
        /// </summary>
        /// <param name="childControls">Ignored for a leaf control</param>
        /// <returns>Always null</returns>
        public object GetChildLocation(Stack childControls)
        {
            // Returns null for every input, because this pane handles goto directly in
            // GotoChildControl and not by walking child controls.
            return null;
        }


        /// <summary>
        /// Called by the step settings panel framework to determine the location of a string in the UI.
        /// </summary>
        /// <param name="lookupString">Property lookup string to look for</param>
        /// <param name="element">Whether we're looking for the expression (ValueNSE) or the error message (ErrorMessageNSE)</param>
        /// <returns>The LocationSpec describing the location</returns>
        public LocationSpec FindLocation(string lookupString, PropertyObjectElements element)
        {
            LocationSpec locationSpec;
            // Lookup strings inside the IOConfigurations array map to the whole property panel.
            // Other strings only map to this pane when the manager can parse them, and anything
            // else returns null so the framework looks elsewhere.
            if (_mPropertyPanelManager.LookupStringRefersToArrayValue(lookupString, element))
            {
                locationSpec = new LocationSpec(IOConfigPropertyPanel); //only go to the IO Configurations panel if the lookup string is within IOConfigurations array
            }
            else if (!_mPropertyPanelManager.ParseLocationForFind(lookupString, out _))
            {
                return null;
            }
            else
            {
                // The descriptor holds the lookup string and element, and GotoChildControl later
                // receives it as childLocation.
                locationSpec = new LocationSpec(this);
                var propPartDesc = new PropertyObjectPartDescriptor(lookupString, element);
                locationSpec.AppendLocation(propPartDesc);
            }
            return locationSpec;
        }

        /// <summary>
        /// Called by the step settings panel framework find locations and for "goto location".
        /// </summary>
        /// <param name="childLocation">Location identifier</param>
        /// <param name="selectionStart"></param>
        /// <param name="selectionLength"></param>
        /// <returns></returns>
        public System.ComponentModel.Component GotoChildControl(object childLocation, ref int selectionStart, ref int selectionLength)
        {
            System.ComponentModel.Component childControl = null;
            if (childLocation is PropertyObjectPartDescriptor propPartDesc)
            {
                // The manager is asked first. Only when it finds no cell does the code work out
                // the row by hand and, for session paths, ask the additional info control.
                childControl = _mPropertyPanelManager.GotoProperty(propPartDesc, ref selectionStart, ref selectionLength);
                if (childControl == null)
                {
                    // Splits the lookup into a configuration index and the rest, then reads a
                    // session index from that rest. The session index is -1 when the path names no
                    // session.
                    var ioConfigIndex = _mPropertyPanelManager.ParseLocation(propPartDesc.PropertyLookupString, out var remainingString);

                    var sessionIndex = IOConfigUIHelper.ParseSessionIndex(remainingString, out remainingString);

                    // Session rows come right after their configuration row, so the target is
                    // config row + session index + 1. For example, a configuration at row 3 with
                    // session index 1 selects row 5, and session index -1 selects row 3, the
                    // configuration itself, and returns no child control.
                    IOConfigPropertyPanel.GetRowData(GetRowIndexFromIOConfigIndex(ioConfigIndex)).Expand();
                    IOConfigPropertyPanel.SelectSingleRow(GetRowIndexFromIOConfigIndex(ioConfigIndex) + sessionIndex + 1);
                    if (sessionIndex > -1)
                    {
                        childControl = mAdditionalInfoCtrl.GotoChildControl(new PropertyObjectPartDescriptor(remainingString, propPartDesc.PropertyObjectPart));
                    }
                }
            }
            return childControl;
        }

        /// <summary>
        /// Fills the combobox with every adapter in AdaptersAvailableForCreatingIOSessions, storing
        /// the adapter key name as each item's value. SetAdaptersComboboxItems later reads that
        /// value back and rebuilds the list.
        /// </summary>
        private void InitializeAdaptersCombobox()
        {
            mAdaptersCombobox.ImageList = TSImages.ImageList;
            foreach (var adapterKeyName in IOConfigsConstants.AdaptersAvailableForCreatingIOSessions)
            {
                var adapter = Engine.GetAdapterByKeyName(adapterKeyName);
                mAdaptersCombobox.Items.Insert(-1, adapter.DisplayName, adapter.SmallIconIndex, adapterKeyName);
            }
            mAdaptersCombobox.HighlightNonDefaultValues = false;

            mAdaptersCombobox.CommandDescription = Translator.Translate("CHANGE_ADAPTER", CreateSessionCategory);
            // Binding the combobox to the step's "Adapter" property lets it read and write the
            // value itself. CommandDescription is the text of the undo entry this creates.
            mAdaptersCombobox.PropertySpecifier = PropertyObjectCollectionBase.GetPropertySpecifier("Adapter");
        }

        /// <summary>
        /// Updates the step description of the selected steps
        /// </summary>
        /// <param name="step"></param>
        /// <param name="control"></param>
        private void RefreshStepDescription(Step step, IUndoControl control)
        {
            string description = IOConfigUIHelper.GetIOConfigurationStepDesc(step, Engine);

            IPropertySpecifier descriptionSpec = PropertyObjectCollectionBase.GetPropertySpecifier("StepDescription");
            var descAccessor = SelectedSteps.GetPropertyAccessor(descriptionSpec);
            descAccessor.SetValue(description, control);
        }

        /// <summary>
        /// Searches the sessions of the first configuration of each selected step for one whose
        /// SessionExpr equals sourceSessionExpression. The first match's "SessionData" attribute is
        /// cloned onto destinationSession, and the method returns at once. With no match it changes
        /// nothing.
        /// </summary>
        private void SetSessionInfoFromStep(PropertyObject destinationSession,
            string sourceSessionExpression)
        {
            //get the corresponding session
            foreach (var step in SelectedSteps)
            {
                var ioSessionsPropObject = (step as PropertyObject).GetPropertyObject("IOConfigurations[0].IOSessions", 0);
                var numSessions = ioSessionsPropObject.GetNumElements();
                for (var sessionI = 0; sessionI < numSessions; sessionI++)
                {
                    var sessionPropertyObject = ioSessionsPropObject.GetPropertyObjectByOffset(sessionI, 0);
                    var sessionExpr = sessionPropertyObject.GetValString("SessionExpr", 0);
                    if (sourceSessionExpression == sessionExpr)
                    {
                        var clonedSesInfo = sessionPropertyObject.Attributes.Clone("SessionData", 0);
                        destinationSession.Attributes.SetPropertyObject("SessionData", 2, clonedSesInfo);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the session data from the step to the matching session if that session was not auto created
        /// and does not have a plugin id yet.
        /// </summary>
        /// <param name="sessionToMatch"></param>
        internal void SetSessionInfoForNonAutoCreatedSession(string sessionToMatch)
        {
            // Any exception while looking up or copying is caught and ignored, so a failed copy
            // leaves the session as it was without telling the user.
            try
            {
                var needToCopySessionInfo = false;

                //This returns the first matching session
                var actualSession = IOConfigUIHelper.GetSessionObject(SelectedSteps.EditManager.EditContext, sessionToMatch);
                // A null session (no match) leaves needToCopySessionInfo false, so nothing is
                // copied.
                if (actualSession != null)
                {
                    // Copying needs two conditions: the session is not marked auto created, or has
                    // no IsAutoCreated attribute at all, and its Attributes.SessionData.PluginId
                    // is empty. For example, IsAutoCreated false with PluginId "" copies, while
                    // IsAutoCreated true never does.
                    if (actualSession.Attributes.Exists("IsAutoCreated", 0))
                    {
                        needToCopySessionInfo = !actualSession.Attributes.GetValBoolean("IsAutoCreated", 0);
                    }
                    else
                    {
                        needToCopySessionInfo = true; //if the step was created in an earlier version, we will not have this attribute present
                    }

                    //if the pluginId is not present, we need to copy the session data
                    if (needToCopySessionInfo)
                    {
                        var currentPluginId = actualSession.GetValString("Attributes.SessionData.PluginId", 0);
                        needToCopySessionInfo &= MiscUtil.IsEmpty(currentPluginId);
                    }
                }

                if (needToCopySessionInfo)
                {
                    SetSessionInfoFromStep(actualSession, sessionToMatch);
                }
            }
            catch (Exception)
            {
                //errors while copying the session data are ignored
            }
        }

        private void InitializeIOConfigurationsPanel()
        {
            // RootData is first given a generic PropertyArrayRootData and lookup strings. After
            // the columns are registered it is replaced with IOConfigurationsPanelRootData.
            _mPropertyPanelManager = new PropertyArrayPropertyPanelManager(IOConfigPropertyPanel);
            _mPropertyPanelManager.RootData = new PropertyArrayRootData(_mPropertyPanelManager);
            _mPropertyPanelManager.ArrayLookupString = "IOConfigurations";
            _mPropertyPanelManager.ChildArrayLookupString = "IOSessions";
            //Lookups
            var columnNameLookup = new DragonNet.HeaderManager.Column(Translator.Translate("IO_CONFIGURATIONS", CreateSessionCategory), /*width*/325,
                MinColumnWidth, true, (int)CreateSessionColumnIds.Name);
            var columnSessionDescLookup = new DragonNet.HeaderManager.Column(Translator.Translate("SESSION_DESC", CreateSessionCategory), /*width*/175,
                MinColumnWidth, true, (int)CreateSessionColumnIds.SessionDesc);
            var columnSessionValLookup = new DragonNet.HeaderManager.Column(Translator.Translate("SESSION_VAR_VALUE", CreateSessionCategory), /*width*/175,
                MinColumnWidth, true, (int)CreateSessionColumnIds.SessionVal);

            IOConfigPropertyPanel.Columns.Add(columnNameLookup);
            IOConfigPropertyPanel.Columns.Add(columnSessionDescLookup);
            IOConfigPropertyPanel.Columns.Add(columnSessionValLookup);
            IOConfigPropertyPanel.SelectionColumnID = (int)CreateSessionColumnIds.Name;

            // Two binders edit "DisplayName": the configuration name binder works on configuration
            // rows, and the logical name binder works on session rows through the Name column.
            _mIOConfigurationNameCellBinder = new IOConfigurationNameCellBinder(this, PropertyObjectCollectionBase.GetPropertySpecifier("DisplayName"), Translator.Translate("CHANGE_NAME", CreateSessionCategory));
            var logicalNameCellBinder = new LogicalNameCellBinder(this, PropertyObjectCollectionBase.GetPropertySpecifier("DisplayName"), Translator.Translate("CHANGE_SESSION_NAME", CreateSessionCategory));
            // The session description is shown read-only, so users cannot edit it in the panel.
            var sessionDescriptionCellBinder = new TextBoxPropertyPanelCellBinder(PropertyObjectCollectionBase.GetPropertySpecifier("Description"), Translator.Translate("CHANGE_SESSION_NAME", CreateSessionCategory))
            {
                HighlightNonDefaultValues = false,
                PropertyPanelControl = IOConfigPropertyPanel,
                ReadOnly = true
            };
            // The session value specifier is kept in a field, and the cell binder edits session
            // variable expressions through it.
            _mSessionExpressionPropertySpecifier = new SessionValueExprPropertySpecifier(this);
            var sessionExpressionCellBinder = new IOSessionExprCellBinder(this, _mSessionExpressionPropertySpecifier, Translator.Translate("CHANGE_SESSION_VALUE", CreateSessionCategory));
            var emptySessionColumnsCellBinder = new LabelPropertyPanelCell
            {
                Enabled = false,
                PropertyPanelControl = IOConfigPropertyPanel
            };

            // These handlers hook the text boxes each binder creates, so that commits can trigger
            // validation and configuration replacement.
            _mIOConfigurationNameCellBinder.ControlCreated += OnConfigurationNameCellBinderCreated;
            sessionExpressionCellBinder.ControlCreated += OnSessionExprCellBinderCreated;
            IOConfigPropertyPanel.SelectedRowChanged += OnSelectedIOConfigurationChanged;

            //Once columns are created, we need to add them to the property panel
            IOConfigPropertyPanel.Resize += OnIOConfigurationPanelResized;
            // Blank and IOConfigurationName have binders but no header columns of their own. Their
            // columns are only registered with the manager.
            _mPropertyPanelManager.AddColumn(CreateSessionColumnIds.Name, logicalNameCellBinder);
            _mPropertyPanelManager.AddColumn(CreateSessionColumnIds.SessionDesc, sessionDescriptionCellBinder);
            _mPropertyPanelManager.AddColumn(CreateSessionColumnIds.SessionVal, sessionExpressionCellBinder);
            _mPropertyPanelManager.AddColumn(CreateSessionColumnIds.Blank, emptySessionColumnsCellBinder);
            _mPropertyPanelManager.AddColumn(CreateSessionColumnIds.IOConfigurationName, _mIOConfigurationNameCellBinder);
            _mPropertyPanelManager.RootData = new IOConfigurationsPanelRootData(_mPropertyPanelManager);
            // Applies the 4:3:3 split once at startup. Later splits happen through the Resize
            // handler added above.
            ResizeColumns();
        }

        /// <summary>
        /// Every session expression text box revalidates the step on commit, so the error icon
        /// follows the typed variable.
        /// </summary>
        private void OnSessionExprCellBinderCreated(object sender, ControlCreatedEventArgs e)
        {
            ((TSExprTextBox)e.Control).CommittedValue += OnSessionExprCommittedValue;
        }

        private void OnSessionExprCommittedValue(object sender, EventArgs e)
        {
            RefreshErrorProvider();
        }

        private void OnConfigurationNameCellBinderCreated(object sender, ControlCreatedEventArgs e)
        {
            var textBox = (TSTextBox)e.Control;
            textBox.CommittedValue += OnConfigurationRenamed;
            // CommittingValue runs before the commit and can cancel it. CommittedValue runs
            // afterwards and tries to load the named configuration.
            textBox.CommittingValue += OnRenamingConfig;
        }

        private void OnRenamingConfig(object sender, CancelEventArgs e)
        {
            // A null sender or an empty text both count as empty. The user gets an error dialog
            // and the commit is cancelled, so OnConfigurationRenamed is not reached with that
            // value.
            if (string.IsNullOrEmpty((sender as TSTextBox)?.Text))
            {
                //don't allow an empty name to be committed
                IOConfigUIHelper.DisplayErrorMessage(Engine, IOConfigFrameworkUtil.GetLocalizedErrorMessage(Engine, "EMPTY_IO_CONFIG_NAME"));
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Raised by an item of the configuration context menu. The item's text is used as the
        /// configuration file name.
        /// </summary>
        private void OnConfigurationSelected(object sender, EventArgs e)
        {
            var newConfigName = (sender as MenuItem)?.Text;
            HandleIOConfigChange(newConfigName);
        }

        private void OnConfigurationRenamed(object sender, EventArgs e)
        {
            var newConfigName = (sender as TSTextBox)?.Text;
            HandleIOConfigChange(newConfigName);
        }

        /// <summary>
        /// Replaces the configuration of the first selected row in every selected step with the
        /// file named newConfigName from the import depot. Nothing happens unless a configuration
        /// row is selected and that file exists, but the step is revalidated either way.
        /// </summary>
        private void HandleIOConfigChange(string newConfigName)
        {
            if (string.IsNullOrEmpty(newConfigName))
                return;
            //Replace the currently selected IOConfig with the chosen configuration file
            if (GetCurrentlySelectedRowType() == CreateSessionRowType.IOConfig)
            {
                // Example: a name "Bench.ioconfig" gives ImportDepotPath followed by the directory
                // separator and "Bench.ioconfig". The name is used as given, without any check of
                // its extension.
                var iOConfigFilePath = IOConfigsConstants.ImportDepotPath + Path.DirectorySeparatorChar + $@"{newConfigName}";
                if (File.Exists(iOConfigFilePath))
                {
                    IUndoControl control = new PropertyPanelCellUndoControl(IOConfigPropertyPanel, IOConfigPropertyPanel.FirstSelectedItem, (int)CreateSessionColumnIds.Name,
                        Translator.Translate("CHANGE_SELECTED_CONFIG", CreateSessionCategory));
                    // Everything up to EndEdit is grouped under one undo control tied to the Name
                    // cell of the first selected row, including the new name written by
                    // UpdateConfigName.
                    SelectedSteps.EditManager.BeginEdit(control);
                    UpdateConfigName(newConfigName, control); //during edit changes should be corralled under a undo command
                    var index = 0;
                    foreach (var step in SelectedSteps)
                    {
                        // Each step gets its own undo stack for the session variable changes,
                        // which PostUndoStack then posts separately.
                        var stepSpecificUndoStack = Engine.NewUndoStack();
                        //make a clone of the step that is before the edit
                        var stepBefore = PropertySpecifierBase.ClonePropertyObject(SelectedSteps[index] as PropertyObject);

                        var stepPropertyObject = step as PropertyObject;
                        //The session configurations should be copied from the first selected row
                        var iOConfigIndex = GetIOConfigIndexesFromRowIndexes(IOConfigPropertyPanel.SelectedRows, true).FirstOrDefault();

                        var iOConfigurations = stepPropertyObject.GetPropertyObject("IOConfigurations", 0);
                        var selectedIOConfig = iOConfigurations.GetPropertyObjectByOffset(iOConfigIndex, 0);
                        // The file is only applied when the manager can supply it and it loaded
                        // with Success. Otherwise the step keeps its old configuration, although
                        // its description is still refreshed below.
                        if (IOConfigurationManager.GetInstance(Engine).TryGetIOConfiguration(iOConfigFilePath, out var ioConfigInfo)
                            && ioConfigInfo.CurrentLoadState == IOConfiguration.LoadState.Success)
                        {
                            var iOConfigurationPropObject = ioConfigInfo.ToPropertyObject(Engine);
                            //Replace old one
                            iOConfigurations.SetPropertyObjectByOffset(iOConfigIndex, 0, iOConfigurationPropObject);
                            var selectedIoConfigAfterEdit = iOConfigurations.GetPropertyObjectByOffset(iOConfigIndex, 0);
                            //Now create the session variables for the new configuration
                            IOConfigUndoHelper.PushUndoItemOnStack(stepSpecificUndoStack,
                                CreateSessionVariables(selectedIoConfigAfterEdit, selectedIOConfig, IOConfigUIHelper.GetIOSessionVariableCategory(Engine)));

                            // Snapshot after the edit, together with the step's location in its
                            // sequence file, so the command can put either snapshot back at that
                            // path.
                            var stepAfter = PropertySpecifierBase.ClonePropertyObject(SelectedSteps[index] as PropertyObject);
                            var sequenceProp = SelectedSteps[index].Sequence.SequenceFile.AsPropertyObject();
                            var location = SelectedSteps[index].AsPropertyObject().GetLocation(sequenceProp);
                            IOConfigUndoHelper.PostUndoStack(_mIsRunningInOI, stepSpecificUndoStack, SelectedSteps, this);

                            var changeIOConfigCommand = new ExecuteSaveCreateSessionStepCommand(sequenceFile: sequenceProp,
                                                                                                stepLookupString: location,
                                                                                                stepBeforeEdit: stepBefore,
                                                                                                stepAfterEdit: stepAfter,
                                                                                                parentControl: this);
                            // Registers the swap command. Its first Do does nothing, because the
                            // step is already in its edited state, so it only acts on redo and
                            // undo.
                            SelectedSteps.EditManager.ExecuteCommand(changeIOConfigCommand,
                                                                      COMExceptionHandlingOption.CatchAndDisplay, out _);
                        }
                        RefreshStepDescription(step as Step, control);
                        index++;
                    }
                    SelectedSteps.EditManager.EndEdit();
                    // The panel refresh is delayed until after EndEdit, so the rows are rebuilt
                    // once the whole edit is finished.
                    _mPropertyPanelManager.DelayRefresh();
                }
            }
            RefreshErrorProvider();
        }

        /// <summary>
        /// Writes the new name only when it differs from the current one, ignoring case. For
        /// example, "bench" over "Bench" records no change.
        /// </summary>
        private void UpdateConfigName(string newConfigName, IUndoControl control)
        {
            var nameBeforeRename = _mPropertyPanelManager.SelectedObjectAccessor.GetPropertyAccessor(_mIOConfigurationNameCellBinder.PropertySpecifier).Value?.ToString();
            if (!MiscUtil.StringEqualsIgnoreCase(newConfigName, nameBeforeRename))
            {
                _mPropertyPanelManager.SelectedObjectAccessor.GetPropertyAccessor(_mIOConfigurationNameCellBinder.PropertySpecifier).SetValue(newConfigName, control);
            }
        }

        /// <summary>
        /// Rebuilt on every popup, so the menu always lists the configurations the manager knows at
        /// that moment.
        /// </summary>
        private void FillListOfConfigurations()
        {
            //refresh the menu items
            mIOConfigContextMenu.MenuItems.Clear();

            var availableIOconfigs = IOConfigurationManager.GetInstance(Engine).GetListOfConfiguration();
            if (availableIOconfigs.Count > 0)
            {
                //add the new items
                for (var i = availableIOconfigs.Count - 1; i >= 0; i--)
                {
                    mIOConfigContextMenu.MenuItems.Add(availableIOconfigs[i], OnConfigurationSelected);
                }
            }
            else // if no items are available
            {
                // The placeholder item has no click handler, so choosing it does nothing.
                mIOConfigContextMenu.MenuItems.Add(new MenuItem(Translator.Translate("NO_IO_CONFIG_FOUND", CreateSessionCategory)));
            }
        }

        private void OnIOConfigurationPanelResized(object sender, EventArgs e)
        {
            ResizeColumns();
        }

        /// <summary>
        /// Takes 20 pixels off the panel width and splits the rest in tenths with integer division.
        /// For example, a width of 525 gives 50 per tenth, so the columns become 200, 150 and 150.
        /// The leftover pixels stay unused.
        /// </summary>
        private void ResizeColumns()
        {
            //Split the available width in the ratio 4:3:3 between the columns
            var columnWidth = (IOConfigPropertyPanel.Width - 20) / 10;
            IOConfigPropertyPanel.Columns.GetColumnById(CreateSessionColumnIds.Name).Width = 4 * columnWidth;
            IOConfigPropertyPanel.Columns.GetColumnById(CreateSessionColumnIds.SessionDesc).Width = 3 * columnWidth;
            IOConfigPropertyPanel.Columns.GetColumnById(CreateSessionColumnIds.SessionVal).Width = 3 * columnWidth;
        }

        /// <summary>
        /// Refreshes the additional info control when the selected row changes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnSelectedIOConfigurationChanged(object sender, SelectionChangedEventArgs e)
        {
            RefreshInfoControl();
        }

        /// <summary>
        /// Shows the selected session's or configuration's details in the side control, or clears
        /// it when nothing usable is selected. Selecting a configuration also expands it so its
        /// sessions become visible. Each call ends by revalidating the step.
        /// </summary>
        private void RefreshInfoControl()
        {
            var rowSelectedType = GetCurrentlySelectedRowType();
            switch (rowSelectedType)
            {
                case CreateSessionRowType.IOSession:
                    {
                        var iOSessionRowData = IOConfigPropertyPanel.GetRowData(IOConfigPropertyPanel.SelectedRows.FirstSelectedRow) as IOSessionRowData;
                        mAdditionalInfoCtrl.RefreshContents(iOSessionRowData.SessionAccessor);
                        break;
                    }
                case CreateSessionRowType.IOConfig:
                    {
                        var iOConfigRowData = IOConfigPropertyPanel.GetRowData(IOConfigPropertyPanel.SelectedRows.FirstSelectedRow) as IOConfigurationRowData;
                        mAdditionalInfoCtrl.RefreshContents(iOConfigRowData.ConfigurationAccessor);
                        iOConfigRowData.Expand();
                        break;
                    }
                case CreateSessionRowType.None:
                    {
                        mAdditionalInfoCtrl.RefreshContents(null); //select nothing
                        break;
                    }
            }
            RefreshErrorProvider();
        }

        /// <summary>
        /// Looks only at the first selected row. It reports None when nothing is selected or when
        /// that row holds neither configuration nor session data.
        /// </summary>
        private CreateSessionRowType GetCurrentlySelectedRowType()
        {
            if (!IOConfigPropertyPanel.SelectedRows.IsAnyRowSelected)
            {
                return CreateSessionRowType.None;
            }
            var selectedIndex = IOConfigPropertyPanel.SelectedRows.FirstSelectedRow;
            var rowData = IOConfigPropertyPanel.GetRowData(selectedIndex);
            if (rowData is IOConfigurationRowData)
            {
                return CreateSessionRowType.IOConfig;
            }
            if (rowData is IOSessionRowData)
            {
                return CreateSessionRowType.IOSession;
            }
            return CreateSessionRowType.None;
        }

        /// <summary>
        /// Returns -1 when the root has no child with that configuration index.
        /// </summary>
        private int GetRowIndexFromIOConfigIndex(int ioConfigIndex)
        {
            return IOConfigPropertyPanel.RootObject.DataInfo.Children.ContainsKey(ioConfigIndex) ? IOConfigPropertyPanel.RootObject.DataInfo.Children[ioConfigIndex].RowIndex : -1;
        }
        /// <summary>
        /// With getFirstSelectedRow true, the selectedRows argument is ignored and the result holds
        /// only the child index of the panel's first selected row. Otherwise it holds one child
        /// index per selected row.
        /// </summary>
        private List<int> GetIOConfigIndexesFromRowIndexes(DragonNet.WndPropertyPanel.SelectedIndicesCollection selectedRows, bool getFirstSelectedRow = false)
        {
            var selectedIOConfigurations = new List<int>();
            if (getFirstSelectedRow)
            {
                selectedIOConfigurations.Add(IOConfigPropertyPanel.GetRowData(IOConfigPropertyPanel.SelectedRows.FirstSelectedRow).DataInfo.ChildIndex);
                return selectedIOConfigurations;
            }

            foreach (int rowIndex in selectedRows)
            {
                selectedIOConfigurations.Add(IOConfigPropertyPanel.GetRowData(rowIndex).DataInfo.ChildIndex);
            }
            return selectedIOConfigurations;
        }

        private void RefreshConfigurationsList(int rowToSelect)
        {
            // The data is refreshed before selecting, so rowToSelect refers to the rebuilt rows.
            _mPropertyPanelManager.Refresh();
            IOConfigPropertyPanel.SelectSingleRow(rowToSelect);
        }

        #endregion


        /// <summary>
        /// Only a right click on the error icon copies the text, and it copies ErrorStringValue,
        /// the full message before truncation.
        /// </summary>
        private void mPanelErrorProvider_Press(object sender, EventArgs e)
        {
            //Check if this is a right click, if yes set the error provider to the clipboard
            var evtArgs = e as MouseEventArgs;
            if (evtArgs != null && evtArgs.Button == MouseButtons.Right)
            {
                Clipboard.SetText(ErrorStringValue);
            }
        }

        /// <summary>
        /// Builds the error text for the single selected step. Configurations whose CheckState is
        /// anything but Unchecked are checked and their messages appended. In Create Session mode
        /// the adapter list is also rebuilt as a side effect. For multiple selected steps it
        /// returns an empty string without doing either.
        /// </summary>
        private string ValidateStep()
        {
            // if more than one step is selected, we don't need to process
            if (SelectedSteps.Count > 1)
            {
                return string.Empty;
            }

            var errorMessage = string.Empty;
            var linkError = false;

            var step = SelectedSteps[0];

            var ioConfigurations = step.AsPropertyObject().GetPropertyObject("IOConfigurations", 0);
            var numIoconfigurations = ioConfigurations.GetNumElements();
            for (var i = 0; i < numIoconfigurations; i++)
            {
                var ioConfigPropObj = ioConfigurations.GetPropertyObjectByOffset(i, 0);
                if (Convert.ToInt32(ioConfigPropObj.GetValNumber("CheckState", 0)) != (int)CheckState.Unchecked)
                {
                    var ioConfigErrorMessage = GetErrorMsgForIOConfig(ioConfigPropObj);
                    if (!string.IsNullOrEmpty(ioConfigErrorMessage))
                    {
                        linkError = true;
                        errorMessage += ioConfigErrorMessage;
                    }
                }
            }

            if (_mMode == Mode.CreateSession)
            {
                try
                {
                    // An adapter that does not suit the sessions can make this throw
                    // NotSupportedException. In that case the combobox falls back to every
                    // available adapter and the exception text replaces all messages collected
                    // above.
                    RefreshAdapterCombobox(step);
                }
                catch (NotSupportedException ex)
                {
                    SetAdaptersComboboxItems(IOConfigsConstants.AdaptersAvailableForCreatingIOSessions, step);
                    linkError = true;
                    errorMessage = ex.Message;
                }
            }

            // errorMessage is only added to when there is a non-empty message, so linkError marks
            // exactly the cases that return text.
            return linkError ? errorMessage : string.Empty;
        }

        private void RefreshAdapterCombobox(Step step)
        {
            PopulateAdaptersList(GetSupportedAdaptersForStep(step), step);
        }

        /// <summary>
        /// Only the step's first configuration is examined. For each session whose CheckState is
        /// not Unchecked, it counts the session as valid and adds one to every adapter that
        /// supports its instrument type. The first tuple item ends up holding the check state of
        /// the last session examined, or of the configuration when it is unchecked or has no
        /// sessions.
        /// </summary>
        private Tuple<bool, int, Dictionary<string, int>> GetSupportedAdaptersForStep(Step step)
        {
            var adaptersAndSessionsCount = new Dictionary<string, int>();
            var validSessionsCount = 0;
            var ioConfigurations = step.AsPropertyObject().GetPropertyObject("IOConfigurations", 0);
            var record = ioConfigurations.GetPropertyObjectByOffset(0, 0);
            var configEnabled = Convert.ToInt32(record.GetValNumber("CheckState", 0)) != (int)CheckState.Unchecked;
            if (configEnabled)
            {
                var pluginId = record.GetValString("PluginId", 0);
                var ioSessions = record.GetPropertyObject("IOSessions", 0);
                var numIoSessions = ioSessions.GetNumElements();
                for (var j = 0; j < numIoSessions; j++)
                {
                    var ioSessionPropObj = ioSessions.GetPropertyObjectByOffset(j, 0);
                    configEnabled = Convert.ToInt32(ioSessionPropObj.GetValNumber("CheckState", 0)) != (int)CheckState.Unchecked;
                    if (configEnabled)
                    {
                        var instrumentType = ioSessionPropObj.GetValString("Attributes.SessionData.SessionInfo.InstrumentType", 0);
                        validSessionsCount++;

                        // Example: with 3 enabled sessions, adapter A supporting all three and
                        // adapter B supporting two, the dictionary ends as A=3 and B=2, and the
                        // valid count is 3.
                        foreach (var adapter in IOConfigsConstants.AdaptersAvailableForCreatingIOSessions)
                        {
                            if (IsAdapterSupportedByInstrument(pluginId, instrumentType, adapter, out _))
                            {
                                if (adaptersAndSessionsCount.ContainsKey(adapter))
                                {
                                    adaptersAndSessionsCount[adapter]++;
                                }
                                else
                                {
                                    adaptersAndSessionsCount.Add(adapter, 1);
                                }
                            }
                        }
                    }
                }
            }
            return new Tuple<bool, int, Dictionary<string, int>>(configEnabled, validSessionsCount, adaptersAndSessionsCount);
        }

        /// <summary>
        /// Keeps only adapters whose count equals the number of valid sessions, so each kept
        /// adapter supports every enabled session. In the example A=3, B=2 with 3 sessions, only A
        /// remains. If none qualify, which includes the case of zero valid sessions with an empty
        /// dictionary, the full adapter list is used.
        /// </summary>
        private void PopulateAdaptersList(Tuple<bool, int, Dictionary<string, int>> sessionInfosTuple, Step step)
        {
            var numValidSessions = sessionInfosTuple.Item2;
            var supportedAdapters = sessionInfosTuple.Item3;
            var adaptersWhichSupportAllSessions = IOConfigsConstants
                .AdaptersAvailableForCreatingIOSessions.Where(adapterKeyName => supportedAdapters.ContainsKey(adapterKeyName)
                    && supportedAdapters[adapterKeyName] == numValidSessions)
                .Select(adapterKeyName => adapterKeyName)
                .ToList();

            SetAdaptersComboboxItems(adaptersWhichSupportAllSessions.Count > 0 ? adaptersWhichSupportAllSessions : IOConfigsConstants.AdaptersAvailableForCreatingIOSessions, step);
        }

        private void SetAdaptersComboboxItems(IEnumerable<string> adapterKeyNames, Step step)
        {
            // The current selection is read before Items.Clear so it can be compared with the new
            // list.
            var selectedAdapterKeyName = ((NationalInstruments.TestStand.Interop.Controls.ITSComboBoxItem)mAdaptersCombobox.SelectedItem)?.Value;
            mAdaptersCombobox.Items.Clear();
            var adapters = adapterKeyNames as string[] ?? adapterKeyNames.ToArray();
            foreach (var adapterKeyName in adapters)
            {
                var adapter = Engine.GetAdapterByKeyName(adapterKeyName);
                mAdaptersCombobox.Items.Insert(-1, adapter.DisplayName, adapter.SmallIconIndex, adapterKeyName);
            }
            // When the previously selected adapter is not in the new list, the step's Adapter is
            // set to the first listed adapter and the old name appears as invalid text. This
            // requires at least one key in adapterKeyNames.
            if (selectedAdapterKeyName is string && !adapters.Contains(selectedAdapterKeyName))
            {
                var oldAdapterDisplayName = Engine.GetAdapterByKeyName((string)selectedAdapterKeyName).DisplayName;
                var newAdapterKeyName = adapters[0];
                step.AsPropertyObject().SetValString("Adapter", 0, newAdapterKeyName);
                mAdaptersCombobox.InvalidValueText = oldAdapterDisplayName;
            }
            mAdaptersCombobox.RefreshControlValue();
        }

        /// <summary>
        /// An empty DisplayName means no configuration is set, so no error is reported for it.
        /// Otherwise the plugin and serialized data messages each end with ";" and are followed by
        /// the session messages, which each start on a new line.
        /// </summary>
        private string GetErrorMsgForIOConfig(PropertyObject ioConfig)
        {
            var errorMsg = "";
            var displayName = ioConfig.GetValString("DisplayName", 0);
            //If there is no display name, there is no ioconfig enabled
            if (string.IsNullOrEmpty(displayName))
            {
                return string.Empty;
            }

            if (PluginHasError(ioConfig, out var errorMessage))
            {
                errorMsg = errorMsg + errorMessage + ";";
            }

            if (IOConfigurationIsInvalid(ioConfig, out errorMessage))
            {
                errorMsg = errorMsg + errorMessage + ";";
            }

            if (SessionDataIsInValid(ioConfig, out errorMessage))
            {
                errorMsg = errorMsg + errorMessage;
            }

            return errorMsg;
        }

        private bool IOConfigurationIsInvalid(PropertyObject ioConfig, out string errorMessage)
        {
            if (string.IsNullOrEmpty(ioConfig.GetValString("SerializedData", 0)))
            {
                errorMessage = IOConfigFrameworkUtil.GetLocalizedErrorMessage(Engine, "SERIALIZED_DATA_CANNOT_BE_EMPTY");
                return true;
            }
            errorMessage = string.Empty;
            return false;
        }

        /// <summary>
        /// Each checked session gets at most one message, tested in order: empty expression,
        /// expression that does not evaluate to an IO session, then an adapter that does not
        /// support the instrument. For example, session 2 with an empty expression adds a line
        /// reading the localized session label, " 2: " and the empty-variable message. Session
        /// numbers start at 0.
        /// </summary>
        private bool SessionDataIsInValid(PropertyObject ioConfig, out string errMsg)
        {
            // every checked session in the configuration should have a valid session variable
            var sessionIsInvalid = false;
            var errMsgToReturn = string.Empty;
            var pluginId = ioConfig.GetValString("PluginId", 0);
            var ioSessions = ioConfig.GetPropertyObject("IOSessions", 0);
            var numIoSessions = ioSessions.GetNumElements();
            var adapterName = string.Empty;
            if (_mMode == Mode.CreateSession)
            {
                // Two levels up from the configuration is the object that holds the
                // IOConfigurations array, and its "Adapter" value is the adapter chosen for the
                // step. An empty adapter name skips the adapter test.
                adapterName = ioConfig.Parent.Parent.GetValString("Adapter", 0);
            }
            for (var j = 0; j < numIoSessions; j++)
            {
                var ioSessionPropObj = ioSessions.GetPropertyObjectByOffset(j, 0);
                if (Convert.ToInt32(ioSessionPropObj.GetValNumber("CheckState", 0)) != (int)CheckState.Unchecked)
                {
                    var instrumentType = ioSessionPropObj.GetValString("Attributes.SessionData.SessionInfo.InstrumentType", 0);
                    var sessionExpr = ioSessionPropObj.GetValString("SessionExpr", 0);

                    if (string.IsNullOrEmpty(sessionExpr))
                    {
                        errMsgToReturn += Environment.NewLine;
                        errMsgToReturn += Translator.Translate("IO_SESSION", CreateSessionCategory) + " " + j + ": ";
                        errMsgToReturn += IOConfigFrameworkUtil.GetLocalizedErrorMessage(Engine, "SESSION_VAR_IS_EMPTY");
                        sessionIsInvalid = true;
                    }
                    else if (!SessionVariableIsValid(sessionExpr))
                    {
                        errMsgToReturn += Environment.NewLine;
                        errMsgToReturn += Translator.Translate("IO_SESSION", CreateSessionCategory) + " " + j + ": ";
                        errMsgToReturn += IOConfigFrameworkUtil.GetLocalizedErrorMessage(Engine, "SESSION_VAR_IS_NOT_VALID", sessionExpr, "NI_IOSession");
                        sessionIsInvalid = true;
                    }
                    else if (_mMode == Mode.CreateSession && !string.IsNullOrEmpty(adapterName) && !IsAdapterSupportedByInstrument(pluginId: pluginId,
                        instrumentType: instrumentType,
                        selectedAdapKeyName: adapterName,
                        errMsg: out var adapterError))
                    {
                        errMsgToReturn += Environment.NewLine;
                        errMsgToReturn += Translator.Translate("IO_SESSION", CreateSessionCategory) + " " + j + ": ";
                        errMsgToReturn += adapterError;
                        sessionIsInvalid = true;
                    }
                }
            }

            errMsg = errMsgToReturn;
            return sessionIsInvalid;
        }

        /// <summary>
        /// Any exception from the capability lookup is turned into a false result with the
        /// exception text as the message, so one failing adapter cannot stop validation.
        /// </summary>
        private bool IsAdapterSupportedByInstrument(string pluginId, string instrumentType, string selectedAdapKeyName,
            out string errMsg)
        {
            try
            {
                var adapterCapability = GetAdapterCapability(Engine, selectedAdapKeyName);
                return IsPluginCapabilitySupported(Engine, pluginId, instrumentType, adapterCapability, out errMsg);
            }
            catch (Exception ex)
            {
                errMsg = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Evaluates the expression in the current edit context. A syntax error or any other
        /// exception leaves the result null, which counts as invalid. Only a result of type
        /// NI_IOSession is valid.
        /// </summary>
        private bool SessionVariableIsValid(string sessionVariable)
        {
            //The session variable is valid if it evaluates to an IO session
            PropertyObject evaluatedResult = null;
            try
            {
                evaluatedResult = SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(sessionVariable, 0);
            }
            catch (Exception)
            {
                // this might be due to syntax or whatever
            }

            return (evaluatedResult != null && evaluatedResult.Type.TypeName == "NI_IOSession");
        }

        /// <summary>
        /// An empty PluginId and an id the engine cannot resolve produce different localized
        /// messages. The unresolved one includes the id.
        /// </summary>
        private bool PluginHasError(PropertyObject ioConfig, out string errorMessage)
        {
            var pluginId = ioConfig.GetValString("PluginId", 0);
            if (string.IsNullOrEmpty(pluginId))
            {
                errorMessage = IOConfigFrameworkUtil.GetLocalizedErrorMessage(Engine, "PLUGIN_IS_EMPTY");
                return true;
            }

            if (!TryGetPluginById(Engine, pluginId, out _, out var _))
            {
                errorMessage =
                    IOConfigFrameworkUtil.GetLocalizedErrorMessage(Engine, "PLUGIN_NOT_FOUND", pluginId);
                return true;
            }

            errorMessage = string.Empty;
            return false;
        }

        /// <summary>
        /// Updates the IO configuration at the given lookup string in the selected steps with the updated configuration
        /// and recreates its sessions.
        /// </summary>
        /// <param name="lookupString"></param>
        /// <param name="updatedConfigInfo"></param>
        internal void UpdateConfigAccessorPostEdit(string lookupString, IOConfiguration updatedConfigInfo)
        {
            if (updatedConfigInfo == null)
            {
                return;
            }

            if (updatedConfigInfo.CurrentLoadState == IOConfiguration.LoadState.Success)
            {
                IUndoControl control = new PropertyPanelCellUndoControl(IOConfigPropertyPanel, IOConfigPropertyPanel.FirstSelectedItem, (int)CreateSessionColumnIds.Name,
                    Translator.Translate("CHANGE_SELECTED_CONFIG", CreateSessionCategory));
                SelectedSteps.EditManager.BeginEdit(control);

                foreach (var step in SelectedSteps)
                {
                    var stepSpecificUndoStack = Engine.NewUndoStack();

                    var stepPropertyObject = step as PropertyObject;
                    var iOConfiguration = stepPropertyObject.GetPropertyObject(lookupString, 0);

                    IOConfigUndoHelper.PushUndoItemOnStack(stepSpecificUndoStack, DeleteUnusedSessionVariables(iOConfiguration));
                    // The time stamp uses the invariant culture, so its text format does not
                    // depend on the user's locale.
                    iOConfiguration.SetValString("TimeStamp", 0, DateTime.Now.ToString(CultureInfo.InvariantCulture));
                    iOConfiguration.SetValString("SerializedData", 0, updatedConfigInfo.SerializedDataStr);

                    var iOSessions = iOConfiguration.GetPropertyObject("IOSessions", 0);

                    var numIOSessions = iOSessions.GetNumElements();
                    var ioSessionsFromConfig = updatedConfigInfo.Sessions.Count;

                    //saving the variable name to restore otherwise variable name gets REPLACED during update
                    var logicalNameAndVariableDictionary = GetLogicalNameAndSessionVarMapForApplyMode(iOSessions);

                    // Resizes the session array to the configuration's count by deleting or
                    // inserting at the front. For example, 5 existing sessions and 3 from the file
                    // delete elements 0 and 1, leaving 3 that are then overwritten in order.
                    if (numIOSessions > ioSessionsFromConfig)
                    {
                        iOSessions.DeleteElements(0, numIOSessions - ioSessionsFromConfig, 0);
                    }
                    else if (numIOSessions < ioSessionsFromConfig)
                    {
                        iOSessions.InsertElements(0, ioSessionsFromConfig - numIOSessions, 0);
                    }

                    var i = 0;
                    foreach (var ioSessionInfo in updatedConfigInfo.Sessions)
                    {
                        // Every element is replaced by a fresh object built from the
                        // configuration. The only thing kept from before is the SessionExpr that
                        // the apply mode fix copies back.
                        var sessionPropertyObject = ioSessionInfo.ToPropertyObject(Engine);
                        FixSessionExpressionInCaseOfApply(sessionPropertyObject, logicalNameAndVariableDictionary);
                        iOSessions.SetPropertyObjectByOffset(i++, 0, sessionPropertyObject);
                    }

                    IOConfigUndoHelper.PushUndoItemOnStack(stepSpecificUndoStack,
                        CreateSessionVariables(iOConfiguration, null, IOConfigUIHelper.GetIOSessionVariableCategory(Engine)));
                    IOConfigUndoHelper.PostUndoStack(_mIsRunningInOI, stepSpecificUndoStack, SelectedSteps, this);
                }
                SelectedSteps.EditManager.EndEdit();
                // Cached step data is cleared after EndEdit so that later reads see the rewritten
                // configurations.
                SelectedSteps.ClearCachedData();
            }
            else
            {
                var errorLoading = IOConfigFrameworkUtil.GetLocalizedErrorMessage(Engine, "UPDATE_POST_EDIT_FAILED");
                IOConfigUIHelper.DisplayErrorMessage(Engine, errorLoading);
            }
        }

        /// <summary>
        /// Only in Apply Configuration mode: a new session whose logical name and channel key
        /// matched an old session gets the old session's variable expression back. Sessions without
        /// a match keep the expression they were built with.
        /// </summary>
        private void FixSessionExpressionInCaseOfApply(PropertyObject sessionPropObj, Dictionary<string, string> logicalNameAndVariableDictionary)
        {
            //after Apply the session variables get replaced, this resets the variables to old value
            if (_mMode == Mode.ApplyConfiguration)
            {
                var key = GetKeyUsingLogicalNameAndChannel(sessionPropObj);
                if (logicalNameAndVariableDictionary.ContainsKey(key))
                {
                    sessionPropObj.SetValString("SessionExpr", 0, logicalNameAndVariableDictionary[key]);
                }
            }
        }

        /// <summary>
        /// Maps each existing session's logical name and channel key to its SessionExpr. If two
        /// sessions share a key, the later session's expression is kept.
        /// </summary>
        private Dictionary<string, string> GetLogicalNameAndSessionVarMapForApplyMode(PropertyObject ioSessionsPropObj)
        {
            if (_mMode == Mode.ApplyConfiguration)
            {
                var logicalNameAndVariableDictionary = new Dictionary<string, string>();
                var numIoSessions = ioSessionsPropObj.GetNumElements();
                for (var ioSessionI = 0; ioSessionI < numIoSessions; ioSessionI++)
                {
                    var sessionPropObj = ioSessionsPropObj.GetPropertyObjectByOffset(ioSessionI, 0);
                    var key = GetKeyUsingLogicalNameAndChannel(sessionPropObj);
                    logicalNameAndVariableDictionary[key] = sessionPropObj.GetValString("SessionExpr", 0);
                }

                return logicalNameAndVariableDictionary;
            }
            return null;
        }

        private string GetKeyUsingLogicalNameAndChannel(PropertyObject sessionPropObj)
        {
            var logicalName = sessionPropObj.GetValString("Attributes.SessionData.SessionInfo.LogicalName", 0);
            var channelName = sessionPropObj.GetValString("Attributes.SessionData.SessionInfo.ChannelList", 0);
            const char delimiter = '_';
            // The logical name's length is put between name and channels to keep pairs apart when
            // names contain the delimiter. For example, name "A_1" with channel "x" gives
            // "A_1_3_x", while name "A" with channel "1_x" gives "A_1_1_x".
            var key = logicalName + delimiter + logicalName.Length + delimiter + channelName;
            return key;
        }

        /// <summary>
        /// Session variables are only created in Create Session mode. In any other mode it returns
        /// null and pushes nothing useful onto the undo stack.
        /// </summary>
        private IUndoItem CreateSessionVariables(PropertyObject ioConfigPropObj, PropertyObject ioConfigPropObjBeforeUpdate, AutoVariableCreator.VariableCategories variableCategory)
        {
            IUndoItem undoItem = null;
            if (_mMode == Mode.CreateSession)
            {
                AutoVariableCreator.CreateSessionVariables(ioConfigPropObj, ioConfigPropObjBeforeUpdate, Sequence.Name, SequenceFile, EditContext, variableCategory, out undoItem);
            }
            return undoItem;
        }

        /// <summary>
        /// The configuration's location in the sequence file is computed in every mode, but
        /// variables are only deleted in Create Session mode. Other modes return a null undo item.
        /// </summary>
        private IUndoItem DeleteUnusedSessionVariables(PropertyObject ioConfigPropObj)
        {
            var ioConfigLocation = ioConfigPropObj.GetLocation(SequenceFile.AsPropertyObject());
            IUndoItem undoItem = null;
            if (_mMode == Mode.CreateSession)
            {
                AutoVariableCreator.DeleteUnusedSessionVariables(EditContext, SequenceFile, Sequence.Name, ioConfigPropObj, ioConfigLocation, out undoItem);
            }
            return undoItem;
        }

        private void mIOConfigContextMenu_Popup(object sender, EventArgs e)
        {
            FillListOfConfigurations();
        }

        /// <summary>
        /// Changing the adapter revalidates the step, because each session's adapter support
        /// depends on it.
        /// </summary>
        private void mAdaptersCombobox_CommittedValue(object sender, EventArgs e)
        {
            RefreshErrorProvider();
        }

        /// <summary>
        /// The temp undo stack is dropped only when disposing with components created. The
        /// components container then disposes the error provider created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                _mTempUndoStack = null;
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the adapter label and combobox sit on the top row, the hidden anchor
        /// label sits at the top right for the error icon, and below them the split container holds
        /// the property panel on the left and the additional info control on the right. It also
        /// wires the combobox commit, the error icon press and the context menu popup handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateSessionStepSettingsPane));
            this.mSplitContainer = new TSSplitContainer();
            this.mIOConfigPropertyPanel = new PropertyPanelControlWithAssociatedDeleteButton();
            this.mAdditionalInfoCtrl = new IOConfigAndSessionInfoCtrl();
            this.mAdapterToUseLabel = new TSLabel();
            this.mAdaptersCombobox = new TSComboBox();
            this.mPanelErrorProvider = new TSErrorProvider(this.components);
            this.mIOConfigContextMenu = new System.Windows.Forms.ContextMenu();
            this.mErrorProviderAnchorLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).BeginInit();
            this.mSplitContainer.Panel1.SuspendLayout();
            this.mSplitContainer.Panel2.SuspendLayout();
            this.mSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mAdaptersCombobox)).BeginInit();
            this.SuspendLayout();
            // 
            // mSplitContainer
            // 
            this.mSplitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSplitContainer.Location = new System.Drawing.Point(0, 26);
            this.mSplitContainer.Name = "mSplitContainer";
            // 
            // mSplitContainer.Panel1
            // 
            this.mSplitContainer.Panel1.Controls.Add(this.mIOConfigPropertyPanel);
            this.mSplitContainer.Panel1MinSize = 70;
            // 
            // mSplitContainer.Panel2
            // 
            this.mSplitContainer.Panel2.Controls.Add(this.mAdditionalInfoCtrl);
            this.mSplitContainer.Panel2MinSize = 50;
            this.mSplitContainer.Size = new System.Drawing.Size(752, 204);
            this.mSplitContainer.SplitterDistance = 466;
            this.mSplitContainer.TabIndex = 0;
            // 
            // mIOConfigPropertyPanel
            // 
            this.mIOConfigPropertyPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mIOConfigPropertyPanel.AutomaticStateHandling = false;
            this.mIOConfigPropertyPanel.BackColor = System.Drawing.SystemColors.Window;
            this.mIOConfigPropertyPanel.DeleteButton = null;
            this.mIOConfigPropertyPanel.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mIOConfigPropertyPanel.Location = new System.Drawing.Point(0, 0);
            this.mIOConfigPropertyPanel.Name = "mIOConfigPropertyPanel";
            this.mIOConfigPropertyPanel.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mIOConfigPropertyPanel.Size = new System.Drawing.Size(465, 204);
            this.mIOConfigPropertyPanel.TabIndex = 1;
            // 
            // mAdditionalInfoCtrl
            // 
            this.mAdditionalInfoCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mAdditionalInfoCtrl.Location = new System.Drawing.Point(0, 0);
            this.mAdditionalInfoCtrl.Name = "mAdditionalInfoCtrl";
            this.mAdditionalInfoCtrl.Size = new System.Drawing.Size(282, 204);
            this.mAdditionalInfoCtrl.TabIndex = 0;
            // 
            // mAdapterToUseLabel
            // 
            this.mAdapterToUseLabel.Location = new System.Drawing.Point(-2, 3);
            this.mAdapterToUseLabel.Name = "mAdapterToUseLabel";
            this.mAdapterToUseLabel.Size = new System.Drawing.Size(120, 13);
            this.mAdapterToUseLabel.TabIndex = 23;
            this.mAdapterToUseLabel.Text = "CREATE_SESSION_IN";
            // 
            // mAdaptersCombobox
            // 
            this.mAdaptersCombobox.Location = new System.Drawing.Point(66, 0);
            this.mAdaptersCombobox.Name = "mAdaptersCombobox";
            this.mAdaptersCombobox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mAdaptersCombobox.OcxState")));
            this.mAdaptersCombobox.Size = new System.Drawing.Size(147, 19);
            this.mAdaptersCombobox.TabIndex = 0;
            this.mAdaptersCombobox.CommittedValue += new System.EventHandler(this.mAdaptersCombobox_CommittedValue);
            // 
            // mPanelErrorProvider
            // 
            this.mPanelErrorProvider.BlinkingRate = 250;
            this.mPanelErrorProvider.ControlName = "mPanelErrorProvider";
            this.mPanelErrorProvider.Press += new System.EventHandler(this.mPanelErrorProvider_Press);
            // 
            // mIOConfigContextMenu
            // 
            this.mIOConfigContextMenu.Popup += new System.EventHandler(this.mIOConfigContextMenu_Popup);
            // 
            // mErrorProviderAnchorLabel
            // 
            this.mErrorProviderAnchorLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mErrorProviderAnchorLabel.Location = new System.Drawing.Point(513, 3);
            this.mErrorProviderAnchorLabel.Name = "mErrorProviderAnchorLabel";
            this.mErrorProviderAnchorLabel.Size = new System.Drawing.Size(214, 16);
            this.mErrorProviderAnchorLabel.TabIndex = 24;
            this.mErrorProviderAnchorLabel.Text = "HiddenLabelUsedAsAnchorForErrorProvider";
            this.mErrorProviderAnchorLabel.Visible = false;
            // 
            // CreateSessionStepSettingsPane
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = false;
            this.Controls.Add(this.mErrorProviderAnchorLabel);
            this.Controls.Add(this.mAdaptersCombobox);
            this.Controls.Add(this.mAdapterToUseLabel);
            this.Controls.Add(this.mSplitContainer);
            this.Name = "CreateSessionStepSettingsPane";
            this.Size = new System.Drawing.Size(752, 230);
            this.mSplitContainer.Panel1.ResumeLayout(false);
            this.mSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).EndInit();
            this.mSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mAdaptersCombobox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Command that replaces the step with its state before or after the edit
        /// </summary>
        private class ExecuteSaveCreateSessionStepCommand : ICommand
        {
            /// <summary>
            /// Snapshots and the path are fixed at construction. The command replaces whatever step
            /// object currently sits at _mStepLookupString inside _mSequenceFile.
            /// </summary>
            private readonly PropertyObject _mSequenceFile;
            private readonly string _mStepLookupString;
            private readonly PropertyObject _mStepBeforeEdit;
            private readonly PropertyObject _mStepAfterEdit;
            /// <summary>
            /// False until the first Do, which finds the edit already applied. Only later calls to
            /// Do, which are redo operations, write the after snapshot.
            /// </summary>
            private bool _mHasExecuted;
            /// <summary>
            /// Pane used to reach the selected steps and the property panel for cache clearing and
            /// refreshing after a swap.
            /// </summary>
            private readonly CreateSessionStepSettingsPane _mParentControl;

            public ExecuteSaveCreateSessionStepCommand(PropertyObject sequenceFile, string stepLookupString, PropertyObject stepBeforeEdit, PropertyObject stepAfterEdit, CreateSessionStepSettingsPane parentControl)
            {
                _mSequenceFile = sequenceFile;
                _mStepLookupString = stepLookupString;
                _mStepBeforeEdit = stepBeforeEdit;
                _mStepAfterEdit = stepAfterEdit;
                _mParentControl = parentControl;
            }

            /// <summary>
            /// Executing this command does not add to the change count.
            /// </summary>
            public bool IncrementsChangeCount => false;

            public bool ChangesStructure => true;

            public bool Do()
            {
                //the first execution happens after the edit is already applied
                if (_mHasExecuted)
                {
                    // Redo writes the after snapshot over the step, clears cached step data and
                    // refreshes the views, so the panel and other views show the restored state.
                    PropertySpecifierBase.ReplacePropertyObject(_mSequenceFile.GetPropertyObject(_mStepLookupString, 0), _mStepAfterEdit);
                    _mParentControl.SelectedSteps.ClearCachedData();
                    _mParentControl.IOConfigPropertyPanel.DelayRefresh();
                    _mParentControl.SelectedSteps.EditManager.RefreshAllViews();
                }
                _mHasExecuted = true;
                return true;
            }

            public void Undo()
            {
                // Undo always puts the before snapshot back, on every call, and then clears the
                // cache and refreshes all views.
                PropertySpecifierBase.ReplacePropertyObject(_mSequenceFile.GetPropertyObject(_mStepLookupString, 0), _mStepBeforeEdit);
                _mParentControl.SelectedSteps.ClearCachedData();
                _mParentControl.SelectedSteps.EditManager.RefreshAllViews();
            }
        }
    }
}
