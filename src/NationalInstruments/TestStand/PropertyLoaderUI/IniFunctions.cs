using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Win32Interop;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Reads every section of the INI file once at construction; ConnectionList and Header hold
    /// that snapshot and are not reread when the file is later written or cleared.
    /// </summary>
    public class IniFunctions
    {
        private static int LineLengthLimit = 100;
        private string IniFilePath;
        private string keyValue;
        public List<KeyValuePair<string, string>> ConnectionList;
        public KeyValuePair<string, string> Header;

        public IniFunctions(string filePath)
        {
            IniFilePath = filePath;
            // Key prefix for each stored line; a four-digit index is appended, so lines are named
            // like "DataLink Line0001", "DataLink Line0002".
            keyValue = "DataLink Line";
            ConnectionList = ReadAllConnectionStrings();
            ReadHeaderSection();
        }

        /// <summary>
        /// This function will split the conection string into chunks of length specified in the chunkSize
        /// </summary>
        /// <param name="str"></param>
        /// <param name="chunkSize"></param>
        /// <returns></returns>
        private static IEnumerable<string> Split(string str, int chunkSize)
        {
            // The last chunk may be shorter; for a 170-character string and a chunk size of 80
            // this yields 80, 80 and 10 characters. An empty string yields no chunks.
            for (int i = 0; i < str.Length; i += chunkSize)
                yield return str.Substring(i, Math.Min(chunkSize, str.Length - i));
        }

        /// <summary>
        /// Gets section names from the ini file
        /// </summary>
        /// <returns></returns>
        public List<string> ReadSectionNames()
        {
            // Doubles the buffer (500, 1000, 2000, ...) until the returned size leaves room, since
            // GetPrivateProfileString reports buffer size minus two when a null-separated list is
            // truncated.
            for (int maxsize = 500; true; maxsize *= 2)
            {
                byte[] bytes = new byte[maxsize];
                string headerSection = "";
                int size = WindowsFunction.GetPrivateProfileString(null, null, null, bytes, bytes.Length, IniFilePath);
                if (size < bytes.Length - 2)
                {
                    // The API returns names separated by '\0' and ending in a double '\0', so
                    // splitting leaves empty entries that the loop below removes.
                    List<string> names = new List<string>(System.Text.Encoding.Default.GetString(bytes, 0, size).Split('\0'));
                    for (int i = names.Count - 1; i >= 0; i--)
                    {
                        if (String.IsNullOrEmpty(names[i]))
                            names.RemoveAt(i);
                    }
                    foreach (var section in names)
                    {
                        // Any section whose name contains "__Header__", in any case, is treated as
                        // the header; if several match, only the last one is removed from the
                        // list.
                        if (section.Contains("__Header__", StringComparison.OrdinalIgnoreCase))
                        {
                            //remove header section after retrieving it
                            headerSection = section;
                        }
                    }
                    names.Remove(headerSection);
                    return names;
                }
            }
        }

        /// <summary>
        /// Gets key names from the ini file based on the specified section
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        public List<string> ReadKeyNames(string section)
        {
            // Same doubling strategy as ReadSectionNames, here for the key names of one section.
            for (int maxsize = 500; true; maxsize *= 2)
            {
                byte[] bytes = new byte[maxsize];
                int size = WindowsFunction.GetPrivateProfileString(section, null, null, bytes, bytes.Length, IniFilePath);
                if (size < bytes.Length - 2)
                {
                    List<string> names = new List<string>(System.Text.Encoding.Default.GetString(bytes, 0, size).Split('\0'));
                    for (int i = names.Count - 1; i >= 0; i--)
                    {
                        if (String.IsNullOrEmpty(names[i]))
                            names.RemoveAt(i);
                    }
                    return names;
                }
            }
        }

        /// <summary>
        /// Gets all of the connection strings from the ini file
        /// </summary>
        /// <returns></returns>
        public List<KeyValuePair<string, string>> ReadAllConnectionStrings()
        {
            List<KeyValuePair<string, string>> entireStringList = new List<KeyValuePair<string, string>>();
            List<string> sectionNames = ReadSectionNames();
            // Each section becomes one entry whose value is the concatenation of all its key
            // values, in the order the API returns the keys.
            foreach (var section in sectionNames)
            {
                List<string> keyNames = ReadKeyNames(section);
                string sectionString = "";
                foreach (var keyName in keyNames)
                {
                    // Each stored line is read into a buffer of LineLengthLimit (100) characters;
                    // WriteConnectionString writes at most 80 characters plus two quotes, which
                    // fits.
                    byte[] bytes = new byte[LineLengthLimit];
                    int size = WindowsFunction.GetPrivateProfileString(section, keyName, "", bytes, bytes.Length, IniFilePath);
                    // The surrounding quotes written by WriteConnectionString are not part of the
                    // returned text, because GetPrivateProfileString strips them, so the chunks
                    // join back into the original string.
                    sectionString += System.Text.Encoding.Default.GetString(bytes, 0, size);
                }
                KeyValuePair<string, string> connectionString = new KeyValuePair<string, string>(section, sectionString);
                entireStringList.Add(connectionString);
            }
            return entireStringList;
        }
        /// <summary>
        /// This function will write connection string to a ini file.
        /// Connection string for already existing connection gets replaced by the new connection string
        /// </summary>
        /// <param name="connectionName"></param>
        /// <param name="connectionString"></param>
        public void WriteConnectionString(string connectionName, string connectionString)
        {
            int index = 1;
            // Any lines already stored for this connection are removed first, so a shorter
            // string leaves no old lines behind.
            WindowsFunction.WritePrivateProfileString(connectionName, null, null, IniFilePath);
            // A non-empty string is written as numbered 80-character chunks, each wrapped in
            // quotes so that leading or trailing spaces survive the INI round trip.
            if (!string.IsNullOrEmpty(connectionString))
            {
                foreach (string chunk in Split(connectionString, 80))
                {
                    string formattedStr = "\"" + chunk + "\"";
                    string keyName = keyValue + index.ToString("D4");
                    // Only keys up to the new chunk count are written; the section was emptied
                    // above, so no extra lines remain.
                    index++;
                    WindowsFunction.WritePrivateProfileString(connectionName, keyName, formattedStr, IniFilePath);
                }
            }
            else
            {
                // An empty string still writes one quoted key, so the section exists and reads
                // back as an empty value.
                string formattedStr = "\"" + connectionString + "\"";
                string keyName = keyValue + index.ToString("D4");
                WindowsFunction.WritePrivateProfileString(connectionName, keyName, formattedStr, IniFilePath);
            }
        }

        /// <summary>
        /// Reads the header section from ini file 
        /// </summary>
        public void ReadHeaderSection()
        {
            List<string> keyNames = ReadKeyNames("__Header__");
            string headerString = "";
            foreach (string keyName in keyNames)
            {
                byte[] bytes = new byte[LineLengthLimit];
                int size = WindowsFunction.GetPrivateProfileString("__Header__", keyName, "", bytes, bytes.Length, IniFilePath);
                headerString += System.Text.Encoding.Default.GetString(bytes, 0, size);
            }
            Header = new KeyValuePair<string, string>("__Header__", headerString);
        }
        /// <summary>
        /// Writes the header section to the ini file
        /// </summary>
        public void WriteHeaderSection()
        {
            WriteConnectionString(Header.Key, Header.Value);
        }
        /// <summary>
        /// Deletes all entries in the ini file
        /// </summary>
        public void ClearFileContents()
        {
            // Truncates the file to zero length; the ConnectionList and Header held in memory are
            // left unchanged.
            System.IO.File.WriteAllText(IniFilePath, "");
        }

    }
}
