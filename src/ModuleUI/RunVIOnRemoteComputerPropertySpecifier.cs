/*
 * Shows a LabVIEW module's remote-execution settings as one true/false value for a settings panel.
 * Reading gives true unless the Idle call option is set, and requires a remote host, a host
 * expression or a remote VI path. Writing false saves the current host in the parent panel and
 * clears all three; writing true restores the saved host. Undo state goes through the base class's
 * property-value helpers.
 */
using System;
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace ModuleUI
{
	public class RunVIOnRemoteComputerPropertySpecifier : LabVIEWModulePropertySpecifier, IPropertySpecifier
	{
		private LVAdvanceSettingsPanel mParentPanel;
		
		public RunVIOnRemoteComputerPropertySpecifier(LVAdvanceSettingsPanel parentPanel)
			:base("TS.SData.ViCall.RemoteHost", false, "TS.SData.ViCall.RemoteHostByExpr", "TS.SData.ViCall.RemoteVIPath", "TS.SData.ViCall.AutoDetectLVRT")
		{
			this.mParentPanel = parentPanel;
		}

		#region IPropertySpecifier Members

		public virtual bool IsEditable(object stepObject)
		{
			return this.IsPropertyEditable(stepObject);
		}

		public virtual object GetDefaultValue(object stepObject)
		{
			return Convert(this.GetLabVIEWModuleType(stepObject));
		}

		public virtual object GetValue(object stepObject)
		{
			return Convert(this.GetLabVIEWModule(stepObject));
		}

		private static bool Convert(LabVIEWModule module)
		{
			// With the Idle bit set, the result is false whatever remote settings exist.
			bool idle = (module.VICallOptions & (int) LVModuleViCallOptions.Idle) != 0;
			bool hostByExpression = module.SpecifyHostByExpression;
			string vipath = module.RemoteVIPath;
			string host = module.RemoteHost;

			return (!idle) && ( (host.Length > 0) || hostByExpression || (vipath.Length > 0));
		}

		public virtual void SetValue(object stepObject, object newValue)
		{
			// newValue must be a boxed bool.
			bool remoteHostSet = (bool) newValue;
			LabVIEWModule module = this.GetLabVIEWModule(stepObject);
			
			if (remoteHostSet)
			{
				// Restores the host that the last false write stored on the parent panel.
				module.RemoteHost = this.mParentPanel.OldRemoteHost;
			}
			else
			{
				string remoteHost = module.RemoteHost;
				if (remoteHost.Length == 0)
				{
					// An empty host is saved as "localhost", so a later true write never restores
					// an empty host.
					remoteHost = "localhost";
				}
				this.mParentPanel.OldRemoteHost = remoteHost;
				module.RemoteHost = string.Empty;
				module.RemoteVIPath = string.Empty;
				module.SpecifyHostByExpression = false;
			}
		}

		public virtual object GetStateForUndo(object stepObject)
		{
			return GetPropertyObjectValues(stepObject);
		}

		public virtual void RestoreStateForUndo(object stepObject, object stateObject)
		{
			SetPropertyObjectValues(stepObject, stateObject);
		}

		#endregion
	}
}
