using System;

using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.Interop.AdapterAPI;

using PropertyObjectProperty = NationalInstruments.TestStand.Interop.API.Property;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// This is the base for module collections. Method and property access is delegated to the
    /// owning step collection so that undo and invalidation go through it.
    /// </summary>
    public class ModuleCollectionBase
    {
        protected StepCollectionBase mStepCollection;

        protected ModuleCollectionBase(StepCollectionBase stepCollection)
        {
            mStepCollection = stepCollection;
        }

        //--------------------------------------------------------------------------
        // Get a PropertySpecifier from a property path. This function is used when
        // a PropertyObject is used as a wrapper for different Step Types in this module,
        // where each Step Type holds the object we want to manipulate in a different
        // path, and the root PropertyObject passed to us has the step type stored
        // in its type value. This function lets us build up a proper PropertySpecifier
        // to handle the object by chaining a GenericLookupStringPropertySpecifier
        // (which lets us specify our path explicitly) with whatever other PropertySpecifier
        // we need.
        public static IPropertySpecifier GetPropertySpecifier(string propertyObjectLookupString, PropertyObjectElements propertyObjectPart)
        {
            return PropertyObjectCollectionBase.GetPropertySpecifier(propertyObjectLookupString, propertyObjectPart);
        }
        //--------------------------------------------------------------------------
        protected IPropertyValueAccessor GetPropertyAccessor(IPropertySpecifier propertySpecifier)
        {
            // The cast assumes the step collection is also a PropertySource. If it is not, the
            // cast throws InvalidCastException.
            return ((PropertySource)mStepCollection).GetPropertyAccessor(propertySpecifier);
        }

        //--------------------------------------------------------------------------
        // Return an object that can be used to invoke a method that modifies the step.
        // The "get method ID" method is used to determine when forward application of
        // the method is safe and doesn't need to be aborted.
        protected ModifyingMethodInvoker GetModifyingMethodInvoker(IModifyingMethodSpecifier methodSpecifier)
        {
            return mStepCollection.GetModifyingMethodInvoker(methodSpecifier);
        }

        //--------------------------------------------------------------------------
        // Return an object that can be used to invoke a method that modifies the step,
        // as per the above version of this function. This version specifies the
        // type of the object we'll be modifying (which extracts the generic part term).
        protected ModifyingMethodInvoker<TSelectedObject> GetModifyingMethodInvoker<TSelectedObject>(IModifyingMethodSpecifier<TSelectedObject> methodSpecifier)
        {
            return mStepCollection.GetModifyingMethodInvoker<TSelectedObject>(methodSpecifier);
        }

        //--------------------------------------------------------------------------
        // Return an object that can be used to invoke a method that doesn't modify the
        // object.
        protected NonModifyingMethodInvoker GetNonModifyingMethodInvoker(INonModifyingMethodSpecifier methodSpecifier)
        {
            return mStepCollection.GetNonModifyingMethodInvoker(methodSpecifier);
        }

        //--------------------------------------------------------------------------
        // Clear any cached data because the module model has changed.
        public void ClearCachedData()
        {
            // Both hooks default to null in this class, so subclasses decide which caches exist.
            // Null results are skipped.
            ParametersCollectionBase parameters = GetParameters();
            if(parameters != null)
            {
                parameters.ClearCachedData();
            }

            DotNetCallCollectionAccessor dotNetCalls = GetDotNetCallCollection();
            if(dotNetCalls != null)
            {
                dotNetCalls.ClearCachedData();
            }
        }

        protected virtual ParametersCollectionBase GetParameters(){ return null; }
        protected virtual DotNetCallCollectionAccessor GetDotNetCallCollection(){ return null; }
    }

    //--------------------------------------------------------------------------
    // Specify paths based upon absolute lookup strings; the path starts at a step. This
    // class allows direct specification of the lookup string.
    public class ModuleGenericLookupStringPropertySpecifier : GenericLookupStringPropertySpecifier
    {
        /// <summary>
        /// Lookup paths are resolved relative to the step's own properties.
        /// </summary>
        public ModuleGenericLookupStringPropertySpecifier(string propertyLookupString)
            : base(new PropertyObjectPartDescriptor(propertyLookupString, PropertyObjectElements.StepProperties), null)
        {
        }
        /// <summary>
        /// Setting any property through this specifier unloads the step's module so the changed
        /// setting takes effect on the next load. This assumes stepObject is a Step whose Module is
        /// also a Module.
        /// </summary>
        protected override void OnSetValue(PropertyObject stepObject)
        {
            ((stepObject as Step).Module as Module).Unload();
        }
    }

    //==========================================================================
    // This class uses our PropertySpecifier approach to allow us to implement
    // all properties in one file. We do this by defining each property's type,
    // and chaining a StepPropertySpecifier with a PropertySpecifierPartContiner.
    //
    // By putting this weirdness behind an interface, we hide the generality
    // of handling many step types in a common way.
    public class ModulePropertySpecifier : StepPropertySpecifier
    {
        protected ModulePropertySpecifier(string propertyLookupString, bool ignoreCase)
            : base(propertyLookupString, ignoreCase)
        { }

        protected ModulePropertySpecifier(string propertyLookupString)
            : base(propertyLookupString)
        { }

        protected ModulePropertySpecifier(string propertyLookupString, bool ignoreCase, params string[] extraLookupStrings)
            : base(propertyLookupString, ignoreCase, extraLookupStrings)
        { }

        //--------------------------------------------------------------------------
        protected NationalInstruments.TestStand.Interop.API.Module GetModule(object stepObject) // Return a reference to the module inside the step object
        {
            // If no step can be resolved, the result is null rather than an exception, so callers
            // must check for null.
            NationalInstruments.TestStand.Interop.API.Step step = GetStep(stepObject);
            if (step == null)
                return null;
            else
                return step.Module;
        }
    }
}
