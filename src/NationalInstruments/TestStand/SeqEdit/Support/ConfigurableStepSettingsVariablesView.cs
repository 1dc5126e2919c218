using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSDotNetUIControls;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    ///  A subclass of VariablesViewNet that defines a set of custom columns and behaviors for
    ///  the ConfigurableControlsStepUserControl.
    /// </summary>
    public class ConfigurableStepSettingsVariablesView : VariablesViewNet
    {
        /// <summary>
        /// The header row is hidden before InitializeComponent runs, and the scroll-bar handler is
        /// hooked only after the context menu type is set, so the resize it triggers sees a fully
        /// set up panel.
        /// </summary>
        public ConfigurableStepSettingsVariablesView()
        {
            // PropertyPanel created in VariablesViewNet
            WndPropertyPanel.HeaderStyle = ColumnHeaderStyle.None;
            InitializeComponent();
            SetContextMenuType(false);
            WndPropertyPanel.VerticalScrollBar.VisibleChanged += OnVerticalScrollBarVisibleChanged;
        }

        /// <summary>
        /// Call this after touring to create the columns for the view.
        /// </summary>
        public void Initialize(VariablesViewColumn[] columns, Engine engine, ConfigurableStepUserControl parent)
        {
            // The base initializer gets no owning window or name-column string; the columns passed
            // in are used as given. ConfigurableUserControl must be assigned before any file event
            // fires, because every handler reads StepSettingsPanel through it.
            Initialize(null, columns, engine, null);
            ConfigurableUserControl = parent;
            // Each call adds one more handler to each event, so calling Initialize twice makes
            // every edit mark the file as modified and refresh twice.
            InitializeFileEventHandlers();
        }
        /// <summary>
        /// Reference to our owning user control.
        /// </summary>
        public ConfigurableStepUserControl ConfigurableUserControl { get; set; }

        /// <summary>
        /// Hooks up the event handlers for file editing cases.
        /// </summary>
        public void InitializeFileEventHandlers()
        {
            FileEdited += new FileEditedEventHandler(ConfigurableStepSettingsVariablesView_FileEdited);
            CanEditFile += new EditingFileEventHandler(ConfigurableStepSettingsVariablesView_CanEditFile);
            EditingFile += new EditingFileEventHandler(ConfigurableStepSettingsVariablesView_EditingFile);
        }

        #region VariablesViewNet overrides

        /// <summary>
        ///  Override this method to provide your own subclass of VariablesViewData.
        /// </summary>
        public override VariablesViewData CreateData(VariablesViewData parentData,
            PropertyObject propertyObject)
        {
            // Every node in this tree gets the custom data type, so the rules for expanding,
            // editing and renaming below apply at every depth.
            return new ConfigurableStepSettingsVariableViewData(parentData, propertyObject, this);
        }

        /// <summary>
        ///  Override and return your own custom columns.
        /// </summary>
        public override VariablesViewColumn[] InitializeAndGetColumns(Engine engine, string nameColumnString)
        {
            // There is only one column, the name column, at index 0.
            // HideArrayofReferenceIfRequired depends on GetColumn(0) being this type.
            int column = 0;

            return new VariablesViewColumn[]
            {
                new ConfigurableStepVariablesViewNameColumn(engine, nameColumnString, 230, true, column++),

            };
        }


        /// <summary>
        ///  Override this to get the behavior you want.
        /// </summary>
        protected override void OnWndPropertyPanelDoubleClick()
        {
        }

        /// <summary>
        ///  Override and return your value to return true or false.
        /// </summary>
        public override bool ShowHiddenProperties()
        {
            return false;
        }

        /// <summary>
        ///  Note that this method only determines whether properties should appear, but tells nothing about how to
        ///  display them, hence the checks for container/array/values below.  This method is called multiple times
        ///  during a refresh, so it's necessary to hide values as soon as possible.
        /// </summary>
        public override bool IsPropertyHidden(PropertyObject propertyObject)
        {
            // A property is hidden if the base hides it, or if it is neither a container nor a
            // reference. Arrays of references that pass those checks are then tested against their
            // settings-panel options.
            bool isPropertyHidden = base.IsPropertyHidden(propertyObject);
            isPropertyHidden = isPropertyHidden ||
            (
                !isPropertyHidden &&
                propertyObject.Type.ValueType != PropertyValueTypes.PropValType_Container &&
                propertyObject.Type.ValueType != PropertyValueTypes.PropValType_Reference
            );

            // The array-of-references test only runs on properties still visible after the type
            // filter. It is the costliest check, and this method is called many times during a
            // refresh.
            isPropertyHidden = isPropertyHidden ||
            (
                !isPropertyHidden &&
                HideArrayofReferenceIfRequired(propertyObject)
            );
            return isPropertyHidden;
        }

        /// <summary>
        /// If "UseExpression" is checked for a given array use the default array properties and
        /// return true so that we can hide it.
        /// </summary>
        private bool HideArrayofReferenceIfRequired(PropertyObject propertyObject)
        {
            bool shouldHideProperty = false;

            // Only arrays of references can be hidden here. Anything else keeps the visibility
            // decided by the caller.
            if (AutoPropsUtilities.IsArrayOfReferences(propertyObject))
            {
                ConfigurableStepVariablesViewNameColumn nameColumn = GetColumn(0) as ConfigurableStepVariablesViewNameColumn;
                PropertyObject owningStep = nameColumn?.FindStep(propertyObject);

                // When no owning step is found the array stays visible, because there are no panel
                // settings to consult.
                if (owningStep != null)
                {
                    PropertyObject propTypeDef;
                    PropertyObject autoProps =  AutoPropsUtilities.GetAutoPropsPanelSettings(propertyObject,
                        owningStep, out propTypeDef);

                    // With no auto-props settings the array is hidden. With settings, it is hidden
                    // only when "UseExpression" is true.
                    if (autoProps != null)
                    {
                        shouldHideProperty =
                            autoProps.GetValBoolean
                                ("UseExpression", 0);
                    }
                    else
                    {
                        shouldHideProperty = true;
                    }
                }
            }
            return shouldHideProperty;
        }
        #endregion

        /// <summary>
        /// We don't support deleting or pasting.
        /// </summary>
        public override bool CanDelete() { return false; }
        /// <summary>
        /// We don't support deleting or pasting.
        /// </summary>
        public override bool CanPaste() { return false; }

        /// <summary>
        /// Convenience wrapper for the file holder of the step currently being modified.
        /// </summary>
        private ITSFileHolder FileHolder
        {
            get
            {
                // Any missing link in the TestStandData, PropertySource, EditManager chain gives
                // null. The handlers below treat null as running outside the designer.
                if (ConfigurableUserControl.StepSettingsPanel.TestStandData != null &&
                    ConfigurableUserControl.StepSettingsPanel.TestStandData.PropertySource != null &&
                    ConfigurableUserControl.StepSettingsPanel.TestStandData.PropertySource.EditManager != null)
                {
                    return ConfigurableUserControl.StepSettingsPanel.TestStandData.PropertySource.EditManager.FileHolder;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Convenience wrapper for the TS application window.
        /// </summary>
        private ITSApplication TSApplication
        {
            get
            {
                if (ConfigurableUserControl.StepSettingsPanel.TestStandData != null)
                {
                    return ConfigurableUserControl.StepSettingsPanel.TestStandData.ParentForm as ITSApplication;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Convenience wrapper for the edit manager of the step currently being modified.
        /// </summary>
        private IEditManager EditManager
        {
            get
            {
                if (ConfigurableUserControl.StepSettingsPanel.TestStandData != null &&
                    ConfigurableUserControl.StepSettingsPanel.TestStandData.PropertySource != null)
                {
                    return ConfigurableUserControl.StepSettingsPanel.TestStandData.PropertySource.EditManager;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// Typically used when the file being modified was an imported file.  This is called in inline editing the
        /// panel to ensure we update the owning sequence file and not the imported step type file.
        /// </summary>
        private void GetFileToModify(PropertyObjectFile fileFromEventArgs, ref ITSFileHolder editedFileHolder)
        {
            // the file may have been changed from under us by the EditingFile or CanEditFile events.
            if (fileFromEventArgs != null && fileFromEventArgs != editedFileHolder.FileObject)
            {
                // get the file holder of the file from the event args
                editedFileHolder = TSApplication.GetFileHolder(fileFromEventArgs.Id);
            }
        }

        /// <summary>
        /// Called after array resizes and expression edits. With a file holder, the file that owns
        /// the step is marked as modified and every view is refreshed. Without one, the edit
        /// manager's modified flag is set and only this panel is refreshed.
        /// </summary>
        void ConfigurableStepSettingsVariablesView_FileEdited(FileEditedEventArgs e)
        {
            // "File is edited" is called any time array properties are resized or expression values are
            // modified. We use the prop panel's ITSFileHolder if running in the TestStand Analyzer and the
            // designer to call MarkAsModified and to refresh the ALL TS windows.  This is necessary specifically
            // for the ConfigurableControlStepUserControl because of the inline editing capability we want to
            // support.
            ITSFileHolder editedFileHolder = this.FileHolder;

            if (editedFileHolder != null)
            {
                GetFileToModify(e.File, ref editedFileHolder);

                // if the file was changed must update the prop panel memory as well
                if (editedFileHolder.FileObject != e.File)
                {
                    e.Data.File = e.File = editedFileHolder.FileObject;
                }

                editedFileHolder.MarkAsModified();
                editedFileHolder.RefreshViews(null, RefreshInfoFlags.ForceRefresh);
            }
            else
            {
                // when running from outside the designer or TestStand analyzer we don't have a file holder,
                // all we do is mark as modified and force refresh the StepSettingsPanel contents.
                ((EditManager as StepSettingsPanelDialogManager.EditManager)).SetFileModifiedIfEdited();
                ConfigurableUserControl.RefreshContents(StepSettingsPanel.RefreshReasons.Force);
            }
        }

        /// <summary>
        /// Editing is denied by default. It is allowed only when a file holder says the file can be
        /// edited, or, with no holder, when the edit manager is not read-only. If both are missing,
        /// the answer stays false.
        /// </summary>
        void ConfigurableStepSettingsVariablesView_CanEditFile(EditingFileEventArgs e)
        {
            // this event gets called before the edit box is shown allowing us to control editability
            // and readonly status.
            e.AllowEdit = false;

            ITSFileHolder editedFileHolder = this.FileHolder;

            if (editedFileHolder != null)
            {
                GetFileToModify(e.File, ref editedFileHolder);

                if (editedFileHolder != null)
                {
                    // in this case the step has been imported and we need to make sure we return the right permission
                    if (editedFileHolder.FileObject != e.File)
                    {
                        e.Data.File = e.File = editedFileHolder.FileObject;
                    }

                    // CanEdit(false) only asks for permission. PrepareToEdit in EditingFile is the
                    // call made when an edit is actually committed.
                    e.AllowEdit = editedFileHolder.CanEdit(false);
                }
            }
            else if (EditManager != null)
            {
                e.AllowEdit = !EditManager.ReadOnly;
            }
        }

        /// <summary>
        /// Same file redirection as in CanEditFile, but it runs when the edit happens, so the
        /// holder is asked to prepare the file for editing rather than just checked.
        /// </summary>
        void ConfigurableStepSettingsVariablesView_EditingFile(EditingFileEventArgs e)
        {
            // this event gets called when inline editing actually occurs. We have some logic here to ensure
            // the correct file gets marked as modified in the case where the configurable step type was imported.
            e.AllowEdit = false;

            ITSFileHolder editedFileHolder = this.FileHolder;

            if (editedFileHolder != null)
            {
                GetFileToModify(e.File, ref editedFileHolder);

                // if the file was changed must update the prop panel memory as well
                if (editedFileHolder.FileObject != e.File)
                {
                    e.Data.File = e.File = editedFileHolder.FileObject;
                }

                e.AllowEdit = editedFileHolder.PrepareToEdit(false);
            }
            else
            {
                if(EditManager != null)
                {
                    e.AllowEdit = !EditManager.ReadOnly;
                }
            }
        }

        #region Keyboard Handling

        // after we set the height of the scrollbar via visible change may or may not need to do this depending on
        // whether or not resizing is done on load or on the first resize event.

        private void OnVerticalScrollBarVisibleChanged(object sender, EventArgs e)
        {
            // The resize is skipped before the handle exists, because the layout is not ready yet.
            // Once created, showing or hiding the scroll bar changes the client width, so the
            // layout is redone.
            if (Created)
            {
                OnResize(e);
            }
        }

        #endregion

        #region IDispose handling
        // required for some windows magic.
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // mWndPropertyPanel
            //
            this.mWndPropertyPanel.Size = new System.Drawing.Size(555, 383);
            // 
            // ConfigurableStepSettingsVariablesView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ConfigurableStepSettingsVariablesView";
            this.Size = new System.Drawing.Size(555, 383);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
