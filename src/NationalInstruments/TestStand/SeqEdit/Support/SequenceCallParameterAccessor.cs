using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// A SequenceCallParameterAccessor object represents a single parameter of a Call or
    /// NonblockingCall step.
    /// </summary>
    public class SequenceCallParameterAccessor : ParameterAccessorBase
    {
        /// <summary>
        /// The collection that created this accessor.
        /// </summary>
        private SequenceCallParametersCollection mParentParameterCollection;


        /// <summary>
        /// The specifiers are static and shared by every sequence call parameter accessor. Each is
        /// created lazily without a lock.
        /// </summary>
        private static IPropertySpecifier sNameSpecifier;
        private static IPropertySpecifier sTypeSpecifier;
        private static IPropertySpecifier sTypeDisplayStringSpecifier;
        private static IPropertySpecifier sPassByReferenceSpecifier;
        private static IPropertySpecifier sCommentSpecifier;
        private static IPropertySpecifier sValueExprSpecifier;
        private static IPropertySpecifier sUseDefaultValueSpecifier;
        private static IPropertySpecifier sValidEvaluationTypesSpecifier;
        private static IPropertySpecifier sActualArgumentHasAttributesPropertySpecifier;


        /// <summary>
        /// Creates a new SequenceCallParameterAccessor with the specified parameter index,
        /// step collection and property source.
        /// </summary>
        /// <param name="index">The zero based index of the parameter.</param>
        /// <param name="stepCollection">parameter's step collection</param>
        /// <param name="parameterLookupString">The lookup string to the parameter property.</param>
        /// <param name="propertySource">The IPropertySource handling this parameter's property specifiers.</param>
        /// <param name="parentParameterCollection">The parent SequenceCallParametersCollection object for this parameter.</param>
        public SequenceCallParameterAccessor(int index, StepCollectionBase stepCollection,
            string parameterLookupString, IPropertySource propertySource,
            SequenceCallParametersCollection parentParameterCollection) : base(index, stepCollection, parameterLookupString, propertySource)
        {
            mParentParameterCollection = parentParameterCollection;
        }

        /// <summary>
        /// Gets the parent SequenceCallParametersCollection for this parameter.
        /// </summary>
        public virtual SequenceCallParametersCollection ParentCollection
        {
            get
            {
                return mParentParameterCollection;
            }
        }

        /// <summary>
        /// Gets a ValueExpr IPropertyValueAccessor object to the ValueExpr
        /// </summary>
        public static IPropertySpecifier ValueExprSpecifier
        {
            get
            {
                // Created lazily on first use without a lock.
                if (sValueExprSpecifier == null)
                {
                    sValueExprSpecifier = new SequenceCallParameterValueExprPropertySpecifier();
                }

                return sValueExprSpecifier;
            }
        }

        /// <summary>
        /// Gets a ValueExpr IPropertyValueAccessor object to the ValueExpr property of the call parameter argument.
        /// </summary>
        public virtual IPropertyValueAccessor ValueExprAccessor
        {
            get
            {
                // Binds the shared specifier to this parameter's index and property source.
                return GetPropertyAccessor(ValueExprSpecifier);
            }
        }

        /// <summary>
        /// Gets a UseDefaultValue IPropertyValueAccessor object to the UseDefaultValue
        /// </summary>
        public static IPropertySpecifier UseDefaultValueSpecifier
        {
            get
            {
                // Created lazily on first use without a lock.
                if (sUseDefaultValueSpecifier == null)
                {
                    sUseDefaultValueSpecifier =
                        new SequenceCallParameterUseDefaultValuePropertySpecifier();
                }

                return sUseDefaultValueSpecifier;
            }
        }

        /// <summary>
        /// Gets a IPropertyValueAccessor object to the UseDefaultValue property of the call parameter argument.
        /// </summary>
        public virtual IPropertyValueAccessor UseDefaultValueAccessor
        {
            get
            {
                return GetPropertyAccessor(UseDefaultValueSpecifier);
            }
        }

        /// <summary>
        /// Gets a ValidEvaluationTypes IPropertyValueAccessor object to the ValidEvaluationTypes
        /// </summary>
        public static IPropertySpecifier ValidEvaluationTypesSpecifier
        {
            get
            {
                // Created lazily on first use without a lock.
                if (sValidEvaluationTypesSpecifier == null)
                {
                    sValidEvaluationTypesSpecifier =
                        new SequenceCallParameterValidEvaluationTypesPropertySpecifier();
                }

                return sValidEvaluationTypesSpecifier;
            }
        }

        /// <summary>
        /// Gets a ValidEvaluationTypes IPropertyValueAccessor object to the ValidEvaluationTypes property of the call parameter argument.
        /// </summary>
        public virtual IPropertyValueAccessor ValidEvaluationTypesAccessor
        {
            get
            {
                return GetPropertyAccessor(ValidEvaluationTypesSpecifier);
            }
        }

        /// <summary>
        /// Gets a Name IPropertyValueAccessor object to the Name
        /// </summary>
        public static IPropertySpecifier NameSpecifier
        {
            get
            {
                // Created lazily on first use without a lock.
                if (sNameSpecifier == null)
                {
                    sNameSpecifier = new SequenceCallParameterNamePropertySpecifier();
                }

                return sNameSpecifier;
            }
        }

        /// <summary>
        /// Gets a Name IPropertyValueAccessor object to the Name property of the call parameter argument.
        /// </summary>
        public virtual IPropertyValueAccessor NameAccessor
        {
            get
            {
                return GetPropertyAccessor(NameSpecifier);
            }
        }

        /// <summary>
        /// Gets a Type IPropertyValueAccessor object to the type of parameter
        /// </summary>
        public static IPropertySpecifier TypeSpecifier
        {
            get
            {
                // Created lazily on first use without a lock.
                if (sTypeSpecifier == null)
                {
                    sTypeSpecifier = new SequenceCallParameterTypePropertySpecifier();
                }

                return sTypeSpecifier;
            }
        }

        /// <summary>
        /// Gets a Type property IPropertyValueAccessor object to the type property of the call parameter argument.
        /// </summary>
        public virtual IPropertyValueAccessor TypeAccessor
        {
            get
            {
                return GetPropertyAccessor(TypeSpecifier);
            }
        }

        /// <summary>
        /// Gets a TypeDisplayString IPropertyValueAccessor object to the TypeDisplayString type of parameter
        /// </summary>
        public static IPropertySpecifier TypeDisplayStringSpecifier
        {
            get
            {
                // Created lazily on first use without a lock.
                if (sTypeDisplayStringSpecifier == null)
                {
                    sTypeDisplayStringSpecifier = new SequenceCallParameterTypeDisplayStringPropertySpecifier();
                }

                return sTypeDisplayStringSpecifier;
            }
        }

        /// <summary>
        /// Gets a TypeDisplayString property IPropertyValueAccessor object to the TypeDisplayString type property of the call parameter argument.
        /// </summary>
        public virtual IPropertyValueAccessor TypeDisplayStringAccessor
        {
            get
            {
                return GetPropertyAccessor(
                    TypeDisplayStringSpecifier);
            }
        }

        /// <summary>
        /// Gets an IPropertySpecifier object to the indirect value property of the call parameter argument.
        /// </summary>
        public static IPropertySpecifier PassByReferenceSpecifier
        {
            get
            {
                // Created lazily on first use without a lock.
                if (sPassByReferenceSpecifier == null)
                {
                    sPassByReferenceSpecifier = new SequenceCallParameterPassByReferencePropertySpecifier();
                }

                return sPassByReferenceSpecifier;
            }
        }

        /// <summary>
        /// Gets an IPropertyValueAccessor object to the indirect value property of the call parameter argument.
        /// </summary>
        public virtual IPropertyValueAccessor PassByReferenceAccessor
        {
            get
            {
                return GetPropertyAccessor(PassByReferenceSpecifier);
            }
        }

        /// <summary>
        /// Gets a Comment IPropertyValueAccessor object to the argument comment.
        /// </summary>
        public static IPropertySpecifier CommentSpecifier
        {
            get
            {
                // Created lazily on first use without a lock.
                if (sCommentSpecifier == null)
                {
                    sCommentSpecifier = new SequenceCallParameterCommentPropertySpecifier();
                }

                return sCommentSpecifier;
            }
        }

        /// <summary>
        /// Gets a Comment IPropertyValueAccessor object to the argument comment.
        /// </summary>
        public virtual IPropertyValueAccessor CommentAccessor
        {
            get
            {
                return GetPropertyAccessor(CommentSpecifier);
            }
        }

        /// <summary>
        /// Gets a IPropertyValueAccessor object to the HasAttributes property of the actual argument object.
        /// </summary>
        public static IPropertySpecifier ActualArgHasAttributesPropertySpecifier
        {
            get
            {
                // Created lazily on first use without a lock.
                if (sActualArgumentHasAttributesPropertySpecifier == null)
                {
                    sActualArgumentHasAttributesPropertySpecifier = new ActualArgumentHasAttributesPropertySpecifier();
                }

                return sActualArgumentHasAttributesPropertySpecifier;
            }
        }

        /// <summary>
        /// Overload of the base class method to return the attributes accessor object.
        /// </summary>
        public override IPropertyValueAccessor HasAttributesAccessor
        {
            get
            {
                // The override reports attributes of the actual argument object, not of the
                // parameter's own property object.
                return GetPropertyAccessor(ActualArgHasAttributesPropertySpecifier);
            }
        }

        /// <summary>
        /// A read-only specifier that reads HasAttributes from the actual argument of a parameter
        /// descriptor.
        /// </summary>
        private class ActualArgumentHasAttributesPropertySpecifier : SequenceCallParameterPropertySpecifier,
            IPropertySpecifier
        {
            /// <summary>
            /// An empty lookup, so no property lookup is tied to this value.
            /// </summary>
            public ActualArgumentHasAttributesPropertySpecifier() :
                base("")
            {
            }

            public object GetValue(object paramObject)
            {
                // paramObject must be a SequenceCallParameterDescriptor. Any other object gives
                // null here, and the next line then throws NullReferenceException.
                SequenceCallParameterDescriptor parameterDescriptor = paramObject as SequenceCallParameterDescriptor;
                return parameterDescriptor.ActualArgObject.HasAttributes;
            }

            public object GetDefaultValue(object rootProperty)
            {
                // No default is supplied, so callers get null.
                return null;
            }

            public bool IsEditable(object rootProperty)
            {
                // Always reported as read-only.
                return false;
            }

            public void SetValue(object rootProperty, object newValue)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public object GetStateForUndo(object rootProperty)
            {
                throw new Exception("The method or operation is not implemented.");
            }

            public void RestoreStateForUndo(object rootProperty, object stateObject)
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

    #region Methods
        /// <summary>
        /// Gets the IModifyingMethodSpecifier{T} that invokes the PropertyObject.DisplayAttributesDialog method
        /// on the actual parameter argument object.
        /// </summary>
        public static IModifyingMethodSpecifier<SequenceCallParameterDescriptor> DisplayAttributesMethodSpecifier
        {
            get
            {
                // Created lazily on first use without a lock.
                if (sDisplayAttributesMethodSpecifier == null)
                {
                    sDisplayAttributesMethodSpecifier = new SequenceCallParameterDisplayAttributesDialogMethodSpecifier();
                }

                return sDisplayAttributesMethodSpecifier;
            }
        }

        /// <summary>
        /// Gets the ModifyingMethodInvoker object that invokes the PropertyObject.DisplayAttributesDialog method
        /// on the actual parameter argument object.
        /// </summary>
        public override ModifyingMethodInvokerBase DisplayAttributesDialogMethodInvoker
        {
            get
            {
                // The dialog runs as a modifying method, so the changes it makes can be undone.
                return GetModifyingMethodInvoker(DisplayAttributesMethodSpecifier);
            }
        }

        /// <summary>
        /// Shared by all accessors and created lazily by DisplayAttributesMethodSpecifier.
        /// </summary>
        private static IModifyingMethodSpecifier<SequenceCallParameterDescriptor>
            sDisplayAttributesMethodSpecifier;

        /// <summary>
        /// Opens the attributes dialog on the actual argument object and undoes it by restoring a
        /// full clone of that object.
        /// </summary>
        private class SequenceCallParameterDisplayAttributesDialogMethodSpecifier :
            IModifyingMethodSpecifier<SequenceCallParameterDescriptor>
        {
            public bool Invoke(int index, SequenceCallParameterDescriptor parameterDescriptor,
                ref object invokeData, object[] arguments)
            {
                // Arguments are positional: title, then property object file, then flags. The
                // array must hold at least three items.
                string title = arguments[0] as string;
                PropertyObjectFile propFile = arguments[1] as PropertyObjectFile;
                // An unboxing cast, so arguments[2] must be a boxed int. A null or any other type
                // throws.
                int flags = (int)arguments[2];

                // The dialog's bool result is returned as the result of Invoke.
                return parameterDescriptor.ActualArgObject.DisplayAttributesDialog(title, propFile, flags);
            }

            public bool UseUndoStateForRedo()
            {
                // Returning true means redo reuses the undo snapshot, so RestoreStateForUndo is
                // typically not called for redo.
                return true;
            }

            public object GetStateForUndo(SequenceCallParameterDescriptor parameterDescriptor, object[] arguments)
            {
                // A clone is taken before the dialog runs, because the dialog edits the actual
                // argument object in place.
                return PropertySpecifierBase.ClonePropertyObject(parameterDescriptor.ActualArgObject);
            }

            public void RestoreStateForUndo(SequenceCallParameterDescriptor parameterDescriptor, object stateObject)
            {
                // Puts the cloned state back into the actual argument object. stateObject must be
                // the PropertyObject clone from GetStateForUndo.
                PropertySpecifierBase.ReplacePropertyObject(parameterDescriptor.ActualArgObject, stateObject as PropertyObject);
            }
        }
    #endregion
    }
}
