/*
 * Immutable description of a chosen VI: its path, LabVIEW VI type, Express VI name and namespace,
 * all fixed by the constructor, with empty strings as defaults for the last two. Equals matches
 * two instances when type and namespace are identical and the path and Express VI name agree under
 * TSPath.PathEquals; GetHashCode XORs the hash codes of the four fields.
 */
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.TSUtils;

namespace ModuleUI
{
  public class LabVIEWVIInfo
  {
    private string mVIPath;
    private string mVINamespace;
    private string mExpressVIName;
    private LabVIEWVITypes mVIType;

    public LabVIEWVIInfo(string viPath, LabVIEWVITypes viType, string expressVIName = "", string viNamespace = "")
    {
      mVIType = viType;
      mVIPath = viPath;
      mVINamespace = viNamespace;
      mExpressVIName = expressVIName;
    }

    public string ExpressVIName
    {
      get
      {
        return mExpressVIName;
      }
    }

    public string VINamespace
    {
      get
      {
        return mVINamespace;
      }
    }

    public string VIPath
    {
      get
      {
        return mVIPath;
      }
    }

    public LabVIEWVITypes VIType
    {
      get
      {
        return mVIType;
      }
    }

    /// <summary>
    /// An instance of a derived type never equals a base instance, because the runtime types must
    /// match exactly.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null || GetType() != obj.GetType())
      {
        return false;
      }

      var castedObj = (LabVIEWVIInfo)obj;

      return (mVIType == castedObj.VIType &&
              TSPath.PathEquals(mVIPath, castedObj.VIPath) &&
              TSPath.PathEquals(mExpressVIName, castedObj.ExpressVIName) &&
              mVINamespace == castedObj.VINamespace);
    }

    public override int GetHashCode()
    {
      return (mVIPath.GetHashCode() ^
              mVINamespace.GetHashCode() ^
              mExpressVIName.GetHashCode() ^
              mVIType.GetHashCode());
    }
  }
}
