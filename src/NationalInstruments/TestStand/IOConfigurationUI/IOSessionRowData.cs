/*
 * Row for one I/O session beneath its configuration row. SessionAccessor is null when the row's
 * accessor is not an IOSessionAccessor.
 */
using NationalInstruments.TestStand.SeqEdit.Support;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
    class IOSessionRowData:PropertyArrayRowData
    {
        public IOSessionRowData(IPropertyObjectAccessor rowPropertyObjectAccessor, PropertyArrayRowData parent) : base(rowPropertyObjectAccessor, parent) 
        {
        }

        internal IOSessionAccessor SessionAccessor => PropertyObjectAccessor as IOSessionAccessor;
    }
}
