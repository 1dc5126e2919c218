/*
 * Base for parameter panel managers. It maps the name, type and value properties of unmapped
 * arguments to the integer IDs of the panel columns that show them, and leaves clearing of
 * contents and of unmapped arguments to subclasses. EmptyPropertyCollectionAccessor reports zero
 * for count, minimum and maximum. A root fed with it therefore shows no item rows and no
 * incompatible-values row.
 */
using System;
using System.Collections.Generic;
using DragonNet;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public abstract class ParameterArrayPropertyPanelManagerBase : PropertyArrayPropertyPanelManager
	{
        /// <summary>
        /// Filled once in the constructor; Convert.ToInt32 turns each enum column ID into its
        /// integer value, so later lookups compare plain ints.
        /// </summary>
        protected Dictionary<UnmappedArgumentValueProperty, int> mColumnTable = new Dictionary<UnmappedArgumentValueProperty, int>(3);

        public ParameterArrayPropertyPanelManagerBase (
            PropertyPanelControl propertyPanelControl,
            Enum nameColumnID,
            Enum typeColumnID,
            Enum valueColumnID)
                : base(propertyPanelControl)
        {
            mColumnTable.Add(UnmappedArgumentValueProperty.Name,    Convert.ToInt32(nameColumnID));
            mColumnTable.Add(UnmappedArgumentValueProperty.Type,    Convert.ToInt32(typeColumnID));
            mColumnTable.Add(UnmappedArgumentValueProperty.Value,   Convert.ToInt32(valueColumnID));
        }

        public IDictionary<UnmappedArgumentValueProperty, int> UnmappedArgumentsColumnTable
        {
            get { return mColumnTable; }
        }

        public abstract void ClearUnmappedArguments();
        public abstract void ClearContents();

        protected class EmptyPropertyCollectionAccessor : IPropertyCollectionAccessor
        {
            public int Count
            {
                get { return 0; }
            }

            public int CountMin
            {
                get { return 0; }
            }

            public int CountMax
            {
                get { return 0; }
            }

            public IPropertyObjectAccessor this[int index]
            {
                get { throw new Exception("The method or operation is not implemented."); }
            }
        }
	}
}
