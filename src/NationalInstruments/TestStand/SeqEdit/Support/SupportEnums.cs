using System;

namespace NationalInstruments.TestStand.SeqEdit.Support
{
    /// <summary>
    /// Kinds of messages that can be displayed to the user.
    /// </summary>
    public enum MessageType : int
    {
        /// <summary>
        /// Default is an alias of None, so the two cannot be told apart once stored.
        /// </summary>
        None = 0,
        Information = 1,
        Error = 2,
        Warning = 3,
        Default = None
    }

    /// <summary>
    /// Kinds of numeric values that a numeric control accepts.
    /// </summary>
    public enum NumericType : int
    {
        /// <summary>
        /// Values are stored as explicit numbers, so existing entries must never be renumbered.
        /// </summary>
        NonNegativeInteger = 0,
        Integer = 1,
        FloatingPoint = 2,
        NonNegativeFloatingPoint = 3,
        Int64 = 4,
        UInt64 = 5
    }

    /// <summary>
    /// Flags that select which parameters are included.
    /// </summary>
    [Flags]
    public enum ParameterFilter : int
    {
        /// <summary>
        /// These are bit flags, so values must be combined with OR. Default has the value 28, which
        /// is 4 + 8 + 16, and so it includes neither In nor Out.
        /// </summary>
        None = 0,
        In = 1,
        Out = 2,
        StepResults = 4,
        ObjectReferences = 8,
        NonClonableObjects = 16,
        Default = StepResults | ObjectReferences | NonClonableObjects
    }

    /// <summary>
    /// Flags that describe how views are refreshed.
    /// </summary>
    [Flags]
    public enum RefreshInfoFlags : uint
    {
        /// <summary>
        /// The flags are powers of two and can be combined; None (kNoFlags) is the empty set.
        /// </summary>
        None = 0u, kNoFlags = 0u,
        ValueChangeOnly = 1u,
        ForceRefresh = 2u,
        ExecutionStatusChange = 4u,
        VariablesViewOnly = 8u,
        RefreshWindowsUIMessage = 16u,
        RefreshToolbar = 32u
    }

    /// <summary>
    /// Flags that describe how a modified file is reloaded from disk.
    /// </summary>
    [Flags]
    public enum ReloadOptions : int
    {
        /// <summary>
        /// ReloadDocIfModified | ReloadContainedFiles has the value 3 and requests both kinds of
        /// reload.
        /// </summary>
        None = 0,
        ReloadDocIfModified = 1,
        ReloadContainedFiles = 2
    }

    /// <summary>
    /// Kinds of edits made as part of a series.
    /// </summary>
    public enum SeriesEditType : int
    {
        /// <summary>
        /// SingleValueChange is 0 and therefore the default value of an uninitialized field.
        /// </summary>
        SingleValueChange = 0,
        MultipleChanges = 1
    }

    /// <summary>
    /// Properties of an unmapped argument value.
    /// </summary>
    public enum UnmappedArgumentValueProperty : int
    {
        /// <summary>
        /// Name, Type and Value select the column or field of an unmapped argument.
        /// </summary>
        Name = 0,
        Type = 1,
        Value = 2
    }
}
