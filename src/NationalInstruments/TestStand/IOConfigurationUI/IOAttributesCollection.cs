/*
 * Exposes the attribute array found at a lookup path as a list of IOAttributeAccessor objects,
 * each tied to the session accessor passed to the constructor.
 */
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.IOConfigurationFramework;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
    class IOAttributesCollection : PropertyObjectArrayAccessor
    {
        #region Properties

        readonly IOSessionAccessor _mIOSessionAccessor;

        public IOAttributesCollection(IOSessionAccessor parentAccessor, PropertyObjectCollectionBase
          stepCollection, string lookupString) : base(stepCollection, lookupString, new GenericElementComparer())
        {
            _mIOSessionAccessor = parentAccessor;
        }

        #endregion

        public override IPropertyObjectAccessor this[int index]
        {
            get
            {
                // An accessor is built the first time an index is read and then stored in the
                // table, so later reads of the same index return the same object.
                if (ObjectAccessorTable[index] == null)
                {
                    ObjectAccessorTable[index] = CreateIOAttributesAccessor(index);
                }
                return ObjectAccessorTable[index] as IOAttributeAccessor;
            }
        }

        private PropertyObjectAccessor CreateIOAttributesAccessor(int childIndex)
        {
            return new IOAttributeAccessor(_mIOSessionAccessor, GetPropertySource(childIndex));
        }
    }
}
