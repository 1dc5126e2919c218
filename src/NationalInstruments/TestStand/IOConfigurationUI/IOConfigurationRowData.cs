/*
 * Shows one I/O configuration as a top-level row whose child rows are its sessions, with one
 * IOSessionRowData for each index from 0 to NumSessions − 1.
 */
using NationalInstruments.TestStand.SeqEdit.Support;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
  class IOConfigurationRowData : PropertyArrayRowData
  {
    public IOConfigurationRowData(IPropertyObjectAccessor rowPropertyObjectAccessor, PropertyArrayRootData rootData) : base(rowPropertyObjectAccessor, rootData)
    {
    }

    public override DragonNet.RowOptionFlags RowOptions => DragonNet.RowOptionFlags.SpanAllColumns;

    public override int GetNumChildren()
    {
      return ConfigurationAccessor.NumSessions;
    }

    public override DragonNet.Data CreateChildData(int num)
    {
      return new IOSessionRowData(ConfigurationAccessor.GetIOSessionAccessorByIndex(num), this);
    }

    /// <summary>
    /// The configuration row reuses the session columns for its own fields. Name shows the
    /// configuration name, InstrumentType shows the alias, and Model and Description both show the
    /// location. Any other ID passes through unchanged.
    /// </summary>
    protected override PropertyPanelCell GetPropertyCellBinder(int columnID)
    {
      int virtualColumnID = columnID;
      switch ((CreateSessionColumnIds)columnID)
      {
        case CreateSessionColumnIds.Name:
          virtualColumnID = (int)CreateSessionColumnIds.IOConfigurationName;
          break;
        case CreateSessionColumnIds.InstrumentType:
          virtualColumnID = (int)CreateSessionColumnIds.AliasName;
          break;
        case CreateSessionColumnIds.Model:
        case CreateSessionColumnIds.Description:
          virtualColumnID = (int)CreateSessionColumnIds.Location;
          break;
      }
      return base.GetPropertyCellBinder(virtualColumnID);
    }

    /// <summary>
    /// This as-cast gives null when the row accessor is not an IOConfigurationAccessor, so the
    /// child-count and child-creation methods need an IOConfigurationAccessor row.
    /// </summary>
    internal IOConfigurationAccessor ConfigurationAccessor => PropertyObjectAccessor as IOConfigurationAccessor;
  }
}
