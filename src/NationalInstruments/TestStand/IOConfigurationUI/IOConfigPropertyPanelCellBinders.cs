/*
 * Binds the cells of the I/O configuration property panel to configuration and session accessors.
 * Configuration rows get a checkbox image, a plugin-icon button that opens the configuration
 * editor, and a chevron button that shows a context menu. Session rows get a checkbox image, and
 * session expressions are edited in a box that accepts only NI_IOSession results. A checkbox click
 * toggles the state inside an undoable edit on the selected steps. A configuration toggle then
 * pushes its state down to its sessions, while a session toggle recomputes its parent.
 * IOConfigurationsCollection creates and caches configuration accessors per index, as the sessions
 * collection does.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.IOConfigurationFramework;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.TypeSpecific;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
    /// <summary>
    /// Cell binder for session rows; the text is read-only, and only the checkbox image reacts to
    /// clicks.
    /// </summary>
    internal class LogicalNameCellBinder : VariableImageTextButtonPropertyPanelCellBinder
    {
        private readonly CreateSessionStepSettingsPane _mParent;

        public LogicalNameCellBinder(CreateSessionStepSettingsPane parent, IPropertySpecifier propertySpecifier,
            string commandDescription) : base(propertySpecifier, commandDescription)
        {
            _mParent = parent;
            HighlightNonDefaultValues = false;
            ReadOnly = true;
            PropertyPanelControl = _mParent.IOConfigPropertyPanel;
        }

        public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
        {
            // Element layout is set both here and in CreateInputWindow so the base class builds
            // the cell the same way on either path; the configuration binder uses 1, 1, 2 instead.
            Elements = new TIWElementArgs(1, 1, 0);
            base.MessageItem(ref msg, propertySource);
        }

        public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            Elements = new TIWElementArgs(1, 1, 0);
            return base.CreateInputWindow(createStruct, propertySource);
        }

        /// <summary>
        /// Only the image element gets an image here: the partial, checked or unchecked box icon
        /// matching the session's state.
        /// </summary>
        public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
        {
            if (args.ControlID == ElementId.kDgnImageBase)
            {
                var checkStateValue =
                    IOSessionAccessor.GetPropertySourceAsIOSessionAccessor(propertySource).CheckState;
                args.ImageList = TSImages.ImageList;
                switch (checkStateValue)
                {
                    case CheckState.Indeterminate:
                        args.ImageIndices.Add(
                            TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\box_partial.ico"));
                        break;
                    case CheckState.Checked:
                        args.ImageIndices.Add(
                            TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\box_checked.ico"));
                        break;
                    case CheckState.Unchecked:
                        args.ImageIndices.Add(
                            TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\box_unchecked.ico"));
                        break;
                }
            }
        }

        /// <summary>
        /// Any state other than Checked, including Indeterminate, toggles to Checked. The toggle
        /// and the upward update both run between BeginEdit and EndEdit, so both writes fall inside
        /// one edit. The base handler still runs for every event.
        /// </summary>
        public override void InputWindowEvent(TIWEvent iwEvent, IPropertySource propertySource, Data rowData)
        {
            if (iwEvent.ControlID == ElementId.kDgnImageBase)
            {
                IUndoControl undoData = new PropertyPanelCellUndoControl(_mParent.IOConfigPropertyPanel,
                    _mParent.IOConfigPropertyPanel.FirstSelectedItem, 0,
                    _mParent.Translator.Translate("CHANGE_SELECTED_CONFIG", "CREATE_SESSION_STEPTYPE"));
                _mParent.SelectedSteps.EditManager.BeginEdit(undoData);
                var propertySourceAsIOSessionAccessor =
                    IOSessionAccessor.GetPropertySourceAsIOSessionAccessor(propertySource);
                propertySourceAsIOSessionAccessor.CheckState =
                    propertySourceAsIOSessionAccessor.CheckState == CheckState.Checked
                        ? CheckState.Unchecked
                        : CheckState.Checked;
                PropagateCheckStateUpwards(propertySource);
                _mParent.IOConfigPropertyPanel.DelayRefresh();
                _mParent.SelectedSteps.EditManager.EndEdit();
                _mParent.RefreshErrorProvider();
            }

            base.InputWindowEvent(iwEvent, propertySource, rowData);
        }

        /// <summary>
        /// The direct cast throws when the source is not an IOSessionAccessor; the parent then
        /// derives its state from all its sessions.
        /// </summary>
        private void PropagateCheckStateUpwards(IPropertySource propertySource)
        {
            var sessionAccessor = ((IOSessionAccessor) propertySource);
            sessionAccessor.IOConfigurationAccessor.UpdateCheckState();
        }
    }

    /// <summary>
    /// Cell binder for configuration rows: a checkbox image, a plugin-icon button and a chevron
    /// button that opens the configuration menu.
    /// </summary>
    internal class IOConfigurationNameCellBinder : VariableImageTextButtonPropertyPanelCellBinder
    {
        private readonly CreateSessionStepSettingsPane _mParent;

        public IOConfigurationNameCellBinder(CreateSessionStepSettingsPane parent, IPropertySpecifier propertySpecifier,
            string commandDescription) : base(propertySpecifier, commandDescription)
        {
            _mParent = parent;
            HighlightNonDefaultValues = false;
            PropertyPanelControl = _mParent.IOConfigPropertyPanel;
        }

        public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
        {
            Elements = new TIWElementArgs(1, 1, 2);
            base.MessageItem(ref msg, propertySource);
        }

        public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
        {
            Elements = new TIWElementArgs(1, 1, 2);
            return base.CreateInputWindow(createStruct, propertySource);
        }

        public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
        {
            if (args.ControlID == ElementId.kDgnImageBase)
            {
                var checkStateValue =
                    IOConfigurationAccessor.GetPropertySourceAsIOConfigAccessor(propertySource).CheckState;
                args.ImageList = TSImages.ImageList;
                switch (checkStateValue)
                {
                    case CheckState.Indeterminate:
                        args.ImageIndices.Add(
                            TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\box_partial.ico"));
                        break;
                    case CheckState.Checked:
                        args.ImageIndices.Add(
                            TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\box_checked.ico"));
                        break;
                    case CheckState.Unchecked:
                        args.ImageIndices.Add(
                            TSImages.ImageList.Images.IndexOfKey("PropertyLoader\\box_unchecked.ico"));
                        break;
                }
            }
            else if (args.ControlID == ElementId.kDgnButtonBase)
            {
                var pluginId = propertySource
                    .GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("PluginId")).Value
                    ?.ToString();
                var iconPath = IOConfigFrameworkHelper.GetIconPath(Panel.Engine, pluginId);
                args.ImageList = TSImages.ImageList;
                args.ImageIndices.Add(IOConfigUIHelper.GetIconIndex(_mParent.Engine, iconPath, out var iconError));
            }
            else if (args.ControlID == ElementId.kDgnButton1)
            {
                args.ImageList = TSImages.ImageList;
                args.ImageIndices.Add(
                    TSImages.ImageList.Images.IndexOfKey("NI_SequenceEditor\\StepSettings\\RightChevron.ico"));
            }
        }

        /// <summary>
        /// Same toggle rule as session rows, but the new state is copied to every session instead
        /// of being recomputed from them.
        /// </summary>
        public override void InputWindowEvent(TIWEvent iwEvent, IPropertySource propertySource, Data rowData)
        {
            if (iwEvent.ControlID == ElementId.kDgnImageBase)
            {
                IUndoControl undoData = new PropertyPanelCellUndoControl(_mParent.IOConfigPropertyPanel,
                    _mParent.IOConfigPropertyPanel.FirstSelectedItem, 0,
                    _mParent.Translator.Translate("CHANGE_SELECTED_CONFIG", "CREATE_SESSION_STEPTYPE"));
                _mParent.SelectedSteps.EditManager.BeginEdit(undoData);
                var configAccessor = IOConfigurationAccessor.GetPropertySourceAsIOConfigAccessor(propertySource);
                configAccessor.CheckState = configAccessor.CheckState == CheckState.Checked
                    ? CheckState.Unchecked
                    : CheckState.Checked;
                configAccessor.PropagateCheckStateDownwards();
                _mParent.IOConfigPropertyPanel.DelayRefresh();
                _mParent.SelectedSteps.EditManager.EndEdit();
                _mParent.RefreshErrorProvider();
            }

            base.InputWindowEvent(iwEvent, propertySource, rowData);
        }

        /// <summary>
        /// The plugin-icon button appends any icon lookup error in parentheses on its own line, for
        /// example "Open front panel" followed by "(icon not found)".
        /// </summary>
        protected override string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
        {
            string toolTip;
            switch (buttonId)
            {
                case ElementId.kDgnButtonBase:
                    toolTip = _mParent.Translator.Translate("OPEN_FRONT_PANEL", "CREATE_SESSION_STEPTYPE");
                    var pluginId = propertySource
                        .GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("PluginId")).Value
                        ?.ToString();
                    var iconPath = IOConfigFrameworkHelper.GetIconPath(Panel.Engine, pluginId);
                    IOConfigUIHelper.GetIconIndex(_mParent.Engine, iconPath, out var iconError);
                    if (!string.IsNullOrEmpty(iconError))
                    {
                        toolTip += Environment.NewLine + "(" + iconError + ")";
                    }

                    break;
                case ElementId.kDgnButton1:
                    toolTip = _mParent.Translator.Translate("SELECT_IO_CONFIGURATION_TOOLTIP",
                        "CREATE_SESSION_STEPTYPE");
                    break;
                default:
                    toolTip = base.GetButtonToolTip(buttonId, propertySource);
                    break;
            }

            return toolTip;
        }

        /// <summary>
        /// The editor button is enabled only when HasCommonValue is true and serialized data is
        /// present; other elements use the base rule.
        /// </summary>
        public override bool GetEnabled(IPropertySource propertySource, ElementId controlId)
        {
            var sourceAsIoConfigurationAccessor =
                IOConfigurationAccessor.GetPropertySourceAsIOConfigAccessor(propertySource);
            if (controlId == ElementId.kDgnButtonBase)
            {
                return sourceAsIoConfigurationAccessor.HasCommonValue &&
                       sourceAsIoConfigurationAccessor.IsValidConfigurationSelected;
            }

            return base.GetEnabled(propertySource, controlId);
        }

        /// <summary>
        /// The editor button shows a wait cursor while it runs. It returns early when no
        /// configuration is selected, which also skips the refresh. The edit opens with the stored
        /// serialized bytes and a file name derived from display name and extension. Only a true
        /// result passes the new configuration to the pane, keyed by the row's lookup string. Any
        /// exception is reported with a localized message. The chevron button shows the context
        /// menu at the click position.
        /// </summary>
        protected override void OnButtonClick(PropertyPanelCellButton button, InputWindow inputWindow,
            IPropertySource propertySource, Data rowData, Point mousePosition)
        {
            if (button.ButtonId == ElementId.kDgnButtonBase)
            {
                try
                {
                    using (new AutoWaitCursor())
                    {
                        var configAccessor =
                            IOConfigurationAccessor.GetPropertySourceAsIOConfigAccessor(propertySource);
                        if (!configAccessor.IsValidConfigurationSelected)
                        {
                            return;
                        }

                        var extension = configAccessor.Extension;
                        var fileName =
                            IOConfigFrameworkUtil.GetFileNameFromDisplayName(configAccessor.DisplayName, extension);
                        var pluginId = configAccessor.PluginId;
                        var previousSettings = configAccessor.SerializedData;
                        if (IOConfigFrameworkHelper.EditIOConfiguration(_mParent.Engine,
                                pluginId, previousSettings, fileName,
                                _mParent.Engine.AppMainHwnd, out var ioConfiguration))
                        {
                            _mParent.UpdateConfigAccessorPostEdit(configAccessor.LookupString, ioConfiguration);
                        }

                        // The panel and error provider refresh whether or not the edit produced a
                        // new configuration.
                        _mParent.IOConfigPropertyPanel.DelayRefresh();
                        _mParent.RefreshErrorProvider();
                    }
                }
                catch (Exception ex)
                {
                    IOConfigUIHelper.DisplayErrorMessage(_mParent.Engine,
                        IOConfigFrameworkUtil.GetLocalizedErrorMessage(_mParent.Engine, "FILED_TO_EDIT_SFP",
                            ex.Message));
                }
            }
            else if (button.ButtonId == ElementId.kDgnButton1)
            {
                _mParent.IOConfigurationContextMenu.Show(_mParent.IOConfigPropertyPanel, mousePosition);
            }
        }

        /// <summary>
        /// An empty first-item text in column 0 is replaced with the pane's dummy row text.
        /// </summary>
        public override string GetStringValue(TIWValueArgs args, IPropertySource propertySource)
        {
            var text = base.GetStringValue(args, propertySource);
            if (string.IsNullOrEmpty(text) && args.ControlID == ElementId.kDgnItem0 && args.ColumnID == 0)
            {
                text = _mParent.GetDummyRowText();
            }

            return text;
        }
    }

    /// <summary>
    /// Specifier for a session's "SessionExpr" property; after the base write, the pane is told the
    /// new expression text.
    /// </summary>
    internal class SessionValueExprPropertySpecifier : IOSessionPropertySpecifier
    {
        private readonly CreateSessionStepSettingsPane _mParentPanel;

        public SessionValueExprPropertySpecifier(CreateSessionStepSettingsPane panel) : base("SessionExpr")
        {
            _mParentPanel = panel;
        }

        public override void SetValue(object sweepParameter, object newValue)
        {
            base.SetValue(sweepParameter, newValue);
            _mParentPanel.SetSessionInfoForNonAutoCreatedSession((string) newValue);
        }
    }

    /// <summary>
    /// Expression cell for session values: the result must be of the named type NI_IOSession, empty
    /// text is rejected, and both syntax and type errors are reported.
    /// </summary>
    internal class IOSessionExprCellBinder : ExprTextBoxPropertyPanelCellBinder
    {
        private readonly CreateSessionStepSettingsPane _mParentPanel;

        public IOSessionExprCellBinder(CreateSessionStepSettingsPane parent, IPropertySpecifier propertySpecifier,
            string commandDescription) : base(propertySpecifier, commandDescription)
        {
            var validEvaluationTypes = parent.Engine.NewEvaluationTypes(32);
            validEvaluationTypes.NamedTypes = new[] {"NI_IOSession"};
            ExprTextBoxProperties.EvaluationArgs.ValidEvaluationTypes = validEvaluationTypes;
            ExprTextBoxProperties.EvaluationArgs.AllowEmpty = false;
            ExprTextBoxProperties.EvaluationArgs.ErrorCheck = ErrorCheck.eSyntaxAndTypeErrorCheck;
            // Dropping data into the cell refreshes the pane's error provider.
            DroppedData += IOSessionExprCellBinder_DroppedData;
            PropertyPanelControl = parent.IOConfigPropertyPanel;
            HighlightNonDefaultValues = false;
            _mParentPanel = parent;
        }

        private void IOSessionExprCellBinder_DroppedData(object sender, EventArgs e)
        {
            _mParentPanel.RefreshErrorProvider();
        }


        /// <summary>
        /// Editable only while the session is Checked and the base binder also allows it.
        /// </summary>
        public override bool GetEnabled(IPropertySource propertySource)
        {
            return IOSessionAccessor.GetPropertySourceAsIOSessionAccessor(propertySource).CheckState ==
                   CheckState.Checked && base.GetEnabled(propertySource);
        }
    }

    /// <summary>
    /// Configuration array under the root collection; accessors for an index are created on first
    /// request and cached in ObjectAccessorTable.
    /// </summary>
    internal class IOConfigurationsCollection : PropertyObjectArrayAccessor
    {
        public IOConfigurationsCollection(PropertyObjectCollectionBase rootCollection, string lookupString) : base(
            rootCollection, lookupString, new GenericElementComparer())
        {
        }

        public override IPropertyObjectAccessor this[int index]
        {
            get
            {
                if (ObjectAccessorTable[index] == null)
                {
                    ObjectAccessorTable[index] = CreateIOConfigurationAccessor(index);
                }

                return ObjectAccessorTable[index] as IOConfigurationAccessor;
            }
        }

        private PropertyObjectAccessor CreateIOConfigurationAccessor(int childIndex)
        {
            // Passes the root collection so each configuration and its sessions resolve against
            // the same steps; the path is the array path plus the index, for example "...[0]".
            return new IOConfigurationAccessor(RootCollection, ArrayLookupString + "[" + childIndex + "]",
                GetPropertySource(childIndex));
        }
    }
}
