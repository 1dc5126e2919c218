// The host example: does the host's part for each job and no more.
// Usage: Host.exe <job> [args]; with no job it prints the list of jobs, one a line.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NationalInstruments.TestStand.Interop.API;

namespace Host
{
	public static partial class Program
	{
		// One row a job: its name, what it takes, and the few lines that run it.
		public sealed class Job
		{
			public string Name;
			public string Usage;
			public Func<string[], int> Run;
		}

		static Job Row(string name, string usage, Func<string[], int> run)
		{
			return new Job { Name = name, Usage = usage, Run = run };
		}

		// The step of that name in the sequence's Main group.
		internal static Step FindStep(Sequence sequence, string stepName)
		{
			for (int i = 0; i < sequence.GetNumSteps(StepGroups.StepGroup_Main); i++)
				if (sequence.GetStep(i, StepGroups.StepGroup_Main).Name == stepName)
					return sequence.GetStep(i, StepGroups.StepGroup_Main);
			throw new ArgumentException("No step " + stepName);
		}

		// A module row opens its adapter's dialog only on a step of that adapter, as the editor does.
		internal static void CheckAdapter(Step step, string adapterKeyName)
		{
			if (step.Module.Adapter.KeyName != adapterKeyName)
				throw new ArgumentException("step " + step.Name + " is not a step of the " + adapterKeyName);
		}

		// Opens the sequence file and finds the step of that name in its MainSequence.
		internal static Step OpenStep(Engine engine, string path, string stepName, out SequenceFile file)
		{
			file = engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			return FindStep(file.GetSequenceByName("MainSequence"), stepName);
		}

		// The parts' own lists join the table.
		static Program()
		{
			Jobs.AddRange(TSUtilsJobs);
			Jobs.AddRange(UIControlsJobs);
			Jobs.AddRange(PropertyLoaderJobs);
		}

		static Engine engine;

		// The engine stand-in, created once for the jobs that need it.
		public static Engine Engine
		{
			get { return engine ?? (engine = new Engine()); }
		}

		public static Job Find(string name)
		{
			return Jobs.Find(j => j.Name == name);
		}

		[STAThread]
		public static int Main(string[] args)
		{
			if (args.Length == 0)
			{
				foreach (Job j in Jobs)
					Console.WriteLine(j.Name + (string.IsNullOrEmpty(j.Usage) ? "" : " " + j.Usage));
				return 0;
			}
			Job job = Find(args[0]);
			if (job == null)
			{
				Console.Error.WriteLine("unknown job: " + args[0]);
				return 2;
			}
			Application.EnableVisualStyles();
			string[] rest = new string[args.Length - 1];
			Array.Copy(args, 1, rest, 0, rest.Length);
			// A row's error ends it with its own message, one line, and a non-zero exit code.
			try
			{
				return job.Run(rest);
			}
			catch (Exception e)
			{
				while (e is System.Reflection.TargetInvocationException && e.InnerException != null)
					e = e.InnerException;
				// The row read past the arguments it was given: its usage tells what it takes.
				string message = e is IndexOutOfRangeException && e.TargetSite?.Module == typeof(Program).Module ? "missing argument; usage: " + job.Name + " " + job.Usage : e.Message;
				Console.Error.WriteLine(args[0] + ": " + string.Join(" ", message.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)));
				return 1;
			}
		}
	}
}
