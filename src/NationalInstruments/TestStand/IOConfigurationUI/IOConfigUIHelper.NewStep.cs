using System;
using System.Linq;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.IOConfigurationFramework;
using NationalInstruments.TestStand.TSUtils;
using VariableCategories = NationalInstruments.TestStand.TSUtils.AutoVariableCreator.VariableCategories;


namespace NationalInstruments.TestStand.IOConfigurationUI
{
	/// <summary>
	/// Contains helper methods for IOConfigurationUI class which contains code pertaining to managing the UI in various steps
	/// </summary>
	public static partial class IOConfigUIHelper
	{
		#region New Step Related
		/// <summary>
		/// Populate the newly added step with the default values
		/// </summary>
		/// <param name="seqContext">SequenceContext instance</param>
		public static void OnNewCreateSessionStep(SequenceContext seqContext)
		{
			// The step is cast from the same object, so the property edits below and the name
			// change apply to one step.
			Step step = seqContext.Step;
			PropertyObject stepPropObj = step as PropertyObject;

			// Auto-populate session variables
			// Record undo action so that Undo does not break auto-populated session variables

			IUndoItem stepUndoItem;
			// The variables are created first, so the description and name below read
			// configurations that already have their sessions attached.
			AutoVariableCreator.CreateSessionVariables(step, seqContext.Sequence.Name, seqContext.SequenceFile, seqContext,
				IOConfigUIHelper.GetIOSessionVariableCategory(seqContext.Engine), out stepUndoItem);
			// The undo item is posted right away so an Undo removes the auto-created variables
			// along with the step edits.
			IOConfigUndoHelper.PostUndoItem(stepUndoItem, seqContext.Engine);
			// Populate this step's description

			stepPropObj.SetValString("StepDescription",
				(int)PropertyOptions.PropOption_NoOptions,
				IOConfigUIHelper.GetIOConfigurationStepDesc(step, seqContext.Engine));

			// Populate display name
			var ioConfigurations = stepPropObj.GetPropertyObject("IOConfigurations", (int) PropertyOptions.PropOption_NoOptions);
			// Only the first configuration gives the step name, whereas the description header
			// uses the last named one.
			if (ioConfigurations.GetNumElements() > 0)
			{
				var ioConfig = ioConfigurations.GetPropertyObjectByOffset(0, (int) PropertyOptions.PropOption_NoOptions);
				var displayName = ioConfig.GetValString("DisplayName", (int)PropertyOptions.PropOption_NoOptions);
				// A blank display name leaves the step's default name unchanged.
				if (!string.IsNullOrWhiteSpace(displayName))
				{
					step.Name = IOConfigFrameworkUtil.GetLocalizedStr(seqContext.Engine, "IO_CONFIGURATION_STEPTYPE", "CREATE_SESSION_UPDATED_NAME", displayName);
				}
			}

			// Populate default adapter
			SetDefaultAdapterIfPossible(stepPropObj, seqContext.Engine);
		}

		/// <summary>
		/// Sets the value of the Adapter property on the IO session step to the Default Adapter for TestStand if it is valid and can be
		/// used with IO sessions.
		/// </summary>
		/// <param name="stepPropObj">The property object representation of a TestStand step</param>
		/// <param name="engine">TestStand Engine instance</param>
		private static void SetDefaultAdapterIfPossible(PropertyObject stepPropObj, Engine engine)
		{
			// The engine default is copied onto the step only when it appears in the list of
			// adapters allowed for creating IO sessions; otherwise the step keeps its current
			// adapter.
			string defaultAdapter = engine.DefaultAdapter;

			//Check to see if the enigne's default adapter is an IO session Supported adapters
			if (IOConfigsConstants.AdaptersAvailableForCreatingIOSessions.ToList().IndexOf(defaultAdapter) >= 0)
			{
				stepPropObj.SetValString("Adapter", (int) PropertyOptions.PropOption_NoOptions, defaultAdapter);
			}
		}
		#endregion //New Step Related

		#region Misc

		/// <summary>
		/// Returns the Variable location selected on the IO configuration session page of the TestStand Options dialog.
		/// The specific location options that are valid (e.g. Locals, Parameters, etc.) are defined in AutoCreateVariableLocationOptions enum.
		/// </summary>
		/// <param name="engine">TestStand engine instance</param>
		/// <returns>Selected Variable Category location on the option dialog mapped to VariableCategories enumeration type</returns>
		public static VariableCategories GetIOSessionVariableCategory(IEngine engine)
		{
			switch (IOConfigFrameworkHelper.GetVariableLocationFromSettings(engine))
			{
				case AutoCreateVariableLocationOptions.Locals:
					return VariableCategories.Locals;
				case AutoCreateVariableLocationOptions.Parameters:
					return VariableCategories.Parameters;
				case AutoCreateVariableLocationOptions.FileGlobal:
					return VariableCategories.FileGlobals;
				case AutoCreateVariableLocationOptions.StationGlobals:
					return VariableCategories.StationGlobals;
				default:
					// Any location setting without a mapping below throws instead of falling back
					// to a default category.
					throw new ArgumentOutOfRangeException("category", @"Invalid variable category");
			}
		}
		#endregion
	}
}
