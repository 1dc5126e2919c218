/*
 * Gives callers one set of node-library and property queries for two adapter kinds. The
 * constructor uses the isBLV flag to fetch one adapter from the engine, and each method then
 * branches on that same flag, reshaping arguments where the two adapter signatures differ. Only
 * the adapter field matching the flag is assigned for a given instance, so the flag must not be
 * changed after construction.
 */
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.API;
using Root        = NationalInstruments.TestStand.Interop.API;
using NignNodeApi = NationalInstruments.TestStand.Interop.AdapterAPI;

namespace ModuleUI
{
/// <summary>
/// Wrapper class for calls to the LabVIEW adapter, encapsulates the differences between the LabVIEW and LabVIEW NXG adapter APIs.
/// </summary>
internal class LVAdapterPropertyNodeWrapper
{
    /// <summary>
    /// Assigned only when mIsBLV is true; mLVAdapter is assigned only when it is false.
    /// </summary>
    private NignNodeApi.LabVIEWNXGAdapter mBLVAdapter;
    private bool mIsBLV;
    private NignNodeApi.LabVIEWAdapter mLVAdapter;

    #region Private Construction and Data Members

    /// <summary>
    /// Private, so outside code must always supply the flag and the engine.
    /// </summary>
    private LVAdapterPropertyNodeWrapper()
    {
    }

    public LVAdapterPropertyNodeWrapper(bool isBLV, Root.Engine engine)
    {
        mIsBLV = isBLV;
        // The key name selects which registered adapter the engine returns; the 'as' cast yields
        // null if that adapter is not of the expected type.
        if (mIsBLV)
            mBLVAdapter = engine.GetAdapterByKeyName("LabVIEW NXG Adapter") as NignNodeApi.LabVIEWNXGAdapter;
        else
            mLVAdapter = engine.GetAdapterByKeyName("G Flexible VI Adapter") as NignNodeApi.LabVIEWAdapter;
    }


    #endregion

    #region Call Wrappers - Differ between LabVIEW and LabVIEW NXG

    public void GetNodeLibraries(out string[] libraryNames, out string[] genericTypes, out string[] genericTypeNames)
    {
        if (mIsBLV)
        {
            // The NXG call returns no separate generic types, so the generic-type-name array is
            // reused for both outputs, keeping the two out arrays identical.
            mBLVAdapter.GetNodeLibraries(out libraryNames, out genericTypeNames);
            genericTypes = genericTypeNames;
        }
        else
        {
            mLVAdapter.GetNodeLibraries(out libraryNames, out genericTypes, out genericTypeNames);
        }
    }

    public void GetClassesForNodeLibrary(string libraryName, string genericType, out string[] longNames,
        out string[] dataNames)
    {
        // genericType is ignored in the NXG case, whose call takes only the library name.
        if (mIsBLV)
            mBLVAdapter.GetClassesForNodeLibrary(libraryName, out longNames, out dataNames);
        else
            mLVAdapter.GetClassesForNodeLibrary(libraryName, genericType, out longNames, out dataNames);
    }

    public void GetPropertiesForLabVIEWClass(string libraryName, string genericType, string projectAbsolutePath,
        string classAbsolutePath, out string classLongName, out string classDataName, out string[] longNames,
        out string[] shortNames, out string[] dataNames, out string[] uniqueIDs, out string[] helpDescriptions,
        out int[] options)
    {
        if (mIsBLV)
        {
            // In the NXG case no adapter is called: both names come back empty and every array
            // comes back null, so callers must handle null arrays.
            classLongName = classDataName = string.Empty;

            longNames = shortNames = dataNames = uniqueIDs = helpDescriptions = null;
            options = null;
            return;
        }

        mLVAdapter.GetPropertiesForLabVIEWClass(libraryName, genericType, projectAbsolutePath,
            classAbsolutePath,
            out classLongName, out classDataName, out longNames, out shortNames, out dataNames, out uniqueIDs,
            out helpDescriptions, out options);
    }

    public void GetPropertiesForNodeClass(NodeClassDefinition nodeClass, out string[] longNames,
        out string[] shortNames, out string[] dataNames, out string[] uniqueIDs, out string[] helpDescriptions,
        out int[] options)
    {
        // Both branches pass the class name and data name; only the classic call also takes
        // nodeClass.GenericType.
        if (mIsBLV)
            mBLVAdapter.GetPropertiesForNodeClass(nodeClass.Name, nodeClass.DataName, out longNames,
                out shortNames,
                out dataNames, out uniqueIDs, out helpDescriptions, out options);
        else
            mLVAdapter.GetPropertiesForNodeClass(nodeClass.Name, nodeClass.GenericType, nodeClass.DataName,
                out longNames, out shortNames, out dataNames, out uniqueIDs, out helpDescriptions,
                out options);
    }

    public void DisplayHelpForNodeProperty(string libraryName, string genericType, string classDataName,
        string propertyDataName, string propertyUniqueID)
    {
        // Does nothing in the NXG case.
        if (!mIsBLV)
            mLVAdapter.DisplayHelpForNodeProperty(libraryName, genericType, classDataName, propertyDataName,
                propertyUniqueID);
    }

    #endregion
}
}
