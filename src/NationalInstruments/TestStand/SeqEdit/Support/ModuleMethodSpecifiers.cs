using System;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.TSUtils;
using TSFileDiffer;
using Infragistics.Shared;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    #region ParameterMethodSpecifiers

    #region DllParameterMethodSpecifiers
    /// <summary>
    /// Handles the New method for DLL Parameters. Because the New method in parameters is Top-Level, this class
    /// is required to get the undo and redo to work correctly.
    /// </summary>
    internal class DllNewParameterMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier
    {
        #region ModuleMethodSpecifierBase Overrides

        ///<summary>
        /// Stores the Index of the Parameter created for undo 
        ///</summary>
        public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
        {
            object state;

            // The undo state is the insertion index. Deleting the parameter at that index undoes
            // the insert.
            int index = (int)arguments[0];

            state = index;

            return state;
        }

        ///<summary>
        /// Restores the index of the Parameter to undo the New
        ///</summary>
        public override void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
        {
            DllModule module = (GetModule(stepObject) as DllModule);

            int index = (int)stateObject;

            // Assumes the new parameter is still at the index where it was inserted.
            module.Parameters.Delete((int)index);
        }

        #endregion

        /// <summary>
        ///  Creates a new Parameter
        /// </summary>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            DllModule module = (GetModule(stepObject) as DllModule);
            int idx = (int)arguments[0];

            // The new parameter is a by-value void parameter with a placeholder name and an empty
            // value.
            module.Parameters.New(idx, "_notNamed", string.Empty, DllParameterCategories.CommonCParameterCategoryDefault, CommonCParameterPassOptions.CommonCParameterIsByValue,
                CommonCParameterTypes.CommonCParameterTypeVoid);

            return true;
        }
    }

    /// <summary>
    /// Handles the Delete method for DLL Parameters. Because the Delete method in parameters is Top-Level, this class
    /// is required to get the undo and redo to work correctly.
    /// </summary>
    internal class DllDeleteParameterMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier
    {
        #region ModuleMethodSpecifierBase Overrides

        /// <summary>
        /// Deletes the Parameter
        /// </summary>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            DllModule module = (GetModule(stepObject) as DllModule);
            int idx = (int)arguments[0];

            module.Parameters.Delete(idx);

            return true;
        }

        #endregion
    }

    /// <summary>
    /// Handles the Move method for DLL Parameters. Because the Move method in parameters is Top-Level, this class
    /// is required to get the undo and redo to work correctly.
    /// </summary>
    internal class DllMoveParameterMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier
    {
        #region ModuleMethodSpecifierBase Overrides

        ///<summary>
        /// Stores the arguments of the Move for undo 
        ///</summary>
        public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
        {
            // Keeps the original argument array, so it must not be changed between the move and
            // its undo.
            return arguments;
        }

        ///<summary>
        /// Moves the Parameter back to undo the Move
        ///</summary>
        public override void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
        {
            DllModule module = (GetModule(stepObject) as DllModule);

            object[] arguments = stateObject as object[];
            int parameterIndex = (int)arguments[0];
            int position = (int)arguments[1];

            // The arguments are swapped so the parameter is moved from its new position back to
            // its old one. For example, Move(1, 3) is undone by Move(3, 1).
            module.Parameters.Move(position, parameterIndex);
        }
        #endregion

        /// <summary>
        /// Moves the Parameter
        /// </summary>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            DllModule module = (GetModule(stepObject) as DllModule);

            int parameterIndex = (int)arguments[0];
            int position = (int)arguments[1];

            module.Parameters.Move(parameterIndex, position);
            return true;
        }

    }

    #endregion

    #region CVIParameterMethodSpecifiers

    /// <summary>
    /// Handles the New method for CVI Parameters. Because the New method in parameters is Top-Level, this class
    /// is required to get the undo and redo to work correctly.
    /// </summary>
    internal class CVINewParameterMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier
    {
        #region ModuleMethodSpecifierBase Overrides

        ///<summary>
        /// Stores the Index of the Parameter created for undo 
        ///</summary>
        public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
        {
            object state;

            // Saves the index where the parameter is inserted. Undo deletes at that index.
            int index = (int)arguments[0];

            state = index;

            return state;
        }

        ///<summary>
        /// Restores the index of the Parameter to undo the New
        ///</summary>
        public override void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
        {
            CVIModule module = (GetModule(stepObject) as CVIModule);

            int index = (int)stateObject;

            module.Parameters.Delete(index);
        }

        #endregion

        /// <summary>
        ///  Creates a new Parameter
        /// </summary>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            CVIModule module = (GetModule(stepObject) as CVIModule);
            int idx = (int)arguments[0];

            // The default is a by-value void parameter named "_notNamed" with an empty value.
            module.Parameters.New(idx, "_notNamed", string.Empty, CVIParameterCategories.CommonCParameterCategoryDefault, CommonCParameterPassOptions.CommonCParameterIsByValue,
                CommonCParameterTypes.CommonCParameterTypeVoid);

            return true;
        }
    }

    /// <summary>
    /// Handles the Delete method for CVI Parameters. Because the Delete method in parameters is Top-Level, this class
    /// is required to get the undo and redo to work correctly.
    /// </summary>
    internal class CVIDeleteParameterMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier
    {
        #region ModuleMethodSpecifierBase Overrides

        /// <summary>
        /// Deletes the Parameter
        /// </summary>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            CVIModule module = (GetModule(stepObject) as CVIModule);
            int idx = (int)arguments[0];

            module.Parameters.Delete(idx);

            return true;
        }

        #endregion
    }

    /// <summary>
    /// Handles the Move method for CVI Parameters. Because the Move method in parameters is Top-Level, this class
    /// is required to get the undo and redo to work correctly.
    /// </summary>
    internal class CVIMoveParameterMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier
    {
        #region ModuleMethodSpecifierBase Overrides

        ///<summary>
        /// Stores the arguments of the Move for undo 
        ///</summary>
        public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
        {
            // Saves the original arguments as they are, and undo reads slots 0 and 1 from them.
            return arguments;
        }

        ///<summary>
        /// Moves the Parameter back to undo the Move
        ///</summary>
        public override void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
        {
            CVIModule module = (GetModule(stepObject) as CVIModule);

            object[] arguments = stateObject as object[];
            int parameterIndex = (int)arguments[0];
            int position = (int)arguments[1];

            // Swapping the source and target reverses the move: Move(0, 2) is undone by Move(2,
            // 0).
            module.Parameters.Move(position, parameterIndex);
        }
        #endregion

        /// <summary>
        /// Moves the Parameter
        /// </summary>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            CVIModule module = (GetModule(stepObject) as CVIModule);

            int parameterIndex = (int)arguments[0];
            int position = (int)arguments[1];

            module.Parameters.Move(parameterIndex, position);
            return true;
        }

    }

    #endregion

    #region PythonParameterMethodSpecifiers

    /// <summary>
    /// Handles the New method for Python Parameters. Because the New method in parameters is Top-Level, this class
    /// is required to get the undo and redo to work correctly.
    /// </summary>
    internal class PythonNewParameterMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier
    {
        #region ModuleMethodSpecifierBase Overrides

        ///<summary>
        /// Stores the Index of the Parameter created for undo 
        ///</summary>
        public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
        {
            object state;

            // The insertion index is the only state needed, since undo deletes the parameter
            // there.
            int index = (int)arguments[0];

            state = index;

            return state;
        }

        ///<summary>
        /// Restores the index of the Parameter to undo the New
        ///</summary>
        public override void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
        {
            PythonModule module = (GetModule(stepObject) as PythonModule);

            int index = (int)stateObject;

            module.Parameters.Delete(index);
        }

        #endregion

        /// <summary>
        ///  Creates a new Parameter
        /// </summary>
        public bool Invoke(int index, PropertyObject stepObject, ref object invokeData, object[] arguments)
        {
            PythonModule module = (GetModule(stepObject) as PythonModule);
            int idx = (int)arguments[0];

            // A Python parameter takes only a name, a value and a category. It starts as an
            // input/output parameter.
            module.Parameters.New(idx, "_notNamed", string.Empty, PythonParameterCategories.PythonAdapterParameterCategoryInputOutput);

            return true;
        }
    }
    #endregion
    #endregion
}
