/*
 * Editable collection of enumeration wrappers copied from an analyzer's enumeration set. It
 * supports deep cloning, lookup by name ignoring case, building name and value pairs, and mapping
 * a value back to an item name. AssignTo rebuilds the analyzer's set from this collection.
 */
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using DragonNet;
using NationalInstruments.TestStand.TSUtils;

namespace AnalyzerUI
{
    public class RuleSettingEnumerationsWrapper
    {
        private List<RuleSettingEnumerationWrapper> mEnumerations = new List<RuleSettingEnumerationWrapper>();

        public RuleSettingEnumerationsWrapper()
        {
        }

        public RuleSettingEnumerationsWrapper(RuleSettingEnumerations enumerations)
        {
            for (int i = 0; i < enumerations.Count; ++i)
            {
                mEnumerations.Add(new RuleSettingEnumerationWrapper(enumerations[i]));
            }
        }

        /// <summary>
        /// Deep copy: each enumeration is cloned, and through it each item, so editing the copy
        /// leaves this collection unchanged.
        /// </summary>
        public RuleSettingEnumerationsWrapper Clone()
        {
            RuleSettingEnumerationsWrapper newEnumerations = new RuleSettingEnumerationsWrapper();

            foreach(RuleSettingEnumerationWrapper enumeration in mEnumerations)
            {
                newEnumerations.mEnumerations.Add(enumeration.Clone());
            }

            return newEnumerations;
        }

        /// <summary>
        /// Returns the first enumeration whose name matches ignoring case, or null when none does.
        /// </summary>
        public RuleSettingEnumerationWrapper Find(string enumerationName)
        {
            RuleSettingEnumerationWrapper foundEnumeration = null;

            foreach(RuleSettingEnumerationWrapper enumeration in mEnumerations)
            {
                if (MiscUtil.StringEqualsIgnoreCase(enumeration.Name, enumerationName))
                {
                    foundEnumeration = enumeration;
                    break;
                }
            }

            return foundEnumeration;
        }

        /// <summary>
        /// An unknown name gives an empty array instead of null. Pairs keep the items' order.
        /// </summary>
        public ValuePair[] GetEnumerationValuePairs(string enumerationName)
        {
            List<ValuePair> valuePairs = new List<ValuePair>();
            RuleSettingEnumerationWrapper enumeration = Find(enumerationName);
            if(enumeration != null)
            {
                foreach(RuleSettingEnumerationItemWrapper item in enumeration.Items)
                {
                    valuePairs.Add(new ValuePair(item.Name, item.Value));
                }
            }

            return Utilities.ListToArray(valuePairs);
        }

        /// <summary>
        /// Only a boxed double is matched, and it must be exactly equal to an item's value. The
        /// first matching item wins when values repeat. A non-double value, an unknown enumeration
        /// or no match returns the localized invalid-value text; for example, a boxed int 2 never
        /// matches an item whose value is 2.0.
        /// </summary>
        public string GetEnumerationItemNameFromValue(string enumerationName, object value)
        {
            string name = null;
            if(value is double)
            {
                double doubleValue = (double)value;
                RuleSettingEnumerationWrapper enumeration = Find(enumerationName);
                if(enumeration != null)
                {
                    foreach(RuleSettingEnumerationItemWrapper item in enumeration.Items)
                    {
                        if(item.Value == doubleValue)
                        {
                            name = item.Name;
                            break;
                        }
                    }
                }
            }

            if(name == null)
            {
                return Utilities.LocalizeString("INVALID_ENUM_VALUE");
            }
            else
            {
                return name;
            }
        }

        public IList<RuleSettingEnumerationWrapper> Items
        {
            get
            {
                return mEnumerations;
            }
        }

        /// <summary>
        /// Clears the target, then for each wrapper creates a new analyzer enumeration by name,
        /// fills in its items, and inserts it at the same index so the order is kept.
        /// </summary>
        public void AssignTo(RuleSettingEnumerations enumerations)
        {
            enumerations.Clear();

            for (int i = 0; i < mEnumerations.Count; ++i)
            {
                RuleSettingEnumerationWrapper enumeration = mEnumerations[i];

                RuleSettingEnumeration newEnumeration = Utilities.Analyzer.NewRuleSettingEnumeration(enumeration.Name);
                
                enumeration.AssignTo(newEnumeration);

                enumerations.Insert(i, newEnumeration);
            }
        }
    }
}
