/*
 * Records the widths of the eight columns in the .NET module settings grid so the layout can be
 * serialized and restored. Widths come either from a live column collection or from fixed
 * defaults. Deserialization starts from those defaults.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using DragonNet.HeaderManager;

namespace ModuleUI
{
	[Serializable()]
	public class DotNetModuleLayout
	{
		public int mNameColumnWidth;
		public int mTypeColumnWidth;
		public int mDirectionColumnWidth;
		public int mDisposeColumnWidth;
		public int mOptionalColumnWidth;
		public int mValueColumnWidth;
		public int mLogColumnWidth;
		public int mXmlHelpColumnWidth;

		public DotNetModuleLayout(ColumnCollection columns)
		{
			mNameColumnWidth = columns.GetColumnById(StepDotNetModuleSettingsCtrl.ColumnId.Name).Width;
			mTypeColumnWidth = columns.GetColumnById(StepDotNetModuleSettingsCtrl.ColumnId.Type).Width;
			mDirectionColumnWidth = columns.GetColumnById(StepDotNetModuleSettingsCtrl.ColumnId.Direction).Width;
			mDisposeColumnWidth = columns.GetColumnById(StepDotNetModuleSettingsCtrl.ColumnId.Dispose).Width;
			mOptionalColumnWidth = columns.GetColumnById(StepDotNetModuleSettingsCtrl.ColumnId.Optional).Width;
			mValueColumnWidth = columns.GetColumnById(StepDotNetModuleSettingsCtrl.ColumnId.Value).Width;


			// For example, a stored Value width of 225 with no Log column gives Log 45 and Value
			// 180.
			if (columns.Contains(StepDotNetModuleSettingsCtrl.ColumnId.Log))
			{
				mLogColumnWidth = columns.GetColumnById(StepDotNetModuleSettingsCtrl.ColumnId.Log).Width;
			}
			else
			{
				// Log Heading Missing in previously exported Layout. Set To Default Width, Subtract Difference from Value
				mLogColumnWidth = 45;
				mValueColumnWidth = mValueColumnWidth - mLogColumnWidth;
			}

			mXmlHelpColumnWidth = columns.GetColumnById(StepDotNetModuleSettingsCtrl.ColumnId.XmlHelp).Width;
		}

		public DotNetModuleLayout()
		{
			SetDefaultValues();
		}

		/// <summary>
		/// Runs before serialized fields are read, so any width missing from the stored data keeps
		/// its default instead of zero.
		/// </summary>
		[OnDeserializing()]
		private void OnDeserializing(StreamingContext context)
		{
			SetDefaultValues();
		}

		/// <summary>
		/// These defaults match the fallback path in the column constructor: Log 45 and Value 180.
		/// </summary>
		private void SetDefaultValues()
		{
			mNameColumnWidth = 160;
			mTypeColumnWidth = 190;
			mDirectionColumnWidth = 65;
			mLogColumnWidth = 45;
			mDisposeColumnWidth = 65;
			mOptionalColumnWidth = 65;
			mValueColumnWidth = 180;
			mXmlHelpColumnWidth = 500;
		}
	}
}
