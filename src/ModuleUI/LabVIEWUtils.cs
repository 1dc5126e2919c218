using System;
using System.Linq;
using System.Text.RegularExpressions;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.Interop.AdapterAPI;

namespace ModuleUI
{
    /// <summary>
    /// Static helpers that compare version strings of the configured code server against the
    /// minimums needed for class calls and property calls.
    /// </summary>
    public class LabVIEWUtils
    {
        private const string AUTO_DETECT = "AutoDetect";
        private static string MINIMUM_SUPPORTED_LVVERSION = "17.0.0";

        /// <summary>
        // Returns true if the LabVIEW version is greater than or equal to minimum required version from the method. false if not or if there is a check error.
        /// </summary>
        public static bool LVVersionIsMinimumVersionOrGreater(string lvVersionStr)
        {
            return LVVersionIsGivenVersionOrGreater(lvVersionStr, MINIMUM_SUPPORTED_LVVERSION);
        }

        /// <summary>
        // Returns true if the LabVIEW version is greater than or equal to 12.0. false if not or if there is a check error.
        /// </summary>
        public static bool LVVersionIs120OrGreater(string lvVersionStr)
        {
            return LVVersionIsGivenVersionOrGreater(lvVersionStr, "12.0");
        }

        /// <summary>
        // Returns true if the LabVIEW version is greater than or equal to 13.0. false if not or if there is a check error.
        /// </summary>
        public static bool LVVersionIs130OrGreater(string lvVersionStr)
        {
            return LVVersionIsGivenVersionOrGreater(lvVersionStr, "13.0");
        }

        /// <summary>
        /// Returns
        ///   true: if checkVersion is valid AND greater than  or equal to givenVersion.
        ///   false: if checkVersion is not valid OR less than givenVersion
        /// </summary>
        /// <param name="checkVersion">The potentially valid, LabVIEW version to check</param>
        /// <param name="givenVersion">The given LabVIEW version to check checkVersion against</param>
        /// <returns></returns>
        public static bool LVVersionIsGivenVersionOrGreater(string checkVersion, string givenVersion)
        {
            bool validVersions;
            // When either string fails to parse, LVVersionCompare returns 0, which alone would
            // read as "equal", so validVersions must also be checked.
            bool versionCheckSucceeded = (LVVersionCompare(checkVersion, givenVersion, out validVersions) >= 0);
            bool isConfiguredLVVersionGreaterOrEqualToGivenVersion = validVersions && versionCheckSucceeded;
            return isConfiguredLVVersionGreaterOrEqualToGivenVersion;
        }

        /// <summary>
        /// Does version1.CompareTo(version2)
        /// </summary>
        /// <param name="version1">First LabVIEW version string to check</param>
        /// <param name="version2">Second LabVIEW version string to check</param>
        /// <param name="validVersions">Set true if both versions parsed ok.</param>
        /// <returns> 0 if !validVersions else if Version1 > version2 -> 1,  version1 < version2 -> -1, or version1 == version2  -> 0</returns>
        public static int LVVersionCompare(string version1, string version2, out bool validVersions)
        {
            // The versions are compared field by field, major first. For example, "13.0" against
            // "12.5.3" returns 1 at the major step, and "17" against "17.0.0" returns 0 because
            // missing parts parse as 0.
            int major1;
            int minor1;
            int bugFix1;
            bool version1Valid = LabVIEWUtils.ParseLVVersionString(version1, out major1, out minor1, out bugFix1);

            int major2;
            int minor2;
            int bugFix2;
            bool version2Valid = LabVIEWUtils.ParseLVVersionString(version2, out major2, out minor2, out bugFix2);
            validVersions = version1Valid && version2Valid;
            int ret = 0;

            if (validVersions)
            {
                // Each test runs only while ret is still 0, so the first field that differs
                // decides the result and later fields are ignored.
                if (ret == 0 && major1 < major2)
                {
                    ret = -1;
                }
                if (ret == 0 && major1 > major2)
                {
                    ret = 1;
                }
                if (ret == 0 && minor1 < minor2)
                {
                    ret = -1;
                }
                if (ret == 0 && minor1 > minor2)
                {
                    ret = 1;
                }
                if (ret == 0 && bugFix1 < bugFix2)
                {
                    ret = -1;
                }
                if (ret == 0 && bugFix1 > bugFix2)
                {
                    ret = 1;
                }
            }
            return ret;
        }

        /// <summary>
        /// Overload for callers that only need major and minor. The bug-fix part is parsed and then
        /// dropped.
        /// </summary>
        public static bool ParseLVVersionString(string lvVersionStr, out int majorVer, out int minorVer)
        {
            int ignored;
            return ParseLVVersionString(lvVersionStr, out majorVer, out minorVer, out ignored);
        }

        public static bool ParseLVVersionString(string lvVersionStr, out int majorVer, out int minorVer, out int bugfixVer)
        {
            majorVer = 0;
            minorVer = 0;
            bugfixVer = 0;
            bool parsedOkay = false;

            // A null string throws here rather than returning false, so callers must pass a
            // non-null version.
            lvVersionStr = lvVersionStr.Trim();
            // The pattern is anchored only at the start, so trailing text is accepted. For
            // example, "24.2.2f1" parses as 24, 2 and 2, while "AutoDetect" or an empty string
            // does not match.
            Match match = Regex.Match(lvVersionStr, @"^(\d+)(?:\.(\d+))?(?:\.(\d+))?");
            parsedOkay = match.Success;
            try
            {
                // If the regex fails, all three outputs stay 0 and false is returned.
                if (parsedOkay)
                {
                    GroupCollection groups = match.Groups;
                    majorVer = Convert.ToInt32(groups[1].Value);
                    // Minor and bug-fix are optional in the pattern, so an unmatched group is
                    // empty and the value stays 0.
                    if (!String.IsNullOrEmpty(groups[2].Value))
                    {
                        minorVer = Convert.ToInt32(groups[2].Value);
                    }
                    if (!String.IsNullOrEmpty(groups[3].Value))
                    {
                        bugfixVer = Convert.ToInt32(groups[3].Value);
                    }
                }
            }
            catch (FormatException)
            {
                majorVer = 0;
                minorVer = 0;
                bugfixVer = 0;
                parsedOkay = false;
            }
            return parsedOkay;
        }

        /// <summary>
        /// Checks version for if we have minimum for using new classes EXEC_OBJ and EXEC_OBJ_METHOD.
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="lvAutoServerError">Set true if reading the configured LabVIEW server version fails because the LabVIEW server could not be reached, false on any other failure.</param>
        /// <returns>true if classes can be used for calls, false if the LabVIEW server with is is configured to not support this, or if there was an error trying to connect to the LabVIEW server. </returns>
        public static bool ConfiguredLVServerVersionSupportsClasses(Engine engine, ref bool lvAutoServerError)
        {
            // Both the class check and the property check read the version from the adapter
            // registered under the key "G Flexible VI Adapter".
            NationalInstruments.TestStand.Interop.API.IEngine comEngine = (NationalInstruments.TestStand.Interop.API.IEngine)engine;
            NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWAdapter lvAdapter = comEngine.GetAdapterByKeyName("G Flexible VI Adapter") as LabVIEWAdapter;
            try
            {
                string configuredVIServerVersion = lvAdapter.CurrentLabVIEWServerVersion; // Given at least 15.0 (or SR0), will return "AutoDetect" or the proper LV version such as "24.2.2". AutoDetect will be returned only if proper auto detect version and we can't check in a timely manner.
                // "AutoDetect" counts as supporting classes, because the real version could not be
                // read in time. The property-node check treats the same value the opposite way.
                if (string.Equals(configuredVIServerVersion, AUTO_DETECT, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
                else
                {
                    // NOTE: EXEC_OBJ needs 12.0+ caller version. So for the get and set property methods we can check for 13.0+, but
                    //       for exection for obj is runs as the same version as the class's VI, it just needs to know how to call it by
                    //       setting the runs-in-UI thread. If objects are not added yet we do not know what the class's version is until the project scan happens which we can't count on.
                    return LVVersionIs120OrGreater(configuredVIServerVersion);
                }
            }
            catch (Exception e)
            {
                // Report back to caller whether we failed to connect.
                lvAutoServerError = e is System.Runtime.InteropServices.COMException ex && ex.ErrorCode == -18001;
            }
            return false;
        }

        /// <summary>
        /// Checks version for if we have minimum for using get and set property Exec Class
        /// </summary>
        /// <param name="engine"></param>
        /// <param name="lvAutoServerError">Set true if reading the configured LabVIEW server version fails because the LabVIEW server could not be reached, false otherwise.</param>
        /// <returns>true if try to use Property node get and set call methods $%TS.SData.ViCall.NodeProperties, false if the LabVIEW server with is is configured to not support this, or if there was an error trying to connect to the LabVIEW server. </returns>
        public static bool ConfiguredLVServerVersionSupportsPropertyNode(Engine engine, ref bool lvAutoServerError)
        {
            // Unlike the class check, this method resets the flag before trying, so it is false on
            // every path that does not fail with -18001.
            lvAutoServerError = false;
            NationalInstruments.TestStand.Interop.AdapterAPI.LabVIEWAdapter lvAdapter = ((NationalInstruments.TestStand.Interop.API.IEngine)engine).GetAdapterByKeyName("G Flexible VI Adapter") as LabVIEWAdapter;
            try
            {
                string configuredVIServerVersion = lvAdapter.CurrentLabVIEWServerVersion; // Given at least 15.0+, will return "AutoDetect" or the proper LV version such as "24.2.2". AutoDetect will be returned only if proper auto detect version and we can't check in a timely manner.
                // "AutoDetect" returns false here, since property calls need at least 13.0 and
                // that cannot be confirmed without a real version.
                if (string.Equals(configuredVIServerVersion, AUTO_DETECT, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                else
                {
                    // NOTE: EXEC_OBJ needs 12.0+ caller version. So for the get and set property methods we can check for 13.0+, but
                    //       for exection for obj is runs as the same version as the class's VI, it just needs to know how to call it by
                    //       setting the runs-in-UI thread. If objects are not added yet we do not know what the class's version is until the project scan happens which we can't count on.
                    return LVVersionIs130OrGreater(configuredVIServerVersion);
                }
            }
            catch (Exception e)
            {
                // Report back to caller whether we failed to connect.
                lvAutoServerError = e is System.Runtime.InteropServices.COMException ex && ex.ErrorCode == -18001;
            }
            return false;
        }
    }
}
