/*
 * Narrows an expression cell's allowed result type so that it matches the type of another
 * property, which is named by an expression and evaluated on every selected object. The base
 * binder first applies the default type flags and representations. OnGetEvaluationArgs then
 * evaluates the mimicked expression for each selected object, in the edit context of the selected
 * steps. Only when every object yields a property, and all of those property types are equal, does
 * it replace the constraints; otherwise the defaults stay.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.UI.Ax;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    class BasicExprMimicCellBinder : BasicExprCellBinder
    {
        /// <summary>
        /// Used to reach the selected steps' edit context, in which the mimicked expression is
        /// evaluated.
        /// </summary>
        private readonly SweepParametersControl mControl;
        /// <summary>
        /// An expression rather than a plain lookup, evaluated against each selected object to find
        /// the property whose type is copied.
        /// </summary>
        private readonly string mPropertyToMinic;

        public BasicExprMimicCellBinder(SweepParametersControl control, IPropertySpecifier propertySpecifier, string commandDescription, 
            int defaultTypes, PropertyRepresentations[] defaultRepresentations, 
            string propertyToMimic, bool allowEmpty)
            : base(propertySpecifier, commandDescription, defaultTypes, defaultRepresentations, allowEmpty, control)
        {
            mControl = control;
            mPropertyToMinic = propertyToMimic;
            HighlightNonDefaultValues = false;
        }

        protected override void OnGetEvaluationArgs(GetEvaluationArgsEventArgs e)
        {
            base.OnGetEvaluationArgs(e);

            // Ends non-null only when all selected objects agree on one type; null keeps the base
            // constraints. With no selected objects the loop never runs, so the defaults stay.
            PropertyObjectType mimicType = null;

            foreach (PropertyObject propObj in e.PropertySource.SelectedObjects)
            {
                PropertyObject mimicProp = SweepLoopUtilities.EvaluateExpressionProperty(propObj, mControl.StepSettingsPanel.SelectedSteps.EditManager.EditContext,
                    mPropertyToMinic, null, 0, true /*SuppressErrorDialog*/);
                if (mimicProp != null)
                {
                    if (mimicType == null)
                    {
                        mimicType = mimicProp.Type;
                    }
                    else if (!mimicType.IsEqualTo(mimicProp.Type, 0))
                    {
                        // Two objects whose types differ, such as a number and a string, leave no
                        // single type to mimic.
                        mimicType = null;
                        break;
                    }
                }
                else
                {
                    // A single object without the mimicked property is enough to keep the
                    // defaults.
                    mimicType = null;
                    break;
                }
            }

            if (mimicType != null)
            {
                // For an array, the element's value type and representation are copied into the
                // array settings, and the scalar representation list is set to null; the flag
                // conversion gets true here, against false in the scalar branch.
                if(mimicType.ValueType == PropertyValueTypes.PropValType_Array)
                {
                    e.EvaluationArgs.ValidEvaluationTypes.PropertyValueTypeFlags = NationalInstruments.TestStand.TSUtils.MiscUtil.PropValTypeToPropValTypeFlags(mimicType.ElementType.ValueType, true);
                    e.EvaluationArgs.ValidEvaluationTypes.AllowedRepresentations = null;
                    e.EvaluationArgs.ValidEvaluationTypes.AllowedArrayRepresentations = new PropertyRepresentations[] { mimicType.ElementType.Representation };
                }
                else
                {
                    // For a scalar, the property's own value type and representation are used, and
                    // the array representation list is set to null.
                    e.EvaluationArgs.ValidEvaluationTypes.PropertyValueTypeFlags = NationalInstruments.TestStand.TSUtils.MiscUtil.PropValTypeToPropValTypeFlags(mimicType.ValueType, false);
                    e.EvaluationArgs.ValidEvaluationTypes.AllowedRepresentations = new PropertyRepresentations[] { mimicType.Representation };
                    e.EvaluationArgs.ValidEvaluationTypes.AllowedArrayRepresentations = null;
                }
            }
        }
    }
}
