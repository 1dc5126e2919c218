using System;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	public static class AdditionalResultsUtil
	{
		/// <summary>
		/// Struct Used to cache information that's re-used while visiting the items in the log- or export list
		/// </summary>
		struct LowerBoundsForLoggingArrayCache
		{
			public int ContextId;
			public string ValueToLog;
			public string[] Names;
			public int[] Values;
		}

		/// <summary>
		/// This is a single-entry static cache keyed by context Id and expression. Repeated calls
		/// for the same pair return the same array instances, so callers must not modify them.
		/// </summary>
		static LowerBoundsForLoggingArrayCache sLowerBoundsForLoggingArrayCache;

		/// <summary>
		/// Provides information needed to log or export an additional result of array type
		/// </summary>
		/// <param name="context">Context with respect to which to evaluate the expression.  An object of array type is expected.
		/// To ensure the expectations are met, the call GetLowerBoundsForLoggingArray is preceeded with an evaluation with kPropertyGroupParam
		/// to obtain the nested type of the object.</param>
		/// <param name="valueToLog">Expression to evaluate with respect to the context.  An empty string is allowed, which is equivalent to specifying Context.Self.</param>
		/// <param name="names">Returns the descriptor names.  The names function as the indices for the arrays.  For example they can be used to export or log a particular index of the array.</param>
		/// <param name="values">Returns the lower bounds of the loggable array types, the lower bounds correspond to the names.
		/// The returned lower bounds are the start indices needed to enumerate all indices of the expression's dimension lengths.
		/// For example, the values can be used to export or log all elements of the array accordingly to an enumeration based on the lower bounds.</param>
		static void GetLowerBoundsForLoggingArray(SequenceContext context, string valueToLog, out string[] names, out int[] values)
		{
			// On a cache hit no evaluation happens. A changed array type under the same context
			// and expression would still return the old bounds.
			if (sLowerBoundsForLoggingArrayCache.ContextId == context.Id && sLowerBoundsForLoggingArrayCache.ValueToLog == valueToLog)
			{
				// Re-use the long-lived strings.
				names = sLowerBoundsForLoggingArrayCache.Names;
				values = sLowerBoundsForLoggingArrayCache.Values;
			}
			else // Evaluate the expression and create new values, re-use the variable values from the cache below to conserve garbage.
			{
				PropertyObjectType resultType = null;
				try
				{
					// IMPORTANT: kPropertyGroupParam is necessary to ensure a good result!
					resultType = context.AsPropertyObject().EvaluateEx(valueToLog, 5).Type;
				}
				catch (System.Runtime.InteropServices.COMException)
				{
					// Nothing to do, the expression is not a valid expression with respect to the context. Special handling not needed, e.g. Station.Tests.Value[X] where X = 10 and array only has 5 elements.
					// Keep resultType at null.
				}

				if (resultType != null && resultType.ValueType == PropertyValueTypes.PropValType_Container)
				{
					values = resultType.ArrayDimensions.GetLowerBounds();
				}
				else
				{
					// A value that is not a container, or an invalid expression, is treated as a
					// one-dimensional array starting at 0.
					values = new int[1] { 0 };
				}

				// names are the arrays descriptors names, these are used with LogValue to log arrays
				names = new string[values.Length];
				// One dimension is named "i"; several are numbered from 1. Example: a 2-D array
				// gives "i1","i2" and a 3-D array gives "i1","i2","i3".
				for (int i = 0; i < names.Length; i++)
				{
					names[i] = "i";
					if (names.Length > 1)
					{
						names[i] += (i + 1).ToString();
					}
				}

				// Cache might or might not have been used, fill it.
				sLowerBoundsForLoggingArrayCache.ContextId = context.Id;
				sLowerBoundsForLoggingArrayCache.ValueToLog = valueToLog;
				sLowerBoundsForLoggingArrayCache.Names = names;
				sLowerBoundsForLoggingArrayCache.Values = values;
			}
		}

		/// <summary>
		/// Walks up parent collections and returns true if any ancestor collection is a custom
		/// additional results collection. topLevelResultAccessor is the accessor directly in that
		/// collection, or null when none is found.
		/// </summary>
		static bool IsCustomAdditionalResult(AdditionalResultAccessor resultAccessor, out AdditionalResultAccessor topLevelResultAccessor)
		{
			topLevelResultAccessor = resultAccessor;
			while (topLevelResultAccessor !=  null)
			{
				var parentCollection = topLevelResultAccessor.ParentCollection;
				if (parentCollection is CustomAdditionalResultsCollectionAccessor)
				{
					return true;
				}
				// A parent collection with no ParentAccessor ends the loop and returns false.
				topLevelResultAccessor = parentCollection.ParentAccessor;
			}
			return false;
		}

		/// <summary>
		/// Utility function for AdditionalResultsItem_ChildQuery and AdditionalResultsCustomItem_ChildQuery to retrieve the appropriate children for LabelImplementation=ArrayAccessorsCollection.
		/// InsertionType=ForEach collection can have "items" (AdditionalResultsItem) that are arrays (accessors).  For those collections, we need to display "descriptors" (CustomItems).
		/// </summary>
		/// <param name="engine"></param>
		/// <param name="resultAccessor">The accessor of an AdditionalResultsItem custom item, the fallback for the current query, must not be null.</param>
		/// <returns>The descriptors to the array elements, one per dimension, holding the dimension's lower bound; null if the default implementation should be used (fallback) for the caller.</returns>
		public static NationalInstruments.TestStand.Interop.API.PropertyObject[] GetConstantsForLoggingArray(Engine engine, AdditionalResultAccessor resultAccessor)
		{
			// Stays null unless every condition below holds, which tells the caller to use its
			// default children.
			PropertyObject[] childrenOfAdditionalResultsCustomToList = null;

			AdditionalResultAccessor topLevelResultAccessor;
			bool isAnyType;
			// The conditions short-circuit in order. The any-type, type and value-to-log values
			// are read only after the accessor is known to be nested in a custom result.
			if (IsCustomAdditionalResult(resultAccessor, out topLevelResultAccessor)
				&& resultAccessor != topLevelResultAccessor // If these two are equal then additional result can't be an array, but could still be an array element accessor for an additional result collection that's an array.
				&& topLevelResultAccessor.IsAnyTypeAccessor.TryGetValue<bool>(out isAnyType) && !isAnyType
				&& topLevelResultAccessor.TypeAccessor.TryGetValue<PropertyObjectType>(out PropertyObjectType propertyObjectType) && propertyObjectType.ValueType == PropertyValueTypes.PropValType_Container
				&& topLevelResultAccessor.ValueToLogAccessor.TryGetValue<string>(out string valueToLog)
				)
			{
				// Obtain the logging constants, the dimension names and their respective lower bounds.
				// Note, resultAccessor.Editmanager.EditContext is representive of the root-most additional result accessor, it's not the ForEach parameter, all array accessors are children of the ForEach parameter, so it's safe to use for GetLowerBoundsForLoggingArray.
				GetLowerBoundsForLoggingArray(topLevelResultAccessor.EditManager.EditContext, valueToLog, out string[] names, out int[] values);

				// One Number property object is created per dimension. Its name is the descriptor
				// and its value is the lower bound, for example "i1"=0 and "i2"=0.
				childrenOfAdditionalResultsCustomToList = new PropertyObject[values.Length];
				for (int i = 0; i < childrenOfAdditionalResultsCustomToList.Length; i++) // for each dimension
				{
					// The name needs to be chosen carefully because it could interfere with standard editing of the item, e.g. Value renders a greyed out, edit-able value.
					childrenOfAdditionalResultsCustomToList[i] = engine.NewPropertyObject(PropertyValueTypes.PropValType_Number, false, "", 0);
					childrenOfAdditionalResultsCustomToList[i].Name = names[i];
					childrenOfAdditionalResultsCustomToList[i].SetValNumber("", 0, values[i]);
				}
			}
			return childrenOfAdditionalResultsCustomToList;
		}

		/// <summary>
		/// Takes an additional result and, if the additional result represents a custom additional result that is an array, outputs a dimension-qualifier string
		/// made of the descriptor names of the array's dimensions. For example, for a two-dimensional array the output string is "[i1][i2]".
		/// </summary>
		/// <param name="additionalResult"></param>
		/// <param name="dimensionString"></param>
		/// <returns>True if the dimension string was created</returns>
		public static bool GetDimensionStringForLoggingArray(AdditionalResult additionalResult, out string dimensionString)
		{
			dimensionString = string.Empty;

			if (additionalResult != null
				&& !additionalResult.IsAnyType
				&& additionalResult.Type.ValueType == PropertyValueTypes.PropValType_Container)  // Array dimensions are no longer relevant if type is any.
			{
				PropertyObject additionalResultPo = (PropertyObject)additionalResult;
				PropertyObject stepObj = GetStepObj(additionalResultPo);

				// Only supported for custom additional results, get the CustomItem.
				if (stepObj.GetPropertyObject("TS.CustomResults", 0) == additionalResultPo.Parent)
				{
					// A new edit context on the step is created for each call, so the cache in
					// GetLowerBoundsForLoggingArray is keyed by that context's Id.
					GetLowerBoundsForLoggingArray(new Engine().NewEditContext(stepObj, System.Type.Missing, out object _), additionalResult.ValueToLog, out string[] names, out _);

					// note, an alternative implementation would've used GetDescription(), but that would require realdim from a
					// Labview step.  The awkward part of this solution is that there are two different labels (descriptors)
					// one for the structure with realdim, and one withough (the structure w/o realdim has #File#xyz# artifacts,
					// the acutal dims are accessed like so: AdditionaResultsCustom[].GetDescriptors()[0], which safety-wise is
					// also not so great since calling GD() the first time creates new REALDIM property objects with no type info).
					// The current approach is simpler and its output can be used to do what's necessary for arrays.
					foreach (string name in names)  // for each dimension
					{
						// Example: names "i1","i2" produce "[i1][i2]"; a one-dimensional array
						// produces "[i]".
						dimensionString += ("[" + name + "]");
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the nearest Step ancestor, or the object itself if it is a Step. It returns null
		/// when no Step is found.
		/// </summary>
		static PropertyObject GetStepObj(PropertyObject obj)
		{
			while (obj != null && !(obj is Step))
			{
				obj = obj.Parent;
			}
			return obj;
		}

		/// <summary>
		/// Determine whether the additional result is an "out" of type array and the array is partially specified.
		/// </summary>
		/// <param name="additionalResult"></param>
		/// <returns></returns>
		public static CheckedStates GetDisplayCheckedState(AdditionalResult additionalResult)
		{
			CheckedStates checkedState = additionalResult.CheckedState;
			// A checked out array with individually listed elements is shown as partially checked.
			// Other states are shown unchanged.
			if (checkedState == CheckedStates.Checked && IsPartiallySpecifiedOutArray(additionalResult))
			{
				return CheckedStates.PartiallyChecked;
			}
			return checkedState;
		}

		public static bool IsPartiallySpecifiedOutArray(AdditionalResult additionalResult)
		{
			return additionalResult.Kind == AdditionalResultKinds.kAdditionalResultOut && 
				additionalResult.Elements.Count > 0 && 
				additionalResult.Type.ValueType == PropertyValueTypes.PropValType_Container;
		}
	}
}
