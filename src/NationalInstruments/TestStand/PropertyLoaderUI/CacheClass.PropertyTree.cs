/*
 * Builds the property tree that the property selector works from, records one details entry per
 * lookup string in a cache dictionary, and checks the stored group selections against that tree.
 * CreatePropertyObjectTree clones the file's sequence data, file globals and station globals under
 * a new root container, then hands that root to CreateCacheStructure. CreateCacheStructure walks
 * the root recursively, links each entry to its parent and children, and passes checked state down
 * from checked parents. The check methods then collect missing lookups and selections made under
 * steps that share an id. RemovePropertiesNotPresent uses those collected lists to uncheck entries
 * and drop them from the group details. All of these methods share state through fields of the
 * partial class, so the tree and cache must exist before the checks run, and the checks must run
 * before the removal.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Text;

using Infragistics.Win.UltraWinTree;

using NationalInstruments.TestStand.Interop.API;

using NationalInstruments.TestStand.TSUtils;
using Infragistics.Win.UltraWinToolbars;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
	partial class CacheClass : ICache
	{
		/// <summary>
		/// Passed as the option flags of the Clone calls that fill the cache tree, so all copies placed in the
		/// cache tree are made the same way.
		/// </summary>
		private const int ClonePropertyOptionFlags = 671088640;
		/// <summary>
		/// Bit that CreatePropertyObjectTree clears from each direct sub-property of every cloned
		/// sequence before that sequence is pruned.
		/// </summary>
		private const int HiddenPropertyFlag = 0x400000;
		/// <summary>
		/// Bit that IsShared tests on alias objects. CreateCacheStructure then marks that node and
		/// every descendant cached under it as shared.
		/// </summary>
		private const int SharedObjectPropertyFlag = 0x20000;

		/// <summary>
		/// Rebuilds mRootPropertyObject and the step and group lookup maps from scratch, then fills
		/// the cache from the new root. The retainValues flag is passed through to
		/// CreateCacheStructure, where it decides whether existing cache entries keep their state.
		/// When file is null, only the Properties container and the optional Expressions child are
		/// built. The context is read only when file is not null.
		/// </summary>
		private void CreatePropertyObjectTree(Engine engine, SequenceFile file, SequenceContext context, bool retainValues)
		{
			// New empty maps, so no step id or group mapping from a previously loaded file carries
			// over into this tree.
			mUniqueIdToStepDictionary = new Dictionary<Tuple<string, string>, List<Step>>();
			mSequenceDictionary = new Dictionary<string, Tuple<Sequence, int>>();
			mStepUniqueIdMapping = new Dictionary<string, string>();
			mGroupLookupToPropertyLookupDictionary = new Dictionary<string, List<string>>();
			mPropertyLookupToGroupLookupDictionary = new Dictionary<string, string>();

			PropertyObject rootPropertyObjectOfSelectedObject = null;

			// Each repeated unique step id is added to this newline-separated string only once.
			// Example: three steps with id X are seen. The first registers X, the second appends
			// "X\n", and the third is skipped because X is already in uniqueIdsAlreadyNotified.
			mDuplicateUniqueStepIds = "";
			List<string> uniqueIdsAlreadyNotified = new List<string>();

			// The existing Expressions subtree is cloned before the root is replaced below, so
			// expressions entered earlier survive a rebuild and can be reinserted as the
			// Expressions child.
			if (mRootPropertyObject != null)
			{
				if (mIsExpressionsAllowed)
				{
					if (mRootPropertyObject.Exists("Properties.Expressions", 0))
					{
						rootPropertyObjectOfSelectedObject = mRootPropertyObject.GetPropertyObject("Properties.Expressions", 0).Clone("", ClonePropertyOptionFlags);
					}
				}
			}

			// Every lookup string cached later is a path relative to this root, such as
			// "Properties.Seq". This holds because the only top-level child is the container named
			// by the Properties constant.
			mRootPropertyObject = engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
			mRootPropertyObject.Name = "RootObject";
			PropertyObject propertiesPropertyObject = engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
			propertiesPropertyObject.Name = Properties;
			mRootPropertyObject.InsertSubProperty("", 1, 0, propertiesPropertyObject);


			if (file != null)
			{
				// The file's Data attributes become the attributes of the Properties container.
				// Any attributes already present there are deleted first, so no stale entries
				// remain.
				if (file.AsPropertyObject().GetPropertyObject("Data", 0).HasAttributes)
				{
					PropertyObject attributes = file.AsPropertyObject().GetPropertyObject("Data", 0).Attributes.Clone("", ClonePropertyOptionFlags);
					PropertyObject propertiesAttributes = mRootPropertyObject.GetPropertyObject(Properties, 0).Attributes;
					int numAttributeSubProperties = propertiesAttributes.GetNumSubProperties("");
					for (int i = numAttributeSubProperties - 1; i >= 0; i--)
					{
						//This is done in reverse order of the index because when we delete Nth sub property the other properties shift 1 position towards left.
						//We don't want deleting properties to change the order of the other properties
						propertiesAttributes.DeleteNthSubProperty("", i, 0);
					}

					// Each attribute is cloned and inserted at index i, so the copies keep the
					// source order.
					int numProperties = attributes.GetNumSubProperties("");
					for (int i = 0; i < numProperties; i++)
					{
						PropertyObject currentProperty = attributes.GetNthSubProperty("", i, 0).Clone("", ClonePropertyOptionFlags);
						propertiesAttributes.InsertSubProperty("", 0, i, currentProperty);
					}
				}

				// Data.Seq is appended as the last child of Properties. FileGlobalDefaults,
				// StationGlobalDefaults and Expressions are appended after it in the same way,
				// using the current child count as the index.
				PropertyObject seq = file.AsPropertyObject().GetPropertyObject("Data.Seq", 0).Clone("", ClonePropertyOptionFlags);
				mRootPropertyObject.InsertSubProperty(Properties, 1, mRootPropertyObject.GetNumSubProperties(Properties), seq);

				// Each sequence clone is pruned in place, so the tree shows only the parts of a
				// sequence that the selector offers.
				int numSequences = seq.GetNumElements();
				for (int sequenceCount = 0; sequenceCount < numSequences; sequenceCount++)
				{
					PropertyObject currentSequence = seq.GetPropertyObjectByOffset(sequenceCount, 0);

					// Iterates from the last sub-property down, because deleting the Nth entry
					// shifts every later entry one place left and a forward loop would skip items.
					for (int i = currentSequence.GetNumSubProperties("") - 1; i >= 0; i--)
					{
						PropertyObject property = currentSequence.GetNthSubProperty("", i, 0);
						int flags = property.GetFlags("", 0);
						if ((flags & HiddenPropertyFlag) != 0)
							property.SetFlags("", 0, flags & (~HiddenPropertyFlag));
						// Keeps Parameters, Locals, Main, Setup and Cleanup, plus an Attributes
						// entry when the sequence has attributes. Every other sub-property is
						// deleted from the clone.
						if (!property.Name.Equals(Parameters) && !property.Name.Equals(Locals)
							&& !property.Name.Equals("Main") && !property.Name.Equals("Setup") && !property.Name.Equals("Cleanup"))
						{
							if (!(currentSequence.HasAttributes && property.Name.Equals(Attributes, StringComparison.InvariantCultureIgnoreCase)))
							{
								currentSequence.DeleteNthSubProperty("", i, 0);
							}
						}

						if (property.Name.Equals("Main") || property.Name.Equals("Setup") || property.Name.Equals("Cleanup"))
						{
							// Step groups are walked in reverse, because property loader steps can
							// be deleted during the walk.
							for (int subProperty = property.GetNumElements() - 1; subProperty >= 0; subProperty--)
							{
								if (property.GetPropertyObjectByOffset(subProperty, 0) is Step)
								{
									var step = property.GetPropertyObjectByOffset(subProperty, 0) as Step;
									// The first occurrence of a unique step id maps it to the id
									// evaluated for that step. Later steps with the same unique id
									// leave the mapping unchanged and are only recorded as
									// duplicates.
									string key = GetStepIdByEvaluating(step);
									string value;
									if (!mStepUniqueIdMapping.TryGetValue(step.UniqueStepId, out value))
									{
										mStepUniqueIdMapping.Add(step.UniqueStepId, key);
									}
									else
									{
										if (!uniqueIdsAlreadyNotified.Contains(step.UniqueStepId))
										{
											mDuplicateUniqueStepIds += step.UniqueStepId + "\n";
											uniqueIdsAlreadyNotified.Add(step.UniqueStepId);
										}
									}

									// Steps of type NI_PropertyLoader are removed from the cloned
									// sequence after their id has been registered. Any group name
									// other than Main or Setup selects Cleanup, which holds
									// because only those three names reach this point.
									if (step.StepType.Name.Equals("NI_PropertyLoader"))
									{
										StepGroups groupType;
										if (property.Name.Equals("Main"))
										{
											groupType = StepGroups.StepGroup_Main;
										}
										else if (property.Name.Equals("Setup"))
										{
											groupType = StepGroups.StepGroup_Setup;
										}
										else
										{
											groupType = StepGroups.StepGroup_Cleanup;
										}
										((Sequence)currentSequence).DeleteStep(step.StepIndex, groupType);
									}
								}
							}
						}
					}
				}

				seq = file.AsPropertyObject().GetPropertyObject("Data.FileGlobalDefaults", 0).Clone("", ClonePropertyOptionFlags);
				mRootPropertyObject.InsertSubProperty(Properties, 1, mRootPropertyObject.GetNumSubProperties(Properties), seq);

				// Station globals are copied into a new container named StationGlobalDefaults,
				// skipping the one named TS. The count variable tracks the insert index separately
				// from i, so the skipped entry leaves no gap. Example: globals A, TS, B put A at
				// index 0 and B at index 1.
				seq = engine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
				seq.Name = StationGlobalDefaults;
				int stationGlobals = context.StationGlobals.GetNumSubProperties("");
				int count = 0;
				for (int i = 0; i < stationGlobals; i++)
				{
					PropertyObject stationGlobal = context.StationGlobals.GetNthSubProperty("", i, 0).Clone("", ClonePropertyOptionFlags);
					if (!stationGlobal.Name.Equals("TS"))
						seq.InsertSubProperty("", 0, count++, stationGlobal);
				}
				mRootPropertyObject.InsertSubProperty(Properties, 1, mRootPropertyObject.GetNumSubProperties(Properties), seq);
			}

			// An Expressions child is added only for the PropertyLoader operation when expressions
			// are allowed. It is either the clone saved before the rebuild or a new number array
			// named Expressions.
			if (mOperation == PropertySelectorOperation.PropertyLoader && mIsExpressionsAllowed)
			{
				PropertyObject expression;
				if (rootPropertyObjectOfSelectedObject == null)
				{
					expression = engine.NewPropertyObject(PropertyValueTypes.PropValType_Number, true, "", 0);
					expression.Name = "Expressions";
				}
				else
					expression = rootPropertyObjectOfSelectedObject;


				mRootPropertyObject.InsertSubProperty(Properties, 1, mRootPropertyObject.GetNumSubProperties(Properties), expression);
			}

			// The walk starts with an empty lookup, so the root container itself gets no cache
			// entry and the top-level children get a null parent entry.
			CreateCacheStructure(mRootPropertyObject, "", mRootPropertyTreeCache, mRootPropertyObject, retainValues, null);
			UpdateCacheForSearch(mRootPropertyObject, false, false, false, true);
		}

		/// <summary>
		/// Recursively records one PropertyObjectDetails per node, keyed by its lookup. A container
		/// child's lookup is the parent lookup, a dot and the child name, or just the name at the
		/// top level. Attributes use the parent lookup plus ".Attributes". An array element appends
		/// the text from GetArrayIndex with no dot. The entry made for each node is passed down as
		/// the parent of its attributes, sub-properties and elements.
		/// </summary>
		private void CreateCacheStructure(PropertyObject objectToBeChecked, string lookupFromRoot, Dictionary<string, PropertyObjectDetails> dictionary, PropertyObject rootPropertyObject, bool retainValues, PropertyObjectDetails parentObjectDetails)
		{
			string lookup = lookupFromRoot;
			PropertyObjectDetails newCompletePropertyObjectData = null;
			if (!lookup.Equals(string.Empty))
			{
				// Three cases. With retainValues, an existing entry is left untouched, but
				// TryGetValue has already placed it in newCompletePropertyObjectData, so it still
				// serves as parent for the children. Without retainValues, an existing entry is
				// repointed at the new object and unchecked. A missing entry is created.
				if (!retainValues || (retainValues && !dictionary.TryGetValue(lookup, out newCompletePropertyObjectData)))
				{
					// A reused entry keeps its Parent and Children links and is not added to the
					// parent's Children again, so rebuilding never duplicates children.
					if (!retainValues && dictionary.TryGetValue(lookup, out newCompletePropertyObjectData))
					{
						newCompletePropertyObjectData.PropertyObject = objectToBeChecked;
						newCompletePropertyObjectData.CheckedStateExcludingHidden = PropertySelectorCheckedState.UnChecked;
						newCompletePropertyObjectData.CompleteCheckedState = PropertySelectorCheckedState.UnChecked;
					}
					else
					{
						newCompletePropertyObjectData = new PropertyObjectDetails();
						bool mustCallUpdateCheckedParent = false;

						if (mSelectedView == ViewOptions.AliasNames)
						{
							// In the alias view, a lookup that resolves to an aliased property
							// copies the details of the original property's cache entry, found by
							// its location under mRootPropertyObject. The copy is then detached:
							// no parent link, no children and not a limit.
							PropertyObject rootPropertyObjectOfAlias = GetPropertyObjectForAliasLookUp(lookup);
							if (rootPropertyObjectOfAlias != null)
							{
								string newLookup = rootPropertyObjectOfAlias.GetLocation(mRootPropertyObject);
								PropertyObjectDetails originalPropertyObjectDetails;
								mRootPropertyTreeCache.TryGetValue(newLookup, out originalPropertyObjectDetails);
								newCompletePropertyObjectData = new PropertyObjectDetails(originalPropertyObjectDetails);
								newCompletePropertyObjectData.Parent = null;
								newCompletePropertyObjectData.Children = new List<PropertyObjectDetails>();
								newCompletePropertyObjectData.IsLimit = false;
							}
							else
							{
								//The conditional piece here is for "Alias Names" to appear at the Sequence, SequenceFile, and Step levels only
								if (objectToBeChecked.Name.Equals(AliasNames)
									&& (objectToBeChecked.Parent is Step || objectToBeChecked.Parent is Sequence || objectToBeChecked.Parent is SequenceFile))
								{
									newCompletePropertyObjectData.IsSequenceSearchStringPresent = true;
								}
							}
						}

						if (mSelectedView == ViewOptions.StepUnion)
						{
							// In the step union view, a lookup that maps to step lookups takes its
							// checked state from those lookups, and the parent chain is refreshed
							// after insertion. Every node in this view is flagged
							// IsSequenceSearchStringPresent.
							List<string> lookupListForStepViewLookup = GetPropertyObjectForStepViewLookUp(lookup);
							if (lookupListForStepViewLookup != null)
							{
								newCompletePropertyObjectData.CompleteCheckedState = GetDetailsForStepViewObject(lookupListForStepViewLookup);
								newCompletePropertyObjectData.CheckedStateExcludingHidden = newCompletePropertyObjectData.CompleteCheckedState;
								mustCallUpdateCheckedParent = true;
							}
							newCompletePropertyObjectData.IsSequenceSearchStringPresent = true;
						}
						else if (mSelectedView == ViewOptions.AliasNames)
						{
							mustCallUpdateCheckedParent = true;
						}

						if (parentObjectDetails != null)
						{
							parentObjectDetails.Children.Add(newCompletePropertyObjectData);
						}
						newCompletePropertyObjectData.Lookup = lookupFromRoot;
						newCompletePropertyObjectData.PropertyObject = objectToBeChecked;
						newCompletePropertyObjectData.Parent = parentObjectDetails;
						// Shared status is inherited. A node is shared if it is itself a shared
						// alias or its parent's entry is shared, so the flag spreads down the
						// whole subtree.
						if (IsShared(objectToBeChecked))
						{
							newCompletePropertyObjectData.IsShared = true;
						}
						else if (parentObjectDetails != null && parentObjectDetails.IsShared == true)
						{
							newCompletePropertyObjectData.IsShared = true;
						}

						// The key is absent here in both branches, because each branch is reached
						// only after TryGetValue failed, so Add cannot hit a duplicate key.
						dictionary.Add(lookup, newCompletePropertyObjectData);

						//For AliasNames and StepUnion:
						//Because this property is being added at the level of the root and selected
						//the parent objects are checked. These need to be updated to look as if
						//at least one child object is selected that overrides the default checked state.
						if (mustCallUpdateCheckedParent)
						{
							UpdateCheckedToParent(parentObjectDetails, dictionary, rootPropertyObject, false, mEngine.ShowHiddenProperties);
						}

						// A fully checked parent forces the new child checked, judged separately
						// for each of the two states. An unchecked or partially checked parent
						// leaves the child's state as set above.
						if (parentObjectDetails != null)
						{
							if (parentObjectDetails.CompleteCheckedState == PropertySelectorCheckedState.Checked)
							{
								newCompletePropertyObjectData.CompleteCheckedState = PropertySelectorCheckedState.Checked;
							}

							if (parentObjectDetails.CheckedStateExcludingHidden == PropertySelectorCheckedState.Checked)
							{
								newCompletePropertyObjectData.CheckedStateExcludingHidden = PropertySelectorCheckedState.Checked;
							}
						}

					}
				}	
			}

			// Attributes are cached before sub-properties, under the current node's entry. That
			// entry is null only for the root.
			if (objectToBeChecked.HasAttributes)
			{
				PropertyObject attributes = objectToBeChecked.Attributes;
				string attributeLookup = lookupFromRoot + ".Attributes";
				CreateCacheStructure(attributes, attributeLookup, dictionary, rootPropertyObject, retainValues, newCompletePropertyObjectData);
			}

			if (objectToBeChecked.Type.ValueType == PropertyValueTypes.PropValType_Container)
			{
				int numSubProperties = objectToBeChecked.GetNumSubProperties("");
				for (int subPropertyCount = 0; subPropertyCount < numSubProperties; subPropertyCount++)
				{

					PropertyObject subPropertyObject = objectToBeChecked.GetNthSubProperty("", subPropertyCount, 0);
					string lookUpName = "";

					if (!String.IsNullOrEmpty(lookupFromRoot))
					{
						lookUpName = lookupFromRoot + "." + subPropertyObject.Name;
					}
					else
					{
						lookUpName = subPropertyObject.Name;
					}

					CreateCacheStructure(subPropertyObject, lookUpName, dictionary, rootPropertyObject, retainValues, newCompletePropertyObjectData);
				}
			}

			// Array elements are cached with the array's entry as parent, and their lookups join
			// the index text to the array lookup without a dot.
			if (objectToBeChecked.Type.ValueType == PropertyValueTypes.PropValType_Array)
			{
				int numArrayElements = objectToBeChecked.GetNumElements();
				for (int arrayElementCount = 0; arrayElementCount < numArrayElements; arrayElementCount++)
				{
					PropertyObject arrayElement = objectToBeChecked.GetPropertyObjectByOffset(arrayElementCount, 0);
					string lookUpName = lookupFromRoot + objectToBeChecked.GetArrayIndex("", 0, arrayElementCount);

					CreateCacheStructure(arrayElement, lookUpName, dictionary, rootPropertyObject, retainValues, newCompletePropertyObjectData);
				}
				return;
			}
		}

		/// <summary>
		/// Returns whether the given PropertyObject is an Alias that has the shared object flag set.
		/// </summary>
		/// <param name="propertyObject">The PropertyObject whose properties are checked.</param>
		/// <returns>True if the PropertyObject is a Shared Alias.</returns>
		private static bool IsShared(PropertyObject propertyObject)
		{
			bool isSharedObject = false;

			if (propertyObject != null)
			{
				// Only alias objects are tested for the shared flag. A null or non-alias object
				// yields false.
				if (propertyObject.IsAliasObject("", 0))
				{
					int flags = propertyObject.GetFlags("", 0);
					if ((flags & SharedObjectPropertyFlag) != 0)
						isSharedObject = true;
				}
			}

			return isSharedObject;
		}

		/// <summary>
		/// Returns a resource header line followed by one alias name per line. Each name is looked
		/// up in mAliasNamesCreated by a key from mAliasNamesToRemove. The result is empty when
		/// that list is null or empty.
		/// </summary>
		private string GetErrorMessageForMissingAliasProperties()
		{
			StringBuilder strB = new StringBuilder();
			if (mAliasNamesToRemove != null)
			{
				int totalCount = mAliasNamesToRemove.Count;

				if (totalCount != 0)
					strB.AppendLine(MiscUtil.RString(mEngine, "PROPERTY_LOADER_ERROR_PROVIDER", "PROPERTY_FOR_ALIAS_DOES_NOT_EXIST"));

				for (int lookupCount = 0; lookupCount < totalCount; lookupCount++)
				{
					string keyExtracted = mAliasNamesToRemove[lookupCount];
					string aliasNameExtracted = mAliasNamesCreated[keyExtracted];
					strB.AppendLine(aliasNameExtracted);
				}
			}

			return strB.ToString();
		}

		/// <summary>
		/// Has two modes. When modifyEntries is false and an earlier scan left missing lookups, the
		/// cached list is formatted and returned without rescanning. Otherwise every selected
		/// lookup of every group is rescanned. Missing ones are collected, and with modifyEntries
		/// the existing ones are checked in the cache. Returns an empty string when nothing is
		/// missing.
		/// </summary>
		private string CheckForCacheEntriesNotPresentInPropertyTree(bool modifyEntries)
		{
			StringBuilder strB = new StringBuilder();
			if (!modifyEntries && mNonExistingProperties != null && mNonExistingProperties.Count > 0)
			{
				int totalCount = mNonExistingProperties.Count;
				for (int nonExistingPropertyCount = 0; nonExistingPropertyCount < totalCount; nonExistingPropertyCount++)
				{
					string lookupForNonExistentProperty = mNonExistingProperties.ElementAt(nonExistingPropertyCount);
					strB.Append(lookupForNonExistentProperty + Environment.NewLine);
				}
				var error = MiscUtil.RString(mEngine, "PROPERTY_LOADER_ERROR_PROVIDER", "MISSING_PROPERTIES");
				// The resource text is a format string that receives StepUniqueId.
				error = String.Format(error, StepUniqueId);
				strB.Insert(0, error + Environment.NewLine);
				return strB.ToString();
			}

			mNonExistingProperties = new List<string>();

			int groupCount = mGroupDetailsCollection.GroupDetails.Count;
			for (int groupToBeChecked = 0; groupToBeChecked < groupCount; groupToBeChecked++)
			{
				StringKeyedCollection LookupStrings = mGroupDetailsCollection.GroupDetails.ElementAt(groupToBeChecked).SelectedLookUpStrings;
				int totalCountInSelectedEntries = LookupStrings.Count;
				for (int lookupCount = 0; lookupCount < totalCountInSelectedEntries; lookupCount++)
				{
					List<string> lookuplist = GetPropertyObjectLookUpString(LookupStrings.ElementAt(lookupCount));
					// A stored lookup that maps to no path in the tree counts as missing.
					if (lookuplist.Count == 0)
					{
						mNonExistingProperties.Add(LookupStrings.ElementAt(lookupCount));
						strB.Append(LookupStrings.ElementAt(lookupCount) + Environment.NewLine);
						continue;
					}
					// One stored lookup can map to several paths, and each missing path adds the
					// stored string again. Example: a lookup mapping to two absent paths is listed
					// twice.
					foreach (string lookup in lookuplist)
					{
						// Lookups that are expressions count as present even though they are not
						// paths in the tree.
						if (!mRootPropertyObject.Exists(lookup, 0) && !IsExpression(lookup))
						{
							mNonExistingProperties.Add(LookupStrings.ElementAt(lookupCount));
							strB.Append(LookupStrings.ElementAt(lookupCount) + Environment.NewLine);
						}
						else
						{
							PropertyObjectDetails pod;
							if (modifyEntries)
							{
								// The found entry becomes fully checked, its ancestors are
								// recomputed from their children and its descendants take the
								// checked state.
								if (mRootPropertyTreeCache.TryGetValue(lookup, out pod))
								{
									pod.CheckedStateExcludingHidden = PropertySelectorCheckedState.Checked;
									pod.CompleteCheckedState = PropertySelectorCheckedState.Checked;

									UpdateCheckedToParent(pod.Parent, mRootPropertyTreeCache, mRootPropertyObject, false, mEngine.ShowHiddenProperties, false);
									UpdateCheckedToChild(pod, mRootPropertyTreeCache, mRootPropertyObject, PropertySelectorCheckedState.Checked, false, isSearch: true);
								}
							}
						}
					}
				}
			}

			// Null rather than an empty list marks that nothing is missing, which both the early
			// return above and RemovePropertiesNotPresent test.
			if (mNonExistingProperties.Count == 0)
			{
				mNonExistingProperties = null;
			}

			if (strB.Length != 0)
			{
				var error = MiscUtil.RString(mEngine, "PROPERTY_LOADER_ERROR_PROVIDER", "MISSING_PROPERTIES");
				error = String.Format(error, StepUniqueId);
				strB.Insert(0, error + Environment.NewLine);
			}

			return strB.ToString();
		}

		/// <summary>
		/// Finds selections that cannot be told apart because several steps in one sequence share
		/// an id. For each such id, the checked leaf lookups under those steps are collected into
		/// mDuplicateStepEntries. Returns true when any were collected; errorMessage then holds a
		/// resource header and one lookup per line, and is empty otherwise.
		/// </summary>
		private bool CheckForDuplicateStepEntries(out string errorMessage)
		{
			bool duplicateEntriesPresent = false;
			if (mDuplicateStepEntries == null)
			{
				mDuplicateStepEntries = new StringKeyedCollection();
			}
			// Cleared on each call, so entries from an earlier check are not reported again.
			mDuplicateStepEntries.Clear();

			StringBuilder strB = new StringBuilder();

			List<Dictionary<string, List<string>>> stepUniqueIdMappingList = GetStepUniqueIdMappings();
			foreach (Dictionary<string, List<string>> dictionary in stepUniqueIdMappingList)
			{
				foreach (KeyValuePair<string, List<string>> entry in dictionary)
				{
					if (entry.Value.Count > 1)
					{
						if (mDuplicateStepEntries == null)
						{
							mDuplicateStepEntries = new StringKeyedCollection();
						}
						foreach (string locationInRootPropertyObject in entry.Value)
						{
							GetListOfSelectedItemsInStep(mRootPropertyObject.GetPropertyObject(locationInRootPropertyObject, 0));
						}
					}
				}
			}

			if (mDuplicateStepEntries != null)
			{
				int count = mDuplicateStepEntries.Count;
				if (count > 0)
				{
					duplicateEntriesPresent = true;
				}
				for (int i = 0; i < count; i++)
				{
					strB.Append(mDuplicateStepEntries.ElementAt(i) + Environment.NewLine);
				}
			}

			if (strB.Length != 0)
			{
				strB.Insert(0, MiscUtil.RString(mEngine, "PROPERTY_LOADER_ERROR_PROVIDER", "DUPLICATE_STEP_NAMES") + Environment.NewLine);
			}

			errorMessage = strB.ToString();
			return duplicateEntriesPresent;
		}

		/// <summary>
		/// Builds one dictionary per element of Properties.Seq, so the same id in different
		/// sequences is not a duplicate. Each dictionary maps a step id to the step locations under
		/// the root. Example: Main steps with ids A, B, A give {A: [first, third], B: [second]}.
		/// </summary>
		private List<Dictionary<string, List<string>>> GetStepUniqueIdMappings()
		{
			List<Dictionary<string, List<string>>> stepIdDictionaryList = new List<Dictionary<string, List<string>>>();

			if (mRootPropertyObject != null)
			{
				if (mRootPropertyObject.Exists("Properties.Seq", 0))
				{
					PropertyObject properties = mRootPropertyObject.GetPropertyObject("Properties.Seq", 0);
					int numSequences = properties.GetNumElements();
					for (int sequenceCount = 0; sequenceCount < numSequences; sequenceCount++)
					{
						var steps = new Dictionary<string, List<string>>();

						PropertyObject currentSequence = properties.GetPropertyObjectByOffset(sequenceCount, 0);
						int numStepTypeEntries = currentSequence.GetNumSubProperties("");

						for (int stepTypeCount = 0; stepTypeCount < numStepTypeEntries; stepTypeCount++)
						{
							PropertyObject step = currentSequence.GetNthSubProperty("", stepTypeCount, 0);
							if (step.Name.Equals("Main") || step.Name.Equals("Setup") || step.Name.Equals("Cleanup"))
							{
								int numGroupStepEntries = step.GetNumElements();
								for (int stepEntryCount = 0; stepEntryCount < numGroupStepEntries; stepEntryCount++)
								{
									PropertyObject stepSelected = step.GetPropertyObjectByOffset(stepEntryCount, 0);

									string stepId = string.Empty;

									// A null id, including the one produced when the element is
									// not a Step, is stored under the empty-string key, so all
									// such steps are grouped together.
									stepId = GetIdForStep(stepSelected as Step) ?? string.Empty;

									List<string> locationListInRootPropertyObject;
									if (!steps.TryGetValue(stepId, out locationListInRootPropertyObject))
									{
										locationListInRootPropertyObject = new List<string>();
										locationListInRootPropertyObject.Add(stepSelected.GetLocation(mRootPropertyObject));
										steps.Add(stepId, locationListInRootPropertyObject);
									}
									else
									{
										locationListInRootPropertyObject.Add(stepSelected.GetLocation(mRootPropertyObject));
									}
								}
							}
						}
						stepIdDictionaryList.Add(steps);
					}
				}
			}
			return stepIdDictionaryList;
		}

		/// <summary>
		/// Finds the step's cache entry by its location under the root. A step with no cache entry
		/// contributes nothing.
		/// </summary>
		private void GetListOfSelectedItemsInStep(PropertyObject step)
		{
			string lookupInRootPropertyObject = step.GetLocation(mRootPropertyObject);
			PropertyObjectDetails pod;
			if (mRootPropertyTreeCache.TryGetValue(lookupInRootPropertyObject, out pod))
			{
				AddSelectedStepsPropertiesToDuplicateStepEntries(pod);
			}
		}

		/// <summary>
		/// Recursively adds each leaf, meaning any entry that is not an array, container or named
		/// type, that is checked in either state. The lookup is converted to its property loader
		/// form, so the same property under two steps with the same id gives one string, and
		/// Contains keeps a single copy. Children are visited regardless of the parent's state.
		/// </summary>
		private void AddSelectedStepsPropertiesToDuplicateStepEntries(PropertyObjectDetails propertyObjectDetails)
		{
			if (propertyObjectDetails != null)
			{
				if ((propertyObjectDetails.PropertyObjectValueType != PropertyValueTypes.PropValType_Array)
							&& (propertyObjectDetails.PropertyObjectValueType != PropertyValueTypes.PropValType_Container) &&
							(propertyObjectDetails.PropertyObjectValueType != PropertyValueTypes.PropValType_NamedType))
				{
					if (propertyObjectDetails.CheckedStateExcludingHidden == PropertySelectorCheckedState.Checked ||
						propertyObjectDetails.CompleteCheckedState == PropertySelectorCheckedState.Checked)
					{
						string lookupInRootWithoutNumericIndex = GetPropertyLoaderLookUpString(propertyObjectDetails.Lookup);
						if (!mDuplicateStepEntries.Contains(lookupInRootWithoutNumericIndex))
						{
							mDuplicateStepEntries.Add(lookupInRootWithoutNumericIndex);
						}
					}
				}

				foreach (PropertyObjectDetails child in propertyObjectDetails.Children)
				{
					AddSelectedStepsPropertiesToDuplicateStepEntries(child);
				}
			}
		}

		/// <summary>
		/// Consumes the three lists built by the checks, in this order: missing properties,
		/// duplicate step selections and alias names to remove. The first two are set to null
		/// afterwards and the alias list is cleared.
		/// </summary>
		public void RemovePropertiesNotPresent()
		{
			if (mNonExistingProperties != null)
			{
				int nonExistingPropertyCount = mNonExistingProperties.Count;
				for (int indexToBeChecked = 0; indexToBeChecked < nonExistingPropertyCount; indexToBeChecked++)
				{
					string lookUp = mNonExistingProperties.ElementAt(indexToBeChecked);

					PropertyObjectDetails propertyObjectDetails;
					// A missing lookup that is still cached is unchecked, and the checked state is
					// recomputed from its nearest existing ancestor. The lookup is then removed
					// from every group's selected and all lists, whether or not it was cached.
					if (mRootPropertyTreeCache.TryGetValue(lookUp, out propertyObjectDetails))
					{
						propertyObjectDetails.CheckedStateExcludingHidden = PropertySelectorCheckedState.UnChecked;
						propertyObjectDetails.CompleteCheckedState = PropertySelectorCheckedState.UnChecked;

						PropertyObject parent = GetNextAvailableParent(lookUp);
						if (parent != null)
						{
							UpdateCheckedToParent(parent, mRootPropertyTreeCache, mRootPropertyObject, false, mEngine.ShowHiddenProperties);
						}
					}
					int groupCount = mGroupDetailsCollection.GroupDetails.Count;
					for (int groupToBeChecked = 0; groupToBeChecked < groupCount; groupToBeChecked++)
					{
						if (mGroupDetailsCollection.GroupDetails.ElementAt(groupToBeChecked).SelectedLookUpStrings.Contains(mNonExistingProperties.ElementAt(indexToBeChecked)))
						{
							mGroupDetailsCollection.GroupDetails.ElementAt(groupToBeChecked).SelectedLookUpStrings.Remove(mNonExistingProperties.ElementAt(indexToBeChecked));
						}

						if (mGroupDetailsCollection.GroupDetails.ElementAt(groupToBeChecked).AllLookUpStrings.Contains(mNonExistingProperties.ElementAt(indexToBeChecked)))
						{
							mGroupDetailsCollection.GroupDetails.ElementAt(groupToBeChecked).AllLookUpStrings.Remove(mNonExistingProperties.ElementAt(indexToBeChecked));
						}
					}
				}
				mNonExistingProperties = null;
			}

			if (mDuplicateStepEntries != null)
			{
				int duplicateEntryCount = mDuplicateStepEntries.Count;
				for (int indexToBeChecked = 0; indexToBeChecked < duplicateEntryCount; indexToBeChecked++)
				{
					// Each duplicate entry is mapped back to its cache paths. Every path is
					// unchecked together with its descendants and its ancestors are recomputed,
					// and then the entry is dropped from every group.
					List<string> lookupForDuplicateEntry = GetPropertyObjectLookUpString(mDuplicateStepEntries.ElementAt(indexToBeChecked));

					foreach (string lookup in lookupForDuplicateEntry)
					{
						PropertyObjectDetails propertyObjectDetailsToBeUpdated;
						if (mRootPropertyTreeCache.TryGetValue(lookup, out propertyObjectDetailsToBeUpdated))
						{
							propertyObjectDetailsToBeUpdated.CheckedStateExcludingHidden = PropertySelectorCheckedState.UnChecked;
							propertyObjectDetailsToBeUpdated.CompleteCheckedState = PropertySelectorCheckedState.UnChecked;

							UpdateCheckedToParent(propertyObjectDetailsToBeUpdated.Parent, mRootPropertyTreeCache, mRootPropertyObject, false, mEngine.ShowHiddenProperties);
							UpdateCheckedToChild(propertyObjectDetailsToBeUpdated, mRootPropertyTreeCache, mRootPropertyObject, PropertySelectorCheckedState.UnChecked, false, isSearch: true);
						}
					}

					int groupCount = mGroupDetailsCollection.GroupDetails.Count;
					for (int groupToBeChecked = 0; groupToBeChecked < groupCount; groupToBeChecked++)
					{
						if (mGroupDetailsCollection.GroupDetails.ElementAt(groupToBeChecked).SelectedLookUpStrings.Contains(mDuplicateStepEntries.ElementAt(indexToBeChecked)))
						{
							mGroupDetailsCollection.GroupDetails.ElementAt(groupToBeChecked).SelectedLookUpStrings.Remove(mDuplicateStepEntries.ElementAt(indexToBeChecked));
						}

						if (mGroupDetailsCollection.GroupDetails.ElementAt(groupToBeChecked).AllLookUpStrings.Contains(mDuplicateStepEntries.ElementAt(indexToBeChecked)))
						{
							mGroupDetailsCollection.GroupDetails.ElementAt(groupToBeChecked).AllLookUpStrings.Remove(mDuplicateStepEntries.ElementAt(indexToBeChecked));
						}
					}
				}
				mDuplicateStepEntries = null;
			}

			// Alias names created for properties that no longer resolve are forgotten, so they are
			// not reported again.
			if (mAliasNamesToRemove != null)
			{
				int count = mAliasNamesToRemove.Count;
				for (int i = 0; i < count; i++)
				{
					mAliasNamesCreated.Remove(mAliasNamesToRemove[i]);
				}
				mAliasNamesToRemove.Clear();
			}
		}

		/// <summary>
		/// Drops trailing dot segments until a path exists under the root, trying the full lookup
		/// first. Example: "Properties.Seq.X.Y" tries itself, then "Properties.Seq.X", then
		/// "Properties.Seq", and so on. Returns null when not even the first segment exists.
		/// </summary>
		private PropertyObject GetNextAvailableParent(string propertyLoaderLookUpString)
		{
			string propertyLoaderLookUpStringWithProperties = propertyLoaderLookUpString;

			string[] lookupArray = propertyLoaderLookUpStringWithProperties.Split('.');

			for (int i = lookupArray.Length - 1; i >= 0; i--)
			{
				string lookupForParent = string.Empty;

				for (int j = 0; j <= i; j++)
				{
					if (j > 0)
						lookupForParent += ".";
					lookupForParent += lookupArray[j];
				}

				if (mRootPropertyObject.Exists(lookupForParent, 0))
				{
					return mRootPropertyObject.GetPropertyObject(lookupForParent, 0);
				}
			}
			return null;
		}

		/// <summary>
		/// A search result's state is pushed through its whole hierarchy, even where a child already holds it.
		/// </summary>
		private void UpdateCheckedToChild(PropertyObjectDetails propertyObjectDetails, Dictionary<string, PropertyObjectDetails> dictionary, PropertyObject rootPropertyObject,
			PropertySelectorCheckedState checkedState, bool updateGroupDetails, bool isSearch)
		{
			// Forwards to the overload that takes one more flag, passing false for it.
			UpdateCheckedToChild(propertyObjectDetails, dictionary, rootPropertyObject, checkedState, updateGroupDetails, false, isSearch);
		}
	}
}
