// Stand-in for the engine's file differ server (can't be had here): FileDiffer compares two or three
// property-object files (base, file 1, file 2) and, for three, builds the merged file.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NationalInstruments.TestStand.Interop.API;

namespace TSFileDiffer.Interop
{
	[ComImport, Guid("6C0B8F52-3D1E-4C77-9A55-2F4E1B7D0A61"), CoClass(typeof(FileDifferClass))]
	public interface FileDiffer
	{
		void DiffFiles(PropertyObjectFile[] files, int options, int filterOptions);
		bool IsComplete(bool wait, bool processMessages);
		void Cancel(bool wait, bool processMessages);
		int NumberOfPropertiesToDiff { get; }
		int NumberOfPropertiesProcessed { get; }
		Difference RootDifference { get; }
		PropertyObjectFile MergedFile { get; }
		bool DifferencesInTypes { get; }
		bool IgnoreFiltering { get; set; }
		void ApplyFilters(int filterOptions);
		void GenerateReport(string reportPath, PropertyObject reportOptions);
	}

	public interface Difference
	{
		string Name { get; }
		string DisplayName { get; }
		string IconName { get; }
		Difference Parent { get; }
		int NumberOfChildDifferences { get; }
		Difference GetChildDifference(int index);
		int NumberOfElementDifferences { get; }
		ElementDifference GetElementDifference(int index);
		ElementDifference GetElementDifferenceByPart(DifferPropertyElements part);
		int TotalNumberOfChildren { get; }
		bool ChildrenHaveIndividualDifferences { get; }
		bool ChildrenHaveIgnoredDifferences { get; }
		PropertyObject GetPropertyObject(DifferSourceFiles sourceFile);
		void SetPropertyObject(DifferSourceFiles sourceFile, PropertyObject propertyObject);
		DifferenceTypes GetDifferenceType(DifferSourceFiles sourceFile);
		DifferSourceFiles SourceFileForPropertyAppliedToMergedFile { get; set; }
		int GetNumberOfChanges(DifferSourceFiles sourceFile);
		int GetNumberOfInsertions(DifferSourceFiles sourceFile);
		int GetNumberOfDeletions(DifferSourceFiles sourceFile);
		int GetNumberOfConflicts(DifferSourceFiles sourceFile);
		int GetNumberOfIgnoredChanges(DifferSourceFiles sourceFile);
		bool PropertyMoved { get; }
		bool MovedPropertyIsModified { get; }
		int[] IndicesOfMatchingMovedProperties { get; }
		bool ArrayHasMisalignedElements { get; }
		void Rediff(int options);
		bool RefreshPropertyInMergedFileAndApplyAllChanges(int options);
	}

	public interface ElementDifference
	{
		DifferPropertyElements PropertyElement { get; }
		string DisplayName { get; }
		string IconName { get; }
		int GetArrayOffset();
		string GetValue(DifferSourceFiles sourceFile);
		int NumberOfChildDifferences { get; }
		Difference GetChildDifference(int index);
		int NumberOfElementDifferences { get; }
		ElementDifference GetElementDifference(int index);
		int TotalNumberOfChildren { get; }
		bool ChildrenHaveIndividualDifferences { get; }
		DifferenceTypes GetDifferenceType(DifferSourceFiles sourceFile);
		DifferSourceFiles SourceFileForPropertyAppliedToMergedFile { get; set; }
		void MarkConflictAsResolved(int options);
		void Rediff(int options);
		bool RefreshPropertyInMergedFileAndApplyAllChanges(int options);
	}

	/// <summary>Declared ahead of the engine stand-in's property objects; the comparing follows once they can be read.</summary>
	public class FileDifferClass : FileDiffer
	{
		public void DiffFiles(PropertyObjectFile[] files, int options, int filterOptions) { throw new NotSupportedException(); }
		public bool IsComplete(bool wait, bool processMessages) { return RootDifference != null; }
		public void Cancel(bool wait, bool processMessages) { }
		public int NumberOfPropertiesToDiff { get { return 0; } }
		public int NumberOfPropertiesProcessed { get { return 0; } }
		public Difference RootDifference { get { return null; } }
		public PropertyObjectFile MergedFile { get { return null; } }
		public bool DifferencesInTypes { get { return false; } }
		public bool IgnoreFiltering { get; set; }
		public void ApplyFilters(int filterOptions) { }
		public void GenerateReport(string reportPath, PropertyObject reportOptions) { throw new NotSupportedException(); }
	}
}
