using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.Controls;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// A PythonParametersCollection object represents a collection of Python parameter objects.
    /// </summary>
    public class PythonParametersCollection : ParametersCollectionBase
    {
        /// <summary>
        /// Null for top-level collections. It is only set when the collection manages the elements
        /// of an array parameter.
        /// </summary>
        private PythonParameterAccessor mParentParameterAccessor;
        /// <summary>
        /// Initializes the PythonParametersCollection object.
        /// </summary>
        /// <param name="stepCollection">The collection of objects the IStepCollectionAccessor interface represents.</param>
        /// <param name="parametersLookupString">A lookup string to the parameters property of the given step</param>
        public PythonParametersCollection(StepCollectionBase stepCollection, string parametersLookupString) :
            base(stepCollection, parametersLookupString, new PythonParameterCounter(stepCollection, parametersLookupString))
        {
        }

        /// <summary>
        /// Initializes the PythonParametersCollection object.
        /// </summary>
        /// <param name="stepCollection">The collection of objects the IStepCollectionAccessor interface represents.</param>
        /// <param name="parametersLookupString">A lookup string to the parameters property of the given step</param>
        /// <param name="parentParameterAccessor">The parent PythonParameterAccessor object that manages the array element
        /// being represented by this collection of Python parameter elements.</param>
        public PythonParametersCollection(StepCollectionBase stepCollection, string parametersLookupString,
                    PythonParameterAccessor parentParameterAccessor) :
            base(stepCollection, parametersLookupString, new PythonParameterCounter(stepCollection,
                    parametersLookupString))
        {
            // Links this collection to the array element accessor it expands.
            mParentParameterAccessor = parentParameterAccessor;
        }

        /// <summary>
        /// Implements the [] operator for the PythonParametersCollection object.
        /// </summary>
        public virtual PythonParameterAccessor this[int index]
        {
            get
            {
                // Null, rather than an exception, if the base returns an accessor of another kind.
                return GetParameterAccessor(index) as PythonParameterAccessor;
            }
        }

        /// <summary>
        /// Gets the immediate parent PythonParameterAccessor object that represents the array element this object is managing.
        /// The use of this property is very specific. This property will be null
        /// (nothing) if this object is not managing an array constant element.
        /// </summary>
        public virtual PythonParameterAccessor Parent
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
            // Passing this collection as the parent lets the accessor walk up through
            // ParentParameter.
            return new PythonParameterAccessor(
                parameterIndex,
                StepCollection,
                GetParameterLookupString(parameterIndex),
                GetPropertySource(parameterIndex),
                this);
        }
    }
}
