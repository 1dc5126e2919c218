using AdapterAPI = NationalInstruments.TestStand.Interop.AdapterAPI;
using System.Runtime.InteropServices;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
	using TestStand = NationalInstruments.TestStand.Interop.API;

	// This INonModifyingMethodSpecifier implementation handles the ReloadServer method action.
	internal class ActiveXReloadServerMethodSpecifier : ModuleMethodSpecifierBase, INonModifyingMethodSpecifier
	{
		#region INonModifyingMethodSpecifier Methods

		public void Invoke(int index, TestStand.PropertyObject rootPropertyObject, ref object returnValue, ref object invokeData, params object[] arguments)
		{
			AdapterAPI.ActiveXModule activeXModule = GetModule(rootPropertyObject) as AdapterAPI.ActiveXModule;
			activeXModule.ReloadServer();
		}
		#endregion
	}	// class ActiveXReloadServerMethodSpecifier

	// This IModifyingMethodSpecifier implementation handles method actions for ActiveX modules where there may be method signature changes.
	internal class ActiveXReloadCallDataMethodSpecifier : ModuleMethodSpecifierBase, IModifyingMethodSpecifier, IModifyingMethodSpecifier<TestStand.PropertyObject>
	{
		public override bool UseUndoStateForRedo()
		{
			// Return true so that a call to Redo() find the same state as what was present prior to the undo.
			return true;
		}

		#region IModifyingMethodSpecifier Methods

		/// <summary>
		/// Re-applies the existing server, class, interface and member settings so the adapter
		/// reloads type information and call data. The step counts as changed only if the call data
		/// actually differs afterwards.
		/// </summary>
		public bool Invoke(int index, TestStand.PropertyObject rootPropertyObject, ref object invokeData, object[] arguments)
		{
			AdapterAPI.ActiveXModule activeXModule = GetModule(rootPropertyObject) as AdapterAPI.ActiveXModule;

			// Snapshot the call data before the reload so it can be compared with the result
			// below.
			TestStand.PropertyObject callDataClone = rootPropertyObject.Clone("TS.SData.Call", 671088640);

			// These self-assignments are intentional. Each setter triggers the adapter to refresh
			// from the server, and they run in dependency order from server down to member.
			activeXModule.ServerId = activeXModule.ServerId;
			activeXModule.CoClassName = activeXModule.CoClassName;
			activeXModule.InterfaceName = activeXModule.InterfaceName;
			activeXModule.MemberType = activeXModule.MemberType;

			try
			{
				// MemberName is set last because it depends on the member type and interface set
				// above.
				activeXModule.MemberName = activeXModule.MemberName;
			}
			catch (COMException ex)
			//Since memberName is set to empty if there are errors during the update , if this is the case do not throw an exception.
			{
				// Only this specific error, with the member type unknown, is tolerated. The member
				// name is then cleared, and every other COM failure propagates.
				if (ex.ErrorCode == -17300
				&& activeXModule.MemberType == AdapterAPI.ActiveXMemberTypes.ActiveXMemberType_Unknown)
				{
					activeXModule.MemberName = "";
				}
				else
					throw;
			}

			// Returns true only when the reload produced different call data, so no undo entry is
			// recorded for a no-op reload.
			return !(rootPropertyObject.GetPropertyObject("TS.SData.Call", 0).IsEqualTo(callDataClone, 0));

			#endregion
		}
	}   // class ActiveXReloadCallDataMethodSpecifier
}
