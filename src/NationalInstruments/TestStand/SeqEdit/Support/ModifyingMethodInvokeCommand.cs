using System.Collections;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// This class helps the ModifyingMethodInvoker to implement the undo/redo mechanism.
	/// All methods in this class are internal methods and should be used by the ModifyingMethodInvoker
	/// instance.
	/// </summary>
    public class ModifyingMethodInvokeCommand<TSelectedObject> : ICommand
    {

        #region Fields

        // The selected object cross reference for undo restore
        private readonly ISelectedObjects mSelectedObjects;
        // The IModifyingMethodSpecifier implementation object.
        private readonly IModifyingMethodSpecifier<TSelectedObject> mMethodSpecifier;
        // The arguments specific to the IModifyingMethodSpecifier
        private readonly object[] mArguments;
        // If the invoke has been called atleast once i.e., the do method.
        private bool mHasInvoked;
        // The array of properties holding the selected object states before the method specifier is invoked.
        private readonly ArrayList mBeforeInvokeState = new ArrayList();
        // the array of properties holding the states of the properties after the method specifier is invoked.
        // this is required if there are multiple objects selected.
        private readonly ArrayList mAfterInvokeState = new ArrayList();

        #endregion

        #region ModifyingMethodInvokeCommand members

        /// <summary>
        /// Initializes a new instance of the <see cref="ModifyingMethodInvokeCommand{TSelectedObject}"/> class
        /// </summary>
        /// <param name="selectedObjects">The selected objects</param>
        /// <param name="methodSpecifier">The modifying method specifier</param>
        /// <param name="arguments">The arguments applicable to the method specifier</param>
        public ModifyingMethodInvokeCommand(ISelectedObjects selectedObjects, IModifyingMethodSpecifier<TSelectedObject> methodSpecifier, object[] arguments)
		{
			mMethodSpecifier = methodSpecifier;
            mArguments = arguments;
            // A copy of the selection is taken so that undo and redo target the objects selected
            // at creation, even if the live selection changes later.
            mSelectedObjects = selectedObjects.GetCopy();
			// The before-state is captured in the constructor, so it reflects the objects before
			// Do ever runs.
			GetBeforeInvokeState (arguments);
		}

		private void GetCurrentState (ArrayList stateObjectList, object[] arguments)
		{
			foreach (TSelectedObject property in  mSelectedObjects)
			{
                object queryStateForUndo = mMethodSpecifier.GetStateForUndo(property, arguments);
				stateObjectList.Add (queryStateForUndo);
			}
		}
		
		private void DoRestoreState (ArrayList stateObjectList)
		{
			int index = 0;
			foreach (TSelectedObject property in  mSelectedObjects)
			{
				// Depends on iteration order matching the order used in GetCurrentState; the state
				// list is indexed by position.
				mMethodSpecifier.RestoreStateForUndo (property, stateObjectList [index++]);
			}
		}
		
		private void GetBeforeInvokeState (object[] arguments)
		{
			GetCurrentState (mBeforeInvokeState, arguments);
		}
		
		private void GetAfterInvokeState ()
		{
			// Arguments are null here, so GetStateForUndo overrides must tolerate null arguments
			// when capturing after-state.
			GetCurrentState (mAfterInvokeState, null);
		}

		private void RestoreBeforeInvokeState ()
		{
			DoRestoreState (mBeforeInvokeState);
		}
		
		private void RestoreAfterInvokeState ()
		{
			DoRestoreState (mAfterInvokeState);
		}
		
		private bool DoInvoke ()
		{
            object _unusedInvokeData = null;
            bool hasChanged = false;
            int index = 0;
            foreach (TSelectedObject property in mSelectedObjects)
			{
                // invoking the specifiers inside a transaction is a must since it changes the steps which are
                // tied to a buildindex of the file. even though there is no change in the structure, if the invoke
                // methods do not relate to the current sequence view, it will first be build prior to actual modification.
                // if the method specifier changes the structure, it will invalidate the buildindex as well.
                if (mMethodSpecifier.Invoke(index, property, ref _unusedInvokeData, mArguments))
                {
                    // All objects are invoked even after one reports a change; the result is the
                    // OR across the selection.
                    hasChanged = true;
                }
                index++;
			}
            return hasChanged;
		}

		#endregion

		#region ICommand Members
		/// <summary>
		/// This command does not increment the change count
		/// </summary>
		public bool IncrementsChangeCount
		{
			get { return false; }
		}

		/// <summary>
		/// This command changes the structure.
		/// </summary>
		public bool ChangesStructure
		{
			get { return true; }
		}

		// ICommand interface. Invoke the underlying method
		/// <summary>
		///  (re-)invokes the underlying method.
		/// </summary>
        /// <returns></returns>
		public bool Do()
		{
            bool success = false;
            bool useUndoStateForRedo = mMethodSpecifier.UseUndoStateForRedo();
            // Specifiers that do not reuse state are re-invoked on every redo. The others run once
            // and then restore the captured after-state, for example to avoid reopening a dialog.
            if (!useUndoStateForRedo || (!mHasInvoked))
			{
				success = DoInvoke ();
				if(useUndoStateForRedo)
				{
					mHasInvoked = true;
					GetAfterInvokeState ();
				}
			}
			else
			{
				RestoreAfterInvokeState ();
				// A redo from stored state is always treated as a success.
				success = true;
			}
            return success;
		}

        // ICommand interface. Undo the invocation
		/// <summary>
		/// Undoes the changes caused by the method invocation.
		/// </summary>
		public void Undo()
		{
			// Restores the state captured at construction, regardless of how many times Do ran.
			RestoreBeforeInvokeState ();
		}

		#endregion
	}

    /// <summary>
    /// The non generic version of <see cref="ModifyingMethodInvokeCommand{TSelectedObject}"/> for property objects.
    /// </summary>
    public class ModifyingMethodInvokeCommand : ModifyingMethodInvokeCommand<PropertyObject>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModifyingMethodInvokeCommand"/> class
        /// </summary>
        /// <param name="selectedObjects">The selected objects</param>
        /// <param name="methodSpecifier">The modifying method specifier</param>
        /// <param name="arguments">The arguments applicable to the method specifier</param>
        public ModifyingMethodInvokeCommand(ISelectedObjects selectedObjects, IModifyingMethodSpecifier methodSpecifier, object[] arguments)
            : base(selectedObjects, methodSpecifier, arguments)
        {
        }
    }
}
