/*
 * Editable copy of one analyzer enumeration item's name and numeric value. It keeps no link to the
 * source item, so changes stay in the wrapper until the owning enumeration wrapper writes them
 * back. Clone makes an independent copy of both fields.
 */
using NationalInstruments.TestStand.Interop.SequenceAnalyzer;

namespace AnalyzerUI
{
    public class RuleSettingEnumerationItemWrapper
    {
        private string mName;
        private double mValue;

        public RuleSettingEnumerationItemWrapper(string name, double value)
        {
            mName = name;
            mValue = value;
        }

        public RuleSettingEnumerationItemWrapper(RuleSettingEnumerationItem enumerationItem)
        {
            mName = enumerationItem.Name;
            mValue = enumerationItem.Value;
        }

        public RuleSettingEnumerationItemWrapper Clone()
        {
            return new RuleSettingEnumerationItemWrapper(mName, mValue);
        }

        public string Name
        {
            get
            {
                return mName;
            }
            set
            {
                mName = value;
            }
        }

        public double Value
        {
            get
            {
                return mValue;
            }
            set
            {
                mValue = value;
            }
        }
    }
}
