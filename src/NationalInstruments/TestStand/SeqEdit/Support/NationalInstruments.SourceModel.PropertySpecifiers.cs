/*
 * Gives the sequence editor read and write access to LabVIEW NXG and LabVIEW parameters of steps
 * through three kinds of class. Specifier classes each read one field of a parameter object, and a
 * few of them also write the field, report a default and take undo snapshots. A collection and
 * accessor pair builds one accessor per parameter index. A counter finds a step's parameter list
 * by a lookup string, counts it and fetches entries by offset. Each specifier is created once in a
 * static field and paired with a particular parameter by the inherited GetPropertyAccessor,
 * GetModifyingMethodInvoker or GetNonModifyingMethodInvoker helpers. Nested parameters form a
 * tree: an accessor's Elements collection gets that accessor as its parent, complex values get
 * separate real and imaginary accessors, and clearing cached data on an accessor carries down into
 * these children.
 */
using System;

using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Provides the Description property specifier for a LabVIEWNXGParameter.
    /// </summary>
    public class LabVIEWNXGParameterDescriptionPropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Passes null to the base specifier constructor. The EnumValues, ValidEvaluationTypes and
        /// ArrayDimensions specifiers do the same, while the other specifiers pass one or more
        /// names; those names are not read anywhere in this file.
        /// </summary>
        public LabVIEWNXGParameterDescriptionPropertySpecifier()
            : base(null)
        {
        }

        /// <summary>
        /// Resolves paramObject to the NXG parameter through the inherited GetLabVIEWNXGParameter
        /// helper and returns Description as an object. Every specifier in this file reads its
        /// field this same way, fresh on each call, and keeps no copy of the value.
        /// </summary>
        public virtual object GetValue(object paramObject)
        {
            return GetLabVIEWNXGParameter(paramObject).Description;
        }

        /// <summary>
        /// No default is supplied for this read-only value. The editable specifiers below,
        /// PassAsBinaryString, UseDefaultValue and ValueExpr, instead read their default from the
        /// parameter's type.
        /// </summary>
        public virtual object GetDefaultValue(object paramObject)
        {
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object paramObject)
        {
            //User should not be able to change this value
            return false;
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }


    /// <summary>
    /// Provides the Direction property specifier for a LabVIEWNXGParameter.
    /// </summary>
    public class LabVIEWNXGParameterDirectionPropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Hands only the single name Direction to the base specifier.
        /// </summary>
        public LabVIEWNXGParameterDirectionPropertySpecifier()
            : base("Direction")
        {
        }

        public virtual object GetValue(object paramObject)
        {
            // Direction comes back boxed into object if it is a value type, so callers must cast
            // it back to the parameter's own property type.
            return GetLabVIEWNXGParameter(paramObject).Direction;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object paramObject)
        {
            //User should not be able to change this value
            return false;
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Provides the EnumValues property specifier for a LabVIEWNXGParameter.
    /// </summary>
    public class LabVIEWNXGParameterEnumValuesPropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Like Description, this passes null to the base constructor instead of a name.
        /// </summary>
        public LabVIEWNXGParameterEnumValuesPropertySpecifier()
            : base(null)
        {
        }

        public virtual object GetValue(object paramObject)
        {
            // Returns the EnumValues object exactly as the NXG parameter exposes it; this
            // specifier does no conversion or copying of its own.
            return GetLabVIEWNXGParameter(paramObject).EnumValues;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object paramObject)
        {
            //User should not be able to change this value
            return false;
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Provides the ParameterCaption property specifier for a LabVIEWNXGParameter.
    /// </summary>
    public class LabVIEWNXGParameterParameterCaptionPropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Passes two names, Caption and Label, to the base specifier; how several names are used
        /// is decided by LabVIEWNXGParameterPropertySpecifier.
        /// </summary>
        public LabVIEWNXGParameterParameterCaptionPropertySpecifier()
            : base("Caption", "Label")
        {
        }

        public virtual object GetValue(object paramObject)
        {
            // The caption is read from ParameterCaption on the resolved NXG parameter at every
            // call, so a renamed parameter shows its new caption without any cache being cleared
            // here.
            return GetLabVIEWNXGParameter(paramObject).ParameterCaption;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object paramObject)
        {
            // User should not be able to change this value
            return false;
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Provides the PartiallySpecified property specifier for a LabVIEWNXGParameter.
    /// </summary>
    public class LabVIEWNXGParameterPartiallySpecifiedPropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Passes the single name PartiallySpecified, which matches the property read by GetValue
        /// below.
        /// </summary>
        public LabVIEWNXGParameterPartiallySpecifiedPropertySpecifier()
            : base("PartiallySpecified")
        {
        }

        public virtual object GetValue(object paramObject)
        {
            // The PartiallySpecified flag is read live on each call; this specifier holds no
            // state, so one shared instance can serve every parameter.
            return GetLabVIEWNXGParameter(paramObject).PartiallySpecified;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object paramObject)
        {
            //User should not be able to change this value
            return false;
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Provides the PassAsBinaryString property specifier for a LabVIEWNXGParameter.
    /// </summary>
    public class LabVIEWNXGParameterPassAsBinaryStringPropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Passes StringPassing and DisplayType. DisplayType is also the only name given by the
        /// TypeDisplayString specifier, so the two specifiers share that name.
        /// </summary>
        public LabVIEWNXGParameterPassAsBinaryStringPropertySpecifier()
                : base("StringPassing", "DisplayType")
        {
        }

        /// <summary>
        /// Current per-parameter setting, returned boxed; it is also what GetStateForUndo captures
        /// below.
        /// </summary>
        public virtual object GetValue(object paramObject)
        {
            return GetLabVIEWNXGParameter(paramObject).PassAsBinaryString;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            // The default comes from the parameter's type through GetLabVIEWNXGParameterType
            // rather than from a constant, so GetValue and GetDefaultValue can differ when the
            // step's parameter has been set away from its type.
            return GetLabVIEWNXGParameterType(paramObject).PassAsBinaryString;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            // The unboxing cast needs a boxed bool: a null newValue raises NullReferenceException
            // and any other type raises InvalidCastException, in both cases before the parameter
            // is touched.
            GetLabVIEWNXGParameter(paramObject).PassAsBinaryString = (bool)newValue;
        }

        public virtual bool IsEditable(object paramObject)
        {
            // Unlike the read-only specifiers, which return false outright, this one leaves the
            // decision to the inherited IsPropertyEditable check for the given parameter object.
            return IsPropertyEditable(paramObject);
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            // The undo snapshot is simply the current boxed bool. For example, if true is captured
            // before an edit to false, RestoreStateForUndo later writes true back through
            // SetValue.
            return GetValue(paramObject);
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            // Goes through SetValue, so stateObject must be a boxed bool under the same cast rule.
            SetValue(paramObject, stateObject);
        }
    }


    /// <summary>
    /// Encapsulates a collection of parameters that are to be accessed using .NET
    /// </summary>
    public class LabVIEWNXGParametersCollection : ParametersCollectionBase
    {
        /// <summary>
        /// Accessor that owns this collection as its element list. It stays null when the
        /// two-argument constructor is used, which makes Parent return null.
        /// </summary>
        private LabVIEWNXGParameterAccessor mParentParameterAccessor;


        /// <summary>
        /// Builds a collection with no parent. The base gets a new LabVIEWNXGParameterCounter over
        /// the same step collection and lookup string, so counting and fetching use the same path
        /// this collection was given.
        /// </summary>
        public LabVIEWNXGParametersCollection(StepCollectionBase stepCollection, string parametersLookupString)
                : base(stepCollection, parametersLookupString, new LabVIEWNXGParameterCounter(stepCollection, parametersLookupString))
        {
        }

        /// <summary>
        /// And indexer that returns the parameter accessor wrapping the LabVIEWNXG parameter as the specified index.
        /// </summary>
        /// <param name="index">The index at which the parameter accessor should be returned.</param>
        /// <returns>The parameter accessor at the given index.</returns>
        public virtual LabVIEWNXGParameterAccessor this[int index]
        {
            get
            {
                // GetParameterAccessor comes from the base. The as-cast yields null instead of
                // throwing if the stored accessor is not an NXG accessor, but
                // CreateParameterAccessor below only ever builds LabVIEWNXGParameterAccessor
                // objects.
                return GetParameterAccessor(index) as LabVIEWNXGParameterAccessor;
            }
        }

        /// <summary>
        /// Same as the two-argument constructor, except that it records the owning accessor so that
        /// element accessors can reach the parameter above them.
        /// </summary>
        public LabVIEWNXGParametersCollection(StepCollectionBase stepCollection, string parametersLookupString, LabVIEWNXGParameterAccessor parentParameterAccessor)
                : base(stepCollection, parametersLookupString, new LabVIEWNXGParameterCounter(stepCollection, parametersLookupString))
        {
            // This is the only place the parent is set; there is no setter, so the parent is fixed
            // for the collection's lifetime.
            mParentParameterAccessor = parentParameterAccessor;
        }

        public virtual LabVIEWNXGParameterAccessor Parent
        {
            get
            {
                // Null for collections built with the two-argument constructor.
                return mParentParameterAccessor;
            }
        }

        /// <summary>
        /// Creates and returns a parameter accessor at the specified index. Derived classes that override this
        /// method must never return null.
        /// </summary>
        /// <param name="parameterIndex">The zero-based index of the parameter.</param>
        /// <returns>Parameter accessor at the specified index.</returns>
        protected override ParameterAccessorBase CreateParameterAccessor(int parameterIndex)
        {
            // Each accessor receives its zero-based index, the shared step collection, the
            // per-index lookup string and property source from the inherited helpers, and this
            // collection so it can find its parent. The base summary requires that this never
            // returns null, and a new object is always returned here.
            return new LabVIEWNXGParameterAccessor(parameterIndex, StepCollection, GetParameterLookupString(parameterIndex), GetPropertySource(parameterIndex), this);
        }

        protected override ArrayElementAccessor CreateArrayElementAccessor(string arrayLookupString)
        {
            // Array elements get an NXG-specific element accessor bound to the given array lookup
            // string and to this collection.
            return new LabVIEWNXGElementsArrayElementAccessor(arrayLookupString, this);
        }
    }

    /// <summary>
    /// Provides the TypeDisplayString property specifier for a LabVIEWNXGParameter.
    /// </summary>
    public class LabVIEWNXGParameterTypeDisplayStringPropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// DisplayType is the only name passed here; the PassAsBinaryString specifier passes it
        /// too, as its second name.
        /// </summary>
        public LabVIEWNXGParameterTypeDisplayStringPropertySpecifier()
                : base("DisplayType")
        {
        }

        public virtual object GetValue(object paramObject)
        {
            // Returns the display string exactly as the NXG parameter reports it; this specifier
            // does no formatting of its own.
            return GetLabVIEWNXGParameter(paramObject).TypeDisplayString;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object paramObject)
        {
            // User should not be able to change this value
            return false;
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Provides the Type property specifier for a LabVIEWNXGParameter.
    /// </summary>
    public class LabVIEWNXGParameterTypePropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Passes three names, NumType, ClusterType and ReferenceType, to the base specifier; only
        /// the one Type property is read below.
        /// </summary>
        public LabVIEWNXGParameterTypePropertySpecifier()
            : base("NumType", "ClusterType", "ReferenceType")
        {
        }

        public virtual object GetValue(object paramObject)
        {
            // Type is returned as an object; with no default and no setter, callers can only read
            // it.
            return GetLabVIEWNXGParameter(paramObject).Type;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object paramObject)
        {
            // User should not be able to change this value
            return false;
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Provides the UseDefaultValue property specifier for a LabVIEWNXGParameter.
    /// </summary>
    public class LabVIEWNXGParameterUseDefaultValuePropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// The name passed is UseDefaultValues in the plural, while the property read and written
        /// below is UseDefaultValue.
        /// </summary>
        public LabVIEWNXGParameterUseDefaultValuePropertySpecifier()
            : base("UseDefaultValues")
        {
        }

        public virtual object GetValue(object paramObject)
        {
            return GetLabVIEWNXGParameter(paramObject).UseDefaultValue;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            // As with PassAsBinaryString, the default is taken from the parameter's type, so the
            // type's setting decides what counts as unchanged.
            return GetLabVIEWNXGParameterType(paramObject).UseDefaultValue;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            // newValue must be a boxed bool: null or any other type throws from the cast before
            // anything is written.
            GetLabVIEWNXGParameter(paramObject).UseDefaultValue = (bool)newValue;
        }

        public virtual bool IsEditable(object paramObject)
        {
            // Editability comes from the inherited per-parameter check rather than a fixed answer.
            return IsPropertyEditable(paramObject);
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            // The snapshot is the boxed current flag, and RestoreStateForUndo sends it back
            // through SetValue, so the captured and restored values are the same type.
            return GetValue(paramObject);
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            SetValue(paramObject, stateObject);
        }
    }


    /// <summary>
    /// Provides the ValidEvaluationTypes property specifier for a LabVIEWNXGParameter.
    /// </summary>
    public class LabVIEWNXGParameterValidEvaluationTypesPropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Passes null to the base specifier, like Description and EnumValues.
        /// </summary>
        public LabVIEWNXGParameterValidEvaluationTypesPropertySpecifier()
            : base(null)
        {
        }

        public virtual object GetValue(object paramObject)
        {
            // Returns the ValidEvaluationTypes object as the parameter exposes it; no default is
            // supplied for it and it has no setter.
            return GetLabVIEWNXGParameter(paramObject).ValidEvaluationTypes;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object paramObject)
        {
            //User should not be able to change this value
            return false;
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Provides the ValueExpr property specifier for a LabVIEWNXGParameter.
    /// </summary>
    public class LabVIEWNXGParameterValueExprPropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Passes ArgumentValue and ArgumentDisplayValue, the two names tied to the expression this
        /// specifier edits.
        /// </summary>
        public LabVIEWNXGParameterValueExprPropertySpecifier()
                : base("ArgumentValue", "ArgumentDisplayValue")
        {
        }

        public virtual object GetValue(object paramObject)
        {
            // The expression text currently stored on the NXG parameter.
            return GetLabVIEWNXGParameter(paramObject).ValueExpr;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            // The default expression comes from the parameter's type, so an unedited argument
            // matches this value.
            return GetLabVIEWNXGParameterType(paramObject).ValueExpr;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            // The string cast lets null through to the ValueExpr setter, but any non-string
            // newValue throws InvalidCastException.
            GetLabVIEWNXGParameter(paramObject).ValueExpr = (string)newValue;
        }

        public virtual bool IsEditable(object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            // Unlike the bool specifiers, the undo snapshot is taken by the inherited
            // GetPropertyObjectValues rather than by GetValue. Its shape is therefore defined by
            // the base class, and it must be restored only by the matching
            // SetPropertyObjectValues.
            return GetPropertyObjectValues(paramObject);
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            // Restores through the base helper rather than SetValue, so the string cast in
            // SetValue plays no part in undo.
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }

    /// <summary>
    /// Provides the WireRequirement property specifier for a LabVIEWNXGParameter.
    /// </summary>
    public class LabVIEWNXGParameterWireRequirementPropertySpecifier : LabVIEWNXGParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Passes WireRequirement, which matches the property read by GetValue below.
        /// </summary>
        public LabVIEWNXGParameterWireRequirementPropertySpecifier()
            : base("WireRequirement")
        {
        }

        public virtual object GetValue(object paramObject)
        {
            // Read only: this specifier supplies no default and reports IsEditable as false.
            return GetLabVIEWNXGParameter(paramObject).WireRequirement;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object paramObject)
        {
            //User should not be able to change this value
            return false;
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Wraps one LabVIEW parameter of a step. Its fields are exposed as property value accessors
    /// and its operations as method invokers, and it owns child accessors, built on demand, for its
    /// ArrayClusterEls list and for its real and imaginary complex parts.
    /// </summary>
    public class LabVIEWParameterAccessor : ParameterAccessorBase
    {
        // Specifiers
        private static IPropertySpecifier sPassAsBinaryStringSpecifier;
        /// <summary>
        /// Every static specifier field is shared by all accessor instances and stays null until
        /// its matching static property first creates it.
        /// </summary>
        private static IPropertySpecifier sTypeDisplayStringSpecifier;
        private static LabVIEWParameterDeleteArrayElementMethodSpecifier sDeleteArrayElementSpecifier;
        private static IPropertySpecifier sArrayDimensionsSpecifier;
        private static LabVIEWParameterUpdateClusterMappingMethodSpecifier sUpdateClusterMappingSpecifier;
        private static IPropertySpecifier sValueExprSpecifier;
        private static LabVIEWParameterExprClusterTypeMismatchMethodSpecifier sExprClusterTypeMismatchSpecifier;
        private static IPropertySpecifier sCategorySpecifier;
        private static IPropertySpecifier sWireRequirementSpecifier;
        private static IPropertySpecifier sParameterCaptionSpecifier;
        private static LabVIEWParameterDeleteArrayElementsMethodSpecifier sDeleteArrayElementsSpecifier;
        private static LabVIEWParameterCreateDefaultArrayElementsMethodSpecifier sCreateDefaultArrayElementsSpecifier;
        private static LabVIEWParameterGetDefaultArrayDimensionSizeMethodSpecifier sGetDefaultArrayDimensionSizeSpecifier;
        private static IPropertySpecifier sTypeSpecifier;
        private static LabVIEWParameterInsertArrayElementMethodSpecifier sInsertArrayElementSpecifier;
        /// <summary>
        /// Created on the first read of Elements and then reused by this accessor.
        /// </summary>
        private LabVIEWParametersCollection mElements;
        private static IPropertySpecifier sDirectionSpecifier;
        private static IPropertySpecifier sValidEvaluationTypesSpecifier;
        private static IPropertySpecifier sDefaultValueSpecifier;
        private static LabVIEWParameterDisplayCreateCustomDataTypeDialogMethodSpecifier sDisplayCreateCustomDataTypeDialogSpecifier;
        private static IPropertySpecifier sEnumValuesSpecifier;
        private static IPropertySpecifier sPartiallySpecifiedSpecifier;
        /// <summary>
        /// Collection that created this accessor. It may be null, and ParentParameter checks for
        /// that.
        /// </summary>
        private LabVIEWParametersCollection mParentParameterCollection;
        private static IPropertySpecifier sUseDefaultValueSpecifier;
        /// <summary>
        /// Complex part accessors are built only on the first read of ComplexRealPartAccessor or
        /// ComplexImaginaryPartAccessor; until then they are null, and DoClearCachedData checks for
        /// that.
        /// </summary>
        private LabVIEWParameterAccessor mComplexRealPartParameterAccessor;
        private LabVIEWParameterAccessor mComplexImaginaryParameterAccessor;

        /// <summary>
        /// Keeps the parent collection; the index, step collection, lookup string and property
        /// source all go to the base.
        /// </summary>
        public LabVIEWParameterAccessor(int index, StepCollectionBase stepCollection, string parameterLookupString, IPropertySource propertySource, LabVIEWParametersCollection parentParameterCollection)
                : base(index, stepCollection, parameterLookupString, propertySource)
        {
            mParentParameterCollection = parentParameterCollection;
        }

        /// <summary>
        /// Gets the collection containing the parameter accessed by this object.
        /// </summary>
        /// <value>
        /// The collection that contains the parameter accessed by this object.
        /// </value>
        public virtual LabVIEWParametersCollection ParentCollection
        {
            get
            {
                return mParentParameterCollection;
            }
        }

        public virtual LabVIEWParameterAccessor ParentParameter
        {
            get
            {
                // Walks one level up through the collection that made this accessor. Elements
                // passes its owning accessor to the collection it builds, so element accessors
                // reach that owner here; without a collection the result is null.
                if (ParentCollection != null)
                {
                    return ParentCollection.Parent;
                }
                return null;
            }
        }

        #region LabVIEWParameterAccessor Specifier Accessors

        public static IPropertySpecifier ParameterCaptionSpecifier
        {
            get
            {
                // Created once on first access and then shared by every accessor. The parameter
                // object is passed into each specifier call, so one instance can serve all
                // parameters; each static specifier property below follows this pattern.
                if (sParameterCaptionSpecifier == null)
                {
                    sParameterCaptionSpecifier = new LabVIEWParameterParameterCaptionPropertySpecifier();
                }
                return sParameterCaptionSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ParameterCaptionAccessor
        {
            get
            {
                // The inherited GetPropertyAccessor pairs the shared specifier with this
                // accessor's parameter. Each XxxAccessor property below works the same way and
                // differs only in the specifier it passes.
                return GetPropertyAccessor(ParameterCaptionSpecifier);
            }
        }

        public static IPropertySpecifier ArrayDimensionsSpecifier
        {
            get
            {
                if (sArrayDimensionsSpecifier == null)
                {
                    // The ArrayDimensions specifier defined in this file is read-only: IsEditable
                    // returns false and no default is supplied.
                    sArrayDimensionsSpecifier = new LabVIEWParameterArrayDimensionsPropertySpecifier();
                }
                return sArrayDimensionsSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ArrayDimensionsAccessor
        {
            get
            {
                return GetPropertyAccessor(ArrayDimensionsSpecifier);
            }
        }

        public static IPropertySpecifier CategorySpecifier
        {
            get
            {
                if (sCategorySpecifier == null)
                {
                    // The Category specifier defined in this file passes Type and ArrayType to its
                    // base and is read-only as well.
                    sCategorySpecifier = new LabVIEWParameterCategoryPropertySpecifier();
                }
                return sCategorySpecifier;
            }
        }

        public virtual IPropertyValueAccessor CategoryAccessor
        {
            get
            {
                return GetPropertyAccessor(CategorySpecifier);
            }
        }

        public static IPropertySpecifier DefaultValueSpecifier
        {
            get
            {
                if (sDefaultValueSpecifier == null)
                {
                    sDefaultValueSpecifier = new LabVIEWParameterDefaultValuePropertySpecifier();
                }
                return sDefaultValueSpecifier;
            }
        }

        public virtual IPropertyValueAccessor DefaultValueAccessor
        {
            get
            {
                return GetPropertyAccessor(DefaultValueSpecifier);
            }
        }

        public static IPropertySpecifier DirectionSpecifier
        {
            get
            {
                if (sDirectionSpecifier == null)
                {
                    sDirectionSpecifier = new LabVIEWParameterDirectionPropertySpecifier();
                }
                return sDirectionSpecifier;
            }
        }

        public virtual IPropertyValueAccessor DirectionAccessor
        {
            get
            {
                return GetPropertyAccessor(DirectionSpecifier);
            }
        }

        public static IPropertySpecifier TypeSpecifier
        {
            get
            {
                if (sTypeSpecifier == null)
                {
                    sTypeSpecifier = new LabVIEWParameterTypePropertySpecifier();
                }
                return sTypeSpecifier;
            }
        }

        public virtual IPropertyValueAccessor TypeAccessor
        {
            get
            {
                // Value accessor over the shared Type specifier for this parameter.
                return GetPropertyAccessor(TypeSpecifier);
            }
        }

        public static IPropertySpecifier TypeDisplayStringSpecifier
        {
            get
            {
                if (sTypeDisplayStringSpecifier == null)
                {
                    sTypeDisplayStringSpecifier = new LabVIEWParameterTypeDisplayStringPropertySpecifier();
                }
                return sTypeDisplayStringSpecifier;
            }
        }

        public virtual IPropertyValueAccessor TypeDisplayStringAccessor
        {
            get
            {
                return GetPropertyAccessor(TypeDisplayStringSpecifier);
            }
        }


        public static IPropertySpecifier WireRequirementSpecifier
        {
            get
            {
                if (sWireRequirementSpecifier == null)
                {
                    sWireRequirementSpecifier = new LabVIEWParameterWireRequirementPropertySpecifier();
                }
                return sWireRequirementSpecifier;
            }
        }

        public virtual IPropertyValueAccessor WireRequirementAccessor
        {
            get
            {
                return GetPropertyAccessor(WireRequirementSpecifier);
            }
        }

        public static IPropertySpecifier ValidEvaluationTypesSpecifier
        {
            get
            {
                if (sValidEvaluationTypesSpecifier == null)
                {
                    sValidEvaluationTypesSpecifier = new LabVIEWParameterValidEvaluationTypesPropertySpecifier();
                }
                return sValidEvaluationTypesSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ValidEvaluationTypesAccessor
        {
            get
            {
                return GetPropertyAccessor(ValidEvaluationTypesSpecifier);
            }
        }

        public static IPropertySpecifier EnumValuesSpecifier
        {
            get
            {
                if (sEnumValuesSpecifier == null)
                {
                    sEnumValuesSpecifier = new LabVIEWParameterEnumValuesPropertySpecifier();
                }
                return sEnumValuesSpecifier;
            }
        }

        public virtual IPropertyValueAccessor EnumValuesAccessor
        {
            get
            {
                return GetPropertyAccessor(EnumValuesSpecifier);
            }
        }

        public static IPropertySpecifier PartiallySpecifiedSpecifier
        {
            get
            {
                if (sPartiallySpecifiedSpecifier == null)
                {
                    sPartiallySpecifiedSpecifier = new LabVIEWParameterPartiallySpecifiedPropertySpecifier();
                }
                return sPartiallySpecifiedSpecifier;
            }
        }

        public virtual IPropertyValueAccessor PartiallySpecifiedAccessor
        {
            get
            {
                return GetPropertyAccessor(PartiallySpecifiedSpecifier);
            }
        }

        public static IPropertySpecifier ValueExprSpecifier
        {
            get
            {
                if (sValueExprSpecifier == null)
                {
                    sValueExprSpecifier = new LabVIEWParameterValueExprPropertySpecifier();
                }
                return sValueExprSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ValueExprAccessor
        {
            get
            {
                // Value accessor for the parameter's expression, built from the shared ValueExpr
                // specifier.
                return GetPropertyAccessor(ValueExprSpecifier);
            }
        }

        public static IPropertySpecifier UseDefaultValueSpecifier
        {
            get
            {
                if (sUseDefaultValueSpecifier == null)
                {
                    sUseDefaultValueSpecifier = new LabVIEWParameterUseDefaultValuePropertySpecifier();
                }
                return sUseDefaultValueSpecifier;
            }
        }

        public virtual IPropertyValueAccessor UseDefaultValueAccessor
        {
            get
            {
                return GetPropertyAccessor(UseDefaultValueSpecifier);
            }
        }

        public static IPropertySpecifier PassAsBinaryStringSpecifier
        {
            get
            {
                if (sPassAsBinaryStringSpecifier == null)
                {
                    sPassAsBinaryStringSpecifier = new LabVIEWParameterPassAsBinaryStringPropertySpecifier();
                }
                return sPassAsBinaryStringSpecifier;
            }
        }

        public virtual IPropertyValueAccessor PassAsBinaryStringAccessor
        {
            get
            {
                // Value accessor for the PassAsBinaryString setting, built from the shared
                // specifier.
                return GetPropertyAccessor(PassAsBinaryStringSpecifier);
            }
        }

        #endregion

        #region LabVIEWParameterAccessor Method Specifier Invoker Accessors

        /// <summary>
        /// Method specifiers are private; outside code reaches them only through the public invoker
        /// properties, which bind them to this accessor's parameter.
        /// </summary>
        private static LabVIEWParameterGetDefaultArrayDimensionSizeMethodSpecifier GetDefaultArrayDimensionSizeSpecifier
        {
            get
            {
                if (sGetDefaultArrayDimensionSizeSpecifier == null)
                {
                    sGetDefaultArrayDimensionSizeSpecifier = new LabVIEWParameterGetDefaultArrayDimensionSizeMethodSpecifier();
                }
                return sGetDefaultArrayDimensionSizeSpecifier;
            }
        }

        public virtual NonModifyingMethodInvoker GetDefaultArrayDimensionSizeInvoker
        {
            get
            {
                // Of the eight method invokers here, only this one and
                // ExprClusterTypeMismatchInvoker use GetNonModifyingMethodInvoker; the other six
                // use GetModifyingMethodInvoker.
                return GetNonModifyingMethodInvoker(GetDefaultArrayDimensionSizeSpecifier);
            }
        }


        private static LabVIEWParameterUpdateClusterMappingMethodSpecifier UpdateClusterMappingSpecifier
        {
            get
            {
                if (sUpdateClusterMappingSpecifier == null)
                {
                    sUpdateClusterMappingSpecifier = new LabVIEWParameterUpdateClusterMappingMethodSpecifier();
                }
                return sUpdateClusterMappingSpecifier;
            }
        }

        public virtual ModifyingMethodInvoker UpdateClusterMappingInvoker
        {
            get
            {
                // Goes through the modifying invoker, in contrast to the two non-modifying ones.
                return GetModifyingMethodInvoker(UpdateClusterMappingSpecifier);
            }
        }

        private static LabVIEWParameterDisplayCreateCustomDataTypeDialogMethodSpecifier DisplayCreateCustomDataTypeDialogSpecifier
        {
            get
            {
                if (sDisplayCreateCustomDataTypeDialogSpecifier == null)
                {
                    sDisplayCreateCustomDataTypeDialogSpecifier = new LabVIEWParameterDisplayCreateCustomDataTypeDialogMethodSpecifier();
                }
                return sDisplayCreateCustomDataTypeDialogSpecifier;
            }
        }

        public virtual ModifyingMethodInvoker DisplayCreateCustomDataTypeDialogInvoker
        {
            get
            {
                return GetModifyingMethodInvoker(DisplayCreateCustomDataTypeDialogSpecifier);
            }
        }

        private static LabVIEWParameterCreateDefaultArrayElementsMethodSpecifier CreateDefaultArrayElementsSpecifier
        {
            get
            {
                if (sCreateDefaultArrayElementsSpecifier == null)
                {
                    sCreateDefaultArrayElementsSpecifier = new LabVIEWParameterCreateDefaultArrayElementsMethodSpecifier();
                }
                return sCreateDefaultArrayElementsSpecifier;
            }
        }

        public virtual ModifyingMethodInvoker CreateDefaultArrayElementsInvoker
        {
            get
            {
                // Goes through the modifying invoker, like every other array element operation in
                // this region.
                return GetModifyingMethodInvoker(CreateDefaultArrayElementsSpecifier);
            }
        }

        private static LabVIEWParameterDeleteArrayElementsMethodSpecifier DeleteArrayElementsSpecifier
        {
            get
            {
                if (sDeleteArrayElementsSpecifier == null)
                {
                    sDeleteArrayElementsSpecifier = new LabVIEWParameterDeleteArrayElementsMethodSpecifier();
                }
                return sDeleteArrayElementsSpecifier;
            }
        }

        public virtual ModifyingMethodInvoker DeleteArrayElementsInvoker
        {
            get
            {
                return GetModifyingMethodInvoker(DeleteArrayElementsSpecifier);
            }
        }

        private static LabVIEWParameterDeleteArrayElementMethodSpecifier DeleteArrayElementSpecifier
        {
            get
            {
                if (sDeleteArrayElementSpecifier == null)
                {
                    sDeleteArrayElementSpecifier = new LabVIEWParameterDeleteArrayElementMethodSpecifier();
                }
                return sDeleteArrayElementSpecifier;
            }
        }

        public virtual ModifyingMethodInvoker DeleteArrayElementInvoker
        {
            get
            {
                // DeleteArrayElement and DeleteArrayElements are separate specifiers and separate
                // invokers; each has its own static field.
                return GetModifyingMethodInvoker(DeleteArrayElementSpecifier);
            }
        }

        private static LabVIEWParameterInsertArrayElementMethodSpecifier InsertArrayElementSpecifier
        {
            get
            {
                if (sInsertArrayElementSpecifier == null)
                {
                    sInsertArrayElementSpecifier = new LabVIEWParameterInsertArrayElementMethodSpecifier();
                }
                return sInsertArrayElementSpecifier;
            }
        }

        public virtual ModifyingMethodInvoker InsertArrayElementInvoker
        {
            get
            {
                // InsertArrayElement also goes through the modifying invoker.
                return GetModifyingMethodInvoker(InsertArrayElementSpecifier);
            }
        }

        private static LabVIEWParameterExprClusterTypeMismatchMethodSpecifier ExprClusterTypeMismatchSpecifier
        {
            get
            {
                if (sExprClusterTypeMismatchSpecifier == null)
                {
                    sExprClusterTypeMismatchSpecifier = new LabVIEWParameterExprClusterTypeMismatchMethodSpecifier();
                }
                return sExprClusterTypeMismatchSpecifier;
            }
        }

        public virtual NonModifyingMethodInvoker ExprClusterTypeMismatchInvoker
        {
            get
            {
                // Goes through the non-modifying invoker, the same as
                // GetDefaultArrayDimensionSizeInvoker.
                return GetNonModifyingMethodInvoker(ExprClusterTypeMismatchSpecifier);
            }
        }

        #endregion

        public virtual LabVIEWParametersCollection Elements
        {
            get
            {
                if (mElements == null)
                {
                    // The child lookup string is this parameter's path with .ArrayClusterEls
                    // appended. For example, a path of P gives P.ArrayClusterEls. This accessor is
                    // passed as the collection's parent, which is what ParentParameter on the
                    // children reads.
                    mElements = new LabVIEWParametersCollection(mStepCollection, mParameterLookupString + ".ArrayClusterEls", this);
                }
                return mElements;
            }
        }

        public virtual LabVIEWParameterAccessor ComplexRealPartAccessor
        {
            get
            {
                if (mComplexRealPartParameterAccessor == null)
                {
                    // The property source is scoped to the ComplexParts.Real path beneath this
                    // accessor, and the same path string is given to the part accessor.
                    PropertySource paramPropertySource = new SubPropertyPropertySource(this, "ComplexParts.Real");
                    // The part accessor receives this accessor as its first argument and is kept
                    // in a field of type LabVIEWParameterAccessor, so callers can use it like any
                    // other parameter accessor.
                    mComplexRealPartParameterAccessor = new LabVIEWComplexPartParameterAccessor(this, "ComplexParts.Real", mStepCollection, paramPropertySource);
                }
                return mComplexRealPartParameterAccessor;
            }
        }
        public virtual LabVIEWParameterAccessor ComplexImaginaryPartAccessor
        {
            get
            {
                if (mComplexImaginaryParameterAccessor == null)
                {
                    // Same construction as the real part, but with the ComplexParts.Imaginary
                    // path.
                    PropertySource paramPropertySource = new SubPropertyPropertySource(this, "ComplexParts.Imaginary");
                    mComplexImaginaryParameterAccessor = new LabVIEWComplexPartParameterAccessor(this, "ComplexParts.Imaginary", mStepCollection, paramPropertySource);
                }
                return mComplexImaginaryParameterAccessor;
            }
        }

        /// <summary>
        /// Clears this accessor's cache and then carries the clear into every child it owns, so
        /// element and complex part accessors are not left with data read before the clear.
        /// </summary>
        protected override void DoClearCachedData()
        {
            // The base part is cleared before any of the children.
            base.DoClearCachedData();
            // The Elements property builds the collection on first read, so this step produces a
            // collection even if none was requested before and then clears it.
            if (Elements != null)
            {
                Elements.ClearCachedData();
            }
            // The complex part accessors are read through their fields, not their properties, so
            // parts that were never requested are not created here.
            if (mComplexRealPartParameterAccessor != null)
            {
                mComplexRealPartParameterAccessor.ClearCachedData();
            }
            if (mComplexImaginaryParameterAccessor != null)
            {
                mComplexImaginaryParameterAccessor.ClearCachedData();
            }
        }
    }

    /// <summary>
    /// Provides the ArrayDimensions property specifier for a LabVIEWParameter
    /// </summary>
    public class LabVIEWParameterArrayDimensionsPropertySpecifier : LabVIEWParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Passes null to the base constructor; ArrayDimensions needs no names there.
        /// </summary>
        public LabVIEWParameterArrayDimensionsPropertySpecifier()
                : base(null)
        {
        }

        public virtual object GetValue(object paramObject)
        {
            // Returns ArrayDimensions from the LabVIEW parameter resolved by the inherited
            // GetLabVIEWParameter helper.
            return GetLabVIEWParameter(paramObject).ArrayDimensions;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object paramObject)
        {
            // User should not be able to change this value
            return false;
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Provides the Category property specifier for a LabVIEWParameter
    /// </summary>
    public class LabVIEWParameterCategoryPropertySpecifier : LabVIEWParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Passes Type and ArrayType to the base specifier.
        /// </summary>
        public LabVIEWParameterCategoryPropertySpecifier()
            : base("Type", "ArrayType")
        {
        }

        public virtual object GetValue(object paramObject)
        {
            // Category is read from the LabVIEW parameter on each call; no default is supplied and
            // the value cannot be edited.
            return GetLabVIEWParameter(paramObject).Category;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return null;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual bool IsEditable(object paramObject)
        {
            // User should not be able to change this value
            return false;
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }

    /// <summary>
    /// Encapsulates cached pointers to a LabVIEW parameter counter.
    /// </summary>
    public class LabVIEWParameterCounter : ParameterCounterBase
    {
        /// <summary>
        /// Path of the parameter list relative to each step's property object; it is fixed at
        /// construction.
        /// </summary>
        string mParametersLookupString;
        /// <summary>
        /// The base receives only the step collection; the lookup string is kept here and used for
        /// every step.
        /// </summary>
        public LabVIEWParameterCounter(StepCollectionBase stepCollection, string parametersLookupString)
                : base(stepCollection)
        {
            mParametersLookupString = parametersLookupString;
        }

        private PropertyObject GetParameters(Step step)
        {
            // Looks up the parameter list fresh on every call using the stored lookup string.
            // Nothing is cached here, so each count and each fetch repeats the lookup.
            return step.AsPropertyObject().GetPropertyObject(mParametersLookupString, 0);
        }

        /// <summary>
        /// Gets the number of parameters in the provided step.
        /// </summary>
        /// <param name="step">The Step</param>
        /// <returns>The number of parameters in step.</returns>
        protected override int GetNumParameters(Step step)
        {
            // Number of elements in the looked-up list. For example, a list with three entries
            // gives 3, and valid indices for GetParameter are then 0 to 2.
            return GetParameters(step).GetNumElements();
        }

        /// <summary>
        /// Gets the parameter in the provided step at the given 0 based index.
        /// </summary>
        /// <param name="step">The step containing the parameter.</param>
        /// <param name="parameterIndex">The 0 based index of th parameter within the step.</param>
        /// <returns>An object that can be passed to the ParameterAccessorBase constructor.</returns>
        protected override object GetParameter(Step step, int parameterIndex)
        {
            // Fetches an entry by its zero-based offset in the same list that GetNumParameters
            // counts, so an index is valid only if it is below that count.
            return GetParameters(step).GetPropertyObjectByOffset(parameterIndex, 0);
        }

        protected override bool AreEquivalentParameters(object param1Object, object param2Object)
        {
            // Equivalence is delegated entirely to LabVIEWParameterComparer; this counter adds no
            // rules of its own.
            return LabVIEWParameterComparer.AreEquivalentParameters(param1Object, param2Object);
        }
    }
}
