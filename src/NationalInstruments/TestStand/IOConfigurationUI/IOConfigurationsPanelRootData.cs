using NationalInstruments.TestStand.SeqEdit.Support;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
  /// <summary>
  /// This is an implementation of the data classes in DragonNet for use in the main control. 
  /// </summary>
  class IOConfigurationsPanelRootData : PropertyArrayRootData
  {
    public IOConfigurationsPanelRootData(PropertyArrayPropertyPanelManager panelManager) : base(panelManager)
    {
    }

    /// <summary>
    /// Every top-level row is an I/O configuration row, whose children are its sessions.
    /// </summary>
    protected override DragonNet.Data CreateRowData(IPropertyObjectAccessor rowAccessor)
    {
      return new IOConfigurationRowData(rowAccessor, this);
    }
  }
}
