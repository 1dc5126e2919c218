// The property loader rows that wait for src/…/PropertyLoaderUI to join the build (see src/EditorSupport.csproj); they
// join the job table with it (through Join in UIControlsJobs.cs).
using System;
using System.Collections.Generic;
using NationalInstruments.TestStand.PropertyLoaderUI;

namespace Host
{
	public static partial class Program
	{
		static readonly bool propertyLoaderJobsJoined = Join(new List<Job>
		{
			Row("property-lookup-details", "<lookup>: its category, sequence, step and the rest of the lookup", a =>
			{
				PropertySelectorCategory category;
				string sequence, step, rest;
				PropertyLoaderMiscUtil.GetDetailsForLookup(a[0], out category, out sequence, out step, out rest);
				Console.WriteLine(category + "\t" + sequence + "\t" + step + "\t" + rest);
				return category == PropertySelectorCategory.Unknown ? 1 : 0;
			}),
		});
	}
}
