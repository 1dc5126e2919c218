using System;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    internal static class Constants
    {
        public const string ALL_PROPERTY_LOADER_GROUP = "<AllPropertyLoaderGroup>";
        public const string ALL_SEQUENCES = "<AllSequences>";
        public const string ALL_SEQUENCES_WITH_SPACE = "<All Sequences>";
        public const string QUOTED_ALL_SEQUENCES = "\"<AllSequences>\"";
        public const string QUOTED_ALL_SEQUENCES_WITH_SPACE = "\"<All Sequences>\"";
        public const string CURRENT_SEQUENCE = "<CurrentSequence>";
        public const string CURRENT_SEQUENCE_WITH_SPACE = "<Current Sequence>";
        public const string QUOTED_CURRENT_SEQUENCE = "\"<CurrentSequence>\"";
        public const string QUOTED_CURRENT_SEQUENCE_WITH_SPACE = "\"<Current Sequence>\"";
    }

    internal static class PropertyLoaderConstants
    {
        public const string DEFAULT_GROUP = "Default Group";
    }

    /// <summary>
    /// Bits of the differ's options word, the same bits the file differ control passes.
    /// </summary>
    [Flags]
    internal enum DifferringOptions
    {
        doIdsMatter = 1,
        mergeTwoFilesIntoFirst = 2,
        dontExpandUnknownTypes = 4,
        compareTypes = 8
    }

    /// <summary>
    /// Filter words for the differ: no filter bits set, and the mask of the ignore and auto-resolve bits.
    /// </summary>
    internal enum DifferFilterOptions
    {
        diffNoChange = 0,
        buildOrIgnoreFlags = 0xFF0
    }

    /// <summary>
    /// The import preview options form has one tab page.
    /// </summary>
    internal enum ImportPreviewOptionTabs
    {
        optionsTab
    }
}
