using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// SequenceCallParameterElementAccessor derives from <see cref="ArrayElementAccessor"/>
	/// and represents an individual element of the actual arguments array for a SequenceCallModule.
	/// </summary>
	public class SequenceCallParameterElementAccessor : ArrayElementAccessor
	{
		/// <summary>
		/// Creates a new SequenceCallParameterElementAccessor with the specified ArrayLookupString.
		/// </summary>
		/// <param name="arrayLookupString">
		/// A String representing the lookup string for the subproperty.
		/// </param>
		public SequenceCallParameterElementAccessor(string arrayLookupString)
			: base(arrayLookupString)
		{
		}

		/// <summary>
		/// Gets the element from the specified step.
		/// </summary>
		/// <param name="rootObject">
		/// Specified PropertyObject. This can be a <see cref="NationalInstruments.TestStand.Interop.API.Step"/>
		/// or <see cref="NationalInstruments.TestStand.Interop.API.PropertyObject"/>.
		/// </param>
		/// <param name="index">
		/// An integer representing the element's index. 
		/// </param>
		/// <returns>
		/// An Object representing the first subproperty as an array.
		/// </returns>
		public override object GetElement(PropertyObject rootObject, int index)
		{
			// Returns a new descriptor on every call instead of the stored object, so specifiers
			// read the parameter and its actual argument lazily. A root object that is not a Step
			// is passed on as null.
			return new SequenceCallParameterDescriptor(rootObject as Step, index);
		}
	}

	/// <summary>
	/// Base for specifiers that act on a SequenceCallParameterDescriptor produced by
	/// SequenceCallParameterElementAccessor; the paramObject arguments below are expected to be
	/// such descriptors.
	/// </summary>
	public abstract class SequenceCallParameterPropertySpecifier : PropertySpecifierBase
	{
		/// <summary>
		/// Constructs a SequenceCallParameterPropertySpecifier
		/// </summary>
		/// <remarks>
		/// A case insensitive equality comparison is performed on the provided string.
		/// </remarks>
		/// <param name="propertyLookupString">
		/// Provide the case insensitive property lookup string to access the parameter members
		/// of interest. If there are no alternate lookup strings that could be provided or
		/// accepted at runtime, use the other constructor.
		/// </param>
		protected SequenceCallParameterPropertySpecifier(string propertyLookupString)
			: base(propertyLookupString, Array.Empty<string>())
		{

		}

		/// <summary>
		/// Constructs a SequenceCallParameterPropertySpecifier.
		/// </summary>
		/// <remarks>
		/// A case insensitive equality comparison is performed on the provided string.
		/// </remarks>
		/// <param name="propertyLookupString">
		/// Provide the property lookup string to access the parameter members
		/// of interest.
		/// </param>
		/// <param name="ignoreCase">
		/// Specify true to perform case insensitive matching for the <paramref name="propertyLookupString"/>
		/// parameter, false otherwise.
		/// </param>
		protected SequenceCallParameterPropertySpecifier(string propertyLookupString, bool ignoreCase)
			: base(propertyLookupString, ignoreCase, Array.Empty<string>())
		{

		}

		/// <summary>
		/// Constructs a SequenceCallParameterPropertySpecifier.
		/// </summary>
		/// <remarks>
		/// A case insensitive equality comparison is performed on the provided string.
		/// List extra lookup strings to specify additional lookup strings to compare this
		/// property against. Sometimes property comparison needs to be done on dynamic
		/// lookup strings rather than on a fixed constant string. Using alternate property
		/// names impacts performance to an extent and hence this should only be used when
		/// necessary.
		/// </remarks>
		/// <param name="propertyLookupString">
		/// Provide the property lookup string to access the parameter members
		/// of interest.
		/// </param>
		/// <param name="ignoreCase">
		/// Specify true to perform case insensitive matching for the <paramref name="propertyLookupString"/>
		/// and the <paramref name="extraLookupStrings"/> parameters, false otherwise.
		/// </param>
		/// <param name="extraLookupStrings">
		/// Provide alternate lookup strings that can be used when accessing the
		/// parameter members of interest.
		/// </param>
		protected SequenceCallParameterPropertySpecifier(string propertyLookupString, bool ignoreCase,
			params string[] extraLookupStrings)
			: base(propertyLookupString, ignoreCase, extraLookupStrings)
		{

		}

        protected virtual SequenceCallParameter GetSequenceCallParameter(object paramObject)
        {
            // Null when paramObject is not a descriptor throws here; an out-of-range index yields
            // a null parameter rather than an exception.
            return (paramObject as SequenceCallParameterDescriptor).Parameter;
        }

		/// <summary>
		/// Override point that defaults to the parameter itself; subclasses may return a different
		/// parameter to read the type from.
		/// </summary>
		protected virtual SequenceCallParameter GetSequenceCallParameterType(object paramObject)
		{
			return GetSequenceCallParameter(paramObject);
		}

		protected override bool IsPropertyEditable(object paramObject)
		{
			SequenceCallParameterDescriptor sequenceCallParameterDescriptor = paramObject as 
				SequenceCallParameterDescriptor;
            // Editability is decided by the actual argument property object, not by the sequence
            // parameter, and it is null when no actual argument exists at this index.
            return IsPropertyEditable(sequenceCallParameterDescriptor.ActualArgObject);
		}

		/// <summary>
		/// When control associates with a property specifier, it can reset property value
		/// to this place holder if its value is identical in more than one objects.
		/// </summary>
		public override bool HasDefaultValue
		{
			// No placeholder value, so mixed values across steps are never reset.
			get { return false; }
		}
	}

	/// <summary>
	/// An instance of SequenceCallParameterDescriptor is returned from the SequenceCallParameterElementCollection
	/// when a user modifies values in the actual arguments column. This class ties together the SequenceCallParameter
	/// and the actual argument PropertyObject together in one place so that SequenceCallParameterPropertySpecifier
	/// property specifiers can get and set <see cref="SequenceCallParameter"/> properties, as specified in
	/// <see cref="PropertySpecifierBase.GetElement(object)"/> and <see cref="PropertySpecifierBase.SetElement(object, object)"/>
	/// methods respectively in SequenceCallParameterPropertySpecifier subclasses.
	/// </summary>
	public class SequenceCallParameterDescriptor
	{
		/// <summary>
		/// The step and index are held, not the parameter, so each read reflects the module's
		/// current parameter list.
		/// </summary>
		private Step      mStep;
		private int       mParameterIndex;

		public SequenceCallParameterDescriptor(Step step, int parameterIndex)
		{
			mStep           = step;
			mParameterIndex = parameterIndex;
		}

        /// <summary>
        /// Returns the parameter index for this instance.
        /// </summary>
        public int ParameterIndex
        {
            get { return mParameterIndex; }
        }

        public NationalInstruments.TestStand.Interop.AdapterAPI.SequenceCallParameter Parameter
        {
            get
            {
                // Return null if mParameterIndex is not valid.
                var module = mStep.Module as NationalInstruments.TestStand.Interop.AdapterAPI.SequenceCallModule;
                // Only the upper bound is checked: for 3 parameters an index of 3 returns null,
                // but a negative index goes to the indexer. A step whose module is not a sequence
                // call module throws here.
                if (mParameterIndex > module.Parameters.Count - 1)
                    return null;

                return module.Parameters[mParameterIndex];
            }
        }

        public PropertyObject ActualArgObject
        {
            get
            {
                // return null if no actual args values exist
                if (mParameterIndex > mStep.AsPropertyObject().GetNumSubProperties("TS.SData.ActualArgs") - 1)
                    return null;

                // Actual arguments are read by position under TS.SData.ActualArgs, so they must
                // stay in the same order as the module parameters.
                return mStep.AsPropertyObject().GetNthSubProperty("TS.SData.ActualArgs", mParameterIndex, 0);
            }
        }
    }
}
