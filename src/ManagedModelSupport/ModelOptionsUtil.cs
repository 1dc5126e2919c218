/*
 * Supplies helpers for model options handling: resource-string lookup with a fallback, a localized
 * error box built on that lookup, legacy options file paths in the TestStand configuration
 * directory, and classification of a bare file name. The file names the two path helpers build are
 * among those GetModelOptionsFileType recognizes.
 */
using System;
using NationalInstruments.TestStand.Interop.API;
using System.Windows.Forms;
using System.IO;

namespace ManagedModelSupport
{
    public static class ModelOptionsUtil
    {
        /// <summary>
        /// Mutable static field: assigning it changes the category for every later lookup through
        /// the three-argument Translate, including both lookups in ShowErrorMessageBox.
        /// </summary>
        public static String DEFAULT_TRANSLATE_CATEGORY = "CONFIGURATION_SELECTOR";
        public static String Translate(Engine engine, String symbol, params string[] args) {
            // The symbol doubles as the fallback, so an unknown key returns its own text, which
            // still goes through string.Format; e.g. "Cannot read {0}" with ["a.ini"] gives
            // "Cannot read a.ini".
            var returnValue = Translate(engine, symbol, DEFAULT_TRANSLATE_CATEGORY, symbol);
            return string.Format(returnValue, args);
        }

        public static String Translate(Engine engine, String symbol, String category, String valueIfNotFound) {
            object isFound = false;
            var translatedValue = engine.GetResourceString(category, symbol, valueIfNotFound, out isFound);
            // The found flag arrives boxed through an object out parameter; when it is false, the
            // caller's fallback is returned instead of translatedValue.
            if (!(Boolean)isFound) {
                return valueIfNotFound;
            } else {
                return translatedValue;
            }
        }

        /// <summary>
        /// Uses TestStand Model configuration's localized error message box
        /// </summary>
        /// <param name="engine">TestStand engine</param>
        /// <param name="errorMessage">error message string to check in key table</param>
        /// <param name="args">optional arguments to further insert/format dynamic values within the string</param>
        public static DialogResult ShowErrorMessageBox(Engine engine, String errorMessage, params string[] args) {
            if (engine == null) {
                throw new ArgumentNullException("engine");
            }
            if (errorMessage == null) {
                throw new ArgumentNullException("errorMessage");
            }
            var formattedErrorMessage = ModelOptionsUtil.Translate(engine, errorMessage, args);
            var caption = ModelOptionsUtil.Translate(engine, "MODEL_CONFIGURATION_MIGRATION_TOOL");
            return System.Windows.Forms.MessageBox.Show(formattedErrorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static String GetLegacyReportOptionsFilePath(Engine engine) {
            return Path.Combine(engine.GetTestStandPath(TestStandPaths.TestStandPath_Config), "TestStandModelReportOptions.ini");
        }

        public static String GetLegacyDatabaseOptionsFilePath(Engine engine, Version tsVersion) {
            var fileName = String.Empty;
            // Versions equal to or newer than TestStand2012Version get the schemas file name, and
            // older ones get the options file name.
            if (tsVersion >= ConfigurationHelper.TestStand2012Version) {
                fileName = "TestStandDatabaseSchemas.ini";
            } else {
                fileName = "TestStandDatabaseOptions.ini";
            }
            return Path.Combine(engine.GetTestStandPath(TestStandPaths.TestStandPath_Config), fileName);
        }

        /// <summary>
        /// Exact, case-sensitive match on the whole string, so a full path or a differently cased
        /// name falls to NOT_MODEL_OPTIONS_FILE.
        /// </summary>
        public static ModelOptionsFileType GetModelOptionsFileType(String fileName) {
            switch (fileName) {
                case "TestStandDatabaseOptions.ini":
                case "TestStandDatabaseSchemas.ini":
                    return ModelOptionsFileType.DATABASE_OPTIONS;
                case "TestStandModelReportOptions.ini":
                    return ModelOptionsFileType.REPORT_OPTIONS;
                case "ResultProcessing.cfg":
                    return ModelOptionsFileType.RESULT_PROCESSING_OPTIONS;
                case "Addons.cfg":
                    return ModelOptionsFileType.ADDONS_OPTIONS;
                default:
                    return ModelOptionsFileType.NOT_MODEL_OPTIONS_FILE;
            }
        }
    }
}
