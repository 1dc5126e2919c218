/*
 * A user control that lets the user pick an Excel worksheet for the selected property loader
 * source. Initialize must run first, because every later call reads the parent panel it stores for
 * the translator, engine, selected steps and source index. RefreshContents rebinds the combo box
 * to the worksheet property of the current source. Opening the drop-down resolves the source file
 * and refills the list with that workbook's sheet names when the file has changed. Committing a
 * value shows an error icon when the text matches no listed sheet.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.SeqEdit4.SeqEditSupport;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public partial class PropertyLoaderExcelSpecificOptions : UserControl
    {
        /// <summary>
        /// Relative to one source element; for source 0, RefreshPropertySpecifiers binds
        /// "PropertyLoaderSources[0].Options.PluginSpecific.Worksheet".
        /// </summary>
        public const string WorksheetName = "Options.PluginSpecific.Worksheet";

        #region Member Variable(s)

        /// <summary>
        /// Parent panel of this control
        /// </summary>
        private NI_PropertyLoaderAdvancedConfigurationControl mParentPanel;

        /// <summary>
        /// Stores the file path of the Excel file used to fill the mWorksheetCombobox
        /// </summary>
        private string mPreviousFilePath = "";

        /// <summary>
        /// Stores the names of all the Excel WorkSheets under the Excel file
        /// </summary>
        private List<string> mWorksheetNames;
        #endregion

        public PropertyLoaderExcelSpecificOptions()
        {
            InitializeComponent();
        }

        #region Helper function(s)

        /// <summary>
        /// Usable only after Initialize has set mParentPanel.
        /// </summary>
        NationalInstruments.TestStand.SeqEdit.Support.ITranslator Translator
        {
            get { return mParentPanel.Translator; }
        }

        public void Initialize(NI_PropertyLoaderAdvancedConfigurationControl parentPanel)
        {
            mParentPanel = parentPanel;
            // Initialize and translate labels
            mWorksheetNameLabel.Text = Translator.Translate("WORKSHEET_NAME");
            mWorksheetCombobox.CommandDescription = Translator.Translate("CHANGE_WORKSHEET");
            mWorksheetCombobox.HighlightNonDefaultValues = false;

            // Initialize Error provider
            mWorksheetNameErrorProvider.Icon = TSImages.ImageToIcon(TSImages.ImageList.Images["Error.ico"]);
        }

        /// <summary>
        /// Populates the mWorksheetCombobox with WorkSheet names from the Excel file path selected in the mSourceCombobox
        /// </summary>
        private void FillWorkSheetName()
        {
            string fileLocation = string.Empty;
            // The stored location is an expression, so the raw text is read first and evaluated
            // below.
            mParentPanel.SelectedSteps.GetPropertyAccessor("PropertyLoaderSources.[" + mParentPanel.SelectedSource.ToString() + "].Options.CommonOptions.Source.Location").TryGetValue(out fileLocation);
            PropertyObject tempPropertyObject = null;
            try
            {
                // Evaluating the expression in the edit context turns it into the actual path
                // string.
                tempPropertyObject = mParentPanel.SelectedSteps.EditManager.EditContext.AsPropertyObject().EvaluateEx(fileLocation, 2);
                if (tempPropertyObject != null)
                {
                    fileLocation = tempPropertyObject.GetValString("", 0);
                }
            }
            catch
            {
                // Any evaluation failure leaves an empty location, which FindFile below then has
                // to resolve.
                fileLocation = "";
            }

            string resolvedPath = string.Empty;
            // Worksheet names are read again on every drop-down so that a change of source file
            // is picked up.
            mWorksheetNames = null;
            if (mWorksheetNames == null)
            {
                List<ComboBoxItem> mWorkSheetList = new List<ComboBoxItem>();
                bool filefound = false;
                // Sheet names are read only when FindFile resolves the location to an existing
                // file path.
                if (mParentPanel.Engine.FindFile(fileLocation, out resolvedPath, out filefound,
                                                (FindFilePromptOptions)3, (FindFileSearchListOptions)3,
                                                false, mParentPanel.SelectedSteps.EditManager.EditContext.SequenceFile))
                {
                    mWorksheetNames = ExcelUtility.GetExcelWorkSheetNames(mParentPanel.Engine, resolvedPath);
                }

                if (mWorksheetNames == null)
                {
                    // A missing file or unreadable workbook leaves the current combo box items
                    // untouched.
                    return;
                }

                // Each item is inserted at index 0 below, so reversing first restores the workbook
                // order: sheets A, B, C become C, B, A, and inserting each at the front gives A,
                // B, C.
                mWorksheetNames.Reverse();
                // The list is rebuilt only when the resolved path differs, ignoring case, from the
                // last one loaded. Because mPreviousFilePath starts empty, the first successful
                // read always fills the list.
                if (!MiscUtil.StringEqualsIgnoreCase(resolvedPath, mPreviousFilePath))
                {
                    foreach (string worksheetName in mWorksheetNames)
                    {
                        mWorkSheetList.Add(new ComboBoxItem { ItemIndex = 0, DisplayText = worksheetName, EnumValue = "", ImageIndex = -1 });
                    }
                    //delete all items
                    mWorksheetCombobox.Items.Clear();
                    // Recording the path lets later drop-downs for the same file skip the rebuild.
                    mPreviousFilePath = resolvedPath;

                    foreach (ComboBoxItem item in mWorkSheetList)
                    {
                        mWorksheetCombobox.Items.InsertItem(item.ItemIndex, new NationalInstruments.TestStand.SeqEdit.Support.TSComboBoxItem(item.DisplayText, item.DisplayText, item.ImageIndex));
                    }
                }
            }
        }

        public void RefreshContents(SequenceContext context)
        {
            // The binding is refreshed before the value is redrawn, so the shown value belongs to
            // the currently selected source.
            RefreshPropertySpecifiers(mParentPanel.SelectedSource);
            mWorksheetCombobox.RefreshControlValue();
        }

        private void RefreshPropertySpecifiers(int selectedSource)
        {
            mWorksheetCombobox.PropertySpecifier = PropertyObjectCollectionBase.GetPropertySpecifier("PropertyLoaderSources[" + selectedSource.ToString() + "]." + WorksheetName);

        }
        #endregion

        #region UserControl Event(s)
        private void mWorksheetCombobox_DropDown(object sender, EventArgs e)
        {
            FillWorkSheetName();
        }

        private void SetError()
        {
            string message = string.Empty;
            mWorksheetNameErrorProvider.Clear();
            // SelectedIndex -1 means the text matches no list entry. Empty text and an unknown
            // name get different messages.
            if (this.mWorksheetCombobox.SelectedIndex == -1)
            {
                if (string.IsNullOrEmpty(this.mWorksheetCombobox.Text))
                {
                    message = Translator.Translate("WORKSHEET_NAME_EMPTY");
                }
                else
                {
                    message = Translator.Translate("INVALID_WORKSHEET");
                }
            }
            // A valid selection produces no message, so the Clear above leaves no icon.
            if (!message.Equals(string.Empty))
            {
                mWorksheetNameErrorProvider.SetError(this.mWorksheetCombobox, message);
                mWorksheetNameErrorProvider.SetIconAlignment(this.mWorksheetCombobox, ErrorIconAlignment.TopRight);
            }
        }

        private void mWorksheetCombobox_CommittedValue(object sender, EventArgs e)
        {
            // The control is refreshed before SetError inspects its selection and text.
            mWorksheetCombobox.RefreshControlValue();
            SetError();
        }
        #endregion
    }
}
