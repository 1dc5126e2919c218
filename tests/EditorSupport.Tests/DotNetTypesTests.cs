using System;
using System.IO;
using System.Linq;
using Xunit;

namespace EditorSupport.Tests
{
	public enum ProbeUnits { Volts, Amps = 4 }

	public struct ProbeRange
	{
		[NationalInstruments.TestStand.TSInterfaces.NI_AutoPropsPanelSettings(DisplayName = "Lowest")]
		public double Low;
		public double High;
	}

	public struct ProbeReading
	{
		public double Value;
		public string Label;
		public ProbeUnits Units;
		public ProbeRange Range;
	}

	public class ProbeSettings
	{
		public double Limit = 2.5;
		public string Name = "dmm";
		public ProbeUnits Units = ProbeUnits.Amps;
		public bool Enabled { get; set; }
		public object Tag;
	}

	/// <summary>
	/// The data types that mirror .NET structs and enums, written into a types file.
	/// </summary>
	public class DotNetTypesTests
	{
		[Fact]
		public void StructAndEnumBecomeTypesOfTheFileWithTheirImportInfo()
		{
			string path = Path.Combine(Path.GetTempPath(), "dnt" + Guid.NewGuid().ToString("N") + ".xml");
			File.WriteAllText(path, "<PropertyObjectFile kind=\"TypePalette\"><Types/><Prop name=\"\" type=\"Container\"/></PropertyObjectFile>");
			var output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				Assert.Equal(0, Host.DotNetTypesHost.Types(Host.Program.Engine, path, typeof(ProbeUnits).Assembly.Location, "Dnt_", new[] { typeof(ProbeUnits).FullName, typeof(ProbeReading).FullName }));
			}
			finally
			{
				Console.SetOut(stdout);
			}
			Assert.Equal(new[] { typeof(ProbeUnits).FullName + " changed", typeof(ProbeReading).FullName + " changed", "Dnt_ProbeReading: Value Label Units Range", "Dnt_ProbeRange: Low High", "Dnt_ProbeUnits: Volts=0 Amps=4" },
				output.ToString().Replace("\r", "").TrimEnd('\n').Split('\n'));
			// The enum and nested struct fields are instances of their own types; each field has its own panel settings.
			string text = File.ReadAllText(path);
			Assert.Contains("value=\"" + typeof(ProbeReading).FullName + "\"", text);
			Assert.Contains("name=\"Units\" type=\"Enum\" typeName=\"Dnt_ProbeUnits\"", text);
			Assert.Contains("name=\"Range\" type=\"Container\" typeName=\"Dnt_ProbeRange\"", text);
			Assert.Equal(8, text.Split(new[] { "name=\"AutoPropsPanelSettings\"" }, StringSplitOptions.None).Length - 1);
			// A field's panel settings are the engine's NI_AutoPropsPanelSettings, filled from its .NET attribute as expressions.
			Assert.Contains("<Prop name=\"DisplayName\" type=\"String\" value=\"&quot;Lowest&quot;\" />", text);
			File.Delete(path);
		}

		[Fact]
		public void ReimportingAnUnchangedStructChangesNothingAndAChangedDefaultChangesTheType()
		{
			string path = Path.Combine(Path.GetTempPath(), "dnr" + Guid.NewGuid().ToString("N") + ".xml");
			File.WriteAllText(path, "<PropertyObjectFile kind=\"TypePalette\"><Types/><Prop name=\"\" type=\"Container\"/></PropertyObjectFile>");
			var output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				string[] types = { typeof(ProbeUnits).FullName, typeof(ProbeReading).FullName };
				Host.DotNetTypesHost.Types(Host.Program.Engine, path, typeof(ProbeUnits).Assembly.Location, "Dnr_", types);
				// The second run reads the saved file back.
				Host.DotNetTypesHost.Types(Host.Program.Engine, path, typeof(ProbeUnits).Assembly.Location, "Dnr_", types);
			}
			finally
			{
				Console.SetOut(stdout);
			}
			Assert.Equal(new[] { typeof(ProbeUnits).FullName + " unchanged", typeof(ProbeReading).FullName + " unchanged" }, output.ToString().Replace("\r", "").Split('\n').Skip(5).Take(2));
			bool read;
			var file = Host.Program.Engine.ReadPropertyObjectFile(path, out read, NationalInstruments.TestStand.Interop.API.TypeConflictHandlerTypes.ConflictHandler_Prompt, 0);
			// A field's default comes from the instance given.
			Assert.True(NationalInstruments.TestStand.DotNetAdapterSupport.AutoPropsSupport.CreateTypeForDotNetObject(new ProbeRange { Low = 1 }, file, "Dnr_"));
			Assert.Equal(1, Host.Program.Engine.GetTypeDefinition("Dnr_ProbeRange").GetValNumber("Low", 0));
			Assert.False(NationalInstruments.TestStand.DotNetAdapterSupport.AutoPropsSupport.CreateTypeForDotNetObject(new ProbeRange { Low = 1 }, file, "Dnr_"));
			File.Delete(path);
		}

		[Fact]
		public void ImportDialogInItsOwnDomainImportsAClassOfAModuleIntoTheVariable()
		{
			string path = SeqEditSupportTests.CopyExample("Steps.seq.xml"), module = Path.ChangeExtension(path, ".dll");
			var compiled = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters { OutputAssembly = module },
				"namespace Bench { public enum Coupling { AC, DC } public class Meter { public double Range = 10; public string Mode = \"volts\"; public Coupling Coupling = Coupling.DC; public bool AutoZero { get { return true; } } } }");
			Assert.Empty(compiled.Errors);
			Exception failure = null;
			// The dialog runs in a domain of its own: the watcher finds it by id (the runtime's InvokeInDomainByID) and drives it from there.
			var invoke = typeof(AppDomain).GetMethod("InvokeInDomainByID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
			var drive = typeof(DotNetTypesTests).GetMethod("Drive", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
			var watcher = new System.Threading.Thread(() =>
			{
				try
				{
					for (int i = 0; i < 300; i++, System.Threading.Thread.Sleep(200))
						for (int id = AppDomain.CurrentDomain.Id + 1; id < AppDomain.CurrentDomain.Id + 64; id++)
							try
							{
								if ((bool)invoke.Invoke(null, new object[] { id, drive, null, new object[] { module } }))
									return;
							}
							catch (System.Reflection.TargetInvocationException e) when (e.InnerException is AppDomainUnloadedException)
							{
							}
				}
				catch (Exception e)
				{
					failure = e;
				}
				// Not driven: the domain's forms are closed, so that the job returns and the test fails rather than hangs.
				failure = failure ?? new TimeoutException("the import dialog did not show");
				var close = typeof(DotNetTypesTests).GetMethod("CloseForms", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
				for (int id = AppDomain.CurrentDomain.Id + 1; id < AppDomain.CurrentDomain.Id + 64; id++)
					try
					{
						invoke.Invoke(null, new object[] { id, close, null, null });
					}
					catch (Exception)
					{
					}
			});
			watcher.Start();
			var output = new StringWriter();
			TextWriter stdout = Console.Out;
			Console.SetOut(output);
			try
			{
				Assert.Equal(0, Host.DotNetTypesHost.Import(Host.Program.Engine, path, "Seq.MainSequence.Locals"));
			}
			finally
			{
				Console.SetOut(stdout);
				watcher.Join();
			}
			Assert.Null(failure);
			// The class's number, string, enum and Boolean members join the variable (saved with the file).
			Assert.Equal("Locals: x Range Mode Coupling AutoZero", output.ToString().Trim());
			Assert.Contains("name=\"Coupling\" type=\"String\" value=\"DC\"", File.ReadAllText(path));
			File.Delete(path);
			File.Delete(module);
		}

		// In the dialog's domain: picks the module through Browse, then its Meter class, and accepts. A step that doesn't
		// end in time (a message box of the file dialog) closes the domain's forms, so the job never hangs.
		static bool Drive(string module)
		{
			var dialog = ModuleUIDialogTests.OpenForms().FirstOrDefault(f => f.Visible && f.GetType().Name == "ImportAutoPropsFromDotNetModuleDialog");
			if (dialog == null)
				return false;
			Action browse = () =>
			{
				FileDialogs.Answer(module);
				dialog.Controls.OfType<System.Windows.Forms.Button>().First(b => b.Text == "Browse...").PerformClick();
			};
			Action accept = () =>
			{
				var classes = dialog.Controls.OfType<System.Windows.Forms.ListBox>().First(l => !(l is System.Windows.Forms.CheckedListBox));
				classes.SelectedIndex = classes.Items.IndexOf("Bench.Meter");
				((System.Windows.Forms.Button)dialog.AcceptButton).PerformClick();
			};
			foreach (Action step in new[] { browse, accept })
				if (!dialog.BeginInvoke(step).AsyncWaitHandle.WaitOne(20000))
				{
					CloseForms();
					throw new TimeoutException("the import dialog did not answer");
				}
			return true;
		}

		// In the dialog's domain: closes its forms, the last opened first.
		static bool CloseForms()
		{
			foreach (var form in Enumerable.Reverse(ModuleUIDialogTests.OpenForms()))
				if (form.IsHandleCreated)
					form.BeginInvoke((Action)form.Close);
			return true;
		}

		[Fact]
		public void ImportTakesTheChosenNumberStringAndBooleanMembersWithTheirDefaults()
		{
			var variable = new NationalInstruments.TestStand.Interop.API.EngineClass().NewPropertyObject(NationalInstruments.TestStand.Interop.API.PropertyValueTypes.PropValType_Container, false, "", 0);
			var target = new NationalInstruments.TestStand.DotNetAdapterSupport.ImportAutoPropsFromDotNetModuleDialog.ImportTarget(variable);
			NationalInstruments.TestStand.DotNetAdapterSupport.ImportAutoPropsFromDotNetModuleDialog.ImportMembers(target, typeof(ProbeSettings), new[] { "Limit", "Units", "Enabled", "Tag" });
			// An enum comes as its name; a member of another type is left out.
			Assert.Equal(new[] { "Limit", "Units", "Enabled" }, variable.GetSubProperties("", 0).Select(p => p.Name));
			Assert.Equal(2.5, variable.GetValNumber("Limit", 0));
			Assert.Equal("Amps", variable.GetValString("Units", 0));
			Assert.False(variable.GetValBoolean("Enabled", 0));
		}
	}
}
