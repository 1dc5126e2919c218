/*
 * Carries a lookup string, an options integer and a data string as read-only values, exposed to
 * COM through IUpdateTSConfigFileEventArgs.
 */
using System;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.UI;

namespace NationalInstruments.TestStand.TSDotNetUIControls
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("3E1BA802-0AF1-4106-87EF-69046961C98F")]
	[ProgId("NationalInstruments.TestStand.TSDotNetUIControls.UpdateTSConfigFileEventArgs")]
	public class UpdateTSConfigFileEventArgs : EventArgs, IUpdateTSConfigFileEventArgs
	{
		private string mLookupString;
		public string LookupString
		{
			get
			{
				return mLookupString;
			}
		}

		private string mTSPropertyData;
		public string TSPropertyData
		{
			get
			{
				return mTSPropertyData;
			}
		}

		private int mTSPropertyOptions;
		public int TSPropertyOptions
		{
			get
			{
				return mTSPropertyOptions;
			}
		}

		/// <summary>
		/// Takes the options before the data, unlike the order of the properties, so callers must
		/// pass arguments in this order.
		/// </summary>
		public UpdateTSConfigFileEventArgs(string lookupString, int tsPropertyOptions, string tsPropertyData)
		{
			mLookupString = lookupString;
			mTSPropertyOptions = tsPropertyOptions;
			mTSPropertyData = tsPropertyData;
		}

	}
}
