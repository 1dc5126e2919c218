
namespace AnalyzerUI
{
    /// <summary>
    /// The list the Analyzer UI is currently showing: active, ignored, fixed messages or analyzed
    /// files.
    /// </summary>
    public enum DisplayMode
    {
        ShowingActiveMessages,
        ShowingMessagesIgnoredByProject,
        ShowingMessagesIgnoredBySequenceFile,
        ShowingFixedMessages,
        ShowingAnalyzedFiles
    }

    public delegate void ReplacedRuleSetDelegate();

    public enum SetLayoutOption
    {
        SetColumnLayoutOnly,
        SetColumnLayoutAndDisplayModes
    }

    /// <summary>
    /// Contract the host application implements so the Analyzer UI can navigate to message
    /// locations and edit sequence files.
    /// </summary>
    public interface IAnalyzerHostApplication
    {
        /// <summary>
        /// Called when user selects a message item in the Analyzer UI.
        /// <param name="locations">A set of LocationItem objects that specify the file, expression, etc. that relates to the analyzer message</param>
        /// </summary>
        void GotoAnalyzerMessageLocations(NationalInstruments.TestStand.Interop.API.Locations locations);

        /// <summary>
        /// When false, the Analyzer UI should not call the open or prepare-to-edit members below.
        /// </summary>
        bool CanEditSequenceFiles { get; }

        /// <summary>
        /// Opens a sequence file and prepares it for editing, including creating an undo item so the next modification can be undone.
        /// This method is expected to call AnalyzerUI.PromptUserToOverwriteIfMachineNameMismatched.
        /// </summary>
        /// <param name="sequenceFilePath">Full path to sequence file to be opened</param>
        /// <param name="undoItemDescription">Description given to new undo item that is created</param>
        /// <param name="undoItemCreator">Passed along to EndEdit</param>
        /// <returns>
        ///   null - sequence file did not need to be opened on behalf of the Analyzer UI. It was already open.
        ///   ITSFileHolder - sequence file was opened, host is ready to edit it on behalf of the Analyzer UI.
        ///   </returns>
        NationalInstruments.TestStand.SeqEdit.Support.ITSFileHolder OpenAndPrepareToEditSequenceFile(string sequenceFilePath, string undoItemDescription, out NationalInstruments.TestStand.Interop.API.UndoItemCreator undoItemCreator);

        /// <summary>
        /// Prepares a sequence file for editing, including creating an undo item so the next modification can be undone.
        /// This method is expected to call AnalyzerUI.PromptUserToOverwriteIfMachineNameMismatched.
        /// </summary>
        /// <param name="sequenceFileHolder">Holder of the sequence file to be edited</param>
        /// <param name="undoItemDescription">Description given to new undo item that is created</param>
        /// <param name="undoItemCreator">Passed along to EndEdit</param>
        /// <returns>True if OK</returns>
        bool PrepareToEditSequenceFile(NationalInstruments.TestStand.SeqEdit.Support.ITSFileHolder sequenceFileHolder, string undoItemDescription, out NationalInstruments.TestStand.Interop.API.UndoItemCreator undoItemCreator);

        /// <summary>
        /// Host should call sequenceFile.EndEdit and resume normal behavior - this was called right after PrepareToEditSequenceFile.
        /// </summary>
        /// <param name="undoItemCreator">The value returned by PrepareToEditSequenceFile, or OpenAndPrepareToEditSequenceFile</param>
        void EndEditToSequenceFile(NationalInstruments.TestStand.SeqEdit.Support.ITSFileHolder sequenceFileHolder, NationalInstruments.TestStand.Interop.API.UndoItemCreator undoItemCreator);
    }

    /// <summary>
    /// Represents the reason for failure to open an analysis project.
    /// </summary>
    public enum OpenProjectFailReason
    {
        /// <summary>
        /// None is the zero value, so a default-initialized reason means no failure.
        /// </summary>
        None,
        UserCanceled,
        ReadError
    }
}
