/*
 * Converts between plain text and quoted, backslash-escaped expression strings, and evaluates
 * expressions against a sequence context without altering values. The two evaluators differ only
 * in what they return when evaluation throws or yields null.
 */
using TS = NationalInstruments.TestStand.Interop.API;

using System; 
namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    public class StringUtility
    {
       /// <summary>
       /// Backslashes are doubled before quotes are escaped, so the backslash added for a quote is
       /// not doubled again; a\b"c becomes "a\\b\"c".
       /// </summary>
       public static string EscapeString(string text)
        {
            text = text.Replace(@"\", @"\\");
            text = text.Replace(@"""", @"\""");
            return @"""" + text + @"""";
        }

       public static string EvaluateStringWithEmptyWhenError(string text, TS.SequenceContext context)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            try
            {
                TS.PropertyObject evaluatedProperty = context.AsPropertyObject().EvaluateEx(text, (int)TS.EvaluationOptions.EvalOption_DoNotAlterValues);
                // On a null result or any exception this version returns an empty string, whereas
                // EvaluateString returns the original text.
                return evaluatedProperty != null ? evaluatedProperty.GetValString("", 0) : "";
            }
            catch (Exception)
            {
                return "";
            }

        }

        public static string EvaluateString(string text, TS.SequenceContext context)
        {
            if (string.IsNullOrEmpty(text))
                return "";
            try
            {
                TS.PropertyObject evaluatedProperty = context.AsPropertyObject().EvaluateEx(text, (int)TS.EvaluationOptions.EvalOption_DoNotAlterValues);
                return evaluatedProperty != null ? evaluatedProperty.GetValString("", 0) : text;
            }
            catch (Exception)
            {
                return text;
            }

        }

        public static string StripEscapedString(string escapedString)
        {
            if (string.IsNullOrEmpty(escapedString) || escapedString.Equals("\"\""))
            {
                return "";
            }

            string s = escapedString.Substring(1);
            // Drops the first and last characters, then unescapes backslashes before quotes;
            // "a\\b\"c" gives back a\b"c.
            return s.Remove(s.Length - 1).Replace(@"\\", @"\").Replace(@"\""", @"""");
        }
    }
}
