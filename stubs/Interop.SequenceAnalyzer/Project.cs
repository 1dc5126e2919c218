// Stand-in for the engine's sequence analyzer server (can't be had here): analysis projects (*.tsaproj XML), the analysis walk and its messages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.SequenceAnalyzer
{
	class AnalysisStatusImpl : AnalysisStatus
	{
		bool mIsAnalyzing;
		/// <summary>Set by the analysis thread once it has walked its files; the next read of IsAnalyzing, on the thread of the
		/// caller that polls the status, ends the analysis there with Finish (null once the analysis has ended or was aborted).</summary>
		public volatile bool Done;
		public Action Finish;

		public bool IsAnalyzing
		{
			get
			{
				if (mIsAnalyzing && Done && Finish != null)
				{
					Action finish = Finish;
					Finish = null;
					mIsAnalyzing = false;
					finish();
				}
				return mIsAnalyzing;
			}
			set { mIsAnalyzing = value; }
		}
		public bool AnalysisStopped { get; set; }
		public DateTime StartTime { get; set; }
		public string LastStatusMessage { get; set; } = "";
		public string UserName { get; set; } = "";
		public string ComputerName { get; set; } = "";
		public int NumberOfFilesToAnalyze { get; set; }
		public int NumberOfFilesAnalyzed { get; set; }
		public int NumberOfSequencesToAnalyze { get; set; }
		public int NumberOfSequencesAnalyzed { get; set; }
		public int ElapsedTime { get; set; }
	}

	class AnalysisMessageImpl : AnalysisMessage
	{
		readonly Engine mEngine;
		Locations mLocations;
		public string RuleId { get; set; } = "";
		public string Text { get; set; } = "";
		public RuleSeverity Severity { get; set; }
		public MessageStatus Status { get; set; }
		public bool IsCurrent { get; set; }
		public string JustificationForIgnore { get; set; } = "";
		/// <summary>The first location as plain data: the file and the property's lookup string in it.</summary>
		public string FilePath = "", Lookup = "";

		public AnalysisMessageImpl(Engine engine, Locations locations) { mEngine = engine; mLocations = locations; }

		/// <summary>Messages read back from XML get their location again from the file, through the engine.</summary>
		public Locations Locations
		{
			get
			{
				if (mLocations == null)
				{
					mLocations = mEngine.NewLocations();
					if (File.Exists(FilePath))
					{
						SequenceFile file = mEngine.GetSequenceFileEx(FilePath, 0, default(TypeConflictHandlerTypes));
						mLocations.AddFileLocation(file.AsPropertyObjectFile(), Lookup, 0, 0, -1);
						mEngine.ReleaseSequenceFileEx(file, 0);
					}
				}
				return mLocations;
			}
		}

		public bool SameAs(AnalysisMessageImpl other)
		{
			return RuleId == other.RuleId && Text == other.Text && Lookup == other.Lookup && string.Equals(FilePath, other.FilePath, StringComparison.OrdinalIgnoreCase);
		}

		public XElement ToXml()
		{
			return new XElement("Message", new XAttribute("RuleId", RuleId ?? ""), new XAttribute("Severity", Xml.Name(Severity)), new XAttribute("Status", Xml.Name(Status)),
				new XAttribute("Current", IsCurrent), new XAttribute("File", FilePath ?? ""), new XAttribute("Location", Lookup ?? ""),
				new XAttribute("Justification", JustificationForIgnore ?? ""), Text ?? "");
		}

		public static AnalysisMessageImpl FromXml(Engine engine, XElement e)
		{
			return new AnalysisMessageImpl(engine, null)
			{
				RuleId = Xml.Str(e, "RuleId"), Severity = Xml.Enum(e, "Severity", RuleSeverity.Warning), Status = Xml.Enum(e, "Status", MessageStatus.Active),
				IsCurrent = Xml.Bool(e, "Current"), FilePath = Xml.Str(e, "File"), Lookup = Xml.Str(e, "Location"),
				JustificationForIgnore = Xml.Str(e, "Justification"), Text = e.Value,
			};
		}
	}

	class AnalysisContextImpl : AnalysisContext, AnalysisUtilities
	{
		readonly Analysis mAnalysis;
		readonly RuleModuleImpl mModule;
		public Engine Engine { get; set; }
		public PropertyObject Object { get; set; }
		public AnalysisUtilities Utilities { get { return this; } }
		public bool AutomaticPropertyCheckingEnabled { get; set; } = true;

		public AnalysisContextImpl(Analysis analysis, RuleModuleImpl module, PropertyObject obj)
		{
			mAnalysis = analysis;
			mModule = module;
			Engine = analysis.Engine;
			Object = obj;
		}

		/// <summary>Reports a message for the module's rule at the property when the engine finds the expression's syntax wrong
		/// (names are not resolved, there is no execution); an empty expression is accepted only with option 2.</summary>
		public void ValidateExpression(string expression, PropertyObject property, APILocations location, EvaluationTypes evaluationTypes, int options)
		{
			string error = null;
			if (string.IsNullOrWhiteSpace(expression))
			{
				if ((options & 2) == 0)
					error = "The expression is empty.";
			}
			else
			{
				int offset, line;
				if (!Engine.CheckExpression(null, expression, 0, out error, out offset, out line))
					error = string.IsNullOrEmpty(error) ? "The expression '" + expression + "' is not valid." : error;
				else
					error = null;
			}
			if (error != null)
				mAnalysis.Report(mModule.RuleId, error, property);
		}

		/// <summary>What the analyzer checks by itself unless the module turned it off: every expression property under the object.</summary>
		// The expressions every step holds under TS.
		static readonly string[] StepExpressions = { "PreCond", "PreExpr", "PostExpr", "StatusExpr" };

		public void CheckExpressionsBelow(PropertyObject property)
		{
			PropertyObject parent = property.Parent;
			if (property is Expression || (parent != null && parent.Name == "TS" && parent.Parent is Step && Array.IndexOf(StepExpressions, property.Name) >= 0))
				ValidateExpression(property.GetValString("", 0), property, default(APILocations), null, 2);
			int count = property.GetNumSubProperties("");
			for (int i = 0; i < count; i++)
				CheckExpressionsBelow(property.GetNthSubProperty("", i, 0));
		}
	}

	/// <summary>One run over the files of a project: walks each file's sequences and steps and calls the rule modules whose
	/// scope covers the transition and the object.</summary>
	class Analysis
	{
		readonly ProjectImpl mProject;
		readonly List<RuleModuleImpl> mModules = new List<RuleModuleImpl>();
		public readonly List<AnalysisMessageImpl> Found = new List<AnalysisMessageImpl>();
		public readonly List<string> Unreadable = new List<string>();
		public Engine Engine;
		string mFilePath = "";

		public Analysis(ProjectImpl project)
		{
			mProject = project;
			Engine = project.Analyzer.Engine;
			foreach (RuleModuleImpl module in project.Analyzer.RuleModules)
				if (module.RuleId.Length == 0 || SeverityOf(module.RuleId) != RuleSeverity.RuleSeverityNoAlarm)
					mModules.Add(module);
		}

		/// <summary>The severity a rule's messages get in this project; NoAlarm when the rule is unknown or disabled.</summary>
		RuleSeverity SeverityOf(string ruleId)
		{
			Rule rule = mProject.RulesUsedForAnalysis[ruleId];
			RuleConfiguration configuration = mProject.RuleSet.GetRuleConfiguration(ruleId);
			if (rule == null || (configuration != null && !configuration.Enabled))
				return RuleSeverity.RuleSeverityNoAlarm;
			return configuration != null && configuration.Severity != RuleSeverity.RuleSeverityDefault ? configuration.Severity : rule.Severity;
		}

		/// <summary>A file that can't be read becomes an error message without a rule.</summary>
		public void ReportFile(string path, string error)
		{
			mFilePath = path;
			Unreadable.Add(path);
			Report("", "The file cannot be read: " + error, null, RuleSeverity.Error);
		}

		public void Report(string ruleId, string text, PropertyObject property, RuleSeverity severityWithoutRule = RuleSeverity.Warning)
		{
			RuleSeverity severity = ruleId.Length == 0 ? severityWithoutRule : SeverityOf(ruleId);
			if (severity == RuleSeverity.RuleSeverityNoAlarm)
				return;
			Locations locations = Engine.NewLocations();
			string lookup = "";
			if (property != null)
			{
				lookup = locations.AddFileLocationByObject(property, 0, 0, -1).PropertyPath;
			}
			AnalysisMessageImpl message = new AnalysisMessageImpl(Engine, locations) { RuleId = ruleId, Text = text, Severity = severity, FilePath = mFilePath, Lookup = lookup, IsCurrent = true };
			if (!Found.Any(m => m.SameAs(message)))
				Found.Add(message);
		}

		void Call(AnalysisTransition transition, PropertyObject obj, TsAnalyzerObjectKinds kind, string adapter = null, string typeName = null)
		{
			foreach (RuleModuleImpl module in mModules)
			{
				RuleModuleScopeImpl scope = module.ScopeImpl;
				if (!scope.Transitions.Contains(transition) || (kind != 0 && (scope.ObjectKinds & (int)kind) == 0))
					continue;
				if (adapter != null && scope.Adapters.Length > 0 && !scope.Adapters.Contains(adapter, StringComparer.OrdinalIgnoreCase))
					continue;
				if (typeName != null && scope.NamedTypes.Length > 0 && !scope.NamedTypes.Contains(typeName, StringComparer.OrdinalIgnoreCase))
					continue;
				AnalysisContextImpl context = new AnalysisContextImpl(this, module, obj);
				try
				{
					ModuleInvoker.Call(module.ModuleImpl, typeof(AnalysisContext), context);
					if (context.AutomaticPropertyCheckingEnabled && obj != null)
						context.CheckExpressionsBelow(obj);
				}
				catch (Exception e)
				{
					Report(module.RuleId, "The rule module " + module.ModuleImpl.ClassName + "." + module.ModuleImpl.Function + " failed: " + e.Message, obj);
				}
			}
		}

		void Pair(AnalysisTransition before, PropertyObject obj, TsAnalyzerObjectKinds kind, Action inner)
		{
			Call(before, obj, kind);
			inner?.Invoke();
			Call(before + 1, obj, kind);
		}

		public void RunSystem(Action inner) { Pair(AnalysisTransition.ATSystemBefore, null, 0, inner); }

		public void File(SequenceFile file, AnalysisStatusImpl status)
		{
			mFilePath = file.Path ?? "";
			PropertyObjectFile poFile = file.AsPropertyObjectFile();
			Pair(AnalysisTransition.ATSequenceFileBefore, file.AsPropertyObject(), TsAnalyzerObjectKinds.kKindSequenceFiles, () =>
			{
				Pair(AnalysisTransition.ATFileGlobalsBefore, file.FileGlobalsDefaultValues, TsAnalyzerObjectKinds.kKindFileGlobals, null);
				Types(poFile);
				status.NumberOfSequencesToAnalyze = file.NumSequences;
				status.NumberOfSequencesAnalyzed = 0;
				Pair(AnalysisTransition.ATSequencesBefore, null, 0, () =>
				{
					for (int i = 0; i < file.NumSequences; i++)
					{
						Sequence(file.GetSequence(i));
						status.NumberOfSequencesAnalyzed++;
					}
				});
			});
		}

		void Sequence(Sequence sequence)
		{
			Pair(AnalysisTransition.ATSequenceBefore, sequence.AsPropertyObject(), TsAnalyzerObjectKinds.kKindSequences, () =>
			{
				Pair(AnalysisTransition.ATSequenceVariablesBefore, null, 0, () =>
				{
					Pair(AnalysisTransition.ATSequenceLocalsBefore, sequence.Locals, TsAnalyzerObjectKinds.kKindLocals, null);
					Pair(AnalysisTransition.ATSequenceParamsBefore, sequence.Parameters, TsAnalyzerObjectKinds.kKindParameters, null);
				});
				Pair(AnalysisTransition.ATStepsBefore, null, 0, () =>
				{
					Group(sequence, StepGroups.StepGroup_Setup, AnalysisTransition.ATSetupBefore);
					Group(sequence, StepGroups.StepGroup_Main, AnalysisTransition.ATMainBefore);
					Group(sequence, StepGroups.StepGroup_Cleanup, AnalysisTransition.ATCleanupBefore);
				});
			});
		}

		void Group(Sequence sequence, StepGroups group, AnalysisTransition before)
		{
			Pair(before, null, 0, () =>
			{
				for (int i = 0; i < sequence.GetNumSteps(group); i++)
				{
					Step step = sequence.GetStep(i, group);
					if (string.Equals(step.RunMode, "Skip", StringComparison.OrdinalIgnoreCase) && !mProject.AnalyzeSkippedSteps)
					{
						mProject.StepsNotAnalyzed++;
						continue;
					}
					string adapter = step.Module == null ? "" : ((step.Module.Adapter as Adapter)?.KeyName ?? ""), typeName = step.StepType.Name;
					Call(AnalysisTransition.ATStepBefore, step.AsPropertyObject(), TsAnalyzerObjectKinds.kKindSteps, adapter, typeName);
					Call(AnalysisTransition.ATStepAfter, step.AsPropertyObject(), TsAnalyzerObjectKinds.kKindSteps, adapter, typeName);
				}
			});
		}

		/// <summary>The engine's own files the project options name: station globals, users file and type palettes.</summary>
		public void EngineFiles(ProjectImpl project)
		{
			if (project.AnalyzeStationGlobalsFile)
			{
				mFilePath = "";
				Pair(AnalysisTransition.ATStationGlobalsFileBefore, Engine.GlobalsFile.AsPropertyObject(), TsAnalyzerObjectKinds.kKindStationGlobalsFile,
					() => Pair(AnalysisTransition.ATStationGlobalsBefore, Engine.Globals, TsAnalyzerObjectKinds.kKindStationGlobals, null));
			}
			if (project.AnalyzeUsersFile)
			{
				PropertyObjectFile users = Engine.GetEngineConfigFile(PropertyObjectFileTypes.FileType_UsersFile);
				mFilePath = users.Path ?? "";
				Pair(AnalysisTransition.ATUsersFileBefore, users.AsPropertyObject(), TsAnalyzerObjectKinds.kKindUsersFile,
					() => Pair(AnalysisTransition.ATUsersBefore, users.Data, TsAnalyzerObjectKinds.kKindUsers, null));
			}
			// This stub walks every type palette the engine lists when either palette option is
			// set, whereas the real analyzer treats the NI type palettes and the public type
			// palettes as separate choices.
			if (project.AnalyzeNITypePalettes || project.AnalyzePublicTypePalettes)
				Pair(AnalysisTransition.ATTypePalettesBefore, null, 0, () =>
				{
					foreach (PropertyObjectFile palette in Engine.GetTypePaletteFileList())
					{
						mFilePath = palette.Path ?? "";
						Pair(AnalysisTransition.ATTypePaletteBefore, palette.AsPropertyObject(), TsAnalyzerObjectKinds.kKindTypePalettes, () => Types(palette));
					}
				});
		}

		void Types(PropertyObjectFile file)
		{
			TypeUsageList types = file.TypeUsageList;
			for (int i = 0; i < types.NumTypes; i++)
			{
				PropertyObject type = types.GetTypeDefinition(i);
				TsAnalyzerObjectKinds kind = type is StepType ? TsAnalyzerObjectKinds.kKindStepTypes : TsAnalyzerObjectKinds.kKindCustomTypes;
				Call(AnalysisTransition.ATFileTypesBefore, type, kind, null, type.Name);
				Call(AnalysisTransition.ATFileTypesAfter, type, kind, null, type.Name);
			}
		}

		public void Workspace(PropertyObjectFile file, Action inner)
		{
			mFilePath = file.Path ?? "";
			Pair(AnalysisTransition.ATWorkspaceFileBefore, file.AsPropertyObject(), TsAnalyzerObjectKinds.kKindWorkspaceFiles, inner);
		}
	}

	class ProjectImpl : Project
	{
		public readonly AnalyzerClass Analyzer;
		public string Path { get; set; } = "";
		public bool IsModified { get; set; }
		public bool AutoSave { get; set; }
		public string[] FilesToAnalyze { get; set; } = new string[0];
		readonly DirectoriesColl mDirectories = new DirectoriesColl();
		public DirectoriesToAnalyze DirectoriesToAnalyze { get { return mDirectories; } }
		public string WorkspaceFileToAnalyze { get; set; } = "";
		public bool AnalyzeFilesCalledBySequenceCalls { get; set; }
		public bool AnalyzeModelFiles { get; set; }
		public bool AnalyzeSkippedSteps { get; set; }
		public bool AnalyzeNITypePalettes { get; set; }
		public bool AnalyzePublicTypePalettes { get; set; }
		public bool AnalyzeStationGlobalsFile { get; set; }
		public bool AnalyzeTemplatesFile { get; set; }
		public bool AnalyzeUsersFile { get; set; }
		RuleSetImpl mRuleSet;
		public RuleSet RuleSet { get { return mRuleSet; } }
		RulesColl mRulesUsed;
		public Rules RulesUsedForAnalysis { get { return mRulesUsed ?? (RulesColl)Analyzer.Rules; } }
		readonly MessagesColl mMessages = new MessagesColl();
		public AnalysisMessages Messages { get { return mMessages; } }
		AnalysisStatusImpl mStatus = new AnalysisStatusImpl();
		public AnalysisStatus AnalysisStatus { get { return mStatus; } }
		List<string> mAnalyzedFiles = new List<string>();
		public string[] AnalyzedFiles { get { return mAnalyzedFiles.ToArray(); } }
		public int StepsNotAnalyzed;
		public int NumberOfStepsNotAnalyzed { get { return StepsNotAnalyzed; } }

		const string IgnoredMessagesProperty = "AnalyzerIgnoredMessages";

		public ProjectImpl(AnalyzerClass analyzer)
		{
			Analyzer = analyzer;
			mRuleSet = new RuleSetImpl(analyzer, "NI_Project");
			mRuleSet.ConformToRules();
		}

		string Resolve(string path)
		{
			if (string.IsNullOrEmpty(path) || System.IO.Path.IsPathRooted(path) || string.IsNullOrEmpty(Path))
				return path;
			return System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)), path));
		}

		public void Read()
		{
			XElement root = Xml.Load(Path, "AnalyzerProject");
			AutoSave = Xml.Bool(root, "AutoSave");
			AnalyzeFilesCalledBySequenceCalls = Xml.Bool(root, "AnalyzeFilesCalledBySequenceCalls");
			AnalyzeModelFiles = Xml.Bool(root, "AnalyzeModelFiles");
			AnalyzeSkippedSteps = Xml.Bool(root, "AnalyzeSkippedSteps");
			AnalyzeNITypePalettes = Xml.Bool(root, "AnalyzeNITypePalettes");
			AnalyzePublicTypePalettes = Xml.Bool(root, "AnalyzePublicTypePalettes");
			AnalyzeStationGlobalsFile = Xml.Bool(root, "AnalyzeStationGlobalsFile");
			AnalyzeTemplatesFile = Xml.Bool(root, "AnalyzeTemplatesFile");
			AnalyzeUsersFile = Xml.Bool(root, "AnalyzeUsersFile");
			WorkspaceFileToAnalyze = Xml.Str(root, "Workspace");
			FilesToAnalyze = root.Elements("File").Select(e => Xml.Str(e, "Path")).ToArray();
			mDirectories.Clear();
			mDirectories.List.AddRange(root.Elements("Directory").Select(e => new DirectoryToAnalyzeImpl { Path = Xml.Str(e, "Path"), AnalyzeSubDirectories = Xml.Bool(e, "AnalyzeSubDirectories") }));
			XElement set = root.Element("RuleSet");
			mRuleSet = set == null ? new RuleSetImpl(Analyzer, "NI_Project") : RuleSetImpl.FromXml(Analyzer, set);
			mStatus = new AnalysisStatusImpl();
			mMessages.Clear();
			mAnalyzedFiles.Clear();
			mRulesUsed = null;
			XElement analysis = root.Element("Analysis");
			if (analysis != null)
			{
				mStatus.StartTime = (DateTime?)analysis.Attribute("StartTime") ?? default(DateTime);
				mStatus.UserName = Xml.Str(analysis, "UserName");
				mStatus.ComputerName = Xml.Str(analysis, "ComputerName");
				mStatus.AnalysisStopped = Xml.Bool(analysis, "Stopped");
				mStatus.ElapsedTime = (int?)analysis.Attribute("ElapsedTime") ?? 0;
				StepsNotAnalyzed = (int?)analysis.Attribute("StepsNotAnalyzed") ?? 0;
				mAnalyzedFiles.AddRange(analysis.Elements("AnalyzedFile").Select(e => Xml.Str(e, "Path")));
				mMessages.List.AddRange(analysis.Elements("Message").Select(e => AnalysisMessageImpl.FromXml(Analyzer.Engine, e)));
			}
			IsModified = false;
		}

		public void Write()
		{
			XElement root = new XElement("AnalyzerProject", new XAttribute("AutoSave", AutoSave),
				new XAttribute("AnalyzeFilesCalledBySequenceCalls", AnalyzeFilesCalledBySequenceCalls), new XAttribute("AnalyzeModelFiles", AnalyzeModelFiles),
				new XAttribute("AnalyzeSkippedSteps", AnalyzeSkippedSteps), new XAttribute("AnalyzeNITypePalettes", AnalyzeNITypePalettes),
				new XAttribute("AnalyzePublicTypePalettes", AnalyzePublicTypePalettes), new XAttribute("AnalyzeStationGlobalsFile", AnalyzeStationGlobalsFile),
				new XAttribute("AnalyzeTemplatesFile", AnalyzeTemplatesFile), new XAttribute("AnalyzeUsersFile", AnalyzeUsersFile),
				new XAttribute("Workspace", WorkspaceFileToAnalyze ?? ""),
				FilesToAnalyze.Select(f => new XElement("File", new XAttribute("Path", f))),
				mDirectories.List.Select(d => new XElement("Directory", new XAttribute("Path", d.Path ?? ""), new XAttribute("AnalyzeSubDirectories", d.AnalyzeSubDirectories))),
				mRuleSet.ToXml(),
				new XElement("Analysis", new XAttribute("StartTime", mStatus.StartTime), new XAttribute("UserName", mStatus.UserName),
					new XAttribute("ComputerName", mStatus.ComputerName), new XAttribute("Stopped", mStatus.AnalysisStopped), new XAttribute("ElapsedTime", mStatus.ElapsedTime), new XAttribute("StepsNotAnalyzed", StepsNotAnalyzed),
					mAnalyzedFiles.Select(f => new XElement("AnalyzedFile", new XAttribute("Path", f))),
					mMessages.List.Select(m => ((AnalysisMessageImpl)m).ToXml())));
			Xml.Save(root, Path);
			IsModified = false;
		}

		/// <summary>The sequence files of the project: its files, the *.seq files of its directories and the files of its workspace.</summary>
		List<string> CollectFiles(out PropertyObjectFile workspace, Analysis analysis)
		{
			List<string> files = FilesToAnalyze.Select(Resolve).ToList();
			foreach (DirectoryToAnalyze d in mDirectories)
			{
				string dir = Resolve(d.Path);
				if (Directory.Exists(dir))
					files.AddRange(Directory.GetFiles(dir, "*.seq", d.AnalyzeSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).OrderBy(f => f, StringComparer.OrdinalIgnoreCase));
			}
			workspace = null;
			if (!string.IsNullOrEmpty(WorkspaceFileToAnalyze) && File.Exists(Resolve(WorkspaceFileToAnalyze)))
			{
				bool reloaded;
				try { workspace = Analyzer.Engine.ReadPropertyObjectFile(Resolve(WorkspaceFileToAnalyze), out reloaded, default(TypeConflictHandlerTypes), 0); }
				catch (Exception e) { analysis.ReportFile(Resolve(WorkspaceFileToAnalyze), e.Message); }
				WorkspaceFile workspaceFile = workspace as WorkspaceFile;
				if (workspaceFile != null)
					AddWorkspaceFiles(workspaceFile.RootWorkspaceObject, files);
			}
			return files.Distinct(StringComparer.OrdinalIgnoreCase).ToList();
		}

		static void AddWorkspaceFiles(WorkspaceObject obj, List<string> files)
		{
			if (obj == null)
				return;
			if (string.Equals(System.IO.Path.GetExtension(obj.Path ?? ""), ".seq", StringComparison.OrdinalIgnoreCase))
				files.Add(obj.Path);
			for (int i = 0; i < obj.NumContainedObjects; i++)
				AddWorkspaceFiles(obj.GetContainedObject(i), files);
		}

		public void StartAnalysis(int options) { Run(null); }
		public void StartFileAnalysis(PropertyObjectFile file) { Run(file); }

		/// <summary>A stop ends the analysis once the file being analyzed is done and keeps what it found; an abort waits for that
		/// file too and drops what the analysis found, the project keeping the summary of the analysis before.</summary>
		public void StopAnalysis() { mStatus.AnalysisStopped = mStatus.IsAnalyzing; }
		public void AbortAnalysis()
		{
			AnalysisStatusImpl status = mStatus;
			if (status.Finish == null)
				return;
			status.Finish = null;
			status.AnalysisStopped = true;
			mWorker.Join();
			status.IsAnalyzing = false;
			status.LastStatusMessage = "Aborted";
			mStatus = mStatusBefore;
			StepsNotAnalyzed = mStepsNotAnalyzedBefore;
		}

		System.Threading.Thread mWorker;
		AnalysisStatusImpl mStatusBefore;
		int mStepsNotAnalyzedBefore;

		/// <summary>Starts the analysis on a thread of its own (none while one runs), as the server does; the caller polls AnalysisStatus. What it found joins
		/// the project's messages when the caller polls the status after the analysis thread is done: on the caller's thread, where
		/// the UI reads the messages.</summary>
		void Run(PropertyObjectFile onlyFile)
		{
			if (mStatus.IsAnalyzing)
				return;
			mRulesUsed = (RulesColl)Analyzer.Rules;
			mRuleSet.ConformToRules();
			mStatusBefore = mStatus;
			mStepsNotAnalyzedBefore = StepsNotAnalyzed;
			AnalysisStatusImpl status = mStatus = new AnalysisStatusImpl
			{
				IsAnalyzing = true, StartTime = DateTime.Now, UserName = Environment.UserName, ComputerName = Environment.MachineName,
				LastStatusMessage = "Analyzing",
			};
			StepsNotAnalyzed = 0;
			Analysis analysis = new Analysis(this);
			List<string> analyzed = new List<string>();
			Exception failure = null;
			status.Finish = () =>
			{
				Merge(analysis.Found, onlyFile != null ? new[] { onlyFile.Path ?? "" } : status.AnalysisStopped ? analyzed.Concat(analysis.Unreadable).ToArray() : null);
				mAnalyzedFiles = onlyFile == null ? analyzed : mAnalyzedFiles.Union(analyzed, StringComparer.OrdinalIgnoreCase).ToList();
				IsModified = true;
				status.ElapsedTime = (int)(DateTime.Now - status.StartTime).TotalSeconds;
				status.LastStatusMessage = failure != null ? failure.Message : status.AnalysisStopped ? "Stopped" : "Completed";
			};
			mWorker = new System.Threading.Thread(() =>
			{
				try { Analyze(onlyFile, analysis, analyzed); }
				catch (Exception e) { failure = e; status.AnalysisStopped = true; }
				status.Done = true;
			}) { IsBackground = true, Name = "Analysis" };
			mWorker.Start();
		}

		void Analyze(PropertyObjectFile onlyFile, Analysis analysis, List<string> analyzed)
		{
			Engine engine = Analyzer.Engine;
			analysis.RunSystem(() =>
			{
				if (onlyFile != null)
				{
					mStatus.NumberOfFilesToAnalyze = 1;
					if (onlyFile is SequenceFile)
						AnalyzeFile((SequenceFile)onlyFile, analysis, analyzed);
					return;
				}
				// This stub reads and saves AnalyzeFilesCalledBySequenceCalls, AnalyzeModelFiles
				// and AnalyzeTemplatesFile but never adds those files to the walk, whereas the
				// real analyzer server also analyzes the files that sequence calls reach, the
				// process model files and the templates file when these options are set.
				PropertyObjectFile workspace;
				List<string> files = CollectFiles(out workspace, analysis);
				mStatus.NumberOfFilesToAnalyze = files.Count;
				Action analyzeAll = () =>
				{
					foreach (string path in files)
					{
						if (mStatus.AnalysisStopped)
							break;
						SequenceFile file;
						try { file = engine.GetSequenceFileEx(path, 0, default(TypeConflictHandlerTypes)); }
						catch (Exception e) { analysis.ReportFile(path, e.Message); continue; }
						try { AnalyzeFile(file, analysis, analyzed); }
						finally { engine.ReleaseSequenceFileEx(file, 0); }
					}
				};
				if (workspace != null)
					analysis.Workspace(workspace, analyzeAll);
				else
					analyzeAll();
				if (!mStatus.AnalysisStopped)
					analysis.EngineFiles(this);
			});
		}

		void AnalyzeFile(SequenceFile file, Analysis analysis, List<string> analyzed)
		{
			string path = file.Path ?? "";
			lock (Analyzer.FilesBeingAnalyzed)
				Analyzer.FilesBeingAnalyzed.Add(path);
			try
			{
				mStatus.LastStatusMessage = "Analyzing " + path;
				int before = analysis.Found.Count;
				analysis.File(file, mStatus);
				List<AnalysisMessageImpl> ignored = ReadIgnored(file.AsPropertyObjectFile());
				analysis.Found.RemoveAll(m => analysis.Found.IndexOf(m) >= before && ignored.Any(i => i.RuleId == m.RuleId && i.Text == m.Text && i.Lookup == m.Lookup));
				analyzed.Add(path);
				mStatus.NumberOfFilesAnalyzed++;
			}
			finally
			{
				lock (Analyzer.FilesBeingAnalyzed)
					Analyzer.FilesBeingAnalyzed.Remove(path);
			}
		}

		/// <summary>Messages found again stay (a fixed one becomes active again), new ones are added as active, and active messages of
		/// the analyzed files that were not found again become fixed. With onlyFilePaths, only those files' messages are touched.</summary>
		void Merge(List<AnalysisMessageImpl> found, string[] onlyFilePaths)
		{
			List<AnalysisMessageImpl> old = mMessages.List.Cast<AnalysisMessageImpl>()
				.Where(m => onlyFilePaths == null || onlyFilePaths.Contains(m.FilePath, StringComparer.OrdinalIgnoreCase)).ToList();
			foreach (AnalysisMessageImpl m in old)
				m.IsCurrent = false;
			foreach (AnalysisMessageImpl message in found)
			{
				AnalysisMessageImpl existing = old.FirstOrDefault(m => m.SameAs(message));
				if (existing == null)
					mMessages.List.Add(message);
				else
				{
					existing.IsCurrent = true;
					existing.Severity = message.Severity;
					if (existing.Status == MessageStatus.Fixed)
						existing.Status = MessageStatus.Active;
				}
			}
			foreach (AnalysisMessageImpl m in old)
				if (!m.IsCurrent && m.Status == MessageStatus.Active)
					m.Status = MessageStatus.Fixed;
		}

		List<AnalysisMessageImpl> ReadIgnored(PropertyObjectFile file)
		{
			PropertyObject po = file.AsPropertyObject();
			if (!po.Exists(IgnoredMessagesProperty, 0))
				return new List<AnalysisMessageImpl>();
			string path = file.Path ?? "";
			return XElement.Parse(po.GetValString(IgnoredMessagesProperty, 0)).Elements("Message")
				.Select(e => { AnalysisMessageImpl m = AnalysisMessageImpl.FromXml(Analyzer.Engine, e); m.FilePath = path; return m; }).ToList();
		}

		static void WriteIgnored(PropertyObjectFile file, IEnumerable<AnalysisMessage> ignored)
		{
			file.AsPropertyObject().SetValString(IgnoredMessagesProperty, PropertyOptions.PropOption_InsertIfMissing, new XElement("Messages", ignored.Select(m => ((AnalysisMessageImpl)m).ToXml())).ToString());
			file.IncChangeCount();
		}

		/// <summary>The file's own list: a message removed from it is removed from the file.</summary>
		class IgnoredInFile : MessagesColl, AnalysisMessages
		{
			public PropertyObjectFile File;
			public new void Remove(int index) { base.Remove(index); WriteIgnored(File, List); }
		}

		/// <summary>The messages a sequence file ignores are kept in the file itself, as XML text in its AnalyzerIgnoredMessages property.</summary>
		public AnalysisMessages GetMessagesIgnoredInFile(PropertyObjectFile file)
		{
			IgnoredInFile messages = new IgnoredInFile { File = file };
			if (file != null)
				messages.List.AddRange(ReadIgnored(file));
			return messages;
		}

		public void IgnoreMessageInFile(AnalysisMessage message, string justification, PropertyObjectFile file)
		{
			AnalysisMessageImpl source = (AnalysisMessageImpl)message;
			List<AnalysisMessageImpl> ignored = ReadIgnored(file);
			ignored.RemoveAll(m => m.RuleId == source.RuleId && m.Text == source.Text && m.Lookup == source.Lookup);
			ignored.Add(new AnalysisMessageImpl(Analyzer.Engine, null)
			{
				RuleId = source.RuleId, Text = source.Text, Severity = source.Severity, Status = MessageStatus.Ignored, Lookup = source.Lookup,
				JustificationForIgnore = justification ?? "", FilePath = file.Path ?? "",
			});
			WriteIgnored(file, ignored);
			// The file ignores it now: it leaves the project's messages.
			mMessages.List.Remove(message);
			IsModified = true;
		}

		/// <summary>The report: the project's messages as XML.</summary>
		public string GenerateReport()
		{
			return new XDocument(new XElement("AnalysisReport", new XAttribute("Project", Path ?? ""), new XAttribute("StartTime", mStatus.StartTime),
				new XAttribute("UserName", mStatus.UserName), new XAttribute("ComputerName", mStatus.ComputerName),
				mAnalyzedFiles.Select(f => new XElement("AnalyzedFile", new XAttribute("Path", f))),
				mMessages.List.Select(m => ((AnalysisMessageImpl)m).ToXml()))).ToString();
		}
	}
}
