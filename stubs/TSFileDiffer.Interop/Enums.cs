// Stand-in for the engine's file differ server (can't be had here): its enums. The parts of the
// differ UI spell the same member differently; each spelling is kept, one value per concept.
namespace TSFileDiffer.Interop
{
	public enum DifferSourceFiles
	{
		// the base (common ancestor) file: the UI's column 0
		DifferSourceFileBase = 0, DifferSourceFilesBase = 0, DifferFileBase = 0, BASE_FILE = 0, kBaseFile = 0,
		kDifferSourceFile_Base = 0, msDifferBaseFile = 0, DifferSourceFiles_FileBase = 0, DiffSourceBase = 0,
		DiffSourceFileOld = 0, DifferSourceFileForOriginalFile = 0, sourceFile = 0,
		// the first compared file: the UI's column 2
		DifferSourceFileFirst = 2, DifferFileOne = 2, NEW_FILE = 2, kOriginalFile = 2, kDifferSourceFile_Local = 2,
		msDifferNewFile1 = 2, DifferSourceFiles_File1 = 2, DiffSourceFile1 = 2, DiffSourceFileNew = 2,
		DifferSourceFileForParentFile = 2, destinationFile = 2, DifferSrcFileA = 2, DifferSourceFileTwo = 2, dsOrignalFile = 2,
		// the second compared file: the UI's column 3
		DifferSourceFileSecond = 3, DifferFileTwo = 3, UPDATED_FILE = 3, kModifiedFile = 3, kDifferSourceFile_Updated = 3,
		msDifferNewFile2 = 3, DifferSourceFiles_File2 = 3, DiffSourceFile2 = 3, DiffSourceFileThird = 3,
		DifferSourceFileForSiblingFile = 3, secondDestination = 3, DifferSrcFileB = 3, DifferSourceFileThree = 3, dsNewFile = 3,
		// the merged (target) file: the UI's column 1
		DifferSourceFileMerge = 1, DifferFileConflictMerge = 1, MERGED_FILE = 1, kMergedFile = 1, kDestinationFile = 1,
		kDifferSourceFile_Merged = 1, msDifferMergedFile = 1, DifferSourceFiles_FileMerged = 1, DiffSourceFileMerge = 1,
		DifferSourceFileForMergedFile = 1, mergedFile = 1, DifferSrcFileMerged = 1, DifferSourceFileTargetFile = 1, dsMergedFile = 1,
	}

	public enum DifferenceTypes
	{
		msNoChanges = 0, DifferenceTypeNone = 0, DIFFERENCE_NONE = 0, DiffTypeEqual = 0, dtNone = 0, DifferenceTypeNoDifference = 0,
		kNoDifference = 0, DifferenceTypes_NoDifference = 0, diffNone = 0, kDifferenceType_Same = 0, kUnchanged = 0,
		// present in this file only (inserted)
		msInsertDifference = 1, DIFFERENCE_INSERT = 1, dtAdded = 1, DifferenceTypeElementAdded = 1, kElementAdded = 1,
		DifferenceTypes_Added = 1, diffInsert = 1, kDifferenceType_Added = 1, DiffTypeExtraneous = 1,
		// missing from this file (deleted)
		msDeleteDifference = 2, DIFFERENCE_DELETE = 2, dtRemoved = 2, kElementDeleted = 2, DifferenceTypes_Deleted = 2,
		diffDelete = 2, kDifferenceType_Removed = 2, kDeleted = 2, DiffTypeNotFound = 2, DifferenceTypeOnlyInGit = 2,
		// value differs
		msValueDifference = 3, DIFFERENCE_CHANGE = 3, dtChanged = 3, DifferenceTypeElementModified = 3,
		DifferenceTypes_GeneralModification = 3, DifferenceTypes_OtherQuotedPropertyName = 3, diffChange = 3,
		kDifferenceType_Changed = 3, DiffTypeModified = 3,
		// equal here, but subproperties differ
		msSubpropertyDifference = 4, diffSubitemsHaveDifferences = 4, kExpandPlaceholder = 4, kEccentric = 4, DiffTypeNotEqual = 4,
		// both compared files changed it differently
		msConflictingDifference = 5, kConflicting = 5, DiffTypeConflict = 5, kElementConflict = 5, DifferenceTypes_Conflict = 5,
		diffMarkedForDeletion = 5,
		msIgnoredChange = 6,
		msIgnoredInsertDifference = 7,
		msIgnoredDeleteDifference = 8,
		msParentDeleted = 9,
		msChildOfUnnamedStep = 10,
		msChildOrParentOfUnnamedStepDeleted = 11,
		msUnamedStepDeleted = 12,
		msUnamedStepInserted = 13,
		kElementMovedAndDeleted = 14,
		kTypeChanged = 15,
	}

	public enum DifferPropertyElements
	{
		kName = 0, DiffSubPropertyName = 0, DifferPropertiesElementName = 0, DifferPropertyElements_QuotedPropertyName = 0, DifferPEName = 0,
		kType = 1, kElementPropertyType = 1, DiffSubPropertyType = 1, DifferPropertyElements_TypeName = 1, DifferPEType = 1,
		kElementValue = 2, kPropertyValue = 2, DiffSubPropertyValue = 2, DifferPropertiesElementValue = 2, DifferPropertyElementValue = 2,
		DifferPropertyElements_Value = 2, DifferPEValue = 2,
		kElementValueString = 3,
		kElementValueExpression = 4,
		DifferPropertyElementComment = 5, DifferPropertiesElementComment = 5, DifferPropertyElements_Comment = 5, DifferPEComment = 5,
		DiffCustomData = 5,
		kElementFlags = 6, DifferPropertiesElementFlags = 6, DifferPropertyElements_Flags = 6, DifferPEDataFlags = 6,
		kElementInstanceDefaultFlags = 7,
		kElementInstanceOverrideFlags = 8,
		kElementTypeFlags = 9,
		kElementNumericFormat = 10, DifferPropertiesElementNumericFormat = 10, DifferPENumericFormat = 10, DiffSubOptionRepresentation = 10,
		kElementTypeRepresentationMode = 11, DiffOptions = 11,
		kElementPropertyAttributes = 12, DifferPropertiesElementAttributes = 12, DifferPropertyElements_Attributes = 12, DifferPEAttributes = 12,
		kElementTypeAttributes = 13, DifferPropertyElements_AttributesSeparatorNL = 13, DifferPETypeAttributes = 13,
		kElementArrayDimensions = 14, DifferPropertiesElementFileType = 14, DifferPropertyElements_ArraySize = 14, DifferPEArrayDims = 14,
		kElementArrayElementType = 15, DiffSubPropertyElementType = 15, DifferPEArrayPrototype = 15,
		kElementArrayElementValue = 16, kDifferPropertyElement_ArrayElementValue = 16, DifferPropertyElementArrayElement = 16,
		DiffSubPropertyElement = 16, DifferPropertiesElementPathOffsetInArray = 16, DifferPropertyElements_ArrayIndex = 16, DifferPEArrayElement = 16,
		kElementChildProperties = 17, DiffSubProperty = 17, DifferPropertiesElementSubProperties = 17,
		kTypeDefinition = 18,
		DiffPropertyAdded = 19,
		DiffPropertyRemoved = 20,
		DifferPropertiesElementDefaultValue = 21,
		DifferPropertiesElementLocking = 22,
	}

	/// <summary>Flags of the Rediff calls; constants, since the calls (the differ's and the UI's own) take int options.</summary>
	public static class DifferCallFlags
	{
		public const int kDifferCallFlag_Normal = 0;
		public const int kDifferCallFlag_NewItem = 1;
	}
}
