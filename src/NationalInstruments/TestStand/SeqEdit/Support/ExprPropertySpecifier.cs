using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This is a simple expression property specifier which takes a string which is a lookup for
    /// a base level property of the type specified. This is used for the two expression text boxes in the parameteric sweep loop
    /// and the general string expression property specifiers for other sweep loops
    /// </summary>
    internal class ExprPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Reads and writes one string expression at Path. Undo saves and restores only that
        /// string.
        /// </summary>
        public SweepParameterConfigurationControl SweepLoopParameterUserControl { get; }
        public string Path { get; }
        private readonly bool mRecreateRightDragonControlsOnRefresh;

        public ExprPropertySpecifier(SweepParameterConfigurationControl control, string path, bool recreateRightPanelOnRefresh)
            : base(path)
        {
            SweepLoopParameterUserControl = control;
            Path = path;
            mRecreateRightDragonControlsOnRefresh = recreateRightPanelOnRefresh;
        }

        // IValueProvidingPropertySpecifier

        public object GetValue(object root)
        {
            // Expects a PropertyObject root, as in BasicPropertySpecifier.
            return (root as PropertyObject).GetValString(Path, 0);
        }

        public virtual void SetValue(object root, object newValue)
        {
            (root as PropertyObject).SetValString(Path, 0, (string)newValue);
        }

        public object GetDefaultValue(object curObject)
        {
            return null; //Do not draw default values in italics.
        }

        /// <summary></summary>
        public bool IsEditable(object root)
        {
            return IsPropertyEditable(root);
        }

        public virtual object GetStateForUndo(object root)
        {
            return (root as PropertyObject).GetValString(Path, 0); //Get the current value
        }

        public virtual void RestoreStateForUndo(object root, object stateObject)
        {
            (root as PropertyObject).SetValString(Path, 0, (string)stateObject);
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
