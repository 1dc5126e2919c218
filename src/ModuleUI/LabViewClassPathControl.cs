/*
 * A TestStand path control that chooses a LabVIEW class file for the selected steps, either
 * through the ordinary file dialog or, when LVProjectSupportEnabled is set, from the classes of
 * the step's LabVIEW project. Initialize must run before the other members: it creates the
 * StepSource view over the control data, the read-only absolute-path specifier for the current
 * OverrideType and the adapter reference, and it sets up the file dialog. With project support on,
 * CalcCustomListIfNecessary fills the drop-down from the project, the CalculateAbsolutePath
 * handler resolves paths through GetClassAbsolutePathUnderProject, and DoBrowseForFile shows the
 * project dialog inside an edit session. COM failures go to ExceptionOccurred subscribers and are
 * rethrown when there are none.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System.Runtime.InteropServices;
using System.ComponentModel;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.Controls;

namespace ModuleUI
{
	public class LabViewClassPathControl : NationalInstruments.TestStand.SeqEdit.Support.PathControl
	{
		private IContainer components = null;

		/// <summary>
		/// Reads PropertySource as a StepCollection on every access, so SelectedSteps follows
		/// whatever the control data currently points at and is null when the source is not a
		/// StepCollection.
		/// </summary>
		private class StepSource
		{
			private ITestStandControlData mSourceData;

			public StepSource(ITestStandControlData TestStandData)
			{
				mSourceData = TestStandData;
			}
			public StepCollection SelectedSteps
			{
				get
				{
					return mSourceData.PropertySource as StepCollection;
				}
			}
		}

		#region Browse button
		/// <summary>
		/// Reads and writes the image directly on the inherited mBrowseButton;
		/// UpdateControlsForProjectSearch swaps it between the plain icon and the project browse
		/// icon.
		/// </summary>
		[
		Category("TestStand"),
		Browsable(true),
		Description("Specifies the image to use for the Browse button.")
		]
		public System.Drawing.Image BrowseButtonImage
		{
			get
			{
				return mBrowseButton.Image;
			}

			set
			{
				mBrowseButton.Image = value;
			}
		}

		/// <summary>
		/// Hides the inherited BrowseButton member with 'new' and exposes mBrowseButton typed as
		/// TSButton.
		/// </summary>
		[
		Category("TestStand"),
		Browsable(false),
		Description("Specifies the Browse button.")
		]
        new public TSButton BrowseButton
		{
			get
			{
				return mBrowseButton;
			}
		}
		#endregion

		/// <summary>
		/// Owning settings panel: StepLVPanel and LVModuleSourcePanel cast it to the two concrete
		/// panel types, ClearClassCachedData reads its SelectedSteps, and a cancelled project
		/// browse asks it to refresh.
		/// </summary>
		StepSettingsPanel mStepSettingsPanel;
        
		[
		Category("TestStand"),
		Browsable(false),
		Description("Specifies the StepLVModuleSettingsPanel.")
		]
		public StepSettingsPanel StepSettingsPanel
		{
			get
			{
                return mStepSettingsPanel;
			}

			set
			{
                mStepSettingsPanel = value;
			}
		}

		/// <summary>
		/// Selects between the control's two behaviours: false uses the base file dialog plus the
		/// LLB existence check, true uses the LabVIEW project dialog and project-based path
		/// resolution.
		/// </summary>
		bool mLVProjectSupportEnabled = false;

		public bool LVProjectSupportEnabled
		{
			get
			{
				return mLVProjectSupportEnabled;
			}

			set
			{
				mLVProjectSupportEnabled = value;
			}
		}

        NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModuleOverrideTypes mOverrideType = 0;
        /// <summary>
        /// Which class path, ordinary or override binary, the control edits. The project code reads
        /// it live and passes it to the adapter's invokers, but Initialize copies it into the
        /// absolute-path specifier only once, so it should be set before Initialize.
        /// </summary>
        internal NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModuleOverrideTypes OverrideType
        {
            get
            {
                return mOverrideType;
            }
            set
            {
                mOverrideType = value;
            }
        }

        /// <summary>
        /// Null when the owning panel is of another type, since both panel properties use 'as'
        /// casts.
        /// </summary>
        internal StepLVModuleSettingsCtrl StepLVPanel
        {
            get
            {
                return StepSettingsPanel as StepLVModuleSettingsCtrl;
            }
        }

        internal LVModuleOverrideSettingsPanel LVModuleSourcePanel
        {
            get
            {
                return StepSettingsPanel as LVModuleOverrideSettingsPanel;
            }
        }

        /// <summary>
        /// Created in Initialize; members that touch it before then fail with a
        /// NullReferenceException.
        /// </summary>
        StepSource mStepData;
        /// <summary>
        /// Looked up by key name in Initialize, used only for the LLB existence check, and cleared
        /// in Dispose.
        /// </summary>
        NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWAdapter mLVAdapter;

        /// <summary>
        /// Property specifier whose value is the class's absolute path, computed by each step's
        /// LabVIEWModule for the chosen override type. IsEditable returns false and GetDefaultValue
        /// returns null, so accessors built on it are used here only for reading.
        /// </summary>
        private class ClassAbsolutePathPropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
        {
            public ClassAbsolutePathPropertySpecifier(NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModuleOverrideTypes typeOfPathControl = 0)
                : base("")
            {
                mTypeOfPathControl = typeOfPathControl;
            }

            NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWModuleOverrideTypes mTypeOfPathControl;

            #region IPropertySpecifier Members

            /// <summary>
            /// GetLabVIEWModule comes from the base specifier and resolves the step object to its
            /// module; the path comes back through the out parameter.
            /// </summary>
            public object GetValue(object stepObject)
            {
                string absolutePath;
                GetLabVIEWModule(stepObject).GetClassAbsolutePathEx(mTypeOfPathControl, out absolutePath /*[out]*/);

                return absolutePath;
            }

            public object GetDefaultValue(object rootProperty)
            {
                return null;
            }

            public bool IsEditable(object rootProperty)
            {
                return false;
            }

            public void SetValue(object rootProperty, object newValue)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public object GetStateForUndo(object rootProperty)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public void RestoreStateForUndo(object rootProperty, object stateObject)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            #endregion

        }
        ClassAbsolutePathPropertySpecifier mClassAbsolutePathPropertySpecifier;
        #region Event-EventMethod mapping


        #region ExceptionOccurred Event

        /// <summary>
        /// This event is raised when a general exception occurred.
        /// </summary>

		public delegate void ExceptionOccurredDelegate(COMException e, bool refreshContents);

		[Category("Action")]
		[Description("Raised when an exception occurs calling TS API.")]
		public event ExceptionOccurredDelegate ExceptionOccurred;

        /// <summary>
        /// Returns whether any handler ran, which lets callers rethrow the COMException when nobody
        /// has subscribed; refreshContents is passed through to the handlers unchanged.
        /// </summary>
        bool FireExceptionOccurred(COMException e, bool refreshContents)
        {
            if (ExceptionOccurred != null)
            {
                ExceptionOccurred(e, refreshContents);
                return true;
            }
            return false;
        }

#endregion

        #region ClassSelectedFromLVProject Event

        /// <summary>
        /// This event is raised when a LabVIEW Class is selected from a LabVIEW Project.
        /// </summary>

        public delegate void ClassSelectedFromLVProjectDelegate();

        [Category("Action")]
        [Description("Raised when a LabVIEW Class is selected from a LabVIEW Project.")]
        public event ClassSelectedFromLVProjectDelegate ClassSelectedFromLVProject;

        /// <summary>
        /// Returns true only if a subscriber was notified.
        /// </summary>
        bool FireClassSelectedFromLVProject()
        {
            if (ClassSelectedFromLVProject != null)
            {
                ClassSelectedFromLVProject();
                return true;
            }
            return false;
        }
        #endregion

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Before disposing any of the controls that might implement IPropertyEditor,
                // be sure to unregister the Container, so that the IPropertyEditor.Container
                // doesn't try to remove it a second time.  We don't want to
                // do that.  TheContainer can and should dispose itself.  This makes the TestStand
                // UI DLL stable again.  Also, setting Container to null will also
                // uninstall the timer, that is supposed to be installed only when the user
                // is editing.
                // For more details see TestStandControl.Container.set

                mComboBox.Dispose();
                mComboBox.ContainingControl = null;

                if (components != null)
                {
                    components.Dispose();
                }
                // Drops the adapter reference so the disposed control no longer holds the COM
                // object.
                mLVAdapter = null;
            }
            base.Dispose(disposing);
        }

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabViewClassPathControl));
            ((System.ComponentModel.ISupportInitialize)(this.mComboBox)).BeginInit();
            this.SuspendLayout();
            // 
            // mComboBox
            // 
            this.mComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mComboBox.OcxState")));
            // 
            // LabViewClassPathControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "LabViewClassPathControl";
            this.CalculateAbsolutePath += new NationalInstruments.TestStand.SeqEdit.Support.PathControl.CalculateAbsolutePathDelegate(this.LabViewClassPathControl_CalculateAbsolutePath);
            ((System.ComponentModel.ISupportInitialize)(this.mComboBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		public LabViewClassPathControl()
			:
			base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Starts from the default override type; Initialize later copies whatever OverrideType
            // holds then into the absolute-path specifier.
            mOverrideType = 0;
        }

		public override void Initialize(ITranslator translator, ITestStandControlData initializationData)
		{
			base.Initialize(translator, initializationData);

			//Do not use mComboBox.HighlightNonDefaultValues because it cannot update
			//when selected modules are all default values.
			HighlightNonDefaultValues = false;

			// There are bypass attributes for both the "Absolute Path" and "Path Type"
			// properties. Explicitly use derived owned steps that don't honor these attributes
			// when showing these properties.
            mStepData = new StepSource(initializationData);
            // The specifier captures OverrideType at this moment; later changes to OverrideType do
            // not reach it.
            mClassAbsolutePathPropertySpecifier = new ClassAbsolutePathPropertySpecifier(OverrideType);
			// The adapter is fetched by key name and cast with 'as', so the field is null if the
			// engine returns another adapter type.
			mLVAdapter = (Engine as NationalInstruments.TestStand.Interop.API.IEngine).GetAdapterByKeyName("G Flexible VI Adapter") as LabVIEWAdapter;

			// The filter offers a combined entry for .lvclass, .llb and .lvlibp, followed by one
			// entry per file type, each with a translated description.
			String classFilterSpec = String.Format("{0} (*.lvclass;*.llb;*.lvlibp)|*.lvclass;*.llb;*.lvlibp|{1} (*.lvclass)|*.lvclass|{2} (*.llb)|*.llb|{3} (*.lvlibp)|*.lvlibp||",
				translator.Translate("CLASS_LLB_AND_LVLIBP_FILES_MSG", "FLEXG_ADAPTER"),
				translator.Translate("CLASS_FILES_MSG", "FLEXG_ADAPTER"),
				translator.Translate("LLB_FILES_MSG", "FLEXG_ADAPTER"),
				translator.Translate("LVLIBP_FILES_MSG", "FLEXG_ADAPTER"));

			FileDialogOptions.Filter						= classFilterSpec;
			FileDialogOptions.DefaultExt					= "lvclass";
			// The ShowLLBFiles flag lets the dialog list LLB files, and FileMustExist is false so
			// a path that does not exist yet can be entered.
			FileDialogOptions.AdditionalFlags				= (int)DlgOpenAdditionalFlags.DlgOpenAdditionalFlags_ShowLLBFiles;
			FileDialogOptions.FileMustExist					= false;
			BrowseButtonToolTip								= Translator.Translate("BROWSE_FOR_CLASS", "STEP_MODULE_LABVIEW_SETTINGS");
			FileDialogOptions.Title							= Translator.Translate("CLASS_BROWSE_TITLE", "FLEXG_ADAPTER");
		}

		/// <summary>
		/// Rebuilds mCustomList, the drop-down's custom entries. With a non-empty project path it
		/// holds the class paths the project reports and workspace files are left out; with no
		/// project the list stays empty and workspace files are added instead. Either way
		/// mComboBoxItemsValid is reset so the combo box refills its items.
		/// </summary>
		protected override void CalcCustomListIfNecessary()
		{
			// Reuse the code in the PropertySpecifier that gets the set of VIs
			// under control of the current LV Project.  That code handles LabVIEW
			// version numbers and owned steps.
			LabVIEWModuleCollection tsModules = mStepData.SelectedSteps.Modules as LabVIEWModuleCollection;
			// A null project value is treated the same as no project.
			Object obj = tsModules.ProjectPathAccessor.Value;
			string projectUrl = (obj == null) ? "" : obj.ToString();

			int fileCount;
			mCustomList.Clear();

			if (projectUrl.Length > 0)
			{
				object[] invokeResults = new object[1];
				invokeResults[0] = null;
					
                try
                {
                    // The invoker writes a string array into slot 0; a COMException is caught
                    // here, and with the slot still null no paths are added.
                    tsModules.GetProjectUrlPathsForClassesInvoker.Invoke(invokeResults);
                }
                catch (COMException ex)
                {
                    int errCode = ex.ErrorCode;
                }

                String[] classPathList = (String[])invokeResults[0];
				if (classPathList != null)
				{
					foreach (String cp in classPathList)
					{
						mCustomList.Add(cp);
					}
				}
				mAddWorkspaceFiles = false;
			}
			else
			{
				mAddWorkspaceFiles = true;
			}

			mComboBoxItemsValid = false;
		}

        /// <summary>
        /// Calculate the absolute path using the corresponding path control property which passed into the function.
        /// </summary>
        void GetClassAbsolutePathUnderProject(ref string absolutePath, ref string absolutePathLabel)
        {
            // Both outputs start empty, so when the project or class path is missing the caller
            // receives empty strings.
            absolutePath = "";
            absolutePathLabel = "";

            // Reuse the code in the PropertySpecifier that gets the set of VIs
            // under control of the current LV Project.  That code handles LabVIEW
            // version numbers and owned steps.
            var tsModules = mStepData.SelectedSteps.Modules as LabVIEWModuleCollection;

            Object obj = null;
            // Override-binary steps keep their class and project paths in separate properties, so
            // each read and write below picks its accessor by OverrideType.
            if(OverrideType == LabVIEWModuleOverrideTypes.OverrideBinary)
            {
                obj = tsModules.OverrideBinaryClassPathAccessor.Value;
            }
            else
            {
                obj = tsModules.ClassPathAccessor.Value;
            }

            string classPath = (obj == null) ? "" : obj.ToString();

            obj = null;
            if (OverrideType == LabVIEWModuleOverrideTypes.OverrideBinary)
            {
                obj = tsModules.OverrideBinaryProjectPathAccessor.Value;
            }
            else
            {
                obj = tsModules.ProjectPathAccessor.Value;
            }
            string projectUrl = (obj == null) ? "" : obj.ToString();

            // Only a step with both a project and a class path is resolved here; otherwise both
            // outputs stay empty.
            if (projectUrl.Length > 0 && classPath.Length > 0)
            {
                //1. Calculate the absolute path
                absolutePath = GetClassAbsolutePath();

                //2. Fail to calculate the absolute path possible. 
                //   Class absolute path under project should always be alowable to be calculated, unless the project is referencing a library name.
                if (absolutePath.Length <= 0)
                {
                    // Without an edit session the lookup is skipped, and the step below reports
                    // the path through a label instead.
                    if (ControlPropertyInterface.EditManager.InEdit /* FindClassUrlUsingClassPathInvoker will fail when not InEdit */)
                    {
                        String vi = "";
                        try
                        {
                            // Slot 0 carries the found class URL back out and slot 1 passes the
                            // override type; a COMException leaves vi empty.
                            object[] invokeOutputParam = new object[2];
                            invokeOutputParam[0] = vi;
                            invokeOutputParam[1] = OverrideType;
                            tsModules.FindClassUrlUsingClassPathInvoker.Invoke(invokeOutputParam);
                            vi = (String)invokeOutputParam[0];
                        }
                        catch (COMException e)
                        {
                            int errCode = e.ErrorCode;
                            vi = "";
                        }

                        // A found URL replaces the stored class path through the accessor for the
                        // current override type, and the absolute path is then recomputed from it.
                        if (vi.Length > 0)
                        {
                            // update the value of the control
                            if(OverrideType == LabVIEWModuleOverrideTypes.OverrideBinary)
                            {
                                tsModules.OverrideBinaryClassPathAccessor.SetValue(vi);
                            }
                            else
                            {
                                tsModules.ClassPathAccessor.SetValue(vi);
                            }
                            
                            classPath = vi;
                            // Get absolute path again
                            absolutePath = GetClassAbsolutePath();
                        }
                    }
                    // A path that still does not resolve gets a not-found or empty-path label, and
                    // absolutePath is left empty.
                    if (absolutePath.Length <= 0)
                    {
                        if(classPath.Length > 0)
                        {
                            absolutePathLabel = FileNotFoundText;
                        }
                        else
                        {
                            absolutePathLabel = EmptyPathText;
                        }
                    }
                }
                else 
                {
                    // When resolution succeeds, the label shows the absolute path itself.
                    absolutePathLabel = absolutePath;
                }
            }
        }

		/// <summary>
		/// Handler for the base control's CalculateAbsolutePath event, wired in
		/// InitializeComponent. Without project support it steps in only for LLB paths and
		/// otherwise leaves the values the base computed; with project support it recomputes both
		/// outputs from the project.
		/// </summary>
		private void LabViewClassPathControl_CalculateAbsolutePath(ref string absolutePath, ref string absolutePathLabel)
		{
			if (!mLVProjectSupportEnabled)
            {
                // Clears the path and shows not-found text when the path has an .llb extension, or
                // when it contains .llb, names an item inside an LLB and the adapter reports that
                // item missing; the && operators group before the ||.
                if (InternalPath.GetExtension(absolutePath).Equals(".llb", StringComparison.OrdinalIgnoreCase) ||
                        (absolutePath.IndexOf(".llb", StringComparison.OrdinalIgnoreCase) >= 0 &&
                        TSPath.IsPathAndInAnLLB(absolutePath)) &&
                        !mLVAdapter.FileExistsInLLB(absolutePath))
                {
                    absolutePath = string.Empty;
                    absolutePathLabel = FileNotFoundText;
                    return;
                }
            }
            else
            {
                GetClassAbsolutePathUnderProject(ref absolutePath, ref absolutePathLabel);
            }
		}

        /// <summary>
        /// With project support, the adapter's select-class-from-project dialog replaces the file
        /// dialog and runs inside an edit session that finally always ends; without it the base
        /// dialog runs. Returns true only when a class was picked. If BeginEdit fails, nothing is
        /// shown and false is returned with both outputs null.
        /// </summary>
        override protected bool DoBrowseForFile(String initialPath, bool fileMustExists, out String[] selectedPaths, out String[] absolutePaths)
		{
			if (mLVProjectSupportEnabled)
			{
                bool lvProjectIsOpen = false;
                bool selectionMade = false;

                LabVIEWModuleCollection labViewModuleCollection = mStepData.SelectedSteps.Modules as LabVIEWModuleCollection;

                selectedPaths = null;
                absolutePaths = null;

                if (ControlPropertyInterface.EditManager.BeginEdit(this))
                {
                    try
                    {
                        String classUrl = "";

                        // The class URL and selection flag come back in slots 0 and 2; slot 1
                        // (project open) is passed but not read back, and slot 3 gives the
                        // override type.
                        Object[] invokeOutputParam = new object[4];
                        invokeOutputParam[0] = classUrl;
                        invokeOutputParam[1] = lvProjectIsOpen;
                        invokeOutputParam[2] = selectionMade;
                        invokeOutputParam[3] = OverrideType;
                        
                        labViewModuleCollection.DisplaySelectClassFromProjectDialogInvoker.Invoke(this, invokeOutputParam);
                        classUrl = (String)invokeOutputParam[0];
                        selectionMade = (bool)invokeOutputParam[2];

                        if (selectionMade)
                        {
                            selectedPaths = new String[1];
                            absolutePaths = new String[1];

                            String absolutePath = "";
                            // An empty URL leaves the absolute path empty; otherwise the path is
                            // computed through GetClassAbsolutePath.
                            if (classUrl.Length > 0)
                            {
                                absolutePath = GetClassAbsolutePath();
                            }

                            selectedPaths[0] = classUrl;
                            absolutePaths[0] = absolutePath;

                            // The combo box is refreshed and listeners are notified before
                            // returning, so panels can react to the newly chosen class.
                            mComboBox.RefreshControlValue();
                            FireClassSelectedFromLVProject();
                        }
                        else
                        {
                            //Clean up cached data in order to load again when user open LV Class path dropdown in the future
                            if (mStepSettingsPanel != null)
                            {
                                mStepSettingsPanel.RefreshContents();
                            }
                        }
                    }
                    catch (COMException e)
                    {
                        // With a subscriber the error is reported with refreshContents true and
                        // false is returned; without one the COMException propagates after EndEdit
                        // runs in finally.
                        if (!FireExceptionOccurred(e, true))
                        {
                            throw;
                        }
                        return false;
                    }
                    finally
                    {
						ControlPropertyInterface.EditManager.EndEdit();
                    }
                }

				return selectionMade;
			}
			else
			{
				return base.DoBrowseForFile(initialPath, fileMustExists, out selectedPaths, out absolutePaths);
			}
		}

        /// <summary>
        /// Reads the absolute path for the selected steps through an accessor built on the
        /// read-only specifier. A COM failure is reported without refresh and yields
        /// FileNotFoundText, or is rethrown when no handler is attached; 'as string' gives null for
        /// a non-string value.
        /// </summary>
        public string GetClassAbsolutePath()
        {
            try
            {
                return mStepData.SelectedSteps.GetPropertyAccessor(mClassAbsolutePathPropertySpecifier).Value as string;
            }
            catch (COMException e)
            {
                if (!FireExceptionOccurred(e, false))
                {
                    throw;
                }
                return FileNotFoundText;
            }
        }

        /// <summary>
        /// Clears the cached data of the absolute-path accessor, so the next GetClassAbsolutePath
        /// reads it again.
        /// </summary>
        public void ClearClassAbsolutePathCachedData()
        {
            mStepData.SelectedSteps.GetPropertyAccessor(mClassAbsolutePathPropertySpecifier).ClearCachedData();
        }

        public void ClearClassCachedData()
        {
            // Clears the cache of the base control's own property accessor, reached through the
            // settings panel's selected steps; StepSettingsPanel must be set before this is
            // called.
            mStepSettingsPanel.SelectedSteps.GetPropertyAccessor(PropertySpecifier).ClearCachedData();
        }

        /// <summary>
        /// Switches the browse button between the project-browse and plain-browse icon and tooltip;
        /// only the appearance changes, not LVProjectSupportEnabled.
        /// </summary>
        public void UpdateControlsForProjectSearch(bool searchInProject)
        {
            if (searchInProject)
            {
                BrowseButtonImage   = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_BrowseLVProject.ico"];
                BrowseButtonToolTip = Translator.Translate("BROWSE_FOR_CLASS_IN_LABVIEW_PROJECT", "STEP_MODULE_LABVIEW_SETTINGS");
            }
            else
            {
                BrowseButtonImage   = TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Browse.ico"];
                BrowseButtonToolTip = Translator.Translate("BROWSE_FOR_CLASS", "STEP_MODULE_LABVIEW_SETTINGS");
            }
        }

	}
}
