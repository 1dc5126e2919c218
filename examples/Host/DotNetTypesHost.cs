// The .NET data type jobs. dotnet-types: custom data types that mirror .NET structs and enums (with a name prefix)
// go into a types file, which is saved; prints each type of the file and its fields. dotnet-import: the dialog that
// imports a .NET class's properties into a container variable of a sequence file; saves the file when it changed, prints the fields.
using System;
using System.Reflection;
using NationalInstruments.TestStand.DotNetAdapterSupport;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSDotNetUIControls;

namespace Host
{
	public static class DotNetTypesHost
	{
		public static int Types(Engine engine, string path, string assembly, string prefix, string[] typeNames)
		{
			bool read;
			PropertyObjectFile file = engine.ReadPropertyObjectFile(path, out read, TypeConflictHandlerTypes.ConflictHandler_Prompt, 0);
			Assembly types = Assembly.LoadFrom(assembly);
			foreach (string name in typeNames)
			{
				Type type = types.GetType(name, true);
				bool changed = type.IsEnum ? AutoPropsSupport.CreateUpdateTsEnumFromDotNetEnum(type, null, file, prefix) : AutoPropsSupport.CreateTypeForDotNetObject(Activator.CreateInstance(type), file, prefix);
				Console.WriteLine(name + (changed ? " changed" : " unchanged"));
			}
			file.WriteFile(WriteFileFormat.CurrentVersion);
			for (int i = 0; i < file.TypeUsageList.NumTypes; i++)
				Print((PropertyObject)file.TypeUsageList.GetTypeDefinition(i));
			return 0;
		}

		static void Print(PropertyObject type)
		{
			string line = type.Name + ":";
			foreach (PropertyObject field in type.GetSubProperties("", 0))
				line += " " + field.Name;
			if (type.Type.ValueType == PropertyValueTypes.PropValType_Enum)
				for (int i = 0; i < type.Enumerators.GetNumElements(); i++)
					line += " " + type.Enumerators.GetValStringByOffset(i, 0) + "=" + type.Enumerators.GetPropertyObjectByOffset(i, 0).GetValNumber("", 0);
			Console.WriteLine(line);
		}

		public static int Import(Engine engine, string path, string lookup)
		{
			SequenceFile file = engine.GetSequenceFileEx(path, 0, TypeConflictHandlerTypes.ConflictHandler_Prompt);
			PropertyObject variable = file.AsPropertyObjectFile().Data.GetPropertyObject(lookup, 0);
			string before = variable.GetXML();
			AutoPropsSupport.DisplayImportDialog(new VariablesViewData(null, variable, null), engine);
			// Under Mono the X11 driver of the dialog's domain made its handler the display's error handler; with that domain
			// unloaded the handler is gone, so this domain's goes back in.
			Type x11 = typeof(System.Windows.Forms.Form).Assembly.GetType("System.Windows.Forms.XplatUIX11");
			FieldInfo handler = x11 == null ? null : x11.GetField("ErrorHandler", BindingFlags.NonPublic | BindingFlags.Static);
			if (handler != null && handler.GetValue(null) != null)
				x11.GetMethod("XSetErrorHandler", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new[] { handler.GetValue(null) });
			// Saved when the dialog imported something (Cancel leaves the variable as it was).
			bool changed = variable.GetXML() != before;
			if (changed)
				file.AsPropertyObjectFile().WriteFile(WriteFileFormat.CurrentVersion);
			Print(variable);
			return changed ? 0 : 1;
		}
	}
}
