/*
 * Root of a parameter panel's rows: the base rows from the property collection come first, then
 * one row per unmapped argument. GetNumChildren adds the unmapped count and treats a null
 * collection as zero. CreateChildData sends indexes past the base count into that collection.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public class ParameterArrayRootData : PropertyArrayRootData
    {
        UnmappedArgumentsCollection mUnmappedArgumentsCollection;

        public ParameterArrayRootData(ParameterArrayPropertyPanelManager propertyPanelManager) : base(propertyPanelManager)
        { }

        public virtual UnmappedArgumentsCollection UnmappedArgumentsCollection
        {
            get { return mUnmappedArgumentsCollection; }
            set { mUnmappedArgumentsCollection = value; }
        }

        public override int GetNumChildren()
        {
            return base.GetNumChildren() + GetNumUnmappedArguments();
        }

        public override DragonNet.Data CreateChildData(int index)
        {
            // The base count includes any incompatible-values row. For example, 2 parameters plus
            // that extra row plus 3 unmapped arguments give 6 children, and index 4 maps to
            // unmapped argument 1.
            int numParameters = base.GetNumChildren();
            if (index < numParameters)
                return base.CreateChildData(index);
            else
                return GetUnmappedArgumentRowData(index - numParameters);
        }

        protected override DragonNet.Data CreateRowData(IPropertyObjectAccessor rowAccessor)
		{
			return new ParameterArrayRowData(rowAccessor, this);
		}

        private int GetNumUnmappedArguments()
        {
            if (UnmappedArgumentsCollection != null)
                return UnmappedArgumentsCollection.Count;
            return 0;
        }

        private UnmappedArgumentRowData GetUnmappedArgumentRowData(int index)
        {
            ParameterArrayPropertyPanelManager ppManager = PropertyPanelManager as ParameterArrayPropertyPanelManager;
            // The flag passed is true only for the first unmapped row, so that row can tell it
            // heads the unmapped group.
            return new UnmappedArgumentRowData(UnmappedArgumentsCollection[index], index == 0, ppManager);
        }
	}
}
