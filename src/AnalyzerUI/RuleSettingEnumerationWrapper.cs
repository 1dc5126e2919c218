/*
 * Editable copy of one analyzer enumeration, holding its name and a list of item wrappers. It
 * records the name it had before the first rename. AssignTo writes the name and all items back to
 * an analyzer enumeration, replacing its items.
 */
using System.Collections.Generic;
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;
using NationalInstruments.TestStand.TSUtils;

namespace AnalyzerUI
{
    public class RuleSettingEnumerationWrapper
    {
        private string mName;
        /// <summary>
        /// Null until the first real rename. After that it keeps the name from before that rename.
        /// </summary>
        private string mOriginalName;
        private List<RuleSettingEnumerationItemWrapper> mItems = new List<RuleSettingEnumerationItemWrapper>();
        
        public RuleSettingEnumerationWrapper(string name)
        {
            mName = name;
        }

        public RuleSettingEnumerationWrapper(RuleSettingEnumeration enumeration)
        {
            mName = enumeration.Name;

            for (int i = 0; i < enumeration.Items.Count; ++i)
            {
                mItems.Add(new RuleSettingEnumerationItemWrapper(enumeration.Items[i]));
            }
        }

        /// <summary>
        /// The copy is built with the name-only constructor, so it has no recorded original name
        /// and its OriginalName equals its current name.
        /// </summary>
        public RuleSettingEnumerationWrapper Clone()
        {
            RuleSettingEnumerationWrapper newEnumeration = new RuleSettingEnumerationWrapper(mName);

            foreach (RuleSettingEnumerationItemWrapper item in mItems)
            {
                newEnumeration.mItems.Add(item.Clone());
            }

            return newEnumeration;
        }

        /// <summary>
        /// Clears the target's items and inserts a new analyzer item for each wrapper at the same
        /// index, so the target ends up with exactly this list in order.
        /// </summary>
        public void AssignTo(RuleSettingEnumeration enumeration)
        {
            enumeration.Name = mName;

            enumeration.Items.Clear();

            for (int i = 0; i < mItems.Count; ++i)
            {
                RuleSettingEnumerationItem newItem = Utilities.Analyzer.NewRuleSettingEnumerationItem(mItems[i].Name, mItems[i].Value);

                enumeration.Items.Insert(i, newItem);
            }
        }

        /// <summary>
        /// Returns the live list, so callers such as the item editing dialog change this
        /// enumeration directly.
        /// </summary>
        public IList<RuleSettingEnumerationItemWrapper> Items
        {
            get
            {
                return mItems;
            }
        }

        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                // A set to the same string changes nothing. For example, renaming "A" to "B" and
                // then to "C" leaves OriginalName as "A", and renaming back to "A" still keeps "A"
                // recorded.
                if (value != mName)
                {
                    if (mOriginalName == null)
                    {
                        mOriginalName = mName;
                    }

                    mName = value;
                }
            }
        }

        public string OriginalName
        {
            get
            {
                if (mOriginalName == null)
                {
                    return this.Name;
                }
                else
                {
                    return mOriginalName;
                }
            }
        }
    }
}
