// Stand-in for the engine's file differ server (can't be had here): one node of the difference tree,
// a property (Difference) or one element of a property (ElementDifference).
using System;
using System.Collections.Generic;
using System.Globalization;
using NationalInstruments.TestStand.Interop.API;

namespace TSFileDiffer.Interop
{
	internal sealed class DiffNode : Difference, ElementDifference
	{
		internal const int Base = 0, File1 = 1, File2 = 2, Merged = 3;

		// The UI numbers the source files as its columns: base 0, merged 1, first 2, second 3.
		internal static int Slot(DifferSourceFiles f)
		{
			int i = (int)f;
			return i == 1 ? Merged : i == 0 ? Base : i - 1;
		}

		internal static DifferSourceFiles Source(int slot)
		{
			return (DifferSourceFiles)(slot == Merged ? 1 : slot == Base ? 0 : slot + 1);
		}
		// Elements a property is compared on, in the order the tree lists them.
		static readonly DifferPropertyElements[] sParts =
		{
			DifferPropertyElements.kName, DifferPropertyElements.kType, DifferPropertyElements.kElementValue,
			DifferPropertyElements.DifferPEComment, DifferPropertyElements.kElementFlags, DifferPropertyElements.kElementNumericFormat,
			DifferPropertyElements.kElementPropertyAttributes, DifferPropertyElements.kElementArrayDimensions,
		};
		static readonly string[] sPartNames = { "Name", "Type", "Value", "Comment", "Flags", "Numeric Format", "Attributes", "Array Dimensions" };

		readonly FileDifferClass mDiffer;
		readonly DiffNode mParent;            // the parent property; for an element, its property
		readonly bool mIsElement;
		readonly DifferPropertyElements mPart;
		internal readonly PropertyObject[] Props = new PropertyObject[4];
		readonly DifferenceTypes[] mTypes = new DifferenceTypes[4];
		readonly List<DiffNode> mElements = new List<DiffNode>();
		readonly List<DiffNode> mChildren = new List<DiffNode>();
		string mKey;                          // name the children are matched by
		int mIndex = -1;                      // array element offset, -1 otherwise
		int mPosition;                        // position in the file that first held it (matching by position)
		string mRender;                       // an array element's value there (matching by value)
		DifferSourceFiles mApplied;
		int[] mPos = { -1, -1, -1, -1 };     // offset in each file's parent
		bool mResolved, mAppliedSet;

		internal DiffNode(FileDifferClass differ, DiffNode parent, PropertyObject[] props)
		{
			mDiffer = differ;
			mParent = parent;
			if (props != null)
				Array.Copy(props, Props, 4);
		}

		DiffNode(DiffNode owner, DifferPropertyElements part)
		{
			mDiffer = owner.mDiffer;
			mParent = owner;
			mIsElement = true;
			mPart = part;
		}

		#region Building and comparing

		internal static int CountProperties(PropertyObject po)
		{
			int n = 1;
			foreach (PropertyObject sub in SubProperties(po))
				n += CountProperties(sub);
			return po == null ? 0 : n;
		}

		static bool IsArray(PropertyObject po)
		{
			return po.Type.ValueType == PropertyValueTypes.PropValType_Array;
		}

		static List<PropertyObject> SubProperties(PropertyObject po)
		{
			List<PropertyObject> list = new List<PropertyObject>();
			if (po == null)
				return list;
			PropertyValueTypes vt = po.Type.ValueType;
			if (vt == PropertyValueTypes.PropValType_Array)
				for (int i = 0; i < po.GetNumElements(); i++)
					list.Add(po.GetPropertyObjectByOffset(i, 0));
			else if (vt == PropertyValueTypes.PropValType_Container)
				for (int i = 0; i < po.GetNumSubProperties(""); i++)
					list.Add(po.GetNthSubProperty("", i, 0));
			return list;
		}

		/// <summary>Matches the sub-properties of every file to child nodes (by name, then by position) and builds them.</summary>
		internal void Build()
		{
			mDiffer.Processed++;
			BuildElements();
			foreach (DiffNode child in mChildren)
			{
				Array.Clear(child.Props, 0, 4);
				child.mPos = new[] { -1, -1, -1, -1 };
			}
			for (int s = 0; s < 4; s++)
			{
				if (Props[s] == null)
					continue;
				bool array = IsArray(Props[s]);
				List<PropertyObject> subs = SubProperties(Props[s]);
				List<string> names = subs.ConvertAll(p => p.Name);
				int last = -1, slot = s;
				for (int j = 0; j < subs.Count; j++)
				{
					string name = array ? "" : subs[j].Name;
					int at = j;
					// An array element goes to an element of equal value after the last match, else to the same offset.
					string value = array ? Render(subs[j]) : null;
					DiffNode n = array
						? mChildren.Find(c => c.Props[slot] == null && mChildren.IndexOf(c) > last && c.mRender == value)
							?? mChildren.Find(c => c.Props[slot] == null && c.mIndex == at)
						: mChildren.Find(c => c.Props[slot] == null && name != "" && c.mKey == name);
					if (n == null && !array)
						n = mChildren.Find(c => c.Props[slot] == null && c.mPosition == at && !names.Contains(c.mKey)
							&& (c.Props[Base] != null || !mDiffer.ThreeWay)
							&& c.FirstProperty != null && c.FirstProperty.Type.ValueType == subs[at].Type.ValueType);
					if (n == null)
					{
						n = new DiffNode(mDiffer, this, null) { mKey = name, mIndex = array ? j : -1, mPosition = j, mRender = value };
						mChildren.Insert(last + 1, n);
					}
					n.Props[s] = subs[j];
					n.mPos[s] = j;
					last = Math.Max(last, mChildren.IndexOf(n));
				}
			}
			mChildren.RemoveAll(c => c.FirstProperty == null);
			foreach (DiffNode child in mChildren)
				child.Build();
			ComputeTypes();
		}

		void BuildElements()
		{
			List<DiffNode> old = new List<DiffNode>(mElements);
			mElements.Clear();
			foreach (DifferPropertyElements part in sParts)
			{
				List<string> texts = new List<string>();
				foreach (PropertyObject po in Props)
				{
					string text = Text(po, part);
					if (text != null && !texts.Contains(text))
						texts.Add(text);
				}
				if (part == DifferPropertyElements.kName && (mParent == null || mIndex >= 0))
					continue;
				// Name and type are listed only where the files differ on them, the others wherever a file has them.
				bool nameOrType = part == DifferPropertyElements.kName || part == DifferPropertyElements.kType;
				if (texts.Count > (nameOrType ? 1 : 0))
					mElements.Add(old.Find(e => e.mPart == part) ?? new DiffNode(this, part));
			}
		}

		PropertyObject FirstProperty
		{
			get { return Array.Find(Props, p => p != null); }
		}

		PropertyObject Property(int s)
		{
			return mIsElement ? mParent.Props[s] : Props[s];
		}

		static string Text(PropertyObject po, DifferPropertyElements part)
		{
			if (po == null)
				return null;
			PropertyValueTypes vt = po.Type.ValueType;
			switch (part)
			{
				case DifferPropertyElements.kName:
					return po.Name;
				case DifferPropertyElements.kType:
					return TypeText(po);
				case DifferPropertyElements.kElementValue:
					return ValueText(po);
				case DifferPropertyElements.DifferPEComment:
					return NonEmpty(po.Comment);
				case DifferPropertyElements.kElementFlags:
					int flags = po.GetFlags("", 0);
					return flags == 0 ? null : "0x" + flags.ToString("X", CultureInfo.InvariantCulture);
				case DifferPropertyElements.kElementNumericFormat:
					return vt == PropertyValueTypes.PropValType_Number ? NonEmpty(po.NumericFormat) : null;
				case DifferPropertyElements.kElementPropertyAttributes:
					return po.HasAttributes ? Render(po.Attributes) : null;
				case DifferPropertyElements.kElementArrayDimensions:
					return vt == PropertyValueTypes.PropValType_Array ? "[" + po.GetNumElements() + "]" : null;
			}
			return null;
		}

		static string NonEmpty(string s)
		{
			return string.IsNullOrEmpty(s) ? null : s;
		}

		static string TypeText(PropertyObject po)
		{
			string name = po.Type.TypeName;
			return string.IsNullOrEmpty(name) ? po.Type.ValueType.ToString() : name;
		}

		static string ValueText(PropertyObject po)
		{
			switch (po.Type.ValueType)
			{
				case PropertyValueTypes.PropValType_Number:
					return po.GetValNumber("", 0).ToString("R", CultureInfo.InvariantCulture);
				case PropertyValueTypes.PropValType_Boolean:
					return po.GetValBoolean("", 0) ? "True" : "False";
				case PropertyValueTypes.PropValType_String:
				case PropertyValueTypes.PropValType_Enum:
					return po.GetValString("", 0);
			}
			return null;
		}

		/// <summary>Writes a sub-tree as name=value pairs, e.g. "{Min=0, Max=10}".</summary>
		static string Render(PropertyObject po)
		{
			List<PropertyObject> subs = SubProperties(po);
			if (subs.Count == 0 && po.Type.ValueType != PropertyValueTypes.PropValType_Container)
				return ValueText(po) ?? "";
			return "{" + string.Join(", ", subs.ConvertAll(p => p.Name + "=" + Render(p)).ToArray()) + "}";
		}

		/// <summary>How file s differs from file r for this node.</summary>
		DifferenceTypes Compare(int s, int r)
		{
			if (mIsElement)
			{
				string a = Text(Property(s), mPart), b = Text(Property(r), mPart);
				return a == b ? DifferenceTypes.msNoChanges : b == null ? DifferenceTypes.msInsertDifference
					: a == null ? DifferenceTypes.msDeleteDifference : DifferenceTypes.msValueDifference;
			}
			if (Props[s] == null || Props[r] == null)
				return Props[s] == Props[r] ? DifferenceTypes.msNoChanges
					: Props[r] == null ? DifferenceTypes.msInsertDifference : DifferenceTypes.msDeleteDifference;
			if (mElements.Exists(e => e.IgnoredBy == 0 && e.Compare(s, r) != DifferenceTypes.msNoChanges))
				return DifferenceTypes.msValueDifference;
			if (mChildren.Exists(c => c.IgnoredBy == 0 && c.Compare(s, r) != DifferenceTypes.msNoChanges))
				return DifferenceTypes.msSubpropertyDifference;
			return DifferenceTypes.msNoChanges;
		}

		/// <summary>File s differs from file r in this node itself: presence or type of a property, the text of an element.</summary>
		bool OwnChange(int s, int r)
		{
			if (mIsElement)
				return Text(Property(s), mPart) != Text(Property(r), mPart);
			PropertyObject a = Props[s], b = Props[r];
			return (a == null) != (b == null) || (a != null && TypeText(a) != TypeText(b));
		}

		void ComputeTypes()
		{
			foreach (DiffNode e in mElements)
				e.ComputeTypes();
			Array.Clear(mTypes, 0, 4);
			if (mDiffer.ThreeWay)
			{
				mTypes[File1] = Compare(File1, Base);
				mTypes[File2] = Compare(File2, Base);
				bool changed1 = OwnChange(File1, Base), changed2 = OwnChange(File2, Base);
				// Both files changed it, and differently (a deletion against a change of the other file counts too).
				bool conflict = mTypes[File1] != DifferenceTypes.msNoChanges && mTypes[File2] != DifferenceTypes.msNoChanges
					&& (changed1 || changed2) && OwnChange(File1, File2);
				int ignoredBy = IgnoredBy;
				conflict &= ignoredBy == 0;
				mTypes[Merged] = conflict && !mResolved ? DifferenceTypes.msConflictingDifference : Compare(Merged, Base);
				if (!mAppliedSet)
				{
					// Initially the merged file takes each change from the file that made it (an ignored one from the
					// source its option names); a conflict keeps the base.
					mAppliedSet = true;
					int resolve = (mDiffer.IgnoreOptions / (ignoredBy == FileDifferClass.kIgnoreShared
						? FileDifferClass.kResolveSharedBase : FileDifferClass.kResolveModuleCallBase)) & 7;
					mApplied = ignoredBy != 0 && resolve != 0 ? Source(resolve / 2)
						: conflict ? DifferSourceFiles.DifferSourceFileBase : changed1 ? DifferSourceFiles.DifferSourceFileFirst
						: changed2 ? DifferSourceFiles.DifferSourceFileSecond : DifferSourceFiles.DifferSourceFileBase;
				}
			}
			else if (mDiffer.FirstFileIsBase)
				mTypes[File2] = Compare(File2, File1);
			else
			{
				// Two-way without a base: each file shows what it has that the other lacks, never a deletion.
				mTypes[File1] = NoDeletion(Compare(File1, File2));
				mTypes[File2] = NoDeletion(Compare(File2, File1));
			}
			if (IgnoredBy != 0)
				for (int s = File1; s <= Merged; s++)
					mTypes[s] = mTypes[s] == DifferenceTypes.msInsertDifference ? DifferenceTypes.msIgnoredInsertDifference
						: mTypes[s] == DifferenceTypes.msDeleteDifference ? DifferenceTypes.msIgnoredDeleteDifference
						: mTypes[s] == DifferenceTypes.msValueDifference ? DifferenceTypes.msIgnoredChange : mTypes[s];
		}

		/// <summary>The ignore option that covers this node's difference, 0 if none: a change both files made alike
		/// (three-way), or one inside a step's module settings (TS.SData).</summary>
		int IgnoredBy
		{
			get
			{
				int options = mDiffer.IgnoreOptions;
				if ((options & (FileDifferClass.kIgnoreModuleCall | FileDifferClass.kIgnoreShared)) == 0)
					return 0;
				if ((options & FileDifferClass.kIgnoreModuleCall) != 0)
					for (DiffNode n = this; n != null && n.mParent != null; n = n.mParent)
						if (!n.mIsElement && n.Name == "SData" && n.mParent.Name == "TS")
							return FileDifferClass.kIgnoreModuleCall;
				bool alike = mDiffer.ThreeWay && OwnChange(File1, Base) && OwnChange(File2, Base) && !OwnChange(File1, File2);
				return (options & FileDifferClass.kIgnoreShared) != 0 && alike ? FileDifferClass.kIgnoreShared : 0;
			}
		}

		static DifferenceTypes NoDeletion(DifferenceTypes t)
		{
			return t == DifferenceTypes.msDeleteDifference ? DifferenceTypes.msNoChanges : t;
		}

		void ComputeAncestors()
		{
			for (DiffNode n = mParent; n != null; n = n.mParent)
				n.ComputeTypes();
		}

		bool HasDifference
		{
			get { return Array.Exists(mTypes, t => t != DifferenceTypes.msNoChanges) || ChildrenHaveIndividualDifferences; }
		}

		internal bool HasTypeDifference()
		{
			return mElements.Exists(e => e.mPart == DifferPropertyElements.kType) || mChildren.Exists(c => c.HasTypeDifference());
		}

		List<DiffNode> Visible(List<DiffNode> list, bool elements)
		{
			int f = mDiffer.Filters;
			if (mDiffer.IgnoreFiltering)
				return list;
			return list.FindAll(n => n.HasDifference || (elements ? (f & FileDifferClass.kFilterElements) == 0
				: (f & FileDifferClass.kFilterAll) == 0 && ((f & FileDifferClass.kFilterStepProperties) == 0 || n.mKey != "TS")));
		}

		#endregion

		#region Merging

		/// <summary>Puts a copy of src (or nothing) in this property's place in the merged file.</summary>
		void ReplaceMerged(PropertyObject src)
		{
			PropertyObject container = mParent == null ? null : mParent.Props[Merged];
			if (container == null)
				return;
			PropertyObject copy = src == null ? null : src.Clone("", 0);
			if (mIndex >= 0)
			{
				int offset = Offset(Merged);
				if (copy != null && offset < container.GetNumElements())
					container.SetPropertyObjectByOffset(offset, 0, copy);
				Props[Merged] = offset < container.GetNumElements() ? container.GetPropertyObjectByOffset(offset, 0) : null;
				return;
			}
			if (Props[Merged] != null)
				container.DeleteSubProperty(Props[Merged].Name, 0);
			Props[Merged] = null;
			if (copy == null)
				return;
			int at = 0;
			foreach (DiffNode sibling in mParent.mChildren)
			{
				if (sibling == this)
					break;
				if (sibling.Props[Merged] != null)
					at++;
			}
			container.InsertSubProperty("", 0, at, copy);
			Props[Merged] = container.GetPropertyObject(copy.Name, 0);
		}

		bool TakesWholeProperty
		{
			get { return mPart == DifferPropertyElements.kType || mPart == DifferPropertyElements.kElementPropertyAttributes || mPart == DifferPropertyElements.kElementArrayDimensions; }
		}

		void ApplyElement()
		{
			PropertyObject merged = mParent.Props[Merged], src = mParent.Props[Slot(mApplied)];
			if (merged == null || src == null)
				return;
			switch (mPart)
			{
				case DifferPropertyElements.kName:
					merged.Name = src.Name;
					break;
				case DifferPropertyElements.kElementValue:
					if (src.Type.ValueType == PropertyValueTypes.PropValType_Number)
						merged.SetValNumber("", 0, src.GetValNumber("", 0));
					else if (src.Type.ValueType == PropertyValueTypes.PropValType_Boolean)
						merged.SetValBoolean("", 0, src.GetValBoolean("", 0));
					else
						merged.SetValString("", 0, src.GetValString("", 0));
					break;
				case DifferPropertyElements.DifferPEComment:
					merged.Comment = src.Comment;
					break;
				case DifferPropertyElements.kElementFlags:
					merged.SetFlags("", 0, src.GetFlags("", 0));
					break;
				case DifferPropertyElements.kElementNumericFormat:
					merged.NumericFormat = src.NumericFormat;
					break;
				default:
					// Type, attributes and array dimensions: the merged file takes the whole property.
					mParent.ReplaceMerged(src);
					mParent.Build();
					break;
			}
		}

		/// <summary>Applies to the merged file every element and child whose chosen source differs from src, the source the merged copy of this property came from.</summary>
		internal void ApplyDescendants(int src)
		{
			// An element that takes the whole property (type, attributes, array dimensions) goes first: the merged copy
			// then comes from its source, and the other elements and the children are applied against that.
			foreach (DiffNode e in mElements.FindAll(x => x.TakesWholeProperty))
				if (Slot(e.mApplied) != src)
				{
					e.ApplyElement();
					src = Slot(e.mApplied);
				}
			foreach (DiffNode e in mElements.FindAll(x => !x.TakesWholeProperty))
				if (Slot(e.mApplied) != src)
					e.ApplyElement();
			foreach (DiffNode child in mChildren.ToArray())
			{
				int chosen = Slot(child.mApplied);
				if (chosen != src)
				{
					child.ReplaceMerged(child.Props[chosen]);
					child.Build();
				}
				child.ApplyDescendants(chosen);
			}
		}

		#endregion

		#region Difference and ElementDifference

		public string Name
		{
			get { return mParent == null ? "" : (FirstProperty == null ? mKey : FirstProperty.Name); }
		}

		public string DisplayName
		{
			get { return mIsElement ? sPartNames[Array.IndexOf(sParts, mPart)] : mIndex >= 0 ? "[" + mIndex + "]" : Name; }
		}

		public string IconName
		{
			get
			{
				PropertyObject po = mIsElement ? null : FirstProperty;
				return mIsElement ? @"NI_FileDiffer\Element.ico" : po == null ? @"NI_FileDiffer\File.ico"
					: IsArray(po) ? @"NI_FileDiffer\Array.ico" : po.Type.ValueType == PropertyValueTypes.PropValType_Container
					? @"NI_FileDiffer\Container.ico" : @"NI_FileDiffer\Value.ico";
			}
		}

		public Difference Parent
		{
			get { return mIsElement ? null : mParent; }
		}

		public DifferPropertyElements PropertyElement
		{
			get { return mPart; }
		}

		int Offset(int s)
		{
			return mPos[s] >= 0 ? mPos[s] : mIndex;
		}

		/// <summary>Some element of this array sits at different offsets in the files.</summary>
		public bool ArrayHasMisalignedElements
		{
			get { return mChildren.Exists(c => c.mIndex >= 0 && Array.Exists(c.mPos, p => p >= 0 && p != c.mIndex)); }
		}

		public int GetArrayOffset()
		{
			return mIsElement ? mParent.mIndex : mIndex;
		}

		public string GetValue(DifferSourceFiles sourceFile)
		{
			return Text(Property(Slot(sourceFile)), mPart) ?? "";
		}

		public int NumberOfChildDifferences
		{
			get { return Visible(mChildren, false).Count; }
		}

		public Difference GetChildDifference(int index)
		{
			return Visible(mChildren, false)[index];
		}

		public int NumberOfElementDifferences
		{
			get { return Visible(mElements, true).Count; }
		}

		public ElementDifference GetElementDifference(int index)
		{
			return Visible(mElements, true)[index];
		}

		public ElementDifference GetElementDifferenceByPart(DifferPropertyElements part)
		{
			return mElements.Find(e => e.mPart == part);
		}

		public int TotalNumberOfChildren
		{
			get
			{
				int n = NumberOfElementDifferences;
				foreach (DiffNode child in Visible(mChildren, false))
					n += 1 + child.TotalNumberOfChildren;
				return n;
			}
		}

		public bool ChildrenHaveIndividualDifferences
		{
			get { return mElements.Exists(e => e.HasDifference) || mChildren.Exists(c => c.HasDifference); }
		}

		public bool ChildrenHaveIgnoredDifferences
		{
			get { return CountAll(-1, DifferenceTypes.msIgnoredChange) > 0; }
		}

		public PropertyObject GetPropertyObject(DifferSourceFiles sourceFile)
		{
			return Property(Slot(sourceFile));
		}

		public void SetPropertyObject(DifferSourceFiles sourceFile, PropertyObject propertyObject)
		{
			Props[Slot(sourceFile)] = propertyObject;
		}

		public DifferenceTypes GetDifferenceType(DifferSourceFiles sourceFile)
		{
			return mTypes[Slot(sourceFile)];
		}

		public DifferSourceFiles SourceFileForPropertyAppliedToMergedFile
		{
			get { return mApplied; }
			set { mApplied = value; mAppliedSet = true; }
		}

		/// <summary>Counts the differences of type t of file s below this node; an inserted, deleted or conflicting property counts once.
		/// t = msIgnoredChange counts all three ignored types; s = -1 then counts them for any file.</summary>
		int CountAll(int s, DifferenceTypes t)
		{
			int n = 0;
			foreach (DiffNode e in mElements)
				n += e.Is(s, t) ? 1 : 0;
			foreach (DiffNode child in mChildren)
				n += child.Is(s, t) && t != DifferenceTypes.msValueDifference ? 1 : child.CountAll(s, t);
			return n;
		}

		bool Is(int s, DifferenceTypes t)
		{
			Predicate<DifferenceTypes> match = x => t == DifferenceTypes.msIgnoredChange
				? x >= DifferenceTypes.msIgnoredChange && x <= DifferenceTypes.msIgnoredDeleteDifference : x == t;
			return s >= 0 ? match(mTypes[s]) : Array.Exists(mTypes, match);
		}

		public int GetNumberOfChanges(DifferSourceFiles sourceFile)
		{
			return CountAll(Slot(sourceFile), DifferenceTypes.msValueDifference);
		}

		public int GetNumberOfInsertions(DifferSourceFiles sourceFile)
		{
			return CountAll(Slot(sourceFile), DifferenceTypes.msInsertDifference);
		}

		public int GetNumberOfDeletions(DifferSourceFiles sourceFile)
		{
			return CountAll(Slot(sourceFile), DifferenceTypes.msDeleteDifference);
		}

		public int GetNumberOfConflicts(DifferSourceFiles sourceFile)
		{
			return CountAll(Slot(sourceFile), DifferenceTypes.msConflictingDifference);
		}

		public int GetNumberOfIgnoredChanges(DifferSourceFiles sourceFile)
		{
			return CountAll(Slot(sourceFile), DifferenceTypes.msIgnoredChange);
		}

		/// <summary>Indices, among the parent's children, of the siblings whose order against this property differs between two compared files.</summary>
		public int[] IndicesOfMatchingMovedProperties
		{
			get
			{
				List<int> indices = new List<int>();
				if (mParent == null || mIsElement)
					return indices.ToArray();
				List<DiffNode> siblings = mParent.Visible(mParent.mChildren, false);
				for (int i = 0; i < siblings.Count; i++)
				{
					DiffNode other = siblings[i];
					int order = 0;
					for (int s = 0; s < Merged && other != this; s++)
					{
						if (mPos[s] < 0 || other.mPos[s] < 0)
							continue;
						int o = Math.Sign(mPos[s] - other.mPos[s]);
						if (order != 0 && o != order)
						{
							indices.Add(i);
							break;
						}
						order = o;
					}
				}
				return indices.ToArray();
			}
		}

		public bool PropertyMoved
		{
			get { return IndicesOfMatchingMovedProperties.Length > 0; }
		}

		public bool MovedPropertyIsModified
		{
			get { return PropertyMoved && (Array.Exists(mTypes, t => t != DifferenceTypes.msNoChanges) || ChildrenHaveIndividualDifferences); }
		}

		/// <summary>Compares this property again after its objects were edited in the files.</summary>
		public void Rediff(int options)
		{
			if (mIsElement)
			{
				mParent.Rediff(options);
				return;
			}
			for (int s = 0; s < 4 && mParent != null; s++)
			{
				PropertyObject container = mParent.Props[s];
				string name = Props[s] != null ? Props[s].Name : mKey;
				if (container == null)
					Props[s] = null;
				else if (mIndex >= 0)
					Props[s] = Offset(s) < container.GetNumElements() ? container.GetPropertyObjectByOffset(Offset(s), 0) : null;
				else
					Props[s] = container.Exists(name, 0) ? container.GetPropertyObject(name, 0) : null;
			}
			Build();
			ComputeAncestors();
		}

		/// <summary>Sets this property (or element) in the merged file from the chosen source, then applies the choices made below it.</summary>
		public bool RefreshPropertyInMergedFileAndApplyAllChanges(int options)
		{
			if (!mDiffer.ThreeWay)
				return false;
			if (mIsElement)
			{
				ApplyElement();
				mParent.ComputeTypes();
				mParent.ComputeAncestors();
				return true;
			}
			if (mParent != null)
			{
				ReplaceMerged(Props[Slot(mApplied)]);
				Build();
			}
			ApplyDescendants(Slot(mApplied));
			Build();
			ComputeAncestors();
			return true;
		}

		public void MarkConflictAsResolved(int options)
		{
			mResolved = true;
			DiffNode property = mIsElement ? mParent : this;
			property.ComputeTypes();
			property.ComputeAncestors();
		}

		#endregion

		#region Report

		/// <summary>Lists, depth first, the properties inserted, deleted or in conflict (once, not their sub-properties)
		/// and the elements that differ.</summary>
		internal void Collect(string path, List<KeyValuePair<string, DiffNode>> rows)
		{
			foreach (DiffNode e in mElements)
				if (Array.Exists(e.mTypes, t => t != DifferenceTypes.msNoChanges))
					rows.Add(new KeyValuePair<string, DiffNode>(path + " [" + e.DisplayName + "]", e));
			foreach (DiffNode child in mChildren)
			{
				string childPath = path + (child.mIndex >= 0 ? child.DisplayName : (path == "" ? "" : ".") + child.Name);
				if (Array.Exists(child.mTypes, t => t == DifferenceTypes.msInsertDifference || t == DifferenceTypes.msDeleteDifference
					|| t == DifferenceTypes.msConflictingDifference))
					rows.Add(new KeyValuePair<string, DiffNode>(childPath, child));
				else
					child.Collect(childPath, rows);
			}
		}

		internal string ReportValue(int s)
		{
			PropertyObject po = Property(s);
			return po == null ? "" : mIsElement ? Text(po, mPart) ?? "" : ValueText(po) ?? TypeText(po);
		}

		internal DifferenceTypes TypeOf(int s)
		{
			return mTypes[s];
		}

		#endregion
	}
}
