/*
 * Fixed column ids for the selection and name columns, 1 and 2.
 */
namespace AnalyzerUI.RuleEditor
{
    internal static class ImportExportDragonColumn
    {
        public const int Selected = 1;
        public const int Name = 2;
    }
}
