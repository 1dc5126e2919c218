/*
 * Reads and writes the VI selection of a LabVIEW step module as a LabVIEWVIInfo value, using
 * either the normal VI fields or the binary override fields depending on the override type given
 * at construction. GetValue resolves Express VI paths through the shared ExpressVIList. SetValue
 * either imports an Express VI, or clears any attached VI and writes the path and namespace
 * directly. Undo and redo reuse one state snapshot taken through base-class helpers, and COM
 * exceptions, including the cancellation raised by SetValue, fall under the CatchAndReturn
 * handling option.
 */
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using TS = NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using IO = System.IO;

using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.SeqEdit.Support;
using System.Runtime.InteropServices;

namespace ModuleUI
{
  public class LabVIEWVIPropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier, ICOMExceptionHandler, ICustomizedRedo
  {
    private ExpressVIList mExpressVIList;
    private ITranslator mTranslator;
    private LabVIEWModuleOverrideTypes mOverrideType;

    public LabVIEWVIPropertySpecifier(ExpressVIList expressVIList, ITranslator translator, LabVIEWModuleOverrideTypes overrideType)
      : base("TS.SData.ViCall.VIType", false, GetExtraLookupPaths(overrideType))
    {
      mExpressVIList = expressVIList;
      mTranslator = translator;
      mOverrideType = overrideType;
    }

    /// <summary>
    /// Binary overrides look up only the override namespace, path and checksum fields; every other
    /// override type looks up call name, namespace, VI path, VI and checksum.
    /// </summary>
    private static string[] GetExtraLookupPaths(LabVIEWModuleOverrideTypes overrideType)
    {
      if (overrideType == LabVIEWModuleOverrideTypes.VirtualInstrumentBinaries)
      {
        return new string[] { "TS.SData.ViCall.OverrideBinaryNamespace", "TS.SData.ViCall.OverrideBinaryVIPath", "TS.SData.ViCall.OverrideBinaryVIChecksum" };
      }
      else
      {
        return new string[] { "TS.SData.ViCall.CallName", "TS.SData.ViCall.Namespace", "TS.SData.ViCall.VIPath", "TS.SData.ViCall.VI", "TS.SData.ViCall.TDChecksum" };
      }
    }

    public object GetValue(object rootPropertyObject)
    {
      string viPath = "", expressVIName = "";
      var labviewModule = GetLabVIEWModule(rootPropertyObject);
      var viType = labviewModule.VIType;
      if (viType == LabVIEWVITypes.LabVIEWExpressVI)
      {
        expressVIName = labviewModule.ExpressVIName;
        // The list's indexer returns the path last selected for this Express VI name, or the last
        // known path when several exist and none was selected.
        viPath = (string)mExpressVIList[expressVIName];
      }
      else
      {
        if (mOverrideType == LabVIEWModuleOverrideTypes.VirtualInstrumentBinaries)
        {
          viPath = labviewModule.OverrideBinaryVIPath;
        }
        else
        {
          viPath = labviewModule.VIPath;
        }
      }
      // The namespace depends only on the override type, so an Express VI still reports the binary
      // override namespace when binaries are overridden.
      string vINamespace;
      if (mOverrideType == LabVIEWModuleOverrideTypes.VirtualInstrumentBinaries)
      {
        vINamespace = labviewModule.OverrideBinaryNamespace;
      }
      else
      {
        vINamespace = labviewModule.Namespace;
      }
      return new LabVIEWVIInfo(viPath, viType, expressVIName, vINamespace);
    }

    public void SetValue(object rootPropertyObject, object newValue)
    {
      var value = (LabVIEWVIInfo)newValue;
      // A null value leaves the module untouched; the cast itself succeeds on null.
      if (value != null)
      {
        var labviewModule = GetLabVIEWModule(rootPropertyObject);
        if (value.VIType == LabVIEWVITypes.LabVIEWExpressVI)
        {
          string attachedVIOldPath = "";
          string attachedVINewPath = "";
          if (labviewModule.VIAttached == true)
          {
            attachedVIOldPath = labviewModule.AsModule().AsPropertyObject().GetValString("ViCall.VI", 0);                         
          }

          labviewModule.ImportVI(value.VIPath, ImportVITypes.ImportAnyVI, 1);

          if (labviewModule.VIAttached == true)
          {
            attachedVINewPath = labviewModule.AsModule().AsPropertyObject().GetValString("ViCall.VI", 0);
          }

          // The ViCall.VI string is compared before and after the import. If it did not change,
          // including when no VI was attached either time or the same VI was imported again, the
          // import counts as cancelled, and the throw skips setting VIType.
          if (attachedVIOldPath == attachedVINewPath)
          {
            //Reset values on selection of Express VI cancel from ExpressVI wizard UI
            throw new COMException(mTranslator.Translate("SELECTING_EXPRESS_VI_CANCELLED", "STEP_MODULE_LABVIEW_SETTINGS"), -17604);
          }
        }
        else
        {
          var labviewModuleOptions = labviewModule.OverrideModuleOptions;

          //reset the vi options
          if (labviewModule.VIAttached == true)
          {
            labviewModule.ImportVI(string.Empty, ImportVITypes.ImportNoVI, 0);
          }

          // For binaries the override path and override namespace are written.
          if (mOverrideType == LabVIEWModuleOverrideTypes.VirtualInstrumentBinaries)
          {
            labviewModule.OverrideBinaryVIPath = value.VIPath;
            labviewModule.OverrideBinaryNamespace = value.VINamespace;
          }
          else
          {
            labviewModule.VIPath = value.VIPath;
            labviewModule.Namespace = value.VINamespace;
          }
        }
        // VIType is written last, after the import or the path and namespace writes, and only when
        // neither branch threw.
        labviewModule.VIType = value.VIType;
      }
    }

    public bool IsEditable(object rootPropertyObject)
    {
      return IsPropertyEditable(rootPropertyObject);
    }

    /// <summary>
    /// The default equals the module's current value as read by GetValue.
    /// </summary>
    public object GetDefaultValue(object rootPropertyObject)
    {
      return GetValue(rootPropertyObject);
    }

    public object GetStateForUndo(object rootPropertyObject)
    {
      return GetPropertyObjectValues(rootPropertyObject);
    }

    public void RestoreStateForUndo(object rootPropertyObject, object stateObject)
    {
      SetPropertyObjectValues(rootPropertyObject, stateObject);
    }

    public bool UseUndoStateForRedo
    {
      get
      {
        /* Because we already save off the state for undo,
         * we can use that same state object for efficient redo handling.
         * Otherwise, the get/set property object is less efficient b/c
         * the object might need to be re-retrieved every time.
         * (Return false here to get a less efficient get/set property object.)
         */
        return true;
      }
    }

    public COMExceptionHandlingOption HandlingOption
    {
      get { return COMExceptionHandlingOption.CatchAndReturn; }
    }
  }
}
