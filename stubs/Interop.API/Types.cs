// Stand-in for the engine's API (can't be had here): the smaller object types of NationalInstruments.TestStand.Interop.API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NationalInstruments.TestStand.Interop.API
{
	public interface PropertyObjectType
	{
		PropertyValueTypes ValueType { get; }
		PropertyRepresentations Representation { get; set; }
		string TypeName { get; }
		string ClassName { get; }
		string DisplayString { get; }
		bool IsObject { get; }
		PropertyObjectType ElementType { get; }
		ArrayDimensions ArrayDimensions { get; }
		bool IsEqualTo(PropertyObjectType other, int options);
	}

	public interface ArrayDimensions
	{
		int[] GetLowerBounds();
		int[] GetUpperBounds();
		int[] GetDimensionsSizes();
		void SetBounds(int[] lowerBounds, int[] upperBounds);
	}

	public interface Adapter
	{
		string KeyName { get; }
		string DisplayName { get; }
		string IconName { get; }
		int SmallIconIndex { get; }
	}

	public interface Module
	{
		PropertyObject AsPropertyObject();
		Step Step { get; }
		Adapter Adapter { get; }
		bool CreateCode();
		bool EditCode();
		bool IsPrototypeIncompatible { get; }
		bool LoadPrototype(int options);
		void Unload();
		UnmappedArgumentValues UnmappedArgumentValues { get; }
	}

	public interface UnmappedArgumentValue
	{
		string Name { get; }
		string TypeName { get; }
		string ValueExpr { get; }
		UnmappedArgumentValues UnmappedArgumentValues { get; }
	}

	public interface UnmappedArgumentValues : IEnumerable
	{
		int Count { get; }
		UnmappedArgumentValue this[int index] { get; }
		void Clear();
	}

	internal class UnmappedArgumentValuesObj : UnmappedArgumentValues
	{
		readonly List<UnmappedArgumentValue> list = new List<UnmappedArgumentValue>();

		public int Count { get { return list.Count; } }
		public UnmappedArgumentValue this[int index] { get { return list[index]; } }
		public void Clear() { list.Clear(); }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public interface Execution
	{
		int Id { get; }
		bool IsController { get; }
		void GetStates(out ExecutionRunStates runState, out ExecutionTerminationStates termState);
		Thread GetThread(int index);
	}

	// An execution of a sequence, stopped before its first step: one thread, whose call stack holds the sequence's frame.
	internal class ExecutionObj : Execution, Thread
	{
		static int lastId;
		readonly int id = ++lastId;
		readonly ContextObj frame;

		internal ExecutionObj(EngineClass engine, SequenceObj sequence)
		{
			frame = new ContextObj(engine, sequence, this);
		}

		public int Id { get { return id; } }
		public bool IsController { get { return false; } }

		public void GetStates(out ExecutionRunStates runState, out ExecutionTerminationStates termState)
		{
			// This stub always reports a paused run and a normal termination, whereas the engine
			// reports the execution's actual run and termination states.
			runState = ExecutionRunStates.ExecRunState_Paused;
			termState = ExecutionTerminationStates.Normal;
		}

		public Thread GetThread(int index)
		{
			if (index != 0)
				throw Errors.Make(Errors.UnknownProperty, "The execution has no thread " + index + ".");
			return this;
		}

		/// <summary>
		/// Fixed at one frame in this stub, whereas the engine gives the number of frames actually
		/// on the thread's call stack.
		/// </summary>
		public int CallStackSize { get { return 1; } }

		public SequenceContext GetSequenceContext(int callStackIndex, out int frameId)
		{
			if (callStackIndex != 0)
				throw Errors.Make(Errors.UnknownProperty, "The call stack has no frame " + callStackIndex + ".");
			frameId = frame.Id;
			return frame;
		}
	}

	public interface FileInformation
	{
		bool FileExists { get; }
		bool IsSequenceFile { get; }
		bool IsCustomFile { get; }
		bool IsDotNetAssembly { get; }
		string GetFileFormatDisplayVersion();
	}

	internal class FileInformationObj : FileInformation
	{
		readonly string path;

		internal FileInformationObj(string path)
		{
			this.path = path ?? "";
		}

		public bool FileExists { get { return File.Exists(path); } }
		public bool IsSequenceFile { get { return XmlForm.IsSequenceFile(path); } }
		public bool IsCustomFile { get { return FileExists && !IsSequenceFile && !IsDotNetAssembly; } }
		public bool IsDotNetAssembly { get { return FileExists && (path.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) || path.EndsWith(".exe", StringComparison.OrdinalIgnoreCase)); } }
		/// <summary>
		/// Any sequence file reports the fixed version 1.0 in this stub, whereas the engine reports
		/// the format version stored in the file.
		/// </summary>
		public string GetFileFormatDisplayVersion() { return IsSequenceFile ? "1.0" : ""; }
	}

	public interface WatchExpression
	{
		string ClientSequenceFile { get; set; }
		string SequenceFileScope { get; set; }
	}

	public interface WatchExpressions : IEnumerable
	{
		void Clear();
		WatchExpressions Clone(bool deep);
	}

	internal class WatchExpressionsObj : WatchExpressions
	{
		readonly List<WatchExpression> list = new List<WatchExpression>();

		public void Clear() { list.Clear(); }
		/// <summary>
		/// The deep flag is ignored in this stub, so both lists share the same expression objects,
		/// whereas a deep clone in the engine copies each expression.
		/// </summary>
		public WatchExpressions Clone(bool deep) { WatchExpressionsObj c = new WatchExpressionsObj(); c.list.AddRange(list); return c; }
		public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
	}

	public interface WorkspaceFile
	{
		PropertyObjectFile AsPropertyObjectFile();
		WorkspaceObject RootWorkspaceObject { get; }
		WorkspaceObject FindWorkspaceObject(string path);
	}

	public interface WorkspaceObject
	{
		WorkspaceObjectTypes ObjectType { get; }
		string Path { get; }
		string GetAbsolutePath();
		PropertyObjectFile ProjectFile { get; }
		int NumContainedObjects { get; }
		WorkspaceObject GetContainedObject(int index);
		int SourceControlStatus { get; }
		string LastSourceControlMessages { get; }
		void UpdateStatus(int options);
		bool CanDoSourceControlCommand(SourceControlCommands command, int options, WorkspaceObject[] objects);
		bool DoSourceControlCommand(SourceControlCommands command, out bool partialFailure, int options, WorkspaceObject[] objects);
	}

	public interface Sequence2 : Sequence
	{
	}

	public interface Thread
	{
		int CallStackSize { get; }
		SequenceContext GetSequenceContext(int callStackIndex, out int frameId);
	}

	public interface Report
	{
	}

	public interface Property
	{
	}

	public interface Filter
	{
	}

	public interface Operation
	{
	}

	public interface ErrorProvider
	{
	}

	public interface ATEError
	{
	}
}

// The window messages the code names through the engine's API.
namespace NationalInstruments.TestStand.Interop.API.Windows
{
	public enum WindowMessages
	{
		WM_SETFOCUS = 0x0007,
		WM_KILLFOCUS = 0x0008,
		WM_KEYDOWN = 0x0100,
		WM_CHAR = 0x0102,
		EM_UNDO = 0x00C7,
		WM_UNDO = 0x0304,
	}
}
