/*
 * Gives the sequence editor typed access to one LabVIEWNXG parameter of a step and to the
 * parameters nested inside it. Each Accessor property pairs a lazily created static specifier with
 * this instance through the base GetPropertyAccessor. Each Invoker property wraps a method
 * specifier in a modifying or non-modifying invoker. Array or cluster elements form a child
 * LabVIEWNXGParametersCollection rooted at this parameter's lookup string. Complex values expose
 * real and imaginary part accessors built on sub-property sources. Both kinds of child are cached
 * in fields and cleared with this accessor's cached data.
 */
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class LabVIEWNXGParameterAccessor : ParameterAccessorBase
    {
        /// <summary>
        /// Index, step collection, lookup string and property source go to ParameterAccessorBase.
        /// The owning collection is kept only in this class and may be null.
        /// </summary>
        public LabVIEWNXGParameterAccessor(int index,
                                           StepCollectionBase stepCollection,
                                           string parameterLookupString,
                                           IPropertySource propertySource,
                                           LabVIEWNXGParametersCollection parentParameterCollection)
            : base(index, stepCollection, parameterLookupString, propertySource)
        {
            // Set once here, after the base constructor has run; nothing in this class replaces it
            // later.
            mParentParameterCollection = parentParameterCollection;
        }

        public virtual LabVIEWNXGParametersCollection ParentCollection => mParentParameterCollection;

        /// <summary>
        /// Returns ParentCollection.Parent, or null when no owning collection was given to the
        /// constructor.
        /// </summary>
        public virtual LabVIEWNXGParameterAccessor ParentParameter
        {
            get
            {
                if (ParentCollection != null)
                    return ParentCollection.Parent;
                return null;
            }
        }

        /// <summary>
        /// Every specifier property follows one lazy pattern. The first read creates the specifier
        /// and stores it in a static field, and later reads by any accessor instance return that
        /// same object. Sharing one object works because the IPropertySpecifier methods take the
        /// parameter as their paramObject argument.
        /// </summary>
        public static IPropertySpecifier ParameterCaptionSpecifier
        {
            get
            {
                if (sParameterCaptionSpecifier == null)
                    sParameterCaptionSpecifier = new LabVIEWNXGParameterParameterCaptionPropertySpecifier();
                return sParameterCaptionSpecifier;
            }
        }

        /// <summary>
        /// Builds a value accessor for this parameter from the shared caption specifier through the
        /// base GetPropertyAccessor. Every Accessor property below uses the same call shape.
        /// </summary>
        public virtual IPropertyValueAccessor ParameterCaptionAccessor => GetPropertyAccessor(ParameterCaptionSpecifier);

        /// <summary>
        /// The ArrayDimensions specifier reads ArrayDimensions from the parameter. It has a null
        /// default and reports IsEditable false, so values reached through ArrayDimensionsAccessor
        /// are read-only.
        /// </summary>
        public static IPropertySpecifier ArrayDimensionsSpecifier
        {
            get
            {
                if (sArrayDimensionsSpecifier == null)
                    sArrayDimensionsSpecifier = new LabVIEWNXGParameterArrayDimensionsPropertySpecifier();
                return sArrayDimensionsSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ArrayDimensionsAccessor => GetPropertyAccessor(ArrayDimensionsSpecifier);

        /// <summary>
        /// The Category specifier passes the lookup strings Type and ArrayType to its base. Like
        /// ArrayDimensions, it is read-only with a null default.
        /// </summary>
        public static IPropertySpecifier CategorySpecifier
        {
            get
            {
                if (sCategorySpecifier == null)
                    sCategorySpecifier = new LabVIEWNXGParameterCategoryPropertySpecifier();
                return sCategorySpecifier;
            }
        }

        public virtual IPropertyValueAccessor CategoryAccessor => GetPropertyAccessor(CategorySpecifier);

        /// <summary>
        /// The DefaultValue specifier reads the parameter's own DefaultValue, but its
        /// GetDefaultValue still returns null and it is never editable.
        /// </summary>
        public static IPropertySpecifier DefaultValueSpecifier
        {
            get
            {
                if (sDefaultValueSpecifier == null)
                    sDefaultValueSpecifier = new LabVIEWNXGParameterDefaultValuePropertySpecifier();
                return sDefaultValueSpecifier;
            }
        }

        public virtual IPropertyValueAccessor DefaultValueAccessor => GetPropertyAccessor(DefaultValueSpecifier);

        /// <summary>
        /// Direction through PassAsBinaryString repeat the same pair of a lazy static specifier and
        /// an instance accessor. What each value holds and whether it can be edited is decided by
        /// the specifier class created here.
        /// </summary>
        public static IPropertySpecifier DirectionSpecifier
        {
            get
            {
                if (sDirectionSpecifier == null)
                    sDirectionSpecifier = new LabVIEWNXGParameterDirectionPropertySpecifier();
                return sDirectionSpecifier;
            }
        }

        public virtual IPropertyValueAccessor DirectionAccessor => GetPropertyAccessor(DirectionSpecifier);

        public static IPropertySpecifier TypeSpecifier
        {
            get
            {
                if (sTypeSpecifier == null)
                    sTypeSpecifier = new LabVIEWNXGParameterTypePropertySpecifier();
                return sTypeSpecifier;
            }
        }

        public virtual IPropertyValueAccessor TypeAccessor => GetPropertyAccessor(TypeSpecifier);

        public static IPropertySpecifier TypeDisplayStringSpecifier
        {
            get
            {
                if (sTypeDisplayStringSpecifier == null)
                    sTypeDisplayStringSpecifier = new LabVIEWNXGParameterTypeDisplayStringPropertySpecifier();
                return sTypeDisplayStringSpecifier;
            }
        }

        public virtual IPropertyValueAccessor TypeDisplayStringAccessor => GetPropertyAccessor(TypeDisplayStringSpecifier);

        public static IPropertySpecifier WireRequirementSpecifier
        {
            get
            {
                if (sWireRequirementSpecifier == null)
                    sWireRequirementSpecifier = new LabVIEWNXGParameterWireRequirementPropertySpecifier();
                return sWireRequirementSpecifier;
            }
        }

        public virtual IPropertyValueAccessor WireRequirementAccessor => GetPropertyAccessor(WireRequirementSpecifier);

        public static IPropertySpecifier ValidEvaluationTypesSpecifier
        {
            get
            {
                if (sValidEvaluationTypesSpecifier == null)
                    sValidEvaluationTypesSpecifier = new LabVIEWNXGParameterValidEvaluationTypesPropertySpecifier();
                return sValidEvaluationTypesSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ValidEvaluationTypesAccessor => GetPropertyAccessor(ValidEvaluationTypesSpecifier);

        public static IPropertySpecifier EnumValuesSpecifier
        {
            get
            {
                if (sEnumValuesSpecifier == null)
                    sEnumValuesSpecifier = new LabVIEWNXGParameterEnumValuesPropertySpecifier();
                return sEnumValuesSpecifier;
            }
        }

        public virtual IPropertyValueAccessor EnumValuesAccessor => GetPropertyAccessor(EnumValuesSpecifier);

        public static IPropertySpecifier PartiallySpecifiedSpecifier
        {
            get
            {
                if (sPartiallySpecifiedSpecifier == null)
                    sPartiallySpecifiedSpecifier = new LabVIEWNXGParameterPartiallySpecifiedPropertySpecifier();
                return sPartiallySpecifiedSpecifier;
            }
        }

        public virtual IPropertyValueAccessor PartiallySpecifiedAccessor => GetPropertyAccessor(PartiallySpecifiedSpecifier);

        public static IPropertySpecifier DescriptionSpecifier
        {
            get
            {
                if (sDescriptionSpecifier == null)
                    sDescriptionSpecifier = new LabVIEWNXGParameterDescriptionPropertySpecifier();
                return sDescriptionSpecifier;
            }
        }

        public virtual IPropertyValueAccessor DescriptionAccessor => GetPropertyAccessor(DescriptionSpecifier);

        public static IPropertySpecifier ValueExprSpecifier
        {
            get
            {
                if (sValueExprSpecifier == null)
                    sValueExprSpecifier = new LabVIEWNXGParameterValueExprPropertySpecifier();
                return sValueExprSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ValueExprAccessor => GetPropertyAccessor(ValueExprSpecifier);

        public static IPropertySpecifier UseDefaultValueSpecifier
        {
            get
            {
                if (sUseDefaultValueSpecifier == null)
                    sUseDefaultValueSpecifier = new LabVIEWNXGParameterUseDefaultValuePropertySpecifier();
                return sUseDefaultValueSpecifier;
            }
        }

        public virtual IPropertyValueAccessor UseDefaultValueAccessor => GetPropertyAccessor(UseDefaultValueSpecifier);

        public static IPropertySpecifier PassAsBinaryStringSpecifier
        {
            get
            {
                if (sPassAsBinaryStringSpecifier == null)
                    sPassAsBinaryStringSpecifier = new LabVIEWNXGParameterPassAsBinaryStringPropertySpecifier();
                return sPassAsBinaryStringSpecifier;
            }
        }

        public virtual IPropertyValueAccessor PassAsBinaryStringAccessor => GetPropertyAccessor(PassAsBinaryStringSpecifier);

        /// <summary>
        /// Method specifiers use the same lazy static pattern, but their properties are private and
        /// typed to the concrete class, so only the invoker properties expose them. Of the eight,
        /// this one and ExprClusterTypeMismatch go to non-modifying invokers, and the other six go
        /// to modifying ones.
        /// </summary>
        static LabVIEWNXGParameterGetDefaultArrayDimensionSizeMethodSpecifier GetDefaultArrayDimensionSizeSpecifier
        {
            get
            {
                if (sGetDefaultArrayDimensionSizeSpecifier == null)
                    sGetDefaultArrayDimensionSizeSpecifier = new LabVIEWNXGParameterGetDefaultArrayDimensionSizeMethodSpecifier();
                return sGetDefaultArrayDimensionSizeSpecifier;
            }
        }

        /// <summary>
        /// Wraps the shared specifier in a NonModifyingMethodInvoker that the base creates for this
        /// parameter.
        /// </summary>
        public virtual NonModifyingMethodInvoker GetDefaultArrayDimensionSizeInvoker => GetNonModifyingMethodInvoker(GetDefaultArrayDimensionSizeSpecifier);

        static LabVIEWNXGParameterUpdateClusterMappingMethodSpecifier UpdateClusterMappingSpecifier
        {
            get
            {
                if (sUpdateClusterMappingSpecifier == null)
                    sUpdateClusterMappingSpecifier = new LabVIEWNXGParameterUpdateClusterMappingMethodSpecifier();
                return sUpdateClusterMappingSpecifier;
            }
        }

        /// <summary>
        /// Wrapped by GetModifyingMethodInvoker, as are the dialog, create, delete and insert
        /// invokers below.
        /// </summary>
        public virtual ModifyingMethodInvoker UpdateClusterMappingInvoker => GetModifyingMethodInvoker(UpdateClusterMappingSpecifier);

        static LabVIEWNXGParameterDisplayCreateCustomDataTypeDialogMethodSpecifier DisplayCreateCustomDataTypeDialogSpecifier
        {
            get
            {
                if (sDisplayCreateCustomDataTypeDialogSpecifier == null)
                    sDisplayCreateCustomDataTypeDialogSpecifier = new LabVIEWNXGParameterDisplayCreateCustomDataTypeDialogMethodSpecifier();
                return sDisplayCreateCustomDataTypeDialogSpecifier;
            }
        }

        public virtual ModifyingMethodInvoker DisplayCreateCustomDataTypeDialogInvoker => GetModifyingMethodInvoker(DisplayCreateCustomDataTypeDialogSpecifier);

        static LabVIEWNXGParameterCreateDefaultArrayElementsMethodSpecifier CreateDefaultArrayElementsSpecifier
        {
            get
            {
                if (sCreateDefaultArrayElementsSpecifier == null)
                    sCreateDefaultArrayElementsSpecifier = new LabVIEWNXGParameterCreateDefaultArrayElementsMethodSpecifier();
                return sCreateDefaultArrayElementsSpecifier;
            }
        }

        public virtual ModifyingMethodInvoker CreateDefaultArrayElementsInvoker => GetModifyingMethodInvoker(CreateDefaultArrayElementsSpecifier);

        static LabVIEWNXGParameterDeleteArrayElementsMethodSpecifier DeleteArrayElementsSpecifier
        {
            get
            {
                if (sDeleteArrayElementsSpecifier == null)
                    sDeleteArrayElementsSpecifier = new LabVIEWNXGParameterDeleteArrayElementsMethodSpecifier();
                return sDeleteArrayElementsSpecifier;
            }
        }

        /// <summary>
        /// DeleteArrayElements and DeleteArrayElement are separate specifiers, each with its own
        /// static cache and invoker.
        /// </summary>
        public virtual ModifyingMethodInvoker DeleteArrayElementsInvoker => GetModifyingMethodInvoker(DeleteArrayElementsSpecifier);

        static LabVIEWNXGParameterDeleteArrayElementMethodSpecifier DeleteArrayElementSpecifier
        {
            get
            {
                if (sDeleteArrayElementSpecifier == null)
                    sDeleteArrayElementSpecifier = new LabVIEWNXGParameterDeleteArrayElementMethodSpecifier();
                return sDeleteArrayElementSpecifier;
            }
        }

        public virtual ModifyingMethodInvoker DeleteArrayElementInvoker => GetModifyingMethodInvoker(DeleteArrayElementSpecifier);

        static LabVIEWNXGParameterInsertArrayElementMethodSpecifier InsertArrayElementSpecifier
        {
            get
            {
                if (sInsertArrayElementSpecifier == null)
                    sInsertArrayElementSpecifier = new LabVIEWNXGParameterInsertArrayElementMethodSpecifier();
                return sInsertArrayElementSpecifier;
            }
        }

        public virtual ModifyingMethodInvoker InsertArrayElementInvoker => GetModifyingMethodInvoker(InsertArrayElementSpecifier);

        static LabVIEWNXGParameterExprClusterTypeMismatchMethodSpecifier ExprClusterTypeMismatchSpecifier
        {
            get
            {
                if (sExprClusterTypeMismatchSpecifier == null)
                    sExprClusterTypeMismatchSpecifier = new LabVIEWNXGParameterExprClusterTypeMismatchMethodSpecifier();
                return sExprClusterTypeMismatchSpecifier;
            }
        }

        /// <summary>
        /// The second non-modifying invoker; it uses the same base call as
        /// GetDefaultArrayDimensionSizeInvoker.
        /// </summary>
        public virtual NonModifyingMethodInvoker ExprClusterTypeMismatchInvoker => GetNonModifyingMethodInvoker(ExprClusterTypeMismatchSpecifier);

        /// <summary>
        /// Created on first read, with a lookup string formed by appending .ArrayOrClusterElements
        /// to this parameter's own, and with this accessor as the third argument. For a lookup
        /// string P, the elements resolve under P.ArrayOrClusterElements. The collection is then
        /// reused, and DoClearCachedData clears its cache.
        /// </summary>
        public virtual LabVIEWNXGParametersCollection Elements
        {
            get
            {
                if (mElements == null)
                    mElements = new LabVIEWNXGParametersCollection(mStepCollection, mParameterLookupString + ".ArrayOrClusterElements", this);

                return mElements;
            }
        }

        /// <summary>
        /// Built on first read. A SubPropertyPropertySource rooted at this accessor with the
        /// relative path ComplexParts.Real feeds a LabVIEWNXGComplexPartParameterAccessor, which
        /// also receives this accessor and the same path. The result is cached in a field and typed
        /// as LabVIEWNXGParameterAccessor, so callers use the same members as for any other
        /// parameter.
        /// </summary>
        public virtual LabVIEWNXGParameterAccessor ComplexRealPartAccessor
        {
            get
            {
                if (mComplexRealPartParameterAccessor is null)
                {
                    PropertySource complexRealPartPropertySource = new SubPropertyPropertySource(this, "ComplexParts.Real");
                    mComplexRealPartParameterAccessor = new LabVIEWNXGComplexPartParameterAccessor(this, "ComplexParts.Real", mStepCollection, complexRealPartPropertySource);
                }
                return mComplexRealPartParameterAccessor;
            }
        }

        /// <summary>
        /// Built the same way as the real part, with the path ComplexParts.Imaginary and its own
        /// cache field.
        /// </summary>
        public virtual LabVIEWNXGParameterAccessor ComplexImaginaryPartAccessor
        {
            get
            {
                if (mComplexImaginaryParameterAccessor is null)
                {
                    PropertySource complexImaginaryPartPropertySource = new SubPropertyPropertySource(this, "ComplexParts.Imaginary");
                    mComplexImaginaryParameterAccessor = new LabVIEWNXGComplexPartParameterAccessor(this, "ComplexParts.Imaginary", mStepCollection, complexImaginaryPartPropertySource);
                }
                return mComplexImaginaryParameterAccessor;
            }
        }

        /// <summary>
        /// Clears the base cache first, then the cached data of the element collection and of each
        /// complex-part accessor, so child accessors are refreshed together with this parameter.
        /// </summary>
        protected override void DoClearCachedData()
        {
            base.DoClearCachedData();

            if (!(Elements is null)) Elements.ClearCachedData();
            // The complex parts are checked through their fields, so a part that was never
            // requested is not created just to be cleared.
            if (!(mComplexRealPartParameterAccessor is null)) mComplexRealPartParameterAccessor.ClearCachedData();
            if (!(mComplexImaginaryParameterAccessor is null)) mComplexImaginaryParameterAccessor.ClearCachedData();
        }

        /// <summary>
        /// These static caches back the specifier properties. Each starts null, is set on first
        /// read, and is then shared by every LabVIEWNXGParameterAccessor instance.
        /// </summary>
        private static IPropertySpecifier sArrayDimensionsSpecifier;
        private static IPropertySpecifier sCategorySpecifier;
        private static IPropertySpecifier sDefaultValueSpecifier;
        private static IPropertySpecifier sDirectionSpecifier;
        private static IPropertySpecifier sParameterCaptionSpecifier;
        private static IPropertySpecifier sTypeSpecifier;
        private static IPropertySpecifier sTypeDisplayStringSpecifier;
        private static IPropertySpecifier sWireRequirementSpecifier;
        private static IPropertySpecifier sValidEvaluationTypesSpecifier;
        private static IPropertySpecifier sEnumValuesSpecifier;
        private static IPropertySpecifier sPartiallySpecifiedSpecifier;
        private static IPropertySpecifier sDescriptionSpecifier;
        private static IPropertySpecifier sValueExprSpecifier;
        private static IPropertySpecifier sUseDefaultValueSpecifier;
        private static IPropertySpecifier sPassAsBinaryStringSpecifier;
        /// <summary>
        /// Method specifier caches, typed to their concrete classes to match the private specifier
        /// properties above.
        /// </summary>
        private static LabVIEWNXGParameterGetDefaultArrayDimensionSizeMethodSpecifier sGetDefaultArrayDimensionSizeSpecifier;
        private static LabVIEWNXGParameterUpdateClusterMappingMethodSpecifier sUpdateClusterMappingSpecifier;
        private static LabVIEWNXGParameterDisplayCreateCustomDataTypeDialogMethodSpecifier sDisplayCreateCustomDataTypeDialogSpecifier;
        private static LabVIEWNXGParameterCreateDefaultArrayElementsMethodSpecifier sCreateDefaultArrayElementsSpecifier;
        private static LabVIEWNXGParameterDeleteArrayElementsMethodSpecifier sDeleteArrayElementsSpecifier;
        private static LabVIEWNXGParameterDeleteArrayElementMethodSpecifier sDeleteArrayElementSpecifier;
        private static LabVIEWNXGParameterInsertArrayElementMethodSpecifier sInsertArrayElementSpecifier;
        private static LabVIEWNXGParameterExprClusterTypeMismatchMethodSpecifier sExprClusterTypeMismatchSpecifier;
        /// <summary>
        /// The element collection stays null until Elements is first read.
        /// </summary>
        private LabVIEWNXGParametersCollection mElements;
        /// <summary>
        /// Owning collection from the constructor; it is null for an accessor created without one.
        /// </summary>
        private LabVIEWNXGParametersCollection mParentParameterCollection;
        /// <summary>
        /// Complex part accessors, built on demand by ComplexRealPartAccessor and
        /// ComplexImaginaryPartAccessor, and cleared, when present, in DoClearCachedData.
        /// </summary>
        private LabVIEWNXGParameterAccessor mComplexRealPartParameterAccessor;
        private LabVIEWNXGParameterAccessor mComplexImaginaryParameterAccessor;
    }
}
