using System;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This class invokes methods on TestStand Runtime objects. The runtime objects can
    /// be Steps, Sequences, or Sequence parameters.
    /// It invokes the methods through the IModifyingMethodSpecifier.Invoke() and is able to undo() changes, that
    /// is made by the invoked method. so the modification action is undoable through the
    /// IEditManager. The invokation is one method at a time.
    /// You can use
    /// invokeEx to specify how the COMException should be handled.
    ///</summary>
    public abstract class ModifyingMethodInvokerBase : MethodInvokerBase
    {
        /// <summary>
        /// Invokes the specifier's Invoke method inside the
        /// editManagers BeginEdit/EndEdit block if the Editmanager is enabled for editing. Exceptions thrown within the specifier callback
        /// is handled by the default handler which is shown to the user through a message box.
        /// </summary>
        /// <param name="control">The control from which the changes to the modifying object is done. This will allow the Undo to be redirected to the
        /// provided control. If null, default undo stack at the application level will be used.</param>
        /// <param name="arguments">Any variable parameters specific to the IModifyingMethodSpecifier implementation.</param>
        /// <returns>Returns true if the action is successful</returns>
        public abstract bool Invoke(IUndoControl control, params object[] arguments);

        /// <summary>
        /// Invokes the specifier's Invoke method inside the
        /// editManagers BeginEdit/EndEdit block if the Editmanager is enabled for editing. Exceptions thrown within the specifier callback
        /// is handled according to the exceptionHandlingOption.
        /// </summary>
        /// <param name="control">The control from which the changes to the modifying object is done. This will allow the Undo to be redirected to the
        /// provided control. If null, default undo stack at the application level will be used.</param>
        /// <param name="exceptionHandlingOption">Specifies the way the COMException thrown through the specifier should be handled.</param>
        /// <param name="arguments">Any variable parameters specific to the IModifyingMethodSpecifier implementation.</param>
        /// <returns>Returns true if the action is successful</returns>
        public abstract bool InvokeEx(IUndoControl control, COMExceptionHandlingOption exceptionHandlingOption, params object[] arguments);

        /// <summary>
        /// Invokes the specifier's Invoke method inside the
        /// editManagers BeginEdit/EndEdit block if the Editmanager is enabled for editing. Exceptions thrown within the specifier callback
        /// is handled according to the exceptionHandlingOption.
        /// </summary>
        /// <param name="control">The control from which the changes to the modifying object is done. This will allow the Undo to be redirected to the
        /// provided control. If null, default undo stack at the application level will be used.</param>
        /// <param name="exceptionHandlingOption">Specifies the way the COMException thrown through the specifier should be handled.</param>
        /// <param name="exception">The out paramter to return probable exception thrown while invoking the method specifier</param>
        /// <param name="arguments">Any variable parameters specific to the IModifyingMethodSpecifier implementation.</param>
        /// <returns>Returns true if the action is successful</returns>
        public abstract bool InvokeEx(IUndoControl control, COMExceptionHandlingOption exceptionHandlingOption, out COMException exception, params object[] arguments);

        /// <summary>
        /// This method is marked obsoleted in favor of method <see cref="Invoke(IUndoControl,object[])"/> as to allow this class not to
        /// implement the <see cref="IUndoControl"/> provider.
        /// Starts an edit transaction, invokes the method specifier on all selected objects, and ends the edit transaction.
        /// </summary>
        /// <param name="arguments">Additional data that depends on the IMethodSpecifier implementation</param>
        /// <returns>True if the action successfully modified the selected object(s) and False if cancelled</returns>
        [Obsolete("Use Invoke(IUndoControl, Object[]) instead.")]
        public abstract bool Invoke(params object[] arguments);

        /// <summary>
        /// Initializes a new instance of the <see cref="ModifyingMethodInvokerBase"/> class
        /// </summary>
        /// <param name="selectedObjects">The selected objects</param>
        protected ModifyingMethodInvokerBase(ISelectedObjects selectedObjects) : base(selectedObjects) {}
    }

    /// <summary>
    /// This is the base class for all method invoker classes. It provides the common
    /// way for invoking methods which modify the objects: the invokeModifyingMethod() method.
    /// this method will modify the selected object by invoking the method on the specified object. 
    /// The selected objects should be specified in the constructor.
    ///</summary>
    /// <typeparam name="TSelectedObject">The selected object on which the method specifier shall be invoked.</typeparam> 
    public class ModifyingMethodInvoker<TSelectedObject> : ModifyingMethodInvokerBase
    {
        /// <summary>
        /// Raised only after an edit transaction actually began and ended, even if the command
        /// changed nothing.
        /// </summary>
        public event EventHandler ModifiedObject;
        /// <summary>
        ///Creates a ModifyingMethodInvoker instance for the given ISelectedObjects and IEditManager
        ///for a given method specifier.
        /// </summary>
        /// <param name="selectedObjects">The selected objects(Sequences, steps)</param>
        /// <param name="editManager">The edit manager to use during the invocation of the method</param>
        /// <param name="methodSpecifier">The method specifier abiding by the IModifyingMethodSpecifier contract.</param>
        public ModifyingMethodInvoker(ISelectedObjects selectedObjects, IEditManager editManager, IModifyingMethodSpecifier<TSelectedObject> methodSpecifier)
            : base(selectedObjects)
        {
            mEditManager = editManager;
            mMethodSpecifier = methodSpecifier;
        }

        #region ModifyingMethodInvokerBase members

        /// <summary>
        /// Invokes the IModifyingMethodSpecifier Invoke method on the selected objects.
        /// The method will start and end an edit transaction so that proper refresh of
        /// user interface can be done.
        /// </summary>
        /// <param name="control">The undo control associated with the object being invoked.</param>
        /// <param name="arguments">The arguments that depends on the specifier implementation.</param>
        /// <returns>True if the action succeeded in modifying the selected object</returns>
        public override bool Invoke(IUndoControl control, params object[] arguments)
        {
            COMException exception;
            // The default path catches COM exceptions and displays them, and the exception itself
            // is discarded.
            return InvokeEx(control, COMExceptionHandlingOption.CatchAndDisplay, out exception, arguments);
        }

        /// <summary>
        /// Invokes the IModifyingMethodSpecifier Invoke method on the selected objects.
        /// The method will start and end an edit transaction so that proper refresh of
        /// user interface can be done.
        /// </summary>
        /// <param name="control">The undo control associated with the object being invoked.</param>
        /// <param name="exceptionHandlingOption">Specifies the way the COMException thrown through the specifier should be handled.</param>
        /// <param name="arguments">The arguments that depends on the specifier implementation.</param>
        /// <returns>True if the action succeeded in modifying the selected object</returns>
        public override bool InvokeEx(IUndoControl control, COMExceptionHandlingOption exceptionHandlingOption, params object[] arguments)
        {
            // CatchAndReturn is rejected here because this overload has no way to hand the caught
            // exception back.
            if (exceptionHandlingOption == COMExceptionHandlingOption.CatchAndReturn)
                throw new ArgumentOutOfRangeException("exceptionHandlingOption", exceptionHandlingOption, "Invalid option. Use the override of InvokeEx that has COMException out parameter");

            COMException exception;
            return InvokeEx(control, exceptionHandlingOption, out exception, arguments);
        }

        /// <summary>
        /// Invokes the IModifyingMethodSpecifier Invoke method on the selected objects.
        /// The method will start and end an edit transaction so that proper refresh of
        /// user interface can be done.
        /// </summary>
        /// <param name="control">The undo control associated with the object being invoked.</param>
        /// <param name="exceptionHandlingOption">Specifies the way the COMException thrown through the specifier should be handled.</param>
        /// <param name="exception">The out paramter to return probable exception thrown while invoking the method specifier</param>
        /// <param name="arguments">The arguments that depends on the specifier implementation.</param>
        /// <returns>True if the action succeeded in modifying the selected object</returns>
        public override bool InvokeEx(IUndoControl control, COMExceptionHandlingOption exceptionHandlingOption, out COMException exception, params object[] arguments)
        {
            exception = null;
            // If the edit manager refuses to begin an edit, nothing runs, no event fires, and
            // false is returned. The result therefore means "edit was allowed", not "objects
            // changed".
            bool editEnabled = mEditManager.BeginEdit(control);
            if (editEnabled)
            {
                ModifyingMethodInvokeCommand<TSelectedObject> command = new ModifyingMethodInvokeCommand<TSelectedObject>(SelectedObjects, mMethodSpecifier, arguments);
                // The command is executed through the edit manager so that it lands on the undo
                // stack chosen by the control.
                mEditManager.ExecuteCommand(command, exceptionHandlingOption, out exception);
                // EndEdit comes after ExecuteCommand with no finally block, so it depends on
                // ExecuteCommand not throwing for the chosen handling option.
                mEditManager.EndEdit();

                OnModifiedObject(EventArgs.Empty);
            }
            return editEnabled;
        }

        /// <summary>
        /// Starts an edit transaction, invokes the IModifyingMethodSpecifier Invoke method 
        /// on each all selected objects, and ends the edit transaction.
        ///</summary>
        /// <param name="arguments">The data specific to the method specifier</param>
        /// <returns>True if the action succeeded in modifying the selected objects</returns>
        public override bool Invoke(params object[] arguments)
        {
            // The cast picks the IUndoControl overload instead of recursing into this params
            // overload. A null control means the application-level undo stack is used.
            return Invoke((IUndoControl)null, arguments);
        }

        #endregion

        #region Implementation

        private IModifyingMethodSpecifier<TSelectedObject> mMethodSpecifier;
        private IEditManager mEditManager;

        private void OnModifiedObject(EventArgs e)
        {
            if (ModifiedObject != null)
            {
                ModifiedObject(this, e);
            }
        }

        #endregion
    }

    /// <summary>
    /// This is the non generic version of ModifyingMethodInvoker which invokes the method specifier
    /// on selected property objects.
    /// </summary>
    public class ModifyingMethodInvoker : ModifyingMethodInvoker<PropertyObject>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NationalInstruments.TestStand.SeqEdit.Support.ModifyingMethodInvoker"/> class
        /// </summary>
        /// <param name="selectedObjects">The selected objects</param>
        /// <param name="editManager">The edit manager</param>
        /// <param name="methodSpecifier">The modifying method specifier</param>
        public ModifyingMethodInvoker(ISelectedObjects selectedObjects, IEditManager editManager, IModifyingMethodSpecifier methodSpecifier)
            : base(selectedObjects, editManager, methodSpecifier)
        {
        }
    }
}
