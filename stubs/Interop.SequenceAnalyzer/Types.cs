// Stand-in for the engine's sequence analyzer server (can't be had here): the interfaces and enums of its interop.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.SequenceAnalyzer
{
	public enum RuleSeverity
	{
		RuleSeverityDefault = 0,
		Information = 1,
		Warning = 2,
		Error = 3,
		RuleSeverityNoAlarm = 4,
	}

	public enum MessageStatus
	{
		Active = 0,
		Ignored = 1,
		Fixed = 2,
	}

	public enum RuleSettingType
	{
		RuleSettingTypeBoolean = 0,
		RuleSettingTypeNumber = 1,
		RuleSettingTypeString = 2,
	}

	public enum ModuleType { ModuleTypeCodeModule = 0, ModuleTypeRuleEditor = 1 }

	public enum AnalysisTransition
	{
		ATSystemBefore, ATSystemAfter, ATSequenceFileBefore, ATSequenceFileAfter, ATFileGlobalsBefore, ATFileGlobalsAfter,
		ATFileTypesBefore, ATFileTypesAfter, ATSequencesBefore, ATSequencesAfter, ATSequenceBefore, ATSequenceAfter,
		ATSequenceVariablesBefore, ATSequenceVariablesAfter, ATSequenceLocalsBefore, ATSequenceLocalsAfter,
		ATSequenceParamsBefore, ATSequenceParamsAfter, ATStepsBefore, ATStepsAfter, ATSetupBefore, ATSetupAfter,
		ATMainBefore, ATMainAfter, ATCleanupBefore, ATCleanupAfter, ATStepBefore, ATStepAfter,
		ATStationGlobalsFileBefore, ATStationGlobalsFileAfter, ATStationGlobalsBefore, ATStationGlobalsAfter,
		ATUsersFileBefore, ATUsersFileAfter, ATUsersBefore, ATUsersAfter, ATUserGroupsBefore, ATUserGroupsAfter,
		ATWorkspaceFileBefore, ATWorkspaceFileAfter, ATTemplatesFileBefore, ATTemplatesFileAfter, ATTemplatesBefore, ATTemplatesAfter,
		ATTypePalettesBefore, ATTypePalettesAfter, ATTypePaletteBefore, ATTypePaletteAfter,
	}

	[Flags]
	public enum TsAnalyzerObjectKinds
	{
		kKindSteps = 0x1, kKindLocals = 0x2, kKindParameters = 0x4, kKindFileGlobals = 0x8, kKindStationGlobals = 0x10,
		kKindSequenceFiles = 0x20, kKindWorkspaceFiles = 0x40, kKindTypePalettes = 0x80, kKindUsersFile = 0x100,
		kKindStationGlobalsFile = 0x200, kKindTemplatesFile = 0x400, kKindStepTypes = 0x800, kKindCustomTypes = 0x1000,
		kKindBuiltInTypes = 0x2000, kKindSequences = 0x4000, kKindTemplates = 0x8000, kKindUserGroups = 0x10000,
		kKindUsers = 0x20000, kKindWorkspaceObjects = 0x40000, kKindSubpropertiesOnly = 0x80000, kKindSkippedSteps = 0x100000,
	}

	[Flags]
	public enum TsAnalyzerPropertyValueTypeFlags
	{
		kValNumericFlag = 0x1, kValStringFlag = 0x2, kValBooleanFlag = 0x4, kValReferenceFlag = 0x8, kValObjectFlag = 0x10,
		kValNumericArrayFlag = 0x20, kValStringArrayFlag = 0x40, kValBooleanArrayFlag = 0x80, kValReferenceArrayFlag = 0x100,
		kValObjectArrayFlag = 0x200, kValAllFlags = 0x3FF,
	}

	public enum APILocations { }

	[ComImport, Guid("5A1E3C20-7B41-4C8E-9D2A-0F3B6E1A7C01"), CoClass(typeof(AnalyzerClass))]
	public interface IAnalyzer
	{
		void Initialize();
		Engine Engine { get; }
		RulesFile BuiltinRulesFile { get; }
		RulesFile CustomRulesFile { get; }
		RulesFile SemiconductorModuleRulesFile { get; }
		Rules Rules { get; }
		RuleModules RuleModules { get; }
		void LoadRulesFiles();
		void UnloadAllModules();
		bool IsAnalyzingFile(PropertyObjectFile file);
		Project NewProject();
		RulesFile NewRulesFile();
		Rule NewRule(string id);
		RuleModule NewRuleModule();
		AnalyzerModule NewAnalyzerModule(ModuleType moduleType);
		DirectoryToAnalyze NewDirectoryToAnalyze(string path, bool analyzeSubDirectories);
		RuleSettingDefinition NewRuleSettingDefinition(string name, RuleSettingType type);
		RuleSettingEnumeration NewRuleSettingEnumeration(string name);
		RuleSettingEnumerationItem NewRuleSettingEnumerationItem(string name, double value);
	}

	public interface Project
	{
		string Path { get; set; }
		bool IsModified { get; set; }
		bool AutoSave { get; set; }
		void Read();
		void Write();
		string[] FilesToAnalyze { get; set; }
		DirectoriesToAnalyze DirectoriesToAnalyze { get; }
		string WorkspaceFileToAnalyze { get; set; }
		bool AnalyzeFilesCalledBySequenceCalls { get; set; }
		bool AnalyzeModelFiles { get; set; }
		bool AnalyzeSkippedSteps { get; set; }
		bool AnalyzeNITypePalettes { get; set; }
		bool AnalyzePublicTypePalettes { get; set; }
		bool AnalyzeStationGlobalsFile { get; set; }
		bool AnalyzeTemplatesFile { get; set; }
		bool AnalyzeUsersFile { get; set; }
		RuleSet RuleSet { get; }
		Rules RulesUsedForAnalysis { get; }
		AnalysisMessages Messages { get; }
		AnalysisStatus AnalysisStatus { get; }
		string[] AnalyzedFiles { get; }
		int NumberOfStepsNotAnalyzed { get; }
		void StartAnalysis(int options);
		void StartFileAnalysis(PropertyObjectFile file);
		void StopAnalysis();
		void AbortAnalysis();
		string GenerateReport();
		AnalysisMessages GetMessagesIgnoredInFile(PropertyObjectFile file);
		void IgnoreMessageInFile(AnalysisMessage message, string justification, PropertyObjectFile file);
	}

	public interface AnalysisStatus
	{
		bool IsAnalyzing { get; }
		bool AnalysisStopped { get; }
		DateTime StartTime { get; }
		string LastStatusMessage { get; }
		string UserName { get; }
		string ComputerName { get; }
		int NumberOfFilesToAnalyze { get; }
		int NumberOfFilesAnalyzed { get; }
		int NumberOfSequencesToAnalyze { get; }
		int NumberOfSequencesAnalyzed { get; }
		int ElapsedTime { get; }
	}

	public interface DirectoryToAnalyze
	{
		string Path { get; set; }
		bool AnalyzeSubDirectories { get; set; }
	}

	public interface RulesFile
	{
		string Path { get; set; }
		bool IsModified { get; set; }
		void Read();
		void Write();
		Rules Rules { get; }
		RuleModules RuleModules { get; }
		RuleSets RuleSets { get; }
	}

	public interface Rule
	{
		string Id { get; set; }
		string Name { get; set; }
		string DisplayName { get; }
		string Category { get; set; }
		string Description { get; set; }
		string GetDisplayDescription(RuleConfiguration configuration);
		string StringResourceCategory { get; set; }
		RuleSeverity Severity { get; set; }
		bool IsBuiltin { get; set; }
		AnalyzerModule ConfigurationModule { get; set; }
		bool Configure(RuleConfiguration configuration);
		RuleSettingDefinitions RuleSettingDefinitions { get; }
		RuleSettingEnumerations Enumerations { get; }
		Rule Clone();
	}

	public interface RuleModule
	{
		AnalyzerModule Module { get; }
		RuleModuleScope Scope { get; }
		bool IsBuiltin { get; set; }
		RuleModule Clone();
	}

	public interface RuleModuleScope
	{
		int ObjectKinds { get; set; }
		string[] Adapters { get; set; }
		AnalysisTransition[] Transitions { get; set; }
		int PropertyValueTypeFlags { get; set; }
		string[] NamedTypes { get; set; }
		string[] ArrayOfNamedTypes { get; set; }
	}

	public interface AnalyzerModule
	{
		ModuleAdapter Adapter { get; set; }
		string Path { get; set; }
		string ClassName { get; set; }
		string Function { get; set; }
		string ModuleName { get; set; }
		string AbsolutePath { get; }
		string Description { get; }
		bool RunInLabVIEWRunTimeEngine { get; set; }
		bool VerifyPrototype(out string message);
	}

	public interface RuleSet
	{
		string Name { get; }
		RuleConfiguration GetRuleConfiguration(string ruleId);
		void RenameRuleId(string oldRuleId, string newRuleId);
		string[] ConformToRules();
	}

	public interface RuleConfiguration
	{
		bool Enabled { get; set; }
		RuleSeverity Severity { get; set; }
		RuleSettingValues RuleSettingValues { get; }
	}

	public interface RuleSettingDefinition
	{
		string Name { get; set; }
		string DisplayName { get; }
		RuleSettingType Type { get; set; }
		string EnumerationName { get; set; }
		object DefaultValue { get; set; }
	}

	public interface RuleSettingValue
	{
		RuleSettingDefinition Definition { get; }
		object Value { get; set; }
	}

	public interface RuleSettingEnumeration
	{
		string Name { get; set; }
		RuleSettingEnumerationItems Items { get; }
	}

	public interface RuleSettingEnumerationItem
	{
		string Name { get; }
		string DisplayName { get; }
		double Value { get; }
	}

	public interface AnalysisMessage
	{
		string RuleId { get; }
		string Text { get; }
		RuleSeverity Severity { get; }
		MessageStatus Status { get; set; }
		bool IsCurrent { get; }
		string JustificationForIgnore { get; set; }
		Locations Locations { get; }
	}

	public interface AnalysisContext
	{
		Engine Engine { get; }
		PropertyObject Object { get; }
		AnalysisUtilities Utilities { get; }
	}

	public interface AnalysisUtilities
	{
		bool AutomaticPropertyCheckingEnabled { get; set; }
		void ValidateExpression(string expression, PropertyObject property, APILocations location, EvaluationTypes evaluationTypes, int options);
	}

	public interface Rules : IEnumerable
	{
		int Count { get; }
		Rule this[object index] { get; }
		void Insert(int index, Rule rule);
		void Remove(int index);
	}

	public interface RuleModules : IEnumerable
	{
		int Count { get; }
		RuleModule this[int index] { get; }
		void Insert(int index, RuleModule ruleModule);
		void Remove(int index);
	}

	public interface RuleSets : IEnumerable
	{
		int Count { get; }
		RuleSet this[int index] { get; }
	}

	public interface DirectoriesToAnalyze : IEnumerable
	{
		int Count { get; }
		DirectoryToAnalyze this[int index] { get; }
		void Insert(int index, DirectoryToAnalyze directory);
		void Remove(int index);
	}

	public interface AnalysisMessages : IEnumerable
	{
		int Count { get; }
		AnalysisMessage this[int index] { get; }
		void Remove(int index);
		void Clear();
	}

	public interface RuleSettingDefinitions : IEnumerable
	{
		int Count { get; }
		void Insert(int index, RuleSettingDefinition definition);
		void Clear();
	}

	public interface RuleSettingEnumerations : IEnumerable
	{
		int Count { get; }
		RuleSettingEnumeration this[int index] { get; }
		void Insert(int index, RuleSettingEnumeration enumeration);
		void Clear();
	}

	public interface RuleSettingEnumerationItems : IEnumerable
	{
		int Count { get; }
		RuleSettingEnumerationItem this[int index] { get; }
		void Insert(int index, RuleSettingEnumerationItem item);
		void Clear();
	}

	public interface RuleSettingValues : IEnumerable
	{
		int Count { get; }
	}
}
