// Stand-in for the engine's UI controls library (can't be had here): the application, sequence
// file view and execution view managers and the collections they hand out (the Ax wrappers in
// Interop.UI.Ax implement them).
using System;
using System.Collections;
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.UI
{
	public interface ApplicationMgr
	{
		Executions Executions { get; }
		SequenceFiles SequenceFiles { get; }
		SelectedPropertyObjects SelectedPropertyObjects { get; }
		PropertyObjectFile ConfigFile { get; }
		SequenceFile OpenSequenceFile(string path);
		event _ApplicationMgrEvents_QueryShutdownEventHandler QueryShutdown;
		event _ApplicationMgrEvents_ExitApplicationEventHandler ExitApplication;
	}

	public delegate void _ApplicationMgrEvents_QueryShutdownEventHandler(ref QueryShutdownOptions opt);
	public delegate void _ApplicationMgrEvents_ExitApplicationEventHandler();

	public interface SequenceFileViewMgr
	{
		// The ApplicationMgr the view belongs to.
		object ApplicationMgr { get; }
		SequenceFile SequenceFile { get; }
		SelectedPropertyObjects SelectedPropertyObjects { get; }
	}

	public interface ExecutionViewMgr
	{
		object ApplicationMgr { get; }
		SelectedPropertyObjects SelectedPropertyObjects { get; }
	}

	public interface Executions : IEnumerable
	{
		int NumRunning { get; }
		int NumPaused { get; }
		int NumIncomplete { get; }
	}

	public interface SequenceFiles : IEnumerable
	{
	}

	public interface SelectedPropertyObjects : IEnumerable
	{
		void BeginUpdate();
		void EndUpdate();
		void Clear();
		void AddPropertyObject(PropertyObject propertyObject);
	}

	public interface MRUFiles : IEnumerable
	{
		void Add(string path);
	}

	// The executions an application manager knows, counted by their run states.
	internal class ExecutionList : List<Execution>, Executions
	{
		public int NumRunning { get { return CountIn(ExecutionRunStates.ExecRunState_Running); } }
		public int NumPaused { get { return CountIn(ExecutionRunStates.ExecRunState_Paused); } }
		public int NumIncomplete { get { return Count - CountIn(ExecutionRunStates.ExecRunState_Stopped); } }

		int CountIn(ExecutionRunStates state)
		{
			int count = 0;
			foreach (Execution execution in this)
			{
				ExecutionRunStates runState;
				ExecutionTerminationStates terminationState;
				execution.GetStates(out runState, out terminationState);
				if (runState == state)
					count++;
			}
			return count;
		}
	}

	internal class SequenceFileList : List<SequenceFile>, SequenceFiles
	{
	}

	// Changes between BeginUpdate and EndUpdate apply at once: nothing is deferred here.
	internal class SelectedPropertyObjectList : List<PropertyObject>, SelectedPropertyObjects
	{
		public void BeginUpdate()
		{
		}

		public void EndUpdate()
		{
		}

		public void AddPropertyObject(PropertyObject propertyObject)
		{
			Add(propertyObject);
		}
	}

	// Most recently used file paths, newest first, each once, at most ten.
	internal class MRUFileList : List<string>, MRUFiles
	{
		public new void Add(string path)
		{
			RemoveAll(p => string.Equals(p, path, StringComparison.OrdinalIgnoreCase));
			Insert(0, path);
			if (Count > 10)
				RemoveRange(10, Count - 10);
		}
	}
}
