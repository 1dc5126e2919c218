// Stand-in for the engine's file differ server (can't be had here): its enums. The parts of the
// differ UI spell the same member differently; each spelling is kept, one value per concept.
namespace TSFileDiffer.Interop
{
	public enum DifferSourceFiles
	{
		// the base (common ancestor) file: the UI's column 0
		DifferSourceFileBase = 0, DiffSourceBase = 0, sourceFile = 0,
		// the first compared file: the UI's column 2
		DifferSourceFileFirst = 2, DiffSourceFile1 = 2, destinationFile = 2,
		// the second compared file: the UI's column 3
		DifferSourceFileSecond = 3, DiffSourceFile2 = 3, secondDestination = 3,
		// the merged (target) file: the UI's column 1
		DifferSourceFileMerge = 1, mergedFile = 1,
	}

	public enum DifferenceTypes
	{
		msNoChanges = 0, diffNone = 0,
		// present in this file only (inserted)
		msInsertDifference = 1, diffInsert = 1,
		// missing from this file (deleted)
		msDeleteDifference = 2, diffDelete = 2,
		// value differs
		msValueDifference = 3, diffChange = 3,
		// equal here, but subproperties differ
		msSubpropertyDifference = 4, diffSubitemsHaveDifferences = 4,
		// both compared files changed it differently
		msConflictingDifference = 5, diffMarkedForDeletion = 5,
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
		kName = 0,
		kType = 1,
		kElementValue = 2,
		kElementValueString = 3,
		kElementValueExpression = 4,
		DifferPEComment = 5,
		kElementFlags = 6,
		kElementInstanceDefaultFlags = 7,
		kElementInstanceOverrideFlags = 8,
		kElementTypeFlags = 9,
		kElementNumericFormat = 10,
		kElementTypeRepresentationMode = 11,
		kElementPropertyAttributes = 12,
		kElementTypeAttributes = 13,
		kElementArrayDimensions = 14,
		kElementArrayElementType = 15,
		kElementArrayElementValue = 16,
		kElementChildProperties = 17,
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
