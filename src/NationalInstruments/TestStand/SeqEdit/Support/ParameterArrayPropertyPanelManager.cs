/*
 * Adds unmapped arguments to the parameter array manager: the root data holds the
 * unmapped-argument collection of the parameters being shown. RefreshContents stores that
 * collection before the base refresh rebuilds the rows, so those rows are counted in the same
 * pass. ClearContents drops the collection and shows an empty accessor.
 */
using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class ParameterArrayPropertyPanelManager : ParameterArrayPropertyPanelManagerBase
	{
		public ParameterArrayPropertyPanelManager (PropertyPanelControl propertyPanelControl, Enum nameColumnID, Enum typeColumnID, Enum valueColumnID) : base (propertyPanelControl, nameColumnID, typeColumnID, valueColumnID)
		{
			// Replaces the root data that the base constructor created, so the ParameterRootData
			// cast succeeds; if RootData is later set to another type, that property returns null.
			RootData = new ParameterArrayRootData(this);
		}

        private ParameterArrayRootData ParameterRootData
        {
            get { return RootData as ParameterArrayRootData; }
        }

        public void RefreshContents(ParametersCollectionBase parameterCollection)
        {
            ParameterRootData.UnmappedArgumentsCollection = parameterCollection.UnmappedArgumentsCollection;

			base.RefreshContents(parameterCollection);
		}

        public override void ClearContents()
        {
            ParameterRootData.UnmappedArgumentsCollection = null;

            RefreshContents(new ParameterArrayPropertyPanelManagerBase.EmptyPropertyCollectionAccessor());
        }

        public override void ClearUnmappedArguments()
        {
            // Does nothing when no collection is set, for example after ClearContents.
            if (ParameterRootData.UnmappedArgumentsCollection == null)
                return;
            ParameterRootData.UnmappedArgumentsCollection.Clear();
            DelayRefresh();
        }
	}
}
