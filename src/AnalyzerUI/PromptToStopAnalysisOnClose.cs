/*
 * Asks, on close, whether to stop the analyses still running in a list of analyzer managers, then
 * waits for them to stop. Initialize must be called before showing; if no manager is analyzing at
 * load, the dialog closes at once with OK. Stop asks running managers to stop and polls every 100
 * ms. If analysis is still running after 50 ticks, or every stop was already pending at
 * Initialize, the dialog offers Abort instead, which aborts every manager and closes with OK.
 * Cancel closes with Cancel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AnalyzerUI
{
    public partial class PromptToStopAnalysisOnClose : Form
    {
        /// <summary>
        /// Total wait in milliseconds before Abort is offered; 5000 / 100 gives 50 ticks.
        /// </summary>
        private const int cTimeToWaitForStop = 5000;
        private const int cIntervalToCheckForStop = 100;
        /// <summary>
        /// Ticks counted since Stop was pressed; the wait ends when this reaches 50.
        /// </summary>
        private int mNumTicks;
        private IList<AnalyzerUIManager> mAnalyzerManagers;

        public PromptToStopAnalysisOnClose()
        {
            this.InitializeComponent();
        }

        public void Initialize(IList<AnalyzerUIManager> analyzerManagers, String message)
        {
            mAnalyzerManagers = analyzerManagers;

            // A null message keeps the designer's label text.
            if (message != null)
            {
                mMessageLabel.Text = message;
            }

            mPictureBox.Image = SystemIcons.Information.ToBitmap();

            Text = Utilities.MessageBoxCaption;

            Utilities.LocalizeStrings(this, "ANALYZER_PROMPT_TO_STOP_DIALOG");

            // If every manager already has a stop pending, the dialog opens offering Abort instead
            // of Stop.
            if (IsStopPending)
            {
                SwitchToAbortMode();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Nothing is running, so the dialog closes with OK before it appears.
            if (!IsAnalyzing)
            {
                this.DialogResult = DialogResult.OK;
                Close();
                return;
            }
            base.OnLoad(e);
        }
        /// <summary>
        /// True only if every manager has a stop pending; an empty list gives true.
        /// </summary>
        private bool IsStopPending
        {
            get
            {
                bool result = true;
                foreach (AnalyzerUIManager analyzer in mAnalyzerManagers)
                {
                    if (!analyzer.IsStopPending)
                    {
                        result = false;
                        break;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// True if any manager is analyzing; an empty list gives false.
        /// </summary>
        private bool IsAnalyzing
        {
            get
            { 
                bool result = false;
                foreach (AnalyzerUIManager analyzer in mAnalyzerManagers)
                {
                    if (analyzer.IsAnalyzing)
                    {
                        result = true;
                        break;
                    }
                }
                return result;
            }
        }

        private void StopAnalysis()
        {
            foreach (AnalyzerUIManager analyzer in mAnalyzerManagers)
            {
                if (analyzer.IsAnalyzing)
                {
                    analyzer.StopAnalysis();
                }
            }
        }

        private void AbortAnalysis()
        {
            foreach (AnalyzerUIManager analyzer in mAnalyzerManagers)
            {
                analyzer.AbortAnalysis();
            }
        }

        /// <summary>
        /// Abort takes the Stop button's place, and the warning icon and stop-failed message
        /// replace the prompt.
        /// </summary>
        private void SwitchToAbortMode()
        {
            mPictureBox.Image = SystemIcons.Warning.ToBitmap();
            mMessageLabel.Text = Utilities.LocalizeString("STOP_FAILED_MESSAGE", "ANALYZER_PROMPT_TO_STOP_DIALOG");
            mAbortButton.Location = mStopButton.Location;
            mAbortButton.Visible = true;
            mStopButton.Visible = false;
        }

        private void mTimer_Tick(object sender, EventArgs e)
        {
            // Analysis finished within the wait, so the dialog closes with OK.
            if (!IsAnalyzing)
            {
                this.DialogResult = DialogResult.OK;
                Close();
            }

            ++mNumTicks;
            // The equality test matches once, on the 50th tick after about 5 seconds, and then the
            // timer stops.
            if (mNumTicks == cTimeToWaitForStop / cIntervalToCheckForStop)
            {
                mTimer.Stop();
                SwitchToAbortMode();
            }
        }

        private void mStopButton_Click(object sender, EventArgs e)
        {
            // Disabled so Stop can't be pressed again while the dialog waits.
            mStopButton.Enabled = false;
            StopAnalysis();
            mMessageLabel.Text = Utilities.LocalizeString("WAITING_FOR_ANALYSIS_TO_STOP_MESSAGE", "ANALYZER_PROMPT_TO_STOP_DIALOG");
            mTimer.Interval = cIntervalToCheckForStop;
            mTimer.Start();
        }

        /// <summary>
        /// Abort button handler: every manager is aborted, and the button's DialogResult.OK then
        /// closes the dialog.
        /// </summary>
        private void mCloseButton_Click(object sender, EventArgs e)
        { 
            AbortAnalysis();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
