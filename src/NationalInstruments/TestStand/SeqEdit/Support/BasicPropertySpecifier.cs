/*
 * Reads and writes one property of a root PropertyObject, found by a lookup path, as one of five
 * fixed value kinds chosen at construction. GetValue and SetValue switch on that kind to call the
 * matching typed getter or setter. Undo only stores the current value and writes it back through
 * these same two methods. Subclasses also get a hook that makes the owning sweep parameter control
 * refresh its step settings, passing on the flag given at construction.
 */
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This is a simple property specifier which takes a string which is a lookup for
    /// a base level property of the type specified.
    /// </summary>
    internal abstract class BasicPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Selects which typed PropertyObject accessor is used; the value handed to SetValue must
        /// be of the matching .NET type.
        /// </summary>
        public enum Type
        {
            kNumber_Float64,
            kNumber_Int64,
            kNumber_UInt64,
            kString,
            kBoolean
        }

        public SweepParameterConfigurationControl SweepLoopParameterUserControl { get; }
        /// <summary>
        /// The same path given to the base class, used as the lookup string with option 0 in every
        /// accessor call.
        /// </summary>
        private readonly string mLookupString;
        private readonly Type mType;
        /// <summary>
        /// Passed on unchanged as the doDelayRefresh argument of InvalidatedAndRefreshStepSettings.
        /// </summary>
        private readonly bool mRecreateRightDragonControlsOnRefresh;

        protected BasicPropertySpecifier(SweepParameterConfigurationControl control, string path, Type type, bool recreateRightPanelOnRefresh)
           : base(path)
        {
            mLookupString = path;
            mType = type;
            SweepLoopParameterUserControl = control;
            mRecreateRightDragonControlsOnRefresh = recreateRightPanelOnRefresh;
        }

        // IValueProvidingPropertySpecifier
        /// <summary></summary>
        public virtual object GetValue(object root)
        {
            // The root is expected to be a PropertyObject; the as-cast gives null for anything
            // else.
            PropertyObject rootObject = root as PropertyObject;

            // Stays null only if mType holds a value outside the five listed, because each listed
            // value has a case.
            object value = null;

            switch (mType)
            {
                case Type.kNumber_Float64: value = rootObject.GetValNumber(mLookupString, 0); break;
                case Type.kNumber_Int64: value = rootObject.GetValInteger64(mLookupString, 0); break;
                case Type.kNumber_UInt64: value = rootObject.GetValUnsignedInteger64(mLookupString, 0); break;
                case Type.kString: value = rootObject.GetValString(mLookupString, 0); break;
                case Type.kBoolean: value = rootObject.GetValBoolean(mLookupString, 0); break;
            }

            return value;
        }

        /// <summary></summary>
        public virtual void SetValue(object root, object newValue)
        {
            PropertyObject rootObject = root as PropertyObject;

            switch (mType)
            {
                // These are unboxing casts, so a boxed int given for an Int64 property throws
                // InvalidCastException; callers must pass exactly a double, long, ulong, string or
                // bool.
                case Type.kNumber_Float64: rootObject.SetValNumber(mLookupString, 0, (double)newValue); break;
                case Type.kNumber_Int64: rootObject.SetValInteger64(mLookupString, 0, (long)newValue); break;
                case Type.kNumber_UInt64: rootObject.SetValUnsignedInteger64(mLookupString, 0, (ulong)newValue); break;
                case Type.kString: rootObject.SetValString(mLookupString, 0, (string)newValue); break;
                case Type.kBoolean: rootObject.SetValBoolean(mLookupString, 0, (bool)newValue); break;
            }
        }

        /// <summary></summary>
        public virtual object GetDefaultValue(object curObject)
        {
            return null; //Do not draw default values in italics.
        }

        /// <summary></summary>
        public bool IsEditable(object root)
        {
            return IsPropertyEditable(root);
        }

        /// <summary></summary>
        public virtual object GetStateForUndo(object root)
        {
            // The undo state is just a snapshot of the value, so restoring it goes back through
            // SetValue under the same type rules.
            return GetValue(root); //Get the current value
        }

        /// <summary></summary>
        public virtual void RestoreStateForUndo(object root, object stateObject)
        {
            SetValue(root, stateObject);
        }

        /// <summary>
        /// Enables child classes to update the Faceplate and step settings panel
        /// </summary>
        public void InvalidatedAndRefreshParameterPanel()
        {
            SweepLoopParameterUserControl.InvalidatedAndRefreshStepSettings(mRecreateRightDragonControlsOnRefresh);
        }
    }
}
