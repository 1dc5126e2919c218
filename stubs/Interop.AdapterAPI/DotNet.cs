// Stand-in for the engine's module adapters API (can't be had here): the .NET adapter, which reflects the assembly and class the user names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.AdapterAPI
{
	// Signatures: "Name(Type a, Type b) - Return" for methods, "Class(Type a)" for constructors, "Name - Get" / "Name - Set"
	// for properties and fields.
	internal static class Reflect
	{
		internal const int In = 1, Out = 2, Ref = In | Out, Return = DotNetParameterDirection.OutReturn | Out;

		internal static Assembly Load(DotNetModuleAssemblyLocations location, string assembly, string baseDir)
		{
			string path = Store.Absolute(assembly, baseDir);
			try
			{
				if (location != DotNetModuleAssemblyLocations.DotNetModuleAssemblyLocation_GAC && File.Exists(path))
					return Assembly.LoadFrom(path);
				return Assembly.Load(assembly);
			}
			catch (Exception e) when (!(e is System.Runtime.InteropServices.COMException))
			{
				throw new System.Runtime.InteropServices.COMException("The assembly '" + assembly + "' could not be loaded: " + e.Message, Store.NotLoadable);
			}
		}

		internal static Type Class(Assembly assembly, string className)
		{
			Type type = assembly.GetType(className, false) ?? assembly.GetExportedTypes().FirstOrDefault(t => Name(t) == className);
			if (type == null)
				throw new System.Runtime.InteropServices.COMException("The class '" + className + "' is not in " + assembly.GetName().Name + ".", Store.NotLoadable);
			return type;
		}

		internal static string Name(Type t)
		{
			if (!t.IsGenericType)
				return (t.FullName ?? t.Name).Replace('+', '.');
			string name = t.GetGenericTypeDefinition().FullName.Replace('+', '.');
			return name.Substring(0, name.IndexOf('`')) + "<" + string.Join(",", t.GetGenericArguments().Select(a => a.IsGenericParameter ? a.Name : Name(a))) + ">";
		}

		static string Params(ParameterInfo[] ps)
		{
			return "(" + string.Join(", ", ps.Select(p => p.ParameterType.Name.TrimEnd('&') + " " + p.Name)) + ")";
		}

		internal static IEnumerable<KeyValuePair<string, MemberInfo>> Members(Type type)
		{
			const BindingFlags publicMembers = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
			foreach (ConstructorInfo c in type.GetConstructors())
				yield return new KeyValuePair<string, MemberInfo>(type.Name + Params(c.GetParameters()), c);
			foreach (MethodInfo m in type.GetMethods(publicMembers).Where(m => !m.IsSpecialName))
				yield return new KeyValuePair<string, MemberInfo>(m.Name + Params(m.GetParameters()) + (m.ReturnType == typeof(void) ? "" : " - " + m.ReturnType.Name), m);
			foreach (MemberInfo m in type.GetProperties(publicMembers).Cast<MemberInfo>().Concat(type.GetFields(publicMembers)))
			{
				PropertyInfo p = m as PropertyInfo;
				if (p == null || p.CanRead)
					yield return new KeyValuePair<string, MemberInfo>(m.Name + " - Get", m);
				if (p == null ? !((FieldInfo)m).IsInitOnly : p.CanWrite)
					yield return new KeyValuePair<string, MemberInfo>(m.Name + " - Set", m);
			}
		}

		internal static DotNetParameterTypes Kind(Type t)
		{
			t = t.IsByRef ? t.GetElementType() : t;
			return t.IsArray ? DotNetParameterTypes.kDotNetValueArrayParameter : t.IsEnum ? DotNetParameterTypes.kDotNetValueEnum
				: t.IsPrimitive || t == typeof(string) || t == typeof(decimal) ? 0 : t.IsValueType ? DotNetParameterTypes.kDotNetValueStruct : DotNetParameterTypes.Class;
		}
	}

	internal sealed class NetModule : ModuleBase, DotNetModule
	{
		internal NetModule(Step step) : base(step, null, "DotNet Adapter", "The .NET code", "", "UseStepLoadOptions", "UseLoadSpec")
		{
		}

		public string ClassName { get { return G(""); } set { P(value); } }
		/// <summary>
		/// The class help string is always empty in this stub. The engine's adapter takes it from
		/// the assembly's documentation.
		/// </summary>
		public string ClassHelpString { get { return G(""); } }
		public bool IsStruct { get { return G<bool>(); } }
		public bool UseStepLoadOptions { get { return G<bool>(); } set { P(value); } }
		public string AssemblyWarnings { get { return G(""); } }
		public DotNetCalls Calls { get { return List("Calls", p => NetCall.Of(p, this)); } }

		static readonly string[] fields = { "", "ModulePrjPath", "", "ModuleSlnPath", "", "ModuleSrcPath" };

		protected override string[] Fields
		{
			get { return fields; }
		}

		// A call, or a parameter of a call.
		internal override PropertyObject ViewOf(PropertyObject element)
		{
			PropertyObject view = ((Items)Calls).ViewOf(element);
			foreach (NetCall call in (Items)Calls)
				view = view ?? ((Items)call.Parameters).ViewOf(element);
			return view;
		}

		/// <summary>
		/// Each read gives a new, empty object in this stub. So values set on it are not kept, and
		/// no unmapped constructor arguments are ever reported.
		/// </summary>
		public UnmappedArgumentValues UnmappedConstructorArgumentValues { get { return new UnmappedArgumentValuesObj(); } }

		/// <summary>
		/// This does nothing in this stub, since no unmapped values are ever kept.
		/// </summary>
		public void ClearUnmappedConstructorArgumentValues()
		{
		}

		public void GetAssembly(out DotNetModuleAssemblyLocations location, out string assembly)
		{
			location = G(DotNetModuleAssemblyLocations.DotNetModuleAssemblyLocation_File, "AssemblyLocation");
			assembly = G("", "AssemblyPath");
		}

		public void SetAssembly(DotNetModuleAssemblyLocations location, string assembly)
		{
			P(location, "AssemblyLocation");
			P(assembly ?? "", "AssemblyPath");
		}

		internal Type ReflectClass()
		{
			GetAssembly(out DotNetModuleAssemblyLocations location, out string assembly);
			Type type = Reflect.Class(Reflect.Load(location, assembly, BaseDir), ClassName);
			P(type.IsValueType, "IsStruct");
			return type;
		}

		/// <summary>
		/// This returns false without showing any dialog. The engine's adapter opens the dialog for
		/// creating a custom data type from the class.
		/// </summary>
		public bool DisplayCreateCustomDataTypeDialog(SequenceContext sequenceContext)
		{
			return false;
		}

		public override bool LoadPrototype(int options)
		{
			bool changed = false;
			foreach (NetCall call in (Items)Calls)
				changed |= call.ReloadPrototype(options);
			return changed;
		}
	}

	// One call of a .NET step: a member of the module's class, or of the type the call before it returns.
	internal sealed class NetCall : Node, DotNetCall
	{
		readonly NetModule module;

		NetCall(PropertyObject po, NetModule module) : base(po)
		{
			this.module = module;
			AddMissingFields();
			// The editor counts a call's parameters (and logs them) from its first showing on.
			Store.Container(po, "Params", true);
			Store.Results(po, "", "AdditionalResult");
			if (Logged.Count == 0)
				ListParameterResults();
		}

		// The results the call can log: its parameters' own result objects, an input's and an output's.
		ResultList Logged
		{
			get { return (ResultList)((AdditionalResult)Po.GetPropertyObject("AdditionalResult", 0)).Elements; }
		}

		void ListParameterResults()
		{
			ResultList logged = Logged;
			logged.Clear();
			foreach (DotNetParam p in (Items)Parameters)
				foreach (string side in new[] { "Input", "Output" })
					if ((p.Direction & (side == "Input" ? Reflect.In : Reflect.Out)) != 0)
					{
						var result = (AdditionalResult)p.GetPropertyObject("AdditionalResults." + side, 0);
						result.Name = p.ParameterName;
						logged.AddReference(result);
					}
		}

		static readonly string[] fields = { "Parameters", "Params", "MemberType", "MemberType", "MemberName", "MemberName", "", "ClassName", "", "Static" };

		protected override string[] Fields
		{
			get { return fields; }
		}

		internal static NetCall Of(PropertyObject po, NetModule module)
		{
			return View(po, p => new NetCall(p, module));
		}

		public int CallIndex
		{
			get
			{
				PropertyObject calls = Po.Parent;
				for (int i = 0; i < calls.GetNumElements(); i++)
					if (PropObj.Of(calls.GetPropertyObjectByOffset(i, 0)).Target == PropObj.Of(Po).Target)
						return i;
				return -1;
			}
		}

		public string ClassName { get { return CallIndex == 0 ? module.ClassName : Previous?.ClassNameForNextCall ?? ""; } }
		/// <summary>
		/// The class help string is always empty in this stub, as with the module's.
		/// </summary>
		public string ClassHelpString { get { return ""; } }
		public string ClassNameForNextCall { get { return G(""); } }
		public string MemberName { get { return G(""); } }
		/// <summary>
		/// The member help string is always empty in this stub. The engine's adapter takes it from
		/// the assembly's documentation.
		/// </summary>
		public string MemberHelpString { get { return ""; } }
		public DotNetModuleMemberTypes MemberType { get { return G<DotNetModuleMemberTypes>(); } }
		public DotNetCallFlags MemberFlags { get { return G<DotNetCallFlags>(); } }
		public string Signature { get { return G(""); } }
		public bool IsPrototypeIncompatible { get { return G<bool>(); } }
		public DotNetParameters Parameters { get { return new Items(Po, FieldOf("Parameters"), Node.View<DotNetParam>); } }
		/// <summary>
		/// Each read gives a new, empty object, so nothing set on it persists.
		/// </summary>
		public UnmappedArgumentValues UnmappedArgumentValues { get { return new UnmappedArgumentValuesObj(); } }

		NetCall Previous
		{
			get { return CallIndex > 0 ? NetCall.Of(Po.Parent.GetPropertyObjectByOffset(CallIndex - 1, 0), module) : null; }
		}

		public void GetAssembly(out DotNetModuleAssemblyLocations location, out string assembly)
		{
			if (CallIndex == 0)
				module.GetAssembly(out location, out assembly);
			else
				Previous.GetAssemblyForNextCall(out location, out assembly);
		}

		public void GetAssemblyForNextCall(out DotNetModuleAssemblyLocations location, out string assembly)
		{
			location = G(DotNetModuleAssemblyLocations.DotNetModuleAssemblyLocation_File, "NextAssemblyLocation");
			assembly = G("", "NextAssembly");
		}

		public bool IsCallValid(out string invalidCallDescription)
		{
			invalidCallDescription = MemberName.Length == 0 ? "No member is specified." : IsPrototypeIncompatible ? "'" + Signature + "' is not a member of " + ClassName + "." : "";
			return invalidCallDescription.Length == 0;
		}

		public void SetIncompleteSignature(string signature)
		{
			P(signature ?? "", "Signature");
			P(true, "IsPrototypeIncompatible");
		}

		public bool ReloadPrototype(int flags)
		{
			string before = Signature;
			return Signature.Length > 0 && LoadPrototypeFromSignature(Signature, false, flags) && before != Signature;
		}

		// Finds the member the signature names in the call's class (text the user typed may name it only) and makes the
		// call's parameters from it, keeping the values of same-named parameters when the flags ask so.
		public bool LoadPrototypeFromSignature(string signature, bool typed, int flags)
		{
			GetAssembly(out DotNetModuleAssemblyLocations location, out string assembly);
			Type type = CallIndex == 0 ? module.ReflectClass() : Reflect.Class(Reflect.Load(location, assembly, null), ClassName);
			var members = Reflect.Members(type).ToList();
			string name = signature.Split('(', ' ')[0];
			KeyValuePair<string, MemberInfo> found = members.FirstOrDefault(m => m.Key == signature);
			if (found.Value == null && typed)
				found = members.FirstOrDefault(m => m.Key.Split('(', ' ')[0] == name);
			P(signature, "Signature");
			P(found.Value == null, "IsPrototypeIncompatible");
			if (found.Value == null)
				return false;
			MemberInfo member = found.Value;
			bool set = found.Key.EndsWith(" - Set"), isStatic = member is MethodBase mb ? mb.IsStatic : member is FieldInfo f ? f.IsStatic : ((PropertyInfo)member).GetAccessors()[0].IsStatic;
			Type result = member is MethodInfo mi ? mi.ReturnType : member is ConstructorInfo ? type : set ? typeof(void) : member is FieldInfo fi ? fi.FieldType : ((PropertyInfo)member).PropertyType;
			P(found.Key, "Signature");
			P(Reflect.Name(type), "ClassName");
			P(member.Name, "MemberName");
			P(member is FieldInfo ? DotNetModuleMemberTypes.Field : member is PropertyInfo ? (set ? DotNetModuleMemberTypes.DotNetMember_SetProperty : DotNetModuleMemberTypes.DotNetMember_GetProperty) : DotNetModuleMemberTypes.DotNetMember_CallMethod, "MemberType");
			P(isStatic ? DotNetCallFlags.Static : 0, "MemberFlags");
			P(result == typeof(void) || result.IsPrimitive || result == typeof(string) ? "" : Reflect.Name(result), "ClassNameForNextCall");
			P(result.Assembly.Location, "NextAssembly");
			P(DotNetModuleAssemblyLocations.DotNetModuleAssemblyLocation_File, "NextAssemblyLocation");

			Items parameters = (Items)Parameters;
			var kept = (flags & (int)ReloadPrototypeFlags.kReloadPrototypeKeepParameterData) != 0 ? parameters.Cast<DotNetParam>().ToDictionary(p => p.ParameterName, p => p.ValueExpr) : new Dictionary<string, string>();
			parameters.Clear();
			if (result != typeof(void))
				Add(parameters, "Return Value", result, Reflect.Return, 0, null, kept);
			if (member is MethodBase method)
				foreach (ParameterInfo p in method.GetParameters())
					Add(parameters, p.Name, p.ParameterType, p.IsOut ? Reflect.Out : p.ParameterType.IsByRef ? Reflect.Ref : Reflect.In,
						(p.HasDefaultValue ? (int)DotNetParameterFlags.kDotNetParameterHasDefaultValue : 0) | (p.IsDefined(typeof(ParamArrayAttribute), false) ? (int)DotNetParameterFlags.ParamArray : 0),
						p.HasDefaultValue ? Convert.ToString(p.DefaultValue) : null, kept);
			else if (set)
				Add(parameters, "Value", member is FieldInfo sf ? sf.FieldType : ((PropertyInfo)member).PropertyType, Reflect.In, 0, null, kept);
			ListParameterResults();
			return true;
		}

		static void Add(Items parameters, string name, Type type, int direction, int flags, string defaultValue, Dictionary<string, string> kept)
		{
			Type t = type.IsByRef ? type.GetElementType() : type;
			kept.TryGetValue(name, out string value);
			var param = (DotNetParam)parameters.Add(-1, "ParameterName", name, "TypeDisplayString", t.Name, "Type", Reflect.Kind(t), "Direction", direction,
				"Flags", flags | (t.IsArray ? (int)DotNetParameterFlags.kDotNetParameterIsArray : 0), "ArrayDimensions", t.IsArray ? t.GetArrayRank() : 0,
				"DefaultValue", defaultValue ?? "", "ValueExpr", value ?? "", "UseDefaultValue", value == null && defaultValue != null);
			if (t.IsEnum)
			{
				// Each value's element bears its enumerator's name, which the editor lists and takes as a constant.
				var values = new Items(param, "EnumValues", p => p);
				foreach (string n in Enum.GetNames(t))
					((PropertyObject)values.Add(-1, "Name", n, "Value", Convert.ToDouble(Enum.Parse(t, n)))).Name = n;
			}
		}

		// Writing and editing .NET source code needs an IDE, which is not here.
		public bool CreateCode()
		{
			// Creating code always throws here. The engine's adapter creates the source code in
			// the IDE it is set to use.
			throw Store.NotHere("The .NET source code");
		}

		public bool EditCode()
		{
			// Editing code always throws here. The engine's adapter opens the source code in the
			// IDE it is set to use.
			throw Store.NotHere("The .NET source code");
		}
	}

	internal sealed class NetAdapter : AdapterBase, DotNetAdapter
	{
		readonly Dictionary<string, Assembly> cache = new Dictionary<string, Assembly>();

		internal NetAdapter(string keyName) : base(keyName)
		{
		}

		Assembly Load(DotNetModuleAssemblyLocations location, string assembly)
		{
			if (!cache.TryGetValue(assembly ?? "", out Assembly loaded))
				cache[assembly ?? ""] = loaded = Reflect.Load(location, assembly, null);
			return loaded;
		}

		public void CacheAssemblyInfo(DotNetModuleAssemblyLocations location, string assembly)
		{
			Load(location, assembly);
		}

		public void GetClassNames(DotNetModuleAssemblyLocations location, string assembly, int flags, out string[] classNames, out string[] displayNames)
		{
			// The flags argument is ignored in this stub. Every exported type is listed, and each
			// display name is the same as its class name.
			classNames = Load(location, assembly).GetExportedTypes().Select(Reflect.Name).OrderBy(n => n, StringComparer.Ordinal).ToArray();
			displayNames = classNames;
		}

		public void GetMemberNames(DotNetModuleAssemblyLocations location, string assembly, string className, int flags, out string[] signatures, out string[] displayNames)
		{
			// The flags argument is ignored in this stub. Each display name is the signature cut
			// before " - ", so "Name - Get" and "Name - Set" both show as "Name".
			var members = Reflect.Members(Reflect.Class(Load(location, assembly), className)).ToList();
			signatures = members.Select(m => m.Key).ToArray();
			displayNames = members.Select(m => m.Key.Split(new[] { " - " }, StringSplitOptions.None)[0]).ToArray();
		}

		public bool IsClassValid(DotNetModuleAssemblyLocations location, string assembly, string className)
		{
			try
			{
				return Reflect.Class(Load(location, assembly), className) != null;
			}
			catch (System.Runtime.InteropServices.COMException)
			{
				return false;
			}
		}

		// The strong names of the assemblies in the runtime's global assembly cache (gac/NAME/VERSION_CULTURE_TOKEN).
		public string[] GetGACAssemblyStrongNames()
		{
			// This looks only for a folder named gac beside the runtime's library folder, as laid
			// out by Mono. When the runtime has no such folder, for example on the .NET Framework,
			// this returns an empty list. The engine's adapter lists the system's global assembly
			// cache.
			string gac = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(object).Assembly.Location)), "gac");
			if (!Directory.Exists(gac))
				return new string[0];
			return Directory.GetDirectories(gac).SelectMany(Directory.GetDirectories).Select(d => new { Name = Path.GetFileName(Path.GetDirectoryName(d)), Parts = Path.GetFileName(d).Split('_') })
				.Where(a => a.Parts.Length == 3 || a.Parts.Length == 4)
				.Select(a => a.Name + ", Version=" + a.Parts[0] + ", Culture=" + (a.Parts[a.Parts.Length - 2].Length == 0 ? "neutral" : a.Parts[a.Parts.Length - 2]) + ", PublicKeyToken=" + a.Parts[a.Parts.Length - 1])
				.OrderBy(n => n).ToArray();
		}

		// Structure passing is kept in the type definition's attributes.
		public bool GetStructurePassingEnabled(PropertyObject typeDefinition)
		{
			return Store.Get<bool>(typeDefinition.Attributes, "DotNetStruct.PassingEnabled");
		}

		public void SetStructurePassingEnabled(PropertyObject typeDefinition, bool enabled)
		{
			Store.Put(typeDefinition.Attributes, "DotNetStruct.PassingEnabled", enabled);
		}

		public string GetStructureMemberLabel(PropertyObject typeDefinition, string memberName)
		{
			return Store.Get(typeDefinition.Attributes, "DotNetStruct.Labels." + memberName, memberName);
		}

		public void SetStructureMemberLabel(PropertyObject typeDefinition, string memberName, string label)
		{
			Store.Put(typeDefinition.Attributes, "DotNetStruct.Labels." + memberName, label);
		}
	}
}
