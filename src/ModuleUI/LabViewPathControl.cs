using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Globalization;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.SeqEdit.Support;
using static NationalInstruments.TestStand.TSUtils.MenuUtility;

namespace ModuleUI
{
	// A path control for selecting VIs, Express VIs and VIs in LabVIEW Projects for a step.
	public class LabViewPathControl : PathControl, TSComboBox.IComboBoxValueConverter
	{
		#region Class variables

		const string BROWSE_TAG = "BROWSE...";
		const string REFRESH_MENU_TAG = "REFRESH_EXPRESS_MENU";

		bool mIsDialogMode;
		bool mLoadingExpressVI;
		bool mMultipleDifferentCallTypesSelected;
		bool mLVServerAnEditor;
		bool mLVProjectSupportEnabled;
		bool mHideExpressVIButton;
		ExpressVIList mExpressVIList;
		StepSettingsPanel mStepSettingsPanel;
		LabVIEWAdapter mLVAdapter;

		System.Windows.Forms.ImageList mExpressVIMenuImages;
		TSButton mExpressVIMenuButton;
		System.Windows.Forms.ImageList mButtonImages;
		// This is used only when mIsDialogMode is false.
		ContextMenuStrip mExpressVIContextMenu;

		// This is used only when mIsDialogMode is true.
		ContextMenu mExpressVIContextMenuForDialog = new ContextMenu();

		string mActiveLVVersion = "";
		string mBrowseText = "";
		string mRefreshMenuText = "";
		string mExpressVISufix = "";
		string mBrowseForExpressVITitle = "";
		string mDefaultBrowseVITitle = "";
		string mExpressVIMenuButtonToolTip = "";
		string mExpressVIMenuButtonToolTipDisabled = "";

		VIAbsolutePathPropertySpecifier mVIAbsolutePathPropertySpecifier;
		private System.ComponentModel.IContainer components;

		LabVIEWModuleOverrideTypes mOverrideType;

		#endregion

		#region Constuctors/Destuctors

		public LabViewPathControl()
		{
			InitializeComponent();

			mExpressVIList = new ExpressVIList();

			mComboBox.ValueConverter = this;
            mOverrideType = LabVIEWModuleOverrideTypes.LabVIEWModuleOverrideTypes_None;
		}

		~LabViewPathControl()
		{
			// The finalizer only empties the name-to-path list; the menus are disposed in Dispose.
			mExpressVIList.Clear();
		}

        #region Public Properties

		// Specifies the image to use for the Browse Express VI button.
		[
		Category("TestStand"),
		Browsable(true),
		Description("Specifies the image to use for the Express VI button.")
		]
		public Image ExpressVIButtonImage
		{
			get
			{
				return mButtonImages.Images[0];
			}

			set
			{
				if (value != null) mButtonImages.Images[0] = value;
			}
		}

		// Specifies the image to use for the Browse button.
		[
		Category("TestStand"),
		Browsable(true),
		Description("Specifies the image to use for the Browse button.")
		]
		public Image BrowseButtonImage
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

		// Specifies the Browse button.
		[
		Category("TestStand"),
		Browsable(false),
		Description("Specifies the Browse button.")
		]
		public TSButton BrowseButton
		{
			get
			{
				return mBrowseButton;
			}
		}

		// Specifies the StepLVModuleSettingsCtrl
		[
		Category("TestStand"),
		Browsable(false),
		Description("Specifies the StepLVModuleSettingsCtrl.")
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

        // IsDialogMode should be set to true if this control is on a dialog. In this mode menus and tooltips are handled differently.
        [
        Category("TestStand"),
        Browsable(false),
        ]
        public bool IsDialogMode
        {
            get
            {
                return mIsDialogMode;
            }

            set
            {
                mIsDialogMode = value;
            }
        }

        internal LabVIEWModuleOverrideTypes OverrideType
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

        internal StepLVModuleSettingsCtrl StepLVPanel
        {
            get
            {
                return mStepSettingsPanel as StepLVModuleSettingsCtrl;
            }
        }

        internal LVModuleOverrideSettingsPanel LVModuleSourcePanel
        {
            get
            {
                return mStepSettingsPanel as LVModuleOverrideSettingsPanel;
            }
        }

        #endregion

        #endregion

        #region Component Designer generated code

		#region Dispose

		// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				mComboBox.Dispose();
				mComboBox.ContainingControl = null;
				mExpressVIContextMenuForDialog.Dispose();

				if(components != null)
				{
					components.Dispose();
				}

				mLVAdapter = null;
				
			}
			base.Dispose( disposing );
		}

		#endregion

		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LabViewPathControl));
			this.mExpressVIMenuImages = new System.Windows.Forms.ImageList(this.components);
			this.mExpressVIMenuButton = new TSButton();
			this.mButtonImages = new System.Windows.Forms.ImageList(this.components);
			this.mExpressVIContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.mComboBox)).BeginInit();
			this.SuspendLayout();
			// 
			// mComboBox
			// 
			this.mComboBox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mComboBox.OcxState")));
			this.mComboBox.KeyDownEvent += new NationalInstruments.TestStand.Interop.Controls.Ax._TSComboBoxEvents_KeyDownEventHandler(this.mComboBox_KeyDownEvent);
			// 
			// mExpressVIMenuImages
			// 
			this.mExpressVIMenuImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("mExpressVIMenuImages.ImageStream")));
			this.mExpressVIMenuImages.TransparentColor = System.Drawing.Color.Transparent;
			this.mExpressVIMenuImages.Images.Add("ExpressVI.ico", new System.Drawing.Bitmap(16, 16));
			this.mExpressVIMenuImages.Images.Add("ni_LV_ExpressMenu_refresh.ico", new System.Drawing.Bitmap(16, 16));
			// 
			// mExpressVIMenuButton
			// 
			this.mExpressVIMenuButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mExpressVIMenuButton.ImageIndex = 0;
			this.mExpressVIMenuButton.ImageList = this.mButtonImages;
			this.mExpressVIMenuButton.Location = new System.Drawing.Point(440, 0);
			this.mExpressVIMenuButton.Name = "mExpressVIMenuButton";
			this.mExpressVIMenuButton.Size = new System.Drawing.Size(24, 24);
			this.mExpressVIMenuButton.TabIndex = 8;
			this.mExpressVIMenuButton.Click += new System.EventHandler(this.mExpressVIMenuButton_Click);
			// 
			// mButtonImages
			// 
			this.mButtonImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("mButtonImages.ImageStream")));
			this.mButtonImages.TransparentColor = System.Drawing.Color.Transparent;
			this.mButtonImages.Images.Add("ni_ExpressVI16.ico", new System.Drawing.Bitmap(16, 16));
			// 
			// mExpressVIContextMenu
			// 
			this.mExpressVIContextMenu.AllowMerge = false;
			this.mExpressVIContextMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.mExpressVIContextMenu.Name = "mExpressVIContextMenu";
			this.mExpressVIContextMenu.Size = new System.Drawing.Size(61, 4);
			// 
			// LabViewPathControl
			// 
			this.Controls.Add(this.mExpressVIMenuButton);
			this.Name = "LabViewPathControl";
			this.CalculateAbsolutePath += new PathControl.CalculateAbsolutePathDelegate(this.LabViewPathControl_CalculateAbsolutePath);
			this.Size =  new System.Drawing.Size(464, 44);
			this.Controls.SetChildIndex(this.mBrowseButton, 0);
			this.Controls.SetChildIndex(this.mExpressVIMenuButton, 0);
			this.Controls.SetChildIndex(this.mComboBox, 0);
			this.Controls.SetChildIndex(this.mTextBoxContainer, 0);
			((System.ComponentModel.ISupportInitialize)(this.mComboBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion Component Designer generated code

        #region Internal events

		
        #region ExceptionOccurred Event
        // This event is raised if an ActiveX Automation error occurs when the panel is trying to get or set a property value from the engine.
        [
        Category("Action"),
        Description("Raised when an exception occurs calling TS API.")
        ]
        public event ExceptionOccurredDelegate ExceptionOccurred;

		// This helper method fires the ExceptionOccurredHandler event.
		bool FireExceptionOccurred(System.Runtime.InteropServices.COMException e, bool refreshContents)
		{
			if(ExceptionOccurred != null)
			{
				ExceptionOccurred(e, refreshContents);
				return true;
			}

			return false;
		}

        #endregion

        #region VISelectedFromLVProject Event
        // This event is raised if a VI is selected from a LabVIEW Project.
        [
        Category("Action"),
        Description("Raised when a VI is selected from a LabVIEW Project.")
        ]
        public event VISelectedFromLVProjectDelegate VISelectedFromLVProject;

		// This helper method fires the VISelectedFromLVProject event.
		bool FireVISelectedFromLVProject()
		{
			if(VISelectedFromLVProject != null)
			{
				VISelectedFromLVProject();
				return true;
			}

			return false;
		}

        #endregion

        #region GetVINamespace Event
        // This event is raised if a key is needed to get the correct absolute path of a file.
        [
        Category("Action"),
        Description("Raised when calculating the absolute path of a file.")
        ]
        public event GetVINamespaceDelegate GetVINamespace;

		void FireGetVINamespace(out string viNamespace)
		{
			if(GetVINamespace != null)
			{
				GetVINamespace(out viNamespace);
				return;
			}
			viNamespace = "";
		}

        #endregion

        #endregion

        #region Public Properties

        // Returns true if the path selected in the control is an Express VI, otherwise returns false.
        public bool IsExpressVI
        {
			get
			{
				LabVIEWVIInfo viInfo = (LabVIEWVIInfo)ControlPropertyInterface.PropertyValue;

				return viInfo != null && viInfo.VIType == LabVIEWVITypes.LabVIEWVITypes_ExpressVI;
			}
		}

		// Set to indicate multiple different call types are selected.
		public bool MultipleDifferentCallTypesSelected
		{
			set
			{
				mMultipleDifferentCallTypesSelected = value;
			}
		}


		// Set LVServerAnEditor to indicate if the LabVIEW server is an editor.
		public bool LVServerAnEditor
		{
			set
			{
				mLVServerAnEditor = value;
				// When LabVIEW is an editor, the tooltip gives the reason the button may still be
				// disabled, with multiple call types checked before read-only.
				if (mLVServerAnEditor)
				{
					if (mMultipleDifferentCallTypesSelected)
						mExpressVIMenuButton.ToolTipText = mExpressVIMenuButtonToolTip + "\n" + this.Translator.Translate("DISABLED_REASON_MULTIPLE_DIFFERENT_CALL_TYPES", "STEP_MODULE_LABVIEW_SETTINGS");
					else if (this.ReadOnly)
						mExpressVIMenuButton.ToolTipText = mExpressVIMenuButtonToolTip + "\n" + this.Translator.Translate("DISABLED_REASON_READONLY", "STEP_MODULE_LABVIEW_SETTINGS");
					else
						mExpressVIMenuButton.ToolTipText = mExpressVIMenuButtonToolTip;
				}
				else
					mExpressVIMenuButton.ToolTipText = mExpressVIMenuButtonToolTip + "\n" + mExpressVIMenuButtonToolTipDisabled;
			}
		}

		// Set LVProjectSupportEnabled to enabled/disable project support.
		public bool LVProjectSupportEnabled
		{
			set
			{
				mLVProjectSupportEnabled = value;
			}
		}

		// Stores the call type.
		public LabVIEWCallTypes CallType { get; set; }

		//Hides Express VI Browse button
		public bool HideExpressVIBrowseButton
		{
			get
			{
				return mHideExpressVIButton;
			}
			set
			{
				mHideExpressVIButton = value;
			}
		}

		#endregion

		#region Protected/Private methods

        // Override this method to search for valid paths.
		protected override string FindFile(string fileToFind)
		{
			string viNamespace;
			FireGetVINamespace(out viNamespace);
			// The namespace is appended as "|namespace|<ns>" so Engine.FindFile can tell apart VIs
			// with the same name in different namespaces.
			if(!string.IsNullOrEmpty(viNamespace))
				fileToFind = fileToFind + "|namespace|" + viNamespace;

			string absolutePath;
			bool foundMoreThanOne;
			if (Engine.FindFile(fileToFind, out absolutePath, out foundMoreThanOne, FindFilePromptOptions.FindFile_PromptHonorUserPreference, FindFileSearchListOptions.FindFile_AddDirToSrchList_Ask, this.IsCommand, this.CurrentSequenceFile))
				return absolutePath;
			
            // An empty string means nothing was found or the user declined the search.
            return "";
		}

        // Calculates a custom list so we can show workspace files in the dropdown list.
		protected override void CalcCustomListIfNecessary()
		{
			LabVIEWModuleCollection lvModulePropertyObject;

			lvModulePropertyObject = mStepSettingsPanel.SelectedSteps.Modules as LabVIEWModuleCollection;

			object vDir = lvModulePropertyObject.ProjectPathAccessor.Value;
            string strProjPath = vDir != null ? vDir.ToString() : string.Empty;

			mCustomList.Clear();

			// When a project is set, the dropdown lists the project's VI URLs instead of workspace
			// files.
			if (strProjPath.Length > 0)
			{
				LabVIEWProjectPathTypes projPathType;
				projPathType = LabVIEWProjectPathTypes.LabVIEWProjectPathTypes_Relative;

				object[] arg = new object[] { projPathType, null };

				try
				{
					lvModulePropertyObject.GetProjectUrlPathsForVIsInvoker.Invoke(arg);
                    string[] projectPaths = (string[])arg[1];
					if (projectPaths != null)
					{
						foreach (string p in projectPaths)
							mCustomList.Add(p);
					}

				}
				catch (System.Runtime.InteropServices.COMException e)
				{
					// Failures to read project paths are ignored; the list simply stays empty.
					int result = e.ErrorCode;
					// If set project path failed, we can just ignore it
				}

				// Disable the step's ability to show all workspace files as a list.
				mAddWorkspaceFiles = false;
			}
			else
			{
				mAddWorkspaceFiles = true;
			}
			// Marks the combo items as stale so they are rebuilt from mCustomList.
			mComboBoxItemsValid = false;
		}

		// Returns the absolute path of the VI under a project using the project path and calltype, and path to the VI.
		// It invokes the C# API to find the absolute path. The C# API ensures, a single resolution exists, if multiple are
		// found to exist then the absolute path is not calculated. We deal with multiple instances in Labview adapter
		// when we build the VI metadata so we can bypass it safely here without resolving for multiple instances.
		private void GetVIAbsolutePathUnderProject(ref string absolutePath, ref String absolutePathLabel)
		{
			absolutePath = "";
			absolutePathLabel = "";

			LabVIEWModuleCollection modules;
			modules = mStepSettingsPanel.SelectedSteps.Modules as LabVIEWModuleCollection;

			object vValue = null;
			if (OverrideType == LabVIEWModuleOverrideTypes.LabVIEWModuleOverrideTypes_Binary)
			{
				vValue = modules.OverrideBinaryVIPathAccessor.Value;
			}
			else
			{
				vValue = modules.VIPathAccessor.Value;
			}
			string vip = vValue != null ? vValue.ToString() : string.Empty;

			vValue = null;
			if (OverrideType == LabVIEWModuleOverrideTypes.LabVIEWModuleOverrideTypes_Binary)
			{
				vValue = modules.OverrideBinaryProjectPathAccessor.Value;
			}
			else
			{
				vValue = modules.ProjectPathAccessor.Value;
			}
			string proji = vValue != null ? vValue.ToString() : string.Empty;

			vValue = modules.CallTypeAccessor.Value;
			bool callTypePresent = (vValue != null);

			// All three are needed: a project path, a VI path and a call type. Otherwise both
			// outputs stay empty.
			if ((proji.Length > 0) && (vip.Length > 0) && callTypePresent)
			{
				// Get the absolute path.
				absolutePath = GetVIAbsolutePath();
				// An empty result means the stored VI path and call type did not resolve, so a
				// project lookup by VI path is tried next.
				if (absolutePath.Length <= 0)
				{
					// Failed to lookup using the actual vi_path and callType.
					// Use the project to find a match using the VI path.

					if (ControlPropertyInterface.EditManager.InEdit)
					{
						string bestMatchViUrl = "";

						try
						{
							LabVIEWProjectPathTypes projPathType;
							projPathType = LabVIEWProjectPathTypes.LabVIEWProjectPathTypes_Relative;

							object[] arg = new object[] { projPathType, bestMatchViUrl, OverrideType };
							modules.FindVIUrlUsingVIPathInvoker.Invoke(arg);
							bestMatchViUrl = (string)arg[1];
						}
						catch (COMException e)
						{
                            _ = e.ErrorCode;
							bestMatchViUrl = "";
						}

                        // Found it, save it and get abs path.
						if (bestMatchViUrl.Length > 0)
						{
							// Binary override steps keep their VI path in a separate property, so
							// the match must be written to the matching accessor.
							if (OverrideType == LabVIEWModuleOverrideTypes.LabVIEWModuleOverrideTypes_Binary)
							{
								modules.OverrideBinaryVIPathAccessor.SetValue(bestMatchViUrl);
							}
							else
							{
								modules.VIPathAccessor.SetValue(bestMatchViUrl);
							}								

							vip = bestMatchViUrl;
							absolutePath = GetVIAbsolutePath();
						}
					}

					if (absolutePath.Length <= 0)
					{
						// A VI path that does not resolve shows "file not found"; an empty VI path
						// shows the empty-path text.
						if (vip.Length > 0)
							absolutePathLabel = FileNotFoundText;
						else
							absolutePathLabel = EmptyPathText;
					}
				}
				else
				{
					absolutePathLabel = absolutePath;
				}
			}
		}

		// This event is raised when the control needs to calculate an absolute path.
		private void LabViewPathControl_CalculateAbsolutePath(ref string absolutePath, ref string absolutePathLabel)
		{
			// While an Express VI is loading, the caller's path is left unchanged.
			if (mLoadingExpressVI == false)
			{
				LabVIEWVIInfo viInfo = (LabVIEWVIInfo)ControlPropertyInterface.PropertyValue;

				if (viInfo != null)
				{
					if (viInfo.VIType == LabVIEWVITypes.LabVIEWVITypes_None)
					{
						if (!mLVProjectSupportEnabled)
						{
							// Without project support, an .llb file on its own, or a path into an
							// .llb that the adapter cannot find inside it, is reported as not
							// found.
							if (InternalPath.GetExtension(absolutePath).Equals(".llb", System.StringComparison.OrdinalIgnoreCase) ||
								((absolutePath.IndexOf(".llb", System.StringComparison.OrdinalIgnoreCase) >= 0) &&
								TSPath.IsPathAndInAnLLB(absolutePath) && !mLVAdapter.FileExistsInLLB(absolutePath)))
							{
								absolutePath = string.Empty;
								absolutePathLabel = FileNotFoundText;
							}
						}
						else
							GetVIAbsolutePathUnderProject(ref absolutePath, ref absolutePathLabel);
					}
					else
					{
						// This is an Express VI. Don't search the disk, just use this string for the path.
						absolutePath = "Express VI";
						absolutePathLabel = "Express VI";
					}
				}
			}
		}

		// User clicked Express VI button.
		private void mExpressVIMenuButton_Click(object sender, System.EventArgs e)
		{
			bool multipleStepsSeleted = false;
			if (mStepSettingsPanel != null)
				multipleStepsSeleted = mStepSettingsPanel.SelectedSteps.Count > 1;

			if (!multipleStepsSeleted)
				ShowExpressVIMenu(false);
			else
			{
				// cannot change the executable execution behavior for multiple selected steps
				string text = this.Translator.Translate("CANNOT_SELECT_EXPRESS_VI", "STEP_MODULE_LABVIEW_SETTINGS");
				string caption = this.Translator.Translate("CANNOT_SELECT_EXPRESS_VI_CAPTION", "STEP_MODULE_LABVIEW_SETTINGS");
				MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
			}
		}

        // This method is called when a file is selected from the DoBrowseForFile method or exists in the combo box's dropdown list.
        // Derived classes should modify the new property value appropriately. The method should return true to if the new value
        // should be accepted or false if it should be rejected. In the latter case, if the method does not call SetControlValue
        // the value will not be changed and the MarkPropertyNotWritable() method may be called to flag the property as not writable. 
		protected override bool OnSelectedNewFile(string newRelativePath, string absolutePath)
		{
			// If LabVIEW Projects are enabled then we end up calling mComboBox.SetControlValue() in 
			// DoBrowseForFile. If we call it here then we will give you two undo menus items when
			// you undo an action so we ned to skip it here.
			if (mLVProjectSupportEnabled)
			{
				return true;
			}

			string expressVIName;
			// A file that the adapter recognises as an Express VI is stored as an Express VI by
			// name rather than as a plain path.
			if (mLVAdapter.IsExpressVI(absolutePath, out expressVIName))
				return SetSelectedExpressVI(expressVIName, absolutePath);

			string viNamespace = string.Empty;
			if (!string.IsNullOrEmpty(absolutePath))
				viNamespace = mLVAdapter.GetVINamespace(absolutePath);

			return mComboBox.SetControlValue(new LabVIEWVIInfo(newRelativePath, LabVIEWVITypes.LabVIEWVITypes_None, "", viNamespace));
		}

		// Shows the Express VI menu.
		private void ShowExpressVIMenu(bool refreshMenu)
		{
			if (ConfirmEditable())
			{
				mExpressVIContextMenu.Font = this.Font;

				if (BuildExpressVIMenu(refreshMenu, false))
				{
					// The menu opens at the control's right edge, halfway down the button. Classic
					// ContextMenu takes client coordinates, while ContextMenuStrip needs screen
					// coordinates.
					Point locationToShowMenu = new Point(this.Width, mExpressVIMenuButton.Height / 2);
					if (this.IsDialogMode)
					{
						mExpressVIContextMenuForDialog.Show(this, locationToShowMenu);
					}
					else
					{
						locationToShowMenu = this.PointToScreen(locationToShowMenu);
						mExpressVIContextMenu.Show(locationToShowMenu);
					}
				}
			}
		}

		// Populates an expressVIMenu control with menu options.
		private void CreateMenu(PropertyObject expressVIMenuObj, ToolStripMenuItem expressVIMenu)
		{
			int numItems = expressVIMenuObj.GetNumElements();
			for (int index = 0; index < numItems; index++)
			{
				PropertyObject itemObj = expressVIMenuObj.GetPropertyObjectByOffset(index, 0);
				bool isSubMenu = itemObj.GetValBoolean("IsSubMenu", 0);
				string itemName = itemObj.GetValString("ItemName", 0);
				string itemPath = itemObj.GetValString("ItemPath", 0);
				// The handle is passed to TSImages.MetafileToBitmap to convert it into a bitmap
				// for the item image.
				int iconHandle = (int)itemObj.GetValNumber("IconHandle", 0);
				Bitmap image = TSImages.MetafileToBitmap(new IntPtr(iconHandle));
				if (isSubMenu)
				{
					PropertyObject subMenuItemsObj = itemObj.GetPropertyObject("MenuItems", 0);

					ToolStripMenuItem subMenu = new ToolStripMenuItem();
					subMenu.Text = itemName;
					subMenu.Image = image;
					expressVIMenu.DropDownItems.Add(subMenu);

					CreateMenu(subMenuItemsObj, subMenu);
				}
				else
				{
					ToolStripMenuItem item = new ToolStripMenuItem();
					item.Text = itemName;
					item.Tag = itemPath;
					item.Image = image;
					item.Click += new System.EventHandler(this.ExpressMenuItem_Click);
					if (!mExpressVIList.ContainsKey(itemName))
						mExpressVIList.Add(itemName, itemPath);

					expressVIMenu.DropDownItems.Add(item);
				}
			}
		}

		// Populates an expressVIMenu control with menu options.
		private void CreateMenu(PropertyObject expressVIMenuObj, ContextMenuStrip expressVIMenu)
		{
			int numItems = expressVIMenuObj.GetNumElements();
			for (int index = 0; index < numItems; index++)
			{
				PropertyObject itemObj = expressVIMenuObj.GetPropertyObjectByOffset(index, 0);
				bool isSubMenu = itemObj.GetValBoolean("IsSubMenu", 0);
				string itemName = itemObj.GetValString("ItemName", 0);
				string itemPath = itemObj.GetValString("ItemPath", 0);
				int iconHandle = (int)itemObj.GetValNumber("IconHandle", 0);
				Bitmap image = TSImages.MetafileToBitmap(new IntPtr(iconHandle));
				if (isSubMenu)
				{
					PropertyObject subMenuItemsObj = itemObj.GetPropertyObject("MenuItems", 0);

					ToolStripMenuItem subMenu = new ToolStripMenuItem();
					subMenu.Text = itemName;
					subMenu.Image = image;
					expressVIMenu.Items.Add(subMenu);

					CreateMenu(subMenuItemsObj, subMenu);
				}
				else
				{
					ToolStripMenuItem item = new ToolStripMenuItem();
					item.Text = itemName;
					item.Tag = itemPath;
					item.Image = image;
					item.Click += new System.EventHandler(this.ExpressMenuItem_Click);
					if (!mExpressVIList.ContainsKey(itemName))
						mExpressVIList.Add(itemName, itemPath);

					expressVIMenu.Items.Add(item);
				}
			}
		}

		// Populates an expressVIMenu control with menu options.
		private void CreateMenu(PropertyObject expressVIMenuObj, Menu.MenuItemCollection expressVIMenuItems)
		{
			int numItems = expressVIMenuObj.GetNumElements();
			for (int index = 0; index < numItems; index++)
			{
				PropertyObject itemObj = expressVIMenuObj.GetPropertyObjectByOffset(index, 0);
				bool isSubMenu = itemObj.GetValBoolean("IsSubMenu", 0);
				string itemName = itemObj.GetValString("ItemName", 0);
				string itemPath = itemObj.GetValString("ItemPath", 0);
				int iconHandle = (int)itemObj.GetValNumber("IconHandle", 0);
				IntPtr metafileHandle = new IntPtr(iconHandle);

				DotNetImageMenuItem menuItem = new DotNetImageMenuItem();
				menuItem.Text = itemName;
				menuItem.Icon = TSImages.MetafileToIcon(metafileHandle);

				if (isSubMenu)
				{
					PropertyObject subMenuItemsObj = itemObj.GetPropertyObject("MenuItems", 0);
					CreateMenu(subMenuItemsObj, menuItem.MenuItems);
				}
				else
				{
					menuItem.Tag = itemPath;
					menuItem.Click += new System.EventHandler(this.ExpressMenuItem_Click);
					if (!mExpressVIList.ContainsKey(itemName))
						mExpressVIList.Add(itemName, itemPath);
				}

				// Submenu items are added to the collection too, but they get no Tag or Click
				// handler, so only leaf items reach HandleExpressMenuItemClick.
				expressVIMenuItems.Add(menuItem);
			}
		}

		// Context menu items are created. Returns false if the context menu cannot be shown or the user canceled the dialog.
		private bool BuildExpressVIMenu(bool refreshMenu, bool alwaysUseCacheFile)
		{
			try
			{
				// Check to see if we need to build the Express menu. Only build the menu if the server changes.
				string ls = mLVAdapter.CurrentLabVIEWServerVersion;
				// The non-short-circuit '|' evaluates both sides. The menu is rebuilt when the
				// LabVIEW server version changes or a refresh is requested; otherwise the menu
				// already built is reused.
				if (ls != mActiveLVVersion | refreshMenu)
				{
					PropertyObject expressVIMenuObj = null;

					if (alwaysUseCacheFile)
					{
						string cachedMenuPath = Engine.GetTestStandPath(TestStandPaths.TestStandPaths_UserDir);
						string menuCacheFile = (string)Engine.GetInternalOption(InternalOptions.InternalOptions_UseCachedExecutableTypeMenuFile1000);
						// When only the cache may be used and no cached menu file exists, this
						// returns true without building anything. A keystroke or MRU rebuild
						// therefore never forces LabVIEW to generate the menu.
						if (!File.Exists(cachedMenuPath + @"\ExpressMenu" + menuCacheFile))
							return true;
					}

					expressVIMenuObj = (PropertyObject)mLVAdapter.GetExpressVIMenuStructure(refreshMenu, (int)this.Handle);
					// The name-to-path list is cleared and then filled again by CreateMenu. The
					// first path seen for a duplicate name is the one kept.
					mExpressVIList.Clear();
					if (this.IsDialogMode)
					{
						mExpressVIContextMenuForDialog.MenuItems.Clear();

						CreateMenu(expressVIMenuObj, mExpressVIContextMenuForDialog.MenuItems);

                        // Add a browse and refresh menu.
                        mExpressVIContextMenuForDialog.MenuItems.Add(@"-");
						DotNetImageMenuItem browseMenu = new DotNetImageMenuItem(new Size(32, 32));
						browseMenu.Text = MiscUtil.RemoveMnemonics(mBrowseText);
						browseMenu.Tag = BROWSE_TAG;
						browseMenu.Icon = TSImages.ImageToIcon(mExpressVIMenuImages.Images[0]);
						browseMenu.Click += new System.EventHandler(this.ExpressMenuItem_Click);
						mExpressVIContextMenuForDialog.MenuItems.Add(browseMenu);

                        mExpressVIContextMenuForDialog.MenuItems.Add(@"-");
						DotNetImageMenuItem refreshMenuItem = new DotNetImageMenuItem(new Size(32, 32));
						refreshMenuItem.Text = MiscUtil.RemoveMnemonics(mRefreshMenuText);
						refreshMenuItem.Tag = REFRESH_MENU_TAG;
						refreshMenuItem.Icon = TSImages.ImageToIcon(mExpressVIMenuImages.Images[1]);
						refreshMenuItem.Click += new System.EventHandler(this.ExpressMenuItem_Click);
						mExpressVIContextMenuForDialog.MenuItems.Add(refreshMenuItem);
					}
					else
					{
						mExpressVIContextMenu.Items.Clear();
						CreateMenu(expressVIMenuObj, mExpressVIContextMenu);

                        // Add a browse and refresh menu.
						mExpressVIContextMenu.Items.Add(@"-");
						ToolStripMenuItem browseMenu = new ToolStripMenuItem();
						browseMenu.Text = mBrowseText;
						browseMenu.Tag = BROWSE_TAG;
						browseMenu.Image = mExpressVIMenuImages.Images[0];
						browseMenu.Click += new System.EventHandler(this.ExpressMenuItem_Click);
						mExpressVIContextMenu.Items.Add(browseMenu);

						mExpressVIContextMenu.Items.Add(@"-");
						ToolStripMenuItem refreshMenuItem = new ToolStripMenuItem();
						refreshMenuItem.Text = mRefreshMenuText;
						refreshMenuItem.Tag = REFRESH_MENU_TAG;
						refreshMenuItem.Image = mExpressVIMenuImages.Images[1];
						refreshMenuItem.Click += new System.EventHandler(this.ExpressMenuItem_Click);
						mExpressVIContextMenu.Items.Add(refreshMenuItem);
					}

					// The version is recorded only after the menu has been built without error. A
					// COMException leaves the old version in place, so the next call tries the
					// build again.
					mActiveLVVersion = ls;
				}
			}
			catch (COMException e)
			{
				// If nobody handles ExceptionOccurred, the COMException is rethrown; if it is
				// handled, the menu is not shown.
				if (!FireExceptionOccurred(e, false))
					throw;

				return false;
			}

			return true;
		}

		// User clicked an item on the Express VI menu.
		private void ExpressMenuItem_Click(object sender, System.EventArgs e)
        {
			if (mIsDialogMode)
			{
				// Dialog mode builds classic MenuItems and the other mode builds
				// ToolStripMenuItems. The cast must match mIsDialogMode, or it throws
				// InvalidCastException.
				MenuItem senderConvert = (MenuItem)sender;
				HandleExpressMenuItemClick(senderConvert.Text, (string)senderConvert.Tag);
			}
			else
			{
				ToolStripMenuItem senderConvert = (ToolStripMenuItem)sender;
				HandleExpressMenuItemClick(senderConvert.Text, (string)senderConvert.Tag);
			}
		}

		private void HandleExpressMenuItemClick(string strExpressVIName, string strExpressVIPath)
		{
			switch (strExpressVIPath)
			{
				case BROWSE_TAG:
					this.FileDialogOptions.Title = mBrowseForExpressVITitle;
					string absolutePath;
					if (BrowseForVI(out absolutePath) == true)
						OnSelectedNewFile(absolutePath, absolutePath);
					break;
				case REFRESH_MENU_TAG:
					ShowExpressVIMenu(true);
					break;
				default:
					SetSelectedExpressVI(strExpressVIName, strExpressVIPath);
					break;
			}
		}

		// Override to initialize the control.
		public override void Initialize(ITranslator translator, ITestStandControlData initializationData)
		{
			base.Initialize(translator, initializationData);
			this.HighlightNonDefaultValues = false;

			this.PropertySpecifier = new LabVIEWVIPropertySpecifier(mExpressVIList, translator, OverrideType);
			mVIAbsolutePathPropertySpecifier = new VIAbsolutePathPropertySpecifier(this);

			// mLVAdapter is null if that adapter is missing or is not a LabVIEWAdapter, and later
			// adapter calls depend on it.
			mLVAdapter = Engine.GetAdapterByKeyName("G Flexible VI Adapter") as LabVIEWAdapter;
                
			mBrowseText = translator.Translate("BROWSE_BTN_LABEL", "COMMON_DLG");
			mRefreshMenuText = translator.Translate("REFRESH_EXPRESS_VI_MENU", "FLEXG_ADAPTER");
			mExpressVISufix = " " + translator.Translate("EXPRESS_VI", "FLEXG_ADAPTER");
			mBrowseForExpressVITitle = translator.Translate("SELECT_EXPRESS_VI_TITLE", "FLEXG_ADAPTER");
			mDefaultBrowseVITitle = translator.Translate("MODULE_BROWSE_TITLE", "FLEXG_ADAPTER");

			string filter = translator.Translate("VI_LLB_AND_LVLIBP_FILES_MSG", "FLEXG_ADAPTER") +
							" (*.vi;*.llb;*.lvlibp)|*.vi;*.llb;*.lvlibp|" +
							translator.Translate("VI_FILES_MSG", "FLEXG_ADAPTER") +
							" (*.vi)|*.vi|" +
							translator.Translate("LLB_FILES_MSG", "FLEXG_ADAPTER") +
							" (*.llb)|*.llb|" +
							translator.Translate("LVLIBP_FILES_MSG", "FLEXG_ADAPTER") +
							" (*.lvlibp)|*.lvlibp||";
			this.FileDialogOptions.Filter = filter;
			this.FileDialogOptions.DefaultExt = "vi";
			// Passed to the file dialog as is. FileMustExist is off so that project and LLB paths
			// can be entered.
			this.FileDialogOptions.AdditionalFlags = 32;
			this.FileDialogOptions.FileMustExist = false;

			this.BrowseButtonToolTip = translator.Translate("BROWSE_FOR_VI", "STEP_MODULE_LABVIEW_SETTINGS");
			mExpressVIMenuButton.ToolTipText = translator.Translate("BROWSE_FOR_EXPRESS_VI", "STEP_MODULE_LABVIEW_SETTINGS");
			mExpressVIMenuButton.CommandDescription = translator.Translate("BROWSE_FOR_EXPRESS_VI_COMMAND", "STEP_MODULE_LABVIEW_SETTINGS");
			mExpressVIMenuButtonToolTip = translator.Translate("BROWSE_FOR_EXPRESS_VI", "STEP_MODULE_LABVIEW_SETTINGS");
			mExpressVIMenuButtonToolTipDisabled = translator.Translate("BROWSE_FOR_EXPRESS_VI_DISABLED", "STEP_MODULE_LABVIEW_SETTINGS");
		}

		// Edits the code for the VI.
		public bool EditLVCode()
		{
			bool canEditCode = false;
			bool returnValue = false;

			StepCollection stepsEntity = mStepSettingsPanel.SelectedSteps;
			LabVIEWModuleCollection modules = stepsEntity.Modules as LabVIEWModuleCollection;

			try
			{
				stepsEntity.CanEditCodeAccessor.TryGetValue(out canEditCode);

				if (canEditCode)
				{
					if (!this.ReadOnly)
					{
						object[] arg = { returnValue };
						// In an editable control the invoked VI edit sets returnValue. In
						// read-only mode the first step's code may still be opened, but false is
						// returned.
						modules.EditVIInvoker.Invoke(this, arg);
						returnValue = (bool)arg[0];
					}
					else if (!IsExpressVI && stepsEntity[0].CanEditCode && StepLVPanel.AllowEditingVI())
					{
						stepsEntity[0].EditCode();
					}
				}
			}
			catch (COMException e)
			{
				if (!FireExceptionOccurred(e, true))
					throw;

				return false;
			}

			return returnValue;
		}

		public bool BrowseForVI(string initialPath, bool fileMustExists, out string relativePath, out string absolutePath)
		{
			absolutePath = string.Empty;
			relativePath = string.Empty;

			if (string.IsNullOrEmpty(this.FileDialogOptions.Title))
				this.FileDialogOptions.Title = mDefaultBrowseVITitle;

			string[] selectedPaths;
			string[] absolutePaths;

			bool browseSucceeded = DoBrowseForFile(initialPath, fileMustExists, out selectedPaths, out absolutePaths);

			if (browseSucceeded == true)
			{
				// Only the first selected file is used.
				absolutePath = absolutePaths[0];
				relativePath = selectedPaths[0];
			}

			// The title and OK text are reset after every browse, so a one-time title such as the
			// Express VI title does not carry over.
			this.FileDialogOptions.Title = mDefaultBrowseVITitle;
			this.FileDialogOptions.OKButtonText = string.Empty;

			return browseSucceeded;
		}

		// User clicked Browse For VI.
		private bool BrowseForVI(out string absolutePath)
		{
			absolutePath = string.Empty;
            
			string[] selectedPaths;
			string[] absolutePaths;

			// The current combo text is used as the starting location, and the file must exist.
			bool browseSucceeded = DoBrowseForFile(this.ComboBox.Text, true, out selectedPaths, out absolutePaths);

			if (browseSucceeded == true)
				absolutePath = absolutePaths[0];

			return browseSucceeded;
		}

		// Displays a dialog box that enables the user to specify an item in the LabVIEW Project.
		protected override bool DoBrowseForFile(string initialPath, bool fileMustExists, out string[] selectedPaths, out string[] absolutePaths)
		{
			// VI library calls always go through the normal file dialog. Every other call type
			// uses the project selection dialog when project support is on.
			if (mLVProjectSupportEnabled && CallType != LabVIEWCallTypes.LabVIEWCallTypes_VILib)
			{
                bool hitCancel = false;
                bool success = false;
                LabVIEWModuleCollection modules;
				modules = mStepSettingsPanel.SelectedSteps.Modules as LabVIEWModuleCollection;
				selectedPaths = null;
				absolutePaths = null;

				// If BeginEdit fails, no dialog is shown, the out arrays stay null and false is
				// returned.
				if (ControlPropertyInterface.EditManager.BeginEdit(this))
				{
					try
					{
						string viPath = "";

                        // Show the dialog from an acrtiveX event that has wait 'till done and then pump messages behavior
                        // If we don't do this then we will end up in re-entrant state and not function properly.

                        object[] arg = new object[] { LabVIEWProjectPathTypes.LabVIEWProjectPathTypes_Relative, viPath, hitCancel, success, OverrideType };
                        // The selection is written to the step by the invoked dialog, so the
                        // absolute path is read back from the step afterwards.
                        modules.DisplaySelectVIFromProjectDialogInvoker.Invoke(this, arg);
                        viPath = (string)arg[1];
						success = (bool)arg[3];

                        // The dialog is closed now, test the variables to see if we succeeded.
						if (success)
						{
 							// Exactly one path is returned, so BrowseForVI can index element 0
 							// safely.
 							selectedPaths = new string[1];
							absolutePaths = new string[1];
							
							string viAbsPath = "";
							if (viPath.Length > 0)
								viAbsPath = GetVIAbsolutePath();

							selectedPaths[0] = viPath;
							absolutePaths[0] = viAbsPath;

							mComboBox.RefreshControlValue();

							FireVISelectedFromLVProject();
						}
						else
						{
							// We failed to get an item from the project, the combobox may have
							// some data that we shuldn't, so blow it away.
							mStepSettingsPanel.RefreshContents();
						}
					}
					catch (System.Runtime.InteropServices.COMException e)
					{
						if (!FireExceptionOccurred(e, true))
							throw;

						return false;
					}
					finally
					{
						// EndEdit runs even when the COMException is rethrown, so every successful
						// BeginEdit is closed.
						ControlPropertyInterface.EditManager.EndEdit();
					}
				}
                
                // Reached with success false when BeginEdit fails or the dialog is cancelled.
                return success;
			}

			return base.DoBrowseForFile(initialPath, fileMustExists, out selectedPaths, out absolutePaths);
		}

		// Sets the selected Express VI.
        private bool SetSelectedExpressVI(string expressVIName, string expressVIPath)
        {
            bool diditSucceed = false;
            int moduleToken = 0;

            try
            {
                bool needsEndOfModalDialog;
                // The Engine is notified of the modal state for the whole commit, and the token is
                // always released in the finally block below.
                moduleToken = Engine.NotifyStartOfModalDialogEx(mStepSettingsPanel.SelectedSteps.EditManager.EditContext, out needsEndOfModalDialog);
                LabVIEWVIInfo viInfo = new LabVIEWVIInfo(expressVIPath, LabVIEWVITypes.LabVIEWVITypes_ExpressVI, expressVIName, "");

                // Associate full name to express vi url path used for storing in the step property.
				mExpressVIList.SetSelected(expressVIName, expressVIPath);

                if (ControlPropertyInterface.EditManager.BeginEdit(this))
                {
                    try
                    {
                        CancelEventArgs e = new CancelEventArgs(false);
                        OnCommittingValue(e);

						// A handler may cancel the commit. In that case nothing is written and the
						// MRU list is not touched.
						if (!e.Cancel)
						{
							diditSucceed = this.PropertySource.GetPropertyAccessor(mComboBox.PropertySpecifier).SetValue(viInfo, this);
						}

                        if ( diditSucceed )
                        {
							RefreshControlValue();
							// Only a successful commit is added to the MRU list, with the same
							// "name|type" format that NewComboBoxItem reads.
							AddToMRUList(this.CurrentStringForMruList);
							OnCommittedValue(new ImportExpressVIEventArgs(true));
						}
                    }
                    finally
                    {
                        ControlPropertyInterface.EditManager.EndEdit();
                    }
                }
            }
            finally
            {
                Engine.NotifyEndOfModalDialog(moduleToken);
            }

            return diditSucceed;
        }

        // Adds this object to the MRU list under a single logical name. This method must be called in an
        // active edit cycle of an edit manager managing a step, step group or sequence.
        // This should only be called when the user commits a value via the UI. Do not call
        // this to initialize the control.
        public void AddCurrentPathToMRUList()
        {
            AddToMRUList(this.CurrentStringForMruList);
        }

        // Override to update the enabled/disabled/read only state of the control.
		protected override void UpdateControlState()
		{
			base.UpdateControlState();

			// The Express VI menu is available only in an editable, enabled control with an editor
			// LabVIEW server and no project support.
			this.mExpressVIMenuButton.Enabled = Enabled && !ReadOnly && mLVServerAnEditor && !mLVProjectSupportEnabled && !mHideExpressVIButton;
			this.mExpressVIMenuButton.Visible = (this.mHideExpressVIButton == false);
		}

		// The non-localized version of this string is stored in the MRU list. Override to format
		// the string for your control. For example PathControl derived controls like this one stores
		// all paths with forward slashes so are equivalent and will not appear in the MRU list
		// twice.
		protected override string CurrentStringForMruList
		{
			get
			{
				LabVIEWVIInfo viInfo = (LabVIEWVIInfo)this.ControlPropertyInterface.PropertyValue;

				// The Express VI name is stored in the MRU entry only when it is a valid path
				// component, because NewComboBoxItem splits the entry on '|'; otherwise the path
				// or the combo text is stored instead.
				if (viInfo.VIType == LabVIEWVITypes.LabVIEWVITypes_None || TSPath.IsValidPathComponent(viInfo.ExpressVIName, false) == false)
				{
					if (!string.IsNullOrEmpty(viInfo.VIPath))
						return viInfo.VIPath + "|" + MiscUtil.IntToString((int)viInfo.VIType, false);
					else
						return this.mComboBox.Text + "|" + MiscUtil.IntToString((int)viInfo.VIType, false);
				}
				else
					return viInfo.ExpressVIName + "|" + MiscUtil.IntToString((int)viInfo.VIType, false);
			}
		}

		// Creates a new TSComboBoxItem with the give item text. This method allows derived controls
		// to control the format of a combo box item when it removes strings from the MRU list. The default
		// implementation of this method returns new TSComboBoxItem(text) where text is the localized version
		// of the text parameter.
		protected override TSComboBoxItem NewComboBoxItem(string text)
		{
			bool isSelectable = true;

			// The non-localized format is:
			// <relative path or express VI name>|VIType
			string[] viInfoStr = text.Split(new char[] { '|' });
			string path = viInfoStr[0];
			LabVIEWVITypes viType = LabVIEWVITypes.LabVIEWVITypes_None;
			if (viInfoStr.Length > 1)
			{
				// Entries without a "|VIType" suffix are read as plain VIs. A suffix that is not
				// an integer makes Convert.ToInt32 throw a FormatException.
				viType = (LabVIEWVITypes)Convert.ToInt32(viInfoStr[1], CultureInfo.InvariantCulture);
			}
			
			LabVIEWVIInfo viInfo = null;
			string label = path;

			if (viType == LabVIEWVITypes.LabVIEWVITypes_None)
			{
				viInfo = new LabVIEWVIInfo(path, viType, "", "");
			}
			else
			{
				StepCollection selectedSteps = mStepSettingsPanel.SelectedSteps;
				label += mExpressVISufix;

				// Only show the Express VI item as selectable if we are modifying
				// one step and LabVIEW is an editor. Also makes sure the express VI menu has been built.
				if (mLVServerAnEditor && selectedSteps.Count <= 1)
				{
					// Passing alwaysUseCacheFile=true builds the Express VI menu only when the
					// cached menu file exists. This fills mExpressVIList so the lookup on the next
					// line can map the stored Express VI name back to its path. If the name is not
					// in the list, the lookup returns null.
					BuildExpressVIMenu(false, true);
					viInfo = new LabVIEWVIInfo((string)mExpressVIList[path], viType, path, "");
				}
				else
				{
					isSelectable = false;
					viInfo = new LabVIEWVIInfo(path, viType, path, "");
				}
			}
            
            return new TSComboBoxItem(label) { ItemData = viInfo, IsSelectable = isSelectable };
		}

		#region IComboBoxValueConverter Members
		public string ConvertPropertyValueToString(object propertyValue)
		{
			string comboBoxDisplayString;
			LabVIEWVIInfo viInfo = propertyValue as LabVIEWVIInfo;

			if (viInfo.VIType == LabVIEWVITypes.LabVIEWVITypes_ExpressVI)
			{
				comboBoxDisplayString = viInfo.ExpressVIName + mExpressVISufix;
			}
			else
			{
				comboBoxDisplayString = viInfo.VIPath;
			}

			return comboBoxDisplayString;
		}

		public object ConvertComboBoxTextToPropertyValue(string comboText)
		{
			string expressVIPath = (string)this.mExpressVIList[comboText];
			if (expressVIPath == null)
				return new LabVIEWVIInfo(comboText, LabVIEWVITypes.LabVIEWVITypes_None);

			return new LabVIEWVIInfo(expressVIPath, LabVIEWVITypes.LabVIEWVITypes_ExpressVI, comboText);
		}

		public bool ComparePropertyValueToComboBoxItem(object propertyValue, NationalInstruments.TestStand.Interop.Controls.TSComboBoxItem item, bool caseSensitive)
		{
			// Always returning false means no combo item is ever matched to the current property
			// value.
			return false;
		}

		public object ConvertComboBoxItemToPropertyValue(NationalInstruments.TestStand.Interop.Controls.TSComboBoxItem item)
		{
			return item.ItemData;
		}
		#endregion

        private void mComboBox_KeyDownEvent(object sender, NationalInstruments.TestStand.Interop.Controls.Ax._TSComboBoxEvents_KeyDownEvent e)
        {
            if (mLVServerAnEditor)
            {
                // Keys 0-9, A-Z, shift+';' (colon), '.', Backspace and Delete may change the text
                // into an Express VI name. So the menu is built, from the cache only, to fill the
                // name lookup.
                bool isNumberOrCharNow = (0x30 <= e.keyCode && 0x39 >= e.keyCode);
                bool isNumberOrCharBefore = (0x41 <= e.keyCode && 0x5A >= e.keyCode);
                bool isColon = (0xBA == e.keyCode && 1 == e.shift);
                bool isPeriod = (0xBE == e.keyCode);
                bool isDelete = (0x08 == e.keyCode || 0x2E == e.keyCode);

                if (isNumberOrCharNow || isNumberOrCharBefore || isColon || isPeriod || isDelete)
                    BuildExpressVIMenu(false, true);
            }
        }

        private string GetVIAbsolutePath()
        {
            try
            {
                PropertySource propertySource = (PropertySource)mStepSettingsPanel.SelectedSteps;
                object pStepProperty = propertySource.GetPropertyAccessor(mVIAbsolutePathPropertySpecifier).Value;

                // Returns null if the property is not a string. On a handled COMException it
                // returns the not-found text instead of a path.
                return pStepProperty as string;
            }
            catch(System.Runtime.InteropServices.COMException e)
            {
                if (!FireExceptionOccurred(e, false))
                    throw;

                return FileNotFoundText;
            }
        }

        public void ClearVIAbsolutePathCachedData()
        {
			PropertySource propertySource = (PropertySource)mStepSettingsPanel.SelectedSteps;
            propertySource.GetPropertyAccessor(mVIAbsolutePathPropertySpecifier).ClearCachedData();
        }

        public void ClearVICachedData()
        {
            PropertySource propertySource = (PropertySource)mStepSettingsPanel.SelectedSteps;
            propertySource.GetPropertyAccessor(this.PropertySpecifier).ClearCachedData();
        }

        #region Retemplate Menus
        private class VIAbsolutePathPropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
        {
	        private LabViewPathControl mLabViewPathControl;

            public VIAbsolutePathPropertySpecifier(LabViewPathControl labViewPathControl) : base ("")
            {
                mLabViewPathControl = labViewPathControl;
            }

            #region IPropertySpecifier Members        
            public object GetValue(object stepObject)
            {
				string path;
				// The resolved path depends on the control's current OverrideType, so binary
				// override steps resolve their own VI.
				GetLabVIEWModule(stepObject).GetVIAbsolutePathEx(mLabViewPathControl.OverrideType, out path);
                return path;
            }
            // The remaining methods are not supported because this specifier is for read-only purposes only.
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
                throw new System.Exception("The method or operation is not implemented.");
            }

            public object GetStateForUndo(object rootProperty)
            {
                throw new System.Exception("The method or operation is not implemented.");
            }

            public void RestoreStateForUndo(object rootProperty, object stateObject)
            {
                throw new System.Exception("The method or operation is not implemented.");
            }
            #endregion
        }

        // Handles owner-drawn menu messages so that the menus draw correctly.
        [PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message m)
        {
            // Owner-draw menu messages are handled here first, so the dialog-mode image menu items
            // are drawn.
            if (!LAAOwnerDrawMenuWorkaround.HandleOwnerDrawMessagesInWndProc(ref m))
                base.WndProc(ref m);
        }

        #endregion

        #region Nested Types

        // Specifies a callback method that is invoked if an Automation error occurs.
        public delegate void ExceptionOccurredDelegate(System.Runtime.InteropServices.COMException e, bool refreshContents);
        
        // Specifies a callback method to return the parent Namespace of this VI
		public delegate void GetVINamespaceDelegate(out string viNamespace);
		
		// Specifies a callback method when VI was Selected From LabVIEW Project
		public delegate void VISelectedFromLVProjectDelegate();

        #endregion
    }
    #endregion

}
