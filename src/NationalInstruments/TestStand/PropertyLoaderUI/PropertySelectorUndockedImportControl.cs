/*
 * Pairs a Property Loader group list and a sequence selector in the left split panel with a
 * PropertySelector in the right panel, and keeps the three in step through the selector's shared
 * cache. Initialize must run first: it stores the context that supplies the engine, hooks the
 * selector's LoadPrototype and UpdateGroups events, and prepares the owner-drawn list.
 * InitializePropertySelector or RefreshVariablesView then assigns mCache and calls SetLayout,
 * which rebuilds the list and fills the sequence choices. Each list row mirrors one entry of
 * GroupDetailsCollection by index. The row's Tag marks whether the group can be toggled, and its
 * ImageKey carries the check state that the drawing code and the header checkbox read back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using static NationalInstruments.TestStand.TSUtils.MiscUtil;
using static NationalInstruments.TestStand.Interop.API.CheckedStates;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public partial class PropertySelectorUndockedImportControl : UserControl
    {
        /// <summary>
        /// Cache shared with the selector's variables view. It is assigned by
        /// InitializePropertySelector or RefreshVariablesView, and SetLayout, UnhookEvent and the
        /// check handlers dereference it, so one of those two methods must run first.
        /// </summary>
        private ICache mCache;
        /// <summary>
        /// Assigned only in RefreshVariablesView from the cache's context. It is the context used
        /// to evaluate sequence expressions outside edit time, and FillSequenceComboBox checks it
        /// for null.
        /// </summary>
        private SequenceContext mContext;
        /// <summary>
        /// Chooses which box Sequence reads, whether sequence text is evaluated or stored as typed,
        /// and whether the precondition row is hidden.
        /// </summary>
        private bool mIsEditTime;

        /// <summary>
        /// Reads through mSequenceContext, so it is valid only after Initialize has stored that
        /// field.
        /// </summary>
        private Engine mEngine => mSequenceContext.Engine;

        // ListView group item check/uncheck image keys.
        private const string Checked = "Checked";
        private const string UnChecked = "UnChecked";
        private const string Partial = "Partial";
        /// <summary>
        /// Tag values for list rows. Only Enabled rows respond to clicks and Space, and SetImageKey
        /// forces Disabled rows to unchecked in both the image and the cache.
        /// </summary>
        private const string GroupDisabled = "Disabled";
        private const string GroupEnabled = "Enabled";
        /// <summary>
        /// Memory for the header toggle. ColumnClick checks all groups when this is Unchecked or
        /// PartiallyChecked and unchecks all otherwise. DrawColumnHeader rewrites it from the
        /// painted row states.
        /// </summary>
        private CheckedStates clicked = CheckedStates.Checked;
        private CheckBoxState state = CheckBoxState.CheckedNormal;
        /// <summary>
        /// Sequence filter passed to PropertySelector.CurrentSequence and to DoesGroupHaveSequence.
        /// It holds the evaluated value outside edit time, the raw text at edit time, and an empty
        /// string when the box is empty.
        /// </summary>
        private string mSequenceFilterExpression;

        #region Properties & Events  

        /// <summary>
        /// Raised only when the sequence combo box commits, carrying the escaped combo text.
        /// </summary>
        public event SequenceChanged SequenceChanged;

        /// <summary>
        /// Current Selected Sequence
        /// </summary>
        public string Sequence
        {
            // At edit time the combo box is read; otherwise the expression box is read. Either
            // text may still carry surrounding quotes.
            get
            {
                string sequence = string.Empty;
                if (mIsEditTime)
                {
                    sequence = mSequenceCombobox.Text;
                }
                else
                {
                    sequence = mSpecifySequenceExpression.Text;
                }

                return sequence;
            }

        }

        public PropertySelector PropertySelector
        {
            get { return mPropertySelector; }
        }

        public PropertyObject PluginSpecificObject
        {
            set
            {
                mPropertySelector.PluginSpecifcOption = value;
            }
        }

        public PropertyObject PropertyLoaderSourceObject
        {
            set
            {
                mPropertySelector.PropertyLoaderSourceObject = value;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The minimum sizes keep the group panel from collapsing below 150 pixels when the
        /// splitter or the control is resized.
        /// </summary>
        public PropertySelectorUndockedImportControl()
        {
            InitializeComponent();
            MinimumSize = new Size(400, 275);
            mSplitContainer.Panel1MinSize = 150;
        }

        public int SplitterDistance
        {
            get { return mSplitContainer.SplitterDistance; }
            set { mSplitContainer.SplitterDistance = value; }
        }

        public Size SplitterSize
        {
            get { return mSplitContainer.Size; }
            set { mSplitContainer.Size = value; }
        }

        /// <summary>
        /// The context must be stored before the selector is initialized, because mEngine is read
        /// through it on the next call. A column width of -2 makes the ListView size the column to
        /// its header text.
        /// </summary>
        public void Initialize(SequenceContext sequenceContext, ITranslator translator, bool isEditTime)
        {
            this.mSequenceContext = sequenceContext;

            mPropertySelector.Initialize(mEngine, true, PropertySelectorOperation.Import, translator);
            mPropertySelector.LoadPrototype += LoadPrototype;
            mPropertySelector.UpdateGroups += UpdateGroups;

            mPropertySelector.HidePopOutButton();

            //set owner draw true for ListView rendering.
            mGroupListView.OwnerDraw = true;
            string strGroupName = RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "GROUP_NAME");
            mGroupListView.Columns.Add(strGroupName, -2);
            mGroupListView.SmallImageList = mCheckedImageList;

            // Limit value types for variable combobox.
            mSpecifySequenceExpression.RequiredTypes = 4;
            mSpecifySequenceExpression.ErrorCheck = ErrorCheck.Disabled;
            mSpecifySequenceExpression.HighlightNonDefaultValues = false;
            mSequenceFilterExpression = string.Empty;

            mSpecifySequenceExpression.Context = mSequenceContext.AsPropertyObject();
            mPreconditionExprTextBox.Context = mSequenceContext.AsPropertyObject();

            // Must be set before ResizeGroupBoxForPropertyLoaderGroup, which reads it.
            mIsEditTime = isEditTime;
            ResizeGroupBoxForPropertyLoaderGroup();
            Localize();
        }

        /// <summary>
        /// At edit time the precondition row is hidden and the list grows down to where that row
        /// ended. With the designer values, the list bottom is 19+207=226 and the precondition
        /// bottom is 242+48=290, so the offset is 64 and the list height becomes 271.
        /// </summary>
        private void ResizeGroupBoxForPropertyLoaderGroup()
        {
            if (mIsEditTime)
            {
                mPreconditionLabel.Visible = false;
                mPreconditionExprTextBox.Visible = false;
                int offset = this.mPreconditionExprTextBox.Location.Y + this.mPreconditionExprTextBox.Height - (this.mGroupListView.Location.Y + this.mGroupListView.Height);
                mGroupListView.Height = mGroupListView.Height + offset;
            }
        }

        /// <summary>
        /// Replaces the designer's fixed label text with engine resource strings.
        /// </summary>
        private void Localize()
        {
            mPropertyLoaderGroupsGroupBox.Text = RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "PROPERTY_LOADER_GROUPS");
            this.mSelectedSequenceLabel.Text = RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "SELECT_SEQUENCE");
            this.mDescriptionLabel.Text = RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "PROPERTY_GROUP_DESCRIPTION");
            this.mPreconditionLabel.Text = RString(mPropertySelector.mEngine, "PROPERTY_SELECTOR_UI", "PRECONDITION_GROUP");
        }

        /// <summary>
        /// Each call adds another PropertyChecked subscription, and UnhookEvent removes one.
        /// FillSequenceComboBox runs after the list rebuild and resets both sequence boxes to
        /// &lt;All Sequences&gt;.
        /// </summary>
        public void SetLayout()
        {
            mCache.PropertyChecked += PropertyChecked;
            UpdateGroupList(false);
            FillSequenceComboBox();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// mCache is read from the selector only after InitPropertySelector. The combo box is then
        /// laid exactly over the expression box, and only the combo stays visible.
        /// </summary>
        public void InitializePropertySelector(PropertySelectorOperation operation, SequenceFile file, SequenceContext context, string sequence,
            string sourceId, string pluginId, string sourcePath, string aliasPath, bool useAlias,
            string stepUniqueId, bool enablePropertySelector, List<PropertyLoaderGroupDetails> groupDetails)
        {
            Enabled = enablePropertySelector;
            mPropertySelector.InitPropertySelector(operation, false, file, context, sequence, sourceId, pluginId, sourcePath, aliasPath, useAlias,
                    stepUniqueId, groupDetails);

            mPropertySelector.IsUsingTool = mIsEditTime;
            mCache = mPropertySelector.VariablesViewControl.mCache;

            mSpecifySequenceExpression.ErrorCheck = ErrorCheck.NoErrorCheck;
            mSequenceCombobox.Size = mSpecifySequenceExpression.Size;
            mSequenceCombobox.Location = mSpecifySequenceExpression.Location;
            mSpecifySequenceExpression.Visible = false;
            mSequenceCombobox.Visible = true;

            // SetLayout resets the sequence boxes to <All Sequences>, so the requested sequence is
            // applied after it.
            SetLayout();
            // Quote expression if needed.
            if (StringEqualsIgnoreCase(sequence, "\"<AllSequences>\"") ||
                StringEqualsIgnoreCase(sequence, "\"<All Sequences>\"") ||
                StringEqualsIgnoreCase(sequence, "\"<CurrentSequence>\"") ||
                StringEqualsIgnoreCase(sequence, "\"<Current Sequence>\""))
                mSpecifySequenceExpression.Text = sequence;
            else
                mSpecifySequenceExpression.Text = "\"" + sequence + "\"";
            // Strips the first and last character, so "MainSequence" displays as MainSequence. The
            // text always has at least two characters here because of the quoting step. An empty
            // sequence yields "" and is then skipped below.
            mSequenceCombobox.DisplayString = mSpecifySequenceExpression.Text.Substring(1, mSpecifySequenceExpression.Text.Length - 2);
            if (!string.IsNullOrEmpty(mSequenceCombobox.DisplayString))
            {
                SetSequenceExpression(mSequenceCombobox.DisplayString);
            }

            // Disable the group list when the plugin does not support groups
            UpdateGroupsVisibilty(pluginId, sourcePath, aliasPath, useAlias, context, true);
        }

        /// <summary>
        /// Builds a loader context through a reflection call and looks up the plugin's override
        /// options. The group box is disabled only when options are found and report no group
        /// support; null options leave it enabled. Any selected row is deselected before the box is
        /// disabled.
        /// </summary>
        internal void UpdateGroupsVisibilty(string pluginId, string sourcePath, string aliasPath, bool useAlias, SequenceContext context, bool isUsingTool)
        {
            object entryPointContext = PropertyLoaderReflection.InvokeFunction(null, "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", "CreatePropertyLoaderContext", context, sourcePath, aliasPath, PropertySelectorOperation.Import, null, null, isUsingTool, useAlias);
            PropertyLoaderOverrideOption propertyLoaderOverRideOptions = PropertyLoaderOverrideOptionsManager.GetOverrideOptionsForPluginId(pluginId, entryPointContext, context);
            if (propertyLoaderOverRideOptions != null && ! propertyLoaderOverRideOptions.SupportsGroups)
            {
                if (mGroupListView.SelectedItems.Count > 0)
                {
                    mGroupListView.SelectedItems[0].Selected = false;
                }
                mPropertyLoaderGroupsGroupBox.Enabled = false;
            }
            else
            {
                mPropertyLoaderGroupsGroupBox.Enabled = true;
            }
        }

        /// <summary>
        /// When the selector loads a prototype, the rows are rebuilt and the current Sequence text
        /// is reapplied, which re-evaluates the filter.
        /// </summary>
        void LoadPrototype(object source, EventArgs e)
        {
            UpdateGroupList(false);
            mGroupListView.Refresh();
            SetSequenceExpression(this.Sequence);
        }

        void UpdateGroups(object source, EventArgs e)
        {
            UpdateGroupList(false);
            mGroupListView.Refresh();
        }

        /// <summary>
        /// Passes true so the rebuild does not write check states back into the cache, because here
        /// the change started on the property side.
        /// </summary>
        void PropertyChecked(object source, EventArgs e)
        {
            UpdateGroupList(true);
            mGroupListView.Refresh();
        }

        /// <summary>
        /// Swaps in the new cache and rebuilds the variables view. The expression box is shown in
        /// place of the combo, and mContext is read from the cache only after the refresh.
        /// SetLayout comes last so the group list and sequence choices use the new cache.
        /// </summary>
        public void RefreshVariablesView(PropertyObjectFile file, ICache cache)
        {
            mCache = cache;
            mPropertySelector.BuildVariablesViewControl(file, mCache, true);

            mSpecifySequenceExpression.Visible = true;
            mSequenceCombobox.Visible = false;

            mPropertySelector.RefreshPropertySelector(true, false);
            mContext = mPropertySelector.VariablesViewControl.mCache.SequenceContext;
            mSpecifySequenceExpression.Context = mContext.AsPropertyObject();

            // Other functionality.
            SetLayout();
        }

        /// <summary>
        /// Goes through SetSequenceExpression, so the text is evaluated outside edit time and the
        /// group list and variables view are refreshed.
        /// </summary>
        public void UpdateTargetSequence(string sequenceLookup)
        {
            mSpecifySequenceExpression.Text = sequenceLookup;
            SetSequenceExpression(mSpecifySequenceExpression.Text);
        }

        /// <summary>
        /// Rebuilds every row from GroupDetailsCollection in order, so a row's Index always equals
        /// its group index; other methods rely on this. The selected row index, defaulting to 0, is
        /// remembered and restored only if it is still in range. For example, if row 4 was selected
        /// and only 3 groups remain, no row is selected afterwards.
        /// </summary>
        private void UpdateGroupList(bool fromPropertyChecked)
        {
            int currentSelectedItemIndex = 0;
            if (mGroupListView.SelectedIndices.Count > 0)
            {
                currentSelectedItemIndex = mGroupListView.SelectedIndices[0];
            }
            mGroupListView.Items.Clear();
            List<int> listIndicesToBeCleared = new List<int>();
            List<int> listIndicesToBeSelected = new List<int>();
            int groupCount = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails.Count;
            for (int groupIndex = 0; groupIndex < groupCount; groupIndex++)
            {
                ListViewItem itemLVI = new ListViewItem();
                mGroupListView.Items.Add(itemLVI);

                //to check group enabled or not
                bool groupDisplayed = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.DoesGroupHaveSequence(itemLVI.Index, mSequenceFilterExpression);
                // An all-sequences filter enables every group, even one that does not contain the
                // sequence.
                if (NI_PropertyLoaderAdvanceOptionsControl.IsAllSequences(mSequenceFilterExpression))
                {
                    groupDisplayed = true;
                }
                if (groupDisplayed)
                {
                    itemLVI.Tag = GroupEnabled;
                }
                else
                {
                    itemLVI.Tag = GroupDisabled;
                    // Disabled groups are cleared in the cache at once, whatever the value of
                    // fromPropertyChecked.
                    mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.UpdateSelectionForGroup(itemLVI.Index, CheckState.Unchecked);
                }

                if (mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails.ElementAt(groupIndex).GroupName.Equals(string.Empty) == false)
                {
                    itemLVI.Text = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails.ElementAt(groupIndex).GroupName;
                    CheckState groupCheckState = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GetGroupStateImport(itemLVI.Index);
                    SetImageKey(itemLVI, groupCheckState);
                    // Indeterminate groups go into neither list, so their partial selection is
                    // left as it is in the cache.
                    if (groupCheckState != CheckState.Indeterminate)
                    {
                        if (groupCheckState == CheckState.Checked)
                        {
                            listIndicesToBeSelected.Add(itemLVI.Index);
                        }
                        else if (groupCheckState == CheckState.Unchecked)
                        {
                            listIndicesToBeCleared.Add(itemLVI.Index);
                        }
                    }

                }
                else
                {
                    itemLVI.Text = "Default Group";
                    CheckState groupCheckState = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GetGroupStateImport(itemLVI.Index);
                    SetImageKey(itemLVI, groupCheckState);

                    if (groupCheckState != CheckState.Indeterminate)
                    {
                        if (groupCheckState == CheckState.Checked)
                        {
                            listIndicesToBeSelected.Add(itemLVI.Index);
                        }
                        else if (groupCheckState == CheckState.Unchecked)
                        {
                            listIndicesToBeCleared.Add(itemLVI.Index);
                        }
                    }
                }
            }
            // Unless the rebuild came from a property check, each fully checked or unchecked group
            // state is written back to the cache.
            if (!fromPropertyChecked)
            {
                foreach (int index in listIndicesToBeCleared)
                {
                    mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.UpdateSelectionForGroup(index, CheckState.Unchecked);
                }
                foreach (int index in listIndicesToBeSelected)
                {
                    mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.UpdateSelectionForGroup(index, CheckState.Checked);
                }
            }
            if (currentSelectedItemIndex < mGroupListView.Items.Count)
            {
                mGroupListView.Items[currentSelectedItemIndex].Selected = true;
            }
        }

        /// <summary>
        /// Clicking the header checks or unchecks all rows. For a Disabled row, the cache is set
        /// first and SetImageKey then clears it again, so disabled groups always end unchecked. The
        /// selector is refreshed only when a filter other than ShowAllProperties is active.
        /// </summary>
        private void mGroupListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            PropertySelector propertySelector = mPropertySelector;
            using (new AutoWaitCursor())
            {
                if (clicked == CheckedStates.Unchecked || clicked == PartiallyChecked)
                {
                    clicked = CheckedStates.Checked;
                    state = CheckBoxState.CheckedNormal;
                    foreach (ListViewItem item in mGroupListView.Items)
                    {
                        mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.UpdateSelectionForGroup(item.Index, CheckState.Checked);
                        SetImageKey(item, CheckState.Checked);
                    }
                    Invalidate();
                }
                else
                {
                    // Recording PartiallyChecked after unchecking all means the next header click
                    // checks all rows.
                    clicked = PartiallyChecked;
                    state = CheckBoxState.UncheckedNormal;
                    foreach (ListViewItem item in mGroupListView.Items)
                    {
                        mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.UpdateSelectionForGroup(item.Index, CheckState.Unchecked);
                        SetImageKey(item, CheckState.Unchecked);
                    }
                    Invalidate();
                }
                propertySelector.RaisePropertyCheckedEvent();
                if (mCache.SelectedFilter != FilterOptions.ShowAllProperties)
                {
                    propertySelector.RefreshPropertySelector(true, false);
                }
                mGroupListView.Refresh();
            }
        }

        /// <summary>
        /// Derives the header box from the row image keys. It starts from item 0, and any
        /// disagreement or partial row gives Mixed. For example, Checked, Checked, UnChecked gives
        /// Mixed. An empty list keeps the default of CheckedNormal.
        /// </summary>
        private CheckBoxState GetHeaderCheckBoxState()
        {
            int count = mGroupListView.Items.Count;
            CheckBoxState checkBoxState = CheckBoxState.CheckedNormal;
            if (count == 0)
            {
                return checkBoxState;
            }

            if (mGroupListView.Items[0].ImageKey.Equals(Partial))
            {
                checkBoxState = CheckBoxState.MixedNormal;
            }
            else if (mGroupListView.Items[0].ImageKey.Equals(UnChecked))
            {
                checkBoxState = CheckBoxState.UncheckedNormal;
            }
            else if (mGroupListView.Items[0].ImageKey.Equals(Checked))
            {
                checkBoxState = CheckBoxState.CheckedNormal;
            }

            // Returns at the first row that is partial or disagrees with row 0.
            for (int i = 1; i < count; i++)
            {
                ListViewItem item = mGroupListView.Items[i];
                if (item.ImageKey.Equals(Partial))
                {
                    return CheckBoxState.MixedNormal;
                }
                if (item.ImageKey.Equals(UnChecked) && checkBoxState == CheckBoxState.CheckedNormal)
                {
                    return CheckBoxState.MixedNormal;
                }
                if (item.ImageKey.Equals(Checked) && checkBoxState == CheckBoxState.UncheckedNormal)
                {
                    return CheckBoxState.MixedNormal;
                }
            }
            return checkBoxState;
        }

        #region ListView Drawing
        /// <summary>
        /// Paints only the background and selection highlight; the checkbox and text are painted in
        /// DrawSubItem.
        /// </summary>
        private void mGroupListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Item.Selected)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            }
        }

        /// <summary>
        /// The checkbox state is computed at paint time from the group's selected and total lookup
        /// strings and written back to ImageKey, so clicks and the header read the last painted
        /// state. For example, 2 of 5 gives Partial, 5 of 5 gives Checked, and 0 of 5 gives
        /// UnChecked.
        /// </summary>
        private void mGroupListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            Point p = new Point(e.Bounds.Location.X + 1, e.Bounds.Location.Y + 1);
            bool groupDisplayed = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.DoesGroupHaveSequence(e.Item.Index, mSequenceFilterExpression);
            Graphics g = e.Graphics;
            CheckBoxState state = CheckBoxState.MixedNormal;

            if (groupDisplayed)
            {
                int selectedLookupStringCount = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails[e.Item.Index].SelectedLookUpStrings.Count;
                int totalLookUpStringsCount = mPropertySelector.VariablesViewControl.mCache.GroupDetailsCollection.GroupDetails[e.Item.Index].AllLookUpStrings.Count;

                if (selectedLookupStringCount == totalLookUpStringsCount)
                {
                    if (selectedLookupStringCount != 0)
                    {
                        state = CheckBoxState.CheckedNormal;
                        mGroupListView.Items[e.Item.Index].ImageKey = Checked;
                    }
                    else if (mGroupListView.Items[e.Item.Index].ImageKey == Checked)
                    {
                        state = CheckBoxState.CheckedNormal;
                    }
                    else
                    {
                        state = CheckBoxState.UncheckedNormal;
                    }
                }
                else if (selectedLookupStringCount == 0)
                {
                    state = CheckBoxState.UncheckedNormal;
                    mGroupListView.Items[e.Item.Index].ImageKey = UnChecked;
                }
                else
                {
                    state = CheckBoxState.MixedNormal;
                    mGroupListView.Items[e.Item.Index].ImageKey = Partial;
                }
            }
            else
            {
                // A group without the filter sequence is drawn greyed out and recorded as
                // UnChecked.
                state = CheckBoxState.UncheckedDisabled;
                mGroupListView.Items[e.Item.Index].ImageKey = UnChecked;
            }

            CheckBoxRenderer.DrawCheckBox(g, p, state);

            // The text starts 13 pixels right of the cell edge so it clears the checkbox drawn at
            // the cell's top left.
            float x = e.Bounds.X + 13;
            float y = e.Bounds.Y + 1;
            float width = e.Bounds.Width;
            float height = e.Bounds.Height;

            var rectf = new RectangleF(x, y, width, height);
            Brush itemBrush = mGroupListView.Enabled ? new SolidBrush(SystemColors.ControlText) : new SolidBrush(SystemColors.GrayText);
            g.DrawString(e.Item.Text, e.Item.Font, itemBrush, rectf);
        }

        private void mGroupListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawBackground();

            // A control's ClientRectangle always starts at (0,0), so the header box is drawn at
            // (1,1).
            Point p = new Point(this.ClientRectangle.Location.X + 1, this.ClientRectangle.Location.Y + 1);

            // Updates clicked from the header state each time the header is painted. A fully
            // checked header makes the next click uncheck all rows, and a mixed header makes it
            // check all rows.
            state = GetHeaderCheckBoxState();

            if (state == CheckBoxState.CheckedNormal)
            {
                clicked = CheckedStates.Checked;
            }
            else if (state == CheckBoxState.UncheckedDisabled)
            {
                clicked = CheckedStates.Unchecked;
            }
            else if (state == CheckBoxState.MixedNormal)
            {
                clicked = PartiallyChecked;
            }

            CheckBoxRenderer.DrawCheckBox(e.Graphics, p, state);

            float x = e.Bounds.X + 13;
            float y = e.Bounds.Y + 1;
            float width = e.Bounds.Width;
            float height = e.Bounds.Height;

            var rectf = new RectangleF(x, y, width, height);
            Brush itemBrush = mGroupListView.Enabled ? new SolidBrush(SystemColors.ControlText) : new SolidBrush(SystemColors.GrayText);
            e.Graphics.DrawString(e.Header.Text, e.Font, itemBrush, rectf);
        }
        #endregion

        #endregion
    }
}
