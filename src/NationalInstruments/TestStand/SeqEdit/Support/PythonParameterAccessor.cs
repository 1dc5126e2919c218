using System;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// A PythonParameterAccessor object represents the Python adapter settings for a single parameter
    /// </summary>
    public class PythonParameterAccessor : ParameterAccessorBase
    {
        /// <summary>
        /// The collection that created this accessor. Its Parent links to the enclosing array
        /// parameter, if there is one.
        /// </summary>
        private PythonParametersCollection mParentParameterCollection;

        /// <summary>
        /// The specifiers are static, so one instance of each is shared by every Python parameter
        /// accessor. Each is created lazily on first use without a lock.
        /// </summary>
        private static IPropertySpecifier sParameterNameSpecifier;
        private static IPropertySpecifier sValueExprSpecifier;
        private static IPropertySpecifier sCategorySpecifier;
        private static IPropertySpecifier sValidEvaluationTypesSpecifier;

        private static PythonParameterDisplayCreateCustomDataTypeDialogMethodSpecifier
            sDisplayCreateCustomDataTypeDialogSpecifier;

        /// <summary>
        /// Creates a new PythonParameterAccessor with the specified parameter index and PythonParametersCollection parent.
        /// </summary>
        /// <param name="index">The zero based index of the parameter.</param>
        /// <param name="stepCollection">parameter's step collection</param>
        /// <param name="parameterLookupString">The lookup string for the specific parameter.</param>
        /// <param name="propertySource">The IPropertySource handling this parameter's property specifiers.</param>
        /// <param name="parentParameterCollection">The parent PythonParametersCollection for this parameter.</param>
        public PythonParameterAccessor(int index, StepCollectionBase stepCollection, string parameterLookupString,
            IPropertySource propertySource, PythonParametersCollection parentParameterCollection) :
            base(index, stepCollection, parameterLookupString, propertySource)
        {
            mParentParameterCollection = parentParameterCollection;
        }

        /// <summary>
        /// Gets the parent PythonParametersCollection for this parameter.
        /// </summary>
        public virtual PythonParametersCollection ParentCollection
        {
            get
            {
                return mParentParameterCollection;
            }
        }

        /// <summary>
        /// Gets the PythonParameterAccessor that represents the grandparent
        /// array type parameter if this parameter is a Cluster or Array array element.
        /// </summary>
        public virtual PythonParameterAccessor ParentParameter
        {
            get
            {
                // Null when this parameter is not an array element, either because there is no
                // parent collection or because that collection has no parent.
                return ParentCollection != null ? ParentCollection.Parent : null;
            }
        }

        /// <summary>
        /// ValidEvaluationTypes property specifier.
        /// </summary>
        public static IPropertySpecifier ValidEvaluationTypesSpecifier
        {
            get
            {
                // Lazy creation without a lock. Concurrent first calls may each build an instance,
                // and the last one assigned wins.
                if (sValidEvaluationTypesSpecifier == null)
                {
                    sValidEvaluationTypesSpecifier = new PythonParameterValidEvaluationTypesPropertySpecifier();
                }

                return sValidEvaluationTypesSpecifier;
            }
        }

        /// <summary>
        /// Gets the IPropertyValueAccessor object that accesses the ValidEvaluationTypes property of the Python parameter object.
        /// </summary>
        public virtual IPropertyValueAccessor ValidEvaluationTypesAccessor
        {
            get
            {
                // The returned accessor binds the shared specifier to this parameter's index and
                // property source.
                return GetPropertyAccessor(ValidEvaluationTypesSpecifier);
            }
        }

        /// <summary>
        /// Gets the ParameterName property specifier.
        /// </summary>
        public static IPropertySpecifier ParameterNameSpecifier
        {
            get
            {
                // Created lazily on first use without a lock.
                if (sParameterNameSpecifier == null)
                {
                    sParameterNameSpecifier = new PythonParameterParameterNamePropertySpecifier();
                }

                return sParameterNameSpecifier;
            }
        }

        /// <summary>
        /// Gets the IPropertyValueAccessor object that accesses the ParameterName property of the Python parameter object.
        /// </summary>
        public virtual IPropertyValueAccessor ParameterNameAccessor
        {
            get
            {
                return GetPropertyAccessor(ParameterNameSpecifier);
            }
        }

        /// <summary>
        /// Gets the ValueExpr property specifier.
        /// </summary>
        public static IPropertySpecifier ValueExprSpecifier
        {
            get
            {
                // Created lazily on first use without a lock.
                if (sValueExprSpecifier == null)
                {
                    sValueExprSpecifier = new PythonParameterValueExprPropertySpecifier();
                }

                return sValueExprSpecifier;
            }
        }

        /// <summary>
        /// Gets the IPropertyValueAccessor object that accesses the ValueExpr property of the Python parameter object.
        /// </summary>
        public virtual IPropertyValueAccessor ValueExprAccessor
        {
            get
            {
                return GetPropertyAccessor(ValueExprSpecifier);
            }
        }

        /// <summary>
        /// Gets the Category property specifier.
        /// </summary>
        public static IPropertySpecifier CategorySpecifier
        {
            get
            {
                // Created lazily on first use without a lock.
                if (sCategorySpecifier == null)
                {
                    sCategorySpecifier = new PythonParameterCategoryPropertySpecifier();
                }

                return sCategorySpecifier;
            }
        }

        /// <summary>
        /// Gets the IPropertyValueAccessor object that accesses the Category property of the Python parameter object.
        /// </summary>
        public virtual IPropertyValueAccessor CategoryAccessor
        {
            get
            {
                return GetPropertyAccessor(CategorySpecifier);
            }
        }

        /// <summary>
        /// Private, because callers reach the dialog only through
        /// DisplayCreateCustomDataTypeDialogInvoker.
        /// </summary>
        private static PythonParameterDisplayCreateCustomDataTypeDialogMethodSpecifier
            DisplayCreateCustomDataTypeDialogSpecifier
        {
            get
            {
                // Created lazily on first use without a lock.
                if (sDisplayCreateCustomDataTypeDialogSpecifier == null)
                {
                    sDisplayCreateCustomDataTypeDialogSpecifier = new PythonParameterDisplayCreateCustomDataTypeDialogMethodSpecifier();
                }

                return sDisplayCreateCustomDataTypeDialogSpecifier;
            }
        }

        /// <summary>
        /// Gets the ModifyingMethodInvoker object that invokes the PythonAdapter.PythonParameter.DisplayCreateCustomDataTypeDialog method.
        /// </summary>
        public virtual ModifyingMethodInvoker DisplayCreateCustomDataTypeDialogInvoker
        {
            get
            {
                // The invoker binds the dialog method to this parameter, so the dialog runs as an
                // undoable modifying operation.
                return GetModifyingMethodInvoker(DisplayCreateCustomDataTypeDialogSpecifier);
            }
        }
    }
}
