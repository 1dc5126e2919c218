using System;
using System.Reflection;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Property specifier for <c>ValueExpr</c> and <c>ArgDisplayVal</c> property of LabVIEWParameter via ActiveXParameter.
    /// </summary>
    public class ActiveXParameterValueExprPropertySpecifier : ActiveXParameterPropertySpecifier, IPropertySpecifier
    {
        ///------------------------------------------------------------------
        /// <summary>
        /// Initializes a new instance of the <see cref="ActiveXParameterValueExprPropertySpecifier"/> class.
        /// </summary>
        /// ------------------------------------------------------------------
        public ActiveXParameterValueExprPropertySpecifier()
            : base("ArgVal", "ArgDisplayVal")
        {
        }
        /// Get the property of ValueExpr for the LabVIEWParameter.
        public virtual object GetValue(object paramObject)
        {
            // The value is read from the object that GetActiveXParameter maps paramObject to, not
            // necessarily paramObject itself.
            return GetActiveXParameter(paramObject).ValueExpr;
        }
        /// Get the default value for the LabVIEWParameter (this is the value in the type definition of the parameter).
        public virtual object GetDefaultValue(object paramObject)
        {
            // The default is taken from the type definition of the parameter, not from the current
            // instance.
            return GetActiveXParameterType(paramObject).ValueExpr;
        }
        /// Set the property of ValueExpr for the LabVIEWParameter.
        public virtual void SetValue(object paramObject, object newValue)
        {
            // Only null or a string is accepted. Other types throw InvalidCastException from the
            // cast.
            GetActiveXParameter(paramObject).ValueExpr = (string)newValue;
        }
        /// Gets a value indicating if the property is editable.
        public virtual bool IsEditable(object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }
        /// Gets a copy of the ActiveXParameter property object in it's original state before being changed.
        public virtual object GetStateForUndo(object paramObject)
        {
            // The undo state is the copy of the property object values, not the ValueExpr string,
            // so restore must receive this same object.
            return GetPropertyObjectValues(paramObject);
        }
        /// <summary>
        /// Sets the ActiveXParameter property object of ValueExpr and ArgDisplayVal.
        /// </summary>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            // stateObject must be the value produced by GetStateForUndo for the same parameter.
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }

    /// <summary>
    /// CommonCParameter accessor class.
    /// This class contains an accessor object for each of the CommonCParameter's
    /// properties plus an invoker object for each of its methods.
    /// </summary>
    public class CommonCParameterAccessor : ParameterAccessorBase
    {
        private static CommonCParameterNumericTypeParamIsCompatibleMethodSpecifier sNumericTypeParamIsCompatibleSpecifier;
        private static IPropertySpecifier sEnumTypeNameSpecifier;
        private static IPropertySpecifier sArrayDimensionsSpecifier;
        private static IPropertySpecifier sStructTypeSpecifier;
        private static IPropertySpecifier sValueExprSpecifier;
        private static IPropertySpecifier sStringBufferSizeExprSpecifier;
        private static IPropertySpecifier sUnknownInfoSpecifier;
        private static CommonCParameteCreateTypeMethodSpecifier sCreateTypeSpecifier;
        private static IPropertySpecifier sPassArrayElementBySpecifier;
        private static IPropertySpecifier sValidEvaluationTypesSpecifier;
        private static CommonCParameterEnumTypeParamIsCompatibleMethodSpecifier sEnumTypeParamIsCompatibleSpecifier;
        private static IPropertySpecifier sParameterNameSpecifier;
        private static IPropertySpecifier sEnumValuesSpecifier;
        private static IPropertySpecifier sSetErrorCodeSpecifier;
        private static IPropertySpecifier sPassSpecifier;
        private static IPropertySpecifier sResultActionSpecifier;
        private static CommonCParameteGetDllInfoTypeMethodSpecifier sGetDllInfoTypeSpecifier;
        private static CommonCParameterFixupUnknownInfoMethodSpecifier sFixupUnknownInfoSpecifier;
        private static IPropertySpecifier sDisplayValueExprSpecifier;

        /// Constructor.
        public CommonCParameterAccessor(int index, StepCollectionBase stepCollection, string parameterLookupString, IPropertySource propertySource) :
              base(index, stepCollection, parameterLookupString, propertySource)
        {
        }

        /// <summary>Gets the ArrayDimensions property specifier for the class.</summary>
        public static IPropertySpecifier ArrayDimensionsSpecifier
        {
            get
            {
                // Each specifier is created on first request and cached in a static field, so all
                // accessors of this class share one instance per property.
                if (sArrayDimensionsSpecifier == null)
                    sArrayDimensionsSpecifier = new CommonCParameterArrayDimensionsPropertySpecifier();

                return sArrayDimensionsSpecifier;
            }
        }

        /// <summary>Gets the ArrayDimensions property value accessor for the class.</summary>
        public virtual IPropertyValueAccessor ArrayDimensionsAccessor
        {
            get
            {
                // The accessor for this instance's parameter pairs the shared specifier with the
                // index and lookup string given to the constructor.
                return GetPropertyAccessor(ArrayDimensionsSpecifier);
            }
        }

        /// <summary>Gets the ParameterName property specifier for the class.</summary>
        public static IPropertySpecifier ParameterNameSpecifier
        {
            get
            {
                if (sParameterNameSpecifier == null)
                    sParameterNameSpecifier = new CommonCParameterParameterNamePropertySpecifier();

                return sParameterNameSpecifier;
            }
        }

        /// <summary>Gets the ParameterName property value accessor for the class.</summary>
        public virtual IPropertyValueAccessor ParameterNameAccessor
        {
            get
            {
                return GetPropertyAccessor(ParameterNameSpecifier);
            }
        }


        /// <summary>Gets the Pass property specifier for the class.</summary>
        public static IPropertySpecifier PassSpecifier
        {
            get
            {
                if (sPassSpecifier == null)
                    sPassSpecifier = new CommonCParameterPassPropertySpecifier();

                return sPassSpecifier;
            }
        }

        /// <summary>Gets the Pass property value accessor for the class.</summary>
        public virtual IPropertyValueAccessor PassAccessor
        {
            get
            {
                return GetPropertyAccessor(PassSpecifier);
            }
        }

        /// <summary>Gets the PassArrayElementBy property specifier for the class.</summary>
        public static IPropertySpecifier PassArrayElementBySpecifier
        {
            get
            {
                if (sPassArrayElementBySpecifier == null)
                    sPassArrayElementBySpecifier = new CommonCParameterPassArrayElementByPropertySpecifier();

                return sPassArrayElementBySpecifier;
            }
        }

        /// <summary>Gets the PassArrayElementBy property value accessor for the class.</summary>
        public virtual IPropertyValueAccessor PassArrayElementByAccessor
        {
            get
            {
                return GetPropertyAccessor(PassArrayElementBySpecifier);
            }
        }

        /// <summary>Gets the ResultAction property specifier for the class.</summary>
        public static IPropertySpecifier ResultActionSpecifier
        {
            get
            {
                if (sResultActionSpecifier == null)
                    sResultActionSpecifier = new CommonCParameterResultActionPropertySpecifier();

                return sResultActionSpecifier;
            }
        }

        /// <summary>Gets the ResultAction property value accessor for the class.</summary>
        public virtual IPropertyValueAccessor ResultActionAccessor
        {
            get
            {
                return GetPropertyAccessor(ResultActionSpecifier);
            }
        }

        /// <summary>Gets the StringBufferSizeExpr property specifier for the class.</summary>
        public static IPropertySpecifier StringBufferSizeExprSpecifier
        {
            get
            {
                if (sStringBufferSizeExprSpecifier == null)
                    sStringBufferSizeExprSpecifier = new CommonCParameterStringBufferSizeExprPropertySpecifier();

                return sStringBufferSizeExprSpecifier;
            }
        }

        /// <summary>Gets the StringBufferSizeExpr property value accessor for the class.</summary>
        public virtual IPropertyValueAccessor StringBufferSizeExprAccessor
        {
            get
            {
                return GetPropertyAccessor(StringBufferSizeExprSpecifier);
            }
        }

        /// <summary>Gets the StructType property specifier for the class.</summary>
        public static IPropertySpecifier StructTypeSpecifier
        {
            get
            {
                if (sStructTypeSpecifier == null)
                    sStructTypeSpecifier = new CommonCParameterStructTypePropertySpecifier();

                return sStructTypeSpecifier;
            }
        }

        /// <summary>Gets the StructType property value accessor for the class.</summary>
        public virtual IPropertyValueAccessor StructTypeAccessor
        {
            get
            {
                return GetPropertyAccessor(StructTypeSpecifier);
            }
        }

        /// <summary>Gets the UnknownInfo property specifier for the class.</summary>
        public static IPropertySpecifier UnknownInfoSpecifier
        {
            get
            {
                if (sUnknownInfoSpecifier == null)
                    sUnknownInfoSpecifier = new CommonCParameterUnknownInfoPropertySpecifier();

                return sUnknownInfoSpecifier;
            }
        }

        /// <summary>Gets the UnknownInfo property value accessor for the class.</summary>
        public virtual IPropertyValueAccessor UnknownInfoAccessor
        {
            get
            {
                return GetPropertyAccessor(UnknownInfoSpecifier);
            }
        }

        /// <summary>Gets the ValueExpr property specifier for the class.</summary>
        public static IPropertySpecifier ValueExprSpecifier
        {
            get
            {
                if (sValueExprSpecifier == null)
                    sValueExprSpecifier = new CommonCParameterValueExprPropertySpecifier();

                return sValueExprSpecifier;
            }
        }

        /// <summary>Gets the ValueExpr property value accessor for the class.</summary>
        public virtual IPropertyValueAccessor ValueExprAccessor
        {
            get
            {
                return GetPropertyAccessor(ValueExprSpecifier);
            }
        }

        /// <summary>Gets the SetErrorCode property specifier for the class.</summary>
        public static IPropertySpecifier SetErrorCodeSpecifier
        {
            get
            {
                if (sSetErrorCodeSpecifier == null)
                    sSetErrorCodeSpecifier = new CommonCParameterSetErrorCodePropertySpecifier();

                return sSetErrorCodeSpecifier;
            }
        }

        /// <summary>Gets the SetErrorCode property value accessor for the class.</summary>
        public virtual IPropertyValueAccessor SetErrorCodeAccessor
        {
            get
            {
                return GetPropertyAccessor(SetErrorCodeSpecifier);
            }
        }

        /// <summary>Gets the ValidEvaluationTypes property specifier for the class.</summary>
        public static IPropertySpecifier ValidEvaluationTypesSpecifier
        {
            get
            {
                if (sValidEvaluationTypesSpecifier == null)
                    sValidEvaluationTypesSpecifier = new CommonCParameterValidEvaluationTypesPropertySpecifier();

                return sValidEvaluationTypesSpecifier;
            }
        }

        /// <summary>Gets the ValidEvaluationTypes property value accessor for the class.</summary>
        public virtual IPropertyValueAccessor ValidEvaluationTypesAccessor
        {
            get
            {
                return GetPropertyAccessor(ValidEvaluationTypesSpecifier);
            }
        }

        /// <summary>Gets the EnumTypeName property specifier for the class.</summary>
        public static IPropertySpecifier EnumTypeNameSpecifier
        {
            get
            {
                if (sEnumTypeNameSpecifier == null)
                    sEnumTypeNameSpecifier = new CommonCParameterEnumTypeNamePropertySpecifier();

                return sEnumTypeNameSpecifier;
            }
        }

        /// <summary>Gets the EnumTypeName property value accessor for the class.</summary>
        public virtual IPropertyValueAccessor EnumTypeNameAccessor
        {
            get
            {
                return GetPropertyAccessor(EnumTypeNameSpecifier);
            }
        }

        /// <summary>Gets the EnumValues property specifier for the class.</summary>
        public static IPropertySpecifier EnumValuesSpecifier
        {
            get
            {
                if (sEnumValuesSpecifier == null)
                    sEnumValuesSpecifier = new CommonCParameterEnumValuesPropertySpecifier();

                return sEnumValuesSpecifier;
            }
        }

        /// <summary>Gets the EnumValues property value accessor for the class.</summary>
        public virtual IPropertyValueAccessor EnumValuesAccessor
        {
            get
            {
                return GetPropertyAccessor(EnumValuesSpecifier);
            }
        }

        /// <summary>Gets the DisplayValueExpr property specifier for the class.</summary>
        public static IPropertySpecifier DisplayValueExprSpecifier
        {
            get
            {
                if (sDisplayValueExprSpecifier == null)
                    sDisplayValueExprSpecifier = new CommonCParameterDisplayValueExprPropertySpecifier();

                return sDisplayValueExprSpecifier;
            }
        }

        /// <summary>Gets the DisplayValueExpr property value accessor for the class.</summary>
        public virtual IPropertyValueAccessor DisplayValueExprAccessor
        {
            get
            {
                return GetPropertyAccessor(DisplayValueExprSpecifier);
            }
        }


        /// <summary>Gets the EnumTypeParamIsCompatible method specifier for the class.</summary>
        private static CommonCParameterEnumTypeParamIsCompatibleMethodSpecifier EnumTypeParamIsCompatibleSpecifier
        {
            get
            {
                // The method specifiers are private. Callers reach them only through the public
                // invokers, which decide modifying versus non-modifying behaviour.
                if (sEnumTypeParamIsCompatibleSpecifier == null)
                    sEnumTypeParamIsCompatibleSpecifier = new CommonCParameterEnumTypeParamIsCompatibleMethodSpecifier();

                return sEnumTypeParamIsCompatibleSpecifier;
            }
        }

        /// <summary>Gets the EnumTypeParamIsCompatible method invoker for the class.</summary>
        public virtual NonModifyingMethodInvoker EnumTypeParamIsCompatibleInvoker
        {
            get
            {
                // Non-modifying, so a compatibility check through this invoker is not expected to
                // change the parameter or record undo state.
                return GetNonModifyingMethodInvoker(EnumTypeParamIsCompatibleSpecifier);
            }
        }
        /// <summary>Gets the NumericTypeParamIsCompatible method specifier for the class.</summary>
        private static CommonCParameterNumericTypeParamIsCompatibleMethodSpecifier NumericTypeParamIsCompatibleSpecifier
        {
            get
            {
                if (sNumericTypeParamIsCompatibleSpecifier == null)
                    sNumericTypeParamIsCompatibleSpecifier = new CommonCParameterNumericTypeParamIsCompatibleMethodSpecifier();

                return sNumericTypeParamIsCompatibleSpecifier;
            }
        }

        /// <summary>Gets the NumericTypeParamIsCompatible method invoker for the class.</summary>
        public virtual NonModifyingMethodInvoker NumericTypeParamIsCompatibleInvoker
        {
            get
            {
                // Non-modifying invoker, like the enum compatibility check.
                return GetNonModifyingMethodInvoker(NumericTypeParamIsCompatibleSpecifier);
            }
        }
        /// <summary>Gets the FixupUnknownInfo method specifier for the class.</summary>
        private static CommonCParameterFixupUnknownInfoMethodSpecifier FixupUnknownInfoSpecifier
        {
            get
            {
                if (sFixupUnknownInfoSpecifier == null)
                    sFixupUnknownInfoSpecifier = new CommonCParameterFixupUnknownInfoMethodSpecifier();

                return sFixupUnknownInfoSpecifier;
            }
        }

        /// <summary>Gets the FixupUnknownInfo method invoker for the class.</summary>
        public virtual ModifyingMethodInvoker FixupUnknownInfoInvoker
        {
            // This invoker is the only modifying one in this accessor. EnumTypeParamIsCompatible,
            // NumericTypeParamIsCompatible, CreateType and GetDllInfoType are all exposed through
            // non-modifying invokers.
            get
            {
                // The modifying invoker requires an IModifyingMethodSpecifier, so the field type
                // is cast here. If CommonCParameterFixupUnknownInfoMethodSpecifier ever stops
                // implementing that interface, this getter throws InvalidCastException at run time
                // rather than failing to compile.
                return GetModifyingMethodInvoker((IModifyingMethodSpecifier)FixupUnknownInfoSpecifier);
            }
        }

        /// <summary>Gets the CreateType method specifier for the class.</summary>
        private static CommonCParameteCreateTypeMethodSpecifier CreateTypeSpecifier
        {
            get
            {
                if (sCreateTypeSpecifier == null)
                    sCreateTypeSpecifier = new CommonCParameteCreateTypeMethodSpecifier();

                return sCreateTypeSpecifier;
            }
        }

        /// <summary>Gets the CreateType method invoker for the class.</summary>
        public virtual NonModifyingMethodInvoker CreateTypeInvoker
        {
            get
            {
                // CreateType goes through a non-modifying invoker even though it produces a type.
                return GetNonModifyingMethodInvoker(CreateTypeSpecifier);
            }
        }

        /// <summary>Gets the GetDllInfoType method specifier for the class.</summary>
        private static CommonCParameteGetDllInfoTypeMethodSpecifier GetDllInfoTypeSpecifier
        {
            get
            {
                if (sGetDllInfoTypeSpecifier == null)
                    sGetDllInfoTypeSpecifier = new CommonCParameteGetDllInfoTypeMethodSpecifier();

                return sGetDllInfoTypeSpecifier;
            }
        }

        /// <summary>Gets the GetDllInfoType method invoker for the class.</summary>
        public virtual NonModifyingMethodInvoker GetDllInfoTypeInvoker
        {
            get
            {
                // Non-modifying invoker for reading DLL type information.
                return GetNonModifyingMethodInvoker(GetDllInfoTypeSpecifier);
            }
        }


    }
    /// <summary>
    /// Property specifier for the ArrayDimensions property of the CommonCParameter.
    /// </summary>
    public class CommonCParameterArrayDimensionsPropertySpecifier : CommonCParameterPropertySpecifier, IPropertySpecifier
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterArrayDimensionsPropertySpecifier"/> class.
        /// </summary>
        public CommonCParameterArrayDimensionsPropertySpecifier()
            : base("ArrayDimensionsSize")
        {
        }

        /// <summary>
        /// Gets the property value from the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The ArrayDimensions value of the CommonCParameter.</returns>
        public virtual Object GetValue(Object paramObject)
        {
            return GetCommonCParameter(paramObject).ArrayDimensions;
        }

        /// <summary>
        /// Gets the property's default value from the CommonCParameter definition.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The ArrayDimensions value of the CommonCParameterType.</returns>
        public virtual Object GetDefaultValue(Object paramObject)
        {
            // The default is the dimension count in the type definition.
            return GetCommonCParameterType(paramObject).ArrayDimensions;
        }

        /// <summary>
        /// Sets the property value of the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose ArrayDimensions value is to be set.</param>
        /// <param name="newValue">The new ArrayDimensions value.</param>
        public virtual void SetValue(Object paramObject, Object newValue)
        {
            // The unboxing cast needs a boxed int exactly. A boxed long or short throws
            // InvalidCastException even when the number fits.
            GetCommonCParameter(paramObject).ArrayDimensions = (int)newValue;
        }

        /// <summary>
        /// Determines if this property of the CommonCParameter object can be modified.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose properties are being accessed.</param>
        /// <returns>true if the property can be modified, false if not.</returns>
        public virtual bool IsEditable(Object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        /// <summary>
        /// Gets a copy of the specified CommonCParameter property object in its original state before being changed.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being undone.</param>
        /// <returns>A copy of the property object containing the original state before changes were applied.</returns>
        public virtual Object GetStateForUndo(Object paramObject)
        {
            return GetPropertyObjectValues(paramObject);
        }

        /// <summary>
        /// Sets the specified CommonCParameter's ArrayDimensions property object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being restored.</param>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(Object paramObject, Object stateObject)
        {
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }
    /// <summary>
    /// Property specifier for the DisplayValueExpr property of the CommonCParameter.
    /// </summary>
    public class CommonCParameterDisplayValueExprPropertySpecifier : CommonCParameterPropertySpecifier, IPropertySpecifier
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterDisplayValueExprPropertySpecifier"/> class.
        /// </summary>
        public CommonCParameterDisplayValueExprPropertySpecifier()
            : base("ArgDisplayVal")
        {
        }

        /// <summary>
        /// Gets the property value from the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The DisplayValueExpr value of the CommonCParameter.</returns>
        public virtual Object GetValue(Object paramObject)
        {
            return GetCommonCParameter(paramObject).DisplayValueExpr;
        }

        /// <summary>
        /// Gets the property's default value from the CommonCParameter definition.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>null.</returns>
        public virtual Object GetDefaultValue(Object paramObject)
        {
            // A null default means the display value has no default to compare against or reset
            // to.
            return null;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose DisplayValueExpr value is to be set.</param>
        /// <param name="newValue">The new DisplayValueExpr value.</param>
        public virtual void SetValue(Object paramObject, Object newValue)
        {
            // DisplayValueExpr is read-only here. IsEditable always returns false, and callers
            // must check it before calling SetValue, which always throws.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Determines if this property of the CommonCParameter object can be modified.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose properties are being accessed.</param>
        /// <returns>false.</returns>
        public virtual bool IsEditable(Object paramObject)
        {
            // Editing is always refused, whatever state the parameter is in, because no setter
            // exists for this pseudo property.
            return false;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being undone.</param>
        /// <returns>Not implemented.</returns>
        public virtual Object GetStateForUndo(Object paramObject)
        {
            // Undo is not supported for this property. Since IsEditable is false, no edit should
            // ever be recorded that would need a snapshot.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose DisplayValueExpr property is being restored.</param>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(Object paramObject, Object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
    /// <summary>
    /// Property specifier for the EnumTypeName property of the CommonCParameter.
    /// </summary>
    public class CommonCParameterEnumTypeNamePropertySpecifier : CommonCParameterPropertySpecifier, IPropertySpecifier
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterEnumTypeNamePropertySpecifier"/> class.
        /// </summary>
        public CommonCParameterEnumTypeNamePropertySpecifier()
            : base(null)
        {
        }

        /// <summary>
        /// Gets the property value from the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The EnumTypeName value of the CommonCParameter.</returns>
        public virtual Object GetValue(Object paramObject)
        {
            return GetCommonCParameter(paramObject).EnumTypeName;
        }

        /// <summary>
        /// Gets the property's default value from the CommonCParameter definition.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>null.</returns>
        public virtual Object GetDefaultValue(Object paramObject)
        {
            return null;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose EnumTypeName value is to be set.</param>
        /// <param name="newValue">The new EnumTypeName value.</param>
        public virtual void SetValue(Object paramObject, Object newValue)
        {
            // EnumTypeName is read-only through this specifier. SetValue always throws, so callers
            // must respect IsEditable first.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Determines if this property of the CommonCParameter object can be modified.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose properties are being accessed.</param>
        /// <returns>false.</returns>
        public virtual bool IsEditable(Object paramObject)
        {
            // Always false, which keeps the editor from offering an edit that would hit the
            // throwing SetValue.
            return false;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being undone.</param>
        /// <returns>Not implemented.</returns>
        public virtual Object GetStateForUndo(Object paramObject)
        {
            // Undo capture always throws here. That is consistent only as long as IsEditable stays
            // false.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose EnumTypeName property is being restored.</param>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(Object paramObject, Object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
    /// <summary>
    /// Property specifier for the EnumValues property of the CommonCParameter.
    /// </summary>
    public class CommonCParameterEnumValuesPropertySpecifier : CommonCParameterPropertySpecifier, IPropertySpecifier
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterEnumValuesPropertySpecifier"/> class.
        /// </summary>
        public CommonCParameterEnumValuesPropertySpecifier()
            : base(null)
        {
        }

        /// <summary>
        /// Gets the property value from the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The EnumValues value of the CommonCParameter.</returns>
        public virtual Object GetValue(Object paramObject)
        {
            // This getter casts paramObject directly instead of using GetCommonCParameter, so an
            // override of GetCommonCParameter in a subclass has no effect here. A
            // non-CommonCParameter throws InvalidCastException rather than NullReferenceException.
            return ((CommonCParameter)paramObject).GetEnumValues();
        }

        /// <summary>
        /// Gets the property's default value from the CommonCParameter definition.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>null.</returns>
        public virtual Object GetDefaultValue(Object paramObject)
        {
            return null;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose EnumValues value is to be set.</param>
        /// <param name="newValue">The new EnumValues value.</param>
        public virtual void SetValue(Object paramObject, Object newValue)
        {
            // EnumValues cannot be set. SetValue, GetStateForUndo and RestoreStateForUndo all
            // throw, and IsEditable always returns false.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Determines if this property of the CommonCParameter object can be modified.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose properties are being accessed.</param>
        /// <returns>false.</returns>
        public virtual bool IsEditable(Object paramObject)
        {
            return false;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being undone.</param>
        /// <returns>Not implemented.</returns>
        public virtual Object GetStateForUndo(Object paramObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose EnumValues property is being restored.</param>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(Object paramObject, Object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
    /// <summary>
    /// Base method specifier class for CommonCParameter methods.
    /// </summary>
    public class CommonCParameterMethodSpecifier : ParameterMethodSpecifier
    {

        /// <summary>
        /// Gets the CommonCParameter object associated with the specified parameter object.
        /// By default, paramObject is assumed to be the CommonCParameter.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object.</param>
        /// <returns>The CommonCParameter object.</returns>
        protected virtual CommonCParameter GetCommonCParameter(object paramObject)
        {
            // Resolved through the base GetParameter. A non-CommonCParameter result becomes null,
            // and callers dereferencing it throw.
            return GetParameter(paramObject) as CommonCParameter;
        }
    }
    /// <summary>
    /// Property specifier for the ParameterName property of the CommonCParameter.
    /// </summary>
    public class CommonCParameterParameterNamePropertySpecifier : CommonCParameterPropertySpecifier, IPropertySpecifier
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterParameterNamePropertySpecifier"/> class.
        /// </summary>
        public CommonCParameterParameterNamePropertySpecifier()
            : base("Name")
        {
        }

        /// <summary>
        /// Gets the property value from the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The ParameterName value of the CommonCParameter.</returns>
        public virtual Object GetValue(Object paramObject)
        {
            return GetCommonCParameter(paramObject).ParameterName;
        }

        /// <summary>
        /// Gets the property's default value from the CommonCParameter definition.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The ParameterName value of the CommonCParameterType.</returns>
        public virtual Object GetDefaultValue(Object paramObject)
        {
            // The default name comes from the type definition, so a reset restores the declared
            // name.
            return GetCommonCParameterType(paramObject).ParameterName;
        }

        /// <summary>
        /// Sets the property value of the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose ParameterName value is to be set.</param>
        /// <param name="newValue">The new ParameterName value.</param>
        public virtual void SetValue(Object paramObject, Object newValue)
        {
            // Only null or a string is accepted. The name is stored under the "Name" lookup
            // string.
            GetCommonCParameter(paramObject).ParameterName = (string)newValue;
        }

        /// <summary>
        /// Determines if this property of the CommonCParameter object can be modified.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose properties are being accessed.</param>
        /// <returns>true if the property can be modified, false if not.</returns>
        public virtual bool IsEditable(Object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        /// <summary>
        /// Gets a copy of the specified CommonCParameter property object in its original state before being changed.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being undone.</param>
        /// <returns>A copy of the property object containing the original state before changes were applied.</returns>
        public virtual Object GetStateForUndo(Object paramObject)
        {
            return GetPropertyObjectValues(paramObject);
        }

        /// <summary>
        /// Sets the specified CommonCParameter's ParameterName property object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being restored.</param>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(Object paramObject, Object stateObject)
        {
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }
    /// <summary>
    /// Property specifier for the PassArrayElementBy property of the CommonCParameter.
    /// </summary>
    public class CommonCParameterPassArrayElementByPropertySpecifier : CommonCParameterPropertySpecifier, IPropertySpecifier
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterPassArrayElementByPropertySpecifier"/> class.
        /// </summary>
        public CommonCParameterPassArrayElementByPropertySpecifier()
            : base("ElemPass")
        {
        }

        /// <summary>
        /// Gets the property value from the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The PassArrayElementBy value of the CommonCParameter.</returns>
        public virtual Object GetValue(Object paramObject)
        {
            return GetCommonCParameter(paramObject).PassArrayElementBy;
        }

        /// <summary>
        /// Gets the property's default value from the CommonCParameter definition.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The PassArrayElementBy value of the CommonCParameterType.</returns>
        public virtual Object GetDefaultValue(Object paramObject)
        {
            return GetCommonCParameterType(paramObject).PassArrayElementBy;
        }

        /// <summary>
        /// Sets the property value of the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose PassArrayElementBy value is to be set.</param>
        /// <param name="newValue">The new PassArrayElementBy value.</param>
        public virtual void SetValue(Object paramObject, Object newValue)
        {
            // newValue must be a boxed CommonCParameterPassOptions, the same enum type used by
            // Pass.
            GetCommonCParameter(paramObject).PassArrayElementBy = (CommonCParameterPassOptions)newValue;
        }

        /// <summary>
        /// Determines if this property of the CommonCParameter object can be modified.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose properties are being accessed.</param>
        /// <returns>true if the property can be modified, false if not.</returns>
        public virtual bool IsEditable(Object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        /// <summary>
        /// Gets a copy of the specified CommonCParameter property object in its original state before being changed.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being undone.</param>
        /// <returns>A copy of the property object containing the original state before changes were applied.</returns>
        public virtual Object GetStateForUndo(Object paramObject)
        {
            return GetPropertyObjectValues(paramObject);
        }

        /// <summary>
        /// Sets the specified CommonCParameter's PassArrayElementBy property object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being restored.</param>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(Object paramObject, Object stateObject)
        {
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }
    /// <summary>
    /// Property specifier for the Pass property of the CommonCParameter.
    /// </summary>
    public class CommonCParameterPassPropertySpecifier : CommonCParameterPropertySpecifier, IPropertySpecifier
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterPassPropertySpecifier"/> class.
        /// </summary>
        public CommonCParameterPassPropertySpecifier()
            : base("NumPass", "Flags")
        {
        }

        /// <summary>
        /// Gets the property value from the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The Pass value of the CommonCParameter.</returns>
        public virtual Object GetValue(Object paramObject)
        {
            // Pass shares the "Flags" lookup string with SetErrorCode, so a Pass undo snapshot
            // also captures and restores the SetErrorCode bit.
            return GetCommonCParameter(paramObject).Pass;
        }

        /// <summary>
        /// Gets the property's default value from the CommonCParameter definition.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The Pass value of the CommonCParameterType.</returns>
        public virtual Object GetDefaultValue(Object paramObject)
        {
            return GetCommonCParameterType(paramObject).Pass;
        }

        /// <summary>
        /// Sets the property value of the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose Pass value is to be set.</param>
        /// <param name="newValue">The new Pass value.</param>
        public virtual void SetValue(Object paramObject, Object newValue)
        {
            // newValue must be a boxed CommonCParameterPassOptions.
            GetCommonCParameter(paramObject).Pass = (CommonCParameterPassOptions)newValue;
        }

        /// <summary>
        /// Determines if this property of the CommonCParameter object can be modified.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose properties are being accessed.</param>
        /// <returns>true if the property can be modified, false if not.</returns>
        public virtual bool IsEditable(Object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        /// <summary>
        /// Gets a copy of the specified CommonCParameter property object in its original state before being changed.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being undone.</param>
        /// <returns>A copy of the property object containing the original state before changes were applied.</returns>
        public virtual Object GetStateForUndo(Object paramObject)
        {
            return GetPropertyObjectValues(paramObject);
        }

        /// <summary>
        /// Sets the specified CommonCParameter's Pass property object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being restored.</param>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(Object paramObject, Object stateObject)
        {
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }
    /// <summary>
    /// Base property specifier class for CommonCParameter properties.
    /// </summary>
    public class CommonCParameterPropertySpecifier : ParameterPropertySpecifier
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterPropertySpecifier"/> class.
        /// </summary>
        /// <param name="propertyLookupString">The lookup string of the property.
        /// Can be <see langword="null"/> if this specifier is for a pseudo property.</param>
        public CommonCParameterPropertySpecifier(string propertyLookupString)
            : base(propertyLookupString)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterPropertySpecifier"/> class.
        /// </summary>
        /// <param name="propertyLookupString">The lookup string of the property.
        /// Can be <see langword="null"/> if this specifier is for a pseudo property.</param>
        /// <param name="ignoreCase">Whether the lookup string is case insensitive.</param>
        public CommonCParameterPropertySpecifier(string propertyLookupString, bool ignoreCase)
            : base(propertyLookupString, ignoreCase)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterPropertySpecifier"/> class.
        /// </summary>
        /// <param name="propertyLookupString">The lookup string of the property.
        /// Can be <see langword="null"/> if this specifier is for a pseudo property.</param>
        /// <param name="extraLookupStrings">Any extra lookup strings of the property.</param>
        public CommonCParameterPropertySpecifier(
            string propertyLookupString, params string[] extraLookupStrings)
            : base(propertyLookupString, false, extraLookupStrings)
        {
        }
        /// <summary>
        /// Gets the CommonCParameter object associated with the specified parameter object.
        /// By default, paramObject is assumed to be the CommonCParameter.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object.</param>
        /// <returns>The CommonCParameter object.</returns>
        protected virtual CommonCParameter GetCommonCParameter(object paramObject)
        {
            // The as-cast gives null for anything that is not a CommonCParameter. Every getter and
            // setter in the derived specifiers dereferences the result directly, so a wrong object
            // surfaces as NullReferenceException.
            return paramObject as CommonCParameter;
        }

        /// <summary>
        /// Gets the CommonCParameter type object associated with the
        /// specified parameter object.
        /// By default, paramObject is assumed to be the CommonCParameter.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object.</param>
        /// <returns>The CommonCParameter type object.</returns>
        protected virtual CommonCParameter GetCommonCParameterType(object paramObject)
        {
            // The type definition is looked up with an empty lookup string and no options, so it
            // applies to paramObject itself. paramObject must be a PropertyObject; otherwise the
            // as-cast yields null and the call throws NullReferenceException. If the definition is
            // not a CommonCParameter, the result is null and the caller's member access throws.
            return (paramObject as PropertyObject).GetTypeDefinition("", 0) as CommonCParameter;
        }
    }
    /// <summary>
    /// Property specifier for the ResultAction property of the CommonCParameter.
    /// </summary>
    public class CommonCParameterResultActionPropertySpecifier : CommonCParameterPropertySpecifier, IPropertySpecifier
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterResultActionPropertySpecifier"/> class.
        /// </summary>
        public CommonCParameterResultActionPropertySpecifier()
            : base("ResultAct")
        {
        }

        /// <summary>
        /// Gets the property value from the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The ResultAction value of the CommonCParameter.</returns>
        public virtual Object GetValue(Object paramObject)
        {
            return GetCommonCParameter(paramObject).ResultAction;
        }

        /// <summary>
        /// Gets the property's default value from the CommonCParameter definition.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The ResultAction value of the CommonCParameterType.</returns>
        public virtual Object GetDefaultValue(Object paramObject)
        {
            return GetCommonCParameterType(paramObject).ResultAction;
        }

        /// <summary>
        /// Sets the property value of the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose ResultAction value is to be set.</param>
        /// <param name="newValue">The new ResultAction value.</param>
        public virtual void SetValue(Object paramObject, Object newValue)
        {
            // newValue must be a boxed CommonCParameterResultActions.
            GetCommonCParameter(paramObject).ResultAction = (CommonCParameterResultActions)newValue;
        }

        /// <summary>
        /// Determines if this property of the CommonCParameter object can be modified.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose properties are being accessed.</param>
        /// <returns>true if the property can be modified, false if not.</returns>
        public virtual bool IsEditable(Object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        /// <summary>
        /// Gets a copy of the specified CommonCParameter property object in its original state before being changed.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being undone.</param>
        /// <returns>A copy of the property object containing the original state before changes were applied.</returns>
        public virtual Object GetStateForUndo(Object paramObject)
        {
            return GetPropertyObjectValues(paramObject);
        }

        /// <summary>
        /// Sets the specified CommonCParameter's ResultAction property object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being restored.</param>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(Object paramObject, Object stateObject)
        {
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }
    /// <summary>
    /// Property specifier for the SetErrorCode property of the CommonCParameter.
    /// </summary>
    public class CommonCParameterSetErrorCodePropertySpecifier : CommonCParameterPropertySpecifier, IPropertySpecifier
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterSetErrorCodePropertySpecifier"/> class.
        /// </summary>
        public CommonCParameterSetErrorCodePropertySpecifier()
            : base("Flags")
        {
        }

        /// <summary>
        /// Gets the property value from the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The SetErrorCode value of the CommonCParameter.</returns>
        public virtual Object GetValue(Object paramObject)
        {
            // SetErrorCode is not a stored property of its own. It is bit 1 of the Flags field, so
            // any nonzero result of the mask reads as true and every other bit of Flags is
            // ignored.
            return (GetCommonCParameter(paramObject).Flags & 1) != 0;
        }

        /// <summary>
        /// Gets the property's default value from the CommonCParameter definition.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The SetErrorCode value of the CommonCParameterType.</returns>
        public virtual Object GetDefaultValue(Object paramObject)
        {
            // The default comes from the same bit of the type definition's Flags. Other bits that
            // differ between the instance and its type do not affect whether this setting reads as
            // default.
            return (GetCommonCParameterType(paramObject).Flags & 1) != 0;
        }

        /// <summary>
        /// Sets the property value of the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose SetErrorCode value is to be set.</param>
        /// <param name="newValue">The new SetErrorCode value.</param>
        public virtual void SetValue(Object paramObject, Object newValue)
        {
            // Only bit 1 is changed and the other Flags bits are kept. For example, Flags 6
            // becomes 7 when set to true, and 7 goes back to 6 when set to false. newValue must be
            // a boxed bool, or the unboxing cast throws.
            if ((bool)newValue)
                GetCommonCParameter(paramObject).Flags |= 1;
            else
                GetCommonCParameter(paramObject).Flags &= ~1;
        }

        /// <summary>
        /// Determines if this property of the CommonCParameter object can be modified.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose properties are being accessed.</param>
        /// <returns>true if the property can be modified, false if not.</returns>
        public virtual bool IsEditable(Object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        /// <summary>
        /// Gets a copy of the specified CommonCParameter property object in its original state before being changed.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being undone.</param>
        /// <returns>A copy of the property object containing the original state before changes were applied.</returns>
        public virtual Object GetStateForUndo(Object paramObject)
        {
            // The snapshot is keyed on the "Flags" lookup string, so undo restores the whole Flags
            // field, including bits this specifier never changes.
            return GetPropertyObjectValues(paramObject);
        }

        /// <summary>
        /// Sets the specified CommonCParameter's SetErrorCode property object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being restored.</param>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(Object paramObject, Object stateObject)
        {
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }
    /// <summary>
    /// Property specifier for the StringBufferSizeExpr property of the CommonCParameter.
    /// </summary>
    public class CommonCParameterStringBufferSizeExprPropertySpecifier : CommonCParameterPropertySpecifier, IPropertySpecifier
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterStringBufferSizeExprPropertySpecifier"/> class.
        /// </summary>
        public CommonCParameterStringBufferSizeExprPropertySpecifier()
            : base("StrSize")
        {
        }

        /// <summary>
        /// Gets the property value from the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The StringBufferSizeExpr value of the CommonCParameter.</returns>
        public virtual Object GetValue(Object paramObject)
        {
            return GetCommonCParameter(paramObject).StringBufferSizeExpr;
        }

        /// <summary>
        /// Gets the property's default value from the CommonCParameter definition.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The StringBufferSizeExpr value of the CommonCParameterType.</returns>
        public virtual Object GetDefaultValue(Object paramObject)
        {
            return GetCommonCParameterType(paramObject).StringBufferSizeExpr;
        }

        /// <summary>
        /// Sets the property value of the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose StringBufferSizeExpr value is to be set.</param>
        /// <param name="newValue">The new StringBufferSizeExpr value.</param>
        public virtual void SetValue(Object paramObject, Object newValue)
        {
            // The size is kept as an expression string, not a number. Only null or a string is
            // accepted.
            GetCommonCParameter(paramObject).StringBufferSizeExpr = (string)newValue;
        }

        /// <summary>
        /// Determines if this property of the CommonCParameter object can be modified.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose properties are being accessed.</param>
        /// <returns>true if the property can be modified, false if not.</returns>
        public virtual bool IsEditable(Object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        /// <summary>
        /// Gets a copy of the specified CommonCParameter property object in its original state before being changed.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being undone.</param>
        /// <returns>A copy of the property object containing the original state before changes were applied.</returns>
        public virtual Object GetStateForUndo(Object paramObject)
        {
            return GetPropertyObjectValues(paramObject);
        }

        /// <summary>
        /// Sets the specified CommonCParameter's StringBufferSizeExpr property object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being restored.</param>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(Object paramObject, Object stateObject)
        {
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }
    /// <summary>
    /// Property specifier for the StructType property of the CommonCParameter.
    /// </summary>
    public class CommonCParameterStructTypePropertySpecifier : CommonCParameterPropertySpecifier, IPropertySpecifier
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterStructTypePropertySpecifier"/> class.
        /// </summary>
        public CommonCParameterStructTypePropertySpecifier()
            : base("StructType")
        {
        }

        /// <summary>
        /// Gets the property value from the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The StructType value of the CommonCParameter.</returns>
        public virtual Object GetValue(Object paramObject)
        {
            return GetCommonCParameter(paramObject).StructType;
        }

        /// <summary>
        /// Gets the property's default value from the CommonCParameter definition.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The StructType value of the CommonCParameterType.</returns>
        public virtual Object GetDefaultValue(Object paramObject)
        {
            return GetCommonCParameterType(paramObject).StructType;
        }

        /// <summary>
        /// Sets the property value of the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose StructType value is to be set.</param>
        /// <param name="newValue">The new StructType value.</param>
        public virtual void SetValue(Object paramObject, Object newValue)
        {
            // The struct type is stored as a string name. Null or a string only.
            GetCommonCParameter(paramObject).StructType = (string)newValue;
        }

        /// <summary>
        /// Determines if this property of the CommonCParameter object can be modified.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose properties are being accessed.</param>
        /// <returns>true if the property can be modified, false if not.</returns>
        public virtual bool IsEditable(Object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        /// <summary>
        /// Gets a copy of the specified CommonCParameter property object in its original state before being changed.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being undone.</param>
        /// <returns>A copy of the property object containing the original state before changes were applied.</returns>
        public virtual Object GetStateForUndo(Object paramObject)
        {
            return GetPropertyObjectValues(paramObject);
        }

        /// <summary>
        /// Sets the specified CommonCParameter's StructType property object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being restored.</param>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(Object paramObject, Object stateObject)
        {
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }
    /// <summary>
    /// Property specifier for the UnknownInfo property of the CommonCParameter. 
    /// </summary>
    /// <remarks>
    /// The CommonCParameter has no such property, this is just used internally.
    /// </remarks>
    public class CommonCParameterUnknownInfoPropertySpecifier : CommonCParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterUnknownInfoPropertySpecifier"/> class.
        /// </summary>
        public CommonCParameterUnknownInfoPropertySpecifier()
            : base(null)
        {
        }

        /// <summary>
        /// Gets the property value from the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The UnknownInfo value of the CommonCParameter.</returns>
        public virtual Object GetValue(Object paramObject)
        {
            return GetCommonCParameter(paramObject).UnknownInfo;
        }

        /// <summary>
        /// Gets the property's default value from the CommonCParameter definition.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The UnknownInfo value of the CommonCParameterType.</returns>
        public virtual Object GetDefaultValue(Object paramObject)
        {
            // The default comes from the type definition through the same cast as the other
            // defaults, so paramObject must also be a PropertyObject.
            return GetCommonCParameterType(paramObject).UnknownInfo;
        }

        /// <summary>
        /// Sets the property value of the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose UnknownInfo value is to be set.</param>
        /// <param name="newValue">The new UnknownInfo value.</param>

        public virtual void SetValue(Object paramObject, Object newValue)
        {
            // The cast requires a boxed CommonCParameterUnknownInfoFlags. Any other boxed type
            // throws InvalidCastException before the parameter is touched.
            GetCommonCParameter(paramObject).UnknownInfo = (CommonCParameterUnknownInfoFlags)newValue;
        }

        /// <summary>
        /// Determines if this property of the CommonCParameter object can be modified.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose properties are being accessed.</param>
        /// <returns>true if the property can be modified, false if not.</returns>
        public virtual bool IsEditable(Object paramObject)
        {
            // Editability is decided by the base IsPropertyEditable, even though there is no
            // stored property behind this specifier.
            return IsPropertyEditable(paramObject);
        }

        /// <summary>
        /// Gets the value of the UnknownInfo property copy of the specified CommonCParameter property object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being undone.</param>
        /// <returns>The value of the UnknownInfo copy of the property object.</returns>
        public virtual Object GetStateForUndo(Object paramObject)
        {
            // The base is given a null lookup string, so there is no stored property to snapshot.
            // The undo state is the UnknownInfo value itself instead of a property object copy.
            return GetValue(paramObject);
        }

        /// <summary>
        /// Sets the property object value for UnknownInfo.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being restored.</param>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(Object paramObject, Object stateObject)
        {
            // The undo state is routed back through SetValue, so stateObject must be the value
            // returned by GetStateForUndo, a boxed CommonCParameterUnknownInfoFlags. A property
            // object copy here would fail the cast.
            SetValue(paramObject, stateObject);
        }
    }


    /// <summary>
    /// Property specifier for the ValidEvaluationTypes property of the CommonCParameter.
    /// </summary>
    public class CommonCParameterValidEvaluationTypesPropertySpecifier : CommonCParameterPropertySpecifier, IPropertySpecifier
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterValidEvaluationTypesPropertySpecifier"/> class.
        /// </summary>
        public CommonCParameterValidEvaluationTypesPropertySpecifier()
            : base(null)
        {
        }

        /// <summary>
        /// Gets the property value from the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The ValidEvaluationTypes value of the CommonCParameter.</returns>
        public virtual Object GetValue(Object paramObject)
        {
            return GetCommonCParameter(paramObject).ValidEvaluationTypes;
        }

        /// <summary>
        /// Gets the property's default value from the CommonCParameter definition.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>null.</returns>
        public virtual Object GetDefaultValue(Object paramObject)
        {
            // There is no type default for this pseudo property, so null is returned instead of
            // consulting the type definition.
            return null;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose ValidEvaluationTypes value is to be set.</param>
        /// <param name="newValue">The new ValidEvaluationTypes value.</param>
        public virtual void SetValue(Object paramObject, Object newValue)
        {
            // ValidEvaluationTypes is read-only. The setter and both undo members always throw, so
            // it may only be read.
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Determines if this property of the CommonCParameter object can be modified.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose properties are being accessed.</param>
        /// <returns>false.</returns>
        public virtual bool IsEditable(Object paramObject)
        {
            // Always false, guarding the throwing setter.
            return false;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being undone.</param>
        /// <returns>Not implemented.</returns>
        public virtual Object GetStateForUndo(Object paramObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose ValidEvaluationTypes property is being restored.</param>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(Object paramObject, Object stateObject)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
    /// <summary>
    /// Property specifier for the ValueExpr property of the CommonCParameter.
    /// </summary>
    public class CommonCParameterValueExprPropertySpecifier : CommonCParameterPropertySpecifier, IPropertySpecifier
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CommonCParameterValueExprPropertySpecifier"/> class.
        /// </summary>
        public CommonCParameterValueExprPropertySpecifier()
            : base("ArgVal", "ArgDisplayVal")
        {
        }

        /// <summary>
        /// Gets the property value from the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The ValueExpr value of the CommonCParameter.</returns>
        public virtual Object GetValue(Object paramObject)
        {
            // ValueExpr is tied to two lookup strings, "ArgVal" and "ArgDisplayVal". An undo
            // snapshot taken through this specifier can cover the display value as well as the
            // value expression.
            return GetCommonCParameter(paramObject).ValueExpr;
        }

        /// <summary>
        /// Gets the property's default value from the CommonCParameter definition.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter object from which to get the property's value.</param>
        /// <returns>The ValueExpr value of the CommonCParameterType.</returns>
        public virtual Object GetDefaultValue(Object paramObject)
        {
            // The default is the value expression in the parameter's type definition, so resetting
            // returns to what the type defines.
            return GetCommonCParameterType(paramObject).ValueExpr;
        }

        /// <summary>
        /// Sets the property value of the specified CommonCParameter object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose ValueExpr value is to be set.</param>
        /// <param name="newValue">The new ValueExpr value.</param>
        public virtual void SetValue(Object paramObject, Object newValue)
        {
            // The cast accepts null or a string. Any other object throws InvalidCastException.
            GetCommonCParameter(paramObject).ValueExpr = (string)newValue;
        }

        /// <summary>
        /// Determines if this property of the CommonCParameter object can be modified.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose properties are being accessed.</param>
        /// <returns>true if the property can be modified, false if not.</returns>
        public virtual bool IsEditable(Object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        /// <summary>
        /// Gets a copy of the specified CommonCParameter property object in its original state before being changed.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being undone.</param>
        /// <returns>A copy of the property object containing the original state before changes were applied.</returns>
        public virtual Object GetStateForUndo(Object paramObject)
        {
            return GetPropertyObjectValues(paramObject);
        }

        /// <summary>
        /// Sets the specified CommonCParameter's ValueExpr property object.
        /// </summary>
        /// <param name="paramObject">The CommonCParameter whose property is being restored.</param>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(Object paramObject, Object stateObject)
        {
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }

    /// <summary>
    /// Adds to CommonCParameterAccessor by providing a way to get the parent.
    /// </summary>
    public class CVIParameterAccessor : CommonCParameterAccessor
    {

        /// <summary>
        /// Keep a reference to the collection in which the parameter
        /// was obtained.
        /// </summary>
        private CVIParametersCollection mParentParameterCollection;

        /// <summary>
        /// Initializes a new instance of the <see cref="CVIParameterAccessor"/> class.
        /// </summary>
        public CVIParameterAccessor(int index,
                                           StepCollectionBase stepCollection,
                                           string parameterLookupString,
                                           IPropertySource propertySource,
                                           CVIParametersCollection parentParameterCollection)
            : base(index, stepCollection, parameterLookupString, propertySource)
        {
            // The collection is stored by reference and exposed through ParentCollection, so the
            // accessor sees later changes to that collection.
            mParentParameterCollection = parentParameterCollection;
        }

        /// <summary>
        /// Gets the CVIParameter collection containing the accessor.
        /// </summary>
        public virtual CVIParametersCollection ParentCollection
        {
            get
            {
                // Returns whatever was passed to the constructor, which may be null if the caller
                // supplied null.
                return mParentParameterCollection;
            }
        }
        #region "Property Accessors"

        private static IPropertySpecifier sTypeSpecifier;
        private static IPropertySpecifier sCategorySpecifier;

        /// <summary>
        /// Gets the Category property specifier for the class.
        /// </summary>
        public static IPropertySpecifier CategorySpecifier
        {
            get
            {
                // Created on first request and then shared by every CVIParameterAccessor, since
                // the field is static.
                if (sCategorySpecifier == null)
                    sCategorySpecifier = new CVIParameterCategoryPropertySpecifier();

                return sCategorySpecifier;
            }
        }

        /// <summary>
        /// Gets the Category property value accessor for the class.
        /// </summary>
        public virtual IPropertyValueAccessor CategoryAccessor
        {
            get
            {
                // The accessor is obtained from the base with the shared specifier, so every
                // instance uses the same lookup strings for Category.
                return GetPropertyAccessor(CategorySpecifier);
            }
        }



        /// <summary>
        /// Gets the Type property specifier for the class.
        /// </summary>
        public static IPropertySpecifier TypeSpecifier
        {
            get
            {
                // Lazily created and shared across all instances, like the other static
                // specifiers.
                if (sTypeSpecifier == null)
                    sTypeSpecifier = new CVIParameterTypePropertySpecifier();

                return sTypeSpecifier;
            }
        }

        /// <summary>
        /// Gets the Type property value accessor for the class.
        /// </summary>
        public virtual IPropertyValueAccessor TypeAccessor
        {
            get
            {
                // TypeSpecifier builds a CVIParameterTypePropertySpecifier, so the value this
                // accessor reads and writes comes from that class.
                return GetPropertyAccessor(TypeSpecifier);
            }
        }

        #endregion
    }
    /// <summary>
    /// Property specifier for the Category property of the CVIParameter.
    /// </summary>
    public class CVIParameterCategoryPropertySpecifier : CVIParameterPropertySpecifier, IPropertySpecifier
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="CVIParameterCategoryPropertySpecifier"/> class.
        /// </summary>
        public CVIParameterCategoryPropertySpecifier()
            : base("Type", "NumPass", "ArgDisplayVal", "NumType", "StructType", "ArrayDimensionsSize", "Flags")
        {
        }

        /// <summary>
        /// Gets the property value from the specified CVIParameter object.
        /// </summary>
        /// <param name="paramObject">The CVIParameter object from which to get the property's value.</param>
        /// <returns>The Category value of the CVIParameter.</returns>
        public virtual Object GetValue(Object paramObject)
        {
            // The category is read from the object that GetCVIParameter maps paramObject to.
            return GetCVIParameter(paramObject).Category;
        }

        /// <summary>
        /// Gets the property's default value from the CVIParameter definition.
        /// </summary>
        /// <param name="paramObject">The CVIParameter object from which to get the property's value.</param>
        /// <returns>The Category value of the CVIParameterType.</returns>
        public virtual Object GetDefaultValue(Object paramObject)
        {
            return GetCVIParameterType(paramObject).Category;
        }

        /// <summary>
        /// Sets the property value of the specified CVIParameter object.
        /// </summary>
        /// <param name="paramObject">The CVIParameter whose Category value is to be set.</param>
        /// <param name="newValue">The new Category value.</param>
        public virtual void SetValue(Object paramObject, Object newValue)
        {
            // newValue must be a boxed CVIParameterCategories, or the cast throws.
            GetCVIParameter(paramObject).Category = (CVIParameterCategories)newValue;
        }

        /// <summary>
        /// Determines if this property of the CVIParameter object can be modified.
        /// </summary>
        /// <param name="paramObject">The CVIParameter whose properties are being accessed.</param>
        /// <returns>true if the property can be modified, false if not.</returns>
        public virtual bool IsEditable(Object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        /// <summary>
        /// Gets a copy of the specified CVIParameter property object in its original state before being changed.
        /// </summary>
        /// <param name="paramObject">The CVIParameter whose property is being undone.</param>
        /// <returns>A copy of the property object containing the original state before changes were applied.</returns>
        public virtual Object GetStateForUndo(Object paramObject)
        {
            // The snapshot covers every property named by the lookup strings passed to the
            // constructor.
            return GetPropertyObjectValues(paramObject);
        }

        /// <summary>
        /// Sets the specified CVIParameter's Category property object.
        /// </summary>
        /// <param name="paramObject">The CVIParameter whose property is being restored.</param>
        /// <param name="stateObject">The property object containing the change to be redone.</param>
        public virtual void RestoreStateForUndo(Object paramObject, Object stateObject)
        {
            // stateObject must come from GetStateForUndo on the same specifier, so the set of
            // restored properties matches the captured set.
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }
    /// <summary>
    /// Class that counts parameters
    /// </summary>
    public class CVIParameterCounter : ParameterCounterBase
    {
        /// <summary>
        /// Constructor that initializes the counter
        /// </summary>
        /// <param name="stepCollection">The step collection containing the parameters
        /// to count.</param>
        public CVIParameterCounter(StepCollectionBase stepCollection)
            : base(stepCollection)
        {
        }

        private CVIParameters GetParameters(Step step)
        {
            // Every step counted must hold a CVIModule. Any other module makes the as-cast null,
            // and reading Parameters throws NullReferenceException.
            return (step.Module as CVIModule).Parameters;
        }
        /// <summary>
        /// Gets the number parameters in the parameter collection of the specified step.
        /// </summary>
        /// <param name="step">The step containing the parameters.</param>
        /// <returns>The number of parameters.</returns>
        protected override int GetNumParameters(Step step)
        {
            // A step with no parameters gives 0, so the base counter sees nothing to compare for
            // it.
            return GetParameters(step).Count;
        }
        /// <summary>
        /// Gets the parameter object from the parameter collection of the specified step.
        /// </summary>
        /// <param name="step">The step containing the parameter.</param>
        /// <param name="parameterIndex">The zero-based index of the parameter.</param>
        /// <returns>The parameter object.</returns>
        protected override object GetParameter(Step step, int parameterIndex)
        {
            // parameterIndex is zero-based and must be below the count returned for the same step.
            return GetParameters(step)[parameterIndex];
        }
        /// <summary>
        /// Determines whether the specified parameter objects are equivalent.
        /// </summary>
        /// <param name="param1Object">The first parameter object.</param>
        /// <param name="param2Object">The second parameter object.</param>
        /// <returns><see langword="true"/> if the parameters are equivalent; otherwise, <see langword="false"/>.</returns>
        protected override bool AreEquivalentParameters(object param1Object, object param2Object)
        {
            // Direct casts are used, so both objects must be CVIParameter. Anything else throws
            // InvalidCastException instead of comparing unequal.
            CVIParameter param1 = (CVIParameter)param1Object;
            CVIParameter param2 = (CVIParameter)param2Object;

            // Equivalence is decided entirely by CVIParameterComparer, so the counter's notion of
            // matching parameters follows that comparer.
            return CVIParameterComparer.AreEquivalentParameters(param1, param2);
        }
    }
    /// <summary>
    /// Base method specifier class for CVIParameter methods.
    /// </summary>
    public class CVIParameterMethodSpecifier : ParameterMethodSpecifier
    {
        /// <summary>
        /// Gets the CVIParameter object associated with the specified parameter object.
        /// By default, paramObject is assumed to be the CVIParameter.
        /// </summary>
        /// <param name="paramObject">The CVIParameter object.</param>
        /// <returns>The CVIParameter object.</returns>
        protected virtual CVIParameter GetCVIParameter(object paramObject)
        {
            // Same rule as the CommonC method specifier: a non-CVIParameter result from
            // GetParameter becomes null.
            return GetParameter(paramObject) as CVIParameter;
        }
    }
}
