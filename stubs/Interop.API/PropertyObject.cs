// Stand-in for the engine's API (can't be had here): PropertyObject, an in-memory tree of named values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace NationalInstruments.TestStand.Interop.API
{
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface PropertyObject
	{
		string Name { get; set; }
		PropertyObject Parent { get; }
		string Comment { get; set; }
		string NumericFormat { get; set; }
		PropertyObjectType Type { get; }
		PropertyObject Attributes { get; }
		PropertyObject TypeAttributes { get; }
		bool HasAttributes { get; }
		bool HasTypeAttributes { get; }
		PropertyObject ArrayElementPrototype { get; set; }
		PropertyObject Enumerators { get; }
		bool IsTypeDefinition { get; }
		bool IsRootTypeDefinition { get; }
		bool TypeDefinitionLocked { get; }
		string TypeVersion { get; }
		TypeCategories TypeCategory { get; }

		bool Exists(string lookupString, OptionsValue options = default(OptionsValue));
		PropertyObject GetPropertyObject(string lookupString, OptionsValue options = default(OptionsValue));
		void SetPropertyObject(string lookupString, OptionsValue options, PropertyObject newValue);
		PropertyObject GetPropertyObjectByOffset(int arrayOffset, OptionsValue options = default(OptionsValue));
		void SetPropertyObjectByOffset(int arrayOffset, OptionsValue options, PropertyObject newValue);
		PropertyObject[] GetPropertyObjectElements(string lookupString, OptionsValue options);
		PropertyObject[] GetSubProperties(string lookupString, OptionsValue options);
		void NewSubProperty(string lookupString, PropertyValueTypes valueType, bool asArray, string typeNameParam, OptionsValue options);
		void DeleteSubProperty(string lookupString, OptionsValue options);
		void InsertSubProperty(string lookupString, OptionsValue options, int index, PropertyObject subProperty);
		int GetNumSubProperties(string lookupString);
		PropertyObject GetNthSubProperty(string lookupString, int index, OptionsValue options);
		string GetNthSubPropertyName(string lookupString, int index, OptionsValue options);
		void DeleteNthSubProperty(string lookupString, int index, OptionsValue options);
		int GetSubPropertyIndex(string lookupString, OptionsValue options, string subPropertyName);
		void SetSubPropertyIndex(string lookupString, OptionsValue options, string subPropertyName, int newIndex);
		PropertyObject Clone(string lookupString, OptionsValue options);
		bool IsEqualTo(PropertyObject other, OptionsValue options);
		string GetLocation(PropertyObject relativeTo);
		bool IsAliasObject(string lookupString, OptionsValue options);
		bool IsArrayElement();
		bool ContainsTypeInstance(string lookupString, OptionsValue options, string typeName);

		string GetValString(string lookupString, OptionsValue options = default(OptionsValue));
		void SetValString(string lookupString, OptionsValue options, string newValue);
		double GetValNumber(string lookupString, OptionsValue options);
		void SetValNumber(string lookupString, OptionsValue options, double newValue);
		bool GetValBoolean(string lookupString, OptionsValue options = default(OptionsValue));
		void SetValBoolean(string lookupString, OptionsValue options, bool newValue);
		long GetValInteger64(string lookupString, OptionsValue options);
		void SetValInteger64(string lookupString, OptionsValue options, long newValue);
		ulong GetValUnsignedInteger64(string lookupString, OptionsValue options);
		void SetValUnsignedInteger64(string lookupString, OptionsValue options, ulong newValue);
		object GetValInterface(string lookupString, OptionsValue options);
		void SetValInterface(string lookupString, OptionsValue options, object newValue);
		object GetValVariant(string lookupString, OptionsValue options);
		void SetValVariant(string lookupString, OptionsValue options, object newValue);
		byte[] GetValBinary(string lookupString, OptionsValue options);
		void SetValBinary(string lookupString, OptionsValue options, byte[] newValue);
		string GetValStringByOffset(int arrayOffset, OptionsValue options = default(OptionsValue));
		void SetValStringByOffset(int arrayOffset, OptionsValue options, string newValue);
		void SetValBooleanByOffset(int arrayOffset, OptionsValue options, bool newValue);
		object GetValVariantByOffset(int arrayOffset, OptionsValue options);
		void SetValVariantByOffset(int arrayOffset, OptionsValue options, object newValue);
		string GetFormattedValue(string lookupString, OptionsValue options, string formatString = "", bool useValueFormatIfDefined = false, string separator = "");

		int GetNumElements();
		void SetNumElements(int numElements, OptionsValue options);
		void InsertElements(int arrayOffset, int numElementsToInsert, OptionsValue options);
		void DeleteElements(int arrayOffset, int numElementsToDelete, OptionsValue options = default(OptionsValue));
		void GetDimensions(string lookupString, OptionsValue options, out string lowerBounds, out string upperBounds, out int numElements, out PropertyValueTypes elementType);
		void SetDimensions(string lookupString, OptionsValue options, string lowerBounds, string upperBounds);
		string GetArrayIndex(string lookupString, OptionsValue options, int arrayOffset);
		int GetArrayOffset(string lookupString, OptionsValue options, string arrayIndex);

		int GetFlags(string lookupString, OptionsValue options);
		void SetFlags(string lookupString, OptionsValue options, int flags);
		int GetTypeFlags(string lookupString, OptionsValue options);
		int GetInstanceDefaultFlags(string lookupString, OptionsValue options);
		int GetInstanceOverrideFlags(string lookupString, OptionsValue options);
		PropertyValueTypes GetType(string lookupString, OptionsValue options, out bool isObject, out bool isArray, out string typeName);
		string GetTypeDisplayString(string lookupString, OptionsValue options);
		void GetDisplayNames(string lookupString, OptionsValue options, out string displayName, out string valueDisplayString);
		TypeDefinition GetTypeDefinition(string lookupString = "", OptionsValue options = default(OptionsValue));
		PropertyObject GetRootTypeDefinition();
		PasswordProtections GetTypeDefinitionProtection();
		bool EnumIsValid();
		bool UpdateEnumerators(PropertyObject enumerators);
		string ValidateNewName(string newName, bool isArrayElement, out bool isValid);
		string ValidateNewSubPropertyName(string newName, bool allowDuplicates, out bool isValid);
		string GetExpressionForProperty();

		PropertyObject EvaluateEx(string expression, int evaluationOptions);
		SearchResults Search(string lookupString, string searchString, int searchOptions, int filterOptions, int elementsToSearch, object limitToAdapters, string[] limitToNamedTypes, object reserved, string[] locationsToExclude);
		string GetXML();
		void SetXML(string xml, OptionsValue options, TypeConflictHandlerTypes handlerType);

		bool DisplayArrayBoundsDialog(string dlgTitle, OptionsValue options);
		bool DisplayAttributesDialog(string dlgTitle, PropertyObjectFile file, OptionsValue options);
		bool DisplayEditNumericFormatDialog(string dlgTitle, out bool modified, OptionsValue options);
		int DisplayFlagsDialog(string dlgTitle, OptionsValue options);
		int DisplayPropertiesDialog(string dlgTitle, PropertyObjectFile file, OptionsValue options);
	}

	// The options argument of the property object methods: the code passes plain numbers and several option enums.
	public struct OptionsValue
	{
		readonly int value;

		OptionsValue(int value)
		{
			this.value = value;
		}

		public static implicit operator OptionsValue(int value) { return new OptionsValue(value); }
		public static implicit operator OptionsValue(uint value) { return new OptionsValue((int)value); }
		public static implicit operator OptionsValue(PropertyOptions value) { return new OptionsValue((int)value); }
		public static implicit operator OptionsValue(PropOption value) { return new OptionsValue((int)value); }
		public static implicit operator OptionsValue(PropertyObjectFlags value) { return new OptionsValue((int)value); }
		public static implicit operator OptionsValue(ExpressionEvaluationOptions value) { return new OptionsValue((int)value); }
		public static implicit operator int(OptionsValue options) { return options.value; }
	}

	// A type definition is a property object registered under a type name (TypeUsageDef: as a type usage list hands it out).
	public interface TypeUsageDef : PropertyObject
	{
	}

	public interface TypeDefinition : TypeUsageDef
	{
	}

	// Errors the engine raises as COMException, with the codes the callers test.
	internal static class Errors
	{
		internal const int UnknownProperty = -17307;
		internal const int TypeMismatch = -17308;
		internal const int SyntaxError = -17322;
		internal const int FileNotFound = -17604;
		internal const int LicenseRefused = -17500;

		internal static COMException Make(int code, string message)
		{
			return new COMException(message, code);
		}
	}

	// One node of the tree. Steps, sequences, files and contexts are nodes too (they derive from this).
	internal class PropObj : PropertyObject, TypeDefinition
	{
		internal string name = "";
		internal PropertyValueTypes valueType;
		internal PropertyRepresentations representation = PropertyRepresentations.Number;
		internal PropObj parent;
		internal double number;
		internal string text = "";
		internal bool boolean;
		internal object reference;
		internal bool fieldsAsElements;    // a record made from sweep parameters: its fields answer the array calls
		internal List<PropObj> items;      // sub-properties of a container, elements of an array
		internal PropObj prototype;        // element prototype of an array
		internal string typeName = "";     // named type (or element type name of an array)
		internal int flags;
		internal string comment = "";
		internal string numericFormat = "";
		internal PropObj attributes;
		internal PropObj instanceAttributes; // a type definition's own attributes as a property (its attributes are its type's)
		internal PropObj enumerators;
		internal PropObj alias;            // an alias node stands for another node
		internal bool isTypeDefinition;
		internal string typeVersion = "";
		internal TypeCategories typeCategory = TypeCategories.TypeCategory_PropertyObject;

		internal PropObj(PropertyValueTypes type, string name = "")
		{
			valueType = type;
			this.name = name ?? "";
			if (type == PropertyValueTypes.PropValType_Container || type == PropertyValueTypes.PropValType_Array)
				items = new List<PropObj>();
		}

		internal static PropObj Of(PropertyObject po)
		{
			if (po == null)
				return null;
			PropObj p = po as PropObj;
			if (p == null)
				throw Errors.Make(Errors.TypeMismatch, "The object does not come from this engine.");
			return p;
		}

		internal PropObj Target { get { PropObj p = this; while (p.alias != null) p = p.alias; return p; } }

		internal bool IsContainer { get { return Target.valueType == PropertyValueTypes.PropValType_Container; } }

		internal List<PropObj> Items { get { PropObj t = Target; if (t.items == null) t.items = new List<PropObj>(); return t.items; } }

		// ---- lookup strings: "", "a", "a.b", "a.b[2].c", "a[\"name\"]"
		internal static List<string> Split(string lookup)
		{
			List<string> parts = new List<string>();
			if (string.IsNullOrEmpty(lookup))
				return parts;
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < lookup.Length; i++)
			{
				char c = lookup[i];
				if (c == '.')
				{
					if (sb.Length > 0)
						parts.Add(sb.ToString());
					sb.Clear();
				}
				else if (c == '[')
				{
					if (sb.Length > 0)
						parts.Add(sb.ToString());
					sb.Clear();
					int end = lookup.IndexOf(']', i);
					if (end < 0)
						throw Errors.Make(Errors.SyntaxError, "Missing ']' in '" + lookup + "'.");
					parts.Add(lookup.Substring(i, end - i + 1));
					i = end;
				}
				else
					sb.Append(c);
			}
			if (sb.Length > 0)
				parts.Add(sb.ToString());
			return parts;
		}

		internal PropObj Child(string part)
		{
			PropObj t = Target;
			// "Attributes" in a lookup names the object's attributes, unless it has a property of that name.
			if (string.Equals(part, "Attributes", StringComparison.OrdinalIgnoreCase) && (t.items == null || !t.items.Any(x => string.Equals(x.name, part, StringComparison.OrdinalIgnoreCase))))
				return (PropObj)t.Attributes;
			if (t.items == null)
				return null;
			if (part.StartsWith("["))
			{
				string inner = part.Substring(1, part.Length - 2).Trim();
				if (inner.StartsWith("\""))
					return t.items.FirstOrDefault(x => string.Equals(x.name, inner.Trim('"'), StringComparison.OrdinalIgnoreCase));
				int index;
				// A name in the brackets unquoted also names an element ("[Voltage]").
				if (!int.TryParse(inner, NumberStyles.Integer, CultureInfo.InvariantCulture, out index))
					return inner.Length == 0 ? null : t.items.FirstOrDefault(x => string.Equals(x.name, inner, StringComparison.OrdinalIgnoreCase));
				return index >= 0 && index < t.items.Count ? t.items[index] : null;
			}
			PropObj found = t.items.FirstOrDefault(x => string.Equals(x.name, part, StringComparison.OrdinalIgnoreCase));
			// A sequence file's data is its root, so its "Data" names the root itself.
			return found == null && t is SeqFileObj && string.Equals(part, "Data", StringComparison.OrdinalIgnoreCase) ? t : found;
		}

		internal PropObj Find(string lookup)
		{
			PropObj p = this;
			foreach (string part in Split(lookup))
			{
				p = p.Child(part);
				if (p == null)
					return null;
			}
			return p;
		}

		internal PropObj Get(string lookup)
		{
			PropObj p = Find(lookup);
			if (p == null)
				throw Errors.Make(Errors.UnknownProperty, "Unknown variable or property name '" + lookup + "'.");
			return p;
		}

		// Finds the property, creating it (and missing containers on the way) when the options allow.
		internal PropObj GetForSet(string lookup, OptionsValue options, PropertyValueTypes type)
		{
			PropObj p = Find(lookup);
			if (p != null)
				return p.Target;
			if ((options & (int)PropertyOptions.PropOption_InsertIfMissing) == 0)
				throw Errors.Make(Errors.UnknownProperty, "Unknown variable or property name '" + lookup + "'.");
			return Create(lookup, type);
		}

		internal PropObj Create(string lookup, PropertyValueTypes type)
		{
			List<string> parts = Split(lookup);
			PropObj p = this;
			for (int i = 0; i < parts.Count; i++)
			{
				PropObj next = p.Child(parts[i]);
				if (next == null)
				{
					if (parts[i].StartsWith("["))
						throw Errors.Make(Errors.UnknownProperty, "Array index out of range in '" + lookup + "'.");
					next = new PropObj(i == parts.Count - 1 ? type : PropertyValueTypes.PropValType_Container, parts[i]);
					p.Add(next, -1);
				}
				p = next.Target;
			}
			return p;
		}

		internal void Add(PropObj child, int index)
		{
			List<PropObj> list = Items;
			child.parent = Target;
			if (index < 0 || index > list.Count)
				list.Add(child);
			else
				list.Insert(index, child);
		}

		// ---- values
		internal object Value
		{
			get
			{
				PropObj t = Target;
				switch (t.valueType)
				{
					case PropertyValueTypes.PropValType_Number:
					case PropertyValueTypes.PropValType_Enum:
						return t.number;
					case PropertyValueTypes.PropValType_String:
						return t.text;
					case PropertyValueTypes.PropValType_Boolean:
						return t.boolean;
					case PropertyValueTypes.PropValType_Reference:
						return t.reference;
					case PropertyValueTypes.PropValType_Array:
						PropertyValueTypes e = t.prototype != null ? t.prototype.valueType : PropertyValueTypes.PropValType_Number;
						if (e == PropertyValueTypes.PropValType_String)
							return t.items.Select(x => x.Target.text).ToArray();
						if (e == PropertyValueTypes.PropValType_Number)
							return t.items.Select(x => x.Target.number).ToArray();
						if (e == PropertyValueTypes.PropValType_Boolean)
							return t.items.Select(x => x.Target.boolean).ToArray();
						return t.items.Select(x => x.Value).ToArray();
					default:
						return t;
				}
			}
			set
			{
				PropObj t = Target;
				if (value is PropObj && t.valueType != PropertyValueTypes.PropValType_Reference)
				{
					// An enumeration given an enumerator (or another enumeration) takes its value and keeps its own type.
					if (t.valueType == PropertyValueTypes.PropValType_Enum && ((PropObj)value).Target.valueType == PropertyValueTypes.PropValType_Enum)
					{
						t.number = ((PropObj)value).Target.number;
						return;
					}
					t.CopyFrom((PropObj)value);
					return;
				}
				if (value is Array && !(value is byte[]))
				{
					Array a = (Array)value;
					if (t.valueType != PropertyValueTypes.PropValType_Array)
					{
						t.valueType = PropertyValueTypes.PropValType_Array;
						t.items = new List<PropObj>();
					}
					if (t.prototype == null)
						t.prototype = new PropObj(TypeOf(a.GetType().GetElementType()));
					t.SetCount(a.Length);
					for (int i = 0; i < a.Length; i++)
						t.items[i].Value = a.GetValue(i);
					return;
				}
				if (t.valueType == PropertyValueTypes.PropValType_Unknown)
					t.valueType = TypeOf(value == null ? typeof(object) : value.GetType());
				switch (t.valueType)
				{
					case PropertyValueTypes.PropValType_Number:
					case PropertyValueTypes.PropValType_Enum:
						t.number = ToNumber(value);
						break;
					case PropertyValueTypes.PropValType_String:
						t.text = value == null ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
						break;
					case PropertyValueTypes.PropValType_Boolean:
						t.boolean = value is string ? bool.Parse((string)value) : Convert.ToBoolean(value, CultureInfo.InvariantCulture);
						break;
					case PropertyValueTypes.PropValType_Reference:
						t.reference = value;
						break;
					default:
						throw Errors.Make(Errors.TypeMismatch, "Unexpected type: '" + t.name + "' holds no single value.");
				}
			}
		}

		internal static PropertyValueTypes TypeOf(Type type)
		{
			if (type == typeof(string))
				return PropertyValueTypes.PropValType_String;
			if (type == typeof(bool))
				return PropertyValueTypes.PropValType_Boolean;
			if (type.IsPrimitive || type == typeof(decimal) || type.IsEnum)
				return PropertyValueTypes.PropValType_Number;
			return PropertyValueTypes.PropValType_Reference;
		}

		static double ToNumber(object value)
		{
			if (value is string)
			{
				double d;
				if (double.TryParse((string)value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
					return d;
				// Integers may also be written in hexadecimal (0x1F) or binary (0b101), signed or not.
				System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(((string)value).Trim(), "^([-+]?)0([xXbB])([0-9a-fA-F]+)$");
				if (m.Success && (m.Groups[2].Value.ToLower() == "x" || m.Groups[3].Value.Trim('0', '1').Length == 0))
					return (m.Groups[1].Value == "-" ? -1 : 1) * (double)Convert.ToUInt64(m.Groups[3].Value, m.Groups[2].Value.ToLower() == "x" ? 16 : 2);
				throw Errors.Make(Errors.TypeMismatch, "Unexpected type: '" + value + "' is not a number.");
			}
			if (value is bool)
				return (bool)value ? 1 : 0;
			return Convert.ToDouble(value, CultureInfo.InvariantCulture);
		}

		internal void SetCount(int count)
		{
			List<PropObj> list = Items;
			while (list.Count > count)
				list.RemoveAt(list.Count - 1);
			while (list.Count < count)
				Add(NewElement(), -1);
			Renumber();
		}

		PropObj NewElement()
		{
			PropObj t = Target;
			PropObj e = t.prototype != null ? t.prototype.Copy() : new PropObj(PropertyValueTypes.PropValType_Number);
			e.flags &= ~0x8;
			return e;
		}

		internal void Renumber()
		{
			PropObj t = Target;
			int n;
			// An element named by the code (a sweep parameter, a CSV field) keeps its name; the others are their index.
			if (t.valueType == PropertyValueTypes.PropValType_Array)
				for (int i = 0; i < t.items.Count; i++)
					if (t.items[i].name.Length == 0 || t.items[i].name.StartsWith("[") && int.TryParse(t.items[i].name.Trim('[', ']'), out n))
						t.items[i].name = "[" + i + "]";
		}

		// ---- copying and comparing
		internal PropObj Copy()
		{
			PropObj c = NewOfSameKind();
			c.CopyFrom(this);
			c.name = name;
			return c;
		}

		protected virtual PropObj NewOfSameKind()
		{
			return new PropObj(valueType);
		}

		// The kind a file names a property by when the adapters make it (a module's data); "" for a plain one.
		internal virtual string Kind { get { return ""; } }

		internal void CopyFrom(PropObj src)
		{
			src = src.Target;
			valueType = src.valueType;
			representation = src.representation;
			number = src.number;
			text = src.text;
			boolean = src.boolean;
			reference = src.reference;
			typeName = src.typeName;
			flags = src.flags;
			comment = src.comment;
			numericFormat = src.numericFormat;
			typeVersion = src.typeVersion;
			prototype = src.prototype == null ? null : src.prototype.Copy();
			attributes = src.attributes == null ? null : src.attributes.Copy();
			instanceAttributes = src.instanceAttributes == null ? null : src.instanceAttributes.Copy();
			enumerators = src.enumerators == null ? null : src.enumerators.Copy();
			if (src.items == null)
				items = null;
			else
			{
				items = new List<PropObj>();
				int refs = ResultRef.Copied;
				foreach (PropObj child in src.items.ToList())
					Add(ResultRef.CopyOf(child), -1);
				ResultRef.Relink(src, this, refs);
			}
		}

		internal bool SameAs(PropObj other)
		{
			PropObj a = Target, b = other.Target;
			if (a.valueType != b.valueType || a.typeName != b.typeName || a.number != b.number || a.text != b.text || a.boolean != b.boolean || !Equals(a.reference, b.reference))
				return false;
			int na = a.items == null ? 0 : a.items.Count, nb = b.items == null ? 0 : b.items.Count;
			if (na != nb)
				return false;
			for (int i = 0; i < na; i++)
				if (!string.Equals(a.items[i].name, b.items[i].name, StringComparison.OrdinalIgnoreCase) || !a.items[i].SameAs(b.items[i]))
					return false;
			return true;
		}

		// ---- PropertyObject
		public virtual string Name
		{
			// An array element the code has not named has no name; "[n]" is its location.
			get { return IsArrayElement() && name == "[" + parent.items.IndexOf(this) + "]" ? "" : name; }
			set
			{
				// As the engine, a container refuses a second property of one name.
				if (parent != null && parent.IsContainer && parent.Items.Any(x => x != this && string.Equals(x.name, value, StringComparison.OrdinalIgnoreCase)))
					throw Errors.Make(Errors.TypeMismatch, "'" + value + "' already exists.");
				name = value ?? "";
			}
		}

		// An array element under a step's module is the adapter's object for it, as GetPropertyObject gives.
		public PropertyObject Parent { get { return AdapterHooks.View(parent); } }
		public string Comment { get { return Target.comment; } set { Target.comment = value ?? ""; } }
		public string NumericFormat { get { return Target.numericFormat; } set { Target.numericFormat = value ?? ""; } }
		public PropertyObjectType Type { get { return new PropType(Target); } }

		// A root type definition's Attributes are its own (where an adapter keeps its settings of the type); its
		// TypeAttributes are the type's.
		public PropertyObject Attributes
		{
			get
			{
				PropObj t = Target;
				if (!t.isTypeDefinition)
					return t.OwnAttributes();
				if (t.instanceAttributes == null)
					t.instanceAttributes = new PropObj(PropertyValueTypes.PropValType_Container, "Attributes") { parent = t };
				return t.instanceAttributes;
			}
		}

		internal PropObj OwnAttributes()
		{
			PropObj t = Target;
			if (t.attributes == null)
				t.attributes = new PropObj(PropertyValueTypes.PropValType_Container, "Attributes") { parent = t };
			return t.attributes;
		}

		// A part of a type definition (a field, even one of a named type) keeps its own type attributes; an instance sees its type's.
		public PropertyObject TypeAttributes { get { PropObj def = IsTypeDefinition ? Target : Definition; return def != null ? def.OwnAttributes() : Attributes; } }
		public bool HasAttributes { get { PropObj a = Target.isTypeDefinition ? Target.instanceAttributes : Target.attributes; return a != null && a.items.Count > 0; } }
		public bool HasTypeAttributes { get { PropObj def = IsTypeDefinition ? Target : Definition; return def != null && def.Target.attributes != null && def.Target.attributes.items.Count > 0; } }

		public PropertyObject ArrayElementPrototype
		{
			get { return Target.prototype; }
			set { Target.prototype = value == null ? null : Of(value).Copy(); }
		}

		public PropertyObject Enumerators
		{
			get
			{
				PropObj t = Target;
				PropObj def = Definition;
				if (t.enumerators == null && def != null && def != t)
					return def.Enumerators;
				if (t.enumerators == null)
					t.enumerators = new PropObj(PropertyValueTypes.PropValType_Array, "Enumerators");
				return t.enumerators;
			}
		}

		public bool IsTypeDefinition { get { for (PropObj p = this; p != null; p = p.parent) if (p.isTypeDefinition) return true; return false; } }
		public bool IsRootTypeDefinition { get { return isTypeDefinition; } }
		public bool TypeDefinitionLocked { get { return false; } }
		public string TypeVersion { get { PropObj def = Definition; return def != null ? def.typeVersion : Target.typeVersion; } }
		public TypeCategories TypeCategory { get { return Target.typeCategory; } }

		// The definition of this node's named type, from the engine's or the file's type registry.
		internal PropObj Definition
		{
			get
			{
				PropObj t = Target;
				if (t.isTypeDefinition)
					return t;
				if (t.typeName.Length == 0 || t.valueType == PropertyValueTypes.PropValType_Array)
					return null;
				return TypeRegistry.Find(t, t.typeName);
			}
		}

		public bool Exists(string lookupString, OptionsValue options = default(OptionsValue))
		{
			return Find(lookupString) != null;
		}

		public PropertyObject GetPropertyObject(string lookupString, OptionsValue options = default(OptionsValue))
		{
			PropObj p = (options & (int)PropertyOptions.PropOption_InsertIfMissing) != 0 ? GetForSet(lookupString, options, PropertyValueTypes.PropValType_Container) : Get(lookupString);
			// A plain alias node (a context's Locals, Step ...) gives the object it names, even for ""; an object that
			// keeps its data elsewhere (a module) is itself.
			return AdapterHooks.View(p.alias != null && (!string.IsNullOrEmpty(lookupString) || p.GetType() == typeof(PropObj)) ? p.Target : p);
		}

		public void SetPropertyObject(string lookupString, OptionsValue options, PropertyObject newValue)
		{
			if (KeepsExisting(lookupString, options))
				return;
			PropObj value = Of(newValue);
			List<string> parts = Split(lookupString);
			if (parts.Count == 0)
			{
				CopyFrom(value);
				return;
			}
			string last = parts[parts.Count - 1];
			string owner = lookupString.Substring(0, lookupString.Length - last.Length).TrimEnd('.');
			PropObj container = owner.Length == 0 ? Target : GetForSet(owner, options, PropertyValueTypes.PropValType_Container);
			PropObj old = container.Child(last);
			if (old == null && (options & (int)PropertyOptions.PropOption_InsertIfMissing) == 0)
				throw Errors.Make(Errors.UnknownProperty, "Unknown variable or property name '" + lookupString + "'.");
			// Option 0x200 (the editor's list of a step's AutoProps panels): the entry stands for the object, which stays where it is.
			if ((options & 0x200) != 0)
				value = new PropObj(value.Target.valueType) { alias = value };
			else if (value.parent != null && (options & (int)PropertyOptions.PropOption_NotOwning) == 0)
				value = value.Copy();
			if (old != null)
			{
				int index = container.items.IndexOf(old);
				container.items[index] = value;
				value.parent = container;
				value.name = old.name;
			}
			else
			{
				value.name = last.Trim('[', ']', '"');
				container.Add(value, -1);
			}
		}

		public PropertyObject GetPropertyObjectByOffset(int arrayOffset, OptionsValue options = default(OptionsValue))
		{
			List<PropObj> list = Items;
			if (arrayOffset < 0 || arrayOffset >= list.Count)
				throw Errors.Make(Errors.UnknownProperty, "Array index out of range: " + arrayOffset + ".");
			return AdapterHooks.View(list[arrayOffset]);
		}

		public void SetPropertyObjectByOffset(int arrayOffset, OptionsValue options, PropertyObject newValue)
		{
			// As SetPropertyObject: an object no other holds goes in itself, so the caller's later changes reach the element.
			PropObj value = Of(newValue);
			if (value.parent != null && (options & (int)PropertyOptions.PropOption_NotOwning) == 0)
				value = value.Copy();
			// Option 1 puts it in as a new element at the offset (past the end, the array first grows up to it).
			List<PropObj> list = Items;
			bool insert = (options & (int)PropertyOptions.PropOption_InsertIfMissing) != 0;
			if (insert && arrayOffset > list.Count)
				SetCount(arrayOffset);
			if (arrayOffset < 0 || arrayOffset >= list.Count + (insert ? 1 : 0))
				throw Errors.Make(Errors.UnknownProperty, "Array index out of range: " + arrayOffset + ".");
			value.parent = Target;
			if (insert)
				list.Insert(arrayOffset, value);
			else
				list[arrayOffset] = value;
			Renumber();
		}

		public PropertyObject[] GetPropertyObjectElements(string lookupString, OptionsValue options)
		{
			return Get(lookupString).Items.ToArray();
		}

		public PropertyObject[] GetSubProperties(string lookupString, OptionsValue options)
		{
			return Get(lookupString).Items.ToArray();
		}

		public void NewSubProperty(string lookupString, PropertyValueTypes valueType, bool asArray, string typeNameParam, OptionsValue options)
		{
			PropObj existing = Find(lookupString);
			if (existing != null)
			{
				if ((options & (int)PropertyOptions.PropOption_DoNothingIfExists) != 0)
					return;
				if ((options & (int)PropertyOptions.PropOption_DeleteIfExists) == 0)
					throw Errors.Make(Errors.TypeMismatch, "Property '" + lookupString + "' already exists.");
				DeleteSubProperty(lookupString, 0);
			}
			PropObj made = Make(this, valueType, asArray, typeNameParam);
			List<string> parts = Split(lookupString);
			string last = parts[parts.Count - 1];
			string owner = lookupString.Substring(0, lookupString.Length - last.Length).TrimEnd('.');
			// Missing containers on the way are made, as for "NI.ImportInfo" on a bare attributes object.
			PropObj container = owner.Length == 0 ? Target : GetForSet(owner, options | (int)PropertyOptions.PropOption_InsertIfMissing, PropertyValueTypes.PropValType_Container);
			made.name = last;
			container.Add(made, -1);
		}

		// Makes a new value of a type: a plain one, an instance of a named type, or an array of either.
		internal static PropObj Make(PropObj context, PropertyValueTypes valueType, bool asArray, string typeNameParam)
		{
			PropObj element;
			// A container named by a known type is an instance of it too (the sweep step's new parameters).
			PropObj def = string.IsNullOrEmpty(typeNameParam) ? null : TypeRegistry.Find(context, typeNameParam);
			if (!string.IsNullOrEmpty(typeNameParam) && (valueType != PropertyValueTypes.PropValType_Container || def != null))
			{
				element = def != null ? def.Instance() : new PropObj(valueType == PropertyValueTypes.PropValType_NamedType ? PropertyValueTypes.PropValType_Container : valueType) { typeName = typeNameParam };
				// A field of a type definition starts without its type's attributes (and its fields'): its own are the field's.
				if (def != null && context != null && context.IsTypeDefinition)
					element.DropAttributes();
			}
			else
				element = new PropObj(valueType == PropertyValueTypes.PropValType_NamedType ? PropertyValueTypes.PropValType_Container : valueType) { typeName = typeNameParam ?? "" };
			if (ExpressionPropObj.IsOne(element.valueType, element.typeName))
				element = new ExpressionPropObj();
			if (!asArray)
				return element;
			PropObj array = new PropObj(PropertyValueTypes.PropValType_Array) { prototype = element, typeName = element.typeName };
			return array;
		}

		// An instance of a type definition: a copy that is not a definition itself.
		internal PropObj Instance()
		{
			PropObj i = Copy();
			i.isTypeDefinition = false;
			i.instanceAttributes = null;
			i.typeName = typeName.Length > 0 ? typeName : name;
			return i;
		}

		void DropAttributes()
		{
			attributes = null;
			if (items != null)
				foreach (PropObj child in items)
					child.DropAttributes();
		}

		public void DeleteSubProperty(string lookupString, OptionsValue options)
		{
			PropObj p = Find(lookupString);
			// With DeleteIfExists a missing property is no error.
			if (p == null && (options & (int)PropertyOptions.PropOption_DeleteIfExists) == 0)
				throw Errors.Make(Errors.UnknownProperty, "Unknown variable or property name '" + lookupString + "'.");
			Drop(lookupString);
		}

		// Removes the property if it exists.
		internal void Drop(string lookupString)
		{
			PropObj p = Find(lookupString);
			if (p != null && p.parent != null)
			{
				p.parent.items.Remove(p);
				p.parent.Renumber();
				p.parent = null;
			}
		}

		public void InsertSubProperty(string lookupString, OptionsValue options, int index, PropertyObject subProperty)
		{
			PropObj container = GetForSet(lookupString, options, PropertyValueTypes.PropValType_Container);
			PropObj sub = Of(subProperty);
			if (sub.parent != null)
				sub = sub.Copy();
			container.Add(sub, index);
			container.Renumber();
		}

		public int GetNumSubProperties(string lookupString)
		{
			return Get(lookupString).Items.Count;
		}

		public PropertyObject GetNthSubProperty(string lookupString, int index, OptionsValue options)
		{
			List<PropObj> list = Get(lookupString).Items;
			if (index < 0 || index >= list.Count)
				throw Errors.Make(Errors.UnknownProperty, "Sub-property index out of range: " + index + ".");
			return list[index];
		}

		public string GetNthSubPropertyName(string lookupString, int index, OptionsValue options)
		{
			return GetNthSubProperty(lookupString, index, options).Name;
		}

		public void DeleteNthSubProperty(string lookupString, int index, OptionsValue options)
		{
			PropObj p = (PropObj)GetNthSubProperty(lookupString, index, options);
			p.parent.items.Remove(p);
			p.parent.Renumber();
			p.parent = null;
		}

		public int GetSubPropertyIndex(string lookupString, OptionsValue options, string subPropertyName)
		{
			return Get(lookupString).Items.FindIndex(x => string.Equals(x.name, subPropertyName, StringComparison.OrdinalIgnoreCase));
		}

		public void SetSubPropertyIndex(string lookupString, OptionsValue options, string subPropertyName, int newIndex)
		{
			PropObj container = Get(lookupString).Target;
			PropObj p = container.Child(subPropertyName);
			if (p == null)
				throw Errors.Make(Errors.UnknownProperty, "Unknown variable or property name '" + subPropertyName + "'.");
			container.items.Remove(p);
			container.items.Insert(Math.Max(0, Math.Min(newIndex, container.items.Count)), p);
		}

		public PropertyObject Clone(string lookupString, OptionsValue options)
		{
			PropObj c = Get(lookupString).Copy();
			c.isTypeDefinition = false;
			return c;
		}

		public bool IsEqualTo(PropertyObject other, OptionsValue options)
		{
			if (other == null || !SameAs(Of(other)))
				return false;
			// The attributes count too, as when a session variable's information (kept in its attributes) is edited;
			// not when the values alone are compared (0x2000000).
			if ((options & 0x2000000) != 0)
				return true;
			PropObj a = Target.attributes, b = Of(other).Target.attributes;
			return a == null || a.items.Count == 0 ? b == null || b.items.Count == 0 : b != null && a.SameAs(b);
		}

		public string GetLocation(PropertyObject relativeTo)
		{
			return GetLocation(relativeTo, false);
		}

		// With names, a step is named in its group (Main.Step1) rather than by its offset (Main[0]).
		internal string GetLocation(PropertyObject relativeTo, bool withNames)
		{
			PropObj top = relativeTo == null ? null : Of(relativeTo).Target;
			List<string> parts = new List<string>();
			for (PropObj p = this; p != null && p != top; p = p.parent)
			{
				// Relative to a context, a path starts at the alias that stands for one of the ancestors (Locals, Step ...).
				PropObj viaAlias = top == null || top.items == null ? null : top.items.FirstOrDefault(c => c.alias != null && c.Target == p);
				if (viaAlias != null)
				{
					parts.Insert(0, viaAlias.name);
					break;
				}
				if (p.parent == null)
					break;
				parts.Insert(0, p.parent.IsSequenceList || p.parent.IsStepGroup && !withNames || p.IsArrayElement() ? "[" + p.parent.Items.IndexOf(p) + "]" : p.name);
			}
			StringBuilder sb = new StringBuilder();
			foreach (string part in parts)
			{
				if (sb.Length > 0 && !part.StartsWith("["))
					sb.Append('.');
				sb.Append(part);
			}
			return sb.ToString();
		}

		public bool IsAliasObject(string lookupString, OptionsValue options)
		{
			return Get(lookupString).alias != null;
		}

		public bool IsArrayElement()
		{
			return parent != null && parent.valueType == PropertyValueTypes.PropValType_Array;
		}

		public bool ContainsTypeInstance(string lookupString, OptionsValue options, string typeName)
		{
			return Walk(Get(lookupString)).Any(p => p.Target.typeName == typeName);
		}

		internal static IEnumerable<PropObj> Walk(PropObj root)
		{
			yield return root;
			if (root.Target.items != null)
				foreach (PropObj child in root.Target.items.ToList())
					foreach (PropObj p in Walk(child))
						yield return p;
		}

		// ---- typed values
		public string GetValString(string lookupString, OptionsValue options = default(OptionsValue))
		{
			PropObj p = Get(lookupString).Target;
			switch (p.valueType)
			{
				case PropertyValueTypes.PropValType_String:
					return p.text;
				case PropertyValueTypes.PropValType_Enum:
					return EnumeratorNames(p) ?? p.number.ToString("R", CultureInfo.InvariantCulture);
				case PropertyValueTypes.PropValType_Number:
					return p.number.ToString("R", CultureInfo.InvariantCulture);
				case PropertyValueTypes.PropValType_Boolean:
					return p.boolean ? "True" : "False";
				case PropertyValueTypes.PropValType_Unknown:
					// The value of an empty expression.
					return "";
				default:
					throw Errors.Make(Errors.TypeMismatch, "Unexpected type: '" + lookupString + "' is not a string.");
			}
		}

		// DoNothingIfExists: a setter leaves a property that is there already as it is.
		bool KeepsExisting(string lookupString, OptionsValue options)
		{
			return (options & (int)PropertyOptions.PropOption_DoNothingIfExists) != 0 && Find(lookupString) != null;
		}

		public void SetValString(string lookupString, OptionsValue options, string newValue)
		{
			if (KeepsExisting(lookupString, options))
				return;
			PropObj p = GetForSet(lookupString, options, PropertyValueTypes.PropValType_String);
			double number;
			if (p.Target.valueType == PropertyValueTypes.PropValType_Enum && EnumeratorValue(p.Target, newValue, out number))
				p.Value = number;
			else
				p.Value = newValue;
		}

		// An enumeration's value by name: an enumerator is named by its own name; another value by the enumerator
		// of that value, or for a flags enumeration by the enumerators of its bits joined by '|'; null if none fits.
		static string EnumeratorNames(PropObj p)
		{
			if (p.parent != null && p.parent.name == "Enumerators" && p.parent.parent == null)
				return p.name;
			List<PropObj> list = ((PropObj)p.Enumerators).items;
			PropObj exact = list.Find(e => e.Target.number == p.number);
			if (exact != null || !IsFlags(p))
				return exact == null ? null : exact.name;
			long bits = (long)p.number;
			List<PropObj> set = list.FindAll(e => e.Target.number != 0 && ((long)e.Target.number & ~bits) == 0);
			return set.Count == 0 || set.Aggregate(0L, (b, e) => b | (long)e.Target.number) != bits ? null : string.Join("|", set.Select(e => e.name));
		}

		static bool IsFlags(PropObj p)
		{
			PropObj def = p.Definition ?? p;
			return def.attributes != null && def.attributes.Find("TestStand.Enum.IsFlags") != null && def.attributes.Get("TestStand.Enum.IsFlags").Target.boolean;
		}

		// The value of "Name" or "A|B" (flags): false if a name is no enumerator's.
		static bool EnumeratorValue(PropObj p, string names, out double number)
		{
			long bits = 0;
			number = 0;
			foreach (string name in names.Split('|'))
			{
				PropObj e = ((PropObj)p.Enumerators).items.Find(x => x.name == name.Trim());
				if (e == null)
					return false;
				number = e.Target.number;
				bits |= (long)number;
			}
			if (names.Contains("|"))
				number = bits;
			return true;
		}

		public double GetValNumber(string lookupString, OptionsValue options)
		{
			PropObj p = Get(lookupString).Target;
			if (p.valueType == PropertyValueTypes.PropValType_Number || p.valueType == PropertyValueTypes.PropValType_Enum)
				return p.number;
			if (p.valueType == PropertyValueTypes.PropValType_Boolean)
				return p.boolean ? 1 : 0;
			throw Errors.Make(Errors.TypeMismatch, "Unexpected type: '" + lookupString + "' is not a number.");
		}

		public void SetValNumber(string lookupString, OptionsValue options, double newValue)
		{
			if (KeepsExisting(lookupString, options))
				return;
			GetForSet(lookupString, options, PropertyValueTypes.PropValType_Number).Value = newValue;
		}

		public bool GetValBoolean(string lookupString, OptionsValue options = default(OptionsValue))
		{
			PropObj p = Get(lookupString).Target;
			if (p.valueType == PropertyValueTypes.PropValType_Boolean)
				return p.boolean;
			if (p.valueType == PropertyValueTypes.PropValType_Number)
				return p.number != 0;
			throw Errors.Make(Errors.TypeMismatch, "Unexpected type: '" + lookupString + "' is not a Boolean.");
		}

		public void SetValBoolean(string lookupString, OptionsValue options, bool newValue)
		{
			if (KeepsExisting(lookupString, options))
				return;
			GetForSet(lookupString, options, PropertyValueTypes.PropValType_Boolean).Value = newValue;
		}

		public long GetValInteger64(string lookupString, OptionsValue options)
		{
			return (long)GetValNumber(lookupString, options);
		}

		public void SetValInteger64(string lookupString, OptionsValue options, long newValue)
		{
			if (KeepsExisting(lookupString, options))
				return;
			PropObj p = GetForSet(lookupString, options, PropertyValueTypes.PropValType_Number);
			// The value goes into the node's double field, so an integer larger than 2^53 in
			// magnitude is rounded here, and GetValInteger64 reads it back from that double.
			// TestStand keeps a number of the Int64 representation as an exact 64-bit integer.
			p.Value = newValue;
			p.representation = PropertyRepresentations.Int64;
		}

		public ulong GetValUnsignedInteger64(string lookupString, OptionsValue options)
		{
			return (ulong)GetValNumber(lookupString, options);
		}

		public void SetValUnsignedInteger64(string lookupString, OptionsValue options, ulong newValue)
		{
			if (KeepsExisting(lookupString, options))
				return;
			PropObj p = GetForSet(lookupString, options, PropertyValueTypes.PropValType_Number);
			// As with SetValInteger64, the unsigned value is held as a double in this stub. An
			// integer above 2^53 comes back rounded, unlike in TestStand, where a UInt64 number
			// keeps all 64 bits.
			p.Value = newValue;
			p.representation = PropertyRepresentations.UInt64;
		}

		public object GetValInterface(string lookupString, OptionsValue options)
		{
			PropObj p = Get(lookupString).Target;
			if (p.valueType != PropertyValueTypes.PropValType_Reference)
				throw Errors.Make(Errors.TypeMismatch, "Unexpected type: '" + lookupString + "' is not an object reference.");
			return p.reference;
		}

		public void SetValInterface(string lookupString, OptionsValue options, object newValue)
		{
			if (KeepsExisting(lookupString, options))
				return;
			GetForSet(lookupString, options, PropertyValueTypes.PropValType_Reference).Value = newValue;
		}

		public object GetValVariant(string lookupString, OptionsValue options)
		{
			return Get(lookupString).Value;
		}

		public void SetValVariant(string lookupString, OptionsValue options, object newValue)
		{
			if (KeepsExisting(lookupString, options))
				return;
			GetForSet(lookupString, options, PropertyValueTypes.PropValType_Unknown).Value = newValue;
		}

		public byte[] GetValBinary(string lookupString, OptionsValue options)
		{
			PropObj p = Get(lookupString).Target;
			if (p.valueType == PropertyValueTypes.PropValType_String)
				return Convert.FromBase64String(p.text);
			return p.reference as byte[] ?? new byte[0];
		}

		public void SetValBinary(string lookupString, OptionsValue options, byte[] newValue)
		{
			if (KeepsExisting(lookupString, options))
				return;
			GetForSet(lookupString, options, PropertyValueTypes.PropValType_String).Value = Convert.ToBase64String(newValue ?? new byte[0]);
		}

		public string GetValStringByOffset(int arrayOffset, OptionsValue options = default(OptionsValue))
		{
			return GetPropertyObjectByOffset(arrayOffset, options).GetValString("", options);
		}

		public void SetValStringByOffset(int arrayOffset, OptionsValue options, string newValue)
		{
			Element(arrayOffset, options).Value = newValue;
		}

		public void SetValBooleanByOffset(int arrayOffset, OptionsValue options, bool newValue)
		{
			Element(arrayOffset, options).Value = newValue;
		}

		public object GetValVariantByOffset(int arrayOffset, OptionsValue options)
		{
			return ((PropObj)GetPropertyObjectByOffset(arrayOffset, options)).Value;
		}

		public void SetValVariantByOffset(int arrayOffset, OptionsValue options, object newValue)
		{
			Element(arrayOffset, options).Value = newValue;
		}

		PropObj Element(int arrayOffset, OptionsValue options)
		{
			// With InsertIfMissing a setter by offset puts a new element at the offset (callers keep most-recent-first lists so).
			if ((options & (int)PropertyOptions.PropOption_InsertIfMissing) != 0)
			{
				if (arrayOffset >= Items.Count)
					SetCount(arrayOffset + 1);
				else
					InsertElements(arrayOffset, 1, 0);
			}
			return (PropObj)GetPropertyObjectByOffset(arrayOffset, options);
		}

		public string GetFormattedValue(string lookupString, OptionsValue options, string formatString = "", bool useValueFormatIfDefined = false, string separator = "")
		{
			PropObj p = Get(lookupString).Target;
			if (p.valueType == PropertyValueTypes.PropValType_Array)
				return "{" + string.Join(string.IsNullOrEmpty(separator) ? "," : separator, p.items.Select(x => x.GetFormattedValue("", options, formatString, useValueFormatIfDefined, separator))) + "}";
			if (p.valueType == PropertyValueTypes.PropValType_Container)
				return "";
			if (p.valueType != PropertyValueTypes.PropValType_Number)
				return p.valueType == PropertyValueTypes.PropValType_String ? p.text : Convert.ToString(p.Value, CultureInfo.InvariantCulture);
			string format = useValueFormatIfDefined && p.numericFormat.Length > 0 ? p.numericFormat : formatString;
			return FormatNumber(p.number, format);
		}

		// C-style numeric formats: %d, %x, %o, %b (binary), %.Nf, %.Ng, %e, with # prefixing 0x, 0 or 0b;
		// anything else gives the shortest exact form.
		internal static string FormatNumber(double value, string format)
		{
			System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(format ?? "", @"%([-+ 0#]*)\d*(?:\.(\d+))?([dixXobfFgGeE])");
			if (!m.Success)
				return value.ToString("R", CultureInfo.InvariantCulture);
			string digits = m.Groups[2].Value;
			bool prefix = m.Groups[1].Value.Contains("#");
			string result;
			switch (m.Groups[3].Value)
			{
				case "d":
				case "i":
					result = ((long)Math.Round(value)).ToString(CultureInfo.InvariantCulture);
					break;
				case "x":
				case "X":
					result = (prefix ? "0x" : "") + ((long)value).ToString(m.Groups[3].Value, CultureInfo.InvariantCulture);
					break;
				case "o":
				case "b":
					result = (prefix ? (m.Groups[3].Value == "b" ? "0b" : "0") : "") + Convert.ToString((long)value, m.Groups[3].Value == "b" ? 2 : 8);
					break;
				case "f":
				case "F":
					result = value.ToString("F" + (digits.Length > 0 ? digits : "6"), CultureInfo.InvariantCulture);
					break;
				case "e":
				case "E":
					result = value.ToString((digits.Length > 0 ? "0." + new string('0', int.Parse(digits)) : "0.000000") + "e+00", CultureInfo.InvariantCulture);
					break;
				default:
					result = value.ToString("G" + (digits.Length > 0 ? digits : "6"), CultureInfo.InvariantCulture);
					break;
			}
			return format.Substring(0, m.Index) + result + format.Substring(m.Index + m.Length);
		}

		// ---- arrays
		public int GetNumElements()
		{
			return Target.valueType == PropertyValueTypes.PropValType_Array || IsSequenceList || IsStepGroup || Target.fieldsAsElements ? Target.items.Count : 0;
		}

		// A sequence file's Seq holds its sequences by name, and answers the array calls as the engine's array of sequences does.
		internal bool IsSequenceList { get { PropObj t = Target; return t.name == "Seq" && t.items != null && t.items.Count > 0 && t.items.All(x => x is SequenceObj); } }

		// A sequence's step groups hold their steps by name, and answer the array calls as the engine's arrays of steps do.
		internal bool IsStepGroup { get { PropObj t = Target; return t.parent is SequenceObj && (t.name == "Main" || t.name == "Setup" || t.name == "Cleanup"); } }

		public void SetNumElements(int numElements, OptionsValue options)
		{
			SetCount(numElements);
		}

		public void InsertElements(int arrayOffset, int numElementsToInsert, OptionsValue options)
		{
			for (int i = 0; i < numElementsToInsert; i++)
				Add(NewElement(), arrayOffset + i);
			Renumber();
		}

		public void DeleteElements(int arrayOffset, int numElementsToDelete, OptionsValue options = default(OptionsValue))
		{
			List<PropObj> list = Items;
			list.RemoveRange(arrayOffset, Math.Min(numElementsToDelete, list.Count - arrayOffset));
			Renumber();
		}

		public void GetDimensions(string lookupString, OptionsValue options, out string lowerBounds, out string upperBounds, out int numElements, out PropertyValueTypes elementType)
		{
			PropObj p = Get(lookupString).Target;
			numElements = p.GetNumElements();
			// The lower bound is always reported as "[0]" with one dimension. TestStand reports
			// the array's own bounds, which may start above zero or have several dimensions, such
			// as "[1][0]".
			lowerBounds = "[0]";
			upperBounds = "[" + (numElements - 1) + "]";
			elementType = p.prototype != null ? p.prototype.valueType : PropertyValueTypes.PropValType_Number;
		}

		public void SetDimensions(string lookupString, OptionsValue options, string lowerBounds, string upperBounds)
		{
			int count = 1;
			List<string> lower = Split(lowerBounds), upper = Split(upperBounds);
			// The bounds are multiplied into one flat element count: lower "[0][0]" and upper
			// "[2][3]" give 3 * 4 = 12 elements in a one-dimensional list. TestStand keeps the two
			// dimensions and their lower bounds.
			for (int i = 0; i < upper.Count; i++)
				count *= int.Parse(upper[i].Trim('[', ']'), CultureInfo.InvariantCulture) - (i < lower.Count ? int.Parse(lower[i].Trim('[', ']'), CultureInfo.InvariantCulture) : 0) + 1;
			GetForSet(lookupString, options, PropertyValueTypes.PropValType_Array).SetCount(upper.Count == 0 ? 0 : Math.Max(0, count));
		}

		public string GetArrayIndex(string lookupString, OptionsValue options, int arrayOffset)
		{
			// The offset is written back as a single zero-based index. TestStand turns the offset
			// into an index string through the array's lower bounds and dimensions, so offset 5 of
			// a 3x4 array is "[1][1]".
			return "[" + arrayOffset + "]";
		}

		public int GetArrayOffset(string lookupString, OptionsValue options, string arrayIndex)
		{
			// A single index is parsed as the offset, and no lower bound is subtracted. In
			// TestStand, the offset is worked out from the array's bounds and from every dimension
			// in the string.
			return int.Parse((arrayIndex ?? "").Trim().Trim('[', ']'), CultureInfo.InvariantCulture);
		}

		// ---- flags and types
		public int GetFlags(string lookupString, OptionsValue options)
		{
			return Get(lookupString).flags;
		}

		public void SetFlags(string lookupString, OptionsValue options, int flags)
		{
			Get(lookupString).flags = flags;
		}

		public int GetTypeFlags(string lookupString, OptionsValue options)
		{
			PropObj def = Get(lookupString).Definition;
			return def != null ? def.flags : 0;
		}

		public int GetInstanceDefaultFlags(string lookupString, OptionsValue options)
		{
			return GetTypeFlags(lookupString, options);
		}

		public int GetInstanceOverrideFlags(string lookupString, OptionsValue options)
		{
			return GetFlags(lookupString, options) & ~GetTypeFlags(lookupString, options);
		}

		public PropertyValueTypes GetType(string lookupString, OptionsValue options, out bool isObject, out bool isArray, out string typeName)
		{
			PropObj p = Get(lookupString).Target;
			isArray = p.valueType == PropertyValueTypes.PropValType_Array;
			PropObj e = isArray && p.prototype != null ? p.prototype : p;
			// Every property is an object but an element of an array of numbers, strings or Booleans, a value in the array.
			isObject = p.parent == null || p.parent.valueType != PropertyValueTypes.PropValType_Array || p.valueType == PropertyValueTypes.PropValType_Container || p.valueType == PropertyValueTypes.PropValType_Reference;
			typeName = e.typeName;
			return isArray && p.prototype == null ? PropertyValueTypes.PropValType_Number : e.valueType;
		}

		public string GetTypeDisplayString(string lookupString, OptionsValue options)
		{
			return new PropType(Get(lookupString).Target).DisplayString;
		}

		public void GetDisplayNames(string lookupString, OptionsValue options, out string displayName, out string valueDisplayString)
		{
			displayName = Get(lookupString).Name;
			PropObj p = Get(lookupString).Target;
			valueDisplayString = p.valueType == PropertyValueTypes.PropValType_Container ? "" : p.valueType == PropertyValueTypes.PropValType_Enum ? p.GetValString("", 0) : p.GetFormattedValue("", 0, "", true, ",");
		}

		public TypeDefinition GetTypeDefinition(string lookupString = "", OptionsValue options = default(OptionsValue))
		{
			// A type definition is the end of the chain: it has no definition above it.
			PropObj p = Get(lookupString);
			return p.Target.isTypeDefinition ? null : p.Definition;
		}

		public PropertyObject GetRootTypeDefinition()
		{
			return Definition;
		}

		public PasswordProtections GetTypeDefinitionProtection()
		{
			return PasswordProtections.kPwProtectNone;
		}

		public bool EnumIsValid()
		{
			PropObj t = Target;
			return t.enumerators == null || t.enumerators.items.Any(x => x.Target.number == t.number);
		}

		// Takes the enumerators as the enumerators dialog gives them: elements with EnumeratorName and EnumeratorValue,
		// attributes (flags, strict) for the type; the type definition changes, and each of its enumerators is an
		// enumeration value named by the enumerator.
		public bool UpdateEnumerators(PropertyObject enumerators)
		{
			PropObj t = Definition ?? Target;
			PropObj given = Of(enumerators);
			PropObj e = new PropObj(PropertyValueTypes.PropValType_Array, "Enumerators");
			foreach (PropObj item in given.items)
				e.Add(new PropObj(PropertyValueTypes.PropValType_Enum, item.GetValString("EnumeratorName", 0)) { number = item.GetValNumber("EnumeratorValue", 0) }, -1);
			foreach (string flag in new[] { "TestStand.Enum.IsFlags", "TestStand.Enum.IsStrict" })
				if (given.attributes != null && given.attributes.Find(flag) != null)
					t.OwnAttributes().SetValBoolean(flag, (int)PropertyOptions.PropOption_InsertIfMissing, given.attributes.GetValBoolean(flag, 0));
			bool changed = t.enumerators == null || !t.enumerators.SameAs(e);
			t.enumerators = e;
			// The enumerators' own "TestStand.Enum" attributes (IsFlags, IsStrict) become the type's.
			PropObj settings = e.attributes == null ? null : e.attributes.Find("TestStand.Enum");
			if (settings != null)
			{
				PropObj old = t.OwnAttributes().Find("TestStand.Enum");
				changed |= old == null || !old.SameAs(settings);
				t.OwnAttributes().SetPropertyObject("TestStand.Enum", (int)PropertyOptions.PropOption_InsertIfMissing, settings);
			}
			return changed;
		}

		public string ValidateNewName(string newName, bool isArrayElement, out bool isValid)
		{
			isValid = !string.IsNullOrEmpty(newName) && (isArrayElement || (!char.IsDigit(newName[0]) && newName.All(c => char.IsLetterOrDigit(c) || c == '_')));
			if (!isValid)
				return "'" + newName + "' is not a valid name.";
			// A container holds no two properties of one name.
			isValid = isArrayElement || parent == null || !parent.IsContainer || !parent.Items.Any(x => x != this && string.Equals(x.name, newName, StringComparison.OrdinalIgnoreCase));
			return isValid ? "" : "'" + newName + "' already exists.";
		}

		public string ValidateNewSubPropertyName(string newName, bool allowDuplicates, out bool isValid)
		{
			string error = ValidateNewName(newName, false, out isValid);
			if (isValid && !allowDuplicates && Child(newName) != null)
			{
				isValid = false;
				error = "'" + newName + "' already exists.";
			}
			return error;
		}

		public string GetExpressionForProperty()
		{
			PropObj p = Target;
			switch (p.valueType)
			{
				case PropertyValueTypes.PropValType_String:
					return ExpressionParser.Quote(p.text);
				case PropertyValueTypes.PropValType_Boolean:
					return p.boolean ? "True" : "False";
				case PropertyValueTypes.PropValType_Number:
				case PropertyValueTypes.PropValType_Enum:
					return p.number.ToString("R", CultureInfo.InvariantCulture);
				case PropertyValueTypes.PropValType_Array:
					return "{" + string.Join(", ", p.items.Select(x => x.GetExpressionForProperty())) + "}";
				default:
					return "";
			}
		}

		public PropertyObject EvaluateEx(string expression, int evaluationOptions)
		{
			return ExpressionParser.Evaluate(expression, this, (evaluationOptions & (int)EvaluationOptions.EvalOption_DoNotAlterValues) == 0);
		}

		// Searches names (element 1), comments (2) and string values (4) under the lookup; a match's path is
		// relative to this object, with sequences and steps by index. With the expression option (0x800) a hit
		// is classed in UserData as a rename needs it: a whole lookup in an expression is a direct reference
		// (1), one in a string literal a string literal (4), one in a comment a comment (8); a hit inside a
		// longer name is no match.
		public SearchResults Search(string lookupString, string searchString, int searchOptions, int filterOptions, int elementsToSearch, object limitToAdapters, string[] limitToNamedTypes, object reserved, string[] locationsToExclude)
		{
			PropObj root = Get(lookupString);
			bool expressions = (searchOptions & 0x800) != 0;
			SearchResultsObj results = new SearchResultsObj();
			foreach (PropObj p in Walk(root))
			{
				string path = p.IndexedLocation(this);
				if (locationsToExclude != null && locationsToExclude.Any(x => path.StartsWith(x, StringComparison.OrdinalIgnoreCase)))
					continue;
				if ((elementsToSearch & 1) != 0 && p != root)
					results.AddHits(path, p.name, searchString, 1, false);
				if ((elementsToSearch & 2) != 0)
					results.AddHits(path, p.Target.comment, searchString, 2, expressions);
				if ((elementsToSearch & 4) != 0 && p.Target.valueType == PropertyValueTypes.PropValType_String)
					results.AddHits(path, p.Target.text, searchString, 4, expressions);
			}
			return results;
		}

		// The location relative to top, with the children of sequences' step groups and of the file's
		// sequence list written as indexes, as the engine's search paths are.
		internal string IndexedLocation(PropObj top)
		{
			string path = "";
			for (PropObj p = this; p != null && p != top && p.parent != null; p = p.parent)
			{
				string part = p is SequenceObj || p is StepObj || p.IsArrayElement() ? "[" + p.parent.items.IndexOf(p) + "]" : p.name;
				path = part + (path.Length == 0 || path.StartsWith("[") ? "" : ".") + path;
			}
			return path;
		}

		public string GetXML()
		{
			return XmlForm.Write(this);
		}

		public void SetXML(string xml, OptionsValue options, TypeConflictHandlerTypes handlerType)
		{
			PropObj read = XmlForm.Read(xml);
			string keep = name;
			CopyFrom(read);
			name = keep;
		}

		// The engine's own dialogs can't be shown here: each answers as if the user cancelled.
		public bool DisplayArrayBoundsDialog(string dlgTitle, OptionsValue options) { return false; }
		public bool DisplayAttributesDialog(string dlgTitle, PropertyObjectFile file, OptionsValue options) { return false; }
		public bool DisplayEditNumericFormatDialog(string dlgTitle, out bool modified, OptionsValue options) { modified = false; return false; }
		public int DisplayFlagsDialog(string dlgTitle, OptionsValue options) { return 0; }
		public int DisplayPropertiesDialog(string dlgTitle, PropertyObjectFile file, OptionsValue options) { return 0; }

		public PropertyObject AsPropertyObject()
		{
			return this;
		}
	}

	// The type of a node: value type, representation, named type, element type of arrays.
	internal class PropType : PropertyObjectType, ArrayDimensions
	{
		readonly PropObj p;

		internal PropType(PropObj p)
		{
			this.p = p.Target;
		}

		public PropertyValueTypes ValueType { get { return p.IsSequenceList || p.IsStepGroup ? PropertyValueTypes.PropValType_Array : p.valueType; } }
		public PropertyRepresentations Representation
		{
			get { return p.valueType == PropertyValueTypes.PropValType_Number || p.valueType == PropertyValueTypes.PropValType_Enum ? p.representation : PropertyRepresentations.None; }
			set { p.representation = value; }
		}
		public string TypeName { get { return p.typeName; } }
		public bool IsObject { get { return p.valueType == PropertyValueTypes.PropValType_Reference; } }
		public string ClassName { get { return p.reference == null ? "" : p.reference.GetType().Name; } }
		public PropertyObjectType ElementType { get { return p.prototype == null ? null : new PropType(p.prototype); } }
		public ArrayDimensions ArrayDimensions { get { return this; } }

		public string DisplayString
		{
			get
			{
				if (p.valueType == PropertyValueTypes.PropValType_Array)
					return "Array of " + (p.prototype == null ? "Number" : new PropType(p.prototype).DisplayString);
				// A named type shows its kind after the name, e.g. "Path (String)".
				if (p.typeName.Length > 0)
					return p.typeName + " (" + Kind(p.valueType) + ")";
				return Kind(p.valueType);
			}
		}

		static string Kind(PropertyValueTypes valueType)
		{
			{
				switch (valueType)
				{
					case PropertyValueTypes.PropValType_Number:
						return "Number";
					case PropertyValueTypes.PropValType_String:
						return "String";
					case PropertyValueTypes.PropValType_Boolean:
						return "Boolean";
					case PropertyValueTypes.PropValType_Reference:
						return "Object Reference";
					case PropertyValueTypes.PropValType_Enum:
						return "Enumeration";
					case PropertyValueTypes.PropValType_Container:
						return "Container";
					default:
						return "";
				}
			}
		}

		public bool IsEqualTo(PropertyObjectType other, int options)
		{
			return other != null && other.ValueType == ValueType && other.TypeName == TypeName && (ValueType != PropertyValueTypes.PropValType_Number || other.Representation == Representation);
		}

		public int[] GetLowerBounds()
		{
			// Every array is treated as one-dimensional with a lower bound of 0. TestStand gives
			// one entry per dimension with the array's real lower bounds.
			return new[] { 0 };
		}

		public int[] GetUpperBounds()
		{
			return new[] { p.GetNumElements() - 1 };
		}

		public int[] GetDimensionsSizes()
		{
			return new[] { p.GetNumElements() };
		}

		public void SetBounds(int[] lowerBounds, int[] upperBounds)
		{
			// As in SetDimensions, the bounds are flattened into one element count: lower {1} and
			// upper {5} give 5 elements counted from 0. TestStand keeps the lower bound of 1 and
			// every dimension.
			int count = 1;
			for (int i = 0; i < upperBounds.Length; i++)
				count *= upperBounds[i] - lowerBounds[i] + 1;
			p.SetCount(Math.Max(0, count));
		}
	}
}
