// Stand-in for the engine's sequence analyzer server (can't be had here): rules, rule modules, rule sets and the *.tsarules XML form.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.SequenceAnalyzer
{
	class Coll<T> : IEnumerable
	{
		internal readonly List<T> List = new List<T>();
		public int Count { get { return List.Count; } }
		public T this[int index] { get { return List[index]; } }
		// -1 appends.
		public void Insert(int index, T item) { List.Insert(index < 0 ? List.Count : index, item); }
		public void Remove(int index) { List.RemoveAt(index); }
		public void Clear() { List.Clear(); }
		public IEnumerator GetEnumerator() { return List.GetEnumerator(); }
	}

	class RulesColl : Coll<Rule>, Rules
	{
		public Rule this[object index]
		{
			get
			{
				string id = index as string;
				return id == null ? List[Convert.ToInt32(index)] : List.FirstOrDefault(r => string.Equals(r.Id, id, StringComparison.OrdinalIgnoreCase));
			}
		}
	}
	class RuleModulesColl : Coll<RuleModule>, RuleModules { }
	class RuleSetsColl : Coll<RuleSet>, RuleSets { }
	class DirectoriesColl : Coll<DirectoryToAnalyze>, DirectoriesToAnalyze { }
	class MessagesColl : Coll<AnalysisMessage>, AnalysisMessages { }
	class DefinitionsColl : Coll<RuleSettingDefinition>, RuleSettingDefinitions { }
	class EnumerationsColl : Coll<RuleSettingEnumeration>, RuleSettingEnumerations { }
	class EnumerationItemsColl : Coll<RuleSettingEnumerationItem>, RuleSettingEnumerationItems { }
	class SettingValuesColl : Coll<RuleSettingValue>, RuleSettingValues { }

	/// <summary>Reading and writing of the attributes the XML forms share.</summary>
	static class Xml
	{
		public static string Str(XElement e, string name) { return (string)e.Attribute(name) ?? ""; }
		public static bool Bool(XElement e, string name) { return string.Equals((string)e.Attribute(name), "true", StringComparison.OrdinalIgnoreCase); }
		public static T Enum<T>(XElement e, string name, T fallback) where T : struct
		{
			T value;
			return System.Enum.TryParse(Str(e, name), true, out value) ? value : fallback;
		}
		/// <summary>An enum value by the first of its spellings.</summary>
		public static string Name(Enum value)
		{
			return value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static).First(f => f.GetValue(null).Equals(value)).Name;
		}
		public static string[] List(XElement e, string name) { return Str(e, name).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries); }
		public static string Join<T>(IEnumerable<T> items) { return string.Join(";", items); }
		public static string Value(object value) { return value == null ? null : Convert.ToString(value is bool ? ((bool)value ? "true" : "false") : value, CultureInfo.InvariantCulture); }
		public static object Parse(string text, RuleSettingType type)
		{
			if (text == null)
				return null;
			switch (type)
			{
				case RuleSettingType.RuleSettingTypeBoolean: return string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
				case RuleSettingType.RuleSettingTypeNumber: return double.Parse(text, CultureInfo.InvariantCulture);
				default: return text;
			}
		}
		/// <summary>Loads an XML file whose root element has the given name; failures become the COMException the callers catch.</summary>
		public static XElement Load(string path, string rootName)
		{
			try
			{
				XElement root = XDocument.Load(path).Root;
				if (root.Name != rootName)
					throw new InvalidDataException("The root element is not <" + rootName + ">.");
				return root;
			}
			catch (Exception e) when (!(e is COMException))
			{
				throw new COMException("Cannot read '" + path + "': " + e.Message, -17000);
			}
		}
		public static void Save(XElement root, string path)
		{
			try
			{
				string dir = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path));
				Directory.CreateDirectory(dir);
				new XDocument(root).Save(path);
			}
			catch (Exception e)
			{
				throw new COMException("Cannot write '" + path + "': " + e.Message, -17001);
			}
		}
	}

	class RuleSettingDefinitionImpl : RuleSettingDefinition
	{
		public string Name { get; set; }
		public RuleSettingType Type { get; set; }
		public string EnumerationName { get; set; } = "";
		public object DefaultValue { get; set; }
		public string DisplayName { get { return Name; } }
	}

	class RuleSettingValueImpl : RuleSettingValue
	{
		public RuleSettingDefinition Definition { get; set; }
		public object Value { get; set; }
	}

	class RuleSettingEnumerationImpl : RuleSettingEnumeration
	{
		public string Name { get; set; }
		public EnumerationItemsColl ItemList = new EnumerationItemsColl();
		public RuleSettingEnumerationItems Items { get { return ItemList; } }
	}

	class RuleSettingEnumerationItemImpl : RuleSettingEnumerationItem
	{
		public string Name { get; set; }
		public string DisplayName { get { return Name; } }
		public double Value { get; set; }
	}

	class AnalyzerModuleImpl : AnalyzerModule
	{
		public ModuleType ModuleType;
		public ModuleAdapter Adapter { get; set; }
		public string Path { get; set; } = "";
		public string ClassName { get; set; } = "";
		public string Function { get; set; } = "";
		public string ModuleName { get; set; } = "";
		public bool RunInLabVIEWRunTimeEngine { get; set; }
		/// <summary>The full path of the module file, or "" when it is not found.</summary>
		public string AbsolutePath { get { string path = ModuleInvoker.FullPath(this); return File.Exists(path) ? System.IO.Path.GetFullPath(path) : ""; } }
		public string Description { get { return string.IsNullOrEmpty(ClassName) ? Path + " " + Function : ClassName + "." + Function + " (" + Path + ")"; } }
		/// <summary>The folder a relative Path is resolved against first (the rules file's folder).</summary>
		public string BaseDirectory = "";

		public bool VerifyPrototype(out string message)
		{
			message = "";
			try
			{
				if (Adapter == ModuleAdapter.moduleAdapterDotNet)
					ModuleInvoker.Resolve(this, ModuleType == ModuleType.ModuleTypeRuleEditor ? typeof(RuleConfiguration) : typeof(AnalysisContext));
				else if (!File.Exists(ModuleInvoker.FullPath(this)))
					message = "The module file '" + Path + "' does not exist.";
			}
			catch (Exception e)
			{
				message = e.Message;
			}
			return message.Length == 0;
		}

		public AnalyzerModuleImpl Copy() { return (AnalyzerModuleImpl)MemberwiseClone(); }

		public XElement ToXml(string name)
		{
			return new XElement(name, new XAttribute("Type", Xml.Name(ModuleType)), new XAttribute("Adapter", Xml.Name(Adapter)), new XAttribute("Path", Path ?? ""),
				new XAttribute("Class", ClassName ?? ""), new XAttribute("Function", Function ?? ""), new XAttribute("ModuleName", ModuleName ?? ""),
				new XAttribute("RunInLabVIEWRunTimeEngine", RunInLabVIEWRunTimeEngine));
		}

		public static AnalyzerModuleImpl FromXml(XElement e, string baseDirectory)
		{
			if (e == null)
				return null;
			return new AnalyzerModuleImpl
			{
				ModuleType = Xml.Enum(e, "Type", ModuleType.ModuleTypeCodeModule),
				Adapter = Xml.Enum(e, "Adapter", ModuleAdapter.moduleAdapterDotNet),
				Path = Xml.Str(e, "Path"), ClassName = Xml.Str(e, "Class"), Function = Xml.Str(e, "Function"),
				ModuleName = Xml.Str(e, "ModuleName"), RunInLabVIEWRunTimeEngine = Xml.Bool(e, "RunInLabVIEWRunTimeEngine"),
				BaseDirectory = baseDirectory,
			};
		}
	}

	class RuleImpl : Rule
	{
		public string Id { get; set; }
		public string Name { get; set; } = "";
		public string DisplayName { get { return string.IsNullOrEmpty(Name) ? Id : Name; } }
		public string Category { get; set; } = "";
		public string Description { get; set; } = "";
		public string StringResourceCategory { get; set; } = "";
		public RuleSeverity Severity { get; set; } = RuleSeverity.Warning;
		public bool IsBuiltin { get; set; }
		public AnalyzerModule ConfigurationModule { get; set; }
		/// <summary>Calls the rule's .NET configuration module with the configuration; a bool it returns says whether it changed it.</summary>
		public bool Configure(RuleConfiguration configuration)
		{
			AnalyzerModuleImpl module = ConfigurationModule as AnalyzerModuleImpl;
			if (module == null || string.IsNullOrEmpty(module.Path))
				return false;
			return ModuleInvoker.Call(module, typeof(RuleConfiguration), configuration) as bool? ?? true;
		}
		public DefinitionsColl Definitions = new DefinitionsColl();
		public RuleSettingDefinitions RuleSettingDefinitions { get { return Definitions; } }
		public EnumerationsColl EnumerationList = new EnumerationsColl();
		public RuleSettingEnumerations Enumerations { get { return EnumerationList; } }

		/// <summary>The description with each "%Name%" of a setting replaced by the configured value (or the default).</summary>
		public string GetDisplayDescription(RuleConfiguration configuration)
		{
			string text = Description ?? "";
			foreach (RuleSettingDefinition definition in Definitions)
			{
				object value = definition.DefaultValue;
				if (configuration != null)
					foreach (RuleSettingValue settingValue in configuration.RuleSettingValues)
						if (settingValue.Definition.Name == definition.Name && settingValue.Value != null)
							value = settingValue.Value;
				text = text.Replace("%" + definition.Name + "%", Xml.Value(value) ?? "");
			}
			return text;
		}

		public Rule Clone() { return FromXml(ToXml(), ""); }

		public XElement ToXml()
		{
			XElement e = new XElement("Rule", new XAttribute("Id", Id ?? ""), new XAttribute("Name", Name ?? ""), new XAttribute("Category", Category ?? ""),
				new XAttribute("Severity", Xml.Name(Severity)), new XAttribute("Builtin", IsBuiltin), new XAttribute("StringResourceCategory", StringResourceCategory ?? ""),
				new XElement("Description", Description ?? ""));
			foreach (RuleSettingDefinition d in Definitions)
			{
				XElement s = new XElement("Setting", new XAttribute("Name", d.Name ?? ""), new XAttribute("Type", Xml.Name(d.Type)), new XAttribute("Enumeration", d.EnumerationName ?? ""));
				if (d.DefaultValue != null)
					s.Add(new XAttribute("Default", Xml.Value(d.DefaultValue)));
				e.Add(s);
			}
			foreach (RuleSettingEnumeration en in EnumerationList)
				e.Add(new XElement("Enumeration", new XAttribute("Name", en.Name ?? ""),
					((RuleSettingEnumerationImpl)en).ItemList.List.Select(i => new XElement("Item", new XAttribute("Name", i.Name ?? ""), new XAttribute("Value", Xml.Value(i.Value))))));
			if (ConfigurationModule != null)
				e.Add(((AnalyzerModuleImpl)ConfigurationModule).ToXml("ConfigurationModule"));
			return e;
		}

		public static RuleImpl FromXml(XElement e, string baseDirectory)
		{
			RuleImpl rule = new RuleImpl
			{
				Id = Xml.Str(e, "Id"), Name = Xml.Str(e, "Name"), Category = Xml.Str(e, "Category"),
				Severity = Xml.Enum(e, "Severity", RuleSeverity.Warning), IsBuiltin = Xml.Bool(e, "Builtin"),
				StringResourceCategory = Xml.Str(e, "StringResourceCategory"), Description = (string)e.Element("Description") ?? "",
				ConfigurationModule = AnalyzerModuleImpl.FromXml(e.Element("ConfigurationModule"), baseDirectory),
			};
			foreach (XElement s in e.Elements("Setting"))
			{
				RuleSettingType type = Xml.Enum(s, "Type", RuleSettingType.RuleSettingTypeString);
				rule.Definitions.List.Add(new RuleSettingDefinitionImpl { Name = Xml.Str(s, "Name"), Type = type, EnumerationName = Xml.Str(s, "Enumeration"), DefaultValue = Xml.Parse((string)s.Attribute("Default"), type) });
			}
			foreach (XElement en in e.Elements("Enumeration"))
			{
				RuleSettingEnumerationImpl enumeration = new RuleSettingEnumerationImpl { Name = Xml.Str(en, "Name") };
				foreach (XElement i in en.Elements("Item"))
					enumeration.ItemList.List.Add(new RuleSettingEnumerationItemImpl { Name = Xml.Str(i, "Name"), Value = (double)Xml.Parse(Xml.Str(i, "Value"), RuleSettingType.RuleSettingTypeNumber) });
				rule.EnumerationList.List.Add(enumeration);
			}
			return rule;
		}
	}

	class RuleModuleScopeImpl : RuleModuleScope
	{
		public int ObjectKinds { get; set; } = (int)TsAnalyzerObjectKinds.kKindSteps;
		public string[] Adapters { get; set; } = new string[0];
		public AnalysisTransition[] Transitions { get; set; } = { AnalysisTransition.ATStepBefore };
		public int PropertyValueTypeFlags { get; set; } = (int)TsAnalyzerPropertyValueTypeFlags.kValAllFlags;
		public string[] NamedTypes { get; set; } = new string[0];
		public string[] ArrayOfNamedTypes { get; set; } = new string[0];
	}

	class RuleModuleImpl : RuleModule
	{
		/// <summary>The rule whose messages the module reports; the module runs only while that rule is enabled (always when empty).</summary>
		public string RuleId = "";
		public AnalyzerModuleImpl ModuleImpl = new AnalyzerModuleImpl();
		public AnalyzerModule Module { get { return ModuleImpl; } }
		public RuleModuleScopeImpl ScopeImpl = new RuleModuleScopeImpl();
		public RuleModuleScope Scope { get { return ScopeImpl; } }
		public bool IsBuiltin { get; set; }

		public RuleModule Clone() { return FromXml(ToXml(), ModuleImpl.BaseDirectory); }

		public XElement ToXml()
		{
			return new XElement("RuleModule", new XAttribute("RuleId", RuleId ?? ""), new XAttribute("Builtin", IsBuiltin), ModuleImpl.ToXml("Module"),
				new XElement("Scope", new XAttribute("ObjectKinds", ScopeImpl.ObjectKinds), new XAttribute("Adapters", Xml.Join(ScopeImpl.Adapters)),
					new XAttribute("Transitions", Xml.Join(ScopeImpl.Transitions.Select(t => Xml.Name(t)))), new XAttribute("PropertyValueTypeFlags", ScopeImpl.PropertyValueTypeFlags),
					new XAttribute("NamedTypes", Xml.Join(ScopeImpl.NamedTypes)), new XAttribute("ArrayOfNamedTypes", Xml.Join(ScopeImpl.ArrayOfNamedTypes))));
		}

		public static RuleModuleImpl FromXml(XElement e, string baseDirectory)
		{
			RuleModuleImpl m = new RuleModuleImpl { RuleId = Xml.Str(e, "RuleId"), IsBuiltin = Xml.Bool(e, "Builtin") };
			m.ModuleImpl = AnalyzerModuleImpl.FromXml(e.Element("Module"), baseDirectory) ?? new AnalyzerModuleImpl { BaseDirectory = baseDirectory };
			XElement s = e.Element("Scope");
			if (s != null)
			{
				m.ScopeImpl.ObjectKinds = (int?)s.Attribute("ObjectKinds") ?? m.ScopeImpl.ObjectKinds;
				m.ScopeImpl.Adapters = Xml.List(s, "Adapters");
				m.ScopeImpl.Transitions = Xml.List(s, "Transitions").Select(t => (AnalysisTransition)System.Enum.Parse(typeof(AnalysisTransition), t, true)).ToArray();
				m.ScopeImpl.PropertyValueTypeFlags = (int?)s.Attribute("PropertyValueTypeFlags") ?? m.ScopeImpl.PropertyValueTypeFlags;
				m.ScopeImpl.NamedTypes = Xml.List(s, "NamedTypes");
				m.ScopeImpl.ArrayOfNamedTypes = Xml.List(s, "ArrayOfNamedTypes");
			}
			return m;
		}
	}

	class RuleConfigurationImpl : RuleConfiguration
	{
		public string RuleId;
		public bool Enabled { get; set; } = true;
		public RuleSeverity Severity { get; set; }
		public SettingValuesColl Values = new SettingValuesColl();
		public RuleSettingValues RuleSettingValues { get { return Values; } }
	}

	class RuleSetImpl : RuleSet
	{
		readonly AnalyzerClass mAnalyzer;
		public string Name { get; set; }
		public readonly List<RuleConfigurationImpl> Configurations = new List<RuleConfigurationImpl>();

		public RuleSetImpl(AnalyzerClass analyzer, string name) { mAnalyzer = analyzer; Name = name; }

		public RuleConfiguration GetRuleConfiguration(string ruleId)
		{
			return Configurations.FirstOrDefault(c => string.Equals(c.RuleId, ruleId, StringComparison.OrdinalIgnoreCase));
		}

		public void RenameRuleId(string oldRuleId, string newRuleId)
		{
			foreach (RuleConfigurationImpl c in Configurations)
				if (string.Equals(c.RuleId, oldRuleId, StringComparison.OrdinalIgnoreCase))
					c.RuleId = newRuleId;
		}

		/// <summary>Gives every rule the analyzer knows a configuration, drops the configurations of unknown rules and matches the
		/// setting values to each rule's setting definitions. Returns one line per change.</summary>
		public string[] ConformToRules()
		{
			List<string> changes = new List<string>();
			Rules rules = mAnalyzer.Rules;
			foreach (RuleConfigurationImpl c in Configurations.ToArray())
				if (rules[c.RuleId] == null)
				{
					Configurations.Remove(c);
					changes.Add("Removed the settings of the unknown rule '" + c.RuleId + "'.");
				}
			foreach (Rule rule in rules)
			{
				RuleConfigurationImpl c = (RuleConfigurationImpl)GetRuleConfiguration(rule.Id);
				if (c == null)
					Configurations.Add(c = new RuleConfigurationImpl { RuleId = rule.Id });
				List<RuleSettingValue> old = c.Values.List.ToList();
				c.Values.List.Clear();
				foreach (RuleSettingDefinition d in rule.RuleSettingDefinitions)
				{
					RuleSettingValue v = old.FirstOrDefault(o => o.Definition.Name == d.Name);
					object value = v == null ? d.DefaultValue : v.Value;
					if (v != null && v.Definition.Type != d.Type)
					{
						value = d.DefaultValue;
						changes.Add("Reset the setting '" + d.Name + "' of the rule '" + rule.Id + "' to its default.");
					}
					c.Values.List.Add(new RuleSettingValueImpl { Definition = d, Value = value });
				}
			}
			return changes.ToArray();
		}

		public XElement ToXml()
		{
			return new XElement("RuleSet", new XAttribute("Name", Name ?? ""), Configurations.Select(c => new XElement("RuleConfiguration",
				new XAttribute("RuleId", c.RuleId ?? ""), new XAttribute("Enabled", c.Enabled), new XAttribute("Severity", Xml.Name(c.Severity)),
				c.Values.List.Where(v => v.Value != null).Select(v => new XElement("Value", new XAttribute("Name", v.Definition.Name ?? ""),
					new XAttribute("Type", Xml.Name(v.Definition.Type)), new XAttribute("Value", Xml.Value(v.Value)))))));
		}

		public static RuleSetImpl FromXml(AnalyzerClass analyzer, XElement e)
		{
			RuleSetImpl set = new RuleSetImpl(analyzer, Xml.Str(e, "Name"));
			foreach (XElement c in e.Elements("RuleConfiguration"))
			{
				RuleConfigurationImpl configuration = new RuleConfigurationImpl
				{
					RuleId = Xml.Str(c, "RuleId"), Enabled = (bool?)c.Attribute("Enabled") ?? true,
					Severity = Xml.Enum(c, "Severity", RuleSeverity.RuleSeverityDefault),
				};
				foreach (XElement v in c.Elements("Value"))
				{
					RuleSettingType type = Xml.Enum(v, "Type", RuleSettingType.RuleSettingTypeString);
					configuration.Values.List.Add(new RuleSettingValueImpl { Definition = new RuleSettingDefinitionImpl { Name = Xml.Str(v, "Name"), Type = type }, Value = Xml.Parse(Xml.Str(v, "Value"), type) });
				}
				set.Configurations.Add(configuration);
			}
			return set;
		}
	}

	class RulesFileImpl : RulesFile
	{
		readonly AnalyzerClass mAnalyzer;
		public string Path { get; set; } = "";
		public bool IsModified { get; set; }
		public readonly RulesColl RuleList = new RulesColl();
		public Rules Rules { get { return RuleList; } }
		public readonly RuleModulesColl ModuleList = new RuleModulesColl();
		public RuleModules RuleModules { get { return ModuleList; } }
		public readonly RuleSetsColl SetList = new RuleSetsColl();
		public RuleSets RuleSets { get { return SetList; } }

		public RulesFileImpl(AnalyzerClass analyzer) { mAnalyzer = analyzer; }

		string BaseDirectory { get { return string.IsNullOrEmpty(Path) ? "" : System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Path)); } }

		public void Read()
		{
			XElement root = Xml.Load(Path, "RulesFile");
			RuleList.Clear();
			ModuleList.Clear();
			SetList.Clear();
			foreach (XElement e in root.Elements("Rule"))
				RuleList.List.Add(RuleImpl.FromXml(e, BaseDirectory));
			foreach (XElement e in root.Elements("RuleModule"))
				ModuleList.List.Add(RuleModuleImpl.FromXml(e, BaseDirectory));
			foreach (XElement e in root.Elements("RuleSet"))
				SetList.List.Add(RuleSetImpl.FromXml(mAnalyzer, e));
			IsModified = false;
		}

		public void Write()
		{
			Xml.Save(new XElement("RulesFile", RuleList.List.Select(r => ((RuleImpl)r).ToXml()),
				ModuleList.List.Select(m => ((RuleModuleImpl)m).ToXml()), SetList.List.Select(s => ((RuleSetImpl)s).ToXml())), Path);
			IsModified = false;
		}
	}
}
