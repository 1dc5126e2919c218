/*
 * Panel holding the decimal-point combo box for CSV and text file sources. The designer
 * constructor builds the controls. Initialize must then be called with the advanced configuration
 * control before anything else, because Translator and RefreshContents read it. RefreshContents
 * rebinds the combo box to whichever source the parent has selected and reloads its value.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.SeqEdit4.SeqEditSupport;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// This panel displays the commonly used options for our file plugins
    /// </summary>
    public class PropertyLoaderCSVandTXTSpecificOptions : UserControl
    {
        TSLabel mDecimalPointLabel;
        TSComboBox mDecimalPointCombobox;


        /// <summary>
        /// We keep a reference to the top level control
        /// </summary>
        NI_PropertyLoaderAdvancedConfigurationControl mParentPanel;

        /// <summary>
        /// The default constructor is required by the designer.
        /// </summary>
        public PropertyLoaderCSVandTXTSpecificOptions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads through mParentPanel, so it throws a NullReferenceException if used before
        /// Initialize assigns the panel.
        /// </summary>
        ITranslator Translator
        {
            get
            {
                return mParentPanel.Translator;
            }
        }

        private void InitializeComponent()
        {

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertyLoaderCSVandTXTSpecificOptions));
            this.mDecimalPointLabel = new TSLabel();
            this.mDecimalPointCombobox = new TSComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.mDecimalPointCombobox)).BeginInit();
            this.SuspendLayout();
            // 
            // mDecimalPointLabel
            // 
            this.mDecimalPointLabel.Location = new System.Drawing.Point(14, 19);
            this.mDecimalPointLabel.Name = "mDecimalPointLabel";
            this.mDecimalPointLabel.Size = new System.Drawing.Size(93, 13);
            this.mDecimalPointLabel.TabIndex = 0;
            this.mDecimalPointLabel.Text = "DECIMAL_POINT";
            // 
            // mDecimalPointCombobox
            // 
            this.mDecimalPointCombobox.Location = new System.Drawing.Point(118, 17);
            this.mDecimalPointCombobox.Name = "mDecimalPointCombobox";
            this.mDecimalPointCombobox.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("mDecimalPointCombobox.OcxState")));
            this.mDecimalPointCombobox.Size = new System.Drawing.Size(250, 19);
            this.mDecimalPointCombobox.TabIndex = 1;
            this.mDecimalPointCombobox.CommandDescription = "CHANGE_DECIMAL_POINT";
            this.mDecimalPointCombobox.Changed += new NationalInstruments.TestStand.Interop.Controls.Ax._TSComboBoxEvents_ChangedEventHandler(this.mDecimalPointCombobox_Changed);

            // 
            // PropertyLoaderCSVandTXTSpecificOptions
            // 
            this.Controls.Add(this.mDecimalPointCombobox);
            this.Controls.Add(this.mDecimalPointLabel);
            this.Name = "PropertyLoaderCSVandTXTSpecificOptions";
            this.Size = new System.Drawing.Size(636, 230);
            ((System.ComponentModel.ISupportInitialize)(this.mDecimalPointCombobox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public const string DecimalPoint = "Options.PluginSpecific.DecimalPoint";

        public void Initialize(NI_PropertyLoaderAdvancedConfigurationControl parentPanel)
        {
            mParentPanel = parentPanel;

            mDecimalPointLabel.Text = Translator.Translate("DECIMAL_POINT");
            mDecimalPointCombobox.HighlightNonDefaultValues = false;
            mDecimalPointCombobox.CommandDescription = this.Translator.Translate("CHANGE_DECIMAL_POINT");

            // Each item is inserted at its own ItemIndex and carries the display text, enum value
            // and image index supplied by the shared utility.
            foreach (ComboBoxItem comboBoxItem in CSVandTXTUtility.GetCSVandTXTComboBoxItems(parentPanel.Engine))
            {
                mDecimalPointCombobox.Items.InsertItem(comboBoxItem.ItemIndex,
                    new TSComboBoxItem(comboBoxItem.DisplayText, comboBoxItem.EnumValue, comboBoxItem.ImageIndex));
            }
        }

        private void RefreshPropertySpecifiers(int selectedSource)
        {
            // Builds the path for the selected source: source 2 gives
            // PropertyLoaderSources[2].Options.PluginSpecific.DecimalPoint, whose suffix matches
            // the DecimalPoint constant.
            mDecimalPointCombobox.PropertySpecifier = PropertyObjectCollectionBase.GetPropertySpecifier("PropertyLoaderSources[" + Convert.ToString(selectedSource) + "].Options.PluginSpecific.DecimalPoint");
        }

        public void RefreshContents(NationalInstruments.TestStand.Interop.API.SequenceContext context)
        {
            RefreshPropertySpecifiers(mParentPanel.SelectedSource);
            mDecimalPointCombobox.RefreshControlValue();
        }
        private void mDecimalPointCombobox_Changed(object sender, NationalInstruments.TestStand.Interop.Controls.Ax._TSComboBoxEvents_ChangedEvent e)
        {
            // Re-reads the bound value after an edit so the control shows what is now stored.
            mDecimalPointCombobox.RefreshControlValue();
        }
    }
}
