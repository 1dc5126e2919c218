using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    #region Step Methods

    /// <summary>
    /// Combines the answers as an AND over the selection: the first result seeds returnValue, and
    /// any later false forces it to false.
    /// </summary>
    internal class CanChangeStepTypeMethodSpecifier : StepMethodSpecifierBase,
                                                      INonModifyingMethodSpecifier
    {
        public void Invoke(int index, PropertyObject stepObject, ref object returnValue, ref object invokeData, object[] arguments)
        {
            StepType stepType = arguments[0] as StepType;
            bool canChangeStepType = GetStep(stepObject).CanChangeStepType(stepType);
            if (returnValue == null)
            {
                returnValue = canChangeStepType;
            }
            else if (!canChangeStepType)
            {
                returnValue = false;
            }
        }
    }

    /// <summary>
    /// Method specifier class for the DisplayAttributesDialog
    /// </summary>
    public class DisplayAttributesDialogMethodSpecifier : StepMethodSpecifierBase, IModifyingMethodSpecifier
    {
        private Engine mEngine;

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="DisplayAttributesDialogMethodSpecifier"/> class.
        /// </summary>
        /// <param name="engine">The engine to use when 
        /// executing this method</param>
        public DisplayAttributesDialogMethodSpecifier(Engine engine)
        {
            mEngine = engine;
        }

        /// <summary>
        /// Always returns true since the property object is clone prior to the call and replaced back on undo.
        /// <seealso cref="StepMethodSpecifierBase.UseUndoStateForRedo"/>
        /// </summary>
        /// <remarks><see cref="DisplayAttributesDialogMethodSpecifier.GetStateForUndo"/>
        /// <seealso cref="DisplayAttributesDialogMethodSpecifier.RestoreStateForUndo"/>
        /// <seealso cref="StepMethodSpecifierBase.UseUndoStateForRedo"/>
        /// </remarks>
        /// <returns>Returns true</returns>
        public override bool UseUndoStateForRedo()
        {
            return true;
        }

        /// <summary>
        /// <seealso cref="StepMethodSpecifierBase.GetStateForUndo"/>
        /// </summary>
        /// <param name="stepObject">The step object for which the attributes are going to change</param>
        /// <param name="arguments">the arguments to this method specifier</param>
        /// <returns>A property object holding a copy of the attributes</returns>
        public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
        {
            // The new object is only a holder for copied attributes; its number type and empty
            // name are irrelevant.
            PropertyObject storedAttributes = mEngine.NewPropertyObject(
                PropertyValueTypes.PropValType_Number,
                false, "", 0);
            MiscUtil.CopyAttributes(storedAttributes, stepObject);
            return storedAttributes;
        }

        /// <summary>
        /// <seealso cref="StepMethodSpecifierBase.RestoreStateForUndo"/>
        /// </summary>
        /// <param name="stepObject">The step object being replaced</param>
        /// <param name="stateObject">The state of the step object stored.</param>
        public override void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
        {
            MiscUtil.CopyAttributes(stepObject, stateObject as PropertyObject);
        }

        /// <summary>
        /// Invokes this method specifier on the given step object
        /// </summary>
        /// <param name="index">The Selected object offset in the property object array</param>
        /// <param name="selectedObject">The step object</param>
        /// <param name="invokeData">The invoke data. Unused parameter</param>
        /// <param name="arguments">Other arguments accepted by this specifier</param>
        /// <returns>Returns true if the attributes changed, false otherwise</returns>
        public bool Invoke(int index, PropertyObject selectedObject, ref object invokeData, object[] arguments)
        {
            // The expected arguments are title, file and an int output, in that order. A missing
            // or mistyped entry throws.
            string title = arguments[0] as string;
            PropertyObjectFile file = arguments[1] as PropertyObjectFile;
            int output = (int)arguments[2];
            return selectedObject.DisplayAttributesDialog(title, file, output);
        }
    }
    #endregion

    #region Module Method Classes

    internal abstract class ModuleCreateCodeAndEditCodeMethodSpecifierImpl : ModuleMethodSpecifierBase, IModifyingMethodSpecifier
    {
        /// <summary>
        /// Calls the CreateCode or EditCode method on the module object.
        /// </summary>
        /// <param name="module">The module object associated with the step</param>
        /// <returns>True if the module state has changed.</returns>
        protected abstract bool CallCreateOrEditCode(Module module);

        /// <summary>
        ///  Invokes CallCreateOrEditCode on the module.
        /// </summary>
        /// <param name="index">The offset in the array of selected objects.</param>
        /// <param name="stepObject">The step object.</param>
        /// <param name="invokeData">The unused invoke data</param>
        /// <param name="arguments">Unused parameter</param>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            // GetModule returns null for non-step objects, so this requires every selected object
            // to be a step.
            return CallCreateOrEditCode(GetModule(stepObject));
        }


        /// <summary>
        /// Always returns true since the property object is cloned prior to the call and replaced back on undo.
        /// <seealso cref="StepMethodSpecifierBase.UseUndoStateForRedo"/>
        /// </summary>
        /// <returns>Returns true</returns>
        /// <remarks><see cref="DisplayAttributesDialogMethodSpecifier.GetStateForUndo"/>
        /// <seealso cref="DisplayAttributesDialogMethodSpecifier.RestoreStateForUndo"/>
        /// <seealso cref="StepMethodSpecifierBase.UseUndoStateForRedo"/>
        /// </remarks>
        public override bool UseUndoStateForRedo()
        {
            return true;
        }

        /// <summary>
        /// Clones the module object
        /// </summary>
        /// <param name="stepObject">The step object specifying the module object</param>
        /// <param name="arguments">the arguments to this method specifier</param>
        /// <returns>The cloned module object</returns>
        public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
        {
            return ClonePropertyObject(stepObject);
        }

        /// <summary>
        /// Replaces the module with the clone object
        /// </summary>
        /// <param name="stepObject">The step object specifying the module object to replace</param>
        /// <param name="stateObject">The clone module object</param>
        public override void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
        {
            ReplacePropertyObject(stepObject, stateObject as PropertyObject);
        }

    }


    internal class ModuleCreateCodeMethodSpecifier : ModuleCreateCodeAndEditCodeMethodSpecifierImpl
    {
        /// <summary>
        /// Calls the CreateCode method on the module object.
        /// </summary>
        /// <param name="module">The module object associated with the step</param>
        /// <returns>True if the module state has changed.</returns>
        protected override bool CallCreateOrEditCode(Module module)
        {
            return module.CreateCode();
        }
    }

    /// <summary>
    /// Method Specifier for the EditCode method on a step module.
    /// </summary>
    internal class ModuleEditCodeMethodSpecifier : ModuleCreateCodeAndEditCodeMethodSpecifierImpl
    {
        /// <summary>
        /// Calls the EditCode method on the module object.
        /// </summary>
        /// <param name="module">The module object associated with the step</param>
        /// <returns>True if the module state has changed.</returns>
        protected override bool CallCreateOrEditCode(Module module)
        {
            return module.EditCode();
        }
    }

    internal class ModuleLoadPrototypeMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier
    {
        /// <summary>
        /// Loads the parameters and the code of the module.
        /// </summary>
        /// <param name="index"/>
        /// <param name="stepObject">The module object</param>
        /// <param name="invokeData"/>
        /// <param name="arguments"> This method takes a optional boolean argument loadCode. This method will check only the load parameter option if the argument is not specified.</param>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            bool loadCode = false;
            if (arguments.Length > 0)
            {
                // When loading a prototype the argument would also try to load code, however
                // this effect can be overridden by an optional parameter in the invoke arguments allowing
                // this specifier to be more granular
                loadCode = (bool)arguments[0];
            }
            // The module is always loaded with the parameters option only. loadCode only forces a
            // true "changed" result; it does not load code, and when it is true LoadPrototype
            // still runs first.
            return GetModule(stepObject).LoadPrototype((int)LoadModuleOption.LoadModuleOption_LoadParameters) || loadCode;
        }
    }


    internal class ModuleClearUnmappedArgumentsMethodSpecifier : ModuleMethodSpecifierBase,
                                                      INonModifyingMethodSpecifier
    {
        /// <summary>
        /// Clears the unmapped argument of the module object if any.
        /// </summary>
        /// <param name="index"/>
        /// <param name="stepObject">The module object</param>
        /// <param name="returnValue"/>
        /// <param name="invokeData"/>
        /// <param name="arguments"/>
        public void Invoke(int index, PropertyObject stepObject, ref object returnValue, ref object invokeData, object[] arguments)
        {
            // Runs through the non-modifying invoker, so the clear is not recorded for undo.
            GetModule(stepObject).UnmappedArgumentValues.Clear();
        }
    }
    #endregion
}
