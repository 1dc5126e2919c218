using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Property specifier that returns whether the elements of the array type of the parameter are incompatible with the type
	/// </summary>
	public class AdditionalResultAreElementsIncompatibleWithTypePropertySpecifier : PropertySpecifierBase, IPropertySpecifier
	{
		/// <summary>
		/// Construct a property specifier
		/// </summary>
		public AdditionalResultAreElementsIncompatibleWithTypePropertySpecifier()
			: base("")
		{ }


		/// <summary>
		/// Get the value of the property for the specifed root property
		/// </summary>
		/// <param name="rootProperty">Parameter object</param>
		/// <returns>Whether the elements of the array type of the parameter are incompatible with the type</returns>
		public object GetValue(object rootProperty)
		{
			// rootProperty must be an AdditionalResult, otherwise the cast throws.
			var result = (AdditionalResult)rootProperty;
			return result.AreElementsIncompatibleWithType;
		}

		/// <summary>
		/// Indicates the default value for the property (applies only to properties that implement
		/// both the Get and Set method) 
		/// </summary>
		/// <param name="rootProperty">Parameter object</param>
		/// <returns>null</returns>
		public object GetDefaultValue(object rootProperty)
		{
			return null;
		}
		/// <summary>
		/// Indicates whether the property is editable 
		/// </summary>
		/// <param name="rootProperty">Parameter object</param>
		/// <returns>False</returns>
		/// <remarks>This method is called after a call to GetValue</remarks>
		public bool IsEditable(object rootProperty)
		{
			// This value is computed and never editable, so SetValue and the undo methods do
			// nothing.
			return false;
		}

		/// <summary>
		/// Changes the value of the property to the specifed new value
		/// </summary>
		/// <param name="rootProperty">Parameter object</param>
		/// <param name="newValue">New property value</param>
		public void SetValue(object rootProperty, object newValue)
		{
			// do nothing, read-only
		}

		/// <summary>
		/// Returns an object that represents the state for the property. 
		/// </summary>
		/// <param name="rootProperty">Parameter object</param>
		/// <returns>This property is read-only returns null</returns>
		public object GetStateForUndo(object rootProperty)
		{
			return null;
		}

		/// <summary>
		/// Changes the value of the property to the state for undo specified
		/// </summary>
		/// <param name="rootProperty">Parameter object</param>
		/// <param name="stateObject">State object</param>
		public void RestoreStateForUndo(object rootProperty, object stateObject)
		{
			// can't undo readonly property
		}
	}

	/// <summary>
	/// Class that implements checking parameters using a particular filter for a step
	/// </summary>
	public class CheckParametersUsingFilterMethodSpecifier : IModifyingMethodSpecifier, IModifyingMethodSpecifier<PropertyObject>
	{
		/// <summary>
		/// Filtered means uncheck, NotFiltered means check, and Recurse means decide per element of
		/// an array or object.
		/// </summary>
		private enum FilterResult
		{
			Filtered,
			NotFiltered,
			Recurse
		}

		string mInSuffix;
		string mOutSuffix;

		/// <summary>
		/// Get an object that represents the state for undo
		/// </summary>
		/// <param name="rootPropertyObject">The step for which to check parameters</param>
		/// <param name="arguments">Not used</param>
		/// <returns>An opaque object that contains the state for undo</returns>
		public object GetStateForUndo(PropertyObject rootPropertyObject, object[] arguments)
		{                                  
			// The snapshot has one entry per top-level parameter in collection order. Nested
			// element states are not saved, so undo restores only the top level.
			Step step = (Step)rootPropertyObject;                                                                               
			var result = new CheckedStates[step.AdditionalResults.ParameterResults.Count];
			var paramResults = step.AdditionalResults.ParameterResults;
			var paramResultsCount = paramResults.Count;
			for(int paramResultIndex = 0; paramResultIndex < paramResultsCount; ++paramResultIndex)
			{
				result[paramResultIndex] = paramResults[paramResultIndex].CheckedState;
			}
			return result;
		}

		/// <summary>
		/// Restore the state for undo
		/// </summary>
		/// <param name="rootPropertyObject">The step for which to uncheck parameters</param>
		/// <param name="stateObject">An opaque object that contains the state for undo</param>
		public void RestoreStateForUndo(PropertyObject rootPropertyObject, object stateObject)
		{
			Step step = (Step)rootPropertyObject;
			CheckedStates[] oldCheckedStates = (CheckedStates[])stateObject;
			var paramResults = step.AdditionalResults.ParameterResults;
			var oldCheckedStatesCount = oldCheckedStates.Length;
			// The loop is bounded by the saved array length. It assumes the parameter collection
			// has not shrunk since the snapshot was taken.
			for(int paramResultIndex = 0; paramResultIndex < oldCheckedStatesCount; ++paramResultIndex)
			{
				paramResults[paramResultIndex].CheckedState = oldCheckedStates[paramResultIndex];
			}
		}

		/// <summary>
		/// Indicates whether the state for undo is also used for redo
		/// </summary>
		/// <returns>True</returns>
		public bool UseUndoStateForRedo()
		{
			// Returning true means a redo reuses the state captured for undo.
			return true;
		}

		/// <summary>
		/// Invoke the method
		/// </summary>
		/// <param name="index">Not used</param>
		/// <param name="rootPropertyObject">The step for which to check parameters</param>
		/// <param name="invokeData">Not used</param>
		/// <param name="arguments">The engine, the context used to evaluate the values to log, a CheckActions, and a ParameterFilter</param>
		/// <returns>True if a parameters was checked or unchecked</returns>
		public bool Invoke(int index, PropertyObject rootPropertyObject, ref object invokeData, object[] arguments)
		{
			Engine engine = (Engine)arguments[0];
			PropertyObject context = (PropertyObject)arguments[1];
			// The arguments must be in the order engine, context, CheckActions, ParameterFilter. A
			// wrong type throws an InvalidCastException here.
			CheckActions checkAction = (CheckActions)arguments[2];    
			ParameterFilter parameterFilter = (ParameterFilter)arguments[3];
			Step step = (Step)rootPropertyObject;

			// If we are dealing with custom additional results then IN_PARAMETER_SUFFIX and OUT_PARAMETER_SUFFIX don't apply.
			// But they apply to result parameters, i.e. we are talking about a Step.AdditionalResults.ParameterResults.
			mInSuffix = MiscUtil.RString(engine, "ADDITIONAL_RESULT", "IN_PARAMETER_SUFFIX");
			mOutSuffix = MiscUtil.RString(engine, "ADDITIONAL_RESULT", "OUT_PARAMETER_SUFFIX");

			return FilterParameters(checkAction, step.AdditionalResults.ParameterResults, context, parameterFilter);
		}

		/// <summary>
		/// Applies the check action to one collection level and returns true if any CheckedState
		/// changed, including changes made in nested elements. Parameters that get Recurse are left
		/// unchanged at this level.
		/// </summary>
		bool FilterParameters(CheckActions checkAction, AdditionalResults parameterResults, PropertyObject context, ParameterFilter parameterFilter)
		{
			bool result = false;
			// Check and Uncheck are independent flags, so both can run in one pass. Non-filtered
			// parameters are checked and filtered ones unchecked; with neither flag set, only
			// recursion happens and nothing changes.
			bool checkAll = ((checkAction & CheckActions.Check) != 0);
			bool uncheckAll = ((checkAction & CheckActions.Uncheck) != 0);
			foreach (AdditionalResult parameterResult in parameterResults)
			{
				FilterResult isFiltered = IsFilteredParameter(parameterResult, context, parameterFilter);
				CheckedStates oldChecked = parameterResult.CheckedState;
				if (isFiltered == FilterResult.NotFiltered && checkAll)
				{
					parameterResult.CheckedState = CheckedStates.Checked;
				}
				else if (isFiltered == FilterResult.Filtered && uncheckAll)
				{
					parameterResult.CheckedState = CheckedStates.Unchecked;
				}
				else if (isFiltered == FilterResult.Recurse)
				{                                       
					// recurse, but only include those properties in parameterFilter that apply within arrays and objects
					// do not recurse for 'in'/'out'
					ParameterFilter recurseParameterFilter = parameterFilter;
					// In and Out are decided by the top-level parameter name suffix, so they are
					// removed before recursing into elements. If nothing else is left, the
					// recursion is skipped.
					recurseParameterFilter &= ~(ParameterFilter.In | ParameterFilter.Out);

					if ((recurseParameterFilter != ParameterFilter.None) && 
						FilterParameters(checkAction, parameterResult.Elements, context, recurseParameterFilter))
					{
						result = true;
					}

					// note: normally recursion never happens
					// because an array/object is marked as compatible, only if all elements are compatible
					// so there is no need to check each individual element
				}
				// Comparing with the state read before the branch catches a change made by either
				// Check or Uncheck. A parameter that was already in the target state does not
				// count as a change.
				if (oldChecked != parameterResult.CheckedState)
				{
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns Filtered when any enabled filter matches and NotFiltered otherwise. Recurse is
		/// returned only when the value cannot be evaluated but the parameter has elements. The
		/// name tests run first, so an In/Out match never evaluates the expression.
		/// </summary>
		FilterResult IsFilteredParameter(AdditionalResult parameterResult, PropertyObject context, ParameterFilter parameterFilter)
		{
			bool in_filtered = (parameterFilter & ParameterFilter.In) != 0;
			bool out_filtered = (parameterFilter & ParameterFilter.Out) != 0;
			bool step_results = (parameterFilter & ParameterFilter.StepResults) != 0;
			bool object_references = (parameterFilter & ParameterFilter.ObjectReferences) != 0;
			bool non_cloneable = (parameterFilter & ParameterFilter.NonClonableObjects) != 0;

			if (in_filtered || out_filtered)
			{
				// could also check parameterResult.AdditionalResultKind
				// but suffixing is more reliable because it works for host additional results
				string name = MiscUtil.RemoveSurroundingQuotes(parameterResult.Name);

				// mInSuffix and mOutSuffix are set in Invoke, so this method depends on Invoke
				// having run first. The match is ordinal after the surrounding quotes are
				// stripped.
				if (in_filtered && name.EndsWith(mInSuffix, StringComparison.Ordinal))
				{
					return FilterResult.Filtered;
				}

				if (out_filtered && name.EndsWith(mOutSuffix, StringComparison.Ordinal))
				{
					return FilterResult.Filtered;
				}
			}
			if (step_results || non_cloneable || object_references)
			{
				string valueToLog = parameterResult.ValueToLog;
				// This is a prefix test ignoring case, so only expressions that start with
				// Step.Result. count as step results.
				if ((step_results && (valueToLog.StartsWith("Step.Result.", StringComparison.OrdinalIgnoreCase))))
				{
					return FilterResult.Filtered;
				}

				if (non_cloneable || object_references)
				{
					PropertyObject parameterValue;

					try
					{
						// The expression is evaluated only for the cloneable and reference
						// filters, since evaluation can throw or be costly.
						parameterValue = context.EvaluateEx(valueToLog, 3);
					}
					catch (System.Runtime.InteropServices.COMException)
					{
						// error dereferencing value, nothing to do with adapter object, e.g. Station.Tests.Value[X] where X = 10 and array only has 5 elements
						return FilterResult.NotFiltered;
					}

					if (parameterValue == null)
					{
						// value is not present
						// in that case, can't do the test for non-cloneable and object type
						// but still recurse for arrays of object and/or arrays of non-cloneable
						if (parameterResult.Elements.Count > 0)
						{
							return FilterResult.Recurse;
						}
						else
						{
							return FilterResult.NotFiltered;
						}
					}

					bool isNonCloneable = (!MiscUtil.IsCloneable(parameterValue));

					if (non_cloneable && isNonCloneable)
					{
						return FilterResult.Filtered;
					}

					// A reference that is also non-cloneable is not reported here. It is caught by
					// the non-cloneable test above only when that filter is on.
					if (object_references && 
						(!isNonCloneable) &&
						MiscUtil.IsTypeOrArrayOfType(parameterValue.Type, PropertyValueTypes.PropValType_Reference))
						
					{
						return FilterResult.Filtered;
					}
				}
			}
			return FilterResult.NotFiltered;
		}
	}
}
