// Stand-in for the engine's API (can't be had here): files, sequence files, sequences, steps, step types, edit contexts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace NationalInstruments.TestStand.Interop.API
{
	public interface PropertyObjectFile
	{
		PropertyObject AsPropertyObject();
		PropertyObject Data { get; }
		string Path { get; set; }
		string DisplayName { get; set; }
		int Id { get; }
		PropertyObjectFileTypes FileType { get; }
		string FileTypeDescription { get; set; }
		string ContentType { get; set; }
		string Version { get; set; }
		FileWritingFormats FileWritingFormat { get; set; }
		int ChangeCount { get; }
		void IncChangeCount();
		bool IsModified { get; }
		bool IsModifiedByUser { get; }
		int IsDiskFileModified { get; }
		bool IsDiskFileReadOnly { get; }
		bool Locked { get; }
		void Lock(object reserved);
		int Protection { get; }
		int SmallIconIndex { get; }
		TypeUsageList TypeUsageList { get; }
		bool ReadFile(TypeConflictHandlerTypes handlerType);
		void WriteFile(WriteFileFormat format);
		void SaveFileIfModified(bool promptFirst);
		void CheckForModifiedTypes(string dlgTitle, string dlgMessage, int options, TypeVersionAutoIncrement autoIncrement, out bool typesModified, out bool userCancelled);
	}

	public interface SequenceFile
	{
		PropertyObject AsPropertyObject();
		PropertyObjectFile AsPropertyObjectFile();
		string Path { get; }
		int Id { get; }
		int ChangeCount { get; }
		void IncChangeCount();
		int NumSequences { get; }
		Sequence GetSequence(int index);
		Sequence GetSequenceByName(string sequenceName);
		bool SequenceNameExists(string sequenceName);
		PropertyObject FileGlobalsDefaultValues { get; }
		SequenceFileTypes SequenceFileType { get; }
		bool IsExecuting { get; }
	}

	public interface Sequence
	{
		PropertyObject AsPropertyObject();
		string Name { get; set; }
		int Id { get; }
		SequenceFile SequenceFile { get; }
		int SequenceIndex { get; }
		PropertyObject Locals { get; }
		PropertyObject Parameters { get; }
		int GetNumSteps(StepGroups stepGroup);
		Step GetStep(int index, StepGroups stepGroup);
		Step GetStepByUniqueId(string uniqueStepId);
		void InsertStep(Step stepToInsert, int index, StepGroups stepGroup);
		void DeleteStep(int index, StepGroups stepGroup);
		Step RemoveStep(int index, StepGroups stepGroup);
		SequenceTypes GetEffectiveType();
	}

	public interface StepAdditionalResults
	{
		AdditionalResults CustomResults { get; }
		AdditionalResults ParameterResults { get; }
	}

	public interface Step
	{
		PropertyObject AsPropertyObject();
		PropertyObject GetPropertyObject(string lookupString, OptionsValue options);
		string Name { get; set; }
		string Description { get; }
		string UniqueStepId { get; }
		int StepIndex { get; }
		StepGroups StepGroup { get; }
		Sequence Sequence { get; }
		StepType StepType { get; }
		Module Module { get; }
		int SmallIconIndex { get; }
		bool EditAsReadOnly { get; }
		bool CanCreateCode { get; }
		bool CanEditCode { get; }
		bool CanSpecifyModule { get; }
		bool SpecifyModule(int options);
		void EditCode();
		bool CanChangeAdapter(string adapterKeyName);
		void ChangeAdapter(string adapterKeyName);
		bool CanChangeStepType(StepType newType);
		void ChangeStepType(StepType newType);
		StepAdditionalResults AdditionalResults { get; }
		AdditionalResults AdditionalResultsHints { get; }
		bool DisplayAdditionalResultsDialog(string dlgTitle, int options);
		string Precondition { get; set; }
		string PreExpression { get; set; }
		string PostExpression { get; set; }
		string StatusExpression { get; set; }
		string RunMode { get; set; }
		string PassAction { get; set; }
		string PassActionTargetByExpr { get; set; }
		string FailAction { get; set; }
		string FailActionTargetByExpr { get; set; }
		string CustomActionExpression { get; set; }
		string CustomTrueAction { get; set; }
		string CustomTrueActionTargetByExpr { get; set; }
		string CustomFalseAction { get; set; }
		string CustomFalseActionTargetByExpr { get; set; }
		string LoopType { get; set; }
		string LoopInitExpression { get; set; }
		string LoopIncExpression { get; set; }
		string LoopWhileExpression { get; set; }
		string LoopStatusExpression { get; set; }
		bool RecordLoopIterationResults { get; set; }
		bool IgnoreRTE { get; set; }
		bool StepFailCausesSequenceFail { get; set; }
		bool UseMutex { get; set; }
		string MutexNameOrRefExpr { get; set; }
		BatchSynchronizationOptions BatchSyncOption { get; set; }
		EvalPrecondOptions EvalPrecondForInteractiveExecution { get; set; }
		ModuleLoadOptions ModuleLoadOption { get; set; }
		ModuleUnloadOptions ModuleUnloadOption { get; set; }
		ResultRecordingOptions ResultRecordingOption { get; set; }
		WindowActivationOptions WindowActivation { get; set; }
		bool SwitchExecEnabled { get; set; }
		string SwitchExecVirtualDevice { get; set; }
		string SwitchExecRoutesToConnect { get; set; }
		string SwitchExecRoutesToDisconnect { get; set; }
		SwitchExecOperations SwitchExecOperation { get; set; }
		SwitchExecOperationOrders SwitchExecOperationOrder { get; set; }
		SwitchExecMulticonnectModes SwitchExecMulticonnectMode { get; set; }
		SwitchExecLifetimes SwitchExecConnectionLifetime { get; set; }
		bool SwitchExecWaitForDebounce { get; set; }
	}

	// A step type holds the defaults its steps start with, under the same names.
	public interface StepType
	{
		string Name { get; }
		string IconName { get; }
		stdole.IPictureDisp MenuIcon { get; }
		StepTypeCategories Category { get; }
		Module Module { get; }
		AdditionalResults AdditionalResultsHints { get; }
		string Precondition { get; }
		string PreExpression { get; }
		string PostExpression { get; }
		string StatusExpression { get; }
		string RunMode { get; }
		string PassAction { get; }
		string PassActionTargetByExpr { get; }
		string FailAction { get; }
		string FailActionTargetByExpr { get; }
		string CustomActionExpression { get; }
		string CustomTrueAction { get; }
		string CustomTrueActionTargetByExpr { get; }
		string CustomFalseAction { get; }
		string CustomFalseActionTargetByExpr { get; }
		string LoopType { get; }
		string LoopInitExpression { get; }
		string LoopIncExpression { get; }
		string LoopWhileExpression { get; }
		string LoopStatusExpression { get; }
		bool RecordLoopIterationResults { get; }
		bool IgnoreRTE { get; }
		bool StepFailCausesSequenceFail { get; }
		bool UseMutex { get; }
		string MutexNameOrRefExpr { get; }
		BatchSynchronizationOptions BatchSyncOption { get; }
		EvalPrecondOptions EvalPrecondForInteractiveExecution { get; }
		ModuleLoadOptions ModuleLoadOption { get; }
		ModuleUnloadOptions ModuleUnloadOption { get; }
		ResultRecordingOptions ResultRecordingOption { get; }
		WindowActivationOptions WindowActivation { get; }
		bool SwitchExecEnabled { get; }
		string SwitchExecVirtualDevice { get; }
		string SwitchExecRoutesToConnect { get; }
		string SwitchExecRoutesToDisconnect { get; }
		SwitchExecOperations SwitchExecOperation { get; }
		SwitchExecOperationOrders SwitchExecOperationOrder { get; }
		SwitchExecMulticonnectModes SwitchExecMulticonnectMode { get; }
		SwitchExecLifetimes SwitchExecConnectionLifetime { get; }
		bool SwitchExecWaitForDebounce { get; }
	}

	public interface SequenceContext
	{
		PropertyObject AsPropertyObject();
		Engine Engine { get; }
		int Id { get; }
		Step Step { get; }
		Sequence Sequence { get; }
		int SequenceIndex { get; }
		SequenceFile SequenceFile { get; }
		PropertyObjectFile SelectedFile { get; }
		PropertyObjectFile SelectedPropertyObjectFile { get; }
		PropertyObject Locals { get; }
		PropertyObject Parameters { get; }
		PropertyObject FileGlobals { get; }
		PropertyObject StationGlobals { get; }
		Execution Execution { get; }
		int GetMultipleValues(string lookupString, PropertyObjectElements element);
		void SetMultipleValues(string lookupString, PropertyObjectElements element, int options);
	}

	public interface TypeUsageList
	{
		int NumTypes { get; }
		TypeDefinition GetTypeDefinition(int index);
		int GetTypeIndex(string typeName);
		void InsertType(PropertyObject typeDefinition, int index, TypeCategories category);
		void RemoveType(int index);
		bool AddUsedTypes(PropertyObject propObj);
		bool GetIsTypeAttachedToFile(int index);
		bool Union(TypeUsageList other);
		string ValidateNewTypeName(string newName, bool allowDuplicates, out bool isValid);
	}

	// Type definitions: each file keeps its own list; the engine keeps those it made or read (its type palette).
	internal class TypeList : TypeUsageList
	{
		internal readonly List<PropObj> types = new List<PropObj>();

		public int NumTypes { get { return types.Count; } }

		public TypeDefinition GetTypeDefinition(int index)
		{
			return types[index];
		}

		internal PropObj Find(string typeName)
		{
			return types.FirstOrDefault(t => string.Equals(t.name, typeName, StringComparison.OrdinalIgnoreCase));
		}

		public int GetTypeIndex(string typeName)
		{
			return types.FindIndex(t => string.Equals(t.name, typeName, StringComparison.OrdinalIgnoreCase));
		}

		public void InsertType(PropertyObject typeDefinition, int index, TypeCategories category)
		{
			PropObj def = PropObj.Of(typeDefinition);
			def.isTypeDefinition = true;
			def.typeCategory = category;
			if (def.typeVersion.Length == 0)
				def.typeVersion = "1.0.0.0";
			int old = GetTypeIndex(def.name);
			if (old >= 0)
				types.RemoveAt(old);
			types.Insert(index < 0 || index > types.Count ? types.Count : index, def);
		}

		public void RemoveType(int index)
		{
			types.RemoveAt(index);
		}

		public bool AddUsedTypes(PropertyObject propObj)
		{
			bool added = false;
			foreach (PropObj p in PropObj.Walk(PropObj.Of(propObj)))
			{
				string name = p.Target.typeName;
				if (name.Length == 0 || Find(name) != null)
					continue;
				PropObj def = TypeRegistry.Find(p, name);
				if (def != null)
				{
					types.Add(def);
					added = true;
				}
			}
			return added;
		}

		public bool GetIsTypeAttachedToFile(int index)
		{
			return index >= 0 && index < types.Count;
		}

		public bool Union(TypeUsageList other)
		{
			bool added = false;
			foreach (PropObj def in ((TypeList)other).types)
				if (Find(def.name) == null)
				{
					types.Add(def);
					added = true;
				}
			return added;
		}

		public string ValidateNewTypeName(string newName, bool allowDuplicates, out bool isValid)
		{
			isValid = !string.IsNullOrEmpty(newName) && !char.IsDigit(newName[0]) && newName.All(c => char.IsLetterOrDigit(c) || c == '_') && (allowDuplicates || TypeRegistry.Palette.Find(newName) == null);
			return isValid ? "" : "'" + newName + "' is not a valid new type name.";
		}
	}

	internal static class TypeRegistry
	{
		internal static readonly TypeList Palette = new TypeList();

		// The palette starts with the engine's own types (EngineTypes.xml).
		static TypeRegistry()
		{
			using (Stream stream = typeof(TypeRegistry).Assembly.GetManifestResourceStream("EngineTypes.xml"))
				foreach (XElement t in XElement.Load(stream).Element("Types").Elements("Prop"))
					Palette.InsertType(XmlForm.FromXml(t), -1, TypeCategories.TypeCategory_CustomDataTypes);
		}

		internal static PropObj Find(PropObj context, string typeName)
		{
			PropObj root = context;
			while (root.parent != null)
				root = root.parent;
			FileObj file = root as FileObj;
			PropObj def = file != null ? file.types.Find(typeName) : null;
			return def ?? Palette.Find(typeName) ?? FindLoaded(typeName);
		}

		// The type lists of the files in memory, where the engine looks for a type its palette lacks.
		static readonly List<WeakReference> loaded = new List<WeakReference>();

		internal static void Loaded(TypeList types)
		{
			lock (loaded)
			{
				loaded.RemoveAll(w => !w.IsAlive);
				loaded.Add(new WeakReference(types));
			}
		}

		internal static PropObj FindLoaded(string typeName)
		{
			lock (loaded)
				return loaded.Select(w => w.Target as TypeList).Select(l => l == null ? null : l.Find(typeName)).LastOrDefault(d => d != null);
		}
	}

	// A file: a root node with a Data container (sequence files keep their sequences at the root).
	internal class FileObj : PropObj, PropertyObjectFile
	{
		internal readonly TypeList types = new TypeList();
		internal readonly PropertyObjectFileTypes fileType;
		internal string path = "";
		internal int changeCount, savedChangeCount;
		internal DateTime writeTime;
		static int lastId;
		readonly int id = ++lastId;

		internal FileObj(PropertyObjectFileTypes fileType) : base(PropertyValueTypes.PropValType_Container)
		{
			this.fileType = fileType;
			TypeRegistry.Loaded(types);
			if (fileType != PropertyObjectFileTypes.FileType_SequenceFile)
				Add(new PropObj(PropertyValueTypes.PropValType_Container, "Data"), -1);
		}

		protected override PropObj NewOfSameKind()
		{
			return new PropObj(PropertyValueTypes.PropValType_Container);
		}

		public virtual PropertyObject Data { get { return Get("Data"); } }
		public string Path { get { return path; } set { path = value ?? ""; } }
		internal string displayName = "";
		public string DisplayName { get { return displayName.Length > 0 ? displayName : path.Length > 0 ? System.IO.Path.GetFileName(path) : "Untitled"; } set { displayName = value ?? ""; } }
		public int Id { get { return id; } }
		public PropertyObjectFileTypes FileType { get { return fileType; } }
		public string FileTypeDescription { get { return Str("FileTypeDescription"); } set { SetStr("FileTypeDescription", value); } }
		public string ContentType { get { return Str("ContentType"); } set { SetStr("ContentType", value); } }
		public string Version { get { return Str("Version"); } set { SetStr("Version", value); } }
		/// <summary>
		/// FileWritingFormat always reports XML here, and its setter ignores the value it is given.
		/// In TestStand, the property can be read and set, the file can also use the other
		/// FileWritingFormats, and the format that is set is kept.
		/// </summary>
		public FileWritingFormats FileWritingFormat { get { return FileWritingFormats.FileWritingFormat_XML; } set { } }
		public int ChangeCount { get { return changeCount; } }
		public void IncChangeCount() { changeCount++; }
		public bool IsModified { get { return changeCount != savedChangeCount; } }
		public bool IsModifiedByUser { get { return IsModified; } }
		public int IsDiskFileModified { get { return path.Length > 0 && File.Exists(path) && File.GetLastWriteTimeUtc(path) != writeTime ? 1 : 0; } }
		public bool IsDiskFileReadOnly { get { return path.Length > 0 && File.Exists(path) && (File.GetAttributes(path) & FileAttributes.ReadOnly) != 0; } }
		public bool Locked { get { return false; } }
		public void Lock(object reserved) { }
		public int Protection { get { return 0; } }
		public int SmallIconIndex { get { return 0; } }
		public TypeUsageList TypeUsageList { get { return types; } }

		internal string Str(string lookup)
		{
			PropObj p = Find(lookup);
			return p == null ? "" : p.GetValString("", 0);
		}

		internal void SetStr(string lookup, string value)
		{
			SetValString(lookup, (int)PropertyOptions.PropOption_InsertIfMissing, value ?? "");
		}

		/// <summary>
		/// ReadFile ignores handlerType and returns true whenever the file exists. In TestStand,
		/// handlerType decides how conflicts are resolved between the file's types and types
		/// already loaded.
		/// </summary>
		public bool ReadFile(TypeConflictHandlerTypes handlerType)
		{
			if (!File.Exists(path))
				throw Errors.Make(Errors.FileNotFound, "File not found: '" + path + "'.");
			XmlForm.ReadFile(this, path);
			writeTime = File.GetLastWriteTimeUtc(path);
			savedChangeCount = changeCount;
			return true;
		}

		/// <summary>
		/// The format argument is ignored here, so the stub always writes through XmlForm in one
		/// form. In TestStand, the format argument selects the file version that is written.
		/// </summary>
		public void WriteFile(WriteFileFormat format)
		{
			if (path.Length == 0)
				throw Errors.Make(Errors.FileNotFound, "The file has no path.");
			string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			XmlForm.WriteFile(this, path);
			writeTime = File.GetLastWriteTimeUtc(path);
			savedChangeCount = changeCount;
		}

		/// <summary>
		/// promptFirst is ignored in this stub, which saves at once when the file is modified. In
		/// TestStand, passing true asks the user before saving.
		/// </summary>
		public void SaveFileIfModified(bool promptFirst)
		{
			if (IsModified)
				WriteFile(WriteFileFormat.CurrentVersion);
		}

		/// <summary>
		/// The stub shows no dialog and always reports no modified types and no cancellation. In
		/// TestStand, the method checks the file's types for changes and can prompt with the given
		/// title and message, which the user may cancel.
		/// </summary>
		public void CheckForModifiedTypes(string dlgTitle, string dlgMessage, int options, TypeVersionAutoIncrement autoIncrement, out bool typesModified, out bool userCancelled)
		{
			typesModified = false;
			userCancelled = false;
		}

		public PropertyObjectFile AsPropertyObjectFile()
		{
			return this;
		}
	}

	// A sequence file: its sequences are the container "Seq"; file globals defaults are "FileGlobalDefaults".
	internal class SeqFileObj : FileObj, SequenceFile
	{
		internal SeqFileObj() : base(PropertyObjectFileTypes.FileType_SequenceFile)
		{
			Add(new PropObj(PropertyValueTypes.PropValType_Container, "Seq"), -1);
			Add(new PropObj(PropertyValueTypes.PropValType_Container, "FileGlobalDefaults"), -1);
		}

		public override PropertyObject Data { get { return this; } }
		internal List<PropObj> Sequences { get { return Create("Seq", PropertyValueTypes.PropValType_Container).Items; } }
		public int NumSequences { get { return Sequences.Count; } }

		public Sequence GetSequence(int index)
		{
			return (Sequence)Sequences[index];
		}

		public Sequence GetSequenceByName(string sequenceName)
		{
			return Sequences.OfType<SequenceObj>().FirstOrDefault(s => string.Equals(s.name, sequenceName, StringComparison.OrdinalIgnoreCase));
		}

		public bool SequenceNameExists(string sequenceName)
		{
			return GetSequenceByName(sequenceName) != null;
		}

		public PropertyObject FileGlobalsDefaultValues { get { return Create("FileGlobalDefaults", PropertyValueTypes.PropValType_Container); } }
		public SequenceFileTypes SequenceFileType { get { return Str("SequenceFileType") == "Model" ? SequenceFileTypes.SF_ProcessModel : SequenceFileTypes.SeqFileType_Normal; } }
		/// <summary>
		/// IsExecuting is fixed at false in this stub. In TestStand, it is true while an execution
		/// is running the file.
		/// </summary>
		public bool IsExecuting { get { return false; } }
	}

	// A sequence: step groups "Setup", "Main", "Cleanup" hold its steps; "Locals" and "Parameters" its variables.
	internal class SequenceObj : PropObj, Sequence
	{
		static int lastId;
		readonly int id = ++lastId;

		internal SequenceObj(string name = "") : base(PropertyValueTypes.PropValType_Container, name)
		{
			foreach (string part in new[] { "Parameters", "Locals", "Setup", "Main", "Cleanup" })
				Add(new PropObj(PropertyValueTypes.PropValType_Container, part), -1);
		}

		protected override PropObj NewOfSameKind()
		{
			return new SequenceObj();
		}

		public int Id { get { return id; } }
		public SequenceFile SequenceFile { get { return FindUp<SeqFileObj>(this); } }
		public int SequenceIndex { get { return parent == null ? -1 : parent.items.IndexOf(this); } }
		public PropertyObject Locals { get { return Create("Locals", PropertyValueTypes.PropValType_Container); } }
		public PropertyObject Parameters { get { return Create("Parameters", PropertyValueTypes.PropValType_Container); } }

		internal static T FindUp<T>(PropObj p) where T : class
		{
			for (; p != null; p = p.parent)
				if (p is T)
					return (T)(object)p;
			return null;
		}

		internal PropObj Group(StepGroups stepGroup)
		{
			return Create(stepGroup == StepGroups.StepGroup_Setup ? "Setup" : stepGroup == StepGroups.StepGroup_Cleanup ? "Cleanup" : "Main", PropertyValueTypes.PropValType_Container);
		}

		public int GetNumSteps(StepGroups stepGroup)
		{
			return Group(stepGroup).Items.Count;
		}

		public Step GetStep(int index, StepGroups stepGroup)
		{
			return (Step)Group(stepGroup).Items[index];
		}

		public Step GetStepByUniqueId(string uniqueStepId)
		{
			return Walk(this).OfType<StepObj>().FirstOrDefault(s => s.UniqueStepId == uniqueStepId);
		}

		public void InsertStep(Step stepToInsert, int index, StepGroups stepGroup)
		{
			StepObj step = (StepObj)stepToInsert;
			if (step.parent != null)
				step.parent.items.Remove(step);
			Group(stepGroup).Add(step, index);
			Touch();
		}

		public void DeleteStep(int index, StepGroups stepGroup)
		{
			RemoveStep(index, stepGroup);
		}

		public Step RemoveStep(int index, StepGroups stepGroup)
		{
			PropObj g = Group(stepGroup);
			PropObj step = g.items[index];
			g.items.RemoveAt(index);
			step.parent = null;
			Touch();
			return (Step)step;
		}

		void Touch()
		{
			FileObj file = FindUp<FileObj>(this);
			if (file != null)
				file.IncChangeCount();
		}

		public SequenceTypes GetEffectiveType()
		{
			return (SequenceTypes)(int)(Find("Type") == null ? 0 : GetValNumber("Type", 0));
		}
	}

	// A step: its settings live under "TS" (TS.PreCond, TS.Mode ...); its adapter's key name is
	// TS.AdapterKeyName and its module's data is the container TS.SData.
	internal class StepObj : PropObj, Step, StepType, StepAdditionalResults
	{
		Module module;

		internal StepObj(string name = "") : base(PropertyValueTypes.PropValType_Container, name)
		{
		}

		protected override PropObj NewOfSameKind()
		{
			return new StepObj();
		}

		internal string S(string name)
		{
			PropObj p = Find("TS." + name);
			return p == null ? "" : p.GetValString("", 0);
		}

		internal void S(string name, string value)
		{
			SetValString("TS." + name, (int)PropertyOptions.PropOption_InsertIfMissing, value ?? "");
		}

		internal bool B(string name)
		{
			PropObj p = Find("TS." + name);
			return p != null && p.GetValBoolean("", 0);
		}

		internal void B(string name, bool value)
		{
			SetValBoolean("TS." + name, (int)PropertyOptions.PropOption_InsertIfMissing, value);
		}

		internal int N(string name)
		{
			PropObj p = Find("TS." + name);
			return p == null ? 0 : (int)p.GetValNumber("", 0);
		}

		internal void N(string name, int value)
		{
			SetValNumber("TS." + name, (int)PropertyOptions.PropOption_InsertIfMissing, value);
		}

		public string Description { get { return S("Description"); } }
		public string UniqueStepId
		{
			get
			{
				string id = S("Id");
				if (id.Length == 0)
					S("Id", id = "ID#:" + Guid.NewGuid().ToString("N"));
				return id;
			}
		}
		public int StepIndex { get { return parent == null ? -1 : parent.items.IndexOf(this); } }
		public StepGroups StepGroup { get { return parent == null || parent.name == "Main" ? StepGroups.StepGroup_Main : parent.name == "Setup" ? StepGroups.StepGroup_Setup : StepGroups.StepGroup_Cleanup; } }
		public Sequence Sequence { get { return SequenceObj.FindUp<SequenceObj>(parent); } }
		public StepType StepType { get { return TypeRegistry.Find(this, typeName) as StepType ?? this; } }
		internal string AdapterKeyName { get { return S("AdapterKeyName"); } }

		public Module Module
		{
			get
			{
				if (module == null)
					module = AdapterHooks.NewModule(this, AdapterKeyName);
				return module;
			}
		}

		/// <summary>
		/// SmallIconIndex is fixed at 0. In TestStand, it is the index of the step's icon in the
		/// engine's small image list.
		/// </summary>
		public int SmallIconIndex { get { return 0; } }
		public bool EditAsReadOnly { get { return false; } }
		/// <summary>
		/// CanCreateCode and CanEditCode are fixed at false here. In TestStand, they depend on the
		/// step's adapter and module.
		/// </summary>
		public bool CanCreateCode { get { return false; } }
		public bool CanEditCode { get { return false; } }
		public bool CanSpecifyModule { get { return AdapterKeyName.Length > 0; } }
		public bool SpecifyModule(int options) { return AdapterHooks.Specify(this, AdapterKeyName, options); }
		/// <summary>
		/// EditCode does nothing in this stub. In TestStand, it opens the step's code module in its
		/// editor.
		/// </summary>
		public void EditCode() { }
		public bool CanChangeAdapter(string adapterKeyName) { return true; }

		public void ChangeAdapter(string adapterKeyName)
		{
			Drop("TS.SData");
			S("AdapterKeyName", adapterKeyName);
			module = null;
		}

		public bool CanChangeStepType(StepType newType) { return newType != null; }

		public void ChangeStepType(StepType newType)
		{
			StepObj def = (StepObj)newType;
			typeName = def.typeName.Length > 0 ? def.typeName : def.name;
		}

		public StepAdditionalResults AdditionalResults { get { return this; } }
		public AdditionalResults CustomResults { get { return new ResultList(Create("TS.CustomResults", PropertyValueTypes.PropValType_Container)); } }
		public AdditionalResults ParameterResults { get { return new ResultList(Create("TS.AdditionalResults.ParameterResults", PropertyValueTypes.PropValType_Container)); } }
		public AdditionalResults AdditionalResultsHints { get { return new ResultList(Create("TS.AdditionalResults.Hints", PropertyValueTypes.PropValType_Container)); } }
		/// <summary>
		/// The stub returns false without showing anything. In TestStand, this method displays the
		/// dialog for editing the step's additional results.
		/// </summary>
		public bool DisplayAdditionalResultsDialog(string dlgTitle, int options) { return false; }

		public string Precondition { get { return S("PreCond"); } set { S("PreCond", value); } }
		public string PreExpression { get { return S("PreExpr"); } set { S("PreExpr", value); } }
		public string PostExpression { get { return S("PostExpr"); } set { S("PostExpr", value); } }
		public string StatusExpression { get { return S("StatusExpr"); } set { S("StatusExpr", value); } }
		public string RunMode { get { return S("Mode"); } set { S("Mode", value); } }
		public string PassAction { get { return S("PassAct"); } set { S("PassAct", value); } }
		public string PassActionTargetByExpr { get { return S("PassActTarget"); } set { S("PassActTarget", value); } }
		public string FailAction { get { return S("FailAct"); } set { S("FailAct", value); } }
		public string FailActionTargetByExpr { get { return S("FailActTarget"); } set { S("FailActTarget", value); } }
		public string CustomActionExpression { get { return S("CustExpr"); } set { S("CustExpr", value); } }
		public string CustomTrueAction { get { return S("CustTrueAct"); } set { S("CustTrueAct", value); } }
		public string CustomTrueActionTargetByExpr { get { return S("CustTrueActTarget"); } set { S("CustTrueActTarget", value); } }
		public string CustomFalseAction { get { return S("CustFalseAct"); } set { S("CustFalseAct", value); } }
		public string CustomFalseActionTargetByExpr { get { return S("CustFalseActTarget"); } set { S("CustFalseActTarget", value); } }
		public string LoopType { get { return S("LoopType"); } set { S("LoopType", value); } }
		public string LoopInitExpression { get { return S("LoopInitialize"); } set { S("LoopInitialize", value); } }
		public string LoopIncExpression { get { return S("LoopIncrement"); } set { S("LoopIncrement", value); } }
		public string LoopWhileExpression { get { return S("LoopWhile"); } set { S("LoopWhile", value); } }
		public string LoopStatusExpression { get { return S("LoopStatus"); } set { S("LoopStatus", value); } }
		public bool RecordLoopIterationResults { get { return B("RecordLoopIterationResults"); } set { B("RecordLoopIterationResults", value); } }
		public bool IgnoreRTE { get { return B("IgnoreRTE"); } set { B("IgnoreRTE", value); } }
		public bool StepFailCausesSequenceFail { get { return B("StepFCSeqF"); } set { B("StepFCSeqF", value); } }
		public bool UseMutex { get { return B("UseMutex"); } set { B("UseMutex", value); } }
		public string MutexNameOrRefExpr { get { return S("MutexNameOrRef"); } set { S("MutexNameOrRef", value); } }
		public BatchSynchronizationOptions BatchSyncOption { get { return (BatchSynchronizationOptions)N("BatchSyncOpt"); } set { N("BatchSyncOpt", (int)value); } }
		public EvalPrecondOptions EvalPrecondForInteractiveExecution { get { return (EvalPrecondOptions)N("PrecondIntExe"); } set { N("PrecondIntExe", (int)value); } }
		public ModuleLoadOptions ModuleLoadOption { get { return (ModuleLoadOptions)N("LoadOpt"); } set { N("LoadOpt", (int)value); } }
		public ModuleUnloadOptions ModuleUnloadOption { get { return (ModuleUnloadOptions)N("UnloadOpt"); } set { N("UnloadOpt", (int)value); } }
		public ResultRecordingOptions ResultRecordingOption { get { return (ResultRecordingOptions)N("ResultOption"); } set { N("ResultOption", (int)value); } }
		public WindowActivationOptions WindowActivation { get { return (WindowActivationOptions)N("WindowActivation"); } set { N("WindowActivation", (int)value); } }
		public bool SwitchExecEnabled { get { return B("SwitchEnabled"); } set { B("SwitchEnabled", value); } }
		public string SwitchExecVirtualDevice { get { return S("VirtualDeviceName"); } set { S("VirtualDeviceName", value); } }
		public string SwitchExecRoutesToConnect { get { return S("RouteGroupConnect"); } set { S("RouteGroupConnect", value); } }
		public string SwitchExecRoutesToDisconnect { get { return S("RouteGroupDisconnect"); } set { S("RouteGroupDisconnect", value); } }
		public SwitchExecOperations SwitchExecOperation { get { return (SwitchExecOperations)N("SwitchOperation"); } set { N("SwitchOperation", (int)value); } }
		public SwitchExecOperationOrders SwitchExecOperationOrder { get { return (SwitchExecOperationOrders)N("OperationOrder"); } set { N("OperationOrder", (int)value); } }
		public SwitchExecMulticonnectModes SwitchExecMulticonnectMode { get { return (SwitchExecMulticonnectModes)N("MulticonnectMode"); } set { N("MulticonnectMode", (int)value); } }
		public SwitchExecLifetimes SwitchExecConnectionLifetime { get { return (SwitchExecLifetimes)N("ConnectionLifetime"); } set { N("ConnectionLifetime", (int)value); } }
		public bool SwitchExecWaitForDebounce { get { return B("WaitForDebounce"); } set { B("WaitForDebounce", value); } }

		// StepType: a step type is a type definition of this same shape.
		string StepType.Name { get { return isTypeDefinition || typeName.Length == 0 ? name : typeName; } }
		public string IconName { get { return S("IconName"); } }
		/// <summary>
		/// MenuIcon is always null here. In TestStand, it gives the step type's icon as a picture.
		/// </summary>
		public stdole.IPictureDisp MenuIcon { get { return null; } }
		public StepTypeCategories Category { get { return (StepTypeCategories)N("Category"); } }
	}

	// An edit context: the names an expression or lookup string starts from (Step, Locals, Parameters,
	// FileGlobals, StationGlobals, ThisContext, RunState.*) as aliases of the edited objects.
	internal class ContextObj : PropObj, SequenceContext
	{
		readonly EngineClass engine;
		static int lastId;
		readonly int id = ++lastId;
		internal StepObj step;
		internal SequenceObj sequence;
		internal FileObj file;
		readonly ExecutionObj execution;

		internal ContextObj(EngineClass engine, PropObj edited) : base(PropertyValueTypes.PropValType_Container)
		{
			this.engine = engine;
			step = SequenceObj.FindUp<StepObj>(edited);
			sequence = SequenceObj.FindUp<SequenceObj>(edited);
			file = SequenceObj.FindUp<FileObj>(edited) ?? edited as FileObj;
			if (step != null)
				Alias("Step", step);
			if (sequence != null)
			{
				Alias("Locals", (PropObj)sequence.Locals);
				Alias("Parameters", (PropObj)sequence.Parameters);
			}
			if (file is SeqFileObj)
				Alias("FileGlobals", file.Get("FileGlobalDefaults"));
			Alias("StationGlobals", (PropObj)engine.Globals);
			PropObj runState = Create("RunState", PropertyValueTypes.PropValType_Container);
			if (file != null)
				runState.Add(new PropObj(PropertyValueTypes.PropValType_Container, "SequenceFile") { alias = file }, -1);
			if (sequence != null)
				runState.Add(new PropObj(PropertyValueTypes.PropValType_Container, "Sequence") { alias = sequence }, -1);
			if (edited != null && edited != step && edited != sequence && edited != file)
				Alias("ThisContext", edited);
		}

		// A call-stack frame of an execution of the sequence: it runs a copy of the sequence (its locals and
		// parameters) and of the file globals, which the execution changes and the file does not; Step is the first
		// main step.
		internal ContextObj(EngineClass engine, SequenceObj sequence, ExecutionObj execution) : this(engine, Running(sequence))
		{
			this.execution = execution;
			PropObj globals = Child("FileGlobals");
			if (globals != null)
				globals.alias = globals.Target.Copy();
			if (this.sequence.GetNumSteps(StepGroups.StepGroup_Main) > 0)
				Alias("Step", step = (StepObj)this.sequence.GetStep(0, StepGroups.StepGroup_Main));
		}

		static PropObj Running(SequenceObj sequence)
		{
			PropObj copy = sequence.Copy();
			copy.parent = sequence.parent;
			return copy;
		}

		void Alias(string name, PropObj target)
		{
			Add(new PropObj(PropertyValueTypes.PropValType_Container, name) { alias = target }, -1);
		}

		public Engine Engine { get { return engine; } }
		public int Id { get { return id; } }
		public Step Step { get { return step; } }
		public Sequence Sequence { get { return sequence; } }
		public int SequenceIndex { get { return sequence == null ? -1 : sequence.SequenceIndex; } }
		public SequenceFile SequenceFile { get { return file as SequenceFile; } }
		public PropertyObjectFile SelectedFile { get { return file; } }
		public PropertyObjectFile SelectedPropertyObjectFile { get { return file; } }
		public PropertyObject Locals { get { return Child("Locals") == null ? null : Child("Locals").Target; } }
		public PropertyObject Parameters { get { return Child("Parameters") == null ? null : Child("Parameters").Target; } }
		public PropertyObject FileGlobals { get { return Child("FileGlobals") == null ? null : Child("FileGlobals").Target; } }
		public PropertyObject StationGlobals { get { return engine.Globals; } }
		public Execution Execution { get { return execution; } }

		// The edit context holds one value per lookup string; "multiple values" arise only when several
		// objects are edited at once, which a single context never does.
		public int GetMultipleValues(string lookupString, PropertyObjectElements element)
		{
			return 0;
		}

		public void SetMultipleValues(string lookupString, PropertyObjectElements element, int options)
		{
		}
	}
}
