/*
 * Edits the Python call settings of the selected steps: module path, operation scope and type,
 * class name, function or attribute name, class instance expression, and a grid of parameters.
 * Each refresh runs a fixed validation chain: interpreter version and virtual environment first,
 * then the module, then class and function lists fetched from the Python adapter, then the chosen
 * names checked against those lists. Five boolean fields carry each stage's result forward and
 * gate the later stages. Each control's committed-value handler reruns the part of the chain its
 * value affects. Row 0 of the grid is the return value and gets its own type binder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.Controls.AxControls;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using ControlCreatedEventHandler = NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelCellBinder.ControlCreatedEventHandler;
using FindFilePromptOptions = NationalInstruments.TestStand.Interop.API.FindFilePromptOptions;
using FindFileSearchListOptions = NationalInstruments.TestStand.Interop.API.FindFileSearchListOptions;

namespace ModuleUI
{
    /// <summary>
    /// Values are read through SelectedModules accessors, which report HasCommonValue only when
    /// every selected step agrees. The private getters below turn disagreement into an empty string
    /// or null, and the validators treat that as not valid.
    /// </summary>
    public class StepPythonModuleSettingsCtrl : StepModuleSettingsCtrlBase, IHelpSupport
    {
        #region Classes

        /// <summary>
        /// Flags to identify each column. Each column has a related command description, & cell binder.
        /// </summary>
        public enum ColumnID
        {
            Name,
            Type,
            /// <summary>
            /// Name, Type, Log and Value are the grid columns that InitializeParameterPanel adds to
            /// the panel. ReturnValueType and NonReturnValueType get no panel column; they only key
            /// the two cell binders that PythonParameterRowData substitutes for the Type column.
            /// </summary>
            ReturnValueType,
            NonReturnValueType,
            Log,
            Value
        }

        /// <summary>
        /// Root data for the parameter manager. It makes each row a PythonParameterRowData that
        /// carries this panel, so the Type column redirect below applies to every row the manager
        /// builds.
        /// </summary>
        private class PythonParameterRootData : ParameterArrayRootData
        {
            private StepPythonModuleSettingsCtrl mParentPanel;

            public PythonParameterRootData(ParameterArrayPropertyPanelManager propertyPanelManager, StepPythonModuleSettingsCtrl parentPanel)
                :
                base(propertyPanelManager)
            {
                mParentPanel = parentPanel;
            }

            protected override Data CreateRowData(IPropertyObjectAccessor rowPropertyAccessor)
            {
                return new PythonParameterRowData(rowPropertyAccessor, this, mParentPanel);
            }
        }

        private class PythonParameterRowData : ParameterArrayRowData
        {
            private StepPythonModuleSettingsCtrl mParentPanel;

            public PythonParameterRowData(IPropertyObjectAccessor rowPropertySource, Data parentData, StepPythonModuleSettingsCtrl parentPanel)
                : base(rowPropertySource, parentData)
            {
                mParentPanel = parentPanel;
            }

            /// <summary>
            /// Only the Type column is redirected. Row index 0, the return value, gets the binder
            /// keyed ReturnValueType, whose list holds every category. All other rows get the
            /// NonReturnValueType binder. Every other column falls through to the base lookup.
            /// </summary>
            protected override PropertyPanelCell GetPropertyCellBinder(int columnId)
            {
                if (columnId == (int)ColumnID.Type)
                {
                    if (DataInfo.ChildIndex == 0)
                    {
                        return GetPropertyCellBinder(ColumnID.ReturnValueType);
                    }

                    return GetPropertyCellBinder(ColumnID.NonReturnValueType);
                }

                return base.GetPropertyCellBinder(columnId);
            }
        }

        /// <summary>
        /// Name specifier for the function or attribute combo box. It keeps a reference to the
        /// panel so that SetValue can read the operation type shared by the selected steps.
        /// </summary>
        private class PythonFunctionOrAttributeNamePropertySpecifier : PythonModuleFunctionOrAttributeNamePropertySpecifier
        {
            private StepPythonModuleSettingsCtrl mPythonModuleSettingsCtrl;

            internal PythonFunctionOrAttributeNamePropertySpecifier(
                StepPythonModuleSettingsCtrl pythonModuleSettingsCtrl)
            {
                mPythonModuleSettingsCtrl = pythonModuleSettingsCtrl;
            }

            /// <summary>
            /// The whole step property object is cloned for undo, not just the name, because
            /// SetValue may also reload the prototype and so replace the parameter list. Restoring
            /// the clone rolls both back together.
            /// </summary>
            public override object GetStateForUndo(object stepObject)
            {
                return ClonePropertyObject(GetStep(stepObject).AsPropertyObject());
            }

            public override void RestoreStateForUndo(object stepObject, object stateObject)
            {
                ReplacePropertyObject(GetStep(stepObject).AsPropertyObject(), stateObject as PropertyObject);
            }

            public override void SetValue(object stepObject, object newValue)
            {
                base.SetValue(stepObject, newValue);
                // PythonOperationType is null when the selected steps disagree on operation type.
                // In that case, and for any type other than call-function, only the name is set
                // and the prototype is left as it is.
                object operationType = mPythonModuleSettingsCtrl.PythonOperationType;
                if (operationType != null && (PythonOperationTypes)operationType == PythonOperationTypes.PythonOpCallFunction)
                {
                    // Change a function's name triggers the prototype's replacement.
                    PythonModule pythonModule = (PythonModule)GetModule(stepObject);
                    const int isOperationInvokingPrototype = 1;
                    pythonModule.LoadPrototype(isOperationInvokingPrototype);
                }
            }
        }

        /// <summary>
        /// Operation-type specifier whose undo state covers both the operation type and the
        /// parameter array. Undoing a type change therefore also restores the parameters that the
        /// forced prototype reload in mOperationTypeComboBox_CommittedValue may have replaced.
        /// </summary>
        private class PythonOperationTypePropertySpecifier : PythonModuleOperationTypePropertySpecifier
        {
            private List<PropertyObjectDescriptor> mPropertyObjectDescriptors = new List<PropertyObjectDescriptor>
            {
                new PropertyObjectDescriptor("TS.SData.PythonCall.OperationType"),
                new PropertyObjectDescriptor("TS.SData.PythonCall.Parameters")
            };

            /// <summary>
            /// Returns the values as an ArrayList in descriptor order. RestoreStateForUndo reads
            /// them back by position, so the operation type must stay at 0 and the parameters at 1
            /// in both methods.
            /// </summary>
            public override object GetStateForUndo(object stepObject)
            {
                PropertyObject stepPropertyObject = GetStep(stepObject).AsPropertyObject();
                ArrayList values = new ArrayList();
                foreach (PropertyObjectDescriptor propertyObjectDescriptor in mPropertyObjectDescriptors)
                {
                    values.Add(propertyObjectDescriptor.GetValue(stepPropertyObject));
                }

                return values;
            }

            public override void RestoreStateForUndo(object stepObject, object stateObject)
            {
                PropertyObject stepPropertyObject = GetStep(stepObject).AsPropertyObject();
                ArrayList values = stateObject as ArrayList;
                int i = 0;
                // i advances once per descriptor. This pairs values[0] with the operation type and
                // values[1] with the parameters, matching the order in which GetStateForUndo
                // stored them.
                foreach (PropertyObjectDescriptor propertyObjectDescriptor in mPropertyObjectDescriptors)
                {
                    propertyObjectDescriptor.SetValue(stepPropertyObject, values[i++]);
                }
            }
        }

        /// <summary>
        /// Name specifier that shows readable text for unnamed parameters instead of the stored
        /// marker.
        /// </summary>
        private class ParameterNamePropertySpecifier : PythonParameterParameterNamePropertySpecifier
        {
            private ITranslator mTranslator;

            public ParameterNamePropertySpecifier(ITranslator translator)
            {
                mTranslator = translator;
            }

            public override object GetValue(object rootObject)
            {
                PropertyObject parameterPropertyObject = rootObject as PropertyObject;
                string name = base.GetValue(parameterPropertyObject) as string;

                // Only the exact stored marker "_notNamed" is rewritten; any real name is returned
                // as stored. The %1 placeholder in the translated DEFAULT_ARG_NAME text is
                // replaced with the parameter's position in its module's Parameters, where the
                // return value is position 0. If the module cannot be found, GetParameterIndex
                // yields -1 and that number fills the placeholder.
                if (name == "_notNamed")
                {
                    int parameterIndex = GetParameterIndex(parameterPropertyObject);
                    name = mTranslator.Translate("DEFAULT_ARG_NAME").Replace("%1", MiscUtil.IntToString(parameterIndex, true));
                }

                return name;
            }
        }

        /// <summary>
        /// Name cell binder that clears label mode on every input window it creates or initializes.
        /// This happens even though InitializeParameterPanel sets IsLabel to true on the shared
        /// binder.
        /// </summary>
        private class PythonNameCellBinder : ParameterNameCellBinder
        {
            private StepPythonModuleSettingsCtrl mParentPanel;

            public PythonNameCellBinder(PropertyPanelControl propertyControl, IPropertySpecifier propertySpecifier,
                string commandDescription, StepPythonModuleSettingsCtrl pythonModuleSettingsCtrl)
                : base(propertyControl, propertySpecifier, commandDescription)
            {
                mParentPanel = pythonModuleSettingsCtrl;
            }

            // Without the parameter index it is not possible to refresh the treeview to update the default parameter name after a move/add up/down operation.
            // To avoid re-creation of this custom control to update/refresh the name label while it is displayed (not editable), make the control a simple label (without a windowless control element).
            public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
            {
                TextBoxProperties.IsLabel = false;
                return base.CreateInputWindow(createStruct, propertySource);
            }

            protected override void InitializeTSControl(Control control, IPropertySource propertySource)
            {
                TextBoxProperties.IsLabel = false;
                base.InitializeTSControl(control, propertySource);
            }
        }

        /// <summary>
        /// While editing the TypeCategory attribute is not possible as editing the NumPyArray would cause an exception (the parameter is converted into a string).
        /// Changing the value to NumPyArray is not possible from the drop-down list (return value type or non return value type).
        /// It is only possible to change the type from NumPyArray to an other.
        /// </summary>
        private class PythonTypeCellBinder : VariableComboBoxPropertyPanelCellBinder
        {
            private readonly ITranslator Translator;
            private readonly StepPythonModuleSettingsCtrl mModulePanel;

            public PythonTypeCellBinder(IPropertySpecifier propertySpecifier, string commandDescription,
                ITranslator translator, StepPythonModuleSettingsCtrl modulePanel)
                : base(propertySpecifier, commandDescription)
            {
                Translator = translator;
                mModulePanel = modulePanel;
            }

            /// <summary>
            /// Soft cast that yields null for any source that is not a Python parameter accessor.
            /// GetNumButtons tests the result for null before using it.
            /// </summary>
            private static PythonParameterAccessor GetParameterAccessor(IPropertySource propertySource)
            {
                return propertySource as PythonParameterAccessor;
            }

            /// <summary>
            /// Counts the buttons for a type cell. The count is one when the parameter's category
            /// is Enum and PythonVersion compares greater than "3", and zero otherwise.
            /// String.CompareTo is a culture-aware text comparison. Example: "3.8" gives one
            /// button; "3", "2.7" and the empty string returned for disagreeing steps give none.
            /// </summary>
            protected short GetNumButtons(IPropertySource propertySource)
            {
                short num = 0;
                var parameterAccessor = GetParameterAccessor(propertySource);
                if (parameterAccessor != null
                    && (PythonParameterCategories)parameterAccessor.CategoryAccessor.Value ==
                    PythonParameterCategories.PythonParamCategory_Enum
                    && mModulePanel.PythonVersion.CompareTo("3") > 0)
                {
                    num += 1;
                }

                return num;
            }

            #region Overrides of VariableComboBoxCellBinder

            /// <summary>
            /// Adds exactly one image index per call. It adds the typedef icon index for the base
            /// button of a Type cell whose parameter is an Enum, and -1 otherwise. The source is
            /// cast directly, so it has to be a PythonParameterAccessor.
            /// </summary>
            public override void GetImages(TIWImageArgs args, IPropertySource propertySource)
            {
                bool isEnum = (PythonParameterCategories) ((PythonParameterAccessor) propertySource).CategoryAccessor.Value == PythonParameterCategories.PythonParamCategory_Enum;
                args.ImageList = TSImages.ImageList;
                int imageIndex = -1;
                if (args.ColumnID == (int)ColumnID.Type && args.ControlID == ElementId.kDgnButtonBase)
                {
                    if (isEnum)
                    {
                        imageIndex = TSImages.ImageList.Images.IndexOfKey("typedef.ico");
                    }
                }
                args.ImageIndices.Add(imageIndex);
            }

            /// <summary>
            /// The create-custom-data-type dialog opens only for an Enum parameter and only from
            /// the base button. Other buttons and other categories do nothing.
            /// </summary>
            protected override void OnButtonClick(PropertyPanelCellButton button, InputWindow inputWindow, IPropertySource propertySource, Data rowData, Point mousePosition)
            {
                PythonParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);    
                if ((PythonParameterCategories)parameterAccessor.CategoryAccessor.Value
                    == PythonParameterCategories.PythonParamCategory_Enum
                    && button.ButtonId == ElementId.kDgnButtonBase)
                {
                    parameterAccessor.DisplayCreateCustomDataTypeDialogInvoker.Invoke(button, PropertyPanelControl.Context);
                }
            }

            /// <summary>
            /// The tooltip depends only on the parameter's category, not on buttonId. Non-Enum
            /// parameters get an empty tooltip.
            /// </summary>
            protected override string GetButtonToolTip(ElementId buttonId, IPropertySource propertySource)
            {
                PythonParameterAccessor parameterAccessor = GetParameterAccessor(propertySource);
                if ((PythonParameterCategories)parameterAccessor.CategoryAccessor.Value
                    == PythonParameterCategories.PythonParamCategory_Enum)
                {
                    return Translator.Translate("PANEL_PARAMETERS_CREATE_TYPE");
                }
                return "";
            }

            /// <summary>
            /// Passes straight through to the base. The two derived binders override this to set
            /// the item list and the button count before delegating.
            /// </summary>
            public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
            {
                base.MessageItem(ref msg, propertySource);
            }

            public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
            {
                return base.CreateInputWindow(createStruct, propertySource);
            }

            #endregion
        }

        /// <summary>
        /// Type binder for every row after the return value. One binder object serves all such
        /// rows. The item list and element layout are therefore set again before each message and
        /// each window creation, using the button count of the row being handled.
        /// </summary>
        private class PythonNonReturnValueTypeCellBinder : PythonTypeCellBinder
        {
            public PythonNonReturnValueTypeCellBinder(IPropertySpecifier propertySpecifier,
                string commandDescription, ITranslator translator, StepPythonModuleSettingsCtrl modulePanel) : base(propertySpecifier, commandDescription, translator, modulePanel)
            {
            }

            public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
            {
                //hide NpArray:
                ComboBoxProperties.ComboBoxItems = GetNonReturnValueParameterCategories();
                // The third argument is the per-row button count from GetNumButtons. The element
                // arguments are rebuilt on every call because the binder is shared across rows.
                Elements = new TIWElementArgs(0, 1, GetNumButtons(propertySource));

                base.MessageItem(ref msg, propertySource);
            }

            public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
            {
                //hide NpArray:
                ComboBoxProperties.ComboBoxItems = GetNonReturnValueParameterCategories();
                Elements = new TIWElementArgs(0, 1, GetNumButtons(propertySource));

                return base.CreateInputWindow(createStruct, propertySource);
            }
        }

        /// <summary>
        /// Type binder for row 0, the return value. Its list is the full category set from
        /// EnumerationInfo instead of the fixed subset used for arguments.
        /// </summary>
        private class PythonReturnValueTypeCellBinder : PythonTypeCellBinder
        {
            public PythonReturnValueTypeCellBinder(IPropertySpecifier propertySpecifier,
                string commandDescription, ITranslator translator, StepPythonModuleSettingsCtrl modulePanel) : base(propertySpecifier, commandDescription, translator, modulePanel)
            {
            }

            public override void MessageItem(ref TIWMsg msg, IPropertySource propertySource)
            {
                //show NpArray:
                ComboBoxProperties.ComboBoxItems = GetReturnValueParameterCategories();
                Elements = new TIWElementArgs(0, 1, GetNumButtons(propertySource));

                base.MessageItem(ref msg, propertySource);
            }

            public override InputWindow CreateInputWindow(TIWCreate createStruct, IPropertySource propertySource)
            {
                //show NpArray:
                ComboBoxProperties.ComboBoxItems = GetReturnValueParameterCategories();
                Elements = new TIWElementArgs(0, 1, GetNumButtons(propertySource));

                return base.CreateInputWindow(createStruct, propertySource);
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Drives the parameter grid: it holds the cell binder for each ColumnID and the root data
        /// that builds rows. It is created in InitializeParameterPanel, so it is null until
        /// Initialize has run.
        /// </summary>
        private ParameterArrayPropertyPanelManager mParametersPropertyPanelManager;
        private PythonNameCellBinder mNameCellBinder;
        private PythonTypeCellBinder mTypeCellBinder;
        private ComboBoxPropertyPanelCellBinder mReturnValueTypeCellBinder;
        private ComboBoxPropertyPanelCellBinder mNonReturnValueTypeCellBinder;
        private LogCellBinder mLogCellBinder;
        private ExprTextBoxPropertyPanelCellBinder mValueExprCellBinder;
        /// <summary>
        /// Supplies the viewer application location, its arguments and their defaults, all read by
        /// mViewModuleButton_Click.
        /// </summary>
        private PythonModuleViewerSettingsFile mModuleViewerSettingsFile;
        /// <summary>
        /// Builds the extra search directories for the module path control from the current version
        /// and virtual environment path.
        /// </summary>
        private PythonSearchDirectoriesHelper mPythonSearchDirectoriesHelper;
        /// <summary>
        /// Package marker file name. A directory module path enables the View button only when it
        /// contains this file. The viewer is given this file instead of the directory.
        /// </summary>
        private const string mInitFileName = "__init__.py";
        /// <summary>
        /// Validation flags, reset together to false at the start of each refresh and set by the
        /// UpdateErrorProvider methods. Later stages read the earlier flags. The module check needs
        /// the first two; population and the name checks need the first three; the prototype
        /// warnings also use the class or name flag.
        /// </summary>
        private bool mPythonVersionIsValid;
        private bool mPythonVirtualEnvironmentPathIsValid;
        private bool mPythonModuleIsValid;
        private bool mPythonClassNameIsValid;
        private bool mPythonAttributeOrFunctionNameIsValid;

        #endregion

        #region Constructor

        /// <summary>
        /// Builds only the designer controls. Specifiers, binders, helpers and the parameter
        /// manager are created later in Initialize.
        /// </summary>
        public StepPythonModuleSettingsCtrl()
        {
            InitializeComponent();
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Everything the refresh methods use is created here, including the parameter manager, the
        /// viewer settings and the search-directory helper.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Builds a file dialog filter of the form "<translated text> (*.py)|*.py||". Only the
            // description part is translated.
            string filter = String.Format("{0} {1}", Translator.Translate("MODULE_FILES_MSG"), "(*.py)|" + "*.py||");

            mModulePathControl.BrowseButtonToolTip = Translator.Translate("BROWSE_FOR_MODULE");
            mModulePathControl.FileDialogOptions.Title = Translator.Translate("MODULE_BROWSE_TITLE");
            mModulePathControl.FileDialogOptions.DefaultExt = "py";
            mModulePathControl.FileDialogOptions.Filter = filter;
            mModulePathControl.FileDialogOptions.FileMustExist = true;
            // Directories are allowed as well as files, since a module path may name a package
            // directory. EnableViewButton and the viewer handle that case through the init file.
            mModulePathControl.FileDialogOptions.BrowseForFileOrDirectory = true;

            // Captions are cleared because each button shows an image instead. The designer's
            // single-letter texts do not show once this has run.
            mAdvancedSettingsButton.Text = "";
            mReloadModuleButton.Text = "";
            mAddParameterButton.Text = "";
            mRemoveParameterButton.Text = "";
            mMoveParameterUpButton.Text = "";
            mMoveParameterDownButton.Text = "";
            mViewModuleButton.Text = "";

            mAdvancedSettingsButton.Image =
                TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_advance.ico"];
            mReloadModuleButton.Image =
                TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Refresh.ico"];
            mAddParameterButton.Image = TSImages.ImageList.Images["insert.ico"];
            mRemoveParameterButton.Image = TSImages.ImageList.Images["delete.ico"];
            mMoveParameterUpButton.Image =
                TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_sort_arrow_up.ico"];
            mMoveParameterDownButton.Image =
                TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_sort_arrow_down.ico"];
            mViewModuleButton.Image = TSImages.ImageList.Images["ni_file.ico"];

            // Four providers are set up. The version/environment provider and the module provider
            // both attach to the module path control with the error icon. The two warning
            // providers attach to the class and function combo boxes. Each starts with an empty
            // message.
            mVersionAndVirtualEnvPathErrorProvider.Initialize(Translator);
            mVersionAndVirtualEnvPathErrorProvider.Icon =
                TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]);
            mVersionAndVirtualEnvPathErrorProvider.SetIconAlignment(mModulePathControl, ErrorIconAlignment.MiddleLeft);
            mVersionAndVirtualEnvPathErrorProvider.SetIconPadding(mModulePathControl, 0);
            mVersionAndVirtualEnvPathErrorProvider.SetError(mModulePathControl, String.Empty, true);

            mModuleErrorProvider.Initialize(Translator);
            mModuleErrorProvider.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]);
            mModuleErrorProvider.SetIconAlignment(mModulePathControl, ErrorIconAlignment.MiddleLeft);
            mModuleErrorProvider.SetIconPadding(mModulePathControl, 0);
            mModuleErrorProvider.SetError(mModulePathControl, String.Empty, true);

            mFunctionNameWarningProvider.Initialize(Translator);
            mFunctionNameWarningProvider.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["Warning.ico"]);
            mFunctionNameWarningProvider.SetIconAlignment(mFunctionAndAttributeNameComboBox, ErrorIconAlignment.MiddleLeft);
            mFunctionNameWarningProvider.SetIconPadding(mFunctionAndAttributeNameComboBox, 0);
            mFunctionNameWarningProvider.SetError(mFunctionAndAttributeNameComboBox, String.Empty, true);

            mClassNameWarningProvider.Initialize(Translator);
            mClassNameWarningProvider.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["Warning.ico"]);
            mClassNameWarningProvider.SetIconAlignment(mClassNameComboBox, ErrorIconAlignment.MiddleLeft);
            mClassNameWarningProvider.SetIconPadding(mClassNameComboBox, 0);
            mClassNameWarningProvider.SetError(mClassNameComboBox, String.Empty, true);

            // Combo items come from EnumerationInfo. EnableControls and several handlers later
            // cast SelectedIndex straight to the operation enums, so an item's index is treated as
            // its enum value.
            mOperationScopeComboBox.Initialize(EnumerationInfo.GetPythonOperationScopes("STEP_MODULE_PYTHON_SETTINGS"));
            mOperationTypeComboBox.Initialize(EnumerationInfo.GetPythonOperationTypes("STEP_MODULE_PYTHON_SETTINGS"));

            mModulePathControl.PropertySpecifier = PythonModuleCollection.ModulePathSpecifier;
            mOperationScopeComboBox.PropertySpecifier = PythonModuleCollection.OperationScopeSpecifier;
            mOperationTypeComboBox.PropertySpecifier = PythonOperationTypeSpecifier;
            mClassNameComboBox.PropertySpecifier = PythonModuleCollection.ClassNameSpecifier;
            // A new specifier is created for each panel because it holds a reference to this
            // panel. The operation-type specifier, by contrast, is a shared static.
            mFunctionAndAttributeNameComboBox.PropertySpecifier =
                new PythonFunctionOrAttributeNamePropertySpecifier(this);
            mClassInstanceExpressionTextBox.PropertySpecifier = PythonModuleCollection.ClassInstanceLocationExprSpecifier;

            // The returned form index is kept so that OnCreatedModelessForm can recognise this
            // form and ShowForm can open it.
            mAdvancedSettingsFormID = NewModelessForm("PYTHON_ADVANCED_SETTINGS", typeof(PythonAdvancedSettingsPanel));

            mModuleViewerSettingsFile = new PythonModuleViewerSettingsFile(Engine);

            mPythonSearchDirectoriesHelper = new PythonSearchDirectoriesHelper(Engine);

            InitializeParameterPanel();
        }

        /// <summary>
        /// Columns are added to the panel in display order: Name, Type, optional Log, Value. The
        /// binders are then registered with the manager under their ColumnID. This includes two
        /// type binders that have no column of their own; the row data picks between them.
        /// </summary>
        private void InitializeParameterPanel()
        {
            PythonPanelLayout layout = new PythonPanelLayout();

            mParametersPropertyPanel.Columns.Add(Translator.Translate("NAME_COLUMN"),
                layout.mNameColumnWidth, true, (int) ColumnID.Name);
            mParametersPropertyPanel.Columns.Add(Translator.Translate("TYPE_COLUMN"),
                layout.mTypeColumnWidth, true, (int) ColumnID.Type);
            // The Log column exists only if SupportsParameterLogging is already set at this point.
            // Changing that property after Initialize does not add or remove the column or its
            // binder.
            if (SupportsParameterLogging)
            {
                mParametersPropertyPanel.Columns.Add(Translator.Translate("LOG_COLUMN"),
                    layout.mLogColumnWidth, true, (int) ColumnID.Log);
            }

            mParametersPropertyPanel.Columns.Add(Translator.Translate("VAL_EXPR_COLUMN"),
                layout.mValueColumnWidth, true, (int) ColumnID.Value);

            mNameCellBinder = new PythonNameCellBinder(mParametersPropertyPanel,
                new ParameterNamePropertySpecifier(Translator), "MODIFIED_PARAMETER_NAME", this);
            // The binder starts as a label. PythonNameCellBinder clears IsLabel again whenever it
            // builds or initializes a control.
            mNameCellBinder.TextBoxProperties.IsLabel = true;
            mNameCellBinder.HighlightNonDefaultValues = false;

            // For the Return value use the "Return Value Type" list.
            mTypeCellBinder = new PythonTypeCellBinder(new PythonParameterCategoryPropertySpecifier(),
                "CHANGE_CATEGORY_TYPE", Translator, this);

            // Registered for ColumnID.Type. Rows built by PythonParameterRowData redirect that
            // column to one of the two binders created below.
            mTypeCellBinder.ComboBoxProperties.ComboBoxItems = GetReturnValueParameterCategories();

            mReturnValueTypeCellBinder =
                new PythonReturnValueTypeCellBinder(new PythonParameterCategoryPropertySpecifier(),
                    "CHANGE_CATEGORY_TYPE", Translator, this);

            // Both per-row type binders hook each new combo box, so a committed category runs
            // ParameterTypeComboBox_CommittedValue.
            mReturnValueTypeCellBinder.ControlCreated +=
                ReturnValueCellBinder_ControlCreated;

            mReturnValueTypeCellBinder.ComboBoxProperties.ComboBoxItems = GetReturnValueParameterCategories();

            // For the Parameters use the "Non Return Value Type" list.
            mNonReturnValueTypeCellBinder =
                new PythonNonReturnValueTypeCellBinder(new PythonParameterCategoryPropertySpecifier(),
                    "CHANGE_CATEGORY_TYPE", Translator, this);

            mNonReturnValueTypeCellBinder.ControlCreated +=
                NonReturnValueCellBinder_ControlCreated;

            mNonReturnValueTypeCellBinder.ComboBoxProperties.ComboBoxItems = GetNonReturnValueParameterCategories();

            mLogCellBinder = new LogCellBinder();

            mValueExprCellBinder =
                new ExprTextBoxPropertyPanelCellBinder(new PythonParameterValueExprPropertySpecifier(),
                    "CHANGE_EXPR_VAL");
            // For each value cell, sets the allowed evaluation types and whether an empty
            // expression is accepted.
            mValueExprCellBinder.GetEvaluationArgs += valueExprCellBinder_GetEvaluationArgs;

            // The "Return value type" for the return value is treated the same as a non-return value. 
            // The complete set of "Parameter Categories" should be available when the argument is involved.
            mParametersPropertyPanelManager = new ParameterArrayPropertyPanelManager(mParametersPropertyPanel,
                 ColumnID.Name, ColumnID.Type, ColumnID.Value);
            // The Log binder is registered under the same condition as the Log column, so the
            // panel columns and the manager's binders stay in step.
            mParametersPropertyPanelManager.AddColumn(ColumnID.Name, mNameCellBinder);
            mParametersPropertyPanelManager.AddColumn(ColumnID.Type, mTypeCellBinder);
            mParametersPropertyPanelManager.AddColumn(ColumnID.ReturnValueType, mReturnValueTypeCellBinder);
            mParametersPropertyPanelManager.AddColumn(ColumnID.NonReturnValueType, mNonReturnValueTypeCellBinder);
            if (SupportsParameterLogging)
            {
                mParametersPropertyPanelManager.AddColumn(ColumnID.Log, mLogCellBinder);
            }
            mParametersPropertyPanelManager.AddColumn(ColumnID.Value, mValueExprCellBinder);

            mParametersPropertyPanelManager.RootData = new PythonParameterRootData(mParametersPropertyPanelManager, this);

            // This is the same property path as the Parameters descriptor in
            // PythonOperationTypePropertySpecifier. Undoing an operation-type change therefore
            // restores the array this grid shows.
            mParametersPropertyPanelManager.ArrayLookupString = "TS.SData.PythonCall.Parameters";
        }

        /// <summary>
        /// Row 0 of the grid is the return value. A SelectedParameterIndex of -1 means no row is
        /// selected, so this is false then.
        /// </summary>
        public bool IsReturnValueSelected
        {
            get { return (SelectedParameterIndex == 0); }
        }

        /// <summary>
        /// Soft cast that yields null when the selected steps' module collection is not a Python
        /// one. The validators test for that null.
        /// </summary>
        public PythonModuleCollection SelectedModules
        {
            get
            {
                return SelectedSteps.Modules as PythonModuleCollection;
            }
        }

        public ParametersCollectionBase Parameters
        {
            get
            {
                return (SelectedSteps.Modules as PythonModuleCollection).Parameters;
            }
        }

        /// <summary>
        /// Index of the first selected row, or -1 when nothing is selected. With a multi-row
        /// selection only the first row counts.
        /// </summary>
        private int SelectedParameterIndex
        {
            get
            {
                if (mParametersPropertyPanel.SelectedRows.IsAnyRowSelected)
                {
                    return mParametersPropertyPanel.SelectedRows.FirstSelectedRow;
                }

                return -1;
            }
        }

        #endregion

        #region Public Methods

        #region IHelpSupport Members

        public int HelpID
        {
            get { return 3846; }
        }

        public string HelpFilePath
        {
            get
            {
                return string.Empty;
            }
        }

        #endregion

        /// <summary>
        /// Forwards to the parameter panel. It has to be set before Initialize to affect whether
        /// the Log column exists.
        /// </summary>
        public bool SupportsParameterLogging
        {
            get { return mParametersPropertyPanel.SupportsParameterLogging; }

            set { mParametersPropertyPanel.SupportsParameterLogging = value; }
        }

        /// <summary>
        /// Retrieve python version to use.
        /// If field "UseAdapterSettingsForInterpreterSessionAccessor" is common and is false then get the python version from the step; 
        /// else get the version from the adapter's settings.
        /// </summary>
        private string PythonVersion
        {
            get
            {
                string pythonVersion = string.Empty;
                // If the steps disagree on UseAdapterSettings, or on the step-level version, the
                // result is the empty string. The version validator and GetNumButtons then see
                // that empty string.
                if (SelectedModules.UseAdapterSettingsForInterpreterSessionAccessor.HasCommonValue)
                {
                    if (!((bool)SelectedModules.UseAdapterSettingsForInterpreterSessionAccessor.Value))
                    {
                        if (SelectedModules.PythonVersionAccessor.HasCommonValue)
                        {
                            pythonVersion = (string)SelectedModules.PythonVersionAccessor.Value;
                        }
                    }
                    else
                    {
                        // When adapter settings are in use, the version comes from the Python
                        // adapter found by key name, not from the steps.
                        pythonVersion = (Engine.GetAdapterByKeyName("Python Adapter") as PythonAdapter).PythonVersion;
                    }
                }
                return pythonVersion;
            }
        }

        /// <summary>
        /// Retrieve python virtual environment path to use.
        /// If field "UseAdapterSettingsForInterpreterSessionAccessor" is common and is false then get the virtual env path from the step's settings; 
        /// else get the virtual env path from the adapter's settings.
        /// </summary>
        private string PythonVirtualEnvironmentPath
        {
            get
            {
                // Starts as null rather than empty. Null means the selected steps disagree, while
                // an empty string is accepted as valid by
                // UpdateErrorProviderForPythonVersionAndVirtualEnvPath.
                // UpdateErrorProviderForPythonModule and PopulateFunctionOrAttributeNames do
                // nothing on null.
                string pythonVirtualEnvPath = null;
                if (SelectedModules.UseAdapterSettingsForInterpreterSessionAccessor.HasCommonValue)
                {
                    if (!((bool)SelectedModules.UseAdapterSettingsForInterpreterSessionAccessor.Value))
                    {
                        if (SelectedModules.PythonVirtualEnvironmentPathAccessor.HasCommonValue)
                        {
                            pythonVirtualEnvPath = (string)SelectedModules.PythonVirtualEnvironmentPathAccessor.Value;
                        }
                    }
                    else
                    {
                        pythonVirtualEnvPath = (Engine.GetAdapterByKeyName("Python Adapter") as PythonAdapter).PythonVirtualEnvironmentPath;
                    }
                }
                return pythonVirtualEnvPath;
            }
        }

        /// <summary>
        /// Returns the module path control's resolved absolute path, but only when all selected
        /// steps share one module path. Otherwise it returns the empty string.
        /// </summary>
        private string PythonModuleAbsolutePath
        {
            get
            {
                string pythonModule = string.Empty;
                if (SelectedModules.ModulePathAccessor.HasCommonValue)
                {
                    pythonModule = mModulePathControl.AbsolutePath;
                }
                return pythonModule;
            }
        }

        private string PythonClassName
        {
            get
            {
                string pythonClassname = string.Empty;
                if (SelectedModules.ClassNameAccessor.HasCommonValue)
                {
                    pythonClassname = (string)SelectedModules.ClassNameAccessor.Value;
                }
                return pythonClassname;
            }
        }

        private string PythonAttributeOrFunctionName
        {
            get
            {
                string pythonAttributeOrFunctioname = string.Empty;
                if (SelectedModules.FunctionOrAttributeNameAccessor.HasCommonValue)
                {
                    pythonAttributeOrFunctioname = (string)SelectedModules.FunctionOrAttributeNameAccessor.Value;
                }
                return pythonAttributeOrFunctioname;
            }
        }

        /// <summary>
        /// Returns the enum boxed as an object, or null when the steps disagree. Callers test for
        /// null before casting back. PythonOperationScope below follows the same rule.
        /// </summary>
        private object PythonOperationType
        {
            get
            {
                if (SelectedModules.OperationTypeAccessor.HasCommonValue)
                {
                    return (PythonOperationTypes)SelectedModules.OperationTypeAccessor.Value;
                }

                return null;
            }
        }

        private object PythonOperationScope
        {
            get
            {
                if (SelectedModules.OperationScopeAccessor.HasCommonValue)
                {
                    return (PythonOperationScopes)SelectedModules.OperationScopeAccessor.Value;
                }

                return null;
            }
        }

        #endregion

        #region Constants

        /// <summary>
        /// Stays -1 until Initialize stores the index returned by NewModelessForm.
        /// OnCreatedModelessForm compares form indices against it.
        /// </summary>
        private int mAdvancedSettingsFormID = -1;

        #endregion Constants

        #region Helper Methods

        /// <summary>
        /// Fixed category subset for non-return parameters. The items are translated under
        /// STEP_MODULE_PYTHON_SETTINGS and then sorted by display text, so on-screen order follows
        /// the translated words, not enum order.
        /// </summary>
        private static IEnumerable GetNonReturnValueParameterCategories()
        {
            EnumerationItem[] original =
            {
                new EnumerationItem("PythonParameterCategories.PythonParamCategory_Numeric",
                    PythonParameterCategories.PythonParamCategory_Numeric),
                new EnumerationItem("PythonParameterCategories.PythonParamCategory_String",
                    PythonParameterCategories.PythonParamCategory_String),
                new EnumerationItem("PythonParameterCategories.PythonParamCategory_Boolean",
                    PythonParameterCategories.PythonParamCategory_Boolean),
                new EnumerationItem("PythonParameterCategories.PythonParamCategory_Tuple",
                    PythonParameterCategories.PythonParamCategory_Tuple),
                new EnumerationItem("PythonParameterCategories.PythonParamCategory_List",
                    PythonParameterCategories.PythonParamCategory_List),
                new EnumerationItem("PythonParameterCategories.PythonParamCategory_Object",
                    PythonParameterCategories.PythonParamCategory_Object),
                new EnumerationItem("PythonParameterCategories.PythonParamCategory_Dynamic",
                    PythonParameterCategories.PythonParamCategory_Dynamic),
                new EnumerationItem("PythonParameterCategories.PythonParamCategory_Dispatch",
                    PythonParameterCategories.PythonParamCategory_Dispatch),
                new EnumerationItem("PythonParameterCategories.PythonParamCategory_Enum",
                    PythonParameterCategories.PythonParamCategory_Enum)
            };

            IEnumerable<EnumerationItem> translated =
                (IEnumerable<EnumerationItem>)EnumerationInfoHelper.Translate(original, "STEP_MODULE_PYTHON_SETTINGS");
            return translated.OrderBy(x => x.DisplayText);
        }

        /// <summary>
        /// Full category list for the return value, sorted the same way. OrderBy is deferred, so
        /// sorting happens each time the returned sequence is enumerated.
        /// </summary>
        private static IEnumerable GetReturnValueParameterCategories()
        {
            IEnumerable<EnumerationItem> categories =
                EnumerationInfo.GetPythonParameterCategories("STEP_MODULE_PYTHON_SETTINGS") as IEnumerable<EnumerationItem>;
            return categories.OrderBy(x => x.DisplayText);
        }

        /// <summary>
        /// Sets the four parameter buttons from the selection. Row 0 is the return value and row 1
        /// the first real argument, so firstParameterSelected means index 1. Example with
        /// Parameters.Count 4 and row 1 selected: Up is off, while Down, Remove and Add are on.
        /// With row 0 selected only Add is on. Get and set attribute operations, or a read-only
        /// edit manager, turn all four off.
        /// </summary>
        private void EnableParameterButtons()
        {
            bool editable = !SelectedSteps.EditManager.ReadOnly;
            bool collectionAvailable = mParametersPropertyPanelManager.RootData.CollectionAccessor != null;
            // parameterSelected requires the index to fall inside Parameters, so a selection past
            // the end turns every button off.
            bool parameterSelected = collectionAvailable && SelectedParameterIndex >= 0 && SelectedParameterIndex < Parameters.Count;
            bool firstParameterSelected = parameterSelected && SelectedParameterIndex == 1;
            bool lastParameterSelected = parameterSelected && SelectedParameterIndex == Parameters.Count - 1;
            bool returnValueSelected = collectionAvailable && SelectedParameterIndex == 0;

            PythonOperationTypes operationType = (PythonOperationTypes) mOperationTypeComboBox.SelectedIndex;
            bool propertyOperationType = (operationType == PythonOperationTypes.PythonOpGetProperty || operationType == PythonOperationTypes.PythonOpSetProperty);

            mMoveParameterUpButton.Enabled = (editable && parameterSelected && !returnValueSelected
                && !firstParameterSelected && !propertyOperationType);
            mMoveParameterDownButton.Enabled = (editable && parameterSelected && !returnValueSelected
                && !lastParameterSelected && !propertyOperationType);
            mRemoveParameterButton.Enabled = (editable && parameterSelected && !returnValueSelected && !propertyOperationType);
            mAddParameterButton.Enabled = editable && parameterSelected && !propertyOperationType;
        }

        /// <summary>
        /// Because multiple steps can be selected, a column may not be fully populated.
        /// If modules are all python type; the value will be available after refreshing the prototype.
        /// </summary>
        private void RefreshParametersPanel()
        {
            // Cached accessor values are cleared first. The prototype-incompatibility state and
            // each parameter's log value are then re-read from the steps, not taken from data
            // cached before the change.
            SelectedModules.IsPrototypeIncompatibleAccessor.ClearCachedData();
            if (SupportsParameterLogging)
            {
                PropertyPanelCellBinder cellBinder = mParametersPropertyPanelManager.GetPropertyPanelCell(ColumnID.Log) as PropertyPanelCellBinder;
                for (int i = 0; i < Parameters.Count; i++)
                {
                    Parameters[i].GetPropertyAccessor(cellBinder.PropertySpecifier).ClearCachedData();
                }
            }
            mParametersPropertyPanelManager.RefreshContents(Parameters);
            // Drops selected indices past the new row count. If nothing remains selected, row 1 is
            // chosen when at least one argument exists, and row 0 otherwise. Example: after a
            // reload leaves only the return value, Count is 1 and row 0 is selected.
            mParametersPropertyPanel.SelectedRows.TrimExcessIndices(Parameters.Count);
            if (!mParametersPropertyPanel.SelectedRows.IsAnyRowSelected)
            {
                int defaultIndex = Parameters.Count > 1 ? 1 : 0;
                mParametersPropertyPanel.SelectedRows.Add(defaultIndex);
            }
            EnableParameterButtons();
        }

        /// <summary>
        /// Lighter than RefreshContents: it refreshes only the module path control's value. It
        /// fills the class and function lists only when version, environment and module all
        /// validated, and empties both lists otherwise. The class and name checks still run
        /// afterwards, so old warnings are cleared or replaced.
        /// </summary>
        public override void RefreshAppearance()
        {
            // Search directories are recomputed first because they depend on the current version
            // and virtual environment. They are set before the path control's value is refreshed
            // on the next line.
            mModulePathControl.AdditionalSearchDirectories = mPythonSearchDirectoriesHelper.GetSearchDirectories(PythonVersion, PythonVirtualEnvironmentPath);
            mModulePathControl.RefreshControlValue();

            // Every flag is reset so each validator below starts from not-valid. The order of the
            // calls that follow matters, because each stage reads the flags set by the stages
            // before it.
            mPythonVersionIsValid = mPythonVirtualEnvironmentPathIsValid = mPythonModuleIsValid = mPythonClassNameIsValid = mPythonAttributeOrFunctionNameIsValid = false;
            UpdateErrorProviderForPythonVersionAndVirtualEnvPath();
            UpdateErrorProviderForPythonModule();
            if (!mPythonVersionIsValid || !mPythonVirtualEnvironmentPathIsValid || !mPythonModuleIsValid)
            {
                mClassNameComboBox.Items.Clear();
                mFunctionAndAttributeNameComboBox.Items.Clear();
            }
            else
            {
                PopulateClassNames();
                PopulateFunctionOrAttributeNames();
            }
            // These checks compare against the combo items filled above, so they have to follow
            // population.
            UpdateErrorProviderForPythonClassName();
            UpdateErrorProviderForPythonAttributeOrFunction();
            EnableReloadModuleButton();

            RefreshParametersPanel();

            EnableControls();

            base.RefreshAppearance();
        }

        /// <summary>
        /// Every modeless form is made resizable. Only the advanced settings form also gets
        /// buttons, a help button and the adapter icon.
        /// </summary>
        protected override void OnCreatedModelessForm(int formIndex, StepSettingsForm form)
        {
            form.FormBorderStyle = FormBorderStyle.Sizable;
            form.AllowsHorizontalResizing = true;

            if (formIndex == mAdvancedSettingsFormID)
            {
                form.HasButtons = true;
                form.ShowHelpButton = true;
                form.ShowIcon = true;
                form.Icon = MiscUtil.GetIconFromTSIconFile("PythonAdapt.ico", Engine);
            }
        }

        /// <summary>
        /// When the editing form is in a dialog mode we want to disable the Parameters 
        /// Annotation annotation editor so you cannot load the annotation editor.
        /// </summary>
        /// <param name="inDialog"></param>
        public void SetDialogMode(bool inDialog)
        {
            mParametersPropertyPanel.InDialog = inDialog;
        }

        /// <summary>
        /// Full refresh. The expression contexts and the sequence file used for relative paths are
        /// set before any control re-reads its value. The populate methods are called here without
        /// a guard, but each one leaves its list empty itself when the module flag is false.
        /// </summary>
        protected override void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
        {
            mModulePathControl.AdditionalSearchDirectories = mPythonSearchDirectoriesHelper.GetSearchDirectories(PythonVersion, PythonVirtualEnvironmentPath);
            mParametersPropertyPanel.Context = SelectedSteps.EditManager.EditContext.AsPropertyObject();
            mClassInstanceExpressionTextBox.Context = SelectedSteps.EditManager.EditContext.AsPropertyObject();
            mModulePathControl.CurrentSequenceFile = SelectedSteps.EditManager.EditContext.SequenceFile;
            mModulePathControl.RefreshControlValue();
            mOperationScopeComboBox.RefreshControlValue();
            mOperationTypeComboBox.RefreshControlValue();
            mClassNameComboBox.RefreshControlValue();
            mFunctionAndAttributeNameComboBox.RefreshControlValue();
            mClassInstanceExpressionTextBox.RefreshControlValue();

            // The label and command text depend on the operation type combo, which was refreshed
            // just above.
            UpdateNameOfFunctionOrAttributeLabel();
            mPythonVersionIsValid = mPythonVirtualEnvironmentPathIsValid = mPythonModuleIsValid = mPythonClassNameIsValid = mPythonAttributeOrFunctionNameIsValid = false;
            UpdateErrorProviderForPythonVersionAndVirtualEnvPath();
            UpdateErrorProviderForPythonModule();
            PopulateClassNames();
            PopulateFunctionOrAttributeNames();
            UpdateErrorProviderForPythonClassName();
            UpdateErrorProviderForPythonAttributeOrFunction();

            RefreshParametersPanel();

            EnableControls();
        }

        #region Helper Methods

        /// <summary>
        /// Get and set attribute operations label the combo as an attribute name. Every other type,
        /// including invoke prototype, uses the function wording.
        /// </summary>
        private void UpdateNameOfFunctionOrAttributeLabel()
        {
            PythonOperationTypes operationType = (PythonOperationTypes) mOperationTypeComboBox.SelectedIndex;
            bool setVsGetAttribute = operationType == PythonOperationTypes.PythonOpGetProperty
                || operationType == PythonOperationTypes.PythonOpSetProperty;
            mFunctionAndAttributeNameLabel.Text = Translator.Translate(setVsGetAttribute ? "ATTRIBUTE_NAME" : "FUNCTION_NAME");
            mFunctionAndAttributeNameComboBox.CommandDescription = Translator.Translate(setVsGetAttribute ? "CHANGE_ATTRIBUTE_NAME" : "CHANGE_FUNCTION_NAME");
        }

        /// <summary>
        /// Enables controls from the combo selections. Invoke prototype disables scope and name but
        /// enables the class combo. Otherwise the class combo is on only for class or instance
        /// scope, and the instance expression only for instance scope. Disabling the class or name
        /// combo also clears its warning.
        /// </summary>
        private void EnableControls()
        {
            mAdvancedSettingsButton.Visible = !mParametersPropertyPanel.InDialog;

            PythonOperationTypes operationType = (PythonOperationTypes) mOperationTypeComboBox.SelectedIndex;
            PythonOperationScopes operationScope = (PythonOperationScopes) mOperationScopeComboBox.SelectedIndex;
            mOperationScopeComboBox.Enabled = operationType != PythonOperationTypes.PythonOpInvokePrototype;
            mFunctionAndAttributeNameComboBox.Enabled = operationType != PythonOperationTypes.PythonOpInvokePrototype;
            if (!mFunctionAndAttributeNameComboBox.Enabled)
            {
                mFunctionNameWarningProvider.SetError(mFunctionAndAttributeNameComboBox, String.Empty, true);
            }
            mClassNameComboBox.Enabled =
                operationType == PythonOperationTypes.PythonOpInvokePrototype ||
                operationScope == PythonOperationScopes.PythonOpScopeClass ||
                operationScope == PythonOperationScopes.PythonOpScopeInstance;
            if (!mClassNameComboBox.Enabled)
            {
                mClassNameWarningProvider.SetError(mClassNameComboBox, String.Empty, true);
            }
            mClassInstanceExpressionTextBox.Enabled = mOperationScopeComboBox.Enabled && operationScope == PythonOperationScopes.PythonOpScopeInstance;

            EnableViewButton();
            EnableReloadModuleButton();
        }

        /// <summary>
        /// Example: a directory containing __init__.py enables View, and a directory without it
        /// disables View. A path that is not an existing directory, such as a file path or a path
        /// that does not exist, enables it. An empty path disables it.
        /// </summary>
        private void EnableViewButton()
        {
            bool viewButtonEnabled = false;
            if (!string.IsNullOrEmpty(mModulePathControl.AbsolutePath))
            {
                // The module path should point to a directory containing a file "__init__.py" (and optionally other *.py files).
                if (Directory.Exists(mModulePathControl.AbsolutePath))
                {
                    if (File.Exists(Path.Combine(mModulePathControl.AbsolutePath, mInitFileName)))
                    {
                        viewButtonEnabled = true;
                    }
                }
                else // allow for common error situation when the module path points to a file instead of a directory
                {
                    viewButtonEnabled = true;
                }
            }
            mViewModuleButton.Enabled = viewButtonEnabled;
            mViewModuleButton.ToolTipText =
                Translator.Translate(viewButtonEnabled ? "VIEW_MODULE_TOOLTIP" : "VIEW_MODULE_DISABLED_TOOLTIP");
        }

        /// <summary>
        /// Reload needs all three validity flags and a shared, non-empty module path. When it is
        /// disabled, the tooltip names the interpreter if the version or environment failed.
        /// Otherwise it names the module, which also covers steps that disagree on the path.
        /// </summary>
        private void EnableReloadModuleButton()
        {
            bool reloadButtonEnabled = mPythonVersionIsValid && mPythonVirtualEnvironmentPathIsValid && mPythonModuleIsValid && !string.IsNullOrEmpty(PythonModuleAbsolutePath);
            mReloadModuleButton.Enabled = reloadButtonEnabled;
            string tooltipText = "";
            if (reloadButtonEnabled)
            {
                tooltipText = Translator.Translate("RELOAD_MODULE");
            }
            else if (!mPythonVersionIsValid || !mPythonVirtualEnvironmentPathIsValid)
            {
                tooltipText = Translator.Translate("RELOAD_MODULE_DISABLED_PYTHON");
            }
            else
            {
                tooltipText = Translator.Translate("RELOAD_MODULE_DISABLED_MODULE");
            }
            mReloadModuleButton.ToolTipText = tooltipText;
        }

        /// <summary>
        /// Ensure these controls have been initialized...
        /// </summary>
        protected override void RegisterForGotoLocation()
        {
            RegisterControlForGotoLocation(mModulePathControl);
            RegisterControlForGotoLocation(mOperationScopeComboBox);
            RegisterControlForGotoLocation(mOperationTypeComboBox);
            RegisterControlForGotoLocation(mClassNameComboBox);
            RegisterControlForGotoLocation(mFunctionAndAttributeNameComboBox);
            RegisterControlForGotoLocation(mClassInstanceExpressionTextBox);
            RegisterControlForGotoLocation(mParametersPropertyPanelManager);
        }

        /// <summary>
        /// Reload the signature of the selected Python function
        /// </summary>
        protected virtual void OnReloadPrototypeButtonClicked(IUndoControl button)
        {
            // If BeginEdit returns false, nothing is reloaded. Once it succeeds, EndEdit runs
            // whether or not the prototype resolved. The grid is refreshed only when the load
            // reports a complete determination.
            if (SelectedSteps.EditManager.BeginEdit(button))
            {
                if (ResolvePrototype(null, false))
                {
                    RefreshParametersPanel();
                }

                SelectedSteps.EditManager.EndEdit();
            }
        }

        /// <summary>
        /// Loads the prototype through the module collection's invoker, passing control as the undo
        /// control along with forceModified. It returns false without loading when the edit manager
        /// is read-only. Prototype warnings are recomputed right after the load, since
        /// incompatibility may have changed.
        /// </summary>
        private bool ResolvePrototype(IUndoControl control, bool forceModified)
        {
            if (!SelectedSteps.EditManager.ReadOnly)
            {
                bool determinationWasComplete = SelectedModules.LoadPrototypeInvoker.Invoke(control, forceModified);

                // now refresh the tool-tip... i.e. warning icon!
                GetParameterTypeWarnings();

                return determinationWasComplete;
            }

           return false;
        }

        /// <summary>
        /// Asks the Python adapter for the module's class names, using the shared version, the
        /// resolved virtual environment path and the module path. A COMException is swallowed and
        /// leaves the list empty. Nothing is fetched unless the module validated.
        /// </summary>
        private void PopulateClassNames()
        {
            mClassNameComboBox.Items.Clear();
            if (mPythonModuleIsValid)
            {
                string[] classNames = new string[] {};
                try
                {
                    classNames =
                        (Engine.GetAdapterByKeyName("Python Adapter") as
                            PythonAdapter).GetClassNames(PythonVersion,
                            PythonVirtualEnvironmentAbsolutePath, PythonModuleAbsolutePath);
                }
                catch (System.Runtime.InteropServices.COMException)
                {
                }
                // Items are inserted at increasing positions, so the combo keeps the order the
                // adapter returned.
                int index = 0;
                for (int i = 0; i < classNames.Length; i++)
                {
                    TSComboBoxItem item = new TSComboBoxItem(classNames[i]);
                    mClassNameComboBox.Items.InsertItem((index++), item);
                }
            }
        }

        /// <summary>
        /// Fills the name combo from the adapter: function names for call-function, attribute names
        /// for get or set, and nothing for any other type. Module scope forces an empty class name.
        /// The adapter is not called when the steps disagree on type, scope or virtual environment
        /// path. A COMException leaves both arrays empty.
        /// </summary>
        private void PopulateFunctionOrAttributeNames()
        {
            mFunctionAndAttributeNameComboBox.Items.Clear();
            if (mPythonModuleIsValid)
            {
                string pythonClassName = PythonClassName;
                object operationScope = PythonOperationScope;
                if (operationScope != null
                    && (PythonOperationScopes)operationScope == PythonOperationScopes.PythonOpScopeModule)
                {
                    pythonClassName = string.Empty;
                }
                if (PythonOperationType != null && operationScope != null && PythonVirtualEnvironmentPath != null)
                {
                    string[] functionNames = new string[] {};
                    string[] attributeNames = new string[] {};
                    try
                    {
                        (Engine.GetAdapterByKeyName("Python Adapter") as
                                PythonAdapter).GetFunctionAndAttributes(PythonVersion,
                            PythonVirtualEnvironmentAbsolutePath, PythonModuleAbsolutePath,
                            (PythonOperationScopes)operationScope, pythonClassName, out functionNames, out attributeNames);
                    }
                    catch (System.Runtime.InteropServices.COMException)
                    {
                    }
                    int index = 0;
                    switch ((PythonOperationTypes)PythonOperationType)
                    {
                        case PythonOperationTypes.PythonOpCallFunction:
                            for (int i = 0; i < functionNames.Length; i++)
                            {
                                TSComboBoxItem item = new TSComboBoxItem(functionNames[i]);
                                mFunctionAndAttributeNameComboBox.Items.InsertItem((index++), item);
                            }
                            break;
                        case PythonOperationTypes.PythonOpGetProperty:
                        case PythonOperationTypes.PythonOpSetProperty:
                            for (int i = 0; i < attributeNames.Length; i++)
                            {
                                TSComboBoxItem item = new TSComboBoxItem(attributeNames[i]);
                                mFunctionAndAttributeNameComboBox.Items.InsertItem((index++), item);
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the version first and the virtual environment only after the version passes; an
        /// empty environment path counts as valid. Messages from failing checks are appended into
        /// one reason set on the module path control. If SelectedModules is null, both flags keep
        /// their reset value.
        /// </summary>
        private void UpdateErrorProviderForPythonVersionAndVirtualEnvPath()
        {
            string reason = String.Empty;

            if (SelectedModules != null)
            {
                try
                {
                    PythonStepPanelDataCache.ValidatePythonVersion(Engine, PythonVersion);
                    mPythonVersionIsValid = true;
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    reason += ex.Message;
                    mPythonVersionIsValid = false;
                }
                if (mPythonVersionIsValid)
                {
                    string virtualEnvPathExpression = PythonVirtualEnvironmentAbsolutePath;
                    if (!String.IsNullOrEmpty(virtualEnvPathExpression))
                    {
                        try
                        {
                            PythonStepPanelDataCache.ValidatePythonVirtualEnvironmentPath(
                                Engine, PythonVersion, virtualEnvPathExpression);
                            mPythonVirtualEnvironmentPathIsValid = true;
                        }
                        catch (System.Runtime.InteropServices.COMException ex)
                        {
                            reason += ex.Message;
                            mPythonVirtualEnvironmentPathIsValid = false;
                        }
                    }
                    else
                    {
                        mPythonVirtualEnvironmentPathIsValid = true;
                    }
                }
            }

            mVersionAndVirtualEnvPathErrorProvider.SetError(mModulePathControl, reason, true);
        }

        /// <summary>
        /// Returns the absolute virtual environment path based on the path expression ("PythonVirtualEnvironmentPath" sequence/local variable).
        /// If the expression is an absolute path then use it. If it is a relative path then expand it and resolve it.
        /// </summary>
        private string PythonVirtualEnvironmentAbsolutePath
        {
            // If FindPath returns a resolved path, that path is used. If the resolved output is
            // empty, the raw expression is returned unchanged. An empty or null expression, which
            // includes disagreeing steps, gives the empty string.
            get
            {
                string pythonVirtualEnvPath = String.Empty;
                string pythonVirtualEnvPathExpression = PythonVirtualEnvironmentPath;
                if (!String.IsNullOrEmpty(pythonVirtualEnvPathExpression))
                {
                    FindPathStatusValues pathStatus;
                    Engine.FindPath(pythonVirtualEnvPathExpression, out pythonVirtualEnvPath, out pathStatus, mModulePathControl.CurrentSequenceFile);
                    if(string.IsNullOrEmpty(pythonVirtualEnvPath))
                    {
                        pythonVirtualEnvPath = pythonVirtualEnvPathExpression;
                    }
                }
                return pythonVirtualEnvPath;
            }
        }

        /// <summary>
        /// Checks the module only when there is a shared non-empty module path, the virtual
        /// environment has a common value, and both earlier flags passed. Otherwise the flag stays
        /// false with an empty reason, so a problem already shown for the interpreter gets no
        /// second module message.
        /// </summary>
        private void UpdateErrorProviderForPythonModule()
        {
            string reason = String.Empty;
            mPythonModuleIsValid = false;

            if (SelectedModules != null && !String.IsNullOrEmpty(PythonModuleAbsolutePath) && PythonVirtualEnvironmentPath != null
                && mPythonVersionIsValid && mPythonVirtualEnvironmentPathIsValid)
            {
                try
                {
                    PythonStepPanelDataCache.ValidatePythonModule(
                        Engine, PythonVersion, PythonVirtualEnvironmentAbsolutePath, PythonModuleAbsolutePath);
                    mPythonModuleIsValid = true;
                }
                catch (System.Runtime.InteropServices.COMException ex)
                {
                    reason = ex.Message;
                }
            }

            mModuleErrorProvider.SetError(mModulePathControl, reason, true);
        }

        /// <summary>
        /// A class name is checked only for invoke prototype or for class or instance scope. It is
        /// valid when the combo text equals one of the items filled by PopulateClassNames. An empty
        /// class name is neither valid nor warned about. When no warning is set, prototype warnings
        /// are recomputed and may place a mismatch warning on this provider.
        /// </summary>
        private void UpdateErrorProviderForPythonClassName()
        {
            string reason = String.Empty;
            mClassNameWarningProvider.SetError(mClassNameComboBox, String.Empty, true);
            mPythonClassNameIsValid = false;

            if (SelectedModules != null)
            {
                if ((PythonOperationType != null && (PythonOperationTypes)PythonOperationType == PythonOperationTypes.PythonOpInvokePrototype)
                    ||
                    (PythonOperationScope != null
                     && (((PythonOperationScopes)PythonOperationScope) == PythonOperationScopes.PythonOpScopeClass
                         || ((PythonOperationScopes)PythonOperationScope) == PythonOperationScopes.PythonOpScopeInstance)))
                {
                    if (mPythonVersionIsValid && mPythonVirtualEnvironmentPathIsValid && mPythonModuleIsValid
                        && !String.IsNullOrEmpty(PythonClassName))
                    {
                        bool found = false;
                        // found records whether any item's text equals the combo text. The
                        // comparison uses string ==, which is case-sensitive.
                        foreach (TSComboBoxItem item in mClassNameComboBox.Items)
                        {
                            if (item.Text == mClassNameComboBox.Text)
                            {
                                found = true;
                            }
                        }

                        if (!found)
                        {
                            reason = Translator.Translate("PANEL_TOOLTIP_CLASS_NOT_FOUND");
                        }
                        else
                        {
                            mPythonClassNameIsValid = true;
                        }
                    }
                }
            }
            
            if (!String.IsNullOrEmpty(reason))
            {
                mClassNameWarningProvider.SetError(mClassNameComboBox, reason, true);
            }
            else
            {
                GetParameterTypeWarnings();
            }
        }

        /// <summary>
        /// Same pattern for the function or attribute name, checked for any operation type once the
        /// first three flags pass and a shared name exists. The not-found message depends on the
        /// type: function text for call, set-specific text for set, general attribute text for get,
        /// and none for invoke prototype.
        /// </summary>
        private void UpdateErrorProviderForPythonAttributeOrFunction()
        {
            string reason = String.Empty;
            mFunctionNameWarningProvider.SetError(mFunctionAndAttributeNameComboBox, string.Empty, true);
            mPythonAttributeOrFunctionNameIsValid = false;

            if (SelectedModules != null && mPythonVersionIsValid && mPythonVirtualEnvironmentPathIsValid && mPythonModuleIsValid && !String.IsNullOrEmpty(PythonAttributeOrFunctionName))
            {
                bool found = false;
                foreach (TSComboBoxItem item in mFunctionAndAttributeNameComboBox.Items)
                {
                    if (item.Text == mFunctionAndAttributeNameComboBox.Text)
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    // The type is read from the combo's SelectedIndex here, not from the shared
                    // step value that PythonOperationType uses.
                    PythonOperationTypes operationType = (PythonOperationTypes)mOperationTypeComboBox.SelectedIndex;
                    if (operationType == PythonOperationTypes.PythonOpCallFunction)
                    {
                        reason = Translator.Translate("PANEL_TOOLTIP_FUNCTION_NOT_FOUND");
                    }
                    else if (operationType == PythonOperationTypes.PythonOpSetProperty)
                    {
                        reason = Translator.Translate("PANEL_TOOLTIP_ATTRIBUTE_NOT_FOUND_FOR_SET_OPERATION");
                    }
                    else if (mOperationTypeComboBox.SelectedIndex != (int)PythonOperationTypes.PythonOpInvokePrototype)
                    {
                        reason = Translator.Translate("PANEL_TOOLTIP_ATTRIBUTE_NOT_FOUND");
                    }
                }
                else
                {
                    mPythonAttributeOrFunctionNameIsValid = true;
                }
            }

            if (!String.IsNullOrEmpty(reason))
            {
                mFunctionNameWarningProvider.SetError(mFunctionAndAttributeNameComboBox, reason, true);
            }
            else
            {
                mFunctionNameWarningProvider.SetError(mFunctionAndAttributeNameComboBox, string.Empty, true);
                GetParameterTypeWarnings();
            }
        }

        /// <summary>
        /// Now iterate through all parameters and identify if the data types do not match...
        /// If so we need to display a tooltip warning.
        /// </summary>
        private void GetParameterTypeWarnings()
        {
            // there is no point in proceeding if the module path or class name has not been successfully prototyped and verified...
            if (!mPythonVersionIsValid || !mPythonVirtualEnvironmentPathIsValid || !mPythonModuleIsValid)
            {
                mFunctionNameWarningProvider.SetError(this.mFunctionAndAttributeNameComboBox, String.Empty, true);
                mClassNameWarningProvider.SetError(this.mClassNameComboBox, String.Empty, true);
                return;
            }

            object operationType = PythonOperationType;
            if (operationType != null)
            {
                switch ((PythonOperationTypes)operationType)
                {
                    // For invoke prototype the mismatch shows on the class combo and requires a
                    // valid class name. For call-function it shows on the name combo and requires
                    // a valid name. Any other type leaves both providers as they were.
                    case PythonOperationTypes.PythonOpInvokePrototype:
                        if (mPythonClassNameIsValid)
                        {
                            string reason = string.Empty;
                            bool readOnly = SelectedSteps.EditManager.ReadOnly;
                            bool isPrototypeIncompatible = false;
                            // A false return from TryGetValue, as when the steps disagree, counts
                            // as incompatible; otherwise the stored value decides. Example:
                            // available and false gives no warning; unavailable gives the mismatch
                            // text, using the read-only wording when editing is read-only.
                            isPrototypeIncompatible = !SelectedModules.IsPrototypeIncompatibleAccessor.TryGetValue(out isPrototypeIncompatible) || isPrototypeIncompatible;
                            if (isPrototypeIncompatible)
                            {
                                string prototypeMismatchTooltip = (readOnly)
                                    ? "PANEL_TOOLTIP_PROTOTYPE_MISMATCH_READONLY"
                                    : "PANEL_TOOLTIP_PROTOTYPE_MISMATCH";
                                reason = Translator.Translate(prototypeMismatchTooltip);
                            }
                            // An empty reason is passed too, which replaces any mismatch warning
                            // left from an earlier call.
                            mClassNameWarningProvider.SetError(this.mClassNameComboBox, reason, readOnly);
                        }
                        break;
                    case PythonOperationTypes.PythonOpCallFunction:
                        if (mPythonAttributeOrFunctionNameIsValid)
                        {
                            string reason = String.Empty;
                            bool readOnly = SelectedSteps.EditManager.ReadOnly;
                            bool isPrototypeIncompatible = false;
                            isPrototypeIncompatible = !SelectedModules.IsPrototypeIncompatibleAccessor.TryGetValue(out isPrototypeIncompatible) || isPrototypeIncompatible;
                            if (isPrototypeIncompatible)
                            {
                                string prototypeMismatchTooltip = (readOnly) ? "PANEL_TOOLTIP_PROTOTYPE_MISMATCH_READONLY" : "PANEL_TOOLTIP_PROTOTYPE_MISMATCH";
                                reason = Translator.Translate(prototypeMismatchTooltip);
                            }
                            mFunctionNameWarningProvider.SetError(this.mFunctionAndAttributeNameComboBox, reason, readOnly);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Returns a parameter's module based on its parent's path full path.
        /// </summary>
        private static PythonModule GetParameterModule(PythonParameter parameter)
        {
            // Walks up three parents: parameter to its arguments container, then to the parameters
            // container, then to the module. A missing level, or a top object that is not a
            // PythonModule, gives null.
            PythonModule pythonModule = null;
            PropertyObject argumentsPropertyObject = parameter.AsPropertyObject().Parent;
            if (argumentsPropertyObject != null)
            {
                PropertyObject parametersPropertyObject = argumentsPropertyObject.Parent;
                if (parametersPropertyObject != null)
                {
                    pythonModule = parametersPropertyObject.Parent as PythonModule;
                }
            }
            return pythonModule;
        }

        /// <summary>
        /// Returns a parameter index based on its parent module.
        /// </summary>
        private static int GetParameterIndex(PropertyObject parameterAsPropertyObject)
        {
            // Counts from the start of the module's Parameters, so the return value is 0 and the
            // first argument is 1; matching is by reference. The result is -1 when the module is
            // not found or the parameter is not in its collection.
            PythonParameter parameter = parameterAsPropertyObject as PythonParameter;

            int parameterIndex = -1;
            PythonModule parentModule = GetParameterModule(parameter);
            if (parentModule != null)
            {
                int counter = 0;
                foreach (PythonParameter p in parentModule.Parameters)
                {
                    if (p == parameter)
                    {
                        parameterIndex = counter;
                        break;
                    }
                    counter++;
                }
            }

            return parameterIndex;
        }

        #region Parameter manipulation

        /// <summary>
        /// Select the parameter/row in the property panel.
        /// </summary>
        private void SelectParameterRow(int parameterIndex)
        {
            // Clamps an index past the end to the last row. Example: with 3 rows, index 5 becomes
            // 2.
            if (parameterIndex >= Parameters.Count)
            {
                parameterIndex = Parameters.Count - 1;
            }
            mParametersPropertyPanel.SelectSingleRow(parameterIndex);
        }

        /// <summary>
        /// This method calls the "Move Parameter" method on the collection...
        /// 
        /// BeforeInvoke switches back the focus to the propertyPanel if the textbox was in "editing mode".
        /// Setting the focus in this method category select the row and the item in "editing mode". Calling BeforeInvoke now would cause to de-select the item. (the "new" focus is here)
        /// </summary>
        /// <param name="oldIndex">Move the parameter at this index.</param>
        /// <param name="newIndex">Move to this position.</param>
        /// <param name="button">Button clicked</param>
        private void MoveParameter(int oldIndex, int newIndex, PropertyPanelControlEditButton button)
        {
            // The invoker comes from the module collection of the root step collection, not from
            // SelectedModules.
            ModifyingMethodInvoker moveParameterInvoker = ((Parameters.RootCollection as StepCollection).Modules as PythonModuleCollection).MoveParameterInvoker;

            button.BeforeInvoke(newIndex);

            // The grid is refreshed and the row reselected only when the invoker reports success.
            if (moveParameterInvoker.Invoke(button, oldIndex, newIndex))
            {
                mParametersPropertyPanelManager.Refresh();
                SelectParameterRow(newIndex);
                
                // now refresh the tool-tip... i.e. warning icon!
                GetParameterTypeWarnings();
            }
        }

        private void RemoveParameter(int index)
        {
            ModifyingMethodInvoker deletePythonParameterInvoker = ((Parameters.RootCollection as StepCollection).Modules as PythonModuleCollection).DeleteParameterInvoker;

            // selectIndex is the row to focus once the deletion is done, so removing the last row
            // moves it back by one. Example: with 4 rows, removing index 3 gives selectIndex 2.
            // After the delete, SelectParameterRow(3) is also clamped to 2, so both agree.
            int selectIndex = index;
            if (selectIndex >= Parameters.Count - 1)
            {
                selectIndex = Parameters.Count - 2;
            }

            mRemoveParameterButton.BeforeInvoke(selectIndex);

            if (deletePythonParameterInvoker.Invoke(mRemoveParameterButton, index))
            {
                mParametersPropertyPanelManager.Refresh();
                SelectParameterRow(index);
                
                // now refresh the tool-tip... i.e. warning icon!
                GetParameterTypeWarnings();
            }
        }

        /// <summary>
        /// Inserts at the given index, which the button handler sets to the row after the
        /// selection. With row 0 selected, the new argument goes in at index 1.
        /// </summary>
        private void AddParameter(int index)
        {
            ModifyingMethodInvoker newPythonParameterInvoker = ((Parameters.RootCollection as StepCollection).Modules as PythonModuleCollection).NewParameterInvoker;

            mAddParameterButton.BeforeInvoke(index);

            if (newPythonParameterInvoker.Invoke(mAddParameterButton, index))
            {
                mParametersPropertyPanelManager.Refresh();
                SelectParameterRow(index);
                
                // now refresh the tool-tip... i.e. warning icon!
                GetParameterTypeWarnings();
            }
        }

        /// <summary>
        /// Return True if the control "this" refers to the first element (index 0) of the parameter collection.
        /// </summary>
        private bool IsReturnValue(PythonParameterAccessor parameterAccessor)
        {
            // Compares by reference against the first row's accessor. An empty collection means no
            // row counts as the return value.
            IPropertyCollectionAccessor parameters = mParametersPropertyPanelManager.RootData.CollectionAccessor;
            return (parameters.Count > 0 && (object)parameters[0] == (object)parameterAccessor);
        }

        #endregion

        #region Layout Managements - Save/Restore Layout

        /// <summary>
        /// Captures the current column widths so that a caller can restore them later with
        /// SetLayout.
        /// </summary>
        public PythonPanelLayout GetLayout()
        {
            return new PythonPanelLayout(mParametersPropertyPanel.Columns);
        }

        /// <summary>
        /// Name, Type and Value widths are always applied. The Log width goes to the Log column
        /// when logging is supported, and is otherwise added onto Value. Example: Value 200 and Log
        /// 60 with logging off give a Value width of 260.
        /// </summary>
        public void SetLayout(PythonPanelLayout layout)
        {
            mParametersPropertyPanel.Columns.GetColumnById(ColumnID.Name).Width = layout.mNameColumnWidth;
            mParametersPropertyPanel.Columns.GetColumnById(ColumnID.Type).Width = layout.mTypeColumnWidth;
            
            mParametersPropertyPanel.Columns.GetColumnById(ColumnID.Value).Width = layout.mValueColumnWidth;

            if (SupportsParameterLogging)
            {
                mParametersPropertyPanel.Columns.GetColumnById(ColumnID.Log).Width = layout.mLogColumnWidth;
            }
            else
            {
                mParametersPropertyPanel.Columns.GetColumnById(ColumnID.Value).Width += layout.mLogColumnWidth;
            }
        }

        #endregion

        #region Control Events
        /// <summary>
        /// Every combo box created for a return-value type cell gets the commit handler. The
        /// non-return binder below attaches the same handler.
        /// </summary>
        private void ReturnValueCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            (e.Control as TSComboBox).CommittedValue +=
                ParameterTypeComboBox_CommittedValue;
        }

        private void NonReturnValueCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            (e.Control as TSComboBox).CommittedValue +=
                ParameterTypeComboBox_CommittedValue;
        }

        private void ParameterTypeComboBox_CommittedValue(object sender, EventArgs e)
        {
            // Invalidate repaints the grid so the newly committed category shows at once.
            mParametersPropertyPanel.Invalidate();

            // In the situation where one of the "Parameter Categories" has been selected and the string
            // edit field is currently being edited..., closing the Step Settings form results in the edit text
            // field being cleared!...
            
            // end the edit first :
            SelectedSteps.EditManager.EndEdit();

            // now begin the edit again... 
            SelectedSteps.EditManager.BeginEdit(null);
            
            // recreate the input windows (dramatically stops the text edit window from flashing...)
             mParametersPropertyPanel.RecreateInputWindows();
        }

        /// <summary>
        /// A new module path reruns the chain from the module check onward. The version and
        /// environment flags are kept as they are, and the parameter grid is not refreshed here.
        /// </summary>
        private void mModulePathControl_CommittedValue(object sender, EventArgs e)
        {
            EnableViewButton();
            UpdateErrorProviderForPythonModule();
            PopulateClassNames();
            PopulateFunctionOrAttributeNames();
            UpdateErrorProviderForPythonClassName();
            UpdateErrorProviderForPythonAttributeOrFunction();
            EnableReloadModuleButton();
        }

        /// <summary>
        /// A null evaluation type id leaves the default evaluation types in place. Only the return
        /// value row accepts an empty expression.
        /// </summary>
        private void valueExprCellBinder_GetEvaluationArgs(object sender, GetEvaluationArgsEventArgs e)
        {
            PythonParameterAccessor parameterAccessor = e.PropertySource as PythonParameterAccessor;
            object typeId = parameterAccessor.ValidEvaluationTypesAccessor.Value;

            if (typeId != null)
            {
                e.EvaluationArgs.ValidEvaluationTypes = (EvaluationTypes)typeId;
            }

            e.EvaluationArgs.AllowEmpty = (IsReturnValue(parameterAccessor));
        }
        private void mAddParameterButton_Click(object sender, EventArgs e)
        {
            AddParameter(SelectedParameterIndex + 1);
        }

        private void mRemoveParameterButton_Click(object sender, EventArgs e)
        {
            RemoveParameter(SelectedParameterIndex);
        }

        /// <summary>
        /// Up moves a row to index - 1 and Down to index + 1. EnableParameterButtons already stops
        /// row 0 from moving, row 1 from moving up, and the last row from moving down.
        /// </summary>
        private void mMoveParameterUpButton_Click(object sender, EventArgs e)
        {
            MoveParameter(SelectedParameterIndex, SelectedParameterIndex - 1, mMoveParameterUpButton);
        }

        private void mMoveParameterDownButton_Click(object sender, EventArgs e)
        {
            MoveParameter(SelectedParameterIndex, SelectedParameterIndex + 1, mMoveParameterDownButton);
        }

        private void mParametersPropertyPanel_SelectedRowChanged(object sender, SelectionChangedEventArgs e)
        {
            EnableParameterButtons();
        }

        /// <summary>
        /// Scope affects both lists, since module scope drops the class name. Both lists are
        /// refilled before their checks run.
        /// </summary>
        private void mOperationScopeComboBox_CommittedValue(object sender, EventArgs e)
        {
            PopulateClassNames();
            PopulateFunctionOrAttributeNames();            

            UpdateErrorProviderForPythonClassName();
            UpdateErrorProviderForPythonAttributeOrFunction();
            EnableControls();
        }

        /// <summary>
        /// Switching to call-function or invoke prototype reloads the prototype with forceModified
        /// true before the lists and warnings are rebuilt. Switching to get or set attribute does
        /// not reload. The grid is refreshed in every case.
        /// </summary>
        private void mOperationTypeComboBox_CommittedValue(object sender, EventArgs e)
        {
            PythonOperationTypes operationType = (PythonOperationTypes) mOperationTypeComboBox.SelectedIndex;

            if (operationType == PythonOperationTypes.PythonOpCallFunction ||
                operationType == PythonOperationTypes.PythonOpInvokePrototype)
            {
                ResolvePrototype(null, true);
            }

            UpdateNameOfFunctionOrAttributeLabel();
            PopulateClassNames();
            PopulateFunctionOrAttributeNames();

            UpdateErrorProviderForPythonClassName();
            UpdateErrorProviderForPythonAttributeOrFunction();
            
            RefreshParametersPanel();
            EnableControls();
        }

        /// <summary>
        /// The name's validity is rechecked against the current items without refilling them. The
        /// prototype reload for a new function name happens in the name specifier's SetValue.
        /// </summary>
        private void mFunctionAndAttributeNameComboBox_CommittedValue(object sender, EventArgs e)
        {
            UpdateErrorProviderForPythonAttributeOrFunction();
            RefreshParametersPanel();
            EnableControls();
        }

        private void mAdvancedSettingsButton_Click(object sender, EventArgs e)
        {
            ShowForm(mAdvancedSettingsFormID);
        }

        /// <summary>
        /// Pressing either warning icon reloads the prototype, using that provider's blinking
        /// control as the undo control.
        /// </summary>
        private void mFunctionNameErrorProvider_Press(object sender, EventArgs e)
        {
            OnReloadPrototypeButtonClicked(mFunctionNameWarningProvider.GetBlinkingControl(mFunctionAndAttributeNameComboBox));
        }

        private void mClassNameErrorProvider_Press(object sender, EventArgs e)
        {
            OnReloadPrototypeButtonClicked(mClassNameWarningProvider.GetBlinkingControl(mClassNameComboBox));
        }

        /// <summary>
        /// After the reload, the version, environment, module, class and name flags are all
        /// recomputed. The class and function lists are not refilled here, so the name checks use
        /// the items already loaded.
        /// </summary>
        private void mReloadModuleButton_Click(object sender, EventArgs e)
        {
            OnReloadPrototypeButtonClicked(mReloadModuleButton);

            mPythonVersionIsValid = mPythonVirtualEnvironmentPathIsValid = mPythonModuleIsValid = mPythonClassNameIsValid = mPythonAttributeOrFunctionNameIsValid = false;
            UpdateErrorProviderForPythonVersionAndVirtualEnvPath();
            UpdateErrorProviderForPythonModule();
            UpdateErrorProviderForPythonClassName();
            UpdateErrorProviderForPythonAttributeOrFunction();
        }

        /// <summary>
        /// Starts the configured viewer on the module. A custom location that the engine's FindFile
        /// cannot find with prompting disabled, and that File.Exists also rejects, stops with an
        /// error. The arguments must contain the default arguments text, which is replaced by the
        /// quoted module path. An empty location means the default viewer location.
        /// </summary>
        private void mViewModuleButton_Click(object sender, EventArgs e)
        {
            string messageTitle = MiscUtil.RString(Engine, "PYTHON_ADAPTER", "MODULE_VIEWER_APP_CAPTION");

            // 1- Validate the module viewer app location.
            string invalidLocationMessage;
            // An empty location, or one equal to the default location ignoring case, skips the
            // existence check.
            if (!String.IsNullOrEmpty(mModuleViewerSettingsFile.ModuleViewerAppLocation) &&
                !MiscUtil.StringEqualsIgnoreCase(mModuleViewerSettingsFile.ModuleViewerAppLocation,
                    mModuleViewerSettingsFile.PythonModuleViewerAppDefaultLocation))
            {
                string resolvedPath = String.Empty;
                bool userCancelled;
                if (!Engine.FindFile(
                    mModuleViewerSettingsFile.ModuleViewerAppLocation,
                    out resolvedPath,
                    out userCancelled,
                    FindFilePromptOptions.FindFile_PromptDisable,
                    FindFileSearchListOptions.FindFile_AddDirToSrchList_No,
                    false,
                    Type.Missing) && !File.Exists(mModuleViewerSettingsFile.ModuleViewerAppLocation))
                {
                    invalidLocationMessage = MiscUtil.RString(Engine, "PYTHON_ADAPTER",
                        "MODULE_VIEWER_APP_CANNOT_BE_FOUND");
                    invalidLocationMessage += MiscUtil.RString(Engine, "PYTHON_ADAPTER",
                        "MODULE_VIEWER_APP_CONFIG_INFO");

                    MiscUtil.DisplayErrorMessage(messageTitle, invalidLocationMessage);
                    return;
                }
            }

            // 2- Validate the module viewer app arguments.
            if (String.IsNullOrEmpty(mModuleViewerSettingsFile.ModuleViewerAppArguments)
                || !mModuleViewerSettingsFile.ModuleViewerAppArguments.Contains(
                    mModuleViewerSettingsFile.PythonModuleViewerAppDefaultArguments))
            {
                string invalidArgumentsMessage = MiscUtil.RString(Engine, "PYTHON_ADAPTER",
                    "MODULE_VIEWER_APP_ARGS_MUST_CONTAIN_MODULE_PATH");
                invalidArgumentsMessage = invalidArgumentsMessage.Replace("%1",
                    mModuleViewerSettingsFile.PythonModuleViewerAppDefaultArguments);
                invalidArgumentsMessage += MiscUtil.RString(Engine, "PYTHON_ADAPTER",
                    "MODULE_VIEWER_APP_CONFIG_INFO");

                MiscUtil.DisplayErrorMessage(messageTitle, invalidArgumentsMessage);
                return;
            }

            string appLocation = String.IsNullOrEmpty(mModuleViewerSettingsFile.ModuleViewerAppLocation)
                ? mModuleViewerSettingsFile.PythonModuleViewerAppDefaultLocation
                : mModuleViewerSettingsFile.ModuleViewerAppLocation;

            string moduleAbsolutePath = mModulePathControl.AbsolutePath;
            if (Directory.Exists(moduleAbsolutePath))
            {
                moduleAbsolutePath = Path.Combine(moduleAbsolutePath, mInitFileName);
            }
            string appArguments = mModuleViewerSettingsFile.ModuleViewerAppArguments;
            // Every occurrence of the default arguments text is replaced. The quotes keep a path
            // that contains spaces together as one argument.
            appArguments = appArguments.Replace(mModuleViewerSettingsFile.PythonModuleViewerAppDefaultArguments, "\"" + moduleAbsolutePath + "\"");

            Process.Start(appLocation, " " + appArguments);
        }

        /// <summary>
        /// For invoke prototype a new class changes the prototype, so it is reloaded with
        /// forceModified true. The function list is refilled because, at class or instance scope,
        /// the class determines which names the adapter returns.
        /// </summary>
        private void mClassNameComboBox_CommittedValue(object sender, EventArgs e)
        {
            if (mOperationTypeComboBox.SelectedIndex == (int)PythonOperationTypes.PythonOpInvokePrototype)
            {
                ResolvePrototype(null, true);
            }
            PopulateFunctionOrAttributeNames();
            UpdateErrorProviderForPythonClassName();
            UpdateErrorProviderForPythonAttributeOrFunction();
            RefreshParametersPanel();
            EnableControls();
        }
        #endregion

        #endregion

        #endregion

        #region Python specific

        /// <summary>
        /// Created on first use and then shared by every panel.
        /// PythonOperationTypePropertySpecifier holds no reference to a panel, so one instance can
        /// serve them all.
        /// </summary>
        internal static IPropertySpecifier PythonOperationTypeSpecifier
        {
            get
            {
                return sPythonOperationTypeSpecifier ??
                       (sPythonOperationTypeSpecifier = new PythonOperationTypePropertySpecifier());
            }
        }

        private static IPropertySpecifier sPythonOperationTypeSpecifier;

        #endregion

        /// <summary>
        /// Disposes the designer container, which owns the four error providers created with it,
        /// and then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Control Initialization

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary> 
        /// Required method for Designer support 
        /// - do not modify the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepPythonModuleSettingsCtrl));
            this.mPythonPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mParametersContainerPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mParametersPropertyPanel = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl();
            this.mButtonPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mMoveParameterDownButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
            this.mAddParameterButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
            this.mRemoveParameterButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
            this.mMoveParameterUpButton = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControlEditButton();
            this.mConfigurationPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mOperationPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mClassInstancePanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mClassInstanceExpressionTextBox = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
            this.mClassInstanceLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mClassFunctionSplitter = new NationalInstruments.TestStand.SeqEdit.Support.TSSplitContainer();
            this.mClassNameComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mClassNameLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mFunctionAndAttributeNameComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mFunctionAndAttributeNameLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mOperationSplitter = new NationalInstruments.TestStand.SeqEdit.Support.TSSplitContainer();
            this.mOperationScopeLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mOperationScopeComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mOperationTypeComboBox = new NationalInstruments.TestStand.SeqEdit.Support.TSComboBox();
            this.mOperationTypeLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mModulePanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mPathControlPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mModulePathLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
            this.mModulePathControl = new NationalInstruments.TestStand.SeqEdit.Support.PathControl();
            this.mButtonsPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
            this.mViewModuleButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mAdvancedSettingsButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mReloadModuleButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mVersionAndVirtualEnvPathErrorProvider = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
            this.mModuleErrorProvider = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
            this.mFunctionNameWarningProvider = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
            this.mClassNameWarningProvider = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
            this.mPythonPanel.SuspendLayout();
            this.mParametersContainerPanel.SuspendLayout();
            this.mButtonPanel.SuspendLayout();
            this.mConfigurationPanel.SuspendLayout();
            this.mOperationPanel.SuspendLayout();
            this.mClassInstancePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mClassInstanceExpressionTextBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mClassFunctionSplitter)).BeginInit();
            this.mClassFunctionSplitter.Panel1.SuspendLayout();
            this.mClassFunctionSplitter.Panel2.SuspendLayout();
            this.mClassFunctionSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mClassNameComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFunctionAndAttributeNameComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mOperationSplitter)).BeginInit();
            this.mOperationSplitter.Panel1.SuspendLayout();
            this.mOperationSplitter.Panel2.SuspendLayout();
            this.mOperationSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mOperationScopeComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mOperationTypeComboBox)).BeginInit();
            this.mModulePanel.SuspendLayout();
            this.mPathControlPanel.SuspendLayout();
            this.mButtonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mPythonPanel
            // 
            this.mPythonPanel.Controls.Add(this.mParametersContainerPanel);
            this.mPythonPanel.Controls.Add(this.mConfigurationPanel);
            this.mPythonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mPythonPanel.Location = new System.Drawing.Point(0, 0);
            this.mPythonPanel.Name = "mPythonPanel";
            this.mPythonPanel.Size = new System.Drawing.Size(720, 310);
            this.mPythonPanel.TabIndex = 0;
            // 
            // mParametersContainerPanel
            // 
            this.mParametersContainerPanel.Controls.Add(this.mParametersPropertyPanel);
            this.mParametersContainerPanel.Controls.Add(this.mButtonPanel);
            this.mParametersContainerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mParametersContainerPanel.Location = new System.Drawing.Point(0, 124);
            this.mParametersContainerPanel.Name = "mParametersContainerPanel";
            this.mParametersContainerPanel.Size = new System.Drawing.Size(720, 186);
            this.mParametersContainerPanel.TabIndex = 4;
            // 
            // mParametersPropertyPanel
            // 
            this.mParametersPropertyPanel.AutomaticStateHandling = false;
            this.mParametersPropertyPanel.BackColor = System.Drawing.SystemColors.Window;
            this.mParametersPropertyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mParametersPropertyPanel.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mParametersPropertyPanel.Location = new System.Drawing.Point(0, 0);
            this.mParametersPropertyPanel.Name = "mParametersPropertyPanel";
            this.mParametersPropertyPanel.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mParametersPropertyPanel.Size = new System.Drawing.Size(690, 186);
            this.mParametersPropertyPanel.TabIndex = 0;
            this.mParametersPropertyPanel.SelectedRowChanged += new DragonNet.SelectionChangeEventHandler(this.mParametersPropertyPanel_SelectedRowChanged);
            // 
            // mButtonPanel
            // 
            this.mButtonPanel.Controls.Add(this.mMoveParameterDownButton);
            this.mButtonPanel.Controls.Add(this.mAddParameterButton);
            this.mButtonPanel.Controls.Add(this.mRemoveParameterButton);
            this.mButtonPanel.Controls.Add(this.mMoveParameterUpButton);
            this.mButtonPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.mButtonPanel.Location = new System.Drawing.Point(690, 0);
            this.mButtonPanel.Name = "mButtonPanel";
            this.mButtonPanel.Size = new System.Drawing.Size(30, 186);
            this.mButtonPanel.TabIndex = 1;
            // 
            // mMoveParameterDownButton
            // 
            this.mMoveParameterDownButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mMoveParameterDownButton.CommandDescription = "MOVE_DOWN_COMMAND";
            this.mMoveParameterDownButton.ImageIndex = 3;
            this.mMoveParameterDownButton.Location = new System.Drawing.Point(3, 84);
            this.mMoveParameterDownButton.Name = "mMoveParameterDownButton";
            this.mMoveParameterDownButton.PropertyPanelControl = this.mParametersPropertyPanel;
            this.mMoveParameterDownButton.Size = new System.Drawing.Size(24, 24);
            this.mMoveParameterDownButton.TabIndex = 3;
            this.mMoveParameterDownButton.Text = "D";
            this.mMoveParameterDownButton.ToolTipText = "MOVE_DOWN_COMMAND";
            this.mMoveParameterDownButton.UseVisualStyleBackColor = true;
            this.mMoveParameterDownButton.Click += new System.EventHandler(this.mMoveParameterDownButton_Click);
            // 
            // mAddParameterButton
            // 
            this.mAddParameterButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mAddParameterButton.CommandDescription = "ADD_PARAM_COMMAND";
            this.mAddParameterButton.ImageIndex = 0;
            this.mAddParameterButton.Location = new System.Drawing.Point(3, 3);
            this.mAddParameterButton.Name = "mAddParameterButton";
            this.mAddParameterButton.PropertyPanelControl = this.mParametersPropertyPanel;
            this.mAddParameterButton.Size = new System.Drawing.Size(24, 24);
            this.mAddParameterButton.TabIndex = 0;
            this.mAddParameterButton.Text = "+";
            this.mAddParameterButton.ToolTipText = "ADD_PARAM_COMMAND";
            this.mAddParameterButton.UseVisualStyleBackColor = true;
            this.mAddParameterButton.Click += new System.EventHandler(this.mAddParameterButton_Click);
            // 
            // mRemoveParameterButton
            // 
            this.mRemoveParameterButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemoveParameterButton.CommandDescription = "REMOVE_PARAM_COMMAND";
            this.mRemoveParameterButton.ImageIndex = 1;
            this.mRemoveParameterButton.Location = new System.Drawing.Point(3, 30);
            this.mRemoveParameterButton.Name = "mRemoveParameterButton";
            this.mRemoveParameterButton.PropertyPanelControl = this.mParametersPropertyPanel;
            this.mRemoveParameterButton.Size = new System.Drawing.Size(24, 24);
            this.mRemoveParameterButton.TabIndex = 1;
            this.mRemoveParameterButton.Text = "-";
            this.mRemoveParameterButton.ToolTipText = "REMOVE_PARAM_COMMAND";
            this.mRemoveParameterButton.UseVisualStyleBackColor = true;
            this.mRemoveParameterButton.Click += new System.EventHandler(this.mRemoveParameterButton_Click);
            // 
            // mMoveParameterUpButton
            // 
            this.mMoveParameterUpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mMoveParameterUpButton.CommandDescription = "MOVE_UP_COMMAND";
            this.mMoveParameterUpButton.ImageIndex = 2;
            this.mMoveParameterUpButton.Location = new System.Drawing.Point(3, 57);
            this.mMoveParameterUpButton.Name = "mMoveParameterUpButton";
            this.mMoveParameterUpButton.PropertyPanelControl = this.mParametersPropertyPanel;
            this.mMoveParameterUpButton.Size = new System.Drawing.Size(24, 24);
            this.mMoveParameterUpButton.TabIndex = 2;
            this.mMoveParameterUpButton.Text = "U";
            this.mMoveParameterUpButton.ToolTipText = "MOVE_UP_COMMAND";
            this.mMoveParameterUpButton.UseVisualStyleBackColor = true;
            this.mMoveParameterUpButton.Click += new System.EventHandler(this.mMoveParameterUpButton_Click);
            // 
            // mConfigurationPanel
            // 
            this.mConfigurationPanel.Controls.Add(this.mOperationPanel);
            this.mConfigurationPanel.Controls.Add(this.mModulePanel);
            this.mConfigurationPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mConfigurationPanel.Location = new System.Drawing.Point(0, 0);
            this.mConfigurationPanel.Name = "mConfigurationPanel";
            this.mConfigurationPanel.Size = new System.Drawing.Size(720, 124);
            this.mConfigurationPanel.TabIndex = 0;
            // 
            // mOperationPanel
            // 
            this.mOperationPanel.Controls.Add(this.mClassInstancePanel);
            this.mOperationPanel.Controls.Add(this.mClassFunctionSplitter);
            this.mOperationPanel.Controls.Add(this.mOperationSplitter);
            this.mOperationPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mOperationPanel.Location = new System.Drawing.Point(0, 47);
            this.mOperationPanel.Margin = new System.Windows.Forms.Padding(0);
            this.mOperationPanel.Name = "mOperationPanel";
            this.mOperationPanel.Size = new System.Drawing.Size(720, 77);
            this.mOperationPanel.TabIndex = 1;
            // 
            // mClassInstancePanel
            // 
            this.mClassInstancePanel.Controls.Add(this.mClassInstanceExpressionTextBox);
            this.mClassInstancePanel.Controls.Add(this.mClassInstanceLabel);
            this.mClassInstancePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mClassInstancePanel.Location = new System.Drawing.Point(0, 50);
            this.mClassInstancePanel.Name = "mClassInstancePanel";
            this.mClassInstancePanel.Size = new System.Drawing.Size(720, 28);
            this.mClassInstancePanel.TabIndex = 2;
            // 
            // mClassInstanceExpressionTextBox
            // 
            this.mClassInstanceExpressionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mClassInstanceExpressionTextBox.CommandDescription = "CHANGE_CLASS_INSTANCE";
            this.mClassInstanceExpressionTextBox.Label = this.mClassInstanceLabel;
            this.mClassInstanceExpressionTextBox.Location = new System.Drawing.Point(127, 3);
            this.mClassInstanceExpressionTextBox.Name = "mClassInstanceExpressionTextBox";
            this.mClassInstanceExpressionTextBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mClassInstanceExpressionTextBox.OcxState")));
            this.mClassInstanceExpressionTextBox.Size = new System.Drawing.Size(590, 19);
            this.mClassInstanceExpressionTextBox.TabIndex = 1;
            // 
            // mClassInstanceLabel
            // 
            this.mClassInstanceLabel.Location = new System.Drawing.Point(6, 6);
            this.mClassInstanceLabel.Name = "mClassInstanceLabel";
            this.mClassInstanceLabel.Size = new System.Drawing.Size(101, 13);
            this.mClassInstanceLabel.TabIndex = 0;
            this.mClassInstanceLabel.Text = "CLASS_INSTANCE";
            // 
            // mClassFunctionSplitter
            // 
            this.mClassFunctionSplitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.mClassFunctionSplitter.IsSplitterFixed = true;
            this.mClassFunctionSplitter.Location = new System.Drawing.Point(0, 22);
            this.mClassFunctionSplitter.Name = "mClassFunctionSplitter";
            // 
            // mClassFunctionSplitter.Panel1
            // 
            this.mClassFunctionSplitter.Panel1.Controls.Add(this.mClassNameComboBox);
            this.mClassFunctionSplitter.Panel1.Controls.Add(this.mClassNameLabel);
            // 
            // mClassFunctionSplitter.Panel2
            // 
            this.mClassFunctionSplitter.Panel2.Controls.Add(this.mFunctionAndAttributeNameComboBox);
            this.mClassFunctionSplitter.Panel2.Controls.Add(this.mFunctionAndAttributeNameLabel);
            this.mClassFunctionSplitter.Size = new System.Drawing.Size(720, 28);
            this.mClassFunctionSplitter.SplitterDistance = 356;
            this.mClassFunctionSplitter.TabIndex = 1;
            // 
            // mClassNameComboBox
            // 
            this.mClassNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mClassNameComboBox.CommandDescription = "CHANGE_CLASS_NAME";
            this.mClassNameComboBox.HighlightNonDefaultValues = false;
            this.mClassNameComboBox.Label = this.mClassNameLabel;
            this.mClassNameComboBox.Location = new System.Drawing.Point(127, 5);
            this.mClassNameComboBox.Name = "mClassNameComboBox";
            this.mClassNameComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mClassNameComboBox.OcxState")));
            this.mClassNameComboBox.Size = new System.Drawing.Size(226, 19);
            this.mClassNameComboBox.TabIndex = 1;
            this.mClassNameComboBox.CommittedValue += new System.EventHandler(this.mClassNameComboBox_CommittedValue);
            // 
            // mClassNameLabel
            // 
            this.mClassNameLabel.Location = new System.Drawing.Point(6, 6);
            this.mClassNameLabel.Name = "mClassNameLabel";
            this.mClassNameLabel.Size = new System.Drawing.Size(78, 13);
            this.mClassNameLabel.TabIndex = 0;
            this.mClassNameLabel.Text = "CLASS_NAME";
            // 
            // mFunctionAndAttributeNameComboBox
            // 
            this.mFunctionAndAttributeNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFunctionAndAttributeNameComboBox.CommandDescription = "CHANGE_FUNCTION_NAME";
            this.mFunctionAndAttributeNameComboBox.HighlightNonDefaultValues = false;
            this.mFunctionAndAttributeNameComboBox.Label = this.mFunctionAndAttributeNameLabel;
            this.mFunctionAndAttributeNameComboBox.Location = new System.Drawing.Point(130, 5);
            this.mFunctionAndAttributeNameComboBox.Name = "mFunctionAndAttributeNameComboBox";
            this.mFunctionAndAttributeNameComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mFunctionAndAttributeNameComboBox.OcxState")));
            this.mFunctionAndAttributeNameComboBox.Size = new System.Drawing.Size(227, 19);
            this.mFunctionAndAttributeNameComboBox.TabIndex = 1;
            this.mFunctionAndAttributeNameComboBox.CommittedValue += new System.EventHandler(this.mFunctionAndAttributeNameComboBox_CommittedValue);
            // 
            // mFunctionAndAttributeNameLabel
            // 
            this.mFunctionAndAttributeNameLabel.Location = new System.Drawing.Point(19, 8);
            this.mFunctionAndAttributeNameLabel.Name = "mFunctionAndAttributeNameLabel";
            this.mFunctionAndAttributeNameLabel.Size = new System.Drawing.Size(99, 13);
            this.mFunctionAndAttributeNameLabel.TabIndex = 0;
            this.mFunctionAndAttributeNameLabel.Text = "FUNCTION_NAME";
            // 
            // mOperationSplitter
            // 
            this.mOperationSplitter.Dock = System.Windows.Forms.DockStyle.Top;
            this.mOperationSplitter.IsSplitterFixed = true;
            this.mOperationSplitter.Location = new System.Drawing.Point(0, 0);
            this.mOperationSplitter.Name = "mOperationSplitter";
            // 
            // mOperationSplitter.Panel1
            // 
            this.mOperationSplitter.Panel1.Controls.Add(this.mOperationScopeLabel);
            this.mOperationSplitter.Panel1.Controls.Add(this.mOperationScopeComboBox);
            // 
            // mOperationSplitter.Panel2
            // 
            this.mOperationSplitter.Panel2.Controls.Add(this.mOperationTypeComboBox);
            this.mOperationSplitter.Panel2.Controls.Add(this.mOperationTypeLabel);
            this.mOperationSplitter.Size = new System.Drawing.Size(720, 22);
            this.mOperationSplitter.SplitterDistance = 355;
            this.mOperationSplitter.TabIndex = 0;
            // 
            // mOperationScopeLabel
            // 
            this.mOperationScopeLabel.Location = new System.Drawing.Point(5, 6);
            this.mOperationScopeLabel.Name = "mOperationScopeLabel";
            this.mOperationScopeLabel.Size = new System.Drawing.Size(112, 13);
            this.mOperationScopeLabel.TabIndex = 0;
            this.mOperationScopeLabel.Text = "OPERATION_SCOPE";
            // 
            // mOperationScopeComboBox
            // 
            this.mOperationScopeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mOperationScopeComboBox.CommandDescription = "CHANGE_OPERATION_SCOPE";
            this.mOperationScopeComboBox.HighlightNonDefaultValues = false;
            this.mOperationScopeComboBox.Label = this.mOperationScopeLabel;
            this.mOperationScopeComboBox.Location = new System.Drawing.Point(127, 3);
            this.mOperationScopeComboBox.Name = "mOperationScopeComboBox";
            this.mOperationScopeComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mOperationScopeComboBox.OcxState")));
            this.mOperationScopeComboBox.Size = new System.Drawing.Size(227, 19);
            this.mOperationScopeComboBox.TabIndex = 1;
            this.mOperationScopeComboBox.CommittedValue += new System.EventHandler(this.mOperationScopeComboBox_CommittedValue);
            // 
            // mOperationTypeComboBox
            // 
            this.mOperationTypeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mOperationTypeComboBox.CommandDescription = "CHANGE_OPERATION_TYPE";
            this.mOperationTypeComboBox.HighlightNonDefaultValues = false;
            this.mOperationTypeComboBox.Label = this.mOperationTypeLabel;
            this.mOperationTypeComboBox.Location = new System.Drawing.Point(132, 3);
            this.mOperationTypeComboBox.Name = "mOperationTypeComboBox";
            this.mOperationTypeComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mOperationTypeComboBox.OcxState")));
            this.mOperationTypeComboBox.Size = new System.Drawing.Size(226, 19);
            this.mOperationTypeComboBox.TabIndex = 1;
            this.mOperationTypeComboBox.CommittedValue += new System.EventHandler(this.mOperationTypeComboBox_CommittedValue);
            // 
            // mOperationTypeLabel
            // 
            this.mOperationTypeLabel.Location = new System.Drawing.Point(20, 6);
            this.mOperationTypeLabel.Name = "mOperationTypeLabel";
            this.mOperationTypeLabel.Size = new System.Drawing.Size(104, 13);
            this.mOperationTypeLabel.TabIndex = 0;
            this.mOperationTypeLabel.Text = "OPERATION_TYPE";
            // 
            // mModulePanel
            // 
            this.mModulePanel.Controls.Add(this.mPathControlPanel);
            this.mModulePanel.Controls.Add(this.mButtonsPanel);
            this.mModulePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.mModulePanel.Location = new System.Drawing.Point(0, 0);
            this.mModulePanel.Name = "mModulePanel";
            this.mModulePanel.Size = new System.Drawing.Size(720, 47);
            this.mModulePanel.TabIndex = 0;
            // 
            // mPathControlPanel
            // 
            this.mPathControlPanel.Controls.Add(this.mModulePathLabel);
            this.mPathControlPanel.Controls.Add(this.mModulePathControl);
            this.mPathControlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mPathControlPanel.Location = new System.Drawing.Point(0, 0);
            this.mPathControlPanel.Name = "mPathControlPanel";
            this.mPathControlPanel.Size = new System.Drawing.Size(640, 47);
            this.mPathControlPanel.TabIndex = 0;
            // 
            // mModulePathLabel
            // 
            this.mModulePathLabel.Location = new System.Drawing.Point(6, 7);
            this.mModulePathLabel.Name = "mModulePathLabel";
            this.mModulePathLabel.Size = new System.Drawing.Size(88, 13);
            this.mModulePathLabel.TabIndex = 0;
            this.mModulePathLabel.Text = "MODULE_PATH";
            // 
            // mModulePathControl
            // 
            this.mModulePathControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mModulePathControl.BackColor = System.Drawing.Color.Transparent;
            this.mModulePathControl.CommandDescription = "CHANGE_MODULE_PATH";
            this.mModulePathControl.EnableErrorProvider = true;
            this.mModulePathControl.HighlightNonDefaultValues = false;
            this.mModulePathControl.Location = new System.Drawing.Point(127, 3);
            this.mModulePathControl.MRULookupString = "_PythonAdp_ModuleMRUList";
            this.mModulePathControl.Name = "mModulePathControl";
            this.mModulePathControl.RelativePath = "";
            this.mModulePathControl.Size = new System.Drawing.Size(505, 44);
            this.mModulePathControl.TabIndex = 1;
            this.mModulePathControl.UseAbsolutePath = false;
            this.mModulePathControl.UseProcessModelMRUList = false;
            this.mModulePathControl.CommittedValue += new System.EventHandler(this.mModulePathControl_CommittedValue);
            // 
            // mButtonsPanel
            // 
            this.mButtonsPanel.Controls.Add(this.mViewModuleButton);
            this.mButtonsPanel.Controls.Add(this.mAdvancedSettingsButton);
            this.mButtonsPanel.Controls.Add(this.mReloadModuleButton);
            this.mButtonsPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.mButtonsPanel.Location = new System.Drawing.Point(640, 0);
            this.mButtonsPanel.Name = "mButtonsPanel";
            this.mButtonsPanel.Size = new System.Drawing.Size(80, 47);
            this.mButtonsPanel.TabIndex = 1;
            // 
            // mViewModuleButton
            // 
            this.mViewModuleButton.CommandDescription = "VIEW_MODULE";
            this.mViewModuleButton.Location = new System.Drawing.Point(2, 2);
            this.mViewModuleButton.Name = "mViewModuleButton";
            this.mViewModuleButton.Size = new System.Drawing.Size(24, 24);
            this.mViewModuleButton.TabIndex = 0;
            this.mViewModuleButton.Text = "V";
            this.mViewModuleButton.ToolTipText = "VIEW_MODULE_TOOLTIP";
            this.mViewModuleButton.UseVisualStyleBackColor = true;
            this.mViewModuleButton.Click += new System.EventHandler(this.mViewModuleButton_Click);
            // 
            // mAdvancedSettingsButton
            // 
            this.mAdvancedSettingsButton.CommandDescription = "PYTHON_ADVANCED_SETTINGS";
            this.mAdvancedSettingsButton.Location = new System.Drawing.Point(27, 2);
            this.mAdvancedSettingsButton.Name = "mAdvancedSettingsButton";
            this.mAdvancedSettingsButton.Size = new System.Drawing.Size(24, 24);
            this.mAdvancedSettingsButton.TabIndex = 1;
            this.mAdvancedSettingsButton.Text = "A";
            this.mAdvancedSettingsButton.ToolTipText = "ADVANCED_SETTINGS_TOOLTIP";
            this.mAdvancedSettingsButton.UseVisualStyleBackColor = true;
            this.mAdvancedSettingsButton.Click += new System.EventHandler(this.mAdvancedSettingsButton_Click);
            // 
            // mReloadModuleButton
            // 
            this.mReloadModuleButton.CommandDescription = "RELOAD_MODULE";
            this.mReloadModuleButton.Location = new System.Drawing.Point(52, 2);
            this.mReloadModuleButton.Name = "mReloadModuleButton";
            this.mReloadModuleButton.Size = new System.Drawing.Size(24, 24);
            this.mReloadModuleButton.TabIndex = 2;
            this.mReloadModuleButton.Text = "R";
            this.mReloadModuleButton.ToolTipText = "RELOAD_MODULE";
            this.mReloadModuleButton.UseVisualStyleBackColor = true;
            this.mReloadModuleButton.Click += new System.EventHandler(this.mReloadModuleButton_Click);
            // 
            // mVersionAndVirtualEnvPathErrorProvider
            // 
            this.mVersionAndVirtualEnvPathErrorProvider.BlinkingRate = 250;
            this.mVersionAndVirtualEnvPathErrorProvider.ControlName = "mVersionAndVirtualEnvPathErrorProvider";
            // 
            // mModuleErrorProvider
            // 
            this.mModuleErrorProvider.BlinkingRate = 250;
            this.mModuleErrorProvider.ControlName = "mModuleErrorProvider";
            // 
            // mFunctionNameWarningProvider
            // 
            this.mFunctionNameWarningProvider.BlinkingRate = 250;
            this.mFunctionNameWarningProvider.CommandDescription = "RELOAD_PROTOTYPE_COMMAND";
            this.mFunctionNameWarningProvider.ControlName = "mFunctionNameErrorProvider";
            this.mFunctionNameWarningProvider.Press += new System.EventHandler(this.mFunctionNameErrorProvider_Press);
            // 
            // mClassNameWarningProvider
            // 
            this.mClassNameWarningProvider.BlinkingRate = 250;
            this.mClassNameWarningProvider.CommandDescription = "RELOAD_PROTOTYPE_COMMAND";
            this.mClassNameWarningProvider.ControlName = "mClassNameErrorProvider";
            this.mClassNameWarningProvider.Press += new System.EventHandler(this.mClassNameErrorProvider_Press);
            // 
            // StepPythonModuleSettingsCtrl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScrollMinSize = new System.Drawing.Size(720, 230);
            this.Controls.Add(this.mPythonPanel);
            this.Name = "StepPythonModuleSettingsCtrl";
            this.ResourceStringCategory = "STEP_MODULE_PYTHON_SETTINGS";
            this.Size = new System.Drawing.Size(720, 310);
            this.mPythonPanel.ResumeLayout(false);
            this.mParametersContainerPanel.ResumeLayout(false);
            this.mButtonPanel.ResumeLayout(false);
            this.mConfigurationPanel.ResumeLayout(false);
            this.mOperationPanel.ResumeLayout(false);
            this.mClassInstancePanel.ResumeLayout(false);
            this.mClassInstancePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mClassInstanceExpressionTextBox)).EndInit();
            this.mClassFunctionSplitter.Panel1.ResumeLayout(false);
            this.mClassFunctionSplitter.Panel1.PerformLayout();
            this.mClassFunctionSplitter.Panel2.ResumeLayout(false);
            this.mClassFunctionSplitter.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mClassFunctionSplitter)).EndInit();
            this.mClassFunctionSplitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mClassNameComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mFunctionAndAttributeNameComboBox)).EndInit();
            this.mOperationSplitter.Panel1.ResumeLayout(false);
            this.mOperationSplitter.Panel1.PerformLayout();
            this.mOperationSplitter.Panel2.ResumeLayout(false);
            this.mOperationSplitter.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mOperationSplitter)).EndInit();
            this.mOperationSplitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mOperationScopeComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mOperationTypeComboBox)).EndInit();
            this.mModulePanel.ResumeLayout(false);
            this.mPathControlPanel.ResumeLayout(false);
            this.mPathControlPanel.PerformLayout();
            this.mButtonsPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer-created controls. InitializeComponent builds and lays them out, and Initialize
        /// then sets their images, specifiers and providers.
        /// </summary>
        private TSPanel mPythonPanel;
        private TSPanel mConfigurationPanel;
        private TSPanel mPathControlPanel;
        private TSPanel mButtonsPanel;
        private TSPanel mOperationPanel;
        private TSPanel mModulePanel;
        private PathControl mModulePathControl;
        private TSLabel mModulePathLabel;
        private TSButton mAdvancedSettingsButton;
        private TSButton mReloadModuleButton;
        private TSComboBox mOperationTypeComboBox;
        private TSComboBox mOperationScopeComboBox;
        private TSComboBox mFunctionAndAttributeNameComboBox;
        private TSComboBox mClassNameComboBox;
        private TSLabel mClassInstanceLabel;
        private TSExprTextBox mClassInstanceExpressionTextBox;
        private TSLabel mClassNameLabel;
        private TSLabel mFunctionAndAttributeNameLabel;
        private TSLabel mOperationTypeLabel;
        private TSLabel mOperationScopeLabel;
        private PropertyPanelControl mParametersPropertyPanel;
        private TSSplitContainer mClassFunctionSplitter;
        private TSSplitContainer mOperationSplitter;
        private TSPanel mClassInstancePanel;
        private TSPanel mButtonPanel;
        private PropertyPanelControlEditButton mMoveParameterDownButton;
        private PropertyPanelControlEditButton mAddParameterButton;
        private PropertyPanelControlEditButton mRemoveParameterButton;
        private PropertyPanelControlEditButton mMoveParameterUpButton;
        private TSPanel mParametersContainerPanel;
        /// <summary>
        /// Two separate providers attach to mModulePathControl, one for interpreter problems and
        /// one for module problems. Each can be set or cleared on its own.
        /// </summary>
        private TSErrorProvider mVersionAndVirtualEnvPathErrorProvider;
        private TSButton mViewModuleButton;
        private TSErrorProvider mModuleErrorProvider;
        private TSErrorProvider mFunctionNameWarningProvider;
        private TSErrorProvider mClassNameWarningProvider;

        #endregion
    }
}
