/*
 * Provides an integer-based enum conversion and a routine that copies settings from the property
 * node dialog into a module collection. The property wrappers use the conversion to move
 * directions between enum types, which relies on the enums agreeing numerically.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
/// <summary>
/// Utilitites and constants for LabVIEW property panel control.
/// </summary>
internal class PropertyNodeUtility
{
    #region Constants

    public const int PropertyOption_Default = 4;
    public const int PropertyOption_Read = 1;
    public const int PropertyOption_Write = 2;

    #endregion Constants

    #region Utility Functions

    /// <summary>
    /// Rejects non-enum type arguments, then checks the integer against the enum's defined members.
    /// For example, a value of 7 with no member equal to it throws instead of yielding an undefined
    /// enum value, and a combined flag value that is not itself a member throws as well.
    /// </summary>
    internal static T GetConvertedEnum<T>(int value) where T : struct, IConvertible
    {
        if (!typeof(T).IsEnum) throw new ArgumentException("T must be an enumerated type");
        var enumT = typeof(T);
        var enumValue = (T)Enum.ToObject(enumT, value);
        if (Enum.IsDefined(enumT, value))
            return enumValue;
        throw new Exception("Unmapped value in enumeration");
    }

    #endregion Utility Functions

    #region Helper Methods forr Updating Step Settings

    internal static void UpdatePropertyNodeStepSettings(LVPropertyNodeSettingsDialog dialog, bool isBLV,
        ModuleCollection moduleCollection)
    {
        // Reads every setting out of the dialog first, then passes them unchanged to the store
        // invoker of the collection type chosen by isBLV.
        dialog.GetSettings(out var libraryName, out var dataName, out var classDataName, out var invokeNode,
            out var sameImplementation, out var parameterNames, out var parameterDirections,
            out var parameterTypes, out var directions, out var uniqueId, out var categoryPath, out var helpPath);

        if (isBLV)
            (moduleCollection as LabVIEWNXGModuleCollection).StorePropertyNodeSettingsInvoker.Invoke(libraryName, dataName,
                classDataName, invokeNode, sameImplementation, parameterNames, parameterDirections,
                parameterTypes, directions, uniqueId, categoryPath, helpPath);
        else
            (moduleCollection as LabVIEWModuleCollection).StorePropertyNodeSettingsInvoker.Invoke(libraryName, dataName,
                classDataName, invokeNode, sameImplementation, parameterNames, parameterDirections,
                parameterTypes, directions, uniqueId, categoryPath, helpPath);
    }

    #endregion
}
}
