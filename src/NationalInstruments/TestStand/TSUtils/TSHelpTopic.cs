namespace NationalInstruments.TestStand.TSUtils
{
	/// <summary>
	/// Help topics of the module dialogs' tabs, by the tab.
	/// </summary>
	public enum TSHelpTopic
	{
		GeneralPropertyOptionsModuleTab = TSHelpManager.HelpIDs.BLV_DLG_MODULE_TAB_HELP_ID,
		ModuleTabLabVIEWNXGAdapter = TSHelpManager.HelpIDs.BLV_ADVANCED_SETTINGS_DLG_HELP_ID,
		ModuleTabEarlyAccess = TSHelpManager.HelpIDs.BLV_DLG_EARLY_ACCESS_HELP_ID
	}
}
