/*
 * Collects, across all steps in a step collection, the unmapped argument values of the .NET call
 * at one fixed call index, and clears them again. UpdateList fills the inherited list only while
 * mInitialized is false, then sets it; Clear empties each step's values for that call and then
 * drops cached data.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class DotNetCallUnmappedArgumentsCollection : UnmappedArgumentsCollection
	{
		/// <summary>
		/// Position of the call within each step's module call list; a negative index matches no
		/// call in any step.
		/// </summary>
		private Int32 mCallIndex;

		public DotNetCallUnmappedArgumentsCollection(StepCollectionBase stepCollection, Int32 callIndex)
			: base(stepCollection)
		{
			mCallIndex = callIndex;
		}

		protected override void UpdateList()
		{
			if (!this.mInitialized)
			{
				this.mUnmappedArguments.Clear();
				foreach (Interop.API.Step step in this.mStepCollection)
				{
					DotNetModule module = step.Module as DotNetModule;
                    // Steps without a call at this index are skipped here and in Clear below.
                    if(mCallIndex >= 0 && mCallIndex < module.Calls.Count)
                    {
					    DotNetCall call = module.Calls[mCallIndex];
					    foreach (UnmappedArgumentValue unmappedArgumentValue in this.UnmappedArgumentsValuesList.GetUnmappedArgumentValues(call))
					    {
						    // Several steps can report the same value; it is added to the list
						    // once.
						    if (!this.UnmappedArgumentValuesContains(unmappedArgumentValue))
						    {
							    this.mUnmappedArguments.Add(unmappedArgumentValue);
						    }
					    }
                    }
				}
				this.mInitialized = true;
			}
		}

		public override void Clear()
		{
			foreach (Interop.API.Step step in base.mStepCollection)
			{
				DotNetModule module = step.Module as DotNetModule;
				if (mCallIndex < 0 || mCallIndex >= module.Calls.Count) continue;
				DotNetCall call = module.Calls[mCallIndex];
				base.UnmappedArgumentsValuesList.ClearUnmappedArgumentValues(call);
			}
			this.ClearCachedData();
		}
	}
}
