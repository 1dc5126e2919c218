/*
 * Hosts the LabVIEW property node settings control above a bottom row of Help, OK and Cancel
 * buttons, and sets the dialog's labels from localized resource strings. The constructor builds an
 * edit SequenceContext from the sequence file and passes the step, context and control to a
 * StepSettingsPanelDialogManager. Clicking OK copies the control's settings into private fields,
 * which the caller then reads through GetSettings. PropertyCollectionData and PropertyItemData
 * feed a DragonNet grid: the collection yields one row per SelectedPropertyItem, and each row
 * shows, edits and writes back a property name and direction through the control by row index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.TSDotNetControls;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.API;
using DragonNet;

namespace ModuleUI
{
#region Main PropertyNode Settings Dialog
	/// <summary>
	/// Property Node Settings Dialog
	/// </summary>
	public class LVPropertyNodeSettingsDialog : Form
    {
		//---------------------------------------------------------------------
		// Private data.
		//---------------------------------------------------------------------

		// Various backend settings.
		private string mClassDataName, mManagerName, mGenericType;
		/// <summary>
		/// These, like the property arrays and paths below, are filled only by mOKButton_Click.
		/// Until OK is clicked they keep their defaults: null strings and arrays, and false.
		/// </summary>
		private bool mIgnoreErrors, mUseDVR;
		/// <summary>
		/// Help topic number passed to TSHelpManager by both the F1 handler and the Help button.
		/// </summary>
		private int mHelpID = 9340;

		// The properties to read/write.
		private string[] mPropertyLongNames;
		/// <summary>
		/// Filled in one call by the control's GetSettings, so these arrays are meant to be read
		/// together.
		/// </summary>
		private string[] mPropertyDataNames;
		private string[] mPropertyUniqueIDs;
		private PropertyNodeDirections[] mPropertyDirections;

		// Path to the chosen project and class.
		private string mProjectPath;
		private string mClassPath;

        // Panel Data
        private StepSettingsPanelDialogManager mStepSettingsPanelManager;

        // Things set by the caller.
        private Engine mEngine;
        private bool _isBLV;

		// The name of the GVI.
		private string mNewGVIName;

        //---------------------------------------------------------------------
		// Private UI Data
		//---------------------------------------------------------------------
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Fills the form above the button panel and holds the user's edits until OK copies them
        /// out.
        /// </summary>
        private LVPropertyNodeSettingsCtrl mLVPropertyNodeSettingsCtrl;
		private TSPanel mCommandButtonsPanel;
        private TSButton mOKButton;
        private TSButton mCancelButton;
		private TSButton mDialogHelpButton;
		
		//=====================================================================
		// Public methods
		//=====================================================================
        
		/// <summary>
		/// Constructor.
		/// </summary>
        public LVPropertyNodeSettingsDialog(NationalInstruments.TestStand.Interop.API.SequenceFile sequenceFile, NationalInstruments.TestStand.Interop.API.Step step, Engine engine, int specifyModuleOptions, int selectionStart, int selectionLength, string relativeLookupString, bool isBLV)
		{
			// Must run first, because the following lines set text and icons on controls that
			// InitializeComponent creates.
			InitializeComponent();
			// Only bit 0 of specifyModuleOptions is tested. For example, 3 or 1 shows the
			// expression option, while 2 or 0 hides it.
			bool showExpressionOption = ((specifyModuleOptions & 1) != 0);

			// Must be set before the MiscUtil.RString and help calls, which all take the engine.
			mEngine = engine;
            _isBLV = isBLV;

			// Enable the IEditable interface.
			DialogEditSupport.HandleIEditSupportKeys(this);

			// If the image list lookup yields null, the NullReferenceException is swallowed and
			// the form keeps its default icon.
			try
			{
				this.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images[MiscUtil.IconStrings.TestStand]);
			}
			catch (System.NullReferenceException)
			{
			}

            // Localize stuff.
            this.Text = MiscUtil.RString(mEngine, "STEP_MODULE_LABVIEW_SETTINGS", "LV_PROPERTY_NODE_DIALOG_TITLE");
			// Replaces the placeholder texts set in InitializeComponent with localized ones.
			mOKButton.Text = MiscUtil.RString(mEngine,"COMMON_DLG","OK_BTN_LABEL");
			mCancelButton.Text = MiscUtil.RString(mEngine,"COMMON_DLG","CANCEL_BTN_LABEL");
			mDialogHelpButton.Text = MiscUtil.RString(mEngine,"COMMON_DLG","HELP_BTN_LABEL");

            // Let's configure the control
			mLVPropertyNodeSettingsCtrl.IsBLV = isBLV;
			// Gives the settings control references to this dialog's OK and Cancel buttons.
			mLVPropertyNodeSettingsCtrl.SetDialogControls(mOKButton, mCancelButton);
			// Passes the caller's selection range and lookup string through to the control
			// unchanged.
			mLVPropertyNodeSettingsCtrl.SetGotoLocationInfo(selectionStart, selectionLength, relativeLookupString);
            // Fancy Panel stuff
            object isRuntime;
            // The sequence file is passed through an 'as' cast. If that cast fails, null reaches
            // NewEditContext.
            SequenceContext seqContext = null;
            // COM Interop might be touchy, but Doc is an SequenceFile and mEngine.NewEditContext expects a PropertyObject.
            seqContext = mEngine.NewEditContext(sequenceFile as NationalInstruments.TestStand.Interop.API.PropertyObject, null, out isRuntime);

            // The manager is created with this form, the step, the edit context and the expression
            // flag, and only then initialized with the settings control.
            mStepSettingsPanelManager = new StepSettingsPanelDialogManager(this, step, seqContext, showExpressionOption);
            mStepSettingsPanelManager.Initialize(mLVPropertyNodeSettingsCtrl);
        }

        //---------------------------------------------------------------------
		// Configuration
		//---------------------------------------------------------------------

		private void LVPropertyNodeSettingsDialog_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
            // Raised by F1. It opens the same topic as the Help button.
            TSHelpManager.DisplayHelpTopic(mEngine, mHelpID);
		}
        
		/// <summary>
		/// Returns the values captured at the last OK click. The arrays are handed back as the same
		/// array objects the control produced. If OK was never clicked, every output is null or
		/// false.
		/// </summary>
		public void GetSettings
		(
			out string handlerClassDataName,
			out string handlerName,
			out string handlerGenericType,
			out bool ignoreErrors,
                out bool useDVR,
			out string[] selectedPropertyLongNames,
			out string[] selectedPropertyDataNames,
			out string[] selectedPropertyUniqueIDs,
			out PropertyNodeDirections[] selectedPropertyDirections,
			out string lvProjectPath,
			out string lvClassPath,
                out string newGVIName
		)
		{
			handlerClassDataName = mClassDataName;
			handlerName = mManagerName;
			handlerGenericType = mGenericType;
			ignoreErrors = mIgnoreErrors;
                useDVR = mUseDVR;
			selectedPropertyLongNames = mPropertyLongNames;
			selectedPropertyDataNames = mPropertyDataNames;
			selectedPropertyUniqueIDs = mPropertyUniqueIDs;
			selectedPropertyDirections = mPropertyDirections;
			lvProjectPath = mProjectPath;
			lvClassPath = mClassPath;
			newGVIName = mNewGVIName;
		}

        /// <summary>
        /// OK carries DialogResult.OK, so a modal ShowDialog returns after this handler has run.
        /// That ordering lets the caller read GetSettings once ShowDialog returns.
        /// </summary>
        private void mOKButton_Click(object sender, System.EventArgs e)
		{
			mLVPropertyNodeSettingsCtrl.GetSettings
			(
				out mClassDataName, out mManagerName, out mGenericType, out mIgnoreErrors, out mUseDVR,
					out mPropertyLongNames, out mPropertyDataNames, out mPropertyUniqueIDs, out mPropertyDirections, out mProjectPath, out mClassPath, out mNewGVIName
			);
			
		}

		/// <summary>
		/// The designer container is released only on an explicit Dispose. Base disposal runs in
		/// both cases.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.mLVPropertyNodeSettingsCtrl = new LVPropertyNodeSettingsCtrl();
			this.mCommandButtonsPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mDialogHelpButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mOKButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mCancelButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
			this.mCommandButtonsPanel.SuspendLayout();
			this.SuspendLayout();
			// mLVPropertyNodeSettingsCtrl
			this.mLVPropertyNodeSettingsCtrl.AutoScroll = true;
			this.mLVPropertyNodeSettingsCtrl.BackColor = System.Drawing.SystemColors.Window;
			this.mLVPropertyNodeSettingsCtrl.CausesValidation = false;
			this.mLVPropertyNodeSettingsCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mLVPropertyNodeSettingsCtrl.Location = new System.Drawing.Point(0, 0);
			this.mLVPropertyNodeSettingsCtrl.MinimumSize = new System.Drawing.Size(600, 550);
			this.mLVPropertyNodeSettingsCtrl.Name = "mLVPropertyNodeSettingsCtrl";
			this.mLVPropertyNodeSettingsCtrl.ResourceStringCategory = "STEP_MODULE_LABVIEW_SETTINGS";
			this.mLVPropertyNodeSettingsCtrl.Size = new System.Drawing.Size(684, 551);
			this.mLVPropertyNodeSettingsCtrl.TabIndex = 0;
            this.mLVPropertyNodeSettingsCtrl.TSApplication = null;
			// mCommandButtonsPanel
			this.mCommandButtonsPanel.BackColor = System.Drawing.SystemColors.Window;
			this.mCommandButtonsPanel.Controls.Add(this.mDialogHelpButton);
			this.mCommandButtonsPanel.Controls.Add(this.mOKButton);
			this.mCommandButtonsPanel.Controls.Add(this.mCancelButton);
			this.mCommandButtonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.mCommandButtonsPanel.Location = new System.Drawing.Point(0, 551);
			this.mCommandButtonsPanel.Name = "mCommandButtonsPanel";
			this.mCommandButtonsPanel.Size = new System.Drawing.Size(684, 31);
			this.mCommandButtonsPanel.TabIndex = 1;
			// mDialogHelpButton
			this.mDialogHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.mDialogHelpButton.FlatAppearance.BorderSize = 1;
			this.mDialogHelpButton.Location = new System.Drawing.Point(5, 2);
			this.mDialogHelpButton.Name = "mDialogHelpButton";
			this.mDialogHelpButton.Size = new System.Drawing.Size(80, 23);
			this.mDialogHelpButton.TabIndex = 2;
			this.mDialogHelpButton.Text = "HELP";
			this.mDialogHelpButton.UseVisualStyleBackColor = true;
			this.mDialogHelpButton.Click += new System.EventHandler(this.mDialogHelpButton_Click);
			// mOKButton
			this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.mOKButton.FlatAppearance.BorderSize = 1;
			this.mOKButton.Location = new System.Drawing.Point(513, 2);
			this.mOKButton.Name = "mOKButton";
			this.mOKButton.Size = new System.Drawing.Size(80, 23);
			this.mOKButton.TabIndex = 0;
			this.mOKButton.Text = "OK";
			this.mOKButton.UseVisualStyleBackColor = true;
			this.mOKButton.Click += new System.EventHandler(this.mOKButton_Click);
			// mCancelButton
			this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.FlatAppearance.BorderSize = 1;
			this.mCancelButton.Location = new System.Drawing.Point(599, 2);
			this.mCancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 5, 3);
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.Size = new System.Drawing.Size(80, 23);
			this.mCancelButton.TabIndex = 1;
			this.mCancelButton.Text = "CANCEL";
			this.mCancelButton.UseVisualStyleBackColor = true;
			// LVPropertyNodeSettingsDialog
			this.AcceptButton = this.mOKButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.mCancelButton;
			this.ClientSize = new System.Drawing.Size(684, 582);
			this.Controls.Add(this.mLVPropertyNodeSettingsCtrl);
			this.Controls.Add(this.mCommandButtonsPanel);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(615, 620);
			this.Name = "LVPropertyNodeSettingsDialog";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "LV_PROPERTY_NODE_DIALOG_TITLE";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.LVPropertyNodeSettingsDialog_HelpRequested);
			this.mCommandButtonsPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
        #endregion

        /// <summary>
        /// Opens the same help topic as the F1 handler.
        /// </summary>
        private void mDialogHelpButton_Click(object sender, System.EventArgs e)
		{
			TSHelpManager.DisplayHelpTopic(mEngine, mHelpID);
		}
	}
	#endregion

    #region Data Classes
    /// <summary>
    /// Root data node of the property grid. It has one child per SelectedPropertyItem, and a null
    /// list gives zero rows.
    /// </summary>
    internal class PropertyCollectionData : Data
    {
        private LVPropertyNodeSettingsCtrl mCtrl;
        private List<SelectedPropertyItem> mPropertyList;
        private ITranslator mTranslator;

        /// <summary>
        /// The list is kept by reference, so later changes to it change the row count the grid
        /// sees.
        /// </summary>
        public PropertyCollectionData(LVPropertyNodeSettingsCtrl dataSource, List<SelectedPropertyItem> data, ITranslator translator)
        {
            mCtrl = dataSource;
            mPropertyList = data;
            mTranslator = translator;
        }
        public LVPropertyNodeSettingsCtrl Ctrl
        {
            get { return mCtrl; }
        }
        public override int GetNumChildren()
        {
            if (mPropertyList != null)
                return mPropertyList.Count;
            else
                return 0;
        }
        /// <summary>
        /// num is both the list index and the row index stored in the child. An index outside the
        /// list makes the List indexer throw.
        /// </summary>
        public override Data CreateChildData(int num)
        {
            return new PropertyItemData(this, mPropertyList[num].Property, num, mTranslator);
        }
        /// <summary>
        /// The collection node handles no grid messages.
        /// </summary>
        public override void MessageItem(ref TIWMsg msg)
        {
        }
    }
    /// <summary>
    /// One grid row for a selected property, with a name column and a direction column.
    /// </summary>
    internal class PropertyItemData : Data
    {
        private ITranslator mTranslator;
        private PropertyCollectionData mParent;
        private PropertyDefinition mProperty;
        private int mIndex;
        /// <summary>
        /// Captured once from ToString, which is LongName. A changed property shows only after the
        /// grid creates a new row object.
        /// </summary>
        private String mDisplayedValue;
        private String mTestStandKey;

        /// <summary>
        /// Each column keeps one element-args instance. The same object goes to the message sink
        /// and to that column's input window.
        /// </summary>
        DragonNet.TIWElementArgs PropertyNameElements = new TIWElementArgs(1, 1, 0);
        DragonNet.TIWElementArgs PropertyDirectionElements = new TIWElementArgs(1, 1, 0);

        public PropertyItemData(PropertyCollectionData parent, PropertyDefinition property, int index, ITranslator translator)
            : base(parent)
        {
            mProperty = property;
            mParent = parent;
            mIndex = index;
            mTranslator = translator;
            mDisplayedValue = mProperty.ToString();
            mTestStandKey = mProperty.TestStandKey;
        }
        /// <summary>
        /// Rows are leaves: they have no children, and CreateChildData returns null.
        /// </summary>
        public override int GetNumChildren()
        {
            return 0;
        }
        public override Data CreateChildData(int num)
        {
            return null;
        }
        /// <summary>
        /// Sends grid messages for the two known columns to the shared combo-box sink along with
        /// that column's element args. Messages for any other column are dropped.
        /// </summary>
        public override void MessageItem(ref TIWMsg msg)
        {
            switch ((ColumnID)msg.ColumnID)
            {
                case ColumnID.PropertyName:
                    VariableComboBoxInputWindow.GetSink().Message(ref msg, PropertyNameElements);
                    break;
                case ColumnID.PropertyDirection:
                    VariableComboBoxInputWindow.GetSink().Message(ref msg, PropertyDirectionElements);
                    break;
            }
        }
        /// <summary>
        /// The name column offers every property from the control's AvailablePropertiesToDisplay,
        /// with each PropertyDefinition as the item value. The direction column lists only
        /// directions allowed by this property's Option bits, in the order In, Out, Default. For
        /// example, Option 0x03 offers In then Out. Any other column uses the base window.
        /// </summary>
        public override InputWindow CreateInputWindow(TIWCreate createStruct)
        {
            InputWindow inputWind = null;
            List<ValuePair> values;

            switch ((ColumnID)createStruct.ColumnID)
            {
                case ColumnID.PropertyName:
                    PropertyDefinition[] properties = mParent.Ctrl.AvailablePropertiesToDisplay;
                    values = new List<ValuePair>(properties.Length);
                    foreach (PropertyDefinition property in properties)
                    {
                        values.Add(new ValuePair(property.ToString(), property));
                    }
                    inputWind = new VariableComboBoxInputWindowEx(createStruct, new TIWDropListArgs(values.ToArray()), PropertyNameElements);
                    break;
                case ColumnID.PropertyDirection:
                    values = new List<ValuePair>();
                    if ((mProperty.IsValidDirection(PropertyNodeDirections.PropertyNodeDirection_In)))
                        values.Add(new ValuePair(mTranslator.Translate("PROPERTY_IN_DIRECTION"), NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNodePropertyDirections.LabVIEWInPropertyDirection));
                    if ((mProperty.IsValidDirection(PropertyNodeDirections.PropertyNodeDirection_Out)))
                        values.Add(new ValuePair(mTranslator.Translate("PROPERTY_OUT_DIRECTION"), NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNodePropertyDirections.LabVIEWOutPropertyDirection));
                    if ((mProperty.IsValidDirection(PropertyNodeDirections.PropertyNodeDirection_Default)))
                        values.Add(new ValuePair(mTranslator.Translate("PROPERTY_DEFAULT_DIRECTION"), NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWNodePropertyDirections.LabVIEWDefaultPropertyDirection));
                    inputWind = new VariableComboBoxInputWindow(createStruct, new TIWDropListArgs(values.ToArray()), PropertyDirectionElements);
                    break;
                default:
                    inputWind = base.CreateInputWindow(createStruct);
                    break;
            }
            return inputWind;
        }
        /// <summary>
        /// The direction text is read from the control by row index on every call, so a
        /// SetPropertyDirection shows at once. A direction outside the three known values displays
        /// "??", and unknown columns display an empty string.
        /// </summary>
        public override string GetStringValue(TIWValueArgs args)
        {
            String text = null;
            switch ((ColumnID)args.ColumnID)
            {
                case ColumnID.PropertyName:
                    text = mDisplayedValue;
                    break;
                case ColumnID.PropertyDirection:
                    switch (mParent.Ctrl.GetPropertyDirection(mIndex))
                    {
                        case PropertyNodeDirections.PropertyNodeDirection_In:
                            text = mTranslator.Translate("PROPERTY_IN_DIRECTION");
                            break;
                        case PropertyNodeDirections.PropertyNodeDirection_Out:
                            text = mTranslator.Translate("PROPERTY_OUT_DIRECTION");
                            break;
                        case PropertyNodeDirections.PropertyNodeDirection_Default:
                            text = mTranslator.Translate("PROPERTY_DEFAULT_DIRECTION");
                            break;
                        default:
                            text = "??";
                            break;
                    }
                    break;
                default:
                    text = "";
                    break;
            }
            return text;
        }
        /// <summary>
        /// The TestStand image list is set for every column. The name column gets an icon only for
        /// the base image element. The direction icon follows the control's current direction, and
        /// unknown directions add no index.
        /// </summary>
        public override void GetImages(TIWImageArgs args)
        {
            args.ImageList = NationalInstruments.TestStand.TSUtils.TSImages.ImageList;
            switch ((ColumnID)args.ColumnID)
            {
                case ColumnID.PropertyName:
                    if (args.ctlId == DragonNet.ElementId.kDgnImageBase)
                        args.ImageIndices.Add(NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images.IndexOfKey("ni_properties.ico"));
                    break;
                case ColumnID.PropertyDirection:
                    switch (mParent.Ctrl.GetPropertyDirection(mIndex))
                    {
                        case PropertyNodeDirections.PropertyNodeDirection_In:
                            args.ImageIndices.Add(NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images.IndexOfKey("ni_input.ico"));
                            break;
                        case PropertyNodeDirections.PropertyNodeDirection_Out:
                            args.ImageIndices.Add(NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images.IndexOfKey("ni_output.ico"));
                            break;
                        case PropertyNodeDirections.PropertyNodeDirection_Default:
                            args.ImageIndices.Add(NationalInstruments.TestStand.TSUtils.TSImages.ImageList.Images.IndexOfKey("ni_defaultPropertyDirection.ico"));
                            break;
                    }
                    break;
            }
        }
        /// <summary>
        /// Only the direction cell can be disabled, and only when one or no direction is valid. For
        /// example, Option 0x02 counts one option, so that cell is disabled.
        /// </summary>
        public override bool GetEnabled(int columnId)
        {
            return (columnId != (int)ColumnID.PropertyDirection || mProperty.NumberOfOptions > 1);
        }
        /// <summary>
        /// For a name edit, itemData is the PropertyDefinition from the drop list. The control
        /// replaces the row by its TestStandKey, and its result is returned. A direction edit
        /// always reports true, and other columns report false.
        /// </summary>
        public override bool SetObjectValue(TIWValueArgs args, object itemData)
        {
            bool wasSet = false;
            switch ((ColumnID)args.ColumnID)
            {
                case ColumnID.PropertyName:
                    PropertyDefinition prop = (PropertyDefinition)itemData;
                    wasSet = mParent.Ctrl.ReplaceProperty(mIndex, prop.TestStandKey);
                    break;
                case ColumnID.PropertyDirection:
                    mParent.Ctrl.SetPropertyDirection(mIndex, (PropertyNodeDirections)itemData);
                    wasSet = true;
                    break;
            }
            return wasSet;
        }
    }
    /// <summary>
    /// Adds nothing to ControlLocation and only forwards the constructor arguments.
    /// </summary>
    public class PropertyNodeControlLocation : ControlLocation
    {
        public PropertyNodeControlLocation(System.Windows.Forms.Control control, LocationSpec location) : base(control, location)
        { }
    }
    #endregion
}
