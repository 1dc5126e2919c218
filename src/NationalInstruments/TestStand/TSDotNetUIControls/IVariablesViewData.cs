using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
    /// <summary>
    /// COM interface of one row of the variables view.
    /// </summary>
    [Guid("6F0C2A47-93D1-4B8E-A5F2-1C7E3D9B0A56")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IVariablesViewData
    {
        /// <summary>
        /// COM clients bind to this dual interface by vtable slot in declaration order, so
        /// inserting, removing or reordering members breaks clients built against it; new members
        /// go at the end.
        /// </summary>
        string GroupName { get; }
        bool HasInsertionLine { get; }
        bool IsInsertionLine { get; }
        PropertyObject PropertyObject { get; }
        bool HasVisibleAttributesForButton();
        bool DisplayWarningOnDelete { get; }
        bool IsShared { get; }
        bool IsAlias { get; }
        bool IsAliasOrAliasArrayElement { get; }
        bool IsLocked { get; }
        bool IsParameter { get; }
        int GetNumChildren();
        bool IsCuttable { get; }
        bool IsCopyable { get; }
        bool IsRenameable { get; }
        bool IsGroupName { get; }
        bool GetIsEditable(bool excludeFlags, bool excludeAliases);
        bool IsDeletable { get; }
        bool AcceptsInsertions { get; }
        bool CanEditNumericFormat { get; }
        bool CanEditPropertyFlags(bool excludeFlags);
        object LocationDetails { get; }
        ApplicationSites ApplicationSite { get; }
    }
}
