using Infragistics.Win.UltraWinToolbars;
using DragonNet.HeaderManager;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.PropertyLoaderUI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Step settings control that configures the sources of a property loader step.
    /// </summary>
    public class NI_PropertyLoaderConfigurationControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Source name before editing
        /// </summary>
        private string mSourceNameBeforeEdit = "";

        // Private data members
        private NationalInstruments.TestStand.SeqEdit.Support.StepSettingsPanel mStepSettingsPanel;
        private NationalInstruments.TestStand.SeqEdit.Support.PropertyArrayPropertyPanelManager mPropertyPanelManager;
        private static object mAllPlugins = null;

        private AddPropertyLoaderMethodInvoker mAddPropertyLoaderMethodSpecifier;
        private NationalInstruments.TestStand.SeqEdit.Support.IModifyingMethodSpecifier mRemovePropertyLoaderMethodSpecifier;
        private NationalInstruments.TestStand.SeqEdit.Support.IModifyingMethodSpecifier mMoveUpPropertyLoaderMethodSpecifier;

        private NationalInstruments.TestStand.SeqEdit.Support.CheckBoxPropertyPanelCellBinder mEnablePropertyLoaderCellBinder;
        private PluginTypeCellBinder mPluginCellBinder;
        private LocationExpressionCellBinder mLocationCellBinder;

        /// <summary>
        /// Lookup string for the property loader array
        /// </summary>
        public const string PropertyLoaderArrayLookUpString = "PropertyLoaderSources";
        /// <summary>
        /// Name of enabled status property of property loader data in lookup string
        /// </summary>
        public const string EnableStatus = "Enabled";
        /// <summary>
        /// Name of pluginId property of property loader lookup string
        /// </summary>
        public const string PluginId = "PluginId";
        /// <summary>
        /// Name of plugin type property of property loader lookup string
        /// </summary>
        public const string PluginType = "PluginType";
        /// <summary>
        /// Name of PluginName property of property loader lookup string
        /// </summary>
        public const string PluginName = "PluginName";
        /// <summary>
        /// Name of Format property of property loader lookup string
        /// </summary>
        public const string Format = "Format";
        /// <summary>
        /// Name of source path property of property loader options lookup string
        /// </summary>
        public const string SourcePathString = "Options.CommonOptions.Source.Location";
        /// <summary>
        /// Name of alias path property of property loader options lookup string
        /// </summary>
        public const string AliasPathString = "Options.CommonOptions.Source.AliasLocation";
        /// <summary>
        /// Name of lookup using alias property of property loader options lookup string
        /// </summary>
        public const string UseAliasLookup = "Options.CommonOptions.Source.UseAlias";
        /// <summary>
        /// Name of sequence file path property of property loader options lookup string
        /// </summary>
        public const string SequenceFilePathString = "Options.CommonOptions.SequenceFile.SequenceFilePath";
        /// <summary>
        /// Name of plugin-specific options property of property loader lookup string
        /// </summary>
        public const string PluginSpecificOptions = "PluginSpecific";
        /// <summary>
        /// Name of options property of property loader lookup string
        /// </summary>
        public const string Options = "Options";
        /// <summary>
        /// Name of common options property of property loader lookup string
        /// </summary>
        public const string CommonOptions = "Options.CommonOptions";
        /// <summary>
        /// Name of importalldatafromsource property of property loader lookup string
        /// </summary>
        public const string ImportAllDataFromSource = "Options.CommonOptions.ImportAllDataInSource";
        public const string LogDataInResult = "LogDataInResult";
        /// <summary>
        /// Name of usecurrentfile property of property loader lookup string
        /// </summary>
        public const string UseCurrentFile = "Options.CommonOptions.SequenceFile.UseCurrentFile";
        /// <summary>
        /// Name of "UseExpressionForGroupNameAndId" property of property loader lookup string
        /// </summary>
        internal const string UseExpressionForGroupNameAndIdLookup = "UseExpressionForGroupNameAndId";
        /// <summary>
        /// Name of "GroupIdExpression" property of property loader lookup string
        /// </summary>
        internal const string GroupIdExpressionLookup = "GroupIdExpression";
        /// <summary>
        /// Name of "GroupNameExpression" property of property loader lookup string
        /// </summary>
        internal const string GroupNameExpressionLookup = "GroupNameExpression";
        /// <summary>
        /// Name of "IncludeAllPropertiesInGroup" property of property loader lookup string
        /// </summary>
        internal const string IncludeAllPropertiesInGroupLookup = "IncludeAllPropertiesInGroup";
        /// <summary>
        /// String localized property name for the name of expressions group
        /// </summary>
        public const string ExpressionsGroupName = "Expressions";

        private NationalInstruments.TestStand.SeqEdit.Support.TSSplitContainer tsSplitContainer1;
        private NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton mMoveDownPropertyLoaderButton;
        private NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton mMoveUpPropertyLoaderButton;
        private NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton mRemovePropertyLoaderButton;
        private NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton mAddPropertyLoaderButton;
        private NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlWithAssociatedDeleteButton mPropertyPanelControl;
        private NI_PropertyLoaderCommonOptionsControl mPropertyLoaderUserControl;
        private NationalInstruments.TestStand.SeqEdit.Support.TSComboBox mLogDataComboBox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mLogDataLabel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mPreviewAllLabel;
        private NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton mPreviewAllButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSLabel mPreviewAllHelpLabel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider mSourceErrorProvider;
        #region Constants defining number of columns
        /// <summary>
        /// Identifiers of the columns in the property panel control
        /// </summary>
        public enum ColumnIds
        {
            /// <summary>
            /// Column representing the checkbox to enable/disable the property loader
            /// </summary>
            SourceEnabled = 0,
            /// <summary>
            /// Column representing the property loader source name : like "file1", "file2", etc.
            /// </summary>
            SourceName = 1,
            /// <summary>
            /// Column representing the plugin type like file, database, connections tool, custom
            /// </summary>
            PluginType = 2,
            /// <summary>
            /// Column used to show the icon for a particular plugin type
            /// </summary>
            SourceIcon = 3,
            /// <summary>
            /// Column either containing the path or the connection string
            /// </summary>
            SourcePath = 4,
            /// <summary>
            /// View source data that opens viewer with the path location specified
            /// </summary>
            ViewSourceData = 5
        }
        #endregion
        #region Constants for columns width
        /// <summary>
        /// Width of the source name column
        /// </summary>
        private const int cSourceName = 100;
        /// <summary>
        /// Width of the plugin type column
        /// </summary>
        private const int cPluginType = 150;
        /// <summary>
        /// Width of the source path column
        /// </summary>
        private const int cSourcePath = 315;
        /// <summary>
        /// Width of the preview column
        /// </summary>
        private const int cViewSourceData = 28;
        #endregion
        #region Constants for columns IDs
        /// <summary>
        /// Plugin Type value of "File"
        /// </summary>
        internal const int PluginTypeFile = 0;
        /// <summary>
        /// Plugin type value of "Database"
        /// </summary>
        internal const int PluginTypeDatabase = 1;
        /// <summary>
        /// Plugin Type value of "Custom"
        /// </summary>
        internal const int PluginTypeCustom = 2;
        #endregion  
        #region Constant Data Members for the database view module
        /// <summary>
        /// Argument for the database viewer connection string
        /// </summary>
        private const string ConnectionStringArgument = "-connectionstring";
        /// <summary>
        /// Argument for the database viewer connection name
        /// </summary>
        private const string ConnectionNameArgument = "-connectionname";
        /// <summary>
        /// Argument to use existing database editors
        /// </summary>
        private const string UseExistingArgument = "-useexisting";
        /// <summary>
        ///Database View Module's executable's name
        /// </summary>
        private const string DatabaseViewModuleName = "DatabaseView.exe";
        /// <summary>
        /// Relative path to DatabaseView.exe
        /// </summary>
        internal const string PATH = @"Components\Tools\DatabaseView\";
        internal const string DEV_64BIT_PATH = @"Components_x64\Tools\DatabaseView\";
        private const string BEACON_FILE_NAME = @"DEV BUILD BEACON (Do not delete or install).txt";
        private const string BIN_PATH = @"Bin\";
        #endregion
        private const string ENV_ARG_PREFIX = "/env";
        private IContainer components;

        /// <summary>
        /// Constructor for the NI_PropertyLoaderConfigurationControl
        /// </summary>
        public NI_PropertyLoaderConfigurationControl()
        {
            InitializeComponent();
            // Adjust the control locations to account for screen DPI.
            mLogDataComboBox.Location = new System.Drawing.Point(mLogDataComboBox.Location.X, mLogDataLabel.Location.Y);
            if (!this.InDesignMode())
            {
                mPreviewAllButton.Image = TSImages.ImageList.Images["NI_Differ.ico"];
            }
            mPreviewAllButton.FlatAppearance.BorderSize = 1;
        }

        /// <summary>
        /// Returns reference to the PropertyPanelControl of the UI
        /// </summary>
        public NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl GetPropertyPanelControl
        {
            get
            {
                return mPropertyPanelControl;
            }
        }

        /// <summary>
        /// Returns reference to the UI's Translator
        /// </summary>
        public NationalInstruments.TestStand.SeqEdit.Support.ITranslator Translator
        {
            get
            {
                return mStepSettingsPanel.Translator;
            }
        }

        /// <summary>
        /// Returns the steps currently selected in the step settings panel
        /// </summary>
        public NationalInstruments.TestStand.SeqEdit.Support.StepCollection SelectedSteps
        {
            get
            {
                return mStepSettingsPanel.SelectedSteps;
            }
        }

        /// <summary>
        /// Returns the engine instance that needs to be passed to Common Options control when
        /// property loader advance options form is loaded
        /// </summary>
        public Engine Engine
        {
            get
            {
                return mStepSettingsPanel.Engine;
            }
        }

        /// <summary>
        /// Returns the reference to the step settings panel.
        /// </summary>
        public NationalInstruments.TestStand.SeqEdit.Support.StepSettingsPanel StepSettingsPanel
        {
            get
            {
                return mStepSettingsPanel;
            }
        }

        /// <summary>
        /// Initializes the UI with reference to the step settings panel, add/remove/move up buttons of the UI,
        /// source name column, plugin type column, path column, property panel control, enabled checkbox, source name text box cell binders,
        /// expression cell binders and plugin type cell binders
        /// </summary>
        /// <param name="stepSettingsPanel">Reference to the step settings panel</param>
        public void Initialize(NationalInstruments.TestStand.SeqEdit.Support.StepSettingsPanel stepSettingsPanel)
        {
            // Clear the error provider from any previous usage 
            mSourceErrorProvider.Clear();

            mStepSettingsPanel = stepSettingsPanel;
            // This method must be called before accessing common data operations class. It loads assemblies
            // that are needed to deserialize the property loader options
            // Load all plugin and deserializing assemblies independent of Plugin UI
            PropertyLoaderReflection.LoadAssemblies(Engine.GetTestStandPath(TestStandPaths.TestStandPath_Bin) + "\\PropertyLoader.dll", mStepSettingsPanel.Engine);

            // initialize log data combo box and preview all sources button which have similar behavior in this UI
            InitializeLogDataAndPreviewControls();

            // initialize the add and remove buttons for multiple property loader sources at runtime
            InitializeAddMoveRemoveButtons();

            // The manager reads rows from the step array named by the lookup string below, so it
            // must exist before any column is bound to it.
            mPropertyPanelManager = new NationalInstruments.TestStand.SeqEdit.Support.PropertyArrayPropertyPanelManager(mPropertyPanelControl);
            mPropertyPanelManager.RootData = new NationalInstruments.TestStand.SeqEdit.Support.PropertyArrayRootData(mPropertyPanelManager);
            mPropertyPanelManager.ArrayLookupString = PropertyLoaderArrayLookUpString;
            mStepSettingsPanel.RegisterControlForGotoLocation(mPropertyPanelManager);

            // Create the first column to display the checkbox denoting the status of each property loader. This checkbox
            // on checking or unchecking is the means to enable or disable the property loader. Since, this column has
            // no heading, hide it
            DragonNet.HeaderManager.Column firstColumn = new DragonNet.HeaderManager.Column(Translator.Translate("ENABLED", "PROPERTY_LOADER_STEP_TYPE"), 25, 0, true, 0);
            firstColumn.HiddenInHeader = true;
            mPropertyPanelControl.Columns.Add(firstColumn);

            // Create the remaining columns in the panel control
            mPropertyPanelControl.Columns.Add(Translator.Translate("SOURCE_NAME", "PROPERTY_LOADER_STEP_TYPE"), cSourceName, true, (int)ColumnIds.SourceName);
            mPropertyPanelControl.Columns.Add(Translator.Translate("PLUGIN_TYPE", "PROPERTY_LOADER_STEP_TYPE"), cPluginType, true, (int)ColumnIds.PluginType);
            mPropertyPanelControl.Columns.Add(Translator.Translate("SOURCE_PATH", "PROPERTY_LOADER_STEP_TYPE"), cSourcePath, true, (int)ColumnIds.SourcePath);
            mPropertyPanelControl.Columns.Add(Translator.Translate("VIEW_SOURCE", "PROPERTY_LOADER_STEP_TYPE"), cViewSourceData, true, (int)ColumnIds.ViewSourceData);
            // Clicking a row selects it through the name column, so the enable checkbox and combo
            // box cells can be used without changing selection first.
            mPropertyPanelControl.SelectionColumnID = (int)ColumnIds.SourceName;

            // Create the enable checkbox and bind it to the "Enable" property
            mEnablePropertyLoaderCellBinder = new NationalInstruments.TestStand.SeqEdit.Support.CheckBoxPropertyPanelCellBinder(PropertyObjectCollectionBase.GetPropertySpecifier(EnableStatus), Translator.Translate("CHANGE_ENABLE", "PROPERTY_LOADER_STEP_TYPE"));
            mEnablePropertyLoaderCellBinder.ControlCreated += new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelCellBinder.ControlCreatedEventHandler(EnableStatus_ControlCreated);

            NationalInstruments.TestStand.SeqEdit.Support.IPropertySpecifier nameSpecifier = PropertyObjectCollectionBase.GetPropertySpecifier("", PropertyObjectElements.Name);
            // Create the source name text box and bind it to the Name of the "Enable" property
            NationalInstruments.TestStand.SeqEdit.Support.TextBoxPropertyPanelCellBinder nameCellBinder = new NameCellBinder(this, nameSpecifier, Translator.Translate("CHANGE_SOURCE_NAME", "PROPERTY_LOADER_STEP_TYPE"));
            nameCellBinder.TextBoxProperties.IsLabel = false;
            nameCellBinder.HighlightNonDefaultValues = false;
            nameCellBinder.TextBoxProperties.EditorArgs.bSecondClickEdit = true;
            nameCellBinder.ControlCreated += new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelCellBinder.ControlCreatedEventHandler(nameCellBinder_ControlCreated);

            // Create the plugin type combo box and bind it to the "Plugin Id" property
            mPluginCellBinder = new PluginTypeCellBinder(PropertyObjectCollectionBase.GetPropertySpecifier(PluginId), Translator.Translate("CHANGE_SOURCE_TYPE", "PROPERTY_LOADER_STEP_TYPE"), this);
            mPluginCellBinder.Enabled = true;
            // The combo box cell shows the item name, centred, rather than its value.
            mPluginCellBinder.Elements = new DragonNet.TIWElementArgs((short)DragonNet.HorizAlignEnum.Align_Middle, (short)DragonNet.VertAlignEnum.Align_Middle, (short)DragonNet.TIWOutputEnum.Output_Name);
            mPluginCellBinder.PropertyPanelControl = mPropertyPanelControl;
            mPluginCellBinder.HighlightNonDefaultValues = false;

            // Fill the plugin details in the combo box of the plugin type
            FillPluginDetails(Engine.NewEditContext(null, null, out _));
            mPluginCellBinder.ControlCreated += new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelCellBinder.ControlCreatedEventHandler(PluginCellBinder_ControlCreated);

            // Create the expression text box and bind it to the string containing source path/connection path
            mLocationCellBinder = new LocationExpressionCellBinder(PropertyObjectCollectionBase.GetPropertySpecifier(SourcePathString), Translator.Translate("CHANGE_SOURCE_LOCATION", "PROPERTY_LOADER_STEP_TYPE"), this);
            // Sets the evaluation rules used to flag the location expression while it is edited.
            mLocationCellBinder.GetEvaluationArgs += new NationalInstruments.TestStand.SeqEdit.Support.ExprTextBoxPropertyPanelCellBinder.GetEvaluationArgsEventHandler(LocationCellBinder_GetEvaluationArgs);
            mLocationCellBinder.PropertyPanelControl = mPropertyPanelControl;
            mLocationCellBinder.HighlightNonDefaultValues = false;
            mLocationCellBinder.ControlCreated += new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelCellBinder.ControlCreatedEventHandler(LocationCellBinder_ControlCreated);
            mLocationCellBinder.DroppedData += new EventHandler(LocationCellBinder_DroppedData);

            // Create Preview Source column with Hyperlink in the column
            ViewDataSourceCellBinder viewSourceDataCellBinder = new ViewDataSourceCellBinder(this);
            viewSourceDataCellBinder.Elements = new DragonNet.TIWElementArgs((short)DragonNet.HorizAlignEnum.Align_Middle,
                                                                             (short)DragonNet.VertAlignEnum.Align_Middle,
                                                                             (short)DragonNet.TIWOutputEnum.Output_Picture);

            // Add the column in the property panel control mapping it with respective columns in the UI
            mPropertyPanelManager.AddColumn(ColumnIds.SourceEnabled, mEnablePropertyLoaderCellBinder);
            mPropertyPanelManager.AddColumn(ColumnIds.SourceName, nameCellBinder);
            mPropertyPanelManager.AddColumn(ColumnIds.SourcePath, mLocationCellBinder);
            mPropertyPanelManager.AddColumn(ColumnIds.PluginType, mPluginCellBinder);
            mPropertyPanelManager.AddColumn(ColumnIds.ViewSourceData, viewSourceDataCellBinder);

            // Initialize the common options user control children and the property panel control
            mPropertyLoaderUserControl.Initialize(this, new PropertyLoaderPropertySource(mStepSettingsPanel, mPropertyPanelControl), mPropertyPanelManager);

            // subscribe to the events of the property panel control
            mPropertyPanelControl.SelectedRowChanged += new DragonNet.SelectionChangeEventHandler(PropertyLoaderPropertyPanelControl_SelectedRowChanged);
            mPropertyPanelControl.SelectedRowChanging += new DragonNet.SelectionChangeEventHandler(PropertyLoaderPropertyPanelControl_SelectedRowChanging);
            mPropertyPanelControl.Resize += new System.EventHandler(mPropertyPanelControl_Resize);

            // Linking the delete button lets the panel trigger removal from the keyboard through
            // the same button and its undo description.
            mPropertyPanelControl.DeleteButton = mRemovePropertyLoaderButton;

            // Now add the commands for Add,Delete,Move Up and Down
            mAddPropertyLoaderButton.CommandDescription = Translator.Translate("CHANGE_ADD_SOURCE", "PROPERTY_LOADER_STEP_TYPE");
            mRemovePropertyLoaderButton.CommandDescription = Translator.Translate("CHANGE_REMOVE_SOURCE", "PROPERTY_LOADER_STEP_TYPE");
            mMoveUpPropertyLoaderButton.CommandDescription = Translator.Translate("CHANGE_MOVE_UP_SOURCE", "PROPERTY_LOADER_STEP_TYPE");
            mMoveDownPropertyLoaderButton.CommandDescription = Translator.Translate("CHANGE_MOVE_DOWN_SOURCE", "PROPERTY_LOADER_STEP_TYPE");
            mPreviewAllButton.ToolTipText = MiscUtil.RString(Engine, "IMPORT_EXPORT_TOOL", "IMPORT_PREVIEW_SOURCE_TOOL_TIP");

            // Resize all the column widths
            ResizeColumns();
        }

        /// <summary>
        /// Binds focus lost and focus gotten events for the textbox
        /// </summary>
        /// <param name="sender">Reference to the CellBinder</param>
        /// <param name="e">Argument containing the control object</param>
        private void nameCellBinder_ControlCreated(object sender, NationalInstruments.TestStand.SeqEdit.Support.ControlCreatedEventArgs e)
        {
            // The cell binder creates the text box lazily, so the focus handlers can only be
            // attached once it exists.
            NationalInstruments.TestStand.SeqEdit.Support.TSTextBox mSourceName = (NationalInstruments.TestStand.SeqEdit.Support.TSTextBox)e.Control;
            mSourceName.LostFocus += new EventHandler(Textbox_LostFocus);
            mSourceName.GotFocus += new EventHandler(Textbox_GotFocus);
        }

        /// <summary>
        /// Stores the source name when the textbox gets focus
        /// </summary>
        /// <param name="sender">Reference to textbox</param>
        /// <param name="e">Event argument</param>
        private void Textbox_GotFocus(object sender, EventArgs e)
        {
            NationalInstruments.TestStand.SeqEdit.Support.TSTextBox mSourceNameTextBox = (NationalInstruments.TestStand.SeqEdit.Support.TSTextBox)sender;
            // Remembers the name so it can be put back if the user leaves the cell empty.
            mSourceNameBeforeEdit = mSourceNameTextBox.Text;
        }

        /// <summary>
        /// Event raised when focus is lost from source name text box
        /// </summary>
        /// <param name="sender">Reference to the textbox</param>
        /// <param name="e">Event Arguements</param>
        private void Textbox_LostFocus(object sender, EventArgs e)
        {
            // On text box lostfocus show a messagebox
            if (string.IsNullOrEmpty((sender as NationalInstruments.TestStand.SeqEdit.Support.TSTextBox).Text))
            {
                TSMessageBox.Show(Engine, this, MiscUtil.RString(Engine, "IMPORT_EXPORT_TOOL", "SOURCE_NAME_EMPTY"),
                       MiscUtil.RString(Engine, "PROPERTY_LOADER_ERROR_PROVIDER", "ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // The undo control ties the restore to the name cell of the selected row, so
                // undoing it reselects that cell.
                NationalInstruments.TestStand.SeqEdit.Support.IUndoControl undoControl = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelCellUndoControl(
                                                                                              mPropertyPanelControl, mPropertyPanelControl.FirstSelectedItem,
                                                                                             (int)ColumnIds.SourceName, "CMD");
                // This line brings back the old source name if empty name is provided. This happens when use clicks on the textbox cell and
                // then deletes the text inside it and then leaves the textbox
                SelectedSteps.GetPropertyAccessor(PropertyLoaderArrayLookUpString + "[" + mPropertyPanelControl.SelectedRows.FirstSelectedRow.ToString() + "]", PropertyObjectElements.Name).SetValue(mSourceNameBeforeEdit, undoControl);
            }
        }

        /// <summary>
        /// Registers the log data combo box with the step settings panel for goto location.
        /// </summary>
        public void RegisterForGotoLocation()
        {
            mStepSettingsPanel.RegisterControlForGotoLocation(mLogDataComboBox);
        }

        private void InitializeLogDataAndPreviewControls()
        {
            // Item values 0, 1 and 2 are what the LogDataInResult property stores; the text is a
            // resource key translated by Localize below.
            mLogDataComboBox.Items.Insert(-1, "LOG_DATA_ALL", -1, 0);
            mLogDataComboBox.Items.Insert(-1, "LOG_DATA_SUMMARY", -1, 1);
            mLogDataComboBox.Items.Insert(-1, "LOG_DATA_NONE", -1, 2);
            mLogDataComboBox.Localize("PROPERTY_LOADER_STEP_TYPE");
            // Binding to a relative specifier makes the combo box read and write the step property
            // directly.
            mLogDataComboBox.PropertySpecifier = PropertyObjectCollectionBase.GetPropertySpecifier(LogDataInResult);
        }

        /// <summary>
        /// Event raised when property panel control is resized
        /// </summary>
        /// <param name="sender">Reference to UserControl</param>
        /// <param name="e">Event Arguement</param>
        private void mPropertyPanelControl_Resize(object sender, System.EventArgs e)
        {
            ResizeColumns();
        }

        int CalculateColumnWidth(string columnName)
        {
            // Upper-casing measures the widest form of the header text, so a header is never cut
            // off when it is drawn in capitals.
            columnName = columnName.ToUpperInvariant();
            // Fixed 12 pixel allowance for header padding; an empty name therefore gives a 12
            // pixel column plus the measured width of nothing.
            int columnwidth = 12;
            return TextRenderer.MeasureText(columnName, Font).Width + columnwidth;
        }

        /// <summary>
        /// Computes the column headers widths based on the client size of the property panel control
        /// </summary>
        private void ResizeColumns()
        {
            // Six pixels are held back for borders so the last column does not force a horizontal
            // scroll bar.
            int cMarginPadding = 6;
            int cExtranspace = 70;
            int clientWindowWidth = mPropertyPanelControl.ClientRectangle.Width;
            int enabledColumnWidth = CalculateColumnWidth("");
            int sourceNameColumnWidth = CalculateColumnWidth(Translator.Translate("SOURCE_NAME", "PROPERTY_LOADER_STEP_TYPE"));
            int pluginTypeColumnWidth = CalculateColumnWidth(Translator.Translate("PLUGIN_TYPE", "PROPERTY_LOADER_STEP_TYPE"));
            int sourcePathColumnWidth = CalculateColumnWidth(Translator.Translate("SOURCE_PATH", "PROPERTY_LOADER_STEP_TYPE"));
            int viewSourceDataColumnWidth = CalculateColumnWidth(Translator.Translate("VIEW_SOURCE", "PROPERTY_LOADER_STEP_TYPE"));

            // The plugin type column gets 70 extra pixels because its combo box shows plugin
            // descriptions that are longer than the header text.
            pluginTypeColumnWidth += cExtranspace;

            mPropertyPanelControl.Columns[(int)ColumnIds.SourceEnabled].Width = enabledColumnWidth;
            mPropertyPanelControl.Columns[(int)ColumnIds.SourceName].Width = sourceNameColumnWidth;
            mPropertyPanelControl.Columns[(int)ColumnIds.PluginType].Width = pluginTypeColumnWidth;
            // Indices here are positions in the order the columns were added: 3 is the source path
            // and 4 the view column. The path column takes whatever width is left, but never less
            // than its header width; for a 600 pixel panel with other widths 40, 100, 120 and 60,
            // it gets 600 - 326 = 274.
            mPropertyPanelControl.Columns[3].Width = (clientWindowWidth - (enabledColumnWidth + pluginTypeColumnWidth + sourceNameColumnWidth + viewSourceDataColumnWidth + cMarginPadding)) > sourcePathColumnWidth ? (clientWindowWidth - (enabledColumnWidth + pluginTypeColumnWidth + sourceNameColumnWidth + viewSourceDataColumnWidth + cMarginPadding)) : sourcePathColumnWidth;
            mPropertyPanelControl.Columns[4].Width = viewSourceDataColumnWidth;
        }

        /// <summary>
        /// Expression evaluation of path string
        /// </summary>
        /// <param name="sender">Reference to Expression Text Box</param>
        /// <param name="e">Event Args</param>
        private void LocationCellBinder_GetEvaluationArgs(object sender, NationalInstruments.TestStand.SeqEdit.Support.GetEvaluationArgsEventArgs e)
        {
            // Empty locations are rejected and the expression is checked for run-time syntax
            // errors while editing.
            e.EvaluationArgs.AllowEmpty = false;
            e.EvaluationArgs.ErrorCheck = ErrorCheck.RuntimeSyntax;
            e.EvaluationArgs.ValidEvaluationTypes = Engine.NewEvaluationTypes(4);
        }

        /// <summary>
        /// Fills the Plugin Combobox cell with all the plugin Id's
        /// </summary>
        /// <param name="context">TS sequence context</param>
        public void FillPluginDetails(SequenceContext context)
        {
            object[] arguments = new object[2];
            arguments[0] = context;
            // Never show invalid plugin here in common source options UI
            arguments[1] = false;
            // The second argument asks the entry point to leave invalid plugins out of the list.
            mAllPlugins = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetPluginsInformation", arguments);
            List<PluginModuleInformation> loaaderPluginList = (mAllPlugins as List<PluginModuleInformation>);
            ArrayList items = new ArrayList();
            ArrayList legacyItems = new ArrayList();
            // The first entry is a placeholder with an empty id, so a source without a plugin
            // still has a row to show.
            items.Add(new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxItem("Select Plugin", ""));
            if (loaaderPluginList != null)
            {
                foreach (PluginModuleInformation pm in loaaderPluginList)
                {
                    if (pm.IsPlugin && !pm.PluginContainError)
                    {
                        foreach (PropertyLoaderPluginInformation plugin in pm.PluginInformations)
                        {
                            // Plugins whose description mentions legacy, in any casing, are kept
                            // aside so they appear after all current plugins.
                            if (plugin.Description.Contains("Legacy", StringComparison.InvariantCultureIgnoreCase))
                            {
                                legacyItems.Add(new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxItem(plugin.FormatDescription, plugin.Id));
                            }
                            else
                            {
                                items.Add(new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxItem(plugin.FormatDescription, plugin.Id));
                            }
                        }
                    }
                }
                // Place all the legacy plugins at the end of the list
                items.AddRange(legacyItems);
                // When no plugin list is returned, the combo box keeps whatever items it already
                // had.
                mPluginCellBinder.ComboBoxProperties.ComboBoxItems = items;
            }
        }

        /// <summary>
        /// Attaches images to the the various command buttons of property panel control 
        /// </summary>
        private void InitializeAddMoveRemoveButtons()
        {
            mAddPropertyLoaderButton.Text = "";
            mRemovePropertyLoaderButton.Text = "";
            mMoveUpPropertyLoaderButton.Text = "";
            mMoveDownPropertyLoaderButton.Text = "";
            mAddPropertyLoaderButton.Image = TSImages.ImageList.Images["insert.ico"];
            mRemovePropertyLoaderButton.Image = TSImages.ImageList.Images["delete.ico"];
            mMoveUpPropertyLoaderButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_sort_arrow_up.ico"];
            mMoveDownPropertyLoaderButton.Image = TSImages.ImageList.Images[@"NI_SequenceEditor\StepSettings\ni_sort_arrow_down.ico"];
            mAddPropertyLoaderButton.PropertyPanelControl = mPropertyPanelControl;
            mRemovePropertyLoaderButton.PropertyPanelControl = mPropertyPanelControl;
            mMoveUpPropertyLoaderButton.PropertyPanelControl = mPropertyPanelControl;
            mMoveDownPropertyLoaderButton.PropertyPanelControl = mPropertyPanelControl;
        }

        /// <summary>
        /// Performs stuff that needs to be done post selection changed on the property panel control
        /// </summary>
        /// <param name="sender">Reference to the property panel control</param>
        /// <param name="e">Property panel control context</param>
        private void PropertyLoaderPropertyPanelControl_SelectedRowChanged(object sender, DragonNet.SelectionChangedEventArgs e)
        {
            UpdateEnable();
            // The options pane on the right always follows the selected row, so it is refreshed
            // after every selection change.
            mPropertyLoaderUserControl.RefreshContents(SelectedSteps.EditManager.EditContext.AsPropertyObject());
            if (mPropertyPanelControl.SelectedRows.IsAnyRowSelected)
            {
                // The index is stored in shared data so a later refresh can restore the same row.
                PropertyLoaderSharedData.SelectedSourceIndex = mPropertyPanelControl.SelectedRows.FirstSelectedRow;
            }
        }

        /// <summary>
        /// Performs stuff that needs to be done while the selection is changing on the property panel control
        /// </summary>
        /// <param name="sender">Reference to the property panel control</param>
        /// <param name="e">Property panel control context</param>
        private void PropertyLoaderPropertyPanelControl_SelectedRowChanging(object sender, DragonNet.SelectionChangedEventArgs e)
        {
            // Just trim if selected index is greater than the count
            if (mPropertyPanelControl.SelectedRows.IsAnyRowSelected)
            {
                // Drops selected indices that point past the end of the source array, which can
                // happen after a removal or an undo.
                mPropertyPanelControl.SelectedRows.TrimExcessIndices((mPropertyPanelManager.RootData.CollectionAccessor as NationalInstruments.TestStand.SeqEdit.Support.PropertyObjectArrayAccessor).Count);
            }
        }

        /// <summary>
        /// When the Enabled checkbox is created, register to the CommittedValue event so that we can show error 
        /// provider if the currently checked source points to the same location as another enabled source (since they
        /// are distinct and therefore have local variables of their own)
        /// </summary>
        /// <param name="sender">Reference to the cell binder</param>
        /// <param name="e">Argument containing the control object</param>
        private void EnableStatus_ControlCreated(object sender, NationalInstruments.TestStand.SeqEdit.Support.ControlCreatedEventArgs e)
        {
            NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox enableCheckBox = (NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox)e.Control;
            // Errors and the preview button depend on which sources are enabled, so both are
            // rechecked once the value is committed.
            enableCheckBox.CommittedValue += new EventHandler(EnabledStatusCommitted);
            enableCheckBox.CommittedValue += new EventHandler(EnabledStatusChanged);
        }


        private void EnabledStatusCommitted(object sender, EventArgs e)
        {
            SetErrorProvider();
            UpdatePreviewButton();
        }

        private void EnabledStatusChanged(object sender, EventArgs e)
        {
            // Since the enable column might show a different image after this call, we need to flag the property panel control to be redrawn in this cell.
            // We don't have a generic way of telling specific cells that they need to be redrawn so we'll just force the entire panel to be redrawn with its
            // new enabled state.
            mPropertyPanelControl.DelayRefresh();
            mPropertyPanelControl.Invalidate();
            UpdatePreviewButton();
        }

        /// <summary>
        /// When the plugin combo box is created, register to its CommittedValue event
        /// </summary>
        /// <param name="sender">Reference to cell binder</param>
        /// <param name="e">Argument containing the control object</param>
        private void PluginCellBinder_ControlCreated(object sender, NationalInstruments.TestStand.SeqEdit.Support.ControlCreatedEventArgs e)
        {
            ((NationalInstruments.TestStand.SeqEdit.Support.TSComboBox)e.Control).CommittedValue += new EventHandler(PluginChanged);
        }
        /// <summary>
        /// Construct property loader context using GUI data
        /// </summary>
        /// <param name="propertySource">Reference to IPropertySource</param>
        /// <param name="sequenceContext">Reference to context</param>
        /// <returns></returns>
        public static object GetPropertyLoaderContext(NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource, SequenceContext sequenceContext)
        {
            // Get the source location
            string sourceLocation = "";
            // The location is an expression; it is evaluated in the given context and falls back
            // to an empty string when it does not evaluate or yields nothing.
            propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier(SourcePathString)).TryGetValue(out sourceLocation);
            {
                try
                {
                    PropertyObject propOb = (sequenceContext.AsPropertyObject().EvaluateEx(sourceLocation, 2));
                    if (propOb != null)
                    {
                        sourceLocation = propOb.GetValString("", 0);
                    }
                    else
                    {
                        sourceLocation = string.Empty;
                    }
                }
                catch
                {
                    sourceLocation = string.Empty;
                }
            }

            // Get the alias source location
            string aliasLocation = "";
            propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier(AliasPathString)).TryGetValue(out aliasLocation);
            {
                try
                {
                    PropertyObject propOb = (sequenceContext.AsPropertyObject().EvaluateEx(aliasLocation, 2));
                    if (propOb != null)
                    {
                        aliasLocation = propOb.GetValString("", 0);
                    }
                    else
                    {
                        aliasLocation = string.Empty;
                    }
                }
                catch
                {
                    aliasLocation = string.Empty;
                }
            }

            // Get step unique id and sequence names
            string sequenceFilePath = null;
            string sequenceNames = null;

            bool importAllDataFromSource = false;
            bool expandToRelatedExecutions = false;
            // Minus one is kept when the property is missing, and is passed on to the plugin as
            // the action value.
            double propertiesNotPresentInSourceAction = -1;
            double propertiesNotPresentInDestinationAction = -1;

            // Get the properties from the property panel control
            propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.StepUniqueIdLookup")).TryGetValue(out sequenceFilePath);
            propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.SequenceFile.Sequence")).TryGetValue(out sequenceNames);
            // Evaluate the sequence string so that if multiple sequences are given, evaluation can be done for all of them
            try
            {
                // A sequence expression can hold several names joined in one string, so the whole
                // string is evaluated once here.
                sequenceNames = (sequenceContext.AsPropertyObject().EvaluateEx(sequenceNames, 0)).GetValString("", 0);
            }
            catch
            {
                sequenceNames = "";
            }

            propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier(ImportAllDataFromSource)).TryGetValue(out importAllDataFromSource);
            propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.ExpandToRelatedExecutions")).TryGetValue(out expandToRelatedExecutions);
            propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.PropertiesMissingInSourceAction")).TryGetValue(out propertiesNotPresentInSourceAction);
            propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier("Options.CommonOptions.PropertiesMissingInDestinationAction")).TryGetValue(out propertiesNotPresentInDestinationAction);

            bool useAlias = true;
            propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier(UseAliasLookup)).TryGetValue(out useAlias);
            // The order of these six values must match the parameter order of GetImportOptions,
            // since it is called by reflection.
            object[] agruments = new object[6];
            agruments[0] = sequenceFilePath;
            agruments[1] = importAllDataFromSource;
            agruments[2] = expandToRelatedExecutions;
            agruments[3] = Convert.ToInt32(propertiesNotPresentInSourceAction);
            agruments[4] = Convert.ToInt32(propertiesNotPresentInDestinationAction);
            agruments[5] = sequenceNames;

            object options = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetImportOptions", agruments);
            // The order of these eight values must match CreatePropertyLoaderContext; index 3
            // fixes the operation to import.
            agruments = new object[8];
            agruments[0] = sequenceContext;
            agruments[1] = sourceLocation;
            agruments[2] = aliasLocation;
            agruments[3] = PropertySelectorOperation.Import;
            agruments[4] = options;
            agruments[5] = null;
            agruments[6] = false;
            agruments[7] = useAlias;
            return PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "CreatePropertyLoaderContext", agruments);
        }

        /// <summary>
        /// Construct property loader context using all GUI data
        /// </summary>
        /// <param name="panel">Reference to StepSettingsPanel</param>
        /// <param name="selectedSource">Index of the source</param>
        /// <returns></returns>
        public static object GetPropertyLoaderContext(NationalInstruments.TestStand.SeqEdit.Support.StepSettingsPanel panel, int selectedSource)
        {
            // Get the source location
            string sourceLocation = "";
            // Same as the overload above, but reads the source at the given index of the first
            // selected step array through the panel, evaluating against the edit context.
            panel.SelectedSteps.GetPropertyAccessor(PropertyLoaderArrayLookUpString + "[" + selectedSource.ToString() + "]." + SourcePathString).TryGetValue(out sourceLocation);
            {
                try
                {
                    PropertyObject propOb = panel.SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(sourceLocation, 2);
                    if (propOb != null)
                    {
                        sourceLocation = propOb.GetValString("", 0);
                    }
                    else
                    {
                        sourceLocation = string.Empty;
                    }
                }
                catch
                {
                    sourceLocation = "";
                }
            }

            // Get the alias source location
            string aliasLocation = "";
            panel.SelectedSteps.GetPropertyAccessor(PropertyLoaderArrayLookUpString + "[" + selectedSource.ToString() + "]." + AliasPathString).TryGetValue(out aliasLocation);
            {
                try
                {
                    PropertyObject propOb = panel.SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(aliasLocation, 2);
                    if (propOb != null)
                    {
                        aliasLocation = propOb.GetValString("", 0);
                    }
                    else
                    {
                        aliasLocation = string.Empty;
                    }
                }
                catch
                {
                    aliasLocation = "";
                }
            }

            // Get step unique id and sequence names
            string sequenceFilePath = null;
            string sequenceNames = null;

            bool importAllDataFromSource = false;
            bool expandToRelatedExecutions = false;
            double propertiesNotPresentInSourceAction = -1;
            double propertiesNotPresentInDestinationAction = -1;

            // Get the properties from the property panel control
            panel.SelectedSteps.GetPropertyAccessor(PropertyLoaderArrayLookUpString + "[" + selectedSource.ToString() + "].Options.CommonOptions.StepUniqueIdLookup").TryGetValue(out sequenceFilePath);
            panel.SelectedSteps.GetPropertyAccessor(PropertyLoaderArrayLookUpString + "[" + selectedSource.ToString() + "].Options.CommonOptions.SequenceFile.Sequence").TryGetValue(out sequenceNames);
            // Evaluate the sequence string so that if multiple sequences are given, evaluation can be done for all of them
            try
            {
                sequenceNames = (panel.SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(sequenceNames, 0)).GetValString("", 0);
            }
            catch
            {
                sequenceNames = "";
            }
            panel.SelectedSteps.GetPropertyAccessor(PropertyLoaderArrayLookUpString + "[" + selectedSource.ToString() + "]." + ImportAllDataFromSource).TryGetValue(out importAllDataFromSource);
            panel.SelectedSteps.GetPropertyAccessor(PropertyLoaderArrayLookUpString + "[" + selectedSource.ToString() + "].Options.CommonOptions.ExpandToRelatedExecutions").TryGetValue(out expandToRelatedExecutions);
            panel.SelectedSteps.GetPropertyAccessor(PropertyLoaderArrayLookUpString + "[" + selectedSource.ToString() + "].Options.CommonOptions.PropertiesMissingInSourceAction").TryGetValue(out propertiesNotPresentInSourceAction);
            var accessor = panel.SelectedSteps.GetPropertyAccessor(PropertyLoaderArrayLookUpString + "[" + selectedSource.ToString() + "].Options.CommonOptions.PropertiesMissingInDestinationAction");
            accessor.TryGetValue(out propertiesNotPresentInDestinationAction);
            bool useAlias = true;
            panel.SelectedSteps.GetPropertyAccessor(PropertyLoaderArrayLookUpString + "[" + selectedSource.ToString() + "]." + UseAliasLookup).TryGetValue(out useAlias);
            object[] agruments = new object[6];
            agruments[0] = sequenceFilePath;
            agruments[1] = importAllDataFromSource;
            agruments[2] = expandToRelatedExecutions;
            agruments[3] = Convert.ToInt32(propertiesNotPresentInSourceAction);
            agruments[4] = Convert.ToInt32(propertiesNotPresentInDestinationAction);
            agruments[5] = sequenceNames;

            object options = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetImportOptions", agruments);
            agruments = new object[8];
            agruments[0] = panel.SelectedSteps.EditManager.EditContext;
            agruments[1] = sourceLocation;
            agruments[2] = aliasLocation;
            agruments[3] = PropertySelectorOperation.Import;
            agruments[4] = options;
            agruments[5] = null;
            agruments[6] = false;
            agruments[7] = useAlias;
            return PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "CreatePropertyLoaderContext", agruments);
        }


        /// <summary>
        /// Return the selected plugin for the property source
        /// </summary>
        /// <param name="propertySource"></param>
        /// <returns></returns>
        public object GetPropertyLoaderPluginById(NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
        {
            string pluginID;
            if (propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier(PluginId)).TryGetValue(out pluginID))
            {
                object[] arguments = new object[1];
                arguments[0] = SelectedSteps.EditManager.EditContext;
                object loaderPlugins = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetPlugins", arguments);
                // The argument array is reused; its single slot now holds the plugin id for the
                // lookup.
                arguments[0] = pluginID;
                return PropertyLoaderReflection.InvokeFunction(loaderPlugins, "NationalInstruments.TestStand.PropertyLoader.PluginModules", "GetPropertyLoaderPluginForPluginId", arguments);
            }
            return null;
        }

        /// <summary>
        /// Returns the instance of property loader specific option from the property loader source at the selecte index
        /// </summary>
        /// <returns></returns>
        public object GetPluginSpecificOptionForSelectedSorurce()
        {
            string accessor = PropertyLoaderArrayLookUpString + "[" + mPropertyPanelControl.SelectedRows.FirstSelectedRow.ToString() + "]." + Options + "." + PluginSpecificOptions;
            // Returns the first selected step that has plugin specific options at the selected
            // row, or null when none do.
            foreach (NationalInstruments.TestStand.Interop.API.Step step in SelectedSteps)
            {
                // Plugin Specific options can only be part of data propertyobject
                if (step.AsPropertyObject().Exists(accessor, 0))
                {
                    return (step.AsPropertyObject().GetPropertyObject(accessor, 0));
                }
            }
            return null;
        }

        /// <summary>
        /// Event callback for when the plugin type is changed in ComboBox
        /// NOTE: Do not code on the plugin change collapse assuming the Plugin Version combo box is always displayed. Sometimes it is not and actions
        /// done on plugin change state will not happen if you go that route!
        /// </summary>
        /// <param name="sender">reference to combo box</param>
        /// <param name="e">event args</param>
        private void PluginChanged(object sender, EventArgs e)
        {
            // We need to take a clone of the step to create a oldPropertyObject used for legacy undo;
            PropertyObject oldPropertyObjectForLegacyUndo = PropertySpecifierBase.ClonePropertyObject(SelectedSteps[0].AsPropertyObject());
            NationalInstruments.TestStand.SeqEdit.Support.IUndoControl undoControl = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelCellUndoControl(mPropertyPanelControl, mPropertyPanelControl.FirstSelectedItem, (int)ColumnIds.PluginType, "CMD");
            SelectedSteps.EditManager.BeginEdit(undoControl);
            // The combo box text is stored as the format description shown for the source.
            SelectedSteps.GetPropertyAccessor(PropertyLoaderArrayLookUpString + "[" + mPropertyPanelControl.SelectedRows.FirstSelectedRow.ToString() + "]." + Format).SetValue((sender as NationalInstruments.TestStand.SeqEdit.Support.TSComboBox).Text);
            string pluginId = (((sender as NationalInstruments.TestStand.SeqEdit.Support.TSComboBox).SelectedValue).ToString());
            PropertyObject propertyLoaderOptions = null;
            // Invoke the plugin ui via reflections so that the code does not depend on the assembly
            object[] arguments = new object[1];
            arguments[0] = SelectedSteps.EditManager.EditContext;
            // Get All The Plugins
            object loaderPlugins = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "GetPlugins", arguments);
            arguments[0] = pluginId;
            object loaderPlugin = PropertyLoaderReflection.InvokeFunction(loaderPlugins, "NationalInstruments.TestStand.PropertyLoader.PluginModules", "GetPropertyLoaderPluginForPluginId", arguments);
            int sourceType = PluginTypeFile;
            string pluginName = "";
            List<PluginModuleInformation> pluginList = (mAllPlugins as List<PluginModuleInformation>);
            // Walks the cached plugin list to find the type and file name of the chosen plugin id;
            // if it is not found, the source is treated as a file type with an empty plugin name.
            int count = pluginList.Count;
            // Extension of the selected file plugin
            string extension = string.Empty;

            // Get the selected plugin type, to be used later
            for (int i = 0; i < count; i++)
            {
                if (pluginList[i].IsPlugin && !pluginList[i].PluginContainError)
                {
                    List<PropertyLoaderPluginInformation> pluginInfoList = pluginList[i].PluginInformations;
                    bool found = false;
                    int pluginCount = pluginInfoList.Count;
                    for (int j = 0; j < pluginCount; j++)
                    {
                        PropertyLoaderPluginInformation info = pluginInfoList[j];
                        // Plugin ids are matched without regard to case here, unlike the exact
                        // matching used in validation.
                        if (MiscUtil.StringEqualsIgnoreCase(info.Id, pluginId))
                        {
                            if (info.Type == PropertySelectorSourceType.Database)
                            {
                                sourceType = PluginTypeDatabase;
                            }
                            else if (info.Type == PropertySelectorSourceType.Custom)
                            {
                                sourceType = PluginTypeCustom;
                            }
                            else
                            {
                                sourceType = PluginTypeFile;
                                extension = info.Extension;
                            }
                            pluginName = Path.GetFileName(pluginList[i].PluginPath);
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }
            }

            string cPropertyLoaderSource = PropertyLoaderArrayLookUpString + "[" + mPropertyPanelControl.SelectedRows.FirstSelectedRow.ToString() + "].";
            string accessorOptions = cPropertyLoaderSource + Options;

            string accessorPluginType = cPropertyLoaderSource + PluginType;
            string accessorPluginName = cPropertyLoaderSource + PluginName;

            // Get overriden option
            string accessorImportAllDataInSource = cPropertyLoaderSource + ImportAllDataFromSource;
            string accessorPropertiesMissingInSourceAction = cPropertyLoaderSource + "Options.CommonOptions.PropertiesMissingInSourceAction";
            string accessorTargetSequence1 = cPropertyLoaderSource + "Options.CommonOptions.StepUniqueIdLookup";
            string accessorTargetSequence2 = cPropertyLoaderSource + "Options.CommonOptions.SequenceFile.Sequence";
            string accessorPropertiesMissingInDestinationAction = cPropertyLoaderSource + "Options.CommonOptions.PropertiesMissingInDestinationAction";
            string accessorSourceLocation = cPropertyLoaderSource + SourcePathString;

            string accessorPropertyLoaderGroups = cPropertyLoaderSource + "Options.CommonOptions.SequenceFile.PropertyLoaderGroups";
            foreach (NationalInstruments.TestStand.Interop.API.Step step in SelectedSteps)
            {
                propertyLoaderOptions = null;
                object propertyLoaderContext = null;
                if (loaderPlugin != null)
                {
                    // Builds the context from the values the source already holds, before any of
                    // them are overwritten below.
                    propertyLoaderContext = GetPropertyLoaderContext(mStepSettingsPanel, mPropertyPanelControl.SelectedRows.FirstSelectedRow);
                    arguments[0] = propertyLoaderContext;
                    // Obtain the option instance that will be editted from the plugin UI
                    propertyLoaderOptions = PropertyLoaderReflection.InvokeFunction(loaderPlugin, "NationalInstruments.TestStand.PropertyLoader.IPropertyLoaderPlugin", "GetPluginSpecificOptions", arguments) as PropertyObject;
                    // The options object is renamed so it sits under the step at the
                    // PluginSpecific lookup name.
                    propertyLoaderOptions.Name = PluginSpecificOptions;
                    // Initialize settings to be overriden by the plugin
                    PropertyLoaderOverrideOption overrideOption = PropertyLoaderOverrideOptionsManager.GetOverrideOptionsForPluginId(pluginId, propertyLoaderContext, mStepSettingsPanel.SelectedSteps.EditManager.EditContext);
                    // Set the overriden options based on the context
                    if (overrideOption != null)
                    {
                        // A plugin that cannot import all data gets that flag cleared and its
                        // missing-in-source action set to 1.
                        if (!overrideOption.SupportsImportAllData)
                        {
                            if (step.AsPropertyObject().Exists(accessorImportAllDataInSource, 0))
                            {
                                step.AsPropertyObject().SetValBoolean(accessorImportAllDataInSource, 0, false);
                            }
                            if (step.AsPropertyObject().Exists(accessorPropertiesMissingInSourceAction, 0))
                            {
                                step.AsPropertyObject().SetValNumber(accessorPropertiesMissingInSourceAction, 0, 1);
                            }
                        }
                        // A plugin without the property selector always imports all data, which
                        // overrides the flag set in the block above when both apply.
                        if (!overrideOption.SupportsPropertySelector)
                        {
                            if (step.AsPropertyObject().Exists(accessorImportAllDataInSource, 0))
                            {
                                step.AsPropertyObject().SetValBoolean(accessorImportAllDataInSource, 0, true);
                            }
                        }
                        if (!string.IsNullOrEmpty(overrideOption.SupportedStepUniqueId))
                        {
                            if (step.AsPropertyObject().Exists(accessorTargetSequence1, 0))
                            {
                                step.AsPropertyObject().SetValString(accessorTargetSequence1, 0, overrideOption.SupportedStepUniqueId);
                            }
                        }
                        if (!string.IsNullOrEmpty(overrideOption.SupportedTargetSequence))
                        {
                            if (step.AsPropertyObject().Exists(accessorTargetSequence2, 0))
                            {
                                step.AsPropertyObject().SetValString(accessorTargetSequence2, 0, overrideOption.SupportedTargetSequence);
                            }
                        }
                        if (overrideOption.OverridePropertyNotPresentInSource)
                        {
                            if (step.AsPropertyObject().Exists(accessorPropertiesMissingInSourceAction, 0))
                            {
                                step.AsPropertyObject().SetValNumber(accessorPropertiesMissingInSourceAction, 0, (int)overrideOption.PropertyNotPresentInSourceAction);
                            }
                        }
                        if (overrideOption.OverridePropertyNotPresentInDestination)
                        {
                            if (step.AsPropertyObject().Exists(accessorPropertiesMissingInDestinationAction, 0))
                            {
                                step.AsPropertyObject().SetValNumber(accessorPropertiesMissingInDestinationAction, 0, (int)overrideOption.PropertyNotPresentInDestinationAction);
                            }
                        }
                        if (!string.IsNullOrEmpty(overrideOption.SourceLocation))
                        {
                            if (step.AsPropertyObject().Exists(accessorSourceLocation, 0))
                            {
                                // The override location is escaped because the location property
                                // holds an expression, not a plain path.
                                string escapedPath = Engine.Utility.Escape(overrideOption.SourceLocation, EscapeOption.TS);
                                step.AsPropertyObject().SetValString(accessorSourceLocation, 0, escapedPath);
                            }
                        }
                        else
                        {
                            // Without an override, the existing path is converted from the
                            // previous source type to the new one, using the new file extension
                            // when the new type is a file.
                            string pathString = step.AsPropertyObject().GetValString(accessorSourceLocation, 0);
                            double plType = 0;
                            if (step.AsPropertyObject().Exists(accessorPluginType, 0))
                            {
                                plType = step.AsPropertyObject().GetValNumber(accessorPluginType, 0);
                            }
                            PropertySelectorSourceType prevType = GetPropertySelectorSourceType(Convert.ToInt16(plType));
                            PropertySelectorSourceType newType = GetPropertySelectorSourceType(sourceType);
                            string newDestinationPath = PropertyLoaderMiscUtil.GetDestinationPath(Engine, pathString, extension, newType, prevType);
                            step.AsPropertyObject().SetValString(accessorSourceLocation, 0, newDestinationPath);
                        }

                        // A plugin without group support keeps only the first group element of the
                        // sequence file groups.
                        if (!overrideOption.SupportsGroups && step.AsPropertyObject().Exists(accessorPropertyLoaderGroups, 0))
                        {
                            PropertyObject defaultGroup = step.AsPropertyObject().GetPropertyObject(accessorPropertyLoaderGroups, 0);
                            if (defaultGroup.GetNumElements() > 1)
                            {
                                defaultGroup.SetNumElements(1, 0);
                            }
                        }
                    }
                }
                // Delete the old plugin specific options
                if (step.AsPropertyObject().Exists(accessorOptions, 0))
                {
                    if (step.AsPropertyObject().Exists(accessorOptions + "." + PluginSpecificOptions, 0))
                    {
                        step.AsPropertyObject().DeleteSubProperty(accessorOptions + "." + PluginSpecificOptions, 0);
                    }

                    // If a new plugin specific option instance is created, replace the previous Options in step by the new Option instance
                    if (propertyLoaderOptions != null)
                    {
                        // Inserted at index 1 inside Options, after the existing common options.
                        step.AsPropertyObject().InsertSubProperty(accessorOptions, 0, 1, propertyLoaderOptions);
                    }
                }
                // Change the plugin type to the new plugin types
                if (step.AsPropertyObject().Exists(accessorPluginType, 0))
                {
                    step.AsPropertyObject().SetValNumber(accessorPluginType, 0, sourceType);
                }

                // Save the plugin name to be used on the default location!
                if (step.AsPropertyObject().Exists(accessorPluginName, 0))
                {
                    step.AsPropertyObject().SetValString(accessorPluginName, 0, pluginName);
                }
            }
            // Register a command that can restore the step before and after the edit
            PropertyObject oldPropertyObject = PropertySpecifierBase.ClonePropertyObject(SelectedSteps[0].AsPropertyObject());
            PropertyObject sequenceFile = SelectedSteps[0].Sequence.SequenceFile.AsPropertyObject();
            string location = SelectedSteps[0].AsPropertyObject().GetLocation(sequenceFile);

            // The step is found again later through its lookup string in the sequence file, so
            // undo and redo still work after the live step object is replaced.
            ExecuteSavePropertyLoaderStepCommand command = new ExecuteSavePropertyLoaderStepCommand(sequenceFile, location, oldPropertyObjectForLegacyUndo, oldPropertyObject, this);
            COMException exception;
            SelectedSteps.EditManager.ExecuteCommand(command, COMExceptionHandlingOption.CatchAndDisplay, out exception);
            SelectedSteps.EditManager.EndEdit();
            // Reselecting the row rebuilds the cell controls and the options pane for the new
            // plugin.
            mPropertyPanelControl.SelectSingleRow(mPropertyPanelControl.SelectedRows.FirstSelectedRow);
            SetErrorProvider();
        }

        /// <summary>
        /// Refreshes the options and errors after data was dropped on the location cell
        /// </summary>
        /// <param name="sender">Reference to the cell binder</param>
        /// <param name="e">Event args</param>
        private void LocationCellBinder_DroppedData(object sender, EventArgs e)
        {
            mPropertyLoaderUserControl.RefreshContents(SelectedSteps.EditManager.EditContext.AsPropertyObject());
            SetErrorProvider();
        }

        /// <summary>
        /// When the location expression box is created, register to its CommittedValue event
        /// </summary>
        /// <param name="sender">Reference to cell binder</param>
        /// <param name="e">Argument containing the control object</param>
        private void LocationCellBinder_ControlCreated(object sender, NationalInstruments.TestStand.SeqEdit.Support.ControlCreatedEventArgs e)
        {
            ((NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox)e.Control).CommittedValue += new EventHandler(LocationStringChanged);
        }

        /// <summary>
        /// Writes the committed location to the selected source of all selected steps
        /// </summary>
        /// <param name="sender">Reference to the expression box</param>
        /// <param name="e">Event args</param>
        private void LocationStringChanged(object sender, EventArgs e)
        {
            // The committed text is written to the selected row of every selected step that has
            // that source.
            string accessorSourceLocation = PropertyLoaderArrayLookUpString + "[" + mPropertyPanelControl.SelectedRows.FirstSelectedRow.ToString() + "]." + SourcePathString;
            foreach (NationalInstruments.TestStand.Interop.API.Step step in SelectedSteps)
            {
                if (step.AsPropertyObject().Exists(accessorSourceLocation, 0))
                {
                    step.AsPropertyObject().SetValString(accessorSourceLocation, 0, (sender as NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox).Text);
                }
            }
            SetErrorProvider();
            mPropertyLoaderUserControl.RefreshContents(SelectedSteps.EditManager.EditContext.AsPropertyObject());
        }

        /// <summary>
        /// Undoable command that swaps a whole step between the copies taken before and after a
        /// plugin change.
        /// </summary>
        private class ExecuteSavePropertyLoaderStepCommand : NationalInstruments.TestStand.SeqEdit.Support.ICommand
        {
            private PropertyObject mSequenceFile;
            private string mStepLookupString;
            private PropertyObject mStepBeforeEdit;
            private PropertyObject mStepAfterEdit;
            private bool mHasExecuted;
            private NI_PropertyLoaderConfigurationControl mConfigurationControl;
            /// <summary>
            /// Constructor for the command that saves the edited step
            /// </summary>
            /// <param name="sequenceFile">Reference to the sequence file</param>
            /// <param name="stepLookupString">Look up string of the step</param>
            /// <param name="stepBeforeEdit">Copy of the step before the edit</param>
            /// <param name="stepAfterEdit">Copy of the step after the edit</param>
            /// <param name="configurationControl">Reference to the configuration control</param>
            public ExecuteSavePropertyLoaderStepCommand(PropertyObject sequenceFile, string stepLookupString, PropertyObject stepBeforeEdit, PropertyObject stepAfterEdit, NI_PropertyLoaderConfigurationControl configurationControl)
            {
                this.mSequenceFile = sequenceFile;
                this.mStepLookupString = stepLookupString;
                this.mStepBeforeEdit = stepBeforeEdit;
                this.mStepAfterEdit = stepAfterEdit;
                mConfigurationControl = configurationControl;
            }
            /// <summary>
            /// Overriding the implementation of ICommand interface
            /// </summary>
            public bool IncrementsChangeCount { get { return false; } }

            /// <summary>
            /// Overriding the implementation of ICommand interface
            /// </summary>
            public bool ChangesStructure { get { return true; } }

            public bool Do()
            {
                // The edit is already applied when the command is first run, so only a later redo
                // replaces the step.
                if (mHasExecuted)
                {
                    PropertyObject existingStepPropertyObject = mSequenceFile.GetPropertyObject(mStepLookupString, 0);
                    NationalInstruments.TestStand.SeqEdit.Support.PropertySpecifierBase.ReplacePropertyObject(existingStepPropertyObject, mStepAfterEdit);
                    // Cached accessors still point at the replaced step object, so they are
                    // cleared before views refresh.
                    mConfigurationControl.SelectedSteps.ClearCachedData();
                    mConfigurationControl.SelectedSteps.EditManager.RefreshAllViews();
                }
                mHasExecuted = true;
                return true;
            }

            /// <summary>
            /// Undo the command
            /// </summary>
            public void Undo()
            {
                PropertyObject existingStepPropertyObject = mSequenceFile.GetPropertyObject(mStepLookupString, 0);
                NationalInstruments.TestStand.SeqEdit.Support.PropertySpecifierBase.ReplacePropertyObject(existingStepPropertyObject, mStepBeforeEdit);
                mConfigurationControl.SelectedSteps.ClearCachedData();
                mConfigurationControl.SelectedSteps.EditManager.RefreshAllViews();
            }
        }
        /// <summary>
        /// Converts the plugin type stored in the step (0,1,2) to the property selector source type
        /// </summary>
        /// <param name="pluginType"></param>
        /// <returns></returns>
        private PropertySelectorSourceType GetPropertySelectorSourceType(int pluginType)
        {
            // Unknown values fall back to File.
            PropertySelectorSourceType sourceType = PropertySelectorSourceType.File;
            switch (pluginType)
            {
                case PluginTypeFile:
                    sourceType = PropertySelectorSourceType.File;
                    break;
                case PluginTypeDatabase:
                    sourceType = PropertySelectorSourceType.Database;
                    break;
                case PluginTypeCustom:
                    sourceType = PropertySelectorSourceType.Custom;
                    break;
            }
            return sourceType;
        }

        /// <summary>
        /// Call to refresh the property loader display
        /// </summary>
        /// <param name="rowToSelect">Row to be selected</param>
        private void RefreshPropertyLoaderList(int rowToSelect)
        {
            mPropertyPanelManager.Refresh();
            mPropertyPanelControl.SelectSingleRow(rowToSelect);
            UpdateEnable();
        }

        /// <summary>
        /// Refreshes the contents of the control.
        /// </summary>
        /// <param name="refreshReason">The reason for this refresh.</param>
        public void RefreshContents(NationalInstruments.TestStand.SeqEdit.Support.StepSettingsPanel.RefreshReasons refreshReason)
        {
            // Editing is turned off for multiple selected steps, and in that case nothing below is
            // refreshed.
            UpdateEnabledStatusWhenMultiStepIsSelected();
            if(SelectedSteps.Count == 1)
            {
                // Refreshes the root data, which is like refreshing with existing values
                (mPropertyPanelManager.RootData as NationalInstruments.TestStand.SeqEdit.Support.PropertyArrayRootData).CollectionAccessor = SelectedSteps.GetPropertyObjectArrayAccessor(PropertyLoaderArrayLookUpString, null);

                // Restore the previously selected index
                if (PropertyLoaderSharedData.SelectedSourceIndex < mPropertyPanelControl.GetNumberOfLines())
                {
                    mPropertyPanelControl.SelectSingleRow(PropertyLoaderSharedData.SelectedSourceIndex);
                }
                else
                {
                    // With no stored row in range, the first row is selected only when nothing
                    // else is.
                    if (!mPropertyPanelControl.SelectedRows.IsAnyRowSelected && mPropertyPanelControl.GetNumberOfLines() > 0)
                    {
                        mPropertyPanelControl.SelectSingleRow(0);
                    }
                }
                // Update the property panel control context
                mPropertyPanelControl.Context = SelectedSteps.EditManager.EditContext.AsPropertyObject();

                mPropertyPanelManager.RefreshContents(SelectedSteps.GetPropertyObjectArrayAccessor(PropertyLoaderArrayLookUpString, null));
                mPropertyLoaderUserControl.RefreshContents(SelectedSteps.EditManager.EditContext.AsPropertyObject());
                // Restore the previously selected index
                if (PropertyLoaderSharedData.SelectedSourceIndex < mPropertyPanelControl.GetNumberOfLines())
                {
                    mPropertyPanelControl.SelectSingleRow(PropertyLoaderSharedData.SelectedSourceIndex);
                }
                else
                {
                    if (!mPropertyPanelControl.SelectedRows.IsAnyRowSelected && mPropertyPanelControl.GetNumberOfLines() > 0)
                    {
                        mPropertyPanelControl.SelectSingleRow(0);
                    }
                }
                UpdateEnable();
                // Refresh the error provider
                SetErrorProvider();
                mLogDataComboBox.RefreshControlValue();
                UpdatePreviewButton();
            }

        }

        /// <summary>
        /// Refreshes the appearance of controls in the user control
        /// </summary>
        public void RefreshAppearance()
        {
            mPropertyLoaderUserControl.RefreshAppearance();
            mPropertyPanelManager.Refresh();
            UpdateEnable();
            mLogDataComboBox.RefreshControlAppearance();
        }

        /// <summary>
        /// Enables the controls only if one step in the sequence has been selected
        /// </summary>
        private void UpdateEnabledStatusWhenMultiStepIsSelected()
        {
            // Every editing control is enabled only when exactly one step is selected.
            bool status = (SelectedSteps.Count == 1);
            mPropertyPanelControl.Enabled = status;
            mPropertyLoaderUserControl.Enabled = status;
            mLogDataComboBox.Enabled = status;
            mPreviewAllButton.Enabled = status;
            mAddPropertyLoaderButton.Enabled = status;
            mRemovePropertyLoaderButton.Enabled = status;
            mMoveUpPropertyLoaderButton.Enabled = status;
            mMoveDownPropertyLoaderButton.Enabled = status;
        }

        /// <summary>
        /// Update the preview button enabled state
        /// </summary>
        private void UpdatePreviewButton()
        {
            // Preview is enabled only when there are no source errors, at least one source is
            // enabled, and all enabled sources name the same sequence file, compared without
            // regard to case.
            bool enable = false;
            if (SelectedSteps.Count == 1)
            {
                Step selectedStep = SelectedSteps[0];

                string commonPath = null;
                bool sameLocation = true;

                if (!string.IsNullOrEmpty(GetSourceErrorDetailsForErrorProvider()))
                {
                    sameLocation = false;
                }
                else
                {
                    PropertyObject propertyObject = selectedStep.AsPropertyObject().GetPropertyObject(PropertyLoaderArrayLookUpString, 0);
                    for (int i = 0, count = propertyObject.GetNumElements(); i < count; ++i)
                    {
                        // The accessor's cached enable value is cleared so the value read below is
                        // current after a checkbox edit.
                        SelectedSteps.GetPropertyAccessor(String.Concat($"{PropertyLoaderArrayLookUpString}.[", Convert.ToString(i), "].", EnableStatus)).ClearCachedData();
                        PropertyObject propertyLoaderSourceObject = propertyObject.GetPropertyObjectByOffset(i, 0);
                        if (propertyLoaderSourceObject.GetValBoolean(EnableStatus, 0))
                        {
                            try
                            {
                                string location = propertyLoaderSourceObject.GetValString(SequenceFilePathString, 0);
                                if (!string.IsNullOrEmpty(location))
                                {
                                    // The numeric options passed to GetValString select how the
                                    // evaluated path string is formatted.
                                    location = SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(location, 0).GetValString("", 197112);
                                }
                                if (propertyLoaderSourceObject.GetValBoolean(UseCurrentFile, 0))
                                {
                                    // Sources that use the current file share one marker, so they
                                    // count as the same location.
                                    location = "<Current Sequence File>";
                                }
                                if (commonPath != null)
                                {
                                    //The last/previous one has to be same also and be valid
                                    if (!MiscUtil.StringEqualsIgnoreCase(location, commonPath))
                                    {
                                        sameLocation = false;
                                        break;
                                    }
                                }
                                else
                                {
                                    commonPath = location;
                                }
                            }
                            catch
                            {
                                sameLocation = false;
                                break;
                            }
                        }
                    }
                }
                // Stays null when no source is enabled, which leaves the button disabled.
                if (commonPath != null)
                {
                    enable = sameLocation;
                }
            }
            mPreviewAllButton.Enabled = enable;
        }

        /// <summary>
        /// Update the UI controls' enabled states 
        /// </summary>
        private void UpdateEnable()
        {
            bool isReadOnly = mStepSettingsPanel.SelectedSteps.EditManager.ReadOnly;
            int arrayCountMin = mStepSettingsPanel.SelectedSteps.GetPropertyObjectArrayAccessor(PropertyLoaderArrayLookUpString).CountMin;
            // CountMin is the smallest array size across selected steps, so a row is valid only if
            // it exists in every selected step.
            bool validSelectedIndex = mPropertyPanelControl.SelectedRows.IsAnyRowSelected && mPropertyPanelControl.SelectedRows.FirstSelectedRow < arrayCountMin;
            DragonNet.WndPropertyPanel.SelectedIndicesCollection selectedRows = mPropertyPanelControl.SelectedRows;
            bool anyRows = selectedRows.IsAnyRowSelected;
            int firstSelectedRow = anyRows ? selectedRows.FirstSelectedRow : -1;
            bool firstRow = anyRows && (firstSelectedRow == 0);
            int lastSelectedRow = anyRows ? selectedRows.LastSelectedRow : -1;
            // Last row is judged against Count, while the valid index uses CountMin.
            bool lastRow = anyRows && lastSelectedRow == mStepSettingsPanel.SelectedSteps.GetPropertyObjectArrayAccessor(PropertyLoaderArrayLookUpString).Count - 1;

            mRemovePropertyLoaderButton.Enabled = validSelectedIndex && !isReadOnly;
            mMoveUpPropertyLoaderButton.Enabled = (validSelectedIndex && !isReadOnly) && !firstRow;
            mMoveDownPropertyLoaderButton.Enabled = (validSelectedIndex && !isReadOnly) && !lastRow;
            // Adding needs no selection, only a writable step.
            mAddPropertyLoaderButton.Enabled = !isReadOnly;
        }

        /// <summary>
        /// Call to get the current Plugin info
        /// </summary>
        /// <returns></returns>
        public PropertyLoaderPluginInformation GetCurrentPluginInfo(NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
        {
            string pluginId;
            if (propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier(PluginId)).TryGetValue(out pluginId))
            {
                List<PluginModuleInformation> pluginList = (mAllPlugins as List<PluginModuleInformation>);
                foreach (PluginModuleInformation pm in pluginList)
                {
                    if (pm.IsPlugin && !pm.PluginContainError)
                    {
                        foreach (PropertyLoaderPluginInformation plugin in pm.PluginInformations)
                        {
                            if (plugin.Id.Equals(pluginId))
                            {
                                return plugin;
                            }
                        }
                    }
                }
                // This happens if the plugin has error
                return null;
            }
            return null;
        }

        #region Event handler for Add,Remove, Move up and Move down buttons
        /// <summary>
        /// Add a import source based on the selected Item
        /// </summary>
        /// <param name="sender">Object which invokes the event</param>
        /// <param name="e">Event argument</param>
        private void mAddPropertyLoaderButton_Click(object sender, System.EventArgs e)
        {
            int newIndex = AddPropertyLoader();
            // Refresh the control with the newly added source selection
            RefreshPropertyLoaderList(newIndex);
            // Refresh the error shown
            SetErrorProvider();
            UpdatePreviewButton();
        }

        /// <summary>
        /// Remove a import source from the selected collection
        /// </summary>
        /// <param name="sender">Object which invokes the event</param>
        /// <param name="e">Event argument</param>
        private void mRemovePropertyLoaderButton_Click(object sender, EventArgs e)
        {
            // Gets the index to be selected after deletion of the source
            int newIndex = RemovePropertyLoader();
            // Refreshes UI with the newly selected index
            RefreshPropertyLoaderList(newIndex);
            SetErrorProvider();
            UpdatePreviewButton();
        }

        /// <summary>
        /// Move up a source
        /// </summary>
        /// <param name="sender">Object which invokes the event</param>
        /// <param name="e">Event argument</param>
        private void mMoveUpPropertyLoaderButton_Click(object sender, EventArgs e)
        {
            MovePropertyLoader(false, mMoveUpPropertyLoaderButton);
        }

        /// <summary>
        /// Move down a source
        /// </summary>
        /// <param name="sender">Object which invokes the event</param>
        /// <param name="e">Event argument</param>
        private void mMoveDownPropertyLoaderButton_Click(object sender, EventArgs e)
        {
            MovePropertyLoader(true, mMoveDownPropertyLoaderButton);
        }

        /// <summary>
        /// Calls to add a new property loader and returns the index to be selected upon adding a source
        /// </summary>
        /// <returns></returns>
        private int AddPropertyLoader()
        {
            int count = SelectedSteps.GetPropertyObjectArrayAccessor(PropertyLoaderArrayLookUpString).Count;
            // The new source is appended, so its index equals the old count.
            int selectedIndex = count;
            mAddPropertyLoaderButton.BeforeInvoke(selectedIndex);
            AddPropertyLoaderInvoker.Invoke(mAddPropertyLoaderButton, Array.Empty<object>());
            return selectedIndex;
        }

        /// <summary>
        /// Calls to remove a selected property loader and returns the index to be selected upon deleting a source
        /// </summary>
        /// <returns></returns>
        private int RemovePropertyLoader()
        {
            int selectedIndex = mPropertyPanelControl.SelectedRows.FirstSelectedRow;
            // This is the count after removal. With 3 sources and row 2 removed, row 1 is selected
            // next; removing row 0 keeps row 0; removing the only source gives -1.
            int count = SelectedSteps.GetPropertyObjectArrayAccessor(PropertyLoaderArrayLookUpString).Count - 1;
            int arrayRowCount = selectedIndex;
            if (arrayRowCount >= count)
            {
                arrayRowCount = count - 1;
            }
            mRemovePropertyLoaderButton.BeforeInvoke(arrayRowCount);
            RemovePropertyLoaderInvoker.Invoke(mRemovePropertyLoaderButton, new object[] { selectedIndex });
            return arrayRowCount;
        }

        /// <summary>
        /// Moves the selected property loader sources up or down using the given button as undo control
        /// </summary>
        /// <param name="moveDown">Flag to determine if the move is up or down</param>
        /// <param name="button">Reference to the TS button</param>
        private void MovePropertyLoader(bool moveDown, NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton button)
        {
            List<int> indices = new List<int>();
            foreach (int rowIndex in mPropertyPanelControl.SelectedRows)
            {
                // The target rows are worked out before the move so the same sources can be
                // reselected afterwards.
                indices.Add(moveDown ? rowIndex + 1 : rowIndex - 1);
            }

            NationalInstruments.TestStand.SeqEdit.Support.ModifyingMethodInvoker invoker = MoveLockInvoker;
            button.BeforeInvoke(indices);
            if (invoker.Invoke(button, mPropertyPanelControl.SelectedRows.CreateOrderedIndexList(), moveDown))
            {
                mPropertyPanelControl.Invalidate();
                mPropertyPanelControl.SelectMultipleRows(indices);
            }
        }

        /// <summary>
        /// get accessor property loader add method
        /// </summary>
        private NationalInstruments.TestStand.SeqEdit.Support.ModifyingMethodInvoker AddPropertyLoaderInvoker
        {
            get
            {
                if (mAddPropertyLoaderMethodSpecifier == null)
                {
                    mAddPropertyLoaderMethodSpecifier = new AddPropertyLoaderMethodInvoker();
                }
                // The specifier is created once and reused; the invoker is fetched fresh so it
                // always acts on the current selection.
                return SelectedSteps.GetModifyingMethodInvoker(mAddPropertyLoaderMethodSpecifier);
            }
        }

        /// <summary>
        /// get accessor property loader remove method
        /// </summary>
        private NationalInstruments.TestStand.SeqEdit.Support.ModifyingMethodInvoker RemovePropertyLoaderInvoker
        {
            get
            {
                if (mRemovePropertyLoaderMethodSpecifier == null)
                {
                    mRemovePropertyLoaderMethodSpecifier = new RemovePropertyLoaderMethodInvoker();
                }
                return SelectedSteps.GetModifyingMethodInvoker(mRemovePropertyLoaderMethodSpecifier);
            }
        }

        /// <summary>
        /// get accessor property loader move method
        /// </summary>
        private NationalInstruments.TestStand.SeqEdit.Support.ModifyingMethodInvoker MoveLockInvoker
        {
            get
            {
                if (mMoveUpPropertyLoaderMethodSpecifier == null)
                {
                    mMoveUpPropertyLoaderMethodSpecifier = new MovePropertyLoaderMethodInvoker();
                }
                return SelectedSteps.GetModifyingMethodInvoker(mMoveUpPropertyLoaderMethodSpecifier);
            }
        }

        #endregion

        /// <summary>
        /// Determines if the options control of the source under concern should be enabled or not
        /// </summary>
        /// <param name="propertySource">PropertySource of the source under concern</param>
        /// <returns>True if the source is enabled, false otherwise</returns>
        public bool AllowEditingPropertySource(NationalInstruments.TestStand.SeqEdit.Support.IPropertySource propertySource)
        {
            try
            {
                bool value;
                // A source counts as editable only when its Enabled value can be read and is true;
                // a failed read counts as disabled.
                if (propertySource.GetPropertyAccessor(PropertyObjectCollectionBase.GetPropertySpecifier(EnableStatus)).TryGetValue(out value))
                {
                    return value;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Public accessor for the currently highlighted/selected index
        /// </summary>
        /// <returns>Reference to the Selected Source Index</returns>
        public int GetSelectedSourceIndex()
        {
            // Returns -1 when there is more than one selected row or no selection collection.
            if (mPropertyPanelControl.SelectedRows == null || (mPropertyPanelControl.SelectedRows.Count > 1))
            {
                return -1;
            }
            else
            {
                return mPropertyPanelControl.SelectedRows.FirstSelectedRow;
            }
        }

        /// <summary>
        /// Public method to launch the database viewer
        /// </summary>
        /// <param name="connectionString"></param>
        /// <param name="engine"></param>
        public static void LaunchDatabaseViewer(string connectionString, Engine engine)
        {
            string connectionName = "Property Loader";
            // The connection string is quoted so its spaces, quotes and backslashes reach the
            // viewer as one argument.
            string arguments = ConnectionStringArgument + " " + QuoteArgument(connectionString);
            arguments += " " + ConnectionNameArgument + " \"" + connectionName + "\"";
            string fullDataViewModulePath;
            string sDatabaseModugePath = engine.GetTestStandPath(TestStandPaths.TestStandPath_TestStand);
            // Development builds with a 64 bit process use the 64 bit viewer folder; otherwise the
            // standard folder is used.
            if(IsDevBuild(engine) && Environment.Is64BitProcess)
            {
                fullDataViewModulePath = System.IO.Path.Combine(sDatabaseModugePath, DEV_64BIT_PATH, DatabaseViewModuleName);
            }
            else
            {
                fullDataViewModulePath = System.IO.Path.Combine(sDatabaseModugePath, PATH, DatabaseViewModuleName);
            }

            Process process = new Process();
            // Set the executable path and the arguments accordingly
            process.StartInfo.FileName = fullDataViewModulePath;
            // The use-existing flag lets the viewer reuse an open window.
            process.StartInfo.Arguments = arguments + " " + UseExistingArgument;
            process.StartInfo.Arguments += MakeEnvironmentArg(engine.GetEnvironmentPath());
            // Process start.
            process.Start();
        }
        private static string MakeEnvironmentArg(string path)
        {
            string arg = "";
            // The environment argument is added only when the engine reports a non-empty
            // environment path.
            if (path != null && path.Length > 0)
                arg = " " + ENV_ARG_PREFIX + " " + QuoteArgument(path);
            return arg;
        }

        /// <summary>
        /// Quotes a command line argument so that quotes and backslashes in it are passed on literally
        /// </summary>
        /// <param name="value">Argument value</param>
        /// <returns>Quoted argument</returns>
        private static string QuoteArgument(string value)
        {
            StringBuilder builder = new StringBuilder("\"");
            // Backslashes are counted and written only when the next character shows how they must
            // be doubled.
            int backslashes = 0;
            foreach (char character in value ?? string.Empty)
            {
                if (character == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (character == '"')
                {
                    // Backslashes before a quote are doubled and one more escapes the quote, so
                    // a\"b becomes a\\\"b inside the quotes.
                    builder.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    builder.Append('\\', backslashes);
                }
                builder.Append(character);
                backslashes = 0;
            }
            // Trailing backslashes are doubled so they do not escape the closing quote; C:\dir\
            // becomes "C:\dir\\".
            builder.Append('\\', backslashes * 2);
            builder.Append('"');
            return builder.ToString();
        }

        internal static bool IsDevBuild(Engine engine)
        {
            // The presence of the beacon file in the Bin folder marks a development installation.
            if (File.Exists(Path.Combine(engine.GetTestStandPath(TestStandPaths.TestStandPath_TestStand), BIN_PATH, BEACON_FILE_NAME)))
            {
                return true;
            };
            return false;
        }

        /// <summary>
        /// Set the error provider
        /// </summary>
        public void SetErrorProvider()
        {
            mSourceErrorProvider.Clear();
            string errorDescription = "";
            string errorDescriptionText = Translator.Translate("ERRORS_HEADER");
            string errorMessage = string.Empty;
            bool hasError = false;
            bool sourceHasError = false;

            // See if any source has error
            if (PluginValidation(out errorDescription))
            {
                hasError = true;
                errorDescriptionText += errorDescription;
            }

            string sourceDescription = GetSourceErrorDetailsForErrorProvider();
            if (!string.IsNullOrEmpty(sourceDescription))
            {
                errorMessage = sourceDescription;
                hasError = true;
                sourceHasError = true;
            }

            // Prepare the error text to be displayed
            if (hasError)
            {
                if (sourceHasError)
                {
                    errorMessage = errorDescriptionText + Environment.NewLine + Translator.Translate("SOURCE_NAME") + "\t"
                    + Translator.Translate("ERRORS") + Environment.NewLine + errorMessage;
                }
                else
                {
                    errorMessage = errorDescriptionText;
                }
                // The full text is kept so a right click can copy it even when the tooltip below
                // is shortened.
                ErrorProviderValue = errorMessage;

                // Tooltips longer than ten lines keep the first ten and end with an ellipsis;
                // split with a limit of 11 puts everything after the tenth line into the last
                // part.
                if (errorMessage.Count(x => x == '\n') > 10)
                {
                    string[] seperatedString = errorMessage.Split(new[] { '\n' }, 11, StringSplitOptions.RemoveEmptyEntries);
                    errorMessage = "";
                    for (int i = 0; i < 10; i++)
                    {
                        errorMessage += seperatedString[i] + "\n";
                    }
                    errorMessage += "..." + Environment.NewLine;
                }
                else
                {
                    errorMessage += Environment.NewLine;
                }

                string cCopyMessage = Translator.Translate("ERROR_PROVIDER_COPY_MESSAGE");
                errorMessage += Environment.NewLine + Environment.NewLine + cCopyMessage;

                mSourceErrorProvider.SetIconAlignment(mPropertyPanelControl, ErrorIconAlignment.TopRight);
                mSourceErrorProvider.SetIconPadding(mPropertyPanelControl, 10);
                mSourceErrorProvider.SetError(mPropertyPanelControl, errorMessage, false);
            }
            // The preview button depends on the same errors, so it is updated each time they are
            // recomputed.
            UpdatePreviewButton();
        }

        /// <summary>
        /// Method to get the Error Provider for each State
        /// </summary>
        /// <returns>Error Text to be displayed</returns>
        private string GetSourceErrorDetailsForErrorProvider()
        {
            string sourceErrorDetails = "";
            foreach (NationalInstruments.TestStand.Interop.API.Step step in SelectedSteps)
            {
                if ((step.AsPropertyObject().Exists(PropertyLoaderArrayLookUpString, 0)))
                {
                    NationalInstruments.TestStand.Interop.API.PropertyObject propertyObject = step.AsPropertyObject().GetPropertyObject(PropertyLoaderArrayLookUpString, 0);
                    for (int i = 0, count = propertyObject.GetNumElements(); i < count; ++i)
                    {
                        PropertyObject theElement = propertyObject.GetPropertyObjectByOffset(i, 0);
                        // Check for each source if the source is having any error
                        if (theElement.GetValBoolean(EnableStatus, 0))
                        {
                            string source = GetErrorProviderForSource(theElement);
                            if (!string.IsNullOrEmpty(source))
                            {
                                sourceErrorDetails += source;
                            }
                        }
                    }
                }
            }
            return sourceErrorDetails;
        }

        /// <summary>
        /// Method to get the Error Provider string for an individual source
        /// </summary>
        /// <param name="propertyLoaderSource"></param>
        /// <returns>Error Text for a State</returns>
        internal string GetErrorProviderForSource(PropertyObject propertyLoaderSource)
        {
            string errorDescription = "";
            string errorString;
            bool sourceHasError = false;

            // First see if the source has any plugin error
            if (PluginHasError(propertyLoaderSource, out errorString))
            {
                sourceHasError = true;
                // The source name is written once, then each error of that source follows on the
                // same line separated by tabs and semicolons.
                errorDescription += propertyLoaderSource.Name + " :";
                errorDescription += "\t" + errorString + ";";
            }

            if (SourcePathIsInvalid(propertyLoaderSource, out errorString))
            {
                if (!sourceHasError)
                {
                    sourceHasError = true;
                    errorDescription += propertyLoaderSource.Name + " :";
                }
                errorDescription += "\t" + errorString + ";";
            }

            if (SequenceIsInvalid(propertyLoaderSource, out errorString))
            {
                if (!sourceHasError)
                {
                    sourceHasError = true;
                    errorDescription += propertyLoaderSource.Name + " :";
                }
                errorDescription += "\t" + errorString + ";";
            }

            if (sourceHasError)
            {
                errorDescription += Environment.NewLine;
            }
            return errorDescription;
        }

        /// <summary>
        /// Error checking on the installed plugins
        /// </summary>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        private bool PluginValidation(out string errorMessage)
        {
            errorMessage = string.Empty;

            // Error description if the plugin has invalid plugins
            string pluginErrorDescription = PropertyLoaderMiscUtil.GetErrorDescriptionForPluginErrors(Engine, mAllPlugins as List<PluginModuleInformation>);
            if (!string.IsNullOrEmpty(pluginErrorDescription))
            {
                pluginErrorDescription = " " + Translator.Translate("INVALID_PLUGINS") + Environment.NewLine + pluginErrorDescription;
            }

            // If any inaccessible plugins, set the error provider
            if (!pluginErrorDescription.Equals(string.Empty))
            {
                errorMessage = pluginErrorDescription;
                return true;
            }
            errorMessage = string.Empty;
            return false;
        }

        /// <summary>
        /// Determines if the plugin of the source is empty or was not found among the installed plugins.
        /// </summary>
        /// <param name="propertyObject">The property loader source.</param>
        /// <param name="errorMessage">Error message returned to caller when plugin has error.</param>
        /// <returns></returns>
        private bool PluginHasError(PropertyObject propertyObject, out string errorMessage)
        {
            if (propertyObject.Exists(PluginId, 0))
            {
                string pluginId = propertyObject.GetValString(PluginId, 0);
                // An empty id is reported separately from an id that is not installed.
                if (pluginId.Equals(string.Empty))
                {
                    errorMessage = Translator.Translate("PLUGIN_IS_EMPTY");
                    return true;
                }

                if (PluginIsInvalid(pluginId))
                {
                    errorMessage = PropertyLoaderHelper.GetErrorStringForPluginAbsent(Engine, propertyObject);
                    return true;
                }
            }
            errorMessage = string.Empty;
            return false;
        }

        /// <summary>
        /// Determines if the plugin id is not among the valid installed plugins
        /// </summary>
        /// <param name="pluginId"></param>
        /// <returns></returns>
        private bool PluginIsInvalid(string pluginId)
        {
            bool pluginIsPresent = false;
            List<PluginModuleInformation> pluginList = mAllPlugins as List<PluginModuleInformation>;
            if (pluginList != null)
            {
                foreach (PluginModuleInformation pm in pluginList)
                {
                    if (pm.IsPlugin && !pm.PluginContainError)
                    {
                        foreach (PropertyLoaderPluginInformation plugin in pm.PluginInformations)
                        {
                            // Ids are compared exactly, including case.
                            if (plugin.Id.Equals(pluginId))
                            {
                                pluginIsPresent = true;
                                break;
                            }
                        }
                        if (pluginIsPresent)
                        {
                            break;
                        }
                    }
                }
            }
            return (!pluginIsPresent);
        }

        /// <summary>
        /// Call to check if the source path is valid
        /// </summary>
        /// <param name="propertyObject"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        private bool SourcePathIsInvalid(PropertyObject propertyObject, out string errorMessage)
        {
            if (propertyObject.Exists(SourcePathString, 0))
            {
                string location = propertyObject.GetValString(SourcePathString, 0);
                // An empty expression and one that evaluates to empty give different messages.
                if (location.Equals(string.Empty))
                {
                    errorMessage = Translator.Translate("SOURCE_PATH_EMPTY");
                    return true;
                }

                try
                {
                    string evaluatedLocation = SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(location, 0).GetValString("", 0);
                    if (evaluatedLocation.Equals(string.Empty))
                    {
                        errorMessage = Translator.Translate("SOURCE_PATH_NOT_EVALUATING");
                        return true;
                    }
                    else
                    {
                        string pluginIdString = propertyObject.GetValString(PluginId, 0);
                        if (!pluginIdString.Equals(String.Empty))
                        {
                            List<PluginModuleInformation> pluginList = mAllPlugins as List<PluginModuleInformation>;
                            bool isFileType = false;
                            // Only file plugins are checked for an existing file; other plugin
                            // types pass once the location evaluates.
                            for (int i = 0, count = pluginList.Count; i < count; ++i)
                            {
                                if (pluginList[i].IsPlugin && !pluginList[i].PluginContainError)
                                {
                                    for (int j = 0, countOfSelectedList = pluginList.ElementAt(i).PluginInformations.Count; j < countOfSelectedList; ++j)
                                    {
                                        if ((pluginList.ElementAt(i).PluginInformations.ElementAt(j).Id.Equals(pluginIdString)) && pluginList.ElementAt(i).PluginInformations.ElementAt(j).Type == PluginTypeFile)
                                        {
                                            isFileType = true;
                                        }
                                    }
                                }
                            }

                            if (isFileType)
                            {
                                string fileOut;
                                bool couldPromptShowFileDialog;
                                // Search paths are used and may be updated, so a relative location
                                // is looked up the same way the engine would at run time.
                                bool fileExists = Engine.FindFile(evaluatedLocation, out fileOut,
                                    out couldPromptShowFileDialog, FindFilePromptOptions.SearchIfPossible | FindFilePromptOptions.UpdateSearchPaths, FindFileSearchListOptions.UseTsSearchPaths | FindFileSearchListOptions.UsePathOnlyIfPresent, false, SelectedSteps.EditManager.EditContext.SequenceFile);
                                if (fileExists)
                                {
                                    errorMessage = String.Empty;
                                    return false;
                                }
                                else
                                {
                                    errorMessage = Translator.Translate("FILE_NOT_FOUND");
                                    return true;
                                }
                            }
                            else
                            {
                                errorMessage = String.Empty;
                                return false;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    errorMessage = Translator.Translate("SOURCE_PATH_NOT_EVALUATING");
                    return true;
                }
            }
            errorMessage = String.Empty;
            return false;
        }

        /// <summary>
        /// Call to check if the sequence is valid
        /// </summary>
        /// <param name="propertyObject"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        private bool SequenceIsInvalid(PropertyObject propertyObject, out string errorMessage)
        {
            if (propertyObject.Exists("Options.CommonOptions.SequenceFile.Sequence", 0))
            {
                string sequence = propertyObject.GetValString("Options.CommonOptions.SequenceFile.Sequence", 0);
                if (sequence.Equals(string.Empty))
                {
                    errorMessage = Translator.Translate("SEQUENCE_EMPTY");
                    return true;
                }

                try
                {
                    string evaluatedSequence = SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(sequence, 0).GetValString("", 0);
                    if (evaluatedSequence.Equals(string.Empty))
                    {
                        errorMessage = Translator.Translate("SEQUENCE_PATH_NOT_EVALUATING");
                        return true;
                    }
                    else
                    {
                        string sequenceFile = propertyObject.GetValString(SequenceFilePathString, 0);
                        bool useCurrentFile = propertyObject.GetValBoolean(UseCurrentFile, 0);
                        // The sequence is checked against a file only when the current file is
                        // used or a file path is set; otherwise a non-empty sequence passes.
                        if (useCurrentFile || !sequenceFile.Equals(string.Empty))
                        {
                            // Checking for invalid sequence. Useful when multiple sequences are specified, the evaluated text
                            // will be a | seperated text. After spliting the text with "|", see if any of the string is an invalid
                            // sequence
                            try
                            {
                                string evaluatedFile = @"""<Current Sequence File>""";
                                if (!useCurrentFile)
                                {
                                    evaluatedFile = SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(sequenceFile, 0).GetValString("", 0);
                                }

                                // See if the sequence refers to the current sequence file
                                if (useCurrentFile || NI_PropertyLoaderAdvanceOptionsControl.IsCurrentSequenceFile(evaluatedFile))
                                {
                                    // For the current file, the special all-sequences and
                                    // current-sequence values are always accepted.
                                    if (NI_PropertyLoaderAdvanceOptionsControl.IsAllSequences(evaluatedSequence) || (NI_PropertyLoaderAdvanceOptionsControl.IsCurrentSequence(evaluatedSequence)))
                                    {
                                        errorMessage = String.Empty;
                                        return false;
                                    }
                                    else
                                    {
                                        if (SelectedSteps.EditManager.EditContext.SequenceFile.SequenceNameExists(evaluatedSequence))
                                        {
                                            errorMessage = String.Empty;
                                            return false;
                                        }
                                        else
                                        {
                                            if (!SelectedSteps.EditManager.EditContext.SequenceFile.SequenceNameExists(evaluatedSequence))
                                            {
                                                errorMessage = Translator.Translate("SEQUENCE_NOT_PRESENT");
                                                return true;
                                            }
                                        }
                                    }
                                }
                                else if (evaluatedFile.IndexOfAny(Path.GetInvalidPathChars()) == -1)
                                {
                                    // The evaluated sequence file path has no invalid characters, so it can be checked
                                    string destinationFilePath;
                                    bool couldPrompt;
                                    if (Engine.FindFile(evaluatedFile, out destinationFilePath, out couldPrompt,
                                        FindFilePromptOptions.UpdateSearchPaths | FindFilePromptOptions.SearchIfPossible,
                                        FindFileSearchListOptions.UsePathOnlyIfPresent | FindFileSearchListOptions.UseTsSearchPaths,
                                    false, SelectedSteps.EditManager.EditContext.SequenceFile))
                                    {
                                        if (NI_PropertyLoaderAdvanceOptionsControl.IsAllSequences(evaluatedSequence))
                                        {
                                            errorMessage = String.Empty;
                                            return false;
                                        }
                                        else
                                        {
                                            // The file is opened only to check the sequence name
                                            // and is released on both paths.
                                            SequenceFile temporarySequenceFile = Engine.GetSequenceFileEx(destinationFilePath,
                                            (int)LoadOptions.DoNotWarnOnReadOnly, TypeConflictHandlerTypes.RenameTypes);
                                            if (!temporarySequenceFile.SequenceNameExists(evaluatedSequence))
                                            {
                                                Engine.ReleaseSequenceFileEx(temporarySequenceFile, 0);
                                                errorMessage = Translator.Translate("SEQUENCE_NOT_PRESENT");
                                                return true;
                                            }
                                            else
                                            {
                                                Engine.ReleaseSequenceFileEx(temporarySequenceFile, 0);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        errorMessage = Translator.Translate("SEQUENCE_FILE_NOT_PRESENT");
                                        return true;
                                    }
                                }
                                else
                                {
                                    // A path with characters that are not valid in a path is
                                    // reported as a missing file.
                                    errorMessage = Translator.Translate("SEQUENCE_FILE_NOT_PRESENT");
                                    return true;
                                }
                            }
                            catch
                            {
                                errorMessage = Translator.Translate("SEQUENCE_FILE_NOT_PRESENT");
                                return true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    errorMessage = Translator.Translate("SEQUENCE_PATH_NOT_EVALUATING");
                    return true;
                }
            }
            errorMessage = String.Empty;
            return false;
        }

        /// <summary>
        /// Shows the data view
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mPreviewAllButton_Click(object sender, System.EventArgs e)
        {
            NationalInstruments.TestStand.Interop.API.Step step = SelectedSteps[0];

            List<ImportPreviewSourceInfo> contexts = new List<ImportPreviewSourceInfo>();
            try
            {
                NationalInstruments.TestStand.Interop.API.PropertyObject propertyObject = step.AsPropertyObject().GetPropertyObject(PropertyLoaderArrayLookUpString, 0);
                int count = propertyObject.GetNumElements();
                for (int i = 0; i < count; ++i)
                {
                    PropertyObject theElement = propertyObject.GetPropertyObjectByOffset(i, 0);
                    // get source context only for the enable checked source
                    if (theElement.GetValBoolean(EnableStatus, 0))
                    {
                        ImportPreviewSourceInfo sourceInfo = new ImportPreviewSourceInfo(theElement, SelectedSteps.EditManager.EditContext);
                        contexts.Add(sourceInfo);
                    }
                }

                // Call method in the dll entry class ImportPreview
                object[] arguments = new object[2];
                arguments[0] = contexts;
                arguments[1] = SelectedSteps.EditManager.EditContext;
                PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "ImportPreview", arguments);
            }
            finally
            {
                // Each preview context is disposed even when the preview call throws.
                for(int i = 0, count = contexts.Count; i < count; ++i)
                {
                    contexts[i].Dispose();
                }
                contexts.Clear();
            }
        }

        /// <summary>
        /// Returns a value which uniquely specifies the location of a child control, to be passed later to GotoChildControl.
        /// Returns null if the child control cannot be found.
        /// </summary>
        /// <param name="childControls">Stack of child controls. Top is highest</param>
        /// <returns>A user defined value which uniquely specifies the control when later passed to GotoChildControl.
        /// Return null if the childControl cannot be found</returns>
        public object GetChildLocation(System.Collections.Stack childControls)
        {
            // The stack holds the focused control, its parent and the row panel above the options
            // control; they are popped to look at the fourth entry.
            if (childControls.Count > 3)
            {
                // Pop the current control and its children first
                Control childControl = childControls.Pop() as Control;
                Control child = childControls.Pop() as Control;
                Control panelContainingRows = childControls.Pop() as Control;
                if ((childControls.Peek() as Control) is NI_PropertyLoaderCommonOptionsControl)
                {
                    // The selected row is the location handed back to GotoChildControl.
                    return mPropertyPanelControl.SelectedRows.FirstSelectedRow;
                }
                // Put back in reverse order so the stack is unchanged when the location is not
                // ours.
                childControls.Push(panelContainingRows);
                childControls.Push(child);
                childControls.Push(childControl);
            }
            return null;
        }

        /// <summary>
        /// The opposite to previous function. Given a location, selects the source and returns the control.
        /// </summary>
        /// <param name="childLocation">The found location code</param>
        /// <param name="selectionStart">Selection start in child control</param>
        /// <param name="selectionLength">Selection length in child control</param>
        /// <returns>Reference to the given location</returns>
        public System.ComponentModel.Component GotoChildControl(object childLocation, ref int selectionStart, ref int selectionLength)
        {
            System.ComponentModel.Component foundComponent = null;

            // Only integer row locations are handled; anything else returns null.
            if (childLocation is int)
            {
                // Refreshes the root data, which is like refreshing with existing values
                (mPropertyPanelManager.RootData as NationalInstruments.TestStand.SeqEdit.Support.PropertyArrayRootData).CollectionAccessor = SelectedSteps.GetPropertyObjectArrayAccessor(PropertyLoaderArrayLookUpString, null);

                // Restore the previously selected index
                mPropertyPanelControl.SelectSingleRow((int)childLocation);
                foundComponent = mPropertyLoaderUserControl;
            }
            else
            {
                foundComponent = null;
            }
            return foundComponent;
        }

        private string ErrorProviderValue
        {
            get;
            set;
        }

        /// <summary>
        /// Copy error information to the clipboard
        /// </summary>
        /// <param name="sender">Object which invokes the event</param>
        /// <param name="e">Event argument</param>
        private void mSourceErrorProvider_Press(object sender, EventArgs e)
        {
            System.Windows.Forms.MouseEventArgs mouseClick = e as System.Windows.Forms.MouseEventArgs;
            // Only a right click on the error icon copies the full error text.
            if (mouseClick != null && mouseClick.Button == MouseButtons.Right)
            {
                Clipboard.SetText(ErrorProviderValue);
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer Generated Code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NI_PropertyLoaderConfigurationControl));
            this.tsSplitContainer1 = new NationalInstruments.TestStand.SeqEdit.Support.TSSplitContainer();
            this.mLogDataComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mPreviewAllHelpLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mPreviewAllButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
            this.mPreviewAllLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mLogDataLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mMoveDownPropertyLoaderButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
            this.mMoveUpPropertyLoaderButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
            this.mRemovePropertyLoaderButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
            this.mAddPropertyLoaderButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
            this.mPropertyPanelControl = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlWithAssociatedDeleteButton();
            this.mPropertyLoaderUserControl = new NationalInstruments.TestStand.PropertyLoaderUI.NI_PropertyLoaderCommonOptionsControl();
            this.mSourceErrorProvider = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tsSplitContainer1)).BeginInit();
            this.tsSplitContainer1.Panel1.SuspendLayout();
            this.tsSplitContainer1.Panel2.SuspendLayout();
            this.tsSplitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mLogDataComboBox)).BeginInit();
            this.SuspendLayout();
            // 
            // tsSplitContainer1
            // 
            this.tsSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tsSplitContainer1.Location = new System.Drawing.Point(0, 0);
            this.tsSplitContainer1.Name = "tsSplitContainer1";
            // 
            // tsSplitContainer1.Panel1
            // 
            this.tsSplitContainer1.Panel1.AutoScroll = true;
            this.tsSplitContainer1.Panel1.Controls.Add(this.mLogDataComboBox);
            this.tsSplitContainer1.Panel1.Controls.Add(this.mPreviewAllHelpLabel);
            this.tsSplitContainer1.Panel1.Controls.Add(this.mPreviewAllButton);
            this.tsSplitContainer1.Panel1.Controls.Add(this.mPreviewAllLabel);
            this.tsSplitContainer1.Panel1.Controls.Add(this.mLogDataLabel);
            this.tsSplitContainer1.Panel1.Controls.Add(this.mMoveDownPropertyLoaderButton);
            this.tsSplitContainer1.Panel1.Controls.Add(this.mMoveUpPropertyLoaderButton);
            this.tsSplitContainer1.Panel1.Controls.Add(this.mRemovePropertyLoaderButton);
            this.tsSplitContainer1.Panel1.Controls.Add(this.mAddPropertyLoaderButton);
            this.tsSplitContainer1.Panel1.Controls.Add(this.mPropertyPanelControl);
            // 
            // tsSplitContainer1.Panel2
            // 
            this.tsSplitContainer1.Panel2.Controls.Add(this.mPropertyLoaderUserControl);
            this.tsSplitContainer1.Size = new System.Drawing.Size(752, 230);
            this.tsSplitContainer1.SplitterDistance = 436;
            this.tsSplitContainer1.TabIndex = 0;
            // 
            // mLogDataComboBox
            // 
            this.mLogDataComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mLogDataComboBox.CommandDescription = "CHANGE_LOG_DATA";
            this.mLogDataComboBox.HighlightNonDefaultValues = false;
            this.mLogDataComboBox.Location = new System.Drawing.Point(73, 181);
            this.mLogDataComboBox.Name = "mLogDataComboBox";
            this.mLogDataComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mLogDataComboBox.OcxState")));
            this.mLogDataComboBox.Size = new System.Drawing.Size(180, 19);
            this.mLogDataComboBox.TabIndex = 15;
            // 
            // mPreviewAllHelpLabel
            // 
            this.mPreviewAllHelpLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mPreviewAllHelpLabel.Location = new System.Drawing.Point(103, 212);
            this.mPreviewAllHelpLabel.Name = "mPreviewAllHelpLabel";
            this.mPreviewAllHelpLabel.Size = new System.Drawing.Size(116, 13);
            this.mPreviewAllHelpLabel.TabIndex = 19;
            this.mPreviewAllHelpLabel.Text = "PREVIEW_ALL_HELP";
            // 
            // mPreviewAllButton
            // 
            this.mPreviewAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mPreviewAllButton.CommandDescription = "";
            this.mPreviewAllButton.Image = ((System.Drawing.Image)(resources.GetObject("mPreviewAllButton.Image")));
            this.mPreviewAllButton.Location = new System.Drawing.Point(73, 206);
            this.mPreviewAllButton.Name = "mPreviewAllButton";
            this.mPreviewAllButton.PropertyPanelControl = null;
            this.mPreviewAllButton.Size = new System.Drawing.Size(24, 24);
            this.mPreviewAllButton.TabIndex = 18;
            this.mPreviewAllButton.ToolTipText = "";
            this.mPreviewAllButton.UseVisualStyleBackColor = true;
            this.mPreviewAllButton.Click += new System.EventHandler(this.mPreviewAllButton_Click);
            // 
            // mPreviewAllLabel
            // 
            this.mPreviewAllLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mPreviewAllLabel.Location = new System.Drawing.Point(6, 212);
            this.mPreviewAllLabel.Name = "mPreviewAllLabel";
            this.mPreviewAllLabel.Size = new System.Drawing.Size(82, 13);
            this.mPreviewAllLabel.TabIndex = 17;
            this.mPreviewAllLabel.Text = "PREVIEW_ALL";
            // 
            // mLogDataLabel
            // 
            this.mLogDataLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mLogDataLabel.Location = new System.Drawing.Point(6, 184);
            this.mLogDataLabel.Name = "mLogDataLabel";
            this.mLogDataLabel.Size = new System.Drawing.Size(64, 13);
            this.mLogDataLabel.TabIndex = 16;
            this.mLogDataLabel.Text = "LOG_DATA";
            // 
            // mMoveDownPropertyLoaderButton
            // 
            this.mMoveDownPropertyLoaderButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mMoveDownPropertyLoaderButton.CommandDescription = "MOVE_PROP_LOADER_DOWN_COMMAND";
            this.mMoveDownPropertyLoaderButton.Location = new System.Drawing.Point(402, 118);
            this.mMoveDownPropertyLoaderButton.Name = "mMoveDownPropertyLoaderButton";
            this.mMoveDownPropertyLoaderButton.PropertyPanelControl = null;
            this.mMoveDownPropertyLoaderButton.Size = new System.Drawing.Size(24, 24);
            this.mMoveDownPropertyLoaderButton.TabIndex = 13;
            this.mMoveDownPropertyLoaderButton.Text = "D";
            this.mMoveDownPropertyLoaderButton.ToolTipText = "MOVE_DOWN_PROPERTY_LOADER_COMMAND";
            this.mMoveDownPropertyLoaderButton.UseVisualStyleBackColor = true;
            this.mMoveDownPropertyLoaderButton.Click += new System.EventHandler(this.mMoveDownPropertyLoaderButton_Click);
            // 
            // mMoveUpPropertyLoaderButton
            // 
            this.mMoveUpPropertyLoaderButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mMoveUpPropertyLoaderButton.CommandDescription = "MOVE_PROP_LOADER_UP_COMMAND";
            this.mMoveUpPropertyLoaderButton.Location = new System.Drawing.Point(402, 88);
            this.mMoveUpPropertyLoaderButton.Name = "mMoveUpPropertyLoaderButton";
            this.mMoveUpPropertyLoaderButton.PropertyPanelControl = null;
            this.mMoveUpPropertyLoaderButton.Size = new System.Drawing.Size(24, 24);
            this.mMoveUpPropertyLoaderButton.TabIndex = 12;
            this.mMoveUpPropertyLoaderButton.Text = "U";
            this.mMoveUpPropertyLoaderButton.ToolTipText = "MOVE_UP_PROPERTY_LOADER_COMMAND";
            this.mMoveUpPropertyLoaderButton.UseVisualStyleBackColor = true;
            this.mMoveUpPropertyLoaderButton.Click += new System.EventHandler(this.mMoveUpPropertyLoaderButton_Click);
            // 
            // mRemovePropertyLoaderButton
            // 
            this.mRemovePropertyLoaderButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemovePropertyLoaderButton.CommandDescription = "REMOVE_PROP_LOADER_COMMAND";
            this.mRemovePropertyLoaderButton.Location = new System.Drawing.Point(402, 58);
            this.mRemovePropertyLoaderButton.Name = "mRemovePropertyLoaderButton";
            this.mRemovePropertyLoaderButton.PropertyPanelControl = null;
            this.mRemovePropertyLoaderButton.Size = new System.Drawing.Size(24, 24);
            this.mRemovePropertyLoaderButton.TabIndex = 11;
            this.mRemovePropertyLoaderButton.Text = "-";
            this.mRemovePropertyLoaderButton.ToolTipText = "REMOVE_PROPERTY_LOADER_COMMAND";
            this.mRemovePropertyLoaderButton.UseVisualStyleBackColor = true;
            this.mRemovePropertyLoaderButton.Click += new System.EventHandler(this.mRemovePropertyLoaderButton_Click);
            // 
            // mAddPropertyLoaderButton
            // 
            this.mAddPropertyLoaderButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mAddPropertyLoaderButton.CommandDescription = "ADD_PROP_LOADER_COMMAND";
            this.mAddPropertyLoaderButton.Location = new System.Drawing.Point(402, 28);
            this.mAddPropertyLoaderButton.Name = "mAddPropertyLoaderButton";
            this.mAddPropertyLoaderButton.PropertyPanelControl = null;
            this.mAddPropertyLoaderButton.Size = new System.Drawing.Size(24, 24);
            this.mAddPropertyLoaderButton.TabIndex = 10;
            this.mAddPropertyLoaderButton.Text = "+";
            this.mAddPropertyLoaderButton.ToolTipText = "ADD_PROPERTY_LOADER_COMMAND";
            this.mAddPropertyLoaderButton.UseVisualStyleBackColor = true;
            this.mAddPropertyLoaderButton.Click += new System.EventHandler(this.mAddPropertyLoaderButton_Click);
            // 
            // mPropertyPanelControl
            // 
            this.mPropertyPanelControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mPropertyPanelControl.AutomaticStateHandling = false;
            this.mPropertyPanelControl.BackColor = System.Drawing.SystemColors.Window;
            this.mPropertyPanelControl.DeleteButton = null;
            this.mPropertyPanelControl.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mPropertyPanelControl.Location = new System.Drawing.Point(5, 5);
            this.mPropertyPanelControl.Name = "mPropertyPanelControl";
            this.mPropertyPanelControl.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mPropertyPanelControl.Size = new System.Drawing.Size(387, 160);
            this.mPropertyPanelControl.TabIndex = 0;
            // 
            // mPropertyLoaderUserControl
            // 
            this.mPropertyLoaderUserControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mPropertyLoaderUserControl.Location = new System.Drawing.Point(3, 5);
            this.mPropertyLoaderUserControl.Name = "mPropertyLoaderUserControl";
            this.mPropertyLoaderUserControl.ReadOnly = false;
            this.mPropertyLoaderUserControl.Size = new System.Drawing.Size(306, 172);
            this.mPropertyLoaderUserControl.TabIndex = 0;
            // 
            // mSourceErrorProvider
            // 
            this.mSourceErrorProvider.BlinkingRate = 250;
            this.mSourceErrorProvider.ControlName = "mSourceErrorProvider";
            this.mSourceErrorProvider.Press += new System.EventHandler(this.mSourceErrorProvider_Press);
            // 
            // NI_PropertyLoaderConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tsSplitContainer1);
            this.Name = "NI_PropertyLoaderConfigurationControl";
            this.Size = new System.Drawing.Size(752, 230);
            this.tsSplitContainer1.Panel1.ResumeLayout(false);
            this.tsSplitContainer1.Panel1.PerformLayout();
            this.tsSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tsSplitContainer1)).EndInit();
            this.tsSplitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mLogDataComboBox)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
