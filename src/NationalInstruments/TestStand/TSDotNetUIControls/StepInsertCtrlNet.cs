namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    using System;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    using NationalInstruments.TestStand.Interop.API;

    /// <summary>
    /// The step insertion palette: the engine's step types above, the templates file below. Picking an
    /// item asks the host whether the selected file may be edited and then raises InsertStep with a new step.
    /// </summary>
    [
    Guid("8B0F2C61-4E7A-4D3B-9A51-6C2E0D7F1A34"),
    ClassInterface(ClassInterfaceType.None),
    ProgId("NationalInstruments.TestStand.TSDotNetUIControls.StepInsertCtrlNet"),
    ComSourceInterfaces(typeof(DStepInsertCtrlNet)),
    ComVisible(true)
    ]
    public class StepInsertCtrlNet : UserControl, IStepInsertCtrlNet
    {
        /// <summary>
        /// The templates file lives in the engine's configuration folder.
        /// </summary>
        public const string TemplatesFileName = "Templates.xml";

        public enum PaletteMode
        {
            StepTypesAndTemplates,
            TemplatesOnly
        }

        public class InsertStepEventArgs : EventArgs
        {
            private Step mNewStep;
            private string mName;

            public InsertStepEventArgs(Step newStep, string name)
            {
                mNewStep = newStep;
                mName = name;
            }

            /// <summary>
            /// The step to insert: a new instance of the picked step type, or a copy of the picked template.
            /// </summary>
            public Step NewStep
            {
                get
                {
                    return mNewStep;
                }
            }

            /// <summary>
            /// The name of the picked step type or template.
            /// </summary>
            public string Name
            {
                get
                {
                    return mName;
                }
            }
        }

        public class EditEventArgs : EventArgs
        {
            private PropertyObjectFile mFile;

            public EditEventArgs(PropertyObjectFile file)
            {
                mFile = file;
                // Defaults to true, so when no handler is attached the edit is allowed.
                CanEdit = true;
            }

            public PropertyObjectFile File
            {
                get
                {
                    return mFile;
                }
            }

            /// <summary>
            /// The host sets this false to refuse the edit.
            /// </summary>
            public bool CanEdit { get; set; }
        }

        /// <summary>
        /// The templates list: a category node for each container of the templates file, a leaf for each step.
        /// </summary>
        public class TemplatesViewNet : TreeView
        {
            /// <summary>
            /// A null templates object only clears the list, so the view shows nothing rather than
            /// stale templates.
            /// </summary>
            public void Fill(PropertyObject templates)
            {
                BeginUpdate();
                Nodes.Clear();
                if (templates != null)
                    AddTemplates(Nodes, templates);
                EndUpdate();
            }

            private static void AddTemplates(TreeNodeCollection nodes, PropertyObject container)
            {
                // Steps become leaves carrying the step in Tag; any other sub-property becomes a
                // category and is walked recursively. InsertSelectedItem relies on only leaves
                // having a Tag.
                for (int i = 0, count = container.GetNumSubProperties(""); i < count; i++)
                {
                    PropertyObject item = container.GetNthSubProperty("", i, 0);
                    // Names are used as keys but are not required to be unique; duplicate names
                    // give duplicate nodes.
                    TreeNode node = nodes.Add(item.Name, item.Name);
                    if (item is Step)
                        node.Tag = item;
                    else
                        AddTemplates(node.Nodes, item);
                }
            }
        }

        /// <summary>
        /// The IO configurations list; the host's IO configuration framework fills it.
        /// </summary>
        public class IOConfigurationsViewNet : ListBox
        {
        }

        public delegate void InsertStepEventHandler(InsertStepEventArgs e);
        public delegate void EditEventHandler(EditEventArgs e);
        public delegate void StepInsertEventHandler(EventArgs e);

        public event StepInsertEventHandler UpdateSelectionInAdapterComboBox;
        public event InsertStepEventHandler InsertStep;
        public event EditEventHandler CanEditActiveSequenceFile;
        public event StepInsertEventHandler TypesModified;

        private Engine mEngine;
        private PropertyObjectFile mTemplatesFile;
        private PropertyObjectFile mSelectedFile;
        private PaletteMode mMode;
        private string[] mStepTypeNames;
        private SplitContainer mSplitContainer;
        private TreeView mStepTypesView;
        private TreeView mActiveView;
        private TemplatesViewNet mTemplatesView;
        private IOConfigurationsViewNet mIOConfigurationsView;

        public StepInsertCtrlNet()
        {
            mStepTypesView = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
            mTemplatesView = new TemplatesViewNet { Dock = DockStyle.Fill, HideSelection = false };
            mIOConfigurationsView = new IOConfigurationsViewNet { Dock = DockStyle.Bottom, Visible = false };
            mSplitContainer = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            mSplitContainer.Panel1.Controls.Add(mStepTypesView);
            mSplitContainer.Panel2.Controls.Add(mTemplatesView);
            Controls.Add(mSplitContainer);
            Controls.Add(mIOConfigurationsView);
            mStepTypesView.NodeMouseDoubleClick += OnNodeMouseDoubleClick;
            mTemplatesView.NodeMouseDoubleClick += OnNodeMouseDoubleClick;
            mStepTypesView.AfterSelect += OnAfterSelect;
            mTemplatesView.AfterSelect += OnAfterSelect;
        }

        public IntPtr WndHandle
        {
            get
            {
                return Handle;
            }
        }

        public TemplatesViewNet TemplatesViewControl
        {
            get
            {
                return mTemplatesView;
            }
        }

        public PropertyObjectFile SelectedFile
        {
            get
            {
                return mSelectedFile;
            }
            set
            {
                mSelectedFile = value;
            }
        }

        public PropertyObjectFile TemplatesFile
        {
            get
            {
                return mTemplatesFile;
            }
        }

        public PaletteMode Mode
        {
            get
            {
                return mMode;
            }
            set
            {
                mMode = value;
                // Only the step types panel is collapsed here; switching back to
                // StepTypesAndTemplates expands it again, while the templates panel is left as it
                // was.
                mSplitContainer.Panel1Collapsed = value == PaletteMode.TemplatesOnly;
            }
        }

        /// <summary>
        /// While true, picking an item inserts nothing.
        /// </summary>
        public bool PreventEditing { get; set; }

        public bool IOConfigurationTabVisible
        {
            get
            {
                return mIOConfigurationsView.Visible;
            }
            set
            {
                mIOConfigurationsView.Visible = value;
            }
        }

        public IOConfigurationsViewNet IOConfigurationsViewControl
        {
            get
            {
                return mIOConfigurationsView;
            }
        }

        public void Initialize(Engine engine, NationalInstruments.TestStand.Interop.UI.Executions executions, PaletteMode mode)
        {
            mEngine = engine;
            // Set before filling so that TemplatesOnly already hides the step types.
            Mode = mode;
            string templatesPath = Path.Combine(engine.GetTestStandPath(TestStandPaths.TestStandPath_Config), TemplatesFileName);
            bool fileWasRead;
            // When the file does not exist, a new empty properties file stands in. TemplatesFile
            // is then non-null after Initialize, and the templates list is empty.
            mTemplatesFile = File.Exists(templatesPath)
                ? engine.ReadPropertyObjectFile(templatesPath, out fileWasRead, TypeConflictHandlerTypes.ConflictHandler_Prompt, 0)
                : engine.NewPropertyObjectFile(PropertyObjectFileTypes.PropertyObjectFileType_Properties);
            mTemplatesView.Fill(mTemplatesFile.Data);
            // Rebuilds from the engine rather than reusing names cached before a Cleanup.
            UpdateStepTypesTreeNodes(false);
        }

        public void Cleanup()
        {
            mStepTypesView.Nodes.Clear();
            mTemplatesView.Nodes.Clear();
            mIOConfigurationsView.Items.Clear();
            // Cleared so the next UpdateStepTypesTreeNodes rebuilds the names. With mEngine null,
            // InsertSelectedItem and UpdateStepTypesTreeNodes return early until Initialize is
            // called again.
            mStepTypeNames = null;
            mActiveView = null;
            mTemplatesFile = null;
            mSelectedFile = null;
            mEngine = null;
        }

        /// <summary>
        /// Lists the step types the engine offers for insertion.
        /// </summary>
        public void UpdateStepTypesTreeNodes(bool useCacheIfExists)
        {
            // Before Initialize or after Cleanup the list is left unchanged.
            if (mEngine == null)
                return;
            // The cache is reused only when the caller allows it and names were already read. Type
            // changes always pass false so the list reflects the engine.
            if (!useCacheIfExists || mStepTypeNames == null)
            {
                // The insert-step menu's MenuItems array supplies the names, read by offset in
                // menu order.
                PropertyObject items = mEngine.GetInsertStepMenuStructure(null, 0).GetPropertyObject("MenuItems", 0);
                mStepTypeNames = new string[items.GetNumElements()];
                for (int i = 0; i < mStepTypeNames.Length; i++)
                    mStepTypeNames[i] = items.GetValStringByOffset(i, 0);
            }
            mStepTypesView.BeginUpdate();
            mStepTypesView.Nodes.Clear();
            foreach (string name in mStepTypeNames)
                mStepTypesView.Nodes.Add(name, name);
            mStepTypesView.EndUpdate();
        }

        public void UpdateForTypeAddedOrRemoved(bool added, PropertyObject type, PropertyObjectFile propertyObjectFile)
        {
            UpdateStepTypesTreeNodes(false);
            // Raised after the list is rebuilt, so handlers see the new step types.
            if (TypesModified != null)
                TypesModified(EventArgs.Empty);
        }

        public void UpdateForChangedType(PropertyObject type)
        {
            UpdateStepTypesTreeNodes(false);
            if (TypesModified != null)
                TypesModified(EventArgs.Empty);
        }

        public void FileClosed(int fileId)
        {
            // Only the selected file is forgotten; closing any other file has no effect.
            // Afterwards the host is asked about a null file.
            if (mSelectedFile != null && mSelectedFile.Id.ToString() == fileId.ToString(CultureInfo.InvariantCulture))
                mSelectedFile = null;
        }

        public void Enable()
        {
            Enabled = true;
        }

        public void Disable()
        {
            Enabled = false;
        }

        public void UpdateSelectionForAdapterToolbar()
        {
            if (UpdateSelectionInAdapterComboBox != null)
                UpdateSelectionInAdapterComboBox(EventArgs.Empty);
        }

        public void RefreshAdapterToolbar()
        {
            UpdateSelectionForAdapterToolbar();
        }

        /// <summary>
        /// Picks the step type or template selected last: asks the host whether the selected file may be
        /// edited, then raises InsertStep. Returns true if a step was offered for insertion.
        /// </summary>
        public bool InsertSelectedItem()
        {
            // mActiveView is the view where a node was selected last, not necessarily the focused
            // one. It stays null until the first selection, so nothing is inserted before that.
            TreeNode node = mActiveView != null ? mActiveView.SelectedNode : null;
            if (node == null || mEngine == null || PreventEditing || !Enabled)
                return false;
            Step newStep;
            // A step type node creates a new step of that type with the engine's default adapter.
            if (node.TreeView == mStepTypesView)
                newStep = mEngine.NewStep(mEngine.DefaultAdapter, node.Text);
            else if (node.Tag is PropertyObject)
                newStep = (Step)((PropertyObject)node.Tag).Clone("", 0);
            else
                return false;

            // The step is created before the host is asked; if the host refuses, the step is
            // dropped and InsertStep is not raised.
            EditEventArgs editArgs = new EditEventArgs(mSelectedFile);
            if (CanEditActiveSequenceFile != null)
                CanEditActiveSequenceFile(editArgs);
            if (!editArgs.CanEdit)
                return false;
            if (InsertStep != null)
                InsertStep(new InsertStepEventArgs(newStep, node.Text));
            // True means the step was offered for insertion, even when no InsertStep handler is
            // attached.
            return true;
        }

        private void OnAfterSelect(object sender, TreeViewEventArgs e)
        {
            mActiveView = (TreeView)sender;
        }

        /// <summary>
        /// Setting SelectedNode raises AfterSelect when the selection changes, which points
        /// mActiveView at the clicked view before inserting.
        /// </summary>
        private void OnNodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            ((TreeView)sender).SelectedNode = e.Node;
            InsertSelectedItem();
        }

        public void ReSize(int cx, int cy)
        {
            Size = new Size(cx, cy);
        }

        /// <summary>
        /// Tab moves from the step types to the templates and Shift+Tab back; past either end the host
        /// moves the focus.
        /// </summary>
        public bool HandleTab(bool shiftKeyPressed)
        {
            // Returns true only when focus moved. When the target panel is collapsed, the host
            // moves the focus out of the control instead.
            if (!shiftKeyPressed && mStepTypesView.Focused && !mSplitContainer.Panel2Collapsed)
                return mTemplatesView.Focus();
            if (shiftKeyPressed && mTemplatesView.Focused && !mSplitContainer.Panel1Collapsed)
                return mStepTypesView.Focus();
            return false;
        }

        public bool HandleDialogKeys(int keyPressed)
        {
            // Enter inserts only while the focus is inside this control, so Enter in other windows
            // is left to them.
            if (keyPressed == (int)Keys.Enter && ContainsFocus)
                return InsertSelectedItem();
            return false;
        }

        public void Focus(bool tabKeyPressed, bool shiftTabKeyPressed)
        {
            // Shift+Tab enters from the end, so the templates get focus. They also get it when the
            // step types are collapsed.
            if (shiftTabKeyPressed || mSplitContainer.Panel1Collapsed)
                mTemplatesView.Focus();
            else
                mStepTypesView.Focus();
        }

        /// <summary>
        /// The layout is "ratio;stepTypesExpanded;templatesExpanded".
        /// </summary>
        public string GetLayoutAsString()
        {
            // For example "0.25;True;False". The invariant culture keeps the decimal point a
            // period whatever the user's locale.
            return string.Format(CultureInfo.InvariantCulture, "{0};{1};{2}", GetSplitterRatio(), IsStepTypesExpanded(), IsTemplatesOrConfigsExpanded());
        }

        public void SetLayoutAsString(string layout)
        {
            string[] parts = (layout ?? "").Split(';');
            float ratio;
            // A malformed layout is ignored entirely and the current layout is kept.
            if (parts.Length != 3 || !float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out ratio))
                return;
            SetSplitterRatio(ratio);
            // Compared against bool.TrueString exactly, so any other text, including "true",
            // collapses the panel.
            mSplitContainer.Panel1Collapsed = parts[1] != bool.TrueString;
            // The templates panel stays expanded whenever the step types are collapsed, so a
            // layout never hides both lists.
            mSplitContainer.Panel2Collapsed = parts[2] != bool.TrueString && !mSplitContainer.Panel1Collapsed;
        }

        public void SetSplitterRatio(float ratio)
        {
            // The ratio is of the height left after the splitter, e.g. height 404 with splitter 4
            // and ratio 0.25 gives a distance of 100.
            int height = mSplitContainer.Height - mSplitContainer.SplitterWidth;
            // Ratios of 0 or 1 and beyond, or a control with no height yet, leave the splitter
            // where it is.
            if (height > 0 && ratio > 0 && ratio < 1)
                mSplitContainer.SplitterDistance = (int)(ratio * height);
        }

        public float GetSplitterRatio()
        {
            int height = mSplitContainer.Height - mSplitContainer.SplitterWidth;
            // Falls back to 0.5 while the control has no usable height, e.g. before it is laid
            // out.
            return height > 0 ? (float)mSplitContainer.SplitterDistance / height : 0.5f;
        }

        public void ExpandStepTypes()
        {
            mSplitContainer.Panel1Collapsed = false;
        }

        public void CollapseStepTypes()
        {
            mSplitContainer.Panel1Collapsed = true;
        }

        public void ExpandTemplates()
        {
            mSplitContainer.Panel2Collapsed = false;
        }

        public void CollapseTemplates()
        {
            mSplitContainer.Panel2Collapsed = true;
        }

        public bool IsStepTypesExpanded()
        {
            return !mSplitContainer.Panel1Collapsed;
        }

        public bool IsTemplatesOrConfigsExpanded()
        {
            return !mSplitContainer.Panel2Collapsed;
        }

        public void SetFocusOnIOConfiguration(string ioConfigName)
        {
            int index = mIOConfigurationsView.FindStringExact(ioConfigName);
            // An unknown name does nothing; the list is not shown.
            if (index < 0)
                return;
            IOConfigurationTabVisible = true;
            mIOConfigurationsView.SelectedIndex = index;
            mIOConfigurationsView.Focus();
        }

        public void NotifyIOConfigurationViewForCleanup()
        {
            mIOConfigurationsView.Items.Clear();
        }
    }
}
