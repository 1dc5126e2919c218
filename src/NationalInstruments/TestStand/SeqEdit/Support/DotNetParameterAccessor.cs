/*
 * Gives editor code per-property access to one .NET adapter parameter, and to its nested array
 * elements, across the steps of a step collection. Each property has a static specifier, created
 * on first read and shared by all accessors, which an instance property hands to the base
 * GetPropertyAccessor. The array-element and create-type operations instead use method specifiers
 * passed to the base GetModifyingMethodInvoker. Elements builds a nested
 * DotNetParametersCollection that is given this accessor, and an element accessor reaches its
 * parent through ParentParameter. Clearing cached data cascades from this accessor into that
 * nested collection.
 */
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DotNetParameterAccessor : ParameterAccessorBase
    {
        /// <summary>
        /// The static specifier fields stay null until the matching static property is first read,
        /// and they are never reset after that. Read them through those properties, not directly.
        /// </summary>
        private static IPropertySpecifier sParameterNameSpecifier;
        private static IPropertySpecifier sValueExprIsIgnoredSpecifier;
        private static IPropertySpecifier sArrayDimensionsSpecifier;
        private static IPropertySpecifier sHelpStringSpecifier;
        private static IPropertySpecifier sValueExprSpecifier;
        /// <summary>
        /// The method specifiers are stored with their concrete types and reached only through
        /// private properties, so callers see just the invokers.
        /// </summary>
        private static DotNetParameterCreateTypeMethodSpecifier sCreateTypeSpecifier;
        private static IPropertySpecifier sDisposeObjectSpecifier;
        private static DotNetParameterDeleteArrayElementMethodSpecifier sDeleteArrayElementSpecifier;
        private static IPropertySpecifier sDisplayTypeSpecifier;
        private static IPropertySpecifier sValidEvaluationTypesSpecifier;
        private static IPropertySpecifier sFlagsSpecifier;
        private static IPropertySpecifier sValueExprIsOptionalSpecifier;
        private static IPropertySpecifier sArrayDimensionsExSpecifier;
        private static IPropertySpecifier sEnumValuesSpecifier;
        private static IPropertySpecifier sTypeSpecifier;
        /// <summary>
        /// The nested element collection is built on the first read of Elements and reused after
        /// that. DoClearCachedData clears its cache but keeps the object.
        /// </summary>
        private DotNetParametersCollection mElements;
        private static IPropertySpecifier sDirectionSpecifier;
        private static IPropertySpecifier sDefaultValueSpecifier;
        private static DotNetParameterInsertArrayElementMethodSpecifier sInsertArrayElementSpecifier;
        /// <summary>
        /// This may be null as far as ParentParameter is concerned, but Elements reads CallIndex
        /// from it.
        /// </summary>
        private DotNetParametersCollection mParentParameterCollection;
        private static IPropertySpecifier sUseDefaultValueSpecifier;

        public DotNetParameterAccessor(int index, StepCollectionBase stepCollection, string parameterLookupString, IPropertySource propertySource, DotNetParametersCollection parentParameterCollection) : base(index, stepCollection, parameterLookupString, propertySource)
        {
            mParentParameterCollection = parentParameterCollection;
        }

        public virtual DotNetParametersCollection ParentCollection
        {
            get { return mParentParameterCollection; }
        }

        /// <summary>
        /// Returns ParentCollection.Parent, or null when this accessor has no parent collection.
        /// Elements passes this accessor as the last constructor argument of the collection it
        /// builds.
        /// </summary>
        public virtual DotNetParameterAccessor ParentParameter
        {
            get
            {
                if (ParentCollection != null)
                    return ParentCollection.Parent;
                else
                    return null;
            }
        }

        public static IPropertySpecifier ParameterNameSpecifier
        {
            get
            {
                // The first read builds the shared specifier and later reads return that same
                // object. Every static specifier property in this class follows this pattern.
                if (sParameterNameSpecifier == null)
                {
                    sParameterNameSpecifier = new DotNetParameterParameterNamePropertySpecifier();
                }
                return sParameterNameSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ParameterNameAccessor
        {
            // Each read asks the base for a value accessor that pairs the shared specifier with
            // this parameter. The other value accessor properties work the same way with their own
            // specifiers.
            get { return GetPropertyAccessor(ParameterNameSpecifier); }
        }

        public static IPropertySpecifier ArrayDimensionsSpecifier
        {
            get
            {
                if (sArrayDimensionsSpecifier == null)
                {
                    // The ArrayDimensions specifier is built with a null lookup string and reports
                    // the property as not editable.
                    sArrayDimensionsSpecifier = new DotNetParameterArrayDimensionsPropertySpecifier();
                }
                return sArrayDimensionsSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ArrayDimensionsAccessor
        {
            get { return GetPropertyAccessor(ArrayDimensionsSpecifier); }
        }

        public static IPropertySpecifier DefaultValueSpecifier
        {
            get
            {
                if (sDefaultValueSpecifier == null)
                {
                    // The DefaultValue specifier reports the property as not editable and offers
                    // null as its default.
                    sDefaultValueSpecifier = new DotNetParameterDefaultValuePropertySpecifier();
                }
                return sDefaultValueSpecifier;
            }
        }

        public virtual IPropertyValueAccessor DefaultValueAccessor
        {
            get { return GetPropertyAccessor(DefaultValueSpecifier); }
        }

        public static IPropertySpecifier DirectionSpecifier
        {
            get
            {
                if (sDirectionSpecifier == null)
                {
                    // The Direction specifier reports the property as not editable and offers no
                    // default.
                    sDirectionSpecifier = new DotNetParameterDirectionPropertySpecifier();
                }
                return sDirectionSpecifier;
            }
        }

        public virtual IPropertyValueAccessor DirectionAccessor
        {
            get { return GetPropertyAccessor(DirectionSpecifier); }
        }

        public static IPropertySpecifier TypeSpecifier
        {
            get
            {
                if (sTypeSpecifier == null)
                {
                    sTypeSpecifier = new DotNetParameterTypePropertySpecifier();
                }
                return sTypeSpecifier;
            }
        }

        public virtual IPropertyValueAccessor TypeAccessor
        {
            get { return GetPropertyAccessor(TypeSpecifier); }
        }

        public static IPropertySpecifier DisplayTypeSpecifier
        {
            get
            {
                if (sDisplayTypeSpecifier == null)
                {
                    // The DisplayType specifier is keyed by the TypeName lookup string and reports
                    // the property as not editable.
                    sDisplayTypeSpecifier = new DotNetParameterDisplayTypePropertySpecifier();
                }
                return sDisplayTypeSpecifier;
            }
        }

        public virtual IPropertyValueAccessor DisplayTypeAccessor
        {
            get { return GetPropertyAccessor(DisplayTypeSpecifier); }
        }

        public static IPropertySpecifier FlagsSpecifier
        {
            get
            {
                if (sFlagsSpecifier == null)
                {
                    sFlagsSpecifier = new DotNetParameterFlagsPropertySpecifier();
                }
                return sFlagsSpecifier;
            }
        }

        public virtual IPropertyValueAccessor FlagsAccessor
        {
            get { return GetPropertyAccessor(FlagsSpecifier); }
        }

        public static IPropertySpecifier ValidEvaluationTypesSpecifier
        {
            get
            {
                if (sValidEvaluationTypesSpecifier == null)
                {
                    sValidEvaluationTypesSpecifier = new DotNetParameterValidEvaluationTypesPropertySpecifier();
                }
                return sValidEvaluationTypesSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ValidEvaluationTypesAccessor
        {
            get { return GetPropertyAccessor(ValidEvaluationTypesSpecifier); }
        }

        public static IPropertySpecifier HelpStringSpecifier
        {
            get
            {
                if (sHelpStringSpecifier == null)
                {
                    sHelpStringSpecifier = new DotNetParameterHelpStringPropertySpecifier();
                }
                return sHelpStringSpecifier;
            }
        }

        public virtual IPropertyValueAccessor HelpStringAccessor
        {
            get { return GetPropertyAccessor(HelpStringSpecifier); }
        }

        public static IPropertySpecifier ValueExprIsOptionalSpecifier
        {
            get
            {
                if (sValueExprIsOptionalSpecifier == null)
                {
                    sValueExprIsOptionalSpecifier = new DotNetParameterValueExprIsOptionalPropertySpecifier();
                }
                return sValueExprIsOptionalSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ValueExprIsOptionalAccessor
        {
            get { return GetPropertyAccessor(ValueExprIsOptionalSpecifier); }
        }

        public static IPropertySpecifier ValueExprIsIgnoredSpecifier
        {
            get
            {
                if (sValueExprIsIgnoredSpecifier == null)
                {
                    sValueExprIsIgnoredSpecifier = new DotNetParameterValueExprIsIgnoredPropertySpecifier();
                }
                return sValueExprIsIgnoredSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ValueExprIsIgnoredAccessor
        {
            get { return GetPropertyAccessor(ValueExprIsIgnoredSpecifier); }
        }

        public static IPropertySpecifier ArrayDimensionsExSpecifier
        {
            get
            {
                if (sArrayDimensionsExSpecifier == null)
                {
                    // The ArrayDimensionsEx specifier also reports the property as not editable,
                    // with a null default.
                    sArrayDimensionsExSpecifier = new DotNetParameterArrayDimensionsExPropertySpecifier();
                }
                return sArrayDimensionsExSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ArrayDimensionsExAccessor
        {
            get { return GetPropertyAccessor(ArrayDimensionsExSpecifier); }
        }

        public static IPropertySpecifier EnumValuesSpecifier
        {
            get
            {
                if (sEnumValuesSpecifier == null)
                {
                    // The EnumValues specifier reads through the parameter's GetEnumValues method
                    // rather than through a property.
                    sEnumValuesSpecifier = new DotNetParameterEnumValuesPropertySpecifier();
                }
                return sEnumValuesSpecifier;
            }
        }

        public virtual IPropertyValueAccessor EnumValuesAccessor
        {
            get { return GetPropertyAccessor(EnumValuesSpecifier); }
        }

        public static IPropertySpecifier ValueExprSpecifier
        {
            get
            {
                if (sValueExprSpecifier == null)
                {
                    sValueExprSpecifier = new DotNetParameterValueExprPropertySpecifier();
                }
                return sValueExprSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ValueExprAccessor
        {
            get { return GetPropertyAccessor(ValueExprSpecifier); }
        }

        public static IPropertySpecifier DisposeObjectSpecifier
        {
            get
            {
                if (sDisposeObjectSpecifier == null)
                {
                    // Among the .NET specifiers here, the DisposeObject one defers editability to
                    // the base rule instead of always returning false. It also takes its default
                    // from the type definition.
                    sDisposeObjectSpecifier = new DotNetParameterDisposeObjectPropertySpecifier();
                }
                return sDisposeObjectSpecifier;
            }
        }

        public virtual IPropertyValueAccessor DisposeObjectAccessor
        {
            get { return GetPropertyAccessor(DisposeObjectSpecifier); }
        }

        public static IPropertySpecifier UseDefaultValueSpecifier
        {
            get
            {
                if (sUseDefaultValueSpecifier == null)
                {
                    sUseDefaultValueSpecifier = new DotNetParameterUseDefaultValuePropertySpecifier();
                }
                return sUseDefaultValueSpecifier;
            }
        }

        public virtual IPropertyValueAccessor UseDefaultValueAccessor
        {
            get { return GetPropertyAccessor(UseDefaultValueSpecifier); }
        }

        /// <summary>
        /// This is private so that only DeleteArrayElementInvoker reaches the method specifier. The
        /// insert and create-type specifiers are handled the same way.
        /// </summary>
        private static DotNetParameterDeleteArrayElementMethodSpecifier DeleteArrayElementSpecifier
        {
            get
            {
                if (sDeleteArrayElementSpecifier == null)
                {
                    sDeleteArrayElementSpecifier = new DotNetParameterDeleteArrayElementMethodSpecifier();
                }
                return sDeleteArrayElementSpecifier;
            }
        }

        public virtual ModifyingMethodInvoker DeleteArrayElementInvoker
        {
            // Wraps the shared delete specifier in a modifying-method invoker bound to this
            // parameter through the base GetModifyingMethodInvoker.
            get { return GetModifyingMethodInvoker(DeleteArrayElementSpecifier); }
        }

        private static DotNetParameterInsertArrayElementMethodSpecifier InsertArrayElementSpecifier
        {
            get
            {
                if (sInsertArrayElementSpecifier == null)
                {
                    sInsertArrayElementSpecifier = new DotNetParameterInsertArrayElementMethodSpecifier();
                }
                return sInsertArrayElementSpecifier;
            }
        }

        public virtual ModifyingMethodInvoker InsertArrayElementInvoker
        {
            // Wraps the shared insert specifier for this parameter in the same way as the delete
            // invoker.
            get { return GetModifyingMethodInvoker(InsertArrayElementSpecifier); }
        }

        private static DotNetParameterCreateTypeMethodSpecifier CreateTypeSpecifier
        {
            get
            {
                if (sCreateTypeSpecifier == null)
                {
                    sCreateTypeSpecifier = new DotNetParameterCreateTypeMethodSpecifier();
                }
                return sCreateTypeSpecifier;
            }
        }

        public virtual ModifyingMethodInvoker CreateTypeInvoker
        {
            // Wraps the shared create-type specifier for this parameter in the same way as the
            // array-element invokers.
            get { return GetModifyingMethodInvoker(CreateTypeSpecifier); }
        }

        /// <summary>
        /// Example: for a lookup string P, the nested collection looks up P.MultiElement. It uses
        /// the same step collection and the parent collection's CallIndex, and it receives this
        /// accessor as its parent.
        /// </summary>
        public virtual DotNetParametersCollection Elements
        {
            get
            {
                // The collection is built on first read only. Later reads return the same object,
                // and only its cached data is cleared by DoClearCachedData.
                if (mElements == null)
                {
                    mElements = new DotNetParametersCollection(mStepCollection, mParentParameterCollection.CallIndex, mParameterLookupString + ".MultiElement", this);
                }
                return mElements;
            }
        }

        protected override void DoClearCachedData()
        {
            // The base cache is cleared first, then the nested collection's cache if Elements has
            // ever been read. Without the second step, element accessors would keep data cached
            // from before the clear.
            base.DoClearCachedData();
            if (mElements != null)
                mElements.ClearCachedData();
        }
    }
}
