// Stand-in for the engine's API (can't be had here): the engine object and the other creatable classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace NationalInstruments.TestStand.Interop.API
{
	public interface IEngine
	{
		bool ApplicationIsEditor { get; set; }
		void AcquireLicense(ApplicationLicenses license, int flags);
		string VersionString { get; }
		int MajorVersion { get; }
		int MinorVersion { get; }
		int RevisionVersion { get; }
		bool Is64Bit { get; }
		string TestStandDirectory { get; }
		string GetTestStandPath(TestStandPaths path);
		string GetEnvironmentPath();
		bool ExpandPathMacros(ref string path);
		string CreateTempFile(string prefix, string extension, string directory);
		string GetResourceString(string category, string symbol, object valueIfNotFound, out object found);
		string GetResourceString(string category, string symbol, string valueIfNotFound, out object found);
		void GetErrorString(TSError errorCode, out string errorString);
		bool CurrentUserHasPrivilege(string privilegeName);
		string DefaultAdapter { get; }
		Adapter GetAdapterByKeyName(string adapterKeyName);
		object GetInternalOption(InternalOptions option);
		void SetInternalOption(InternalOptions option, object value);
		StationOptions StationOptions { get; }
		bool ShowHiddenProperties { get; }
		bool CheckOutFilesWhenEdited { get; }
		bool CheckOutOnlySelectedFiles { get; }
		PropertyObject Globals { get; }
		PropertyObjectFile GlobalsFile { get; }
		PropertyObjectFile GetEngineConfigFile(PropertyObjectFileTypes fileType);
		PropertyObjectFile[] GetTypePaletteFileList();
		PropertyObject GetTypeDefinition(string typeName);
		WorkspaceFile CurrentWorkspaceFile { get; }
		EngineUtility Utility { get; }

		PropertyObject NewPropertyObject(PropertyValueTypes valueType, bool asArray = false, string typeNameParam = "", OptionsValue options = default(OptionsValue));
		PropertyObjectType NewPropertyObjectType(PropertyValueTypes valueType, string typeName, PropertyObjectType elementType, bool asArray);
		PropertyObjectFile NewPropertyObjectFile(PropertyObjectFileTypes fileType);
		PropertyObjectFile ReadPropertyObjectFile(string pathString, out bool fileWasRead, TypeConflictHandlerTypes handlerType, int options);
		SequenceFile GetSequenceFileEx(string seqFilePath, int getSeqFileFlags, TypeConflictHandlerTypes handlerType);
		void ReleaseSequenceFileEx(SequenceFile sequenceFileToRelease, int options);
		Sequence NewSequence();
		Step NewStep(string adapterKeyName, string stepTypeName);
		SequenceContext NewEditContext(PropertyObject selectedObject, object reserved, out object editToken);
		Execution NewExecution(SequenceFile sequenceFile, string sequenceName);
		TypeUsageList NewTypeUsageList(int options);
		UndoItemCreator NewUndoItemCreator(EditKinds editKind, PropertyObjectFile file, string description);
		UndoStack NewUndoStack();
		Locations NewLocations();
		Expression NewExpression();
		EvaluationTypes NewEvaluationTypes(int evaluationTypesMask);
		OutputMessage NewOutputMessage(string messageText, string category, OutputMessageSeverityTypes severity, object data);
		CsvFileInputRecordStream NewCsvFileInputRecordStream(string path);
		CsvFileOutputRecordStream NewCsvFileOutputRecordStream(string path, int options);
		bool CheckExpression(PropertyObject context, string expression, int options, out string errorDescription, out int errorStartPos, out int errorEndPos);
		string DelocalizeExpression(string expression, DecimalPointLocalizationOptions options);
		string LocalizeExpression(string expression, DecimalPointLocalizationOptions options);
		string SerializeObjects(PropertyObject[] objects, int options);
		PropertyObject[] UnserializeObjectsAndTypes(string serializedObjects, out TypeUsageList typesInUse, int options, TypeConflictHandlerTypes handlerType);
		WatchExpressions GetWatchExpressions(SequenceFile sequenceFile, object reserved, int options);
		int IsCurrentSequenceFileVersion(string fileVersion);
		FileInformation GetFileInformation(string path);
		bool FindFile(string fileToFind, out string absolutePath, out bool userCancelled, FindFilePromptOptions promptOption, FindFileSearchListOptions srchListOption, bool isCommand, object currentSequenceFile = null);
		bool FindPath(string pathToFind, out string absolutePath, out FindPathStatusValues status, SequenceFile currentSequenceFile = null);

		// The engine's dialogs and windows can't be shown here: each answers as if the user cancelled.
		int AppMainHwnd { get; }
		string[] FileDialogDirHistoryList { get; }
		object SmallImageListEx { get; }
		object LargeImageListEx { get; }
		int NumImages { get; }
		string GetImageName(int imageIndex);
		bool DisplayFileDialog(string dlgTitle, string openButtonText, string initialPath, out string[] selectedPaths, out string[] absolutePaths, int options, string defaultExtension, int win32Flags, string fileFilter, object currentSequenceFile, ref object fileFilterIndex, ref object dialogOptions);
		bool DisplayFileDialog(string dlgTitle, string openButtonText, string initialPath, out string[] selectedPaths, out string[] absolutePaths, int options, string defaultExtension, int win32Flags, string fileFilter, object currentSequenceFile, object fileFilterIndex, object dialogOptions);
		bool DisplayBrowseExprDialogEx(string dlgTitle, PropertyObject context, string initialExpression, int selStart, int selEnd, string initialFunction, int options, out string selectedExpression, out int selectedStart, out int selectedEnd);
		bool DisplayPreconditionBuilderDialog(string dlgTitle, ref string expression, Sequence sequence, int options, SequenceContext context);
		bool DisplayLockUnlockDialog(string dlgTitle, string message, PropertyObject objectToLock, int options, ref object dialogOptions);
		int DisplayMessageBox(string title, string message, MsgBoxTypes type, int defaultButton, int options);
		void DisplayHelpFile(string file, string topic, string a, string b, string c, string d);
		int DisplayHelpTopic(int helpContextId, string a, string b, string c, string d, string e);
		void LaunchExternalViewer(string path);
		int NotifyStartOfModalDialogEx(SequenceContext context, out bool shouldAbort);
		void NotifyEndOfModalDialog(int modalId);
		void GetLocationForNextDialog(out string monitor, out int left, out int top, out int width, bool useDefault);
		void PostUIMessage(Execution execution, Thread thread, UIMessageCodes eventCode, double numericData, string stringData, object activeXData, bool synchronous);
		void DoDotNetGarbageCollection(int options);
		PropertyObject GetInsertStepMenuStructure(object reserved, int options);
		PropertyObject GetInsertVariableMenuStructure(PropertyObjectFile file, int options);
	}

	[ComImport, Guid("6C1A3D2E-5B7F-4E1A-9C0D-2F3E4A5B6C70"), CoClass(typeof(EngineClass))]
	public interface Engine : IEngine
	{
	}

	public interface Engine2 : Engine
	{
	}

	public interface StationOptions
	{
		AllowAutomaticTypeConflictResolutionOptions AllowAutomaticTypeConflictResolution { get; set; }
		AutoCreateVariableLocationOptions AutoCreateVariableLocation { get; set; }
		bool ShowHiddenProperties { get; set; }
	}

	// The engine. Its folders resolve under EDITOR_ENGINE_HOME (default ~/.editor-engine).
	public partial class EngineClass : Engine2, StationOptions
	{
		static readonly PropObj globals = new PropObj(PropertyValueTypes.PropValType_Container, "StationGlobals");
		static readonly Dictionary<string, SeqFileObj> openFiles = new Dictionary<string, SeqFileObj>(StringComparer.OrdinalIgnoreCase);
		readonly Dictionary<InternalOptions, object> internalOptions = new Dictionary<InternalOptions, object>();
		bool applicationIsEditor;

		public bool ApplicationIsEditor { get { return applicationIsEditor; } set { applicationIsEditor = value; } }

		// Licences stay in force: the stand-in holds none, so every request is refused.
		public void AcquireLicense(ApplicationLicenses license, int flags)
		{
			throw Errors.Make(Errors.LicenseRefused, "No licence is available for " + license + ".");
		}

		/// <summary>
		/// Fixed at 1.0.0 in this stub from the three constant parts below, unlike the real engine,
		/// which reports the version actually installed.
		/// </summary>
		public string VersionString { get { return MajorVersion + "." + MinorVersion + "." + RevisionVersion; } }
		public int MajorVersion { get { return 1; } }
		public int MinorVersion { get { return 0; } }
		public int RevisionVersion { get { return 0; } }
		public bool Is64Bit { get { return IntPtr.Size == 8; } }

		internal static string Home
		{
			get
			{
				string home = Environment.GetEnvironmentVariable("EDITOR_ENGINE_HOME");
				if (string.IsNullOrEmpty(home))
					home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".editor-engine");
				return home;
			}
		}

		public string TestStandDirectory { get { return Home; } }

		public string GetTestStandPath(TestStandPaths path)
		{
			return EngineEnvironmentClass.PathOf(path, Home);
		}

		// The engine runs in the global environment, whose path is empty.
		public string GetEnvironmentPath()
		{
			return "";
		}

		public bool ExpandPathMacros(ref string path)
		{
			string expanded = Environment.ExpandEnvironmentVariables(path ?? "");
			bool changed = expanded != path;
			path = expanded;
			return changed;
		}

		public string CreateTempFile(string prefix, string extension, string directory)
		{
			string dir = string.IsNullOrEmpty(directory) ? Path.GetTempPath() : directory;
			Directory.CreateDirectory(dir);
			string file = Path.Combine(dir, (prefix ?? "") + Guid.NewGuid().ToString("N") + (extension ?? ""));
			File.WriteAllText(file, "");
			return file;
		}

		// The engine's string tables can't be had: every lookup answers with the caller's fallback.
		public string GetResourceString(string category, string symbol, object valueIfNotFound, out object found)
		{
			found = false;
			return valueIfNotFound == null ? "" : valueIfNotFound.ToString();
		}

		public string GetResourceString(string category, string symbol, string valueIfNotFound, out object found)
		{
			found = false;
			return valueIfNotFound ?? "";
		}

		public void GetErrorString(TSError errorCode, out string errorString)
		{
			// This stub gives only the TSError member's name, or "Error " and the number for a
			// code the enum does not define, where the real engine gives a readable description of
			// the error.
			errorString = Enum.IsDefined(typeof(TSError), errorCode) ? errorCode.ToString() : "Error " + (int)errorCode;
		}

		public bool CurrentUserHasPrivilege(string privilegeName)
		{
			// Every privilege is granted in this stub, whatever its name and whoever is logged in;
			// the real engine checks the current user's privileges.
			return true;
		}

		/// <summary>
		/// A fixed key name in this stub; the real engine gives the adapter configured as the
		/// station's default.
		/// </summary>
		public string DefaultAdapter { get { return "None Adapter"; } }

		public Adapter GetAdapterByKeyName(string adapterKeyName)
		{
			return AdapterHooks.NewAdapter(this, adapterKeyName);
		}

		public object GetInternalOption(InternalOptions option)
		{
			object value;
			if (internalOptions.TryGetValue(option, out value))
				return value;
			// An option never set has its type's default: the objects none, the menu cache file name empty, the flags off.
			switch (option)
			{
				case InternalOptions.InternalApplicationMgr:
				case InternalOptions.InternalOption_ForegroundModelessApplicationMgr:
				case InternalOptions.UserDataObject: return null;
				case InternalOptions.InternalOptions_UseCachedExecutableTypeMenuFile1000: return "";
				default: return false;
			}
		}

		public void SetInternalOption(InternalOptions option, object value)
		{
			internalOptions[option] = value;
		}

		public StationOptions StationOptions { get { return this; } }
		public AllowAutomaticTypeConflictResolutionOptions AllowAutomaticTypeConflictResolution { get; set; }
		public AutoCreateVariableLocationOptions AutoCreateVariableLocation { get; set; }
		public bool ShowHiddenProperties { get; set; }
		/// <summary>
		/// Fixed false in this stub, and the property below as well; the real engine reads both
		/// from the station's source control options.
		/// </summary>
		public bool CheckOutFilesWhenEdited { get { return false; } }
		public bool CheckOutOnlySelectedFiles { get { return false; } }
		public PropertyObject Globals { get { return globals; } }

		public PropertyObjectFile GlobalsFile
		{
			get
			{
				FileObj file = new FileObj(PropertyObjectFileTypes.FileType_StationGlobalsFile);
				// Each call builds a new file object whose StationGlobals entry aliases the one
				// shared globals container; the real engine gives back the station globals file it
				// holds.
				file.Get("Data").Add(new PropObj(PropertyValueTypes.PropValType_Container) { name = "StationGlobals", alias = globals }, -1);
				return file;
			}
		}

		// Configuration files live in the config folder, one XML file per file type. The engine holds one object per
		// file while it lives (callers set values and only raise its change count); it is read again only when the
		// disk file changed and the held one has no unsaved changes.
		static readonly Dictionary<string, FileObj> configFiles = new Dictionary<string, FileObj>(StringComparer.OrdinalIgnoreCase);

		public PropertyObjectFile GetEngineConfigFile(PropertyObjectFileTypes fileType)
		{
			string path = Path.GetFullPath(Path.Combine(GetTestStandPath(TestStandPaths.TestStandPath_Config), fileType + ".xml"));
			lock (configFiles)
			{
				FileObj file;
				if (configFiles.TryGetValue(path, out file) && (file.IsModified || (File.Exists(path) ? file.IsDiskFileModified == 0 : file.writeTime == default(DateTime))))
					return file;
				file = new FileObj(fileType);
				file.Path = path;
				if (File.Exists(file.Path))
					file.ReadFile(TypeConflictHandlerTypes.ConflictHandler_Prompt);
				return configFiles[path] = file;
			}
		}

		public PropertyObjectFile[] GetTypePaletteFileList()
		{
			string dir = Path.Combine(GetTestStandPath(TestStandPaths.TestStandPath_Components), "TypePalettes");
			if (!Directory.Exists(dir))
				return new PropertyObjectFile[0];
			return Directory.GetFiles(dir, "*.xml").Select(f =>
			{
				bool read;
				return ReadPropertyObjectFile(f, out read, TypeConflictHandlerTypes.ConflictHandler_Prompt, 0);
			}).ToArray();
		}

		public PropertyObject GetTypeDefinition(string typeName)
		{
			return TypeRegistry.Palette.Find(typeName) ?? TypeRegistry.FindLoaded(typeName);
		}

		/// <summary>
		/// Always null in this stub, as if no workspace were open; the real engine gives the loaded
		/// workspace file when there is one.
		/// </summary>
		public WorkspaceFile CurrentWorkspaceFile { get { return null; } }
		public EngineUtility Utility { get { return new EngineUtilityObj(this); } }

		public PropertyObject NewPropertyObject(PropertyValueTypes valueType, bool asArray = false, string typeNameParam = "", OptionsValue options = default(OptionsValue))
		{
			return PropObj.Make(globals, valueType, asArray, typeNameParam);
		}

		public PropertyObjectType NewPropertyObjectType(PropertyValueTypes valueType, string typeName, PropertyObjectType elementType, bool asArray)
		{
			PropObj p = PropObj.Make(globals, elementType != null ? elementType.ValueType : valueType, asArray || valueType == PropertyValueTypes.PropValType_Array, elementType != null ? elementType.TypeName : typeName);
			if (elementType != null && p.prototype != null)
				p.prototype.representation = elementType.Representation;
			return p.Type;
		}

		public PropertyObjectFile NewPropertyObjectFile(PropertyObjectFileTypes fileType)
		{
			return fileType == PropertyObjectFileTypes.FileType_SequenceFile ? new SeqFileObj() : new FileObj(fileType);
		}

		public PropertyObjectFile ReadPropertyObjectFile(string pathString, out bool fileWasRead, TypeConflictHandlerTypes handlerType, int options)
		{
			PropertyObjectFileTypes fileType;
			if (!Enum.TryParse(XmlForm.FileKind(pathString), out fileType))
				fileType = PropertyObjectFileTypes.PropertyObjectFileType_Properties;
			FileObj file = XmlForm.IsSequenceFile(pathString) ? new SeqFileObj() : new FileObj(fileType);
			file.Path = pathString;
			fileWasRead = file.ReadFile(handlerType);
			return file;
		}

		// Open sequence files are shared: asking twice for one path gives the same object.
		public SequenceFile GetSequenceFileEx(string seqFilePath, int getSeqFileFlags, TypeConflictHandlerTypes handlerType)
		{
			string full = Path.GetFullPath(seqFilePath);
			SeqFileObj file;
			lock (openFiles)
			{
				if (!openFiles.TryGetValue(full, out file))
				{
					file = new SeqFileObj { Path = full };
					file.ReadFile(handlerType);
					openFiles[full] = file;
				}
			}
			return file;
		}

		public void ReleaseSequenceFileEx(SequenceFile sequenceFileToRelease, int options)
		{
			lock (openFiles)
				foreach (string key in openFiles.Where(kv => kv.Value == sequenceFileToRelease).Select(kv => kv.Key).ToList())
					openFiles.Remove(key);
		}

		public Sequence NewSequence()
		{
			return new SequenceObj("Sequence");
		}

		// A new step is an instance of its step type (or a plain step if the type is not known) using the adapter.
		public Step NewStep(string adapterKeyName, string stepTypeName)
		{
			StepObj def = TypeRegistry.Palette.Find(stepTypeName) as StepObj;
			StepObj step = def != null ? (StepObj)def.Instance() : new StepObj { typeName = stepTypeName ?? "" };
			step.name = stepTypeName ?? "Step";
			string id = step.UniqueStepId;
			if (!string.IsNullOrEmpty(adapterKeyName))
			{
				step.ChangeAdapter(adapterKeyName);
				// The module's data, empty until the module is specified.
				step.Create("TS.SData", PropertyValueTypes.PropValType_Container);
			}
			return step;
		}

		public SequenceContext NewEditContext(PropertyObject selectedObject, object reserved, out object editToken)
		{
			editToken = null;
			return new ContextObj(this, PropObj.Of(selectedObject));
		}

		public Execution NewExecution(SequenceFile sequenceFile, string sequenceName)
		{
			return new ExecutionObj(this, (SequenceObj)sequenceFile.GetSequenceByName(sequenceName));
		}

				public TypeUsageList NewTypeUsageList(int options)
		{
			return new TypeList();
		}

		public UndoItemCreator NewUndoItemCreator(EditKinds editKind, PropertyObjectFile file, string description)
		{
			return new UndoItemCreatorObj(editKind, file, description) { engine = this };
		}

		public UndoStack NewUndoStack()
		{
			return new UndoStackObj();
		}

		public Locations NewLocations()
		{
			return new LocationsObj();
		}

		public Expression NewExpression()
		{
			return new ExpressionObj(this);
		}

		public EvaluationTypes NewEvaluationTypes(int evaluationTypesMask)
		{
			return new EvaluationTypesObj { PropertyValueTypeFlags = evaluationTypesMask };
		}

		public OutputMessage NewOutputMessage(string messageText, string category, OutputMessageSeverityTypes severity, object data)
		{
			return new OutputMessageObj(messageText, category, severity);
		}

		public CsvFileInputRecordStream NewCsvFileInputRecordStream(string path)
		{
			return new CsvInput(path);
		}

		public CsvFileOutputRecordStream NewCsvFileOutputRecordStream(string path, int options)
		{
			return new CsvOutput(path, options);
		}

		public bool CheckExpression(PropertyObject context, string expression, int options, out string errorDescription, out int errorStartPos, out int errorEndPos)
		{
			return ExpressionParser.Check(expression, context == null ? null : PropObj.Of(context), out errorDescription, out errorStartPos, out errorEndPos) == 0;
		}

		// Expressions keep '.' as the decimal point in every locale here, so (de)localizing leaves them as they are.
		public string DelocalizeExpression(string expression, DecimalPointLocalizationOptions options)
		{
			return expression;
		}

		public string LocalizeExpression(string expression, DecimalPointLocalizationOptions options)
		{
			return expression;
		}

		public string SerializeObjects(PropertyObject[] objects, int options)
		{
			PropObj list = new PropObj(PropertyValueTypes.PropValType_Container, "Objects");
			foreach (PropertyObject o in objects)
				list.Add(PropObj.Of(o).Copy(), -1);
			return XmlForm.Write(list);
		}

		public PropertyObject[] UnserializeObjectsAndTypes(string serializedObjects, out TypeUsageList typesInUse, int options, TypeConflictHandlerTypes handlerType)
		{
			PropObj list = XmlForm.Read(serializedObjects);
			TypeList types = new TypeList();
			foreach (PropObj o in list.Items)
				types.AddUsedTypes(o);
			typesInUse = types;
			PropertyObject[] result = list.Items.ToArray();
			foreach (PropObj o in list.Items)
				o.parent = null;
			return result;
		}

		public WatchExpressions GetWatchExpressions(SequenceFile sequenceFile, object reserved, int options)
		{
			// Always a new empty set in this stub, whatever the file; the real engine gives the
			// watch expressions stored for the sequence file.
			return new WatchExpressionsObj();
		}

		public int IsCurrentSequenceFileVersion(string fileVersion)
		{
			return string.IsNullOrEmpty(fileVersion) || fileVersion == VersionString ? 1 : 0;
		}

		public FileInformation GetFileInformation(string path)
		{
			return new FileInformationObj(path);
		}

		public bool FindFile(string fileToFind, out string absolutePath, out bool userCancelled, FindFilePromptOptions promptOption, FindFileSearchListOptions srchListOption, bool isCommand, object currentSequenceFile = null)
		{
			// The prompt and search-list options are ignored in this stub: no prompt is ever
			// shown, so userCancelled is always false, whereas the real engine can ask the user to
			// locate a file it does not find.
			userCancelled = false;
			absolutePath = SearchFor(fileToFind, currentSequenceFile as SequenceFile);
			// Finding its native model support library, the engine gives the library its calls on property objects.
			if (absolutePath != null && Path.GetFileName(fileToFind) == "ModelSupport2.dll")
				ModelSupportBridge.Register(this);
			return absolutePath != null;
		}

		public bool FindPath(string pathToFind, out string absolutePath, out FindPathStatusValues status, SequenceFile currentSequenceFile = null)
		{
			status = 0;
			absolutePath = SearchFor(pathToFind, currentSequenceFile);
			return absolutePath != null;
		}

		// Search order: absolute path, the sequence file's folder, the engine's home, the current folder.
		string SearchFor(string name, SequenceFile file)
		{
			if (string.IsNullOrEmpty(name))
				return null;
			List<string> candidates = new List<string>();
			if (Path.IsPathRooted(name))
				candidates.Add(name);
			else
			{
				if (file != null && !string.IsNullOrEmpty(((FileObj)file).Path))
					candidates.Add(Path.Combine(Path.GetDirectoryName(((FileObj)file).Path), name));
				candidates.Add(Path.Combine(Home, name));
				candidates.Add(Path.GetFullPath(name));
			}
			return candidates.FirstOrDefault(c => File.Exists(c) || Directory.Exists(c));
		}

		/// <summary>
		/// Always 0 in this stub, so callers get no main window handle; the real engine gives the
		/// handle of the application's main window.
		/// </summary>
		public int AppMainHwnd { get { return 0; } }
		/// <summary>
		/// Always empty in this stub; the real engine keeps a history of the folders used in its
		/// file dialogs.
		/// </summary>
		public string[] FileDialogDirHistoryList { get { return new string[0]; } }
		// The engine's images, by the names of its icon files (ImageNames.txt); their pictures can't be had,
		// so the native image lists (stubs/native/comctl32.c) give a blank icon of the list's size for each.
		static string[] imageNames;
		static long smallImageList, largeImageList;

		[DllImport("comctl32.dll")]
		static extern IntPtr ImageList_Create(int cx, int cy, uint flags, int initial, int grow);

		public object SmallImageListEx { get { return smallImageList != 0 ? smallImageList : smallImageList = (long)ImageList_Create(16, 16, 0x21, NumImages, 0); } }
		public object LargeImageListEx { get { return largeImageList != 0 ? largeImageList : largeImageList = (long)ImageList_Create(32, 32, 0x21, NumImages, 0); } }
		public int NumImages { get { return ImageNames.Length; } }
		public string GetImageName(int imageIndex) { return ImageNames[imageIndex]; }

		static string[] ImageNames
		{
			get
			{
				if (imageNames == null)
					using (var reader = new StreamReader(typeof(EngineClass).Assembly.GetManifestResourceStream("ImageNames.txt")))
						imageNames = reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
				return imageNames;
			}
		}

		public bool DisplayFileDialog(string dlgTitle, string openButtonText, string initialPath, out string[] selectedPaths, out string[] absolutePaths, int options, string defaultExtension, int win32Flags, string fileFilter, object currentSequenceFile, ref object fileFilterIndex, ref object dialogOptions)
		{
			return ShowFileDialog(dlgTitle, initialPath, out selectedPaths, out absolutePaths, options, defaultExtension, win32Flags, fileFilter, ref fileFilterIndex);
		}

		public bool DisplayFileDialog(string dlgTitle, string openButtonText, string initialPath, out string[] selectedPaths, out string[] absolutePaths, int options, string defaultExtension, int win32Flags, string fileFilter, object currentSequenceFile, object fileFilterIndex, object dialogOptions)
		{
			return ShowFileDialog(dlgTitle, initialPath, out selectedPaths, out absolutePaths, options, defaultExtension, win32Flags, fileFilter, ref fileFilterIndex);
		}

		public bool DisplayBrowseExprDialogEx(string dlgTitle, PropertyObject context, string initialExpression, int selStart, int selEnd, string initialFunction, int options, out string selectedExpression, out int selectedStart, out int selectedEnd)
		{
			selectedExpression = initialExpression;
			selectedStart = selStart;
			selectedEnd = selEnd;
			return false;
		}

		public bool DisplayPreconditionBuilderDialog(string dlgTitle, ref string expression, Sequence sequence, int options, SequenceContext context) { return false; }
		public bool DisplayLockUnlockDialog(string dlgTitle, string message, PropertyObject objectToLock, int options, ref object dialogOptions) { return false; }
		// A message box with the buttons (and icon) the type names; answers the button pressed (1 OK, 2 Cancel).
		public int DisplayMessageBox(string title, string message, MsgBoxTypes type, int defaultButton, int options)
		{
			return (int)System.Windows.Forms.MessageBox.Show(message, title,
				type == MsgBoxTypes.OKCancelMB ? System.Windows.Forms.MessageBoxButtons.OKCancel : System.Windows.Forms.MessageBoxButtons.OK,
				type == MsgBoxTypes.MsgBox_Warning || type == MsgBoxTypes.MsgBox_Warning_General ? System.Windows.Forms.MessageBoxIcon.Warning : System.Windows.Forms.MessageBoxIcon.None);
		}
		/// <summary>
		/// Empty in this stub, as are DisplayHelpTopic (which answers 0) and LaunchExternalViewer
		/// below: no help is opened and no viewer started, unlike the real engine, which shows the
		/// help file or topic and opens the file in an external viewer.
		/// </summary>
		public void DisplayHelpFile(string file, string topic, string a, string b, string c, string d) { }
		public int DisplayHelpTopic(int helpContextId, string a, string b, string c, string d, string e) { return 0; }
		public void LaunchExternalViewer(string path) { }

		/// <summary>
		/// Nothing is tracked in this stub: the modal ID is always 0 and shouldAbort always false,
		/// while the real engine records the modal dialog for the execution and can report through
		/// shouldAbort that the execution is being aborted.
		/// </summary>
		public int NotifyStartOfModalDialogEx(SequenceContext context, out bool shouldAbort)
		{
			shouldAbort = false;
			return 0;
		}

		public void NotifyEndOfModalDialog(int modalId) { }

		/// <summary>
		/// In this stub all outputs are empty or zero whatever useDefault says; the real engine
		/// gives the monitor and position where the next dialog should appear.
		/// </summary>
		public void GetLocationForNextDialog(out string monitor, out int left, out int top, out int width, bool useDefault)
		{
			monitor = "";
			left = top = width = 0;
		}

		// The editor's undo stack: an undo item posted with an edit message goes on it, as the editor takes it.
		readonly UndoStackObj editorUndoStack = new UndoStackObj();

		/// <summary>
		/// The real engine posts a UI message to the application's user interface; this stub sends
		/// nothing and only keeps undo items on its own stack.
		/// </summary>
		public void PostUIMessage(Execution execution, Thread thread, UIMessageCodes eventCode, double numericData, string stringData, object activeXData, bool synchronous)
		{
			// The editor keeps every undo item posted to it, whatever the message code.
			if (activeXData is IUndoItem)
				editorUndoStack.Push((IUndoItem)activeXData);
		}
		public void DoDotNetGarbageCollection(int options) { GC.Collect(); }

		// The insert menus list the step types and the variable kinds the engine knows.
		public PropertyObject GetInsertStepMenuStructure(object reserved, int options)
		{
			PropObj menu = new PropObj(PropertyValueTypes.PropValType_Container, "Menu");
			PropObj items = menu.Create("MenuItems", PropertyValueTypes.PropValType_Array);
			items.prototype = new PropObj(PropertyValueTypes.PropValType_String);
			foreach (PropObj t in TypeRegistry.Palette.types.OfType<StepObj>())
				items.Add(new PropObj(PropertyValueTypes.PropValType_String) { text = t.name }, -1);
			return menu;
		}

		// The variable menu's entries are the data types of the file and of the engine's palette (hidden ones left out when
		// the options have PropFlags_Hidden), each a container of the fields its readers look up.
		public PropertyObject GetInsertVariableMenuStructure(PropertyObjectFile file, int options)
		{
			PropObj menu = new PropObj(PropertyValueTypes.PropValType_Container, "Menu");
			PropObj items = menu.Create("MenuItems", PropertyValueTypes.PropValType_Array);
			FileObj owner = file as FileObj;
			IEnumerable<PropObj> types = (owner != null ? owner.types.types : new List<PropObj>()).Concat(TypeRegistry.Palette.types);
			foreach (string name in types.Where(t => !(t is StepObj) && (options & PropertyFlags.PropFlags_Hidden & t.flags) == 0).Select(t => t.name).Distinct(StringComparer.OrdinalIgnoreCase).OrderBy(n => n, StringComparer.OrdinalIgnoreCase))
			{
				PropObj entry = new PropObj(PropertyValueTypes.PropValType_Container, name);
				entry.Create("Name", PropertyValueTypes.PropValType_String).text = name;
				foreach (string flag in new[] { "IsDimmed", "SeparatorAbove", "IsSubMenu" })
					entry.Create(flag, PropertyValueTypes.PropValType_Boolean);
				items.Add(entry, -1);
			}
			return menu;
		}
	}

	public interface EngineEnvironment
	{
		string EnvironmentPath { get; set; }
		string GetTestStandPath(TestStandPaths path, bool useDefault);
		void SetTestStandPath(TestStandPaths path, string value);
		void ReadFile(string path);
		void WriteFile();
	}

	// An engine environment file: one line "name=folder" per path the user set; a path not set reads as empty.
	public class EngineEnvironmentClass : EngineEnvironment
	{
		readonly Dictionary<TestStandPaths, string> paths = new Dictionary<TestStandPaths, string>();

		public string EnvironmentPath { get; set; }

		// One folder under the engine's home for each path concept.
		internal static string PathOf(TestStandPaths path, string home)
		{
			string sub;
			switch (path)
			{
				case TestStandPaths.TestStandPath_Bin: sub = "Bin"; break;
				case TestStandPaths.TestStandPath_Config: sub = "Cfg"; break;
				case TestStandPaths.TestStandPath_Components: sub = "Components"; break;
				case TestStandPaths.kPropertyLoaderPlugin: sub = "Components/PropertyLoader"; break;
				case TestStandPaths.AdminIcons: sub = "Components/Icons"; break;
				case TestStandPaths.TestStandPath_SequenceFiles: sub = "Examples"; break;
				case TestStandPaths.TestStandPath_SystemDir: sub = "System"; break;
				case TestStandPaths.TestStandPath_TSUIFolder: sub = "UserInterfaces"; break;
				case TestStandPaths.TestStandPaths_UserDir: sub = "Public"; break;
				case TestStandPaths.PublicIcons: sub = "Public/Icons"; break;
				case TestStandPaths.tsGlobalPublicDir: sub = "GlobalPublic"; break;
				case TestStandPaths.tsTargetPublicDir: sub = "TargetPublic"; break;
				case TestStandPaths.tsTargetGlobalPublicDir: sub = "TargetGlobalPublic"; break;
				case TestStandPaths.ApplicationData: sub = "AppData"; break;
				case TestStandPaths.tsGlobalCommonAppDataDir: sub = "GlobalAppData"; break;
				case TestStandPaths.tsLocalAppDataDir: sub = "LocalAppData"; break;
				case TestStandPaths.tsGlobalLocalAppDataDir: sub = "GlobalLocalAppData"; break;
				case TestStandPaths.TestStandLocalCache: sub = "LocalCache"; break;
				case TestStandPaths.AdminCurrentVersion: sub = "Admin"; break;
				default: return home;
			}
			return Path.Combine(home, sub);
		}

		public string GetTestStandPath(TestStandPaths path, bool useDefault)
		{
			string value;
			return useDefault ? PathOf(path, EngineClass.Home) : paths.TryGetValue(path, out value) ? value : "";
		}

		public void SetTestStandPath(TestStandPaths path, string value)
		{
			paths[path] = value;
		}

		public void ReadFile(string path)
		{
			EnvironmentPath = path;
			paths.Clear();
			// The empty path is the global environment: no path set, each the engine's default.
			foreach (string line in path.Length == 0 ? new string[0] : File.ReadAllLines(path))
			{
				int eq = line.IndexOf('=');
				TestStandPaths key;
				if (eq > 0 && Enum.TryParse(line.Substring(0, eq).Trim(), out key))
					paths[key] = line.Substring(eq + 1).Trim();
			}
		}

		public void WriteFile()
		{
			File.WriteAllLines(EnvironmentPath, paths.Select(kv => kv.Key + "=" + kv.Value));
		}
	}

	public interface FeatureToggle
	{
		bool HasDefaultFeatureToggles { get; }
		bool IsFeatureEnabled(string featureName);
	}

	// Feature toggles: EDITOR_FEATURES lists the enabled feature names, separated by commas.
	public class FeatureToggleClass : FeatureToggle
	{
		static string[] Enabled { get { return (Environment.GetEnvironmentVariable("EDITOR_FEATURES") ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries); } }

		public bool HasDefaultFeatureToggles { get { return Enabled.Length == 0; } }

		public bool IsFeatureEnabled(string featureName)
		{
			return Enabled.Any(f => string.Equals(f.Trim(), featureName, StringComparison.OrdinalIgnoreCase));
		}
	}

	// The engine's colours and font for lists and grids: the system's.
	public class UIStyleClass : MarshalByRefObject
	{
		public int BackgroundColor { get { return System.Drawing.ColorTranslator.ToWin32(System.Drawing.SystemColors.Window); } }
		public int ForegroundColor { get { return System.Drawing.ColorTranslator.ToWin32(System.Drawing.SystemColors.WindowText); } }
		public int SelectedBackgroundColor { get { return System.Drawing.ColorTranslator.ToWin32(System.Drawing.SystemColors.Highlight); } }
		public int SelectedForegroundColor { get { return System.Drawing.ColorTranslator.ToWin32(System.Drawing.SystemColors.HighlightText); } }
		public int HeaderForegroundColor { get { return System.Drawing.ColorTranslator.ToWin32(System.Drawing.SystemColors.ControlText); } }
		public int GridLineColor { get { return System.Drawing.ColorTranslator.ToWin32(System.Drawing.SystemColors.ControlLight); } }
		public string FontName { get { return System.Drawing.SystemFonts.DefaultFont.Name; } }
		public float FontSize { get { return System.Drawing.SystemFonts.DefaultFont.Size; } }
	}

	// The module of a step whose adapter has no stand-in: it keeps its data in the step (TS.SData).
	internal class GenericModule : Module
	{
		readonly StepObj step;
		readonly string adapterKeyName;

		internal GenericModule(Step step, string adapterKeyName)
		{
			this.step = (StepObj)step;
			this.adapterKeyName = adapterKeyName;
		}

		public PropertyObject AsPropertyObject() { return step.Create("TS.SData", PropertyValueTypes.PropValType_Container); }
		public Step Step { get { return step; } }
		public Adapter Adapter { get { return new GenericAdapter(adapterKeyName); } }
		public bool CreateCode() { return false; }
		public bool EditCode() { return false; }
		public bool IsPrototypeIncompatible { get { return false; } }
		public bool LoadPrototype(int options) { return false; }
		public void Unload() { }
		public UnmappedArgumentValues UnmappedArgumentValues { get { return new UnmappedArgumentValuesObj(); } }
	}

	internal class GenericAdapter : Adapter
	{
		readonly string keyName;

		internal GenericAdapter(string adapterKeyName)
		{
			keyName = adapterKeyName ?? "";
		}

		public string KeyName { get { return keyName; } }
		public string DisplayName { get { return keyName; } }
		public string IconName { get { return ""; } }
		public int SmallIconIndex { get { return 0; } }
	}
}
