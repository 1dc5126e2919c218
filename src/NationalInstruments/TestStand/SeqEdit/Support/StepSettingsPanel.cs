/*
 * Provides a base panel for step settings that decides when its contents get refreshed, runs
 * optional background computations, owns modeless forms that host further settings panels, and
 * maps property lookup strings to the controls that show them. Refresh requests go through
 * DoRefreshContents, which refreshes at once only while the panel passes its gate (visible, or
 * applicable to the selected steps). Otherwise it collects the reason flags and replays them when
 * that state turns true. Changes to visibility, applicability, selection and refresh are passed on
 * to the panel of every modeless form created so far. FindLocation looks first in the
 * PropertyLocationTable that subclasses fill in RegisterForGotoLocation, then in the panels of
 * applicable modeless forms, then in registered ISupportsFindLocation controls. A background
 * worker's results reach the completion hook only when it is still the current worker and the
 * panel is still applicable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.UI;
using System.Runtime.Remoting.Messaging;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Implements the goto-child contract through PreGotoChildControl, GetChildLocation and
	/// GotoChildControl, and the find contract through FindLocation.
	/// </summary>
	public class StepSettingsPanel : TSContainer, ISupportsGotoChild, ISupportsFindLocation
	{
		public StepSettingsPanel()
		{
			InitializeComponent();

			// The table keeps a reference back to this panel so that entry conditions are tested
			// against this panel's SelectedSteps when a lookup runs, not when the entry is
			// registered.
			mPropertyLocationTable = new PropertyLocationTable(this);
			// Maps a form index, meaning a position in mSettingsFormInfo, to its StepSettingsForm;
			// an entry exists only after GetForm has created that form.
			mFormTable = new Hashtable();
			mFindLocationControlTable = new List<FindLocationTableData>();
			mSettingsFormInfo = new List< StepSettingsFormInfo>();
		}

		/// <summary>
		/// Registers control locations in the step settings dialog and property dialog.
		/// Once the location is registered, GotoLocation can be used with the step.
		/// 
		/// </summary>
		/// <param name="element">
		/// Specifies the element in the property.
		/// </param>
		/// <param name="control">
		/// Specifies the control that contains the location.
		/// </param>
		public void RegisterControlForGotoLocation(String lookupString, PropertyObjectElements element, Control control)
		{
			// A null condition makes the entry match in PropertyLocationTable.Find whatever steps
			// are selected.
			RegisterControlForGotoLocation(lookupString, element, control, null);
		}

		/// <summary>
		/// Registers control locations in the step settings dialog and property dialog.
		/// Once the location is registered, GotoLocation can be used with the step.
		/// 
		/// </summary>
		/// <param name="element">
		/// Specifies the element in the property.
		/// </param>
		/// <param name="control">
		/// Specifies the control that contains the location.
		/// </param>
		public void RegisterControlForGotoLocation(String lookupString, PropertyObjectElements element, Control control, PropertyLocationTable.BoolDelegate condition)
		{
			// A null lookup string registers nothing, so callers can pass bindings that have no
			// lookup string without checking first.
			if (lookupString != null)
				mPropertyLocationTable.Add(lookupString, element, control, condition);
		}

		public void RegisterControlForGotoLocation(IPropertyBindable bindable)
		{
			RegisterControlForGotoLocation(bindable, null);
		}

		public void RegisterControlForGotoLocation(ISupportsFindLocation control)
		{
			// FindLocation tries these controls in registration order, and only after the property
			// table and the modeless forms have found nothing.
			mFindLocationControlTable.Add(new FindLocationTableData(control));
		}
		
		public void RegisterControlForGotoLocation(ISupportsFindLocation control, PropertyLocationTable.BoolDelegate condition)
		{
			mFindLocationControlTable.Add(new FindLocationTableData(control, condition));
		}
		public void RegisterControlForGotoLocation(IPropertyBindable bindable, PropertyLocationTable.BoolDelegate condition)
		{
			// When the bindable is not a Control, ctrl is null and the entries hold a null
			// control, which Find returns as null, the same as no match.
			Control ctrl = bindable as Control;
			// Each part descriptor of the specifier becomes its own table entry, all sharing this
			// control and condition; a bindable with no specifier adds nothing.
			if (bindable.PropertySpecifier != null)
				foreach (PropertyObjectPartDescriptor descriptor in bindable.PropertySpecifier.PropertyObjectPartDescriptors)
				{
					RegisterPropertyObjectPartDescriptor(descriptor, ctrl, condition);
				}
		}

		private void RegisterPropertyObjectPartDescriptor(PropertyObjectPartDescriptor descriptor, Control control, 
                                                          PropertyLocationTable.BoolDelegate condition)
		{
            RegisterControlForGotoLocation(descriptor.PropertyLookupString, descriptor.PropertyObjectPart, control, condition);
		}

		/// <summary>
		/// Runs the subclass registrations once per panel instance, on the first FindLocation;
		/// later lookups reuse the filled table.
		/// </summary>
		private void BuildLocationTable()
		{
			if (!mLocationTableBuilt)
			{
				mBuildingLocationTable = true;
				RegisterForGotoLocation();
				mBuildingLocationTable = false;
				mLocationTableBuilt = true;
			}
		}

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
		/// This method is required for Windows.Forms Designer support.
		/// Do not change the content of this method
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mRefreshTimer = new System.Windows.Forms.Timer(this.components);
			this.mButtonToolTip = new NationalInstruments.TestStand.SeqEdit.Support.TSButtonToolTip(this.components);
			this.SuspendLayout();
			// 
			// mRefreshTimer
			// 
			this.mRefreshTimer.Interval = 200;
			this.mRefreshTimer.Tick += new System.EventHandler(this.mRefreshTimer_Tick);
			// 
			// mButtonToolTip
			// 
			this.mButtonToolTip.ContainerControl = this;
			// 
			// StepSettingsPanel
			// 
			this.AutoScroll = true;
			this.Name = "StepSettingsPanel";
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Null whenever the property source is not a StepCollection.
		/// </summary>
		[Category("TestStand")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual StepCollection SelectedSteps
		{
			get
			{
				return TestStandData.PropertySource as StepCollection;
			}
		}

		/// <summary>
		/// Called by an owning panel's UpdateForms_SelectedSteps so that a panel hosted in a
		/// modeless form follows the owner's selection.
		/// </summary>
		public void NotifySelectedStepsChanged()
		{
			OnSelectedStepsChanged();
		}

		public override void RefreshAppearance()
		{
			// Any exception from the base refresh or from passing the refresh on to the forms is
			// discarded here; a throw stops the remaining forms from refreshing, but nothing
			// reaches the caller.
			try
			{
				base.RefreshAppearance();
				UpdateForms_RefreshAppearance();
			}
			catch (System.Exception)
			{
			}
		}

		public virtual void RefreshContents()
		{
			// Force still passes the gate in DoRefreshContents, so a hidden panel only records the
			// reason and refreshes later.
			DoRefreshContents(RefreshReasons.Force);
			UpdateForms_RefreshContents();
		}

		/// <summary>
		/// Override point for subclasses; it receives the combined reason flags, possibly several
		/// ORed together.
		/// </summary>
		protected virtual void RefreshContents(RefreshReasons refreshReason)
		{
		}

		/// <summary>
		/// Called 200 ms after a refresh when RequiresDelayedRefresh is set, and only while the
		/// panel is applicable.
		/// </summary>
		protected virtual void DelayedRefreshContents(RefreshReasons refreshReason)
		{
		}

		/// <summary>
		/// Flags so that deferred reasons can be ORed together; for example StepSelectionChanged
		/// combined with BecameVisibleToUser gives 3.
		/// </summary>
		[Flags]
		public enum RefreshReasons
		{
			// Property source changed
			StepSelectionChanged = 1,
			// This control has become visible
			BecameVisibleToUser = 2,
			Force = 4,
		}

		protected virtual void RegisterForGotoLocation()
		{
		}

		/// <summary>
		/// Selects the gate DoRefreshContents uses: when true a refresh waits for applicability to
		/// the selected steps, when false it waits for visibility to the user.
		/// </summary>
		protected bool RefreshesWhenBecomesApplicableToSelectedSteps
		{
			get { return mRefreshesWhenBecomesApplicableToSelectedSteps; }
			set { mRefreshesWhenBecomesApplicableToSelectedSteps = value; }
		}

		protected bool RequiresDelayedRefresh
		{
			get { return mRequiresDelayedRefresh; }
			set { mRequiresDelayedRefresh = value; }
		}

		/// <summary>
		/// Always 10, from a constant.
		/// </summary>
		protected int MRUListSize
		{
			get { return mMRUListSize; }
		}

		[Category("TestStand")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsApplicableToSelectedSteps
		{
			get { return mIsApplicableToSelectedSteps; }
			set 
			{
				// The change handler runs only on an actual change, so assigning the current value
				// again triggers no refresh.
				if (mIsApplicableToSelectedSteps != value)
				{
					mIsApplicableToSelectedSteps = value;
					this.OnIsApplicableToSelectedStepsChanged();
				}
			}
		}

		[Category("TestStand")]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsVisibleToUser
		{
			get { return mIsVisibleToUser; }
			set 
			{
				// As with applicability, the handler runs only when the value actually changes.
				if (mIsVisibleToUser != value)
				{
					mIsVisibleToUser = value;
					OnIsVisibleToUserChanged();
				}
			}
		}

		/// <summary>
		/// Wraps the subclass refresh so that a throw becomes a translated error message, with %1
		/// replaced by the runtime type's full name and %2 by the exception text, rather than
		/// reaching the caller.
		/// </summary>
		private void CallRefreshContents(RefreshReasons refreshReason)
		{
			try
			{
				RefreshContents(refreshReason);
			}
			catch (Exception exception)
			{
				String errorMessage = this.Translator.Translate("EDITPANEL_REFRESH_ERROR", "STEP_SETTINGS_MSGS");

				errorMessage = errorMessage.Replace("%1", this.GetType().FullName);
				errorMessage = errorMessage.Replace("%2", MiscUtil.GetExceptionMessage(Engine, exception));

				MiscUtil.DisplayErrorMessage(Engine, String.Empty, errorMessage);
			}
		}
		private void DoRefreshContents(RefreshReasons refreshReason)
		{
			// The first refresh the panel ever receives always includes StepSelectionChanged, so
			// subclasses load from the selection even when the first trigger is something else;
			// for example a first Force (4) arrives as 5.
			if (!mHasRefreshed)
			{
				refreshReason |= RefreshReasons.StepSelectionChanged;
				mHasRefreshed = true;
			}

			// The flag chooses which state has to be true before the refresh may run now.
			if (RefreshesWhenBecomesApplicableToSelectedSteps ? IsApplicableToSelectedSteps : IsVisibleToUser)
			{
				CallRefreshContents(refreshReason);

				// Stopping and restarting the timer restarts its 200 ms interval, so a burst of
				// refreshes yields one delayed refresh; the stored reason is replaced each time,
				// not ORed.
				if (RequiresDelayedRefresh)
				{
					mDelayedRefreshReason = refreshReason;

					mRefreshTimer.Stop();
					mRefreshTimer.Start();
				}
			}
			else
			{
				// Blocked reasons are ORed into the pending mask for whichever gate blocked them;
				// for example a hidden panel that gets StepSelectionChanged and then Force holds 5
				// and later refreshes with 7 once BecameVisibleToUser is added.
				if (RefreshesWhenBecomesApplicableToSelectedSteps)
					mBecomingApplicableToSelectedStepsRefreshReason |= refreshReason;
				else
					mBecomingVisibleToUserRefreshReason |= refreshReason;
			}		
		}

		protected virtual void OnSelectedStepsChanged()
		{
			// Cancelling first clears mCurrentBackgroundWorker, so a worker started for the
			// previous selection finishes through the inactive branch of the completion handler
			// and not through OnBackgroundWorkCompleted.
			CancelBackgroundWorker();

			DoRefreshContents(RefreshReasons.StepSelectionChanged);
			UpdateForms_SelectedSteps();
		}

		protected virtual void OnIsApplicableToSelectedStepsChanged()
		{
			if (IsApplicableToSelectedSteps)
			{
				// Pending reasons are replayed only if any exist, and the mask is cleared before
				// the call so that a refresh deferred again starts from zero.
				if (mBecomingApplicableToSelectedStepsRefreshReason != 0)
				{
					RefreshReasons refreshReason = mBecomingApplicableToSelectedStepsRefreshReason;
					mBecomingApplicableToSelectedStepsRefreshReason = 0;
					DoRefreshContents(refreshReason);
				}
			}
			else
			{
				// Once the panel stops applying, outstanding background work is cancelled.
				CancelBackgroundWorker();
			}

			
			// The modeless forms get the new value only after this panel has handled it.
			UpdateForms_IsApplicableToSelectedSteps();
		}

		protected virtual void OnIsVisibleToUserChanged()
		{
			if (IsVisibleToUser)
			{
				// Becoming visible always refreshes with BecameVisibleToUser, plus whatever
				// reasons were deferred while hidden.
				RefreshReasons refreshReason = RefreshReasons.BecameVisibleToUser;
				if (mBecomingVisibleToUserRefreshReason != 0)
				{
					refreshReason |= mBecomingVisibleToUserRefreshReason;
					mBecomingVisibleToUserRefreshReason = 0;
				}

				DoRefreshContents(refreshReason);
			}
			else
			{
				// A hidden panel makes every child control that implements ITestStandControl
				// release its TestStand references.
				ReleaseTestStandReferences();
			}

			UpdateForms_IsVisibleToUser();
		}		

		private bool ReleaseTestStandReferences(Control control)
		{
			ITestStandControl tsControl = control as ITestStandControl;
			if (tsControl != null)
				tsControl.ReleaseTestStandReferences();

			return true;  // continue...
		}

		private void ReleaseTestStandReferences()
		{
			ForEachControl(new ControlDelegate(ReleaseTestStandReferences));
		}

		private void mRefreshTimer_Tick(object sender, System.EventArgs e)
		{
			OnRefreshTimerTick();
		}

		/// <summary>
		/// Stops the timer so the delayed refresh runs once; PreGotoChildControl also calls this
		/// directly to flush a delayed refresh that is still pending.
		/// </summary>
		private void OnRefreshTimerTick()
		{
			mRefreshTimer.Stop();

			if (IsApplicableToSelectedSteps)
				 DelayedRefreshContents(mDelayedRefreshReason);
		}


		/// <summary>
		/// Pending reason masks used by DoRefreshContents and replayed by the two change handlers.
		/// </summary>
		private RefreshReasons mBecomingVisibleToUserRefreshReason;
		private RefreshReasons mBecomingApplicableToSelectedStepsRefreshReason;
		private RefreshReasons mDelayedRefreshReason;

		private bool mIsVisibleToUser;
		private bool mIsApplicableToSelectedSteps;
		private bool mHasRefreshed;

		private bool mRefreshesWhenBecomesApplicableToSelectedSteps;
		private bool mRequiresDelayedRefresh;

		protected override void WndProc(ref Message m)
		{
			// Mouse activation moves focus to the panel unless a descendant already has it, and
			// default processing then continues.
			if (m.Msg == 0x21)	// WM_MOUSEACTIVATE
			{
				if (!ContainsFocus)
					Focus();
			}

			base.WndProc(ref m);
		}

		//################ Background Worker ################
		
		#region Background Worker

		/// <summary>
		/// This GUI thread "main method" starts a background thread.
		/// </summary>
		protected void StartBackgroundWorker(Object workerArgument)
		{
			// Cancel the previous worker (if there was any).
			CancelBackgroundWorker();

			// A new worker each time; the cancelled previous worker still completes through the
			// same handler but no longer matches mCurrentBackgroundWorker.
			mCurrentBackgroundWorker = new System.ComponentModel.BackgroundWorker();
			mCurrentBackgroundWorker.WorkerSupportsCancellation = true;
			mCurrentBackgroundWorker.WorkerReportsProgress = true;
			mCurrentBackgroundWorker.DoWork += new DoWorkEventHandler(worker_DoWork);
			mCurrentBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
			mCurrentBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
			// The argument reaches DoBackgroundWork wrapped in BackgroundWorkArgs together with
			// the worker.
			mCurrentBackgroundWorker.RunWorkerAsync(workerArgument);
		}

		/// <summary>
		/// Call only in the GUI thread.
		/// </summary>
		protected bool BackgroundWorkerIsRunning
		{
			get
			{
				// A worker that has been asked to cancel counts as not running.
				return mCurrentBackgroundWorker != null && mCurrentBackgroundWorker.IsBusy && !mCurrentBackgroundWorker.CancellationPending;
			}
		}

		/// <summary>
		/// This GUI thread "main method" cancels the worker thread.
		/// </summary>
		protected void CancelBackgroundWorker()
		{
			// Cancel this thread.
			if (mCurrentBackgroundWorker != null)
			{
				// CancelAsync only raises CancellationPending; DoBackgroundWork has to poll
				// workerArgument.CancellationPending, and the worker may still run to the end.
				mCurrentBackgroundWorker.CancelAsync();
				mCurrentBackgroundWorker = null;
			}
		}

		protected void ReportBackgroundWorkerProgress(BackgroundWorkArgs workerArgument, Object progressData)
		{
			// The percentage is always 0; only progressData is meaningful, and it reaches
			// OnBackgroundWorkProgressChanged only while the panel is applicable.
			workerArgument.BackgroundWorker.ReportProgress(0, progressData);
		}

		private void worker_DoWork(object sender, DoWorkEventArgs e)
		{
			// When the parent form implements ITSAppWithworkers it can refuse the work, because
			// IncrWorkerCount returning false cancels it; the count is decremented in the finally
			// block.
			ITSAppWithworkers workerApp = this.ParentForm as ITSAppWithworkers;

			// If the panel no longer applies, the work is cancelled before it starts.
			e.Cancel = !IsApplicableToSelectedSteps;
			if (!e.Cancel)
			{
				// Marks the logical call context as being inside a background worker, for code
				// that checks the InBackgroundWorker slot.
				CallContext.SetData("InBackgroundWorker", true);

				BackgroundWorkArgs workerArgument = new BackgroundWorkArgs(sender as System.ComponentModel.BackgroundWorker, e.Argument);

				e.Cancel = (workerApp != null && workerApp.IncrWorkerCount() == false);
				if (!e.Cancel)
				{
					try
					{
						// The background worker thread shouldn't do anything with the plugin or application thread.
						// It should just do computations and store them in worker argument.
						DoBackgroundWork(workerArgument);
					}
					catch (Exception exception)
					{
						// Exceptions are stored in the argument instead of escaping, so the
						// completion handler passes them to OnBackgroundWorkException together
						// with any partial Result.
						workerArgument.Exception = exception;
					}
					finally
					{
						if (workerApp != null)
							workerApp.DecrWorkerCount();
					}
						

					// A cancellation requested during the work discards the result and reports the
					// run as cancelled.
					e.Cancel = workerArgument.CancellationPending ? true : false;
					if (!e.Cancel)
						e.Result = workerArgument;
				}
			}
		}

		private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The DoWork and completion handlers are detached once the worker finishes.
			System.ComponentModel.BackgroundWorker worker = (System.ComponentModel.BackgroundWorker)sender;
			worker.DoWork -= new DoWorkEventHandler(worker_DoWork);
			worker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

			if (e.Cancelled)
			{
				// Only clears the current worker if it is this one, because a newer worker may
				// have replaced it already; any deferred goto is dropped.
				if (mCurrentBackgroundWorker == worker)
					mCurrentBackgroundWorker = null;
				mCurrentBackgroundWorkerCompleteDelegate = null;
			}
			else
			{
				// Results are delivered only when this worker is still the current one and the
				// panel still applies.
				if (mCurrentBackgroundWorker == worker && IsApplicableToSelectedSteps)
				{
					// This is the run while the panel was active.
					mCurrentBackgroundWorker = null;

					// e.Error is set only when an exception escapes DoWork outside its try block;
					// the hooks are then skipped, but a deferred goto still runs.
					if (e.Error == null)
					{
						BackgroundWorkArgs arg = e.Result as BackgroundWorkArgs;
						if (arg.Exception != null)
							OnBackgroundWorkException(arg.Exception, arg.Result);
						else
							OnBackgroundWorkCompleted(arg.Result);
					}

					// A goto queued by PreGotoChildControl runs only after
					// OnBackgroundWorkCompleted or OnBackgroundWorkException has handled the
					// result.
					if (mCurrentBackgroundWorkerCompleteDelegate != null)
					{
						mCurrentBackgroundWorkerCompleteDelegate();
						mCurrentBackgroundWorkerCompleteDelegate = null;
					}
				}
				else
				{
					// This is the run while the panel was inactive.
					BackgroundWorkArgs arg = e.Result as BackgroundWorkArgs;
					// A run that finished without being cancelled, but was superseded or ended
					// while the panel was not applicable, hands its result to
					// OnBackgroundWorkCancelled.
					OnBackgroundWorkCancelled(arg.Result);

					mCurrentBackgroundWorkerCompleteDelegate = null;
				}
			}
		}

		private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			if (IsApplicableToSelectedSteps)
				OnBackgroundWorkProgressChanged(e.UserState);
		}

		/// <summary>
		/// This method runs in a background thread.
		/// It should not touch the GUI thread or any of the plugin utility functions.
		/// </summary>
		protected virtual void DoBackgroundWork(BackgroundWorkArgs workerArgument)
		{
		}

                /// <summary>
		/// This method runs in the GUI/main thread.
		/// The worker argument is actually the result from ReportProgress in the work thread.
		/// </summary>
		protected virtual void OnBackgroundWorkProgressChanged(Object progressData)
		{
		}

		/// <summary>
		/// This method runs in the GUI/main thread.
		/// The worker argument is the result from DoBackgroundWork.
		/// </summary>
		protected virtual void OnBackgroundWorkCompleted(Object workerResult)
		{
		}

		/// <summary>
		/// This method runs in the GUI/main thread.
		/// The worker argument is the result from DoBackgroundWork.
		/// </summary>
		protected virtual void OnBackgroundWorkCancelled(Object workerResult)
		{
		}

		/// <summary>
		/// This method runs in the GUI/main thread.
		/// The worker argument is the result from DoBackgroundWork.
		/// </summary>
		protected virtual void OnBackgroundWorkException(Exception exception, Object workerResult)
		{
		}

		/// <summary>
		/// Carries the worker, the caller's argument, and the result or exception between the
		/// worker thread and the GUI-thread completion handler.
		/// </summary>
		protected class BackgroundWorkArgs
		{
			public BackgroundWorkArgs(System.ComponentModel.BackgroundWorker worker, Object argument)
			{
				mWorker = worker;
				mArgument = argument;
			}

			//################ Results ################

			/// <summary>
			/// Call only in the background worker thread.
			/// </summary>
			public object Result //workerResult 
			{
				get { return mResult; }
				set { mResult = value; }
			}
			/// <summary>
			/// Call only in the background worker thread.
			/// </summary>
			public System.Exception Exception 
			{
				get { return mException; }
				set { mException = value; }
			}

			//################ Parameters ################

			/// <summary>
			/// Call only in the background worker thread.
			/// </summary>
			public Object Argument 
			{
				get { return mArgument; }
			}

			/// <summary>
			/// Call only in the background worker thread.
			/// </summary>
			public bool CancellationPending 
			{
				// Reads the worker's flag, which CancelAsync sets from the GUI thread.
				get { return mWorker.CancellationPending; }
			}

			/// <summary>
			/// Call only in the background worker thread.
			/// </summary>
			public System.ComponentModel.BackgroundWorker BackgroundWorker 
			{
				get { return mWorker; }
			}

			private readonly System.ComponentModel.BackgroundWorker mWorker;
			private object mResult;
			private readonly Object mArgument;
			private System.Exception mException;
		}

		/// <summary>
		/// A parameterless callback stored by PreGotoChildControl to finish a deferred focus
		/// request.
		/// </summary>
		private delegate void BackgroundWorkerCompleteDelegate();

		#endregion  // Background Worker

		/// <summary>
		/// Records a form description and returns its index for the other form methods; for example
		/// the first registration returns 0 and the next returns 1. The title is translated now,
		/// and the form itself is created later by GetForm.
		/// </summary>
		protected int NewModelessForm(String title, System.Type settingsPanelType, PropertyLocationTable.BoolDelegate applicableToSelectedStepsDelegate)
		{
			bool visibleWhenActive = false;
			title = this.Translator.Translate(title);
			StepSettingsFormInfo info = new StepSettingsFormInfo(title, visibleWhenActive, settingsPanelType, applicableToSelectedStepsDelegate);
			mSettingsFormInfo.Add(info);
			return mSettingsFormInfo.Count-1;
		}

		protected int NewModelessForm(String title, System.Type settingsPanelType)
		{
			title = this.Translator.Translate(title);
			StepSettingsFormInfo info = new StepSettingsFormInfo(title, false, settingsPanelType, null);
			mSettingsFormInfo.Add(info);
			return mSettingsFormInfo.Count-1;
		}

		/// <summary>
		/// Throws for an index outside the registered range; true only once GetForm has created the
		/// form.
		/// </summary>
		protected bool FormCreated(int formIndex)
		{
			if ((formIndex < 0) || (formIndex >= mSettingsFormInfo.Count))
				throw new System.IndexOutOfRangeException();

			return mFormTable.Contains(formIndex);
		}

		protected StepSettingsForm GetForm(int formIndex)
		{
			if ((formIndex < 0) || (formIndex >= mSettingsFormInfo.Count))
				throw new System.IndexOutOfRangeException();

			StepSettingsFormInfo info = mSettingsFormInfo[formIndex];

			if (!FormCreated(formIndex))
			{
				// The owner form supplies the colors and font, and the new form is added to its
				// owned forms.
				Form stepSetupControlForm = TestStandData.ParentForm;

				StepSettingsForm newForm = new StepSettingsForm();
				// The registered type must derive from StepSettingsPanel and have a public
				// parameterless constructor, or this line throws.
				StepSettingsPanel settingsPanel = (StepSettingsPanel)Activator.CreateInstance(info.StepSettingsPanelType);

				newForm.BackColor = stepSetupControlForm.BackColor;
				newForm.Font = stepSetupControlForm.Font;
				newForm.Initialize(Translator);
				newForm.OwningSettingsPanel = this;
				newForm.SettingsPanel = settingsPanel;

				settingsPanel.BackColor = stepSetupControlForm.BackColor;
				settingsPanel.StepSettingsForm = newForm;
				settingsPanel.Initialize(Translator, TestStandData);
                // The hosted panel starts with the owner's applicability but hidden; later changes
                // reach it through the UpdateForms_ methods.
                settingsPanel.IsApplicableToSelectedSteps = IsApplicableToSelectedSteps;
				settingsPanel.IsVisibleToUser = false;

				stepSetupControlForm.AddOwnedForm(newForm);

				newForm.Text = info.Title;
				newForm.VisibleWhenActive = info.VisibleWhenActive;
				newForm.StartPosition = FormStartPosition.CenterParent;
				// Load and VisibleChanged are routed to overridable hooks, together with the
				// form's index.
				newForm.Load += new System.EventHandler(ModelessForm_Load);
				newForm.VisibleChanged += new System.EventHandler(ModelessForm_VisibleChanged);

				// Cached, so every later call for this index returns the same form instance.
				mFormTable.Add(formIndex, newForm);
			}
            return mFormTable[formIndex] as StepSettingsForm;
        }

		private void ModelessForm_Load(object sender, System.EventArgs e)
		{
			StepSettingsForm form = sender as StepSettingsForm;
			int formIndex = GetFormIndex(form);
			OnCreatedModelessForm(formIndex, form);
		}

		private void ModelessForm_VisibleChanged(object sender, System.EventArgs e)
		{
			StepSettingsForm form = sender as StepSettingsForm;
			int formIndex = GetFormIndex(form);
			OnVisibleChanged(formIndex, form);
		}

		protected virtual void OnCreatedModelessForm(int formIndex, StepSettingsForm form)
		{
		}

		protected virtual void OnVisibleChanged(int formIndex, StepSettingsForm form)
		{
		}

		/// <summary>
		/// Linear search over the created forms; returns -1 when the form is not in the table.
		/// </summary>
		private int GetFormIndex(StepSettingsForm form)
		{
			foreach (DictionaryEntry entry in mFormTable)
				if ((StepSettingsForm)entry.Value == form)
					return (int)entry.Key;
			return -1;
		}

		/// <summary>
		/// Does nothing for a form that has not been created; otherwise it sets
		/// AppliesToOwningPanel from the form's delegate and refreshes the hosted panel only when
		/// the form applies.
		/// </summary>
		protected void RefreshModelessForm(int formIndex)
		{
			if ((formIndex < 0) || (formIndex >= mSettingsFormInfo.Count))
				throw new System.IndexOutOfRangeException();

			if (FormCreated(formIndex))
			{
				StepSettingsFormInfo info = mSettingsFormInfo[formIndex];
				StepSettingsForm stepSettingsForm = GetForm(formIndex);

				// Update the enable state of the dialog.
				bool appliesToSelectedSteps = info.GetAppliesToSelectedSteps(SelectedSteps);
				stepSettingsForm.AppliesToOwningPanel = appliesToSelectedSteps;
				if (appliesToSelectedSteps)
					stepSettingsForm.SettingsPanel.RefreshContents();
			}
		}

		/// <summary>
		/// Closes only forms that already exist and never creates one.
		/// </summary>
		protected void CloseForm(int formIndex)
		{
			if ((formIndex < 0) || (formIndex >= mSettingsFormInfo.Count))
				throw new System.IndexOutOfRangeException();

			if (FormCreated(formIndex))
				GetForm(formIndex).Close();
		}

		/// <summary>
		/// Creates the form on demand before showing it.
		/// </summary>
		protected void ShowForm(int formIndex)
		{
			if ((formIndex < 0) || (formIndex >= mSettingsFormInfo.Count))
				throw new System.IndexOutOfRangeException();

			GetForm(formIndex).Show();
		}

		protected void ShowForm(int formIndex, bool activate)
		{
			if ((formIndex < 0) || (formIndex >= mSettingsFormInfo.Count))
				throw new System.IndexOutOfRangeException();

			GetForm(formIndex).Show(activate);
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StepSettingsForm StepSettingsForm
		{
			get { return mStepSettingsForm; }
			set { mStepSettingsForm = value; }
		}

		/// <summary>
		/// The following methods pass this panel's state or refresh on to every created modeless
		/// form's panel.
		/// </summary>
		protected void UpdateForms_IsVisibleToUser()
		{
			foreach (StepSettingsForm form in mFormTable.Values)
				form.IsVisibleToUser = IsVisibleToUser;
		}

		protected void UpdateForms_IsApplicableToSelectedSteps()
		{
			foreach (StepSettingsForm form in mFormTable.Values)
				form.IsApplicableToSelectedSteps = IsApplicableToSelectedSteps;
		}

		protected void UpdateForms_SelectedSteps()
		{
			foreach (StepSettingsForm form in mFormTable.Values)
				form.SettingsPanel.NotifySelectedStepsChanged();
		}

		protected void UpdateForms_RefreshContents()
		{
			foreach (StepSettingsForm form in mFormTable.Values)
				form.SettingsPanel.RefreshContents();
		}

		protected void UpdateForms_RefreshAppearance()
		{
			foreach (StepSettingsForm form in mFormTable.Values)
				form.SettingsPanel.RefreshAppearance();
		}

		// Returns true if the goto can complete now; otherwise it completes when the background worker finishes.
		public virtual bool PreGotoChildControl(ControlLocation controlLocation, 
												int selectionStart, 
												int selectionLength, 
												string relativeLookupString)
		{
			// Runs a pending delayed refresh at once so the controls are up to date before focus
			// moves to them.
			if (mRefreshTimer.Enabled)
				OnRefreshTimerTick();

			// While a worker is outstanding, focusing is deferred: the closure captures the
			// location and selection and runs when that worker completes uncancelled, and false is
			// returned. A later call replaces the stored closure.
			bool canComplete = mCurrentBackgroundWorker == null;
			if (!canComplete)
			{
				mCurrentBackgroundWorkerCompleteDelegate = delegate()
				                                           	{
					                                        	controlLocation.FocusControl(selectionStart, selectionLength, 
						                                                                     relativeLookupString);
				                                           	};
			}

			return canComplete;
		}

		// Create a location that can be used in FocusControl to select a child control.
		public virtual Object GetChildLocation(Stack childControls)
		{
			// Only the top of the stack is examined; a StepSettingsForm owned by this panel yields
			// its index as a boxed int, anything else yields null.
			Control child = childControls.Peek() as Control;
			if (child is StepSettingsForm)
			{
				int index = GetFormIndex(child as StepSettingsForm);
				if (index != -1)
					return index;
			}

			return null;
		}

		public virtual Component GotoChildControl(Object childLocation,
												  ref int selectionStart,
												  ref int selectionLength)
		{
			// An int location reopens the form with that index, creating it if needed; the
			// selection arguments are left unchanged.
			if (childLocation is int)
			{
				int formIndex = (int)childLocation;
				StepSettingsForm form = GetForm(formIndex);
				form.Show();
				return form;
			}

			return null;
		}

		// If lookupString applies to this step, but we could not focus on it,
		// return a FindLocationSpec that represents the "best" place in the step 
		// settings dialog to set focus.  If lookupString does not apply to this
		// step but hidden properties are not shown, return a location for this panel
		// if this element/lookupString may be in the step or in a dialog associated with the step.
		public virtual LocationSpec FindLocation(String lookupString, PropertyObjectElements element)
		{
			LocationSpec findLocationSpec = null;
			BuildLocationTable();

			bool bypassConditions = false;
			// The first pass honors entry conditions.
			Control control = mPropertyLocationTable.Find(lookupString, element, bypassConditions);
			if (control != null)
				findLocationSpec = new LocationSpec(control);
			if (findLocationSpec == null)
			{
				// See if anybody in the tab area of the step settings dialog knows about this property.
				for (int i = 0; i < mSettingsFormInfo.Count; i++)
				{
					StepSettingsFormInfo info = mSettingsFormInfo[i];
					// Only forms whose delegate applies to the current selection are searched, and
					// GetForm creates each such form and its panel even if it has never been
					// shown.
					if (info.GetAppliesToSelectedSteps(SelectedSteps))
					{
						StepSettingsForm stepSettingsForm = GetForm(i);
						LocationSpec stepSettingsSpec = stepSettingsForm.SettingsPanel.FindLocation(lookupString, element);
						if (stepSettingsSpec != null)
						{
							findLocationSpec = stepSettingsSpec;
							break;
						}
					}
				}
			}
			if (findLocationSpec == null)
			{
				// Each registered control is skipped when its condition fails for the current
				// selection; the first non-null result wins.
				foreach (FindLocationTableData findLocationControlData in mFindLocationControlTable)
				{
					findLocationSpec = findLocationControlData.FindLocation(SelectedSteps, lookupString, element);
					if (findLocationSpec != null)
						break;
				}
			}

			// This step settings panel doesn't know about the property.
			// If the enclosing dialog knows about hidden properties, make sure we
			// can return something.
			if (!Engine.ShowHiddenProperties && findLocationSpec == null)
			{
				// With hidden properties not shown and nothing found, the lookup is retried with
				// conditions ignored and across every modeless form whatever its applicability,
				// creating each one; any hit returns this panel itself as the location.
				bool isHidden = false;
				bypassConditions = true;
				isHidden = (mPropertyLocationTable.Find(lookupString, element, bypassConditions) != null);
				if (!isHidden)
				{
					for (int i = 0; i < mSettingsFormInfo.Count; i++)
					{
						StepSettingsFormInfo info = mSettingsFormInfo[i];
						StepSettingsForm stepSettingsForm = GetForm(i);
						LocationSpec stepLocationSpec = stepSettingsForm.SettingsPanel.FindLocation(lookupString, element);
						if (stepLocationSpec != null)
						{
							isHidden = true;
							break;
						}
					}
				}
				if (isHidden)
					findLocationSpec = new LocationSpec(this);
			}

			return findLocationSpec;
		}

		private class StepSettingsFormInfo
		{
			public StepSettingsFormInfo(String title, bool visibleWhenActive, System.Type stepSettingsPanelType, PropertyLocationTable.BoolDelegate appliesToSelectedStepsDelegate)
			{
				mTitle = title;
				mVisibleWhenActive = visibleWhenActive;
				mStepSettingsPanelType = stepSettingsPanelType;
				mAppliesToSelectedStepsDelegate = appliesToSelectedStepsDelegate;
			}

			public String Title
			{
				get { return mTitle; }
			}

			public bool VisibleWhenActive
			{
				get { return mVisibleWhenActive; }
			}

			public System.Type StepSettingsPanelType
			{
				get { return mStepSettingsPanelType; }
			}

			/// <summary>
			/// A null delegate means the form applies to any selection.
			/// </summary>
			public bool GetAppliesToSelectedSteps(StepCollection selectedSteps)
			{
				if (mAppliesToSelectedStepsDelegate == null)
					return true;
				else
					return mAppliesToSelectedStepsDelegate(selectedSteps);
			}

			private String mTitle;
			private bool mVisibleWhenActive;
			private System.Type mStepSettingsPanelType;
			private PropertyLocationTable.BoolDelegate mAppliesToSelectedStepsDelegate;
		}

		private class FindLocationTableData
		{
			public FindLocationTableData(ISupportsFindLocation control, PropertyLocationTable.BoolDelegate condition)
			{
				mControl = control;
				mCondition = condition;
			}

			public FindLocationTableData(ISupportsFindLocation control)
				: this(control, null)
			{ }

			public LocationSpec FindLocation(StepCollection selectedSteps, String lookupString, PropertyObjectElements element)
			{
				// A failing condition hides this control from the search.
				if (mCondition != null && !mCondition(selectedSteps))
					return null;
				return mControl.FindLocation(lookupString, element);
			}

			private ISupportsFindLocation mControl;
			private PropertyLocationTable.BoolDelegate mCondition;
		}

		private System.ComponentModel.IContainer components;

		// bool flags.
		private bool mLocationTableBuilt;

		private List<StepSettingsFormInfo> mSettingsFormInfo;
		/// <summary>
		/// Keys are boxed ints, the indices into mSettingsFormInfo.
		/// </summary>
		private Hashtable mFormTable;//index/form pairs
		private StepSettingsForm mStepSettingsForm;
		private System.ComponentModel.BackgroundWorker mCurrentBackgroundWorker;
		/// <summary>
		/// Set by PreGotoChildControl and cleared by the completion handler whichever branch it
		/// takes.
		/// </summary>
		private BackgroundWorkerCompleteDelegate mCurrentBackgroundWorkerCompleteDelegate;
		private List<FindLocationTableData> mFindLocationControlTable;

		// Location data.
		private PropertyLocationTable mPropertyLocationTable;

		/// <summary>
		/// Its 200 ms interval is set in InitializeComponent.
		/// </summary>
		private Timer mRefreshTimer;
		private TSButtonToolTip mButtonToolTip;

		private bool mBuildingLocationTable;
		private const int mMRUListSize = 10;
		public ITSApplication TSApplication { get; set; }
	}

	public class PropertyLocationTable
	{

		public PropertyLocationTable(StepSettingsPanel stepSettingsPanel)
		{
			// Keys compare ordinally ignoring case, so lookup strings that differ only in case
			// share one entry list.
			mLocationTable = new Hashtable(StringComparer.OrdinalIgnoreCase);
			mStepSettingsPanel = stepSettingsPanel;
		}

		public void Add(String lookupString, PropertyObjectElements element, Control control)
		{
			Add(lookupString, element, control, null);
		}
		public void Add(String lookupString, PropertyObjectElements element, Control control, BoolDelegate condition)
		{
			// Each lookup string maps to a list of entries in registration order; duplicates are
			// kept, and the earlier entry wins in Find.
			ArrayList arrayList = mLocationTable[lookupString] as ArrayList;
			if (arrayList == null)
			{
				arrayList = new ArrayList();
				mLocationTable[lookupString] = arrayList;
			}
			arrayList.Add(new LocationData(element, control, condition));
		}

		/// <summary>
		/// Returns the control of the first entry, in registration order, whose element matches and
		/// whose condition passes, or that is accepted because bypassConditions is set; returns
		/// null when the key or a passing entry is absent.
		/// </summary>
		public Control Find(String lookupString, PropertyObjectElements element, bool bypassConditions)
		{
			Control control = null;
			ArrayList arrayList = mLocationTable[lookupString] as ArrayList;
			if (arrayList != null)
			{
				foreach (LocationData locationData in arrayList)
				{
					if (locationData.Element == element)
					{
						// Conditions are tested against the panel's SelectedSteps as it is at
						// lookup time.
						if ((bypassConditions) || 
						    (locationData.Condition == null) ||
							(locationData.Condition(mStepSettingsPanel.SelectedSteps)))
						{
							control = locationData.Control;
							break;  // found it
						}
					}
				}
			}
			return control;
		}

		class LocationData
		{
			public LocationData(PropertyObjectElements element, Control control, BoolDelegate condition)
			{
				mElement = element;
				mCondition = condition;
				mControl = control;
			}
			public PropertyObjectElements Element { get { return mElement; } }
			public Control Control { get { return mControl; } }
			public BoolDelegate Condition { get { return mCondition; } }

			PropertyObjectElements mElement;
			Control mControl;
			BoolDelegate mCondition;
		}
		
		/// <summary>
		/// A predicate over the current selection, used both for location entries and for the
		/// applicability of modeless forms.
		/// </summary>
		public delegate bool BoolDelegate(StepCollection selectedSteps);
		private Hashtable mLocationTable;
		private StepSettingsPanel mStepSettingsPanel;
	}
}
