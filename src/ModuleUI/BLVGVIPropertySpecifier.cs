/*
 * Exposes a LabVIEW NXG module's qualified names to a path control as one LabVIEWNXGModulePathInfo
 * pair. GetValue reads both names from the module found on the root property object. SetValue
 * writes back only one of them, chosen by the runtime-environment flag given at construction. COM
 * errors raised while writing go to the path control's settings control instead of the caller.
 * Undo works on a clone of the whole property object, and redo reuses that saved state.
 */
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace ModuleUI
{
    /// <summary>
    /// Summary description for BLVGVIPropertySpecifier.
    /// </summary>
    public class BLVGVIPropertySpecifier : LabVIEWNXGModulePropertySpecifier, IPropertySpecifier, ICOMExceptionHandler, ICustomizedRedo
    {
        #region Implementation

        /// <summary>
        /// The base receives the lookup string chosen by the caller, which should match the name
        /// SetValue writes in the same mode.
        /// </summary>
        public BLVGVIPropertySpecifier(ITranslator translator, BLVPathControl bLVPathControl, bool isRTEEnvironment, string lookupString)
            : base(lookupString, false)
        {
            mTranslator = translator;
            mIsRTEEnvironment = isRTEEnvironment;

            mBLVPathControl = bLVPathControl;
        }
        #endregion Implementation

        #region IPropertySpecifier Members

        public object GetValue(object rootPropertyObject)
        {
            LabVIEWNXGModule mod = GetLabVIEWNXGModule(rootPropertyObject);
            // Both names are returned whatever the mode, so equality checks between values compare
            // the pair.
            return new LabVIEWNXGModulePathInfo(mod.QualifiedName, mod.ModuleQualifiedName);
        }

        public void SetValue(object rootPropertyObject, object newValue)
        {
            try
            {
                // A null newValue passes the cast and is ignored, while any other type throws
                // InvalidCastException, which the COMException handler does not catch.
                LabVIEWNXGModulePathInfo moduleItem = (LabVIEWNXGModulePathInfo)newValue;
                if (moduleItem != null)
                {
                    LabVIEWNXGModule mod = GetLabVIEWNXGModule(rootPropertyObject);
                    // Editor mode writes only ModuleQualifiedName and runtime mode only
                    // QualifiedName; the other field of moduleItem is discarded.
                    if (!mIsRTEEnvironment)
                        mod.ModuleQualifiedName = moduleItem.ModuleQualifiedName;
                    else
                        mod.QualifiedName = moduleItem.QualifiedName;
                }
            }
            catch (global::System.Runtime.InteropServices.COMException e)
            {
                // The error is shown on the settings control and not rethrown, so the module keeps
                // its previous name.
                mBLVPathControl.StepLabVIEWNXGModuleSettingsControl.SetLoadGVIError(e);
            }
        }

        public bool IsEditable(object rootPropertyObject)
        {
            return IsPropertyEditable(rootPropertyObject);
        }

        public object GetDefaultValue(object rootPropertyObject)
        {
            // The current value serves as the default.
            return GetValue(rootPropertyObject);
        }

        #endregion IPropertySpecifier Members

        #region ICustomizedRedo Members

        public object GetStateForUndo(object rootPropertyObject)
        {
            // The snapshot is a clone of the whole root object, so restoring it also reverts any
            // other fields the edit changed.
            return PropertySpecifierBase.ClonePropertyObject(rootPropertyObject as PropertyObject);
        }

        public void RestoreStateForUndo(object rootPropertyObject, object stateObject)
        {
            PropertySpecifierBase.ReplacePropertyObject(rootPropertyObject as PropertyObject, stateObject as PropertyObject);
        }

        public bool UseUndoStateForRedo
        {
            get { return true; }
        }

        #endregion ICustomizedRedo Members

        #region ICOMExceptionHandler Members
        public COMExceptionHandlingOption HandlingOption
        {
            get { return COMExceptionHandlingOption.CatchAndReturn; }
        }
        #endregion

        #region Locals
        private ITranslator mTranslator;
        private bool mIsRTEEnvironment;

        private BLVPathControl mBLVPathControl;
        #endregion Locals

    }
}
