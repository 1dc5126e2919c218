using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
/// <summary>
/// This class represents the parameter array LabVIEW info.
/// </summary>
internal class CommonLVParameterArrayInfo
{
    /// <summary>
    /// Constructor to initialize local variables.
    /// </summary>
    public CommonLVParameterArrayInfo()
    {
        // Defaults describe a one-dimensional array with no argument and an empty default size.
        Dimensions = 1;
        HasArgumentSpecified = false;
        DefaultArraySize = 0;
    }

    /// <summary>
    /// The number of dimensions for this array.
    /// </summary>
    public int Dimensions { get; set; }

    /// <summary>
    /// Whether an argument has been specified for this parameter.
    /// </summary>
    public bool HasArgumentSpecified { get; set; }

    /// <summary>
    /// The default size of the array when type changed.
    /// </summary>
    public int DefaultArraySize { get; set; }
}

/// <summary>
/// This class represents the property panel manager for LabVIEW specfic entrypoint parameters.
/// </summary>
internal class CommonLabVIEWPropertyPanelManager : ParameterArrayPropertyPanelManager
{
    #region Constructors

    /// <summary>
    /// Shows only the name, type and value columns.
    /// </summary>
    public CommonLabVIEWPropertyPanelManager(PropertyPanelControl propertyPanelControl) : base(
        propertyPanelControl,
        ColumnId.Name, ColumnId.Type, ColumnId.Value)
    {
    }

    #endregion

    #region ParseChildLocation Methods

    /// <summary>
    /// Strips a complex real or imaginary prefix, so "ComplexParts.Real.X" leaves "X"; on no match
    /// the lookup string comes back unchanged with false.
    /// </summary>
    private static bool ParseComplexLocation(string lookupString, out string remainingLookupString)
    {
        var foundProperty = false;
        remainingLookupString = lookupString;

        if (MiscUtil.LookupStringStartsWith(lookupString, "ComplexParts.Real."))
        {
            remainingLookupString = lookupString.Substring("ComplexParts.Real.".Length);
            foundProperty = true;
        }
        else if (MiscUtil.LookupStringStartsWith(lookupString, "ComplexParts.Imaginary."))
        {
            remainingLookupString = lookupString.Substring("ComplexParts.Imaginary.".Length);
            foundProperty = true;
        }

        return foundProperty;
    }

    /// <summary>
    /// Array elements are matched first: "&lt;child array&gt;[2].Field" leaves "Field". An index
    /// with no following dot, or a dot at position zero, falls through to the base parser.
    /// </summary>
    public override bool ParseChildLocationForFind(string lookupString, out string remainingLookupString)
    {
        if (MiscUtil.LookupStringStartsWith(lookupString, ChildArrayLookupString))
        {
            remainingLookupString = lookupString.Substring(ChildArrayLookupString.Length);
            if (remainingLookupString.Length > 0
                && remainingLookupString[0] == '['
                && remainingLookupString.IndexOf('.') > 0)
            {
                remainingLookupString = remainingLookupString.Substring(remainingLookupString.IndexOf('.') + 1);
                return true;
            }
        }

        // The complex-part prefixes are tried only when the base parser finds nothing, so the base
        // handling wins for any shared prefix.
        var foundProperty = base.ParseChildLocationForFind(lookupString, out remainingLookupString);
        if (!foundProperty)
            foundProperty = ParseComplexLocation(lookupString, out remainingLookupString);
        return foundProperty;
    }

    #endregion
}
}
