using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Encapsulates a collection of the parameters in a sequence call module for a step in a step collection.
    /// </summary>
    public class SequenceCallParametersCollection : ParametersCollectionBase
    {
        /// <summary>Creates an instance of the collection. </summary>
        /// <param name="stepCollection">Collection containing the steps in this module.</param>
        /// <param name="parametersLookupString">Lookup string for the parameters of this sequence call. Look up strings are used to specify the path to the data within a PropertyObject. For example, <b>TS.Locals.MyVariable.Type</b> is a valid look up string.</param>
        public SequenceCallParametersCollection(StepCollectionBase stepCollection, string parametersLookupString)
            : base(stepCollection, parametersLookupString, new SequenceCallParameterCounter(stepCollection)) { }

        /// <summary>Returns the parameter accessor at the specified index.</summary>
        public virtual SequenceCallParameterAccessor this[int index]
        {
            get
            {
                // The "as" cast returns null when the accessor at this index is not a
                // SequenceCallParameterAccessor, so callers must be ready for null.
                return GetParameterAccessor(index) as SequenceCallParameterAccessor;
            }
        }

        #region ParametersCollectionBase Members

        protected override ParameterAccessorBase CreateParameterAccessor(int parameterIndex)
        {
            // The lookup string and property source are both taken for the same index. Passing
            // this collection as the owner lets the accessor reach its siblings.
            return new SequenceCallParameterAccessor(parameterIndex, StepCollection, GetParameterLookupString(parameterIndex),
                GetPropertySource(parameterIndex), this);
        }

        protected override ArrayElementAccessor CreateArrayElementAccessor(string arrayLookupString)
        {
            // Array elements of sequence call parameters get their own accessor type, built only
            // from the lookup string of the array.
            return new SequenceCallParameterElementAccessor(arrayLookupString);
        }
        #endregion
    }
}
