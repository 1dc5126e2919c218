using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;

namespace NationalInstruments.TestStand.IOConfigurationUI
{
	/// <summary>
	/// StepPropertySpecifier Class for session properties which need more control on instantiating the default value.
	/// </summary>
	class IOSessionPropertySpecifier : StepPropertySpecifier, IPropertySpecifier
	{
		// Default value used until the property is actually initialized. 
		internal const string DefaultValue = "";

        /// <summary>
        /// _mLookup
        /// </summary>
        private readonly string _mLookup = null;

        /// <summary>
        /// IOSessionPropertySpecifier
        /// </summary>
        /// <param name="lookup"></param>
        public IOSessionPropertySpecifier(string lookup) : base(lookup)
		{
			// The lookup is relative to the sweep parameter object that is passed to each method
			// below.
			_mLookup = lookup;
		}

        #region UndoHelpers
        /// <summary>
        /// GetValue
        /// </summary>
        /// <param name="sweepParameter"></param>
        /// <returns></returns>
        public object GetValue(object sweepParameter)
		{
			PropertyObject parameters = sweepParameter as PropertyObject;
			// The parameter must be a PropertyObject; any other object becomes null and causes a
			// NullReferenceException here.
			return parameters.GetValString(_mLookup, (int)PropertyOptions.PropOption_NoOptions);
		}

        /// <summary>
        /// Sets the string value at the lookup of the given property object
        /// </summary>
        /// <param name="sweepParameter"></param>
        /// <param name="newValue"></param>
        public virtual void SetValue(object sweepParameter, object newValue)
		{
			PropertyObject parameters = sweepParameter as PropertyObject;
			// newValue must be a string or null; any other type throws InvalidCastException.
			parameters.SetValString(_mLookup, (int)PropertyOptions.PropOption_NoOptions, (string) newValue);
		}

        /// <summary>
        /// GetStateForUndo
        /// </summary>
        /// <param name="sweepParameter"></param>
        /// <returns></returns>
        public object GetStateForUndo(object sweepParameter)
		{
			// The undo state is the plain string value, so restoring it is just another SetValue.
			return GetValue(sweepParameter);
		}

        /// <summary>
        /// IsEditable
        /// </summary>
        /// <param name="sweepParameter"></param>
        /// <returns></returns>
        public bool IsEditable(object sweepParameter)
		{
			return IsPropertyEditable(sweepParameter);
		}

        /// <summary>
        /// RestoreStateForUndo
        /// </summary>
        /// <param name="sweepParameter"></param>
        /// <param name="stateObject"></param>
        public void RestoreStateForUndo(object sweepParameter, object stateObject)
		{
			SetValue(sweepParameter, stateObject);
		}
		#endregion


        #region Property Specifier Methods
        /// <summary>
        /// GetDefaultValue
        /// </summary>
        /// <param name="sweepParameter"></param>
        /// <returns></returns>
		public object GetDefaultValue(object sweepParameter)
		{
			// New properties always start as an empty string, whatever parameter is given.
			return DefaultValue;
		}
        #endregion
    }
}
