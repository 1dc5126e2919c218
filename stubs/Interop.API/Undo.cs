// Stand-in for the engine's API (can't be had here): undo items and stacks, locations, additional results, search results, output messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace NationalInstruments.TestStand.Interop.API
{
	public interface IUndoItem
	{
		bool CanUndo { get; }
		bool CanRedo { get; }
		void Undo();
		void Redo();
		string UndoDescription { get; }
		string RedoDescription { get; }
		PropertyObjectFile EditedFile { get; }
		PropertyObject[] EditedObjects { get; }
		EditKinds UndoEditKind { get; }
		EditKinds RedoEditKind { get; }
		UndoStack UndoStack { get; set; }
		bool RefreshEnabled { get; set; }
		Locations PreEditLocations { get; }
		Locations PostEditLocations { get; }
		int PreEditChangeCount { get; }
		int PostEditChangeCount { get; }
	}

	public interface UndoItemCreator
	{
		void BeginEdit(PropertyObject objectToEdit);
		void BeginEditEx(PropertyObject objectToEdit, string lookupString);
		void BeginBatchEdit(PropertyObject[] objectsToEdit);
		void EndEdit();
		void EndBatchEdit();
		bool HaveEditsBeenMade { get; }
		IUndoItem CreateAndPostUndoItem(int options, ApplicationSites applicationSite = 0, object locationsUserData = null);
	}

	public interface UndoStack
	{
		UndoItems UndoItems { get; }
		void Push(IUndoItem undoItem);
		void Undo();
		void Redo();
		void AggregateTopUndoItems(int numItems, string description = null, Locations locations = null, object reserved = null);
	}

	public interface UndoItems
	{
		int Count { get; }
		IUndoItem this[int index] { get; }
		IUndoItem Remove(int index);
	}

	// Records the edited objects before and after the edit; undo and redo copy one state back into the objects.
	internal class UndoItemCreatorObj : UndoItemCreator
	{
		readonly EditKinds editKind;
		readonly PropertyObjectFile file;
		readonly string description;
		readonly List<PropObj> edited = new List<PropObj>();
		readonly List<PropObj> before = new List<PropObj>();
		readonly List<PropObj> after = new List<PropObj>();
		// Where each edited object sits (its container and its index there; none when outside a tree), before and after.
		readonly List<KeyValuePair<PropObj, int>> placeBefore = new List<KeyValuePair<PropObj, int>>();
		readonly List<KeyValuePair<PropObj, int>> placeAfter = new List<KeyValuePair<PropObj, int>>();
		int preChangeCount;
		internal Engine engine;

		internal UndoItemCreatorObj(EditKinds editKind, PropertyObjectFile file, string description)
		{
			this.editKind = editKind;
			this.file = file;
			this.description = description ?? "";
		}

		public void BeginEdit(PropertyObject objectToEdit)
		{
			BeginBatchEdit(new[] { objectToEdit });
		}

		/// <summary>
		/// The lookup string is ignored in this stub, so the whole object is recorded as with
		/// BeginEdit; in TestStand the lookup string names a sub-property of the object to edit.
		/// </summary>
		public void BeginEditEx(PropertyObject objectToEdit, string lookupString)
		{
			BeginEdit(objectToEdit);
		}

		public void BeginBatchEdit(PropertyObject[] objectsToEdit)
		{
			preChangeCount = file == null ? 0 : file.ChangeCount;
			foreach (PropertyObject o in objectsToEdit ?? new PropertyObject[0])
			{
				PropObj p = PropObj.Of(o).Target;
				edited.Add(p);
				before.Add(p.Copy());
				placeBefore.Add(Place(p));
			}
		}

		internal static KeyValuePair<PropObj, int> Place(PropObj p)
		{
			int index = p.parent == null || p.parent.items == null ? -1 : p.parent.items.IndexOf(p);
			return new KeyValuePair<PropObj, int>(index < 0 ? null : p.parent, index);
		}

		public void EndEdit()
		{
			EndBatchEdit();
		}

		public void EndBatchEdit()
		{
			after.Clear();
			after.AddRange(edited.Select(p => p.Copy()));
			placeAfter.Clear();
			placeAfter.AddRange(edited.Select(Place));
			if (HaveEditsBeenMade && file != null)
				file.IncChangeCount();
		}

		public bool HaveEditsBeenMade
		{
			get
			{
				for (int i = 0; i < edited.Count; i++)
					if (!edited[i].SameAs(i < after.Count ? after[i] : before[i]) || (i < after.Count && !after[i].SameAs(before[i])) || edited[i].name != before[i].name
						|| !Place(edited[i]).Equals(placeBefore[i]))
						return true;
				return false;
			}
		}

		public IUndoItem CreateAndPostUndoItem(int options, ApplicationSites applicationSite = 0, object locationsUserData = null)
		{
			if (after.Count == 0)
				EndBatchEdit();
			IUndoItem item = new UndoItemObj(editKind, file, description, edited.ToArray(), before.ToArray(), after.ToArray(), preChangeCount) { placeBefore = placeBefore.ToArray(), placeAfter = placeAfter.ToArray() };
			// Options 0 posts the item to the editor (onto its undo stack); 1 only creates it, for the caller to post or push.
			if ((options & 1) == 0 && engine != null)
				engine.PostUIMessage(null, null, UIMessageCodes.UIMsg_EditCommandExecuted, 0, "", item, true);
			return item;
		}
	}

	internal class UndoItemObj : IUndoItem
	{
		readonly EditKinds editKind;
		readonly PropertyObjectFile file;
		readonly string description;
		readonly PropObj[] edited, before, after;
		readonly int preChangeCount, postChangeCount;
		internal KeyValuePair<PropObj, int>[] placeBefore, placeAfter;
		bool undone;

		internal UndoItemObj(EditKinds editKind, PropertyObjectFile file, string description, PropObj[] edited, PropObj[] before, PropObj[] after, int preChangeCount)
		{
			this.editKind = editKind;
			this.file = file;
			this.description = description;
			this.edited = edited;
			this.before = before;
			this.after = after;
			this.preChangeCount = preChangeCount;
			postChangeCount = file == null ? 0 : file.ChangeCount;
			RefreshEnabled = true;
		}

		public bool CanUndo { get { return !undone; } }
		public bool CanRedo { get { return undone; } }

		public void Undo()
		{
			Apply(before, placeBefore);
			undone = true;
		}

		public void Redo()
		{
			Apply(after, placeAfter);
			undone = false;
		}

		void Apply(PropObj[] state, KeyValuePair<PropObj, int>[] places)
		{
			// The state's name too: undoing a rename gives the old name back; an object inserted or deleted goes back
			// out of or into its container.
			for (int i = 0; i < edited.Length; i++)
			{
				Restore(edited[i], state[i]);
				edited[i].name = state[i].name;
				KeyValuePair<PropObj, int> now = UndoItemCreatorObj.Place(edited[i]);
				if (now.Equals(places[i]))
					continue;
				if (now.Key != null)
				{
					now.Key.items.Remove(edited[i]);
					now.Key.Renumber();
				}
				edited[i].parent = null;
				if (places[i].Key != null)
				{
					places[i].Key.Add(edited[i], places[i].Value);
					places[i].Key.Renumber();
				}
			}
			if (file != null)
				file.IncChangeCount();
		}

		// Restores a state in place: a child at the same place with the same name stays the same object, so what
		// others hold of it (a later undo item's objects) stays in the tree.
		static void Restore(PropObj target, PropObj state)
		{
			List<PropObj> kept = target.items == null ? null : target.items.ToList();
			target.CopyFrom(state);
			for (int i = 0; kept != null && target.items != null && i < Math.Min(kept.Count, target.items.Count); i++)
				if (kept[i].name == target.items[i].name && kept[i].GetType() == target.items[i].GetType())
				{
					Restore(kept[i], target.items[i]);
					kept[i].parent = target.items[i].parent;
					target.items[i] = kept[i];
				}
		}

		public string UndoDescription { get { return "Undo " + description; } }
		public string RedoDescription { get { return "Redo " + description; } }
		public PropertyObjectFile EditedFile { get { return file; } }
		public PropertyObject[] EditedObjects { get { return edited.ToArray(); } }
		public EditKinds UndoEditKind { get { return editKind; } }
		public EditKinds RedoEditKind { get { return editKind; } }
		public UndoStack UndoStack { get; set; }
		public bool RefreshEnabled { get; set; }
		/// <summary>
		/// Both location lists are built anew, when read, from the edited objects as they are now,
		/// so they always match; in TestStand the pre-edit and post-edit locations describe the
		/// places before and after the edit.
		/// </summary>
		public Locations PreEditLocations { get { return LocationsObj.Of(file, edited); } }
		public Locations PostEditLocations { get { return LocationsObj.Of(file, edited); } }
		public int PreEditChangeCount { get { return preChangeCount; } }
		public int PostEditChangeCount { get { return postChangeCount; } }
	}

	// Items done are below the top; undone items wait above it for a redo. A push drops the undone ones.
	internal class UndoStackObj : UndoStack, UndoItems
	{
		readonly List<IUndoItem> items = new List<IUndoItem>();
		int top;

		public UndoItems UndoItems { get { return this; } }
		public int Count { get { return items.Count; } }
		public IUndoItem this[int index] { get { return items[index]; } }

		public IUndoItem Remove(int index)
		{
			IUndoItem item = items[index];
			items.RemoveAt(index);
			if (index < top)
				top--;
			return item;
		}

		public void Push(IUndoItem undoItem)
		{
			items.RemoveRange(top, items.Count - top);
			items.Add(undoItem);
			undoItem.UndoStack = this;
			top = items.Count;
		}

		public void Undo()
		{
			if (top > 0)
				items[--top].Undo();
		}

		public void Redo()
		{
			if (top < items.Count)
				items[top++].Redo();
		}

		public void AggregateTopUndoItems(int numItems, string description = null, Locations locations = null, object reserved = null)
		{
			int n = Math.Min(numItems, top);
			if (n < 2)
				return;
			List<IUndoItem> parts = items.GetRange(top - n, n);
			items.RemoveRange(top - n, n);
			top -= n;
			Push(new AggregateUndoItem(parts, description));
		}
	}

	internal class AggregateUndoItem : IUndoItem
	{
		readonly List<IUndoItem> parts;
		readonly string description;

		internal AggregateUndoItem(List<IUndoItem> parts, string description)
		{
			this.parts = parts;
			this.description = description ?? parts.Last().UndoDescription;
			RefreshEnabled = true;
		}

		public bool CanUndo { get { return parts.All(p => p.CanUndo); } }
		public bool CanRedo { get { return parts.All(p => p.CanRedo); } }
		public void Undo() { for (int i = parts.Count - 1; i >= 0; i--) parts[i].Undo(); }
		public void Redo() { foreach (IUndoItem p in parts) p.Redo(); }
		public string UndoDescription { get { return description; } }
		public string RedoDescription { get { return description; } }
		public PropertyObjectFile EditedFile { get { return parts[0].EditedFile; } }
		public PropertyObject[] EditedObjects { get { return parts.SelectMany(p => p.EditedObjects).ToArray(); } }
		public EditKinds UndoEditKind { get { return parts[0].UndoEditKind; } }
		public EditKinds RedoEditKind { get { return parts[0].RedoEditKind; } }
		public UndoStack UndoStack { get; set; }
		public bool RefreshEnabled { get; set; }
		public Locations PreEditLocations { get { return parts[0].PreEditLocations; } }
		public Locations PostEditLocations { get { return parts.Last().PostEditLocations; } }
		public int PreEditChangeCount { get { return parts[0].PreEditChangeCount; } }
		public int PostEditChangeCount { get { return parts.Last().PostEditChangeCount; } }
	}

	public interface Location
	{
		LocationKinds Kind { get; }
		string FilePath { get; set; }
		string FileDisplayName { get; set; }
		int FileId { get; set; }
		string PropertyPath { get; set; }
		string PropertyPathWithNames { get; set; }
		string AttributesPath { get; set; }
		string BaseAttributesPath { get; }
		PropertyObjectElements Element { get; set; }
		int SelStart { get; set; }
		int SelLength { get; set; }
		string StepId { get; }
		int StepIndex { get; }
		StepGroups StepGroup { get; }
		string TypeName { get; }
	}

	public interface Locations
	{
		int Count { get; }
		Location this[int index] { get; }
		object UserData { get; set; }
		bool CanDisplayDialog { get; set; }
		bool LocationFound { get; set; }
		void AddFileLocation(PropertyObjectFile file, string propertyPath, PropertyObjectElements element, int selStart, int selLength);
		Location AddFileLocationByObject(PropertyObject propObj, PropertyObjectElements element, int selStart, int selLength);
		Location AddTypeLocationByObject(PropertyObjectFile file, PropertyObject propObj, PropertyObjectElements element, int selStart, int selLength);
		void GotoLocation(int index);
		void GotoLocationInApplication(string applicationPath, int flags);
		void Clear();
		PropertyObject ToPropertyObject();
		void FromPropertyObject(PropertyObject propObj);
	}

	internal class LocationObj : Location
	{
		public LocationKinds Kind { get; set; }
		public string FilePath { get; set; }
		public string FileDisplayName { get; set; }
		public int FileId { get; set; }
		public string PropertyPath { get; set; }
		public string PropertyPathWithNames { get; set; }
		string attributesPath = "";
		// A location in an object's attributes: the lookup from the attributes' root (empty for a location in no attributes).
		public string AttributesPath { get { return attributesPath; } set { attributesPath = value ?? ""; } }
		// The lookup of the object whose attributes AttributesPath goes into (the property itself when in none).
		public string BaseAttributesPath
		{
			get
			{
				string path = PropertyPath ?? "";
				return attributesPath.Length > 0 && path.EndsWith(attributesPath, StringComparison.Ordinal) ? path.Substring(0, path.Length - attributesPath.Length).TrimEnd('.') : path;
			}
		}
		public PropertyObjectElements Element { get; set; }
		public int SelStart { get; set; }
		public int SelLength { get; set; }
		public string StepId { get; set; }
		public int StepIndex { get; set; }
		public StepGroups StepGroup { get; set; }
		public string TypeName { get; set; }

		// Location fields by name, for ToPropertyObject/FromPropertyObject.
		static readonly string[] Fields = { "FilePath", "FileDisplayName", "PropertyPath", "PropertyPathWithNames", "AttributesPath", "StepId", "TypeName" };
		static readonly string[] Numbers = { "Kind", "FileId", "Element", "SelStart", "SelLength", "StepIndex", "StepGroup" };

		internal PropObj ToProp()
		{
			PropObj p = new PropObj(PropertyValueTypes.PropValType_Container);
			foreach (string f in Fields)
				p.SetValString(f, 1, (string)typeof(LocationObj).GetProperty(f).GetValue(this) ?? "");
			foreach (string f in Numbers)
				p.SetValNumber(f, 1, Convert.ToDouble(typeof(LocationObj).GetProperty(f).GetValue(this)));
			return p;
		}

		internal static LocationObj FromProp(PropObj p)
		{
			LocationObj l = new LocationObj();
			foreach (string f in Fields)
				if (p.Exists(f))
					typeof(LocationObj).GetProperty(f).SetValue(l, p.GetValString(f, 0));
			foreach (string f in Numbers)
				if (p.Exists(f))
				{
					Type t = typeof(LocationObj).GetProperty(f).PropertyType;
					int n = (int)p.GetValNumber(f, 0);
					typeof(LocationObj).GetProperty(f).SetValue(l, t.IsEnum ? Enum.ToObject(t, n) : (object)n);
				}
			return l;
		}
	}

	internal class LocationsObj : Locations
	{
		readonly List<LocationObj> list = new List<LocationObj>();

		internal static LocationsObj Of(PropertyObjectFile file, IEnumerable<PropObj> objects)
		{
			LocationsObj l = new LocationsObj();
			foreach (PropObj p in objects)
				l.AddFileLocationByObject(p, PropertyObjectElements.Value, 0, -1);
			return l;
		}

		public int Count { get { return list.Count; } }
		public Location this[int index] { get { return list[index]; } }
		public object UserData { get; set; }
		public bool CanDisplayDialog { get; set; }
		public bool LocationFound { get; set; }

		public void AddFileLocation(PropertyObjectFile file, string propertyPath, PropertyObjectElements element, int selStart, int selLength)
		{
			list.Add(new LocationObj { Kind = LocationKinds.LocationKind_File, FilePath = file == null ? "" : file.Path, FileDisplayName = file == null ? "" : file.DisplayName, PropertyPath = propertyPath ?? "", PropertyPathWithNames = propertyPath ?? "", Element = element, SelStart = selStart, SelLength = selLength });
		}

		public Location AddFileLocationByObject(PropertyObject propObj, PropertyObjectElements element, int selStart, int selLength)
		{
			PropObj p = PropObj.Of(propObj);
			FileObj file = SequenceObj.FindUp<FileObj>(p);
			StepObj step = SequenceObj.FindUp<StepObj>(p);
			LocationObj l = new LocationObj { Kind = LocationKinds.LocationKind_File, FilePath = file == null ? "" : file.Path, FileDisplayName = file == null ? "" : file.DisplayName, PropertyPath = p.GetLocation(file), PropertyPathWithNames = p.GetLocation(file, true), Element = element, SelStart = selStart, SelLength = selLength };
			l.TypeName = p.Target.typeName;
			if (step != null)
			{
				l.StepId = step.UniqueStepId;
				l.StepIndex = step.StepIndex;
				l.StepGroup = step.StepGroup;
			}
			list.Add(l);
			return l;
		}

		public Location AddTypeLocationByObject(PropertyObjectFile file, PropertyObject propObj, PropertyObjectElements element, int selStart, int selLength)
		{
			LocationObj l = (LocationObj)AddFileLocationByObject(propObj, element, selStart, selLength);
			if (file != null)
			{
				l.FilePath = file.Path;
				l.FileDisplayName = file.DisplayName;
			}
			return l;
		}

		// Going to a location is the editor's window work; the stand-in reports whether the location names a file it can find.
		public void GotoLocation(int index)
		{
			LocationFound = index >= 0 && index < list.Count && (list[index].FilePath.Length == 0 || System.IO.File.Exists(list[index].FilePath));
		}

		// Starts the application on the first location's file.
		public void GotoLocationInApplication(string applicationPath, int flags)
		{
			LocationFound = System.IO.File.Exists(applicationPath) && list.Count > 0;
			if (LocationFound)
				System.Diagnostics.Process.Start(applicationPath, "\"" + list[0].FilePath + "\"");
		}

		public void Clear()
		{
			list.Clear();
		}

		public PropertyObject ToPropertyObject()
		{
			PropObj p = new PropObj(PropertyValueTypes.PropValType_Array, "Locations") { prototype = new PropObj(PropertyValueTypes.PropValType_Container) };
			foreach (LocationObj l in list)
				p.Add(l.ToProp(), -1);
			p.SetCount(list.Count);
			return p;
		}

		public void FromPropertyObject(PropertyObject propObj)
		{
			list.Clear();
			foreach (PropObj p in PropObj.Of(propObj).Items)
				list.Add(LocationObj.FromProp(p));
		}
	}

	public interface AdditionalResult
	{
		string Name { get; set; }
		string ValueToLog { get; set; }
		string Condition { get; set; }
		int Flags { get; set; }
		bool IsAnyType { get; set; }
		PropertyObjectType Type { get; set; }
		CheckedStates CheckedState { get; set; }
		AdditionalResultKinds Kind { get; }
		AdditionalResult ParentAdditionalResult { get; }
		AdditionalResults Elements { get; }
		AdditionalResults UnmappedAdditionalResults { get; }
		bool AreElementsIncompatibleWithType { get; }
	}

	public interface AdditionalResults : IEnumerable
	{
		void Clear();
		int Count { get; }
		AdditionalResult this[int index] { get; }
		AdditionalResult Insert(string name, string valueToLog, string condition, int flags, int index);
		void Move(int fromIndex, int toIndex);
		void Remove(int index);
	}

	// Additional results of a step, kept in the step as a container of {Name, ValueToLog, Condition, Flags, ...}.
	internal class ResultList : AdditionalResults
	{
		readonly PropObj store;
		readonly ResultObj parent;

		internal ResultList(PropObj store, ResultObj parent = null)
		{
			this.store = store;
			this.parent = parent;
		}

		public int Count { get { return store.Items.Count; } }
		public AdditionalResult this[int index] { get { return ResultObj.At(store, index, parent); } }

		public AdditionalResult Insert(string name, string valueToLog, string condition, int flags, int index)
		{
			ResultObj result = ResultObj.New("Result" + store.Items.Count, parent);
			store.Add(result, index);
			result.Name = name;
			result.ValueToLog = valueToLog;
			result.Condition = condition;
			result.Flags = flags;
			result.CheckedState = CheckedStates.CS_True;
			return result;
		}

		public void Move(int fromIndex, int toIndex)
		{
			PropObj r = store.Items[fromIndex];
			store.Items.RemoveAt(fromIndex);
			store.Items.Insert(toIndex, r);
		}

		public void Remove(int index)
		{
			store.Items.RemoveAt(index);
		}

		public void Clear()
		{
			store.Items.Clear();
		}

		// Lists a result kept elsewhere in the tree (a .NET call lists its parameters' results): the same object, not a copy.
		internal void AddReference(AdditionalResult result)
		{
			store.Add(new ResultRef((PropObj)result) { name = "Result" + store.Items.Count }, -1);
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < Count; i++)
				yield return this[i];
		}
	}

	// An entry of a result list that stands for a result kept elsewhere in the tree. A copy of a subtree holding both
	// stands for the copied result; a file keeps the result's place (levels up to the common owner:indices down from it).
	internal sealed class ResultRef : PropObj
	{
		[ThreadStatic] static int copied;
		[ThreadStatic] static List<ResultRef> pending;
		string location;

		internal ResultRef(PropObj result) : base(PropertyValueTypes.PropValType_Container)
		{
			alias = result;
		}

		internal static int Copied { get { return copied; } }

		internal static PropObj CopyOf(PropObj child)
		{
			if (!(child is ResultRef))
				return child.Copy();
			copied++;
			return new ResultRef(child.alias) { name = child.name };
		}

		// After src was copied to dst: the entries copied since `before` that stand for a result inside src stand for its copy.
		internal static void Relink(PropObj src, PropObj dst, int before)
		{
			if (copied == before)
				return;
			var map = new Dictionary<PropObj, PropObj>();
			var refs = new List<ResultRef>();
			Map(src, dst, map, refs);
			foreach (ResultRef r in refs)
				if (r.alias != null && map.ContainsKey(r.alias))
					r.alias = map[r.alias];
		}

		static void Map(PropObj s, PropObj d, Dictionary<PropObj, PropObj> map, List<ResultRef> refs)
		{
			map[s] = d;
			if (d is ResultRef)
				refs.Add((ResultRef)d);
			else if (s.items != null && d.items != null && s.alias == null)
				for (int i = 0; i < s.items.Count && i < d.items.Count; i++)
					Map(s.items[i], d.items[i], map, refs);
		}

		// "levels:[i][j]..." from this entry to its result; null when they are not in one tree.
		internal string Location()
		{
			var above = new List<PropObj>();
			for (PropObj p = parent; p != null; p = p.parent)
				above.Add(p);
			string path = "";
			PropObj t = alias;
			for (; t != null && t.parent != null && !above.Contains(t); t = t.parent)
				path = "[" + t.parent.items.IndexOf(t) + "]" + path;
			return t == null || !above.Contains(t) ? null : (above.IndexOf(t) + 1) + ":" + path;
		}

		internal static ResultRef Read(string name, string location)
		{
			var r = new ResultRef(null) { name = name ?? "", location = location };
			(pending = pending ?? new List<ResultRef>()).Add(r);
			return r;
		}

		// Entries read whose common owner with their result is read by now stand for the result.
		internal static void Resolve()
		{
			if (pending != null)
				pending.RemoveAll(r =>
				{
					string[] parts = r.location.Split(new[] { ':' }, 2);
					PropObj owner = r;
					for (int up = int.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture); up > 0 && owner != null; up--)
						owner = owner.parent;
					if (owner != null)
						r.alias = owner.Find(parts[1]);
					return owner != null;
				});
		}
	}

	// A result is the container that holds it (in TS.CustomResults ...), as the editor casts it to a PropertyObject;
	// its settings are sub-properties named as its members.
	internal class ResultObj : PropObj, AdditionalResult
	{
		ResultObj parentResult;

		ResultObj(ResultObj parentResult) : base(PropertyValueTypes.PropValType_Container)
		{
			this.parentResult = parentResult;
		}

		// The result at the index of the store; a container read from a file becomes one in its place.
		internal static ResultObj At(PropObj store, int index, ResultObj parentResult)
		{
			// A list entry that stands for a result elsewhere gives that result; a result read from a file learns its parent.
			ResultObj r = (store.Items[index] is ResultRef ? store.Items[index].Target : store.Items[index]) as ResultObj;
			if (r != null && r.parentResult == null && !(store.Items[index] is ResultRef))
				r.parentResult = parentResult;
			if (r == null)
			{
				r = new ResultObj(parentResult) { name = store.Items[index].name };
				r.CopyFrom(store.Items[index]);
				store.Items[index] = r;
				r.parent = store;
			}
			return r;
		}

		internal static ResultObj New(string name, ResultObj parentResult)
		{
			return new ResultObj(parentResult) { name = name };
		}

		protected override PropObj NewOfSameKind()
		{
			return new ResultObj(parentResult);
		}

		internal override string Kind { get { return "Result"; } }

		string S(string n) { return Exists(n) ? GetValString(n, 0) : ""; }

		public new string Name { get { return S("Name"); } set { SetValString("Name", 1, value ?? ""); } }
		public string ValueToLog { get { return S("ValueToLog"); } set { SetValString("ValueToLog", 1, value ?? ""); } }
		public string Condition { get { return S("Condition"); } set { SetValString("Condition", 1, value ?? ""); } }
		public int Flags { get { return Exists("Flags") ? (int)GetValNumber("Flags", 0) : 0; } set { SetValNumber("Flags", 1, value); } }
		public bool IsAnyType { get { return !Exists("Type"); } set { if (value) Drop("Type"); } }

		public new PropertyObjectType Type
		{
			get { return Exists("Type") ? Get("Type").Type : null; }
			set { Drop("Type"); if (value != null) NewSubProperty("Type", value.ValueType == PropertyValueTypes.PropValType_Array && value.ElementType != null ? value.ElementType.ValueType : value.ValueType, value.ValueType == PropertyValueTypes.PropValType_Array, value.TypeName, 0); }
		}

		public CheckedStates CheckedState { get { return Exists("CheckedState") ? (CheckedStates)(int)GetValNumber("CheckedState", 0) : CheckedStates.CS_True; } set { SetValNumber("CheckedState", 1, (int)value); } }
		AdditionalResultKinds AdditionalResult.Kind { get { return (AdditionalResultKinds)(Exists("Kind") ? (int)GetValNumber("Kind", 0) : 0); } }
		public AdditionalResult ParentAdditionalResult { get { return parentResult; } }
		public AdditionalResults Elements { get { return new ResultList(Create("Elements", PropertyValueTypes.PropValType_Container), this); } }
		public AdditionalResults UnmappedAdditionalResults { get { return new ResultList(Create("Unmapped", PropertyValueTypes.PropValType_Container), this); } }
		public bool AreElementsIncompatibleWithType { get { return false; } }
	}

	public interface SearchResults
	{
		int NumMatches { get; }
		SearchMatch GetMatch(int index);
		bool IsComplete(bool processMessages, bool waitUntilComplete);
	}

	public interface SearchMatch
	{
		string MatchedText { get; }
		bool MatchIsValid { get; }
		TypeCategories TypeCategoryOfMatch { get; }
		int UserData { get; }
		string GetPropertyPath(bool withNames);
		void GetLocation(out int element, out int selStart, out int selLength);
		void UpdateForReplace(string replacementText);
	}

	internal class SearchResultsObj : SearchResults
	{
		internal readonly List<SearchMatchObj> matches = new List<SearchMatchObj>();

		internal void AddHits(string path, string text, string searchString, int element, bool expressions)
		{
			for (int at = text.IndexOf(searchString, StringComparison.OrdinalIgnoreCase); at >= 0 && searchString.Length > 0; at = text.IndexOf(searchString, at + 1, StringComparison.OrdinalIgnoreCase))
			{
				int kind = 0;
				if (expressions && element == 2)
					kind = 8;
				else if (expressions)
				{
					int end = at + searchString.Length;
					bool inLiteral = false;
					for (int i = 0; i < at; i++)
						if (text[i] == '\\' && inLiteral)
							i++;
						else if (text[i] == '"')
							inLiteral = !inLiteral;
					if (inLiteral)
						kind = 4;
					else if ((at > 0 && (char.IsLetterOrDigit(text[at - 1]) || text[at - 1] == '_' || text[at - 1] == '.')) || (end < text.Length && (char.IsLetterOrDigit(text[end]) || text[end] == '_')))
						continue;
					else
						kind = 1;
				}
				matches.Add(new SearchMatchObj { owner = this, path = path, text = text, start = at, length = searchString.Length, element = element, kind = kind });
			}
		}

		public int NumMatches { get { return matches.Count; } }
		public SearchMatch GetMatch(int index) { return matches[index]; }
		/// <summary>
		/// Always true, and both arguments are ignored, because this stub fills its matches at
		/// once; in TestStand a search runs in the background, and this call reports whether it has
		/// finished, waiting for it when asked.
		/// </summary>
		public bool IsComplete(bool processMessages, bool waitUntilComplete) { return true; }
	}

	internal class SearchMatchObj : SearchMatch
	{
		internal SearchResultsObj owner;
		internal string path, text;
		internal int start, length, element, kind;

		public string MatchedText { get { return text; } }
		public bool MatchIsValid { get { return true; } }
		/// <summary>
		/// A fixed category in this stub; TestStand reports the type category of the item in which
		/// the text matched.
		/// </summary>
		public TypeCategories TypeCategoryOfMatch { get { return TypeCategories.TypeCategory_PropertyObject; } }
		public int UserData { get { return kind; } }
		public string GetPropertyPath(bool withNames) { return path; }

		public void GetLocation(out int element, out int selStart, out int selLength)
		{
			element = this.element;
			selStart = start;
			selLength = length;
		}

		// The other hits in the same text follow the replacement: they see the new text, shifted past it.
		public void UpdateForReplace(string replacementText)
		{
			string replaced = text.Substring(0, start) + replacementText + text.Substring(start + length);
			foreach (SearchMatchObj m in owner.matches)
				if (m != this && m.path == path && m.element == element)
				{
					m.text = replaced;
					if (m.start > start)
						m.start += replacementText.Length - length;
				}
			text = replaced;
			length = replacementText.Length;
		}
	}

	public interface OutputMessage
	{
		Locations FileLocations { get; }
		void Post();
	}

	// Output messages go to standard error, one line each: severity, category, text.
	internal class OutputMessageObj : OutputMessage
	{
		readonly string text, category;
		readonly OutputMessageSeverityTypes severity;
		readonly LocationsObj locations = new LocationsObj();

		internal OutputMessageObj(string text, string category, OutputMessageSeverityTypes severity)
		{
			this.text = text;
			this.category = category;
			this.severity = severity;
		}

		public Locations FileLocations { get { return locations; } }

		public void Post()
		{
			Console.Error.WriteLine(severity + " [" + category + "] " + text);
		}
	}
}
