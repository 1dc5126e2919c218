/*
 * Binds an expression text box cell in a property panel to a property, limits what the expression
 * may evaluate to, and refreshes the sweep parameter panel after each commit. The constructor
 * stores the allowed type flags, the allowed representations and whether an empty expression is
 * accepted. OnGetEvaluationArgs copies these into the evaluation arguments each time they are
 * requested. When the panel creates the cell's control, the binder subscribes to its
 * committed-value event and, if one was given, an extra expression-check handler.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI.Ax;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    internal class BasicExprCellBinder : ExprTextBoxPropertyPanelCellBinder
    {
        /// <summary>
        /// A null array meant to be passed as allowedRepresentations; it is copied unchanged into
        /// both the scalar and array representation settings in OnGetEvaluationArgs.
        /// </summary>
        protected static readonly PropertyRepresentations[] ANY_REPRESENTATION = null;

        /// <summary>
        /// Evaluation type flags, turned into a new evaluation types object through the engine on
        /// every request.
        /// </summary>
        private readonly int mTypes;
        private readonly PropertyRepresentations[] mAllowedRepresentations;
        private readonly bool mAllowEmpty;
        private SweepParametersControl mParentPanel;
        /// <summary>
        /// Optional extra check handler; when null, no check handler is attached to created text
        /// boxes.
        /// </summary>
        private readonly _ExpressionEditEvents_CheckExpressionEventHandler mCheckExpr;

        public BasicExprCellBinder(IPropertySpecifier propSpecifir, string commandDescription, int types, PropertyRepresentations[] allowedRepresentations,
                                            bool allowEmpty, SweepParametersControl parentPanel, _ExpressionEditEvents_CheckExpressionEventHandler checkExpr = null)
           : base(propSpecifir, commandDescription)
        {
            mTypes = types;
            mAllowedRepresentations = allowedRepresentations;
            mAllowEmpty = allowEmpty;
            // Cells of this binder are not drawn differently when their value differs from the
            // default.
            HighlightNonDefaultValues = false;
            mCheckExpr = checkExpr;

            // Handling ControlCreated here means every text box the panel creates for this cell
            // gets the commit and check handlers.
            ControlCreated += ControlCreatedHandler;
            mParentPanel = parentPanel;
        }

        protected override void OnGetEvaluationArgs(GetEvaluationArgsEventArgs e)
        {
            // Base settings are filled in first and then overridden here; subclasses override
            // these in turn after calling this method.
            base.OnGetEvaluationArgs(e);

            e.EvaluationArgs.AllowEmpty = mAllowEmpty;
            e.EvaluationArgs.ValidEvaluationTypes = Panel.Engine.NewEvaluationTypes(mTypes);
            e.EvaluationArgs.ValidEvaluationTypes.AllowedRepresentations = mAllowedRepresentations;
            // The same array limits both scalar and array results.
            e.EvaluationArgs.ValidEvaluationTypes.AllowedArrayRepresentations = mAllowedRepresentations;
        }

        private void ControlCreatedHandler(object sender, ControlCreatedEventArgs e)
        {
            TSExprTextBox exprTextBox = e.Control as TSExprTextBox;
            exprTextBox.CommittedValue += ComittedValueHandler;

            if (mCheckExpr != null)
            {
                exprTextBox.CheckExpressionEvent += mCheckExpr;
            }
        }

        void ComittedValueHandler(object sender, System.EventArgs e)
        {
            // Only an ExprPropertySpecifier has the refresh hook used here; with any other
            // specifier a commit does nothing further.
            ExprPropertySpecifier exprPropSpecifier = PropertySpecifier as ExprPropertySpecifier;
            if (exprPropSpecifier != null)
            {
                exprPropSpecifier.InvalidatedAndRefreshParameterPanel();
            }
        }
    }
}
