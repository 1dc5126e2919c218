/*
 * Modal dialog that hosts a RuleEditorControl and, when it closes, keeps or drops the control's
 * pending edits: an OK result applies them and a Cancel result reverts them. Initialize runs the
 * control's own initialization and localizes the form's texts, so it is called after construction
 * and before the dialog is shown. Each of the export and import buttons runs a nested dialog, and
 * import is followed by a refresh of the editor's views. F1 help is passed on to the control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AnalyzerUI.RuleEditor
{
	public partial class EditSystemRulesDialog : Form
	{
        public EditSystemRulesDialog()
        {
            InitializeComponent();
        }

        public void Initialize() 
        {
            mRuleEditorControl.Initialize();
            Utilities.LocalizeStrings(this, "ANALYZER_SYSTEM_RULES_DIALOG");
        }

        /// <summary>
        /// We need to override this method because KeyEventHandler is not usable to handle enabling edit builtin.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // The form has KeyPreview set, so this override sees the keys even when a child
            // control has focus; all three modifiers together with Insert are needed to toggle
            // built-in editing.
            if ((e.Control) && (e.Alt) && (e.Shift) && (e.KeyCode == Keys.Insert))    
            {
                mRuleEditorControl.ToggleEditBuiltin();
            }
        
            base.OnKeyDown(e);
        }

        public IDictionary<string, string> RenamedRuleIds
        {
            get { return mRuleEditorControl.RenamedRuleIds; }
        }

		#region Form cleanup code

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);

            // Results other than OK and Cancel leave the control's pending changes neither applied
            // nor reverted.
            if (DialogResult == DialogResult.Cancel)
            {
                mRuleEditorControl.RevertChanges();
            }
            else if (DialogResult == DialogResult.OK)
            {
                mRuleEditorControl.ApplyChanges();
            }
        }
        
		#endregion
        #region Export/Import rules
        private void mExportItemsButton_Click(object sender, EventArgs e)
        {
            using (ExportToFileDialog ExportDialog = new ExportToFileDialog())
            {
                ExportDialog.Initialize();
                ExportDialog.ShowDialog();
            }
        }

        private void mImportItemsButton_Click(object sender, EventArgs e)
        {
            using (ImportFromFileDialog ImportDialog = new ImportFromFileDialog())
            {
                ImportDialog.Initialize();
                ImportDialog.ShowDialog();

                // The import dialog's result is not checked, so the views are refreshed however
                // that dialog was closed.
                mRuleEditorControl.RefreshViews();
            }
        }
        #endregion

        private void EditSystemRulesDialog_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            mRuleEditorControl.DisplayHelpTopic();
        }
	}


}
