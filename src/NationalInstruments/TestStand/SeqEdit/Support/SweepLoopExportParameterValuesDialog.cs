using NationalInstruments.TestStand.Interop.API;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Cancellable Shell progress dialog for export parameter values
	/// </summary>
	public class SweepLoopExportParameterValuesDialog : Form
	{
		private readonly BackgroundWorker mWorker;
		private readonly long mMaxRows;
		private readonly ulong mRowsToExport;
		private readonly InputRecordStream mInputRecordStream;
		private readonly OutputRecordStream mOutputRecordStream;
		private readonly PropertyObject mRecord;

		private readonly Translator mTranslator;

		private IContainer components;
		private ProgressBar mExportParameterValuesProgressBar;
		private Button mCancelButton;

		/// <summary>
		/// maxRows &lt; 0 means no row limit. rowsToExport is only the denominator for the
		/// percentage.
		/// </summary>
		public SweepLoopExportParameterValuesDialog(long maxRows, UInt64 rowsToExport, InputRecordStream inStream, OutputRecordStream outStream, PropertyObject record, Translator translator)
		{
			InitializeComponent();

			mWorker = new BackgroundWorker();
			InitializeBackgroundWorkerSettings();

			mMaxRows = maxRows;
			mRowsToExport = rowsToExport;
			mInputRecordStream = inStream;
			mOutputRecordStream = outStream;
			mRecord = record;
			mTranslator = translator;

			LocalizeStrings();
		}

		#region Private Methods

		/// <summary>
		/// Instantiate and initialize the background worker
		/// </summary>
		private void InitializeBackgroundWorkerSettings()
		{
			SetWorkerProperties();
			SetWorkerEventHandlers();
		}

		/// <summary>
		/// Localizes strings to current display language
		/// </summary>
		private void LocalizeStrings()
		{
			mTranslator.Translate(this);
		}

		/// <summary>
		/// Sets the workers properties
		/// </summary>
		private void SetWorkerProperties()
		{
			mWorker.WorkerReportsProgress = true;
			mWorker.WorkerSupportsCancellation = true;
		}

        /// <summary>
        /// Sets the event handlers for the responding the background worker's events
        /// </summary>
        private void SetWorkerEventHandlers()
        {
            mWorker.DoWork += mWorker_DoWork;
            mWorker.RunWorkerCompleted += mWorker_RunWorkerCompleted;
            mWorker.ProgressChanged += mWorker_ProgressChanged;
        }

        /// <summary>
        /// Export parameters work
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event args</param>
        private void mWorker_DoWork(object sender, DoWorkEventArgs e)
		{
			var worker = sender as BackgroundWorker;

			int percentComplete = 0;
			// A negative mMaxRows removes the limit, and the loop then ends only on a read failure
			// or on cancel.
			for (var currentRowNumber = 0UL; mMaxRows < 0
							|| currentRowNumber < (ulong)mMaxRows; currentRowNumber++)
			{
				int readStatus = mInputRecordStream.ReadRecord(mRecord, "");
				// Cancellation is checked after a successful read, so the record read on a
				// cancelled pass is never written.
				if (readStatus != 0) // No more data to read
					break;

				if (worker.CancellationPending == true)
				{
					e.Cancel = true;
					break;
				}
				else
				{
					mOutputRecordStream.WriteRecord(mRecord, "");

					// Report progress as a percentage of the total task.
					var currentPercentage = Math.Min(100, (int)((currentRowNumber) / (double)mRowsToExport * 100));

					// Call report progress only when the progress is not same as the earlier one, to avoid too many calls made to progressChanged event
					if (percentComplete != currentPercentage)
					{
						// ReportProgress throws if the value is outside 0 to 100. The value is capped
						// at 100 because more rows can be read than rowsToExport.
						worker.ReportProgress(currentPercentage);
						percentComplete = currentPercentage;
					}
				}
			}
		}

		/// <summary>
		/// This event handler deals with the results of the background operation.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event args</param>
		private void mWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The dialog's result tells the caller whether the export finished or was cancelled.
			// An exception in DoWork ends with Abort.
			DialogResult = e.Error != null ? DialogResult.Abort : (e.Cancelled ? DialogResult.Cancel : DialogResult.OK);
			this.Close();
		}

		/// <summary>
		/// Gets called when progress is changed
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event args</param>
		private void mWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			mExportParameterValuesProgressBar.Value = e.ProgressPercentage;
		}

		/// <summary>
		/// Event handler for Show event
		/// </summary>
		/// <param name="sender">sender</param>
		/// <param name="e">event args</param>
		private void SweepLoopExportParameterValues_Shown(object sender, EventArgs e)
		{
			// On shown, loop handled asynchronously using background worker class 
			mWorker.RunWorkerAsync();
		}

		/// <summary>
		/// Handler for cancel button click
		/// </summary>
		/// <param name="sender">object raising the event</param> 
		/// <param name="e">event arguments</param> 
		private void mCancelButton_Click(object sender, EventArgs e)
		{
			// Cancel only raises a request. The worker stops at the next row it reads.
			if (mWorker.WorkerSupportsCancellation == true)
			{
				// Cancel the asynchronous operation.
				mWorker.CancelAsync();
			}
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and lays out the dialog's controls
		/// </summary>
		private void InitializeComponent()
		{
			this.mExportParameterValuesProgressBar = new ProgressBar();
			this.mCancelButton = new Button();
			this.SuspendLayout();
			// 
			// mExportParameterValuesProgressBar
			// 
			this.mExportParameterValuesProgressBar.Location = new System.Drawing.Point(12, 12);
			this.mExportParameterValuesProgressBar.Name = "mExportParameterValuesProgressBar";
			this.mExportParameterValuesProgressBar.Size = new System.Drawing.Size(441, 23);
			this.mExportParameterValuesProgressBar.TabIndex = 0;
			// 
			// mCancelButton
			// 
			this.mCancelButton.Location = new System.Drawing.Point(380, 43);
			this.mCancelButton.Name = "mCancelButton";
			this.mCancelButton.Size = new System.Drawing.Size(73, 21);
			this.mCancelButton.TabIndex = 1;
			this.mCancelButton.Text = "CANCEL";
			this.mCancelButton.UseVisualStyleBackColor = true;
			this.mCancelButton.Click += new EventHandler(this.mCancelButton_Click);
			// 
			// SweepLoopExportParameterValuesDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(465, 76);
			this.ControlBox = false;
			this.Controls.Add(this.mCancelButton);
			this.Controls.Add(this.mExportParameterValuesProgressBar);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SweepLoopExportParameterValuesDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "EXPORTING_PARAMETER_VALUES";
			this.Shown += new EventHandler(this.SweepLoopExportParameterValues_Shown);
			this.ResumeLayout(false);
		}
	}
}
