/*
 * Gives editor code per-property access to one DLL adapter parameter of the steps in a step
 * collection. Each property has a static specifier, built on its first read and then shared by
 * every accessor. A virtual instance property passes that specifier to the base
 * GetPropertyAccessor and gets back a value accessor bound to this parameter. The accessor also
 * keeps the DllParametersCollection that created it.
 */
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class DllParameterAccessor : CommonCParameterAccessor
    {
        /// <summary>
        /// Set once in the constructor. DllParametersCollection passes itself here.
        /// </summary>
        private DllParametersCollection mParentParameterCollection;
        /// <summary>
        /// The static specifier fields stay null until the matching static property is first read,
        /// and they are never reset after that. Read them through those properties, not directly.
        /// </summary>
        private static IPropertySpecifier sImaginaryPartValueExprSpecifier;
        private static IPropertySpecifier sTypeSpecifier;
        private static IPropertySpecifier sTSObjectParameterTypeSpecifier;
        private static IPropertySpecifier sCategorySpecifier;

        public DllParameterAccessor(int index, StepCollectionBase stepCollection, string parameterLookupString, IPropertySource propertySource, DllParametersCollection parentParameterCollection) : base(index, stepCollection, parameterLookupString, propertySource)
        {
            mParentParameterCollection = parentParameterCollection;
        }

        public virtual DllParametersCollection ParentCollection
        {
            get { return mParentParameterCollection; }
        }

        public static IPropertySpecifier CategorySpecifier
        {
            get
            {
                // The first read creates the specifier and later reads return the same object. The
                // Type, ImaginaryPartValueExpr and TSObjectParameterType properties below follow
                // the same pattern.
                if (sCategorySpecifier == null)
                {
                    sCategorySpecifier = new DllParameterCategoryPropertySpecifier();
                }
                return sCategorySpecifier;
            }
        }

        public virtual IPropertyValueAccessor CategoryAccessor
        {
            // Each read asks the base for a value accessor that pairs the shared CategorySpecifier
            // with this parameter. The other accessor properties work the same way with their own
            // specifiers.
            get { return GetPropertyAccessor(CategorySpecifier); }
        }

        public static IPropertySpecifier TypeSpecifier
        {
            get
            {
                if (sTypeSpecifier == null)
                {
                    sTypeSpecifier = new DllParameterTypePropertySpecifier();
                }
                return sTypeSpecifier;
            }
        }

        public virtual IPropertyValueAccessor TypeAccessor
        {
            // The value, default, edit and undo behaviour comes from
            // DllParameterTypePropertySpecifier, which reads and writes the parameter's
            // CommonCParameterTypes value.
            get { return GetPropertyAccessor(TypeSpecifier); }
        }

        public static IPropertySpecifier ImaginaryPartValueExprSpecifier
        {
            get
            {
                if (sImaginaryPartValueExprSpecifier == null)
                {
                    sImaginaryPartValueExprSpecifier = new DllParameterImaginaryPartValueExprPropertySpecifier();
                }
                return sImaginaryPartValueExprSpecifier;
            }
        }

        public virtual IPropertyValueAccessor ImaginaryPartValueExprAccessor
        {
            get { return GetPropertyAccessor(ImaginaryPartValueExprSpecifier); }
        }

        public static IPropertySpecifier TSObjectParameterTypeSpecifier
        {
            get
            {
                if (sTSObjectParameterTypeSpecifier == null)
                {
                    sTSObjectParameterTypeSpecifier = new DllParameterTSObjectParameterTypePropertySpecifier();
                }
                return sTSObjectParameterTypeSpecifier;
            }
        }

        public virtual IPropertyValueAccessor TSObjectParameterTypeAccessor
        {
            get { return GetPropertyAccessor(TSObjectParameterTypeSpecifier); }
        }
    }
}
