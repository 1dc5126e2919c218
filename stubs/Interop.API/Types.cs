// Stand-in for the engine's API (can't be had here): the types of NationalInstruments.TestStand.Interop.API.
using System;
using System.Runtime.InteropServices;

namespace NationalInstruments.TestStand.Interop.API
{
	public interface ATEError
	{
	}

	public interface Adapter
	{
	}

	public interface AdditionalResult
	{
	}

	public interface AdditionalResults
	{
	}

	public interface ArrayDimensions
	{
	}

	public interface CsvFileInputRecordStream
	{
	}

	public interface CsvFileOutputRecordStream
	{
	}

	public interface EditArgs
	{
	}

	public interface ErrorProvider
	{
	}

	public interface EvaluationTypes
	{
	}

	public interface Execution
	{
	}

	public interface Expression
	{
	}

	public interface FileInformation
	{
	}

	public interface Filter
	{
	}

	public interface IEngine
	{
	}

	public interface IUndoItem
	{
	}

	public interface InputRecordStream
	{
	}

	public interface Location
	{
	}

	public interface Locations
	{
	}

	public interface Module
	{
	}

	public interface Operation
	{
	}

	public interface OutputMessage
	{
	}

	public interface OutputRecordStream
	{
	}

	public interface ParameterizedInputRecordStream
	{
	}

	public interface Property
	{
	}

	public interface PropertyObject
	{
	}

	public interface PropertyObjectFile
	{
	}

	public interface PropertyObjectType
	{
	}

	public interface Report
	{
	}

	public interface SearchMatch
	{
	}

	public interface SearchResults
	{
	}

	public interface Sequence
	{
	}

	public interface SequenceContext
	{
	}

	public interface SequenceFile
	{
	}

	public interface Step
	{
	}

	public interface StepType
	{
	}

	public interface Thread
	{
	}

	public interface TypeDefinition
	{
	}

	public interface TypeUsageList
	{
	}

	public interface UndoItemCreator
	{
	}

	public interface UndoStack
	{
	}

	public interface UnmappedArgumentValue
	{
	}

	public interface UnmappedArgumentValues
	{
	}

	public interface WatchExpression
	{
	}

	public interface WatchExpressions
	{
	}

	public interface WorkspaceFile
	{
	}

	public interface WorkspaceObject
	{
	}

	[ComImport, Guid("6C1A3D2E-5B7F-4E1A-9C0D-2F3E4A5B6C70"), CoClass(typeof(EngineClass))]
	public interface Engine : IEngine
	{
	}

	public interface Engine2 : Engine
	{
	}

	public interface Sequence2 : Sequence
	{
	}

	[ComImport, Guid("6C1A3D2E-5B7F-4E1A-9C0D-2F3E4A5B6C71"), CoClass(typeof(EngineEnvironmentClass))]
	public interface EngineEnvironment
	{
	}

	[ComImport, Guid("6C1A3D2E-5B7F-4E1A-9C0D-2F3E4A5B6C72"), CoClass(typeof(FeatureToggleClass))]
	public interface FeatureToggle
	{
	}

	public enum ATEErrorSrc
	{
	}

	public enum ATEErrorType
	{
	}

	public enum AdditionalResultKinds
	{
	}

	public enum AllowAutomaticTypeConflictResolutionOptions
	{
	}

	public enum ApplicationLicenseFlags
	{
	}

	public enum ApplicationLicenses
	{
	}

	public enum ApplicationSites
	{
	}

	public enum AutoCreateVariableLocationOptions
	{
	}

	public enum BatchSynchronizationOptions
	{
	}

	public enum CheckedStates
	{
	}

	public enum DecimalPointLocalizationOptions
	{
	}

	public enum DisplayDlgOptions
	{
	}

	public enum DisplayDlgOutputStatus
	{
	}

	public enum EditKinds
	{
	}

	public enum EvalPrecondOptions
	{
	}

	public enum EvaluationOptions
	{
	}

	public enum EvaluationType
	{
	}

	public enum ExecutionRunStates
	{
	}

	public enum ExecutionTerminationStates
	{
	}

	public enum ExpressionEvaluationOptions
	{
	}

	public enum FileDialogExFlags
	{
	}

	public enum FileDialogFlags
	{
	}

	public enum FileDialogOptions
	{
	}

	public enum FileOpenModes
	{
	}

	public enum FileWritingFormats
	{
	}

	public enum FindFilePromptOptions
	{
	}

	public enum FindFileSearchListOptions
	{
	}

	public enum FindPathStatusValues
	{
	}

	public enum HelpContextIds
	{
	}

	public enum InternalOptions
	{
	}

	public enum LoadModuleOption
	{
	}

	public enum LocationKinds
	{
	}

	public enum ModuleAdapter
	{
	}

	public enum ModuleLoadOptions
	{
	}

	public enum ModuleUnloadOptions
	{
	}

	public enum MsgBoxTypes
	{
	}

	public enum NativeWindowCommands
	{
	}

	public enum OptionFlags
	{
	}

	public enum OutputMessageSeverityTypes
	{
	}

	public enum PasswordProtections
	{
	}

	public enum PropFlags
	{
	}

	public enum PropOption
	{
	}

	public enum PropertyFlags
	{
	}

	public enum PropertyObjTypeFlags
	{
	}

	public enum PropertyObjectAccessFlags
	{
	}

	public enum PropertyObjectCloneFlags
	{
	}

	public enum PropertyObjectElements
	{
	}

	public enum PropertyObjectFileTypes
	{
	}

	public enum PropertyObjectFlags
	{
	}

	public enum PropertyObjectOptions
	{
	}

	public enum PropertyObjectReturnTypes
	{
	}

	public enum PropertyOptions
	{
	}

	public enum PropertyRepresentations
	{
	}

	public enum PropertyValueTypeFlags
	{
	}

	public enum PropertyValueTypes
	{
	}

	public enum PropertyValueTypesFlags
	{
	}

	public enum ResultRecordingOptions
	{
	}

	public enum SequenceFileTypes
	{
	}

	public enum SequenceTypes
	{
	}

	public enum StepGroups
	{
	}

	public enum StepTypeCategories
	{
	}

	public enum SweepErrorType
	{
	}

	public enum SwitchExecLifetimes
	{
	}

	public enum SwitchExecMulticonnectModes
	{
	}

	public enum SwitchExecOperationOrders
	{
	}

	public enum SwitchExecOperations
	{
	}

	public enum TSError
	{
	}

	public enum TestStandAbsolutePathOptions
	{
	}

	public enum TestStandPaths
	{
	}

	public enum TokenCode
	{
	}

	public enum TypeCategories
	{
	}

	public enum TypeConflictHandlerTypes
	{
	}

	public enum TypeVersionAutoIncrement
	{
	}

	public enum UIMessageCodes
	{
	}

	public enum WindowActivationOptions
	{
	}

	public enum WindowStyles
	{
	}

	public enum WorkspaceObjectTypes
	{
	}

	public enum WriteFileFormat
	{
	}

	public static class EvaluationTypeConstants
	{
	}

}
