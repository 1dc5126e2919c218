using System.ComponentModel;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// A user control that holds TestStand controls: it passes its translator and data on to them.
	/// </summary>
	public class TSContainer : UserControl, ITestStandControl
	{
		protected delegate bool ControlDelegate(Control control);

		private ITranslator mTranslator;
		private ITestStandControlData mTestStandData;
		private string mResourceStringCategory;

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ITranslator Translator
		{
			get { return mTranslator; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ITestStandControlData TestStandData
		{
			get { return mTestStandData; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Engine Engine
		{
			get { return mTestStandData == null ? null : mTestStandData.Engine; }
		}

		[Category("TestStand")]
		public string ResourceStringCategory
		{
			get { return mResourceStringCategory; }
			set { mResourceStringCategory = value; }
		}

		/// <summary>
		/// Keeps the translator (bound to this container's category, if it names one) and the data,
		/// initializes the TestStand controls it holds, then itself, which may use them.
		/// </summary>
		public virtual void Initialize(ITranslator translator, ITestStandControlData initializationData)
		{
			mTestStandData = initializationData;
			mTranslator = string.IsNullOrEmpty(mResourceStringCategory) ? translator : new ControlTranslator(mResourceStringCategory, translator);
			ForEachControl(delegate(Control control)
			{
				ITestStandControl tsControl = control as ITestStandControl;
				if (tsControl != null)
					tsControl.Initialize(mTranslator, initializationData);
				return !(control is TSContainer);
			});
			Initialize();
		}

		/// <summary>
		/// Derived containers set themselves up here, once the translator and data are known.
		/// </summary>
		protected virtual void Initialize()
		{
		}

		/// <summary>
		/// Lets the TestStand controls this container holds drop their TestStand references.
		/// </summary>
		public virtual void ReleaseTestStandReferences()
		{
			ForEachControl(delegate(Control control)
			{
				ITestStandControl tsControl = control as ITestStandControl;
				if (tsControl != null)
					tsControl.ReleaseTestStandReferences();
				return !(control is TSContainer);
			});
		}

		public virtual void RefreshAppearance()
		{
		}

		/// <summary>
		/// Calls the delegate for each control inside this one, depth first; a false return skips the control's children.
		/// </summary>
		protected void ForEachControl(ControlDelegate controlDelegate)
		{
			ForEachControl(this, controlDelegate);
		}

		private static void ForEachControl(Control parent, ControlDelegate controlDelegate)
		{
			foreach (Control control in parent.Controls)
				if (controlDelegate(control))
					ForEachControl(control, controlDelegate);
		}

		/// <summary>
		/// Returns the nearest container that holds the control, or null.
		/// </summary>
		public static TSContainer GetParentTSContainer(Control control)
		{
			for (Control parent = control == null ? null : control.Parent; parent != null; parent = parent.Parent)
			{
				TSContainer container = parent as TSContainer;
				if (container != null)
					return container;
			}
			return null;
		}
	}
}
