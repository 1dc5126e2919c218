/*
 * Carries whether a mouse-down landed on the grid, plus an execution id; both are set at
 * construction and read-only.
 */
using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class SweepLoopTableMouseDownEventArgs : EventArgs
    {
        public SweepLoopTableMouseDownEventArgs(bool clickedOnGrid, int executionId)
        {
            ClickedOnGrid = clickedOnGrid;
            ExecutionId = executionId;
        }

        public bool ClickedOnGrid { get; }
        public int ExecutionId { get; }
    }
}
