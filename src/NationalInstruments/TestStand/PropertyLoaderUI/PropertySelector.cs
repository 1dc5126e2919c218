/*
 * Hosts a property picker for the property loader: a toolbar of filter, view, search,
 * load-prototype, clear and pop-out buttons sits above a PropertyLoaderVariablesView, and that
 * view is rebuilt over an ICache whenever the shown file, the view mode or the cache changes.
 * Initialize must run first, because it stores the engine used for every resource string and fills
 * the menus. InitPropertySelector then builds a CacheClass per source, keeps it in mSourceCache
 * under the source id and wires the cache's PropertyChecked event back to this control. Most user
 * actions follow one path: change state on mVariablesViewControl.mCache, refresh or rebuild the
 * view, update the summary text box, and raise WritePropertiesToSource with a
 * SelectedPropertiesList snapshot. Problems reported by the cache appear as an error icon beside
 * the pop-out button, and the toolbar shifts 25 pixels left while the icon is shown.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using System.Drawing;
using System.ComponentModel;
using NationalInstruments.TestStand.TSUtils;
using System.Linq;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Two kinds of cache state live here: the live cache is whatever mVariablesViewControl.mCache
    /// points to, and mSourceCache holds one cache per source id. Code that swaps the view goes
    /// through BuildVariablesViewControl, so any reference to the old view object goes stale after
    /// such a call.
    /// </summary>
    public class PropertySelector : UserControl, IUndoControl
    {
        // Events that the Property Selector raises when certain actions are performed on it.
        // The event mWritePropertiesToSource is used to write selected properties to the source.
        private PropertySelectorLostFocus mWritePropertiesToSource = null;
        /// <summary>
        /// Event when the user wants to write the changed properties in the property selector to the source
        /// </summary>
        public event PropertySelectorLostFocus WritePropertiesToSource
        {
            add
            {
                // Removing before adding means a handler subscribed several times stays in the
                // list once, so each raise calls it a single time; the remove accessor undoes that
                // one entry.
                mWritePropertiesToSource -= value;
                mWritePropertiesToSource += value;
            }
            remove
            {
                mWritePropertiesToSource -= value;
            }
        }

        // The event mLoadPrototype is used to load prototype of selected property loader plugin into the current selector.
        private LoadPrototype mLoadPrototype = null;
        /// <summary>
        /// Event when the user wants to load the prototype of the current
        /// property loader plugin into the if an appropriate button is pushed
        /// </summary>
        public event LoadPrototype LoadPrototype
        {
            add
            {
                // Same remove-then-add pattern, so repeated subscription of one handler does not
                // make a load-prototype click run it more than once.
                mLoadPrototype -= value;
                mLoadPrototype += value;
            }
            remove
            {
                mLoadPrototype -= value;
            }
        }

        // The event mUpdateGroups is used to update the property selector's groups.
        private UpdateGroups mUpdateGroups = null;
        /// <summary>
        /// Event to update the groups after the user loads the
        /// prototype of selected property loader plugin
        /// </summary>
        public event UpdateGroups UpdateGroups
        {
            add
            {
                // Remove-then-add again keeps a handler from being called twice when the clear
                // button raises this event.
                mUpdateGroups -= value;
                mUpdateGroups += value;
            }
            remove
            {
                mUpdateGroups -= value;
            }
        }

        // The event mUpdateSequence is used to update the property selector's sequence.
        private UpdateSequence mUpdateSequence = null;
        /// <summary>
        /// Event to update the sequence in the Select Properties for Export dialog after the user
        /// goes undocks the property selector, makes changes to it and redocks it
        /// </summary>
        public event UpdateSequence UpdateSequence
        {
            add
            {
                // Here duplicates are found by searching the invocation list instead of by
                // removing first; delegate equality (same target and method) decides what counts
                // as already subscribed.
                if (mUpdateSequence == null || !(mUpdateSequence.GetInvocationList().Contains(value)))
                {
                    mUpdateSequence += value;
                }
            }
            remove
            {
                mUpdateSequence -= value;
            }
        }

        /// <summary>
        /// Before the designer components are disposed, each cached entry has its SequenceFile set
        /// to null, so no cache still holds a file after the control goes away; mSourceCache is
        /// created in the constructor, so the loop is safe even if no source was ever shown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Get rid of all sequence files properly in memory when the dialog closes
                foreach (KeyValuePair<string, ICache> cacheObject in mSourceCache)
                {
                    // Remove the sequence file from the locked resources
                    cacheObject.Value.SequenceFile = null;
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        // Necessary references used by the property selector.
        public Engine mEngine;
        /// <summary>
        /// The file the current view was built against, or null; the CurrentSequenceFile setter and
        /// InitPropertySelector keep it in step with the cache's SequenceFile.
        /// </summary>
        private PropertyObjectFile mFile;

        private ContextMenuStrip mFilterContextMenu;
        private ContextMenuStrip mViewContextMenu;
        /// <summary>
        /// Tag strings attached to filter menu items and matched in mFilterContextMenu_ItemClicked;
        /// the hidden-properties tag is matched there but InitFilterMenu adds no item for it.
        /// </summary>
        private const string FilterAllProperties = "SHOW_ALL_PROPERTIES";
        private const string FilterSelectedProperties = "SHOW_SELECTED_PROPERTIES";
        private const string FilterLimitProperties = "SHOW_LIMIT_PROPERTIES";
        private const string FilterHiddenProperties = "SHOW_HIDDEN_PROPERTIES";

        /// <summary>
        /// View tags serve two roles: they are stored as menu item tags, and they are passed as
        /// resource keys for the menu and summary text.
        /// </summary>
        private const string ViewDisplayNames = "VIEW_DISPLAY_NAMES";
        private const string ViewActualNames = "VIEW_ACTUAL_NAMES";
        private const string ViewAliasNames = "VIEW_ALIAS_NAMES";
        private const string ViewMergedStepNames = "VIEW_MERGED_STEP_NAMES";

        /// <summary>
        /// The search button's Tag switches between these two values: with SearchTag a click
        /// applies the typed text, with RemoveSearchTag a click clears the search.
        /// </summary>
        private const string SearchTag = "SET_SEARCH";
        private const string RemoveSearchTag = "REMOVE_SEARCH";

        /// <summary>
        /// Import or Export; it decides whether the alias view menu item exists, which tool slots
        /// in shared data are written, and whether the view is built in export mode.
        /// </summary>
        private PropertySelectorOperation mOperation;

        /// <summary>
        /// Passed to every PropertyLoaderVariablesView this control creates.
        /// </summary>
        private bool mIsUndocked;

        public SequenceContext mContext;

        private PropertyLoaderVariablesView mVariablesViewControl;

        /// <summary>
        /// True when the shown file is the same object as the context's sequence file; recomputed
        /// in InitPropertySelector and the CurrentSequenceFile setter.
        /// </summary>
        bool mIsCurrentSequenceFile;

        /// <summary>
        /// Kept so it can be handed to the undocked dialog; the error provider gets it in
        /// Initialize.
        /// </summary>
        ITranslator mTranslator;

        // This stores all the different prototypes saved in the memory.
        public Dictionary<string, ICache> mSourceCache;

        // Constants for all property loader required strings.
        public const string AttributesObjName = "Attributes";
        public const string PropertyLoaderContextString = "NationalInstruments.TestStand.PropertyLoader.CPropertyLoaderContext";
        public const string SequenceContextString = "SequenceContext";
        public const string SourcePathString = "SourceLocation";
        public const string AliasPathString = "AliasLocation";
        public const string OperationString = "Operation";
        public const string EntryPointsForStepSettingsPane = @"NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane";
        public const string GetImportPropertyItems = "GetImportPropertyItems";
        public const string GetPlugins = "GetPlugins";
        public const string GetPluginsInformation = "GetPluginsInformation";
        public const string GetPropertyLoaderPluginForId = "GetPropertyLoaderPluginForPluginId";
        public const string GetAliasNames = "GetAliasNames";
        public const string GetPropertyLoaderOverrideOption = "GetPropertyLoaderOverrideOption";

        public const string PropertyLoaderPlugins = "NationalInstruments.TestStand.PropertyLoader.PluginModules";
        public const string IPropertyLoaderPlugin = "NationalInstruments.TestStand.PropertyLoader.IPropertyLoaderPlugin";
        public const string BrowsePropertyLoaderSource = "BrowsePropertyLoaderSource";
        public const string ViewPropertyLoaderSource = "ViewPropertyLoaderSource";

        public const string PluginSpecificOptions = "GetPluginSpecificOptions";
        public const string ConfigurePluginSpecificOptions = "ConfigurePluginSpecificOptions";
        public const string DisplayPluginSpecificOptionsHelp = "DisplayPluginSpecificOptionsHelp";
        public const string PluginSpecificOptionsSummary = "GetPluginSpecificOptionsSummary";

        public const string CreatePropertyLoaderContext = "CreatePropertyLoaderContext";
        public const string CreateImportOptions = "GetImportOptions";
        public const string CreateSequenceFileLoader = "GetSequenceFileLoader";

        /// <summary>
        /// Each sequence tag has two spellings, with and without spaces, and a quoted expression
        /// form of each; the CurrentSequence getter returns the quoted spaced forms.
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
        public const string AllSequence1 = "<AllSequences>";
        public const string AllSequence2 = "<All Sequences>";

        public const string CurrentSequenceStr = "<Current Sequence>";
        public const string AllPropertyLoaderGroup = "<AllPropertyLoaderGroup>";
        public const string AllGroups = "Default Group";
        public const string Expressions = "Expressions";

        // Resources that may be used with the sequence editor UI Messaging.
        private string mSourceId;
        /// <summary>
        /// Upper bound on the error lines placed in the icon's tooltip; longer messages are cut off
        /// by SetErrorProviderValue.
        /// </summary>
        public const int MaxNumOfErrorsInErrorProvider = 10;

        private TSErrorProvider mErrorProvider;

        private System.Windows.Forms.TableLayoutPanel mTableLayoutPanel;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mFilterButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mViewButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mPopOutButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mSearchButton;
        private NationalInstruments.TestStand.SeqEdit.Support.TSTextBox mSearchTextBox;
        private NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer mSearchTextBoxContainer;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mRemovePrototypeButton;
        private System.Windows.Forms.ToolTip mToolTip;
        private NationalInstruments.TestStand.SeqEdit.Support.TSButton mLoadSource;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox mFilterViewTextBox;

        /// <summary>
        /// Records whether the toolbar has been shifted left to make room for the error icon, so
        /// that MakeSpaceForErrorProvider and ResetPropertySelectorLayout each run once per error
        /// episode and the layout returns to its start position.
        /// </summary>
        private bool mErrorProviderPresent;
        /// <summary>
        /// Full error text plus the suggestion message, without truncation; a right click on the
        /// error icon copies this to the clipboard.
        /// </summary>
        private string mErrorProviderValue;

        /// <summary>
        /// Button images are loaded only outside the designer; the cache dictionary is created here
        /// so Dispose and InitPropertySelector can use it before anything else has run.
        /// </summary>
        public PropertySelector()
        {
            InitializeComponent();

            if (!ControlExtensions.InDesignMode(this))
            {
                mLoadSource.Image = TSImages.ImageList.Images["PropertyLoader\\LoadSourcePrototype.ico"];
                mSearchButton.Image = TSImages.ImageList.Images["PropertyLoader\\Search.ico"];
                mPopOutButton.Image = TSImages.ImageList.Images["PropertyLoader\\Pop-Out.ico"];
                mViewButton.Image = TSImages.ImageList.Images["PropertyLoader\\View.ico"];
                mFilterButton.Image = TSImages.ImageList.Images["PropertyLoader\\Filter.ico"];
                mRemovePrototypeButton.Image = TSImages.ImageList.Images["PropertyLoader\\ClearAllSelectedProterties.ico"];
            }
            mSourceCache = new Dictionary<string, ICache>();
            mErrorProviderPresent = false;
        }

        /// <summary>
        /// Asks the live cache to raise PropertyChecked, which reaches the PropertyChecked handler
        /// below once InitPropertySelector has subscribed it; a view must already exist.
        /// </summary>
        public void RaisePropertyCheckedEvent()
        {
            mVariablesViewControl.mCache.RaisePropertyCheckedEvent(true);
        }

        /// <summary>
        /// Call to raise the write properties to source event.
        /// </summary>
        public void RaiseWritePropertiesEvent()
        {
            // Nothing is raised until a handler is subscribed and a view exists; the list carries
            // the cache's group details and group expressions, the source id, the operation, the
            // undo flag and this control.
            if (mWritePropertiesToSource != null && mVariablesViewControl != null)
            {
                mWritePropertiesToSource(this, new SelectedPropertiesList(mVariablesViewControl.mCache.GroupDetailsCollection.GroupDetails, mSourceId, mOperation, mVariablesViewControl.mCache.GetAllGroupExpressions(), ShouldCreateUndoItems, this));
            }
        }

        /// <summary>
        /// Initializes the right click context menu.
        /// </summary>
        private void InitFilterMenu()
        {
            // Item positions matter: mFilterContextMenu_Opening indexes Items with
            // (int)SelectedFilter, so the order here has to line up with the FilterOptions values.
            // Each call appends items, so this should run only once per control.
            mFilterContextMenu.Items.Add(MiscUtil.RString(mEngine,
                "PROPERTY_SELECTOR_UI", "FILTER_ALL_PROPERTIES"));
            mFilterContextMenu.Items[0].Tag = FilterAllProperties;
            mFilterContextMenu.Items[0].Select();

            mFilterContextMenu.Items.Add(MiscUtil.RString(mEngine,
                "PROPERTY_SELECTOR_UI", "FILTER_SELECTED_PROPERTIES"));
            mFilterContextMenu.Items[1].Tag = FilterSelectedProperties;

            mFilterContextMenu.Items.Add(MiscUtil.RString(mEngine,
                "PROPERTY_SELECTOR_UI", "FILTER_LIMIT_PROPERTIES"));
            mFilterContextMenu.Items[2].Tag = FilterLimitProperties;
        }

        /// <summary>
        /// Initializes the view context menu.
        /// </summary>
        private void InitViewMenu()
        {
            // As with the filter menu, the Opening handler indexes these items with
            // (int)SelectedView, so positions must match ViewOptions. The merged-step item takes
            // its text from VIEW_SINGLE_STEP, and the alias item is added only for Import, giving
            // Export three items and Import four.
            mViewContextMenu.Items.Add(MiscUtil.RString(mEngine,
                "PROPERTY_SELECTOR_UI", ViewDisplayNames));
            mViewContextMenu.Items[0].Tag = ViewDisplayNames;
            mViewContextMenu.Items[0].Select();

            mViewContextMenu.Items.Add(MiscUtil.RString(mEngine,
                "PROPERTY_SELECTOR_UI", ViewActualNames));
            mViewContextMenu.Items[1].Tag = ViewActualNames;

            mViewContextMenu.Items.Add(MiscUtil.RString(mEngine,
                "PROPERTY_SELECTOR_UI", "VIEW_SINGLE_STEP"));
            mViewContextMenu.Items[2].Tag = ViewMergedStepNames;

            if (mOperation == PropertySelectorOperation.Import)
            {
                mViewContextMenu.Items.Add(MiscUtil.RString(mEngine,
                    "PROPERTY_SELECTOR_UI", ViewAliasNames));
                mViewContextMenu.Items[3].Tag = ViewAliasNames;
            }
        }

        /// <summary>
        /// Sets the filter view text box.
        /// </summary>
        public void SetFilterViewTextBox()
        {
            // Builds the read-only summary line as filter label, filter name, three spaces, view
            // label, view name, and an optional warning; with no view yet, the text box is set
            // empty.
            string text = string.Empty;
            if (mVariablesViewControl != null)
            {
                text += MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                    "SELECTED_FILTER");
                switch (mVariablesViewControl.mCache.SelectedFilter)
                {
                    case FilterOptions.ShowAllProperties:
                        text += MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                               "FILTER_ALL_PROPERTIES");
                        break;
                    case FilterOptions.ShowHiddenProperties:
                        text += MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                               "FILTER_HIDDEN_PROPERTIES");
                        break;
                    case FilterOptions.ShowLimitProperties:
                        text += MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                               "FILTER_LIMIT_PROPERTIES");
                        break;
                    case FilterOptions.ShowSelectedProperties:
                        text += MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                               "FILTER_SELECTED_PROPERTIES");
                        break;
                }
                text += ("   " + MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                       "SELECTED_VIEW"));

                switch (mVariablesViewControl.mCache.SelectedView)
                {
                    case ViewOptions.ActualNames:
                        text += MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                                ViewActualNames);
                        break;
                    case ViewOptions.AliasNames:
                        text += MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                                ViewAliasNames);
                        break;
                    case ViewOptions.DisplayNames:
                        text += MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                                ViewDisplayNames);
                        break;
                    case ViewOptions.StepUnion:
                        text += MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                                "VIEW_SINGLE_STEP");
                        break;
                }

                // The warning is appended when checked properties can be off screen: under the
                // limit filter, with a non-empty search string, or in alias view. Example: filter
                // ShowAllProperties, no search and DisplayNames view gives no warning; adding the
                // search "volt" appends it.
                if (mVariablesViewControl.mCache.SelectedFilter == FilterOptions.ShowLimitProperties || !string.IsNullOrEmpty(mVariablesViewControl.mCache.SearchString) || mVariablesViewControl.mCache.SelectedView == ViewOptions.AliasNames)
                {
                    text += ("   " + MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                                "HIDING_SOME_SELECTED_PROPERTIES"));
                }
            }
            mFilterViewTextBox.Text = text;
        }

        /// <summary>
        /// Necessary function to be called to initialize some values and
        /// startup the Property Selector.
        /// </summary>
        /// <param name="engine">Current Engine.</param>
        /// <param name="isUndocked">Is it in the undocked dialog box.</param>
        /// <param name="operation">Import or export dialog?</param>
        /// <param name="translator">Translator used for UI messaging resources.</param>
        public void Initialize(Engine engine, bool isUndocked, PropertySelectorOperation operation, ITranslator translator)
        {
            // This has to be called before anything that reads resource strings or builds a view,
            // because mEngine and mOperation set here are used throughout.
            mEngine = engine;
            mIsUndocked = isUndocked;
            mTranslator = translator;
            mIsCurrentSequenceFile = true;
            mOperation = operation;

            // The error icon is anchored to the pop-out button, so the layout shifts below always
            // move that button together with the icon.
            mErrorProvider.Initialize(translator);
            mErrorProvider.SetIconAlignment(mPopOutButton, ErrorIconAlignment.MiddleRight);
            mErrorProvider.SetIconPadding(mPopOutButton, 2);

            InitFilterMenu();
            InitViewMenu();
            // On a first call no view exists yet, so this clears the summary text.
            SetFilterViewTextBox();

            //Setting tooltips
            mToolTip.SetToolTip(mFilterButton, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                                "FILTER_TOOL_TIP"));
            mToolTip.SetToolTip(mViewButton, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                                "VIEW_TOOL_TIP"));
            mToolTip.SetToolTip(mSearchButton, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                                "SEARCH_TOOL_TIP"));
            mToolTip.SetToolTip(mLoadSource, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                                "LOAD_PROTOTYPE_TOOL_TIP"));
            mToolTip.SetToolTip(mRemovePrototypeButton, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                                "UNLOAD_PROTOTYPE_TOOL_TIP"));
            mToolTip.SetToolTip(mPopOutButton, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                                "POP_OUT_TOOL_TIP"));
        }

        /// <summary>
        /// Handler for the cache's PropertyChecked event: it refreshes without forcing but in check
        /// mode, repaints the view when the event asks for it, and then pushes the selection out
        /// through WritePropertiesToSource.
        /// </summary>
        internal void PropertyChecked(object source, PropertyCheckedEventArgs e)
        {
            RefreshPropertySelector(false, true);
            if (e.RefreshVariableView)
            {
                mVariablesViewControl.Refresh();
            }
            RaiseWritePropertiesEvent();
        }

        /// <summary>
        /// Initializes the property selector with the required parameters
        /// Creates a new property selector cache
        /// Refreshes the view in accordance to the state of the property selector.
        /// </summary>
        /// <param name="operation">Import or export dialog?</param>
        /// <param name="isExpressionAllowed">Expressions are allowed for the current property selector.</param>
        /// <param name="file">Current sequence file.</param>
        /// <param name="context">Current sequence context.</param>
        /// <param name="sequence">Current Sequence.</param>
        /// <param name="sourceId">Source id for the current source property selector.</param>
        /// <param name="pluginId">Plugin id for the plugin current used for this source.</param>
        /// <param name="sourcePath">Source path that has been selected for this source.</param>
        /// <param name="aliasPath">Alias path that has been selected for this source.</param>
        /// <param name="useAlias">Whether or not alias has been selected for this source.</param>
        /// <param name="stepUniqueId">Current step's unique id.</param>
        /// <param name="groupDetails">List of groups for this source.</param>
        public void InitPropertySelector(PropertySelectorOperation operation, bool isExpressionAllowed, SequenceFile file, SequenceContext context, string sequence, string sourceId, string pluginId, string sourcePath, string aliasPath, bool useAlias, string stepUniqueId, List<PropertyLoaderGroupDetails> groupDetails)
        {
            //Show a wait cursor while data processing is underway
            using (new AutoWaitCursor())
            {
                // Unsubscribing from the outgoing cache stops it calling back into this control
                // once a new cache replaces it.
                if (mVariablesViewControl != null)
                {
                    mVariablesViewControl.mCache.PropertyChecked -= PropertyChecked;
                }

                // This needs to be done incase there are already existing groups because we are going to filter
                // them anyway based on the looukup strings that exist for each group
                if (groupDetails != null)
                {
                    // The loop changes the caller's list in place, dropping groups that have no
                    // lookup strings unless the group is the all-group or the expressions group
                    // (compared without regard to case). After RemoveAt, i and the count are both
                    // decremented so the item that moved into slot i is checked next. Example: [A
                    // with no lookups, B with lookups] removes A at i 0, i becomes -1 then 0, the
                    // count becomes 1, and B is checked at index 0 and kept.
                    int groupDetailsCount = groupDetails.Count;
                    for (int i = 0; i < groupDetailsCount; i++)
                    {
                        PropertyLoaderGroupDetails selectedDetail = groupDetails[i];
                        if (!(MiscUtil.StringEqualsIgnoreCase(selectedDetail.GroupId, AllPropertyLoaderGroup)) && !(MiscUtil.StringEqualsIgnoreCase(selectedDetail.GroupId, Expressions)) && selectedDetail.AllLookUpStrings.Count == 0)
                        {
                            groupDetails.RemoveAt(i);
                            i--;
                            groupDetailsCount--;
                        }
                    }
                }

                // mFile is null when no sequence file is given; later code and the view treat a
                // null file as having no properties to show.
                mFile = (file != null) ? file.AsPropertyObjectFile() : null;
                if (mFile == null)
                {
                    mFile = null;
                }

                // Moving to a different source id (compared without regard to case) clears the
                // memory of reported duplicate step ids, so the corrupt-file message can show
                // again for the new source; on the first call mSourceId is null and this is
                // skipped.
                if (mSourceId != null && (!(MiscUtil.StringEqualsIgnoreCase(mSourceId, sourceId))))
                {
                    mPreviousDuplicateStepIds = "";
                }

                mSourceId = sourceId;
                mContext = context;
                mOperation = operation;

                string info;
                // The CacheClass constructor reports problems through info; trailing newlines and
                // surrounding spaces are stripped so a message made only of line breaks shows no
                // icon.
                CacheClass newCache = new CacheClass(operation, isExpressionAllowed, mEngine, file, context, sequence, sourcePath, aliasPath, pluginId, stepUniqueId, groupDetails, out info);
                info = info.TrimEnd(Environment.NewLine.ToCharArray());
                info = info.Trim();

                if (!info.Equals(string.Empty))
                {
                    SetErrorProviderValue(info);
                }
                else
                {
                    RemoveErrorProviderValue();
                }

                ICache preCreatedCache;

                // Reuse rule for a source seen before: if the old cache holds a file and the new
                // one has none, the new cache takes the old file; otherwise an old cache's file is
                // set to null. TryGetValue leaves preCreatedCache null when the id is absent, so
                // the else branch runs only for a known source. Example: old holds F, new holds
                // nothing, new gets F; old holds F, new holds G, F is dropped from the old cache.
                if (mSourceCache.TryGetValue(sourceId, out preCreatedCache) && preCreatedCache.SequenceFile != null && newCache.SequenceFile == null)
                {
                    newCache.SequenceFile = preCreatedCache.SequenceFile;
                }
                else if (preCreatedCache != null)
                {
                    preCreatedCache.SequenceFile = null;
                }

                // The indexer replaces any earlier entry, so there is one cache per source id.
                mSourceCache[sourceId] = newCache;

                mIsCurrentSequenceFile = true;
                // Check state is rebuilt before the view is built, so the new view starts from
                // current selections.
                newCache.RefreshCheckState();

                BuildVariablesViewControl(mFile, newCache, false);

                newCache.PluginId = pluginId;
                newCache.Sequence = sequence;
                newCache.SourceLocation = sourcePath;
                newCache.AliasLocation = aliasPath;
                newCache.UseAlias = useAlias;
                newCache.StepUniqueId = stepUniqueId;

                if (!mIsCurrentSequenceFile)
                {
                    // Need to release this sequence file back to memory
                    if (mVariablesViewControl == null || mVariablesViewControl.mCache == null || mVariablesViewControl.mCache.SequenceFile == mFile as SequenceFile)
                    {
                        mEngine.ReleaseSequenceFileEx(mFile as SequenceFile, 0);
                    }
                }

                // The file is compared by reference with the context's file, so mContext must be
                // set; mIsCurrentSequenceFile ends up reflecting the file now shown.
                if (mFile == mContext.SequenceFile)
                {
                    mIsCurrentSequenceFile = true;
                }
                else
                {
                    mIsCurrentSequenceFile = false;
                }
                SetFilterViewTextBox();

                //Configure LoadSource state
                if (PluginOverrideOption != null && !PluginOverrideOption.SupportsImportAllData)
                {
                    mLoadSource.Enabled = false;
                }
                else
                {
                    mLoadSource.Enabled = true;
                }

                // Subscribed on the cache now held by the view, pairing with the unsubscribe at
                // the top of this method.
                mVariablesViewControl.mCache.PropertyChecked += PropertyChecked;
                // Runs the duplicate-step check for the newly built cache, after
                // mPreviousDuplicateStepIds may have been cleared above.
                DisplayErrorDialogIfFileIsCorrupt();
            }
        }

        /// <summary>
        /// Builds property selector everytime the cached value changes.
        /// </summary>
        /// <param name="file">Sequence file whose properties are shown; may be null.</param>
        public void BuildVariablesViewControl(PropertyObjectFile file, ICache mCache, Boolean includeGroupColumn)
        {
            // A cache without a sequence file gets an empty number property object as the root, so
            // the view always has some root object. The old view is disposed and the panel cleared
            // before the new view is added in cell (0, 0) across both columns; the new view gets
            // the panel's tab index.
            PropertyObject propertyObject = null;

            if (mCache.SequenceFile != null)
            {
                propertyObject = mCache.RootPropertyObject;
            }
            else
            {
                propertyObject = mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Number, false, string.Empty, PropertyOptions.PropOption_NoOptions);
            }

            if (mVariablesViewControl != null)
            {
                mVariablesViewControl.Dispose();
            }

            mVariablesViewControl = new PropertyLoaderVariablesView(mEngine, this, propertyObject, file, mCache, mIsUndocked, mOperation == PropertySelectorOperation.Export);
            mVariablesViewControl.Dock = DockStyle.Fill;
            mTableLayoutPanel.Controls.Clear();

            mTableLayoutPanel.SetColumnSpan(mVariablesViewControl, 2);
            mTableLayoutPanel.Controls.Add(mVariablesViewControl, 0, 0);

            mVariablesViewControl.TabIndex = mTableLayoutPanel.TabIndex;

            SetFilterViewTextBox();
        }

        /// <summary>
        /// Repaints the current view without rebuilding it from the cache.
        /// </summary>
        public void RefreshVariablesView()
        {
            mVariablesViewControl.Refresh();
        }

        /// <summary>
        /// Hide the pop out button and change the layout accordingly.
        /// </summary>
        public void HidePopOutButton()
        {
            // Shifts the search box and the three buttons to its left 25 pixels right into the
            // space freed by the hidden pop-out button, the same distance the error-icon layout
            // uses.
            mPopOutButton.Visible = false;
            mSearchTextBox.Width += 25;
            mSearchButton.Location = new Point(mSearchButton.Location.X + 25, mSearchButton.Location.Y);
            mLoadSource.Location = new Point(mLoadSource.Location.X + 25, mLoadSource.Location.Y);
            mRemovePrototypeButton.Location = new Point(mRemovePrototypeButton.Location.X + 25, mRemovePrototypeButton.Location.Y);
        }

        /// <summary>
        /// Layout: a button row at y 1, the read-only summary box at y 26 and the table panel from
        /// y 47 down. The filter and view buttons are anchored left at x 0 and 24, and the search,
        /// load, clear and pop-out buttons are anchored right at x 338, 363, 388 and 413. The
        /// search text box is hosted through mSearchTextBoxContainer, which is what gets added to
        /// Controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySelector));
            this.mFilterContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mViewContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mFilterButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mViewButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mPopOutButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mSearchButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mLoadSource = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mRemovePrototypeButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.mFilterViewTextBox = new System.Windows.Forms.TextBox();
            this.mSearchTextBox = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBox();
            this.mSearchTextBoxContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSTextBoxContainer();
            this.mErrorProvider = new NationalInstruments.TestStand.SeqEdit.Support.TSErrorProvider(this.components);
            this.SuspendLayout();
            // 
            // mFilterContextMenu
            // 
            this.mFilterContextMenu.Name = "mFilterContextMenu";
            this.mFilterContextMenu.Size = new System.Drawing.Size(61, 4);
            this.mFilterContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.mFilterContextMenu_Opening);
            this.mFilterContextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.mFilterContextMenu_ItemClicked);
            // 
            // mViewContextMenu
            // 
            this.mViewContextMenu.Name = "mViewContextMenu";
            this.mViewContextMenu.Size = new System.Drawing.Size(61, 4);
            this.mViewContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.mViewContextMenu_Opening);
            this.mViewContextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.mViewContextMenu_ItemClicked);
            // 
            // mTableLayoutPanel
            // 
            this.mTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mTableLayoutPanel.ColumnCount = 2;
            this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 66.66666F));
            this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.mTableLayoutPanel.Location = new System.Drawing.Point(0, 47);
            this.mTableLayoutPanel.Name = "mTableLayoutPanel";
            this.mTableLayoutPanel.RowCount = 1;
            this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.mTableLayoutPanel.Size = new System.Drawing.Size(437, 363);
            this.mTableLayoutPanel.TabIndex = 8;
            // 
            // mFilterButton
            // 
            this.mFilterButton.ContextMenuStrip = this.mFilterContextMenu;
            this.mFilterButton.Location = new System.Drawing.Point(0, 1);
            this.mFilterButton.Name = "mFilterButton";
            this.mFilterButton.Size = new System.Drawing.Size(24, 24);
            this.mFilterButton.TabIndex = 0;
            this.mFilterButton.UseVisualStyleBackColor = true;
            this.mFilterButton.Click += new System.EventHandler(this.mFilterButton_Click);
            // 
            // mViewButton
            // 
            this.mViewButton.Location = new System.Drawing.Point(24, 1);
            this.mViewButton.Name = "mViewButton";
            this.mViewButton.Size = new System.Drawing.Size(24, 24);
            this.mViewButton.TabIndex = 1;
            this.mViewButton.UseVisualStyleBackColor = true;
            this.mViewButton.Click += new System.EventHandler(this.mViewButton_Click);
            // 
            // mPopOutButton
            // 
            this.mPopOutButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mPopOutButton.Location = new System.Drawing.Point(413, 1);
            this.mPopOutButton.Name = "mPopOutButton";
            this.mPopOutButton.Size = new System.Drawing.Size(24, 24);
            this.mPopOutButton.TabIndex = 6;
            this.mPopOutButton.UseVisualStyleBackColor = true;
            this.mPopOutButton.Click += new System.EventHandler(this.mPopOutButton_Click);
            // 
            // mSearchButton
            // 
            this.mSearchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mSearchButton.Location = new System.Drawing.Point(338, 1);
            this.mSearchButton.Name = "mSearchButton";
            this.mSearchButton.Size = new System.Drawing.Size(24, 24);
            this.mSearchButton.TabIndex = 3;
            this.mSearchButton.UseVisualStyleBackColor = true;
            this.mSearchButton.Click += new System.EventHandler(this.mSearchButton_Click);
            // 
            // mLoadSource
            // 
            this.mLoadSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mLoadSource.Location = new System.Drawing.Point(363, 1);
            this.mLoadSource.Name = "mLoadSource";
            this.mLoadSource.Size = new System.Drawing.Size(24, 24);
            this.mLoadSource.TabIndex = 4;
            this.mLoadSource.UseVisualStyleBackColor = true;
            this.mLoadSource.Click += new System.EventHandler(this.mLoadSource_Click);
            // 
            // mRemovePrototypeButton
            // 
            this.mRemovePrototypeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mRemovePrototypeButton.Location = new System.Drawing.Point(388, 1);
            this.mRemovePrototypeButton.Name = "mRemovePrototypeButton";
            this.mRemovePrototypeButton.Size = new System.Drawing.Size(24, 24);
            this.mRemovePrototypeButton.TabIndex = 5;
            this.mRemovePrototypeButton.UseVisualStyleBackColor = true;
            this.mRemovePrototypeButton.Click += new System.EventHandler(this.mRemovePrototypeButton_Click);
            // 
            // mFilterViewTextBox
            //             
            this.mFilterViewTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mFilterViewTextBox.Location = new System.Drawing.Point(0, 26);
            this.mFilterViewTextBox.Name = "mFilterViewTextBox";
            this.mFilterViewTextBox.ReadOnly = true;
            this.mFilterViewTextBox.Size = new System.Drawing.Size(438, 20);
            this.mFilterViewTextBox.TabIndex = 7;
            // 
            // mSearchTextBox
            // 
            this.mSearchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSearchTextBox.DisplayString = "";
            this.mSearchTextBox.Location = new System.Drawing.Point(52, 3);
            this.mSearchTextBox.MaxLength = 0;
            this.mSearchTextBox.Name = "mSearchTextBox";
            this.mSearchTextBox.Size = new System.Drawing.Size(279, 20);
            this.mSearchTextBox.TabIndex = 2;
            this.mSearchTextBox.CommittedValue += new System.EventHandler(this.mSearchTextBox_CommittedValue);
            this.mSearchTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mSearchTextBox_KeyDown);
            this.mSearchTextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.mSearchTextBox_PreviewKeyDown);
            // 
            // mSearchTextBoxContainer
            // 
            this.mSearchTextBoxContainer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mSearchTextBoxContainer.Location = new System.Drawing.Point(52, 3);
            this.mSearchTextBoxContainer.Name = "mSearchTextBoxContainer";
            this.mSearchTextBoxContainer.Size = new System.Drawing.Size(279, 20);
            this.mSearchTextBoxContainer.TabIndex = 2;
            this.mSearchTextBoxContainer.ChildControl = this.mSearchTextBox;
            this.mErrorProvider.BlinkingRate = 250;
            this.mErrorProvider.CommandDescription = "CHANGE_RESOLVE_PROTOTYPE";
            this.mErrorProvider.ControlName = "mErrorProvider";
            this.mErrorProvider.Press += new System.EventHandler(this.mErrorProvider_Press);
            // 
            // PropertySelector
            //             
            this.Controls.Add(this.mFilterViewTextBox);
            this.Controls.Add(this.mRemovePrototypeButton);
            this.Controls.Add(this.mLoadSource);
            this.Controls.Add(this.mTableLayoutPanel);
            this.Controls.Add(this.mFilterButton);
            this.Controls.Add(this.mViewButton);
            this.Controls.Add(this.mPopOutButton);
            this.Controls.Add(this.mSearchButton);
            this.Controls.Add(this.mSearchTextBoxContainer);
            this.Name = "PropertySelector";
            this.Size = new System.Drawing.Size(437, 410);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// The point (0, Height) is the button's bottom-left corner; converting it to screen
        /// coordinates makes the menu open directly under the button, after which focus is returned
        /// to the button.
        /// </summary>
        private void mFilterButton_Click(object sender, EventArgs e)
        {
            Button filterButton = (Button)sender;
            Point point = new Point(0, filterButton.Height);
            point = filterButton.PointToScreen(point);
            mFilterContextMenu.Visible = true;
            mFilterContextMenu.Show(point);
            mFilterButton.Focus();
            mFilterButton.Select();
            mFilterButton.BringToFront();
            mFilterButton.Show();
        }

        private void mViewButton_Click(object sender, EventArgs e)
        {
            Button viewButton = (Button)sender;
            Point point = new Point(0, viewButton.Height);
            point = viewButton.PointToScreen(point);
            mViewContextMenu.Visible = true;
            mViewContextMenu.Show(point);
            mViewButton.Focus();
            mViewButton.Select();
            mViewButton.BringToFront();
            mViewButton.Show();
        }

        /// <summary>
        /// Three pairs of shared slots exist: the plain slots when not used as a tool, and separate
        /// import and export slots when used as a tool, where any operation other than Export
        /// counts as import.
        /// </summary>
        private void SetFilterAndViewInSharedData()
        {
            if (mVariablesViewControl != null)
            {
                if (!IsUsingTool)
                {
                    PropertyLoaderSharedData.PropertySelectorFilter = mVariablesViewControl.mCache.SelectedFilter;
                    PropertyLoaderSharedData.PropertySelectorView = mVariablesViewControl.mCache.SelectedView;
                }
                else if (IsUsingTool)
                {
                    if (mOperation != PropertySelectorOperation.Export)
                    {
                        PropertyLoaderSharedData.ToolImportPropertySelectorFilter = mVariablesViewControl.mCache.SelectedFilter;
                        PropertyLoaderSharedData.ToolImportPropertySelectorView = mVariablesViewControl.mCache.SelectedView;
                    }
                    else
                    {
                        PropertyLoaderSharedData.ToolExportPropertySelectorFilter = mVariablesViewControl.mCache.SelectedFilter;
                        PropertyLoaderSharedData.ToolExportPropertySelectorView = mVariablesViewControl.mCache.SelectedView;
                    }
                }
            }
        }

        /// <summary>
        /// The summary is written once before and once after the change, so it ends up showing the
        /// new filter. A tag that matches none of the known values falls back to ShowAllProperties.
        /// Automatic state handling is turned off only for the forced refresh and then turned back
        /// on.
        /// </summary>
        private void mFilterContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            using (new AutoWaitCursor())
            {
                mFilterContextMenu.Visible = false;
                SetFilterViewTextBox();

                ToolStripItem itemClicked = e.ClickedItem;
                if (itemClicked.Tag.Equals(FilterLimitProperties))
                {
                    mVariablesViewControl.mCache.SelectedFilter = FilterOptions.ShowLimitProperties;
                }
                else if (itemClicked.Tag.Equals(FilterSelectedProperties))
                {
                    mVariablesViewControl.mCache.SelectedFilter = FilterOptions.ShowSelectedProperties;
                }
                else if (itemClicked.Tag.Equals(FilterHiddenProperties))
                {
                    mVariablesViewControl.mCache.SelectedFilter = FilterOptions.ShowHiddenProperties;
                }
                else
                {
                    mVariablesViewControl.mCache.SelectedFilter = FilterOptions.ShowAllProperties;
                }

                mVariablesViewControl.SetAutomaticStateHandling(false);
                RefreshPropertySelector(force: true, refreshOnCheck: false);
                mVariablesViewControl.SetAutomaticStateHandling(true);

                SetFilterViewTextBox();
                SetFilterAndViewInSharedData();
            }
        }

        private void mFilterContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // Clears every check mark, then checks and selects the item at position
            // (int)SelectedFilter, relying on the order set up in InitFilterMenu.
            int len = mFilterContextMenu.Items.Count;
            for (int i = 0; i < len; i++)
            {
                (mFilterContextMenu.Items[i] as ToolStripMenuItem).Checked = false;
            }

            (mFilterContextMenu.Items[(int)mVariablesViewControl.mCache.SelectedFilter] as ToolStripMenuItem).Checked = true;
            mFilterContextMenu.Items[(int)mVariablesViewControl.mCache.SelectedFilter].Select();
            mFilterButton.Focus();
        }

        /// <summary>
        /// Alias and merged-step views need a newly built view object rather than a Rebuild, both
        /// when entering and when leaving them. Example: DisplayNames to ActualNames only rebuilds;
        /// ActualNames to AliasNames builds a new view in the branch and then also rebuilds;
        /// AliasNames to DisplayNames builds a new view below. Check state and a forced refresh
        /// follow, then the choice is saved to shared data.
        /// </summary>
        private void mViewContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            using (new AutoWaitCursor())
            {
                mViewContextMenu.Visible = false;
                SetFilterViewTextBox();

                ViewOptions previousView = mVariablesViewControl.mCache.SelectedView;
                ToolStripItem itemClicked = e.ClickedItem;
                if (itemClicked.Tag.Equals(ViewActualNames))
                {
                    mVariablesViewControl.mCache.SelectedView = ViewOptions.ActualNames;
                }
                else if (itemClicked.Tag.Equals(ViewDisplayNames))
                {
                    mVariablesViewControl.mCache.SelectedView = ViewOptions.DisplayNames;
                }
                else if (itemClicked.Tag.Equals(ViewAliasNames))
                {
                    mVariablesViewControl.mCache.SelectedView = ViewOptions.AliasNames;
                    BuildVariablesViewControl(mFile, mVariablesViewControl.mCache, false);
                }
                else
                {
                    mVariablesViewControl.mCache.SelectedView = ViewOptions.StepUnion;
                    BuildVariablesViewControl(mFile, mVariablesViewControl.mCache, false);
                }

                if (previousView == ViewOptions.AliasNames || previousView == ViewOptions.StepUnion)
                {
                    BuildVariablesViewControl(mFile, mVariablesViewControl.mCache, false);
                }
                else
                {
                    mVariablesViewControl.Rebuild();
                }

                mVariablesViewControl.mCache.RefreshCheckState();
                RefreshPropertySelector(true, false);
                SetFilterViewTextBox();
                SetFilterAndViewInSharedData();
            }
        }

        private void mViewContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // Same check-and-select pattern as the filter menu, using (int)SelectedView as the
            // item position.
            int len = mViewContextMenu.Items.Count;
            for (int i = 0; i < len; i++)
            {
                (mViewContextMenu.Items[i] as ToolStripMenuItem).Checked = false;
            }

            (mViewContextMenu.Items[(int)mVariablesViewControl.mCache.SelectedView] as ToolStripMenuItem).Checked = true;
            mViewContextMenu.Items[(int)mVariablesViewControl.mCache.SelectedView].Select();
        }

        /// <summary>
        /// A Tag of null on the first click is treated as SearchTag. When the button is in search
        /// state and the trimmed text is not empty, that text becomes the search and the button
        /// switches to clear state; in every other case the box and the search are cleared.
        /// Example: button in clear state with "volt" typed, so the search is removed and the box
        /// emptied.
        /// </summary>
        private void mSearchButton_Click(object sender, EventArgs e)
        {
            using (new AutoWaitCursor())
            {
                if (mSearchButton.Tag == null)
                {
                    mSearchButton.Tag = SearchTag;
                    mToolTip.SetToolTip(mSearchButton, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                            "SEARCH_TOOL_TIP"));
                }

                string searchString;
                if (mSearchButton.Tag.Equals(SearchTag) && !mSearchTextBox.Text.Trim().Equals(string.Empty))
                {
                    searchString = mSearchTextBox.Text.Trim();

                    // Turn off automation (the rebuild() call below will turn it back on),
                    // since we know the checkstate is already set appropriately
                    mVariablesViewControl.SetAutomaticStateHandling(false);

                    mSearchButton.Image = TSImages.ImageList.Images["PropertyLoader\\ClearSearch.ico"];
                    mSearchButton.Tag = RemoveSearchTag;
                    mToolTip.SetToolTip(mSearchButton, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                        "CLEAR_SEARCH_TOOL_TIP"));
                }
                else
                {
                    searchString = string.Empty;
                    mSearchTextBox.Text = string.Empty;

                    mSearchButton.Image = TSImages.ImageList.Images["PropertyLoader\\Search.ico"];
                    mSearchButton.Tag = SearchTag;
                    mToolTip.SetToolTip(mSearchButton, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                        "SEARCH_TOOL_TIP"));
                }

                mVariablesViewControl.mCache.SetSearchString(searchString);
                SetFilterViewTextBox();
                mVariablesViewControl.mCache.RefreshCheckState();
                mVariablesViewControl.Rebuild();
                mVariablesViewControl.SetAutomaticStateHandling(true);
            }
        }
        
        /// <summary>
        /// The error is cleared first so that a successful load leaves no stale icon; the forced
        /// refresh afterwards can raise a new one. Subscribers to LoadPrototype run after the cache
        /// has loaded the prototype and before the refresh and the write.
        /// </summary>
        private void mLoadSource_Click(object sender, EventArgs e)
        {
            using (new AutoWaitCursor())
            {
                //This is to make sure that the error message is removed if load prototype is successfully
                //done and two things might have happened.
                //(1) Option(s) not supported might have disappeared (2) Invalid config file path
                RemoveErrorProviderValue();

                mVariablesViewControl.mCache.LoadSourcePrototype();

                if (mLoadPrototype != null)
                {
                    this.mLoadPrototype(this, new System.EventArgs());
                }

                RefreshPropertySelector(true, false);
                mVariablesViewControl.Refresh();
                RaiseWritePropertiesEvent();
            }
        }

        /// <summary>
        /// The undocked dialog edits a copy of the live cache made with the CacheClass copy
        /// constructor, so nothing changes here unless the dialog returns OK. DialogResult is read
        /// right after ShowUndockedPropertySelector returns.
        /// </summary>
        private void mPopOutButton_Click(object sender, EventArgs e)
        {
            using (new AutoWaitCursor())
            {
                var tempCache = new CacheClass(mVariablesViewControl.mCache as CacheClass);
                ICache originalPropertySelectorCache = mVariablesViewControl.mCache;

                using (PropertySelectorUndocked frm = new PropertySelectorUndocked(mContext))
                {
                    frm.ShowUndockedPropertySelector(this.mFile, this.mSourceId, tempCache, mTranslator, originalPropertySelectorCache.Sequence, CurrentSequenceLookup, originalPropertySelectorCache.PluginSpecificObject, PropertyLoaderSourceObject);

                    if (frm.DialogResult == DialogResult.OK)
                    {
                        if (mErrorProviderPresent)
                        {
                            RemoveErrorProviderValue();
                        }
                        // On OK the copy becomes the live cache both in the view and in
                        // mSourceCache, and this control subscribes to its PropertyChecked event
                        // before the view is built again over it.
                        mVariablesViewControl.mCache = tempCache;

                        mSourceCache[mSourceId] = tempCache;
                        tempCache.PropertyChecked += PropertyChecked;

                        BuildVariablesViewControl(this.mFile, mVariablesViewControl.mCache, true);

                        RefreshVariablesView();
                        mVariablesViewControl.Rebuild();
                        RefreshPropertySelector(force: false, refreshOnCheck: true);

                        // The dialog's sequence is kept as the lookup value for the next pop-out
                        // and passed to UpdateSequence subscribers.
                        CurrentSequenceLookup = frm.Sequence;
                        if (mUpdateSequence != null)
                        {
                            mUpdateSequence.Invoke(this, new SequenceChangedEventArgs(frm.Sequence));
                        }

                        // Call to raise the write properties to source event.
                        RaiseWritePropertiesEvent();
                        // The search text from the dialog's cache is put back into the box so the
                        // button state matches the docked view.
                        SetSearchTextInTextBox(((mVariablesViewControl.mCache as CacheClass).SearchString));
                    }
                    else if (frm.DialogResult == DialogResult.Cancel)
                    {
                        // Set the temp cache to null, to denote that this is not needed ever.
                        tempCache = null;
                        mVariablesViewControl.Refresh();
                    }

                    // After the new object has been created in the new dialog save the corresponding filter and view
                    PropertyLoaderSharedData.PropertySelectorFilter = mVariablesViewControl.mCache.SelectedFilter;
                    // Filter and view are written to the plain shared slots here whatever
                    // IsUsingTool is, unlike SetFilterAndViewInSharedData.
                    PropertyLoaderSharedData.PropertySelectorView = mVariablesViewControl.mCache.SelectedView;
                    SetFilterViewTextBox();
                }
            }
        }

        /// <summary>
        /// Sets the search text entered in the string to the search text box.
        /// Routine needed for setting the UI perfectly after undocking and redocking.
        /// </summary>
        /// <param name="searchString">Search string to be set.</param>
        public void SetSearchTextInTextBox(string searchString)
        {
            // Only the text box and the button state are updated; the cache's search string is
            // left as it is. Non-blank text puts the button in clear state, and blank text empties
            // the box and puts it in search state.
            this.mSearchTextBox.Text = searchString;

            if (mSearchButton.Tag == null)
            {
                mSearchButton.Tag = SearchTag;
                mToolTip.SetToolTip(mSearchButton, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                        "SEARCH_TOOL_TIP"));
            }

            if (!mSearchTextBox.Text.Trim().Equals(string.Empty))
            {
                mSearchButton.Image = TSImages.ImageList.Images["PropertyLoader\\ClearSearch.ico"];
                mSearchButton.Tag = RemoveSearchTag;
                mToolTip.SetToolTip(mSearchButton, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                    "CLEAR_SEARCH_TOOL_TIP"));
            }
            else
            {
                mSearchTextBox.Text = string.Empty;

                mSearchButton.Image = TSImages.ImageList.Images["PropertyLoader\\Search.ico"];
                mSearchButton.Tag = SearchTag;
                mToolTip.SetToolTip(mSearchButton, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                    "SEARCH_TOOL_TIP"));
            }
        }

        /// <summary>
        /// The cache is reset only after the user answers Yes. The steps then run in order: reset,
        /// repaint, remove the error icon, let UpdateGroups subscribers rebuild groups, force a
        /// refresh, and write the now-empty selection.
        /// </summary>
        private void mRemovePrototypeButton_Click(object sender, EventArgs e)
        {
            object arg;
            string message = mEngine.GetResourceString("PROPERTY_SELECTOR_UI", "CLEAR_PROPERTY_SELECTOR_CONFIRM", string.Empty, out arg);
            string title = mEngine.GetResourceString("PROPERTY_SELECTOR_UI", "CLEAR_PROPERTY_SELECTOR_CAPTION", string.Empty, out arg);
            if (TSMessageBox.Show(mEngine, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                using (new AutoWaitCursor())
                {
                    mVariablesViewControl.mCache.ResetCache();
                    mVariablesViewControl.Refresh();

                    RemoveErrorProviderValue();

                    if (mUpdateGroups != null)
                    {
                        this.mUpdateGroups(this, new EventArgs());
                    }

                    RefreshPropertySelector(force: true, refreshOnCheck: false);
                    RaiseWritePropertiesEvent();
                }
            }
        }

        /// <summary>
        /// Marking Return as an input key lets KeyDown below receive it instead of the key being
        /// taken by the form's dialog key handling.
        /// </summary>
        private void mSearchTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Enter applies the trimmed text at once: empty text clears the search and puts the button
        /// in search state, other text becomes the search and puts the button in clear state.
        /// Handled stops further processing of the key.
        /// </summary>
        private void mSearchTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                using (new AutoWaitCursor())
                {
                    string searchString = mSearchTextBox.Text.Trim();
                    if (searchString.Equals(string.Empty))
                    {
                        mSearchButton.Image = TSImages.ImageList.Images["PropertyLoader\\Search.ico"];
                        mSearchButton.Tag = SearchTag;
                        mToolTip.SetToolTip(mSearchButton, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                            "SEARCH_TOOL_TIP"));
                    }
                    else
                    {
                        mSearchButton.Image = TSImages.ImageList.Images["PropertyLoader\\ClearSearch.ico"];
                        mSearchButton.Tag = RemoveSearchTag;
                        mToolTip.SetToolTip(mSearchButton, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                            "CLEAR_SEARCH_TOOL_TIP"));

                        // Turn off automation (the rebuild() call below will turn it back on),
                        // since we know the checkstate is already set appropriately
                        mVariablesViewControl.SetAutomaticStateHandling(false);
                    }

                    mVariablesViewControl.mCache.SetSearchString(searchString);
                    SetFilterViewTextBox();
                    mVariablesViewControl.mCache.RefreshCheckState();
                    mVariablesViewControl.Rebuild();
                    mVariablesViewControl.SetAutomaticStateHandling(true);
                }
                e.Handled = true;
            }
        }

        #region Error Provider related Functions

        /// <summary>
        /// The toolbar is shifted only for the first error, guarded by mErrorProviderPresent, so a
        /// second error while the icon shows does not shift it again.
        /// </summary>
        private void SetErrorProviderValue(string errorProviderValue)
        {
            if (!mErrorProviderPresent)
            {
                MakeSpaceForErrorProvider();
            }
            mErrorProviderValue = errorProviderValue;
            string possibleFixMessage;

            // Counts newline characters; more than the maximum means the message runs past ten
            // lines.
            if ((from x in errorProviderValue where x == '\n' select x).Count() > MaxNumOfErrorsInErrorProvider)
            {
                char[] splitChar = { '\n' };
                // Splitting into at most eleven parts keeps the first ten lines separate and
                // leaves the rest in the last part, which is then replaced by "...". Example:
                // fifteen lines give fourteen newlines, and the tooltip shows lines one to ten
                // followed by "...".
                string[] errorProviderValueArray = errorProviderValue.Split(splitChar, MaxNumOfErrorsInErrorProvider + 1, StringSplitOptions.RemoveEmptyEntries);

                errorProviderValue = "";
                for (int i = 0; i < MaxNumOfErrorsInErrorProvider; i++)
                {
                    errorProviderValue += errorProviderValueArray[i] + "\n";
                }
                errorProviderValue += "..." + System.Environment.NewLine;
            }
            else
            {
                errorProviderValue += System.Environment.NewLine;
            }

            possibleFixMessage = MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI", "ERROR_PROVIDER_POSSIBLE_FIX");
            // The stored copy gets the suggestion text but not the copy hint, so a clipboard copy
            // holds the full error and the suggestion only.
            mErrorProviderValue += System.Environment.NewLine + System.Environment.NewLine + possibleFixMessage;

            string copyMessage = MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI", "ERROR_PROVIDER_COPY_MESSAGE");
            // The tooltip text ends with the suggestion and then the copy hint, each after a blank
            // line.
            errorProviderValue += System.Environment.NewLine + System.Environment.NewLine + possibleFixMessage + System.Environment.NewLine + System.Environment.NewLine + copyMessage;

            mErrorProviderPresent = true;
            mErrorProvider.SetError(mPopOutButton, errorProviderValue, false);
            mErrorProvider.SetIconPadding(mPopOutButton, 2);
        }

        /// <summary>
        /// Clears the icon text and moves the toolbar back only if it was shifted, keeping the
        /// layout shifts paired.
        /// </summary>
        private void RemoveErrorProviderValue()
        {
            mErrorProvider.SetError(mPopOutButton, "", false);

            if (mErrorProviderPresent)
            {
                ResetPropertySelectorLayout();
            }

            mErrorProvider.Clear();
            mErrorProviderPresent = false;
        }

        /// <summary>
        /// A right click copies the stored full text; any other button, or an event that is not a
        /// mouse event, removes the reported problems instead.
        /// </summary>
        private void mErrorProvider_Press(object sender, EventArgs e)
        {
            MouseEventArgs mouseEventArgs = e as MouseEventArgs;
            if (mouseEventArgs != null)
            {
                if (mouseEventArgs.Button == MouseButtons.Right)
                {
                    Clipboard.SetText((string)mErrorProviderValue);
                }
                else
                {
                    ClearErrorPresentInErrorProvider();
                }
            }
            else
            {
                ClearErrorPresentInErrorProvider();
            }
        }

        /// <summary>
        /// Properties the cache reports as not present are dropped, and the reduced selection is
        /// written out before the icon is cleared.
        /// </summary>
        private void ClearErrorPresentInErrorProvider()
        {
            using (new AutoWaitCursor())
            {
                mVariablesViewControl.mCache.RemovePropertiesNotPresent();
                RaiseWritePropertiesEvent();
                ResetErrorProvider();

                // Assigning the view to itself runs the SelectedView setter again for the alias
                // and merged-step views, so the cache redoes its work for that view.
                if (mVariablesViewControl.mCache.SelectedView == ViewOptions.AliasNames || mVariablesViewControl.mCache.SelectedView == ViewOptions.StepUnion)
                {
                    // Alias Names is set because if the alias context is not present, property selector stops maintaining it any more.
                    mVariablesViewControl.mCache.SelectedView = mVariablesViewControl.mCache.SelectedView;
                }
                mVariablesViewControl.Refresh();
            }
        }

        /// <summary>
        /// Unlike RemoveErrorProviderValue, this does not set the error text to empty but does
        /// repaint the view.
        /// </summary>
        private void ResetErrorProvider()
        {
            if (mErrorProviderPresent)
            {
                ResetPropertySelectorLayout();
            }
            mErrorProviderPresent = false;
            mErrorProvider.Clear();
            mVariablesViewControl.Refresh();
        }

        /// <summary>
        /// Moves the search box end and all four right-anchored buttons 25 pixels left;
        /// ResetPropertySelectorLayout undoes exactly these moves.
        /// </summary>
        private void MakeSpaceForErrorProvider()
        {
            mSearchTextBox.Width -= 25;
            mSearchButton.Location = new Point(mSearchButton.Location.X - 25, mSearchButton.Location.Y);
            mLoadSource.Location = new Point(mLoadSource.Location.X - 25, mLoadSource.Location.Y);
            mRemovePrototypeButton.Location = new Point(mRemovePrototypeButton.Location.X - 25, mRemovePrototypeButton.Location.Y);
            mPopOutButton.Location = new Point(mPopOutButton.Location.X - 25, mPopOutButton.Location.Y);
        }

        private void ResetPropertySelectorLayout()
        {
            mSearchTextBox.Width += 25;
            mSearchButton.Location = new Point(mSearchButton.Location.X + 25, mSearchButton.Location.Y);
            mLoadSource.Location = new Point(mLoadSource.Location.X + 25, mLoadSource.Location.Y);
            mRemovePrototypeButton.Location = new Point(mRemovePrototypeButton.Location.X + 25, mRemovePrototypeButton.Location.Y);
            mPopOutButton.Location = new Point(mPopOutButton.Location.X + 25, mPopOutButton.Location.Y);
        }
        #endregion

        /// <summary>
        /// When the search text box loses focus, redisplay search image button and make changes accordingly.
        /// </summary>
        /// <param name="sender">Object that generates the event.</param>
        /// <param name="e">EventArgs required for the procedure call</param>
        private void mSearchTextBox_CommittedValue(object sender, System.EventArgs e)
        {
            // Only an empty box clears the search in the cache; in every case the button goes back
            // to search state, so after non-empty text is committed a click on the button applies
            // it.
            if (mSearchTextBox.Text.Equals(string.Empty))
            {
                using (new AutoWaitCursor())
                {
                    mVariablesViewControl.mCache.SetSearchString(string.Empty);
                    SetFilterViewTextBox();
                    mVariablesViewControl.mCache.RefreshCheckState();
                    mVariablesViewControl.Rebuild();
                    // Turn on automation again
                    mVariablesViewControl.SetAutomaticStateHandling(true);
                }
            }
            mSearchButton.Image = TSImages.ImageList.Images["PropertyLoader\\Search.ico"];
            mSearchButton.Tag = SearchTag;
            mToolTip.SetToolTip(mSearchButton, MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI",
                "SEARCH_TOOL_TIP"));
        }

        /// <summary>
        /// Selects properties that are visible in the property selector window.
        /// Note: This takes time because the only available procedure is used, there could be
        /// other procedures found to do this without touching the value that was checked.
        /// </summary>
        public void SelectAllVisibleProperties()
        {
            // Selection is left to the cache, which picks the properties the plugin allows; the
            // write then pushes the new selection out.
            mVariablesViewControl.mCache.SelectAllPropertiesAllowedByPlugin();
            RaiseWritePropertiesEvent();
        }

        #region Properties (aside from UndoLocation stuff)

        public PropertyLoaderVariablesView VariablesViewControl
        {
            get
            {
                return mVariablesViewControl;
            }
        }

        /// <summary>
        /// Current Sequence File.
        /// </summary>
        public SequenceFile CurrentSequenceFile
        {
            // Reads the file from the live cache, so a view must exist.
            get
            {
                return this.mVariablesViewControl.mCache.SequenceFile;
            }
            // A null value first rebuilds the view with no file. The cache, mFile and the view are
            // changed only when the value differs from the cache's file. After a change to a
            // non-null file the duplicate-step memory is cleared so the corrupt-file message can
            // appear again.
            set
            {
                using (new AutoWaitCursor())
                {
                    if (value == null)
                    {
                        BuildVariablesViewControl(null, this.mVariablesViewControl.mCache, false);
                    }

                    if (value != this.mContext.SequenceFile)
                    {
                        mIsCurrentSequenceFile = false;
                    }
                    else
                    {
                        mIsCurrentSequenceFile = true;
                    }

                    if ((this.mVariablesViewControl != null) && (this.mVariablesViewControl.mCache != null) && this.mVariablesViewControl.mCache.SequenceFile != value)
                    {
                        this.mVariablesViewControl.mCache.SequenceFile = value;
                        this.mVariablesViewControl.mCache.RefreshCheckState();
                        if (value != null)
                        {
                            mFile = value.AsPropertyObjectFile();
                            BuildVariablesViewControl(value.AsPropertyObjectFile(), this.mVariablesViewControl.mCache, false);                        
                        }
                        else
                        {
                            mFile = null;
                            BuildVariablesViewControl(null, this.mVariablesViewControl.mCache, false);
                        }

                        // Need to make sure the errors related to duplicate steps appear again in case the previous step was part of a
                        // duplicate, since sequence file is resource locked
                        if (mVariablesViewControl.mCache.SequenceFile != null)
                        {
                            mPreviousDuplicateStepIds = "";
                        }

                        DisplayErrorDialogIfFileIsCorrupt();
                    }
                }
            }
        }

        /// <summary>
        /// Last duplicate step id string shown to the user; DisplayErrorDialogIfFileIsCorrupt
        /// compares against it to show each distinct value once.
        /// </summary>
        private string mPreviousDuplicateStepIds = "";

        /// <summary>
        /// Used to specify the target sequence file in the Property Selector when called for export
        /// If null, then the current sequence file is considered as the target.
        /// </summary>
        public string TargetSequenceFile
        {
            // Empty string when there is no view, no cache or no expression. The setter writes
            // only when the cache already has a non-null expression, so it cannot set one from
            // null.
            get
            {
                if (this.mVariablesViewControl != null && this.mVariablesViewControl.mCache != null && this.mVariablesViewControl.mCache.TargetSequenceFileExpression != null)
                {
                    return this.mVariablesViewControl.mCache.TargetSequenceFileExpression;
                }
                return string.Empty;
            }
            set
            {
                if (this.mVariablesViewControl != null && this.mVariablesViewControl.mCache != null && this.mVariablesViewControl.mCache.TargetSequenceFileExpression != null)
                {
                    this.mVariablesViewControl.mCache.TargetSequenceFileExpression = value;
                    this.mVariablesViewControl.mCache.RefreshCheckState();
                }
            }
        }

        /// <summary>
        /// Current source location.
        /// </summary>
        public string SourceLocation
        {
            set
            {
                // Written only when the value differs from the cache's current location.
                if ((this.mVariablesViewControl != null) && (this.mVariablesViewControl.mCache != null) && !(this.mVariablesViewControl.mCache.SourceLocation.Equals(value)))
                {
                    this.mVariablesViewControl.mCache.SourceLocation = value;
                }
            }
        }

        /// <summary>
        /// Current plugin ID.
        /// </summary>
        public string PluginId
        {
            set
            {
                // Written only when the value differs from the cache's current plugin id.
                if ((this.mVariablesViewControl != null) && (this.mVariablesViewControl.mCache != null) && !(this.mVariablesViewControl.mCache.PluginId.Equals(value)))
                {
                    this.mVariablesViewControl.mCache.PluginId = value;
                }
            }
        }

        /// <summary>
        /// Current value of plugin override option
        /// </summary>
        public PropertyLoaderOverrideOption PluginOverrideOption
        {
            // Null when there is no view or cache; callers treat null as no limits on loading or
            // showing.
            get
            {
                if ((this.mVariablesViewControl != null) && (this.mVariablesViewControl.mCache != null))
                {
                    return this.mVariablesViewControl.mCache.PluginOverrideOption;
                }
                return null;
            }
        }

        /// <summary>
        /// Passed to the undocked dialog and replaced with the dialog's sequence after OK.
        /// </summary>
        public string CurrentSequenceLookup { get; set; }

        /// <summary>
        /// Current sequence name.
        /// </summary>
        public string CurrentSequence
        {
            // Maps the cache's sequence to a quoted expression. Either all-sequences tag, matched
            // without regard to case, returns "\"<All Sequences>\""; the spaced current-sequence
            // tag returns "\"<Current Sequence>\""; an empty sequence or no cache returns the
            // all-sequences form. Other names, including the unspaced current-sequence tag, come
            // back unchanged.
            get
            {
                if ((this.mVariablesViewControl != null) && (this.mVariablesViewControl.mCache != null) && !string.IsNullOrEmpty(this.mVariablesViewControl.mCache.Sequence))
                {
                    if (MiscUtil.StringEqualsIgnoreCase(this.mVariablesViewControl.mCache.Sequence, AllSequence2) || MiscUtil.StringEqualsIgnoreCase(this.mVariablesViewControl.mCache.Sequence, AllSequence1))
                    {
                        return AllSequencesExpr2;
                    }
                    else if (MiscUtil.StringEqualsIgnoreCase(this.mVariablesViewControl.mCache.Sequence, CurrentSequenceStr))
                    {
                        return CurrentSequenceExpr2;
                    }
                    return (this.mVariablesViewControl.mCache.Sequence);
                }
                return AllSequencesExpr2;
            }
            // A changed sequence refreshes check state, then builds a new view for the alias and
            // merged-step views or rebuilds in place for the others; the control is repainted even
            // when nothing changed.
            set
            {
                //Show a wait cursor while data processing is underway
                using (new AutoWaitCursor())
                {
                    if ((this.mVariablesViewControl != null) && (this.mVariablesViewControl.mCache != null) && !(this.mVariablesViewControl.mCache.Sequence.Equals(value)))
                    {
                        this.mVariablesViewControl.mCache.Sequence = value;
                        
                        // Whenever the Sequence is changed, the list of cachedProperties MUST be re-built.
                        this.mVariablesViewControl.mCache.RefreshCheckState();

                        if ((this.mVariablesViewControl.mCache.SelectedView == ViewOptions.StepUnion) || (this.mVariablesViewControl.mCache.SelectedView == ViewOptions.AliasNames))
                        {
                            this.BuildVariablesViewControl(this.mFile, this.mVariablesViewControl.mCache, false);
                        }
                        else
                        {
                            this.mVariablesViewControl.Rebuild();
                        }
                    }
                    this.Refresh();
                }
            }
        }

        /// <summary>
        /// Current Alias Location.
        /// </summary>
        public string AliasPath
        {
            // Only the alias view shows alias data, so only that view is rebuilt when the location
            // changes.
            set
            {
                if ((this.mVariablesViewControl != null) && (this.mVariablesViewControl.mCache != null) && !(this.mVariablesViewControl.mCache.AliasLocation.Equals(value)))
                {
                    this.mVariablesViewControl.mCache.AliasLocation = value;
                    if (this.mVariablesViewControl.mCache.SelectedView == ViewOptions.AliasNames)
                    {
                        this.BuildVariablesViewControl(this.mFile, this.mVariablesViewControl.mCache, false);
                    }
                }
            }
        }

        /// <summary>
        /// Whether or not alias is used.
        /// </summary>
        public bool UseAlias
        {
            // Written to the cache whether or not it differs from the current value.
            set
            {
                if ((this.mVariablesViewControl != null) && (this.mVariablesViewControl.mCache != null))
                {
                    this.mVariablesViewControl.mCache.UseAlias = value;
                }
            }
        }

        /// <summary>
        /// Forces alias view and builds a new view over the live cache; shared filter and view data
        /// are not updated here.
        /// </summary>
        public void DisplayAliasView()
        {
            this.mVariablesViewControl.mCache.SelectedView = ViewOptions.AliasNames;
            BuildVariablesViewControl(this.mFile, this.mVariablesViewControl.mCache, false);
            SetFilterViewTextBox();
        }

        /// <summary>
        /// Copied into every SelectedPropertiesList raised by RaiseWritePropertiesEvent.
        /// </summary>
        bool mShouldCreateUndoItems = true;
        public bool ShouldCreateUndoItems
        {
            get { return mShouldCreateUndoItems; }
            set { mShouldCreateUndoItems = value; }
        }        

        /// <summary>
        /// Step's unique ID.
        /// </summary>
        public string StepUniqueID
        {
            // On a change the write is raised before the forced refresh, so it carries the groups
            // as they were before RefreshCache ran; the duplicate check then runs on the refreshed
            // cache.
            set
            {
                if ((this.mVariablesViewControl != null) && (this.mVariablesViewControl.mCache != null) && !(this.mVariablesViewControl.mCache.StepUniqueId.Equals(value)))
                {
                    this.mVariablesViewControl.mCache.StepUniqueId = value;
                    RaiseWritePropertiesEvent();
                    this.RefreshPropertySelector(true, false);
                    DisplayErrorDialogIfFileIsCorrupt();
                }
            }
        }

        //Should be called ALWAYS after RefreshPropertySelector or at any point where mCache.DuplicateUniqueStepIds will be updated to check
        //whether the sequence file should be displayed
        private void DisplayErrorDialogIfFileIsCorrupt()
        {
            // Shows the message only for a non-empty duplicate id string that differs, ignoring
            // case, from the last one shown. An empty string resets the memory. Example: "A,B"
            // shows once, a second "A,B" stays silent, then after an empty value "A,B" shows
            // again.
            if (!(string.IsNullOrEmpty(mVariablesViewControl.mCache.DuplicateUniqueStepIds)) && (!MiscUtil.StringEqualsIgnoreCase(this.mPreviousDuplicateStepIds, this.mVariablesViewControl.mCache.DuplicateUniqueStepIds)))
            {
                string message = (string.Format(MiscUtil.RString(mEngine, "PROPERTY_SELECTOR_UI", "CORRUPT_SEQ_FILE"), mVariablesViewControl.mCache.DuplicateUniqueStepIds));
                TSMessageBox.Show(mEngine, message, MiscUtil.RString(mEngine, "PROPERTY_LOADER_ERROR_PROVIDER", "ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                mPreviousDuplicateStepIds = mVariablesViewControl.mCache.DuplicateUniqueStepIds;
            }
            else if (string.IsNullOrEmpty(mVariablesViewControl.mCache.DuplicateUniqueStepIds))
            {
                mPreviousDuplicateStepIds = mVariablesViewControl.mCache.DuplicateUniqueStepIds;
            }
        }

        /// <summary>
        /// Plugin Specific data.
        /// </summary>
        public PropertyObject PluginSpecifcOption
        {
            set
            {
                if ((this.mVariablesViewControl != null) && (this.mVariablesViewControl.mCache != null))
                {
                    // Stored on the live cache; with no view the value is dropped.
                    this.mVariablesViewControl.mCache.PluginSpecificObject = value;
                }
            }
        }

        /// <summary>
        /// Chooses between the plain and the tool slots when SetFilterAndViewInSharedData saves
        /// filter and view.
        /// </summary>
        public bool IsUsingTool { get; set; }

        /// <summary>
        /// Property Loader data for UDFs.
        /// </summary>
        public PropertyObject PropertyLoaderSourceObject
        {
            // Null when there is no view or cache; the setter drops the value in that case.
            get
            {
                PropertyObject returnObject = null;
                if ((this.mVariablesViewControl != null) && (this.mVariablesViewControl.mCache != null))
                {
                    returnObject = this.mVariablesViewControl.mCache.PropertyLoaderSourceObject;
                }
                return returnObject;
            }
            set
            {
                if ((this.mVariablesViewControl != null) && (this.mVariablesViewControl.mCache != null))
                {
                    this.mVariablesViewControl.mCache.PropertyLoaderSourceObject = value;
                }
            }
        }

        public string PropertyLoaderStepId { get; set; }

        /// <summary>
        /// Refreshes the property selector.
        /// </summary>
        /// <param name="force">Necessary force update on the cache.</param>
        public void RefreshPropertySelector(bool force, bool refreshOnCheck)
        {
            // When RefreshCache returns true, the error icon is recomputed from errorInfo and a
            // new view is built. A matchErrorMessage of true shows errorInfo again, while false
            // removes any icon left showing, including one just set above. The load button and the
            // control's visibility then follow the plugin override option, and the whole control
            // is hidden when the plugin does not support a property selector.
            string errorInfo = "";
            bool matchErrorMessage = false;
            //Refresh the cache of the property selector
            if (mVariablesViewControl != null && mVariablesViewControl.mCache != null && mVariablesViewControl.mCache.RefreshCache(force, refreshOnCheck, out errorInfo, out matchErrorMessage))
            {
                mErrorProvider.Clear();
                errorInfo = errorInfo.TrimEnd(Environment.NewLine.ToCharArray());
                errorInfo = errorInfo.Trim();
                if (!errorInfo.Equals(string.Empty))
                {
                    SetErrorProviderValue(errorInfo);
                }
                else
                {
                    RemoveErrorProviderValue();
                }
                BuildVariablesViewControl(mFile, mVariablesViewControl.mCache, false);
            }

            DisplayErrorDialogIfFileIsCorrupt();

            //Show a warning message if there are some properties that do not have rows to show them
            //along with a button to fix this problem.
            if (matchErrorMessage)
            {
                errorInfo = errorInfo.TrimEnd(Environment.NewLine.ToCharArray());
                errorInfo = errorInfo.Trim();
                if (!errorInfo.Equals(string.Empty))
                {
                    SetErrorProviderValue(errorInfo);
                }
                else
                {
                    RemoveErrorProviderValue();
                }
                mVariablesViewControl.Refresh();
            }
            else if (mErrorProviderPresent)
            {
                RemoveErrorProviderValue();
            }

            //Configure LoadSource state
            if (PluginOverrideOption != null && !PluginOverrideOption.SupportsImportAllData)
            {
                mLoadSource.Enabled = false;
            }
            else
            {
                mLoadSource.Enabled = true;
            }

            if (PluginOverrideOption != null && !PluginOverrideOption.SupportsPropertySelector)
            {
                this.Visible = false;
            }
            else
            {
                this.Visible = true;
            }
        }

        /// <summary>
        /// Updates the change count to get all the properties that have
        /// been checked
        /// </summary>
        public void UpdateChangeCount()
        {
            // Delegates to the live cache, so a view must exist.
            mVariablesViewControl.mCache.UpdateChangeCount();
        }

        #endregion

        #region IUndoControl Members

        /// <summary>
        /// Undo returns to this control; there is no separate redo location.
        /// </summary>
        public LocationSpec GetUndoLocation()
        {
            return new LocationSpec(this);
        }

        public LocationSpec GetRedoLocation()
        {
            return null;
        }

        public bool HasDistinctRedoLocation
        {
            get { return false; }
        }

        #endregion

        #region IUndoControl Members

        /// <summary>
        /// Localized text describing a property selection change, read from the engine's resources
        /// each time it is requested.
        /// </summary>
        public string CommandDescription
        {
            get
            {
                object repArgs = null;
                return mEngine.GetResourceString("PROPERTY_SELECTOR_UI",
                    "SELECT_PROPERTIES_UNDO_DESCRIPTION", string.Empty, out repArgs);
            }
        }
        #endregion
    }
}
