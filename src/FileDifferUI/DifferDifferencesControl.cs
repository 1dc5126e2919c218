/*
 * Shows, in a WinForms user control, the tree of differences between two or three compared files,
 * with a trail of links above it. The rows live in a DragonNet property panel. Each row is an
 * ItemDifferData: subclasses supply its name, difference types and children, while the base class
 * answers edit questions such as insertion, deletion and read-only status by walking
 * PropertyObject parents and the file holders of the owning control. Navigation methods step
 * through the data tree in order to find the next or previous conflict or difference, and
 * SelectItem opens the parents of the found item and selects it. Rebuild records which items are
 * open and selected by their names, recreates the rows with SetRootDiff, and then restores both
 * records. InitializeControl has to run before the other members, because the translator, file
 * count and engine are all reached through the differ control it stores.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DragonNet;
using DragonNet.HeaderManager;
using Infragistics.Win;
using Infragistics.Win.UltraWinToolbars;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.TSUtils;
using TSFileDiffer.Interop;

namespace FileDifferUI
{
	public partial class DifferDifferencesControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Wraps a bool in a reference type, so every holder of the same instance reads and writes
		/// one shared value.
		/// </summary>
		protected class CachedBool
		{
			public bool Value;

			public CachedBool(bool newVal)
			{
				this.Value = newVal;
			}
		}

		/// <summary>
		/// A snapshot of which items in the grid are open, stored as a tree of item names. Only
		/// open items get a node, so RestoreExpandedState opens those items and leaves every other
		/// item as it finds it.
		/// </summary>
		public class ExpandedState
		{
			private string mIdentifier;

			private List<DifferDifferencesControl.ExpandedState> mChildren;

			private bool mIsExpanded;

			public string Identifier
			{
				get
				{
					return this.mIdentifier;
				}
				set
				{
					this.mIdentifier = value;
				}
			}

			public List<DifferDifferencesControl.ExpandedState> Children
			{
				get
				{
					return this.mChildren;
				}
			}

			public bool IsExpanded
			{
				get
				{
					return this.mIsExpanded;
				}
				set
				{
					this.mIsExpanded = value;
				}
			}

			/// <summary>
			/// With null data, the state stays empty and closed and its Identifier is an empty
			/// string; RestoreExpandedState does nothing for such a state.
			/// </summary>
			public ExpandedState(DifferDifferencesControl.ItemDifferData data)
			{
				this.mChildren = new List<DifferDifferencesControl.ExpandedState>();
				this.mIdentifier = "";
				this.mIsExpanded = false;
				this.BuildExpandedState(data);
			}

			/// <summary>
			/// Records the item name, then marks the state open and recurses into the created
			/// children, but only for an item that is open and is not a leaf. Any exception thrown
			/// by the data stops the walk and keeps whatever was recorded up to that point.
			/// </summary>
			protected virtual void BuildExpandedState(DifferDifferencesControl.ItemDifferData data)
			{
				if (data != null)
					try
					{
						this.mIdentifier = data.ItemName;
						if (data.IsExpanded() && !data.IsLeaf())
						{
							this.mIsExpanded = true;
							foreach (DifferDifferencesControl.ItemDifferData data2 in data.GetCreatedChildren())
								this.AddNewChildExpandedState(data2);
						}
					}
					catch (Exception)
					{
					}
			}

			/// <summary>
			/// A closed child gets no node, so the recorded tree has only as many levels as are
			/// open in the grid.
			/// </summary>
			protected virtual void AddNewChildExpandedState(DifferDifferencesControl.ItemDifferData child)
			{
				if (child.IsExpanded())
					this.mChildren.Add(new DifferDifferencesControl.ExpandedState(child));
			}
		}

		/// <summary>
		/// The ItemName of each item, from the first level under the root down to the item itself.
		/// The root's own name is not included, and an empty path means no row.
		/// </summary>
		public class SelectionState
		{
			private List<string> mPathToSelection;

			public List<string> PathToSelection
			{
				get
				{
					return this.mPathToSelection;
				}
			}

			public SelectionState()
			{
				this.mPathToSelection = new List<string>();
			}
		}

		/// <summary>
		/// Holds the path of every selected row, the path of the focus row, and the focus column in
		/// the form that SetFocusCell takes back. ColumnFocus stays 0 when no focus column was
		/// recorded.
		/// </summary>
		public class SelectionStates
		{
			private List<DifferDifferencesControl.SelectionState> mSelectionList;

			private DifferDifferencesControl.SelectionState mFocus;

			private int mColumnFocus;

			private bool mEditMode;

			public List<DifferDifferencesControl.SelectionState> SelectionList
			{
				get
				{
					return this.mSelectionList;
				}
			}

			public DifferDifferencesControl.SelectionState Focus
			{
				get
				{
					return this.mFocus;
				}
				set
				{
					this.mFocus = value;
				}
			}

			public int ColumnFocus
			{
				get
				{
					return this.mColumnFocus;
				}
				set
				{
					this.mColumnFocus = value;
				}
			}

			public bool EditMode
			{
				get
				{
					return this.mEditMode;
				}
				set
				{
					this.mEditMode = value;
				}
			}

			public SelectionStates()
			{
				this.mFocus = null;
				this.mSelectionList = new List<DifferDifferencesControl.SelectionState>();
				this.mEditMode = false;
				this.mColumnFocus = 0;
			}
		}

		#region ItemDifferData
		public partial class ItemDifferData : DragonNet.Data
		{
			/// <summary>
			/// An engine internal option read in IsDeletable. When it is true, an item under Types
			/// can still be deleted even if its type flags would block the deletion.
			/// </summary>
			private const InternalOptions TypeEditingEnabledOption = (InternalOptions)1001;

			// Member for the 'ChildIndex'
			private int mChildIndex = -1;

			// Member for the 'AllowGotoLocation'
			private bool mAllowGotoLocation = true;

			// Member for the 'ParentHasSameType'
			private bool mParentHasSameType = true;

			/// <summary>
			/// The owning control. HasMergeFile, the file holders and the translator are all read
			/// through it, so it must not be null while those members are used.
			/// </summary>
			private DifferDifferencesControl mDifferencesControl;

			/// <summary>
			/// The item column is the one added with ID 100 in SetRootDiff. Every other column ID
			/// is a DifferSourceFiles value for one compared file.
			/// </summary>
			public static bool IsItemColumn(int columnId)
			{
				return (columnId == 100);
			}


			// ChildIndex
			public int ChildIndex
			{
				get
				{
					return mChildIndex;
				}
			}

			protected DifferDifferencesControl DifferencesControl
			{
				get
				{
					return mDifferencesControl;
				}
			}

			public bool AllowGotoLocation
			{
				get
				{
					return mAllowGotoLocation;
				}
				set
				{
					mAllowGotoLocation = value;
				}
			}

			public bool ParentHasSameType
			{
				get
				{
					return mParentHasSameType;
				}
				set
				{
					mParentHasSameType = value;
				}
			}

			/// <summary>
			/// The base class returns an empty name. ExpandedState and SelectionState key items by
			/// this name, and restoring them looks children up by name with GetMatchingChildData.
			/// </summary>
			public virtual string ItemName
			{
				get
				{
					return "";
				}
			}

			protected virtual string IconName
			{
				get
				{
					return "";
				}
			}

			public virtual Image Image
			{
				get
				{
					return null;
				}
			}

			public virtual bool HasConflict
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Counts any difference type other than msNoChanges for the merge file and the second
			/// file. The first file is checked only when three files are compared. For example,
			/// with two files where both of those checks give msNoChanges, the result is false even
			/// if the first file reports a change.
			/// </summary>
			public virtual bool HasDifference
			{
				get
				{
					DifferenceTypes differenceBetweenOrigAndMerged = GetDifferenceType(DifferSourceFiles.DifferSourceFileMerge);
					DifferenceTypes differenceBetweenOrigAndNew = GetDifferenceType(DifferSourceFiles.DifferSourceFileSecond);
					bool hasDifference = ((differenceBetweenOrigAndMerged != DifferenceTypes.msNoChanges) ||
										  (differenceBetweenOrigAndNew != DifferenceTypes.msNoChanges));

					if ((hasDifference == false) && (HasMergeFile == true))
						hasDifference = (GetDifferenceType(DifferSourceFiles.DifferSourceFileFirst) != DifferenceTypes.msNoChanges);

					return hasDifference;
				}
			}

			/// <summary>
			/// Narrower than HasDifference: only a delete, value or insert difference counts. Any
			/// other difference type, whatever it is, is treated as no change for this item. The
			/// next and previous difference searches stop on items where this is true.
			/// </summary>
			public virtual bool HasDifferenceInThisItem
			{
				get
				{
					DifferenceTypes differenceBetweenOrigAndMerged = GetDifferenceType(DifferSourceFiles.DifferSourceFileMerge);
					DifferenceTypes differenceBetweenOrigAndNew = GetDifferenceType(DifferSourceFiles.DifferSourceFileSecond);
					bool hasDifference = false;

					switch (differenceBetweenOrigAndMerged)
					{
						case DifferenceTypes.msDeleteDifference:
						case DifferenceTypes.msValueDifference:
						case DifferenceTypes.msInsertDifference:
							hasDifference = true;
							break;

						default:
							break;
					}

					switch (differenceBetweenOrigAndNew)
					{
						case DifferenceTypes.msDeleteDifference:
						case DifferenceTypes.msValueDifference:
						case DifferenceTypes.msInsertDifference:
							hasDifference = true;
							break;

						default:
							break;
					}

					if ((hasDifference == false) && (HasMergeFile == true))
					{
						DifferenceTypes differenceBetweenOrigAndSan = GetDifferenceType(DifferSourceFiles.DifferSourceFileFirst);
						switch (differenceBetweenOrigAndSan)
						{
							case DifferenceTypes.msDeleteDifference:
							case DifferenceTypes.msValueDifference:
							case DifferenceTypes.msInsertDifference:
								hasDifference = true;
								break;

							default:
								break;
						}
					}

					return hasDifference;
				}
			}

			/// <summary>
			/// True only for a three-file merge; with two files the merge and base columns are
			/// never created.
			/// </summary>
			public bool HasMergeFile
			{
				get
				{
					return (mDifferencesControl.FileDifferControl.NumberOfFilesDiffed > 2);
				}
			}

			/// <summary>
			/// FindNextItem and FindLastChildrenInItem go down into an item's children only when
			/// this property or HasConflictInSubProperties is true. Otherwise the children are
			/// skipped as a block.
			/// </summary>
			public virtual bool ChildrenHaveIndividualDifferences
			{
				get 
				{ 
					return false; 
				}
			}

			/// <summary>
			/// The same test as the first step of HasDifference, without the extra check of the
			/// first file for three files.
			/// </summary>
			protected bool FilesHaveDifferences
			{
				get
				{
					return ((GetDifferenceType(DifferSourceFiles.DifferSourceFileMerge) != DifferenceTypes.msNoChanges) ||
						    (GetDifferenceType(DifferSourceFiles.DifferSourceFileSecond) != DifferenceTypes.msNoChanges));
				}
			}

			public virtual bool HasConflictInSubProperties
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Climbs from this item until the parent is a type group, and returns the item just
			/// under that group, which is the top item of the type holding this one. It returns
			/// null for a type group or a type group root. IsDeletable uses it to decide deletion
			/// on the type as a whole.
			/// </summary>
			protected ItemDifferData RootTypeProperty
			{
				get
				{
					if ((IsTypeGroupRoot == false) && (IsTypeGroup == false))
					{
						ItemDifferData data = this;

						while(((data.GetParentData() as ItemDifferData).IsTypeGroup == false))
						{
							data = data.GetParentData() as ItemDifferData;
						}

						return data;
					}

					return null;
				}
			}

			/// <summary>
			/// childIndex is the position under the parent. FindNextItem and FindPreviousItem step
			/// to siblings by adding or subtracting one from it.
			/// </summary>
			public ItemDifferData(DifferDifferencesControl differencesControl, int childIndex)
			{
				mDifferencesControl = differencesControl;
				mChildIndex = childIndex;
			}

			/// <summary>
			/// The base class reports no change for every file. Subclasses give the real difference
			/// type for the file asked for.
			/// </summary>
			public virtual DifferenceTypes GetDifferenceType(DifferSourceFiles sourceFile)
			{
				return DifferenceTypes.msNoChanges;
			}

			/// <summary>
			/// The root has no ItemDifferData parent, so for it this returns msNoChanges.
			/// </summary>
			public DifferenceTypes GetParentDifferenceType(DifferSourceFiles sourceFile)
			{
				ItemDifferData parent = GetParentData() as ItemDifferData;
				if (parent != null)
					return parent.GetDifferenceType(sourceFile);
				else
					return DifferenceTypes.msNoChanges;
			}

			public virtual PropertyObject GetPropertyObject(DifferSourceFiles sourceFile)
			{
				return null;
			}

			#region Rediff

			/// <summary>
			/// Does nothing in the base class. RediffParent passes the request to the parent, so a
			/// child can have its enclosing item diffed again.
			/// </summary>
			public virtual void Rediff(int options)
			{
			}

			public virtual void RediffParent(int options)
			{
				ItemDifferData parent = GetParentData() as ItemDifferData;
				if (parent != null)
					parent.Rediff(options);
			}

			#endregion

			#region RefreshMerged

			/// <summary>
			/// Does nothing in the base class. The Parent variant below forwards the call one level
			/// up, and does nothing at the root.
			/// </summary>
			public virtual void RefreshPropertyInMergedFileAndApplyAllChanges()
			{
			}
			public virtual void ParentRefreshPropertyInMergedFileAndApplyAllChanges()
			{
				ItemDifferData parent = GetParentData() as ItemDifferData;
				if (parent != null)
					parent.RefreshPropertyInMergedFileAndApplyAllChanges();
			}
			#endregion

			/// <summary>
			/// Checks each type definition in the list and stops at the first one that holds an
			/// instance of typeName. An empty list gives false.
			/// </summary>
			protected bool TypeUsageListHasTypeInstance(TypeUsageList typeUsageList, string typeName)
			{
				for (int typeUsageIndex = 0; typeUsageIndex < typeUsageList.NumTypes; typeUsageIndex++)
				{
					TypeUsageDef typeDef = typeUsageList.GetTypeDefinition(typeUsageIndex);
					if (typeDef.ContainsTypeInstance("", 0, typeName))
					{
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// isArray and isObject describe the object itself, while isArrayElement and
			/// numberOfDimensions come from its parent. An object with no parent is reported as not
			/// being an element, with 0 dimensions.
			/// </summary>
			protected void GetPropertyObjectInfo(PropertyObject propertyObject, out bool isArray, out bool isArrayElement, out bool isObject, out int numberOfDimensions)
			{
				isArrayElement = false;
				numberOfDimensions = 0;

				MiscUtil.GetPropertyObjectType(propertyObject, out isArray, out isObject);

				PropertyObject parentPropertyObject = propertyObject.Parent;
				if (parentPropertyObject != null)
				{
					isArrayElement = MiscUtil.PropertyObjectIsArray(parentPropertyObject);
					if (isArrayElement)
						numberOfDimensions = MiscUtil.GetArrayDimensions(parentPropertyObject);
				}
			}

			/// <summary>
			/// True only for the top object of a shared chain: the object is shared but its parent
			/// is not. Since IsShared also counts ancestors, this means that no ancestor carries
			/// the shared marking.
			/// </summary>
			protected bool IsFirstShared(PropertyObject propertyObject)
			{
				PropertyObject parent = propertyObject.Parent;
				bool isFirstShared = (parent == null || IsShared(parent) == false);

				return (IsShared(propertyObject) && isFirstShared);
			}

			/// <summary>
			/// An alias object with flag bit 0x20000 set is shared. Otherwise the check moves to
			/// the parent, so every object below a shared one also counts as shared.
			/// </summary>
			protected bool IsShared(PropertyObject propertyObject)
			{
				bool isShared = false;

				if (propertyObject != null && propertyObject.IsAliasObject("", 0) && (propertyObject.GetFlags("", 0) & 0x20000) != 0x0000)
				{
					isShared = true;
				}
				else
				{
					PropertyObject parent = propertyObject.Parent;
					if (parent != null)
						isShared = IsShared(parent);
				}

				return isShared;
			}

			/// <summary>
			/// Starts from the object itself and climbs its parents to the nearest Sequence or
			/// PropertyObjectFile. The Locked value of that file decides the result. If no file is
			/// found, the object is not locked.
			/// </summary>
			protected bool IsLocked(PropertyObject propertyObject)
			{
				bool isLocked = false;

				if (propertyObject != null)
				{
					// Special case FileGlobalDefaults, which is owned by the SequenceContext, but is part of the exec file object.
					if (propertyObject.Parent is SequenceContext && propertyObject.GetPropertyObject("", 0).Name == "FileGlobalDefaults")
					{
						isLocked = ((propertyObject.Parent as SequenceContext).SequenceFile as PropertyObjectFile).Locked;
					}

					if (isLocked == false)
					{
						for (PropertyObject currentPropertyObject = propertyObject.GetPropertyObject("", 0); currentPropertyObject != null; currentPropertyObject = currentPropertyObject.Parent)
						{
							PropertyObjectFile fileObject = null;

							if (currentPropertyObject is Sequence)
							{
								fileObject = (currentPropertyObject as Sequence).SequenceFile as PropertyObjectFile;
							}
							else if (currentPropertyObject is PropertyObjectFile)
							{
								fileObject = currentPropertyObject as PropertyObjectFile;
							}

							if (fileObject != null)
							{
								isLocked = fileObject.Locked;
								break;
							}
						}
					}
				}

				return isLocked;
			}

			/// <summary>
			/// Allows insertion only when all of these hold: flag bit 0x1 is clear, the value type
			/// is the enum's zero value, the file holder can be edited, and there is no type
			/// definition. The shape and sharing checks below must also pass.
			/// </summary>
			public bool AcceptsInsertions(DifferSourceFiles sourceFile, PropertyObject propertyObject)
			{
				bool acceptsInsertions = false;

				if (propertyObject != null)
				{
					bool isArray = false;
					bool isObject;
					int numberOfArrayDimensions = 0;
					PropertyValueTypes propertyValueType = default(PropertyValueTypes);

					PropertyValueTypes propertyType = MiscUtil.GetPropertyObjectType(propertyObject, out isArray, out isObject);

					if (isArray)
					{
						int numDims;
						string arrayDefinition;
						string subType;

						// The rank is found by counting '[' in the array definition, so a
						// definition with two bracket pairs gives 2. Only object arrays of rank 1
						// can accept insertions.
						propertyObject.GetDimensions("", 0, out arrayDefinition, out subType, out numDims, out propertyValueType);
						string str = arrayDefinition;
						for (int i = 0; i < str.Length; i++)
						{
							if (str[i] == '[')
							{
								numberOfArrayDimensions++;
							}
						}
					}

					if ((propertyObject.GetFlags("", 0) & 0x1) == 0x0000 &&
						propertyType == default(PropertyValueTypes) && 
						DifferencesControl.FileDifferControl.GetFileHolder(sourceFile).CanEdit(true) == true &&
						propertyObject.GetTypeDefinition("", 0) == null)
					{
						// The properties that are add-able are non-arrays or object arrays of rank 1.
						if ((isArray == false) || ((isObject == true) && (numberOfArrayDimensions == 1)))
						{
							// You cannot add to inside of shared types, cannot add inside types instances directly
							// and cannot add inside a shared cluster (because these are type instances created from shared types)
							if ((IsShared(propertyObject) == false) && (IsLocked(propertyObject) == false) && (propertyObject.IsTypeDefinition == false))
							{
								acceptsInsertions = true;
							}
						}
					}
				}

				return acceptsInsertions;
			}

			/// <summary>
			/// Decides in two stages. First, checks on the object itself: flags, array shape, type
			/// definition, sharing, locking and the parent's flags. Then, for an item under Types,
			/// the answer is decided again against the top type item and the type usages in the
			/// file.
			/// </summary>
			public bool IsDeletable(DifferSourceFiles sourceFile, PropertyObject propertyObject, bool checkNotDeletableFlag)
			{
				bool isDeletable = false;

				if (propertyObject != null)
				{
					bool isArray;
					bool isArrayElement;
					bool isObject;
					int numberOfDimensions = 0;
					GetPropertyObjectInfo(propertyObject, out isArray, out isArrayElement, out isObject, out numberOfDimensions);

					// Flag bit 0x1 and an editable file holder are required before any other check
					// is made.
					if ((propertyObject.GetFlags("", 0) & 0x1) == 0x0000 &&
						DifferencesControl.FileDifferControl.GetFileHolder(sourceFile).CanEdit(true) == true)
					{
						// Individual elements in arrays cannot be deleted,
						// except objects inside rank one arrays
						if ((isArrayElement == false) || ((isObject == true) && (numberOfDimensions == 1)))
						{
							// When checkNotDeletableFlag is false, flag bit 0x400000 is ignored.
							// The other rules still apply.
							if ((checkNotDeletableFlag == false) || ((propertyObject.GetFlags("", 0) & 0x400000) == 0x0000))
							{
								// You cannot delete type instances or properties of type instances
								// unless the type is a root type definition or the object is an array element!
								if (((propertyObject.GetTypeDefinition("", 0) == null) || (propertyObject.GetTypeDefinition("", 0).IsRootTypeDefinition == true) || (isArrayElement == true)))
								{
									// Inside a shared chain, only the top shared object can be
									// deleted; objects further below it cannot.
									if ((IsShared(propertyObject) == false) || (IsFirstShared(propertyObject) == true))
									{
										if (IsLocked(propertyObject) == false)
										{
											// Don't allow the deletion of type system flagged properties
											if ((propertyObject.Parent == null) ||
												(((propertyObject.Parent.GetTypeDefinition("", 0) == null) || (isArrayElement == true)) && ((propertyObject.Parent.GetFlags("", 0) & 0x1) == 0x0000)))
											{
												isDeletable = true;
											}
										}
									}
								}
							}
						}
					}

					// The second stage applies only to items that passed the first stage and sit
					// under a type group.
					if ((isDeletable == true) && (IsUnderTypes == true))
					{
						ItemDifferData parentTypeProperty = RootTypeProperty;

						if (parentTypeProperty != null)
						{
							PropertyObjectFile fileObject = DifferencesControl.FileDifferControl.GetFileHolder(sourceFile).FileObject;

							PropertyObject propObject = parentTypeProperty.GetPropertyObject(sourceFile);
							// The answer is reset to false, and is granted again only when the
							// type checks pass and nothing in the file still uses a type of this
							// name.
							isDeletable = false;

							// Don't allow the deletion if the type is fixed (non-shared enum for instance),
							// the type has a usage in the types folder or there is a type instance somewhere.
							if ((parentTypeProperty == this) || ((propObject.GetTypeFlags("", 0) & 0x2000000) == 0) ||
								((propObject.GetTypeFlags("", 0) & 0x4) == 0) || (bool)DifferencesControl.FileDifferControl.Engine.GetInternalOption(TypeEditingEnabledOption))
							{
								if ((TypeUsageListHasTypeInstance(fileObject.TypeUsageList, propertyObject.Name) == false) &&
									((fileObject as PropertyObject).ContainsTypeInstance("", 0, propertyObject.Name) == false))
								{
									isDeletable = true;
								}
							}
						}
					}
				}

				return isDeletable;
			}

			public virtual bool IsEditable(DifferSourceFiles sourceFile)
			{
				return true;
			}

			/// <summary>
			/// A locked file is always read-only. A file marked read-only is editable only when the
			/// differ control allows editing of read-only files.
			/// </summary>
			public virtual bool IsFileReadOnly(DifferSourceFiles sourceFile)
			{
				DifferFileHolder fileHolder = DifferencesControl.FileDifferControl.GetFileHolder(sourceFile);
				return (fileHolder.FileObject.Locked || ((fileHolder.IsReadOnly == true) && (DifferencesControl.FileDifferControl.AllowEditingOfReadOnlyFiles == false)));
			}

			public virtual bool IsRenameable(DifferSourceFiles sourceFile)
			{
				return true;
			}

			public virtual bool IsReadOnlyItem(DifferSourceFiles sourceFile)
			{
				return false;
			}

			public virtual bool IsReplaceable(DifferSourceFiles sourceFile)
			{
				return true;
			}

			/// <summary>
			/// These group flags are all false in the base class. Subclasses set them, and
			/// IsUnderTypes and RootTypeProperty depend on them.
			/// </summary>
			public virtual bool IsGroupRoot
			{
				get
				{
					return false;
				}
			}

			public virtual bool IsTypeGroupRoot
			{
				get
				{
					return false;
				}
			}

			public virtual bool IsTypeGroup
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// A type group root counts as under Types. Otherwise the item and its ancestors are
			/// searched for a type group, so a type group itself counts too. Reaching the top
			/// without finding one gives false.
			/// </summary>
			public virtual bool IsUnderTypes
			{
				get
				{
					if (IsTypeGroupRoot == false)
					{
						ItemDifferData data = this;

						while ((data != null) && (data.IsTypeGroup == false))
						{
							data = data.GetParentData() as ItemDifferData;
						}

						return (data != null) && data.IsTypeGroup;
					}

					return true;
				}
			}

			/// <summary>
			/// When a parent that is not an array already has a property with this name, shows a
			/// translated message with the name put in place of %1 and returns false. A null parent
			/// or an array parent always passes.
			/// </summary>
			protected bool PropertyNameNotInUse(PropertyObject parent, string propertyName)
			{
				if (parent != null && !MiscUtil.PropertyObjectIsArray(parent))
				{
					if (parent.Exists(propertyName, 0))
					{
						string title = DifferencesControl.Translator.Translate("CANNOT_RENAME_TITLE");
						MessageBox.Show(DifferencesControl.Translator.Translate("CANNOT_RENAME_NAME_ALREADY_EXISTS").Replace("%1", propertyName), title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

						return false;
					}
				}

				return true;
			}

			#region DragonNet.Data Overrides

			/// <summary>
			/// Children are made only when they are asked for; the base class has none.
			/// </summary>
			public override PEChildCreatePolicy GetChildCreationPolicy()
			{
				return PEChildCreatePolicy.CC_POLICY_ONDEMAND;
			}

			public override int GetNumChildren()
			{
				return 0;
			}

			public override DragonNet.Data CreateChildData(int num)
			{
				return null;
			}

			public override DragonNet.InputWindow CreateInputWindow(DragonNet.TIWCreate createStruct)
			{
				return null;
			}

			/// <summary>
			/// In the base class, the item column uses the icon and text window and every other
			/// column gets None. MessageItem sends None to the plain text sink.
			/// </summary>
			protected virtual DifferInputWindowType GetInputWindow(int columID)
			{
				if (IsItemColumn(columID))
				{
					return DifferInputWindowType.IconTextInputWindow;
				}
				return DifferInputWindowType.None;
			}

			/// <summary>
			/// Passes the message to the sink that matches the window kind for the column. Any kind
			/// not listed here, None included, goes to the single-line text sink.
			/// </summary>
			public override void MessageItem(ref DragonNet.TIWMsg msg)
			{
				switch(GetInputWindow(msg.ColumnID))
				{
					case DifferInputWindowType.TextButtonInputWindow:
					{
						DragonNet.VariableTextInputWindow.GetSink().Message(ref msg, new DragonNet.TIWElementArgs(0, 1, 1));
						break;
					}
					case DifferInputWindowType.IconTextButtonInputWindow:
					{
						DragonNet.VariableTextInputWindow.GetSink().Message(ref msg, new DragonNet.TIWElementArgs(1, 1, 1));
						break;
					}
					case DifferInputWindowType.DropDownComboBoxInputWindow:
					{
						DragonNet.DropDownComboBoxInputWindow.GetSink().Message(ref msg);
						break;
					}
					case DifferInputWindowType.DrowDownComboBoxButtonInputWindow:
					{
						DragonNet.VariableComboBoxInputWindow.GetSink().Message(ref msg, new DragonNet.TIWElementArgs(0, 1, 1));
						break;
					}
					case DifferInputWindowType.IconTextIconInputWindow:
					{
						DragonNet.VariableTextInputWindow.GetSink().Message(ref msg, new DragonNet.TIWElementArgs(1, 1, 1, 0));
						break;
					}
					case DifferInputWindowType.IconTextInputWindow:
					{
						DragonNet.IconTextInputWindow.GetSink().Message(ref msg);
						break;
					}
					case DifferInputWindowType.LabelButtonInputWindow:
					{
						DragonNet.LabelButtonInputWindow.GetSink().Message(ref msg);
						break;
					}
					case DifferInputWindowType.SingleLineTextInputWindow:
					{
						DragonNet.TextInputWindow.GetSink().Message(ref msg);
						break;
					}
					default:
					{
						DragonNet.TextInputWindow.GetSink().Message(ref msg);
						break;
					}
				}
			}

			/// <summary>
			/// The base class ignores which column is asked for and shows ItemName in every cell.
			/// </summary>
			public override string GetStringValue(DragonNet.TIWValueArgs args)
			{
				return ItemName;
			}

			#endregion

			public override bool MultiSelectionAllowWithInputWindow
			{
				get
				{
					return true;
				}
			}

		}
		#endregion

		/// <summary>
		/// A step in pre-order. When searching children and the item has children with their own
		/// differences or conflicts, the first child comes next. Otherwise the next sibling comes
		/// next; the loop returns on its first pass. If there is no next sibling, the search climbs
		/// to the parent and tries that parent's next sibling. Example: the last of three children
		/// climbs up, and the result is null once the root is reached.
		/// </summary>
		private DifferDifferencesControl.ItemDifferData FindNextItem(DifferDifferencesControl.ItemDifferData currentItem, bool searchChildren)
		{
			if (searchChildren == true && currentItem.GetNumChildren() > 0)
			{
				if (currentItem.ChildrenHaveIndividualDifferences == true || currentItem.HasConflictInSubProperties == true)
					return currentItem.GetChild(0) as DifferDifferencesControl.ItemDifferData;
			}

			while (currentItem != null)
			{
				DifferDifferencesControl.ItemDifferData parentData = currentItem.GetParentData() as DifferDifferencesControl.ItemDifferData;
				if (parentData != null)
					for (int index = currentItem.ChildIndex + 1; index < parentData.GetNumChildren(); index++)
						return parentData.GetChild(index) as DifferDifferencesControl.ItemDifferData;

				currentItem = parentData;
			}

			return null;
		}

		/// <summary>
		/// Starts just after the focus row when one is focused and selected, or else at the root
		/// itself, and stops at the first item with HasConflict. If none is found, it asks whether
		/// to wrap around. A yes clears the focus and runs the search again from the root, and it
		/// asks again if there is still no conflict.
		/// </summary>
		public void FindNextConflict()
		{
			bool foundConflict = false;
			DifferDifferencesControl.ItemDifferData data = null;

			if ((mDifferencesPropertyPanel.FocusCellRow != -1) && (mDifferencesPropertyPanel.SelectedRows.Count > 0))
				data = FindNextItem(mDifferencesPropertyPanel.GetRowData(mDifferencesPropertyPanel.FocusCellRow) as DifferDifferencesControl.ItemDifferData, true);
			else
				data = mDifferencesPropertyPanel.RootObject as DifferDifferencesControl.ItemDifferData;

			if (data != null)
			{
				while (data != null)
				{
					if (data.HasConflict == true)
					{
						SelectItem(data);
						foundConflict = true;
						break;
					}

					data = FindNextItem(data, true);
				}
			}


			if (foundConflict == false)
			{
				string message = Translator.Translate("CONFLICT_WRAP_TO_BEGINNING");
				string title = Translator.Translate("CONFLICT_WRAP_TO_BEGINNING_TITLE");
				if (MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
				{

					mDifferencesPropertyPanel.FocusCellRow = -1;
					FindNextConflict();

				}
			}
		}

		/// <summary>
		/// The mirror of FindNextConflict. The search starts from the last item in the tree, and
		/// wrapping around starts again from the end.
		/// </summary>
		public void FindPreviuosConflict()
		{
			bool foundConflict = false;
			DifferDifferencesControl.ItemDifferData data = null;

			if ((mDifferencesPropertyPanel.FocusCellRow != -1) && (mDifferencesPropertyPanel.SelectedRows.Count > 0))
				data = FindPreviousItem(mDifferencesPropertyPanel.GetRowData(mDifferencesPropertyPanel.FocusCellRow) as DifferDifferencesControl.ItemDifferData, true);
			else
				data = FindLastChildrenInItem(mDifferencesPropertyPanel.RootObject as DifferDifferencesControl.ItemDifferData);

			if (data != null)
			{
				while (data != null)
				{
					if (data.HasConflict == true)
					{
						SelectItem(data);
						foundConflict = true;
						break;
					}

					data = FindPreviousItem(data, true);
				}
			}

			if (foundConflict == false)
			{
				string message = Translator.Translate("CONFLICT_WRAP_TO_END");
				string title = Translator.Translate("CONFLICT_WRAP_TO_END_TITLE");
				if (MessageBox.Show(this, message, title, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.Yes)
				{
					mDifferencesPropertyPanel.FocusCellRow = -1;
					FindPreviuosConflict();
					
				}
			}
		}

		/// <summary>
		/// Only rows whose data is ElementDifferenceData react to a double click. They receive the
		/// column's ID, not its position on screen.
		/// </summary>
		private void mDifferencesPropertyPanel_DoubleClick(object sender, System.EventArgs e)
		{
			Point p = mDifferencesPropertyPanel.PointToClient(Control.MousePosition);
			int rowIndex = mDifferencesPropertyPanel.GetRowFromPoint(p);
			if (rowIndex != -1)
			{
				int colIndex = mDifferencesPropertyPanel.GetColumnIndexFromPoint(p.X, p.Y);
				if (colIndex != -1)
				{
					DifferDifferencesControl.ElementDifferenceData rowData = mDifferencesPropertyPanel.GetRowData(rowIndex) as DifferDifferencesControl.ElementDifferenceData;
					if (rowData != null)
					{
						int colID = mDifferencesPropertyPanel.Columns[colIndex].ID;
						rowData.HandleDoubleClick(colID);
					}
				}
			}
		}

		/// <summary>
		/// With exactly one selected row, builds one link for the selected item and one for each
		/// ancestor below the root. Each link is inserted at the front, so the trail reads from the
		/// top down; for C under B under A, it shows A, B, C. With several selected rows the list
		/// stays empty, so the trail is only cleared.
		/// </summary>
		public void RefreshBreadCrumbFlowLayoutPanel()
		{
			if (mDifferencesPropertyPanel.SelectedRows.LastSelectedRow > -1)
			{
				List<Control> breadCrumbControls = new List<Control>();

				if (mDifferencesPropertyPanel.SelectedRows.Count == 1)
				{
					for (DragonNet.Data selectedData = mDifferencesPropertyPanel.GetRowData(mDifferencesPropertyPanel.SelectedRows.LastSelectedRow); selectedData.GetParentData() != null; selectedData = selectedData.GetParentData())
					{
						// Each link keeps its own row. Clicking it selects and focuses that row,
						// or, when GetRow gave -1, clears the trail and scrolls to the top.
						int rowIndex = selectedData.GetRow();

						LinkLabel link = new LinkLabel();
						// 0x0064 is 100, the ID of the item column, so the link shows the item's
						// name.
						link.Text = selectedData.GetStringValue(new TIWValueArgs((short)0x0064));
						link.Click += delegate(object senderInner, EventArgs eInner)
						{
							mDifferencesPropertyPanel.SelectedRows.Clear();
							if (rowIndex > -1)
							{
								mDifferencesPropertyPanel.SelectedRows.Add(rowIndex);
								mDifferencesPropertyPanel.SetFocusCell(rowIndex, (short)0x0064);
								mDifferencesPropertyPanel.Focus();
							}
							else
							{
								mBreadCrumbFlowLayoutPanel.Controls.Clear();
								mDifferencesPropertyPanel.ScrollPosition = new Point(0, 0);
							}
						};


						link.Padding = new Padding(0, 1, 0, 1);
						link.AutoSize = true;

						// Because items are inserted at the front, this separator ends up between
						// the new link and the link added before it, and no separator comes before
						// the first link.
						if (breadCrumbControls.Count > 0)
						{
							PictureBox separator = new PictureBox();
							separator.Image = TSImages.ImageList.Images["NI_FileDiffer\\LinkSeparator.ico"];
							separator.Size = new Size(12, separator.Image.Size.Height);
							separator.Margin = new Padding(0);
							breadCrumbControls.Insert(0, separator);
						}

						breadCrumbControls.Insert(0, link);					
					}
				}

				// Layout is suspended while the old links are swapped for the new ones, so the
				// panel is arranged only once.
				mBreadCrumbFlowLayoutPanel.SuspendLayout();
				ClearBreadCrumbControls();

				if (breadCrumbControls.Count > 0)
					mBreadCrumbFlowLayoutPanel.Controls.AddRange(breadCrumbControls.ToArray());
				
				mBreadCrumbFlowLayoutPanel.ResumeLayout(true);
			}
			else
			{
				ClearBreadCrumbControls();
			}
		}

		/// <summary>
		/// Removes the trail controls and disposes them once the current message is handled, as
		/// a link may still be inside its own click handler.
		/// </summary>
		private void ClearBreadCrumbControls()
		{
			Control[] oldControls = new Control[mBreadCrumbFlowLayoutPanel.Controls.Count];
			mBreadCrumbFlowLayoutPanel.Controls.CopyTo(oldControls, 0);
			mBreadCrumbFlowLayoutPanel.Controls.Clear();
			if (oldControls.Length == 0)
				return;

			// BeginInvoke needs a window handle. Without a handle there is no message loop to
			// defer to, so the controls are disposed at once.
			MethodInvoker disposeOld = delegate
			{
				foreach (Control oldControl in oldControls)
					oldControl.Dispose();
			};

			if (IsHandleCreated)
				BeginInvoke(disposeOld);
			else
				disposeOld();
		}

		/// <summary>
		/// The trail is rebuilt before listeners are told, so they already see the new trail.
		/// </summary>
		private void mDifferencesPropertyPanel_SelectedRowChanged(object sender, SelectionChangedEventArgs e)
		{
			this.RefreshBreadCrumbFlowLayoutPanel();
			this.OnSelectedRowChanged(this, e);
		}

		private void mDifferencesPropertyPanel_ExpandStateChanged(object sender, DragonNet.ExpandStateChangeEventArgs e)
		{
			this.RefreshBreadCrumbFlowLayoutPanel();
		}

		// The root difference's child that holds a file's data.
		private const string FILE_DATA_PROP = "Data";

		private System.ComponentModel.IContainer components = null;
		private FlowLayoutPanel mBreadCrumbFlowLayoutPanel;
		private Panel mDifferencesPanel;
		private WndPropertyPanel mDifferencesPropertyPanel;
		private ContextMenu mTemporaryContextMenu;
		/// <summary>
		/// Set by InitializeControl and cleared by CleanupForExit. Translator, Locations, new
		/// columns in SetRootDiff and HasMergeFile in every item all read through it.
		/// </summary>
		private IDifferControl mFileDifferControl;
		private ILegendControl mLegendControl;
		private bool mIsReadOnly;
		/// <summary>
		/// Kept so that Rebuild can recreate the rows from the same differences.
		/// </summary>
		private Difference mRootDifference;
		/// <summary>
		/// Created on first use by the Locations property and dropped by CleanupForExit.
		/// </summary>
		private Locations mLocations;

		public event SelectionChangeEventHandler SelectedRowChanged;

		public DifferDifferencesControl()
		{
			InitializeComponent();
		}

		public IDifferControl FileDifferControl { get { return mFileDifferControl; } }
		public ILegendControl LegendControl { get { return mLegendControl; } }
		public ITranslator Translator { get { return mFileDifferControl.Translator; } }
		public WndPropertyPanel DifferencesPropertyPanel { get { return mDifferencesPropertyPanel; } }
		public ContextMenu TemporaryContextMenu { get { return mTemporaryContextMenu; } set { mTemporaryContextMenu = value; } }
		public Difference RootDifference { get { return mRootDifference; } }
		public bool IsReadOnly { get { return mIsReadOnly; } }
		public string TypesSectionName { get { return "Types"; } }
		public string CustomTypeSectionName { get { return "Custom Types"; } }
		public string StandardTypeSectionName { get { return "Standard Types"; } }
		public string StepTypeSectionName { get { return "Step Types"; } }

		// Locations of the properties "Go to location" shows in the editor.
		public Locations Locations
		{
			// The first read creates the object through the engine, and later reads return the
			// same object. After CleanupForExit, the differ control is gone, so a read would need
			// InitializeControl again.
			get { return mLocations ?? (mLocations = mFileDifferControl.Engine.NewLocations()); }
		}

		/// <summary>
		/// Must be called before the control is filled. Grid lines and multiple selection are
		/// turned on here rather than in InitializeComponent.
		/// </summary>
		public void InitializeControl(IDifferControl differControl, ILegendControl legendControl, bool isReadOnly)
		{
			mFileDifferControl = differControl;
			mLegendControl = legendControl;
			mIsReadOnly = isReadOnly;
			mDifferencesPropertyPanel.GridLines = true;
			mDifferencesPropertyPanel.MultiSelect = true;
		}

		/// <summary>
		/// Empties the panel while the differ control is still set; with a null root no translator
		/// is needed. Only after that are the references dropped.
		/// </summary>
		public void CleanupForExit()
		{
			SetRootDiff(null, true, null);
			TemporaryContextMenu = null;
			mLocations = null;
			mLegendControl = null;
			mFileDifferControl = null;
		}

		/// <summary>
		/// Shows the tree of rootDifference (null empties the panel); with newColumns the item column
		/// and one column a compared file are made anew, their widths from settingsFile.
		/// </summary>
		public void SetRootDiff(Difference rootDifference, bool newColumns, FileDifferSettingsFile settingsFile)
		{
			mRootDifference = rootDifference;
			// The old rows go before the columns change, so no row is drawn without its columns.
			mDifferencesPropertyPanel.RootObject = null;
			if (newColumns)
			{
				// When there is no root or no settings, all columns stay removed.
				mDifferencesPropertyPanel.Columns.Clear();
				if (rootDifference != null && settingsFile != null)
				{
					bool threeFiles = mFileDifferControl.NumberOfFilesDiffed > 2;
					// The columns are added in this order: item column (ID 100), Base with three
					// files only, First, Second, then Merge with three files only. With two files
					// there are three columns, and with three files there are five.
					mDifferencesPropertyPanel.Columns.Add(Translator.Translate("ITEM_COLUMN"), threeFiles ? settingsFile.ThreeFilesItemColumnWidth : settingsFile.TwoFilesItemColumnWidth, true, 100);
					if (threeFiles)
						mDifferencesPropertyPanel.Columns.Add("", settingsFile.ThreeFilesBaseColumnWidth, true, (int)DifferSourceFiles.DifferSourceFileBase);
					mDifferencesPropertyPanel.Columns.Add("", threeFiles ? settingsFile.ThreeFilesFile1ColumnWidth : settingsFile.TwoFilesFile1ColumnWidth, true, (int)DifferSourceFiles.DifferSourceFileFirst);
					mDifferencesPropertyPanel.Columns.Add("", threeFiles ? settingsFile.ThreeFilesFile2ColumnWidth : settingsFile.TwoFilesFile2ColumnWidth, true, (int)DifferSourceFiles.DifferSourceFileSecond);
					if (threeFiles)
						mDifferencesPropertyPanel.Columns.Add("", settingsFile.ThreeFilesMergedColumnWidth, true, (int)DifferSourceFiles.DifferSourceFileMerge);
					UpdateColumnNames();
				}
			}
			if (rootDifference != null)
				mDifferencesPropertyPanel.RootObject = new PropertyDifferenceData(rootDifference, this, 0);
			RefreshBreadCrumbFlowLayoutPanel();
		}

		// Builds the rows anew from the same differences, keeping what was expanded and selected.
		public void Rebuild()
		{
			// Both states must be taken before SetRootDiff, because it throws away the rows they
			// are read from.
			ExpandedState expandedState = GetExpandedState();
			SelectionStates selectionState = GetSelectionState();
			// Passing false keeps the current columns and their widths.
			SetRootDiff(mRootDifference, false, null);
			// Open states are restored first, because FindItem can follow a selection path only
			// through open items.
			RestoreExpandedState(expandedState);
			RestoreSelectionState(selectionState);
		}

		public void UpdateColumnNames()
		{
			// Every column except the item column has an ID that is a DifferSourceFiles value.
			foreach (Column column in mDifferencesPropertyPanel.Columns)
				if (!ItemDifferData.IsItemColumn(column.ID))
					UpdateColumnName((DifferSourceFiles)column.ID);
		}

		// A file column shows the file's role and name, then its locked, read-only and modified marks.
		public void UpdateColumnName(DifferSourceFiles sourceFile)
		{
			Column column = mDifferencesPropertyPanel.Columns.GetColumnById((int)sourceFile);
			// Asking for a file without a column, such as Base in a two-file view, does nothing.
			if (column != null)
				column.Name = mFileDifferControl.GetFileName(sourceFile) + mFileDifferControl.GetFileIndicators(sourceFile);
		}

		/// <summary>
		/// A Merge column means the three-file layout, and then only the three-file widths are
		/// written. Otherwise only the two-file widths are written. With no columns, nothing is
		/// changed.
		/// </summary>
		public void SaveColumnWidths(FileDifferSettingsFile settingsFile)
		{
			ColumnCollection columns = mDifferencesPropertyPanel.Columns;
			if (columns.Count == 0)
				return;
			if (columns.Contains((int)DifferSourceFiles.DifferSourceFileMerge))
			{
				settingsFile.ThreeFilesItemColumnWidth = columns.GetColumnById(100).Width;
				settingsFile.ThreeFilesBaseColumnWidth = columns.GetColumnById((int)DifferSourceFiles.DifferSourceFileBase).Width;
				settingsFile.ThreeFilesFile1ColumnWidth = columns.GetColumnById((int)DifferSourceFiles.DifferSourceFileFirst).Width;
				settingsFile.ThreeFilesFile2ColumnWidth = columns.GetColumnById((int)DifferSourceFiles.DifferSourceFileSecond).Width;
				settingsFile.ThreeFilesMergedColumnWidth = columns.GetColumnById((int)DifferSourceFiles.DifferSourceFileMerge).Width;
			}
			else
			{
				settingsFile.TwoFilesItemColumnWidth = columns.GetColumnById(100).Width;
				settingsFile.TwoFilesFile1ColumnWidth = columns.GetColumnById((int)DifferSourceFiles.DifferSourceFileFirst).Width;
				settingsFile.TwoFilesFile2ColumnWidth = columns.GetColumnById((int)DifferSourceFiles.DifferSourceFileSecond).Width;
			}
		}

		public ExpandedState GetExpandedState()
		{
			// The snapshot is taken from the root, which is always open, so it covers every open
			// level.
			return new ExpandedState(mDifferencesPropertyPanel.RootObject as ItemDifferData);
		}

		public void RestoreExpandedState(ExpandedState expandedState)
		{
			RestoreExpandedState(expandedState, mDifferencesPropertyPanel.RootObject as ItemDifferData);
		}

		// Items are matched by name, so the state outlives a rediff that rebuilt every row.
		private void RestoreExpandedState(ExpandedState expandedState, ItemDifferData data)
		{
			if (expandedState == null || data == null)
				return;
			// Only opens items that have children and are still closed; it never closes anything.
			// A child with no match by name is skipped through the null check.
			if (expandedState.IsExpanded && !data.IsExpanded() && data.GetNumChildren() > 0)
				data.Expand();
			foreach (ExpandedState child in expandedState.Children)
				RestoreExpandedState(child, data.GetMatchingChildData(child.Identifier));
		}

		public SelectionStates GetSelectionState()
		{
			SelectionStates selectionStates = new SelectionStates();
			foreach (int row in mDifferencesPropertyPanel.SelectedRows)
				selectionStates.SelectionList.Add(GetSelectionState(row));
			// With no focus row (-1), the focus path is empty, and RestoreSelectionState then
			// leaves the focus unset.
			selectionStates.Focus = GetSelectionState(mDifferencesPropertyPanel.FocusCellRow);
			if (mDifferencesPropertyPanel.FocusCellColumnIndex != -1)
				selectionStates.ColumnFocus = mDifferencesPropertyPanel.FocusCellColumn;
			return selectionStates;
		}

		// The names from the root down to the row's item; none for no row.
		private SelectionState GetSelectionState(int row)
		{
			SelectionState selectionState = new SelectionState();
			// The walk stops before the root, so the root row gives an empty path, the same as no
			// row.
			for (DragonNet.Data data = (row == -1) ? null : mDifferencesPropertyPanel.GetRowData(row); data != null && data.GetParentData() != null; data = data.GetParentData())
				selectionState.PathToSelection.Insert(0, ((ItemDifferData)data).ItemName);
			return selectionState;
		}

		public void RestoreSelectionState(SelectionStates selectionStates)
		{
			if (selectionStates == null || mDifferencesPropertyPanel.RootObject == null)
				return;
			// The old selection is cleared even if none of the paths can be found again. Paths
			// that are not found are simply skipped.
			mDifferencesPropertyPanel.SelectedRows.Clear();
			foreach (SelectionState selectionState in selectionStates.SelectionList)
			{
				ItemDifferData data = FindItem(selectionState);
				if (data != null)
					mDifferencesPropertyPanel.SelectedRows.SetRowHilite(data.GetRow(), true);
			}
			ItemDifferData focus = FindItem(selectionStates.Focus);
			if (focus != null)
				mDifferencesPropertyPanel.SetFocusCell(focus.GetRow(), selectionStates.ColumnFocus);
		}

		// The shown item at the path, or null when the path is empty or leads to a gone or hidden item.
		private ItemDifferData FindItem(SelectionState selectionState)
		{
			ItemDifferData data = mDifferencesPropertyPanel.RootObject as ItemDifferData;
			if (selectionState == null || selectionState.PathToSelection.Count == 0)
				return null;
			foreach (string name in selectionState.PathToSelection)
			{
				// The walk starts at the root, and each step needs the current item to be open
				// before its child is looked up by name.
				if (data == null || !data.IsExpanded())
					return null;
				data = data.GetMatchingChildData(name);
			}
			return data;
		}

		// Shows the item: opens its parents, then selects and focuses its row. An item found below a closed parent is not one
		// of the grid's rows, so each item on its path is taken again from its parent once that is open.
		private void SelectItem(ItemDifferData data)
		{
			List<int> path = new List<int>();
			// Records the child position of each item, from the first level down to data.
			for (DragonNet.Data item = data; item.GetParentData() != null; item = item.GetParentData())
				path.Insert(0, item.GetIndex());
			DragonNet.Data shown = mDifferencesPropertyPanel.RootObject;
			foreach (int index in path)
			{
				if (!shown.IsExpanded())
					shown.Expand();
				shown = shown.GetChild(index);
			}
			int row = shown.GetRow();
			mDifferencesPropertyPanel.SelectedRows.Clear();
			mDifferencesPropertyPanel.SelectedRows.Add(row);
			// The focus is put on the item column (ID 100), and the grid is scrolled so the row
			// can be seen.
			mDifferencesPropertyPanel.SetFocusCell(row, 100);
			mDifferencesPropertyPanel.ScrollToRow(row);
		}

		// The item before currentItem: the last item inside the previous sibling (when searching
		// children), the previous sibling, or the parent.
		private ItemDifferData FindPreviousItem(ItemDifferData currentItem, bool searchChildren)
		{
			ItemDifferData parentData = currentItem.GetParentData() as ItemDifferData;
			// The root has no previous item.
			if (parentData == null)
				return null;
			// A first child goes back to its parent, except under the root, where null is
			// returned; the root itself is never returned.
			if (currentItem.ChildIndex == 0)
				return (parentData.GetParentData() == null) ? null : parentData;
			ItemDifferData previous = parentData.GetChild(currentItem.ChildIndex - 1) as ItemDifferData;
			return searchChildren ? FindLastChildrenInItem(previous) : previous;
		}

		// The last item inside data, going down through children that have differences of their own.
		private ItemDifferData FindLastChildrenInItem(ItemDifferData data)
		{
			// The root is always entered whatever its flags say. Other items are entered only when
			// they have differences or conflicts inside. For example, if the root's last child has
			// no individual differences, that child is the result.
			while (data != null && data.GetNumChildren() > 0 && (data.ChildrenHaveIndividualDifferences || data.HasConflictInSubProperties || data.GetParentData() == null))
				data = data.GetChild(data.GetNumChildren() - 1) as ItemDifferData;
			return data;
		}

		// Selects the next item that differs itself; without searchChildren the items inside the
		// current one are stepped over.
		public void FindNextDifference(bool searchChildren)
		{
			// Without a focus row, the search starts at the root's first child, and that child is
			// tested itself rather than skipped.
			ItemDifferData data = (mDifferencesPropertyPanel.FocusCellRow != -1) ? mDifferencesPropertyPanel.GetRowData(mDifferencesPropertyPanel.FocusCellRow) as ItemDifferData : null;
			DragonNet.Data root = mDifferencesPropertyPanel.RootObject;
			if (data != null)
				data = FindNextItem(data, searchChildren);
			else if (root != null && root.GetNumChildren() > 0)
				data = root.GetChild(0) as ItemDifferData;
			// After the first step, children are always searched. When no item matches, the
			// selection is left as it was and there is no wrap-around.
			while (data != null && !data.HasDifferenceInThisItem)
				data = FindNextItem(data, true);
			if (data != null)
				SelectItem(data);
		}

		public void FindPreviousDifference(bool searchChildren)
		{
			ItemDifferData data = (mDifferencesPropertyPanel.FocusCellRow != -1) ? mDifferencesPropertyPanel.GetRowData(mDifferencesPropertyPanel.FocusCellRow) as ItemDifferData : null;
			// Without a focus row, the search starts from the last item in the tree, and that item
			// is tested itself.
			data = (data == null) ? FindLastChildrenInItem(mDifferencesPropertyPanel.RootObject as ItemDifferData) : FindPreviousItem(data, searchChildren);
			while (data != null && !data.HasDifferenceInThisItem)
				data = FindPreviousItem(data, true);
			if (data != null)
				SelectItem(data);
		}

		public void ExpandAll()
		{
			ExpandCollapseAll(mDifferencesPropertyPanel.RootObject, true);
		}

		public void CollapseAll()
		{
			ExpandCollapseAll(mDifferencesPropertyPanel.RootObject, false);
		}

		public void ExpandCollapseAllUnderSelectedItem(bool expand)
		{
			// Each selected row has its whole subtree opened or closed.
			foreach (int row in mDifferencesPropertyPanel.SelectedRows.CreateOrderedIndexList())
				ExpandCollapseAll(mDifferencesPropertyPanel.GetRowData(row), expand);
		}

		// The root stays open; every item below data is opened or closed.
		private void ExpandCollapseAll(DragonNet.Data data, bool expand)
		{
			if (data == null || data.GetNumChildren() == 0)
				return;
			bool isRoot = (data.GetParentData() == null);
			// An item is opened before the loop, so its children exist to recurse into.
			if (expand && !isRoot && !data.IsExpanded())
				data.Expand();
			// When closing, closed items are not walked. Open items have their children closed
			// first, then the item itself; for example, A with an open child B closes B before A.
			if (isRoot || data.IsExpanded())
				for (int i = 0; i < data.GetNumChildren(); i++)
					ExpandCollapseAll(data.GetChild(i), expand);
			if (!expand && !isRoot)
				data.Collapse();
		}

		protected virtual void OnSelectedRowChanged(object sender, SelectionChangedEventArgs e)
		{
			// Raises the event only when something is subscribed; the grid's own arguments are
			// passed on unchanged.
			if (SelectedRowChanged != null)
				SelectedRowChanged(sender, e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();

				// The temporary context menu is disposed with the control, as well as the designer
				// components.
				if (mTemporaryContextMenu != null)
					mTemporaryContextMenu.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// The trail is docked at the top and the grid fills a panel below it. Double-click,
		/// selection and expand events are wired to the handlers above. The Fill panel is added
		/// before the Top trail, so docking gives the trail its strip first and the panel takes
		/// what remains.
		/// </summary>
		private void InitializeComponent()
		{
			this.mBreadCrumbFlowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.mDifferencesPanel = new System.Windows.Forms.Panel();
			this.mDifferencesPropertyPanel = new DragonNet.WndPropertyPanel();
			this.mDifferencesPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mBreadCrumbFlowLayoutPanel
			// 
			this.mBreadCrumbFlowLayoutPanel.AutoSize = true;
			this.mBreadCrumbFlowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.mBreadCrumbFlowLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.mBreadCrumbFlowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.mBreadCrumbFlowLayoutPanel.MinimumSize = new System.Drawing.Size(0, 13);
			this.mBreadCrumbFlowLayoutPanel.Name = "mBreadCrumbFlowLayoutPanel";
			this.mBreadCrumbFlowLayoutPanel.Size = new System.Drawing.Size(536, 13);
			this.mBreadCrumbFlowLayoutPanel.TabIndex = 3;
			// 
			// mDifferencesPanel
			// 
			this.mDifferencesPanel.Controls.Add(this.mDifferencesPropertyPanel);
			this.mDifferencesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mDifferencesPanel.Location = new System.Drawing.Point(0, 13);
			this.mDifferencesPanel.Name = "mDifferencesPanel";
			this.mDifferencesPanel.Size = new System.Drawing.Size(536, 289);
			this.mDifferencesPanel.TabIndex = 4;
			// 
			// mDifferencesPropertyPanel
			// 
			this.mDifferencesPropertyPanel.BackColor = System.Drawing.SystemColors.Window;
			this.mDifferencesPropertyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mDifferencesPropertyPanel.Location = new System.Drawing.Point(0, 0);
			this.mDifferencesPropertyPanel.Name = "mDifferencesPropertyPanel";
			this.mDifferencesPropertyPanel.ScrollPosition = new System.Drawing.Point(0, 0);
			this.mDifferencesPropertyPanel.Size = new System.Drawing.Size(536, 289);
			this.mDifferencesPropertyPanel.TabIndex = 2;
			this.mDifferencesPropertyPanel.DoubleClick += new System.EventHandler(this.mDifferencesPropertyPanel_DoubleClick);
			this.mDifferencesPropertyPanel.SelectedRowChanged += new DragonNet.SelectionChangeEventHandler(this.mDifferencesPropertyPanel_SelectedRowChanged);
			this.mDifferencesPropertyPanel.ExpandStateChanged += new DragonNet.ExpandStateChangeEventHandler(this.mDifferencesPropertyPanel_ExpandStateChanged);
			// 
			// DifferDifferencesControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mDifferencesPanel);
			this.Controls.Add(this.mBreadCrumbFlowLayoutPanel);
			this.Name = "DifferDifferencesControl";
			this.Size = new System.Drawing.Size(536, 302);
			this.mDifferencesPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
