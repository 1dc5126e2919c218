/*
 * Builds and maintains two secondary views of the root property tree held in mRootPropertyObject.
 * The alias tree copies chosen properties under AliasNames containers. These sit either at the top
 * of the tree or beneath stripped-down sequence and step placeholders created on demand, and
 * mAliasLookupToRootLookupMapping records which root location each placeholder stands for so alias
 * lookups can be resolved back to root objects. The step union tree merges the properties of every
 * step, plus locals, parameters, file globals and station globals, into MergedProperties
 * containers, with mStepUnionLookUpMapping listing every root location that fed each merged node.
 * Check states flow one way, from the root tree's cached details into both views, and the plugin
 * information list is loaded lazily by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    partial class CacheClass : ICache
    {
        private const int AliasCloneOptions = 0x28000000; // Options used when cloning properties into the alias and step union trees
        private const int LocalPropertyFlag = 0x400000; // Flag cleared on properties copied into the alias tree

        /// <summary>
        /// Returns a lookup that is acceptable to the PropertyLoader UI
        /// </summary>
        private string GetPropertyLoaderCompatibleAliasString(string aliasLookUp)
        {
            // tempAddOn holds the rewritten lookup as each bracket index gets quoted. A lookup
            // without "Sequence[" is returned unchanged, so any "Step[" index in it stays
            // unquoted.
            string tempAddOn = string.Empty;
            // Replace parameter of Sequence[] to be in quotes in case it isn't. Without quotes property loader gets the error that the specified element doesn't exist
            // Example : Sequence[<index>].Locals.Num Loops -> Sequence["<index>"].Locals.Num Loops 
            if (aliasLookUp.Contains("Sequence["))
            {
                // 9 is the length of "Sequence[", so the index runs from just after that prefix to
                // the first "]" anywhere in the string; for "Sequence[Test].Locals.X" it is
                // "Test".
                string indexString = aliasLookUp.Substring(aliasLookUp.IndexOf("Sequence[") + 9, aliasLookUp.IndexOf("]") - aliasLookUp.IndexOf("Sequence[") - 9);
                tempAddOn = aliasLookUp.Replace("Sequence[" + indexString + "]", "Sequence[\"" + indexString + "\"]");

                // Drops the quoted sequence part and its trailing dot, so the step search below
                // only sees what follows it: "Sequence[\"Test\"].Step[2].Name" leaves
                // "Step[2].Name".
                string lookUpAfterSequence = tempAddOn.Replace("Sequence[\"" + indexString + "\"].", "");
                // This containment test is case-sensitive while the index search below ignores
                // case, so only an exact "Step[" triggers the step quoting.
                if (tempAddOn.Contains("Step["))
                {
                    // The step index is taken from the text after the sequence part, running
                    // from just after "Step[" up to the first "]" that follows it. For
                    // "Main.Step[2].Name" the extracted index is "2".
                    int stepIndexStart = lookUpAfterSequence.IndexOf("Step[", StringComparison.InvariantCultureIgnoreCase) + 5;
                    string lookUpAfterStep = lookUpAfterSequence.Substring(stepIndexStart, lookUpAfterSequence.IndexOf("]", stepIndexStart) - stepIndexStart);
                    // Replace rewrites every occurrence of the same "Step[...]" text in the
                    // lookup, not only the one located above.
                    tempAddOn = tempAddOn.Replace("Step[" + lookUpAfterStep + "]", "Step[\"" + lookUpAfterStep + "\"]");
                }

                return tempAddOn;
            }
            else
                return aliasLookUp;
        }

        /// <summary>
        /// True only when the lookup begins with "Sequence." in any case, meaning the sequence part
        /// carries no bracketed index.
        /// </summary>
        private bool IsSequenceGeneric(string lookUp)
        {
            return lookUp.StartsWith("Sequence.", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// True when "Step." appears anywhere in the lookup, ignoring case; in AddAliasObjectToTree
        /// this flag takes precedence over the sequence one.
        /// </summary>
        private bool IsStepGeneric(string lookUp)
        {
            return lookUp.Contains("Step.", StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Copies the root property at originalLookUp, renames it to the last segment of
        /// aliasLookUp and places it under one AliasNames container of the alias tree. That is the
        /// top-level container when neither flag is set, the one inside the sequence placeholder
        /// when only isSequenceGeneric is set, and the one inside the step placeholder whenever
        /// isStepGeneric is set. An existing entry with the same name is deleted first, so adding
        /// an alias twice replaces it. Returns the new object's location in the alias tree.
        /// </summary>
        private string AddAliasObjectToTree(string originalLookUp, string aliasLookUp, bool isSequenceGeneric, bool isStepGeneric)
        {
            string aliasObjectName = GetAliasObjectName(aliasLookUp);
            PropertyObject objectToClone = mRootPropertyObject.GetPropertyObject(originalLookUp, 0);
            PropertyObject AliasObject = objectToClone.Clone("", AliasCloneOptions);
            AliasObject.Name = aliasObjectName;

            if (!isSequenceGeneric && !isStepGeneric)
            {
                // Deleting before inserting keeps names unique under the container; the insert
                // index equals the current child count, so the clone goes after the existing
                // children.
                if (mAliasRootPropertyObject.Exists(AliasNames + "." + AliasObject.Name, 0))
                {
                    mAliasRootPropertyObject.DeleteSubProperty(AliasNames + "." + AliasObject.Name, 0);
                }

                mAliasRootPropertyObject.InsertSubProperty(AliasNames, 1, mAliasRootPropertyObject.GetNumSubProperties(AliasNames), AliasObject);
            }

            if (isSequenceGeneric && !isStepGeneric)
            {
                // GetLookUpForSequenceGeneric returns the sequence placeholder's location and
                // builds that placeholder when it is missing.
                string location = GetLookUpForSequenceGeneric(originalLookUp) + "." + AliasNames;

                if (mAliasRootPropertyObject.Exists(location + "." + AliasObject.Name, 0))
                {
                    mAliasRootPropertyObject.DeleteSubProperty(location + "." + AliasObject.Name, 0);
                }

                mAliasRootPropertyObject.InsertSubProperty(location, 1, mAliasRootPropertyObject.GetNumSubProperties(location), AliasObject);
            }

            if (isStepGeneric)
            {
                // GetLookUpForStepGeneric resolves, and creates if needed, both the sequence
                // placeholder and the step copy inside it.
                string location = GetLookUpForStepGeneric(originalLookUp) + "." + AliasNames;

                if (mAliasRootPropertyObject.Exists(location + "." + AliasObject.Name, 0))
                {
                    mAliasRootPropertyObject.DeleteSubProperty(location + "." + AliasObject.Name, 0);
                }

                mAliasRootPropertyObject.InsertSubProperty(location, 1, mAliasRootPropertyObject.GetNumSubProperties(location), AliasObject);

            }

            // The location is taken relative to the alias root, which is the form callers use to
            // address the inserted clone.
            return AliasObject.GetLocation(mAliasRootPropertyObject);
        }

        /// <summary>
        /// Maps a root lookup such as "Properties.Seq[2].Main[0].X" to the alias location of the
        /// placeholder for Seq element 2, creating it if needed. Returns an empty string when the
        /// lookup has no "Properties.Seq[" followed later by a "]".
        /// </summary>
        private string GetLookUpForSequenceGeneric(string originalLookUp)
        {
            int indexOfSequenceProperty = originalLookUp.IndexOf("Properties.Seq[");
            int indexOfClosingBraces = originalLookUp.IndexOf("]");

            if (indexOfSequenceProperty > -1 && indexOfClosingBraces > indexOfSequenceProperty)
            {
                // +4 skips "Seq["; the text up to the first "]" must be an integer, since
                // Int32.Parse throws otherwise. For "Properties.Seq[2].Main" it yields "2".
                string indexString = originalLookUp.Substring(originalLookUp.IndexOf("Seq[", StringComparison.InvariantCultureIgnoreCase) + 4, originalLookUp.IndexOf("]") - originalLookUp.IndexOf("Seq[", StringComparison.InvariantCultureIgnoreCase) - 4);
                // The placeholder is identified by the sequence's name, not by its index.
                Sequence sequenceInSequenceFile = GetSequenceByIndex(Int32.Parse(indexString));
                string sequenceName = sequenceInSequenceFile.Name;
                return GetStringToInsertSequenceAlias(sequenceName);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Returns AliasNames + "." + name, the alias location of the placeholder for the sequence
        /// with that name. A placeholder counts as present when it already has its own AliasNames
        /// child; otherwise a new one is built, inserted and mapped.
        /// </summary>
        private string GetStringToInsertSequenceAlias(string name)
        {
            if (mAliasRootPropertyObject.Exists(AliasNames + "." + name + "." + AliasNames, 0))
            {
                return AliasNames + "." + name;
            }
            else
            {
                // The placeholder is a fresh engine sequence, not a copy of the root one, so it
                // carries only the default structure that gets trimmed below.
                Sequence aliasRefSequence = mEngine.NewSequence();
                aliasRefSequence.Name = name;

                //Remove Locals, Parameters and Step Settings properties from the sequence which is about to be added to the Alias Tree
                for (int i = aliasRefSequence.AsPropertyObject().GetNumSubProperties("") - 1; i >= 0; i--)
                {
                    // The loop runs from the last subproperty down, so deleting index i leaves the
                    // indices still to be visited unchanged. Each subproperty's local flag is
                    // cleared whether it is kept or deleted.
                    PropertyObject aliasSubPropertyObject = aliasRefSequence.AsPropertyObject().GetNthSubProperty("", i, 0);
                    int flag = aliasSubPropertyObject.GetFlags("", 0);
                    if ((flag & LocalPropertyFlag) != 0)
                    {
                        aliasSubPropertyObject.SetFlags("", 0, flag & ~LocalPropertyFlag);
                    }
                    // Only Parameters, Locals, Main, Setup and Cleanup survive; every other
                    // subproperty of the new sequence is deleted.
                    if (!(aliasSubPropertyObject.Name.Equals(Parameters) || aliasSubPropertyObject.Name.Equals(Locals) || aliasSubPropertyObject.Name.Equals("Main") || aliasSubPropertyObject.Name.Equals("Setup") || aliasSubPropertyObject.Name.Equals("Cleanup")))
                    {
                        aliasRefSequence.AsPropertyObject().DeleteNthSubProperty("", i, 0);
                    }
                    else
                    {
                        // Surviving subproperties are emptied: container children are deleted and
                        // array elements removed, each back to front. Main, Setup and Cleanup thus
                        // start as empty step arrays that AddStep later grows one step at a time.
                        int propertyArrayCount = 0;
                        if (aliasSubPropertyObject.Type.ValueType == PropertyValueTypes.PropValType_Container)
                        {
                            propertyArrayCount = aliasSubPropertyObject.GetNumSubProperties("");
                        }
                        else if (aliasSubPropertyObject.Type.ValueType == PropertyValueTypes.PropValType_Array)
                        {
                            propertyArrayCount = aliasSubPropertyObject.GetNumElements();
                        }
                        for (int j = propertyArrayCount - 1; j >= 0; j--)
                        {
                            PropertyObject propertyObject;
                            if (aliasSubPropertyObject.Type.ValueType == PropertyValueTypes.PropValType_Container)
                            {
                                propertyObject = aliasSubPropertyObject.GetNthSubProperty("", j, 0);
                                propertyObject.SetFlags("", 0, propertyObject.GetFlags("", 0) & ~LocalPropertyFlag);
                                aliasSubPropertyObject.DeleteNthSubProperty("", j, 0);
                            }
                            else if (aliasSubPropertyObject.Type.ValueType == PropertyValueTypes.PropValType_Array)
                            {
                                propertyObject = aliasSubPropertyObject.GetPropertyObjectByOffset(j, 0);
                                aliasSubPropertyObject.DeleteElements(j, 1, 0);
                            }
                        }
                    }
                }

                //Add Alias Names property back into the Sequence property so that other alias objects can be added underneath
                PropertyObject sequenceAliaNamesProperty = mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                sequenceAliaNamesProperty.Name = AliasNames;
                // Appended after the surviving subproperties; its presence is what the Exists
                // check at the top of this method looks for on later calls.
                aliasRefSequence.AsPropertyObject().InsertSubProperty("", 0, aliasRefSequence.AsPropertyObject().GetNumSubProperties(""), sequenceAliaNamesProperty);

                //Insert newly created sequence into Alias Tree
                mAliasRootPropertyObject.InsertSubProperty(AliasNames, 1, mAliasRootPropertyObject.GetNumSubProperties(AliasNames), aliasRefSequence.AsPropertyObject());

                //populate the Mapping Dictionary
                string lookUp = string.Empty;
                // The mapping points the placeholder back at the root sequence with the same name,
                // compared case-insensitively; the first match in the Seq array wins.
                PropertyObject sequences = mRootPropertyObject.GetPropertyObject(Properties + ".Seq", 0);
                for (int i = sequences.GetNumElements(), j = 0; j < i; j++)
                {
                    Sequence sequenceFromCollection = sequences.GetPropertyObjectByOffset(j, 0) as Sequence;
                    if (sequenceFromCollection.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase))
                    {
                        lookUp = sequenceFromCollection.AsPropertyObject().GetLocation(mRootPropertyObject);
                        break;
                    }
                }
                // When no root sequence matches, the placeholder stays in the alias tree but gets
                // no mapping entry to resolve through.
                if (!lookUp.Equals(string.Empty))
                {

                    mAliasLookupToRootLookupMapping.Add("Alias Names." + name, lookUp);
                }
                return AliasNames + "." + name;
            }
        }

        /// <summary>
        /// Strips the "Properties.Seq[n]." prefix so the remainder starts with the step group name:
        /// "Properties.Seq[0].Main[3].Result" gives "Main[3].Result". When the lookup has another
        /// shape, or nothing follows the first "]", the remainder passed on is empty.
        /// </summary>
        private string GetLookUpForStepGeneric(string originalLookUp)
        {
            string lookUpAfterSequence = "";
            if (originalLookUp.StartsWith("Properties.Seq[") && (originalLookUp.IndexOf("]") + 1) != originalLookUp.Length)
            {
                //Remove Sequence contents from the look up
                lookUpAfterSequence = originalLookUp.Substring(originalLookUp.IndexOf("]") + 2);
            }

            return GetStringToInsertStepAlias(originalLookUp, lookUpAfterSequence);
        }

        /// <summary>
        /// Returns the alias location of a step placeholder for the step that owns originalLookUp.
        /// A copy already present in the sequence placeholder's Main, Setup or Cleanup group is
        /// reused when its UniqueStepId matches. Otherwise a new copy is added to the group named
        /// at the start of lookUpAfterSequence. Returns an empty string when that remainder names
        /// none of the three groups.
        /// </summary>
        private string GetStringToInsertStepAlias(string originalLookUp, string lookUpAfterSequence)
        {
            Step originalStepToClone = GetStepToClone(originalLookUp);
            string sequenceLookUp = GetLookUpForSequenceGeneric(originalLookUp);
            // Calling GetLookUpForSequenceGeneric here makes sure the sequence placeholder exists
            // before its groups are searched.
            PropertyObject sequenceAliasObject = mAliasRootPropertyObject.GetPropertyObject(sequenceLookUp, 0);

            for (int i = sequenceAliasObject.GetNumSubProperties(""), j = 0; j < i; j++)
            {
                PropertyObject steps = sequenceAliasObject.GetNthSubProperty("", j, 0);
                if (steps.Name.Equals("Main", StringComparison.InvariantCultureIgnoreCase) || steps.Name.Equals("Setup", StringComparison.InvariantCultureIgnoreCase) || steps.Name.Equals("Cleanup", StringComparison.InvariantCultureIgnoreCase))
                {
                    for (int k = steps.GetNumElements(), l = 0; l < k; l++)
                    {
                        Step stepFromCollection = steps.GetPropertyObjectByOffset(l, 0) as Step;
                        // Matching on UniqueStepId rather than name or position finds the copy
                        // even when steps share a name.
                        if (stepFromCollection.UniqueStepId.Equals(originalStepToClone.UniqueStepId))
                        {
                            return stepFromCollection.AsPropertyObject().GetLocation(mAliasRootPropertyObject);
                        }
                    }
                }
            }

            // The group is chosen by prefix, ignoring case, so "Main[3].Result" selects the Main
            // group.
            if (lookUpAfterSequence.StartsWith("Main", StringComparison.InvariantCultureIgnoreCase))
            {
                return AddStep(originalStepToClone, sequenceAliasObject.GetPropertyObject("Main", 0));
            }
            else if (lookUpAfterSequence.StartsWith("Setup", StringComparison.InvariantCultureIgnoreCase))
            {
                return AddStep(originalStepToClone, sequenceAliasObject.GetPropertyObject("Setup", 0));
            }
            else if (lookUpAfterSequence.StartsWith("Cleanup", StringComparison.InvariantCultureIgnoreCase))
            {
                return AddStep(originalStepToClone, sequenceAliasObject.GetPropertyObject("Cleanup", 0));
            }

            return string.Empty;
        }

        /// <summary>
        /// Walks up the Parent chain from the property at originalLookUp until it reaches a Step.
        /// The lookup is expected to lie inside a step, and a lookup that names a step itself
        /// returns that step directly.
        /// </summary>
        private Step GetStepToClone(string originalLookUp)
        {
            PropertyObject originalObject = mRootPropertyObject.GetPropertyObject(originalLookUp, 0);
            while (!IsStep(originalObject))
            {
                originalObject = originalObject.Parent;
            }

            return originalObject as Step;
        }

        private bool IsStep(PropertyObject obj)
        {
            return obj is Step;
        }

        /// <summary>
        /// Copies stepToClone, strips the copy down to its TS subproperty and appends it to the
        /// step group array objectToAddStepTo. The copy then gets an empty AliasNames container for
        /// alias objects to go under. Returns the copy's location in the alias tree.
        /// </summary>
        private string AddStep(Step stepToClone, PropertyObject objectToAddStepTo)
        {
            Step aliasRefStep = stepToClone.AsPropertyObject().Clone("", AliasCloneOptions) as Step;
            // Back-to-front deletion keeps the indices still to be visited valid; the local flag
            // is cleared on each subproperty whether it stays or goes.
            for (int k = aliasRefStep.AsPropertyObject().GetNumSubProperties("") - 1; k >= 0; k--)
            {
                PropertyObject stepSubProperty = aliasRefStep.AsPropertyObject().GetNthSubProperty("", k, 0);
                int stepSubFlag = stepSubProperty.GetFlags("", 0);
                if ((stepSubFlag & LocalPropertyFlag) != 0)
                {
                    stepSubProperty.SetFlags("", 0, stepSubFlag & ~LocalPropertyFlag);
                }
                if (!stepSubProperty.Name.Equals("TS"))
                {
                    aliasRefStep.AsPropertyObject().DeleteNthSubProperty("", k, 0x400000);
                }
            }

            //Append the newly created step to the step group
            int numElements = objectToAddStepTo.GetNumElements();
            // Growing the array by one and then setting offset numElements fills the new last
            // slot: a group with 2 steps becomes 3, with the copy at offset 2.
            objectToAddStepTo.SetNumElements(numElements + 1, 0);
            objectToAddStepTo.SetPropertyObjectByOffset(numElements, 0, aliasRefStep.AsPropertyObject());

            //Add Alias Name property back into the Step property so that other alias objects can be added underneath
            PropertyObject aliasNamesProperty = mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
            aliasNamesProperty.Name = AliasNames;
            aliasRefStep.AsPropertyObject().InsertSubProperty("", 0, aliasRefStep.AsPropertyObject().GetNumSubProperties(""), aliasNamesProperty);

            return aliasRefStep.AsPropertyObject().GetLocation(mAliasRootPropertyObject);
        }

        /// <summary>
        /// Returns the last dot-separated segment: "Sequence[\"Test\"].Locals.Num Loops" gives "Num
        /// Loops", and a lookup with no dots comes back whole.
        /// </summary>
        private string GetAliasObjectName(string aliasLookUp)
        {
            string[] strArray = aliasLookUp.Split('.');
            int n = strArray.Length;
            if (n > 0)
            {
                return strArray[n - 1];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Resolves an alias-tree lookup to the matching root-tree object. A direct entry in
        /// mAliasLookupToRootLookupMapping is used when its root lookup still exists. Otherwise the
        /// longest mapped prefix is found and the unmapped tail is appended to its root lookup.
        /// Returns null when the composed lookup does not exist in the root tree.
        /// </summary>
        private PropertyObject GetPropertyObjectForAliasLookUp(string lookUp)
        {
            string rootLookUp; 
            mAliasLookupToRootLookupMapping.TryGetValue(lookUp, out rootLookUp);
            if (rootLookUp != null && mRootPropertyObject.Exists(rootLookUp, 0))
            {
                return mRootPropertyObject.GetPropertyObject(rootLookUp, 0);
            }

            // Each segment with a bracket is split into its name and its bracketed part, so
            // "Arr[0]" becomes "Arr" and "[0]" and a prefix can end before an index.
            string[] stringArray = lookUp.Split('.');
            List<string> formattedStringArray = new List<string>();
            foreach (string s in stringArray)
            {
                int arrayBracesIndex = s.IndexOf('[');
                if (arrayBracesIndex == -1)
                {
                    formattedStringArray.Add(s);
                }
                else
                {
                    formattedStringArray.Add(s.Substring(0, arrayBracesIndex));
                    formattedStringArray.Add(s.Substring(arrayBracesIndex));
                }
            }

            stringArray = formattedStringArray.ToArray();

            string finalLookUp = string.Empty;
            // Tries prefixes from longest to shortest. For "Alias Names.Seq1.Locals.Count" it
            // tries "Alias Names.Seq1.Locals" first, then "Alias Names.Seq1"; if the latter maps
            // to R, the result is R + ".Locals.Count".
            for (int i = stringArray.Length - 1; i >= 0; i--)
            {
                string subLookUp = string.Empty;
                for (int j = 0; j < i; j++)
                {
                    if (!String.IsNullOrEmpty(subLookUp) && !subLookUp.StartsWith("[", true, null))
                    {
                        subLookUp += ".";
                    }

                    subLookUp += stringArray[j];
                }

                // A trailing dot appears only when the last joined segment is empty, as happens
                // with consecutive dots in the lookup.
                if (subLookUp.EndsWith("."))
                {
                    subLookUp = subLookUp.Substring(0, subLookUp.Length - 1);
                }

                string tempLookUp;
                mAliasLookupToRootLookupMapping.TryGetValue(subLookUp, out tempLookUp);
                if (tempLookUp != null)
                {
                    string remainderLookUp = string.Empty;
                    // Every segment from index i onward is appended with a leading dot;
                    // finalLookUp is reassigned on each pass and ends holding the full result.
                    for (int k = i; k < stringArray.Length; k++)
                    {
                        remainderLookUp += "." + stringArray[k];
                        finalLookUp = tempLookUp + remainderLookUp;
                    }
                    // Stopping here keeps the longest mapped prefix.
                    break;
                }
            }

            if (mRootPropertyObject.Exists(finalLookUp, 0))
            {
                return mRootPropertyObject.GetPropertyObject(finalLookUp, 0);
            }

            return null;
        }

        /// <summary>
        /// Copies check states from root-tree details to the matching alias-tree details for each
        /// mapped alias object that sits directly under an AliasNames container. Skipped are
        /// entries whose root object is a Sequence or Step, the entry keyed by AliasNames itself,
        /// entries missing from either cache, and entries whose complete states already agree.
        /// </summary>
        private void TransferSelectionFromNormalToAlias()
        {
            foreach (KeyValuePair<string, string> kvp in mAliasLookupToRootLookupMapping)
            {
                if (!MiscUtil.StringEqualsIgnoreCase(kvp.Key, AliasNames))
                {
                    PropertyObjectDetails aliasDetails;
                    PropertyObjectDetails normalDetails;
                    if (mAliasPropertyTreeCache.TryGetValue(kvp.Key, out aliasDetails) && mRootPropertyTreeCache.TryGetValue(kvp.Value, out normalDetails))
                    {
                        PropertyObject aliasPObj = mAliasRootPropertyObject.GetPropertyObject(kvp.Key, 0);

                        if (normalDetails.CompleteCheckedState != aliasDetails.CompleteCheckedState
                            && MiscUtil.StringEqualsIgnoreCase(aliasDetails.Parent.PropertyObject.Name, AliasNames)
                            && !(normalDetails.PropertyObject is Sequence) && !(normalDetails.PropertyObject is Step))
                        {
                            TransferCheckState(normalDetails, aliasDetails);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies both check states and recurses through children paired by index. The loop runs
        /// over the alias side's child count, so the root side needs at least as many children, in
        /// the same order.
        /// </summary>
        private void TransferCheckState(PropertyObjectDetails from, PropertyObjectDetails to)
        {
            to.CheckedStateExcludingHidden = from.CheckedStateExcludingHidden;
            to.CompleteCheckedState = from.CompleteCheckedState;
            int numberOfSubProperties = to.Children.Count;
            for (int i = 0; i < numberOfSubProperties; i++)
            {
                TransferCheckState(from.Children[i], to.Children[i]);
            }
        }

        /// <summary>
        /// Builds the step union tree from scratch only when none exists or it was invalidated;
        /// otherwise it only re-syncs check states into the existing tree. The finally block
        /// restores the caller's filter even if construction throws. mStepUnionTreeInvalidated is
        /// cleared only after a build finishes.
        /// </summary>
        private void CreateStepUnionViewTree()
        {
            if (mStepUnionRootPropertyObject != null && !mStepUnionTreeInvalidated)
            {
                TransferSelectionFromNormalToStepUnion();
                return;
            }

            FilterOptions tempFilter = mSelectedFilter;

            // Setting the mSelectedFilter to ShowAllProperties to get the union of Step across the statements
            mSelectedFilter = FilterOptions.ShowAllProperties;
            try
            {
                // A new mapping dictionary and a cleared cache mean nothing from a previous build
                // survives.
                mStepUnionLookUpMapping = new Dictionary<string, List<string>>();
                mStepUnionPropertyTreeCache.Clear();

                // Creation of the Root Tree for the Step Union view
                mStepUnionRootPropertyObject = mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                mStepUnionRootPropertyObject.Name = "RootObject";


                PropertyObject mergePropertiesContainer = mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                mergePropertiesContainer.Name = MergedProperties;

                // The layout is RootObject, then MergedProperties, then Steps, Locals, Parameters,
                // FileGlobals and StationGlobals at indices 0 to 4. A copy of the Expressions
                // property goes at index 5 only for non-custom selection with expressions allowed.
                mStepUnionRootPropertyObject.InsertSubProperty("", 1, 0, mergePropertiesContainer);

                PropertyObject stepContainer = mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                stepContainer.Name = Steps;

                mStepUnionRootPropertyObject.InsertSubProperty(MergedProperties, 1, 0, stepContainer);

                PropertyObject localsContainer = mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                localsContainer.Name = Locals;

                mStepUnionRootPropertyObject.InsertSubProperty(MergedProperties, 1, 1, localsContainer);

                PropertyObject paramsContainer = mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                paramsContainer.Name = Parameters;

                mStepUnionRootPropertyObject.InsertSubProperty(MergedProperties, 1, 2, paramsContainer);

                PropertyObject fileGlobalsContainer = mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                fileGlobalsContainer.Name = FileGlobals;

                mStepUnionRootPropertyObject.InsertSubProperty(MergedProperties, 1, 3, fileGlobalsContainer);

                PropertyObject stationGlobalsContainer = mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
                stationGlobalsContainer.Name = StationGlobals;

                mStepUnionRootPropertyObject.InsertSubProperty(MergedProperties, 1, 4, stationGlobalsContainer);

                if (mOperation == PropertySelectorOperation.NonCustomPropertySelection)
                {
                    if (mIsExpressionsAllowed)
                    {
                        PropertyObject expressionsObjectClone = mRootPropertyObject.GetPropertyObject(Properties + ".Expressions", 0).Clone("", AliasCloneOptions);
                        mStepUnionRootPropertyObject.InsertSubProperty(MergedProperties, 1, 5, expressionsObjectClone);
                    }
                }

                // Every sequence is visited. Main, Setup and Cleanup steps are each merged into
                // the Steps container, and each sequence's Locals and Parameters into their own
                // containers. Same-named properties from different sequences or steps therefore
                // collapse into one union node.
                if (mRootPropertyObject.Exists(Properties + "." + Seq, 0))
                {
                    PropertyObject sequences = mRootPropertyObject.GetPropertyObject(Properties + "." + Seq, 0);
                    for (int i = 0; i < sequences.GetNumElements(); i++)
                    {
                        PropertyObject sequence = sequences.GetPropertyObjectByOffset(i, 0);
                        for (int j = 0; j < sequence.GetNumSubProperties(""); j++)
                        {
                            PropertyObject steps = sequence.GetNthSubProperty("", j, 0);
                            if (steps.Name.Equals("Main") || steps.Name.Equals("Setup") || steps.Name.Equals("Cleanup"))
                            {
                                for (int k = 0; k < steps.GetNumElements(); k++)
                                {
                                    PropertyObject step = steps.GetPropertyObjectByOffset(k, 0);
                                    PropertyObjectDetails currentDetails;
                                    mRootPropertyTreeCache.TryGetValue(step.GetLocation(mRootPropertyObject), out currentDetails);
                                    // With search by sequence on, only items whose cached details
                                    // report the search string are merged; steps must also pass
                                    // the plugin-specific filter when one is present.
                                    if (!(mIsSearchBySequenceOn) || (mIsSearchBySequenceOn && currentDetails.IsSequenceSearchStringPresent))
                                    {
                                        if (!(mPluginFilterPresent) || (mPluginFilterPresent && currentDetails.IsPluginSpecificFilterPresent))
                                        {
                                            AddPropertiesToStepUnionTreeAndUpdateLookUp(step, MergedProperties + "." + Steps, MergedProperties + "." + Steps);
                                        }
                                    }
                                }
                            }

                            if (steps.Name.Equals(Locals))
                            {
                                PropertyObjectDetails currentDetails;
                                mRootPropertyTreeCache.TryGetValue(steps.GetLocation(mRootPropertyObject), out currentDetails);
                                if (!(mIsSearchBySequenceOn) || (mIsSearchBySequenceOn && currentDetails.IsSequenceSearchStringPresent))
                                {
                                    AddPropertiesToStepUnionTreeAndUpdateLookUp(steps, MergedProperties + "." + Locals, MergedProperties + "." + Locals);
                                }
                            }

                            if (steps.Name.Equals(Parameters))
                            {
                                PropertyObjectDetails currentDetails;
                                mRootPropertyTreeCache.TryGetValue(steps.GetLocation(mRootPropertyObject), out currentDetails);
                                if (!(mIsSearchBySequenceOn) || (mIsSearchBySequenceOn && currentDetails.IsSequenceSearchStringPresent))
                                {
                                    AddPropertiesToStepUnionTreeAndUpdateLookUp(steps, MergedProperties + "." + Parameters, MergedProperties + "." + Parameters);
                                }
                            }
                        }
                    }
                }

                // File globals and station globals are single containers, so they pass only the
                // sequence-search test.
                if (mRootPropertyObject.Exists(Properties + "." + FileGlobalDefaults, 0))
                {
                    PropertyObject fileGlobals = mRootPropertyObject.GetPropertyObject(Properties + "." + FileGlobalDefaults, 0);
                    PropertyObjectDetails currentDetails;
                    mRootPropertyTreeCache.TryGetValue(fileGlobals.GetLocation(mRootPropertyObject), out currentDetails);
                    if (!(mIsSearchBySequenceOn) || (mIsSearchBySequenceOn && currentDetails.IsSequenceSearchStringPresent))
                    {
                        AddPropertiesToStepUnionTreeAndUpdateLookUp(fileGlobals, MergedProperties + "." + FileGlobals, MergedProperties + "." + FileGlobals);
                    }
                }

                if (mRootPropertyObject.Exists(Properties + "." + StationGlobalDefaults, 0))
                {
                    PropertyObject stationGlobals = mRootPropertyObject.GetPropertyObject(Properties + "." + StationGlobalDefaults, 0);

                    PropertyObjectDetails currentDetails;
                    mRootPropertyTreeCache.TryGetValue(stationGlobals.GetLocation(mRootPropertyObject), out currentDetails);
                    if (!(mIsSearchBySequenceOn) || (mIsSearchBySequenceOn && currentDetails.IsSequenceSearchStringPresent))
                    {
                        AddPropertiesToStepUnionTreeAndUpdateLookUp(stationGlobals, MergedProperties + "." + StationGlobals, MergedProperties + "." + StationGlobals);
                    }
                }

                // The details cache for the new tree is built and its search data refreshed before
                // check states are synced, because the sync reads mStepUnionPropertyTreeCache.
                CreateCacheStructure(mStepUnionRootPropertyObject, string.Empty, mStepUnionPropertyTreeCache, mStepUnionRootPropertyObject, true, null);

                UpdateCacheForSearch(mStepUnionRootPropertyObject, false, false, false, true);

                TransferSelectionFromNormalToStepUnion();

                mStepUnionTreeInvalidated = false;
            }
            finally
            {
                mSelectedFilter = tempFilter;
            }
        }

        /// <summary>
        /// Merges every child of step, meaning the sub-properties of a container or the elements of
        /// an array, under the union node at offSetForStepProperty. It recurses into attributes and
        /// into nested containers and arrays. A child missing from the union tree is cloned in, and
        /// each visit appends the child's root location to mStepUnionLookUpMapping under its union
        /// path, so a path shared by three steps ends with three root lookups.
        /// </summary>
        private void AddPropertiesToStepUnionTreeAndUpdateLookUp(PropertyObject step, string offSetForStepProperty, string lookUpToAddStepsTo)
        {
            int cycleCount;
            if (step.Type.ValueType == PropertyValueTypes.PropValType_Container)
            {
                cycleCount = step.GetNumSubProperties("");
            }
            else
            {
                cycleCount = step.GetNumElements();
            }

            for (int i = 0; i < cycleCount; i++)
            {
                PropertyObject stepProperty;

                string stepPropertyName = string.Empty;
                bool isContainer = true;
                if (step.Type.ValueType == PropertyValueTypes.PropValType_Container)
                {
                    stepProperty = step.GetNthSubProperty("", i, 0);
                    stepPropertyName = stepProperty.Name;
                }
                else
                {
                    stepProperty = step.GetPropertyObjectByOffset(i, 0);
                    // Array elements are addressed by the index text GetArrayIndex returns,
                    // appended without a dot, while container children are joined with a dot.
                    stepPropertyName = step.GetArrayIndex("", 0, i);
                    isContainer = false;
                }

                string stepOffSet = string.Empty;
                if (isContainer)
                {
                    stepOffSet = offSetForStepProperty + "." + stepPropertyName;
                }
                else
                {
                    stepOffSet = offSetForStepProperty + stepPropertyName;
                }

                // When the union target is an array, its bounds are first widened to cover the
                // source array's bounds, so element paths taken from the source fall within the
                // union array.
                PropertyObject stepToCompare = mStepUnionRootPropertyObject.GetPropertyObject(offSetForStepProperty, 0);

                if (stepToCompare.Type.ValueType == PropertyValueTypes.PropValType_Array)
                {
                    CorrectArrayBounds(stepToCompare, step);
                }

                // A clone is inserted only when the target is a container. The clone carries its
                // own children, so the recursive call below finds them already present and records
                // them through the else branch.
                if (!(mStepUnionRootPropertyObject.Exists(stepOffSet, 0)))
                {
                    PropertyObject stepPropertyClone = stepProperty.Clone("", AliasCloneOptions);
                    if (stepToCompare.Type.ValueType == PropertyValueTypes.PropValType_Container)
                    {
                        mStepUnionRootPropertyObject.InsertSubProperty(offSetForStepProperty, 0, mStepUnionRootPropertyObject.GetNumSubProperties(offSetForStepProperty), stepPropertyClone);
                    }

                    List<string> lookUps = new List<string>();
                    lookUps.Add(stepProperty.GetLocation(mRootPropertyObject));
                    mStepUnionLookUpMapping.Add(stepOffSet, lookUps);
                }
                else
                {
                    // A union node can exist without a mapping entry, as with the containers
                    // created in CreateStepUnionViewTree or children that arrived inside a clone,
                    // so a list is created here when needed.
                    bool isLookUpPresent = true;
                    List<string> lookUp;
                    mStepUnionLookUpMapping.TryGetValue(stepOffSet, out lookUp);
                    if (lookUp == null)
                    {
                        lookUp = new List<string>();
                        isLookUpPresent = false;
                    }

                    lookUp.Add(stepProperty.GetLocation(mRootPropertyObject));
                    if (!(isLookUpPresent))
                    {
                        mStepUnionLookUpMapping.Add(stepOffSet, lookUp);
                    }
                }

                if (stepProperty.HasAttributes)
                {
                    // Attributes are merged under stepOffSet + "." + Attributes by the same path
                    // rules.
                    AddPropertiesToStepUnionTreeAndUpdateLookUp(stepProperty.Attributes, stepOffSet + "." + Attributes, lookUpToAddStepsTo + "." + Attributes);
                }

                if (stepProperty.Type.ValueType == PropertyValueTypes.PropValType_Container || stepProperty.Type.ValueType == PropertyValueTypes.PropValType_Array)
                {
                    AddPropertiesToStepUnionTreeAndUpdateLookUp(stepProperty, stepOffSet, lookUpToAddStepsTo);
                }
            }
        }

        /// <summary>
        /// Widens objectToBeCorrected's bounds to the union of both arrays' bounds, per dimension,
        /// taking the smaller lower bound and the larger upper bound. A dimension present on only
        /// one side is copied from that side. Example: [0..2] against [1..4] becomes [0..4].
        /// </summary>
        private void CorrectArrayBounds(PropertyObject objectToBeCorrected, PropertyObject referencedObject)
        {
            ArrayDimensions objectToBeCorrectedarrDim = objectToBeCorrected.Type.ArrayDimensions;
            ArrayDimensions referenceObjectArrDim = referencedObject.Type.ArrayDimensions;

            //Get Lower Bounds
            int[] objectToBeCorrectedarrDimLowerBound = objectToBeCorrectedarrDim.GetLowerBounds();
            int[] referenceObjectArrDimLowerBound = referenceObjectArrDim.GetLowerBounds();

            int lenghOfNewLowerBoundArray = (objectToBeCorrectedarrDimLowerBound.Length > referenceObjectArrDimLowerBound.Length) ? objectToBeCorrectedarrDimLowerBound.Length : referenceObjectArrDimLowerBound.Length;
            int[] correctedlowerBounds = new int[lenghOfNewLowerBoundArray];
            for (int i = 0; i < lenghOfNewLowerBoundArray; i++)
            {
                if (i < objectToBeCorrectedarrDimLowerBound.Length && i < referenceObjectArrDimLowerBound.Length)
                {
                    correctedlowerBounds[i] = (objectToBeCorrectedarrDimLowerBound[i] < referenceObjectArrDimLowerBound[i]) ? objectToBeCorrectedarrDimLowerBound[i] : referenceObjectArrDimLowerBound[i];
                }
                else if (i >= objectToBeCorrectedarrDimLowerBound.Length)
                {
                    correctedlowerBounds[i] = referenceObjectArrDimLowerBound[i];
                }
                else if (i >= referenceObjectArrDimLowerBound.Length)
                {
                    correctedlowerBounds[i] = objectToBeCorrectedarrDimLowerBound[i];
                }
            }

            //Get Upper Bounds
            int[] objectToBeCorrectedarrDimUpperBound = objectToBeCorrectedarrDim.GetUpperBounds();
            int[] referenceObjectArrDimUpperBound = referenceObjectArrDim.GetUpperBounds();

            int lenghOfNewUpperBoundArray = (objectToBeCorrectedarrDimUpperBound.Length > referenceObjectArrDimUpperBound.Length) ? objectToBeCorrectedarrDimUpperBound.Length : referenceObjectArrDimUpperBound.Length;
            int[] correctedUpperBounds = new int[lenghOfNewUpperBoundArray];
            for (int i = 0; i < lenghOfNewUpperBoundArray; i++)
            {
                if (i < objectToBeCorrectedarrDimUpperBound.Length && i < referenceObjectArrDimUpperBound.Length)
                {
                    correctedUpperBounds[i] = (objectToBeCorrectedarrDimUpperBound[i] > referenceObjectArrDimUpperBound[i]) ? objectToBeCorrectedarrDimUpperBound[i] : referenceObjectArrDimUpperBound[i];
                }
                else if (i >= objectToBeCorrectedarrDimUpperBound.Length)
                {
                    correctedUpperBounds[i] = referenceObjectArrDimUpperBound[i];
                }
                else if (i >= referenceObjectArrDimUpperBound.Length)
                {
                    correctedUpperBounds[i] = objectToBeCorrectedarrDimUpperBound[i];
                }
            }

            objectToBeCorrected.Type.ArrayDimensions.SetBounds(correctedlowerBounds, correctedUpperBounds);
        }

        /// <summary>
        /// Returns null when the union path has no mapping entry.
        /// </summary>
        private List<string> GetPropertyObjectForStepViewLookUp(string lookUp)
        {
            List<string> stepLookUps;
            mStepUnionLookUpMapping.TryGetValue(lookUp, out stepLookUps);
            return stepLookUps;
        }

        /// <summary>
        /// Combines the complete checked states of the root properties behind one union node. The
        /// first existing, cached entry sets the state. A later Checked after UnChecked, or the
        /// reverse, returns PartialChecked at once, and so does any later state other than Checked
        /// or UnChecked. Entries that no longer exist or are not cached are ignored, and a list
        /// with none left yields PartialChecked. Example: Checked, Checked gives Checked; Checked,
        /// UnChecked gives PartialChecked.
        /// </summary>
        private PropertySelectorCheckedState GetDetailsForStepViewObject(List<string> stepLookUps)
        {
            PropertySelectorCheckedState state = PropertySelectorCheckedState.PartialChecked;
            bool sameState = true;
            for (int i = stepLookUps.Count, j = 0; j < i; j++)
            {
                if (mRootPropertyObject.Exists(stepLookUps[j], 0))
                {
                    PropertyObjectDetails stepLookUpDetails;
                    mRootPropertyTreeCache.TryGetValue(stepLookUps[j], out stepLookUpDetails);

                    if (stepLookUpDetails != null)
                    {
                        if (sameState)
                        {
                            state = stepLookUpDetails.CompleteCheckedState;
                            sameState = false;
                        }
                        else if (stepLookUpDetails.CompleteCheckedState == PropertySelectorCheckedState.Checked)
                        {
                            if (state == PropertySelectorCheckedState.UnChecked)
                            {
                                return PropertySelectorCheckedState.PartialChecked;
                            }
                            state = PropertySelectorCheckedState.Checked;
                        }
                        else if (stepLookUpDetails.CompleteCheckedState == PropertySelectorCheckedState.UnChecked)
                        {
                            if (state == PropertySelectorCheckedState.Checked)
                            {
                                return PropertySelectorCheckedState.PartialChecked;
                            }
                            state = PropertySelectorCheckedState.UnChecked;
                        }
                        else
                        {
                            return PropertySelectorCheckedState.PartialChecked;
                        }
                    }
                }
            }
            return state;
        }

        /// <summary>
        /// Sets each union node to the combined state of its root properties, calling
        /// UpdateCheckedStateInternal only for nodes that exist, have cached details and currently
        /// differ.
        /// </summary>
        private void TransferSelectionFromNormalToStepUnion()
        {
            foreach (KeyValuePair<string, List<string>> kvp in mStepUnionLookUpMapping)
            {
                PropertySelectorCheckedState checkState = GetDetailsForStepViewObject(kvp.Value);
                PropertyObjectDetails stepViewObjectDetails;
                mStepUnionPropertyTreeCache.TryGetValue(kvp.Key, out stepViewObjectDetails);
                if (mStepUnionRootPropertyObject.Exists(kvp.Key, 0) && stepViewObjectDetails != null)
                {
                    PropertyObject stepViewLookUp = mStepUnionRootPropertyObject.GetPropertyObject(kvp.Key, 0);
                    if (stepViewObjectDetails.CompleteCheckedState != checkState)
                        UpdateCheckedStateInternal(stepViewLookUp, checkState, false, false);
                }
            }
        }

        /// <summary>
        /// Loaded on first read by reflection: a static GetPlugins call with the sequence context,
        /// then GetPluginsInformation on its result with the context and false. A result that is
        /// not a List&lt;PluginModuleInformation&gt; leaves the field null, so the next read makes
        /// both calls again.
        /// </summary>
        internal List<PluginModuleInformation> PluginModuleInformations
        {
            get
            {
                if (mPluginModuleInformations == null)
                {
                    object plugins = PropertyLoaderReflection.InvokeFunction(
                        null, 
                        "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane", 
                        "GetPlugins",
                        new object[] { mSequenceContext });


                    mPluginModuleInformations = PropertyLoaderReflection.InvokeFunction(
                        plugins, 
                        "NationalInstruments.TestStand.PropertyLoader.EntryPointsForStepSettingsPane",
                        "GetPluginsInformation",
                        new object[] { mSequenceContext, false }) as List<PluginModuleInformation>;
                }

                return mPluginModuleInformations;
            }
        }
    }
}
