/*
 * Expression property specifier for the sweep start, stop, step and point-count text boxes.
 * Setting one expression also calls SetStepOrCountValue with the edit context of the selected
 * steps, so writing one value can change another of the four. For that reason, undo saves and
 * restores all four expression strings together rather than only the edited path.
 */
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// The property specifier for the text boxes where a user can input
    /// an expression for a sweep step or step count.
    /// </summary>
    internal class ParametricSweepDynamicStartStopStepCountSpecifier : ExprPropertySpecifier
    {
        /// <summary>
        /// Looked up again on each access through the left control's selected steps, so it follows
        /// the current selection.
        /// </summary>
        private SequenceContext Context
        {
            get
            {
                return SweepLoopParameterUserControl.LeftControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext;
            }
        }

        public ParametricSweepDynamicStartStopStepCountSpecifier(SweepParameterConfigurationControl control, string path, bool recreateRightPanelOnRefresh)
           : base(control, path, recreateRightPanelOnRefresh)
        {
        }

        /// <summary>
        /// The edited string is stored before the dependent value is recomputed, so the computation
        /// sees the new expression.
        /// </summary>
        public override void SetValue(object root, object newValue)
        {
            PropertyObject js = (PropertyObject)root;
            js.SetValString(Path, 0, (string)newValue);

            SweepLoopUtilities.SetStepOrCountValue(js, Context);
        }

        /// <summary>
        /// Captures all four expressions whatever Path is, since SetValue may have changed more
        /// than the edited one.
        /// </summary>
        public override object GetStateForUndo(object root)
        {
            PropertyObject js = (PropertyObject)root;
            string startValue = js.GetValString("StartExpr", 0);
            string stopValue = js.GetValString("StopExpr", 0);
            string stepValue = js.GetValString("StepExpr", 0);
            string countValue = js.GetValString("SweepPointsExpr", 0);
            return new UndoStateObject(startValue, stopValue, stepValue, countValue);
        }

        /// <summary>
        /// Writes the four strings straight back without calling SetStepOrCountValue, so restored
        /// values are not recomputed.
        /// </summary>
        public override void RestoreStateForUndo(object root, object stateObject)
        {
            PropertyObject js = (PropertyObject)root;
            UndoStateObject undoState = (UndoStateObject)stateObject;
            js.SetValString("StartExpr", 0, undoState.StartValue);
            js.SetValString("StopExpr", 0, undoState.StopValue);
            js.SetValString("StepExpr", 0, undoState.StepValue);
            js.SetValString("SweepPointsExpr", 0, undoState.CountValue);
        }

        /// <summary>
        /// Holds the four expression strings of one root for undo.
        /// </summary>
        internal class UndoStateObject
        {
            internal string StartValue { get; set; }
            internal string StopValue { get; set; }
            internal string StepValue { get; set; }
            internal string CountValue { get; set; }

            internal UndoStateObject(string start, string stop, string step, string count)
            {
                StartValue = start;
                StopValue = stop;
                StepValue = step;
                CountValue = count;
            }
        }
    }
}
