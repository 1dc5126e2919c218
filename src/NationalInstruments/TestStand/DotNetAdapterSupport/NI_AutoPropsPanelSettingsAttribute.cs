using System;

namespace NationalInstruments.TestStand.TSInterfaces
{
	/// <summary>
	/// Marks a .NET field with the display name and description its step-type property shows in the editor's panel.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class NI_AutoPropsPanelSettingsAttribute : Attribute
	{
		public string DisplayName;
		public string Description;
	}
}
