/*
 * Wraps a module's node-property collection for either of two module types behind one indexer,
 * count, clear and add. The isBLV flag given to the constructor decides which module field is set
 * and which branch each member takes. Indexer results are wrapped in PropertyNodeProperty with the
 * same flag, so the two types never mix.
 */
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.API;

namespace ModuleUI
{
public class PropertyNodeProperties
{
    private bool _isBLV;
    private LabVIEWNXGModule _LabVIEWNXGModule;
    private LabVIEWModule _lvModule;

    /// <summary>
    /// Reads through to the module on each access, so it always reflects the module's current
    /// collection.
    /// </summary>
    private LabVIEWNXGNodeProperties LabVIEWNXGNodeProperties => _LabVIEWNXGModule.NodeProperties;

    private LabVIEWNodeProperties LVNodeProperties => _lvModule.NodeProperties;

    #region Constructor

    private PropertyNodeProperties()
    {
    }

    public PropertyNodeProperties(bool isBLV, Module module)
    {
        _isBLV = isBLV;
        if (_isBLV)
            _LabVIEWNXGModule = module as LabVIEWNXGModule;
        else
            _lvModule = module as LabVIEWModule;
    }

    #endregion

    #region Wrapper for calls differing between classical and LabVIEW NXG
    internal PropertyNodeProperty this[object index]
    {
        get
        {
            // A new wrapper is built on each access.
            if (!_isBLV)
                return new PropertyNodeProperty(_isBLV, LVNodeProperties[index]);
            return new PropertyNodeProperty(_isBLV, LabVIEWNXGNodeProperties[index]);
        }
    }

    internal int Count
    {
        get
        {
            if (!_isBLV)
                return LVNodeProperties.Count;
            return LabVIEWNXGNodeProperties.Count;
        }
    }

    internal void Clear()
    {
        if (_isBLV)
            LabVIEWNXGNodeProperties.Clear();
        else
            LVNodeProperties.Clear();
    }

    internal void New(int index, string longName, string dataName, string uniqueID,
        PropertyNodeDirections nodePropertyDirection)
    {
        // The shared direction is converted by its integer value into the target enum;
        // GetConvertedEnum throws if that integer has no member there.
        if (_isBLV)
            LabVIEWNXGNodeProperties.New(index, longName, dataName, uniqueID,
                PropertyNodeUtility.GetConvertedEnum<LabVIEWNXGNodePropertyDirections>(
                    (int)nodePropertyDirection));
        else
            LVNodeProperties.New(index, longName, dataName, uniqueID,
                PropertyNodeUtility.GetConvertedEnum<LabVIEWNodePropertyDirections>(
                    (int)nodePropertyDirection));
    }

    #endregion
}
}
