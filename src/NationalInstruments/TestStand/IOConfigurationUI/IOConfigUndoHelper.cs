using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using System;
using System.Runtime.InteropServices;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
    /// <summary>
    /// Edit-time undo helper
    /// </summary>
    internal static class IOConfigUndoHelper
    {
        /// <summary>
        /// Posts undo stack
        /// </summary>
        internal static void PostUndoStack(bool isRunningInOI, UndoStack undoStack, IPropertySource selectedSteps, CreateSessionStepSettingsPane pane)
        {
            // With no recorded edits nothing is posted.
            if (undoStack.UndoItems.Count > 0)
            {
                // Every item on the stack is merged into a single undo item so the whole edit
                // session undoes as one step.
                undoStack.AggregateTopUndoItems(undoStack.UndoItems.Count, "", null, null);

                // In the operator interface the combined item goes to the pane's temporary stack
                // instead of the step edit manager.
                if (isRunningInOI)
                {
                    // Removing index 0 takes the single aggregated item and leaves the local stack
                    // empty.
                    pane.AddUndoItemToTempStack(undoStack.UndoItems.Remove(0));
                }
                else
                {
                    PostUndoItem(undoStack.UndoItems.Remove(0), selectedSteps, pane);
                }
            }
        }

        /// <summary>
        /// Posts undo item after editing finishes
        /// </summary>
        private static void PostUndoItem(IUndoItem undoItem, IPropertySource selectedSteps, CreateSessionStepSettingsPane pane)
        {
            if (undoItem != null)
            {
                COMException comException;
                // Wraps the already-applied edit as a command so the edit manager records it for
                // undo and redo without applying it twice.
                var executeCommand = new ExecuteUndoCommand(undoItem, pane);
                selectedSteps.EditManager.ExecuteCommand(executeCommand, COMExceptionHandlingOption.CatchAndDisplay, out comException);
            }
        }

        /// <summary>
        /// Posts undo item after editing finishes
        /// </summary>
        internal static void PostUndoItem(IUndoItem undoItem, Engine engine)
        {
            if (undoItem != null)
            {
                // Hands the item to the engine as a step-edit UI message instead of running it
                // through an edit manager.
                engine.PostUIMessage(null, null, UIMessageCodes.UIMsg_StepEditDo, 0.0, "", undoItem, true);
            }
        }

        /// <summary>
        /// Pushes undo item on the undo stack
        /// </summary>
        internal static void PushUndoItemOnStack(UndoStack undoStack, IUndoItem undoItem)
        {
            if (undoItem != null)
            {
                undoStack.Push(undoItem);
            }
        }

        #region ExecuteUndoCommand
        /// <summary>
        /// Represents a command to execute the undo item
        /// </summary>
        private class ExecuteUndoCommand : ICommand
        {
            public ExecuteUndoCommand(IUndoItem undoItem, CreateSessionStepSettingsPane parentControl)
            {
                _mUndoItem = undoItem;
                _mHasExecuted = false;
                _mParentControl = parentControl;
            }

            /// <summary>
            /// Gets a value indicating whether the edit operation causes a change to the data model and the window title should be updated as a result
            /// </summary>
            public bool IncrementsChangeCount { get { return true; } }

            /// <summary>
            /// Gets a value indicating whether the edit operation causes a structural change to the data model (as opposed to a value change) 
            /// </summary>
            public bool ChangesStructure { get { return true; } }

            /// <summary>
            /// Executes the edit operation
            /// </summary>
            /// <returns>True if the operation succeeds; otherwise, False</returns>
            public bool Do()
            {
                // The first Do only records the command, because the edit was already made while
                // editing; later calls are redos and replay it.
                if (_mHasExecuted)
                {
                    _mUndoItem.Redo();
                }
                _mHasExecuted = true;
                return true;
            }

            /// <summary>
            /// Undoes the edit operation that was executed by a previous call to the Do() method.
            /// </summary>
            public void Undo()
            {
                _mUndoItem.Undo();
                // Cached step data is cleared and views refreshed after undo so the displays do
                // not show the values from before the undo.
                _mParentControl.SelectedSteps.ClearCachedData();
                _mParentControl.SelectedSteps.EditManager.RefreshAllViews();
            }

            private readonly IUndoItem _mUndoItem;
            private bool _mHasExecuted;
            private readonly CreateSessionStepSettingsPane _mParentControl;
        }
        #endregion
    }
}
