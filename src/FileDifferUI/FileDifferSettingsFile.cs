using NationalInstruments.TestStand.Interop.API;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;

namespace FileDifferUI
{
    /// <summary>
    /// The settings file used for the Sequence File Differ
    /// </summary>
    public class FileDifferSettingsFile
    {
        //The max size of the file dialog directory history list that we let happen.
        private const int MaxFileDialogDirHistorySize = 12;
        //The default arguments for the external differ
        public const string ExternalDiffToolDefaultArguments = "%1 %2";
        //The default arguments for the external merge app.
        public const string ExternalMergeToolDefaultArguments = "%b %1 %2 %r";
        //Used for getting and setting the settings file.
        private Engine mEngine;
        //The property object that represents the filediffer settings data
        private PropertyObject mSettingsData;
        /// <summary>
        /// This object owns the path, format and data tree that Read and Write use. mSettingsData
        /// ends up attached under its Data as "Settings".
        /// </summary>
        private PropertyObjectFile mPropertyObjectFile;

        //The following are the settings variables with the default values commented next to them.
        //These are the paths used by the file diffuse in case this is the first time its been run.
        public bool AllowEditingOfReadOnlyFiles//true
        {
            // All getters read with option 0. They rely on InitializeDefaultSettings having
            // inserted every key, and on mSettingsData not being null.
            get { return mSettingsData.GetValBoolean("AllowEditingOfReadOnlyFiles", 0); }
            set { mSettingsData.SetValBoolean("AllowEditingOfReadOnlyFiles", 0, value); Write(); }
        }///When comparing locked sequence files, allow the process to temporily unlock the files for comparison. If the files are locked in visual sourcesafe, this will not work.

        public bool RequireStepIdsToMatch//false
        {
            get { return mSettingsData.GetValBoolean("RequireStepIdsToMatch", 0); }
            set { mSettingsData.SetValBoolean("RequireStepIdsToMatch", 0, value); Write(); }
        }///Set to true if steps do not match if they do not have the same step id. Setting this to false means that steps can match based solely on the "relativelocation(a,b,etc)" values. Setting this to true is useful when you want to do a three way merge compare and do not want any of the steps to match.

        public bool AutomaticTypeMerging//true
        {
            get { return mSettingsData.GetValBoolean("AutomaticTypeMerging", 0); }
            set { mSettingsData.SetValBoolean("AutomaticTypeMerging", 0, value); Write(); }
        }///Set to true to have the sequence merging process do an automatic type merging without user intervention. Setting this to false will allow the process to end up in a situation where it is waiting for user input to do the type merging.

        public bool LoadProcessModel//true
        {
            get { return mSettingsData.GetValBoolean("LoadProcessModel", 0); }
            set { mSettingsData.SetValBoolean("LoadProcessModel", 0, value); Write(); }
        }///Set to true to have the file differ load the process model before comparing a sequence file. Setting this to false means that all type (enums, clusters etc..) will be loaded as numbers and not text. This eliminates a lot of the "enum label not defined" errors and dialogs when comparing process model enums that exist in the file but not in the testsocket.indexes. Setting this to true turns off the automatic type merging options since the test sequence does not know about the types.

        public bool LoadTypePalettes//true
        {
            get { return mSettingsData.GetValBoolean("LoadTypePalettes", 0); }
            set { mSettingsData.SetValBoolean("LoadTypePalettes", 0, value); Write(); }
        }///Set to true to have the file differ load the type palettes files (.ini paths) of the sequence file being differ'ed. This means that the process may attempt to load the ini paths of both sequence files being diff'ed, and the ini paths of both sequence files' parents as well. Setting this to false means that the file differ should not load the type palettes files.

        public AllowAutomaticTypeConflictResolutionOptions AllowAutoTypeConflictResolveOption//Display Only Conflicts Requiring Manual Resolution
        {
            // The stored number is cast straight to the enum, so the stored value must match an
            // enum member's numeric value. The default inserted is 1.
            get { return (AllowAutomaticTypeConflictResolutionOptions)mSettingsData.GetValNumber("AllowAutoTypeConflictResolveOption", 0); }
            set { mSettingsData.SetValNumber("AllowAutoTypeConflictResolveOption", 0, (int)value); Write(); }
        }///How much resolution the user needs to manage from the process - Resolve nothing automatically but prompt the user with everything: allow false. Ignore all the conflicts: allow true. Only show the ones the engine says the user needs to be aware of: allow true. 

        public int FilterOptions//6
        {
            get { return (int)mSettingsData.GetValNumber("FilterOptions", 0); }
            set { mSettingsData.SetValNumber("FilterOptions", 0, value); Write(); }
        }

        public bool ShowFiles//true
        {
            get { return mSettingsData.GetValBoolean("ShowFiles", 0); }
            set { mSettingsData.SetValBoolean("ShowFiles", 0, value); Write(); }
        }///True to show the context panes when the tool starts for the first time. False to hide the context panes when the tool starts for the first time.

        public bool ShowFilters//true
        {
            get { return mSettingsData.GetValBoolean("ShowFilters", 0); }
            set { mSettingsData.SetValBoolean("ShowFilters", 0, value); Write(); }
        }

        public bool ShowRawPropertyNames//false
        {
            get { return mSettingsData.GetValBoolean("ShowRawPropertyNames", 0); }
            set { mSettingsData.SetValBoolean("ShowRawPropertyNames", 0, value); Write(); }
        }///True to show the "raw" name of the differences. False to show a "friendly" name of the differences. The "raw" name is what will be displayed if the static sequence file is opened in an editor like notepad. The "friendly" name is designed to make it easier to read the differences in human readable terms.

        public bool OpenDiffReportAfterGeneratingIt//false
        {
            get { return mSettingsData.GetValBoolean("OpenDiffReportAfterGeneratingIt", 0); }
            set { mSettingsData.SetValBoolean("OpenDiffReportAfterGeneratingIt", 0, value); Write(); }
        }///True to have the differ automatically open the HTML difference report after it is generated. False to just generate the report and stop.

        public bool IncludeValuesInPropertyNames//true
        {
            get { return mSettingsData.GetValBoolean("IncludeValuesInPropertyNames", 0); }
            set { mSettingsData.SetValBoolean("IncludeValuesInPropertyNames", 0, value); Write(); }
        }///True to show property names that have changed with the value (This is available when using a single file, two file, or wysiwig compare window). False to not show the values.

        public bool TreatFirstFileAsBaseForTwoWay//true
        {
            get { return mSettingsData.GetValBoolean("TreatFirstFileAsBaseForTwoWay", 0); }
            set { mSettingsData.SetValBoolean("TreatFirstFileAsBaseForTwoWay", 0, value); Write(); }
        }///True to treat the first file in a two way merge as the base file. This help shows the changes made to the first file if they are not common in both files. False to treat them like two files with no ancestor.

        public bool DontChangeFontColorWhenExpanding//true
        {
            get { return mSettingsData.GetValBoolean("DontChangeFontColorWhenExpanding", 0); }
            set { mSettingsData.SetValBoolean("DontChangeFontColorWhenExpanding", 0, value); Write(); }
        }///If in two file or three file compare mode, when expanding a node in the tree that has changes and is not a step, the font color of the node changes to the color for the file the changes are from. Setting this to true will stop that from happening, and keep the normal font color for the node.

        public string BaseFileStartingDir//""
        {
            get { return mSettingsData.GetValString("BaseFileStartingDir", 0); }
            set { mSettingsData.SetValString("BaseFileStartingDir", 0, value); Write(); }
        }///The default directory for the file dialog when user hasn't loaded one yet.

        public string File1StartingDir//""
        {
            get { return mSettingsData.GetValString("File1StartingDir", 0); }
            set { mSettingsData.SetValString("File1StartingDir", 0, value); Write(); }
        }///The default directory for the file dialog when user hasn't loaded one yet.

        public string File2StartingDir//""
        {
            get { return mSettingsData.GetValString("File2StartingDir", 0); }
            set { mSettingsData.SetValString("File2StartingDir", 0, value); Write(); }
        }///The default directory for the file dialog when user hasn't loaded one yet.

        public string MergedFileStartingDir//""
        {
            get { return mSettingsData.GetValString("MergedFileStartingDir", 0); }
            set { mSettingsData.SetValString("MergedFileStartingDir", 0, value); Write(); }
        }///The default directory for the file dialog when user hasn't loaded one yet.

        /// <summary>
        /// The getter returns a fresh copy. Changing the returned array does not change the
        /// settings until the whole array is assigned back through the setter.
        /// </summary>
        public string[] FileDialogDirHistory//Defaults as list of what's in engine with elements trimmed at 12.
        {
            get
            {
                //Create the return value besed on the number of elements the array has
                PropertyObject dirHistoryArray = mSettingsData.GetPropertyObject("FileDialogDirHistory", 0);
                string[] returnVal = new string[dirHistoryArray.GetNumElements()];

                //Iterate over all the elements in the array to grab the value.
                for (int i = 0; i < returnVal.Length; i++)
                {
                    returnVal[i] = dirHistoryArray.GetValStringByOffset(i, 0);
                }

                return returnVal;
            }

            //When setting the value based on a value of type string array
            set
            {

                //Convert the array to a list
                List<String> dirHistoryList = new List<string>(value);

                //Resize it to MaxFileDialogDirHistorySize once we receive more than MaxFileDialogDirHistorySize
                if (dirHistoryList.Count > MaxFileDialogDirHistorySize)
                {
                    ResizeFileDialogDirHistoryList(dirHistoryList);
                }


                //Clear and recreate the property object array
                PropertyObject dirHistoryArray = mSettingsData.GetPropertyObject("FileDialogDirHistory", 0);
                // Shrinking to zero before setting the new count ensures no element from a longer
                // previous history is left behind.
                dirHistoryArray.SetNumElements(0, 0);
                dirHistoryArray.SetNumElements(dirHistoryList.Count, 0);

                //Populate the array with the given list
                for (int i = 0; i < dirHistoryList.Count; i++)
                {
                    dirHistoryArray.SetValStringByOffset(i, 0, dirHistoryList[i]);
                }

                //Set the setting
                mSettingsData.SetPropertyObject("FileDialogDirHistory", 0, dirHistoryArray);
                Write();
            }
        }

        //The default background colors for the three files (For comparing and merging colors of the diff tree)
        public System.Drawing.Color BaseFileDefaultBackgroundColor
        {
            get { return System.Drawing.Color.FromArgb(255, 203, 151); }
        }

        public System.Drawing.Color File1DefaultBackgroundColor
        {
            get { return System.Drawing.Color.FromArgb(194, 224, 224); }
        }

        public System.Drawing.Color File2DefaultBackgroundColor
        {
            get { return System.Drawing.Color.FromArgb(255, 214, 193); }
        }

        public System.Drawing.Color MergedFileDefaultBackgroundColor
        {
            get { return System.Drawing.Color.FromArgb(224, 254, 156); }
        }

        //The current background colors for the three files (For comparing and merging colors of the diff tree)
        public int BaseFileBackgroundColor
        {
            get { return (int)mSettingsData.GetValNumber("BaseFileBackgroundColor", 0); }
            set { mSettingsData.SetValNumber("BaseFileBackgroundColor", 0, value); Write(); }
        }

        public int File1BackgroundColor
        {
            get { return (int)mSettingsData.GetValNumber("File1BackgroundColor", 0); }
            set { mSettingsData.SetValNumber("File1BackgroundColor", 0, value); Write(); }
        }

        public int File2BackgroundColor
        {
            get { return (int)mSettingsData.GetValNumber("File2BackgroundColor", 0); }
            set { mSettingsData.SetValNumber("File2BackgroundColor", 0, value); Write(); }
        }

        public int MergedFileBackgroundColor
        {
            get { return (int)mSettingsData.GetValNumber("MergedFileBackgroundColor", 0); }
            set { mSettingsData.SetValNumber("MergedFileBackgroundColor", 0, value); Write(); }
        }

        //External Differ app settings
        public bool UseExternalDifferApp//false
        {
            get { return mSettingsData.GetValBoolean("UseExternalDifferApp", 0); }
            set { mSettingsData.SetValBoolean("UseExternalDifferApp", 0, value); Write(); }
        }///True to use an external differ app location with the given arguments. The arguments are on how we execute the differ program.

        public string ExternalDifferAppLocation//""
        {
            get { return mSettingsData.GetValString("ExternalDifferAppLocation", 0); }
            set { mSettingsData.SetValString("ExternalDifferAppLocation", 0, value); Write(); }
        }///The location of the differ application to run. Include the full path to application and the executable itself. Example, "c:\folder\folder\prgram.exe"

        public string ExternalDifferAppArguments//"%1 %2"
        {
            get { return mSettingsData.GetValString("ExternalDifferAppArguments", 0); }
            set { mSettingsData.SetValString("ExternalDifferAppArguments", 0, value); Write(); }
        }///Arguments to run the differ program on the base sequence file and the new sequence file we want diffed.

        public bool UseExternalMergeApp//false
        {
            get { return mSettingsData.GetValBoolean("UseExternalMergeApp", 0); }
            set { mSettingsData.SetValBoolean("UseExternalMergeApp", 0, value); Write(); }
        }///True to use an external merge app location with the given arguments. The arguments are on how we execute the merge program for a three way merge.

        public string ExternalMergeAppLocation//""
        {
            get { return mSettingsData.GetValString("ExternalMergeAppLocation", 0); }
            set { mSettingsData.SetValString("ExternalMergeAppLocation", 0, value); Write(); }
        }///The location of the merge application to run. Include the full path to application and the executable itself.

        public string ExternalMergeAppArguments//"%b %1 %2 %r"
        {
            get { return mSettingsData.GetValString("ExternalMergeAppArguments", 0); }
            set { mSettingsData.SetValString("ExternalMergeAppArguments", 0, value); Write(); }
        }///Arguments to run the merge program on the base sequence file, the new file 1 sequence file we want diffed, the new file 2 sequence file we want diffed, and the output merged sequence file path.

        //Window size and state of the main form
        public System.Drawing.Size AppSize
        {
            get
            {
                int y = (int)mSettingsData.GetValNumber("AppSize.Height", 0);
                int x = (int)mSettingsData.GetValNumber("AppSize.Width", 0);
                return new System.Drawing.Size(x, y);
            }
            set
            {
                mSettingsData.SetValNumber("AppSize.Height", 0, value.Height);
                mSettingsData.SetValNumber("AppSize.Width", 0, value.Width);
                Write();
            }
        }


        public bool AppMaximized
        {
            get { return mSettingsData.GetValBoolean("AppMaximized", 0); }
            set { mSettingsData.SetValBoolean("AppMaximized", 0, value); Write(); }
        }

        //Differences and filter window splitter position
        public int DiffsAndFilterSplitterPosition
        {
            get { return (int)mSettingsData.GetValNumber("DiffsAndFilterSplitterPosition", 0); }
            set { mSettingsData.SetValNumber("DiffsAndFilterSplitterPosition", 0, value); Write(); }
        }

        //Differences and files window splitter position
        public int DiffsAndFilesSplitterPosition
        {
            get { return (int)mSettingsData.GetValNumber("DiffsAndFilesSplitterPosition", 0); }
            set { mSettingsData.SetValNumber("DiffsAndFilesSplitterPosition", 0, value); Write(); }
        }

        //Custom Value Dialog window sizes.
        //Size of the window when we are performing a two file diff
        public System.Drawing.Size TwoFilesCustomValueDialogSize
        {
            get
            {
                int y = (int)mSettingsData.GetValNumber("CustomValueDlgSize.TwoFileDiff.Height", 0);
                int x = (int)mSettingsData.GetValNumber("CustomValueDlgSize.TwoFileDiff.Width", 0);
                return new System.Drawing.Size(x, y);
            }
            set
            {
                mSettingsData.SetValNumber("CustomValueDlgSize.TwoFileDiff.Height", 0, value.Height);
                mSettingsData.SetValNumber("CustomValueDlgSize.TwoFileDiff.Width", 0, value.Width);
                Write();
            }
        }
        //Size of the window when we are performing a three file diff
        public System.Drawing.Size ThreeFilesCustomValueDialogSize
        {
            get
            {
                int y = (int)mSettingsData.GetValNumber("CustomValueDlgSize.ThreeFileDiff.Height", 0);
                int x = (int)mSettingsData.GetValNumber("CustomValueDlgSize.ThreeFileDiff.Width", 0);
                return new System.Drawing.Size(x, y);
            }
            set
            {
                mSettingsData.SetValNumber("CustomValueDlgSize.ThreeFileDiff.Height", 0, value.Height);
                mSettingsData.SetValNumber("CustomValueDlgSize.ThreeFileDiff.Width", 0, value.Width);
                Write();
            }
        }

        //Report Dialog window sizes.
        //Size of the window when we are performing a two file diff
        public System.Drawing.Size TwoFilesReportOptionsDialogSize
        {
            get
            {
                int y = (int)mSettingsData.GetValNumber("ReportOptionsDlgSize.TwoFileDiff.Height", 0);
                int x = (int)mSettingsData.GetValNumber("ReportOptionsDlgSize.TwoFileDiff.Width", 0);
                return new System.Drawing.Size(x, y);
            }
            set
            {
                mSettingsData.SetValNumber("ReportOptionsDlgSize.TwoFileDiff.Height", 0, value.Height);
                mSettingsData.SetValNumber("ReportOptionsDlgSize.TwoFileDiff.Width", 0, value.Width);
                Write();
            }
        }
        //Size of the window when we are performing a three file diff
        public System.Drawing.Size ThreeFilesReportOptionsDialogSize
        {
            get
            {
                int y = (int)mSettingsData.GetValNumber("ReportOptionsDlgSize.ThreeFileDiff.Height", 0);
                int x = (int)mSettingsData.GetValNumber("ReportOptionsDlgSize.ThreeFileDiff.Width", 0);
                return new System.Drawing.Size(x, y);
            }
            set
            {
                mSettingsData.SetValNumber("ReportOptionsDlgSize.ThreeFileDiff.Height", 0, value.Height);
                mSettingsData.SetValNumber("ReportOptionsDlgSize.ThreeFileDiff.Width", 0, value.Width);
                Write();
            }
        }

        //Starting column widths for the Files pane
        public int FilenameColumnWidth
        {
            get { return (int)mSettingsData.GetValNumber("FilesColumnWidths.FilenameWidth", 0); }
            set { mSettingsData.SetValNumber("FilesColumnWidths.FilenameWidth", 0, value); Write(); }
        }

        public int ValueChangesColumnWidth
        {
            get { return (int)mSettingsData.GetValNumber("FilesColumnWidths.ValueChangesWidth", 0); }
            set { mSettingsData.SetValNumber("FilesColumnWidths.ValueChangesWidth", 0, value); Write(); }
        }

        public int InsertionsColumnWidth
        {
            get { return (int)mSettingsData.GetValNumber("FilesColumnWidths.InsertionsWidth", 0); }
            set { mSettingsData.SetValNumber("FilesColumnWidths.InsertionsWidth", 0, value); Write(); }
        }

        public int DeletionsColumnWidth
        {
            get { return (int)mSettingsData.GetValNumber("FilesColumnWidths.DeletionsWidth", 0); }
            set { mSettingsData.SetValNumber("FilesColumnWidths.DeletionsWidth", 0, value); Write(); }
        }

        /// <summary>
        /// Both the getter and the default use this one field, so the key name cannot drift between
        /// them.
        /// </summary>
        string IgnoredChangesColumnWidthPropertyName = "FilesColumnWidths.IgnoredChangesWidth";
        public int IgnoredChangesColumnWidth
        {
            get { return (int)mSettingsData.GetValNumber(IgnoredChangesColumnWidthPropertyName, 0); }
            set { mSettingsData.SetValNumber(IgnoredChangesColumnWidthPropertyName, 0, value); Write(); }
        }

        public int FileFormatVerColumnWidth
        {
            get { return (int)mSettingsData.GetValNumber("FilesColumnWidths.FileFormatVerWidth", 0); }
            set { mSettingsData.SetValNumber("FilesColumnWidths.FileFormatVerWidth", 0, value); Write(); }
        }

        //Starting column widths for a two file difference tree.
        public int TwoFilesItemColumnWidth
        {
            get { return (int)mSettingsData.GetValNumber("DifferencesColumnWidths.TwoFileDiff.ItemWidth", 0); }
            set { mSettingsData.SetValNumber("DifferencesColumnWidths.TwoFileDiff.ItemWidth", 0, value); Write(); }
        }

        public int TwoFilesFile1ColumnWidth
        {
            get { return (int)mSettingsData.GetValNumber("DifferencesColumnWidths.TwoFileDiff.File1Width", 0); }
            set { mSettingsData.SetValNumber("DifferencesColumnWidths.TwoFileDiff.File1Width", 0, value); Write(); }
        }

        public int TwoFilesFile2ColumnWidth
        {
            get { return (int)mSettingsData.GetValNumber("DifferencesColumnWidths.TwoFileDiff.File2Width", 0); }
            set { mSettingsData.SetValNumber("DifferencesColumnWidths.TwoFileDiff.File2Width", 0, value); Write(); }
        }

        //Starting column widths for a three file difference tree.
        public int ThreeFilesItemColumnWidth
        {
            get { return (int)mSettingsData.GetValNumber("DifferencesColumnWidths.ThreeFileDiff.ItemWidth", 0); }
            set { mSettingsData.SetValNumber("DifferencesColumnWidths.ThreeFileDiff.ItemWidth", 0, value); Write(); }
        }

        public int ThreeFilesBaseColumnWidth
        {
            get { return (int)mSettingsData.GetValNumber("DifferencesColumnWidths.ThreeFileDiff.BaseWidth", 0); }
            set { mSettingsData.SetValNumber("DifferencesColumnWidths.ThreeFileDiff.BaseWidth", 0, value); Write(); }
        }

        public int ThreeFilesFile1ColumnWidth
        {
            get { return (int)mSettingsData.GetValNumber("DifferencesColumnWidths.ThreeFileDiff.File1Width", 0); }
            set { mSettingsData.SetValNumber("DifferencesColumnWidths.ThreeFileDiff.File1Width", 0, value); Write(); }
        }

        public int ThreeFilesFile2ColumnWidth
        {
            get { return (int)mSettingsData.GetValNumber("DifferencesColumnWidths.ThreeFileDiff.File2Width", 0); }
            set { mSettingsData.SetValNumber("DifferencesColumnWidths.ThreeFileDiff.File2Width", 0, value); Write(); }
        }

        public int ThreeFilesMergedColumnWidth
        {
            get { return (int)mSettingsData.GetValNumber("DifferencesColumnWidths.ThreeFileDiff.MergedWidth", 0); }
            set { mSettingsData.SetValNumber("DifferencesColumnWidths.ThreeFileDiff.MergedWidth", 0, value); Write(); }
        }

        public System.Drawing.Size SelectFilesDialogSize
        {
            get
            {
                int y = (int)mSettingsData.GetValNumber("SelectFilesDlgSize.Height", 0);
                int x = (int)mSettingsData.GetValNumber("SelectFilesDlgSize.Width", 0);
                return new System.Drawing.Size(x, y);
            }
            set
            {
                mSettingsData.SetValNumber("SelectFilesDlgSize.Height", 0, value.Height);
                mSettingsData.SetValNumber("SelectFilesDlgSize.Width", 0, value.Width);
                Write();
            }
        }

        /// <summary>
        /// Sets up the file object, then, holding the shared mutex, either creates the settings
        /// file with defaults or loads the existing one. The same named mutex is acquired again
        /// inside Write and Read by this thread. That works because a Windows mutex can be acquired
        /// again by the thread that already owns it, and each WaitOne is paired with its own
        /// ReleaseMutex.
        /// </summary>
        public FileDifferSettingsFile(Engine engine, string settingsFilePath)
        {
            mEngine = engine;

            mPropertyObjectFile = engine.NewPropertyObjectFile(PropertyObjectFileTypes.PropertyObjectFileType_Properties);
            mPropertyObjectFile.ContentType = "FileDifferSettings";
            mPropertyObjectFile.FileTypeDescription = "";
            mPropertyObjectFile.FileWritingFormat = FileWritingFormats.FileWritingFormat_XML;
            mPropertyObjectFile.Path = settingsFilePath;
            mPropertyObjectFile.Version = "1.0";
            //Let's start by making sure the file exists, or create it if it doesn't.
            using (Mutex diffSettingsMutex = new Mutex(false, "NationalInstrumentsTestStandFileDifferReadWriteSettingsMutex"))
            {
                // Other processes running the differ use the same named mutex. Holding it here
                // keeps the existence check and the create or read together, so another process
                // cannot create or rewrite the file in between.
                diffSettingsMutex.WaitOne();
                try
                {
                    //Check to see if the file doesn't exist, if it doesn't we create it.
                    if (!File.Exists(settingsFilePath))
                    {
                        //The write function sees that because mSettingsData is null it will initialize the default settings, but only when opening of the filediffer process or by deleting the settings file.
                        Write();
                    }
                    else //Otherwise we read it in
                    {
                        // If ReadFile reports failure, mSettingsData stays null. The next Write
                        // then falls back to building defaults.
                        Read();
                    }
                }
                finally
                {
                    diffSettingsMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Reloads the file under the shared mutex, then merges defaults into whatever was loaded.
        /// Any key that an older settings file lacks is added without touching the stored values.
        /// </summary>
        public void Read()
        {
            using (Mutex diffSettingsMutex = new Mutex(false, "NationalInstrumentsTestStandFileDifferReadWriteSettingsMutex"))
            {
                diffSettingsMutex.WaitOne();
                try
                {
                    // A type conflict while importing aborts the read rather than prompting. On
                    // failure the previously held settings data is left as it was.
                    if (mPropertyObjectFile.ReadFile(TypeConflictHandlerTypes.AbortFileImportTypeConflictHandlerType))
                    {
                        // Option 1 inserts the "Settings" container if the file lacks it, so the
                        // default merge always has a target.
                        mSettingsData = mPropertyObjectFile.Data.GetPropertyObject("Settings", 1);
                        InitializeDefaultSettings();
                    }
                }
                finally
                {
                    diffSettingsMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Every property setter calls this, so each single change rewrites the whole XML file
        /// under the shared mutex. Setting several properties in a row means several full writes.
        /// </summary>
        public void Write()
        {
            //If the settings data is null, then initialize it before writing to file.
            if (mSettingsData == null)
            {
                InitializeDefaultSettings();
            }

            //Write the file
            using (Mutex diffSettingsMutex = new Mutex(false, "NationalInstrumentsTestStandFileDifferReadWriteSettingsMutex"))
            {
                diffSettingsMutex.WaitOne();
                try
                {
                    mPropertyObjectFile.WriteFile(WriteFileFormat.CurrentVersion);
                }
                finally
                {
                    diffSettingsMutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Called after every successful Read and on first creation. Every default uses option 5,
        /// which inserts the value only if it is missing and leaves it alone if it exists. Values
        /// the user already saved therefore survive, and only absent keys get their default. Adding
        /// a new setting means adding its default here, or older files will not have the key and
        /// the getter will fail.
        /// </summary>
        private void InitializeDefaultSettings()
        {
            //Check to see if the settings data has not been yet created. This would only happen if we were opening the filediffer for the first time
            if (mSettingsData == null)
            {
                //Create the new property object as a cluster based on if it doesn't already exist. 
                mSettingsData = mEngine.NewPropertyObject(PropertyValueTypes.PropValType_Container, false, "", 0);
            }

            mSettingsData.SetValBoolean("AllowEditingOfReadOnlyFiles", 5, true);
            mSettingsData.SetValBoolean("RequireStepIdsToMatch", 5, false);
            mSettingsData.SetValBoolean("AutomaticTypeMerging", 5, true);
            mSettingsData.SetValBoolean("LoadTypePalettes", 5, true);
            mSettingsData.SetValBoolean("LoadProcessModel", 5, true);
            mSettingsData.SetValNumber("AllowAutoTypeConflictResolveOption", 5, 1);
            mSettingsData.SetValNumber("FilterOptions", 5, 6);
            mSettingsData.SetValBoolean("ShowFiles", 5, true);
            mSettingsData.SetValBoolean("ShowFilters", 5, true);
            mSettingsData.SetValBoolean("ShowRawPropertyNames", 5, false);
            mSettingsData.SetValBoolean("OpenDiffReportAfterGeneratingIt", 5, false);
            mSettingsData.SetValBoolean("IncludeValuesInPropertyNames", 5, true);
            mSettingsData.SetValBoolean("TreatFirstFileAsBaseForTwoWay", 5, true);
            // Colors are kept as the signed ARGB integer from ToArgb. An opaque color such as
            // FromArgb(255, 203, 151) has alpha 0xFF, so the stored value is 0xFFFFCB97, which is
            // negative as an int. The getters cast the stored number back to int, and
            // Color.FromArgb(int) turns it back into the same color.
            mSettingsData.SetValNumber("BaseFileBackgroundColor", 5, BaseFileDefaultBackgroundColor.ToArgb());
            mSettingsData.SetValNumber("File1BackgroundColor", 5, File1DefaultBackgroundColor.ToArgb());
            mSettingsData.SetValNumber("File2BackgroundColor", 5, File2DefaultBackgroundColor.ToArgb());
            mSettingsData.SetValNumber("MergedFileBackgroundColor", 5, MergedFileDefaultBackgroundColor.ToArgb());
            mSettingsData.SetValBoolean("UseExternalDifferApp", 5, false);
            mSettingsData.SetValString("ExternalDifferAppLocation", 5, "");
            mSettingsData.SetValString("ExternalDifferAppArguments", 5, ExternalDiffToolDefaultArguments);
            mSettingsData.SetValBoolean("UseExternalMergeApp", 5, false);
            mSettingsData.SetValString("ExternalMergeAppLocation", 5, "");
            mSettingsData.SetValString("ExternalMergeAppArguments", 5, ExternalMergeToolDefaultArguments);
            // Height and width are separate numeric entries under "AppSize". Size getters read
            // them back as (width, height), even though height is read first.
            mSettingsData.SetValNumber("AppSize.Height", 5, 768);
            mSettingsData.SetValNumber("AppSize.Width", 5, 1024);
            mSettingsData.SetValBoolean("AppMaximized", 5, false);
            mSettingsData.SetValNumber("DiffsAndFilterSplitterPosition", 5, 757);
            mSettingsData.SetValNumber("DiffsAndFilesSplitterPosition", 5, 115);
            mSettingsData.SetValNumber("CustomValueDlgSize.TwoFileDiff.Height", 5, 440);
            mSettingsData.SetValNumber("CustomValueDlgSize.TwoFileDiff.Width", 5, 590);
            mSettingsData.SetValNumber("CustomValueDlgSize.ThreeFileDiff.Height", 5, 440);
            mSettingsData.SetValNumber("CustomValueDlgSize.ThreeFileDiff.Width", 5, 590);
            mSettingsData.SetValNumber("ReportOptionsDlgSize.TwoFileDiff.Height", 5, 362);
            mSettingsData.SetValNumber("ReportOptionsDlgSize.TwoFileDiff.Width", 5, 544);
            mSettingsData.SetValNumber("ReportOptionsDlgSize.ThreeFileDiff.Height", 5, 503);
            mSettingsData.SetValNumber("ReportOptionsDlgSize.ThreeFileDiff.Width", 5, 544);
            mSettingsData.SetValNumber("FilesColumnWidths.FilenameWidth", 5, 400);
            mSettingsData.SetValNumber("FilesColumnWidths.ValueChangesWidth", 5, 68);
            mSettingsData.SetValNumber("FilesColumnWidths.InsertionsWidth", 5, 68);
            mSettingsData.SetValNumber("FilesColumnWidths.DeletionsWidth", 5, 68);
            mSettingsData.SetValNumber(IgnoredChangesColumnWidthPropertyName, 5, 110);
            mSettingsData.SetValNumber("FilesColumnWidths.FileFormatVerWidth", 5, 120);
            mSettingsData.SetValNumber("DifferencesColumnWidths.TwoFileDiff.ItemWidth", 5, 256);
            mSettingsData.SetValNumber("DifferencesColumnWidths.TwoFileDiff.File1Width", 5, 275);
            mSettingsData.SetValNumber("DifferencesColumnWidths.TwoFileDiff.File2Width", 5, 275);
            mSettingsData.SetValNumber("DifferencesColumnWidths.ThreeFileDiff.ItemWidth", 5, 200);
            mSettingsData.SetValNumber("DifferencesColumnWidths.ThreeFileDiff.BaseWidth", 5, 151);
            mSettingsData.SetValNumber("DifferencesColumnWidths.ThreeFileDiff.File1Width", 5, 151);
            mSettingsData.SetValNumber("DifferencesColumnWidths.ThreeFileDiff.File2Width", 5, 152);
            mSettingsData.SetValNumber("DifferencesColumnWidths.ThreeFileDiff.MergedWidth", 5, 152);
            mSettingsData.SetValNumber("SelectFilesDlgSize.Height", 5, 311);
            mSettingsData.SetValNumber("SelectFilesDlgSize.Width", 5, 621);

            mSettingsData.SetValString("BaseFileStartingDir", 5, "");
            mSettingsData.SetValString("File1StartingDir", 5, "");
            mSettingsData.SetValString("File2StartingDir", 5, "");
            mSettingsData.SetValString("MergedFileStartingDir", 5, "");

            //Create the file dialog directory history if it doesn't exist
            //This may have already been created and if so, we don't need to create it.
            //We also add what's in the default engine list to this list if the list needs to be resized to 12. 
            //Set the default size for this array to initially be what's currently in the engine
            if (!mSettingsData.Exists("FileDialogDirHistory", 0))
            {
                // The third argument true creates the value as an array of strings, which the
                // history getter and setter index by offset.
                mSettingsData.SetPropertyObject("FileDialogDirHistory", 5, mEngine.NewPropertyObject(PropertyValueTypes.PropValType_String, true, "", 0));
            }

            //Add the default history list. 
            AppendDefaultHistoryList();

            // This default is set after the history merge. Because of option 5, that order only
            // affects which keys are inserted first, not the resulting values.
            mSettingsData.SetValBoolean("DontChangeFontColorWhenExpanding", 5, true);

            // Attaches the cluster to the file's data under "Settings", so WriteFile saves it.
            // Option 5 leaves an existing "Settings" object untouched, which is the case after a
            // Read.
            mPropertyObjectFile.Data.SetPropertyObject("Settings", 5, mSettingsData);
        }

        /// <summary>
        /// Merges the stored history with the engine's current list. Stored entries keep their
        /// order and come first. Engine entries are appended only if they are not already present,
        /// using an exact, case-sensitive string match. For example, stored [A, B] and engine [B,
        /// C] give [A, B, C].
        /// </summary>
        private void AppendDefaultHistoryList()
        {
            //Grab all the existing items in the current settings
            PropertyObject dirHistoryArray = mSettingsData.GetPropertyObject("FileDialogDirHistory", 0);
            List<String> dirHistoryList = new List<string>(dirHistoryArray.GetNumElements());
            for (int i = 0; i < dirHistoryArray.GetNumElements(); i++)
            {
                dirHistoryList.Add(dirHistoryArray.GetValStringByOffset(i, 0));
            }

            //Next grab the default values in the engine list
            string[] defaultHistoryEngineList = mEngine.FileDialogDirHistoryList;
            for (int i = 0; i < defaultHistoryEngineList.Length; i++)
            {
                //If the item doesn't exist in the existing settings list, let's add it
                if (!dirHistoryList.Contains(defaultHistoryEngineList[i]))
                {
                    dirHistoryList.Add(defaultHistoryEngineList[i]);
                }
            }
            //Resize it to MaxFileDialogDirHistorySize once we receive more than MaxFileDialogDirHistorySize
            if (dirHistoryList.Count > MaxFileDialogDirHistorySize)
            {
                ResizeFileDialogDirHistoryList(dirHistoryList);
            }

            //Resize the array to 0 so there won't be any extra element nor elements
            dirHistoryArray.SetNumElements(0, 0);
            dirHistoryArray.SetNumElements(dirHistoryList.Count, 0);

            //Populate the array with the given list
            for (int i = 0; i < dirHistoryList.Count; i++)
            {
                dirHistoryArray.SetValStringByOffset(i, 0, dirHistoryList[i]);
            }
        }

        //This function assumes that this directory history list is almost complete and has the "TestStand Sequence Files" and the "TestSequence Sequence Editor Files" directories in there.
        private void ResizeFileDialogDirHistoryList(List<string> dirHistoryList)
        {
            // Both offsets stay -1 unless the matching directory is in the list. The loop keeps
            // overwriting them, so each one ends up holding the last index where its directory
            // appears.
            int firstSequenceFilesOffset = -1; //assume -1 is not found
            int firstSequenceFileEditorOffset = -1;
            string sequenceFilesDir = mEngine.GetTestStandPath(TestStandPaths.TestStandPath_SequenceFiles);
            string sequenceFileEditorFilesDir = mEngine.GetTestStandPath(TestStandPaths.TestStandPath_TSUIFolder);

            //Find the existance of sequenceFilesDir and sequenceFileEditorFilesDir in the dirHistoryList
            for (int i = 0; i < dirHistoryList.Count; i++)
            {
                // The UI-folder comparison runs first. If both TestStand paths were the same
                // string, a matching entry would count only as the UI folder.
                if (sequenceFileEditorFilesDir == dirHistoryList[i])
                {
                    firstSequenceFileEditorOffset = i;
                }
                else if (sequenceFilesDir == dirHistoryList[i])
                {
                    firstSequenceFilesOffset = i;
                }
            }

            //A path only counts as found if it is within the first MaxFileDialogDirHistorySize elements.
            bool firstSequenceFileEditorFound = firstSequenceFileEditorOffset != -1 && firstSequenceFileEditorOffset <= (MaxFileDialogDirHistorySize - 1);//12 means at offset 11
            bool firstSequenceFilesFound = firstSequenceFilesOffset != -1 && firstSequenceFilesOffset <= (MaxFileDialogDirHistorySize - 1);

            // Both directories are written into slots 10 and 11 when neither survives the trim.
            // They are also both written there when only one of them is kept but it sits at slot
            // 11. In that case slot 11 would be overwritten, so both are placed as a pair.
            // Example: with 15 entries, where the sequence files folder is at 11 and the UI folder
            // is at 13, the result ends with [..., UI folder, sequence files folder].
            if ((!firstSequenceFileEditorFound && !firstSequenceFilesFound) || (!firstSequenceFileEditorFound && firstSequenceFilesOffset == (MaxFileDialogDirHistorySize - 1)) || (!firstSequenceFilesFound && firstSequenceFileEditorOffset == (MaxFileDialogDirHistorySize - 1)))
            {
                //Insert the two folders with SequenceFileEditorFiles preceding SequenceFiles
                dirHistoryList[MaxFileDialogDirHistorySize - 2] = sequenceFileEditorFilesDir;
                dirHistoryList[MaxFileDialogDirHistorySize - 1] = sequenceFilesDir;
            }
            else if (!firstSequenceFileEditorFound && firstSequenceFilesFound)
            {
                //We only insert SequenceFileEditorFiles dir
                dirHistoryList[MaxFileDialogDirHistorySize - 1] = sequenceFileEditorFilesDir;
            }
            else if (!firstSequenceFilesFound && firstSequenceFileEditorFound)
            {
                //We only insert SequenceFiles dir
                dirHistoryList[MaxFileDialogDirHistorySize - 1] = sequenceFilesDir;
            }

            //Trim the array so we have MaxFileDialogDirHistorySize elements exactly
            dirHistoryList.RemoveRange(MaxFileDialogDirHistorySize, dirHistoryList.Count - MaxFileDialogDirHistorySize);
        }

    }
}
