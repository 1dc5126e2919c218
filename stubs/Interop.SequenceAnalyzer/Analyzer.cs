// Stand-in for the engine's sequence analyzer server (can't be had here): the analyzer, its rules files and the calls of .NET rule modules.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.SequenceAnalyzer
{
	/// <summary>
	/// The analyzer server. Its rules come from three rules files under the engine's folder ($EDITOR_ENGINE_HOME, default
	/// ~/.editor-engine): Analyzer/BuiltinRules.tsarules, Cfg/Analyzer/CustomRules.tsarules and, when present,
	/// Analyzer/SemiconductorModuleRules.tsarules.
	/// </summary>
	public class AnalyzerClass : IAnalyzer
	{
		Engine mEngine;
		RulesFileImpl mBuiltin, mCustom, mSemiconductor;
		internal readonly HashSet<string> FilesBeingAnalyzed = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		internal static string EngineHome
		{
			get
			{
				string home = Environment.GetEnvironmentVariable("EDITOR_ENGINE_HOME");
				return string.IsNullOrEmpty(home) ? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".editor-engine") : home;
			}
		}

		public void Initialize()
		{
			if (mEngine == null)
				mEngine = new EngineClass();
			LoadRulesFiles();
		}

		public Engine Engine { get { return mEngine; } }
		public RulesFile BuiltinRulesFile { get { return mBuiltin; } }
		public RulesFile CustomRulesFile { get { return mCustom; } }
		public RulesFile SemiconductorModuleRulesFile { get { return mSemiconductor; } }

		IEnumerable<RulesFileImpl> RulesFiles { get { return new[] { mBuiltin, mSemiconductor, mCustom }.Where(f => f != null); } }

		/// <summary>The rules of all rules files; a rule id that occurs twice counts once (the first file wins).</summary>
		public Rules Rules
		{
			get
			{
				RulesColl rules = new RulesColl();
				foreach (RulesFileImpl file in RulesFiles)
					foreach (Rule rule in file.RuleList)
						if (rules[rule.Id] == null)
							rules.List.Add(rule);
				return rules;
			}
		}

		public RuleModules RuleModules
		{
			get
			{
				RuleModulesColl modules = new RuleModulesColl();
				foreach (RulesFileImpl file in RulesFiles)
					modules.List.AddRange(file.ModuleList.List);
				return modules;
			}
		}

		public void LoadRulesFiles()
		{
			mBuiltin = ReadRulesFile(System.IO.Path.Combine(EngineHome, "Analyzer", "BuiltinRules.tsarules"), true);
			mCustom = ReadRulesFile(System.IO.Path.Combine(EngineHome, "Cfg", "Analyzer", "CustomRules.tsarules"), true);
			mSemiconductor = ReadRulesFile(System.IO.Path.Combine(EngineHome, "Analyzer", "SemiconductorModuleRules.tsarules"), false);
		}

		RulesFileImpl ReadRulesFile(string path, bool evenIfMissing)
		{
			RulesFileImpl file = new RulesFileImpl(this) { Path = path };
			if (File.Exists(path))
				file.Read();
			else if (!evenIfMissing)
				return null;
			return file;
		}

		public void UnloadAllModules() { ModuleInvoker.Unload(); }

		public bool IsAnalyzingFile(PropertyObjectFile file)
		{
			lock (FilesBeingAnalyzed)
				return file != null && FilesBeingAnalyzed.Contains(file.Path ?? "");
		}

		public Project NewProject() { return new ProjectImpl(this); }
		public RulesFile NewRulesFile() { return new RulesFileImpl(this); }
		public Rule NewRule(string id) { return new RuleImpl { Id = id }; }
		public RuleModule NewRuleModule() { return new RuleModuleImpl(); }
		public AnalyzerModule NewAnalyzerModule(ModuleType moduleType) { return new AnalyzerModuleImpl { ModuleType = moduleType }; }
		public DirectoryToAnalyze NewDirectoryToAnalyze(string path, bool analyzeSubDirectories) { return new DirectoryToAnalyzeImpl { Path = path, AnalyzeSubDirectories = analyzeSubDirectories }; }
		public RuleSettingDefinition NewRuleSettingDefinition(string name, RuleSettingType type) { return new RuleSettingDefinitionImpl { Name = name, Type = type }; }
		public RuleSettingEnumeration NewRuleSettingEnumeration(string name) { return new RuleSettingEnumerationImpl { Name = name }; }
		public RuleSettingEnumerationItem NewRuleSettingEnumerationItem(string name, double value) { return new RuleSettingEnumerationItemImpl { Name = name, Value = value }; }
	}

	class DirectoryToAnalyzeImpl : DirectoryToAnalyze
	{
		public string Path { get; set; }
		public bool AnalyzeSubDirectories { get; set; }
	}

	/// <summary>Finds and calls .NET modules: a public static method of the named class whose first parameter takes an AnalysisContext
	/// (rule modules) or a RuleConfiguration (configuration modules); further parameters must be optional.</summary>
	static class ModuleInvoker
	{
		static readonly Dictionary<string, Assembly> sAssemblies = new Dictionary<string, Assembly>(StringComparer.OrdinalIgnoreCase);

		public static string FullPath(AnalyzerModuleImpl module)
		{
			string path = module.Path ?? "";
			if (System.IO.Path.IsPathRooted(path))
				return path;
			foreach (string dir in new[] { module.BaseDirectory, AnalyzerClass.EngineHome, AppDomain.CurrentDomain.BaseDirectory })
				if (!string.IsNullOrEmpty(dir) && File.Exists(System.IO.Path.Combine(dir, path)))
					return System.IO.Path.GetFullPath(System.IO.Path.Combine(dir, path));
			return path;
		}

		public static MethodInfo Resolve(AnalyzerModuleImpl module, Type argumentType)
		{
			string path = FullPath(module);
			Assembly assembly;
			lock (sAssemblies)
			{
				if (!sAssemblies.TryGetValue(path, out assembly))
				{
					if (!File.Exists(path))
						throw new FileNotFoundException("The rule module assembly '" + module.Path + "' does not exist.");
					sAssemblies[path] = assembly = Assembly.LoadFrom(path);
				}
			}
			Type type = assembly.GetType(module.ClassName ?? "", false, true);
			if (type == null)
				throw new TypeLoadException("The class '" + module.ClassName + "' is not in '" + module.Path + "'.");
			string name = (module.Function ?? "").Split('(')[0].Trim();
			MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => m.Name == name
				&& m.GetParameters().Length >= 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(argumentType) && m.GetParameters().Skip(1).All(p => p.IsOptional));
			if (method == null)
				throw new MissingMethodException("'" + module.ClassName + "' has no public static method '" + name + "' that takes a " + argumentType.Name + ".");
			return method;
		}

		public static object Call(AnalyzerModuleImpl module, Type argumentType, object argument)
		{
			// This stub calls only .NET rule modules and throws for any other adapter, whereas the
			// real analyzer server also runs analysis modules written for its other adapters, such
			// as LabVIEW or C/C++ DLL modules.
			if (module.Adapter != ModuleAdapter.moduleAdapterDotNet)
				throw new NotSupportedException("Only .NET rule modules can be called here; '" + module.Path + "' uses " + module.Adapter + ".");
			MethodInfo method = Resolve(module, argumentType);
			object[] args = new object[method.GetParameters().Length];
			args[0] = argument;
			for (int i = 1; i < args.Length; i++)
				args[i] = Type.Missing;
			try
			{
				return method.Invoke(null, BindingFlags.OptionalParamBinding, null, args, null);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}

		public static void Unload()
		{
			lock (sAssemblies)
				sAssemblies.Clear();
		}
	}
}
