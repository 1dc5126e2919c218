/*
 * Shows a modal dialog that edits an object's attributes through an AttributesVariablesView.
 * Display packs its arguments into a DisplayParams, runs DisplayImpl on an STA thread, and reads
 * the cancel and modified results back from that same object. The constructor translates the form,
 * sets the title, applies read-only mode from a bit in the options, and places the view in the
 * middle row of the layout table. On Load, a location queued by the engine for the next dialog is
 * resolved against the object and selected in the view.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using d3 = NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Shared.TSDotNetLib.ThemeServices;
using NationalInstruments.TestStand.TSDotNetUIControls;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class AttributesDialog : Form
    {
        /// <summary>
        /// This bit in dlgOptions opens the dialog read-only: controls are set read-only, OK is
        /// disabled, and the view refuses edits.
        /// </summary>
        private const int SeqAttrReadOnly = 0x20000;

        /// <summary>
        /// Carries inputs into the thread delegate and results back out, because out parameters
        /// cannot be assigned from the single object argument of ParameterizedThreadStart.
        /// </summary>
        private class DisplayParams
        {
            public d3.Engine Engine;
            public d3.PropertyObject Object;
            public d3.PropertyObjectFile File;
            public string DialogTitle;
            public int DialogOptions;

            public bool Cancelled;
            public bool ModifiedFile;
        }

        public static void Display(
            d3.Engine engine,
            d3.PropertyObject obj,
            d3.PropertyObjectFile file,
            string dlgTitle,
            int dlgOptions,
            out bool cancelled,
            out bool modifiedFile)
        {
            // We display the dialog in a STA thread to ensure that OLE drag and drop works.
            DisplayParams args = new DisplayParams();
            args.Engine = engine;
            args.Object = obj;
            args.File = file;
            args.DialogTitle = dlgTitle;
            args.DialogOptions = dlgOptions;

            MiscUtil.CallInStaThread(new ParameterizedThreadStart(DisplayImpl), args);

            // These values are read only after CallInStaThread returns, so they reflect whatever
            // DisplayImpl stored in args.
            cancelled = args.Cancelled;
            modifiedFile = args.ModifiedFile;
        }

        private static void DisplayImpl(object parameters)
        {
            DisplayParams args = (DisplayParams)parameters;

            MiscUtil.InitializeApplicationToUseGDITextRendering();

            using (AttributesDialog dlg = new AttributesDialog(args.Engine, args.Object, args.File, args.DialogTitle, args.DialogOptions))
            {
                using (new MakeModal(args.Engine))
                {
                    UIStyler.ApplyStyle(dlg);

                    // Any result other than Cancel, including OK, counts as not cancelled.
                    // ModifiedFile comes from the view whether or not the user cancelled.
                    args.Cancelled = (dlg.ShowDialog() == DialogResult.Cancel);
                    args.ModifiedFile = dlg.ModifiedFile;
                }
            }
        }

        public AttributesVariablesView VariablesViewControl
        {
            get
            {
                return mVariablesViewControl;
            }
        }

        private d3.Engine mEngine;
        private d3.PropertyObjectFile mFile;
        private d3.PropertyObject mObject;
        private AttributesVariablesView mVariablesViewControl;

        private IContainer components;
        private Button mHelpButton;
        private Button mCancelButton;
        private Button mOKButton;
        private Label mNamespaceNoteLabel;
        private TableLayoutPanel mTableLayoutPanel;

        public AttributesDialog(
            d3.Engine engine,
            d3.PropertyObject obj,
            d3.PropertyObjectFile file,
            string dlgTitle,
            int dlgOptions)
        {
            bool readOnly = false;

            InitializeComponent();

            mEngine = engine;
            mFile = file;
            mObject = obj;

            // Translation must come before the %1 replacement below, because the title's resource
            // key is only turned into text containing %1 here.
            MiscUtil.Translate(mEngine, "ATTRIBUTES", this);
            DialogEditSupport.HandleIEditSupportKeys(this);

            string objName = obj.Name;

            // When the object is the data root of its file, found by comparing what an empty
            // lookup returns on each, the title shows the file's display name instead of the
            // object's name.
            d3.PropertyObjectFile objParent = mObject.Parent as d3.PropertyObjectFile;
            if (objParent != null && objParent.Data.GetPropertyObject("", 0) == mObject.GetPropertyObject("", 0))
                objName = objParent.DisplayName;

            this.Text = this.Text.Replace("%1", objName);

            // A non-empty caller title replaces the translated one entirely. The title must not be
            // null, since its Length is read.
            if (dlgTitle.Length > 0)
                this.Text = dlgTitle;

            if ((dlgOptions & SeqAttrReadOnly) != 0)
            {
                readOnly = true;
                MiscUtil.SetReadOnly(this);
                mOKButton.Enabled = false;
            }

            // Row 1 of the table is left empty by InitializeComponent for this view, which spans
            // all three columns between the note label and the buttons.
            mVariablesViewControl = new AttributesVariablesView(mEngine, mObject, file, readOnly);
            mVariablesViewControl.Dock = DockStyle.Fill;
            mTableLayoutPanel.SetColumnSpan(this.VariablesViewControl, 3);
            mTableLayoutPanel.Controls.Add(this.VariablesViewControl, 0, 1); // We don't need to call Add() on this.Controls as well because this statement is there transitively.
            mVariablesViewControl.TabIndex = mTableLayoutPanel.TabIndex;
        }

        public bool ModifiedFile
        {
            get
            {
                return mVariablesViewControl.ModifiedFile;
            }
        }

        private void AttributesDialog_Load(object sender, EventArgs e)
        {
            string initialLocation;
            int initialSearchElement;
            int initialSelStart;
            int initialSelLength;

            // An empty location string means nothing was queued, and the dialog opens with no
            // selection.
            mEngine.GetLocationForNextDialog(out initialLocation, out initialSearchElement, out initialSelStart, out initialSelLength, true);

            if (initialLocation.Length > 0)
            {
                d3.Locations locations = mEngine.NewLocations();

                d3.PropertyObjectElements searchElement = MiscUtil.SearchElementToPropertyObjectElement(initialSearchElement);

                d3.Location loc = null;

                // Type definitions need a type location tied to the file, while other objects take
                // a file location. Either way, the queued lookup is appended to the path the
                // location starts with.
                if (mObject.IsTypeDefinition)
                    loc = locations.AddTypeLocationByObject(mFile, mObject, searchElement, initialSelStart, initialSelLength);
                else
                    loc = locations.AddFileLocationByObject(mObject, searchElement, initialSelStart, initialSelLength);

                loc.AttributesPath = MiscUtil.AddLookupStrings(loc.AttributesPath, initialLocation);
                // We still also need to set PropertyPath and PropertyPathWithNames so that they'll be relative to the file root
                // and not to the attributes root.
                loc.PropertyPath = MiscUtil.AddLookupStrings(loc.PropertyPath, initialLocation);
                loc.PropertyPathWithNames = MiscUtil.AddLookupStrings(loc.PropertyPathWithNames, initialLocation);

                mVariablesViewControl.GotoLocation(locations);
            }
        }

        private void AttributesDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Marking the event handled stops the default help processing, so F1 shows the same
            // topic as the Help button.
            hlpevent.Handled = true;

            mHelpButton_Click(sender, new EventArgs());
        }

        private void mHelpButton_Click(object sender, EventArgs e)
        {
            TSHelpManager.DisplayHelpTopic(mEngine, 592);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Button and label texts are resource keys that MiscUtil.Translate replaces in the
        /// constructor. The table has a fixed 62-pixel note row, a stretching middle row and a
        /// 40-pixel button row.
        /// </summary>
        private void InitializeComponent()
        {
            this.mHelpButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.mOKButton = new System.Windows.Forms.Button();
            this.mNamespaceNoteLabel = new System.Windows.Forms.Label();
            this.mTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.mTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mHelpButton
            // 
            this.mHelpButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mHelpButton.Location = new System.Drawing.Point(3, 358);
            this.mHelpButton.Name = "mHelpButton";
            this.mHelpButton.Size = new System.Drawing.Size(75, 23);
            this.mHelpButton.TabIndex = 5;
            this.mHelpButton.Text = "HELP";
            this.mHelpButton.Click += new System.EventHandler(this.mHelpButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mCancelButton.Location = new System.Drawing.Point(600, 358);
            this.mCancelButton.Name = "mCancelButton";
            this.mCancelButton.Size = new System.Drawing.Size(74, 23);
            this.mCancelButton.TabIndex = 4;
            this.mCancelButton.Text = "CANCEL";
            // 
            // mOKButton
            // 
            this.mOKButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.mOKButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOKButton.Location = new System.Drawing.Point(519, 358);
            this.mOKButton.Name = "mOKButton";
            this.mOKButton.Size = new System.Drawing.Size(74, 23);
            this.mOKButton.TabIndex = 3;
            this.mOKButton.Text = "ok";
            // 
            // mNamespaceNoteLabel
            // 
            this.mNamespaceNoteLabel.AutoSize = true;
            this.mTableLayoutPanel.SetColumnSpan(this.mNamespaceNoteLabel, 3);
            this.mNamespaceNoteLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mNamespaceNoteLabel.Location = new System.Drawing.Point(3, 0);
            this.mNamespaceNoteLabel.Name = "mNamespaceNoteLabel";
            this.mNamespaceNoteLabel.Size = new System.Drawing.Size(671, 62);
            this.mNamespaceNoteLabel.TabIndex = 1;
            this.mNamespaceNoteLabel.Text = "NAMESPACE_EXPLANATION";
            // 
            // mTableLayoutPanel
            // 
            this.mTableLayoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.mTableLayoutPanel.ColumnCount = 3;
            this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 81F));
            this.mTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.mTableLayoutPanel.Controls.Add(this.mNamespaceNoteLabel, 0, 0);
            this.mTableLayoutPanel.Controls.Add(this.mOKButton, 1, 2);
            this.mTableLayoutPanel.Controls.Add(this.mCancelButton, 2, 2);
            this.mTableLayoutPanel.Controls.Add(this.mHelpButton, 0, 2);
            this.mTableLayoutPanel.Location = new System.Drawing.Point(12, 12);
            this.mTableLayoutPanel.Name = "mTableLayoutPanel";
            this.mTableLayoutPanel.RowCount = 3;
            this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 62F));
            this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.mTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.mTableLayoutPanel.Size = new System.Drawing.Size(677, 384);
            this.mTableLayoutPanel.TabIndex = 2;
            // 
            // AttributesDialog
            // 
            this.AcceptButton = this.mOKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(709, 414);
            this.Controls.Add(this.mTableLayoutPanel);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(717, 448);
            this.Name = "AttributesDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ATTRIBUTES_DIALOG_TITLE";
            this.Load += new System.EventHandler(this.AttributesDialog_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.AttributesDialog_HelpRequested);
            this.mTableLayoutPanel.ResumeLayout(false);
            this.mTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
