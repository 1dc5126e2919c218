/*
 * Checks that deleting auto-created variables removes the flagged variables and returns an undo
 * item that restores them, while leaving station globals that other files share in place. Each
 * test writes a small sequence file to a temp path and loads it through the shared
 * Host.Program.Engine. It then opens an edit context on the file and calls
 * AutoVariableCreator.DeleteAllCreatedVariables. The second test changes engine-wide globals, so
 * it removes them again in finally.
 */
using System.IO;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using Xunit;

namespace EditorSupport.Tests
{
	public class AutoVariableTests
	{
		[Fact]
		public void DeletingCreatedVariablesKeepsTheOthersAndUndoes()
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".seq");
			// Session carries the attribute NI.IsAutoCreated set to True, while Count has no
			// attributes, so the file holds one variable to delete and one to keep.
			File.WriteAllText(path, "<PropertyObjectFile kind=\"SequenceFile\"> <Prop name=\"\" type=\"Container\"> <Prop name=\"Seq\" type=\"Container\"> <Prop name=\"MainSequence\" type=\"Container\" kind=\"Sequence\"> <Prop name=\"Parameters\" type=\"Container\"/> <Prop name=\"Locals\" type=\"Container\"> <Prop name=\"Count\" type=\"Number\" value=\"1\"/> <Prop name=\"Session\" type=\"String\" value=\"DMM\"> <Attributes><Prop name=\"NI\" type=\"Container\"><Prop name=\"IsAutoCreated\" type=\"Boolean\" value=\"True\"/></Prop></Attributes> </Prop> </Prop> <Prop name=\"Setup\" type=\"Container\"/> <Prop name=\"Main\" type=\"Container\"/> <Prop name=\"Cleanup\" type=\"Container\"/> </Prop> </Prop> <Prop name=\"FileGlobalDefaults\" type=\"Container\"/> </Prop> </PropertyObjectFile>");
			Engine engine = Host.Program.Engine;
			SequenceFile file = engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			object token;
			// The delete runs against this edit context, which wraps the whole file's property
			// object.
			SequenceContext context = engine.NewEditContext(file.AsPropertyObject(), null, out token);
			IUndoItem undo;
			AutoVariableCreator.DeleteAllCreatedVariables(context, file, out undo);
			PropertyObject locals = file.GetSequenceByName("MainSequence").Locals;
			Assert.True(locals.Exists("Count", 0));
			Assert.False(locals.Exists("Session", 0));
			// Undo must put Session back into the same Locals object that the lookup above still
			// holds.
			undo.Undo();
			Assert.True(locals.Exists("Session", 0));
		}

		[Fact]
		public void DeletingAFilesCreatedVariablesKeepsTheStationGlobalsOtherFilesShare()
		{
			string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".seq");
			File.WriteAllText(path, "<PropertyObjectFile kind=\"SequenceFile\"> <Prop name=\"\" type=\"Container\"> <Prop name=\"Seq\" type=\"Container\"> <Prop name=\"MainSequence\" type=\"Container\" kind=\"Sequence\"> <Prop name=\"Parameters\" type=\"Container\"/> <Prop name=\"Locals\" type=\"Container\"/> <Prop name=\"Main\" type=\"Container\"/> </Prop> </Prop> <Prop name=\"FileGlobalDefaults\" type=\"Container\"/> </Prop> </PropertyObjectFile>");
			Engine engine = Host.Program.Engine;
			// An auto-created station global, as another file's session step left it.
			engine.Globals.SetValString("SharedDMM", PropertyOptions.PropOption_InsertIfMissing, "DMM");
			// The auto-created flag makes this global look like the variables the delete removes.
			engine.Globals.GetPropertyObject("SharedDMM", 0).Attributes.SetValBoolean("NI.IsAutoCreated", PropertyOptions.PropOption_InsertIfMissing, true);
			try
			{
				SequenceFile file = engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
				object token;
				SequenceContext context = engine.NewEditContext(file.AsPropertyObject(), null, out token);
				IUndoItem undo;
				AutoVariableCreator.DeleteAllCreatedVariables(context, file, out undo);
				// The global must survive even though it is flagged, because station globals
				// outlive any one file.
				Assert.True(engine.Globals.Exists("SharedDMM", 0));
			}
			finally
			{
				// The engine is shared across tests, so SharedDMM would otherwise stay in
				// engine.Globals for later tests.
				if (engine.Globals.Exists("SharedDMM", 0))
					engine.Globals.DeleteSubProperty("SharedDMM", 0);
			}
		}
	}
}
