/*
 * Base for display-only property specifiers: subclasses supply GetValue, while the editing members
 * report the property as not editable, ignore writes and keep no undo state. The control passed in
 * gives subclasses the engine and the translator.
 */
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal abstract class ReadOnlyPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Source of the Engine and Translator properties for subclasses.
        /// </summary>
        protected readonly SweepParametersControl mControl;

        public abstract object GetValue(object root);

        protected Engine Engine
        {
            get
            {
                return mControl.Engine;
            }
        }

        protected ITranslator Translator
        {
            get
            {
                return mControl.Translator;
            }
        }

        public ReadOnlyPropertySpecifier(SweepParametersControl control)
            : base(null)
        {
            mControl = control;
        }

        /// <summary></summary>
        public object GetDefaultValue(object measurement)
        {
            return null; //Do not draw the default values in italics.
        }

        /// <summary></summary>
        public void SetValue(object measurement, object newValue)
        {
        }

        /// <summary></summary>
        public object GetStateForUndo(object rootObject)
        {
            return null; //We can never edit this property, so don't return any undo info
        }

        /// <summary></summary>
        public bool IsEditable(object rootObject)
        {
            // Always false, in line with the empty SetValue and the absent undo state.
            return false;
        }

        /// <summary></summary>
        public void RestoreStateForUndo(object measurement, object stateObject)
        {
            // No Op
        }
    }
}
