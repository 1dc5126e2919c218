using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Base class for all of the body panels that interact with step properties. It provides a 
	/// connection to string translation, providing base functionality to every subclass, and it 
	/// provides an easy way to connect a step property to a specific control.
	/// </summary>
	public class SeqEditUserControl : System.Windows.Forms.UserControl
	{
		#region PropertyControlItem (inner class)

		/// <summary>
		/// This class stores a control along with the delegate that determines the
		/// condition for going to the control's location.
		/// </summary>
		protected class PropertyControlItem
		{
			public readonly IPropertyBindable mControl;
			public readonly PropertyLocationTable.BoolDelegate mGotoLocationcondition;

			public PropertyControlItem(IPropertyBindable control, PropertyLocationTable.BoolDelegate gotoLocationDelegate)
			{
				mControl = control;
				mGotoLocationcondition = gotoLocationDelegate;
			}
		}

		#endregion
		#region Protected Members

		/// <summary>
		/// A list of PropertyControlItems - each controlling a step-property.
		/// This list is used to automatically update or Refresh each control whenever
		/// the selected step changes.
		/// </summary>
		protected System.Collections.Generic.List<PropertyControlItem> mPropertyControlsList = new List<PropertyControlItem>();

		#endregion
		#region Public Methods

		/// <summary>
		/// UserControl Constructor
		/// </summary>
#if DEBUG
		[Obsolete("This constructor is called by the Designer, not code.")]
#endif
		public SeqEditUserControl()
		{}

		/// <summary>
		/// UserControl Constructor
		/// </summary>
		protected SeqEditUserControl(string rStringCategory)
		{
			mRStringCategory = rStringCategory;
		}

		/// <summary>
		/// Initializes this userControl. If a subclass overrides this method, the overriding subclass
		/// is required to call base.Initialize()
		/// </summary>
		public virtual void Initialize(StepSettingsPanel stepSettingsPanel)
		{
			mStepSettingsPanel = stepSettingsPanel;
			mTranslator = new ControlTranslator(mRStringCategory, StepSettingsPanel.Translator);
			MiscUtil.Translate(StepSettingsPanel.Engine, RStringCategory, this);
		}

		/// <summary>
		/// Refreshes the contents of the main control, as well as all controls managing
		/// step properties.
		/// </summary>
		public virtual void RefreshContents(StepSettingsPanel.RefreshReasons refreshReason)
		{
			PropertyObject context = this.CtrlSequenceContext as PropertyObject;
			SequenceFile currentFile = this.StepSettingsPanel.SelectedSteps.EditManager.EditContext.SequenceFile;
			foreach (var controlItem in this.mPropertyControlsList)
			{
				IPropertyBindable control = controlItem.mControl;
				TSExprTextBox exprTextBox = control as TSExprTextBox;
				if (exprTextBox != null)
				{
					exprTextBox.Context = context;
				}

				PathControl pathControl = control as PathControl;
				if (pathControl != null)
				{
					pathControl.CurrentSequenceFile = currentFile;
				}

				control.RefreshControlValue();
			}

			UpdateEnabled();
		}

		public virtual void RegisterForGotoLocation()
		{
			foreach(PropertyControlItem propertyControlItem in mPropertyControlsList)
			{
				StepSettingsPanel.RegisterControlForGotoLocation(propertyControlItem.mControl, propertyControlItem.mGotoLocationcondition);
			}
		}

		/// <summary>
		/// Refreshes the common controls, applying colors and other settings
		/// uniformly to the UI. Subclasses may also override this method to provide 
		/// custom control appearance control.
		/// </summary>
		public virtual void RefreshAppearance()
		{
		}
		#endregion

		#region Public Properties
		internal StepSettingsPanel StepSettingsPanel
		{
			get
			{
				return mStepSettingsPanel;
			}
		}

		internal SequenceContext CtrlSequenceContext
		{
			get
			{
				return this.StepSettingsPanel.SelectedSteps.EditManager.EditContext;
			}
		}

		internal PropertyObject CtrlStep
		{
			get
			{
				return (this.CtrlSequenceContext as PropertyObject).GetPropertyObject("Step", 0);
			}
		}

		protected string RStringCategory
		{
			get
			{
				return mRStringCategory;
			}
		}

		[Browsable(false)]
		public ITranslator Translator
		{
			get
			{
				return mTranslator;
			}
		}

		[Browsable(false)]
		public Engine Engine
		{
			get
			{
				return this.StepSettingsPanel?.Engine;
			}
		}

		#endregion
		#region Protected Methods

		/// <summary>
		/// Setup the specified control to be bound to the step's specificed properties.
		/// </summary>
		protected void SetupPropertyControl(IPropertyBindable control, string stepProperty, PropertyLocationTable.BoolDelegate gotoLocationCondition = null)
		{
			control.PropertySpecifier = PropertyObjectCollectionBase.GetPropertySpecifier(stepProperty);
			this.mPropertyControlsList.Add(new PropertyControlItem(control, gotoLocationCondition));
		}

		/// <summary>
		/// Enables or Disables each control based on the state of the selected step.
		/// </summary>
		protected virtual void UpdateEnabled()
		{
		}
		#endregion

		#region Member Variables
		private StepSettingsPanel mStepSettingsPanel;

		private string mRStringCategory;
		private ITranslator mTranslator;
		#endregion
	}
}
