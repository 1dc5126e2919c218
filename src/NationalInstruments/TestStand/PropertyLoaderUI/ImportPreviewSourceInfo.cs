using System;
using System.Linq;
using NationalInstruments.TestStand.Interop.API;
using NationalInstruments.TestStand.TSUtils;
using Engine2 = NationalInstruments.TestStand.Interop.API.Engine2;
using Sequence2 = NationalInstruments.TestStand.Interop.API.Sequence2;
using SequenceContext = NationalInstruments.TestStand.Interop.API.SequenceContext;
using System.IO;

namespace NationalInstruments.TestStand.PropertyLoaderUI
{
    /// <summary>
    /// Represents information about the Plugin.
    /// </summary>
    public class ImportPreviewSourceInfo : IDisposable
    {
        #region Properties

        /// <summary>
        /// Gets or sets if all data from source should be imported   
        /// </summary>
        public bool ImportAllDataFromSource { get; set; }

        /// <summary>
        /// Gets or sets the name of unique step identifier lookup in PropertyLoader sources
        /// </summary>
        public string StepUniqueIdLookup { get; set; }

        /// <summary>
        /// Indicates whether to import to related executions.
        /// </summary>
        public bool ImportToRelatedExecutions { get; set; }

        /// <summary>
        /// Gets or sets the value that indicates which action to perform if the property is not present in Source sequence
        /// </summary>
        public long PropertyNotPresentInSouceAction { get; set; }

        /// <summary>
        /// Gets or sets the value that indicates which action to perform if the property is not present in the destination
        /// </summary>
        public long PropertyNotPresentInDestinationAction { get; set; }

        /// <summary>
        /// Gets or sets the name of sequence active in sequence file in source.
        /// </summary>
        public string TargetSequenceName { get; set; }

        /// <summary>
        /// Gets or sets the Plugin Options
        /// </summary>
        public PropertyObject PluginSpecificOptions { get; set; }

        /// <summary>
        /// Gets or sets the SequenceContext
        /// </summary>
        public SequenceContext SequenceContext { get; set; }

        /// <summary>
        /// Gets or sets the source location
        /// </summary>
        public string SourceLocation { get; set; }

        /// <summary>
        /// Gets or sets the alias location
        /// </summary>
        public string AliasLocation { get; set; }

        /// <summary>
        /// Gets or sets indicate is alias being used
        /// </summary>
        public bool UseAlias { get; set; }

        /// <summary>
        /// Gets or sets the Plugin ID
        /// </summary>
        public string PluginId { get; set; }

        /// <summary>
        /// Gets or sets the Plugin Format
        /// </summary>
        public string PluginFormat { get; set; }

        /// <summary>
        /// Gets or sets the Plugin Name
        /// </summary>
        public string PluginName { get; set; }

        /// <summary>
        /// Gets or sets the Group FProperty Object
        /// </summary>
        public PropertyObject GroupPropertyObject { get; set; }

        /// <summary>
        /// Gets or sets the source name
        /// </summary>
        public string SourceName { get; set; }

        /// <summary>
        /// Gets or sets the Sequence File.
        /// </summary>
        public SequenceFile TargetSequenceFile { get; set; }
        #endregion
        #region Constants
        /// <summary>
        /// Name of the bool property "AllDataInSource" in PropertyLoader/Sources
        /// </summary>
        public const string ImportAllDataInSourcePathLookup
                   = "Options.CommonOptions.ImportAllDataInSource";


        /// <summary>
        /// Name of the bool property "ExpandToRelatedExecutions" in PropertyLoader/Sources
        /// </summary>
        public const string ExpandToRelatedExecutionsLookup
                   = "Options.CommonOptions.ExpandToRelatedExecutions";

        /// <summary>
        /// Name of the String property "Sequence File" in PropertyLoader/Sources
        /// </summary>
        public const string SelectedSequenceLookup
             = "Options.CommonOptions.SequenceFile.Sequence";

        /// <summary>
        /// Name of the number property "PropertiesMissingInSource" in PropertyLoader/Sources
        /// </summary>
        public const string PropertyNotPresentInSourceLookup
            = "Options.CommonOptions.PropertiesMissingInSourceAction";

        /// <summary>
        /// Name of the number property "PropertiesMissingInDestination" in PropertyLoader/Sources
        /// </summary>
        public const string PropertyNotPresentInSequenceLookup
            = "Options.CommonOptions.PropertiesMissingInDestinationAction";

        /// <summary>
        /// Name of the bool property "UseCurrentFile" in PropertyLoader/Sources
        /// </summary>
        public const string UseCurrentFileLookup
            = "Options.CommonOptions.SequenceFile.UseCurrentFile";

        /// <summary>
        /// Name of the string property "Comment" in PropertyLoader/Sources
        /// </summary>
        public const string SourceDescriptionLookup = "Comment";

        /// <summary>
        /// Name of the string property "FilePath" in PropertyLoader/Sources
        /// </summary>
        public const string SequenceFilePathLookup
             = "Options.CommonOptions.SequenceFile.SequenceFilePath";
        /// <summary>
        /// Constant for the file path lookup value to use for the current Sequence File
        /// </summary>
        public const string CurrentSequenceFile1 = "<CurrentSequenceFile>";
        /// <summary>
        /// Constant for the file path to use for the current Sequence File
        /// </summary>
        public const string CurrentSequenceFile2 = "<Current Sequence File>";
        /// <summary>
        /// Name of the bool property "Sources" in PropertyLoader
        /// </summary>
        public const string PropertyLoaderSourcesLookup = "PropertyLoaderSources";

        /// <summary>
        /// Name of the string object "AliasLocation" in PropertyLoader/Sources
        /// </summary>
        public const string AliasLocationLookup
            = "Options.CommonOptions.Source.AliasLocation";

        /// <summary>
        /// Name of the string object "SourceLocation" in PropertyLoader/Sources
        /// </summary>
        public const string SourceLocationLookup
            = "Options.CommonOptions.Source.Location";

        /// <summary>
        /// Name of the bool object "UseAlias" in PropertyLoader/Sources
        /// </summary>
        public const string UseAliasLookup
            = "Options.CommonOptions.Source.UseAlias";

        /// <summary>
        /// Name of the string object "StepUniqueId" in PropertyLoader/Sources
        /// </summary>
        public const string StepUniqueID = "Options.CommonOptions.StepUniqueIdLookup";

        /// <summary>
        /// Name of the string object "PluginSpecific" in PropertyLoader/Sources
        /// </summary>
        public const string PluginSpecificOptionsLookup
            = "Options.PluginSpecific";

        /// <summary>
        /// Name of the property object "PropertyLoaderGroups" in PropertyLoader/Sources
        /// </summary>
        public const string PropertyLoaderGroupsLookup
            = "Options.CommonOptions.SequenceFile.PropertyLoaderGroups";

        /// <summary>
        /// Name of the string property "PluginId" in PropertyLoader/Sources
        /// </summary>
        public const string PluginIDLookup
            = "PluginId";

        /// <summary>
        /// Name of the string property "PluginName" in PropertyLoader/Sources
        /// </summary>
        public const string PluginNameLookup
            = "PluginName";

        /// <summary>
        /// Name of the string object "PluginFormat" in PropertyLoader/Sources
        /// </summary>
        public const string PluginFormatLookup
            = "Format";
        #endregion
        #region Public Methods
        /// <summary>
        /// ImportPreviewSourceInfo Constructor
        /// </summary>
        public ImportPreviewSourceInfo()
        {
            //Initialize the preview source info object
            ImportAllDataFromSource = false;
            // Empty strings rather than null let later callers pass these values to TestStand
            // lookups and string checks without null tests.
            StepUniqueIdLookup = "";
            PluginSpecificOptions = null;
            ImportToRelatedExecutions = false;
            PropertyNotPresentInDestinationAction = 0;
            PropertyNotPresentInSouceAction = 0;
            TargetSequenceName = "";
            SequenceContext = null;
            SourceLocation = "";
            AliasLocation = "";
            // Alias use defaults to on until the source object says otherwise.
            UseAlias = true;
            PluginId = "";
            GroupPropertyObject = null;
            SourceName = "";
            TargetSequenceFile = null;
        }

        /// <summary>
        /// ImportPreviewSourceInfo Constructor
        /// </summary>
        /// <param name="propertyLoaderSourceObject">Source Property Object</param>
        /// <param name="sequenceContext">Context of sequence in which the source is added.</param>
        public ImportPreviewSourceInfo(PropertyObject propertyLoaderSourceObject, SequenceContext sequenceContext)
        {
            //Initialize the preview source info object
            ImportAllDataFromSource = false;
            StepUniqueIdLookup = "";
            PluginSpecificOptions = null;
            ImportToRelatedExecutions = false;
            PropertyNotPresentInDestinationAction = 0;
            PropertyNotPresentInSouceAction = 0;
            TargetSequenceName = "";
            // The context is stored before anything is read, because Dispose later needs its
            // Engine to release a file opened here.
            SequenceContext = sequenceContext;
            SourceLocation = "";
            AliasLocation = "";
            UseAlias = true;
            PluginId = "";
            GroupPropertyObject = null;
            SourceName = "";
            TargetSequenceFile = null;
            
            // Every read below uses PropOption.NoOptions, so a missing property under the common
            // options raises an error instead of yielding a default.
            ImportAllDataFromSource = propertyLoaderSourceObject.GetValBoolean(ImportAllDataInSourcePathLookup, PropOption.NoOptions);
            // The step identifier lookup is read as a property object and then its own value taken
            // with an empty lookup string.
            StepUniqueIdLookup = propertyLoaderSourceObject.GetPropertyObject(StepUniqueID, PropOption.NoOptions).GetValString("", PropOption.NoOptions);

            // Plugin-specific options are optional; when absent the property stays null and
            // callers must allow for that.
            if (propertyLoaderSourceObject.Exists(PluginSpecificOptionsLookup, PropOption.NoOptions))
            {
                PluginSpecificOptions = propertyLoaderSourceObject.GetPropertyObject(PluginSpecificOptionsLookup, PropOption.NoOptions);
            }
            ImportToRelatedExecutions = propertyLoaderSourceObject.GetValBoolean(ExpandToRelatedExecutionsLookup, PropOption.NoOptions);
            // The actions are stored as TestStand numbers, which are doubles, and are truncated to
            // long here.
            PropertyNotPresentInDestinationAction = (long)propertyLoaderSourceObject.GetValNumber(PropertyNotPresentInSequenceLookup, PropOption.NoOptions);
            PropertyNotPresentInSouceAction = (long)propertyLoaderSourceObject.GetValNumber(PropertyNotPresentInSourceLookup, PropOption.NoOptions);
            TargetSequenceName = propertyLoaderSourceObject.GetValString(SelectedSequenceLookup, PropOption.NoOptions);
            // Only non-empty text is evaluated, since an empty expression has nothing to expand
            // and evaluating it could fail.
            if (!string.IsNullOrEmpty(TargetSequenceName))
            {
                // The stored name may be an expression, so it is evaluated in the calling context
                // to get the actual sequence name.
                TargetSequenceName = sequenceContext.AsPropertyObject().EvaluateEx(TargetSequenceName, 2).GetValString("", 197112);
            }
            SourceLocation = propertyLoaderSourceObject.GetValString(SourceLocationLookup, PropOption.NoOptions);
            if (!string.IsNullOrEmpty(SourceLocation))
            {
                SourceLocation = sequenceContext.AsPropertyObject().EvaluateEx(SourceLocation, 2).GetValString("", 197112);
            }
            // The target file is resolved after the source location and before the alias, and it
            // may set the release flag used by Dispose.
            TargetSequenceFile = GetTargetSequenceFile(propertyLoaderSourceObject, sequenceContext);

            AliasLocation = propertyLoaderSourceObject.GetValString(AliasLocationLookup, PropOption.NoOptions);
            if (!string.IsNullOrEmpty(AliasLocation))
            {
                AliasLocation = sequenceContext.AsPropertyObject().EvaluateEx(AliasLocation, 2).GetValString("", 197112);
            }
            UseAlias = propertyLoaderSourceObject.GetValBoolean(UseAliasLookup, PropOption.NoOptions);
            PluginId = propertyLoaderSourceObject.GetValString(PluginIDLookup, PropOption.NoOptions);
            PluginName = propertyLoaderSourceObject.GetValString(PluginNameLookup, PropOption.NoOptions);
            PluginFormat = propertyLoaderSourceObject.GetValString(PluginFormatLookup, PropOption.NoOptions);
            GroupPropertyObject = propertyLoaderSourceObject.GetPropertyObject(PropertyLoaderGroupsLookup, PropOption.NoOptions);
            // The source's own property name serves as its display name, not a stored option.
            SourceName = propertyLoaderSourceObject.Name;
        }

        /// <summary>
        /// Returns the sequence file the import writes to, either the caller's current file or one
        /// loaded from a path, which may then be released in Dispose.
        /// </summary>
        private SequenceFile GetTargetSequenceFile(PropertyObject propertyLoaderSourceObject, SequenceContext sequenceContext)
        {
            SequenceFile targetSequenceFile = null;
            // With the current-file option set, the stored path is ignored and the context's own
            // file is used without loading anything.
            if (propertyLoaderSourceObject.GetValBoolean(UseCurrentFileLookup, PropOption.NoOptions))
            {
                targetSequenceFile = sequenceContext.SequenceFile;
            }
            else
            {
                string sourceFilePath = propertyLoaderSourceObject.GetValString(SequenceFilePathLookup, PropOption.NoOptions);
                if (!string.IsNullOrEmpty(sourceFilePath))
                {
                    sourceFilePath = sequenceContext.AsPropertyObject().EvaluateEx(
                        sourceFilePath,
                        2)
                        .GetValString("", 197112);
                }
                // The path may hold either spelling of the current-file placeholder, compared
                // without case, and it selects the context's file as well.
                if (MiscUtil.StringEqualsIgnoreCase(sourceFilePath, CurrentSequenceFile1) ||
                    MiscUtil.StringEqualsIgnoreCase(sourceFilePath, CurrentSequenceFile2))
                {
                    targetSequenceFile = sequenceContext.SequenceFile;
                }
                else
                {
                    // A path that does not exist as given is searched for in the workspace and
                    // sequence file search lists, relative to the current file, and the user may
                    // be prompted.
                    if (!File.Exists(sourceFilePath))
                    {
                        string abstractFilePath;
                        bool foundCaseInvariant;
                        if (sequenceContext.Engine.FindFile(sourceFilePath, out abstractFilePath, out foundCaseInvariant,
                                FindFilePromptOptions.FindFilePromptIfNotFound,
                                FindFileSearchListOptions.FindFileWorkspaceSearchList | FindFileSearchListOptions.FindFileSequenceFileSearchList,
                                false,
                                sequenceContext.SequenceFile))
                        {
                            // The path is only replaced when the search succeeds; otherwise the
                            // original path is handed to GetSequenceFileEx, which then reports the
                            // failure.
                            sourceFilePath = abstractFilePath;
                        }
                    }
                    // Type conflicts while loading are resolved by renaming and loading the
                    // incoming types rather than stopping the load.
                    targetSequenceFile = sequenceContext.Engine.GetSequenceFileEx(sourceFilePath, 16,
                        TypeConflictHandlerTypes.RenameAndLoadTypeConflictHandler);
                    // Only a file loaded here is marked for release; the context's current file
                    // belongs to the caller and must not be released.
                    mShouldReleaseSequenceFile = true;
                }
            }
            return targetSequenceFile;

        }

        #endregion

        #region Public Methods

        bool mShouldReleaseSequenceFile = false;

        /// <summary>
        /// Dispose the sequence file.
        /// </summary>
        public void Dispose()
        {
            // The managed release happens here; there is no finalizer, so a caller that never
            // disposes keeps the loaded file held by the engine.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Implements IDisposable pattern.</summary>
        /// <param name="disposing">True if called from IDispose.Dispose.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Both checks matter: the flag keeps the caller's current file from being
                // released, and the null check skips a file already released.
                if (mShouldReleaseSequenceFile && TargetSequenceFile != null)
                {
                    SequenceContext.Engine.ReleaseSequenceFileEx(TargetSequenceFile, 0);
                }
                // Clearing the reference makes a second Dispose call do nothing instead of
                // releasing the same file twice.
                TargetSequenceFile = null;
            }
        }
    }
    #endregion
}
