using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using System;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Complex part of a LabVIEW NXG parameter. Its lookup string is the parent's lookup string, a
    /// dot, and the part string, e.g. parent "Params[0]" and part "Re" give "Params[0].Re".
    /// </summary>
    public class LabVIEWNXGComplexPartParameterAccessor : LabVIEWNXGParameterAccessor
    {
        #region Variable

        private LabVIEWNXGParameterAccessor mParentParameterAccessor;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates A New LabVIEWNXGComplexPartParameterAccessor With The Specified Parent Accessor, Property Lookup String, <see cref="StepCollectionBase"/> And 
        /// <see cref="IPropertySource"/>.
        /// </summary>
        /// <param name="parent">
        /// A <see cref="LabVIEWNXGParameterAccessor"/> That Is The Parent Of This New LabVIEWNXGParameterAccessor
        /// </param>
        /// <param name="complexPartLookupString">
        /// A String That Is Used To Get The Elements Of The Parent's Property Object.
        /// </param>
        /// <param name="stepCollection">
        /// A Collection Of Step Objects.
        /// </param>
        /// <param name="propertySource">
        /// A Reference To The Instance Of The <see cref="IPropertySource"/> In Which This New LabVIEWNXGComplexPartParameterAccessor
        /// Resides.
        /// </param>
        public LabVIEWNXGComplexPartParameterAccessor(LabVIEWNXGParameterAccessor parent, string complexPartLookupString, StepCollectionBase stepCollection,
            IPropertySource propertySource)
            : base(-1, stepCollection, parent.LookupString + "." + complexPartLookupString, propertySource, null)
        {
            // Kept for ParentParameter; the base receives index -1 since the part is found by
            // lookup string alone.
            mParentParameterAccessor = parent;
        }

        #endregion

        #region Property

        /// <summary>
        /// Gets The Parent Accessor Of This <see cref="LabVIEWNXGComplexPartParameterAccessor"/>.
        /// </summary>
        public override LabVIEWNXGParameterAccessor ParentParameter
        {
            get
            {
                return mParentParameterAccessor;
            }
        }

        #endregion
    }
    /// <summary>
    /// Array element accessor for the Elements of a LabVIEW NXG parameter; when the elements
    /// collection has no parent accessor it behaves as a plain array accessor.
    /// </summary>
    public class LabVIEWNXGElementsArrayElementAccessor : ArrayElementAccessor
    {
        #region Variables

        private LabVIEWNXGParametersCollection mElementsCollection;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates A New LabVIEWNXGElementsArrayElementAccessor With The Specified ArrayLookupString And Elements Collection.
        /// </summary>
        /// <param name="arrayLookupString">
        /// A String Representing The Lookup String For The Subproperty.
        /// </param>
        /// <param name="elementsCollection">
        /// A <see cref="LabVIEWNXGParametersCollection"/> Representing The Elements Collection.
        /// </param>
        public LabVIEWNXGElementsArrayElementAccessor(string arrayLookupString, LabVIEWNXGParametersCollection elementsCollection)
            : base(arrayLookupString)
        {
            mElementsCollection = elementsCollection;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets The LabVIEWNXGParameterElements From The Specified Step.
        /// </summary>
        /// <param name="step">
        /// A Step Object.
        /// </param>
        /// <returns>
        /// A LabVIEWNXGParameterElements.
        /// </returns>
        private LabVIEWNXGParameters GetLabVIEWNXGParameterElements(PropertyObject step)
        {
            // Unlike the LabVIEW version, only a parameter is accepted here; any other object at
            // the parent lookup string fails the cast and throws a null reference.
            return (step.GetPropertyObject(mElementsCollection.Parent.LookupString, 0) as LabVIEWNXGParameter).Elements;
        }

        /// <summary>
        /// Gets The Element Index String Of The Specified Element Index.
        /// </summary>
        /// <param name="elementIndex">
        /// An Integer Representing The Elements Index.
        /// </param>
        /// <returns>
        /// A string
        /// </returns>
        private string GetElementIndexString(int elementIndex)
        {
            string elementIndexString = null;
            // As in the LabVIEW accessor, the first step's index string wins and an empty
            // collection gives null.
            foreach (PropertyObject step in mElementsCollection.RootCollection)
            {
                LabVIEWNXGParameters elements = GetLabVIEWNXGParameterElements(step);
                elements[elementIndex].AsPropertyObject().Parent.GetArrayIndex("", 0, elementIndex);
                string thisStepIndexString =  elements[elementIndex].GetArrayElementIndex ;
                if (elementIndexString == null)
                    elementIndexString = thisStepIndexString;
            }
            return elementIndexString;
        }
        #endregion

        #region Overridden Methods

        /// <summary>
        /// Gets The Element's Lookup String.
        /// </summary>
        /// <param name="elementIndex">
        /// An Integer Representing The Element's Index.
        /// </param>
        /// <returns>
        /// A string
        /// </returns>
        public override string GetElementLookupString(int elementIndex)
        {
            if (mElementsCollection.Parent != null)
            {
                return ArrayLookupString + GetElementIndexString(elementIndex);
            }
            return base.GetElementLookupString(elementIndex);
        }

        /// <summary>
        /// Gets The Element From The Specified Step.
        /// </summary>
        /// <param name="step">
        /// A Step Object.
        /// </param>
        /// <param name="elementIndex">
        /// An Integer Representing The Element's Index. 
        /// </param>
        /// <returns>
        /// An <see cref="object"/> Representing The First Subproperty As An Array.
        /// </returns>
        public override object GetElement(PropertyObject step, int elementIndex)
        {
            // Without a parent, elements are read by the base class from the array lookup string.
            if (mElementsCollection.Parent != null)
                return GetLabVIEWNXGParameterElements(step)[elementIndex];
            return base.GetElement(step, elementIndex);
        }
        #endregion
    }
}
