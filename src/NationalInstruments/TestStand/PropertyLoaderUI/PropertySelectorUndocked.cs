/*
 * Shows a modal Property Selector dialog that wraps the embedded selector control, the OK, Cancel
 * and Help buttons, and the help topic. The constructor stores the sequence context and builds the
 * controls. ShowUndockedPropertySelector then loads the embedded control from the cache and
 * options, subscribes the selector's PropertyChecked handler to the cache event, and blocks in
 * ShowDialog. When the form closes, that handler is unsubscribed, keyboard hooks are removed and
 * the control's Sequence is copied out, so callers read Sequence after ShowDialog returns.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public class PropertySelectorUndocked : Form
    {
        private TSButton mOkButton;
        private TSButton mHelpButton;
        private PropertySelectorUndockedImportControl mPropertySelectorUndocked;
        private TSButton mCancelButton;

        private SequenceContext mSequenceContext;
        /// <summary>
        /// Resolved through mSequenceContext on every read, so it needs the context set in the
        /// constructor to be non-null.
        /// </summary>
        private Engine mEngine
        {
            get
            {
                return mSequenceContext.Engine;
            }
        }

        /// <summary>
        /// Set only in FormClosing, from the embedded control; before the dialog closes it holds
        /// whatever the caller assigned.
        /// </summary>
        public string Sequence { get; set; }

        public PropertySelectorUndocked(SequenceContext sequenceContext)
        {
            mSequenceContext = sequenceContext;

            TSImages.Initialize(sequenceContext.Engine);
            InitializeComponent();

            Icon = MiscUtil.GetIconFromTSIconFile(MiscUtil.IconStrings.TestStand, sequenceContext.Engine);

            // The designer client size is 863x511, so the user can shrink the dialog down to
            // 500x350 but no further.
            MinimumSize = new Size(500, 350);
        }

        /// <summary>
        /// mCache is expected to be a CacheClass, because its SearchString is read through an
        /// as-cast below. Of the parameters, file, mCache, translator, sequenceLookup and the two
        /// PropertyObject options are used.
        /// </summary>
        public void ShowUndockedPropertySelector(PropertyObjectFile file, string sourceId, ICache mCache,
            ITranslator translator, string sequence, string sequenceLookup,
            PropertyObject pluginSpecificOption, PropertyObject propertyLoaderSourceObject)
        {
            mPropertySelectorUndocked.Initialize(mSequenceContext, translator, false);
            mPropertySelectorUndocked.RefreshVariablesView(file, mCache);
            mPropertySelectorUndocked.UpdateTargetSequence(sequenceLookup);

            //extracting plugin specific option from Property Selector control
            mPropertySelectorUndocked.PluginSpecificObject = pluginSpecificOption;

            mPropertySelectorUndocked.PropertyLoaderSourceObject = propertyLoaderSourceObject;

            mPropertySelectorUndocked.UpdateGroupsVisibilty(mCache.PluginId, mCache.SourceLocation, mCache.AliasLocation, mCache.UseAlias, mCache.SequenceContext, false);
            mPropertySelectorUndocked.PropertySelector.SetSearchTextInTextBox((mCache as CacheClass).SearchString);

            // Checked and Unchecked events binded. Will be unbinded in form closing, because it the property loader view is removed, they will encounter NPE
            mPropertySelectorUndocked.PropertySelector.VariablesViewControl.mCache.PropertyChecked += new PropertySelectorItemChecked(mPropertySelectorUndocked.PropertySelector.PropertyChecked);

            // Showing PropertySelector
            ShowDialog();
        }

        #region UI Events

        /// <summary>
        /// OK is the AcceptButton and Cancel is the CancelButton, so Enter and Esc map to them.
        /// FormClosing and HelpRequested are also wired here, which ties cleanup and F1 help to
        /// this form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertySelectorUndocked));
            this.mCancelButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mOkButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mHelpButton = new NationalInstruments.TestStand.SeqEdit.Support.TSButton();
            this.mPropertySelectorUndocked = new NationalInstruments.TestStand.PropertyLoaderUI.PropertySelectorUndockedImportControl();
            this.SuspendLayout();
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(783, 476);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.TabIndex = 1;
            this.mCancelButton.Text = "Cancel";
            this.mCancelButton.UseVisualStyleBackColor = true;
            this.mCancelButton.Click += new System.EventHandler(this.mCancelButton_Click);
            this.mCancelButton.FlatAppearance.BorderSize = 1;
            // 
            // mOkButton
            // 
            this.mOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.mOkButton.Location = new System.Drawing.Point(702, 476);
            this.mOkButton.Name = "mOkButton";
            this.mOkButton.Size = new System.Drawing.Size(75, 23);
            this.mOkButton.TabIndex = 0;
            this.mOkButton.Text = "OK";
            this.mOkButton.UseVisualStyleBackColor = true;
            this.mOkButton.Click += new System.EventHandler(this.mOkButton_Click);
            this.mOkButton.FlatAppearance.BorderSize = 1;
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.Location = new System.Drawing.Point(6, 476);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 2;
            this.mHelpButton.Text = "Help";
            this.mHelpButton.UseVisualStyleBackColor = true;
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            this.mHelpButton.FlatAppearance.BorderSize = 1;
            // 
            // mPropertySelectorUndocked
            // 
            this.mPropertySelectorUndocked.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mPropertySelectorUndocked.Location = new System.Drawing.Point(6, 3);
            this.mPropertySelectorUndocked.Name = "mPropertySelectorUndocked";
            this.mPropertySelectorUndocked.Size = new System.Drawing.Size(852, 467);
            this.mPropertySelectorUndocked.TabIndex = 3;
            // 
            // PropertySelectorUndocked
            // 
            this.AcceptButton = this.mOkButton;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(863, 511);
            this.Controls.Add(this.mPropertySelectorUndocked);
            this.Controls.Add(this.mHelpButton);
            this.Controls.Add(this.mOkButton);
            this.Controls.Add(this.mCancelButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PropertySelectorUndocked";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Property Selector";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PropertySelectorUndocked_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.PropertySelectorUndocked_HelpRequested);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Events for Ok button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mOkButton_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it, which raises FormClosing and runs
            // the cleanup there.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Events for Cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mCancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Removal builds a new delegate over the same target and method, which delegate equality
        /// matches, so the subscription made in ShowUndockedPropertySelector is removed.
        /// </summary>
        private void PropertySelectorUndocked_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Checked and Unchecked events unbinded
            mPropertySelectorUndocked.PropertySelector.VariablesViewControl.mCache.PropertyChecked -= new PropertySelectorItemChecked(mPropertySelectorUndocked.PropertySelector.PropertyChecked);

            //unhooking event regarding keyboard events
            mPropertySelectorUndocked.UnhookEvent();

            //updating the Sequence property
            Sequence = mPropertySelectorUndocked.Sequence;
        }

        /// <summary>
        /// Event for the Help button
        /// </summary>
        private void mHelpButton_Click(object sender, EventArgs e)
        {
            DisplayUndockedPropertySelectorHelp();
        }

        /// <summary>
        /// Displays the help topic of the undocked property selector
        /// </summary>
        private void DisplayUndockedPropertySelectorHelp()
        {
            TSHelpManager.DisplayHelpTopic(mEngine, 2814);
        }

        /// <summary>
        /// F1 and the Help button share the same help display path.
        /// </summary>
        private void PropertySelectorUndocked_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            DisplayUndockedPropertySelectorHelp();
        }

        #endregion
    }
}
