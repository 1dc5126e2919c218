/*
 * Data types behind the property node dialog. Library and class definitions derive a display
 * UserKey and a '$'-joined TestStandKey from their names, recomputing both whenever a key-building
 * setter runs. The BLV flag switches to key layouts that repeat the library name and skip the
 * generic type. PropertyDefinition describes one property and decodes its Option bit mask into the
 * directions it allows. SelectedPropertyItem pairs a property with the direction chosen for it.
 */
using System;
using System.Windows.Forms;
using NationalInstruments.TestStand.SeqEdit.Support;
using NationalInstruments.TestStand.Interop.API;

namespace ModuleUI
{
#region Private Data Type
    /// <summary>
    /// One entry in the list that PropertyCollectionData turns into grid rows.
    /// </summary>
    internal class SelectedPropertyItem
    {
        public PropertyDefinition Property { get; set; }
        public PropertyNodeDirections Direction { get; set; }
    }
#endregion Private Data Type

#region Property Node 2 Specific
    // Class encapsulating a library name and its type
    // ex. ni_lvdt: ni_lvdt (TwoState)
    internal class NodeLibraryDefinition
    {
        /// <summary>
        /// The two keys are cached fields, rebuilt by UpdateKeys from every setter and from the
        /// full constructor.
        /// </summary>
        private string mName, mGenericType, mGenericTypeName, mUserKey, mTestStandKey;
        private bool mIsBLV;

        /// <summary>
        /// UpdateKeys is not called here, so both keys stay empty until a setter runs.
        /// </summary>
        public NodeLibraryDefinition()
        {
            mName = "";
            mGenericType = "";
            mGenericTypeName = "";
            mUserKey = "";
            mTestStandKey = "";
            mIsBLV = false;
        }
        /// <summary>
        /// Example: name "lib", generic type "T" and type name "Two" give UserKey "Two (T)" and
        /// TestStandKey "lib$T".
        /// </summary>
        public NodeLibraryDefinition(string name, string genericType, string genericTypeName, bool isBLV = false)
        {
            mName = name;
            mGenericType = genericType;
            mGenericTypeName = genericTypeName;
            mIsBLV = isBLV;
            UpdateKeys();
        }
        public string Name
        {
            get { return mName; }
            set
            {
                mName = value;
                UpdateKeys();
            }
        }
        public string GenericType
        {
            get { return mGenericType; }
            set
            {
                mGenericType = value;
                UpdateKeys();
            }
        }
        public string GenericTypeName
        {
            get { return mGenericTypeName; }
            set
            {
                mGenericTypeName = value;
                UpdateKeys();
            }
        }
        public string UserKey
        {
            get { return mUserKey; }
        }
        public string TestStandKey
        {
            get { return mTestStandKey; }
        }
        public bool IsBLV
        {
            get { return mIsBLV; }
        }
        private void UpdateKeys()
        {
            mUserKey = CreateUserKey();
            mTestStandKey = CreateTestStandKey();
        }
        /// <summary>
        /// In BLV mode the name is doubled and GenericType is ignored, so "lib" gives "lib$lib".
        /// </summary>
        private string CreateTestStandKey()
        {
            if (IsBLV)
            {
                return Name + "$" + Name;
            }
            return Name + "$" + GenericType;
        }
        /// <summary>
        /// BLV mode always uses GenericTypeName, even when it is empty. Otherwise an empty type
        /// name falls back to Name.
        /// </summary>
        private string CreateUserKey()
        {
            if (mIsBLV)
            {
                return GenericTypeName;
            }
            else if (GenericTypeName == "")
            {
                return Name;
            }
            else
            {
                return GenericTypeName + " (" + GenericType + ")";
            }
        }

        /// <summary>
        /// Comparison delegate for sorting libraries by their display key with string.CompareTo.
        /// </summary>
        public static int CompareByUserKey(NodeLibraryDefinition first, NodeLibraryDefinition second)
        {
            return first.UserKey.CompareTo(second.UserKey);
        }
    }

    // Class encapsulating a class within a node library
    internal class NodeClassDefinition
    {
        private NodeLibraryDefinition mNodeLibrary;
        private string mLongName, mDataName;
        private string mUserKey, mTestStandKey;
        private bool mIsBLV;

        /// <summary>
        /// Chains to the next constructor with a fresh empty library.
        /// </summary>
        public NodeClassDefinition()
            : this(new NodeLibraryDefinition())
        {
        }
        /// <summary>
        /// Takes IsBLV from the library but does not build keys. UserKey and TestStandKey stay
        /// empty until LongName or DataName is set.
        /// </summary>
        public NodeClassDefinition(NodeLibraryDefinition nodeLibraryData)
        {
            mNodeLibrary = nodeLibraryData;
            mIsBLV = nodeLibraryData.IsBLV;
            mLongName = "";
            mDataName = "";
            mUserKey = "";
            mTestStandKey = "";
        }
        /// <summary>
        /// isBLV here is independent of the library's own IsBLV flag.
        /// </summary>
        public NodeClassDefinition(NodeLibraryDefinition nodeLibraryData, string longName, string dataName, bool isBLV = false)
        {
            mNodeLibrary = nodeLibraryData;
            mLongName = longName;
            mDataName = dataName;
            mIsBLV = isBLV;
            UpdateKeys();
        }
        public NodeLibraryDefinition NodeLibrary
        {
            get { return mNodeLibrary; }
            set { mNodeLibrary = value; }
        }
        /// <summary>
        /// These three setters write through to the shared library object. The library's keys are
        /// rebuilt, but this class's keys are not rebuilt until LongName or DataName changes.
        /// </summary>
        public string Name
        {
            get { return mNodeLibrary.Name; }
            set { mNodeLibrary.Name = value; }
        }
        public string GenericType
        {
            get { return mNodeLibrary.GenericType; }
            set { mNodeLibrary.GenericType = value; }
        }
        public string GenericTypeName
        {
            get { return mNodeLibrary.GenericTypeName; }
            set { mNodeLibrary.GenericTypeName = value; }
        }
        public string LongName
        {
            get { return mLongName; }
            set { mLongName = value; UpdateKeys(); }
        }
        public string DataName
        {
            get { return mDataName; }
            set { mDataName = value; UpdateKeys(); }
        }
        public string UserKey
        {
            get { return mUserKey; }
        }
        public string TestStandKey
        {
            get { return mTestStandKey; }
        }
        private void UpdateKeys()
        {
            mUserKey = CreateUserKey();
            mTestStandKey = CreateTestStandKey();
        }
        /// <summary>
        /// Example: library "lib", type "T", type name "Two" and long name "Gain" give "Two: Gain".
        /// With an empty type the result is "lib: Gain", and in BLV mode it is just "Gain".
        /// </summary>
        private string CreateUserKey()
        {
            string userKey;
            if (mIsBLV)
            {
                userKey = LongName;
            }
            else if (GenericType.Length > 0)
            {
                userKey = GenericTypeName + ": " + LongName;
            }
            else
            {
                userKey = Name + ": " + LongName;
            }
            return userKey;
        }
        /// <summary>
        /// Returns an empty string when all three parts are empty. Otherwise it joins them with
        /// '$'. For example, "lib", "T" and "d" give "lib$T$d", or "lib$lib$d" in BLV mode.
        /// </summary>
        public static string CreateNodeLibraryClassTestStandKey(string libraryName, string genericType, string dataName, bool isBLV = false)
        {
            if (isBLV)
            {
                if (libraryName == "" && genericType == "" && dataName == "")
                    return "";
                else
                    return libraryName + "$" + libraryName + "$" + dataName;
            }
            else
            {
                if (libraryName == "" && genericType == "" && dataName == "")
                    return "";
                else
                    return libraryName + "$" + genericType + "$" + dataName;
            }
        }
        private string CreateTestStandKey()
        {
            return CreateNodeLibraryClassTestStandKey(Name, GenericType, DataName, mIsBLV);
        }

        /// <summary>
        /// Sorts class definitions by their display key.
        /// </summary>
        public static int CompareByUserKey(NodeClassDefinition first, NodeClassDefinition second)
        {
            return first.UserKey.CompareTo(second.UserKey);
        }
    }
#endregion Property Node 2 Specific

    // PropertyDefinition contains all necessary property information
	public class PropertyDefinition
	{
		private string mLongName, mShortName, mDataName, mUniqueID, mHelpDescription, mTestStandKey;
		/// <summary>
		/// mOption is a direction bit mask read by IsValidDirection: 0x01 means Out, 0x02 means In
		/// and 0x04 means Default. mNumberOfOptions is how many of those bits are set.
		/// </summary>
		private int mOption, mNumberOfOptions;

		public string LongName
		{
			get { return mLongName; }
		}
		public string ShortName
		{
			get { return mShortName; }
		}
		public string DataName
		{
			get { return mDataName; }
		}
		public string UniqueID
		{
			get { return mUniqueID; }
		}
		public string HelpDescription
		{
			get { return mHelpDescription; }
		}
		public int Option
		{
			get { return mOption; }
		}
		public int NumberOfOptions
		{
			get { return mNumberOfOptions; }
		}
        public string TestStandKey
        {
            get { return mTestStandKey; }
        }

		/// <summary>
		/// Option 0x02 marks only In as valid, yet NumberOfOptions stays 0 and TestStandKey stays
		/// empty, because neither CountOptions nor UpdateKeys runs here.
		/// </summary>
		public PropertyDefinition()
		{
			mLongName = "";
			mShortName = "";
			mDataName = "";
			mUniqueID = "";
			mHelpDescription = "";

			mOption = 0x02;
			mNumberOfOptions = 0;
            mTestStandKey = "";
		}

		public PropertyDefinition(string longName, string shortName, string dataName, string uniqueID, string help, int option)
		{
			mLongName = longName;
			mShortName = shortName;
			mDataName = dataName;
			mUniqueID = uniqueID;
			mHelpDescription = help;
			mOption = option;
			// Must run after mOption is assigned, since CountOptions reads it through the Option
			// property.
			mNumberOfOptions = CountOptions();
            UpdateKeys();
		}

        /// <summary>
        /// The grid uses this value for display, and CompareByDisplayValue uses it for sorting.
        /// </summary>
        public override string ToString()
        {
            return LongName;
        }

        public static int CompareByDisplayValue(PropertyDefinition first, PropertyDefinition second)
        {
            return first.ToString().CompareTo(second.ToString());
        }

        private void UpdateKeys()
        {
            mTestStandKey = CreateTestStandKey();
        }
        /// <summary>
        /// A non-empty UniqueID takes precedence over LongName. For example, data name "d" with no
        /// ID and long name "Gain" gives "d: Gain".
        /// </summary>
        private string CreateTestStandKey()
        {
            if (!String.IsNullOrEmpty(UniqueID))
                return DataName + ": " + UniqueID;
            else
                return DataName + ": " + LongName;
        }

		/// <summary>
		/// Any direction value other than the three handled ones reports false.
		/// </summary>
		public bool IsValidDirection(PropertyNodeDirections direction)
		{
			bool response = false;
			switch (direction)
			{
				case PropertyNodeDirections.PropertyNodeDirection_In:
					response = ((Option & 0x02) != 0);
					break;
				case PropertyNodeDirections.PropertyNodeDirection_Out:
					response = ((Option & 0x01) != 0);
					break;
				case PropertyNodeDirections.PropertyNodeDirection_Default:
					response = ((Option & 0x04) != 0);
					break;
			}
			return response;
		}

		/// <summary>
		/// Only the three low bits are counted. For example, 0x07 gives 3 and 0x08 gives 0.
		/// </summary>
		private int CountOptions()
		{
			int count = 0;
			if ((Option & 0x01) != 0)
				count++;
			if ((Option & 0x02) != 0)
				count++;
			if ((Option & 0x04) != 0)
				count++;
			return count;
		}
	}
}
