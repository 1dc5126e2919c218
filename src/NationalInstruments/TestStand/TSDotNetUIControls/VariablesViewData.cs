namespace NationalInstruments.TestStand.TSDotNetUIControls
{
	using System;
	using System.Collections;
	using System.Runtime.InteropServices;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using System.Text;
	using System.ComponentModel;
	using TestStand = NationalInstruments.TestStand.Interop.API;
	using TSUtil = NationalInstruments.TestStand.TSUtils.MiscUtil;
	using NationalInstruments.TestStand.TSUtils;
	using DragonNet;
	using WPP = DragonNet.WndPropertyPanel;
	using ColumnId = System.Int32;
	using System.IO;

	#region VariablesViewData

	[Guid("4870094E-3D3F-41a0-B69F-8DFDB9643A9F")]
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	[System.Runtime.InteropServices.ProgId("NationalInstruments.TestStand.TSDotNetUIControls.VariablesViewData")]
	[ComVisible(true)]
	public class VariablesViewData : Data, IVariablesViewData
	{
		// Flag and option values passed to the engine as integers.
		private const int PropFlagReadOnly = 0x1;
		private const int PropFlagShared = 0x20000;
		private const int PropFlagImplicitInstance = 0x400000;
		private const int PropFlagNotRenameable = 0x4000000;
		private const int TypeFlagContainerType = 0x2;
		private const int FileProtectionLocked = 2;
		private const int ValueCoercionOptions = 0x301F8;
		private const int CloneOptions = 0x28000000;
		private const int SetValueNoBufferAllocationCheck = 0x400000;
		private const int InsertArrayElementOption = 0x1;
		private const int DeleteElementOptions = 0x400400;
		private const int DontSetDefaultOnTypeDefaultElements = 0x400;
		private const int ArrayBoundsDialogOptions = 3;
		private const int VK_ESCAPE = 0x1B;
		private const string VariableClipboardFormat = "SeqEditor Variable Binary";

		// A: from IVariablesViewData
		// C: The name of the group this item belongs to.
		public string GroupName
		{
			get
			{
				return mGroupName;
			}
		}
		string mGroupName;
		public VariablesViewNet VariablesViewControl
		{
			get
			{
				return mVariablesViewControl;
			}
		}
		VariablesViewNet mVariablesViewControl;	// the containing window

		// The number of array dimensions this element defines
		public int NumberOfDimensions
		{
			get
			{
				return mNumberOfDimensions;
			}
			set
			{
				mNumberOfDimensions = value;
			}
		}
		int mNumberOfDimensions;

		// Used when pasting/inserting to check whether we're inserting an array
		// element into an array.
		// We don't know this data lazily because it requires parent information.
		public bool IsArrayElement
		{
			get
			{
				return mIsArrayElement;
			}
			protected set
			{
				mIsArrayElement = value;
			}
		}
		bool mIsArrayElement;

		// Delegates to the PropertyObject, but avoids calling PropertyObject.GetValNum()
		// since each of these PropertyObject interface calls requires a COM/.NET remoting roundtrip.
		public bool IsArray
		{
			get
			{
				return mIsArray;
			}
		}
		bool mIsArray;

		// Delegates to the PropertyObject, but avoids calling PropertyObject.GetValNum()
		// since each of these PropertyObject interface calls requires a COM/.NET remoting roundtrip.
		public bool IsObject
		{
			get
			{
				return mIsObject;
			}
		}
		bool mIsObject;

		// Delegates to the PropertyObject, but avoids calling PropertyObject.GetValNum()
		// since each of these PropertyObject interface calls requires a COM/.NET remoting roundtrip.
		public NationalInstruments.TestStand.Interop.API.PropertyValueTypes PropertyValueType
		{
			get
			{
				return mPropertyValueType;
			}
		}
		NationalInstruments.TestStand.Interop.API.PropertyValueTypes mPropertyValueType;

		public bool IsReferencedObject
		{
			get
			{
				return mIsReferencedObject;
			}
		}
		bool mIsReferencedObject;

		// A: Used by the editor to determine sorting behavior.
		// C: --
		public bool Sortable
		{
			get
			{
				return mSortable;
			}
			set
			{
				mSortable = value;
			}
		}
		private bool mSortable = true;
		public bool CanInsertArrayElement
		{
			get
			{
				if (IsAliasOrAliasArrayElement)
					return false;
				if (IsArray)
					return IsExpanded() && (MiscUtil.GetArrayDimensions(mPropertyObject) == 1);
				VariablesViewData parentData = GetParentData() as VariablesViewData;
				return parentData != null &&
					parentData.IsArray &&
					parentData.mPropertyObject != null &&
					(MiscUtil.GetArrayDimensions(parentData.mPropertyObject) == 1) &&
					!(parentData.mPropertyObject.Type.ElementType.IsObject && IsExpanded());
			}
		}
		/// <summary>
		/// Only containers go through the index maps. Arrays and other value types always use real
		/// index equal to display index.
		/// </summary>
		protected virtual bool HasDisplayIndex
		{
			get
			{
				return PropertyObject.Type.ValueType == TestStand.PropertyValueTypes.PropValType_Container;
			}
		}
		/// <summary>
		/// Maps a row position under this node to the engine's subproperty index. It must be used
		/// before any GetNthSubProperty call made on behalf of a displayed row.
		/// </summary>
		public int DisplayIndexToRealIndex(int index)
		{
			if (HasDisplayIndex && !IndexConverter.DisplayIndexIsRealIndex)
				return IndexConverter.DisplayToRealIndices[index];
			else
				return index;
		}
		public int RealIndexToDisplayIndex(int index)
		{
			if (HasDisplayIndex && !IndexConverter.DisplayIndexIsRealIndex)
				return IndexConverter.RealToDisplayIndices[index];
			else
				return index;
		}
		/// <summary>
		/// Only containers and arrays can have valid indices. For any other value type the count
		/// stays 0, so every index is rejected.
		/// </summary>
		public bool IsRealIndexValid(int index)
		{
			TestStand.PropertyValueTypes valType = PropertyObject.Type.ValueType;
			int numIndices = 0;
			switch (valType)
			{
				case TestStand.PropertyValueTypes.PropValType_Container:
					numIndices = PropertyObject.GetNumSubProperties("");
					break;
				case TestStand.PropertyValueTypes.PropValType_Array:
					numIndices = PropertyObject.GetNumElements();
					break;
			}
			return 0 <= index && index < numIndices;
		}
		/// <summary>
		/// Once the maps exist, their length is the visible count. Otherwise the control counts
		/// visible subproperties directly.
		/// </summary>
		public int GetNumVisibleSubproperties()
		{
			if (HasDisplayIndex && !IndexConverter.DisplayIndexIsRealIndex)
				return IndexConverter.DisplayToRealIndices.Length;
			else
				return mVariablesViewControl.GetNumVisibleSubproperties(PropertyObject);
		}

		/// <summary>
		/// Drops the maps before refreshing so that the refresh rebuilds them in the new sort
		/// order.
		/// </summary>
		private void RefreshForSorting()
		{
			InvalidIndexConverter();
			mVariablesViewControl.RefreshViews(false);
			((IWindowParent)mVariablesViewControl.WndPropertyPanel).EnsureVisible();
		}
		public void RefreshIfSorting()
		{
			if (mVariablesViewControl.SortOrder != VariablesViewNet.SortOrderTypes.kSortNone)
				RefreshForSorting();
		}
		/// <summary>
		/// Only the parent needs re-sorting, because changing this row's value in the sorted column
		/// can move it among its siblings.
		/// </summary>
		public void RefreshParentIfSortingThisColumn(VariablesViewColumn column)
		{
			if (mVariablesViewControl.SortOrder != VariablesViewNet.SortOrderTypes.kSortNone &&
					mVariablesViewControl.GetColumn(mVariablesViewControl.SortedColumnId) == column)
				((VariablesViewData)GetParentData()).RefreshForSorting();
		}
		public void InvalidIndexConverter()
		{
			mIndexMaps = null;
		}
		private IndexMaps mIndexMaps;
		/// <summary>
		/// Builds the display-to-real index maps lazily and caches them until InvalidIndexConverter
		/// clears them. Any insert, delete, sort change or change to hidden-property visibility
		/// must clear them, or row indices will point at the wrong subproperties.
		/// </summary>
		private IndexMaps IndexConverter
		{
			get
			{
				if (mIndexMaps == null)
				{
					// Walks every real subproperty, hidden ones included, so that
					// RealToDisplayIndices has one slot per real index.
					int numSubprops = PropertyObject.GetNumSubProperties("");		// use raw real index
					mIndexMaps = new IndexMaps();
					mIndexMaps.RealToDisplayIndices = new int[numSubprops];
					List<SortData> displayList = new List<SortData>(numSubprops);
					bool showHidden = mVariablesViewControl.ShowHiddenProperties();
					for (int i = 0; i < numSubprops; i++)
					{
						TestStand.PropertyObject childObj = PropertyObject.GetNthSubProperty("", i, 0);
						if (showHidden || !mVariablesViewControl.IsPropertyHidden(childObj))
							displayList.Add(new SortData(childObj, i));
						// Every real index starts out as -1, meaning "not displayed". Only the
						// entries that survive filtering and sorting are overwritten below.
						mIndexMaps.RealToDisplayIndices[i] = -1;
					}

					// optionally hide more properties from the user display list
					HideAdditionalSubproperties(PropertyObject, displayList);

					// The sorting branch always keeps explicit maps, even when nothing is hidden,
					// because display order then differs from real order.
					if (Sortable && mVariablesViewControl.SortOrder != VariablesViewNet.SortOrderTypes.kSortNone)
					{
						displayList.Sort(new Comparison<SortData>(mVariablesViewControl.CompareSortData));
						// While sorted, a freshly inserted item is pulled out of sort order and
						// placed next to its real predecessor. This keeps it where the user
						// dropped it until the next refresh.
						if (mVariablesViewControl.NewlyInsertedItem != null)
							MoveObjToRealIndexPosition(displayList, mVariablesViewControl.NewlyInsertedItem);
					}
					else if (displayList.Count == numSubprops)
					{
						mIndexMaps.DisplayIndexIsRealIndex = true;
						mIndexMaps.RealToDisplayIndices = null;
					}
					// This runs when sorting is on or when some properties are hidden. For
					// example, with five subproperties and real index 2 hidden,
					// DisplayToRealIndices is [0,1,3,4] and RealToDisplayIndices is [0,1,-1,2,3].
					if (!mIndexMaps.DisplayIndexIsRealIndex)
					{
						mIndexMaps.DisplayToRealIndices = new int[displayList.Count];
						for (int i = 0; i < displayList.Count; i++)
						{
							mIndexMaps.DisplayToRealIndices[i] = displayList[i].Index;		// save real index
							mIndexMaps.RealToDisplayIndices[displayList[i].Index] = i;
						}
					}
				}
				return mIndexMaps;
			}
		}

		protected virtual void HideAdditionalSubproperties(TestStand.PropertyObject obj, List<SortData> props) { }

		/// <summary>
		/// Moves obj inside the already sorted list so that it sits where its real index implies.
		/// Real index 0 goes first, the last real index goes last, and anything else goes right
		/// after the display slot of its real predecessor. For example, with real order a,b,new,c
		/// and sorted order c,b,a,new, the result is c,b,new,a.
		/// </summary>
		private void MoveObjToRealIndexPosition(List<SortData> sortedProps, TestStand.PropertyObject obj)
		{
			int realIndex = PropertyObject.GetSubPropertyIndex("", 0, obj.Name);
			int numSubprops = PropertyObject.GetNumSubProperties("");	// use raw real index
			if (realIndex >= 0 && realIndex < numSubprops)
			{
				TestStand.PropertyObject realObj = PropertyObject.GetNthSubProperty("", realIndex, 0);
				// Nothing is moved unless the name lookup resolves to this exact object. This
				// guards against a stale NewlyInsertedItem that no longer belongs to this
				// container.
				if (realObj == obj)
				{
					// A SortData matches by both real index and object identity, so IndexOf finds
					// the entry built during the scan above.
					SortData searchData = new SortData(obj, realIndex);
					int oldDisplayPlacement = sortedProps.IndexOf(searchData);
					sortedProps.RemoveAt(oldDisplayPlacement);

					// Put it in a new spot in the drawing order
					if (realIndex == 0)	// first index
					{
						sortedProps.Insert(0, searchData);
					}
					else if (realIndex == numSubprops - 1)	// last index
					{
						sortedProps.Add(searchData);
					}
					else
					{ // new item goes after its previous sibling
						int prevRealIndex = realIndex - 1;
						TestStand.PropertyObject predSibling = PropertyObject.GetNthSubProperty("", prevRealIndex, 0);
						SortData predSiblingData = new SortData(predSibling, prevRealIndex);
						// The predecessor is looked up with the same SortData equality, so it
						// needs its real index as well as its object.
						int newLoc = sortedProps.IndexOf(predSiblingData);
						sortedProps.Insert(newLoc + 1, searchData);
					}
				}
			}
		}


		// A: from IVariablesViewData
		// C: True if one of the children of this object is an insertion line.
		public bool HasInsertionLine
		{
			get
			{
				return mHasInsertionLine;
			}
		}
		// Something to flag if a child object is an insertion line
		protected bool mHasInsertionLine;

		// A: from IVariablesViewData
		// C: True if this object is an insertion line, false otherwise.
		public bool IsInsertionLine
		{
			get
			{
				return mIsInsertionLine;
			}
		}
		bool mIsInsertionLine;

		// A: from IVariablesViewData
		// C: A .NET ProperyObject that points to the local or global object being displayed.
		public TestStand.PropertyObject PropertyObject
		{
			get
			{
				return mPropertyObject;
			}
		}
		TestStand.PropertyObject mPropertyObject;

		// A: from IVariablesViewData
		// C: Checks whether the object has attributes or type attributes that are not hidden.
		public virtual bool HasVisibleAttributesForButton()
		{
			bool result = false;
			if (PropertyObject.HasAttributes)
				result = mVariablesViewControl.HasNonhiddenSubproperties(PropertyObject.Attributes);
			if (!result && PropertyObject.HasTypeAttributes)
				result = mVariablesViewControl.HasNonhiddenSubproperties(PropertyObject.TypeAttributes);
			return result;
		}

		// A: from IVariablesViewData
		// C: True if the warning message should be displayed when deleting or false otherwise.
		public virtual bool DisplayWarningOnDelete
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// The resolved file is cached in a CachedFile wrapper, so a null result is remembered too.
		/// A null mFile means "not yet looked up", while a CachedFile holding null means "no file
		/// above this object". Type definitions are never searched and always resolve to null.
		/// </summary>
		public virtual TestStand.PropertyObjectFile File
		{
			get
			{
				// We cache the containing sequence file using CachedFile, even though
				// it might be null, so we don't repeatedly check for it when
				// it doesn't exist on this object.
				if (mFile == null)
				{
					NationalInstruments.TestStand.Interop.API.PropertyObject o = null;
					if ((PropertyObject != null) && !PropertyObject.IsTypeDefinition)
					{
						o = PropertyObject.GetPropertyObject("", 0);
						while (o != null && !(o is TestStand.PropertyObjectFile))
							o = o.Parent;
					}
					// The as-cast yields null when the walk reaches the top without meeting a
					// PropertyObjectFile, and that null is cached.
					mFile = new CachedFile(o as TestStand.PropertyObjectFile);  // assignment can cause null
				}
				return mFile.Value;
			}
			// Setting the file replaces the cached lookup, including a cached null.
			set
			{
				mFile = new CachedFile(value);
			}
		}
		/// <summary>
		/// Wrapper types let a null field mean "not computed yet" even when the computed value is
		/// null or false.
		/// </summary>
		protected class CachedFile
		{
			public TestStand.PropertyObjectFile Value;
			public CachedFile(TestStand.PropertyObjectFile newVal)
			{
				Value = newVal;
			}
		}
		protected CachedFile mFile;

		/// <summary>
		/// The edit context is created once per node and reused. Dispose drops it along with the
		/// property object.
		/// </summary>
		internal TestStand.PropertyObject ObjectContext
		{
			get
			{
				if (mObjectContext == null)
				{
					object editToken;
					mObjectContext = ((TestStand.IEngine)mVariablesViewControl.Engine).NewEditContext(PropertyObject, null, out editToken) as TestStand.PropertyObject;
				}
				return mObjectContext;
			}
		}
		protected TestStand.PropertyObject mObjectContext;
		
		// A: from IVariablesViewData
		// C: Determines if an object is a shared variable.
		public virtual bool IsShared
		{
			get
			{
				if (mIsShared == null)
				{
					bool found = false;
					if (PropertyObject != null &&
						PropertyObject.IsAliasObject("", 0) &&
						(PropertyObject.GetFlags("", 0) & PropFlagShared) != 0)
					{
						found = true;
					}
					else
					{	// we must check up the hierarchy
						VariablesViewData parentData = GetParentData() as VariablesViewData;
						if (parentData != null)
							found = parentData.IsShared;
					}
					mIsShared = new CachedBool(found);
				}
				return mIsShared.Value;
			}
		}
		private CachedBool mIsShared;

		protected class CachedBool
		{
			public bool Value;
			public CachedBool(bool newVal)
			{
				Value = newVal;
			}
		}

		// A: from IVariablesViewData
		// C: True if the object is an alias object or false otherwise.
		public virtual bool IsAlias
		{
			get
			{
				if (mIsAlias == null)
				{
					bool isAlias = false;
					if (PropertyObject == null)
					{
						VariablesViewData parentData = GetParentData() as VariablesViewData;
						if (parentData != null)
							isAlias = parentData.IsAlias;
					}
					else
					{
						isAlias = PropertyObject.IsAliasObject("", 0);
					}
					mIsAlias = new CachedBool(isAlias);
				}
				return mIsAlias.Value;
			}
		}
		private CachedBool mIsAlias; 
		
		// A: from IVariablesViewData
		// C: True if the nearest array among the object and its ancestors is an alias object
		public virtual bool IsAliasOrAliasArrayElement
		{
			get
			{
				if (mIsAliasOrAliasArrayElement == null)
				{
					bool isAlias = false;
					VariablesViewData varData = this;
					while (varData.GetParentData() != null)
					{
						if (varData.IsArray)
						{
							isAlias |= varData.IsAlias;
							break;
						}
						varData = varData.GetParentData() as VariablesViewData;
					}
					mIsAliasOrAliasArrayElement = new CachedBool(isAlias);
				}
				return mIsAliasOrAliasArrayElement.Value;
			}
		}
		private CachedBool mIsAliasOrAliasArrayElement;

		// A: from IVariablesViewData
		// C: True if locked, false otherwise.
		public virtual bool IsLocked
		{
			get
			{
				if (mIsLocked == null)
				{
					bool isLocked = false;
					if (mPropertyObject != null)
						isLocked = IsPropertyLocked(mPropertyObject);
					mIsLocked = new CachedBool(isLocked);
				}
				return mIsLocked.Value;
			}
		}
		private CachedBool mIsLocked;

		/// <summary>
		/// A file counts as locked only when it is both Locked and carries the locked protection
		/// level.
		/// </summary>
		protected virtual bool IsPropertyLocked(TestStand.PropertyObject propertyObject)
		{
			bool isLocked = false;
			// if this is the step properties page
			if ((propertyObject.Parent is TestStand.SequenceContext) &&
				(propertyObject.GetPropertyObject("", 0).Name == "FileGlobalDefaults"))
			{
				// find the file containing this sequence
				NationalInstruments.TestStand.Interop.API.PropertyObjectFile propFile =
					((propertyObject.Parent as TestStand.SequenceContext).SequenceFile as TestStand.PropertyObjectFile);
				isLocked = (propFile.Locked && propFile.Protection == FileProtectionLocked);
			}

			if (!isLocked)
			{
				// walk up the hierarchy and see if any containers are locked.
				TestStand.PropertyObject iterator = propertyObject.GetPropertyObject("", 0);
				// Stops at the first Sequence or PropertyObjectFile found upward, so only the
				// nearest enclosing file decides the lock.
				while (iterator != null)
				{
					NationalInstruments.TestStand.Interop.API.PropertyObjectFile propFile = null;
					if (iterator is TestStand.Sequence)
						propFile = (((TestStand.Sequence)iterator).SequenceFile as TestStand.PropertyObjectFile);
					else if (iterator is TestStand.PropertyObjectFile)
						propFile = (iterator as TestStand.PropertyObjectFile);
					if (propFile != null)
					{
						isLocked = (propFile.Locked && propFile.Protection == FileProtectionLocked);
						break;
					}
					iterator = iterator.Parent;
				}
			}
			return isLocked;
		}
		// A: from IVariablesViewData
		// C: True if this object is a parameter.
		public bool IsParameter
		{
			get
			{
				bool result = false;
				if (PropertyObject != null)
					result = IsPropertyAParameter(PropertyObject);
				return result;
			}
		}
		/// <summary>
		/// True when any object from this one upward is a parameters object, so members nested
		/// inside parameters count as parameters too.
		/// </summary>
		private bool IsPropertyAParameter(TestStand.PropertyObject propertyObject)
		{
			bool result = false;
			TestStand.PropertyObject iterator = propertyObject.GetPropertyObject("", 0);
			while (iterator != null)
			{
				if (MiscUtil.IsParametersObject(iterator))
				{
					result = true;
					break;
				}
				iterator = iterator.Parent;
			}
			return result;
		}
		// A: from IVariablesViewData
		// C: Returns the number of children that this data item has.
		//		Non-windowed items should return 0.
		public override int GetNumChildren()
		{
			if (mNumChildren == null)
			{
				int numChildren = 0;
				if (!IsInsertionLine && PropertyObject != null && (!IsLocked || IsParameter))
				{
					bool isArray;
					TestStand.PropertyValueTypes type = MiscUtil.GetPropertyObjectType(PropertyObject, out isArray);
					if (isArray)
						numChildren = PropertyObject.GetNumElements();
					else if (type == TestStand.PropertyValueTypes.PropValType_Reference && VariablesViewNet.ReferenceValueIsPropertyObject(PropertyObject))
						numChildren = 1;
					else
						numChildren = GetNumVisibleSubproperties();

					// If this object accepts insertions, or is an empty container,
					// then it gets an additional "insertion line" as its last child.
					if (AcceptsInsertions || (numChildren == 0 && type == TestStand.PropertyValueTypes.PropValType_Container))
					{
						numChildren++;
						mHasInsertionLine = true;
					}
				}
				mNumChildren = new CachedInt(numChildren);
			}
			return mNumChildren.Value;
		}
		protected class CachedInt
		{
			public int Value;
			public CachedInt(int newVal)
			{
				Value = newVal;
			}
		}
		protected CachedInt mNumChildren;

		// A: from IVariablesViewData
		// C: True if this object can be cut, false otherwise.  This should really only
		//		be used in control mode, but some things, like window title bars use it.
		public virtual bool IsCuttable
		{
			get
			{
				// Cut needs both copy and delete to be allowed.
				if (mIsCuttable == null)
					mIsCuttable = new CachedBool(IsCopyable && IsDeletable);
				return mIsCuttable.Value;
			}
		}
		private CachedBool mIsCuttable;

		// A: from IVariablesViewData
		// C: True if this object can be copied, false otherwise.  This should really only
		//		be used in control mode, but some things, like window title bars use it.
		public virtual bool IsCopyable
		{
			get
			{
				if (mIsCopyable == null)
					mIsCopyable = new CachedBool(!IsInsertionLine);
				return mIsCopyable.Value;
			}
		}
		private CachedBool mIsCopyable;

		// A: From IVariablesViewData
		protected bool IsFirstShared
		{
			// True for the top shared row of a shared subtree: either the root object of its
			// group, or a shared row whose parent is not shared. Only that row may be renamed or
			// deleted, not its shared members.
			get
			{
				if (mIsFirstShared == null)
				{
					bool parentShared = GetParentData() == null || !((VariablesViewData)(GetParentData())).IsShared;
					bool isFirstShared = GetRootObjectInGroup() == this;
					mIsFirstShared = new CachedBool(IsShared && (isFirstShared || parentShared));
				}
				return mIsFirstShared.Value;
			}
		}
		private CachedBool mIsFirstShared;

		/// <summary>
		/// Every check must pass for a rename to be allowed. The kDelete query to OnCanEditFile is
		/// part of the rule, since a rename removes the old name. Passing excludeAliases as true
		/// skips the alias test.
		/// </summary>
		protected bool GetIsRenameable(bool excludeAliases)
		{
			bool isRenameable = false;
			if (!IsInsertionLine && PropertyObject != null)
			{
				bool isArray, isContainer;
				MiscUtil.GetPropertyObjectType(PropertyObject, out isArray, out isContainer);

				if (!IsReferencedObject && 
					(PropertyObject.GetFlags("", 0) & PropFlagReadOnly) == 0 && 
					!IsGroupName && 
					mVariablesViewControl.OnCanEditFile(new EditingFileEventArgs(this, TestStand.EditKinds.kDelete, new TestStand.PropertyObject[]{PropertyObject})) && 
					(!IsArrayElement | isContainer) && 
					(PropertyObject.GetFlags("", 0) & PropFlagImplicitInstance) == 0)
				{
					// Members of a typed container cannot be renamed, only root type instances or
					// array elements can.
					if (PropertyObject.GetTypeDefinition("", 0) == null || PropertyObject.GetTypeDefinition("", 0).IsRootTypeDefinition || IsArrayElement)
					{
						if (mGroupName != "RunState")
						{
							if (!IsShared || IsFirstShared)
							{
								if (!IsLocked)
								{
									// Because && binds tighter than ||, this reads as: no parent,
									// or (the parent is untyped or this is an array element) and
									// the parent is not read-only.
									if (PropertyObject.Parent == null || ((PropertyObject.Parent.GetTypeDefinition("", 0) == null) || IsArrayElement) &&
										(PropertyObject.Parent.GetFlags("", 0) & PropFlagReadOnly) == 0)
									{
										if (mVariablesViewControl.OnCanEditFile(new EditingFileEventArgs(this, TestStand.EditKinds.kEdit, new TestStand.PropertyObject[]{PropertyObject})) && 
											(PropertyObject.GetFlags("", 0) & PropFlagNotRenameable) == 0)
										{
											if (excludeAliases || !IsAliasOrAliasArrayElement)
												isRenameable = true;
										}
									}
								}
							}
						}
					}
				}
			}
			return isRenameable;
		}
		// A: from IVariablesViewData
		// C: True if the item is renameable, false otherwise.
		public virtual bool IsRenameable
		{
			get
			{
				if (mIsRenameable == null)
					mIsRenameable = new CachedBool(GetIsRenameable(false));
				return mIsRenameable.Value;
			}
		}
		CachedBool mIsRenameable;

		// A: from IVariablesViewData
		// C: True if this object is one of the group names, false otherwise.
		public virtual bool IsGroupName
		{
			get
			{
				if (mIsGroupName == null)
				{
					bool isGroupName = false;
					if (!IsInsertionLine)
						isGroupName = PropertyIsGroupName(PropertyObject);
					mIsGroupName = new CachedBool(isGroupName);
				}
				return mIsGroupName.Value;
			}
		}
		CachedBool mIsGroupName;
		// Checks if the given property object is one of the group names
		protected virtual bool PropertyIsGroupName(TestStand.PropertyObject propertyObject)
		{
			bool isGroupName = false;
			string controlDataName = propertyObject.Name;
			TestStand.PropertyObject parent = propertyObject.GetPropertyObject("", 0);
			if ((controlDataName == "ThisContext" && parent is TestStand.SequenceContext) ||
				((controlDataName == "Locals" || controlDataName == "Parameters")
				&& (parent.Parent is TestStand.Sequence)) ||
				(controlDataName == "Step" && (parent is TestStand.Step) &&
				 ((propertyObject.Parent is TestStand.SequenceContext))) ||
				(controlDataName == "RunState" && parent.Parent is TestStand.SequenceContext) ||
				(controlDataName == "StationGlobals" && (parent == ((TestStand.IEngine)mVariablesViewControl.Engine).Globals)) ||
				(controlDataName == "FileGlobals" && ((parent.Parent == null) || (parent.Parent.Parent is TestStand.SequenceFile))))
			{
				isGroupName = true;
			}
			return isGroupName;
		}
		// A: from IVariablesViewData
		public virtual bool GetIsEditable(bool excludeFlags, bool excludeAliases)
		{
			if (!IsInsertionLine &&
				(excludeFlags || (PropertyObject.GetFlags("", 0) & PropFlagReadOnly) == 0) &&
				(!IsGroupName || PropertyObject.Name == "Step") &&
				mVariablesViewControl.OnCanEditFile(new EditingFileEventArgs(this, TestStand.EditKinds.kEdit, new TestStand.PropertyObject[]{PropertyObject}))	&&
				!IsShared && !IsLocked && (excludeAliases || !IsAliasOrAliasArrayElement) && 
				mGroupName != "RunState")
				return true;

			return false;
		}
		public bool IsEditable
		{
			get
			{
				return GetIsEditable(false, false);
			}
		}

		/// <summary>
		/// Scalar array elements are deletable only in one-dimensional arrays and only when
		/// editable. Every other row goes through the same chain of checks as renaming, but asks
		/// OnCanEditFile only for kDelete.
		/// </summary>
		protected bool GetIsDeletable(bool excludeAliases)
		{
			bool isDeletable = false;
			if (IsArrayElement && PropertyValueType != TestStand.PropertyValueTypes.PropValType_Container)
			{
				isDeletable = NumberOfDimensions == 1 && IsEditable;
			}
			else
			{
				bool isArray = false;
				bool isContainer = false;
				if (PropertyObject != null)
				{
					MiscUtil.GetPropertyObjectType(PropertyObject, out isArray, out isContainer);
				}
				if (!IsInsertionLine &&
					!IsReferencedObject &&
					(PropertyObject.GetFlags("", 0) & PropFlagReadOnly) == 0 &&
					!IsGroupName &&
					mVariablesViewControl.OnCanEditFile(new EditingFileEventArgs(this, TestStand.EditKinds.kDelete, new TestStand.PropertyObject[] { PropertyObject })) &&
					(!IsArrayElement || (isContainer && NumberOfDimensions == 1)) &&
					(PropertyObject.GetFlags("", 0) & PropFlagImplicitInstance) == 0)
				{
					// Alias members cannot be deleted directly.
					if (PropertyObject.GetTypeDefinition("", 0) == null || PropertyObject.GetTypeDefinition("", 0).IsRootTypeDefinition || IsArrayElement)
					{
						if (mGroupName != "RunState")
						{
							if (!IsShared || IsFirstShared)
							{
								if (!IsLocked)
								{
									if (PropertyObject.Parent == null || ((PropertyObject.Parent.GetTypeDefinition("", 0) == null) || IsArrayElement) && (PropertyObject.Parent.GetFlags("", 0) & PropFlagReadOnly) == 0)
									{
										if (excludeAliases || !IsAliasOrAliasArrayElement)
											isDeletable = true;
									}
								}
							}
						}
					}
				}
			}
			return isDeletable;
		}
		// A: from IVariablesViewData
		// C: True if the item is deletable, false otherwise.
		public virtual bool IsDeletable
		{
			get
			{
				if (mIsDeletable == null)
					mIsDeletable = new CachedBool(GetIsDeletable(false));
				return mIsDeletable.Value;
			}
		}
		CachedBool mIsDeletable;

		// A: from IVariablesViewData
		// C: Determines if a new field can be created with respect to data insertions.
		//				True if the editor allows creation and false otherwise.
		public virtual bool AcceptsInsertions
		{
			get
			{
				if (mAcceptsInsertions == null)
				{
					bool acceptsInsertions = false;
					if (!IsInsertionLine)
					{
						bool bPropObjIsArray;
						TestStand.PropertyObject[] editObjects = new TestStand.PropertyObject[]{PropertyObject};
						TestStand.PropertyValueTypes propObjPropValType = MiscUtil.GetPropertyObjectType(PropertyObject, out bPropObjIsArray);
						if ((PropertyObject.GetFlags("", 0) & PropFlagReadOnly) == 0 &&
							(propObjPropValType == TestStand.PropertyValueTypes.PropValType_Container ||
							 	PropertyObject.Type.ValueType == TestStand.PropertyValueTypes.PropValType_Array) &&
							mVariablesViewControl.OnCanEditFile(new EditingFileEventArgs(this, TestStand.EditKinds.kCreate, editObjects)) &&
							!(PropertyObject.GetPropertyObject("", 0) is TestStand.SequenceContext) &&
							mGroupName != "RunState" &&
							!IsReferencedObject &&
							(PropertyObject.Name != "RunState" || !IsGroupName) &&
							(PropertyObject.GetTypeDefinition("", 0) == null || IsArray) &&
							(!bPropObjIsArray || MiscUtil.GetArrayDimensions(mPropertyObject) == 1) &&
							!IsShared &&
							(IsGroupName || !IsAliasOrAliasArrayElement) &&
							!IsLocked &&
							(mGroupName != "StationGlobals" || mVariablesViewControl.NumberRunningExecutions == 0) &&
							!mPropertyObject.IsTypeDefinition)
						{
							acceptsInsertions = true;
						}
					}
					mAcceptsInsertions = new CachedBool(acceptsInsertions);
				}
				return mAcceptsInsertions.Value;
			}
		}
		CachedBool mAcceptsInsertions;

		// A: from IVariablesViewData
		public virtual bool CanEditNumericFormat
		{
			get
			{
				if (mCanEditNumericFormat == null)
				{
					bool canEdit = false;
					if (!IsInsertionLine)
					{
						bool isArray;
						bool isContainer;
						string lowerBounds;
						string upperBounds;
						int numElements;
						TestStand.PropertyValueTypes elemPropValType = TestStand.PropertyValueTypes.PropValType_Container;

						TestStand.PropertyValueTypes propObjPropValType = MiscUtil.GetPropertyObjectType(PropertyObject, out isArray, out isContainer);
						if (isArray)
							PropertyObject.GetDimensions("", 0, out lowerBounds, out upperBounds, out numElements, out elemPropValType);

						if ((VariablesViewNet.HasNumericFormat(propObjPropValType) && isContainer) || (isArray && VariablesViewNet.HasNumericFormat(elemPropValType)))
							canEdit = IsEditable;
					}
					mCanEditNumericFormat = new CachedBool(canEdit);
				}
				return mCanEditNumericFormat.Value;
			}
		}
		CachedBool mCanEditNumericFormat;

		// A: from VariablesViewData
		public bool HasRepresentation
		{
			get
			{
				if (mHasRepresentation == null)
				{
					bool hasRep = false;
					if (PropertyObject != null)
					{
						bool isArray;
						bool isContainer;
						string lowerBounds;
						string upperBounds;
						int numElements;
						TestStand.PropertyValueTypes elemPropValType = TestStand.PropertyValueTypes.PropValType_Container;

						TestStand.PropertyValueTypes propObjPropValType = MiscUtil.GetPropertyObjectType(PropertyObject, out isArray, out isContainer);
						if (isArray)
							PropertyObject.GetDimensions("", 0, out lowerBounds, out upperBounds, out numElements, out elemPropValType);

						if ((propObjPropValType == TestStand.PropertyValueTypes.PropValType_Number && isContainer) ||
							(isArray && elemPropValType == TestStand.PropertyValueTypes.PropValType_Number) ||
							(propObjPropValType == TestStand.PropertyValueTypes.PropValType_Enum && isContainer) ||
							(isArray && elemPropValType == TestStand.PropertyValueTypes.PropValType_Enum))
						{
							hasRep = true;
						}
					}
					mHasRepresentation = new CachedBool(hasRep);
				}
				return mHasRepresentation.Value;
			}
		}
		CachedBool mHasRepresentation;

		// A: from VariablesViewData
		public virtual bool CanEditRepresentation
		{
			get
			{
				if (mCanEditRepresentation == null)
				{
					bool canEdit = false;
					// Representation can only be changed on untyped properties.
					if (!IsInsertionLine && HasRepresentation && IsEditable &&
							PropertyObject.GetTypeDefinition("", 0) == null)
						canEdit = true;
					mCanEditRepresentation = new CachedBool(canEdit);
				}
				return mCanEditRepresentation.Value;
			}
		}
		CachedBool mCanEditRepresentation;

		// A: from IVariablesViewData
		public virtual bool CanEditPropertyFlags(bool excludeFlags = false)
		{
			bool can = false;
			bool bIsArray = false;
			bool isContainer = false;
			if (PropertyObject != null)
				MiscUtil.GetPropertyObjectType(PropertyObject, out bIsArray, out isContainer);

			if (GetIsEditable(excludeFlags, false) && isContainer)
			{
				if (PropertyObject.GetTypeDefinition("", 0) == null ||
					(PropertyObject.GetTypeDefinition("", 0).GetTypeFlags("", 0) & TypeFlagContainerType) == 0)
					can = true;
			}
			return can;
		}

		// A: from IVariablesViewData
		public virtual object LocationDetails
		{
			get
			{
				return new VariablesViewLocationDetails();
			}
		}
		// A: from IVariablesViewData
		public virtual TestStand.ApplicationSites ApplicationSite
		{
			get
			{
				return TestStand.ApplicationSites.Appsite_EditorUIControl;
			}
		}

		/// <summary>
		/// Row state such as array element, insertion line and group name is filled in later by
		/// InitializeChildData. The constructor caches only the value type so later checks avoid
		/// engine round trips.
		/// </summary>
		public VariablesViewData(VariablesViewData parentData, TestStand.PropertyObject propertyObject,
			VariablesViewNet variablesViewControl) : base((Data)parentData)
		{
			mPropertyObject = propertyObject;
			mVariablesViewControl = variablesViewControl;
			mIsArrayElement = false;
			mIsInsertionLine = false;
			mIsReferencedObject = false;
			mHasInsertionLine = false;
			mGroupName = "";
			if (propertyObject != null)
				mPropertyValueType = MiscUtil.GetPropertyObjectType(propertyObject, out mIsArray, out mIsObject);
		}

		//---------------------------------------------------------------------
		// Implements Data methods
		//---------------------------------------------------------------------

		public override InputWindow CreateInputWindow(TIWCreate createStruct)
		{
			return mVariablesViewControl.GetColumn(createStruct.columnId).CreateInputWindow(this, createStruct);
		}
		public override string GetStringValue(TIWValueArgs args)
		{
			return mVariablesViewControl.GetColumn(args.columnId).GetStringValue(this, args);
		}
		public override long GetNumericValue(TIWValueArgs args)
		{
			return mVariablesViewControl.GetColumn(args.columnId).GetNumericValue(this, args);
		}
		public override object GetObjectValue(TIWValueArgs args)
		{
			return mVariablesViewControl.GetColumn(args.columnId).GetObjectValue(this, args);
		}
		/// <summary>
		/// The value is written only when it differs from the current one, which avoids spurious
		/// modifications. The guard blocks paint reentrancy while the engine call runs.
		/// </summary>
		public override bool SetStringValue(TIWValueArgs args, string str)
		{
			bool retVal = true;
			using (new WPP.AutoWMPaintReentrancyGuard())
			{
				if (mVariablesViewControl.GetColumn(args.columnId).GetStringValue(this, args) != str)
					retVal = mVariablesViewControl.GetColumn(args.columnId).SetStringValue(this, str, args);
			}
			return retVal;
		}
		public override bool SetNumericValue(TIWValueArgs args, long dwValue)
		{
			return mVariablesViewControl.GetColumn(args.columnId).GetNumericValue(this, args) == dwValue ||
				mVariablesViewControl.GetColumn(args.columnId).SetNumericValue(this, dwValue, args);
		}
		/// <summary>
		/// Both a reference-equal and an Equals-equal value count as unchanged and skip the write.
		/// </summary>
		public override bool SetObjectValue(TIWValueArgs args, object itemData)
		{
			object curValue = mVariablesViewControl.GetColumn(args.columnId).GetObjectValue(this, args);
			return curValue == itemData ||
				object.Equals(curValue, itemData) ||
				mVariablesViewControl.GetColumn(args.columnId).SetObjectValue(this, itemData, args);
		}

		/// <summary>
		/// Only one temporary context menu is kept, and the previous one is disposed before a new
		/// one is built.
		/// </summary>
		public override void GetContextMenu(TIWMenuAttributes menuAttr)
		{
			if (mVariablesViewControl.TemporaryContextMenu != null)
			{
				mVariablesViewControl.TemporaryContextMenu.Dispose();
				mVariablesViewControl.TemporaryContextMenu = null;
			}

			mVariablesViewControl.TemporaryContextMenu = new ContextMenu();
			mVariablesViewControl.BuildContextMenu(mVariablesViewControl.TemporaryContextMenu, false);
			menuAttr.menu = mVariablesViewControl.TemporaryContextMenu;
		}

		/// <summary>
		/// File drops never insert a variable. A group row inserts below when expanded and at its
		/// own position when collapsed. Any other row inserts above itself if its parent accepts
		/// insertions.
		/// </summary>
		public override InsertionType GetInsertionPolicy(InsertionAttributes insertAttributes)
		{
			if (insertAttributes.DataObject.GetDataPresent(DataFormats.FileDrop))
				return InsertionType.kNone;

			// This code relies upon the object passed to it being a variables view data item.
			InsertionType iType = InsertionType.kNone;
			if (this.IsGroupName)
			{
				if (AcceptsInsertions)
				{
					if (IsExpanded())
						iType = InsertionType.kInsertBelow;
					else
						iType = InsertionType.kInsertAt;
				}
			}
			else if (((VariablesViewData)this.GetParentData()).AcceptsInsertions)
				iType = InsertionType.kInsertAbove;

			// Inserting above the very first row becomes an insert-at, since there is no row above
			// it.
			if (iType == InsertionType.kInsertAbove && this.GetRow() == 0)
				iType = InsertionType.kInsertAt;

			return iType;
		}
		public override string Identifier
		{
			get
			{
				if (PropertyObject != null)
					return GetIdentifierForPropertyObject(PropertyObject);
				else
					return string.Empty;
			}
		}

		/// <summary>
		/// Named, non-array objects are identified by name. Unnamed objects and array elements are
		/// identified by their COM identity pointer, printed as a number. That identifier only
		/// matches while the same object instance is alive.
		/// </summary>
		protected virtual string GetIdentifierForPropertyObject(TestStand.PropertyObject obj)
		{
			if (!string.IsNullOrEmpty(obj.Name) && !MiscUtil.IsArrayElement(obj))
				return obj.Name;
			else
			{
				System.IntPtr pUnk = System.IntPtr.Zero;
				try
				{
					pUnk = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(obj);
					string hexStr = pUnk.ToString();
					return hexStr;
				}
				finally
				{
					// GetIUnknownForObject adds a reference, so it is released even when
					// formatting throws.
					if (pUnk != System.IntPtr.Zero)
						System.Runtime.InteropServices.Marshal.Release(pUnk);
				}
			}
		}

		/// <summary>
		/// Any exception during the search counts as "not found". When this row's file holds the
		/// location, the answer comes from the control's index path, and an empty path or any -1 in
		/// it means not found.
		/// </summary>
		public virtual bool HasLocation(NationalInstruments.TestStand.Interop.API.Location location, out bool propertyIsHidden, out System.Collections.Generic.List<int> indices)
		{
			indices = null;
			propertyIsHidden = false;
			try
			{
				bool isArray = false;
				if (PropertyObject != null)
					MiscUtil.GetPropertyObjectType(PropertyObject, out isArray);
				if (File != null && ((NationalInstruments.TestStand.Interop.API.PropertyObject)File).Exists(location.BaseAttributesPath, 0))
				{
					indices = mVariablesViewControl.BuildIndicesForGotoLocation(File, location, out propertyIsHidden);
					if (indices.Count == 0)
						return false;
					foreach (int i in indices)
					{
						if (i == -1)
							return false;
					}
					return true;
				}
				else if (!isArray)  // avoids cartesian explosion when sequence has very large arrays
				{
					int numChildren = GetNumChildren();
					for (int i = 0; i < numChildren; i++)
					{
						VariablesViewData child = GetChild(i) as VariablesViewData;
						if (child.PropertyObject != null &&
							MiscUtil.GetPropertyObjectType(PropertyObject) != TestStand.PropertyValueTypes.PropValType_Reference &&
							!(child.PropertyObject.GetPropertyObject("", 0) is TestStand.SequenceContext) &&
							child.HasLocation(location, out propertyIsHidden, out indices))
							return true;
					}
				}
				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}

		// For use only during goto location
		public VariablesViewData GetRootObjectInGroup()
		{
			VariablesViewData varData = this;
			while ((varData.GetParentData() != null) && !((VariablesViewData)(varData.GetParentData())).IsGroupName)
				varData = varData.GetParentData() as VariablesViewData;
			return varData;
		}

		public override void InputWindowEvent(TIWEvent iwEvent)
		{
			mVariablesViewControl.GetColumn(iwEvent.columnId).InputWindowEvent(this, iwEvent);
		}

		#region ChangeTypeMenu
		// Will be overridden for derived class for specific 'change type' context menus
		// Needs to Clear the menu and then rebuild it
		public virtual void BuildReplaceWithMenu(System.Windows.Forms.ContextMenu contextMenu)
		{
			contextMenu.MenuItems.Clear();

			MenuItem myMenu;
			MenuItem groupMenu;
			MenuItem[] groupMenuItems = mVariablesViewControl.CreateInsertVariablesMenuItems(
										File,
										new EventHandler(this.ChangeTypeBasic),
										new EventHandler(this.ChangeTypeBasicArray),
										new EventHandler(this.ChangeTypeComplex),
										new EventHandler(this.ChangeTypeComplexArray),
										out myMenu,
										out groupMenu);
			
			// disable invalid types in menu
			TestStand.PropertyObject typeDef;			
			typeDef = mVariablesViewControl.IsAttributesVariablesView ? VariablesViewNet.GetRootOfTypeDefinition(mVariablesViewControl.Root.PropertyObject) : VariablesViewNet.GetRootOfTypeDefinition(PropertyObject);
			if (typeDef != null)
			{
				// These fixed positions depend on the order of items returned by
				// CreateInsertVariablesMenuItems, and must change if that order changes.
				VariablesViewNet.DimInvalidTypesInMenu(groupMenuItems[6], typeDef.Name, mVariablesViewControl.Engine);
				VariablesViewNet.DimInvalidTypesInMenu(groupMenuItems[8].MenuItems[6], typeDef.Name, mVariablesViewControl.Engine);
			}
			
			contextMenu.MenuItems.AddRange(groupMenuItems);
		}
		#endregion

		// The ChangeType* functions are common to all context menus that have an ChangeType menu item
		#region ChangeTypeMenu
		void ChangeTypeBasic(object sender, EventArgs e)
		{
			MenuItem item = sender as MenuItem;
			ChangeType(item, false, false);
		}
		void ChangeTypeComplex(object sender, EventArgs e)
		{
			MenuItem item = sender as MenuItem;
			ChangeType(item, false, true);
		}
		void ChangeTypeBasicArray(object sender, EventArgs e)
		{
			MenuItem item = sender as MenuItem;
			ChangeType(item, true, false);
		}
		void ChangeTypeComplexArray(object sender, EventArgs e)
		{
			MenuItem item = sender as MenuItem;
			ChangeType(item, true, true);
		}

		// isNamedType indicates the menu item names a named type
		private void ChangeType(MenuItem item, bool isArray, bool isNamedType)
		{
			TestStand.PropertyValueTypes type;
			string typeName = "";
			// map item text to the property object type enum
			if (isNamedType)
			{
				type = TestStand.PropertyValueTypes.PropValType_NamedType;
				typeName = item.Text;
			}
			else if (MiscUtil.RString(mVariablesViewControl.Engine, "OBJECT TYPES", "Num") == item.Text)
				type = TestStand.PropertyValueTypes.PropValType_Number;
			else if (MiscUtil.RString(mVariablesViewControl.Engine, "OBJECT TYPES", "Str") == item.Text)
				type = TestStand.PropertyValueTypes.PropValType_String;
			else if (MiscUtil.RString(mVariablesViewControl.Engine, "OBJECT TYPES", "Bool") == item.Text)
				type = TestStand.PropertyValueTypes.PropValType_Boolean;
			else if (MiscUtil.RString(mVariablesViewControl.Engine, "OBJECT TYPES", "Ref") == item.Text)
				type = TestStand.PropertyValueTypes.PropValType_Reference;
			else
				type = TestStand.PropertyValueTypes.PropValType_Container;

			ChangeType(type, typeName, isArray);
		}

		/// <summary>
		/// The first entry is always this row's object. With several steps selected, the same
		/// variable is also resolved in each selected step through its path relative to the step,
		/// using the array offset when the parent is an array.
		/// </summary>
		public TestStand.PropertyObject[] GetObjectsToEditForChangeType()
		{
			List<TestStand.PropertyObject> objectsToEdit = new List<TestStand.PropertyObject>();
			TestStand.PropertyObject containerDataHdr = (GetParentData() as VariablesViewData).PropertyObject.GetPropertyObject("", 0);
			objectsToEdit.Add(PropertyObject);

			TestStand.PropertyObject step = null;
			if (mVariablesViewControl.NumberSelectedSteps > 1)
			{
				step = containerDataHdr;
				while (step != null && !(step is TestStand.Step))
					step = step.Parent;
			}
			if (step != null)
			{
				string location = containerDataHdr.GetLocation(step);
				foreach (TestStand.PropertyObject stepProp in mVariablesViewControl.SelectedSteps)
				{
					TestStand.PropertyObject objToEdit = stepProp.GetPropertyObject(location, 0);
					if (MiscUtil.PropertyObjectIsArray(objToEdit))
						objectsToEdit.Add(objToEdit.GetPropertyObjectByOffset((int)Index, 0));
					else
						objectsToEdit.Add(objToEdit.GetPropertyObject(PropertyObject.Name, 0));
				}
			}
			return objectsToEdit.ToArray();
		}

		/// <summary>
		/// Changes the type by building a fresh object with the old name, then copying over a
		/// coerced value, flags, comment and attributes. The old object is replaced in place, so
		/// references by name keep working. Replacing it with a fresh object rather than retyping
		/// it keeps the old object's modified state out of the new variable.
		/// </summary>
		protected virtual void ChangeType(TestStand.PropertyValueTypes type, string typeName, bool isArray)
		{
			TestStand.PropertyObject containerDataHdr = (GetParentData() as VariablesViewData).PropertyObject.GetPropertyObject("", 0);
			string oldDataName = PropertyObject.Name;
			// Save important stuff (flags, comments)
			int oldflags = PropertyObject.GetFlags("", 0);
			string oldComment = PropertyObject.Comment;

			TestStand.PropertyObject newDataHdr = ((TestStand.IEngine)mVariablesViewControl.Engine).NewPropertyObject(type, isArray, typeName, 0);

			TestStand.PropertyValueTypes newType = MiscUtil.GetPropertyObjectType(newDataHdr, out isArray);
			newDataHdr.Name = oldDataName;

			// The only reason we do all of this early value initialization is so that we don't
			// store spurious modified flags in the newly created variable.
			// A COMException can be thrown if values underflow or overflow during the conversion.
			try
			{
				switch (newType)
				{
					case TestStand.PropertyValueTypes.PropValType_String:
						string strVal = PropertyObject.GetValString("", ValueCoercionOptions);
						newDataHdr.SetValString("", 0, strVal);
						break;
					
					case TestStand.PropertyValueTypes.PropValType_Boolean:
						bool bVal = false;
						// An enum is turned into a boolean through its number, so any nonzero
						// value becomes true.
						if (MiscUtil.GetPropertyObjectType(PropertyObject) == TestStand.PropertyValueTypes.PropValType_Enum)
							bVal = PropertyObject.GetValNumber("", ValueCoercionOptions) != 0;
						else
							bVal = PropertyObject.GetValBoolean("", ValueCoercionOptions);
						newDataHdr.SetValBoolean("", 0, bVal);
						break;
					
					case TestStand.PropertyValueTypes.PropValType_Number:
						double doubleVal = PropertyObject.GetValNumber("", ValueCoercionOptions);
						newDataHdr.SetValNumber("", 0, doubleVal);
						break;

					case TestStand.PropertyValueTypes.PropValType_Enum:
						if (MiscUtil.GetPropertyObjectType(PropertyObject) == TestStand.PropertyValueTypes.PropValType_String)
						{
							string formattedStrVal = PropertyObject.GetValString("", ValueCoercionOptions);
							newDataHdr.SetValString("", ValueCoercionOptions, formattedStrVal);
						}
						else
						{
							switch (PropertyObject.Type.Representation)
							{
								case TestStand.PropertyRepresentations.PropRep_Int64:
									long i64Val = (long)PropertyObject.GetValInteger64("", ValueCoercionOptions);
									newDataHdr.SetValInteger64("", ValueCoercionOptions, i64Val);
									break;
								case TestStand.PropertyRepresentations.PropRep_UInt64:
									ulong ui64Val = (ulong)PropertyObject.GetValUnsignedInteger64("", ValueCoercionOptions);
									newDataHdr.SetValUnsignedInteger64("", ValueCoercionOptions, ui64Val);
									break;
								default:
									double igVal = PropertyObject.GetValNumber("", ValueCoercionOptions);
									newDataHdr.SetValNumber("", ValueCoercionOptions, igVal);
									break;
							} // switch
						}
						break;

					// the rest of these we leave as defaults
					default:
						break;
				} // switch
			}
			catch (System.Runtime.InteropServices.COMException)
			{	
				// If we get an exception, that means that the new type doesn't have
				// exactly the same value as the value in the old type, so we let the
				// type be default constructed instead.
			}

			// Don't clobber comments and flags when changing type
			// restore flags
			newDataHdr.SetFlags("", 0, oldflags);
			// restore comments
			newDataHdr.Comment = oldComment;

			// Do not copy the variable properties if the type or the current variable is an IO Session
			if (!MiscUtil.VariableIsIOSession(newDataHdr, false) && !MiscUtil.VariableIsIOSession(PropertyObject, false))
				MiscUtil.CopyAttributes(newDataHdr, PropertyObject);

			// For array types the bounds dialog comes first, and cancelling it abandons the whole
			// change.
			if (!isArray || newDataHdr.DisplayArrayBoundsDialog("", ArrayBoundsDialogOptions))
			{
				TestStand.PropertyObject[] objsToEdit = GetObjectsToEditForChangeType();
				if (mVariablesViewControl.OnEditingFile(new EditingFileEventArgs(this, TestStand.EditKinds.kTypeChange, objsToEdit)))
				{
					VariablesViewNet.VariablesViewUndoItemCreator undoItemCreator = new VariablesViewNet.VariablesViewUndoItemCreator(
						NationalInstruments.TestStand.Interop.API.EditKinds.kTypeChange,
						File,
						"",
						mVariablesViewControl.Engine,
						mVariablesViewControl.SupportUndo);
					TestStand.PropertyObject step = null;
					if (mVariablesViewControl.NumberSelectedSteps > 1)
					{
						step = containerDataHdr;
						while (step != null && !(step is TestStand.Step))
							step = step.Parent;
					}
					// With several steps selected, each selected step gets its own clone, and each
					// replacement is recorded as a separate edit in the same undo item.
					if (step != null)
					{
						string objLoc = containerDataHdr.GetLocation(step);
						foreach (TestStand.PropertyObject stepProp in mVariablesViewControl.SelectedSteps)
						{
							TestStand.PropertyObject containerDataDuplicate = stepProp.GetPropertyObject(objLoc, 0);
							TestStand.PropertyObject newDataHdrDuplicate = newDataHdr.Clone("", CloneOptions);

							// Now, set the existing variable value to the contents of the new variable.  
							// This preserves the old name and all the references to it.
							if (MiscUtil.PropertyObjectIsArray(containerDataDuplicate))
							{
								undoItemCreator.BeginEdit(containerDataDuplicate.GetPropertyObjectByOffset((int)Index, 0));
								containerDataDuplicate.SetPropertyObjectByOffset((int)Index,
									SetValueNoBufferAllocationCheck,
									newDataHdrDuplicate);
							}
							else
							{
								undoItemCreator.BeginEdit(containerDataDuplicate.GetPropertyObject(PropertyObject.Name, 0));
								containerDataDuplicate.SetPropertyObject(PropertyObject.Name,
									SetValueNoBufferAllocationCheck,
									newDataHdrDuplicate);
							}

							undoItemCreator.EndEdit();
						}
						if (MiscUtil.PropertyObjectIsArray(PropertyObject.Parent))
							PropertyObject.Parent.SetPropertyObjectByOffset((int)Index, SetValueNoBufferAllocationCheck, newDataHdr);
						else
							PropertyObject.Parent.SetPropertyObject(PropertyObject.Name, SetValueNoBufferAllocationCheck, newDataHdr);
					}
					else
					{
						undoItemCreator.BeginEdit(PropertyObject);

						// Now, set the existing variable value to the contents of the new variable.  
						// This preserves the old name and all the references to it.
						if (MiscUtil.PropertyObjectIsArray(PropertyObject.Parent))
							PropertyObject.Parent.SetPropertyObjectByOffset((int)Index, SetValueNoBufferAllocationCheck, newDataHdr);
						else
							PropertyObject.Parent.SetPropertyObject(PropertyObject.Name, SetValueNoBufferAllocationCheck, newDataHdr);

						undoItemCreator.EndEdit();
					}
					// The used-types list, the edited notification and the undo item are only
					// produced when at least one edit was recorded.
					if (undoItemCreator.HaveEditsBeenMade)
					{
						if (File != null)
							File.TypeUsageList.AddUsedTypes(newDataHdr);
						mVariablesViewControl.OnFileEdited(new FileEditedEventArgs(false, this, NationalInstruments.TestStand.Interop.API.EditKinds.kTypeChange, objsToEdit));
						undoItemCreator.CreateAndPostUndoItem(0, ApplicationSite, LocationDetails);
					}
				}
			}
		}
		#endregion

		// Returns true if the current contents of the clipboard can be inserted at this VariablesViewData.
		// Mono gives no data object for an empty clipboard.
		public bool AcceptsCurrentClipboardDataForInsertion()
		{
			System.Windows.Forms.IDataObject dataObject = Clipboard.GetDataObject();
			return dataObject != null && AcceptsDataObjectForInsertion(dataObject);
		}

		// Returns true if the data object's contents can be inserted at this VariablesViewData.
		public virtual bool AcceptsDataObjectForInsertion(System.Windows.Forms.IDataObject dataObject)
		{
			return (AcceptsInsertions
				&& dataObject.GetDataPresent(DataFormats.GetFormat(VariableClipboardFormat).Name))
				|| dataObject.GetDataPresent(DataFormats.FileDrop);
		}

		/// <summary>
		/// The checks run in order and later ones only narrow the effect. Move is lowered to Copy
		/// when dropping into the dragged item's own subtree, or when the source is a rebuilt
		/// answer file. Dropping is refused onto a dragged item or one of its descendants, and for
		/// a sorted move within the same parent.
		/// </summary>
		public override void QueryDragEffect(DragEventArgs drgEvent)
		{
			// Set the effect based on the allowed effect and on the control state based on the mouse location.
			VariablesViewData viewDataToInsertInto = null;
			if (drgEvent.Data.GetDataPresent(DataFormats.FileDrop))
			{
				drgEvent.Effect = DragDropEffects.All;
				return;		// shortcircuit so the following pasteability logic doesn't gobble it up
			}
			if (this.IsGroupName && !this.IsExpanded())
				drgEvent.Effect = DragDropEffects.None;
			else if (this.IsGroupName)
				viewDataToInsertInto = this;
			else
				viewDataToInsertInto = (this.GetParentData() as VariablesViewData);

			// Check to see if we can paste this item
			if (viewDataToInsertInto == null ||
				viewDataToInsertInto.PropertyObject == null ||
				!viewDataToInsertInto.AcceptsDataObjectForInsertion(drgEvent.Data))
			{
				drgEvent.Effect = DragDropEffects.None;
			}
			else
			{
				if (VariablesViewNet.DraggedData != null)
				{
					// If we are doing an insertion from the same source
					foreach (Data draggedData in VariablesViewNet.DraggedData)
					{
						VariablesViewData draggedVariable = draggedData as VariablesViewData;
						// Walks from this row up to the root, so dropping onto a dragged row or
						// anywhere beneath it is refused.
						for (VariablesViewData v = this; v != null; v = v.GetParentData() as VariablesViewData)
						{
							if (draggedVariable == null || v == draggedData || draggedVariable.PropertyObject == null)
							{
								drgEvent.Effect = DragDropEffects.None;		// Conditions aren't met to drop them here
								return;
							}
						}
					}

					// If this is an array, check to see if the items we are putting into it are of the right type
					// If the type definition is null, then this array is variant.
					// Type defs can be null for simple types like Boolean or Numeric
					if (viewDataToInsertInto.IsArray && VariablesViewNet.DraggedPropertyObjects.Count > 0)
					{
						// If element is object type, then see if type def is null
						TestStand.PropertyObjectType arrElemType = viewDataToInsertInto.PropertyObject.Type.ElementType;

						TestStand.PropertyObject typeDef = null;
						if (arrElemType.IsObject)
						{
							typeDef = viewDataToInsertInto.PropertyObject.GetPropertyObject("", 0).ArrayElementPrototype;
						}
						// Element types are only checked when the array's element type is known.
						// An object array without a prototype accepts anything.
						if (typeDef != null || !arrElemType.IsObject)
						{
							if (!VariablesViewNet.ObjectsHaveThisType(VariablesViewNet.DraggedPropertyObjects, viewDataToInsertInto.PropertyObject.Type.ElementType, typeDef))
								drgEvent.Effect = DragDropEffects.None;
						}

						// If we are doing a cut/paste and we're pasting into a sub tree of the item
						// we're cutting, then don't allow it.
						if (drgEvent.Effect == DragDropEffects.Move)
						{
							for (Data d = viewDataToInsertInto; d != null; d = d.GetParentData())
							{
								foreach (Data draggedData in VariablesViewNet.DraggedData)
								{
									if (d == draggedData)
										drgEvent.Effect = DragDropEffects.Copy;		// You are trying to drop it on a subtree of the thing you're cutting
								}
							}
						}
					}
				}

				// do the fast check to see if the data we're dragging is an answer file
				if (drgEvent.Effect != DragDropEffects.None && VariablesViewNet.DragStart != null && VariablesViewNet.DragStart.Rebuilt)
					drgEvent.Effect = DragDropEffects.Copy;		// Paste/*move* action will be converted to copy for answer files

				// With sorting on, a move within the same parent would only append unsorted, so it
				// is refused.
				if (drgEvent.Effect == DragDropEffects.Move && viewDataToInsertInto != null &&
						viewDataToInsertInto.Sortable && mVariablesViewControl.SortOrder != VariablesViewNet.SortOrderTypes.kSortNone)
				{
					// Can't do unsorted inserts into a sorted list.  Doesn't make any sense since insertions will append at the end, unsorted.
					foreach (Data draggedData in VariablesViewNet.DraggedData)
					{
						if (draggedData.GetParentData() == viewDataToInsertInto)
						{
							drgEvent.Effect = DragDropEffects.None;
							return;
						}
					}
				}
			}
		}
		/// <summary>
		/// Steps, sequences and sequence files cannot become variables and are dropped from pasted
		/// data.
		/// </summary>
		protected TestStand.PropertyObject[] RemoveDisallowedObjectsForInsertData(TestStand.PropertyObject[] propObjs)
		{
			List<TestStand.PropertyObject> retVals = new List<NationalInstruments.TestStand.Interop.API.PropertyObject>();
			foreach (TestStand.PropertyObject obj in propObjs)
				if (!(obj is TestStand.Step) && !(obj is TestStand.Sequence) && !(obj is TestStand.SequenceFile))
					retVals.Add(obj);
			return retVals.ToArray();
		}

		public virtual TestStand.IUndoItem InsertData(System.Windows.Forms.IDataObject data, int insertionIndex)
		{
			try
			{
				if (data.GetDataPresent(DataFormats.GetFormat(VariableClipboardFormat).Name))
				{
					TestStand.PropertyObject[] linkedPropObj = null;
					TestStand.TypeUsageList usageList;

					// Used to paste from the clipboard.  Drag and drop uses the same structure though
					MemoryStream memStream;
					memStream = data.GetData(DataFormats.GetFormat(VariableClipboardFormat).Name) as MemoryStream;
					// The clipboard payload is UTF-16 text that the engine unserializes into
					// objects and types, prompting the user on type conflicts.
					byte[] bufArray = new byte[memStream.Length];
					memStream.Read(bufArray, 0, (int)(memStream.Length));
					string str = new UnicodeEncoding().GetString(bufArray);

					linkedPropObj = ((TestStand.IEngine)mVariablesViewControl.Engine).UnserializeObjectsAndTypes(
						str, out usageList, 0,
							TestStand.TypeConflictHandlerTypes.ConflictHandler_Prompt);

					linkedPropObj = RemoveDisallowedObjectsForInsertData(linkedPropObj);
					return InsertPropertyObjects(linkedPropObj, insertionIndex);
				}
			}
			catch (System.Runtime.Remoting.RemotingException)
			{
				System.Windows.Forms.MessageBox.Show(TSUtil.RString(mVariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "UNSUPPORTED_DRAG_AND_DROP_OPERATION"),
					 TSUtil.RString(mVariablesViewControl.Engine, "TE_ERRORS", "TE_OPERATION_CANCELED"),
					 System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
			}
			catch (COMException ex)
			{	// These exceptions can get thrown if we use unsupported protocols
				NationalInstruments.TestStand.TSUtils.MiscUtil.DisplayException(mVariablesViewControl.Engine, ex);
			}
			return null;
		}

		// Override to support renaming in arrays when dragging and dropping.
		// Return true if the given name is already used in this data item.
		public virtual bool ContainsArrayElementName(string name)
		{
			// have to override this for arrays
			return false;
		}

		// For dealing with duplicate field names when inserting
		public virtual void UpdateNameForInsert(TestStand.PropertyObject propertyObject)
		{
			TestStand.PropertyObject containerDataHdr = PropertyObject.GetPropertyObject("", 0);
			TestStand.PropertyObject step = null;
			if (mVariablesViewControl.NumberSelectedSteps > 1)
			{
				step = containerDataHdr;
				while (step != null && !(step is TestStand.Step))
					step = step.Parent;
			}
			if (step != null)
			{
				string location = containerDataHdr.GetLocation(step);
				foreach (TestStand.PropertyObject stepProp in mVariablesViewControl.SelectedSteps)
				{
					TestStand.PropertyObject containerDataDuplicate = stepProp.GetPropertyObject(location, 0);
					InternalUpdateNameForInsert(containerDataDuplicate, propertyObject);
				}
			}
			else
				InternalUpdateNameForInsert(containerDataHdr, propertyObject);
		}

		// Default variable names are localized
		public virtual string NewFieldDefaultName(string menuItemText, bool isNamedType)
		{
			string newName = MiscUtil.RString(mVariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "FIELD_DEFAULT_NAME");
			if (IsGroupName)
			{
				switch (PropertyObject.Name)
				{
					case "Locals":
						newName = MiscUtil.RString(mVariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "SEQ_LOCAL_DEFAULT_NAME");
						break;

					case "Parameters":
						newName = MiscUtil.RString(mVariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "SEQ_PARAMETER_DEFAULT_NAME");
						break;

					case "FileGlobals":
						newName = MiscUtil.RString(mVariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "TESTSTAND_FILE_GLOBAL_DEFAULT_NAME");
						break;

					case "StationGlobals":
						newName = MiscUtil.RString(mVariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "TESTSTAND_STATION_GLOBAL_DEFAULT_NAME");
						break;
				}
			}
			return newName;
		}

		public virtual string FieldName
		{
			get
			{
				string newName = MiscUtil.RString(mVariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "FIELD_DEFAULT_NAME");

				if (IsGroupName)
				{
					switch (PropertyObject.Name)
					{
						case "Locals":
							newName = MiscUtil.RString(mVariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "SEQ_LOCAL_DEFAULT_NAME");
							break;

						case "Parameters":
							newName = MiscUtil.RString(mVariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "SEQ_PARAMETER_DEFAULT_NAME");
							break;

						case "FileGlobals":
							newName = MiscUtil.RString(mVariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "TESTSTAND_FILE_GLOBAL_DISPLAY_NAME");
							break;

						case "StationGlobals":
							newName = MiscUtil.RString(mVariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "TESTSTAND_STATION_GLOBAL_DISPLAY_NAME");
							break;
					}
				}
				else if (IsArray && IsExpanded())
				{
					newName = MiscUtil.RString(mVariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "ARRAY_ELEMENT_NAME");
				}
				return newName;
			}
		}

		// For dealing with duplicate field names when inserting
		// Internal version that doesn't look up the parent, which doesn't always work
		// for Step data in OI.
		private void InternalUpdateNameForInsert(TestStand.PropertyObject parent, TestStand.PropertyObject propertyObject)
		{
			string keyName;
			bool nameIsValid = false;

			bool isArrayElement;
			string dummy = "";
			MiscUtil.GetPropertyObjectType(parent, out isArrayElement);
			if (isArrayElement)
				nameIsValid = !ContainsArrayElementName(propertyObject.Name);
			else		
				dummy = parent.ValidateNewSubPropertyName(propertyObject.Name, false, out nameIsValid);

			// If the name is empty or does not exist in the parent, rename the variable
			if ((!nameIsValid) && (!isArrayElement) && (!parent.Exists(propertyObject.Name, 0) || propertyObject.Name == ""))
			{
				if (!parent.Exists(propertyObject.Name, 0))
				{
					System.Windows.Forms.MessageBox.Show(dummy, TSUtil.RString(mVariablesViewControl.Engine, "VARIABLES_VIEW_CONTROL", "INVALID_NAME"),
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
				}
				propertyObject.Name = NewFieldDefaultName("", false);
				//Either way, since we are here, there is no valid name, so try to find a valid name.
				dummy = parent.ValidateNewSubPropertyName(propertyObject.Name, false, out nameIsValid);
			}

			keyName = propertyObject.Name;

			/* Loop until we achieve a unique valid name in the parent */
			// appending _2 will work until _n is a valid name
			int counter = 2;
			while (!nameIsValid)
			{
				keyName = propertyObject.Name + "_" + MiscUtil.IntToString(counter, false);

				if (isArrayElement)
					nameIsValid = !ContainsArrayElementName(keyName);
				else
					parent.ValidateNewSubPropertyName(keyName, false, out nameIsValid);

				counter++;
			}

			// The modifications are carried on the object being inserted so that
			// the name is consistent for the rest of the operation.
			propertyObject.Name = keyName;
		}

		// Overridden in description data where we don't have a parent to insert into, but one is expected.
		protected TestStand.IUndoItem InsertPropertyObjects(TestStand.PropertyObject[] propObject, int insertionIndex)
		{
			TestStand.IUndoItem undoObj = null;
			TestStand.PropertyObject[] selectObject = new TestStand.PropertyObject[]{PropertyObject};
			if (mVariablesViewControl.OnEditingFile(new EditingFileEventArgs(this, TestStand.EditKinds.kCreate, selectObject)))
			{
				using (new WPP.AutoUpdate(mVariablesViewControl.WndPropertyPanel))
				{
					TestStand.Locations locations = ((TestStand.IEngine)mVariablesViewControl.Engine).NewLocations();
					locations.UserData = LocationDetails;	// so we can update the Source Window Details.
					VariablesViewNet.VariablesViewUndoItemCreator undoItemCreator = new VariablesViewNet.VariablesViewUndoItemCreator(
						NationalInstruments.TestStand.Interop.API.EditKinds.kCreate,
						File,
						"",
						mVariablesViewControl.Engine,
						mVariablesViewControl.SupportUndo);
					VariablesViewLocationsDetails viewDetails = new VariablesViewLocationsDetails();
					InsertPropertyObjects(propObject, insertionIndex, undoItemCreator, locations, viewDetails);
					locations.UserData = viewDetails;
					if (undoItemCreator.HaveEditsBeenMade)
					{
						mVariablesViewControl.OnFileEdited(new FileEditedEventArgs(false, this, NationalInstruments.TestStand.Interop.API.EditKinds.kCreate, selectObject));
						undoObj = undoItemCreator.CreateAndPostUndoItem(0, ApplicationSite, LocationDetails);
						mVariablesViewControl.GotoLocation(locations);
					}
				}
			}
			return undoObj;
		}

		/// <summary>
		/// Each object is renamed before its flags are set, because the flags cleared depend on
		/// whether a rename happened. Objects go to consecutive positions from insertionIndex, so
		/// their order is kept.
		/// </summary>
		protected virtual void InsertPropertyObjects(TestStand.PropertyObject[] propObject, int insertionIndex, VariablesViewNet.VariablesViewUndoItemCreator undoItemCreator, TestStand.Locations locations, VariablesViewLocationsDetails locationsDetails)
		{
			for (int i = 0; i < propObject.Length; i++)
			{
				// Update the name for insert early, so that it doesn't conflict
				// with subsequent calls to initializing flags below for this object.
				string origName = propObject[i].Name;
				UpdateNameForInsert(propObject[i]);

				// Initialization of flags for cut/copy/paste and drag and drop
				TestStand.PropertyObject typeDef = propObject[i].GetTypeDefinition("", 0);
				int curFlags = propObject[i].GetFlags("", 0);

				if (typeDef != null)
				{
					// If we're not copying the root instance of the type as is, but instead
					// instantiating one or more instances of it, then we need to clear
					// some instance-only flags on the root instance, so that the root
					// instance can be edited, renamed, or deleted.

					// Avoid this code in case of type def root object
					if ((typeDef.GetTypeFlags("", 0) & TypeFlagContainerType) == 0)
					{
						int typeInstanceOverrideFlags = typeDef.GetInstanceOverrideFlags("", 0);
						if ((typeInstanceOverrideFlags & PropFlagImplicitInstance) == 0)
							curFlags &= ~PropFlagImplicitInstance;
						if (origName != propObject[i].Name)	// If we're renaming, clear the renamable flags
						{
							if ((typeInstanceOverrideFlags & PropFlagReadOnly) == 0)
								curFlags &= ~PropFlagReadOnly;
							if ((typeInstanceOverrideFlags & PropFlagNotRenameable) == 0)
								curFlags &= ~PropFlagNotRenameable;
						}
					}
				}
				else
				{	// just delete the flag if there is no type def
					curFlags &= ~PropFlagImplicitInstance;
					// Clear the renamable flags if we are renaming
					if (origName != propObject[i].Name)
					{
						curFlags &= ~PropFlagReadOnly;
						curFlags &= ~PropFlagNotRenameable;
					}
				}
				propObject[i].SetFlags("", 0, curFlags);

				locationsDetails.Locations.Add(InsertPropertyObject(propObject[i], insertionIndex + i, undoItemCreator, locations));	// need to account for ordering of (protocol incompatible) insertion data
			}
		}

		#region ContextMenuFunctions
		/// <summary>
		/// A group row, or an expanded row that accepts insertions while InsertBelow is set,
		/// receives the paste itself. Otherwise the paste goes into the parent at this row's
		/// position.
		/// </summary>
		public virtual void DoPaste()
		{
			int i;
			VariablesViewData viewDataToInsertInto = null;

			// Figure out what we're pasting into
			if (this.IsGroupName || (VariablesViewNet.InsertBelow && this.AcceptsInsertions && this.IsExpanded()))
			{
				viewDataToInsertInto = this;
				if (VariablesViewNet.InsertBelow)
					i = -1;		// -1 means we are inserting into the root, but put the item at the end (index Count - 1) instead of at the index 0
				else
					i = 0;
			}
			else
			{
				viewDataToInsertInto = this.GetParentData() as VariablesViewData;
				i = this.Index;
			}
			if (viewDataToInsertInto.AcceptsCurrentClipboardDataForInsertion())
			{
				System.Windows.Forms.IDataObject data = Clipboard.GetDataObject();
				viewDataToInsertInto.InsertData(data, i);
			}
		}

		// So to ensure that we don't annoy people when deleting multiple items,
		// the client will keep track of the state of the delete yes, no, align buttons and pass in the
		// right state to this function.
		// dialogResult is in/out parameter.
		public virtual void DoDelete(bool skipWarning, VariablesViewNet.VariablesViewUndoItemCreator undoItemCreator, ref DialogResult dialogResult)
		{
			if (IsDeletable)
			{
				VariablesViewData parentViewData = this.GetParentData() as VariablesViewData;
				if (skipWarning || !DisplayWarningOnDelete || dialogResult == DialogResult.Yes)
				{
					parentViewData.DeletePropertyObject((int)this.Index, undoItemCreator);
					dialogResult = DialogResult.Yes;
				}
				else
				{
					// Prompt to delete the item.
					dialogResult = MessageBox.Show(TSUtil.RString(mVariablesViewControl.Engine, "SEQEDIT_DIALOGS", "CONFIRM_DELETE"), TSUtil.RString(mVariablesViewControl.Engine, "SEQEDIT_DIALOGS", "CONFIRM_DELETE_TITLE"), System.Windows.Forms.MessageBoxButtons.YesNo);
					if (dialogResult == DialogResult.Yes)
						parentViewData.DeletePropertyObject((int)this.Index, undoItemCreator);
				}
			}
		}

		// A: Inserts a Property Object Insertions.
		// C: Used to insert a prop object at a particular place in a container or array.
		public void InsertPropertyObject(TestStand.PropertyObject data, int insertionIndex)
		{
			TestStand.PropertyObject[] selectObject = new TestStand.PropertyObject[]{PropertyObject};
			if (mVariablesViewControl.OnEditingFile(new EditingFileEventArgs(this, TestStand.EditKinds.kCreate, selectObject)))
			{
				VariablesViewNet.VariablesViewUndoItemCreator undoItemCreator = new VariablesViewNet.VariablesViewUndoItemCreator(
					NationalInstruments.TestStand.Interop.API.EditKinds.kCreate,
					File,
					"",
					mVariablesViewControl.Engine,
					mVariablesViewControl.SupportUndo);
				TestStand.Locations locations = ((TestStand.IEngine)mVariablesViewControl.Engine).NewLocations();
				using (new DragonNet.WndPropertyPanel.AutoUpdate(mVariablesViewControl.WndPropertyPanel))
				{
					VariablesViewLocationDetails viewDetails = InsertPropertyObject(data, insertionIndex, undoItemCreator, locations);
					locations.UserData = viewDetails;
					mVariablesViewControl.OnFileEdited(new FileEditedEventArgs(false, this, NationalInstruments.TestStand.Interop.API.EditKinds.kCreate, selectObject));

					if (undoItemCreator.HaveEditsBeenMade)
					{
						// We may not have actually made any edits if someone tried to insert on top
						// of the variable "Locals", for example, which will fail with an exception.
						undoItemCreator.CreateAndPostUndoItem(0, this.ApplicationSite, this.LocationDetails);
					}
					mVariablesViewControl.GotoLocation(locations);
				}
			}
		}

		// A: Inserts a Property Object Insertion.
		// C: Used to insert a prop object at a particular place in a container or array.
		//		This function also deals with the sequence parameters group.
		public virtual VariablesViewLocationDetails InsertPropertyObject(TestStand.PropertyObject data, int insertionIndex
			, VariablesViewNet.VariablesViewUndoItemCreator undoItemCreator, TestStand.Locations locations)
		{
			TestStand.PropertyObject containerDataHdr = PropertyObject.GetPropertyObject("", 0);

			bool isArray;
			bool isObject;
			string typeName;
			containerDataHdr.GetType("", 0, out isObject, out isArray, out typeName);

			// If we are inserting a new type into a file, add that type to the used types list
			if (File != null)
				File.TypeUsageList.AddUsedTypes(data);

			// Adds to bottom if not index in else inserts in right spot based on variant booleans
			if (VariablesViewNet.InsertBelow)
			{
				if (isArray && insertionIndex < containerDataHdr.GetNumElements())
					insertionIndex++;
				else if (!isArray && insertionIndex < containerDataHdr.GetNumSubProperties(""))
					insertionIndex++;
			}
			TestStand.PropertyObject step = null;
			if (mVariablesViewControl.NumberSelectedSteps > 1)
			{
				step = containerDataHdr;
				while (step != null && !(step is TestStand.Step))
					step = step.Parent;
			}
			if (step != null)
			{
				string objLoc = containerDataHdr.GetLocation(step);
				foreach (TestStand.PropertyObject stepProp in mVariablesViewControl.SelectedSteps)
				{
					TestStand.PropertyObject containerDataDuplicate = stepProp.GetPropertyObject(objLoc, 0);
					TestStand.PropertyObject newDataDuplicate = data.Clone("", CloneOptions);

					// The array element name is passed as the index string so that
					// the element can be recognized as an array element.
					if (containerDataDuplicate.Type.ValueType != TestStand.PropertyValueTypes.PropValType_Container)
						undoItemCreator.BeginEdit(containerDataDuplicate, VariablesViewNet.GetArrayIndexIn1DArray(containerDataDuplicate, insertionIndex));
					else
						undoItemCreator.BeginEdit(newDataDuplicate);
					if (isArray)
						containerDataDuplicate.SetPropertyObjectByOffset(insertionIndex,
							InsertArrayElementOption, newDataDuplicate);
					else
						containerDataDuplicate.InsertSubProperty("", 0, insertionIndex, newDataDuplicate);
					undoItemCreator.EndEdit();
				}
				if (isArray)
					containerDataHdr.SetPropertyObjectByOffset(insertionIndex, InsertArrayElementOption, data);
				else
					containerDataHdr.InsertSubProperty("", 0, insertionIndex, data);
			}
			else
			{
				if (isArray)
				{
					// The array element name is passed as the index string so that
					// the element can be recognized as an array element.
					if (data.Type.ValueType != TestStand.PropertyValueTypes.PropValType_Container)
						undoItemCreator.BeginEdit(containerDataHdr, VariablesViewNet.GetArrayIndexIn1DArray(containerDataHdr, insertionIndex));
					else
						undoItemCreator.BeginEdit(data);
					containerDataHdr.SetPropertyObjectByOffset(insertionIndex, InsertArrayElementOption, data);
					// data is swapped for the element now stored in the array, so the location
					// added below names the object that actually lives there.
					data = containerDataHdr.GetPropertyObjectByOffset(insertionIndex, 0);
				}
				else
				{
					undoItemCreator.BeginEdit(data);
					containerDataHdr.InsertSubProperty("", 0, insertionIndex, data);
				}
				undoItemCreator.EndEdit();
			}

			// Rebuilding the index maps must happen before the path is computed from rows that are
			// still displayed.
			InvalidIndexConverter();		// The array changed, we need to rebuild it shortly.
			// Note in order to accomplish setting the selection properly and expanding
			// in cases where the object on which the insertion was done has not
			// been previously expanded, we must construct full locations, and not use
			// the relative locations provided by undoItemCreator.Locations

			VariablesViewLocationDetails viewDetails = new VariablesViewLocationDetails();
			// The path is built from the leaf up. Each ancestor contributes its display index, so
			// the path can expand rows that have not been created yet.
			int curIdx = insertionIndex;
			VariablesViewData curData = this;
			do
			{
				viewDetails.PathToLocation.Insert(0, curIdx);
				// Use the index in the display array instead of the real index
				curIdx = curData.Index;
				// If we run out of ancestors, then we are running a query
				// about an object which doesn't exist, and so we return null.
				if (curData.GetParentData() == null && curData != mVariablesViewControl.Root)
				{
					viewDetails = null;
					break;
				}
				curData = curData.GetParentData() as VariablesViewData;
			}
			while (curData != null);

			locations.AddFileLocationByObject(data, TestStand.PropertyObjectElements.kElemValue, 0, -1);
			return viewDetails;
		}

		// Used to delete an arbitrary property object from an unknown parent
		public void DeletePropertyObject(int index)
		{
			bool isArray = false;
			TestStand.PropertyObject containerDataHdr = PropertyObject.GetPropertyObject("", 0);
			MiscUtil.GetPropertyObjectType(containerDataHdr, out isArray);

			TestStand.PropertyObject[] selectObject = new TestStand.PropertyObject[1];	// Only ever one element for delete
			if (isArray)
				selectObject[0] = containerDataHdr.GetPropertyObjectByOffset(index, 0);
			else
				selectObject[0] = containerDataHdr.GetNthSubProperty("", (int)index, 0);

			if (mVariablesViewControl.OnEditingFile(new EditingFileEventArgs(this, TestStand.EditKinds.kDelete, selectObject)))
			{
				// Clear the selection
				mVariablesViewControl.SelectedRows.Clear();

				VariablesViewNet.VariablesViewUndoItemCreator undoItemCreator = new VariablesViewNet.VariablesViewUndoItemCreator(
					NationalInstruments.TestStand.Interop.API.EditKinds.kDelete,
					File,
					"",
					mVariablesViewControl.Engine,
					mVariablesViewControl.SupportUndo);

				DeletePropertyObject(index, undoItemCreator);
				mVariablesViewControl.OnFileEdited(new FileEditedEventArgs(false, this, NationalInstruments.TestStand.Interop.API.EditKinds.kDelete, selectObject));
				undoItemCreator.CreateAndPostUndoItem(0, ApplicationSite, LocationDetails);
			}
		}

		/// <summary>
		/// index is the real index within this row's container. With several steps selected, the
		/// same element is found in each step through its path relative to the step.
		/// </summary>
		public virtual void DeletePropertyObject(int index, VariablesViewNet.VariablesViewUndoItemCreator undoItemCreator)
		{
			TestStand.PropertyObject containerDataHdr = PropertyObject.GetPropertyObject("", 0);

			bool isArray, isObject;
			string typeName;
			containerDataHdr.GetType("", 0, out isObject, out isArray, out typeName);

			TestStand.PropertyObject deletedObject = null;
			TestStand.PropertyObject step = null;
			if (mVariablesViewControl.NumberSelectedSteps > 1)
			{
				step = containerDataHdr;
				while (step != null && !(step is TestStand.Step))
					step = step.Parent;
			}
			if (step != null)
			{
				string objLoc = containerDataHdr.GetLocation(step);
				string basicObjLoc = string.Empty;
				string arrObjLoc = string.Empty;
				if (isArray)
				{
					basicObjLoc = containerDataHdr.GetPropertyObjectByOffset(index, 0).GetLocation(step);
					// The suffix after the container's path is the element's index part. For
					// example, "Locals.Arr[2]" under "Locals.Arr" gives "[2]".
					arrObjLoc = basicObjLoc.Substring(objLoc.Length);
				}
				else
					basicObjLoc = containerDataHdr.GetNthSubProperty("", index, 0).GetLocation(step);

				foreach (TestStand.PropertyObject stepProp in mVariablesViewControl.SelectedSteps)
				{
					TestStand.PropertyObject containerDataDuplicate = stepProp.GetPropertyObject(objLoc, 0);
					containerDataDuplicate.GetType("", 0, out isObject, out isArray, out typeName);
					TestStand.PropertyObject deletedObjectDuplicate = stepProp.GetPropertyObject(basicObjLoc, 0);
					int arrOffset = 0;
					if (isArray)
					{	// different ways of determining index
						// Object elements are matched by identity in each step. Scalar elements
						// are matched through the index text, since they have no object to
						// compare.
						if (containerDataDuplicate.Type.ElementType.IsObject)
						{
							for (arrOffset = 0; arrOffset < containerDataDuplicate.GetNumElements(); arrOffset++)
								if ((containerDataDuplicate.GetPropertyObjectByOffset(arrOffset, 0).GetPropertyObject("", 0) == deletedObjectDuplicate))
									break;
						}
						else
							arrOffset = containerDataDuplicate.GetArrayOffset("", 0, arrObjLoc);
					}
					else
					{
						for (arrOffset = 0; arrOffset < containerDataDuplicate.GetNumSubProperties(""); arrOffset++)
							if (containerDataDuplicate.GetNthSubProperty("", arrOffset, 0).GetPropertyObject("", 0) == deletedObjectDuplicate)
								break;
					}

					undoItemCreator.BeginEdit(deletedObjectDuplicate);

					if (isArray)
						containerDataDuplicate.DeleteElements(arrOffset, 1, DeleteElementOptions);
					else
						containerDataDuplicate.DeleteNthSubProperty("", arrOffset, DeleteElementOptions);

					undoItemCreator.EndEdit();
				}
				if (isArray)
					containerDataHdr.DeleteElements(index, 1, DeleteElementOptions);
				else
					containerDataHdr.DeleteNthSubProperty("", index, DeleteElementOptions);
			}
			else
			{
				if (isArray)
				{
					if (!containerDataHdr.Type.ElementType.IsObject)
						undoItemCreator.BeginEdit(containerDataHdr, VariablesViewNet.GetArrayIndexIn1DArray(containerDataHdr, index));
					else
					{
						deletedObject = containerDataHdr.GetPropertyObjectByOffset(index, 0);
						undoItemCreator.BeginEdit(deletedObject);
					}
				}
				else
				{
					deletedObject = containerDataHdr.GetNthSubProperty("", (int)index, 0);
					undoItemCreator.BeginEdit(deletedObject);
				}
				if (isArray)
					containerDataHdr.DeleteElements(index, 1, DeleteElementOptions);
				else
					containerDataHdr.DeleteNthSubProperty("", (int)index, DeleteElementOptions);

				undoItemCreator.EndEdit();
			}

			// Deleting shifts every later index, so the maps must be rebuilt.
			InvalidIndexConverter();		// The array changed, we need to rebuild it shortly.
		}
		#endregion	// Context menu functions

		//---------------------------------------------------------------------
		// Windowing Functions
		//---------------------------------------------------------------------
		public override DragonNet.PEChildCreatePolicy GetChildCreationPolicy()
		{
			return DragonNet.PEChildCreatePolicy.CC_POLICY_ONDEMAND;
		}

		public override Data CreateChildData(int num)
		{
			bool childIsInsertionLine;
			bool childIsArrayElement;
			bool childIsReferencedObject;
			int numberOfDimensions;
			TestStand.PropertyObject childPropObj = GetChildPropertyObject(ref num, out childIsInsertionLine, out childIsArrayElement, out childIsReferencedObject, out numberOfDimensions);
			VariablesViewData childData = mVariablesViewControl.CreateData(this, childPropObj);
			InitializeChildData(childData, num, childIsInsertionLine, childIsArrayElement, childIsReferencedObject, numberOfDimensions);
			return childData;
		}

		public void InitializeChildData(VariablesViewData newData, int index)
		{
			bool childIsInsertionLine;
			bool childIsArrayElement;
			bool childIsReferencedObject;
			int numberOfDimensions;
			GetChildPropertyObject(ref index, out childIsInsertionLine, out childIsArrayElement, out childIsReferencedObject, out numberOfDimensions);
			InitializeChildData(newData, index, childIsInsertionLine, childIsArrayElement, childIsReferencedObject, numberOfDimensions);
		}

		/// <summary>
		/// Children of a group row take the group's name as their group name. RunState passes its
		/// inherited name down instead. Parameters are never sorted, so their order on screen stays
		/// their real order.
		/// </summary>
		public void InitializeChildData(VariablesViewData newData, int index, bool childIsInsertionLine, bool childIsArrayElement, bool childIsReferencedObject, int numberOfDimensions)
		{
			newData.mIsArrayElement = childIsArrayElement;
			newData.mNumberOfDimensions = numberOfDimensions;
			newData.mIsInsertionLine = childIsInsertionLine;
			newData.mIsReferencedObject = childIsReferencedObject;
			newData.Index = index;
			if (IsGroupName && mGroupName != "RunState")
				newData.mGroupName = PropertyObject.Name;
			else
				newData.mGroupName = mGroupName;

			if (newData.IsParameter)
				newData.Sortable = false;
		}

		/// <summary>
		/// num is a display index on entry. The insertion line maps it to the element or
		/// subproperty count, which is the append position, and container rows map it to the real
		/// index. Reference rows have only the referenced object as their child.
		/// </summary>
		public virtual TestStand.PropertyObject GetChildPropertyObject(ref int num, out bool childIsInsertionLine, out bool childIsArrayElement, out bool childIsReferencedObject, out int numberOfDimensions)
		{
			TestStand.PropertyObject childPropObj = null;
			childIsInsertionLine = false;
			childIsArrayElement = false;
			childIsReferencedObject = false;
			numberOfDimensions = 0;
			int numElements;
			string lowerBounds;
			string upperBounds;
			TestStand.PropertyValueTypes elemType;
			TestStand.PropertyValueTypes type = MiscUtil.GetPropertyObjectType(PropertyObject, out childIsArrayElement);
			if (childIsArrayElement)
			{
				PropertyObject.GetDimensions("", 0, out lowerBounds, out upperBounds, out numElements, out elemType);
				// The dimension count is the number of '[' in the lower bounds text. For example,
				// "[0][0]" gives 2.
				foreach (char c in lowerBounds)
				{
					if (c == '[')
						numberOfDimensions++;
				}
			}

			// The insertion line is always the last child, so this test needs GetNumChildren to
			// have set HasInsertionLine first.
			if (HasInsertionLine && num == (GetNumChildren() - 1))		// insertion line is always the last child
			{
				childIsInsertionLine = true;
				if (childIsArrayElement)
					num = PropertyObject.GetNumElements();
				else
					num = PropertyObject.GetNumSubProperties("");
			}
			else if (childIsArrayElement)
			{
				childPropObj = PropertyObject.GetPropertyObjectByOffset(num, DontSetDefaultOnTypeDefaultElements);
			}
			else if (type == TestStand.PropertyValueTypes.PropValType_Reference)
			{
				// The following occurs in the case that there is a ref to container (without further subproperties)
				childIsReferencedObject = VariablesViewNet.ReferenceValueIsPropertyObject(PropertyObject);
				if (childIsReferencedObject) // it is...
					childPropObj = PropertyObject.GetValInterface("", 0) as TestStand.PropertyObject;
			}
			else
			{
				num = DisplayIndexToRealIndex(num);
				childPropObj = PropertyObject.GetNthSubProperty("", num, 0);
			}
			return childPropObj;
		}

		// Overrides base Data method
		public override void Dispose()
		{
			mPropertyObject = null;
			mObjectContext = null;
			base.Dispose();
		}

		// Convert OI index to table row
		public virtual int GetRow(int index)
		{
			// handle parent's parameter objects that preceed this
			int row = index + GetRow();
			foreach (VariablesViewData childData in GetCreatedChildren())
			{
				if (childData.Index < index)		// skip param obj or other preceeding object
					row += childData.GetNumExpandedChildren();	// if expanded need to count expanded className,Attribs
			}
			return row;
		}

		public override void GetTextAttributes(TIWTextAttributes textAttr)
		{
			mVariablesViewControl.GetColumn(textAttr.columnId).GetTextAttributes(this, textAttr);
		}
		public override void GetImages(TIWImageArgs args)
		{
			mVariablesViewControl.GetColumn(args.columnId).GetImages(this, args);
		}
		public override bool GetReadOnly(int columnId)
		{
			return !mVariablesViewControl.GetColumn(columnId).IsEditable(this);
		}
		public override bool GetEnabled(TIWEnabledAttributes args)
		{
			return mVariablesViewControl.GetColumn(args.columnId).IsEnabled(this, args);
		}
		// Used for preserving the expanded state of nodes across .sequence file switches
		public override bool ExpandByDefault	/* == Collapsed */
		{
			get
			{
				return mVariablesViewControl.IdentifiersExpandedByDefault.Contains(Identifier);
			}
		}
		// Used for preserving the expanded state of nodes across .sequence file switches
		public override IEnumerable<DragonNet.Data> GetChildrenExpandedByDefault()
		{
			List<DragonNet.Data> defaultExpanded = new List<DragonNet.Data>();
			if (GetParentData() == null)		// Root Node
			{
				foreach (string identifier in mVariablesViewControl.IdentifiersExpandedByDefault)
				{
					DragonNet.Data childData = GetMatchingChildData(identifier, 0);
					if (childData != null)
						defaultExpanded.Add(childData);
				}
				return defaultExpanded;
			}
			else
				return new DragonNet.Data[0];
		}
		/// <summary>
		/// Locked rows never create children here. Containers are looked up by name and then by
		/// display index, while array elements are looked up by identifier.
		/// </summary>
		public override DragonNet.Data GetMatchingChildData(string identifier, int index)
		{
			if (IsLocked)
				return null;	// Don't do any lazy creation of child Datas if we are locked


			if (!IsArray)
			{
				if ((identifier != String.Empty) && (PropertyObject != null)
					  && PropertyObject.Exists(identifier, 0))
				{
					int realIndex = PropertyObject.GetSubPropertyIndex("", 0, identifier);
					if (realIndex >= 0)		// should never be negative.  could be out of range if index is bad
					{
						// make sure not to create childData unless we have to
						if (!mVariablesViewControl.ShowHiddenProperties() && mVariablesViewControl.IsPropertyHidden(PropertyObject.GetPropertyObject(identifier, 0)))
							return null;		// This is a recursion check, the thing we're looking for is not created via lazy creation
						int displayIndex = RealIndexToDisplayIndex(realIndex);
						// use display index into _childData since hidden properties might be between namespace members and main object
						return GetChild(displayIndex);
					}
				}
			}
			else
			{	// quick guess approach assumes unchanged index location might equal identifier, otherwise search
				// For arrays, the element at the old index is tried first. After that, only 50
				// positions on either side are searched, so an element that moved further away is
				// not found.
				if (index < PropertyObject.GetNumElements())
				{
					if (GetChild(index).Identifier == identifier)	// calls into sequence file
						return GetChild(index);
				}
				if (identifier != "")		// Empty array is reference type and gets name 
				{
					int start = index - 50;		// search within range 50 items from where the method indicated
					int stop = index + 50;
					if (start < 0)
						start = 0;
					if (stop > PropertyObject.GetNumElements())
						stop = PropertyObject.GetNumElements();

					for (int n = start; n < stop; n++)	// don't make sequence file cross over process boundary...
					{
						TestStand.PropertyObject element = PropertyObject.GetPropertyObjectByOffset(n, 0);	// only wrapper
						if (identifier == GetIdentifierForPropertyObject(element))	// if the hex id matches, we are lucky
							return GetChild(n);		// will construct wrapper and recurse through this routine... if the wrapper is an array we will use a quick guess
					}
				}
			}
			return null;
		}

		public override RecursionChecker CheckRecursion(List<object> recursionCheckingList)
		{
			return new RecursionChecker(recursionCheckingList, PropertyObject.GetPropertyObject("", 0));
		}

		/// <summary>
		/// Expansion stops when Escape is pressed, and always reports success.
		/// </summary>
		public override bool ExpandAll()
		{
			using (new AutoWaitCursor())
			{
				bool userCanceled;
				ExpandAllImpl(new List<object>(), out userCanceled);
			}
			return true;
		}
		private void ExpandAllImpl(List<object> recursionCheckingList, out bool cancel)
		{
			// The high bit of GetAsyncKeyState is set while the key is down.
			cancel = (Win32Interop.WindowsFunction.GetAsyncKeyState(VK_ESCAPE) & 0x8000) != 0;

			// Return if the user canceled or there is nothing to expand.
			if (cancel || PropertyObject == null)
				return;

			// The recursion checker stops expansion of structures that refer back to an object
			// already on the path.
			using (RecursionChecker checker = CheckRecursion(recursionCheckingList))
			{
				if (checker.RecursionDetected)
					return;

				Expand();
				/* Expand all children */
				int numChildren = GetNumChildren();
				for (int i = 0; i < numChildren; i++)
				{
					if (IsChildExpandable(i))
					{
						((VariablesViewData)(GetChild(i))).ExpandAllImpl(recursionCheckingList, out cancel);
						if (cancel)
							return;
					}
				}
			}
		}

		/// <summary>
		/// Only containers, arrays and references expand. Insertion lines and referenced-object
		/// rows never do.
		/// </summary>
		private bool IsChildExpandable(int i)
		{
			bool childIsInsertionLine;
			bool childIsArrayElement;
			bool childIsReferencedObject;
			int numberOfDimensions;
			TestStand.PropertyObject childPropObj = GetChildPropertyObject(ref i, out childIsInsertionLine, out childIsArrayElement, out childIsReferencedObject, out numberOfDimensions);
			if (childIsInsertionLine || childIsReferencedObject)
				return false;

			switch (childPropObj.Type.ValueType)
			{
				case TestStand.PropertyValueTypes.PropValType_Container:
				case TestStand.PropertyValueTypes.PropValType_Array:
					return true;
				case TestStand.PropertyValueTypes.PropValType_Reference:
					return true;
				default:
					return false;
			}
		}

		// Dwarf controls are data driven input windows. This means that your normal 
		// set number, set string, GetInputWindow, GetString, and GetNumeric functions are
		// replaced by defining cell icon, text icon, and attributes.  This function basically
		// does all of those things
		public override void MessageItem(ref DragonNet.TIWMsg msg)
		{
			switch (mVariablesViewControl.GetColumn(msg.columnId).GetInputWindow(this))
			{
				case InputWindowType.LabelButtonInputWindow:
					LabelButtonInputWindow.GetSink().Message(ref msg);
					break;

				case InputWindowType.DropDownComboBoxInputWindow:
					DropDownComboBoxInputWindow.GetSink().Message(ref msg);
					break;

				case InputWindowType.IconTextInputWindow:
					VariableTextInputWindow.GetSink().Message(ref msg, new TIWElementArgs(1, 1, 0));
					break;

				case InputWindowType.IconIconTextInputWindow:
					VariableTextInputWindow.GetSink().Message(ref msg, new TIWElementArgs(2, 1, 0));
					break;

				case InputWindowType.IconTextButtonInputWindow:
					VariableTextInputWindow.GetSink().Message(ref msg, new TIWElementArgs(1, 1, 1));
					break;

				case InputWindowType.IconTextButtonButtonInputWindow:
					VariableTextInputWindow.GetSink().Message(ref msg, new TIWElementArgs(1, 1, 2));
					break;

				case InputWindowType.IconIconTextButtonInputWindow:
					VariableTextInputWindow.GetSink().Message(ref msg, new TIWElementArgs(2, 1, 1));
					break;

				case InputWindowType.ExpressionEditInputWindow:
					VariableTextInputWindow.GetSink().Message(ref msg, new TIWElementArgs(0, 1, 2));
					break;

				case InputWindowType.IconExpressionEditInputWindow:
					VariableTextInputWindow.GetSink().Message(ref msg, new TIWElementArgs(1, 1, 2));
					break;

				case InputWindowType.CheckBoxInputWindow:
					CheckBoxInputWindow.GetSink().Message(ref msg);
					break;

				case InputWindowType.IconTextIconInputWindow:
					VariableTextInputWindow.GetSink().Message(ref msg, new TIWElementArgs(1, 1, 1, 0));
					break;

				case InputWindowType.IconTextIconButtonInputWindow:
					VariableTextInputWindow.GetSink().Message(ref msg, new TIWElementArgs(1, 1, 1, 1));
					break;

				case InputWindowType.IconTextIconButtonButtonInputWindow:
					VariableTextInputWindow.GetSink().Message(ref msg, new TIWElementArgs(1, 1, 1, 2));
					break;

				default:
					TextInputWindow.GetSink().Message(ref msg);
					break;
			}
		}

		// Maps between the display order and the real order of the subproperties
		private class IndexMaps
		{
			public int[] DisplayToRealIndices;
			public int[] RealToDisplayIndices;
			public bool DisplayIndexIsRealIndex;
			public IndexMaps()
			{
			}
		}

		// A subproperty together with its real index, used for sorting
		protected internal class SortData
		{
			public TestStand.PropertyObject PropertyObject;
			public int Index;
			public SortData(TestStand.PropertyObject obj, int i)
			{
				PropertyObject = obj;
				Index = i;
			}
			public override bool Equals(object obj)
			{
				SortData other = obj as SortData;
				if (other == null)
					return false;
				return Index == other.Index && PropertyObject == other.PropertyObject;
			}
			public override int GetHashCode()
			{
				return base.GetHashCode();
			}
		}
	} // VariablesViewData
	#endregion	// VariablesViewData

}
