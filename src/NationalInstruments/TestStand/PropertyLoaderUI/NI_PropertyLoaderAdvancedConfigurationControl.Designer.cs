using System.Windows.Forms;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    partial class NI_PropertyLoaderAdvancedConfigurationControl 
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mSplitContainer = new NationalInstruments.TestStand.SeqEdit.Support.TSSplitContainer();
            this.mTreeView = new System.Windows.Forms.TreeView();
            this.mPropertyLoaderOptionsUserControl = new PropertyLoaderUI.NI_PropertyLoaderAdvanceOptionsControl();
            this.mPropertyPanelControl = new NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).BeginInit();
            this.mSplitContainer.Panel1.SuspendLayout();
            this.mSplitContainer.Panel2.SuspendLayout();
            this.mSplitContainer.SuspendLayout();
            this.SuspendLayout();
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
            this.mSplitContainer.Panel1.Controls.Add(this.mTreeView);
            // 
            // mSplitContainer.Panel2
            // 
            this.mSplitContainer.Panel2.AutoScroll = true;
            this.mSplitContainer.Panel2.Controls.Add(this.mPropertyLoaderOptionsUserControl);
            this.mSplitContainer.Size = new System.Drawing.Size(752, 230);
            this.mSplitContainer.SplitterDistance = 156;
            this.mSplitContainer.SplitterWidth = 1;
            this.mSplitContainer.TabIndex = 1;
            // 
            // mTreeView
            // 
            this.mTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mTreeView.FullRowSelect = true;
            this.mTreeView.HideSelection = false;
            this.mTreeView.Location = new System.Drawing.Point(0, 0);
            this.mTreeView.Name = "mTreeView";
            this.mTreeView.Size = new System.Drawing.Size(156, 230);
            this.mTreeView.TabIndex = 0;
            this.mTreeView.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.mTreeView_DrawNode);
            this.mTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.mTreeView_AfterSelect);
            // 
            // mPropertyLoaderOptionsUserControl
            // 
            this.mPropertyLoaderOptionsUserControl.AutoScroll = true;
            this.mPropertyLoaderOptionsUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mPropertyLoaderOptionsUserControl.Location = new System.Drawing.Point(0, 0);
            this.mPropertyLoaderOptionsUserControl.Name = "mPropertyLoaderOptionsUserControl";
            this.mPropertyLoaderOptionsUserControl.Size = new System.Drawing.Size(595, 230);
            this.mPropertyLoaderOptionsUserControl.TabIndex = 0;
            // 
            // mPropertyPanelControl
            // 
            this.mPropertyPanelControl.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.mPropertyPanelControl.AutomaticStateHandling = false;
            this.mPropertyPanelControl.BackColor = System.Drawing.SystemColors.Window;
            this.mPropertyPanelControl.Location = new System.Drawing.Point(316, 47);
            this.mPropertyPanelControl.Name = "mPropertyPanelControl";
            this.mPropertyPanelControl.ScrollPosition = new System.Drawing.Point(0, 0);
            this.mPropertyPanelControl.Size = new System.Drawing.Size(672, 203);
            this.mPropertyPanelControl.TabIndex = 0;
            // 
            // NI_PropertyLoaderAdvancedConfigurationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mSplitContainer);
            this.Controls.Add(this.mPropertyPanelControl);
            this.Name = "NI_PropertyLoaderAdvancedConfigurationControl";
            this.Size = new System.Drawing.Size(752, 230);
            this.mSplitContainer.Panel1.ResumeLayout(false);
            this.mSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.mSplitContainer)).EndInit();
            this.mSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private NationalInstruments.TestStand.SeqEdit.Support.StepSettingsPanel mStepSettingsPanel = null;
        private NationalInstruments.TestStand.SeqEdit.Support.PropertyPanelControl mPropertyPanelControl;
        private NationalInstruments.TestStand.SeqEdit.Support.TSSplitContainer mSplitContainer;
        private NationalInstruments.TestStand.SeqEdit.Support.PropertyArrayPropertyPanelManager mPropertyPanelManager = null;
        private TreeView mTreeView;
        private NI_PropertyLoaderAdvanceOptionsControl mPropertyLoaderOptionsUserControl;
        /// <summary>
        /// To be updated when the tree node is stepped off. Used to restore the selection of the source
        /// </summary>
        private int mPreviouslySelectedNode;
        private NodeType mPreviouslySelectedSubNode;
        /// <summary>
        /// Pointer to the custom controls for various plugins. 
        /// Each plugin as of now has a UserControl associated with it which will be loaded 
        /// in the right part of the split container if the user selects a source of that
        /// plugin type
        /// </summary>
        UserControl PluginSpecificOptions;

        /// <summary>
        /// This is used to hold the current variables as part of the custom tree nodes.
        /// One for storing type of node and the other for storing the kind of node that
        /// is being displayed.
        /// </summary>
        internal class CustomTreeNode : TreeNode
        {
            public NodeType Type;
            public CustomTreeNode(NodeType type)
            {
                Type = type;
            }
        }

        /// <summary>
        /// The enumeration type to store the nodes that can be selected.
        /// </summary>
        public enum NodeType
        {
            Source,
            Option,
            PluginSpecificOption
        }
        ///<summary>
        /// These hold the plugin ids of the supported source types.
        ///</summary>
        public const string CSVPluginId = @"41DC9DED-3DD3-4F46-89E2-BA08B660973B";
        public const string TXTPluginId = @"28EE5C36-0A80-4E4D-BFB9-19FE8A294614";
        public const string EXCELPluginId = @"B4334892-570C-43CA-8170-D403522BB71F";
        public const string DatabasePluginId = @"76806EE6-BD0D-41AE-A58B-B3809508C92B";
        public const string LegacyDatabasePluginId = @"AD1C0092-ED09-4411-B608-E8DB10377A34";
        public const string LegacyTXTPluginId = @"3AC92D5E-4729-45A6-8782-DFF0BEE61398";
        public const string LecacyCSVPluginId = @"E713C9AC-B38F-4069-A53A-23246302E16A";
        public const string LegacyEXCELPluginId = @"F0FB00A1-4C07-48EB-91B0-FADA53B589A8";
  
        /// <summary>
        /// Since the two plugins namely csv and txt has the same custom control, we need to define
        /// the plugin specific options differently. 
        /// </summary>
        public const string CSVPluginFormat = "NI Comma Delimited Text (*.csv)";
        public const string CSVPluginImportOptionType = "NI_CSVFileImportOptions";
        public const string CSVPluginExportOptionType = "NI_CSVFileExportOptions";

        /// <summary>
        /// Name of the object that holds the plugin-specific options.
        /// </summary>
        public const string PluginSpecificOptionsObjectName = "PluginSpecific";

        /// <summary>
        /// This object is the reference point to where we are setting the Shared and Plugin-specific options.
        /// </summary>
        public const string OptionsLookup = "Options";

        /// <summary>
        /// This object is the reference point to where we are setting the Plugin-specific options.
        /// PluginSpecificLookup = OptionsLookup.PluginSpecificOptionsObjectName
        /// </summary>
        public const string PluginSpecificLookup = OptionsLookup + "." + "PluginSpecific";
        /// <summary>
        /// This is just a normal storage place for the hardcoded word "Options" string. Used just for the code readability purpose.
        /// </summary>
        public const string Options = "Options";

        /// <summary>
        /// Same as above, just a normal variable used in place of the "PluginSpecificOption" string
        /// </summary>
        public const string PluginSpecificOption = "Plugin Options";
    }
}
