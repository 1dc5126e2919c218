/*
 * Provides the advanced options panel for one property loader source on the selected steps,
 * identified by mParentPanel.SelectedSource. It binds expression editors and a check box to that
 * source's options, validates them with error providers, and drives a PropertySelector. The
 * selector's group choices are written back into the step's PropertyLoaderGroups array, and an
 * undo command is recorded. The constructor runs first, then Initialize must run once with the
 * parent panel, because almost every other member reads mParentPanel. After that, RefreshContents
 * is called whenever the step or source changes; on its first call it builds the selector's state
 * with ReInitPropertySelector. Editor events call back into the same resolve, validate and refresh
 * helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// A user control split in two: option editors on the left and the property selector on the
    /// right. Every option lookup is relative to "PropertyLoaderSources.[n]", where n is the
    /// parent's currently selected source index.
    /// </summary>
    public class NI_PropertyLoaderAdvanceOptionsControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set only by Initialize and null before it. It supplies SelectedSteps, SelectedSource,
        /// Engine, Translator and StepSettingsPanel to nearly every method here, so those methods
        /// must not run before Initialize.
        /// </summary>
        NI_PropertyLoaderAdvancedConfigurationControl mParentPanel;

        /// <summary>
        /// Panel1 holds the option editors and stays a fixed width. Panel2 holds the property
        /// selector and is collapsed by UpdatePropertySelectorVisibility when the selector does not
        /// apply.
        /// </summary>
        NationalInstruments.TestStand.SeqEdit.Support.TSSplitContainer mSplitContainer;
        NationalInstruments.TestStand.SeqEdit.Support.TSLabel mLookUpUniqueIdLabel;
        /// <summary>
        /// Created in InitializeComponent and initialized in Initialize. Its
        /// WritePropertiesToSource and UpdateSequence events feed WriteProperties and
        /// SequenceChanged, and Dispose clears its mSourceCache.
        /// </summary>
        PropertySelector mPropertySelector;
        NationalInstruments.TestStand.SeqEdit.Support.TSPanel mOptionsPanel;
        NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox mSpecifySequenceExpression;
        NationalInstruments.TestStand.SeqEdit.Support.TSLabel mSequenceLabel;
        NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox mSpecifySequenceFileExpression;
        NationalInstruments.TestStand.SeqEdit.Support.TSLabel mSequenceFileLabel;
        NationalInstruments.TestStand.SeqEdit.Support.TSLabel mAliasFileLabel;
        /// <summary>
        /// Name of the per-source subproperty holding the source's id string. Elsewhere it is
        /// combined as UniqueStepId + "_" + SourceID, and that composed id is what the selector
        /// reports and what WriteProperties and RetainGroupNameAndIdExpression match on.
        /// </summary>
        public const string SourceId = "SourceID";
        /// <summary>
        /// True from construction until the first RefreshContents call, which forces one
        /// ReInitPropertySelector even when the caller does not ask for it.
        /// </summary>
        private bool mFirst;
        /// <summary>
        /// Relative lookups such as this are appended to "PropertyLoaderSources.[n]." by
        /// GetPropertySource, so they must not carry their own source prefix.
        /// </summary>
        public const string PropertyLoaderGroups = "Options.CommonOptions.SequenceFile.PropertyLoaderGroups";
        public const string SequenceFilePath = "Options.CommonOptions.SequenceFile.SequenceFilePath";
        public const string UseCurrentFile = "Options.CommonOptions.SequenceFile.UseCurrentFile";
        public const string Sequence = "Options.CommonOptions.SequenceFile.Sequence";
        /// <summary>
        /// Holds the expression that names each step uniquely. It is validated by
        /// SetErrorForStepUniqueId and edited through LookupUniqueIdSpecifier.
        /// </summary>
        public const string StepUniqueId = "Options.CommonOptions.StepUniqueIdLookup";
        public const string SourceLocation = "Options.CommonOptions.Source.Location";
        /// <summary>
        /// Field names inside each element of the PropertyLoaderGroups array, written by
        /// WriteProperties and read back by ReInitPropertySelector.
        /// </summary>
        public const string GroupId = "GroupId";
        public const string GroupName = "GroupName";
        public const string GroupDescription = "GroupDescription";
        public const string GroupPrecondition = "Precondition";
        NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox mLookUpUniqueId;
        private System.Windows.Forms.ErrorProvider mSequenceFilePathErrorProvider;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ErrorProvider mSequenceErrorProvider;
        private System.Windows.Forms.ErrorProvider mAliasPathErrorProvider;
        private System.Windows.Forms.ErrorProvider mStepUniqueIdLookUpErrorProvider;
        /// <summary>
        /// Array subproperties of each group. Selected and all lookups are written as whole string
        /// arrays, and the expressions group holds its strings element by element.
        /// </summary>
        public const string GroupSelectedLookUpStrings = "SelectedProperties";
        public const string GroupAllPropertiesLookup = "AllProperties";
        NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox mAliasLocation;
        public const string GroupSelectedExpressions = "SelectedExpressions";
        NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox mCurrentFileCheckBox;
        /// <summary>
        /// First item in the lookup combo box, the specifier's default value, and the value pushed
        /// to the selector when the entered lookup is not valid.
        /// </summary>
        public const string DefaultUniqueStepId = "Step.Name";
        /// <summary>
        /// Compared case-insensitively against Path.GetExtension of the evaluated alias path, but
        /// only for plugin type 0 in SetErrorForAliasPath.
        /// </summary>
        private const string AliasFileNameExtension = ".pla";

        /// <summary>
        /// Cleanup runs only when disposing is true, so the finalizer path touches no other managed
        /// objects. The selector's cache is emptied before the container components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                //Clean up cached data in the sequence file objects as we created new ones.
                foreach (KeyValuePair<string, ICache> pair in mPropertySelector.mSourceCache)
                {
                    pair.Value.SequenceFile = null;
                }

                mPropertySelector.mSourceCache.Clear();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns whatever file the selector currently holds. That can be the edit context's own
        /// file, a file opened with GetSequenceFileEx, or null when no target was resolved.
        /// </summary>
        public SequenceFile TargetSequenceFile
        {
            get
            {
                return mPropertySelector.CurrentSequenceFile;
            }
        }

        /// <summary>
        /// Builds the designer layout first, then adds the editor buttons, because the button
        /// collections only exist once InitializeComponent has created the editors.
        /// </summary>
        public NI_PropertyLoaderAdvanceOptionsControl()
        {
            InitializeComponent();
            // The buttons the designer's saved control state held: browse, check, browse for the file, load it.
            foreach (int kind in new[] { 1, 2, 1000, 1001 })
                mSpecifySequenceFileExpression.Buttons.Insert(-1, kind);
            // The alias editor gets a single kind-1000 button, which mAliasLocation_ButtonClick
            // handles as a browse for an alias file.
            mAliasLocation.Buttons.Insert(-1, 1000);

            // Custom icons come from the runtime image list and are skipped in design mode. Kind
            // 1000 gets the browse icon and kind 1001 the load icon, matching the two kinds that
            // mSpecifySequenceFileExpression_ButtonClick acts on.
            if (!ControlExtensions.InDesignMode(this))
            {
                mSpecifySequenceFileExpression.SetCustomIcon(TSImages.ImageList.Images["PropertyLoader\\browse.ico"], 1000);
                mSpecifySequenceFileExpression.SetCustomIcon(TSImages.ImageList.Images["NI_SequenceEditor\\StepSettings\\ni_Load.ico"], 1001);
                mAliasLocation.SetCustomIcon(TSImages.ImageList.Images["PropertyLoader\\browse.ico"], 1000);
            }

            // Makes the first RefreshContents call build the property selector whatever its
            // refreshPropertySelector argument is.
            mFirst = true;
        }

        #region CodeGeneratedForDesigner

        /// <summary>
        /// Designer layout: a split container with the options panel in Panel1 and the selector in
        /// Panel2, plus four error providers that never blink except the alias one. The event
        /// handlers are wired here. The label texts and command descriptions set here are replaced
        /// by translated strings in Initialize.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NI_PropertyLoaderAdvanceOptionsControl));
			this.mSequenceFilePathErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.mSequenceErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.mAliasPathErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.mStepUniqueIdLookUpErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.mSplitContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSSplitContainer();
			this.mOptionsPanel = new NationalInstruments.TestStand.SeqEdit.Support.TSPanel();
			this.mLookUpUniqueId = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mLookUpUniqueIdLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mSpecifySequenceFileExpression = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mSequenceFileLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mSpecifySequenceExpression = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mSequenceLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mAliasLocation = new NationalInstruments.TestStand.SeqEdit.Support.TSExprTextBox();
			this.mAliasFileLabel = new NationalInstruments.TestStand.SeqEdit.Support.TSLabel();
			this.mCurrentFileCheckBox = new NationalInstruments.TestStand.SeqEdit.Support.TSCheckBox();
			this.mPropertySelector = new NationalInstruments.TestStand.PropertyLoaderUI.PropertySelector();
			((System.ComponentModel.ISupportInitialize)(this.mSequenceFilePathErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mSequenceErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mAliasPathErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mStepUniqueIdLookUpErrorProvider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).BeginInit();
			this.mSplitContainer.Panel1.SuspendLayout();
			this.mSplitContainer.Panel2.SuspendLayout();
			this.mSplitContainer.SuspendLayout();
			this.mOptionsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mLookUpUniqueId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mSpecifySequenceFileExpression)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mSpecifySequenceExpression)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.mAliasLocation)).BeginInit();
			this.SuspendLayout();
			// 
			// mSequenceFilePathErrorProvider
			// 
			this.mSequenceFilePathErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.mSequenceFilePathErrorProvider.ContainerControl = this;
			// 
			// mSequenceErrorProvider
			// 
			this.mSequenceErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.mSequenceErrorProvider.ContainerControl = this;
			// 
			// mAliasPathErrorProvider
			// 
			this.mAliasPathErrorProvider.ContainerControl = this;
			// 
			// mStepUniqueIdLookUpErrorProvider
			// 
			this.mStepUniqueIdLookUpErrorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.mStepUniqueIdLookUpErrorProvider.ContainerControl = this;
			// 
			// mSplitContainer
			// 
			this.mSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this.mSplitContainer.Location = new System.Drawing.Point(0, 0);
			this.mSplitContainer.Name = "mSplitContainer";
			// 
			// mSplitContainer.Panel1
			// 
			this.mSplitContainer.Panel1.AutoScroll = true;
			this.mSplitContainer.Panel1.Controls.Add(this.mOptionsPanel);
			// 
			// mSplitContainer.Panel2
			// 
			this.mSplitContainer.Panel2.Controls.Add(this.mPropertySelector);
			this.mSplitContainer.Size = new System.Drawing.Size(636, 230);
			this.mSplitContainer.SplitterDistance = 365;
			this.mSplitContainer.SplitterWidth = 1;
			this.mSplitContainer.TabIndex = 3;
			// 
			// mOptionsPanel
			// 
            this.mOptionsPanel.AutoScroll = true;
			this.mOptionsPanel.Controls.Add(this.mLookUpUniqueId);
			this.mOptionsPanel.Controls.Add(this.mSpecifySequenceFileExpression);
			this.mOptionsPanel.Controls.Add(this.mSpecifySequenceExpression);
			this.mOptionsPanel.Controls.Add(this.mAliasLocation);
			this.mOptionsPanel.Controls.Add(this.mCurrentFileCheckBox);
			this.mOptionsPanel.Controls.Add(this.mAliasFileLabel);
			this.mOptionsPanel.Controls.Add(this.mSequenceFileLabel);
			this.mOptionsPanel.Controls.Add(this.mSequenceLabel);
			this.mOptionsPanel.Controls.Add(this.mLookUpUniqueIdLabel);
			this.mOptionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mOptionsPanel.Location = new System.Drawing.Point(0, 0);
			this.mOptionsPanel.Name = "mOptionsPanel";
			this.mOptionsPanel.Size = new System.Drawing.Size(365, 230);
			this.mOptionsPanel.TabIndex = 0;
			// 
			// mLookUpUniqueId
			// 
            this.mLookUpUniqueId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
			this.mLookUpUniqueId.CommandDescription = "\"SET_VALUE\"";
			this.mLookUpUniqueId.DisplayString = "";
			this.mLookUpUniqueId.Label = this.mLookUpUniqueIdLabel;
			this.mLookUpUniqueId.Location = new System.Drawing.Point(101, 3);
			this.mLookUpUniqueId.Name = "mLookUpUniqueId";
            this.mLookUpUniqueId.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mLookUpUniqueId.OcxState")));
			this.mLookUpUniqueId.Size = new System.Drawing.Size(235, 19);
			this.mLookUpUniqueId.TabIndex = 1;
			// 
			// mLookUpUniqueIdLabel
			// 
			this.mLookUpUniqueIdLabel.Location = new System.Drawing.Point(3, 6);
			this.mLookUpUniqueIdLabel.Name = "mLookUpUniqueIdLabel";
			this.mLookUpUniqueIdLabel.Size = new System.Drawing.Size(92, 13);
			this.mLookUpUniqueIdLabel.TabIndex = 0;
			this.mLookUpUniqueIdLabel.Text = "Lookup Unique Id";
			// 
			// mSpecifySequenceFileExpression
			// 
			this.mSpecifySequenceFileExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
			this.mSpecifySequenceFileExpression.CommandDescription = "\"SPECIFY_SEQUENCE\"";
			this.mSpecifySequenceFileExpression.DisplayString = "";
			this.mSpecifySequenceFileExpression.Label = this.mSequenceFileLabel;
			this.mSpecifySequenceFileExpression.Location = new System.Drawing.Point(6, 65);
			this.mSpecifySequenceFileExpression.Name = "mSpecifySequenceFileExpression";
            this.mSpecifySequenceFileExpression.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mSpecifySequenceFileExpression.OcxState")));
			this.mSpecifySequenceFileExpression.Size = new System.Drawing.Size(330, 46);
			this.mSpecifySequenceFileExpression.TabIndex = 4;
			this.mSpecifySequenceFileExpression.CommittedValue += new System.EventHandler(this.mSpecifySequenceFileExpression_CommittedValue);
			this.mSpecifySequenceFileExpression.ButtonClick += new NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_ButtonClickEventHandler(this.mSpecifySequenceFileExpression_ButtonClick);
			// 
			// mSequenceFileLabel
			// 
			this.mSequenceFileLabel.Location = new System.Drawing.Point(3, 49);
			this.mSequenceFileLabel.Name = "mSequenceFileLabel";
			this.mSequenceFileLabel.Size = new System.Drawing.Size(108, 13);
			this.mSequenceFileLabel.TabIndex = 3;
			this.mSequenceFileLabel.Text = "Select Sequence File";
			// 
			// mSpecifySequenceExpression
			// 
			this.mSpecifySequenceExpression.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
			this.mSpecifySequenceExpression.CommandDescription = "\"SPECIFY_SEQUENCE\"";
			this.mSpecifySequenceExpression.DisplayString = "";
			this.mSpecifySequenceExpression.Label = this.mSequenceLabel;
			this.mSpecifySequenceExpression.Location = new System.Drawing.Point(6, 136);
			this.mSpecifySequenceExpression.Name = "mSpecifySequenceExpression";
            this.mSpecifySequenceExpression.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mSpecifySequenceExpression.OcxState")));
			this.mSpecifySequenceExpression.Size = new System.Drawing.Size(330, 19);
			this.mSpecifySequenceExpression.TabIndex = 6;
			this.mSpecifySequenceExpression.CommittedValue += new System.EventHandler(this.mSpecifySequenceExpression_CommittedValue);
			// 
			// mSequenceLabel
			// 
			this.mSequenceLabel.Location = new System.Drawing.Point(3, 120);
			this.mSequenceLabel.Name = "mSequenceLabel";
			this.mSequenceLabel.Size = new System.Drawing.Size(89, 13);
			this.mSequenceLabel.TabIndex = 5;
			this.mSequenceLabel.Text = "Select Sequence";
			// 
			// mAliasLocation
			// 
			this.mAliasLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
			this.mAliasLocation.CommandDescription = "\"SPECIFY_SEQUENCE\"";
			this.mAliasLocation.DisplayString = "";
			this.mAliasLocation.Label = this.mAliasFileLabel;
			this.mAliasLocation.Location = new System.Drawing.Point(6, 180);
			this.mAliasLocation.Name = "mAliasLocation";
            this.mAliasLocation.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mAliasLocation.OcxState")));
			this.mAliasLocation.Size = new System.Drawing.Size(330, 46);
			this.mAliasLocation.TabIndex = 8;
			this.mAliasLocation.CommittedValue += new System.EventHandler(this.mAliasLocation_CommittedValue);
			this.mAliasLocation.ButtonClick += new NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_ButtonClickEventHandler(this.mAliasLocation_ButtonClick);
			// 
			// mAliasFileLabel
			// 
			this.mAliasFileLabel.Location = new System.Drawing.Point(3, 164);
			this.mAliasFileLabel.Name = "mAliasFileLabel";
			this.mAliasFileLabel.Size = new System.Drawing.Size(73, 13);
			this.mAliasFileLabel.TabIndex = 7;
			this.mAliasFileLabel.Text = "Alias File Path";
			// 
			// mCurrentFileCheckBox
			// 
			this.mCurrentFileCheckBox.Checked = true;
			this.mCurrentFileCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.mCurrentFileCheckBox.CommandDescription = "\"USE_CUR_FILE\"";
			this.mCurrentFileCheckBox.HighlightNonDefaultValues = false;
			this.mCurrentFileCheckBox.Location = new System.Drawing.Point(6, 29);
			this.mCurrentFileCheckBox.Name = "mCurrentFileCheckBox";
			this.mCurrentFileCheckBox.Size = new System.Drawing.Size(101, 17);
			this.mCurrentFileCheckBox.TabIndex = 2;
			this.mCurrentFileCheckBox.Text = "Use Current File";
			this.mCurrentFileCheckBox.UseVisualStyleBackColor = true;
			this.mCurrentFileCheckBox.CommittedValue += new System.EventHandler(this.mCurrentFileCheckBox_CommittedValue);
			// 
			// mPropertySelector
			// 
			this.mPropertySelector.AutoSize = true;
            this.mPropertySelector.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.mPropertySelector.CurrentSequence = "\"<All Sequences>\"";
			this.mPropertySelector.CurrentSequenceLookup = "\"<All Sequences>\"";
			this.mPropertySelector.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mPropertySelector.Location = new System.Drawing.Point(0, 0);
			this.mPropertySelector.Name = "mPropertySelector";
			this.mPropertySelector.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
			this.mPropertySelector.Size = new System.Drawing.Size(270, 230);
			this.mPropertySelector.TabIndex = 0;
			this.mPropertySelector.TargetSequenceFile = "";
            this.mPropertySelector.IsUsingTool = false;
			// 
			// NI_PropertyLoaderAdvanceOptionsControl
			// 
			this.AutoScroll = true;
			this.Controls.Add(this.mSplitContainer);
			this.Name = "NI_PropertyLoaderAdvanceOptionsControl";
			this.Size = new System.Drawing.Size(636, 230);
			((System.ComponentModel.ISupportInitialize)(this.mSequenceFilePathErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mSequenceErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mAliasPathErrorProvider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mStepUniqueIdLookUpErrorProvider)).EndInit();
			this.mSplitContainer.Panel1.ResumeLayout(false);
			this.mSplitContainer.Panel2.ResumeLayout(false);
			this.mSplitContainer.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).EndInit();
			this.mSplitContainer.ResumeLayout(false);
			this.mOptionsPanel.ResumeLayout(false);
			this.mOptionsPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mLookUpUniqueId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mSpecifySequenceFileExpression)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mSpecifySequenceExpression)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.mAliasLocation)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// Must be called once, after construction and before RefreshContents. It stores the
        /// parent, localizes the text, fills the lookup combo, sets type checking, binds the
        /// editors to the current source, and then connects the selector's events to this control.
        /// </summary>
        public void Initialize(NI_PropertyLoaderAdvancedConfigurationControl parentPanel)
        {
            // Both panels get the light background while the container keeps the normal control
            // color. With a one-pixel splitter, the container's color is what shows as the
            // dividing line.
            mSplitContainer.Panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            mSplitContainer.Panel2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            mSplitContainer.BackColor = System.Drawing.SystemColors.Control;

            mParentPanel = parentPanel;

            // All four providers share the same error icon, converted from the runtime image list.
            mSequenceErrorProvider.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]);
            mSequenceFilePathErrorProvider.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]);
            mAliasPathErrorProvider.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]);
            mStepUniqueIdLookUpErrorProvider.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]);

            // Labels and the check box text come from the parent's translator, replacing the
            // English text set in InitializeComponent.
            mLookUpUniqueIdLabel.Text = mParentPanel.Translator.Translate("LOOKUP_UNIQUE_ID");
            mSequenceFileLabel.Text = mParentPanel.Translator.Translate("SELECT_SEQUENCE_FILE");
            mSequenceLabel.Text = mParentPanel.Translator.Translate("SELECT_SEQUENCE");
            mAliasFileLabel.Text = mParentPanel.Translator.Translate("ALIAS_FILE_PATH");
            mCurrentFileCheckBox.Text = mParentPanel.Translator.Translate("USE_CURRENT_FILE");

            // Three preset lookups: the step name, the step id, and the name followed by the id in
            // parentheses. Each item's value is the expression text and its display text is a
            // resource string. The first item matches DefaultUniqueStepId.
            mLookUpUniqueId.ComboBoxItems.Insert(0, DefaultUniqueStepId,
                MiscUtil.RString(mParentPanel.Engine, "IMPORT_EXPORT_TOOL", "STEP_NAME_COMBO_ITEM"), null);
            mLookUpUniqueId.ComboBoxItems.Insert(1, "Step.TS.Id",
                MiscUtil.RString(mParentPanel.Engine, "IMPORT_EXPORT_TOOL", "STEP_ID_COMBO_ITEM"), null);
            mLookUpUniqueId.ComboBoxItems.Insert(2, "Step.Name + \" (\" + Step.TS.Id + \")\"",
                MiscUtil.RString(mParentPanel.Engine, "IMPORT_EXPORT_TOOL", "STEP_NAME_ID_COMBO_ITEM"), null);

            // Turning highlighting off keeps the editors from marking values that differ from
            // their defaults.
            mLookUpUniqueId.HighlightNonDefaultValues = false;
            mSpecifySequenceFileExpression.HighlightNonDefaultValues = false;
            mSpecifySequenceExpression.HighlightNonDefaultValues = false;
            mAliasLocation.HighlightNonDefaultValues = false;

            // These descriptions name the undo entries that the editors create when their values
            // are committed.
            mAliasLocation.CommandDescription = mParentPanel.Translator.Translate("CHANGE_ALIAS_LOCATION");
            mLookUpUniqueId.CommandDescription = mParentPanel.Translator.Translate("CHANGE_STEP_UNIQUE_ID");
            mCurrentFileCheckBox.CommandDescription = mParentPanel.Translator.Translate("CHANGE_CUR_SEQ_FILE");
            mSpecifySequenceFileExpression.CommandDescription = mParentPanel.Translator.Translate("CHANGE_TARGET_SEQUENCE_FILE");
            mSpecifySequenceExpression.CommandDescription = mParentPanel.Translator.Translate("CHANGE_IMPORT_TO_SEQUENCE");

            // Every editor gets the same required type and an error check that expects a value of
            // that type. The editor itself then flags expressions that evaluate to something else.
            mLookUpUniqueId.RequiredTypes = 4;
            mLookUpUniqueId.ErrorCheck = (NationalInstruments.TestStand.Interop.UI.ErrorCheck)NationalInstruments.TestStand.Interop.UI.ErrorCheckConstants.ErrorCheck_ExpectValueForRequiredType;

            mSpecifySequenceFileExpression.RequiredTypes = 4;
            mSpecifySequenceFileExpression.ErrorCheck = (NationalInstruments.TestStand.Interop.UI.ErrorCheck)NationalInstruments.TestStand.Interop.UI.ErrorCheckConstants.ErrorCheck_ExpectValueForRequiredType;

            mSpecifySequenceExpression.RequiredTypes = 4;
            mSpecifySequenceExpression.ErrorCheck = (NationalInstruments.TestStand.Interop.UI.ErrorCheck)NationalInstruments.TestStand.Interop.UI.ErrorCheckConstants.ErrorCheck_ExpectValueForRequiredType;

            mAliasLocation.RequiredTypes = 4;
            mAliasLocation.ErrorCheck = (NationalInstruments.TestStand.Interop.UI.ErrorCheck)NationalInstruments.TestStand.Interop.UI.ErrorCheckConstants.ErrorCheck_ExpectValueForRequiredType;

            // Binds the editors to the selected source and fills the sequence combo before the
            // selector is initialized, so the editors hold specifiers before any value refresh.
            RefreshPropertySpecifiers(mParentPanel.SelectedSource);

            // The selector is set up for the import operation with the parent's engine and
            // translator. Only after that are its two events connected, so no event reaches this
            // control before the setup.
            mPropertySelector.Initialize(mParentPanel.Engine, false, PropertySelectorOperation.Import, mParentPanel.Translator);
            mPropertySelector.WritePropertiesToSource += new PropertySelectorLostFocus(WriteProperties);
            mPropertySelector.UpdateSequence += new UpdateSequence(SequenceChanged);
        }

        /// <summary>
        /// Called when the selector picks a sequence. It shows the sequence in the editor and
        /// writes the same text to the source's Sequence option, passing the editor along with the
        /// value.
        /// </summary>
        private void SequenceChanged(Object source, SequenceChangedEventArgs e)
        {
            mSpecifySequenceExpression.Text = e.GetSequence();
            GetPropertySource(Sequence, mParentPanel.SelectedSource).SetValue(e.GetSequence(), mSpecifySequenceExpression);
        }

        /// <summary>
        /// Reads the source's PluginType option and returns whatever TryGetValue leaves in
        /// pluginType. Callers compare the result with 1 (alias browse button hidden) and with 0
        /// (alias file checked on disk).
        /// </summary>
        private Double GetPluginType()
        {
            SeqEdit.Support.IPropertyValueAccessor pluginTypeAccessor = GetPropertySource("PluginType", mParentPanel.SelectedSource);
            Double pluginType = 0;
            pluginTypeAccessor.TryGetValue<double>(out pluginType);
            return pluginType;
        }

        /// <summary>
        /// The selector is shown only for a single selected step, and only when the plugin's
        /// override options, if any, support it. A null override counts as support. Collapsing
        /// Panel2 lets the options panel take the full width.
        /// </summary>
        private void UpdatePropertySelectorVisibility()
        {
            if (!IsSingleStep ||
                (mPropertySelector.PluginOverrideOption != null &&
                !mPropertySelector.PluginOverrideOption.SupportsPropertySelector))
            {
                mPropertySelector.Visible = false;
                mSplitContainer.Panel2Collapsed = true;
            }
            else
            {
                mPropertySelector.Visible = true;
                mSplitContainer.Panel2Collapsed = false;
            }
        }

        /// <summary>
        /// Shows the alias editor's kind-1000 browse button. RefreshContents calls this for every
        /// plugin type other than 1.
        /// </summary>
        private void UpdateAliasLocationForFile()
        {
            mAliasLocation.Buttons.GetItem(1000, (NationalInstruments.TestStand.Interop.UI.SpecifyExpressionEditButton)1).Visible = true;
        }

        /// <summary>
        /// Hides the same browse button. RefreshContents calls this when the plugin type is 1.
        /// </summary>
        private void UpdateAliasLocationForDatabase()
        {
            mAliasLocation.Buttons.GetItem(1000, (NationalInstruments.TestStand.Interop.UI.SpecifyExpressionEditButton)1).Visible = false;
        }

        /// <summary>
        /// Drops cached values for exactly four options of the selected source (plugin id, source
        /// location, sequence, step lookup), so that RefreshContents reads current step data for
        /// them. Other options are not cleared here.
        /// </summary>
        private void ClearPropertyAccessorCache()
        {
            mParentPanel.SelectedSteps.GetPropertyAccessor("PropertyLoaderSources.[" + mParentPanel.SelectedSource.ToString() + "].PluginId").ClearCachedData();
            mParentPanel.SelectedSteps.GetPropertyAccessor("PropertyLoaderSources.[" + mParentPanel.SelectedSource.ToString() + "].Options.CommonOptions.Source.Location").ClearCachedData();
            mParentPanel.SelectedSteps.GetPropertyAccessor("PropertyLoaderSources.[" + mParentPanel.SelectedSource.ToString() + "].Options.CommonOptions.SequenceFile.Sequence").ClearCachedData();
            mParentPanel.SelectedSteps.GetPropertyAccessor("PropertyLoaderSources.[" + mParentPanel.SelectedSource.ToString() + "].Options.CommonOptions.StepUniqueIdLookup").ClearCachedData();
        }

        /// <summary>
        /// The button's visibility equals the return of SetErrorForSequenceFilePath, which is true
        /// exactly when a file path error was set. The call also refreshes both the file path and
        /// the sequence error icons as a side effect.
        /// </summary>
        private void RefreshLoadPrototypeButton()
        {
            mSpecifySequenceFileExpression.Buttons.GetItem(3, (NationalInstruments.TestStand.Interop.UI.SpecifyExpressionEditButton)0).Visible = SetErrorForSequenceFilePath();
        }

        /// <summary>
        /// Copies four per-group settings from the pre-edit clone onto a freshly rebuilt group.
        /// WriteProperties resets the groups array, so without this those settings would return to
        /// their defaults. The source is matched by composed id and the group by GroupId. If either
        /// match fails, the new group keeps its defaults.
        /// </summary>
        private void RetainGroupNameAndIdExpression(PropertyObject stepBeforeEdit, string sourceId, PropertyObject propertyLoaderGroupObject)
        {
            PropertyObject oldGroupObject = null;
            int oldSourceCount = stepBeforeEdit.GetPropertyObject("PropertyLoaderSources", 0).GetNumElements();
            for (int index = 0; index < oldSourceCount; index++)
            {
                string oldSourceId = stepBeforeEdit.GetPropertyObject("PropertyLoaderSources", 0).GetPropertyObjectByOffset(index, 0).GetValString(SourceId, 0);
                // Composes the id as in WriteProperties. For example, a step with UniqueStepId
                // "S1" and SourceID "G1" gives "S1_G1". stepBeforeEdit must be a Step clone for
                // the cast to yield its UniqueStepId.
                oldSourceId = (stepBeforeEdit as Step).UniqueStepId + "_" + oldSourceId;
                if (sourceId.Equals(oldSourceId))
                {
                    oldGroupObject = stepBeforeEdit.GetPropertyObject("PropertyLoaderSources.[" + index.ToString() + "]." + PropertyLoaderGroups, 0);
                    break;
                }
            }

            if (oldGroupObject != null)
            {
                // The new group's id has just been set by WriteProperties, so the lookup finds the
                // old group that had the same id, if there is one.
                string groupId = propertyLoaderGroupObject.GetValString(GroupId, 0);
                PropertyObject oldGroup = null;
                int oldNumGroups = oldGroupObject.GetNumElements();
                for (int index = 0; index < oldNumGroups; index++)
                {
                    PropertyObject group = oldGroupObject.GetPropertyObjectByOffset(index, 0);
                    if (groupId == group.GetValString(GroupId, 0))
                    {
                        oldGroup = group;
                        break;
                    }

                }

                if (oldGroup != null)
                {
                    // Only these four fields carry over. Name, description, precondition and the
                    // lookup arrays come from the selector instead.
                    bool useExpressionForNameAndId = oldGroup.GetValBoolean("UseExpressionForGroupNameAndId", 0);
                    propertyLoaderGroupObject.SetValBoolean("UseExpressionForGroupNameAndId", 0, useExpressionForNameAndId);

                    bool includeAllProperties = oldGroup.GetValBoolean("IncludeAllPropertiesInGroup", 0);
                    propertyLoaderGroupObject.SetValBoolean("IncludeAllPropertiesInGroup", 0, includeAllProperties);

                    string groupIdExp = oldGroup.GetValString("GroupIdExpression", 0);
                    propertyLoaderGroupObject.SetValString("GroupIdExpression", 0, groupIdExp);

                    string groupNameExp = oldGroup.GetValString("GroupNameExpression", 0);
                    propertyLoaderGroupObject.SetValString("GroupNameExpression", 0, groupNameExp);
                }
            }
           
        }

        /// <summary>
        /// Handler for the selector's WritePropertiesToSource event. It snapshots the first
        /// selected step, rewrites the matching source's groups from the event data, adds or reuses
        /// an "Expressions" group, and then records one undo command holding before and after
        /// clones. The command's first Do call leaves the already applied edits alone.
        /// </summary>
        private void WriteProperties(Object source, SelectedPropertiesList e)
        {
            Object undoDescription = null;
            mParentPanel.Engine.GetResourceString("PROPERTY_SELECTOR_UI", "SELECT_PROPERTIES_UNDO_DESCRIPTION", "", out undoDescription);

            // This clone serves two purposes: it is the undo state, and
            // RetainGroupNameAndIdExpression reads the old group settings from it after the live
            // groups have been reset.
            PropertyObject stepBeforeEdit = SeqEdit.Support.PropertySpecifierBase.ClonePropertyObject(mParentPanel.SelectedSteps[0] as PropertyObject);

            // An undo command is recorded only when the selector asks for one, no undo or redo is
            // running (in the edit manager or globally), and the edit manager is not read-only.
            bool addCommand = e.ShouldCreateUndoItems &&
                !mParentPanel.SelectedSteps.EditManager.ExecutingUndoOrRedo &&
                !mParentPanel.SelectedSteps.EditManager.ReadOnly &&
                !MiscUtil.IsPerformingUndoOrRedo;
            // BeginEdit here is paired with the EndEdit after the command runs. Both depend on the
            // same addCommand flag, so they are always balanced.
            if (addCommand)
                mParentPanel.SelectedSteps.EditManager.BeginEdit(e.UndoControl);

            foreach (Step step in mParentPanel.SelectedSteps)
            {
                PropertyObject propertyLoaderGroups = null;

                // A source is written only when its composed id (UniqueStepId + "_" + SourceID)
                // equals the event's source id. A selected step with no such source leaves
                // propertyLoaderGroups null and is skipped.
                int numSources = step.AsPropertyObject().GetPropertyObject("PropertyLoaderSources", 0).GetNumElements();
                for (int index = 0; index < numSources; index++)
                {
                    string sourceId = e.GetSourceId();
                    string id = step.AsPropertyObject().GetPropertyObject("PropertyLoaderSources", 0).GetPropertyObjectByOffset(index, 0).GetValString(SourceId, 0);
                    id = step.UniqueStepId + "_" + id;
                    if (sourceId.Equals(id))
                    {
                        propertyLoaderGroups = step.AsPropertyObject().GetPropertyObject("PropertyLoaderSources.[" + index.ToString() + "]." + PropertyLoaderGroups, 0);
                        break;
                    }
                }

                if (propertyLoaderGroups != null)
                {
                    // The array is shrunk to zero and then grown to the new count, so every
                    // element starts fresh. For example, three old groups and two reported groups
                    // give two new elements and discard the third. This is why the retained
                    // settings are copied back from the clone afterwards.
                    propertyLoaderGroups.SetNumElements(0, 0);
                    int numberOfGroups = e.GetNumberOfGroups();

                    propertyLoaderGroups.SetNumElements(numberOfGroups, 0);
                    for (int i = 0; i < numberOfGroups; i++)
                    {
                        PropertyObject group = propertyLoaderGroups.GetPropertyObjectByOffset(i, 0);
                        group.SetValString(GroupId, 0, e.GetGroupIdByIndex(i));
                        group.SetValString(GroupName, 0, e.GetGroupNameByIndex(i));
                        group.SetValString(GroupDescription, 0, e.GetGroupDescriptionByIndex(i));
                        group.SetValString(GroupPrecondition, 0, e.GetGroupPreconditionByIndex(i));

                        StringKeyedCollection selectedPropColl = e.GetGroupSelectedPropertiesByIndex(i);

                        // Each lookup collection is converted to a string array and assigned to
                        // the array property in a single call, replacing its previous contents.
                        PropertyObject propColl = group.GetPropertyObject(GroupSelectedLookUpStrings, 0);
                        String[] arrSelectedPropColl = selectedPropColl.ToArray();
                        propColl.SetValVariant("", 0, arrSelectedPropColl);

                        StringKeyedCollection allPropColl = e.GetGroupAllPropertiesByIndex(i);
                        PropertyObject post = group.GetPropertyObject(GroupAllPropertiesLookup, 0);
                        String[] arrAllPropColl = allPropColl.ToArray();
                        post.SetValVariant("", 0, arrAllPropColl);

                        // Runs per group after its GroupId is set, because the old group is found
                        // by that id.
                        RetainGroupNameAndIdExpression(stepBeforeEdit, e.GetSourceId(), group);
                    }

                    // The expressions entered in the selector are stored in one group with id
                    // "Expressions", separate from the property groups. When the list is null or
                    // empty, nothing is written.
                    List<string> expressions = e.GetExpressionsForAllGroup();

                    if ((expressions != null) && (expressions.Count > 0))
                    {
                        PropertyObject expressionNode = null;

                        // For a plugin that supports groups, an existing group with id
                        // "Expressions" (compared case-insensitively) is reused. Otherwise one
                        // element is appended at the end. For example, with two groups and no
                        // match, the new element goes in at offset 2.
                        if (DoesSourceSupportsGroups())
                        {
                            int countSummeryGroup = propertyLoaderGroups.GetNumElements();
                            for (int index = 0; index < numberOfGroups; index++)
                            {
                                if (MiscUtil.StringEqualsIgnoreCase(e.GetGroupIdByIndex(index), "Expressions"))
                                {
                                    expressionNode = propertyLoaderGroups.GetPropertyObjectByOffset(index, 0);
                                    break;
                                }
                            }

                            if (expressionNode == null)
                            {
                                propertyLoaderGroups.InsertElements(countSummeryGroup, 1, 0);
                                expressionNode = propertyLoaderGroups.GetPropertyObjectByOffset(countSummeryGroup, 0);
                            }
                        }
                        else
                        {
                            // When the plugin does not support groups, the first group element
                            // itself is overwritten below to become the "Expressions" group.
                            expressionNode = propertyLoaderGroups.GetPropertyObjectByOffset(0, 0);
                        }

                        // Fixed identity for the expressions group, with a precondition of "True".
                        expressionNode.SetValString(GroupId, 0, "Expressions");
                        expressionNode.SetValString(GroupName, 0, "Expressions");
                        expressionNode.SetValString(GroupDescription, 0, "Expressions");
                        expressionNode.SetValString(GroupPrecondition, 0, "True");

                        PropertyObject expressionProperty = expressionNode.GetPropertyObject(GroupSelectedExpressions, 0);
                        // Resized to the exact count and filled in order, so earlier expressions
                        // beyond the new count are dropped.
                        expressionProperty.SetNumElements(expressions.Count, 0);

                        for (int index = 0; index < expressions.Count; index++)
                        {
                            expressionProperty.SetValStringByOffset(index, 0, expressions.ElementAt(index));
                        }
                    }
                }
            }

            if (addCommand)
            {
                // The after-edit clone and the step's location inside its sequence file let the
                // command swap the step back and forth later. Only the first selected step is
                // captured.
                PropertyObject stepAfterEdit = SeqEdit.Support.PropertySpecifierBase.ClonePropertyObject(mParentPanel.SelectedSteps[0] as PropertyObject);
                PropertyObject parentPropertyObject = mParentPanel.SelectedSteps[0].Sequence.SequenceFile.AsPropertyObject();
                string stepLocationInSequence = mParentPanel.SelectedSteps[0].AsPropertyObject().GetLocation(parentPropertyObject);

                ExecuteSavePropertySelectorCommand executeSavePropertySelectorCommand = new ExecuteSavePropertySelectorCommand(parentPropertyObject, stepLocationInSequence, stepBeforeEdit, stepAfterEdit, this);
                System.Runtime.InteropServices.COMException error;
                // The command's errors are caught and shown to the user rather than thrown.
                // EndEdit closes the edit opened earlier by BeginEdit.
                mParentPanel.SelectedSteps.EditManager.ExecuteCommand(
                   executeSavePropertySelectorCommand, SeqEdit.Support.COMExceptionHandlingOption.CatchAndDisplay, out error);

                mParentPanel.SelectedSteps.EditManager.EndEdit();
            }

            // Views and the selector's change count are refreshed even when no undo command was
            // recorded.
            mParentPanel.SelectedSteps.EditManager.RefreshAllViews();
            mPropertySelector.UpdateChangeCount();
        }

        /// <summary>
        /// Asks the override options registered for the source's PluginId, found in the source's
        /// search context. Without override options the answer is true.
        /// </summary>
        private bool DoesSourceSupportsGroups()
        {
            object searchContext = NI_PropertyLoaderConfigurationControl.GetPropertyLoaderContext(mParentPanel.StepSettingsPanel, mParentPanel.SelectedSource);

            string pluginId = string.Empty;
            GetPropertySource("PluginId", mParentPanel.SelectedSource).TryGetValue<string >(out pluginId);

            PropertyLoaderOverrideOption pluginOverrideOption = PropertyLoaderOverrideOptionsManager.GetOverrideOptionsForPluginId(pluginId, searchContext, mParentPanel.SelectedSteps.EditManager.EditContext);
            bool pluginSupportsGroups = true;
            if (pluginOverrideOption != null)
            {
                pluginSupportsGroups = pluginOverrideOption.SupportsGroups;
            }
            return pluginSupportsGroups;
        }

        /// <summary>
        /// Rebuilds the selector from the stored groups of one step: the first selected step, or
        /// stepToBeUsed when given. The command's Do and Undo pass the step found at its location
        /// after they replace it. For a single selection it also resolves the target file, options
        /// and source id, and then calls InitPropertySelector.
        /// </summary>
        private void ReInitPropertySelector(Step stepToBeUsed)
        {
            // Records the engine's hidden-properties setting at this rebuild. RefreshContents
            // compares against it to decide whether another rebuild is due.
            PropertyLoaderSharedData.PropertySelectorDisplayingHiddenProperties = mPropertySelector.mEngine.ShowHiddenProperties;

            List<PropertyLoaderGroupDetails> groupDetailsList = null;

            // The first enable state depends on the selection size alone. The single-step branch
            // below can disable the selector again.
            if (!IsSingleStep)
            {
                mPropertySelector.Enabled = false;
            }
            else
            {
                mPropertySelector.Enabled = true;
            }
            bool useSelectedStepForGroups = false;
            // The flag makes the loop body run for the first selected step only: the second pass
            // hits the break.
            foreach (PropertyObject step in mParentPanel.SelectedSteps)
            {
                if (useSelectedStepForGroups)
                {
                    break;
                }

                useSelectedStepForGroups = true;

                PropertyObject stepObject = step;

                if (stepToBeUsed != null)
                {
                    stepObject = stepToBeUsed.AsPropertyObject();
                }

                PropertyObject propertyLoaderGroups = stepObject.GetPropertyObject("PropertyLoaderSources.[" + mParentPanel.SelectedSource.ToString() + "]." + PropertyLoaderGroups, 0);

                // With no groups stored, groupDetailsList stays null and the selector gets no
                // saved grouping.
                int numberOfGroups = propertyLoaderGroups.GetNumElements();
                if (numberOfGroups > 0)
                {
                    groupDetailsList = new List<PropertyLoaderGroupDetails>();

                    for (int index = 0; index < numberOfGroups; index++)
                    {
                        PropertyObject group = propertyLoaderGroups.GetPropertyObjectByOffset(index, 0);

                        string name = group.GetValString(GroupName, 0);
                        string id = group.GetValString(GroupId, 0);
                        string description = group.GetValString(GroupDescription, 0);
                        string precondition = group.GetValString(GroupPrecondition, 0);

                        PropertyLoaderGroupDetails groupDetails = new PropertyLoaderGroupDetails(id, name, description, precondition);

                        StringKeyedCollection selectedStringLookUps = new StringKeyedCollection();
                        StringKeyedCollection allStringLookUps = new StringKeyedCollection();

                        PropertyObject selectedExpressions = group.GetPropertyObject(GroupSelectedExpressions, 0);

                        int numberOfExpressions = selectedExpressions.GetNumElements();
                        List<string> expressions = new List<string>(numberOfExpressions);

                        for (int countExpressions = 0; countExpressions < numberOfExpressions; countExpressions++)
                        {
                            expressions.Add(selectedExpressions.GetValStringByOffset(countExpressions, 0));
                        }

                        groupDetails.Expressions = expressions;

                        PropertyObject selectedProperties = group.GetPropertyObject(GroupSelectedLookUpStrings, 0);
                        int selectedLookups = selectedProperties.GetNumElements();
                        // A single group with no selected lookups also counts as no saved
                        // grouping. The list is discarded and the group loop ends.
                        if ((numberOfGroups == 1) && (selectedLookups == 0))
                        {
                            groupDetailsList = null;
                            break;
                        }

                        // Duplicate lookups in the stored array are skipped, so each string
                        // appears once in the collection.
                        string[] selectedLookupStringList = (string[])selectedProperties.GetValVariant("", 0);
                        foreach (string s in selectedLookupStringList)
                        {
                            if (!selectedStringLookUps.Contains(s))
                            {
                                selectedStringLookUps.Add(s);
                            }
                        }

                        groupDetails.SelectedLookUpStrings = selectedStringLookUps;

                        List<string> sequences = new List<string>();

                        PropertyObject allProperties = group.GetPropertyObject(GroupAllPropertiesLookup, 0);
                        string[] allLookupStringList = (string[])allProperties.GetValVariant("", 0);
                        // Classifies each lookup. Any lookup in file globals, station globals or
                        // sequence file attributes sets the matching flag. Any other lookup with a
                        // class name adds that name to Sequences once. For example, lookups with
                        // class names "A", "B", "A" give Sequences ["A", "B"].
                        foreach (string s in allLookupStringList)
                        {
                            if (!allStringLookUps.Contains(s))
                            {
                                allStringLookUps.Add(s);
                            }

                            PropertySelectorCategory category = PropertySelectorCategory.Unknown;
                            string className = "";
                            string referenceName = "";
                            string description2 = "";

                            PropertyLoaderMiscUtil.GetDetailsForLookup(s, out category, out className, out referenceName, out description2);

                            if (category == PropertySelectorCategory.FileGlobals)
                                groupDetails.ContainsFileGlobals = true;
                            else if (category == PropertySelectorCategory.StationGlobals)
                                groupDetails.ContainsStationGlobals = true;
                            else if (category == PropertySelectorCategory.SequenceFileAttributes)
                                groupDetails.ContainsSequenceFileAttributes = true;
                            else if(!string.IsNullOrEmpty(className))
                            {
                                if(!sequences.Contains(className))
                                {
                                    sequences.Add(className);
                                }
                            }
                        }

                        groupDetails.Sequences = sequences;

                        // The group gets its own copy of the collected lookups.
                        groupDetails.AllLookUpStrings = new StringKeyedCollection(allStringLookUps);

                        groupDetailsList.Add(groupDetails);
                    }
                }
                else
                {
                    groupDetailsList = null;
                }
            }

            if (IsSingleStep)
            {
                PropertyObject stepObject = mParentPanel.SelectedSteps[0].AsPropertyObject();

                if (stepToBeUsed != null)
                {
                    stepObject = stepToBeUsed.AsPropertyObject();
                }

                PropertyObjectFile sequenceFile = mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile.AsPropertyObjectFile();
                // The selector is editable only when the edit manager is not read-only, the
                // context's file exists and is not locked, and the source does not import all of
                // its data. In every other case it is disabled.
                if (!mParentPanel.SelectedSteps.EditManager.ReadOnly && sequenceFile != null && !sequenceFile.Locked)
                {
                    if (stepObject.GetValBoolean("PropertyLoaderSources.[" + mParentPanel.SelectedSource.ToString() + "].Options.CommonOptions.ImportAllDataInSource", 0))
                    {
                        mPropertySelector.Enabled = false;
                    }
                    else
                    {
                        mPropertySelector.Enabled = true;
                    }
                }
                else
                {
                    mPropertySelector.Enabled = false;
                }

                string pluginId = string.Empty;
                GetPropertySource("PluginId", mParentPanel.SelectedSource).TryGetValue<string >(out pluginId);
                // GetLocation returns evaluated values, so these strings are the results of the
                // stored expressions, or empty when evaluation fails.
                string aliasPath = GetLocation("Options.CommonOptions.Source.AliasLocation");
                string sourceLocation = GetLocation(SourceLocation);
                string targetSeqFileString = GetLocation(SequenceFilePath);
                SequenceFile targetSeqFile = null;

                // A path containing invalid path characters is never passed to FindFile, and then
                // no target file is resolved.
                bool isValidFilePath = targetSeqFileString.IndexOfAny(Path.GetInvalidPathChars()) == -1;

                bool tmpUseCurrentFile = false;
                GetPropertySource(UseCurrentFile, mParentPanel.SelectedSource).TryGetValue<bool >(out tmpUseCurrentFile);
                // Resolution order: use-current-file or a current-file marker gives the context's
                // file. Otherwise FindFile is tried. A found path equal to the context file's path
                // (compared case-insensitively) reuses that file, and any other path is opened
                // with GetSequenceFileEx. A path that is not found leaves null.
                if (tmpUseCurrentFile || IsCurrentSequenceFile(targetSeqFileString))
                {
                    targetSeqFile = mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile;
                }
                else if (isValidFilePath)
                {
                    string foundFilePath = null;
                    if (mParentPanel.Engine.FindFile(targetSeqFileString, out foundFilePath, out _,
                        (FindFilePromptOptions)3,
                        (FindFileSearchListOptions)3,
                        false, mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile))
                    {
                        if (MiscUtil.StringEqualsIgnoreCase(foundFilePath, mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile.Path))
                        {
                            targetSeqFile = mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile;
                        }
                        else
                        {
                            targetSeqFile = mParentPanel.Engine.GetSequenceFileEx(foundFilePath,
                               16,
                               (TypeConflictHandlerTypes)3);
                        }
                    }
                }
                string sequenceLocation = GetLocation(Sequence);
                string stepUniqueId = string.Empty;
                GetPropertySource(StepUniqueId, mParentPanel.SelectedSource).TryGetValue<string >(out stepUniqueId);

                // Starts as true so that a value TryGetValue leaves unchanged means alias use.
                bool tmpUseAlias = true;
                GetPropertySource("Options.CommonOptions.Source.UseAlias", mParentPanel.SelectedSource).TryGetValue<bool >(out tmpUseAlias);
                
                PropertyObject targetPluginSpecificOptions = null;
                string pluginSpecificPath = "PropertyLoaderSources[" + mParentPanel.SelectedSource.ToString() + "].Options.PluginSpecific";

                // The plugin-specific options object is read only when it exists; otherwise the
                // selector receives null.
                if (stepObject.Exists(pluginSpecificPath, 0))
                {
                    targetPluginSpecificOptions = stepObject.GetPropertyObject(pluginSpecificPath, 0);
                }

                string sourceIdLookup = "PropertyLoaderSources.[" + mParentPanel.SelectedSource.ToString() + "].SourceID";

                // A source with an empty SourceID gets a new GUID written into the step, so every
                // source has a lasting id before the composed id is built.
                string sourceId = stepObject.GetValString(sourceIdLookup, 0);
                if (sourceId == string.Empty)
                {
                    sourceId = System.Guid.NewGuid().ToString();
                    stepObject.SetValString(sourceIdLookup, 0, sourceId);
                }

                // Same composed form that WriteProperties and RetainGroupNameAndIdExpression match
                // on, for example "S1_G1".
                sourceId = (stepObject as Step).UniqueStepId + "_" + sourceId;

                mPropertySelector.InitPropertySelector(PropertySelectorOperation.Import, true, targetSeqFile, mParentPanel.SelectedSteps.EditManager.EditContext, sequenceLocation, sourceId, pluginId, sourceLocation, aliasPath, tmpUseAlias, stepUniqueId, groupDetailsList);

                // These are assigned after InitPropertySelector. TargetSequenceFile receives the
                // evaluated path string rather than the file object.
                mPropertySelector.AliasPath = aliasPath;
                mPropertySelector.UseAlias = tmpUseAlias;
                mPropertySelector.PluginSpecifcOption = targetPluginSpecificOptions;
                mPropertySelector.TargetSequenceFile = targetSeqFileString;

                mPropertySelector.PropertyLoaderSourceObject = stepObject.GetPropertyObject("PropertyLoaderSources.[" + mParentPanel.SelectedSource.ToString() + "]", 0);
                // Pushes the current step lookup to the selector and lets that push create undo
                // items.
                SetErrorForStepUniqueId(true);
            }

            UpdatePropertySelectorVisibility();
        }

        /// <summary>
        /// True only when exactly one step is selected. Editing, the selector and the step lookup
        /// check all depend on it.
        /// </summary>
        public bool IsSingleStep
        {
            get
            {
                if (mParentPanel.SelectedSteps.Count == 1)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Reads the raw expression stored for lookupString and evaluates it in the edit context.
        /// When evaluation returns an object, its string value is used. When evaluation throws, the
        /// result is empty. For example, a stored "\"&lt;Current Sequence File&gt;\"" evaluates to
        /// &lt;Current Sequence File&gt;, which the marker checks accept.
        /// </summary>
        private string GetLocation(string lookupString)
        {
            string location = string.Empty;
            GetPropertySource(lookupString, mParentPanel.SelectedSource).TryGetValue<string >(out location);

            try
            {
                PropertyObject evaluatedObject =
                            mParentPanel.SelectedSteps.EditManager.EditContext.AsPropertyObject().
                            EvaluateEx(location, 18);

                if (evaluatedObject != null)
                {
                    location = evaluatedObject.GetValString("", 0);
                }
            }
            catch
            {
                location = string.Empty;
            }
            return location;
        }

        /// <summary>
        /// Builds the full lookup for a source index and returns an accessor across all selected
        /// steps. For example, Sequence with source 2 gives
        /// "PropertyLoaderSources.[2].Options.CommonOptions.SequenceFile.Sequence".
        /// </summary>
        internal SeqEdit.Support.IPropertyValueAccessor GetPropertySource(string lookUp, int selectedSource)
        {
            return mParentPanel.SelectedSteps.GetPropertyAccessor("PropertyLoaderSources.[" + selectedSource.ToString() + "]." + lookUp);
        }

        /// <summary>
        /// Accessor for an editor's bound specifier. It is used when writing a value through the
        /// same specifier the editor displays, such as the custom step lookup specifier.
        /// </summary>
        private SeqEdit.Support.IPropertyValueAccessor GetPropertySource(SeqEdit.Support.IPropertySpecifier specifier)
        {
            return ((SeqEdit.Support.PropertySource)(mParentPanel.SelectedSteps)).GetPropertyAccessor(specifier);
        }

        /// <summary>
        /// Accepts the marker with or without quotes and with or without the space, ignoring case.
        /// So both "&lt;current sequence file&gt;" and "\"&lt;CurrentSequenceFile&gt;\"" match, but
        /// "Current Sequence File" without brackets does not.
        /// </summary>
        static public bool IsCurrentSequenceFile(string sequenceFileLocation)
        {
            bool result = false;

            if (MiscUtil.StringEqualsIgnoreCase(sequenceFileLocation, "\"<CurrentSequenceFile>\"") ||
                MiscUtil.StringEqualsIgnoreCase(sequenceFileLocation, "\"<Current Sequence File>\"") ||
                MiscUtil.StringEqualsIgnoreCase(sequenceFileLocation, "<CurrentSequenceFile>") ||
                MiscUtil.StringEqualsIgnoreCase(sequenceFileLocation, "<Current Sequence File>"))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Same four accepted forms as the file marker, for the current sequence marker.
        /// </summary>
        static public bool IsCurrentSequence(string sequenceLocation)
        {
            bool result = false;

            if (MiscUtil.StringEqualsIgnoreCase(sequenceLocation, "\"<CurrentSequence>\"") ||
                MiscUtil.StringEqualsIgnoreCase(sequenceLocation, "\"<Current Sequence>\"") ||
                MiscUtil.StringEqualsIgnoreCase(sequenceLocation, "<CurrentSequence>") ||
                MiscUtil.StringEqualsIgnoreCase(sequenceLocation, "<Current Sequence>"))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Same four accepted forms, for the all-sequences marker, which
        /// FillSequenceExpressionCombobox always inserts as the first combo item.
        /// </summary>
        static public bool IsAllSequences(string sequenceLocation)
        {
            bool result = false;

            if (MiscUtil.StringEqualsIgnoreCase(sequenceLocation, "\"<AllSequences>\"") ||
                MiscUtil.StringEqualsIgnoreCase(sequenceLocation, "\"<All Sequences>\"") ||
                MiscUtil.StringEqualsIgnoreCase(sequenceLocation, "<AllSequences>") ||
                MiscUtil.StringEqualsIgnoreCase(sequenceLocation, "<All Sequences>"))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Rebinds every editor to the given source's options and refills the sequence combo from
        /// the resolved target file. A source index of -1 means no source is selected, and nothing
        /// is rebound.
        /// </summary>
        internal void RefreshPropertySpecifiers(int selectedSource)
        {
            if (selectedSource != -1)
            {
                // The step lookup editor uses a custom specifier so that its undo state also
                // covers the groups array. The other editors use plain specifiers for their option
                // paths.
                mLookUpUniqueId.PropertySpecifier = new LookupUniqueIdSpecifier("PropertyLoaderSources.[" + selectedSource.ToString() + "]", selectedSource, mLookUpUniqueId, this);
                mSpecifySequenceFileExpression.PropertySpecifier = SeqEdit.Support.PropertyObjectCollectionBase.
                    GetPropertySpecifier("PropertyLoaderSources.[" + selectedSource.ToString() + "].Options.CommonOptions.SequenceFile.SequenceFilePath");
                mSpecifySequenceExpression.PropertySpecifier = SeqEdit.Support.PropertyObjectCollectionBase.
                    GetPropertySpecifier("PropertyLoaderSources.[" + selectedSource.ToString() + "].Options.CommonOptions.SequenceFile.Sequence");
                mAliasLocation.PropertySpecifier = SeqEdit.Support.PropertyObjectCollectionBase.
                    GetPropertySpecifier("PropertyLoaderSources.[" + selectedSource.ToString() + "].Options.CommonOptions.Source.AliasLocation");
                mCurrentFileCheckBox.PropertySpecifier = SeqEdit.Support.PropertyObjectCollectionBase.
                    GetPropertySpecifier("PropertyLoaderSources.[" + selectedSource.ToString() + "].Options.CommonOptions.SequenceFile.UseCurrentFile");

                string targetSequenceFileString = GetLocation(SequenceFilePath);

                if (targetSequenceFileString != null)
                {
                    SequenceFile targetSeqFile = null;

                    bool isValidFilePath = targetSequenceFileString.IndexOfAny(Path.GetInvalidPathChars()) == -1;

                    bool tmpUseCurrentFile = false;
                    GetPropertySource(UseCurrentFile, mParentPanel.SelectedSource).TryGetValue<bool >(out tmpUseCurrentFile);
                    // Resolves the target file the same way ReInitPropertySelector does. A path
                    // that is not found leaves null, and the combo then lists only the
                    // all-sequences item.
                    if (tmpUseCurrentFile || IsCurrentSequenceFile(targetSequenceFileString))
                    {
                        targetSeqFile = mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile;
                    }
                    else if (isValidFilePath)
                    {
                        string foundFilePath = null;
                        if (mParentPanel.Engine.FindFile(targetSequenceFileString, out foundFilePath, out _,
                            (FindFilePromptOptions)3,
                            (FindFileSearchListOptions)3,
                            false, mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile))
                        {
                            if (MiscUtil.StringEqualsIgnoreCase(foundFilePath, mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile.Path))
                            {
                                targetSeqFile = mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile;
                            }
                            else
                            {
                                targetSeqFile = mParentPanel.Engine.GetSequenceFileEx(foundFilePath,
                                                        16,
                                         (TypeConflictHandlerTypes)3);
                            }
                        }
                    }

                    // The combo is filled without resetting the stored sequence, so simply
                    // rebinding leaves the user's choice in place.
                    FillSequenceExpressionCombobox(targetSeqFile, false);
                    // Only files opened here through GetSequenceFileEx are released. The edit
                    // context's own file is left open.
                    if (targetSeqFile != null && targetSeqFile != mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile)
                    {
                        mParentPanel.Engine.ReleaseSequenceFileEx(targetSeqFile, 0);
                    }
                }
            }

        }

        /// <summary>
        /// Order matters. Caches are cleared before the editors rebind and read values, the
        /// selector is rebuilt before enable states and values are refreshed, and the error checks
        /// run last against the refreshed values.
        /// </summary>
        public void RefreshContents(PropertyObject context, bool refreshPropertySelector)
        {
            ClearPropertyAccessorCache();

            RefreshPropertySpecifiers(mParentPanel.SelectedSource);
            mLookUpUniqueId.Context = context;
            mSpecifySequenceExpression.Context = context;
            mSpecifySequenceFileExpression.Context = context;
            mAliasLocation.Context = context;

            // Rebuilds the selector on the first call, when the caller asks, or when the engine's
            // hidden-properties setting differs from the one recorded at the last rebuild.
            if (mFirst || refreshPropertySelector || (PropertyLoaderSharedData.PropertySelectorDisplayingHiddenProperties != mPropertySelector.mEngine.ShowHiddenProperties))
            {
                mFirst = false;
                ReInitPropertySelector(null);
            }

            if (IsSingleStep)
            {
                // With a single step, every field starts enabled. The plugin's override options
                // then disable the fields that the plugin fixes.
                mLookUpUniqueId.Enabled = true;
                mSpecifySequenceExpression.Enabled = true;
                mAliasLocation.Enabled = true;
                mSpecifySequenceFileExpression.Enabled = true;
                mCurrentFileCheckBox.Enabled = true;

                object searchContext = NI_PropertyLoaderConfigurationControl.GetPropertyLoaderContext(mParentPanel.StepSettingsPanel, mParentPanel.SelectedSource);

                string pluginId = string.Empty;
                GetPropertySource("PluginId", mParentPanel.SelectedSource).TryGetValue<string >(out pluginId);

                PropertyLoaderOverrideOption pluginOverrideOption = PropertyLoaderOverrideOptionsManager.GetOverrideOptionsForPluginId(pluginId, searchContext, mParentPanel.SelectedSteps.EditManager.EditContext);

                if (pluginOverrideOption != null)
                {
                    // A plugin that declares its own step lookup, or its own target sequence,
                    // disables the matching editors. A plugin without alias support disables the
                    // alias editor. With no override options, the fields stay enabled.
                    if (!string.IsNullOrEmpty(pluginOverrideOption.SupportedStepUniqueId))
                    {
                        mLookUpUniqueId.Enabled = false;
                    }
                    else
                    {
                        mLookUpUniqueId.Enabled = true;
                    }

                    if (!string.IsNullOrEmpty(pluginOverrideOption.SupportedTargetSequence))
                    {
                        mSpecifySequenceExpression.Enabled = false;
                        mCurrentFileCheckBox.Enabled = false;
                    }
                    else
                    {
                        mSpecifySequenceExpression.Enabled = true;
                        mCurrentFileCheckBox.Enabled = true;
                    }

                    if (!pluginOverrideOption.SupportsAlias)
                    {
                        mAliasLocation.Enabled = false;
                    }
                    else
                    {
                        mAliasLocation.Enabled = true;
                    }
                }

            }
            else
            {
                // With several steps selected, every option editor is disabled.
                mLookUpUniqueId.Enabled = false;
                mSpecifySequenceExpression.Enabled = false;
                mAliasLocation.Enabled = false;
                mSpecifySequenceFileExpression.Enabled = false;
                mCurrentFileCheckBox.Enabled = false;
            }

            mLookUpUniqueId.RefreshControlValue();
            mAliasLocation.RefreshControlValue();
            mSpecifySequenceExpression.RefreshControlValue();
            mCurrentFileCheckBox.RefreshControlValue();

            // Plugin type 1 hides the alias browse button; every other value shows it.
            if (GetPluginType() != 1)
            {
                UpdateAliasLocationForFile();
            }
            else
            {
                UpdateAliasLocationForDatabase();
            }

            // When the check box is ticked, the file editor shows the quoted current-file marker
            // and is disabled. This sets only the displayed text and writes nothing to the option.
            // Otherwise the editor shows the stored value.
            if (mCurrentFileCheckBox.CheckState == System.Windows.Forms.CheckState.Checked)
            {
                mSpecifySequenceFileExpression.Text = "\"<Current Sequence File>\"";
                mSpecifySequenceFileExpression.Enabled = false;
            }
            else
            {
                mSpecifySequenceFileExpression.RefreshControlValue();
            }

            // The selector's sequence lookup follows whatever the sequence editor now displays.
            mPropertySelector.CurrentSequenceLookup = mSpecifySequenceExpression.Text;
            if (IsSingleStep)
            {
                mPropertySelector.PropertyLoaderStepId = mParentPanel.SelectedSteps[0].UniqueStepId;
            }

            // Alias and file path errors are checked last. The file path check also runs the
            // sequence check and sets the load button's visibility.
            SetErrorForAliasPath();
            RefreshLoadPrototypeButton();
        }

        /// <summary>
        /// Rebuilds the sequence combo. The all-sequences marker is always first. With a file, the
        /// current-sequence marker follows when the current file is in use, and then every sequence
        /// in the file appears with a quoted value. For example, current file with MainSequence and
        /// Setup gives: All Sequences, Current Sequence, MainSequence, Setup.
        /// </summary>
        private void FillSequenceExpressionCombobox(SequenceFile seqFile, bool setToAllSequences)
        {
            mSpecifySequenceExpression.ComboBoxItems.Clear();
            mSpecifySequenceExpression.ComboBoxItems.Insert(0, "\"<All Sequences>\"", "<All Sequences>", null);


            if (seqFile != null)
            {
                int insertionPosition = 1;
                string targetSeqFileString = GetLocation(SequenceFilePath);
                bool tmpUseCurrentFile = false;
                GetPropertySource(UseCurrentFile, mParentPanel.SelectedSource).TryGetValue<bool >(out tmpUseCurrentFile);
                if (tmpUseCurrentFile || IsCurrentSequenceFile(targetSeqFileString))
                {

                    mSpecifySequenceExpression.ComboBoxItems.Insert(insertionPosition++, "\"<Current Sequence>\"", "<Current Sequence>", null);
                }

                for (int index = 0; index < seqFile.NumSequences; index++)
                {
                    Sequence seqObj = seqFile.GetSequence(index);
                    mSpecifySequenceExpression.ComboBoxItems.Insert(insertionPosition++, "\"" + seqObj.Name + "\"", seqObj.Name, null);
                }
            }

            // When asked to reset, and only if BeginEdit succeeds, the Sequence option is set to
            // the all-sequences marker as one edit, and the selector is told the same.
            if (setToAllSequences && mParentPanel.SelectedSteps.EditManager.BeginEdit(mSpecifySequenceExpression))
            {
                GetPropertySource(mSpecifySequenceExpression.PropertySpecifier).SetValue("\"<All Sequences>\"");
                mParentPanel.SelectedSteps.EditManager.EndEdit();
                mSpecifySequenceExpression.RefreshControlValue();
                mPropertySelector.CurrentSequence = "\"<All Sequences>\"";
                mPropertySelector.CurrentSequenceLookup = "\"<All Sequences>\"";
            }
            mSpecifySequenceExpression.RefreshControlValue();
            // Re-pushes the step lookup to the selector without creating undo items, since the
            // combo refill is not a user edit of the lookup.
            SetErrorForStepUniqueId(false);
        }

        /// <summary>
        /// Only button kinds 1000 and 1001 open the file dialog. Kind 1000 writes the chosen path
        /// into the file option. Kind 1001 opens the chosen file and hands it to the selector
        /// without changing the option. Both then re-resolve the stored path and reset the sequence
        /// choice.
        /// </summary>
        private void mSpecifySequenceFileExpression_ButtonClick(object sender, NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_ButtonClickEvent e)
        {
            if (e.btn.Kind == 1000 || e.btn.Kind == 1001)
            {
                string[] dir;
                string[] resultFilename;
                Object fileType = -1;
                Object templateFile = System.Type.Missing;
                Object options = System.Type.Missing;
                int dlgOptions = 2;
                // Kind 1001 adds extra dialog option bits to those shared with kind 1000.
                if (e.btn.Kind == 1001)
                {
                    dlgOptions |= 131;
                }
                int defaultFilter = 4096;
                string initialDir = "";
                string pUserFilters = "";
                pUserFilters += "Sequence File (*.seq) |*.seq|";

                if (mParentPanel.Engine.DisplayFileDialog("", "", initialDir, out dir,
                   out resultFilename, dlgOptions, "", defaultFilter, pUserFilters, options, ref fileType, ref templateFile))
                {
                    string targetSource;
                    if (e.btn.Kind == 1000)
                    {
                        // The chosen path is wrapped as @"..." before being written as the
                        // option's expression. For example, C:\T\a.seq becomes @"C:\T\a.seq".
                        targetSource = dir[0];
                        targetSource = "@\"" + targetSource + "\"";
                        if (mParentPanel.SelectedSteps.EditManager.BeginEdit(mSpecifySequenceFileExpression))
                        {
                            GetPropertySource(mSpecifySequenceFileExpression.PropertySpecifier).SetValue(targetSource);
                            mParentPanel.SelectedSteps.EditManager.EndEdit();
                            mSpecifySequenceFileExpression.RefreshControlValue();
                        }

                        mParentPanel.SelectedSteps.EditManager.EndEdit();
                    }
                    else
                    {
                        // When the chosen file is the context's own file (compared by path,
                        // ignoring case), that file is reused; otherwise the file is opened.
                        targetSource = dir[0];
                        SequenceFile targetSeqFile;

                        if (MiscUtil.StringEqualsIgnoreCase(targetSource, mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile.Path))
                        {
                            targetSeqFile = mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile;
                        }
                        else
                        {
                            targetSeqFile = mParentPanel.Engine.GetSequenceFileEx(targetSource,
                                16,
                                (TypeConflictHandlerTypes)3);
                        }

                        mPropertySelector.CurrentSequenceFile = targetSeqFile;
                    }
                    string s = dir[0];
                    SequenceFile seqFile = null;
                    if (IsCurrentSequenceFile(s))
                    {
                        seqFile = mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile;
                    }

                    // Re-resolves the stored path. When the file is found and the selector's
                    // target string differs from the chosen path, the selector's target and file
                    // are updated from the found path.
                    string targetSeqFileString1 = GetLocation(SequenceFilePath);
                    if (!targetSeqFileString1.Equals(string.Empty))
                    {
                        string foundFilePath = null;
                        if (mParentPanel.Engine.FindFile(targetSeqFileString1, out foundFilePath, out _,
                            (FindFilePromptOptions)3,
                            (FindFileSearchListOptions)3,
                            false, mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile))
                        {
                            if (mPropertySelector.TargetSequenceFile != null && !mPropertySelector.TargetSequenceFile.Equals(targetSource))
                            {
                                mPropertySelector.TargetSequenceFile = targetSource;
                                if (MiscUtil.StringEqualsIgnoreCase(foundFilePath, mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile.Path))
                                {
                                    seqFile = mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile;
                                }
                                else
                                {
                                    seqFile = mParentPanel.Engine.GetSequenceFileEx(foundFilePath,
                                                           16,
                                                           (TypeConflictHandlerTypes)3);
                                }
                                mPropertySelector.CurrentSequenceFile = seqFile;
                            }
                        }
                    }

                    // Refills the combo and resets the stored sequence to all sequences, because a
                    // new file may not contain the old sequence.
                    FillSequenceExpressionCombobox(seqFile, true);
                }
            }
            // Runs for every button kind, so the load button and the error icons are refreshed
            // after any click.
            RefreshLoadPrototypeButton();
        }

        /// <summary>
        /// Passes both the raw sequence expression and its evaluated value to the selector, then
        /// revalidates the sequence.
        /// </summary>
        private void mSpecifySequenceExpression_CommittedValue(object sender, System.EventArgs e)
        {
            string targetSequenceLookup = "";
            GetPropertySource(Sequence, mParentPanel.SelectedSource).TryGetValue<string >(out targetSequenceLookup);

            mPropertySelector.CurrentSequenceLookup = targetSequenceLookup;
            mPropertySelector.CurrentSequence = GetLocation(Sequence);
            SetErrorForSequence();
        }

        /// <summary>
        /// After a new file path is committed, the target file is re-resolved, the whole panel is
        /// refreshed with a selector rebuild, and focus is put back on the file editor.
        /// </summary>
        private void mSpecifySequenceFileExpression_CommittedValue(object sender, System.EventArgs e)
        {
            HandleTargetSequenceFileChange();
            RefreshContents(mParentPanel.SelectedSteps.EditManager.EditContext.AsPropertyObject(), true);
            mSpecifySequenceFileExpression.Focus();
        }

        /// <summary>
        /// Resolves the committed target file and pushes it to the selector, then resets the
        /// sequence to all sequences. When the file is not found, the selector receives a null file
        /// and the combo lists only the all-sequences item.
        /// </summary>
        private void HandleTargetSequenceFileChange()
        {
            string targetSeqFileString = string.Empty;
            
            GetPropertySource(SequenceFilePath, mParentPanel.SelectedSource).TryGetValue<string >(out targetSeqFileString);
            string sourceLocation = "";

            try
            {
                // Evaluates the stored expression. If evaluation throws, sourceLocation stays
                // empty and FindFile below gets an empty name.
                sourceLocation = mParentPanel.SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(targetSeqFileString, 0).GetValString("", 0);
            }
            catch
            {
                //Keep error not found as it is
            }

            SequenceFile targetSeqFile = null;

            bool tmpUseCurrentFile = false;
            GetPropertySource(UseCurrentFile, mParentPanel.SelectedSource).TryGetValue<bool >(out tmpUseCurrentFile);
            if (tmpUseCurrentFile || IsCurrentSequenceFile(targetSeqFileString))
            {
                targetSeqFile = mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile;
                mPropertySelector.CurrentSequenceFile = targetSeqFile;
                // With the current file in use, the target string is replaced by the quoted marker
                // before it reaches the selector.
                targetSeqFileString = "\"<Current Sequence File>\"";
            }
            else
            {
                string foundFilePath = null;
                if (mParentPanel.Engine.FindFile(sourceLocation, out foundFilePath, out _,
                            (FindFilePromptOptions)3,
                            (FindFileSearchListOptions)3,
                            false, mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile))
                {
                    if (MiscUtil.StringEqualsIgnoreCase(foundFilePath, mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile.Path))
                    {
                        targetSeqFile = mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile;
                    }
                    else
                    {
                        targetSeqFile = mParentPanel.Engine.GetSequenceFileEx(foundFilePath,
                                               16,
                         (TypeConflictHandlerTypes)3);
                    }

                    // The selector's sequence is reset here only when its target string differs
                    // from the raw expression. The assignments after this block update the file
                    // and target in every case.
                    if (mPropertySelector.TargetSequenceFile != null && !mPropertySelector.TargetSequenceFile.Equals(targetSeqFileString))
                    {
                        mPropertySelector.TargetSequenceFile = targetSeqFileString;
                        mPropertySelector.CurrentSequenceFile = targetSeqFile;
                        mPropertySelector.CurrentSequence = "\"<All Sequences>\"";
                        mPropertySelector.CurrentSequenceLookup = "\"<All Sequences>\"";
                    }
                }
            }

            mPropertySelector.CurrentSequenceFile = targetSeqFile;
            mPropertySelector.TargetSequenceFile = targetSeqFileString;
            FillSequenceExpressionCombobox(targetSeqFile, true);
            RefreshLoadPrototypeButton();
        }

        /// <summary>
        /// Shows an error on the file editor and returns true when one is set. Nothing is checked
        /// when the current file is in use or the value cannot be read. The checks run in order:
        /// empty, current-file marker, evaluation, invalid path characters, then FindFile. An
        /// evaluation failure includes the exception message after the translated reason text.
        /// </summary>
        private bool SetErrorForSequenceFilePath()
        {
            mSequenceFilePathErrorProvider.Clear();

            string errorText = string.Empty;

            bool tmpUseCurrentFile = false;
            GetPropertySource(UseCurrentFile, mParentPanel.SelectedSource).TryGetValue<bool >(out tmpUseCurrentFile);

            string targetSequenceLookup;
            if ((!tmpUseCurrentFile) && GetPropertySource(SequenceFilePath, mParentPanel.SelectedSource).TryGetValue<string >(out targetSequenceLookup))
            {
                if (targetSequenceLookup.Equals(string.Empty))
                {
                    errorText = mParentPanel.Translator.Translate("SEQUENCE_FILE_EMPTY");
                }
                else if (IsCurrentSequenceFile(targetSequenceLookup))
                {
                    errorText = string.Empty;
                }
                else
                {
                    try
                    {
                        string sourceLocation = mParentPanel.SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(targetSequenceLookup, 0).GetValString("", 0);
                        if (sourceLocation.IndexOfAny(Path.GetInvalidPathChars()) == -1)
                        {
                            string foundFilePath = null;
                            if (mParentPanel.Engine.FindFile(sourceLocation, out foundFilePath, out _,
                                (FindFilePromptOptions)3,
                                (FindFileSearchListOptions)3,
                                false, mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile))
                            {
                                errorText = string.Empty;
                            }
                            else
                            {
                                errorText = mParentPanel.Translator.Translate("SEQUENCE_FILE_NOT_FOUND");
                            }
                        }
                        else
                        {
                            errorText = mParentPanel.Translator.Translate("SEQUENCE_FILE_PATH_INVALID");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        errorText = mParentPanel.Translator.Translate("SEQUENCE_FILE_NOT_EVALUATING") + "\n" + mParentPanel.Translator.Translate("REASON") + " - " + ex.Message;
                    }
                }
            }

            // Runs before this method sets its own error. Since the file provider was cleared at
            // the start, the sequence check always sees no file error here and checks the file
            // itself.
            SetErrorForSequence();
            if (!errorText.Equals(string.Empty))
            {
                mSequenceFilePathErrorProvider.SetError(mSpecifySequenceFileExpression, errorText);
                mSequenceFilePathErrorProvider.SetIconAlignment(mSpecifySequenceFileExpression, ErrorIconAlignment.TopRight);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates the sequence option against the target file. An empty value gives
        /// SEQUENCE_EMPTY. A file error on the file editor replaces this with
        /// UNABLE_TO_EVALUATE_SEQUENCE followed by that error. Otherwise the file is resolved and
        /// the evaluated sequence is checked, and this later check can replace the empty message.
        /// With no resolvable file, there is no sequence error beyond the empty check.
        /// </summary>
        private void SetErrorForSequence()
        {
            string errorText = string.Empty;

            mSequenceErrorProvider.Clear();

            string targetSequenceLookup;
            if (GetPropertySource(Sequence, mParentPanel.SelectedSource).TryGetValue<string >(out targetSequenceLookup))
            {
                if (targetSequenceLookup.Equals(string.Empty))
                {
                    errorText = mParentPanel.Translator.Translate("SEQUENCE_EMPTY");
                }

                string sequenceFileError = mSequenceFilePathErrorProvider.GetError(mSpecifySequenceFileExpression);
                if (sequenceFileError.Equals(string.Empty))
                {
                    //Check for valid file
                    string targetSeqFileString = GetLocation(SequenceFilePath);
                    bool isValidFilePath = targetSeqFileString.IndexOfAny(Path.GetInvalidPathChars()) == -1;

                    SequenceFile targetSeqFile = null;
                    // True means no file was opened by this method (the context file, or none). It
                    // is set to false only after GetSequenceFileEx, and only then is the file
                    // released below.
                    bool createNewSeqFile = true;

                    bool tmpUseCurrentFile = false;
                    GetPropertySource(UseCurrentFile, mParentPanel.SelectedSource).TryGetValue<bool >(out tmpUseCurrentFile);

                    if (!tmpUseCurrentFile)
                    {
                        if (!String.IsNullOrEmpty(targetSeqFileString))
                        {
                            if (IsCurrentSequenceFile(targetSeqFileString))
                            {
                                targetSeqFile = mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile;
                            }
                            else if (isValidFilePath)
                            {
                                string foundFilePath = null;
                                if (mParentPanel.Engine.FindFile(targetSeqFileString, out foundFilePath, out _,
                                    (FindFilePromptOptions)3,
                                    (FindFileSearchListOptions)3,
                                    false, mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile))
                                {
                                    targetSeqFile = mParentPanel.SelectedSteps.EditManager.EditContext.Engine.GetSequenceFileEx(foundFilePath,
                                                            16,
                                     (TypeConflictHandlerTypes)3);
                                    createNewSeqFile = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        targetSeqFile = mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile;
                    }

                    if (targetSeqFile != null)
                    {
                        string enteredValue = string.Empty;
                        try
                        {
                            enteredValue = mParentPanel.SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(targetSequenceLookup, 0).GetValString("", 0);

                            // The all-sequences marker is always accepted. The current-sequence
                            // marker is accepted only when the file is the context's own file. Any
                            // other value must name a sequence in the file. For example,
                            // "\"Main\"" against a file holding only MainSequence gives
                            // SEQUENCE_NOT_PRESENT.
                            if (IsAllSequences(enteredValue) || (createNewSeqFile && IsCurrentSequence(enteredValue)))
                            {
                                errorText = string.Empty;
                            }
                            else if (!targetSeqFile.SequenceNameExists(enteredValue))
                            {
                                errorText = mParentPanel.Translator.Translate("SEQUENCE_NOT_PRESENT");
                            }

                            if (!createNewSeqFile)
                            {
                                mParentPanel.SelectedSteps.EditManager.EditContext.Engine.ReleaseSequenceFileEx(targetSeqFile, 0);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            errorText = mParentPanel.Translator.Translate("SEQUENCE_PATH_NOT_EVALUATING") + "\n" + mParentPanel.Translator.Translate("REASON") + " - " + ex.Message;
                        }
                    }
                }
                else
                {
                    errorText = mParentPanel.Translator.Translate("UNABLE_TO_EVALUATE_SEQUENCE") + " " + sequenceFileError;
                }
            }

            if (!errorText.Equals(string.Empty))
            {
                mSequenceErrorProvider.SetError(mSpecifySequenceExpression, errorText);
                mSequenceErrorProvider.SetIconAlignment(mSpecifySequenceExpression, ErrorIconAlignment.TopRight);
            }
        }

        /// <summary>
        /// Applies only to a single selected step. It reads the lookup through the editor's bound
        /// specifier when one exists, and otherwise through a plain accessor. A valid lookup is
        /// passed to the selector. An invalid one makes the selector use DefaultUniqueStepId and
        /// shows an error naming that default.
        /// </summary>
        internal void SetErrorForStepUniqueId(bool shouldCreateUndoItems)
        {
            if (mParentPanel.SelectedSteps.Count == 1)
            {
                string stepId = string.Empty;
                SeqEdit.Support.IPropertyValueAccessor accessor;
                if (mLookUpUniqueId.PropertySpecifier != null)
                {
                    accessor = ((SeqEdit.Support.PropertySource)(mParentPanel.SelectedSteps)).GetPropertyAccessor(mLookUpUniqueId.PropertySpecifier);
                }
                else
                {
                    accessor = GetPropertySource(StepUniqueId, mParentPanel.SelectedSource);
                }

                accessor.TryGetValue<string >(out stepId);

                mStepUniqueIdLookUpErrorProvider.Clear();

                if (PropertyLoaderMiscUtil.IsUniqueStepIdValid(stepId, mParentPanel.Engine, mPropertySelector.PluginOverrideOption))
                {
                    // With shouldCreateUndoItems false, undo creation is switched off only while
                    // StepUniqueID is set. The finally block restores the previous flag even if
                    // the setter throws.
                    bool oldValue = mPropertySelector.ShouldCreateUndoItems;

                    try
                    {
                        if (!shouldCreateUndoItems)
                        {
                            mPropertySelector.ShouldCreateUndoItems = false;
                        }

                        mPropertySelector.StepUniqueID = stepId;
                    }
                    finally
                    {
                        mPropertySelector.ShouldCreateUndoItems = oldValue;
                    }
                }
                else
                {
                    // The message is formatted with the default lookup, so the user sees which
                    // value the selector falls back to.
                    string errorText = MiscUtil.RStringFormat(mParentPanel.Engine, "PROPERTY_LOADER_STEP_TYPE", "INVALID_UNIQUE_ID", DefaultUniqueStepId);
                    mPropertySelector.StepUniqueID = DefaultUniqueStepId;

                    mStepUniqueIdLookUpErrorProvider.SetError(mLookUpUniqueId, errorText);
                    mStepUniqueIdLookUpErrorProvider.SetIconAlignment(mLookUpUniqueId, ErrorIconAlignment.MiddleRight);
                }
            }
        }

        /// <summary>
        /// An empty or unreadable alias option gives no error. An evaluation failure shows the
        /// exception message. Only plugin type 0 also checks that the evaluated file exists and has
        /// the .pla extension; other types are checked for evaluation only.
        /// </summary>
        private void SetErrorForAliasPath()
        {
            string errorText = string.Empty;

            mAliasPathErrorProvider.Clear();

            string aliasText;
            if (GetPropertySource("Options.CommonOptions.Source.AliasLocation", mParentPanel.SelectedSource).TryGetValue<string >(out aliasText) && !aliasText.Equals(string.Empty))
            {
                string aliasLocation;
                try
                {
                    aliasLocation = mParentPanel.SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(aliasText, 0).GetValString("", 0);
                }
                catch (System.Exception ex)
                {
                    aliasLocation = string.Empty;
                    errorText = mParentPanel.Translator.Translate("ALIAS_FILE_NOT_EVALUATING") + "\n" + mParentPanel.Translator.Translate("REASON") + " - " + ex.Message;
                }

                // The extension check uses the evaluated path, not the path FindFile returned. For
                // example, a found "C:\x\a.txt" gives ALIAS_FILE_INVALID_EXTENSION.
                if (!aliasLocation.Equals(string.Empty) && GetPluginType() == 0)
                {
                    string foundFilePath = null;
                    if (!mParentPanel.Engine.FindFile(aliasLocation, out foundFilePath, out _,
                            (FindFilePromptOptions)3,
                            (FindFileSearchListOptions)3,
                            false, mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile))
                    {
                        errorText = mParentPanel.Translator.Translate("ALIAS_FILE_NOT_PRESENT");
                    }
                    else if (!MiscUtil.StringEqualsIgnoreCase(Path.GetExtension(aliasLocation), AliasFileNameExtension))
                    {
                        errorText = mParentPanel.Translator.Translate("ALIAS_FILE_INVALID_EXTENSION");
                    }
                }
            }

            if (!errorText.Equals(string.Empty))
            {
                mAliasPathErrorProvider.SetError(mAliasLocation, errorText);
                mAliasPathErrorProvider.SetIconAlignment(mAliasLocation, ErrorIconAlignment.TopRight);
            }
        }

        /// <summary>
        /// Kind 1000 opens a dialog filtered to alias files or all files. The chosen path is
        /// wrapped as @"..." and written as one edit when BeginEdit succeeds, and then the
        /// selector's alias settings are refreshed and revalidated.
        /// </summary>
        private void mAliasLocation_ButtonClick(object sender, NationalInstruments.TestStand.Interop.UI.Ax._ExpressionEditEvents_ButtonClickEvent e)
        {
            if (e.btn.Kind == 1000)
            {
                string[] dir;
                string[] resultFilename;
                Object fileType = System.Type.Missing;
                Object templateFile = System.Type.Missing;
                Object options = System.Type.Missing;
                int dlgOptions = 131;
                int defaultFilter = 4;

                string initialDir = "";
                string pUserFilters = "";

                pUserFilters += "Alias File (*.pla) |*.pla|All files (*.*)|*.*||";

                if (mParentPanel.Engine.DisplayFileDialog("", "", initialDir, out dir,
                   out resultFilename, dlgOptions, "", defaultFilter, pUserFilters, options, ref fileType, ref templateFile))
                {
                    string targetSource = dir[0];
                    if (mParentPanel.SelectedSteps.EditManager.BeginEdit(mAliasLocation))
                    {
                        targetSource = "@\"" + targetSource + "\"";
                        GetPropertySource(mAliasLocation.PropertySpecifier).SetValue(targetSource);
                        mParentPanel.SelectedSteps.EditManager.EndEdit();
                        mAliasLocation.RefreshControlValue();
                    }

                    mParentPanel.SelectedSteps.EditManager.EndEdit();

                    RefreshAliasLocationInPropertySelector();
                }
            }
        }

        private void mAliasLocation_CommittedValue(object sender, System.EventArgs e)
        {
            RefreshAliasLocationInPropertySelector();
        }

        /// <summary>
        /// Sends the evaluated alias path and the UseAlias flag to the selector, with UseAlias
        /// defaulting to true when TryGetValue leaves it unchanged, then updates the alias error.
        /// </summary>
        private void RefreshAliasLocationInPropertySelector()
        {
            string aliasPath = GetLocation("Options.CommonOptions.Source.AliasLocation");
            mPropertySelector.AliasPath = aliasPath;

            bool tmpUseAlias = true;
            GetPropertySource("Options.CommonOptions.Source.UseAlias", mParentPanel.SelectedSource).TryGetValue<bool >(out tmpUseAlias);
            mPropertySelector.UseAlias = tmpUseAlias;

            SetErrorForAliasPath();
        }

        /// <summary>
        /// Exposes the selector to other classes in the assembly, which can reach it without going
        /// through the split container.
        /// </summary>
        internal PropertySelector PropertySelector
        {
            get
            {
                return mPropertySelector;
            }

        }

        /// <summary>
        /// Toggling the check box changes which file is the target, so the same re-resolve and full
        /// refresh run as for a committed file path, only without moving focus.
        /// </summary>
        private void mCurrentFileCheckBox_CommittedValue(object sender, System.EventArgs e)
        {
            HandleTargetSequenceFileChange();
            RefreshContents(mParentPanel.SelectedSteps.EditManager.EditContext.AsPropertyObject(), true);
        }

        /// <summary>
        /// Undo record for WriteProperties. It holds the sequence file's property object, the
        /// step's location inside it, and whole-step clones from before and after the edit. Each
        /// undo or redo replaces the step at that location with one of the clones.
        /// </summary>
        private class ExecuteSavePropertySelectorCommand : SeqEdit.Support.ICommand
        {
            private PropertyObject mSequenceFile;
            private string mStepLookupString;
            private PropertyObject mStepBeforeEdit;
            private PropertyObject mStepAfterEdit;
            private bool mHasExecuted;
            NI_PropertyLoaderAdvanceOptionsControl mAdvancedOptionsControl;

            public ExecuteSavePropertySelectorCommand(PropertyObject sequenceFile, string stepLookupString, PropertyObject stepBeforeEdit, PropertyObject stepAfterEdit,NI_PropertyLoaderAdvanceOptionsControl advancedOptionsControl)
            {
                mSequenceFile = sequenceFile;
                mStepLookupString = stepLookupString;
                mStepBeforeEdit = stepBeforeEdit;
                mStepAfterEdit = stepAfterEdit;
                mAdvancedOptionsControl = advancedOptionsControl;
            }

            #region ICommand Members

            /// <summary>
            /// Reports no change-count increment, while WriteProperties calls the selector's
            /// UpdateChangeCount itself.
            /// </summary>
            public bool IncrementsChangeCount
            {
                get { return false; }
            }

            public bool ChangesStructure
            {
                get { return true; }
            }

            /// <summary>
            /// The first call comes from ExecuteCommand in WriteProperties after the edits are
            /// already in place, so it only marks the command executed. Later calls are redos: they
            /// put the after clone back, clear caches, refresh views, and rebuild the selector from
            /// the step now at that location.
            /// </summary>
            public bool Do()
            {
                if (mHasExecuted)
                {
                    SeqEdit.Support.PropertySpecifierBase.ReplacePropertyObject(mSequenceFile.GetPropertyObject(mStepLookupString, 0), mStepAfterEdit);
                    mAdvancedOptionsControl.mParentPanel.SelectedSteps.ClearCachedData();
                    mAdvancedOptionsControl.mParentPanel.SelectedSteps.EditManager.RefreshAllViews();
                    mAdvancedOptionsControl.ReInitPropertySelector((Step)mSequenceFile.GetPropertyObject(mStepLookupString, 0));
                }

                mHasExecuted = true;
                return true;
            }

            /// <summary>
            /// Puts the before clone back at the step's location and then refreshes exactly as a
            /// redo does. The selector is rebuilt from the replaced step so it shows the restored
            /// groups.
            /// </summary>
            public void Undo()
            {
                SeqEdit.Support.PropertySpecifierBase.ReplacePropertyObject(mSequenceFile.GetPropertyObject(mStepLookupString, 0), mStepBeforeEdit);
                mAdvancedOptionsControl.mParentPanel.SelectedSteps.ClearCachedData();
                mAdvancedOptionsControl.mParentPanel.SelectedSteps.EditManager.RefreshAllViews();
                mAdvancedOptionsControl.ReInitPropertySelector((Step)mSequenceFile.GetPropertyObject(mStepLookupString, 0));
            }

            #endregion
        }

        /// <summary>
        /// Specifier for the source's step lookup option. Its base is also given the groups path,
        /// and its undo state stores both the lookup string and a clone of the groups array, so
        /// undoing a lookup change also restores the groups that existed before it.
        /// </summary>
        private class LookupUniqueIdSpecifier : SeqEdit.Support.StepPropertySpecifier, SeqEdit.Support.IPropertySpecifier
        {
            private const string PropertyLoaderGroupsLookupFromSource = "Options.CommonOptions.SequenceFile.PropertyLoaderGroups";
            private const string SequenceFileLookupFromSource = "Options.CommonOptions.SequenceFile";
            private const string PropertyLoaderGroupsObjName = "PropertyLoaderGroups";
            private string mSourceLookup;
            private int mSelectedSource;
            private SeqEdit.Support.IUndoControl mUndoControl;
            private NI_PropertyLoaderAdvanceOptionsControl mAdvanceOptionsControl;

            public LookupUniqueIdSpecifier(string sourceLookup, int selectedSource, SeqEdit.Support.IUndoControl undoControl, NI_PropertyLoaderAdvanceOptionsControl advanceOptionsControl) : base(sourceLookup + ".Options.CommonOptions.StepUniqueIdLookup", sourceLookup + ".Options.CommonOptions.SequenceFile.PropertyLoaderGroups")
            {
                mSourceLookup = sourceLookup;
                mSelectedSource = selectedSource;
                mUndoControl = undoControl;
                mAdvanceOptionsControl = advanceOptionsControl;
            }

            /// <summary>
            /// Reads the lookup string directly from the step's property object at the source's
            /// lookup path.
            /// </summary>
            public object GetValue(object stepObject)
            {
                return GetStep(stepObject).AsPropertyObject().GetValString(mSourceLookup + ".Options.CommonOptions.StepUniqueIdLookup", 0);
            }

            /// <summary>
            /// Writes the new lookup under a wait cursor, clears the selected steps' cached values,
            /// and revalidates without creating selector undo items.
            /// </summary>
            public void SetValue(object stepObject, object newValue)
            {
                using (AutoWaitCursor wait = new AutoWaitCursor())
                {
                    GetStep(stepObject).AsPropertyObject().SetValString(mSourceLookup + ".Options.CommonOptions.StepUniqueIdLookup", 0, newValue.ToString());
                    mAdvanceOptionsControl.mParentPanel.SelectedSteps.ClearCachedData();
                    mAdvanceOptionsControl.SetErrorForStepUniqueId(false);
                }
            }

            /// <summary>
            /// Captures the lookup string and a clone of the groups array from the step at the
            /// moment the edit starts.
            /// </summary>
            public object GetStateForUndo(object stepObject)
            {
                return new PropertyLoaderGroupUndoData((PropertyObject)(stepObject), mSourceLookup);
            }

            /// <summary>
            /// Restores the captured state, then clears cached values so the editors read the
            /// restored data.
            /// </summary>
            public void RestoreStateForUndo(object stepObject, object stateObject)
            {
                ((PropertyLoaderGroupUndoData)(stateObject)).Set((PropertyObject)(stepObject), mSourceLookup);
                mAdvanceOptionsControl.mParentPanel.SelectedSteps.ClearCachedData();
            }

            public bool IsEditable(object stepObject)
            {
                return IsPropertyEditable(stepObject);
            }

            public override bool HasDefaultValue
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// The default lookup matches the first combo item and the fallback used when
            /// validation fails.
            /// </summary>
            public object GetDefaultValue(object stepObject)
            {
                return DefaultUniqueStepId;
            }

            /// <summary>
            /// Snapshot of one source's lookup string and PropertyLoaderGroups object, cloned with
            /// fixed flags so later edits to the step do not touch it.
            /// </summary>
            private class PropertyLoaderGroupUndoData
            {
                private const int CloneFlags = 0x28000000;
                private NationalInstruments.TestStand.Interop.API.PropertyObject mSourceObject;
                private string mUniqueLookupId = "";

                public PropertyLoaderGroupUndoData(NationalInstruments.TestStand.Interop.API.PropertyObject step, string sourceLookup)
                {
                    mUniqueLookupId = step.GetValString(sourceLookup + ".Options.CommonOptions.StepUniqueIdLookup", 0);
                    mSourceObject = step.Clone(sourceLookup + ".Options.CommonOptions.SequenceFile." + PropertyLoaderGroupsObjName, CloneFlags);

                }

                /// <summary>
                /// Restores the lookup string, then swaps the groups object. Its index is read
                /// before deletion, so the new object goes back into the same position. A fresh
                /// clone is inserted, which keeps the snapshot itself out of the step, so it can be
                /// applied again.
                /// </summary>
                public void Set(NationalInstruments.TestStand.Interop.API.PropertyObject step, string sourceLookup)
                {
                    step.SetValString(sourceLookup + ".Options.CommonOptions.StepUniqueIdLookup", 0, mUniqueLookupId);
                    int index = step.GetSubPropertyIndex(sourceLookup + ".Options.CommonOptions.SequenceFile", 0, PropertyLoaderGroupsObjName);
                    step.DeleteSubProperty(sourceLookup + ".Options.CommonOptions.SequenceFile." + PropertyLoaderGroupsObjName, 0);
                    step.InsertSubProperty(sourceLookup + ".Options.CommonOptions.SequenceFile", 0, index, mSourceObject.Clone("", CloneFlags));

                }
            }
        }
    }
}
