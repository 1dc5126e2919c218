// The property loader UI's rows; they join the job table at start (Program.cs).
using System;
using System.Collections.Generic;
using NationalInstruments.TestStand.PropertyLoaderUI;

namespace Host
{
	public static partial class Program
	{
		static readonly List<Job> PropertyLoaderJobs = new List<Job>
		{
			Row("property-lookup-details", "<lookup>: its category, sequence, step and the rest of the lookup", a =>
			{
				PropertySelectorCategory category;
				string sequence, step, rest;
				PropertyLoaderMiscUtil.GetDetailsForLookup(a[0], out category, out sequence, out step, out rest);
				Console.WriteLine(category + "\t" + sequence + "\t" + step + "\t" + rest);
				return category == PropertySelectorCategory.Unknown ? 1 : 0;
			}),
		};
	}
}
