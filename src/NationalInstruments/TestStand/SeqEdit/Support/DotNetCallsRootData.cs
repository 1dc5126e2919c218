/*
 * Root of the tree of call rows: it builds one DotNetCallRowData per call accessor in its
 * collection and hands each row the unmapped argument collection of that call's parameters. It
 * offers two passes over the call rows, one that empties each row's unmapped collection and one
 * that drops it. A lookup string is resolved by parsing the call index here with the manager's
 * calls lookup string, then passing the remaining text and the element on to the call row at that
 * index.
 */
using System;
using NationalInstruments.TestStand.Interop.API;
using DragonNet;
using ModuleUI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DotNetCallsRootData : PropertyArrayRootData
    {
		StepDotNetModuleSettingsCtrl mParentPanel;

        public DotNetCallsRootData(StepDotNetModuleSettingsCtrl parentPanel, DotNetCallsPropertyPanelManager propertyPanelManager)
            : base(propertyPanelManager)
        {
            mParentPanel = parentPanel;
        }

        private DotNetCallsPropertyPanelManager CallsPropertyPanelManager
        {
            get { return this.PropertyPanelManager as DotNetCallsPropertyPanelManager; }
        }

        private DotNetCallCollectionAccessor CallsCollection
        {
            get { return this.CollectionAccessor as DotNetCallCollectionAccessor; }
        }

		public void ClearAllUnmappedArguments()
		{
			int numCalls = GetChildCount();

			for (int callIndex = 0; callIndex < numCalls; ++callIndex) {
				DotNetCallRowData callRow = GetChild(callIndex) as DotNetCallRowData;
				if (callRow != null) {
					// Each call row's collection must be non-null here; a row whose collection was
					// set to null by SetAllUnmappedArgumentsCollectionsToNull would fail at this
					// call.
					callRow.UnmappedArgumentsCollection.Clear();
				}
			}
		}

		public void SetAllUnmappedArgumentsCollectionsToNull()
		{
			int numCalls = GetChildCount();

			for (int callIndex = 0; callIndex < numCalls; ++callIndex) {
				DotNetCallRowData callRow = GetChild(callIndex) as DotNetCallRowData;
				if (callRow != null) {
					// With a null collection the row reports zero unmapped children.
					callRow.UnmappedArgumentsCollection = null;
				}
			}
		}

        protected override DragonNet.Data CreateRowData(IPropertyObjectAccessor rowAccessor)
        {
			DotNetCallAccessor callAccessor = rowAccessor as DotNetCallAccessor;
			// The row's unmapped collection is taken from the call's parameters accessor when the
			// row is created.
			return new DotNetCallRowData( mParentPanel, callAccessor, CallsPropertyPanelManager, this ) { UnmappedArgumentsCollection = callAccessor.Parameters.UnmappedArgumentsCollection };
        }

        protected override DragonNet.Data CreateIncompatibleItemRowData()
        {
            int firstColumnID = PropertyPanelManager.PropertyPanelControl.SelectionColumnID;
            // The incompatible-items row begins at the panel's selection column.
            return new DotNetCallIncompatibleRowData(PropertyPanelManager.PropertyPanelControl.Translator, this, firstColumnID);
        }

        protected override int ParseLocation(string lookupString, out string remainingLookupString)
        {
            return CallsPropertyPanelManager.ParseCallsLocation(lookupString, out remainingLookupString);
        }

        public override Object GetChildLocation(string lookupString, PropertyObjectElements element)
        {
            Object location = null;

            string remainingLookupString;
            int callIndex = ParseLocation(lookupString, out remainingLookupString);
            // Rejects -1 from a failed parse and any index at or past the child count.
            if (callIndex >= 0 && callIndex < GetNumChildren())
            {
                DotNetCallRowData child = GetChild(callIndex) as DotNetCallRowData;
                if (child != null)
                {
                    // Only the text left after the call part is passed on, together with the
                    // requested element.
                    location = child.GetChildLocation(remainingLookupString, element);
                }
            }
            return location;
        }

        class DotNetCallIncompatibleRowData : IncompatibleItemRowData
        {
            string mIncompatibleCallsText;

            public DotNetCallIncompatibleRowData(ITranslator translator, DragonNet.Data parent, int firstColumnID)
                : base(translator, parent, firstColumnID)
            {
                mIncompatibleCallsText = translator.Translate("ADDITIONAL_INCOMPATIBLE_CALLS", "STEP_MODULE_DOTNET_SETTINGS");
            }

            public override string IncompatibleValuesText
            {
                get { return mIncompatibleCallsText; }
            }
        }
    }
}
