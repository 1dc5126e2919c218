/*
 * Exposes the name, ID and direction of one node property for either of two property types. The
 * isBLV flag passed to the constructor picks which field holds the property and which branch each
 * getter takes.
 */
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.API;


namespace ModuleUI
{
/// <summary>
/// Wrapper class for a property node property, providing the same interface for LabVIEW and LabVIEW NXG.
/// </summary>
public class PropertyNodeProperty
{
    [System.Flags]
    internal enum TypeOptions
    {
        /// <summary>
        /// Flag values can be combined, e.g. 1 | 2 gives 3.
        /// </summary>
        TypeOption_ReadOnly = 1,
        TypeOption_WriteOnly = 2
    }

    private bool _isBLV;
    private LabVIEWNXGNodeProperty _blvProperty;
    private LabVIEWNodeProperty _lvProperty;

    #region Constructor

    private PropertyNodeProperty()
    {
    }

    public PropertyNodeProperty(bool isBLV, object property)
    {
        _isBLV = isBLV;
        // The 'as' cast leaves the field null if the object is not of the expected type.
        if (_isBLV)
            _blvProperty = property as LabVIEWNXGNodeProperty;
        else
            _lvProperty = property as LabVIEWNodeProperty;
    }

    #endregion

    #region Wrapper for call differing between LabVIEW Classic and LabVIEW NXG 

    internal string DataName
    {
        get
        {
            if (!_isBLV)
                return _lvProperty.DataName;
            return _blvProperty.DataName;
        }
    }


    internal PropertyNodeDirections Direction
    {
        get
        {
            // Both native direction enums are mapped to PropertyNodeDirections by integer value,
            // so a value with no matching member throws.
            if (!_isBLV)
                return PropertyNodeUtility.GetConvertedEnum<PropertyNodeDirections>((int)_lvProperty.Direction);
            return PropertyNodeUtility.GetConvertedEnum<PropertyNodeDirections>((int)_blvProperty.Direction);
        }
    }

    internal string LongName
    {
        get
        {
            if (!_isBLV)
                return _lvProperty.LongName;
            return _blvProperty.LongName;
        }
    }


    internal string UniqueID
    {
        get
        {
            if (!_isBLV)
                return _lvProperty.UniqueID;
            return _blvProperty.UniqueID;
        }
    }


    #endregion
}
}
