/*
 * Maps editor method-specifier calls for classic LabVIEW parameters onto the object returned by
 * GetLabVIEWParameter, following the NXG parameter specifiers call for call. Query specifiers fold
 * successive index results into returnValue: a common array size that becomes null on
 * disagreement, or an OR of mismatch flags. Modifying specifiers perform the edit and return a
 * bool. Index 0 seeds each fold, so later indexes assume it has already run.
 */
using System.Diagnostics;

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
	/// Handles the GetDefaultArrayDimensionSize method in LabVIEW parameters.
	/// </summary>
	public class LabVIEWParameterGetDefaultArrayDimensionSizeMethodSpecifier : LabVIEWParameterMethodSpecifier, INonModifyingMethodSpecifier
	{
		#region INonModifyingMethodSpecifier Members

		public void Invoke(int index, PropertyObject parameterObject, ref object returnValue, ref object invokeData, object[] arguments)
		{
			// Only index 0, or a later index while a common size still stands, queries the
			// parameter. After a mismatch has nulled returnValue, no further sizes are read.
			if (index == 0 || returnValue != null)
			{
				int dimSize;
				int dimIndex = (int)arguments[0];
				// Example: dimension 0 with sizes 4 then 4 leaves 4, while 4 then 6 leaves null.
				dimSize = GetLabVIEWParameter(parameterObject).GetDefaultArrayDimensionSize(dimIndex);

				if (index == 0)
				{
					returnValue = dimSize;
				}
				else
				{
					// In debug builds, this checks the guard's promise that a later index finds a
					// stored size.
					Debug.Assert(returnValue != null);

					if (dimSize != ((int)returnValue))
					{
						returnValue = null;
					}
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// Handles the ExprClusterTypeMismatch method in LabVIEW parameters.
	/// </summary>
	internal class LabVIEWParameterExprClusterTypeMismatchMethodSpecifier : LabVIEWParameterMethodSpecifier, INonModifyingMethodSpecifier
	{
		#region INonModifyingMethodSpecifier Members

		/// <summary>
		/// Index 0 stores its flag, and later indexes OR theirs in. Example: false then true yields
		/// true, which no later false can undo.
		/// </summary>
		public void Invoke(int index, PropertyObject parameterObject, ref object returnValue, ref object invokeData, object[] arguments)
		{
			SequenceContext sc = arguments[0] as SequenceContext;

			bool mismatch = GetLabVIEWParameter(parameterObject).ExprClusterTypeMismatch(sc);

			if (index == 0)
			{
				returnValue = mismatch;
			}
			else
			{
				returnValue = mismatch || (bool)returnValue;
			}
		}

		#endregion
	}

	/// <summary>
	/// Handles the UpdateClusterMapping method in LabVIEW parameters.
	/// </summary>
	internal class LabVIEWParameterUpdateClusterMappingMethodSpecifier : LabVIEWParameterMethodSpecifier, IModifyingMethodSpecifier
	{
		#region ILabVIEWParameterMethodSpecifier Members

		public bool Invoke(int index, PropertyObject parameterObject, ref object invokeData, object[] arguments)
		{
			// A non-SequenceContext slot 0 gives a null context through the as-cast.
			SequenceContext sc = arguments[0] as SequenceContext;
			return GetLabVIEWParameter(parameterObject).UpdateClusterMapping(sc);
		}

		#endregion
	}

	/// <summary>
	/// Handles the DisplayCreateCustomDataTypeDialog method in LabVIEW parameters.
	/// </summary>
	internal class LabVIEWParameterDisplayCreateCustomDataTypeDialogMethodSpecifier : LabVIEWParameterMethodSpecifier, IModifyingMethodSpecifier
	{
		#region ILabVIEWParameterMethodSpecifier Members

		public bool Invoke(int index, PropertyObject parameterObject, ref object invokeData, object[] arguments)
		{
			// The dialog is shown only for index 0, so it appears once. The method returns false
			// on every path.
			if (index == 0)
			{
				SequenceContext sc = arguments[0] as SequenceContext;
				GetLabVIEWParameter(parameterObject).DisplayCreateCustomDataTypeDialog(sc);
			}

			return false;
		}

		#endregion
	}

	/// <summary>
	/// Handles the CreateDefaultArrayElements method in LabVIEW parameters.
	/// </summary>
	internal class LabVIEWParameterCreateDefaultArrayElementsMethodSpecifier : LabVIEWParameterMethodSpecifier, IModifyingMethodSpecifier
	{
		#region ILabVIEWParameterMethodSpecifier Members

		public bool Invoke(int index, PropertyObject parameterObject, ref object invokeData, object[] arguments)
		{
			// The wait cursor covers the element creation and is disposed when the using block
			// exits by return or exception.
			using (new AutoWaitCursor())
			{
				return GetLabVIEWParameter(parameterObject).CreateDefaultArrayElements();
			}
		}

		#endregion
	}

	/// <summary>
	/// Handles the DeleteArrayElements method in LabVIEW parameters.
	/// </summary>
	internal class LabVIEWParameterDeleteArrayElementsMethodSpecifier : LabVIEWParameterMethodSpecifier, IModifyingMethodSpecifier
	{
		#region ILabVIEWParameterMethodSpecifier Members

		public bool Invoke(int index, PropertyObject parameterObject, ref object invokeData, object[] arguments)
		{
			// The parameter's own bool from DeleteArrayElements becomes this specifier's result.
			return GetLabVIEWParameter(parameterObject).DeleteArrayElements();
		}

		#endregion
	}

	/// <summary>
	/// Handles the DeleteArrayElement method in LabVIEW parameters.
	/// </summary>
	internal class LabVIEWParameterDeleteArrayElementMethodSpecifier : LabVIEWParameterMethodSpecifier, IModifyingMethodSpecifier
	{
		#region ILabVIEWParameterMethodSpecifier Members

		public bool Invoke(int index, PropertyObject parameterObject, ref object invokeData, object[] arguments)
		{
			// Slot 0 is the dimension index, and true is returned without inspecting the deletion.
			int dimensionIndex = (int)arguments[0];
			GetLabVIEWParameter(parameterObject).DeleteArrayElement(dimensionIndex);

			return true;
		}

		#endregion
	}

	/// <summary>
	/// Handles the InsertArrayElement method in LabVIEW parameters.
	/// </summary>
	internal class LabVIEWParameterInsertArrayElementMethodSpecifier : LabVIEWParameterMethodSpecifier, IModifyingMethodSpecifier
	{
		#region ILabVIEWParameterMethodSpecifier Members

		public bool Invoke(int index, PropertyObject parameterObject, ref object invokeData, object[] arguments)
		{
			// Slot 0 is the dimension index for the insertion, and true is returned without
			// inspecting it.
			int dimensionIndex = (int)arguments[0];
			GetLabVIEWParameter(parameterObject).InsertArrayElement(dimensionIndex);

			return true;
		}

		#endregion
	}
}
