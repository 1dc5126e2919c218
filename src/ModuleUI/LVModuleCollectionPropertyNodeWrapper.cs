using NationalInstruments.TestStand.SeqEdit.Support;

namespace ModuleUI
{
/// <summary>
/// Wrapper class for LabVIEW specific module collection for Classic and NXG. The two classes have common methods, but they don't derive from a common base class,
/// so this wrapper provides the same interface from both.
/// </summary>
internal class LVModuleCollectionPropertyNodeWrapper
{
    private LabVIEWModuleCollection mLVModuleCollection;
    private LabVIEWNXGModuleCollection mLabVIEWNXGModuleCollection;
    private bool mIsBLV;

    #region Private Construction and Data Members

    private LVModuleCollectionPropertyNodeWrapper()
    {
    }

    /// <summary>
    /// Only the collection matching isBLV is kept; a type mismatch leaves it null.
    /// </summary>
    public LVModuleCollectionPropertyNodeWrapper(bool isBLV, ModuleCollectionBase moduleCollection)
    {
        mIsBLV = isBLV;
        if (mIsBLV)
            mLabVIEWNXGModuleCollection = moduleCollection as LabVIEWNXGModuleCollection;
        else
            mLVModuleCollection = moduleCollection as LabVIEWModuleCollection;
    }

    #endregion

    #region Call Wrappers - Differ between LabVIEW and LabVIEW NXG

    public static IPropertySpecifier ProjectPathSpecifier(bool isBLV)
    {
        if (!isBLV)
            return LabVIEWModuleCollection.ProjectPathSpecifier;
        return LabVIEWNXGModuleCollection.ProjectPathSpecifier;
    }

    /// <summary>
    /// No NXG counterpart exists, so callers get null.
    /// </summary>
    public static IPropertySpecifier ClassPathSpecifier(bool isBLV)
    {
        if (!isBLV)
            return LabVIEWModuleCollection.ClassPathSpecifier;
        return null;
    }

    /// <summary>
    /// Null under NXG, so callers must check before use.
    /// </summary>
    public IPropertyValueAccessor NodeLibraryNameAccessor
    {
        get
        {
            if (!mIsBLV)
                return mLVModuleCollection.NodeLibraryNameAccessor;
            return null;
        }
    }

    /// <summary>
    /// Both generations provide a project invoker.
    /// </summary>
    public ModifyingMethodInvoker CreateProjectInvoker
    {
        get
        {
            if (!mIsBLV)
                return mLVModuleCollection.CreateProjectInvoker;
            return mLabVIEWNXGModuleCollection.CreateProjectInvoker;
        }
    }

    #endregion
}
}
