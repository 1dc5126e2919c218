// Stand-in for the engine's application manager and sequence file view manager ActiveX
// controls and their .NET wrappers (can't be had here): plain components that open sequence files
// through the engine stand-in and keep the open files, executions, selection and recent files.
using System.ComponentModel;
using System.IO;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.UI.Ax
{
	public class AxApplicationMgr : Component, ApplicationMgr
	{
		const int ReloadFileFlag_ReloadIfModified = 1, ReloadFileFlag_DiscardPendingChanges = 2;
		readonly ExecutionList mExecutions = new ExecutionList();
		readonly SequenceFileList mFiles = new SequenceFileList();
		readonly SelectedPropertyObjectList mSelection = new SelectedPropertyObjectList();
		readonly MRUFileList mMRUFiles = new MRUFileList();
		Engine mEngine;
		PropertyObjectFile mConfigFile;

		// The engine is one per process: each new Engine shares its state.
		Engine GetEngine()
		{
			return mEngine ?? (mEngine = new Engine());
		}

		public Executions Executions { get { return mExecutions; } }
		public SequenceFiles SequenceFiles { get { return mFiles; } }
		public SelectedPropertyObjects SelectedPropertyObjects { get { return mSelection; } }
		public MRUFiles MRUFiles { get { return mMRUFiles; } }

		// The application's settings file in the engine's configuration folder.
		public PropertyObjectFile ConfigFile
		{
			get { return mConfigFile ?? (mConfigFile = GetEngine().GetEngineConfigFile(PropertyObjectFileTypes.PropertyObjectFileType_UserInterface)); }
		}

		public event _ApplicationMgrEvents_QueryShutdownEventHandler QueryShutdown;
		public event _ApplicationMgrEvents_ExitApplicationEventHandler ExitApplication;

		public SequenceFile OpenSequenceFile(string path)
		{
			SequenceFile file = GetEngine().GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			if (!mFiles.Contains(file))
				mFiles.Add(file);
			mMRUFiles.Add(file.Path);
			return file;
		}

		// The process model a file runs under: the open process-model file, unless the file is one.
		// No station model path is configured here, so nothing is loaded.
		public SequenceFile GetModelFile(SequenceFile file, bool loadIfNeeded)
		{
			if (file.SequenceFileType == SequenceFileTypes.SF_ProcessModel)
				return null;
			return mFiles.Find(f => f.SequenceFileType == SequenceFileTypes.SF_ProcessModel);
		}

		// Reads the file again from disk when asked and it changed there (or has unsaved changes
		// the caller discards); true when it was read.
		public bool ReloadFile(ref PropertyObjectFile file, int flags)
		{
			if ((flags & ReloadFileFlag_ReloadIfModified) == 0 || !File.Exists(file.Path))
				return false;
			bool changed = file.IsDiskFileModified != 0;
			if (!changed && !(file.IsModified && (flags & ReloadFileFlag_DiscardPendingChanges) != 0))
				return false;
			return file.ReadFile(TypeConflictHandlerTypes.ConflictHandler_Prompt);
		}
	}

	public class AxSequenceFileViewMgr : Component, SequenceFileViewMgr
	{
		readonly SelectedPropertyObjectList mSelection = new SelectedPropertyObjectList();

		public object ApplicationMgr { get; set; }
		public SequenceFile SequenceFile { get; set; }
		public SelectedPropertyObjects SelectedPropertyObjects { get { return mSelection; } }

		// The file's name, its state (" *" when modified, " [Read Only]" when the disk file is), or both.
		public string GetCaptionText(CaptionSources source, bool longName)
		{
			if (SequenceFile == null)
				return "";
			PropertyObjectFile file = SequenceFile.AsPropertyObjectFile();
			string state = (file.IsModified ? " *" : "") + (file.IsDiskFileReadOnly ? " [Read Only]" : "");
			string name = longName || string.IsNullOrEmpty(file.Path) ? file.DisplayName : Path.GetFileName(file.Path);
			switch (source)
			{
				case CaptionSources.CaptionText_FileState:
					return state.TrimStart();
				case CaptionSources.CaptionText_Suffix:
					return name;
				default:
					return name + state;
			}
		}
	}
}
