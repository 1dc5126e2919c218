namespace NationalInstruments.TestStand.SeqEdit.Support
{
    using NationalInstruments.TestStand.Interop.AdapterAPI;
    using NationalInstruments.TestStand.Interop.API;
    using NationalInstruments.TestStand.TSUtils;
    using System;
    using System.Globalization;
    using System.Threading;

    /// <summary>
    /// Represents a LabVIEW NXG parameter.
    /// </summary>
    public abstract class BetterLVParameter
    {
        private const string RealPartLookupString = "ComplexParts.Real.";
        private const string ImaginaryPartLookupString = "ComplexParts.Imaginary.";

        /// <summary>
        /// The parameter object associated with this object.
        /// </summary>
        protected LabVIEWNXGParameter mParameter;

        /// <summary>
        /// The caption of this LabVIEW NXG parameter.
        /// </summary>
        public string ParameterCaption => mParameter.ParameterName;

        /// <summary>
        /// A description of this LabVIEW NXG parameter.
        /// </summary>
        public string Description => mParameter.Description;

        /// <summary>
        /// The number of array dimensions of this LabVIEW NXG parameter.
        /// </summary>
        public int ArrayDimensions => mParameter.ArrayDimensions;

        /// <summary>
        /// Used to determine if this parameter expects an array.
        /// </summary>
        public abstract int DefaultArraySize { get; }

        /// <summary>
        /// The category of this LabVIEW NXG parameter.
        /// </summary>
        public LabVIEWNXGParameterCategories Category => mParameter.Category;

        /// <summary>
        /// Indicates if the pseudo-parameter DefaultValue should be displayed for this LabVIEW NXG parameter in the grid.
        /// </summary>
        public abstract bool CanHaveDefaultValue { get; }

        /// <summary>
        /// This will delete any array elements that are not being used by the parameter.
        /// </summary>
        public abstract bool DeleteUnusedArrayElements();

        /// <summary>
        /// This indicates if the LabVIEWNXGParameter is part of a default array.
        /// </summary>
        public abstract bool UsingDefaultValueForWholeArray(out string parentArrayName);

        /// <summary>
        /// Used to determine if this parameter is a top level parameter.
        /// </summary>
        public abstract bool IsTopLevelParameter { get; }

        /// <summary>
        /// The default value of this LabVIEW NXG parameter expression if UseDefaultValue is true, a blank string otherwise.
        /// </summary>
        public string DefaultValue => mParameter.DefaultValue;

        /// <summary>
        /// The direction of this LabVIEW NXG parameter.
        /// </summary>
        public LabVIEWNXGParameterDirections Direction => mParameter.Direction;

        /// <summary>
        /// Returns an array of PropertyObjects that represent the pairs of values that make up the enumeration.
        /// </summary>
        public PropertyObject[] EnumValues => mParameter.GetEnumValues();

        /// <summary>
        /// Whether or not this LabVIEW NXG parameter is partial mapped.
        /// For LabVIEW NXG this indicates that one or more child wires
        /// are wired, but not all of them are, or not all of them can be.
        /// </summary>
        public bool PartiallySpecified => mParameter.PartiallySpecified;

        /// <summary>
        /// Whether or not PassAsBinaryString option is set for this LabVIEW NXG parameter.
        /// </summary>
        public bool PassAsBinaryString
        {
            get => mParameter.PassAsBinaryString;
            set => mParameter.PassAsBinaryString = value;
        }

        /// <summary>
        /// The data type of this LabVIEW NXG parameter expression.
        /// </summary>
        public LabVIEWNXGParameterTypes Type => mParameter.Type;

        /// <summary>
        /// The data type of this LabVIEW NXG parameter to be displayed.
        /// </summary>
        public string TypeDisplayString => mParameter.TypeDisplayString;

        /// <summary>
        /// Indicates if this LabVIEW NXG parameter uses the default value indicated in DefaultValue.
        /// </summary>
        public bool UseDefaultValue
        {
            get => mParameter.UseDefaultValue;
            set => mParameter.UseDefaultValue = value;
        }

        /// <summary>
        /// The types of evaluated values that can be stored in and retrieved from the parameter.
        /// </summary>
        public EvaluationTypes ValidEvaluationTypes => mParameter.ValidEvaluationTypes;

        /// <summary>
        /// The expression used to obtain the LabVIEW NXG parameter value.
        /// </summary>
        public string ValueExpr
        {
            get => mParameter.ValueExpr;
            set => mParameter.ValueExpr = value;
        }

        /// <summary>
        /// The wire requirement of this LabVIEW NXG parameter.
        /// </summary>
        public LabVIEWNXGParameterWireRequirements WireRequirement => mParameter.WireRequirement;

        /// <summary>
        /// Return the parameter object associated with this object.
        /// </summary>
        public abstract LabVIEWNXGParameter GetParameter();

        /// <summary>
        /// Collection of elements of this LabVIEW NXG parameter.
        /// </summary>
        public LabVIEWNXGParameters Elements => mParameter.Elements;

        /// <summary>
        /// Indicates if this LabVIEW NXG parameter is an array.
        /// </summary>
        public bool IsArray => IsArrayParameter(mParameter.Category);

        /// <summary>
        /// Returns a reference to the real part of a complex number.
        /// </summary>
        public LabVIEWNXGParameter ComplexRealPart
        {
            get
            {
                // Looks up the real part under the complex container by its lookup path; the
                // result is null when that part is absent or is not a LabVIEWNXGParameter.
                return mParameter.AsPropertyObject().GetPropertyObject(RealPartLookupString, 0) as LabVIEWNXGParameter;
            }
        }

        /// <summary>
        /// Returns a reference to the imaginary part of a complex number.
        /// </summary>
        public LabVIEWNXGParameter ComplexImaginaryPart
        {
            get
            {
                // Looks up the imaginary part in the same way as the real part, with the same null
                // result when it is absent.
                return mParameter.AsPropertyObject().GetPropertyObject(ImaginaryPartLookupString, 0) as LabVIEWNXGParameter;
            }
        }

        /// <summary>
        /// Indicates whether this parameter's parent is in the correct mapping order.
        /// A LabVIEW NXG parameter must be evaluated before its parent.
        /// </summary>
        /// <returns>
        /// True if parameter evaluation order is correct with respect to the parent parameter
        /// such that the parameter is evaluated before it's parent.
        /// </returns>
        public bool IsParameterMappingValid(out string reasonNotValid)
        {
            return mParameter.IsParameterMappingValid(out reasonNotValid);
        }

        /// <summary>
        /// This method indicates if the specified LabVIEW NXG parameter uses the default value.
        /// </summary>
        /// <returns>True if the LabVIEW NXG parameter is using the default value. False otherwise.</returns>
        public bool NodeUsesDefaultValue() => mParameter.NodeUsesDefaultValue;

        /// <summary>
        /// Determines the number of dimensions the parameter must have based on the parent VI.
        /// If the Parameter is a complex number and it's not wired then the number of dimensions
        /// is taken from the top level parameter.
        /// </summary>
        /// <param name="dimension">
        /// The current dimension of the LabVIEWNXGParameter to be returned.
        /// </param>
        /// <returns>
        /// The size of the array corresponding to the index if this LabVIEWNXGParameter is part of an array OR
        /// 1 if the parameter is not part of an array
        /// </returns>
        public int GetDefaultArrayDimensionSize(int dimension) => mParameter.GetDefaultArrayDimensionSize(dimension);

        /// <summary>
        /// Indicates whether this LabVIEW NXG parameter is missing an existing custom type definition.
        /// </summary>
        /// <returns>
        /// True if this LabVIEW NXG parameter is a cluster with an incorrect type definition. False otherwise.
        /// </returns>
        public bool ExprClusterTypeMismatch(SequenceContext sequenceContext) => mParameter.ExprClusterTypeMismatch(sequenceContext);

        /// <summary>
        /// Queries the LabVIEW NXG's TypeDefPathNameToBaseTypeMappings pseudoproperty of the property sheet
        /// to locate a match for this LabVIEW NXG parameter's BaseTypeName and updates its custom section type.
        /// </summary>
        /// <param name="sequenceContext">The current context in which the sequence is running in or focused in.</param>
        /// <returns>
        /// True if a match was found in the LabVIEW NXG interface's TypeDefPath property. False otherwise.
        /// </returns>
        public bool UpdateClusterMapping(SequenceContext sequenceContext) => mParameter.UpdateClusterMapping(sequenceContext);

        /// <summary>
        /// Displays a dialog containing custom data type options.
        /// </summary>
        /// <param name="sequenceContext">The current context in which the sequence is running in or focused in.</param>
        /// <returns>
        /// True if a change was made to this LabVIEW NXG parameter, false otherwise.
        /// </returns>
        public bool DisplayCreateCustomDataTypeDialog(SequenceContext sequenceContext) => mParameter.DisplayCreateCustomDataTypeDialog(sequenceContext);

        /// <summary>
        /// This sets the LabVIEW NXG parameter to use the default value  and populates the
        /// array elements with DefaultValue using the default array size determined by each of its
        /// ancestors that are arrays.
        /// </summary>
        /// <returns>
        /// True if any array elements have been created, false otherwise.
        /// </returns>
        public bool CreateDefaultArrayElements() => mParameter.CreateDefaultArrayElements();

        /// <summary>
        /// Deletes all of the array elements of this LabVIEW NXG parameter, but NOT the parameter itself.
        /// </summary>
        public bool DeleteArrayElements() => mParameter.DeleteArrayElements();

        /// <summary>
        /// Deletes an element from a LabVIEWNXGParameter (array).
        /// </summary>
        /// <param name="index"> The 0-based index of the array element to delete. </param>
        public void DeleteArrayElement(int index)
        {
            if (index < mParameter.Elements.Count)
            {
                // The delete runs on a separate thread and the caller blocks on Join until it
                // finishes, so the element is gone before this method returns. An index at or past
                // Elements.Count is ignored without error; a negative index is not filtered here.
                System.Threading.Thread deleteElementInWorkerThread = new System.Threading.Thread(DeleteArrayElementInWorkerThread);
                deleteElementInWorkerThread.Start(index);
                deleteElementInWorkerThread.Join();
            }
        }

        /// <summary>
        /// Exceptions cannot cross the thread boundary back to the caller, so any failure from the
        /// delete is shown here through a new Engine instead of being thrown to DeleteArrayElement.
        /// </summary>
        private void DeleteArrayElementInWorkerThread(object index)
        {
            try
            {
                mParameter.DeleteArrayElement((int)index);
            }
            catch (Exception e)
            {
                MiscUtil.DisplayException(new Engine(), e);
            }
        }

        /// <summary>
        /// Inserts an element into the LabVIEW NXG parameter (array) that this parameter resides in.
        /// If this LabVIEW NXG parameter is not an array, it will be converted to an array when
        /// an index greater than 0 is passed in.
        /// </summary>
        /// <param name="index"> The 0-based index of the array to insert the element. </param>
        public void InsertArrayElement(int index) => mParameter.InsertArrayElement(index);

        /// <summary>
        /// Returns the current array index as a string e.g. "[x][y][z]..."
        /// where 'x', 'y' and 'z' are the indexes.
        /// </summary>
        /// <returns>Returns the array index(es) as a string. e.g. "[x][y][z]..."</returns>
        public string GetArrayIndexString(int index) => mParameter.GetArrayIndex(index);

        /// <summary>
        /// Gets the LabVIEW NXG parameter and returns it as a PropertyObject type.
        /// </summary>
        /// <returns>
        /// Returns the parameter as a PropertyObject.
        /// </returns>
        public PropertyObject AsPropertyObject() => mParameter.AsPropertyObject();

        /// <summary>
        /// Determines whether a LabVIEW NXG parameter is an array or not.
        /// </summary>
        /// <returns>True if this LabVIEW NXG parameter is an array, false otherwise.</returns>
        protected bool IsArrayParameter(LabVIEWNXGParameterCategories category) =>
            (category == LabVIEWNXGParameterCategories.LabVIEWNXG_array) ||
            (category == LabVIEWNXGParameterCategories.LabVIEWNXG_array_element) ||
            (category == LabVIEWNXGParameterCategories.LabVIEWNXG_custom_array) ||
            (category == LabVIEWNXGParameterCategories.LabVIEWNXG_custom_array_element) ||
            (category == LabVIEWNXGParameterCategories.LabVIEWNXG_default_array) ||
            (category == LabVIEWNXGParameterCategories.LabVIEWNXG_default_array_element) ||
            (category == LabVIEWNXGParameterCategories.LabVIEWNXG_override_array) ||
            (category == LabVIEWNXGParameterCategories.LabVIEWNXG_override_array_element);

        private bool DeleteUnusedArrayElements(LabVIEWNXGParameter parameter)
        {
            // Top and child parameters are cleaned differently: a top array can drop its own
            // elements, while a child only cleans what is beneath it.
            if (IsTopParameter(parameter))
            {
                return DeleteTopUnusedArrayElements(parameter);
            }
            else
            {
                return DeleteChildUnusedArrayElements(parameter);
            }
        }

        private bool DeleteUnusedChildArrayElements(LabVIEWNXGParameter parameter)
        {
            bool bDeletedArrayElements = false;
            LabVIEWNXGParameters labVIEWNXGParameters = parameter.Elements;
            for (int index = 0, parameterCount = labVIEWNXGParameters.Count; index < parameterCount; index++)
            {
                LabVIEWNXGParameter childParameter = labVIEWNXGParameters[index];
                LabVIEWNXGParameterCategories category = childParameter.Category;
                // An array child that uses its default loses its elements outright; structures and
                // plain arrays that do not use their default are searched deeper instead.
                if (IsArrayParameter(category) && childParameter.UseDefaultValue)
                {
                    // The call comes first in the OR, so every child is processed even after an
                    // earlier deletion has already made the result true.
                    bDeletedArrayElements = childParameter.DeleteArrayElements() || bDeletedArrayElements;
                }
                else if ((category == LabVIEWNXGParameterCategories.LabVIEWNXG_structure) || (category == LabVIEWNXGParameterCategories.LabVIEWNXG_array))
                {
                    bDeletedArrayElements = DeleteUnusedArrayElements(childParameter) || bDeletedArrayElements;
                }
            }

            return bDeletedArrayElements;
        }

        /// <summary>
        /// Called to delete this child LabVIEW NXG parameter's unused array elements.
        /// </summary>
        /// <param name="parameter">The LabVIEW NXG parameter that is a child parameter.</param>
        /// <returns>
        /// True if an array element was deleted, false otherwise.
        /// </returns>
        protected bool DeleteChildUnusedArrayElements(LabVIEWNXGParameter parameter) => DeleteUnusedChildArrayElements(parameter);

        /// <summary>
        /// Called to delete this top LabVIEW NXG parameter's unused array elements.
        /// </summary>
        /// <param name="parameter">The Top LabVIEW NXG parameter.</param>
        /// <returns>
        /// True if an array element was deleted, false otherwise.
        /// </returns>
        protected bool DeleteTopUnusedArrayElements(LabVIEWNXGParameter parameter)
        {
            bool bDeletedArrayElements = false;
            LabVIEWNXGParameterCategories category = parameter.Category;
            if (IsArrayParameter(category))
            {
                //  Delete this parameter's array elements only if the node uses the default for the entire array
                if (parameter.UseDefaultValue)
                {
                    bDeletedArrayElements = parameter.DeleteArrayElements();
                }
            }

            // Dig into the elements.
            if ((category == LabVIEWNXGParameterCategories.LabVIEWNXG_structure) || (category == LabVIEWNXGParameterCategories.LabVIEWNXG_array))
            {
                // The child pass result is combined with the deletion above, so the method reports
                // any deletion from either step.
                bDeletedArrayElements = DeleteUnusedChildArrayElements(parameter) || bDeletedArrayElements;
            }

            return bDeletedArrayElements;
        }

        /// <summary>
        /// This indicates if the ParameterGUIInfo object corresponds to the topmost
        /// LabVIEW NXG parameter type in the call Parameters array.
        /// </summary>
        /// <param name="parameter">
        /// The LabVIEWNXGParameter or the LabVIEWNXGParameter that holds the LabVIEWNXGParameter
        /// to check.
        /// </param>
        /// <returns>
        /// True if this is the top LabVIEW NXG parameter, false otherwise.
        /// </returns>
        internal static bool IsTopParameter(LabVIEWNXGParameter parameter) => !(parameter.AsPropertyObject().Parent.Parent is LabVIEWNXGParameter);
    }

    /// <summary>
    /// Represents a top level LabVIEW NXG parameter.
    /// </summary>
    public class BetterLVTopParameter : BetterLVParameter
    {
        /// <summary>
        /// The BetterLVTopParameter constructor. Initializes a member parameter field to the specified IParameter object.
        /// </summary>
        /// <param name="parameter">The LabVIEW NXG parameter object to save.</param>
        public BetterLVTopParameter(LabVIEWNXGParameter parameter)
        {
            mParameter = parameter;
        }

        /// <summary>
        /// Used to determine if this parameter is a top level parameter.
        /// </summary>
        public override bool IsTopLevelParameter => true;

        /// <summary>
        /// Used to determine if this parameter expects an array.
        /// </summary>
        public override int DefaultArraySize
        {
            get
            {
                int defaultArraySize = 0;
                int arrayDimensions = mParameter.ArrayDimensions;
                for (int dimension = 0; dimension < arrayDimensions; dimension++)
                {
                    int currentSize = mParameter.GetDefaultArrayDimensionSize(dimension);
                    // The first dimension seeds the product and each later one multiplies it, so
                    // dimensions of 3 and 5 give 15. A parameter with no array dimensions reports
                    // 0, and any zero-sized dimension makes the whole product 0.
                    defaultArraySize = (dimension == 0) ? currentSize : (defaultArraySize * currentSize);
                }
                return defaultArraySize;
            }
        }

        /// <summary>
        /// Indicates whether the pseudo-parameter DefaultValue should be displayed for this LabVIEW NXG parameter in the GUI grid.
        /// This parameter must be an input that is wired.
        /// </summary>
        public override bool CanHaveDefaultValue
        {
            get
            {
                // Only inputs that are not unwired can show the DefaultValue pseudo-parameter,
                // since an output or an unwired input has no value to default.
                bool bCanHaveDefaultValue = (mParameter.Direction == LabVIEWNXGParameterDirections.Input) &&
                                            (mParameter.WireRequirement != LabVIEWNXGParameterWireRequirements.Unwired);
                return bCanHaveDefaultValue;
            }
        }

        /// <summary>
        /// This indicates if the LabVIEWNXGParameter is part of a default array.
        /// </summary>
        /// <param name="parentArrayName">
        /// This is the name of the topmost parent LabVIEWNXGParameter representing the
        /// array of which this LabVIEWNXGParameter is a part.
        /// </param>
        public override bool UsingDefaultValueForWholeArray(out string parentArrayName)
        {
            // Only an array that itself uses its default counts; the caption is returned as the
            // array name even when the result is false.
            bool bUsingDefaultValueForWholeArray = IsArray && UseDefaultValue;
            parentArrayName = ParameterCaption;

            return bUsingDefaultValueForWholeArray;
        }

        /// <summary>
        /// This will delete any unused array elements for the top Labview NXG parameter. This
        /// method is only called by the editor.
        /// </summary>
        public override bool DeleteUnusedArrayElements() => DeleteTopUnusedArrayElements(mParameter);

        /// <summary>
        /// Return the parameter object associated with this object.
        /// </summary>
        public override LabVIEWNXGParameter GetParameter() => mParameter;
    }

    /// <summary>
    /// Represents an element of a top level LabVIEW NXG parameter.
    /// </summary>
    public class BetterLVParameterElement : BetterLVParameter
    {
        /// <summary>
        /// The BetterLVParameterElement constructor. Initializes a member parameter field to the specified IParameter object.
        /// </summary>
        /// <param name="parameter">The LabVIEW NXG parameter object to save.</param>
        public BetterLVParameterElement(LabVIEWNXGParameter parameter)
        {
            mParameter = parameter;
        }

        /// <summary>
        /// Used to determine if this parameter is a top level parameter.
        /// </summary>
        public override bool IsTopLevelParameter => false;

        /// <summary>
        /// Used to determine if this parameter expects an array.
        /// </summary>
        public override int DefaultArraySize => GetDefaultArraySize(mParameter, out _);

        /// <summary>
        /// Indicates whether the pseudo-parameter DefaultValue should be displayed for this
        /// LabVIEW NXG parameter in the GUI grid.
        /// The LabVIEW NXG parameter must be an input, and all ancestor LabVIEW NXG parameters must evaluate
        /// to true.
        /// </summary>
        public override bool CanHaveDefaultValue
        {
            get
            {
                PropertyObject elementPropertyObject = mParameter.AsPropertyObject();
                var parentPropertyObject = elementPropertyObject.Parent;
                if (parentPropertyObject != null)
                {
                    // If this parameter object is part of a complex number with children "Real" and "Imaginary" then
                    // it should not have a default value.  A default value would have to be implemented for a complex
                    // parameter, instead of each of the children.
                    if (parentPropertyObject.Name == "ComplexParts")
                    {
                        return false;
                    }

                    //  If the top level parameter is of Complex datatype, it has no required wire, but it's elements do.
                    //  This means that the child wire state isn't exposed to TestStand and thus, we do not show the 
                    //  DefaultValue.
                    bool topLevelIsComplex = false;
                    // The grandparent of this element is taken as the top parameter. A structure
                    // whose type is complex hides the wire state of its children, so none of them
                    // shows a default value.
                    LabVIEWNXGParameter topLevelParameter = parentPropertyObject.Parent as LabVIEWNXGParameter;
                    if ((topLevelParameter.Category == LabVIEWNXGParameterCategories.LabVIEWNXG_structure) &&
                        (topLevelParameter.Type == LabVIEWNXGParameterTypes.LabVIEWNXG_complex))
                    {
                        topLevelIsComplex = true;
                    }

                    if (topLevelIsComplex)
                    {
                        return false;
                    }
                }

                // Elements that pass the complex checks, and elements with no parent, fall through
                // to the general direction, wiring and array-bounds rules.
                return ParameterCanHaveDefaultValue(mParameter);
            }
        }

        /// <summary>
        /// This indicates if the LabVIEWNXGParameter is part of a default array.
        /// </summary>
        /// <param name="parentArrayName">
        /// This is the name of the topmost parent LabVIEWNXG parameter representing the
        /// array of which this LabVIEWNXGParameter is a part.
        /// </param>
        public override bool UsingDefaultValueForWholeArray(out string parentArrayName)
        {
            return ParameterArrayIsUsingDefaultValue(mParameter, out parentArrayName);
        }

        /// <summary>
        /// This will delete any unused array elements for the top-level Labview NXG parameter. This
        /// method is only called by the editor.
        /// </summary>
        public override bool DeleteUnusedArrayElements() => DeleteChildUnusedArrayElements(GetParameter());

        /// <summary>
        /// Return the parameter object associated with this object.
        /// </summary>
        public override LabVIEWNXGParameter GetParameter() => GetParameter(mParameter.AsPropertyObject());

        private LabVIEWNXGParameter GetParameter(PropertyObject element)
        {
            // Walks up through every LabVIEWNXGParameter ancestor; the recursion ends at the first
            // ancestor that is not one, and the last parameter reached is what is returned.
            if (element.Parent is LabVIEWNXGParameter)
            {
                return GetParameter(element.Parent);
            }
            else
            {
                return element as LabVIEWNXGParameter;
            }
        }

        private int GetDefaultArraySize(LabVIEWNXGParameter parameter, out int[] upperBounds)
        {
            int defaultArraySize = 0;
            int arrayDimensions = parameter.ArrayDimensions;
            upperBounds = new int[arrayDimensions];

            for (int dimension = 0; dimension < arrayDimensions; dimension++)
            {
                int currentSize = parameter.GetDefaultArrayDimensionSize(dimension);
                // The total size is the product of all dimension sizes: sizes 3, 2 and 4 give 24.
                // With zero dimensions the loop does not run and the size is 0.
                defaultArraySize = (dimension == 0) ? currentSize : (defaultArraySize * currentSize);
                // Upper bounds are the last valid index of each dimension, one less than its
                // default size; a dimension of size 0 gives -1, so no index in it is in range.
                upperBounds[dimension] = currentSize - 1;
            }

            return defaultArraySize;
        }

        private bool ParentIsArray(PropertyObject arrayOfElements, out int defaultArraySize, out int[] upperBounds)
        {
            defaultArraySize = 0;
            upperBounds = null;
            // The element's container is the array holder, and its parent is the owning parameter
            // whose category decides whether bounds apply.
            LabVIEWNXGParameter parentArray = arrayOfElements.Parent as LabVIEWNXGParameter;
            bool isParentAnArray = IsArrayParameter(parentArray.Category);

            if (isParentAnArray)
            {
                defaultArraySize = GetDefaultArraySize(parentArray, out upperBounds);
            }

            return isParentAnArray;
        }

        /// <summary>
        /// This method will determine if the LabVIEWNXGParameter can have a default value.
        /// If the LabVIEWNXGParameter is part of TOP LabVIEWNXGParameter array then only the elements
        /// that are within the bounds of the current VI parameter array can display the
        /// "DefaultValue" pseudo parameter so long as they are Inputs AND wired.
        /// </summary>
        /// <param name="parameter">This IParameter object.</param>
        /// <returns>
        /// True if the LabVIEWNXGParameter should display a default value, false otherwise.
        /// </returns>
        private bool ParameterCanHaveDefaultValue(LabVIEWNXGParameter parameter)
        {
            bool bCanHaveDefaultValue = (parameter.Direction == LabVIEWNXGParameterDirections.Input) &&
                                        (parameter.WireRequirement != LabVIEWNXGParameterWireRequirements.Unwired);

            if (!IsTopParameter(parameter))
            {
                int defaultArraySize = 0;
                PropertyObject thisPropertyObject = parameter.AsPropertyObject();
                // The bounds check only matters while the element is still an input that is not
                // unwired; once that test fails the result stays false.
                if (bCanHaveDefaultValue && (thisPropertyObject.Parent != null))
                {
                    int[] upperBounds;
                    PropertyObject parentPropertyObject = thisPropertyObject.Parent;
                    if (ParentIsArray(parentPropertyObject, out defaultArraySize, out upperBounds))
                    {
                        // First get the array indexes of this parameter element.
                        string indexes = parameter.GetArrayElementIndex;
                        // An element with no array index cannot be placed within the parent's
                        // bounds, so it is never offered a default value.
                        if (indexes.Length == 0)
                        {
                            return false;
                        }

                        // If this is an array (or array of arrays),then parse each dimension and
                        // determine if the index to this parameter element is within the bounds
                        // of the parent array.
                        if (upperBounds.Length > 1)
                        {
                            // Splitting on both brackets with empty entries removed turns an index
                            // string such as "[2][0]" into "2" and "0", one entry per dimension,
                            // in the same order as upperBounds.
                            string[] values = indexes.Split(new char[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                            for (int dimension = 0; dimension < values.Length; dimension++)
                            {
                                // An element is out of range once any index exceeds the last valid
                                // index of its dimension. For a 3 by 2 default array the upper
                                // bounds are 2 and 1, so "[2][1]" stays eligible and "[3][0]" does
                                // not. The loop runs over the parsed values, so it assumes the
                                // index string has no more dimensions than upperBounds.
                                if (int.Parse(values[dimension], NumberStyles.Integer) > upperBounds[dimension])
                                {
                                    bCanHaveDefaultValue = false;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // With one dimension, the flat offset of the element is compared with
                            // the default size: for a default size of 4, offsets 0 through 3 may
                            // show a default value and offset 4 may not.
                            bCanHaveDefaultValue = (parentPropertyObject.GetArrayOffset("", 0, indexes) < defaultArraySize);
                        }
                    }
                    else
                    {
                        // When the direct container is not an array, the answer comes from the
                        // grandparent, so an element nested inside a structure inherits the
                        // eligibility of that structure; the recursion stops at a top parameter,
                        // which skips the bounds check.
                        PropertyObject parentsParent = parentPropertyObject.Parent;
                        bCanHaveDefaultValue = ParameterCanHaveDefaultValue(parentsParent as LabVIEWNXGParameter);
                    }
                }
            }

            return bCanHaveDefaultValue;
        }


        /// <summary>
        /// This indicates if the LabVIEWNXGParameter is part of a default array by checking its parent
        /// </summary>
        /// <param name="parameter">This LabVIEWNXGParameter.</param>
        /// <param name="parentArrayName">
        /// This is the name of the topmost parent LabVIEWNXGParameter representing the
        /// array of which this LabVIEWNXGParameter is a part.
        /// </param>
        /// <returns>
        /// True if this LabVIEWNXGParameter belongs to an array that is using the default value, false otherwise.
        /// </returns>
        private bool ParameterArrayIsUsingDefaultValue(LabVIEWNXGParameter parameter, out string parentArrayName)
        {
            bool bUsingDefaultValueForWholeArray = false;
            // A top parameter answers for itself and names itself as the array; below the top, the
            // name stays empty unless an array ancestor using its default is found.
            if (IsTopParameter(parameter))
            {
                bUsingDefaultValueForWholeArray = IsArrayParameter(parameter.Category) && parameter.UseDefaultValue;
                parentArrayName = parameter.ParameterName;
            }
            else
            {
                parentArrayName = string.Empty;
                PropertyObject thisPropertyObject = parameter.AsPropertyObject();
                if (thisPropertyObject.Parent != null)
                {
                    // The parameter two levels up is the owner of this element, since the level in
                    // between is the element container.
                    PropertyObject possibleParent = thisPropertyObject.Parent.Parent;
                    if (IsTopParameter(possibleParent as LabVIEWNXGParameter))
                    {
                        // When the owner is the top parameter, its own array and default state
                        // decide the result for every element beneath it.
                        bUsingDefaultValueForWholeArray = ParameterArrayIsUsingDefaultValue(possibleParent as LabVIEWNXGParameter, out parentArrayName);
                    }
                    else if (possibleParent is LabVIEWNXGParameter labVIEWNXGParameter)
                    {
                        // A non-array owner that uses its default defers to its own ancestors to
                        // find the enclosing array; an array owner that uses its default is itself
                        // the array that is named.
                        bUsingDefaultValueForWholeArray = labVIEWNXGParameter.UseDefaultValue;
                        if (bUsingDefaultValueForWholeArray)
                        {
                            if (!IsArrayParameter(labVIEWNXGParameter.Category))
                            {
                                bUsingDefaultValueForWholeArray = ParameterArrayIsUsingDefaultValue(labVIEWNXGParameter, out parentArrayName);
                            }
                            else
                            {
                                parentArrayName = labVIEWNXGParameter.ParameterName;
                            }
                        }
                    }
                }
            }

            return bUsingDefaultValueForWholeArray;
        }
    }

    /// <summary>
    /// A ParameterPropertySpecifier derived class for LabVIEW NXG parameters.
    /// </summary>
	public class LabVIEWNXGParameterPropertySpecifier : ParameterPropertySpecifier
	{
        /// <summary>
        /// Constructs a LabVIEWNXGParameterPropertySpecifier object.
        /// </summary>
        /// <param name="propertyLookupString">
        /// A dot-delimited string used to navigate through the 
        /// property object tree in order to reference the property
        /// object on which the grid will operate.
        /// </param>	
        public LabVIEWNXGParameterPropertySpecifier(string propertyLookupString)
            : base(propertyLookupString)
        {
        }

        /// <summary>
        /// Constructs a LabVIEWNXGParameterPropertySpecifier object.
        /// </summary>
        /// <param name="propertyLookupString">
        /// A dot-delimited string used to navigate through the 
        /// property object tree in order to reference the property
        /// object on which the grid will operate.
        /// </param>	
        /// <param name="ignoreCase">
        /// Specifies whether Get() and Set() should be case-sensitive
        /// with respect to property and value names.
        /// </param>
        public LabVIEWNXGParameterPropertySpecifier(string propertyLookupString, bool ignoreCase)
            : base(propertyLookupString, ignoreCase)
        {
        }

        /// <summary>
        /// Constructs a LabVIEWNXGParameterPropertySpecifier object.
        /// </summary>
        /// <param name="propertyLookupString">
        /// A dot-delimited string used to navigate through the 
        /// property object tree in order to reference the property
        /// object on which the grid will operate.
        /// </param>	
        /// <param name="extraLookupStrings">
        /// Additional property lookup strings that identify properties that
        /// are checked when evaluating CanGetValue() and CanSetValue().
        /// </param>	
        public LabVIEWNXGParameterPropertySpecifier(string propertyLookupString, params string[] extraLookupStrings)
            : base(propertyLookupString, false, extraLookupStrings)
        {
        }

        /// <summary>
        /// Returns the LabVIEWNXGParameter object from the paramObject which can be typecasted to various known
        /// parameter types in TestStand.
        /// </summary>
        /// <param name="paramObject">This is the object returned by GetValue or GetMember function call of PropertyObject object.</param>
        /// <returns> Returns a LabVIEWNXGParameter object.</returns>
        protected virtual BetterLVParameter GetLabVIEWNXGParameter(object paramObject)
        {
            LabVIEWNXGParameter param = paramObject as LabVIEWNXGParameter;
            // Top parameters and elements are wrapped differently so that default value, array
            // size and cleanup rules match where the parameter sits in the tree.
            return BetterLVParameter.IsTopParameter(param)
                ? new BetterLVTopParameter(param)
                : new BetterLVParameterElement(param);
        }

        /// <summary>
        /// Returns the LabVIEWNXGParameter object that composes a type definition from the paramObject which can be typecasted to various known
        /// parameter types in TestStand.  This is used to facilitate user access to types defined in LabVIEW NXG type definitions (.td files).
        /// </summary>
        /// <param name="paramObject">This is the object returned by GetValue or GetMember function call of PropertyObject object.</param>
        /// <returns> Returns a LabVIEWNXGParameter object.</returns>
        protected virtual BetterLVParameter GetLabVIEWNXGParameterType(object paramObject)
        {
            PropertyObject param = paramObject as PropertyObject;
            // The type definition is fetched from the property object and then wrapped by the same
            // top or element choice as the parameter itself.
            return GetLabVIEWNXGParameter(param.GetTypeDefinition("", 0));
        }
    }

    /// <summary>
    /// A ParameterMethodSpecifier derived class for LabVIEW NXG parameters.
    /// </summary>
    public class LabVIEWNXGParameterMethodSpecifier : ParameterMethodSpecifier
    {
        /// <summary>
        /// Returns the LabVIEWNXGParameter object from the paramObject which can be typecasted to various known
        /// parameter types in TestStand.
        /// </summary>
        /// <param name="paramObject">This is the object returned by GetValue or GetMember function call of PropertyObject object.</param>
        /// <returns> Returns a LabVIEWNXGParameter object.</returns>
        protected virtual BetterLVParameter GetLabVIEWNXGParameter(object paramObject)
        {
            // The parameter is resolved by the base specifier before being wrapped as a top
            // parameter or as an element.
            LabVIEWNXGParameter param = GetParameter(paramObject) as LabVIEWNXGParameter;
            return BetterLVParameter.IsTopParameter(param)
                ? new BetterLVTopParameter(param)
                : new BetterLVParameterElement(param);
        }
    }
}
