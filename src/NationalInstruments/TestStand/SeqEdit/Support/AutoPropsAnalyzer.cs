using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Validates expressions entered in AutoProps panels for either a step or a step type and
    /// reports problems through the analysis context. Each instance handles exactly one of the two,
    /// chosen at construction.
    /// </summary>
    public class AutoPropsAnalyzer
    {
        private const string InvalidPropertyValueRuleId = "NI_InvalidPropertyValue";
        /// <summary>
        /// Passed as the ValidateExpression options when empty expressions are allowed.
        /// NoExpressionOptions is passed otherwise.
        /// </summary>
        private const int AllowEmptyExpressionOption = 2;
        private const int NoExpressionOptions = 0;
        private AnalysisContext mAnalysisContext;
        private Step mAutoPropsStep;
        private StepType mAutoPropsStepType;

        /// <summary>
        /// Constructor that initializes the analysis context and step or steptype.
        /// </summary>
        /// <param name="analysisContext">The analysis context.</param>
        /// <param name="isStepType">Indicates whether the analysis context is a step type or step.</param>
        public AutoPropsAnalyzer(AnalysisContext analysisContext, bool isStepType = false)
        {
            mAnalysisContext = analysisContext;
            // Only one of mAutoPropsStep or mAutoPropsStepType is set. If the context object is
            // not of the requested type, both stay null and validation does nothing.
            if (!isStepType)
            {
                mAutoPropsStep = mAnalysisContext.Object as Step;
            }
            else
            {
                mAutoPropsStepType = mAnalysisContext.Object as StepType;
            }
        }

        /// <summary>
        /// Validates the step type expressions that are specified in
        /// AutoProps panels.
        /// </summary>
        /// <param name="analysisContext">The analysis context.</param>
        public static void ValidateAutoPropsStepType(AnalysisContext analysisContext)
        {
            if (analysisContext == null)
            {
                throw new ArgumentNullException(nameof(analysisContext));
            }

            // Objects that are not AutoProps are skipped silently, with no rule reported.
            if (AutoPropsUtilities.IsAutoProps(analysisContext.Object))
            {
                AutoPropsAnalyzer analyzer = new AutoPropsAnalyzer(analysisContext, true);
                analyzer.ValidateStepType();
            }
        }

        /// <summary>
        /// Validates step expressions that are specified in
        /// AutoProps panels.
        /// </summary>
        /// <param name="analysisContext">The analysis context.</param>
        public static void ValidateAutoPropsStep(AnalysisContext analysisContext)
        {
            if (analysisContext == null)
            {
                throw new ArgumentNullException(nameof(analysisContext));
            }

            if (AutoPropsUtilities.IsAutoProps(analysisContext.Object))
            {
                AutoPropsAnalyzer analyzer = new AutoPropsAnalyzer(analysisContext, false);
                analyzer.ValidateStep();
            }
        }

        /// <summary>
        /// Validates the step type.
        /// </summary>
        private void ValidateStepType()
        {
            PropertyObject autoPropsStep = mAutoPropsStepType as PropertyObject;
            if (autoPropsStep != null)
            {
                // Automatic property checking is turned off before the explicit walk, and it is
                // never turned back on within this class.
                mAnalysisContext.Utilities.AutomaticPropertyCheckingEnabled = false;
                // This is a fresh, empty container that FindAutoPropsRoots fills with the roots to
                // walk. It is used only for this one validation pass.
                PropertyObject stepTypeRoot = mAnalysisContext.Engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false);
                // Step types pass no type definition, since they are their own definition. Steps
                // pass theirs so that defaults can be resolved.
                AutoPropsUtilities.FindAutoPropsRoots(stepTypeRoot, autoPropsStep, autoPropsStep, null);

                AutoPropsUtilities.IterateOverAutoProps(
                    autoPropsStep,
                    stepTypeRoot,
                    new AutoPropsUtilities.ExecuteOnLeafNode(AnalyzeStepType),
                    new AutoPropsUtilities.ExecuteOnNonLeafNode(IterateOverStepTypeProp),
                    true);
            }
        }

        /// <summary>
        /// Validates the step.
        /// </summary>
        private void ValidateStep()
        {
            PropertyObject autoPropsStep = mAutoPropsStep as PropertyObject;
            if (autoPropsStep != null)
            {
                mAnalysisContext.Utilities.AutomaticPropertyCheckingEnabled = false;
                PropertyObject stepRoot = mAnalysisContext.Engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false);
                TypeDefinition stepTypeDef = autoPropsStep.GetTypeDefinition("", 0);
                AutoPropsUtilities.FindAutoPropsRoots(stepRoot, autoPropsStep, autoPropsStep, stepTypeDef);

                AutoPropsUtilities.IterateOverAutoProps(
                    autoPropsStep,
                    stepRoot,
                    new AutoPropsUtilities.ExecuteOnLeafNode(AnalyzeStep),
                    new AutoPropsUtilities.ExecuteOnNonLeafNode(IterateOverStepProp),
                    false);
            }
        }

        /// <summary>
        /// Analyzes the step type expressions.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <param name="prop">The property.</param>
        /// <param name="settings">The property settings.</param>
        /// <param name="parentIsArray">Indicates if the parent property is an array.</param>
        /// <param name="usingParentAutoPropSettings">Indicates if the parent property is a container</param>
        private void AnalyzeStepType(PropertyObject step, PropertyObject prop, PropertyObject settings, bool parentIsArray, bool usingParentAutoPropSettings)
        {
            Expression propAsExpression = prop as Expression;
            if (propAsExpression != null)
            {
                AnalyzeExpression(prop, AutoPropsUtilities.GetAutoPropsPanelSettingsFromTypeDef(prop), true);
            }
        }

        /// <summary>
        /// Analyzes the step expressions.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <param name="prop">The property.</param>
        /// <param name="settings">The property settings.</param>
        /// <param name="parentIsArray">Indicates if the parent property is an array.</param>
        /// <param name="usingParentAutoPropSettings">Indicates if the parent property is a container</param>
        private void AnalyzeStep(PropertyObject step, PropertyObject prop, PropertyObject settings, bool parentIsArray, bool usingParentAutoPropSettings)
        {
            // Only leaf-typed values are validated. Containers are reached through the non-leaf
            // callback instead.
            if (!AutoPropsUtilities.IsLeafType(prop.Type.ValueType))
            {
                return;
            }

            string propLocationFromStep = prop.GetLocation(step);
            bool isUsingDefaultValue = AutoPropsUtilities.IsUseDefaultAttributeSet(step, propLocationFromStep);

            Expression propAsExpression = prop as Expression;
            if (propAsExpression != null)
            {
                PropertyObject propInQuestion = prop;
                // When the step uses the default value, the expression is taken from the type
                // definition. The error is still reported at the step's own property, through the
                // fourth argument below.
                if (isUsingDefaultValue)
                {
                    propInQuestion = step.GetTypeDefinition("", 0).GetPropertyObject(propLocationFromStep, 0);
                }

                AnalyzeExpression(propInQuestion, settings, false, prop);
            }
            else if (!isUsingDefaultValue && settings != null && settings.Exists("UseExpression", 0) && settings.GetValBoolean("UseExpression", 0))
            {
                bool allowEmptyExpr = AutoPropsUtilities.IsEmptyExpressionAllowed(settings);
                EvaluationTypes evaluationType = GetEvaluationType(prop);

                if (!parentIsArray)
                {
                    AnalyzeUseExpressionNonArrayElement(prop, allowEmptyExpr, evaluationType);

                }
                else
                {
                    AnalyzeUseExpressionArrayElement(prop, allowEmptyExpr, evaluationType);
                }
            }
        }

        /// <summary>
        /// Find the evaluation requirements for the given property.
        /// </summary>
        /// <param name="property">Input Property</param>
        /// <returns>Evaluation type</returns>
        private EvaluationTypes GetEvaluationType(PropertyObject property)
        {
            int evaluationOption = MiscUtil.GetPropValTypeFlagsForObject(property);
            // The only allowed representation is the property's own representation, so an
            // expression must match that numeric form and not just the value type.
            PropertyRepresentations[] representation = new PropertyRepresentations[] { property.Type.Representation };
            EvaluationTypes evaluationType = mAnalysisContext.Engine.NewEvaluationTypes(evaluationOption);
            evaluationType.AllowedRepresentations = representation;

            return evaluationType;
        }

        /// <summary>
        /// Analyzes the UI elements to check if they are array elements and use expression.
        /// </summary>
        /// <param name="prop">The property.</param>
        /// <param name="allowEmpty">Indicates if the expression can be empty.</param>
        /// <param name="evaluationType">Array Element evaluation type requirements.</param>
        private void AnalyzeUseExpressionArrayElement(PropertyObject prop, bool allowEmpty, EvaluationTypes evaluationType)
        {
            // Elements of arrays of containers are skipped here. Only arrays of simple values are
            // checked against the parent's ArrayOfExpression attribute.
            if (!AutoPropsUtilities.IsArrayOfContainer(prop.Parent))
            {
                string parentPropLocation = prop.GetLocation(prop.Parent);
                string autoPropsPanelExpression = string.Empty;
                // The attribute name is the ArrayOfExpression prefix with the element's location
                // relative to its parent appended. When that attribute is missing, an empty
                // expression is validated, which passes only if allowEmpty is true.
                if (prop.Parent.Exists("Attributes.NI.AutoPropsPanelInstanceSettings.ArrayOfExpression" + parentPropLocation, 0))
                {
                    autoPropsPanelExpression = prop.Parent.GetPropertyObject("Attributes.NI.AutoPropsPanelInstanceSettings.ArrayOfExpression" + parentPropLocation, 0).GetValString("", 0);
                }

                mAnalysisContext.Utilities.ValidateExpression(
                    autoPropsPanelExpression,
                    prop,
                    default(APILocations),
                    evaluationType,
                    allowEmpty ? AllowEmptyExpressionOption : NoExpressionOptions);
            }
        }

        /// <summary>
        /// Analyzes the UI expression validation for non array elements.
        /// </summary>
        /// <param name="prop">The property.</param>
        /// <param name="allowEmpty">Indicates if the expression can be empty.</param>
        /// <param name="evaluationType">Non Array Element evaluation type requirements.</param>
        private void AnalyzeUseExpressionNonArrayElement(PropertyObject prop, bool allowEmpty, EvaluationTypes evaluationType)
        {
            string autoPropsPanelExpression = string.Empty;
            // When the Expression attribute is missing, an empty string is validated. This is
            // accepted only if the settings allow empty expressions.
            if (prop.Exists("Attributes.NI.AutoPropsPanelInstanceSettings.Expression", 0))
            {
                autoPropsPanelExpression = prop.GetPropertyObject("Attributes.NI.AutoPropsPanelInstanceSettings.Expression", 0).GetValString("", 0);
            }

            mAnalysisContext.Utilities.ValidateExpression(
                autoPropsPanelExpression,
                prop,
                default(APILocations),
                evaluationType,
                allowEmpty ? AllowEmptyExpressionOption : NoExpressionOptions);
        }

        /// <summary>
        /// Analyzes the expression.
        /// </summary>
        /// <param name="prop">The property.</param>
        /// <param name="settings">The property settings.</param>
        /// <param name="isStepType">Indicates if this is the step type or step.</param>
        /// <param name="locationProp">The property that is reported as the location; the analyzed property when null.</param>
        private void AnalyzeExpression(PropertyObject prop, PropertyObject settings, bool isStepType, PropertyObject locationProp = null)
        {
            // The fourth argument lets step analysis validate one property, such as a type
            // default, while reporting the error at another.
            locationProp = locationProp ?? prop;
            bool allowEmpty;
            int expectedTypes;
            PropertyRepresentations[] expectedRepresentations;
            EvaluationTypes evaluationType;
            GetExpressionSettings(settings, out allowEmpty, out expectedTypes, out expectedRepresentations, out evaluationType);
            string propValString = prop.GetValString("", 0);

            // For steptype an empty expression should still be allowed
            if (isStepType)
            {
                allowEmpty = true;
            }

            mAnalysisContext.Utilities.ValidateExpression(
                propValString,
                locationProp,
                default(APILocations),
                evaluationType,
                allowEmpty ? AllowEmptyExpressionOption : NoExpressionOptions);
        }

        /// <summary>
        /// Obtains the necessary settings for sending to the ValidateExpression function.
        /// </summary>
        /// <param name="settings">The property.</param>
        /// <param name="allowEmpty">Whether an empty expression is allowed.</param>
        /// <param name="expectedTypes">The expected types bitmask.</param>
        /// <param name="expectedRepresentations">The expected representations.</param>
        /// <param name="evaluationType">The expression evaluation type.</param>
        private void GetExpressionSettings(PropertyObject settings, out bool allowEmpty, out int expectedTypes, out PropertyRepresentations[] expectedRepresentations, out EvaluationTypes evaluationType)
        {
            // expectedTypes is a PropValType flag mask, and it sets the value types the expression
            // may evaluate to.
            AutoPropsUtilities.ExtractExpressionSettings(settings, out allowEmpty, out expectedTypes, out expectedRepresentations);
            evaluationType = mAnalysisContext.Engine.NewEvaluationTypes(expectedTypes);
            evaluationType.AllowedRepresentations = expectedRepresentations;
        }

        /// <summary>
        /// Callback function for IterateOverStepProperties.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <param name="prop">The property.</param>
        /// <param name="settings">The settings for the property.</param>
        /// <param name="parentIsArray">Indicates if the parent is an array.</param>
        /// <param name="usingParentAutoPropSettings">Indicates if the parent property is a container</param>
        private void IterateOverStepProp(PropertyObject step, PropertyObject prop, PropertyObject settings, bool parentIsArray, bool usingParentAutoPropSettings)
        {
            AutoPropsUtilities.IterateOverAutoProps(
                step,
                prop,
                new AutoPropsUtilities.ExecuteOnLeafNode(AnalyzeStep),
                new AutoPropsUtilities.ExecuteOnNonLeafNode(IterateOverStepProp),
                false);
        }

        /// <summary>
        /// Callback function for IterateOverStepProperties.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <param name="prop">The property.</param>
        /// <param name="settings">The settings for the property.</param>
        /// <param name="parentIsArray">Indicates if the parent is an array.</param>
        /// <param name="usingParentAutoPropSettings">Indicates if the parent property is a container</param>
        private void IterateOverStepTypeProp(PropertyObject step, PropertyObject prop, PropertyObject settings, bool parentIsArray, bool usingParentAutoPropSettings)
        {
            AutoPropsUtilities.IterateOverAutoProps(
                step,
                prop,
                new AutoPropsUtilities.ExecuteOnLeafNode(AnalyzeStepType),
                new AutoPropsUtilities.ExecuteOnNonLeafNode(IterateOverStepTypeProp),
                true);
        }
    }
}
