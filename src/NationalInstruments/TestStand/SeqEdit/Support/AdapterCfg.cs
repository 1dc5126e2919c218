using NationalInstruments.TestStand.TSUtils;
using NationalInstruments.TestStand.Interop.API;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    public class AdapterCfg
    {
        private const int kNoOptions = 0;
        private const string ENGINE_CFG_ADAPTER_CFG_PROP = "_AdapterCfg";
        private PropertyObjectFile mConfigFile;
        public AdapterCfg(PropertyObjectFile configFile)
        {
            this.mConfigFile = configFile;
        }

        private PropertyObject GetTSConfig()
        {
            return mConfigFile.Data;
        }

        private void IncCount()
        {
            mConfigFile.IncChangeCount();
        }

        internal PropertyObject GetAdapterCfg()
        {
            // Every accessor reads the _AdapterCfg container again on each call, so nothing from
            // the config data is cached here.
            return GetTSConfig().GetPropertyObject(ENGINE_CFG_ADAPTER_CFG_PROP, kNoOptions);
        }
        // Get a single subproperty of AdapterCfg
        public string[] GetStringArray(string lookupString)
        {
            PropertyObject stringArrayArray = GetAdapterCfg().GetPropertyObject(lookupString, kNoOptions);
            int propObjNumElements = stringArrayArray.GetNumElements();
            string[] propObjStrArray = new string[propObjNumElements];
            for (int i = 0; i < propObjNumElements; i++)
                propObjStrArray[i] = stringArrayArray.GetValStringByOffset(i, kNoOptions);
            return propObjStrArray;
        }

        // Finds the index of a string in the specified string array in
        // a sub property object of AdapterCfg
        private int LookupStringIndex(PropertyObject propObjArray, string lookupString)
        {
            int propObjNumElements = propObjArray.GetNumElements();
            for (int i = 0; i < propObjNumElements; i++)
                if (propObjArray.GetValStringByOffset(i, kNoOptions) == lookupString)
                    return i;
            // -1 means the string is absent. Matching is exact and case-sensitive, and only the
            // first match is returned.
            return -1;
        }
        // Inserts a string into a string array of a subproperty of AdapterCfg
        public void InsertStringIntoArray(string lookupString, string insertString,
                bool sort, int maxArraySize)
        {
            // Used as a most-recent-first list. The new string always goes in at index 0, and when
            // sorting is on, any earlier copy is removed first so it appears only once.
            PropertyObject stringArrayArray = GetAdapterCfg().GetPropertyObject(lookupString, kNoOptions);
            if (sort)
            {
                // Deletes the string if it exists before inserting it into
                // the sorted string array
                int sortIndex = LookupStringIndex(stringArrayArray, insertString);
                if (sortIndex > -1)
                    stringArrayArray.DeleteElements(sortIndex, 1, kNoOptions);
            }
            stringArrayArray.SetValStringByOffset(0, 1, insertString);
            IncCount();
            // A maxArraySize of -1 disables the cap. Otherwise only the last element is dropped,
            // which is enough because each call adds one element.
            if (maxArraySize > -1)
                if (stringArrayArray.GetNumElements() > maxArraySize)
                    stringArrayArray.DeleteElements(stringArrayArray.GetNumElements() - 1, 1, 0);
        }
        // Gets the string from a subproperty of AdapterCfg
        public string GetString(string lookupString)
        {
            return GetAdapterCfg().GetValString(lookupString, kNoOptions);
        }
        // Sets the string in a subproperty of AdapterCfg
        public void SetString(string lookupString, string newValue)
        {
            GetAdapterCfg().SetValString(lookupString, kNoOptions, newValue);
            IncCount();
        }
        // Gets the bool in a subproperty of AdapterCfg
        public bool GetBool(string lookupString)
        {
            return GetAdapterCfg().GetValBoolean(lookupString, kNoOptions);
        }
        // Sets the bool in a subproperty of AdapterCfg
        public void SetBool(string lookupString, bool newValue)
        {
            GetAdapterCfg().SetValBoolean(lookupString, kNoOptions, newValue);
            IncCount();
        }
    }
}
