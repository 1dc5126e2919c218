/*
 * Adapts one nested LabVIEW parameter element, such as an array element or a cluster member, to
 * the LVParameter base, and forwards most members straight to the wrapped element. The members
 * that do more than forward walk up the PropertyObject parent chain. GetParameter climbs to the
 * enclosing LabVIEWParameter. CanHaveDefaultValue checks direction, wire requirement,
 * complex-cluster membership and whether the element's index string falls inside the parent
 * array's default bounds. UsingDefaultValueForWholeArray searches upward for an enclosing array
 * that is set to use its default value. Deleting one array element runs on a worker thread that
 * the caller waits on.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using System.Threading;
using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.UI;
using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class LVParameterElement : LVParameter
    {
        #region Fields
        /// <summary>
        /// The wrapped element, assigned once in the constructor and read by every member. It is
        /// not null-checked, so a null argument only fails when a member is first used.
        /// </summary>
        private LabVIEWParameterElement mParameter;

        #endregion

        public LVParameterElement(LabVIEWParameterElement parameter)
        {
            mParameter = parameter;
        }

        #region LVParameter Members

        public override string ParameterCaption
        {
            get { return mParameter.ElementCaption; }
        }

        public override int ArrayDimensions
        {
            get { return mParameter.ArrayDimensions; }
        }

        public override LabVIEWParameterCategories Category
        {
            get { return mParameter.Category; }
        }

        public override string DefaultValue
        {
            get { return mParameter.DefaultValue; }
        }

        /// <summary>
        /// Product of the default sizes of all dimensions, computed by GetDefaultArraySize, whose
        /// upper bounds are discarded here. Example: default sizes 3 and 4 give 12, and zero
        /// dimensions give 0.
        /// </summary>
        public override int DefaultArraySize
        {
            get
            {
                int[] upperBounds;
                return GetDefaultArraySize(mParameter, out upperBounds);
            }
        }

        public override LabVIEWParameterDirections Direction
        {
            get { return mParameter.Direction; }
        }

        public override PropertyObject[] EnumValues
        {
            get { return mParameter.GetEnumValues(); }
        }

        public override bool PartiallySpecified
        {
            get { return mParameter.PartiallySpecified; }
        }

        /// <summary>
        /// PassAsBinaryString, UseDefaultValue and ValueExpr are the only properties here with
        /// setters, and each write goes directly to the wrapped element.
        /// </summary>
        public override bool PassAsBinaryString
        {
            get { return mParameter.PassAsBinaryString; }
            set { mParameter.PassAsBinaryString = value; }
        }

        public override LabVIEWParameterTypes Type
        {
            get { return mParameter.Type; }
        }

        public override string TypeDisplayString
        {
            get { return mParameter.TypeDisplayString; }
        }

        public override bool UseDefaultValue
        {
            get { return mParameter.UseDefaultValue; }
            set { mParameter.UseDefaultValue = value; }
        }

        public override EvaluationTypes ValidEvaluationTypes
        {
            get { return mParameter.ValidEvaluationTypes; }
        }

        public override string ValueExpr
        {
            get { return mParameter.ValueExpr; }
            set { mParameter.ValueExpr = value; }
        }

        public override LabVIEWParameterWireRequirements WireRequirement
        {
            get { return mParameter.WireRequirement; }
        }

        public override LabVIEWParameterElements Elements
        {
            get { return mParameter.Elements; }
        }

        public override bool CanHaveDefaultValue
        {
            get
            {
                // Works on the element's PropertyObject view so that its Parent chain can be
                // inspected.
                PropertyObject element = mParameter.AsPropertyObject();

                // ComplexProperty elements do not have their own index
                // and cannot be handled directly.
                // This will cause us to abandon even looking for an index.
                if (element.Parent != null)
                {
                    // A parent named "ComplexParts" means this element is the real or imaginary
                    // part of a complex value, so it is rejected before any index lookup.
                    if (element.Parent.Name == "ComplexParts")
                    {
                        return false;
                    }

                    bool isInComplexArray = false;
                    // Element.Parent is the container that holds the elements, so its Parent is
                    // the owning parameter or element. It is checked for being an array of complex
                    // clusters under either interface type.
                    PropertyObject parent = element.Parent.Parent;
                    if (parent is LabVIEWParameter)
                    {
                        LabVIEWParameter arrayParameter = parent as LabVIEWParameter;
                        if ((arrayParameter.Category == LabVIEWParameterCategories.LabVIEWParameterArray)
                            && (arrayParameter.Type == LabVIEWParameterTypes.LabVIEWDTCOMPLEXCLUSTER))
                        {
                            isInComplexArray = true;
                        }
                    }
                    else if (parent is LabVIEWParameterElement)
                    {
                        LabVIEWParameterElement arrayParameter = parent as LabVIEWParameterElement;
                        if ((arrayParameter.Category == LabVIEWParameterCategories.LabVIEWParameterArray)
                            && (arrayParameter.Type == LabVIEWParameterTypes.LabVIEWDTCOMPLEXCLUSTER))
                        {
                            isInComplexArray = true;
                        }
                    }
                    // Any element directly inside an array of complex clusters is refused a
                    // default value. Otherwise the direction, wire and index rules below decide.
                    if (isInComplexArray)
                    {
                        return false;
                    }
                }

                // This parameter is an element of an array or an element of an array of clusters.
                return ParameterCanHaveDefaultValue(mParameter);
            }
        }

        public override LabVIEWParameterElement ComplexRealPartElement
        {
            get { return mParameter.ComplexRealPartElement; }
        }

        public override LabVIEWParameterElement ComplexImaginaryPartElement
        {
            get { return mParameter.ComplexImaginaryPartElement; }
        }

        public override bool IsArray
        {
            get { return IsArrayParameter(mParameter.Category); }
        }

        public override bool IsTopLevelParameter
        {
            // Always false, because this class only wraps elements nested under some parameter.
            get { return false; }
        }

        /// <summary>
        /// Delegates to the element overload of ParameterArrayIsUsingDefaultValue, which looks
        /// upward from this element.
        /// </summary>
        public override bool UsingDefaultValueForWholeArray(out string parentArrayName)
        {
            return ParameterArrayIsUsingDefaultValue(mParameter, out parentArrayName);
        }

        public override bool IsParameterMappingValid(out string reasonNotValid)
        {
            return mParameter.IsParameterMappingValid(out reasonNotValid);
        }

        public override bool IsNodeUsingDefault()
        {
            return mParameter.IsNodeUsingDefault;
        }

        public override int GetDefaultArrayDimensionSize(int dimension)
        {
            return mParameter.GetDefaultArrayDimensionSize(dimension);
        }

        public override bool ExprClusterTypeMismatch(SequenceContext sequenceContext)
        {
            return mParameter.ExprClusterTypeMismatch(sequenceContext);
        }

        public override bool UpdateClusterMapping(SequenceContext sequenceContext)
        {
            return mParameter.UpdateClusterMapping(sequenceContext);
        }

        public override bool DisplayCreateCustomDataTypeDialog(SequenceContext sequenceContext)
        {
            return mParameter.DisplayCreateCustomDataTypeDialog(sequenceContext);
        }

        public override bool CreateDefaultArrayElements()
        {
            return mParameter.CreateDefaultArrayElements();
        }

        public override bool DeleteArrayElements()
        {
            return mParameter.DeleteArrayElements();
        }

        public override bool DeleteUnusedArrayElements()
        {
            // Passes the enclosing top-level parameter found by GetParameter, not this element, to
            // the base helper.
            return DeleteUnusedArrayElements(GetParameter());
        }

        public override void DeleteArrayElement(int index)
        {
            // Only indexes below the current element count start a worker. A larger index does
            // nothing.
            if (index < mParameter.Elements.Count)
            {
                // The thread is joined right after Start, so the caller blocks until the deletion
                // finishes. Exceptions from the deletion are not rethrown here; the worker
                // displays them instead.
                System.Threading.Thread deleteArrayElementWorkerThread = new System.Threading.Thread(DeleteArrayElementInWorkerThread);
                deleteArrayElementWorkerThread.Start(index);
                deleteArrayElementWorkerThread.Join();
            }
        }

        private void DeleteArrayElementInWorkerThread(object index)
        {
            try
            {
                mParameter.DeleteArrayElement((int)index);
            }
            catch (Exception ex)
            {
                // A failed deletion is shown through MiscUtil.DisplayException using a newly
                // created EngineClass, and the caller is not told of the failure.
                MiscUtil.DisplayException(new EngineClass(), ex);
            }
        }

        public override void InsertArrayElement(int index)
        {
            mParameter.InsertArrayElement(index);
        }

        public override string GetArrayIndexString(int index)
        {
            return mParameter.GetArrayIndex(index, 0);
        }

        public override PropertyObject AsPropertyObject()
        {
            return mParameter.AsPropertyObject();
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Starts the upward search at this element's own PropertyObject.
        /// </summary>
        public override LabVIEWParameter GetParameter()
        {
            return GetParameter(mParameter.AsPropertyObject());
        }

        /// <summary>
        /// Recurses through Parent until an object casts to LabVIEWParameter. This assumes some
        /// ancestor of the element is a LabVIEWParameter.
        /// </summary>
        private LabVIEWParameter GetParameter(PropertyObject element)
        {
            LabVIEWParameter parameter = element as LabVIEWParameter;
            if (parameter == null)
            {
                // If this is a parameter element, check to see if the parent is
                // a parameter
                return GetParameter(element.Parent);
            }
            return parameter;
        }

        /// <summary>
        /// Computes the total default element count and per-dimension upper bounds. Example:
        /// default sizes 2 and 3 give 2, then 2 × 3 = 6, with upperBounds {1, 2}. A dimension of
        /// size 0 makes the total 0 and its upper bound -1.
        /// </summary>
        private int GetDefaultArraySize(LabVIEWParameter parameter, out int[] upperBounds)
        {
            int defaultSize = 0;
            int dimensions = parameter.ArrayDimensions;
            upperBounds = new int[dimensions];
            for (int i = 0; i < dimensions; ++i)
            {
                int size = parameter.GetDefaultArrayDimensionSize(i);
                defaultSize = i > 0 ? defaultSize * size : size;
                upperBounds[i] = size - 1;
            }
            return defaultSize;
        }

        /// <summary>
        /// Same computation as the LabVIEWParameter overload, repeated for the element interface
        /// type.
        /// </summary>
        private int GetDefaultArraySize(LabVIEWParameterElement parameter, out int[] upperBounds)
        {
            int defaultSize = 0;
            int dimensions = parameter.ArrayDimensions;
            upperBounds = new int[dimensions];
            for (int i = 0; i < dimensions; ++i)
            {
                int size = parameter.GetDefaultArrayDimensionSize(i);
                defaultSize = i > 0 ? defaultSize * size : size;
                upperBounds[i] = size - 1;
            }
            return defaultSize;
        }

        /// <summary>
        /// Receives the container of elements and inspects its parent. When that parent is an array
        /// parameter or element, reports its default size and bounds. Otherwise upperBounds stays
        /// null, so callers must read upperBounds only when this returns true.
        /// </summary>
        private bool ParentIsArray(PropertyObject arrayOfElements, out int defaultArraySize, out int[] upperBounds)
        {
            bool isArray = false;
            defaultArraySize = 0;
            upperBounds = null;
            PropertyObject parent = arrayOfElements.Parent;
            if (parent is LabVIEWParameter)
            {
                LabVIEWParameter parameter = parent as LabVIEWParameter;
                isArray = IsArrayParameter(parameter.Category);
                if (isArray)
                {
                    defaultArraySize = GetDefaultArraySize(parameter, out upperBounds);
                }
            }
            else if (parent is LabVIEWParameterElement)
            {
                LabVIEWParameterElement parameter = parent as LabVIEWParameterElement;
                isArray = IsArrayParameter(parameter.Category);
                if (isArray)
                {
                    defaultArraySize = GetDefaultArraySize(parameter, out upperBounds);
                }
            }
            return isArray;
        }

        /// <summary>
        /// Rule for a top-level parameter: only inputs whose wire requirement is not None may take
        /// a default value.
        /// </summary>
        private bool ParameterCanHaveDefaultValue(LabVIEWParameter parameter)
        {
            return (parameter.Direction == LabVIEWParameterDirections.LabVIEWParameterDirectionInput)
                   && (parameter.WireRequirement != LabVIEWParameterWireRequirements.LabVIEWParameterWireRequirementNone);
        }

        /// <summary>
        /// Starts from the same direction and wire rule, then narrows the result by where the
        /// element sits. An element with no parent keeps the base rule.
        /// </summary>
        private bool ParameterCanHaveDefaultValue(LabVIEWParameterElement parameter)
        {
            int defaultArraySize = 0;
            bool canHaveDefaultValue = (parameter.Direction == LabVIEWParameterDirections.LabVIEWParameterDirectionInput)
                   && (parameter.WireRequirement != LabVIEWParameterWireRequirements.LabVIEWParameterWireRequirementNone);

            PropertyObject element = parameter.AsPropertyObject();
            if (canHaveDefaultValue && (element.Parent != null))
            {
                int[] upperBounds;

                // This parameter is an element of an array of non-clusters or an array of scalars
                PropertyObject arrayOfElements = element.Parent;
                // Array case: the element's index must lie within the array's default bounds.
                // Non-array case: the decision defers to the enclosing cluster.
                if (ParentIsArray(arrayOfElements, out defaultArraySize, out upperBounds))
                {
                    string arrayElementIndex = parameter.IndexString;
                    // An empty index string gives false, whatever the bounds are.
                    if (arrayElementIndex.Length == 0)
                    {
                        // This parameter is an element of a top level array or
                        // the parameter array is not in context
                        return false;
                    }

                    /* Ensure that the element is valid for the array (based on index)
                     * Since the indices are specified by string, we need to make sure 
                     * within each dimension that the element is valid, because the
                     * GetArrayOffset method returns the value of the offset in a 1D array
                     * which makes two different elements overlap on the same offset in a
                     * multidimensional array
                    */
                    if (upperBounds.Length > 1)
                    {
                        // Multidimensional array...
                        string[] indices = arrayElementIndex.Split(new char[] { '[', ']' }, System.StringSplitOptions.RemoveEmptyEntries);
                        // Example: for upperBounds {1, 2}, the index "[1][3]" splits into "1" and
                        // "3". Since 3 > 2, the element falls outside the defaults and gets false.
                        // Int32.Parse throws if a piece is not an integer.
                        for (int i = 0; i < indices.Length; ++i)
                        {
                            if (Int32.Parse(indices[i], System.Globalization.NumberStyles.Integer) > upperBounds[i])
                            {
                                canHaveDefaultValue = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // 1D array... should be fine
                        canHaveDefaultValue = (arrayOfElements.GetArrayOffset("", 0, arrayElementIndex) < defaultArraySize);
                    }
                }
                else
                {
                    // This parameter is an element of an array of clusters or a cluster
                    PropertyObject parentCluster = arrayOfElements.Parent;
                    // Reaching here means the base rule already held, so taking the cluster
                    // owner's result works as an AND with it. If the grandparent is neither
                    // interface type, the value stays true.
                    if (parentCluster is LabVIEWParameter)
                    {
                        canHaveDefaultValue = ParameterCanHaveDefaultValue(parentCluster as LabVIEWParameter);
                    }
                    else if (parentCluster is LabVIEWParameterElement)
                    {
                        canHaveDefaultValue = ParameterCanHaveDefaultValue(parentCluster as LabVIEWParameterElement);
                    }
                }
            }
            return canHaveDefaultValue;
        }

        /// <summary>
        /// The caption is returned even when the result is false, so callers should read
        /// parentArrayName only on a true result.
        /// </summary>
        private bool ParameterArrayIsUsingDefaultValue(LabVIEWParameter parameter, out string parentArrayName)
        {
            bool usingDefaultValue = IsArrayParameter(parameter.Category) && parameter.UseDefaultValue;
            parentArrayName = parameter.ParameterCaption;
            return usingDefaultValue;
        }

        /// <summary>
        /// Looks at the grandparent, because the parent is the container of elements. It returns
        /// false with an empty name when there is no parent or the grandparent is neither interface
        /// type.
        /// </summary>
        private bool ParameterArrayIsUsingDefaultValue(LabVIEWParameterElement parameter, out string parentArrayName)
        {
            bool usingDefaultValue = false;
            parentArrayName = string.Empty;
            PropertyObject element = parameter.AsPropertyObject();
            if (element.Parent != null)
            {
                PropertyObject parent = element.Parent.Parent;
                if (parent is LabVIEWParameter)
                {
                    usingDefaultValue = ParameterArrayIsUsingDefaultValue(parent as LabVIEWParameter, out parentArrayName);
                }
                else if (parent is LabVIEWParameterElement)
                {
                    LabVIEWParameterElement labVIEWParameterElement = parent as LabVIEWParameterElement;
                    usingDefaultValue = labVIEWParameterElement.UseDefaultValue;
                    // A grandparent that is not using its default value stops the search with
                    // false. This also holds for a non-array cluster, whose own default-value flag
                    // must be set for the search to continue.
                    if (usingDefaultValue)
                    {
                        if (!IsArrayParameter(labVIEWParameterElement.Category))
                        {
                            // A non-array ancestor that uses its default, such as a cluster,
                            // continues the climb from that ancestor. Example: for element →
                            // cluster C (default) → array A (default), the search climbs from C,
                            // reaches A, returns true and reports A's caption.
                            usingDefaultValue = ParameterArrayIsUsingDefaultValue(labVIEWParameterElement, out parentArrayName);
                        }
                        else
                        {
                            // The nearest enclosing array that uses its default supplies the
                            // reported name, using its ElementCaption.
                            parentArrayName = labVIEWParameterElement.ElementCaption;
                        }
                    }
                }
            }
            return usingDefaultValue;
        }
        #endregion
    }
}
