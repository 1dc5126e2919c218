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

	/// <summary>Diffs synchronously: DiffFiles has built the whole tree when it returns.</summary>
	public class FileDifferClass : FileDiffer
	{
		internal const int kTreatFirstFileAsBase = 2;
		internal const int kFilterAll = 1, kFilterElements = 2, kFilterStepProperties = 4;
		// Ignore options (they take effect at DiffFiles): changes both files made alike, minor module-call changes;
		// with each, the source the merged file takes them from (base, file 1, file 2).
		internal const int kIgnoreShared = 16, kIgnoreModuleCall = 32, kResolveSharedBase = 64, kResolveModuleCallBase = 512;
		DiffNode mRoot;
		PropertyObjectFile mMergedFile;
		int mToDiff;
		internal int Processed, Filters, IgnoreOptions;
		internal bool ThreeWay, FirstFileIsBase;

		public void DiffFiles(PropertyObjectFile[] files, int options, int filterOptions)
		{
			if (files == null || files.Length < 2 || files.Length > 3)
				throw new ArgumentException("The differ compares two or three files.");
			ThreeWay = files.Length == 3;
			FirstFileIsBase = !ThreeWay && (options & kTreatFirstFileAsBase) != 0;
			Filters = filterOptions;
			IgnoreOptions = filterOptions & 0xFF0;
			PropertyObject[] data = new PropertyObject[4];
			for (int i = 0; i < files.Length; i++)
				data[i + (ThreeWay ? 0 : 1)] = files[i].Data;
			if (ThreeWay)
			{
				mMergedFile = NewMergedFile(files[0]);
				data[DiffNode.Merged] = mMergedFile.Data;
			}
			mToDiff = 0;
			foreach (PropertyObject d in data)
				mToDiff = Math.Max(mToDiff, DiffNode.CountProperties(d));
			Processed = 0;
			mRoot = new DiffNode(this, null, data);
			mRoot.Build();
			if (ThreeWay)
			{
				mRoot.ApplyDescendants(DiffNode.Base);
				mRoot.Build();
			}
		}

		/// <summary>The merged file starts as a copy of the base file; the changes of the two files are then applied to it.</summary>
		static PropertyObjectFile NewMergedFile(PropertyObjectFile baseFile)
		{
			PropertyObjectFile merged = new EngineClass().NewPropertyObjectFile(baseFile.FileType);
			PropertyObject from = baseFile.Data, to = merged.Data;
			while (to.GetNumSubProperties("") > 0)
				to.DeleteSubProperty(to.GetNthSubProperty("", 0, 0).Name, 0);
			for (int i = 0; i < from.GetNumSubProperties(""); i++)
			{
				PropertyObject sub = from.GetNthSubProperty("", i, 0);
				to.SetPropertyObject(sub.Name, (int)PropertyOptions.PropOption_InsertIfMissing, sub.Clone("", 0));
			}
			return merged;
		}

		public bool IsComplete(bool wait, bool processMessages) { return mRoot != null; }
		public void Cancel(bool wait, bool processMessages) { }
		public int NumberOfPropertiesToDiff { get { return mToDiff; } }
		public int NumberOfPropertiesProcessed { get { return Math.Min(Processed, mToDiff); } }
		public Difference RootDifference { get { return mRoot; } }
		public PropertyObjectFile MergedFile { get { return mMergedFile; } }
		public bool DifferencesInTypes { get { return mRoot != null && mRoot.HasTypeDifference(); } }
		public bool IgnoreFiltering { get; set; }
		public void ApplyFilters(int filterOptions) { Filters = filterOptions; }

		public void GenerateReport(string reportPath, PropertyObject reportOptions)
		{
			DiffReport.Write(this, mRoot, reportPath, reportOptions);
		}
	}
}
