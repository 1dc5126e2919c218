/*
 * A WinForms user control that shows four boolean options of a Project as check boxes and writes
 * the user's changes back to it. SetProject stores the project and calls RefreshViews, which hides
 * the boxes when there is no project and otherwise copies the project's values into them. A click
 * flips a box only if no BeginEdit handler cancels. The matching project property is then set, the
 * project is marked modified and Modified fires. The whole control is disabled when there is no
 * project, the project is analyzing, or ReadOnly is set.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;

namespace AnalyzerUI
{
	/// <summary>
	/// Event arguments that carry a rule id, readable through RuleId.
	/// </summary>
	public class ConfigureRuleEventArgs : System.EventArgs
	{
		string mRuleId;
		public string RuleId
		{ get { return mRuleId; } }

		public ConfigureRuleEventArgs(string ruleId)
		{
			this.mRuleId = ruleId;
		}
	}

	public class ProjectOptionsControl : System.Windows.Forms.UserControl, NationalInstruments.TestStand.TSUtils.IHelpSupport
	{
		/// <summary>
		/// Null means no project: RefreshViews hides every box and EnableControls disables the
		/// control.
		/// </summary>
		Project mProject;
		bool mReadOnly;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox mAnalyzeSkippedStepsCheckBox;
		private System.Windows.Forms.CheckBox mAnalyzeSubsequencesCheckBox;
		private System.Windows.Forms.CheckBox mAnalyzeModelsCheckBox;
		private System.Windows.Forms.CheckBox mAutoSaveCheckBox;

		#region Events

		[Category("TestStand")]
		[Description("Raised when user edits/changes a setting.")]
		public event System.EventHandler Modified;

		[Category("TestStand")]
		[Description("Raised when user initiates an edit. The edit can be canceled by the event handler.")]
		public event System.ComponentModel.CancelEventHandler BeginEdit;

		#endregion

		#region Construction/Destruction

		public ProjectOptionsControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Public Methods

		public void Initialize()
		{
			// Localize each control
		    Utilities.LocalizeStrings(this, ResourceString);
    	}

		#endregion

		private static string ResourceString { get { return "ANALYZER_PROJECT_OPTIONS_CONTROL"; } }
		#region Privates/Helpers
		/// <summary>
		/// Accepts null, which clears the view rather than failing.
		/// </summary>
		public void SetProject(Project project)
		{
			mProject = project;
			RefreshViews();
		}
		#endregion
		#region Public Properties

		/// <summary>
		/// Setting this re-evaluates the enabled state at once, so it can change while a project is
		/// loaded.
		/// </summary>
		public bool ReadOnly
		{
			set
			{
				mReadOnly = value;
				EnableControls();
			}
			get { return mReadOnly; }
		}

		public bool ProjectIsEditable
		{
			// False while the project is analyzing, so options cannot change during a run.
			get { return mProject != null && !mProject.AnalysisStatus.IsAnalyzing; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// EnableControls runs first; project values are read only when a project is set, since
		/// each read dereferences mProject.
		/// </summary>
		public void RefreshViews()
		{
			EnableControls();
			
			bool enabled = null != mProject;
			mAnalyzeModelsCheckBox.Visible = enabled;
			mAnalyzeSkippedStepsCheckBox.Visible = enabled;
			mAnalyzeSubsequencesCheckBox.Visible = enabled;
			mAutoSaveCheckBox.Visible = enabled;

			if (enabled)
			{
				mAnalyzeSkippedStepsCheckBox.Checked = mProject.AnalyzeSkippedSteps;
				mAnalyzeSubsequencesCheckBox.Checked = mProject.AnalyzeFilesCalledBySequenceCalls;
				mAnalyzeModelsCheckBox.Checked = mProject.AnalyzeModelFiles;
				mAutoSaveCheckBox.Checked = mProject.AutoSave;
			}
		}

		public void EnableControls()
		{
			// Disabling the UserControl also blocks clicks on its child boxes, which keeps the
			// click handlers from running without a project.
			this.Enabled = (null != mProject) && ProjectIsEditable && !ReadOnly;
		}

		#endregion

		#region Private Methods

		void OnModified()
		{
			// Relies on mProject being non-null, which holds because clicks only arrive while the
			// control is enabled.
			mProject.IsModified = true;
			if (null != Modified)
			    Modified(this, EventArgs.Empty);
		}

		bool RaiseBeginEditEvent()
		{
			// Starts uncanceled, so with no subscribers the edit proceeds; any handler may set
			// Cancel to true to block it.
			System.ComponentModel.CancelEventArgs e = new System.ComponentModel.CancelEventArgs(false);
			OnBeginEdit(e);
			return !e.Cancel;
		}

		void OnBeginEdit(System.ComponentModel.CancelEventArgs e)
		{
			if (null != BeginEdit) BeginEdit(this, e);
		}

		#endregion

		#region Control Events

		/// <summary>
		/// The boxes have AutoCheck off, so this method does the toggling. Example: a checked box
		/// is clicked and not canceled, so it becomes unchecked, the option is set to false and
		/// Modified fires. If canceled, neither the box nor the project changes.
		/// </summary>
		void HandleCheckBoxClick(CheckBox checkBox, SetBoolOptionDelegate setProjectOption)
		{
			if (RaiseBeginEditEvent())
			{
				checkBox.Checked = !checkBox.Checked;
				setProjectOption(checkBox.Checked);
				OnModified();
			}
		}

		void mAnalyzeSubsequencesCheckBox_Click(object sender, System.EventArgs e)
		{
			HandleCheckBoxClick(mAnalyzeSubsequencesCheckBox,
				delegate(bool newValue) { mProject.AnalyzeFilesCalledBySequenceCalls = newValue; });
		}

		void mAnalyzeSkippedStepsCheckBox_Click(object sender, System.EventArgs e)
		{
			HandleCheckBoxClick(mAnalyzeSkippedStepsCheckBox,
				delegate(bool newValue) { mProject.AnalyzeSkippedSteps = newValue; });
		}

		void mAnalyzeModelsCheckBox_Click(object sender, System.EventArgs e)
		{
			HandleCheckBoxClick(mAnalyzeModelsCheckBox,
				delegate(bool newValue) { mProject.AnalyzeModelFiles = newValue; });
		}

		void mAutoSaveCheckBox_Click(object sender, System.EventArgs e)
		{
			HandleCheckBoxClick(mAutoSaveCheckBox,
				delegate(bool newValue) { mProject.AutoSave = newValue; });
		}

		#endregion

		#region Additional Interfaces

		#region IHelpSupport
		public string HelpFilePath
		{
			get
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns one of two fixed ids, chosen by Utilities.IsStandaloneApp.
		/// </summary>
		public int HelpID
		{
			get
			{
				if (!AnalyzerUI.Utilities.IsStandaloneApp)
				{
				    return 9519;
				}

			    return 9521;
			}
		}
		#endregion IHelpSupport
		#endregion

		#region Component Designer generated code

		/// <summary>
		/// AutoCheck is false on every box, so a click raises Click without changing Checked.
		/// </summary>
		private void InitializeComponent()
		{
			this.mAnalyzeSkippedStepsCheckBox = new System.Windows.Forms.CheckBox();
			this.mAnalyzeSubsequencesCheckBox = new System.Windows.Forms.CheckBox();
			this.mAnalyzeModelsCheckBox = new System.Windows.Forms.CheckBox();
			this.mAutoSaveCheckBox = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// mAnalyzeSkippedStepsCheckBox
			// 
			this.mAnalyzeSkippedStepsCheckBox.AutoCheck = false;
			this.mAnalyzeSkippedStepsCheckBox.AutoSize = true;
			this.mAnalyzeSkippedStepsCheckBox.Location = new System.Drawing.Point(15, 15);
			this.mAnalyzeSkippedStepsCheckBox.Name = "mAnalyzeSkippedStepsCheckBox";
			this.mAnalyzeSkippedStepsCheckBox.Size = new System.Drawing.Size(168, 17);
			this.mAnalyzeSkippedStepsCheckBox.TabIndex = 0;
			this.mAnalyzeSkippedStepsCheckBox.Text = "ANALYZE_SKIPPED_STEPS";
			this.mAnalyzeSkippedStepsCheckBox.UseVisualStyleBackColor = true;
			this.mAnalyzeSkippedStepsCheckBox.Click += new System.EventHandler(this.mAnalyzeSkippedStepsCheckBox_Click);
			// 
			// mAnalyzeSubsequencesCheckBox
			// 
			this.mAnalyzeSubsequencesCheckBox.AutoCheck = false;
			this.mAnalyzeSubsequencesCheckBox.AutoSize = true;
			this.mAnalyzeSubsequencesCheckBox.Location = new System.Drawing.Point(15, 38);
			this.mAnalyzeSubsequencesCheckBox.Name = "mAnalyzeSubsequencesCheckBox";
			this.mAnalyzeSubsequencesCheckBox.Size = new System.Drawing.Size(169, 17);
			this.mAnalyzeSubsequencesCheckBox.TabIndex = 1;
			this.mAnalyzeSubsequencesCheckBox.Text = "ANALYZE_SUBSEQUENCES";
			this.mAnalyzeSubsequencesCheckBox.UseVisualStyleBackColor = true;
			this.mAnalyzeSubsequencesCheckBox.Click += new System.EventHandler(this.mAnalyzeSubsequencesCheckBox_Click);
			// 
			// mAnalyzeModelsCheckBox
			// 
			this.mAnalyzeModelsCheckBox.AutoCheck = false;
			this.mAnalyzeModelsCheckBox.AutoSize = true;
			this.mAnalyzeModelsCheckBox.Location = new System.Drawing.Point(15, 61);
			this.mAnalyzeModelsCheckBox.Name = "mAnalyzeModelsCheckBox";
			this.mAnalyzeModelsCheckBox.Size = new System.Drawing.Size(154, 17);
			this.mAnalyzeModelsCheckBox.TabIndex = 2;
			this.mAnalyzeModelsCheckBox.Text = "ANALYZE_MODEL_FILES";
			this.mAnalyzeModelsCheckBox.UseVisualStyleBackColor = true;
			this.mAnalyzeModelsCheckBox.Click += new System.EventHandler(this.mAnalyzeModelsCheckBox_Click);
			// 
			// mAutoSaveCheckBox
			// 
			this.mAutoSaveCheckBox.AutoCheck = false;
			this.mAutoSaveCheckBox.AutoSize = true;
			this.mAutoSaveCheckBox.Location = new System.Drawing.Point(15, 84);
			this.mAutoSaveCheckBox.Name = "mAutoSaveCheckBox";
			this.mAutoSaveCheckBox.Size = new System.Drawing.Size(145, 17);
			this.mAutoSaveCheckBox.TabIndex = 3;
			this.mAutoSaveCheckBox.Text = "AUTO_SAVE_PROJECT";
			this.mAutoSaveCheckBox.UseVisualStyleBackColor = true;
			this.mAutoSaveCheckBox.Click += new System.EventHandler(this.mAutoSaveCheckBox_Click);
			// 
			// ProjectOptionsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mAutoSaveCheckBox);
			this.Controls.Add(this.mAnalyzeModelsCheckBox);
			this.Controls.Add(this.mAnalyzeSubsequencesCheckBox);
			this.Controls.Add(this.mAnalyzeSkippedStepsCheckBox);
			this.Name = "ProjectOptionsControl";
			this.Size = new System.Drawing.Size(336, 175);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Lets each click handler pass in the one project property it writes.
		/// </summary>
		delegate void SetBoolOptionDelegate(bool newValue);

		#endregion
	}
}
