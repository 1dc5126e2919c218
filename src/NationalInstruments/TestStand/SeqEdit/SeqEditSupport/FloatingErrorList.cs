using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.SeqEditSupport
{
    internal partial class FloatingErrorList : ShadowedForm
    {
        /// <summary>
        /// Checked on each access, not cached for the lifetime of the form.
        /// </summary>
        private bool IsRunningInSequenceEditor => MiscUtil.IsSequenceEditor();

        private ParametricSweepParametersUserControl mParentPanel;
        private PropertyObjectFile mCurrentFile;
        private string mCurrentStepLookup;

        private static readonly string SWEEP_RANGE = "SweepRange";
        private static readonly string PARAMETER_NAME = "Name";

        internal FloatingErrorList(ParametricSweepParametersUserControl parentPanel)
        {
            InitializeComponent();

            // The designer also subscribes Click and KeyDown, so both handlers run twice per click
            // or key press; DoubleClick is subscribed only here.
            mErrorList.Click += ErrorList_Click;
            mErrorList.DoubleClick += ErrorList_Click;
            mErrorList.KeyDown += ErrorList_KeyDown;

            mParentPanel = parentPanel;

            UIStyleClass UIStyleClass = new UIStyleClass();
            System.Drawing.Color selectedBackground = System.Drawing.ColorTranslator.FromWin32(UIStyleClass.SelectedBackgroundColor);
            System.Drawing.Color selectedForeground = System.Drawing.ColorTranslator.FromWin32(UIStyleClass.SelectedForegroundColor);

            mErrorList.Columns[0].DefaultCellStyle.SelectionBackColor = selectedBackground;
            mErrorList.Columns[1].DefaultCellStyle.SelectionBackColor = selectedBackground;
            mErrorList.Columns[0].DefaultCellStyle.SelectionForeColor = selectedForeground;
            mErrorList.Columns[1].DefaultCellStyle.SelectionForeColor = selectedForeground;

            // These two rows are added just to force the row heights to be measured once; they
            // carry no Tag and stay visible until ClearList runs.
            mErrorList.Rows.Add(new object[] { TSImages.ImageList.Images["Warning.ico"], "workaround for drawing issue" });
            mErrorList.Rows.Add(new object[] { TSImages.ImageList.Images["Warning.ico"], "the row sizes are calculated incorrectly the first time. This should fix that" });
            mErrorList.AutoResizeRows();
        }

        private void ErrorList_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ProcessSelection();
            }
            if (e.KeyCode == Keys.Escape)
            {
                Hide();
            }
        }

        private void ProcessSelection()
        {
            if (mErrorList.SelectedRows.Count > 0 && mCurrentFile != null)
            {
                var tag = mErrorList.SelectedRows[0].Tag;
               
                // Every row must carry a SweepErrorInfo tag; selecting one of the untagged
                // placeholder rows throws on this cast.
                SweepLoopUtilities.SweepErrorInfo info = (SweepLoopUtilities.SweepErrorInfo)tag;
                
                // A negative index means the error has no parameter, so the list just closes.
                if (info.ParameterIndex >= 0)
                {
                    Locations locations = mParentPanel.Engine.NewLocations();

                    //default to the parameter itself if no location is provided
                    string fileLocation = mCurrentStepLookup + ".Parameters[" + info.ParameterIndex + "]";

                    //if we're pointing at a particular value, we need to select the appropriate panel
                    bool sweepRangeLocation = String.IsNullOrEmpty(info.Location);
                    // SweepRange, an empty location and Name all point at the parameter itself, so
                    // no sub-path is added for them.
                    bool valueLocation = String.Equals(info.Location, SWEEP_RANGE);
                    bool isParameterName = String.Equals(info.Location, PARAMETER_NAME);
                    if (!sweepRangeLocation && !valueLocation && !isParameterName)
                    {
                        fileLocation += "." + info.Location;
                    }

                    // For a Name location the parameter's name is selected; for all others its
                    // value is selected.
                    locations.AddFileLocation(mCurrentFile, fileLocation, isParameterName ? PropertyObjectElements.PropertyObjectElements_Name : PropertyObjectElements.PropertyObjectElements_Value, 0, -1);

                    //the panel might be collapsed
                    bool locationFound = false;
                    // Only specific sub-locations can be jumped to, and only in the sequence
                    // editor, because other hosts hide these locations.
                    if(!sweepRangeLocation && !valueLocation && IsRunningInSequenceEditor)
                    {
                        locations.GotoLocation(1);
                        locationFound = locations.LocationFound;
                    }

                    //we need to cover for a couple of cases
                    //1.   in the TestStand UI Editor all locations are hidden, so the above code fails to show us it
                    //    so we make the PropertyPanel select the appropriate parameter
                    //2.   in the SequenceEditor the above code either works to show us the location, or the
                    //    panel in which the location is, is collpased, so we need to take focus from
                    //    the properly panel and highlight the config panel instead
                    if(!locationFound)
                    {
                        // The fallback selects the parameter row in the panel, and a value error
                        // also highlights the configuration panel.
                        mParentPanel.PropertyPanelControl.SelectSingleRow(info.ParameterIndex);
                        if(valueLocation)
                        {
                            HighlightConfigurationControl();
                        }
                    }
                }
                // The list closes after any selection that has a file, even if no location was
                // found.
                Hide();
            }
        }

        private void HighlightConfigurationControl()
        {
            mParentPanel.SweepParameterConfigurationControl.PropertyPanelControl.Focus();
            if(mParentPanel.SweepParameterConfigurationControl.PropertyPanelControl.Visible)
            {
                // The highlight is drawn only while the panel is visible, because a collapsed
                // panel cannot show it.
                new FocusRectControl(mParentPanel.SweepParameterConfigurationControl.PropertyPanelControl, true);
            }
        }

        private void ErrorList_Click(object sender, System.EventArgs e)
        {
            ProcessSelection();
        }

        internal void UpdateItemsInList(List<SweepLoopUtilities.SweepErrorInfo> errors, PropertyObjectFile currentSequenceFile, string stepLookup)
        {
            mCurrentFile = currentSequenceFile;
            mCurrentStepLookup = stepLookup;
            // New rows are appended without clearing, so the caller must call ClearList first to
            // avoid duplicates.
            foreach (var error in errors)
            {
                string icon = (error.Type == SweepErrorType.SweepErrorType_Error) ? "Error.ico" : "Warning.ico";
                int index = mErrorList.Rows.Add(new object[] { TSImages.ImageList.Images[icon], error.ErrorSummary });
                mErrorList.Rows[index].Tag = error;
            }
        }

        internal void ClearList()
        {
            mErrorList.Rows.Clear();
        }

        internal int GetHeightForItems()
        {
            int height = 0;
            foreach (DataGridViewRow row in mErrorList.Rows)
            {
                height += row.GetPreferredHeight(row.Index, DataGridViewAutoSizeRowMode.AllCells, false);
            }
            // Adds a 4-pixel allowance to the summed row heights, presumably for the Fixed3D
            // border.
            return height + 4;
        }

        internal int GetHScrollBarHeight()
        {
            // This is the width difference, which gives the vertical scroll bar's width despite
            // the method name.
            return mErrorList.Width - mErrorList.ClientRectangle.Width;
        }

        private void FloatingErrorList_Deactivate(object sender, System.EventArgs e)
        {
            Hide();
        }

        private void FloatingErrorList_VisibleChanged(object sender, System.EventArgs e)
        {
            //not clear why setting the height is necessary, but it fixes some drawing issues
            if (Visible)
            {
                // The height is capped at the parent property panel's height; any longer list
                // scrolls.
                Height = Math.Min(mParentPanel.PropertyPanelControl.Height,
                    GetHeightForItems());
            }
            else
            {
                // Clearing these on hide makes ProcessSelection do nothing until UpdateItemsInList
                // sets them again.
                mCurrentFile = null;
                mCurrentStepLookup = null;
            }
        }     
    }

    /// <summary>
    /// Sets the ClassStyle.Shadow bit when appearing, which draws the window with a drop shadow on windows XP, Vista, and Windows 7
    /// Otherwise does nothing at all
    /// </summary>
    public class ShadowedForm : Form
    {
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // Setting the class style bit here means the shadow is applied when the window
                // handle is created.
                cp.ClassStyle |= 0x20000; //0x20000 = CS_DROPSHADOW
                return cp;
            }
        }
    }
}
