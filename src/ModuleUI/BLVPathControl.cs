using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
    /// <summary>
    /// Summary description for BLVPathControl.
    /// </summary>
    public class BLVPathControl : PathControlExtended, TSComboBox.IComboBoxValueConverter
    {
        private ILabVIEWNXGModuleSettingsCtrl mStepLabVIEWNXGModuleSettingsControl;

        /// <summary>
        /// Two MRU arrays live in the adapter configuration under this name. Index [0] is used in
        /// Editor mode and [1] in RTE mode, so the two modes never share recent entries.
        /// </summary>
        private const string MRUListName = "_GVIAdp_GVIMRUList";
        private const string ProjectPathKey = "ProjectPath";
        private const string GLLPathKey = "GLLPath";
        private const string MRUKey = "MRU";
        // Arbitrary size of MRU Containers selected 
        private const int MaxMruContainerSize = 10;

        public delegate void ExceptionOccurredDelegate(global::System.Runtime.InteropServices.COMException e, bool refreshContents);
        [Category("Action")]
        [Description("Raised when an exception occurs calling TS API.")]
        public event ExceptionOccurredDelegate ExceptionOccurred;

        private bool mIsRTEEnvironment;

        #region Properties

        public ILabVIEWNXGModuleSettingsCtrl StepLabVIEWNXGModuleSettingsControl
        {
            get => mStepLabVIEWNXGModuleSettingsControl;
            set => mStepLabVIEWNXGModuleSettingsControl = value;
        }

        public TSButton BrowseButton
        {
            get { return mBrowseButton; }
        }

        #endregion Properties

        #region Implementation

        public BLVPathControl(bool isRTEEnvironment = false)
        {
            this.InitializeComponent();

            mComboBox.ValueConverter = this;

            this.mIsRTEEnvironment = isRTEEnvironment;
        }

        /// <summary>
        /// This only joins the two parts with the platform separator. For example, gllPath
        /// "C:\out\lib.gll" and gviName "a.gvi" give "C:\out\lib.gll\a.gvi". An empty or null
        /// gllPath returns an empty string, even when gviName is set.
        /// </summary>
        internal static string GetFormatedPath(string gllPath, string gviName)
        {
            if (!string.IsNullOrEmpty(gllPath))
            {
                string formatString = "{0}";
                formatString += System.IO.Path.DirectorySeparatorChar;
                formatString += "{1}";

                return string.Format(formatString, gllPath, gviName);
            }
            return string.Empty;
        }

        public override bool ContainsValidPath(out string errorDescriptionString)
        {
            // Colons are removed before validation so that a drive or qualifier separator inside
            // the qualified name is not itself reported as an invalid character.
            var result = TSPath.IsValidPath(this.RelativePath.Replace(":", ""), false, out errorDescriptionString);

            // Check for path with invalid characters, files folder will will later during path resolution
            // giving error as "MODULE_FILE_NOT_FOUND", with invalid path it will give
            // "MODULE_LOAD_ERROR" followed by "MULTIPLE_ERROR" so give approriate error message.
            if ("PATH_HAS_INVALID_CHARS" == errorDescriptionString)
            {
                errorDescriptionString = "PATH_HAS_INVALID_CHARS_LABVIEW_NXG";
            }
            // Every description, including the remapped one, goes through the translator. The
            // caller therefore always receives localized text.
            errorDescriptionString = this.Translator.Translate(errorDescriptionString, "ERR_DESCR");
            return result;
        }

        public override void Initialize(ITranslator translator, ITestStandControlData initializationData)
        {
            base.Initialize(translator, initializationData);

            this.HighlightNonDefaultValues = false;

            // The property lookup depends on the mode. RTE binds to GVIQualifiedName and the
            // Editor binds to ModuleQualifiedName, matching the field each mode writes elsewhere
            // in this control.
            this.PropertySpecifier = new BLVGVIPropertySpecifier(translator, this, mIsRTEEnvironment, mIsRTEEnvironment ? "TS.SData.GVICall.GVIQualifiedName" : "TS.SData.GVICall.ModuleQualifiedName");
            this.mBrowseButton.Image = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_BrowseLVProject.ico"];
            this.CheckExtension = false;
        }

        /// <summary>
        /// Returns true only when a subscriber took the exception. Callers rethrow when it returns
        /// false, so without a handler COM errors still propagate.
        /// </summary>
        private bool FireExceptionOccurred(global::System.Runtime.InteropServices.COMException e, bool refreshContents)
        {
            if (ExceptionOccurred != null)
            {
                ExceptionOccurred(e, refreshContents);
                return true;
            }
            return false;
        }

        protected override bool DoBrowseForFile(string initialPath, bool fileMustExists, out string[] selectedPaths, out string[] absolutePaths)
        {
            bool result = false;

            LabVIEWNXGModuleCollection mods = mStepLabVIEWNXGModuleSettingsControl.SelectedSteps.Modules as LabVIEWNXGModuleCollection;
            selectedPaths = null;
            absolutePaths = null;
            try
            {
                // Display go engine select GVI dialog
                string newGVIName = "";
                string gllPath = "";
                bool bGLLPathSet = false;

                // The dialog reads and writes this array by reference. The slot order (name, GLL
                // path, GLL-set flag, RTE flag, source-control flag) must match what the dialog
                // expects, because results are read back from slots 0 to 2 after the call.
                object[] arguments = new object[5] { newGVIName, gllPath, bGLLPathSet, mIsRTEEnvironment, false/*bIsSourceControlEnabled Boolean should not be used as SC options are handled by the Module Adapter and not the BLV code*/ };

                result = (bool)mods.DisplaySelectGVIFromProjectDialogInvoker.Invoke(new object[2] { this, arguments });

                newGVIName = (string)arguments[0];
                gllPath = (string)arguments[1];
                bGLLPathSet = (bool)arguments[2];

                if (result == true)
                {
                    selectedPaths = new string[1];
                    absolutePaths = new string[1];

                    selectedPaths[0] = newGVIName;
                    absolutePaths[0] = string.Empty;

                    // GLLChanged runs before the new GLL path is stored, so the MRU list for the
                    // old library is cleared first. GLLChanged clears only in RTE mode.
                    if (bGLLPathSet)
                    {
                        // If a GLL Path has been set, it means that the existing MRU List is no longer valid
                        this.GLLChanged();
                        mods.GLLPathAccessor.SetValue(gllPath, this);
                    }
                    // This refreshes the combo box from the stored property so it shows the value
                    // after the dialog, not the typed text.
                    mComboBox.RefreshControlValue();
                }
                else
                {
                    mStepLabVIEWNXGModuleSettingsControl.RefreshContents(); // The cancel button could have rolled back some history.
                }

            }
            catch (global::System.Runtime.InteropServices.COMException e)
            {
                if (!FireExceptionOccurred(e, true))
                {
                    throw;
                }
                // A handled COM error is reported as "nothing selected". selectedPaths and
                // absolutePaths stay null in that case.
                return false;
            }
            return result;
        }

        /// <summary>
        /// Only RTE mode keys its MRU by GLL. In the Editor, the list follows the project instead,
        /// through ProjectChanged.
        /// </summary>
        internal void GLLChanged()
        {
            if (!this.IsEditor)
            {
                MRUList.Clear();
            }
        }

        protected override bool OnSelectedNewFile(string gviQualifiedNameOrAbsolutequalifiedName, string absolutePath)
        {
            // Editor mode puts the chosen name in ModuleQualifiedName and RTE mode puts it in
            // QualifiedName. The other field is left empty, matching the field SetValue in the
            // specifier writes for each mode.
            return mComboBox.SetControlValue(new LabVIEWNXGModulePathInfo(IsEditor ? string.Empty : gviQualifiedNameOrAbsolutequalifiedName, IsEditor ? gviQualifiedNameOrAbsolutequalifiedName : string.Empty));
        }

        public bool EditBLVCode()
        {
            bool canEditCode = false;
            bool result = false;
            StepCollection steps = mStepLabVIEWNXGModuleSettingsControl.SelectedSteps;
            LabVIEWNXGModuleCollection modules = steps.Modules as LabVIEWNXGModuleCollection;

            try
            {
                // The edit is invoked only when the flag could be read and is true. Otherwise this
                // returns false without calling the module.
                if (steps.CanEditCodeAccessor.TryGetValue(out canEditCode) && canEditCode)
                {
                    result = (bool)modules.EditGVIInvoker.Invoke(new object[2]
                    {
                        this,
                        null
                    });
                }
            }
            catch (global::System.Runtime.InteropServices.COMException e)
            {
                if (!this.FireExceptionOccurred(e, true))
                    throw;

                return false;
            }

            return result;
        }

        #region IComboBoxValueConverter

        public object ConvertComboBoxItemToPropertyValue(NationalInstruments.TestStand.Interop.Controls.TSComboBoxItem item)
        {
            return item.ItemData;
        }

        public object ConvertComboBoxTextToPropertyValue(string comboText)
        {
            // Typed text goes into the same field that OnSelectedNewFile fills for the current
            // mode. This keeps typed and browsed values comparable.
            string gllPath = this.IsEditor ? string.Empty : comboText;
            string projectPath = this.IsEditor ? comboText : string.Empty;

            return new LabVIEWNXGModulePathInfo(gllPath, projectPath);
        }

        /// <summary>
        /// This always returns false, so no combo item is ever matched against the current property
        /// value.
        /// </summary>
        public bool ComparePropertyValueToComboBoxItem(object propertyValue, NationalInstruments.TestStand.Interop.Controls.TSComboBoxItem item, bool caseSensitive)
        {
            return false;
        }

        #endregion IComboBoxValueConverter

        #region PathControlExtended Overrides

        protected override string CurrentStringForMruList
        {
            get
            {
                // This cast assumes the property value is always a LabVIEWNXGModulePathInfo. Any
                // other type throws InvalidCastException.
                LabVIEWNXGModulePathInfo path = (LabVIEWNXGModulePathInfo)this.ControlPropertyInterface.PropertyValue;
                return this.IsEditor ? path.ModuleQualifiedName : path.QualifiedName;
            }
        }

        internal bool IsEditor
        {
            get { return !mIsRTEEnvironment; }
        }

        protected override NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxItem NewComboBoxItem(string text)
        {
            LabVIEWNXGModulePathInfo moduleItem = null;
            string gllPath = string.Empty;
            string projectPath = string.Empty;
            // MRU text may carry pipe-separated parts. Only the part for the current mode becomes
            // both the display text and the stored value.
            string displayText = this.GetDispayTextForMRU(text);

            if (this.IsEditor)
                projectPath = displayText;
            else
                gllPath = displayText;

            moduleItem = new LabVIEWNXGModulePathInfo(gllPath, projectPath);

            return new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxItem(displayText) { ItemData = moduleItem, IsSelectable = true };
        }

        public string ConvertPropertyValueToString(object propertyValue)
        {
            string result = string.Empty;
            LabVIEWNXGModulePathInfo path = propertyValue as LabVIEWNXGModulePathInfo;
            if (this.IsEditor)
            {
                result = path.ModuleQualifiedName;
            }
            else
            {
                result = path.QualifiedName;
            }
            return result;
        }

        protected override string FindFile(string fileToFind)
        {
            // Lookup is done only in a 64-bit process and only when this control's mode matches
            // the settings control's mode. Otherwise an empty string means "not found".
            if (!System.Environment.Is64BitProcess || mStepLabVIEWNXGModuleSettingsControl.IsRTE != mIsRTEEnvironment)
            {
                return string.Empty;
            }

            return mStepLabVIEWNXGModuleSettingsControl.FindModulePath(fileToFind);
        }

        private PropertyObject CreateMRUItem(string mruIdentifier)
        {
            PropertyObject groupPO = Engine.NewPropertyObject(PropertyValueTypes.PropValType_Container);

            // Each container records the project path (Editor) or GLL path (RTE) it belongs to.
            // GetMRUContainerIndex matches on this key.
            groupPO.SetValString(this.IsEditor ? ProjectPathKey : GLLPathKey, (int)PropertyOptions.PropOption_InsertIfMissing, mruIdentifier);

            // This is an empty string array that receives the file list. AddToMRUList may
            // overwrite it with saved XML.
            groupPO.NewSubProperty(MRUKey, PropertyValueTypes.PropValType_String, true, "", 5);

            return groupPO;
        }

        /// <summary>
        /// The MRU list is cleared only in Editor mode, because MRU containers are keyed by project
        /// there.
        /// </summary>
        internal void ProjectChanged()
        {
            // In RTE Mode the project and gll name are the same, ignore them
            if (this.IsEditor)
            {
                this.MRUList.Clear();
            }
        }

        private string GetCurrentProjectPath()
        {
            string projectPath = string.Empty;
            if (!(mStepLabVIEWNXGModuleSettingsControl.SelectedSteps.Modules as LabVIEWNXGModuleCollection).ProjectPathAccessor.TryGetValue(out projectPath))
                projectPath = string.Empty;
            return projectPath;
        }

        private string GetCurrentGLLPath()
        {
            string gllPath = string.Empty;
            if (!(mStepLabVIEWNXGModuleSettingsControl.SelectedSteps.Modules as LabVIEWNXGModuleCollection).GLLPathAccessor.TryGetValue(out gllPath))
                gllPath = string.Empty;
            return gllPath;
        }

        private string GetCurrentModePath()
        {
            return this.IsEditor ? this.GetCurrentProjectPath() : this.GetCurrentGLLPath();
        }

        /// <summary>
        /// Add path to Most Recently Used list detailing the relative path of the module.
        /// </summary>
        /// <param name="item">Path of the module to be added</param>
        protected override void AddToMRUList(string item)
        {
            // The item is reduced to its mode-specific part before it is stored, so the stored
            // entries match what NewComboBoxItem displays.
            item = this.GetDispayTextForMRU(item);
            // MRUList Container under config
            // Adapter Configuration is seperated with the Editor and RTE mode being different configuration
            // Expected MruListName is similiar to "_GVIAdp_GVIMRUList[n]" where n = 0 for Editor Mode (default) and n = 1 for RTE
            string mruListName = MRUListName + "[" + (this.IsEditor ? 0 : 1) + "]";

            if (mAdapterConfig == null)
                mAdapterConfig = new AdapterCfg(Engine.GetEngineConfigFile(PropertyObjectFileTypes.FileType_AdapterConfigFile));

            PropertyObject topParentMRU = mAdapterConfig.GetAdapterCfg().GetPropertyObject(mruListName);

            // Top parent will be the array containing all MRU Containers
            // Check if MRU for GLL/Project already exists
            string currentModePath = GetCurrentModePath();
            // The result is -1 when this project or GLL has no container yet.
            int modePathContainerIndex = this.GetMRUContainerIndex(topParentMRU, currentModePath);

            // Check if container already exists
            string existingXML = "";
            if (modePathContainerIndex > -1)
            {
                // The old file list is saved as XML before its container is deleted, so it can be
                // copied into the replacement.
                existingXML = topParentMRU.GetPropertyObjectByOffset(modePathContainerIndex).GetPropertyObject(MRUKey).GetXML();

                topParentMRU.DeleteElements(modePathContainerIndex, 1);
            }
            // The container is reinserted at offset 0 so the project or GLL used most recently
            // comes first. Trimming from the end then drops the least recently used one.
            topParentMRU.SetPropertyObjectByOffset(0, (int)PropertyOptions.PropOption_InsertIfMissing, this.CreateMRUItem(currentModePath));

            // Get the newly created MRU PropertyObject
            PropertyObject mruPO = topParentMRU.GetPropertyObjectByOffset(0).GetPropertyObject(MRUKey);

            // Handle File Lists
            if (!String.IsNullOrEmpty(existingXML))
            {
                // Saved entries are restored only if there were any. A new container keeps its
                // empty array.
                mruPO.SetXML(existingXML, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
            }

            // The lookup must point at offset 0 before base.AddToMRUList, because the container
            // just moved there.
            SetMRULookupString(mruListName, 0);
            base.AddToMRUList(item);

            // Keep size of array container within Max limit
            int numElements = topParentMRU.GetNumElements();
            if (numElements > MaxMruContainerSize)
            {
                // Only the last container is removed. For example, 11 containers leave 10, and
                // offset 10 is dropped. Each call adds at most one container, so one deletion
                // keeps the array at 10 or fewer.
                topParentMRU.DeleteElements(numElements - 1, 1);
            }
        }

        private string GetDispayTextForMRU(string text)
        {
            string projectPath = string.Empty;
            string gllPath = string.Empty;

            // Examples: in Editor mode "a|b|c" gives "c" and "a|b" gives "". In RTE mode both give
            // "a". Text with more than three parts gives an empty string in both modes.
            string[] breakdownText = text.Split('|');
            // In Editor mode the display text will take the form gviname | module path | project path
            // In RTE mode the display text will take the form gviname | module path
            if (breakdownText.Length == 3 || breakdownText.Length == 2)
            {
                projectPath = (breakdownText.Length == 2) ? String.Empty : breakdownText[2];
                gllPath = breakdownText[0];
            }
            else if (breakdownText.Length == 1)
            {
                if (this.IsEditor)
                    projectPath = text;
                else
                    gllPath = text;
            }

            return this.IsEditor ? projectPath : gllPath;
        }

        /// <summary>
        /// Returns the offset of the first container whose mode key equals mruIdentifier exactly.
        /// Returns -1 if none matches.
        /// </summary>
        private int GetMRUContainerIndex(PropertyObject editorOrRTEObject, string mruIdentifier)
        {
            int index = -1;
            int size = editorOrRTEObject.GetNumElements();
            for (int i = 0; i < size; i++)
            {
                PropertyObject po = editorOrRTEObject.GetPropertyObjectByOffset(i);
                if (mruIdentifier == po.GetValString(this.IsEditor ? ProjectPathKey : GLLPathKey))
                {
                    index = i;
                    break;
                }
            }
            return index;
        }
        protected override void CalcCustomListIfNecessary()
        {
            // The list is loaded from configuration only while it is empty. If this project or GLL
            // has no container, the list stays empty.
            if (this.MRUList.Count <= 0)
            {
                //Expected MruListName is similiar to "_GVIAdp_GVIMRUList[n]" where n = 0 for Editor Mode (default) and n = 1 for RTE
                string mruListName = MRUListName + "[" + (this.IsEditor ? 0 : 1) + "]";

                if (mAdapterConfig == null)
                    mAdapterConfig = new AdapterCfg(Engine.GetEngineConfigFile(PropertyObjectFileTypes.FileType_AdapterConfigFile));

                PropertyObject topParentMRU = mAdapterConfig.GetAdapterCfg().GetPropertyObject(mruListName);
                // Top parent will be the array containing all MRU Containers
                // Locate the MRU container for particular Project or GLL path
                string currentModePath = GetCurrentModePath();
                int containerIndex = this.GetMRUContainerIndex(topParentMRU, currentModePath);
                // This is a new module, or module has loaded somewhere else and needs to set initial MRU from it
                if (containerIndex != -1)
                {
                    SetMRULookupString(mruListName, containerIndex);
                    // This calls the base loader directly because this class's override is
                    // deliberately empty.
                    base.PopulateAdapterMRUList();
                }
            }
        }

        private void SetMRULookupString(string initialLookup, int mruContainerIndex)
        {
            // Example: "_GVIAdp_GVIMRUList[0]" with index 2 gives "_GVIAdp_GVIMRUList[0][2].MRU".
            MRULookupString = initialLookup + "[" + mruContainerIndex + "]." + MRUKey;
        }

        protected override void PopulateAdapterMRUList()
        {
            // Base class override not required because it processes MRU List in a different way
        }

        private void BLVPathControl_CalculateAbsolutePath(ref string absolutePath, ref string absolutePathLabel)
        {
            // In RTE mode the absolute path is not available.  Value is stoed in RelativePath instead.
            // If the module path value includes the .gli extension (the gli file is under the project path)
            // do NOT calculate the absolute path for the label because mRelativePath already includes the project path
            if (!this.IsEditor && absolutePath.Length > 0 && RelativePath.Length > 0)
            {
                // This formats the path data to form project path & gli name for the RTE mode
                // It needs the relative path to determine if a user created a custom GLI file
                absolutePathLabel = GetFormatedPath(absolutePath, RelativePath);
            }
        }
        #endregion PathControlExtended Overrides

        #region UI Designer Code
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BLVPathControl));
            ((System.ComponentModel.ISupportInitialize)(this.mComboBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mComboBox
            // 
            this.mComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mComboBox.OcxState")));
            this.mComboBox.Size = new System.Drawing.Size(395, 19);
            // 
            // mTextBox
            // 
            this.mTextBox.Size = new System.Drawing.Size(395, 20);
            // 
            // mBrowseButton
            // 
            this.mBrowseButton.Image = ((System.Drawing.Image)(resources.GetObject("mBrowseButton.Image")));
            this.mBrowseButton.Location = new System.Drawing.Point(425, 0);
            // 
            // BLVPathControl
            // 
            this.Name = "BLVPathControl";
            this.Size = new System.Drawing.Size(449, 43);
            this.CalculateAbsolutePath += new NationalInstruments.TestStand.SeqEdit.Support.PathControl.CalculateAbsolutePathDelegate(this.BLVPathControl_CalculateAbsolutePath);
            ((System.ComponentModel.ISupportInitialize)(this.mComboBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #endregion UI Designer Code
        #endregion Implementation

    }
}
