/*
 * Routes editor actions to a .NET step module or to one of its parameters. The two create-type
 * specifiers open a create-custom-data-type dialog, passing arguments[0] as a sequence context,
 * and return false. The delete and insert specifiers change a parameter's array at the position
 * given in arguments[0] and return true. Parameters are found through GetDotNetParameter, and
 * modules through GetModule.
 */
using AdapterAPI = NationalInstruments.TestStand.Interop.AdapterAPI;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	using TestStand = NationalInstruments.TestStand.Interop.API;

	internal class DotNetCreateTypeMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		#region IModifyingMethodSpecifier Methods

		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.DotNetModule dotNetModule = GetModule(stepObject) as AdapterAPI.DotNetModule;
			// Only the call with index 0 opens the dialog, so calls with any later index leave the
			// module untouched.
			if (index == 0)
				dotNetModule.DisplayCreateCustomDataTypeDialog(arguments[0] as TestStand.SequenceContext);
			// This returns false whatever the dialog did.
			return false;
		}

		#endregion
	}	// class DotNetCreateTypeMethodSpecifier

	internal class DotNetParameterCreateTypeMethodSpecifier : DotNetParameterMethodSpecifier, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		#region IModifyingMethodSpecifier Methods

		public bool Invoke(int index, TestStand.PropertyObject paramObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.DotNetParameter dotNetParameter = GetDotNetParameter(paramObject);
			// This uses the same index 0 rule as the module version above.
			if (index == 0)
				dotNetParameter.DisplayCreateCustomDataTypeDialog(arguments[0] as TestStand.SequenceContext);
			return false;
		}

		#endregion
	}	// class DotNetParameterCreateTypeMethodSpecifier

	internal class DotNetParameterDeleteArrayElementMethodSpecifier : DotNetParameterMethodSpecifier, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		#region IModifyingMethodSpecifier Methods

		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			// arguments[0] must hold a boxed int, or this unboxing cast throws.
			int arrayIndex = (int)arguments[0];
			GetDotNetParameter(stepObject).DeleteArrayElement(arrayIndex);
			// This returns true with no check, so every call counts as a modification.
			return true;
		}

		#endregion
	}	// class DotNetParameterDeleteArrayElementMethodSpecifier

	internal class DotNetParameterInsertArrayElementMethodSpecifier : DotNetParameterMethodSpecifier, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		#region IModifyingMethodSpecifier Methods

		public bool Invoke(int index, TestStand.PropertyObject stepObject, ref object invokeData, object[] arguments)
		{
			int arrayIndex = (int)arguments[0];
			// The same position rule applies here as for deletion.
			GetDotNetParameter(stepObject).InsertArrayElement(arrayIndex);
			return true;
		}

		#endregion
	}	// class DotNetParameterInsertArrayElementMethodSpecifier
}
