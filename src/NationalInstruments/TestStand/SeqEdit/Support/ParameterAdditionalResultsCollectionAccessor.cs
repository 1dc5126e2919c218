/*
 * Lets the sequence editor show, edit and undo a step's additional results. Four collection
 * accessors each reach one AdditionalResults collection: parameter or custom results of a Step, or
 * the elements or unmapped results of a parent AdditionalResult. They do this through a shared
 * static specifier handed to the base class. AdditionalResultAccessor wraps one result, links back
 * to the collection that holds it, creates its child collections on demand, and hands out value
 * accessors built from lazily created static property specifiers. The property specifiers read,
 * write and undo single fields, and several of them fold in values that come from ancestor
 * results. Two method specifiers change a custom result's type, with undo that restores the whole
 * cloned result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Collection accessor for a step's parameter results. Every instance passes the same static
    /// specifier to the base class, and that specifier maps a parent Step to its ParameterResults.
    /// </summary>
    public class ParameterAdditionalResultsCollectionAccessor : BaseAdditionalResultsCollectionAccessor
    {
        /// <summary>
        /// Holds no per-instance state, so one static instance serves every accessor of this kind.
        /// </summary>
        private static ParameterAdditionalResultsCollectionSpecifier
            sParameterAdditionalResultsSpecifier = new ParameterAdditionalResultsCollectionSpecifier();

        /// <summary>
        /// rootCollection and editManager go straight to the base class together with the shared
        /// specifier, and this class stores nothing itself.
        /// </summary>
        public ParameterAdditionalResultsCollectionAccessor(ISelectedObjects rootCollection,
            IEditManager editManager) :
            base(sParameterAdditionalResultsSpecifier, rootCollection, editManager)
        {
        }

        /// <summary>
        /// Tells the base accessor which collection to read from a parent object, here a Step's
        /// parameter results.
        /// </summary>
        private class ParameterAdditionalResultsCollectionSpecifier
            : BaseAdditionalResultsCollectionSpecifier
        {
            /// <summary>
            /// The `as` cast returns null for any object that is not a Step, so GetCollection then
            /// throws NullReferenceException when it dereferences the result.
            /// </summary>
            private Step GetStep(object parentObject)
            {
                return parentObject as Step;
            }

            /// <summary>
            /// Follows Step.AdditionalResults.ParameterResults; the parent object must be a Step.
            /// </summary>
            public override AdditionalResults GetCollection(object parentObject)
            {
                return GetStep(parentObject).AdditionalResults.ParameterResults;
            }
        }
    }


    //==========================================================================


    public class CustomAdditionalResultsCollectionAccessor : BaseAdditionalResultsCollectionAccessor
    {
        /// <summary>
        /// Shared, stateless specifier that maps a Step to its CustomResults.
        /// </summary>
        private static CustomAdditionalResultsCollectionSpecifier sCustomAdditionalResultsSpecifier
            = new CustomAdditionalResultsCollectionSpecifier();

        /// <summary>
        /// Same construction as the parameter accessor, but with the custom-results specifier.
        /// </summary>
        public CustomAdditionalResultsCollectionAccessor (ISelectedObjects rootCollection,
            IEditManager editManager) :
            base (sCustomAdditionalResultsSpecifier, rootCollection, editManager)
        {
        }

        /// <summary>
        /// Picks a Step's custom results, the collection that the type and IsAnyType method
        /// specifiers below index by position.
        /// </summary>
        private class CustomAdditionalResultsCollectionSpecifier
            : BaseAdditionalResultsCollectionSpecifier
        {
            /// <summary>
            /// Returns null for a parent that is not a Step, which makes GetCollection throw.
            /// </summary>
            private Step GetStep (object parentObject)
            {
                return parentObject as Step;
            }

            /// <summary>
            /// Reads Step.AdditionalResults.CustomResults.
            /// </summary>
            public override AdditionalResults GetCollection (object parentObject)
            {
                return GetStep (parentObject).AdditionalResults.CustomResults;
            }
        }
    }


    //==========================================================================


    public class ElementsAdditionalResultsCollectionAccessor : BaseAdditionalResultsCollectionAccessor
    {
        /// <summary>
        /// Shared specifier whose parent object is an AdditionalResult rather than a Step.
        /// </summary>
        private static ElementsAdditionalResultsCollectionSpecifier sElementsAdditionalResultsSpecifier
        = new ElementsAdditionalResultsCollectionSpecifier();

        /// <summary>
        /// Unlike the step-level accessors, this one is created for a particular result and
        /// remembers that result's accessor as its parent.
        /// </summary>
        public ElementsAdditionalResultsCollectionAccessor(AdditionalResultAccessor parentAccessor,
            ISelectedObjects rootCollection, IEditManager editManager) :
            base(sElementsAdditionalResultsSpecifier, rootCollection, editManager)
        {
            // This stored accessor is what ParentAccessor returns, so
            // AdditionalResultAccessor.TopLevelResult can climb from a nested element back up
            // through this collection.
            mParentAccessor = parentAccessor;
        }

        /// <summary>
        /// Returns the accessor of the result that owns these elements, which links the nesting
        /// upward.
        /// </summary>
        public override AdditionalResultAccessor ParentAccessor
        {
            get { return mParentAccessor; }
        }

        private AdditionalResultAccessor mParentAccessor;


        /// <summary>
        /// Maps a parent AdditionalResult to its Elements collection.
        /// </summary>
        private class ElementsAdditionalResultsCollectionSpecifier
            : BaseAdditionalResultsCollectionSpecifier
        {
            /// <summary>
            /// Returns null for a parent that is not an AdditionalResult, which makes GetCollection
            /// throw.
            /// </summary>
            private AdditionalResult GetAdditionalResult(object parentObject)
            {
                return parentObject as AdditionalResult;
            }

            public override AdditionalResults GetCollection(object parentObject)
            {
                return GetAdditionalResult(parentObject).Elements;
            }
        }
    }

        
    //==========================================================================


    public class UnmappedAdditionalResultsCollectionAccessor : BaseAdditionalResultsCollectionAccessor
    {
        /// <summary>
        /// Shared specifier that maps a parent AdditionalResult to its UnmappedAdditionalResults.
        /// </summary>
        private static UnmappedAdditionalResultsCollectionSpecifier sUnmappedAdditionalResultsSpecifier
            = new UnmappedAdditionalResultsCollectionSpecifier();


        /// <summary>
        /// Built by AdditionalResultAccessor.UnmappedAdditionalResults with the owning accessor as
        /// its parent, in the same way as the elements accessor.
        /// </summary>
        public UnmappedAdditionalResultsCollectionAccessor(AdditionalResultAccessor parentAccessor,
            ISelectedObjects rootCollection, IEditManager editManager) :
            base(sUnmappedAdditionalResultsSpecifier, rootCollection, editManager)
        {
            mParentAccessor = parentAccessor;
        }

        /// <summary>
        /// Returns the owning result's accessor, so the upward walk in TopLevelResult also passes
        /// through unmapped collections.
        /// </summary>
        public override AdditionalResultAccessor ParentAccessor
        {
            get { return mParentAccessor; }
        }

        private AdditionalResultAccessor mParentAccessor;


        /// <summary>
        /// Maps a parent AdditionalResult to its unmapped results; the parent must be an
        /// AdditionalResult.
        /// </summary>
        private class UnmappedAdditionalResultsCollectionSpecifier
            : BaseAdditionalResultsCollectionSpecifier
        {
            private AdditionalResult GetAdditionalResult(object parentObject)
            {
                return parentObject as AdditionalResult;
            }

            public override AdditionalResults GetCollection(object parentObject)
            {
                return GetAdditionalResult(parentObject).UnmappedAdditionalResults;
            }
        }
    }


    //==========================================================================


    public class AdditionalResultAccessor : PropertyObjectAccessor
    {
        /// <summary>
        /// Wraps one additional result. parentCollection is the collection accessor that holds it,
        /// and it is needed for TopLevelResult and IsParameterResult.
        /// </summary>
        public AdditionalResultAccessor(IPropertySource propertySource,
            BaseAdditionalResultsCollectionAccessor parentCollection)
            : base(propertySource)
        {
            mParentCollection = parentCollection;
        }

        public BaseAdditionalResultsCollectionAccessor ParentCollection
        {
            get { return mParentCollection; }
        }

        /// <summary>
        /// Besides the base cache, clears the child collections, but only those that Elements or
        /// UnmappedAdditionalResults has already created; a null field means no cache exists yet.
        /// </summary>
        protected override void DoClearCachedData()
        {
            base.DoClearCachedData();

            if (mElementsCollection != null)
            {
                mElementsCollection.ClearCachedData();
            }

            if (mUnmappedCollection != null)
            {
                mUnmappedCollection.ClearCachedData();
            }
        }

        /// <summary>
        /// Walks upward through parent collections until it reaches one whose ParentAccessor is
        /// null. For example, an element of an element climbs two levels through two elements
        /// accessors and returns the result that sits in a step-level collection.
        /// </summary>
        public AdditionalResultAccessor TopLevelResult
        {
            get
            {
                AdditionalResultAccessor accessor = this;
                // Each pass moves from a result to the result that owns its collection. The
                // elements and unmapped accessors here return their owner, so the loop passes
                // through them.
                while (accessor.ParentCollection.ParentAccessor != null)
                    accessor = accessor.ParentCollection.ParentAccessor;
                return accessor;
            }
        }

        /// <summary>
        /// True when the outermost result belongs to a step's parameter results, so nested elements
        /// and unmapped results report the same answer as their top-level result.
        /// </summary>
        public bool IsParameterResult
        {
            get
            {
                return TopLevelResult.ParentCollection is
                    ParameterAdditionalResultsCollectionAccessor;
            }
        }

        /// <summary>
        /// Each specifier below is created on first read and then shared by every
        /// AdditionalResultAccessor. The same pattern repeats for all eleven of them.
        /// </summary>
        public static AdditionalResultNamePropertySpecifier NameSpecifier
        {
            get
            {
                // The null check and assignment are not synchronized, so the first use should come
                // from a single thread if exactly one instance is needed.
                if (sNameSpecifier == null)
                    sNameSpecifier = new AdditionalResultNamePropertySpecifier();
                return sNameSpecifier;
            }
        }

        public static AdditionalResultCheckedStatePropertySpecifier CheckedStateSpecifier
        {
            get
            {
                if (sCheckedStateSpecifier == null)
                    sCheckedStateSpecifier = new AdditionalResultCheckedStatePropertySpecifier();
                return sCheckedStateSpecifier;
            }
        }

        public static AdditionalResultValueToLogPropertySpecifier ValueToLogSpecifier
        {
            get
            {
                if (sValueToLogSpecifier == null)
                    sValueToLogSpecifier = new AdditionalResultValueToLogPropertySpecifier();
                return sValueToLogSpecifier;
            }
        }

        public static AdditionalResultTypePropertySpecifier TypeSpecifier
        {
            get
            {
                if (sTypeSpecifier == null)
                    sTypeSpecifier = new AdditionalResultTypePropertySpecifier();
                return sTypeSpecifier;
            }
        }

        public static AdditionalResultIsAnyTypePropertySpecifier IsAnyTypeSpecifier
        {
            get
            {
                if (sIsAnyTypeSpecifier == null)
                    sIsAnyTypeSpecifier = new AdditionalResultIsAnyTypePropertySpecifier();
                return sIsAnyTypeSpecifier;
            }
        }

        public static AdditionalResultConditionPropertySpecifier ConditionSpecifier
        {
            get
            {
                if (sConditionSpecifier == null)
                    sConditionSpecifier = new AdditionalResultConditionPropertySpecifier();
                return sConditionSpecifier;
            }
        }

        public static AdditionalResultFlagsPropertySpecifier FlagsSpecifier
        {
            get
            {
                if (sFlagsSpecifier == null)
                    sFlagsSpecifier = new AdditionalResultFlagsPropertySpecifier();
                return sFlagsSpecifier;
            }
        }

        public static AdditionalResultIncludeInReportPropertySpecifier IncludeInReportSpecifier
        {
            get
            {
                if (sIncludeInReportSpecifier == null)
                    sIncludeInReportSpecifier = new AdditionalResultIncludeInReportPropertySpecifier();
                return sIncludeInReportSpecifier;
            }
        }

        public static AdditionalResultIsMeasurementPropertySpecifier IsMeasurementSpecifier
        {
            get
            {
                if (sIsMeasurementSpecifier == null)
                    sIsMeasurementSpecifier = new AdditionalResultIsMeasurementPropertySpecifier();
                return sIsMeasurementSpecifier;
            }
        }

        public static AdditionalResultIsLimitPropertySpecifier IsLimitSpecifier
        {
            get
            {
                if (sIsLimitSpecifier == null)
                    sIsLimitSpecifier = new AdditionalResultIsLimitPropertySpecifier();
                return sIsLimitSpecifier;
            }
        }

        /// <summary>
        /// The backing field name differs from the property name in carrying a PropertySpecifier
        /// suffix.
        /// </summary>
        public static AdditionalResultAreElementsIncompatibleWithTypePropertySpecifier
            AreElementsIncompatibleWithTypeSpecifier
        {
            get
            {
                if (sAreElementsIncompatibleWithTypePropertySpecifier == null)
                    sAreElementsIncompatibleWithTypePropertySpecifier =
                        new AdditionalResultAreElementsIncompatibleWithTypePropertySpecifier();
                return sAreElementsIncompatibleWithTypePropertySpecifier;
            }
        }

        /// <summary>
        /// Each value accessor pairs this result with one shared specifier through the base
        /// GetPropertyAccessor, and the specifier decides how the value is read, edited and undone.
        /// </summary>
        public IPropertyValueAccessor NameAccessor
        {
            get
            {
                return GetPropertyAccessor(NameSpecifier);
            }
        }

        public IPropertyValueAccessor CheckedStateAccessor
        {
            get
            {
                return GetPropertyAccessor(CheckedStateSpecifier);
            }
        }

        public IPropertyValueAccessor ValueToLogAccessor
        {
            get
            {
                return GetPropertyAccessor(ValueToLogSpecifier);
            }
        }

        public IPropertyValueAccessor TypeAccessor
        {
            get
            {
                return GetPropertyAccessor(TypeSpecifier);
            }
        }

        public IPropertyValueAccessor IsAnyTypeAccessor
        {
            get
            {
                return GetPropertyAccessor(IsAnyTypeSpecifier);
            }
        }

        public IPropertyValueAccessor ConditionAccessor
        {
            get
            {
                return GetPropertyAccessor(ConditionSpecifier);
            }
        }

        public IPropertyValueAccessor FlagsAccessor
        {
            get
            {
                return GetPropertyAccessor(FlagsSpecifier);
            }
        }

        public IPropertyValueAccessor IncludeInReportAccessor
        {
            get
            {
                return GetPropertyAccessor(IncludeInReportSpecifier);
            }
        }

        public IPropertyValueAccessor IsMeasurementAccessor
        {
            get
            {
                return GetPropertyAccessor(IsMeasurementSpecifier);
            }
        }

        public IPropertyValueAccessor IsLimitAccessor
        {
            get
            {
                return GetPropertyAccessor(IsLimitSpecifier);
            }
        }

        public IPropertyValueAccessor AreElementsIncompatibleWithTypeAccessor
        {
            get
            {
                return GetPropertyAccessor(AreElementsIncompatibleWithTypeSpecifier);
            }
        }

        /// <summary>
        /// Created on first read and then reused. It passes itself as the parent so that the
        /// elements can find their way back here, and it shares this accessor's SelectedObjects and
        /// EditManager.
        /// </summary>
        public ElementsAdditionalResultsCollectionAccessor Elements
        {
            get
            {
                // Creating lazily keeps the field null until it is needed, which DoClearCachedData
                // relies on to skip collections that were never built.
                if (mElementsCollection == null)
                {
                    mElementsCollection = new ElementsAdditionalResultsCollectionAccessor(
                        this, SelectedObjects, EditManager);
                }

                return mElementsCollection;
            }
        }

        /// <summary>
        /// Lazily created in the same way as Elements, with this accessor as the parent.
        /// </summary>
        public UnmappedAdditionalResultsCollectionAccessor UnmappedAdditionalResults
        {
            get
            {
                if (mUnmappedCollection == null)
                {
                    mUnmappedCollection = new UnmappedAdditionalResultsCollectionAccessor(
                        this, SelectedObjects, EditManager);
                }

                return mUnmappedCollection;
            }
        }

        /// <summary>
        /// Both child-collection fields stay null until their properties are first read.
        /// </summary>
        private ElementsAdditionalResultsCollectionAccessor mElementsCollection;
        private UnmappedAdditionalResultsCollectionAccessor mUnmappedCollection;
        /// <summary>
        /// Set once in the constructor and read by ParentCollection and the TopLevelResult walk.
        /// </summary>
        private BaseAdditionalResultsCollectionAccessor mParentCollection;

        /// <summary>
        /// Static caches backing the lazy specifier properties above, and they start out null.
        /// </summary>
        private static AdditionalResultNamePropertySpecifier sNameSpecifier;
        private static AdditionalResultCheckedStatePropertySpecifier
            sCheckedStateSpecifier;
        private static AdditionalResultValueToLogPropertySpecifier
            sValueToLogSpecifier;
        private static AdditionalResultTypePropertySpecifier sTypeSpecifier;
        private static AdditionalResultIsAnyTypePropertySpecifier sIsAnyTypeSpecifier;
        private static AdditionalResultConditionPropertySpecifier sConditionSpecifier;
        private static AdditionalResultFlagsPropertySpecifier sFlagsSpecifier;
        private static AdditionalResultIncludeInReportPropertySpecifier sIncludeInReportSpecifier;
        private static AdditionalResultIsMeasurementPropertySpecifier sIsMeasurementSpecifier;
        private static AdditionalResultIsLimitPropertySpecifier sIsLimitSpecifier;
        private static AdditionalResultAreElementsIncompatibleWithTypePropertySpecifier
            sAreElementsIncompatibleWithTypePropertySpecifier;
    }


    //==========================================================================


    public class AdditionalResultNamePropertySpecifier : PropertySpecifierBase, IPropertySpecifier
    {
        /// <summary>
        /// The base class gets the property name "Name", which IsEditable also checks with Exists.
        /// </summary>
        public AdditionalResultNamePropertySpecifier()
            : base("Name")
        {
        }


        /// <summary>
        /// Returns the displayed name, not always the stored one. For an element of a logging
        /// array, the dimension string is inserted into the name.
        /// </summary>
        public object GetValue(object rootProperty)
        {
            AdditionalResult result = (AdditionalResult)rootProperty;
            string name = result.Name;
            // The dimension lookup is made on the parent result, so it depends on the array that
            // contains this element. Insert at index 1 keeps the name's first character in front
            // and needs a name at least one character long.
            if (AdditionalResultsUtil.GetDimensionStringForLoggingArray(result.ParentAdditionalResult, out string dimensionString))
            {
                // For elements from logging arrays multiple additional results have the same name,
                // such as "LoggingArray[1]" and "LoggingArray[2]".  So we add the logging array
                // dimension string so the elements can have different names, such as
                // "LoggingArray[1].LoggingArray[1]" and "LoggingArray[1].LoggingArray[2]".
                name = name.Insert(1, dimensionString + ".");
            }
            return name;
        }

        public object GetDefaultValue(object rootProperty)
        {
            return null;
        }

        /// <summary>
        /// The object must be both a PropertyObject and an AdditionalResult. Editing needs the Name
        /// property to exist, the base check to pass and the result not to be unchecked.
        /// </summary>
        public bool IsEditable(object rootProperty)
        {
            PropertyObject propertyObject = (PropertyObject)rootProperty;
            AdditionalResult additionalResult = (AdditionalResult)rootProperty;
            return propertyObject.Exists("Name") &&
                IsPropertyEditable(rootProperty) &&
                (additionalResult.CheckedState != CheckedStates.CheckedStates_Unchecked);
        }

        /// <summary>
        /// newValue must be a string, or the cast throws InvalidCastException.
        /// </summary>
        public void SetValue(object rootProperty, object newValue)
        {
            ((AdditionalResult)rootProperty).Name = (string)newValue;
        }

        /// <summary>
        /// Undo records the value from GetValue and puts it back through SetValue.
        /// </summary>
        public object GetStateForUndo(object rootProperty)
        {
            return GetValue(rootProperty);
        }

        public void RestoreStateForUndo(object rootProperty, object stateObject)
        {
            SetValue(rootProperty, stateObject);
        }
    }


    //==========================================================================


    public class AdditionalResultCheckedStatePropertySpecifier : PropertySpecifierBase, IPropertySpecifier
    {
        /// <summary>
        /// Maps the result's CheckedStates to a WinForms CheckState for display.
        /// </summary>
        public AdditionalResultCheckedStatePropertySpecifier()
            : base("CheckedState")
        {
        }


        /// <summary>
        /// Reads the display state from AdditionalResultsUtil.GetDisplayCheckedState, not the raw
        /// CheckedState, and converts it to CheckState.
        /// </summary>
        public object GetValue(object rootProperty)
        {
            return MiscUtil.CheckedStatesToCheckState(
                AdditionalResultsUtil.GetDisplayCheckedState((AdditionalResult)rootProperty));
        }

        public object GetDefaultValue(object rootProperty)
        {
            return null;
        }

        public bool IsEditable(object rootProperty)
        {
            return IsPropertyEditable(rootProperty);
        }

        /// <summary>
        /// Accepts a bool, where true means Checked and false means Unchecked, or a CheckState that
        /// MiscUtil maps across. Any other value, null included, sets Indeterminate.
        /// </summary>
        public void SetValue(object rootProperty, object newValue)
        {
            AdditionalResult result = (AdditionalResult)rootProperty;
            // Indeterminate is the fallback when newValue is neither a bool nor a CheckState.
            CheckedStates state = CheckedStates.CheckedStates_Indeterminate;

            if (newValue is bool)
            {
                state = (bool)newValue ? CheckedStates.CheckedStates_Checked :
                        CheckedStates.CheckedStates_Unchecked;
            }
            else if (newValue is CheckState)
            {
                state = MiscUtil.CheckStateToCheckedStates((CheckState)newValue);
            }

            result.CheckedState = state;
        }

        /// <summary>
        /// Delegates to the static overload so that indeterminate results can store a tree of
        /// element states.
        /// </summary>
        public object GetStateForUndo(object rootProperty)
        {
            return GetStateForUndo((AdditionalResult)rootProperty);
        }

        public void RestoreStateForUndo(object rootProperty, object stateObject)
        {
            RestoreStateForUndo((AdditionalResult)rootProperty, stateObject);
        }


        /// <summary>
        /// Returns the CheckedStates value when it is definite. For an indeterminate result it
        /// returns a List holding each element's state, built recursively. For example, an
        /// indeterminate result with elements Checked and Unchecked yields the list [Checked,
        /// Unchecked].
        /// </summary>
        static public object GetStateForUndo(AdditionalResult result)
        {
            // A definite state fully describes the result, so its elements need not be recorded.
            if (result.CheckedState != CheckedStates.CheckedStates_Indeterminate)
            {
                return result.CheckedState;
            }

            // The list order matches the order of Elements, which RestoreStateForUndo relies on to
            // match entries back by index.
            List<object> state = new List<object>();
            foreach (AdditionalResult element in result.Elements)
            {
                state.Add(GetStateForUndo(element));
            }

            return state;
        }


        /// <summary>
        /// Reverses GetStateForUndo. A single CheckedStates value is assigned directly, and a list
        /// is applied element by element by position.
        /// </summary>
        static public void RestoreStateForUndo(AdditionalResult result, object state)
        {
            // A boxed CheckedStates marks a leaf. Anything else must be the List built by
            // GetStateForUndo, or the cast below throws.
            if (state is CheckedStates)
            {
                result.CheckedState = (CheckedStates)state;
                return;
            }

            List<object> list = (List<object>)state;
            int elementCount = list.Count;
            // The loop runs over the saved list, so Elements must still hold at least that many
            // entries, or indexing fails.
            for (int i = 0; i < elementCount; ++i)
            {
                RestoreStateForUndo(result.Elements[i], list[i]);
            }
        }
    }


    //==========================================================================


    public class AdditionalResultValueToLogPropertySpecifier : PropertySpecifierBase
                                                               , IPropertySpecifier
    {
        /// <summary>
        /// True when any ancestor has a non-empty ValueToLog. It checks the parent first and then
        /// recurses to the top, and a result with no parent returns false.
        /// </summary>
        private static bool ParentHasValueToLog(AdditionalResult additionalResult)
        {
            AdditionalResult parent = additionalResult.ParentAdditionalResult;
            return (parent != null && (parent.ValueToLog.Length > 0
                                       || ParentHasValueToLog(parent)));
        }

        /// <summary>
        /// Entry point for the derived value; the top call passes false so that a top-level result
        /// returns its own ValueToLog unchanged.
        /// </summary>
        private static string GetFullValueToLog(AdditionalResult additionalResult)
        {
            return GetFullValueToLogImpl(additionalResult, false);
        }

        /// <summary>
        /// True when every character is a letter, digit, whitespace, underscore, dot, double quote
        /// or square bracket. An empty string counts as true.
        /// </summary>
        private static bool IsLookupString(string expression)
        {
            foreach (char ch in expression)
            {
                // A single character outside that set, such as '+', makes the expression count as
                // a non-lookup string.
                if (!(char.IsLetterOrDigit(ch) || char.IsWhiteSpace(ch)
                    || ch == '_' || ch == '.' || ch == '"' || ch == '[' || ch == ']'))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Builds the logged expression for a result. A top-level result uses its own ValueToLog. A
        /// nested result joins the expression of its closest ancestor that has one with its own
        /// name, using MiscUtil.AddLookupStrings. calledForElements is true only when the call is
        /// made on behalf of a child.
        /// </summary>
        private static string GetFullValueToLogImpl(AdditionalResult additionalResult,
            bool calledForElements)
        {
            AdditionalResult parent = additionalResult.ParentAdditionalResult;
            // Reached at the outermost result of the chain.
            if (parent == null)
            {
                string valueToLog = additionalResult.ValueToLog;
                // Parentheses and the dimension string are added only when a child needs the text
                // and it is not empty. An empty value passes through so the caller can see that no
                // ancestor has a value.
                if (calledForElements && valueToLog.Length > 0)
                {
                    // If it's not recognized as a lookup string, need to add parentheses so
                    // that we don't accidentally create an invalid lookup string when we
                    // prepend the parent object, such as .Result[3] + "i+1" to get the invalid
                    // lookup string .Result[3]i+1.  But we don't bother with parentheses in
                    // cases like "abc" to get the lookup string "abc" for element 2 of parent
                    // "Result".
                    if (!IsLookupString(valueToLog))
                    {
                        // For example, "i+1" becomes "(i+1)" because '+' fails IsLookupString.
                        valueToLog = "(" + valueToLog + ")";
                    }

                    // For elements from logging arrays, we add to the ValueToLog the dimension
                    // string [0], [1], etc. so the elements can log their values.
                    if (AdditionalResultsUtil.GetDimensionStringForLoggingArray(
                        additionalResult, out string dimensionString))
                    {
                        // Only the outermost result gets the dimension string in this branch;
                        // nested levels add their names in the code below.
                        valueToLog += dimensionString;
                    }
                }

                return valueToLog;
            }

            // Recurses upward first, so the expression is built from the root down one name at a
            // time.
            string parentValue = GetFullValueToLogImpl(parent, true);
            // With no ancestor value, the result logs its own ValueToLog as stored.
            if (parentValue.Length == 0)
            {
                return additionalResult.ValueToLog;
            }

            // Quotes around the name are removed before it is joined to the parent expression as a
            // lookup.
            string elementValueToLog =
                MiscUtil.RemoveSurroundingQuotes(additionalResult.Name);
            return MiscUtil.AddLookupStrings(parentValue, elementValueToLog);
        }


        public AdditionalResultValueToLogPropertySpecifier()
            : base("ValueToLog")
        {
        }


        /// <summary>
        /// Returns the derived expression, which for a nested result with a valued ancestor is
        /// built rather than stored.
        /// </summary>
        public object GetValue(object rootProperty)
        {
            return GetFullValueToLog((AdditionalResult)rootProperty);
        }

        public object GetDefaultValue(object rootProperty)
        {
            return null;
        }

        /// <summary>
        /// A result whose ancestor has a ValueToLog shows a value derived from that ancestor, so
        /// editing is refused. Otherwise the ValueToLog property must exist, the base check must
        /// pass and the result must not be unchecked.
        /// </summary>
        public bool IsEditable(object rootProperty)
        {
            AdditionalResult result = (AdditionalResult)rootProperty;
            return ((PropertyObject)rootProperty).Exists("ValueToLog") &&
                IsPropertyEditable(rootProperty) &&
                (result.CheckedState != CheckedStates.CheckedStates_Unchecked) &&
                !ParentHasValueToLog(result);
        }

        public void SetValue(object rootProperty, object newValue)
        {
            ((AdditionalResult)rootProperty).ValueToLog = (string)newValue;
        }

        public object GetStateForUndo(object rootProperty)
        {
            return GetValue(rootProperty);
        }

        public void RestoreStateForUndo(object rootProperty, object stateObject)
        {
            SetValue(rootProperty, stateObject);
        }
    }


    //==========================================================================


    public class AdditionalResultTypePropertySpecifier : PropertySpecifierBase, IPropertySpecifier
    {
        /// <summary>
        /// Exposes Type for display and for edit-state checks.
        /// </summary>
        public AdditionalResultTypePropertySpecifier()
            : base("Type")
        {
        }


        /// <summary>
        /// Returns the PropertyObjectType stored on the result.
        /// </summary>
        public object GetValue(object rootProperty)
        {
            return ((AdditionalResult)rootProperty).Type;
        }

        public object GetDefaultValue(object rootProperty)
        {
            return null;
        }

        /// <summary>
        /// Requires the Type property to exist, the base check to pass and the result not to be
        /// unchecked.
        /// </summary>
        public bool IsEditable(object rootProperty)
        {
            AdditionalResult result = (AdditionalResult)rootProperty;
            return ((PropertyObject)rootProperty).Exists("Type") &&
                IsPropertyEditable(rootProperty) &&
                (result.CheckedState != CheckedStates.CheckedStates_Unchecked);
        }

        /// <summary>
        /// SetValue does nothing and the undo state is null. In this code,
        /// SetAdditionalResultTypeMethodSpecifier is what writes Type.
        /// </summary>
        public void SetValue(object rootProperty, object newValue)
        {
        }

        public object GetStateForUndo(object rootProperty)
        {
            return null;
        }

        public void RestoreStateForUndo(object rootProperty, object stateObject)
        {
        }
    }


    //==========================================================================


    class SetAdditionalResultTypeMethodSpecifier : StepMethodSpecifierBase,
                                                   IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        /// <summary>
        /// customResultIndex selects a position in the step's CustomResults and stays fixed for the
        /// life of the specifier.
        /// </summary>
        public SetAdditionalResultTypeMethodSpecifier(int customResultIndex)
        {
            mCustomResultIndex = customResultIndex;
        }

        /// <summary>
        /// arguments[0] must be a PropertyObjectType. The rootProperty's step must have a custom
        /// result at the stored index.
        /// </summary>
        public bool Invoke(int index, PropertyObject rootProperty, ref object invokeData,
            object[] arguments)
        {
            PropertyObjectType type = (PropertyObjectType)arguments[0];
            AdditionalResult result = GetStep(rootProperty).AdditionalResults.CustomResults[
                mCustomResultIndex];

            // IsAnyType is cleared before Type is set, so choosing a concrete type also ends the
            // any-type setting.
            result.IsAnyType = false;
            result.Type = type;

            return true;
        }

        /// <summary>
        /// Redo reapplies the state saved for undo instead of calling Invoke again.
        /// </summary>
        public override bool UseUndoStateForRedo()
        {
            return true;
        }

        /// <summary>
        /// Clones the whole custom result, not just Type, because Invoke changes both IsAnyType and
        /// Type.
        /// </summary>
        public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
        {
            PropertyObject customResults = GetStep(stepObject).AdditionalResults.CustomResults[
                mCustomResultIndex] as PropertyObject;
            return ClonePropertyObject(customResults);
        }

        /// <summary>
        /// Swaps the saved clone back in at the same index with ReplacePropertyObject, which
        /// restores every field that the clone captured.
        /// </summary>
        public override void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
        {
            PropertyObject customResults = GetStep(stepObject).AdditionalResults.CustomResults[
                mCustomResultIndex] as PropertyObject;
            PropertyObject newCustomResults = stateObject as PropertyObject;
            
            ReplacePropertyObject(customResults, newCustomResults);
        }

        /// <summary>
        /// Index into CustomResults, used by Invoke and by both undo methods.
        /// </summary>
        private int mCustomResultIndex;
    }


    //==========================================================================


    public class AdditionalResultIsAnyTypePropertySpecifier : PropertySpecifierBase, IPropertySpecifier
    {
        /// <summary>
        /// Exposes IsAnyType for display and edit-state checks; writes go through
        /// SetAdditionalResultIsAnyTypeMethodSpecifier.
        /// </summary>
        public AdditionalResultIsAnyTypePropertySpecifier()
            : base("IsAnyType")
        {
        }


        public object GetValue(object rootProperty)
        {
            return ((AdditionalResult)rootProperty).IsAnyType;
        }

        public object GetDefaultValue(object rootProperty)
        {
            return null;
        }

        /// <summary>
        /// Requires the IsAnyType property to exist, the base check to pass and the result not to
        /// be unchecked.
        /// </summary>
        public bool IsEditable(object rootProperty)
        {
            AdditionalResult result = (AdditionalResult)rootProperty;
            return ((PropertyObject)rootProperty).Exists("IsAnyType") &&
                IsPropertyEditable(rootProperty) &&
                (result.CheckedState != CheckedStates.CheckedStates_Unchecked);
        }

        /// <summary>
        /// Setting the value and undoing it do nothing here.
        /// </summary>
        public void SetValue(object rootProperty, object newValue)
        {
        }

        public object GetStateForUndo(object rootProperty)
        {
            return null;
        }

        public void RestoreStateForUndo(object rootProperty, object stateObject)
        {
        }
    }


    //==========================================================================


    class SetAdditionalResultIsAnyTypeMethodSpecifier : StepMethodSpecifierBase,
                                                        IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
    {
        /// <summary>
        /// The index selects the custom result that Invoke and undo work on.
        /// </summary>
        public SetAdditionalResultIsAnyTypeMethodSpecifier(int customResultIndex)
        {
            mCustomResultIndex = customResultIndex;
        }

        /// <summary>
        /// arguments[0] must be a bool. Only IsAnyType changes, and Type is left as it is.
        /// </summary>
        public bool Invoke(int index, PropertyObject rootProperty, ref object invokeData,
            object[] arguments)
        {
            bool isAnyType = (bool)arguments[0];
            GetStep(rootProperty).AdditionalResults.CustomResults[mCustomResultIndex].IsAnyType =
                isAnyType;
            return true;
        }

        public override bool UseUndoStateForRedo()
        {
            return true;
        }

        /// <summary>
        /// Saves a clone of the whole custom result, which RestoreStateForUndo swaps back in.
        /// UseUndoStateForRedo makes redo use the same kind of snapshot.
        /// </summary>
        public override object GetStateForUndo(PropertyObject stepObject, object[] arguments)
        {
            PropertyObject customResults = GetStep(stepObject).AdditionalResults.CustomResults[
                mCustomResultIndex] as PropertyObject;
            return ClonePropertyObject(customResults);
        }

        public override void RestoreStateForUndo(PropertyObject stepObject, object stateObject)
        {
            PropertyObject customResults = GetStep(stepObject).AdditionalResults.CustomResults[
                mCustomResultIndex] as PropertyObject;
            PropertyObject newCustomResults = stateObject as PropertyObject;

            ReplacePropertyObject(customResults, newCustomResults);
        }

        private int mCustomResultIndex;
    }


    //==========================================================================


    public class AdditionalResultConditionPropertySpecifier : PropertySpecifierBase
                                                              , IPropertySpecifier
    {
        /// <summary>
        /// Exposes the result's Condition string.
        /// </summary>
        public AdditionalResultConditionPropertySpecifier()
            : base("Condition")
        {
        }


        public object GetValue(object rootProperty)
        {
            return ((AdditionalResult)rootProperty).Condition;
        }

        public object GetDefaultValue(object rootProperty)
        {
            return null;
        }

        /// <summary>
        /// Unlike Name or Type, no Exists check is made; editing needs only the base check and a
        /// result that is not unchecked.
        /// </summary>
        public bool IsEditable(object rootProperty)
        {
            AdditionalResult result = (AdditionalResult)rootProperty;
            return IsPropertyEditable(rootProperty) &&
                (result.CheckedState != CheckedStates.CheckedStates_Unchecked);
        }

        /// <summary>
        /// newValue must be a string, or the cast throws.
        /// </summary>
        public void SetValue(object rootProperty, object newValue)
        {
            ((AdditionalResult)rootProperty).Condition = (string)newValue;
        }

        public object GetStateForUndo(object rootProperty)
        {
            return GetValue(rootProperty);
        }

        public void RestoreStateForUndo(object rootProperty, object stateObject)
        {
            SetValue(rootProperty, stateObject);
        }
    }


    //==========================================================================


    public class AdditionalResultFlagsPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
    {
        /// <summary>
        /// Exposes the raw Flags integer, all bits together, without looking at ancestors.
        /// </summary>
        public AdditionalResultFlagsPropertySpecifier()
            : base("Flags")
        {
        }

        public object GetValue(object rootProperty)
        {
            return ((AdditionalResult)rootProperty).Flags;
        }

        public object GetDefaultValue(object rootProperty)
        {
            return null;
        }

        public bool IsEditable(object rootProperty)
        {
            AdditionalResult result = (AdditionalResult)rootProperty;
            return IsPropertyEditable(rootProperty) &&
                (result.CheckedState != CheckedStates.CheckedStates_Unchecked);
        }

        /// <summary>
        /// newValue must be a boxed int, and it replaces every bit at once.
        /// </summary>
        public void SetValue(object rootProperty, object newValue)
        {
            AdditionalResult result = (AdditionalResult)rootProperty;
            int newFlags = (int)newValue;

            result.Flags = newFlags;
        }

        public object GetStateForUndo(object rootProperty)
        {
            return GetValue(rootProperty);
        }

        public void RestoreStateForUndo(object rootProperty, object stateObject)
        {
            SetValue(rootProperty, stateObject);
        }
    }


    //==========================================================================


    public class AdditionalResultFlagPropertySpecifier : PropertySpecifierBase, IPropertySpecifier
    {
        /// <summary>
        /// Bit mask chosen by the subclass. The tests use it with &amp; and treat any nonzero
        /// overlap as set.
        /// </summary>
        private int mFlag;

        /// <summary>
        /// Passes "Flags" to the base class, because each specifier reads one bit of the same Flags
        /// property.
        /// </summary>
        public AdditionalResultFlagPropertySpecifier(int flag)
            : base("Flags")
        {
            mFlag = flag;
        }


        /// <summary>
        /// True if this result or any ancestor has any bit of the mask set; a null result ends the
        /// recursion with false.
        /// </summary>
        private static bool AdditionalResultHasFlagSet(AdditionalResult additionalResult,
            int flag)
        {
            return (additionalResult != null &&
                ((additionalResult.Flags & flag) != 0 ||
                AdditionalResultHasFlagSet(additionalResult.ParentAdditionalResult, flag)));
        }


        /// <summary>
        /// Reports the flag as set when the result has it or any ancestor does. For example, a mask
        /// of 1024 on the parent makes each element report true.
        /// </summary>
        public object GetValue(object rootProperty)
        {
            AdditionalResult result = (AdditionalResult)rootProperty;
            return (result.Flags & mFlag) != 0 ||
                AdditionalResultHasFlagSet(result.ParentAdditionalResult, mFlag);
        }

        public object GetDefaultValue(object rootProperty)
        {
            return null;
        }

        /// <summary>
        /// A flag inherited from an ancestor cannot be turned off here, so the field is read-only
        /// whenever an ancestor has it set.
        /// </summary>
        public bool IsEditable(object rootProperty)
        {
            AdditionalResult result = (AdditionalResult)rootProperty;
            return IsPropertyEditable(rootProperty) &&
                (result.CheckedState != CheckedStates.CheckedStates_Unchecked) &&
                !AdditionalResultHasFlagSet(result.ParentAdditionalResult, mFlag);
        }

        /// <summary>
        /// Changes only this result's bits. newValue must be a bool.
        /// </summary>
        public void SetValue(object rootProperty, object newValue)
        {
            AdditionalResult result = (AdditionalResult)rootProperty;
            bool newState = (bool)newValue;

            // True ORs in the mask, for example 0 | 4096 = 4096. False clears those bits with the
            // complement and leaves the other bits alone.
            if (newState)
            {
                result.Flags |= mFlag;
            }
            else
            {
                result.Flags &= ~mFlag;
            }
        }

        /// <summary>
        /// Undo saves the value from GetValue, which includes bits inherited from ancestors, and
        /// restores it through SetValue.
        /// </summary>
        public object GetStateForUndo(object rootProperty)
        {
            return GetValue(rootProperty);
        }

        public void RestoreStateForUndo(object rootProperty, object stateObject)
        {
            SetValue(rootProperty, stateObject);
        }
    }


    //==========================================================================


    public class AdditionalResultIncludeInReportPropertySpecifier
            : AdditionalResultFlagPropertySpecifier
    {
        /// <summary>
        /// Flag specifier for including the result in the report, using mask 8192.
        /// </summary>
        public AdditionalResultIncludeInReportPropertySpecifier()
            : base(8192)
        {
        }
    }


    //==========================================================================


    public class AdditionalResultIsMeasurementPropertySpecifier
            : AdditionalResultFlagPropertySpecifier
    {
        /// <summary>
        /// Flag specifier for marking the result as a measurement, using mask 1024.
        /// </summary>
        public AdditionalResultIsMeasurementPropertySpecifier()
            : base(1024)
        {
        }
    }


    //==========================================================================


    public class AdditionalResultIsLimitPropertySpecifier
            : AdditionalResultFlagPropertySpecifier
    {
        /// <summary>
        /// Flag specifier for marking the result as a limit, using mask 4096.
        /// </summary>
        public AdditionalResultIsLimitPropertySpecifier()
            : base(4096)
        {
        }
    }
}
