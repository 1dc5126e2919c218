using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// LabVIEWComplexPartParameterAccessor Derives From <see cref="LabVIEWParameterAccessor"/> It Represents The LabVIEW Complex Part Of The List Of Parameters Property
    /// For A Code Module Step In The <see cref="IPropertySource"/>. It Provides Methods That Are Used To Access Data Of The Parameter's Complex Part From
    /// <see cref="StepCollectionBase"/>.
    /// </summary>
    public class LabVIEWComplexPartParameterAccessor : LabVIEWParameterAccessor
    {
        #region Variable

        /// <summary>
        /// The accessor this complex part hangs off. Its LookupString prefixes this accessor's own
        /// lookup string, so it must be the accessor whose property object actually contains the
        /// part.
        /// </summary>
        private LabVIEWParameterAccessor mParentParameterAccessor;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates A New LabVIEWComplexPartParameterAccessor With The Specified Parent Accessor, Property Lookup String, <see cref="StepCollectionBase"/> And 
        /// <see cref="IPropertySource"/>.
        /// </summary>
        /// <param name="parent">
        /// A <see cref="LabVIEWParameterAccessor"/> That Is The Parent Of This New LabVIEWParameterAccessor
        /// </param>
        /// <param name="complexPartLookupString">
        /// A String That Is Used To Get The Elements Of The Parent's Property Object.
        /// </param>
        /// <param name="stepCollection">
        /// A Collection Of Step Objects.
        /// </param>
        /// <param name="propertySource">
        /// A Reference To The Instance Of The <see cref="IPropertySource"/> In Which This New LabVIEWComplexPartParameterAccessor
        /// Resides.
        /// </param>
        public LabVIEWComplexPartParameterAccessor(LabVIEWParameterAccessor parent, string complexPartLookupString, StepCollectionBase stepCollection,
            IPropertySource propertySource)
            : base(-1, stepCollection, parent.LookupString + "." + complexPartLookupString, propertySource, null)
        {
            // Stored so ParentParameter returns the real parent rather than the base class answer;
            // the base is given -1 as its index because a complex part is addressed by lookup
            // string, not by position in a parameter list.
            mParentParameterAccessor = parent;
        }

        #endregion

        #region Property

        /// <summary>
        /// Gets The Parent Accessor Of This <see cref="LabVIEWComplexPartParameterAccessor"/>.
        /// </summary>
        public override LabVIEWParameterAccessor ParentParameter
        {
            get
            {
                return mParentParameterAccessor;
            }
        }

        #endregion
    }
    /// <summary>
    /// LabVIEWElementsArrayElementAccessor Derives From <see cref="ArrayElementAccessor"/> And Represents An Individual Element Of The Array
    /// Lookup String Provided By The LabVIEWParameterAccessor.Elements Property.
    /// </summary>
    public class LabVIEWElementsArrayElementAccessor : ArrayElementAccessor
    {
        #region Variables

        private LabVIEWParametersCollection mElementsCollection;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates A New LabVIEWElementsArrayElementAccessor With The Specified ArrayLookupString And Elements Collection.
        /// </summary>
        /// <param name="arrayLookupString">
        /// A String Representing The Lookup String For The Subproperty.
        /// </param>
        /// <param name="elementsCollection">
        /// A <see cref="LabVIEWParametersCollection"/> Representing The Elements Collection.
        /// </param>
        public LabVIEWElementsArrayElementAccessor(string arrayLookupString, LabVIEWParametersCollection elementsCollection)
            : base(arrayLookupString)
        {
            mElementsCollection = elementsCollection;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets The LabVIEWParameterElements From The Specified Step.
        /// </summary>
        /// <param name="step">
        /// A Step Object.
        /// </param>
        /// <returns>
        /// A LabVIEWParameterElements.
        /// </returns>
        private LabVIEWParameterElements GetLabVIEWParameterElements(PropertyObject step)
        {
            // The parent lookup string can resolve either to a top-level parameter or to a nested
            // element, and both expose Elements. Anything else fails the cast and the final line
            // throws a null reference.
            Object parameterAccess = step.GetPropertyObject(mElementsCollection.Parent.LookupString, 0);
            if (parameterAccess is LabVIEWParameter)
                return ((LabVIEWParameter)parameterAccess).Elements;
            return (parameterAccess as LabVIEWParameterElement).Elements;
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
            // Every step in the root collection is visited, but only the first step's index string
            // is kept. With several selected steps the lookup string therefore follows the first
            // step, and an empty collection yields null, so the lookup string is just
            // ArrayLookupString.
            foreach (PropertyObject step in mElementsCollection.RootCollection)
            {
                LabVIEWParameterElements elements = GetLabVIEWParameterElements(step);
                // The returned array index is discarded; the element at elementIndex must exist in
                // every step or the indexer fails here.
                elements[elementIndex].AsPropertyObject().Parent.GetArrayIndex("", 0, elementIndex);
                string thisStepIndexString = elements[elementIndex].IndexString;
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
            // A collection with no parent accessor is a plain array, so the base class's default
            // per-index lookup string and element access apply.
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
            // Same split as GetElementLookupString: with a parent, the element comes from the
            // parent's Elements list, indexed by position.
            if (mElementsCollection.Parent != null)
                return GetLabVIEWParameterElements(step)[elementIndex];
            return base.GetElement(step, elementIndex);
        }
        #endregion
    }
}
