/*
 * Tests the module-binding job, which reads and edits one step of a sequence file, and
 * StepCollection, which it uses. Run passes the job name, a fresh copy of the example file, the
 * step's name and the edits to Host.Program.Main. It captures what the job prints and gives back
 * the exit code, the output and the saved file. Edits take the form Name=value or call-like
 * commands such as NewParameter(1), MoveParameter(1,0), LoadPrototype() and undo. Two tests
 * instead open the copy with the engine and build a StepCollection over a Selection of steps and
 * an UndoingEditManager, so that they can check common values, defaults and undo directly.
 */
using System;
using System.IO;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using Xunit;

namespace EditorSupport.Tests
{
	/// <summary>The module-binding job: each adapter's step of the host's Modules.seq.xml read and changed through StepCollection.</summary>
	public class ModuleBindingTests
	{
		// Runs the job on a step of a fresh copy of the file; gives its exit code, what it printed and the saved file.
		static Tuple<int, string, string> Run(string step, params string[] edits)
		{
			string path = SeqEditSupportTests.CopyExample("Modules.seq.xml");
			// Three leading slots: job name, file path and step name; the edits follow in the
			// order given.
			string[] args = new string[edits.Length + 3];
			args[0] = "module-binding";
			args[1] = path;
			args[2] = step;
			edits.CopyTo(args, 3);
			var output = new StringWriter();
			TextWriter old = Console.Out;
			Console.SetOut(output);
			try
			{
				int code = Host.Program.Main(args);
				// The saved file is read here, before the finally block deletes it.
				return Tuple.Create(code, output.ToString().Replace("\r", ""), File.ReadAllText(path));
			}
			finally
			{
				// The console is restored even when Main throws, so later output is not lost in
				// the StringWriter.
				Console.SetOut(old);
				File.Delete(path);
			}
		}

		[Fact]
		public void DllCallTakesANewFunctionNameAndArgumentPassedByReference()
		{
			// Edits run in order: parameter 1 is edited, then DeleteParameter(0) removes the first
			// one, so the edited argument becomes Parameters[0] and the call reads Sum(Locals.x *
			// 2).
			var r = Run("Dll", "FunctionName=Sum", "Parameters[1].ValueExpr=Locals.x * 2", "Parameters[1].Pass=CParamPass_ByReference", "DeleteParameter(0)");
			Assert.Equal(0, r.Item1);
			Assert.Contains("DLL Flexible Prototype Adapter\n", r.Item2);
			Assert.Contains("FunctionCall = Sum(Locals.x * 2)\n", r.Item2);
			Assert.Contains("Parameters[0].Pass = CParamPass_ByReference\n", r.Item2);
			Assert.Contains("ModulePath = maths.dll\n", r.Item2);
			Assert.Contains("value=\"Sum\"", r.Item3);
		}

		// Two selected DLL steps: a parameter is common while its category matches; a value set is set in both.
		[Fact]
		public void ParametersOfSelectedStepsAreCommonWhileTheirCategoriesMatch()
		{
			string path = SeqEditSupportTests.CopyExample("Modules.seq.xml");
			SequenceFile file = Host.Program.Engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			Sequence sequence = file.GetSequenceByName("MainSequence");
			Step first = sequence.GetStep(0, StepGroups.StepGroup_Main), second = sequence.GetStep(1, StepGroups.StepGroup_Main);
			var steps = new StepCollection(new Host.ModuleBindingHost.Selection(first, second), new Host.ModuleBindingHost.UndoingEditManager());
			DllParametersCollection parameters = ((DllModuleCollection)steps.Modules).Parameters;
			// The two selected steps have 2 and 3 parameters, so the minimum count is 2 and the
			// maximum is 3.
			Assert.Equal(Tuple.Create(2, 3), Tuple.Create(parameters.CountMin, parameters.CountMax));
			Assert.True(parameters.IsCommonParameter(0));
			// Parameter 1 exists in both steps but is not common, because its category differs
			// between them.
			Assert.False(parameters.IsCommonParameter(1));
			Assert.True(parameters[0].ValueExprAccessor.HasCommonValue);
			Assert.False(((DllModuleCollection)steps.Modules).FunctionNameAccessor.HasCommonValue);
			// A value set through the common accessor is written to every selected step, as the
			// next two asserts read back.
			Assert.True(parameters[0].ValueExprAccessor.SetValue("9"));
			Assert.Equal("9", first.AsPropertyObject().GetValString("TS.SData.Call.Parms[0].ArgVal", 0));
			Assert.Equal("9", second.AsPropertyObject().GetValString("TS.SData.Call.Parms[0].ArgVal", 0));
			File.Delete(path);
		}

		// A module setting is at its default (the module type's value) until it is changed; undo brings it back.
		[Fact]
		public void ASettingIsAtItsDefaultUntilChanged()
		{
			string path = SeqEditSupportTests.CopyExample("Modules.seq.xml");
			SequenceFile file = Host.Program.Engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			// The step at index 4 of the main group is the HTBasic one, as the cast below
			// requires.
			Step step = file.GetSequenceByName("MainSequence").GetStep(4, StepGroups.StepGroup_Main);
			var editManager = new Host.ModuleBindingHost.UndoingEditManager();
			var steps = new StepCollection(new Host.ModuleBindingHost.Selection(step), editManager);
			IPropertyValueAccessor show = ((HTBasicModuleCollection)steps.Modules).ShowHTBasicAppAccessor;
			Assert.True(show.IsDefaultValue);
			Assert.True(show.SetValue(true));
			// Cached data is cleared after each change, so the accessor is read afresh.
			steps.ClearCachedData();
			Assert.False(show.IsDefaultValue);
			// Undo through the same edit manager reverses the SetValue, giving back false and the
			// default state.
			editManager.Undo();
			steps.ClearCachedData();
			Assert.Equal(false, show.Value);
			Assert.True(show.IsDefaultValue);
			File.Delete(path);
		}

		[Fact]
		public void CviCallGetsANewParameterMovedInFront()
		{
			// NewParameter(1) inserts at index 1, which is then valued 2 and typed CString.
			// MoveParameter(1,0) moves it to the front, so the call reads Scale(2, Locals.x) and
			// the parameter value moves to index 1.
			var r = Run("CVI", "NewParameter(1)", "Parameters[1].ValueExpr=2", "Parameters[1].Type=CParamType_CString", "MoveParameter(1,0)");
			Assert.Equal(0, r.Item1);
			Assert.Contains("Parameters[0].Type = CParamType_CString\n", r.Item2);
			Assert.Contains("FunctionCall = Scale(2, Locals.x)\n", r.Item2);
			Assert.Contains("Parameters[1].ParameterName = value\n", r.Item2);
		}

		[Fact]
		public void ActiveXCallTakesAMemberAndUsesAParametersDefault()
		{
			var r = Run("ActiveX", "MemberName=Close", "Parameters[0].UseDefault=True");
			Assert.Equal(0, r.Item1);
			Assert.Contains("ServerId = Office.Word\n", r.Item2);
			Assert.Contains("MemberName = Close\n", r.Item2);
			Assert.Contains("Parameters[0].UseDefault = True\n", r.Item2);
			Assert.Contains("Parameters[0].ValueExpr = \"a.doc\"\n", r.Item2);
		}

		[Fact]
		public void HTBasicSubroutineChangesAndTheLastChangeIsUndone()
		{
			// Undo reverses only the last change, ShowHTBasicApp, so the subroutine name stays
			// Calibrate in the output and in the saved file.
			var r = Run("HTBasic", "SubroutineName=Calibrate", "ShowHTBasicApp=True", "undo");
			Assert.Equal(0, r.Item1);
			Assert.Contains("SubroutineName = Calibrate\n", r.Item2);
			Assert.Contains("ShowHTBasicApp = False\n", r.Item2);
			Assert.Contains("value=\"Calibrate\"", r.Item3);
		}

		[Fact]
		public void SequenceCallLoadsTheCalledSequencesParametersKeepingTheirValues()
		{
			// LoadPrototype takes the called sequence's parameters; the existing argument Locals.x
			// is kept for count, and the new name parameter is then valued.
			var r = Run("Sequence Call", "LoadPrototype()", "Parameters[1].ValueExpr=\"n\"");
			Assert.Equal(0, r.Item1);
			Assert.Contains("SequenceName = Sub\n", r.Item2);
			Assert.Contains("Parameters[0].Name = count\nParameters[0].PassByReference = False\n", r.Item2);
			Assert.Contains("Parameters[0].ValueExpr = Locals.x\n", r.Item2);
			Assert.Contains("Parameters[1].Name = name\n", r.Item2);
			Assert.Contains("Parameters[1].ValueExpr = \"n\"\n", r.Item2);
		}

		[Fact]
		public void DotNetCallTakesAnArgumentButNotAClassNameTypedIn()
		{
			var r = Run("DotNet", "Calls[0].Parameters[0].ValueExpr=5", "ClassName=System.String");
			// Exit code 1 because the typed ClassName is refused and reported as "not done". The
			// earlier argument edit still takes effect and the class stays System.Math.
			Assert.Equal(1, r.Item1);
			Assert.Contains("not done: ClassName=System.String", r.Item2);
			Assert.Contains("Calls[0].ClassName = System.Math\n", r.Item2);
			Assert.Contains("Calls[0].Parameters[0].ValueExpr = 5\n", r.Item2);
		}

		[Fact]
		public void LabVIEWCallTakesAnotherVIAndArgument()
		{
			var r = Run("LabVIEW", "VIPath=Other.vi", "Parameters[0].ValueExpr=7");
			Assert.Equal(0, r.Item1);
			Assert.Contains("VIPath = Other.vi\n", r.Item2);
			Assert.Contains("Parameters[0].ValueExpr = 7\n", r.Item2);
			Assert.Contains("value=\"Other.vi\"", r.Item3);
		}

		[Fact]
		public void NXGCallTakesAnotherGVIAndArgument()
		{
			var r = Run("NXG", "QualifiedName=Other.gvi", "Parameters[0].ValueExpr=8");
			Assert.Equal(0, r.Item1);
			Assert.Contains("GLLPath = Measure.gll\n", r.Item2);
			Assert.Contains("QualifiedName = Other.gvi\n", r.Item2);
			Assert.Contains("Parameters[0].ValueExpr = 8\n", r.Item2);
		}

		[Fact]
		public void PythonCallGetsANewParameterMovedInFront()
		{
			// As with CVI, the new parameter moves to the front, and the former first parameter,
			// count, moves to index 1.
			var r = Run("Python", "NewParameter(1)", "Parameters[1].ValueExpr=Locals.x + 1", "MoveParameter(1,0)");
			Assert.Equal(0, r.Item1);
			Assert.Contains("ModulePath = measure.py\n", r.Item2);
			Assert.Contains("Parameters[0].ValueExpr = Locals.x + 1\n", r.Item2);
			Assert.Contains("Parameters[1].ParameterName = count\n", r.Item2);
		}
	}
}
