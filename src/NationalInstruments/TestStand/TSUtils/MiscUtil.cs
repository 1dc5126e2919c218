namespace NationalInstruments.TestStand.TSUtils
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using API = NationalInstruments.TestStand.Interop.API;
    using System.IO;
    using System.Windows.Forms;
    using System.Windows.Forms.VisualStyles;
    using System.Drawing;
    using System.Globalization;
    using System.Security;
    using System.Runtime.InteropServices;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Runtime.Serialization;
    using NationalInstruments.TestStand.Interop.UI;
    using NationalInstruments.TestStand.Interop.API;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using NationalInstruments.TestStand.SeqEdit.Support;
    using System.Text.RegularExpressions;

    using System.Security.Cryptography;

    using Microsoft.Win32;
    using Infragistics.Win;

    public sealed class MiscUtil
    {
        //==============================================================================================================
        // ********** Constants

        private const string ACTION_TYPE_SUFFIX = "_action";
        private const string TEST_TYPE_SUFFIX = "_test";

        // Error code reported when an undo operation cannot be performed.
        private const int UNABLE_TO_UNDO_ERROR_CODE = -17351;

        // Property option that permits compatible type changes.
        private const int PERMIT_COMPATIBLE_TYPE_CHANGES = 0x00400000;

        // Clone options used to clone objects together with their attributes.
        private const int CLONE_VIRTUAL_AND_ATTRIBUTES = 0x28000000;

        /// <summary>
        /// These strings name the clipboard and drag-drop formats. Data is matched by this exact
        /// text, so writers and readers of a format must keep it identical.
        /// </summary>
        public const string StepCopyFormat = "SeqEditor Step Binary";
        public const string NewStepCopyFormat = "SeqEditor New Step Binary";
        public const string SequenceCopyFormat = "SeqEditor Sequence Binary";
        public const string VariableFormat = "SeqEditor Variable Binary";
        public const string VariableWatchFormat = "SeqEditor Variable Watch Binary";
        public const string TemplateFormat = "SeqEditor Template Binary";

        // Clip board format
        public const string ProfileFormat = "Profile Binary";

        // Instrument Configuration Drag Drop Format
        public const string InstrumentConfigurationFormat = "Instrument Configuration Binary";

        // Sweep Loop Clipboard Drag Drop Format
        public const string ParametricSweepFormat = "Parameteric Sweep Binary";

        public const string BooleanTrueString = "True";
        public const string BooleanFalseString = "False";

        public const string UnsignedInteger64ConstantSuffix = "ui64";
        public const string SignedInteger64ConstantSuffix = "i64";


        // Constants of Registry Key for Sweep Loop Context Menu's Export to Excel Option
        public const string SweepLoopTableShowTestVectors = "SweepLoopTableShowTestVectors";
        public const string SweepLoopTableExportToCSVDialogDirectoryMRUList = "SweepLoopTableExportToCSVDialogDirectoryMRUList";
        public const string SweepLoopTableExportToCSVDialogFileName = "SweepLoopTableExportToCSVDialogFileName";
        public const string SweepLoopTableExportToCSVDialogDataTag = "SweepLoopTableExportToCSVDialogDataTag";
        public const string SweepLoopTableExportToCSVDialogFileOpenMode = "SweepLoopTableExportToCSVDialogFileOpenMode";
        public const string SweepLoopTableExportToCSVDialogDefaultApplicationCheck = "SweepLoopTableExportToCSVDialogDefaultApplicationCheck";


        public static SyncStepsLibraryLoader gSyncStepsLibraryLoader = new SyncStepsLibraryLoader();

        private class MiscUtilDeserializationBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Unfortunately, there are historical cases where assemblies embedded an older
                // version of TSDotNetSupport.dll. Even though the newest assembly is already
                // loaded, AssemblyResolver can't see the older assemblies if their type identity
                // isn't compatible. This essentially gives us a chance to bypass the strict
                // identify comparison and allow the already loaded assembly to be usable in place
                // of the intended assembly. This can never be done for derived classes of types we
                // have serialized in the past, but it can always be done for simple data
                // structures.
                //
                // Example:
                // Everyone shares a library that uses TSDotNetSupport_v1.0.0.0.dll
                // We make some backwards compatible enhancements, which become available in
                // TSDotNetSupport_v2.0.0.0.dll
                // This library continues to be used by old adapter versions, and the utility is
                // embedded with the old adapters so they can use the enhancement.
                AssemblyName assemblyID = new AssemblyName(assemblyName);
                // Only older TSDotNetSupport versions are redirected to the loaded assembly. Any
                // name that starts with TSDotNetUIControls is redirected, whatever its version.
                // Every other name is passed through unchanged.
                if (assemblyID.Name == "TSDotNetSupport" &&
                    assemblyID.Version < MiscUtil.GetTSDotNetSupportAssembly().GetName().Version)
                {
                    assemblyName = MiscUtil.GetTSDotNetSupportAssembly().FullName;
                }


                // We also found that TSDotNetUIControls can be bound to by some executables.
                if(assemblyName.StartsWith("TSDotNetUIControls", StringComparison.Ordinal))
                {
                    assemblyName = MiscUtil.GetTSDotNetSupportAssembly().FullName;
                }

                return Type.GetType(Assembly.CreateQualifiedName(assemblyName, typeName));
            }
        }

        /// <summary>
        /// Names of the icon files which exist in the Icons folder of the TestStand installation path.
        /// </summary>
        public static class IconStrings
        {
            public static string TestStand
            {
                get
                {
                    // The icon is chosen by the bitness of the current process, not of the
                    // operating system.
                    return System.Environment.Is64BitProcess ? TestStand64 : TestStand32;
                }
            }

            // Teststand application icon
            public const string TestStand32 = "teststand_32bit.ico";
            public const string TestStand64 = "teststand_64bit.ico";


            // sequence file icon
            public const string SequenceFile = "ni_seqfile.ico";
            // sequence file global variable icon
            public const string SequenceFileGlobals = "ni_globals.ico";
            // Local variable icon
            public const string Locals = "ni_locals.ico";
            // Parameter variable icon
            public const string Parameters = "ni_parameters.ico";
            // Sequence filer global variable icon
            public const string FileGlobals = "ni_seqFileGlobals.ico";
            // Teststand global variable icon
            public const string StationGlobals = "ni_globals.ico";
            // Teststand context icon
            public const string SequenceContext = "ni_context.ico";
            // Teststand run state icon
            public const string RunState = @"NI_UIControls\Execution.ico";
            // Step type icon
            public const string StepType = "ni_steptype.ico";
            // Step types folder icon
            public const string StepTypes = "ni_steptypes.ico";
            // custom Type icon
            public const string CustomType = "ni_CustomType.ico";
            // custom Types icon
            public const string CustomTypes = "ni_CustomTypes.ico";
            // Standard Type icon
            public const string StandardType = "ni_stdtype.ico";
            // Standard Types icon
            public const string StandardTypes = "ni_stdtypes.ico";
            // Type icon
            public const string Types = "typedef.ico";
            // None icon
            public const string None = "NoIcon.ico";
            // Error icon
            public const string Error = "Error.ico";
            // Statement icon
            public const string Statement = "statement.ico";
            // Break icon
            public const string Breakpoint = "StepBreakpoint.ico";
            // Teststand Check expression
            public const string CheckExpression = "CheckExpr.ico";
            // Generic Data icon
            public const string Generic = "Generic.ico";
            //Warning Icon
            public const string Warning = "Warning.ico";
            //Unknwon Resource
            public const string Unknown = "Unknown.ico";
            // Teststand data type icons
            // Array type icon
            public const string ArrayType = "ni_array.ico";
            public const string ArrayFolder = "ni_ArrayFolder.ico";
            // bool type icon
            public const string BoolType = "bool.ico";
            // Reference type icon
            public const string ReferenceType = "ni_ref.ico";
            // Number type icon
            public const string NumberType = "num.ico";
            // Enum type icon
            public const string EnumType = "ni_enum.ico";
            // Collapse icon
            public const string Collapse = @"NI_UIControls\Contract.ico";
            // Expand icon
            public const string Expand = @"NI_UIControls\Expand.ico";
            // integer64 type icon
            public const string Integer64Type = "ni_int64.ico";
            // UnsignedInteger64 type icon
            public const string UnsignedInteger64Type = "ni_uint64.ico";
            // Container type icon
            public const string ContainerType = "object.ico";
            public const string ContainerFolder = "ni_ContainerFolder.ico";
            // String type icon
            public const string StringType = "str.ico";
            // user type icon
            public const string UserType = "ni_user.ico";
            // user group icon
            public const string UserGroup = "users.ico";
            // user template type icon
            public const string UserTemplateType = "ni_UsrTemplate.ico";
            // user template group icon
            public const string UserTemplateGroup = "usergroups.ico";

            // Folder icon;
            public const string Folder = "ni_folder.ico";
            public const string OpenFolder = "ni_folder_opened.ico";

            // Sequence Context Icon
            public const string Sequence = @"NI_UIControls\SeqNorml.ico";
            public const string SequenceCallback = @"NI_UIControls\SeqCalbk.ico";
            public const string SequenceConfigurationEntryPoint = @"NI_UIControls\SeqCfgPt.ico";
            public const string SequenceExectionEntryPoint = @"NI_UIControls\SeqExePt.ico";
            public const string SequenceReserved = @"NI_UIControls\SeqReserved.ico";

            // Insert icon
            public const string Insert = "insert.ico";

            // Locked object icon
            public const string Locked = @"NI_UIControls\LockedObject.ico";

            // UnLocked object icon
            public const string Unlocked = @"NI_UIControls\UnlockedObject.ico";

            // Delete Icon
            public const string Delete = "delete.ico";

            // Save Icon
            public const string SaveFile = @"NI_UIControls\file_save.ico";

            // Blank icon 16x16
            public const string Blank = "ni_blank.ico";

            // Overlay icon 16x16
            public const string Overlay = "overlay.ico";

            // Watch icon 16x16
            public const string Watch = "ni_watch.ico";

            // Resize array icon
            public const string ResizeArray = "ni_ResizeArray.ico";

            // Release reference icon
            public const string ReleaseReference = "ni_ReleaseReference.ico";

            // ChangeType icon
            public const string ChangeType = "ni_ChangeType.ico";

            //Teststand step settings related icons
            // HostBrowse icon
            public const string HostBrowse = @"NI_SequenceEditor\StepSettings\ni_hostbrowse.ico";

            //AdvanceSettings icon
            public const string AdvanceSettings = @"NI_SequenceEditor\StepSettings\ni_advance.ico";

            //LoadIcon icon
            public const string Load = @"NI_SequenceEditor\StepSettings\ni_Load.ico";

            // EditCode icon
            public const string EditCode = @"NI_SequenceEditor\StepSettings\ni_EditCode.ico";

            // CreateCode icon
            public const string CreateCode = @"NI_SequenceEditor\StepSettings\ni_CreateCode.ico";

            // ViewSource icon
            public const string SourceCode = @"NI_SequenceEditor\StepSettings\ni_SourceCode.ico";

            // VerifyPrototype icon
            public const string VerifyPrototype = @"NI_SequenceEditor\StepSettings\ni_VerifyPrototype.ico";

            // Viewsource icon
            public const string ViewSource = @"NI_SequenceEditor\StepSettings\ni_ViewSource.ico";

            // Refresh icon
            public const string Refresh = @"NI_SequenceEditor\StepSettings\ni_Refresh.ico";

            // ReloadPrototype icon
            public const string ReloadPrototype = @"NI_SequenceEditor\StepSettings\ni_Refresh.ico";

            // Help icon
            public const string Help = @"NI_SequenceEditor\StepSettings\ni_Help.ico";

            // SortArrowUp icon
            public const string SortArrowUp = @"NI_SequenceEditor\StepSettings\ni_sort_arrow_up.ico";

            // SortArrowDown icon
            public const string SortArrowDown = @"NI_SequenceEditor\StepSettings\ni_sort_arrow_down.ico";

            // CParam02 icon
            public const string CParam02 = @"NI_SequenceEditor\StepSettings\ni_CParam02.ico";
            // CParam03 icon
            public const string CParam03 = @"NI_SequenceEditor\StepSettings\ni_CParam03.ico";
            // CParam04 icon
            public const string CParam04 = @"NI_SequenceEditor\StepSettings\ni_CParam04.ico";
            // CParam05 icon
            public const string CParam05 = @"NI_SequenceEditor\StepSettings\ni_CParam05.ico";
            // CParam06 icon
            public const string CParam06 = @"NI_SequenceEditor\StepSettings\ni_CParam06.ico";
            // CParam07 icon
            public const string CParam07 = @"NI_SequenceEditor\StepSettings\ni_CParam07.ico";
            // CParam08 icon
            public const string CParam08 = @"NI_SequenceEditor\StepSettings\ni_CParam08.ico";
            // CParam09 icon
            public const string CParam09 = @"NI_SequenceEditor\StepSettings\ni_CParam09.ico";
            // CParam10 icon
            public const string CParam10 = @"NI_SequenceEditor\StepSettings\ni_CParam10.ico";
            // CParam11 icon
            public const string CParam11 = @"NI_SequenceEditor\StepSettings\ni_CParam11.ico";
            // Filebrowse icon
            public const string FileBrowse = @"NI_SequenceEditor\StepSettings\ni_Browse.ico";

            //Constructor icon
            public const string Constructor = @"NI_SequenceEditor\StepSettings\ni_Constructor.ico";

            // Create LV Array elements
            public const string CreateLVArrayElements = @"NI_SequenceEditor\StepSettings\ni_CreateArrayElements.ico";

            // ConvertExpressVI
            public const string ConvertExpressVI = @"NI_SequenceEditor\StepSettings\ni_ConvertExpressVI.ico";

            // DeleteAll
            public const string DeleteAll = @"NI_SequenceEditor\StepSettings\ni_DeleteAll.ico";

            // Update Mapping
            public const string UpdateMapping = @"NI_SequenceEditor\StepSettings\ni_UpdateMapping.ico";


            // ExpressVI
            public const string ExpressVI = @"NI_SequenceEditor\StepSettings\ni_ExpressVI.ico";

            // Dock
            public const string Dock = @"NI_SequenceEditor\StepSettings\ni_dock.ico";

            // Float
            public const string Float = @"NI_SequenceEditor\StepSettings\ni_float.ico";

            // Route
            public const string Route = @"NI_SequenceEditor\StepSettings\ni_route.ico";

            // Route
            public const string RouteGroup = @"NI_SequenceEditor\StepSettings\ni_routegroup.ico";

            // RightChevron
            public const string RightChevron = @"NI_SequenceEditor\StepSettings\RightChevron.ico";

            // GAC
            public const string Gac = @"NI_SequenceEditor\StepSettings\ni_GAC.ico";

            // Copy
            public const string EditCopy = @"NI_UIControls\edit_copy.ico";

            // Cut
            public const string EditCut = @"NI_UIControls\edit_cut.ico";

            // Paste
            public const string EditPaste = @"NI_UIControls\edit_paste.ico";

            // CleanUnmappedParameters
            public const string ClearUnmappedParameters = @"NI_SequenceEditor\StepSettings\ni_ClearUnmappedParameters.ico";

            // Arrow Right
            public const string ArrowRight = "ArrowRight.ico";

            // Left Arrow
            public const string ArrowLeft = "ArrowLeft.ico";

            // Up Arrow
            public const string ArrowUp = "ArrowUp.ico";

            // Down Arrow
            public const string ArrowDown = "ArrowDown.ico";

            // DownLeft Arrow
            public const string ArrowDownLeft = "ArrowDownLeft.ico";


            // Thread Icon
            public const string Thread = @"NI_UIControls\Thread.ico";

            // Database Icon
            public const string Database = "Database.ico";

            // Build Icon
            public const string Build = @"NI_SequenceEditor\StepSettings\ni_build.ico";

            // View Icon
            public const string View = @"NI_SequenceEditor\StepSettings\ni_view.ico";

            // Attributes Icon
            public const string Attributes = @"ni_Attributes.ico";

            //LVStep icons
            // EditLVProject
            public const string EditLVProject = @"NI_SequenceEditor\StepSettings\ni_EditLVProject.ico";
            // Create LVProject
            public const string CreateLVProject = @"NI_SequenceEditor\StepSettings\ni_CreateLVProject.ico";
            // BrowseProject
            public const string BrowseLVProject = @"NI_SequenceEditor\StepSettings\ni_BrowseLVProject.ico";
            // VIEditCode
            public const string VIEditCode = @"NI_SequenceEditor\StepSettings\ni_VIEditCode.ico";
            // VICreateCode
            public const string VICreateCode = @"NI_SequenceEditor\StepSettings\ni_VICreateCode.ico";
            // UpdateLVProject
            public const string UpdateLVProject = @"NI_SequenceEditor\StepSettings\ni_UpdateLVProject.ico";
            // ShowFPOn
            public const string ShowFronPanelOn = @"NI_SequenceEditor\StepSettings\ni_ShowFPOn.ico";
            // ShowFPOff
            public const string ShowFronPanelOff = @"NI_SequenceEditor\StepSettings\ni_ShowFPOff.ico";
            // ShowFPMultiple
            public const string ShowFronPanelMultiple = @"NI_SequenceEditor\StepSettings\ni_ShowFPMultiple.ico";
            // ShowFPOnModal
            public const string ShowFronPanelOnModal = @"NI_SequenceEditor\StepSettings\ni_ShowFPOn.ico";
            // ShowFPOnModeless
            public const string ShowFronPanelOnModeless = @"NI_SequenceEditor\StepSettings\ni_ShowFPNonModal.ico";
            // BrowseLVMember
            public const string BrowseLVMember = @"NI_SequenceEditor\StepSettings\ni_BrowseLVMember.ico";
            // LVPropertyNodeDialog
            public const string LVPropertyNodeDialog = @"NI_SequenceEditor\StepSettings\ni_PropertyNodeDialog.ico";
            // EditLVClass
            public const string EditLVClass = @"NI_SequenceEditor\StepSettings\ni_UDClassEdit.ico";

            public const string fileIcon = @"ni_file.ico";

            // PropertyLoaderIcons

            // PropertySelector
            public const string PropertySelectorCheckedIcon = @"PropertyLoader\box_checked.ico";
            public const string PropertySelectorUnCheckedIcon = @"PropertyLoader\box_unchecked.ico";
            public const string PropertySelectorPartialCheckedIcon = @"PropertyLoader\box_partial.ico";

            // Browse
            public const string PropertyLoaderBrowseFileIcon = @"PropertyLoader\browse.ico";

            // Build Database
            public const string PropertyLoaderBuildDatabaseIcon = @"PropertyLoader\BuildDatabase.ico";

            // Configure Database
            public const string PropertyLoaderConfigureDatabaseIcon = @"PropertyLoader\ConfigureDatabase.ico";

            // View Database
            public const string PropertyLoaderViewDatabaseIcon = @"PropertyLoader\ViewDatabase.ico";

            // Filter
            public const string PropertyLoaderFilterIcon = @"PropertyLoader\Filter.ico";

            // File
            public const string PropertyLoaderFileIcon = @"PropertyLoader\File.ico";

            // Load File
            public const string PropertyLoaderLoadFileIcon = @"PropertyLoader\load.ico";

            // Pop Out
            public const string PropertyLoaderPopOutIcon = @"PropertyLoader\Pop-Out.ico";

            // Search
            public const string PropertyLoaderSearchIcon = @"PropertyLoader\Search.ico";

            // View
            public const string PropertyLoaderViewIcon = @"PropertyLoader\View.ico";

            // ClearSearchIcon
            public const string ClearSearchIcon = @"PropertyLoader\ClearSearch.ico";

            // No Plugin Selected
            public const string PropertyLoaderNoPluginSelected = @"PropertyLoader\NoPluginSelected.ico";

            // Select Entire Hierarchy
            public const string PropertyLoaderSelectEntireHierarchy = @"PropertyLoader\EntireHierarchy.ico";

            //Entire Hierarchy Datatypes
            public const string ArrayTypeInEntireHierarchy = @"PropertyLoader\ArrayEntireHierarchy.ico";
            public const string BoolTypeInEntireHierarchy = @"PropertyLoader\BoolEntireHierarchy.ico";
            public const string ReferenceTypeInEntireHierarchy = @"PropertyLoader\RefEntireHierarchy.ico";
            public const string NumberTypeInEntireHierarchy = @"PropertyLoader\NumEntireHierarchy.ico";
            public const string EnumTypeInEntireHierarchy = @"PropertyLoader\EnumEntireHierarchy.ico";
            public const string Integer64TypeInEntireHierarchy = @"PropertyLoader\Int64EntireHierarchy.ico";
            public const string UnsignedInteger64TypeInEntireHierarchy = @"PropertyLoader\Uint64EntireHierarchy.ico";
            public const string ContainerTypeInEntireHierarchy = @"PropertyLoader\ContEntireHierarchy.ico";
            public const string StringTypeInEntireHierarchy = @"PropertyLoader\StrEntireHierarchy.ico";

            //BLVStep Icons
            public const string LabVIEWNXGFavourtieIcon = @"NI_SequenceEditor\StepSettings\favicon.ico";
            public const string LabVIEWNXGProjectIcon = @"NI_SequenceEditor\StepSettings\LabVIEWNXG_Project.ico";
            public const string LabVIEWNXGTypeDefinitionIcon = @"NI_SequenceEditor\StepSettings\LVNXG_TypeDefinition.ico";
            public const string BLVComponentIcon = @"NI_SequenceEditor\StepSettings\LabVIEWNXG_Component.ico";
            public const string BLVGVIIcon = @"NI_SequenceEditor\StepSettings\LabVIEWNXG_GVI.ico";
            public const string BLVNamespaceIcon = @"NI_SequenceEditor\StepSettings\LabVIEWNXG_Namespace.ico";
            public const string LabVIEWNXGComponentIcon = @"NI_SequenceEditor\StepSettings\LabVIEWNXG_Component.ico";
            public const string LabVIEWNXGGVIIcon = @"NI_SequenceEditor\StepSettings\LabVIEWNXG_GVI.ico";
            public const string LabVIEWNXGNamespaceOpenIcon = @"NI_SequenceEditor\StepSettings\LabVIEWNXG_Namespace_Open.ico";
            public const string LabVIEWNXGNamespaceClosedIcon = @"NI_SequenceEditor\StepSettings\LabVIEWNXG_Namespace_Closed.ico";

            // Create LVProject
            public const string CreateLabVIEWNXGProject = @"NI_SequenceEditor\StepSettings\ni_CreateLVProject.ico";

            // BrowseProject
            public const string BrowseLabVIEWNXGProject = @"NI_SequenceEditor\StepSettings\ni_BrowseLVProject.ico";

            // EditLVProject
            public const string EditLabVIEWNXGProject = @"NI_SequenceEditor\StepSettings\ni_EditLVProject.ico";

            // GVIEditCode
            public const string GVIEditCode = @"NI_SequenceEditor\StepSettings\ni_VIEditCode.ico";

            // GVICreateCode
            public const string GVICreateCode = @"NI_SequenceEditor\StepSettings\ni_VICreateCode.ico";

            // EditLVClass
            public const string EditBLVClass = @"NI_SequenceEditor\StepSettings\ni_UDClassEdit.ico";

            // BLVPropertyNodeDialog
            public const string LabVIEWNXGPropertyNodeDialog = @"NI_SequenceEditor\StepSettings\ni_PropertyNodeDialog.ico";

            // GLLSourceCode
            public const string GLLSourceCode = @"NI_SequenceEditor\StepSettings\ni_SourceCode.ico";

            // Target
            public const string LabVIEWNXGTargetIcon = @"NI_SequenceEditor\StepSettings\LabVIEWNXG_Target.ico";

            //LVNXGStep icon 
            // LVNXGUtilitySteps
            public const string LVNXGUtilityStepsIcon =  @"LVNXGUtilitySteps\NI_LVNXG_UtilityStep.ico";

            // OverrideModuleSettingsEnabled
            public const string LVOverrideModuleSettingsEnabled = @"NI_SequenceEditor\StepSettings\ni_OverrideModuleSettings.ico";

            //  OverrideModuleSettingsDisabled
            public const string LVOverrideModuleSettingsDisabled = @"NI_SequenceEditor\StepSettings\ni_OverrideModuleSettingsDisabled.ico";

            // Python Icon
            public const string PythonIcon = "PythonAdapt.ico";

            // Close Session
            public const string CloseSessionStepsIcon = @"IOConfigurationSteps\CloseSession.ico";

            // Apply Configuration
            public const string ApplyConfigurationStepsIcon = @"IOConfigurationSteps\ApplyConfiguration.ico";

            // Create Session
            public const string CreateSessionStepsIcon = @"IOConfigurationSteps\OpenSession.ico";

            // Differ Icon
            public const string DifferIcon = "NI_Differ.ico";

            // Dynamic Parameter Icon
            public const string DynamicParameter = @"NI_SequenceEditor\StepSettings\DynamicParameter.ico";
            public const string EnableTestVectors = @"NI_SequenceEditor\StepSettings\EnableTestVectors.ico";
            public const string TableInSync = @"NI_SequenceEditor\StepSettings\TableInSync.ico";
            public const string TestVectorsTable = @"NI_SequenceEditor\StepSettings\TestVectorsTable.ico";
            public const string ValueSummaryTable = @"NI_SequenceEditor\StepSettings\ValueSummaryTable.ico";

            //Parametric Sweep Dynamic  Parameter Icon
            public const string ParametricSweepDynamicParameter = "flexdll_action.ico";
            
            public const string DownChevron = @"NI_SequenceEditor\StepSettings\DownChevron.ico";
            public const string BrowseVariable = @"NI_SequenceEditor\StepSettings\BrowseVariable.ico";

            // Empty Specification Icon
            public const string EmptySpecification = @"NI_SequenceEditor\StepSettings\EmptySpecificationError.ico";


            public const string IOSessionType = @"NI_SequenceEditor\StepSettings\IOSessionType.ico";

            // Export to CSV Icon
            public const string ExportToCSV = @"NI_SequenceEditor\StepSettings\ExportTestVectorsToCSV.ico";
        }

        //==============================================================================================================
        // ********** Startup and Shutdown

        private MiscUtil() { }

        //==============================================================================================================
        // ********** Public Methods

        public static IntPtr VariantObj2IntPtr(object variant)
        {
            // A null variant throws before the type tests. uint and ulong are reinterpreted bit
            // for bit through int and long, so 0xFFFFFFFF becomes -1. Any type other than the four
            // listed throws InvalidCastException.
            Type variantType = variant.GetType();
            if (variantType == typeof(int))
            {
                return new IntPtr((int)variant);
            }
            else if (variantType == typeof(long))
            {
                return new IntPtr((long)variant);
            }
            else if (variantType == typeof(uint))
            {
                return new IntPtr((int)(uint)variant);
            }
            else if (variantType == typeof(ulong))
            {
                return new IntPtr((long)(ulong)variant);
            }
            else
            {
                throw new InvalidCastException();
            }
        }

        public static object IntPtr2VariantObj(IntPtr intPtr)
        {
            // The boxed result is an int in a 32-bit process and a long in a 64-bit process, which
            // matches the size of a native pointer.
            switch (IntPtr.Size)
            {
            case 4: return intPtr.ToInt32();
            case 8: return intPtr.ToInt64();
            default: throw new InvalidCastException();
            }
        }

        /// <summary>
        /// Perform a synchronous GC.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Call this method when you need an operation related to garbage collection to complete
        /// synchronously.
        /// </para>
        /// </remarks>
        public static void DoSynchronousGCForCOMObjectDestruction()
        {
            // Call the GC twice to ensure that objects which are only waiting on finalizer
            // completion to be collected are cleaned up before the method returns to the caller.
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
        }

        // The Microsoft implementation of GetBackgroundRegion seems to have a memory leak.
        [SuppressUnmanagedCodeSecurity]
        public static Region Fixed_GetBackgroundRegion(VisualStyleRenderer renderer, VisualStyleElement vsElement, Graphics graphics, Rectangle bounds)
        {
            // Negative sizes return null without acquiring the HDC. Zero sizes still go through
            // the native call.
            if (bounds.Width < 0 || bounds.Height < 0)
            {
                return null;
            }
            // This method has a bug where it doesn't release the device context it obtains from the graphics object.
            // We must get it, do our work, and release it.
            IntPtr hRegion = IntPtr.Zero;
            IntPtr hdc = graphics.GetHdc();
            // The HDC is released immediately after the single native call, before any other use
            // of graphics. Graphics cannot be drawn on while a device context obtained from it is
            // outstanding.
            Win32Interop.WindowsFunction.GetThemeBackgroundRegion( new HandleRef( renderer, renderer.Handle ), new HandleRef( graphics, hdc ), vsElement.Part, vsElement.State, new Win32Interop.COMRECT( bounds ), ref hRegion );
            graphics.ReleaseHdc( hdc );
            if ( hRegion == IntPtr.Zero )
            {
                return null;
            }
            else
            {
                // construct the region from the hrgn obtained via the call, and then delete the hrgn
                Region region = Region.FromHrgn( hRegion );
                Win32Interop.WindowsFunction.DeleteObject(new HandleRef( null, hRegion ));
                return region;
            }
        }

        //==============================================================================================================
        // ********** Public Properties

        public static bool IsPerformingUndoOrRedo
        {
            get
            {
                // This is a single static flag for the whole process, with no synchronization.
                return mIsPerformingUndoOrRedo;
            }
            set
            {
                mIsPerformingUndoOrRedo = value;
            }
        }

        private static bool mIsPerformingUndoOrRedo = false;

        //==============================================================================================================
        // ********** Public Methods

        private static bool isxdigit( char digit )
        {
            // Lower-casing first lets 'A' to 'F' count as hex digits as well.
            digit = char.ToLowerInvariant(digit);

            if (( ( digit >= '0' ) && ( digit <= '9' ) ) ||
                ( ( digit >= 'a' ) && ( digit <= 'f' ) ) )
            {
                return true;
            }

            return false;
        }



        // The srcStr parameter is the source string to check for escaped characters
        // The srcStrIdx parameter is the character index where the escape sequence might occur in srcStr.
        //      In other words, srcStr[srcStrIdx] == '\\' must be true for there to be an actual
        //      escape sequence at srcStrIdx.
        // The numCharsToReplace parameter is the number of characters that need to be removed from the
        //      string in order to replace them with the replacementChar character.  This count starts at
        //      srcStrIdx and continues until the last character that is part of the escape sequence
        //      has been counted.  The count includes srcStr[srcStrIdx] and the following characters.
        // The replacementChar parameter is the char that should be used to substitute the specified
        //      escape sequence.
        // The return value is true if the escape sequence is recognized, thus numCharsToReplace and
        //      replacementChar will then contain valid values.  The return value is false if the
        //      escape sequence is unrecognized or does not occur at the srcStrIdx position in the
        //      srcStr string.
        // This function is used by FindNextUnescapedQuoteChar and UnescapeSpecialChars.
        private static bool UnescapeNextChar(string srcStr, int srcStrIdx, out int numCharsToReplace, out char replacementChar, bool ignoreTabLFQuote)
        {
            // Recognizes one escape sequence starting at srcStrIdx without changing srcStr. Up to
            // three characters after the backslash are read; a backslash with nothing after it is
            // never recognized. Recognized sequences are \xHH (4 characters), and \t, \n, \", \\,
            // \r (2 characters each). Upper-case T, N, R and X are accepted too, because char1 is
            // lower-cased before the switch.
            int srcIndex = srcStrIdx;
            int numCharsChecked;
            bool retVal = false;
            numCharsToReplace = 0;
            replacementChar = '\0';

            // Check for standard escape sequences to replace
            if ( ( srcIndex < srcStr.Length ) && ( srcStr[srcIndex] == '\\' ) )
            {
                numCharsChecked = 0;

                char char1 = '\0';
                char char2 = '\0';
                char char3 = '\0';

                srcIndex++;
                if ( srcIndex < srcStr.Length )
                {
                    char1 = srcStr[srcIndex];
                    numCharsChecked++;
                    srcIndex++;
                }
                if ( srcIndex < srcStr.Length )
                {
                    char2 = srcStr[srcIndex];
                    numCharsChecked++;
                    srcIndex++;
                }
                if ( srcIndex < srcStr.Length )
                {
                    char3 = srcStr[srcIndex];
                    numCharsChecked++;
                }

                // \xHH needs all three following characters to be present. "\x4" at the very end
                // of the string is not recognized, and because 'x' has no case in the switch
                // below, the call returns false. For "\x4A" the two hex digits are parsed as 0x4A,
                // and four characters are replaced.
                if ( numCharsChecked >= 3 )
                {
                    if ( ( ( char1 == 'x' ) || ( char1 == 'X' ) ) &&
                        ( isxdigit( char2 ) ) && ( isxdigit( char3 ) ) )
                    {
                        // \x03
                        retVal = true;
                        numCharsToReplace = 4;
                        string s = "";
                        s += char2.ToString();
                        s += char3.ToString();
                        replacementChar = Convert.ToChar(Int32.Parse(s, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture));
                    }
                }

                // Allow \\ to map to a \ even if parsing like \x fails.
                if(numCharsChecked >= 1)
                {
                    switch(Char.ToLowerInvariant(char1))
                    {
                        case 't':
                            // \t
                            if(!ignoreTabLFQuote)
                            {
                                retVal = true;
                                numCharsToReplace = 2;
                                replacementChar = '\t';
                            }
                            break;
                        case '\\':
                            // \\
                            retVal = true;
                            numCharsToReplace = 2;
                            replacementChar = '\\';
                            break;
                        case '"':
                            // \"
                            if(!ignoreTabLFQuote)
                            {
                                retVal = true;
                                numCharsToReplace = 2;
                                replacementChar = '"';
                            }
                            break;
                        case 'n':
                            // \n
                            if(!ignoreTabLFQuote)
                            {
                                retVal = true;
                                numCharsToReplace = 2;
                                replacementChar = '\n';
                            }
                            break;
                        case 'r':
                            // \r
                            retVal = true;
                            numCharsToReplace = 2;
                            replacementChar = '\r';
                            break;
                    }
                }
            }

            return retVal;
        }


        //==============================================================================================================
        // ********** Public Methods

        public static bool GetModuleQualifiedNameFromAbsQualifiedName(string absQualifiedName, string gcompName, out string moduleQualifiedName)
        {
            return Win32Interop.TEFwk.GetModuleQualifiedName(absQualifiedName, gcompName, out moduleQualifiedName);
        }

        /// <summary>
        /// Gets an icon for the speficfied file name.  fileName must specifiy a .ico file installed in the
        /// TestStand Icons directory.
        /// </summary>
        public static Icon GetIconFromTSIconFile(string fileName, int widthHeight, API.Engine engine)
        {
            Icon retVal = null;
            Icon tempIcon = GetIconFromTSIconFile(fileName, engine);
            if (tempIcon != null)
            {
                // The temporary icon is disposed of once the sized copy exists; the caller owns
                // only the returned icon.
                retVal = new Icon(tempIcon, widthHeight, widthHeight);
                tempIcon.Dispose();
            }

            return retVal;
        }

        /// <summary>
        /// Gets an icon for the speficfied file name.  fileName must specifiy a .ico file installed in the
        /// TestStand Icons directory.
        /// </summary>
        public static Icon GetIconFromTSIconFile(string fileName, API.Engine engine)
        {
            Icon retVal = null;

            if (engine != null)
            {
                try
                {
                    // Look for the icon the Administrator icons directory.
                    string iconFileName = engine.GetTestStandPath(API.TestStandPaths.AdminIcons) + @"\Icons\" + fileName;
                    if (File.Exists(iconFileName))
                    {
                        retVal = new Icon(iconFileName);
                    }
                }
                catch (System.IO.IOException)
                {
                    // The TestStand COM server gives us a path even if the directory doesn't exist.  Consume the exception.
                }

                try
                {
                    // Look for the icon in the Public icons directory.
                    string iconFileName = engine.GetTestStandPath(API.TestStandPaths.PublicIcons) + @"\Icons\" + fileName;
                    if (retVal == null && File.Exists(iconFileName))
                    {
                        retVal = new Icon(iconFileName);
                    }
                }
                catch (System.IO.IOException)
                {
                    // The TestStand COM server gives us a path even if the directory doesn't exist.  Consume the exception.
                }
            }

            return retVal;
        }

        // Makes the specified RichTextBox and its contents read-only.  Using the ReadOnly property of
        // Control alone does not make the control display properly.
        public static void MakeRichTextBoxReadOnly(RichTextBox editControl, bool readOnly)
        {
            // This Handle property fetch seems to be required by the RichTextBox control in order for it
            // to handle the getting and setting of the ReadOnly property properly.  Without this, the
            // control does not come back when setting ReadOnly to false.
            IntPtr handle = editControl.Handle;

            // Set the control to be read-only.
            editControl.ReadOnly = readOnly;
        }

        // This function returns true if an unescaped quote character was found in srcStr.  The numCharsBetweenQuotes
        // parameter holds the number of characters in srcStr that precede the quote character.  This number
        // ignores escaped quotes (i.e. \") when counting preceding characters.  If no quotes are
        // found in srcStr, this function returns false and srcStr.Length is returned into numCharsBetweenQuotes.
        public static bool FindNextUnescapedQuoteChar(string srcStr, out int numCharsBetweenQuotes)
        {
            int numCharsToReplace;
            int srcIdx = 0;
            char replacementChar;
            bool foundQuote = false;

            // The returned count is a raw character index into srcStr, so escaped characters count
            // at their full escaped length. For `ab\"c"d` the \" pair is skipped as one unit, and
            // the result is 5. Because \\ is consumed as a pair, the quote in `\\"` counts as
            // unescaped. An empty string returns false with a count of 0.
            while (srcIdx < srcStr.Length)
            {
                if (srcStr[srcIdx] == '"')
                {
                    foundQuote = true;
                    break;
                }
                else if (MiscUtil.UnescapeNextChar(srcStr, srcIdx, out numCharsToReplace, out replacementChar, false))
                {
                    srcIdx += numCharsToReplace;
                }
                else
                {
                    srcIdx++;
                }
            }

            numCharsBetweenQuotes = srcIdx;

            return foundQuote;
        }


        /// <summary>
        ///      Common method.
        ///      Handle C# string, convert escape char to char
        ///      Changing and returning srcStr
        /// </summary>
        /// <param name="srcStr"></param>
        /// <returns></returns>
        public static string UnescapeSpecialChars(string srcStr, bool ignoreTabLFQuote)
        {
            int numCharsToReplace;
            int srcIdx = 0;
            char replacementChar;

            while (srcIdx < srcStr.Length)
            {
                bool parsePassed = MiscUtil.UnescapeNextChar(srcStr, srcIdx, out numCharsToReplace, out replacementChar, ignoreTabLFQuote);
                if (!parsePassed)
                {
                    ++srcIdx;
                    continue;
                }
                // Replace the escape sequence with the appropriate character.
                string replacementStr = "";
                replacementStr += replacementChar.ToString();
                srcStr = srcStr.Remove(srcIdx, numCharsToReplace);
                srcStr = srcStr.Insert(srcIdx, replacementStr);
                // Skipping past the inserted character means it is never read as the start of a
                // new escape. "\\n" becomes a literal backslash followed by 'n', not a newline.
                // Unrecognized backslashes are left in place.
                ++srcIdx;
            }

            return srcStr;
        }

        /// <summary>
        /// Escapes control characters, backslash, and double-quote in typical C language format to properly build a string literal.
        /// The inverse of this function is UnescapeSpecialChars.
        /// </summary>
        /// <param name="srcStr"></param>
        /// <param name="ignoreTabLFQuote"></param>
        /// <returns></returns>
        public static string EscapeSpecialChars(string srcStr, bool ignoreTabLFQuote)
        {
            string retVal = "";
            for(int i = 0; i < srcStr.Length; i++)
            {
                char c = srcStr[i];
                switch(c)
                {
                    // Cases handled by the switch.
                    case '\t':
                        if(!ignoreTabLFQuote)
                        {
                            retVal += @"\t";
                        }
                        break;
                    case '\n':
                        if(!ignoreTabLFQuote)
                        {
                            retVal += @"\n";
                        }
                        break;
                    case '\r':
                        retVal += @"\r";
                        break;
                    case '\\':
                        retVal += @"\\";
                        break;
                    case '"':
                        if(!ignoreTabLFQuote)
                        {
                            retVal += @"\""";
                        }
                        break;

                    // Cases handled in the default.
                    case '\v':
                    case '\f':
                    default:
                        // Other control characters.
                        if(Char.IsControl(c))
                        {
                            // Escape as a hex number.
                            string tempStr = Convert.ToString((int)c, 16);
                            if(tempStr.Length < 2)
                            {
                                tempStr = "0" + tempStr;
                            }
                            retVal += @"\x";
                            retVal += tempStr;
                        }
                        else
                        {
                            retVal += c.ToString();
                        }
                        break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Converts the specified string to a TestStand expression representing the string.
        /// </summary>
        /// <remarks>
        /// The string is enclosed in double quotes and appropriate special characters within the string are escaped.
        /// </remarks>
        /// <param name="str">The string to convert to an expression.</param>
        /// <returns>An expression representing the specified string.</returns>
        /// <exception cref="System.ArgumentNullException"> <paramref name="str"/> is null. </exception>
        public static string ConvertStringToExpression(string str)
        {
            // a"b becomes "a\"b", and a tab becomes \t, because tab, LF and quote are always
            // escaped here.
            return '"' + EscapeSpecialChars(str, false) + '"';
        }

        /// <summary>
        /// Remove mnemonics (ampersands) and accelerator (two successive ampersands)
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string RemoveMnemonics(string text)
        {
            if (text == null)
            {
                return null;
            }

            StringBuilder sb = new StringBuilder(text);

            for (int i = 0; i < sb.Length; i++)
            {
                // A single '&' is removed, and i is stepped back so the character that moved into
                // position i is examined next. "&File" becomes "File". A "&&" pair is left in
                // place.
                if (sb[i] == '&')
                {
                    // Check accelerator "&&"
                    if (i + 1 < sb.Length && sb[i + 1] == '&')
                    {
                        i += 2;
                    }
                    else
                    {
                        // Check & or multi-& (ex: "&&&Test" will display "&Test")
                        sb.Replace("&", "", i, 1);
                        i--;
                    }
                }
            }
            return sb.ToString();
        }

        public static int Find(IEnumerable enumable, object item, IComparer comp)
        {
            IEnumerator enumerator = enumable.GetEnumerator();
            int i = 0;
            while (enumerator.MoveNext())
            {
                // Items are compared as comp.Compare(current, item). The result is the position in
                // enumeration order, or -1 when no item compares equal.
                if (comp.Compare(enumerator.Current, item) == 0)
                {
                    return i;
                }
                i++;
            }
            return -1;
        }

        /// <summary>
        /// This method is used to get the small icon for a step.
        /// The adapter path of the step is used to get the adapter. The small icon of this adapter is return with Step Type suffix,
        /// for example: _action.
        /// </summary>
        /// <param name="selectedSteps"></param>
        /// <returns></returns>
        public static int GetAdapterSmallIconIndexWithStepTypeSuffix(StepCollection selectedSteps)
        {
            return GetAdapterIconIndex(selectedSteps.StepType, selectedSteps.Adapter);
        }

        /// <summary>
        /// Gets the icon index of the adapter, using the icon with the suffix of the step type category when it exists.
        /// </summary>
        /// <param name="steptype"> the steptype is used to get the suffix</param>
        /// <param name="adapter"> the small icon of the adapter for this icon</param>
        /// <returns></returns>
        public static int GetAdapterIconIndex(StepType steptype, Adapter adapter)
        {
            // if steptype is null, use the small icon of the adapter.
            int iconIndex = -1;
            if (adapter != null)
            {
                if(steptype != null)
                {
                    // The step-type suffix goes before the extension: "adapter.ico" becomes
                    // "adapter_action.ico", and a name with no dot gets the suffix at its end.
                    // When that image key is missing, or the category is neither Action nor Test,
                    // the adapter's own small icon index is used. A null adapter returns -1.
                    string iconName = adapter.IconName;
                    int insertPos = iconName.LastIndexOf('.');
                    if (insertPos < 0)
                    {
                        insertPos = iconName.Length;
                    }

                    // insert suffix into iconname
                    String typeSuffix = null;
                    switch (steptype.Category)
                    {
                        case API.StepTypeCategories.Action:
                            typeSuffix = ACTION_TYPE_SUFFIX;
                            break;
                        case API.StepTypeCategories.Test:
                            typeSuffix = TEST_TYPE_SUFFIX;
                            break;
                    }

                    // construct the new name
                    if (typeSuffix != null)
                    {
                        // get the step image index from imagelist
                        iconName = iconName.Insert(insertPos, typeSuffix);
                        iconIndex = TSImages.ImageList.Images.IndexOfKey(iconName);
                    }
                }
                if(iconIndex < 0)
                {
                    iconIndex = adapter.SmallIconIndex;
                }
            }
            return iconIndex;
        }

        public static void AddWithoutDuplicates(IList list, IEnumerable enumable, IComparer comp)
        {
            // Each candidate is compared with the list as it grows, so duplicates inside enumable
            // are also added only once. The cost is proportional to the product of the two sizes.
            IEnumerator enumerator = enumable.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (Find(list, enumerator.Current, comp) < 0)
                {
                    list.Add(enumerator.Current);
                }
            }
        }

        public static void Intersection(IList list1, IList list2, IComparer comp)
        {
            int i = 0;
            // i is not advanced after RemoveAt because the next item has shifted into slot i. The
            // order of list1, and any duplicates in it, are kept.
            while (i < list1.Count)
            {
                if (MiscUtil.Find(list2, list1[i], comp) < 0)
                {
                    list1.RemoveAt(i);
                    continue;
                }
                i++;
            }
        }

        /// <summary>
        /// Appends string s2 to string s1, separating them with the specified separator.
        /// </summary>
        /// <param name="s1">The string to modify.</param>
        /// <param name="s2">The string to append to s1.</param>
        /// <param name="separator">The separator.</param>
        public static void AppendWithSeparator(ref string s1, string s2, string separator)
        {
            // The separator is added only when both parts are non-empty. ("a", "", ",") gives "a";
            // ("", "b", ",") gives "b".
            if (s1.Length > 0 && s2.Length > 0)
            {
                s1 = s1 + separator;
            }
            s1 = s1 + s2;
        }

        /// <summary>
        /// Appends string s2 to string s1, separating them with the specified separator.
        /// </summary>
        /// <param name="s1">The string to modify.</param>
        /// <param name="s2">The string to append to s1.</param>
        /// <param name="separator">The separator.</param>
        /// <returns>The modified version of s1.</returns>
        public static string AppendWithSeparator(string s1, string s2, string separator)
        {
            AppendWithSeparator(ref s1, s2, separator);
            return s1;
        }

        /// <summary>
        /// Appends lookupstring s2 to lookupstring s1, following the rules for building a lookup string.
        /// </summary>
        /// <remarks>
        /// Lines of the form "name[x]" are joined with no separator, all others with a '.'.
        /// </remarks>
        /// <param name="s1">first part of the lookupstring</param>
        /// <param name="s2">second part of the lookupstring</param>
        /// <returns> lookupstring formed by concatenating s1 and s2</returns>
        public static string AddLookupStrings(string s1, string s2)
        {
            // An index part is joined directly: "Locals" + "[2]" gives "Locals[2]". Other parts
            // are joined with '.': "Locals" + "x" gives "Locals.x". When s1 is empty, no dot is
            // added.
            if (s2.StartsWith("[", StringComparison.Ordinal))
            {
                return s1 + s2;
            }
            return MiscUtil.AppendWithSeparator(s1, s2, ".");
        }

        public static bool LookupStringStartsWith(string lookupString, string prefix)
        {
            return lookupString.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Parses a string into a list of strings, divided by a delimiter.
        /// </summary>
        /// <remarks>
        /// All leading and trailing white-space is trimmed from each entry in the list.  All empty (white-space) entries are removed from the list.
        /// </remarks>
        /// <param name="list">The list in which the parsed strings should be stored.</param>
        /// <param name="str">The string to parse.</param>
        /// <param name="delimeter">The delimiter for the list.</param>
        public static void StringToList(ArrayList list, string str, string delimeter)
        {
            list.Clear();
#pragma warning disable 618
            // Every character of delimeter acts as a separator on its own. "a, b,,c" with ","
            // gives [a, b, c].
            string[] items = str.Split(delimeter.ToCharArray());
#pragma warning restore 618
            for (int i = 0; i < items.Length; i++)
            {
                string trimmedItem = items[i].Trim();
                if (trimmedItem.Length > 0)
                {
                    list.Add(trimmedItem);
                }
            }
        }

        public static void StringToListWithEscaping(ArrayList list, string srcStr, string delimeter)
        {
            list.Clear();

            string curItemStr = "";

            // A quoted run may contain delimiter characters and escape sequences. The text of the
            // whole item is still trimmed once it ends, so spaces at the very edges of a quoted
            // run are lost. Example: `x, "a,b" ,y` with delimiter "," gives [x, a,b, y].
            for (int i = 0; i < srcStr.Length; i++)
            {
                char curChar = srcStr[i];

                if (delimeter.IndexOf(curChar) != -1)
                {
                    // Start new entry.
                    curItemStr = curItemStr.Trim();
                    if (curItemStr.Length > 0)
                    {
                        list.Add(curItemStr);
                    }
                    curItemStr = "";
                }
                else if (curChar == '"')
                {
                    // String can be enclosed in double quotes.  That way it can contain a delimiter.
                    // Escape sequences use the backslash character, and are handled by UnescapeNextChar.

                    int numCharsBetweenQuotes;
                    bool foundQuote = MiscUtil.FindNextUnescapedQuoteChar(srcStr.Substring(i + 1), out numCharsBetweenQuotes);
                    if (foundQuote)
                    {
                        // The quoted portion is copied without trimming.
                        string quotedPortion = srcStr.Substring(i + 1, numCharsBetweenQuotes);

                        // Process escape sequences
                        quotedPortion = MiscUtil.UnescapeSpecialChars(quotedPortion, false);

                        curItemStr += quotedPortion;
                        // This moves i onto the closing quote, and the loop increment then steps
                        // past it.
                        i += (1 + numCharsBetweenQuotes);
                    }
                    else
                    {
                        // There's no closing quote, so including the rest of the string.
                        curItemStr += srcStr.Substring(i + 1);
                        break;
                    }
                }
                else
                {
                    curItemStr += curChar.ToString();
                }
            }

            // Check for the last one
            curItemStr = curItemStr.Trim();
            if (curItemStr.Length > 0)
            {
                list.Add(curItemStr);
            }
        }

        /// <summary>
        /// Determines whether the specified Strings are equal.
        /// </summary>
        /// <param name="str1">The first String to compare.</param>
        /// <param name="str2">The second String to compare.</param>
        /// <returns>true if the specified Strings are equal; otherwise, false.</returns>
        /// <remarks>
        /// <para>The comparison is case insensitive.</para>
        /// </remarks>
        public static bool StringEqualsIgnoreCase(string str1, string str2)
        {
            // Two null strings compare equal; null never equals a non-null string.
            return String.Equals(str1, str2, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Compares a String with another String.
        /// </summary>
        /// <param name="str1">The first String to compare.</param>
        /// <param name="str2">The second String to compare.</param>
        /// <returns>
        /// <list type="bullet">
        /// <item>
        /// <description>negative Integer if str1 comes before str2</description>
        /// </item>
        /// <item>
        /// <description>positive Integer if str1 comes after str2</description>
        /// </item>
        /// <item>
        /// <description>zero if the two strings are deemed equivalent</description>
        /// </item>
        /// </list>
        /// </returns>
        public static int StringCompareIgnoreCase(string str1, string str2)
        {
            // Ordinal ignore-case compares the upper-cased UTF-16 values, so "_" sorts after "a"
            // ('_' is 95, 'A' is 65), unlike culture-aware ordering.
            return String.Compare(str1, str2, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns a new string in which all instances of a specified String within the current instance are replaced with another specified String.
        /// </summary>
        /// <param name="sourceString">The source String.</param>
        /// <param name="searchString">The searchString in the source String to replace.</param>
        /// <param name="replacementString">The replacementString to replace all Strings matching the searchString in the source String.</param>
        /// <returns>A new instance of a String with all occurrences of the specified String in the sourceString replaced with the replacementString.</returns>
        /// <remarks>
        /// <para>The comparison is case insensitive.</para>
        /// </remarks>
        public static string StringReplaceIgnoreCase(string sourceString, string searchString, string replacementString)
        {
            if (sourceString == null || sourceString.Length <= 0 ||
                searchString == null || searchString.Length <= 0)
            {
                return sourceString;
            }

            int searchStringLength = searchString.Length;
            int srcIndex = 0;
            // When there is no match, the original instance is returned without building a new
            // string.
            int searchIndex = sourceString.IndexOf(searchString, srcIndex, StringComparison.OrdinalIgnoreCase);
            if (searchIndex < 0)
            {
                return sourceString;
            }

            // Matching is ordinal and case-insensitive, and the search resumes after each replaced
            // match, so replacement text is never searched again. ("aXbx", "x", "-") gives "a-b-".
            // An empty or null search string returns the source unchanged.
            StringBuilder retVal = new StringBuilder("", sourceString.Length);
            while (searchIndex >= 0)
            {
                retVal.Append(sourceString.Substring(srcIndex, searchIndex - srcIndex));
                retVal.Append(replacementString);
                srcIndex = searchIndex + searchStringLength;
                searchIndex = sourceString.IndexOf(searchString, srcIndex, StringComparison.OrdinalIgnoreCase);
            }

            int len = sourceString.Length - srcIndex;
            if (len > 0)
            {
                retVal.Append(sourceString.Substring(srcIndex, len));
            }

            return retVal.ToString();
        }

        /// <summary>
        /// Indicates whether str1 contains str2.
        /// </summary>
        /// <param name="str1">The string to search in.</param>
        /// <param name="str2">The string to search for.</param>
        /// <returns>True if the string str1 contains the string str2; Otherwise, false.</returns>
        public static bool StringContainsIgnoreCase(string str1, string str2)
        {
            // An empty str2 always returns true.
            return str1.IndexOf(str2, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        /// <summary>
        /// Converts a double to a string using the specified format.  The number is converted using the ToString() method of the double class.
        /// </summary>
        /// <param name="value">Double to convert.</param>
        /// <param name="format">Format to use.  See the ToString(string) method of the double class for information on the format string.  If the format string is null or an empty string the System.Double.ToString(System.String format) method is called with "G13".</param>
        /// <param name="useCurrentCulture">whether to use the current culture to determine decimal characters. If false, the invariant culture is used.</param>
        /// <exception cref="System.FormatException"> If format is not recognized.</exception>
        /// <returns>The converted number.</returns>
        public static string DoubleToString(double value, string format, bool useCurrentCulture)
        {
            // With no format, "G13" keeps 13 significant digits, so 1.0/3 gives "0.3333333333333".
            if (string.IsNullOrEmpty(format))
            {
                format = "G13";
            }

            return value.ToString(format, useCurrentCulture ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts an Integer to a string.
        /// </summary>
        /// <param name="value">Integer to convert.</param>
        /// <param name="useCurrentCulture">whether to use the current culture to determine decimal characters. If false, the invariant culture is used.</param>
        /// <returns>The converted number.</returns>
        public static string IntToString(int value, bool useCurrentCulture)
        {
            return value.ToString(useCurrentCulture ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts an UInt32 to a string.
        /// </summary>
        /// <param name="value">UInt32 to convert.</param>
        /// <param name="useCurrentCulture">whether to use the current culture to determine decimal characters. If false, the invariant culture is used.</param>
        /// <returns>The converted number.</returns>
        public static string UIntToString(uint value, bool useCurrentCulture)
        {
            return value.ToString(useCurrentCulture ? CultureInfo.CurrentCulture : CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts a list of strings into a single string, with the string specified as a delimeter.
        /// </summary>
        /// <param name="list">The list to convert.</param>
        /// <param name="delimeter">The delimeter to use when converting the list.</param>
        /// <returns>The converted string.</returns>
        public static string ListToString(IList list, string delimeter)
        {
            string retVal = "";
            // Empty entries add no separator, so ["a", "", "b"] with ";" gives "a;b". Every item
            // must be a string, or the foreach cast throws.
            foreach (string str in list)
            {
                MiscUtil.AppendWithSeparator(ref retVal, str, delimeter);
            }
            return retVal;
        }

        /// <summary>
        /// UnquifyName on the array elements which is used for NewArrayElement command in variable editor
        /// </summary>
        /// <param name="arrayObject"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static string UnquifyNameInArray(PropertyObject arrayObject, string name)
        {
            // Only a name that already exists as an element gets a numeric suffix. "item" →
            // "item_1", "item_3" → "item_1" (the old number is dropped), and "a_b" → "a_b1" (no
            // underscore is added, because a non-numeric tail keeps the whole name as the prefix).
            // A leading underscore, such as "_3", is treated as having no suffix, giving "_3_1".
            if (arrayObject.Exists("[" + name + "]", 0))
            {
                string prex = name;
                int pos = name.LastIndexOf('_');
                if (pos <= 0)
                {
                    prex = prex + "_";
                }
                else
                {
                    string num = name.Substring(pos + 1);
                    int index = -1;
                    if (int.TryParse(num, out index))
                    {
                        prex = name.Substring(0, pos + 1);
                    }
                }

                name = prex + "1";
                uint i = 2;
                // Counting continues upward from 2 until an unused name is found, so the result is
                // always unique within the array at the time of the call.
                while (arrayObject.Exists("[" + name + "]", 0))
                {
                    name = prex + i.ToString();
                    ++i;
                }
            }
            return name;
        }


        /// <summary>
        /// Returns a formatted string from the TSSEqEdit.dll resources located in the TestStand
        /// Administrator Resource file.  The "category" string is the resource category; the
        /// "symbol" string is the resource symbol.  Format parameters for the resource the passed
        /// as additional arguments.
        /// </summary>
        /// <remarks>
        ///     The category name this utility method expects is module specific.  So this method is to handle all the resources
        ///     in the resource system, which might be using different resource category names of Teststand components.
        /// </remarks>
        /// <param name="category">Tag in the Admin resource file.
        /// Should be prefixed and suffixed with '['.<i>Example:</i> "[SEQEDIT]"</param>
        ///  <param name="symbol">Symbol Kay for accessing resource.</param>
        /// <param name="found">Local variable to be set to true if the resource is found</param>
        /// <param name="args">Array of objects that corresond to symbols in the formatted
        /// string.</param>
        /// <returns>Resource String containing formatted parameters.</returns>
        public static string RStringFormat(API.Engine engine, string category, string symbol, out bool found, params object[] args)
        {
            object foundObject;
            string resourceString = engine.GetResourceString(category, symbol, "", out foundObject);
            found = (bool)foundObject;
            if (found)
            {
                string retVal = string.Empty;
                try
                {
                    // A format failure returns a diagnostic string instead of throwing. A symbol
                    // that is not found is returned as is, unformatted.
                    retVal = string.Format(resourceString, args);
                }
                catch
                {
                    retVal = "Error formatting \"" + resourceString + "\" with args " + args?.ToString();
                }

                return retVal;
            }
            else
            {
                return symbol;
            }
        }

        /// <summary>
        /// Returns a formatted string from the DotNetSupport.dll resources located in the TestStand
        /// Administrator Resource file.  The "category" string is the resource category; the
        /// "symbol" string is the resource symbol.  Format parameters for the resource the passed
        /// as additional arguments.
        /// </summary>
        /// <remarks>
        /// The category name this utility method expects is module specific.  So this method is to handle all the resources
        /// in the resource system, which might be using different resource category names of Teststand components.
        /// </remarks>
        /// <param name="engine">Engine being used.</param>
        /// <param name="category">Tag in the Admin resource file.
        /// Should be prefixed and suffixed with '['.<i>Example:</i> "[SEQEDIT]" </param>
        /// <param name="symbol">symbol Kay for accessing resource.</param>
        /// <param name="args">Array of objects that corresond to symbols in the formatted
        /// string.</param>
        /// <returns>resource String containing formatted parameters.</returns>
        public static string RStringFormat(API.Engine engine, string category, string symbol, params object[] args)
        {
            bool ignored;
            return RStringFormat(engine, category, symbol, out ignored, args);
        }

        /// <summary>
        /// Returns the string from the DotNetSupport.dll resources located in the TestStand
        /// Administrator Resource file.  The "category" string is the resource category; the
        /// "symbol" string is the resource symbol.
        /// </summary>
        /// <remarks>
        /// The category name this utility method expects is module specific.  So this method is to handle all the resources
        /// in the resource system, which might be using different resource category names of Teststand components.
        /// </remarks>
        /// <param name="tsEngine">Engine being used.</param>
        /// <param name="category">Tag in the Admin resource file. Should be prefixed and suffixed with '['.<i>Example:</i> "[SEQEDIT]" </param>
        /// <param name="symbol">symbol Kay for accessing resource.</param>
        /// <param name="found">If the resource was found, this is true; otherwise, this is false.</param>
        /// <returns>Resource String.</returns>
        public static string RString(API.Engine tsEngine, string category, string symbol, out bool found)
        {
            found = false;
            object foundObject;
            // The symbol is also passed as the default value, so a missing resource comes back as
            // the symbol text itself.
            string retVal = tsEngine.GetResourceString(category, symbol, symbol, out foundObject);
            found = (bool)foundObject;

            return retVal;
        }

        /// <summary>
        /// Returns the string from the DotNetSupport.dll resources located in the TestStand
        /// Administrator Resource file.  The "category" string is the resource category; the
        /// "symbol" string is the resource symbol. If the resource is not found,
        /// then the resource key/symbol is returned, which indicates that the resource
        /// is not found, something is wrong.
        /// </summary>
        /// <remarks>
        /// The category name this utility method expects is module specific.  So this method is to handle all the resources
        /// in the resource system, which might be using different resource category names of Teststand components.
        /// </remarks>
        /// <param name="tsEngine">Engine being used.</param>
        /// <param name="category">Tag in the Admin resource file.
        /// Should be prefixed and suffixed with '['.<i>Example:</i> "[SEQEDIT]"</param>
        /// <param name="symbol">symbol Kay for accessing resource.</param>
        /// <returns>Resource String.</returns>
        public static string RString(API.Engine tsEngine, string category, string symbol)
        {
            object foundObject;
            return tsEngine.GetResourceString(category, symbol, symbol, out foundObject);
        }

        /// <summary>
        /// Returns a formatted string from the DotNetSupport.dll resources located in the TestStand Administrator Resource file.
        /// The "category" string is the resource category; The "symbol" string is the resource symbol.
        /// </summary>
        /// <remarks>
        /// The category name this utility method expects is module specific. So this method is to handle all the resources
        /// in the resource system, which might be using different resource category names of Teststand components.
        /// </remarks>
        /// <param name="tsEngine">Engine being used.</param>
        /// <param name="category">Tag in the Admin resource file.
        /// Should be prefixed and suffixed with '['.<i>Example:</i> "[SEQEDIT]"</param>
        /// <param name="symbol">symbol Kay for accessing resource.</param>
        /// <param name="replacements">Key / value pairs from the replacements of the resource string</param>
        /// <param name="found">If the resource was found, this is true; otherwise, this is false.</param>
        /// <param name="args">Array of objects that corresond to symbols in the formatted string.</param>
        /// <returns>Resource String.</returns>
        public static string RStringReplace(API.Engine tsEngine, string category, string symbol, Dictionary<string, string> replacements, out bool found, params object[] args)
        {
            // Formatting, or the plain lookup when no args are given, happens first. Replacements
            // are applied afterwards, only when the resource was found. They are ordinal and
            // case-sensitive and run in dictionary order, so a later key can match text inserted
            // by an earlier one.
            string retStr = args.Length > 0 ? MiscUtil.RStringFormat(tsEngine, category, symbol, out found, args) : MiscUtil.RString(tsEngine, category, symbol, out found);

            if (found && replacements != null)
            {
                foreach (KeyValuePair<string, String> kvp in replacements)
                {
                    retStr = retStr.Replace(kvp.Key, kvp.Value);
                }
            }

            return retStr;
        }

        /// <summary>
        /// Returns the string from the DotNetSupport.dll resources located in the TestStand Administrator Resource file.
        /// The "category" string is the resource category; the "symbol" string is the resource symbol.
        /// </summary>
        /// <remarks>
        /// The category name this utility method expects is module specific. So this method is to handle all the resources
        /// in the resource system, which might be using different resource category names of Teststand components.
        /// </remarks>
        /// <param name="tsEngine">Engine being used.</param>
        /// <param name="category">Tag in the Admin resource file.
        /// Should be prefixed and suffixed with '['.<i>Example:</i> "[SEQEDIT]"</param>
        /// <param name="symbol">symbol Kay for accessing resource.</param>
        /// <param name="replacements">Key / value pairs from the replacements of the resource string</param>
        /// <param name="args">Array of objects that corresond to symbols in the formatted string.</param>
        /// <returns>Resource String.</returns>
        public static string RStringReplace(API.Engine tsEngine, string category, string symbol, Dictionary<string, string> replacements, params object[] args)
        {
            bool ignored;
            return RStringReplace(tsEngine, category, symbol, replacements, out ignored, args);
        }

        /// <summary>
        /// Get a string representation of the last COM or Wrapper exception
        /// reported by the TestStand engine.
        /// </summary>
        public static string GetExceptionMessage(API.Engine tsEngine, Exception exception)
        {
            int errorCode = 0;
            string source = string.Empty;

            COMException comException = exception as COMException;
            if (comException != null)
            {
                errorCode = comException.ErrorCode;
                source = comException.Source;
            }

            return MiscUtil.GetExceptionMessage(tsEngine, errorCode, exception.Message, source);
        }

        /// <summary>
        /// Gets a string description of the specified error arguments.
        /// </summary>
        /// <param name="tsEngine">
        /// The TestStand engine.  If you pass null for this argument, the method may not be able to retrieve an
        /// accurate message string for the specified error code.  If you pass null, this method only returns
        /// the string passed in as the message argument.
        /// </param>
        /// <param name="errorCode">The COM error code.</param>
        /// <param name="message">The message returned from the exception.</param>
        /// <param name="source">The source of the exception.</param>
        public static string GetExceptionMessage(API.Engine tsEngine, int errorCode, string message, string source)
        {
            StringBuilder strBuilder = new StringBuilder(message);

            // Messages for the undo error code are left as they are. VerifyChangeCountForUndo
            // already builds a complete, localized text for that code.
            if (tsEngine != null && errorCode != UNABLE_TO_UNDO_ERROR_CODE)
            {
                // Exceptions that are not COMExceptions arrive here with error code 0, so only
                // their message, plus the source if one is given, is shown.
                if (errorCode != 0)
                {
                    string formattedErrorCode = MiscUtil.RString(tsEngine, "ENGINE", "ERROR_CODE");
                    formattedErrorCode = formattedErrorCode.Replace("%1", MiscUtil.IntToString(errorCode, false));

                    string errorStr;
                    tsEngine.GetErrorString((TSError)errorCode, out errorStr);

                    // If the get error string already contains the error number information, then don't add it again.
                    if (!message.Contains(errorStr) && !errorStr.Contains("%1"))
                    {
                        if (formattedErrorCode.Length > 0 && formattedErrorCode[formattedErrorCode.Length - 1] != '.')
                        {
                            formattedErrorCode += ",";
                        }
                        formattedErrorCode += " ";
                        formattedErrorCode += errorStr;
                    }

                    // A message that already spans several lines gets a blank line before the
                    // error code, which keeps the code visually separate.
                    if (strBuilder.ToString().Contains("\n"))
                    {
                        strBuilder.Append("\n");
                    }
                    strBuilder.Append("\n");
                    strBuilder.Append(formattedErrorCode);
                }

                if (!IsEmpty(source))
                {
                    // Report the source of the error, since it's useful to know whether it is from our code or TestStand's.
                    string formattedSource = "\n";
                    formattedSource += MiscUtil.RString(tsEngine, "ENGINE", "SOURCE");
                    formattedSource = formattedSource.Replace("%1", source);
                    strBuilder.Append(formattedSource);
                }
            }

            return strBuilder.ToString();
        }

        /// <summary>
        /// Displays an error message to the user.
        /// </summary>
        /// <param name="tsEngine">The engine the user is operating.</param>
        /// <param name="caption">The caption of the error message.</param>
        /// <param name="errorMessage">The error message to display.</param>
        public static void DisplayErrorMessage(API.Engine tsEngine, string caption, string errorMessage)
        {
            DisplayErrorMessage(null, tsEngine, caption, errorMessage);
        }

        /// <summary>
        /// Displays an error message to the user.
        /// </summary>
        /// <param name="owner">The parent of this error message display.</param>
        /// <param name="tsEngine">The engine the user is operating.</param>
        /// <param name="caption">The caption of the error message.</param>
        /// <param name="errorMessage">The error message to display.</param>
        public static void DisplayErrorMessage(IWin32Window owner, API.Engine tsEngine, string caption, string errorMessage)
        {
            // An empty caption is replaced with the default dialog caption from the resources.
            if (caption.Length == 0)
            {
                caption = MiscUtil.RString(tsEngine, "SEQEDIT_DIALOGS", "SEQEDIT_DEF_CAPTION");
            }
            DisplayErrorMessage(owner, caption, errorMessage);
        }

        /// <summary>
        /// Displays an error message to the user.
        /// </summary>
        /// <param name="caption">The caption of the error message.</param>
        /// <param name="errorMessage">The error message to display.</param>
        public static void DisplayErrorMessage(string caption, string errorMessage)
        {
            DisplayErrorMessage((IWin32Window)null, caption, errorMessage);
        }

        /// <summary>
        /// Displays an error message to the user.
        /// </summary>
        /// <param name="owner">The parent of this error message display.</param>
        /// <param name="caption">The caption of the error message.</param>
        /// <param name="errorMessage">The error message to display.</param>
        public static void DisplayErrorMessage(IWin32Window owner, string caption, string errorMessage)
        {
            // Without an owner, the message box is not parented to any window.
            if (owner != null)
            {
                MessageBox.Show(owner, errorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            else
            {
                MessageBox.Show(errorMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Displays an exception thrown from an engine sub-method to the user.
        /// </summary>
        public static void DisplayException(API.Engine tsEngine, Exception exception)
        {
            DisplayException(null, tsEngine, exception);
        }

        /// <summary>
        /// Displays an exception thrown from an engine sub-method to the user.
        /// </summary>
        public static void DisplayException(IWin32Window owner, API.Engine tsEngine, Exception exception)
        {
            DisplayException(owner, tsEngine, "", exception);
        }

        /// <summary>
        /// Displays an exception thrown from an engine sub-method to the user.
        /// </summary>
        public static void DisplayException(API.Engine tsEngine, string caption, Exception exception)
        {
            DisplayException(null, tsEngine, caption, exception);
        }

        /// <summary>
        /// Displays an exception thrown from an engine sub-method to the user.
        /// </summary>
        public static void DisplayException(IWin32Window owner, API.Engine tsEngine, string caption, Exception exception)
        {
            MiscUtil.DisplayErrorMessage(owner, tsEngine, caption, MiscUtil.GetExceptionMessage(tsEngine, exception));
        }

    /// <summary>
    /// Displays an exception thrown from an engine sub-method to the user.
    /// </summary>
    /// <param name="tsEngine">Engine being used.</param>
    /// <param name="errorCode">Teststand Error when the Exception is being raised.</param>
    /// <param name="message">Exception message raised.</param>
    /// <param name="source">Source of the Exception.</param>
    public static void DisplayException(API.Engine tsEngine, int errorCode, string message, string source)
        {
            DisplayException(null, tsEngine, errorCode, message, source);
        }

        /// <summary>
        /// Displays an exception thrown from an engine sub-method to the user.
        /// </summary>
        /// <param name="owner">The parent of this exception message display.</param>
        /// <param name="tsEngine">Engine being used.</param>
        /// <param name="errorCode">Teststand Error when the Exception is being raised.</param>
        /// <param name="message">Exception message raised.</param>
        /// <param name="source">Source of the Exception.</param>
        public static void DisplayException(IWin32Window owner, API.Engine tsEngine, int errorCode, string message, string source)
        {
            DisplayException(owner, tsEngine, "", errorCode, message, source);
        }

        /// <summary>
        /// Displays an exception thrown from an engine sub-method to the user.
        /// </summary>
        /// <param name="tsEngine">Engine being used.</param>
        /// <param name="caption">The caption of the exception message.</param>
        /// <param name="errorCode">Teststand Error when the Exception is being raised.</param>
        /// <param name="message">Exception message raised.</param>
        /// <param name="source">Source of the Exception.</param>
        public static void DisplayException(API.Engine tsEngine, string caption, int errorCode, string message, string source)
        {
            DisplayException(null, tsEngine, caption, errorCode, message, source);
        }

        /// <summary>
        /// Displays an exception thrown from an engine sub-method to the user.
        /// </summary>
        /// <param name="owner">The parent of this exception message display.</param>
        /// <param name="tsEngine">Engine being used.</param>
        /// <param name="caption">The caption of the exception message.</param>
        /// <param name="errorCode">Teststand Error when the Exception is being raised.</param>
        /// <param name="message">Exception message raised.</param>
        /// <param name="source">Source of the Exception.</param>
        public static void DisplayException(IWin32Window owner, API.Engine tsEngine, string caption, int errorCode, string message, string source)
        {
            MiscUtil.DisplayErrorMessage(owner, tsEngine, caption, MiscUtil.GetExceptionMessage(tsEngine, errorCode, message, source));
        }

        /// <summary>
        /// Shows a context menu that is attached to the control only while it is shown.
        /// </summary>
        /// <param name="cmenu"></param>
        /// <param name="ctrl"></param>
        /// <param name="loc"></param>
        public static void ShowTemporaryContextMenu(ContextMenu cmenu, Control ctrl, Point loc)
        {
            ctrl.ContextMenu = cmenu;
            // The menu is attached only while it is shown, and ctrl.ContextMenu is cleared again
            // once Show returns.
            cmenu.Show(ctrl, loc);
            ctrl.ContextMenu = null;
        }

        /// <summary>
        /// Calculates the change between two sizes and applies that change to another size.
        /// The size of form1 is scaled to the size of form2.
        /// </summary>
        /// <param name="srcForm1">The size of the first form to scale from</param>
        /// <param name="srcForm2">The size of the first form to scale to</param>
        /// <param name="destForm1">The original size of the second form to scale from</param>
        /// <param name="destForm2">The size of the second form to scale to</param>
        /// <returns></returns>
        public static bool GetProportionalSize(Size srcForm1, Size srcForm2, Size destForm1, out Size destForm2)
        {
            destForm2 = new Size(0, 0);
            if (srcForm1.Width > 0 && srcForm1.Height > 0 && destForm1.Width > 0 && destForm1.Height > 0)
            {
                // Each axis keeps the same fractional change. Example: src 100x100 → 80x50 and
                // dest 200x300 give deltas 0.2*200 = 40 and 0.5*300 = 150, so the result is
                // 160x150. Each delta is truncated toward zero before it is subtracted.
                double deltaWidth = ((double)(srcForm1.Width - srcForm2.Width) / (double)srcForm1.Width) * destForm1.Width;
                double deltaHeight = ((double)(srcForm1.Height - srcForm2.Height) / (double)srcForm1.Height) * destForm1.Height;
                destForm2 = new System.Drawing.Size(destForm1.Width - (int)deltaWidth, destForm1.Height - (int)deltaHeight);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Converts a System.Drawing.Color to COLORREF suitable for use with Win32Interop.WindowsFunction.SendMessage.
        /// </summary>
        public static int ConvertColorToRGB(Color color)
        {
            // convert system colors to absolute colors prior to call since win32 is not aware of .Net's concept of system colors
            if (color.IsSystemColor)
            {
                // A system color is reduced to its current ARGB value before conversion. ToWin32
                // drops the alpha and packs the channels as 0x00BBGGRR, so R=0x12, G=0x34, B=0x56
                // gives 0x563412.
                color = Color.FromArgb(color.ToArgb());
            }
            return System.Drawing.ColorTranslator.ToWin32(color);
        }

        /// <summary>
        /// Extracts a given number of characters from the left of a string.
        /// </summary>
        /// <param name="str">The string to work on.</param>
        /// <param name="numChars">The number of characters to return.</param>
        /// <returns>The left-most string.</returns>
        public static string Left(string str, int numChars)
        {
            // A count longer than the string is clamped: Left("abc", 5) returns "abc". A negative
            // count makes Substring throw.
            numChars = Math.Min(numChars, str.Length);
            return str.Substring(0, numChars);
        }

        /// <summary>
        /// Extracts a given number of characters from the right of a string.
        /// </summary>
        /// <param name="str">The string to work on.</param>
        /// <param name="numChars">The number of characters to return.</param>
        /// <returns>The right-most string.</returns>
        public static string Right(string str, int numChars)
        {
            // A count longer than the string is clamped: Right("abc", 5) returns "abc". A negative
            // count makes Substring throw.
            numChars = Math.Min(numChars, str.Length);
            return str.Substring(str.Length - numChars);
        }

        /// <summary>
        /// Reports the type of the specified object.
        /// </summary>
        /// <param name="propObj">The object.</param>
        /// <returns>The type.</returns>
        public static API.PropertyValueTypes GetPropertyObjectType(API.PropertyObject propObj)
        {
            bool isArray;
            bool isObject;
            string typeName;
            return GetPropertyObjectType(propObj, out isArray, out isObject, out typeName);
        }

        /// <summary>
        /// Reports the type of the specified object.
        /// </summary>
        /// <param name="propObj">The object.</param>
        /// <param name="isArray">When GetPropertyObjectType returns, this is true if the object is an array; otherwise, false.</param>
        /// <returns>The type.</returns>
        public static API.PropertyValueTypes GetPropertyObjectType(API.PropertyObject propObj, out bool isArray)
        {
            bool isObject;
            string typeName;
            return GetPropertyObjectType(propObj, out isArray, out isObject, out typeName);
        }

        /// <summary>
        /// Reports the type of the specified object.
        /// </summary>
        /// <param name="propObj">The object.</param>
        /// <param name="isArray">When GetPropertyObjectType returns, this is true if the object is an array; otherwise, false.</param>
        /// <param name="isObject">When GetPropertyObjectType returns, this is true if the object is an object; otherwise, false.</param>
        /// <returns>The type.</returns>
        public static API.PropertyValueTypes GetPropertyObjectType(API.PropertyObject propObj, out bool isArray, out bool isObject)
        {
            string typeName;
            return GetPropertyObjectType(propObj, out isArray, out isObject, out typeName);
        }

        /// <summary>
        /// Reports the type of the specified object.
        /// </summary>
        /// <param name="propObj">The object.</param>
        /// <param name="isArray">When GetPropertyObjectType returns, this is true if the object is an array; otherwise, false.</param>
        /// <param name="isObject">When GetPropertyObjectType returns, this is true if the object is an object; otherwise, false.</param>
        /// <param name="typeName">When GetPropertyObjectType returns, this is the type name of the object, which may be an empty string.</param>
        /// <returns>The type.</returns>
        public static API.PropertyValueTypes GetPropertyObjectType(API.PropertyObject propObj, out bool isArray, out bool isObject, out string typeName)
        {
            // An empty lookup string with options 0 reports on the object itself.
            return propObj.GetType("", 0, out isObject, out isArray, out typeName);
        }

        /// <summary>
        /// Determines whether the specified object is a container.
        /// </summary>
        /// <param name="propObj">The Object.</param>
        /// <returns>True if the specified object is a container; otherwise, false.</returns>
        public static bool PropertyObjectIsContainer(API.PropertyObject propObj)
        {
            bool isArray;
            bool isObject;
            string typeName;
            API.PropertyValueTypes typeVal = MiscUtil.GetPropertyObjectType(propObj, out isArray, out isObject, out typeName);

            // For arrays the element type decides, so an array of containers also counts as a
            // container.
            if (isArray)
            {
                GetArrayObjectInfo(propObj, "", out typeVal);
            }

            return (typeVal == API.PropertyValueTypes.PropValType_Container);
        }

        /// <summary>
        /// Gets the number of dimensions and type of an array property object.
        /// </summary>
        /// <remarks>
        /// You use this method rather than getting both properties independantly to minimize the number of COM calls to TestStand's COM API.
        /// </remarks>
        /// <param name="arrayObj">Array property object.</param>
        /// <param name="lookupString"></param>
        /// <param name="elementType">The type of the array.</param>
        /// <returns>the number of dimensions in the array.</returns>
        public static int GetArrayObjectInfo(API.PropertyObject arrayObj, string lookupString, out API.PropertyValueTypes elementType)
        {
            int dim;
            string baseLookupStr;
            string sizesLookupStr;

            // A single GetDimensions call returns both the dimension count and the element type,
            // which saves a second COM call.
            arrayObj.GetDimensions(lookupString, 0, out baseLookupStr, out sizesLookupStr, out dim, out elementType);

            return dim;
        }

        /// <summary>
        /// Gets the number of dimensions of an array property object.
        /// </summary>
        /// <param name="arrayObj">Array property object.</param>
        /// <returns>the number of dimensions in the array.</returns>
        /// <exception cref="System.ArgumentException">If arrayObj is not a property object of an array.</exception>
        public static int GetArrayDimensions(API.PropertyObject arrayObj)
        {
            int dim;
            int retVal = 0;

            string baseLookupStr;
            string sizesLookupStr;
            PropertyValueTypes elementType;

            arrayObj.GetDimensions("", 0, out baseLookupStr, out sizesLookupStr, out dim, out elementType);

            // Each '[' in the base lookup string counts as one dimension. A base lookup containing
            // two bracket pairs returns 2.
            foreach (char c in baseLookupStr)
            {
                if (c == '[')
                {
                    retVal++;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Determines whether the specified object is an array.
        /// </summary>
        /// <param name="propObj">The object.</param>
        /// <returns>True if the specified object is an array; otherwise, false.</returns>
        public static bool PropertyObjectIsArray(API.PropertyObject propObj)
        {
            if (propObj != null)
            {
                bool isArray;
                bool isObject;
                string typeName;
                MiscUtil.GetPropertyObjectType(propObj, out isArray, out isObject, out typeName);
                return isArray;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Determines whether the specified variable is a session
        /// </summary>
        /// <param name="propObj">The variable object</param>
        /// <param name="checkForAttributes">Whether the session data attribute must also exist.</param>
        /// <returns>True if the specified variable is a session object; otherwise, false.</returns>
        internal static bool VariableIsIOSession(PropertyObject propObj, bool checkForAttributes = false)
        {
            bool isIOSession = false;
            if (propObj != null)
            {
                if (propObj.IsAliasObject("", 0))
                {
                    propObj = propObj.GetPropertyObject("", 0);
                }

                isIOSession = (propObj.Type.TypeName == "NI_IOSession");

                // When the object has no attributes at all, checkForAttributes does not apply, and
                // the result depends only on the type name.
                if (checkForAttributes && propObj.HasAttributes)
                {
                    isIOSession = (isIOSession & propObj.Attributes.Exists("SessionData", 0));
                }
            }
            return isIOSession;
        }

        /// <summary>
        /// Determines whether the specified variable is a session
        /// </summary>
        /// <param name="propObj">The variable object</param>
        /// <returns>True if the specified variable is a session object; otherwise, false.</returns>
        internal static bool VariableIsCustomPanelSession(PropertyObject propObj)
        {
            bool isCustomPanelSession = false;
            if (propObj != null)
            {
                if (propObj.IsAliasObject("", 0))
                {
                    propObj = propObj.GetPropertyObject("", 0);
                }

                // Only number-typed objects that carry the panel-info attribute count as custom
                // panel sessions.
                isCustomPanelSession = (propObj.HasAttributes && propObj.Type.ValueType == PropertyValueTypes.PropValType_Number
                    && propObj.Attributes.Exists("NI.CustomPanelInfo", 0));
            }
            return isCustomPanelSession;
        }

        /// <summary>
        /// Returns if a variable is a NI_IOSession that was autocreated
        /// </summary>
        /// <param name="variablePropObj">Property object representing the variable to check</param>
        /// <returns> The variable is a session autocreated internally by TestStand</returns>
        internal static bool IsAutoCreatedVariable(PropertyObject variablePropObj)
        {
            if (variablePropObj != null)
            {
                if (variablePropObj.IsAliasObject("", 0))
                {
                    variablePropObj = variablePropObj.GetPropertyObject("", 0);
                }
            }

            // IO sessions are checked for "IsAutoCreated". Other variables are checked for
            // "NI.IsAutoCreated", and only when they have attributes.
            if (VariableIsIOSession(variablePropObj))
            {
                return variablePropObj.Attributes.Exists("IsAutoCreated", 0);
            }

            return variablePropObj.HasAttributes && variablePropObj.Attributes.Exists("NI.IsAutoCreated", 0);
        }

        /// <summary>
        /// Determines whether the specified array contains a string.
        /// </summary>
        /// <param name="propObj">An array.</param>
        /// <param name="name">A string.</param>
        /// <returns>True if the specified array contains a string; otherwise, false.</returns>
        public static bool ContainsArrayElementName(API.PropertyObject propObj, string name)
        {
            bool isArray;
            API.PropertyObject paramArrayObj = propObj.GetPropertyObject("", 0);
            MiscUtil.GetPropertyObjectType(paramArrayObj, out isArray);
            if (isArray)
            {
                // Elements are compared by name, ignoring case, so the match covers names only,
                // not values.
                int arrayLen = paramArrayObj.GetNumElements();
                for (int i = 0; i < arrayLen; i++)
                {
                    API.PropertyObject paramObj = paramArrayObj.GetPropertyObjectByOffset(i, 1024);
                    if (MiscUtil.StringEqualsIgnoreCase(paramObj.Name, name))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public static string GetTestStandLocalMachineRegistryKeyName(API.Engine engine)
        {
            string retVal = null;

            // Find match searching on path
            string tsPath = engine.GetTestStandPath(API.TestStandPaths.AdminCurrentVersion);

            // The result is the first version subkey whose Path, with any trailing separator
            // removed, matches the current install path. When no subkey matches, the result is
            // null.
            using (RegistryKey keyParent = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\National Instruments\TestStand"))
            {
                if (keyParent != null)
                {
                    string[] versions = keyParent.GetSubKeyNames();
                    foreach (string version in versions)
                    {
                        using (RegistryKey keyVersion = keyParent.OpenSubKey(version))
                        {
                            if (keyVersion != null)
                            {
                                String path = keyVersion.GetValue("Path") as String;
                                if (path != null)
                                {
                                    path = TSPath.StripTrailingSeparatorIfNeeded(path);
                                    if (TSPath.PathCompare(tsPath, path) == 0)
                                    {
                                        retVal = @"SOFTWARE\National Instruments\TestStand\" + version;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Helpfer method: Checks the registry to see if LabVIEW 2012 Run-Time Engine or newer is installed on this machine
        /// </summary>
        /// <returns> true if LabVIEW 12.0.0 Run-Time Engine or higher is installed </returns>
        public static bool LV12OrLaterRunTimeEngineIsInstalled()
        {
            Version minimumVersion = new Version(12, 0);
            using (RegistryKey subKeyLVRTE = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\National Instruments\LabVIEW Run-Time"))
            {
                if (subKeyLVRTE != null)
                {
                    string[] versions = subKeyLVRTE.GetSubKeyNames();
                    // Subkey names that do not parse as a version are skipped. Any parsed version
                    // of 12.0 or higher returns true.
                    foreach (string version in versions)
                    {
                        Version currentVersion;
                        if (Version.TryParse(version, out currentVersion))
                        {
                            if (currentVersion >= minimumVersion)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }
        public static bool IsRootAttribute(API.PropertyObject obj)
        {
            API.PropertyObject parent = obj.Parent;
            // True only for the object that is its parent's Attributes container itself, not for
            // an attribute inside it.
            return (parent != null && parent.HasAttributes && parent.Attributes == obj);
        }

        public static bool IsRootTypeAttribute(API.PropertyObject obj)
        {
            API.PropertyObject parent = obj.Parent;
            return (parent != null && parent.HasTypeAttributes && parent.TypeAttributes == obj);
        }

        public static bool IsArrayElement(API.PropertyObject obj)
        {
            API.PropertyObject parent = obj.Parent;
            // Attribute and type-attribute containers of an array are children of the array
            // without being elements, so they are excluded.
            return (parent != null && parent.Type.ValueType == PropertyValueTypes.PropValType_Array && !IsRootAttribute(obj) && !IsRootTypeAttribute(obj));
        }

        /// <summary>
        /// Determines whether a PropertyObject represents an array element prototype.
        /// </summary>
        /// <param name="obj">the PropertyObject to test.</param>
        /// <returns>true if <paramref name="obj"/> represents an array element prototype.  Otherwise, false.</returns>
        public static bool IsArrayElementPrototype(API.PropertyObject obj)
        {
            API.PropertyObject parent = obj.Parent;

            if (parent != null)
            {
                API.PropertyObjectType elementType = parent.Type.ElementType;
                if (elementType != null)
                {
                    // Only arrays whose element type is named or is a container are checked for a
                    // prototype.
                    if (elementType.TypeName.Length > 0 || elementType.ValueType == API.PropertyValueTypes.PropValType_Container)
                    {
                        if (parent.ArrayElementPrototype == obj)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        public static int PropValTypeToPropValTypeFlagsEx(API.PropertyValueTypes type, bool isArray)
        {
            if (type == API.PropertyValueTypes.PropValType_Enum && isArray)
            {
                // For an array of enumerations, use the flag for an array of named types.
                return 0x00000800;
            }
            else if (type != API.PropertyValueTypes.PropValType_Enum)
            {
                // For all other types, use the native set of flags
                return MiscUtil.PropValTypeToPropValTypeFlags(type, isArray);
            }
            else
            {
                // For a scalar enumeration, use the named type flag.
                return 0x00000020;
            }
        }

        /// <summary>
        /// Convert a TestStand property value type to TestStand's internal value type flags.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="isArray">True if the type is for an array of that type; otherwise, false.</param>
        /// <returns>the equivalent flags value for the type and isArray parameters.</returns>
        public static int PropValTypeToPropValTypeFlags(API.PropertyValueTypes type, bool isArray)
        {
            switch (type)
            {
                case API.PropertyValueTypes.PropValType_String:
                    return isArray ? 0x00000040 : 0x00000001;

                case API.PropertyValueTypes.PropValType_Container:
                    return isArray ? 0x00000400 : 0x00000010;

                case API.PropertyValueTypes.PropValType_NamedType:
                    return isArray ? 0x00000800 : 0x00000020;

                case API.PropertyValueTypes.PropValType_Boolean:
                    return isArray ? 0x00000080 : 0x00000002;

                case API.PropertyValueTypes.PropValType_Enum:
                    return 0x00020000;

                case API.PropertyValueTypes.PropValType_Reference:
                    return isArray ? 0x00000200 : 0x00000008;

                case API.PropertyValueTypes.PropValType_Number:
                    return isArray ? 0x00000100 : 0x00000004;

                default:
                    return -1;
            }
        }

        /// <summary>
        /// Gets TestStand's internal representation of the specified object's type and dimensions.
        /// </summary>
        /// <param name="obj">A Teststand property object.</param>
        /// <returns>TestStand's internal representation of the specified object's type and dimensions.</returns>
        public static int GetPropValTypeFlagsForObject(API.PropertyObject obj)
        {
            bool isArray = PropertyObjectIsArray(obj);
            return PropValTypeToPropValTypeFlags(obj.Type.ValueType, isArray);
        }

        /// <summary>
        /// Determines whether the specified PropertyObject is the parameters object for a Sequence.
        /// </summary>
        /// <param name="propertyObject">The PropertyObject to examine.</param>
        /// <returns>True if the specified object is a Parameters property object; otherwise, false.</returns>
        public static bool IsParametersObject(API.PropertyObject propertyObject)
        {
            if (propertyObject != null)
            {
                API.Sequence sequenceParent = propertyObject.Parent as API.Sequence;
                return (sequenceParent != null && sequenceParent.Parameters == propertyObject);
            }
            return false;
        }

        /// <summary>
        /// Determines whether the specified EvaluationTypes are equal.
        /// </summary>
        /// <param name="evaluationTypes1">First EvaluationTypes to compare.</param>
        /// <param name="evaluationTypes2">Second EvaluationTypes to compare.</param>
        /// <returns>True if the specified EvaluationTypes are equal; otherwise, false.</returns>
        public static bool EvaluationTypesEqual(API.EvaluationTypes evaluationTypes1, API.EvaluationTypes evaluationTypes2)
        {
            // Two evaluation types are equal only when the flags and all four arrays match element
            // by element, in order.
            return (evaluationTypes1.PropertyValueTypeFlags == evaluationTypes2.PropertyValueTypeFlags)
                && (ArrayEquals(evaluationTypes1.NamedTypes, evaluationTypes2.NamedTypes))
                && (ArrayEquals(evaluationTypes1.ArrayOfNamedTypes, evaluationTypes2.ArrayOfNamedTypes))
                && (ArrayEquals(evaluationTypes1.AllowedRepresentations, evaluationTypes2.AllowedRepresentations))
                && (ArrayEquals(evaluationTypes1.AllowedArrayRepresentations, evaluationTypes2.AllowedArrayRepresentations));
        }

        public static bool DisplayBrowserForComputerDialog(IWin32Window owner, ref string path)
        {
            bool success = false;
            // Fetch the IDL form for this special folder.
            const int CSIDL_NETWORK = 18;
            IntPtr pIDL = IntPtr.Zero;
            IntPtr displayName = IntPtr.Zero;
            try
            {
                Win32Interop.BrowseInfo bi = new Win32Interop.BrowseInfo();
                bi.title = "";
                bi.callback = null;
                bi.flags = (int)Win32Interop.BrowseInfoFlags.BIF_BROWSEFORCOMPUTER;
                bi.hwndOwner = owner.Handle;

                // 520 bytes hold 260 UTF-16 characters, which PtrToStringUni reads back. path is
                // left unchanged when the dialog is cancelled.
                displayName = Marshal.AllocHGlobal(520);
                bi.displayname = displayName;

                // Network Locations are located in standard root
                Win32Interop.WindowsFunction.SHGetSpecialFolderLocation(new HandleRef(), CSIDL_NETWORK, ref pIDL);
                bi.pidlRoot = pIDL;

                // Open a browse for computer browse
                pIDL = Win32Interop.WindowsFunction.SHBrowseForFolder(bi);

                success = pIDL != IntPtr.Zero;
                if (success == true)
                {
                    path = Marshal.PtrToStringUni(displayName);
                }
            }
            finally
            {
                // Recycle the IDL.
                if (pIDL != IntPtr.Zero)
                {
                    Win32Interop.WindowsFunction.SHMemFree(pIDL);
                    pIDL = IntPtr.Zero;
                }

                if(displayName != IntPtr.Zero)
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal(displayName);
                }
            }

            return success;
        }

        public static void VerifyChangeCountForUndo(API.Engine engine, API.PropertyObjectFile file, int expectedChangeCount)
        {
            if (file.ChangeCount != expectedChangeCount)
            {
                // %1 is the expected change count, %2 the actual count, and %3 the file's display
                // name. The counts use the current culture because the text is shown to the user.
                throw (new COMException(MiscUtil.RString(engine, "UNDO", "UNEXPECTED_CHANGE_COUNT").Replace("%1", MiscUtil.IntToString(expectedChangeCount, true)).Replace("%2",
                    MiscUtil.IntToString(file.ChangeCount, true)).Replace("%3", file.DisplayName), UNABLE_TO_UNDO_ERROR_CODE));
            }
        }

        public static void TranslateReplace(API.Engine engine, string category, Control c, Dictionary<string, string> replacements)
        {
            // The control's text is used as the resource symbol. A button whose symbol is missing
            // from category is looked up again in COMMON_DIALOG. Text that is not found in either
            // place stays unchanged, because lookups return the symbol.
            if (c.Text != null && c.Text.Length > 0)
            {
                bool foundCommon;
                c.Text = MiscUtil.RStringReplace(engine, category, c.Text, replacements, out foundCommon);
                if (!foundCommon && c is Button)
                {
                    c.Text = MiscUtil.RStringReplace(engine, "COMMON_DIALOG", c.Text, replacements);
                }
            }

            ListBox b = c as ListBox;
            if (b != null)
            {
                int count = b.Items.Count;

                for (int i = 0; i < count; i++)
                {
                    // Only string items are translated. Items of other types are left as they are.
                    string itemStr = b.Items[i] as string;
                    if (itemStr != null)
                    {
                        b.Items[i] = MiscUtil.RStringReplace(engine, category, itemStr, replacements);
                    }
                }
            }

            foreach (Control child in c.Controls)
            {
                MiscUtil.TranslateReplace(engine, category, child, replacements);
            }
        }

        public static void Translate(API.Engine engine, string category, Control c)
        {
            MiscUtil.TranslateReplace(engine, category, c, null);
        }

        public static void SetReadOnly(Control c)
        {
            // Text boxes are made read-only, so their text can still be selected and copied. Check
            // lists, check boxes and radio buttons are disabled instead. Every child control is
            // handled the same way.
            TextBox textBox = c as TextBox;
            if (textBox != null)
            {
                textBox.ReadOnly = true;
            }

            CheckedListBox checkListBox = c as CheckedListBox;
            if (checkListBox != null)
            {
                checkListBox.Enabled = false;
            }

            CheckBox checkBox = c as CheckBox;
            if (checkBox != null)
            {
                checkBox.Enabled = false;
            }

            RadioButton radioButton = c as RadioButton;
            if (radioButton != null)
            {
                radioButton.Enabled = false;
            }

            foreach (object childControl in c.Controls)
            {
                MiscUtil.SetReadOnly((Control)childControl);
            }
        }

        public static bool IsSyntaxError(TSError error)
        {
            return ( ((int)error == -17322) ||
                     ((int)error == -17347) );
        }

        public static bool IsEvaluationError(TSError errorCode)
        {
            bool retVal = ((int)errorCode == -17307) ||
                          ((int)errorCode == -17308) ||
                          ((int)errorCode == -17321) ||
                          ((int)errorCode == -17315) ||
                          ((int)errorCode == -17325) ||
                          ((int)errorCode == -17005);
            return retVal;
        }

        public static bool IsEvaluationWarning(TSError errorCode)
        {
            // Any nonzero code that is in neither the syntax list nor the evaluation list counts
            // as a warning.
            return ((errorCode != 0) && // there is no reason to call IsSyntaxError if the status is 0, because all bits are set to 0
                    !IsSyntaxError(errorCode) && !IsEvaluationError(errorCode));
        }

        public static void PaintControl(Control control, string text, Brush textBrush, Brush backBrush, Font font)
        {
            using ( Painter p = new Painter( control ) )
            {
                // A null font falls back to the control's font. The whole client area is filled
                // before the text is drawn at the origin.
                if ( font == null )
                {
                    font = control.Font;
                }

                p.Graphics.FillRectangle( backBrush, 0, 0, control.Width, control.Height );
                p.Graphics.DrawString(text, font, textBrush, 0, 0);
            }
        }

        public static bool IsEmpty(string s)
        {
            // Null and empty are both treated as empty.
            return ( (s == null) || (s.Length == 0) );
        }

        public static string GetString(string s)
        {
            // Null becomes string.Empty; every other string is returned as is.
            return (s != null) ? s : string.Empty;
        }

        /// <summary>
        /// Gets the Step from a location in the sequence.
        /// </summary>
        /// <remarks>
        /// Gets the step at index from the specified Group in the Sequence.  If the step at the index is not the expected
        /// step the specified step ID, this method takes the extra precaution of trying to retrieve the step by the UniqueID.
        /// </remarks>
        public static API.Step GetStepFromLocation(API.Sequence seq, API.Location loc)
        {
            string expectedStepId = loc.StepId;
            API.StepGroups stepGroup = loc.StepGroup;
            int stepIndex = loc.StepIndex;

            // A negative step group yields a count of 0, which forces the lookup by unique ID. Any
            // index out of range, or a step ID that does not match, also falls through to that
            // lookup.
            int numSteps = ((int)stepGroup < 0) ? 0 : seq.GetNumSteps(stepGroup);
            if ((0 <= stepIndex) && (stepIndex < numSteps))
            {
                API.Step step = seq.GetStep(stepIndex, stepGroup);
                if (step.UniqueStepId == expectedStepId)
                {
                    return step;
                }
            }

            // We missed, either becuse the step count does ont match, or the index
            // refers to a step other than the one we expected.
            return seq.GetStepByUniqueId(expectedStepId);
        }

        public static int Cat4Chrs(char c1, char c2, char c3, char c4)
        {
            // Each character is truncated to its low byte, and the bytes are packed from the high
            // end down. ('A','B','C','D') gives 0x41424344.
            return ((byte)(c1) << 24) | ((byte)(c2) << 16) | ((byte)(c3) << 8) | ((byte)(c4));
        }

        public static bool PropertyObjectEquals(API.PropertyObject obj1, API.PropertyObject obj2)
        {
            // The same reference, or two nulls, are equal. Otherwise the names are compared
            // case-insensitively and the values are compared with the variants' Equals.
            if (obj1 == obj2)
            {
                return true;
            }
            if (obj1 == null || obj2 == null)
            {
                return false;
            }

            return MiscUtil.StringEqualsIgnoreCase(obj1.Name, obj2.Name) && ((object)obj1.GetValVariant("", 0)).Equals((object)obj2.GetValVariant("", 0));
        }

        public static bool PropertyObjectArrayEquals(API.PropertyObject[] objAry1, API.PropertyObject[] objAry2)
        {
            if (objAry1 == objAry2)
            {
                return true;
            }

            if (objAry1.Length != objAry2.Length)
            {
                return false;
            }

            for (int i = 0; i < objAry1.Length; i++)
            {
                if (!PropertyObjectEquals(objAry1[i], objAry2[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool ArrayEquals<T>(T[] a, T[] b)
        {
            if (a.Length != b.Length)
            {
                return false;
            }

            EqualityComparer<T> equalityComparer = EqualityComparer<T>.Default;

            for (int i = 0; i < a.Length; i++)
            {
                if (!equalityComparer.Equals(a[i], b[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Check whether a workspace contains the modified project/ workspace.
        /// </summary>
        /// <param name="workspaceFile">
        /// The workspace file.
        /// </param>
        /// <returns>
        /// True if the workspace or one of its projects is modified; otherwise, false.
        /// </returns>
        public static bool IsWorkspaceOrProjectsModified(API.WorkspaceFile workspaceFile)
        {
            if (workspaceFile == null)
            {
                return false;
            }

            if (workspaceFile.AsPropertyObjectFile().IsModified)
            {
                return true;
            }

            API.WorkspaceObject rootWorkspaceObject = workspaceFile.RootWorkspaceObject;
            // Only the project files of the root's direct contained objects are checked.
            int numContainedObjects = rootWorkspaceObject.NumContainedObjects;
            for (int i = 0; i < numContainedObjects; i++)
            {
                API.PropertyObjectFile projectFile = rootWorkspaceObject.GetContainedObject(i).ProjectFile;
                if (projectFile != null && projectFile.IsModified)
                {
                    return true;
                }
            }

            return false;
        }

        public static bool IsSequenceEditor()
        {
            // The process name has no extension and is compared case-insensitively.
            if (MiscUtil.StringEqualsIgnoreCase(System.Diagnostics.Process.GetCurrentProcess().ProcessName, "SeqEdit"))
            {
                return true;
            }
            return false;
        }

        public static int PropertyObjectElementToSearchElement(PropertyObjectElements element)
        {
            switch (element)
            {
                case PropertyObjectElements.TypeAttributeElement:
                    return 2;
                case PropertyObjectElements.kPropertyObjectElement_Attributes:
                    return 1;
                case PropertyObjectElements.AnyAttributeElement:
                    return 28;
                case PropertyObjectElements.Self:
                    return 0;
                case PropertyObjectElements.Any:
                    return 32;
                case PropertyObjectElements.Parent:
                case PropertyObjectElements.Type:
                case PropertyObjectElements.NumElements:
                    return 0;
                default:
                    System.Diagnostics.Debug.Fail("Unknown search element");
                    return 0;
            }
        }

        public static PropertyObjectElements SearchElementToPropertyObjectElement(int searchElement)
        {
            // The tests run from the widest mask to the narrowest, so a value with bits from
            // several groups maps to the first group matched. Round trips: 28 →
            // AnyAttributeElement, 2 → TypeAttributeElement, 1 → Attributes, 32 → Any. Parent,
            // Type and NumElements all map to 0 and come back as Self.
            if ((searchElement & 28) != 0)
            {
                return PropertyObjectElements.AnyAttributeElement;
            }
            else if ((searchElement & 2) != 0)
            {
                return PropertyObjectElements.TypeAttributeElement;
            }
            else if ((searchElement & 1) != 0)
            {
                return PropertyObjectElements.kPropertyObjectElement_Attributes;
            }
            else if ((searchElement & 64) != 0)
            {
                return PropertyObjectElements.Self;
            }
            else if ((searchElement & 32) != 0)
            {
                return PropertyObjectElements.Any;
            }
            else
            {
                return PropertyObjectElements.Self;
            }
        }

        public static void PropertyObjectTypeToEvaluationTypes(API.PropertyObjectType propObjType, ref API.EvaluationTypes evalType)
        {
            // A named type takes precedence over everything else. Otherwise an array is described
            // by its element type, and a scalar by its value type. A value type missing from the
            // inner switches leaves evalType.PropertyValueTypeFlags as it was on entry.
            if (propObjType.TypeName.Length > 0)
            {
                evalType.PropertyValueTypeFlags = 0x00000020;
                evalType.NamedTypes = new string[] { propObjType.TypeName };
            }
            else if (propObjType.ElementType != null)
            {
                if (propObjType.ElementType.TypeName.Length > 0)
                {
                    evalType.PropertyValueTypeFlags = 0x00000800;
                    evalType.ArrayOfNamedTypes = new string[] { propObjType.ElementType.TypeName };
                }
                else
                {
                    switch (propObjType.ElementType.ValueType)
                    {
                        case PropertyValueTypes.PropValType_String:
                            evalType.PropertyValueTypeFlags = 0x00000040;
                            break;
                        case PropertyValueTypes.PropValType_Container:
                            evalType.PropertyValueTypeFlags = 0x00000400;
                            break;
                        case PropertyValueTypes.PropValType_Number:
                            evalType.PropertyValueTypeFlags = 0x00000100;
                            break;
                        case PropertyValueTypes.PropValType_Boolean:
                            evalType.PropertyValueTypeFlags = 0x00000080;
                            break;
                        case PropertyValueTypes.PropValType_Reference:
                            evalType.PropertyValueTypeFlags = 0x00000200;
                            break;
                    }
                    evalType.AllowedArrayRepresentations = new PropertyRepresentations[] { propObjType.ElementType.Representation };
                }
            }
            else
            {
                switch (propObjType.ValueType)
                {
                    case PropertyValueTypes.PropValType_String:
                        evalType.PropertyValueTypeFlags = 0x00000001;
                        break;
                    case PropertyValueTypes.PropValType_Container:
                        evalType.PropertyValueTypeFlags = 0x00000010;
                        break;
                    case PropertyValueTypes.PropValType_Number:
                        evalType.PropertyValueTypeFlags = 0x00000004;
                        break;
                    case PropertyValueTypes.PropValType_Boolean:
                        evalType.PropertyValueTypeFlags = 0x00000002;
                        break;
                    case PropertyValueTypes.PropValType_Reference:
                        evalType.PropertyValueTypeFlags = 0x00000008;
                        break;
                }
                evalType.AllowedRepresentations = new PropertyRepresentations[] { propObjType.Representation };
            }
        }

        public static bool TryGetEvaluatedString(API.PropertyObject context, string expression, ref string stringValue)
        {
            System.Diagnostics.Debug.Assert(context != null);
            try
            {
                // Any exception, or a null result, returns false, and stringValue is left
                // unchanged in that case.
                API.PropertyObject resultObject = context.EvaluateEx(expression, 3);
                if (resultObject == null)
                {
                    return false;
                }

                stringValue = resultObject.GetValString("", 0);

                return true;

            }
            catch (System.Exception)
            {
                return false;
            }
        }

        public static string RemoveSurroundingQuotes(string str)
        {
            // The caller must check IsSurroundedByQuotes first. "\"ab\"" gives "ab", and a string
            // shorter than 2 makes Substring throw.
            return str.Substring(1, str.Length - 2);
        }

        public static bool IsSurroundedByQuotes(string str)
        {
            return str.Length >= 2 && str[0] == '\"' && str[str.Length - 1] == '\"';
        }

        private static Type[] NonCloneableObjectTypes = new Type[]
        {
            typeof(API.SequenceContext),
            typeof(API.Execution),
            typeof(API.Thread),
            typeof(API.Report)
        };

        public static bool IsCloneable(API.PropertyObject obj)
        {
            // The objects represented by the following classes cannot be cloned into new objects because they do not
            // have values or make reference to values that exist only in the seq editor process.  This should not be
            // confused with the TSObjectClass byCreateable flag, which is used by the engine for creating new objects
            // as return values.  For example, a newly created sequence context is not meaningful to the operators,
            // therefore it should not be exposed to create a new clone from the SequenceContext in SeqEditor.exe.
            obj = obj.GetPropertyObject(string.Empty, 0 );

            API.PropertyValueTypes type = obj.Type.ValueType;
            if (type == PropertyValueTypes.PropValType_Container)
            {
                foreach (Type nonCloneableObjectType in NonCloneableObjectTypes)
                {
                    if (nonCloneableObjectType.IsInstanceOfType(obj))
                    {
                        return false;
                    }
                }
            }
            else if (type == PropertyValueTypes.PropValType_Reference)
            {
                object valueInterface = obj.GetValInterface(string.Empty, 0);
                if (valueInterface == null)
                {
                    // get_ValInterface returns null if we're accessing the application as an adapter (code module).  The only interfaces
                    // which are accessible to us in the seq editor process are Engine and ProcessModel if the app is an adapter.
                    // The validity of the type from another process is determined by checking the resulting type in the formatted string.
                    string valueStr = obj.GetFormattedValue( string.Empty, 0, string.Empty, true, string.Empty );
                    foreach (Type nonCloneableObjectType in NonCloneableObjectTypes)
                    {
                        // An empty format string gives the 36-character hyphenated GUID form. The
                        // match looks for that GUID right before the last character of the
                        // formatted value, not at its very end. startIdx < 0 covers formatted
                        // values that are too short to contain it.
                        string guidStr = nonCloneableObjectType.GUID.ToString(string.Empty);
                        int startIdx = valueStr.Length - guidStr.Length - 1;
                        if (startIdx >= 0 && String.Compare(guidStr, 0, valueStr, startIdx, guidStr.Length, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        public static bool IsTypeOrArrayOfType(API.PropertyObjectType type, API.PropertyValueTypes valueType)
        {
            // The recursion follows nested arrays down to their innermost element type.
            return type.ValueType == valueType ||
                  (type.ValueType == PropertyValueTypes.PropValType_Array && IsTypeOrArrayOfType(type.ElementType, valueType));
        }

        public static void CallInStaThread(System.Threading.ParameterizedThreadStart Function, object parameters)
        {
            // A caller that is already on an STA thread runs Function inline. Otherwise the caller
            // blocks in Join until the new STA thread finishes.
            if (System.Threading.Thread.CurrentThread.GetApartmentState() == System.Threading.ApartmentState.STA)
            {
                Function(parameters);
                return;
            }

            System.Threading.Thread t = new System.Threading.Thread(Function);
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.Start(parameters);
            t.Join();
        }

        public delegate void ApplyToPropertyObject<T>(API.PropertyObject obj, ref T data);

        public static void DeleteAllSubproperties(API.PropertyObject obj)
        {
            // Deletion runs from the last index down so the remaining indices stay valid while
            // items are removed.
            for (int i = obj.GetNumSubProperties(String.Empty) - 1; i >= 0; i--)
            {
                obj.DeleteNthSubProperty(String.Empty, i, PERMIT_COMPATIBLE_TYPE_CHANGES);
            }
        }

        public static void ReplaceAllSubproperties(API.PropertyObject dest, API.PropertyObject src)
        {
            MiscUtil.DeleteAllSubproperties(dest);

            int numSubproperties = src.GetNumSubProperties(String.Empty);
            for (int i = 0; i < numSubproperties; i++)
            {
                // Clones are inserted, not the source's own objects, so src is left intact.
                // Inserting at index i keeps the source order.
                API.PropertyObject subpropertyClone = src.GetNthSubProperty(String.Empty, i, 0).Clone(String.Empty, CLONE_VIRTUAL_AND_ATTRIBUTES);
                dest.InsertSubProperty(String.Empty, 0, i, subpropertyClone);
            }
        }

        public static void ClearAttributes(API.PropertyObject obj)
        {
            if (obj.HasAttributes)
            {
                MiscUtil.DeleteAllSubproperties(obj.Attributes);
            }
        }

        public static void CopyAttributes(API.PropertyObject dest, API.PropertyObject src)
        {
            // This runs when either side has attributes, so dest's attributes are cleared even
            // when src has none.
            if (dest.HasAttributes || src.HasAttributes)
            {
                MiscUtil.ReplaceAllSubproperties(dest.Attributes, src.Attributes);
            }
        }

        public static void ClearTypeAttributes(API.PropertyObject obj)
        {
            if (obj.HasTypeAttributes)
            {
                MiscUtil.DeleteAllSubproperties(obj.TypeAttributes);
            }
        }

        public static void CopyTypeAttributes(API.PropertyObject dest, API.PropertyObject src)
        {
            // This runs when either side has type attributes, so dest's type attributes are
            // cleared even when src has none.
            if (dest.HasTypeAttributes || src.HasTypeAttributes)
            {
                MiscUtil.ReplaceAllSubproperties(dest.TypeAttributes, src.TypeAttributes);
            }
        }

        public static int GetIndex(API.PropertyObject element)
        {
            // The element's location relative to its parent array is converted back into a flat
            // offset within that array.
            API.PropertyObject propertyArray = element.Parent;
            string lookupString = element.GetLocation(propertyArray);
            return propertyArray.GetArrayOffset(string.Empty, 0, lookupString);
        }

        public static void ReplaceObject(API.PropertyObject obj1, API.PropertyObject obj2)
        {
            API.PropertyObject parent = obj1.Parent;
            // Array elements are replaced by offset within the parent array; other objects are
            // replaced by name.
            if (MiscUtil.IsArrayElement(obj1))
            {
                int index = GetIndex(obj1);
                parent.SetPropertyObjectByOffset(index, PERMIT_COMPATIBLE_TYPE_CHANGES, obj2);
            }
            else
            {
                parent.SetPropertyObject(obj1.Name, PERMIT_COMPATIBLE_TYPE_CHANGES, obj2);
            }
        }

        public static bool DisplayAttributesDialogUsingClone(API.PropertyObject obj, string title, API.PropertyObjectFile file, int dlgOptions)
        {
            bool doNotSyncObjectReference = (dlgOptions & 0x00020000) != 0;
            // An object without a parent is edited directly, because there is no place to put a
            // clone back. When a clone is used, it is put in obj's place in the parent after the
            // dialog closes, whatever the dialog returns.
            bool useClone = (obj.Parent != null && !doNotSyncObjectReference);
            bool ok = false;
            if (useClone)
            {
                API.PropertyObject clone = obj.Clone(String.Empty, CLONE_VIRTUAL_AND_ATTRIBUTES);
                ok = clone.DisplayAttributesDialog(title, file, dlgOptions);
                MiscUtil.ReplaceObject(obj, clone);
            }
            else
            {
                ok = obj.DisplayAttributesDialog(title, file, dlgOptions);
            }

            return ok;
        }

        public static bool PropertyObjectTypesEqual(API.PropertyObjectType type1, API.PropertyObjectType type2, int typeEqualOptions)
        {
            // The same reference, or two nulls, are equal; only two non-null types reach
            // IsEqualTo.
            if (type1 == type2)
            {
                return true;
            }

            if (type1 == null || type2 == null)
            {
                return false;
            }
            return type1.IsEqualTo(type2, typeEqualOptions);
        }

        public static void ApplyToAllPropertyObjects<T>(API.PropertyObject obj, ApplyToPropertyObject<T> ApplyToPropertyObject, ref T data)
        {
            // This is a pre-order walk. Each object is visited before its subproperties, its array
            // element prototype (which comes before its elements), its attributes and its type
            // attributes, and data is shared through all of the calls.
            ApplyToPropertyObject(obj, ref data);

            API.PropertyValueTypes type = obj.Type.ValueType;
            if (type == PropertyValueTypes.PropValType_Container)
            {
                int numSubProperties = obj.GetNumSubProperties(String.Empty);
                for (int i = 0; i < numSubProperties; i++)
                {
                    ApplyToAllPropertyObjects(obj.GetNthSubProperty(String.Empty, i, 0), ApplyToPropertyObject, ref data);
                }
            }
            else if (type == PropertyValueTypes.PropValType_Array)
            {
                if (obj.Type.ElementType.IsObject)
                {
                    API.PropertyObject arrayPrototype = obj.ArrayElementPrototype;
                    if (arrayPrototype != null)
                    {
                        ApplyToAllPropertyObjects(arrayPrototype, ApplyToPropertyObject, ref data);
                    }
                }

                int numElements = obj.GetNumElements();
                for (int i = 0; i < numElements; i++)
                {
                    ApplyToAllPropertyObjects(obj.GetPropertyObjectByOffset(i, 0), ApplyToPropertyObject, ref data);
                }
            }

            if (obj.HasAttributes)
            {
                ApplyToAllPropertyObjects(obj.Attributes, ApplyToPropertyObject, ref data);
            }

            if (obj.HasTypeAttributes)
            {
                ApplyToAllPropertyObjects(obj.TypeAttributes, ApplyToPropertyObject, ref data);
            }
        }

        /// <summary>
        /// Return TSDotNetSupport.dll Assembly
        /// </summary>
        /// <returns> Assembly object corresponding to TSDotNetSupport.dll </returns>
        public static Assembly GetTSDotNetSupportAssembly()
        {
            // This is the assembly that contains MiscUtil. The resolver and the binder both use it
            // as the replacement for older copies.
            return Assembly.GetExecutingAssembly();
        }

        /// <summary>
        /// Get the deepest control (maybe a the active form itself) which has ActiveForm's active control
        /// chain that is of the type specified
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetDeepestActiveControlWithType<T>() where T : class
        {
            Control activeControl = Form.ActiveForm;
            T deepestTypeControl = default(T);
            // The active-control chain is followed from the active form down, keeping the last
            // match, so the deepest control of type T wins. There is no active form when the
            // application is not in the foreground, and the result is then null.
            while (activeControl != null)
            {
                if (activeControl is T)
                {
                    deepestTypeControl = (activeControl as T);
                }

                if (activeControl is IContainerControl)
                {
                    activeControl = (activeControl as IContainerControl).ActiveControl;
                }
                else
                {
                    activeControl = null;
                }
            }

            return deepestTypeControl;
        }

        /// <summary>
        /// Combines the given check states
        /// </summary>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        public static CheckState CombineCheckStates(CheckState s1, CheckState s2)
        {
            // Different states combine to Indeterminate. Folding this over several items gives
            // Checked or Unchecked only when they all agree.
            if (s1 == s2)
            {
                return s1;
            }
            return CheckState.Indeterminate;
        }

        /// <summary>
        /// Converts TestStand CheckedStates type to .NET CheckState type
        /// </summary>
        /// <param name="checkedState"></param>
        /// <returns></returns>
        public static CheckState CheckedStatesToCheckState(CheckedStates checkedState)
        {
            // Any value other than Checked or Unchecked maps to Indeterminate.
            if (checkedState == CheckedStates.Checked)
            {
                return CheckState.Checked;
            }
            else if (checkedState == CheckedStates.Unchecked)
            {
                return CheckState.Unchecked;
            }
            else
            {
                return CheckState.Indeterminate;
            }
        }

        /// <summary>
        /// Converts .NET CheckState type to TestStand CheckedStates type
        /// </summary>
        /// <param name="checkState"></param>
        /// <returns></returns>
        public static CheckedStates CheckStateToCheckedStates(CheckState checkState)
        {
            // Indeterminate, and any other value, maps to Mixed.
            if (checkState == CheckState.Checked)
            {
                return CheckedStates.Checked;
            }
            else if (checkState == CheckState.Unchecked)
            {
                return CheckedStates.Unchecked;
            }
            else
            {
                return CheckedStates.Mixed;
            }
        }

        private static bool sInitializedGDITextRendering = false;
        /// <summary>
        /// Sets the application-level default for the TextRenderingMode to GDI. This mode
        /// is more consistent with how controls have been drawn in past Sequence editor
        /// versions, and is also significantly faster.
        /// </summary>
        public static void InitializeApplicationToUseGDITextRendering()
        {
            // The flag is set before the call, so later calls do nothing even when
            // SetCompatibleTextRenderingDefault throws because a window already exists.
            if (!sInitializedGDITextRendering)
            {
                sInitializedGDITextRendering = true;
                DrawUtility.UseGDIPlusTextRendering = false;
                try
                {
                    Application.SetCompatibleTextRenderingDefault(false);
                }
                catch(System.InvalidOperationException)
                {
                    // SetCompatibleTextRenderingDefault must be called prior to loading any form object.
                }
            }
        }

        /// <summary>
        /// Determines whether the specified arrays are equal.
        /// </summary>
        /// <param name="array1">The first array to compare.</param>
        /// <param name="array2">The second array to compare.</param>
        /// <returns>true if the specified arrays are equal; otherwise, false.</returns>
        public static bool ByteArraysAreEqual(byte[] array1, byte[] array2)
        {
            // Two null arrays are equal; one null array never equals a non-null one.
            if (array1 == null || array2 == null)
            {
                return array1 == array2;
            }

            if (array1.Length != array2.Length)
            {
                return false;
            }

            for (int index = 0; index < array1.Length; ++index)
            {
                if (array1[index] != array2[index])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Return TSDotNetSupport.dll assembly
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args">The assemby need to be resolved</param>
        /// <returns>TSDotNetSupport.dll assembly</returns>
        public static Assembly AssemblyResolveHandlerForDeserialize(object sender, ResolveEventArgs args)
        {
            // Unfortunately, there are historical cases where assemblies embedded an
            // older version of TSDotNetSupport.dll.  Even though the newest assembly is
            // already loaded, AssemblyResolver can't see the older assemblies if
            // their type identity isn't compatible.  This essentially gives us a
            // chance to bypass the strict identify comparison and allow the already
            // loaded assembly to be usable in place of the intended assembly.
            // This can never be done for derived classes of types we have serialized
            // in the past, but it can always be done for simple data structures.
            //
            // Example:
            // Everyone shares a library that uses TSDotNetSupport_v1.0.0.0.dll
            // We make some backwards compatible enhancements, which become
            // available in TSDotNetSupport_v2.0.0.0.dll
            // This library continues to be used by old adapter versions, and
            // the utility is embedded with the old adapters so they can use
            // the enhancement.
            AssemblyName assemblyID = new AssemblyName(args.Name);            
            // This resolver answers only for the two names listed, only when the public key token
            // matches this assembly's token, and only for a strictly older version. A request for
            // an equal or newer version returns null, so this assembly is never offered in place
            // of itself or of a newer one.
            if ( (assemblyID.Name == "TSDotNetSupport"
                || assemblyID.Name == "TSDotNetUIControls")
                && ByteArraysAreEqual(assemblyID.GetPublicKeyToken(), MiscUtil.GetTSDotNetSupportAssembly().GetName().GetPublicKeyToken())
                && assemblyID.Version < MiscUtil.GetTSDotNetSupportAssembly().GetName().Version)
            {
                // The old library must match the public token of the new library
                // Additionally, the caller should probably never ask for an assembly newer than
                // the new library so constrain it here to avoid an infinite loop.
                return MiscUtil.GetTSDotNetSupportAssembly();
            }
            return null;
        }

        /// <summary>
        /// Use a Binary Formatter to serialize the data into a Unicode-safe string.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>The String of Base64ToString.</returns>
        public static string BinarySerialize(object obj)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                // Base64 keeps the serialized bytes as plain ASCII text, so it can pass through
                // any string storage.
                formatter.Serialize(stream, obj);
                stream.Position = 0;
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Binaries the deserialize.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns></returns>
        public static object BinaryDeserialize(string data)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // The input must be the Base64 text produced by BinarySerialize. Other input makes
                // FromBase64String throw before any handler is attached.
                byte[] bytes = Convert.FromBase64String(data);
                stream.Write(bytes, 0, bytes.Length);
                stream.Position = 0;

                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new MiscUtilDeserializationBinder();
                ResolveEventHandler eventHandler = new ResolveEventHandler(MiscUtil.AssemblyResolveHandlerForDeserialize);
                // The resolver is attached to the whole AppDomain only for the duration of
                // Deserialize, and it is removed in finally even when deserialization throws.
                // Loads made on other threads during that window also pass through it.
                AppDomain.CurrentDomain.AssemblyResolve += eventHandler;
                object obj = null;
                try
                {
                    obj = bf.Deserialize(stream);
                }
                finally
                {
                    AppDomain.CurrentDomain.AssemblyResolve -= eventHandler;
                }
                return obj;
            }
        }

        /// <summary>
        /// Used to hash files, etc.
        /// </summary>
        public static System.Security.Cryptography.HashAlgorithm HashAlgorithm
        {
            get { return sHashAlgorithm; }
        }

        // This is safe from all threads for rapid use because SHA1CryptoServiceProvider.ComputeHash
        // reinitializes itself at the beginning of each call, and this object has no public methods
        // which could break threads unsynchronized.
        private static System.Security.Cryptography.SHA1CryptoServiceProvider sHashAlgorithm = new System.Security.Cryptography.SHA1CryptoServiceProvider();

        public static Locations NewUndoRedoLocations(Engine engine)
        {
            // Undo/Redo cannot use modal dialogs under any condition
            Locations retVal = engine.NewLocations();
            // The flag is set on the new collection before it is returned, so no caller ever sees
            // it with dialogs enabled.
            retVal.CanDisplayDialog = false;

            return retVal;
        }

        private static string BuildFilterStringEntry(string description, string extension)
        {
            string allowedExtensions = "*." + extension;

            // ("CSV Files", "csv") gives "CSV Files (*.csv)|*.csv|". The trailing bar lets several
            // entries be concatenated directly.
            return description + " (" + allowedExtensions + ")|" + allowedExtensions + "|";
        }

        public enum CommonFileDialogFilters
        {
            AllFiles,
            CsvFiles
        }

        public static string GetCommonDialogFilterString(API.Engine engine, CommonFileDialogFilters filter)
        {
            string fileDialogCategory = "COMMON_DLG";
            string filterString;

            switch (filter)
            {
                case CommonFileDialogFilters.AllFiles:
                    filterString = BuildFilterStringEntry(RString(engine, fileDialogCategory, "ALL_FILES"), "*");
                    break;

                case CommonFileDialogFilters.CsvFiles:
                    filterString = BuildFilterStringEntry(RString(engine, fileDialogCategory, "CSV_FILES"), "csv");
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            return filterString;
        }

        /// <summary>
        /// Gets a value indicating whether a string is an valid identifier.
        /// </summary>
        public static bool IsValidIdentifier(string identifier)
        {
            // Valid identifiers in many programming languages are case-insensitive. In many but not all of these, a digit may
            // not begin an identifer. The rules on supported characters for these identifiers varies wildly between programming
            // languages. This is intended to be the lowest common denominator and is the most compatible with step adapters.
            string validIdentifierPattern = @"^[a-zA-Z_][a-zA-Z_0-9]*$";
            bool isValid = Regex.IsMatch(identifier, validIdentifierPattern);

            return isValid;
        }

        /// <summary>
        /// Gets values of the give TestStand enum type.
        /// </summary>
        /// <param name="enumTypeName">Enum type name</param>
        /// <param name="engine"></param>
        /// <returns></returns>
        public static string[] GetEnumValues(string enumTypeName, Engine engine)
        {
            PropertyObject enumerators = engine.GetTypeDefinition(enumTypeName).Enumerators;
            // Values are returned in the enumerator order of the type definition.
            List<string> enumList = new List<string>();

            int numEnumerators = enumerators.GetNumElements();
            for (int i = 0; i < numEnumerators; i++)
            {
                PropertyObject enumeratorDefinition = enumerators.GetPropertyObjectByOffset(i, 0);
                enumList.Add( enumeratorDefinition.GetValString(string.Empty, 0x000301F8));
            }

            return enumList.ToArray();
        }

        /// <summary>Needs <see cref="CsvEscape(string, bool)">escaping</see>.</summary>
        private static readonly char[] NEED_CSV_ESCAPE = new[] {
            ',',
            '"',
            '\n',
            '\r'
        };

        /// <summary>
        /// Escapes <paramref name="field"/> according to the rules of csv files, ensuring that
        /// any quote, comma, or other specially meaningful character is not interpreted in a
        /// special way by a csv parser.
        /// </summary>
        /// <param name="field">The contents of one field, which is usually mapped to one value
        ///     in a generic data container, such as those defined by
        ///     <see cref="PropertyValueTypes"/>.</param>
        /// <param name="always">If true, always return a new instance by adding enclosing
        ///     quotes. If false, return the original object in cases when the field
        ///     doesn't actually need escaping.</param>
        /// <returns>The escaped form of <paramref name="field"/>.</returns>
        public static string CsvEscape(string field, bool always)
        {
            if (field == null)
            {
                field = "";
            }

            if (always || field.IndexOfAny(NEED_CSV_ESCAPE) != -1)
            {
                // The field is quoted when always is set or when it contains a comma, a quote, CR
                // or LF. Otherwise the same instance is returned unchanged.
                StringBuilder sb = new StringBuilder(field.Length + 16);
                sb.Append('"');
                sb.Append(field);
                // The replacement starts at index 1, after the opening quote just appended, and
                // spans only the original field, so the enclosing quotes are not doubled. a"b
                // becomes "a""b". A null field is treated as empty; with always set it becomes "".
                sb.Replace("\"", "\"\"", 1, field.Length);
                sb.Append('"');
                field = sb.ToString();
            }

            return field;
        }
    }
}
