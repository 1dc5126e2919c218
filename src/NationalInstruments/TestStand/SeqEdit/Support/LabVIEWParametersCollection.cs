using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.Controls;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// A LabVIEWParametersCollection object represents a collection of LabVIEWParameter objects.
    /// </summary>
    public class LabVIEWParametersCollection : ParametersCollectionBase
    {
        /// <summary>
        /// Stays null for top-level parameter collections. It is only set when the collection
        /// manages the elements of an array parameter.
        /// </summary>
        private LabVIEWParameterAccessor mParentParameterAccessor;

        /// <summary>
        /// Initializes the LabVIEWParametersCollection object.
        /// </summary>
        /// <param name="stepCollection">The collection of objects the IStepCollectionAccessor interface represents.</param>
        /// <param name="parametersLookupString">A lookup string to the parameters property of the given step</param>
        public LabVIEWParametersCollection(StepCollectionBase stepCollection, string parametersLookupString) :
            base(stepCollection, parametersLookupString, new LabVIEWParameterCounter(stepCollection, parametersLookupString))
        {
        }

        /// <summary>
        /// Initializes the LabVIEWParametersCollection object.
        /// </summary>
        /// <param name="stepCollection">The collection of objects the IStepCollectionAccessor interface represents.</param>
        /// <param name="parametersLookupString">A lookup string to the parameters property of the given step</param>
        /// <param name="parentParameterAccessor">The parent LabVIEWParameterAccessor object that manages the
        /// array element being represented by this collection of LabVIEWParameter elements.</param>
        public LabVIEWParametersCollection(StepCollectionBase stepCollection, string parametersLookupString,
            LabVIEWParameterAccessor parentParameterAccessor) :
            base(stepCollection, parametersLookupString, new LabVIEWParameterCounter(stepCollection, parametersLookupString))
        {
            // Ties this collection to the accessor of the array element it expands, so the nested
            // elements can find their parent.
            mParentParameterAccessor = parentParameterAccessor;
        }

        /// <summary>
        /// Implements the [] operator for the LabVIEWParametersCollection object.
        /// </summary>
        public virtual LabVIEWParameterAccessor this[int index]
        {
            get
            {
                // The "as" cast yields null rather than throwing if the base returns an accessor
                // of another kind.
                return GetParameterAccessor(index) as LabVIEWParameterAccessor;
            }
        }

        /// <summary>
        /// Gets the immediate parent LabVIEWParameterAccessor object that represents the array element this object is managing.
        /// This property will be null(nothing) if this object is not managing an array constant element.
        /// </summary>
        public virtual LabVIEWParameterAccessor Parent
        {
            get
            {
                // Null unless the collection was built with the three-argument constructor.
                return mParentParameterAccessor;
            }
        }

        /// <summary>
        /// Creates a managing parameter accessor object for the given parameter object.
        /// </summary>
        /// <param name="parameterIndex">The parameter index of the first parameter object to manage.</param>
        /// <returns>The newly created parameter accessor object.</returns>
        protected override ParameterAccessorBase CreateParameterAccessor(int parameterIndex)
        {
            // Each accessor gets this collection as its parent, so it can walk back up through
            // Parent for nested array elements.
            return new LabVIEWParameterAccessor(parameterIndex, this.StepCollection,
                GetParameterLookupString(parameterIndex), GetPropertySource(parameterIndex), this);
        }

        /// <summary>
        /// Creates a ArrayElementAccesor object with the lookupString to the eleemnts property and return it as a LabVIEWElementsArrayElementAccessor.
        /// </summary>
        /// <param name="arrayLookupString">The lookup string of the array.</param>
        /// <returns> A new ArrayElementAccesor object as a LabVIEWElementsArrayElementAccessor.</returns>
        protected override ArrayElementAccessor CreateArrayElementAccessor(string arrayLookupString)
        {
            // Array elements are served by a LabVIEW-specific accessor that keeps a link back to
            // this collection.
            return new LabVIEWElementsArrayElementAccessor(arrayLookupString, this);
        }
    }
}
