// Stand-in for the engine's module adapters API (can't be had here): adapter objects keep their data on the step's property tree.
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.Interop.AdapterAPI
{
	internal static class Store
	{
		const int Insert = (int)PropertyOptions.PropOption_InsertIfMissing;

		// Error codes the callers test: no VI runtime, no VI server, GVI not loadable, no GVI runtime.
		internal const int NoVIRuntime = -17338, NoLabVIEWServer = -18001, GviNotLoadable = -18521, NoNXGRuntime = -18525, NotLoadable = -17000;

		internal static T Get<T>(PropertyObject po, string path, T fallback = default(T))
		{
			if (po == null || !po.Exists(path, 0))
				return fallback;
			Type t = typeof(T);
			if (t == typeof(string))
				return (T)(object)po.GetValString(path, 0);
			if (t == typeof(bool))
				return (T)(object)po.GetValBoolean(path, 0);
			double n = po.GetValNumber(path, 0);
			return t.IsEnum ? (T)Enum.ToObject(t, (long)n) : (T)Convert.ChangeType(n, t);
		}

		internal static void Put(PropertyObject po, string path, object value)
		{
			int dot = path.LastIndexOf('.');
			if (dot > 0)
				Container(po, path.Substring(0, dot));
			if (value is string s)
				po.SetValString(path, Insert, s);
			else if (value is bool b)
				po.SetValBoolean(path, Insert, b);
			else
				po.SetValNumber(path, Insert, Convert.ToDouble(value));
		}

		// The container at a dotted path, made (with the containers above it) when missing.
		internal static PropertyObject Container(PropertyObject po, string path, bool array = false)
		{
			for (int dot = path.IndexOf('.'); dot > 0; dot = path.IndexOf('.', dot + 1))
				if (!po.Exists(path.Substring(0, dot), 0))
					po.NewSubProperty(path.Substring(0, dot), PropertyValueTypes.PropValType_Container, false, "", 0);
			if (!po.Exists(path, 0))
				po.NewSubProperty(path, PropertyValueTypes.PropValType_Container, array, "", 0);
			return po.GetPropertyObject(path, 0);
		}

		// What the editor reads as the engine's additional results (a parameter's Input and Output results, a .NET call's
		// AdditionalResult listing the parameter results it logs): containers under path made into result objects.
		internal static void Results(PropertyObject po, string path, params string[] names)
		{
			PropObj owner = PropObj.Of(path.Length > 0 ? Container(po, path) : po).Target;
			foreach (string name in names)
			{
				int i = owner.Items.FindIndex(p => p.name == name);
				ResultObj result = i < 0 ? ResultObj.New(name, null) : ResultObj.At(owner, i, null);
				if (i < 0)
					owner.Add(result, -1);
				// Stored, as the editor reads its flags; a new one is not logged.
				result.CheckedState = i < 0 ? CheckedStates.CS_False : result.CheckedState;
			}
		}

		internal static string Absolute(string path, string baseDir)
		{
			if (string.IsNullOrEmpty(path) || System.IO.Path.IsPathRooted(path) || string.IsNullOrEmpty(baseDir))
				return path ?? "";
			return System.IO.Path.GetFullPath(System.IO.Path.Combine(baseDir, path));
		}

		internal static COMException NotHere(string what, int code = NotLoadable)
		{
			return new COMException(what + " is not loadable here: the program it needs does not run on this machine.", code);
		}
	}

	// A property of the tree seen as an adapter object (a call, a parameter ...): an alias of the property, so every
	// PropertyObject member works on it, keeping its settings as subproperties named after the members.
	internal abstract class Node : PropObj, PropertyObject
	{
		static readonly ConditionalWeakTable<PropertyObject, Node> views = new ConditionalWeakTable<PropertyObject, Node>();
		protected readonly PropertyObject Po;

		protected Node(PropertyObject po) : base(PropertyValueTypes.PropValType_Container)
		{
			Po = po;
			alias = Of(po);
		}

		internal static T View<T>(PropertyObject po, Func<PropertyObject, T> make) where T : Node
		{
			if (po == null || po is T)
				return po as T;
			return (T)views.GetValue(po, p => make(p));
		}

		// The adapter object of a type (made with its constructor taking the property) for a property.
		internal static T View<T>(PropertyObject po) where T : Node
		{
			return (T)View(po, typeof(T));
		}

		internal static Node View(PropertyObject po, Type type)
		{
			const BindingFlags ctor = BindingFlags.NonPublic | BindingFlags.Instance;
			return View(po, p => (Node)Activator.CreateInstance(type, ctor, null, new object[] { p }, null));
		}

		public PropertyObject AsPropertyObject()
		{
			return this;
		}

		public override string Name
		{
			get { return Po.Name; }
			set { Po.Name = value; }
		}

		// The parent, as the engine's: a parameter's is its array, whose parent is the call or parent parameter.
		PropertyObject PropertyObject.Parent
		{
			get { return Po.Parent; }
		}

		bool PropertyObject.IsArrayElement()
		{
			return Po.IsArrayElement();
		}

		PropertyObject PropertyObject.Clone(string lookupString, OptionsValue options)
		{
			return Po.Clone(lookupString, options);
		}

		string PropertyObject.GetLocation(PropertyObject relativeTo)
		{
			return Po.GetLocation(relativeTo);
		}

		protected T G<T>(T fallback = default(T), [CallerMemberName] string member = null)
		{
			return Store.Get(Po, FieldOf(member), fallback);
		}

		protected void P(object value, [CallerMemberName] string member = null)
		{
			Store.Put(Po, FieldOf(member), value);
		}

		static readonly string[] NoFields = new string[0];

		// Pairs of member and the engine's field (sub-property) that keeps it, where the names differ; a pair with an
		// empty member names a field that the editor checks (its flags) and no member reads.
		protected virtual string[] Fields
		{
			get { return NoFields; }
		}

		internal string FieldOf(string member)
		{
			string[] fields = Fields;
			for (int i = 0; i < fields.Length; i += 2)
				if (fields[i] == member)
					return fields[i + 1];
			return member;
		}

		// The engine's object has every field of its type: the missing ones get their defaults.
		protected void AddMissingFields()
		{
			string[] fields = Fields;
			for (int i = 0; i < fields.Length; i += 2)
				if (!Po.Exists(fields[i + 1], 0))
				{
					Type type = fields[i].Length > 0 ? typeof(double) : typeof(string);
					for (Type t = GetType(); t != typeof(Node) && fields[i].Length > 0; t = t.BaseType)
						type = t.GetProperty(fields[i], BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)?.PropertyType ?? type;
					if (type == typeof(string) || type == typeof(bool) || type.IsPrimitive || type.IsEnum)
						Store.Put(Po, fields[i + 1], type == typeof(string) ? "" : type == typeof(bool) ? (object)false : 0.0);
				}
		}

	}

	// An array property of the tree seen as a collection of adapter objects; the array is made on the first change.
	internal class NodeList : System.Collections.IEnumerable
	{
		readonly PropertyObject owner;
		readonly string path;
		readonly Func<PropertyObject, object> view;

		internal NodeList(PropertyObject owner, string path, Func<PropertyObject, object> view)
		{
			this.owner = owner;
			this.path = path;
			this.view = view;
		}

		PropertyObject Existing
		{
			get { return owner.Exists(path, 0) ? owner.GetPropertyObject(path, 0) : null; }
		}

		protected internal PropertyObject Array()
		{
			return Store.Container(owner, path, true);
		}

		public int Count
		{
			get { return Existing?.GetNumElements() ?? 0; }
		}

		protected object At(int index)
		{
			if (index < 0 || index >= Count)
				throw new ArgumentOutOfRangeException(nameof(index));
			return view(PropObj.Of(Existing).Target.items[index]);
		}

		// The element's adapter object, when the element is one of this list's.
		internal PropertyObject ViewOf(PropertyObject element)
		{
			PropertyObject array = Existing;
			return array != null && PropObj.Of(element).parent?.Target == PropObj.Of(array).Target ? view(element) as PropertyObject : null;
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
				yield return At(i);
		}

		public void Clear()
		{
			Existing?.SetNumElements(0, 0);
		}

		public void Delete(int index)
		{
			Array().DeleteElements(index, 1, 0);
		}

		public void DeleteAllAfterIndex(int index)
		{
			Array().SetNumElements(Math.Max(0, index + 1), 0);
		}

		public void Move(int from, int to)
		{
			PropertyObject array = Array(), moved = array.GetPropertyObjectByOffset(from, 0).Clone("", 0);
			array.DeleteElements(from, 1, 0);
			array.InsertElements(to, 1, 0);
			array.SetPropertyObjectByOffset(to, 0, moved);
		}

		// A new element at index (-1: at the end), with its settings.
		internal object Add(int index, params object[] settings)
		{
			PropertyObject array = Array();
			if (index < 0 || index > array.GetNumElements())
				index = array.GetNumElements();
			array.InsertElements(index, 1, 0);
			PropertyObject element = PropObj.Of(array).Target.items[index];
			object made = view(element);
			for (int i = 0; i < settings.Length; i += 2)
				Store.Put(element, made is Node ? ((Node)made).FieldOf((string)settings[i]) : (string)settings[i], settings[i + 1]);
			return made;
		}
	}
}
