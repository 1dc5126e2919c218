/*
 * Maps properties of a CVI adapter parameter onto the editor's generic parameter-editing
 * framework. CVIParameterPropertySpecifier turns an untyped parameter object into a CVIParameter,
 * either the instance itself or its type definition, whose values serve as defaults.
 * CVIParameterTypePropertySpecifier uses both views to read, default, write and undo the
 * parameter's Type. CVIParametersCollection gives the base collection a CVIParameterCounter for
 * the step collection. When the base asks for an index, it builds a CVIParameterAccessor and
 * passes itself as that accessor's parent.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class CVIParameterPropertySpecifier : ParameterPropertySpecifier
    {
        public CVIParameterPropertySpecifier(string propertyLookupString)
            : base(propertyLookupString)
        {
        }

        public CVIParameterPropertySpecifier(string propertyLookupString, bool ignoreCase)
            : base(propertyLookupString, ignoreCase)
        {
        }

        /// <summary>
        /// Any extra lookup strings go to the base together with the main one, and case-insensitive
        /// matching is always off in this form.
        /// </summary>
        public CVIParameterPropertySpecifier(string propertyLookupString, params string[] extraLookupStrings)
            : base(propertyLookupString, false, extraLookupStrings)
        {
        }

        protected virtual CVIParameter GetCVIParameter(object paramObject)
        {
            // paramObject must be a CVIParameter, because the as-cast yields null for any other
            // object. The caller then dereferences that null result.
            return paramObject as CVIParameter;
        }

        protected virtual CVIParameter GetCVIParameterType(object paramObject)
        {
            // Asks the property object for its type definition, with an empty name and option 0,
            // and views it as a CVIParameter. GetDefaultValue callers read their defaults from it,
            // so paramObject must be a PropertyObject.
            return (paramObject as PropertyObject).GetTypeDefinition("", 0) as CVIParameter;
        }
    }

    public class CVIParametersCollection : ParametersCollectionBase
    {
        public CVIParametersCollection(StepCollectionBase stepCollection, string parametersLookupString)
            : base(stepCollection, parametersLookupString, new CVIParameterCounter(stepCollection))
        {
        }

        /// <summary>
        /// Returns null if the base hands back an accessor of some other type.
        /// </summary>
        public virtual CVIParameterAccessor this[int index]
        {
            get
            {
                return GetParameterAccessor(index) as CVIParameterAccessor;
            }
        }

        /// <summary>
        /// The base collection calls this when it needs an accessor for an index. The lookup string
        /// and property source for that index come from the base, and this collection becomes the
        /// accessor's parent.
        /// </summary>
        protected override ParameterAccessorBase CreateParameterAccessor(int parameterIndex)
        {
            return new CVIParameterAccessor(parameterIndex,
                                            StepCollection,
                                            GetParameterLookupString(parameterIndex),
                                            GetPropertySource(parameterIndex),
                                            this);
        }
    }

    public class CVIParameterTypePropertySpecifier : CVIParameterPropertySpecifier, IPropertySpecifier
    {
        /// <summary>
        /// Uses the main NumType lookup string plus four related ones, the same five strings that
        /// DllParameterTypePropertySpecifier uses.
        /// </summary>
        public CVIParameterTypePropertySpecifier()
            : base("NumType", new string[] { "ObjType", "StructType", "StrPass", "Flags" })
        {
        }

        public virtual object GetValue(object paramObject)
        {
            return GetCVIParameter(paramObject).Type;
        }

        public virtual object GetDefaultValue(object paramObject)
        {
            return GetCVIParameterType(paramObject).Type;
        }

        public virtual void SetValue(object paramObject, object newValue)
        {
            // newValue must unbox to CommonCParameterTypes, and a null newValue throws on
            // unboxing.
            GetCVIParameter(paramObject).Type = (CommonCParameterTypes)newValue;
        }

        public virtual bool IsEditable(object paramObject)
        {
            return IsPropertyEditable(paramObject);
        }

        public virtual object GetStateForUndo(object paramObject)
        {
            // The undo state is whatever the base GetPropertyObjectValues captures.
            // RestoreStateForUndo hands that object back to SetPropertyObjectValues unchanged.
            return GetPropertyObjectValues(paramObject);
        }

        public virtual void RestoreStateForUndo(object paramObject, object stateObject)
        {
            SetPropertyObjectValues(paramObject, stateObject);
        }
    }
}
