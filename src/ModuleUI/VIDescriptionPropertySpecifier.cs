/*
 * Makes the VI description, and the default value too, return the given no-description text when
 * the base description is null or empty.
 */
using NationalInstruments.TestStand.Interop.UI;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace ModuleUI
{
	public class VIDescriptionPropertySpecifier : LabVIEWModuleVIDescriptionPropertySpecifier
	{
		string mNoDescriptionString;
		public VIDescriptionPropertySpecifier(string noDescriptionString)
		{
			mNoDescriptionString = noDescriptionString;
		}
		public override object GetValue(object stepObject)
		{
			// LVHelpPaneCtrl compares against this same text to decide whether to draw the
			// description in bold.
			string desc = (string)base.GetValue(stepObject);
			if(string.IsNullOrEmpty(desc))
				return mNoDescriptionString;
			
			return desc;
			
		}
		public override object  GetDefaultValue(object stepObject)
		{
			return mNoDescriptionString;
		}
	}
}
