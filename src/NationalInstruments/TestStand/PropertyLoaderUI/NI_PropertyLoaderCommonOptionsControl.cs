/*
 * Hosts a flat property panel that shows the common options of the property loader source selected
 * in the parent configuration control. The options are import all data, apply to related
 * executions, target sequence, the actions for properties missing in source or destination,
 * comments and an import preview button. Initialize must run after construction and before any
 * refresh: it links the control to its parent, creates one binder per row, and wires the
 * row-building and resize handlers. RefreshContents then updates the read-only state and context,
 * refreshes the list, and rebuilds the target-sequence combo box from the source's sequence file.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Newtonsoft.Json;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Summary description for PropertyLoaderUserControl.
    /// </summary>
    public class NI_PropertyLoaderCommonOptionsControl : UserControl,
                                                         ISupportsGotoChild,
                                                         ISupportsFindLocation
    {
        private bool mReadOnly = false;
        /// <summary>
        /// Parent configuration control, set in Initialize. The cell binders and
        /// CommonOptionsControlHelper read the selection through it. Engine, Translator and most
        /// methods here dereference it, so they fail if called before Initialize.
        /// </summary>
        public NI_PropertyLoaderConfigurationControl mParentPanel;
        private PropertyPanelControl mPropertyPanelControl;
        #region Constants
       
        /// <summary>
        /// Paths like these are resolved relative to one source element.
        /// FilleSequenceExpressionCombobox prefixes them with PropertyLoaderSources[index]., and
        /// IsImportAllDataFromSourceEnabled reads them from the element at the selected offset.
        /// </summary>
        public const string ImportAllDataInSourcePath = "Options.CommonOptions.ImportAllDataInSource";
        public const string ExpandToRelatedExecutions = "Options.CommonOptions.ExpandToRelatedExecutions";
        public const string SelectedSequence = "Options.CommonOptions.SequenceFile.Sequence";
        public const string PropertyNotPresentInSource = "Options.CommonOptions.PropertiesMissingInSourceAction";
        public const string PropertyNotPresentInSequence = "Options.CommonOptions.PropertiesMissingInDestinationAction";

        public const string SourceLocation = "Options.CommonOptions.Source.Location";
        /// <summary>
        /// Unlike the other paths, this one sits directly on the source element rather than under
        /// Options.CommonOptions. The comments row binds to it.
        /// </summary>
        public const string SourceDescription = "Comment";
        public const string SequenceFilePath = "Options.CommonOptions.SequenceFile.SequenceFilePath";
        public const string UseCurrentFile = "Options.CommonOptions.SequenceFile.UseCurrentFile";
        public const string UseAliasLookup = "Options.CommonOptions.Source.UseAlias";
        public const string PropertyLoaderGroups = "Options.CommonOptions.SequenceFile.PropertyLoaderGroups";
        /// <summary>
        /// Each special entry comes in two spellings, with and without a space, and each spelling
        /// exists as a bare display name and as a quoted expression. The combo box uses only the
        /// spaced forms: it shows the bare name and stores the quoted one.
        /// </summary>
        public const string CurrentSequenceFileExpr1 = "\"<CurrentSequenceFile>\"";
        public const string CurrentSequenceFileExpr2 = "\"<Current Sequence File>\"";
        public const string CurrentSequenceFile1 = "<CurrentSequenceFile>";
        public const string CurrentSequenceFile2 = "<Current Sequence File>";
        public const string CurrentSequenceExpr1 = "\"<CurrentSequence>\"";
        public const string CurrentSequenceExpr2 = "\"<Current Sequence>\"";
        public const string CurrentSequence1 = "<CurrentSequence>";
        public const string CurrentSequence2 = "<Current Sequence>";
        public const string AllSequencesExpr1 = "\"<AllSequences>\"";
        public const string AllSequencesExpr2 = "\"<All Sequences>\"";
        public const string AllSequences1 = "<AllSequences>";
        public const string AllSequences2 = "<All Sequences>";
        /// <summary>
        /// Name of the step's array of sources. The index into it is taken from the first selected
        /// row of the parent's property panel.
        /// </summary>
        public const string PropertyLoaderSources = "PropertyLoaderSources";

        private PropertyListPropertyPanelManager mPropertyListManager;
        private TSErrorProvider mErrorProvider;
        /// <summary>
        /// Source list manager passed to Initialize. When it is set but has no selected object, no
        /// rows are listed and the combo box is not rebuilt.
        /// </summary>
        private PropertyArrayPropertyPanelManager mLeftControlPanelManager;
        #endregion


        /// <summary>
        /// Binders for the panel's rows, created once in Initialize and reused on every
        /// GetProperties call.
        /// </summary>
        private ImportAllDataCellBinder importAllPropertiesCellBinder;
        private CustomCheckBoxCellBinder expandToRelatedExecutionsCellBinder;
        private TargetSequenceCellBinder importToSequenceCellBinder;
        private PropertiesNotPresentInSourceCellBinder propertyNotPresentInSourceCellBinder;
        private PropertiesNotPresentInDestinationCellBinder propertyNotPresentInSequenceCellBinder;
        private CustomTextBoxCellBinder commentsCellBinder;
        private ImportPreviewButtonCellBinder mPreviewCellBinder;

        #region PropertyLoaderUserControl methods
        public Engine Engine
        {
            get { return mParentPanel.Engine; }
        }
        public ITranslator Translator
        {
            get { return mParentPanel.Translator; }
        }
         
        public bool ReadOnly
        {
            get
            {
                return mReadOnly;
            }

            // The setter also forwards the value to the property panel so its cells follow the
            // edit state. The panel exists from construction on, so this is valid even before
            // Initialize.
            set
            {
                mReadOnly = value;
                mPropertyPanelControl.ReadOnly = value;
            }
        }

        /// <summary>
        /// Creates only the docked property panel. The binders, managers and parent link come from
        /// Initialize.
        /// </summary>
        public NI_PropertyLoaderCommonOptionsControl()
        {
            InitializeComponent();
            
        }

        
        private void InitializeComponent()
        {
			this.mPropertyPanelControl = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl();
			this.SuspendLayout();
			// 
			// mPropertyPanelControl
			// 
			this.mPropertyPanelControl.AutomaticStateHandling = false;
			this.mPropertyPanelControl.BackColor = System.Drawing.SystemColors.Window;
			this.mPropertyPanelControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mPropertyPanelControl.Location = new System.Drawing.Point(0, 0);
			this.mPropertyPanelControl.Name = "mPropertyPanelControl";
			this.mPropertyPanelControl.ScrollPosition = new System.Drawing.Point(0, 0);
			this.mPropertyPanelControl.Size = new System.Drawing.Size(432, 238);
			this.mPropertyPanelControl.TabIndex = 0;
			this.Controls.Add(this.mPropertyPanelControl);
			this.Name = "PropertyLoaderUserControl";
			this.Size = new System.Drawing.Size(432, 238);
			this.ResumeLayout(false);
        }

        /// <summary>
        /// Expects a non-null parent panel. propertySource and leftControlPanelManager may be null:
        /// the list then keeps its default source, and rows are listed regardless of any selection.
        /// </summary>
        public void Initialize(NI_PropertyLoaderConfigurationControl parentPanel, IPropertySource propertySource, PropertyArrayPropertyPanelManager leftControlPanelManager)
        {
            mErrorProvider = new TSErrorProvider();
            if (mErrorProvider != null)
                mErrorProvider.Initialize(parentPanel.Translator);

            // This must be assigned before the Translator property is used for the binders and in
            // ResizeColumns below, because that property reads mParentPanel.
            mParentPanel = parentPanel;

            mPropertyPanelControl.HierarchicalView = false;
            mPropertyListManager = new PropertyListPropertyPanelManager(mPropertyPanelControl);

            // PropertyListManager returns the manager created on the previous line, so these two
            // steps cannot swap.
            mPropertyListManager.RootData = new PropertyListRootData(PropertyListManager);
            if (propertySource != null)
                mPropertyListManager.PropertySource = propertySource;

            if (leftControlPanelManager != null)
                mLeftControlPanelManager = leftControlPanelManager;
            mPropertyPanelControl.Resize += new EventHandler(mPropertyPanelControl_Resize);

            // Each custom binder receives this control so its GetEnabled can reach mParentPanel.
            // The import-all binder also gets a specifier wrapper that calls DelayRefresh on this
            // panel after each write.
            importAllPropertiesCellBinder = new ImportAllDataCellBinder(this,
                new ImportAllDataPropertySpecifier(mPropertyPanelControl),
                parentPanel.Translator.Translate("CHANGE_IMPORT_ALL_PROPERTIES", "PROPERTY_LOADER_STEP_TYPE"));
            importAllPropertiesCellBinder.Enabled = true;
            importAllPropertiesCellBinder.HighlightNonDefaultValues = true;
            importAllPropertiesCellBinder.PropertyPanelControl = mPropertyPanelControl;

            expandToRelatedExecutionsCellBinder = new CustomCheckBoxCellBinder(this,
                NationalInstruments.TestStand.SeqEdit.Support.PropertyObjectCollectionBase.GetPropertySpecifier(ExpandToRelatedExecutions),
                Translator.Translate("CHANGE_EXPAND_TO_RELATED_EXECUTIONS", "PROPERTY_LOADER_STEP_TYPE"));
            expandToRelatedExecutionsCellBinder.Enabled = true;
            expandToRelatedExecutionsCellBinder.HighlightNonDefaultValues = true;
            expandToRelatedExecutionsCellBinder.PropertyPanelControl = mPropertyPanelControl;

            importToSequenceCellBinder = new TargetSequenceCellBinder(this,
                NationalInstruments.TestStand.SeqEdit.Support.PropertyObjectCollectionBase.GetPropertySpecifier(SelectedSequence),
                Translator.Translate("CHANGE_IMPORT_TO_SEQUENCE", "PROPERTY_LOADER_STEP_TYPE"));
            importToSequenceCellBinder.Enabled = true;
            importToSequenceCellBinder.HighlightNonDefaultValues = false;
            importToSequenceCellBinder.PropertyPanelControl = mPropertyPanelControl;

           
            
            // The target sequence is entered as an expression. It may not be empty and is
            // error-checked, with evaluation types created by the engine.
            EvaluationTypes et = Engine.NewEvaluationTypes(4);
            importToSequenceCellBinder.ExprTextBoxProperties.EvaluationArgs.ValidEvaluationTypes = et;
            importToSequenceCellBinder.ExprTextBoxProperties.EvaluationArgs.AllowEmpty = false;
            importToSequenceCellBinder.ExprTextBoxProperties.EvaluationArgs.ErrorCheck = NationalInstruments.TestStand.Interop.UI.ErrorCheck.ErrorCheck;
            // Hooks the editor created for this cell so that a committed sequence value updates
            // the parent's error display.
            importToSequenceCellBinder.ControlCreated+=new PropertyPanelCellBinder.ControlCreatedEventHandler(SequenceCellBinder_ControlCreated);

            // Item values 0 and 1 pair with the translated choices. The destination list below
            // uses the same two values plus 2 for creating the property, so both options share
            // their numbering.
            EnumerationItem[] enumerationItems1 = new EnumerationItem[] { new EnumerationItem(Translator.Translate("ERROR_WHEN_PROPERTY_NOT_PRESENT", "PROPERTY_LOADER_STEP_TYPE"), 0),
                                                                          new EnumerationItem(Translator.Translate("SKIP_IMPORTING_PROPERTY", "PROPERTY_LOADER_STEP_TYPE"), 1)};
            propertyNotPresentInSourceCellBinder = new PropertiesNotPresentInSourceCellBinder(this,
                NationalInstruments.TestStand.SeqEdit.Support.PropertyObjectCollectionBase.GetPropertySpecifier(PropertyNotPresentInSource),
                parentPanel.Translator.Translate("CHANGE_PROPERTY_NOT_PRESENT_IN_SOURCE", "PROPERTY_LOADER_STEP_TYPE"));
            propertyNotPresentInSourceCellBinder.ComboBoxProperties.ComboBoxItems = enumerationItems1;
            propertyNotPresentInSourceCellBinder.Enabled = true;
            propertyNotPresentInSourceCellBinder.HighlightNonDefaultValues = false;
            propertyNotPresentInSourceCellBinder.PropertyPanelControl = mPropertyPanelControl;

      

            EnumerationItem[] enumerationItems2 = new EnumerationItem[] {new EnumerationItem(Translator.Translate("ERROR_WHEN_PROPERTY_NOT_PRESENT", "PROPERTY_LOADER_STEP_TYPE"), 0),
                                                                         new EnumerationItem(Translator.Translate("SKIP_IMPORTING_PROPERTY", "PROPERTY_LOADER_STEP_TYPE"), 1),
                                                                         new EnumerationItem(Translator.Translate("CREATE_PROPERTY", "PROPERTY_LOADER_STEP_TYPE"), 2)};
            propertyNotPresentInSequenceCellBinder = new PropertiesNotPresentInDestinationCellBinder(this,
                NationalInstruments.TestStand.SeqEdit.Support.PropertyObjectCollectionBase.GetPropertySpecifier(PropertyNotPresentInSequence),
                parentPanel.Translator.Translate("CHANGE_PROPERTY_NOT_PRESENT_IN_DESTINATION", "PROPERTY_LOADER_STEP_TYPE"));
            propertyNotPresentInSequenceCellBinder.ComboBoxProperties.ComboBoxItems = enumerationItems2;
            propertyNotPresentInSequenceCellBinder.Enabled = true;
            propertyNotPresentInSequenceCellBinder.HighlightNonDefaultValues = false;
            propertyNotPresentInSequenceCellBinder.PropertyPanelControl = mPropertyPanelControl;


            commentsCellBinder = new CustomTextBoxCellBinder(this,
               NationalInstruments.TestStand.SeqEdit.Support.PropertyObjectCollectionBase.GetPropertySpecifier(SourceDescription),
               Translator.Translate("CHANGE_COMMENTS", "PROPERTY_LOADER_STEP_TYPE"));
            commentsCellBinder.Enabled = true;
            commentsCellBinder.HighlightNonDefaultValues = false;
            commentsCellBinder.PropertyPanelControl = mPropertyPanelControl;


            mPreviewCellBinder = new ImportPreviewButtonCellBinder(this,this);
            mPreviewCellBinder.Elements = new DragonNet.TIWElementArgs(1, 1, 1);

            // Sizes the columns once here, because the Resize handler only covers later size
            // changes.
            ResizeColumns();

            // Subscribed last so that the row-building handler can only run once every binder it
            // adds exists.
            mPropertyListManager.GetProperties += new PropertyListPropertyPanelManager.GetPropertiesEventHandler(mPropertyLoaderPanelManager_GetProperties);

        }

        private void SequenceCellBinder_ControlCreated(object sender, ControlCreatedEventArgs e)
        {
            ((TSExprTextBox)e.Control).CommittedValue += SequenceChanged;
        }

        /// <summary>
        /// Fires when the sequence expression editor commits a value and asks the parent to
        /// re-evaluate its error display.
        /// </summary>
        private void SequenceChanged(object sender, EventArgs e)
        {
            mParentPanel.SetErrorProvider();

        }

        /// <summary>
        /// Fills the Import to combo box for the source in the parent's first selected row. The
        /// list starts with &lt;All Sequences&gt;. For the current file it adds &lt;Current
        /// Sequence&gt; and every sequence of the edit context's file; otherwise it evaluates the
        /// stored path expression, resolves the file, and lists that file's sequences. Each
        /// sequence item shows the bare name and stores it quoted: MainSequence is stored as
        /// "MainSequence", a string expression.
        /// </summary>
        private void FilleSequenceExpressionCombobox()
        {
            bool exists = false;
            string seqFilePath;
            int index = -1;

            index = mParentPanel.GetPropertyPanelControl.SelectedRows.FirstSelectedRow;
            bool sourceExists = false;

            // sourceExists is overwritten on every pass, so the test below depends on the last
            // step enumerated. With no selected steps it stays false.
            foreach (Step stepEnum in mParentPanel.SelectedSteps)
                sourceExists = (stepEnum.AsPropertyObject().Exists(
                    PropertyLoaderSources + "[" + index.ToString() + "]", 0));

            // The non-short-circuit & evaluates both sides. A row index of -1, meaning no
            // selection, skips the fill and leaves the previous items in place.
            if ((index >= 0) & sourceExists)
            {
                importToSequenceCellBinder.ExprTextBoxProperties.Style = ExpressionEditStyles.ExpressionEditStylesComboBoxTextBox;
                exists = mParentPanel.SelectedSteps.GetPropertyAccessor(
                    PropertyLoaderSources +
                    "[" + index.ToString() +
                    "]." + NI_PropertyLoaderCommonOptionsControl.SequenceFilePath).
                    TryGetValue(out seqFilePath);
                bool isCurrentFile = false;
                mParentPanel.SelectedSteps.GetPropertyAccessor(
                    PropertyLoaderSources +
                    "[" + index.ToString() +
                    "]." + NI_PropertyLoaderCommonOptionsControl.UseCurrentFile).
                    TryGetValue(out isCurrentFile);
                // When neither a path nor the current-file flag is found, the combo box items are
                // not replaced.
                if (exists | isCurrentFile)
                {
                    ArrayList comboBoxitems = new ArrayList();
                    comboBoxitems.Add(new TSComboBoxItem(NI_PropertyLoaderCommonOptionsControl.AllSequences2, NI_PropertyLoaderCommonOptionsControl.AllSequencesExpr2));
                    if (isCurrentFile || NI_PropertyLoaderAdvanceOptionsControl.IsCurrentSequenceFile(seqFilePath))
                    {
                        SequenceFile currentSeqFile = mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile;
                        int numSequences = currentSeqFile.NumSequences;
                        comboBoxitems.Add(new TSComboBoxItem(NI_PropertyLoaderCommonOptionsControl.CurrentSequence2, NI_PropertyLoaderCommonOptionsControl.CurrentSequenceExpr2));
                        for (int count = 0; count < numSequences; count++)
                        {
                            NationalInstruments.TestStand.Interop.API.Sequence seq = currentSeqFile.GetSequence(count);
                            comboBoxitems.Add(new TSComboBoxItem(seq.Name, "\"" + seq.Name + "\""));
                        }
                    }
                    else
                    {
                        string tempResult;
                        // An expression that fails to evaluate is treated as empty. That skips the
                        // file lookup and leaves only the <All Sequences> entry.
                        try
                        {
                            tempResult = mParentPanel.SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(seqFilePath, 0).GetValString("", 0);
                        }
                        catch (Exception)
                        {
                            tempResult = string.Empty;
                        }
                        seqFilePath = tempResult;

                        // A path containing characters from Path.GetInvalidPathChars is not looked
                        // up.
                        if (!seqFilePath.Equals(string.Empty) && seqFilePath.IndexOfAny(Path.GetInvalidPathChars()) == -1)
                        {
                            string resolvedFile;
                            // The lookup is resolved relative to the edit context's sequence file.
                            // When it finds nothing, the list keeps only <All Sequences>.
                            bool wasOnSearchList;
                            //Resolve seqence file
                            if (Engine.FindFile(seqFilePath, out resolvedFile, out wasOnSearchList, FindFilePromptOptions.FindFilePromptDoNotPrompt | FindFilePromptOptions.FindFilePromptIfNotOnSearchList, FindFileSearchListOptions.FindFileSearchListInSearchDirectories | FindFileSearchListOptions.FindFileSearchListInUserDirectories, false,
                                mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile))
                            {                                
                                // The file is loaded only long enough to read its sequence names
                                // and is released right after the loop.
                                SequenceFile seqFile = Engine.GetSequenceFileEx(resolvedFile, 16, NationalInstruments.TestStand.Interop.API.TypeConflictHandlerTypes.TypeConflictCopyType);
                                int numSequences = seqFile.NumSequences;
                                for (int count = 0; count < numSequences; count++)
                                {
                                    NationalInstruments.TestStand.Interop.API.Sequence seq = seqFile.GetSequence(count);
                                    comboBoxitems.Add(new TSComboBoxItem(seq.Name, "\"" + seq.Name + "\""));
                                }
                                Engine.ReleaseSequenceFileEx(seqFile, 0);
                            }                        
                        }
                    }
                    importToSequenceCellBinder.ExprTextBoxProperties.ComboBoxItems = comboBoxitems;
                }
            }
        }

        /// <summary>
        /// Called by the parent on each refresh. It takes the read-only state from the edit
        /// manager, sets the panel context, refreshes the row list, and then rebuilds the sequence
        /// combo box.
        /// </summary>
        public void RefreshContents(PropertyObject context)
        {
                ReadOnly = mParentPanel.SelectedSteps.EditManager.ReadOnly;

                mPropertyPanelControl.Context = context;
                mPropertyListManager.Refresh();

                // The combo box is rebuilt only when a source list manager exists and has a
                // selection. Without one, the combo box is never filled here.
                if ((mLeftControlPanelManager != null) && (mLeftControlPanelManager.SelectedObjectAccessor != null))
                {
                    FilleSequenceExpressionCombobox();
                }
        }

        public void RefreshAppearance()
        {
            ReadOnly = mParentPanel.SelectedSteps.EditManager.ReadOnly;
        }

        void mPropertyPanelControl_Resize(object sender, EventArgs e)
        {
            ResizeColumns();
        }
        /// <summary>
        /// Column 0 takes the widest translated label plus padding, and column 1 takes the rest of
        /// the panel width, never less than 80 pixels. With a 432-pixel panel and a widest label of
        /// 150, column 0 is 154 and column 1 is 432 - 158 = 274. At 200 pixels the remainder of 42
        /// is raised to 80.
        /// </summary>
        private void ResizeColumns()
        {
            int padding = 4;
            int minEditBoxWidth = 80;
            int panelWidth = mPropertyPanelControl.ClientRectangle.Width;

            System.Drawing.Size textSize;
            int col1Width = 0;
            textSize = TextRenderer.MeasureText(Translator.Translate("IMPORT_ALL_PROPERTIES", "PROPERTY_LOADER_STEP_TYPE"), this.Font);
            if (textSize.Width > col1Width)
            {
                col1Width = textSize.Width;
            }
            textSize = TextRenderer.MeasureText(Translator.Translate("APPLY_VALUES_TO_RELATED_EXECUTION", "PROPERTY_LOADER_STEP_TYPE"), this.Font);
            if (textSize.Width > col1Width)
            {
                col1Width = textSize.Width;
            }


            textSize = TextRenderer.MeasureText(Translator.Translate("IMPORT_TO", "PROPERTY_LOADER_STEP_TYPE"), this.Font);
            if (textSize.Width > col1Width)
            {
                col1Width = textSize.Width;
            }
            textSize = TextRenderer.MeasureText(Translator.Translate("NOT_PRESENT_IN_SOURCE", "PROPERTY_LOADER_STEP_TYPE"), this.Font);
            if (textSize.Width > col1Width)
            {
                col1Width = textSize.Width;
            }
            textSize = TextRenderer.MeasureText(Translator.Translate("NOT_PRESENT_IN_SEQUENCE", "PROPERTY_LOADER_STEP_TYPE"), this.Font);
            if (textSize.Width > col1Width)
            {
                col1Width = textSize.Width;
            }
            textSize = TextRenderer.MeasureText(Translator.Translate("DESCRIPTION", "PROPERTY_LOADER_STEP_TYPE"), this.Font);
            if (textSize.Width > col1Width)
            {
                col1Width = textSize.Width;
            }
            textSize = TextRenderer.MeasureText(Translator.Translate("COMMENTS", "PROPERTY_LOADER_STEP_TYPE"), this.Font);
            if (textSize.Width > col1Width)
            {
                col1Width = textSize.Width;
            }          


            mPropertyPanelControl.Columns[0].Width = col1Width + padding;
            mPropertyPanelControl.Columns[1].Width = (panelWidth - (col1Width + 2 * padding)) > minEditBoxWidth ? (panelWidth - (col1Width + 2 * padding)) : minEditBoxWidth;

        }

        /// <summary>
        /// Supplies the rows each time the list manager asks for properties.
        /// </summary>
        private void mPropertyLoaderPanelManager_GetProperties(object sender, PropertyListPropertyPanelManager.GetPropertiesEventArgs e)
        {
            // The list is cleared first, so each call rebuilds the rows from scratch instead of
            // appending to them.
            e.PropertyList.Clear();
            bool dispVar = true;
            // A source list manager with no selected object hides every row. With no manager at
            // all, the rows are shown.
            if ((mLeftControlPanelManager != null) && (mLeftControlPanelManager.SelectedObjectAccessor == null))
                dispVar = false;

            if (dispVar)
            {
                // Rows appear in this order, each with a translated label and bound to the binder
                // created in Initialize.
                mPropertyListManager.AddRow(mParentPanel.Translator.Translate("IMPORT_ALL_PROPERTIES", "PROPERTY_LOADER_STEP_TYPE"), importAllPropertiesCellBinder, 0);
                mPropertyListManager.AddRow(mParentPanel.Translator.Translate("APPLY_VALUES_TO_RELATED_EXECUTION", "PROPERTY_LOADER_STEP_TYPE"), expandToRelatedExecutionsCellBinder, 0);
                mPropertyListManager.AddRow(mParentPanel.Translator.Translate("IMPORT_TO", "PROPERTY_LOADER_STEP_TYPE"), importToSequenceCellBinder, 0);
                mPropertyListManager.AddRow(mParentPanel.Translator.Translate("NOT_PRESENT_IN_SOURCE", "PROPERTY_LOADER_STEP_TYPE"), propertyNotPresentInSourceCellBinder, 0);
                mPropertyListManager.AddRow(mParentPanel.Translator.Translate("NOT_PRESENT_IN_SEQUENCE", "PROPERTY_LOADER_STEP_TYPE"), propertyNotPresentInSequenceCellBinder, 0);
                mPropertyListManager.AddRow(mParentPanel.Translator.Translate("COMMENTS", "PROPERTY_LOADER_STEP_TYPE"), commentsCellBinder, 0);
                mPropertyListManager.AddRow(mParentPanel.Translator.Translate("IMPORT_PREVIEW", "PROPERTY_LOADER_STEP_TYPE"), mPreviewCellBinder, 0);
            }

        }

        public PropertyListPropertyPanelManager PropertyListManager
        {
            get
            {
                return mPropertyListManager;
            }
        }

        #endregion


        #region ISupportsGotoChild Members

        /// <summary>
        /// Both goto members and FindLocation below return null, so these interfaces report no
        /// location for this panel.
        /// </summary>
        public object GetChildLocation(Stack childControls)
        {
            return null;
        }

        public Component GotoChildControl(object childLocation, ref int selectionStart, ref int selectionLength)
        {
            return null;
        }

        #endregion

        #region ISupportsFindLocation Members

        public global::NationalInstruments.TestStand.SeqEdit.Support.LocationSpec FindLocation(string lookupString, PropertyObjectElements element)
        {
            return null;
        }

        #endregion


        #region Import preview
        /// <summary>
        /// Builds preview info only when exactly one step is selected. With zero or several steps,
        /// it returns null.
        /// </summary>
        public ImportPreviewSourceInfo GetImportPreviewSourceInfo(int sourceIndex)
        {
            PropertyObject sourcePropertyObject = null;
            if (mParentPanel.SelectedSteps.Count == 1)
            {
                foreach (Step stepEnum in mParentPanel.SelectedSteps)
                    sourcePropertyObject = stepEnum.AsPropertyObject().GetPropertyObject(PropertyLoaderSources + "[" + sourceIndex.ToString() + "]", 0);
            }
            if (sourcePropertyObject == null)
                return null;
            return new ImportPreviewSourceInfo(sourcePropertyObject, mParentPanel.SelectedSteps.EditManager.EditContext);
        }



        /// <summary>
        /// Reads PluginId from the source at the parent's first selected row through the selected
        /// steps' accessor. The method returns whatever TryGetValue leaves in the out value,
        /// because the success result is not checked.
        /// </summary>
        public string GetPluginId()
        {
            string pluginId;
            mParentPanel.SelectedSteps.GetPropertyAccessor(PropertyLoaderSources +
                       "[" + mParentPanel.GetPropertyPanelControl.SelectedRows.FirstSelectedRow.ToString() + "]" + ".PluginId").
                       TryGetValue(out pluginId);
            return pluginId;
        }

        #endregion
    }
}
