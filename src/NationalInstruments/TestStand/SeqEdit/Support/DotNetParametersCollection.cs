/*
 * Presents the DotNet parameters of one call in a step as indexed DotNetParameterAccessor objects
 * for the sequence editor. ParametersCollectionBase does the counting and lookup with a
 * DotNetParameterCounter over the same lookup string. CreateParameterAccessor builds each accessor
 * with this collection as its parent. Unmapped arguments for the same call index come from a
 * separate collection created in each constructor.
 */
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DotNetParametersCollection : ParametersCollectionBase
    {
        private int mCallIndex;
        private DotNetParameterAccessor mParentParameterAccessor;
        private DotNetCallUnmappedArgumentsCollection mDotNetCallUnmappedArguments;

        public DotNetParametersCollection(StepCollectionBase stepCollection,
                                          int callIndex,
                                          string parametersLookupString)
            : base(stepCollection,
                   parametersLookupString,
                   new DotNetParameterCounter(stepCollection, parametersLookupString))
        {
            mCallIndex = callIndex;
            mDotNetCallUnmappedArguments = new DotNetCallUnmappedArgumentsCollection(stepCollection, callIndex);
        }

        /// <summary>
        /// Differs from the first constructor only in recording parentParameterAccessor. With the
        /// first constructor, Parent returns null.
        /// </summary>
        public DotNetParametersCollection(StepCollectionBase stepCollection,
                                          int callIndex,
                                          string parametersLookupString,
                                          DotNetParameterAccessor parentParameterAccessor)
            : base(stepCollection,
                   parametersLookupString,
                   new DotNetParameterCounter(stepCollection, parametersLookupString))
        {
            mParentParameterAccessor = parentParameterAccessor;
            mCallIndex = callIndex;
            mDotNetCallUnmappedArguments = new DotNetCallUnmappedArgumentsCollection(stepCollection, callIndex);
        }

        /// <summary>
        /// The as-cast gives null if the base returns an accessor of another type.
        /// </summary>
        public virtual DotNetParameterAccessor this[int index] => GetParameterAccessor(index) as DotNetParameterAccessor;

        public virtual DotNetParameterAccessor Parent => mParentParameterAccessor;

        public virtual int CallIndex => mCallIndex;

        public override UnmappedArgumentsCollection UnmappedArgumentsCollection => mDotNetCallUnmappedArguments;

        /// <summary>
        /// The base calls this to build the accessor for one index. The accessor receives the
        /// base's lookup string and property source for that index, plus this collection as its
        /// parent.
        /// </summary>
        protected override ParameterAccessorBase CreateParameterAccessor(int parameterIndex)
        {
            return new DotNetParameterAccessor(parameterIndex,
                                               StepCollection,
                                               GetParameterLookupString(parameterIndex),
                                               GetPropertySource(parameterIndex),
                                               this);
        }
    }
}
