/*
 * Forwards LabVIEW NXG parameter operations to the parameter object that GetLabVIEWNXGParameter
 * resolves from the PropertyObject. The two query specifiers fold results from successive index
 * values into one returnValue, either keeping a shared size or OR-ing flags. The modifying ones
 * perform the edit and return a bool. Index 0 starts each fold, and later indexes depend on what
 * it left in returnValue.
 */
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;
using NationalInstruments.TestStand.Interop.Controls;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.UI.Support;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.TSUtils;
using TSFileDiffer;
using Infragistics.Shared;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	/// <summary>
	/// Handles the GetDefaultArrayDimensionSize method in LabVIEW NXG parameters.
	/// </summary>
	public class LabVIEWNXGParameterGetDefaultArrayDimensionSizeMethodSpecifier : LabVIEWNXGParameterMethodSpecifier, INonModifyingMethodSpecifier
	{
		#region INonModifyingMethodSpecifier Members

		/// <summary>
		/// Index 0 stores its dimension size, and each later index compares its own size, setting
		/// returnValue to null on a mismatch. Once it is null, the guard skips any further index.
		/// Example: sizes 5, 5, 7 give 5 after the second call and null after the third.
		/// </summary>
		public void Invoke(int index, PropertyObject parameterObject, ref object returnValue, ref object invokeData, object[] arguments)
		{
			if (index == 0 || returnValue != null)
			{
				int dimensionIndex = (int)arguments[0];
				int size = GetLabVIEWNXGParameter(parameterObject).GetDefaultArrayDimensionSize(dimensionIndex);

				if (index == 0)
				{
					returnValue = size;
				}
				else if (returnValue != null && size != (int)returnValue)
				{
					returnValue = null;
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Handles the ExprClusterTypeMismatch method in LabVIEW NXG parameters.
	/// </summary>
	internal class LabVIEWNXGParameterExprClusterTypeMismatchMethodSpecifier : LabVIEWNXGParameterMethodSpecifier, INonModifyingMethodSpecifier
	{
		#region INonModifyingMethodSpecifier Members

		/// <summary>
		/// Combines results with OR, so returnValue stays true once any index has reported a
		/// mismatch. Example: false, true, false ends as true. A later index unboxes returnValue,
		/// so it relies on index 0 having stored a bool.
		/// </summary>
		public void Invoke(int index, PropertyObject parameterObject, ref object returnValue, ref object invokeData, object[] arguments)
		{
			SequenceContext context = arguments[0] as SequenceContext;

			bool typeMismatch = GetLabVIEWNXGParameter(parameterObject).ExprClusterTypeMismatch(context);

			if (index == 0)
			{
				returnValue = typeMismatch;
			}
			else
			{
				returnValue = typeMismatch || (bool)returnValue;
			}
		}

		#endregion
	}

	/// <summary>
	/// Handles the UpdateClusterMapping method in LabVIEW NXG parameters.
	/// </summary>
	internal class LabVIEWNXGParameterUpdateClusterMappingMethodSpecifier : LabVIEWNXGParameterMethodSpecifier, IModifyingMethodSpecifier
	{
		#region IModifyingMethodSpecifier Members

		public bool Invoke(int index, PropertyObject parameterObject, ref object invokeData, object[] arguments)
		{
			// The as-cast yields a null context when slot 0 is not a SequenceContext.
			SequenceContext context = arguments[0] as SequenceContext;
			// The parameter's own bool becomes this specifier's result.
			return GetLabVIEWNXGParameter(parameterObject).UpdateClusterMapping(context);
		}

		#endregion
	}

	/// <summary>
	/// Handles the DisplayCreateCustomDataTypeDialog method in LabVIEW NXG parameters.
	/// </summary>
	internal class LabVIEWNXGParameterDisplayCreateCustomDataTypeDialogMethodSpecifier : LabVIEWNXGParameterMethodSpecifier, IModifyingMethodSpecifier
	{
		#region IModifyingMethodSpecifier Members

		/// <summary>
		/// The dialog opens only for index 0, so it appears once however many indexes are
		/// processed. Every call returns false.
		/// </summary>
		public bool Invoke(int index, PropertyObject parameterObject, ref object invokeData, object[] arguments)
		{
			if (index == 0)
			{
				SequenceContext context = arguments[0] as SequenceContext;
				GetLabVIEWNXGParameter(parameterObject).DisplayCreateCustomDataTypeDialog(context);
			}

			return false;
		}

		#endregion
	}

	/// <summary>
	/// Handles the CreateDefaultArrayElements method in LabVIEW NXG parameters.
	/// </summary>
	internal class LabVIEWNXGParameterCreateDefaultArrayElementsMethodSpecifier : LabVIEWNXGParameterMethodSpecifier, IModifyingMethodSpecifier
	{
		#region IModifyingMethodSpecifier Members

		public bool Invoke(int index, PropertyObject parameterObject, ref object invokeData, object[] arguments)
		{
			// The wait cursor lasts while the elements are created and is disposed when the using
			// block exits, including on return or exception.
			using (new AutoWaitCursor())
			{
				return GetLabVIEWNXGParameter(parameterObject).CreateDefaultArrayElements();
			}
		}

		#endregion
	}

	/// <summary>
	/// Handles the DeleteArrayElements method in LabVIEW NXG parameters.
	/// </summary>
	internal class LabVIEWNXGParameterDeleteArrayElementsMethodSpecifier : LabVIEWNXGParameterMethodSpecifier, IModifyingMethodSpecifier
	{
		#region IModifyingMethodSpecifier Members

		public bool Invoke(int index, PropertyObject parameterObject, ref object invokeData, object[] arguments)
		{
			// The parameter's own bool from DeleteArrayElements becomes this specifier's result.
			return GetLabVIEWNXGParameter(parameterObject).DeleteArrayElements();
		}

		#endregion
	}

	/// <summary>
	/// Handles the DeleteArrayElement method in LabVIEW NXG parameters.
	/// </summary>
	internal class LabVIEWNXGParameterDeleteArrayElementMethodSpecifier : LabVIEWNXGParameterMethodSpecifier, IModifyingMethodSpecifier
	{
		#region IModifyingMethodSpecifier Members

		public bool Invoke(int index, PropertyObject parameterObject, ref object invokeData, object[] arguments)
		{
			// Slot 0 holds the dimension index, and the call reports true without checking any
			// outcome.
			int elementDimension = (int)arguments[0];
			GetLabVIEWNXGParameter(parameterObject).DeleteArrayElement(elementDimension);

			return true;
		}

		#endregion
	}

	/// <summary>
	/// Handles the InsertArrayElement method in LabVIEW NXG parameters.
	/// </summary>
	internal class LabVIEWNXGParameterInsertArrayElementMethodSpecifier : LabVIEWNXGParameterMethodSpecifier, IModifyingMethodSpecifier
	{
		#region IModifyingMethodSpecifier Members

		public bool Invoke(int index, PropertyObject parameterObject, ref object invokeData, object[] arguments)
		{
			// Slot 0 holds the dimension index for the insertion, and the call reports true
			// without checking any outcome.
			int elementDimension = (int)arguments[0];
			GetLabVIEWNXGParameter(parameterObject).InsertArrayElement(elementDimension);

			return true;
		}

		#endregion
	}
}
