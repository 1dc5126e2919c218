/*
 * Manages the property panel that lists calls and, under each call, its parameters. The
 * constructor installs a DotNetCallsRootData as the root, whose call rows in turn hold parameter
 * rows. A lookup string is parsed in two stages: ArrayLookupString selects the call index, then
 * ParamsArrayLookupString selects the parameter index from the text that remains, and -1 from
 * either stage means no match. Expanding, clearing and unmapped-argument handling all go through
 * the root's call rows.
 */
using System;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using ModuleUI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DotNetCallsPropertyPanelManager : ParameterArrayPropertyPanelManagerBase
    {
		private StepDotNetModuleSettingsCtrl mParentPanel;
		private string mParamsArrayLookupString;

        public DotNetCallsPropertyPanelManager(StepDotNetModuleSettingsCtrl parentPanel,
            PropertyPanelControl dotNetCallsPropertyPanelControl,
            Enum nameColumnID,
            Enum typeColumnID,
            Enum valueColumnID)
            : base(dotNetCallsPropertyPanelControl, nameColumnID, typeColumnID, valueColumnID)
        {
            mParentPanel = parentPanel;
			// The root is created here, so the CallsRootData cast below finds a
			// DotNetCallsRootData.
			RootData = new DotNetCallsRootData(parentPanel, this);
        }

		public string ParamsArrayLookupString
		{
			get { return mParamsArrayLookupString; }
			set { mParamsArrayLookupString = value; }
		}

        private DotNetCallsRootData CallsRootData
        {
            get { return RootData as DotNetCallsRootData; }
        }

        public void RefreshContents(DotNetCallCollectionAccessor collectionAccessor)
        {
            base.RefreshContents(collectionAccessor);
        }

		public void ExpandAllCalls()
		{
			// Only children that are DotNetCallRowData are expanded; any other child row is
			// skipped.
			int numCalls = CallsRootData.GetNumChildren();
			for (int callIndex = 0; callIndex < numCalls; ++callIndex) {
				DotNetCallRowData callData = CallsRootData.GetChild(callIndex) as DotNetCallRowData;
				if (callData != null) {
					callData.Expand();
				}
			}
		}

		public void ExpandCall(int callIndex)
		{
			int numCalls = CallsRootData.GetNumChildren();
			// An index at or past the call count is ignored, and a call is expanded only when it
			// reports that it can expand.
			if (callIndex < numCalls) {
				if (CallsRootData.GetChild(callIndex).CanExpand()) {
					CallsRootData.GetChild(callIndex).Expand();
				}
			}
		}

		public override void ClearContents()
		{
			// The unmapped collections are taken off the existing call rows before the panel is
			// refreshed with an empty accessor.
			CallsRootData.SetAllUnmappedArgumentsCollectionsToNull();
			RefreshContents(new EmptyPropertyCollectionAccessor());
		}

		public override void ClearUnmappedArguments()
		{
			// Empties each call row's unmapped collection in place, then asks for a delayed
			// refresh rather than refreshing at once.
			CallsRootData.ClearAllUnmappedArguments();
			DelayRefresh();
		}

		public int ParseParamsLocation(string lookupString, out string remainingLookupString)
		{
			return ParseLocation(ParamsArrayLookupString, lookupString, out remainingLookupString);
		}

		public int ParseCallsLocation(string lookupString, out string remainingLookupString)
		{
			return ParseLocation(ArrayLookupString, lookupString, out remainingLookupString);
		}

		public override int ParseLocation(string lookupString, out string remainingLookupString)
		{
			// Returns the parameter index when the call part matches; if the call part fails, -1
			// is returned and the parameter stage is skipped.
			int callIndex = ParseCallsLocation(lookupString, out remainingLookupString);

			if (callIndex != -1)
				return ParseParamsLocation(remainingLookupString, out remainingLookupString);
			else
				return callIndex;
		}

		public bool ParseLocationForFind(string lookupString, PropertyObjectElements element, out string remainingLookupString)
		{
			bool shouldLaunchFind = false;

			int callIndex = ParseCallsLocation(lookupString, out remainingLookupString);
			if (callIndex != -1) {
				int paramIndex = ParseParamsLocation(remainingLookupString, out remainingLookupString);

				if (paramIndex != -1) {
					// When a parameter index was parsed, a find is launched only for a Value or
					// Name element and only if the rest of the lookup does not start with
					// AdditionalResults.
					shouldLaunchFind = (element == PropertyObjectElements.Value || element == PropertyObjectElements.Name)
						&& !remainingLookupString.StartsWith("AdditionalResults", StringComparison.Ordinal);
				} else {
					// With no parameter index, a find is launched only when nothing remains after
					// the call part or the rest equals MemberName, ignoring case.
					shouldLaunchFind = remainingLookupString.Length == 0 || TSUtils.MiscUtil.StringEqualsIgnoreCase(remainingLookupString, "MemberName");
				}
			}

			return shouldLaunchFind;
		}

		public override bool ParseLocationForFind(string lookupString, out string remainingLookupString)
		{
			// This overload, which takes no element, never launches a find and hands back the
			// lookup string unchanged.
			remainingLookupString = lookupString;
			return false;
		}
    }
}
